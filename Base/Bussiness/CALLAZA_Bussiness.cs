/*
 * Provides the business-layer helpers for an add-on built on the SAP Business One DI and UI APIs.
 * It runs SQL through DI Recordsets and returns the results as strings or DataTables; the SQL text
 * is loaded from XML files once per file and cached statically. It also reads company and OADM
 * settings, keeps a per-segment version row in a user table, checks module registration, and
 * converts dates and numbers between SAP text, SQL text and .NET values. It reads and writes form
 * items and matrix cells as well. Nearly every member relies on the add-on object passed to the
 * constructor, which supplies the Company, the Application, the separators, the SQL directory and
 * the forms. All database access goes through the private Query helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.Base.Bussiness
{
    /// <summary>
    /// Biznis vrstva zakladu: SQL zo suborov XML, dotazy cez DI Recordset, ulozene procedury, udaje firmy,
    /// prevody datumov a cisel (SAP = text "yyyyMMdd" / cislo s desatinnym oddelovacom firmy, SQL = "yyyyMMdd" /
    /// cislo s bodkou, .NET = DateTime / decimal), pomocne metody nad maticami SAP, tabulka verzii a moduly.
    /// </summary>
    public class CALLAZA_Bussiness
    {
        #region | E N U M S |

        /// <summary>operacia CALLAZA_m_FillMatrixToCompany (volajuci pridavaju zaznamy)</summary>
        public enum callaza_enum_MatrixOperation
        {
            mo_Add = 1
        }

        /// <summary>zdroj hodnoty mapovania: bunka matice alebo pevna hodnota</summary>
        public enum callaza_enum_MatrixValueType
        {
            /// <summary>
            /// The mapping value is read from the matrix cell in the mapping's column UID, in the
            /// row being written.
            /// </summary>
            mvt_ValueMatrix = 0,
            /// <summary>
            /// The mapping's own Value is written unchanged into every row that FillMatrixToCompany
            /// adds.
            /// </summary>
            mvt_ValueFixed = 1
        }

        #endregion

        #region | M E M B E R |

        /// <summary>
        /// Supplies the DI Company, the UI Application, the main add-on, the separators, the SQL
        /// directory, the form wrappers and the module lists. The constructor stores it without a
        /// check, so almost every member needs it to be non-null.
        /// </summary>
        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Defaults to true. The GetDataTable overload that takes only a select and a ref table
        /// passes this value as its as-XML argument.
        /// </summary>
        private bool callaza_i_bGetDataTableAsXML = true;
        /// <summary>
        /// One instance lives for the life of this object and the property returns it each time.
        /// Callers fill it and then pass it to FillMatrixToCompany.
        /// </summary>
        private CALLAZA_MatrixCompanyMapping callaza_i_clsMatrixCompanyMapping = new CALLAZA_MatrixCompanyMapping();
        private CALLAZA_GlobalCrypting callaza_i_clsGlobalCrypting = new CALLAZA_GlobalCrypting();

        // subory SQL: cesta -> (id -> select)
        private static readonly Dictionary<string, Dictionary<int, string>> callaza_i_htSqlFiles = new Dictionary<string, Dictionary<int, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// TryParseExact tries these invariant-culture patterns in order. "yyyyMMdd" comes first
        /// because SAP and SQL dates are stored in that form. Patterns with dots read day first,
        /// and patterns with slashes that start with the month read month first.
        /// </summary>
        private static readonly string[] callaza_i_aDateFormats = new string[]
        {
            "yyyyMMdd", "yyyy-MM-dd", "yyyy/MM/dd", "yyyy.MM.dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss",
            "yyyyMMdd HH:mm:ss", "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "dd.MM.yyyy HH:mm:ss", "d.M.yyyy H:mm:ss", "MM/dd/yyyy", "M/d/yyyy h:mm:ss tt"
        };

        #endregion

        #region | C O N S T R U C T O R |

        /// <summary>
        /// Only stores the add-on. The mapping and crypting objects are created by their field
        /// initializers.
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
        }

        #endregion

        #region | P R O P E R T I E S |

        /// <summary>segment add-onu (typ zakladu)</summary>
        protected internal CALLAZA.Base.AddOn.CALLAZA_AddOn CALLAZA_p_BaseAddOn { get { return callaza_i_clsAddOn; } }

        /// <summary>
        /// Each read goes through the add-on and nothing is cached here, so the value always
        /// reflects the add-on's current objects.
        /// </summary>
        public SAPbouiCOM.Application CALLAZA_p_SboApplication { get { return callaza_i_clsAddOn.CALLAZA_p_SboApplication; } }
        public SAPbobsCOM.Company CALLAZA_p_SboCompany { get { return callaza_i_clsAddOn.CALLAZA_p_SboCompany; } }

        /// <summary>true = CALLAZA_m_GetDataTable cita cez XML vysledku; false = po poliach (vysledok je rovnaky)</summary>
        public bool CALLAZA_p_GetDataTableAsXML
        {
            get { return callaza_i_bGetDataTableAsXML; }
            // The change affects only later calls of the ref overload of GetDataTable that takes
            // no flags.
            set { callaza_i_bGetDataTableAsXML = value; }
        }

        /// <summary>
        /// Returns the same instance every time, so its contents persist between calls.
        /// </summary>
        public CALLAZA_MatrixCompanyMapping CALLAZA_p_MatrixCompanyMapping { get { return callaza_i_clsMatrixCompanyMapping; } }

        /// <summary>sifrovanie produktu: nepodporovane (add-on bezi nezabezpeceny)</summary>
        public CALLAZA_GlobalCrypting CALLAZA_p_GlobalCrypting { get { return callaza_i_clsGlobalCrypting; } }

        #endregion

        #region | V I R T U A L |

        /// <summary>standardne spravy segmentu (odvodena trieda)</summary>
        public virtual void CALLAZA_m_ReadStandardMessages()
        {
        }

        /// <summary>
        /// Udaje firmy, ktore zaklad pozna z hlavneho objektu (oddelovace, krajina, priamy kurz) a hlavicka tlaci z OADM;
        /// false = kod nepozna, odvodena trieda ho cita z AdminInfo.
        /// </summary>
        public virtual bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            // These separators come from the main add-on. The number conversions below read them
            // from the segment add-on instead.
            CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn callaza_loc_clsMain = callaza_i_clsAddOn.CALLAZA_p_MainAddOn;
            // The switch is an exact, case-sensitive match on the code. Only the five codes listed
            // here are answered by this base class.
            switch (callaza_a_sCode)
            {
                case "DecimalSeparator": callaza_a_sValue = callaza_loc_clsMain.CALLAZA_p_DecimalSeparator; return true;
                case "ThousandsSeparator": callaza_a_sValue = callaza_loc_clsMain.CALLAZA_p_ThousandSeparator; return true;
                case "Country": callaza_a_sValue = callaza_loc_clsMain.CALLAZA_p_HomeCountry; return true;
                // The bool is turned into the SAP flag convention, "Y" or "N".
                case "DirectRate": callaza_a_sValue = callaza_loc_clsMain.CALLAZA_p_DirectRate ? "Y" : "N"; return true;
                // hlavicka tlaci firmy (nazov firmy na zostavach)
                case "PrintingHeader": callaza_a_sValue = CALLAZA_m_GetFirstValueFromRecord("SELECT \"PrintHeadr\" FROM \"OADM\""); return true;
            }
            // The ref value is left untouched, so the caller's earlier value survives for codes
            // this class does not know.
            return false;
        }

        /// <summary>vseobecne opravnenie na objekt DI (odvodena trieda pridava kontroly objektov)</summary>
        public virtual bool CALLAZA_m_ObjectPermission(string callaza_a_sDIObject, bool callaza_a_bMsg)
        {
            // In this base class the result depends only on whether the DI company is currently
            // connected.
            return CALLAZA_p_SboCompany.Connected;
        }

        #endregion

        #region | S Q L |

        /// <summary>
        /// Select s poradim (atribut id) zo suboru SQL (&lt;sqlsource&gt;&lt;select id="1"&gt;...); subor sa nacita raz.
        /// Argument = cesta suboru alebo len nazov zdroja (subor v adresari SQL). Chybajuci subor = vynimka, chybajuce poradie = "".
        /// </summary>
        public string CALLAZA_m_GetSelectFromXml(string callaza_a_sFilePath, int callaza_a_iSelect)
        {
            // samotny nazov zdroja (napr. CALLAZA_p_SqlSourceFileName formulara) = subor v adresari SQL
            if (!File.Exists(callaza_a_sFilePath) && Path.GetFileName(callaza_a_sFilePath) == callaza_a_sFilePath)
                callaza_a_sFilePath = callaza_i_clsAddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_a_sFilePath
                    + (Path.HasExtension(callaza_a_sFilePath) ? "" : callaza_i_clsAddOn.CALLAZA_p_SqlSourceExtension);
            // A plain file name that is not an existing file is treated as a source name. It is
            // joined to the SQL directory, and the configured extension is added only if the name
            // has none. For example, "Orders" becomes directory + "Orders" + extension, while
            // "Orders.xml" gets no extra extension. The directory is joined by plain
            // concatenation, so it must end with a path separator.
            Dictionary<int, string> callaza_loc_htSelects;
            // The lock guards the static cache shared by all instances, so a file is parsed once
            // even when several callers ask for it at the same time. Once a per-file dictionary
            // has been stored it is only read, which is why the lookup below can run outside the
            // lock.
            lock (callaza_i_htSqlFiles)
            {
                // The key is the resolved path, compared case-insensitively. The same file reached
                // by a relative path and by an absolute path is cached twice. Changes to a file
                // after its first load are not seen, because it is never reloaded.
                if (!callaza_i_htSqlFiles.TryGetValue(callaza_a_sFilePath, out callaza_loc_htSelects))
                {
                    callaza_loc_htSelects = new Dictionary<int, string>();
                    XmlDocument callaza_loc_xml = new XmlDocument();
                    // Load throws when the file is missing or the XML is malformed. The exception
                    // leaves the method before anything is cached, so a later call tries to load
                    // the file again.
                    callaza_loc_xml.Load(callaza_a_sFilePath);
                    // The counter advances for every select element, including those that have an
                    // id. A select without an id therefore gets its 1-based position: after
                    // <select id="5"> and a following <select>, the second one gets 2.
                    int callaza_loc_iOrder = 0;
                    foreach (XmlNode callaza_loc_xNode in callaza_loc_xml.DocumentElement.SelectNodes("select"))
                    {
                        callaza_loc_iOrder++;
                        XmlElement callaza_loc_xSelect = (XmlElement)callaza_loc_xNode;
                        // Ids are parsed with the invariant culture. A non-numeric id throws here,
                        // before the dictionary is stored, so none of that file's selects are
                        // cached.
                        int callaza_loc_iID = callaza_loc_xSelect.HasAttribute("id") ? int.Parse(callaza_loc_xSelect.GetAttribute("id"), CultureInfo.InvariantCulture) : callaza_loc_iOrder;
                        // A later select with the same id overwrites the earlier one. InnerText
                        // joins all the text inside the element and drops any nested tags, and the
                        // result is trimmed.
                        callaza_loc_htSelects[callaza_loc_iID] = callaza_loc_xSelect.InnerText.Trim();
                    }
                    // The dictionary is stored only after every select has been parsed, so other
                    // callers never see a half-filled dictionary.
                    callaza_i_htSqlFiles[callaza_a_sFilePath] = callaza_loc_htSelects;
                }
            }
            string callaza_loc_sSelect;
            // An unknown id returns an empty string rather than throwing.
            return callaza_loc_htSelects.TryGetValue(callaza_a_iSelect, out callaza_loc_sSelect) ? callaza_loc_sSelect : "";
        }

        /// <summary>
        /// Each call creates a new DataSupply bound to the DI company and the select.
        /// SetMatrixFromDataSupply disposes its instance in a finally block.
        /// </summary>
        public CALLAZA_DataSupply CALLAZA_m_GetDataSupply(string callaza_a_sSelect)
        {
            return new CALLAZA_DataSupply(CALLAZA_p_SboCompany, callaza_a_sSelect);
        }

        /// <summary>
        /// Every query and command in this class passes through here, and each call gets a fresh
        /// Recordset. SQL errors from DoQuery are raised as exceptions to the caller. Only the
        /// out-parameter ExecSQLCommand overload catches them.
        /// </summary>
        private Recordset CALLAZA_m_Query(string callaza_a_sSelect)
        {
            Recordset callaza_loc_rs = (Recordset)CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            callaza_loc_rs.DoQuery(callaza_a_sSelect);
            return callaza_loc_rs;
        }

        /// <summary>hodnota prveho stlpca (alebo stlpca callaza_a_sColumn) prveho riadku; "" bez riadkov</summary>
        public string CALLAZA_m_GetFirstValueFromRecord(string callaza_a_sSelect, string callaza_a_sColumn = null)
        {
            Recordset callaza_loc_rs = CALLAZA_m_Query(callaza_a_sSelect);
            // The Fields.Count check also covers statements that return no columns, such as
            // commands.
            if (callaza_loc_rs.RecordCount == 0 || callaza_loc_rs.Fields.Count == 0) return "";
            // When a column name is given, that column is read instead of the first one. A name
            // the result does not contain makes Fields.Item fail.
            object callaza_loc_oValue = string.IsNullOrEmpty(callaza_a_sColumn) ? callaza_loc_rs.Fields.Item(0).Value : callaza_loc_rs.Fields.Item(callaza_a_sColumn).Value;
            // The conversion is shared with DataSupply, so a single value has the same text form
            // as the same value in a grid or a DataTable.
            return CALLAZA_DataSupply.CALLAZA_m_ValueToString(callaza_loc_oValue);
        }

        /// <summary>vysledok selectu ako System.Data.DataTable (stlpce textove, hodnoty ako v CALLAZA_DataSupply)</summary>
        public System.Data.DataTable CALLAZA_m_GetDataTable(string callaza_a_sSelect, string callaza_a_sTableName = null)
        {
            // The table is named "Table" when no name is given.
            System.Data.DataTable callaza_loc_dt = new System.Data.DataTable(string.IsNullOrEmpty(callaza_a_sTableName) ? "Table" : callaza_a_sTableName);
            CALLAZA_m_FillDataTable(callaza_a_sSelect, callaza_loc_dt);
            return callaza_loc_dt;
        }

        /// <summary>
        /// Append is always false here, so the caller's variable always receives a new table.
        /// </summary>
        public void CALLAZA_m_GetDataTable(string callaza_a_sSelect, ref System.Data.DataTable callaza_a_dtResult)
        {
            CALLAZA_m_GetDataTable(callaza_a_sSelect, ref callaza_a_dtResult, false, callaza_i_bGetDataTableAsXML);
        }

        /// <summary>callaza_a_bAppend = true: riadky sa pridaju do danej tabulky; inak nova tabulka</summary>
        public void CALLAZA_m_GetDataTable(string callaza_a_sSelect, ref System.Data.DataTable callaza_a_dtResult, bool callaza_a_bAppend, bool callaza_a_bAsXML)
        {
            // The existing table is kept only when append is requested and a table was passed in.
            // Otherwise the caller's reference is replaced by a new table named "Table".
            if (!callaza_a_bAppend || callaza_a_dtResult == null) callaza_a_dtResult = new System.Data.DataTable("Table");
            CALLAZA_m_FillDataTable(callaza_a_sSelect, callaza_a_dtResult);
        }

        private void CALLAZA_m_FillDataTable(string callaza_a_sSelect, System.Data.DataTable callaza_a_dt)
        {
            Recordset callaza_loc_rs = CALLAZA_m_Query(callaza_a_sSelect);
            // A result column is added as a string column only when the table does not already
            // have a column with that name. Existing columns keep their type, and columns the
            // result does not contain stay DBNull in the new rows.
            int callaza_loc_iCount = callaza_loc_rs.Fields.Count;
            for (int i = 0; i < callaza_loc_iCount; i++)
            {
                string callaza_loc_sName = callaza_loc_rs.Fields.Item(i).Name;
                if (!callaza_a_dt.Columns.Contains(callaza_loc_sName)) callaza_a_dt.Columns.Add(callaza_loc_sName, typeof(string));
            }
            // After DoQuery the Recordset sits on the first row, so the loop reads every row until
            // EoF.
            while (!callaza_loc_rs.EoF)
            {
                DataRow callaza_loc_row = callaza_a_dt.NewRow();
                for (int i = 0; i < callaza_loc_iCount; i++)
                    callaza_loc_row[callaza_loc_rs.Fields.Item(i).Name] = CALLAZA_DataSupply.CALLAZA_m_ValueToString(callaza_loc_rs.Fields.Item(i).Value);
                callaza_a_dt.Rows.Add(callaza_loc_row);
                // Without MoveNext, EoF would never become true and the loop would not end.
                callaza_loc_rs.MoveNext();
            }
        }

        /// <summary>prikaz SQL; chyba = vynimka</summary>
        public bool CALLAZA_m_ExecSQLCommand(string callaza_a_sCommand)
        {
            // Returns true whenever it returns at all, because any failure leaves the method as an
            // exception from Query.
            CALLAZA_m_Query(callaza_a_sCommand);
            return true;
        }

        /// <summary>prikaz SQL; chyba = false a jej text</summary>
        public bool CALLAZA_m_ExecSQLCommand(string callaza_a_sCommand, out string callaza_a_sErrMsg)
        {
            // The message is cleared first, so a successful call hands back "".
            callaza_a_sErrMsg = "";
            try
            {
                CALLAZA_m_Query(callaza_a_sCommand);
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception's message is passed back. No separate error code is returned.
                callaza_a_sErrMsg = ex.Message;
                return false;
            }
        }

        public CALLAZA_ResultSP CALLAZA_m_RunStoredProcedure(string callaza_a_sName, ArrayList callaza_a_alParameters)
        {
            // Each call builds a new stored-procedure runner from the add-on and the DI company,
            // and passes the name and parameters through unchanged.
            return new CALLAZA_StoredProc(callaza_i_clsAddOn, CALLAZA_p_SboCompany).CALLAZA_m_RunSP(callaza_a_sName, callaza_a_alParameters);
        }

        /// <summary>nasledujuci kluc (Code) uzivatelskej tabulky: najvyssi ciselny + 1, 8 cislic</summary>
        public string CALLAZA_m_GetNextCode(string callaza_a_sTableName)
        {
            // Any leading '@' is stripped before it is added again, so "@ABC" and "ABC" address
            // the same table. On an empty table MAX yields no value, which converts to "", which
            // ParseInt turns into 0, so the first key is "00000001".
            string callaza_loc_sMax = CALLAZA_m_GetFirstValueFromRecord("SELECT MAX(CAST(\"Code\" AS INT)) FROM \"@" + callaza_a_sTableName.TrimStart('@') + "\"");
            int callaza_loc_iMax = CALLAZA_m_ParseInt(callaza_loc_sMax);
            // The next key is the highest numeric Code plus one, padded to 8 digits: a maximum of
            // 41 gives "00000042". PadLeft never shortens, so a value of 9 or more digits keeps
            // its full length.
            return CALLAZA_m_DoplnNaPocetZnakov(callaza_loc_iMax + 1, 8);
        }

        #endregion

        #region | C O M P A N Y |

        public string CALLAZA_m_CompanyGetLastErrorMessage()
        {
            int callaza_loc_iErr;
            string callaza_loc_sErr;
            // GetLastError returns the last DI error of this company connection, and the result is
            // formatted as "code: text".
            CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iErr, out callaza_loc_sErr);
            return callaza_loc_iErr + ": " + callaza_loc_sErr;
        }

        /// <summary>meno pouzivatela prihlaseneho v klientovi</summary>
        public string CALLAZA_m_GetUserName()
        {
            // The user name comes from the company object of the UI client, not from the DI
            // company.
            return CALLAZA_p_SboApplication.Company.UserName;
        }

        /// <summary>udaj o firme: EnableAccountSegmentation, EnableBranches ("True"/"False"), CompanyDB, CompanyName, Server</summary>
        public void CALLAZA_m_GetCompanyInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            // An unknown code sets the value to "". GetAdminInfo, by contrast, leaves the value
            // untouched for unknown codes.
            switch (callaza_a_sCode)
            {
                case "EnableAccountSegmentation":
                    // bool.ToString gives "True" or "False", which is the text form this method
                    // promises.
                    callaza_a_sValue = (CALLAZA_m_GetOADMFlag("EnbSgmnAct") == "Y").ToString();
                    break;
                case "EnableBranches":
                    callaza_a_sValue = CALLAZA_m_EnableBranches().ToString();
                    break;
                case "CompanyDB": callaza_a_sValue = CALLAZA_p_SboCompany.CompanyDB; break;
                case "CompanyName": callaza_a_sValue = CALLAZA_p_SboCompany.CompanyName; break;
                case "Server": callaza_a_sValue = CALLAZA_p_SboCompany.Server; break;
                default: callaza_a_sValue = ""; break;
            }
        }

        /// <summary>firma pouziva pobocky (OADM.MltpBrnchs)</summary>
        public bool CALLAZA_m_EnableBranches()
        {
            // The result is true only when the OADM flag reads exactly "Y".
            return CALLAZA_m_GetOADMFlag("MltpBrnchs") == "Y";
        }

        /// <summary>priznak z OADM; stlpec, ktory databaza nema, je "N"</summary>
        private string CALLAZA_m_GetOADMFlag(string callaza_a_sColumn)
        {
            // Any failure while reading the column, not only a column this database lacks, makes
            // the flag read "N".
            try
            {
                return CALLAZA_m_GetFirstValueFromRecord("SELECT \"" + callaza_a_sColumn + "\" FROM \"OADM\"");
            }
            catch (Exception)
            {
                return "N";
            }
        }

        /// <summary>nastavenie add-onu (pole tabulky nastaveni, napr. U_CALLAZA_RPTN); "" bez zaznamu</summary>
        public string CALLAZA_m_GetNastaveniaDF(string callaza_a_sField)
        {
            // Double quotes are removed from the field name so it stays inside the quoted
            // identifier. The table name comes from the add-on's settings table, and only the
            // first row is read.
            return CALLAZA_m_GetFirstValueFromRecord("SELECT \"" + callaza_a_sField.Replace("\"", "") + "\" FROM \"@" + callaza_i_clsAddOn.CALLAZA_p_TableNastavenia + "\"");
        }

        #endregion

        #region | V E R S I O N S |

        /// <summary>
        /// These are the field names without the "U_" prefix. Their lowercase forms are the keys of
        /// the info hashtable used by the read and write methods below.
        /// </summary>
        private static readonly string[] callaza_i_aVersionFields = new string[] { "AD", "SP", "OB", "TDB", "CL", "CLC", "AKT" };

        /// <summary>
        /// Tabulka verzii segmentov (@tabulka: Code = kod segmentu, polia U_AD, U_SP, U_OB, U_TDB, U_CL, U_CLC, U_AKT).
        /// true = riadok segmentu existuje; callaza_a_bRead = hodnoty do hashtable (kluce ad, sp, ob, tdb, cl, clc, akt);
        /// callaza_a_bCreate = chybajucu tabulku vytvori.
        /// </summary>
        public bool CALLAZA_m_CheckVersionTable88(string callaza_a_sTable, string callaza_a_sAddOnCode, bool callaza_a_bCreate, ref Hashtable callaza_a_htInfo, bool callaza_a_bRead)
        {
            // The user-table metadata and the UserTables collection address tables without the '@'
            // prefix, so it is stripped from the argument here.
            string callaza_loc_sTable = callaza_a_sTable.TrimStart('@');
            if (!CALLAZA_m_ExistsUserTable(callaza_loc_sTable))
            {
                // When the table is missing, the result is false unless creation was requested and
                // succeeds. A newly created table has no rows, so the read that follows also
                // returns false.
                if (!callaza_a_bCreate || !CALLAZA_m_CreateVersionTable(callaza_loc_sTable, callaza_i_aVersionFields)) return false;
            }
            return CALLAZA_m_ReadVersionRow(callaza_loc_sTable, callaza_a_sAddOnCode, callaza_i_aVersionFields, ref callaza_a_htInfo, callaza_a_bRead);
        }

        /// <summary>starsia tabulka verzii (bez U_TDB); true = riadok segmentu existuje, hodnoty v hashtable</summary>
        public bool CALLAZA_m_CheckVersionTable2007(string callaza_a_sTable, string callaza_a_sAddOnCode, ref Hashtable callaza_a_htInfo)
        {
            string callaza_loc_sTable = callaza_a_sTable.TrimStart('@');
            // The older table layout is only read. It is never created here.
            if (!CALLAZA_m_ExistsUserTable(callaza_loc_sTable)) return false;
            // The older layout has no TDB field, so this list omits it and values are always read.
            return CALLAZA_m_ReadVersionRow(callaza_loc_sTable, callaza_a_sAddOnCode, new string[] { "AD", "SP", "OB", "CL", "CLC", "AKT" }, ref callaza_a_htInfo, true);
        }

        /// <summary>zapise (prida alebo zmeni) riadok segmentu v tabulke verzii; chybajucu tabulku vytvori</summary>
        public bool CALLAZA_m_WriteVersionTable88(string callaza_a_sTable, string callaza_a_sAddOnCode, Hashtable callaza_a_htInfo)
        {
            string callaza_loc_sTable = callaza_a_sTable.TrimStart('@');
            // The write goes ahead only when the table exists or can be created with the current
            // field list.
            if (!CALLAZA_m_ExistsUserTable(callaza_loc_sTable) && !CALLAZA_m_CreateVersionTable(callaza_loc_sTable, callaza_i_aVersionFields)) return false;

            SAPbobsCOM.UserTable callaza_loc_sboTable = CALLAZA_p_SboCompany.UserTables.Item(callaza_loc_sTable);
            // GetByKey loads the existing row when there is one. Its result later decides between
            // Update and Add.
            bool callaza_loc_bExists = callaza_loc_sboTable.GetByKey(callaza_a_sAddOnCode);
            // Code and Name are both set to the segment code. On an update they are written again
            // with the same values.
            callaza_loc_sboTable.Code = callaza_a_sAddOnCode;
            callaza_loc_sboTable.Name = callaza_a_sAddOnCode;
            foreach (string callaza_loc_sField in callaza_i_aVersionFields)
            {
                // Keys are the lowercase field names, the same ones ReadVersionRow fills. A
                // missing or null entry is written as "".
                object callaza_loc_oValue = callaza_a_htInfo[callaza_loc_sField.ToLowerInvariant()];
                // Every value is stored as text, because the fields are created alphanumeric with
                // an edit size of 30.
                callaza_loc_sboTable.UserFields.Fields.Item("U_" + callaza_loc_sField).Value = callaza_loc_oValue == null ? "" : callaza_loc_oValue.ToString();
            }
            // A row found by GetByKey is updated; otherwise a new row is added.
            int callaza_loc_iResult = callaza_loc_bExists ? callaza_loc_sboTable.Update() : callaza_loc_sboTable.Add();
            // A non-zero result is a DI error. It is thrown with the table name and the company's
            // last error text.
            if (callaza_loc_iResult != 0)
                throw new Exception("@" + callaza_loc_sTable + ": " + CALLAZA_m_CompanyGetLastErrorMessage());
            return true;
        }

        /// <summary>
        /// The lookup is by table name without the '@' prefix.
        /// </summary>
        private bool CALLAZA_m_ExistsUserTable(string callaza_a_sTable)
        {
            SAPbobsCOM.UserTablesMD callaza_loc_sboMD = (SAPbobsCOM.UserTablesMD)CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables);
            return callaza_loc_sboMD.GetByKey(callaza_a_sTable);
        }

        private bool CALLAZA_m_CreateVersionTable(string callaza_a_sTable, string[] callaza_a_aFields)
        {
            SAPbobsCOM.UserTablesMD callaza_loc_sboMD = (SAPbobsCOM.UserTablesMD)CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables);
            // The table is created as a no-object user table with a fixed description.
            callaza_loc_sboMD.TableName = callaza_a_sTable;
            callaza_loc_sboMD.TableDescription = "Verzie segmentov";
            callaza_loc_sboMD.TableType = SAPbobsCOM.BoUTBTableType.bott_NoObject;
            // If the table itself cannot be added, the method returns false and no fields are
            // attempted.
            if (callaza_loc_sboMD.Add() != 0) return false;
            foreach (string callaza_loc_sField in callaza_a_aFields)
            {
                // Each field gets its own metadata object. The name is given without "U_"; DI adds
                // that prefix, which is why reads and writes use "U_" + name.
                SAPbobsCOM.UserFieldsMD callaza_loc_sboField = (SAPbobsCOM.UserFieldsMD)CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
                callaza_loc_sboField.TableName = "@" + callaza_a_sTable;
                callaza_loc_sboField.Name = callaza_loc_sField;
                callaza_loc_sboField.Description = callaza_loc_sField;
                callaza_loc_sboField.Type = SAPbobsCOM.BoFieldTypes.db_Alpha;
                callaza_loc_sboField.EditSize = 30;
                // The method returns false at the first field that cannot be added.
                if (callaza_loc_sboField.Add() != 0) return false;
            }
            return true;
        }

        private bool CALLAZA_m_ReadVersionRow(string callaza_a_sTable, string callaza_a_sAddOnCode, string[] callaza_a_aFields, ref Hashtable callaza_a_htInfo, bool callaza_a_bRead)
        {
            SAPbobsCOM.UserTable callaza_loc_sboTable = CALLAZA_p_SboCompany.UserTables.Item(callaza_a_sTable);
            // When there is no row for the segment code, the result is false and the hashtable is
            // not touched.
            if (!callaza_loc_sboTable.GetByKey(callaza_a_sAddOnCode)) return false;
            if (callaza_a_bRead)
            {
                // A null hashtable is created here. Otherwise keys are overwritten or added, and
                // other keys the caller put in remain.
                if (callaza_a_htInfo == null) callaza_a_htInfo = new Hashtable();
                foreach (string callaza_loc_sField in callaza_a_aFields)
                    callaza_a_htInfo[callaza_loc_sField.ToLowerInvariant()] = Convert.ToString(callaza_loc_sboTable.UserFields.Fields.Item("U_" + callaza_loc_sField).Value);
            }
            return true;
        }

        #endregion

        #region | M O D U L E S |

        /// <summary>
        /// Modul (a submodul) je registrovany, ked ho pozna zoznam modulov segmentu a je zadarmo alebo
        /// licencia bola overena (mimo demo).
        /// </summary>
        public bool CALLAZA_m_IsRegisteredModul(string callaza_a_sModul, string callaza_a_sSubModul)
        {
            // The key is "module;submodule", with a null submodule treated as "". A submodule
            // entry takes precedence over the module entry: for "FIN" and "EXP", the key "FIN;EXP"
            // is tried first and then "FIN".
            object callaza_loc_oSetting = callaza_i_clsAddOn.CALLAZA_p_SubModuls[callaza_a_sModul + ";" + (callaza_a_sSubModul ?? "")];
            if (callaza_loc_oSetting == null) callaza_loc_oSetting = callaza_i_clsAddOn.CALLAZA_p_Moduls[callaza_a_sModul];
            if (callaza_loc_oSetting == null) return false;
            // The setting is text with semicolon-separated parts. Its first part decides the
            // result below.
            string[] callaza_loc_aSetting = callaza_loc_oSetting.ToString().Split(';');
            // A first part of "Y" always counts as registered. Any other value counts as
            // registered only when demo mode is off.
            return callaza_loc_aSetting[0] == "Y" || !CALLAZA_DEMO.CALLAZA_p_UseDemo;
        }

        /// <summary>
        /// Modul smie pracovat: je registrovany, alebo (v deme) ma priznak demo "Y"; false s callaza_a_bMsg = sprava.
        /// </summary>
        public bool CALLAZA_m_IsPermittedModul(string callaza_a_sModul, bool callaza_a_bDemo, bool callaza_a_bMsg)
        {
            // The empty submodule makes the first lookup use the key "module;" before falling back
            // to the module entry.
            bool callaza_loc_bOK = CALLAZA_m_IsRegisteredModul(callaza_a_sModul, "");
            if (!callaza_loc_bOK && callaza_a_bDemo)
            {
                object callaza_loc_oSetting = callaza_i_clsAddOn.CALLAZA_p_Moduls[callaza_a_sModul];
                // The demo flag is the second part of the module's own setting. The length check
                // keeps a single-part setting from causing an index error.
                callaza_loc_bOK = callaza_loc_oSetting != null && callaza_loc_oSetting.ToString().Split(';').Length > 1 && callaza_loc_oSetting.ToString().Split(';')[1] == "Y";
            }
            if (!callaza_loc_bOK && callaza_a_bMsg)
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_Bussiness", "CALLAZA_m_IsPermittedModul_01").Replace("%par1%", callaza_a_sModul), 1, "Ok", "", "");
            return callaza_loc_bOK;
        }

        #endregion

        #region | C O N V E R S I O N S |

        public string CALLAZA_m_DoplnNaPocetZnakov(int callaza_a_iValue, int callaza_a_iLength)
        {
            // Formatting with the invariant culture keeps culture-specific characters out of the
            // digits. For example, 42 with length 8 gives "00000042".
            return CALLAZA_m_DoplnNaPocetZnakov(callaza_a_iValue.ToString(CultureInfo.InvariantCulture), callaza_a_iLength);
        }

        /// <summary>doplni zlava nulami na dlzku</summary>
        public string CALLAZA_m_DoplnNaPocetZnakov(string callaza_a_sValue, int callaza_a_iLength)
        {
            // The text is trimmed before padding, and longer text is never shortened. A null value
            // with length 3 gives "000".
            return (callaza_a_sValue ?? "").Trim().PadLeft(callaza_a_iLength, '0');
        }

        public decimal CALLAZA_m_ZaokruhliMatematicky(decimal callaza_a_dValue, int callaza_a_iDecimals)
        {
            // Midpoints round away from zero: 2.345 to 2 places gives 2.35 and -2.345 gives -2.35,
            // where Math.Round's default would give 2.34.
            return Math.Round(callaza_a_dValue, callaza_a_iDecimals, MidpointRounding.AwayFromZero);
        }

        private bool CALLAZA_m_TryParseDate(string callaza_a_sValue, out DateTime callaza_a_dtValue)
        {
            string callaza_loc_sValue = (callaza_a_sValue ?? "").Trim();
            // The fixed invariant patterns are tried first. Only when none of them matches does
            // parsing fall back to the machine's current culture, so results can depend on that
            // culture only in the fallback case.
            return DateTime.TryParseExact(callaza_loc_sValue, callaza_i_aDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out callaza_a_dtValue)
                || DateTime.TryParse(callaza_loc_sValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out callaza_a_dtValue);
        }

        /// <summary>datum z textu (yyyyMMdd, yyyy-MM-dd, dd.MM.yyyy ...); prazdny = DateTime.MinValue</summary>
        public DateTime CALLAZA_m_ParseDateTime(string callaza_a_sValue)
        {
            // Empty or whitespace-only text gives DateTime.MinValue, while text that cannot be
            // parsed throws FormatException.
            if (string.IsNullOrEmpty((callaza_a_sValue ?? "").Trim())) return DateTime.MinValue;
            DateTime callaza_loc_dt;
            if (!CALLAZA_m_TryParseDate(callaza_a_sValue, out callaza_loc_dt)) throw new FormatException("Invalid date: " + callaza_a_sValue);
            return callaza_loc_dt;
        }

        /// <summary>cislo z textu SAP alebo SQL; prazdne = 0</summary>
        public decimal CALLAZA_m_ParseDecimal(string callaza_a_sValue)
        {
            // Converting from SAP to SQL form first means both the company's number format and the
            // dot format are accepted.
            string callaza_loc_sValue = CALLAZA_m_ConvertNumberSapToSql(callaza_a_sValue);
            if (callaza_loc_sValue == "") return 0m;
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separators. Any separator still left after conversion therefore makes Parse throw.
            return decimal.Parse(callaza_loc_sValue, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            string callaza_loc_sValue = (callaza_a_sValue ?? "").Trim();
            if (callaza_loc_sValue == "") return 0;
            int callaza_loc_iValue;
            // A plain integer is parsed directly with the invariant culture.
            if (int.TryParse(callaza_loc_sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out callaza_loc_iValue)) return callaza_loc_iValue;
            // Other text goes through ParseDecimal, and the cast drops the fraction toward zero.
            // With a comma decimal separator, "12,7" gives 12.7 and then 12. A value outside the
            // int range overflows in the cast.
            return (int)CALLAZA_m_ParseDecimal(callaza_loc_sValue);
        }

        /// <summary>cislo SAP (oddelovace firmy) -> SQL (bodka, bez oddelovaca tisicov)</summary>
        public string CALLAZA_m_ConvertNumberSapToSql(string callaza_a_sValue)
        {
            // Ordinary spaces and non-breaking spaces are removed before the separators are
            // handled, so a space used as a thousands separator disappears here.
            string callaza_loc_sValue = (callaza_a_sValue ?? "").Trim().Replace(" ", "").Replace("\u00A0", "");
            string callaza_loc_sDec = callaza_i_clsAddOn.CALLAZA_p_DecimalSeparator;
            string callaza_loc_sThous = callaza_i_clsAddOn.CALLAZA_p_ThousandSeparator;
            // This branch runs when the company's decimal separator is not a dot and appears in
            // the text. Thousands separators are removed and the decimal separator becomes a dot.
            // With "," and ".", the text "1.234,5" becomes "1234,5" and then "1234.5".
            if (callaza_loc_sDec != "." && callaza_loc_sValue.Contains(callaza_loc_sDec))
            {
                if (callaza_loc_sThous != "") callaza_loc_sValue = callaza_loc_sValue.Replace(callaza_loc_sThous, "");
                callaza_loc_sValue = callaza_loc_sValue.Replace(callaza_loc_sDec, ".");
            }
            else if (callaza_loc_sThous != "" && callaza_loc_sThous != ".")
            {
                // Reached when the decimal separator is a dot or does not occur in the text. A dot
                // used as the thousands separator is kept, so with "," and "." the SQL-form
                // "1234.5" passes through unchanged. With "." and ",", the text "1,234.5" becomes
                // "1234.5".
                callaza_loc_sValue = callaza_loc_sValue.Replace(callaza_loc_sThous, "");
            }
            return callaza_loc_sValue;
        }

        /// <summary>cislo SQL (bodka) -> SAP (desatinny oddelovac firmy), bez koncovych nul, ako ho drzi bunka ("0.0" -> "0")</summary>
        public string CALLAZA_m_ConvertNumberSqlToSap(string callaza_a_sValue)
        {
            string callaza_loc_sValue = (callaza_a_sValue ?? "").Trim();
            decimal callaza_loc_dValue;
            // Parsing uses the invariant culture, so the input must already use a dot as its
            // decimal separator.
            if (decimal.TryParse(callaza_loc_sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out callaza_loc_dValue))
                callaza_loc_sValue = callaza_loc_dValue.ToString("0.############################", CultureInfo.InvariantCulture);
            // The dot is replaced with the company's decimal separator, so "12.5" becomes "12,5"
            // with a comma company. Text that does not parse is kept trimmed, with any dots
            // replaced the same way.
            return callaza_loc_sValue.Replace(".", callaza_i_clsAddOn.CALLAZA_p_DecimalSeparator);
        }

        /// <summary>rozdeli cislo na celu a desatinnu cast (bez oddelovaca)</summary>
        public void CALLAZA_m_RozdelCisloDecimal(string callaza_a_sValue, ref string callaza_a_sInteger, ref string callaza_a_sDecimal)
        {
            // After conversion the text always uses a dot, so one IndexOf splits it. With a comma
            // company, "1234,56" gives "1234" and "56", and "75" gives "75" and "". A sign stays
            // in the integer part.
            string callaza_loc_sValue = CALLAZA_m_ConvertNumberSapToSql(callaza_a_sValue);
            int callaza_loc_iPos = callaza_loc_sValue.IndexOf('.');
            callaza_a_sInteger = callaza_loc_iPos < 0 ? callaza_loc_sValue : callaza_loc_sValue.Substring(0, callaza_loc_iPos);
            callaza_a_sDecimal = callaza_loc_iPos < 0 ? "" : callaza_loc_sValue.Substring(callaza_loc_iPos + 1);
        }

        /// <summary>datum SQL -> DateTime</summary>
        public DateTime CALLAZA_m_ConvertDateSqlToDateTime(string callaza_a_sValue)
        {
            // Accepts any text ParseDateTime reads, not only SQL dates.
            return CALLAZA_m_ParseDateTime(callaza_a_sValue);
        }

        /// <summary>datum SQL -> text datumu ("yyyy-MM-dd"), ktory cita ParseDateTime; prazdny = ""</summary>
        public string CALLAZA_m_ConvertDateSqlToDateTime_orig(string callaza_a_sValue)
        {
            if (string.IsNullOrEmpty((callaza_a_sValue ?? "").Trim())) return "";
            // The date is normalised to "yyyy-MM-dd" text, and empty input gives "" instead of
            // MinValue.
            return CALLAZA_m_ParseDateTime(callaza_a_sValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>datum SQL ("yyyyMMdd") -> s oddelovacmi ("yyyy-MM-dd")</summary>
        public string CALLAZA_m_ConvertDateSqlToSqlSeparated(string callaza_a_sValue)
        {
            // The result is the same "yyyy-MM-dd" text as ConvertDateSqlToDateTime_orig.
            return CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sValue);
        }

        /// <summary>datum SQL -> SAP ("yyyyMMdd")</summary>
        public string CALLAZA_m_ConvertDateSqlToSap(string callaza_a_sValue)
        {
            if (string.IsNullOrEmpty((callaza_a_sValue ?? "").Trim())) return "";
            // The text is parsed and then written back as "yyyyMMdd", so any accepted input form
            // comes out compact.
            return CALLAZA_m_ConvertDateTimeToSap(CALLAZA_m_ParseDateTime(callaza_a_sValue));
        }

        /// <summary>datum SAP -> SQL, casti oddelene callaza_a_sSeparator ("" = "yyyyMMdd")</summary>
        public string CALLAZA_m_ConvertDateSapToSql(string callaza_a_sValue, string callaza_a_sSeparator, SAPbobsCOM.Company callaza_a_sboCompany)
        {
            if (string.IsNullOrEmpty((callaza_a_sValue ?? "").Trim())) return "";
            // A null separator is treated as "", which gives "yyyyMMdd".
            string callaza_loc_sSep = callaza_a_sSeparator ?? "";
            // The separator is wrapped in quotes inside the format, so a character such as "/" is
            // written literally instead of being replaced by the culture's date separator.
            return CALLAZA_m_ParseDateTime(callaza_a_sValue).ToString("yyyy'" + callaza_loc_sSep + "'MM'" + callaza_loc_sSep + "'dd", CultureInfo.InvariantCulture);
        }

        /// <summary>datum SAP -> SQL: true = "yyyy-MM-dd", false = "yyyyMMdd"</summary>
        public string CALLAZA_m_ConvertDateSapToSql(string callaza_a_sValue, bool callaza_a_bSeparated, SAPbobsCOM.Company callaza_a_sboCompany)
        {
            // true passes "-" as the separator; false passes "".
            return CALLAZA_m_ConvertDateSapToSql(callaza_a_sValue, callaza_a_bSeparated ? "-" : "", callaza_a_sboCompany);
        }

        public string CALLAZA_m_ConvertDateTimeToSql(DateTime callaza_a_dtValue)
        {
            // The time part is dropped. SQL and SAP dates share the same "yyyyMMdd" text here.
            return callaza_a_dtValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public string CALLAZA_m_ConvertDateTimeToSap(DateTime callaza_a_dtValue)
        {
            return callaza_a_dtValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public string CALLAZA_m_GetCurrentDateForSAP()
        {
            // The date comes from the local machine's clock.
            return CALLAZA_m_ConvertDateTimeToSap(DateTime.Today);
        }

        /// <summary>1. januar aktualneho roka (SAP)</summary>
        public string CALLAZA_m_VratPrvyDenVRoku()
        {
            // The year comes from the local machine's current date.
            return CALLAZA_m_ConvertDateTimeToSap(new DateTime(DateTime.Today.Year, 1, 1));
        }

        /// <summary>31. december aktualneho roka (SAP)</summary>
        public string CALLAZA_m_VratPoslednyDenVRoku()
        {
            return CALLAZA_m_ConvertDateTimeToSap(new DateTime(DateTime.Today.Year, 12, 31));
        }

        /// <summary>
        /// Prekodovanie textu: do kodovej stranky callaza_a_sEncoding, alebo ("") bez diakritiky;
        /// callaza_a_bUpper = velke pismena.
        /// </summary>
        public string CALLAZA_m_PrekodujRetazec(string callaza_a_sValue, string callaza_a_sEncoding, bool callaza_a_bUpper)
        {
            // Null input is treated as "".
            string callaza_loc_sValue = callaza_a_sValue ?? "";
            if (!string.IsNullOrEmpty(callaza_a_sEncoding))
            {
                // An unknown encoding name makes GetEncoding throw.
                Encoding callaza_loc_enc = Encoding.GetEncoding(callaza_a_sEncoding);
                // Round-tripping through the code page replaces characters it cannot represent
                // with that encoding's fallback character.
                callaza_loc_sValue = callaza_loc_enc.GetString(callaza_loc_enc.GetBytes(callaza_loc_sValue));
            }
            else
            {
                StringBuilder callaza_loc_sb = new StringBuilder();
                // Decomposing to FormD splits letters from their accents. Dropping the non-spacing
                // marks and recomposing turns "č" into "c" and "á" into "a".
                foreach (char callaza_loc_c in callaza_loc_sValue.Normalize(NormalizationForm.FormD))
                    if (CharUnicodeInfo.GetUnicodeCategory(callaza_loc_c) != UnicodeCategory.NonSpacingMark) callaza_loc_sb.Append(callaza_loc_c);
                callaza_loc_sValue = callaza_loc_sb.ToString().Normalize(NormalizationForm.FormC);
            }
            // ToUpper uses the current culture.
            return callaza_a_bUpper ? callaza_loc_sValue.ToUpper() : callaza_loc_sValue;
        }

        #endregion

        #region | I T E M S |

        /// <summary>hodnota polozky formulara: text (edit, combo, static) alebo bool (check box, option button)</summary>
        public object CALLAZA_m_GetItemValue(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sItemUID)
        {
            object callaza_loc_oSpecific = callaza_a_sboForm.Items.Item(callaza_a_sItemUID).Specific;
            // The result type depends on the control. Edit, combo and static items give text,
            // check boxes and option buttons give bool, and any other item type gives "". Callers
            // must check the type of what they get back.
            if (callaza_loc_oSpecific is EditText) return ((EditText)callaza_loc_oSpecific).Value;
            if (callaza_loc_oSpecific is SAPbouiCOM.ComboBox)
            {
                ValidValue callaza_loc_sboSelected = ((SAPbouiCOM.ComboBox)callaza_loc_oSpecific).Selected;
                // A combo box with nothing selected gives "".
                return callaza_loc_sboSelected == null ? "" : callaza_loc_sboSelected.Value;
            }
            if (callaza_loc_oSpecific is SAPbouiCOM.CheckBox) return ((SAPbouiCOM.CheckBox)callaza_loc_oSpecific).Checked;
            if (callaza_loc_oSpecific is OptionBtn) return ((OptionBtn)callaza_loc_oSpecific).Selected;
            if (callaza_loc_oSpecific is StaticText) return ((StaticText)callaza_loc_oSpecific).Caption;
            return "";
        }

        /// <summary>hodnota polozky formulara klienta podla typu formulara a poradia</summary>
        public object CALLAZA_m_GetItemValue(int callaza_a_iFormType, int callaza_a_iFormTypeCount, string callaza_a_sItemUID)
        {
            // The form is found by type and by its count among open forms of that type.
            return CALLAZA_m_GetItemValue(CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(callaza_a_iFormType, callaza_a_iFormTypeCount), callaza_a_sItemUID);
        }

        /// <summary>nastavi hodnotu polozky (text; pri check/option boxe bool alebo hodnota "zapnute")</summary>
        public void CALLAZA_m_SetItemValue(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sItemUID, object callaza_a_oValue)
        {
            object callaza_loc_oSpecific = callaza_a_sboForm.Items.Item(callaza_a_sItemUID).Specific;
            // A null value is treated as "" for the text-based items.
            string callaza_loc_sValue = callaza_a_oValue == null ? "" : callaza_a_oValue.ToString();
            if (callaza_loc_oSpecific is EditText) ((EditText)callaza_loc_oSpecific).Value = callaza_loc_sValue;
            else if (callaza_loc_oSpecific is SAPbouiCOM.ComboBox) ((SAPbouiCOM.ComboBox)callaza_loc_oSpecific).Select(callaza_loc_sValue, BoSearchKey.psk_ByValue);
            else if (callaza_loc_oSpecific is SAPbouiCOM.CheckBox)
            {
                SAPbouiCOM.CheckBox callaza_loc_sboCheck = (SAPbouiCOM.CheckBox)callaza_loc_oSpecific;
                // A bool is used as given. Any other value checks the box only when its text
                // equals ValOn, so with ValOn "Y" the value "Y" checks it and everything else
                // clears it.
                callaza_loc_sboCheck.Checked = callaza_a_oValue is bool ? (bool)callaza_a_oValue : callaza_loc_sValue == callaza_loc_sboCheck.ValOn;
            }
            else if (callaza_loc_oSpecific is OptionBtn)
            {
                OptionBtn callaza_loc_sboOption = (OptionBtn)callaza_loc_oSpecific;
                // The button is only ever selected here. A false or non-matching value leaves it
                // as it was.
                if (callaza_a_oValue is bool ? (bool)callaza_a_oValue : callaza_loc_sValue == callaza_loc_sboOption.ValOn) callaza_loc_sboOption.Selected = true;
            }
            else if (callaza_loc_oSpecific is StaticText) ((StaticText)callaza_loc_oSpecific).Caption = callaza_loc_sValue;

            // ako zapis pouzivatela: polozka nasho formulara je zmenena (ulozi sa), forma prejde z OK do UPDATE
            CALLAZA.Base.Form.CALLAZA_Form callaza_loc_clsForm = callaza_i_clsAddOn.CALLAZA_m_GetForm(callaza_a_sboForm.UniqueID);
            // Marks the item in this add-on's own form wrapper as changed, so the wrapper's later
            // handling treats the value like user input. Forms that are not ours are skipped.
            if (callaza_loc_clsForm != null && callaza_loc_clsForm.CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sItemUID)) callaza_loc_clsForm.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueChanged = true;
            // Only an item that affects the form mode moves the form from OK to Update mode. Forms
            // in other modes, such as Add or Find, are left alone.
            if (callaza_a_sboForm.Items.Item(callaza_a_sItemUID).AffectsFormMode && callaza_a_sboForm.Mode == BoFormMode.fm_OK_MODE) callaza_a_sboForm.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        public void CALLAZA_m_SetItemValue(int callaza_a_iFormType, int callaza_a_iFormTypeCount, string callaza_a_sItemUID, object callaza_a_oValue)
        {
            // The form is found the same way as in the matching GetItemValue overload.
            CALLAZA_m_SetItemValue(CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(callaza_a_iFormType, callaza_a_iFormTypeCount), callaza_a_sItemUID, callaza_a_oValue);
        }

        #endregion

        #region | M A T R I X |

        private SAPbouiCOM.Matrix CALLAZA_m_Matrix(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID)
        {
            // The cast fails when the item is not a matrix.
            return (SAPbouiCOM.Matrix)callaza_a_sboForm.Items.Item(callaza_a_sMatrixUID).Specific;
        }

        public string CALLAZA_m_GetMatrixCellValue(SAPbouiCOM.Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID, int callaza_a_iRow)
        {
            // Unlike GetItemValue, a check box cell gives its ValOn or ValOff text rather than a
            // bool. Cell types not listed here give "".
            object callaza_loc_oCell = callaza_a_sboMatrix.Columns.Item(callaza_a_sColumnUID).Cells.Item(callaza_a_iRow).Specific;
            if (callaza_loc_oCell is EditText) return ((EditText)callaza_loc_oCell).Value ?? "";
            if (callaza_loc_oCell is SAPbouiCOM.ComboBox)
            {
                ValidValue callaza_loc_sboSelected = ((SAPbouiCOM.ComboBox)callaza_loc_oCell).Selected;
                return callaza_loc_sboSelected == null ? "" : callaza_loc_sboSelected.Value;
            }
            if (callaza_loc_oCell is SAPbouiCOM.CheckBox)
            {
                SAPbouiCOM.CheckBox callaza_loc_sboCheck = (SAPbouiCOM.CheckBox)callaza_loc_oCell;
                return callaza_loc_sboCheck.Checked ? callaza_loc_sboCheck.ValOn : callaza_loc_sboCheck.ValOff;
            }
            return "";
        }

        public string CALLAZA_m_GetMatrixCellValue(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sColumnUID, int callaza_a_iRow)
        {
            // The matrix is looked up on the form by its UID, then read as above.
            return CALLAZA_m_GetMatrixCellValue(CALLAZA_m_Matrix(callaza_a_sboForm, callaza_a_sMatrixUID), callaza_a_sColumnUID, callaza_a_iRow);
        }

        public string CALLAZA_m_GetMatrixCellValue(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID, int callaza_a_iRow)
        {
            return CALLAZA_m_GetMatrixCellValue(callaza_a_sboMatrix, callaza_a_sColumnUID, callaza_a_iRow);
        }

        private void CALLAZA_m_SetMatrixCellValue(SAPbouiCOM.Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID, int callaza_a_iRow, string callaza_a_sValue)
        {
            // Only edit, combo and check box cells are written. Other cell types are left
            // unchanged without an error.
            object callaza_loc_oCell = callaza_a_sboMatrix.Columns.Item(callaza_a_sColumnUID).Cells.Item(callaza_a_iRow).Specific;
            if (callaza_loc_oCell is EditText) ((EditText)callaza_loc_oCell).Value = callaza_a_sValue;
            else if (callaza_loc_oCell is SAPbouiCOM.ComboBox)
            {
                SAPbouiCOM.ComboBox callaza_loc_sboCombo = (SAPbouiCOM.ComboBox)callaza_loc_oCell;
                // The combo's valid values are scanned first, so a value that is not in the list
                // leaves the selection as it was instead of failing.
                for (int i = 0; i < callaza_loc_sboCombo.ValidValues.Count; i++)
                    if (callaza_loc_sboCombo.ValidValues.Item(i).Value == callaza_a_sValue) { callaza_loc_sboCombo.Select(callaza_a_sValue, BoSearchKey.psk_ByValue); break; }
            }
            else if (callaza_loc_oCell is SAPbouiCOM.CheckBox)
            {
                SAPbouiCOM.CheckBox callaza_loc_sboCheck = (SAPbouiCOM.CheckBox)callaza_loc_oCell;
                // The box is checked only when the value equals ValOn.
                callaza_loc_sboCheck.Checked = callaza_a_sValue == callaza_loc_sboCheck.ValOn;
            }
        }

        private bool CALLAZA_m_HasColumn(SAPbouiCOM.Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID)
        {
            // The match is a linear, exact comparison of column UIDs.
            foreach (SAPbouiCOM.Column callaza_loc_sboColumn in callaza_a_sboMatrix.Columns)
                if (callaza_loc_sboColumn.UniqueID == callaza_a_sColumnUID) return true;
            return false;
        }

        /// <summary>vymaze maticu a naplni ju vysledkom selectu (stlpce podla UID stlpcov matice)</summary>
        public void CALLAZA_m_SetMatrixFromDataSupply(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sSelect)
        {
            // The matrix is cleared, then one row is appended per result row. Result columns whose
            // names match a matrix column UID are copied, and others are ignored.
            SAPbouiCOM.Matrix callaza_loc_sboMatrix = CALLAZA_m_Matrix(callaza_a_sboForm, callaza_a_sMatrixUID);
            CALLAZA_DataSupply callaza_loc_clsDS = CALLAZA_m_GetDataSupply(callaza_a_sSelect);
            try
            {
                callaza_loc_sboMatrix.Clear();
                foreach (CALLAZA.Base.DataSupply.CALLAZA_Row callaza_loc_row in callaza_loc_clsDS.CALLAZA_p_Rows)
                {
                    // AddRow(1, -1) appends at the end, so RowCount then gives the new row's
                    // number, counted from 1.
                    callaza_loc_sboMatrix.AddRow(1, -1);
                    int callaza_loc_iRow = callaza_loc_sboMatrix.RowCount;
                    foreach (CALLAZA.Base.DataSupply.CALLAZA_Column callaza_loc_col in callaza_loc_row.CALLAZA_p_Columns)
                        if (CALLAZA_m_HasColumn(callaza_loc_sboMatrix, callaza_loc_col.CALLAZA_p_Name))
                            CALLAZA_m_SetMatrixCellValue(callaza_loc_sboMatrix, callaza_loc_col.CALLAZA_p_Name, callaza_loc_iRow, callaza_loc_col.CALLAZA_p_Value);
                }
            }
            finally
            {
                // The DataSupply is disposed even when filling the matrix throws.
                callaza_loc_clsDS.Dispose();
            }
        }

        public void CALLAZA_m_SetMatrixClear(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID)
        {
            // Clears the rows of the matrix found by its UID on the form.
            CALLAZA_m_Matrix(callaza_a_sboForm, callaza_a_sMatrixUID).Clear();
        }

        /// <summary>cisla vybranych riadkov (od 1)</summary>
        public ArrayList CALLAZA_m_GetMatrixSelectedRows(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix)
        {
            ArrayList callaza_loc_alRows = new ArrayList();
            // Starting from 0 finds the first selected row. The loop stops when no further
            // selected row is returned, so an empty selection gives an empty list.
            int callaza_loc_iRow = callaza_a_sboMatrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
            while (callaza_loc_iRow > 0)
            {
                callaza_loc_alRows.Add(callaza_loc_iRow);
                // Each search continues after the row just found, in row order.
                callaza_loc_iRow = callaza_a_sboMatrix.GetNextSelectedRow(callaza_loc_iRow, BoOrderType.ot_RowOrder);
            }
            return callaza_loc_alRows;
        }

        public ArrayList CALLAZA_m_GetMatrixSelectedRows(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID)
        {
            // The matrix is looked up by UID, then read as above.
            return CALLAZA_m_GetMatrixSelectedRows(callaza_a_sboForm, CALLAZA_m_Matrix(callaza_a_sboForm, callaza_a_sMatrixUID));
        }

        /// <summary>riadok matice ako tabulka s jednym riadkom (stlpce = UID stlpcov matice)</summary>
        public System.Data.DataTable CALLAZA_m_GetMatrixRecord(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, int callaza_a_iRow)
        {
            SAPbouiCOM.Matrix callaza_loc_sboMatrix = CALLAZA_m_Matrix(callaza_a_sboForm, callaza_a_sMatrixUID);
            System.Data.DataTable callaza_loc_dt = new System.Data.DataTable(callaza_a_sMatrixUID);
            // Every matrix column becomes a string column named by its UID.
            foreach (SAPbouiCOM.Column callaza_loc_sboColumn in callaza_loc_sboMatrix.Columns)
                callaza_loc_dt.Columns.Add(callaza_loc_sboColumn.UniqueID, typeof(string));
            DataRow callaza_loc_row = callaza_loc_dt.NewRow();
            foreach (System.Data.DataColumn callaza_loc_col in callaza_loc_dt.Columns)
                callaza_loc_row[callaza_loc_col] = CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, callaza_loc_col.ColumnName, callaza_a_iRow);
            callaza_loc_dt.Rows.Add(callaza_loc_row);
            return callaza_loc_dt;
        }

        /// <summary>hodnoty buniek riadku pre dane stlpce (v ich poradi)</summary>
        public ArrayList CALLAZA_m_GetMatrixCellsValues(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix, ArrayList callaza_a_alColumns, int callaza_a_iRow)
        {
            ArrayList callaza_loc_alValues = new ArrayList();
            foreach (object callaza_loc_oColumn in callaza_a_alColumns)
                callaza_loc_alValues.Add(CALLAZA_m_GetMatrixCellValue(callaza_a_sboMatrix, callaza_loc_oColumn.ToString(), callaza_a_iRow));
            // The list has one entry per requested column.
            return callaza_loc_alValues;
        }

        /// <summary>
        /// Zapise dane riadky matice do uzivatelskej tabulky podla mapovania (stlpec -> pole; pevne hodnoty);
        /// mo_Add = kazdy riadok je novy zaznam (Code = Name = dalsi kluc). Chyba DI = vynimka.
        /// </summary>
        public void CALLAZA_m_FillMatrixToCompany(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sTableName, ArrayList callaza_a_alRows,
            CALLAZA_MatrixCompanyMapping callaza_a_clsMapping, callaza_enum_MatrixOperation callaza_a_eOperation)
        {
            SAPbouiCOM.Matrix callaza_loc_sboMatrix = CALLAZA_m_Matrix(callaza_a_sboForm, callaza_a_sMatrixUID);
            string callaza_loc_sTable = callaza_a_sTableName.TrimStart('@');
            foreach (object callaza_loc_oRow in callaza_a_alRows)
            {
                // Convert.ToInt32 accepts the boxed ints returned by GetMatrixSelectedRows.
                int callaza_loc_iRow = Convert.ToInt32(callaza_loc_oRow);
                // A fresh UserTable object is taken for every row, so no values carry over from
                // the previous record.
                SAPbobsCOM.UserTable callaza_loc_sboTable = CALLAZA_p_SboCompany.UserTables.Item(callaza_loc_sTable);
                // The key is computed from the database for each row, so every Add must finish
                // before the next key is read. Rows therefore get consecutive codes in list order.
                string callaza_loc_sCode = CALLAZA_m_GetNextCode(callaza_loc_sTable);
                callaza_loc_sboTable.Code = callaza_loc_sCode;
                callaza_loc_sboTable.Name = callaza_loc_sCode;
                foreach (CALLAZA_MatrixCompanyMapping.CALLAZA_MappingValue callaza_loc_map in callaza_a_clsMapping.CALLAZA_p_Values)
                {
                    // Fixed values are the same for every row. Matrix values are read from the
                    // current row.
                    string callaza_loc_sValue = callaza_loc_map.CALLAZA_p_ValueType == callaza_enum_MatrixValueType.mvt_ValueFixed
                        ? callaza_loc_map.CALLAZA_p_Value
                        : CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, callaza_loc_map.CALLAZA_p_ColumnUID, callaza_loc_iRow);
                    // Field names are used exactly as given by the mapping, so they must include
                    // the "U_" prefix of user fields.
                    callaza_loc_sboTable.UserFields.Fields.Item(callaza_loc_map.CALLAZA_p_FieldName).Value = callaza_loc_sValue ?? "";
                }
                // A failed Add throws and stops the loop. Rows added before it stay in the table,
                // because this method starts no transaction.
                if (callaza_loc_sboTable.Add() != 0)
                    throw new Exception("@" + callaza_loc_sTable + ": " + CALLAZA_m_CompanyGetLastErrorMessage());
            }
        }

        #endregion
    }
}
