// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the client's own document forms that the add-on
// links to (journal entry: menu 1540, form type 392, number in item "5"; goods issue, object 60: menu 3079, form
// type 720, number in item "7"). A plain form: the number item, buttons "1" and "2" and matrix "lines"; "1" in find
// mode loads the document with the typed number from the company database (its lines into the matrix, then OK mode).
using System;
using System.Linq;

namespace SAPbouiCOM
{
    public partial class Application
    {
        #region | Document forms |
        /// <summary>Menu UID, menu text, form type, number item, query of the key by the number, the lines' columns, their table and condition on the key.</summary>
        private static readonly string[][] callaza_i_DocumentForms =
        {
            new[] { "1540", "Journal Entry", "392", "5", "SELECT TransId FROM OJDT WHERE TransId = @p0",
                "Line_ID, Account, Debit, Credit, LineMemo, ProfitCode", "FROM JDT1 WHERE TransId = @p0 ORDER BY Line_ID" },
            new[] { "3079", "Goods Issue", "720", "7", "SELECT DocEntry FROM OIGE WHERE DocNum = @p0",
                "LineNum, ItemCode, Dscription, Quantity, LineTotal, AcctCode, OcrCode", "FROM IGE1 WHERE DocEntry = @p0 ORDER BY LineNum" }
        };

        private void callaza_m_DocumentMenus()
        {
            foreach (string[] d in callaza_i_DocumentForms) { Menus.callaza_m_Add(new MenuCreationParams { UniqueID = d[0], String = d[1] }); }
        }

        /// <summary>Menu of a document form: opens the form empty, in add mode.</summary>
        private void callaza_m_OpenDocument(string callaza_a_sMenuUID)
        {
            string[] d = callaza_i_DocumentForms.FirstOrDefault(x => x[0] == callaza_a_sMenuUID);
            if (d == null) { return; }
            string callaza_loc_sXml = "<Application><forms><action type=\"add\"><form FormType=\"" + d[2] + "\" title=\"" + d[1] + "\" mode=\"" + (int)BoFormMode.fm_ADD_MODE + "\">"
                + "<items><action type=\"add\"><item uid=\"" + d[3] + "\" type=\"16\"/><item uid=\"lines\" type=\"127\"><specific><columns><action type=\"add\">";
            foreach (string callaza_loc_sCol in d[5].Split(new[] { ", " }, StringSplitOptions.None)) { callaza_loc_sXml += "<column uid=\"" + callaza_loc_sCol + "\" type=\"16\" title=\"" + callaza_loc_sCol + "\" editable=\"0\"/>"; }
            callaza_loc_sXml += "</action></columns></specific></item><item uid=\"1\" type=\"4\"><specific caption=\"OK\"/></item><item uid=\"2\" type=\"4\"><specific caption=\"Cancel\"/></item></action></items></form></action></forms></Application>";
            LoadBatchActions(ref callaza_loc_sXml);
        }

        /// <summary>"1" of a document form in find mode: the document with the number typed, its lines, OK mode; none: an error on the status bar.</summary>
        private void callaza_m_FindDocument(Form f)
        {
            string[] d = callaza_i_DocumentForms.FirstOrDefault(x => x[2] == f.TypeEx);
            if (d == null) { return; }
            System.Data.DataTable callaza_loc_dtKey = callaza_Database.CALLAZA_m_Query(d[4], new object[] { f.Items.Item(d[3]).callaza_m_GetValue() });
            if (callaza_loc_dtKey.Rows.Count == 0)
            {
                StatusBar.SetText("No matching records found", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                return;
            }
            Matrix m = (Matrix)f.Items.Item("lines").Specific;
            m.Clear();
            foreach (System.Data.DataRow callaza_loc_Row in callaza_Database.CALLAZA_m_Query("SELECT " + d[5] + " " + d[6], new object[] { callaza_loc_dtKey.Rows[0][0] }).Rows)
            {
                m.AddRow();
                foreach (Column c in m.Columns.callaza_i_List) { m.callaza_m_SetCell(c.UniqueID, m.RowCount, callaza_Database.CALLAZA_m_ToString(callaza_loc_Row[c.UniqueID])); }
            }
            f.Mode = BoFormMode.fm_OK_MODE;
        }
        #endregion
    }
}
