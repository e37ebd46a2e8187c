/*
 * Imports rows from semicolon-separated CSV files into a header user table and its child table
 * through an SAP Business One form, then runs a server-side processing command on the result. The
 * constructor loads nine SQL texts by position, and form load fills the template combo box and
 * callaza_i_htSablony from the first of them. The user picks one file or a folder of CSV files
 * through dialogs that run on separate STA threads, and callaza_i_bThread keeps the form from
 * closing while one is open. Pressing CALLAZA_BIMP calls CALLAZA_m_Import and, only if it returns
 * true, CALLAZA_m_ImportSpracovanie; both work on the header key kept in
 * callaza_i_sUserTablePrimaryKey. Both methods write their texts to the shared callaza_i_sErrMsg
 * and roll back any transaction still open in their finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;


namespace CALLAZA.MAJETOK
{
    #region Class CALLAZA_FVINVIMP

    /// <summary>
    /// Derives from CALLAZA_Form and overrides its load and item-event hooks; each override does
    /// its own work first and then calls the base method, except the close handler, which calls it
    /// only when closing is allowed.
    /// </summary>
    public class CALLAZA_FVINVIMP : CALLAZA_Form
    {
        #region Variable

        #region Variable Essential

        #region callaza_AddOn

        /// <summary>
        /// Add-on given to the constructor; CALLAZA_p_Bussiness is reached through it, so it must
        /// be set before any SQL text is read, which the constructor does right after the base
        /// call.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        #endregion

        #region callaza_Thread

        /// <summary>
        /// True while a file or folder dialog thread runs; each dialog thread sets it on entry and
        /// clears it in finally, and the close handler refuses to close the form while it is true.
        /// </summary>
        private bool callaza_i_bThread = false;

        #endregion

        #endregion

        #region Variable Optional

        #region callaza_Append

        /// <summary>
        /// Passed by reference to CALLAZA_m_ZapisDoSuboruNezapisane, which sets it to true once it
        /// has opened the report; it starts false, so the first report write in the life of this
        /// form opens without append and every later write, including those of later imports,
        /// appends.
        /// </summary>
        private bool callaza_i_bAppend = false;

        #endregion

        #region callaza_ErrMsg

        /// <summary>
        /// Shared message buffer: the mandatory test, SQL commands and localized texts all write
        /// into it in turn, so its value means something only right after the call that set it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        #endregion

        #endregion

        #region Variable Implements

        #region callaza_UserTableName

        /// <summary>
        /// Header table name, used as the insert target and as the table of the additive header
        /// values.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MINVH";

        #endregion

        #region callaza_UserTableNameChild

        /// <summary>
        /// Child table for imported rows; each CSV column is inserted under a field with the same
        /// name as the column.
        /// </summary>
        private string callaza_i_sUserTableNameChild = "CALLAZA_MINVR";

        #endregion

        #region callaza_UserTablePrimaryKey

        /// <summary>
        /// Key of the header created by the current import; empty means no header yet.
        /// CALLAZA_m_Import clears it at start, after a failed header insert and after a rollback,
        /// and the update, processing and delete commands substitute it for their placeholder.
        /// </summary>
        private string callaza_i_sUserTablePrimaryKey = "";

        #endregion

        #endregion

        #region Variable Business

        /// <summary>
        /// Maps the first column of the template query to its second column; filled once at form
        /// load and read when a template is chosen. A duplicate first-column value makes
        /// Hashtable.Add throw during load.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htSablony = new System.Collections.Hashtable();
        /// <summary>
        /// Separator for the template string and every data line; String.Split breaks at each
        /// occurrence, so a value that itself contains ';' becomes two fields.
        /// </summary>
        private char callaza_i_sCSVOddelovac = ';';
        /// <summary>
        /// Chosen file, set by validating CALLAZA_EFILE or by the file dialog thread; when not
        /// empty it takes priority over the folder in CALLAZA_m_Import.
        /// </summary>
        private string callaza_i_sFile = "";
        /// <summary>
        /// Chosen folder, set by validating CALLAZA_EDIR or by the folder dialog thread; used only
        /// when no file is set.
        /// </summary>
        private string callaza_i_sFolder = "";
        /// <summary>
        /// First value of the settings query, read at form load.
        /// </summary>
        private string callaza_i_sInvCisD = "";
        /// <summary>
        /// These SQL texts are filled in the constructor and not changed afterwards; their
        /// callaza_parameterN placeholders are replaced by plain string substitution before each
        /// run.
        /// </summary>
        private string callaza_i_sSelectSablony = "";
        private string callaza_i_sSelectStlpceSablony = "";
        private string callaza_i_sSelectInventuraMaxDatum = "";
        private string callaza_i_sSelectInventuraExistuje = "";
        /// <summary>
        /// Run after the header insert with the header key substituted; if it fails, no row of that
        /// file is inserted.
        /// </summary>
        private string callaza_i_sUpdateCDATE = "";
        private string callaza_i_sSQLSpracovanie = "";
        /// <summary>
        /// Run with the header key when the processing step fails.
        /// </summary>
        private string callaza_i_sDELETEInventura = "";
        private string callaza_i_sSelectNastavenia = "";
        private string callaza_i_sSelectKartyZoznam = "";

        #endregion

        #endregion

        #region Constructor

        #region CALLAZA_F980001

        /// <summary>
        /// Runs the base constructor, then stores the add-on and reads the SQL texts. The texts are
        /// taken by position 1 to 9 from the form's SQL source file, so reordering entries in that
        /// file changes which query each field holds.
        /// </summary>
        public CALLAZA_FVINVIMP(
                            CALLAZA_AddOn callaza_a_clsAddOn,
                            string callaza_a_sFormName,
                            object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn,
                    callaza_a_sFormName,
                    callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            #region SQL

            this.callaza_i_sSelectSablony = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectStlpceSablony = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectInventuraMaxDatum = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectInventuraExistuje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sUpdateCDATE = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSQLSpracovanie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sDELETEInventura = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectKartyZoznam = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);

            #endregion
        }

        #endregion

        #endregion

        #region Properties

        #region CALLAZA_P_AddOn

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        #endregion

        #region callaza_P_Bussiness

        /// <summary>
        /// Fetched from the add-on on every access; each SQL call of this form goes through it.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        #endregion

        #region callaza_p_INVH

        /// <summary>
        /// Read-only view of callaza_i_sUserTablePrimaryKey: the header key of the last import, or
        /// empty before an import, after a failed header insert or after a rollback.
        /// </summary>
        public string CALLAZA_p_INVH
        {
            get
            {
                return this.callaza_i_sUserTablePrimaryKey;
            }
        }

        #endregion

        #endregion

        #region Method

        #region CALLAZA_F980001_FormLoadEvent

        /// <summary>
        /// Fills this form's own controls before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion

        #region F980001_EVENTS

        /// <summary>
        /// Runs after an item is validated. Typed paths are copied into callaza_i_sFile and
        /// callaza_i_sFolder, so typing a path has the same effect as choosing it in a dialog.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EFILE":
                    this.callaza_i_sFile = this.CALLAZA_p_Items["CALLAZA_EFILE"].CALLAZA_p_Value;
                    break;
                case "CALLAZA_EDIR":
                    this.callaza_i_sFolder = this.CALLAZA_p_Items["CALLAZA_EDIR"].CALLAZA_p_Value;
                    break;
            }

            // Every validated item is flagged as changed, not only the two path fields.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Only a real change of the template combo updates CALLAZA_ESSAB; picking the same entry
        /// again leaves it as it is.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CINVS":
                    if (pVal.ItemChanged) this.CALLAZA_m_HandleCINVS();
                    break;
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before a press is handled: the two lookup buttons open their selection forms, and
        /// CALLAZA_HCI is flagged as changed; its mandatory and enable rules are applied in the
        /// after-press handler.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BUM":
                    this.CALLAZA_m_HandleUmiestnenie();
                    break;
                case "CALLAZA_BOZ":
                    this.CALLAZA_m_HandleZodpovednaOsoba();
                    break;
                case "CALLAZA_HCI":
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        
        /// <summary>
        /// Runs after the press has been handled, which is where CALLAZA_m_HandleHCI reads the
        /// checkbox value.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BFILE":
                    this.CALLAZA_m_SetFile();
                    break;
                case "CALLAZA_BDIR":
                    this.CALLAZA_m_SetFolder();
                    break;
                case "CALLAZA_BIMP":
                    // The && short-circuits, so processing runs only after a successful import.
                    // Only when both succeed is the import button disabled and CALLAZA_FDINV
                    // opened with this form as parent, which stops the import from being started
                    // again from this form.
                    if (this.CALLAZA_m_Import() && this.CALLAZA_m_ImportSpracovanie())
                    {
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BIMP", false);
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDINV", this, true);
                    }
                        
                    break;
                case "CALLAZA_HCI":
                    this.CALLAZA_m_HandleHCI();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// BubbleEvent starts true and is turned false while a dialog thread runs, which keeps the
        /// form open; only when closing is allowed does the base handler run and set BubbleEvent
        /// itself.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try { if (this.callaza_i_bThread) BubbleEvent = false; }
            catch { /*----------*/ }

            if (BubbleEvent) base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region CALLAZA_F980001

        #region CALLAZA_m_LoadForm

        /// <summary>
        /// Fills the lookup table and the combo box from the same template query, reads the
        /// settings value, then applies the CALLAZA_HCI rules so the restriction fields start in a
        /// state that matches the checkbox. Any exception goes back to the caller of the load
        /// event.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                DataTable dt_Sablony = null;
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectSablony, ref dt_Sablony, false, this.CALLAZA_p_Bussiness.CALLAZA_p_GetDataTableAsXML);

                // dt_Sablony is filled through the ref argument; column 0 becomes the key and
                // column 1 the template text.
                foreach (DataRow row in dt_Sablony.Rows){
                    this.callaza_i_htSablony.Add(row[0].ToString(), row[1].ToString());
                }
                this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CINVS"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectSablony, true);

                this.callaza_i_sInvCisD = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectNastavenia);

                this.CALLAZA_m_HandleHCI();
            }
            catch (Exception exc) { throw exc; }
        }

        #endregion

        #region CALLAZA_m_HandleCINVS

        /// <summary>
        /// Copies the template text for the chosen combo value into CALLAZA_ESSAB. The value must
        /// be a key loaded at form load, because a missing key gives null and ToString then throws.
        /// </summary>
        private void CALLAZA_m_HandleCINVS()
        {
            string s_CINVS = this.CALLAZA_p_Items["CALLAZA_CINVS"].CALLAZA_p_Value;
            this.CALLAZA_p_Items["CALLAZA_ESSAB"].CALLAZA_p_Value = this.callaza_i_htSablony[s_CINVS].ToString();
            this.CALLAZA_p_Items["CALLAZA_ESSAB"].CALLAZA_p_ValueChanged = true; 
        }

        #endregion

        #region CALLAZA_m_HandleHCI

        /// <summary>
        /// With CALLAZA_HCI equal to "Y", both restriction fields become mandatory and their lookup
        /// buttons are enabled; any other value, empty included, clears both fields, marks them
        /// changed, drops the mandatory flag and disables the buttons.
        /// </summary>
        private void CALLAZA_m_HandleHCI()
        {
            if (this.CALLAZA_p_Items["CALLAZA_HCI"].CALLAZA_p_Value == "Y")
            {
                this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Mandatory = true;
                this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Mandatory = true;
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BUM", true);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", true);
            }
            else
            {
                this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";
                this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_ValueChanged = true;
                this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Mandatory = false;
                this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_ValueChanged = true;
                this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Mandatory = false;
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BUM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", false);
            }
        }

        #endregion

        #region CALLAZA_m_MandatoryHCI

        /// <summary>
        /// Relaxes the rule set by CALLAZA_m_HandleHCI so that one restriction field is enough.
        /// Example: EKUM filled and EKOZ empty leaves only EKUM mandatory; both empty keeps both
        /// mandatory, so the mandatory test fails. It never sets a flag back to true; only
        /// CALLAZA_m_HandleHCI does that.
        /// </summary>
        private void CALLAZA_m_MandatoryHCI()
        {
            if (this.CALLAZA_p_Items["CALLAZA_HCI"].CALLAZA_p_Value == "Y")
            {
                if (this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value != "")
                {
                    this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Mandatory = false;
                }
                else if (this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value != "")
                {
                    this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Mandatory = false;
                }
            }
        }

        #endregion

        #region CALLAZA_m_HandleZodpovednaOsoba

        /// <summary>
        /// Opens CALLAZA_FZOZ with this form as its parent object.
        /// </summary>
        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        #endregion

        #region CALLAZA_m_HandleUmiestnenie

        /// <summary>
        /// Opens CALLAZA_FZUMG with this form as its parent object.
        /// </summary>
        private void CALLAZA_m_HandleUmiestnenie()
        {
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        #endregion

        #region CALLAZA_m_SetFile

        /// <summary>
        /// Runs CALLAZA_m_ThreadSetFile on a new single-threaded-apartment thread, which Windows
        /// Forms dialogs require, and returns at once without waiting for the user's choice.
        /// </summary>
        private void CALLAZA_m_SetFile()
        {
            try
            {
                Thread thread = new Thread(new ThreadStart(this.CALLAZA_m_ThreadSetFile));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception exc) { throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_SetFile :: " + exc.Message); }
        }

        #endregion

        #region CALLAZA_m_ThreadSetFile

        /// <summary>
        /// Shows the file dialog in the output directory and writes the choice into CALLAZA_EFILE
        /// and its directory part into CALLAZA_EDIR. If the directory is missing, a message names
        /// it in place of %par1%, and the earlier callaza_i_sFile is written back to both items.
        /// </summary>
        private void CALLAZA_m_ThreadSetFile()
        {
            string s_Directory = string.Empty;

            try
            {
                // Set on entry and cleared in finally, also after errors, which are shown in a
                // message box because no caller waits on this thread.
                this.callaza_i_bThread = true;

                s_Directory = this.CALLAZA_p_Bussiness.CALLAZA_m_GetOutputDir();

                if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(s_Directory))
                {
                    // The default file name is a localized text with ".csv" added, and "csv" is
                    // passed as the last argument.
                    this.callaza_i_sFile = this.CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(
                                        s_Directory,
                                        CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".csv",
                                        "csv");
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", s_Directory), 1, "", "", "");
                }

                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EFILE", this.callaza_i_sFile);
                // The directory is everything up to and including the last backslash: in
                // "C:\data\inv.csv" that backslash is at index 7, so Substring(0, 8) gives
                // "C:\data\"; with no backslash, -1 + 1 is 0 and the result is empty.
                // callaza_i_sFolder is not changed here.
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EDIR", this.callaza_i_sFile.Substring(0, this.callaza_i_sFile.LastIndexOf("\\") + 1));
            }
            catch (Exception exc) { this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
            finally { this.callaza_i_bThread = false; }
        }

        #endregion

        #region CALLAZA_m_Import

        /// <summary>
        /// Reads each chosen file into a DataTable whose columns come from the template and inserts
        /// a header plus one child record per accepted row, with one transaction per file. The
        /// checks run in order: mandatory items, entered date against the latest stored date, no
        /// existing record for the same code and date, and a non-empty card list; a failed check
        /// only shows a message. Returns true when a commit happened and no rollback at the end of
        /// a later file reset it.
        /// </summary>
        private bool CALLAZA_m_Import()
        {
            bool b_Import = false;

            try
            {
                // Cleared so this run creates its own header instead of adding rows to one from an
                // earlier run.
                this.callaza_i_sUserTablePrimaryKey = "";
                // Must run before the mandatory test, because it lowers the mandatory flags that
                // the test reads.
                this.CALLAZA_m_MandatoryHCI();

                // On failure the test writes its text into callaza_i_sErrMsg, which the matching
                // else branch shows.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref this.callaza_i_sErrMsg))
                {
                    string s_MaxDatum = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectInventuraMaxDatum);

                    // An empty max value means nothing is stored yet. Otherwise both values go
                    // through CALLAZA_m_ParseInt and compare as integers, so an equal value passes
                    // and a smaller one shows message _01 with the stored max converted for
                    // display.
                    if (s_MaxDatum == "" || this.CALLAZA_p_Bussiness.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDATUM"].CALLAZA_p_ValueConverted) >= this.CALLAZA_p_Bussiness.CALLAZA_m_ParseInt(s_MaxDatum))
                    {
                        // The code is taken as empty when null and its single quotes are doubled
                        // before it replaces callaza_parameter1; the converted date replaces
                        // callaza_parameter2.
                        string s_InventuraExistuje = this.callaza_i_sSelectInventuraExistuje.Replace("callaza_parameter1", (this.CALLAZA_p_Items["CALLAZA_EKOD"].CALLAZA_p_Value ?? "").Replace("'", "''"));
                        s_InventuraExistuje = s_InventuraExistuje.Replace("callaza_parameter2", this.CALLAZA_p_Items["CALLAZA_EDATUM"].CALLAZA_p_ValueConverted);

                        // Only the exact text "0" counts as no existing record; any other result,
                        // empty included, shows message _02.
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(s_InventuraExistuje) == "0")
                        {
                            bool b_IsRegistered = this.CALLAZA_p_Bussiness.CALLAZA_m_IsRegisteredModul("INVMJ", "");
                            string s_DemoText = "";
                            int nLicencie = -1;
                            bool bCheckDemo = false;
                            // nLicencie starts at -1 and is set by the demo check; the row limit
                            // applies later only when it is not -1 and the module is not
                            // registered.
                            bool bDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out s_DemoText, true, "", out nLicencie);
                            string s_KartyZoznam = "";

                            // The card query's first placeholder becomes "--" when the check
                            // reports no demo and the module is registered; otherwise it becomes
                            // empty and the second placeholder receives nLicencie.
                            if (!bDemo && b_IsRegistered)
                            {
                                s_KartyZoznam = this.callaza_i_sSelectKartyZoznam.Replace("callaza_parameter1", "--");
                            }
                            else
                            {
                                s_KartyZoznam = this.callaza_i_sSelectKartyZoznam.Replace("callaza_parameter1", "");
                                s_KartyZoznam = s_KartyZoznam.Replace("callaza_parameter2", nLicencie.ToString());
                            }

                            DataTable dt_KartyZoznam = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(s_KartyZoznam);

                            // An empty card list stops with message _10 before any file is read.
                            if (dt_KartyZoznam.Rows.Count > 0)
                            {
                                ArrayList al_File = new ArrayList();

                                // A chosen file takes priority; a folder adds every *.CSV file
                                // directly inside it. With neither set, the list stays empty, the
                                // file loop does nothing and the summary reports zero rows.
                                if (this.callaza_i_sFile != "")
                                {
                                    al_File.Add(this.callaza_i_sFile);
                                }
                                else if (this.callaza_i_sFolder != "")
                                {
                                    DirectoryInfo di_Import = new DirectoryInfo(this.callaza_i_sFolder);

                                    foreach (FileInfo fi_Files in di_Import.GetFiles("*.CSV"))
                                    {
                                        al_File.Add(Path.Combine(this.callaza_i_sFolder, fi_Files.Name));
                                    }
                                }
                                
                                ArrayList al_NezapisaneRiadky = new ArrayList();
                                ArrayList al_NezapisaneRiadkyErrMessage = new ArrayList();
                                // Report path under the reports directory named after the form,
                                // completed by CALLAZA_m_SetPath with the txt extension; it
                                // collects file names, rejected lines and their messages.
                                string s_OutputFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + this.CALLAZA_p_FormName;
                                s_OutputFile = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(s_OutputFile, "txt");

                                // Both counters run across all files of this import and feed the
                                // row limit and the summary.
                                int prePocetOK = 0;
                                int prePocetChybnych = 0;
                                string actRow = this.CALLAZA_p_Items["CALLAZA_ESSAB"].CALLAZA_p_Value;
                                // The template string from CALLAZA_ESSAB is split on the same ';'
                                // separator as the data. Its parts become the DataTable column
                                // names, so they must match the child-table field names, because
                                // each one is used as both the alias and the field when values are
                                // added.
                                string[] parts = actRow.Split(this.callaza_i_sCSVOddelovac);
                                int partsCount = parts.GetLength(0);
                                DataTable dt_Import = new DataTable();

                                // A template naming the same column twice makes Columns.Add throw,
                                // which the outer catch reports.
                                for (int h = 0; h < partsCount; h++)
                                {
                                    dt_Import.Columns.Add(parts[h], typeof(string));
                                }

                                for (int i = 0; i < al_File.Count; i++)
                                {
                                    // Row limit: when the demo check gave a count and the module
                                    // is not registered, the limit is nLicencie; otherwise the
                                    // right side is prePocetOK + 1 and the test always passes.
                                    // Example: nLicencie 5, unregistered, 5 rows already inserted:
                                    // the next file is not started, bCheckDemo is set and the loop
                                    // stops.
                                    if (prePocetOK < (nLicencie != -1 && !b_IsRegistered ? nLicencie : prePocetOK + 1))
                                    {
                                        al_NezapisaneRiadky.Clear();
                                        al_NezapisaneRiadkyErrMessage.Clear();

                                        // From the second file on, an empty pair is logged first,
                                        // which writes a line holding only a tab and separates the
                                        // files in the report.
                                        if (i != 0)
                                        {
                                            al_NezapisaneRiadky.Add("");
                                            al_NezapisaneRiadkyErrMessage.Add("");
                                        }

                                        al_NezapisaneRiadky.Add(al_File[i].ToString());
                                        // The whole file is read at once; its first line is both
                                        // the sample for the column count and a data row, and no
                                        // header line is skipped.
                                        string[] file_lines = File.ReadAllLines(al_File[i].ToString());
                                        int countOfImportColumns = 0;

                                        if (file_lines.GetLength(0) > 0)
                                        {
                                            // Only the first line is used to count columns. Any
                                            // later line with fewer fields than the template
                                            // is logged and counted as failed, and the rest of the
                                            // file is still imported. Extra fields are dropped without
                                            // notice.
                                            countOfImportColumns = file_lines[0].Split(this.callaza_i_sCSVOddelovac).Length;
                                        }
                                        
                                        // A file whose first line matches the template width is
                                        // logged with message _07 and imported; any other file
                                        // goes to the message branch further down.
                                        if (file_lines.GetLength(0) > 0 && countOfImportColumns == partsCount)
                                        {
                                            al_NezapisaneRiadkyErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_07"));
                                            this.CALLAZA_m_ZapisDoSuboruNezapisane(s_OutputFile, al_NezapisaneRiadky, al_NezapisaneRiadkyErrMessage, ref this.callaza_i_bAppend);

                                            // Rows of the previous file are removed while the
                                            // template columns stay.
                                            dt_Import.Rows.Clear();
                        
                                            for (int j = 0; j < file_lines.GetLength(0); j++)
                                            {
                                                parts = file_lines[j].Split(this.callaza_i_sCSVOddelovac);

                                                if (parts.Length < partsCount)
                                                {
                                                    prePocetChybnych++;
                                                    this.CALLAZA_m_ZapisDoSuboruNezapisane(s_OutputFile, new ArrayList { file_lines[j] }, new ArrayList { CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_08") }, ref this.callaza_i_bAppend);
                                                    continue;
                                                }

                                                DataRow new_row = dt_Import.NewRow();

                                                // Only the first partsCount fields are copied,
                                                // matched to the template columns by position.
                                                for (int n = 0; n < partsCount; n++)
                                                {
                                                    new_row[n] = parts[n];
                                                }

                                                dt_Import.Rows.Add(new_row);
                                            }

                                            // Each file gets its own transaction. The header is
                                            // inserted only while the key is empty, so after a
                                            // commit later files add rows to the same header,
                                            // while a rollback clears the key and the next file
                                            // creates a new header.
                                            CALLAZA_RecordResult drr_RecordResult = new CALLAZA_RecordResult();
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                                            bool ok_CreateHeader = true;

                                            if (this.callaza_i_sUserTablePrimaryKey == "") 
                                            {
                                                this.CALLAZA_p_AdditiveValues.Clear();
                                                // Extra header values: state "N" and the current
                                                // user's signature, inserted along with the form's
                                                // changed items.
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAV", this.callaza_i_sUserTableName, "U_CALLAZA_STAV", "N");
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_USER", this.callaza_i_sUserTableName, "U_CALLAZA_USER", this.CALLAZA_p_SboCompany.UserSignature.ToString());
                                                // The new header key comes back through the ref
                                                // argument.
                                                drr_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableName, ref this.callaza_i_sUserTablePrimaryKey, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                                                this.CALLAZA_p_AdditiveValues.Clear();

                                                // A failed header insert clears the key and leads to
                                                // the branch that rolls back and shows this insert's
                                                // error description.
                                                if (drr_RecordResult.CALLAZA_p_IsError)
                                                {
                                                    this.callaza_i_sUserTablePrimaryKey = "";
                                                    ok_CreateHeader = false;
                                                }
                                            }

                                            if (ok_CreateHeader)
                                            {
                                                // The header key replaces callaza_parameter; if the
                                                // command fails, its text is shown and no row of
                                                // this file is inserted.
                                                if (!this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateCDATE.Replace("callaza_parameter", this.callaza_i_sUserTablePrimaryKey), out this.callaza_i_sErrMsg))
                                                {
                                                    ok_CreateHeader = false;
                                                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                                }

                                                if (ok_CreateHeader)
                                                {
                                                    ArrayList al_NoImportColumns = new ArrayList();
                                                    ArrayList al_NoImportColumnsErrMessage = new ArrayList();

                                                    string importColumns = "";
                                                    string importColumnsDelimiter = "";
                                                    // Restrictions apply only when CALLAZA_HCI is "Y";
                                                    // an empty restriction field is not checked.
                                                    bool cikJeSmeroviskoUmRestrikcia = this.CALLAZA_p_Items["CALLAZA_HCI"].CALLAZA_p_Value == "Y" ? true : false;
                                                    string SmeroviskoUmRestrikciaKUM = this.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value;
                                                    string SmeroviskoUmRestrikciaKOZ = this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value;
                                                    bool nepovoleneSmeroviskoUmRestrikcia = false;
                                                    bool ikNaOnlyImport = true;
                        
                                                    // The checks only set flags and every column is
                                                    // added to the child values regardless; the flags
                                                    // then choose between insert, restriction error and
                                                    // card error.
                                                    foreach (DataRow row in dt_Import.Rows)
                                                    {
                                                        // Same limit as for files; reaching it mid-file sets
                                                        // bCheckDemo and stops this file's rows, and the
                                                        // next file then fails the same test.
                                                        if (prePocetOK < (nLicencie != -1 && !b_IsRegistered ? nLicencie : prePocetOK + 1))
                                                        {
                                                            string s_InvIDRiadky = "";
                                                            this.CALLAZA_p_AdditiveValues.Clear();
                                                            nepovoleneSmeroviskoUmRestrikcia = false;
                                                            ikNaOnlyImport = true;

                                                            foreach (DataColumn column in dt_Import.Columns)
                                                            {
                                                                // A row counts only when its U_CALLAZA_IC value is
                                                                // among the asset cards loaded earlier. The lookup
                                                                // is a DataTable.Select filter string, so single
                                                                // quotes in the value are doubled to keep the filter
                                                                // valid.
                                                                if (column.ColumnName == "U_CALLAZA_IC")
                                                                {
                                                                    if (dt_KartyZoznam.Select("U_CALLAZA_IC='" + row[column.ColumnName].ToString().Replace("'", "''") + "'").Length == 0)
                                                                    {
                                                                        ikNaOnlyImport = false;
                                                                    }
                                                                }
                                                                else if (ikNaOnlyImport && cikJeSmeroviskoUmRestrikcia)
                                                                {
                                                                    // Restriction checks run only while the card check
                                                                    // has not failed, so column order matters: a KUM or
                                                                    // KOZ column placed after U_CALLAZA_IC is skipped
                                                                    // once its card is missing. The comparison is exact
                                                                    // and case-sensitive.
                                                                    if (column.ColumnName == "U_CALLAZA_KUM"
                                                                        && SmeroviskoUmRestrikciaKUM != ""
                                                                        && row[column.ColumnName].ToString() != SmeroviskoUmRestrikciaKUM
                                                                       )
                                                                    {
                                                                        nepovoleneSmeroviskoUmRestrikcia = true;
                                                                    }
                                                                    else if (column.ColumnName == "U_CALLAZA_KOZ"
                                                                        && SmeroviskoUmRestrikciaKOZ != ""
                                                                        && row[column.ColumnName].ToString() != SmeroviskoUmRestrikciaKOZ
                                                                       )
                                                                    {
                                                                        nepovoleneSmeroviskoUmRestrikcia = true;
                                                                    }
                                                                }

                                                                // Each column is stored under its own name, used as
                                                                // both alias and field of the child table.
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(column.ColumnName, this.callaza_i_sUserTableNameChild, column.ColumnName, row[column.ColumnName].ToString());
                                                            }

                                                            importColumns = "";
                                                            importColumnsDelimiter = "";

                                                            // Joins the row's values with the separator for the
                                                            // report. Example: values A, B, C append "A", then
                                                            // the delimiter is set after the first value, giving
                                                            // "A;B;C".
                                                            for (int vn = 0; vn < this.CALLAZA_p_AdditiveValues.Count; vn++)
                                                            {
                                                                importColumns += importColumnsDelimiter + this.CALLAZA_p_AdditiveValues[vn].CALLAZA_p_Value;
                                                                if (vn == 0)
                                                                {
                                                                    importColumnsDelimiter = callaza_i_sCSVOddelovac.ToString();
                                                                }
                                                            }

                                                            // A row passes when its card is in the list and no
                                                            // restriction failed; the header key, import flag
                                                            // "Y" and user signature are added, and the insert
                                                            // uses only these values, with a fresh empty key per
                                                            // row.
                                                            if (ikNaOnlyImport && !nepovoleneSmeroviskoUmRestrikcia)
                                                            {
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_INVH", this.callaza_i_sUserTableNameChild, "U_CALLAZA_INVH", this.callaza_i_sUserTablePrimaryKey);
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_IMP", this.callaza_i_sUserTableNameChild, "U_CALLAZA_IMP", "Y");
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_USER", this.callaza_i_sUserTableNameChild, "U_CALLAZA_USER", this.CALLAZA_p_SboCompany.UserSignature.ToString());
                                                                drr_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableNameChild, ref s_InvIDRiadky, null, this.CALLAZA_p_AdditiveValues);

                                                                // A failed child insert is counted and logged with
                                                                // its error text, but the transaction stays open and
                                                                // the next row is tried.
                                                                if (drr_RecordResult.CALLAZA_p_IsError)
                                                                {
                                                                    prePocetChybnych++;
                                                                    al_NoImportColumns.Add(importColumns);
                                                                    al_NoImportColumnsErrMessage.Add(drr_RecordResult.CALLAZA_p_ErrorDescription);
                                                                }
                                                                else
                                                                {
                                                                    prePocetOK++;
                                                                }
                                                            }
                                                            else if (nepovoleneSmeroviskoUmRestrikcia)
                                                            {
                                                                // Restriction failure: message _06 names the
                                                                // restriction, with KUM chosen when both are set.
                                                                // Example: KUM "L1" replaces %par1% with "KUM=L1".
                                                                prePocetChybnych++;
                                                                al_NoImportColumns.Add(importColumns);
                                                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_06");

                                                                if (SmeroviskoUmRestrikciaKUM != "")
                                                                {
                                                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "KUM=" + SmeroviskoUmRestrikciaKUM);
                                                                }
                                                                else if (SmeroviskoUmRestrikciaKOZ != "")
                                                                {
                                                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "KOZ=" + SmeroviskoUmRestrikciaKOZ);                              
                                                                }

                                                                al_NoImportColumnsErrMessage.Add(this.callaza_i_sErrMsg);
                                                            }
                                                            else
                                                            {
                                                                // Card not in the list: message _09, with _12 and
                                                                // the licence count added when the module is not
                                                                // registered.
                                                                prePocetChybnych++;
                                                                al_NoImportColumns.Add(importColumns);
                                                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_09");
                                                                if (!b_IsRegistered)
                                                                {
                                                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Import_12");
                                                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", nLicencie.ToString());
                                                                }
                                                                al_NoImportColumnsErrMessage.Add(this.callaza_i_sErrMsg);
                                                            }
                                                            this.CALLAZA_p_AdditiveValues.Clear();
                                                        }
                                                        else
                                                        {
                                                            // The limit was hit inside this file; the remaining
                                                            // rows are neither inserted nor logged.
                                                            bCheckDemo = true;
                                                            break;
                                                        }
                                                    }

                                                    // prePocetOK counts all files so far, so once an
                                                    // earlier file inserted a row, this file's
                                                    // transaction commits even if none of its own rows
                                                    // went in. b_Import follows the last file whose
                                                    // transaction ended here.
                                                    if (prePocetOK > 0 && this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        b_Import = true;
                                                    }
                                                    else
                                                    {
                                                        // The rollback also clears the header key, so the
                                                        // next file starts a new header.
                                                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                        {
                                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                            this.callaza_i_sUserTablePrimaryKey = "";
                                                            b_Import = false;
                                                        }
                                                    }

                                                    // Rejected rows are written after the transaction
                                                    // has ended.
                                                    if (al_NoImportColumns.Count > 0)
                                                    {
                                                        this.CALLAZA_m_ZapisDoSuboruNezapisane(s_OutputFile, al_NoImportColumns, al_NoImportColumnsErrMessage, ref this.callaza_i_bAppend);
                                                    }
                                                } 
                                            }
                                            else
                                            {
                                                // Reached when the header insert failed: roll back
                                                // and show that insert's error description.
                                                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                }

                                                this.CALLAZA_p_SboApplication.MessageBox(drr_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                            }
                                        }
                                        else 
                                        {
                                            // An empty file logs message _03 and adds no failures;
                                            // a width mismatch counts every line as failed.
                                            // Example: a 10-line file with 5 fields against a
                                            // 6-column template adds 10.
                                            if (file_lines.GetLength(0) == 0)
                                            {
                                                al_NezapisaneRiadkyErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_03"));
                                            }
                                            else if (countOfImportColumns != partsCount)
                                            {
                                                prePocetChybnych += file_lines.GetLength(0);
                                                al_NezapisaneRiadkyErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_08"));
                                            }
                                            
                                            // The file name and its message are written as one
                                            // tab-separated line.
                                            this.CALLAZA_m_ZapisDoSuboruNezapisane(s_OutputFile, al_NezapisaneRiadky, al_NezapisaneRiadkyErrMessage, ref this.callaza_i_bAppend);
                                        }
                                    }
                                    else
                                    {
                                        bCheckDemo = true;
                                        break;
                                    }
                                }

                                // Summary: %par1% is the total, %par2% the inserted rows, %par3%
                                // the failed rows; 8 inserted and 2 failed give 10, 8 and 2.
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_04");
                                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", (prePocetOK + prePocetChybnych).ToString());
                                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par2%", prePocetOK.ToString());
                                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par3%", prePocetChybnych.ToString());

                                // Message _11 is added when nothing was inserted, and the demo
                                // text when the row limit stopped the import.
                                if (prePocetOK == 0)
                                {
                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_11");
                                }
                                if(bCheckDemo)
                                {
                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg + "\r\n" + s_DemoText;
                                }
                                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");

                                // With failures, the user is asked whether to open the report;
                                // answer 1 is the first button, and a failure to start Notepad is
                                // ignored.
                                if (prePocetChybnych > 0)
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_05");
                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", s_OutputFile);

                                    if (this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                    {
                                        try { Process.Start("notepad.exe", '\"' + s_OutputFile + '\"'); }
                                        catch { /*----------*/ }
                                    }
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_10"), 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_02"), 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_01").Replace("%par1%", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(s_MaxDatum));
                        this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception exc) { this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_Import :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
            finally
            {
                // Rolls back any transaction still open, which covers exceptions thrown between
                // StartTransaction and EndTransaction.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return b_Import;
        }

        #endregion

        #region CALLAZA_m_ImportSpracovanie

        /// <summary>
        /// Runs the processing command on the header from CALLAZA_m_Import, with the key, six
        /// localized texts, the CALLAZA_HCI value and the user signature substituted. On failure it
        /// runs the delete command with the same key and reports the outcome; it returns true only
        /// when the processing command left no error text.
        /// </summary>
        private bool CALLAZA_m_ImportSpracovanie()
        {
            bool b_Import = false;

            try
            {
                string s_SQLSpracovanie = this.callaza_i_sSQLSpracovanie.Replace("callaza_parameter1", this.callaza_i_sUserTablePrimaryKey);
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter2", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_01"));
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter3", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_02"));
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter4", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_03"));
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter5", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_04"));
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter6", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_05"));
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter7", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_06"));
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter8", this.CALLAZA_p_Items["CALLAZA_HCI"].CALLAZA_p_Value);
                s_SQLSpracovanie = s_SQLSpracovanie.Replace("callaza_parameter9", this.CALLAZA_p_SboCompany.UserSignature.ToString());

                this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(s_SQLSpracovanie, out this.callaza_i_sErrMsg);

                // Success is judged by the error text staying empty, not by the return value, so
                // callaza_i_sErrMsg is expected to be empty when this method starts.
                if (this.callaza_i_sErrMsg == "")
                {
                    b_Import = true;
                }
                else
                {
                    this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ImportSpracovanie :: " + this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
            }
            catch (Exception exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ImportSpracovanie :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Rolls back any transaction still open before the cleanup command runs.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }

                if (!b_Import)
                {

                    // The delete command's output replaces callaza_i_sErrMsg, so after a
                    // successful delete message _07 is followed by that output, not by the
                    // processing error, which was already shown.
                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sDELETEInventura.Replace("callaza_parameter", this.callaza_i_sUserTablePrimaryKey), out this.callaza_i_sErrMsg))
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_07") + "\r\n" + this.callaza_i_sErrMsg;
                        this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                    else
                    {
                        // If the delete also fails, the import button is disabled and the delete
                        // error is shown.
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BIMP", false);
                        this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }

            return b_Import;
        }

        #endregion

        #region CALLAZA_m_ZapisDoSuboruNezapisane

        /// <summary>
        /// Writes each pair from the two lists as item, tab, message lines to the report; both
        /// lists must be the same length, otherwise indexing the message list throws. Example: the
        /// file path paired with message _07 gives one line "path&lt;TAB&gt;message".
        /// </summary>
        private void CALLAZA_m_ZapisDoSuboruNezapisane(string callaza_a_sOutputFile, ArrayList callaza_a_alNezapisane, ArrayList callaza_a_alNezapisaneErrMessage, ref bool callaza_a_bAppend)
        {
            StreamWriter sw_Write = null;

            try
            {
                // false creates or overwrites the file and true appends; errors are rethrown with
                // this method's name, and the writer is closed in finally, also when a write
                // throws.
                sw_Write = new StreamWriter(callaza_a_sOutputFile, callaza_a_bAppend);
                // Set right after opening, so every later call appends even if a write here fails.
                callaza_a_bAppend = true;

                for (int i = 0; i < callaza_a_alNezapisane.Count; i++)
                {
                    string s_Write = callaza_a_alNezapisane[i].ToString() + "\t" + callaza_a_alNezapisaneErrMessage[i].ToString();
                    sw_Write.WriteLine(s_Write);
                }
            }
            catch (Exception exc) { throw new Exception("CALLAZA_m_ZapisDoSuboruNezapisane :: " + exc.Message); }
            finally { if (sw_Write != null) sw_Write.Close(); }
        }
        #endregion

        #region CALLAZA_m_SetFolder

        /// <summary>
        /// Runs CALLAZA_m_ThreadSetFolder on a new STA thread and returns at once.
        /// </summary>
        private void CALLAZA_m_SetFolder()
        {
            try
            {
                Thread thread = new Thread(new ThreadStart(this.CALLAZA_m_ThreadSetFolder));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception exc) { throw exc; }
        }

        #endregion

        #region CALLAZA_m_ThreadSetFolder

        /// <summary>
        /// Shows the folder dialog starting at the desktop with the CALLAZA_LDIR label as its
        /// caption, then writes the choice to CALLAZA_EDIR; errors go to a message box and finally
        /// clears the thread flag.
        /// </summary>
        private void CALLAZA_m_ThreadSetFolder()
        {
            try
            {
                this.callaza_i_bThread = true;

                this.callaza_i_sFolder = this.CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder.Desktop, this.CALLAZA_p_Items["CALLAZA_LDIR"].CALLAZA_p_SboStaticText.Caption);
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EDIR", this.callaza_i_sFolder);

                // The file is emptied because a set file would otherwise take priority over the
                // folder in CALLAZA_m_Import.
                this.callaza_i_sFile = "";
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EFILE", this.callaza_i_sFile);
            }
            catch (Exception exc) { this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFolder :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
            finally { this.callaza_i_bThread = false; }
        }
        #endregion

        #endregion 
        

        #endregion
    }

    #endregion
}
