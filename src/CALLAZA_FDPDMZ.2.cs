/*
 * Drives a SAP Business One form that edits one asset movement record in user table CALLAZA_MPOH,
 * opened from a parent form of type CALLAZA_FDPDM or CALLAZA_FDPPM. The constructor identifies the
 * parent, loads numbered SQL texts from the form's XML source, fills their placeholders and reads
 * the country code and fiscal-year start date once. Item-event overrides route button presses to
 * posting, recalculation and child-form actions. The validate and combo handlers keep
 * callaza_i_bVypocetNevyhnutny, the two time-plan flags and the CALLAZA_HBPO checkbox in step. For
 * the OK button, the before-action handler records the update result in callaza_i_bBubbleEvent and
 * the after-action handler reads it.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.Database;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        String callaza_i_sMajetok_Flag = "I"; // D - nove zaradenie do majetku, P - zauctovanie pohybu, I - nevedie sa ziaden pohyb (riadenke pred zaradenim)
        String callaza_i_sInternyDoklad = String.Empty; // Interny doklad pre zaradenie majeku

        /// <summary>
        /// Table whose record this form loads and establishes, and deletes when the form closes
        /// while the record is only established; items mapped to it are flagged changed after a
        /// copy.
        /// </summary>
        String callaza_i_sUserTableName = "CALLAZA_MPOH";
        /// <summary>
        /// Second table name checked in item mappings: after a copy, items mapped to it are flagged
        /// changed along with those mapped to CALLAZA_MPOH.
        /// </summary>
        String callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
        //----------------------
        new CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Receives the out message of each CALLAZA_m_NastavItemValue call in the handlers; every
        /// call overwrites the previous text.
        /// </summary>
        String callaza_i_sErrMsg = String.Empty;
        //----------------------

        CALLAZA_FDPDM callaza_i_clsFDPDM; // Zaznam-riadek majetku
        CALLAZA_FDPPM callaza_i_clsFDPPM; // Pohyb majetku

        // PRESSED
        bool callaza_i_bPressed_ZaradenieUctujMD;
        bool callaza_i_bPressed_ZaradenieUctujDAL;

        bool callaza_i_bPressed_OdpisyUctujMD;
        bool callaza_i_bPressed_OdpisyUctujDAL;

        /// <summary>
        /// CALLAZA_BRO sets this flag to true before creating CALLAZA_FZRO with this form as
        /// parent; CALLAZA_NKRO opens the same form without touching it, but first copies
        /// CALLAZA_EKRO into callaza_i_sValueRucneOdpisy.
        /// </summary>
        bool callaza_i_bPressed_RucneOdpisy;

        String callaza_i_sValueOfAccount = "";
        /// <summary>
        /// Copied from CALLAZA_EKRO when CALLAZA_NKRO is pressed, before CALLAZA_FZRO is created,
        /// and exposed through CALLAZA_p_ValueRucneOdpisy.
        /// </summary>
        String callaza_i_sValueRucneOdpisy = "";
        String callaza_i_sDM_ObstaravaciaCena = "";
        /// <summary>
        /// Fetched in the constructor from language resources under key CALLAZA_FDPDMZ_01 for this
        /// form; read-only through CALLAZA_p_MemoJE.
        /// </summary>
        String callaza_i_sMemoJE;
        /// <summary>
        /// Both time-plan flags start true. A change to the placement date, the period items or the
        /// time-plan checkboxes clears the accounting flag when CALLAZA_CUP is "3" and the tax flag
        /// when CALLAZA_COM is "C".
        /// </summary>
        bool callaza_i_bPrepocetCasovehoPlanuUct = true;
        bool callaza_i_bPrepocetCasovehoPlanuDan = true;
        /// <summary>
        /// Read once in the constructor; the value "CZ" changes which period items are visible and
        /// lets a depreciation-group change force recalculation.
        /// </summary>
        String callaza_i_sKodStatu = "";

        /// <summary>
        /// Item UIDs filled in the constructor and tested only by Contains. A change to any of them
        /// resets CALLAZA_EUPOD to the fiscal-year start. On a posted record, such a change forces
        /// recalculation instead of merely enabling CALLAZA_HBPO.
        /// </summary>
        ArrayList callaza_i_alPovolitUctPlanItemsChange = new ArrayList();
        Hashtable callaza_i_htPovolitUctPlanItemsPovodneHodnoty = new Hashtable();
        ArrayList callaza_i_alPovolitPolKPaOSItemsChange = new ArrayList();
        Hashtable callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty = new Hashtable();
        String callaza_i_sOdpisovaSkupinaPovodna = "";
        String callaza_i_sDobaOdpisovaniaPovodna = "";
        /// <summary>
        /// Loaded in the constructor; the handlers write it into date items such as CALLAZA_EUPOD,
        /// CALLAZA_EOSOD and CALLAZA_EOMOD after related fields change.
        /// </summary>
        String callaza_i_sDatumZaciatkuFiskalnehoRoka = "";
        String callaza_i_sDruhMajetku = "";

        /// <summary>
        /// True while a depreciation recalculation is required. Loading a posted record sets it
        /// false, and certain changes in the validate and combo handlers set it true again. While
        /// it is true, those handlers leave CALLAZA_HBPO untouched.
        /// </summary>
        bool callaza_i_bVypocetNevyhnutny = true;

        //----------------------
        String callaza_i_sDM_SelectZaradenie = "";
        /// <summary>
        /// SQL texts loaded by CALLAZA_m_SettingFormSelects. Placeholders such as
        /// callaza_parameter, callaza_parameter1 and callaza_parameter2 are filled by plain string
        /// Replace just before each query runs.
        /// </summary>
        String callaza_i_sDM_SelectSatusZaradenie = "";
        String callaza_i_sDM_SelectPredkontacia = "";
        String callaza_i_sDM_SelectObstaravaciaCena = "";
        String callaza_i_sDM_SelectPocetCasovychObdobi = "";
        String callaza_i_sDM_KontrolaDatumuZaradenia = "";
        String callaza_i_sDM_SelectKontrolaZaradenia = "";
        String callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia = "";
        String callaza_i_sDM_UpdateLockObstaranie = "";
        String callaza_i_sDM_SelectCeny = "";
        String callaza_i_sDM_SelectPohybySNeskorsimDatumom = "";
        String callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom = "";
        String callaza_i_sDM_SelectKodStatu = "";
        String callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania = "";
        String callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku = "";
        String callaza_i_sDM_SelectKontrolaPrePovolenieZmenyUctovnehoPlanu = "";
        String callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu = "";
        String callaza_i_sDM_SelectKontrolaPrePovolenieZmenyPolKPaOS = "";
        String callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = "";
        String callaza_i_sDM_SelectKontrola2DatumuZaradenia = "";
        String callaza_i_sDM_SelectDatumZaciatkuFiskalnehoRoka = "";
        String callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
        String callaza_i_sDM_SelectCTUValidValuesDB = "";
        String callaza_i_sSelectDobaOdpisovaniaRoky = "";
        String callaza_i_sSelectOdpisoveSkupiny = "";
        String callaza_i_sDM_SelectUctovnaOsnova = "";
        String callaza_i_sDM_SelectZaradenieKopia = "";

        // SETTERS & GETTERS ---------------------------
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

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
            set { callaza_i_bPressed_ZaradenieUctujMD = value; }
            get { return callaza_i_bPressed_ZaradenieUctujMD; }
        }

        public bool CALLAZA_p_PressedZaradenieUctujDAL
        {
            set { callaza_i_bPressed_ZaradenieUctujDAL = value; }
            get { return callaza_i_bPressed_ZaradenieUctujDAL; }
        }

        public bool CALLAZA_p_PressedOdpisyUctujMD
        {
            set { callaza_i_bPressed_OdpisyUctujMD = value; }
            get { return callaza_i_bPressed_OdpisyUctujMD; }
        }

        public bool CALLAZA_p_PressedOdpisyUctujDAL
        {
            set { callaza_i_bPressed_OdpisyUctujDAL = value; }
            get { return callaza_i_bPressed_OdpisyUctujDAL; }
        }

        public bool CALLAZA_p_PressedRucneOdpisy
        {
            set { callaza_i_bPressed_RucneOdpisy = value; }
            get { return callaza_i_bPressed_RucneOdpisy; }
        }

        public String CALLAZA_p_ValueOfAccount
        {
            set { callaza_i_sValueOfAccount = value; }
            get { return callaza_i_sValueOfAccount; }
        }

        public String CALLAZA_p_ValueRucneOdpisy
        {
            set { callaza_i_sValueRucneOdpisy = value; }
            get { return callaza_i_sValueRucneOdpisy; }
        }

        public String CALLAZA_p_MemoJE
        {
            get { return callaza_i_sMemoJE; }
        }

        public String CALLAZA_p_DatumPohybu
        {
            // Returns the converted value of CALLAZA_EDZM, the same item whose date the zero-price
            // path of CALLAZA_BZP passes to CALLAZA_m_SpracujZauctovanie.
            get { return CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted; }
        }

        public Boolean CALLAZA_p_BezPrepoctuOdpisov
        {
            get
            {
                // Compares with the exact text "Y"; any other stored value, empty included, reads
                // as false.
                if (CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value == "Y")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Both start false. callaza_i_bPovolitDanOdpis decides whether a change to a
        /// tax-depreciation item falls into the forcing branch of the validate handler.
        /// callaza_i_bDoodpisNevyrad, when true, keeps CALLAZA_HBPO from being enabled and ticked.
        /// </summary>
        bool callaza_i_bPovolitDanOdpis = false;
        bool callaza_i_bDoodpisNevyrad = false;

        /// <summary>
        /// Shared between the two ITEM_PRESSED handlers: reset to true on every before-action press
        /// and set false when CALLAZA_m_AktualizujPohyb fails for the OK button in update mode.
        /// </summary>
        bool callaza_i_bBubbleEvent = true;

        /// <summary>
        /// UIDs of tax-depreciation items; a change to any of them resets CALLAZA_EOMOD to the
        /// fiscal-year start.
        /// </summary>
        ArrayList callaza_i_alPovolitDanOdpisItemsChange = new ArrayList();
        Hashtable callaza_i_htPovolitDanOdpisItemsPovodneHodnoty = new Hashtable();

        /// <summary>
        /// The SQL texts must be loaded before the placeholder substitution and the two
        /// single-value lookups below. Those lookups run only here, so the country code and
        /// fiscal-year start stay fixed for the form's lifetime.
        /// </summary>
        public CALLAZA_FDPDMZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMZ_01");
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();

            // Fills callaza_parameter1 with the add-on code before the country-code query runs.
            callaza_i_sDM_SelectKodStatu = callaza_i_sDM_SelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

            // Each lookup keeps only the first value of its query: the country code, and the
            // fiscal-year start used later as the default for several date items.
            callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectKodStatu);
            callaza_i_sDatumZaciatkuFiskalnehoRoka = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectDatumZaciatkuFiskalnehoRoka);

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

        private void CALLAZA_m_SettingParentForms()
        {
            // With no parent, or a parent of another type, both parent fields stay null.
            // CALLAZA_m_LoadForm then finds no asset kind and no activation request.
            if (CALLAZA_p_ParentObject != null)
            {
                // The parent is matched by its full type name, so renaming or moving CALLAZA_FDPDM
                // or CALLAZA_FDPPM silently leaves both parent fields null.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM": // Zaznam-riadek majetku
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM": // Pohyb majetku
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            // Both parent types load the same set of numbered texts from this form's SQL source
            // file; for any other parent, or none, every text keeps its empty initial value.
            if (CALLAZA_p_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM": // Zaznam-riadek majetku
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM": // Pohyb majetku
                        callaza_i_sDM_SelectZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                        callaza_i_sDM_SelectSatusZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                        callaza_i_sDM_SelectPredkontacia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                        callaza_i_sDM_SelectObstaravaciaCena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                        callaza_i_sDM_SelectPocetCasovychObdobi = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                        callaza_i_sDM_KontrolaDatumuZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                        callaza_i_sDM_SelectKontrolaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                        callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                        callaza_i_sDM_UpdateLockObstaranie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                        callaza_i_sDM_SelectCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                        callaza_i_sDM_SelectPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                        callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                        callaza_i_sDM_SelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                        callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                        callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                        callaza_i_sDM_SelectKontrolaPrePovolenieZmenyUctovnehoPlanu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                        callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
                        callaza_i_sDM_SelectKontrolaPrePovolenieZmenyPolKPaOS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
                        callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 23);
                        callaza_i_sDM_SelectKontrola2DatumuZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 24);
                        callaza_i_sDM_SelectDatumZaciatkuFiskalnehoRoka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
                        callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 27);
                        callaza_i_sSelectDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 28);
                        callaza_i_sSelectOdpisoveSkupiny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 29);
                        // This text comes from a different SQL source file, CALLAZA_FZUO, whose
                        // path is built from the add-on's SQL directory path and extension.
                        callaza_i_sDM_SelectUctovnaOsnova = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_FZUO" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
                        callaza_i_sDM_SelectZaradenieKopia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 30);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the form before the base load logic runs; if CALLAZA_m_LoadForm throws, the
        /// exception propagates and the base call is skipped.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // While the data process reports the record as only established, closing deletes it by
            // primary key. A movement row created when the form opened in activation mode
            // therefore does not stay behind.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The count check skips focus tracking while the item collection is still empty.
            if (CALLAZA_p_Items.Count > 0)
            {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
            }
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Reset on every press, so a failure from an earlier OK press does not carry over.
            callaza_i_bBubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    case "1": // BTN_OK
                        // Only in update mode does OK first write the movement. A false result
                        // from CALLAZA_m_AktualizujPohyb does not cancel the press here; it is
                        // recorded for the after-action handler, which then returns the form to
                        // update mode.
                        if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        {
                            if (!CALLAZA_m_AktualizujPohyb())
                                callaza_i_bBubbleEvent = false;
                        }
                        break;
                    case "CALLAZA_BVP": // Vymazat pohyb -  Vymazat riadok zaradenie    
                        CALLAZA_m_VymazPohybZaradenie();
                        break;
                    // All four posting buttons share one handler, keyed by the pressed UID, and
                    // then switch the form to update mode.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                    case "CALLAZA_BMDO":
                    case "CALLAZA_BDO": // Zaúčtovat externý doklad
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;
                    // The current CALLAZA_EKRO value is copied before CALLAZA_FZRO is created, so
                    // it is already available through CALLAZA_p_ValueRucneOdpisy when the child
                    // form opens.
                    case "CALLAZA_NKRO": // Ručné odpisy z pohybu  
                        callaza_i_sValueRucneOdpisy = CALLAZA_p_Items["CALLAZA_EKRO"].CALLAZA_p_Value;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZRO", this);
                        break;
                    // Posting requires OK mode, meaning no pending edits; otherwise message
                    // CALLAZA_m_Oznam_01 is shown. If the stored acquisition price parses
                    // non-zero, for example "1500", CALLAZA_m_ZauctujPohyb posts it. A zero price
                    // instead goes to CALLAZA_m_SpracujZauctovanie with every flag false, amount 0
                    // and the CALLAZA_EDZM date.
                    case "CALLAZA_BZP": // Zauctovanie externého pohybu
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            if (CALLAZA_m_ParseDecimal(callaza_i_sDM_ObstaravaciaCena) != 0)
                            {
                                CALLAZA_m_ZauctujPohyb();
                                break;
                            }
                            CALLAZA_m_SpracujZauctovanie(false, false, false, false, "", false, 0, CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_m_ValueDateConverted(true), "");
                        }
                        else
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        break;
                    case "CALLAZA_BPOS": // Menu pre pridelenie subjektov a skupin subjektov k danému riadku majetku
                        // The form is frozen while CALLAZA_FZMOS is created; the finally block
                        // below thaws it again because this UID is not CALLAZA_BVP.
                        CALLAZA_p_SboForm.Freeze(true);
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this, true);
                        break;

                    case "CALLAZA_HPUO": // po zmene obdobia prepocitavat casovy plan DAN
                        // Only for tax method "C" does this checkbox stop the automatic tax
                        // time-plan recalculation; the item is flagged changed in every case.
                        if (CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C")
                            callaza_i_bPrepocetCasovehoPlanuDan = false;
                        CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                        break;
                    case "CALLAZA_HPUOU": //--po zmene obdobia prepocitavat casovy plan UCT
                        // Same rule for the accounting side, keyed on CALLAZA_CUP value "3".
                        if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                            callaza_i_bPrepocetCasovehoPlanuUct = false;
                        CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                        break;
                    case "CALLAZA_HPMDO": // Prepnutie na male odpisy
                        CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                        break;
                    case "CALLAZA_BPCP": // Prepocet casoveho planu
                        CALLAZA_m_PrepocetCasovehoPlanu("U");
                        break;
                    case "CALLAZA_BDPCP": // Prepocet dat. casoveho planu
                        CALLAZA_m_PrepocetCasovehoPlanu("D");
                        break;
                    case "CALLAZA_BRO": // Po zaradeni sa daju vykonat rucne odpisy = pohyb bude posunuty
                        callaza_i_bPressed_RucneOdpisy = true;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZRO", this);
                        break;
                    case "CALLAZA_BSP": // Stornovat pohyb
                        CALLAZA_m_StornoPohybu();
                        break;
                    case "CALLAZA_BPO": // Prepocitat odpisy          
                        // Recalculation, like posting, runs only in OK mode; in any other mode the
                        // user gets CALLAZA_m_Oznam_01.
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                            CALLAZA_m_PrepocetOdpisov();
                        else
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a button action is shown in a message box and not rethrown,
                // so the base handler below still runs.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
            }
            finally
            {
                // For CALLAZA_BVP the form is not thawed here; every other press, including one
                // whose action threw, thaws it.
                if (pVal.ItemUID != "CALLAZA_BVP")
                    CALLAZA_p_SboForm.Freeze(false);
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs after the press has been processed, with callaza_i_bBubbleEvent still holding the
        /// before-action result.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case "1": // BTN_OK
                    // Worked case: OK is pressed in update mode, CALLAZA_m_AktualizujPohyb returns
                    // false, and callaza_i_bBubbleEvent becomes false. When the form then reports
                    // OK mode, this branch stops bubbling, puts the form back into update mode and
                    // returns without calling the base handler.
                    if (!callaza_i_bBubbleEvent && pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        BubbleEvent = false;
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
                        return;
                    }
                    break;

                case "CALLAZA_HZPO": //Po prepnutí pohybu do zaúčtovaného stavu zablokuj bedenie parametrov zaradenia
                    if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3") //- ZAŠIFROVANÉ ! _3-Neúčtuje sa v DM :-(
                    {
                        // With accounting plan "3", ticking CALLAZA_HZPO turns off the automatic
                        // accounting time-plan recalculation. The checkbox is then disabled, so it
                        // cannot be unticked.
                        callaza_i_bPrepocetCasovehoPlanuUct = false;
                        CALLAZA_m_SwitchItemEnable(pVal.ItemUID, false);
                    }
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;
                case "CALLAZA_HZPOD": //Po prepnutí pohybu do zaúčtovaného stavu zablokuj bedenie parametrov zaradenia                    
                    // With tax method "C", the tax time-plan flag is cleared. If the box ends up
                    // ticked ("Y"), CALLAZA_EOMOD is reset to the fiscal-year start, and the
                    // checkbox is then disabled.
                    if (CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C")
                    {
                        callaza_i_bPrepocetCasovehoPlanuDan = false;
                        if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted == "Y")
                            CALLAZA_m_NastavItemValue("CALLAZA_EOMOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
                        CALLAZA_m_SwitchItemEnable(pVal.ItemUID, false);
                    }
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;

                case "CALLAZA_HCZ1":
                    // Passes false; CALLAZA_m_LoadForm calls the same routine with true when the
                    // country code is "CZ".
                    CALLAZA_m_HandleHCZ1(false);
                    break;
            }
            // The base handler is skipped only when the OK branch above cancelled the event.
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        // method can modify pVal keeping in mind not to loose it's updated value
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Both plan values are read before the switch because the date and period cases
            // compare them: "3" for the accounting plan, "C" for the tax method.
            String sUctoPlanPS = CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
            String sUctoPlanDP = CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;
            switch (pVal.ItemUID)
            {
                //--...rozhodlo sa, že v prípade vkladania alebo zmeny čiastky pod položkou obstarávacia cena sa uplatní 
                //--prepočítanie odpisov, pretože v každom prípade ide o úpravu majetku (môže nastať aj v ostatných položkách...)   
                case "CALLAZA_EVCMD":
                    if (pVal.ItemChanged)
                        CALLAZA_m_VypocitajCenu("FM");
                    break;
                case "CALLAZA_EVCDS":
                    if (pVal.ItemChanged)
                        CALLAZA_m_VypocitajCenu("SM");
                    break;
                case "CALLAZA_EDZM": //--po zmene datumu zaradenia prepocitavat casovy plan
                    // A changed placement date can clear both time-plan flags at once, each
                    // depending on its own plan value.
                    if (pVal.ItemChanged && sUctoPlanPS == "3")
                        callaza_i_bPrepocetCasovehoPlanuUct = false;
                    if (pVal.ItemChanged && sUctoPlanDP == "C")
                        callaza_i_bPrepocetCasovehoPlanuDan = false;
                    break;
                case "CALLAZA_EUPR":
                    if (pVal.ItemChanged && sUctoPlanPS == "3")
                        callaza_i_bPrepocetCasovehoPlanuUct = false;
                    break;
                case "CALLAZA_EDPR":
                    if (pVal.ItemChanged && sUctoPlanDP == "C")
                        callaza_i_bPrepocetCasovehoPlanuDan = false;
                    break;
                case "CALLAZA_EKPOS":
                case "CALLAZA_EPOS":
                    // Changing either of these items resets CALLAZA_EOSOD to the fiscal-year
                    // start.
                    if (pVal.ItemChanged)
                        CALLAZA_m_NastavItemValue("CALLAZA_EOSOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
                    break;
            }
            // pokiaľ je súčasťou povolených zmien - nastav obdobie OdUpl zrovna nasetované obdobie zaradenia
            if (pVal.ItemChanged && callaza_i_alPovolitUctPlanItemsChange.Contains(pVal.ItemUID))
            {
                // Runs after the switch, so a listed item such as CALLAZA_EUPR gets both its own
                // case above and this reset of CALLAZA_EUPOD.
                CALLAZA_m_NastavItemValue("CALLAZA_EUPOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
            }
            // pokiaľ obsahuje povolené zmeny a nie je nevyhnutný výpočet a nejedná sa o povinne povolené záznamy - povol výpočet
            if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && !callaza_i_alPovolitUctPlanItemsChange.Contains(pVal.ItemUID)
                && (!callaza_i_alPovolitDanOdpisItemsChange.Contains(pVal.ItemUID) || !callaza_i_bPovolitDanOdpis)
                && CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                // Reached on a posted record (CALLAZA_HPZAU "Y") with no recalculation pending.
                // The changed item must be neither a listed accounting-plan item nor a
                // tax-depreciation item while callaza_i_bPovolitDanOdpis is true. Example:
                // CALLAZA_EDPR changes while callaza_i_bPovolitDanOdpis is false, so CALLAZA_HBPO
                // is enabled and set to true.ToString() unless callaza_i_bDoodpisNevyrad holds.
                if (!callaza_i_bDoodpisNevyrad)
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                    CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = true.ToString();
                }
            }
            // pokiaľ nie je účtované do DP - zobraz tlačidlo a nastav, že je nutné prepočítať odpisy
            else if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                // Reached for the other changes on a posted record with nothing pending: a listed
                // accounting-plan item, or a tax-depreciation item while
                // callaza_i_bPovolitDanOdpis is true. Example: CALLAZA_EUPR changes, so
                // recalculation becomes required and CALLAZA_HBPO is cleared and disabled. Later
                // changes then skip both branches while the flag stays true.
                callaza_i_bVypocetNevyhnutny = true;
                CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = false.ToString();
                CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
            }
            // pokiaľ je súčasťou DP - nastav obdobie Ukonč OdPl DP zrovna nasetované obdobie DP
            if (pVal.ItemChanged && callaza_i_alPovolitDanOdpisItemsChange.Contains(pVal.ItemUID))
            {
                // Independent of the branches above, so it applies whether or not the record is
                // posted.
                CALLAZA_m_NastavItemValue("CALLAZA_EOMOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
            }

            // Every validated item is flagged changed, even when pVal.ItemChanged is false.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Combo counterpart of the validate logic. CALLAZA_COM and CALLAZA_COS are excluded from
        /// the enabling branch, so on a posted record they can only fall through to the forcing
        /// branch.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CTU": // Typ účtovania
                    CALLAZA_m_HandleComboCTU(false);
                    break;
                case "CALLAZA_CUP": // Účtovne obdobie odpisovania DM
                    String sNewDepreciationPeriod = CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value;
                    CALLAZA_m_HandleComboCUP(sNewDepreciationPeriod);
                    break;
                case "CALLAZA_COM": // Účtovne obdobie odpisovania DP
                    if (pVal.ItemChanged)
                        CALLAZA_m_HandleComboCOM(pVal.ItemUID, false);
                    break;
                case "CALLAZA_COS": // Odpisová skupina
                    if (pVal.ItemChanged)
                    {
                        // A new group resets CALLAZA_EOSOD to the fiscal-year start before
                        // CALLAZA_m_DobaOdpisovania(false) runs.
                        CALLAZA_m_NastavItemValue("CALLAZA_EOSOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
                        CALLAZA_m_DobaOdpisovania(false);
                    }
                    break;
            }
            // pokiaľ je súčasťou povolených zmien a nie je nevyhnutný výpočet a nejedná sa o povinne povolené záznamy - povol výpočet
            if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && !callaza_i_alPovolitUctPlanItemsChange.Contains(pVal.ItemUID) && pVal.ItemUID != "CALLAZA_COM" && pVal.ItemUID != "CALLAZA_COS")
            {
                // Example: CALLAZA_CTU changes on a posted record with nothing pending;
                // CALLAZA_HBPO is enabled and set to true.ToString() unless
                // callaza_i_bDoodpisNevyrad holds.
                if (CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
                {
                    if (!callaza_i_bDoodpisNevyrad)
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                        CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = true.ToString();
                    }
                }
            }
            // pokiaľ nie je účtované do DP - zobraz tlačidlo a nastav, že je nutné prepočítať odpisy
            else if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                // Receives CALLAZA_CUP, CALLAZA_COM and CALLAZA_COS changes on a posted record
                // with nothing pending. CALLAZA_COS forces recalculation only when the country
                // code is "CZ"; otherwise it changes neither the flag nor the checkbox.
                if (pVal.ItemUID != "CALLAZA_COS" || pVal.ItemUID == "CALLAZA_COS" && callaza_i_sKodStatu == "CZ")
                {
                    callaza_i_bVypocetNevyhnutny = true;
                    CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = false.ToString();
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
                }
            }

            // Flagged changed for every combo event, whether or not the selection changed.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
    }
}
