// Stand-in for the SAP Business One DI API (SAPbobsCOM): UserFieldsMD and ValidValuesMD, the definition of a
// user field. Add adds the column U_NAME to the table (user tables [@X] and system tables alike) and records
// it in CUFD (valid values in UFD1).
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class UserFieldsMD
    {
        private readonly Company callaza_i_oCompany;

        internal UserFieldsMD(Company callaza_a_oCompany)
        {
            callaza_i_oCompany = callaza_a_oCompany;
            ValidValues = new ValidValuesMD();
        }

        #region | Properties |

        public string TableName { get; set; } = "";
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public BoFieldTypes Type { get; set; } = BoFieldTypes.db_Alpha;
        public BoFldSubTypes SubType { get; set; } = BoFldSubTypes.st_None;
        public int EditSize { get; set; } = 10;
        public int Size { get { return EditSize; } set { EditSize = value; } }
        public string DefaultValue { get; set; } = "";
        public BoYesNoEnum Mandatory { get; set; } = BoYesNoEnum.tNO;
        public string LinkedTable { get; set; } = "";
        public ValidValuesMD ValidValues { get; private set; }

        #endregion

        /// <summary>
        /// In the real DI API, Add fails while an earlier metadata object of the session has not
        /// yet been released. This stub keeps no such count, so Add goes ahead whether or not the
        /// object is released first.
        /// </summary>
        public int Add()
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
            {
                if (Name == "" || Name.Length > 18 || Name.Contains("\"") || TableName.Contains("\""))
                    return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "Invalid field name '" + Name + "'");
                if (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT 1 FROM CUFD WHERE TableID = @p0 AND AliasID = @p1", TableName, Name) != null)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-2035, "This entry already exists in the following tables: '" + TableName + ".U_" + Name + "' (CUFD)");
                string callaza_loc_sType;
                string callaza_loc_sTypeID;
                switch (Type)
                {
                    case BoFieldTypes.db_Memo: callaza_loc_sType = "NTEXT COLLATE NOCASE"; callaza_loc_sTypeID = "M"; break;
                    case BoFieldTypes.db_Numeric: callaza_loc_sType = "INTEGER"; callaza_loc_sTypeID = "N"; break;
                    case BoFieldTypes.db_Date: callaza_loc_sType = SubType == BoFldSubTypes.st_Time ? "INTEGER" : "DATETIME"; callaza_loc_sTypeID = "D"; break;
                    case BoFieldTypes.db_Float: callaza_loc_sType = "NUMERIC(19,6)"; callaza_loc_sTypeID = "B"; break;
                    default: callaza_loc_sType = "NVARCHAR(" + EditSize + ") COLLATE NOCASE"; callaza_loc_sTypeID = "A"; break;
                }
                // Text compares without regard to case, as on SQL Server with SAP's collation.
                if (DefaultValue != "") callaza_loc_sType += " DEFAULT '" + DefaultValue.Replace("'", "''") + "'";
                callaza_i_oCompany.CALLAZA_m_Execute("ALTER TABLE \"" + TableName + "\" ADD COLUMN \"U_" + Name + "\" " + callaza_loc_sType);
                object callaza_loc_oFieldID = callaza_i_oCompany.CALLAZA_m_Scalar("SELECT IFNULL(MAX(FieldID) + 1, 0) FROM CUFD WHERE TableID = @p0", TableName);
                callaza_i_oCompany.CALLAZA_m_Execute("INSERT INTO CUFD (TableID, FieldID, AliasID, Descr, TypeID, EditType, EditSize, Dflt, \"NotNull\", RTable) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                    TableName, callaza_loc_oFieldID, Name, Description, callaza_loc_sTypeID, SubType == BoFldSubTypes.st_None ? "" : ((char)(int)SubType).ToString(),
                    EditSize, DefaultValue, Mandatory == BoYesNoEnum.tYES ? "Y" : "N", LinkedTable);
                int callaza_loc_iIndex = 0;
                foreach (string[] callaza_loc_sValue in ValidValues.callaza_i_lLines)
                    if (callaza_loc_sValue[0] != "")
                        callaza_i_oCompany.CALLAZA_m_Execute("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@p0, @p1, @p2, @p3, @p4)",
                            TableName, callaza_loc_oFieldID, callaza_loc_iIndex++, callaza_loc_sValue[0], callaza_loc_sValue[1]);
                return 0;
            });
        }
    }

    /// <summary>The valid values of a user field: set Value/Description of the current line, Add() opens the next.</summary>
    public class ValidValuesMD
    {
        internal readonly List<string[]> callaza_i_lLines = new List<string[]> { new[] { "", "" } };
        private int callaza_i_iCurrent;

        public string Value { get { return callaza_i_lLines[callaza_i_iCurrent][0]; } set { callaza_i_lLines[callaza_i_iCurrent][0] = value ?? ""; } }
        public string Description { get { return callaza_i_lLines[callaza_i_iCurrent][1]; } set { callaza_i_lLines[callaza_i_iCurrent][1] = value ?? ""; } }
        public int Count { get { return callaza_i_lLines.Count; } }

        public void Add()
        {
            callaza_i_lLines.Add(new[] { "", "" });
            callaza_i_iCurrent = callaza_i_lLines.Count - 1;
        }

        public void SetCurrentLine(int LineNum) { callaza_i_iCurrent = LineNum; }
    }
}
