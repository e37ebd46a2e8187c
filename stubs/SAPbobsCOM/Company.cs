// Stand-in for the SAP Business One DI API (SAPbobsCOM): Company, the connection to the company database.
// The company database is a SQLite file (Mono.Data.Sqlite) named by the environment variable
// MAJETOK_COMPANY_DB (default company.db in the current directory); a new file gets schema.sql.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface ICompany
    {
        int UserSignature { get; }
    }

    public class Company : ICompany
    {
        #region | Fields |

        internal SqliteConnection callaza_i_oConnection;
        private int callaza_i_iLastErrorCode;
        private string callaza_i_sLastErrorDescription = "";
        private string callaza_i_sNewObjectKey = "";
        private bool callaza_i_bInTransaction;

        #endregion

        #region | Properties |

        public string CompanyDB { get; set; } = "";
        public string CompanyName { get; private set; } = "";
        public string Server { get; set; } = "";
        public string UserName { get; set; } = "";
        public int UserSignature { get; private set; }
        public BoSuppLangs language { get; set; } = BoSuppLangs.ln_English;
        public bool Connected { get { return callaza_i_oConnection != null; } }
        public bool InTransaction { get { return callaza_i_bInTransaction; } }
        public UserTables UserTables { get { return new UserTables(this); } }

        #endregion

        #region | Connect |

        /// <summary>Opens the company database; 0 = OK, otherwise GetLastError tells why.</summary>
        public int Connect()
        {
            // The database file is chosen only by MAJETOK_COMPANY_DB, and no password is checked.
            // The real DI API connects to the server and company database named by Server and
            // CompanyDB. Here those two are only filled in after connecting, if they are empty.
            string callaza_loc_sPath = Environment.GetEnvironmentVariable("MAJETOK_COMPANY_DB");
            if (string.IsNullOrEmpty(callaza_loc_sPath)) callaza_loc_sPath = "company.db";
            callaza_loc_sPath = Path.GetFullPath(callaza_loc_sPath);
            try
            {
                bool callaza_loc_bNew = !File.Exists(callaza_loc_sPath) || new FileInfo(callaza_loc_sPath).Length == 0;
                CALLAZA_TSql.CALLAZA_m_Register();
                SqliteConnection callaza_loc_oConnection = new SqliteConnection("Data Source=" + callaza_loc_sPath + ";Version=3");
                callaza_loc_oConnection.Open();
                callaza_i_oConnection = callaza_loc_oConnection;
                if (callaza_loc_bNew)
                {
                    using (Stream callaza_loc_oStream = typeof(Company).Assembly.GetManifestResourceStream("SAPbobsCOM.schema.sql"))
                    using (StreamReader callaza_loc_oReader = new StreamReader(callaza_loc_oStream))
                        CALLAZA_m_Execute("BEGIN;" + callaza_loc_oReader.ReadToEnd() + ";COMMIT;");
                }
                CompanyName = Convert.ToString(CALLAZA_m_Scalar("SELECT CompnyName FROM OADM"));
                if (CompanyDB == "") CompanyDB = Path.GetFileNameWithoutExtension(callaza_loc_sPath);
                if (Server == "") Server = Environment.MachineName;
                // An empty UserName takes the user with the lowest USERID here, while the DI API
                // does not connect without a user name.
                object callaza_loc_oUser = UserName == ""
                    ? CALLAZA_m_Scalar("SELECT USERID FROM OUSR ORDER BY USERID LIMIT 1")
                    : CALLAZA_m_Scalar("SELECT USERID FROM OUSR WHERE USER_CODE = @p0", UserName);
                if (callaza_loc_oUser == null)
                {
                    Disconnect();
                    return CALLAZA_m_SetError(-4008, "Invalid user name '" + UserName + "'");
                }
                UserSignature = Convert.ToInt32(callaza_loc_oUser);
                if (UserName == "") UserName = Convert.ToString(CALLAZA_m_Scalar("SELECT USER_CODE FROM OUSR WHERE USERID = @p0", UserSignature));
                return CALLAZA_m_SetError(0, "");
            }
            catch (Exception ex)
            {
                Disconnect();
                return CALLAZA_m_SetError(-1, callaza_loc_sPath + ": " + ex.Message);
            }
        }

        public void Disconnect()
        {
            if (callaza_i_oConnection != null) callaza_i_oConnection.Close();
            callaza_i_oConnection = null;
            callaza_i_bInTransaction = false;
        }

        #endregion

        #region | Transactions |

        public void StartTransaction()
        {
            if (callaza_i_bInTransaction) throw new COMException("Transaction already started", CALLAZA_TSql.E_FAIL);
            CALLAZA_m_ExecuteCom("BEGIN");
            callaza_i_bInTransaction = true;
        }

        public void EndTransaction(BoWfTransOpt endType)
        {
            if (!callaza_i_bInTransaction) throw new COMException("No transaction is active", CALLAZA_TSql.E_FAIL);
            callaza_i_bInTransaction = false;
            CALLAZA_m_ExecuteCom(endType == BoWfTransOpt.wf_Commit ? "COMMIT" : "ROLLBACK");
        }

        #endregion

        #region | Errors, keys, objects |

        public void GetLastError(out int errCode, out string errMsg)
        {
            errCode = callaza_i_iLastErrorCode;
            errMsg = callaza_i_sLastErrorDescription;
        }

        public int GetLastErrorCode() { return callaza_i_iLastErrorCode; }

        public string GetLastErrorDescription() { return callaza_i_sLastErrorDescription; }

        public string GetNewObjectKey() { return callaza_i_sNewObjectKey; }

        public CompanyService GetCompanyService() { return new CompanyService(this); }

        public object GetBusinessObject(BoObjectTypes Object)
        {
            switch (Object)
            {
                case BoObjectTypes.BoRecordset: return new Recordset(this);
                case BoObjectTypes.BoBridge: return new SBObob(this);
                case BoObjectTypes.oJournalEntries: return new JournalEntries(this);
                case BoObjectTypes.oItemProperties: return new ItemProperties(this);
                case BoObjectTypes.oUserTables: return new UserTablesMD(this);
                case BoObjectTypes.oUserFields: return new UserFieldsMD(this);
                case BoObjectTypes.oUserObjectsMD: return new UserObjectsMD(this);
                case BoObjectTypes.oInventoryGenExit: return new Documents(this, "OIGE");
            }
            // Any other object type throws here, while the DI API returns business objects for
            // many more types.
            throw new COMException("Object type " + Object + " is not supported by this DI API", CALLAZA_TSql.E_FAIL);
        }

        #endregion

        #region | Internal: SQL on the company database |

        internal int CALLAZA_m_SetError(int callaza_a_iCode, string callaza_a_sDescription)
        {
            callaza_i_iLastErrorCode = callaza_a_iCode;
            callaza_i_sLastErrorDescription = callaza_a_sDescription;
            return callaza_a_iCode;
        }

        internal void CALLAZA_m_SetNewObjectKey(object callaza_a_oKey) { callaza_i_sNewObjectKey = Convert.ToString(callaza_a_oKey); }

        internal SqliteCommand CALLAZA_m_Command(string callaza_a_sSql, params object[] callaza_a_oArgs)
        {
            if (callaza_i_oConnection == null) throw new COMException("You are not connected to a company", CALLAZA_TSql.E_FAIL);
            SqliteCommand callaza_loc_oCommand = callaza_i_oConnection.CreateCommand();
            callaza_loc_oCommand.CommandText = callaza_a_sSql;
            for (int i = 0; i < callaza_a_oArgs.Length; i++)
                callaza_loc_oCommand.Parameters.Add(new SqliteParameter("@p" + i, callaza_a_oArgs[i] ?? DBNull.Value));
            return callaza_loc_oCommand;
        }

        internal int CALLAZA_m_Execute(string callaza_a_sSql, params object[] callaza_a_oArgs)
        {
            using (SqliteCommand callaza_loc_oCommand = CALLAZA_m_Command(callaza_a_sSql, callaza_a_oArgs))
                return callaza_loc_oCommand.ExecuteNonQuery();
        }

        /// <summary>First column of the first row, null when there is no row.</summary>
        internal object CALLAZA_m_Scalar(string callaza_a_sSql, params object[] callaza_a_oArgs)
        {
            using (SqliteCommand callaza_loc_oCommand = CALLAZA_m_Command(callaza_a_sSql, callaza_a_oArgs))
            {
                object callaza_loc_oValue = callaza_loc_oCommand.ExecuteScalar();
                return callaza_loc_oValue is DBNull ? null : callaza_loc_oValue;
            }
        }

        private void CALLAZA_m_ExecuteCom(string callaza_a_sSql)
        {
            try { CALLAZA_m_Execute(callaza_a_sSql); }
            catch (SqliteException ex) { throw new COMException(ex.Message, CALLAZA_TSql.E_FAIL); }
        }

        /// <summary>
        /// Runs one DI operation (Add/Update/Remove) all or nothing inside a savepoint; returns 0 or the
        /// error code, the message goes to GetLastError as the DI API does.
        /// </summary>
        internal int CALLAZA_m_Run(Func<int> callaza_a_fWork)
        {
            try
            {
                CALLAZA_m_Execute("SAVEPOINT callaza_di");
            }
            catch (Exception ex) { return CALLAZA_m_SetError(-1, ex.Message); }
            int callaza_loc_iResult;
            try
            {
                CALLAZA_m_SetError(0, "");
                callaza_loc_iResult = callaza_a_fWork();
            }
            catch (Exception ex) { callaza_loc_iResult = CALLAZA_m_SetError(-1, ex.Message); }
            if (callaza_loc_iResult != 0) CALLAZA_m_Execute("ROLLBACK TO callaza_di");
            CALLAZA_m_Execute("RELEASE callaza_di");
            return callaza_loc_iResult;
        }

        #endregion
    }
}
