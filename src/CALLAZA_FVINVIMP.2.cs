/*
 * Imports inventory-count rows from semicolon-separated CSV files into a header table and its row
 * table in SAP Business One, driven by events of one add-on form. The user picks a single file or
 * a whole folder in a dialog run on a background STA thread, and picks an import template whose
 * column list shapes the CSV columns. On the import button, CALLAZA_m_Import validates the form,
 * creates one header record and inserts each CSV row whose card exists in a lookup query, using
 * one transaction per file and logging rejected rows to a text report. CALLAZA_m_ImportSpracovanie
 * then runs a processing SQL statement on that header and deletes the header if processing fails.
 * State shared across calls includes the header primary key, the chosen file and folder, the
 * thread flag that blocks closing the form, and the append flag for the report.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FVINVIMP : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Sets the header and row table names and ';' as the CSV separator, then loads nine SQL
        /// texts by index from the form's XML source. Placeholders such as callaza_parameter1 in
        /// those texts are filled later by string replacement. The add-on reference must be stored
        /// before the queries are loaded, because CALLAZA_p_Bussiness reaches the business object
        /// through CALLAZA_p_AddOn.
        /// </summary>
        public CALLAZA_FVINVIMP(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // iniciacia premennych
            this.callaza_i_sErrMsg = System.String.Empty;
            // Header table; its new record's key becomes callaza_i_sUserTablePrimaryKey.
            this.callaza_i_sUserTableName = "CALLAZA_MINVH";
            // Row table; every imported CSV line becomes one record here, linked to the header
            // through U_CALLAZA_INVH.
            this.callaza_i_sUserTableNameChild = "CALLAZA_MINVR";
            // Empty means no header exists yet for the current import run; CALLAZA_m_Import
            // inserts a header only while this is empty.
            this.callaza_i_sUserTablePrimaryKey = "";
            // Maps a template code (column 0 of the template query) to its separator-delimited
            // column list (column 1), filled in CALLAZA_m_LoadForm.
            this.callaza_i_htSablony = new Hashtable();
            // Used both to split CSV lines and to split the template column list, so the two must
            // share one separator.
            this.callaza_i_sCSVOddelovac = ';';
            this.callaza_i_sFile = "";
            this.callaza_i_sFolder = "";
            this.callaza_i_sInvCisD = "";
            this.callaza_i_sSelectSablony = "";
            this.callaza_i_sSelectStlpceSablony = "";
            this.callaza_i_sSelectInventuraMaxDatum = "";
            this.callaza_i_sSelectInventuraExistuje = "";
            this.callaza_i_sUpdateCDATE = "";
            this.callaza_i_sSQLSpracovanie = "";
            this.callaza_i_sDELETEInventura = "";
            this.callaza_i_sSelectNastavenia = "";
            this.callaza_i_sSelectKartyZoznam = "";

            // iniciacia objektu
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // nacitanie query
            this.callaza_i_sSelectSablony = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            // Index 2 is loaded here but not referenced elsewhere in this class.
            this.callaza_i_sSelectStlpceSablony = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectInventuraMaxDatum = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectInventuraExistuje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sUpdateCDATE = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSQLSpracovanie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sDELETEInventura = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectKartyZoznam = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
        }

        #region Parameters

        // **********************************************************************************
        // Parameters
        // **********************************************************************************
        /// <summary>
        /// Vlastnost triedy typu CALLAZA_AddOn.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Returns the add-on instance typed as the module's own add-on class, so module
            // members such as CALLAZA_p_Bussiness are reachable without casts.
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Vlastnost triedy typu CALLAZA_Bussiness.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Every business helper call in this form goes through this property, so it depends on
            // the add-on being set in the constructor.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Oznaèenie Inventarizacie z hlavièky
        /// </summary>
        public string CALLAZA_p_INVH
        {
            // Exposes the header key to child forms, such as CALLAZA_FDINV opened after a
            // successful import, which receives this form as its parent. The value is empty before
            // the first header insert and after a rollback of a newly created header.
            get { return callaza_i_sUserTablePrimaryKey; }
        }

        #endregion Parameters

        #region Event Methods

        // **********************************************************************************
        // Event Methods
        // **********************************************************************************

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // nacitanie formulara
            CALLAZA_m_LoadForm();

            // Templates and settings are loaded before the base load runs.
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Objekt formulara eviduje zmenu hodnoty v poli formulara a vykona prislusne metody.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Keeps the typed path in the fields, because CALLAZA_m_Import reads the fields and
            // not the form items.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EFILE":
                    // A file path typed by hand wins over the folder, since CALLAZA_m_Import
                    // checks callaza_i_sFile first.
                    this.callaza_i_sFile = CALLAZA_p_Items.Item("CALLAZA_EFILE").CALLAZA_p_Value;
                    break;
                case "CALLAZA_EDIR":
                    // The folder is used only while callaza_i_sFile is empty.
                    this.callaza_i_sFolder = CALLAZA_p_Items.Item("CALLAZA_EDIR").CALLAZA_p_Value;
                    break;
            }

            // priznak zmeny
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            // The base handler decides BubbleEvent.
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Inicializácia metód navolených na daný combobox formulára.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Only a real change of the template combo refreshes the column list; reselecting the
            // same value does nothing.
            if (pVal.ItemUID == "CALLAZA_CINVS" && pVal.ItemChanged) CALLAZA_m_HandleCINVS();

            // The base handler decides BubbleEvent.
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// Inicializácia metód navolených na daný button formulára.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        /// <remarks>Metoda m_ITEM_PRESSED_BeforeActionTRUE sa vykoná ak používate buttony</remarks>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // These run before SAP applies the press.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BUM":
                    // Opens a location picker with this form as parent; the chosen value
                    // presumably fills CALLAZA_EKUM, which CALLAZA_m_HandleHCI makes mandatory.
                    CALLAZA_m_HandleUmiestnenie();
                    break;
                case "CALLAZA_BOZ":
                    // Opens the responsible-person picker with this form as parent.
                    CALLAZA_m_HandleZodpovednaOsoba();
                    break;
                case "CALLAZA_HCI":
                    // Only flags the checkbox as changed here; CALLAZA_m_HandleHCI reacts to its
                    // new value in the after-action handler, once SAP has toggled it.
                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Inicializácia metód navolených na daný button formulára.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        /// <remarks>Metoda m_ITEM_PRESSED_BeforeActionFALSE sa vykoná ak používate buttony</remarks>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // These run after SAP has handled the press, so checkbox values are already updated.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BFILE":
                    // Starts the file dialog on its own thread and returns at once; the dialog
                    // result arrives asynchronously in the form items.
                    CALLAZA_m_SetFile();
                    break;
                case "CALLAZA_BDIR":
                    CALLAZA_m_SetFolder();
                    break;
                case "CALLAZA_BIMP":
                    // Short-circuit order matters: processing runs only when CALLAZA_m_Import
                    // returned true, which happens only after a commit with at least one inserted
                    // row.
                    if (CALLAZA_m_Import() && CALLAZA_m_ImportSpracovanie())
                    {
                        // Disabling the button stops a second import into the same header, whose
                        // key stays in callaza_i_sUserTablePrimaryKey.
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BIMP", false);
                        // The detail form opens with this form as parent and can read the new
                        // header through CALLAZA_p_INVH.
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDINV", this, true);
                    }
                    break;
                case "CALLAZA_HCI":
                    // Applies the mandatory and enable rules for the bulk-change fields from the
                    // checkbox's new value.
                    CALLAZA_m_HandleHCI();
                    break;
            }

            // The base handler decides BubbleEvent.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Inicializácia metód navolených na uzatvorenie formulára.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Closing is allowed by default.
            BubbleEvent = true;
            try
            {
                // While a dialog thread is running, closing is refused so the thread does not
                // write into a form that no longer exists.
                if (this.callaza_i_bThread) BubbleEvent = false;
            }
            catch { }

            // The base close logic runs only when closing is still allowed; otherwise BubbleEvent
            // stays false and SAP cancels the close.
            if (BubbleEvent) base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #endregion Event Methods

        #region User Methods

        // **********************************************************************************
        // User Methods
        // **********************************************************************************
        // Pomocne metody pre inicializaciu formulara. Ocisti stare data a nacita nove.
        private void CALLAZA_m_LoadForm()
        {
            // Any exception is rethrown to the base load logic.
            try
            {
                // nacitaj sablony importov
                DataTable dt = null;
                // Loads the template list; each row supplies a template code and its column list.
                CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectSablony, out dt, false, CALLAZA_p_Bussiness.CALLAZA_p_GetDataTableAsXML);

                // Hashtable.Add throws on a duplicate key, so two templates with the same code in
                // column 0 make the load fail.
                foreach (DataRow dr in dt.Rows)
                {
                    this.callaza_i_htSablony.Add(dr[0].ToString(), dr[1].ToString());
                }

                // nacitanie premennych
                callaza_i_sInvCisD = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectNastavenia);

                // Brings the bulk-change fields in line with the checkbox's initial value.
                CALLAZA_m_HandleHCI();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Obsluha nastavenia sablony importu
        private void CALLAZA_m_HandleCINVS()
        {
            // The combo value is used as the key into the template table.
            string template = CALLAZA_p_Items.Item("CALLAZA_CINVS").CALLAZA_p_Value;

            // Shows the template's column list, for example "U_CALLAZA_IC;U_CALLAZA_KUM", which
            // CALLAZA_m_Import later splits to define the expected CSV columns.
            CALLAZA_p_Items.Item("CALLAZA_ESSAB").CALLAZA_p_Value = this.callaza_i_htSablony[template].ToString();
            // Flagging the change makes the value part of the changed items passed to the header
            // insert.
            CALLAZA_p_Items.Item("CALLAZA_ESSAB").CALLAZA_p_ValueChanged = true;
        }

        // Obsluha kontroly hromadnej zmeny
        private void CALLAZA_m_HandleHCI()
        {
            // "Y" means bulk change is on: both target fields become mandatory and their picker
            // buttons are enabled.
            if (CALLAZA_p_Items.Item("CALLAZA_HCI").CALLAZA_p_Value == "Y")
            {
                // Both fields start mandatory; CALLAZA_m_MandatoryHCI relaxes one of them just
                // before the mandatory test in CALLAZA_m_Import.
                this.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Mandatory = true;
                this.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Mandatory = true;

                CALLAZA_m_SwitchItemEnable("CALLAZA_BUM", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", true);
            }
            else
            {
                // Turning bulk change off clears both targets and marks them changed, so empty
                // values reach the header insert and the row checks in CALLAZA_m_Import see no
                // bulk targets.
                CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";
                CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_ValueChanged = true;
                this.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Mandatory = false;

                CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = "";
                CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_ValueChanged = true;
                this.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Mandatory = false;

                CALLAZA_m_SwitchItemEnable("CALLAZA_BUM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", false);
            }
        }

        /// <summary>
        /// When one of the two bulk values is filled in, the other one is no longer mandatory. The
        /// flags are restored only by CALLAZA_m_HandleHCI.
        /// </summary>
        private void CALLAZA_m_MandatoryHCI()
        {
            // With KUM filled, KOZ stops being mandatory. With only KOZ filled, KUM stops being
            // mandatory. With both empty, both stay mandatory, so the mandatory test fails.
            if (CALLAZA_p_Items.Item("CALLAZA_HCI").CALLAZA_p_Value == "Y")
            {
                if (this.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value != "")
                {
                    this.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Mandatory = false;
                }
                else if (this.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value != "")
                {
                    this.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Mandatory = false;
                }
            }
        }

        // Obsluha zodpovednej osoby
        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            // Opens the responsible-person picker form with this form as parent.
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        // Obsluha umiestnenia
        private void CALLAZA_m_HandleUmiestnenie()
        {
            // Opens the location picker form with this form as parent.
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        // vyber suboru
        private void CALLAZA_m_SetFile()
        {
            // A worker thread keeps the dialog off the SAP event thread; errors in creating or
            // starting it are rethrown with the form name.
            try
            {
                // The dialog result is written back to the form by CALLAZA_m_ThreadSetFile itself,
                // not by this method.
                Thread t = new Thread(new ThreadStart(CALLAZA_m_ThreadSetFile));

                // Set the thread to STA (required for the file dialog) and start it
                t.SetApartmentState(ApartmentState.STA);
                // The thread is not joined, so this handler returns before the user picks a file.
                t.Start();
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SetFile :: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread and raises callaza_i_bThread for its whole run, so
        /// CALLAZA_m_FORM_CLOSE_BeforeActionTRUE refuses to close the form meanwhile.
        /// </summary>
        private void CALLAZA_m_ThreadSetFile()
        {
            // Start folder for the dialog, also shown in the error message when that folder is
            // missing.
            string odPath = string.Empty;
            try
            {
                // Set first, so the close guard holds even if something below throws.
                this.callaza_i_bThread = true;

                // The dialog opens only when the configured output directory exists.
                odPath = CALLAZA_p_Bussiness.CALLAZA_m_GetOutputDir();
                if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(odPath))
                {
                    // Passes the localized default file name with ".csv" appended, and "csv" as
                    // the extension filter.
                    this.callaza_i_sFile = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(odPath, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".csv", "csv");
                }
                else
                {
                    // The message contains %par1%, which is replaced by the missing directory
                    // path.
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
                    CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg.Replace("%par1%", odPath));
                }

                // The file field gets callaza_i_sFile, which keeps its previous value when the
                // directory is missing.
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EFILE", this.callaza_i_sFile);
                // The folder field gets the file's directory with its trailing backslash. For
                // "C:\in\a.csv" LastIndexOf gives 5, so Substring(0, 6) gives "C:\in\". For an
                // empty path LastIndexOf gives -1 and the result is "".
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDIR", this.callaza_i_sFile.Substring(0, this.callaza_i_sFile.LastIndexOf("\\") + 1));
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box instead of propagating, since nothing on this
                // thread would catch them.
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // Always cleared, so closing the form is allowed again after the dialog ends or
                // fails.
                this.callaza_i_bThread = false;
            }
        }

        /// <summary>
        /// Returns true only when at least one row was inserted and its file's transaction
        /// committed. Every other outcome shows a message box and returns false, including
        /// validation failures, an earlier inventory date, a duplicate inventory and no cards.
        /// </summary>
        private bool CALLAZA_m_Import()
        {
            // Set true at a commit and false at a rollback; the value left by the last file
            // processed is returned.
            bool vysledok = false;
            try
            {
                // A fresh run always inserts a new header; the key is then reused for every
                // further file in this run.
                this.callaza_i_sUserTablePrimaryKey = "";
                // Must run before the mandatory test so that one filled bulk target is enough.
                CALLAZA_m_MandatoryHCI();

                // On failure the out parameter holds the message shown in the last else branch.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out this.callaza_i_sErrMsg))
                {
                    // Latest inventory date already stored; empty when none exists.
                    string maxDatum = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectInventuraMaxDatum);

                    // Both dates are parsed to integers and compared: the import goes ahead when
                    // no inventory exists yet or the entered date is not earlier than the latest
                    // one. Otherwise message 01 shows that latest date.
                    if (maxDatum == "" || CALLAZA_p_Bussiness.CALLAZA_m_ParseInt(CALLAZA_p_Items.Item("CALLAZA_EDATUM").CALLAZA_p_ValueConverted) >= CALLAZA_p_Bussiness.CALLAZA_m_ParseInt(maxDatum))
                    {
                        // Quotes in the code are doubled before it is put into the SQL text, so a
                        // code such as O'K becomes O''K.
                        string sql = this.callaza_i_sSelectInventuraExistuje.Replace("callaza_parameter1", (CALLAZA_p_Items.Item("CALLAZA_EKOD").CALLAZA_p_Value ?? "").Replace("'", "''"));
                        sql = sql.Replace("callaza_parameter2", CALLAZA_p_Items.Item("CALLAZA_EDATUM").CALLAZA_p_ValueConverted);
                        // The query must return "0", meaning no inventory with this code and date
                        // exists yet; otherwise message 02 is shown.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sql) == "0")
                        {
                            // test licence
                            bool isLimit = CALLAZA_p_Bussiness.CALLAZA_m_IsRegisteredModul("INVMJ", "");
                            string infoMsg = "";
                            int pocetKarietDemo = -1;
                            bool isStop = false;

                            // test demo verzie
                            bool isDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out infoMsg, true, "", out pocetKarietDemo);

                            // nacitanie dat pre kontroly
                            string selectKarty = "";

                            // Licensed and not a demo: the placeholder becomes "--", which begins
                            // an SQL line comment, so the rest of that query line is ignored.
                            // Otherwise the placeholder is emptied and the card limit goes into
                            // the second placeholder.
                            if (!isDemo && isLimit) selectKarty = this.callaza_i_sSelectKartyZoznam.Replace("callaza_parameter1", "--");
                            else
                            {
                                selectKarty = this.callaza_i_sSelectKartyZoznam.Replace("callaza_parameter1", "");
                                selectKarty = selectKarty.Replace("callaza_parameter2", pocetKarietDemo.ToString());
                            }

                            // Cards that rows may refer to; each CSV row's U_CALLAZA_IC is looked
                            // up here.
                            DataTable dt_hladana = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(selectKarty);

                            // With no cards at all nothing is imported and message 10 is shown.
                            if (dt_hladana.Rows.Count > 0)
                            {
                                ArrayList alSubory = new ArrayList();

                                // A chosen file wins over the folder. If both are empty the list
                                // stays empty, no file is read, and the summary reports 0 rows.
                                if (this.callaza_i_sFile != "") alSubory.Add(this.callaza_i_sFile);
                                else if (this.callaza_i_sFolder != "")
                                {
                                    DirectoryInfo di = new DirectoryInfo(this.callaza_i_sFolder);

                                    // Only files matching *.CSV in the top folder are taken,
                                    // without subfolders.
                                    foreach (FileInfo fi in di.GetFiles("*.CSV"))
                                    {
                                        alSubory.Add(this.callaza_i_sFolder + "\\" + fi.Name);
                                    }
                                }

                                ArrayList alNezapisane = new ArrayList();
                                ArrayList alMessageNezapisane = new ArrayList();

                                //nazov suboru s nesparovanymi záznamami
                                string outputFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + this.CALLAZA_p_FormName;
                                outputFile = CALLAZA_p_Bussiness.CALLAZA_m_SetPath(outputFile, "txt");

                                // Inserted and rejected row counts, summed over all files and
                                // shown in the final message.
                                int ok = 0;
                                int nok = 0;

                                // Template columns become DataTable column names and, through
                                // CALLAZA_m_Add, row-table field names, so each must match a field
                                // of the row table.
                                string[] st = CALLAZA_p_Items.Item("CALLAZA_ESSAB").CALLAZA_p_Value.Split(this.callaza_i_sCSVOddelovac);
                                int stCount = st.GetLength(0);

                                DataTable newdt = new DataTable();

                                for (int i = 0; i < stCount; ++i)
                                {
                                    newdt.Columns.Add(st[i], typeof(string));
                                }

                                for (int ss = 0; ss < alSubory.Count; ss++)
                                {
                                    // With a demo limit and no licence, a file is read only while
                                    // fewer than pocetKarietDemo rows are inserted; with a limit
                                    // of 50, file processing stops once ok reaches 50. Otherwise
                                    // the bound is ok + 1, so the test always passes.
                                    if (ok < (pocetKarietDemo != -1 && !isLimit ? pocetKarietDemo : ok + 1))
                                    {
                                        // These two parallel lists hold the per-file heading,
                                        // which is written to the report before the rows are
                                        // processed.
                                        alNezapisane.Clear();
                                        alMessageNezapisane.Clear();

                                        // pridanie prazdneho riadku, kedze naprvy je nazov suboru
                                        if (ss != 0)
                                        {
                                            alNezapisane.Add("");
                                            alMessageNezapisane.Add("");
                                        }

                                        // The file path heads its block; its message is added
                                        // below according to the outcome.
                                        alNezapisane.Add(alSubory[ss].ToString());

                                        // Reads the whole file into memory, one string per line.
                                        string[] lines = File.ReadAllLines(alSubory[ss].ToString());

                                        int colCount = 0;

                                        // The column count is taken from the first line only.
                                        if (lines.GetLength(0) > 0) colCount = lines[0].Split(this.callaza_i_sCSVOddelovac).Length;

                                        // The file is processed only when it is not empty and its
                                        // first line has as many fields as the template. For
                                        // template "A;B;C" the first line must split into 3 parts.
                                        if (lines.GetLength(0) > 0 && colCount == stCount)
                                        {
                                            // Writes the file heading with message 07 now, so the
                                            // report shows the file even when all its rows
                                            // succeed.
                                            alMessageNezapisane.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_07"));
                                            // The shared append flag is set true after the first
                                            // write, so later writes in this form add to the same
                                            // report.
                                            CALLAZA_m_ZapisDoSuboruNezapisane(outputFile, alNezapisane, alMessageNezapisane, ref this.callaza_i_bAppend);


                                            // The same DataTable is reused for every file, so the
                                            // previous file's rows must be removed.
                                            newdt.Rows.Clear();

                                            // Every line, the first included, becomes a data row,
                                            // taking exactly the first stCount fields of each
                                            // line.
                                            for (int i = 0; i < lines.GetLength(0); i++)
                                            {
                                                st = lines[i].Split(this.callaza_i_sCSVOddelovac);

                                                DataRow dr = newdt.NewRow();
                                                for (int j = 0; j < stCount; j++)
                                                {
                                                    dr[j] = st[j];
                                                }

                                                newdt.Rows.Add(dr);
                                            }

                                            // A placeholder result, replaced by each insert; the
                                            // failure branch below shows its error description.
                                            CALLAZA_RecordResult rResult = new CALLAZA.Base.Record.CALLAZA_RecordResult();

                                            // Header creation, the date update and all row inserts
                                            // of this file share one transaction.
                                            CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                            bool ok2 = true;
                                            // Records whether this file created the header, so a
                                            // rollback can forget a key that no longer exists in
                                            // the database.
                                            bool novaHlavicka = this.callaza_i_sUserTablePrimaryKey == "";

                                            if (this.callaza_i_sUserTablePrimaryKey == "")
                                            {
                                                // The header is inserted from the form's changed
                                                // items plus state "N" and the current user's
                                                // signature; the new key comes back through the out
                                                // parameter.
                                                this.CALLAZA_p_AdditiveValues.Clear();
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAV", this.callaza_i_sUserTableName, "U_CALLAZA_STAV", "N");
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_USER", this.callaza_i_sUserTableName, "U_CALLAZA_USER", CALLAZA_p_SboCompany.UserSignature.ToString());

                                                rResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableName, out this.callaza_i_sUserTablePrimaryKey, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);

                                                this.CALLAZA_p_AdditiveValues.Clear();
                                                // On failure the key is cleared so the next file
                                                // tries to create the header again.
                                                if (rResult.CALLAZA_p_IsError)
                                                {
                                                    this.callaza_i_sUserTablePrimaryKey = "";
                                                    ok2 = false;
                                                }
                                            }

                                            if (ok2)
                                            {
                                                // The update's placeholder gets the header key; on
                                                // failure the SQL error is shown and the file's rows
                                                // are skipped.
                                                if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateCDATE.Replace("callaza_parameter", this.callaza_i_sUserTablePrimaryKey), out this.callaza_i_sErrMsg))
                                                {
                                                    ok2 = false;
                                                    CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                                                }

                                                if (ok2)
                                                {
                                                    ArrayList alMessageNezapisane2 = new ArrayList();
                                                    ArrayList alNezapisane2 = new ArrayList();
                                                    string nezapisane_text = "";
                                                    string nezapisane_delim = "";

                                                    // Bulk change is active when the checkbox is "Y";
                                                    // the two target values may each be empty.
                                                    bool hromadnaZmena = CALLAZA_p_Items.Item("CALLAZA_HCI").CALLAZA_p_Value == "Y" ? true : false;
                                                    string hromadnaZmenaKUM = CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value;
                                                    string hromadnaZmenaKOZ = CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value;

                                                    bool CajZmenyskladu = false;
                                                    bool findICARD = true;

                                                    // Each row is inserted, rejected for a bulk-target
                                                    // mismatch, or rejected because its card is not in
                                                    // the lookup.
                                                    foreach (DataRow r in newdt.Rows)
                                                    {
                                                        // The same demo limit as for files; once reached,
                                                        // the row loop stops and isStop adds the demo note
                                                        // to the summary.
                                                        if (ok < (pocetKarietDemo != -1 && !isLimit ? pocetKarietDemo : ok + 1))
                                                        {
                                                            string inventura = "";

                                                            this.CALLAZA_p_AdditiveValues.Clear();
                                                            CajZmenyskladu = false;
                                                            findICARD = true;

                                                            // Every column is copied into the row's values,
                                                            // whether or not the row will be accepted.
                                                            foreach (DataColumn c in newdt.Columns)
                                                            {
                                                                if (c.ColumnName == "U_CALLAZA_IC")
                                                                {
                                                                    // Quotes in the card code are doubled for the
                                                                    // DataTable.Select filter. When no card matches,
                                                                    // findICARD turns false and the bulk checks on later
                                                                    // columns are skipped.
                                                                    if (dt_hladana.Select("U_CALLAZA_IC='" + r[c.ColumnName].ToString().Replace("'", "''") + "'").Length == 0) findICARD = false;
                                                                }
                                                                else if (findICARD & hromadnaZmena)
                                                                {
                                                                    // A row whose KUM or KOZ differs from a non-empty
                                                                    // bulk target is rejected. For target "S1" a row
                                                                    // value "S2" rejects it, while an empty target never
                                                                    // rejects.
                                                                    if (c.ColumnName == "U_CALLAZA_KUM" && hromadnaZmenaKUM != "" && r[c.ColumnName].ToString() != hromadnaZmenaKUM) CajZmenyskladu = true;
                                                                    else if (c.ColumnName == "U_CALLAZA_KOZ" && hromadnaZmenaKOZ != "" && r[c.ColumnName].ToString() != hromadnaZmenaKOZ) CajZmenyskladu = true;
                                                                }

                                                                // The CSV column name is used as the field name of
                                                                // the row table.
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(c.ColumnName, this.callaza_i_sUserTableNameChild, c.ColumnName, r[c.ColumnName].ToString());
                                                            }

                                                            nezapisane_text = "";
                                                            nezapisane_delim = "";
                                                            // Joins the row's values with the separator to
                                                            // rebuild the line for the report: values A, B and C
                                                            // give "A;B;C". The delimiter is empty before the
                                                            // first value and becomes ';' after it.
                                                            for (int a = 0; a < this.CALLAZA_p_AdditiveValues.Count; a++)
                                                            {
                                                                nezapisane_text += nezapisane_delim + this.CALLAZA_p_AdditiveValues[a].CALLAZA_p_Value;

                                                                if (a == 0) nezapisane_delim = callaza_i_sCSVOddelovac.ToString();
                                                            }

                                                            // Only rows with a known card and no bulk mismatch
                                                            // are inserted, linked to the header, marked as
                                                            // imported and tagged with the user signature.
                                                            if (findICARD && !CajZmenyskladu)
                                                            {
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_INVH", this.callaza_i_sUserTableNameChild, "U_CALLAZA_INVH", this.callaza_i_sUserTablePrimaryKey);
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_IMP", this.callaza_i_sUserTableNameChild, "U_CALLAZA_IMP", "Y");
                                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_USER", this.callaza_i_sUserTableNameChild, "U_CALLAZA_USER", CALLAZA_p_SboCompany.UserSignature.ToString());

                                                                // Passes null instead of the changed items, so the
                                                                // row's fields come only from the added values.
                                                                rResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableNameChild, out inventura, null, this.CALLAZA_p_AdditiveValues);

                                                                if (rResult.CALLAZA_p_IsError)
                                                                {
                                                                    // A failed insert counts as rejected and is logged
                                                                    // with the insert's own error text.
                                                                    nok++;
                                                                    alNezapisane2.Add(nezapisane_text);
                                                                    alMessageNezapisane2.Add(rResult.CALLAZA_p_ErrorDescription);
                                                                }
                                                                else ok++;
                                                            }
                                                            else if (CajZmenyskladu)
                                                            {
                                                                // A bulk mismatch counts as rejected. Message 06
                                                                // names the KUM target when it is set, otherwise the
                                                                // KOZ target.
                                                                nok++;
                                                                alNezapisane2.Add(nezapisane_text);
                                                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_06");
                                                                if (hromadnaZmenaKUM != "") this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "KUM=" + hromadnaZmenaKUM);
                                                                else if (hromadnaZmenaKOZ != "") this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "KOZ=" + hromadnaZmenaKOZ);

                                                                alMessageNezapisane2.Add(this.callaza_i_sErrMsg);
                                                            }
                                                            else
                                                            {
                                                                // The card was not found. Without a licence, message
                                                                // 12 with the demo card count is appended, because
                                                                // the lookup was cut to that many cards.
                                                                nok++;
                                                                alNezapisane2.Add(nezapisane_text);
                                                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_09");

                                                                if (!isLimit)
                                                                {
                                                                    this.callaza_i_sErrMsg += " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_12");
                                                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", pocetKarietDemo.ToString());
                                                                }

                                                                alMessageNezapisane2.Add(this.callaza_i_sErrMsg);
                                                            }

                                                            // Cleared so no values from this row leak into the
                                                            // next insert.
                                                            this.CALLAZA_p_AdditiveValues.Clear();
                                                        }
                                                        else
                                                        {
                                                            isStop = true;
                                                            break;
                                                        }
                                                    }

                                                    // aktualizácia dát o údaje, ktoré sa nenašli
                                                    if (ok > 0 && CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        vysledok = true;
                                                    }
                                                    else if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                        // A header created in this rolled-back transaction
                                                        // is forgotten, so the next file creates a new one.
                                                        if (novaHlavicka) this.callaza_i_sUserTablePrimaryKey = "";
                                                        vysledok = false;
                                                    }

                                                    // Rejected rows are appended after this file's
                                                    // heading, each as the CSV text, a tab and the
                                                    // reason.
                                                    if (alNezapisane2.Count > 0)
                                                    {
                                                        CALLAZA_m_ZapisDoSuboruNezapisane(outputFile, alNezapisane2, alMessageNezapisane2, ref this.callaza_i_bAppend);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The header insert or the date update failed: the
                                                // transaction is rolled back and the insert's error
                                                // description is shown.
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

                                                this.CALLAZA_p_SboApplication.MessageBox(rResult.CALLAZA_p_ErrorDescription);
                                            }
                                        }
                                        else
                                        {
                                            // An empty file gets message 03 and adds nothing to
                                            // the counts.
                                            if (lines.GetLength(0) == 0) alMessageNezapisane.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_03"));
                                            else if (colCount != stCount)
                                            {
                                                // A column mismatch rejects every line of the file:
                                                // 12 lines add 12 to nok, with message 08.
                                                nok += lines.GetLength(0);
                                                alMessageNezapisane.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_08"));
                                            }

                                            // Writes the file heading and its reason to the
                                            // report.
                                            CALLAZA_m_ZapisDoSuboruNezapisane(outputFile, alNezapisane, alMessageNezapisane, ref this.callaza_i_bAppend);
                                        }
                                    }
                                    else
                                    {
                                        // Demo limit reached before this file; the remaining files
                                        // are skipped.
                                        isStop = true;
                                        break;
                                    }
                                }

                                // Summary: %par1% is the total rows seen, %par2% the inserted rows
                                // and %par3% the rejected rows.
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_04");
                                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", (ok + nok).ToString());
                                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par2%", ok.ToString());
                                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par3%", nok.ToString());
                                // Message 11 is added when nothing was inserted.
                                if (ok == 0) this.callaza_i_sErrMsg += "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_11");
                                // When the demo limit stopped the run, the demo info text is
                                // added.
                                if (isStop) this.callaza_i_sErrMsg += "\r\n" + infoMsg;
                                CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);

                                // Asks whether to open the report; only button 1, Yes, starts
                                // Notepad, and a launch failure is ignored.
                                if (nok > 0)
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_05");
                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", outputFile);

                                    if (CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                                    {
                                        try { System.Diagnostics.Process.Start("notepad.exe", "\"" + outputFile + "\""); }
                                        catch { }
                                    }
                                }
                            }
                            else CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_10"));
                        }
                        else CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_02"));
                    }
                    else
                    {
                        // The latest existing date is converted to SAP display format for the
                        // message.
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Import_01").Replace("%par1%", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(maxDatum));
                        CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown with the method name, and the method returns false.
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_Import :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // Rolls back any transaction left open by an exception thrown in the middle of a
                // file.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return vysledok;
        }

        /// <summary>
        /// Runs the processing SQL on the header created by CALLAZA_m_Import. Success is judged by
        /// an empty error text. On failure the header is deleted.
        /// </summary>
        private bool CALLAZA_m_ImportSpracovanie()
        {
            bool vysledok = false;
            try
            {
                // Placeholders 1 to 9 get the header key, six localized texts, the bulk-change
                // flag and the user signature.
                string sql = this.callaza_i_sSQLSpracovanie.Replace("callaza_parameter1", this.callaza_i_sUserTablePrimaryKey);
                sql = sql.Replace("callaza_parameter2", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_01"));
                sql = sql.Replace("callaza_parameter3", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_02"));
                sql = sql.Replace("callaza_parameter4", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_03"));
                sql = sql.Replace("callaza_parameter5", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_04"));
                sql = sql.Replace("callaza_parameter6", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_05"));
                sql = sql.Replace("callaza_parameter7", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_06"));
                sql = sql.Replace("callaza_parameter8", CALLAZA_p_Items.Item("CALLAZA_HCI").CALLAZA_p_Value);
                sql = sql.Replace("callaza_parameter9", CALLAZA_p_SboCompany.UserSignature.ToString());

                // The return value is ignored; only the out error text decides success below.
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sql, out this.callaza_i_sErrMsg);

                if (this.callaza_i_sErrMsg == "")
                {
                    vysledok = true;
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ImportSpracovanie :: " + this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
                }


            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ImportSpracovanie :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // Closes any transaction left open, before the cleanup that follows.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }

                // On failure the inventory protocol for the header key is deleted so no
                // half-processed inventory remains.
                if (!vysledok)
                {
                    // vymaze prislusny inventurny protokol
                    if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sDELETEInventura.Replace("callaza_parameter", this.callaza_i_sUserTablePrimaryKey), out this.callaza_i_sErrMsg))
                    {
                        // The delete command also writes callaza_i_sErrMsg, so the text shown is
                        // message 07 followed by the delete's error text, not the processing
                        // error.
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ImportSpracovanie_07") + "\r\n" + this.callaza_i_sErrMsg;
                        CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                    }
                    else
                    {
                        // When the delete fails, the import button is disabled because a partially
                        // processed header still exists.
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BIMP", false);
                        CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                    }
                }
            }

            return vysledok;
        }

        /// <summary>
        /// Writes two parallel lists to the report, one line per index i: item i, a tab, then
        /// message i. Both lists must have the same count.
        /// </summary>
        private void CALLAZA_m_ZapisDoSuboruNezapisane(String callaza_a_sOutputFile, ArrayList callaza_a_alNezapisane, ArrayList callaza_a_alNezapisaneErrMessage, ref bool callaza_a_bAppend)
        {
            StreamWriter output = null;

            try
            {
                // The first call uses the flag's current value; append set to false replaces an
                // existing report.
                output = new StreamWriter(callaza_a_sOutputFile, callaza_a_bAppend);
                // Every later call appends, so all files of a run, and of later runs on this form,
                // share one report.
                callaza_a_bAppend = true;

                //pridanie dat na koniec suboru
                string str;

                for (int i = 0; i < callaza_a_alNezapisane.Count; i++)
                {
                    // Example: item "C:\in\a.csv" with its message gives "C:\in\a.csv", a tab,
                    // then that message.
                    str = callaza_a_alNezapisane[i].ToString() + "\t" + callaza_a_alNezapisaneErrMessage[i].ToString();
                    output.WriteLine(str);
                }
            }
            catch (Exception e)
            {
                // A write error is rethrown with the method name and caught by CALLAZA_m_Import's
                // handler.
                throw new Exception("CALLAZA_m_ZapisDoSuboruNezapisane :: " + e.Message);
            }
            finally
            {
                // Closes the writer even after an error, releasing the file for Notepad or the
                // next write.
                if (output != null) output.Close();
            }
        }

        // vyber priečinka na import
        private void CALLAZA_m_SetFolder()
        {
            // Any exception from creating or starting the thread is rethrown.
            try
            {
                // Runs the folder dialog on its own STA thread; the result is written back to the
                // form by CALLAZA_m_ThreadSetFolder.
                Thread t = new Thread(new ThreadStart(CALLAZA_m_ThreadSetFolder));

                // Set the thread to STA (required for FolderBrowserDialog) and start it
                t.SetApartmentState(ApartmentState.STA);
                // The thread is not joined, so this handler returns before the user picks a
                // folder.
                t.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs on the worker thread and raises callaza_i_bThread so the form cannot be closed
        /// while the dialog is open.
        /// </summary>
        private void CALLAZA_m_ThreadSetFolder()
        {
            try
            {
                this.callaza_i_bThread = true;

                // The dialog starts at the desktop and uses the folder label's caption as its
                // description.
                this.callaza_i_sFolder = CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder.Desktop, CALLAZA_p_Items.Item("CALLAZA_LDIR").CALLAZA_p_SboStaticText.Caption);
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDIR", this.callaza_i_sFolder);
                // Clearing the file makes CALLAZA_m_Import scan the folder, since a chosen file
                // always wins.
                this.callaza_i_sFile = "";
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EFILE", this.callaza_i_sFile);
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box because nothing on this thread would catch
                // them.
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFolder :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // Always cleared, so the form can be closed again.
                this.callaza_i_bThread = false;
            }
        }

        #endregion User Methods
    }
}
