using System;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.SDK;


namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Majetok: Nastavenie vlastnosti
	/// </summary>
	public partial class CALLAZA_FZNVLA : CALLAZA_Form
	{
		///
		public CALLAZA_FZNVLA(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			this.callaza_i_sErrMsg							= string.Empty;
			this.callaza_i_sSelectNastavenia				= @"";
			this.callaza_i_sSelectFormatAccount				= @"";

			this.callaza_i_clsAddOn							= callaza_a_clsAddOn;
			// The select loaded here is the one whose rows fill the matrix; each row must carry
			// CALLAZA_VID, CALLAZA_VLAS, CALLAZA_MJK and CALLAZA_OS, since the test and the save
			// read those columns by name.
			this.callaza_i_sSelectNastavenia				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
			// This select turns an account between its two forms; the callers pick the direction
			// by swapping the values placed into its parameters.
			this.callaza_i_sSelectFormatAccount				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
		}


		///
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get{return this.callaza_i_clsAddOn;}
		}


		/// <summary>
		/// Poskytuje pristup k podnikovej logike
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get{return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;}
		}


		///
		protected override void CALLAZA_m_FormLoadEvent()
		{
			this.CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}


		#region Item Events

		/// <summary>
		/// Choose From List - The event occurs after an object is selected in the Choose From List window. If you call the SelectedObjects of the EventArg, you will get a null
		/// for the selected object(s) because the chosen object(s) was/were not retrieved when this event is fired.
		/// </summary>
		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			this.CALLAZA_m_HandleChooseFromList(ref pVal);
			base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}


		/// <summary>
		/// Item change - The event occurs after a change is made to the value (shown in the client) of the item. The value of the property, which was modified,
		/// is not returned, that is, the new value is not returned. The operation can be either an interactive operation (when the end user made changes)
		/// or programmatically (when a change to the property is defined in the code)
		/// </summary>
		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			if(pVal.ItemUID == "CALLAZA_MVLA" && pVal.ItemChanged)
			{
				try
				{
					// Only account columns are handled: their UID holds "CALLAZA_U" and a "1", and
					// the same name without the trailing "1" is the partner column that receives
					// the converted value.
					if(pVal.ColUID.IndexOf("CALLAZA_U") > -1 && pVal.ColUID.IndexOf("1") > -1)
					{
						string										callaza_t_sValue						= this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);

						string										callaza_t_sAccountFormatted;
						// With segmentation off, or with an emptied cell, the typed value is
						// copied unchanged, so clearing a cell also clears its partner.
						if(CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation && callaza_t_sValue != "")
						{
							string callaza_t_sSelect2	= this.callaza_i_sSelectFormatAccount.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlString(callaza_t_sValue));
							// Parameters 2 to 5 here are the reverse of those in the Choose From
							// List handler, so this converts in the opposite direction.
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter2", "2");
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter3", "1");
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter4", "");
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter5", "--");

							callaza_t_sAccountFormatted	= CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_t_sSelect2);
						}
						else
						{
							callaza_t_sAccountFormatted	= callaza_t_sValue;
						}

						// The row is read into the user data sources, one source is changed, and
						// the row is written back; without GetLineData the other cells of the row
						// would be overwritten with stale source values.
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
						this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(@"S_" + pVal.ColUID.TrimEnd('1')).ValueEx	= callaza_t_sAccountFormatted;
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);

						// Editing a cell in OK mode switches the form to update mode, so the OK
						// button will then run the save.
						if(pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
						{
							CALLAZA_m_ModeUpdate();
						}
					}
				}
				catch
				{}
			}

			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}


		/// <summary>
		/// Item pressed - The event occurs after a user clicks a button. This event is available for buttons, check boxes, radio buttons, combo boxes, chooseFromList, and picture.
		/// All buttons are sent events, even Ok, Cancel, Add, Remove, etc. 
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent										= true;

			// Only the OK button in update mode saves; if the test or the save fails, BubbleEvent
			// is false and the form stays in update mode with the user's entries.
			if(pVal.ItemUID == "1" && pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
			{
				if(!CALLAZA_m_AktualizaciaUdajov())
				{
					BubbleEvent								= false;
				}
				else
				{
					// After a successful save the matrix is reloaded from the database, so it
					// shows what was actually stored.
					this.CALLAZA_m_RefreshUdaje(true);
				}
			}

			if(BubbleEvent)
			{
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
		}
		#endregion Item Events


		#region Pomocne funkcie
		/// <summary>
		/// Zdvojenie apostrofov pre hodnotu vkladanu do textoveho literalu v selecte
		/// </summary>
		private static string CALLAZA_m_EscapeSqlString(string callaza_a_sValue)
		{
			// A null value gives an empty string, so a select built with it never contains the
			// text "null".
			return callaza_a_sValue == null ? string.Empty : callaza_a_sValue.Replace("'", "''");
		}


		/// <summary>
		/// Nacitanie formulara
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				// All six toolbar icons are turned off, because this form saves only through its
				// OK button.
				this.CALLAZA_m_SwitchToolBarIcons(false,
											  false,
										      false,
											  false,
											  false,
											  false);

				this.CALLAZA_p_SboForm.Freeze(true);

				// The matrix has to be bound before the refresh and the Choose From List setup
				// below, because both use it.
				this.callaza_i_clsMatrix									= this.CALLAZA_p_Matrixes.Item("CALLAZA_MVLA");

				this.CALLAZA_m_RefreshUdaje(false);

				// Nastavenie CFL (vyhlada sa iba nazov formulara ktory ho vyvolal)
				foreach(CALLAZA_ColumnMtx callaza_t_clsColumnMtx in this.callaza_i_clsMatrix.CALLAZA_p_ColumnsMtx)
				{
					string										callaza_t_sColumnUID					= callaza_t_clsColumnMtx.CALLAZA_p_ColumnUID;
					if(callaza_t_sColumnUID.IndexOf("CALLAZA_U") > -1 && callaza_t_sColumnUID.IndexOf("1") > -1)
					{
						this.CALLAZA_m_SetCFL_Column(this.CALLAZA_p_SboForm, 
							                     "CALLAZA_MVLA", callaza_t_sColumnUID,
												 callaza_t_clsColumnMtx.CALLAZA_p_ColumnAlias,
							                     "1", "AcctCode", 
												 BoConditionOperation.co_EQUAL, 
												 "Postable", "Y");
					}
					else if(callaza_t_sColumnUID == "CALLAZA_KST")
					{
						this.CALLAZA_m_SetCFL_Column(this.CALLAZA_p_SboForm, 
							                     "CALLAZA_MVLA", callaza_t_sColumnUID,
												 callaza_t_clsColumnMtx.CALLAZA_p_ColumnAlias,
							                     "61", "PrcCode", 
								                 BoConditionOperation.co_NOT_NULL, 
								                 "PrcCode", "");
					}
				}

				if(!this.CALLAZA_p_SboForm.Selected)
				{
					this.CALLAZA_p_SboForm.Select();
				}

				// The load puts the form in OK mode, so filling the matrix does not make it look
				// edited.
				this.CALLAZA_m_ModeOk();
			}
			catch(Exception callaza_t_err)
			{
				throw callaza_t_err;
			}
			finally
			{
				this.CALLAZA_p_SboForm.Freeze(false);
			}
		}


		/// <summary>
		/// Aktualizacia udajov
		/// </summary>
		private void CALLAZA_m_RefreshUdaje(bool callaza_a_bFreeze)
		{
			try
			{
				// When called from the load the form is already frozen, so the caller passes false
				// to avoid a second freeze and an early unfreeze.
				if(callaza_a_bFreeze)
				{
					this.CALLAZA_p_SboForm.Freeze(true);
				}

				// Vycistenie udajov
				this.callaza_i_clsMatrix.CALLAZA_m_Clear();

				// Naplnenie matrixu										
				CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MVLA", this.callaza_i_sSelectNastavenia);
				this.callaza_i_clsMatrix.CALLAZA_m_Update();
			}
			catch(Exception callaza_t_err)
			{
				throw callaza_t_err;
			}
			finally
			{
				if(callaza_a_bFreeze)
				{
					this.CALLAZA_p_SboForm.Freeze(false);
				}
			}
		}


		/// <summary>
		/// Test udajov
		/// </summary>
		private bool CALLAZA_m_TestUdajov()
		{
			// Returns true when nothing is wrong, or when the user confirms saving despite the
			// warnings; on an exception it returns false.
			bool					callaza_t_bRetVal							= false;
			try
			{
				this.callaza_i_dtMatrixUdaje		= this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
				string callaza_t_sJeKarta;
				bool callaza_t_bChybaKmen				= false;
				bool callaza_t_bChybaEvid				= false;
				DataRow callaza_t_drRiadok;
				string callaza_t_sStlpecNazov			= "";

				// Rows are taken by index from the table returned by the matrix, so the table has
				// to have at least as many rows as the matrix.
				for(int callaza_t_iRadky = 0; callaza_t_iRadky < this.callaza_i_clsMatrix.CALLAZA_m_RowsCount(); callaza_t_iRadky++)
				{
					callaza_t_drRiadok					= this.callaza_i_dtMatrixUdaje.Rows[callaza_t_iRadky];
					callaza_t_sJeKarta					= callaza_t_drRiadok["CALLAZA_MJK"].ToString();
			
					for(int callaza_t_iStlpce = 0; callaza_t_iStlpce < this.callaza_i_dtMatrixUdaje.Columns.Count; callaza_t_iStlpce++)
					{
						callaza_t_sStlpecNazov			= this.callaza_i_dtMatrixUdaje.Columns[callaza_t_iStlpce].ColumnName;

						// Test karty majetku
						if(callaza_t_sJeKarta == "Y")
						{
							if(callaza_t_drRiadok[callaza_t_iStlpce].ToString() == "")
							{
								callaza_t_bChybaKmen			= true;
							}

							// int.Parse throws on an empty or non-numeric OS, and that lands in
							// the catch, which returns false.
							if(callaza_t_sStlpecNazov == "CALLAZA_OS" && int.Parse(callaza_t_drRiadok[callaza_t_iStlpce].ToString()) <= 0)
							{
								callaza_t_bChybaKmen			= true;
							}
						}
						else if(callaza_t_sStlpecNazov != "CALLAZA_VID" && 
							callaza_t_sStlpecNazov != "CALLAZA_VLAS" && 
							callaza_t_sStlpecNazov != "CALLAZA_MJK")
						{
							if(callaza_t_sStlpecNazov == "CALLAZA_OS")
							{
								if(int.Parse(callaza_t_drRiadok[callaza_t_iStlpce].ToString()) > 0)
								{
									callaza_t_bChybaEvid	= true;
								}
							}
							else if(callaza_t_drRiadok[callaza_t_iStlpce].ToString() != "")
							{
								callaza_t_bChybaEvid		= true;
							}
						}
					}
				}

				string callaza_t_sBR						= "";
				this.callaza_i_sErrMsg						= "";
				if(callaza_t_bChybaKmen)
				{
					this.callaza_i_sErrMsg					= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_01");
					callaza_t_sBR							= "\r\n";								
				}

				if(callaza_t_bChybaEvid)
				{
					this.callaza_i_sErrMsg					= this.callaza_i_sErrMsg + callaza_t_sBR + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_02");
					callaza_t_sBR							= "\r\n";										
				}

				if(callaza_t_bChybaKmen || callaza_t_bChybaEvid)
				{
					this.callaza_i_sErrMsg					= this.callaza_i_sErrMsg + callaza_t_sBR + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_03");

					// Button 1 is Yes; the error is only a warning, and choosing Yes lets the save
					// go ahead.
					if(this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
					{
						callaza_t_bRetVal					= true;
					}
				}
				else
				{
					callaza_t_bRetVal						= true;
				}
			}
			catch(Exception callaza_t_err)
			{
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TestUdajov: " + callaza_t_err.Message);
			}

			return callaza_t_bRetVal;
		}

		/// <summary>
		/// Aktualizacia udajov
		/// </summary>
		private bool CALLAZA_m_AktualizaciaUdajov()
		{
			bool					callaza_t_bRetVal							= false;

			try
			{
				if(this.CALLAZA_m_TestUdajov())
				{
					ItemProperties callaza_t_oItemProp		= (ItemProperties)this.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oItemProperties);
					// A transaction already open is reused, and the commit or rollback below then
					// also ends it.
					if(!this.CALLAZA_p_SboCompany.InTransaction)
					{
						this.CALLAZA_p_SboCompany.StartTransaction();
					}
					int callaza_t_iCode						= 0;
					string callaza_t_sStlpecNazov			= "";
					string callaza_t_sStlpecUserField		= "";
					Hashtable callaza_t_hsColumnsAsUserFlds	= new Hashtable();

					foreach(DataColumn callaza_t_oStlpec2 in this.callaza_i_dtMatrixUdaje.Columns)
					{
						callaza_t_sStlpecNazov				= callaza_t_oStlpec2.ColumnName;
						// Only columns whose name has no "1" are saved, each to the user field
						// "U_" plus the column name; that includes CALLAZA_MJK and CALLAZA_OS.
						if(callaza_t_sStlpecNazov != "CALLAZA_VID" && 
							callaza_t_sStlpecNazov != "CALLAZA_VLAS" && 
							callaza_t_oStlpec2.ColumnName.IndexOf("1") == -1)
						{
							callaza_t_hsColumnsAsUserFlds.Add(callaza_t_oStlpec2.ColumnName, "U_" + callaza_t_oStlpec2.ColumnName);
						}
					}

					foreach(DataRow callaza_t_oRiadok2 in this.callaza_i_dtMatrixUdaje.Rows)
					{
						callaza_t_iCode						= int.Parse(callaza_t_oRiadok2["CALLAZA_VID"].ToString());
						// A row whose property code is not found is skipped without any message.
						if(callaza_t_oItemProp.GetByKey(callaza_t_iCode))
						{
							string callaza_t_sKeyID;
							foreach(object callaza_t_oKey in callaza_t_hsColumnsAsUserFlds.Keys)
							{
								callaza_t_sKeyID			= callaza_t_oKey.ToString();
								callaza_t_sStlpecUserField	= callaza_t_hsColumnsAsUserFlds[callaza_t_sKeyID].ToString();
								callaza_t_oItemProp.UserFields
											   .Fields
									.Item(callaza_t_sStlpecUserField).Value
															 = callaza_t_oRiadok2[callaza_t_sKeyID].ToString();
							}

							// After a failed update the method returns false without the commit,
							// so the rollback in finally undoes the rows updated before it.
							if(callaza_t_oItemProp.Update() != 0)
							{
								this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_Bussiness.CALLAZA_m_CompanyGetLastErrorMessage());
								return false;
							}
						}
					}

					if(this.CALLAZA_p_SboCompany.InTransaction)
					{
						this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
					}
					callaza_t_bRetVal							= true;
				}
			}
			catch(Exception callaza_t_err)
			{
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizaciaUdajov: " + callaza_t_err.Message);
			}
			finally
			{
				// The rollback runs only when the commit was not reached, meaning an exception was
				// thrown or an update failed.
				if(this.CALLAZA_p_SboCompany.InTransaction)
				{
					this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				}
			}

			return callaza_t_bRetVal;
		}


		#region Nastavenie hodnot v CFL
		/// <summary>
		/// Nastavenie hodnot v CFL
		/// </summary>
		private void CALLAZA_m_HandleChooseFromList(ref ItemEvent pVal)
		{
			IChooseFromListEvent				callaza_t_oCFLEvento						= (IChooseFromListEvent)pVal;
			string callaza_t_sCFL_ID								= callaza_t_oCFLEvento.ChooseFromListUID;
			IChooseFromList callaza_t_oCFL							= this.CALLAZA_p_SboForm.ChooseFromLists.Item(callaza_t_sCFL_ID);
			SAPbouiCOM.DataTable callaza_t_tTable					= callaza_t_oCFLEvento.SelectedObjects;

			try
			{
				string callaza_t_sValue;
				string callaza_t_sAccount;

				// A cost centre is stored as chosen, while an account is written to the source
				// with the CFL UID and also, unconverted, to the one whose UID lacks the trailing
				// "1".
				if(callaza_t_sCFL_ID == "S_CALLAZA_KST")
				{
					// Row 0 or an empty selection is ignored, which also covers a cancelled list.
					if(pVal.Row > 0 && callaza_t_tTable != null)
					{
						callaza_t_sValue									= callaza_t_tTable.GetValue("PrcCode", 0).ToString();
				
						try
						{
							this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
							this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_t_sCFL_ID).ValueEx	= callaza_t_sValue;
							this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);

							if(pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
							{
								CALLAZA_m_ModeUpdate();
							}
						}
						catch
						{}
					}
				}
				else
				{
					if(pVal.Row > 0 && callaza_t_tTable != null)
					{
						callaza_t_sAccount										= callaza_t_tTable.GetValue("AcctCode", 0).ToString();
				
						if(CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
						{
							string callaza_t_sSelect2	= this.callaza_i_sSelectFormatAccount.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlString(callaza_t_sAccount));
							// Parameters 2 to 5 are set the opposite way from the VALIDATE
							// handler, so here the chosen account code is converted for display.
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter2", "1");
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter3", "2");
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter4", "--");
							callaza_t_sSelect2			= callaza_t_sSelect2.Replace("callaza_parameter5", "");

							callaza_t_sValue			= CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_t_sSelect2);
						}
						else
						{
							callaza_t_sValue											= callaza_t_tTable.GetValue("AcctCode", 0).ToString();
						}
				
						try
						{
							this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
							this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_t_sCFL_ID).ValueEx										= callaza_t_sValue;
							this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_t_sCFL_ID.TrimEnd('1')).ValueEx						= callaza_t_sAccount;
							this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);
						
							if(pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
							{
								CALLAZA_m_ModeUpdate();
							}
						}
						catch
						{}
					}
				}
			}
			catch
			{}
		}
		#endregion Nastavenie hodnot v CFL
		#endregion Pomocne funkcie
	}
}
