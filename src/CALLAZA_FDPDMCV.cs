/*
 * Drives a SAP Business One form that edits one record of the CALLAZA_MPOH user table, linked
 * through its first foreign key to a CALLAZA_MEM record, and turns it into journal entries.
 * Loading either establishes a fresh record or reads a stored one, then caches the load-time
 * prices in string fields that validation, recalculation and the checks read back. Item events go
 * through value checks and currency recalculation. The save, delete, posting and reversal paths
 * run stored procedures and record updates inside the company transaction, then refresh whichever
 * parent form is set.
 */
#region NAMESPACES: C#

using System;
using System.Collections;
using System.Data;
using System.Threading;

#endregion

#region NAMESPACES: SAP

using SAPbouiCOM;
using SAPbobsCOM;

#endregion

#region NAMESPACES: ADD-ON

using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

#endregion

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form for one partial disposal movement of a fixed asset card. The parent is either a
    /// CALLAZA_FDPDM or a CALLAZA_FDPPM form, and most methods branch on whichever of the two is
    /// set.
    /// </summary>
    public class CALLAZA_FDPDMCV : CALLAZA_Form
    {
		#region CALLAZA_i_lsVariables

		#region CALLAZA_i_lsObjects

		/// <summary>
		/// Set once the form starts closing. From then on CALLAZA_m_VALIDATE_BeforeActionTRUE skips
		/// every check, so validations fired while the form closes cannot show messages, reset
		/// amounts or cancel the event. Nothing in this class sets it back to false.
		/// </summary>
		private bool callaza_i_bFormClose;
        /// <summary>
        /// Set to true by CALLAZA_m_PridajDoklad just before it opens the CALLAZA_FZDOK form, and
        /// exposed through CALLAZA_p_PressedPridajDoklad. This class only ever sets it to true; the
        /// property setter is the only way to clear it.
        /// </summary>
        private bool callaza_i_bPressedPridajDoklad;
        /// <summary>
        /// Amount of the document most recently removed. CALLAZA_m_DeleteDoklad reads it before its
        /// stored procedure runs, and CALLAZA_m_RefreshSumaPohybu with "V" subtracts it from
        /// CALLAZA_ESUMA. It is reset to 0 when that method finds the movement already marked by
        /// CALLAZA_m_JeZauctovaneVyradenie. If the amount query returns no row, the previous value
        /// stays in place.
        /// </summary>
        private decimal callaza_i_dZmenaSumyPohybu;
        
        /// <summary>
        /// Button flags for the four account buttons, set by CALLAZA_m_HandleValueOfAccount just
        /// before it opens CALLAZA_FZUO, and readable and writable through the matching
        /// CALLAZA_p_Pressed properties. Each flag records whether CALLAZA_BMD, CALLAZA_BDAL,
        /// CALLAZA_BPMD or CALLAZA_BPDL opened that form. This class sets them to true and never
        /// clears them itself.
        /// </summary>
        private bool callaza_i_bPressed_VyradenieUctujMD;
		private bool callaza_i_bPressed_VyradenieUctujDAL;
		private bool callaza_i_bPressed_OdpisyUctujMD;
		private bool callaza_i_bPressed_OdpisyUctujDAL;
		/// <summary>
		/// Chosen by CALLAZA_m_NastavZauctovanie. The first is true only when both CALLAZA_EUP1 and
		/// CALLAZA_EUP2 hold a value; the second only when both CALLAZA_EUP3 and CALLAZA_EUP4 do.
		/// CALLAZA_m_ZauctujJournalEntries builds the first journal entry only under the first flag
		/// and the second entry only under the second, so with all four empty no entry is created.
		/// The second flag also guards every read of callaza_i_clsFDPUCV and
		/// callaza_i_dtZostatkovaCenaPomerna.
		/// </summary>
		private bool callaza_i_bZauctujCelkovuCenu;
		private bool callaza_i_bZauctujZostatkovuCenu;

		/// <summary>
		/// Memo prefixes for the two journal entries, loaded from the language texts under keys
		/// CALLAZA_FDPDMCV_01 and _02 when the form is built. CALLAZA_m_ZauctujJournalEntries puts
		/// the storno text in front when reversing, appends the CALLAZA_EIC value and cuts the
		/// result to at most 50 characters.
		/// </summary>
		private string callaza_i_sMemoJE1;
		private string callaza_i_sMemoJE2;

		/// <summary>
		/// Load-time prices in the local currency, stored as decimal strings by CALLAZA_m_LoadForm
		/// from the item values as loaded. They are the values the date validation restores, the
		/// limits CALLAZA_m_KontrolaHodnoty checks against, and the inputs
		/// CALLAZA_m_PrepocetSumyACeny hands to the business layer. Nothing in this class updates
		/// them after load, so they stay fixed while the user edits amounts.
		/// </summary>
		private string callaza_i_sCenaMajetku;
        private string callaza_i_sZostatkovaCena;
        private string callaza_i_sZostatkovaCenaDanova;
        private string callaza_i_sCenaMajetkuDanova;
        /// <summary>
        /// The CALLAZA_FDPUCV form opened by CALLAZA_m_ZauctujPohyb or CALLAZA_m_StornoPohybu with
        /// this form as parent. Its CALLAZA_p_StrediskoJePPR is read during posting whenever
        /// callaza_i_bZauctujZostatkovuCenu is true, so it must exist by then. It stays null if
        /// neither opener has run.
        /// </summary>
        private CALLAZA_FDPUCV callaza_i_clsFDPUCV;
        /// <summary>
        /// Per-row split of the second journal entry, filled by CALLAZA_m_SpracujZauctovanie from
        /// callaza_i_sSelectZostatkovaCenaPomerna. Each row supplies the STR, Koef, CiastkaZC_STR
        /// and CiastkaZCSM_STR columns that the journal lines and the insert command read. It is
        /// refilled on each posting that meets the split condition and otherwise keeps the table
        /// from an earlier run.
        /// </summary>
        private System.Data.DataTable callaza_i_dtZostatkovaCenaPomerna;

        /// <summary>
        /// System-currency counterparts of the four load-time prices above, set at load the same
        /// way from the CALLAZA_...SM items. Several paths test callaza_i_sCenaMajetkuSM against
        /// zero to decide whether the SM side is recalculated at all.
        /// </summary>
        private string callaza_i_sCenaMajetkuSM;
        private string callaza_i_sZostatkovaCenaSM;
        private string callaza_i_sZostatkovaCenaDanovaSM;
        private string callaza_i_sCenaMajetkuDanovaSM;

        /// <summary>
        /// Display settings read once in the constructor. The administration setting RateAccuracy
        /// is parsed with int.Parse, so a non-numeric value makes construction throw; the totals
        /// accuracy and the currency side come from the add-on. callaza_i_iAccuracy is the number
        /// of digits CALLAZA_m_VypocitajCenu rounds to. It is also passed, with the currency-side
        /// flag, when currency columns are added to the matrices.
        /// </summary>
        private int callaza_i_iRateAccuracy;
        private bool callaza_i_bDisplayCurrencyontheRight;
        private int callaza_i_iAccuracy;

        /// <summary>
        /// Taken from the CALLAZA_FDPPM parent's CALLAZA_p_FormFVPPMCV when that parent is used.
        /// When it is not null, load registers this form on the add-on. Each save or posting then
        /// calls its CALLAZA_m_ZobrazenieCiastocnychVyradeni with the current primary key and
        /// ignores any exception from that call.
        /// </summary>
        private CALLAZA_FVPPMCV callaza_i_clsFVPPMCV;
        /// <summary>
        /// At most one of these two is set, by CALLAZA_m_SettingParentForms. Every parent-specific
        /// branch in the class tests the CALLAZA_FDPDM field first.
        /// </summary>
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private CALLAZA_FDPPM callaza_i_clsFDPPM;
        private CALLAZA_AddOn callaza_i_clsAddOn;


        #endregion

        #region CALLAZA_i_sVariables

        /// <summary>
        /// Flag handed to the _GetINVCislo stored procedure; the value it returns becomes
        /// callaza_i_sInternyDoklad.
        /// </summary>
        private string callaza_i_sMajetok_Flag;
        /// <summary>
        /// Value obtained from CALLAZA_m_GetInventarneCislo at the start of
        /// CALLAZA_m_ZauctujJournalEntries. It is written as Reference2 on every journal line and
        /// header and stored in U_CALLAZA_IDOK. Both flag-writing methods reset it to empty once
        /// they have used it.
        /// </summary>
        private string callaza_i_sInternyDoklad;
        /// <summary>
        /// Table of the edited record (primary key item) and table of its parent record (first
        /// foreign key item). Saving updates both, while establishing the record, writing flags and
        /// deleting an unsaved record address only the first.
        /// </summary>
        private string callaza_i_sUserTableName;
        private string callaza_i_sUserTableNameForeign;
        private string callaza_i_sErrMsg;
        /// <summary>
        /// Col3 of the row last clicked in the CALLAZA_MDOK matrix. CALLAZA_m_VymazDoklad does
        /// nothing while it is empty. It is only ever assigned on a row click, so it keeps its last
        /// value until another row is clicked.
        /// </summary>
        private string callaza_i_sIdentifikatorMDOK;
        /// <summary>
        /// Copied from the first foreign key item during load. It fills the placeholders of the
        /// account-pair select, the proportional select, and the insert and delete of the split
        /// rows.
        /// </summary>
        private string callaza_i_sIDMajetok;
        /// <summary>
        /// Identifier of the movement, taken from the parent when a stored record is loaded. It is
        /// replaced with this form's primary key after a successful save or when a document is
        /// added. It fills the placeholders of the document, item and amount selects.
        /// </summary>
        private string callaza_i_sIDPohyb;
        /// <summary>
        /// Movement kind chosen during load. An empty stored value becomes "W" when CALLAZA_EZCM is
        /// non-zero and "C" otherwise; a stored value is kept as is. Every call of
        /// CALLAZA_m_PrepocetSumyACeny in this class sits behind a "W" test, and the value checks
        /// use different limits for the two kinds.
        /// </summary>
        private string callaza_i_sPriznakPohybu;
        /// <summary>
        /// Document identifier written through the setter-only CALLAZA_p_IDDokladu.
        /// CALLAZA_m_RefreshSumaPohybu with "P" adds that document's amount only when this field
        /// and callaza_i_sIDPohyb are both non-empty, then clears it.
        /// </summary>
        private string callaza_i_sIDDokladu;
        /// <summary>
        /// First value returned by callaza_i_sDM_SelectUdajeOMajetku for the card.
        /// CALLAZA_m_KontrolaHodnoty compares it with "2" to choose which pair of limits applies to
        /// a "W" movement.
        /// </summary>
        private string callaza_i_sUctPlan;
        /// <summary>
        /// Account pair read for the card when the select returns exactly one row; otherwise both
        /// stay empty. CALLAZA_m_HandleUcet uses them to fill CALLAZA_EDAL1 and CALLAZA_EDAL
        /// directly when the formatted value starts with the CALLAZA_EUP2 value.
        /// </summary>
        private string callaza_i_sZaradenieMD;
        private string callaza_i_sZaradenieMDFormat;
        /// <summary>
        /// Value of the CALLAZA_EUPn item behind the account button last pressed, exposed through
        /// CALLAZA_p_ValueOfAccount. An empty value stops CALLAZA_m_HandleValueOfAccount before any
        /// form opens.
        /// </summary>
        private string callaza_i_sValueOfAccount;

        /// <summary>
        /// Three rows, each holding a matrix UID, two column UIDs, "S" and an empty last entry. The
        /// array is passed by reference to the business methods that set column visibility and add
        /// currency columns, so those methods may change its contents.
        /// </summary>
        private string[,] callaza_i_aCols;

        /// <summary>
        /// SQL texts loaded from the form's SQL source file in CALLAZA_m_SettingFormSelects. Each
        /// use replaces the callaza_parameter placeholders by plain text substitution on a copy.
        /// The exceptions are callaza_i_sSelectZaradenieUcty and callaza_i_sDM_SelectUdajeOMajetku,
        /// which load replaces in place, so they hold the final statement afterwards. All stay
        /// empty when the form has no parent object.
        /// </summary>
        private string callaza_i_sDM_SelectVyradenie;
        private string callaza_i_sDM_SelectKontrolaVyradenia;
        private string callaza_i_sDM_SelectStatusVyradenie;
        private string callaza_i_sDM_SelectDoklady;
        private string callaza_i_sDM_SelectPolozky;
        private string callaza_i_sDM_SelectCenyMajetku;
        private string callaza_i_sDM_SelectSumaDokladu;
        private string callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia;
        private string callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom;
        private string callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom;
        private string callaza_i_sDM_SelectAcctCodePreSegmentovane;
        private string callaza_i_sDM_SelectUdajeOMajetku;
        private string callaza_i_sSelectKontrolaTU;
        private string callaza_i_sSelectZaradenieUcty;
        private string callaza_i_sSelectZostatkovaCenaPomerna;
        private string callaza_i_sInsertRozpisUctovaniaNaStrediska01;
        private string callaza_i_sInsertRozpisUctovaniaNaStrediska02;
        private string callaza_i_sDeleteRozpisUctovaniaNaStrediska;
        private string callaza_i_sDM_UpdatePriznakZauctovania;

        /// <summary>
        /// One select per CALLAZA_CSVM value; CALLAZA_m_VyplnSablonuPredkontacie picks among them.
        /// callaza_i_sDM_SelectUctovnaOsnova turns a CALLAZA_EUPn value into the formatted account
        /// that CALLAZA_m_HandleUcet writes.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaPredaj;
        private string callaza_i_sDM_SelectPredkontaciaLikvidacia;
        private string callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod;
        private string callaza_i_sDM_SelectPredkontaciaDarovanie;
        private string callaza_i_sDM_SelectPredkontaciaVecnyVklad;
        private string callaza_i_sDM_SelectPredkontaciaMankoSkody;
        private string callaza_i_sDM_SelectPredkontaciaSkody;
        private string callaza_i_sDM_SelectPredkontaciaDelimRestitucie;
        private string callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie;
        private string callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho;
        private string callaza_i_sDM_SelectUctovnaOsnova;

        #endregion

        #endregion

        #region CALLAZA_DESIGN_CLASS

        /// <summary>
        /// Order matters here. The parent fields must be set before the CALLAZA_FDPPM check and
        /// before the SQL texts load, because both read them. The memo texts are read with the form
        /// name passed in.
        /// </summary>
        public CALLAZA_FDPDMCV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Fixed values are the flag for the number procedure and the names of the two tables.
            // Everything else starts as "", so the later string comparisons with "" work before
            // load has run.
            this.callaza_i_sMajetok_Flag = "I";
            this.callaza_i_sInternyDoklad = "";
            this.callaza_i_sUserTableName = "CALLAZA_MPOH";
            this.callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
            this.callaza_i_sErrMsg = string.Empty;

            this.callaza_i_sIdentifikatorMDOK = "";
            this.callaza_i_sIDMajetok = "";
            this.callaza_i_sIDPohyb = "";
            this.callaza_i_sPriznakPohybu = "";
            this.callaza_i_sIDDokladu = "";
            this.callaza_i_sUctPlan = "";
            this.callaza_i_sZaradenieMD = "";
            this.callaza_i_sZaradenieMDFormat = "";
            this.callaza_i_sValueOfAccount = "";
            this.callaza_i_aCols = new string[,] { { "CALLAZA_MDOK", "Col92", "Col93", "S", "" }, 
                                               { "CALLAZA_MDOK", "Col102", "Col103", "S", "" }, 
                                               { "CALLAZA_MDOKP", "Col192", "Col193", "S", "" } };

            this.callaza_i_sDM_SelectVyradenie = "";
            this.callaza_i_sDM_SelectKontrolaVyradenia = "";
            this.callaza_i_sDM_SelectStatusVyradenie = "";
            this.callaza_i_sDM_SelectDoklady = "";
            this.callaza_i_sDM_SelectPolozky = "";
            this.callaza_i_sDM_SelectCenyMajetku = "";
            this.callaza_i_sDM_SelectSumaDokladu = "";
            this.callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = "";
            this.callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
            this.callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
            this.callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
            this.callaza_i_sDM_SelectUdajeOMajetku = "";
            this.callaza_i_sSelectKontrolaTU = "";
            this.callaza_i_sSelectZaradenieUcty = "";
            this.callaza_i_sSelectZostatkovaCenaPomerna = "";
            this.callaza_i_sInsertRozpisUctovaniaNaStrediska01 = "";
            this.callaza_i_sInsertRozpisUctovaniaNaStrediska02 = "";
            this.callaza_i_sDeleteRozpisUctovaniaNaStrediska = "";
            this.callaza_i_sDM_UpdatePriznakZauctovania = "";
            this.callaza_i_sDM_SelectPredkontaciaPredaj = "";
            this.callaza_i_sDM_SelectPredkontaciaLikvidacia = "";
            this.callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = "";
            this.callaza_i_sDM_SelectPredkontaciaDarovanie = "";
            this.callaza_i_sDM_SelectPredkontaciaVecnyVklad = "";
            this.callaza_i_sDM_SelectPredkontaciaMankoSkody = "";
            this.callaza_i_sDM_SelectPredkontaciaSkody = "";
            this.callaza_i_sDM_SelectPredkontaciaDelimRestitucie = "";
            this.callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = "";
            this.callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = "";
            this.callaza_i_sDM_SelectUctovnaOsnova = "";

            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            this.callaza_i_sMemoJE1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMCV_01");
            this.callaza_i_sMemoJE2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMCV_02");

            // CALLAZA_m_SettingParentForms decides which parent field is set.
            // CALLAZA_m_SettingFormSelects then fills the SQL texts, leaving them empty when there
            // is no parent object.
            this.CALLAZA_m_SettingParentForms();
			if (this.callaza_i_clsFDPPM != null)
                this.callaza_i_clsFVPPMCV = this.callaza_i_clsFDPPM.CALLAZA_p_FormFVPPMCV;
			this.CALLAZA_m_SettingFormSelects();

            string sRateAccuracy = "";
            // GetAdminInfo writes the setting into the ref string. int.Parse then throws a
            // FormatException for an empty or non-numeric value, which aborts construction.
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref sRateAccuracy);
            this.callaza_i_iRateAccuracy = int.Parse(sRateAccuracy);
            this.callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            this.callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Compares the parent's full runtime type name with two exact class names. A derived class
        /// or any other type leaves both parent fields null, and then every parent-specific branch
        /// in this class is skipped. Only one case can match, so both fields are never set
        /// together.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                string sParentFormClassName = this.CALLAZA_p_ParentObject.GetType().FullName;

                switch (sParentFormClassName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        this.callaza_i_clsFDPPM = (CALLAZA_FDPPM)this.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

		/// <summary>
		/// Fills every SQL text from the numbered entries of this form's SQL source file. The
		/// account-code select instead comes from entry 1 of the CALLAZA_FZUO file, whose path is
		/// built from the add-on's SQL directory and extension. With no parent object nothing is
		/// loaded and the fields stay empty strings.
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                this.callaza_i_sDM_SelectVyradenie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                this.callaza_i_sDM_SelectStatusVyradenie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                this.callaza_i_sDM_SelectDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                this.callaza_i_sDM_SelectPolozky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
                this.callaza_i_sDM_SelectCenyMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                this.callaza_i_sDM_SelectSumaDokladu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 25);
                this.callaza_i_sDM_SelectPredkontaciaPredaj = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                this.callaza_i_sDM_SelectPredkontaciaLikvidacia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
                this.callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
                this.callaza_i_sDM_SelectPredkontaciaDarovanie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                this.callaza_i_sDM_SelectPredkontaciaVecnyVklad = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                this.callaza_i_sDM_SelectPredkontaciaMankoSkody = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 16);
                this.callaza_i_sDM_SelectPredkontaciaSkody = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 17);
                this.callaza_i_sDM_SelectPredkontaciaDelimRestitucie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 18);
                this.callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 19);
                this.callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 20);
                this.callaza_i_sDM_SelectKontrolaVyradenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 21);
                this.callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 22);
                this.callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 28);
                this.callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 29);
                this.callaza_i_sDM_SelectAcctCodePreSegmentovane = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 26);
                this.callaza_i_sDM_SelectUdajeOMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 27);
                this.callaza_i_sSelectKontrolaTU = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 30);
                this.callaza_i_sSelectZaradenieUcty = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 31);
                this.callaza_i_sSelectZostatkovaCenaPomerna = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 32);
                this.callaza_i_sInsertRozpisUctovaniaNaStrediska01 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 33);
                this.callaza_i_sInsertRozpisUctovaniaNaStrediska02 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 34);
                this.callaza_i_sDeleteRozpisUctovaniaNaStrediska = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 35);
                this.callaza_i_sDM_UpdatePriznakZauctovania = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 36);
                this.callaza_i_sDM_SelectUctovnaOsnova = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + @"CALLAZA_FZUO" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
            }
        }

        #endregion

        #region CALLAZA_p_PROPERTIES

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Reads the business object from the add-on on every access rather than caching it.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return this.callaza_i_clsFDPDM;
            }
        }

        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get
            {
                return this.callaza_i_clsFDPPM;
            }
        }

        /// <summary>
        /// The four CALLAZA_p_Pressed properties give other code read and write access to the
        /// button flags set in CALLAZA_m_HandleValueOfAccount. This class itself reads none of them
        /// back.
        /// </summary>
        public bool CALLAZA_p_PressedVyradenieUctujMD
        {
            set
            {
                this.callaza_i_bPressed_VyradenieUctujMD = value;
            }

            get
            {
                return this.callaza_i_bPressed_VyradenieUctujMD;
            }
        }

        public bool CALLAZA_p_PressedVyradenieUctujDAL
        {
            set
            {
                this.callaza_i_bPressed_VyradenieUctujDAL = value;
            }

            get
            {
                return this.callaza_i_bPressed_VyradenieUctujDAL;
            }
        }

        public bool CALLAZA_p_PressedOdpisyUctujMD
        {
            set
            {
                this.callaza_i_bPressed_OdpisyUctujMD = value;
            }

            get
            {
                return this.callaza_i_bPressed_OdpisyUctujMD;
            }
        }

        public bool CALLAZA_p_PressedOdpisyUctujDAL
        {
            set
            {
                this.callaza_i_bPressed_OdpisyUctujDAL = value;
            }

            get
            {
                return callaza_i_bPressed_OdpisyUctujDAL;
            }
        }

        public string CALLAZA_p_ValueOfAccount
        {
            set
            {
                this.callaza_i_sValueOfAccount = value;
            }

            get
            {
                return this.callaza_i_sValueOfAccount;
            }
        }

        public bool CALLAZA_p_PressedPridajDoklad
        {
            set
            {
                this.callaza_i_bPressedPridajDoklad = value;
            }

            get
            {
                return this.callaza_i_bPressedPridajDoklad;
            }
        }

		public string CALLAZA_p_IDMajetok
        {
            get
            {
                return this.callaza_i_sIDMajetok;
            }
            set
            {
                this.callaza_i_sIDMajetok = value;
            }
        }

        public string CALLAZA_p_IDPohyb
        {
            get
            {
                return this.callaza_i_sIDPohyb;
            }
            set
            {
                this.callaza_i_sIDPohyb = value;
            }
        }

        /// <summary>
        /// Setter only. CALLAZA_m_RefreshSumaPohybu with "P" consumes the value and then assigns ""
        /// through this same setter.
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set
            {
                this.callaza_i_sIDDokladu = value;
            }
        }

        public string CALLAZA_p_MemoJE1
        {
            get
            {
                return this.callaza_i_sMemoJE1;
            }
        }

        public string CALLAZA_p_MemoJE2
        {
            get
            {
                return this.callaza_i_sMemoJE2;
            }
        }

        /// <summary>
        /// Returns "Y" only when CALLAZA_HPUO holds exactly "Y"; an empty or any other value gives
        /// "N". The result is passed to the business-layer CALLAZA_m_PrepocetSumyACeny.
        /// </summary>
        public string CALLAZA_p_Uplatni
        {
            get
            {
                if (this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value == "Y")
                    return "Y";
                else return "N";
            }
        }

        /// <summary>
        /// Converted value of CALLAZA_EDVM. It is passed to every date check, to
        /// CALLAZA_m_DatumUplatnenia for the stored procedures, and as the date placeholder of the
        /// proportional select.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get
            {
                return this.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
            }
        }

        /// <summary>
        /// Reads and writes CALLAZA_HZP through its converted value: only "Y" reads as true, and
        /// the setter writes "Y" or "N". CALLAZA_m_HandleComboCSVM uses the setter to switch it off
        /// for CALLAZA_CSVM value "Y".
        /// </summary>
        public bool CALLAZA_p_HZP
        {
            get 
            {
                if (this.CALLAZA_p_Items["CALLAZA_HZP"].CALLAZA_p_ValueConverted == "Y")
                    return true;
                else return false;
            }
            set
            {
                this.CALLAZA_p_Items["CALLAZA_HZP"].CALLAZA_p_ValueConverted = value ? "Y" : "N";
            }
        }

        #endregion

        #region CALLAZA_p_METHODS

        #region CALLAZA_FORM_EVENT

        /// <summary>
        /// The form is filled before the base load event runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
		}

		/// <summary>
		/// When the data process reports the record as only established, as
		/// CALLAZA_m_LoadAktivaciaVyradenie leaves it, the row is deleted on close. An abandoned
		/// new movement therefore leaves no row in CALLAZA_MPOH.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Vymazanie zaznamu
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

        #endregion

        #region CALLAZA_ITEM_EVENT

        /// <summary>
        /// Dispatches button presses before SAP acts on them. An exception from any handler is
        /// shown as a message and cancels the event. The base handler runs only while BubbleEvent
        /// is still true, so a failed save stops SAP from processing the press.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    // The standard button in update mode saves through CALLAZA_m_AktualizujPohyb,
                    // and a false result cancels the event. In the other modes the press passes
                    // straight to the base handler.
                    case "1":
                        if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        if (!this.CALLAZA_m_AktualizujPohyb())
                                BubbleEvent = false;
                        break;
                    // Deleting is allowed only in OK mode. In any other mode a language message is
                    // shown and nothing is deleted.
                    case "CALLAZA_BVP":
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            this.CALLAZA_m_VymazPohyb();
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "CALLAZA_BPD":
                        this.CALLAZA_m_PridajDoklad();
                        break;
                    case "CALLAZA_BVD":
                        this.CALLAZA_m_VymazDoklad();
                        break;
                    // Each account button opens CALLAZA_FZUO for its CALLAZA_EUPn value, then
                    // CALLAZA_m_ModeUpdate is called. That call also runs when the value was empty
                    // and no form opened.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                    case "CALLAZA_BPMD":
                    case "CALLAZA_BPDL":
                        this.CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;
                    // Posting starts only from OK mode. With unsaved changes the
                    // CALLAZA_m_Oznam_01 notice is shown instead.
                    case "CALLAZA_BZP":
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            this.CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            this.CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;
                    // Marks the item as changed. When the movement date passes check mode 2 and
                    // the movement is "W", it recalculates the local-currency figures for both
                    // data types; the SM figures follow only when the SM load-time price is
                    // non-zero. A failed date check here shows nothing and skips the
                    // recalculation.
                    case "CALLAZA_HPUO":
                        this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out this.callaza_i_sErrMsg, 2, this.CALLAZA_p_DatumPohybu))
                        {
                            if (this.callaza_i_sPriznakPohybu == "W")
                            {
                                this.CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                this.CALLAZA_m_PrepocetSumyACeny("FM", "2");

                                if (this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuSM) != 0)
                                {
                                    this.CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                    this.CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                }
                            }
                        }
                        break;
                    // Reversal path; its checks and messages are in CALLAZA_m_StornoPohybu.
                    case "CALLAZA_BSP":
                        this.CALLAZA_m_StornoPohybu();
                        break;
                    // Marks the checkbox as changed, then enables or restores the Z amount items
                    // according to its new value.
                    case "CALLAZA_HZP":
                        this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                        this.CALLAZA_m_HandleHZP();
                        break;
                }
            }
            catch(Exception exception)
            {
                BubbleEvent = false;
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(exception.Message, 1, "", "", "");
            }
            finally
            {
                if (BubbleEvent)
                    base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// A click on a row above 0 in CALLAZA_MDOK reloads CALLAZA_MDOKP for that document and
        /// keeps the document key for a later deletion. Clicks on row 0 or below only pass on to
        /// the base handler. The form is frozen while the matrix is rebuilt.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MDOK":
                    if (pVal.Row > 0)
                    {
                        CALLAZA_Matrix callaza_lcl_clsMatrixPolozky = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                        callaza_lcl_clsMatrixPolozky.CALLAZA_m_Clear();
                        this.CALLAZA_p_SboForm.Freeze(true);
                        this.callaza_i_sIdentifikatorMDOK = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3", pVal.Row);
                        // The items select needs both the document key and the movement
                        // identifier. Currency columns are added to the matrix after it is filled.
                        string sSelectPolozky = this.callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", this.callaza_i_sIdentifikatorMDOK);
                        sSelectPolozky = sSelectPolozky.Replace("callaza_parameter2", this.CALLAZA_p_IDPohyb);
                        callaza_lcl_clsMatrixPolozky.CALLAZA_m_SetMatrixFromDataSupply(sSelectPolozky);
                        this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);
                        callaza_lcl_clsMatrixPolozky.CALLAZA_m_SelectionModeAuto();
                        callaza_lcl_clsMatrixPolozky.CALLAZA_m_Update();
                        this.CALLAZA_p_SboForm.Freeze(false);
                    }
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Raises the closing flag before the base handler runs, so any validation fired during
        /// closing is skipped.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            this.callaza_i_bFormClose = true;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Checks amount and date items before SAP accepts them. Checks run only while the form is
        /// not closing, and only for items reported as changed. A failed check cancels the event,
        /// and the base handler runs only while BubbleEvent is still true.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (!this.callaza_i_bFormClose)
            {
                string sErrMsg;
                switch (pVal.ItemUID)
                {
                    // Movement amount in either currency. The date must pass check mode 2, then
                    // CALLAZA_m_KontrolaHodnoty must accept the value. For a "W" movement the
                    // other currency's amount is derived first, because
                    // CALLAZA_m_PrepocetSumyACeny reads CALLAZA_ESUMA for FM and CALLAZA_ESUMSM
                    // for SM. A date failure shows the message and sets both amounts to 0.
                    case "CALLAZA_ESUMA":
                    case "CALLAZA_ESUMSM":
                        if (pVal.ItemChanged)
                        {
                            // Kontrola operativneho datumu
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out sErrMsg, 2, this.CALLAZA_p_DatumPohybu))
                            {
                                // Kontrola hodnoty polozky
                                if (this.CALLAZA_m_KontrolaHodnoty(pVal.ItemUID, 0))
                                {
                                    if (this.callaza_i_sPriznakPohybu == "W")
                                    {
                                        if(pVal.ItemUID == "CALLAZA_ESUMA")
                                            this.CALLAZA_m_VypocitajCenu("FM", "");
                                        else
                                            this.CALLAZA_m_VypocitajCenu("SM", "");

                                        this.CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                        this.CALLAZA_m_PrepocetSumyACeny("FM", "2");

                                        if (this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuSM) != 0)
                                        {
                                            this.CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                            this.CALLAZA_m_PrepocetSumyACeny("SM", "2");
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
                                this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                                this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = "0";
                                BubbleEvent = false;
                            }
                        }
                        break;

                    // Z amount items. After the same date and value checks, the matching Z price
                    // is reduced from its load-time value: a callaza_i_sZostatkovaCena of 600 with
                    // CALLAZA_ESUMZ 150 gives CALLAZA_EZCM 450. Then the other currency's amount
                    // is derived, the CALLAZA_EUP values are reloaded with the Z flag on, and the
                    // formatted accounts are cleared and resolved again.
                    case "CALLAZA_ESUMZ":
                    case "CALLAZA_ESZD":
                    case "CALLAZA_ESUMZS":
                    case "CALLAZA_ESZDSM":
                        if(pVal.ItemChanged)
                        {
                            // Kontrola operativneho datumu
                            if(this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out sErrMsg, 2, this.CALLAZA_p_DatumPohybu))
                            {
                                // Kontrola hodnoty polozky
                                if (this.CALLAZA_m_KontrolaHodnoty(pVal.ItemUID, 0))
                                {
                                    switch(pVal.ItemUID)
                                    {
                                        case "CALLAZA_ESUMZ":
                                            // Each case subtracts from the load-time value, not
                                            // from the current item, so entering a new amount
                                            // replaces the earlier deduction instead of stacking
                                            // on it.
                                            decimal dUcet = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCena) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted);
                                            this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = dUcet.ToString();
                                            this.CALLAZA_m_VypocitajCenu("FMZ", "U");
                                            break;

                                        case "CALLAZA_ESZD":
                                            decimal dDanovy = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaDanova) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted);
                                            this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted = dDanovy.ToString();
                                            this.CALLAZA_m_VypocitajCenu("FMZ", "D");
                                            break;

                                        case "CALLAZA_ESUMZS":
                                            decimal dUcetSM = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaSM) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted);
                                            this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = dUcetSM.ToString();
                                            this.CALLAZA_m_VypocitajCenu("SMZ", "U");
                                            break;

                                        case "CALLAZA_ESZDSM":
                                            decimal dDanovySM = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaDanovaSM) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted);
                                            this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted = dDanovySM.ToString();
                                            this.CALLAZA_m_VypocitajCenu("SMZ", "D");
                                            break;
                                    }

                                    // Reloading can clear CALLAZA_EUP3 and CALLAZA_EUP4 when
                                    // CALLAZA_ESUMZ is zero and CALLAZA_ESUMA is not. In that case
                                    // the second journal entry is switched off before the accounts
                                    // are resolved again.
                                    this.CALLAZA_m_VyplnSablonuPredkontacie(this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value, true);
                                    this.CALLAZA_m_VymazPredkontacie();
                                    this.CALLAZA_m_HandleUcet();
                                }
                                else
                                {
                                    BubbleEvent = false;
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = "0";
                                BubbleEvent = false;
                            }
                        }
                        break;

                    // Movement date. A valid date recalculates the figures for a "W" movement. An
                    // invalid one shows the message, puts every price item back to its load-time
                    // value and sets every amount item to 0, so no figure computed for the
                    // rejected date remains.
                    case "CALLAZA_EDVM":
                        if (pVal.ItemChanged)
                        {
                            // Kontrola operativneho datumu
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out sErrMsg, 2, this.CALLAZA_p_DatumPohybu))
                            {
                                if (this.callaza_i_sPriznakPohybu == "W")
                                {
                                    this.CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                    this.CALLAZA_m_PrepocetSumyACeny("FM", "2");

                                    if (this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuSM) != 0)
                                    {
                                        this.CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                        this.CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                    }
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");

                                this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetku;
                                this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCena;
                                this.CALLAZA_p_Items["CALLAZA_ECMD"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetkuDanova;
                                this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCenaDanova;
                                this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetkuSM;
                                this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCenaSM;
                                this.CALLAZA_p_Items["CALLAZA_ECMDSM"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetkuDanovaSM;
                                this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCenaDanovaSM;
                                this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted = "0";
                            }
                        }
                        break;
                }
            }
            
            if(BubbleEvent)
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs after SAP has accepted the value and derives the other currency's amount again for
        /// each amount item. Unlike the before-action handler, it does so for "C" movements too.
        /// The item is then marked as changed whatever its UID.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                        this.CALLAZA_m_VypocitajCenu("FM", "");
                    break;
                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                        this.CALLAZA_m_VypocitajCenu("SM", "");
                    break;
                case "CALLAZA_ESUMZ":
                    if (pVal.ItemChanged)
                        this.CALLAZA_m_VypocitajCenu("FMZ", "U");
                    break;
                case "CALLAZA_ESZD":
                    if (pVal.ItemChanged)
                        this.CALLAZA_m_VypocitajCenu("FMZ", "D");
                    break;
                case "CALLAZA_ESUMZS":
                    if (pVal.ItemChanged)
                        this.CALLAZA_m_VypocitajCenu("SMZ", "U");
                    break;
                case "CALLAZA_ESZDSM":
                    if (pVal.ItemChanged)
                        this.CALLAZA_m_VypocitajCenu("SMZ", "D");
                    break;
            }

            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A new CALLAZA_CSVM value reapplies the CALLAZA_EUP values and enables or resets the Z
        /// items. Every combo selection is marked as changed.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CSVM":
                    if (pVal.ItemChanged)
                    {
                        this.CALLAZA_m_HandleComboCSVM(false);
                    }
                    break;
            }

            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Methods
		
        /// <summary>
        /// Loads the form in one of two ways, chosen by the parent's
        /// CALLAZA_p_PridajPohybCiastocneVyradenie flag: a new record is established, or the stored
        /// movement is read. Both paths then read the account pair and the card's plan value,
        /// derive the load-time prices and the movement kind, and set up SM visibility. The form
        /// ends in OK mode. Any exception is rethrown with the form and method name in front.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                bool bPridajVyradenie = false;
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    bPridajVyradenie = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajPohybCiastocneVyradenie;
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        bPridajVyradenie = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_PridajPohybCiastocneVyradenie;
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BSP", false);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BVP", false);
                        this.CALLAZA_p_Items["CALLAZA_HZP"].CALLAZA_p_SboItem.Visible = false;
                    }

                // For a new movement the parent's flag is cleared once the record exists. The next
                // form opened from the same parent therefore reads a stored movement unless the
                // flag is set again.
                if (bPridajVyradenie)
                {
                    this.CALLAZA_m_LoadAktivaciaVyradenie();

                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                        this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajPohybCiastocneVyradenie = false;
                    else
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                            this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_PridajPohybCiastocneVyradenie = false;

                    this.CALLAZA_m_SetItemsEnableZauctovane();
                }
                else
                {
                    this.CALLAZA_m_LoadVyradenie();
                    this.CALLAZA_m_SetItemsEnableZauctovane();
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                }

                // The card key is read only after either load path has filled the foreign key
                // item. The account-pair select is replaced in place, so its placeholder is gone
                // after the first load of this instance.
                this.callaza_i_sIDMajetok = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                this.callaza_i_sSelectZaradenieUcty = this.callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);

                System.Data.DataTable dtZzaradenie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectZaradenieUcty);
                // Exactly one row is required. No row, or several rows, leave both fields empty,
                // and CALLAZA_m_HandleUcet then looks CALLAZA_EUP2 up with
                // callaza_i_sDM_SelectUctovnaOsnova instead.
                if (dtZzaradenie.Rows.Count == 1)
                {
                    this.callaza_i_sZaradenieMD = dtZzaradenie.Rows[0]["U_CALLAZA_MD"].ToString();
                    this.callaza_i_sZaradenieMDFormat = dtZzaradenie.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                }

                // Only a new movement resolves its accounts here.
                if (bPridajVyradenie)
                    this.CALLAZA_m_HandleUcet();

                this.callaza_i_sDM_SelectUdajeOMajetku = this.callaza_i_sDM_SelectUdajeOMajetku.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                this.callaza_i_sUctPlan = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sDM_SelectUdajeOMajetku);

                // The load-time prices add the movement amount back onto the loaded price items:
                // CALLAZA_ESUMA 200 and CALLAZA_ECM 800 make callaza_i_sCenaMajetku "1000". The
                // Danova price adds the same CALLAZA_ESUMA to CALLAZA_ECMD, and the SM versions
                // use CALLAZA_ESUMSM.
                decimal dCenaMajetku = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted);
                this.callaza_i_sCenaMajetku = dCenaMajetku.ToString();

                dCenaMajetku = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_ValueConverted);
                this.callaza_i_sCenaMajetkuSM = dCenaMajetku.ToString();

                decimal dCenaMajetkuD = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ECMD"].CALLAZA_p_ValueConverted);
                this.callaza_i_sCenaMajetkuDanova = dCenaMajetkuD.ToString();

                dCenaMajetkuD = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ECMDSM"].CALLAZA_p_ValueConverted);
                this.callaza_i_sCenaMajetkuDanovaSM = dCenaMajetkuD.ToString();

                // The Z load-time values start from the item values and are raised only under the
                // condition below. A "C" movement with a zero CALLAZA_EZCM keeps them as loaded.
                decimal dZostatkovaCena = 0;
                decimal dZostatkovaCenaDanova = 0;
                decimal dZostatkovaCenaSM = 0;
                decimal dZostatkovaCenaDanovaSM = 0;
                this.callaza_i_sPriznakPohybu = this.CALLAZA_p_Items["CALLAZA_EPPOH"].CALLAZA_p_Value;

                dZostatkovaCena = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted);
                dZostatkovaCenaDanova = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted);
                dZostatkovaCenaSM = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted);
                dZostatkovaCenaDanovaSM = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted);

                // When CALLAZA_EZCM is non-zero or the kind is already "W", the movement amount is
                // added back only where the matching Z amount item is non-zero. For example,
                // CALLAZA_EZCM 450, CALLAZA_ESUMZ 150 and CALLAZA_ESUMA 200 give 650. The SM value
                // uses the same CALLAZA_ESUMZ test but adds CALLAZA_ESUMSM.
                if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted) != 0 || this.callaza_i_sPriznakPohybu == "W")
                {
                    if(this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted) != 0)
                    {
                        dZostatkovaCena = dZostatkovaCena + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
                        dZostatkovaCenaSM = dZostatkovaCenaSM + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
                    }

                    if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted) != 0)
                    {
                        dZostatkovaCenaDanova = dZostatkovaCenaDanova + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
                        dZostatkovaCenaDanovaSM = dZostatkovaCenaDanovaSM + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
                    }

                    // Only an empty stored kind is decided here and written back to CALLAZA_EPPOH.
                    // A stored "W" or "C" is kept as it is.
                    if (this.callaza_i_sPriznakPohybu == "")
                    {
                        this.callaza_i_sPriznakPohybu = "W";
                        this.CALLAZA_p_Items["CALLAZA_EPPOH"].CALLAZA_p_Value = this.callaza_i_sPriznakPohybu;
                    }
                }
                else
                {
                    if (this.callaza_i_sPriznakPohybu == "")
                    {
                        this.callaza_i_sPriznakPohybu = "C";
                        this.CALLAZA_p_Items["CALLAZA_EPPOH"].CALLAZA_p_Value = this.callaza_i_sPriznakPohybu;
                    }
                }

                this.callaza_i_sZostatkovaCena = dZostatkovaCena.ToString();
                this.callaza_i_sZostatkovaCenaDanova = dZostatkovaCenaDanova.ToString();
                this.callaza_i_sZostatkovaCenaSM = dZostatkovaCenaSM.ToString();
                this.callaza_i_sZostatkovaCenaDanovaSM = dZostatkovaCenaDanovaSM.ToString();

                // SM
                if (this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    this.CALLAZA_p_Items["CALLAZA_LCMSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_ECMDSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNCMS"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNCMS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    this.CALLAZA_p_Items["CALLAZA_LZCMSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNZCS"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNZCS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    this.CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    this.CALLAZA_p_Items["CALLAZA_LSUMZS"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNSZS"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_EMNSZS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;

                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, true, 80);
                }
                else
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, false, 0);
                }

                // The form ends in OK mode after all the assignments above, which is the mode the
                // delete and post buttons require.
                this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                // Registers this form on the add-on only when a CALLAZA_FVPPMCV form is linked
                // through the CALLAZA_FDPPM parent.
                if (this.callaza_i_clsFVPPMCV != null)
                    this.CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV = this;
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
        }

        /// <summary>
        /// Establishes the new record and fills its price items. The card identifier and
        /// CALLAZA_EIC come from whichever parent is set, and the add-on version goes to
        /// U_CALLAZA_VSG. On success the primary key item receives the new key, and prices come
        /// from the first row of the price select; with no row they stay as they were. An establish
        /// error is only shown, and the primary key item is not assigned.
        /// </summary>
        private void CALLAZA_m_LoadAktivaciaVyradenie()
        {
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;

            try
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                    this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                }
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    }

                string sUserTablePrimaryKey = "";

                // The shared additive-values collection is cleared right after the call. Later
                // updates in this class pass the same collection, and without the clear they would
                // write U_CALLAZA_VSG again.
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("VSG", this.callaza_i_sUserTableName, "U_CALLAZA_VSG", this.CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);

                CALLAZA_RecordResult resultRecordEstablish = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out sUserTablePrimaryKey, null, this.CALLAZA_p_AdditiveValues);

                this.CALLAZA_p_AdditiveValues.Clear();

                if (resultRecordEstablish.CALLAZA_p_IsError == false)
                {
                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sUserTablePrimaryKey;

                    string sSelectCenyMajetku = this.callaza_i_sDM_SelectCenyMajetku.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectCenyMajetku);

                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        // The price items are set through their converted values from the row's
                        // columns of the same names. All currency labels get the local currency.
                        CALLAZA_Row callaza_lcl_clsRow = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0];

                        //FM
                        this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_ECM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_EZCM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ECMD"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_ECMD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_EZCD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EMNCM"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        //SM
                        this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_ECMSM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EMNZC"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_EZCMSM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ECMDSM"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_ECMDSM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_EZCDSM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = callaza_lcl_clsRow.CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EMNS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        this.CALLAZA_p_Items["CALLAZA_EMNSZ"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultRecordEstablish.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadAktivaciaVyradenie :: " + ex.Message);
            }
            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
        }

        /// <summary>
        /// Reads a stored movement. The identifier comes from the parent, and the select is filled
        /// with it and the parent's card key. The items are set from the record, CALLAZA_CSVM
        /// handling runs in load mode, and the documents matrix is filled.
        /// </summary>
        private void CALLAZA_m_LoadVyradenie()
        {
		
            if (this.CALLAZA_p_ParentFormFDPDM != null)
            {
                this.CALLAZA_p_IDPohyb = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
            }
            else
                if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    this.CALLAZA_p_IDPohyb = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb;
                }

			//DAT_POHYB_KARTY
			string sSelectVyradenie = this.callaza_i_sDM_SelectVyradenie.Replace("callaza_parameter1", this.CALLAZA_p_IDPohyb);

            if (this.CALLAZA_p_ParentFormFDPDM != null)
            {
                sSelectVyradenie = sSelectVyradenie.Replace("callaza_parameter2", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
            }
            else
                if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    sSelectVyradenie = sSelectVyradenie.Replace("callaza_parameter2", this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
                }

			this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelectVyradenie);
			
			// Passing true makes CALLAZA_m_HandleComboCSVM reload only the CALLAZA_EUP values and
			// lock CALLAZA_HZP. It does not reset amounts the record already holds.
			this.CALLAZA_m_HandleComboCSVM(true);
			
            // Doklady
			this.CALLAZA_m_RefreshDoklady();
		}
		
		/// <summary>
		/// Runs the _GetINVCislo stored procedure, whose name is built from the add-on's namespace
		/// prefix and code, with the given flag. It returns column index 2 of the first result row.
		/// An error or an empty result shows the procedure's error text and returns "", which then
		/// goes into the journal entries as Reference2.
		/// </summary>
		private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
		{
			string DM_InvNum = "";
			
			try
			{
                CALLAZA_StoredProc callaza_lcl_clsStoredProc = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList alParams = new ArrayList();
                alParams.Add(callaza_a_sDM_Flag);

                CALLAZA_ResultSP resultSP = callaza_lcl_clsStoredProc.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", alParams);
                if (!resultSP.CALLAZA_p_IsError && !resultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    DM_InvNum = resultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
			}
			catch(Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message);
			}
			return DM_InvNum;
		}

        /// <summary>
        /// Deletes the movement through _DeleteVyradenieDM, with the movement key first and the
        /// card key second, then recalculates the card with "Y". It commits on success. Any failure
        /// is rethrown with the method name, and the finally block rolls back whatever transaction
        /// is still open.
        /// </summary>
        private void CALLAZA_m_DeleteVyradenie(int callaza_a_iPohybID, int callaza_a_iMajetokID)
        {
            try
            {
                CALLAZA_StoredProc callaza_lcl_clsStoredProc = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList alParams = new ArrayList();
                alParams.Add(callaza_a_iPohybID);
                alParams.Add(callaza_a_iMajetokID);

                // A transaction is started only when none is open. This lets
                // CALLAZA_m_SpracujZauctovanie run the deletion inside its own transaction, which
                // this method then commits.
                if (!this.CALLAZA_p_SboCompany.InTransaction)
                    this.CALLAZA_p_SboCompany.StartTransaction();

                CALLAZA_ResultSP resultSP = callaza_lcl_clsStoredProc.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteVyradenieDM", alParams);
                if (resultSP.CALLAZA_p_IsError)
                {
                    throw new Exception(resultSP.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    resultSP = this.CALLAZA_m_VypocetNaKarte(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                    if (resultSP.CALLAZA_p_IsError)
                    {
                        throw new Exception(resultSP.CALLAZA_p_ErrorDescription);
                    }
                    else this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteVyradenie :: " + ex.Message);
            }
            finally 
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
            }
        }
        
        /// <summary>
        /// Runs _StornoKartaMajetku with the card key, the literal "2", the movement key and the
        /// current user's signature. A procedure error is shown and returns false instead of
        /// throwing, and CALLAZA_m_SpracujZauctovanie then skips the rest of the reversal. Only
        /// exceptions from the call itself are rethrown.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool callaza_lcl_bResult = false;

            try
            {
                ArrayList alParams = new ArrayList();
                alParams.Add(callaza_a_iMajetokID);
                alParams.Add("2");
                alParams.Add(callaza_a_iPohybID);
                alParams.Add(this.CALLAZA_p_SboCompany.UserSignature);

                CALLAZA_ResultSP resultRunSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", alParams);
                if (resultRunSP.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultRunSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_lcl_bResult = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }

            return callaza_lcl_bResult;
        }

        /// <summary>
        /// Deletes one document of the movement through _DeleteKartaMajetku, with the card key, the
        /// literal "3", the document key and an empty last parameter. The document's amount is read
        /// first, using the movement key from item CALLAZA_EPOH@. A procedure error becomes an
        /// exception, so the calling transaction can be rolled back.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;
            try
            {
                string SelectSumaDokladu = this.callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);
                SelectSumaDokladu = SelectSumaDokladu.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());

                callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(SelectSumaDokladu);

                // Stores the amount of the document being deleted. CALLAZA_m_RefreshSumaPohybu
                // later subtracts it from the movement amount.
                if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    this.callaza_i_dZmenaSumyPohybu = this.CALLAZA_m_ParseDecimal(callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);

                ArrayList alParams = new ArrayList();
                alParams.Add(callaza_a_iMajetokID);
                alParams.Add("3");
                alParams.Add(callaza_a_iDokladID);
                alParams.Add("");

                CALLAZA_ResultSP resultRunSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", alParams);
                if (resultRunSP.CALLAZA_p_IsError)
                {
                    throw new Exception(resultRunSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + ex.Message);
            }
            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
        }
        
        /// <summary>
        /// Runs _VypocetNaKarte for the card with the add-on code, the date derived from the
        /// movement date and CALLAZA_HPUO, the recalculation flag, and this record's key as an
        /// integer. It does not throw: an exception becomes a fresh result with the message in
        /// CALLAZA_p_ErrorMsg. Callers decide from CALLAZA_p_IsError whether to commit.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA_ResultSP callaza_lcl_resultStoredProc;

            try
            {
                CALLAZA_StoredProc callaza_lcl_clsStoredProc = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList alParams = new ArrayList();
                alParams.Add(callaza_a_iMajetokID);
                alParams.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                string sDatumUplatnenia = this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(this.CALLAZA_p_DatumPohybu, this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value);
                alParams.Add(sDatumUplatnenia);
                alParams.Add(callaza_a_sPrepocetOdpisov);
                alParams.Add(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));

                callaza_lcl_resultStoredProc = callaza_lcl_clsStoredProc.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", alParams);
            }
            catch(Exception ex)
            {
                callaza_lcl_resultStoredProc = new CALLAZA_ResultSP();
                callaza_lcl_resultStoredProc.CALLAZA_p_ErrorMsg = ex.Message;
            }

            return callaza_lcl_resultStoredProc;
        }
			
        /// <summary>
        /// Returns the first column of the first row of the status select for the given key, or ""
        /// when no row comes back. CALLAZA_m_VymazPohyb deletes only for "N", and
        /// CALLAZA_m_PridajDoklad refuses to add a document when it gets "".
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string callaza_lcl_sResult = "";
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;

            try
            {
                string sSelectStatusVyradenie = this.callaza_i_sDM_SelectStatusVyradenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectStatusVyradenie);
                
                if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    callaza_lcl_sResult = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
            }

            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }

            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }

            return callaza_lcl_sResult;
        }

        /// <summary>
        /// Saves the movement. Five checks run in order, and the first failure shows its message
        /// and returns false: mandatory items, the movement date with mode 1, account resolution,
        /// the order of movement dates, and the date derived with CALLAZA_HPUO. The movement
        /// update, the CALLAZA_MEM update and, when CALLAZA_m_JeZauctovaneVyradenie is false, the
        /// card recalculation share one transaction. True is returned only after the commit.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool callaza_lcl_bResult = false;

            try
            {
                string sErrMsg = "";

                string sStatus = this.CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref sErrMsg))
                {
                    if(this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out sErrMsg, 1, this.CALLAZA_p_DatumPohybu))
                    {
                        // CALLAZA_m_NastavenieUctov copies or resolves the accounts into the four
                        // ...1 items before anything is written.
                        if(this.CALLAZA_m_NastavenieUctov(out sErrMsg))
                        {
                            if(this.CALLAZA_p_Bussiness.CALLAZA_m_OverenieDatumovPohybov(out sErrMsg, true, this.CALLAZA_p_DatumPohybu, this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, this.callaza_i_sIDPohyb))
                            {
                                if(this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuOdpisov(out sErrMsg, this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(this.CALLAZA_p_DatumPohybu, this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value), this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value))
                                {
                                    // The transaction is opened here; the retry loop reopens one
                                    // only when no transaction is active.
                                    this.CALLAZA_p_SboCompany.StartTransaction();

                                    // Nastavenie priznaku uzamknutia
                                    if (!this.CALLAZA_m_JeZauctovaneVyradenie(out sErrMsg))
                                    {
                                        // When CALLAZA_m_JeZauctovaneVyradenie returns false,
                                        // U_CALLAZA_PZAU and U_CALLAZA_LOCK are reset to "N" with
                                        // the update. Otherwise those flags are left as stored.
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                    }

                                    // A record update that fails with error -2039 is retried up to
                                    // CALLAZA_p_OpakujPar times. The wait grows linearly: with
                                    // OpakujPar = 3 the waits are 2 s, then 4 s, then 6 s. Any
                                    // other error, or success, ends the loop at once.
                                    int iOpakujPar = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                    CALLAZA_RecordResult resultRU = null;
                                    while (iOpakujPar > 0)
                                    {
                                        if (!this.CALLAZA_p_SboCompany.InTransaction)
                                            this.CALLAZA_p_SboCompany.StartTransaction();

                                        resultRU = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);

                                        if (resultRU.CALLAZA_p_IsError && resultRU.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                        {
                                            iOpakujPar--;
                                            Thread.Sleep((this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iOpakujPar) * 2000);
                                        }
                                        else
                                        {
                                            iOpakujPar = 0;
                                        }
                                    }

                                    // Cleared after the loop, so a later update that reuses the
                                    // collection does not write the flags again.
                                    this.CALLAZA_p_AdditiveValues.Clear();

                                    // A failed movement update is shown and nothing else is
                                    // written. The finally block rolls the transaction back and
                                    // forces false.
                                    if (resultRU.CALLAZA_p_IsError)
                                    {
                                        this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + resultRU.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    else
                                    {
                                        // The CALLAZA_MEM record, keyed by the first foreign key
                                        // item, is updated with the form's changed items and no
                                        // extra values.
                                        resultRU = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameForeign, this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, this.CALLAZA_p_ItemsChanged, null);
                                        if (resultRU.CALLAZA_p_IsError)
                                        {
                                            this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + resultRU.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                        }
                                        else
                                        {
                                            callaza_lcl_bResult = true;
                                            // After both writes succeed, the movement identifier
                                            // becomes this record's key and CALLAZA_HPUO is
                                            // disabled, as for a loaded movement.
                                            this.callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                                            // Only when CALLAZA_m_JeZauctovaneVyradenie is false
                                            // does the card get recalculated; a failure there
                                            // rolls back both updates and returns false. Otherwise
                                            // the commit happens without recalculation.
                                            if (!this.CALLAZA_m_JeZauctovaneVyradenie(out sErrMsg))
                                            {
                                                CALLAZA_ResultSP resultSP = this.CALLAZA_m_VypocetNaKarte(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                                                if (resultSP.CALLAZA_p_IsError)
                                                {
                                                    callaza_lcl_bResult = false;
                                                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                                else this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                            }
                                            else this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                            
                                            // The parent is refreshed only after a commit.
                                            if (callaza_lcl_bResult)
                                            {
                                                if (this.CALLAZA_p_ParentFormFDPDM != null)
                                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                else
                                                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                                                        this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                            }
                                        }
                                    }

                                    // The linked CALLAZA_FVPPMCV form is refreshed even when an
                                    // update failed, and any exception from it is ignored, so it
                                    // cannot change the result.
                                    if (this.callaza_i_clsFVPPMCV != null)
                                    {
                                        try
                                        {
                                            this.callaza_i_clsFVPPMCV.CALLAZA_m_ZobrazenieCiastocnychVyradeni(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message);
            }
            finally
            {
                // A transaction still open here means a step failed or threw. It is rolled back
                // and the result forced to false, which also covers the exception path.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_lcl_bResult = false;
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_lcl_bResult;
        }
				
		/// <summary>
		/// Deletes a movement whose status is "N", after the same date checks as saving, except
		/// that the date-order check gets false instead of true. On success the parent is refreshed
		/// and this form closes; each failed check shows its message and leaves the form open.
		/// Errors from the deletion itself propagate to the item event handler.
		/// </summary>
		private void CALLAZA_m_VymazPohyb()
		{	
			if(this.CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                if(this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out this.callaza_i_sErrMsg, 1, this.CALLAZA_p_DatumPohybu))
                {
                    if(this.CALLAZA_p_Bussiness.CALLAZA_m_OverenieDatumovPohybov(out this.callaza_i_sErrMsg, false, this.CALLAZA_p_DatumPohybu, this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, this.callaza_i_sIDPohyb))
                    {
                        if(this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuOdpisov(out this.callaza_i_sErrMsg, this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(this.CALLAZA_p_DatumPohybu, this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value), this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value))
                        {
                            this.CALLAZA_m_DeleteVyradenie(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            else
                                if (this.CALLAZA_p_ParentFormFDPPM != null)
                                    this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
			else
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
			}
		}

        /// <summary>
        /// Starts a reversal. CALLAZA_m_JeZauctovaneVyradenie must return true and the date must
        /// pass mode 1. The first value of the later-movements select must be "0", and so must the
        /// first value of the later-depreciation select for the derived date. Only then, and only
        /// with journal entry permission, CALLAZA_FDPUCV opens with CALLAZA_p_Storno set. Each
        /// failed check shows its own language message.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string sErrMsg = "";
            string sSelectStorno = "";

            try
            {
             if(this.CALLAZA_m_JeZauctovaneVyradenie(out sErrMsg))
             {
                if(this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out sErrMsg, 1, this.CALLAZA_p_DatumPohybu))
                {
                    sSelectStorno = this.callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    sSelectStorno = sSelectStorno.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                    // Anything other than the exact text "0", including an empty result, blocks
                    // the reversal.
                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelectStorno) == "0")
                    {
                        sSelectStorno = this.callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        sSelectStorno = sSelectStorno.Replace("callaza_parameter3", this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(this.CALLAZA_p_DatumPohybu, this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value));
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelectStorno) == "0")
                        {
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            {
                                // The form is frozen before CALLAZA_FDPUCV opens. The finally
                                // block unfreezes and updates it on every path, including those
                                // where it was never frozen.
                                this.CALLAZA_p_SboForm.Freeze(true);
                                this.callaza_i_clsFDPUCV = (CALLAZA_FDPUCV)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true);
                                this.callaza_i_clsFDPUCV.CALLAZA_p_Storno = true;
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                        this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                }
             }
             else
             {
                 this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                 this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
             }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

		/// <summary>
		/// Opens CALLAZA_FZDOK only for a saved movement. The button flag and the movement
		/// identifier are set first, so they already hold their values when that form is created.
		/// </summary>
		private void CALLAZA_m_PridajDoklad()
		{
			string sStatus = this.CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			
			if (sStatus != "")
			{
				this.callaza_i_bPressedPridajDoklad = true;
				this.callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
				this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
			}
			else
			{
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
			}
		}
		
		/// <summary>
		/// Removes the clicked document inside a transaction. The document is deleted, and the
		/// movement amount is reduced and saved by CALLAZA_m_RefreshSumaPohybu with "V", whose
		/// finally block ends any open transaction. Then the matrices and the parent are refreshed.
		/// An exception rolls back any open transaction and is rethrown with the method name.
		/// </summary>
		private void CALLAZA_m_VymazDoklad()
		{
			try
			{
				if (this.callaza_i_sIdentifikatorMDOK != "")
				{
                    this.CALLAZA_p_SboCompany.StartTransaction();

                    // Vymazanie dokladu
                    this.CALLAZA_m_DeleteDoklad(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.callaza_i_sIdentifikatorMDOK));

                    // Zmena sumy pohybu
                    this.CALLAZA_m_RefreshSumaPohybu("V");

                    // Doklady
                    this.CALLAZA_m_RefreshDoklady();

                    // CALLAZA_FDPDM
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                        this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    else
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                            this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
				}
			}
			catch (Exception ex)
			{
				if (this.CALLAZA_p_SboCompany.InTransaction)
					this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + ex.Message);
			}
		}

        /// <summary>
        /// Writes the journal entries for a posting or a reversal inside one transaction. Accounts
        /// are resolved first, and the split table is loaded when the second entry is split by STR
        /// rows. A posting then writes the flags, stores the split rows, commits and locks the
        /// form. A reversal copies the movement to the reversed records, removes the split rows and
        /// deletes the movement. finally rolls back any open transaction; true only follows a
        /// completed path.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD1, bool callaza_a_bCostingCodeDAL1, bool callaza_a_bProjectCodeMD1, bool callaza_a_bProjectCodeDAL1, string callaza_a_sRef1_1, bool callaza_a_bCostingCodeMD2, bool callaza_a_bCostingCodeDAL2, bool callaza_a_bProjectCodeMD2, bool callaza_a_bProjectCodeDAL2, string callaza_a_sRef1_2, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
        {
            bool callaza_lcl_bZauctovane = false;

            try
            {
                if (this.CALLAZA_m_NastavenieUctov(out this.callaza_i_sErrMsg))
                {
                    this.CALLAZA_p_SboCompany.StartTransaction();

                    this.CALLAZA_m_NastavZauctovanie();

                    // The split needs three things: the second entry, a CALLAZA_FDPUCV reporting
                    // CALLAZA_p_StrediskoJePPR, and the debit costing flag of the second entry.
                    // The same test guards the split lines, the U_CALLAZA_OCR value and the insert
                    // below. Because && is evaluated first, callaza_i_clsFDPUCV is read only when
                    // the second entry is on.
                    if ((this.callaza_i_bZauctujZostatkovuCenu && this.callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR) & callaza_a_bCostingCodeMD2)
                    {
                        // The select's placeholders take the movement identifier, the card key and
                        // the movement date.
                        string sSelectZostatkovaCenaPomerna = this.callaza_i_sSelectZostatkovaCenaPomerna.Replace("callaza_IdPohybu", this.CALLAZA_p_IDPohyb);
                        sSelectZostatkovaCenaPomerna = sSelectZostatkovaCenaPomerna.Replace("callaza_parameter", this.callaza_i_sIDMajetok);
                        sSelectZostatkovaCenaPomerna = sSelectZostatkovaCenaPomerna.Replace("callaza_DatumUctovania", this.CALLAZA_p_DatumPohybu);

                        this.callaza_i_dtZostatkovaCenaPomerna = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelectZostatkovaCenaPomerna);
                    }

                    this.CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD1, callaza_a_bCostingCodeDAL1,
                                                      callaza_a_bProjectCodeMD1, callaza_a_bProjectCodeDAL1,
                                                      callaza_a_sRef1_1, callaza_a_bCostingCodeMD2,
                                                      callaza_a_bCostingCodeDAL2, callaza_a_bProjectCodeMD2,
                                                      callaza_a_bProjectCodeDAL2, callaza_a_sRef1_2,
                                                      callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    if (!callaza_a_bStorno)
                    {
                        // CALLAZA_p_Riesenie2039 chooses how the flags are written: through the
                        // SQL text in callaza_i_sDM_UpdatePriznakZauctovania, or through a record
                        // update with additive values.
                        if (CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039)
                            this.CALLAZA_m_UpdatePriznakZauctovania(ref callaza_a_bCostingCodeMD2);
                        else
                            this.CALLAZA_m_NastavPriznakZauctovania(ref callaza_a_bCostingCodeMD2);

                        if ((this.callaza_i_bZauctujZostatkovuCenu && this.callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR) & callaza_a_bCostingCodeMD2)
                        {
                            this.CALLAZA_m_InsertRozpisUctovaniaNaStrediska();
                        }

                        if (this.CALLAZA_p_SboCompany.InTransaction)
                            this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                        callaza_lcl_bZauctovane = true;

                        // The local item is set to "Y" so CALLAZA_m_SetItemsEnableZauctovane
                        // disables the editable items and action buttons.
                        this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                        this.CALLAZA_m_SetItemsEnableZauctovane();
                        this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        else
                            if (this.CALLAZA_p_ParentFormFDPPM != null)
                                this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

                        if (this.callaza_i_clsFVPPMCV != null)
                        {
                            try
                            {
                                this.callaza_i_clsFVPPMCV.CALLAZA_m_ZobrazenieCiastocnychVyradeni(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // A reversal continues only when the copy succeeds; otherwise false is
                        // returned and the finally block rolls back. CALLAZA_m_DeleteVyradenie
                        // commits the open transaction itself, so the InTransaction test that
                        // follows finds it already ended.
                        if (this.CALLAZA_m_KopirujDoStornovanych(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            this.CALLAZA_m_DeleteRozpisUctovaniaNaStrediska();
                            this.CALLAZA_m_DeleteVyradenie(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

                            if (this.CALLAZA_p_SboCompany.InTransaction)
                                this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                            callaza_lcl_bZauctovane = true;

                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            else
                                if (this.CALLAZA_p_ParentFormFDPPM != null)
                                    this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                        }
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message);
            }
            finally
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
            }

            return callaza_lcl_bZauctovane;
        }
		
		/// <summary>
		/// Checks that the movement can be posted, then opens CALLAZA_FDPUCV. The movement must
		/// exist for the kind in callaza_i_sPriznakPohybu, CALLAZA_m_JeZauctovaneVyradenie must
		/// return false, and the Z price check must pass. With SM records enabled and
		/// system-currency editing blocked, a message replaces the form, and without journal entry
		/// permission nothing opens.
		/// </summary>
		private void CALLAZA_m_ZauctujPohyb()
		{
			string callaza_lcl_sErrMsg = "";
			
            try
            {
                this.CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();
                this.CALLAZA_p_SboForm.Freeze(true);

                // Kontrola existencie pohybu vyradenia majetku
                if (this.CALLAZA_m_ExistPohybVyradenie(out callaza_lcl_sErrMsg))
                {
                    // Kontrola ci uz nie je pohyb zauctovany
                    if (!this.CALLAZA_m_JeZauctovaneVyradenie(out callaza_lcl_sErrMsg))
                    {
                        // Kontrola zostatkovej ceny
                        if (this.CALLAZA_m_KontrolaZostatkovejCeny(out callaza_lcl_sErrMsg))
                        {
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && this.CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing == true)
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                            }
                            else
                            {
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    this.callaza_i_clsFDPUCV = (CALLAZA_FDPUCV)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true);
                                }
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_SboApplication.MessageBox(callaza_lcl_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_SboApplication.MessageBox(callaza_lcl_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_lcl_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
		}
		
		//priznak zauctovania odpisu v DAT_POHYB_KARTY
        private void CALLAZA_m_NastavPriznakZauctovania(ref bool callaza_a_bCostingCodeMD2)
        {
            CALLAZA_RecordResult resultRecordUpdate = null;

            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", this.callaza_i_sUserTableName, "U_CALLAZA_IDOK", this.callaza_i_sInternyDoklad);

            if ((this.callaza_i_bZauctujZostatkovuCenu && this.callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR) & callaza_a_bCostingCodeMD2)
            {
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PPR", this.callaza_i_sUserTableName, "U_CALLAZA_OCR", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value);
            }

            resultRecordUpdate = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);

            this.CALLAZA_p_AdditiveValues.Clear();
            this.callaza_i_sInternyDoklad = "";

            if (resultRecordUpdate.CALLAZA_p_IsError == true)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " + resultRecordUpdate.CALLAZA_p_ErrorDescription);
            }
        }

        //priznak zauctovania odpisu v DAT_POHYB_KARTY V2039
        private void CALLAZA_m_UpdatePriznakZauctovania(ref bool callaza_a_bCostingCodeMD2)
        {
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;
            try
            {
                string sSelectUpdatePZAUInACOM = this.callaza_i_sDM_UpdatePriznakZauctovania.Replace("callaza_parameter1", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                sSelectUpdatePZAUInACOM = sSelectUpdatePZAUInACOM.Replace("callaza_parameter2", this.callaza_i_sInternyDoklad);

                if ((this.callaza_i_bZauctujZostatkovuCenu && this.callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR) & callaza_a_bCostingCodeMD2)
                {
                    sSelectUpdatePZAUInACOM = sSelectUpdatePZAUInACOM.Replace("callaza_parameter3", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value.Replace("'", "''"));
                }
                else
                {
                    sSelectUpdatePZAUInACOM = sSelectUpdatePZAUInACOM.Replace("callaza_parameter3", "");
                }

                callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectUpdatePZAUInACOM);

                this.callaza_i_sInternyDoklad = "";
            }
            catch (Exception ex)
            {
                throw new Exception("CALLAZA_m_UpdatePriznakZauctovania :: " + ex.Message);
            }
            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
        }

        /// <summary>
        /// Builds up to two journal entries. The first, under callaza_i_bZauctujCelkovuCenu, debits
        /// CALLAZA_EMD1 and credits CALLAZA_EDAL1 with CALLAZA_ESUMA. The second, under
        /// callaza_i_bZauctujZostatkovuCenu, credits CALLAZA_EPDL1 with CALLAZA_ESUMZ and debits
        /// CALLAZA_EPMD1 either in one line or in one line per split row. Cost dimensions, projects
        /// and branch come from the parent form; references, date and series come from the
        /// arguments.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD1, bool callaza_a_bCostingCodeDAL1,
                                                  bool callaza_a_bProjectCodeMD1, bool callaza_a_bProjectCodeDAL1,
                                                  string callaza_a_sRef1_1, bool callaza_a_bCostingCodeMD2,
                                                  bool callaza_a_bCostingCodeDAL2, bool callaza_a_bProjectCodeMD2,
                                                  bool callaza_a_bProjectCodeDAL2, string callaza_a_sRef1_2,
                                                  bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
			//inventarne cislo ako priznak
			this.callaza_i_sInternyDoklad = this.CALLAZA_m_GetInventarneCislo(this.callaza_i_sMajetok_Flag);

            string sStorno = "";
            double dblSuma = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
            double dblSumaSM = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
            // A reversal posts the same lines with both amounts negated and puts the storno text
            // in front of every memo; for example, CALLAZA_ESUMA 1000 is posted as -1000.
            if (callaza_a_bStorno)
            {
                dblSuma = -1 * dblSuma;
                dblSumaSM = -1 * dblSumaSM;
                sStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }

            //CALLAZA_PredkontBezZC_PoUcte
            string callaza_lcl_sRemark;
            if (callaza_i_bZauctujCelkovuCenu)
            {
                CALLAZA_JournalEntries callaza_lcl_clsJE1 = new CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
                CALLAZA_JournalEntriesLine callaza_lcl_clsJE1Debit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                callaza_lcl_clsJE1Debit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
                callaza_lcl_clsJE1Debit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
                callaza_lcl_clsJE1Debit.CALLAZA_p_Debit = dblSuma;

                // The system-currency amount is set on a line only when SM records are enabled.
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    callaza_lcl_clsJE1Debit.CALLAZA_p_DebitSys = dblSumaSM;

                // With a CALLAZA_FDPDM parent, all five cost dimensions come from CALLAZA_EKST1 to
                // CALLAZA_EKST5. A CALLAZA_FDPPM parent supplies only the first, from
                // CALLAZA_CKST. With the flag off, all five are set to empty.
                if (callaza_a_bCostingCodeMD1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode = "";
                    callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode2 = "";
                    callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode3 = "";
                    callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode4 = "";
                    callaza_lcl_clsJE1Debit.CALLAZA_p_CostingCode5 = "";
                }
                if (callaza_a_bProjectCodeMD1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE1Debit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE1Debit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE1Debit.CALLAZA_p_ProjectCode = "";
                }
                callaza_lcl_clsJE1Debit.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_lcl_clsJE1Debit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_lcl_clsJE1Debit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE1 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                // Math.Min keeps a memo shorter than 50 characters whole and stops Substring from
                // running past the end of the text.
                callaza_lcl_clsJE1Debit.CALLAZA_p_LineMemo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                // The branch ID is set only when branches are enabled, and comes from the parent's
                // CALLAZA_CBPL.
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                        callaza_lcl_clsJE1Debit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                            callaza_lcl_clsJE1Debit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }

                // The credit line mirrors the debit line with the two accounts swapped, and uses
                // the DAL1 flags for cost dimensions and project.
                CALLAZA_JournalEntriesLine callaza_lcl_clsJE1Credit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                callaza_lcl_clsJE1Credit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
                callaza_lcl_clsJE1Credit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
                callaza_lcl_clsJE1Credit.CALLAZA_p_Credit = dblSuma;

                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    callaza_lcl_clsJE1Credit.CALLAZA_p_CreditSys = dblSumaSM;

                if (callaza_a_bCostingCodeDAL1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                        callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode = "";
                    callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode2 = "";
                    callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode3 = "";
                    callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode4 = "";
                    callaza_lcl_clsJE1Credit.CALLAZA_p_CostingCode5 = "";
                }
                if (callaza_a_bProjectCodeDAL1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE1Credit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE1Credit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE1Credit.CALLAZA_p_ProjectCode = "";
                }
                callaza_lcl_clsJE1Credit.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_lcl_clsJE1Credit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_lcl_clsJE1Credit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE1 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                callaza_lcl_clsJE1Credit.CALLAZA_p_LineMemo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                        callaza_lcl_clsJE1Credit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                            callaza_lcl_clsJE1Credit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }

                // The reference and tax dates are both the parsed date argument. A series of 0
                // leaves the series unset.
                callaza_lcl_clsJE1.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                callaza_lcl_clsJE1.CALLAZA_p_TaxDate = callaza_lcl_clsJE1.CALLAZA_p_ReferenceDate;

                if (callaza_a_iSeries != 0)
                    callaza_lcl_clsJE1.CALLAZA_p_Series = callaza_a_iSeries;

                callaza_lcl_clsJE1.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                // The header project code is filled when either line's project flag is on.
                if (callaza_a_bProjectCodeMD1 | callaza_a_bProjectCodeDAL1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE1.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE1.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE1.CALLAZA_p_ProjectCode = "";
                }
                callaza_lcl_clsJE1.CALLAZA_p_Reference = callaza_a_sRef1_1;
                callaza_lcl_clsJE1.CALLAZA_p_Reference3 = callaza_a_sRef3;
                callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE1 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                callaza_lcl_clsJE1.CALLAZA_p_Memo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                // Both lines are added before the entry itself is added.
                callaza_lcl_clsJE1.CALLAZA_m_JournalEntriesLineAdd(callaza_lcl_clsJE1Debit);
                callaza_lcl_clsJE1.CALLAZA_m_JournalEntriesLineAdd(callaza_lcl_clsJE1Credit);

                callaza_lcl_clsJE1.CALLAZA_m_JournalEntriesAdd(callaza_lcl_clsJE1);
            }

            //CALLAZA_PredkontBezZC_PoUcteZC
            if (callaza_i_bZauctujZostatkovuCenu)
            {

                CALLAZA_JournalEntries callaza_lcl_clsJE2 = new CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
                // With a split, each row of callaza_i_dtZostatkovaCenaPomerna gives one debit line
                // with that row's amounts, and its STR value as the first cost dimension. The
                // single credit line carries CALLAZA_ESUMZ. Rows of 100 and 50 with CALLAZA_ESUMZ
                // 150 give debits of 100 and 50 and a credit of 150, so the rows must add up to
                // CALLAZA_ESUMZ for the entry to balance.
                if (this.callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR & callaza_a_bCostingCodeMD2)
                {
                    foreach (DataRow callaza_lcl_row in this.callaza_i_dtZostatkovaCenaPomerna.Rows)
                    {
                        dblSuma = this.CALLAZA_m_ParseDouble(callaza_lcl_row["CiastkaZC_STR"].ToString());
                        dblSumaSM = this.CALLAZA_m_ParseDouble(callaza_lcl_row["CiastkaZCSM_STR"].ToString());
                        if (callaza_a_bStorno)
                        {
                            dblSuma = -1 * dblSuma;
                            dblSumaSM = -1 * dblSumaSM;
                        }

                        CALLAZA_JournalEntriesLine callaza_lcl_clsJE2Debit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                        callaza_lcl_clsJE2Debit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EPMD1"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Debit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EPDL1"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Debit.CALLAZA_p_Debit = dblSuma;

                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            callaza_lcl_clsJE2Debit.CALLAZA_p_DebitSys = dblSumaSM;

                        callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode = callaza_lcl_row["STR"].ToString();
                        if (callaza_a_bProjectCodeMD2)
                        {
                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                            {
                                callaza_lcl_clsJE2Debit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                            }
                            else 
                                if (this.CALLAZA_p_ParentFormFDPPM != null)
                                {
                                    callaza_lcl_clsJE2Debit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                                }
                        }
                        else
                        {
                            callaza_lcl_clsJE2Debit.CALLAZA_p_ProjectCode = "";
                        }
                        callaza_lcl_clsJE2Debit.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                        callaza_lcl_clsJE2Debit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                        callaza_lcl_clsJE2Debit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                        callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Debit.CALLAZA_p_LineMemo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                                callaza_lcl_clsJE2Debit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                            else 
                                if (this.CALLAZA_p_ParentFormFDPPM != null)
                                    callaza_lcl_clsJE2Debit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                        }

                        callaza_lcl_clsJE2.CALLAZA_m_JournalEntriesLineAdd(callaza_lcl_clsJE2Debit);
                    }

                    // dblSuma is reset to the total after the loop, because the loop left the last
                    // row's amount in it and the credit line below reads it.
                    dblSuma = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted);
                    dblSumaSM = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted);
                    if (callaza_a_bStorno)
                    {
                        dblSuma = -1 * dblSuma;
                        dblSumaSM = -1 * dblSumaSM;
                    }
                }
                else
                {
                    dblSuma = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted);
                    dblSumaSM = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted);
                    if (callaza_a_bStorno)
                    {
                        dblSuma = -1 * dblSuma;
                        dblSumaSM = -1 * dblSumaSM;
                    }

                    CALLAZA_JournalEntriesLine callaza_lcl_clsJE2Debit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                    callaza_lcl_clsJE2Debit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EPMD1"].CALLAZA_p_Value;
                    callaza_lcl_clsJE2Debit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EPDL1"].CALLAZA_p_Value;
                    callaza_lcl_clsJE2Debit.CALLAZA_p_Debit = dblSuma;

                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                        callaza_lcl_clsJE2Debit.CALLAZA_p_DebitSys = dblSumaSM;


                    if (callaza_a_bCostingCodeMD2)
                    {
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                            callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                            callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                            callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                            callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                        }
                        else 
                            if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                            }
                    }
                    else
                    {
                        callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode = "";
                        callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode2 = "";
                        callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode3 = "";
                        callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode4 = "";
                        callaza_lcl_clsJE2Debit.CALLAZA_p_CostingCode5 = "";
                    }
                    if (callaza_a_bProjectCodeMD2)
                    {
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_lcl_clsJE2Debit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                        else 
                            if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_lcl_clsJE2Debit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                            }
                    }
                    else
                    {
                        callaza_lcl_clsJE2Debit.CALLAZA_p_ProjectCode = "";
                    }
                    callaza_lcl_clsJE2Debit.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                    callaza_lcl_clsJE2Debit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                    callaza_lcl_clsJE2Debit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                    callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    callaza_lcl_clsJE2Debit.CALLAZA_p_LineMemo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                            callaza_lcl_clsJE2Debit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                        else 
                            if (this.CALLAZA_p_ParentFormFDPPM != null)
                                callaza_lcl_clsJE2Debit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }

                    callaza_lcl_clsJE2.CALLAZA_m_JournalEntriesLineAdd(callaza_lcl_clsJE2Debit);
                }

                // One credit line completes the second entry in both cases, using the
                // CostingCodeDAL2 and ProjectCodeDAL2 flags.
                CALLAZA_JournalEntriesLine callaza_lcl_clsJE2Credit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                callaza_lcl_clsJE2Credit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EPDL1"].CALLAZA_p_Value;
                callaza_lcl_clsJE2Credit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EPMD1"].CALLAZA_p_Value;
                callaza_lcl_clsJE2Credit.CALLAZA_p_Credit = dblSuma;

				if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                	callaza_lcl_clsJE2Credit.CALLAZA_p_CreditSys = dblSumaSM;

                if (callaza_a_bCostingCodeDAL2)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                        callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode = "";
                    callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode2 = "";
                    callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode3 = "";
                    callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode4 = "";
                    callaza_lcl_clsJE2Credit.CALLAZA_p_CostingCode5 = "";
                }
                if (callaza_a_bProjectCodeDAL2)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE2Credit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE2Credit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE2Credit.CALLAZA_p_ProjectCode = "";
                }
                callaza_lcl_clsJE2Credit.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                callaza_lcl_clsJE2Credit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_lcl_clsJE2Credit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                callaza_lcl_clsJE2Credit.CALLAZA_p_LineMemo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                        callaza_lcl_clsJE2Credit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                            callaza_lcl_clsJE2Credit.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }

                callaza_lcl_clsJE2.CALLAZA_m_JournalEntriesLineAdd(callaza_lcl_clsJE2Credit);

                callaza_lcl_clsJE2.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                callaza_lcl_clsJE2.CALLAZA_p_TaxDate = callaza_lcl_clsJE2.CALLAZA_p_ReferenceDate;

                if (callaza_a_iSeries != 0)
                    callaza_lcl_clsJE2.CALLAZA_p_Series = callaza_a_iSeries;

                callaza_lcl_clsJE2.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                if (callaza_a_bProjectCodeMD2 | callaza_a_bProjectCodeDAL2)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_lcl_clsJE2.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else 
                        if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_lcl_clsJE2.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                }
                else
                {
                    callaza_lcl_clsJE2.CALLAZA_p_ProjectCode = "";
                }
                callaza_lcl_clsJE2.CALLAZA_p_Reference = callaza_a_sRef1_2;
                callaza_lcl_clsJE2.CALLAZA_p_Reference3 = callaza_a_sRef3;
                callaza_lcl_sRemark = sStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                callaza_lcl_clsJE2.CALLAZA_p_Memo = callaza_lcl_sRemark.Substring(0, Math.Min(callaza_lcl_sRemark.Length, 50));

                callaza_lcl_clsJE2.CALLAZA_m_JournalEntriesAdd(callaza_lcl_clsJE2);
            }
        }

		#region CALLAZA_i_Functions

		/// <summary>
		/// Returns true only when the check select returns a row whose first column is not "0". No
		/// row gives false with an empty message, and "0" gives false with the language message. An
		/// exception is returned as message text instead of being thrown.
		/// </summary>
		private bool CALLAZA_m_ExistPohybVyradenie(out string callaza_a_sErrorMessage)
		{
            bool callaza_lcl_bResult = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;

            try
			{
                string sSelectKontrolaVyradenia = this.callaza_i_sDM_SelectKontrolaVyradenia.Replace("callaza_parameter1", this.CALLAZA_p_IDPohyb);
                sSelectKontrolaVyradenia = sSelectKontrolaVyradenia.Replace("callaza_parameter2", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                sSelectKontrolaVyradenia = sSelectKontrolaVyradenia.Replace("callaza_parameter3", this.callaza_i_sPriznakPohybu);

                callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectKontrolaVyradenia);
                if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        callaza_lcl_bResult = true;
                    else
					{
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybVyradenie_01");
					}
				}
            }
			catch (Exception ex)
			{
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybVyradenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
			
			return callaza_lcl_bResult;
		}
		
		/// <summary>
		/// For a "W" movement, CALLAZA_EZCM must not be negative, and zero is accepted only when
		/// CALLAZA_HZP is checked or CALLAZA_CSVM is "Y"; for example, 0 with CALLAZA_HZP unchecked
		/// and CALLAZA_CSVM "E" fails. Any other kind requires exactly 0. Each failure returns its
		/// own language message.
		/// </summary>
		private bool CALLAZA_m_KontrolaZostatkovejCeny(out string callaza_a_sErrorMessage)
		{
			bool callaza_lcl_bResult = false;
			callaza_a_sErrorMessage = "";
			
			decimal ZC = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted);
			//Ak je pohyb W alebo je CU Ciastocne vyradenie uz uctovane tak ZC musi byt vacsie
			if(this.callaza_i_sPriznakPohybu == "W")
			{
				if(ZC >= 0)
				{
					if (ZC > 0 || this.CALLAZA_p_HZP)
						callaza_lcl_bResult = true;
					else
						if (this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value == "Y")
                            callaza_lcl_bResult = true;
					else
					{
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_02");
					}
				}
				else
				{
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_03");
				}
			}
			else
			{
				if(ZC == 0)
					callaza_lcl_bResult = true;
				else
				{
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_04");
				}
			}
			
			return callaza_lcl_bResult;
		}
		
		/// <summary>
		/// Starts from true and returns false only when the select returns a row whose first column
		/// is exactly "0". No row, or an exception whose text goes to the out message, leaves true,
		/// so callers act as if the movement were already marked.
		/// </summary>
		private bool CALLAZA_m_JeZauctovaneVyradenie(out string callaza_a_sErrorMessage)
		{
			bool callaza_lcl_bResult = true;
			callaza_a_sErrorMessage = "";
            
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;

            try
            {
                string sSelectKontrolaZauctovaniaVyradenia = this.callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia.Replace("callaza_parameter1", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                sSelectKontrolaZauctovaniaVyradenia = sSelectKontrolaZauctovaniaVyradenia.Replace("callaza_parameter2", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                sSelectKontrolaZauctovaniaVyradenia = sSelectKontrolaZauctovaniaVyradenia.Replace("callaza_parameter3", this.callaza_i_sPriznakPohybu);

                callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectKontrolaZauctovaniaVyradenia);

                if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                        callaza_lcl_bResult = false;
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_JeZauctovaneVyradenie_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieVyradenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
            return callaza_lcl_bResult;
		}
		#endregion
		
		#region CALLAZA_i_SQL_Functions

        /// <summary>
        /// Maps each account button to its value item: CALLAZA_BMD to CALLAZA_EUP1, CALLAZA_BDAL to
        /// CALLAZA_EUP2, CALLAZA_BPMD to CALLAZA_EUP3 and CALLAZA_BPDL to CALLAZA_EUP4. The value
        /// is stored in the field before the handler checks it.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            switch(callaza_a_sItemUID)
            {
                case "CALLAZA_BMD":
                    this.callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value;
                    this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BDAL":
                    this.callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value;
                    this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BPMD":
                    this.callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value;
                    this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BPDL":
                    this.callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value;
                    this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
            }
        }

        /// <summary>
        /// Opens CALLAZA_FZUO with this form as parent only when the stored value is not empty,
        /// after raising the flag of the pressed button; the form is frozen around the opening. An
        /// empty value shows a message and leaves every flag unchanged.
        /// </summary>
        private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
        {
            if (this.callaza_i_sValueOfAccount != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        this.callaza_i_bPressed_VyradenieUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        this.callaza_i_bPressed_VyradenieUctujDAL = true;
                        break;
                    case "CALLAZA_BPMD":
                        this.callaza_i_bPressed_OdpisyUctujMD = true;
                        break;
                    case "CALLAZA_BPDL":
                        this.callaza_i_bPressed_OdpisyUctujDAL = true;
                        break;
                }

                this.CALLAZA_p_SboForm.Freeze(true);
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                this.CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
            }
        }
		
		/// <summary>
		/// Applies the CALLAZA_CSVM value. When the card query returns "0", CALLAZA_BZP is disabled
		/// and a message shown, with %par1% turned into a line break, but the rest still runs. In
		/// load mode only the CALLAZA_EUP values are reloaded and CALLAZA_HZP is locked for "Y".
		/// Otherwise "Y" clears and locks the Z amounts, and any other value restores them from the
		/// shadow items; both then clear and resolve the accounts.
		/// </summary>
		private void CALLAZA_m_HandleComboCSVM(bool callaza_a_bLoadForm)
		{
			try
			{
                string sCheckTU = "";
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    sCheckTU = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok));
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                        sCheckTU = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok));

				if (sCheckTU == "0")
				{
					this.CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleComboCSVM_01");
					this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
				}
				
				
                string sCSVM = this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value;
				
				this.CALLAZA_p_SboForm.Freeze(true);
				
				if(callaza_a_bLoadForm)
				{
					// In load mode the Z flag for the reload is on for "Y" or a checked
					// CALLAZA_HZP. A zero CALLAZA_ESUMZ with a non-zero CALLAZA_ESUMA then
					// switches off the second entry.
					this.CALLAZA_m_VyplnSablonuPredkontacie(sCSVM, (sCSVM == "Y" || this.CALLAZA_p_Items["CALLAZA_HZP"].CALLAZA_p_ValueConverted == "Y") ? true : false);

					if(sCSVM == "Y")
						this.CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", false);
				}
				else
				{
					if(sCSVM == "Y")
					{
						this.CALLAZA_p_HZP = false;
						this.CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", false);
						this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
						this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted = "0";
                        this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted = "0";
                        this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted = "0";
                        this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted = "0";
						
						// For "Y" the Z prices go back to their load-time values, since the Z
						// amounts that reduced them are now 0.
						this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCena;
                        this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCenaDanova;
                        this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCenaSM;
                        this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted = this.callaza_i_sZostatkovaCenaDanovaSM;
						this.CALLAZA_m_VyplnSablonuPredkontacie(sCSVM, true);
					}
					else
					{
						this.CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", true);
						if(this.CALLAZA_p_HZP)
						{
							this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", true);
                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", true);
                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", true);
                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", true);
						}
						
						// The shadow items CALLAZA_ESUMZA, CALLAZA_ESZDA, CALLAZA_ESMZSA and
						// CALLAZA_ESZDSA hold the amounts from the last recalculation. Each Z
						// price is then its load-time value minus the restored amount; for
						// example, 600 minus 150 gives 450.
						this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Items["CALLAZA_ESUMZA"].CALLAZA_p_ValueConverted;
                        this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Items["CALLAZA_ESZDA"].CALLAZA_p_ValueConverted;
                        this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Items["CALLAZA_ESMZSA"].CALLAZA_p_ValueConverted;
                        this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Items["CALLAZA_ESZDSA"].CALLAZA_p_ValueConverted;
						
                        this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCena) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted)).ToString();
                        this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaDanova) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted)).ToString();
                        this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaSM) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted)).ToString();
                        this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaDanovaSM) - this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted)).ToString();
						
						this.CALLAZA_m_VyplnSablonuPredkontacie(sCSVM, false);
					}
					
					this.CALLAZA_m_VymazPredkontacie();
                    this.CALLAZA_m_HandleUcet();
				}
				
				this.CALLAZA_m_HandlePredkontacie();
			}
			catch(Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCSVM :: " + ex.Message);
			}
			finally 
			{
				this.CALLAZA_p_SboForm.Freeze(false);
				this.CALLAZA_p_SboForm.Update();
			}
		}

        /// <summary>
        /// For each of CALLAZA_EUP1 to CALLAZA_EUP4, a value enables the matching account button
        /// and makes the matching formatted account item mandatory; an empty value disables and
        /// releases both. CALLAZA_m_NastavenieUctov later collects only the mandatory items.
        /// </summary>
        private void CALLAZA_m_HandlePredkontacie()
        {
            try
            {

                if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BMD"].CALLAZA_p_SboItem.Enabled = true;
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BMD"].CALLAZA_p_SboItem.Enabled = false;
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BDAL"].CALLAZA_p_SboItem.Enabled = true;
                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BDAL"].CALLAZA_p_SboItem.Enabled = false;
                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BPMD"].CALLAZA_p_SboItem.Enabled = true;
                    this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BPMD"].CALLAZA_p_SboItem.Enabled = false;
                    this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Mandatory = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BPDL"].CALLAZA_p_SboItem.Enabled = true;
                    this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BPDL"].CALLAZA_p_SboItem.Enabled = false;
                    this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Mandatory = false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandlePredkontacie :: " + ex.Message);
            }
        }
		
		/// <summary>
		/// Loads the CALLAZA_EUP values for a CALLAZA_CSVM value. Each known value selects its own
		/// query, filled with the card key, and the first returned row is copied column by column
		/// into items of the same UID, with "0" turned into empty. An empty value does nothing.
		/// With the Z flag set, a zero CALLAZA_ESUMZ and a non-zero CALLAZA_ESUMA clear
		/// CALLAZA_EUP3 and CALLAZA_EUP4. The account buttons are refreshed last.
		/// </summary>
		private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sSposobVyradenia, bool callaza_a_bZmenaZC)
		{
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;

            try
            {

                if (callaza_a_sSposobVyradenia != "")
                {
                    string selectPredkontacie = "";
                    switch (callaza_a_sSposobVyradenia)
                    {
                        case "E":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaPredaj.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "F":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaLikvidacia.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "G":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaVecnyVklad.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "H":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "I":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaDarovanie.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "J":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaMankoSkody.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "V":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaSkody.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "Z":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaDelimRestitucie.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "X":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;

                        case "Y":
                            selectPredkontacie = this.callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            break;
                    }

                    callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectPredkontacie);
                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        CALLAZA_Row callaza_lcl_clsRow = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0];
                        foreach (CALLAZA_Column callaza_lcl_clsColumn in callaza_lcl_clsRow.CALLAZA_p_Columns)
                        {
                            string sValue = callaza_lcl_clsRow.CALLAZA_p_Columns[callaza_lcl_clsColumn].CALLAZA_p_Value;
                            if (sValue == "0")
                                sValue = string.Empty;

                            // Every column of the select must match an item UID on this form.
                            this.CALLAZA_p_Items[callaza_lcl_clsColumn.CALLAZA_p_Name].CALLAZA_p_Value = sValue;
                        }
                    }

                    if (callaza_a_bZmenaZC && this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted) == 0 && this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) != 0)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value = "";
                        this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value = "";
                    }

                    this.CALLAZA_m_HandlePredkontacie();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VyplnSablonuPredkontacie :: " + ex.Message);
            }
            finally
            {
                if (callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
		}
		
		/// <summary>
		/// Clears the four formatted account items so CALLAZA_m_HandleUcet can fill them from the
		/// current CALLAZA_EUP values. An item whose lookup finds nothing, or whose value is empty,
		/// stays empty.
		/// </summary>
		private void CALLAZA_m_VymazPredkontacie()
		{
            this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
            this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
            this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = string.Empty;
            this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = string.Empty;
		}
		
		/// <summary>
		/// Runs at the start of posting, so the two flags reflect the CALLAZA_EUP values at that
		/// moment.
		/// </summary>
		private void CALLAZA_m_NastavZauctovanie()
		{
			//ak je nastaveny ucet MD A ucet DAL
            if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty && this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
			{
                this.callaza_i_bZauctujCelkovuCenu = true;
			}
			else
			{
                this.callaza_i_bZauctujCelkovuCenu = false;
			}
						
			//ak je nastaveny ucet MD A ucet DAL
            if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty && this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
			{
                this.callaza_i_bZauctujZostatkovuCenu = true;
			}
			else
			{
				this.callaza_i_bZauctujZostatkovuCenu = false;
			}
		}
		
		/// <summary>
		/// Derives one currency's amount from the other using the rate in CALLAZA_EKURZ. From the
		/// local side, the system amount is the amount divided by the rate, rounded to
		/// callaza_i_iAccuracy digits, and only when the rate is non-zero. From the system side,
		/// the local amount is the amount times the rate, rounded the same way. Rate 25 turns
		/// CALLAZA_ESUMA 1000 into CALLAZA_ESUMSM 40, and 40 back into 1000.
		/// </summary>
		private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena, string callaza_a_sTypCeny)
		{
		    try
		    {

                decimal dRate = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
                decimal dCenaMajetku = 0;
                decimal dCenaMajetkuSM = 0;

		        switch (callaza_a_sVstupnaCena)
		        {
		            case "FM":
		            case "FMZ":
		                // The two-letter codes read the movement amount. The three-letter ones
		                // read the Z item for type "U" or the Danova Z item for "D"; any other
		                // type leaves 0.
		                if (callaza_a_sVstupnaCena.Length == 2)
		                {
		                    dCenaMajetku = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
		                }
		                else
		                {
		                    if (callaza_a_sTypCeny == "U")
		                        dCenaMajetku = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted);
		                    else if (callaza_a_sTypCeny == "D")
		                        dCenaMajetku = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted);
		                }

                        // With a zero rate the division is skipped, and 0 is written to the
                        // system-currency item.
                        if (dRate != 0)
                        {
                            dCenaMajetkuSM = dCenaMajetku/dRate;
                            dCenaMajetkuSM = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dCenaMajetkuSM, this.callaza_i_iAccuracy);
                        }
		                break;
		            case "SM":
		            case "SMZ":
		                if (callaza_a_sVstupnaCena.Length == 2)
		                {
		                    dCenaMajetkuSM = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
		                }
		                else
		                {
		                    if (callaza_a_sTypCeny == "U")
		                        dCenaMajetkuSM = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted);
		                    else if (callaza_a_sTypCeny == "D")
		                        dCenaMajetkuSM = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted);
		                }
		                dCenaMajetku = dCenaMajetkuSM * dRate;
                        dCenaMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dCenaMajetku, this.callaza_i_iAccuracy);
		                break;
		        }

		        switch (callaza_a_sVstupnaCena)
		        {
		            case "FM":
		                this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = dCenaMajetkuSM.ToString();
		                break;
		            case "SM":
		                this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = dCenaMajetku.ToString();
		                break;
		            case "FMZ":
		                if (callaza_a_sTypCeny == "U")
		                {
		                    this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted = dCenaMajetkuSM.ToString();
		                }
                        else if (callaza_a_sTypCeny == "D")
                        {
                            this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted = dCenaMajetkuSM.ToString();
                        }
		                break;
                    case "SMZ":
                        if (callaza_a_sTypCeny == "U")
                        {
                            this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted = dCenaMajetku.ToString();
                        }
                        else if (callaza_a_sTypCeny == "D")
                        {
                            this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted = dCenaMajetku.ToString();
                        }
		                break;
		        }
		    }
		    catch (Exception ex)
		    {
		        throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
		    }
		}
		
		/// <summary>
		/// Adds ("P") or removes ("V") a document amount from the movement amount and saves the new
		/// total, but only when CALLAZA_m_JeZauctovaneVyradenie is false. Only a positive total is
		/// saved: the figures are recalculated for "W", the record is updated, the card
		/// recalculated and the transaction ended. A zero or negative total rolls back and shows a
		/// message.
		/// </summary>
		public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
		{
			CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;

            decimal deTotalDocAmount = 0;

            try
			{
            if(!this.CALLAZA_m_JeZauctovaneVyradenie(out this.callaza_i_sErrMsg))
            {
			    switch(callaza_a_sZmena)
			    {
                    // For "P", CALLAZA_ESUMA 1000 plus a document amount of 250 gives 1250. A "C"
                    // movement is not recalculated; its price items are put back to the load-time
                    // values instead. The document identifier is cleared whether or not a row came
                    // back.
                    case "P":
                        // Kontrola rozpracovanosti a existencie dokladu
                        if (this.callaza_i_sIDPohyb != "" && this.callaza_i_sIDDokladu != "")
					    {
                            // Select pre sumu dokladu
                            string sSelectSumaDokladu = this.callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", this.callaza_i_sIDPohyb);
                            sSelectSumaDokladu = sSelectSumaDokladu.Replace("callaza_parameter2", this.callaza_i_sIDDokladu);

                            callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectSumaDokladu);

                            if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                            {
                                deTotalDocAmount = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);

                                if (deTotalDocAmount > 0)
                                {
                                    this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = deTotalDocAmount.ToString();

                                    if (this.callaza_i_sPriznakPohybu == "W")
                                    {
                                        this.CALLAZA_m_VypocitajCenu("FM", "");
                                        this.CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                        this.CALLAZA_m_PrepocetSumyACeny("FM", "2");

                                        if (this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuSM) != 0)
                                        {
                                            this.CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                            this.CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                        }
                                    }
                                    else
                                    {
                                        this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetku;
                                        this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetkuSM;
                                        this.CALLAZA_p_Items["CALLAZA_ECMD"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetkuDanova;
                                        this.CALLAZA_p_Items["CALLAZA_ECMDSM"].CALLAZA_p_ValueConverted = this.callaza_i_sCenaMajetkuDanovaSM;
                                    }
                                }
                            }

                            this.CALLAZA_p_IDDokladu = "";
					    }
                        break;
				    case "V":
					    // Removing a document reduces the movement amount by the value remembered
					    // in CALLAZA_m_DeleteDoklad. For example, 1500 - 400 gives 1100.
					    deTotalDocAmount = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) - this.callaza_i_dZmenaSumyPohybu;
					
					    if (deTotalDocAmount > 0)
                        {
                            this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = deTotalDocAmount.ToString();

                            if (this.callaza_i_sPriznakPohybu == "W")
                            {
                                this.CALLAZA_m_VypocitajCenu("FM", "");

                                this.CALLAZA_m_PrepocetSumyACeny("FM", "1");
                                this.CALLAZA_m_PrepocetSumyACeny("FM", "2");

                                if (this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuSM) != 0)
                                {
                                    this.CALLAZA_m_PrepocetSumyACeny("SM", "1");
                                    this.CALLAZA_m_PrepocetSumyACeny("SM", "2");
                                }
                            }
                        }
					    break;
                }
                
				// A "P" total is written once, without retry. A "V" total uses the same loop with
				// growing waits as CALLAZA_m_AktualizujPohyb.
				if (deTotalDocAmount > 0)
				{
					this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", this.callaza_i_sUserTableName, "U_CALLAZA_SUMA", deTotalDocAmount.ToString());
                    CALLAZA_RecordResult resultRecordUpdate = null;

                    int iOpakujPar = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

					if (callaza_a_sZmena == "P")
						resultRecordUpdate = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
					else
                    {
                        while (iOpakujPar > 0)
                        {
						    // Ak sa uctuje a jedna sa o vymazanie dokladu
						    if(!this.CALLAZA_p_SboCompany.InTransaction)
						    {
							    this.CALLAZA_p_SboCompany.StartTransaction();
							    this.CALLAZA_m_DeleteDoklad(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.callaza_i_sIdentifikatorMDOK));
						    }

                            resultRecordUpdate = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);

                            if (resultRecordUpdate.CALLAZA_p_IsError && resultRecordUpdate.CALLAZA_p_ErrorDescription.Contains("-2039"))
                            {
                                iOpakujPar--;
                                Thread.Sleep((this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iOpakujPar) * 2000);
                            }
                            else
                            {
                                iOpakujPar = 0;
                            }
                        }
                    }

					this.CALLAZA_p_AdditiveValues.Clear();
					
					if(resultRecordUpdate.CALLAZA_p_IsError)
					{
						this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu MPOH:: " + resultRecordUpdate.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
					else
					{
						// The card is recalculated with "Y" after the total is saved. A failure
						// rolls back and shows the procedure's message; success commits.
						CALLAZA_ResultSP resultSP = this.CALLAZA_m_VypocetNaKarte(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

						if (resultSP.CALLAZA_p_IsError)
						{
							if (this.CALLAZA_p_SboCompany.InTransaction)
								this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

							this.CALLAZA_p_SboApplication.MessageBox(resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
						}
						else 
						{
							if (this.CALLAZA_p_SboCompany.InTransaction)
								this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
						}
					}
				
					// The form returns to OK mode after any positive total, whether or not the
					// update succeeded.
					this.CALLAZA_m_ModeOk();
				}
				else
                {
                    if (this.CALLAZA_p_SboCompany.InTransaction)
                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_RefreshSumaPohybu_01");
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else this.callaza_i_dZmenaSumyPohybu = 0;
			}
			catch(Exception ex)
			{
				if (this.CALLAZA_p_SboCompany.InTransaction)
					this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + ex.Message);
			}
			finally
			{
				// Any transaction still open when the method leaves is committed here, including
				// on the path where CALLAZA_m_JeZauctovaneVyradenie returned true.
				if (this.CALLAZA_p_SboCompany.InTransaction)
					this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
				
				if (callaza_lcl_clsDataSupply != null)
					callaza_lcl_clsDataSupply.Dispose();
			}
		}
		
		/// <summary>
		/// Rebuilds CALLAZA_MDOK for the current movement and empties CALLAZA_MDOKP, which a row
		/// click refills. With an empty movement identifier both matrices are left as they are.
		/// </summary>
		public void CALLAZA_m_RefreshDoklady()
		{
			if (this.CALLAZA_p_IDPohyb != "")
			{
				CALLAZA_Matrix callaza_lcl_clsMatrixDoklady = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
				CALLAZA_Matrix callaza_lcl_clsMatrixPolozky = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

				this.CALLAZA_p_SboForm.Freeze(true);

				callaza_lcl_clsMatrixPolozky.CALLAZA_m_Clear();
				callaza_lcl_clsMatrixDoklady.CALLAZA_m_Clear();

                //SELECT POLOZKY
                string sSelectDoklady = this.callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", this.CALLAZA_p_IDPohyb);
			    callaza_lcl_clsMatrixDoklady.CALLAZA_m_SetMatrixFromDataSupply(sSelectDoklady);
				this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);
			    callaza_lcl_clsMatrixDoklady.CALLAZA_m_SelectionModeAuto();
				callaza_lcl_clsMatrixDoklady.CALLAZA_m_Update();

                this.CALLAZA_p_SboForm.Freeze(false);
			}
		}
		#endregion

        /// <summary>
        /// When CALLAZA_HPZAU is "Y", CALLAZA_TPOZN is clicked, then CALLAZA_CSVM, CALLAZA_EDVM,
        /// all six amount items, CALLAZA_HPUO, CALLAZA_HZP, the four account buttons and
        /// CALLAZA_BZP are disabled. Otherwise only the four Z amount items are switched: enabled
        /// when CALLAZA_HZP is checked, disabled when not.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
		{
			if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
			{
				this.CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();
				this.CALLAZA_m_SwitchItemEnable("CALLAZA_CSVM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EDVM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BPMD", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BPDL", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_HZP", false);
            }
			else
			{
				if (this.CALLAZA_p_HZP)
				{
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", true);
				}
				else
				{
					this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
				}
			}
		}


        /// <summary>
        /// Checks a typed amount against the load-time values, adding callaza_a_dSumaPlus to a
        /// movement amount first; every call in this class passes 0. A "W" movement with plan value
        /// "2" needs an amount above 0 and below both Z values. Any other movement needs it above 0
        /// and below both full prices. Each failure shows its language message and returns false.
        /// </summary>
        public bool CALLAZA_m_KontrolaHodnoty(string callaza_a_sItemUID, decimal callaza_a_dSumaPlus)
        {
            bool callaza_lcl_bResult = false;

            try
            {
                string sZC = "";
                decimal deSuma = 0;
                decimal deZC = 0;
                decimal deZCacm = 0;
                decimal deZCU = 0;
                decimal deZCD = 0;
                decimal deZCacmD = 0;

                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_ESUMA":
                    case "CALLAZA_ESUMSM":
                        if (callaza_a_sItemUID == "CALLAZA_ESUMA")
                        {
                            deZC = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCena);
                            deZCacm = this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetku);
                            deZCD = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaDanova);
                            deZCacmD = this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuDanova);
                        }
                        else
                        {
                            deZC = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaSM);
                            deZCacm = this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuSM);
                            deZCD = this.CALLAZA_m_ParseDecimal(this.callaza_i_sZostatkovaCenaDanovaSM);
                            deZCacmD = this.CALLAZA_m_ParseDecimal(this.callaza_i_sCenaMajetkuDanovaSM);
                        }

                        sZC = this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted;
                        deSuma = this.CALLAZA_m_ParseDecimal(sZC);
                        deSuma = deSuma + callaza_a_dSumaPlus;

                        //ak je pohyb W a ucet je typu W (CU)
                        if (this.callaza_i_sPriznakPohybu == "W")
                        {
                            if (this.callaza_i_sUctPlan == "2" && deSuma < deZC && deSuma > 0 && deSuma < deZCD)
                                callaza_lcl_bResult = true;
                            else if (this.callaza_i_sUctPlan != "2")
                            {
                                if (deSuma < deZCacm && deSuma > 0 && deSuma < deZCacmD)
                                    callaza_lcl_bResult = true;
                                else
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_03");
                                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_01");
                                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            if (deSuma < deZCacm && deSuma > 0 && deSuma < deZCacmD)
                                callaza_lcl_bResult = true;
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_03");
                                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;

                    case "CALLAZA_ESUMZ":
                    case "CALLAZA_ESZD":
                    case "CALLAZA_ESUMZS":
                    case "CALLAZA_ESZDSM":
                        // A Z amount item on a "W" movement must not exceed the movement amount of
                        // its currency. It must be positive, or zero when CALLAZA_HZP is checked
                        // or CALLAZA_CSVM is "Y". On any other kind it must be exactly 0.
                        switch (callaza_a_sItemUID)
                        {
                            case "CALLAZA_ESUMZ":
                            case "CALLAZA_ESZD":
                                sZC = this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted;
                                break;
                            case "CALLAZA_ESUMZS":
                            case "CALLAZA_ESZDSM":
                                sZC = this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted;
                                break;
                        }
                        deZCU = this.CALLAZA_m_ParseDecimal(sZC);

                        string sZCu = this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted;
                        decimal deZCu = this.CALLAZA_m_ParseDecimal(sZCu);

                        //ak je pohyb W a typu W (CU)
                        if (this.callaza_i_sPriznakPohybu == "W")
                        {
                            if (deZCu <= deZCU && (deZCu > 0 || (deZCu == 0 && (this.CALLAZA_p_HZP || this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value == "Y"))))
                            {
                                callaza_lcl_bResult = true;
                            }
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_02");
                                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            if (deZCu == 0)
                                callaza_lcl_bResult = true;
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaHodnoty_04");
                                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaHodnoty :: " + ex.Message);
            }

            return callaza_lcl_bResult;
        }


        /// <summary>
        /// Recalculates the dependent figures through the business layer for one currency and one
        /// data type. "1" passes the price and Z load-time values, "2" the Danova ones, each with
        /// the current movement amount of that currency. The returned hashtable maps item UIDs to
        /// values, which are written into the form. The Z amounts are then copied to their shadow
        /// items. Exceptions are shown as a message, not thrown.
        /// </summary>
        private void CALLAZA_m_PrepocetSumyACeny(string callaza_a_sVstupnaCena, string callaza_a_sTypUdajov)
        {
            try
            {
            System.Collections.Hashtable callaza_lcl_hsfPrepocetData;
            string sCiastka = "";
            string sCurrentZC = "";

            switch (callaza_a_sTypUdajov)
            {
                case "1":
                    sCiastka = callaza_a_sVstupnaCena == "FM" ? this.callaza_i_sCenaMajetku : this.callaza_i_sCenaMajetkuSM;
                    sCurrentZC = callaza_a_sVstupnaCena == "FM" ? this.callaza_i_sZostatkovaCena : this.callaza_i_sZostatkovaCenaSM;
                    break;
                case "2":
                    sCiastka = callaza_a_sVstupnaCena == "FM" ? this.callaza_i_sCenaMajetkuDanova : this.callaza_i_sCenaMajetkuDanovaSM;
                    sCurrentZC = callaza_a_sVstupnaCena == "FM" ? this.callaza_i_sZostatkovaCenaDanova : this.callaza_i_sZostatkovaCenaDanovaSM;
                    break;
            }

            string sSuma = callaza_a_sVstupnaCena == "FM" ? this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted : this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted;

            this.CALLAZA_p_Bussiness.CALLAZA_m_PrepocetSumyACeny(callaza_a_sVstupnaCena, true, this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, this.CALLAZA_p_DatumPohybu, sSuma, sCiastka, sCurrentZC, this.CALLAZA_p_Uplatni, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_a_sTypUdajov, out callaza_lcl_hsfPrepocetData);
                
                foreach (System.Collections.DictionaryEntry callaza_lcl_item in callaza_lcl_hsfPrepocetData)
                {
                    this.CALLAZA_p_Items[callaza_lcl_item.Key.ToString()].CALLAZA_p_ValueConverted = callaza_lcl_hsfPrepocetData[callaza_lcl_item.Key.ToString()].ToString();
                }

                // The shadow items keep the computed Z amounts, so CALLAZA_m_HandleHZP and
                // CALLAZA_m_HandleComboCSVM can restore them later.
                this.CALLAZA_p_Items["CALLAZA_ESUMZA"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_Value;
                this.CALLAZA_p_Items["CALLAZA_ESZDA"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_Value;
                this.CALLAZA_p_Items["CALLAZA_ESMZSA"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_Value;
                this.CALLAZA_p_Items["CALLAZA_ESZDSA"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_Value;

                //Pre pohyby CU
                if(this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value == "Y")
                {
                    this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted)).ToString();
                    this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCD"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted)).ToString();
                    this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted)).ToString();
                    this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted = (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EZCDSM"].CALLAZA_p_ValueConverted) + this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted)).ToString();

                    this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_ValueConverted = "0";
                    this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_ValueConverted = "0";
                    this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_ValueConverted = "0";
                    this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_ValueConverted = "0";
                }
            }
            catch (Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetSumyACeny :: " + exc.Message, 1, "", "", "");
            }
        }	

        /// <summary>
        /// Fills the four ...1 account items used for posting from CALLAZA_EMD, CALLAZA_EDAL,
        /// CALLAZA_EPMD and CALLAZA_EPDL. All four are cleared first, and only mandatory formatted
        /// items are collected; with none, the method returns true and leaves all four empty. With
        /// segmentation the codes come from one UNION query; without it, all four values are copied
        /// across. Exceptions return false with the message.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool callaza_lcl_bResult = false;
            callaza_a_sErrorMessage = "";

            //jednotlive itemy (UID oveloaded item, UID item value)
            System.String[,] callaza_lcl_arrItems = new System.String[,] { { "CALLAZA_EMD1", "CALLAZA_EMD" }, { "CALLAZA_EDAL1", "CALLAZA_EDAL" }, 
                                                                       { "CALLAZA_EPMD1", "CALLAZA_EPMD" }, { "CALLAZA_EPDL1", "CALLAZA_EPDL" } };

            //prepsane value ak nie je nastaveny bude to prazdny string inak UID itemu (UID prepisovaneho itemu, UID itemu s value)
            System.Collections.Hashtable callaza_lcl_hsfChange = new System.Collections.Hashtable();

            try
            {
            // The array holds 8 strings, so Length / 2 gives its 4 rows.
            for (int i = 0; i < (callaza_lcl_arrItems.Length / 2); i += 1)
            {
                this.CALLAZA_p_Items[callaza_lcl_arrItems[i, 0]].CALLAZA_p_Value = "";

                if (this.CALLAZA_p_Items[callaza_lcl_arrItems[i, 1]].CALLAZA_p_Mandatory)
                {
                    callaza_lcl_hsfChange.Add(callaza_lcl_arrItems[i, 1], "");
                }
            }

            if (callaza_lcl_hsfChange.Count > 0)
            {
                if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                {
                    // The separator placeholder is replaced in the stored text here and put back
                    // at the end, so the next call finds the placeholder again.
                    this.callaza_i_sDM_SelectAcctCodePreSegmentovane = this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", this.CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

				    //Pomocne premenne pre select
				    string callaza_lcl_sSelect = "";
				    string callaza_lcl_sSelectTemp = "";
                    string callaza_lcl_sUnion = "";
					
				    for (int i = 0; i < (callaza_lcl_arrItems.Length / 2); i += 1)
				    {
					    if (callaza_lcl_hsfChange.ContainsKey(callaza_lcl_arrItems[i, 1]))
					    {
						    // Each mandatory item adds one query part with its value, single
						    // quotes doubled, and its ...1 UID as the output label. Parts after
						    // the first are joined with " UNION ". Two mandatory items give two
						    // parts and must return two rows.
						    callaza_lcl_sSelectTemp = callaza_lcl_sUnion + this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", this.CALLAZA_p_Items[callaza_lcl_arrItems[i, 1]].CALLAZA_p_Value.Replace("'", "''"));
						    callaza_lcl_sSelectTemp = callaza_lcl_sSelectTemp.Replace("callaza_ItemUIDOut", callaza_lcl_arrItems[i, 0]);
						    callaza_lcl_sSelect = callaza_lcl_sSelect + callaza_lcl_sSelectTemp;
                            callaza_lcl_sUnion = " UNION ";
					    }
				    }
					
				    System.Data.DataTable callaza_lcl_dtAcctCode = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_lcl_sSelect);  
					
                    if (callaza_lcl_dtAcctCode != null)
				    {
					    // The row count must equal the number of mandatory items. Each ...1 item
					    // then takes the AcctCode of the row labelled with its UID; any other
					    // count gives the language error and false.
					    if (callaza_lcl_dtAcctCode.Rows.Count == callaza_lcl_hsfChange.Count)
					    {
						    for (int i = 0; i < (callaza_lcl_arrItems.Length / 2); i += 1)
						    {
							    if (callaza_lcl_hsfChange.ContainsKey(callaza_lcl_arrItems[i, 1]))
							    {
								    this.CALLAZA_p_Items[callaza_lcl_arrItems[i, 0]].CALLAZA_p_Value = callaza_lcl_dtAcctCode.Select("ItemUID='" + callaza_lcl_arrItems[i, 0] + "'")[0]["AcctCode"].ToString();
							    }
						    }

						    callaza_lcl_bResult = true;
					    }
					    else
						    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
				    }
				    else
					    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
					
				    this.callaza_i_sDM_SelectAcctCodePreSegmentovane = this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace(this.CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator, "callaza_ActSep");					
			    }
			    else
			    {
                    // Without segmentation, the formatted values are used as account codes as they
                    // stand, for all four pairs, mandatory or not.
                    for (int i = 0; i < (callaza_lcl_arrItems.Length / 2); i += 1)
				    {
                        this.CALLAZA_p_Items[callaza_lcl_arrItems[i, 0]].CALLAZA_p_Value = this.CALLAZA_p_Items[callaza_lcl_arrItems[i, 1]].CALLAZA_p_Value;
				    }
					
				    callaza_lcl_bResult = true;
			    }
            }
            else callaza_lcl_bResult = true;
			}
			catch(Exception ex)
			{
				callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
			}
			return callaza_lcl_bResult;
		}
				
		/// <summary>
		/// Shows the language message stored under the given key and keeps its text in
		/// callaza_i_sErrMsg.
		/// </summary>
		private void CALLAZA_m_Oznam(string callaza_a_sMsg)
		{
			try
			{
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, callaza_a_sMsg);
                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
			}
			catch (Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message);
			}
		}	

		/// <summary>
		/// Checking CALLAZA_HZP only enables the four Z amount items. Unchecking disables them,
		/// restores their values from the shadow items and derives the system-currency Z amounts.
		/// It then reloads the CALLAZA_EUP values with the Z flag on and resolves the accounts
		/// again.
		/// </summary>
		private void CALLAZA_m_HandleHZP()
		{
			try
			{
				if(this.CALLAZA_p_HZP)
				{
					this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", true);
				}
				else
				{
					this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZ", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZD", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMZS", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESZDSM", false);
					
					this.CALLAZA_p_Items["CALLAZA_ESUMZ"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESUMZA"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_ESZD"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESZDA"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_ESUMZS"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESMZSA"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_ESZDSM"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_ESZDSA"].CALLAZA_p_Value;
                    
                    this.CALLAZA_m_VypocitajCenu("FMZ", "U");
                    this.CALLAZA_m_VypocitajCenu("FMZ", "D");
					this.CALLAZA_m_VyplnSablonuPredkontacie(this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value, true);
					this.CALLAZA_m_HandleUcet();
				}
			}
			catch (Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleHZP :: " + ex.Message);
			}
		}
		
        /// <summary>
        /// Resolves the formatted account items from the CALLAZA_EUP values. The CALLAZA_EDAL pair
        /// is changed only while CALLAZA_HPZAU is "N": it takes the card's stored pair when the
        /// stored format starts with CALLAZA_EUP2, is looked up otherwise, and is cleared when
        /// CALLAZA_EUP2 is empty. The other three are looked up whenever their value is set. A
        /// lookup changes the item only when exactly one row comes back.
        /// </summary>
        private void CALLAZA_m_HandleUcet()
        {
            CALLAZA_DataSupply callaza_lcl_clsDataSupply = null;
            string callaza_lcl_sSelectUcetnaOsnova = "";

            try
            {
                if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "N")
                {
                    // The extra non-empty test is needed because StartsWith returns true for an
                    // empty prefix, which would otherwise copy the stored pair when CALLAZA_EUP2
                    // is empty.
                    if (this.callaza_i_sZaradenieMDFormat.StartsWith(this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value) && this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != "")
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = this.callaza_i_sZaradenieMD;
                        this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = this.callaza_i_sZaradenieMDFormat;
                    }
                    else
                        if (this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                        {
                            callaza_lcl_sSelectUcetnaOsnova = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value.Replace("'", "''"));
                            callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lcl_sSelectUcetnaOsnova);
                            if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count == 1)
                            {
                                this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = "";
                            this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = "";
                        }
                }

                if(this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_lcl_sSelectUcetnaOsnova = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lcl_sSelectUcetnaOsnova);
                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
                if(this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_lcl_sSelectUcetnaOsnova = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lcl_sSelectUcetnaOsnova);
                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
                if (this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_lcl_sSelectUcetnaOsnova = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_lcl_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lcl_sSelectUcetnaOsnova);
                    if (callaza_lcl_clsDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = callaza_lcl_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleUcet :: " + ex.Message);
            }
            finally
            {
                if(callaza_lcl_clsDataSupply != null)
                    callaza_lcl_clsDataSupply.Dispose();
            }
        }
		
		/// <summary>
		/// Builds one insert block per split row from
		/// callaza_i_sInsertRozpisUctovaniaNaStrediska02, filling the card, movement, STR, Koef and
		/// both amount placeholders. The header text and all blocks then run as one command.
		/// Replace acts on the whole accumulated text, but earlier blocks no longer contain
		/// placeholders, so only the new block changes. With no rows only the header text runs.
		/// </summary>
		private void CALLAZA_m_InsertRozpisUctovaniaNaStrediska()
		{
			try
			{
				string sInsertData = "";

				foreach (DataRow drStredisko in this.callaza_i_dtZostatkovaCenaPomerna.Rows)
				{
                    sInsertData = sInsertData + "\r\n" + this.callaza_i_sInsertRozpisUctovaniaNaStrediska02.Replace("callaza_IdKarty", this.callaza_i_sIDMajetok);
                    sInsertData = sInsertData.Replace("callaza_IdPohybu", this.callaza_i_sIDPohyb);
                    sInsertData = sInsertData.Replace("callaza_stredisko", drStredisko["STR"].ToString());
                    sInsertData = sInsertData.Replace("callaza_koeficient", drStredisko["Koef"].ToString());
                    sInsertData = sInsertData.Replace("callaza_CiastkaZC_STR", drStredisko["CiastkaZC_STR"].ToString());
                    sInsertData = sInsertData.Replace("callaza_CiastkaZCSM_STR", drStredisko["CiastkaZCSM_STR"].ToString());
                }

                this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sInsertRozpisUctovaniaNaStrediska01 + sInsertData);
			}
			catch(Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_InsertRozpisUctovaniaNaStrediska :: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Removes the split rows of this card and movement. During a reversal it runs before the
		/// movement itself is deleted.
		/// </summary>
		private void CALLAZA_m_DeleteRozpisUctovaniaNaStrediska()
		{
			try
			{
                string sDeleteData = "";
                
                sDeleteData = this.callaza_i_sDeleteRozpisUctovaniaNaStrediska.Replace("callaza_IdKarty", this.callaza_i_sIDMajetok);
                sDeleteData = sDeleteData.Replace("callaza_IdPohybu", this.callaza_i_sIDPohyb);

				this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sDeleteData);
			}
			catch (Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteRozpisUctovaniaNaStrediska :: " + ex.Message);
			}
		}
                
        #endregion
        #endregion
    }
}
