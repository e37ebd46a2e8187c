/*
 * Drives a SAP Business One add-on child form that is opened from a CALLAZA_FDPDM or CALLAZA_FDPPM
 * parent. The constructor records which parent it has, loads the form's SQL texts from XML, and
 * reads a country code and a fiscal-year start date for later use. Button presses are split into
 * two passes: the before-action pass runs the work and records in callaza_i_bBubbleEvent whether
 * an update failed, and the after-action pass reads that flag to cancel the save. Validation and
 * press handlers share several flags that the recalculation steps depend on, chiefly the two
 * time-plan flags and callaza_i_bVypocetNevyhnutny.
 */
using System;
using System.Collections;

using System.Windows.Forms;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;


namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_FDPDMZ : CALLAZA_Form
	{

		#region Variables
		private string callaza_i_sMajetok_Flag = "I";

		/// <summary>
		/// Button-pressed flags, exposed through public properties so that child forms can read and
		/// reset them.
		/// </summary>
		private bool callaza_i_bPressed_ZaradenieUctujMD = false;
		private bool callaza_i_bPressed_ZaradenieUctujDAL = false;

		private bool callaza_i_bPressed_OdpisyUctujMD = false;
		private bool callaza_i_bPressed_OdpisyUctujDAL = false;

		/// <summary>
		/// Set to true when CALLAZA_BRO opens CALLAZA_FZRO; the CALLAZA_NKRO path opens the same
		/// form without setting it.
		/// </summary>
		private bool callaza_i_bPressed_RucneOdpisy = false;

		/// <summary>
		/// Memo text taken from the language resource in the constructor and exposed read-only as
		/// CALLAZA_p_MemoJE.
		/// </summary>
		private string callaza_i_sMemoJE;

		private string callaza_i_sInternyDoklad = "";

		/// <summary>
		/// Table from which the current primary key's row is deleted when the form closes while its
		/// record is only established.
		/// </summary>
		private string callaza_i_sUserTableName = "CALLAZA_MPOH";
		private string callaza_i_sUserTableNameForeign = "CALLAZA_MEM"; 

		private string callaza_i_sErrMsg = string.Empty;

		private string callaza_i_sValueOfAccount = "";

		/// <summary>
		/// Filled from CALLAZA_EKRO just before CALLAZA_NKRO opens CALLAZA_FZRO, and readable or
		/// writable through CALLAZA_p_ValueRucneOdpisy.
		/// </summary>
		private string callaza_i_sValueRucneOdpisy = "";

		private string callaza_i_sDM_ObstaravaciaCena = "";

		/// <summary>
		/// Both start true and are cleared by presses, changes or validations. The accounting one
		/// clears when CALLAZA_CUP is "3"; the tax one clears when CALLAZA_COM is "C".
		/// </summary>
		private bool callaza_i_bPrepocetCasovehoPlanuUct = true;
		private bool callaza_i_bPrepocetCasovehoPlanuDan = true;

		private string callaza_i_sKodStatu = "";

		private CALLAZA_FDPUC callaza_i_clsFDPUC;

		private const string callaza_i_sHodnotaPreHCZ1 = ";CZ-ZDP30a;";

		private bool callaza_i_bPovolitUctPlan = false;
		private bool callaza_i_bPovolitPolKPaOS = false;

		
		/// <summary>
		/// Item UIDs whose change resets CALLAZA_EUPOD to the fiscal-year start date during
		/// validation; filled in the constructor.
		/// </summary>
		private System.Collections.ArrayList callaza_i_alPovolitUctPlanItemsChange = new System.Collections.ArrayList();
		private System.Collections.Hashtable callaza_i_htPovolitUctPlanItemsPovodneHodnoty = new System.Collections.Hashtable();

		/// <summary>
		/// Item UIDs filled in the constructor; the validation handler below does not consult this
		/// list, and EKPOS and EPOS are handled by their own case instead.
		/// </summary>
		private System.Collections.ArrayList callaza_i_alPovolitPolKPaOSItemsChange = new System.Collections.ArrayList();
		private System.Collections.Hashtable callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty = new System.Collections.Hashtable();

		private string callaza_i_sOdpisovaSkupinaPovodna = "";
		private string callaza_i_sDobaOdpisovaniaPovodna = "";

		/// <summary>
		/// Read once in the constructor and written into several date items whenever related fields
		/// change.
		/// </summary>
		private string callaza_i_sDatumZaciatkuFiskalnehoRoka = "";

		private int callaza_i_iAccuracy;

		private string callaza_i_sDruhMajetku = "";

		/// <summary>
		/// Starts true. Validation sets it back to true when an edit forces a full recalculation,
		/// and it is only read there while it is false.
		/// </summary>
		private bool callaza_i_bVypocetNevyhnutny = true;

		/// <summary>
		/// Carries the outcome of the before-action pass of button "1" over to the after-action
		/// pass, and is reset to true on every press.
		/// </summary>
		private bool callaza_i_bBubbleEvent = true;

		private bool callaza_i_bPonechajAktualizacia;

		private bool callaza_i_bPovolitDanOdpis = false;
		private bool callaza_i_bDoodpisNevyrad = false;
		/// <summary>
		/// Item UIDs whose change resets CALLAZA_EOMOD. When callaza_i_bPovolitDanOdpis is true, a
		/// change to one of them also counts as needing a full recalculation.
		/// </summary>
		private System.Collections.ArrayList callaza_i_alPovolitDanOdpisItemsChange = new System.Collections.ArrayList();
		private System.Collections.Hashtable callaza_i_htPovolitDanOdpisItemsPovodneHodnoty = new System.Collections.Hashtable();

		#region SQL Statements
		private string callaza_i_sDM_SelectZaradenie = "";
		private string callaza_i_sDM_SelectSatusZaradenie = "";
		private string callaza_i_sDM_SelectPredkontacia = "";
		private string callaza_i_sDM_SelectObstaravaciaCena = "";
		private string callaza_i_sDM_SelectPocetCasovychObdobi = "";
		private string callaza_i_sDM_KontrolaDatumuZaradenia = "";
		private string callaza_i_sDM_SelectKontrolaZaradenia = "";
		private string callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia = "";
		private string callaza_i_sDM_UpdateLockObstaranie = "";
		private string callaza_i_sDM_SelectCeny = "";
		private string callaza_i_sDM_SelectPohybySNeskorsimDatumom = "";
		private string callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom = "";
		private string callaza_i_sDM_SelectKodStatu = "";
		private string callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania = "";
		private string callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku = "";
		private string callaza_i_sDM_SelectKontrolaPrePovolenieZmenyUctovnehoPlanu = "";
		private string callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu = "";
		private string callaza_i_sDM_SelectKontrolaPrePovolenieZmenyPolKPaOS = "";
		private string callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = "";
		private string callaza_i_sDM_SelectKontrola2DatumuZaradenia = "";
		private string callaza_i_sDM_SelectDatumZaciatkuFiskalnehoRoka = "";
		private string callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
		private string callaza_i_sDM_SelectCTUValidValuesDB = "";
		private string callaza_i_sSelectDobaOdpisovaniaRoky = "";
		private string callaza_i_sSelectOdpisoveSkupiny = "";
		private string callaza_i_sDM_SelectUctovnaOsnova = "";
		private string callaza_i_sDM_SelectZaradenieKopia = "";
		private string callaza_i_sDM_UpdatePriznakZauctovania = "";

		#endregion
		#endregion

		#region Objects
		private CALLAZA_AddOn callaza_i_clsAddOn;

		private CALLAZA_FDPDM callaza_i_clsFDPDM;
		private CALLAZA_FDPPM callaza_i_clsFDPPM;
		#endregion

		#region Constructors

		/// <summary>
		/// Order matters: the parent must be identified and the SQL texts loaded before the two
		/// first-value queries run, because those queries use the texts loaded here.
		/// </summary>
		public CALLAZA_FDPDMZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) 
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			callaza_i_sMemoJE = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMZ_01");

			CALLAZA_m_SettingParentForms();

			CALLAZA_m_SettingFormSelects();
			// The placeholder is replaced with the add-on code only after the select has been
			// loaded from XML, since a replace before loading would have nothing to act on.
			callaza_i_sDM_SelectKodStatu = callaza_i_sDM_SelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

			callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectKodStatu);

			callaza_i_sDatumZaciatkuFiskalnehoRoka = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectDatumZaciatkuFiskalnehoRoka);

			// Rounding accuracy is copied once from the add-on's totals accuracy.
			callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;

			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_CUP");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_EUPR");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_EPDR");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_EPRZ");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_EPV");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_EKRO");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_EUPOD");
			callaza_i_alPovolitUctPlanItemsChange.Add("CALLAZA_HZPO");

			callaza_i_alPovolitPolKPaOSItemsChange.Add("CALLAZA_EKPOS");
			callaza_i_alPovolitPolKPaOSItemsChange.Add("CALLAZA_EPOS");
			callaza_i_alPovolitPolKPaOSItemsChange.Add("CALLAZA_COS");
			callaza_i_alPovolitPolKPaOSItemsChange.Add("CALLAZA_EOSOD");

			callaza_i_alPovolitDanOdpisItemsChange.Add("CALLAZA_EDPR");
			callaza_i_alPovolitDanOdpisItemsChange.Add("CALLAZA_EOMOD");
			callaza_i_alPovolitDanOdpisItemsChange.Add("CALLAZA_HZPOD");

		}


		/// <summary>
		/// Matches the parent by its exact full type name, so a subclass of either form falls to
		/// default and leaves both parent fields null. At most one of the two fields is ever set.
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			if (base.CALLAZA_p_ParentObject != null)
			{

				string callaza_loc_sTypeParent = base.CALLAZA_p_ParentObject.GetType().FullName;

				switch (callaza_loc_sTypeParent)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
						callaza_i_clsFDPDM = (CALLAZA_FDPDM)base.CALLAZA_p_ParentObject;
						break;

					case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
						callaza_i_clsFDPPM = (CALLAZA_FDPPM)base.CALLAZA_p_ParentObject;
						break;

					default:
						break;
				}
			}
		}


		/// <summary>
		/// Loads the selects by their index in the form's SQL file. Indexes 4, 5, 7 and 9 are not
		/// loaded, and the chart-of-accounts select comes from the separate CALLAZA_FZUO file. With
		/// any other parent, every select stays as the empty string it was declared with.
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			if (base.CALLAZA_p_ParentObject != null)
			{

				string callaza_loc_sTypeParent = base.CALLAZA_p_ParentObject.GetType().FullName;

				switch (callaza_loc_sTypeParent)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
					case "CALLAZA.MAJETOK.CALLAZA_FDPPM":

						callaza_i_sDM_SelectZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
						callaza_i_sDM_SelectSatusZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
						callaza_i_sDM_SelectPredkontacia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
						callaza_i_sDM_SelectObstaravaciaCena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 6);
						callaza_i_sDM_SelectPocetCasovychObdobi = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 8);
						callaza_i_sDM_KontrolaDatumuZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 10);
						callaza_i_sDM_SelectKontrolaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 11);
						callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 12);
						callaza_i_sDM_UpdateLockObstaranie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 13);
						callaza_i_sDM_SelectCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 14);
						callaza_i_sDM_SelectPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 15);
						callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 16);
						callaza_i_sDM_SelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 17);
						callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 18);
						callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 19);
						callaza_i_sDM_SelectKontrolaPrePovolenieZmenyUctovnehoPlanu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 20);
						callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 21);
						callaza_i_sDM_SelectKontrolaPrePovolenieZmenyPolKPaOS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 22);
						callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 23);
						callaza_i_sDM_SelectKontrola2DatumuZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 24);
						callaza_i_sDM_SelectDatumZaciatkuFiskalnehoRoka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 25);
						callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 26);
						callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 27);
						callaza_i_sSelectDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 28);
						callaza_i_sSelectOdpisoveSkupiny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 29);
						callaza_i_sDM_SelectUctovnaOsnova = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_FZUO" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
						callaza_i_sDM_SelectZaradenieKopia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 30);
						callaza_i_sDM_UpdatePriznakZauctovania   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 31);
						break;

					default:
						break;
				}
			}
		}
		#endregion

		#region Properties

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return callaza_i_clsAddOn; }
		}

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
		}

		/// <summary>
		/// Null unless the form was opened from a CALLAZA_FDPDM; CALLAZA_p_ParentFormFDPPM behaves
		/// the same way for the other parent type.
		/// </summary>
		public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
		{
			get { return callaza_i_clsFDPDM; }
		}

		public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
		{
			get { return callaza_i_clsFDPPM; }
		}

		public bool CALLAZA_p_PressedZaradenieUctujMD
		{
			get { return callaza_i_bPressed_ZaradenieUctujMD; }
			set { callaza_i_bPressed_ZaradenieUctujMD = value; }
		}

		public bool CALLAZA_p_PressedZaradenieUctujDAL
		{
			get { return callaza_i_bPressed_ZaradenieUctujDAL; }
			set { callaza_i_bPressed_ZaradenieUctujDAL = value; }
		}

		public bool CALLAZA_p_PressedOdpisyUctujMD
		{
			get { return callaza_i_bPressed_OdpisyUctujMD; }
			set { callaza_i_bPressed_OdpisyUctujMD = value; }
		}

		public bool CALLAZA_p_PressedOdpisyUctujDAL
		{
			get { return callaza_i_bPressed_OdpisyUctujDAL; }
			set { callaza_i_bPressed_OdpisyUctujDAL = value; }
		}

		public bool CALLAZA_p_PressedRucneOdpisy
		{
			get { return callaza_i_bPressed_RucneOdpisy; }
			set { callaza_i_bPressed_RucneOdpisy = value; }
		}

		public string CALLAZA_p_ValueOfAccount { get { return callaza_i_sValueOfAccount; } set { callaza_i_sValueOfAccount = value; } }

		public string CALLAZA_p_ValueRucneOdpisy { get { return callaza_i_sValueRucneOdpisy; } set { callaza_i_sValueRucneOdpisy = value; } }

		public string CALLAZA_p_MemoJE
		{ 
			get 
			{ 
				return callaza_i_sMemoJE; 
			}
		}

		/// <summary>
		/// Returns the converted value of the movement date item CALLAZA_EDZM.
		/// </summary>
		public string CALLAZA_p_DatumPohybu
		{
			get { return base.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted; }
		}

		/// <summary>
		/// Only the exact value "Y" in CALLAZA_HBPO yields true; any other value, including an
		/// empty one, yields false.
		/// </summary>
		public bool CALLAZA_p_BezPrepoctuOdpisov
		{
			get
			{
				if (base.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value == "Y")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		#endregion

		#region System Events
		/// <summary>
		/// The form content is loaded before the base load event runs, so the base sees the loaded
		/// items.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();

			base.CALLAZA_m_FormLoadEvent();
		}


		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// When the record was only established, its row is deleted from CALLAZA_MPOH by
			// primary key, so that closing the form leaves no such row behind.
			if (base.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			}
			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE (ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// Skips focus tracking while the item collection is empty, because the indexer lookup
			// by pVal.ItemUID would otherwise run against no items.
			if (base.CALLAZA_p_Items.Count > 0)
			{
				base.CALLAZA_p_FocusedItem = base.CALLAZA_p_Items[pVal.ItemUID];
			}
			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion

		#region Item Events
		/// <summary>
		/// The out parameter BubbleEvent comes from the base call at the end, not from
		/// callaza_i_bBubbleEvent. A failed update therefore does not stop the press here; the
		/// after-action pass undoes it instead.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			callaza_i_bBubbleEvent = true;
			try
			{
				switch (pVal.ItemUID)
				{
					case "1":
						// Only a save in update mode runs the movement update; if the update
						// returns false, the after-action pass cancels the save.
						if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
						{
							if (!CALLAZA_m_AktualizujPohyb())
							{
								callaza_i_bBubbleEvent = false;
							}
						}
						break;

					case "CALLAZA_BVP":
						CALLAZA_m_VymazPohybZaradenie();
						break;

					case "CALLAZA_BMD":
					case "CALLAZA_BDAL":
					case "CALLAZA_BMDO":
					case "CALLAZA_BDO":
						// All four accounting buttons share one handler that is keyed by UID, and
						// each one puts the form into update mode afterwards.
						CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
						base.CALLAZA_m_ModeUpdate();
						break;

					case "CALLAZA_NKRO":
						callaza_i_sValueRucneOdpisy = base.CALLAZA_p_Items["CALLAZA_EKRO"].CALLAZA_p_Value;
						CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZRO", this);
						break;

					case "CALLAZA_BZP":
						// Posting is allowed only in OK mode. A nonzero acquisition price goes
						// through CALLAZA_m_ZauctujPohyb; a price that parses to zero goes
						// straight to CALLAZA_m_SpracujZauctovanie with false flags, amount 0 and
						// the movement date. In any other mode, message CALLAZA_m_Oznam_01 is
						// shown instead.
						if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
						{
							if (CALLAZA_m_ParseDecimal(callaza_i_sDM_ObstaravaciaCena) != 0)
							{
								CALLAZA_m_ZauctujPohyb();
							}
							else
							{
								CALLAZA_m_SpracujZauctovanie(false, false, false, false, "", 
									false, 0, base.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_m_ValueDateConverted(true), "");
							}
						}
						else
						{
							CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
						}
						break;

					case "CALLAZA_BPOS":
						// The form is frozen while CALLAZA_FZMOS opens, and the finally block
						// below unfreezes it.
						base.CALLAZA_p_SboForm.Freeze(true);
						CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this, true);
						break;

					case "CALLAZA_HPUO":
						// With CALLAZA_COM at "C" this press clears the tax time-plan flag. The
						// item is marked changed in every case.
						if (base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C")
						{
							callaza_i_bPrepocetCasovehoPlanuDan = false;
						}
						base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
						break;

					case "CALLAZA_HPUOU":
						if (base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
						{
							callaza_i_bPrepocetCasovehoPlanuUct = false;
						}
						base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
						break;

					case "CALLAZA_HPMDO":
						base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
						break;

					case "CALLAZA_BPCP":
						// "U" and "D" select which time plan to recalculate; the tax-plan button
						// passes "D".
						CALLAZA_m_PrepocetCasovehoPlanu("U");
						break;

					case "CALLAZA_BDPCP":
						CALLAZA_m_PrepocetCasovehoPlanu("D");
						break;

					case "CALLAZA_BRO":
						callaza_i_bPressed_RucneOdpisy = true;
						CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZRO", this);
						break;

					case "CALLAZA_BSP":
						CALLAZA_m_StornoPohybu();
						break;

					case "CALLAZA_BPO":
						// Recalculating depreciation needs OK mode, so that any unsaved edits must
						// be saved first; otherwise message CALLAZA_m_Oznam_01 is shown.
						if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
						{
							CALLAZA_m_PrepocetOdpisov();
						}
						else
						{
							CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
						}
						break;
				}
			}
			catch (System.Exception e)
			{
				// Any exception is shown in a message box and swallowed. callaza_i_bBubbleEvent
				// keeps whatever value it had when the exception was thrown.
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
			}

			finally
			{
				// Every press unfreezes the form except CALLAZA_BVP, which leaves the freeze state
				// as CALLAZA_m_VymazPohybZaradenie set it.
				switch (pVal.ItemUID)
				{
					case "CALLAZA_BVP":
						break;

					default:
						base.CALLAZA_p_SboForm.Freeze(false);
						break;
				}
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}


		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;

			switch (pVal.ItemUID)
			{
				case "1":
					// After a save whose update failed, the form has already moved to OK mode.
					// Cancelling the event and forcing update mode keeps the form saveable.
					if (!callaza_i_bBubbleEvent && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
					{
						BubbleEvent = false;

						base.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
					}
					break;

				case "CALLAZA_HZPO":
					// With CALLAZA_CUP at "3", the checkbox clears the accounting time-plan flag
					// and then disables itself, so it can be pressed only once.
					if (base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
					{
						callaza_i_bPrepocetCasovehoPlanuUct = false;
						base.CALLAZA_m_SwitchItemEnable(pVal.ItemUID, false);
					}
					base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
					break;
		
				case "CALLAZA_HZPOD":
					if (base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C")
					{
						callaza_i_bPrepocetCasovehoPlanuDan = false;
						// Only a checkbox that ends up checked ("Y") resets CALLAZA_EOMOD to the
						// fiscal-year start date; in either case the checkbox is disabled after
						// the flag is cleared.
						if (base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted == "Y")
						{
							CALLAZA_m_NastavItemValue("CALLAZA_EOMOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
						}
						base.CALLAZA_m_SwitchItemEnable(pVal.ItemUID, false);
					}
					base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
					break;
		
				case "CALLAZA_HCZ1":
					CALLAZA_m_HandleHCZ1(false);
					break;
			}
			// The base handler is skipped when this pass cancelled the event, so the out parameter
			// stays false.
			if (BubbleEvent)
			{
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
			}
		}

		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// Both combo values are read once before the switch and are reused by the date and
			// plan cases below.
			string callaza_loc_sValueOfItemCUP = base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
			string callaza_loc_sValueOfItemCOM = base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;
			bool callaza_loc_bBezResetuPrepoctu = false;

			switch (pVal.ItemUID)
			{
				case "CALLAZA_EVCMD":
					if (pVal.ItemChanged)
					{
						// The price is recomputed only when the item's value actually changed;
						// "FM" and "SM" tell the calculation which input was edited.
						CALLAZA_m_VypocitajCenu("FM");
					}
					break;
		
				case "CALLAZA_EVCDS":
					if (pVal.ItemChanged)
					{
						CALLAZA_m_VypocitajCenu("SM");
					}
					break;

				case "CALLAZA_EDZM":

					// Changing the movement date can clear both time-plan flags, depending on the
					// current CALLAZA_CUP and CALLAZA_COM values.
					if (pVal.ItemChanged && callaza_loc_sValueOfItemCUP == "3")
					{
						callaza_i_bPrepocetCasovehoPlanuUct = false;
					}

					if (pVal.ItemChanged && callaza_loc_sValueOfItemCOM == "C")
					{
						callaza_i_bPrepocetCasovehoPlanuDan = false;
					}
					break;

				case "CALLAZA_EUPR":
					if (pVal.ItemChanged && callaza_loc_sValueOfItemCUP == "3")
					{
						callaza_i_bPrepocetCasovehoPlanuUct = false;
					}
					break;

				case "CALLAZA_EDPR":
					if (pVal.ItemChanged && callaza_loc_sValueOfItemCOM == "C")
					{
						callaza_i_bPrepocetCasovehoPlanuDan = false;
					}
					break;

				case "CALLAZA_EKPOS":
				case "CALLAZA_EPOS":
					if (pVal.ItemChanged)
					{
						// A change to either of these two items resets CALLAZA_EOSOD to the
						// fiscal-year start date.
						CALLAZA_m_NastavItemValue("CALLAZA_EOSOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
					}
					break;
			}

			if (pVal.ItemChanged && callaza_i_alPovolitUctPlanItemsChange.Contains(pVal.ItemUID))
			{
				CALLAZA_m_NastavItemValue("CALLAZA_EUPOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
			}

			// This step applies only when a calculation has already run,
			// callaza_i_bVypocetNevyhnutny is false and CALLAZA_HPZAU is "Y". Example: a change to
			// CALLAZA_EVCMD is in neither list, so CALLAZA_HBPO becomes enabled and "Y" (unless
			// callaza_i_bDoodpisNevyrad is set), and the reset below is skipped.
			if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && !callaza_i_alPovolitUctPlanItemsChange.Contains(pVal.ItemUID))
			{
				if (!callaza_i_alPovolitDanOdpisItemsChange.Contains(pVal.ItemUID) || !callaza_i_bPovolitDanOdpis)
				{
					if (base.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
					{
						callaza_loc_bBezResetuPrepoctu = true;
						if (!callaza_i_bDoodpisNevyrad)
						{
							base.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
							base.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "Y";
						}
					}
				}
			}

			// This reset runs when the step above did not apply. Example: a change to CALLAZA_EUPR
			// is in the plan list, so the step above is skipped, callaza_i_bVypocetNevyhnutny
			// becomes true, and CALLAZA_HBPO is set to "N" and disabled. A change to CALLAZA_EDPR
			// goes the same way when callaza_i_bPovolitDanOdpis is true.
			if (!callaza_loc_bBezResetuPrepoctu && pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && base.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
			{
				callaza_i_bVypocetNevyhnutny = true;

				base.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "N";
				base.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
			}

			// Runs after the reset logic, so a tax-list change resets CALLAZA_EOMOD whichever
			// branch was taken.
			if (pVal.ItemChanged && callaza_i_alPovolitDanOdpisItemsChange.Contains(pVal.ItemUID))
			{
				CALLAZA_m_NastavItemValue("CALLAZA_EOMOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
			}
		
			// Every validated item is marked changed, even when pVal.ItemChanged is false.
			base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion
	}
}
