/*
 * Updates one existing row of a user-defined table. The caller sets the Code and queues
 * field/value pairs. CALLAZA_m_Update then loads the row by key, applies the pairs in order and
 * saves. Failures never escape CALLAZA_m_Update; they come back in a CALLAZA_RecordResult that the
 * caller has to inspect.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;

namespace CALLAZA.Base.Record
{
    /// <summary>
    /// Zmena jedneho zaznamu uzivatelskej tabulky cez DI UserTables: zaznam podla Code, polia a hodnoty,
    /// CALLAZA_m_Update zapise.
    /// </summary>
    public class CALLAZA_Record : IDisposable
    {
        private Company callaza_i_sboCompany;
        private string callaza_i_sTableName;
        private string callaza_i_sCode = "";
        /// <summary>
        /// This is a list, not a dictionary, so the same field can be queued twice. The later pair
        /// is applied last and wins.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> callaza_i_lValues = new List<KeyValuePair<string, string>>();

        /// <param name="callaza_a_sTableName">uzivatelska tabulka (s "@" alebo bez)</param>
        public CALLAZA_Record(Company callaza_a_sboCompany, string callaza_a_sTableName)
        {
            callaza_i_sboCompany = callaza_a_sboCompany;
            // All leading "@" characters are removed, so "@ABC" and "ABC" both give "ABC". A null
            // name becomes empty text.
            callaza_i_sTableName = (callaza_a_sTableName ?? "").TrimStart('@');
        }

        /// <summary>kluc zaznamu (Code)</summary>
        public string CALLAZA_p_Code
        {
            get { return callaza_i_sCode; }
            // A null Code is stored as empty text.
            set { callaza_i_sCode = value ?? ""; }
        }

        /// <summary>pole (U_...) a jeho nova hodnota</summary>
        public void CALLAZA_m_SetUserFieldAndValue(string callaza_a_sFieldName, string callaza_a_sValue)
        {
            callaza_i_lValues.Add(new KeyValuePair<string, string>(callaza_a_sFieldName, callaza_a_sValue ?? ""));
        }

        /// <summary>zapise hodnoty do existujuceho zaznamu</summary>
        public CALLAZA_RecordResult CALLAZA_m_Update()
        {
            CALLAZA_RecordResult callaza_loc_clsResult = new CALLAZA_RecordResult();
            try
            {
                UserTable callaza_loc_sboTable = callaza_i_sboCompany.UserTables.Item(callaza_i_sTableName);
                // The nonzero start value sends a Code that GetByKey cannot find into the error
                // branch, with the DI last error recorded.
                int callaza_loc_iResult = -2028;
                if (callaza_loc_sboTable.GetByKey(callaza_i_sCode))
                {
                    foreach (KeyValuePair<string, string> callaza_loc_kv in callaza_i_lValues)
                        callaza_loc_sboTable.UserFields.Fields.Item(callaza_loc_kv.Key).Value = callaza_loc_kv.Value;
                    callaza_loc_iResult = callaza_loc_sboTable.Update();
                }
                if (callaza_loc_iResult != 0)
                {
                    int callaza_loc_iErr;
                    string callaza_loc_sErr;
                    callaza_i_sboCompany.GetLastError(out callaza_loc_iErr, out callaza_loc_sErr);
                    callaza_loc_clsResult.CALLAZA_p_ErrorCode = callaza_loc_iErr;
                    callaza_loc_clsResult.CALLAZA_p_ErrorMsg = callaza_loc_sErr;
                    // The "@" is put back in the message, with the Code shown in parentheses.
                    callaza_loc_clsResult.CALLAZA_p_ErrorDescription = "@" + callaza_i_sTableName + " (" + callaza_i_sCode + "): " + callaza_loc_iErr + " " + callaza_loc_sErr;
                }
            }
            catch (Exception ex)
            {
                // An exception, such as an unknown table or field name, fills only ErrorMsg, with
                // no code or description.
                callaza_loc_clsResult.CALLAZA_p_ErrorMsg = ex.Message;
            }
            return callaza_loc_clsResult;
        }

        public void Dispose()
        {
            // Dispose only empties the queued values and does not release the Company.
            callaza_i_lValues.Clear();
        }
    }
}
