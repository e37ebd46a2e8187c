// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the client's own user-defined table windows
// (menu 51200 User-Defined Windows). One entry per user table of the company (uid 51201.., text "TABLE - description");
// the window (form type "UDT_TABLE") lists the table's rows in matrix "0_U_G" (columns Code, Name, U_<field>) with an
// empty row at the end (typing into the last row adds the next one); "1" in update mode writes every row with a Code
// (insert or replace; an empty date or number cell as NULL) and goes back to OK mode, as the real window does; a date cell
// not as yyyyMMdd or a number cell that is no number is refused (error on the status bar, nothing written).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;

namespace SAPbouiCOM
{
    public partial class Application
    {
        #region | User-defined table windows |
        private readonly Dictionary<string, string> callaza_i_UserTableMenus = new Dictionary<string, string>();

        /// <summary>Adds a menu entry under 51200 for each user table of the company (none while the company file is missing).</summary>
        private void callaza_m_UserTableMenus()
        {
            System.Data.DataTable callaza_loc_dt;
            try { callaza_loc_dt = callaza_Database.CALLAZA_m_Query("SELECT TableName, Descr FROM OUTB ORDER BY TableName", null); }
            catch (Exception) { return; }
            MenuItem callaza_loc_Parent = callaza_i_MenuIndex["51200"];
            int callaza_loc_iUID = 51201;
            foreach (System.Data.DataRow callaza_loc_Row in callaza_loc_dt.Rows)
            {
                string callaza_loc_sUID = (callaza_loc_iUID++).ToString();
                callaza_loc_Parent.SubMenus.callaza_m_Add(new MenuCreationParams { UniqueID = callaza_loc_sUID, String = callaza_loc_Row[0] + " - " + callaza_loc_Row[1] });
                callaza_i_UserTableMenus[callaza_loc_sUID] = Convert.ToString(callaza_loc_Row[0]);
            }
        }

        private void callaza_m_OpenUserTable(string callaza_a_sMenuUID)
        {
            string callaza_loc_sTable = callaza_i_UserTableMenus[callaza_a_sMenuUID];
            List<string> callaza_loc_Cols = new List<string> { "Code", "Name" };
            foreach (System.Data.DataRow callaza_loc_Row in callaza_Database.CALLAZA_m_Query("SELECT AliasID FROM CUFD WHERE TableID = @p0 ORDER BY FieldID", new object[] { "@" + callaza_loc_sTable }).Rows)
            {
                callaza_loc_Cols.Add("U_" + callaza_loc_Row[0]);
            }
            string callaza_loc_sXml = "<Application><forms><action type=\"add\"><form FormType=\"UDT_" + callaza_loc_sTable + "\" title=\"" + SecurityElement.Escape(callaza_i_MenuIndex[callaza_a_sMenuUID].String) + "\">"
                + "<items><action type=\"add\"><item uid=\"0_U_G\" type=\"127\"><specific><columns><action type=\"add\">";
            foreach (string callaza_loc_sCol in callaza_loc_Cols) { callaza_loc_sXml += "<column uid=\"" + callaza_loc_sCol + "\" type=\"16\" title=\"" + callaza_loc_sCol + "\" editable=\"1\"/>"; }
            callaza_loc_sXml += "</action></columns></specific></item><item uid=\"1\" type=\"4\"><specific caption=\"OK\"/></item><item uid=\"2\" type=\"4\"><specific caption=\"Cancel\"/></item></action></items></form></action></forms></Application>";
            LoadBatchActions(ref callaza_loc_sXml);

            Form callaza_loc_Form = callaza_i_ActiveForm;
            Matrix callaza_loc_Matrix = (Matrix)callaza_loc_Form.Items.Item("0_U_G").Specific;
            System.Data.DataTable callaza_loc_dt = callaza_Database.CALLAZA_m_Query("SELECT * FROM \"@" + callaza_loc_sTable + "\" ORDER BY Code", null);
            foreach (System.Data.DataRow callaza_loc_Row in callaza_loc_dt.Rows)
            {
                callaza_loc_Matrix.AddRow();
                foreach (string callaza_loc_sCol in callaza_loc_Cols) { callaza_loc_Matrix.callaza_m_SetCell(callaza_loc_sCol, callaza_loc_Matrix.RowCount, callaza_Database.CALLAZA_m_ToString(callaza_loc_Row[callaza_loc_sCol])); }
            }
            callaza_loc_Matrix.AddRow();
            callaza_loc_Form.Mode = BoFormMode.fm_OK_MODE;
        }

        /// <summary>After a cell of a user-table window was typed: the last row filled adds an empty row.</summary>
        private static void callaza_m_UserTableCellTyped(Form callaza_a_Form, Matrix callaza_a_Matrix, int callaza_a_iRow)
        {
            if (callaza_a_Form.TypeEx.StartsWith("UDT_") && callaza_a_iRow == callaza_a_Matrix.RowCount) { callaza_a_Matrix.AddRow(); }
        }

        /// <summary>"1" of a user-table window in update mode: writes the rows with a Code, then OK mode. A date cell not in
        /// the form the window shows dates (yyyyMMdd) or a number cell that is no number is refused, as the client refuses it:
        /// an error on the status bar, no row written, the window stays in update mode.</summary>
        private void callaza_m_SaveUserTable(Form callaza_a_Form)
        {
            Matrix callaza_loc_Matrix = (Matrix)callaza_a_Form.Items.Item("0_U_G").Specific;
            List<string> callaza_loc_Cols = new List<string>();
            foreach (Column callaza_loc_Col in callaza_loc_Matrix.Columns) { callaza_loc_Cols.Add(callaza_loc_Col.UniqueID); }
            string callaza_loc_sSql = "INSERT OR REPLACE INTO \"@" + callaza_a_Form.TypeEx.Substring(4) + "\" (\"" + string.Join("\", \"", callaza_loc_Cols) + "\") VALUES (@p"
                + string.Join(", @p", callaza_loc_Cols.ConvertAll(c => callaza_loc_Cols.IndexOf(c).ToString())) + ")";
            // the date and number fields (the type of each column)
            var callaza_loc_Typed = new Dictionary<string, string>();
            foreach (System.Data.DataRow callaza_loc_Row in callaza_Database.CALLAZA_m_Query("PRAGMA table_info(\"@" + callaza_a_Form.TypeEx.Substring(4) + "\")", null).Rows)
            {
                string callaza_loc_sType = Convert.ToString(callaza_loc_Row["type"]).ToUpperInvariant();
                if (!callaza_loc_sType.Contains("CHAR") && !callaza_loc_sType.Contains("TEXT")) { callaza_loc_Typed[Convert.ToString(callaza_loc_Row["name"])] = callaza_loc_sType; }
            }
            var callaza_loc_Rows = new List<List<object>>();
            for (int callaza_loc_iRow = 1; callaza_loc_iRow <= callaza_loc_Matrix.RowCount; callaza_loc_iRow++)
            {
                if (callaza_loc_Matrix.callaza_m_GetCell("Code", callaza_loc_iRow) == "") { continue; }
                var callaza_loc_Values = new List<object>();
                foreach (string callaza_loc_sCol in callaza_loc_Cols)
                {
                    string callaza_loc_sValue = callaza_loc_Matrix.callaza_m_GetCell(callaza_loc_sCol, callaza_loc_iRow), callaza_loc_sType;
                    bool callaza_loc_bTyped = callaza_loc_Typed.TryGetValue(callaza_loc_sCol, out callaza_loc_sType);
                    // an empty cell of a date or number field is stored as the DI API stores it: NULL, not ''
                    callaza_loc_Values.Add(callaza_loc_sValue == "" && callaza_loc_bTyped ? DBNull.Value : (object)callaza_loc_sValue);
                    DateTime callaza_loc_Date;
                    decimal callaza_loc_dNumber;
                    if (!callaza_loc_bTyped || callaza_loc_sValue == "" || (callaza_loc_sType.StartsWith("DATE")
                        ? DateTime.TryParseExact(callaza_loc_sValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out callaza_loc_Date)
                        : decimal.TryParse(callaza_loc_sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out callaza_loc_dNumber))) { continue; }
                    StatusBar.SetText("Invalid " + (callaza_loc_sType.StartsWith("DATE") ? "date" : "numeric") + " value '" + callaza_loc_sValue + "' ["
                        + callaza_a_Form.TypeEx.Substring(4) + "." + callaza_loc_sCol + ", row " + callaza_loc_iRow + "]", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                    callaza_a_Form.Mode = BoFormMode.fm_UPDATE_MODE;
                    return;
                }
                callaza_loc_Rows.Add(callaza_loc_Values);
            }
            foreach (List<object> callaza_loc_Values in callaza_loc_Rows) { callaza_Database.CALLAZA_m_Query(callaza_loc_sSql, callaza_loc_Values); }
            callaza_a_Form.Mode = BoFormMode.fm_OK_MODE;
        }
        #endregion
    }
}
