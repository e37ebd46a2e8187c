/*
 * Starts one add-on segment and holds the state its forms share. The constructor runs a fixed
 * sequence. It reads the embedded add-on XML for the expected versions and sets the security mode.
 * It creates the business object and compares the versions stored in a database version table with
 * the embedded ones to decide whether the segment is OK and active. It then sets demo mode from
 * the licence check and loads the module tables and company settings. Menus, the main form and
 * event registration happen only when every check passed. Later, the form loader maps form names
 * to form classes, and form XML has currency placeholders replaced before use.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Collections;

using SAPbobsCOM;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Forms are built with this object as their owner, so its public properties are the settings
    /// and shared values they read and write after startup.
    /// </summary>
    public class CALLAZA_AddOn : CALLAZA.Base.AddOn.CALLAZA_AddOn
    {
        #region CALLAZA Atributes Definition Section
        /// <summary>
        /// Stays null until the constructor creates it. Any path that decrypts resources (crypted
        /// flag with CALLAZA_p_Sec true) goes through it, so such reads must not happen before that
        /// point.
        /// </summary>
        private CALLAZA.MAJETOK.CALLAZA_Bussiness callaza_i_clsBussiness;
        /// <summary>
        /// Also prefixes every embedded resource name in CALLAZA_m_GetResourceDataset, so
        /// "Resources.CALLAZA_Addon.xml" is looked up as
        /// "CALLAZA.MAJETOK.Resources.CALLAZA_Addon.xml". If it no longer matches the assembly's
        /// resource names, each lookup yields a null dataset.
        /// </summary>
        protected string callaza_i_sProjectNamespace = "CALLAZA.MAJETOK.";
        #endregion

        #region General Atributes Definition Section
        protected string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Read unencrypted in CALLAZA_m_GetDBInfo, stored as the company dataset, and passed to
        /// CALLAZA_m_TestCompany only when the add-on version changed.
        /// </summary>
        protected string callaza_i_sResourceCompany = "Resources.CALLAZA_Company.xml";
        /// <summary>
        /// Read with the crypted flag in CALLAZA_m_GetDBInfo and kept as the SP dataset when
        /// present.
        /// </summary>
        protected string callaza_i_sResourceSP = "Resources.CALLAZA_SP_H.xml";
        /// <summary>
        /// Read with the crypted flag in CALLAZA_m_GetDBInfo and kept as the OB dataset when
        /// present.
        /// </summary>
        protected string callaza_i_sResourceOB = "Resources.CALLAZA_OB.xml";

        /// <summary>
        /// Read twice: once in CALLAZA_m_GetAddOnInfo for its "Addon" table of expected versions,
        /// and again in CALLAZA_m_GetDBInfo for its optional "clversion" table.
        /// </summary>
        protected string callaza_i_sResourceAddOn = "Resources.CALLAZA_Addon.xml";
        /// <summary>
        /// Read with the crypted flag in CALLAZA_m_GeneralCompanyInfo, which uses its "modul" and
        /// "submodul" tables to fill the module and submodule hashtables.
        /// </summary>
        protected string callaza_i_sResourceModul = "Resources.CALLAZA_Modul.xml";

        /// <summary>
        /// Written through CALLAZA_p_CurrentFormName, which CALLAZA_m_SetFormFocus sets before it
        /// clicks an item.
        /// </summary>
        protected string callaza_i_sCurrentFormName = string.Empty;

        /// <summary>
        /// Chosen in CALLAZA_m_GetDBInfo. It first holds the base table name and is replaced by the
        /// prefix plus "VER" only when the first table has no entry for this add-on.
        /// </summary>
        protected string callaza_i_sAddOnVersionTable = string.Empty;
        #endregion



        #region CALLAZA_AddOn Constructor & Properties Section
        /// <summary>
        /// Each argument is forwarded unchanged to the base constructor. The body then runs the
        /// startup steps in the order the comments below justify. An exception from any step
        /// propagates out of the constructor, because every helper rethrows what it catches.
        /// </summary>
        public CALLAZA_AddOn(string callaza_a_sMainCode,
                         CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn callaza_a_clsMainAddOn,
                         string callaza_a_sAddOnName,
                         string callaza_a_sAddOnPrefix,
                         string callaza_a_sConnectMode,
                         string callaza_a_sApplicationStartUpPath,
                         string callaza_a_sFormsDirectory,
                         string callaza_a_sMenuDirectory,
                         string callaza_a_sCodeListDirectory,
                         string callaza_a_sHelpDirectory,
                         string callaza_a_sMessagesDirectory,
                         string callaza_a_sReportsDirectory,
                         string callaza_a_sRptDirectory,
                         string callaza_a_sSchemaDirectory,
                         string callaza_a_sSqlSourceDirectory,
                         string callaza_a_sImagesDirectory,
                         string callaza_a_sTemplatesDirectory,
                         string callaza_a_sPrefixNamespace2,
                         string callaza_a_sAddOnCode,
                         int callaza_a_iTablePrefix)
            : base(callaza_a_sMainCode,
                   callaza_a_clsMainAddOn,
                   callaza_a_sAddOnName,
                   callaza_a_sAddOnPrefix,
                   callaza_a_sConnectMode,
                   callaza_a_sApplicationStartUpPath,
                   callaza_a_sFormsDirectory,
                   callaza_a_sMenuDirectory,
                   callaza_a_sCodeListDirectory,
                   callaza_a_sHelpDirectory,
                   callaza_a_sMessagesDirectory,
                   callaza_a_sReportsDirectory,
                   callaza_a_sRptDirectory,
                   callaza_a_sSchemaDirectory,
                   callaza_a_sSqlSourceDirectory,
                   callaza_a_sImagesDirectory,
                   callaza_a_sTemplatesDirectory,
                   callaza_a_sPrefixNamespace2,
                   callaza_a_sAddOnCode,
                   callaza_a_iTablePrefix)
        {
            // Gives the base the same namespace string this class uses to prefix its embedded
            // resource names.
            base.CALLAZA_p_ProjectNamespace = this.callaza_i_sProjectNamespace;

            // Reads the embedded versions. This must run before CALLAZA_m_GetDBInfo, which
            // compares against them.
            this.CALLAZA_m_GetAddOnInfo();

            // Copies the application mode from the main add-on before any resource is read. With
            // false passed here, resource decryption is enabled only in "RELEASE" mode.
            this.CALLAZA_m_SetSecurity(false);

            base.CALLAZA_m_HandleUserForms(true);

            // The business object must exist before CALLAZA_m_GetDBInfo,
            // CALLAZA_m_GeneralCompanyInfo and the resource decryption, which all go through it.
            this.callaza_i_clsBussiness = new CALLAZA.MAJETOK.CALLAZA_Bussiness(this);
            this.callaza_i_clsBussiness.CALLAZA_p_GetDataTableAsXML = false;
            // Reads the standard messages once at startup. CALLAZA_m_LanguageChangedSegment reads
            // them again whenever the language changes.
            this.CALLAZA_p_Bussiness.CALLAZA_m_ReadStandardMessages();

            // Sets CALLAZA_p_AddOnAllOK and CALLAZA_p_AddOnActive, which the guards below depend
            // on.
            this.CALLAZA_m_GetDBInfo();

            // This must be set before CALLAZA_m_UseDemoSetting, otherwise licence checking is
            // skipped and demo mode stays off.
            base.CALLAZA_p_VerifyLicence = true;

            // With licence verification on, demo mode is turned off only when
            // CALLAZA_m_VerifyLicences returns true. Otherwise it is turned on.
            this.CALLAZA_m_UseDemoSetting();

            // Runs after the DB check because it uses the stored "clc" value and
            // CALLAZA_p_CompanyTestOK. It also loads the currencies used when forms are built.
            this.CALLAZA_m_GeneralCompanyInfo();

            // These flags take effect only through the CALLAZA_m_RegistryEvents call inside the
            // guard below. When the segment is not OK or not active, they are set but no events
            // are registered here.
            base.CALLAZA_p_RegisteredAppEvent = true;
            base.CALLAZA_p_RegisteredMenuEvent = true;
            base.CALLAZA_p_RegisteredItemEvent = true;
            base.CALLAZA_p_RegisteredFormDataEvent = false;
            base.CALLAZA_p_RegisteredRightClickEvent = true;
            base.CALLAZA_p_RegisteredToolBarEventForSAPFORM = false;

            // Combines the main add-on's overall flag with this segment's own active flag.
            // CALLAZA_m_GetDBInfo makes the segment active only when the stored "akt" value was
            // "Y" and every version test passed.
            if (callaza_a_clsMainAddOn.CALLAZA_p_AddOnAllOK && base.CALLAZA_p_AddOnActive)
            {
                // Refreshes the menu before the main form is created and before events are
                // registered, so the menu exists before event handling starts.
                base.CALLAZA_m_RefreshMenu();
                // The name matches the first case of CALLAZA_m_LoaderCallazaForms.
                base.CALLAZA_m_CreateForm(@"CALLAZA_SAPFORM", this);
                base.CALLAZA_m_RegistryEvents(base.CALLAZA_p_RegisteredAppEvent,
                                          base.CALLAZA_p_RegisteredMenuEvent,
                                          base.CALLAZA_p_RegisteredItemEvent,
                                          base.CALLAZA_p_RegisteredFormDataEvent,
                                          base.CALLAZA_p_RegisteredRightClickEvent);
            }

            // The extended menu needs the menu created by CALLAZA_m_RefreshMenu above.
            if (callaza_a_clsMainAddOn.CALLAZA_p_AddOnAllOK && base.CALLAZA_p_AddOnActive)
            {
                // Adds the extended menu only when the business object reports branches as enabled
                // and a menu object exists.
                this.CALLAZA_m_ExtMenu();
            }
        }

        /// <summary>
        /// Returns null if read before the constructor has created the business object.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.callaza_i_clsBussiness; }
        }

        /// <summary>
        /// Has a public setter, so code outside CALLAZA_m_SetFormFocus can also change the recorded
        /// form name.
        /// </summary>
        public string CALLAZA_p_CurrentFormName
        {
            set { this.callaza_i_sCurrentFormName = value; }
            get { return this.callaza_i_sCurrentFormName; }
        }
        #endregion

        #region Attributes Definition Section
        /// <summary>
        /// Empty until CALLAZA_m_GeneralCompanyInfo copies it from the main add-on.
        /// CALLAZA_m_AssignSboFormEvent substitutes it for "€€€" in form XML.
        /// </summary>
        private string callaza_i_sLocalCurrency = "";
        public string CALLAZA_p_LocalCurrency
        {
            get { return this.callaza_i_sLocalCurrency; }
        }

        /// <summary>
        /// Copied from the main add-on in CALLAZA_m_GeneralCompanyInfo. It stays empty before that
        /// step.
        /// </summary>
        private string callaza_i_sHomeCountry = "";
        public string CALLAZA_p_HomeCountry
        {
            get { return this.callaza_i_sHomeCountry; }
        }

        /// <summary>
        /// Copied from the main add-on in CALLAZA_m_GeneralCompanyInfo. It stays false before that
        /// step.
        /// </summary>
        private bool callaza_i_bDirectRate = false;
        public bool CALLAZA_p_DirectRate
        {
            get { return this.callaza_i_bDirectRate; }
        }

        /// <summary>
        /// Copied from the main add-on in CALLAZA_m_GeneralCompanyInfo. It stays false before that
        /// step.
        /// </summary>
        private bool callaza_i_bFunctionality88 = false;
        public bool CALLAZA_p_Functionality88
        {
            get { return this.callaza_i_bFunctionality88; }
        }

        /// <summary>
        /// Read from admin info in CALLAZA_m_AddOnSpecific. CALLAZA_m_AssignSboFormEvent
        /// substitutes it for "$$$" in form XML.
        /// </summary>
        private string callaza_i_sSystemCurrency = "";
        public string CALLAZA_p_SystemCurrency
        {
            get { return this.callaza_i_sSystemCurrency; }
        }

        /// <summary>
        /// Parsed with bool.Parse in CALLAZA_m_AddOnSpecific. Startup throws if the company info
        /// value is empty or is not "True" or "False" in some letter case.
        /// </summary>
        private bool callaza_i_bEnableAccountSegmentation = false;
        public bool CALLAZA_p_EnableAccountSegmentation
        {
            get { return this.callaza_i_bEnableAccountSegmentation; }
        }

        /// <summary>
        /// Filled in CALLAZA_m_AddOnSpecific from admin info.
        /// </summary>
        private string callaza_i_sAccountSegmentsSeparator = "";
        public string CALLAZA_p_AccountSegmentsSeparator
        {
            get { return this.callaza_i_sAccountSegmentsSeparator; }
            // Assigning any value reads the separator again from admin info into the field. The
            // assigned value itself is not stored.
            set { this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccountSegmentsSeparator", ref this.callaza_i_sAccountSegmentsSeparator); }
        }
        #endregion

        #region EnableEvidenciaSM
        /// <summary>
        /// Set from the "EvidenciaSM" add-on setting only when the company test passed. Otherwise
        /// it keeps false unless code sets it through this property.
        /// </summary>
        private bool callaza_i_bEnableEvidenciaSM = false;
        public bool CALLAZA_p_EnableEvidenciaSM
        {
            get { return this.callaza_i_bEnableEvidenciaSM; }
            set { this.callaza_i_bEnableEvidenciaSM = value; }
        }
        #endregion

        #region BlockSystemCurrencyEditing
        /// <summary>
        /// Queries admin info on every read, with no caching. Only the exact string "tYES" gives
        /// true, so an empty value, "tNO" or any other text gives false.
        /// </summary>
        public bool CALLAZA_p_BlockSystemCurrencyEditing
        {
            get
            {
                string callaza_l_sTMP = "";
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("BlockSystemCurrencyEditing", ref callaza_l_sTMP);
                if (callaza_l_sTMP == "tYES")
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #region DisplayCurrencyontheRight
        /// <summary>
        /// Works like CALLAZA_p_BlockSystemCurrencyEditing: the value is re-read on each access,
        /// and only "tYES" counts as true.
        /// </summary>
        public bool CALLAZA_p_DisplayCurrencyontheRight
        {
            get
            {
                string callaza_l_sTMP = "";
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("DisplayCurrencyontheRight", ref callaza_l_sTMP);
                if (callaza_l_sTMP == "tYES")
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #region TotalsAccuracy
        /// <summary>
        /// Re-reads the value on each access. int.Parse throws FormatException for an empty or
        /// non-numeric value and OverflowException outside the int range. For example, "2" gives 2.
        /// </summary>
        public int CALLAZA_p_TotalsAccuracy
        {
            get
            {
                string callaza_l_sTMP = "";
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref callaza_l_sTMP);
                return int.Parse(callaza_l_sTMP);
            }
        }
        #endregion

        #region Form FVPPMCV
        /// <summary>
        /// The form loader does not assign this field. It stays null until some code sets it
        /// through the property.
        /// </summary>
        private CALLAZA_FVPPMCV callaza_i_clsFVPPMCV;
        public CALLAZA_FVPPMCV CALLAZA_p_FormFVPPMCV
        {
            set { this.callaza_i_clsFVPPMCV = value; }
            get { return this.callaza_i_clsFVPPMCV; }
        }
        #endregion

        #region VariablesFVPPM
        /// <summary>
        /// Shared value that forms set and read through the property. It starts empty.
        /// </summary>
        private string callaza_i_sIDMajetok = "";
        public string CALLAZA_p_IDMajetok
        {
            set { this.callaza_i_sIDMajetok = value; }
            get { return this.callaza_i_sIDMajetok; }
        }

        /// <summary>
        /// Shared value that forms set and read through the property. It starts empty.
        /// </summary>
        private string callaza_i_sMajetokIDPohyb = "";
        public string CALLAZA_p_MajetokIDPohyb
        {
            set { this.callaza_i_sMajetokIDPohyb = value; }
            get { return this.callaza_i_sMajetokIDPohyb; }
        }
        #endregion

        #region Form FDPDMCV
        /// <summary>
        /// Like the FVPPMCV field, this is assigned only through its property and is null until
        /// then.
        /// </summary>
        private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;
        public CALLAZA_FDPDMCV CALLAZA_p_FormFDPDMCV
        {
            set { this.callaza_i_clsFDPDMCV = value; }
            get { return this.callaza_i_clsFDPDMCV; }
        }
        #endregion

        #region PreviazaneUaS
        /// <summary>
        /// Set to true in CALLAZA_m_AddOnSpecific only when the company test passed and the
        /// "PreviazaneUaS" setting is exactly "Y".
        /// </summary>
        private bool callaza_i_bPreviazaneUaS = false;
        public bool CALLAZA_p_PreviazaneUaS
        {
            set { this.callaza_i_bPreviazaneUaS = value; }
            get { return this.callaza_i_bPreviazaneUaS; }
        }
        #endregion

        #region PodporaCK
        /// <summary>
        /// Set to true in CALLAZA_m_AddOnSpecific only when the company test passed and the
        /// "PodporaCK" setting is exactly "Y".
        /// </summary>
        private bool callaza_i_bPodporaCK = false;
        public bool CALLAZA_p_PodporaCK
        {
            set { this.callaza_i_bPodporaCK = value; }
            get { return this.callaza_i_bPodporaCK; }
        }

        /// <summary>
        /// Set to true in CALLAZA_m_AddOnSpecific only when the company test passed and the
        /// "TlacEtiketuCKautomaticky" setting is exactly "Y".
        /// </summary>
        private bool callaza_i_bTlacEtiketuCKautomaticky = false;
        public bool CALLAZA_p_TlacEtiketuCKautomaticky
        {
            set { this.callaza_i_bTlacEtiketuCKautomaticky = value; }
            get { return this.callaza_i_bTlacEtiketuCKautomaticky; }
        }

        /// <summary>
        /// Takes the raw text of the "EtiketaPreTCK" setting, and only when the company test
        /// passed. Otherwise it stays empty.
        /// </summary>
        private string callaza_i_sEtiketaPreTCK = "";
        public string CALLAZA_p_EtiketaPreTCK
        {
            set { this.callaza_i_sEtiketaPreTCK = value; }
            get { return this.callaza_i_sEtiketaPreTCK; }
        }

        /// <summary>
        /// Takes the raw text of the "TypSablonyTCK" setting, and only when the company test
        /// passed. Otherwise it stays empty.
        /// </summary>
        private string callaza_i_sTypSablonyTCK = "";
        public string CALLAZA_p_TypSablonyTCK
        {
            set { this.callaza_i_sTypSablonyTCK = value; }
            get { return this.callaza_i_sTypSablonyTCK; }
        }
        #endregion

        #region SBO Data Definition Section
        /// <summary>
        /// Fetches a new PathAdmin from the company service on every read, so it needs a connected
        /// company object each time.
        /// </summary>
        public global::SAPbobsCOM.PathAdmin CALLAZA_p_sboPathAdmin
        {
            get { return base.CALLAZA_p_SboCompany.GetCompanyService().GetPathAdmin(); }
        }

        /// <summary>
        /// True when CALLAZA_m_GetDBInfo found this add-on in the base version table. In that case
        /// the fallback table is never checked.
        /// </summary>
        private bool callaza_i_bExist88MainAddOn;
        /// <summary>
        /// True only when the base table had no entry and the fallback "VER" table did. It stays
        /// false whenever the first lookup succeeded.
        /// </summary>
        private bool callaza_i_bExist2007;
        #endregion

        #region ZaznamenavatZmeny
        /// <summary>
        /// Set to true in CALLAZA_m_AddOnSpecific only when the company test passed and the
        /// "ZaznamenavatZmeny" setting is exactly "Y".
        /// </summary>
        private bool callaza_i_bZaznamenavatZmeny = false;
        public bool CALLAZA_p_ZaznamenavatZmeny
        {
            set { this.callaza_i_bZaznamenavatZmeny = value; }
            get { return this.callaza_i_bZaznamenavatZmeny; }
        }
        #endregion

        #region Pocet pripocitavani prislusnych parametrov (klucov)
        /// <summary>
        /// Fixed at 3. The property has no setter, so the value cannot change at run time.
        /// </summary>
        private int _iOpakujPar = 3;
        public int CALLAZA_p_OpakujPar
        {
            get { return this._iOpakujPar; }
        }
        #endregion

        #region Menu Loader Method
        /// <summary>
        /// Creates a new menu object on every call and stores it on the base. The language-change
        /// and extended-menu code later reach it through base.CALLAZA_p_Menu.
        /// </summary>
        protected override CALLAZA.Base.Menu.CALLAZA_Menu CALLAZA_m_LoaderCallazaMenu(string callaza_a_sMenuName)
        {
            base.CALLAZA_p_Menu = new CALLAZA.MAJETOK.CALLAZA_SAPMENU(this, callaza_a_sMenuName);
            return base.CALLAZA_p_Menu;
        }
        #endregion

        #region Language Change Methods
        /// <summary>
        /// Lets the base handle the language change first, then reloads the menu texts if a menu
        /// exists, and finally re-reads the standard messages in the new language.
        /// </summary>
        public override void CALLAZA_m_LanguageChangedSegment()
        {
            base.CALLAZA_m_LanguageChanged();

            if (base.CALLAZA_p_Menu != null)
                base.CALLAZA_p_Menu.CALLAZA_m_LoadCallazaMenu();

            this.CALLAZA_p_Bussiness.CALLAZA_m_ReadStandardMessages();
        }
        #endregion

        #region CALLAZA Management Methods Section
        /// <summary>
        /// The mode is copied from the main add-on on every call. Security is only ever switched on
        /// here and never back off, so an earlier true value remains.
        /// </summary>
        private void CALLAZA_m_SetSecurity(bool callaza_a_bSecurity)
        {
            base.CALLAZA_p_ApplicationMode = base.CALLAZA_p_MainAddOn.CALLAZA_p_ApplicationMode;

            if (base.CALLAZA_p_ApplicationMode == "DEBUGDF")
            {
                // Shares the main add-on's log writer, so this segment's start line lands in the
                // same debug log.
                base.CALLAZA_p_LogDEBUGDF = base.CALLAZA_p_MainAddOn.CALLAZA_p_LogDEBUGDF;
                // Writes one tab-separated line: an invariant-culture timestamp such as
                // "2024.01.31 14:05:09", the add-on code, "Start segment" padded to 16 characters,
                // and a rule of 20 '=' signs.
                base.CALLAZA_p_LogDEBUGDF.WriteLine(System.DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "\t" + base.CALLAZA_p_AddOnCode + "\t" + "Start segment".PadRight(16) + "\t" + "".PadRight(20, '='));
                // Flushes at once so the start line reaches the log even if startup throws later.
                base.CALLAZA_p_LogDEBUGDF.Flush();
            }

            if (callaza_a_bSecurity ||
                base.CALLAZA_p_ApplicationMode == "RELEASE")
            {
                // Turns on decryption of crypted resources in CALLAZA_m_GetResourceDataset.
                base.CALLAZA_p_Sec = true;
            }
        }

        /// <summary>
        /// Looks up the prefixed manifest resource and parses it as XML into a new DataSet. It
        /// returns null when no resource has that name. Decryption happens only when both the
        /// crypted argument and CALLAZA_p_Sec are true. Any exception is rethrown to the caller.
        /// </summary>
        private System.Data.DataSet CALLAZA_m_GetResourceDataset(string callaza_a_sResourceName, bool callaza_a_bCrypted)
        {
            System.Data.DataSet callaza_l_tmpResourceDataset = null;
            string callaza_l_sNamespaceResource = string.Empty;
            System.IO.Stream callaza_l_Stream = null;
            try
            {

                System.Reflection.Assembly callaza_l_asm = System.Reflection.Assembly.GetExecutingAssembly();
                callaza_l_sNamespaceResource = this.callaza_i_sProjectNamespace + callaza_a_sResourceName;

                callaza_l_Stream = callaza_l_asm.GetManifestResourceStream(callaza_l_sNamespaceResource);

                if (callaza_l_Stream != null)
                {
                    if (callaza_a_bCrypted && base.CALLAZA_p_Sec)
                    {
                        // Turns the whole resource stream into an XML string through the business
                        // object's global crypting. That is why the business object must already
                        // exist when this branch runs.
                        string mxml2d = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", callaza_l_Stream);
                        callaza_l_Stream.Close();

                        System.IO.StringReader callaza_l_DecryptedStringReader = new System.IO.StringReader(mxml2d);
                        callaza_l_tmpResourceDataset = new System.Data.DataSet();
                        // With XmlReadMode.Auto, the DataSet uses an inline schema when the XML
                        // has one and otherwise infers tables and columns from the elements.
                        callaza_l_tmpResourceDataset.ReadXml(callaza_l_DecryptedStringReader, System.Data.XmlReadMode.Auto);
                        callaza_l_DecryptedStringReader.Close();
                    }
                    else
                    {
                        // This branch is also taken for crypted resources when security is off, so
                        // their XML is parsed exactly as stored.
                        callaza_l_tmpResourceDataset = new System.Data.DataSet();
                        callaza_l_tmpResourceDataset.ReadXml(callaza_l_Stream, System.Data.XmlReadMode.Auto);
                        callaza_l_Stream.Close();
                    }
                }
            }
            catch (System.Exception callaza_l_Error)
            {
                throw callaza_l_Error;
            }
            finally
            {
            }

            // Returns null when the resource is absent. Every caller checks for null before using
            // the result.
            return callaza_l_tmpResourceDataset;
        }

        /// <summary>
        /// Loads the expected versions from the embedded add-on XML into the base. If the resource
        /// is absent, nothing is set and the base keeps its current values, which the later
        /// comparisons in CALLAZA_m_GetDBInfo then use.
        /// </summary>
        private void CALLAZA_m_GetAddOnInfo()
        {
            try
            {
                System.Data.DataSet callaza_l_ds = this.CALLAZA_m_GetResourceDataset(this.callaza_i_sResourceAddOn, false);
                if (callaza_l_ds != null)
                {
                    //------------------------------------------------------
                    // Save in memory the AddOn Definitions
                    base.CALLAZA_p_AddOnDataset = callaza_l_ds;

                    // Only the first row of the "Addon" table is used. An empty table throws here,
                    // and the exception is rethrown to the constructor.
                    System.Data.DataRow callaza_l_dr = this.CALLAZA_p_AddOnDataset.Tables["Addon"].Rows[0];
                    base.CALLAZA_p_AddOnOwner = callaza_l_dr["owner"].ToString();
                    base.CALLAZA_p_AddOnOldPath = callaza_l_dr["oldpath"].ToString();
                    base.CALLAZA_p_AddOnOldName = callaza_l_dr["oldname"].ToString();
                    base.CALLAZA_p_AddOnVersion = callaza_l_dr["addonversion"].ToString();
                    // The next three versions are the embedded values that CALLAZA_m_GetDBInfo
                    // compares with the values stored in the version table.
                    base.CALLAZA_p_CompanyFileVersion = callaza_l_dr["cmpversion"].ToString();
                    base.CALLAZA_p_CompanySPFileVersion = callaza_l_dr["spversion"].ToString();
                    base.CALLAZA_p_CompanyOBFileVersion = callaza_l_dr["obversion"].ToString();
                    // The TDB version is fixed here rather than read from the XML.
                    // CALLAZA_m_GetDBInfo relies on this value.
                    base.CALLAZA_p_CompanyTDBFileVersion = "H";
                    //------------------------------------------------------
                    callaza_l_ds.Dispose();
                }
            }
            catch (System.Exception callaza_l_Error)
            {
                throw callaza_l_Error;
            }
        }

        /// <summary>
        /// Compares the versions stored for this add-on in the company database with the embedded
        /// ones, and from that sets the base's test flags, AllOK and Active. Every flag is reset to
        /// false first, so a segment counts as OK only when a run reaches the end of the try block.
        /// </summary>
        private void CALLAZA_m_GetDBInfo()
        {
            //______________________________________________________________________________________
            this.callaza_i_bExist88MainAddOn = false;
            this.callaza_i_bExist2007 = false;
            //______________________________________________________________________________________
            base.CALLAZA_p_AddonVersionChanged = false;
            base.CALLAZA_p_CompanyTestOK = false;
            base.CALLAZA_p_CompanySPTestOK = false;
            base.CALLAZA_p_CompanyOBTestOK = false;
            base.CALLAZA_p_CompanyCLTestOK = false;
            base.CALLAZA_p_CompanyCLVersionEx = "";
            base.CALLAZA_p_CompanyCLVersionReq = "";

            base.CALLAZA_p_CLCTestOK = false;
            base.CALLAZA_p_CLCEx = "";
            // The required value comes from the main add-on. The existing value is filled below
            // from the stored "clc" entry.
            base.CALLAZA_p_CLCReq = base.CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq;

            base.CALLAZA_p_CompanyTDBTestOK = false;

            base.CALLAZA_p_AddOnWasAllOK = false;
            base.CALLAZA_p_AddOnWasActive =false;

            base.CALLAZA_p_AddOnAllOK = false;
            base.CALLAZA_p_AddOnActive = false;
            //______________________________________________________________________________________

            try
            {
                //------------------------------------------------------
                //Get actual version from tables
                string callaza_l_sAddonApVersion = "";
                // These locals stay empty when neither version table has an entry. The
                // version-changed test below then sees "" as the stored add-on version.
                string callaza_l_sCompanyApVersion = "";
                string callaza_l_sSPApVersion = "";
                string callaza_l_sTDBApVersion = "";
                System.Data.DataSet callaza_l_dsTMP = null;

                System.Collections.Hashtable callaza_l_htVT = new System.Collections.Hashtable();

                // The base table is tried first. The prefixed "VER" table is tried only when this
                // add-on has no entry in it.
                this.callaza_i_sAddOnVersionTable = base.CALLAZA_p_TableSEGMXX;

                // On success the hashtable holds "ad", "sp", "ob", "tdb", "cl", "clc" and "akt".
                // The Hashtable indexer returns null for a missing key, and ToString on it then
                // throws, so every key must be present when the lookup reports success.
                this.callaza_i_bExist88MainAddOn = this.CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable88(this.callaza_i_sAddOnVersionTable, base.CALLAZA_p_AddOnCode, false, ref callaza_l_htVT, true);

                if (this.callaza_i_bExist88MainAddOn)
                {
                    callaza_l_sAddonApVersion = callaza_l_htVT["ad"].ToString();
                    // The stored "sp" value goes into the company local and is compared below with
                    // the embedded SP file version. The stored "ob" value goes into the SP local
                    // and is compared with the embedded OB file version.
                    callaza_l_sCompanyApVersion = callaza_l_htVT["sp"].ToString();
                    callaza_l_sSPApVersion = callaza_l_htVT["ob"].ToString();
                    callaza_l_sTDBApVersion = callaza_l_htVT["tdb"].ToString();
                    base.CALLAZA_p_CompanyCLVersionEx = callaza_l_htVT["cl"].ToString();
                    base.CALLAZA_p_CLCEx = callaza_l_htVT["clc"].ToString();
                    // The segment counts as previously active only when the stored flag is exactly
                    // "Y".
                    base.CALLAZA_p_AddOnWasActive = (callaza_l_htVT["akt"].ToString() == "Y");
                }
                else
                {
                    this.callaza_i_sAddOnVersionTable = base.CALLAZA_p_PrefixNamespace + "VER";

                    this.callaza_i_bExist2007 = this.CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable2007(this.callaza_i_sAddOnVersionTable, base.CALLAZA_p_AddOnCode, ref callaza_l_htVT);

                    if (this.callaza_i_bExist2007)
                    {
                        callaza_l_sAddonApVersion = callaza_l_htVT["ad"].ToString();
                        callaza_l_sCompanyApVersion = callaza_l_htVT["sp"].ToString();
                        callaza_l_sSPApVersion = callaza_l_htVT["ob"].ToString();
                        base.CALLAZA_p_CompanyCLVersionEx = callaza_l_htVT["cl"].ToString();
                        base.CALLAZA_p_CLCEx = callaza_l_htVT["clc"].ToString();
                        base.CALLAZA_p_AddOnWasActive = (callaza_l_htVT["akt"].ToString() == "Y");
                    }
                }

                // Example: the embedded version is "2.1" and the stored version is "2.0", so the
                // flag is true. The same happens when no version table entry exists and the
                // embedded version is not empty.
                base.CALLAZA_p_AddonVersionChanged = (callaza_l_sAddonApVersion != base.CALLAZA_p_AddOnVersion);



                // When this resource is absent, the company test stays false, so AllOK is false as
                // well.
                callaza_l_dsTMP = this.CALLAZA_m_GetResourceDataset(this.callaza_i_sResourceCompany, false);
                if (callaza_l_dsTMP != null)
                {
                    base.CALLAZA_p_CompanyDataset = callaza_l_dsTMP;

                    // An unchanged version is trusted without testing. Only a changed version runs
                    // the full company test against the dataset.
                    if (!base.CALLAZA_p_AddonVersionChanged)
                    {
                        base.CALLAZA_p_CompanyTestOK = true;
                    }
                    else
                    {
                        base.CALLAZA_p_CompanyTestOK = base.CALLAZA_m_TestCompany(callaza_l_dsTMP);
                    }
                }

                // Passes when no SP version is embedded, or when the stored "sp" value matches it.
                // Example: embedded "5" with stored "5" passes, while embedded "5" with stored ""
                // fails.
                base.CALLAZA_p_CompanySPTestOK = ((base.CALLAZA_p_CompanySPFileVersion == "") ||
                                               (callaza_l_sCompanyApVersion == base.CALLAZA_p_CompanySPFileVersion));
                
                // The SP and OB resources are read with the crypted flag. They are decrypted only
                // when CALLAZA_p_Sec is true, otherwise they are read as plain XML.
                callaza_l_dsTMP = this.CALLAZA_m_GetResourceDataset(this.callaza_i_sResourceSP, true);
                if (callaza_l_dsTMP != null)
                    base.CALLAZA_p_SPDataset = callaza_l_dsTMP;
                
                // Same rule for OB: an empty embedded OB version always passes, and otherwise the
                // stored "ob" value must equal it.
                base.CALLAZA_p_CompanyOBTestOK = ((base.CALLAZA_p_CompanyOBFileVersion == "") ||
                                               (callaza_l_sSPApVersion == base.CALLAZA_p_CompanyOBFileVersion));
                
                callaza_l_dsTMP = this.CALLAZA_m_GetResourceDataset(this.callaza_i_sResourceOB, true);
                if (callaza_l_dsTMP != null)
                    base.CALLAZA_p_OBDataset = callaza_l_dsTMP;



                // A fresh copy of the add-on XML is read here because CALLAZA_m_GetAddOnInfo kept
                // only the fields of the "Addon" table.
                callaza_l_dsTMP = this.CALLAZA_m_GetResourceDataset(this.callaza_i_sResourceAddOn, false);

                if (callaza_l_dsTMP != null)
                {
                    if (callaza_l_dsTMP.Tables.Contains("clversion"))
                    {
                        foreach (System.Data.DataRow callaza_l_dr in callaza_l_dsTMP.Tables["clversion"].Rows)
                        {
                            // The first row whose clspec equals the required value sets the
                            // required version. If no row matches, the required version stays
                            // empty.
                            if (callaza_l_dr["clspec"].ToString() == base.CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq)
                            {
                                base.CALLAZA_p_CompanyCLVersionReq = callaza_l_dr["version"].ToString();
                                break;
                            }
                        }
                    }
                }

                // Passes when no required version was found, or when the stored "cl" value equals
                // the required version.
                base.CALLAZA_p_CompanyCLTestOK = ((base.CALLAZA_p_CompanyCLVersionReq == "") ||
                                               base.CALLAZA_p_CompanyCLVersionEx == base.CALLAZA_p_CompanyCLVersionReq);
                // Passes when nothing is stored for "clc", or when the stored value equals the
                // required one.
                base.CALLAZA_p_CLCTestOK = ((base.CALLAZA_p_CLCEx == "") || base.CALLAZA_p_CLCEx == base.CALLAZA_p_CLCReq);


                
                if (callaza_l_dsTMP != null)
                    callaza_l_dsTMP.Dispose();

                // A changed add-on version always makes AllOK false, even when
                // CALLAZA_m_TestCompany has just passed. In that case the company test is true
                // while the segment as a whole is not OK.
                base.CALLAZA_p_AddOnAllOK = (base.CALLAZA_p_CompanyTestOK &&
                                         base.CALLAZA_p_CompanySPTestOK &&
                                         base.CALLAZA_p_CompanyOBTestOK &&
                                         base.CALLAZA_p_CompanyCLTestOK &&
                                         base.CALLAZA_p_CLCTestOK &&
                                         !base.CALLAZA_p_AddonVersionChanged);


                // The embedded TDB version is always "H" (set in CALLAZA_m_GetAddOnInfo), so this
                // test passes only when the stored "tdb" value is also "H". The 2007 branch never
                // fills that value, so a company found only through the 2007 table fails here.
                base.CALLAZA_p_CompanyTDBTestOK = ((base.CALLAZA_p_CompanyTDBFileVersion == "") ||
                                                (base.CALLAZA_p_CompanyTDBFileVersion == "S") ||
                                                ((base.CALLAZA_p_CompanyTDBFileVersion == "H") && (callaza_l_sTDBApVersion == "H")));

                // Uses a non-short-circuit AND on two bools, which gives the same result as &&
                // here.
                base.CALLAZA_p_AddOnAllOK = base.CALLAZA_p_AddOnAllOK & base.CALLAZA_p_CompanyTDBTestOK;

                
                // When the overall check fails but the company test had passed and the force flag
                // is set, the company test is cleared. Later steps, such as the settings read in
                // CALLAZA_m_AddOnSpecific, then treat the company as not OK.
                if (!base.CALLAZA_p_AddOnAllOK && base.CALLAZA_p_CompanyTestOK && this.callaza_i_bCompanyForceGen)
                    base.CALLAZA_p_CompanyTestOK = false;



                // Keeps the result of this run before any later step can change AllOK.
                base.CALLAZA_p_AddOnWasAllOK = base.CALLAZA_p_AddOnAllOK;

                // Example: the stored "akt" is "Y" but one test failed, so the segment is
                // inactive. The guards in the constructor then skip menus, forms and events.
                base.CALLAZA_p_AddOnActive = (base.CALLAZA_p_AddOnWasActive && base.CALLAZA_p_AddOnAllOK);
                // The &= and |= build totals across all segments. One failing segment leaves
                // AllSegmentsUpgraded false, and any previously active segment that now fails sets
                // UpgradeNotCompleted.
                base.CALLAZA_p_MainAddOn.CALLAZA_p_AllSegmentsUpgraded &= base.CALLAZA_p_AddOnAllOK;
                base.CALLAZA_p_MainAddOn.CALLAZA_p_UpgradeNotCompleted |= (base.CALLAZA_p_AddOnWasActive && (!base.CALLAZA_p_AddOnAllOK));

            }
            catch (System.Exception callaza_l_Error)
            {
                throw callaza_l_Error;
            }
        }

        /// <summary>
        /// Builds the module and submodule hashtables from the embedded module XML, copies the
        /// currency and country settings from the main add-on, and then reads the company settings.
        /// It runs after CALLAZA_m_GetDBInfo because the free flag depends on the stored "clc"
        /// value.
        /// </summary>
        private void CALLAZA_m_GeneralCompanyInfo()
        {
            System.Collections.Hashtable callaza_l_htCode1 = new System.Collections.Hashtable();
            System.Collections.Hashtable callaza_l_htCode2 = new System.Collections.Hashtable();

            System.Data.DataSet callaza_l_dsModul = this.CALLAZA_m_GetResourceDataset(this.callaza_i_sResourceModul, true);
            if (callaza_l_dsModul != null)
            {
                string callaza_l_sTmp = "";

                if (callaza_l_dsModul.Tables.Contains("modul"))
                {
                    // Only rows in the current message language are used, taken in "id" order.
                    foreach (System.Data.DataRow callaza_l_drModul in callaza_l_dsModul.Tables["modul"].Select("lng='" + CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng + "'", "id"))
                    {
                        // Example of the free flag: when clfree equals the stored "clc", the flag
                        // is "Y"; when clfree is empty, it takes the row's "free" column;
                        // otherwise it is "N". If both clfree and the stored "clc" are empty, the
                        // first comparison already matches, so the flag is "Y".
                        if (callaza_l_dsModul.Tables["modul"].Columns.Contains("clfree"))
                        {
                            if (callaza_l_drModul["clfree"].ToString() == base.CALLAZA_p_CLCEx)
                                callaza_l_sTmp = "Y";
                            else if (callaza_l_drModul["clfree"].ToString() == "")
                                callaza_l_sTmp = callaza_l_drModul["free"].ToString();
                            else
                                callaza_l_sTmp = "N";
                        }
                        else
                            callaza_l_sTmp = callaza_l_drModul["free"].ToString();

                        // The value has the form "free;demo;description". Hashtable.Add throws
                        // ArgumentException if two rows in the same language share a code, and
                        // that aborts startup.
                        callaza_l_htCode1.Add(callaza_l_drModul["code"].ToString(),
                                          callaza_l_sTmp + ";" +
                                          callaza_l_drModul["demo"].ToString() + ";" +
                                          callaza_l_drModul["description"].ToString());


                        // Each submodule row is keyed "code;subcode" and stores its own free, demo
                        // and description columns. A module with no submodules, or a file with no
                        // submodule table, gets one entry keyed "code;" that holds the module's
                        // computed flag, its demo value and an empty description.
                        if (callaza_l_dsModul.Tables.Contains("submodul"))
                        {
                            System.Data.DataRow[] callaza_l_drSubModuls = callaza_l_dsModul.Tables["submodul"].Select("code='" + callaza_l_drModul["code"].ToString() + "' AND lng='" + CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng + "'", "id");
                            if (callaza_l_drSubModuls.Length > 0)
                            {
                                foreach (System.Data.DataRow callaza_l_drSubModul in callaza_l_drSubModuls)
                                {
                                    if (callaza_l_dsModul.Tables["submodul"].Columns.Contains("clfree"))
                                    {
                                        if (callaza_l_drModul["clfree"].ToString() == base.CALLAZA_p_CLCEx)
                                            callaza_l_sTmp = "Y";
                                        else if (callaza_l_drModul["clfree"].ToString() == "")
                                            callaza_l_sTmp = callaza_l_drModul["free"].ToString();
                                        else
                                            callaza_l_sTmp = "N";
                                    }
                                    else
                                        callaza_l_sTmp = callaza_l_drModul["free"].ToString();

                                    // Duplicate "code;subcode" pairs within one language make Add
                                    // throw as well.
                                    callaza_l_htCode2.Add(callaza_l_drSubModul["code"].ToString() + ";" + callaza_l_drSubModul["subcode"].ToString(),
                                                      callaza_l_drSubModul["free"].ToString() + ";" +
                                                      callaza_l_drSubModul["demo"].ToString() + ";" +
                                                      callaza_l_drSubModul["description"].ToString());
                                }
                            }
                            else
                                callaza_l_htCode2.Add(callaza_l_drModul["code"].ToString() + ";" + "",
                                                  callaza_l_sTmp + ";" +
                                                  callaza_l_drModul["demo"].ToString() + ";" +
                                                  "");
                        }
                        else
                            callaza_l_htCode2.Add(callaza_l_drModul["code"].ToString() + ";" + "",
                                              callaza_l_sTmp + ";" +
                                              callaza_l_drModul["demo"].ToString() + ";" +
                                              "");
                    }
                }

                // The hashtables hold copied strings, so the dataset can be disposed before they
                // are stored.
                callaza_l_dsModul.Dispose();
            }

            // Both tables are assigned even when the resource is missing. In that case they are
            // empty rather than null.
            base.CALLAZA_p_Moduls = callaza_l_htCode1;
            base.CALLAZA_p_SubModuls = callaza_l_htCode2;

            // The next values come from the main add-on, not from this segment's own resources.
            this.callaza_i_bDirectRate = base.CALLAZA_p_MainAddOn.CALLAZA_p_DirectRate;

            this.callaza_i_sLocalCurrency = base.CALLAZA_p_MainAddOn.CALLAZA_p_LocalCurrency;
            this.callaza_i_sHomeCountry = base.CALLAZA_p_MainAddOn.CALLAZA_p_HomeCountry;

            this.callaza_i_bFunctionality88 = base.CALLAZA_p_MainAddOn.CALLAZA_p_Functionality88;

            // The system currency must be loaded here, before forms are created, because
            // CALLAZA_m_AssignSboFormEvent substitutes it into form XML.
            this.CALLAZA_m_AddOnSpecific();
        }

        /// <summary>
        /// When licence verification is off, demo mode is always off. When it is on, the outcome of
        /// CALLAZA_m_VerifyLicences decides.
        /// </summary>
        public override void CALLAZA_m_UseDemoSetting()
        {
            if ((!base.CALLAZA_p_VerifyLicence) || base.CALLAZA_m_VerifyLicences())
                CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
            else
                CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_p_UseDemo = true;
        }

        /// <summary>
        /// Sets demo mode straight from the verification flag, without calling the licence check.
        /// </summary>
        public override void CALLAZA_m_UseDemoSettingT()
        {
            CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_p_UseDemo = base.CALLAZA_p_VerifyLicence;
        }

        /// <summary>
        /// Always turns demo mode off, whatever the licence state.
        /// </summary>
        public override void CALLAZA_m_UseDemoSettingF()
        {
            CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
        }


        /// <summary>
        /// The form name is recorded before the click, so it stays updated even if the click throws
        /// and the exception is rethrown to the caller.
        /// </summary>
        public void CALLAZA_m_SetFormFocus(string callaza_a_sFormName, CALLAZA.Base.Form.CALLAZA_Item callaza_a_clsItem)
        {
            this.CALLAZA_p_CurrentFormName = callaza_a_sFormName;
            try
            {
                callaza_a_clsItem.CALLAZA_p_SboItem.Click(SAPbouiCOM.BoCellClickType.ct_Regular);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region Form Loader Method
        /// <summary>
        /// Creates a new form object for a known name, stores it on the base and returns it. Each
        /// call with a known name creates a new instance. Exceptions from a form constructor are
        /// rethrown.
        /// </summary>
        protected override CALLAZA.Base.Form.CALLAZA_Form CALLAZA_m_LoaderCallazaForms(string callaza_a_sFormName, object callaza_a_ParentObject)
        {
            try
            {
                // The form name match ignores case. An unknown name leaves CALLAZA_p_Form
                // unchanged, so whatever form was there before is returned.
                switch (callaza_a_sFormName.ToUpper())
                {
                    case "CALLAZA_SAPFORM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_SAPFORM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDCS":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDCS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZCIS":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZCIS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZMVO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZMVO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZMOS":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZMOS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZMTU":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZMTU(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZMTUE":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZMTUE(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPKM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPKMD":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPKMD(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMZ":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMP":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMT":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMT(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMI":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMI(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMD":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMD(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMN":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMN(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZDOK":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZDOK(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZDOKP":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZDOKP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZPC":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZPC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPC":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPCP":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPCP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPCV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZCEN":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZCEN(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDUM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDUM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDCEN":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDCEN(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDTC":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDTC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZUO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZUO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDSO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDSO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZSO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZSO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZDO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZDO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDVDM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDVDM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZRO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZRO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDMNUC":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDMNUC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPUC":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPUC(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPUCV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPUCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FIND":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FIND(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDVKM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDVKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZOZ":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZOZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDOZ":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDOZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMCV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FTEXT":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FTEXT(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDSZPU":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDSZPU(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZNVLA":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZNVLA(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVPM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVPM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPPM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPPM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVPPMCV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVPPMCV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZSODIM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZSODIM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVPPMVSK":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVPPMVSK(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDMJNAS":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDMJNAS(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVINVZ":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVINVZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZPP":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZPP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDSTO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDSTO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVINVIMP":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVINVIMP(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDINV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDINV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZINV":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZINV(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZUMG":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZUMG(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVTE":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVTE(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZKM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVTZKM":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVTZKM(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVIMPMJ":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVIMPMJ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZDKM2015SK":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZDKM2015SK(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FD996":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FD996(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZPR":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZPR(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FDPDMDDO":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FDPDMDDO(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVSKPDO20":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVSKPDO20(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FVPOB":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FVPOB(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                    case "CALLAZA_FZIAZZ":
                        base.CALLAZA_p_Form = new CALLAZA.MAJETOK.CALLAZA_FZIAZZ(this, callaza_a_sFormName, callaza_a_ParentObject);
                        break;
                }
            }
            catch (System.Exception callaza_l_Error)
            {
                throw callaza_l_Error;
            }
            finally
            {
            }
            // Returns the base form property, which after a known name holds the newly created
            // form.
            return base.CALLAZA_p_Form;
        }
        #endregion

        #region SBO Events Verification & Functions
        /// <summary>
        /// Replaces placeholders in a form's XML before it is used. Example: "€€€" becomes the
        /// local currency, such as "EUR", and "$$$" becomes the system currency. If either currency
        /// has not been loaded yet, its placeholder becomes an empty string.
        /// </summary>
        protected override string CALLAZA_m_AssignSboFormEvent(string callaza_a_sFormSRF)
        {
            callaza_a_sFormSRF = callaza_a_sFormSRF.Replace("€€€", this.callaza_i_sLocalCurrency);
            callaza_a_sFormSRF = callaza_a_sFormSRF.Replace("$$$", this.callaza_i_sSystemCurrency);
            return callaza_a_sFormSRF;
        }

        #region AddOn Specific
        /// <summary>
        /// Runs inside CALLAZA_m_GeneralCompanyInfo and so always runs during startup, even when
        /// the segment is not OK. The currency and segmentation reads always happen, while the
        /// add-on settings are read only when the company test passed.
        /// </summary>
        private void CALLAZA_m_AddOnSpecific()
        {
            //Get AddOn, Company data
            this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("SystemCurrency", ref this.callaza_i_sSystemCurrency);
            string callaza_l_sTMP = "";
            this.CALLAZA_p_Bussiness.CALLAZA_m_GetCompanyInfo("EnableAccountSegmentation", ref callaza_l_sTMP);
            // bool.Parse throws FormatException for anything other than "True" or "False" in some
            // letter case, and that aborts the constructor.
            this.callaza_i_bEnableAccountSegmentation = bool.Parse(callaza_l_sTMP);
            this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccountSegmentsSeparator", ref this.callaza_i_sAccountSegmentsSeparator);

            // If this test failed, every setting below keeps its default of false or an empty
            // string.
            if (this.CALLAZA_p_CompanyTestOK)
            {
                #region NastaveniaAddonu

                // Each flag is true only for an exact "Y". Any other value, including "y" or an
                // empty string, gives false.
                this.CALLAZA_p_EnableEvidenciaSM = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EvidenciaSM") == "Y");
                this.CALLAZA_p_PreviazaneUaS = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PreviazaneUaS") == "Y");
                this.CALLAZA_p_PodporaCK = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PodporaCK") == "Y");
                this.CALLAZA_p_TlacEtiketuCKautomaticky = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TlacEtiketuCKautomaticky") == "Y");
                // The two template values are stored as plain text without any check.
                this.CALLAZA_p_EtiketaPreTCK = this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EtiketaPreTCK");
                this.CALLAZA_p_TypSablonyTCK = this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TypSablonyTCK");

                this.CALLAZA_p_ZaznamenavatZmeny = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("ZaznamenavatZmeny") == "Y");

                #endregion
            }

        }
        #endregion

        /// <summary>
        /// Checks branches first and the menu object second. When branches are disabled, the menu
        /// is never touched.
        /// </summary>
        private void CALLAZA_m_ExtMenu()
        {
            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                if (base.CALLAZA_p_Menu != null) base.CALLAZA_p_Menu.CALLAZA_m_LoadCallazaExtendedMenu();
        }

        #endregion
    }
}
