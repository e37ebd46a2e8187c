// Stand-in for the SAP Business One DI API (SAPbobsCOM): UserTables and UserTable, the rows of the user
// tables [@NAME] (Code, Name and the user fields U_*), read, added, updated and removed by Code.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    /// <summary>
    /// UserTable reads and writes rows of the '@'-prefixed table through CALLAZA_TableRow, keyed by
    /// Code; Add writes Code and Name, Update writes only Name, and Update and Remove use Code when
    /// no key is held yet.
    /// </summary>
    public class UserTables
    {
        private readonly Company callaza_i_oCompany;

        internal UserTables(Company callaza_a_oCompany) { callaza_i_oCompany = callaza_a_oCompany; }

        /// <summary>The user table by its name without '@' (e.g. "CALLAZA_MNAS").</summary>
        public UserTable Item(object Index) { return new UserTable(callaza_i_oCompany, Index.ToString().TrimStart('@')); }
    }

    public class UserTable
    {
        private readonly CALLAZA_TableRow callaza_i_oRow;

        internal UserTable(Company callaza_a_oCompany, string callaza_a_sTableName)
        {
            TableName = callaza_a_sTableName;
            callaza_i_oRow = new CALLAZA_TableRow(callaza_a_oCompany, "@" + callaza_a_sTableName, "Code");
        }

        #region | Properties |

        public string TableName { get; private set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public UserFields UserFields { get { return callaza_i_oRow.callaza_i_oUserFields; } }

        #endregion

        #region | Methods |

        public bool GetByKey(string Code)
        {
            return callaza_i_oRow.CALLAZA_m_GetByKey(Code, callaza_loc_fValue =>
            {
                this.Code = callaza_loc_fValue("Code").ToString();
                Name = callaza_loc_fValue("Name").ToString();
            });
        }

        public int Add()
        {
            callaza_i_oRow.callaza_i_oKeyValue = Code;
            return callaza_i_oRow.CALLAZA_m_Write(true, new Dictionary<string, object> { { "Code", Code }, { "Name", Name } });
        }

        public int Update()
        {
            if (callaza_i_oRow.callaza_i_oKeyValue == null) callaza_i_oRow.callaza_i_oKeyValue = Code;
            return callaza_i_oRow.CALLAZA_m_Write(false, new Dictionary<string, object> { { "Name", Name } });
        }

        public int Remove()
        {
            if (callaza_i_oRow.callaza_i_oKeyValue == null) callaza_i_oRow.callaza_i_oKeyValue = Code;
            return callaza_i_oRow.CALLAZA_m_Remove();
        }

        #endregion
    }
}
