// Stand-in for the SAP Business One client UI API (SAPbouiCOM): form data sources (user data sources,
// DB data sources, data tables) and query conditions. Queries run on the company database file the DI
// stand-in uses (SQLite, environment variable MAJETOK_COMPANY_DB, default company.db), as the real client
// reads its own company database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace SAPbouiCOM
{
    #region | Database access of the client |
    internal static class callaza_Database
    {
        internal static string CALLAZA_p_Path
        {
            get
            {
                string callaza_loc_s = Environment.GetEnvironmentVariable("MAJETOK_COMPANY_DB");
                return string.IsNullOrEmpty(callaza_loc_s) ? "company.db" : callaza_loc_s;
            }
        }

        internal static System.Data.DataTable CALLAZA_m_Query(string callaza_a_sSql, IList<object> callaza_a_Params)
        {
            using (var callaza_loc_Conn = new SqliteConnection("Data Source=" + CALLAZA_p_Path + ";FailIfMissing=True"))
            using (var callaza_loc_Cmd = callaza_loc_Conn.CreateCommand())
            {
                callaza_loc_Conn.Open();
                callaza_loc_Cmd.CommandText = callaza_a_sSql;
                for (int i = 0; callaza_a_Params != null && i < callaza_a_Params.Count; i++)
                {
                    callaza_loc_Cmd.Parameters.AddWithValue("@p" + i, callaza_a_Params[i]);
                }
                var callaza_loc_dt = new System.Data.DataTable();
                using (var callaza_loc_Reader = callaza_loc_Cmd.ExecuteReader()) { callaza_loc_dt.Load(callaza_loc_Reader); }
                return callaza_loc_dt;
            }
        }

        internal static string CALLAZA_m_ToString(object callaza_a_o)
        {
            if (callaza_a_o == null || callaza_a_o is DBNull) { return ""; }
            if (callaza_a_o is DateTime) { return ((DateTime)callaza_a_o).ToString("yyyyMMdd"); }
            return Convert.ToString(callaza_a_o, CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region | DataSources |
    public class DataSources
    {
        public UserDataSources UserDataSources { get; } = new UserDataSources();
        public DBDataSources DBDataSources { get; } = new DBDataSources();
        public DataTables DataTables { get; } = new DataTables();
    }

    public class UserDataSources : IEnumerable
    {
        internal readonly List<UserDataSource> callaza_i_List = new List<UserDataSource>();

        public int Count => callaza_i_List.Count;

        public UserDataSource Add(string UID, BoDataType DataType, int Length = 10)
        {
            if (callaza_i_List.Any(u => u.UID == UID)) { throw new InvalidOperationException("User data source already exists: " + UID); }
            var callaza_loc_uds = new UserDataSource { UID = UID, DataType = DataType, Length = Length };
            callaza_i_List.Add(callaza_loc_uds);
            return callaza_loc_uds;
        }

        public UserDataSource Item(object Index)
        {
            UserDataSource callaza_loc_uds = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(u => u.UID == Convert.ToString(Index));
            if (callaza_loc_uds == null) { throw new InvalidOperationException("User data source not found: " + Index); }
            return callaza_loc_uds;
        }

        public IEnumerator GetEnumerator() => callaza_i_List.GetEnumerator();
    }

    public class UserDataSource
    {
        public string UID { get; internal set; }
        public BoDataType DataType { get; internal set; }
        public int Length { get; internal set; }
        public string ValueEx { get; set; } = "";
        public string Value => ValueEx;
    }

    public class DBDataSources : IEnumerable
    {
        internal readonly List<DBDataSource> callaza_i_List = new List<DBDataSource>();

        public int Count => callaza_i_List.Count;

        public DBDataSource Add(string TableName)
        {
            var callaza_loc_ds = new DBDataSource { TableName = TableName };
            callaza_i_List.Add(callaza_loc_ds);
            return callaza_loc_ds;
        }

        public DBDataSource Item(object Index)
        {
            DBDataSource callaza_loc_ds = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(d => d.TableName == Convert.ToString(Index));
            if (callaza_loc_ds == null) { throw new InvalidOperationException("DB data source not found: " + Index); }
            return callaza_loc_ds;
        }

        internal DBDataSource callaza_m_Find(string callaza_a_sTable) => callaza_i_List.FirstOrDefault(d => d.TableName == callaza_a_sTable);

        public IEnumerator GetEnumerator() => callaza_i_List.GetEnumerator();
    }

    /// <summary>Rows of one table read by Query (all columns), current record = Offset.</summary>
    public class DBDataSource
    {
        internal System.Data.DataTable callaza_i_Data = new System.Data.DataTable();

        public string TableName { get; internal set; }
        public int Size => callaza_i_Data.Rows.Count;
        public int Offset { get; set; }

        public void Query(Conditions Conditions = null)
        {
            var callaza_loc_Params = new List<object>();
            string callaza_loc_sWhere = Conditions == null ? "" : Conditions.callaza_m_ToSql(callaza_loc_Params);
            callaza_i_Data = callaza_Database.CALLAZA_m_Query("SELECT * FROM \"" + TableName.Replace("\"", "\"\"") + "\"" + (callaza_loc_sWhere == "" ? "" : " WHERE " + callaza_loc_sWhere), callaza_loc_Params);
            Offset = 0;
        }

        public string GetValue(object Index, int RecordNumber)
        {
            return callaza_Database.CALLAZA_m_ToString(Index is int ? callaza_i_Data.Rows[RecordNumber][(int)Index] : callaza_i_Data.Rows[RecordNumber][Convert.ToString(Index)]);
        }

        public void SetValue(object Index, int RecordNumber, string Value)
        {
            System.Data.DataColumn callaza_loc_Col = Index is int ? callaza_i_Data.Columns[(int)Index] : callaza_i_Data.Columns[Convert.ToString(Index)];
            if (callaza_loc_Col == null) { callaza_loc_Col = callaza_i_Data.Columns.Add(Convert.ToString(Index), typeof(object)); }
            while (callaza_i_Data.Rows.Count <= RecordNumber) { callaza_i_Data.Rows.Add(callaza_i_Data.NewRow()); }
            callaza_loc_Col.ReadOnly = false;
            callaza_i_Data.Rows[RecordNumber][callaza_loc_Col] = callaza_loc_Col.DataType == typeof(string) || callaza_loc_Col.DataType == typeof(object) ? (object)Value : Convert.ChangeType(Value, callaza_loc_Col.DataType, CultureInfo.InvariantCulture);
        }

        public void InsertRecord(int RecordNumber) { callaza_i_Data.Rows.InsertAt(callaza_i_Data.NewRow(), Math.Min(RecordNumber, Size)); }
        public void RemoveRecord(int RecordNumber) { callaza_i_Data.Rows.RemoveAt(RecordNumber); }
        public void Clear() { callaza_i_Data.Rows.Clear(); Offset = 0; }
    }

    public class DataTables : IEnumerable
    {
        internal readonly List<DataTable> callaza_i_List = new List<DataTable>();

        public int Count => callaza_i_List.Count;

        public DataTable Add(string UID)
        {
            if (callaza_i_List.Any(d => d.UniqueID == UID)) { throw new InvalidOperationException("Data table already exists: " + UID); }
            var callaza_loc_dt = new DataTable(UID);
            callaza_i_List.Add(callaza_loc_dt);
            return callaza_loc_dt;
        }

        public DataTable Item(object Index)
        {
            DataTable callaza_loc_dt = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(d => d.UniqueID == Convert.ToString(Index));
            if (callaza_loc_dt == null) { throw new InvalidOperationException("Data table not found: " + Index); }
            return callaza_loc_dt;
        }

        public IEnumerator GetEnumerator() => callaza_i_List.GetEnumerator();
    }
    #endregion

    #region | DataTable |
    public class DataTable
    {
        internal System.Data.DataTable callaza_i_Data = new System.Data.DataTable();

        public DataTable(string UID) { UniqueID = UID; Columns = new DataColumns(this); Rows = new DataRows(this); }

        public string UniqueID { get; }
        public DataColumns Columns { get; }
        public DataRows Rows { get; }
        public bool IsEmpty => callaza_i_Data.Rows.Count == 0;

        public void ExecuteQuery(string Query)
        {
            callaza_i_Data = callaza_Database.CALLAZA_m_Query(Query, null);
        }

        public object GetValue(object Column, int rowIndex)
        {
            object callaza_loc_o = callaza_i_Data.Rows[rowIndex][callaza_m_Column(Column)];
            return callaza_loc_o is DBNull ? (object)"" : callaza_loc_o;
        }

        public void SetValue(object Column, int rowIndex, object Value)
        {
            System.Data.DataColumn callaza_loc_Col = callaza_m_Column(Column);
            callaza_loc_Col.ReadOnly = false;
            callaza_i_Data.Rows[rowIndex][callaza_loc_Col] = Value == null || Value is DBNull || callaza_loc_Col.DataType == typeof(object) ? Value ?? DBNull.Value : Convert.ChangeType(Value, callaza_loc_Col.DataType, CultureInfo.InvariantCulture);
        }

        public void Clear() { callaza_i_Data = new System.Data.DataTable(); }

        internal System.Data.DataColumn callaza_m_Column(object callaza_a_Column)
        {
            System.Data.DataColumn callaza_loc_Col = callaza_a_Column is int ? (callaza_i_Data.Columns.Count > (int)callaza_a_Column ? callaza_i_Data.Columns[(int)callaza_a_Column] : null) : callaza_i_Data.Columns[Convert.ToString(callaza_a_Column)];
            if (callaza_loc_Col == null) { throw new InvalidOperationException("Data table " + UniqueID + ": column not found: " + callaza_a_Column); }
            return callaza_loc_Col;
        }
    }

    public class DataColumns : IEnumerable
    {
        private readonly DataTable callaza_i_Table;
        internal DataColumns(DataTable callaza_a_Table) { callaza_i_Table = callaza_a_Table; }

        public int Count => callaza_i_Table.callaza_i_Data.Columns.Count;

        public DataColumn Add(string UID, BoFieldsType ColFieldType, int MaxLength = 0)
        {
            Type callaza_loc_Type;
            switch (ColFieldType)
            {
                case BoFieldsType.ft_Integer: case BoFieldsType.ft_ShortNumber: callaza_loc_Type = typeof(int); break;
                case BoFieldsType.ft_Float: case BoFieldsType.ft_Quantity: case BoFieldsType.ft_Price: case BoFieldsType.ft_Rate:
                case BoFieldsType.ft_Measure: case BoFieldsType.ft_Sum: case BoFieldsType.ft_Percent: callaza_loc_Type = typeof(double); break;
                case BoFieldsType.ft_Date: callaza_loc_Type = typeof(DateTime); break;
                default: callaza_loc_Type = typeof(string); break;
            }
            callaza_i_Table.callaza_i_Data.Columns.Add(UID, callaza_loc_Type);
            return new DataColumn(callaza_i_Table.callaza_i_Data.Columns[UID], ColFieldType);
        }

        /// <summary>
        /// The Type of the returned column is always ft_NotDefined, whatever type the column was
        /// added with, unlike the real DataColumns, which report the column's field type.
        /// </summary>
        public DataColumn Item(object Index) => new DataColumn(callaza_i_Table.callaza_m_Column(Index), BoFieldsType.ft_NotDefined);

        public IEnumerator GetEnumerator()
        {
            // Enumerated columns also report ft_NotDefined as their Type. Only the DataColumn
            // returned by Add carries the field type it was created with.
            foreach (System.Data.DataColumn callaza_loc_Col in callaza_i_Table.callaza_i_Data.Columns) { yield return new DataColumn(callaza_loc_Col, BoFieldsType.ft_NotDefined); }
        }
    }

    public class DataColumn
    {
        private readonly System.Data.DataColumn callaza_i_Col;
        internal DataColumn(System.Data.DataColumn callaza_a_Col, BoFieldsType callaza_a_Type) { callaza_i_Col = callaza_a_Col; Type = callaza_a_Type; }
        public string Name => callaza_i_Col.ColumnName;
        public BoFieldsType Type { get; }
    }

    public class DataRows
    {
        private readonly DataTable callaza_i_Table;
        internal DataRows(DataTable callaza_a_Table) { callaza_i_Table = callaza_a_Table; }

        public int Count => callaza_i_Table.callaza_i_Data.Rows.Count;

        public void Add(int Count = 1)
        {
            System.Data.DataTable callaza_loc_dt = callaza_i_Table.callaza_i_Data;
            for (int i = 0; i < Count; i++)
            {
                System.Data.DataRow callaza_loc_Row = callaza_loc_dt.NewRow();
                foreach (System.Data.DataColumn callaza_loc_Col in callaza_loc_dt.Columns)
                {
                    if (callaza_loc_Col.DataType == typeof(string)) { callaza_loc_Row[callaza_loc_Col] = ""; }
                    else if (callaza_loc_Col.DataType == typeof(int) || callaza_loc_Col.DataType == typeof(double)) { callaza_loc_Row[callaza_loc_Col] = 0; }
                }
                callaza_loc_dt.Rows.Add(callaza_loc_Row);
            }
        }

        public void Remove(int RowIndex) { callaza_i_Table.callaza_i_Data.Rows.RemoveAt(RowIndex); }
    }
    #endregion

    #region | Conditions |
    public class Conditions
    {
        private readonly List<Condition> callaza_i_List = new List<Condition>();

        public int Count => callaza_i_List.Count;
        public Condition Add() { var callaza_loc_c = new Condition(); callaza_i_List.Add(callaza_loc_c); return callaza_loc_c; }
        public Condition Item(int Index) => callaza_i_List[Index];

        internal Conditions callaza_m_Copy()
        {
            var callaza_loc_New = new Conditions();
            foreach (Condition c in callaza_i_List)
            {
                Condition n = callaza_loc_New.Add();
                n.Alias = c.Alias; n.Operation = c.Operation; n.CondVal = c.CondVal; n.CondEndVal = c.CondEndVal;
                n.Relationship = c.Relationship; n.BracketOpenNum = c.BracketOpenNum; n.BracketCloseNum = c.BracketCloseNum;
            }
            return callaza_loc_New;
        }

        /// <summary>The WHERE text of the conditions, values as parameters @p0, @p1 ...</summary>
        internal string callaza_m_ToSql(List<object> callaza_a_Params)
        {
            var callaza_loc_sb = new System.Text.StringBuilder();
            for (int i = 0; i < callaza_i_List.Count; i++)
            {
                Condition c = callaza_i_List[i];
                string a = "\"" + c.Alias.Replace("\"", "\"\"") + "\"";
                Func<object, string> p = v => { callaza_a_Params.Add(v); return "@p" + (callaza_a_Params.Count - 1); };
                callaza_loc_sb.Append(new string('(', Math.Max(0, c.BracketOpenNum)));
                switch (c.Operation)
                {
                    case BoConditionOperation.co_GRATER_THAN: callaza_loc_sb.Append(a + " > " + p(c.CondVal)); break;
                    case BoConditionOperation.co_LESS_THAN: callaza_loc_sb.Append(a + " < " + p(c.CondVal)); break;
                    case BoConditionOperation.co_GRATER_EQUAL: callaza_loc_sb.Append(a + " >= " + p(c.CondVal)); break;
                    case BoConditionOperation.co_LESS_EQUAL: callaza_loc_sb.Append(a + " <= " + p(c.CondVal)); break;
                    case BoConditionOperation.co_NOT_EQUAL: callaza_loc_sb.Append(a + " <> " + p(c.CondVal)); break;
                    case BoConditionOperation.co_CONTAIN: callaza_loc_sb.Append(a + " LIKE " + p("%" + c.CondVal + "%")); break;
                    case BoConditionOperation.co_NOT_CONTAIN: callaza_loc_sb.Append(a + " NOT LIKE " + p("%" + c.CondVal + "%")); break;
                    case BoConditionOperation.co_START: callaza_loc_sb.Append(a + " LIKE " + p(c.CondVal + "%")); break;
                    case BoConditionOperation.co_END: callaza_loc_sb.Append(a + " LIKE " + p("%" + c.CondVal)); break;
                    case BoConditionOperation.co_BETWEEN: callaza_loc_sb.Append(a + " BETWEEN " + p(c.CondVal) + " AND " + p(c.CondEndVal)); break;
                    case BoConditionOperation.co_NOT_BETWEEN: callaza_loc_sb.Append(a + " NOT BETWEEN " + p(c.CondVal) + " AND " + p(c.CondEndVal)); break;
                    case BoConditionOperation.co_IS_NULL: callaza_loc_sb.Append("(" + a + " IS NULL OR " + a + " = '')"); break;
                    case BoConditionOperation.co_NOT_NULL: callaza_loc_sb.Append("(" + a + " IS NOT NULL AND " + a + " <> '')"); break;
                    default: callaza_loc_sb.Append(a + " = " + p(c.CondVal)); break;
                }
                callaza_loc_sb.Append(new string(')', Math.Max(0, c.BracketCloseNum)));
                if (i < callaza_i_List.Count - 1) { callaza_loc_sb.Append(c.Relationship == BoConditionRelationship.cr_OR ? " OR " : " AND "); }
            }
            return callaza_loc_sb.ToString();
        }
    }

    public class Condition
    {
        public string Alias { get; set; } = "";
        public BoConditionOperation Operation { get; set; } = BoConditionOperation.co_EQUAL;
        public string CondVal { get; set; } = "";
        public string CondEndVal { get; set; } = "";
        public BoConditionRelationship Relationship { get; set; } = BoConditionRelationship.cr_NONE;
        public int BracketOpenNum { get; set; }
        public int BracketCloseNum { get; set; }
    }
    #endregion
}
