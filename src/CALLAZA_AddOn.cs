/*
 * Builds and configures one add-on segment on top of the CALLAZA base add-on. The constructor
 * reads XML resources embedded in the assembly and compares their versions with those recorded in
 * the company database. From that it decides whether the segment is all-OK and active, then loads
 * the license module tables and company settings. Only after that does it register events, menus
 * and the SAP form. The results live in private fields and inherited CALLAZA_p_ properties, which
 * forms and other code read through the properties here. Forms and the menu are created on demand
 * by name, and each new object is stored in an inherited property; the constructor's call order
 * matters because each step reads flags or datasets left by the step before it.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.MainAddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Menu;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Derives from the base add-on class of the same name. Properties here are only meaningful
    /// once the constructor has finished, because settings, currencies and test flags are filled
    /// during construction.
    /// </summary>
    public class CALLAZA_AddOn : CALLAZA.Base.AddOn.CALLAZA_AddOn
    {
        #region | M E M B E R |

        /// <summary>
        /// Set by CALLAZA_m_GetDBInfo when the newer version table check for this add-on code
        /// succeeds. When it does not, the older table is tried and callaza_i_bExist2007 records
        /// that result instead.
        /// </summary>
        private bool callaza_i_bExist88MainAddOn = false;
        private bool callaza_i_bExist2007 = false;
        /// <summary>
        /// Read by CALLAZA_m_GetDBInfo: when true, and the segment is not all-OK although the
        /// company test passed, the company test flag is cleared.
        /// </summary>
        private bool callaza_i_bCompanyForceGen = false;
        /// <summary>
        /// Copied from the main add-on in CALLAZA_m_GeneralCompanyInfo, as is
        /// callaza_i_bFunctionality88.
        /// </summary>
        private bool callaza_i_bDirectRate = false;
        private bool callaza_i_bFunctionality88 = false;

        private CALLAZA_Bussiness callaza_i_clsBussiness;

        /// <summary>
        /// Prefixed to every embedded resource name; the trailing dot lets it join directly with
        /// the relative names below. It is also assigned to the base project namespace in the
        /// constructor.
        /// </summary>
        private string callaza_i_sProjectNamespace = "CALLAZA.MAJETOK.";
        
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Relative names of the embedded XML resources for the company, SP, OB, add-on and module
        /// definitions. The SP, OB and module resources are requested as encrypted; the company and
        /// add-on resources are not.
        /// </summary>
        private string callaza_i_sResourceCompany = "Resources.CALLAZA_Company.xml";
        private string callaza_i_sResourceSP = "Resources.CALLAZA_SP.xml";
        private string callaza_i_sResourceOB = "Resources.CALLAZA_OB.xml";
        private string callaza_i_sResourceAddOn = "Resources.CALLAZA_Addon.xml";
        private string callaza_i_sResourceModul = "Resources.CALLAZA_Modul.xml";

        private string callaza_i_sCurrentFormName = string.Empty;
        /// <summary>
        /// Name of the version table that CALLAZA_m_GetDBInfo checked. It is first
        /// CALLAZA_p_TableSEGMXX, and becomes the prefix namespace plus "VER" when that first check
        /// returns false.
        /// </summary>
        private string callaza_i_sAddOnVersionTable = string.Empty;

              
        /// <summary>
        /// Local currency and home country are copied from the main add-on in
        /// CALLAZA_m_GeneralCompanyInfo. System currency and the segment separator are read from
        /// admin info in CALLAZA_m_AddOnSpecific. All of them stay empty until then.
        /// </summary>
        private string callaza_i_sLocalCurrency = "";
        private string callaza_i_sHomeCountry = "";
        private string callaza_i_sSystemCurrency = "";
        private string callaza_i_sAccountSegmentsSeparator = "";

        /// <summary>
        /// Identifier values exposed through CALLAZA_p_IDMajetok and CALLAZA_p_MajetokIDPohyb; this
        /// class only stores what callers assign through those properties.
        /// </summary>
        private string callaza_i_sIDMajetok = "";
        private string callaza_i_sMajetokIDPohyb = "";

        /// <summary>
        /// Parsed from company info in CALLAZA_m_AddOnSpecific.
        /// </summary>
        private bool callaza_i_bEnableAccountSegmentation;

        /// <summary>
        /// This flag and the UaS, CK, label, template, change-recording and 2039 settings below are
        /// loaded from add-on settings only when the company test passed. Otherwise they keep their
        /// defaults, false or empty.
        /// </summary>
        private bool callaza_i_bEnableEvidenciaSM;

        /// <summary>
        /// Form instances held here so they can be reached through CALLAZA_p_FormFVPPMCV and
        /// CALLAZA_p_FormFDPDMCV; this class only stores what is assigned.
        /// </summary>
        private CALLAZA_FVPPMCV callaza_i_clsFVPPMCV;

        private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;
        private bool callaza_i_bPreviazaneUaS;
        private bool callaza_i_bPodporaCK;
        private bool callaza_i_bTlacEtiketuCKautomaticky;

        private string callaza_i_sEtiketaPreTCK = "";
        private string callaza_i_sTypSablonyTCK = "";

        private bool callaza_i_bZaznamenavatZmeny;
        /// <summary>
        /// Number of repeat attempts for stored procedure calls, exposed read-only through
        /// CALLAZA_p_OpakujPar.
        /// </summary>
        private int _iOpakujPar = 3;        //pocet opakovani SP
        /// <summary>
        /// Loaded from the "Riesenie2039" add-on setting together with the other flags in
        /// CALLAZA_m_AddOnSpecific.
        /// </summary>
        private bool callaza_i_bRiesenie2039;

        #endregion
        
        #region | C O N S T R U C T O R |

        /// <summary>
        /// Runs the whole start-up sequence and forwards every path and prefix argument unchanged
        /// to the base constructor. The step comments below explain why the order of the calls is
        /// fixed.
        /// </summary>
        public CALLAZA_AddOn
            (string callaza_a_sMainCode
            , CALLAZA_MainAddOn callaza_a_clsMainAddOn
            , string callaza_a_sAddOnName
            , string callaza_a_sAddOnPrefix
            , string callaza_a_sConnectMode
            , string callaza_a_sApplicationStartUpPath
            , string callaza_a_sFormsDirectory
            , string callaza_a_sMenuDirectory
            , string callaza_a_sCodeListDirectory
            , string callaza_a_sHelpDirectory
            , string callaza_a_sMessagesDirectory
            , string callaza_a_sReportsDirectory
            , string callaza_a_sRptDirectory
            , string callaza_a_sSchemaDirectory
            , string callaza_a_sSqlSourceDirectory
            , string callaza_a_sImagesDirectory
            , string callaza_a_sTemplatesDirectory
            , string callaza_a_sPrefixNamespace2
            , string callaza_a_sAddOnCode
            , int callaza_a_iTablePrefix
            )
            : base(callaza_a_sMainCode
            , callaza_a_clsMainAddOn
            , callaza_a_sAddOnName
            , callaza_a_sAddOnPrefix
            , callaza_a_sConnectMode
            , callaza_a_sApplicationStartUpPath
            , callaza_a_sFormsDirectory
            , callaza_a_sMenuDirectory
            , callaza_a_sCodeListDirectory
            , callaza_a_sHelpDirectory
            , callaza_a_sMessagesDirectory
            , callaza_a_sReportsDirectory
            , callaza_a_sRptDirectory
            , callaza_a_sSchemaDirectory
            , callaza_a_sSqlSourceDirectory
            , callaza_a_sImagesDirectory
            , callaza_a_sTemplatesDirectory
            , callaza_a_sPrefixNamespace2
            , callaza_a_sAddOnCode
            , callaza_a_iTablePrefix)
        {
            // project namespace is mandatory
            base.CALLAZA_p_ProjectNamespace = callaza_i_sProjectNamespace;

            // addon resources are mandatory
            CALLAZA_m_GetAddOnInfo();

            // Security is decided before any encrypted resource is read, because
            // CALLAZA_m_GetResourceDataset decrypts only when CALLAZA_p_Sec is true. Passing false
            // leaves the decision to the application mode.
            CALLAZA_m_SetSecurity(false);

            // Delete user obsolete files
            base.CALLAZA_m_HandleUserForms(true);

            // The business object must exist before CALLAZA_m_GetDBInfo, which queries the version
            // tables through it and decrypts resources with its crypting helper.
            // CALLAZA_m_GetAddOnInfo above can run without it only because it reads its resource
            // unencrypted, so the decryption branch is not reached.
            callaza_i_clsBussiness = new CALLAZA_Bussiness(this);
            // for optimatization purpose
            callaza_i_clsBussiness.CALLAZA_p_GetDataTableAsXML = false;


            // for enhancing performance purpose
            // Recomended for common messages
            CALLAZA_p_Bussiness.CALLAZA_m_ReadStandardMessages();

            //Check for existing Version 88 Addon-Table
            CALLAZA_m_GetDBInfo();
            //licence and demo setting

            base.CALLAZA_p_VerifyLicence = true;
            // Demo mode is decided after the database tests. Because CALLAZA_p_VerifyLicence is
            // set to true just above, CALLAZA_m_UseDemoSetting consults the licence check.
            CALLAZA_m_UseDemoSetting();
            // Runs after CALLAZA_m_GetDBInfo for two reasons. The module free flags compare
            // against CALLAZA_p_CLCEx, and the add-on settings are read only when
            // CALLAZA_p_CompanyTestOK is true; both values are set by that call.
            CALLAZA_m_GeneralCompanyInfo();

            #region | EVENTS |

            // Next sequenece is important beacause of events with skip barriers


            // AddOn events
            base.CALLAZA_p_RegisteredAppEvent = true;

            // Menu events
            base.CALLAZA_p_RegisteredMenuEvent = true;

            // Item events
            base.CALLAZA_p_RegisteredItemEvent = true;

            // Form Data events
            base.CALLAZA_p_RegisteredFormDataEvent = false;

            // Right Click events
            base.CALLAZA_p_RegisteredRightClickEvent = true;

            // SAP Form ToolBar events
            base.CALLAZA_p_RegisteredToolBarEventForSAPFORM = false;

            #endregion


            #region | INITIALIZATION |

            // Do it only when all is OK
            if (callaza_a_clsMainAddOn.CALLAZA_p_AddOnAllOK && base.CALLAZA_p_AddOnActive)
            {
                // Refreshing AddOn menu
                base.CALLAZA_m_RefreshMenu();

                // Creating SAP Form as new type
                base.CALLAZA_m_CreateForm("CALLAZA_SAPFORM", this);
                

                // Registry events:          AE  ME   IE  FDE  RCE
                base.CALLAZA_m_RegistryEvents(base.CALLAZA_p_RegisteredAppEvent
                                          , base.CALLAZA_p_RegisteredMenuEvent
                                          , base.CALLAZA_p_RegisteredItemEvent
                                          , base.CALLAZA_p_RegisteredFormDataEvent
                                          , base.CALLAZA_p_RegisteredRightClickEvent);
            }

            #endregion


            #region | SPECIAL SECTION |

            // adding user menu for branches
            if (callaza_a_clsMainAddOn.CALLAZA_p_AddOnAllOK && base.CALLAZA_p_AddOnActive)
            {
                // The extended branch menu is loaded after the menu refresh above, under the same
                // condition that requires the main add-on all-OK and this segment active.
                CALLAZA_m_ExtMenu();
            }

            #endregion
        }    
        
        #endregion

        #region | P R O P E R T I E S |

        /// <summary>
        /// The business helper created in the constructor; it is null only before that line of the
        /// constructor runs.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsBussiness; }
        }
        /// <summary>
        /// Also set by CALLAZA_m_SetFormFocus before it clicks an item.
        /// </summary>
        public string CALLAZA_p_CurrentFormName
        {
            get { return callaza_i_sCurrentFormName; }
            set { callaza_i_sCurrentFormName = value; }
        }

        /// <summary>
        /// These read-only values are copies filled during construction. They are empty or false
        /// until CALLAZA_m_GeneralCompanyInfo and CALLAZA_m_AddOnSpecific have run.
        /// </summary>
        public string CALLAZA_p_LocalCurrency
        {
            get { return callaza_i_sLocalCurrency; }
        }
        public string CALLAZA_p_HomeCountry
        {
            get { return callaza_i_sHomeCountry; }
        }
        public bool CALLAZA_p_DirectRate
        {
            get { return callaza_i_bDirectRate; }
        }

        public bool CALLAZA_p_Functionality88
        {
            get { return callaza_i_bFunctionality88; }
        }
        public string CALLAZA_p_SystemCurrency
        {
            get { return callaza_i_sSystemCurrency; }
        }
        public bool CALLAZA_p_EnableAccountSegmentation
        {
            get { return callaza_i_bEnableAccountSegmentation; }
        }

        /// <summary>
        /// Assigning any value reloads the separator from the "AccountSegmentsSeparator" admin
        /// setting into the backing field through the by-ref call. The getter returns whatever was
        /// last loaded, which is first filled in CALLAZA_m_AddOnSpecific.
        /// </summary>
        public string CALLAZA_p_AccountSegmentsSeparator
        {
            set
            {
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo
                    ("AccountSegmentsSeparator"
                    , ref callaza_i_sAccountSegmentsSeparator);
            }
            get { return callaza_i_sAccountSegmentsSeparator; }
        }

        /// <summary>
        /// Writable, so other code can change the flag after start-up; its initial value comes from
        /// the "EvidenciaSM" setting.
        /// </summary>
        public bool CALLAZA_p_EnableEvidenciaSM
        {
            get { return callaza_i_bEnableEvidenciaSM; }
            set { callaza_i_bEnableEvidenciaSM = value; }
        }

        /// <summary>
        /// Queried from admin info on every read and never cached. Only the exact string "tYES"
        /// gives true; an empty or any other value gives false.
        /// </summary>
        public bool CALLAZA_p_BlockSystemCurrencyEditing
        {
            get
            {
                string l_sTemp = "";
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("BlockSystemCurrencyEditing", ref l_sTemp);
                if (l_sTemp != "tYES")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Same pattern as the previous property, applied to the currency-placement admin setting:
        /// re-read on each access, and true only for "tYES".
        /// </summary>
        public bool CALLAZA_p_DisplayCurrencyontheRight
        {
            get
            {
                string l_sTemp = "";
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("DisplayCurrencyontheRight", ref l_sTemp);
                if (l_sTemp != "tYES")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Read on every access and parsed with Int32.Parse. An admin value of "2" yields 2, while
        /// an empty or non-numeric value throws a FormatException to the caller.
        /// </summary>
        public int CALLAZA_p_TotalsAccuracy
        {
            get
            {
                string l_sTemp = "";
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref l_sTemp);
                return Int32.Parse(l_sTemp);
            }
        }

        public CALLAZA_FVPPMCV CALLAZA_p_FormFVPPMCV
        {
            get { return callaza_i_clsFVPPMCV; }
            set { callaza_i_clsFVPPMCV = value; }
        }

        public string CALLAZA_p_IDMajetok
        {
            get { return callaza_i_sIDMajetok; }
            set { callaza_i_sIDMajetok = value; }
        }

        public string CALLAZA_p_MajetokIDPohyb
        {
            get { return callaza_i_sMajetokIDPohyb; }
            set { callaza_i_sMajetokIDPohyb = value; }
        }
        
        public CALLAZA_FDPDMCV CALLAZA_p_FormFDPDMCV
        {
            get { return callaza_i_clsFDPDMCV; }
            set { callaza_i_clsFDPDMCV = value; }
        }

        public bool CALLAZA_p_PreviazaneUaS
        {
            get { return callaza_i_bPreviazaneUaS; }
            set { callaza_i_bPreviazaneUaS = value; }
        }

        public bool CALLAZA_p_PodporaCK
        {
            get { return callaza_i_bPodporaCK; }
            set { callaza_i_bPodporaCK = value; }
        }

        public bool CALLAZA_p_TlacEtiketuCKautomaticky
        {
            get { return callaza_i_bTlacEtiketuCKautomaticky; }
            set { callaza_i_bTlacEtiketuCKautomaticky = value; }
        }

        public string CALLAZA_p_EtiketaPreTCK
        {
            get { return callaza_i_sEtiketaPreTCK; }
            set { callaza_i_sEtiketaPreTCK = value; }
        }

        public string CALLAZA_p_TypSablonyTCK
        {
            get { return callaza_i_sTypSablonyTCK; }
            set { callaza_i_sTypSablonyTCK = value; }
        }

        /// <summary>
        /// Each read asks the company service of CALLAZA_p_SboCompany for a PathAdmin object, so
        /// the company connection must already exist when this is used.
        /// </summary>
        public SAPbobsCOM.PathAdmin CALLAZA_p_sboPathAdmin
        {
            get
            {
                CompanyService l_clsCompanyService;
                PathAdmin ret_clsPathAdmin;
                l_clsCompanyService = CALLAZA_p_SboCompany.GetCompanyService();
                ret_clsPathAdmin = l_clsCompanyService.GetPathAdmin();
                return ret_clsPathAdmin;
            }
        }

        public bool CALLAZA_p_ZaznamenavatZmeny
        {
            get { return callaza_i_bZaznamenavatZmeny; }
            set { callaza_i_bZaznamenavatZmeny = value; }
        }
        /// <summary>
        /// Read-only; the repeat count stays at its initial value of 3, since nothing in this class
        /// changes it.
        /// </summary>
        public int CALLAZA_p_OpakujPar
        {
            get { return this._iOpakujPar; }
        }
        public bool CALLAZA_p_Riesenie2039
        {
            get { return callaza_i_bRiesenie2039; }
            set { callaza_i_bRiesenie2039 = value; }
        }
        #endregion
      
        #region | M E T H O D S |

        // for manual menu loading
        protected override CALLAZA_Menu CALLAZA_m_LoaderCallazaMenu(string callaza_a_sMenuName)
        {
            // Stored in CALLAZA_p_Menu so that CALLAZA_m_LanguageChangedSegment and
            // CALLAZA_m_ExtMenu can reload the same menu object later.
            CALLAZA_p_Menu = new CALLAZA_SAPMENU(this, callaza_a_sMenuName);
            return CALLAZA_p_Menu;
        }

        // method changes language and all prompts
        public override void CALLAZA_m_LanguageChangedSegment()
        {
            // The language is switched first, so that the menu reload and the re-read of standard
            // messages both pick up texts in the new language.
            CALLAZA_m_LanguageChanged();

            // reload menu
            if (CALLAZA_p_Menu != null) CALLAZA_p_Menu.CALLAZA_m_LoadCallazaMenu(); //zmena rozhrania Menu na GUI

            // for optimalization
            CALLAZA_p_Bussiness.CALLAZA_m_ReadStandardMessages();
        }

        // works only without AddOn Object registration (MainAddOn mode)
        private void CALLAZA_m_SetSecurity(bool callaza_a_bSecurity)
        {
            // security depends on generation
            // force security setting by CALLAZA_m_SetSecurity(True) in derived AddOn
            CALLAZA_p_ApplicationMode = CALLAZA_p_MainAddOn.CALLAZA_p_ApplicationMode;
            // In DEBUGDF mode the main add-on's log writer is reused and a start line is written.
            // That line is a timestamp, the add-on code, "Start segment" padded to 16 characters
            // and 20 equals signs, separated by tabs.
            if (CALLAZA_p_ApplicationMode == "DEBUGDF")
            {
				// DEBUGDF log issues
				CALLAZA_p_LogDEBUGDF = CALLAZA_p_MainAddOn.CALLAZA_p_LogDEBUGDF;
				CALLAZA_p_LogDEBUGDF.WriteLine(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture)
					+ "\t" + CALLAZA_p_AddOnCode
					+ "\t" + "Start segment".PadRight(16)
					+ "\t" + "".PadRight(20, '='));
				// Flushed right away so the start line reaches the log even if a later start-up
				// step throws.
				CALLAZA_p_LogDEBUGDF.Flush();
            }

            // Security is only switched on here, never off. An explicit true or the RELEASE mode
            // sets CALLAZA_p_Sec, and any other mode leaves its current value.
            if (callaza_a_bSecurity || CALLAZA_p_ApplicationMode == "RELEASE")
                CALLAZA_p_Sec = true;
        }

        /// <summary>
        /// Loads an embedded resource into a DataSet and returns null when the assembly has no
        /// resource of that name, so every caller checks for null. XmlReadMode.Auto uses a schema
        /// if the XML contains one and otherwise infers the tables from the data.
        /// </summary>
        private DataSet CALLAZA_m_GetResourceDataset(string callaza_a_sResourceName, bool callaza_a_bCrypted)
        {
            string callaza_l_sResourceName = string.Empty;
            Assembly l_clsAssembly = Assembly.GetExecutingAssembly();
            Stream l_clsStream = null;

            StringReader l_clsStringReader;
            DataSet ret_clsDataset = null;
            try
            {
                // Manifest resource names are the project namespace plus the relative resource
                // path, e.g. "CALLAZA.MAJETOK.Resources.CALLAZA_SP.xml".
                callaza_l_sResourceName = callaza_i_sProjectNamespace + callaza_a_sResourceName;

                l_clsStream = l_clsAssembly.GetManifestResourceStream(callaza_l_sResourceName);

                if (l_clsStream != null)
                {
                    // Decryption happens only when the caller asks for it and CALLAZA_p_Sec is
                    // true; with security off, a resource requested as encrypted is parsed
                    // directly as XML by the else branch. The decrypted result is a string, so it
                    // is fed to ReadXml through a StringReader.
                    if (callaza_a_bCrypted == true && CALLAZA_p_Sec)
                    {
                        string callaza_l_sTemp = CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", l_clsStream);
                        l_clsStream.Close();
                        l_clsStringReader = new StringReader(callaza_l_sTemp);

                        ret_clsDataset = new DataSet();
                        ret_clsDataset.ReadXml(l_clsStringReader, XmlReadMode.Auto);
                        l_clsStringReader.Close();
                    }
                    else
                    {
                        ret_clsDataset = new DataSet();
                        ret_clsDataset.ReadXml(l_clsStream, XmlReadMode.Auto);
                        l_clsStream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
            return ret_clsDataset;
        }

        /// <summary>
        /// Reads the unencrypted add-on definition and publishes the first row of its "Addon"
        /// table. That row supplies the owner, the old path and name, and the add-on, company, SP
        /// and OB versions that CALLAZA_m_GetDBInfo compares with the database. A missing or empty
        /// "Addon" table makes the indexing throw, while a missing resource leaves those properties
        /// untouched.
        /// </summary>
        private void CALLAZA_m_GetAddOnInfo()
        {
            try
            {
                DataSet callaza_l_AddOnDataset = CALLAZA_m_GetResourceDataset(callaza_i_sResourceAddOn, false);
                if (callaza_l_AddOnDataset != null)
                {
                    // save addon definitions
                    CALLAZA_p_AddOnDataset = callaza_l_AddOnDataset;

                    DataRow callaza_l_rAddOnDefinition = callaza_l_AddOnDataset.Tables["Addon"].Rows[0];
                    CALLAZA_p_AddOnOwner = callaza_l_rAddOnDefinition["owner"].ToString();
                    CALLAZA_p_AddOnOldPath = callaza_l_rAddOnDefinition["oldpath"].ToString();
                    CALLAZA_p_AddOnOldName = callaza_l_rAddOnDefinition["oldname"].ToString();
                    CALLAZA_p_AddOnVersion = callaza_l_rAddOnDefinition["addonversion"].ToString();
                    CALLAZA_p_CompanyFileVersion = callaza_l_rAddOnDefinition["cmpversion"].ToString();
                    CALLAZA_p_CompanySPFileVersion = callaza_l_rAddOnDefinition["spversion"].ToString();
                    CALLAZA_p_CompanyOBFileVersion = callaza_l_rAddOnDefinition["obversion"].ToString();
                    // The test-DB file version is fixed to "S" instead of being read from the
                    // resource, so the test-DB check in CALLAZA_m_GetDBInfo passes on every start.
                    CALLAZA_p_CompanyTDBFileVersion = "S";
                    callaza_l_AddOnDataset.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Compares the versions stored in the database for this add-on code with those carried by
        /// the embedded resources. From that it derives the segment's test flags,
        /// CALLAZA_p_AddOnAllOK and CALLAZA_p_AddOnActive. Every flag is reset first, so the
        /// results never depend on an earlier run.
        /// </summary>
        private void CALLAZA_m_GetDBInfo()
        {
            // initial of next values
            callaza_i_bExist88MainAddOn = false;
            callaza_i_bExist2007 = false;
            CALLAZA_p_AddonVersionChanged = false;
            CALLAZA_p_CompanyTestOK = false;
            CALLAZA_p_CompanySPTestOK = false;
            CALLAZA_p_CompanyOBTestOK = false;
            CALLAZA_p_CompanyCLTestOK = false;
            CALLAZA_p_CompanyCLVersionEx = "";
            CALLAZA_p_CompanyCLVersionReq = "";
            CALLAZA_p_CLCTestOK = false;
            CALLAZA_p_CLCEx = "";
            // The required client core code comes from the main add-on, while the existing one is
            // read from the version table below.
            CALLAZA_p_CLCReq = CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq;
            CALLAZA_p_CompanyTDBTestOK = false;
            CALLAZA_p_AddOnWasAllOK = false;
            CALLAZA_p_AddOnWasActive = false;

            CALLAZA_p_AddOnAllOK = false;
            CALLAZA_p_AddOnActive = false;

            try
            {
                string callaza_l_sAddOnVersionEx = "";
                string callaza_l_sCompanySPVersionEx = "";
                string callaza_l_sCompanyOBVersionEx = "";
                string callaza_l_sCompanyTDBEx = "";

                DataSet callaza_l_clsDataset = null;
                Hashtable callaza_l_htAddOnInfo = new Hashtable();

                callaza_i_sAddOnVersionTable = CALLAZA_p_TableSEGMXX;
                // The newer version table is tried first. Its hashtable supplies the add-on, SP,
                // OB, test-DB, client-library and client-core versions, plus the active marker
                // "akt".
                callaza_i_bExist88MainAddOn =
                    CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable88(callaza_i_sAddOnVersionTable, CALLAZA_p_AddOnCode, false, ref callaza_l_htAddOnInfo, true);

                if (callaza_i_bExist88MainAddOn)
                {
                    // version addon-table => addon exists
                    callaza_l_sAddOnVersionEx = callaza_l_htAddOnInfo["ad"].ToString();
                    callaza_l_sCompanySPVersionEx = callaza_l_htAddOnInfo["sp"].ToString();
                    callaza_l_sCompanyOBVersionEx = callaza_l_htAddOnInfo["ob"].ToString();
                    callaza_l_sCompanyTDBEx = callaza_l_htAddOnInfo["tdb"].ToString();
                    CALLAZA_p_CompanyCLVersionEx = callaza_l_htAddOnInfo["cl"].ToString();
                    CALLAZA_p_CLCEx = callaza_l_htAddOnInfo["clc"].ToString();
                    // Only the exact string "Y" counts as previously active.
                    CALLAZA_p_AddOnWasActive = (callaza_l_htAddOnInfo["akt"].ToString() == "Y");
                }
                else
                {
                    // write of olded addon version info table
                    callaza_i_sAddOnVersionTable = CALLAZA_p_PrefixNamespace + "VER";
                    // The older table is the fallback, and it has no test-DB entry, so
                    // callaza_l_sCompanyTDBEx stays empty on this path. If neither check succeeds,
                    // every existing version stays empty.
                    callaza_i_bExist2007 =
                        CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable2007(callaza_i_sAddOnVersionTable, CALLAZA_p_AddOnCode, ref callaza_l_htAddOnInfo);

                    if (callaza_i_bExist2007)
                    {
                        callaza_l_sAddOnVersionEx = callaza_l_htAddOnInfo["ad"].ToString();
                        callaza_l_sCompanySPVersionEx = callaza_l_htAddOnInfo["sp"].ToString();
                        callaza_l_sCompanyOBVersionEx = callaza_l_htAddOnInfo["ob"].ToString();
                        CALLAZA_p_CompanyCLVersionEx = callaza_l_htAddOnInfo["cl"].ToString();
                        CALLAZA_p_CLCEx = callaza_l_htAddOnInfo["clc"].ToString();
                        CALLAZA_p_AddOnWasActive = (callaza_l_htAddOnInfo["akt"].ToString() == "Y");
                    }
                }
                // An add-on that was never recorded compares "" with the resource version, so it
                // counts as changed. A stored "1.4" against a resource "1.5" also counts as
                // changed.
                CALLAZA_p_AddonVersionChanged = (callaza_l_sAddOnVersionEx != CALLAZA_p_AddOnVersion);

                // test common Company resource file

                callaza_l_clsDataset = this.CALLAZA_m_GetResourceDataset(callaza_i_sResourceCompany, false);
                // When the add-on version is unchanged, the company structures are taken as
                // correct without testing. Otherwise CALLAZA_m_TestCompany checks them against the
                // company dataset. If the resource is missing, the test flag stays false.
                if (callaza_l_clsDataset != null)
                {
                    CALLAZA_p_CompanyDataset = callaza_l_clsDataset;

                    // test of Addon version
                    if (!CALLAZA_p_AddonVersionChanged)
                        CALLAZA_p_CompanyTestOK = true;
                    else
                    {
                        CALLAZA_p_CompanyTestOK = CALLAZA_m_TestCompany(callaza_l_clsDataset);
                    }
                }

                // Test SP version
                CALLAZA_p_CompanySPTestOK =
                      (CALLAZA_p_CompanySPFileVersion == "")
                      || (callaza_l_sCompanySPVersionEx == CALLAZA_p_CompanySPFileVersion);
                // SP file definition for AddOn use
                callaza_l_clsDataset = this.CALLAZA_m_GetResourceDataset(callaza_i_sResourceSP, true);
                // The SP test just above passes when the SP file version is empty, which turns the
                // test off. Otherwise the stored version must match exactly, so a stored "3"
                // against a file "4" fails. The OB test below follows the same rule.
                if (callaza_l_clsDataset != null)
                {
                    CALLAZA_p_SPDataset = callaza_l_clsDataset;
                }


                // Test program objects version
                CALLAZA_p_CompanyOBTestOK =
                      (CALLAZA_p_CompanyOBFileVersion == "")
                      || (callaza_l_sCompanyOBVersionEx == CALLAZA_p_CompanyOBFileVersion);
                // OB definition file for AddOn use
                callaza_l_clsDataset = this.CALLAZA_m_GetResourceDataset(callaza_i_sResourceOB, true);
                // The OB definition, like the SP one above, is stored whether or not its version
                // test passed. A missing resource leaves the previous dataset property untouched.
                if (callaza_l_clsDataset != null)
                {
                    CALLAZA_p_OBDataset = callaza_l_clsDataset;
                }

                // Test AddOn version to client core
                // Get required Client Core version (co do assembly)
                callaza_l_clsDataset = this.CALLAZA_m_GetResourceDataset(callaza_i_sResourceAddOn, false);
                // The add-on resource is read again to find the client-library version required
                // for the client core named by the main add-on. The first "clversion" row whose
                // clspec equals that code wins. With no such table or no matching row, the
                // requirement stays empty.
                if (callaza_l_clsDataset != null)
                {
                    if (callaza_l_clsDataset.Tables.Contains("clversion"))
                    {
                        DataRowCollection callaza_l_rClientVersion = callaza_l_clsDataset.Tables["clversion"].Rows;
                        foreach (DataRow callaza_l_rVersion in callaza_l_rClientVersion)
                        {
                            if (callaza_l_rVersion["clspec"].ToString() == CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq)
                            {
                                CALLAZA_p_CompanyCLVersionReq = callaza_l_rVersion["version"].ToString();
                                break;
                            }
                        }
                    }
                }

                // An empty requirement passes; otherwise the version stored in the database must
                // equal it. The client-core test below passes when nothing is stored yet or when
                // the stored code equals the required one.
                CALLAZA_p_CompanyCLTestOK = (CALLAZA_p_CompanyCLVersionReq == "") || (CALLAZA_p_CompanyCLVersionEx == CALLAZA_p_CompanyCLVersionReq);

                // Client Core request
                CALLAZA_p_CLCTestOK = ((CALLAZA_p_CLCEx == "") || (CALLAZA_p_CLCEx == CALLAZA_p_CLCReq));

                if (callaza_l_clsDataset != null)
                    callaza_l_clsDataset.Dispose();


                // All five tests must pass and the add-on version must be unchanged. So the start
                // right after a version change is never all-OK, even when CALLAZA_m_TestCompany
                // succeeds.
                CALLAZA_p_AddOnAllOK =
                      (CALLAZA_p_CompanyTestOK && CALLAZA_p_CompanySPTestOK && CALLAZA_p_CompanyOBTestOK
                      && CALLAZA_p_CompanyCLTestOK && CALLAZA_p_CLCTestOK && !CALLAZA_p_AddonVersionChanged);



                //Test TDB version

                // testDB definition ver = "S" - always test DB at starting
                // testDB definition ver = "H" - test DB only "first" start (autoinsert demo => =S)

                CALLAZA_p_CompanyTDBTestOK =
                      (CALLAZA_p_CompanyTDBFileVersion == "")
                      || (CALLAZA_p_CompanyTDBFileVersion == "S")
                      || (CALLAZA_p_CompanyTDBFileVersion == "H") && (callaza_l_sCompanyTDBEx == "H");

                // Because && binds tighter than ||, the "H" case needs the stored value "H", while
                // "" and "S" pass outright. CALLAZA_m_GetAddOnInfo fixes the file version to "S",
                // so this test passes and does not change the all-OK result here.
                CALLAZA_p_AddOnAllOK = CALLAZA_p_AddOnAllOK && CALLAZA_p_CompanyTDBTestOK;

                // help force to regenerate - one segment is incomplete
                if (!CALLAZA_p_AddOnAllOK && CALLAZA_p_CompanyTestOK && callaza_i_bCompanyForceGen)
                    CALLAZA_p_CompanyTestOK = false;

                CALLAZA_p_AddOnWasAllOK = CALLAZA_p_AddOnAllOK;

                // A segment is active only if the database marked it active and every test passed.
                // For example, akt "Y" together with a changed add-on version gives inactive, and
                // the constructor then skips the menu, form and event registration.
                CALLAZA_p_AddOnActive = CALLAZA_p_AddOnWasActive && CALLAZA_p_AddOnAllOK;

                // These main add-on flags accumulate across segments. One segment that is not
                // all-OK clears AllSegmentsUpgraded, and one that was active but now fails sets
                // UpgradeNotCompleted. Neither flag is reset here.
                CALLAZA_p_MainAddOn.CALLAZA_p_AllSegmentsUpgraded &= CALLAZA_p_AddOnAllOK;
                CALLAZA_p_MainAddOn.CALLAZA_p_UpgradeNotCompleted |= (CALLAZA_p_AddOnWasActive && !CALLAZA_p_AddOnAllOK);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the license module tables from the encrypted module resource, then copies
        /// company-wide values from the main add-on. Only rows in the current message language are
        /// used, sorted by id. If the resource is missing, CALLAZA_p_Moduls and CALLAZA_p_SubModuls
        /// become empty hashtables.
        /// </summary>
        private void CALLAZA_m_GeneralCompanyInfo()
        {
            // initialisation of license module info
            Hashtable callaza_l_htModulSetting = new Hashtable();
            Hashtable callaza_l_htSubmodulSetting = new Hashtable();

            DataSet callaza_l_clsDataset = this.CALLAZA_m_GetResourceDataset(callaza_i_sResourceModul, true);
            if (callaza_l_clsDataset != null)
            {
                //  modults description - code,free,demo

                if (callaza_l_clsDataset.Tables.Contains("modul"))
                {
                    DataRow[] callaza_l_rModul = callaza_l_clsDataset.Tables["modul"].Select("lng='" + CALLAZA_Lang.CALLAZA_p_MessagesLng + "'", "id");
                    foreach (DataRow callaza_l_rRow in callaza_l_rModul)
                    {
                        // The module's free flag is "Y" when its clfree equals the existing client
                        // core code CALLAZA_p_CLCEx. An empty clfree falls back to the free
                        // column, and any other clfree gives "N". For example, clfree "A" with
                        // CLCEx "B" gives "N".
                        string callaza_l_sFree;
                        if (callaza_l_clsDataset.Tables["modul"].Columns.Contains("clfree"))
                        {
                            if (callaza_l_rRow["clfree"].ToString() == CALLAZA_p_CLCEx) callaza_l_sFree = "Y";
                            else if (callaza_l_rRow["clfree"].ToString() == "") callaza_l_sFree = callaza_l_rRow["free"].ToString();
                            else callaza_l_sFree = "N";
                        }
                        else
                            callaza_l_sFree = callaza_l_rRow["free"].ToString();
                        // Module entries are keyed by code, with the value
                        // "free;demo;description". Hashtable.Add throws ArgumentException on a
                        // repeated key, so a code that appears twice for one language raises an
                        // exception that propagates out of the constructor.
                        callaza_l_htModulSetting.Add(callaza_l_rRow["code"].ToString()
                                                ,callaza_l_sFree + ";" + callaza_l_rRow["demo"].ToString() + ";" + callaza_l_rRow["description"].ToString());

                        // code, subcode, free, demo -- skip all record without submodul
                        if (callaza_l_clsDataset.Tables.Contains("submodul"))
                        {
                            // Submodules of this module in the same language are keyed
                            // "code;subcode". Their value is built from the submodule row's own
                            // free, demo and description columns.
                            DataRow[] callaza_l_rSubmodul = callaza_l_clsDataset.Tables["submodul"].Select("code='" + callaza_l_rRow["code"].ToString()
                                                                                                    + "' AND lng='" + CALLAZA_Lang.CALLAZA_p_MessagesLng + "'", "id");
                            // When the module has no submodules, or the submodul table is absent,
                            // a single entry keyed "code;" is added instead. Its value is
                            // "free;demo;", using the module's computed free flag and no
                            // description, so every module ends up with at least one submodule
                            // entry.
                            if (callaza_l_rSubmodul.Length > 0)
                                foreach (DataRow callaza_l_rSubRow in callaza_l_rSubmodul)
                                {
                                if (callaza_l_clsDataset.Tables["submodul"].Columns.Contains("clfree"))
                                   {
                                    if (callaza_l_rRow["clfree"].ToString() == CALLAZA_p_CLCEx) callaza_l_sFree = "Y";
                                    else if (callaza_l_rRow["clfree"].ToString() == "") callaza_l_sFree = callaza_l_rRow["free"].ToString();
                                    else callaza_l_sFree = "N";
                                   }
                                else
                                    callaza_l_sFree = callaza_l_rRow["free"].ToString();
                                callaza_l_htSubmodulSetting.Add(callaza_l_rSubRow["code"].ToString() + ";" + callaza_l_rSubRow["subcode"].ToString()
                                                          , callaza_l_rSubRow["free"].ToString() + ";" + callaza_l_rSubRow["demo"].ToString() + ";" + callaza_l_rSubRow["description"].ToString());
                                }
                            else
                                callaza_l_htSubmodulSetting.Add(callaza_l_rRow["code"].ToString() + ";" ?? ""
                                    , callaza_l_sFree + ";" + callaza_l_rRow["demo"].ToString() + ";" ?? "");
                        }
                        else
                            callaza_l_htSubmodulSetting.Add(callaza_l_rRow["code"].ToString() + ";" ?? ""
                                , callaza_l_sFree + ";" + callaza_l_rRow["demo"].ToString() + ";" ?? "");

                    }
                }
                // Disposed once both tables are built; the hashtables hold only strings taken from
                // the rows.
                callaza_l_clsDataset.Dispose();
            }
            CALLAZA_p_Moduls = callaza_l_htModulSetting;
            CALLAZA_p_SubModuls = callaza_l_htSubmodulSetting;

            // The rate setting, local currency, home country and 88 functionality flag are copied
            // once here. Later changes in the main add-on are not reflected in these fields.
            callaza_i_bDirectRate = CALLAZA_p_MainAddOn.CALLAZA_p_DirectRate;
            callaza_i_sLocalCurrency = CALLAZA_p_MainAddOn.CALLAZA_p_LocalCurrency;
            callaza_i_sHomeCountry = CALLAZA_p_MainAddOn.CALLAZA_p_HomeCountry;
            callaza_i_bFunctionality88 = CALLAZA_p_MainAddOn.CALLAZA_p_Functionality88;

            // Runs last because it needs the business object and CALLAZA_p_CompanyTestOK, both
            // prepared earlier in the constructor.
            CALLAZA_m_AddOnSpecific();
        }

        // possible inform about demo version
        public override void CALLAZA_m_UseDemoSetting()
        {
            // Demo is off when licence verification is disabled or CALLAZA_m_VerifyLicences
            // returns true. Short-circuit evaluation skips the licence call entirely when
            // verification is disabled. Only a verification that runs and fails turns demo on.
            if (!CALLAZA_p_VerifyLicence || CALLAZA_m_VerifyLicences())
                CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
            else
                CALLAZA_DEMO.CALLAZA_p_UseDemo = true;
        }

        public override void CALLAZA_m_UseDemoSettingT()
        {
            // Makes demo follow the verification switch alone, without checking any licence: true
            // whenever verification is enabled.
            CALLAZA_DEMO.CALLAZA_p_UseDemo = CALLAZA_p_VerifyLicence;
        }

        public override void CALLAZA_m_UseDemoSettingF()
        {
            // Turns demo off regardless of licences or verification.
            CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
        }
        
        public void CALLAZA_m_SetFormFocus(string callaza_a_sFormName, CALLAZA_Item callaza_a_clsItem)
        {
            // The form name is recorded before the click, so it stays set even if the click
            // throws.
            CALLAZA_p_CurrentFormName = callaza_a_sFormName;

            try
            {
                // A regular click on the item moves the focus to it in the SAP form.
                callaza_a_clsItem.CALLAZA_p_SboItem.Click(BoCellClickType.ct_Regular);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// Maps a form name to a new form object, passing this add-on, the name as given (not
        /// upper-cased) and the parent object. Each call constructs a fresh instance and stores it
        /// in CALLAZA_p_Form, replacing the previous reference. A null name throws from ToUpper.
        /// </summary>
        protected override CALLAZA_Form CALLAZA_m_LoaderCallazaForms(string callaza_a_sFormName, object callaza_a_ParentObject)
        {
            try
            {
                // Form names are matched case-insensitively; an unknown name leaves CALLAZA_p_Form
                // unchanged, so the previous form is returned.
                switch (callaza_a_sFormName.ToUpper())
                {
                    case "CALLAZA_SAPFORM":
                        CALLAZA_p_Form = new CALLAZA_SAPFORM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDCS":
                        CALLAZA_p_Form = new CALLAZA_FDCS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZCIS":
                        CALLAZA_p_Form = new CALLAZA_FZCIS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZMVO":
                        CALLAZA_p_Form = new CALLAZA_FZMVO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZMOS":
                        CALLAZA_p_Form = new CALLAZA_FZMOS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZMTU":
                        CALLAZA_p_Form = new CALLAZA_FZMTU(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZMTUE":
                        CALLAZA_p_Form = new CALLAZA_FZMTUE(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDPKM":
                        CALLAZA_p_Form = new CALLAZA_FDPKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPKMD":
                        CALLAZA_p_Form = new CALLAZA_FDPKMD(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDPDM":
                        CALLAZA_p_Form = new CALLAZA_FDPDM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMO":
                        CALLAZA_p_Form = new CALLAZA_FDPDMO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDPDMZ":
                        CALLAZA_p_Form = new CALLAZA_FDPDMZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMP":
                        CALLAZA_p_Form = new CALLAZA_FDPDMP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMT":
                        CALLAZA_p_Form = new CALLAZA_FDPDMT(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMI":
                        CALLAZA_p_Form = new CALLAZA_FDPDMI(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMD":
                        CALLAZA_p_Form = new CALLAZA_FDPDMD(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMN":
                        CALLAZA_p_Form = new CALLAZA_FDPDMN(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMV":
                        CALLAZA_p_Form = new CALLAZA_FDPDMV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZDOK":
                        CALLAZA_p_Form = new CALLAZA_FZDOK(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZDOKP":
                        CALLAZA_p_Form = new CALLAZA_FZDOKP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZPC":
                        CALLAZA_p_Form = new CALLAZA_FZPC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDPC":
                        CALLAZA_p_Form = new CALLAZA_FDPC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPCP":
                        CALLAZA_p_Form = new CALLAZA_FDPCP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPCV":
                        CALLAZA_p_Form = new CALLAZA_FDPCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZCEN":
                        CALLAZA_p_Form = new CALLAZA_FZCEN(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDUM":
                        CALLAZA_p_Form = new CALLAZA_FDUM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDCEN":
                        CALLAZA_p_Form = new CALLAZA_FDCEN(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDTC":
                        CALLAZA_p_Form = new CALLAZA_FDTC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZUO":
                        CALLAZA_p_Form = new CALLAZA_FZUO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDSO":
                        CALLAZA_p_Form = new CALLAZA_FDSO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZSO":
                        CALLAZA_p_Form = new CALLAZA_FZSO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZDO":
                        CALLAZA_p_Form = new CALLAZA_FZDO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDVDM":
                        CALLAZA_p_Form = new CALLAZA_FDVDM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZRO":
                        CALLAZA_p_Form = new CALLAZA_FZRO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDMNUC":
                        CALLAZA_p_Form = new CALLAZA_FDMNUC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPUC":
                        CALLAZA_p_Form = new CALLAZA_FDPUC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPUCV":
                        CALLAZA_p_Form = new CALLAZA_FDPUCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FIND":
                        CALLAZA_p_Form = new CALLAZA_FIND(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDVKM":
                        CALLAZA_p_Form = new CALLAZA_FDVKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZOZ":
                        CALLAZA_p_Form = new CALLAZA_FZOZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDOZ":
                        CALLAZA_p_Form = new CALLAZA_FDOZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDPDMCV":
                        CALLAZA_p_Form = new CALLAZA_FDPDMCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FTEXT":
                        CALLAZA_p_Form = new CALLAZA_FTEXT(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDSZPU":
                        CALLAZA_p_Form = new CALLAZA_FDSZPU(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZNVLA":
                        CALLAZA_p_Form = new CALLAZA_FZNVLA(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FVPM":
                        CALLAZA_p_Form = new CALLAZA_FVPM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDPPM":
                        CALLAZA_p_Form = new CALLAZA_FDPPM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FVPPMCV":
                        CALLAZA_p_Form = new CALLAZA_FVPPMCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZSODIM":
                        CALLAZA_p_Form = new CALLAZA_FZSODIM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
               
                    case "CALLAZA_FVPPMVSK":
                        CALLAZA_p_Form = new CALLAZA_FVPPMVSK(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDMJNAS":
                        CALLAZA_p_Form = new CALLAZA_FDMJNAS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FVINVZ":
                        CALLAZA_p_Form = new CALLAZA_FVINVZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZPP":
                        CALLAZA_p_Form = new CALLAZA_FZPP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FDSTO":
                        CALLAZA_p_Form = new CALLAZA_FDSTO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FVINVIMP":
                        CALLAZA_p_Form = new CALLAZA_FVINVIMP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                        
                    case "CALLAZA_FDINV":
                        CALLAZA_p_Form = new CALLAZA_FDINV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZINV":
                        CALLAZA_p_Form = new CALLAZA_FZINV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;

                    case "CALLAZA_FZUMG":
                        CALLAZA_p_Form = new CALLAZA_FZUMG(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FVTE":
                        CALLAZA_p_Form = new CALLAZA_FVTE(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FZKM":
                        CALLAZA_p_Form = new CALLAZA_FZKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FVTZKM":
                        CALLAZA_p_Form = new CALLAZA_FVTZKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FVIMPMJ":
                        CALLAZA_p_Form = new CALLAZA_FVIMPMJ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FZDKM2015SK":
                        CALLAZA_p_Form = new CALLAZA_FZDKM2015SK(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FD996":
                        CALLAZA_p_Form = new CALLAZA_FD996(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FZPR":
                        CALLAZA_p_Form = new CALLAZA_FZPR(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FDPDMDDO":
                        CALLAZA_p_Form = new CALLAZA_FDPDMDDO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FVSKPDO20":
                        CALLAZA_p_Form = new CALLAZA_FVSKPDO20(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FVPOB":
                        CALLAZA_p_Form = new CALLAZA_FVPOB(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    
                    case "CALLAZA_FZIAZZ":
                        CALLAZA_p_Form = new CALLAZA_FZIAZZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return CALLAZA_p_Form
;
        }


        // for replacement of description by currency
        protected override string CALLAZA_m_AssignSboFormEvent(string callaza_a_sFormSRF)
        {
            // Replaces placeholders in the form definition text: every "€€€" becomes the local
            // currency and every "$$$" the system currency. For example, "Amount (€€€)" with local
            // currency "EUR" becomes "Amount (EUR)". While a currency is still empty, its
            // placeholder is simply removed.
            return callaza_a_sFormSRF.Replace("€€€", callaza_i_sLocalCurrency).Replace("$$$", callaza_i_sSystemCurrency);
        }

        /// <summary>
        /// Reads company-specific settings through the business object in this order: system
        /// currency, account segmentation and its separator, then the add-on's own settings.
        /// </summary>
        private void CALLAZA_m_AddOnSpecific()
        {
            // The system currency filled here is the value CALLAZA_m_AssignSboFormEvent
            // substitutes for "$$$".
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("SystemCurrency", ref callaza_i_sSystemCurrency);


            const string callaza_c_sYes = "Y";

            // EnableAccountSegmentation (if not, code is 'not' to see)
            string callaza_l_sYN = "";
            CALLAZA_p_Bussiness.CALLAZA_m_GetCompanyInfo("EnableAccountSegmentation", ref callaza_l_sYN);
            // bool.Parse accepts only "True" or "False" in any letter case. An empty or any other
            // company value throws a FormatException out of the constructor.
            callaza_i_bEnableAccountSegmentation = bool.Parse(callaza_l_sYN);
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccountSegmentsSeparator", ref callaza_i_sAccountSegmentsSeparator);

            #region Project Individual Declarations
            // The add-on settings are read only when the company structures passed their test;
            // otherwise every flag stays false and both template strings stay empty. A flag
            // becomes true only for the exact value "Y", so "y" or "YES" give false.
            if (CALLAZA_p_CompanyTestOK)
            {
                callaza_i_bEnableEvidenciaSM = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EvidenciaSM") == callaza_c_sYes ? true : false);
                callaza_i_bPreviazaneUaS = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PreviazaneUaS") == callaza_c_sYes ? true : false);
                callaza_i_bPodporaCK = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PodporaCK") == callaza_c_sYes ? true : false);
                callaza_i_bTlacEtiketuCKautomaticky = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TlacEtiketuCKautomaticky") == callaza_c_sYes ? true : false);
                callaza_i_sEtiketaPreTCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EtiketaPreTCK");
                callaza_i_sTypSablonyTCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TypSablonyTCK");
                callaza_i_bZaznamenavatZmeny = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("ZaznamenavatZmeny") == callaza_c_sYes ? true : false);
                callaza_i_bRiesenie2039 = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("Riesenie2039") == callaza_c_sYes ? true : false);
            }

            #endregion
        }
        
       
        
        
        // for manual menu loading
        private void CALLAZA_m_ExtMenu()
        {
            // The extended menu is loaded only when branches are enabled for the company and a
            // menu object exists; otherwise nothing happens.
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
                if(CALLAZA_p_Menu!=null) CALLAZA_p_Menu.CALLAZA_m_LoadCallazaExtendedMenu();
            }
        }

        
        #endregion
    }
}
