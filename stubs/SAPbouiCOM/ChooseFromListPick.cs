// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the choose-from-list pick of the typed-line
// driver (`choose`). The client opens the list bound to an edit item or a matrix column (et_CHOOSE_FROM_LIST
// before, no selection), the user picks rows of the list's object, and the client hands them over in
// et_CHOOSE_FROM_LIST after: SelectedObjects = the picked rows with all columns of the object's table, or
// null when nothing was picked. The list shows only the rows its conditions let through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public partial class Application
    {
        #region | Choose from list |
        /// <summary>The objects the add-on's lists use: object type -> table, key column.</summary>
        private static readonly Dictionary<string, string[]> callaza_i_CflObjects = new Dictionary<string, string[]>
        {
            { "1", new[] { "OACT", "AcctCode" } }, { "2", new[] { "OCRD", "CardCode" } }, { "4", new[] { "OITM", "ItemCode" } },
            { "61", new[] { "OPRC", "PrcCode" } }, { "62", new[] { "OOCR", "OcrCode" } }, { "63", new[] { "OPRJ", "PrjCode" } }
        };

        /// <summary>`choose FORM ITEM KEY [KEY ...]` (edit item) or `choose FORM MATRIX COLUMN ROW KEY [KEY ...]` (matrix cell).</summary>
        private void callaza_m_Choose(Form f, string callaza_a_sItem, string callaza_a_sRest)
        {
            Item it = f.Items.Item(callaza_a_sItem);
            callaza_m_CheckEnabled(it);
            List<string> callaza_loc_Words = callaza_a_sRest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string callaza_loc_sCol = "", callaza_loc_sCflUID;
            int callaza_loc_iRow = -1;
            if (it.Type == BoFormItemTypes.it_MATRIX)
            {
                if (callaza_loc_Words.Count < 2) { throw new InvalidOperationException("missing argument"); }
                var m = (Matrix)it.Specific;
                Column col = m.Columns.Item(callaza_loc_Words[0]);
                callaza_loc_iRow = callaza_m_Row(callaza_loc_Words[1]);
                m.callaza_m_CheckRow(callaza_loc_iRow);
                if (!col.Editable || !col.Visible || !m.callaza_m_IsRowEditable(callaza_loc_iRow)) { throw new InvalidOperationException("cell " + it.UniqueID + "." + col.UniqueID + " row " + callaza_loc_iRow + " is not editable"); }
                callaza_loc_sCol = col.UniqueID;
                callaza_loc_sCflUID = col.ChooseFromListUID;
                callaza_loc_Words.RemoveRange(0, 2);
            }
            else if (it.Specific is EditText) { callaza_loc_sCflUID = ((EditText)it.Specific).ChooseFromListUID; }
            else { throw new InvalidOperationException("item " + it.UniqueID + " (" + it.Type + ") has no choose-from-list"); }
            string callaza_loc_sWhere = it.UniqueID + (callaza_loc_sCol != "" ? "." + callaza_loc_sCol : "");
            if (string.IsNullOrEmpty(callaza_loc_sCflUID)) { throw new InvalidOperationException("no choose-from-list on " + callaza_loc_sWhere); }
            if (callaza_loc_Words.Count == 0) { throw new InvalidOperationException("missing argument"); }
            ChooseFromList callaza_loc_Cfl = f.ChooseFromLists.Item(callaza_loc_sCflUID);
            string[] callaza_loc_Object;
            if (!callaza_i_CflObjects.TryGetValue(callaza_loc_Cfl.ObjectType, out callaza_loc_Object)) { throw new InvalidOperationException("choose-from-list object type not served: " + callaza_loc_Cfl.ObjectType); }

            f.ActiveItem = it.UniqueID;
            if (!callaza_m_RaiseItemEvent(callaza_m_NewCflEvent(f, true, it.UniqueID, callaza_loc_sCol, callaza_loc_iRow, callaza_loc_sCflUID, null))) { return; }

            // the list as the user sees it (conditions set until now, also in the before event), the keys picked in it
            var callaza_loc_Params = new List<object>();
            string callaza_loc_sCond = callaza_loc_Cfl.GetConditions().callaza_m_ToSql(callaza_loc_Params);
            string callaza_loc_sKeys = string.Join(", ", callaza_loc_Words.Select(k => { callaza_loc_Params.Add(k); return "@p" + (callaza_loc_Params.Count - 1); }));
            System.Data.DataTable callaza_loc_Rows = callaza_Database.CALLAZA_m_Query("SELECT * FROM \"" + callaza_loc_Object[0] + "\" WHERE \"" + callaza_loc_Object[1] + "\" IN (" + callaza_loc_sKeys + ")"
                + (callaza_loc_sCond == "" ? "" : " AND (" + callaza_loc_sCond + ")"), callaza_loc_Params);
            DataTable callaza_loc_Selected = null;
            if (callaza_loc_Rows.Rows.Count > 0) { callaza_loc_Selected = new DataTable(callaza_loc_sCflUID) { callaza_i_Data = callaza_loc_Rows }; }
            callaza_m_Print("choose: " + callaza_loc_sWhere + " " + callaza_loc_sCflUID + " (" + callaza_loc_Object[0] + ") "
                + (callaza_loc_Selected == null ? "nothing picked" : string.Join(" ", callaza_loc_Rows.Rows.Cast<System.Data.DataRow>().Select(r => callaza_Database.CALLAZA_m_ToString(r[callaza_loc_Object[1]])))));
            callaza_m_RaiseItemEvent(callaza_m_NewCflEvent(f, false, it.UniqueID, callaza_loc_sCol, callaza_loc_iRow, callaza_loc_sCflUID, callaza_loc_Selected));
        }

        private ChooseFromListEvent callaza_m_NewCflEvent(Form f, bool callaza_a_bBefore, string callaza_a_sItem, string callaza_a_sCol, int callaza_a_iRow, string callaza_a_sCflUID, DataTable callaza_a_Selected)
        {
            SAPbouiCOM.ItemEvent e = callaza_m_NewItemEvent(f, BoEventTypes.et_CHOOSE_FROM_LIST, callaza_a_bBefore, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow);
            return new ChooseFromListEvent
            {
                FormUID = e.FormUID, FormTypeEx = e.FormTypeEx, FormType = e.FormType, FormTypeCount = e.FormTypeCount, FormMode = e.FormMode,
                EventType = e.EventType, BeforeAction = e.BeforeAction, ActionSuccess = e.ActionSuccess, ItemUID = e.ItemUID, ColUID = e.ColUID,
                Row = e.Row, ChooseFromListUID = callaza_a_sCflUID, SelectedObjects = callaza_a_Selected
            };
        }
        #endregion
    }
}
