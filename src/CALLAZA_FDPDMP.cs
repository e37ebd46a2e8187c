using SAPbouiCOM;
using SAPbobsCOM;

using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Edits the accounts of one asset movement opened from CALLAZA_FDPDM. On save, it posts
	/// entries that move the amounts from the old accounts to the new ones.
	/// </summary>
	public class CALLAZA_FDPDMP : Base.Form.CALLAZA_Form
	{		
		#region Variables		
			/// <summary>
			/// Four flags recording which account button was pressed.
			/// CALLAZA_m_HandleValueOfAccount sets one to true just before it opens CALLAZA_FZUO.
			/// They are exposed through public get/set properties; this class itself only ever sets
			/// them to true.
			/// </summary>
			private bool callaza_i_bPressedPohybUctujMD;
			private bool callaza_i_bPressedPohybUctujDAL;
			private bool callaza_i_bPressedOdpisyUctujMD;
			private bool callaza_i_bPressedOdpisyUctujDAL;

			/// <summary>
			/// Line and header memo prefixes loaded by CALLAZA_m_LoadPopisy. The Pohyb text goes on
			/// the two price postings and the Odpisy text on the two depreciation postings. The
			/// value of CALLAZA_EIC is appended to each.
			/// </summary>
			private string callaza_i_sMemoJEPohyb;
			private string callaza_i_sMemoJEOdpisy;
			/// <summary>
			/// Eight flags that CALLAZA_m_GetNastaveniaPohybu sets from "Y"/other column values.
			/// They decide whether the cost-centre parts and the project code are written onto the
			/// journal lines. The four O flags are read only for types "Z" and "W"; for other types
			/// they keep their earlier value (false on a new form).
			/// </summary>
			private bool callaza_i_bCostingCodeMDPoh;
			private bool callaza_i_bCostingCodeDALPoh;
			private bool callaza_i_bProjectCodeMDPoh;
			private bool callaza_i_bProjectCodeDALPoh;
			private bool callaza_i_bCostingCodeMDO;
			private bool callaza_i_bCostingCodeDALO;
			private bool callaza_i_bProjectCodeMDO;
			private bool callaza_i_bProjectCodeDALO;
			/// <summary>
			/// Reset to false at the start of every save attempt and set to true only after the
			/// commit, so the button handler closes the form only on success.
			/// </summary>
			private bool callaza_i_bAktualizujPohybOK;
			/// <summary>Je true počas načítania formy</summary>
			private bool callaza_i_bLoadForm;

			/// <summary>
			/// Flag passed as the single parameter to the stored procedure that hands out internal
			/// document numbers in CALLAZA_m_GetInventarneCislo.
			/// </summary>
			private string callaza_i_sMajetok_Flag = "I";
			/// <summary>
			/// The number fetched for the current posting, and the list of all numbers fetched by
			/// this form instance in posting order. The list is later written as U_CALLAZA_IDOK1,
			/// U_CALLAZA_IDOK2 and so on.
			/// </summary>
			private string callaza_i_sInternyDoklad = "";
			private ArrayList callaza_i_alInternyDoklad = new ArrayList();

			/// <summary>
			/// User-table names used with the record helpers: the header row established at load,
			/// the movement row updated on save, and the foreign row updated on save for type "Z".
			/// The last two are also removed from item mappings per type.
			/// </summary>
			private string callaza_i_sUserTableName = "CALLAZA_MPP";
			private string callaza_i_sUserTableNameMPOH = "CALLAZA_MPOH";
			private string callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
						
			private string callaza_i_sErrMsg = string.Empty;
			/// <summary>
			/// Account value handed on to the account form opened from
			/// CALLAZA_m_HandleValueOfAccount. It is also readable and settable through
			/// CALLAZA_p_ValueOfAccount.
			/// </summary>
			private string callaza_i_sValueOfAccount = "";
			/// <summary>
			/// Totals read as strings from the first row of the sums query, and parsed with
			/// CALLAZA_m_ParseDouble only at posting time. Cena feeds the two price postings and
			/// Opravky the two depreciation postings. The SM pair fills DebitSys/CreditSys only
			/// when CALLAZA_p_EnableEvidenciaSM is on.
			/// </summary>
			private string callaza_i_sSumaCena = "";
			private string callaza_i_sSumaOpravky = "";
			private string callaza_i_sSumaCenaSM = "";
			private string callaza_i_sSumaOpravkySM = "";
			/// <summary>
			/// Reference 1 for the price postings and for the depreciation postings, both taken
			/// from the movement settings row.
			/// </summary>
			private string callaza_i_sRef1Poh = string.Empty;
			private string callaza_i_sRef1O = string.Empty;
			/// <summary>
			/// Holds an item-UID prefix, not a value. CALLAZA_m_GetNastaveniaPohybu sets it to
			/// "CALLAZA_EPKST", whose numbered parts keep the cost centre loaded with the form. It
			/// stays empty if that query returns no row.
			/// </summary>
			private string callaza_i_sStrediskoOld = string.Empty;
			/// <summary>
			/// Project code from the settings row, written to lines and header only when the
			/// matching project flag is true.
			/// </summary>
			private string callaza_i_sProjekt = string.Empty;
			/// <summary>
			/// Movement type copied from the parent in the constructor. It is one of "Z", "W", "T",
			/// "I" or "D" in the branches below; any other value leaves the per-type selects empty.
			/// </summary>
			private string callaza_i_sTypPohybu = "";

			/// <summary>
			/// Item-UID prefix "CALLAZA_EKST", set just before posting. Its numbered parts hold the
			/// cost centre the user chose.
			/// </summary>
			private string callaza_i_sStrediskoNew = string.Empty;

			/// <summary>Pobočka pohybu</summary>
			private int callaza_i_iPobocka = -1;

			/// <summary>
			/// Parent movement list form. It stays null when the form was opened by anything else,
			/// and most load and save steps read the movement and asset IDs through it.
			/// </summary>
			private CALLAZA_FDPDM callaza_i_clsFDPDM;
			private CALLAZA_AddOn callaza_i_clsAddOn;

			/// <summary>
			/// UID of the cost-centre edit that the cost-centre picker form should fill, derived
			/// from the pressed button or the validated edit.
			/// </summary>
			private string callaza_i_sItemKST = string.Empty;
			
			/// <summary>
			/// SQL templates read by index from the XML source in CALLAZA_m_SettingFormSelects.
			/// Their callaza_parameter placeholders are replaced with text before each query runs.
			/// </summary>
			private string callaza_i_sSelectUdaje = "";
			private string callaza_i_sSelectSumy = "";
			private string callaza_i_sSelectNastaveniaPohybu = "";					
			private string callaza_i_sSelectKontrolaDatumuPreradenia = "";
			private string callaza_i_sSelectPredkontacia = "";
			private string callaza_i_sSelectAcctCodePreSegmentovane = "";
			private string callaza_i_sSelectCTUValidValuesDB = "";
			private string callaza_i_sSelectSeries = "";

			#endregion

		#region Constructor

		/// <summary>
		/// The parent must be resolved before the selects are read, because
		/// CALLAZA_m_SettingFormSelects switches on the type copied from the parent.
		/// </summary>
		public CALLAZA_FDPDMP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			CALLAZA_m_SettingParentForms();
			CALLAZA_m_SettingFormSelects();
		}

		private void CALLAZA_m_SettingParentForms()
		{
			if (CALLAZA_p_ParentObject != null)
			{
				// Matches the exact runtime type name, so a subclass of CALLAZA_FDPDM would not be
				// taken as the parent.
				if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
				{
					callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
					callaza_i_sTypPohybu = callaza_i_clsFDPDM.CALLAZA_p_TypPohybu;
				}
			}
		}

		/// <summary>
		/// Selects 5, 7, 8 and 9 (date check, segmented accounts, transaction-code values, series)
		/// are shared by every type. The data, sums, settings and template selects depend on the
		/// movement type.
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			callaza_i_sSelectKontrolaDatumuPreradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
			callaza_i_sSelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
			callaza_i_sSelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
			callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);

			switch (callaza_i_sTypPohybu)
			{
				case "Z": // dohodnutý mzdový výdaj
					callaza_i_sSelectUdaje = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
					callaza_i_sSelectSumy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
					callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
					callaza_i_sSelectPredkontacia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
					break;
				// "W" has its own data, sums, settings and template selects, while "T", "I" and
				// "D" share the data and sums selects. No type other than "Z" and "W" loads a
				// template select, so callaza_i_sSelectPredkontacia stays "" for them.
				case "W": // odvod
					callaza_i_sSelectUdaje = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
					callaza_i_sSelectSumy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
					callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
					callaza_i_sSelectPredkontacia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
					break;
				case "T": // transakčná výdajka
				case "I": // vnútorná výdajka
				case "D": // doklad o odpisovaní majetku
					callaza_i_sSelectUdaje = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
					callaza_i_sSelectSumy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);

					// The nested switch only chooses the settings select, because the three types
					// differ in nothing else here.
					switch (callaza_i_sTypPohybu)
					{
						case "T":
							callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
							break;
						case "I":
							callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
							break;
						case "D":
							callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
							break;
					}
					break;
			}
		}

		#endregion

		#region Publics
					
		/// <summary>
		/// Read-only accessors for the add-on, its business object and the parent form.
		/// CALLAZA_p_ParentFormFDPDM returns null when the form was not opened from CALLAZA_FDPDM.
		/// </summary>
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get
			{
				return callaza_i_clsAddOn;
			}
		}				

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
			}
		}

		public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
		{
			get
			{
				return callaza_i_clsFDPDM;
			}
		}
						
		/// <summary>
		/// Public get/set access to the four pressed-button flags.
		/// </summary>
		public bool CALLAZA_p_PressedPohybUctujMD
		{
			get
			{
				return callaza_i_bPressedPohybUctujMD;
			}
			set
			{
				callaza_i_bPressedPohybUctujMD = value;
			}
		}

		public bool CALLAZA_p_PressedPohybUctujDAL
		{
			get
			{
				return callaza_i_bPressedPohybUctujDAL;
			}
			set
			{
				callaza_i_bPressedPohybUctujDAL = value;
			}
		}

		public bool CALLAZA_p_PressedOdpisyUctujMD
		{
			get
			{
				return callaza_i_bPressedOdpisyUctujMD;
			}
			set
			{
				callaza_i_bPressedOdpisyUctujMD = value;
			}
		}

		public bool CALLAZA_p_PressedOdpisyUctujDAL
		{
			get
			{
				return callaza_i_bPressedOdpisyUctujDAL;
			}
			set
			{
				callaza_i_bPressedOdpisyUctujDAL = value;
			}
		}

		public string CALLAZA_p_ValueOfAccount
		{
			get
			{
				return callaza_i_sValueOfAccount;
			}
			set
			{
				callaza_i_sValueOfAccount = value;
			}
		}
						
		/// <summary>
		/// These four return the values of the CALLAZA_*3 items and are used as the opposite
		/// account of each posting in CALLAZA_m_AktualizujPohyb. The CALLAZA_*2 items carry the
		/// account resolved for the new side.
		/// </summary>
		private string CALLAZA_p_PohybUctujMDold
		{
			get
			{
				return CALLAZA_p_Items["CALLAZA_EMD3"].CALLAZA_p_ValueConverted; // hodnota bez medzier
			}
		}

		private string CALLAZA_p_PohybUctujDALold
		{
			get
			{
				return CALLAZA_p_Items["CALLAZA_EDAL3"].CALLAZA_p_ValueConverted; // hodnota bez medzier
			}
		}

		private string CALLAZA_p_OdpisyUctujDALold
		{
			get
			{
				return CALLAZA_p_Items["CALLAZA_EDO3"].CALLAZA_p_ValueConverted; // hodnota bez medzier
			}
		}

		private string CALLAZA_p_OdpisyUctujMDold
		{
			get
			{
				return CALLAZA_p_Items["CALLAZA_EMDO3"].CALLAZA_p_ValueConverted; // hodnota bez medzier
			}
		}

		/// <summary>
		/// Exposes the movement type and the target cost-centre edit to other forms, for example
		/// the cost-centre picker opened with this form as parent.
		/// </summary>
		public string CALLAZA_p_TypPohybu
		{
			get
			{
				return callaza_i_sTypPohybu;
			}
		}

		public string CALLAZA_p_ItemKST
		{
			get
			{
				return callaza_i_sItemKST;
			}
		}
						
		#endregion

		#region Events

		/// <summary>
		/// The form is filled before the base load event runs.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();

			base.CALLAZA_m_FormLoadEvent();
		}

		/// <summary>
		/// A header row that was established at load but never updated is deleted when the form
		/// closes. That way, cancelling leaves no empty row in CALLAZA_MPP.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{				
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			}
			
			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// The count check keeps the indexer from being used before the items collection is filled.
		/// </summary>
		protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			if (CALLAZA_p_Items.Count > 0)
			{
				CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
			}

			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			try
			{
				switch (pVal.ItemUID)
				{
					// Saving needs at least one changed item; otherwise a message is shown and
					// nothing is written. With no parent form the press does nothing.
					case "CALLAZA_BPAP":
						if (CALLAZA_p_ItemsChanged.Count > 0)
						{
							if (callaza_i_clsFDPDM != null)
							{                                
                                CALLAZA_m_AktualizujPohyb();
								
								// The parent is refreshed and this form closed only when the whole
								// save committed, so a failed or cancelled save keeps the user's
								// input.
								if (callaza_i_bAktualizujPohybOK)
								{									
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
									this.CALLAZA_p_SboForm.Close();
								}
							}
						}
						else
						{
							callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
						}
						break;
					case "CALLAZA_BMD":
					case "CALLAZA_BDAL":
					case "CALLAZA_BMDO":
					case "CALLAZA_BDO":
						CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
						break;
					case "CALLAZA_BKST":
					case "CALLAZA_BPKST":
						// The button UID is turned into the matching edit UID, for example
						// CALLAZA_BKST gives CALLAZA_EKST, so the cost-centre form knows which
						// field to fill.
						callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");

						// Opens the cost-centre picker with this form as parent. It reads
						// CALLAZA_p_ItemKST to know which edit to fill.
						CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
						break;
				}
			}
			catch (Exception e)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
			}

			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "CALLAZA_CTU":	
					CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true; // aby bol event zbehnuty aj v pripade ze sa nezmenila hodnota
					// Loading a new template clears the entered accounts and recomputes which
					// account edits are mandatory.
					CALLAZA_m_HandleComboCTU(pVal.ItemUID);
					break;
			}

			base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				// A changed reclassification date reloads the series list, because the series
				// offered depend on the date.
				case "CALLAZA_EDP":
					if (pVal.ItemChanged)
					{
						CALLAZA_m_NacitanieSeries();

						// During load, no combo is clicked. Afterwards, a click on the series
						// combo happens only when more than one series is offered, so the user is
						// led to pick one.
						if (!callaza_i_bLoadForm)
						{
							if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
							{
								CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
							}
						}
					}
					break;
				// A typed composite value such as "A;B" is split into the numbered part items, but
				// only when validation succeeded and the value changed.
				case "CALLAZA_EKST":
				case "CALLAZA_EPKST":
					callaza_i_sItemKST = pVal.ItemUID;
					if (pVal.ActionSuccess && pVal.ItemChanged)
					{
						CALLAZA_m_HandleStrediska(callaza_i_sItemKST, true);
					}
					break;
			}
			
			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			IChooseFromListEvent chooseFromListEvent;
			SAPbouiCOM.DataTable dataTableObject;

			chooseFromListEvent = (IChooseFromListEvent)pVal;
			// Only the first selected row is used below, even when several are selected.
			dataTableObject = chooseFromListEvent.SelectedObjects; // get the selected data even in case of multiselection
			
			try
			{
				switch (chooseFromListEvent.ChooseFromListUID)
				{
					case "CALLAZA_EKST":					
					case "CALLAZA_EPKST":

						// The chosen OcrCode replaces the composite value and is then split into
						// the part items. In OK mode the form is switched to update mode so that
						// the change can be saved.
						if (dataTableObject != null)
						{
							try
							{
								CALLAZA_p_Items[chooseFromListEvent.ChooseFromListUID].CALLAZA_p_Value = dataTableObject.GetValue("OcrCode", 0).ToString();
								CALLAZA_m_HandleStrediska(chooseFromListEvent.ChooseFromListUID, true);
          
								if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
								{									
									CALLAZA_m_ModeUpdate();
								}
							}
							catch
							{ }
						}
						break;
				}
			}
			catch
			{ }

			base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		#endregion
		
		#region Procedures
						
		/// <summary>
		/// The order matters: items are filled and the totals read before the layout is set up. The
		/// header row is established last, after all values are in place. callaza_i_bLoadForm
		/// suppresses the series-combo click while the date is set during load.
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				callaza_i_bLoadForm = true;

				// Toolbar icons are turned off for this form, and freezing avoids repainting while
				// many items change.
				CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
				
				CALLAZA_p_SboForm.Freeze(true);

				CALLAZA_m_LoadUdaje();
				CALLAZA_m_LoadPopisy();
				CALLAZA_m_GetSumy();

				ArrayList alItemsForDisabled = new ArrayList();

				CALLAZA_p_SboForm.PaneLevel = 1;

				// Loads the transaction-code combo values from the database.
				CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, callaza_i_sSelectCTUValidValuesDB, true);

				CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";
				CALLAZA_p_Items["CALLAZA_BPKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";
				

                // Reads UseMltDims from the company settings. "N" and "Y" both offer only active
                // cost centres, and "N" also disables the picker button. Any other value offers
                // all cost centres and disables the button.
                switch (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
                {
                    case "N":
                        CALLAZA_m_HandleStredisko(true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        CALLAZA_m_HandleStredisko(false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }                

                // Joins the loaded parts into CALLAZA_EKST, copies that text into CALLAZA_EPKST
                // and splits it into CALLAZA_EPKST1 and onward. After this the old-side parts
                // start out equal to the new-side parts.
                CALLAZA_m_HandleStrediska("CALLAZA_EKST", false);
				CALLAZA_p_Items["CALLAZA_EPKST"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value;
				CALLAZA_m_HandleStrediska("CALLAZA_EPKST", true);
				
				// Type-specific layout. Removing an item's mapping for a table keeps that item out
				// of updates to that table.
				switch (callaza_i_sTypPohybu)
				{					
                    // "Z" loads the transaction-code template first. It then hides and disables
                    // the credit row and the old-cost-centre row, and unmaps three account items
                    // from the movement table.
                    case "Z": // dohodnutý mzdový výdaj
						CALLAZA_m_HandleComboCTU("CALLAZA_CTU");
												
						alItemsForDisabled.Add("CALLAZA_NDAL"); // celý riadok Dáti 1,2
						alItemsForDisabled.Add("CALLAZA_EDAL");
						alItemsForDisabled.Add("CALLAZA_BDAL");                        

                        // Používateľské parametre
                        alItemsForDisabled.Add("CALLAZA_EPKST");
						alItemsForDisabled.Add("CALLAZA_BPKST");
											
						CALLAZA_m_SwitchItemsEnable(alItemsForDisabled, false);						

						// The label is added only after the enable switch, so it is hidden but
						// never disabled.
						alItemsForDisabled.Add("CALLAZA_LPKST");
						
						foreach (object oItem in alItemsForDisabled)
						{
                            CALLAZA_p_Items[oItem.ToString()].CALLAZA_p_SboItem.Visible = false;
						}
						
						CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameMPOH);
						CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameMPOH);
						CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameMPOH);
                        break;
					// "W" loads the template and keeps the transaction code and cost centre
					// visible but disabled. The two depreciation account items are unmapped from
					// the foreign table.
					case "W": // Odvod
						CALLAZA_m_HandleComboCTU("CALLAZA_CTU");

						alItemsForDisabled.Add("CALLAZA_CTU"); // celý riadok Kód účtovnej transakcie
						alItemsForDisabled.Add("CALLAZA_EKST"); // celý riadok Stredisko 1,...,5
						alItemsForDisabled.Add("CALLAZA_BKST");
						
						CALLAZA_m_SwitchItemsEnable(alItemsForDisabled, false);						

						CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameForeign);
						CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameForeign);						
						break;
					// "T", "I" and "D" use pane 2. "T" and "I" hide the credit row and "D" hides
					// the debit row, and the hidden edit is made non-mandatory so that it cannot
					// block saving.
					default:
						CALLAZA_p_SboForm.PaneLevel = 2;

						switch (callaza_i_sTypPohybu)
						{							
                            case "T": // Trans. výdajka
							case "I": // Vnút. výdajka
								alItemsForDisabled.Add("CALLAZA_NDAL"); // celý riadok Dáti 1,2
								alItemsForDisabled.Add("CALLAZA_EDAL");
								alItemsForDisabled.Add("CALLAZA_BDAL");
								CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
															
                                CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameMPOH);
								break;
							case "D": // Doklad o odpismájetku
								alItemsForDisabled.Add("CALLAZA_NMD"); // celý riadok Má dať 1,2
								alItemsForDisabled.Add("CALLAZA_EMD");
								alItemsForDisabled.Add("CALLAZA_BMD");
								CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;

                                CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameMPOH);
								break;
						}
						
						CALLAZA_m_SwitchItemsEnable(alItemsForDisabled, false);

						foreach (object oItem in alItemsForDisabled)
						{
							CALLAZA_p_Items[oItem.ToString()].CALLAZA_p_SboItem.Visible = false;
						}

						// The list is reused: the second batch is only disabled, not hidden.
						alItemsForDisabled.Clear();
						alItemsForDisabled.Add("CALLAZA_CTU");
						alItemsForDisabled.Add("CALLAZA_EKST");
						alItemsForDisabled.Add("CALLAZA_BKST");
												
						CALLAZA_m_SwitchItemsEnable(alItemsForDisabled, false);
												
						// The depreciation accounts are made optional for these types, and the two
						// depreciation items are unmapped from the foreign table.
						CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
						CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;

						CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameForeign);
						CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove(callaza_i_sUserTableNameForeign);
						break;
				}

				// Series are loaded after the layout, for the date that was loaded into
				// CALLAZA_EDP.
				CALLAZA_m_NacitanieSeries();

				CALLAZA_m_ModeUpdate();
				
				string sCode = "";
				// Creates the header row and puts its generated code in the primary-key item;
				// later saves update this row. Additive values are cleared so that nothing left
				// from establishing the row is added to the first update. On failure the error is
				// only shown.
				CALLAZA_RecordResult result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sCode, null, null);
				CALLAZA_p_AdditiveValues.Clear();

				if (!result.CALLAZA_p_IsError)
				{
					CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sCode;
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// Runs on success and on failure, so the form never stays frozen and the loading
				// flag never stays set.
				callaza_i_bLoadForm = false;

				CALLAZA_p_SboForm.Freeze(false);
				CALLAZA_p_SboForm.Update();
			}
		}

		private void CALLAZA_m_LoadUdaje()
		{
			// "Z" fills only the asset ID into the template; the other types also fill the
			// movement ID. The result row then fills items by name through the data-supply helper.
			switch (callaza_i_sTypPohybu)
			{
				case "Z":
					callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
					break;
				default:
					callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
					callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
					break;
			}

			CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectUdaje);
		}

		/// <summary>
		/// Types not listed here leave the price memo null. The depreciation memo is loaded for
		/// every type, and the parent's type description is appended to the form title.
		/// </summary>
		private void CALLAZA_m_LoadPopisy()
		{
			switch (callaza_i_sTypPohybu)
			{
				case "Z": // dohodnutý mzdový výdaj
					callaza_i_sMemoJEPohyb = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDPDMP_01");
					break;
				case "T": // transakčná výdajka
					callaza_i_sMemoJEPohyb = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDPDMP_03");
					break;
				case "I": // vnútorná výdajka
					callaza_i_sMemoJEPohyb = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDPDMP_04");
					break;
				case "D": // doklad o odpisovaní majetku
					callaza_i_sMemoJEPohyb = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDPDMP_05");
					break;
				case "W": // odvod
					callaza_i_sMemoJEPohyb = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDPDMP_06");
					break;
			}
			callaza_i_sMemoJEOdpisy = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDPDMP_02");

			CALLAZA_p_SboForm.Title = CALLAZA_p_SboForm.Title + " " + CALLAZA_p_ParentFormFDPDM.CALLAZA_p_TypPohybuPopis;
		}
		
		/// <summary>
		/// Calls the stored procedure "sp_" + namespace prefix + add-on code + "_GetINVCislo" with
		/// the flag and returns column 2 of the first result row. On an error or an empty result it
		/// shows the error description and returns "".
		/// </summary>
		private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
		{
			string sNumber = "";

			try
			{
				CALLAZA_StoredProc sp = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList aParameters = new ArrayList();
				aParameters.Add(callaza_a_sDM_Flag);

				CALLAZA_ResultSP result = sp.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", aParameters); 

				if (!result.CALLAZA_p_IsError && (!result.CALLAZA_p_IsResultTableNullRows))
				{					
					sNumber = result.CALLAZA_p_ResultTable.Rows[0][2].ToString();
				}
				else
				{					
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			
			return sNumber;
		}

		private void CALLAZA_m_GetSumy()
		{
			CALLAZA_DataSupply oDataSupply = null;
			
			try
			{
				// "Z" keys the sums query by the first foreign key in placeholder 1. The other
				// types key it by the second foreign key in placeholder 2.
				if (callaza_i_sTypPohybu == "Z") // dohodnutý mzdový výdaj
				{
					callaza_i_sSelectSumy = callaza_i_sSelectSumy.Replace("callaza_parameter1",
													CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				}
				else
				{
					callaza_i_sSelectSumy = callaza_i_sSelectSumy.Replace("callaza_parameter2",
													CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value);
				}

				oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectSumy);

				// With no row, the four totals stay "" as initialised, so the parsed amounts
				// decide later whether anything is posted.
				if (oDataSupply.CALLAZA_p_Rows.Count > 0)
				{
                    callaza_i_sSumaCena = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaCena"].CALLAZA_p_Value;
                    callaza_i_sSumaCenaSM = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaCenaSM"].CALLAZA_p_Value;
                    callaza_i_sSumaOpravky = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaOpravky"].CALLAZA_p_Value;
                    callaza_i_sSumaOpravkySM = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaOpravkySM"].CALLAZA_p_Value;
                }
			}
			catch (Exception e)
			{
				// Errors are rethrown with the form and method name prefixed. The finally block
				// disposes the data supply in every case.
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetSumy :: " + e.Message);
			}
			finally
			{
				if (oDataSupply != null)
				{
					oDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// Called on save just before the transaction starts, because the flags, references,
		/// project, branch and old cost-centre prefix set here are read by every posting.
		/// </summary>
		private void CALLAZA_m_GetNastaveniaPohybu()
		{
			CALLAZA_DataSupply oDataSupply = null;

			try
			{
				// Placeholder 1 takes the first foreign key for every type.
				string sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter1",
															CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				
				oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (oDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					// A flag becomes true only for the exact value "Y"; an empty value, "N" or any
					// other value gives false.
					callaza_i_bCostingCodeMDPoh = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSMP"].CALLAZA_p_Value == "Y" ? true : false;
					callaza_i_bCostingCodeDALPoh = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSDP"].CALLAZA_p_Value == "Y" ? true : false;
					callaza_i_bProjectCodeMDPoh = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPMP"].CALLAZA_p_Value == "Y" ? true : false;
					callaza_i_bProjectCodeDALPoh = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPDP"].CALLAZA_p_Value == "Y" ? true : false;
					callaza_i_sRef1Poh = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1P"].CALLAZA_p_Value;

					// The depreciation settings are read only for "Z" and "W". "T", "I" and "D"
					// keep the earlier values of those fields.
					if ((callaza_i_sTypPohybu == "Z") || (callaza_i_sTypPohybu == "W"))
					{
						callaza_i_bCostingCodeMDO = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSMO"].CALLAZA_p_Value == "Y" ? true : false;
						callaza_i_bCostingCodeDALO = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSDO"].CALLAZA_p_Value == "Y" ? true : false;
						callaza_i_bProjectCodeMDO = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPMO"].CALLAZA_p_Value == "Y" ? true : false;
						callaza_i_bProjectCodeDALO = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPDO"].CALLAZA_p_Value == "Y" ? true : false;
						callaza_i_sRef1O = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1O"].CALLAZA_p_Value;
					}

					callaza_i_sStrediskoOld = "CALLAZA_EPKST";
					callaza_i_sProjekt = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPRJ"].CALLAZA_p_Value;
					// The BPL column becomes the branch ID for journal lines.
					callaza_i_iPobocka = CALLAZA_m_ParseInt(oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["BPL"].CALLAZA_p_Value);
				}
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetNastaveniaPohybu :: " + e.Message);
			}
			finally
			{
				if (oDataSupply != null)
				{
					oDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// Validates, asks for confirmation and then, in one transaction, updates the movement, for
		/// "Z" also the foreign table, posts the balancing entries and updates the header record.
		/// callaza_i_bAktualizujPohybOK becomes true only when this path runs through to the
		/// commit, and the caller closes the form only then.
		/// </summary>
		private void CALLAZA_m_AktualizujPohyb()
		{
			// Starts false so that any early return or failure leaves the form open.
			callaza_i_bAktualizujPohybOK = false;
            
            CALLAZA_RecordResult resultM = null;
			string sErrorMessage = "";			

			try
			{
				// Checks run in this order: mandatory items, an empty cost centre (the user may
				// accept it), the allowed date period, and resolving the accounts. The first
				// failing check stops the save.
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref sErrorMessage))
				{
					if (CALLAZA_m_PrazdneHodnoty())
					{
						if (CALLAZA_m_KontrolaDatumuPreradenia(out sErrorMessage))
						{
							if (CALLAZA_m_NastavenieUctov(out sErrorMessage))
							{								
								// Nothing is saved without journal-entry permission; this method
								// shows no message of its own in that case.
								if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
								{
									callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");
									// The localised text holds the body, the yes caption and the
									// no caption separated by '%', and '#' becomes the '&'
									// accelerator marker. For example, "A%B%C" gives body "A", yes
									// "B", no "C". It is split from the right, so the body itself
									// may contain '%'.
									string sButtonNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
									callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
									string sButtonYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
									callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

									// Button 1 is the "yes" caption; any other answer leaves the
									// movement unchanged and callaza_i_bAktualizujPohybOK false.
									if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sButtonYes, sButtonNo, "") == 1)
									{
                                        // When both of these add-on settings are on, saving is
                                        // refused with a message and nothing is written.
                                        if(CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                                        {
                                            CALLAZA_p_SboApplication.MessageBox(Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_05"), 1, "", "", "");
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_02");
                                            CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                                            CALLAZA_m_GetNastaveniaPohybu();
											
											// One transaction covers the movement update, the
											// foreign update, every journal entry and the header
											// update, so a failure at any point can be rolled back
											// as a whole.
											CALLAZA_p_SboCompany.StartTransaction();
                                       
                                            //BEGIN ================OPAKUJ||S POKUSOV ANTI-DEADLOCK START=================
                                            for (int i = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar; i > 0; )
                                            {
                                                // Starts a new transaction if a previous attempt
                                                // ended the current one.
                                                if (CALLAZA_p_SboCompany.InTransaction == false) { CALLAZA_p_SboCompany.StartTransaction(); }                                                                                                                                                                                                                                
                                                resultM = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMPOH, CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);                                                
                                                // Only an error containing "-2039" is retried. The
                                                // wait grows by 2 seconds per attempt: with
                                                // CALLAZA_p_OpakujPar = 3, the waits are 2, 4 and 6
                                                // seconds, and then the last result is kept.
                                                if ((resultM.CALLAZA_p_IsError == true) && (resultM.CALLAZA_p_ErrorDescription.Contains("-2039") == true))
                                                {
                                                    i--;
                                                    System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - i) * 2000);
                                                }
                                                else
                                                {
                                                    i = 0;//Ukončenie cyklu resp., každý cyklus je vynútený ak nenasledovala chyba deadlock.
                                                }
                                            }
                                            if (resultM.CALLAZA_p_IsError == true)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + resultM.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                            }
                                            else if (callaza_i_sTypPohybu == "Z")
                                            {
                                                // For "Z" the foreign row, keyed by the first
                                                // foreign key, also gets the changed items; it runs
                                                // only if the movement update succeeded.
                                                resultM = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign, CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA_p_ItemsChanged, null);
                                                if (resultM.CALLAZA_p_IsError == true)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + resultM.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                            }
                                            //END ================OPAKUJ||S POKUSOV ANTI-DEADLOCK END=================
                                            if (resultM.CALLAZA_p_IsError == true)
                                            {
                                                if (CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                }
                                                CALLAZA_m_LoadingEnd();
                                                return;
                                            }

                                            // ak sa zmenilo niečo na pohybe, treba účtovať
                                            if ((CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EMD") || CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EDO") || CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EDAL") || CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EMDO")))
                                            {
                                                // These hold item-UID prefixes, not values;
                                                // CALLAZA_m_ZauctujJournalEntries appends 1..5 to
                                                // read the individual cost-centre parts.
                                                callaza_i_sStrediskoNew = "CALLAZA_EKST";

                                                // Price debit side: debits the new account with the
                                                // new cost centre and credits the old account with
                                                // the old cost centre, for the full price total.
                                                if (CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Value != "")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Value, CALLAZA_p_PohybUctujMDold,
                                                                                CALLAZA_m_ParseDouble(callaza_i_sSumaCena), CALLAZA_m_ParseDouble(callaza_i_sSumaCenaSM), callaza_i_sMemoJEPohyb,
                                                                                callaza_i_bCostingCodeMDPoh, callaza_i_bCostingCodeMDPoh, callaza_i_bProjectCodeMDPoh, callaza_i_bProjectCodeMDPoh,
                                                                                callaza_i_sRef1Poh, callaza_i_sStrediskoNew, callaza_i_sStrediskoOld);
                                                }

                                                // Price credit side: the roles are reversed, so the
                                                // old account is debited and the new one credited.
                                                if (CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Value != "")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(CALLAZA_p_PohybUctujDALold, CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Value,
                                                                                CALLAZA_m_ParseDouble(callaza_i_sSumaCena), CALLAZA_m_ParseDouble(callaza_i_sSumaCenaSM), callaza_i_sMemoJEPohyb,
                                                                                callaza_i_bCostingCodeDALPoh, callaza_i_bCostingCodeDALPoh, callaza_i_bProjectCodeDALPoh, callaza_i_bProjectCodeDALPoh,
                                                                                callaza_i_sRef1Poh, callaza_i_sStrediskoOld, callaza_i_sStrediskoNew);
                                                }

                                                // Depreciation credit side: debits the old account
                                                // and credits the new one, for the depreciation
                                                // total.
                                                if (CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Value != "")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(CALLAZA_p_OdpisyUctujDALold, CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Value,
                                                                                CALLAZA_m_ParseDouble(callaza_i_sSumaOpravky), CALLAZA_m_ParseDouble(callaza_i_sSumaOpravkySM), callaza_i_sMemoJEOdpisy, 
                                                                                callaza_i_bCostingCodeDALO, callaza_i_bCostingCodeDALO, callaza_i_bProjectCodeDALO, callaza_i_bProjectCodeDALO,
                                                                                callaza_i_sRef1O, callaza_i_sStrediskoOld, callaza_i_sStrediskoNew);
                                                }

                                                // For type "Z" this posting is never made; that type
                                                // also removes the MPOH mapping of CALLAZA_EMDO2 at
                                                // load.
                                                if ((CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Value != "") && (callaza_i_sTypPohybu != "Z"))
                                                {
                                                    // Depreciation debit side: debits the new account
                                                    // and credits the old one, for the depreciation
                                                    // total.
                                                    CALLAZA_m_ZauctujJournalEntries(CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Value, CALLAZA_p_OdpisyUctujMDold,
                                                                                CALLAZA_m_ParseDouble(callaza_i_sSumaOpravky), CALLAZA_m_ParseDouble(callaza_i_sSumaOpravkySM), callaza_i_sMemoJEOdpisy,
                                                                                callaza_i_bCostingCodeMDO, callaza_i_bCostingCodeMDO, callaza_i_bProjectCodeMDO, callaza_i_bProjectCodeMDO,
                                                                                callaza_i_sRef1O, callaza_i_sStrediskoNew, callaza_i_sStrediskoOld);
                                                }
                                            }
											
                                            // These extra values go only to the header table,
                                            // CALLAZA_MPP, together with the user-changed items.
                                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_POH", callaza_i_sUserTableName, "U_CALLAZA_POH", CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value);
                                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_EM", callaza_i_sUserTableName, "U_CALLAZA_EM", CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value);
                                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_DPP", callaza_i_sUserTableName, "U_CALLAZA_DPP", CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_p_Value);
                                            // Stamps the header row with the add-on version.
                                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("VSG", callaza_i_sUserTableName, "U_CALLAZA_VSG", CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);                                            

                                            // Each journal entry posted above added one internal
                                            // document number. They are stored as U_CALLAZA_IDOK1,
                                            // U_CALLAZA_IDOK2, ... in posting order. For example,
                                            // two postings give IDOK1 and IDOK2.
                                            for (int i = 1; i <= callaza_i_alInternyDoklad.Count; i++)
											{
												// Keys CALLAZA_IDOK1 and upward are unique per
												// number, so each posted entry gets its own header
												// column.
												CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_IDOK" + i.ToString(), callaza_i_sUserTableName, "U_CALLAZA_IDOK" + i.ToString(), callaza_i_alInternyDoklad[i - 1].ToString());
											}

                                            // The header row is written last, with the changed
                                            // items plus the extra values. The additive values are
                                            // cleared right after, so they are not reused by a
                                            // later update.
                                            CALLAZA_RecordResult resultH = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                                            CALLAZA_p_AdditiveValues.Clear();
                                            if (resultH.CALLAZA_p_IsError == true)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb[2] MPOH:: " + resultH.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                if (CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                }
                                                CALLAZA_m_LoadingEnd();
                                                return;
                                            }
									
											// The commit happens only after every step above
											// succeeded; only then is the success flag set and the
											// success message shown.
											CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
											
											callaza_i_bAktualizujPohybOK = true;
											CALLAZA_m_LoadingEnd();
											
											callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_03");
											CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
								}							
							}
							else
							{
								// Shows the message from the failed check. For an unresolved
								// account this is the account-resolution message, and for a
								// refused date it is the date-period message.
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
							}
						}
						else
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
						}
					}
				}
				else
				{
					// Mandatory items are missing; CALLAZA_m_TestMandatoryItems filled the
					// message.
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				// Any exception ends the progress display, shows the localised prefix with the
				// exception text, and rolls back the transaction if one is open.
				CALLAZA_m_LoadingEnd();
				
				callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_04");
				CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + e.Message, 1, "", "", "");
				
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				}
			}
		}
		
		/// <summary>
		/// Returns true only when the first column of the first row is "1". A "0" or other value
		/// sets the localised message, and an empty result returns false with an empty message.
		/// </summary>
		private bool CALLAZA_m_KontrolaDatumuPreradenia(out string callaza_a_sErrrorMessage)
		{
			bool bDatumOK = false;

			string sSelect = "";
			callaza_a_sErrrorMessage = "";
			CALLAZA_DataSupply oDataSupply = null;
			try
			{
				// The converted date is put into the select with apostrophes doubled.
				sSelect = callaza_i_sSelectKontrolaDatumuPreradenia.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_p_ValueConverted));
				oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (oDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						bDatumOK = true;
					}
					else
					{
						callaza_a_sErrrorMessage = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuPreradenia_01"); // Dátum preradenia nie je v povolenom období.
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuPreradenia :: " + e.Message);
			}
			finally
			{
				if (oDataSupply != null)
				{
					oDataSupply.Dispose();
				}
			}

			return bDatumOK;
		}

		/// <summary>
		/// Posts one two-line journal entry moving callaza_a_dSum from callaza_a_sContraAccount to
		/// callaza_a_sShortName. It is skipped when both accounts and all cost-centre parts are the
		/// same, or when the amount is zero. The last two arguments are item-UID prefixes whose
		/// 1..5 suffixed items hold the cost-centre parts for each side.
		/// </summary>
		private void CALLAZA_m_ZauctujJournalEntries(string callaza_a_sShortName, string callaza_a_sContraAccount, double callaza_a_dSum, double callaza_a_dSumSM,
												string callaza_a_sLineMemo,
												bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL,
												string callaza_a_sRef1, string callaza_a_sStrediskoShortName, string callaza_a_sStrediskoContraAccount)
		{
			// Compares each numbered cost-centre part of the two sides while the items exist. For
			// example, CALLAZA_EKST1 "A" against CALLAZA_EPKST1 "B" forces a posting even when
			// both accounts are the same.
			bool bRozdelenieStredisk = false;

			for (sbyte i = 1; (CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sStrediskoShortName + i.ToString())); i++)
			{
				if (CALLAZA_p_Items[callaza_a_sStrediskoShortName + i.ToString()].CALLAZA_p_Value != CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + i.ToString()].CALLAZA_p_Value)
				{
					bRozdelenieStredisk = true;
				}
			}

			// zistíme či bol účet a protiúčet nastavený a ak áno, či nesú rovnakú hodnotu a ak je hodnota pre účtovanie nula, tak ju nezúčtujeme
            if (((callaza_a_sShortName != callaza_a_sContraAccount) || bRozdelenieStredisk) && (callaza_a_dSum != 0))
			{
                // With the SM option on, a zero SM amount also skips the posting; with it off,
                // only the amount above matters.
                if (!CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM || (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && callaza_a_dSumSM != 0))
                {
                    // Each posting fetches its own internal number and adds it to the list. The
                    // number goes into Reference2 of both lines and of the header, so every entry
                    // can be matched to the header row.
                    callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    callaza_i_alInternyDoklad.Add(callaza_i_sInternyDoklad);
                    CALLAZA_JournalEntriesLine oJournalEntriesLine_Debit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                    oJournalEntriesLine_Debit.CALLAZA_p_ShortName = callaza_a_sShortName;
                    oJournalEntriesLine_Debit.CALLAZA_p_ContraAccount = callaza_a_sContraAccount;
                    oJournalEntriesLine_Debit.CALLAZA_p_Debit = callaza_a_dSum;
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM) oJournalEntriesLine_Debit.CALLAZA_p_DebitSys = callaza_a_dSumSM;

                    // Parts 1 to 5 are read by fixed suffix, so items with suffixes 1 to 5 must
                    // exist for both prefixes whenever a costing flag is true. When the flag is
                    // false the codes are cleared.
                    if (callaza_a_bCostingCodeMD)
                    {
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode = CALLAZA_p_Items[callaza_a_sStrediskoShortName + "1"].CALLAZA_p_Value;
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode2 = CALLAZA_p_Items[callaza_a_sStrediskoShortName + "2"].CALLAZA_p_Value;
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode3 = CALLAZA_p_Items[callaza_a_sStrediskoShortName + "3"].CALLAZA_p_Value;
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode4 = CALLAZA_p_Items[callaza_a_sStrediskoShortName + "4"].CALLAZA_p_Value;
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode5 = CALLAZA_p_Items[callaza_a_sStrediskoShortName + "5"].CALLAZA_p_Value;
                    }
                    else
                    {
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode = "";
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode2 = "";
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode3 = "";
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode4 = "";
                        oJournalEntriesLine_Debit.CALLAZA_p_CostingCode5 = "";
                    }

                    if (callaza_a_bProjectCodeMD)
                    {
                        oJournalEntriesLine_Debit.CALLAZA_p_ProjectCode = callaza_i_sProjekt;
                    }
                    else
                    {
                        oJournalEntriesLine_Debit.CALLAZA_p_ProjectCode = "";
                    }

                    oJournalEntriesLine_Debit.CALLAZA_p_Reference1 = callaza_a_sRef1;
                    oJournalEntriesLine_Debit.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    // Memo and Reference1 are the same on both lines and on the header, which
                    // makes the two lines of one entry match.
                    oJournalEntriesLine_Debit.CALLAZA_p_LineMemo = callaza_a_sLineMemo + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    // The branch is set only when branches are enabled. callaza_i_iPobocka stays
                    // -1 unless the settings query returned a row.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        oJournalEntriesLine_Debit.CALLAZA_p_BPLID = callaza_i_iPobocka;
                    }



                    // The credit line mirrors the debit line: account and contra are swapped, and
                    // it carries the same amount as a credit.
                    CALLAZA_JournalEntriesLine oJournalEntriesLine_Credit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                    oJournalEntriesLine_Credit.CALLAZA_p_ShortName = callaza_a_sContraAccount;
                    oJournalEntriesLine_Credit.CALLAZA_p_ContraAccount = callaza_a_sShortName;
                    oJournalEntriesLine_Credit.CALLAZA_p_Credit = callaza_a_dSum;
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM) oJournalEntriesLine_Credit.CALLAZA_p_CreditSys = callaza_a_dSumSM;

                    if (callaza_a_bCostingCodeDAL)
                    {
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode = CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "1"].CALLAZA_p_Value;
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode2 = CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "2"].CALLAZA_p_Value;
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode3 = CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "3"].CALLAZA_p_Value;
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode4 = CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "4"].CALLAZA_p_Value;
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode5 = CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "5"].CALLAZA_p_Value;
                    }
                    else
                    {
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode = "";
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode2 = "";
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode3 = "";
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode4 = "";
                        oJournalEntriesLine_Credit.CALLAZA_p_CostingCode5 = "";
                    }

                    if (callaza_a_bProjectCodeDAL)
                    {
                        oJournalEntriesLine_Credit.CALLAZA_p_ProjectCode = callaza_i_sProjekt;
                    }
                    else
                    {
                        oJournalEntriesLine_Credit.CALLAZA_p_ProjectCode = "";
                    }

                    oJournalEntriesLine_Credit.CALLAZA_p_Reference1 = callaza_a_sRef1;
                    oJournalEntriesLine_Credit.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    oJournalEntriesLine_Credit.CALLAZA_p_LineMemo = callaza_a_sLineMemo + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        oJournalEntriesLine_Credit.CALLAZA_p_BPLID = callaza_i_iPobocka;
                    }



                    CALLAZA_JournalEntries oJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                    // The reference date and the tax date both take the reclassification date from
                    // CALLAZA_EDP.
                    oJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_m_ValueDateConverted(true));
                    oJournalEntries.CALLAZA_p_TaxDate = oJournalEntries.CALLAZA_p_ReferenceDate;

                    // The series is set whenever the combo has any value.
                    // CALLAZA_m_NacitanieSeries puts "0" when the earlier series is no longer
                    // offered, which parses to 0.
                    if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                    {
                        oJournalEntries.CALLAZA_p_Series = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);
                    }

                    oJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    // The header carries the project code when either line does.
                    if (callaza_a_bProjectCodeMD || callaza_a_bProjectCodeDAL)
                    {
                        oJournalEntries.CALLAZA_p_ProjectCode = callaza_i_sProjekt;
                    }
                    else
                    {
                        oJournalEntries.CALLAZA_p_ProjectCode = "";
                    }

                    oJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
                    oJournalEntries.CALLAZA_p_Memo = callaza_a_sLineMemo + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    // Debit first, then credit, and the finished entry is handed to the add
                    // routine.
                    oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(oJournalEntriesLine_Debit);
                    oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(oJournalEntriesLine_Credit);
                    oJournalEntries.CALLAZA_m_JournalEntriesAdd(oJournalEntries);
                }
			}
		}

		private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
		{
			// Each of the four account buttons takes its value from template fields CALLAZA_EUP1
			// to CALLAZA_EUP4. "T", "I" and "D" instead use the matching CALLAZA_*3 item, which
			// holds the account loaded for that row.
			switch (callaza_a_sItemUID)
			{
				case "CALLAZA_BMD":
                    callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value;

					if ((callaza_i_sTypPohybu == "T") || (callaza_i_sTypPohybu == "I") || (callaza_i_sTypPohybu == "D"))
					{
                        callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EMD3"].CALLAZA_p_Value;
					}
					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
					break;
				case "CALLAZA_BDAL":
					callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value;

					if ((callaza_i_sTypPohybu == "T") || (callaza_i_sTypPohybu == "I") || (callaza_i_sTypPohybu == "D"))
					{
                        callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EDAL3"].CALLAZA_p_Value;
					}
					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
					break;
				case "CALLAZA_BMDO":
					callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value;

					if ((callaza_i_sTypPohybu == "T") || (callaza_i_sTypPohybu == "I") || (callaza_i_sTypPohybu == "D"))
					{
                        callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EMDO3"].CALLAZA_p_Value;
					}
					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
					break;
				case "CALLAZA_BDO":
					callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value;
					
					if ((callaza_i_sTypPohybu == "T") || (callaza_i_sTypPohybu == "I") || (callaza_i_sTypPohybu == "D"))
					{
                        callaza_i_sValueOfAccount = CALLAZA_p_Items["CALLAZA_EDO3"].CALLAZA_p_Value;
					}
					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
					break;
			}
		}

		private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
		{
			// An empty value shows a message and opens nothing. Otherwise the pressed flag is set
			// before the account form is created, so that form can find out which row it serves.
			if (callaza_i_sValueOfAccount != string.Empty)
			{				
				switch (callaza_a_sItemUID)
				{
					case "CALLAZA_BMD":
						callaza_i_bPressedPohybUctujMD = true;
						break;
					case "CALLAZA_BDAL":
						callaza_i_bPressedPohybUctujDAL = true;
						break;
					case "CALLAZA_BMDO":
						callaza_i_bPressedOdpisyUctujMD = true;
						break;
					case "CALLAZA_BDO":
						callaza_i_bPressedOdpisyUctujDAL = true;
						break;
				}
								
				CALLAZA_p_SboForm.Freeze(true);
				CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
				CALLAZA_p_SboForm.Freeze(false);
			}
			else
			{
				callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
			}
		}
		
		/// <summary>
		/// Each account button is enabled only when the template gives a value for its row.
		/// </summary>
		private void CALLAZA_m_HandlePredkontacieButtons()
		{
			try
			{
				if (CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty) // má dať
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
				}
				else
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
				}

				if (CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty) // dal
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
				}
				else
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
				}

				if (CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty) // Má dať - odpisy za účtovné obdobie
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", true);
				}
				else
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", false);
				}

				if (CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty) // Dal - odpisy za účtovné obdobie
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", true);
				}
				else
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", false);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		private void CALLAZA_m_HandleComboCTU(string callaza_a_sItemUID)
		{
			try
			{
				CALLAZA_p_SboForm.Freeze(true);
				
				// The template must be loaded first, because the button state and the mandatory
				// flags below are derived from the CALLAZA_EUP values it fills.
				CALLAZA_m_VyplnSablonuPredkontacie(CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_Value);
				// The entered accounts are cleared after the template is loaded, so old accounts
				// cannot sit under a new template. CALLAZA_EDAL is not cleared here.
				CALLAZA_m_VymazPredkontacie();
				
				CALLAZA_m_HandlePredkontacieButtons();

				// An account edit becomes mandatory exactly when the template has a value for its
				// row. CALLAZA_m_NastavenieUctov later resolves only the mandatory edits.
				if (CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
				}

				if (CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
				{
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
				}

				if (CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty) // odpisy za účtovné obdobie
				{
					CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
				}

				if (CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
				{
					CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// The form is unfrozen and repainted even if loading the template fails.
				CALLAZA_p_SboForm.Freeze(false);
				CALLAZA_p_SboForm.Update();
			}		
		}

		private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sTriedaID)
		{
			CALLAZA_DataSupply oDataSupply = null;
			
			try
			{
				// The segment separator is removed from the transaction code before it is quoted
				// into the select. The asset ID and movement ID fill the other two placeholders.
				callaza_a_sTriedaID = callaza_a_sTriedaID.Replace(CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator, ""); // Rozdelovnik segmentov pouzivatela
				string sSelect = callaza_i_sSelectPredkontacia.Replace("callaza_parameterKTU", CALLAZA_m_SqlText(callaza_a_sTriedaID));
				sSelect = sSelect.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
				sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
				
				oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (oDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					CALLAZA_Row oDataSupplyRow = oDataSupply.CALLAZA_p_Rows[0];

					// Each column of the first row is copied to the item with the same name, so
					// the template query's column aliases must be item UIDs. A value of "0" is
					// shown as empty. With no row, the items keep their values.
					foreach (CALLAZA_Column oColumn in oDataSupplyRow.CALLAZA_p_Columns)
					{
						string sValue = oDataSupplyRow.CALLAZA_p_Columns[oColumn].CALLAZA_p_Value;
						
						if (sValue == "0")
						{
							sValue = string.Empty;
						}

						CALLAZA_p_Items[oColumn.CALLAZA_p_Name].CALLAZA_p_Value = sValue;
					}
				}
			}
			catch (Exception e)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VyplnSablonuPredkontacie :: " + e.Message);
			}
			finally
			{
				if (oDataSupply != null)
				{
					oDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// Clears the three account edits that a new template replaces. CALLAZA_EDAL keeps its
		/// value.
		/// </summary>
		private void CALLAZA_m_VymazPredkontacie()
		{
			CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
			CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = string.Empty;
			CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = string.Empty;
		}

		private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
		{
			bool bValueOK = false;
			callaza_a_sErrorMessage = "";

			// Pairs of output item and input item. Output CALLAZA_*2 items receive the resolved
			// account for the input edit or combo.
			string[,] sUtvorSizeInputOutput =
			{
				{"CALLAZA_EMD2", "CALLAZA_EMD"}, // MD 
				{"CALLAZA_EDAL2", "CALLAZA_EDAL"}, // Dal
				{"CALLAZA_EMDO2", "CALLAZA_EMDO"}, // Má dať - odpisy
				{"CALLAZA_EDO2", "CALLAZA_EDO"}, // Dal - odpisy
				{"CALLAZA_ETU1", "CALLAZA_CTU"}
			};

			Hashtable htBussActionIDs = new Hashtable();
			
			try
			{
				// Length counts all 10 cells, so halving it gives the 5 rows. Every output is
				// cleared first, so an account that does not resolve cannot stay from an earlier
				// save.
				for (int i = 0; i < (sUtvorSizeInputOutput.Length / 2); i++)
				{
					CALLAZA_p_Items[sUtvorSizeInputOutput[i, 0]].CALLAZA_p_Value = ""; // vyplnene hodnoty zanuluje
					
					if (CALLAZA_p_Items[sUtvorSizeInputOutput[i, 1]].CALLAZA_p_Mandatory)
					{
						// Only mandatory inputs are resolved through segmentation. With no
						// mandatory input, all outputs stay empty, the method returns true, and
						// every posting is skipped because the CALLAZA_*2 values are empty.
						htBussActionIDs.Add(sUtvorSizeInputOutput[i, 1], "");
					}
				}
				
				//Interne rozvrhovanie: RowNum, AcctCode, ItemUID
				//Segmentacia uctov: VALUE, AcctCode, ItemUID
				if (htBussActionIDs.Count > 0)
				{					
					if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
					{
						// Puts the separator into the template once; later calls find no
						// placeholder left to replace.
						callaza_i_sSelectAcctCodePreSegmentovane = callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator); // Rozdelovnik segmentov pouzivatela
						
						string sSelect = "";
						string sProm = "";
						string sDelimiter = "";
						
						// Builds one select per mandatory input, joined with " UNION ". Each part
						// carries the input value and its output UID, so every row can be matched
						// back by ItemUID.
						for (int i = 0; i < (sUtvorSizeInputOutput.Length / 2); i++)
						{
							if (htBussActionIDs.ContainsKey(sUtvorSizeInputOutput[i, 1]))
							{
								sProm = sDelimiter + callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_m_SqlText(CALLAZA_p_Items[sUtvorSizeInputOutput[i, 1]].CALLAZA_p_Value));
								sProm = sProm.Replace("callaza_ItemUIDOut", sUtvorSizeInputOutput[i, 0]);
								sSelect = sSelect + sProm;
								sDelimiter = " UNION ";
							}
						}
						
						System.Data.DataTable oDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

						if (oDataTable != null)
						{
							// Each mandatory input must come back as exactly one row. For example,
							// if EMD and EDO are mandatory but only EMD's segment maps to an
							// account, 1 row comes back against 2 keys and the localised message
							// is returned.
							if (oDataTable.Rows.Count == htBussActionIDs.Count)
							{
								for (int i = 0; i < (sUtvorSizeInputOutput.Length / 2); i++)
								{
									if (htBussActionIDs.ContainsKey(sUtvorSizeInputOutput[i, 1]))
									{
										CALLAZA_p_Items[sUtvorSizeInputOutput[i, 0]].CALLAZA_p_Value = oDataTable.Select("ItemUID='" + sUtvorSizeInputOutput[i, 0] + "'")[0]["AcctCode"].ToString();
									}
								}

								bValueOK = true;
							}
							else
							{
								callaza_a_sErrorMessage = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01"); // Účet pre segment neexistuje.
							}
						}
						else
						{
							callaza_a_sErrorMessage = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01"); // Účet pre segment neexistuje. teda neexistuje ani jeden z úctov hodnota table je null
						}
					}
					else
					{
						// Without segmentation, all five inputs are copied to their outputs
						// unchanged, including the optional ones.
						for (int i = 0; i < (sUtvorSizeInputOutput.Length / 2); i++)
						{
							CALLAZA_p_Items[sUtvorSizeInputOutput[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[sUtvorSizeInputOutput[i, 1]].CALLAZA_p_Value;
						}

						bValueOK = true;
					}
				}
				else
				{
					bValueOK = true;
				}
			}
			catch (Exception e)
			{
				// An exception becomes the error message and the method returns false, so the
				// caller shows it instead of failing.
				callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + e.Message;
			}

			return bValueOK;
		}

		private bool CALLAZA_m_PrazdneHodnoty()
		{
			bool bValueOK = false;
			string sEmptyFields = "";

			try
			{
				callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrazdneHodnoty_01");

				// Only the cost centre is checked. If it is empty, its label caption is named in
				// the question.
				if (CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value == "") { sEmptyFields = sEmptyFields + " " + CALLAZA_p_Items["CALLAZA_LKST"].CALLAZA_p_SboStaticText.Caption; } else { bValueOK = true; }
				
				if (!bValueOK)
				{
					// %par1% gets the missing field names and %par2% a line break. Answering yes
					// accepts the empty cost centre; no returns false without any further message.
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sEmptyFields);
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", "\r\n");
					
					if (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1) { bValueOK = true; }
				}
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrazdneHodnoty :: " + e.Message);
			}

			return bValueOK;
		}

		/// <summary>
		/// Reloads the series list for the date in CALLAZA_EDP and keeps the current series only if
		/// it is still offered; otherwise it becomes "0".
		/// </summary>
		private void CALLAZA_m_NacitanieSeries()
		{
			try
			{
				// The date is quoted with doubled apostrophes and fills the single placeholder of
				// the series select.
				string sSelect = callaza_i_sSelectSeries.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_p_ValueConverted));
				CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, sSelect, true);
				
				string sSelectedSeries = "0";

				// Keeps the current series only if it is one of the reloaded values; otherwise the
				// default "0" is left in place.
				foreach (ValidValue oValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
				{
					if (oValue.Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
					{
						sSelectedSeries = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
					}
				}

				CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = sSelectedSeries;                
			}
			catch (Exception e)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + e.Message);
			}
		}

		/// <summary>
		/// Sprístupní položky stredísk a nastaví pre ne výber zo zoznamu stredísk (tabuľka OOCR).
		/// </summary>
		/// <param name="callaza_a_bActive">bool - true: ponúkajú sa len aktívne strediská</param>
		private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
		{
			try
			{
				CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);

				// With true, the list shows only rows whose Active is "Y". With false, the
				// condition OcrCode not equal to "" lets every cost centre with a code through.
				// Both edits get the same condition and are enabled first.
				if (callaza_a_bActive)
				{
					CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
				}
				else
				{
					CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
				}

				CALLAZA_m_SwitchItemEnable("CALLAZA_EPKST", true);

				if (callaza_a_bActive)
				{
					CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPKST", "CALLAZA_EPKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
				}
				else
				{
					CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPKST", "CALLAZA_EPKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
				}
			}
			catch (Exception e)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + e.Message);
			}
		}

		public void CALLAZA_m_HandleStrediska(string callaza_a_sItemKST, bool callaza_a_sRozdelenie)
		{
			try
			{							
				string sItemValue = "";
				sbyte i = 1;

				// true splits the composite value into the numbered items; false joins the
				// numbered items back into the composite.
				if (callaza_a_sRozdelenie)
				{
					sItemValue = CALLAZA_p_Items[callaza_a_sItemKST].CALLAZA_p_Value;
					i = 1;

					while (CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sItemKST + i.ToString()))
					{
						int iSignIndex = 0;
						// Cuts at the next ';', or at the end when there is none. For "A;B", part
						// 1 gets "A" and the rest becomes "B", part 2 gets "B", and every later
						// part gets "".
						iSignIndex = (iSignIndex = sItemValue.IndexOf(";")) < 0 ? sItemValue.Length : iSignIndex; // indexOf vráti -1 ak hodnotu nenájde
						CALLAZA_p_Items[callaza_a_sItemKST + i.ToString()].CALLAZA_p_Value = sItemValue.Substring(0, iSignIndex);
						sItemValue = sItemValue.Remove(0, iSignIndex);

						// Drops the ';' just consumed, so the next part starts at its own first
						// character.
						if (sItemValue != "") { sItemValue = sItemValue.Remove(0, 1); }

						i++;
					}
				}
				else
				{
					i = 1;

					while (CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sItemKST + i.ToString()))
					{
						// Joins every part with ';', then trims trailing separators. For example,
						// "A", "B", "", "", "" gives "A;B;;;;", which becomes "A;B", and all-empty
						// parts give "".
						sItemValue = sItemValue + CALLAZA_p_Items[callaza_a_sItemKST + i.ToString()].CALLAZA_p_Value + ";";
						i++;
					}

					CALLAZA_p_Items[callaza_a_sItemKST].CALLAZA_p_Value = sItemValue.TrimEnd(';');
				}
			}
			catch (Exception e)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + e.Message);
			}
		}

		/// <summary>Zdvojí apostrofy v hodnote vkladanej do SQL príkazu</summary>
		private string CALLAZA_m_SqlText(string callaza_a_sValue)
		{
			// A null value is returned unchanged, and "a'b" becomes "a''b".
			return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
		}

		#endregion
	}
}
