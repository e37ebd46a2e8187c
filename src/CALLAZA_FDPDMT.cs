/*
 * Drives a SAP Business One form that edits one row of user table CALLAZA_MPOH, tied to the record
 * in the first foreign key and worked together with a parent CALLAZA_FDPDM form. On load it either
 * establishes a new row from the parent's values or reads an existing one. Event handlers then
 * route button presses to save, delete, post, reverse and recalculate routines. These routines
 * fill SQL templates read from XML, run add-on stored procedures and share the company
 * transaction: each starts one only if none is open, and the outermost caller commits or rolls
 * back. Posting builds a two-line journal entry and then flags the row as posted.
 */
using System;
using System.Collections;
using System.Data;
using DataTable = System.Data.DataTable;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;
using CALLAZA.Base.Form;
using CALLAZA.Base.JournalEntries;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Overrides the CALLAZA_Form event hooks; most overrides finish by calling the base hook, so
    /// the form-specific work runs before the base handling.
    /// </summary>
    public class CALLAZA_FDPDMT : CALLAZA_Form
    {
        #region Premenne formulara

        #region Private premenne

        /// <summary>
        /// Name of the user table that every record call in this class targets: establish on load,
        /// update on save and posting, delete on close of an unsaved row.
        /// </summary>
        private string callaza_i_sUserTableName;
        private string callaza_i_sErrMsg;
        /// <summary>
        /// Passed unchanged to CALLAZA_m_GetInventarneCislo as the only stored-procedure argument
        /// when posting.
        /// </summary>
        private string callaza_i_sMajetok_Flag;
        /// <summary>
        /// Number returned by the _GetINVCislo procedure during CALLAZA_m_ZauctujJournalEntries. It
        /// becomes Reference2 of the journal entry and is then written to U_CALLAZA_IDOK by the
        /// flag-update methods, which reset it to an empty string, so the journal must be built
        /// before the flag is set.
        /// </summary>
        private string callaza_i_sInternyDoklad;
        /// <summary>
        /// Language text fetched in the constructor and placed between the optional reversal prefix
        /// and the CALLAZA_EIC value in every journal memo.
        /// </summary>
        private string callaza_i_sMemoJE;
        /// <summary>
        /// Col3 value of the last clicked CALLAZA_MDOK row; an empty string means no row is
        /// selected, and in that case CALLAZA_m_VymazDoklad does nothing.
        /// </summary>
        private string callaza_i_sIdentifikatorMDOK;
        /// <summary>
        /// Taken from the first foreign key at the end of CALLAZA_m_LoadForm and used to fill the
        /// placeholders of the depreciation-check and account templates.
        /// </summary>
        private string callaza_i_sIDMajetok;
        /// <summary>
        /// Primary key of the edited row, filled from the parent on load and again after a
        /// successful save; an empty value stops CALLAZA_m_RefreshDoklady from loading the document
        /// matrix.
        /// </summary>
        private string callaza_i_sIDPohyb;
        /// <summary>
        /// Set from outside through the write-only CALLAZA_p_IDDokladu property, read once by
        /// CALLAZA_m_RefreshSumaPohybu with P and cleared there.
        /// </summary>
        private string callaza_i_sIDDokladu;

        /// <summary>
        /// Set when CALLAZA_BPD opens CALLAZA_FZDOK; exposed read/write through
        /// CALLAZA_p_PressedPridajDoklad.
        /// </summary>
        private bool callaza_i_bPressedPridajDoklad;
        /// <summary>
        /// These two record which button, CALLAZA_BMD or CALLAZA_BDAL, opened CALLAZA_FZUO; this
        /// class only sets them, and they are exposed through the matching public properties.
        /// </summary>
        private bool callaza_i_bPressed_TechZhodnotenieUctujMD;
        private bool callaza_i_bPressed_TechZhodnotenieUctujDAL;

        /// <summary>
        /// Account values read in CALLAZA_m_LoadForm when the account query returns exactly one
        /// row. When CALLAZA_CPSP is changed to L or U, each plain value goes to a hidden item and
        /// its formatted partner to the visible one.
        /// </summary>
        private string callaza_i_sZaradenieMD;
        private string callaza_i_sZaradenieMDFormat;
        private string callaza_i_sZaradenieDAL;
        private string callaza_i_sZaradenieDALFormat;
        /// <summary>
        /// Amount of the document being deleted, captured by CALLAZA_m_DeleteDoklad before the row
        /// disappears and subtracted by CALLAZA_m_RefreshSumaPohybu with V; reset to zero when the
        /// row is already posted.
        /// </summary>
        private decimal callaza_i_dZmenaSumyPohybu;
        /// <summary>
        /// Result of the save attempted while item 1 was pressed (before action); the after-action
        /// handler reads it to keep the form in update mode when the save failed.
        /// </summary>
        private bool callaza_i_bBubbleEvent;
        /// <summary>
        /// True only after CALLAZA_m_DeleteTechnickeZhodnotenie committed; the reversal branch of
        /// CALLAZA_m_SpracujZauctovanie stops when it stays false.
        /// </summary>
        private bool callaza_i_bZhodnotenieVymazane;
        /// <summary>
        /// Rows of five strings, the first naming a matrix, passed by reference to the business
        /// helpers that add currency columns and set column visibility.
        /// </summary>
        private string[,] callaza_i_aCols;
        /// <summary>
        /// Card data read once in CALLAZA_m_LoadForm, and only when a CALLAZA_FDPDM parent exists;
        /// archiving, data change and timetable recalculation read column values from its first
        /// row.
        /// </summary>
        private DataTable callaza_i_dtUdajeKarty;

        /// <summary>
        /// Posting form opened for a reversal; its CALLAZA_p_Storno flag is set right after
        /// creation.
        /// </summary>
        private CALLAZA_FDPUC callaza_i_clsFDPUC;

        /// <summary>
        /// Rate accuracy is parsed from admin info in the constructor; total accuracy and the
        /// currency-position flag are used to round converted amounts and to format currency
        /// columns.
        /// </summary>
        private int callaza_i_iRateAccuracy;
        private bool callaza_i_bDisplayCurrencyontheRight;
        private int callaza_i_iAccuracy;

        /// <summary>
        /// SQL templates loaded from the form's XML source; callers replace the callaza_parameter
        /// placeholders with string.Replace. Most are replaced into local copies on each use, but
        /// the card, account, segmentation and depreciation-check templates are overwritten in
        /// place, so their placeholders are filled only once per form instance.
        /// </summary>
        private string callaza_i_sDM_SelectTechZhodnotenie;
        private string callaza_i_sDM_SelectSatusTechZhodnotenie;
        private string callaza_i_sDM_SelectDoklady;
        private string callaza_i_sDM_SelectPolozky;
        private string callaza_i_sDM_SelectSumaDokladu;
        private string callaza_i_sDM_SelectPorovnanieCeny;
        private string callaza_i_sDM_SelectOverenieDatumu;
        private string callaza_i_sDM_SelectHranicaTechZhodnotenia;
        private string callaza_i_sDM_SelectKontrolaTechZhodnotenia;
        private string callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia;
        private string callaza_i_sDM_SelectMaximalnyDatumPohybov;
        private string callaza_i_sDM_SelectPohybySNeskorsimDatumom;
        private string callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom;
        private string callaza_i_sDM_SelectAcctCodePreSegmentovane;
        private string callaza_i_sDM_SelectUdajeKarty;
        private string callaza_i_sSelectPocetObdobiZostavajucich;
        private string callaza_i_sSelectKontrolaDanovychOdpisov;
        private string callaza_i_sSelectKontrolaUctovnychOdpisov;
        private string callaza_i_sSelectZaradenieUcty;
        /// <summary>
        /// Text run through CALLAZA_m_GetDataSupply to write the posted flag when
        /// CALLAZA_p_Riesenie2039 is on.
        /// </summary>
        private string callaza_i_sDM_UpdatePriznakZauctovania;
        #endregion

        #region Public premenne

        public string CALLAZA_p_IDMajetok
        {
            get
            {
                return callaza_i_sIDMajetok;
            }
            set
            {
                callaza_i_sIDMajetok = value;
            }
        }
        public string CALLAZA_p_IDPohyb
        {
            get 
            {
                return callaza_i_sIDPohyb;
            }
            set 
            {
                callaza_i_sIDPohyb = value;
            }
        }
        /// <summary>
        /// Write-only; the value is consumed and cleared by CALLAZA_m_RefreshSumaPohybu with P.
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set 
            {
                callaza_i_sIDDokladu = value;
            }
        }
        public bool CALLAZA_p_PressedPridajDoklad
        {
            get
            {
                return callaza_i_bPressedPridajDoklad;
            }
            set
            {
                callaza_i_bPressedPridajDoklad = value;
            }
        }
        public bool CALLAZA_p_PressedTechZhodnotenieUctujMD
        {
            get
            {
                return callaza_i_bPressed_TechZhodnotenieUctujMD;
            }
            set
            {
                callaza_i_bPressed_TechZhodnotenieUctujMD = value;
            }
        }
        public bool CALLAZA_p_PressedTechZhodnotenieUctujDAL
        {
            get
            {
                return callaza_i_bPressed_TechZhodnotenieUctujDAL;
            }
            set
            {
                callaza_i_bPressed_TechZhodnotenieUctujDAL = value;
            }
        }

        /// <summary>
        /// Reached through the add-on, so it is available only after the add-on field is assigned
        /// in the constructor.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }
        /// <summary>
        /// Null unless the form was created with a CALLAZA_FDPDM parent; many methods read its
        /// items without a null check and therefore need that parent.
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return callaza_i_clsFDPDM;
            }
        }
        public string CALLAZA_p_MemoJE
        {
            get
            {
                return callaza_i_sMemoJE;
            }
        }

        /// <summary>
        /// Converted value of CALLAZA_EDPOH; this string is both parsed into dates and pasted into
        /// SQL templates.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get
            {
                return CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            }
        }
        /// <summary>
        /// CALLAZA_EDPOH2, written by CALLAZA_m_NastavDatumUplatnenia with D;
        /// CALLAZA_m_KontrolaDatumuOdpisov reads its first four characters as the year and the next
        /// two as the month.
        /// </summary>
        public string CALLAZA_p_DatumUplatnenia
        {
            get
            {
                return CALLAZA_p_Items["CALLAZA_EDPOH2"].CALLAZA_p_ValueConverted;
            }
        }
        /// <summary>
        /// CALLAZA_EUPOD, written by CALLAZA_m_NastavDatumUplatnenia with U, and also copied from
        /// CALLAZA_EDPOH2 in the D case outside the CUP 3 setup.
        /// </summary>
        public string CALLAZA_p_DatumUplatneniaUOdpisy
        {
            get
            {
                return CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted;
            }
        }
        #endregion

        /// <summary>
        /// Assigned in the constructor before anything reads CALLAZA_p_AddOn.
        /// </summary>
        CALLAZA_AddOn callaza_i_clsAddOn;
        CALLAZA_FDPDM callaza_i_clsFDPDM;

        #endregion

        /// <summary>
        /// Sets every field to a known empty value, then resolves the parent, loads the SQL
        /// templates and reads the number formats; the form's items are not touched here but in
        /// CALLAZA_m_LoadForm.
        /// </summary>
        public CALLAZA_FDPDMT(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sUserTableName = "CALLAZA_MPOH";
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sMajetok_Flag = "I";
            callaza_i_sInternyDoklad = "";
            callaza_i_sIdentifikatorMDOK = "";
            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            callaza_i_sIDDokladu = "";
            callaza_i_sZaradenieMD = "";
            callaza_i_sZaradenieMDFormat = "";
            callaza_i_sZaradenieDAL = "";
            callaza_i_sZaradenieDALFormat = "";
            callaza_i_bBubbleEvent = true;
            // Three column rows, two for CALLAZA_MDOK and one for CALLAZA_MDOKP, each pairing two
            // column UIDs with the S and empty markers the business helpers receive.
            callaza_i_aCols = new string[,] {{"CALLAZA_MDOK", "Col92", "Col93", "S", ""}, 
                                            {"CALLAZA_MDOK", "Col102", "Col103", "S", ""}, 
                                            {"CALLAZA_MDOKP", "Col192", "Col193", "S", ""}};

            callaza_i_sDM_SelectTechZhodnotenie = "";
            callaza_i_sDM_SelectSatusTechZhodnotenie = "";
            callaza_i_sDM_SelectDoklady = "";
            callaza_i_sDM_SelectPolozky = "";
            callaza_i_sDM_SelectSumaDokladu = "";
            callaza_i_sDM_SelectPorovnanieCeny = "";
            callaza_i_sDM_SelectOverenieDatumu = "";
            callaza_i_sDM_SelectHranicaTechZhodnotenia = "";
            callaza_i_sDM_SelectKontrolaTechZhodnotenia = "";
            callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia = "";
            callaza_i_sDM_SelectMaximalnyDatumPohybov = "";
            callaza_i_sDM_SelectPohybySNeskorsimDatumom = "";
            callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom = "";
            callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
            callaza_i_sDM_SelectUdajeKarty = "";
            callaza_i_sSelectPocetObdobiZostavajucich = "";
            callaza_i_sSelectKontrolaDanovychOdpisov = "";
            callaza_i_sSelectKontrolaUctovnychOdpisov = "";
            callaza_i_sSelectZaradenieUcty = "";
            callaza_i_sDM_UpdatePriznakZauctovania = "";

            // Must precede the next statement, because CALLAZA_p_AddOn reads this field and it is
            // still null before this assignment.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMT_01");

            // Parent first, then templates; both test the parent's type name, so with any other
            // parent every template stays an empty string.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();

            string sRateAccuracy = "";
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref sRateAccuracy);
            // int.Parse throws if admin info returns an empty or non-numeric string, which aborts
            // construction.
            callaza_i_iRateAccuracy = int.Parse(sRateAccuracy);

            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;

            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Matches by full type name string, so only an exact CALLAZA.MAJETOK.CALLAZA_FDPDM
        /// instance is accepted; a derived type leaves the field null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // Overienie a priprava pokial je formular volany z nejakeho specif.formulara
            if (CALLAZA_p_ParentObject != null)
            {
                string sFullNameOfParentObject = CALLAZA_p_ParentObject.GetType().FullName;

                // CALLAZA_FDPDM
                if (sFullNameOfParentObject == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                }
            }
        }
        /// <summary>
        /// Each numeric index picks one statement from CALLAZA_p_SqlSourceFileName; the mapping of
        /// index to field is fixed here and must agree with that file.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                string sFullNameOfParentObject = CALLAZA_p_ParentObject.GetType().FullName;

                // CALLAZA_FDPDM
                if (sFullNameOfParentObject == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    callaza_i_sDM_SelectTechZhodnotenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                    callaza_i_sDM_SelectSatusTechZhodnotenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                    callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                    callaza_i_sDM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                    callaza_i_sDM_SelectSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                    callaza_i_sDM_SelectPorovnanieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                    callaza_i_sDM_SelectOverenieDatumu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                    callaza_i_sDM_SelectHranicaTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                    callaza_i_sDM_SelectKontrolaTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                    callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                    callaza_i_sDM_SelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                    callaza_i_sDM_SelectPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                    callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                    callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                    callaza_i_sDM_SelectUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                    callaza_i_sSelectPocetObdobiZostavajucich = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                    callaza_i_sSelectKontrolaDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                    callaza_i_sSelectKontrolaUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                    callaza_i_sSelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
                    callaza_i_sDM_UpdatePriznakZauctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
                }
            }
        }

        #region Eventy formulara

        /// <summary>
        /// Item values are set up before the base load runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // A row established on load but never updated is deleted on close, so cancelling a new
            // entry leaves no extra row in CALLAZA_MPOH.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Dispatches button presses before the system acts on them. The base hook runs in finally
        /// and supplies the out BubbleEvent, so this method never cancels the event itself; a
        /// failed save is only stored in callaza_i_bBubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Reset on every press so the result of an earlier failed save cannot carry over into
            // the next press.
            callaza_i_bBubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // Item 1 in update mode saves through CALLAZA_m_AktualizujPohyb; in OK
                        // mode nothing is saved and only the stored amount is compared with
                        // CALLAZA_ESUMA.
                        if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        {
                            if (CALLAZA_m_AktualizujPohyb() == false)
                            {
                                callaza_i_bBubbleEvent = false;
                            }
                        }
                        else if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_PorovnajCenu();
                        }
                        break;

                    case "CALLAZA_BVP":
                        CALLAZA_m_VymazPohyb();
                        break;
                    case "CALLAZA_BPD":
                        CALLAZA_m_PridajDoklad();
                        break;
                    case "CALLAZA_BVD":
                        CALLAZA_m_VymazDoklad();
                        break;

                    // Both account buttons open the account form and then put the form into update
                    // mode, so the chosen accounts get saved with item 1.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;
                    case "CALLAZA_BZP":
                        // Posting and recalculation require OK mode; in any other mode message
                        // CALLAZA_m_Oznam_01 is shown instead.
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;

                    case "CALLAZA_BSP":
                        CALLAZA_m_StornoPohybu();
                        break;

                    case "CALLAZA_BPO":
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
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
            catch (Exception exc)
            {
                throw exc;
            }
            finally 
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        /// <summary>
        /// Runs after the system has handled the press.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                // Checkbox: recompute which fields are enabled and mark it changed so the next
                // update includes it.
                case "CALLAZA_HZPO":
                    CALLAZA_m_SetItemsEnablePocetObdobi();
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;

                // Toggling CALLAZA_HPUO recomputes the applied date. Outside the CUP 3 setup the
                // same value is mirrored into CALLAZA_HPUOU and its date recomputed too, so both
                // checkboxes stay in step.
                case "CALLAZA_HPUO":
                    CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", false, "D");
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

                    if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value != "3")
                    {
                        CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value = CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_ValueChanged = true;
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", false, "U");
                    }
                    break;

                case "CALLAZA_HPUOU":
                     CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", false, "U");
                     CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                     break;

                case "1":
                    // After a failed save while the form reports OK mode, the event is cancelled
                    // and the form is put back into update mode, so the user's edits are kept for
                    // another attempt.
                    if (callaza_i_bBubbleEvent == false)
                    {
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            BubbleEvent = false;
                            CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
                        }
                    }
                    break;
            }

            // The base hook is skipped when this handler cancelled the event.
            if (BubbleEvent == true)
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string sItemUID = pVal.ItemUID;

            // Row 0 is excluded; a click on a document row reloads the position matrix for that
            // document and remembers its identifier for CALLAZA_BVD.
            if (sItemUID == "CALLAZA_MDOK" && pVal.Row > 0)
            {
                CALLAZA_Matrix clsDocPositionMatrix = (CALLAZA_Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                clsDocPositionMatrix.CALLAZA_m_Clear();

                // Freeze and unfreeze bracket the matrix rebuild so it is drawn once.
                CALLAZA_p_SboForm.Freeze(true);

                callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3", pVal.Row);

                // Placeholder 1 is the document identifier and placeholder 2 the current row key.
                string sSql = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);
                sSql = sSql.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);
                clsDocPositionMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSql);

                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                clsDocPositionMatrix.CALLAZA_m_SelectionModeAuto();
                clsDocPositionMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Fires after a field is validated. Only changed values trigger recalculation, but every
        /// validated item is marked changed so it goes into the next record update.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Editing one amount recomputes the other through the rate: FM derives
                // CALLAZA_ESUMSM, SM derives CALLAZA_ESUMA.
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                        CALLAZA_m_VypocitajCenu("FM");
                    break;

                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                        CALLAZA_m_VypocitajCenu("SM");
                    break;

                case "CALLAZA_EDPOH":
                    if (pVal.ItemChanged)
                    {
                        // For CZ with CALLAZA_CDRM set to 2, both month-shift checkboxes are
                        // forced to Y before the dates are derived, so the derived dates move one
                        // month forward.
                        if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" && CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value == "2")
                        {
                            CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value = "Y";
                            CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value = "Y";
                        }
                        CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false, "D");
                        // In the CUP 3 setup the second date and the timetable follow the new date
                        // as well; the timetable is told that the movement date changed.
                        if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                        {
                            CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false, "U");
                            CALLAZA_m_PrepocetCasovehoPlanu("U", true);
                        }
                    }
                    break;

                case "CALLAZA_EUPR2":
                    if (pVal.ItemChanged)
                        CALLAZA_m_PrepocetCasovehoPlanu("U", false);
                    break;
            }

            // Runs for every validated item, not just the cases above.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string sItemUID = pVal.ItemUID;

            switch (sItemUID)
            {
                // Passes ItemChanged so account values are reset and refilled only on a real user
                // change.
                case "CALLAZA_CPSP":
                    CALLAZA_m_HandleComboCPSP(pVal.ItemUID, pVal.ItemChanged);
                    break;
            }

            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Guard for events that arrive before the item collection is filled.
            if (CALLAZA_p_Items.Count > 0)
                CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        /// <summary>
        /// Sets up the form in one of two modes chosen by the parent's
        /// CALLAZA_p_PridajOvplyvnenieOdpisov flag: a new row or an existing one. It then sets
        /// visibility by currency and CUP and prepares the foreign-key templates and default
        /// accounts. Any error is rethrown as a plain Exception whose message is prefixed with the
        /// form and method name, the pattern used throughout this class.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icons are disabled for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Pokial je formular volany z nejakeho specif.formulara
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // Otvorena karta majetku
                    callaza_i_sDM_SelectUdajeKarty = callaza_i_sDM_SelectUdajeKarty.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

                    // The card template was overwritten with the parent's id just above, so
                    // CALLAZA_m_ZmenaUdajov later reruns the same filled query.
                    callaza_i_dtUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sDM_SelectUdajeKarty);

                    // Vypocet ovplyvnenia odpisov alebo technicke zhodnotenie
                    if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
                    {
                        // New-row mode: key values, plan type, period counts and timetable dates
                        // are copied from the parent. CALLAZA_EUPR1 and CALLAZA_EUPR2 both start
                        // from the parent's CALLAZA_EUPR, so they differ only after CALLAZA_EUPR2
                        // is edited.
                        CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                        CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EMNS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        if (callaza_i_dtUdajeKarty.Rows.Count > 0)
                        {
                            // The rate comes from the card. With no card row it stays empty, and
                            // CALLAZA_m_VypocitajCenu then gives a zero system-currency amount.
                            CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = callaza_i_dtUdajeKarty.Rows[0]["CALLAZA_EKURZ"].ToString();
                        }

                        string sUserTablePrimaryKey = "";
                        // Creates the row right away to obtain its primary key; if the form is
                        // closed unsaved, the close handler deletes it again.
                        CALLAZA_RecordResult clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sUserTablePrimaryKey, null, null);

                        if (!clsRecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sUserTablePrimaryKey;
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }

                        // Cleared on the parent so the next opening shows an existing row instead
                        // of creating another.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
                    }
                    // Zobrazenie udajov technicke zhodnotenie
                    else
                    {
                        // Existing-row mode: items are filled from the record matched by the
                        // parent's row key and id, then enable states and applied dates are
                        // derived from the loaded values and both month-shift checkboxes are
                        // disabled.
                        CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                        string sSQLTechZhodnotenie = callaza_i_sDM_SelectTechZhodnotenie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                        sSQLTechZhodnotenie = sSQLTechZhodnotenie.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSQLTechZhodnotenie);

                        // Called with false so the loaded accounts are kept while mandatory flags
                        // and button states are set.
                        CALLAZA_m_HandleComboCPSP("CALLAZA_CPSP", false);
                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_m_SetItemsEnableTypTZ();
                        CALLAZA_m_SetItemsEnableZauctovane();
                        // With load set, the D case does not overwrite CALLAZA_EUPOD, so the saved
                        // value survives.
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true, "D");
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true, "U");
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);
                    }

                    // Pokial se v systeme povoluje zadavat suma aj v systemovej mene zobrazi sa polozka 'Suma v systemovej mene'
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        // The system-currency fields show only when local and system currencies
                        // differ and the add-on allows system-currency entry; the column helper
                        // gets true and 80 in that case, false and 0 otherwise.
                        CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                        CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;

                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                    }
                    else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                    }

                    // Aligns CALLAZA_EUPR2 with its checkbox; when the checkbox is off,
                    // CALLAZA_EUPR2 is reset to CALLAZA_EUPR1.
                    CALLAZA_m_SetItemsEnablePocetObdobi();

                    // Zobrazenie komponentov pre plan programu obnovy
                    bool blProgramObnovy = false;
                    // All plan-related fields, including the CUP combo itself, are visible only
                    // when CALLAZA_CUP is 3.
                    if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                    {
                        blProgramObnovy = true;
                    }

                    CALLAZA_p_Items["CALLAZA_LUP"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_LUPR"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_LCOD"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_LCDO"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_LUPOD"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_SboItem.Visible = blProgramObnovy;
                    CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_SboItem.Visible = blProgramObnovy;

                    // OK mode marks the freshly loaded or established row as unchanged.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }

                // Runs even without a CALLAZA_FDPDM parent and relies on at least one foreign key
                // item.
                callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                // nie je mozne pouzit properties, je volane pri insert mode
                callaza_i_sSelectKontrolaDanovychOdpisov = callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                // Both depreciation checks are thus bound to this id for the life of the form.
                callaza_i_sSelectKontrolaUctovnychOdpisov = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);

                // Nastavenie uctovania z kontejnera
                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);

                // Default accounts are taken only when the query returns exactly one row; with
                // zero or several rows the four fields stay empty, and CALLAZA_m_HandleComboCPSP
                // then fills empty values.
                DataTable dtZaradenieMD = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);

                if (dtZaradenieMD.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = dtZaradenieMD.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = dtZaradenieMD.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                    callaza_i_sZaradenieDAL = dtZaradenieMD.Rows[0]["U_CALLAZA_DAL"].ToString();
                    callaza_i_sZaradenieDALFormat = dtZaradenieMD.Rows[0]["U_CALLAZA_DAL_Format"].ToString();
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + exc.Message);
            }
        }

        /// <summary>
        /// Runs the _GetINVCislo procedure, whose name is built from prefix and add-on code, with
        /// the given flag and returns column 2 of the first result row. On a procedure error or an
        /// empty result it shows the description and returns an empty string, which callers use as
        /// it is.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string sRaInvNum = "";
            try
            {
                ArrayList arlInParams = new ArrayList();

                arlInParams.Add(callaza_a_sDM_Flag);

                CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", arlInParams);

                if (!clsResultSP.CALLAZA_p_IsError && !clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    sRaInvNum = clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + exc.Message);
            }

            return sRaInvNum;
        }

        /// <summary>
        /// Runs _DeleteZhodnotenieDM with the row key, the card id and a flag (V from delete, S
        /// from reversal), then recalculates the card. It opens a transaction only when none is
        /// open but commits whatever is open, so when called inside CALLAZA_m_SpracujZauctovanie
        /// the commit also covers the journal entry and the reversal copy.
        /// </summary>
        private void CALLAZA_m_DeleteTechnickeZhodnotenie(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
        {
            try
            {
                // Cleared first so callers never see a value left over from an earlier call.
                callaza_i_bZhodnotenieVymazane = false;
                ArrayList arlInParams = new ArrayList();
                arlInParams.Add(callaza_a_iPohybID);
                arlInParams.Add(callaza_a_iMajetokID);
                arlInParams.Add(callaza_a_sPriznak);
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA_ResultSP clsResultSP;
                clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", arlInParams);
                
                // After a procedure error only the message is shown; the open transaction is
                // rolled back in finally and the flag stays false.
                if (clsResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                    if (clsResultSP.CALLAZA_p_IsError)
                    {
                        // Vratenie vsetkych zmien v databaze
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        // Potvrdenie vsetkych zmien v databaze
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        // Set only after the commit succeeded.
                        callaza_i_bZhodnotenieVymazane = true;
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteTechnickeZhodnotenie :: " + exc.Message);
            }
            finally
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    // Vratenie vsetkych zmien v databaze
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }
        /// <summary>
        /// Removes one document through _DeleteKartaMajetku after reading its amount. The amount
        /// must be read first, because the query cannot find it once the document is gone. A
        /// procedure error is thrown, unlike most methods here, so the caller's catch rolls the
        /// transaction back.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                // Placeholder 1 comes from the CALLAZA_EPOH@ item, placeholder 2 is the document
                // id.
                string sSqlSumaDokladu = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);
                sSqlSumaDokladu = sSqlSumaDokladu.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlSumaDokladu);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // When the query returns no row, the field keeps its previous value.
                    callaza_i_dZmenaSumyPohybu = CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                }

                ArrayList arlInParams = new ArrayList();
                arlInParams.Add(callaza_a_iMajetokID);
                arlInParams.Add("3");
                arlInParams.Add(callaza_a_iDokladID);
                arlInParams.Add("");

                CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", arlInParams);

                if (clsResultSP.CALLAZA_p_IsError)
                {
                    throw new Exception(clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + exc.Message);
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }
        }
        /// <summary>
        /// Runs _StornoKartaMajetku with the card id, flag 2, the row key and the user signature;
        /// returns true when the procedure reports no error, otherwise shows the description and
        /// returns false.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool blVyslednyStav = false;
            try
            {
                ArrayList arlInParams = new ArrayList();
                arlInParams.Add(callaza_a_iMajetokID);
                arlInParams.Add("2");
                arlInParams.Add(callaza_a_iPohybID);
                arlInParams.Add(CALLAZA_p_SboCompany.UserSignature);

                CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", arlInParams);

                if (clsResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    blVyslednyStav = true;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + exc.Message);
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Runs _VypocetNaKarte for the card. It opens a transaction on the add-on's company when
        /// CALLAZA_p_SboCompany is not in one and never ends it; the caller commits or rolls back
        /// by the returned result. Exceptions are caught and turned into a new result carrying the
        /// message.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA_ResultSP clsResultSP;
            try
            {
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                }

                ArrayList arlInParams = new ArrayList();
                arlInParams.Add(callaza_a_iMajetokID);
                arlInParams.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                // The two applied dates are joined without a separator into one argument,
                // CALLAZA_EDPOH2 first, then CALLAZA_EUPOD.
                arlInParams.Add(CALLAZA_p_DatumUplatnenia + CALLAZA_p_DatumUplatneniaUOdpisy);
                // Every call in this class passes Y here.
                arlInParams.Add(callaza_a_sPrepocetOdpisov);

                arlInParams.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", arlInParams);
            }
            catch (Exception exc)
            {
                clsResultSP = new CALLAZA_ResultSP();
                clsResultSP.CALLAZA_p_ErrorMsg = exc.Message;
            }

            return clsResultSP;
        }

        /// <summary>
        /// Returns the first column of the status query for the given row key, or an empty string
        /// when no row matches; CALLAZA_m_VymazPohyb requires N, and CALLAZA_m_PridajDoklad accepts
        /// any non-empty value.
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string sStatus = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sSQLStatusTechZhodnotenie = callaza_i_sDM_SelectSatusTechZhodnotenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQLStatusTechZhodnotenie);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    sStatus = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + exc.Message);
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return sStatus;
        }

        /// <summary>
        /// Saves the form row and updates the card inside one transaction. The checks run in a
        /// fixed order, each leaving its message in callaza_i_sErrMsg, and the first failure shows
        /// that message and ends the save. Returns true only if the transaction was committed,
        /// because finally rolls back any transaction still open and forces false.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool blVyslednyStav = false;

            try
            {
                callaza_i_sErrMsg = "";
                // Order: mandatory items, date validity, account resolution (which fills the
                // hidden account items), dates against other rows, dates against the acquisition
                // period, depreciation months, remaining periods.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                    {
                        if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                        {
                            if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, true))
                            {
                                if (CALLAZA_m_OverenieDatumuNaRokObstarania(out callaza_i_sErrMsg))
                                {
                                    if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                                    {
                                        if (CALLAZA_m_OverenieRozne(out callaza_i_sErrMsg, "PocetObdobiZostavajucich"))
                                        {
                                            // The limit check only warns; saving continues
                                            // whatever it returns.
                                            if (CALLAZA_m_KontrolaHraniceTechZhodnotenia(out callaza_i_sErrMsg) == false)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                            }

                                            // Archiving runs inside the new transaction, so a
                                            // later failure undoes it as well.
                                            CALLAZA_p_SboCompany.StartTransaction();
                                            bool blArchivacia = CALLAZA_m_ArchivaciaUdajov();

                                            if (blArchivacia)
                                            {
                                                #region AdditiveValues

                                                // Priznak potvrdenia technickeho zhodnotenia
                                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "T");

                                                // Unposted rows get both posting flags set to N in
                                                // the same update; for posted rows those columns are
                                                // not written.
                                                if (CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_i_sErrMsg) == false)
                                                {
                                                    // Priznak zauctovania
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                                    // Priznak zauctovania v sklade
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                                }

                                                #endregion

                                                // Retries the update while the error description
                                                // contains -2039, waiting longer each time. With
                                                // CALLAZA_p_OpakujPar 3 the waits are 2000, 4000 and
                                                // 6000 ms, after which the loop ends with the last
                                                // error result.
                                                int iOpakovanie = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                                CALLAZA_RecordResult clsRecordResult = null;

                                                while (iOpakovanie > 0)
                                                {
                                                    // If a failed attempt closed the transaction, a new
                                                    // one is opened and archiving rerun before retrying;
                                                    // if archiving then fails, the loop stops.
                                                    if (!CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        CALLAZA_p_SboCompany.StartTransaction();
                                                        if (!CALLAZA_m_ArchivaciaUdajov())
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    // Only items marked changed, plus the additive flag
                                                    // values, are written.
                                                    clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                                                    if (clsRecordResult.CALLAZA_p_IsError && clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                    {
                                                        iOpakovanie--;
                                                        System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iOpakovanie) * 2000);
                                                    }
                                                    else
                                                    {
                                                        iOpakovanie = 0;
                                                    }
                                                }

                                                // Cleared so the flags are not written again by a
                                                // later update.
                                                CALLAZA_p_AdditiveValues.Clear();

                                                if (clsRecordResult.CALLAZA_p_IsError)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                                else
                                                {
                                                    blVyslednyStav = true;
                                                    // The saved key becomes the current row id used by
                                                    // the document and date queries.
                                                    callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);

                                                    // Teraz je mbozne probehne update kariet majetku

                                                    if (CALLAZA_m_ZmenaUdajov())
                                                    {
                                                        // After a successful data change both period counts
                                                        // agree, so the same change is not detected again on
                                                        // the next save.
                                                        CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;
                                                        // Unposted rows are recalculated on the card before
                                                        // commit; a recalculation error rolls everything
                                                        // back, including the row update.
                                                        if (CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_i_sErrMsg) == false)
                                                        {
                                                            CALLAZA_ResultSP clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                                                            if (clsResultSP.CALLAZA_p_IsError)
                                                            {
                                                                blVyslednyStav = false;

                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

                                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                            }
                                                            else
                                                            {
                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        }
                                                    }

                                                    // The parent reloads only after a commit.
                                                    if (blVyslednyStav == true)
                                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + exc.Message, 1, "", "", "");
            }
            finally
            {
                // Reached with an open transaction when archiving, the update or
                // CALLAZA_m_ZmenaUdajov fails or an exception occurs; all such paths roll back and
                // report false.
                if (CALLAZA_p_SboCompany.InTransaction == true)
                {
                    blVyslednyStav = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Deletes the row only when its status is N and the date checks pass, the row-date check
        /// running without the upper limit; afterwards the parent is refreshed and this form
        /// closed.
        /// </summary>
        private void CALLAZA_m_VymazPohyb()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            CALLAZA_m_DeleteTechnickeZhodnotenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "V");
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }
        /// <summary>
        /// Starts a reversal only for a posted row with a valid date, no later rows and no later
        /// posted depreciation, and only if the user may create journal entries. It then opens
        /// CALLAZA_FDPUC in reversal mode; the posting itself is not done here.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string sErrorMessage = "";
            string sSql="";
            try
            {
                if (CALLAZA_m_JeZauctovanieTechZhodnotenie(out sErrorMessage))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out sErrorMessage))
                    {
                        sSql = callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        sSql = sSql.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                        // Both queries must return the text 0.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSql) == "0")
                        {
                            sSql = callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            // Placeholder 4 becomes -- here but an empty string in
                            // CALLAZA_m_PrepocetOdpisov, so the two callers run different forms of
                            // the same template.
                            sSql = sSql.Replace("callaza_parameter4", "--");

                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSql) == "0")
                            {
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    // Freeze is set only on this branch; finally always unfreezes
                                    // and updates the form.
                                    CALLAZA_p_SboForm.Freeze(true);

                                    // The new form receives this form as its parent.
                                    callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + exc.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Opens CALLAZA_FZDOK with this form as parent only when the status query finds the row;
        /// the flag and row id are set first, so they are in place when the child form starts.
        /// </summary>
        private void CALLAZA_m_PridajDoklad()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                callaza_i_bPressedPridajDoklad = true;

                callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Deletes the selected document and lowers the row amount in one transaction, then clears
        /// the selection and reloads both matrices and the parent.
        /// </summary>
        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    if (callaza_i_sIdentifikatorMDOK != "")
                    {
                        // Started unconditionally; CALLAZA_m_RefreshSumaPohybu ends it by commit
                        // or rollback.
                        CALLAZA_p_SboCompany.StartTransaction();

                        CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                        // V subtracts the amount captured by CALLAZA_m_DeleteDoklad. The selection
                        // is cleared only afterwards, because a retry there reruns the deletion
                        // with this identifier.
                        CALLAZA_m_RefreshSumaPohybu("V");

                        callaza_i_sIdentifikatorMDOK = "";
                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                }
            }
            catch (Exception exc)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + exc.Message);
            }
        }
        /// <summary>
        /// Compares the amount from the comparison query with CALLAZA_ESUMA in float and shows the
        /// difference when it is not zero; for example 1500.50 stored against 1500 on the form
        /// shows 0.5, converted with CALLAZA_m_ConvertNumberSqlToSap.
        /// </summary>
        private void CALLAZA_m_PorovnajCenu()
        {
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sSql = callaza_i_sDM_SelectPorovnanieCeny.Replace("callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string sSumaPohybu = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    float fSumaPohybu = CALLAZA_m_ParseFloat(sSumaPohybu);

                    string cSumaDokladov = CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted;
                    float fSumaDokladov = CALLAZA_m_ParseFloat(cSumaDokladov);

                    float fVyslednaSuma = fSumaPohybu - fSumaDokladov;
                    string cVyslednaSuma = fVyslednaSuma.ToString();
                    cVyslednaSuma = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(cVyslednaSuma);

                    if (fVyslednaSuma != 0)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PorovnajCenu_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", cVyslednaSuma);

                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PorovnajCenu :: " + exc.Message);
            }
            finally
            {
                clsDataSupply.Dispose();
            }
        }
        /// <summary>
        /// The date query returns 0 or 1 for the movement date: 0 gives an error message, 1 gives
        /// true. Any other value or no row gives false with an empty message, and an exception
        /// becomes the message.
        /// </summary>
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sDatumPohybu = CALLAZA_p_DatumPohybu;
                string sSql = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", sDatumPohybu);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string sPlatnostDatumu = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                    if (sPlatnostDatumu == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else if (sPlatnostDatumu == "1")
                    {
                        blVyslednyStav = true;
                    }
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + exc.Message;
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Checks the movement date against the row dates of the same card, excluding the current
        /// row. The date must not be earlier than MaxDatum; when checking is on and the query also
        /// returns DatumPohybu, the date must not be later than that either. Either failure returns
        /// its own message; no row gives false with an empty message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            bool blVyslednyStav = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sDatumPohybu = CALLAZA_p_DatumPohybu;

                string sMajetokID = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString();
                // Without a saved row the query gets -1 as the key to exclude.
                string sUserTablePrimaryKey = callaza_i_sIDPohyb.ToString()!=""? callaza_i_sIDPohyb.ToString():"-1";

                string sSql = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", sMajetokID);
                sSql = sSql.Replace("callaza_parameter2", sUserTablePrimaryKey);

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // Despite its name, this holds the form's own movement date.
                    DateTime dMaximalnyDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumPohybu));
                    DateTime dMaximalnyDatumDokladu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));

                    // Read as text; an empty value skips the upper-limit check.
                    string sDatumDokladu = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    if (dMaximalnyDatumPohybu >= dMaximalnyDatumDokladu)
                    {
                        if ((sDatumDokladu != "") & (callaza_a_bOverDatumPohybu == true))
                        {
                            DateTime dMinimalnyDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumDokladu));

                            if (dMaximalnyDatumPohybu <= dMinimalnyDatumPohybu)
                            {
                                blVyslednyStav = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                            }
                        }
                        else
                        {
                            blVyslednyStav = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + exc.Message;
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Gets the end of the period for the acquisition date from _DajUdaje and checks the
        /// movement date against the type. A date before acquisition always fails; after the period
        /// end only K or L pass; up to the period end only U or K pass. So K passes on any date
        /// from acquisition on.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = false;
            try
            {
                callaza_a_sErrorMessage = "";

                string sDatumObstaraniaMajetku = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                string sDatumPohybu = CALLAZA_p_DatumPohybu;
                string sTypTechnZhodnotenia = CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value;

                DateTime dDatumObstaraniaMajetku = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumObstaraniaMajetku));
                DateTime dDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumPohybu));
                DateTime dDatumKoncaObdobia;

                ArrayList arlInParams = new ArrayList();
                arlInParams.Add(sDatumObstaraniaMajetku);
                arlInParams.Add("1");

                CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", arlInParams);

                if (!clsResultSP.CALLAZA_p_IsError && !clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    dDatumKoncaObdobia = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(clsResultSP.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));

                    if (dDatumPohybu < dDatumObstaraniaMajetku)
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03");
                    }
                    else if (dDatumPohybu > dDatumKoncaObdobia)
                    {
                        if ((sTypTechnZhodnotenia == "K") || (sTypTechnZhodnotenia == "L"))
                        {
                            blVyslednyStav = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_01");
                        }
                    }
                    else if (dDatumPohybu <= dDatumKoncaObdobia)
                    {
                        if ((sTypTechnZhodnotenia == "U") || (sTypTechnZhodnotenia == "K"))
                        {
                            blVyslednyStav = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_02");
                        }
                    }
                }
                else
                {
                    // On a procedure error the message is shown here and false is returned with an
                    // empty message.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + exc.Message;
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Only the type PocetObdobiZostavajucich is handled; any other type returns false. With
        /// CALLAZA_HZPO not Y the check passes; otherwise the entered CALLAZA_EUPR2 must be at
        /// least PocetObdobiZost from the query: 24 against 30 fails with 30 in the message, 30
        /// against 30 passes.
        /// </summary>
        private bool CALLAZA_m_OverenieRozne(out string callaza_a_sErrorMessage, string callaza_a_sTyp)
        {
            bool blVyslednyStav = false;
            callaza_a_sErrorMessage = "";

            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                if (callaza_a_sTyp == "PocetObdobiZostavajucich")
                {
                    if (CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y")
                    {
                        string sSql = callaza_i_sSelectPocetObdobiZostavajucich.Replace("callaza_parameter1", CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted);
                        sSql = sSql.Replace("callaza_parameter2", CALLAZA_p_DatumUplatneniaUOdpisy);

                        clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                        // When the query returns no row, the result stays false with no message.
                        if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            int iPocetObdobiZadany = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted);
                            int iPocetObdobiPoOdpisoch = CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);


                            if (iPocetObdobiZadany < iPocetObdobiPoOdpisoch)
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieRozne_01");
                                callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);

                            }
                            else
                            {
                                blVyslednyStav = true;
                            }
                        }
                    }
                    else
                    {
                        blVyslednyStav = true;
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OverenieRozne :: " + exc.Message);
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Compares CALLAZA_ESUMA with the limit from the limit query. L and U must exceed the
        /// limit, K must not: with a limit of 1000, an amount of 1000 fails for L or U and passes
        /// for K. Other types or no row return false with an empty message.
        /// </summary>
        private bool CALLAZA_m_KontrolaHraniceTechZhodnotenia(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sTypTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CPSP").ToString();
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectHranicaTechZhodnotenia);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string svHodnotaHraniceTechZhodnotenia = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    float vHodnotaHraniceTechZhodnotenia = CALLAZA_m_ParseFloat(svHodnotaHraniceTechZhodnotenia);

                    string svHodnotaTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_ESUMA").ToString();
                    // The raw item value is converted with CALLAZA_m_ConvertNumberSapToSql before
                    // parsing.
                    svHodnotaTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(svHodnotaTechZhodnotenia);
                    float vHodnotaTechZhodnotenia = CALLAZA_m_ParseFloat(svHodnotaTechZhodnotenia);

                    if ((sTypTechZhodnotenia == "L") || (sTypTechZhodnotenia == "U"))
                    {
                        if (vHodnotaTechZhodnotenia <= vHodnotaHraniceTechZhodnotenia)
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHraniceTechZhodnotenia_01");
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", svHodnotaHraniceTechZhodnotenia);
                        }
                        else
                        {
                            blVyslednyStav = true;
                        }
                    }
                    else if (sTypTechZhodnotenia == "K")
                    {
                        if (vHodnotaTechZhodnotenia > vHodnotaHraniceTechZhodnotenia)
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHraniceTechZhodnotenia_02");
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", svHodnotaHraniceTechZhodnotenia);
                        }
                        else
                        {
                            blVyslednyStav = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaHraniceTechZhodnotenia :: " + exc.Message;
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }

        /// <summary>
        /// Runs _Archivacia when the cached card data meet the archive condition, otherwise returns
        /// true without running it. Returns false when the cache has no row or the procedure fails.
        /// </summary>
        private bool CALLAZA_m_ArchivaciaUdajov()
        {
            bool blVyslednyStav = false;
            try
            {
                if (callaza_i_dtUdajeKarty.Rows.Count > 0)
                {
                    // SK: remaining value ZostCenaUct is zero and SposobOdpisu is C or UctPlan is
                    // 3. CZ: SposobOdpisu C with the movement after DatumDoodpisDan, or UctPlan 3
                    // with the movement after DatumDoodpisUct, or CUP 3 with CALLAZA_HZPO Y and
                    // CALLAZA_EUPR1 different from CALLAZA_EUPR2.
                    if ((CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK" && CALLAZA_m_ParseDecimal(callaza_i_dtUdajeKarty.Rows[0]["ZostCenaUct"].ToString()) == 0 && (callaza_i_dtUdajeKarty.Rows[0]["SposobOdpisu"].ToString() == "C" || callaza_i_dtUdajeKarty.Rows[0]["UctPlan"].ToString() == "3")) ||
                        (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" && ((callaza_i_dtUdajeKarty.Rows[0]["SposobOdpisu"].ToString() == "C" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisDan"].ToString())) || (callaza_i_dtUdajeKarty.Rows[0]["UctPlan"].ToString() == "3" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisUct"].ToString())) || (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" && CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value))))
                    {
                        ArrayList arlInParams = new ArrayList();
                        arlInParams.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                        arlInParams.Add("1");
                        arlInParams.Add("");
                        // The fourth argument packs user signature, row key and ''A'' into one
                        // comma-separated string; the doubled quotes are part of the text passed
                        // on.
                        arlInParams.Add(CALLAZA_p_SboCompany.UserSignature + "," + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''A''");

                        CALLAZA_ResultSP clsResultSP;
                        clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", arlInParams);
                        if (clsResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            blVyslednyStav = true;
                        }
                    }
                    else
                    {
                        blVyslednyStav = true;
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + exc.Message);
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Rereads the card and runs _ZmenUdaje in mode 1 when the card meets the archive
        /// condition, or in mode 2 when only the CUP 3 period count changed; otherwise nothing is
        /// run and true is returned. No card row returns false, which leaves the caller's
        /// transaction to be rolled back.
        /// </summary>
        private bool CALLAZA_m_ZmenaUdajov()
        {
            bool blVyslednyStav = false;
            CALLAZA_DataSupply clsDataSupply = null;

            try
            {
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    ArrayList arlInParams = new ArrayList();
                    arlInParams.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                    arlInParams.Add("1");
                    arlInParams.Add(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                    // SK values come from the fresh query, while the CZ dates are still read from
                    // the cached card table.
                    if ((CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK" && CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZostCenaUct"].CALLAZA_p_Value) == 0 && (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SposobOdpisu"].CALLAZA_p_Value == "C" || clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["UctPlan"].CALLAZA_p_Value == "3")) ||
                        (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" && ((clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SposobOdpisu"].CALLAZA_p_Value == "C" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisDan"].ToString())) || (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["UctPlan"].CALLAZA_p_Value == "3" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisUct"].ToString())))))
                    {
                        arlInParams.Add("1");
                        // The fifth argument joins CALLAZA_EUPR2, CALLAZA_EUPOD, the row key and A
                        // with semicolons, giving text such as 36, then the CALLAZA_EUPOD value,
                        // then 125 and A.
                        arlInParams.Add(CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted + ";" + CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted + ";" + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");

                        CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_ZmenUdaje", arlInParams);

                        if (clsResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            blVyslednyStav = true;
                        }
                    }
                    else if ((CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" && CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y") && (CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value))
                    {
                        // Mode 2 is reached for any country when CUP is 3, CALLAZA_HZPO is Y and
                        // the two period counts differ.
                        arlInParams.Add("2");
                        arlInParams.Add(CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted + ";" + CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted + ";" + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");

                        CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_ZmenUdaje", arlInParams);

                        if (clsResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            blVyslednyStav = true;
                        }
                    }
                    else
                    {
                        blVyslednyStav = true;
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZmenaUdajov :: " + exc.Message);
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }

        /// <summary>
        /// Sets the account rules for the type in CALLAZA_CPSP. L and U need both accounts and
        /// enable the account and posting buttons; other types, including empty, drop the
        /// requirement and disable the buttons. Account values are cleared and refilled from the
        /// defaults only when the user changed the combo.
        /// </summary>
        private void CALLAZA_m_HandleComboCPSP(string callaza_a_sItemUID, bool callaza_a_bItemChanged)
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                string sTyp = CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_Value;

                if (callaza_a_bItemChanged)
                {
                    // Vynulovanie zauctovania
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
                    // Clearing first means a type without defaults ends with empty accounts rather
                    // than old ones.
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
                }

                if ((sTyp == "L") || (sTyp == "U"))
                {
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", true);

                    if (callaza_a_bItemChanged)
                    {
                        // Hidden items get the plain account values, visible items the formatted
                        // ones; CALLAZA_m_NastavenieUctov later rebuilds the hidden ones from the
                        // visible.
                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = callaza_i_sZaradenieMD;
                        CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_i_sZaradenieMDFormat;
                        CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = callaza_i_sZaradenieDAL;
                        CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_i_sZaradenieDALFormat;
                    }
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCPSP :: " + exc.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }
        /// <summary>
        /// Opens CALLAZA_FZUO only once a type is chosen in CALLAZA_CPSP, after recording which
        /// side the button belongs to.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            if (CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        callaza_i_bPressed_TechZhodnotenieUctujMD = true;
                        break;

                    case "CALLAZA_BDAL":
                        callaza_i_bPressed_TechZhodnotenieUctujDAL = true;
                        break;
                }

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleUctovnictvo_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Public posting entry. It resolves accounts, opens a transaction and builds the journal
        /// entry, then either marks the row posted and locks it, or, for a reversal, copies the row
        /// to the reversal store and deletes it with flag S. Returns true only after a commit;
        /// finally rolls back any transaction left open, so a failed step undoes the journal entry
        /// too.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
        {
            bool blVyslednyStav = false;
            try
            {
                // Account resolution must come first, because the journal lines read the hidden
                // account items it fills.
                if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    CALLAZA_p_SboCompany.StartTransaction();

                    CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    if (!callaza_a_bStorno)
                    {
                        // CALLAZA_p_Riesenie2039 chooses between writing the flag with the update
                        // template and writing it through a record update.
                        if (CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039)
                        {
                            CALLAZA_m_UpdatePriznakZauctovania();
                        }
                        else
                        {
                            CALLAZA_m_NastavPriznakZauctovania();
                        }

                        // CALLAZA_m_NastavPriznakZauctovania rolls back on error, so a closed
                        // transaction here means the flag write failed and false is returned.
                        if (!CALLAZA_p_SboCompany.InTransaction)
                        {
                            return blVyslednyStav;
                        }

                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }

                        blVyslednyStav = true;

                        // The posted marker locks the form against further edits, and the form is
                        // put into OK mode.
                        CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                        CALLAZA_m_SetItemsEnableZauctovane();
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                    else
                    {
                        if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            // This delete commits the transaction it runs in, which already holds
                            // the journal entry and the reversal copy; if it failed, this method
                            // returns false and finally rolls back.
                            CALLAZA_m_DeleteTechnickeZhodnotenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "S");
                            if (!callaza_i_bZhodnotenieVymazane)
                            {
                                return blVyslednyStav;
                            }

                            // Normally already committed by the delete; the check only covers a
                            // transaction that is still open.
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }

                            blVyslednyStav = true;

                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            CALLAZA_p_SboForm.Close();
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + exc.Message);
            }
            finally
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Opens the posting form only if a row exists for the card, it is not posted yet,
        /// system-currency editing is not blocked and the user may create journal entries.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string sErrorDescription = "";
            try
            {
                // Clicks CALLAZA_TPOZN before freezing the form.
                CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();

                CALLAZA_p_SboForm.Freeze(true);

                // The existence and posted checks each return their own message on failure, shown
                // below.
                if (CALLAZA_m_ExistPohybTechZhodnotenie(out sErrorDescription))
                {
                    if (!CALLAZA_m_JeZauctovanieTechZhodnotenie(out sErrorDescription))
                    {
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                        }
                        else if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                        {
                            // Vytvorenie formulara 'Uctovanie majetku'
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this, true);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorDescription, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + exc.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            CALLAZA_RecordResult clsRecordResult = null;

            // Priznak uctovania technickeho zhodnotenia v MPOH
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            // Priznak uctovania technickeho zhodnotenia v MPOH sposobujuceho zvysenie hodnoty majetku
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");

            // Written through a record update with no changed items, so only these three columns
            // change. The internal number is cleared even on failure, and on failure the
            // transaction is rolled back and the message shown.
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);
            clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);

            CALLAZA_p_AdditiveValues.Clear();
            callaza_i_sInternyDoklad = "";

            if (clsRecordResult.CALLAZA_p_IsError)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " + clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
            }
        }
        /// <summary>
        /// Fills the update template with the row key and the internal number, runs it through
        /// CALLAZA_m_GetDataSupply and then clears the number. Errors are thrown, and the caller's
        /// finally rolls back.
        /// </summary>
        private void CALLAZA_m_UpdatePriznakZauctovania()
        {
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sSqlPriznakZauctovania = callaza_i_sDM_UpdatePriznakZauctovania.Replace("callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                sSqlPriznakZauctovania = sSqlPriznakZauctovania.Replace("callaza_parameter2", callaza_i_sInternyDoklad);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlPriznakZauctovania);

                callaza_i_sInternyDoklad = "";
            }
            catch (Exception exc)
            {
                throw new Exception("CALLAZA_m_UpdatePriznakZauctovania :: " + exc.Message);
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }
        }
        /// <summary>
        /// Builds and adds a two-line journal entry: the debit on hidden account CALLAZA_EMD1 and
        /// the credit on CALLAZA_EDAL1, each naming the other as contra account, both for the
        /// CALLAZA_ESUMA amount. The internal number is fetched first because both lines and the
        /// header carry it as Reference2.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            string sMemoStorno = "";

            double fSumaPohybu = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
            double fSumaPohybuSM = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);

            // A reversal keeps the same sides and negates the amounts, so 1200 becomes -1200 on
            // both lines, and the memos get the reversal text as prefix.
            if (callaza_a_bStorno)
            {
                fSumaPohybu = -1 * fSumaPohybu;
                fSumaPohybuSM = -1 * fSumaPohybuSM;
                sMemoStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }

            // DEBIT
            CALLAZA_JournalEntriesLine clsJournalEntriesLineMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
            clsJournalEntriesLineMD.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            clsJournalEntriesLineMD.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            clsJournalEntriesLineMD.CALLAZA_p_Debit = fSumaPohybu;

            // System-currency amounts are set only when system-currency tracking is on.
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                clsJournalEntriesLineMD.CALLAZA_p_DebitSys = fSumaPohybuSM;
            }

            // Distribution rules come from the parent's CALLAZA_EKST1 to CALLAZA_EKST5 per side
            // when requested; otherwise all five are set to empty strings explicitly.
            if (callaza_a_bCostingCodeMD)
            {
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
            }
            else
            {
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode = "";
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode2 = "";
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode3 = "";
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode4 = "";
                clsJournalEntriesLineMD.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeMD)
            {
                clsJournalEntriesLineMD.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
            {
                clsJournalEntriesLineMD.CALLAZA_p_ProjectCode = "";
            }

            clsJournalEntriesLineMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
            clsJournalEntriesLineMD.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            clsJournalEntriesLineMD.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            clsJournalEntriesLineMD.CALLAZA_p_LineMemo = sMemoStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // With branches enabled, both lines take the branch id from the parent's CALLAZA_CBPL.
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null)
            {
                clsJournalEntriesLineMD.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }

            // CREDIT
            CALLAZA_JournalEntriesLine clsJournalEntriesLineDAL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
            clsJournalEntriesLineDAL.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            clsJournalEntriesLineDAL.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            clsJournalEntriesLineDAL.CALLAZA_p_Credit = fSumaPohybu;

            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                clsJournalEntriesLineDAL.CALLAZA_p_CreditSys = fSumaPohybuSM;
            }

            if (callaza_a_bCostingCodeDAL)
            {
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
            }
            else
            {
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode = "";
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode2 = "";
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode3 = "";
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode4 = "";
                clsJournalEntriesLineDAL.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeDAL)
            {
                clsJournalEntriesLineDAL.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
            {
                clsJournalEntriesLineDAL.CALLAZA_p_ProjectCode = "";
            }

            clsJournalEntriesLineDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
            clsJournalEntriesLineDAL.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            clsJournalEntriesLineDAL.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            clsJournalEntriesLineDAL.CALLAZA_p_LineMemo = sMemoStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null)
            {
                clsJournalEntriesLineDAL.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }

            // PD
            CALLAZA_JournalEntries clsJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);

            // The posting date string sets both reference and tax date.
            clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            clsJournalEntries.CALLAZA_p_TaxDate = clsJournalEntries.CALLAZA_p_ReferenceDate;

            // Zero means no series was chosen, and the series is left unset.
            if (callaza_a_iSeries != 0)
            {
                clsJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }

            clsJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

            // The header gets the project code if either side uses it.
            if ((callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL))
            {
                clsJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
            {
                clsJournalEntries.CALLAZA_p_ProjectCode = "";
            }

            clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            clsJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
            clsJournalEntries.CALLAZA_p_Memo = sMemoStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // The debit line is added before the credit line.
            clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(clsJournalEntriesLineMD);
            clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(clsJournalEntriesLineDAL);
            clsJournalEntries.CALLAZA_m_JournalEntriesAdd(clsJournalEntries);
        }

        /// <summary>
        /// Returns true when the existence count for the card is not the text 0. A count of 0
        /// returns false with a message, no row returns false with an empty message, and an
        /// exception returns false with the exception text.
        /// </summary>
        private bool CALLAZA_m_ExistPohybTechZhodnotenie(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sSQLTechZhodnotenieExist = callaza_i_sDM_SelectKontrolaTechZhodnotenia.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQLTechZhodnotenieExist);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        blVyslednyStav = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybTechZhodnotenie_01");
                    }
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybTechZhodnotenie :: " + exc.Message;
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Returns false only when the posting count for this card and row is 0. It starts true, so
        /// no result row or an exception counts as posted: the save then skips the unposted flags
        /// and card recalculation, and CALLAZA_m_RefreshSumaPohybu leaves the amount alone.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieTechZhodnotenie(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                string sSqlZauctovanieTechZhodnotenia = callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                sSqlZauctovanieTechZhodnotenia = sSqlZauctovanieTechZhodnotenia.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlZauctovanieTechZhodnotenia);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        blVyslednyStav = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieTechZhodnotenie_01");
                    }
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieTechZhodnotenie :: " + exc.Message;
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Once CALLAZA_HPZAU is Y, the type, date, amounts, account and posting buttons, period
        /// count and checkboxes are disabled; nothing in this class enables them again.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            if (CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_CPSP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDPOH", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);
            }
        }
        /// <summary>
        /// Type K needs no accounts, so the account and posting buttons are disabled and the
        /// accounts made optional.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableTypTZ()
        {
            if (CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value == "K")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
            }
        }

        /// <summary>
        /// Fills hidden account items CALLAZA_EMD1 and CALLAZA_EDAL1 from the visible ones. With
        /// segmentation on, it looks up the account code for each mandatory item in one UNION
        /// query; without it, the visible values are copied as they are. When neither account is
        /// mandatory, the hidden items stay empty and true is returned.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = false;
            callaza_a_sErrorMessage = "";

            // Each row pairs a hidden item with its visible partner; Length / 2 is the number of
            // rows, 4 / 2 = 2.
            string[,] aZaradenieUctu = new string[,] {{"CALLAZA_EMD1", "CALLAZA_EMD"}, 
                                                        {"CALLAZA_EDAL1", "CALLAZA_EDAL"}};

            Hashtable htbZS = new Hashtable();
            try
            {
                // Vynulovanie hidden stringu
                for (int i = 0; i < (aZaradenieUctu.Length / 2); i++)
                {
                    // Hidden values are cleared first, so a failed lookup never leaves an old
                    // account behind.
                    CALLAZA_p_Items[aZaradenieUctu[i, 0]].CALLAZA_p_Value = "";

                    if (CALLAZA_p_Items[aZaradenieUctu[i, 1]].CALLAZA_p_Mandatory)
                    {
                        htbZS.Add(aZaradenieUctu[i, 1], "");
                    }
                }

                if (htbZS.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The template is overwritten, so the separator goes in on the first call
                        // only; later calls find no placeholder.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

                        string sSql = "";
                        string sSqlTemp = "";
                        string sUnionAll = "";

                        for (int i = 0; i < (aZaradenieUctu.Length / 2); i++)
                        {
                            if (htbZS.ContainsKey(aZaradenieUctu[i, 1]))
                            {
                                // Quotes are doubled before the value is pasted into SQL, so A'B
                                // becomes A''B.
                                string sItemValue = (CALLAZA_p_Items[aZaradenieUctu[i, 1]].CALLAZA_p_Value ?? "").Replace("'", "''");
                                // Each part tags its rows with the hidden item UID; from the
                                // second part on it is prefixed with UNION.
                                sSqlTemp = sUnionAll + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", sItemValue);
                                sSqlTemp = sSqlTemp.Replace("callaza_ItemUIDOut", aZaradenieUctu[i, 0]);
                                sSql += sSqlTemp;

                                sUnionAll = " UNION ";
                            }
                        }

                        DataTable clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSql);

                        if ((clsDataSupply != null))
                        {
                            // Exactly one row per mandatory item is required: with both items
                            // mandatory the query must return two rows, so a missing account or
                            // more than one match for an item fails with message 01.
                            if (clsDataSupply.Rows.Count == htbZS.Count)
                            {
                                for (int i = 0; i < (aZaradenieUctu.Length / 2); i++)
                                {
                                    if (htbZS.ContainsKey(aZaradenieUctu[i, 1]))
                                    {
                                        // Rows are matched back by the ItemUID tag, taking
                                        // AcctCode of the first match.
                                        CALLAZA_p_Items[aZaradenieUctu[i, 0]].CALLAZA_p_Value = clsDataSupply.Select("ItemUID='" + aZaradenieUctu[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }

                                blVyslednyStav = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        // Without segmentation both rows are copied, mandatory or not.
                        for (int i = 0; i < (aZaradenieUctu.Length / 2); i++)
                        {
                            CALLAZA_p_Items[aZaradenieUctu[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[aZaradenieUctu[i, 1]].CALLAZA_p_Value;
                        }

                        blVyslednyStav = true;
                    }
                }
                else
                {
                    blVyslednyStav = true;
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + exc.Message;
            }

            return blVyslednyStav;
        }

        /// <summary>
        /// Reloads CALLAZA_MDOK for the current row id when a CALLAZA_FDPDM parent exists and the
        /// id is not empty; the position matrix is cleared first because its rows belong to a
        /// document of the old list.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "")
            {
                CALLAZA_Matrix clsDoc = (CALLAZA_Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA_Matrix clsDocPosition = (CALLAZA_Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                CALLAZA_p_SboForm.Freeze(true);

                clsDocPosition.CALLAZA_m_Clear();
                clsDoc.CALLAZA_m_Clear();

                string sSql = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);
                clsDoc.CALLAZA_m_SetMatrixFromDataSupply(sSql);

                // Currency columns are added after the data is set, using the same column table as
                // the position matrix.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                clsDoc.CALLAZA_m_SelectionModeAuto();
                clsDoc.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Shows a language message by key; used for the OK-mode notices.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, callaza_a_sMsg);
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + exc.Message);
            }
        }

        /// <summary>
        /// Derives applied dates from the date in the given item: D writes CALLAZA_EDPOH2 and U
        /// writes CALLAZA_EUPOD, each one month later when its checkbox is Y. An empty source date
        /// does nothing.
        /// </summary>
        private void CALLAZA_m_NastavDatumUplatnenia(string callaza_a_sItemUID, bool callaza_a_bLoad, string callaza_a_sOdpisy)
        {
            try
            {
                if (CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted != "")
                {
                    DateTime dDatumUplatnenia = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted));

                    switch (callaza_a_sOdpisy)
                    {
                        case "D":
                            if (CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value == "Y")
                            {
                                // AddMonths keeps the day when possible and otherwise uses the
                                // month's last day, so day 31 followed by a 30-day month becomes
                                // day 30.
                                dDatumUplatnenia = dDatumUplatnenia.AddMonths(1);
                            }

                            CALLAZA_p_Items["CALLAZA_EDPOH2"].CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(dDatumUplatnenia);

                            // Outside the CUP 3 setup the second date follows the first, except
                            // during load, where the saved value is kept.
                            if (!callaza_a_bLoad && (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value != "3"))
                            {
                                CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EDPOH2"].CALLAZA_p_Value;
                            }
                            break;

                        case "U":
                            if (CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value == "Y")
                            {
                                dDatumUplatnenia = dDatumUplatnenia.AddMonths(1);
                            }

                            CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(dDatumUplatnenia);
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NastavDatumUplatnenia :: " + exc.Message);
            }
        }
        /// <summary>
        /// CALLAZA_EUPR2 is editable only while CALLAZA_HZPO is Y; turning the checkbox off resets
        /// it to CALLAZA_EUPR1, so an edited count is dropped.
        /// </summary>
        private void CALLAZA_m_SetItemsEnablePocetObdobi()
        {
            if (CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", true);
            }
            else
            {
                CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value;
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
            }
        }

        /// <summary>
        /// Recalculates the timetable range CALLAZA_ECOOD to CALLAZA_ECODO from the start date and
        /// the month count. Only U reads the count from CALLAZA_EUPR2 and moves the dates; any kind
        /// must reach its minimum count, otherwise a message names that minimum. On success the
        /// form is put into update mode.
        /// </summary>
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy, bool callaza_a_bZmenaDatumuPohybu)
        {
            string sMesiacePocet = "";
            string sCasovyPlanOdpisovOd = "";
            try
            {
                // An empty start date ends with message 03.
                sCasovyPlanOdpisovOd = CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;

                if (sCasovyPlanOdpisovOd != string.Empty)
                {
                    if (callaza_a_sOdpisy == "U")
                    {
                        sMesiacePocet = CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;

                        // After a date change the start moves to the applied date when the card
                        // qualifies: SK with zero ZostCenaUct, or CZ with the movement after
                        // DatumDoodpisUct, and in both cases UctPlan 3.
                        if (callaza_a_bZmenaDatumuPohybu && CALLAZA_p_DatumUplatnenia != String.Empty)
                        {
                            if ((CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK" && (CALLAZA_m_ParseDecimal(callaza_i_dtUdajeKarty.Rows[0]["ZostCenaUct"].ToString()) == 0)) || (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" && (CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisUct"].ToString()))))
                            {
                                if (callaza_i_dtUdajeKarty.Rows[0]["UctPlan"].ToString() == "3")
                                {
                                    sCasovyPlanOdpisovOd = CALLAZA_p_DatumUplatnenia;
                                }
                            }
                        }
                    }

                    int iMesiacePocet;
                    try
                    {
                        // A count that cannot be parsed shows message 01 and stops.
                        iMesiacePocet = CALLAZA_m_ParseInt(sMesiacePocet);
                    }
                    catch
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_01"), 1, "", "", "");
                        return;
                    }

                    // U needs at least 1 month, other kinds at least 12.
                    int iMesiacePocetMin = (callaza_a_sOdpisy == "U") ? 1 : 12;

                    if (iMesiacePocet >= iMesiacePocetMin)
                    {
                        string sCasovyPlanOdpisovDo = "";

                        if (callaza_a_sOdpisy == "U")
                        {
                            // The end is computed from the original start before the start itself
                            // is moved by one month through the same helper.
                            sCasovyPlanOdpisovDo = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(sCasovyPlanOdpisovOd, iMesiacePocet, false);
                            sCasovyPlanOdpisovOd = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(sCasovyPlanOdpisovOd, 1, false);

                            CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted = sCasovyPlanOdpisovOd;
                            CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted = sCasovyPlanOdpisovDo;
                        }

                        CALLAZA_m_ModeUpdate();
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", iMesiacePocetMin.ToString());
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_03"), 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetCasovehoPlanu :: " + exc.Message);
            }
        }
        /// <summary>
        /// Recalculates depreciation for the card after a valid date check, no later rows, no later
        /// posted depreciation and the user's confirmation. finally rolls back leftovers, unfreezes
        /// the form and shows message 04 on success; if the user declined nothing more is shown,
        /// and every other path, including a failed check, ends with message 05.
        /// </summary>
        private void CALLAZA_m_PrepocetOdpisov()
        {
            bool blPrebehloUctovanie = false;
            bool blPresunutie = false;
            try
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    string sSql = callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    sSql = sSql.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSql) == "0")
                    {
                        sSql = callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        sSql = sSql.Replace("callaza_parameter4", "");

                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSql) == "0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_03");
                            // Button 1 is the Yes choice; any other answer counts as declined.
                            if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, "&" + CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, "&" + CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                            {
                                CALLAZA_p_SboCompany.StartTransaction();
                                
                                CALLAZA_ResultSP clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                                if (clsResultSP.CALLAZA_p_IsError)
                                {
                                    blPrebehloUctovanie = false;

                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                }
                                else
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                    blPrebehloUctovanie = true;
                                }

                                // The parent reloads only after a commit.
                                if ((CALLAZA_p_ParentFormFDPDM != null) & blPrebehloUctovanie)
                                {
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                }
                            }
                            else
                            {
                                blPresunutie = true;
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetOdpisov :: " + exc.Message);
            }
            finally
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    blPrebehloUctovanie = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }

                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();

                if (blPrebehloUctovanie)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_04"), 1, "", "", "");
                }
                else if (blPresunutie == false)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_05"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
            }
        }

        /// <summary>
        /// Converts between the two amounts with the rate in CALLAZA_EKURZ, rounding to the totals
        /// accuracy. FM divides: 3000 at rate 25 gives 120, and a zero rate gives 0. SM multiplies:
        /// 120 at rate 25 gives 3000, and a zero rate gives 0.
        /// </summary>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena)
        {
            try
            {
                decimal dKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
                Decimal dSuma;
                Decimal dSumaSM;

                switch (callaza_a_sVstupnaCena)
                {
                    case "FM": // zadavanie hodnoty v cudzej mene
                        dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);

                        if (dKurz != 0)
                        {
                            dSumaSM = (dSuma / dKurz);
                            dSumaSM = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dSumaSM, callaza_i_iAccuracy); // kvoli hodnotam ako napr. 3444,849
                        }
                        else
                        {
                            dSumaSM = 0;
                        }

                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = dSumaSM.ToString();
                        break;

                    case "SM": // zadavanie hodnoty v systemovej mene
                        dSumaSM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);

                        dSuma = dSumaSM * dKurz;
                        dSuma = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dSuma, callaza_i_iAccuracy);
                        CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = dSuma.ToString();
                        break;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + exc.Message);
            }
        }
        /// <summary>
        /// Checks that the applied month is after the last posted month for both accounting and tax
        /// depreciation. Both must pass, and their messages are joined with a blank line. A query
        /// returning no row leaves its flag false, so the check fails.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            bool blVyslednyStav = false;

            bool blVyslednyStavDF = false;
            bool blVyslednyStavD = false;

            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            String sErrorMessageUct = "",sErrorMessageDan = "";
            
           
            try
            {
                // The first four characters of CALLAZA_EDPOH2 are the year, the next two the
                // month.
                string sPlatnostOdpisovRok = CALLAZA_p_DatumUplatnenia.Substring(0, 4);
                string sPlatnostOdpisovMesiac = CALLAZA_p_DatumUplatnenia.Substring(4, 2);

                // A leading zero is dropped: 03 becomes 3, while 10 keeps its zero because its
                // last 0 is not at index 0.
                if (sPlatnostOdpisovMesiac.LastIndexOf("0") == 0)
                {
                    sPlatnostOdpisovMesiac = sPlatnostOdpisovMesiac.Replace("0", "");
                }

                string sRokPosledne = "";
                string sMesiacPosledne = "";

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaUctovnychOdpisov);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    sRokPosledne = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
                    sMesiacPosledne = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;

                    // An empty or 0 year or month means nothing has been posted, which passes.
                    if (sMesiacPosledne != "" && sMesiacPosledne != "0" && sRokPosledne != "" && sRokPosledne != "0")
                    {
                        // A strictly later month is required: last posted month 3 of the same year
                        // against applied month 3 fails, month 4 passes, and any earlier posted
                        // year passes whatever the month.
                        if ((sRokPosledne == sPlatnostOdpisovRok && System.Convert.ToInt16(sMesiacPosledne) < System.Convert.ToInt16(sPlatnostOdpisovMesiac)) || (System.Convert.ToInt16(sRokPosledne) < System.Convert.ToInt16(sPlatnostOdpisovRok)))
                        {
                            blVyslednyStavD = true;
                        }
                        else
                        {
                            sErrorMessageUct = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            sErrorMessageUct = sErrorMessageUct.Replace("%par1%", sPlatnostOdpisovMesiac);
                            sErrorMessageUct = sErrorMessageUct.Replace("%par2%", sPlatnostOdpisovRok);
                            sErrorMessageUct = sErrorMessageUct.Replace("%par3%", sMesiacPosledne);
                            sErrorMessageUct = sErrorMessageUct.Replace("%par4%", sRokPosledne);
                        }
                    }
                    else
                    {
                        blVyslednyStavD = true;
                    }
                }

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    sRokPosledne = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
                    sMesiacPosledne = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                    if (sMesiacPosledne != "" && sMesiacPosledne != "0" && sRokPosledne != "" && sRokPosledne != "0")
                    {
                        if ((sRokPosledne == sPlatnostOdpisovRok && System.Convert.ToInt16(sMesiacPosledne) < System.Convert.ToInt16(sPlatnostOdpisovMesiac)) || (System.Convert.ToInt16(sRokPosledne) < System.Convert.ToInt16(sPlatnostOdpisovRok)))
                        {
                            blVyslednyStavDF = true;
                        }
                        else
                        {
                            sErrorMessageDan = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            sErrorMessageDan = sErrorMessageDan.Replace("%par1%", sPlatnostOdpisovMesiac);
                            sErrorMessageDan = sErrorMessageDan.Replace("%par2%", sPlatnostOdpisovRok);
                            sErrorMessageDan = sErrorMessageDan.Replace("%par3%", sMesiacPosledne);
                            sErrorMessageDan = sErrorMessageDan.Replace("%par4%", sRokPosledne);
                        }
                    }
                    else
                    {
                        blVyslednyStavDF = true;
                    }
                }

                if (sErrorMessageUct != "")
                    callaza_a_sErrorMessage =callaza_a_sErrorMessage + sErrorMessageUct;

                if (sErrorMessageDan != "")
                {
                    if (callaza_a_sErrorMessage != "")
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage + "\r\n\r\n";
                    
                    callaza_a_sErrorMessage = callaza_a_sErrorMessage + sErrorMessageDan;
                }
            }
            catch (Exception exc)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + exc.Message;
            }
            finally
            {
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            // Combined after the finally block, so after an exception the flags keep whatever
            // values they had reached.
            if (blVyslednyStavD & blVyslednyStavDF)
            {
                blVyslednyStav = true;
            }

            return blVyslednyStav;
        }
        /// <summary>
        /// Adjusts the row amount after a document was added (P) or removed (V), writes SUMA and
        /// SUMSM, recalculates the card and ends the transaction. Only unposted rows change, and
        /// the new amount must be above zero; otherwise the transaction is rolled back and message
        /// 01 shown. For example, 5000 with a 2000 document removed becomes 3000, while removing
        /// the only 5000 document gives 0 and undoes the removal.
        /// </summary>
        public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
        {
            CALLAZA_DataSupply clsDataSupply = null;
            decimal dSumaSpolu = 0;

            try
            {
                if (!CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_i_sErrMsg))
                {
                    switch (callaza_a_sZmena)
                    {
                        case "P":
                            // P adds the amount of the document in callaza_i_sIDDokladu, found by
                            // the current row id, and then clears the document id whether or not
                            // it was used.
                            if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "" && callaza_i_sIDDokladu != "")
                            {
                                string sSqlSumaDokladu = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", callaza_i_sIDPohyb);
                                sSqlSumaDokladu = sSqlSumaDokladu.Replace("callaza_parameter2", callaza_i_sIDDokladu);
                                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlSumaDokladu);

                                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                                {
                                    dSumaSpolu = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);

                                    if (dSumaSpolu > 0)
                                    {
                                        CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = dSumaSpolu.ToString();
                                        CALLAZA_m_VypocitajCenu("FM");
                                    }
                                }
                            }

                            CALLAZA_p_IDDokladu = "";
                            break;

                        case "V":
                            // V subtracts the amount saved by CALLAZA_m_DeleteDoklad.
                            dSumaSpolu = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) - callaza_i_dZmenaSumyPohybu;

                            if (dSumaSpolu > 0)
                            {
                                CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = dSumaSpolu.ToString();
                                CALLAZA_m_VypocitajCenu("FM");
                            }
                            break;
                    }

                    // ak je suma dokladu < 0, nevykonava sa update
                    if (dSumaSpolu > 0)
                    {
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", dSumaSpolu.ToString());
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", callaza_i_sUserTableName, "U_CALLAZA_SUMSM", CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted).ToString());

                        CALLAZA_RecordResult clsRecordResult = null;
                        int iOpakovanie = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

                        // P writes once. V retries on -2039 like the save and, when the
                        // transaction was closed, opens a new one and reruns the document deletion
                        // first.
                        if (callaza_a_sZmena == "P")
                        {
                            clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);
                        }
                        else
                        {
                            while (iOpakovanie > 0)
                            {
                                if (!CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.StartTransaction();
                                    CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                                }

                                clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);

                                if (clsRecordResult.CALLAZA_p_IsError && clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                {
                                    iOpakovanie--;
                                    System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iOpakovanie) * 2000);
                                }
                                else
                                {
                                    iOpakovanie = 0;
                                }
                            }
                        }

                        CALLAZA_p_AdditiveValues.Clear();

                        if (clsRecordResult.CALLAZA_p_IsError)
                        {
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            }
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu MPOH:: " + clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            // The card is recalculated only after the amount update succeeded.
                            CALLAZA_ResultSP clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                            if (clsResultSP.CALLAZA_p_IsError)
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                }

                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                            else
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                }
                            }
                        }

                        // The form returns to OK mode on every path where the new amount was above
                        // zero.
                        CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RefreshSumaPohybu_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // For a posted row the change is discarded; the finally block then commits the
                    // open transaction, so a deletion started by CALLAZA_m_VymazDoklad is kept.
                    callaza_i_dZmenaSumyPohybu = 0;
                }
            }
            catch (Exception exc)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }

                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + exc.Message);
            }
            finally
            {
                // Any transaction still open here is committed.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }

                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }
        }
        /// <summary>
        /// Returns true only when the movement date is strictly after the given date; an empty
        /// date, or a movement on or before it, returns false.
        /// </summary>
        private bool CALLAZA_m_KontrolaDoodpisovania(string callaza_a_DatumDoodpisovania)
        {
            bool blVysledokKontroly = false;
            try
            {
                // alebo prazdny string, alebo nemal byt nikdy doodpisovany
                if (callaza_a_DatumDoodpisovania == "")
                {
                    blVysledokKontroly = false;
                }
                else if (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(CALLAZA_p_DatumPohybu) > CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(callaza_a_DatumDoodpisovania))
                {
                    blVysledokKontroly = true;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDoodpisovania :: " + exc.Message);
            }

            return blVysledokKontroly;
        }
    }
}
