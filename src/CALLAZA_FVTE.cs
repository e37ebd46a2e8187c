/*
 * Drives a form that lists asset cards in a matrix and prints labels for the rows the user marks.
 * The card list comes from a select read from the SQL source file, whose placeholders are filled
 * from the form's filter fields, the PEM value and the EMOD/EMDO range before the matrix is
 * refilled. The user toggles an "x" in column Col1 per row, or for all rows from the header. The
 * print step copies the marked rows into a three-column buffer and hands it to
 * CALLAZA_TlacEtikety, using the prn or rpt template chosen by the add-on's template type setting.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using System.Data;

using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using DataTable = System.Data.DataTable;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// FORM ::> CALLAZA_FVTE - VYTLAC ETIKETY (ANALYTICKA KARTA)
    /// </summary>
    public class CALLAZA_FVTE : CALLAZA.Base.Form.CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;		      
		private bool callaza_i_bPressedICOD = false;    // po kliku na tlacidlo "Kriteria skupiny (od)"
		private bool callaza_i_bPressedICDO = false;    // po kliku na tlacidlo "Kriteria skupiny (do)"
		private CALLAZA_Matrix callaza_i_clsMatrix;	
		/// <summary>
		/// Print buffer filled from the marked rows; its three column names are the fields handed
		/// to the label printer.
		/// </summary>
		private DataTable callaza_i_dtTlacHodnoty;
		private string callaza_i_sErrMsg = string.Empty;
		private string callaza_i_sPEM = "D";           // parameter CALLAZA_MAJETOK (Sa/Do/Db/Ra/Rn/De)... Sa = aktualny stav, Ra = radene podla umiestnenia (zostatkova cena), Rn = radene podla umiestnenia (nula) 
		/// <summary>
		/// Lower and upper bounds of the card range filter, exposed through public properties; the
		/// range is applied only when both bounds are non-empty.
		/// </summary>
		private string callaza_i_sEMOD = ""; 
		private string callaza_i_sEMDO = ""; 
		/// <summary>
		/// Header-click toggle state: holds the mark that the next header click writes to every row
		/// ("x" marks all, "" clears all).
		/// </summary>
		private string callaza_i_sZnakStlpecX = "x";
		/// <summary>
		/// Extensions of the two template kinds; each is stripped from a configured template file
		/// name and also passed to the printer.
		/// </summary>
		private string callaza_i_sFileTypeEtiketyP = "prn";
		private string callaza_i_sFileTypeEtiketyH = "rpt";
		/// <summary>
		/// Card-list select with placeholders; it is kept raw, and each refill works on a copy with
		/// the placeholders replaced.
		/// </summary>
		private string callaza_i_sSelectZoznamKariet = "";
		private string callaza_i_sSelectZoznamPobociek = "";

		public CALLAZA_FVTE(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
			// Must be assigned before the selects below are loaded, because CALLAZA_p_Bussiness
			// reads the business object through this field.
			callaza_i_clsAddOn = callaza_a_clsAddOn;		
			
			// select-y
			callaza_i_sSelectZoznamKariet = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);	// MAJETOK.xml (zoznam kariet)	
			// The matrix-source placeholder is replaced with the current value of the PEM field
			// each time the card list is filled.
			
			// MAJETOK.xml (zoznam pobociek)
			callaza_i_sSelectZoznamPobociek = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);						
		   				
			// Built once here and only cleared before each print, so the column layout stays the
			// same for every print run.
			callaza_i_dtTlacHodnoty = new DataTable();
			callaza_i_dtTlacHodnoty.Columns.Add("IDkarty", typeof(string));
			callaza_i_dtTlacHodnoty.Columns.Add("NazKarty", typeof(string));
			callaza_i_dtTlacHodnoty.Columns.Add("CKkartyDM", typeof(string));
		}
		
		#region " PROPERTIES "

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return callaza_i_clsAddOn; }
		}
		
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}
		
		public string CALLAZA_p_PEM
		{
			get { return callaza_i_sPEM; }
			set { callaza_i_sPEM = value; }
		}

		public bool CALLAZA_p_PressedICOD
		{
			get { return callaza_i_bPressedICOD; }
	 		set { callaza_i_bPressedICOD = value; }		
		}

		public bool CALLAZA_p_PressedICDO
		{
			get { return callaza_i_bPressedICDO; }
	 		set { callaza_i_bPressedICDO = value; }		
		}
		
		public string CALLAZA_p_EMOD
		{
			get { return callaza_i_sEMOD; }
	 		set { callaza_i_sEMOD = value; }		
		}

		public string CALLAZA_p_EMDO
		{
			get { return callaza_i_sEMDO; }
	 		set { callaza_i_sEMDO = value; }		
		}
		
		#endregion " PROPERTIES "


		#region " FORM EVENT "

		// OBSLUHA UDALOSTI NACITANIA SA FORMULARA
		protected override void CALLAZA_m_FormLoadEvent()
		{
			// The matrix reference and the branch combo are set up before the base load handling
			// runs.
			CALLAZA_m_LoadForm();	
			
			base.CALLAZA_m_FormLoadEvent();
		}
		# endregion


		#region " ITEM EVENT "
		
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
			// Flags the validated item as changed before the base class handles the event.
			this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true; 
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
		
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{		
			// Runs before the base handler; each button opens a child form with this form passed
			// as its parent.
			switch (pVal.ItemUID)
			{	
				case "CALLAZA_BKUM":
					this.CALLAZA_m_HandleUmiestnenie();
					break;
								
				case "CALLAZA_BKOZ":
					this.CALLAZA_m_HandleZodpovednaOsoba();
					break;
				
				// The two flags are set as a pair, so exactly one is true and shows which button
				// opened the card selection form.
				case "CALLAZA_BICOD":
					callaza_i_bPressedICDO = false;
					callaza_i_bPressedICOD = true;
					this.CALLAZA_m_HandleKarty();                                            					
					break;
					
				case "CALLAZA_BICDO":
					callaza_i_bPressedICOD = false;
					callaza_i_bPressedICDO = true;
					this.CALLAZA_m_HandleKarty();                                            					
					break;					
			}		
			
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);			
		}

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {		
			switch (pVal.ItemUID)
			{	
				case "CALLAZA_BNK":
					this.CALLAZA_m_MatrixNaplnenie();
					break;
				
				case "CALLAZA_BT":
					this.CALLAZA_m_TlacEtikety();
					break;					
			}	
			
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
		       
		protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{		
			switch (pVal.ItemUID)
			{					
				case "CALLAZA_MKM":
					// Row above 0 is a data row and toggles its own mark; row 0 is the column
					// header and toggles all rows.
					if (pVal.ColUID == "Col1" && pVal.Row > 0)
					{
						// A single-row click resets the toggle state, so the next header click
						// clears every row. For example, after a refill the state is "x"; clicking
						// row 3 sets it to "", and a header click then writes "" everywhere and
						// sets the state back to "x".
						callaza_i_sZnakStlpecX = "";
						if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row) != "x")
						{
							callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "x");
						}
						else
						{
							callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "");
						}
					}
					else
					{
						if (pVal.ColUID == "Col1" && pVal.Row == 0)
						{
							this.CALLAZA_m_OznacenieVsetkychKariet();
						}
					}
					break;
			}	
			
			base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}	
		
        # endregion

	        
		#region " METODY FORMULARA "
        
        private void CALLAZA_m_LoadForm()
        {
       		try
			{		
   				// The matrix reference is cached here and is used later by the click, fill and
   				// print handlers, so they depend on the form having loaded first.
   				callaza_i_clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MKM"];
   				callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

   				// When branches are enabled, the branch label and combo are shown and filled from
   				// the branch select; otherwise both are hidden and the combo is disabled.
   				if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
   				{
   					this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
   					this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;  					
   					this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false); 
   				}
   				else
   				{
   					this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
   					this.CALLAZA_m_SwitchItemEnable("CALLAZA_CBPL", false);  	
   					this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;   					
   				}
   				
   				((ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).ValidValues.Add("-1", callaza_i_sErrMsg);
   				((ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);   				
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		private void CALLAZA_m_HandleZodpovednaOsoba()
		{
			this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this, true);	
		}
		
		private void CALLAZA_m_HandleUmiestnenie()
		{
			this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this, true);	
		}

		/// <summary>
		/// The same selection form opens for both range buttons; the two pressed flags tell the
		/// bounds apart.
		/// </summary>
		private void CALLAZA_m_HandleKarty()
		{
			this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZKM", this, true);	
		}
		
		private void CALLAZA_m_MatrixNaplnenie()
		{	
			try
			{
				string sValue = "";
				string sSelect = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sPEM);
				
				// Each filter has a switch placeholder (…0) and value placeholders (…1, …2). An
				// empty switch leaves the condition active; "--" starts an SQL line comment and
				// disables the rest of that line. Single quotes are doubled so the values stay
				// inside SQL string literals, e.g. O'Neil becomes O''Neil.
				if (callaza_i_sEMOD != "" && callaza_i_sEMDO != "")
				{				
	   				sSelect = sSelect.Replace("callaza_parameter10", "");
	   				sSelect = sSelect.Replace("callaza_parameter11", callaza_i_sEMOD.Replace("'", "''"));
	   				sSelect = sSelect.Replace("callaza_parameter12", callaza_i_sEMDO.Replace("'", "''"));
				}
   				else
   				{
   					sSelect = sSelect.Replace("callaza_parameter10", "--");
   				}


   				// The location filter uses the value of the CALLAZA_EKUM field.
   				sValue = this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value;
   				if (sValue != "")
   				{
	   				sSelect = sSelect.Replace("callaza_parameter20", "");
	   				sSelect = sSelect.Replace("callaza_parameter21", sValue.Replace("'", "''"));
	   			}
   				else
   				{
   					sSelect = sSelect.Replace("callaza_parameter20", "--");
   				}
   				
   				
   				// The responsible-person filter uses the value of the CALLAZA_EKOZ field.
   				sValue = this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value;
   				if (sValue != "")
   				{
	   				sSelect = sSelect.Replace("callaza_parameter30", "");
	   				sSelect = sSelect.Replace("callaza_parameter31", sValue.Replace("'", "''"));
	   			}
   				else
   				{
   					sSelect = sSelect.Replace("callaza_parameter30", "--");
   				}
   				
   				
   				sValue = this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value;
   				// "-1" is the placeholder entry added in CALLAZA_m_LoadForm and means no branch
   				// filter.
   				if (sValue != "" && sValue != "-1")
   				{
	   				sSelect = sSelect.Replace("callaza_parameter40", "");
	   				sSelect = sSelect.Replace("callaza_parameter41", sValue.Replace("'", "''"));	   				
   				}
   				else
   				{
   					sSelect = sSelect.Replace("callaza_parameter40", "--");
   				}

				// The old rows are cleared and the form is frozen while the new rows load; the
				// finally block unfreezes the form and clears the status bar even when the query
				// fails.
				callaza_i_clsMatrix.CALLAZA_m_Clear();
				this.CALLAZA_p_SboForm.Freeze(true);
                this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Success);
				callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelect);                
                // After a refill no row is marked, so the next header click marks all rows.
                callaza_i_sZnakStlpecX = "x";
				// Update runs after the rows are set so the matrix shows the new data.
				callaza_i_clsMatrix.CALLAZA_m_Update();	
			}
			catch (Exception ex)
			{				
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
			}	
			finally
			{
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
				this.CALLAZA_p_SboForm.Freeze(false);				
			}
		}
		
		private void CALLAZA_m_OznacenieVsetkychKariet()
		{
			try
			{
				this.CALLAZA_p_SboForm.Freeze(true);				
				// The current state is saved before it is flipped and is the mark written to every
				// row, so successive header clicks alternate between marking all rows and clearing
				// them.
				string sZnakStlpecX = callaza_i_sZnakStlpecX;
				
				if (callaza_i_sZnakStlpecX == "")   callaza_i_sZnakStlpecX = "x";
				else							callaza_i_sZnakStlpecX = "";
							
				DataTable dtData = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
				if (dtData != null)
				{
					foreach (DataRow row in dtData.Rows)
					{
						// Col0 of each record holds the row number used to address the matrix
						// cell.
						callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", Convert.ToInt32(row["Col0"].ToString()), sZnakStlpecX);
					}
				}	
				callaza_i_clsMatrix.CALLAZA_m_Update();	
			}
			catch (Exception ex)
			{				
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieVsetkychKariet :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
			}	
			finally
			{
				this.CALLAZA_p_SboForm.Freeze(false);
			}
		}
		
		private void CALLAZA_m_TlacEtikety()
		{
			try
			{
				// Card names longer than this many characters are cut to the first 36 before
				// printing.
				int nLength = 36;
				int nRows;				
				DataRow dtRow;
				string sValue = "";
				string sTemplName = "";									
				string sTemplDir = "";
				
				string sTypSablonyTCK = this.CALLAZA_p_AddOn.CALLAZA_p_TypSablonyTCK;
								
				// An empty matrix and a matrix with no marked rows both end in the same _02
				// message.
				if (callaza_i_clsMatrix.CALLAZA_m_RowsCount() > 0)
				{								
					callaza_i_dtTlacHodnoty.Clear();
					this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Success);			
					DataTable dtData = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
					this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
					
					// Counts the records whose Col1 is exactly "x"; unmarked or blank rows are
					// skipped.
					int nOznaceneKarty = dtData.Select("Col1='x'").GetLength(0);
					nRows = Convert.ToInt32(nOznaceneKarty.ToString());				
					
					if (nRows > 0)
					{
						// The CALLAZA_EPV field is mandatory for every template type except "1"
						// and is passed to the rpt printer.
						this.CALLAZA_p_Items["CALLAZA_EPV"].CALLAZA_p_Mandatory = (sTypSablonyTCK == "1" ? false : true); 
						// When the check fails, callaza_i_sErrMsg is filled by the test and shown
						// in the else branch.
						if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
						{	
							// The confirmation text gets the number of marked cards in place of
							// %par1%; printing goes ahead only when the first button (return value
							// 1) is chosen.
							callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacEtikety_01");
							callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", nRows.ToString());
							
							if (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
							{	
				                // Each marked row adds one buffer row: Col3 becomes IDkarty, Col4
				                // (trimmed) becomes NazKarty and Col7 becomes CKkartyDM.
				                foreach (DataRow row in dtData.Select("Col1='x'"))
				                {
									dtRow = callaza_i_dtTlacHodnoty.NewRow();
									dtRow["IDkarty"] = row["Col3"].ToString();
				                 	
				                 	sValue = row["Col4"].ToString();
									dtRow["NazKarty"] = (sValue.Length > nLength ? sValue.Substring(0, nLength) : sValue);
				                 	
									dtRow["CKkartyDM"] = row["Col7"].ToString();
									callaza_i_dtTlacHodnoty.Rows.Add(dtRow);
				                }				
					
								if (callaza_i_dtTlacHodnoty.Rows.Count > 0)
								{
									// Template type "1" prints with the prn template, "2" with the
									// rpt template; any other value builds the buffer but prints
									// nothing.
									switch(sTypSablonyTCK)
									{								
										case "1":  // CSV (TEST) etikety
											sTemplDir = this.CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath;
											
											// With no configured template, the default name is
											// used from the templates directory.
											if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
											{
												sTemplName = "INVCSV_S001";
											}
											else
											{
												// A configured path that contains a backslash is
												// split at the last backslash into a directory and a
												// bare name. For example, C:\Sablony\Etik.prn gives
												// the directory C:\Sablony\ and the name Etik. A
												// value without a backslash is used as the name in
												// the default directory.
												if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
												{
													sTemplDir = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
													sTemplName = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(sTemplDir, "");
													sTemplName = sTemplName.Replace("." + callaza_i_sFileTypeEtiketyP, "");
												}
												else
												{
													sTemplName = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
												}
											}
											
											CALLAZA_TlacEtikety clsTlacEtikety = new CALLAZA_TlacEtikety(this.CALLAZA_p_Bussiness);
											clsTlacEtikety.CALLAZA_m_TlacEtiketyP(sTemplDir, sTemplName, callaza_i_sFileTypeEtiketyP, callaza_i_dtTlacHodnoty, this.CALLAZA_p_SboForm);
											break; 
											
										case "2":  // CR etikety
											// Same template resolution as above, but with the
											// report directory, a different default name and the
											// rpt extension.
											sTemplDir = this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
											
											if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
											{
												sTemplName = "InventuraEtikety";
											}
											else
											{
												if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
												{
													sTemplDir = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
													sTemplName = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(sTemplDir, "");
													sTemplName = sTemplName.Replace("." + callaza_i_sFileTypeEtiketyH, "");
												}
												else
												{
													sTemplName = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
												}
											}
											
											CALLAZA_TlacEtikety clsTlacEtiketyH = new CALLAZA_TlacEtikety(this.CALLAZA_p_Bussiness);
											// The rpt printer also receives the CALLAZA_EPV value
											// parsed as an integer.
											clsTlacEtiketyH.CALLAZA_m_TlacEtiketyH(sTemplDir, sTemplName, callaza_i_sFileTypeEtiketyH, callaza_i_dtTlacHodnoty, this.CALLAZA_p_SboForm, this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPV"].CALLAZA_p_Value));											
											break;
									}				         
								}
							}
						}
						else
						{
		                    // Shows the message that the mandatory-field test left in
		                    // callaza_i_sErrMsg.
		                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");	
						}
					}
					else
					{
						this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacEtikety_02"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");	
					}
				}
				else
				{
					this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacEtikety_02"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");	
				}
			}
			catch (Exception ex)
			{
				// Any exception during collection or printing is shown in a message box instead of
				// being propagated to the caller.
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacEtikety :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
			}	
			finally
			{
                // The status bar is cleared in every outcome, including after an exception.
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);				
			}
		}
		
		#endregion " METODY FORMULARA "
	}
}
