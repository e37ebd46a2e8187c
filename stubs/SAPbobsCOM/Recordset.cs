// Stand-in for the SAP Business One DI API (SAPbobsCOM): Recordset, Fields and Field.
// DoQuery runs the given SQL on the company database (SQLite); a failing statement throws a
// COMException with the engine's message, as the DI API does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public class Recordset
    {
        #region | Fields |

        private readonly Company callaza_i_oCompany;
        private readonly List<object[]> callaza_i_lRows = new List<object[]>();
        private int callaza_i_iRow;

        #endregion

        internal Recordset(Company callaza_a_oCompany)
        {
            callaza_i_oCompany = callaza_a_oCompany;
            Fields = new Fields();
        }

        #region | Properties |

        public Fields Fields { get; private set; }
        public int RecordCount { get { return callaza_i_lRows.Count; } }
        public bool EoF { get { return callaza_i_lRows.Count == 0 || callaza_i_iRow >= callaza_i_lRows.Count; } }
        public bool BoF { get { return callaza_i_lRows.Count == 0 || callaza_i_iRow < 0; } }

        #endregion

        #region | DoQuery |

        /// <summary>
        /// The real DI API sends the query text to the company's SQL Server or HANA database as it
        /// is. This stub first passes it through CALLAZA_TSql.CALLAZA_m_Rewrite and runs the result
        /// on SQLite. So a query works here only if that rewrite and SQLite accept it.
        /// </summary>
        public void DoQuery(string QueryStr) { CALLAZA_m_DoQuery(CALLAZA_TSql.CALLAZA_m_Rewrite(QueryStr)); }

        /// <summary>Runs the SQL (values as @p0, @p1 ...) and keeps the rows of its first result.</summary>
        internal void CALLAZA_m_DoQuery(string callaza_a_sSql, params object[] callaza_a_oArgs)
        {
            callaza_i_lRows.Clear();
            Fields = new Fields();
            try
            {
                using (SqliteCommand callaza_loc_oCommand = callaza_i_oCompany.CALLAZA_m_Command(callaza_a_sSql, callaza_a_oArgs))
                using (SqliteDataReader callaza_loc_oReader = callaza_loc_oCommand.ExecuteReader())
                {
                    do
                    {
                        if (callaza_loc_oReader.FieldCount == 0 || Fields.Count > 0) continue;
                        for (int i = 0; i < callaza_loc_oReader.FieldCount; i++)
                            Fields.CALLAZA_m_Add(new Field(callaza_loc_oReader.GetName(i), ""));
                        while (callaza_loc_oReader.Read())
                        {
                            object[] callaza_loc_oRow = new object[callaza_loc_oReader.FieldCount];
                            for (int i = 0; i < callaza_loc_oRow.Length; i++)
                                callaza_loc_oRow[i] = CALLAZA_m_Value(callaza_loc_oReader, i);
                            callaza_i_lRows.Add(callaza_loc_oRow);
                        }
                    } while (callaza_loc_oReader.NextResult());
                }
            }
            catch (Exception ex) when (!(ex is COMException))
            {
                callaza_i_oCompany.CALLAZA_m_SetError(-1, ex.Message);
                throw new COMException(ex.Message, CALLAZA_TSql.E_FAIL);
            }
            MoveFirst();
        }

        /// <summary>The value as the DI API gives it: no nulls (empty text, 0, 1899-12-30), whole numbers as int.</summary>
        internal static object CALLAZA_m_Value(SqliteDataReader callaza_a_oReader, int callaza_a_iColumn)
        {
            string callaza_loc_sType = (callaza_a_oReader.GetDataTypeName(callaza_a_iColumn) ?? "").ToUpperInvariant();
            object callaza_loc_oValue;
            try { callaza_loc_oValue = callaza_a_oReader.GetValue(callaza_a_iColumn); }
            catch (FormatException) { callaza_loc_oValue = callaza_a_oReader.GetString(callaza_a_iColumn); }
            if (callaza_loc_oValue is DBNull || callaza_loc_oValue == null)
            {
                if (callaza_loc_sType.StartsWith("DATE")) return new DateTime(1899, 12, 30);
                if (callaza_loc_sType.Contains("INT")) return 0;
                if (callaza_loc_sType.StartsWith("NUM") || callaza_loc_sType.StartsWith("DEC") || callaza_loc_sType.StartsWith("REAL") || callaza_loc_sType.StartsWith("FLOAT")) return 0.0;
                return "";
            }
            if (callaza_loc_oValue is long && (long)callaza_loc_oValue >= int.MinValue && (long)callaza_loc_oValue <= int.MaxValue) return (int)(long)callaza_loc_oValue;
            if (callaza_loc_oValue is decimal) return (double)(decimal)callaza_loc_oValue;
            return callaza_loc_oValue;
        }

        #endregion

        #region | Moving |

        public void MoveFirst() { CALLAZA_m_MoveTo(0); }
        public void MoveLast() { CALLAZA_m_MoveTo(callaza_i_lRows.Count - 1); }
        public void MoveNext() { CALLAZA_m_MoveTo(Math.Min(callaza_i_iRow + 1, callaza_i_lRows.Count)); }
        public void MovePrevious() { CALLAZA_m_MoveTo(Math.Max(callaza_i_iRow - 1, -1)); }

        private void CALLAZA_m_MoveTo(int callaza_a_iRow)
        {
            callaza_i_iRow = callaza_a_iRow;
            // Off the rows (EoF/BoF) the fields keep the values they had.
            if (callaza_a_iRow < 0 || callaza_a_iRow >= callaza_i_lRows.Count) return;
            for (int i = 0; i < Fields.Count; i++)
                Fields.Item(i).Value = callaza_i_lRows[callaza_a_iRow][i];
        }

        #endregion
    }

    public class Fields
    {
        private readonly List<Field> callaza_i_lFields = new List<Field>();

        public int Count { get { return callaza_i_lFields.Count; } }

        /// <summary>By position (int) or by name (string, case-insensitive).</summary>
        public Field Item(object Index)
        {
            if (Index is string)
            {
                foreach (Field callaza_loc_oField in callaza_i_lFields)
                    if (string.Equals(callaza_loc_oField.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) return callaza_loc_oField;
                throw new COMException("Invalid field name '" + Index + "'", CALLAZA_TSql.E_FAIL);
            }
            int callaza_loc_iIndex = Convert.ToInt32(Index);
            if (callaza_loc_iIndex < 0 || callaza_loc_iIndex >= callaza_i_lFields.Count)
                throw new COMException("Invalid field index " + Index, CALLAZA_TSql.E_FAIL);
            return callaza_i_lFields[callaza_loc_iIndex];
        }

        internal void CALLAZA_m_Add(Field callaza_a_oField) { callaza_i_lFields.Add(callaza_a_oField); }
    }

    public class Field
    {
        internal Field(string callaza_a_sName, object callaza_a_oValue)
        {
            Name = callaza_a_sName;
            Value = callaza_a_oValue;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class UserFields
    {
        internal UserFields() { Fields = new Fields(); }

        public Fields Fields { get; private set; }
    }
}
