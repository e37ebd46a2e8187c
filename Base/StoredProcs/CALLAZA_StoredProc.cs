/*
 * Runs a stored procedure by building an EXEC statement in which each parameter becomes a SQL
 * literal. It executes the statement through a DI Recordset and copies the rows into a DataTable
 * whose columns are all strings. Parameter types come from an optional parallel list. Entries
 * missing from that list fall back to choosing the literal by the value's runtime type. Errors
 * during execution are stored in the returned CALLAZA_ResultSP rather than thrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using SAPbobsCOM;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.Base.StoredProcs
{
    /// <summary>
    /// Spustenie ulozenej procedury firmy cez DI Recordset: "EXEC nazov hodnota1, hodnota2, ...".
    /// Chyba DI (aj neexistujuca procedura) sa vrati vo vysledku (CALLAZA_p_IsError, CALLAZA_p_ErrorDescription).
    /// </summary>
    public class CALLAZA_StoredProc
    {
        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
        private Company callaza_i_sboCompany;

        public CALLAZA_StoredProc(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, Company callaza_a_sboCompany)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sboCompany = callaza_a_sboCompany;
        }

        public CALLAZA_ResultSP CALLAZA_m_RunSP(string callaza_a_sName, ArrayList callaza_a_alParameters)
        {
            // Same as the typed overload with no type list, so every literal is chosen by runtime
            // type.
            return CALLAZA_m_RunSP(callaza_a_sName, callaza_a_alParameters, null);
        }

        /// <summary>callaza_a_alTypes: typ kazdeho parametra "I" (cele cislo), "N" (cislo), "D" (datum), "V" (text), "NV" (unicode text)</summary>
        public CALLAZA_ResultSP CALLAZA_m_RunSP(string callaza_a_sName, ArrayList callaza_a_alParameters, ArrayList callaza_a_alTypes)
        {
            CALLAZA_ResultSP callaza_loc_clsResult = new CALLAZA_ResultSP();
            // The name is trimmed and inserted as is. A null name throws here, before the try
            // block, so that error is not captured in the result.
            string callaza_loc_sSql = "EXEC " + callaza_a_sName.Trim();
            if (callaza_a_alParameters != null)
            {
                for (int i = 0; i < callaza_a_alParameters.Count; i++)
                {
                    // A types list shorter than the parameter list gives "" for the extra
                    // parameters. For example, with 3 parameters and types ["I"], the second and
                    // third use the runtime-type fallback.
                    string callaza_loc_sType = callaza_a_alTypes != null && i < callaza_a_alTypes.Count ? Convert.ToString(callaza_a_alTypes[i]) : "";
                    // The first literal follows a space and later ones follow a comma. For
                    // example, the parameters 5 and "x" with no types give EXEC name 5, N'x'.
                    callaza_loc_sSql += (i == 0 ? " " : ", ") + CALLAZA_m_Literal(callaza_a_alParameters[i], callaza_loc_sType);
                }
            }

            try
            {
                Recordset callaza_loc_rs = (Recordset)callaza_i_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                callaza_loc_rs.DoQuery(callaza_loc_sSql);
                DataTable callaza_loc_dt = new DataTable(callaza_a_sName);
                // Column names come from the recordset fields, and every column is typed string
                // whatever the database type.
                for (int i = 0; i < callaza_loc_rs.Fields.Count; i++) callaza_loc_dt.Columns.Add(callaza_loc_rs.Fields.Item(i).Name, typeof(string));
                // An empty result set gives a table with columns but no rows.
                while (!callaza_loc_rs.EoF)
                {
                    DataRow callaza_loc_row = callaza_loc_dt.NewRow();
                    for (int i = 0; i < callaza_loc_rs.Fields.Count; i++)
                        callaza_loc_row[i] = CALLAZA_DataSupply.CALLAZA_m_ValueToString(callaza_loc_rs.Fields.Item(i).Value);
                    callaza_loc_dt.Rows.Add(callaza_loc_row);
                    callaza_loc_rs.MoveNext();
                }
                callaza_loc_clsResult.CALLAZA_p_ResultTable = callaza_loc_dt;
            }
            catch (Exception ex)
            {
                int callaza_loc_iErr;
                string callaza_loc_sErr;
                // The DI last error code is stored alongside the exception text, and the
                // description is prefixed with the procedure name.
                callaza_i_sboCompany.GetLastError(out callaza_loc_iErr, out callaza_loc_sErr);
                callaza_loc_clsResult.CALLAZA_p_ErrorCode = callaza_loc_iErr;
                callaza_loc_clsResult.CALLAZA_p_ErrorMsg = ex.Message;
                callaza_loc_clsResult.CALLAZA_p_ErrorDescription = callaza_a_sName + ": " + ex.Message;
            }
            return callaza_loc_clsResult;
        }

        /// <summary>hodnota parametra ako literal SQL</summary>
        private static string CALLAZA_m_Literal(object callaza_a_oValue, string callaza_a_sType)
        {
            // null and DBNull become an unquoted NULL whatever the type.
            if (callaza_a_oValue == null || callaza_a_oValue is DBNull) return "NULL";
            switch (callaza_a_sType)
            {
                case "I":
                case "N":
                    // A comma becomes a dot before parsing, so "1,5" gives 1.5. "1,234.5" becomes
                    // "1.234.5", fails to parse and is sent as NULL. Type "I" is not rounded, so
                    // 2.7 stays 2.7.
                    string callaza_loc_sNumber = Convert.ToString(callaza_a_oValue, CultureInfo.InvariantCulture).Trim().Replace(",", ".");
                    decimal callaza_loc_d;
                    return decimal.TryParse(callaza_loc_sNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out callaza_loc_d)
                        ? callaza_loc_d.ToString(CultureInfo.InvariantCulture) : "NULL";
                case "D":
                    // DateTime values become eight-digit yyyyMMdd text. Other values are quoted as
                    // given, with single quotes doubled.
                    if (callaza_a_oValue is DateTime) return "'" + ((DateTime)callaza_a_oValue).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";
                    return "'" + Convert.ToString(callaza_a_oValue).Replace("'", "''") + "'";
                case "V":
                    // Doubling single quotes keeps the text inside the literal: it's becomes
                    // 'it''s'.
                    return "'" + Convert.ToString(callaza_a_oValue, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
                case "NV":
                    return "N'" + Convert.ToString(callaza_a_oValue, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
            }
            // Reached for an empty or unrecognised type code.
            if (callaza_a_oValue is bool) return (bool)callaza_a_oValue ? "1" : "0";
            if (callaza_a_oValue is DateTime) return "'" + ((DateTime)callaza_a_oValue).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";
            if (callaza_a_oValue is int || callaza_a_oValue is long || callaza_a_oValue is short || callaza_a_oValue is decimal || callaza_a_oValue is double || callaza_a_oValue is float)
                return ((IFormattable)callaza_a_oValue).ToString(null, CultureInfo.InvariantCulture);
            // Any other object, such as a string with no type, becomes Unicode text with its
            // quotes doubled.
            return "N'" + callaza_a_oValue.ToString().Replace("'", "''") + "'";
        }
    }
}
