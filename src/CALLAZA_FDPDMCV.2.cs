/*
 * Drives a form for one movement record of user table CALLAZA_MPOH, opened from a parent form of
 * type CALLAZA_FDPDM or CALLAZA_FDPPM whose identifiers, cost codes and project it reads
 * throughout. On load it either establishes a new record and copies prices from query 8, or loads
 * an existing one, then captures eight baseline price strings that later validation, currency
 * conversion and recalculation compare against or write back. Item events route to save
 * (CALLAZA_m_AktualizujPohyb, with retries and a card recalculation stored procedure in one
 * company transaction), delete, document add and remove, account pickers, and posting or voiding.
 * Posting and voiding open CALLAZA_FDPUCV, and the public CALLAZA_m_SpracujZauctovanie then builds
 * up to two journal entries, flags or deletes the record and refreshes the parent. Most SQL comes
 * from indexed queries in the form's SQL source file, with text placeholders replaced before each
 * run.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Database;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.JournalEntries;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Each overridden event handler does its own work and then calls the base handler; the
    /// item-pressed and validate-before handlers skip the base call once they have cancelled the
    /// event. Most reads from the parent try CALLAZA_p_ParentFormFDPDM first and fall back to
    /// CALLAZA_p_ParentFormFDPPM.
    /// </summary>
    public class CALLAZA_FDPDMCV : CALLAZA_Form
    {
        #region Constants and Variables

        /// <summary>
        /// Add-on instance given to the constructor and assigned as its first statement;
        /// CALLAZA_p_AddOn returns it and CALLAZA_p_Bussiness reaches the business helper through
        /// it, so every query, stored procedure and language lookup depends on it being set.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Set by CALLAZA_m_SettingParentForms when the parent object's runtime type is
        /// CALLAZA_FDPDM. It and the CALLAZA_FDPPM reference below are never both set, because the
        /// switch assigns exactly one of them per matching case and both start null.
        /// </summary>
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        /// <summary>
        /// Parent reference for the CALLAZA_FDPPM case; with this parent the constructor also picks
        /// up its CALLAZA_FVPPMCV form, and CALLAZA_m_LoadForm disables the void and delete buttons
        /// and hides the CALLAZA_HZP checkbox.
        /// </summary>
        private CALLAZA_FDPPM callaza_i_clsFDPPM;
        /// <summary>
        /// Taken from the CALLAZA_FDPPM parent in the constructor, so it can be non-null only with
        /// that parent. When set, CALLAZA_m_LoadForm registers this form on the add-on, and saving
        /// or posting calls its CALLAZA_m_ZobrazenieCiastocnychVyradeni with the movement key
        /// inside a try block whose exceptions are discarded.
        /// </summary>
        private CALLAZA_FVPPMCV callaza_i_clsFVPPMCV;
        /// <summary>
        /// Form created by CALLAZA_m_ZauctujPohyb or CALLAZA_m_StornoPohybu.
        /// CALLAZA_m_SpracujZauctovanie, CALLAZA_m_NastavPriznakZauctovania and
        /// CALLAZA_m_ZauctujJournalEntries read its CALLAZA_p_StrediskoJePPR whenever the
        /// remaining-price entry is posted, so one of those two methods has to run before that
        /// path.
        /// </summary>
        private CALLAZA_FDPUCV callaza_i_clsFDPUCV;

        /// <summary>
        /// Language text looked up with key CALLAZA_FDPDMCV_01; it forms the memo of the first
        /// journal entry and its two lines, placed after the void text and before the CALLAZA_EIC
        /// value, and cut to 50 characters.
        /// </summary>
        private string callaza_i_sMemoJE1;
        /// <summary>
        /// Same role with key CALLAZA_FDPDMCV_02 for the second journal entry, the one that moves
        /// the CALLAZA_ESUMZ amounts between CALLAZA_EPMD1 and CALLAZA_EPDL1.
        /// </summary>
        private string callaza_i_sMemoJE2;

        /// <summary>
        /// Parsed once in the constructor from the RateAccuracy admin setting with Int32.Parse,
        /// which throws FormatException when the setting text is not an integer, so form creation
        /// fails in that case.
        /// </summary>
        private int callaza_i_iRateAccuracy;
        /// <summary>
        /// Decimal places from CALLAZA_p_TotalsAccuracy; CALLAZA_m_VypocitajCenu rounds each
        /// converted amount to it, and both matrices format their currency columns with it.
        /// </summary>
        private int callaza_i_iAccuracy;
        /// <summary>
        /// Copied from the add-on in the constructor and passed to CALLAZA_m_PridajKodMenyColumns
        /// together with the accuracy above each time a matrix is filled.
        /// </summary>
        private bool callaza_i_bDisplayCurrencyontheRight;

        /// <summary>
        /// The four pressed flags record which account button last opened the CALLAZA_FZUO picker.
        /// CALLAZA_m_HandleValueOfAccount sets one of them to true just before creating that form;
        /// inside this class they are never set back to false, so clearing them is left to users of
        /// the public setters.
        /// </summary>
        private bool callaza_i_bPressed_VyradenieUctujMD;
        /// <summary>
        /// Set by the CALLAZA_BDAL button, whose template comes from CALLAZA_EUP2.
        /// </summary>
        private bool callaza_i_bPressed_VyradenieUctujDAL;
        /// <summary>
        /// Set by the CALLAZA_BPMD button, whose template comes from CALLAZA_EUP3.
        /// </summary>
        private bool callaza_i_bPressed_OdpisyUctujMD;
        /// <summary>
        /// Set by the CALLAZA_BPDL button, whose template comes from CALLAZA_EUP4.
        /// </summary>
        private bool callaza_i_bPressed_OdpisyUctujDAL;
        /// <summary>
        /// Set to true by CALLAZA_m_PridajDoklad right before CALLAZA_FZDOK is created and exposed
        /// through CALLAZA_p_PressedPridajDoklad; nothing in this class resets it.
        /// </summary>
        private bool callaza_i_bPressedPridajDoklad;
        /// <summary>
        /// Becomes true in the close before-action and is never reset, so every VALIDATE event
        /// raised after that skips the amount and date checks together with their message boxes.
        /// </summary>
        private bool callaza_i_bFormClose;
        /// <summary>
        /// Set by CALLAZA_m_NastavZauctovanie only when both CALLAZA_EUP1 and CALLAZA_EUP2 hold a
        /// value; it decides whether CALLAZA_m_ZauctujJournalEntries writes the first journal
        /// entry.
        /// </summary>
        private bool callaza_i_bZauctujCelkovuCenu;
        /// <summary>
        /// Same rule for CALLAZA_EUP3 and CALLAZA_EUP4; it gates the second journal entry, the
        /// ratio table load, the split cost-center option and the cost-center rows written after
        /// posting.
        /// </summary>
        private bool callaza_i_bZauctujZostatkovuCenu;
        /// <summary>
        /// Reset to false at the start of CALLAZA_m_DeleteVyradenie and set to true only after its
        /// commit; the void path of CALLAZA_m_SpracujZauctovanie returns this flag as its result.
        /// </summary>
        private bool callaza_i_bVyradenieVymazane;

        /// <summary>
        /// Baselines captured by CALLAZA_m_LoadForm, each stored as decimal.ToString() and parsed
        /// back with CALLAZA_m_ParseDecimal. This acquisition pair is CALLAZA_ECM plus
        /// CALLAZA_ESUMA, and CALLAZA_ECMSM plus CALLAZA_ESUMSM for system currency; the validators
        /// use them as upper limits and a rejected date writes them back into the fields.
        /// </summary>
        private string callaza_i_sCenaMajetku;
        private string callaza_i_sCenaMajetkuSM;
        /// <summary>
        /// Tax variants: CALLAZA_ECMD and CALLAZA_ECMDSM, each plus the movement amount in the
        /// matching currency; CALLAZA_m_PrepocetSumyACeny passes them for data type 2 and
        /// CALLAZA_m_KontrolaHodnoty uses them as a second limit.
        /// </summary>
        private string callaza_i_sCenaMajetkuDanova;
        private string callaza_i_sCenaMajetkuDanovaSM;
        /// <summary>
        /// Remaining-price baselines from CALLAZA_EZCM and CALLAZA_EZCMSM, raised by the movement
        /// amount at load when a partial amount is present; CALLAZA_m_HandleComboCSVM and the
        /// partial-amount validators subtract the entered part from them.
        /// </summary>
        private string callaza_i_sZostatkovaCena;
        private string callaza_i_sZostatkovaCenaSM;
        /// <summary>
        /// Tax remaining baselines, used the same way with the CALLAZA_ESZD and CALLAZA_ESZDSM
        /// fields and the CALLAZA_EZCD and CALLAZA_EZCDSM results.
        /// </summary>
        private string callaza_i_sZostatkovaCenaDanova;
        private string callaza_i_sZostatkovaCenaDanovaSM;

        /// <summary>
        /// Amount of the document being removed, read by CALLAZA_m_DeleteDoklad before its stored
        /// procedure runs and subtracted from CALLAZA_ESUMA by CALLAZA_m_RefreshSumaPohybu("V").
        /// When the amount query returns no row the previous value stays; it is reset to 0 only
        /// when the movement turns out to be posted.
        /// </summary>
        private decimal callaza_i_dZmenaSumyPohybu;
        /// <summary>
        /// Rows from query 32, loaded by CALLAZA_m_SpracujZauctovanie for the split cost-center
        /// case; the code reads columns STR, Koef, CiastkaZC_STR and CiastkaZCSM_STR. Both the
        /// journal entry builder and CALLAZA_m_InsertRozpisUctovaniaNaStrediska iterate it, so it
        /// must be loaded in the same posting call before either runs.
        /// </summary>
        private DataTable callaza_i_dtZostatkovaCenaPomerna;

        /// <summary>
        /// Passed unchanged as the single parameter of the _GetINVCislo stored procedure that
        /// supplies the internal document number.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "I";
        /// <summary>
        /// Internal number for the posting in progress; used as Reference2 on every journal entry
        /// and line and saved as U_CALLAZA_IDOK.
        /// </summary>
        private string callaza_i_sInternyDoklad = "";

        /// <summary>
        /// Table of the movement record; keyed by CALLAZA_p_PrimaryKeyItem in every establish,
        /// update and delete call of this class.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MPOH";
        /// <summary>
        /// Second table updated by CALLAZA_m_AktualizujPohyb, keyed by the first foreign-key item
        /// rather than the primary key.
        /// </summary>
        private string callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
        /// <summary>
        /// Shared message buffer; many methods overwrite it with a language text or pass it as an
        /// out argument, so its value only means something right after the call that filled it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Col3 value of the CALLAZA_MDOK row last clicked; empty until a row is clicked, and while
        /// empty CALLAZA_m_VymazDoklad does nothing. It keeps its value after a delete.
        /// </summary>
        private string callaza_i_sIdentifikatorMDOK = "";
        /// <summary>
        /// Card key, set in CALLAZA_m_LoadForm from the first foreign-key item; the ratio query and
        /// the insert and delete of cost-center rows substitute it.
        /// </summary>
        private string callaza_i_sIDMajetok = "";
        /// <summary>
        /// Movement key, filled from the parent in CALLAZA_m_LoadVyradenie and replaced by the
        /// primary key after a successful save or before a document is added. While it is empty,
        /// CALLAZA_m_RefreshDoklady leaves the matrices untouched.
        /// </summary>
        private string callaza_i_sIDPohyb = "";
        /// <summary>
        /// Copy of CALLAZA_EPPOH. When that field is empty at load, CALLAZA_m_LoadForm sets it to W
        /// if the remaining price is nonzero and to C otherwise, and writes it back. Value W
        /// switches on the recalculation calls and the partial-amount rules of the checks.
        /// </summary>
        private string callaza_i_sPriznakPohybu = "";
        /// <summary>
        /// Set only through the write-only CALLAZA_p_IDDokladu; CALLAZA_m_RefreshSumaPohybu("P")
        /// needs it non-empty to add that document's amount and clears it afterwards.
        /// </summary>
        private string callaza_i_sIDDokladu = "";
        /// <summary>
        /// First value of query 27 for the card; CALLAZA_m_KontrolaHodnoty compares it with "2" to
        /// choose which baselines limit the movement amount.
        /// </summary>
        private string callaza_i_sUctPlan = "";
        /// <summary>
        /// Account of query 31's single row and its formatted form below; both stay empty unless
        /// the query returns exactly one row. CALLAZA_m_HandleUcet uses the pair as the default
        /// credit account.
        /// </summary>
        private string callaza_i_sZaradenieMD = "";
        private string callaza_i_sZaradenieMDFormat = "";
        /// <summary>
        /// Template of the account button last pressed; CALLAZA_m_HandleValueOfAccount opens the
        /// picker only when it is not empty, and CALLAZA_p_ValueOfAccount exposes it to that
        /// picker.
        /// </summary>
        private string callaza_i_sValueOfAccount = "";

        /// <summary>
        /// Column rows handed by reference to CALLAZA_m_PridajKodMenyColumns and
        /// CALLAZA_m_NastavViditelnostStlpcov, which can therefore rewrite it. Each row names a
        /// matrix, two of its columns, the letter S and an empty string; CALLAZA_MDOK has two rows
        /// and CALLAZA_MDOKP one.
        /// </summary>
        private string[,] callaza_i_aCols = {{"CALLAZA_MDOK", "Col92", "Col93", "S", ""},
                                       {"CALLAZA_MDOK", "Col102", "Col103", "S", ""},
                                       {"CALLAZA_MDOKP", "Col192", "Col193", "S", ""}};

        /// <summary>
        /// Query texts loaded by index in CALLAZA_m_SettingFormSelects. Each holds placeholders
        /// such as callaza_parameter1 that callers replace with string Replace before running it,
        /// and all stay empty when there is no parent object.
        /// </summary>
        private string callaza_i_sDM_SelectVyradenie = "";
        private string callaza_i_sDM_SelectKontrolaVyradenia = "";
        private string callaza_i_sDM_SelectStatusVyradenie = "";
        private string callaza_i_sDM_SelectDoklady = "";
        private string callaza_i_sDM_SelectPolozky = "";
        private string callaza_i_sDM_SelectCenyMajetku = "";
        private string callaza_i_sDM_SelectSumaDokladu = "";
        private string callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = "";
        /// <summary>
        /// Query 28; CALLAZA_m_StornoPohybu requires its first value to be "0" before a void is
        /// offered.
        /// </summary>
        private string callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
        /// <summary>
        /// Query 29, filled with the movement key and the application date; it too must return "0"
        /// for a void.
        /// </summary>
        private string callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
        /// <summary>
        /// Query 26, the per-account part of the UNION built by CALLAZA_m_NastavenieUctov; its
        /// separator placeholder is replaced in the field itself on first use.
        /// </summary>
        private string callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
        /// <summary>
        /// Query 27; CALLAZA_m_LoadForm replaces its placeholder in the field itself, so later runs
        /// keep the first card key.
        /// </summary>
        private string callaza_i_sDM_SelectUdajeOMajetku = "";
        /// <summary>
        /// Query 30; CALLAZA_m_HandleComboCSVM disables posting when its first value is "0".
        /// </summary>
        private string callaza_i_sSelectKontrolaTU = "";
        /// <summary>
        /// Query 31; like query 27 its placeholder is replaced in the field itself during load.
        /// </summary>
        private string callaza_i_sSelectZaradenieUcty = "";
        /// <summary>
        /// Query 32 with placeholders callaza_IdPohybu, callaza_parameter and
        /// callaza_DatumUctovania.
        /// </summary>
        private string callaza_i_sSelectZostatkovaCenaPomerna = "";
        /// <summary>
        /// Command header 33 and per-row fragment 34 are joined by
        /// CALLAZA_m_InsertRozpisUctovaniaNaStrediska into one batch; command 35 deletes those rows
        /// again on void.
        /// </summary>
        private string callaza_i_sInsertRozpisUctovaniaNaStrediska01 = "";
        private string callaza_i_sInsertRozpisUctovaniaNaStrediska02 = "";
        private string callaza_i_sDeleteRozpisUctovaniaNaStrediska = "";

        /// <summary>
        /// Template queries 11 to 20, one per code handled by CALLAZA_m_VyplnSablonuPredkontacie;
        /// each returns one row whose column names are item UIDs of this form.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaPredaj = "";
        private string callaza_i_sDM_SelectPredkontaciaLikvidacia = "";
        private string callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = "";
        private string callaza_i_sDM_SelectPredkontaciaDarovanie = "";
        private string callaza_i_sDM_SelectPredkontaciaVecnyVklad = "";
        private string callaza_i_sDM_SelectPredkontaciaMankoSkody = "";
        private string callaza_i_sDM_SelectPredkontaciaSkody = "";
        private string callaza_i_sDM_SelectPredkontaciaDelimRestitucie = "";
        private string callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = "";
        private string callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = "";

        /// <summary>
        /// Loaded from a separate SQL file named CALLAZA_FZUO in the add-on's SQL directory;
        /// CALLAZA_m_HandleUcet runs it with a template account and reads column S_Col01 from a
        /// single-row result.
        /// </summary>
        private string callaza_i_sDM_SelectUctovnaOsnova = "";

        #endregion

        #region Constructor

        /// <summary>
        /// The order is fixed: the parent must be resolved before CALLAZA_FVPPMCV can be taken from
        /// a CALLAZA_FDPPM parent, and CALLAZA_m_SettingFormSelects checks the parent object before
        /// loading any query.
        /// </summary>
        public CALLAZA_FDPDMCV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
           : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Both memo texts are fetched with the form name passed to the constructor, before any
            // other setup.
            callaza_i_sMemoJE1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMCV_01");
            callaza_i_sMemoJE2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMCV_02");

            CALLAZA_m_SettingParentForms();
            // Only a CALLAZA_FDPPM parent supplies the CALLAZA_FVPPMCV form; with a CALLAZA_FDPDM
            // parent it stays null.
            if (callaza_i_clsFDPPM != null)
            {
                callaza_i_clsFVPPMCV = callaza_i_clsFDPPM.CALLAZA_p_FormFVPPMCV;
            }
            CALLAZA_m_SettingFormSelects();

            string callaza_l_sAcc = "";
            // The admin value arrives as text through the ref argument and is parsed on the next
            // line.
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_l_sAcc);
            callaza_i_iRateAccuracy = Int32.Parse(callaza_l_sAcc);

            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Casts the parent object by its full type name; any other type, or a null parent, leaves
        /// both references null, and then the parent-dependent branches in this class do nothing.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads indexes 2 to 5, 8, 11 to 22 and 25 to 35 from the form's SQL source and index 1
        /// from the CALLAZA_FZUO file. Without a parent object none are loaded and every query
        /// field stays empty.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                callaza_i_sDM_SelectVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                callaza_i_sDM_SelectStatusVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                callaza_i_sDM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                callaza_i_sDM_SelectCenyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                callaza_i_sDM_SelectSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);
                callaza_i_sDM_SelectPredkontaciaPredaj = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                callaza_i_sDM_SelectPredkontaciaLikvidacia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                callaza_i_sDM_SelectPredkontaciaDarovanie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                callaza_i_sDM_SelectPredkontaciaVecnyVklad = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                callaza_i_sDM_SelectPredkontaciaMankoSkody = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                callaza_i_sDM_SelectPredkontaciaSkody = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                callaza_i_sDM_SelectPredkontaciaDelimRestitucie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                callaza_i_sDM_SelectKontrolaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
                callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
                callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 28);
                callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 29);
                callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
                callaza_i_sDM_SelectUdajeOMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 27);
                callaza_i_sSelectKontrolaTU = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 30);
                callaza_i_sSelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 31);
                callaza_i_sSelectZostatkovaCenaPomerna = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 32);
                callaza_i_sInsertRozpisUctovaniaNaStrediska01 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 33);
                callaza_i_sInsertRozpisUctovaniaNaStrediska02 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 34);
                callaza_i_sDeleteRozpisUctovaniaNaStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 35);

                // The path is the add-on SQL directory, the name CALLAZA_FZUO and the add-on SQL
                // extension joined without separators, so the directory path must already end with
                // its separator.
                callaza_i_sDM_SelectUctovnaOsnova = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + @"CALLAZA_FZUO" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
            }
        }

        #endregion

        #region Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        /// <summary>
        /// Read through the add-on on every access rather than cached.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        /// <summary>
        /// Null unless the parent is a CALLAZA_FDPDM.
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }
        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get { return callaza_i_clsFDPPM; }
        }
        /// <summary>
        /// The four pressed-button properties expose the flags raised before the CALLAZA_FZUO
        /// picker opens.
        /// </summary>
        public bool CALLAZA_p_PressedVyradenieUctujMD
        {
            set { callaza_i_bPressed_VyradenieUctujMD = value; }
            get { return callaza_i_bPressed_VyradenieUctujMD; }
        }
        public bool CALLAZA_p_PressedVyradenieUctujDAL
        {
            set { callaza_i_bPressed_VyradenieUctujDAL = value; }
            get { return callaza_i_bPressed_VyradenieUctujDAL; }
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
        /// <summary>
        /// Readable and writable by the picker; CALLAZA_m_HandleUctovnictvo overwrites it on each
        /// account button press.
        /// </summary>
        public string CALLAZA_p_ValueOfAccount
        {
            set { callaza_i_sValueOfAccount = value; }
            get { return callaza_i_sValueOfAccount; }
        }
        public bool CALLAZA_p_PressedPridajDoklad
        {
            set { callaza_i_bPressedPridajDoklad = value; }
            get { return callaza_i_bPressedPridajDoklad; }
        }
        /// <summary>
        /// Writable from outside, but CALLAZA_m_LoadForm overwrites the field from the first
        /// foreign-key item during load.
        /// </summary>
        public string CALLAZA_p_IDMajetok
        {
            set { callaza_i_sIDMajetok = value; }
            get { return callaza_i_sIDMajetok; }
        }
        /// <summary>
        /// Read by the click handler, the document refresh and several queries;
        /// CALLAZA_m_LoadVyradenie sets it from the parent.
        /// </summary>
        public string CALLAZA_p_IDPohyb
        {
            set { callaza_i_sIDPohyb = value; }
            get { return callaza_i_sIDPohyb; }
        }
        /// <summary>
        /// Write-only; the value is consumed and then cleared by CALLAZA_m_RefreshSumaPohybu("P").
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set { callaza_i_sIDDokladu = value; }
        }
        public string CALLAZA_p_MemoJE1
        {
            get { return callaza_i_sMemoJE1; }
        }
        public string CALLAZA_p_MemoJE2
        {
            get { return callaza_i_sMemoJE2; }
        }

        /// <summary>
        /// Passed to the business helper's recalculation in CALLAZA_m_PrepocetSumyACeny; the
        /// application-date calls read the raw CALLAZA_HPUO value instead.
        /// </summary>
        public string CALLAZA_p_Uplatni
        {
            // Any value of CALLAZA_HPUO other than "Y" is treated as "N".
            get { return (CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value == "Y") ? "Y" : "N"; }
        }
        /// <summary>
        /// Converted value of CALLAZA_EDVM; every date check, the application date and the ratio
        /// query take it as text.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get { return CALLAZA_p_Items.Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted; }
        }
        /// <summary>
        /// The getter compares the converted value with "Y"; the setter writes Y or N, which
        /// CALLAZA_m_HandleComboCSVM uses to untick the checkbox for code Y.
        /// </summary>
        public bool CALLAZA_p_HZP
        {
            set { CALLAZA_p_Items.Item("CALLAZA_HZP").CALLAZA_p_ValueConverted = (value) ? "Y" : "N"; }
            get { return (CALLAZA_p_Items.Item("CALLAZA_HZP").CALLAZA_p_ValueConverted == "Y") ? true : false; }
        }

        #endregion

        #region Public Procedures and Functions

        #region Form

        /// <summary>
        /// The form's own data is loaded before the base load event runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// A record created by CALLAZA_m_RecordEstablish and still reported as only established is
        /// deleted from CALLAZA_MPOH on close, before the base handler runs.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Item presses

        /// <summary>
        /// Dispatches button presses. Any exception cancels the event and is shown in a message
        /// box; the base handler runs only while the event is still allowed to bubble.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    #region Default handling of button
                    case "1":
                        // Pressing OK in update mode saves through CALLAZA_m_AktualizujPohyb. A
                        // failed save cancels the event so the form stays in update mode.
                        if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        {
                            if (CALLAZA_m_AktualizujPohyb() == false)
                            {
                                BubbleEvent = false;
                            }
                        }
                        break;
                    #endregion
                    #region Delete movement
                    // Deleting is allowed only in OK mode, so unsaved edits block it with message
                    // _01 of this handler.
                    case "CALLAZA_BVP":
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_VymazPohyb();
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    #endregion
                    #region  Add invoice
                    // The document form opens only for a movement that has a status; see
                    // CALLAZA_m_PridajDoklad.
                    case "CALLAZA_BPD":
                        CALLAZA_m_PridajDoklad();
                        break;
                    #endregion
                    #region  Erase invoice
                    // Removes the document last selected in CALLAZA_MDOK, if any.
                    case "CALLAZA_BVD":
                        CALLAZA_m_VymazDoklad();
                        break;
                    #endregion
                    #region Accounting
                    // The four account buttons open the picker and then switch the form to update
                    // mode, so that the OK button goes through CALLAZA_m_AktualizujPohyb.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                    case "CALLAZA_BPMD":
                    case "CALLAZA_BPDL":
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;
                    #endregion
                    #region Post movement
                    // Posting also requires OK mode; otherwise message CALLAZA_m_Oznam_01 is
                    // shown.
                    case "CALLAZA_BZP":
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;
                    #endregion
                    // Toggling CALLAZA_HPUO marks it changed and, when the date check passes and
                    // the flag is W, reruns both recalculation types for local currency; system
                    // currency is recalculated only when its acquisition baseline is not 0. A
                    // failed date check here shows nothing and changes nothing.
                    case "CALLAZA_HPUO":
                        CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                        if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_i_sErrMsg, 2, CALLAZA_p_DatumPohybu))
                        {
                            if (callaza_i_sPriznakPohybu == "W")
                            {
                                CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                CALLAZA_m_PrepocetSumyACeny("FM", "2");
                                if (CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuSM) != 0)
                                {
                                    CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                    CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                }
                            }
                        }
                        break;
                    #region Void Entry
                    // All void preconditions are checked in CALLAZA_m_StornoPohybu.
                    case "CALLAZA_BSP":
                        CALLAZA_m_StornoPohybu();
                        break;
                    #endregion
                    #region Partial
                    // Marks the checkbox changed so the next save includes it, then enables or
                    // restores the partial fields.
                    case "CALLAZA_HZP":
                        CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                        CALLAZA_m_HandleHZP();
                        break;
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                BubbleEvent = false;
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                if (BubbleEvent)
                {
                    base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
        }

        #endregion

        #region Click

        /// <summary>
        /// A click on a data row of CALLAZA_MDOK (row above 0) reloads CALLAZA_MDOKP with that
        /// document's items; clicks elsewhere only reach the base handler.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MDOK" && pVal.Row > 0)
            {
                CALLAZA_Matrix callaza_l_mtxMDOKP = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");
                // The detail matrix is cleared, then the form is frozen while it is refilled.
                callaza_l_mtxMDOKP.CALLAZA_m_Clear();
                CALLAZA_p_SboForm.Freeze(true);
               
                // Remembers the clicked document for CALLAZA_m_VymazDoklad.
                callaza_i_sIdentifikatorMDOK = this.CALLAZA_p_Matrixes.Item("CALLAZA_MDOK").CALLAZA_m_GetCellValue("Col3", pVal.Row);
                // The identifier goes through CALLAZA_m_ParseInt and back to text before
                // substitution; the movement key fills callaza_parameter2.
                string callaza_l_sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK).ToString());
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);
                callaza_l_mtxMDOKP.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                // The currency code columns of CALLAZA_MDOKP are added after the fill, using the
                // totals accuracy and the currency side setting.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                callaza_l_mtxMDOKP.CALLAZA_m_SelectionModeAuto();
                callaza_l_mtxMDOKP.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region FORM_CLOSE

        /// <summary>
        /// Marks the close before the base handler runs; the validate handler reads this flag.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            callaza_i_bFormClose = true;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region  VALIDATE

        /// <summary>
        /// Validates amount and date fields before the value is accepted. Each check runs only for
        /// a changed item and only while the form is not closing; a rejected value cancels the
        /// event and the base handler is skipped.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (callaza_i_bFormClose == false)
            {
                string callaza_l_sErrorMessage = "";

                switch (pVal.ItemUID)
                {
                    #region CALLAZA_ESUMA, CALLAZA_ESUMSM:
                    case "CALLAZA_ESUMA":
                    case "CALLAZA_ESUMSM":
                        if (pVal.ItemChanged)
                        {
                            // Mode 2 of the date check is used for field edits; save, delete and
                            // void use mode 1.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_l_sErrorMessage, 2, CALLAZA_p_DatumPohybu))
                            {
                                // The entered amount must pass CALLAZA_m_KontrolaHodnoty with
                                // nothing added; its failure message is shown there.
                                if (CALLAZA_m_KontrolaHodnoty(pVal.ItemUID, 0))
                                {
                                    if (callaza_i_sPriznakPohybu == "W")
                                    {
                                        // With flag W the entered amount is first converted into
                                        // the other currency field, then remaining and tax prices
                                        // are recalculated from it.
                                        if (pVal.ItemUID== "CALLAZA_ESUMA")
                                        {
                                            CALLAZA_m_VypocitajCenu("FM", "");
                                        }
                                        else
                                        {
                                            CALLAZA_m_VypocitajCenu("SM", "");
                                        }

                                        CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                        CALLAZA_m_PrepocetSumyACeny("FM", "2");
                                        if (CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuSM) != 0)
                                        {
                                            CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                            CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                        }
                                    }
                                }
                                else
                                {
                                    BubbleEvent = false;
                                }
                            }
                            else
                            {
                                // On a failed date check both movement amounts are reset to 0, not
                                // only the edited one.
                                CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted = "0";
                                BubbleEvent = false;
                            }
                        }
                        break;
                    #endregion
                    #region CALLAZA_ESUMZ, CALLAZA_ESZD, CALLAZA_ESUMZS, CALLAZA_ESZDSM:
                    // Edits of the four partial amounts recompute the matching remaining field
                    // from its baseline and convert the edited amount into the other currency.
                    case "CALLAZA_ESUMZ":
                    case "CALLAZA_ESZD":
                    case "CALLAZA_ESUMZS":
                    case "CALLAZA_ESZDSM":
                        if (pVal.ItemChanged)
                        {
                            if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_l_sErrorMessage, 2, CALLAZA_p_DatumPohybu))
                            {
                                if (CALLAZA_m_KontrolaHodnoty(pVal.ItemUID, 0))
                                {
                                    decimal callaza_l_dSuma = 0;
                                    switch (pVal.ItemUID)
                                    {
                                        case "CALLAZA_ESUMZ":
                                            // The new remaining price is the stored remaining
                                            // price minus the part entered for disposal. For
                                            // example, 800 - 300 = 500 is shown in CALLAZA_EZCM.
                                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCena) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted);
                                            CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                            CALLAZA_m_VypocitajCenu("FMZ", "U");
                                            break;
                                        // Tax variant: CALLAZA_EZCD becomes the tax remaining
                                        // baseline minus CALLAZA_ESZD.
                                        case "CALLAZA_ESZD":
                                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaDanova) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted);
                                            CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                            CALLAZA_m_VypocitajCenu("FMZ", "D");
                                            break;
                                        // System-currency variant; here the conversion goes from
                                        // system to local currency.
                                        case "CALLAZA_ESUMZS":
                                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaSM) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted);
                                            CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                            CALLAZA_m_VypocitajCenu("SMZ", "U");
                                            break;
                                        case "CALLAZA_ESZDSM":
                                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaDanovaSM) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted);
                                            CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                            CALLAZA_m_VypocitajCenu("SMZ", "D");
                                            break;
                                    }

                                    // After any accepted partial-amount change the template is
                                    // refilled with the price-change flag set, the account display
                                    // fields are cleared and the default accounts reloaded, so
                                    // accounts picked earlier do not survive.
                                    CALLAZA_m_VyplnSablonuPredkontacie(CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value, true);
                                    CALLAZA_m_VymazPredkontacie();
                                    CALLAZA_m_HandleUcet();
                                }
                                else
                                {
                                    BubbleEvent = false;
                                }
                            }
                            else
                            {
                                CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                // Only the edited field is reset to 0 on a failed date check.
                                CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueConverted = "0";
                                BubbleEvent = false;
                            }
                        }
                        break;
                    #endregion
                    #region CALLAZA_EDVM:
                    // A changed movement date reruns the recalculation under flag W. A rejected
                    // date writes all eight price fields back from the baselines and zeroes all
                    // six movement and partial amounts, but the event is not cancelled.
                    case "CALLAZA_EDVM":
                        if (pVal.ItemChanged)
                        {
                            if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_l_sErrorMessage, 2, CALLAZA_p_DatumPohybu))
                            {
                                if (callaza_i_sPriznakPohybu == "W")
                                {
                                    CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                    CALLAZA_m_PrepocetSumyACeny("FM", "2");
                                    if (CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuSM) != 0)
                                    {
                                        CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                        CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                    }
                                }
                            }
                            else
                            {
                                CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetku;
                                CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCena;
                                CALLAZA_p_Items.Item("CALLAZA_ECMD").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetkuDanova;
                                CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCenaDanova;
                                CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetkuSM;
                                CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCenaSM;
                                CALLAZA_p_Items.Item("CALLAZA_ECMDSM").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetkuDanovaSM;
                                CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCenaDanovaSM;

                                CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted = "0";
                            }
                        }
                        break;
                    #endregion
                }
            }
            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Runs after the value is accepted and converts the edited amount into its counterpart in
        /// the other currency again, this time for every changed value whatever the flag.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("FM", "");
                    }
                    break;
                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("SM", "");
                    }
                    break;
                case "CALLAZA_ESUMZ":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("FMZ", "U");
                    }
                    break;
                case "CALLAZA_ESZD":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("FMZ", "D");
                    }
                    break;
                case "CALLAZA_ESUMZS":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("SMZ", "U");
                    }
                    break;
                case "CALLAZA_ESZDSM":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("SMZ", "D");
                    }
                    break;
            }
            // Every validated item is marked as changed, so the update passes it to
            // CALLAZA_m_RecordUpdate.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region COMBO_SELECT

        /// <summary>
        /// A changed CALLAZA_CSVM reapplies the template and partial-amount rules; every combo
        /// select is then marked changed for the next save.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //Has the value of the CALLAZA_CSVM item changed
            if (pVal.ItemUID == "CALLAZA_CSVM" && (bool)pVal.ItemChanged)
            {
                CALLAZA_m_HandleComboCSVM(false);
            }
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #endregion

        #region Private Procedures and Functions

        /// <summary>
        /// Loads or creates the movement, then derives the shared state the other handlers depend
        /// on: the default account pair, the plan value from query 27, the eight price baselines
        /// and the W or C flag. It ends by showing or hiding the system-currency controls and
        /// forcing OK mode. Any exception is rethrown with the method name prefixed.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar switches are passed false.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                //Is the parent form the FDPDM or the FDPPM
                bool callaza_l_bPridajPohybCiastocneVyradenie = false;
                // The parent's CALLAZA_p_PridajPohybCiastocneVyradenie chooses between creating a
                // new record and loading an existing one.
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_bPridajPohybCiastocneVyradenie = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajPohybCiastocneVyradenie;
                }
                else
                {
                    if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_bPridajPohybCiastocneVyradenie = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_PridajPohybCiastocneVyradenie;
                        // With a CALLAZA_FDPPM parent, void and delete are not offered and the
                        // partial checkbox is hidden.
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BSP", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BVP", false);
                        CALLAZA_p_Items.Item("CALLAZA_HZP").CALLAZA_p_SboItem.Visible = false;
                    }
                }
                // New-record path: the parent's request flag is reset once the record is
                // established, so a later opening from the same parent takes the load path.
                if (callaza_l_bPridajPohybCiastocneVyradenie)
                {
                    CALLAZA_m_LoadAktivaciaVyradenie();
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajPohybCiastocneVyradenie = false;
                    }
                    else
                    {
                        CALLAZA_p_ParentFormFDPPM.CALLAZA_p_PridajPohybCiastocneVyradenie = false;
                    }
                    CALLAZA_m_SetItemsEnableZauctovane();
                }
                else
                {
                    CALLAZA_m_LoadVyradenie();
                    CALLAZA_m_SetItemsEnableZauctovane();
                    // An existing movement cannot change the CALLAZA_HPUO choice.
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                }

                //Loading the accounts of the asset classification
                callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value;
                // The card key is substituted into the field itself, so the placeholder is gone
                // after this first load.
                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                DataTable callaza_l_dtZaradenieUctyMD = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);
                // Any result other than exactly one row leaves both default account fields empty.
                if (callaza_l_dtZaradenieUctyMD.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = callaza_l_dtZaradenieUctyMD.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = callaza_l_dtZaradenieUctyMD.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                }

                //Load the default credit account only when a new partial disposal is added
                if (callaza_l_bPridajPohybCiastocneVyradenie)
                {
                    CALLAZA_m_HandleUcet();
                }

                callaza_i_sDM_SelectUdajeOMajetku = callaza_i_sDM_SelectUdajeOMajetku.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                // The first value of query 27 becomes the plan value used by
                // CALLAZA_m_KontrolaHodnoty.
                callaza_i_sUctPlan = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectUdajeOMajetku);

                decimal callaza_l_dSuma;
                // The acquisition baseline adds the movement amount back to the shown price:
                // CALLAZA_ESUMA 200 with CALLAZA_ECM 1000 gives 1200. The system-currency baseline
                // uses CALLAZA_ESUMSM with CALLAZA_ECMSM.
                callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted);
                callaza_i_sCenaMajetku = callaza_l_dSuma.ToString();
                callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_ValueConverted);
                callaza_i_sCenaMajetkuSM = callaza_l_dSuma.ToString();
                // The tax acquisition price is rebuilt from the same disposal amount
                // CALLAZA_ESUMA, added to the tax price.
                decimal callaza_l_dSuma2 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ECMD").CALLAZA_p_ValueConverted);
                callaza_i_sCenaMajetkuDanova = callaza_l_dSuma2.ToString();
                // System-currency tax baseline from CALLAZA_ESUMSM and CALLAZA_ECMDSM.
                callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ECMDSM").CALLAZA_p_ValueConverted);
                callaza_i_sCenaMajetkuDanovaSM = callaza_l_dSuma.ToString();

                // The four remaining-price locals start at 0, take the field values below and are
                // raised only on the next branch.
                decimal callaza_l_dZC = CALLAZA_m_ParseDecimal("0");
                decimal callaza_l_dZD = CALLAZA_m_ParseDecimal("0");
                decimal callaza_l_dZC_SM = CALLAZA_m_ParseDecimal("0");
                decimal callaza_l_dZD_SM = CALLAZA_m_ParseDecimal("0");

                // The flag is read from CALLAZA_EPPOH before it may be defaulted below.
                callaza_i_sPriznakPohybu = CALLAZA_p_Items.Item("CALLAZA_EPPOH").CALLAZA_p_Value;
                callaza_l_dZC = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted);
                callaza_l_dZD = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted);
                callaza_l_dZC_SM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted);
                callaza_l_dZD_SM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted);

                // Entered when CALLAZA_EZCM is nonzero or the flag is already W.
                if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted) != 0 || callaza_i_sPriznakPohybu == "W")
                {
                    // A nonzero partial amount adds the movement amount, not the partial amount,
                    // to the book remaining baselines: CALLAZA_EZCM 500, CALLAZA_ESUMZ 300 and
                    // CALLAZA_ESUMA 400 give 900.
                    if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted) != 0)
                    {
                        callaza_l_dZC = callaza_l_dZC + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
                        callaza_l_dZC_SM = callaza_l_dZC_SM + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);
                    }
                    // The tax remaining baselines are raised the same way when CALLAZA_ESZD is
                    // nonzero.
                    if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted) != 0)
                    {
                        callaza_l_dZD = callaza_l_dZD + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
                        callaza_l_dZD_SM = callaza_l_dZD_SM + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);
                    }
                    // An empty flag becomes W on this branch and C on the next, and is written
                    // back to CALLAZA_EPPOH.
                    if (callaza_i_sPriznakPohybu == "")
                    {
                        callaza_i_sPriznakPohybu = "W";
                        CALLAZA_p_Items.Item("CALLAZA_EPPOH").CALLAZA_p_Value = callaza_i_sPriznakPohybu;
                    }
                }
                else if (callaza_i_sPriznakPohybu == "")
                {
                    callaza_i_sPriznakPohybu = "C";
                    CALLAZA_p_Items.Item("CALLAZA_EPPOH").CALLAZA_p_Value = callaza_i_sPriznakPohybu;
                }

                // Baselines are stored only after the optional raises above.
                callaza_i_sZostatkovaCena = callaza_l_dZC.ToString();
                callaza_i_sZostatkovaCenaDanova = callaza_l_dZD.ToString();
                callaza_i_sZostatkovaCenaSM = callaza_l_dZC_SM.ToString();
                callaza_i_sZostatkovaCenaDanovaSM = callaza_l_dZD_SM.ToString();

                // System-currency fields and matrix columns are shown only when local and system
                // currency differ and the add-on enables system-currency records; the currency
                // code items next to them get the system currency.
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency
                   && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    CALLAZA_p_Items.Item("CALLAZA_LCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_ECMDSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNCMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNCMS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                    CALLAZA_p_Items.Item("CALLAZA_LZCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNZCS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNZCS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                    CALLAZA_p_Items.Item("CALLAZA_LSUMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                    CALLAZA_p_Items.Item("CALLAZA_LSUMZS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNSZS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNSZS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                    CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;
                    // Columns listed in callaza_i_aCols are shown here with the argument 80 and
                    // hidden in the other branch with false and 0.
                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                }
                // OK mode is set after all the programmatic field writes above.
                CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                // The form registers itself with the add-on only when the parent supplied the
                // CALLAZA_FVPPMCV form.
                if (callaza_i_clsFVPPMCV != null)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV = this;
                }
            }
            catch (System.Exception ex)
            {
                // The method name is prefixed to the message so the caller's message box shows
                // where the load failed.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a new movement for the current card: copies the parent's card identifier and
        /// CALLAZA_EIC, establishes a CALLAZA_MPOH record with U_CALLAZA_VSG set to the add-on
        /// version, stores its key and fills the price fields from the first row of query 8. An
        /// establish error is only shown, leaving the key and prices unset.
        /// </summary>
        private void CALLAZA_m_LoadAktivaciaVyradenie()
        {
            string callaza_l_sSelect;
            CALLAZA_DataSupply callaza_l_DSCenyMajetku = null;

            try
            {
                //Preberanie Majetku z Evidencen DM
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                    CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                }
                else
                {
                    if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
                        CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                    }
                }

                string callaza_l_sPrimaryKeyItemValue = "";
                // The additive value is added just before establishing and cleared right after,
                // because the same collection feeds the later record updates.
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("VSG", callaza_i_sUserTableName, "U_CALLAZA_VSG", CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);
                CALLAZA_RecordResult callaza_l_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName,
                                                                                                   out callaza_l_sPrimaryKeyItemValue,
                                                                                                   null,
                                                                                                   CALLAZA_p_AdditiveValues);
                CALLAZA_p_AdditiveValues.Clear();
                if (callaza_l_oRecordResult.CALLAZA_p_IsError == false)
                {
                    CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sPrimaryKeyItemValue;
                    // Query 8 takes the card key; its column names match the item UIDs they fill.
                    callaza_l_sSelect = callaza_i_sDM_SelectCenyMajetku.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    callaza_l_DSCenyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                    if (callaza_l_DSCenyMajetku.CALLAZA_p_Rows.Count > 0)
                    {
                        //Preberanie hodnot Ceny v m.m. a Ceny Danovej 
                        CALLAZA_Row callaza_l_oRow = callaza_l_DSCenyMajetku.CALLAZA_p_Rows[0];
                        // Prices go through CALLAZA_p_ValueConverted and currency codes through
                        // CALLAZA_p_Value; the four local-currency code items get the add-on local
                        // currency.
                        CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_ECM"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_EZCM"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_ECMD").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_ECMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_EZCD"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EMNCM").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_ECMSM"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EMNZC").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_EZCMSM"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_ECMDSM").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_ECMDSM"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_EZCDSM"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted = callaza_l_oRow.CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EMNS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSZ").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_l_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadAktivaciaVyradenie :: " + ex.Message);
            }
            finally
            {
                // Disposed in finally, so an exception from the item writes still releases the
                // data supply.
                if (callaza_l_DSCenyMajetku != null)
                {
                    callaza_l_DSCenyMajetku.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads an existing movement: takes the movement key from the parent, fills items from
        /// query 2 with that key and the card key, applies the template in load mode and fills the
        /// document matrix.
        /// </summary>
        private void CALLAZA_m_LoadVyradenie()
        {
            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
            }
            else
            {
                if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb;
                }
            }
            string callaza_l_sSelect = callaza_i_sDM_SelectVyradenie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);

            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
            }
            else
            {
                if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
                }
            }
            CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);

            // Load mode of CALLAZA_m_HandleComboCSVM does not clear the account fields or reset
            // the partial amounts that were just loaded.
            CALLAZA_m_HandleComboCSVM(true);
            CALLAZA_m_RefreshDoklady();
        }

        /// <summary>
        /// Runs the _GetINVCislo procedure with the given flag and returns column index 2 of the
        /// first result row. An error or an empty result shows the procedure's error text and
        /// returns an empty string, which then becomes the journal reference.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sINVCislo = "";

            try
            {
                CALLAZA_StoredProc callaza_l_oSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                System.Collections.ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_sDM_Flag);
                CALLAZA_ResultSP callaza_l_rsp = callaza_l_oSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_alParameters);
                if (callaza_l_rsp.CALLAZA_p_IsError == false && callaza_l_rsp.CALLAZA_p_IsResultTableNullRows == false)
                {
                    callaza_l_sINVCislo = callaza_l_rsp.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message);
            }
            return callaza_l_sINVCislo;
        }

        /// <summary>
        /// Deletes the movement through _DeleteVyradenieDM and recalculates the card in one company
        /// transaction. An already open transaction is reused and ended here, committed or rolled
        /// back, so a caller's earlier work in that transaction shares the outcome.
        /// </summary>
        private void CALLAZA_m_DeleteVyradenie(int callaza_a_iPohybID, int callaza_a_iMajetokID)
        {
            try
            {
                callaza_i_bVyradenieVymazane = false;
                CALLAZA_StoredProc callaza_l_oSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                System.Collections.ArrayList callaza_l_alParameters = new System.Collections.ArrayList();
                callaza_l_alParameters.Add(callaza_a_iPohybID);
                callaza_l_alParameters.Add(callaza_a_iMajetokID);

                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                }
                // Parameters go in the order movement key, card key.
                CALLAZA_ResultSP callaza_l_rsp = callaza_l_oSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteVyradenieDM", callaza_l_alParameters);
                // On a procedure error only a message is shown here; the finally block rolls the
                // open transaction back.
                if (callaza_l_rsp.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    // The card recalculation runs with Y and must succeed for the delete to be
                    // committed.
                    callaza_l_rsp = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                    if (callaza_l_rsp.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        callaza_i_bVyradenieVymazane = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteVyradenie :: " + ex.Message);
            }
            finally
            {
                // Rolls back whatever is still open, including the error case above that did not
                // end the transaction itself.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// Runs _StornoKartaMajetku with the card key, the text "2", the movement key and the
        /// current user signature, and returns true only when the procedure reports no error.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool callaza_l_bReturnValue = false;

            try
            {
                System.Collections.ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add("2");
                callaza_l_alParameters.Add(callaza_a_iPohybID);
                callaza_l_alParameters.Add(this.CALLAZA_p_SboCompany.UserSignature);
                CALLAZA_ResultSP callaza_l_rsp = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_l_alParameters);
                if (callaza_l_rsp.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_l_bReturnValue = true;
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }

            return callaza_l_bReturnValue;
        }

        /// <summary>
        /// Captures the document amount for the later subtraction, then deletes the document
        /// through _DeleteKartaMajetku with card key, "3", document key and an empty string. On
        /// failure the caller's transaction is rolled back here, which tells CALLAZA_m_VymazDoklad
        /// to skip the amount update.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA_DataSupply callaza_l_DSSumaDokladu = null;

            try
            {
                // Query 25 is keyed by the value of item CALLAZA_EPOH@ and the document
                // identifier.
                string callaza_l_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", CALLAZA_p_Items.Item("CALLAZA_EPOH@").CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());
                callaza_l_DSSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_DSSumaDokladu.CALLAZA_p_Rows.Count > 0)
                {
                    // The document amount is kept so CALLAZA_m_RefreshSumaPohybu("V") can subtract
                    // it from the disposal amount.
                    callaza_i_dZmenaSumyPohybu = CALLAZA_m_ParseDecimal(callaza_l_DSSumaDokladu.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                }

                System.Collections.ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add("3"); //Delete
                callaza_l_alParameters.Add(callaza_a_iDokladID);
                callaza_l_alParameters.Add("");
                CALLAZA_ResultSP callaza_l_rsp = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", callaza_l_alParameters);
                if (callaza_l_rsp.CALLAZA_p_IsError)
                {
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_DSSumaDokladu != null)
                {
                    callaza_l_DSSumaDokladu.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs _VypocetNaKarte with the card key, add-on code, application date, recalculation
        /// flag and movement key as an integer. An exception is not thrown but returned as a new
        /// result carrying the message in CALLAZA_p_ErrorMsg.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA_ResultSP callaza_l_rsp;
            try
            {
                CALLAZA_StoredProc callaza_l_oSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                System.Collections.ArrayList callaza_l_alParameters = new ArrayList();

                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                // The application date comes from CALLAZA_m_DatumUplatnenia with the movement date
                // and the raw CALLAZA_HPUO value, the same pair used by the depreciation date
                // check.
                string callaza_l_sUplatnenie = CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(CALLAZA_p_DatumPohybu, CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value);
                callaza_l_alParameters.Add(callaza_l_sUplatnenie);
                callaza_l_alParameters.Add(callaza_a_sPrepocetOdpisov);
                callaza_l_alParameters.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                callaza_l_rsp = callaza_l_oSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_l_alParameters);
            }
            catch (System.Exception ex)
            {
                callaza_l_rsp = new CALLAZA_ResultSP();
                callaza_l_rsp.CALLAZA_p_ErrorMsg = ex.Message;
            }
            return callaza_l_rsp;
        }

        /// <summary>
        /// Returns the first column of query 3's first row for the given movement key, or an empty
        /// string when there is no row. CALLAZA_m_VymazPohyb requires N, CALLAZA_m_PridajDoklad any
        /// non-empty value.
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string callaza_l_sStatus = "";
            CALLAZA_DataSupply callaza_l_DSStatusVyradenia = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectStatusVyradenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                callaza_l_DSStatusVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_DSStatusVyradenia.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sStatus = callaza_l_DSStatusVyradenia.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_DSStatusVyradenia != null)
                {
                    callaza_l_DSStatusVyradenia.Dispose();
                }
            }
            return callaza_l_sStatus;
        }

        /// <summary>
        /// Saves the form in update mode. Five checks run in order (mandatory items, movement date
        /// in mode 1, account resolution, movement date order, depreciation date); the first
        /// failure shows its message and returns false before any transaction opens. Then the
        /// movement and the card table are updated and the card recalculated in one transaction,
        /// and true is returned only after a commit.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool callaza_l_bReturnValue = false;
            string callaza_l_sErrorMessage;

            try
            {
                callaza_l_sErrorMessage = "";
                CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_l_sErrorMessage, 1, CALLAZA_p_DatumPohybu))
                    {
                        // CALLAZA_m_NastavenieUctov also fills the account target items that a
                        // later posting reads.
                        if (CALLAZA_m_NastavenieUctov(out callaza_l_sErrorMessage))
                        {
                            // The true argument selects the save mode of the movement-order check;
                            // CALLAZA_m_VymazPohyb passes false.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_OverenieDatumovPohybov(out callaza_l_sErrorMessage, true, CALLAZA_p_DatumPohybu,
                                                                  CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value, callaza_i_sIDPohyb))
                            {
                                if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuOdpisov(out callaza_l_sErrorMessage,
                                                                 CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(CALLAZA_p_DatumPohybu, CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value),
                                                                 CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value))
                                {
                                    // The transaction covers both record updates and the card
                                    // recalculation; anything still open at the end is rolled back
                                    // in finally.
                                    CALLAZA_p_SboCompany.StartTransaction();

                                    //Pokial nie je zauctovane
                                    //Nastavenie hodnoty priznaku CALLAZA_EPOH spracuj, ak je to ciastocne vyradenie
                                    CALLAZA_ResultSP callaza_l_rsp;
                                    // While the movement is not posted, the posted and lock flags
                                    // are saved as N together with the changed items.
                                    if (CALLAZA_m_JeZauctovaneVyradenie(out callaza_l_sErrorMessage) == false)
                                    {
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                    }

                                    // The record update is retried only when the error text
                                    // contains "-2039". Any other error, or success, ends the loop
                                    // at once. The pause grows with each attempt. With
                                    // CALLAZA_p_OpakujPar = 3 the waits are 2000, 4000 and 6000
                                    // ms, and the loop stops after the third failure.
                                    int n = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                    CALLAZA_RecordResult callaza_l_oRecordResult = null;
                                    while (n > 0)
                                    {
                                        // Only items marked changed, plus the additive flags, are
                                        // written.
                                        callaza_l_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                                            callaza_i_sUserTableName,
                                                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                            CALLAZA_p_Items.CALLAZA_p_ItemsChanged,
                                                            CALLAZA_p_AdditiveValues);

                                        if (callaza_l_oRecordResult.CALLAZA_p_IsError && callaza_l_oRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                        {
                                            n--;
                                            System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - n) * 2000);
                                        }
                                        else
                                        {
                                            n = 0;
                                        }
                                    }
                                    // Cleared after the loop so the flags are not re-sent by later
                                    // updates.
                                    CALLAZA_p_AdditiveValues.Clear();

                                    // A failed movement update is reported with the MPOH tag and
                                    // the open transaction is left for the finally block to roll
                                    // back.
                                    if (callaza_l_oRecordResult.CALLAZA_p_IsError)
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_l_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                        callaza_l_bReturnValue = false;
                                    }
                                    else
                                    {
                                        // The card table is updated with the form's changed items
                                        // and no additive values.
                                        callaza_l_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                                            callaza_i_sUserTableNameForeign,
                                                            CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value,
                                                            CALLAZA_p_ItemsChanged,
                                                            null);
                                        if (callaza_l_oRecordResult.CALLAZA_p_IsError)
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + callaza_l_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                            callaza_l_bReturnValue = false;
                                        }
                                        else
                                        {
                                            callaza_l_bReturnValue = true;
                                            // After both writes succeed, the primary key becomes
                                            // the movement key used by later queries.
                                            callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                            // CALLAZA_HPUO is locked once the movement is saved.
                                            CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);

                                            //Pokial nie je zauctovane
                                            //Nastavenie hodnoty priznaku CALLAZA_EPOH spracuj, ak je to ciastocne vyradenie
                                            if (CALLAZA_m_JeZauctovaneVyradenie(out callaza_l_sErrorMessage) == false)
                                            {
                                                callaza_l_rsp = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                                                if (callaza_l_rsp.CALLAZA_p_IsError)
                                                {
                                                    callaza_l_bReturnValue = false;
                                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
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
                                            // The parent form is refreshed only after a commit.
                                            if (callaza_l_bReturnValue)
                                            {
                                                if (CALLAZA_p_ParentFormFDPDM != null)
                                                {
                                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                }
                                                else
                                                {
                                                    if (CALLAZA_p_ParentFormFDPPM != null)
                                                    {
                                                        CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The CALLAZA_FVPPMCV form is notified after every save that
                                    // got past the checks without an exception, successful or not,
                                    // and its exceptions are ignored.
                                    if (callaza_i_clsFVPPMCV != null)
                                    {
                                        try
                                        {
                                            callaza_i_clsFVPPMCV.CALLAZA_m_ZobrazenieCiastocnychVyradeni(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                }
                            }
                            else
                            {
                                CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                            }
                        }
                        else
                        {
                            CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message);
            }
            finally
            {
                // Any transaction left open, for instance after a failed record update, is rolled
                // back and the result forced to false.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_l_bReturnValue = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_l_bReturnValue;
        }

        /// <summary>
        /// Deletes an unposted movement (status N) after the same date checks as saving, with the
        /// movement-order check in its delete mode, then refreshes the parent and closes the form.
        /// </summary>
        private void CALLAZA_m_VymazPohyb()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_i_sErrMsg, 1, CALLAZA_p_DatumPohybu))
                {
                    if (CALLAZA_p_Bussiness.CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false, CALLAZA_p_DatumPohybu,
                                                          CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value, callaza_i_sIDPohyb))
                    {
                        if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg,
                                                         CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(CALLAZA_p_DatumPohybu, CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value),
                                                         CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value))
                        {
                            CALLAZA_m_DeleteVyradenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                                                  CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPPM != null)
                                {
                                    CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                }
                            }
                            // Closing follows the delete call; CALLAZA_m_DeleteVyradenie shows its
                            // own errors.
                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Offers a void only for a posted movement whose date passes mode 1 and which has no later
        /// movements and no later posted depreciation; with journal entry permission it opens
        /// CALLAZA_FDPUCV flagged as void. Each failed step shows its own language message.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_l_sErrorMessage = "";
            string callaza_l_sSelect = "";
            try
            {
                if (CALLAZA_m_JeZauctovaneVyradenie(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_l_sErrorMessage, 1, CALLAZA_p_DatumPohybu))
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        // Query 28 is filled with the card and movement keys; any value other than
                        // "0" blocks the void with message _01.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                        {
                            callaza_l_sSelect = callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            // Only callaza_parameter2 and callaza_parameter3 are substituted in
                            // query 29.
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(CALLAZA_p_DatumPohybu, CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value));
                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                            {
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    CALLAZA_p_SboForm.Freeze(true);
                                    // Created with this form as parent; the void itself is carried
                                    // out by CALLAZA_m_SpracujZauctovanie with callaza_a_bStorno
                                    // true.
                                    callaza_i_clsFDPUCV = (CALLAZA_FDPUCV)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true);
                                    callaza_i_clsFDPUCV.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                // The form is unfrozen in finally, also after an early message.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// A movement with a status can receive documents: the flag and the movement key are set
        /// before CALLAZA_FZDOK is created with this form as parent.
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
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Deletes the selected document and, when the delete left the transaction open, lets
        /// CALLAZA_m_RefreshSumaPohybu("V") adjust and save the movement amount and end the
        /// transaction; the matrix and parent are refreshed afterwards.
        /// </summary>
        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                if (callaza_i_sIdentifikatorMDOK != "")
                {
                    // This transaction is rolled back in CALLAZA_m_DeleteDoklad if the delete
                    // fails. Otherwise it is ended in CALLAZA_m_RefreshSumaPohybu, whose finally
                    // block commits it if it is still open.
                    CALLAZA_p_SboCompany.StartTransaction();

                    CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value),
                                       CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                    // A failed delete has already rolled back and closed the transaction, so the
                    // amount update is skipped.
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_m_RefreshSumaPohybu("V");
                    }
                    CALLAZA_m_RefreshDoklady();
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + ex.Message);
            }
        }

        /// <summary>
        /// Public posting step run with the choices made in CALLAZA_FDPUCV: group 1 arguments apply
        /// to the first journal entry, group 2 to the second, followed by void flag, series, date
        /// and reference 3. It resolves accounts, opens a transaction, writes the entries, then
        /// marks the movement posted or, for a void, copies it to the voided records and deletes
        /// it. True means posted, or for a void that the delete committed.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(
            bool callaza_a_bCostingCodeMD1, bool callaza_a_bCostingCodeDAL1, bool callaza_a_bProjectCodeMD1, bool callaza_a_bProjectCodeDAL1, string callaza_a_sRef1_1,
            bool callaza_a_bCostingCodeMD2, bool callaza_a_bCostingCodeDAL2, bool callaza_a_bProjectCodeMD2, bool callaza_a_bProjectCodeDAL2, string callaza_a_sRef1_2,
            bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3
        )
        {
            bool callaza_l_bReturnValue = false;
            try
            {
                // Failed account resolution shows its message and returns false before any
                // transaction starts.
                if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                    // The two entry flags must be set before the split check below reads them.
                    CALLAZA_m_NastavZauctovanie();
                    // The ratio table is loaded only for the split case: remaining-price entry
                    // enabled, CALLAZA_FDPUCV reporting CALLAZA_p_StrediskoJePPR and the group 2
                    // debit cost-center option set.
                    if (callaza_i_bZauctujZostatkovuCenu && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
                    {
                        // The movement key comes from the property, the card key from the field
                        // set at load, and the date from the movement date field.
                        string callaza_l_sSelect = callaza_i_sSelectZostatkovaCenaPomerna.Replace("callaza_IdPohybu", CALLAZA_p_IDPohyb);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter", callaza_i_sIDMajetok);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_DatumUctovania", CALLAZA_p_DatumPohybu);
                        callaza_i_dtZostatkovaCenaPomerna = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                    }
                    // The entries are written while the transaction opened above is still active.
                    CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD1, callaza_a_bCostingCodeDAL1, callaza_a_bProjectCodeMD1, callaza_a_bProjectCodeDAL1, callaza_a_sRef1_1,
                                                callaza_a_bCostingCodeMD2, callaza_a_bCostingCodeDAL2, callaza_a_bProjectCodeMD2, callaza_a_bProjectCodeDAL2, callaza_a_sRef1_2,
                                                callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    if (callaza_a_bStorno == false)
                    {
                        // The cost-center flag is passed by reference but only read there.
                        CALLAZA_m_NastavPriznakZauctovania(ref callaza_a_bCostingCodeMD2);
                        if (callaza_i_bZauctujZostatkovuCenu && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
                        {
                            // Cost-center rows are inserted under the same condition that loaded
                            // the ratio table.
                            CALLAZA_m_InsertRozpisUctovaniaNaStrediska();
                        }
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }
                        callaza_l_bReturnValue = true;
                        // The posted marker is set on the form and the items locked before
                        // returning to OK mode.
                        CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value = "Y";
                        CALLAZA_m_SetItemsEnableZauctovane();
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPPM != null)
                            {
                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                            }
                        }

                        if (callaza_i_clsFVPPMCV != null)
                        {
                            try
                            {
                                callaza_i_clsFVPPMCV.CALLAZA_m_ZobrazenieCiastocnychVyradeni(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // The void path continues only when the copy succeeded; otherwise the
                        // finally block rolls back the open transaction.
                        if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value),
                                                    CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            // The cost-center rows are removed before CALLAZA_m_DeleteVyradenie,
                            // which reuses and ends the same transaction.
                            CALLAZA_m_DeleteRozpisUctovaniaNaStrediska();
                            CALLAZA_m_DeleteVyradenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                                                  CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }
                            // The result reflects whether the delete and card recalculation
                            // committed.
                            callaza_l_bReturnValue = callaza_i_bVyradenieVymazane;
                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPPM != null)
                                {
                                    CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                }
                            }
                        }
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message);
            }
            finally
            {
                // Anything still open after an exception or an early exit is rolled back.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_l_bReturnValue;
        }

        /// <summary>
        /// Checks that the movement exists, is not yet posted and has an acceptable remaining
        /// price, then opens CALLAZA_FDPUCV for posting. The notes tab is clicked before the form
        /// is frozen.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string callaza_l_sErrorMessage = "";
            try
            {
                CALLAZA_p_Items.Item("CALLAZA_TPOZN").CALLAZA_m_Click();
                CALLAZA_p_SboForm.Freeze(true);
                if (CALLAZA_m_ExistPohybVyradenie(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_m_JeZauctovaneVyradenie(out callaza_l_sErrorMessage) == false)
                    {
                        if (CALLAZA_m_KontrolaZostatkovejCeny(out callaza_l_sErrorMessage))
                        {
                            // With system-currency records enabled and system-currency editing
                            // blocked, posting is refused with message _01.
                            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                            {
                                CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                            }
                            else if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            {
                                callaza_i_clsFDPUCV = (CALLAZA_FDPUCV)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true);
                            }
                        }
                        else
                        {
                            CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Sets the posted and locked flags to "Y" and stores the internal document number. The
        /// cost center is stored only for the split case, and it is read from the CALLAZA_FDPDM
        /// parent.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania(ref bool callaza_a_bCostingCodeMD2)
        {
            // The three additive values and the optional cost center are written in one update
            // with no changed items.
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);
            if (callaza_i_bZauctujZostatkovuCenu && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
            {
                // The cost center saved for the split case comes from CALLAZA_EKST1 of the
                // CALLAZA_FDPDM parent.
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PPR", callaza_i_sUserTableName, "U_CALLAZA_OCR", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value);
            }
            CALLAZA_RecordResult callaza_l_oRecordResult2 = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName,
                                                                                             CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                             null,
                                                                                             CALLAZA_p_AdditiveValues);
            CALLAZA_p_AdditiveValues.Clear();
            callaza_i_sInternyDoklad = "";
            // An update error is shown but does not stop the caller, which still goes on to
            // commit.
            if (callaza_l_oRecordResult2.CALLAZA_p_IsError)
            {
                CALLAZA_p_SboApplication.MessageBox(callaza_l_oRecordResult2.CALLAZA_p_ErrorDescription, 1, "", "", "");
            }
        }

        /// <summary>
        /// Builds up to two journal entries from the form fields: the first, when both CALLAZA_EUP1
        /// and CALLAZA_EUP2 are set, debits CALLAZA_EMD1 and credits CALLAZA_EDAL1 with
        /// CALLAZA_ESUMA; the second, when both CALLAZA_EUP3 and CALLAZA_EUP4 are set, debits
        /// CALLAZA_EPMD1 and credits CALLAZA_EPDL1 with CALLAZA_ESUMZ. A void negates every amount
        /// and prefixes each memo with the void text.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(
            bool callaza_a_bCostingCodeMD1, bool callaza_a_bCostingCodeDAL1, bool callaza_a_bProjectCodeMD1, bool callaza_a_bProjectCodeDAL1, string callaza_a_sRef1_1,
            bool callaza_a_bCostingCodeMD2, bool callaza_a_bCostingCodeDAL2, bool callaza_a_bProjectCodeMD2, bool callaza_a_bProjectCodeDAL2, string callaza_a_sRef1_2,
            bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3
            )
        {
            // A new internal document number is fetched for each posting. It is written to the
            // movement in CALLAZA_m_NastavPriznakZauctovania and cleared there.
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            string callaza_l_sTextStornovania = "";
            // Amounts are parsed as double for the journal lines; with a void, 1200.50 becomes
            // -1200.50 on both sides.
            double callaza_l_dbSUMA = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
            double callaza_l_dbSUMASM = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);

            if (callaza_a_bStorno)
            {
                callaza_l_dbSUMA = callaza_l_dbSUMA * (-1);
                callaza_l_dbSUMASM = callaza_l_dbSUMASM * (-1);
                callaza_l_sTextStornovania = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }

            string callaza_l_sErrorMessage = "";
            CALLAZA_JournalEntries callaza_l_oJournalEntries = null;
            CALLAZA_JournalEntriesLine callaza_l_oJournalEntriesLine = null;

            //Pokial je zatrhnuta hodnota Celkova Cena detekujeme je tu zapis
            if (callaza_i_bZauctujCelkovuCenu)
            {
                callaza_l_oJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);

                callaza_l_oJournalEntriesLine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.aeDebit);

                callaza_l_oJournalEntriesLine.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLine.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLine.CALLAZA_p_Debit = callaza_l_dbSUMA;

                // The system-currency debit is assigned only when system-currency records are
                // enabled; otherwise the line leaves it unassigned.
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_oJournalEntriesLine.CALLAZA_p_DebitSys = (double)callaza_l_dbSUMASM;
                }

                // With a CALLAZA_FDPDM parent all five cost dimensions come from CALLAZA_EKST1 to
                // CALLAZA_EKST5; a CALLAZA_FDPPM parent supplies only the first, from
                // CALLAZA_CKST. An unticked option clears all five.
                if (callaza_a_bCostingCodeMD1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = "";
                    callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                    callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                    callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                    callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
                }

                // The project comes from CALLAZA_EPRJ of whichever parent is set, or is cleared
                // when the option is off.
                if (callaza_a_bProjectCodeMD1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                }

                // Line references: group 1 reference, the internal number and reference 3.
                callaza_l_oJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_l_oJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_oJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                // The memo reuses the error-message local. Substring with Math.Min keeps at most
                // 50 characters without failing on shorter text: a 62-character text keeps its
                // first 50, a 30-character one stays whole.
                callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE1 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));

                // The branch is set from CALLAZA_CBPL of the parent only when branches are
                // enabled.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                        }
                    }
                }

                // Mirror credit line: the two accounts swap places as short name and contra
                // account and the amount is the same, so the entry balances.
                CALLAZA_JournalEntriesLine callaza_l_oJournalEntriesLine2 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.aeCredit);

                callaza_l_oJournalEntriesLine2.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLine2.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLine2.CALLAZA_p_Credit = callaza_l_dbSUMA;

                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_CreditSys = (double)callaza_l_dbSUMASM;
                }

                // Credit-side dimensions follow the group 1 credit option.
                if (callaza_a_bCostingCodeDAL1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode = "";
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode2 = "";
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode3 = "";
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode4 = "";
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_CostingCode5 = "";
                }

                if (callaza_a_bProjectCodeDAL1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLine2.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntriesLine2.CALLAZA_p_ProjectCode = "";
                }

                callaza_l_oJournalEntriesLine2.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_l_oJournalEntriesLine2.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_oJournalEntriesLine2.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE1 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLine2.CALLAZA_p_LineMemo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLine2.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLine2.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                        }
                    }
                }

                // Reference date and tax date are both the date passed in.
                callaza_l_oJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                callaza_l_oJournalEntries.CALLAZA_p_TaxDate = callaza_l_oJournalEntries.CALLAZA_p_ReferenceDate;

                // The series is assigned only when nonzero; with 0 the series property is left
                // unassigned.
                if (callaza_a_iSeries != 0)
                {
                    callaza_l_oJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
                }
                callaza_l_oJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

                //Ak je aspon jedna z poloziek v zauctovani zatrhnuta pre projektovy kod potom 
                //sa obom pohybom priradi projektovy kod
                if (callaza_a_bProjectCodeMD1 || callaza_a_bProjectCodeDAL1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = "";
                }

                // Header reference is the group 1 reference, alongside reference 3.
                callaza_l_oJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1_1;
                callaza_l_oJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;

                callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE1 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                callaza_l_oJournalEntries.CALLAZA_p_Memo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));

                //Pridanie riadkov do JournalEntries
                //Obrat Debetom o sumu aktivacie
                callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLine);
                //Obrat Kreditom o sumu aktivacie
                callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLine2);
                //Pridanie zapisu JournalEntries do JournalEntries kolekcie
                callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_oJournalEntries);
            }

            // Second entry for the remaining price, built in a new entries object.
            if (callaza_i_bZauctujZostatkovuCenu)
            {
                callaza_l_oJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                CALLAZA_JournalEntriesLine callaza_l_oJournalEntriesLineC;
                
                // When the cost center is split by ratio, one debit line is written per row of the
                // ratio table with that row's cost center. This needs
                // CALLAZA_i_dtZostatkovaCenaPomerna to be loaded in CALLAZA_m_SpracujZauctovanie
                // first.
                if (callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
                {
                    // Split case: each ratio row gives one debit line with its own CiastkaZC_STR
                    // amount and its STR cost center in the first dimension only; the other
                    // dimensions are not set.
                    foreach (DataRow callaza_l_dr in callaza_i_dtZostatkovaCenaPomerna.Rows)
                    {
                        callaza_l_dbSUMA = CALLAZA_m_ParseDouble(callaza_l_dr["CiastkaZC_STR"].ToString());
                        callaza_l_dbSUMASM = CALLAZA_m_ParseDouble(callaza_l_dr["CiastkaZCSM_STR"].ToString());

                        if (callaza_a_bStorno)
                        {
                            callaza_l_dbSUMA = callaza_l_dbSUMA * (-1);
                            callaza_l_dbSUMASM = callaza_l_dbSUMASM * (-1);
                        }

                        callaza_l_oJournalEntriesLine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.aeDebit);

                        callaza_l_oJournalEntriesLine.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EPMD1").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EPDL1").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_Debit = callaza_l_dbSUMA;

                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_DebitSys = (double)callaza_l_dbSUMASM;
                        }

                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = callaza_l_dr["STR"].ToString();
                        if (callaza_a_bProjectCodeMD2)
                        {
                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPPM != null)
                                {
                                    callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                                }
                            }
                        }
                        else
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                        }

                        callaza_l_oJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                        callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));

                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                callaza_l_oJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPPM != null)
                                {
                                    callaza_l_oJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                                }
                            }
                        }

                        callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLine);
                    }
                    // After the loop the single credit line gets the full CALLAZA_ESUMZ and
                    // CALLAZA_ESUMZS, so the entry balances only when the row amounts add up to
                    // it, as rows of 300 and 200 against 500.
                    callaza_l_dbSUMA = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted);
                    callaza_l_dbSUMASM = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted);
                    if (callaza_a_bStorno)
                    {
                        callaza_l_dbSUMA = callaza_l_dbSUMA * (-1);
                        callaza_l_dbSUMASM = callaza_l_dbSUMASM * (-1);
                    }
                }
                else
                {
                    // Non-split case: one debit line with CALLAZA_ESUMZ and the group 2 debit
                    // options.
                    callaza_l_dbSUMA = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted);
                    callaza_l_dbSUMASM = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted);

                    if (callaza_a_bStorno)
                    {
                        callaza_l_dbSUMA = callaza_l_dbSUMA * (-1);
                        callaza_l_dbSUMASM = callaza_l_dbSUMASM * (-1);
                    }

                    callaza_l_oJournalEntriesLine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.aeDebit);

                    callaza_l_oJournalEntriesLine.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EPMD1").CALLAZA_p_Value;
                    callaza_l_oJournalEntriesLine.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EPDL1").CALLAZA_p_Value;
                    callaza_l_oJournalEntriesLine.CALLAZA_p_Debit = callaza_l_dbSUMA;

                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        callaza_l_oJournalEntriesLine.CALLAZA_p_DebitSys = (double)callaza_l_dbSUMASM;
                    }

                    if (callaza_a_bCostingCodeMD2)
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                            callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                            callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                            callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                            callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                            }
                        }
                    }
                    else
                    {
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode = "";
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                        callaza_l_oJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
                    }

                    if (callaza_a_bProjectCodeMD2)
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                            }
                        }
                    }
                    else
                    {
                        callaza_l_oJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                    }

                    callaza_l_oJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                    callaza_l_oJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    callaza_l_oJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                    callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                    callaza_l_oJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));

                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_oJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_l_oJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                            }
                        }
                    }

                    callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLine);
                }

                // One credit line in both cases, carrying the amount left in callaza_l_dbSUMA by
                // the branch above.
                callaza_l_oJournalEntriesLineC = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.aeCredit);

                callaza_l_oJournalEntriesLineC.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EPDL1").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLineC.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EPMD1").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLineC.CALLAZA_p_Credit = callaza_l_dbSUMA;

                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_CreditSys = (double)callaza_l_dbSUMASM;
                }

                // Credit-side dimensions follow the group 2 credit option.
                if (callaza_a_bCostingCodeDAL2)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode = "";
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode2 = "";
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode3 = "";
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode4 = "";
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_CostingCode5 = "";
                }

                if (callaza_a_bProjectCodeDAL2)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLineC.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntriesLineC.CALLAZA_p_ProjectCode = "";
                }

                callaza_l_oJournalEntriesLineC.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                callaza_l_oJournalEntriesLineC.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_oJournalEntriesLineC.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                callaza_l_oJournalEntriesLineC.CALLAZA_p_LineMemo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntriesLineC.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntriesLineC.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                        }
                    }
                }


                callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLineC);

                callaza_l_oJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                callaza_l_oJournalEntries.CALLAZA_p_TaxDate = callaza_l_oJournalEntries.CALLAZA_p_ReferenceDate;

                if (callaza_a_iSeries != 0)
                {
                    callaza_l_oJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
                }
                callaza_l_oJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

                // The header project follows the group 2 project options.
                if (callaza_a_bProjectCodeMD2 || callaza_a_bProjectCodeDAL2)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                    }
                }
                else
                {
                    callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = "";
                }

                callaza_l_oJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1_2;
                callaza_l_oJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;

                callaza_l_sErrorMessage = callaza_l_sTextStornovania + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                // The memo uses the second memo text, again cut to 50 characters.
                callaza_l_oJournalEntries.CALLAZA_p_Memo = callaza_l_sErrorMessage.Substring(0, Math.Min(callaza_l_sErrorMessage.Length, 50));
                callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_oJournalEntries);
            }
        }

        /// <summary>
        /// Runs query 21 with the movement key, card key and flag. True when its first value is not
        /// "0"; "0" sets message _01; no row gives false with an empty message; an exception
        /// becomes the message instead of being thrown.
        /// </summary>
        private bool CALLAZA_m_ExistPohybVyradenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_DSKontrolaVyradenia = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaVyradenia.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", callaza_i_sPriznakPohybu);
                callaza_l_DSKontrolaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_DSKontrolaVyradenia.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_DSKontrolaVyradenia.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bReturn = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybVyradenie_01");
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybVyradenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_DSKontrolaVyradenia != null)
                {
                    callaza_l_DSKontrolaVyradenia.Dispose();
                }
            }
            return callaza_l_bReturn;
        }

        /// <summary>
        /// Checks CALLAZA_EZCM before posting. Under flag W a negative value fails with _03, a
        /// positive value passes, and 0 passes only with CALLAZA_HZP ticked or CALLAZA_CSVM equal
        /// to Y, else _02. Under any other flag only exactly 0 passes, else _04. Example: W, 0,
        /// unticked, code E fails with _02.
        /// </summary>
        private bool CALLAZA_m_KontrolaZostatkovejCeny(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = false;
            callaza_a_sErrorMessage = "";

            decimal callaza_l_dZostatkovaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted);
            if (callaza_i_sPriznakPohybu == "W")
            {
                if (callaza_l_dZostatkovaCena >= 0)
                {
                    if (callaza_l_dZostatkovaCena > 0 || CALLAZA_p_HZP)
                    {
                        callaza_l_bReturn = true;
                    }
                    else
                    {
                        if (CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value == "Y")
                        {
                            //Pokial je pri type vyradenia y, je mozne zauctovat 0
                            callaza_l_bReturn = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_02");
                        }
                    }
                }
                else
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_03");
                }
            }
            else
            {
                if (callaza_l_dZostatkovaCena == 0)
                {
                    callaza_l_bReturn = true;
                }
                else
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_04");
                }
            }

            return callaza_l_bReturn;
        }

        /// <summary>
        /// Runs query 22 with the primary key, card key and flag, starting from true: only a
        /// returned first value of "0" yields false. No row, or an exception whose text goes to the
        /// message, leaves the result true, so callers then treat the movement as posted.
        /// </summary>
        private bool CALLAZA_m_JeZauctovaneVyradenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_DSKontrolaZauctovaniaVyradenia = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia.Replace("callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", callaza_i_sPriznakPohybu);
                callaza_l_DSKontrolaZauctovaniaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_DSKontrolaZauctovaniaVyradenia.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_DSKontrolaZauctovaniaVyradenia.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_l_bReturn = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_JeZauctovaneVyradenie_01");
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieVyradenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_DSKontrolaZauctovaniaVyradenia != null)
                {
                    callaza_l_DSKontrolaZauctovaniaVyradenia.Dispose();
                }
            }

            return callaza_l_bReturn;
        }

        /// <summary>
        /// Maps each account button to its template item, CALLAZA_EUP1 to CALLAZA_EUP4, and hands
        /// on to the picker logic.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            switch (callaza_a_sItemUID)
            {
                case "CALLAZA_BMD":
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BDAL":
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BPMD":
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BPDL":
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
            }
        }

        /// <summary>
        /// Opens the CALLAZA_FZUO picker with this form as parent when the template value is set,
        /// after raising the matching pressed flag; an empty template shows message _01 instead.
        /// The form is frozen around the creation.
        /// </summary>
        private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
        {
            if (callaza_i_sValueOfAccount != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        callaza_i_bPressed_VyradenieUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        callaza_i_bPressed_VyradenieUctujDAL = true;
                        break;
                    case "CALLAZA_BPMD":
                        callaza_i_bPressed_OdpisyUctujMD = true;
                        break;
                    case "CALLAZA_BPDL":
                        callaza_i_bPressed_OdpisyUctujDAL = true;
                        break;
                }
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Applies the code in CALLAZA_CSVM. Apart from the query 30 check, load mode only refills
        /// the template and locks CALLAZA_HZP for Y. Change mode for Y clears and locks the partial
        /// amounts and writes the remaining baselines back; for other codes it restores the partial
        /// amounts from their backup items and recomputes the remaining fields, then clears and
        /// reloads the accounts. Button states are refreshed at the end.
        /// </summary>
        private void CALLAZA_m_HandleComboCSVM(bool callaza_a_bLoadForm)
        {
            try
            {
                string callaza_l_sRetValue = "";
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // Query 30 is keyed by the parent's card identifier; a result of "0" disables
                    // posting and shows _01 with %par1% turned into a line break, but processing
                    // continues.
                    callaza_l_sRetValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok));
                }
                else
                {
                    if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_sRetValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok));
                    }
                }
                if (callaza_l_sRetValue == "0")
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleComboCSVM_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace(@"%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                string callaza_l_sVyradenie = CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value;

                CALLAZA_p_SboForm.Freeze(true);
                if (callaza_a_bLoadForm)
                {
                    // In load mode the price-change flag is true for code Y or a ticked
                    // CALLAZA_HZP.
                    CALLAZA_m_VyplnSablonuPredkontacie(callaza_l_sVyradenie, callaza_l_sVyradenie == "Y" || CALLAZA_p_Items.Item("CALLAZA_HZP").CALLAZA_p_ValueConverted == "Y");
                    if (callaza_l_sVyradenie == "Y")
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", false);
                    }
                }
                else
                {
                    if (callaza_l_sVyradenie == "Y")
                    {
                        // Code Y unticks CALLAZA_HZP through the property setter and zeroes the
                        // four partial amounts.
                        CALLAZA_p_HZP = false;
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
                        CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted = "0";
                        CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted = "0";
                        CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted = "0";
                        CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted = "0";
                        CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCena;
                        CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCenaDanova;
                        CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCenaSM;
                        CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted = callaza_i_sZostatkovaCenaDanovaSM;
                        CALLAZA_m_VyplnSablonuPredkontacie(callaza_l_sVyradenie, true);
                    }
                    else
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", true);
                        if (CALLAZA_p_HZP)
                        {
                            CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", true);
                        }
                        // Backups written by CALLAZA_m_PrepocetSumyACeny are copied back, and each
                        // remaining field becomes baseline minus part: a baseline of 900 and a
                        // backup of 300 give 300 and 600.
                        CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted = CALLAZA_p_Items.Item("CALLAZA_ESUMZA").CALLAZA_p_ValueConverted;
                        CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted = CALLAZA_p_Items.Item("CALLAZA_ESZDA").CALLAZA_p_ValueConverted;
                        CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted = CALLAZA_p_Items.Item("CALLAZA_ESMZSA").CALLAZA_p_ValueConverted;
                        CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted = CALLAZA_p_Items.Item("CALLAZA_ESZDSA").CALLAZA_p_ValueConverted;
                        CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCena) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted)).ToString(); ;
                        CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaDanova) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted)).ToString(); ;
                        CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaSM) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted)).ToString(); ;
                        CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaDanovaSM) - CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted)).ToString(); ;
                        CALLAZA_m_VyplnSablonuPredkontacie(callaza_l_sVyradenie, false);
                    }
                    // Accounts are cleared and reloaded after either branch so they match the new
                    // template.
                    CALLAZA_m_VymazPredkontacie();
                    CALLAZA_m_HandleUcet();
                }

                CALLAZA_m_HandlePredkontacie();
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCSVM :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Each of the four templates enables its account button and makes its account display
        /// field mandatory when it holds a value; CALLAZA_m_NastavenieUctov later resolves only the
        /// mandatory fields.
        /// </summary>
        private void CALLAZA_m_HandlePredkontacie()
        {
            try
            {
                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty)
                {
                    CALLAZA_p_Items.Item("CALLAZA_BMD").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory = true;
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_BMD").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory = false;
                }

                if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
                {
                    CALLAZA_p_Items.Item("CALLAZA_BDAL").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = true;
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_BDAL").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = false;

                }

                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty)
                {
                    CALLAZA_p_Items.Item("CALLAZA_BPMD").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Mandatory = true;
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_BPMD").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Mandatory = false;

                }

                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
                {
                    CALLAZA_p_Items.Item("CALLAZA_BPDL").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Mandatory = true;
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_BPDL").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Mandatory = false;

                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandlePredkontacie :: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills template items for the code from the matching query, then may drop the
        /// remaining-price templates. An empty code does nothing.
        /// </summary>
        private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sSposobVyradenia, bool callaza_a_bZmenaZC)
        {
            string callaza_l_sSelect;
            CALLAZA_DataSupply callaza_l_DSPredkontacie = null;
            try
            {
                if (callaza_a_sSposobVyradenia != "")
                {
                    callaza_l_sSelect = "";
                    switch (callaza_a_sSposobVyradenia)
                    {
                        case "E":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaPredaj.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "F":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaLikvidacia.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "G":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaVecnyVklad.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "H":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "I":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaDarovanie.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "J":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaMankoSkody.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "V":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaSkody.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "Z":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaDelimRestitucie.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "X":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                        case "Y":
                            callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                            break;
                    }
                    callaza_l_DSPredkontacie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                    if (callaza_l_DSPredkontacie.CALLAZA_p_Rows.Count > 0)
                    {
                        CALLAZA_Row callaza_l_oRow = callaza_l_DSPredkontacie.CALLAZA_p_Rows[0];
                        // Each column of the first row is written to the item named like the
                        // column, and a value of "0" is stored as empty.
                        foreach (CALLAZA_Column callaza_l_oColumn in callaza_l_oRow.CALLAZA_p_Columns)
                        {
                            string callaza_l_sValue = callaza_l_oRow.CALLAZA_p_Columns[callaza_l_oColumn].CALLAZA_p_Value;
                            if (callaza_l_sValue == "0")
                            {
                                callaza_l_sValue = string.Empty;
                            }
                            CALLAZA_p_Items.Item(callaza_l_oColumn.CALLAZA_p_Name).CALLAZA_p_Value = callaza_l_sValue;
                        }
                    }

                    //Pokial je stav nula a nastala zmena ceny
                    //Predkontacia vyradenie a odpisy sa zrusia
                    if (callaza_a_bZmenaZC && CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted) == 0 && CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) != 0)
                    {
                        // With the price-change flag, a zero CALLAZA_ESUMZ and a nonzero
                        // CALLAZA_ESUMA, both remaining-price templates are cleared, so the second
                        // journal entry is not written and its buttons are disabled by the call
                        // below.
                        CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value = "";
                        CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value = "";
                    }
                    CALLAZA_m_HandlePredkontacie();
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VyplnSablonuPredkontacie :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_DSPredkontacie != null)
                {
                    callaza_l_DSPredkontacie.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears the four account display fields; CALLAZA_m_NastavenieUctov copies or resolves
        /// these into the target fields ending in 1 that the journal entries read.
        /// </summary>
        private void CALLAZA_m_VymazPredkontacie()
        {
            CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Value = string.Empty;
        }

        /// <summary>
        /// Derives the two entry flags; one template alone is not enough for an entry.
        /// </summary>
        private void CALLAZA_m_NastavZauctovanie()
        {
            //Naplnenie priznaku zauctovania celkovej ceny
            if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty && CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
            {
                callaza_i_bZauctujCelkovuCenu = true;
            }
            else
            {
                callaza_i_bZauctujCelkovuCenu = false;
            }

            //Naplnenie priznaku zauctovania Zostatkovej ceny
            if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty && CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
            {
                callaza_i_bZauctujZostatkovuCenu = true;
            }
            else
            {
                callaza_i_bZauctujZostatkovuCenu = false;
            }
        }

        /// <summary>
        /// Converts one of the amount fields between local and system currency using the rate in
        /// CALLAZA_EKURZ. It writes the counterpart field and rounds it with
        /// CALLAZA_m_ZaokruhliMatematicky.
        /// </summary>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena, string callaza_a_sTypCeny)
        {
            try
            {
                // The rate from CALLAZA_EKURZ converts local to system currency by division and
                // back by multiplication.
                decimal callaza_l_dKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted);

                decimal callaza_l_dSuma = 0;
                decimal callaza_l_dSumaVypocet = 0;
                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                    case "FMZ":
                        // Length 2 tells FM or SM, the movement amount, from FMZ or SMZ, a partial
                        // amount chosen by U or D; any other type leaves the amount 0 and writes
                        // no field.
                        if (callaza_a_sVstupnaCena.Length == 2)
                        {
                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
                        }
                        else
                        {
                            if (callaza_a_sTypCeny == "U")
                            {
                                callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted);
                            }
                            else
                            {
                                if (callaza_a_sTypCeny == "D")
                                {
                                    callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted);
                                }
                            }
                        }
                        // A zero rate skips the division and writes 0: CALLAZA_ESUMA 300 with rate
                        // 25 gives 12, with rate 0 gives 0.
                        if (callaza_l_dKurz != 0)
                        {
                            callaza_l_dSumaVypocet = callaza_l_dSuma / callaza_l_dKurz;
                            callaza_l_dSumaVypocet = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dSumaVypocet, callaza_i_iAccuracy);
                        }
                        if (callaza_a_sVstupnaCena.Length == 2)
                        {
                            CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted = callaza_l_dSumaVypocet.ToString();
                        }
                        else
                        {
                            if (callaza_a_sTypCeny == "U")
                            {
                                CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted = callaza_l_dSumaVypocet.ToString();
                            }
                            else
                            {
                                if (callaza_a_sTypCeny == "D")
                                {
                                    CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted = callaza_l_dSumaVypocet.ToString();
                                }
                            }
                        }
                        break;
                    case "SM":
                    case "SMZ":
                        if (callaza_a_sVstupnaCena.Length == 2)
                        {
                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);
                        }
                        else
                        {
                            if (callaza_a_sTypCeny == "U")
                            {
                                callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted);
                            }
                            else
                            {
                                if (callaza_a_sTypCeny == "D")
                                {
                                    callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted);
                                }
                            }
                        }
                        // Multiplied even with a zero rate, which gives 0: 12 at rate 25 gives
                        // 300.
                        callaza_l_dSumaVypocet = callaza_l_dSuma * callaza_l_dKurz;
                        callaza_l_dSumaVypocet = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dSumaVypocet, callaza_i_iAccuracy);
                        if (callaza_a_sVstupnaCena.Length == 2)
                        {
                            CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSumaVypocet.ToString();
                        }
                        else
                        {
                            if (callaza_a_sTypCeny == "U")
                            {
                                CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted = callaza_l_dSumaVypocet.ToString();
                            }
                            else
                            {
                                if (callaza_a_sTypCeny == "D")
                                {
                                    CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted = callaza_l_dSumaVypocet.ToString();
                                }
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
            }
        }

        /// <summary>
        /// Adjusts and saves the movement amount after a document is added (P) or removed (V), then
        /// recalculates the card and ends the open company transaction. A posted movement gets no
        /// amount change. Any result not above 0 rolls back and shows _01, so a delete that would
        /// bring CALLAZA_ESUMA to 0 is undone: 1000 minus a 1000 document gives 0.
        /// </summary>
        public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
        {
            CALLAZA_DataSupply callaza_l_DSSumaDokladu = null;
            decimal callaza_l_dSuma = 0;
            try
            {
                if (!CALLAZA_m_JeZauctovaneVyradenie(out callaza_i_sErrMsg))
                {
                    switch (callaza_a_sZmena)
                    {
                        case "P":
                            // Both the movement key and the document key must be set; otherwise
                            // the amount stays 0 and the rollback branch below runs.
                            if (CALLAZA_p_IDPohyb != "" && callaza_i_sIDDokladu != "")
                            {
                                string callaza_l_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", callaza_i_sIDPohyb);
                                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDDokladu);
                                callaza_l_DSSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                                if (callaza_l_DSSumaDokladu.CALLAZA_p_Rows.Count > 0)
                                {
                                    // Adds the document amount: CALLAZA_ESUMA 1000 and a document
                                    // of 250 give 1250.
                                    callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) +
                                                  CALLAZA_m_ParseDecimal(callaza_l_DSSumaDokladu.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                                    if (callaza_l_dSuma > 0)
                                    {
                                        CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                        //Spacovanie meny faktury - Spat sa prepocitava obstaravacia cena v menach
                                        if (callaza_i_sPriznakPohybu == "W")
                                        {
                                            CALLAZA_m_VypocitajCenu("FM", "");
                                            CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                            CALLAZA_m_PrepocetSumyACeny("FM", "2");
                                            if (CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuSM) != 0)
                                            {
                                                CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                                CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                            }
                                        }
                                        else
                                        {
                                            // Without flag W the acquisition fields are written
                                            // back from the load baselines instead of being
                                            // recalculated.
                                            CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetku;
                                            CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetkuSM;
                                            CALLAZA_p_Items.Item("CALLAZA_ECMD").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetkuDanova;
                                            CALLAZA_p_Items.Item("CALLAZA_ECMDSM").CALLAZA_p_ValueConverted = callaza_i_sCenaMajetkuDanovaSM;
                                        }
                                    }
                                }
                            }
                            // The document key is cleared whatever the outcome of this case.
                            CALLAZA_p_IDDokladu = "";
                            break;
                        case "V":
                            //Pri mazani dokladu je potrebne prepocitat aj z hodnoty SUMA v EV DM, CALLAZA_ESUMA
                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) - callaza_i_dZmenaSumyPohybu;
                            if (callaza_l_dSuma > 0)
                            {
                                CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                //Spacovanie meny faktury - Spat sa prepocitava obstaravacia cena v menach
                                if (callaza_i_sPriznakPohybu == "W")
                                {
                                    CALLAZA_m_VypocitajCenu("FM", "");
                                    CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                    CALLAZA_m_PrepocetSumyACeny("FM", "2");
                                    if (CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuSM) != 0)
                                    {
                                        CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                        CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                    }
                                }
                            }
                            break;
                    }

                    // A positive result is saved as U_CALLAZA_SUMA and followed by the card
                    // recalculation.
                    if (callaza_l_dSuma > 0)
                    {
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", callaza_l_dSuma.ToString());
                        CALLAZA_RecordResult callaza_l_oRecordResult2 = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName,
                                                                                                         CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                                         null,
                                                                                                         CALLAZA_p_AdditiveValues);
                        CALLAZA_p_AdditiveValues.Clear();
                        if (callaza_l_oRecordResult2.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_SboApplication.MessageBox(callaza_l_oRecordResult2.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            // The card is recalculated with Y after the amount is saved; a failure
                            // rolls back the open transaction, amount update included.
                            CALLAZA_ResultSP callaza_l_rsp = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                            if (callaza_l_rsp.CALLAZA_p_IsError)
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                }
                                CALLAZA_p_SboApplication.MessageBox(callaza_l_rsp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                            else
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                }
                            }
                        }
                        // OK mode is set after the save attempt.
                        CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RefreshSumaPohybu_01");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // For a posted movement only the stored document amount is reset; the finally
                    // block still commits any open transaction.
                    callaza_i_dZmenaSumyPohybu = 0;
                }
            }
            catch (System.Exception ex)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + ex.Message);
            }
            finally
            {
                // A transaction still open at the end is committed, for instance the one opened by
                // CALLAZA_m_VymazDoklad.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
                if (callaza_l_DSSumaDokladu != null)
                {
                    callaza_l_DSSumaDokladu.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears both matrices and refills CALLAZA_MDOK from query 4 for the current movement;
        /// CALLAZA_MDOKP stays empty until a row is clicked.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            //Refreshi Doklady
            if (CALLAZA_p_IDPohyb != "")
            {
                CALLAZA_Matrix callaza_l_mtxMDOK = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK");
                CALLAZA_Matrix callaza_l_mtxMDOKP = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");

                CALLAZA_p_SboForm.Freeze(true);

                callaza_l_mtxMDOKP.CALLAZA_m_Clear();
                callaza_l_mtxMDOK.CALLAZA_m_Clear();
                string callaza_l_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);
                callaza_l_mtxMDOK.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                callaza_l_mtxMDOK.CALLAZA_m_SelectionModeAuto();
                callaza_l_mtxMDOK.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// A posted movement (CALLAZA_HPZAU Y) switches to CALLAZA_TPOZN and disables the code,
        /// date, amount, partial, checkbox, account-button and posting items; otherwise only the
        /// partial fields are toggled to follow CALLAZA_HZP.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
            {
                CALLAZA_p_Items.Item("CALLAZA_TPOZN").CALLAZA_m_Click();         //Prepnutie na poznamky
                CALLAZA_m_SwitchItemEnable("CALLAZA_CSVM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDVM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BPMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BPDL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", false);
            }
            else
            {
                if (CALLAZA_p_HZP)
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", true);
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
                }
            }
        }

        /// <summary>
        /// callaza_a_dSumaPlus is added to the entered amount before the limits are checked.
        /// </summary>
        public bool CALLAZA_m_KontrolaHodnoty(string callaza_a_sItemUID, decimal callaza_a_dSumaPlus)
        {
            bool callaza_l_bReturnValue = false;

            try
            {
                string callaza_l_sValue = "";
                decimal callaza_l_dValueEV = 0; ;
                decimal callaza_l_dZS = 0;
                decimal callaza_l_dCM = 0;
                decimal callaza_l_dZD = 0;
                decimal callaza_l_dCMD = 0;

                // Movement amount: under W with plan 2 it must be above 0 and below both remaining
                // baselines; under W with another plan, and without W, above 0 and below both
                // acquisition baselines. Example: plan 2, remaining baselines 900 and 850, value
                // 860 fails with _01.
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_ESUMA":
                    case "CALLAZA_ESUMSM":
                        if (callaza_a_sItemUID == "CALLAZA_ESUMA")
                        {
                            callaza_l_dZS = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCena);
                            callaza_l_dCM = CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetku);
                            callaza_l_dZD = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaDanova);
                            callaza_l_dCMD = CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuDanova);
                        }
                        else
                        {
                            callaza_l_dZS = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaSM);
                            callaza_l_dCM = CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuSM);
                            callaza_l_dZD = CALLAZA_m_ParseDecimal(callaza_i_sZostatkovaCenaDanovaSM);
                            callaza_l_dCMD = CALLAZA_m_ParseDecimal(callaza_i_sCenaMajetkuDanovaSM);
                        }
                        callaza_l_sValue = CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted;
                        callaza_l_dValueEV = CALLAZA_m_ParseDecimal(callaza_l_sValue);
                        // The extra amount is added before any comparison.
                        callaza_l_dValueEV = callaza_l_dValueEV + callaza_a_dSumaPlus;
                        if (callaza_i_sPriznakPohybu == "W")
                        {
                            if (this.callaza_i_sUctPlan == "2" && callaza_l_dValueEV < callaza_l_dZS && callaza_l_dValueEV > 0 && callaza_l_dValueEV < callaza_l_dZD)
                            {
                                callaza_l_bReturnValue = true;
                            }
                            else
                            {
                                if (this.callaza_i_sUctPlan != "2")
                                {
                                    if (callaza_l_dValueEV < callaza_l_dCM && callaza_l_dValueEV > 0 && callaza_l_dValueEV < callaza_l_dCMD)
                                    {
                                        callaza_l_bReturnValue = true;
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_03");
                                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_01");
                                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                        }
                        else
                        {
                            if (callaza_l_dValueEV < callaza_l_dCM && callaza_l_dValueEV > 0 && callaza_l_dValueEV < callaza_l_dCMD)
                            {
                                callaza_l_bReturnValue = true;
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_03");
                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                    case "CALLAZA_ESUMZ":
                    case "CALLAZA_ESZD":
                    case "CALLAZA_ESUMZS":
                    case "CALLAZA_ESZDSM":
                        // Partial amounts are compared with the movement amount in the same
                        // currency, CALLAZA_ESUMA or CALLAZA_ESUMSM.
                        if (callaza_a_sItemUID == "CALLAZA_ESUMZ" || callaza_a_sItemUID == "CALLAZA_ESZD")
                        {
                            callaza_l_sValue = CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted;
                        }
                        else
                        {
                            callaza_l_sValue = CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted;
                        }
                        callaza_l_dValueEV = CALLAZA_m_ParseDecimal(callaza_l_sValue);
                        string callaza_l_sValueInput = CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted;
                        decimal callaza_l_dValueInput = CALLAZA_m_ParseDecimal(callaza_l_sValueInput);
                        if (callaza_i_sPriznakPohybu == "W")
                        {
                            // Under W the part may not exceed the movement amount and must be
                            // positive, or 0 with CALLAZA_HZP ticked or code Y: 450 against 400
                            // fails with _02. Without W only 0 passes, else _04.
                            if (callaza_l_dValueInput <= callaza_l_dValueEV && (callaza_l_dValueInput > 0 || (callaza_l_dValueInput == 0 && (CALLAZA_p_HZP || CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value == "Y"))))
                            {
                                callaza_l_bReturnValue = true;
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_02");
                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            if (callaza_l_dValueInput == 0)
                            {
                                callaza_l_bReturnValue = true;
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_04");
                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaHodnoty :: " + ex.Message);
            }
            // Any other item UID returns false without a message.
            return callaza_l_bReturnValue;
        }

        /// <summary>
        /// Recalculates remaining and tax prices through the business helper for one currency (FM
        /// or SM) and one data type (1 with the CALLAZA_ECM baselines, 2 with the tax ones), writes
        /// the returned values into their items, refreshes the partial backups and, for code Y,
        /// folds partial amounts back into the remaining fields. Errors are shown, not thrown, so
        /// callers go on with their next step.
        /// </summary>
        private void CALLAZA_m_PrepocetSumyACeny(string callaza_a_sVstupnaCena, string callaza_a_sTypUdajov)
        {
            try
            {
                System.Collections.Hashtable callaza_l_htPrepocitaneCeny;
                string callaza_l_sVypocetovaHodnota = "";
                string callaza_l_sVypocetovaHodnotaZS = "";
                switch (callaza_a_sTypUdajov)
                {
                    case "1":
                        callaza_l_sVypocetovaHodnota = (callaza_a_sVstupnaCena == "FM") ? callaza_i_sCenaMajetku : callaza_i_sCenaMajetkuSM;
                        callaza_l_sVypocetovaHodnotaZS = (callaza_a_sVstupnaCena == "FM") ? callaza_i_sZostatkovaCena : callaza_i_sZostatkovaCenaSM;
                        break;
                    case "2":
                        callaza_l_sVypocetovaHodnota = (callaza_a_sVstupnaCena == "FM") ? callaza_i_sCenaMajetkuDanova : callaza_i_sCenaMajetkuDanovaSM;
                        callaza_l_sVypocetovaHodnotaZS = (callaza_a_sVstupnaCena == "FM") ? callaza_i_sZostatkovaCenaDanova : callaza_i_sZostatkovaCenaDanovaSM;
                        break;
                }
                // The helper gets the currency, true, card key, movement date, movement amount of
                // that currency, both baselines, the CALLAZA_HPUO choice, movement key and type,
                // and returns a table of item UID to new value.
                CALLAZA_p_Bussiness.CALLAZA_m_PrepocetSumyACeny(callaza_a_sVstupnaCena, true, CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value, CALLAZA_p_DatumPohybu,
                                         (callaza_a_sVstupnaCena == "FM") ? CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted : CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted,
                                         callaza_l_sVypocetovaHodnota, callaza_l_sVypocetovaHodnotaZS, CALLAZA_p_Uplatni, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_a_sTypUdajov, out callaza_l_htPrepocitaneCeny);

                foreach (System.Collections.DictionaryEntry callaza_l_dePolozka in callaza_l_htPrepocitaneCeny)
                {
                    CALLAZA_p_Items.Item(callaza_l_dePolozka.Key.ToString()).CALLAZA_p_ValueConverted = callaza_l_htPrepocitaneCeny[callaza_l_dePolozka.Key.ToString()].ToString();
                }
                // The backups hold the latest partial amounts so CALLAZA_m_HandleHZP and
                // CALLAZA_m_HandleComboCSVM can restore them.
                CALLAZA_p_Items.Item("CALLAZA_ESUMZA").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_Value;
                CALLAZA_p_Items.Item("CALLAZA_ESZDA").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_Value;
                CALLAZA_p_Items.Item("CALLAZA_ESMZSA").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_Value;
                CALLAZA_p_Items.Item("CALLAZA_ESZDSA").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_Value;

                // Code Y moves each partial amount into its remaining field and zeroes it:
                // CALLAZA_EZCM 600 and CALLAZA_ESUMZ 300 become 900 and 0.
                if (CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value == "Y")
                {
                    CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted)).ToString();
                    CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCD").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted)).ToString();
                    CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted)).ToString();
                    CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted = (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EZCDSM").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted)).ToString();
                    CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_ValueConverted = "0";
                    CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_ValueConverted = "0";
                    CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_ValueConverted = "0";
                    CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_ValueConverted = "0";
                }
            }
            catch (System.Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetSumyACeny :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Copies the displayed accounts into the target items ending in 1 that the journal entries
        /// use. All four targets are cleared first. When no display field is mandatory nothing more
        /// happens and the result is true; with account segmentation the mandatory ones are
        /// resolved by one query, without it all four are copied as shown.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturnValue = false;
            callaza_a_sErrorMessage = "";
            string[,] callaza_l_aEVUcty = {{"CALLAZA_EMD1", "CALLAZA_EMD"},
                                     {"CALLAZA_EDAL1", "CALLAZA_EDAL"},
                                     {"CALLAZA_EPMD1", "CALLAZA_EPMD"},
                                     {"CALLAZA_EPDL1", "CALLAZA_EPDL"}};
            System.Collections.Hashtable callaza_l_htEmptyEVUcty = new System.Collections.Hashtable();

            try
            {
                // Length over 2 is the row count of the two-column table, 4.
                for (int i = 0; i < (callaza_l_aEVUcty.Length / 2); i++)
                {
                    CALLAZA_p_Items.Item(callaza_l_aEVUcty[i, 0]).CALLAZA_p_Value = "";
                    if (CALLAZA_p_Items.Item(callaza_l_aEVUcty[i, 1]).CALLAZA_p_Mandatory)
                    {
                        callaza_l_htEmptyEVUcty.Add(callaza_l_aEVUcty[i, 1], "");
                    }
                }
                if (callaza_l_htEmptyEVUcty.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The separator placeholder is replaced in the field itself.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        string callaza_l_sSelect = "";
                        string callaza_l_sSelect2 = "";
                        string callaza_l_sUnion = "";
                        for (int i = 0; i < (callaza_l_aEVUcty.Length / 2); i++)
                        {
                            if (callaza_l_htEmptyEVUcty.ContainsKey(callaza_l_aEVUcty[i, 1]))
                            {
                                // Each mandatory field adds one copy of query 26 with its value,
                                // quotes doubled, and the target UID as alias, joined by UNION:
                                // two mandatory fields give A UNION B.
                                callaza_l_sSelect2 = callaza_l_sUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", (CALLAZA_p_Items.Item(callaza_l_aEVUcty[i, 1]).CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                                callaza_l_sSelect2 = callaza_l_sSelect2.Replace("callaza_ItemUIDOut", callaza_l_aEVUcty[i, 0]);
                                callaza_l_sSelect = callaza_l_sSelect + callaza_l_sSelect2;
                                callaza_l_sUnion = " UNION ";
                            }
                        }
                        System.Data.DataTable dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                        if (dt != null)
                        {
                            // Resolution needs exactly one row per mandatory field; a different
                            // count fails with _01. A matching count with a missing alias makes
                            // the array index throw, and the catch turns that into the message.
                            if (dt.Rows.Count == callaza_l_htEmptyEVUcty.Count)
                            {
                                for (int i = 0; i < (callaza_l_aEVUcty.Length / 2); i++)
                                {
                                    if (callaza_l_htEmptyEVUcty.ContainsKey(callaza_l_aEVUcty[i, 1]))
                                    {
                                        // The row is found by the ItemUID alias that the query
                                        // returns. This is why the callaza_ItemUIDOut placeholder
                                        // is replaced with the target item UID.
                                        CALLAZA_p_Items.Item(callaza_l_aEVUcty[i, 0]).CALLAZA_p_Value = dt.Select("ItemUID='" + callaza_l_aEVUcty[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                callaza_l_bReturnValue = true;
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
                        // Without segmentation all four pairs are copied, mandatory or not.
                        for (int i = 0; i < (callaza_l_aEVUcty.Length / 2); i++)
                        {
                            CALLAZA_p_Items.Item(callaza_l_aEVUcty[i, 0]).CALLAZA_p_Value = CALLAZA_p_Items.Item(callaza_l_aEVUcty[i, 1]).CALLAZA_p_Value;
                        }
                        callaza_l_bReturnValue = true;
                    }
                }
                else
                {
                    callaza_l_bReturnValue = true;
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
            }
            return callaza_l_bReturnValue;
        }

        /// <summary>
        /// Shows the language message with the given key.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, callaza_a_sMsg);
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message);
            }
        }

        /// <summary>
        /// Ticked: enables the four partial fields. Unticked: disables them, restores them from the
        /// backup items, converts the local partial amounts to system currency again, refills the
        /// template with the price-change flag and reloads default accounts.
        /// </summary>
        private void CALLAZA_m_HandleHZP()
        {
            try
            {
                if (CALLAZA_p_HZP)
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", true);
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
                    CALLAZA_p_Items.Item("CALLAZA_ESUMZ").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESUMZA").CALLAZA_p_Value;
                    CALLAZA_p_Items.Item("CALLAZA_ESZD").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESZDA").CALLAZA_p_Value;
                    CALLAZA_p_Items.Item("CALLAZA_ESUMZS").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESMZSA").CALLAZA_p_Value;
                    CALLAZA_p_Items.Item("CALLAZA_ESZDSM").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_ESZDSA").CALLAZA_p_Value;
                    CALLAZA_m_VypocitajCenu("FMZ", "U");
                    CALLAZA_m_VypocitajCenu("FMZ", "D");
                    CALLAZA_m_VyplnSablonuPredkontacie(CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value, true);
                    CALLAZA_m_HandleUcet();
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleHZP :: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills account display fields from the templates. Only an unposted movement
        /// (CALLAZA_HPZAU N) gets its credit account touched; the other three are looked up
        /// whenever their template is set, and a lookup writes only when the chart query returns
        /// exactly one row.
        /// </summary>
        private void CALLAZA_m_HandleUcet()
        {
            string callaza_l_sSelect = "";
            CALLAZA_DataSupply callaza_l_DSUcty = null;

            try
            {
                if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "N")
                {
                    // StartsWith is true for an empty prefix, so the second test keeps an empty
                    // CALLAZA_EUP2 from selecting the default; a matching template takes the
                    // default pair for both the target and the display field.
                    if (callaza_i_sZaradenieMDFormat.StartsWith(CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value) && CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != "")
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value = callaza_i_sZaradenieMD;
                        CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = callaza_i_sZaradenieMDFormat;
                    }
                    else
                    {
                        if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
                        {
                            // Otherwise the display field is looked up from the template; the
                            // target field keeps its value.
                            callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value));
                            callaza_l_DSUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                            if (callaza_l_DSUcty.CALLAZA_p_Rows.Count == 1)
                            {
                                CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = callaza_l_DSUcty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                            }
                        }
                        else
                        {
                            // An empty template clears both credit fields.
                            CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value = "";
                            CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = "";
                        }
                    }
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value));
                    callaza_l_DSUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                    if (callaza_l_DSUcty.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = callaza_l_DSUcty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value));
                    callaza_l_DSUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                    if (callaza_l_DSUcty.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Value = callaza_l_DSUcty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value));
                    callaza_l_DSUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                    if (callaza_l_DSUcty.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Value = callaza_l_DSUcty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleUcet :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_DSUcty != null)
                {
                    callaza_l_DSUcty.Dispose();
                }
            }
        }

        /// <summary>
        /// Doubles each single quote and treats null as empty, so A'B becomes A''B inside a quoted
        /// SQL literal.
        /// </summary>
        private static string CALLAZA_m_SqlText(string callaza_a_sValue)
        {
            return (callaza_a_sValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Builds one insert fragment per ratio row, each starting with a line break, and runs
        /// header 33 plus all fragments as one command; with no rows the header runs alone.
        /// </summary>
        private void CALLAZA_m_InsertRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sSelect02 = "";
                foreach (System.Data.DataRow callaza_l_dr in callaza_i_dtZostatkovaCenaPomerna.Rows)
                {
                    callaza_l_sSelect02 += "\r\n" + callaza_i_sInsertRozpisUctovaniaNaStrediska02.Replace("callaza_IdKarty", callaza_i_sIDMajetok);
                    // Replacements run on the whole accumulated text, but only the newest fragment
                    // still holds placeholders, so each row's values land in its own fragment.
                    callaza_l_sSelect02 = callaza_l_sSelect02.Replace("callaza_IdPohybu", callaza_i_sIDPohyb);
                    callaza_l_sSelect02 = callaza_l_sSelect02.Replace("callaza_stredisko", callaza_l_dr["STR"].ToString());
                    callaza_l_sSelect02 = callaza_l_sSelect02.Replace("callaza_koeficient", callaza_l_dr["Koef"].ToString());
                    callaza_l_sSelect02 = callaza_l_sSelect02.Replace("callaza_CiastkaZC_STR", callaza_l_dr["CiastkaZC_STR"].ToString());
                    callaza_l_sSelect02 = callaza_l_sSelect02.Replace("callaza_CiastkaZCSM_STR", callaza_l_dr["CiastkaZCSM_STR"].ToString());
                }
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sInsertRozpisUctovaniaNaStrediska01 + callaza_l_sSelect02);
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_InsertRozpisUctovaniaNaStrediska :: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the cost-center rows of this card and movement with command 35.
        /// </summary>
        private void CALLAZA_m_DeleteRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sSelect = "";
                callaza_l_sSelect = callaza_i_sDeleteRozpisUctovaniaNaStrediska.Replace("callaza_IdKarty", callaza_i_sIDMajetok);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_IdPohybu", callaza_i_sIDPohyb);
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_l_sSelect);
            }
            catch (System.Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteRozpisUctovaniaNaStrediska :: " + ex.Message);
            }
        }

        #endregion
    }
}
