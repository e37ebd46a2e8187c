/*
 * Reads a language-filtered menu description from XML, decrypted first when the add-on runs
 * secured, flattens each top-level tree into a ten-slot ArrayList, and adds, finds or removes
 * matching items in the client's module menu. The load and unload methods freeze the menu, refresh
 * the module menu reference, and call exist, create and delete helpers that share
 * callaza_i_htMenus and the info groups. Creation walks each list depth-first and keeps the last
 * item built at each level as the parent for the next deeper one. Menu clicks are dispatched by
 * UID to checks and form creation, and the base handler runs after them.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Runtime.InteropServices;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Menu;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base;


namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Builds this add-on's menu tree in the client and dispatches its menu clicks. Each menu item
	/// is held as ten consecutive ArrayList slots: [0] level "1".."6", [1] type ("par" while
	/// unresolved, then "POPUP" or "STRING"), [2] UID, [3] caption, [4] CALLAZA_e_MenuInfo, [5]
	/// image file, [6] UID to insert after, [7] module, [8] submodule, [9] demo flag. Every loop in
	/// this class steps by 10 and indexes from that layout.
	/// </summary>
	public class CALLAZA_SAPMENU: CALLAZA_Menu
	{
        #region Premenne

        /// <summary>
        /// Kept from the constructor argument and exposed by CALLAZA_p_AddOn. Every path, flag,
        /// query helper and application call in this class goes through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;

        /// <summary>
        /// Used as the SQL source file name in the constructor and as the form key when language
        /// messages are fetched, so renaming it changes which file and which messages are read.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_SAPMENU";
        /// <summary>
        /// Shared scratch field. CALLAZA_m_EnabledMenuItem builds its message here, and the
        /// two-argument CALLAZA_m_KontrolaNastavenia receives the business check's error text
        /// through it as an out argument.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Parent of every top-level tree. Each load and unload method reassigns it from
        /// CALLAZA_m_GetModuleMenu before touching menus, and every exist, create and delete helper
        /// starts from it.
        /// </summary>
        private SAPbouiCOM.MenuItem callaza_i_sboModuleMenuItem = null;

        /// <summary>
        /// Key is the main menu UID returned by CALLAZA_m_GetMenuDescription; value is that tree's
        /// flat ten-slot list. Hashtable enumeration order is not the insertion order, so separate
        /// trees are processed in no guaranteed order.
        /// </summary>
        private Hashtable callaza_i_htMenus = new Hashtable();
        /// <summary>
        /// These lists group info codes so that create and delete can ask Contains. They stay empty
        /// until CALLAZA_m_SetMenuInfoGroups runs, and then every info check fails.
        /// </summary>
        private ArrayList callaza_i_alInfoNormal = new ArrayList();
        private ArrayList callaza_i_alInfoExtended = new ArrayList();
        private ArrayList callaza_i_alInfoUpgrade = new ArrayList();
        /// <summary>
        /// Set by CALLAZA_m_CreateMenusExtended once it meets any extended item, and cleared by
        /// CALLAZA_m_DeleteMenusExtended. It is the only record that extended items are present,
        /// because CALLAZA_m_ExistMenusExtended does not inspect the client menus.
        /// </summary>
        private bool callaza_i_bMenuUserExtended = false;

        private string callaza_i_sKodCiselnika = "";
        /// <summary>
        /// Caption for a list form opened by the menu dispatcher. It is set together with
        /// callaza_i_sSelectZCiselnika just before that form is created, and it keeps the last
        /// value set.
        /// </summary>
        private string callaza_i_sNazovCiselnika = "";
        /// <summary>
        /// Query text for the generic list forms, taken from the CALLAZA_CLSQL source by index in
        /// the dispatcher. Each case that uses it overwrites it, so the value always belongs to the
        /// last such menu opened.
        /// </summary>
        private string callaza_i_sSelectZCiselnika = "";

        /// <summary>
        /// Query 1 of this class's SQL source, loaded once in the constructor.
        /// CALLAZA_m_KontrolyOstatne runs it and reads its Pocet column.
        /// </summary>
        private string callaza_i_sSelectKontrolaAddonuPreMaj = "";
        /// <summary>
        /// Query 2 of this class's SQL source, loaded once in the constructor. The
        /// CALLAZA_MJ_SystCLTriedyUctovania case runs it and reads its IUO column.
        /// </summary>
        private string callaza_i_sSelectInaUctovaOsnova = "";


        #endregion
        #region Konstruktory a destruktory

        /// <summary>
        /// The add-on is stored before anything else, because the query loads below go through
        /// CALLAZA_p_Bussiness and CALLAZA_p_AddOn, and both read callaza_i_clsAddOn.
        /// </summary>
        public CALLAZA_SAPMENU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMenuName): base(callaza_a_clsAddOn, callaza_a_sMenuName)
		{
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The file path is the add-on's SQL directory, then callaza_i_sFormName, then the
            // configured extension. The second argument picks which query in that file is
            // returned.
            callaza_i_sSelectKontrolaAddonuPreMaj = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
            callaza_i_sSelectInaUctovaOsnova = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
        }

        #endregion
        #region Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// The business object is not cached. Each read goes back to the add-on, so it follows
        /// whatever business object the add-on holds at that moment.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// The flag is also written inside this class. CALLAZA_m_CreateMenusExtended sets it and
        /// CALLAZA_m_DeleteMenusExtended clears it, so an outside setter changes what
        /// CALLAZA_m_ExistMenusExtended reports without touching the client menus.
        /// </summary>
        public bool CALLAZA_p_MenuUserExtended
        {
            get { return callaza_i_bMenuUserExtended; }
            set { callaza_i_bMenuUserExtended = value; }
        }

        public string CALLAZA_p_KodCiselnika
        {
            get { return callaza_i_sKodCiselnika; }
        }

        public string CALLAZA_p_NazovCiselnika
        {
            get { return callaza_i_sNazovCiselnika; }
        }

        /// <summary>
        /// Read-only view of the query chosen by the last menu click that set it. It is empty until
        /// such a click.
        /// </summary>
        public string CALLAZA_p_SelectZCiselnika
        {
            get { return callaza_i_sSelectZCiselnika; }
        }

        #endregion
        #region Metody

        /// <summary>
        /// Fills the three groups used by create and delete. The lists are not cleared first, so a
        /// second call adds duplicates, which does not change any Contains result.
        /// </summary>
        public override void CALLAZA_m_SetMenuInfoGroups()
        {
            try
            {
                // Licence items count as normal, so CALLAZA_m_CreateMenus builds them together
                // with normal items, under the same module permission check.
                callaza_i_alInfoNormal.Add(CALLAZA_e_MenuInfo.Normal);
                callaza_i_alInfoNormal.Add(CALLAZA_e_MenuInfo.Licence);

                // Extended and licence-extended items are built only by
                // CALLAZA_m_CreateMenusExtended and removed only by CALLAZA_m_DeleteMenusExtended.
                callaza_i_alInfoExtended.Add(CALLAZA_e_MenuInfo.Extended);
                callaza_i_alInfoExtended.Add(CALLAZA_e_MenuInfo.LicenceExtended);

                callaza_i_alInfoUpgrade.Add(CALLAZA_e_MenuInfo.Upgrade);
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Builds the base menu. It refreshes the module menu, rereads the menu file for the
        /// current message language into callaza_i_htMenus, and creates items only when none of the
        /// described trees is present yet, so a repeated call does not add items twice.
        /// </summary>
        public override void CALLAZA_m_LoadCallazaMenu()
        {
            try
            {
                // Menu changes are made while frozen. The finally block unfreezes even when
                // reading or creation throws, so the client is not left frozen.
                this.CALLAZA_m_FreezeMenu(true);
                this.callaza_i_sboModuleMenuItem = base.CALLAZA_m_GetModuleMenu();
                // Replaces the previous table outright. A missing, invalid or language-less file
                // gives either an exception or an empty table, and with an empty table nothing is
                // created below.
                this.callaza_i_htMenus = CALLAZA_m_GetMenusDescription(this.CALLAZA_p_MenuFileName, this.CALLAZA_p_MenuSchema, CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);

                // Existence is judged over all trees together. If any one tree is found, no tree
                // is created, including trees that are absent.
                if (!this.CALLAZA_m_ExistMenus())
                {
                    CALLAZA_m_CreateMenus();
                }
            }
            catch (Exception exc) { throw exc; }
            finally { CALLAZA_m_FreezeMenu(false); }
        }

        /// <summary>
        /// Removes every item this object described, then forgets the descriptions. It works from
        /// callaza_i_htMenus as left by the last load, so without a prior load nothing is removed.
        /// </summary>
        public override void CALLAZA_m_UnLoadCallazaMenu()
        {
            try
            {
                this.CALLAZA_m_FreezeMenu(true);               
                this.callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

                // Deletion must run before the Clear below, because the helpers need each tree's
                // flat list and key to find the client items.
                CALLAZA_m_DeleteMenus();

                // After clearing, CALLAZA_m_ExistMenus finds nothing and the extended and delete
                // helpers have nothing to iterate until the next load.
                callaza_i_htMenus.Clear();
            }
            catch (Exception exc) { throw exc; }
            finally { CALLAZA_m_FreezeMenu(false); }
        }

        /// <summary>
        /// Extended items hang under trees built by CALLAZA_m_LoadCallazaMenu, so they are added
        /// only when the base menu exists and the extended flag is still false.
        /// </summary>
        public override void CALLAZA_m_LoadCallazaExtendedMenu()
        {
            try
            {
                this.CALLAZA_m_FreezeMenu(true);
                this.callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

                // CALLAZA_m_ExistMenusExtended only reads the flag. After an outside reset of
                // CALLAZA_p_MenuUserExtended this call tries again, and extended items that
                // already exist are then looked up instead of added.
                if (CALLAZA_m_ExistMenus() && !CALLAZA_m_ExistMenusExtended())
                {
                    CALLAZA_m_CreateMenusExtended();
                }     
            }
            catch (Exception exc) { throw exc; }
            finally { CALLAZA_m_FreezeMenu(false); }
        }

        /// <summary>
        /// Removes only the extended items under each tree and resets the flag. The base items stay
        /// in place.
        /// </summary>
        public override void CALLAZA_m_UnLoadCallazaExtendedMenu()
        {
            try
            {
                this.CALLAZA_m_FreezeMenu(true);
                this.callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

                CALLAZA_m_DeleteMenusExtended();             
            }
            catch (Exception exc) { throw exc; }
            finally { CALLAZA_m_FreezeMenu(false); }
        }

        /// <summary>
        /// Reads the schema and then the data into a DataSet, selects the level1 rows for the
        /// requested language sorted by id, and turns each into one flat ten-slot list keyed by its
        /// main menu UID. A missing table or language is reported by message box and gives an empty
        /// table. Read failures become one exception naming both paths.
        /// </summary>
        private Hashtable CALLAZA_m_GetMenusDescription(string callaza_a_sXmlFilePath, string callaza_a_sXmlSchemaPath, string callaza_a_sLng)
        {
            Hashtable htMenus = new Hashtable();
            string sTableName = "level1";
            DataSet dsMenus = null;
            ArrayList alMenu = new ArrayList();
            FileStream fsEncrypt;
            StringReader srDecrypt;

            try
            {
                dsMenus = new DataSet();

                try
                {
                    // In secured mode the menu file is opened as a stream and decrypted to text
                    // with the fixed first argument shown, then parsed from memory. Otherwise the
                    // file is parsed directly from disk.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_Sec)
                    {
                        fsEncrypt = new FileStream(callaza_a_sXmlFilePath, FileMode.Open, FileAccess.Read);
                        string sdecrypt = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", fsEncrypt);
                        fsEncrypt.Close();

                        // The schema is read before the data, so the tables, columns and
                        // parent-child relations named level1_level2 and so on exist under the
                        // expected names when the rows load.
                        dsMenus.ReadXmlSchema(callaza_a_sXmlSchemaPath);
                        srDecrypt = new StringReader(sdecrypt);
                        dsMenus.ReadXml(srDecrypt, XmlReadMode.Auto);
                        srDecrypt.Close();
                    }
                    else
                    {
                        dsMenus.ReadXmlSchema(callaza_a_sXmlSchemaPath);
                        dsMenus.ReadXml(callaza_a_sXmlFilePath);
                    }
                }
                catch {
                    // Any failure in opening, decrypting or parsing lands here. The original
                    // exception is replaced by this message, which names both paths.
                    throw new Exception("Menu File or Schema not found: " + callaza_a_sXmlFilePath + " / " + callaza_a_sXmlSchemaPath);
                }

                // A file without a level1 table shows a message and returns an empty table instead
                // of throwing, so the caller creates nothing.
                if (dsMenus.Tables.Contains(sTableName))
                {
                    string skey = "";
                    // Rows are sorted by id, so each tree's items keep the file order.
                    // CALLAZA_m_CreateMenus depends on that order to see a parent before its
                    // children.
                    DataRow[] drLevel1 = dsMenus.Tables[sTableName].Select("lng='" + callaza_a_sLng + "'", "id");

                    if (drLevel1.Length > 0)
                    {
                        // Each level1 row becomes one tree, with all its descendants flattened
                        // into the same list.
                        foreach (DataRow row_level1 in drLevel1)
                        {
                            alMenu = CALLAZA_m_GetMenuDescription(row_level1, callaza_a_sLng, out skey);
                            // Hashtable.Add throws on a duplicate key. Two level1 rows whose trees
                            // yield the same main UID, or two that both yield an empty key, stop
                            // the load with an exception.
                            htMenus.Add(skey, alMenu);
                        }                        
                    }
                    else
                    {
                        // When no rows match this language, the user is told and the empty table
                        // is returned.
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Selected Language not found in Menu File!", 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Invalid Menu File!", 1, "", "", "");
                }
             
                return htMenus;
            }
            catch (Exception exc) { throw exc; }
            finally
            {
                // The DataSet can be disposed here because the lists hold only values copied out
                // of its rows.
                if (dsMenus != null) { dsMenus.Dispose(); }
            }
        }

        /// <summary>
        /// Flattens one level1 row and up to five levels of children in depth-first order. Each
        /// item is appended, its type is resolved from whether it has child rows, and then its
        /// child subtree follows before the next sibling. The out parameter receives the first UID
        /// in that order that starts with the add-on's namespace prefix plus code, or stays empty
        /// when none does.
        /// </summary>
        private ArrayList CALLAZA_m_GetMenuDescription(DataRow dr1, string callaza_a_sLng, out string callaza_a_sMainMenu)
        {
            ArrayList alMenu = new ArrayList();
            callaza_a_sMainMenu = "";

            // iLev tracks the level of the items being appended. Each nested loop raises it before
            // visiting children and lowers it afterwards, so siblings are written with the same
            // level string.
            int iLevel = 1;
            int iLev;
            string sLevel1 = "level1";
            string sLevel2 = "level2";
            string sLevel3 = "level3";
            string sLevel4 = "level4";
            string sLevel5 = "level5";
            string sLevel6 = "level6";

            string sMenuItem = "";

            try
            {
                iLev = iLevel;
                // Slots [0] and [1] come first: the level as a string and the placeholder type
                // par. The placeholder is replaced a few lines below, once the child rows are
                // known.
                alMenu.Add(iLev.ToString());
                alMenu.Add("par");
                sMenuItem = dr1.ItemArray.GetValue(dr1.Table.Columns["item"].Ordinal).ToString();
                // Only the first matching UID is kept, because the test requires the key to still
                // be empty. Example: with prefix plus code equal to P, a tree whose level1 UID is
                // a system menu and whose first child's UID is P1 gets P1 as its key.
                callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sMenuItem.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sMenuItem : callaza_a_sMainMenu;                
                alMenu.Add(sMenuItem);
                alMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["txt"].Ordinal));
                // Slot [4] holds the enum, not the text, so later Contains checks against the info
                // groups compare enum values.
                alMenu.Add(this.CALLAZA_m_ConvertStringToMenuInfo(dr1.ItemArray.GetValue(dr1.Table.Columns["info"].Ordinal).ToString()));
                // Slots [5] to [9] hold, in order, the image file name, the UID of the sibling to
                // insert after, the module, the submodule and the demo flag. Each is taken as the
                // cell object from the row.
                alMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["img"].Ordinal));
                alMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["beforeitem"].Ordinal));
                alMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["modul"].Ordinal));
                alMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["submodul"].Ordinal));
                alMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["demo"].Ordinal));

                // Child rows come through the relation named from the two table names, so the
                // schema must define a relation named this way for each level.
                DataRow[] drLevel2 = dr1.GetChildRows(sLevel1 + "_" + sLevel2);
                if (drLevel2.Length == 0)
                {
                    // Only the entry just appended is still par at this level, because earlier
                    // entries were resolved when they were added. Example: a level1 item with two
                    // level2 children becomes POPUP, and a level2 child with no level3 rows
                    // becomes STRING.
                    for (int i = 0; i < alMenu.Count; i = i + 10)
                    {
                        if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                        {
                            alMenu[i + 1] = "STRING";
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < alMenu.Count; i = i + 10)
                    {
                        if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                        {
                            alMenu[i + 1] = "POPUP";
                        }
                    }
                }

                // Raised before the children so they are written one level deeper. The matching
                // decrease follows the loop.
                iLev = iLev + 1;
                foreach (DataRow dr2 in drLevel2)
                {
                    alMenu.Add(iLev.ToString());
                    alMenu.Add("par");
                    sMenuItem = dr2.ItemArray.GetValue(dr2.Table.Columns["item"].Ordinal).ToString();
                    callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sMenuItem.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sMenuItem : callaza_a_sMainMenu;                    
                    alMenu.Add(sMenuItem);
                    alMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["txt"].Ordinal));
                    alMenu.Add(this.CALLAZA_m_ConvertStringToMenuInfo(dr2.ItemArray.GetValue(dr2.Table.Columns["info"].Ordinal).ToString()));
                    alMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["img"].Ordinal));
                    alMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["beforeitem"].Ordinal));
                    alMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["modul"].Ordinal));
                    alMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["submodul"].Ordinal));
                    alMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["demo"].Ordinal));

                    // Same pattern as one level up: the child is appended, resolved to POPUP or
                    // STRING from its own children, and then its subtree is appended.
                    DataRow[] drLevel3 = dr2.GetChildRows(sLevel2 + "_" + sLevel3);
                    if (drLevel3.Length == 0)
                    {
                        for (int i = 0; i < alMenu.Count; i = i + 10)
                        {
                            if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                            {
                                alMenu[i + 1] = "STRING";
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < alMenu.Count; i = i + 10)
                        {
                            if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                            {
                                alMenu[i + 1] = "POPUP";
                            }
                        }
                    }

                    iLev = iLev + 1;
                    foreach (DataRow dr3 in drLevel3)
                    {
                        alMenu.Add(iLev.ToString());
                        alMenu.Add("par");
                        sMenuItem = dr3.ItemArray.GetValue(dr3.Table.Columns["item"].Ordinal).ToString();
                        callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sMenuItem.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sMenuItem : callaza_a_sMainMenu;                        
                        alMenu.Add(sMenuItem);
                        alMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["txt"].Ordinal));
                        alMenu.Add(this.CALLAZA_m_ConvertStringToMenuInfo(dr3.ItemArray.GetValue(dr3.Table.Columns["info"].Ordinal).ToString()));
                        alMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["img"].Ordinal));
                        alMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["beforeitem"].Ordinal));
                        alMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["modul"].Ordinal));
                        alMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["submodul"].Ordinal));
                        alMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["demo"].Ordinal));

                        DataRow[] drLevel4 = dr3.GetChildRows(sLevel3 + "_" + sLevel4);
                        if (drLevel4.Length == 0)
                        {
                            for (int i = 0; i < alMenu.Count; i = i + 10)
                            {
                                if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                                {
                                    alMenu[i + 1] = "STRING";
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < alMenu.Count; i = i + 10)
                            {
                                if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                                {
                                    alMenu[i + 1] = "POPUP";
                                }
                            }
                        }

                        iLev = iLev + 1;
                        foreach (DataRow dr4 in drLevel4)
                        {
                            alMenu.Add(iLev.ToString());
                            alMenu.Add("par");
                            sMenuItem = dr4.ItemArray.GetValue(dr4.Table.Columns["item"].Ordinal).ToString();
                            callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sMenuItem.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sMenuItem : callaza_a_sMainMenu;                            
                            alMenu.Add(sMenuItem);
                            alMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["txt"].Ordinal));
                            alMenu.Add(this.CALLAZA_m_ConvertStringToMenuInfo(dr4.ItemArray.GetValue(dr4.Table.Columns["info"].Ordinal).ToString()));
                            alMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["img"].Ordinal));
                            alMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["beforeitem"].Ordinal));
                            alMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["modul"].Ordinal));
                            alMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["submodul"].Ordinal));
                            alMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["demo"].Ordinal));

                            DataRow[] drLevel5 = dr4.GetChildRows(sLevel4 + "_" + sLevel5);
                            if (drLevel5.Length == 0)
                            {
                                for (int i = 0; i < alMenu.Count; i = i + 10)
                                {
                                    if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                                    {
                                        alMenu[i + 1] = "STRING";
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < alMenu.Count; i = i + 10)
                                {
                                    if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                                    {
                                        alMenu[i + 1] = "POPUP";
                                    }
                                }
                            }

                            iLev = iLev + 1;
                            foreach (DataRow dr5 in drLevel5)
                            {
                                alMenu.Add(iLev.ToString());
                                alMenu.Add("par");
                                sMenuItem = dr5.ItemArray.GetValue(dr5.Table.Columns["item"].Ordinal).ToString();
                                callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sMenuItem.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sMenuItem : callaza_a_sMainMenu;                                
                                alMenu.Add(sMenuItem);
                                alMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["txt"].Ordinal));
                                alMenu.Add(this.CALLAZA_m_ConvertStringToMenuInfo(dr5.ItemArray.GetValue(dr5.Table.Columns["info"].Ordinal).ToString()));
                                alMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["img"].Ordinal));
                                alMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["beforeitem"].Ordinal));
                                alMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["modul"].Ordinal));
                                alMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["submodul"].Ordinal));
                                alMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["demo"].Ordinal));

                                DataRow[] drLevel6 = dr5.GetChildRows(sLevel5 + "_" + sLevel6);
                                if (drLevel6.Length == 0)
                                {
                                    for (int i = 0; i < alMenu.Count; i = i + 10)
                                    {
                                        if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                                        {
                                            alMenu[i + 1] = "STRING";
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < alMenu.Count; i = i + 10)
                                    {
                                        if ((alMenu[i].ToString() == iLev.ToString()) & (alMenu[i + 1].ToString() == "par"))
                                        {
                                            alMenu[i + 1] = "POPUP";
                                        }
                                    }
                                }

                                // Level 6 is the deepest level read, so these items are written
                                // directly as STRING with no child lookup.
                                iLev = iLev + 1;
                                foreach (DataRow dr6 in drLevel6)
                                {
                                    alMenu.Add(iLev.ToString());
                                    alMenu.Add("STRING");
                                    sMenuItem = dr6.ItemArray.GetValue(dr6.Table.Columns["item"].Ordinal).ToString();
                                    callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sMenuItem.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sMenuItem : callaza_a_sMainMenu;                                    
                                    alMenu.Add(sMenuItem);
                                    alMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["txt"].Ordinal));
                                    alMenu.Add(this.CALLAZA_m_ConvertStringToMenuInfo(dr6.ItemArray.GetValue(dr6.Table.Columns["info"].Ordinal).ToString()));
                                    alMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["img"].Ordinal));
                                    alMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["beforeitem"].Ordinal));
                                    alMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["modul"].Ordinal));
                                    alMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["submodul"].Ordinal));
                                    alMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["demo"].Ordinal));
                                }
                                // This decrease and the ones after it undo the raise made before
                                // each children loop, so the next sibling at the outer level is
                                // written with its own level.
                                iLev = iLev - 1;
                            }
                            iLev = iLev - 1;
                        }
                        iLev = iLev - 1;
                    }
                    iLev = iLev - 1;
                }
                iLev = iLev - 1;
            }
            catch (Exception exc) { throw exc; }

            return alMenu;
        }

        /// <summary>
        /// Casts the first character of the text to the enum, so the enum values must match the
        /// info characters used in the file. An empty info cell throws here, which aborts the whole
        /// load.
        /// </summary>
        private CALLAZA_e_MenuInfo CALLAZA_m_ConvertStringToMenuInfo(string callaza_a_sString)
        {
            return (CALLAZA_e_MenuInfo)callaza_a_sString.ToCharArray()[0];
        }

        /// <summary>
        /// Returns true when at least one described tree is found under the module menu. Per-tree
        /// results are counted, and any exception during the scan is swallowed, so the answer
        /// reflects only the trees checked before a failure.
        /// </summary>
        private bool CALLAZA_m_ExistMenus()
        {
            bool bResult = false;
            int iExist = 0;

            try
            {
                foreach (DictionaryEntry deMenu in callaza_i_htMenus)
                {
                    bResult = CALLAZA_m_ExistSelectedChilds(callaza_i_sboModuleMenuItem, deMenu);
                    iExist = iExist + ((bResult) ? 1 : 0);
                }
            }
            catch { }

            // Example: with three trees where checking the second throws, the result depends only
            // on the first tree, true if it was found and false otherwise.
            bResult = iExist > 0;
            return bResult;
        }

        /// <summary>
        /// Does not look at the client. The answer is whatever the flag currently holds.
        /// </summary>
        private bool CALLAZA_m_ExistMenusExtended()
        {
            return CALLAZA_p_MenuUserExtended;
        }

        /// <summary>
        /// Searches under a client menu item for a child that belongs to this tree and whose UID
        /// starts with the tree's key. It scans all children of the current item first. Children
        /// that belong to the tree without the key, such as popups the tree hangs under, are queued
        /// and searched afterwards.
        /// </summary>
        private bool CALLAZA_m_ExistSelectedChilds(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu)
        {
            bool bExist = false;
            string sMenuKey = callaza_a_deMenu.Key.ToString();
            ArrayList alMenu = (ArrayList)callaza_a_deMenu.Value;

            string sParentMenu = callaza_a_sboParentMenuItem.UID;
            ArrayList alSubMenus = new ArrayList();

            foreach (SAPbouiCOM.MenuItem sboMenuItem in callaza_a_sboParentMenuItem.SubMenus)
            {
                string sMenuItemUID = sboMenuItem.UID;

                // ArrayList.Contains compares the UID with every slot of the flat list, not only
                // the UID slots, so a match on another slot's value also counts.
                if (alMenu.Contains(sMenuItemUID) )
                {
                    // A match at index 0 means the UID begins with the key. The key is the tree's
                    // first own-prefixed UID, so own items of that tree pass and system items do
                    // not.
                    if (sboMenuItem.UID.IndexOf(sMenuKey, 0) == 0)
                    {
                        return true;
                    }
                    else
                    {
                        // Only popups can hold further children. String items that belong to the
                        // tree but do not start with the key are skipped.
                        if (sboMenuItem.Type == SAPbouiCOM.BoMenuType.mt_POPUP) { alSubMenus.Add(sboMenuItem); }
                    }
                }
            }

            // The recursion runs only after the scan of this level has found no keyed item, and it
            // stops at the first subtree that reports true.
            foreach (SAPbouiCOM.MenuItem sboSubMenuItem in alSubMenus)
            {
                if (CALLAZA_m_ExistSelectedChilds(sboSubMenuItem, callaza_a_deMenu)) return true;
            }

            return bExist;
        }

        /// <summary>
        /// Deletes every tree's own items by walking down from the module menu. Items of a tree
        /// that are system menus are kept and only searched through.
        /// </summary>
        private void CALLAZA_m_DeleteMenus()
        {
            try
            {
                foreach (DictionaryEntry deMenu in callaza_i_htMenus)
                {
                    CALLAZA_m_DeleteSelectedChilds(callaza_i_sboModuleMenuItem, deMenu);
                }
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Removes the extended items from each tree, then clears the flag so that a later
        /// CALLAZA_m_LoadCallazaExtendedMenu can add them again.
        /// </summary>
        private void CALLAZA_m_DeleteMenusExtended()
        {
            try
            {
                foreach (DictionaryEntry deMenu in callaza_i_htMenus)
                {
                    CALLAZA_m_DeleteSelectedMenu(callaza_i_sboModuleMenuItem, deMenu, callaza_i_alInfoExtended);
                }

                // The flag is reset only after all trees were processed. If a deletion throws, the
                // flag stays set.
                CALLAZA_p_MenuUserExtended = false;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Removes an item and everything under it. Children are handled first, from the last index
        /// down to 0, so removing one does not shift the indexes still to be visited. The item
        /// itself is removed from its parent last.
        /// </summary>
        private void CALLAZA_m_DeleteMenuTree(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, SAPbouiCOM.MenuItem callaza_a_sboMenuItem)
        {
            SAPbouiCOM.Menus sbParentSubMenus = null;

            try
            {
                // Reading SubMenus can fail for an item that has none. The empty catch turns that
                // failure into null, and the item is then removed directly.
                sbParentSubMenus = callaza_a_sboMenuItem.SubMenus;
            }
            catch { }

            if (sbParentSubMenus != null)
            {
                for (int i = sbParentSubMenus.Count - 1; i > -1; i--)
                {
                    SAPbouiCOM.MenuItem sboChiledMenu = sbParentSubMenus.Item(i);
                    CALLAZA_m_DeleteMenuTree(callaza_a_sboMenuItem, sboChiledMenu);
                }

                // Both branches end by removing the item itself. They differ only in whether the
                // children were visited first.
                callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
            }
            else
            {
                callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);                
            }
        }

        /// <summary>
        /// Removes the items of one tree whose info is in the given group. It finds the tree's main
        /// item by key under the parent and scans that item's children in reverse. Selected
        /// children are removed with their subtrees, and for each unselected child its own children
        /// are checked one level down.
        /// </summary>
        private void CALLAZA_m_DeleteSelectedMenu(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu, ArrayList callaza_a_alInfo)
        {
            CALLAZA_e_MenuInfo eInfo;
            ArrayList alMenu = new ArrayList();
            ArrayList alMenuSelected = new ArrayList();

            string sMenuKey = callaza_a_deMenu.Key.ToString();

            alMenu = (ArrayList)callaza_a_deMenu.Value;

            // Collects the UIDs of selected items from slot [2]. With the extended group, normal,
            // licence and upgrade items never enter this list.
            for (int i = 0; i < alMenu.Count; i = i + 10)
            {
                eInfo = (CALLAZA_e_MenuInfo)alMenu[i + 4];
                if (callaza_a_alInfo.Contains(eInfo))
                {
                    alMenuSelected.Add(alMenu[i + 2]);
                }
            }

            // With no selected items the client menus are not touched at all, including the lookup
            // by key, which would otherwise need the main item to exist.
            if (alMenuSelected.Count > 0)
            {
                SAPbouiCOM.MenuItem sboMainMenu = callaza_a_sboParentMenuItem.SubMenus.Item(sMenuKey);
                SAPbouiCOM.Menus sboSubMenu = sboMainMenu.SubMenus;

                if (sboSubMenu != null)
                {
                    // Reverse order keeps the indexes of unvisited children valid while selected
                    // ones are removed.
                    for (int iPoc = sboSubMenu.Count - 1; iPoc > -1; iPoc--)
                    {
                        SAPbouiCOM.MenuItem sboMenu = sboSubMenu.Item(iPoc);

                        if (alMenuSelected.Contains(sboMenu.UID))
                        {
                            // Popups go through CALLAZA_m_DeleteMenuTree so their children leave
                            // with them. String items are removed by UID.
                            if (sboMenu.Type == SAPbouiCOM.BoMenuType.mt_POPUP)
                            {
                                CALLAZA_m_DeleteMenuTree(sboMainMenu, sboMenu);
                            }
                            else
                            {
                                sboMainMenu.SubMenus.RemoveEx(sboMenu.UID);
                            }
                        }
                        else
                        {
                            // Unselected children are kept, but their direct children are
                            // examined, so selected items two levels below the main item are also
                            // reached.
                            CALLAZA_m_DeleteSelectedSubmenu(sboMainMenu, sboMenu, alMenuSelected);
                        }
                    }
                }
                else
                {
                    // When the main item has no submenu collection, it is removed only if it is
                    // itself in the selection.
                    if (alMenuSelected.Contains(sboMainMenu.UID))
                    {
                        callaza_a_sboParentMenuItem.SubMenus.Remove(sboMainMenu);
                    }
                } 
            }
        }

        /// <summary>
        /// Examines only the direct children of one item and removes the selected ones, with their
        /// subtrees for popups. It does not search further down.
        /// </summary>
        private void CALLAZA_m_DeleteSelectedSubmenu(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, SAPbouiCOM.MenuItem callaza_a_sboMenuItem, ArrayList callaza_a_alMenuSelected)
        {
            SAPbouiCOM.Menus sboSubMenu = callaza_a_sboMenuItem.SubMenus;

            if (sboSubMenu != null)
            {
                for (int iPoc = sboSubMenu.Count - 1; iPoc > -1; iPoc--)
                {
                    SAPbouiCOM.MenuItem sboMenu = sboSubMenu.Item(iPoc);

                    if (callaza_a_alMenuSelected.Contains(sboMenu.UID))
                    {
                        if (sboMenu.Type == SAPbouiCOM.BoMenuType.mt_POPUP)
                        {
                            CALLAZA_m_DeleteMenuTree(callaza_a_sboMenuItem, sboMenu);
                        }
                        else
                        {
                            callaza_a_sboMenuItem.SubMenus.RemoveEx(sboMenu.UID);
                        }
                    }
                }
            }
            else
            {
                // An item with no submenu collection is removed from its parent only if it is
                // itself selected.
                if (callaza_a_alMenuSelected.Contains(callaza_a_sboMenuItem.UID))
                {
                    callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
                }
            } 
        }

        /// <summary>
        /// Deletes the own items of one tree below a client menu item. A child that belongs to the
        /// tree and starts with the key is removed with its subtree. A child that belongs to the
        /// tree without the key is queued, if it is a popup, and searched the same way after the
        /// scan.
        /// </summary>
        private void CALLAZA_m_DeleteSelectedChilds(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu)
        {
            string sMenuKey = callaza_a_deMenu.Key.ToString();
            ArrayList alMenu = (ArrayList)callaza_a_deMenu.Value;
            ArrayList alSubMenus = new ArrayList();

            string sParentMenu = callaza_a_sboParentMenuItem.UID;

            if (callaza_a_sboParentMenuItem.SubMenus.Count > 0)
            {
                foreach (SAPbouiCOM.MenuItem sboMenuItem in callaza_a_sboParentMenuItem.SubMenus)
                {
                    string sMenuItemUID = sboMenuItem.UID;

                    if (alMenu.Contains(sMenuItemUID))
                    {
                        // Own items are removed whole, so nothing below them needs a separate
                        // visit.
                        if (sboMenuItem.UID.IndexOf(sMenuKey, 0) == 0)
                        {
                            CALLAZA_m_DeleteMenuTree(callaza_a_sboParentMenuItem, sboMenuItem);
                        }
                        else
                        {
                            if (sboMenuItem.Type == SAPbouiCOM.BoMenuType.mt_POPUP) { alSubMenus.Add(sboMenuItem); } 
                        }
                    }
                }
            }

            // The queued popups are searched after the enumeration of this level has finished.
            foreach (SAPbouiCOM.MenuItem sboSubMenuItem in alSubMenus)
            {
                CALLAZA_m_DeleteSelectedChilds(sboSubMenuItem, callaza_a_deMenu);
            }
        }

        /// <summary>
        /// Builds every tree's items in the client. With the add-on active it builds normal and
        /// licence items. Otherwise it builds upgrade items plus the ancestors they need. Each list
        /// is walked in order, and sbLevel1 to sbLevel6 hold the last item created or found at each
        /// level, which becomes the parent of the next item one level deeper.
        /// </summary>
        private void CALLAZA_m_CreateMenus()
        {
            try
            {
                // These references are declared outside the tree loop, so they keep their values
                // from one tree to the next. A new tree's level 1 entry replaces sbLevel1 when
                // that entry is built or looked up.
                SAPbouiCOM.MenuItem sbLevel1 = null;
                SAPbouiCOM.MenuItem sbLevel2 = null;
                SAPbouiCOM.MenuItem sbLevel3 = null;
                SAPbouiCOM.MenuItem sbLevel4 = null;
                SAPbouiCOM.MenuItem sbLevel5 = null;
                SAPbouiCOM.MenuItem sbLevel6 = null;

                ArrayList alMenuInfo = new ArrayList();
                int iPosition = 0;
                string sTxt = "";
                bool bCreate = true;

                CALLAZA_e_MenuInfo eMenuInfo;

                foreach (DictionaryEntry deMenu in callaza_i_htMenus)
                {
                    alMenuInfo = (ArrayList)deMenu.Value;

                    // With an active add-on, the normal and licence items that pass the module
                    // check are built. Otherwise only the upgrade items are built, through
                    // CALLAZA_m_GetMenuStructure.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_AddOnActive)
                    {
                        for (int i = 0; i < alMenuInfo.Count; i = i + 10)
                        {
                            eMenuInfo = (CALLAZA_e_MenuInfo)alMenuInfo[i + 4];
                            if (callaza_i_alInfoNormal.Contains(eMenuInfo))
                            {
                                // Permission is checked only for entries in the normal group.
                                // Other entries are skipped without a check and leave every
                                // sbLevel reference unchanged.
                                bCreate = CALLAZA_m_IsPermittedMenuItem(ref alMenuInfo, i);

                                switch (alMenuInfo[i].ToString())
                                {
                                    case "1":
                                        // A refused entry is skipped without creating or looking
                                        // up anything, so its sbLevel reference keeps its previous
                                        // value.
                                        if (!bCreate) { continue; }
                                        // Own-prefixed items are always added, since this method
                                        // runs only when CALLAZA_m_ExistMenus found no tree. Other
                                        // UIDs are added only if absent. If present, the existing
                                        // client item is looked up so own items can hang under it.
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !this.callaza_i_sboModuleMenuItem.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                // An empty insert-after slot appends the item after
                                                // the current last child.
                                                iPosition = this.callaza_i_sboModuleMenuItem.SubMenus.Count;
                                            }
                                            else
                                            {
                                                // CALLAZA_m_GetMenuItemPosition returns the index
                                                // just after the named sibling, or -1 when it is
                                                // absent. In that case the item goes to the end.
                                                // Example: if the named sibling sits at index 2, the
                                                // new item goes to position 3.
                                                iPosition = CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? this.callaza_i_sboModuleMenuItem.SubMenus.Count : iPosition;
                                            }

                                            // The caption comes from slot [3].
                                            // CALLAZA_m_SetMenuItemTxt adds a demo marker when
                                            // demo mode is on and slot [9] is Y.
                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            // POPUP or STRING was fixed when the list was built,
                                            // from whether the row had child rows.
                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            // Slot [5] names the image. It is set only when the
                                            // name is non-empty and the file is present on disk.
                                            CALLAZA_m_SetMenuItemImage(sbLevel1, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            // An existing non-own item is reused as the parent for
                                            // deeper levels, so the tree can place its items
                                            // inside menus that are already there.
                                            sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "2":
                                        if (!bCreate) { continue; }
                                        // Same rule one level down, with sbLevel1 as the parent.
                                        // It expects a level 1 item to have been created or found
                                        // earlier in this list.
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sbLevel1.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel1.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "3":
                                        if (!bCreate) { continue; }
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sbLevel2.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel2.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel2, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel2.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel3, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "4":
                                        if (!bCreate) { continue; }
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sbLevel3.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel3.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel3, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel3.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel4, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel4 = sbLevel3.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "5":
                                        if (!bCreate) { continue; }
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sbLevel4.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel4.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel4, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel4.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel5, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel5 = sbLevel4.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "6":
                                        if (!bCreate) { continue; }
                                        // Level 6 items are added without the prefix and existence
                                        // check used at the other levels, and nothing is nested
                                        // under them.
                                        if (alMenuInfo[i + 6].ToString() == "")
                                        {
                                            iPosition = sbLevel5.SubMenus.Count;
                                        }
                                        else
                                        {
                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel5, alMenuInfo[i + 6].ToString());
                                            iPosition = (iPosition < 0) ? sbLevel5.SubMenus.Count : iPosition;
                                        }

                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                        if (alMenuInfo[i + 1].ToString() == "POPUP")
                                        {
                                            sbLevel6 = sbLevel5.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                        }
                                        else
                                        {
                                            sbLevel6 = sbLevel5.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                        }

                                        CALLAZA_m_SetMenuItemImage(sbLevel6, alMenuInfo, i);
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Passed to CALLAZA_m_GetMenuStructure and used below to cut keys apart.
                        // Both uses must share the same value or the derived keys will not match.
                        int iMenuLength = 3;
                        Hashtable htKeyToIndex = new Hashtable();
                        Hashtable htIndexToKey = new Hashtable();

                        // The structure is built only if at least one item in this tree is an
                        // upgrade item. htKeyToIndex maps a key to the item's list index, and htIndexToKey
                        // maps the index back to the key.
                        if (CALLAZA_m_GetMenuStructure(ref htKeyToIndex, ref htIndexToKey, alMenuInfo, 10, iMenuLength, callaza_i_alInfoUpgrade))
                        {
                            string sLevel;
                            int iLevel2;
                            int iLevel3;
                            int iLevel4;
                            int iLevel5;

                            // This walk differs from the active branch. Non-upgrade entries below
                            // level 1 clear the deeper references, and an upgrade entry that finds
                            // a null parent rebuilds its missing ancestors from the key maps
                            // before adding itself.
                            for (int i = 0; i < alMenuInfo.Count; i = i + 10)
                            {
                                eMenuInfo = (CALLAZA_e_MenuInfo)alMenuInfo[i + 4];

                                switch (alMenuInfo[i].ToString())
                                {
                                    // Level 1 is handled regardless of info. Own-prefixed items
                                    // are added and others are looked up, so each upgrade subtree
                                    // always has a root.
                                    case "1":
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = this.callaza_i_sboModuleMenuItem.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? this.callaza_i_sboModuleMenuItem.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel1, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "2":
                                        // A non-upgrade level 2 item is neither built nor looked
                                        // up. Clearing sbLevel2 to sbLevel6 marks that everything
                                        // below has no built parent yet, which the deeper cases
                                        // detect with their null checks.
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel6 = null;
                                            sbLevel5 = null;
                                            sbLevel4 = null;
                                            sbLevel3 = null;
                                            sbLevel2 = null;
                                            break;
                                        }

                                        // Own-prefixed upgrade items are added, and non-own ones
                                        // are looked up under sbLevel1.
                                        if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel1.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                        break;

                                    case "3":
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel6 = null;
                                            sbLevel5 = null;
                                            sbLevel4 = null;
                                            sbLevel3 = null;
                                            break;
                                        }

                                        // Non-own upgrade items are looked up under sbLevel2,
                                        // which must already be set at this point.
                                        if (!alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
                                        {
                                            sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                            break;
                                        }

                                        // sbLevel2 is null here after a non-upgrade level 2 entry
                                        // cleared it. The parent's index is then found from the
                                        // key maps, and the parent is built or looked up first, so
                                        // it appears only because this upgrade child needs it.
                                        if (sbLevel2 == null && htIndexToKey.ContainsKey(i))
                                        {
                                            sLevel = htIndexToKey[i].ToString();
                                            // The key is cut at iMenuLength+1 for iMenuLength
                                            // characters, which takes the group part after the
                                            // count and the level digit. That group part, then 2,
                                            // then the formatted 1 gives the parent's key. Example
                                            // with P(n) as DoplnNaPocetZnakov(n, 3): key
                                            // P(1)+"3"+P(1) gives parent key P(1)+"2"+P(1), the
                                            // first level 2 entry.
                                            sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                            // The indexer returns null for an absent key, so
                                            // ToString throws when the derived key is not in the
                                            // map.
                                            iLevel2 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                            // This test uses only the namespace prefix, without
                                            // the add-on code. A rebuilt ancestor with that prefix
                                            // is added, and any other is looked up.
                                            if (alMenuInfo[iLevel2 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                            {
                                                if (alMenuInfo[iLevel2 + 6].ToString() == "")
                                                {
                                                    iPosition = sbLevel1.SubMenus.Count;
                                                }
                                                else
                                                {
                                                    iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[iLevel2 + 6].ToString());
                                                    iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                                }

                                                sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel2 + 2].ToString(), alMenuInfo[iLevel2 + 3].ToString(), alMenuInfo[iLevel2 + 9].ToString());

                                                if (alMenuInfo[iLevel2 + 1].ToString() == "POPUP")
                                                {
                                                    sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                }
                                                else
                                                {
                                                    sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                }

                                                CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, iLevel2);
                                            }
                                            else
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[iLevel2 + 2].ToString());
                                            }
                                        }

                                        // Whether sbLevel2 was set by an earlier item or rebuilt
                                        // just above, this upgrade item is now added under it
                                        // without an existence check.
                                        if (alMenuInfo[i + 6].ToString() == "")
                                        {
                                            iPosition = sbLevel2.SubMenus.Count;
                                        }
                                        else
                                        {
                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel2, alMenuInfo[i + 6].ToString());
                                            iPosition = (iPosition < 0) ? sbLevel2.SubMenus.Count : iPosition;
                                        }

                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                        if (alMenuInfo[i + 1].ToString() == "POPUP")
                                        {
                                            sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                        }
                                        else
                                        {
                                            sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                        }

                                        CALLAZA_m_SetMenuItemImage(sbLevel3, alMenuInfo, i);
                                        break;

                                    case "4":
                                        // Same handling as level 3, one level down. References
                                        // from level 4 downward are cleared for a non-upgrade
                                        // item.
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel6 = null;
                                            sbLevel5 = null;
                                            sbLevel4 = null;
                                            break;
                                        }

                                        if (!alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
                                        {
                                            sbLevel4 = sbLevel3.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                            break;
                                        }

                                        // A missing level 3 parent is rebuilt. If its own level 2
                                        // parent is missing too, that one is rebuilt first. The
                                        // chain stops at the first level whose reference is still
                                        // set.
                                        if (sbLevel3 == null && htIndexToKey.ContainsKey(i))
                                        {
                                            sLevel = htIndexToKey[i].ToString();
                                            sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                            iLevel3 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                            // Checked only when sbLevel2 is also null. If sbLevel2
                                            // is set, the level 3 ancestor is built under it
                                            // directly.
                                            if (sbLevel2 == null && htIndexToKey.ContainsKey(iLevel3))
                                            {
                                                sLevel = htIndexToKey[iLevel3].ToString();
                                                sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                                iLevel2 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                                if (alMenuInfo[iLevel2 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                                {
                                                    if (alMenuInfo[iLevel2 + 6].ToString() == "")
                                                    {
                                                        iPosition = sbLevel1.SubMenus.Count;
                                                    }
                                                    else
                                                    {
                                                        iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[iLevel2 + 6].ToString());
                                                        iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                                    }

                                                    sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel2 + 2].ToString(), alMenuInfo[iLevel2 + 3].ToString(), alMenuInfo[iLevel2 + 9].ToString());

                                                    if (alMenuInfo[iLevel2 + 1].ToString() == "POPUP")
                                                    {
                                                        sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                    }
                                                    else
                                                    {
                                                        sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                    }

                                                    CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, iLevel2);
                                                }
                                                else
                                                {
                                                    sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[iLevel2 + 2].ToString());
                                                }
                                            }

                                            // The level 3 ancestor is built under sbLevel2, which
                                            // is either the one set earlier or the one rebuilt
                                            // just above.
                                            if (alMenuInfo[iLevel3 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                            {
                                                if (alMenuInfo[iLevel3 + 6].ToString() == "")
                                                {
                                                    iPosition = sbLevel2.SubMenus.Count;
                                                }
                                                else
                                                {
                                                    iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel2, alMenuInfo[iLevel3 + 6].ToString());
                                                    iPosition = (iPosition < 0) ? sbLevel2.SubMenus.Count : iPosition;
                                                }

                                                sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel3 + 2].ToString(), alMenuInfo[iLevel3 + 3].ToString(), alMenuInfo[iLevel3 + 9].ToString());

                                                if (alMenuInfo[iLevel3 + 1].ToString() == "POPUP")
                                                {
                                                    sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[iLevel3 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                }
                                                else
                                                {
                                                    sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[iLevel3 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                }

                                                CALLAZA_m_SetMenuItemImage(sbLevel3, alMenuInfo, iLevel3);
                                            }
                                            else
                                            {
                                                sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[iLevel3 + 2].ToString());
                                            }
                                        }

                                        if (alMenuInfo[i + 6].ToString() == "")
                                        {
                                            iPosition = sbLevel3.SubMenus.Count;
                                        }
                                        else
                                        {
                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel3, alMenuInfo[i + 6].ToString());
                                            iPosition = (iPosition < 0) ? sbLevel3.SubMenus.Count : iPosition;
                                        }

                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                        if (alMenuInfo[i + 1].ToString() == "POPUP")
                                        {
                                            sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                        }
                                        else
                                        {
                                            sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                        }

                                        CALLAZA_m_SetMenuItemImage(sbLevel4, alMenuInfo, i);
                                        break;

                                    case "5":
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel6 = null;
                                            sbLevel5 = null;
                                            break;
                                        }

                                        if (!alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
                                        {
                                            sbLevel5 = sbLevel4.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                            break;
                                        }

                                        // Up to three missing ancestors are handled here. Their
                                        // indexes are found from the nearest ancestor outward, and
                                        // they are then built from the outermost inward, so each
                                        // is added under a parent that exists.
                                        if (sbLevel4 == null && htIndexToKey.ContainsKey(i))
                                        {
                                            sLevel = htIndexToKey[i].ToString();
                                            sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "4" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                            iLevel4 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                            if (sbLevel3 == null && htIndexToKey.ContainsKey(iLevel4))
                                            {
                                                sLevel = htIndexToKey[iLevel4].ToString();
                                                sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                                iLevel3 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                                if (sbLevel2 == null && htIndexToKey.ContainsKey(iLevel3))
                                                {
                                                    sLevel = htIndexToKey[iLevel3].ToString();
                                                    sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                                    iLevel2 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                                    if (alMenuInfo[iLevel2 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                                    {
                                                        if (alMenuInfo[iLevel2 + 6].ToString() == "")
                                                        {
                                                            iPosition = sbLevel1.SubMenus.Count;
                                                        }
                                                        else
                                                        {
                                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[iLevel2 + 6].ToString());
                                                            iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                                        }

                                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel2 + 2].ToString(), alMenuInfo[iLevel2 + 3].ToString(), alMenuInfo[iLevel2 + 9].ToString());

                                                        if (alMenuInfo[iLevel2 + 1].ToString() == "POPUP")
                                                        {
                                                            sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                        }
                                                        else
                                                        {
                                                            sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                        }

                                                        CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, iLevel2);
                                                    }
                                                    else
                                                    {
                                                        sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[iLevel2 + 2].ToString());
                                                    }
                                                }

                                                if (alMenuInfo[iLevel3 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                                {
                                                    if (alMenuInfo[iLevel3 + 6].ToString() == "")
                                                    {
                                                        iPosition = sbLevel2.SubMenus.Count;
                                                    }
                                                    else
                                                    {
                                                        iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel2, alMenuInfo[iLevel3 + 6].ToString());
                                                        iPosition = (iPosition < 0) ? sbLevel2.SubMenus.Count : iPosition;
                                                    }

                                                    sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel3 + 2].ToString(), alMenuInfo[iLevel3 + 3].ToString(), alMenuInfo[iLevel3 + 9].ToString());

                                                    if (alMenuInfo[iLevel3 + 1].ToString() == "POPUP")
                                                    {
                                                        sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[iLevel3 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                    }
                                                    else
                                                    {
                                                        sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[iLevel3 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                    }

                                                    CALLAZA_m_SetMenuItemImage(sbLevel3, alMenuInfo, iLevel3);
                                                }
                                                else
                                                {
                                                    sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[iLevel3 + 2].ToString());
                                                }
                                            }

                                            if (alMenuInfo[iLevel4 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                            {
                                                if (alMenuInfo[iLevel4 + 6].ToString() == "")
                                                {
                                                    iPosition = sbLevel3.SubMenus.Count;
                                                }
                                                else
                                                {
                                                    iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel3, alMenuInfo[iLevel4 + 6].ToString());
                                                    iPosition = (iPosition < 0) ? sbLevel3.SubMenus.Count : iPosition;
                                                }

                                                sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel4 + 2].ToString(), alMenuInfo[iLevel4 + 3].ToString(), alMenuInfo[iLevel4 + 9].ToString());

                                                if (alMenuInfo[iLevel4 + 1].ToString() == "POPUP")
                                                {
                                                    sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[iLevel4 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                }
                                                else
                                                {
                                                    sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[iLevel4 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                }

                                                CALLAZA_m_SetMenuItemImage(sbLevel4, alMenuInfo, iLevel4);
                                            }
                                            else
                                            {
                                                sbLevel4 = sbLevel3.SubMenus.Item(alMenuInfo[iLevel4 + 2].ToString());
                                            }
                                        }

                                        if (alMenuInfo[i + 6].ToString() == "")
                                        {
                                            iPosition = sbLevel4.SubMenus.Count;
                                        }
                                        else
                                        {
                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel4, alMenuInfo[i + 6].ToString());
                                            iPosition = (iPosition < 0) ? sbLevel4.SubMenus.Count : iPosition;
                                        }

                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                        if (alMenuInfo[i + 1].ToString() == "POPUP")
                                        {
                                            sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                        }
                                        else
                                        {
                                            sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                        }

                                        CALLAZA_m_SetMenuItemImage(sbLevel5, alMenuInfo, i);
                                        break;

                                    case "6":
                                        // At level 6 only the info test applies. There is no
                                        // own-prefix lookup branch, so upgrade items at this level
                                        // are always added.
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel6 = null;
                                            break;
                                        }

                                        // Rebuilds as many of levels 2 to 5 as are missing, with
                                        // the same outward lookup and inward build order as level
                                        // 5.
                                        if (sbLevel5 == null && htIndexToKey.ContainsKey(i))
                                        {
                                            sLevel = htIndexToKey[i].ToString();
                                            sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "5" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                            iLevel5 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                            if (sbLevel4 == null && htIndexToKey.ContainsKey(iLevel5))
                                            {
                                                sLevel = htIndexToKey[iLevel5].ToString();
                                                sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "4" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                                iLevel4 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                                if (sbLevel3 == null && htIndexToKey.ContainsKey(iLevel4))
                                                {
                                                    sLevel = htIndexToKey[iLevel4].ToString();
                                                    sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                                    iLevel3 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                                    if (sbLevel2 == null && htIndexToKey.ContainsKey(iLevel3))
                                                    {
                                                        sLevel = htIndexToKey[iLevel3].ToString();
                                                        sLevel = sLevel.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
                                                        iLevel2 = Int32.Parse(htKeyToIndex[sLevel].ToString());

                                                        if (alMenuInfo[iLevel2 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                                        {
                                                            if (alMenuInfo[iLevel2 + 6].ToString() == "")
                                                            {
                                                                iPosition = sbLevel1.SubMenus.Count;
                                                            }
                                                            else
                                                            {
                                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[iLevel2 + 6].ToString());
                                                                iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                                            }

                                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel2 + 2].ToString(), alMenuInfo[iLevel2 + 3].ToString(), alMenuInfo[iLevel2 + 9].ToString());

                                                            if (alMenuInfo[iLevel2 + 1].ToString() == "POPUP")
                                                            {
                                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                            }
                                                            else
                                                            {
                                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[iLevel2 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                            }

                                                            CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, iLevel2);
                                                        }
                                                        else
                                                        {
                                                            sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[iLevel2 + 2].ToString());
                                                        }
                                                    }

                                                    if (alMenuInfo[iLevel3 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                                    {
                                                        if (alMenuInfo[iLevel3 + 6].ToString() == "")
                                                        {
                                                            iPosition = sbLevel2.SubMenus.Count;
                                                        }
                                                        else
                                                        {
                                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel2, alMenuInfo[iLevel3 + 6].ToString());
                                                            iPosition = (iPosition < 0) ? sbLevel2.SubMenus.Count : iPosition;
                                                        }

                                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel3 + 2].ToString(), alMenuInfo[iLevel3 + 3].ToString(), alMenuInfo[iLevel3 + 9].ToString());

                                                        if (alMenuInfo[iLevel3 + 1].ToString() == "POPUP")
                                                        {
                                                            sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[iLevel3 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                        }
                                                        else
                                                        {
                                                            sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[iLevel3 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                        }

                                                        CALLAZA_m_SetMenuItemImage(sbLevel3, alMenuInfo, iLevel3);
                                                    }
                                                    else
                                                    {
                                                        sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[iLevel3 + 2].ToString());
                                                    }
                                                }

                                                if (alMenuInfo[iLevel4 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                                {
                                                    if (alMenuInfo[iLevel4 + 6].ToString() == "")
                                                    {
                                                        iPosition = sbLevel3.SubMenus.Count;
                                                    }
                                                    else
                                                    {
                                                        iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel3, alMenuInfo[iLevel4 + 6].ToString());
                                                        iPosition = (iPosition < 0) ? sbLevel3.SubMenus.Count : iPosition;
                                                    }

                                                    sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel4 + 2].ToString(), alMenuInfo[iLevel4 + 3].ToString(), alMenuInfo[iLevel4 + 9].ToString());

                                                    if (alMenuInfo[iLevel4 + 1].ToString() == "POPUP")
                                                    {
                                                        sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[iLevel4 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                    }
                                                    else
                                                    {
                                                        sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[iLevel4 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                    }

                                                    CALLAZA_m_SetMenuItemImage(sbLevel4, alMenuInfo, iLevel4);
                                                }
                                                else
                                                {
                                                    sbLevel4 = sbLevel3.SubMenus.Item(alMenuInfo[iLevel4 + 2].ToString());
                                                }
                                            }

                                            if (alMenuInfo[iLevel5 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
                                            {
                                                if (alMenuInfo[iLevel5 + 6].ToString() == "")
                                                {
                                                    iPosition = sbLevel4.SubMenus.Count;
                                                }
                                                else
                                                {
                                                    iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel4, alMenuInfo[iLevel5 + 6].ToString());
                                                    iPosition = (iPosition < 0) ? sbLevel4.SubMenus.Count : iPosition;
                                                }

                                                sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[iLevel5 + 2].ToString(), alMenuInfo[iLevel5 + 3].ToString(), alMenuInfo[iLevel5 + 9].ToString());

                                                if (alMenuInfo[iLevel5 + 1].ToString() == "POPUP")
                                                {
                                                    sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[iLevel5 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                                }
                                                else
                                                {
                                                    sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[iLevel5 + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                                }

                                                CALLAZA_m_SetMenuItemImage(sbLevel5, alMenuInfo, iLevel5);
                                            }
                                            else
                                            {
                                                sbLevel5 = sbLevel4.SubMenus.Item(alMenuInfo[iLevel5 + 2].ToString());
                                            }
                                        }

                                        // sbLevel5 is now set, so the upgrade item itself is added
                                        // last.
                                        if (alMenuInfo[i + 6].ToString() == "")
                                        {
                                            iPosition = sbLevel5.SubMenus.Count;
                                        }
                                        else
                                        {
                                            iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel5, alMenuInfo[i + 6].ToString());
                                            iPosition = (iPosition < 0) ? sbLevel5.SubMenus.Count : iPosition;
                                        }

                                        sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                        if (alMenuInfo[i + 1].ToString() == "POPUP")
                                        {
                                            sbLevel6 = sbLevel5.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                        }
                                        else
                                        {
                                            sbLevel6 = sbLevel5.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                        }

                                        CALLAZA_m_SetMenuItemImage(sbLevel6, alMenuInfo, i);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Adds extended and licence-extended items to trees that already exist in the client.
        /// Every entry is checked for permission. Own level 1 items are found or added,
        /// non-extended items at deeper levels are looked up as parents, and upgrade items are
        /// skipped. Nothing is built when the add-on is inactive.
        /// </summary>
        private void CALLAZA_m_CreateMenusExtended()
        {
            try
            {
                SAPbouiCOM.MenuItem sbLevel1 = null;
                SAPbouiCOM.MenuItem sbLevel2 = null;
                SAPbouiCOM.MenuItem sbLevel3 = null;
                SAPbouiCOM.MenuItem sbLevel4 = null;
                SAPbouiCOM.MenuItem sbLevel5 = null;
                SAPbouiCOM.MenuItem sbLevel6 = null;

                ArrayList alMenuInfo = new ArrayList();
                int iPosition = 0;
                string sTxt = "";
                bool bCreate = true;

                CALLAZA_e_MenuInfo eMenuInfo;

                foreach (DictionaryEntry deMenu in callaza_i_htMenus)
                {
                    alMenuInfo = (ArrayList)deMenu.Value;

                    if (this.CALLAZA_p_AddOn.CALLAZA_p_AddOnActive)
                    {
                        for (int i = 0; i < alMenuInfo.Count; i = i + 10)
                        {
                            eMenuInfo = (CALLAZA_e_MenuInfo)alMenuInfo[i + 4];
                            // Unlike CALLAZA_m_CreateMenus, every entry is checked for permission
                            // here, so a refused non-extended parent also stops its extended
                            // children from attaching under it.
                            bCreate = CALLAZA_m_IsPermittedMenuItem(ref alMenuInfo, i);

                            switch (alMenuInfo[i].ToString())
                            {
                                case "1":
                                    if (!bCreate) { continue; }
                                    // Own level 1 items are added only if missing, unlike in
                                    // CALLAZA_m_CreateMenus, since the base menu already exists
                                    // here.
                                    if (alMenuInfo[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
                                    {
                                        if (!this.callaza_i_sboModuleMenuItem.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = this.callaza_i_sboModuleMenuItem.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? this.callaza_i_sboModuleMenuItem.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel1, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Non-own level 1 items must already exist, because Item
                                        // is called without an existence check.
                                        sbLevel1 = this.callaza_i_sboModuleMenuItem.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                    }
                                    break;

                                case "2":
                                    if (!bCreate) { continue; }
                                    if (callaza_i_alInfoExtended.Contains(eMenuInfo))
                                    {
                                        // The flag is set as soon as an extended item is met, even
                                        // if that item already exists in the client.
                                        CALLAZA_p_MenuUserExtended = true;
                                        // Adding only when missing lets the method run again after
                                        // the flag was reset without duplicating items.
                                        if (!sbLevel1.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel1.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel1, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel1.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel2 = sbLevel1.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel2, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Non-extended, non-upgrade items are only looked up, to
                                        // serve as parents, so they must already exist in the
                                        // client. Upgrade items leave sbLevel2 unchanged.
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel2 = sbLevel1.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    break;

                                case "3":
                                    if (!bCreate) { continue; }
                                    if (callaza_i_alInfoExtended.Contains(eMenuInfo))
                                    {
                                        CALLAZA_p_MenuUserExtended = true;
                                        if (!sbLevel2.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel2.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel2, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel2.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel3 = sbLevel2.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel3, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel3 = sbLevel2.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    break;

                                case "4":
                                    if (!bCreate) { continue; }
                                    if (callaza_i_alInfoExtended.Contains(eMenuInfo))
                                    {
                                        CALLAZA_p_MenuUserExtended = true;
                                        if (!sbLevel3.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel3.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel3, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel3.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel4 = sbLevel3.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel4, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel4 = sbLevel3.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel4 = sbLevel3.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    break;

                                case "5":
                                    if (!bCreate) { continue; }
                                    if (callaza_i_alInfoExtended.Contains(eMenuInfo))
                                    {
                                        CALLAZA_p_MenuUserExtended = true;
                                        if (!sbLevel4.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel4.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel4, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel4.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel5 = sbLevel4.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel5, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel5 = sbLevel4.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel5 = sbLevel4.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    break;

                                case "6":
                                    if (!bCreate) { continue; }
                                    // Level 6 follows the same rule as the levels above, unlike in
                                    // CALLAZA_m_CreateMenus, where level 6 has no existence check.
                                    if (callaza_i_alInfoExtended.Contains(eMenuInfo))
                                    {
                                        CALLAZA_p_MenuUserExtended = true;
                                        if (!sbLevel5.SubMenus.Exists(alMenuInfo[i + 2].ToString()))
                                        {
                                            if (alMenuInfo[i + 6].ToString() == "")
                                            {
                                                iPosition = sbLevel5.SubMenus.Count;
                                            }
                                            else
                                            {
                                                iPosition = CALLAZA_m_GetMenuItemPosition(sbLevel5, alMenuInfo[i + 6].ToString());
                                                iPosition = (iPosition < 0) ? sbLevel5.SubMenus.Count : iPosition;
                                            }

                                            sTxt = CALLAZA_m_SetMenuItemTxt(alMenuInfo[i + 2].ToString(), alMenuInfo[i + 3].ToString(), alMenuInfo[i + 9].ToString());

                                            if (alMenuInfo[i + 1].ToString() == "POPUP")
                                            {
                                                sbLevel6 = sbLevel5.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_POPUP, iPosition);
                                            }
                                            else
                                            {
                                                sbLevel6 = sbLevel5.SubMenus.Add(alMenuInfo[i + 2].ToString(), sTxt, SAPbouiCOM.BoMenuType.mt_STRING, iPosition);
                                            }

                                            CALLAZA_m_SetMenuItemImage(sbLevel6, alMenuInfo, i);
                                        }
                                        else
                                        {
                                            sbLevel6 = sbLevel5.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (!callaza_i_alInfoUpgrade.Contains(eMenuInfo))
                                        {
                                            sbLevel6 = sbLevel5.SubMenus.Item(alMenuInfo[i + 2].ToString());
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Gives each entry of a flat list a key made of a per-level count, the level digit and a
        /// group number. It fills a key-to-index map and its reverse, and reports whether any
        /// entry's info is in the given group. The keys let CALLAZA_m_CreateMenus find an entry's
        /// parent index from the entry's own index. Both maps are cleared first, so the ref
        /// arguments can be reused.
        /// </summary>
        private bool CALLAZA_m_GetMenuStructure(ref Hashtable callaza_a_htKeyToIndex, ref Hashtable callaza_a_htIndexToKey, ArrayList callaza_a_alMenu, int callaza_a_iItems, int callaza_a_iMenuLength, ArrayList callaza_a_alInfo)
        {
            bool bResult = false;

            callaza_a_htKeyToIndex.Clear();
            callaza_a_htIndexToKey.Clear();

            int iPocet1 = 0;
            int iPocet2 = 0;
            int iPocet3 = 0;
            int iPocet4 = 0;
            int iPocet5 = 0;
            int iPocet6 = 0;

            // iSkupina2 stays 1, so every level 2 key ends with the formatted 1, as level 1 keys
            // do. The deeper group counters change as the walk moves between levels.
            int iSkupina2 = 1;
            int iSkupina3 = 0;
            int iSkupina4 = 0;
            int iSkupina5 = 0;
            int iSkupina6 = 0;
            // Level of the previous entry. A return from a deeper level is detected by comparing
            // it with the current level.
            int iPredchUroven = 0;

            string sKey;
            int iPoz;
            CALLAZA_e_MenuInfo eMenuInfo;
            
            string sItem = callaza_a_alMenu[0].ToString();

            // Seeds the counters from the first entry's level. Lists from
            // CALLAZA_m_GetMenuDescription always start with level 1, so only the first case
            // applies to them.
            switch (sItem)
            {
                case "1":
                    iPredchUroven = 0;
                    break;

                case "2":
                    iPredchUroven = 1;
                    break;

                case "3":
                    iSkupina3 = 1;
                    iPredchUroven = 2;
                    break;

                case "4":
                    iSkupina3 = 1;
                    iSkupina4 = 1;
                    iPredchUroven = 3;
                    break;

                case "5":
                    iSkupina3 = 1;
                    iSkupina4 = 1;
                    iSkupina5 = 1;
                    iPredchUroven = 4;
                    break;

                case "6":
                    iSkupina3 = 1;
                    iSkupina4 = 1;
                    iSkupina5 = 1;
                    iSkupina6 = 1;
                    iPredchUroven = 5;
                    break;
            }           

            for (int i = 0; i < callaza_a_alMenu.Count; i = i + callaza_a_iItems)
            {
                eMenuInfo = (CALLAZA_e_MenuInfo)callaza_a_alMenu[i + 4];
                // Once true, the result stays true. The walk still continues so that every key is
                // built.
                bResult = bResult || callaza_a_alInfo.Contains(eMenuInfo);
                sItem = callaza_a_alMenu[i].ToString();

                switch (sItem)
                {
                    case "1":
                        iPredchUroven = 1;
                        iPocet1 = iPocet1 + 1;
                        // A level 1 key is the count, the digit 1 and the formatted 1. Example
                        // with P(n) as the result of DoplnNaPocetZnakov(n, callaza_a_iMenuLength):
                        // the first level 1 entry gets P(1)+"1"+P(1).
                        sKey = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iPocet1, callaza_a_iMenuLength) + "1" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, callaza_a_iMenuLength);
                        callaza_a_htKeyToIndex.Add(sKey, i);
                        break;

                    case "2":
                        // Coming back to level 2 from a deeper level advances the level 3 group
                        // counter. Otherwise the counter is set to iSkupina2. Level 3 children of
                        // this entry then carry that group value in their keys.
                        if (iPredchUroven > 2) { iSkupina3 = iSkupina3 + 1; } else { iSkupina3 = iSkupina2; }

                        iPredchUroven = 2;
                        iPocet2 = iPocet2 + 1;
                        // Example: entries at levels 1, 2 and 3 with indexes 0, 10 and 20 get keys
                        // P(1)+"1"+P(1), P(1)+"2"+P(1) and P(1)+"3"+P(1). Cutting the group part
                        // from the third key and adding "2" and P(1) yields the second key, which
                        // maps to index 10.
                        sKey = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iPocet2, callaza_a_iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iSkupina2, callaza_a_iMenuLength);
                        // Hashtable.Add throws if two entries produce the same key.
                        callaza_a_htKeyToIndex.Add(sKey, i);
                        break;

                    case "3":
                        if (iPredchUroven > 3) { iSkupina4 = iSkupina4 + 1; } else { iSkupina4 = iSkupina3; }

                        iPredchUroven = 3;
                        iPocet3 = iPocet3 + 1;
                        sKey = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iPocet3, callaza_a_iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iSkupina3, callaza_a_iMenuLength);
                        callaza_a_htKeyToIndex.Add(sKey, i);
                        break;

                    case "4":
                        if (iPredchUroven > 4) { iSkupina5 = iSkupina5 + 1; } else { iSkupina5 = iSkupina4; }

                        iPredchUroven = 4;
                        iPocet4 = iPocet4 + 1;
                        sKey = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iPocet4, callaza_a_iMenuLength) + "4" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iSkupina4, callaza_a_iMenuLength);
                        callaza_a_htKeyToIndex.Add(sKey, i);
                        break;

                    case "5":
                        if (iPredchUroven > 5) { iSkupina6 = iSkupina6 + 1; } else { iSkupina6 = iSkupina5; }

                        iPredchUroven = 5;
                        iPocet5 = iPocet5 + 1;
                        sKey = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iPocet5, callaza_a_iMenuLength) + "5" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iSkupina5, callaza_a_iMenuLength);
                        callaza_a_htKeyToIndex.Add(sKey, i);
                        break;

                    case "6":
                        // There is no deeper level, so a level 6 entry updates no group counter.
                        iPredchUroven = 6;
                        iPocet6 = iPocet6 + 1;
                        sKey = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iPocet6, callaza_a_iMenuLength) + "6" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iSkupina6, callaza_a_iMenuLength);
                        callaza_a_htKeyToIndex.Add(sKey, i);
                        break;
                }
            }

            // Builds the reverse map so that an entry's own key can be found from its list index.
            foreach (string k in callaza_a_htKeyToIndex.Keys)
            {
                sKey = k.ToString();
                iPoz= Convert.ToInt32(callaza_a_htKeyToIndex[sKey]);
                callaza_a_htIndexToKey.Add(iPoz, sKey);
            }

            return bResult;
        }

        /// <summary>
        /// Returns the index just after the child whose UID matches, or -1 when no child matches.
        /// The whole list is scanned, and the last match wins.
        /// </summary>
        private int CALLAZA_m_GetMenuItemPosition(SAPbouiCOM.MenuItem callaza_a_sboMenuItem, string callaza_a_sMenuUID)
        {
            int iPoz = -1;
            SAPbouiCOM.Menus sboSubMenus = callaza_a_sboMenuItem.SubMenus;

            for (int i = 0; i < sboSubMenus.Count; i++)
            {
                if (sboSubMenus.Item(i).UID == callaza_a_sMenuUID)
                {
                    // Example: with children A, B and C and the UID C, the result is 3. That
                    // equals Count, so the new item is appended after C.
                    iPoz = i + 1;
                }
            }

            return iPoz;
        }

        /// <summary>
        /// Returns the caption unchanged unless demo mode is on and the demo flag is exactly Y, in
        /// which case the demo marker is appended.
        /// </summary>
        private string CALLAZA_m_SetMenuItemTxt(string callaza_a_sMenuItem, string callaza_a_sMenuTxt, string callaza_a_sDemo)
        {
            string sMenuItemTxt = callaza_a_sMenuTxt;

            if (CALLAZA_DEMO.CALLAZA_p_UseDemo && callaza_a_sDemo == "Y")
            {
                sMenuItemTxt = sMenuItemTxt + " (demo)";
            }

            return sMenuItemTxt;
        }

        /// <summary>
        /// Sets the item's image from slot [5] of the entry at the given index, joined to the
        /// add-on's image directory. An empty name or a missing file leaves the item without an
        /// image and raises no error.
        /// </summary>
        private void CALLAZA_m_SetMenuItemImage(SAPbouiCOM.MenuItem callaza_a_sboMenuItem, ArrayList callaza_a_alMenu, int callaza_a_iPoc)
        {
            if (callaza_a_alMenu[callaza_a_iPoc + 5].ToString() != "")
            {
                string sImagePath = this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_ImagesDirectoryPath + callaza_a_alMenu[callaza_a_iPoc + 5].ToString();
                if (File.Exists(sImagePath))
                {
                    callaza_a_sboMenuItem.Image = sImagePath;
                }
            }
        }

        /// <summary>
        /// Lets a menu action proceed only when the add-on reports that all earlier steps
        /// succeeded. Otherwise it shows a localized message naming the main add-on and returns
        /// false.
        /// </summary>
        private bool CALLAZA_m_EnabledMenuItem()
        {
            bool bOK = false;

            try
            {
                bOK = this.CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK;

                if (!bOK)    
                {
                    // The message is looked up by add-on code, this class's form name and a fixed
                    // message id, and %par1% is then replaced with the add-on name.
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_EnabledMenuItem_01");                    
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception exc) { throw exc; }

            return bOK;
        }

        /// <summary>
        /// Decides from slots [7] to [9] whether an entry may be built. The list is passed by ref
        /// but is not reassigned.
        /// </summary>
        private bool CALLAZA_m_IsPermittedMenuItem(ref ArrayList callaza_a_alMenu, int callaza_a_iPoc)
        {
            bool bResult = true;

            try
            {
                string sModul = callaza_a_alMenu[callaza_a_iPoc + 7].ToString();

                if (CALLAZA_DEMO.CALLAZA_p_UseDemo)
                {
                    // In demo mode an entry with no module is allowed, and an entry with a module
                    // is allowed only if its demo flag is Y. Example: a module set with flag N
                    // gives false, and no module gives true whatever the flag.
                    bResult = (sModul == "") ? true : (callaza_a_alMenu[callaza_a_iPoc + 9].ToString() == "Y");
                }
                else
                {
                    if (sModul != "")
                    {
                        // Outside demo mode, the module and submodule go to the business
                        // registration check. Entries without a module are always allowed.
                        bResult = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_IsRegisteredModul(sModul, callaza_a_alMenu[callaza_a_iPoc + 8].ToString());
                    }
                }
            }
            catch (Exception exc) { throw exc; }

            return bResult;
        }

        /// <summary>
        /// Handles the before-action of menu clicks by UID. Each case runs its checks in order with
        /// short-circuit evaluation, so a later check and its message run only when the earlier
        /// ones pass, and then it opens a form with this object as the second argument. Unknown
        /// UIDs match no case. Exceptions are discarded, and the base handler always runs last and
        /// sets BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_MenuEvent_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
		{
            try
            {
                // Filled by CALLAZA_DEMO.CALLAZA_m_CheckDemo in the cases that call it, and shown
                // only in those cases.
                string sMsg = "";
                switch (pVal.MenuUID)
                {

                        #region Nastavenia

                    case "CALLAZA_MJ_NastaveniaS":

                        // Only the add-on status check guards the settings form, so it opens even
                        // when the settings checks of other cases would fail. Those checks
                        // activate this item after a failure.
                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDMJNAS", this);
                        }

                        break;

                        #endregion
                        #region Číselníky

                    case "CALLAZA_MJ_UserCLCeniny":

                        // CALLAZA_m_KontrolaNastavenia with an empty type runs the general
                        // settings check. On an exception it shows the error and opens the
                        // settings menu.
                        if (this.CALLAZA_m_EnabledMenuItem() && this.CALLAZA_m_KontrolaNastavenia(""))
                        {
                            // The query and caption are stored first, so they are already set when
                            // the form is created with this object. They are readable through
                            // CALLAZA_p_SelectZCiselnika and CALLAZA_p_NazovCiselnika.
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 10);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_02");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCEN", this);
                        }

                        break;

                    case "CALLAZA_MJ_UserCLUmiestnenieMajetku":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
                        }

                        break;

                    case "CALLAZA_MJ_UserCLZodpovedneOsoby":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLUctovnyPlan":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            // Several cases open the same list form. They differ only in the query
                            // index taken from CALLAZA_CLSQL and in the message id used for the
                            // caption.
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 9);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_03");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLTriedyUctovania":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            // Runs the second query loaded in the constructor. The answer counts
                            // as Y only when there is at least one row and its IUO column equals Y
                            // exactly.
                            CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsIUO = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectInaUctovaOsnova);
                            bool bIUO = false;

                            if (dsIUO.CALLAZA_p_Rows.Count > 0 && dsIUO.CALLAZA_p_Rows[0].CALLAZA_p_Columns["IUO"].CALLAZA_p_Value == "Y") { bIUO = true; }
                            dsIUO.Dispose();

                            // Either account segmentation or a Y answer opens the extended form.
                            // Otherwise the generic list form is used with query 7.
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation || bIUO)
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMTUE", this);
                            }
                            else
                            {
                                callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 7);
                                callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_04");
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMTU", this);
                            }
                        }

                        break;

                    case "CALLAZA_MJ_SystCLOdpisoveSkupiny":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLMaticaVypOdp":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 5);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_05");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMVO", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLSposob":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 4);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_06");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLSposobVyrMaj":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_07");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLSposobObstMaj":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_08");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
                        }

                        break;

                    case "CALLAZA_MJ_SystCLSposobOvplyvOdp":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            callaza_i_sSelectZCiselnika = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
                            callaza_i_sNazovCiselnika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_09");
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
                        }

                        break;

                        #endregion
                        #region Karta DM

                    case "CALLAZA_MJ_KartaDM":

                        // This card form needs three checks in order: add-on status, general
                        // settings, then the accounting rules check, which opens the accounting
                        // settings menu when it fails with an exception.
                        if (this.CALLAZA_m_EnabledMenuItem() && this.CALLAZA_m_KontrolaNastavenia("")  && this.CALLAZA_m_KontrolaUctPredpisov())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
                        }

                        break;

                    #endregion
                        #region Evidency

                    case "CALLAZA_MJ_EvidenciaKM":

                        if (this.CALLAZA_m_EnabledMenuItem() && this.CALLAZA_m_KontrolaNastavenia(""))
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPKM", this);
                        }

                        break;

                    case "CALLAZA_MJ_EvidenciaCenin":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPC", this);
                        }

                        break;
                        #endregion
                        #region Tlače

                    case "CALLAZA_MJ_TlacEvidencieKM":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDVKM", this);
                        }

                        break;

                    case "CALLAZA_MJ_TlacEvidencieCenin":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            // The report type is set after creation, and then CALLAZA_m_Upravy is
                            // called on the add-on's current form. This assumes that the form just
                            // created is the current form.
                            CALLAZA_FDTC fDTC = (CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this);
                            fDTC.CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin;
                            ((CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
                        }

                        break;

                    case "CALLAZA_MJ_TlacKoncorocnehoVykazu_nove":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            CALLAZA_FDTC fDTC = (CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this);
                            fDTC.CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove;
                            ((CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
                        }

                        break;

                    case "CALLAZA_MJ_TlacSZDMPrirastkyUbytky":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSZPU", this);
                        }

                        break;
                        #endregion
                        #region Správa odpisov

                    case "CALLAZA_MJ_SpravaOdpisov":

                        if (this.CALLAZA_m_EnabledMenuItem() && this.CALLAZA_m_KontrolaNastavenia("") && this.CALLAZA_m_KontrolaUctPredpisov())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSO", this);
                        }

                        break;
                        #endregion
                        #region Zápisy/Výdajky - PreMaj

                    case "CALLAZA_MJ_NastaveniaPreMaj":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            // CALLAZA_m_KontrolyOstatne shows its own message; the demo refusal is shown here.
                            if (this.CALLAZA_m_KontrolyOstatne(1))
                            {
                                // The demo check runs only after CALLAZA_m_KontrolyOstatne passes,
                                // and its refusal text is shown here.
                                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out sMsg))
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZNVLA", this);
                                }
                                else
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sMsg, 1, "", "", "");
                                }
                            }
                        }

                        break;

                    case "CALLAZA_MJ_PrenajomMajetku":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            if (this.CALLAZA_m_KontrolyOstatne(1))
                            {
                                // The demo check runs first, and the module settings check runs
                                // only if it passes. A message is shown here only when sMsg is
                                // non-empty, so messages from the settings check are left to that
                                // check.
                                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out sMsg) && this.CALLAZA_m_KontrolaNastavenia("PREMAJ"))
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPM", this);
                                }
                                else if (sMsg != "")
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sMsg, 1, "", "", "");
                                }
                            }
                        }

                        break;

                    case "CALLAZA_MJ_ZaradeniePreMaj":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            if (this.CALLAZA_m_KontrolyOstatne(1))
                            {
                                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out sMsg) && this.CALLAZA_m_KontrolaNastavenia("PREMAJ"))
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPM", this);
                                }
                                else if (sMsg != "")
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sMsg, 1, "", "", "");
                                }
                            }
                        }

                        break;

                    case "CALLAZA_MJ_HromadneVyradeniePreMaj":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            if (this.CALLAZA_m_KontrolyOstatne(1))
                            {
                                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out sMsg) && this.CALLAZA_m_KontrolaNastavenia("PREMAJ"))
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPPMCV", this);
                                }
                                else if (sMsg != "")
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sMsg, 1, "", "", "");
                                }
                            }
                        }

                        break;

                    case "CALLAZA_MJ_NastavenieUctovania":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDMNUC", this);
                        }

                        break;

                    case "CALLAZA_MJ_TlacVykazDM_nove":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            // The form is read back from CALLAZA_p_Form instead of from the return
                            // value, so this expects the new form to be the add-on's current one.
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDVDM", this);

                            // The menu UID is passed to the form before CALLAZA_m_Upravy, so the
                            // form can adapt to which menu opened it.
                            CALLAZA_FDVDM fDVDM = (CALLAZA_FDVDM)this.CALLAZA_p_AddOn.CALLAZA_p_Form;
                            fDVDM.CALLAZA_p_MenuUID = pVal.MenuUID;
                            fDVDM.CALLAZA_m_Upravy();
                        }

                        break;

                    case "CALLAZA_MJ_TlacVykazSucastiMajetku":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            if (this.CALLAZA_m_KontrolyOstatne(1))
                            {
                                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out sMsg) && this.CALLAZA_m_KontrolaNastavenia("PREMAJ"))
                                {
                                    CALLAZA_FDTC fDTC = (CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this);
                                    fDTC.CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku;
                                    ((CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy(); 
                                }
                                else if (sMsg != "")
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sMsg, 1, "", "", "");
                                }
                            }
                        }

                        break;

                    case "CALLAZA_MJ_TlacOdpisovyPlan":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            CALLAZA_FDTC fDTC = (CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this);
                            fDTC.CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan;
                            ((CALLAZA_FDTC)this.CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
                        }

                        break;

                    case "CALLAZA_MJ_InventarnyZoznam":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVINVZ", this);
                        }

                        break;
                        #endregion
                        #region Inventúra

                    case "CALLAZA_MJ_NastaveniaPopisov":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            // The user-defined table menu is found by caption and activated, which
                            // opens it as if the user had chosen it.
                            string sMenuUid = this.CALLAZA_m_GetUserDefinedTablesMenuUID("CALLAZA_MNASP");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(sMenuUid);
                        }

                        break;

                    case "CALLAZA_MJ_InventuraImport":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVINVIMP", this);
                        }

                        break;

                    case "CALLAZA_MJ_InventuraZoznam":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZINV", this);
                        }

                        break;

                    case "CALLAZA_MJ_TlacEtikiet":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVTE", this);
                        }

                        break;

                    case "CALLAZA_MJ_ZoznamKarietDM":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVTZKM", this);
                        }

                        break;
                        #endregion
                        #region Import

                    case "CALLAZA_MJ_ImportMajetku":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVIMPMJ", this);
                        }

                        break;
                        #endregion
                        #region Zvolená krajina

                    case "CALLAZA_MJ_FZDKM2015SK":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDKM2015SK", this);
                        }

                        break;

                    case "CALLAZA_MJ_SKPrepocetDO2020":

                        // The two-argument check runs last, with type 1 and the fixed second
                        // argument shown, after the general settings check has passed.
                        if (this.CALLAZA_m_EnabledMenuItem() && this.CALLAZA_m_KontrolaNastavenia("") && this.CALLAZA_m_KontrolaNastavenia("1", "20200101"))
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVSKPDO20", this);
                        }

                        break;

                        #endregion

                    case "CALLAZA_MJ_PriradenieNaPobocku":

                        if (this.CALLAZA_m_EnabledMenuItem())
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPOB", this);
                        }

                        break;
                }
            }
            catch (Exception) { }

            // Runs for every click, also after a handled case or a discarded exception, so
            // BubbleEvent is always assigned by the base class.
            base.CALLAZA_m_MenuEvent_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Wraps the business settings check. A false result is returned as is. An exception shows
        /// its message, activates the CALLAZA_MJ_NastaveniaS item, whose case above opens the
        /// settings form, and returns false.
        /// </summary>
        private bool CALLAZA_m_KontrolaNastavenia(string callaza_a_sTyp)
        {
            bool bOK = true;

            try
            {
                bOK = this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia(callaza_a_sTyp);
            }
            catch (Exception exc)
            {
                bOK = false;
                this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(exc.Message.ToString(), 1, "", "", "");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_NastaveniaS");
            }

            return bOK;
        }

        /// <summary>
        /// Same pattern for the accounting rules check. An exception shows its message and
        /// activates CALLAZA_MJ_NastavenieUctovania, whose case above opens the accounting settings
        /// form.
        /// </summary>
        private bool CALLAZA_m_KontrolaUctPredpisov()
        {
            bool bOK = true;

            try
            {
                bOK = this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov();
            }
            catch (Exception exc)
            {
                bOK = false;
                this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(exc.Message.ToString(), 1, "", "", "");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_NastavenieUctovania");
            }

            return bOK;
        }

        /// <summary>
        /// Runs extra checks by type. Only type 1 is defined, and any other type returns true. Any
        /// exception inside, including a parse failure, is shown as a message and gives false.
        /// </summary>
        private bool CALLAZA_m_KontrolyOstatne(int callaza_a_iTyp)
        {
            bool bOK = true;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDataSupply = null;

            string sSelect = "";

            try
            {
                switch (callaza_a_iTyp)
                {
                    case 1:
                        // The query runs only when the PREMAJ module is permitted. When it is not,
                        // the check passes without a query.
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", CALLAZA_DEMO.CALLAZA_p_UseDemo, false))
                        {
                            sSelect = this.callaza_i_sSelectKontrolaAddonuPreMaj;
                            clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                            // Fails when the first row's Pocet parses to zero or less, while no
                            // rows at all counts as passing. Example: Pocet 0 throws the localized
                            // message, which the catch below shows.
                            if (clsDataSupply.CALLAZA_p_Rows.Count > 0 && Int32.Parse(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value) <= 0)
                            {
                                throw new Exception(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_KontrolyOstatne_01"));
                            }
                        }

                        break;
                }
            }
            catch (Exception exc)
            {
                bOK = false;
                this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(exc.Message.ToString(), 1, "", "", "");
            }
            finally 
            {
                // The data supply is disposed whether the check passed, threw, or never ran the
                // query.
                if (clsDataSupply != null) { clsDataSupply.Dispose(); }
            }

            return bOK;
        }

        /// <summary>
        /// Finds a child of a fixed menu whose caption contains the given table name and returns
        /// its UID. The first match is used, and the result is an empty string when nothing
        /// matches.
        /// </summary>
        private string CALLAZA_m_GetUserDefinedTablesMenuUID(string callaza_a_sTableName)
        {
            string sResult = string.Empty;
            string sTextMenuItem = string.Empty;

            SAPbouiCOM.Menus sboSubMenus = null;
            SAPbouiCOM.MenuItem sboParentMenu = null;

            try
            {
                sboParentMenu = (SAPbouiCOM.MenuItem)this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.Menus.Item("51200");
                sboSubMenus = sboParentMenu.SubMenus;

                foreach (SAPbouiCOM.MenuItem item in sboSubMenus)
                {
                    // A match anywhere in the caption counts, compared case-sensitively.
                    if (item.String.IndexOf(callaza_a_sTableName) != -1)
                    {
                        sResult = item.UID;
                        break;
                    }
                }
            }
            catch (Exception exc) { throw exc; }
            finally
            {
                // Both COM wrappers are released in finally, also when the search throws. The
                // returned UID is a plain string and does not depend on them.
                if (sboSubMenus != null) { Marshal.ReleaseComObject(sboSubMenus); sboSubMenus = null; }
                if (sboParentMenu != null) { Marshal.ReleaseComObject(sboParentMenu); sboParentMenu = null; }
            }

            return sResult;
        }

        /// <summary>
        /// Runs the business check CALLAZA_m_KontrolaDatumu for type 1 only, and other types return
        /// true. A false result shows the business layer's message and activates the settings menu.
        /// An exception is shown with this class and method name and the business layer's cancel
        /// caption.
        /// </summary>
        private bool CALLAZA_m_KontrolaNastavenia(string callaza_a_sTyp, string callaza_a_sDatumPohybu)
        {
            bool bOK = true;

            try
            {
                if (callaza_a_sTyp == "1")
                {
                    // The error text comes back through the shared callaza_i_sErrMsg field and
                    // overwrites any earlier message held there.
                    bOK = CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumu(out callaza_i_sErrMsg, 1, callaza_a_sDatumPohybu);

                    if (!bOK)
                    {
                        this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_NastaveniaS");
                    }
                }
            }
            catch (Exception exc)
            {
                bOK = false;
                this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sFormName + ".CALLAZA_m_KontrolaNastavenia :: " + exc.Message.ToString(), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }

            return bOK;
        }

        #endregion
	}
}
