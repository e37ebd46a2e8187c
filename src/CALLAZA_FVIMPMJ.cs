/*
 * Runs a form that imports fixed assets in three steps, each started by a button and run on a
 * worker thread: it reads spreadsheet tables whose shape comes from an XSD over ODBC and writes
 * them to XML; it reads that XML back through the same XSD and inserts every member row and then
 * its child rows; and it runs a repair procedure and then an activation procedure for each card a
 * stored select returns. The button handlers and the validation methods fill shared path fields,
 * which the workers then read. The file-picker thread receives its start folder, filter and target
 * item names through fields set just before it starts. While a worker or the dialog is running, a
 * flag blocks the form from closing, and the three action buttons stay disabled until the worker's
 * finally block runs.
 */
using System;
using System.Threading;
using System.Data;
using System.Collections;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using System.Data.Odbc;
using CALLAZA.Base.Record;
using ItemEvent = SAPbouiCOM.ItemEvent;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form that converts a fixed-asset spreadsheet into an XML file through an XSD schema, imports
    /// that XML into user tables as member rows with child rows, and then runs the repair and
    /// activation stored procedures. Each of the three long steps runs on its own STA thread, and
    /// callaza_i_bThread stays true while one is running.
    /// </summary>
    public class CALLAZA_FVIMPMJ : CALLAZA_Form
    {
        /// <summary>
        /// Holds the error text from CALLAZA_m_FileExists or from a language lookup. The %par1%
        /// placeholder is replaced just before the text is shown in a message box. The validation
        /// methods and the dialog thread both write it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Every add-on service used here comes from this add-on: the business layer, the SBO
        /// application for message boxes, the start-up and reports folders, and the file dialog.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// CALLAZA_FVIMPMJ
        /// </summary>
        /// <param name="callaza_a_clsAddOn"></param>
        /// <param name="callaza_a_sFormName"></param>
        /// <param name="callaza_a_ParentObject"></param>
        public CALLAZA_FVIMPMJ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // This has to be assigned before the last statement of the constructor.
            // CALLAZA_p_Bussiness reads through CALLAZA_p_AddOn, which returns this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The extension must match the ODBC driver string picked in
            // CALLAZA_m_PrepareConnectionToExcel. A 64-bit process uses the driver that lists
            // *.xlsm, and a 32-bit process uses the one that lists only *.xls.
            if (Environment.Is64BitProcess)
            {
                // The same extension also sets the default file name in CALLAZA_m_LoadForm, the
                // word in the folder label, and the dialog filter for the Excel button.
                callaza_i_sXlsFileExtension = "xlsm"; 
            }
            else 
            {
                callaza_i_sXlsFileExtension = "xls"; 
            }
            // Field initializers run before the constructor body, so the prefix is already set
            // here and the name is "ImportMajetku.xsd".
            callaza_i_sXsdFileName = callaza_i_sPrefixMajetok + ".xsd";
            // Select number 1 from the SQL source file is read once, at construction.
            // CALLAZA_m_AktivaciaMajetku runs it to list the cards to activate.
            callaza_i_sSelectKartyNaAktivaciu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
        }

        /// <summary>
        /// CALLAZA_p_AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// CALLAZA_p_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // The business layer does the file and folder checks, looks up the SQL select, reads
            // data supplies and runs the stored procedures.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }



        //KONSTANTY AdOnu 
        private string callaza_i_sPrefixMajetok = "ImportMajetku";
        /// <summary>
        /// This code is joined into the stored procedure names, for example sp_CALLAZA_MJ_OpravaDB,
        /// and is also passed as the second parameter of the activation procedure. Language lookups
        /// use CALLAZA_p_AddOn.CALLAZA_p_AddOnCode instead.
        /// </summary>
        private string callaza_i_sAddOnCode = "MJ";
        /// <summary>
        /// The UI thread sets this before it starts a worker, and the worker clears it in its
        /// finally block. While it is true, CALLAZA_m_FORM_CLOSE_BeforeActionTRUE cancels the
        /// close.
        /// </summary>
        private bool callaza_i_bThread = false;
        /// <summary>
        /// The file-dialog thread sets this when it starts and clears it in its finally block. It
        /// blocks closing in the same way as the worker flag.
        /// </summary>
        private bool callaza_i_bDialog = false;

        //VstupnýAdresár
        private string callaza_i_sInputDir = null;

        //IMPORT

        private string callaza_i_sXsdPath = "";
        /// <summary>
        /// The folder fields end with a directory separator, because the validation methods append
        /// file names to them directly.
        /// </summary>
        private string callaza_i_sXlsPath = "";
        /// <summary>
        /// Holds the reports directory of the add-on, used exactly as the add-on returns it.
        /// </summary>
        private string callaza_i_sXmlPath = "";

        /// <summary>
        /// Set once in the constructor. Both validation methods join it to the Schema folder.
        /// </summary>
        private string callaza_i_sXsdFileName = "";
        /// <summary>
        /// Read again from the EFXLS item each time the conversion starts.
        /// </summary>
        private string callaza_i_sXlsFileName = "";
        private string callaza_i_sXlsFileExtension = "";
        /// <summary>
        /// Read again from the EFXML item each time the conversion or the import starts.
        /// </summary>
        private string callaza_i_sXmlFileName = "";

        /// <summary>
        /// The validation methods rebuild these full paths at the start of each run, and the worker
        /// methods read them afterwards.
        /// </summary>
        private string callaza_i_sXsdFileNamePath = "";
        private string callaza_i_sXlsFileNamePath = "";
        private string callaza_i_sXmlFileNamePath = "";

        /// <summary>
        /// These three fields carry the dialog's filter and the names of the two items that receive
        /// the chosen folder and file. The button handler must set them before CALLAZA_m_SetFile
        /// starts the thread.
        /// </summary>
        private string callaza_i_sFilterExtension = "";
        private string callaza_i_sItemNameDir = "";
        private string callaza_i_sItemNameFile = "";

        //FILL CODE LIST
        private string callaza_i_sCurrentTable = "";
        /// <summary>
        /// These hold the last table name and row count seen by the progress handler. They are used
        /// only to build the summary line in the TOSQL log.
        /// </summary>
        private string callaza_i_sCurrentTableRowsCount = "";

        /// <summary>
        /// Raised once for each member row during the import. The form subscribes only for the
        /// length of CALLAZA_m_FillCodeList.
        /// </summary>
        public event callaza_InsertingEventHandler callaza_Inserting;

        //Aktivácia majetku
        private string callaza_i_sSelectKartyNaAktivaciu="";

        /// <summary>
        /// CALLAZA_m_FormLoadEvent
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {			
            //Načítanie formulára
            CALLAZA_m_LoadForm();

            // Defaults are written into the items and the first tab is clicked before the base
            // load handler runs.
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// CALLAZA_m_VALIDATE_BeforeActionFALSE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Marks the validated item as changed before the base handler sees the event.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param> 
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The two tab items switch the pane level before the base handler runs: FE shows pane
            // 1 and FS shows pane 2.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FE":
                    this.CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case "CALLAZA_FS":
                    this.CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The three action buttons each start a worker and return at once. The two browse
            // buttons prepare the dialog fields and start the dialog thread.
            switch (pVal.ItemUID)
            {				
                case "CALLAZA_BLEXC":
                    CALLAZA_m_LoadExcelData0();
                    break;
                case "CALLAZA_BIMP":
                    CALLAZA_m_FillCodeList0();                    
                    break;
                case "CALLAZA_BAKT":
                    CALLAZA_m_AktivaciaMajetku0();
                    break;
                case "CALLAZA_BFXLS":
                    // The folder typed in EDEXC becomes the dialog's start folder, and the filter
                    // is the current spreadsheet extension. The result is written back into EDEXC
                    // and EFXLS.
                    callaza_i_sInputDir = this.CALLAZA_p_Items["CALLAZA_EDEXC"].CALLAZA_p_Value;
                    callaza_i_sFilterExtension = callaza_i_sXlsFileExtension;
                    callaza_i_sItemNameDir = "CALLAZA_EDEXC";
                    callaza_i_sItemNameFile = "CALLAZA_EFXLS";

                    this.CALLAZA_m_SetFile();
                    break;                
                case "CALLAZA_BFXML":
                    // Same as the Excel browse button, but with a fixed "xml" filter. The result
                    // goes to EDXML and EFXML.
                    callaza_i_sInputDir = this.CALLAZA_p_Items["CALLAZA_EDXML"].CALLAZA_p_Value;
                    callaza_i_sFilterExtension = "xml";
                    callaza_i_sItemNameDir = "CALLAZA_EDXML";
                    callaza_i_sItemNameFile = "CALLAZA_EFXML";

                    this.CALLAZA_m_SetFile();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// CALLAZA_m_FORM_CLOSE_BeforeActionTRUE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Closing is allowed unless a worker or the file dialog is active.
            BubbleEvent = true;
            try
            {
                if (callaza_i_bThread || callaza_i_bDialog)
                {
                    BubbleEvent = false;
                }
            }
            catch {}

            // The base close handler runs only when the close is allowed, so a cancelled close
            // never reaches it.
            if (BubbleEvent)
            {
               base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        //IMPORTT
        /// <summary>
        /// Načítanie formulára
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Replaces "xls" in the label with the current extension. A 64-bit process shows
                // "xlsm", and a 32-bit process leaves the text as it is.
                this.CALLAZA_p_Items["CALLAZA_LDEXC"].CALLAZA_p_SboStaticText.Caption = this.CALLAZA_p_Items["CALLAZA_LDEXC"].CALLAZA_p_SboStaticText.Caption.Replace("xls", callaza_i_sXlsFileExtension);

                //v Base vstupnom adresari existuje adresar s prefixom AddOnu, v nem je adresar Schema a Excel
                callaza_i_sXsdPath = System.IO.Path.Combine(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnStartUpPath + callaza_i_sPrefixMajetok, "Schema") + System.IO.Path.DirectorySeparatorChar;
                // The start-up path is joined to the prefix without a separator, so it has to end
                // with one. From "C:\AddOn\" this gives "C:\AddOn\ImportMajetku\Excel\", and the
                // appended separator lets a file name be added directly.
                callaza_i_sXlsPath = System.IO.Path.Combine(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnStartUpPath  + callaza_i_sPrefixMajetok, "Excel") + System.IO.Path.DirectorySeparatorChar;
                // The XML folder is the reports directory as given. It must end with a separator
                // for the join in the validation methods to form a valid path.
                callaza_i_sXmlPath = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;

                this.CALLAZA_p_Items["CALLAZA_EDEXC"].CALLAZA_p_Value = callaza_i_sXlsPath;
                // The default spreadsheet name follows the extension: "ImportMajetku.xlsm" on
                // 64-bit, "ImportMajetku.xls" on 32-bit.
                this.CALLAZA_p_Items["CALLAZA_EFXLS"].CALLAZA_p_Value = "ImportMajetku." + callaza_i_sXlsFileExtension;
                
                this.CALLAZA_p_Items["CALLAZA_EDXML"].CALLAZA_p_Value = callaza_i_sXmlPath;
                this.CALLAZA_p_Items["CALLAZA_EFXML"].CALLAZA_p_Value = "ImportMajetku.xml";

                // Starts the form on the FE tab.
                this.CALLAZA_p_Items["CALLAZA_FE"].CALLAZA_m_Click();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        
        /// <summary>
        /// CALLAZA_ThreadLoadExcelData0
        /// </summary>
        private void CALLAZA_m_LoadExcelData0()
        {
            try
            {
                // The worker is created as a single-threaded apartment thread, like the dialog
                // thread.
                Thread thread = new Thread(CALLAZA_m_LoadExcelData);
                thread.SetApartmentState(ApartmentState.STA);
                // The flag is set before Start, so a close request that arrives before the worker
                // runs is already refused.
                callaza_i_bThread = true;
                // Returns right away. The worker handles its own exceptions, so none reach this
                // handler.
                thread.Start();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        /// <summary>
        /// CALLAZA_ThreadLoadExcelData
        /// </summary>
        private void CALLAZA_m_LoadExcelData()
        {
            // Declared outside the try block so the finally block can dispose of it.
            DataSet callaza_loc_dsXlsFile = null;
            // The Excel pane's log item. The process messages below are appended to it.
            string callaza_loc_sProcessInfoItemName = "CALLAZA_TOEXC";
            
            try
            {
                // The buttons stay disabled for the whole run. The finally block enables them
                // again after a failed validation as well as after an error.
                CALLAZA_m_SwitchButtonsEnable(false);
                
                //načítaj názov súboru XLS
                if (this.CALLAZA_m_FileNameExcel_SelectedValueChanged() == true)
                {
                    // The validation has already shown a message if it failed, and in that case
                    // only the finally block runs. Here a wait text goes into EWEXC, and the
                    // finally block clears it.
                    this.CALLAZA_p_Items["CALLAZA_EWEXC"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_05");
                    // Each run starts with an empty Excel log.
                    this.CALLAZA_p_Items[callaza_loc_sProcessInfoItemName].CALLAZA_p_Value = string.Empty;

                    //Plnenie xml súboru z xls súboru za použitia sablony
                    CALLAZA_m_SetProcessInfo(callaza_loc_sProcessInfoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_01"));
                    CALLAZA_m_SetProcessInfo(callaza_loc_sProcessInfoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_02") + callaza_i_sXlsFileName);                    
                    // Reads every table defined by the XSD from the spreadsheet into one DataSet.
                    callaza_loc_dsXlsFile = this.CALLAZA_m_LoadXlsFile(callaza_i_sXlsFileNamePath);
                    CALLAZA_m_SetProcessInfo(callaza_loc_sProcessInfoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_03") + callaza_i_sXmlFileName);
                    // Writes to the XML path that the validation built from EDXML and EFXML.
                    CALLAZA_m_WriteDatasetToXml(callaza_loc_dsXlsFile, callaza_i_sXmlFileNamePath); //uloží excel načítaný z xsd
                    CALLAZA_m_SetProcessInfo(callaza_loc_sProcessInfoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_04"));
                }
            }
            catch (Exception exc)
            {
                // An error ends the run as one line in the pane's log, because nothing above this
                // thread catches it.
                CALLAZA_m_SetProcessInfo(callaza_loc_sProcessInfoItemName, "LoadExcelData :: " + exc.Message);
            }
            finally
            {
                // Clearing the flag first lets the form close again, even if a later line in this
                // block throws.
                this.callaza_i_bThread = false;
                if (callaza_loc_dsXlsFile != null)
                {
                    callaza_loc_dsXlsFile.Dispose();
                }
                this.CALLAZA_p_Items["CALLAZA_EWEXC"].CALLAZA_p_Value = "";
                this.CALLAZA_m_SwitchButtonsEnable(true);
            }
        }

        /// <summary>
        /// CALLAZA_ConnectToExcel
        /// </summary>
        /// <param name="callaza_a_odbcDa">out</param>
        /// <param name="callaza_a_sXlsFileNamePath"></param>
        private Boolean CALLAZA_m_PrepareConnectionToExcel(out OdbcDataAdapter callaza_a_odbcDa, string callaza_a_sXlsFileNamePath)
        {
            // The method either returns true or throws, since the catch block rethrows after
            // setting false.
            Boolean callaza_loc_bConnect = true;
            OdbcConnection callaza_loc_ocnConnectToSource = null;
            OdbcCommand callaza_loc_ocmConnectToSource = null;

            try
            {
                // DefaultDir needs the folder without a trailing backslash. For "C:\In\a.xls" this
                // gives "C:\In". A path with no directory separator makes LastIndexOf return -1, and
                // Substring then throws.
                int callaza_loc_iLastBackSlash = callaza_a_sXlsFileNamePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                string callaza_loc_sXlsDirectory = callaza_a_sXlsFileNamePath.Substring(0, callaza_loc_iLastBackSlash);

                string callaza_loc_sHeaderRow = "";
                if (Environment.Is64BitProcess)
                {
                    // The 64-bit driver is given only the file. The 32-bit driver also gets
                    // DriverId=790 and a DefaultDir equal to the file's folder.
                    callaza_loc_sHeaderRow = "Driver={Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)}; DBQ=" + callaza_a_sXlsFileNamePath + ";";
                }
                else
                {
                    callaza_loc_sHeaderRow = "Driver={Microsoft Excel Driver (*.xls)};DriverId=790;Dbq=" + callaza_a_sXlsFileNamePath + ";DefaultDir=" + callaza_loc_sXlsDirectory;
                }                

                // The connection is not opened here. OdbcDataAdapter.Fill opens a closed
                // connection and closes it again on each call.
                callaza_loc_ocnConnectToSource = new OdbcConnection(callaza_loc_sHeaderRow);
                // The command text is left empty. CALLAZA_m_LoadXlsFile sets it for each table
                // before each Fill.
                callaza_loc_ocmConnectToSource = new OdbcCommand("", callaza_loc_ocnConnectToSource);
                callaza_a_odbcDa = new OdbcDataAdapter(callaza_loc_ocmConnectToSource);
            }
            catch (Exception exc)
            {
                callaza_loc_bConnect = false;
                callaza_loc_ocnConnectToSource = null;
                callaza_loc_ocmConnectToSource = null;
                callaza_a_odbcDa = null;

                throw exc;
            }

            return callaza_loc_bConnect;
        }

        /// <summary>
        ///  A method that loads the data into DataTable using ADO.Net
        /// </summary>
        /// <param name="callaza_a_sXlsFileNamePath">Excel file to convert to DataSet</param>
        /// <returns>DataSet</returns>
        public DataSet CALLAZA_m_LoadXlsFile(string callaza_a_sXlsFileNamePath)
        {
            OdbcDataAdapter callaza_loc_odbcDa;
            DataSet callaza_loc_dsExcelDataset = null;

            // Tracks the table being read, so the wrapped error names it.
            string callaza_loc_sNameCallazaTable = "";

            try
            {
                if (CALLAZA_m_PrepareConnectionToExcel(out callaza_loc_odbcDa, callaza_a_sXlsFileNamePath) == true)
                {
                    // The DataSet starts empty, and the XSD gives it its tables, columns, types,
                    // keys and relations.
                    callaza_loc_dsExcelDataset = new DataSet();

                    callaza_loc_dsExcelDataset.ReadXmlSchema(callaza_i_sXsdFileNamePath);

                    //prechadzam tabulkami v DataSete
                    foreach (DataTable callaza_loc_dtDataTable in callaza_loc_dsExcelDataset.Tables)
                    {
                        callaza_loc_sNameCallazaTable = callaza_loc_dtDataTable.TableName;
                        callaza_loc_odbcDa.SelectCommand.CommandText = "SELECT * FROM \"" + callaza_loc_dtDataTable.TableName + "\"";//Odbc connection representuje tabuľky v Exceli ako stringy $ akoby ich uvádzal ako strincy

                        // With the adapter's default settings, result columns are matched to the
                        // table's columns by name, and spreadsheet columns missing from the schema
                        // are added as new columns.
                        callaza_loc_odbcDa.Fill(callaza_loc_dtDataTable);//naplnam tabulky v DataSete

                        //prevod prazdnych bunek na NuLL
                        int callaza_loc_iMemberRow = 5;//od ktorého riadku v XLS
                        foreach (DataRow callaza_loc_drRow in callaza_loc_dtDataTable.Rows)
                        {
                            callaza_loc_iMemberRow++;

                            foreach (DataColumn callaza_loc_dcDataColumn in callaza_loc_dtDataTable.Columns)
                            {
                                // Cells that hold an empty string become DBNull. DataSet.WriteXml
                                // leaves out null values, so these cells produce no element
                                // instead of an empty one.
                                if ((callaza_loc_drRow[callaza_loc_dcDataColumn] != System.DBNull.Value) && (callaza_loc_drRow[callaza_loc_dcDataColumn].ToString() == ""))
                                {
                                    callaza_loc_drRow[callaza_loc_dcDataColumn] = System.DBNull.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Adds the table name to the message, for example "(CALLAZA_MEM)".
                throw new Exception("CALLAZA_ImportFromExcel :: LoadXlsFile :: (" + callaza_loc_sNameCallazaTable + ") " + exc.Message);
            }
            finally
            {
                if (callaza_loc_dsExcelDataset != null)
                {
                    callaza_loc_dsExcelDataset.Dispose();
                }
            }
            return callaza_loc_dsExcelDataset;
        }

        /// <param name="callaza_a_dsDataset"></param>
        /// <param name="callaza_a_sXmlFileNamePath"></param>
        public void CALLAZA_m_WriteDatasetToXml(DataSet callaza_a_dsDataset, string callaza_a_sXmlFileNamePath)
        {
            try
            {
                // A null DataSet writes nothing and raises no error.
                if (callaza_a_dsDataset != null)
                {
                    // Writes only the data, without the schema, and replaces an existing file at
                    // that path.
                    callaza_a_dsDataset.WriteXml(callaza_a_sXmlFileNamePath);
                }
            }
            catch(Exception exc)
            {
                throw new Exception("CALLAZA_ImportFromExcel :: WriteDatasetToXml :: " + exc.Message);
            }
        }

            /// <summary>
        /// Výber Xsd súboru
        /// </summary>
        private Boolean CALLAZA_m_FileNameExcel_SelectedValueChanged()
        {
            // Stays false unless both the spreadsheet file and the XML folder exist.
            Boolean callaza_loc_bIsValid = false;

            // The names are read from the items on every run, so hand edits made after the dialog
            // take effect.
            callaza_i_sXlsFileName = this.CALLAZA_p_Items["CALLAZA_EFXLS"].CALLAZA_p_Value;
            callaza_i_sXmlFileName = this.CALLAZA_p_Items["CALLAZA_EFXML"].CALLAZA_p_Value;

            // The folder values are joined directly to the file names, so every folder must end
            // with a backslash. The defaults set in CALLAZA_m_LoadForm end with one, and so does
            // the dialog result.
            callaza_i_sXsdFileNamePath = callaza_i_sXsdPath + callaza_i_sXsdFileName;
            callaza_i_sXlsFileNamePath = this.CALLAZA_p_Items["CALLAZA_EDEXC"].CALLAZA_p_Value + callaza_i_sXlsFileName;
            callaza_i_sXmlFileNamePath = this.CALLAZA_p_Items["CALLAZA_EDXML"].CALLAZA_p_Value + callaza_i_sXmlFileName;

            // On failure, CALLAZA_m_FileExists returns its message through the out parameter, and
            // the else branch fills %par1% in that message with the file path.
            if (CALLAZA_p_Bussiness.CALLAZA_m_FileExists(callaza_i_sXlsFileNamePath, out callaza_i_sErrMsg) == true)
            {
                // Only the folder has to exist for the XML, because writing the file creates it.
                if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(this.CALLAZA_p_Items["CALLAZA_EDXML"].CALLAZA_p_Value) == true)
                {
                    callaza_loc_bIsValid = true;
                }
                else
                {
                    // Uses the same missing-folder text as the dialog thread, with the XML folder
                    // in place of %par1%.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_Items["CALLAZA_EDXML"].CALLAZA_p_Value), 1, "", "", "");
                }
            }
            else 
            {
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_i_sXlsFileNamePath);
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            return callaza_loc_bIsValid;
        }

        #region FillCodeList
        /// <summary>
        /// CALLAZA_m_FillCodeList0
        /// </summary>
        private void CALLAZA_m_FillCodeList0()
        {
            try
            {	
                // Same pattern as the Excel worker: a single-threaded apartment thread, with the
                // flag set before Start.
                Thread thread = new Thread(CALLAZA_m_FillCodeList);
                thread.SetApartmentState(ApartmentState.STA);
                callaza_i_bThread = true;
                thread.Start();
            }
            catch (Exception exc)
            {
                throw exc; ;
            }
        }
        
        /// <summary>
        /// CALLAZA_m_FillCodeList
        /// </summary>
        private void CALLAZA_m_FillCodeList()
        {
            // The import pane's log item, shared with the progress summary and the stored
            // procedure errors.
            string callaza_loc_sProcessInfoItemName = "CALLAZA_TOSQL";

            try
            {
                CALLAZA_m_SwitchButtonsEnable(false);

                //načítaj názov súboru XML
                if (this.CALLAZA_m_XmlFile_SelectedValueChanged() == true)
                {
                    // The progress fields and the TOSQL log are cleared only after validation
                    // passes. A failed validation leaves the previous run's values in place.
                    CALLAZA_m_RestoreTextBoxes();
                    this.CALLAZA_p_Items["CALLAZA_EWSQL"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_FillCodeList_01");

                    // A new delegate for the same method and target counts as equal, so the
                    // matching line in the finally block removes this subscription.
                    this.callaza_Inserting += new callaza_InsertingEventHandler(CALLAZA_m_OnInserting);

                    // Progress events from this call update the form through the subscribed
                    // handler.
                    this.CALLAZA_m_InsertXmlToSQL(callaza_i_sXmlFileNamePath);
                }
            }
            catch (Exception exc)
            {
                // As in the Excel worker, an error becomes a line in the pane's log.
                CALLAZA_m_SetProcessInfo(callaza_loc_sProcessInfoItemName, "FillCodeList :: " + exc.Message);
            }
            finally
            {
                callaza_i_bThread = false;

                // Runs even when validation failed and nothing was subscribed. Removing a handler
                // that is not subscribed does nothing.
                this.callaza_Inserting -= new callaza_InsertingEventHandler(CALLAZA_m_OnInserting);
                
                this.CALLAZA_p_Items["CALLAZA_EWSQL"].CALLAZA_p_Value = "";
                this.CALLAZA_m_SwitchButtonsEnable(true);
            }
        }
        
        /// <summary>
        /// Výber Xml súboru
        /// </summary>
        private Boolean CALLAZA_m_XmlFile_SelectedValueChanged()
        {
            Boolean callaza_loc_bIsValid = false;

            // Only the XML name is read here. The spreadsheet name is not needed for the import.
            callaza_i_sXmlFileName = this.CALLAZA_p_Items["CALLAZA_EFXML"].CALLAZA_p_Value;

            // The schema path is rebuilt because the import loads the schema before the data.
            callaza_i_sXsdFileNamePath = callaza_i_sXsdPath + callaza_i_sXsdFileName;
            callaza_i_sXmlFileNamePath = this.CALLAZA_p_Items["CALLAZA_EDXML"].CALLAZA_p_Value + callaza_i_sXmlFileName;

            // On failure, the message from CALLAZA_m_FileExists gets the XML path in place of
            // %par1%.
            if (CALLAZA_p_Bussiness.CALLAZA_m_FileExists(callaza_i_sXmlFileNamePath, out callaza_i_sErrMsg) == true)
            {
                callaza_loc_bIsValid = true;
            }
            else
            {
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_i_sXmlFileNamePath);
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            return callaza_loc_bIsValid;
        }

        /// <summary>
        /// CALLAZA_m_InsertXmlToSQL
        /// </summary>
        /// <param name="callaza_a_sXmlFileNamePath"></param>
        public void CALLAZA_m_InsertXmlToSQL(string callaza_a_sXmlFileNamePath)
        {
            long callaza_loc_lProgressMaxValue = 0;
            long callaza_loc_lProgressCurrentValue = 0;
            DataSet callaza_loc_dsXml = null;
            DataTable callaza_loc_dtMember = null;
            CALLAZA_RecordResult callaza_loc_RecordResult = null;
            
            try
            {
                this.CALLAZA_p_AddOn.CALLAZA_m_SetCultureInfoUS();
                
                callaza_loc_dsXml = new DataSet();
                // The schema is loaded first, so the XML data fills those typed tables, with the
                // primary keys and relations that the loops and Prepare methods below rely on.
                callaza_loc_dsXml.ReadXmlSchema(callaza_i_sXsdFileNamePath);
                callaza_loc_dsXml.ReadXml(callaza_a_sXmlFileNamePath);

                // Only the CALLAZA_MEM table drives the loop. Child rows are reached through its
                // relations, so a child row with no matching member row is never inserted.
                callaza_loc_dtMember = callaza_loc_dsXml.Tables["CALLAZA_MEM"];
                // The progress maximum is the number of member rows, and child rows are not
                // counted. Three members with ten children in total give a maximum of 3.
                callaza_loc_lProgressMaxValue = this.CALLAZA_m_GetProgressMaxValue(callaza_loc_dtMember, CALLAZA_FVIMPMJ.callaza_EnumSqlOperation.Insert);

                long callaza_loc_iInsertingTableRowsCount = callaza_loc_dtMember.Rows.Count;
                long callaza_loc_iInsertingTableCurrentRow = 0;
                string callaza_loc_sChildRelationName = "";

                // The shared value list is cleared before the first row and after every insert, so
                // no values carry over from one row to the next.
                this.CALLAZA_p_AdditiveValues.Clear();

                //vkladanie MEMBER a podriadených riadkov
                foreach (DataRow callaza_loc_drMember in callaza_loc_dtMember.Rows)
                {

                    // Collects every column of the member row except its primary key.
                    this.CALLAZA_m_PrepareAdditiveValuesMajetok(callaza_loc_drMember, callaza_loc_drMember.Table.TableName);
                    String callaza_loc_sMemberLineId = "";
                    // The insert returns the new line id of the member through the ref argument.
                    // That id becomes the parent link of its children.
                    callaza_loc_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_loc_drMember.Table.TableName, ref callaza_loc_sMemberLineId, null, this.CALLAZA_p_AdditiveValues);
                    this.CALLAZA_p_AdditiveValues.Clear();
                    // The first failed insert ends the whole import. Nothing in this method undoes
                    // rows inserted before it.
                    if (callaza_loc_RecordResult.CALLAZA_p_IsError)
                    {
                        throw new Exception(callaza_loc_RecordResult.CALLAZA_p_ErrorDescription);
                    }

                    //vklad podriadených řádků
                    foreach (DataRelation callaza_loc_drRelation in callaza_loc_dtMember.ChildRelations)
                    {
                        callaza_loc_sChildRelationName = callaza_loc_drRelation.RelationName;
                        // Relations with an empty name are skipped.
                        if (callaza_loc_sChildRelationName != string.Empty)
                        {
                            foreach (DataRow callaza_loc_drChild in callaza_loc_drMember.GetChildRows(callaza_loc_sChildRelationName))
                            {

                                // The member line id passed here overwrites the U_CALLAZA_EM
                                // column, whatever value the XML holds there.
                                this.CALLAZA_m_PrepareAdditiveValuesChild(callaza_loc_drChild, callaza_loc_drChild.Table.TableName, callaza_loc_sMemberLineId);
                                String callaza_loc_sChildLineId = "";
                                callaza_loc_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_loc_drChild.Table.TableName, ref callaza_loc_sChildLineId, null, this.CALLAZA_p_AdditiveValues);
                                this.CALLAZA_p_AdditiveValues.Clear();
                                if (callaza_loc_RecordResult.CALLAZA_p_IsError)
                                {
                                    throw new Exception(callaza_loc_RecordResult.CALLAZA_p_ErrorDescription);
                                }
                            }
                        }
                    }

                    // Both counters go up once per member, so the current row and the progress
                    // value always match.
                    callaza_loc_iInsertingTableCurrentRow++;
                    callaza_loc_lProgressCurrentValue++;
                    CALLAZA_InsertingEventArgs e = new CALLAZA_InsertingEventArgs(callaza_loc_lProgressMaxValue, callaza_loc_lProgressCurrentValue,
                        callaza_loc_drMember.Table.TableName, callaza_loc_iInsertingTableRowsCount, callaza_loc_iInsertingTableCurrentRow);
                    // The one-argument overload raises the event, and the subscribed handler runs
                    // synchronously on this worker thread.
                    this.CALLAZA_m_OnInserting(e);

                    // Pauses 100 ms after each member, so 500 members add at least 50 seconds.
                    System.Threading.Thread.Sleep(100);                    
                }
            }
            catch (Exception exc)
            {
                // Adds a localized hint, with the spreadsheet extension in place of %par1%, after
                // the technical message.
                throw new Exception("CALLAZA_ExportToSql :: InsertXmlToSQL :: " + exc.Message + "\r\n\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_InsertXmlToSQL_01").Replace("%par1%", callaza_i_sXlsFileExtension));
            }
            finally
            {
                // The DataSet is disposed whether the import finished or failed.
                if (callaza_loc_dsXml != null)
                {
                    callaza_loc_dsXml.Dispose();
                    callaza_loc_dsXml = null;
                }
            }
        }

        /// <summary>
        /// CALLAZA_m_PrepareAdditiveValuesMajetok
        /// </summary>
        /// <param name="callaza_a_drDataRow"></param>
        /// <param name="callaza_a_sUserTableName"></param> 
        private void CALLAZA_m_PrepareAdditiveValuesMajetok(DataRow callaza_a_drDataRow, string callaza_a_sUserTableName)
        {
            // Takes the first key column from the schema. A table with no primary key throws here,
            // outside the try block, so that error is not wrapped.
            string callaza_loc_sPrimaryKey = callaza_a_drDataRow.Table.PrimaryKey[0].ColumnName;
            try
            {
                foreach (DataColumn callaza_loc_dcDataColumn in callaza_a_drDataRow.Table.Columns)
                {
                    string callaza_loc_sFieldName = callaza_loc_dcDataColumn.ColumnName;
                    // The primary key column is never sent to the insert.
                    if (callaza_loc_sFieldName != callaza_loc_sPrimaryKey)
                    {
                        // DBNull gives an empty string here, so missing cells are sent as "".
                        string callaza_loc_sFieldValue = callaza_a_drDataRow[callaza_loc_dcDataColumn].ToString();
                        // The column name serves both as the entry's key and as the target field
                        // name.
                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(callaza_loc_sFieldName, callaza_a_sUserTableName, callaza_loc_sFieldName, callaza_loc_sFieldValue);
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception("CALLAZA_ExportToSql :: PrepareAdditiveValuesMajetok :: " + exc.Message);
            }
        }

        /// <summary>
        /// CALLAZA_m_PrepareAdditiveValuesChild
        /// </summary>
        /// <param name="callaza_a_drDataRow"></param>
        /// <param name="callaza_a_sUserTableName"></param> 
        private void CALLAZA_m_PrepareAdditiveValuesChild(DataRow callaza_a_drDataRow, string callaza_a_sUserTableName, string callaza_a_sForeignKey)
        {
            // Same key rule as for the member row: the first primary key column is skipped, and a
            // missing key throws unwrapped.
            string callaza_loc_sPrimaryKey = callaza_a_drDataRow.Table.PrimaryKey[0].ColumnName;
            try
            {
                foreach (DataColumn callaza_loc_dcDataColumn in callaza_a_drDataRow.Table.Columns)
                {
                    string callaza_loc_sFieldName = callaza_loc_dcDataColumn.ColumnName;
                    if (callaza_loc_sFieldName != callaza_loc_sPrimaryKey)
                    {
                        string callaza_loc_sFieldValue = string.Empty;
                        // Only a column with exactly this name gets the link. A child table
                        // without it gets no link value.
                        if (callaza_loc_sFieldName == "U_CALLAZA_EM") //ParentKey
                        {
                            callaza_loc_sFieldValue = callaza_a_sForeignKey;
                        }
                        else
                        {
                            callaza_loc_sFieldValue = callaza_a_drDataRow[callaza_loc_dcDataColumn].ToString();
                        }
                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(callaza_loc_sFieldName, callaza_a_sUserTableName, callaza_loc_sFieldName, callaza_loc_sFieldValue);
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception("CALLAZA_ExportToSql :: PrepareAdditiveValuesChild :: " + exc.Message);
            }
        }

        /// <param name="callaza_EventArgs"></param>
        private void CALLAZA_m_OnInserting(CALLAZA_InsertingEventArgs callaza_EventArgs)
        {
            // The event is null outside an import run, and the check stops the raise from failing
            // then.
            if (callaza_Inserting != null)
            {
                callaza_Inserting(this, callaza_EventArgs);
            }
        }

        /// <param name="sender"></param>
        /// <param name="callaza_EventArgs"></param>
        private void CALLAZA_m_OnInserting(object sender, CALLAZA_InsertingEventArgs callaza_EventArgs)
        {
            // The form is frozen while its fields are updated and unfrozen at the end.
            this.CALLAZA_p_SboForm.Freeze(true);

            // The table name is remembered when it changes. After CALLAZA_m_RestoreTextBoxes, ETAB
            // is empty, so the first event always sets it.
            if (this.CALLAZA_p_Items["CALLAZA_ETAB"].CALLAZA_p_Value != callaza_EventArgs.CALLAZA_p_InsertingCurrentTable)
            {
                callaza_i_sCurrentTable = callaza_EventArgs.CALLAZA_p_InsertingCurrentTable;
            }
            this.CALLAZA_p_Items["CALLAZA_ETAB"].CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingCurrentTable;
            this.CALLAZA_p_Items["CALLAZA_EPR"].CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount.ToString();
            this.CALLAZA_p_Items["CALLAZA_EAR"].CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow.ToString();
            // The summary line is written once, on the last member. With 3 members, the third
            // event appends "CALLAZA_MEM .... 3" to the TOSQL log.
            if (callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount == callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow)
            {
                callaza_i_sCurrentTableRowsCount = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount.ToString();
                CALLAZA_m_SetProcessInfo("CALLAZA_TOSQL", callaza_i_sCurrentTable + " .... " + callaza_i_sCurrentTableRowsCount);
            }

            // EWP shows the total and ECP the current step, which for the import is the member
            // count done so far.
            this.CALLAZA_p_Items["CALLAZA_EWP"].CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue.ToString();
            this.CALLAZA_p_Items["CALLAZA_ECP"].CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue.ToString();

            this.CALLAZA_p_SboForm.Freeze(false);
        }
        #endregion

        #region AktivaciaMajetku
        private void CALLAZA_m_AktivaciaMajetku0()
        {
            try
            {
                // Same thread pattern as the other workers.
                Thread thread = new Thread(CALLAZA_m_AktivaciaMajetku);
                thread.SetApartmentState(ApartmentState.STA);
                callaza_i_bThread = true;
                thread.Start();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private void CALLAZA_m_AktivaciaMajetku()
        {
            // Declared outside the try block so the finally block can dispose of it.
            CALLAZA_DataSupply callaza_loc_dsKartyMajetkuNaAktivaciu = null;

            try
            {
                CALLAZA_m_SwitchButtonsEnable(false);
                // Clears the progress fields and the TOSQL log before the repair procedure writes
                // to it.
                this.CALLAZA_m_RestoreTextBoxes();
                this.CALLAZA_p_Items["CALLAZA_EWSQL"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaMajetku_01");

                //Najskôr treba vykonať opravu DB
                this.CALLAZA_m_OpravaDB();

                // Runs select number 1, which was read in the constructor.
                callaza_loc_dsKartyMajetkuNaAktivaciu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKartyNaAktivaciu);
                // With no rows, nothing is activated and EWP stays empty.
                if (callaza_loc_dsKartyMajetkuNaAktivaciu.CALLAZA_p_Rows.Count > 0)
                {
                    // The total number of cards goes into EWP. ECP counts up as each card is done.
                    this.CALLAZA_p_Items["CALLAZA_EWP"].CALLAZA_p_Value = callaza_loc_dsKartyMajetkuNaAktivaciu.CALLAZA_p_Rows.Count.ToString();

                    int callaza_loc_iRecCounter = 0;
                    foreach (CALLAZA_Row callaza_loc_drKartyMajetkuNaAktivaciu in callaza_loc_dsKartyMajetkuNaAktivaciu.CALLAZA_p_Rows)
                    {
                        ArrayList callaza_loc_alVstupParams = new ArrayList();
                        // The first column of each row is passed as the first procedure parameter,
                        // and the add-on code as the second.
                        callaza_loc_alVstupParams.Add(callaza_loc_drKartyMajetkuNaAktivaciu.CALLAZA_p_Columns[0].CALLAZA_p_Value);
                        callaza_loc_alVstupParams.Add(callaza_i_sAddOnCode);
                        // An error result from the procedure is logged and the loop goes on. An
                        // exception stops the loop for the remaining cards.
                        CALLAZA_m_AktivujMajetok(callaza_loc_alVstupParams);

                        callaza_loc_iRecCounter += 1;
                        this.CALLAZA_p_Items["CALLAZA_ECP"].CALLAZA_p_Value = callaza_loc_iRecCounter.ToString();
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors appear in a message box, not in the TOSQL log.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + "CALLAZA_m_AktivaciaMajetku :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Clears the flag first, so the form can close again even if later cleanup throws.
                this.callaza_i_bThread = false;
                if (callaza_loc_dsKartyMajetkuNaAktivaciu != null)
                {
                    callaza_loc_dsKartyMajetkuNaAktivaciu.Dispose();
                }
                this.CALLAZA_p_Items["CALLAZA_EWSQL"].CALLAZA_p_Value = "";
                this.CALLAZA_m_SwitchButtonsEnable(true);
            }

        }

        public void CALLAZA_m_OpravaDB()
        {       
            try
            {
                ArrayList callaza_loc_alVstupParams = new ArrayList();
                // The repair procedure is called with an empty parameter list.
                CALLAZA_ResultSP callaza_loc_storedProcReusltPokladneTorrinor = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_" + callaza_i_sAddOnCode + "_OpravaDB", callaza_loc_alVstupParams);

                // A failed repair is only logged, so activation still runs afterwards.
                if (callaza_loc_storedProcReusltPokladneTorrinor.CALLAZA_p_IsError)
                {
                    this.CALLAZA_m_SetProcessInfo("CALLAZA_TOSQL", callaza_loc_storedProcReusltPokladneTorrinor.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception exc)
            {
                throw new Exception("AktivaciaMajetku :: " + exc.Message);
            }

        }

        /// <param name="callaza_a_alVstupParams"></param>
        public void CALLAZA_m_AktivujMajetok(ArrayList callaza_a_alVstupParams)
        {
            try
            {
                // Runs once for each card, with the parameters built by the caller.
                CALLAZA_ResultSP callaza_loc_storedProcReusltPokladneTorrinor = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_" + callaza_i_sAddOnCode + "_AktivaciaImportMajetku", callaza_a_alVstupParams);

                // Only the error description goes to the log. A success writes nothing.
                if (callaza_loc_storedProcReusltPokladneTorrinor.CALLAZA_p_IsError)
                {
                    this.CALLAZA_m_SetProcessInfo("CALLAZA_TOSQL", callaza_loc_storedProcReusltPokladneTorrinor.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception exc)
            {
                throw new Exception("AktivujMajetok :: " + exc.Message);
            }

        }

        #endregion

        /// <summary>
        /// Vyprázdnenie textových box-ov
        /// </summary>
        private void CALLAZA_m_RestoreTextBoxes()
        {
            // Clears the six progress and log fields. EWSQL and the Excel log TOEXC are left as
            // they are.
            this.CALLAZA_p_Items["CALLAZA_ETAB"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_EPR"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_EAR"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_EWP"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_ECP"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_TOSQL"].CALLAZA_p_Value = "";
        }

        /// <summary>
        /// Nastavenie informačných správ
        /// </summary>
        /// <param name="callaza_a_sItemName"></param>
        /// <param name="callaza_a_sInfoMessage"></param>
        private void CALLAZA_m_SetProcessInfo(string callaza_a_sItemName, string callaza_a_sInfoMessage)
        {
            // Messages add up as lines ending in CRLF. CALLAZA_m_RestoreTextBoxes clears the TOSQL
            // log.
            this.CALLAZA_p_Items[callaza_a_sItemName].CALLAZA_p_Value = this.CALLAZA_p_Items[callaza_a_sItemName].CALLAZA_p_Value
                                                     + callaza_a_sInfoMessage + "\r\n";
        }

        /// <summary>
        /// CALLAZA_m_SwitchButtonsEnable
        /// </summary>
        /// <param name="callaza_a_bEnable">povolenie</param>
        private void CALLAZA_m_SwitchButtonsEnable(bool callaza_a_bEnable)
        {
            // Only the three action buttons are switched. The browse buttons stay usable while a
            // worker runs.
            this.CALLAZA_p_Items["CALLAZA_BLEXC"].CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
            this.CALLAZA_p_Items["CALLAZA_BIMP"].CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
            this.CALLAZA_p_Items["CALLAZA_BAKT"].CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
        }

        /// <summary>
        /// CALLAZA_m_GetProgressMaxValue
        /// </summary>
        /// <param name="callaza_loc_dtDataTable"></param>
        /// <param name="callaza_a_SqlOperation"></param>
        /// <returns></returns>
        long CALLAZA_m_GetProgressMaxValue(DataTable callaza_loc_dtDataTable, callaza_EnumSqlOperation callaza_a_SqlOperation)
        {
            long callaza_loc_lProgressMaxValue = 0;

            // Insert gives the table's row count, Delete gives 1, and any other value gives 0.
            if (callaza_a_SqlOperation == callaza_EnumSqlOperation.Insert)
            {
                callaza_loc_lProgressMaxValue = callaza_loc_lProgressMaxValue + callaza_loc_dtDataTable.Rows.Count;
            }
            else if (callaza_a_SqlOperation == CALLAZA_FVIMPMJ.callaza_EnumSqlOperation.Delete)
            {
                callaza_loc_lProgressMaxValue = callaza_loc_lProgressMaxValue + 1;
            }

            return callaza_loc_lProgressMaxValue;
        }

        /// <summary>
        /// Výber súboru
        /// </summary>
        private void CALLAZA_m_SetFile()
        {
            try
            {
                // The dialog runs on a single-threaded apartment thread, which Windows file
                // dialogs require.
                Thread thread = new Thread(CALLAZA_m_ThreadSetFile);
                thread.SetApartmentState(ApartmentState.STA);

                // The worker flag is not set here. The dialog thread sets its own flag when it
                // starts.
                thread.Start();
            }
            catch (Exception exc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SetFile :: " + exc.Message);
            }
        }

        /// <summary>
        /// CALLAZA_ThreadSetFile
        /// </summary>
        private void CALLAZA_m_ThreadSetFile()
        {
            try
            {
                string callaza_loc_sFileNamePath = "";

                // Set when the thread starts and cleared in finally, so the form cannot close
                // while the dialog is open.
                callaza_i_bDialog = true;

                // An empty start folder is allowed and opens the dialog without one. A folder that
                // does not exist shows a message instead of the dialog.
                if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(callaza_i_sInputDir) || callaza_i_sInputDir == "")
                {
                    // The dialog title is a localized text followed by "." and the extension, and
                    // the same extension is the filter.
                    callaza_loc_sFileNamePath = this.CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(callaza_i_sInputDir, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                        "FileDialog", "CALLAZA_m_ThreadSetFile_01") + "." + callaza_i_sFilterExtension, callaza_i_sFilterExtension);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", callaza_i_sInputDir), 1, "", "", "");
                }
                
                // An empty result leaves both items unchanged.
                if (callaza_loc_sFileNamePath != "")
                {
                    //Zobrazenie názvu výberu súboru a adresára 
                    this.CALLAZA_p_Items[callaza_i_sItemNameDir].CALLAZA_p_Value = callaza_loc_sFileNamePath.Substring(0, callaza_loc_sFileNamePath.LastIndexOf("\\") + 1);
                    // Splits at the last backslash. "C:\In\a.xlsm" gives the folder "C:\In\",
                    // which keeps the trailing backslash the validation needs, and the file
                    // "a.xlsm".
                    this.CALLAZA_p_Items[callaza_i_sItemNameFile].CALLAZA_p_Value = callaza_loc_sFileNamePath.Substring(callaza_loc_sFileNamePath.LastIndexOf("\\") + 1);
                }
            }
            catch (Exception exc)
            {
                // Errors are shown in a message box, and the finally block still clears the dialog
                // flag.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally { callaza_i_bDialog = false; }
        }

        /// <summary>
        /// Selects how CALLAZA_m_GetProgressMaxValue counts the steps.
        /// </summary>
        private enum callaza_EnumSqlOperation : int
        {
            /// <summary>
            /// The numeric values are fixed, and only the comparisons in
            /// CALLAZA_m_GetProgressMaxValue read them.
            /// </summary>
            Insert = 0,
            Delete = 1,
        }
    }
}
