/*
 * Shows a Crystal report in a maximized modal window inside the SBO add-on. The constructor reads
 * the report login name, the password (decrypted) and the integrated-security flag from add-on
 * settings. The CALLAZA_m_ShowReport overloads fill in defaults and all end in one method. That
 * method loads the .rpt, applies the company connection to every table of the report and its
 * subreports, binds optional DataSet data, sets parameters from a Hashtable and builds the viewer.
 * CALLAZA_m_CrystalReportViewer then hosts the viewer on a form and blocks until it closes, after
 * which the viewer and document are disposed; failures while showing are reported in the SBO
 * message box.
 */
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using CALLAZA.Base;
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Windows.Forms;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;
using System.Collections;
using CALLAZA.Base.BaseForm;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// CALLAZA_ReportView
    /// </summary>
    public class CALLAZA_ReportView
    {
        /// <summary>
        /// Gives access to the SBO application, the company connection and the report and image
        /// folders; every setting lookup goes through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;
        /// <summary>
        /// Shared by CALLAZA_m_ShowReport, the hosting method and the error handler. It is created
        /// for each report, then disposed and cleared in CALLAZA_m_ShowReport's finally.
        /// </summary>
        private CrystalReportViewer callaza_i_crCrystalReportViewer = null;

        private string callaza_i_sFormName = "CALLAZA_ReportView";
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Report database login read once in the constructor. If it is empty and integrated
        /// security is off, reports that ask for connection info are not shown.
        /// </summary>
        private string callaza_i_sUserRpt = "";
        private string callaza_i_sPassword = "";
        /// <summary>
        /// True only when setting U_CALLAZA_RPTIS is "Y"; then the stored user name and password
        /// are not applied.
        /// </summary>
        private Boolean callaza_i_bIntegratedSecurity = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public CALLAZA_ReportView(CALLAZA_AddOn callaza_a_clsAddOn)
        {
            // Must be assigned first, because CALLAZA_p_Bussiness reads through this field and the
            // setting lookups below depend on it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_sUserRpt = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTN");
            callaza_i_sPassword = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTP");
            // The stored setting is passed through CALLAZA_m_DecryptDataG before it is used as the
            // report password.
            callaza_i_sPassword = CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("G", callaza_i_sPassword);
            callaza_i_bIntegratedSecurity = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTIS") == "Y" ? true : false);
        }

        // ----------------------------------------------

        #region Property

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
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        // ----------------------------------------------

        #region Public Method Show Report Form
        /// <summary>
        /// CALLAZA_m_ShowReport (POUZIVA SA)
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams)
        {
            // Shortest form: no DataSet, connection info requested, whole-DataSet binding, and the
            // report taken from the add-on's report folder.
            CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, null, true);
        }

        // ----------------------------------------------

        /// <summary>
        /// CALLAZA_m_ShowReport (POUZIVA SA)
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams,
                                     System.Data.DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo)
        {
            // Adds the default of binding a supplied DataSet to the whole report rather than table
            // by table.
            CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, callaza_a_dsInputData, callaza_a_bSetConnectionInfo, true);
        }
        // ----------------------------------------------

        /// <summary>
        /// CALLAZA_m_ShowReport
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, 
                                     System.Data.DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo,  bool callaza_a_bSetDataSourceDataSet)
        {
            // Adds an empty folder, which makes the last overload use the add-on's report
            // directory.
            CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, callaza_a_dsInputData, callaza_a_bSetConnectionInfo, callaza_a_bSetDataSourceDataSet, "");
        }


        /// <summary>
        /// CALLAZA_m_ShowReport
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams,
                                     System.Data.DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo, bool callaza_a_bSetDataSourceDataSet, string callaza_a_sFilePath)
        {
            ReportDocument crReportDocument = null;
            try
            {
                // Goes ahead when a report login is set, integrated security is on, or the caller
                // asked not to set connection info. In each of these cases connection info is
                // still built and applied to all tables. Otherwise only a localized message is
                // shown.
                if (callaza_i_sUserRpt != "" || callaza_i_bIntegratedSecurity || !callaza_a_bSetConnectionInfo)
                {
                    ConnectionInfo crConnectionInfo = new ConnectionInfo();
                    this.CALLAZA_m_SetConnectionInfo(ref crConnectionInfo, ref callaza_i_sUserRpt, ref callaza_i_sPassword, ref callaza_i_bIntegratedSecurity);

                    string sRptPath = "";
                    if (!string.IsNullOrEmpty(callaza_a_sFilePath))
                    {
                        // Paths are concatenated, so a given folder must end with a separator;
                        // folder C:\R\ and name Karta give C:\R\Karta followed by the add-on's
                        // report extension.
                        sRptPath = callaza_a_sFilePath + callaza_a_sNameRpt + CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    }
                    else 
                    {
                        sRptPath = CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath + callaza_a_sNameRpt + CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    }

                    crReportDocument = new ReportDocument();
                    crReportDocument.Load(sRptPath);

                    TableLogOnInfos crTableLogOnInfos = new TableLogOnInfos();
                    TableLogOnInfo crTableLogOnInfo = new TableLogOnInfo();
                    CrystalDecisions.CrystalReports.Engine.Tables crTables = crReportDocument.Database.Tables;

                    try
                    {
                        foreach (CrystalDecisions.CrystalReports.Engine.Table crTable in crTables)
                        {
                            // Each table's own log-on info is taken, its connection is replaced by
                            // the company server and database, and the result is applied back, so
                            // the report reads from the current company database.
                            crTableLogOnInfo = crTable.LogOnInfo;
                            crTableLogOnInfo.ConnectionInfo = crConnectionInfo;
                            crTable.ApplyLogOnInfo(crTableLogOnInfo);
                            crTableLogOnInfos.Add(crTableLogOnInfo);

                            // callaza_a_sLocation is only tested for being non-empty; its value is
                            // never used. Tables whose names start with sp_ are pointed at the
                            // company database, so database DB1 and table sp_X give
                            // [DB1].dbo.[sp_X].
                            if (callaza_a_sLocation != "" && crTable.Name.StartsWith("sp_"))
                            {
                                crTable.Location = "[" + crConnectionInfo.DatabaseName + "].dbo.[" + crTable.Name + "]";
                            }
                        }

                        // With binding on, the DataSet becomes the source of the whole report.
                        // With binding off, each DataTable goes only to a main-report table of the
                        // same name, and DataTables with no match are ignored. Subreports receive
                        // no DataSet data here.
                        if (callaza_a_dsInputData != null & callaza_a_bSetDataSourceDataSet)
                        {
                            crReportDocument.SetDataSource(callaza_a_dsInputData);
                        }
                        else
                            if (callaza_a_dsInputData != null)
                            {
                                foreach (System.Data.DataTable callaza_dtTable in callaza_a_dsInputData.Tables)
                                {
                                    foreach (CrystalDecisions.CrystalReports.Engine.Table crTable in crTables)
                                    {
                                        if (crTable.Name == callaza_dtTable.TableName)
                                        {
                                            crTable.SetDataSource(callaza_dtTable);
                                        }
                                    }
                                }
                            }

                        // kdyz report obsahuje subreporty: 
                        foreach (CrystalDecisions.CrystalReports.Engine.Section crSection in crReportDocument.ReportDefinition.Sections)
                        {
                            // Subreports have their own table lists, so they get the same log-on
                            // info and sp_ relocation as the main report.
                            foreach (CrystalDecisions.CrystalReports.Engine.ReportObject crReportObject in crSection.ReportObjects)
                            {
                                if (crReportObject.Kind == ReportObjectKind.SubreportObject)
                                {
                                    SubreportObject crSubReportObject = (SubreportObject)crReportObject;
                                    ReportDocument subRepDoc = crSubReportObject.OpenSubreport(crSubReportObject.SubreportName);

                                    foreach (CrystalDecisions.CrystalReports.Engine.Table crTable in subRepDoc.Database.Tables)
                                    {
                                        crTableLogOnInfo = crTable.LogOnInfo;
                                        crTableLogOnInfo.ConnectionInfo = crConnectionInfo;
                                        crTable.ApplyLogOnInfo(crTableLogOnInfo);
                                        crTableLogOnInfos.Add(crTableLogOnInfo);

                                        if (callaza_a_sLocation != "" && crTable.Name.StartsWith("sp_"))
                                        {
                                            crTable.Location = "[" + crConnectionInfo.DatabaseName + "].dbo.[" + crTable.Name + "]";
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

                    // Created before the parameters are set so ShowRefreshButton can be set below;
                    // the finally disposes it even if later steps throw.
                    callaza_i_crCrystalReportViewer = new CrystalReportViewer();

                    ParameterFields crParameterFields = crReportDocument.ParameterFields;
                    if (callaza_a_htParams != null)
                    {
                        foreach (DictionaryEntry deRow in callaza_a_htParams)
                        {
                            ParameterValues crParameterValues = new ParameterValues();
                            // nazov                    
                            ParameterField crParameterField = crParameterFields[deRow.Key.ToString()];
                            ParameterDiscreteValue crParameterDiscreteValue = new ParameterDiscreteValue();

                            // A Hashtable key is matched to a report parameter by name; a key
                            // whose lookup gives null is skipped.
                            if (crParameterField != null)
                            {
                                ParameterValueKind pvkKind = crParameterField.ParameterValueType;
                                // The value is converted according to the parameter kind's name.
                                // Dates, numbers and currency are parsed from the entry's text by
                                // the business helpers, booleans pass through unchanged, and every
                                // other kind gets the text; for example "15" for a NumberParameter
                                // goes through CALLAZA_m_ParseInt.
                                switch (pvkKind.ToString())
                                {
                                    case "DateParameter":
                                        crParameterDiscreteValue.Value = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(deRow.Value.ToString());
                                        break;
                                    case "NumberParameter":
                                        crParameterDiscreteValue.Value = CALLAZA_p_Bussiness.CALLAZA_m_ParseInt(deRow.Value.ToString());
                                        break;
                                    case "CurrencyParameter":
                                        crParameterDiscreteValue.Value = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(deRow.Value.ToString());
                                        break;
                                    case "BooleanParameter":
                                        crParameterDiscreteValue.Value = deRow.Value;
                                        break;
                                    default:
                                        crParameterDiscreteValue.Value = deRow.Value.ToString();
                                        break;
                                }
                                // Each matched parameter gets exactly one discrete value, which
                                // replaces its current values.
                                crParameterValues.Add(crParameterDiscreteValue);
                                crParameterField.CurrentValues = crParameterValues;
                            }
                        }
                        // With parameters supplied the refresh button is hidden. With none
                        // supplied it is shown only if the report defines parameters; otherwise
                        // the viewer's default is left as it is.
                        callaza_i_crCrystalReportViewer.ShowRefreshButton = false;
                    }
                    else
                        if (crParameterFields.Count > 0)
                        {
                            this.callaza_i_crCrystalReportViewer.ShowRefreshButton = true;
                        }

                    this.callaza_i_crCrystalReportViewer.ActiveViewIndex = 0;
                    this.callaza_i_crCrystalReportViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    this.callaza_i_crCrystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.callaza_i_crCrystalReportViewer.Location = new System.Drawing.Point(0, 0);
                    this.callaza_i_crCrystalReportViewer.Name = "CALLAZA_CrystalReportViewer";
                    this.callaza_i_crCrystalReportViewer.Size = new System.Drawing.Size(545, 379);
                    this.callaza_i_crCrystalReportViewer.TabIndex = 0;
                    // The viewer takes the document as its source, but this method still owns it
                    // and closes it in the finally after the window returns.
                    this.callaza_i_crCrystalReportViewer.ReportSource = crReportDocument;
                    this.callaza_i_crCrystalReportViewer.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;

                    // Blocks until the report window closes; only then does the finally dispose
                    // the viewer and the document.
                    CALLAZA_m_CrystalReportViewer(callaza_a_sNameRpt);

                }
                else
                {
                    // Reached when no report user is set, integrated security is off and
                    // connection info was requested.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ShowReport_01");
                    CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (System.Exception callaza_a_e)
            {
                // Any failure while loading, binding or showing is shown to the user and not
                // rethrown to the caller.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_e.Message);
                return;
            }
            finally
            {
                // Runs after the modal window closes or after an error. Clearing the field leaves
                // the instance ready for the next report.
                if (callaza_i_crCrystalReportViewer != null)
                {
                    callaza_i_crCrystalReportViewer.Dispose();    //odstranuje z pamate objekt reportu
                    callaza_i_crCrystalReportViewer = null;
                }
                if (crReportDocument != null)
                {
                    crReportDocument.Close();
                    crReportDocument.Dispose();
                    crReportDocument = null;
                }
            }
        }

        // ----------------------------------------------

        private void CALLAZA_m_CrystalReportViewer(string callaza_a_sNameRpt)
        {
            try
            {
                // The form holds the viewer as a child control and is shown modally below.
                var bfCrystalReport = new CALLAZA_BaseForm();
                bfCrystalReport.Controls.Add(callaza_i_crCrystalReportViewer);
                // Viewer errors go to CALLAZA_m_CrystalReportViewer_Error, which also closes this
                // form.
                callaza_i_crCrystalReportViewer.Error += new ExceptionEventHandler(this.CALLAZA_m_CrystalReportViewer_Error);

                bfCrystalReport.SuspendLayout();

                bfCrystalReport.Name = callaza_a_sNameRpt;
                bfCrystalReport.Text = callaza_a_sNameRpt;

                if (bfCrystalReport.CanSelect)
                {
                    bfCrystalReport.Select();
                }

                // zobrazime reportovu formu
                bfCrystalReport.ShowInTaskbar = true;
                bfCrystalReport.ControlBox = true;
                bfCrystalReport.MaximizeBox = true;
                bfCrystalReport.MinimizeBox = true;
                bfCrystalReport.Opacity = 1.0;
                bfCrystalReport.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                // Report.ico must exist in the add-on's images folder; if it is missing, the Icon
                // constructor throws before the window is shown.
                System.Drawing.Icon sk4Icon = new System.Drawing.Icon(CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + @"Report.ico");
                bfCrystalReport.Icon = sk4Icon;

                bfCrystalReport.ResumeLayout(false);

                // Blocks until the user or the error handler closes the form.
                bfCrystalReport.ShowDialog();

                bfCrystalReport.Select();
                bfCrystalReport.Close();
                bfCrystalReport.Dispose();
                bfCrystalReport = null;
                GC.Collect();
            }
            catch (Exception e)
            {
                // Any other exception is rethrown to CALLAZA_m_ShowReport, which shows its message
                // in a message box.
                if (!e.Message.StartsWith("Cannot access a disposed object.")) // CrystalReportViewer sa po zatvoreni reportu pokusa o znovuvykreslenie aj ked uz je forma disposed.
                {
                    throw e;
                }
            }
        }
        // ----------------------------------------------
        private void CALLAZA_m_CrystalReportViewer_Error(object source, ExceptionEventArgs e)
        {
            // Marks the viewer error as handled here. The message is shown in the SBO message box,
            // and closing the parent form ends the ShowDialog in CALLAZA_m_CrystalReportViewer.
            e.Handled = true;
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Exception.Message);
            callaza_i_crCrystalReportViewer.ParentForm.Close();
        }

        #endregion

        // ----------------------------------------------

        #region Method Private

        private void CALLAZA_m_SetConnectionInfo(ref ConnectionInfo callaza_a_crConnectionInfo, ref string callaza_a_sRptUser, ref string callaza_a_sPassword, ref bool callaza_a_bIntegratedSecurity)
        {
            try
            {
                // Server and database always come from the current SBO company connection, so
                // reports follow the company the add-on is connected to.
                callaza_a_crConnectionInfo.ServerName = CALLAZA_p_AddOn.CALLAZA_p_SboCompany.Server;
                callaza_a_crConnectionInfo.DatabaseName = CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB;
                // With integrated security no user or password is set; otherwise both are applied
                // and custom connections are allowed.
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
                // Errors are shown but not rethrown, so the caller carries on with whatever
                // connection fields were already set.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
            }
        }
        #endregion

    }

}
