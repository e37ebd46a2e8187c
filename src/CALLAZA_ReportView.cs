   /*
    * Shows a report in a maximized modal window. The constructor reads the report user, a
    * decrypted password and an integrated-security flag from the add-on settings. The shorter
    * overloads of CALLAZA_m_ShowReport fill in defaults and end in the seven-argument overload.
    * That overload loads the report file, points the tables of the report and of its subreports at
    * the company database, binds optional DataSet data, fills parameters from a Hashtable and
    * hands a new viewer to CALLAZA_m_CrystalReportViewer. That method blocks in ShowDialog, and
    * once it returns, the finally block disposes the viewer and the report. Errors raised inside
    * CALLAZA_m_ShowReport end up as message boxes rather than exceptions.
    */
   using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using CALLAZA.Base.BaseForm;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Trieda pre zobrazenie reportu.
	/// </summary>
	public partial class CALLAZA_ReportView
	{
        /// <summary>
        /// Passed as the form name when looking up the localized error text.
        /// </summary>
        private string callaza_i_sFormName;
        /// <summary>
        /// Holds the last localized error text shown in a message box.
        /// </summary>
        private string callaza_i_sErrMsg;
        /// <summary>
        /// Created anew in each CALLAZA_m_ShowReport call, then disposed and reset to null in its
        /// finally block, so it is non-null only during such a call.
        /// </summary>
        private CrystalReportViewer callaza_i_crCrystalReportViewer = null;
        private string callaza_i_sUserRpt;
        private string callaza_i_sPassword;
        /// <summary>
        /// Decides whether CALLAZA_m_SetConnectionInfo uses integrated security instead of the
        /// stored user and password.
        /// </summary>
        private bool callaza_i_bIntegratedSecurity;
 
        /// <summary>
        /// Konstruktor triedy.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">M·pa AddOnu.</param>
        public CALLAZA_ReportView(CALLAZA_AddOn callaza_a_clsAddOn)
        {
            callaza_i_sFormName = "CALLAZA_ReportView";
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sUserRpt = "";
            callaza_i_sPassword = "";
            callaza_i_bIntegratedSecurity = true;

            // Must be set before the settings reads below, because CALLAZA_p_Bussiness goes
            // through this add-on.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            //SAP UserName
            callaza_i_sUserRpt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTN");

            //SAP Password
            callaza_i_sPassword = this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTP");
            // The settings value is passed through CALLAZA_m_DecryptDataG with "G". The result is
            // kept as the plain password for every report shown by this instance, both in the ODBC
            // string and in the table log-on info.
            callaza_i_sPassword = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("G", callaza_i_sPassword);

            //Integrated Security
            callaza_i_bIntegratedSecurity = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTIS") == "Y") ? true : false;
        }

        #region CALLAZA_p_AddOn //Get property
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }
        #endregion

        #region CALLAZA_p_Bussiness //Get property
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Derived from the add-on on every access rather than stored in this class.
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }
        #endregion

        /// <summary>
        /// Metoda pre zobrazenie reportu.
        /// </summary>
        /// <param name="callaza_a_sNameRpt">Názov reportu.</param>
        /// <param name="callaza_a_sLocation">Lokácia reportu.</param>
        /// <param name="callaza_a_htParams">Parametre pripojenia.</param>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams)
        {
            // Defaults: no input data, connection info applied, whole DataSet as data source,
            // reports from CALLAZA_p_RptDirectoryPath.
            this.CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, null, true);
        }

        /// <summary>
        /// Metoda pre zobrazenie reportu.
        /// </summary>
        /// <param name="callaza_a_sNameRpt">Názov reportu.</param>
        /// <param name="callaza_a_sLocation">Lokácia reportu.</param>
        /// <param name="callaza_a_htParams">Parametre pripojenia.</param>
        /// <param name="callaza_a_dsInputData">Vstupné dáta.</param>
        /// <param name="callaza_a_bSetConnectionInfo">Nastaužiť údaje pripojenia na databázu.</param>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo)
        {
            // Passing true keeps the whole DataSet as the report's data source when data is given.
            this.CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, callaza_a_dsInputData, callaza_a_bSetConnectionInfo, true);
        }

        /// <summary>
        /// Metoda pre zobrazenie reportu.
        /// </summary>
        /// <param name="callaza_a_sNameRpt">Názov reportu.</param>
        /// <param name="callaza_a_sLocation">Lokácia reportu.</param>
        /// <param name="callaza_a_htParams">Parametre pripojenia.</param>
        /// <param name="callaza_a_dsInputData">Vstupné dáta.</param>
        /// <param name="callaza_a_bSetConnectionInfo">Nastaužiť údaje pripojenia na databázu.</param>
        /// <param name="callaza_a_bSetDataSourceDataSet">A = Iba ak je reporte prázdna hodnota v DataSource - nastaví sa dataset z reportu, N = na prvostupni v reporte nastaví dataset.</param>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo, bool callaza_a_bSetDataSourceDataSet)
        {
            // The empty path makes the final overload build the report path from
            // CALLAZA_p_RptDirectoryPath.
            this.CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, callaza_a_dsInputData, callaza_a_bSetConnectionInfo, callaza_a_bSetDataSourceDataSet, "");
        }

        /// <summary>
        /// Metoda pre zobrazenie reportu.
        /// </summary>
        /// <param name="callaza_a_sNameRpt">Nßzov reportu.</param>
        /// <param name="callaza_a_sLocation">LokÝcia reportu.</param>
        /// <param name="callaza_a_htParams">Parametre pripojenia.</param>
        /// <param name="callaza_a_dsInputData">Vstupnķ dßta.</param>
        /// <param name="callaza_a_bSetConnectionInfo">Nastau¾i» üdaje pripojenia na databßzu.</param>
        /// <param name="callaza_a_bSetDataSourceDataSet">A = Iba ak je reporte prßzdna hodnota v DataSource - nastavý sa dataset z reportu, N = na prvostupni v reporte nastavý dataset.</param>
        /// <param name="callaza_a_sFilePath">Cesta k reportom.</param>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo, bool callaza_a_bSetDataSourceDataSet, string callaza_a_sFilePath)
        {
            // Declared outside the try so the finally can close it. It stays null when the
            // settings check fails and no report is loaded.
            ReportDocument rdReport = null;
            try
            {

                // Continues when a report user is set, when integrated security is on, or when the
                // caller did not ask for connection info; otherwise the localized
                // CALLAZA_m_ShowReport_01 message is shown. callaza_a_bSetConnectionInfo only
                // affects this check: the connection info is still applied to every table below.
                if (callaza_i_sUserRpt != "" || callaza_i_bIntegratedSecurity || !callaza_a_bSetConnectionInfo)
                {
                    #region premenne
                    ConnectionInfo crConnectionInfo = new ConnectionInfo();
                    // Fills server, company database and credentials from the connected company.
                    // The ref fields are only read, and errors there appear as a message box
                    // without stopping this method.
                    this.CALLAZA_m_SetConnectionInfo(ref crConnectionInfo, ref callaza_i_sUserRpt, ref callaza_i_sPassword, ref callaza_i_bIntegratedSecurity);
                    string sPathToReport = "";
                    if (!string.IsNullOrEmpty(callaza_a_sFilePath))
                    {
                        // Plain concatenation, so callaza_a_sFilePath must end with a separator.
                        // Example: "C:\Rpt\" + "Karta" + ".rpt" when CALLAZA_p_RptExtension is
                        // ".rpt".
                        sPathToReport = callaza_a_sFilePath + callaza_a_sNameRpt + this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    }
                    else
                    {
                        // CALLAZA_p_RptDirectoryPath is concatenated directly, so like
                        // callaza_a_sFilePath it must end with a separator.
                        sPathToReport = this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath + callaza_a_sNameRpt + this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    }
                    rdReport = new ReportDocument();

                    rdReport.Load(sPathToReport);

                    TableLogOnInfos crTableLogOnInfos = new TableLogOnInfos();
                    TableLogOnInfo crTableLogOnInfo;
                    #endregion

                    #region nastavenia connection
                    Tables crTables = rdReport.Database.Tables;
                    string sConn = "";
                    string db = crConnectionInfo.ServerName;
                    string tenantdb = "";
                    // A server value of the form tenant@node is split at the first '@': for
                    // "T1@srv" the tenant is T1 and the node is srv. Without '@', the whole value
                    // is the node and the DATABASENAME part is left out of the connection string.
                    int ix = db.IndexOf('@');
                    if (ix > -1)
                    {
                        tenantdb = db.Substring(0, ix);
                        db = db.Substring(ix + 1);
                    }
                    if (tenantdb != "")
                    {
                        // The driver name has to match the bitness of the process, so a 64-bit
                        // process uses HDBODBC and a 32-bit one uses HDBODBC32.
                        if (System.Environment.Is64BitProcess)
                        {
                            sConn = "DRIVER={HDBODBC};UID=callaza_parameter(UID);PWD=callaza_parameter(PWD);SERVERNODE=callaza_parameter(SERVERNODE);DATABASE=callaza_parameter(DB);DATABASENAME=callaza_parameter(TENANTDB)";
                        }
                        else
                        {
                            sConn = "DRIVER={HDBODBC32};UID=callaza_parameter(UID);PWD=callaza_parameter(PWD);SERVERNODE=callaza_parameter(SERVERNODE);DATABASE=callaza_parameter(DB);DATABASENAME=callaza_parameter(TENANTDB)";
                        }
                    }
                    else
                    {
                        if (System.Environment.Is64BitProcess)
                        {
                            sConn = "DRIVER={HDBODBC};UID=callaza_parameter(UID);PWD=callaza_parameter(PWD);SERVERNODE=callaza_parameter(SERVERNODE);DATABASE=callaza_parameter(DB)";
                        }
                        else
                        {
                            sConn = "DRIVER={HDBODBC32};UID=callaza_parameter(UID);PWD=callaza_parameter(PWD);SERVERNODE=callaza_parameter(SERVERNODE);DATABASE=callaza_parameter(DB)";
                        }
                    }

                    // Plain text substitution of the placeholders. DATABASE receives the company
                    // database name, while the part before '@' goes to DATABASENAME.
                    sConn = sConn.Replace("callaza_parameter(UID)", callaza_i_sUserRpt);
                    sConn = sConn.Replace("callaza_parameter(PWD)", callaza_i_sPassword);
                    sConn = sConn.Replace("callaza_parameter(SERVERNODE)", db);
                    sConn = sConn.Replace("callaza_parameter(TENANTDB)", tenantdb);
                    sConn = sConn.Replace("callaza_parameter(DB)", crConnectionInfo.DatabaseName);
                    #endregion

                    #region nastavenia
                    try
                    {
                        foreach (CrystalDecisions.CrystalReports.Engine.Table table in (SCRCollection)crTables)
                        {
                            crTableLogOnInfo = table.LogOnInfo;
                            // Tables that carry a "Connection String" log-on property get the
                            // built ODBC string plus database, server, user and password. All
                            // other tables get the shared ConnectionInfo instead. Both branches
                            // apply the result to the table.
                            if (crTableLogOnInfo.ConnectionInfo.LogonProperties.ContainsKey("Connection String"))
                            {
                                crTableLogOnInfo.ConnectionInfo.LogonProperties.LookupNameValuePair("Connection String").Value = sConn;
                                crTableLogOnInfo.ConnectionInfo.DatabaseName = crConnectionInfo.DatabaseName;
                                crTableLogOnInfo.ConnectionInfo.ServerName = crConnectionInfo.ServerName;
                                crTableLogOnInfo.ConnectionInfo.UserID = callaza_i_sUserRpt;
                                crTableLogOnInfo.ConnectionInfo.Password = callaza_i_sPassword;
                                table.ApplyLogOnInfo(crTableLogOnInfo);
                                crTableLogOnInfos.Add(crTableLogOnInfo);
                            }
                            else
                            {
                                crTableLogOnInfo.ConnectionInfo = crConnectionInfo;
                                table.ApplyLogOnInfo(crTableLogOnInfo);
                                crTableLogOnInfos.Add(crTableLogOnInfo);
                            }

                            // The content of callaza_a_sLocation is only tested for emptiness.
                            // When it is non-empty, tables whose names start with sp_ are pointed
                            // at the company database, for example "DB"."sp_X".
                            if (callaza_a_sLocation != "")
                            {
                                //ak je to proc tak upravi location v reporte
                                if (table.Name.StartsWith("sp_"))
                                {
                                    table.Location = "\"" + crConnectionInfo.DatabaseName + "\".\"" + table.Name + "\"";
                                }
                            }
                        }

                        // With data and the flag set, the whole DataSet becomes the report's
                        // source. With data and the flag clear, each DataTable is bound to the
                        // main-report table of the same name, and report tables without a match
                        // keep their database connection. With no data, neither branch runs.
                        if (callaza_a_dsInputData != null & callaza_a_bSetDataSourceDataSet)
                        {
                            //nastavi dataset do datasource
                            rdReport.SetDataSource(callaza_a_dsInputData);
                        }
                        else if (callaza_a_dsInputData != null && !callaza_a_bSetDataSourceDataSet)
                        {
                            //nastavi prvy vstup v reporte dataset
                            foreach (DataTable callaza_loc_dtControlTable in callaza_a_dsInputData.Tables)
                            {
                                foreach (CrystalDecisions.CrystalReports.Engine.Table table in (SCRCollection)crTables)
                                {
                                    if (table.Name == callaza_loc_dtControlTable.TableName)
                                    {
                                        table.SetDataSource(callaza_loc_dtControlTable);
                                    }
                                }
                            }
                        }

                        //ak je to standard tak prepoji sub reporty
                        foreach (Section crSection in rdReport.ReportDefinition.Sections)
                        {
                            foreach (ReportObject crReportObject in crSection.ReportObjects)
                            {
                                // Each subreport's tables get the same two-branch log-on treatment
                                // as the main tables. The sp_ location change and the DataSet
                                // binding are not repeated for them.
                                if (crReportObject.Kind == ReportObjectKind.SubreportObject)
                                {
                                    SubreportObject crSubreportObject = (SubreportObject)crReportObject;
                                    ReportDocument crSubreportDocument = crSubreportObject.OpenSubreport(crSubreportObject.SubreportName);
                                    foreach (CrystalDecisions.CrystalReports.Engine.Table crTableS in (SCRCollection)crSubreportDocument.Database.Tables)
                                    {
                                        crTableLogOnInfo = crTableS.LogOnInfo;
                                        if (crTableLogOnInfo.ConnectionInfo.LogonProperties.ContainsKey("Connection String"))
                                        {
                                            crTableLogOnInfo.ConnectionInfo.LogonProperties.LookupNameValuePair("Connection String").Value = sConn;
                                            crTableLogOnInfo.ConnectionInfo.DatabaseName = crConnectionInfo.DatabaseName;
                                            crTableLogOnInfo.ConnectionInfo.ServerName = crConnectionInfo.ServerName;
                                            crTableLogOnInfo.ConnectionInfo.UserID = callaza_i_sUserRpt;
                                            crTableLogOnInfo.ConnectionInfo.Password = callaza_i_sPassword;
                                            crTableS.ApplyLogOnInfo(crTableLogOnInfo);
                                            crTableLogOnInfos.Add(crTableLogOnInfo);
                                        }
                                        else
                                        {
                                            crTableLogOnInfo.ConnectionInfo = crConnectionInfo;
                                            crTableS.ApplyLogOnInfo(crTableLogOnInfo);
                                            crTableLogOnInfos.Add(crTableLogOnInfo);
                                        }

                                    }
                                }
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    #endregion

                    #region vyplnenie parametrov
                    // A fresh viewer for this call; whether its refresh button shows depends on
                    // the parameter branch below.
                    callaza_i_crCrystalReportViewer = new CrystalReportViewer();
                    ParameterFields crParameterFieldDefinitions;
                    crParameterFieldDefinitions = rdReport.ParameterFields;
                    // Each Hashtable key names a report parameter. The value is converted by the
                    // parameter's value type: dates, numbers and currency are parsed from the
                    // value's text, booleans are passed unchanged and any other type is passed as
                    // text.
                    if (callaza_a_htParams != null)
                    {
                        foreach (DictionaryEntry de in callaza_a_htParams)
                        {
                            ParameterValues crParameterValues = new ParameterValues();
                            ParameterField crParameterField = crParameterFieldDefinitions[de.Key.ToString()];
                            ParameterDiscreteValue crParameterDiscreteValue = new ParameterDiscreteValue();

                            // Keys for which the lookup returns null are skipped without an error.
                            if (crParameterField != null)
                            {
                                // Example: a NumberParameter key with the value "12" goes through
                                // CALLAZA_m_ParseInt, and the result becomes the single discrete
                                // value that replaces the field's current values.
                                switch (crParameterField.ParameterValueType.ToString())
                                {
                                    case "DateParameter":
                                        crParameterDiscreteValue.Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(de.Value.ToString());
                                        break;
                                    case "NumberParameter":
                                        crParameterDiscreteValue.Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseInt(de.Value.ToString());
                                        break;
                                    case "CurrencyParameter":
                                        crParameterDiscreteValue.Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(de.Value.ToString());
                                        break;
                                    case "BooleanParameter":
                                        crParameterDiscreteValue.Value = de.Value;
                                        break;
                                    default:
                                        crParameterDiscreteValue.Value = de.Value.ToString();
                                        break;
                                }

                                crParameterValues.Add(crParameterDiscreteValue);
                                crParameterField.CurrentValues = crParameterValues;
                            }
                        }
                        // Supplied parameters hide the refresh button. When none are supplied but
                        // the report has parameters, the button is shown; with no parameters at
                        // all it keeps its default.
                        callaza_i_crCrystalReportViewer.ShowRefreshButton = false;
                    }
                    else
                    {
                        if (crParameterFieldDefinitions.Count > 0)
                        {
                            callaza_i_crCrystalReportViewer.ShowRefreshButton = true;
                        }
                    }
                    #endregion

                    #region viewer
                    callaza_i_crCrystalReportViewer.ActiveViewIndex = 0;
                    callaza_i_crCrystalReportViewer.BorderStyle = BorderStyle.FixedSingle;
                    callaza_i_crCrystalReportViewer.Dock = DockStyle.Fill;
                    callaza_i_crCrystalReportViewer.Location = new Point(0, 0);
                    callaza_i_crCrystalReportViewer.Name = "CALLAZA_CrystalReportViewer";
                    callaza_i_crCrystalReportViewer.Size = new Size(545, 379);
                    callaza_i_crCrystalReportViewer.TabIndex = 0;
                    // The viewer reads from rdReport while the dialog is open. The finally block
                    // closes the report only after CALLAZA_m_CrystalReportViewer has returned.
                    callaza_i_crCrystalReportViewer.ReportSource = rdReport;
                    callaza_i_crCrystalReportViewer.ToolPanelView = ToolPanelViewType.None;
                    #endregion

                    this.CALLAZA_m_CrystalReportViewer(callaza_a_sNameRpt);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ShowReport_01");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }

                return;
            }
            catch (Exception exc)
            {
                // Any failure, such as a report file that cannot be loaded, is shown in a message
                // box and not rethrown.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(exc.Message);
                return;
            }
            finally
            {
                // Runs after the modal dialog has closed or after an error. The viewer is reset to
                // null so the next call starts from a new one.
                if (callaza_i_crCrystalReportViewer != null)
                {
                    callaza_i_crCrystalReportViewer.Dispose();
                    callaza_i_crCrystalReportViewer = null;
                }
                if (rdReport != null)
                {
                    rdReport.Close();
                    rdReport.Dispose();
                }
            }
        }

        private void CALLAZA_m_CrystalReportViewer(string callaza_a_sNameRpt)
        {
            try
            {
                // Builds a maximized modal form around the viewer held in the field. ShowDialog
                // blocks until the user or the Error handler closes it. The form is then disposed
                // here, while the caller disposes the viewer and the report.
                CALLAZA_BaseForm fDisplayReport = new CALLAZA_BaseForm();
                fDisplayReport.Controls.Add(callaza_i_crCrystalReportViewer);
                // Hooked before the dialog opens so viewer errors raised while the report is on
                // screen go to CALLAZA_m_CrystalReportViewer_Error.
                callaza_i_crCrystalReportViewer.Error += new CrystalDecisions.Windows.Forms.ExceptionEventHandler(this.CALLAZA_m_CrystalReportViewer_Error);
                fDisplayReport.SuspendLayout();
                fDisplayReport.Name = callaza_a_sNameRpt;
                fDisplayReport.Text = callaza_a_sNameRpt;
                if (fDisplayReport.CanSelect)
                {
                    fDisplayReport.Select();
                }
                fDisplayReport.ShowInTaskbar = true;
                fDisplayReport.ControlBox = true;
                fDisplayReport.MaximizeBox = true;
                fDisplayReport.MinimizeBox = true;
                fDisplayReport.Opacity = 1;
                fDisplayReport.WindowState = System.Windows.Forms.FormWindowState.Maximized;

                // Report.ico must exist in the images directory. Otherwise the Icon constructor
                // throws, and the error is reported by CALLAZA_m_ShowReport's catch.
                System.Drawing.Icon ico = new System.Drawing.Icon(this.CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "Report.ico");
                fDisplayReport.Icon = ico;

                fDisplayReport.ResumeLayout(false);
                // Blocks until the form is closed; the Select and Close after it act on the form
                // that has already closed, before Dispose releases it.
                fDisplayReport.ShowDialog();
                fDisplayReport.Select();
                fDisplayReport.Close();
                fDisplayReport.Dispose();
                fDisplayReport = null;
                GC.Collect();

          
            }
            catch (Exception exc)
            {
                // Only exceptions whose message starts with the disposed-object text are
                // swallowed. Any other exception is rethrown to CALLAZA_m_ShowReport, which shows
                // it in a message box.
                if (!(exc.Message.StartsWith("Cannot access a disposed object.")))
                {
                    throw exc;
                }
            }
        }

        /// <summary>
        /// Marks the viewer error as handled, shows its message and closes the viewer's form, which
        /// ends ShowDialog in CALLAZA_m_CrystalReportViewer.
        /// </summary>
        private void CALLAZA_m_CrystalReportViewer_Error(object source, CrystalDecisions.Windows.Forms.ExceptionEventArgs e)
        {
            e.Handled = true;
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Exception.Message);
            callaza_i_crCrystalReportViewer.ParentForm.Close();
        }

        /// <summary>
        /// The ref arguments are only read. Errors are shown but not propagated, so
        /// CALLAZA_m_ShowReport continues with whatever fields were already set.
        /// </summary>
        private void CALLAZA_m_SetConnectionInfo(ref ConnectionInfo callaza_a_crConnectionInfo, ref string callaza_a_sRptUser, ref string callaza_a_sPassword, ref bool callaza_a_bIntegratedSecurity)
        {
            try
            {
                // May include a tenant prefix. CALLAZA_m_ShowReport splits it for the ODBC string
                // but passes this full value as each table's ServerName.
                callaza_a_crConnectionInfo.ServerName = this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.Server;
                callaza_a_crConnectionInfo.DatabaseName = this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB;

                // With integrated security, no user or password is set on this object. Tables with
                // a "Connection String" property still receive the report user and password
                // directly from CALLAZA_m_ShowReport.
                if (callaza_a_bIntegratedSecurity)
                {
                    callaza_a_crConnectionInfo.IntegratedSecurity = true;
                }
                else
                {
                    callaza_a_crConnectionInfo.UserID = callaza_a_sRptUser;
                    callaza_a_crConnectionInfo.Password = callaza_a_sPassword;
                    callaza_a_crConnectionInfo.AllowCustomConnection = true;
                }
            }
            catch (Exception e)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
            }
        }
	}
}
