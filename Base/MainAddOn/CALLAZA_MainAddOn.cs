/*
 * Connects the add-on to the running client through the UI API and to the company database through
 * the DI API. It then loads company-wide settings that other code reads through the properties.
 * All the work happens in the constructor, in order: UI connection, DI connection, optional log
 * file, then the OADM query. CALLAZA_p_AddOnAllOK becomes true only if every step is reached. If
 * the DI connection fails, the user sees a message box and the currency and separator properties
 * keep their initial defaults.
 */
using System;
using System.IO;
using SAPbobsCOM;
using SAPbouiCOM;

namespace CALLAZA.Base.MainAddOn
{
    /// <summary>
    /// Hlavny objekt add-onu: pripojenie ku klientovi (UI API) a k firme (DI API), udaje o firme
    /// a spolocne priznaky vsetkych segmentov (CALLAZA_AddOn).
    /// </summary>
    public class CALLAZA_MainAddOn
    {
        #region | M E M B E R |

        private SAPbouiCOM.Application callaza_i_sboApplication = null;
        private SAPbobsCOM.Company callaza_i_sboCompany = null;

        /// <summary>
        /// Becomes true only as the constructor's last step.
        /// </summary>
        private bool callaza_i_bAddOnAllOK = false;
        private string callaza_i_sAddOnName = "MAJETOK";
        // DEBUG = bez zabezpecenia (RELEASE zapina zabezpecenie, DEBUGDF zapisuje log)
        private string callaza_i_sApplicationMode = "DEBUG";
        private string callaza_i_sCLCReq = "SK";
        /// <summary>
        /// Opened only in DEBUGDF mode and null otherwise, so users of CALLAZA_p_LogDEBUGDF must
        /// check for null.
        /// </summary>
        private TextWriter callaza_i_twLogDEBUGDF = null;
        /// <summary>
        /// Starts true and changes only when outside code sets CALLAZA_p_AllSegmentsUpgraded. The
        /// flag below works the same way.
        /// </summary>
        private bool callaza_i_bAllSegmentsUpgraded = true;
        private bool callaza_i_bUpgradeNotCompleted = false;

        /// <summary>
        /// These company fields keep their initial values when the DI connection fails or OADM
        /// returns no row.
        /// </summary>
        private string callaza_i_sLocalCurrency = "";
        private string callaza_i_sSystemCurrency = "";
        private string callaza_i_sHomeCountry = "";
        private bool callaza_i_bDirectRate = true;
        private bool callaza_i_bFunctionality88 = true;
        private string callaza_i_sDecimalSeparator = ".";
        private string callaza_i_sThousandSeparator = ",";
        private string callaza_i_sStartUpPath = "";

        #endregion

        #region | C O N S T R U C T O R |

        /// <param name="callaza_a_sConnectionString">pripojovaci retazec, ktory klient SAP odovzdava add-onu</param>
        public CALLAZA_MainAddOn(string callaza_a_sConnectionString)
        {
            // Base directory of the running application, used for the log file and the images
            // path.
            callaza_i_sStartUpPath = AppDomain.CurrentDomain.BaseDirectory;

            // UI API
            SboGuiApi callaza_loc_sboGuiApi = new SboGuiApi();
            // The connection string comes from the client that started the add-on. Nothing here
            // catches an exception from this call or the next one, so such an exception leaves the
            // constructor.
            callaza_loc_sboGuiApi.Connect(callaza_a_sConnectionString);
            callaza_i_sboApplication = callaza_loc_sboGuiApi.GetApplication(-1);

            // DI API
            callaza_i_sboCompany = new SAPbobsCOM.Company();
            // Connect returns 0 on success, and any other value takes the error branch.
            if (callaza_i_sboCompany.Connect() != 0)
            {
                int callaza_loc_iErr;
                string callaza_loc_sErr;
                callaza_i_sboCompany.GetLastError(out callaza_loc_iErr, out callaza_loc_sErr);
                callaza_i_sboApplication.MessageBox(callaza_i_sAddOnName + ": " + callaza_loc_iErr + " " + callaza_loc_sErr, 1, "Ok", "", "");
                // Returning here leaves CALLAZA_p_AddOnAllOK false and skips both the log file and
                // the company info. Callers must check that flag before using the company.
                return;
            }

            if (callaza_i_sApplicationMode == "DEBUGDF")
            {
                // The true argument opens the file in append mode, so the log grows across runs.
                // The file is named after the add-on plus "_DEBUGDF.log" and sits in the start-up
                // directory.
                callaza_i_twLogDEBUGDF = new StreamWriter(Path.Combine(callaza_i_sStartUpPath, callaza_i_sAddOnName + "_DEBUGDF.log"), true);
            }

            CALLAZA_m_ReadCompanyInfo();
            callaza_i_bAddOnAllOK = true;
        }

        #endregion

        #region | P R O P E R T I E S |

        public SAPbouiCOM.Application CALLAZA_p_SboApplication { get { return callaza_i_sboApplication; } }
        public SAPbobsCOM.Company CALLAZA_p_SboCompany { get { return callaza_i_sboCompany; } }

        /// <summary>true, ked sa podarilo pripojenie ku klientovi aj k firme</summary>
        public bool CALLAZA_p_AddOnAllOK { get { return callaza_i_bAddOnAllOK; } }
        public string CALLAZA_p_AddOnName { get { return callaza_i_sAddOnName; } }
        public string CALLAZA_p_ApplicationMode { get { return callaza_i_sApplicationMode; } }
        public string CALLAZA_p_CLCReq { get { return callaza_i_sCLCReq; } }
        public TextWriter CALLAZA_p_LogDEBUGDF { get { return callaza_i_twLogDEBUGDF; } }

        public bool CALLAZA_p_AllSegmentsUpgraded
        {
            get { return callaza_i_bAllSegmentsUpgraded; }
            set { callaza_i_bAllSegmentsUpgraded = value; }
        }

        public bool CALLAZA_p_UpgradeNotCompleted
        {
            get { return callaza_i_bUpgradeNotCompleted; }
            set { callaza_i_bUpgradeNotCompleted = value; }
        }

        public string CALLAZA_p_LocalCurrency { get { return callaza_i_sLocalCurrency; } }
        public string CALLAZA_p_SystemCurrency { get { return callaza_i_sSystemCurrency; } }
        public string CALLAZA_p_HomeCountry { get { return callaza_i_sHomeCountry; } }
        public bool CALLAZA_p_DirectRate { get { return callaza_i_bDirectRate; } }
        public bool CALLAZA_p_Functionality88 { get { return callaza_i_bFunctionality88; } }
        public string CALLAZA_p_DecimalSeparator { get { return callaza_i_sDecimalSeparator; } }
        public string CALLAZA_p_ThousandSeparator { get { return callaza_i_sThousandSeparator; } }
        public string CALLAZA_p_StartUpPath { get { return callaza_i_sStartUpPath; } }

        /// <summary>adresar obrazkov menu (konci oddelovacom)</summary>
        public string CALLAZA_p_ImagesDirectoryPath
        {
            // For a start-up path X this yields X, then AddOn, then Images, followed by a trailing
            // separator, so image file names can be appended by simple concatenation.
            get { return Path.Combine(Path.Combine(callaza_i_sStartUpPath, "AddOn"), "Images") + Path.DirectorySeparatorChar; }
        }

        #endregion

        #region | M E T H O D S |

        /// <summary>
        /// Udaje o firme z OADM: lokalna a systemova mena, krajina, priamy kurz, oddelovace cisel.
        /// </summary>
        private void CALLAZA_m_ReadCompanyInfo()
        {
            Recordset callaza_loc_rs = (Recordset)callaza_i_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
            // Only the first row of OADM is used.
            callaza_loc_rs.DoQuery("SELECT \"MainCurncy\", \"SysCurrncy\", \"Country\", \"DirectRate\", \"DecSep\", \"ThousSep\" FROM \"OADM\"");
            if (callaza_loc_rs.RecordCount > 0)
            {
                callaza_i_sLocalCurrency = Convert.ToString(callaza_loc_rs.Fields.Item("MainCurncy").Value);
                callaza_i_sSystemCurrency = Convert.ToString(callaza_loc_rs.Fields.Item("SysCurrncy").Value);
                callaza_i_sHomeCountry = Convert.ToString(callaza_loc_rs.Fields.Item("Country").Value);
                // Anything other than exactly "N", including empty text, counts as a direct rate.
                callaza_i_bDirectRate = Convert.ToString(callaza_loc_rs.Fields.Item("DirectRate").Value) != "N";
                string callaza_loc_sDec = Convert.ToString(callaza_loc_rs.Fields.Item("DecSep").Value);
                string callaza_loc_sThous = Convert.ToString(callaza_loc_rs.Fields.Item("ThousSep").Value);
                // An empty decimal separator keeps the "." default. The thousand separator is
                // copied even when empty, so it can end up as "".
                if (callaza_loc_sDec != "") callaza_i_sDecimalSeparator = callaza_loc_sDec;
                callaza_i_sThousandSeparator = callaza_loc_sThous;
            }
        }

        #endregion
    }
}
