// Stand-in for the SAP Business One DI API (SAPbobsCOM): shared part of the business objects that are one
// row of one table with user fields (UserTable, ItemProperties, Documents): read by key, update, add, remove.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    internal class CALLAZA_TableRow
    {
        #region | Fields |

        internal readonly Company callaza_i_oCompany;
        internal readonly string callaza_i_sTable;
        internal readonly string callaza_i_sKey;
        internal readonly UserFields callaza_i_oUserFields = new UserFields();
        internal readonly Dictionary<string, string> callaza_i_dTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal object callaza_i_oKeyValue;

        #endregion

        /// <summary>Reads the table's columns; the user fields (U_*) become UserFields.Fields.</summary>
        internal CALLAZA_TableRow(Company callaza_a_oCompany, string callaza_a_sTable, string callaza_a_sKey)
        {
            callaza_i_oCompany = callaza_a_oCompany;
            callaza_i_sTable = callaza_a_sTable;
            callaza_i_sKey = callaza_a_sKey;
            using (SqliteCommand callaza_loc_oCommand = callaza_a_oCompany.CALLAZA_m_Command("PRAGMA table_info(\"" + callaza_a_sTable + "\")"))
            using (SqliteDataReader callaza_loc_oReader = callaza_loc_oCommand.ExecuteReader())
                while (callaza_loc_oReader.Read())
                {
                    string callaza_loc_sName = callaza_loc_oReader.GetString(1);
                    callaza_i_dTypes[callaza_loc_sName] = callaza_loc_oReader.GetString(2).ToUpperInvariant();
                    // A new object's user field holds the field's default value (DEFAULT 'x' of the column).
                    if (callaza_loc_sName.StartsWith("U_"))
                        callaza_i_oUserFields.Fields.CALLAZA_m_Add(new Field(callaza_loc_sName, callaza_loc_oReader.IsDBNull(4)
                            ? CALLAZA_m_Default(callaza_i_dTypes[callaza_loc_sName]) : callaza_loc_oReader.GetString(4).Trim('\'').Replace("''", "'")));
                }
            if (callaza_i_dTypes.Count == 0) throw new COMException("Table '" + callaza_a_sTable + "' does not exist", CALLAZA_TSql.E_FAIL);
        }

        private static object CALLAZA_m_Default(string callaza_a_sType)
        {
            if (callaza_a_sType.StartsWith("DATE")) return new DateTime(1899, 12, 30);
            if (callaza_a_sType.Contains("INT")) return 0;
            if (callaza_a_sType.StartsWith("NUM")) return 0.0;
            return "";
        }

        /// <summary>A value as stored: dates as yyyyMMdd; an empty text in a date or number field is NULL. A date that
        /// does not parse, or text that is no number in a number field, is refused (the Add/Update fails with it).</summary>
        internal object CALLAZA_m_ToDb(string callaza_a_sColumn, object callaza_a_oValue)
        {
            string callaza_loc_sType;
            if (!callaza_i_dTypes.TryGetValue(callaza_a_sColumn, out callaza_loc_sType) || callaza_loc_sType.Contains("CHAR") || callaza_loc_sType.Contains("TEXT"))
                return callaza_a_oValue;
            if (callaza_a_oValue is string && ((string)callaza_a_oValue).Trim() == "") return null;
            if (callaza_loc_sType.StartsWith("DATE"))
            {
                object callaza_loc_oDate = CALLAZA_TSql.CALLAZA_m_ToDate(callaza_a_oValue);
                if (callaza_loc_oDate == null)
                    throw new FormatException("Invalid date value '" + callaza_a_oValue + "' [" + callaza_i_sTable + "." + callaza_a_sColumn + "]");
                return ((DateTime)callaza_loc_oDate).Year < 1900 ? null : (object)CALLAZA_TSql.CALLAZA_m_DateValue((DateTime)callaza_loc_oDate);
            }
            double callaza_loc_dNumber;
            if (callaza_a_oValue is string && !double.TryParse((string)callaza_a_oValue, NumberStyles.Float, CultureInfo.InvariantCulture, out callaza_loc_dNumber))
                throw new FormatException("Invalid numeric value '" + callaza_a_oValue + "' [" + callaza_i_sTable + "." + callaza_a_sColumn + "]");
            return callaza_a_oValue;
        }

        /// <summary>Loads the row with the key into the user fields; false (and -2028) when there is none.</summary>
        internal bool CALLAZA_m_GetByKey(object callaza_a_oKey, Action<Func<string, object>> callaza_a_fOther)
        {
            using (SqliteCommand callaza_loc_oCommand = callaza_i_oCompany.CALLAZA_m_Command("SELECT * FROM \"" + callaza_i_sTable + "\" WHERE \"" + callaza_i_sKey + "\" = @p0", callaza_a_oKey))
            using (SqliteDataReader callaza_loc_oReader = callaza_loc_oCommand.ExecuteReader())
            {
                if (!callaza_loc_oReader.Read())
                {
                    callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
                    return false;
                }
                Dictionary<string, object> callaza_loc_dRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < callaza_loc_oReader.FieldCount; i++)
                    callaza_loc_dRow[callaza_loc_oReader.GetName(i)] = Recordset.CALLAZA_m_Value(callaza_loc_oReader, i);
                for (int i = 0; i < callaza_i_oUserFields.Fields.Count; i++)
                    callaza_i_oUserFields.Fields.Item(i).Value = callaza_loc_dRow[callaza_i_oUserFields.Fields.Item(i).Name];
                callaza_i_oKeyValue = callaza_loc_dRow[callaza_i_sKey];
                if (callaza_a_fOther != null) callaza_a_fOther(c => callaza_loc_dRow[c]);
            }
            callaza_i_oCompany.CALLAZA_m_SetError(0, "");
            return true;
        }

        /// <summary>INSERT (callaza_a_bInsert) or UPDATE by key of the given columns and all user fields.</summary>
        internal int CALLAZA_m_Write(bool callaza_a_bInsert, Dictionary<string, object> callaza_a_dColumns)
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
            {
                Dictionary<string, object> callaza_loc_dValues = new Dictionary<string, object>(callaza_a_dColumns);
                for (int i = 0; i < callaza_i_oUserFields.Fields.Count; i++)
                    callaza_loc_dValues[callaza_i_oUserFields.Fields.Item(i).Name] = callaza_i_oUserFields.Fields.Item(i).Value;
                List<string> callaza_loc_lNames = new List<string>(callaza_loc_dValues.Keys);
                object[] callaza_loc_oArgs = new object[callaza_loc_lNames.Count + 1];
                string callaza_loc_sList = "", callaza_loc_sParams = "";
                for (int i = 0; i < callaza_loc_lNames.Count; i++)
                {
                    callaza_loc_oArgs[i] = CALLAZA_m_ToDb(callaza_loc_lNames[i], callaza_loc_dValues[callaza_loc_lNames[i]]);
                    callaza_loc_sList += (i > 0 ? ", " : "") + "\"" + callaza_loc_lNames[i] + "\"" + (callaza_a_bInsert ? "" : " = @p" + i);
                    callaza_loc_sParams += (i > 0 ? ", " : "") + "@p" + i;
                }
                callaza_loc_oArgs[callaza_loc_lNames.Count] = callaza_i_oKeyValue;
                string callaza_loc_sSql = callaza_a_bInsert
                    ? "INSERT INTO \"" + callaza_i_sTable + "\" (" + callaza_loc_sList + ") VALUES (" + callaza_loc_sParams + ")"
                    : "UPDATE \"" + callaza_i_sTable + "\" SET " + callaza_loc_sList + " WHERE \"" + callaza_i_sKey + "\" = @p" + callaza_loc_lNames.Count;
                if (callaza_i_oCompany.CALLAZA_m_Execute(callaza_loc_sSql, callaza_loc_oArgs) == 0)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
                return 0;
            });
        }

        internal int CALLAZA_m_Remove()
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
                callaza_i_oCompany.CALLAZA_m_Execute("DELETE FROM \"" + callaza_i_sTable + "\" WHERE \"" + callaza_i_sKey + "\" = @p0", callaza_i_oKeyValue) == 0
                    ? callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found") : 0);
        }
    }
}
