// Stand-in for the SAP Business One DI API (SAPbobsCOM): UserTablesMD, the definition of a user table.
// Add creates the table [@NAME] in the company database and records it in OUTB.
namespace SAPbobsCOM
{
    public class UserTablesMD
    {
        private readonly Company callaza_i_oCompany;

        internal UserTablesMD(Company callaza_a_oCompany) { callaza_i_oCompany = callaza_a_oCompany; }

        #region | Properties |

        public string TableName { get; set; } = "";
        public string TableDescription { get; set; } = "";
        public BoUTBTableType TableType { get; set; } = BoUTBTableType.bott_NoObject;

        #endregion

        #region | Methods |

        public bool GetByKey(string TableName)
        {
            using (Mono.Data.Sqlite.SqliteCommand callaza_loc_oCommand = callaza_i_oCompany.CALLAZA_m_Command("SELECT TableName, Descr, ObjectType FROM OUTB WHERE TableName = @p0", TableName.TrimStart('@')))
            using (Mono.Data.Sqlite.SqliteDataReader callaza_loc_oReader = callaza_loc_oCommand.ExecuteReader())
            {
                if (!callaza_loc_oReader.Read())
                {
                    callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
                    return false;
                }
                this.TableName = callaza_loc_oReader.GetString(0);
                TableDescription = callaza_loc_oReader.GetString(1);
                TableType = (BoUTBTableType)callaza_loc_oReader.GetInt32(2);
            }
            return true;
        }

        public int Add()
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
            {
                if (TableName == "" || TableName.Length > 19 || TableName.Contains("\""))
                    return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "Invalid table name '" + TableName + "'");
                if (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT 1 FROM OUTB WHERE TableName = @p0", TableName) != null)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-2035, "This entry already exists in the following tables: '@" + TableName + "' (OUTB)");
                callaza_i_oCompany.CALLAZA_m_Execute("CREATE TABLE \"@" + TableName + "\" (" + CALLAZA_m_Columns(TableType) + ")");
                callaza_i_oCompany.CALLAZA_m_Execute("INSERT INTO OUTB (TableName, Descr, ObjectType) VALUES (@p0, @p1, @p2)", TableName, TableDescription, (int)TableType);
                return 0;
            });
        }

        public int Remove()
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
            {
                if (callaza_i_oCompany.CALLAZA_m_Execute("DELETE FROM OUTB WHERE TableName = @p0", TableName) == 0)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
                callaza_i_oCompany.CALLAZA_m_Execute("DELETE FROM CUFD WHERE TableID = @p0", "@" + TableName);
                callaza_i_oCompany.CALLAZA_m_Execute("DELETE FROM UFD1 WHERE TableID = @p0", "@" + TableName);
                callaza_i_oCompany.CALLAZA_m_Execute("DROP TABLE \"@" + TableName + "\"");
                return 0;
            });
        }

        #endregion

        /// <summary>The system columns SAP gives a user table of each type.</summary>
        private static string CALLAZA_m_Columns(BoUTBTableType callaza_a_eType)
        {
            switch (callaza_a_eType)
            {
                // The four object table types get only the system columns listed here. SAP also
                // creates others on them, such as CreateTime, UpdateTime, LogInst and DataSource,
                // so a query on those columns fails under this stub.
                case BoUTBTableType.bott_MasterData:
                    return "Code NVARCHAR(50) COLLATE NOCASE PRIMARY KEY, Name NVARCHAR(100) COLLATE NOCASE, DocEntry INTEGER, Canceled NVARCHAR(1) DEFAULT 'N', Object NVARCHAR(20), UserSign INTEGER, CreateDate DATETIME, UpdateDate DATETIME";
                case BoUTBTableType.bott_MasterDataLines:
                    return "Code NVARCHAR(50) COLLATE NOCASE, LineId INTEGER, Object NVARCHAR(20), PRIMARY KEY (Code, LineId)";
                case BoUTBTableType.bott_Document:
                    return "DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, Canceled NVARCHAR(1) DEFAULT 'N', Object NVARCHAR(20), UserSign INTEGER, Status NVARCHAR(1) DEFAULT 'O', CreateDate DATETIME, UpdateDate DATETIME";
                case BoUTBTableType.bott_DocumentLines:
                    return "DocEntry INTEGER, LineId INTEGER, VisOrder INTEGER, Object NVARCHAR(20), PRIMARY KEY (DocEntry, LineId)";
                default:
                    return "Code NVARCHAR(50) COLLATE NOCASE PRIMARY KEY, Name NVARCHAR(100) COLLATE NOCASE";
            }
        }
    }
}
