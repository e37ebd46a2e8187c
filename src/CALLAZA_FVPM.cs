/*
 * Turns the rows of a date-range search into card records in CALLAZA_MEM. The search builds its
 * SQL from several stored texts and fills the CALLAZA_MVYD matrix. The create button stores that
 * matrix's records in a field and starts a worker thread. The worker groups rows by CALLAZA_VID.
 * For each group it writes the card, two movements, components, document headers and lines, runs
 * the card calculation procedure and updates the source lines, all in one company transaction that
 * is committed only if every step succeeded. After the commit it may post a two-line journal
 * entry, and a summary, an error file and a fresh search end the run.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Data;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Record;


namespace CALLAZA.MAJETOK
{
    // Form MAJETOK

    public partial class CALLAZA_FVPM : CALLAZA.Base.Form.CALLAZA_Form
    {

        #region Atributes definition ============================================================

        /// <summary>
        /// Add-on instance passed to the constructor; CALLAZA_p_AddOn returns it, and
        /// CALLAZA_p_Bussiness reads through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        // Matrix
        private CALLAZA_Matrix callaza_i_clsMatrixVydajky;

        // Userove tabulky
        private string callaza_i_sUserTableNameKarta = "CALLAZA_MEM";
        /// <summary>
        /// Table names used by the worker: the card table in the field above, then movements,
        /// document headers, document lines and components. Each name is passed both as the table
        /// of a RecordEstablish or RecordUpdate call and as the table of every additive value for
        /// that call, so the two must agree.
        /// </summary>
        private string callaza_i_sUserTableNamePohyb = "CALLAZA_MPOH";
        private string callaza_i_sUserTableNameDoklad = "CALLAZA_MHD";
        private string callaza_i_sUserTableNameRiadkyDokladu = "CALLAZA_MPD";
        private string callaza_i_sUserTableNameSucasti = "CALLAZA_MSUCA";

        /// <summary>
        /// Shared message buffer. The mandatory-item test fills it, and the worker later reuses it
        /// for the summary and the error-file prompt.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Memo prefix for journal entries, read once from the language resources under the
        /// CALLAZA_FDPDMZ message set. Posting appends the card value returned by query 9 to it, in
        /// the header memo and in both line memos.
        /// </summary>
        private string callaza_i_sMemoJE;

        /// <summary>
        /// Records of the CALLAZA_MVYD matrix as returned by GetRecords when the create button is
        /// pressed. It is set on the UI thread before the worker starts, and the worker reads all
        /// of its rows from this field.
        /// </summary>
        private DataTable callaza_i_dtMatrixVydajky;

        /// <summary>
        /// Flag passed to the numbering procedure to get the card number stored in U_CALLAZA_IC; it
        /// is also stored on the card as U_CALLAZA_PEM.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "P";
        /// <summary>
        /// Flag passed to the same numbering procedure to get the number used as Reference2 of a
        /// journal entry.
        /// </summary>
        private string callaza_i_sDoklad_Flag = "I";

        /// <summary>
        /// Number drawn with the document flag inside ZauctujJournalEntries.
        /// NastavPriznakZauctovania writes it to U_CALLAZA_IDOK and then resets it to empty, so
        /// posting has to run before the flag update.
        /// </summary>
        private string callaza_i_sInternyDoklad = "";

        /// <summary>
        /// SQL texts loaded in the constructor by position. Their placeholders are filled by plain
        /// string replacement before each run.
        /// </summary>
        private string callaza_i_sSelectZoznamSkladov = "";
        private string callaza_i_sSelectVydajky = "";
        private string callaza_i_sSelectVlastnosti1 = "";
        private string callaza_i_sSelectVlastnosti2 = "";
        private string callaza_i_sSelectVlastnosti3 = "";
        private string callaza_i_sSelectVlastnostiNastavenia = "";
        /// <summary>
        /// Statement run for a card after its posting step succeeds; its callaza_parameter
        /// placeholder receives the card key.
        /// </summary>
        private string callaza_i_sUpdateLockObstaranie = "";
        //--
        private string callaza_i_sSelectParametreUctovania = "";
        /// <summary>
        /// Query whose first value, with callaza_parameter replaced by the card key, is appended to
        /// the journal memo.
        /// </summary>
        private string callaza_i_sSelectKartaUdaje = "";
        /// <summary>
        /// Statement run once per source line after the document records for that line's document
        /// exist. Its placeholders are spelled callaza_paramater1 and callaza_paramater2 and
        /// receive the document id and the line number.
        /// </summary>
        private string callaza_i_sUpdateUplatnenieRiadkuVydajky = "";

        #endregion

        #region Constructor & Properties ========================================================

        // Constructor
        public CALLAZA_FVPM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be set first, because CALLAZA_p_Bussiness, which the loads below use, reads
            // through CALLAZA_p_AddOn and therefore through this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.callaza_i_sMemoJE = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDMZ", "CALLAZA_FDPDMZ_01");

            // Each index is the statement's position in the form's SQL source file, running 1 to
            // 10 in the order of these assignments. Changing the order in the file changes which
            // text each field holds, with no error raised.
            this.callaza_i_sSelectZoznamSkladov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectVydajky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectVlastnosti1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectVlastnosti2 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sSelectVlastnosti3 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSelectVlastnostiNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sUpdateLockObstaranie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectParametreUctovania = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectKartaUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
            this.callaza_i_sUpdateUplatnenieRiadkuVydajky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);

        }
        // Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Shortcut to the add-on's business helper. Every query, conversion, number parse and
            // numbering call in this form goes through it.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region Override methods ================================================================

        /// <summary>
        /// Fills the form before the base load handling runs. If LoadForm throws, the exception
        /// leaves here and the base handler is not called.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Handles button presses after the action. CALLAZA_BV searches with the empty-result
        /// message enabled. CALLAZA_BVP starts card creation, which returns as soon as the worker
        /// thread is started. The base handler then runs for every item and assigns BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BV":
                    this.CALLAZA_m_NajdiVydajky(true);
                    break;

                case "CALLAZA_BVP":
                    this.CALLAZA_m_VytvorKarty0();
                    break;

                default:
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// Opens the source document behind a CALLAZA_CISV cell of the CALLAZA_MVYD matrix. A click
        /// on the header (Row 0) or on any other column does nothing.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_MVYD":
                        if (pVal.Row > 0 && pVal.ColUID == "CALLAZA_CISV")
                        {
                            // The link key is the fixed prefix 60- joined to the cell value, and
                            // it is passed as is to LinkToDocumentsSpec.
                            string callaza_l_sDocEntry = "60-" + this.callaza_i_clsMatrixVydajky.CALLAZA_m_GetCellValue("CALLAZA_CISV", pVal.Row);
                            this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(callaza_l_sDocEntry);
                        }
                        break;

                    default:
                        break;
                }
            }
            catch
            { /* Nistinak */ }

            // Any failure while opening the link is swallowed by the empty catch, so the base
            // handler still runs.
            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion --------------------------------------------------------

        #region General methods =================================================================

        // Metoda, ktora sa vykona pri nacitani formulara
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar switches are turned off. The form is frozen while the
                // CALLAZA_MSKL matrix is filled and the CALLAZA_MVYD wrapper is taken from
                // CALLAZA_p_Matrixes. The wrapper must exist before either button handler uses
                // callaza_i_clsMatrixVydajky.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                this.CALLAZA_p_SboForm.Freeze(true);

                // Naplnenie matrix Skladov
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MSKL", this.callaza_i_sSelectZoznamSkladov);

                // Vytvorenie objektu matrix pre matrix vydajok
                this.callaza_i_clsMatrixVydajky = this.CALLAZA_p_Matrixes["CALLAZA_MVYD"];

                // If NOT selected, this form will be selected
                if (!this.CALLAZA_p_SboForm.Selected) { this.CALLAZA_p_SboForm.Select(); }

                // Mode update:
                this.CALLAZA_m_ModeUpdate();
            }
            catch (Exception callaza_a_exc)
            {
                // The exception is rethrown to the load event only after the finally has unfrozen
                // the form.
                throw callaza_a_exc;
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        // Metoda, ktora vyhlada vydajky za zadane obdobie
        private void CALLAZA_m_NajdiVydajky(bool callaza_a_bMessage)
        {
            // Declared outside the try so the finally can dispose it whether or not the query ran.
            CALLAZA_DataSupply callaza_l_dsParameters = null;
            try
            {
                // A search needs every mandatory item filled. Otherwise the test's message,
                // written into callaza_i_sErrMsg, is shown and no query runs.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref this.callaza_i_sErrMsg))
                {
                    // Each row of query 3 supplies one extra grouping property. With no rows the
                    // method ends without clearing the matrix and without any message.
                    callaza_l_dsParameters = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectVlastnosti1);
                    if (callaza_l_dsParameters.CALLAZA_p_Rows.Count > 0)
                    {
                        string callaza_l_sGroupBy = "";
                        string callaza_l_sCaseId = "";
                        string callaza_l_sCaseName = "";

                        // Builds three fragments. Each PreGROUPBY value is appended after a comma,
                        // while the CASEId and CASEName values are joined with no separator. For
                        // two rows A and B, the group-by fragment is ,A,B and the id fragment is
                        // the two CASEId values back to back.
                        foreach (CALLAZA_Row callaza_l_drParameters in callaza_l_dsParameters.CALLAZA_p_Rows)
                        {
                            callaza_l_sGroupBy = callaza_l_sGroupBy + "," + callaza_l_drParameters.CALLAZA_p_Columns["PreGROUPBY"].CALLAZA_p_Value;
                            callaza_l_sCaseId = callaza_l_sCaseId + callaza_l_drParameters.CALLAZA_p_Columns["CASEId"].CALLAZA_p_Value;
                            callaza_l_sCaseName = callaza_l_sCaseName + callaza_l_drParameters.CALLAZA_p_Columns["CASEName"].CALLAZA_p_Value;
                        }
                        // Both CASE fragments are wrapped between the texts of queries 4 and 5
                        // before they are substituted.
                        callaza_l_sCaseId = this.callaza_i_sSelectVlastnosti2 + callaza_l_sCaseId + this.callaza_i_sSelectVlastnosti3;
                        callaza_l_sCaseName = this.callaza_i_sSelectVlastnosti2 + callaza_l_sCaseName + this.callaza_i_sSelectVlastnosti3;


                        // The two date items go in with single quotes doubled, and a null value
                        // becomes an empty string. The three fragments built from query 3 are
                        // inserted unchanged.
                        string callaza_l_sSQLSelect = this.callaza_i_sSelectVydajky.Replace("callaza_parameter1", (this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter2", (this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter3", callaza_l_sCaseId);
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter4", callaza_l_sCaseName);
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter5", callaza_l_sGroupBy);

                        this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                        // The matrix is cleared, refilled from the assembled SQL and updated while
                        // the form is frozen. The finally unfreezes the form, clears the status
                        // bar and disposes the parameter data, even on error.
                        this.CALLAZA_p_SboForm.Freeze(true);
                        this.callaza_i_clsMatrixVydajky.CALLAZA_m_Clear();
                        this.callaza_i_clsMatrixVydajky.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSQLSelect);
                        this.callaza_i_clsMatrixVydajky.CALLAZA_m_Update();

                        // The empty-result box appears only for a user search; the refresh at the
                        // end of card creation passes false.
                        if (callaza_a_bMessage && this.callaza_i_clsMatrixVydajky.CALLAZA_m_RowsCount() == 0)
                        {
                            this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NajdiVydajky_01"));
                        }
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                }
            }
            catch (Exception callaza_a_exc)
            {
                // Errors are shown in a message box prefixed with the form and method name, not
                // rethrown. This also holds when the worker calls this method.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_NajdiVydajky: " + callaza_a_exc.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                if (callaza_l_dsParameters != null) callaza_l_dsParameters.Dispose();
            }
        }
        // Metoda, ktora vytvori karty majetku
        private void CALLAZA_m_VytvorKarty0()
        {
            try
            {
                // Stays true unless the user declines to go on past rows with an empty
                // CALLAZA_VID.
                bool callaza_l_bContinueWork = true;

                // Work starts only if the permission check for oJournalEntries passes; a false
                // result ends the method with nothing done.
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                {
                    // Kontrola, ci je vo vyhladanych vydajkach aspon jedna s nevyplnenou Odpisovou skupinou
                    callaza_i_dtMatrixVydajky = this.callaza_i_clsMatrixVydajky.CALLAZA_m_GetRecords();

                    // Rows with an empty CALLAZA_VID are counted before any work starts; the user
                    // may still go on, and answering the second button (No) stops everything.
                    if (callaza_i_dtMatrixVydajky.Select("CALLAZA_VID = ''").Length > 0)
                    {
                        if (this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_01"), 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 2)
                        {
                            callaza_l_bContinueWork = false;
                        }
                    }

                    if (callaza_l_bContinueWork)
                    {
                        // The worker runs on a new thread set to STA before Start, as
                        // SetApartmentState requires. This handler then returns at once, and the
                        // worker disables the two buttons itself while it runs.
                        Thread callaza_l_thVytvorKarty = new Thread(this.CALLAZA_m_VytvorKarty);
                        callaza_l_thVytvorKarty.SetApartmentState(System.Threading.ApartmentState.STA);
                        callaza_l_thVytvorKarty.Start();
                    }
                }
            }
            catch (Exception callaza_a_exc)
            {
                // Errors raised before the thread starts are rethrown with the form and method
                // name prefixed; errors inside the worker are handled by the worker.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VytvorKarty0 :: " + callaza_a_exc.Message);
            }
        } //CALLAZA_m_VytvorKarty0

        /// <summary>
        /// Worker body. It walks the stored rows with a non-empty CALLAZA_VID and treats each run
        /// of equal consecutive values as one group. For each group it either commits every record
        /// in one company transaction or rolls all of them back. Counts and an error list are kept
        /// for the closing summary.
        /// </summary>
        private void CALLAZA_m_VytvorKarty()
        {
            // Item ids for switching the buttons on and off. It is created outside the try so the
            // finally can re-enable the buttons.
            ArrayList callaza_l_alTlacidla = new ArrayList(2);
            // True only while the two buttons are disabled. The normal path resets it after
            // re-enabling them, so the finally re-enables them only when an exception cut the run
            // short.
            bool callaza_l_bLoading_Items_Disable = false;

            try
            {
                string callaza_l_sErrMsg = "";
                string callaza_l_sInputDoklad = "";
                string callaza_l_sOutputDoklad = "";
                string callaza_l_sOutputDokladPriprava = "";

                // Collection for movement, component and document records. It is kept apart from
                // the form's shared CALLAZA_p_AdditiveValues, which carries the card's own fields.
                // Each RecordEstablish or RecordUpdate call receives the collection meant for its
                // table.
                CALLAZA_AdditiveValues callaza_l_clsAdditiveValues = new CALLAZA_AdditiveValues((CALLAZA_Form)this);
                // Settings rows from query 6 are looked up per group by ItmsTypCod. The posting
                // parameters from query 8 are read once for the whole run.
                DataTable callaza_l_dtVlastnostiNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectVlastnostiNastavenia);
                DataRow[] callaza_l_dtRowVlastnostiNastavenia = null;
                DataTable callaza_l_dtParametreUctovania = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectParametreUctovania);
                CALLAZA_RecordResult callaza_l_clsRecordResult = null;

                // Group key of the previous row. It starts empty, a value no processed row can
                // have because of the filter below.
                string callaza_l_sDOV_Predtym = "";
                string callaza_l_sDOV = "";
                DataRow[] callaza_l_dtRowDokladVydajky = null;
                string callaza_l_sDatumDokladu_SQL = "";
                string callaza_l_sDatumDokladu_SAP = "";
                decimal callaza_l_dSuma = 0;
                decimal callaza_l_dMnozstvo = 0;
                string callaza_l_sUpdateSP;
                // Set by any failed step of the current group. Each later step checks it, and it
                // decides between commit and rollback. It is reset when a new group starts.
                bool callaza_l_bExitWithError = false;
                // Three counters for the summary: groups started, groups committed, and committed
                // groups whose posting step succeeded.
                int callaza_l_iP_pocetSpracovanych = 0;
                int callaza_l_iP_pocetVytvorenych = 0;
                int callaza_l_iP_pocetVytvorenychZauctovanych = 0;

                // Parallel lists: entry i of the message list belongs to entry i of the key list.
                // One group can appear more than once, for example when several of its component
                // records fail.
                ArrayList callaza_l_alNevytvoreneIdVydajky = new ArrayList();
                ArrayList callaza_l_alNevytvoreneErrMessage = new ArrayList();


                // The buttons are disabled and a status is shown only when at least one row will
                // be processed.
                if (callaza_i_dtMatrixVydajky.Select("CALLAZA_VID <> ''").Length > 0)
                {
                    callaza_l_bLoading_Items_Disable = true;
                    callaza_l_alTlacidla.Add("CALLAZA_BV");
                    callaza_l_alTlacidla.Add("CALLAZA_BVP");
                    base.CALLAZA_m_SwitchItemsEnable(callaza_l_alTlacidla, false);
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_06"),
                                                                BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                }

                // A group starts only when CALLAZA_VID differs from the previous row's value, so
                // rows with the same value must be adjacent in the order Select returns them. All
                // rows of a group are later fetched by value, not by position.
                foreach (DataRow callaza_l_drRow in callaza_i_dtMatrixVydajky.Select("CALLAZA_VID <> ''"))
                {
                    callaza_l_sErrMsg = "";

                    // The demo check runs for every row. When it fails, the row is skipped and
                    // nothing is added to the error list.
                    if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out callaza_l_sErrMsg))
                    {
                        callaza_l_sDOV = callaza_l_drRow["CALLAZA_VID"].ToString();

                        if (callaza_l_sDOV != callaza_l_sDOV_Predtym)
                        {
                            callaza_l_iP_pocetSpracovanych++;
                            callaza_l_sDOV_Predtym = callaza_l_sDOV;
                            callaza_l_bExitWithError = false;


                            // Exactly one settings row must match the group's key. With zero or
                            // several matches the group is skipped with no error entry, though it
                            // still counts as processed.
                            callaza_l_dtRowVlastnostiNastavenia = callaza_l_dtVlastnostiNastavenia.Select("ItmsTypCod='" + callaza_l_sDOV + "'");

                            if (callaza_l_dtRowVlastnostiNastavenia.GetLength(0) == 1)
                            {
                                // Any empty column in the settings row blocks the group. Its
                                // ItmsGrpNam and message _03 are listed, and the scan stops at the
                                // first empty column.
                                foreach (DataColumn callaza_l_dtCol in callaza_l_dtVlastnostiNastavenia.Columns)
                                {
                                    if (callaza_l_dtRowVlastnostiNastavenia[0][callaza_l_dtCol.ColumnName].ToString() == "")
                                    {
                                        callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                        callaza_l_alNevytvoreneErrMessage.Add(callaza_l_dtRowVlastnostiNastavenia[0]["ItmsGrpNam"].ToString() + "\t" + CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_03"));
                                        break;
                                    }
                                }


                                // A group already listed as failed is not created.
                                if (!callaza_l_alNevytvoreneIdVydajky.Contains(callaza_l_sDOV))
                                {
                                    // A transaction is opened for the group if none is open. The
                                    // commit or rollback at the end of the group closes it, so
                                    // every record written below belongs to this one unit.
                                    if (!base.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        base.CALLAZA_p_SboCompany.StartTransaction();
                                    }


                                    // All rows of the group, sorted by CALLAZA_DD. The last row in
                                    // that order supplies the document date used for the card,
                                    // both movements and the posting.
                                    callaza_l_dtRowDokladVydajky = callaza_i_dtMatrixVydajky.Select("CALLAZA_VID = '" + callaza_l_sDOV + "'", "CALLAZA_DD");

                                    // The same date is converted twice: with true for the values
                                    // stored in records and passed to posting, and with false for
                                    // the text used in the card's name.
                                    callaza_l_sDatumDokladu_SQL = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_l_dtRowDokladVydajky[callaza_l_dtRowDokladVydajky.GetLength(0) - 1]["CALLAZA_DD"].ToString(), true, base.CALLAZA_p_SboCompany);
                                    callaza_l_sDatumDokladu_SAP = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_l_dtRowDokladVydajky[callaza_l_dtRowDokladVydajky.GetLength(0) - 1]["CALLAZA_DD"].ToString(), false, base.CALLAZA_p_SboCompany);


                                    #region CALLAZA_MEM
                                    //karta majetku
                                    base.CALLAZA_p_AdditiveValues.Clear();
                                    // Card fields go into the form's shared collection, which is
                                    // cleared before each set of card values.
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableNameKarta, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);

                                    // The card number is drawn with the P flag. If the numbering
                                    // procedure fails, a message box appears and the card is
                                    // created with an empty number.
                                    string callaza_l_sInvCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);


                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_IC", callaza_i_sUserTableNameKarta, "U_CALLAZA_IC", callaza_l_sInvCislo);
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_IIC", callaza_i_sUserTableNameKarta, "U_CALLAZA_IIC", callaza_l_sDOV);
                                    // The name is CALLAZA_VLAS from the row that started the
                                    // group, a space, then characters 5–6 and 1–4 of the date
                                    // text. For an eight-character text abcdefgh, the suffix is
                                    // efabcd.
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_NM", callaza_i_sUserTableNameKarta, "U_CALLAZA_NM", callaza_l_drRow["CALLAZA_VLAS"].ToString() + " " + callaza_l_sDatumDokladu_SAP.Substring(4, 2) + callaza_l_sDatumDokladu_SAP.Substring(0, 4));

                                    callaza_l_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_02");
                                    callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par1%", callaza_l_drRow["CALLAZA_VLAS"].ToString());
                                    // Message _02, with %par1% replaced by CALLAZA_VLAS and %par2%
                                    // by today's date in the de-DE short format, is stored as
                                    // U_CALLAZA_PPM. Here callaza_l_sErrMsg only holds a temporary
                                    // string.
                                    callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par2%", DateTime.Today.ToString("d", new CultureInfo("de-DE")));
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPM", callaza_i_sUserTableNameKarta, "U_CALLAZA_PPM", callaza_l_sErrMsg);

                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KST", callaza_i_sUserTableNameKarta, "U_CALLAZA_KST", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_KST"].ToString());
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DRM", callaza_i_sUserTableNameKarta, "U_CALLAZA_DRM", "1");

                                    // Creates the card and returns its key in
                                    // callaza_l_sInputDoklad. That key links every later record of
                                    // the group and is the value the calculation step parses as an
                                    // integer.
                                    callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableNameKarta, out callaza_l_sInputDoklad, null, base.CALLAZA_p_AdditiveValues);

                                    if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                    {
                                        callaza_l_bExitWithError = true;
                                        callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                        callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                    }
                                    #endregion CALLAZA_MEM


                                    if (!callaza_l_bExitWithError)
                                    {
                                        #region CALLAZA_MPOH
                                        // The opening movement, type O and flagged Y in
                                        // U_CALLAZA_PZAU, is built in the local collection, while
                                        // the card's new values go into the cleared shared one.
                                        // The interleaved Add calls only fill the two collections;
                                        // nothing is written until RecordEstablish.
                                        callaza_l_clsAdditiveValues.Clear();
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableNamePohyb, "U_CALLAZA_EM", callaza_l_sInputDoklad);
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableNamePohyb, "U_CALLAZA_PPOH", "O");
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableNamePohyb, "U_CALLAZA_PZAU", "Y");


                                        base.CALLAZA_p_AdditiveValues.Clear();
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SOM", callaza_i_sUserTableNameKarta, "U_CALLAZA_SOM", "A");
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_PSP", callaza_i_sUserTableNamePohyb, "U_CALLAZA_PSP", "A");
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DOM", callaza_i_sUserTableNameKarta, "U_CALLAZA_DOM", callaza_l_sDatumDokladu_SQL);
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_DPOH", callaza_i_sUserTableNamePohyb, "U_CALLAZA_DPOH", callaza_l_sDatumDokladu_SQL);


                                        // Totals are summed over all rows of the group. Each value
                                        // is first converted with ConvertNumberSapToSql and then
                                        // parsed with decimal.Parse under the thread's current
                                        // culture, so a text that does not parse ends the whole
                                        // run.
                                        callaza_l_dSuma = 0;
                                        callaza_l_dMnozstvo = 0;

                                        foreach (DataRow callaza_l_drRiadokVydajky in callaza_l_dtRowDokladVydajky)
                                        {
                                            callaza_l_dSuma = callaza_l_dSuma + decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRiadokVydajky["CALLAZA_CENA"].ToString()));
                                            callaza_l_dMnozstvo = callaza_l_dMnozstvo + decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRiadokVydajky["CALLAZA_MN"].ToString()));
                                        }

                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_OCM", callaza_i_sUserTableNameKarta, "U_CALLAZA_OCM", callaza_l_dSuma.ToString());
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_SUMA", callaza_i_sUserTableNamePohyb, "U_CALLAZA_SUMA", callaza_l_dSuma.ToString());
                                        // The card quantity is stored as a whole number.
                                        // Convert.ToInt32 rounds to the nearest integer with
                                        // halves going to the even one, so 2.5 becomes 2 and 3.5
                                        // becomes 4.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MNOZ", callaza_i_sUserTableNameKarta, "U_CALLAZA_MNOZ", Convert.ToInt32(callaza_l_dMnozstvo).ToString());
                                        // The unit comes from the group's first row after sorting
                                        // by date.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MJ", callaza_i_sUserTableNameKarta, "U_CALLAZA_MJ", callaza_l_dtRowDokladVydajky[0]["CALLAZA_MJ"].ToString());

                                        callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableNamePohyb, out callaza_l_sOutputDoklad, null, callaza_l_clsAdditiveValues);

                                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                        {
                                            callaza_l_bExitWithError = true;
                                            callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                            callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                        }
                                        else
                                        {
                                            // The card update runs only after its movement record
                                            // exists. A failed movement skips it, and the rollback
                                            // then removes the card.
                                            callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameKarta, callaza_l_sInputDoklad, null, base.CALLAZA_p_AdditiveValues);

                                            if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                            {
                                                callaza_l_bExitWithError = true;
                                                callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                            }
                                        }
                                        #endregion CALLAZA_MPOH
                                    }



                                    if (!callaza_l_bExitWithError)
                                    {
                                        #region CALLAZA_MPOH Priprava
                                        // Second movement, type Z, with its debit and credit
                                        // accounts taken from the settings columns U_CALLAZA_UZA
                                        // and U_CALLAZA_UO. The same two accounts are later passed
                                        // to journal posting.
                                        callaza_l_clsAdditiveValues.Clear();
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableNamePohyb, "U_CALLAZA_EM", callaza_l_sInputDoklad);
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableNamePohyb, "U_CALLAZA_PPOH", "Z");
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MD", callaza_i_sUserTableNamePohyb, "U_CALLAZA_MD", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UZA"].ToString());
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_DAL", callaza_i_sUserTableNamePohyb, "U_CALLAZA_DAL", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UO"].ToString());


                                        base.CALLAZA_p_AdditiveValues.Clear();
                                        // U_CALLAZA_VCMD receives the full group total, the same
                                        // amount that is later posted.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VCMD", callaza_i_sUserTableNameKarta, "U_CALLAZA_VCMD", callaza_l_dSuma.ToString());
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DZM", callaza_i_sUserTableNameKarta, "U_CALLAZA_DZM", callaza_l_sDatumDokladu_SQL);
                                        callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_DPOH", callaza_i_sUserTableNamePohyb, "U_CALLAZA_DPOH", callaza_l_sDatumDokladu_SQL);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_TU", callaza_i_sUserTableNameKarta, "U_CALLAZA_TU", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UZA"].ToString());
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_OM", callaza_i_sUserTableNameKarta, "U_CALLAZA_OM", "C");
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DPR", callaza_i_sUserTableNameKarta, "U_CALLAZA_DPR", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_OS"].ToString());
                                        // The depreciation start is computed from the acquisition
                                        // date, and the end adds the period from U_CALLAZA_OS to
                                        // that start; int.Parse throws if the setting is not a
                                        // whole number, and that ends the whole run.
                                        string callaza_l_sD_COO = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(callaza_l_sDatumDokladu_SQL, true, true);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DCOO", callaza_i_sUserTableNameKarta, "U_CALLAZA_DCOO", callaza_l_sD_COO);
                                        callaza_l_sD_COO = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sD_COO, int.Parse(callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_OS"].ToString()), true);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DCOD", callaza_i_sUserTableNameKarta, "U_CALLAZA_DCOD", callaza_l_sD_COO);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PUO", callaza_i_sUserTableNameKarta, "U_CALLAZA_PUO", "Y");
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_UP", callaza_i_sUserTableNameKarta, "U_CALLAZA_UP", "2");
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MDO", callaza_i_sUserTableNameKarta, "U_CALLAZA_MDO", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UOD"].ToString());
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DO", callaza_i_sUserTableNameKarta, "U_CALLAZA_DO", callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UOP"].ToString());

                                        // Its key, callaza_l_sOutputDokladPriprava, identifies the
                                        // movement that is flagged as posted after the posting
                                        // step succeeds.
                                        callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableNamePohyb, out callaza_l_sOutputDokladPriprava, null, callaza_l_clsAdditiveValues);

                                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                        {
                                            callaza_l_bExitWithError = true;
                                            callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                            callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                        }
                                        else
                                        {
                                            // The card receives the settings values above only
                                            // after the Z movement has been created, in the same
                                            // way as for the opening movement.
                                            callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameKarta, callaza_l_sInputDoklad, null, base.CALLAZA_p_AdditiveValues);

                                            if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                            {
                                                callaza_l_bExitWithError = true;
                                                callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                            }
                                        }
                                        #endregion CALLAZA_MPOH Priprava
                                    }


                                    if (!callaza_l_bExitWithError)
                                    {
                                        #region CALLAZA_MSUCA

                                        string callaza_l_sOutputSucasti;

                                        // Component rows are merged by CALLAZA_MAT. The first row
                                        // with a code gives the name and unit, and later rows add
                                        // to its quantity and price. Rows X 2/10, Y 1/5 and X 3/15
                                        // give X 5/25 and Y 1/5.
                                        DataTable callaza_l_dtMaterialy = new DataTable("Materialy");
                                        callaza_l_dtMaterialy.Columns.Add("Material", typeof(string));
                                        callaza_l_dtMaterialy.Columns.Add("Nazov", typeof(string));
                                        callaza_l_dtMaterialy.Columns.Add("Mnozstvo", typeof(decimal));
                                        callaza_l_dtMaterialy.Columns.Add("MJ", typeof(string));
                                        callaza_l_dtMaterialy.Columns.Add("Cena", typeof(decimal));


                                        foreach (DataRow callaza_l_drWHMaterialy in callaza_l_dtRowDokladVydajky)
                                        {
                                            DataRow callaza_l_drMaterialy;

                                            if (callaza_l_dtMaterialy.Select("Material='" + callaza_l_drWHMaterialy["CALLAZA_MAT"].ToString() + "'").GetLength(0) == 0)
                                            {
                                                callaza_l_drMaterialy = callaza_l_dtMaterialy.NewRow();
                                                callaza_l_drMaterialy["Material"] = callaza_l_drWHMaterialy["CALLAZA_MAT"].ToString();
                                                callaza_l_drMaterialy["Nazov"] = callaza_l_drWHMaterialy["CALLAZA_POP"].ToString();
                                                callaza_l_drMaterialy["Mnozstvo"] = decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drWHMaterialy["CALLAZA_MN"].ToString()));
                                                callaza_l_drMaterialy["MJ"] = callaza_l_drWHMaterialy["CALLAZA_MJ"].ToString();
                                                callaza_l_drMaterialy["Cena"] = decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drWHMaterialy["CALLAZA_CENA"].ToString()));

                                                callaza_l_dtMaterialy.Rows.Add(callaza_l_drMaterialy);
                                            }
                                            else
                                            {
                                                callaza_l_drMaterialy = callaza_l_dtMaterialy.Select("Material='" + callaza_l_drWHMaterialy["CALLAZA_MAT"].ToString() + "'")[0];
                                                callaza_l_drMaterialy["Mnozstvo"] = Convert.ToDecimal(callaza_l_drMaterialy["Mnozstvo"]) + decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drWHMaterialy["CALLAZA_MN"].ToString()));
                                                callaza_l_drMaterialy["Cena"] = Convert.ToDecimal(callaza_l_drMaterialy["Cena"]) + decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drWHMaterialy["CALLAZA_CENA"].ToString()));
                                            }
                                        }



                                        foreach (DataRow callaza_l_drMaterialy in callaza_l_dtMaterialy.Rows)
                                        {
                                            callaza_l_clsAdditiveValues.Clear();
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableNameSucasti, "U_CALLAZA_EM", callaza_l_sInputDoklad);
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_TYP", callaza_i_sUserTableNameSucasti, "U_CALLAZA_TYP", "P");
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_KOD", callaza_i_sUserTableNameSucasti, "U_CALLAZA_KOD", callaza_l_drMaterialy["Material"].ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_NAZ", callaza_i_sUserTableNameSucasti, "U_CALLAZA_NAZ", callaza_l_drMaterialy["Nazov"].ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MNOZ", callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNOZ", callaza_l_drMaterialy["Mnozstvo"].ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MNZA", callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNZA", callaza_l_drMaterialy["Mnozstvo"].ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MNVY", callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNVY", "0");
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MJ", callaza_i_sUserTableNameSucasti, "U_CALLAZA_MJ", callaza_l_drMaterialy["MJ"].ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_SUMA", callaza_i_sUserTableNameSucasti, "U_CALLAZA_SUMA", callaza_l_drMaterialy["Cena"].ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_OBS", callaza_i_sUserTableNameSucasti, "U_CALLAZA_OBS", callaza_l_drMaterialy["Cena"].ToString());
                                            // Share of the group total in percent, for example 25
                                            // for a component price of 30 in a total of 120. A
                                            // zero total gives 0 instead of a division.
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_PRCH", callaza_i_sUserTableNameSucasti, "U_CALLAZA_PRCH", (callaza_l_dSuma != 0 ? (Convert.ToDecimal(callaza_l_drMaterialy["Cena"].ToString()) / callaza_l_dSuma) * 100 : 0).ToString());
                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_SUVY", callaza_i_sUserTableNameSucasti, "U_CALLAZA_SUVY", "0");

                                            callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableNameSucasti, out callaza_l_sOutputSucasti, null, callaza_l_clsAdditiveValues);

                                            // A failed component is listed, but the loop goes on
                                            // with the next component, so one group can add
                                            // several error entries.
                                            if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                            {
                                                callaza_l_bExitWithError = true;
                                                callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                            }
                                        }
                                        #endregion CALLAZA_MSUCA
                                    }


                                    if (!callaza_l_bExitWithError)
                                    {
                                        #region Vypocet
                                        // The calculation procedure needs the card key as an
                                        // integer, and int.Parse throws on a non-numeric key,
                                        // which ends the whole run. A false result marks the group
                                        // failed without adding an error entry; the calculation
                                        // method shows its own message box instead.
                                        if (this.CALLAZA_m_VypocetNaKarte(int.Parse(callaza_l_sInputDoklad), "Y") == false)
                                        {
                                            callaza_l_bExitWithError = true;
                                        }
                                        #endregion Vypocet
                                    }


                                    if (!callaza_l_bExitWithError)
                                    {
                                        #region CALLAZA_MHD, CALLAZA_MPD
                                        // Document headers are written once per distinct
                                        // CALLAZA_ID, again detected only as a change from the
                                        // previous row, in the group's date order.
                                        string callaza_l_sID;
                                        string callaza_l_sID_Predtym = "";
                                        string callaza_l_sOuputDoklad = "";
                                        decimal callaza_l_dSumaDokladu = 0;

                                        foreach (DataRow callaza_l_drRiadokVydajky in callaza_l_dtRowDokladVydajky)
                                        {
                                            if (callaza_l_bExitWithError)
                                            {
                                                break;
                                            }

                                            callaza_l_sID = callaza_l_drRiadokVydajky["CALLAZA_ID"].ToString();

                                            if (callaza_l_sID != callaza_l_sID_Predtym)
                                            {
                                                callaza_l_sID_Predtym = callaza_l_sID;

                                                //Doklady
                                                callaza_l_clsAdditiveValues.Clear();

                                                // Each header links to the card and to the opening
                                                // movement's key, callaza_l_sOutputDoklad, not to
                                                // the Z movement.
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableNameDoklad, "U_CALLAZA_EM", callaza_l_sInputDoklad);
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_POH", callaza_i_sUserTableNameDoklad, "U_CALLAZA_POH", callaza_l_sOutputDoklad);
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_CD", callaza_i_sUserTableNameDoklad, "U_CALLAZA_CD", callaza_l_drRiadokVydajky["CALLAZA_ID"].ToString());
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_CISD", callaza_i_sUserTableNameDoklad, "U_CALLAZA_CISD", callaza_l_drRiadokVydajky["CALLAZA_CISV"].ToString());
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_TYPD", callaza_i_sUserTableNameDoklad, "U_CALLAZA_TYPD", "VM");
                                                // Each header carries the date of its own row,
                                                // unlike the group-wide date used for the card.
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_DV", callaza_i_sUserTableNameDoklad, "U_CALLAZA_DV", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_l_drRiadokVydajky["CALLAZA_DD"].ToString(), true, base.CALLAZA_p_SboCompany));
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_OP", callaza_i_sUserTableNameDoklad, "U_CALLAZA_OP", callaza_l_drRiadokVydajky["CALLAZA_OP"].ToString());
                                                callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_NOP", callaza_i_sUserTableNameDoklad, "U_CALLAZA_NOP", callaza_l_drRiadokVydajky["CALLAZA_NOP"].ToString());


                                                callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableNameDoklad, out callaza_l_sOuputDoklad, null, callaza_l_clsAdditiveValues);


                                                if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                                {
                                                    callaza_l_bExitWithError = true;
                                                    callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                    callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                                }

                                                if (!callaza_l_bExitWithError)
                                                {
                                                    string callaza_l_sObrat;
                                                    callaza_l_dSumaDokladu = 0;

                                                    // Rescans all group rows for those with this
                                                    // CALLAZA_ID. It writes one line record for each and
                                                    // sums their prices into the header total.
                                                    foreach (DataRow callaza_l_drRiadokDokladu in callaza_l_dtRowDokladVydajky)
                                                    {
                                                        if (callaza_l_drRiadokDokladu["CALLAZA_ID"].ToString() == callaza_l_sID)
                                                        {
                                                            callaza_l_dSumaDokladu = callaza_l_dSumaDokladu + decimal.Parse(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRiadokDokladu["CALLAZA_CENA"].ToString()));
                                                            //Riadky dokladu
                                                            callaza_l_clsAdditiveValues.Clear();

                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_HD", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_HD", callaza_l_sOuputDoklad);
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_EM", callaza_l_sInputDoklad);
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_CPD", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_CPD", callaza_l_drRiadokDokladu["CALLAZA_LN"].ToString());
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MAT", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_MAT", callaza_l_drRiadokDokladu["CALLAZA_MAT"].ToString());
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_PPD", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_PPD", callaza_l_drRiadokDokladu["CALLAZA_POP"].ToString());
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MNOZ", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_MNOZ", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRiadokDokladu["CALLAZA_MN"].ToString()));
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_MJ", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_MJ", callaza_l_drRiadokDokladu["CALLAZA_MJ"].ToString());
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_SKL", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_SKL", callaza_l_drRiadokDokladu["CALLAZA_SKL"].ToString());
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_SS", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_SS", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRiadokDokladu["CALLAZA_CENA"].ToString()));
                                                            callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_UCET", callaza_i_sUserTableNameRiadkyDokladu, "U_CALLAZA_UCET", callaza_l_drRiadokDokladu["CALLAZA_ACT"].ToString());

                                                            callaza_l_sObrat = "";
                                                            callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableNameRiadkyDokladu, out callaza_l_sObrat, null, callaza_l_clsAdditiveValues);

                                                            if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                                            {
                                                                callaza_l_bExitWithError = true;
                                                                callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                                callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                                                // A failed line stops this scan. The header update
                                                                // below is then skipped, and the outer loop ends at
                                                                // its next check.
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }


                                                if (!callaza_l_bExitWithError)
                                                {
                                                    callaza_l_clsAdditiveValues.Clear();
                                                    // The header total is written only after all of its
                                                    // lines exist.
                                                    callaza_l_clsAdditiveValues.CALLAZA_m_Add("CALLAZA_SUMA", callaza_i_sUserTableNameDoklad, "U_CALLAZA_SUMA", callaza_l_dSumaDokladu.ToString());

                                                    callaza_l_clsRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameDoklad, callaza_l_sOuputDoklad, null, callaza_l_clsAdditiveValues);

                                                    if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                                    {
                                                        callaza_l_bExitWithError = true;
                                                        callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                        callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                                        // Leaves the per-row loop, so no further headers are
                                                        // written for the group.
                                                        break;
                                                    }

                                                    if (!callaza_l_bExitWithError)
                                                    {
                                                        // The document is loaded by CALLAZA_ID parsed as an
                                                        // integer, and GetByKey's result decides whether the
                                                        // line updates run. The loaded object is not read
                                                        // any further; a missing key fails the group.
                                                        SAPbobsCOM.Documents callaza_l_clsVydajka = (SAPbobsCOM.Documents)base.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oInventoryGenExit);

                                                        if (callaza_l_clsVydajka.GetByKey(base.CALLAZA_m_ParseInt(callaza_l_sID)))
                                                        {
                                                            try
                                                            {
                                                                foreach (DataRow callaza_l_drRiadokDokladu in callaza_l_dtRowDokladVydajky)
                                                                {
                                                                    if (callaza_l_drRiadokDokladu["CALLAZA_ID"].ToString() == callaza_l_sID)
                                                                    {
                                                                        // The placeholder is spelled "callaza_paramater"
                                                                        // here, unlike the other statements, and must match
                                                                        // the text in the SQL source file.
                                                                        callaza_l_sUpdateSP = callaza_i_sUpdateUplatnenieRiadkuVydajky.Replace("callaza_paramater1", callaza_l_sID);
                                                                        callaza_l_sUpdateSP = callaza_l_sUpdateSP.Replace("callaza_paramater2", callaza_l_drRiadokDokladu["CALLAZA_LN"].ToString());
                                                                        // Statement 10 runs once per line of this document
                                                                        // through GetDataSupply, and the result is disposed
                                                                        // at once. An exception marks the group failed with
                                                                        // the exception text and leaves the per-row loop.
                                                                        this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sUpdateSP).Dispose();
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception callaza_l_clsEx)
                                                            {
                                                                callaza_l_bExitWithError = true;
                                                                callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                                callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsEx.Message);
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            callaza_l_bExitWithError = true;
                                                            callaza_l_alNevytvoreneIdVydajky.Add(callaza_l_sDOV);
                                                            callaza_l_alNevytvoreneErrMessage.Add(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        #endregion CALLAZA_MHD, CALLAZA_MPD
                                    }


                                    // A commit happens only if no step failed. A failed group is
                                    // rolled back in the else branch, which discards the card and
                                    // every record written for it.
                                    if (!callaza_l_bExitWithError)
                                    {
                                        if (base.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            callaza_l_iP_pocetVytvorenych++;
                                            base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);


                                            #region Zauctovanie
                                            // Posting happens after the commit, outside the
                                            // transaction. A failed posting leaves the committed
                                            // card in place, not flagged and not counted as
                                            // posted. Posting needs exactly one row of posting
                                            // parameters; otherwise it is skipped silently.
                                            if (callaza_l_dtParametreUctovania != null && callaza_l_dtParametreUctovania.Rows.Count == 1)
                                            {
                                                bool callaza_l_bZauctovanie = false;

                                                // With a zero total no journal entry is made, but
                                                // the group is still treated as posted: the movement
                                                // is flagged, the lock statement runs and the posted
                                                // count rises.
                                                if (callaza_l_dSuma != 0)
                                                {
                                                    bool callaza_l_bCostingCodeMD = false;
                                                    bool callaza_l_bCostingCodeDAL = false;
                                                    bool callaza_l_bProjectCodeMD = false;
                                                    bool callaza_l_bProjectCodeDAL = false;

                                                    // Each of the four parameter columns turns its flag
                                                    // on only for the exact value Y; any other value,
                                                    // including empty, leaves it off.
                                                    if (callaza_l_dtParametreUctovania.Rows[0]["U_CALLAZA_2SM"].ToString() == "Y")
                                                    {
                                                        callaza_l_bCostingCodeMD = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_l_bCostingCodeMD = false;
                                                    }

                                                    if (callaza_l_dtParametreUctovania.Rows[0]["U_CALLAZA_2SD"].ToString() == "Y")
                                                    {
                                                        callaza_l_bCostingCodeDAL = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_l_bCostingCodeDAL = false;
                                                    }

                                                    if (callaza_l_dtParametreUctovania.Rows[0]["U_CALLAZA_2PM"].ToString() == "Y")
                                                    {
                                                        callaza_l_bProjectCodeMD = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_l_bProjectCodeMD = false;
                                                    }

                                                    if (callaza_l_dtParametreUctovania.Rows[0]["U_CALLAZA_2PD"].ToString() == "Y")
                                                    {
                                                        callaza_l_bProjectCodeDAL = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_l_bProjectCodeDAL = false;
                                                    }

                                                    // U_CALLAZA_2D is passed as Reference1 of the entry
                                                    // header and of both lines.
                                                    string callaza_l_sUcetDolar = callaza_l_dtParametreUctovania.Rows[0]["U_CALLAZA_2D"].ToString();

                                                    // Query 9, with the card key substituted, returns
                                                    // the value appended to the journal memo.
                                                    string callaza_l_sSelectKarta = callaza_i_sSelectKartaUdaje.Replace("callaza_parameter", callaza_l_sInputDoklad);
                                                    string callaza_l_sKartaIC = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelectKarta);


                                                    // The debit account is U_CALLAZA_UZA and the credit
                                                    // account is U_CALLAZA_UO of the group's settings.
                                                    // The amount is the group total and the date is the
                                                    // group's document date. The project code is passed
                                                    // empty, so the lines and the header get an empty
                                                    // project code whatever the flags say.
                                                    callaza_l_bZauctovanie = CALLAZA_m_ZauctujJournalEntries(callaza_l_bCostingCodeMD, callaza_l_bCostingCodeDAL, callaza_l_bProjectCodeMD, callaza_l_bProjectCodeDAL,
                                                                                                     callaza_l_sUcetDolar, callaza_l_dSuma, callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UZA"].ToString(),
                                                                                                     callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_UO"].ToString(), callaza_l_dtRowVlastnostiNastavenia[0]["U_CALLAZA_KST"].ToString(),
                                                                                                     "", callaza_l_sDatumDokladu_SQL, callaza_l_sKartaIC);
                                                }
                                                else
                                                {
                                                    callaza_l_bZauctovanie = true;
                                                }


                                                if (callaza_l_bZauctovanie)
                                                {
                                                    // Flagging uses the number drawn during posting and
                                                    // must follow it. With a zero total no number was
                                                    // drawn, so U_CALLAZA_IDOK is written empty. The
                                                    // lock statement then runs for the card.
                                                    CALLAZA_m_NastavPriznakZauctovania(callaza_i_sUserTableNamePohyb, callaza_l_sOutputDokladPriprava);
                                                    CALLAZA_m_UpdateLockObstaranie(callaza_l_sInputDoklad);
                                                    callaza_l_iP_pocetVytvorenychZauctovanych++;
                                                }
                                            }
                                            #endregion Zauctovanie
                                        }
                                    }
                                    else if (base.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        // Rollback of a failed group; the loop then goes on with
                                        // the next group.
                                        base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                    }
                                }
                            }
                        }
                    }
                }


                // Normal end of the loop: the buttons come back and the flag is cleared so the
                // finally does not repeat this.
                if (callaza_l_bLoading_Items_Disable)
                {
                    callaza_l_bLoading_Items_Disable = false;
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_07"),
                                                                BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                    callaza_l_alTlacidla.Add("CALLAZA_BV");
                    callaza_l_alTlacidla.Add("CALLAZA_BVP");
                    base.CALLAZA_m_SwitchItemsEnable(callaza_l_alTlacidla, true);
                }

                // Summary _04: %par1% is the number of groups started, %par2% the number
                // committed, %par3% the number of error entries (not distinct groups) and %par4%
                // the number posted.
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_04");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_iP_pocetSpracovanych.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", callaza_l_iP_pocetVytvorenych.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", callaza_l_alNevytvoreneIdVydajky.Count.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par4%", callaza_l_iP_pocetVytvorenychZauctovanych.ToString());
                base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");


                // Failures are written to a text file, one tab-separated key and message per line,
                // and the user is asked whether to open it.
                if (callaza_l_alNevytvoreneIdVydajky.Count > 0)
                {
                    string callaza_l_sNevytvoreneId;

                    this.CALLAZA_m_ZapisDoSuboruNevytvorene(out callaza_l_sNevytvoreneId, callaza_l_alNevytvoreneIdVydajky, callaza_l_alNevytvoreneErrMessage);

                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_05");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sNevytvoreneId);

                    string callaza_l_sMessageYes;
                    // Message _05 carries its two button captions after its last two % signs, with
                    // # standing for &. A text Q%#Yes%#No gives the question Q and the captions
                    // &Yes and &No.
                    string callaza_l_sMessageNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    callaza_l_sMessageYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // The first button opens the file with notepad.exe, the path in quotes; a
                    // failure to start it is ignored.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sMessageYes, callaza_l_sMessageNo) == 1)
                    {
                        try
                        {
                            System.Diagnostics.Process.Start("notepad.exe", "\"" + callaza_l_sNevytvoreneId + "\"");
                        }
                        catch { }
                    }
                }

                // Refreshes the matrix with the same search but without the empty-result box; this
                // call runs on the worker thread.
                this.CALLAZA_m_NajdiVydajky(false);
            }
            catch (Exception callaza_l_clsEx)
            {
                // Any exception, parse errors included, ends the run here, and the remaining
                // groups are not processed.
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VytvorKarty: " + callaza_l_clsEx.Message, 1, "", "", "");
            }
            finally
            {
                // Rolls back a transaction left open by an exception in the middle of a group.
                if (base.CALLAZA_p_SboCompany.InTransaction)
                {
                    base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }


                // Re-enables the buttons only if the normal path did not already do so.
                if (callaza_l_bLoading_Items_Disable)
                {
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_07"),
                                                                BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                    callaza_l_alTlacidla.Add("CALLAZA_BV");
                    callaza_l_alTlacidla.Add("CALLAZA_BVP");
                    base.CALLAZA_m_SwitchItemsEnable(callaza_l_alTlacidla, true);
                }
            }
        }

        // Metoda vráti ďalši inventarne číslo podľa DM_Flag
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            // Calls sp_<prefix><add-on code>_GetINVCislo with the flag and returns the value in
            // the third column of the first row. On an error or an empty result, it shows the
            // procedure's message and returns an empty string.
            string callaza_l_sInvCislo = "";
            CALLAZA_ResultSP callaza_l_rsResultSP = null;

            try
            {
                ArrayList callaza_l_alParameters = new ArrayList();

                callaza_l_alParameters.Add(callaza_a_sDM_Flag);

                callaza_l_rsResultSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_alParameters);

                if (!callaza_l_rsResultSP.CALLAZA_p_IsError && !callaza_l_rsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    // Column index 2 is read by position, so the procedure's column order matters.
                    callaza_l_sInvCislo = callaza_l_rsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_a_exc)
            {
                throw callaza_a_exc;
            }

            return callaza_l_sInvCislo;
        } //CALLAZA_m_GetInventarneCislo

        // Metoda pre výpočet na karte majetku
        private bool CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            // Returns true only when the procedure reports no error. The procedure's error or any
            // exception is shown in a message box and false is returned, so callers get no
            // exception from here.
            bool callaza_l_bPrepocetInfo = false;

            try
            {
                // A separate CALLAZA_StoredProc object bound to the add-on's company runs this
                // procedure, instead of the business helper used for numbering.
                CALLAZA_StoredProc callaza_l_spVypocet = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_alParameters = new ArrayList();

                // Positional parameters: card key, add-on code, an empty string, the recalculation
                // flag (Y from the worker) and a final empty string.
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                callaza_l_alParameters.Add("");
                callaza_l_alParameters.Add(callaza_a_sPrepocetOdpisov);
                callaza_l_alParameters.Add(""); //string callaza_a_sOdchylnyPriznak

                CALLAZA_ResultSP callaza_l_rsResultSP = callaza_l_spVypocet.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_l_alParameters);

                if (callaza_l_rsResultSP.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsResultSP.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    callaza_l_bPrepocetInfo = true;
                }
            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocetNaKarte: " + callaza_a_exc.Message);
            }

            return callaza_l_bPrepocetInfo;
        } //CALLAZA_m_VypocetNaKarte

        // Zápis do súboru transakcií s chybou pri zaúčtovaní
        private void CALLAZA_m_ZapisDoSuboruNevytvorene(out string callaza_a_sOutputFile, ArrayList callaza_a_alNevytvorenePreVydajky, ArrayList callaza_a_alNevytvoreneErrMessage)
        {
            // Builds the path from the reports directory and the form name, lets SetPath complete
            // it with txt, and returns it through the out parameter. Any existing file is
            // overwritten.
            StreamWriter callaza_l_swWriter = null;
            callaza_a_sOutputFile = string.Empty;

            try
            {
                // Vyhľadanie cesty
                callaza_a_sOutputFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + this.CALLAZA_p_FormName;
                // Nastavenie cesty
                callaza_a_sOutputFile = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_a_sOutputFile, "txt");
                // Inicializácia StreamWriter
                callaza_l_swWriter = new StreamWriter(callaza_a_sOutputFile, false);

                string callaza_l_sRiadok;

                // Uses the same index for both lists, so the two must have the same length.
                for (int callaza_l_i = 0; callaza_l_i < callaza_a_alNevytvorenePreVydajky.Count; callaza_l_i++)
                {
                    callaza_l_sRiadok = callaza_a_alNevytvorenePreVydajky[callaza_l_i].ToString() + "\t" + callaza_a_alNevytvoreneErrMessage[callaza_l_i].ToString();
                    callaza_l_swWriter.WriteLine(callaza_l_sRiadok);
                }
            }
            catch (Exception callaza_a_exc)
            {
                // A write failure is rethrown with the method name. In the worker this ends the
                // run before the prompt and the refresh.
                throw new Exception("CALLAZA_m_ZapisDoSuboruNevytvorene :: " + callaza_a_exc.Message);
            }
            finally
            {
                // The writer is closed even when writing fails, so the file is released.
                if (callaza_l_swWriter != null) callaza_l_swWriter.Close();
            }
        }// CALLAZA_m_ZapisDoSuboruNevytvorene

        // Zauctovanie
        private bool CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, decimal callaza_a_dObstaravaciaCena, string callaza_a_sUcetMD, string callaza_a_sUcetDAL, string callaza_a_sKST, string callaza_a_sPRJ, string callaza_a_sDZM, string callaza_a_sKartaIC)
        {
            // Builds a balanced two-line entry: a debit on the first account and a credit on the
            // second for the same amount, each line naming the other account as its contra
            // account. Returns true only if no exception occurred.
            bool callaza_l_bZauctovanie = false;

            try
            {
                this.callaza_i_sInternyDoklad = this.CALLAZA_m_GetInventarneCislo(this.callaza_i_sDoklad_Flag);
                // The decimal total is converted to double because the line amounts are set as
                // doubles.
                double callaza_l_dDebit = Convert.ToDouble(callaza_a_dObstaravaciaCena);

                CALLAZA_JournalEntriesLine callaza_l_jellMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                callaza_l_jellMD.CALLAZA_p_ShortName = callaza_a_sUcetMD;
                callaza_l_jellMD.CALLAZA_p_ContraAccount = callaza_a_sUcetDAL;
                callaza_l_jellMD.CALLAZA_p_Debit = callaza_l_dDebit;
                if (callaza_a_bCostingCodeMD) { callaza_l_jellMD.CALLAZA_p_CostingCode = callaza_a_sKST; } else { callaza_l_jellMD.CALLAZA_p_CostingCode = ""; }
                if (callaza_a_bProjectCodeMD) { callaza_l_jellMD.CALLAZA_p_ProjectCode = callaza_a_sPRJ; } else { callaza_l_jellMD.CALLAZA_p_ProjectCode = ""; }
                callaza_l_jellMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
                callaza_l_jellMD.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_l_jellMD.CALLAZA_p_LineMemo = this.callaza_i_sMemoJE + callaza_a_sKartaIC;
                //-----
                CALLAZA_JournalEntriesLine callaza_l_jellDAL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);

                callaza_l_jellDAL.CALLAZA_p_ShortName = callaza_a_sUcetDAL;
                callaza_l_jellDAL.CALLAZA_p_ContraAccount = callaza_a_sUcetMD;
                callaza_l_jellDAL.CALLAZA_p_Credit = callaza_l_dDebit;
                if (callaza_a_bCostingCodeDAL) { callaza_l_jellDAL.CALLAZA_p_CostingCode = callaza_a_sKST; } else { callaza_l_jellDAL.CALLAZA_p_CostingCode = ""; }
                if (callaza_a_bProjectCodeDAL) { callaza_l_jellDAL.CALLAZA_p_ProjectCode = callaza_a_sPRJ; } else { callaza_l_jellDAL.CALLAZA_p_ProjectCode = ""; }
                callaza_l_jellDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
                callaza_l_jellDAL.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_l_jellDAL.CALLAZA_p_LineMemo = this.callaza_i_sMemoJE + callaza_a_sKartaIC;
                //-----
                CALLAZA_JournalEntries callaza_l_journalentries = new CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);

                // The reference date and the tax date are both the group's document date, parsed
                // by ParseDateTime.
                callaza_l_journalentries.CALLAZA_p_ReferenceDate = base.CALLAZA_m_ParseDateTime(callaza_a_sDZM);
                callaza_l_journalentries.CALLAZA_p_TaxDate = callaza_l_journalentries.CALLAZA_p_ReferenceDate;
                callaza_l_journalentries.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                if (callaza_a_bProjectCodeMD || callaza_a_bProjectCodeDAL) { callaza_l_journalentries.CALLAZA_p_ProjectCode = callaza_a_sPRJ; } else { callaza_l_journalentries.CALLAZA_p_ProjectCode = ""; }
                callaza_l_journalentries.CALLAZA_p_Reference = callaza_a_sRef1;
                callaza_l_journalentries.CALLAZA_p_Memo = this.callaza_i_sMemoJE + callaza_a_sKartaIC;
                callaza_l_journalentries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_jellMD);
                callaza_l_journalentries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_jellDAL);

  
                // Adds the assembled entry. Any exception is shown and false is returned, and the
                // caller then skips flagging and counting.
                callaza_l_journalentries.CALLAZA_m_JournalEntriesAdd(callaza_l_journalentries);
      
                callaza_l_bZauctovanie = true;

            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujJournalEntries: " + callaza_a_exc.Message);
            }
            return callaza_l_bZauctovanie;

        } //CALLAZA_m_ZauctujJournalEntries
        // Lock pre obstaranie nového a modernizacie 
        private void CALLAZA_m_UpdateLockObstaranie(string callaza_a_sPKKarty)
        {
            // Substitutes the card key, with quotes doubled, into statement 7 and runs it through
            // GetDataSupply, disposing the result at once. Errors reach the caller, which is
            // inside the worker's try.
            string callaza_l_sSQLSelect = this.callaza_i_sUpdateLockObstaranie.Replace("callaza_parameter", (callaza_a_sPKKarty ?? "").Replace("'", "''"));

            this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLSelect).Dispose();
        }

        // Nastavenie priznaku zauctovania
        private void CALLAZA_m_NastavPriznakZauctovania(string callaza_a_sUserTableName, string callaza_a_sUserTablePK)
        {
            // Setting Additive Values
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_a_sUserTableName, "U_CALLAZA_PZAU", "Y");
            // The flags are added to the form's shared collection on top of whatever it already
            // holds. The collection is cleared after the update, together with the internal
            // number, so each posting has to draw its own number again.
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_a_sUserTableName, "U_CALLAZA_LOCK", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_a_sUserTableName, "U_CALLAZA_IDOK", this.callaza_i_sInternyDoklad);

            CALLAZA_RecordResult callaza_l_rrControl = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_a_sUserTableName, callaza_a_sUserTablePK, null, this.CALLAZA_p_AdditiveValues);
            this.CALLAZA_p_AdditiveValues.Clear();
            this.callaza_i_sInternyDoklad = "";

            // A failed update is only reported; the caller still counts the group as posted.
            if (callaza_l_rrControl.CALLAZA_p_IsError)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rrControl.CALLAZA_p_ErrorDescription);
            }
        }

        #endregion ---------------------------------------------------------

    } //class
} //namespace
