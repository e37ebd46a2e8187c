/*
 * Runs a dialog whose matrix has one row per dimension, with the dimension number in Col1, a
 * centre code in Col3 and the centre name in Col4, and fills it from the parent object that opened
 * it. The parent's type decides the source of the codes. Four parent types give one item per
 * dimension, while three give a single item that holds the codes joined by semicolons, which
 * CALLAZA_m_HandleStrediska splits. A code in Col3 is picked through a choose-from-list limited to
 * active centres of that row's dimension, and a pick moves the form into update mode. Pressing
 * item "1" in update mode joins Col3 back into a semicolon string and writes it to the parent's
 * item, and for the first four parent types it also makes the parent redistribute the string.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Keeps at most one parent reference set, chosen by the parent's exact runtime type, and reads
	/// and writes the parent's items through it.
	/// </summary>
	public class CALLAZA_FZSODIM : CALLAZA_Form
	{
		#region Event Handling
		
		/// <summary>
		/// The matrix and the choose-from-list are built before the base load handling runs.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();	//načitanie formy 
			
			base.CALLAZA_m_FormLoadEvent();
		}//*******	
		
		/// <summary>
		/// Runs just before the choose-from-list opens, so its filter can follow the matrix row
		/// being edited.
		/// </summary>
		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		//zmena výberu zo staptl danej bunky 
		{
			string callaza_l_sUID = ((SAPbouiCOM.IChooseFromListEvent)pVal).ChooseFromListUID;
			SAPbouiCOM.ChooseFromList callaza_l_sboCFL = CALLAZA_p_SboForm.ChooseFromLists.Item(callaza_l_sUID);
			SAPbouiCOM.Conditions callaza_l_oCons = callaza_l_sboCFL.GetConditions();
			try
			{
				if (callaza_l_sUID == "S_OcrCode")
				{
					try
					{	
						// Matrix rows are numbered from 1, so a Row of 0 or less names no row and
						// the filter is left unchanged.
						if (pVal.Row > 0)
						{
							// Condition 1 is the DimCode condition added second in
							// CALLAZA_m_LoadForm. Setting it to this row's dimension number limits
							// the list to centres of that dimension, while condition 0 keeps only
							// active ones.
							Condition oCon = callaza_l_oCons.Item(1);
							oCon.CondVal = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row);
							callaza_l_sboCFL.SetConditions(callaza_l_oCons);
						}
					}	
					catch{}
				}
			}
			catch {}
			// Any failure while filtering is swallowed above, so the base handler is still reached
			// and the list opens with its earlier conditions.
			base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}//****************
		
		/// <summary>
		/// Runs after the user picks from a choose-from-list and copies the pick into the row.
		/// </summary>
		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		//vybraný CFL
		{
			SAPbouiCOM.IChooseFromListEvent oCFLEvento = (SAPbouiCOM.IChooseFromListEvent)(pVal);
			string callaza_l_sUID = oCFLEvento.ChooseFromListUID;
			SAPbouiCOM.ChooseFromList callaza_l_sboCFL = CALLAZA_p_SboForm.ChooseFromLists.Item(callaza_l_sUID);
			SAPbouiCOM.DataTable dataTable = oCFLEvento.SelectedObjects;
			try
			{
				if (callaza_l_sUID == "S_OcrCode")
				{
					// Nothing is written without a matrix row or a selection, and only the first
					// selected object (index 0) is used.
					if (pVal.Row > 0 && dataTable != null)
					{
						try
						{
							// GetLineData loads the row into the column-bound data sources. Only
							// the code and name sources are then changed, and SetLineData writes
							// all of them back, so the row's other columns keep their values.
							callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
							SAPbouiCOM.UserDataSource sboUserData = CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_l_sUID);
							string value = dataTable.GetValue("OcrCode", 0).ToString();
							sboUserData.ValueEx = value;
							sboUserData = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_OcrName");
							value = dataTable.GetValue("OcrName", 0).ToString();
							sboUserData.ValueEx = value;
							callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);
							// Moving from OK to update mode is what later lets the press of item
							// "1" write the codes back to the parent.
							if (pVal.FormMode == (int)(SAPbouiCOM.BoFormMode.fm_OK_MODE))
							{
								CALLAZA_m_ModeUpdate();
							}
						}
						catch{}
					}
				}
			}
			catch {}
			base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}//*******
		
		
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		//stlačenie nejakého tlačidla
		{
			string callaza_l_sUID = pVal.ItemUID;
			// Item "1" is the standard OK/Update button. The write-back runs here, before base
			// handling, and only in update mode, so a form still in OK mode leaves the parent
			// untouched.
			if (callaza_l_sUID == "1" && pVal.FormMode ==  (int)(SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
			{
				CALLAZA_m_AktualizujParentForm();
			}	
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}//***************
		
		#endregion //Event Handling
		
		#region Constructor
		
		public CALLAZA_FZSODIM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// This must come before the select reads below, because CALLAZA_p_Bussiness reaches
			// the business layer through this field.
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			CALLAZA_m_SettingParentForms();
			// Select 1 supplies the matrix rows and select 2 looks up a centre name from a code
			// through the "callaza_parameter" placeholder.
			callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
			callaza_i_sSelectOcrName = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
		}
		
		private void CALLAZA_m_SettingParentForms()
		{
			if (this.CALLAZA_p_ParentObject != null)
			{
				// The match is on the exact full type name, so a parent of any other type (a
				// subclass included) sets no reference and leaves callaza_i_sItemKST empty. The
				// matrix then gets no codes.
				string callaza_l_sParentCode = this.CALLAZA_p_ParentObject.GetType().FullName;
				switch (callaza_l_sParentCode)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
						callaza_i_clsFDPDM = this.CALLAZA_p_ParentObject as CALLAZA_FDPDM;
						callaza_i_sItemKST = callaza_i_clsFDPDM.CALLAZA_p_ItemKST;
						break;
						
					case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
						callaza_i_clsFDPKM = this.CALLAZA_p_ParentObject as CALLAZA_FDPKM;
						callaza_i_sItemKST = callaza_i_clsFDPKM.CALLAZA_p_ItemKST;
						break;
						
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":
						callaza_i_clsFDPDMP = this.CALLAZA_p_ParentObject as CALLAZA_FDPDMP;
						callaza_i_sItemKST = callaza_i_clsFDPDMP.CALLAZA_p_ItemKST;
						break;
						
					case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
						callaza_i_clsFDVDM = this.CALLAZA_p_ParentObject as CALLAZA_FDVDM;
						callaza_i_sItemKST = callaza_i_clsFDVDM.CALLAZA_p_ItemKST;
						break;
						
					case "CALLAZA.MAJETOK.CALLAZA_FDVKM":
						callaza_i_clsFDVKM = this.CALLAZA_p_ParentObject as CALLAZA_FDVKM;
						callaza_i_sItemKST = callaza_i_clsFDVKM.CALLAZA_p_ItemKST;
						break;
						
					case "CALLAZA.MAJETOK.CALLAZA_FVINVZ":
						callaza_i_clsFVINVZ = this.CALLAZA_p_ParentObject as CALLAZA_FVINVZ;
						callaza_i_sItemKST = callaza_i_clsFVINVZ.CALLAZA_p_ItemKST;
						break;
						
					case "CALLAZA.MAJETOK.CALLAZA_FDUM":
						callaza_i_clsFDUM = this.CALLAZA_p_ParentObject as CALLAZA_FDUM;
						callaza_i_sItemKST = callaza_i_clsFDUM.CALLAZA_p_ItemKST;
						break;
				}
			}
		}
		
		
		#region Fields
		private CALLAZA_AddOn callaza_i_clsAddOn;
		private CALLAZA_Matrix callaza_i_clsMatrix;
		private string callaza_i_sErrMsg = string.Empty;
		private SAPbouiCOM.ChooseFromList callaza_i_sboCFL1;
		/// <summary>
		/// These four lists are parallel, so index i of each gives operation, alias, value and
		/// relationship of condition i for the choose-from-list.
		/// </summary>
		private System.Collections.ArrayList callaza_i_alSboOperation = new System.Collections.ArrayList();
		private System.Collections.ArrayList callaza_i_alCondAlias = new System.Collections.ArrayList();
		private System.Collections.ArrayList callaza_i_alCondVal = new System.Collections.ArrayList();
		private System.Collections.ArrayList callaza_i_alCondRelationship = new System.Collections.ArrayList();
		/// <summary>
		/// At most one of these seven references is non-null, and the if/else chains below test
		/// them in a fixed order.
		/// </summary>
		private CALLAZA_FDPDM callaza_i_clsFDPDM; //parent objekt
		private CALLAZA_FDPKM callaza_i_clsFDPKM; //parent objekt
		private CALLAZA_FDPDMP callaza_i_clsFDPDMP; //parent objekt
		private CALLAZA_FDVDM callaza_i_clsFDVDM; //parent objekt
		private CALLAZA_FDVKM callaza_i_clsFDVKM; //parent objekt
		private CALLAZA_FVINVZ callaza_i_clsFVINVZ; //parent objekt
		private CALLAZA_FDUM callaza_i_clsFDUM;
		/// <summary>
		/// The parent's item key for the centre codes. Per-dimension parents append the dimension
		/// number to it, while the others use it as is.
		/// </summary>
		private string callaza_i_sItemKST = "";
		private string callaza_i_sSelectNastavenia = "";
		private string callaza_i_sSelectOcrName = "";
		#endregion
		
		#endregion //Constructor
		
		#region Properties
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return callaza_i_clsAddOn; }
		}

		/// <summary>
		/// Resolved through the add-on on each call, so it needs callaza_i_clsAddOn to be set.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}
		#endregion //Properties
		
		#region Methods
		
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
				// The matrix wrapper has to be assigned here, before CALLAZA_m_RefreshMatrix,
				// which works only through this field.
				callaza_i_clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MODIM"];
				CALLAZA_m_RefreshMatrix("CALLAZA_MODIM");
				
				// Condition 0 keeps active centres and is joined to the next one with AND.
				callaza_i_alSboOperation.Add(BoConditionOperation.co_EQUAL);
				callaza_i_alCondAlias.Add("Active");
				callaza_i_alCondVal.Add("Y");
				callaza_i_alCondRelationship.Add(BoConditionRelationship.cr_AND);
				
				// Condition 1 starts with the value "1", and the before-open handler replaces it
				// with the edited row's dimension number.
				callaza_i_alSboOperation.Add(BoConditionOperation.co_EQUAL);
				callaza_i_alCondAlias.Add("DimCode");
				callaza_i_alCondVal.Add("1");
				callaza_i_alCondRelationship.Add(BoConditionRelationship.cr_NONE);
				
				// Binds the choose-from-list "S_OcrCode" to column Col3 of the matrix, returning
				// field OcrCode. The four lists give its conditions.
				callaza_i_sboCFL1 = CALLAZA_m_SetCFL_Column(this.CALLAZA_p_SboForm, "CALLAZA_MODIM", "Col3", "S_OcrCode", "62", "OcrCode", ref callaza_i_alSboOperation, ref callaza_i_alCondAlias, ref callaza_i_alCondVal, ref callaza_i_alCondRelationship);
				
				if (!this.CALLAZA_p_SboForm.Selected)
				{
					this.CALLAZA_p_SboForm.Select();
                }
                // The form ends loading in OK mode, so filling cells above does not count as a
                // change to write back.
                this.CALLAZA_m_ModeOk();
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}//************
		
		/// <summary>
		/// Rebuilds the matrix in order: clear, load rows from select 1, copy the parent's codes,
		/// then set selection mode and update.
		/// </summary>
		private void CALLAZA_m_RefreshMatrix(string callaza_a_sUID)
		{
			try
			{
				// Freezing stops the form redrawing while many cells are set. It is released at
				// the end of the try block.
				this.CALLAZA_p_SboForm.Freeze(true);
				
				// Pripravíme maticu na spracovanie
                callaza_i_clsMatrix.CALLAZA_m_Clear();
                // Nastavíme s akými údajmi sa bude pracovať v matici
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectNastavenia);
                // This must follow CALLAZA_m_SetMatrixFromDataSupply, because rows and their Col1
                // dimension numbers have to exist before codes are placed by dimension.
                CALLAZA_m_NacitajParentForm();
                // Nastavíme Selection Mode matice na automatický
                callaza_i_clsMatrix.CALLAZA_m_SelectionModeAuto();
                // Update matrix 
                callaza_i_clsMatrix.CALLAZA_m_Update();
                
                this.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (System.Exception e)
			{
				throw e;
			}
		} //********************
		
		/// <summary>
		///		natiahne dáta pre OcrCode z parent formui
		/// </summary>
		private void CALLAZA_m_NacitajParentForm()
		{
			try
			{
				string callaza_l_sOcrCode = "";			// kód strediska
				string callaza_l_sOcrName = "";			// názov strediska
				// Per-dimension parents are read row by row here. Semicolon-joined parents go to
				// CALLAZA_m_HandleStrediska, and with no parent nothing is filled.
				if (callaza_i_clsFDPDM != null || callaza_i_clsFDPKM != null || callaza_i_clsFDPDMP != null || callaza_i_clsFDUM != null)
				{
					int callaza_l_iDimNum = 0;			// číslo dimenzie
					for (sbyte i = 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
					{
						// Col1 must hold an integer. Otherwise int.Parse throws and the exception
						// is rethrown with the form name prefixed.
						callaza_l_iDimNum = int.Parse(callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", i));
						if (callaza_i_clsFDPDM != null)
						{
							// The item key is the base key plus the dimension number, for example
							// base key "X" and Col1 "2" give item "X2".
							callaza_l_sOcrCode = callaza_i_clsFDPDM.CALLAZA_p_Items[callaza_i_sItemKST + callaza_l_iDimNum.ToString()].CALLAZA_p_Value;
						}
						else if (callaza_i_clsFDPKM != null)
						{
							callaza_l_sOcrCode = callaza_i_clsFDPKM.CALLAZA_p_Items[callaza_i_sItemKST + callaza_l_iDimNum.ToString()].CALLAZA_p_Value;
						}
						else if (callaza_i_clsFDPDMP != null)
						{
							callaza_l_sOcrCode = callaza_i_clsFDPDMP.CALLAZA_p_Items[callaza_i_sItemKST + callaza_l_iDimNum.ToString()].CALLAZA_p_Value;
						}
						else if (callaza_i_clsFDUM != null)
						{
							callaza_l_sOcrCode = callaza_i_clsFDUM.CALLAZA_p_Items[callaza_i_sItemKST + callaza_l_iDimNum.ToString()].CALLAZA_p_Value;
						}
						callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", i, callaza_l_sOcrCode);
						
						//dopnení názvu strediska
						callaza_l_sOcrName = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOcrName.Replace("callaza_parameter", callaza_l_sOcrCode.Replace("'", "''")));
						callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", i, callaza_l_sOcrName);
					}
				}
				else if (callaza_i_clsFDVDM != null || callaza_i_clsFDVKM != null || callaza_i_clsFVINVZ != null)
				{
					CALLAZA_m_HandleStrediska(true);
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujParentForm:: " + e.Message);
			}
		} //*****************
		
		/// <summary>
		/// rozdelí OcrCoce do matrixu
		/// </summary>
		public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
		{
			// With a false argument the method does nothing. With true it splits the parent's
			// single item, one semicolon-separated segment per dimension, starting at dimension 1.
			try
			{
				string callaza_l_sPom = "";			// pomocná premenná
				string callaza_l_sStred = "";		// kod strediska
				string callaza_l_sStredNazov = "";	// názov strediska
				int callaza_l_iDimNum = 1;			// číslo dimenzie
				if (callaza_a_sRozdelenie)
				{
					if (callaza_i_clsFDVDM != null)
					{
						callaza_l_sPom = callaza_i_clsFDVDM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value;
					}
					else if (callaza_i_clsFDVKM != null)
					{
						callaza_l_sPom = callaza_i_clsFDVKM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value;
					}
					else if (callaza_i_clsFVINVZ != null)
					{
						callaza_l_sPom = callaza_i_clsFVINVZ.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value;
					}
					callaza_l_iDimNum = 1;
					int callaza_l_iIndexSemikol = 0;
					int callaza_l_iCountStred = 1;
					
					// Tracing "A;;C" on rows whose Col1 is 1, 2, 3: row 1 gets A, row 2 gets an
					// empty code, and row 3 gets C. An empty string writes nothing.
					while (callaza_l_sPom.Length > 0)
					{
						callaza_l_iIndexSemikol = callaza_l_sPom.IndexOf(";");
                        // With no semicolon left, the rest of the string is the last segment.
                        callaza_l_iIndexSemikol = callaza_l_iIndexSemikol < 0 ? callaza_l_sPom.Length : callaza_l_iIndexSemikol;
						callaza_l_sStred = callaza_l_sPom.Substring(0, callaza_l_iIndexSemikol);
						// callaza_l_iCountStred is the last row written, starting at row 1. If its
						// Col1 differs from the current dimension, the rows after it are searched
						// for that dimension.
						if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_l_iCountStred).ToString() != callaza_l_iDimNum.ToString())
						{
							for (int i = callaza_l_iCountStred + 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
							{
								if (int.Parse(callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", i)) == callaza_l_iDimNum)
								{
									callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", i, callaza_l_sStred);
									callaza_l_sStredNazov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOcrName.Replace("callaza_parameter", callaza_l_sStred.Replace("'", "''")));
									callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", i, callaza_l_sStredNazov);
									callaza_l_iCountStred = i;
									// Setting i past the row count ends the search at the first
									// matching row. If no row matches, the segment is dropped and
									// the dimension number still advances.
									i = callaza_i_clsMatrix.CALLAZA_m_RowsCount() + 1;
								}
							}
						}
						else
						{
							// In this branch the row index used is the dimension number itself.
							callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", callaza_l_iDimNum, callaza_l_sStred);
							callaza_l_sStredNazov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOcrName.Replace("callaza_parameter", callaza_l_sStred.Replace("'", "''")));
							callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", callaza_l_iDimNum, callaza_l_sStredNazov);
							callaza_l_iCountStred = callaza_l_iDimNum;
						}
						// Removes the segment and then its semicolon. A trailing semicolon leaves
						// an empty string, so no empty last segment is processed.
						callaza_l_sPom = callaza_l_sPom.Remove(0, callaza_l_iIndexSemikol);	
						if (callaza_l_sPom != "")
						{
							callaza_l_sPom = callaza_l_sPom.Remove(0, 1);
						}
						callaza_l_iDimNum += 1;						
					}
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + e.Message);
			}
		} //************
		
		private void CALLAZA_m_AktualizujParentForm()
		{
			try
			{
				string callaza_l_sStr = "";
				// Rows are read in matrix order, and each one is expected to have Col1 larger than
				// the row before it.
				System.Data.DataTable callaza_l_dtMatrix = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
				int callaza_l_rCounter = 1;
				// This builds the reverse of the split in CALLAZA_m_HandleStrediska, with one
				// semicolon-ended segment per dimension. A row whose Col1 is above the expected
				// number gets one empty segment per skipped dimension first. Rows 1, 2, 4 with codes A,
				// B, D give "A;B;;D;", and the trim below turns that into "A;B;;D".
				foreach (DataRow callaza_l_zaznam in callaza_l_dtMatrix.Rows)
				{
					while (int.Parse(callaza_l_zaznam["Col1"].ToString()) > callaza_l_rCounter)
					{
						callaza_l_sStr = callaza_l_sStr + ";";
						callaza_l_rCounter++;
					}
					// Sets the next expected dimension to one past this row's, so the while loop
					// adds empty segments only for real gaps.
					callaza_l_rCounter = int.Parse(callaza_l_zaznam["Col1"].ToString()) + 1;
					callaza_l_sStr = callaza_l_sStr + callaza_l_zaznam["Col3"].ToString() + ";";
				}
				// TrimEnd removes every trailing semicolon, so trailing empty codes vanish. For
				// example, codes A, empty and empty give "A;;;", which becomes "A".
				if (callaza_i_clsFDPDM != null)
				{
					callaza_i_clsFDPDM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
					// For these four parent types the joined string goes to the base item, and the
					// parent's own CALLAZA_m_HandleStrediska is then called to redistribute it.
					// The parent is then moved from OK to update mode so its change is saved.
					callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(true);
					if (callaza_i_clsFDPDM.CALLAZA_p_SboForm.Mode ==  BoFormMode.fm_OK_MODE)
					{
						callaza_i_clsFDPDM.CALLAZA_m_ModeUpdate();
					}
				}
				else if (callaza_i_clsFDPKM != null)
				{
					callaza_i_clsFDPKM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
					callaza_i_clsFDPKM.CALLAZA_m_HandleStrediska(true);
					if (callaza_i_clsFDPKM.CALLAZA_p_SboForm.Mode ==  BoFormMode.fm_OK_MODE)
					{
						callaza_i_clsFDPKM.CALLAZA_m_ModeUpdate();
					}
				}
				else if (callaza_i_clsFDPDMP != null)
				{
					callaza_i_clsFDPDMP.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
					callaza_i_clsFDPDMP.CALLAZA_m_HandleStrediska(callaza_i_sItemKST, true);
					if (callaza_i_clsFDPDMP.CALLAZA_p_SboForm.Mode ==  BoFormMode.fm_OK_MODE)
					{
						callaza_i_clsFDPDMP.CALLAZA_m_ModeUpdate();
					}
				}
				else if (callaza_i_clsFDUM != null)
				{
					callaza_i_clsFDUM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
					callaza_i_clsFDUM.CALLAZA_m_HandleStrediska(true);
					if (callaza_i_clsFDUM.CALLAZA_p_SboForm.Mode ==  BoFormMode.fm_OK_MODE)
					{
						callaza_i_clsFDUM.CALLAZA_m_ModeUpdate();
					}
				}
				else if (callaza_i_clsFDVDM != null)
				{
					// Parents that keep the codes joined in one item only receive the new string.
					callaza_i_clsFDVDM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
				}
				else if (callaza_i_clsFDVKM != null)
				{
					callaza_i_clsFDVKM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
				}
				else if (callaza_i_clsFVINVZ != null)
				{
					callaza_i_clsFVINVZ.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sStr.TrimEnd(';');
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujParentForm:: " + e.Message);
			}
		}	//**************
		#endregion //Methods
	}
}
