/*
 * Holds one add-on segment's runtime state on top of the main add-on and routes SAP Business One
 * client events to the segment's forms and menu. The constructor fixes the prefix, codes and
 * absolute resource directories, then sets the message language. CALLAZA_m_RegistryEvents
 * subscribes the client handlers once each. Those handlers look up forms in a registry keyed by
 * SAP form UID, which CALLAZA_m_CreateForm fills and the FORM_UNLOAD item event empties.
 * Subclasses supply menus and forms through the virtual loaders. CALLAZA_m_TestCompany creates the
 * user tables, fields and objects described by a DataSet and then records the new segment
 * versions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using SAPbouiCOM;
using CALLAZA.Base.Form;
using CALLAZA.Base.Menu;
using CALLAZA.Base.MainAddOn;

namespace CALLAZA.Base.AddOn
{
    /// <summary>
    /// Segment add-onu: adresare, verzie, licencia a demo, menu, register otvorenych formularov
    /// a rozdelovanie udalosti klienta SAP na formulare a menu.
    /// </summary>
    public class CALLAZA_AddOn
    {
        #region | M E M B E R |

        /// <summary>
        /// Owner of the SAP application and company connections; every property that exposes those,
        /// or the separators, reads through this reference, so it must not be null.
        /// </summary>
        private CALLAZA_MainAddOn callaza_i_clsMainAddOn;
        /// <summary>
        /// Created on first use by CALLAZA_p_BaseBussiness and then reused for all settings and
        /// version calls.
        /// </summary>
        private CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_i_clsBaseBussiness;

        private string callaza_i_sMainCode;
        private string callaza_i_sAddOnName;
        private string callaza_i_sConnectMode;
        /// <summary>
        /// Absolute root, always ending with a separator; every resource directory below is
        /// resolved against it.
        /// </summary>
        private string callaza_i_sAddOnStartUpPath;
        private string callaza_i_sFormsDirectoryPath;
        private string callaza_i_sMenuDirectoryPath;
        private string callaza_i_sCodeListDirectoryPath;
        private string callaza_i_sHelpDirectoryPath;
        private string callaza_i_sMessagesDirectoryPath;
        private string callaza_i_sReportsDirectoryPath;
        /// <summary>
        /// Directory used when the settings table has no output directory;
        /// CALLAZA_m_HandleUserReports falls back to it.
        /// </summary>
        private string callaza_i_sReportsDefaultDirectoryPath;
        /// <summary>
        /// Current reports directory; starts as the default and may be redirected by
        /// CALLAZA_m_HandleUserReports.
        /// </summary>
        private string callaza_i_sRptDirectoryPath;
        private string callaza_i_sSchemaDirectoryPath;
        private string callaza_i_sSqlSourceDirectoryPath;
        private string callaza_i_sImagesDirectoryPath;
        private string callaza_i_sTemplatesDirectoryPath;
        /// <summary>
        /// Prefix that marks this segment's form types, menu UIDs, user tables and the SAPFORM and
        /// SAPMENU loader names.
        /// </summary>
        private string callaza_i_sPrefixNamespace;
        private string callaza_i_sPrefixNamespace2;
        private string callaza_i_sAddOnCode;
        /// <summary>
        /// Two-digit suffix of the segment version table name, see CALLAZA_p_TableSEGMXX.
        /// </summary>
        private int callaza_i_iTablePrefix;
        private string callaza_i_sProjectNamespace = "";

        /// <summary>
        /// Most recently created segment form; cleared when that form unloads.
        /// </summary>
        private CALLAZA_Form callaza_i_clsForm;
        /// <summary>
        /// Catch-all handler created under the name prefix + "SAPFORM"; it receives item events of
        /// every form not in the registry.
        /// </summary>
        private CALLAZA_Form callaza_i_clsSapForm;
        private CALLAZA_Menu callaza_i_clsMenu;
        /// <summary>
        /// Registry of open segment forms keyed by the SAP form UniqueID; keys use the default
        /// case-sensitive comparison.
        /// </summary>
        private readonly Dictionary<string, CALLAZA_Form> callaza_i_htForms = new Dictionary<string, CALLAZA_Form>();

        #endregion

        #region | C O N S T R U C T O R |

        /// <summary>
        /// Stores the identifiers and resolves every directory argument against the start-up path,
        /// so relative names like "Forms" become absolute paths that end with a separator.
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
            , int callaza_a_iTablePrefix)
        {
            callaza_i_sMainCode = callaza_a_sMainCode;
            callaza_i_clsMainAddOn = callaza_a_clsMainAddOn;
            callaza_i_sAddOnName = callaza_a_sAddOnName;
            callaza_i_sPrefixNamespace = callaza_a_sAddOnPrefix;
            callaza_i_sConnectMode = callaza_a_sConnectMode;
            callaza_i_sPrefixNamespace2 = callaza_a_sPrefixNamespace2;
            callaza_i_sAddOnCode = callaza_a_sAddOnCode;
            callaza_i_iTablePrefix = callaza_a_iTablePrefix;

            // adresare su relativne k adresaru spustenia; vsetky (okrem formularov) koncia oddelovacom
            callaza_i_sAddOnStartUpPath = CALLAZA_m_Dir(callaza_a_sApplicationStartUpPath, "");
            // Only the forms path drops its trailing separator; for example "C:\App\Forms\"
            // becomes "C:\App\Forms", so callers join it with Path.Combine.
            callaza_i_sFormsDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sFormsDirectory).TrimEnd(Path.DirectorySeparatorChar);
            callaza_i_sMenuDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sMenuDirectory);
            callaza_i_sCodeListDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sCodeListDirectory);
            callaza_i_sHelpDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sHelpDirectory);
            callaza_i_sMessagesDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sMessagesDirectory);
            callaza_i_sReportsDefaultDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sReportsDirectory);
            // Both start equal; only the current one changes later.
            callaza_i_sReportsDirectoryPath = callaza_i_sReportsDefaultDirectoryPath;
            callaza_i_sRptDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sRptDirectory);
            callaza_i_sSchemaDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sSchemaDirectory);
            callaza_i_sSqlSourceDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sSqlSourceDirectory);
            callaza_i_sImagesDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sImagesDirectory);
            callaza_i_sTemplatesDirectoryPath = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_a_sTemplatesDirectory);

            // spravy a jazyk klienta
            CALLAZA_Lang.CALLAZA_m_SetMessagesDirectory(callaza_i_sMessagesDirectoryPath);
            // Runs after the messages directory is set so the chosen language applies to that
            // directory; skipped when the main add-on has no application yet.
            if (CALLAZA_p_SboApplication != null) CALLAZA_m_LanguageChanged();
        }

        #endregion

        #region | P R O P E R T I E S |

        public CALLAZA_MainAddOn CALLAZA_p_MainAddOn { get { return callaza_i_clsMainAddOn; } }
        /// <summary>
        /// Pass-through to the main add-on; each call reads the current connection rather than a
        /// cached one.
        /// </summary>
        public SAPbouiCOM.Application CALLAZA_p_SboApplication { get { return callaza_i_clsMainAddOn.CALLAZA_p_SboApplication; } }
        public SAPbobsCOM.Company CALLAZA_p_SboCompany { get { return callaza_i_clsMainAddOn.CALLAZA_p_SboCompany; } }

        public string CALLAZA_p_MainCode { get { return callaza_i_sMainCode; } }
        public string CALLAZA_p_AddOnName { get { return callaza_i_sAddOnName; } }
        public string CALLAZA_p_ConnectMode { get { return callaza_i_sConnectMode; } }
        public string CALLAZA_p_AddOnCode { get { return callaza_i_sAddOnCode; } }
        public string CALLAZA_p_PrefixNamespace { get { return callaza_i_sPrefixNamespace; } }
        public string CALLAZA_p_PrefixNamespace2 { get { return callaza_i_sPrefixNamespace2; } }
        public int CALLAZA_p_TablePrefix { get { return callaza_i_iTablePrefix; } }

        public string CALLAZA_p_ProjectNamespace
        {
            get { return callaza_i_sProjectNamespace; }
            set { callaza_i_sProjectNamespace = value; }
        }

        public string CALLAZA_p_AddOnStartUpPath { get { return callaza_i_sAddOnStartUpPath; } }
        /// <summary>adresar formularov (BEZ oddelovaca na konci)</summary>
        public string CALLAZA_p_FormsDirectoryPath { get { return callaza_i_sFormsDirectoryPath; } }
        public string CALLAZA_p_MenuDirectoryPath { get { return callaza_i_sMenuDirectoryPath; } }
        public string CALLAZA_p_CodeListDirectoryPath { get { return callaza_i_sCodeListDirectoryPath; } }
        public string CALLAZA_p_HelpDirectoryPath { get { return callaza_i_sHelpDirectoryPath; } }
        public string CALLAZA_p_MessagesDirectoryPath { get { return callaza_i_sMessagesDirectoryPath; } }
        public string CALLAZA_p_ReportsDirectoryPath { get { return callaza_i_sReportsDirectoryPath; } }
        public string CALLAZA_p_RptDirectoryPath { get { return callaza_i_sRptDirectoryPath; } }
        public string CALLAZA_p_SchemaDirectoryPath { get { return callaza_i_sSchemaDirectoryPath; } }
        public string CALLAZA_p_SqlSourceDirectoryPath { get { return callaza_i_sSqlSourceDirectoryPath; } }
        public string CALLAZA_p_ImagesDirectoryPath { get { return callaza_i_sImagesDirectoryPath; } }
        public string CALLAZA_p_TemplatesDirectoryPath { get { return callaza_i_sTemplatesDirectoryPath; } }

        /// <summary>
        /// Fixed file extensions used when building resource file names, for example the form
        /// definition path in CALLAZA_m_CreateForm.
        /// </summary>
        public string CALLAZA_p_FormExtension { get { return ".srf"; } }
        public string CALLAZA_p_MenuExtension { get { return ".xml"; } }
        public string CALLAZA_p_MenuSchemaExtension { get { return ".xsd"; } }
        public string CALLAZA_p_SqlSourceExtension { get { return ".xml"; } }
        public string CALLAZA_p_RptExtension { get { return ".rpt"; } }
        public string CALLAZA_p_SchemaExtension { get { return ".xsd"; } }

        /// <summary>nazov (bez "@") tabulky verzii segmentov</summary>
        public string CALLAZA_p_TableSEGMXX
        {
            // Example: prefix "AB" and table prefix 7 give "ABSEGM07"; the invariant culture keeps
            // the two-digit padding independent of the thread culture.
            get { return callaza_i_sPrefixNamespace + "SEGM" + callaza_i_iTablePrefix.ToString("00", CultureInfo.InvariantCulture); }
        }

        /// <summary>nazov (bez "@") tabulky nastaveni add-onu (nastavenia DF: vystupny adresar, prihlasenie k zostavam)</summary>
        public string CALLAZA_p_TableNastavenia { get { return callaza_i_sPrefixNamespace + "MNAS"; } }

        public string CALLAZA_p_DecimalSeparator { get { return callaza_i_clsMainAddOn.CALLAZA_p_DecimalSeparator; } }
        public string CALLAZA_p_ThousandSeparator { get { return callaza_i_clsMainAddOn.CALLAZA_p_ThousandSeparator; } }

        /// <summary>
        /// Set by CALLAZA_m_CreateForm and reset to null by the item event handler when this form
        /// unloads.
        /// </summary>
        public CALLAZA_Form CALLAZA_p_Form
        {
            get { return callaza_i_clsForm; }
            set { callaza_i_clsForm = value; }
        }

        /// <summary>
        /// Replaced by CALLAZA_m_RefreshMenu; menu events for the segment go to this object.
        /// </summary>
        public CALLAZA_Menu CALLAZA_p_Menu
        {
            get { return callaza_i_clsMenu; }
            set { callaza_i_clsMenu = value; }
        }

        public string CALLAZA_p_UserName { get; set; } = "";
        public string CALLAZA_p_ApplicationMode { get; set; } = "";
        public TextWriter CALLAZA_p_LogDEBUGDF { get; set; }
        public bool CALLAZA_p_Sec { get; set; }
        /// <summary>
        /// Read by CALLAZA_m_UseDemoSetting; while false the licence service is never called.
        /// </summary>
        public bool CALLAZA_p_VerifyLicence { get; set; }

        // definicie add-onu (zdroj Resources.CALLAZA_Addon.xml)
        public DataSet CALLAZA_p_AddOnDataset { get; set; }
        public string CALLAZA_p_AddOnOwner { get; set; } = "";
        public string CALLAZA_p_AddOnOldPath { get; set; } = "";
        public string CALLAZA_p_AddOnOldName { get; set; } = "";
        public string CALLAZA_p_AddOnVersion { get; set; } = "";
        /// <summary>
        /// These file versions are written to the version table by CALLAZA_m_TestCompany once all
        /// objects exist.
        /// </summary>
        public string CALLAZA_p_CompanyFileVersion { get; set; } = "";
        public string CALLAZA_p_CompanySPFileVersion { get; set; } = "";
        public string CALLAZA_p_CompanyOBFileVersion { get; set; } = "";
        public string CALLAZA_p_CompanyTDBFileVersion { get; set; } = "";
        public DataSet CALLAZA_p_CompanyDataset { get; set; }
        public DataSet CALLAZA_p_SPDataset { get; set; }
        public DataSet CALLAZA_p_OBDataset { get; set; }

        // stav verzii a testov (CALLAZA.MAJETOK.CALLAZA_AddOn.CALLAZA_m_GetDBInfo)
        public bool CALLAZA_p_AddonVersionChanged { get; set; }
        public bool CALLAZA_p_CompanyTestOK { get; set; }
        public bool CALLAZA_p_CompanySPTestOK { get; set; }
        public bool CALLAZA_p_CompanyOBTestOK { get; set; }
        public bool CALLAZA_p_CompanyCLTestOK { get; set; }
        public bool CALLAZA_p_CompanyTDBTestOK { get; set; }
        public string CALLAZA_p_CompanyCLVersionEx { get; set; } = "";
        public string CALLAZA_p_CompanyCLVersionReq { get; set; } = "";
        public bool CALLAZA_p_CLCTestOK { get; set; }
        public string CALLAZA_p_CLCEx { get; set; } = "";
        public string CALLAZA_p_CLCReq { get; set; } = "";
        public bool CALLAZA_p_AddOnWasAllOK { get; set; }
        public bool CALLAZA_p_AddOnWasActive { get; set; }
        public bool CALLAZA_p_AddOnAllOK { get; set; }
        public bool CALLAZA_p_AddOnActive { get; set; }

        // moduly (kod -> "free;demo;popis", "kod;subkod" -> "free;demo;popis")
        public Hashtable CALLAZA_p_Moduls { get; set; } = new Hashtable();
        public Hashtable CALLAZA_p_SubModuls { get; set; } = new Hashtable();

        // registrovane udalosti
        public bool CALLAZA_p_RegisteredAppEvent { get; set; }
        public bool CALLAZA_p_RegisteredMenuEvent { get; set; }
        public bool CALLAZA_p_RegisteredItemEvent { get; set; }
        public bool CALLAZA_p_RegisteredFormDataEvent { get; set; }
        public bool CALLAZA_p_RegisteredRightClickEvent { get; set; }
        public bool CALLAZA_p_RegisteredToolBarEventForSAPFORM { get; set; }

        #endregion

        #region | V I R T U A L |

        /// <summary>
        /// Default returns no menu, so CALLAZA_m_RefreshMenu unloads the old menu and loads nothing
        /// new.
        /// </summary>
        protected virtual CALLAZA_Menu CALLAZA_m_LoaderCallazaMenu(string callaza_a_sMenuName)
        {
            return null;
        }

        /// <summary>
        /// Default returns no form, which makes CALLAZA_m_CreateForm return null without
        /// registering anything.
        /// </summary>
        protected virtual CALLAZA_Form CALLAZA_m_LoaderCallazaForms(string callaza_a_sFormName, object callaza_a_ParentObject)
        {
            return null;
        }

        /// <summary>uprava textu definicie formulara pred nacitanim (napr. meny v popisoch)</summary>
        protected virtual string CALLAZA_m_AssignSboFormEvent(string callaza_a_sFormSRF)
        {
            // Default leaves the form definition text unchanged.
            return callaza_a_sFormSRF;
        }

        /// <summary>pre CALLAZA_Form: text .srf po uprave segmentom (CALLAZA_m_AssignSboFormEvent)</summary>
        internal string CALLAZA_m_AssignSboFormXml(string callaza_a_sFormSRF)
        {
            // Lets form classes get the segment-adjusted definition text without access to the
            // protected virtual method.
            return CALLAZA_m_AssignSboFormEvent(callaza_a_sFormSRF);
        }

        /// <summary>
        /// Client language-change events call this; overrides can add segment work and should still
        /// reach CALLAZA_m_LanguageChanged.
        /// </summary>
        public virtual void CALLAZA_m_LanguageChangedSegment()
        {
            CALLAZA_m_LanguageChanged();
        }

        public virtual void CALLAZA_m_UseDemoSetting()
        {
            // Demo mode is on only when verification is enabled and the service rejects the
            // licence; with verification off the && short-circuits and no service call is made.
            CALLAZA_DEMO.CALLAZA_p_UseDemo = CALLAZA_p_VerifyLicence && !CALLAZA_m_VerifyLicences();
        }

        /// <summary>
        /// Forces demo mode regardless of licences; the F variant below forces it off.
        /// </summary>
        public virtual void CALLAZA_m_UseDemoSettingT()
        {
            CALLAZA_DEMO.CALLAZA_p_UseDemo = true;
        }

        public virtual void CALLAZA_m_UseDemoSettingF()
        {
            CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
        }

        #endregion

        #region | M E T H O D S |

        /// <summary>
        /// Null arguments count as empty. Path.Combine then GetFullPath yield an absolute path, and
        /// a separator is appended if missing. Example: root "C:\App\" with "Reports" gives
        /// "C:\App\Reports\"; an empty dir gives the root itself; an absolute dir replaces the
        /// root.
        /// </summary>
        private static string CALLAZA_m_Dir(string callaza_a_sRoot, string callaza_a_sDir)
        {
            string callaza_loc_sPath = Path.GetFullPath(Path.Combine(callaza_a_sRoot ?? "", callaza_a_sDir ?? ""));
            if (!callaza_loc_sPath.EndsWith(Path.DirectorySeparatorChar.ToString())) callaza_loc_sPath += Path.DirectorySeparatorChar;
            return callaza_loc_sPath;
        }

        /// <summary>biznis vrstva zakladu (nastavenia, verzie) pre metody tejto triedy</summary>
        private CALLAZA.Base.Bussiness.CALLAZA_Bussiness CALLAZA_p_BaseBussiness
        {
            get
            {
                // Constructed once with this segment as owner; later calls reuse the same
                // instance.
                if (callaza_i_clsBaseBussiness == null) callaza_i_clsBaseBussiness = new CALLAZA.Base.Bussiness.CALLAZA_Bussiness(this);
                return callaza_i_clsBaseBussiness;
            }
        }

        /// <summary>Nacita menu segmentu (CALLAZA_m_LoaderCallazaMenu) a vytvori jeho polozky v klientovi.</summary>
        public void CALLAZA_m_RefreshMenu()
        {
            // The previous menu is unloaded first so its items are gone before the new ones are
            // created under the same UIDs.
            if (callaza_i_clsMenu != null) callaza_i_clsMenu.CALLAZA_m_UnLoadCallazaMenu();
            // If the loader returns null, the field keeps the old, already unloaded menu object.
            CALLAZA_Menu callaza_loc_clsMenu = CALLAZA_m_LoaderCallazaMenu(callaza_i_sPrefixNamespace + "SAPMENU");
            if (callaza_loc_clsMenu != null)
            {
                callaza_i_clsMenu = callaza_loc_clsMenu;
                // Info groups are set before the items are loaded.
                callaza_i_clsMenu.CALLAZA_m_SetMenuInfoGroups();
                callaza_i_clsMenu.CALLAZA_m_LoadCallazaMenu();
            }
        }

        /// <summary>zmena jazyka klienta: jazyk sprav a menu</summary>
        public void CALLAZA_m_LanguageChanged()
        {
            string callaza_loc_sLng;
            // Slovak and Czech clients get their own message language; every other client language
            // falls back to English.
            switch (CALLAZA_p_SboApplication.Language)
            {
                case BoLanguages.ln_Slovak_Sk: callaza_loc_sLng = "SK"; break;
                case BoLanguages.ln_Czech_Cz: callaza_loc_sLng = "CZ"; break;
                default: callaza_loc_sLng = "EN"; break;
            }
            // Shared static setting, so it affects all messages read through CALLAZA_Lang.
            CALLAZA_Lang.CALLAZA_p_MessagesLng = callaza_loc_sLng;
        }

        public void CALLAZA_m_SetCultureInfoUS()
        {
            // Changes only the calling thread's culture, which affects later number and date
            // formatting on that thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Formulare segmentu, ktore v klientovi zostali otvorene z predchadzajuceho spustenia add-onu,
        /// nemaju obsluhu: true = zatvorit ich.
        /// </summary>
        public void CALLAZA_m_HandleUserForms(bool callaza_a_bDelete)
        {
            // Nothing happens when the caller passes false or when no client application is
            // connected.
            if (!callaza_a_bDelete || CALLAZA_p_SboApplication == null) return;
            // Forms are collected first and closed afterwards, so the client's Forms collection is
            // not changed while it is being enumerated.
            ArrayList callaza_loc_alClose = new ArrayList();
            foreach (SAPbouiCOM.Form callaza_loc_sboForm in CALLAZA_p_SboApplication.Forms)
            {
                // A form counts as orphaned when its type starts with the segment prefix and its
                // UID is not in the registry of forms this instance created.
                if (callaza_loc_sboForm.TypeEx.StartsWith(callaza_i_sPrefixNamespace) && !callaza_i_htForms.ContainsKey(callaza_loc_sboForm.UniqueID))
                    callaza_loc_alClose.Add(callaza_loc_sboForm);
            }
            foreach (SAPbouiCOM.Form callaza_loc_sboForm in callaza_loc_alClose) callaza_loc_sboForm.Close();
        }

        /// <summary>
        /// Vystupny adresar zostav podla nastavenia add-onu (U_CALLAZA_OUT tabulky nastaveni);
        /// prazdne nastavenie = predvoleny adresar Reports.
        /// </summary>
        public void CALLAZA_m_HandleUserReports()
        {
            string callaza_loc_sDir = "";
            try
            {
                // Any failure reading the setting is treated as no setting, so the default
                // directory is used.
                callaza_loc_sDir = CALLAZA_p_BaseBussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_OUT");
            }
            catch (Exception) { callaza_loc_sDir = ""; }

            // Empty or whitespace-only setting restores the default directory, undoing any earlier
            // redirect.
            if (callaza_loc_sDir.Trim() == "")
            {
                callaza_i_sReportsDirectoryPath = callaza_i_sReportsDefaultDirectoryPath;
                return;
            }
            // A relative setting is resolved under the start-up path and an absolute one is used
            // as is; CreateDirectory does nothing if the directory already exists, but can throw
            // if the path is invalid.
            callaza_loc_sDir = CALLAZA_m_Dir(callaza_i_sAddOnStartUpPath, callaza_loc_sDir.Trim());
            Directory.CreateDirectory(callaza_loc_sDir);
            callaza_i_sReportsDirectoryPath = callaza_loc_sDir;
        }

        #endregion


        #region | F O R M S |

        /// <summary>
        /// Vytvori formular segmentu (CALLAZA_m_LoaderCallazaForms), zaregistruje ho pod UID formulara
        /// SAP a spusti jeho nacitanie. Treti argument (zobrazit) volajuci davaju true alebo null:
        /// formular sa zobrazi v kazdom pripade.
        /// </summary>
        public CALLAZA_Form CALLAZA_m_CreateForm(string callaza_a_sFormName, object callaza_a_ParentObject, object callaza_a_oShow = null)
        {
            // The previous form is kept so that a loader returning that same object is recognised
            // as already loaded and is not registered or loaded again.
            CALLAZA_Form callaza_loc_clsBefore = callaza_i_clsForm;
            CALLAZA_Form callaza_loc_clsForm = CALLAZA_m_LoaderCallazaForms(callaza_a_sFormName, callaza_a_ParentObject);
            // neznamy nazov: zavadzac vrati predchadzajuci formular, ktory je uz nacitany
            if (callaza_loc_clsForm == null || callaza_loc_clsForm == callaza_loc_clsBefore) return callaza_loc_clsForm;
            callaza_i_clsForm = callaza_loc_clsForm;

            // The SAPFORM handler is not put in the registry; it has no SAP form of its own and
            // only serves unregistered forms.
            if (string.Equals(callaza_a_sFormName, callaza_i_sPrefixNamespace + "SAPFORM", StringComparison.OrdinalIgnoreCase))
            {
                // formular bez vlastneho formulara SAP (CALLAZA_SAPFORM) obsluhuje formulare klienta
                callaza_i_clsSapForm = callaza_loc_clsForm;
            }
            else if (callaza_loc_clsForm.CALLAZA_p_SboForm == null)
            {
                // The message names the expected .srf path, e.g. forms directory plus "ABX" +
                // ".srf", and is shown in the status bar before the exception propagates to the
                // caller.
                string callaza_loc_sMsg = "Form definition not found: " + Path.Combine(callaza_i_sFormsDirectoryPath, callaza_a_sFormName + CALLAZA_p_FormExtension);
                CALLAZA_p_SboApplication.StatusBar.SetText(callaza_loc_sMsg, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                throw new FileNotFoundException(callaza_loc_sMsg);
            }
            else
            {
                // Indexer assignment, so a reused UID replaces the earlier entry instead of
                // throwing.
                callaza_i_htForms[callaza_loc_clsForm.CALLAZA_p_SboForm.UniqueID] = callaza_loc_clsForm;
            }
            // Registration happens before OnFormLoad so events raised while the form loads already
            // find it in the registry.
            callaza_loc_clsForm.CALLAZA_m_OnFormLoad();
            return callaza_loc_clsForm;
        }

        /// <summary>otvoreny formular segmentu podla UID formulara SAP (null = nie je nas)</summary>
        public CALLAZA_Form CALLAZA_m_GetForm(string callaza_a_sFormUID)
        {
            CALLAZA_Form callaza_loc_clsForm;
            // Null UID or unknown UID both give null, which the event handlers read as not a
            // segment form.
            if (callaza_a_sFormUID != null && callaza_i_htForms.TryGetValue(callaza_a_sFormUID, out callaza_loc_clsForm)) return callaza_loc_clsForm;
            return null;
        }

        #endregion

        #region | E V E N T S |

        /// <summary>
        /// Guards that keep each client event from being subscribed twice; repeated calls only add
        /// handlers not yet attached.
        /// </summary>
        private bool callaza_i_bAppEventOn, callaza_i_bMenuEventOn, callaza_i_bItemEventOn, callaza_i_bFormDataEventOn, callaza_i_bRightClickEventOn;

        /// <summary>Prihlasi obsluhu udalosti klienta (AppEvent, MenuEvent, ItemEvent, FormDataEvent, RightClickEvent).</summary>
        public void CALLAZA_m_RegistryEvents(bool callaza_a_bAppEvent, bool callaza_a_bMenuEvent, bool callaza_a_bItemEvent, bool callaza_a_bFormDataEvent, bool callaza_a_bRightClickEvent)
        {
            // Read once so every subscription below uses the same application object.
            SAPbouiCOM.Application callaza_loc_sboApp = CALLAZA_p_SboApplication;
            if (callaza_a_bAppEvent && !callaza_i_bAppEventOn)
            {
                callaza_loc_sboApp.AppEvent += new _IApplicationEvents_AppEventEventHandler(CALLAZA_m_SboAppEvent);
                callaza_i_bAppEventOn = true;
            }
            if (callaza_a_bMenuEvent && !callaza_i_bMenuEventOn)
            {
                callaza_loc_sboApp.MenuEvent += new _IApplicationEvents_MenuEventEventHandler(CALLAZA_m_SboMenuEvent);
                callaza_i_bMenuEventOn = true;
            }
            if (callaza_a_bItemEvent && !callaza_i_bItemEventOn)
            {
                callaza_loc_sboApp.ItemEvent += new _IApplicationEvents_ItemEventEventHandler(CALLAZA_m_SboItemEvent);
                callaza_i_bItemEventOn = true;
            }
            if (callaza_a_bFormDataEvent && !callaza_i_bFormDataEventOn)
            {
                callaza_loc_sboApp.FormDataEvent += new _IApplicationEvents_FormDataEventEventHandler(CALLAZA_m_SboFormDataEvent);
                callaza_i_bFormDataEventOn = true;
            }
            if (callaza_a_bRightClickEvent && !callaza_i_bRightClickEventOn)
            {
                callaza_loc_sboApp.RightClickEvent += new _IApplicationEvents_RightClickEventEventHandler(CALLAZA_m_SboRightClickEvent);
                callaza_i_bRightClickEventOn = true;
            }

            // vystupny adresar zostav z nastaveni aktivneho segmentu
            CALLAZA_m_HandleUserReports();
        }

        /// <summary>
        /// Shows only the exception message in the status bar; the event handlers use it so no
        /// exception escapes into the client.
        /// </summary>
        private void CALLAZA_m_ShowError(Exception callaza_a_ex)
        {
            CALLAZA_p_SboApplication.StatusBar.SetText(callaza_a_ex.Message, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
        }

        private void CALLAZA_m_SboItemEvent(string FormUID, ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Defaults to letting the client continue; only a form handler can set it to false.
            BubbleEvent = true;
            try
            {
                CALLAZA_Form callaza_loc_clsForm = CALLAZA_m_GetForm(FormUID);
                if (callaza_loc_clsForm != null)
                {
                    callaza_loc_clsForm.CALLAZA_m_OnItemEvent(ref pVal, out BubbleEvent);
                    // After the client unloads a registered form, its entry is removed and the
                    // current-form field is cleared if it pointed to it, so later events with a
                    // reused UID do not reach a dead form.
                    if (pVal.EventType == BoEventTypes.et_FORM_UNLOAD && !pVal.BeforeAction)
                    {
                        callaza_i_htForms.Remove(FormUID);
                        if (callaza_i_clsForm == callaza_loc_clsForm) callaza_i_clsForm = null;
                    }
                }
                else if (callaza_i_clsSapForm != null)
                {
                    // Forms that are not registered, including standard client forms, go to the
                    // SAPFORM handler when one exists.
                    callaza_i_clsSapForm.CALLAZA_m_OnItemEvent(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception ex) { CALLAZA_m_ShowError(ex); }
        }

        private void CALLAZA_m_SboMenuEvent(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // Menu UIDs starting with prefix + add-on code belong to the segment menu; those
                // never reach form handlers, even when no menu is loaded.
                if (pVal.MenuUID.StartsWith(callaza_i_sPrefixNamespace + callaza_i_sAddOnCode))
                {
                    if (callaza_i_clsMenu != null) callaza_i_clsMenu.CALLAZA_m_OnMenuEvent(ref pVal, out BubbleEvent);
                    return;
                }
                SAPbouiCOM.Form callaza_loc_sboForm = null;
                // Reading the active form can throw when no form is open; that case is treated as
                // having no active form.
                try { callaza_loc_sboForm = CALLAZA_p_SboApplication.Forms.ActiveForm; }
                catch (Exception) { callaza_loc_sboForm = null; }
                CALLAZA_Form callaza_loc_clsForm = callaza_loc_sboForm == null ? null : CALLAZA_m_GetForm(callaza_loc_sboForm.UniqueID);
                // Other menu commands go only to the active form, and only if it is a registered
                // segment form.
                if (callaza_loc_clsForm != null) callaza_loc_clsForm.CALLAZA_m_OnMenuEvent(ref pVal, out BubbleEvent);
            }
            catch (Exception ex) { CALLAZA_m_ShowError(ex); }
        }

        private void CALLAZA_m_SboRightClickEvent(ref ContextMenuInfo eventInfo, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                CALLAZA_Form callaza_loc_clsForm = CALLAZA_m_GetForm(eventInfo.FormUID);
                if (callaza_loc_clsForm != null) callaza_loc_clsForm.CALLAZA_m_OnRightClickEvent(ref eventInfo, out BubbleEvent);
            }
            catch (Exception ex) { CALLAZA_m_ShowError(ex); }
        }

        private void CALLAZA_m_SboFormDataEvent(ref BusinessObjectInfo BusinessObjectInfo, out bool BubbleEvent)
        {
            // formulare segmentu pracuju s vlastnymi tabulkami, udalosti dat formularov SAP neobsluhuju
            BubbleEvent = true;
        }

        private void CALLAZA_m_SboAppEvent(BoAppEventTypes EventType)
        {
            switch (EventType)
            {
                // Language errors are reported in the status bar, the other events are not
                // affected.
                case BoAppEventTypes.aet_LanguageChanged:
                    try { CALLAZA_m_LanguageChangedSegment(); }
                    catch (Exception ex) { CALLAZA_m_ShowError(ex); }
                    break;
                case BoAppEventTypes.aet_ShutDown:
                case BoAppEventTypes.aet_CompanyChanged:
                case BoAppEventTypes.aet_ServerTerminition:
                    // Shutdown, company change and server termination disconnect the DI company if
                    // connected, ignoring any error, and then end the Windows Forms message loop
                    // so the process can exit.
                    try { if (CALLAZA_p_SboCompany.Connected) CALLAZA_p_SboCompany.Disconnect(); }
                    catch (Exception) { }
                    System.Windows.Forms.Application.Exit();
                    break;
            }
        }

        #endregion

        #region | C O M P A N Y |

        /// <summary>
        /// Vytvori chybajuce uzivatelske tabulky, polia a objekty opisane zdrojom Resources.CALLAZA_Company.xml
        /// (tabulky "table", "field", "value", "udo"). Ked su vsetky, zapise do tabulky verzii segmentu
        /// nove verzie a segment oznaci ako aktivny: dalsie spustenie add-onu najde verziu nezmenenu.
        /// </summary>
        public bool CALLAZA_m_TestCompany(DataSet callaza_a_dsCompany)
        {
            // Result accumulates with &=, so one failure does not stop the remaining objects from
            // being tried but does block the version update.
            bool callaza_loc_bOK = true;
            SAPbobsCOM.Company callaza_loc_sboCompany = CALLAZA_p_SboCompany;
            // Counts attempted creations, including failed ones; existing objects are skipped and
            // not counted.
            int callaza_loc_iCreated = 0;

            if (callaza_a_dsCompany.Tables.Contains("table"))
            {
                foreach (DataRow callaza_loc_row in callaza_a_dsCompany.Tables["table"].Rows)
                {
                    // A fresh metadata object is taken for each row.
                    SAPbobsCOM.UserTablesMD callaza_loc_sboTable = (SAPbobsCOM.UserTablesMD)callaza_loc_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables);
                    // Table names may be written with or without "@"; the API expects them without
                    // it.
                    string callaza_loc_sName = CALLAZA_m_Col(callaza_loc_row, "name").TrimStart('@');
                    if (callaza_loc_sboTable.GetByKey(callaza_loc_sName)) continue;
                    callaza_loc_sboTable.TableName = callaza_loc_sName;
                    callaza_loc_sboTable.TableDescription = CALLAZA_m_Col(callaza_loc_row, "description");
                    // The type must be an enum member name; any other text makes Enum.Parse throw,
                    // which ends the whole method.
                    if (CALLAZA_m_Col(callaza_loc_row, "type") != "")
                        callaza_loc_sboTable.TableType = (SAPbobsCOM.BoUTBTableType)Enum.Parse(typeof(SAPbobsCOM.BoUTBTableType), CALLAZA_m_Col(callaza_loc_row, "type"));
                    callaza_loc_bOK &= CALLAZA_m_CheckDI(callaza_loc_sboTable.Add(), "@" + callaza_loc_sName);
                    callaza_loc_iCreated++;
                }
            }

            if (callaza_a_dsCompany.Tables.Contains("field"))
            {
                Hashtable callaza_loc_htFields = new Hashtable();
                // Existing user fields are read once into a set of uppercase "TABLE.ALIAS" keys,
                // so each row is checked without another query.
                SAPbobsCOM.Recordset callaza_loc_rs = (SAPbobsCOM.Recordset)callaza_loc_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                callaza_loc_rs.DoQuery("SELECT \"TableID\", \"AliasID\" FROM \"CUFD\"");
                while (!callaza_loc_rs.EoF)
                {
                    callaza_loc_htFields[(callaza_loc_rs.Fields.Item(0).Value + "." + callaza_loc_rs.Fields.Item(1).Value).ToUpperInvariant()] = true;
                    callaza_loc_rs.MoveNext();
                }

                foreach (DataRow callaza_loc_row in callaza_a_dsCompany.Tables["field"].Rows)
                {
                    string callaza_loc_sTable = CALLAZA_m_Col(callaza_loc_row, "table");
                    // uzivatelske tabulky s "@", systemove (OITM, OJDT ...) bez neho
                    if (!callaza_loc_sTable.StartsWith("@") && callaza_loc_sTable.StartsWith(callaza_i_sPrefixNamespace)) callaza_loc_sTable = "@" + callaza_loc_sTable;
                    string callaza_loc_sName = CALLAZA_m_Col(callaza_loc_row, "name");
                    // A "U_" prefix is dropped because the alias is stored without it; "U_CODE"
                    // becomes "CODE".
                    if (callaza_loc_sName.StartsWith("U_")) callaza_loc_sName = callaza_loc_sName.Substring(2);
                    if (callaza_loc_htFields.ContainsKey((callaza_loc_sTable + "." + callaza_loc_sName).ToUpperInvariant())) continue;

                    SAPbobsCOM.UserFieldsMD callaza_loc_sboField = (SAPbobsCOM.UserFieldsMD)callaza_loc_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
                    callaza_loc_sboField.TableName = callaza_loc_sTable;
                    callaza_loc_sboField.Name = callaza_loc_sName;
                    // An empty description falls back to the field name.
                    callaza_loc_sboField.Description = CALLAZA_m_Col(callaza_loc_row, "description") == "" ? callaza_loc_sName : CALLAZA_m_Col(callaza_loc_row, "description");
                    // Codes M, N, D and B choose memo, numeric, date and float; empty or any other
                    // code gives alphanumeric.
                    switch (CALLAZA_m_Col(callaza_loc_row, "type"))
                    {
                        case "M": callaza_loc_sboField.Type = SAPbobsCOM.BoFieldTypes.db_Memo; break;
                        case "N": callaza_loc_sboField.Type = SAPbobsCOM.BoFieldTypes.db_Numeric; break;
                        case "D": callaza_loc_sboField.Type = SAPbobsCOM.BoFieldTypes.db_Date; break;
                        case "B": callaza_loc_sboField.Type = SAPbobsCOM.BoFieldTypes.db_Float; break;
                        default: callaza_loc_sboField.Type = SAPbobsCOM.BoFieldTypes.db_Alpha; break;
                    }
                    // podtyp ako v SAP (EditType): S suma, P cena, Q mnozstvo, R kurz, % percento, T cas ...
                    string callaza_loc_sSubType = CALLAZA_m_Col(callaza_loc_row, "subtype");
                    // The first character's code is cast to the enum, so "S" becomes 83; only the
                    // first character is used.
                    if (callaza_loc_sSubType != "") callaza_loc_sboField.SubType = (SAPbobsCOM.BoFldSubTypes)(int)callaza_loc_sSubType[0];
                    // The size must be an integer in invariant format; other text makes int.Parse
                    // throw.
                    if (CALLAZA_m_Col(callaza_loc_row, "size") != "") callaza_loc_sboField.EditSize = int.Parse(CALLAZA_m_Col(callaza_loc_row, "size"), CultureInfo.InvariantCulture);
                    callaza_loc_sboField.DefaultValue = CALLAZA_m_Col(callaza_loc_row, "default");
                    // Only "Y" makes the field mandatory.
                    callaza_loc_sboField.Mandatory = CALLAZA_m_Col(callaza_loc_row, "mandatory") == "Y" ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;
                    callaza_loc_sboField.LinkedTable = CALLAZA_m_Col(callaza_loc_row, "linked");

                    if (callaza_a_dsCompany.Tables.Contains("value"))
                    {
                        // The first matching value fills the entry the object starts with; each
                        // later one appends a new entry with Add before setting it.
                        bool callaza_loc_bFirst = true;
                        foreach (DataRow callaza_loc_rowValue in callaza_a_dsCompany.Tables["value"].Rows)
                        {
                            // Tables match with "@" ignored on both sides, but field names must
                            // match the field row's name exactly as written, including any "U_".
                            if (CALLAZA_m_Col(callaza_loc_rowValue, "table").TrimStart('@') != callaza_loc_sTable.TrimStart('@')
                                || CALLAZA_m_Col(callaza_loc_rowValue, "field") != CALLAZA_m_Col(callaza_loc_row, "name")) continue;
                            if (!callaza_loc_bFirst) callaza_loc_sboField.ValidValues.Add();
                            callaza_loc_sboField.ValidValues.Value = CALLAZA_m_Col(callaza_loc_rowValue, "value");
                            callaza_loc_sboField.ValidValues.Description = CALLAZA_m_Col(callaza_loc_rowValue, "description");
                            callaza_loc_bFirst = false;
                        }
                    }
                    // Failures are reported as table + ".U_" + name, for example "@ABX.U_CODE".
                    callaza_loc_bOK &= CALLAZA_m_CheckDI(callaza_loc_sboField.Add(), callaza_loc_sTable + ".U_" + callaza_loc_sName);
                    callaza_loc_iCreated++;
                }
            }

            if (callaza_a_dsCompany.Tables.Contains("udo"))
            {
                foreach (DataRow callaza_loc_row in callaza_a_dsCompany.Tables["udo"].Rows)
                {
                    SAPbobsCOM.UserObjectsMD callaza_loc_sboUdo = (SAPbobsCOM.UserObjectsMD)callaza_loc_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserObjectsMD);
                    // Objects whose code already exists are skipped and not counted.
                    if (callaza_loc_sboUdo.GetByKey(CALLAZA_m_Col(callaza_loc_row, "code"))) continue;
                    callaza_loc_sboUdo.Code = CALLAZA_m_Col(callaza_loc_row, "code");
                    callaza_loc_sboUdo.Name = CALLAZA_m_Col(callaza_loc_row, "name");
                    callaza_loc_sboUdo.TableName = CALLAZA_m_Col(callaza_loc_row, "table").TrimStart('@');
                    // "D" gives a document object; every other value gives master data.
                    callaza_loc_sboUdo.ObjectType = CALLAZA_m_Col(callaza_loc_row, "type") == "D" ? SAPbobsCOM.BoUDOObjType.boud_Document : SAPbobsCOM.BoUDOObjType.boud_MasterData;
                    callaza_loc_sboUdo.CanFind = SAPbobsCOM.BoYesNoEnum.tYES;
                    callaza_loc_bOK &= CALLAZA_m_CheckDI(callaza_loc_sboUdo.Add(), callaza_loc_sboUdo.Code);
                    callaza_loc_iCreated++;
                }
            }

            // Versions are written only when every creation above succeeded, so a partial run is
            // retried on the next start.
            if (callaza_loc_bOK)
            {
                // nove verzie do tabulky verzii segmentu; segment je aktivny od dalsieho spustenia
                Hashtable callaza_loc_htVersions = new Hashtable();
                callaza_loc_htVersions["ad"] = CALLAZA_p_AddOnVersion;
                callaza_loc_htVersions["sp"] = CALLAZA_p_CompanySPFileVersion;
                callaza_loc_htVersions["ob"] = CALLAZA_p_CompanyOBFileVersion;
                callaza_loc_htVersions["tdb"] = CALLAZA_p_CompanyTDBFileVersion;
                callaza_loc_htVersions["cl"] = CALLAZA_p_CompanyCLVersionReq;
                callaza_loc_htVersions["clc"] = CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq;
                callaza_loc_htVersions["akt"] = "Y";
                // The write result becomes the method's result, and the success message is shown
                // only if it succeeded.
                callaza_loc_bOK = CALLAZA_p_BaseBussiness.CALLAZA_m_WriteVersionTable88(CALLAZA_p_TableSEGMXX, callaza_i_sAddOnCode, callaza_loc_htVersions);
                if (callaza_loc_bOK)
                    CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_AddOn", "CALLAZA_m_TestCompany_01")
                        .Replace("%par1%", CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName).Replace("%par2%", CALLAZA_p_AddOnVersion).Replace("%par3%", callaza_loc_iCreated.ToString()), 1, "Ok", "", "");
            }
            return callaza_loc_bOK;
        }

        /// <summary>
        /// Missing column and database null both give ""; other values are converted to text and
        /// trimmed.
        /// </summary>
        private static string CALLAZA_m_Col(DataRow callaza_a_row, string callaza_a_sColumn)
        {
            if (!callaza_a_row.Table.Columns.Contains(callaza_a_sColumn) || callaza_a_row.IsNull(callaza_a_sColumn)) return "";
            return callaza_a_row[callaza_a_sColumn].ToString().Trim();
        }

        private bool CALLAZA_m_CheckDI(int callaza_a_iResult, string callaza_a_sObject)
        {
            // The DI API returns 0 on success; any other value triggers a read of the company's
            // last error.
            if (callaza_a_iResult == 0) return true;
            int callaza_loc_iErr;
            string callaza_loc_sErr;
            CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iErr, out callaza_loc_sErr);
            // The long status-bar message names the object, the error code and its text.
            CALLAZA_p_SboApplication.StatusBar.SetText(callaza_a_sObject + ": " + callaza_loc_iErr + " " + callaza_loc_sErr, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Error);
            return false;
        }

        #endregion

        #region | L I C E N C E |

        /// <summary>Overenie licencii segmentu sluzbou licencii; false = add-on bezi v demo rezime.</summary>
        public bool CALLAZA_m_VerifyLicences()
        {
            string callaza_loc_sMessage;
            // The service checks the main code and add-on code for the connected company database;
            // its message is kept for the warning.
            bool callaza_loc_bOK = CALLAZA.LicenceService.CALLAZA_LicenceService.CALLAZA_m_Verify(callaza_i_sMainCode, callaza_i_sAddOnCode, CALLAZA_p_SboCompany.CompanyDB, out callaza_loc_sMessage);
            if (!callaza_loc_bOK)
            {
                string callaza_loc_sText = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_AddOn", "CALLAZA_m_VerifyLicences_01").Replace("%par1%", CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);
                // A failed check only warns in the status bar; the caller decides the demo mode
                // from the returned value.
                CALLAZA_p_SboApplication.StatusBar.SetText(callaza_loc_sText + " " + callaza_loc_sMessage, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
            }
            return callaza_loc_bOK;
        }

        #endregion

        #region | D I A L O G S |

        /// <summary>
        /// Cesta, ktoru by pouzivatel vybral v dialogu. Klient bez okien: cesta z premennej prostredia
        /// MAJETOK_DIALOG_PATH (relativna k adresaru dialogu); bez nej navrh dialogu (pri otvarani = zrusene, "").
        /// </summary>
        private static string CALLAZA_m_DialogPath(string callaza_a_sDirectory, string callaza_a_sProposal)
        {
            // A missing variable counts as empty.
            string callaza_loc_sPath = Environment.GetEnvironmentVariable("MAJETOK_DIALOG_PATH") ?? "";
            // Without the variable the caller's proposal is returned unchanged.
            if (callaza_loc_sPath == "") return callaza_a_sProposal;
            // Example: directory "C:\Out" and variable "a.txt" give "C:\Out\a.txt"; a rooted
            // variable value is returned as is.
            return Path.IsPathRooted(callaza_loc_sPath) ? callaza_loc_sPath : Path.Combine(callaza_a_sDirectory ?? "", callaza_loc_sPath);
        }

        /// <summary>vyber suboru na citanie ("" = zrusene)</summary>
        public string CALLAZA_m_OpenFileDialog(string callaza_a_sInitialDirectory, string callaza_a_sFilter, string callaza_a_sDefaultExt)
        {
            // The result is the variable path, or "" when it is not set, which callers treat as
            // cancelled.
            return CALLAZA_m_DialogPath(callaza_a_sInitialDirectory, "");
        }

        /// <summary>ulozenie textu do suboru vybraneho v dialogu (navrh: adresar + nazov suboru)</summary>
        public void CALLAZA_m_SaveFileDialog(string callaza_a_sContent, string callaza_a_sInitialDirectory, string callaza_a_sFileName, string callaza_a_sFilter, string callaza_a_sDefaultExt)
        {
            string callaza_loc_sFileName = callaza_a_sFileName ?? "";
            // Adds the default extension only when the name has none, so "report" with "csv"
            // becomes "report.csv" and "report.txt" stays.
            if (callaza_loc_sFileName != "" && Path.GetExtension(callaza_loc_sFileName) == "" && !string.IsNullOrEmpty(callaza_a_sDefaultExt))
                callaza_loc_sFileName += "." + callaza_a_sDefaultExt;
            // Without the variable, a non-empty file name is saved in the initial directory; an
            // empty name gives "" and nothing is written.
            string callaza_loc_sPath = CALLAZA_m_DialogPath(callaza_a_sInitialDirectory, callaza_loc_sFileName == "" ? "" : Path.Combine(callaza_a_sInitialDirectory ?? "", callaza_loc_sFileName));
            if (callaza_loc_sPath == "") return;
            // Overwrites an existing file; a null content writes an empty file.
            File.WriteAllText(callaza_loc_sPath, callaza_a_sContent ?? "");
        }

        /// <summary>vyber adresara ("" = zrusene)</summary>
        public string CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder callaza_a_RootFolder, string callaza_a_sDescription)
        {
            // The special folder's path is the base for a relative variable value; without the
            // variable the result is "".
            return CALLAZA_m_DialogPath(Environment.GetFolderPath(callaza_a_RootFolder), "");
        }

        /// <summary>
        /// Vyber tlaciarne pre tlac etikiet: tlaciaren z premennej prostredia MAJETOK_PRINTER, inak
        /// predvolena tlaciaren systemu ("" = zrusene, nic sa netlaci).
        /// </summary>
        public string CALLAZA_m_PrintBrowserDialog(object callaza_a_oParentForm)
        {
            // A set variable wins over the system default printer.
            string callaza_loc_sPrinter = Environment.GetEnvironmentVariable("MAJETOK_PRINTER") ?? "";
            if (callaza_loc_sPrinter != "") return callaza_loc_sPrinter;
            // Failure to read the default printer gives "", which callers treat as no printing.
            try { return new System.Drawing.Printing.PrinterSettings().PrinterName ?? ""; }
            catch (Exception) { return ""; }
        }

        #endregion
    }
}
