// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the typed-line driver. Each line is one
// user action; it raises the events the real client raises for that action (before, then after; a handler
// that sets BubbleEvent=false stops the action) and prints what the client would show.
//   menu UID | set FORM ITEM value | cell FORM MATRIX COLUMN ROW value | click FORM ITEM [ROW] [COLUMN]
//   dblclick FORM ITEM [ROW] [COLUMN] | rclick FORM ITEM|- [ROW] [COLUMN] [menu UID] (- = the form's body) | key FORM ITEM CHAR
//   select FORM ITEM value | close FORM | show FORM | forms | language CODE | quit
//   choose FORM ITEM KEY [KEY ...] | choose FORM MATRIX COLUMN ROW KEY [KEY ...] (a choose-from-list pick, ChooseFromListPick.cs)
//   answer N [M ...] (the next message boxes return buttons N, M ... instead of their defaults) | activate FORM (a numeric type of a
//   system form not open, e.g. 169, opens it empty first)
// FORM = form UID, or form type (the newest open form of that type).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    public partial class Application
    {
        #region | Standard menus of the client |
        private void callaza_m_StandardMenus()
        {
            // Only these standard menus are built here, with any others added by the two calls at
            // the end, while the real client has a far larger menu tree, so a system menu UID
            // outside this set has no entry in this stub.
            Menus.callaza_m_Add(new MenuCreationParams { UniqueID = "43520", String = "Modules", Type = BoMenuType.mt_POPUP });
            MenuItem callaza_loc_Data = Menus.callaza_m_Add(new MenuCreationParams { UniqueID = "1280", String = "Data", Type = BoMenuType.mt_POPUP });
            string[,] callaza_loc_DataMenus =
            {
                { "1281", "Find" }, { "1282", "Add" }, { "1283", "Remove" }, { "1284", "Cancel" }, { "1285", "Restore" },
                { "1286", "Close" }, { "1287", "Duplicate" }, { "1288", "Next Record" }, { "1289", "Previous Record" },
                { "1290", "First Data Record" }, { "1291", "Last Data Record" }, { "1292", "Add Row" }, { "1293", "Delete Row" },
                { "1294", "Duplicate Row" }, { "1299", "Close Row" }, { "1304", "Refresh Record" }, { "4869", "Table Settings" }
            };
            for (int i = 0; i < callaza_loc_DataMenus.GetLength(0); i++)
            {
                callaza_loc_Data.SubMenus.callaza_m_Add(new MenuCreationParams { UniqueID = callaza_loc_DataMenus[i, 0], String = callaza_loc_DataMenus[i, 1] });
            }
            Menus.callaza_m_Add(new MenuCreationParams { UniqueID = "51200", String = "User-Defined Windows", Type = BoMenuType.mt_POPUP });
            Menus.callaza_m_Add(new MenuCreationParams { UniqueID = "1596", String = "General Settings" });
            Menus.callaza_m_Add(new MenuCreationParams { UniqueID = "2561", String = "Business Partner Master Data" });
            callaza_m_UserTableMenus();
            callaza_m_DocumentMenus();
        }
        #endregion

        #region | RunLine |
        /// <summary>Stand-in only: runs one typed line synchronously (what stdin lines do).</summary>
        public void RunLine(string line)
        {
            try { callaza_m_RunLine(line ?? ""); }
            catch (Exception callaza_loc_ex) { callaza_m_Error(callaza_loc_ex); }
        }

        private void callaza_m_RunLine(string callaza_a_sLine)
        {
            string callaza_loc_sLine = callaza_a_sLine.Trim();
            if (callaza_loc_sLine == "" || callaza_loc_sLine.StartsWith("#")) { return; }
            string callaza_loc_sCmd = callaza_m_Split(callaza_loc_sLine, 1, out callaza_loc_sLine)[0].ToLowerInvariant();
            string[] t;
            string v;
            switch (callaza_loc_sCmd)
            {
                case "menu":
                    t = callaza_m_Split(callaza_loc_sLine, 1, out v);
                    ActivateMenuItem(t[0]);
                    break;
                case "set":
                    t = callaza_m_Split(callaza_loc_sLine, 2, out v);
                    callaza_m_Set(callaza_m_Touch(t[0]), t[1], v);
                    break;
                case "cell":
                    t = callaza_m_Split(callaza_loc_sLine, 4, out v);
                    callaza_m_SetCell(callaza_m_Touch(t[0]), t[1], t[2], callaza_m_Row(t[3]), v);
                    break;
                case "choose":
                    t = callaza_m_Split(callaza_loc_sLine, 2, out v);
                    callaza_m_Choose(callaza_m_Touch(t[0]), t[1], v);
                    break;
                case "select":
                    t = callaza_m_Split(callaza_loc_sLine, 2, out v);
                    callaza_m_Select(callaza_m_Touch(t[0]), t[1], v);
                    break;
                case "click":
                case "dblclick":
                case "rclick":
                    t = callaza_m_Split(callaza_loc_sLine, 2, out v);
                    string[] callaza_loc_Rest = v == "" ? new string[0] : v.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    string callaza_loc_sPick = "";
                    int callaza_loc_iMenu = Array.IndexOf(callaza_loc_Rest, "menu");
                    if (callaza_loc_sCmd == "rclick" && callaza_loc_iMenu >= 0)
                    {
                        if (callaza_loc_iMenu + 1 >= callaza_loc_Rest.Length) { throw new InvalidOperationException("missing argument"); }
                        callaza_loc_sPick = callaza_loc_Rest[callaza_loc_iMenu + 1];
                        callaza_loc_Rest = callaza_loc_Rest.Take(callaza_loc_iMenu).ToArray();
                    }
                    Form f = callaza_m_Touch(t[0]);
                    int callaza_loc_iRow = callaza_loc_Rest.Length > 0 ? callaza_m_Row(callaza_loc_Rest[0]) : -1;
                    string callaza_loc_sCol = callaza_loc_Rest.Length > 1 ? callaza_loc_Rest[1] : "";
                    if (callaza_loc_sCmd == "rclick") { callaza_m_RightClick(f, t[1] == "-" ? null : f.Items.Item(t[1]), callaza_loc_iRow, callaza_loc_sCol, callaza_loc_sPick); }
                    else { callaza_m_Click(f, f.Items.Item(t[1]), callaza_loc_iRow, callaza_loc_sCol, callaza_loc_sCmd == "dblclick"); }
                    break;
                case "key":
                    t = callaza_m_Split(callaza_loc_sLine, 2, out v);
                    callaza_m_Key(callaza_m_Touch(t[0]), t[1], v);
                    break;
                case "close":
                    t = callaza_m_Split(callaza_loc_sLine, 1, out v);
                    callaza_m_Touch(t[0]).Close();
                    break;
                case "show":
                    t = callaza_m_Split(callaza_loc_sLine, 1, out v);
                    callaza_m_Show(callaza_m_FindForm(t[0]));
                    break;
                case "activate":
                    t = callaza_m_Split(callaza_loc_sLine, 1, out v);
                    if (!callaza_i_Forms.Any(callaza_loc_f => callaza_loc_f.UniqueID == t[0] || callaza_loc_f.TypeEx == t[0]) && t[0].All(char.IsDigit))
                    {
                        // a system form of the client (e.g. 169, the main menu) is built empty when first activated
                        Form callaza_loc_Previous = callaza_i_ActiveForm;
                        // A system form is created here with no items and with its type number as
                        // UID and title, unlike the real client, whose system forms come with
                        // their own items and captions.
                        string callaza_loc_sXml = "<Application><forms><action type=\"add\"><form uid=\"" + t[0] + "\" FormType=\"" + t[0] + "\" title=\"" + t[0] + "\"/></action></forms></Application>";
                        LoadBatchActions(ref callaza_loc_sXml);
                        callaza_i_ActiveForm = callaza_loc_Previous;
                    }
                    callaza_m_Touch(t[0]);
                    break;
                case "answer":
                    t = callaza_m_Split(callaza_loc_sLine, 1, out v);
                    callaza_i_iAnswer = int.Parse(t[0], CultureInfo.InvariantCulture);
                    callaza_i_qAnswers.Clear();
                    foreach (string callaza_loc_sAnswer in v.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) { callaza_i_qAnswers.Enqueue(int.Parse(callaza_loc_sAnswer, CultureInfo.InvariantCulture)); }
                    break;
                case "forms":
                    if (callaza_i_Forms.Count == 0) { callaza_m_Print("forms: (none)"); }
                    foreach (Form callaza_loc_Form in callaza_i_Forms)
                    {
                        callaza_m_Print("forms: " + callaza_loc_Form.UniqueID + " (" + callaza_loc_Form.TypeEx + ") " + callaza_loc_Form.Title + (callaza_loc_Form == callaza_i_ActiveForm ? " [active]" : ""));
                    }
                    break;
                case "language":
                    t = callaza_m_Split(callaza_loc_sLine, 1, out v);
                    Language = callaza_m_Language(t[0]);
                    callaza_m_Print("language: " + Language);
                    // the client rebuilds its menus in the new language: the add-ons' entries in the modules menu are gone
                    foreach (MenuItem callaza_loc_Item in Menus.Item("43520").SubMenus) { if (callaza_loc_Item.callaza_i_bAddOn) { Menus.Remove(callaza_loc_Item); } }
                    callaza_m_RaiseAppEvent(BoAppEventTypes.aet_LanguageChanged);
                    callaza_m_PrintMenus(Menus.Item("43520").SubMenus, "");
                    break;
                case "quit":
                    if (callaza_i_Timer != null) { callaza_i_Timer.Stop(); }
                    callaza_m_RaiseAppEvent(BoAppEventTypes.aet_ShutDown);
                    break;
                default:
                    throw new InvalidOperationException("unknown command: " + callaza_loc_sCmd);
            }
        }

        /// <summary>The first n words; the rest of the line (one pair of surrounding quotes removed) goes to rest.</summary>
        private static string[] callaza_m_Split(string callaza_a_sLine, int n, out string rest)
        {
            var callaza_loc_Words = new List<string>();
            string callaza_loc_s = callaza_a_sLine.TrimStart();
            while (callaza_loc_Words.Count < n)
            {
                if (callaza_loc_s == "") { throw new InvalidOperationException("missing argument"); }
                int i = callaza_loc_s.IndexOfAny(new[] { ' ', '\t' });
                callaza_loc_Words.Add(i < 0 ? callaza_loc_s : callaza_loc_s.Substring(0, i));
                callaza_loc_s = i < 0 ? "" : callaza_loc_s.Substring(i).TrimStart();
            }
            rest = callaza_loc_s.Trim();
            if (rest.Length >= 2 && rest.StartsWith("\"") && rest.EndsWith("\"")) { rest = rest.Substring(1, rest.Length - 2); }
            return callaza_loc_Words.ToArray();
        }

        private static int callaza_m_Row(string callaza_a_s)
        {
            int callaza_loc_i;
            if (!int.TryParse(callaza_a_s, out callaza_loc_i)) { throw new InvalidOperationException("not a row number: " + callaza_a_s); }
            return callaza_loc_i;
        }

        private BoLanguages callaza_m_Language(string callaza_a_sCode)
        {
            int callaza_loc_i;
            if (int.TryParse(callaza_a_sCode, out callaza_loc_i) && Enum.IsDefined(typeof(BoLanguages), callaza_loc_i)) { return (BoLanguages)callaza_loc_i; }
            string c = callaza_a_sCode.ToLowerInvariant();
            foreach (BoLanguages l in Enum.GetValues(typeof(BoLanguages)))
            {
                string n = l.ToString().ToLowerInvariant();
                if (n == c || n == "ln_" + c || n.Substring(3).StartsWith(c) || n.EndsWith("_" + c)) { return l; }
            }
            throw new InvalidOperationException("unknown language: " + callaza_a_sCode);
        }
        #endregion

        #region | Forms: find, activate, close, show |
        internal Form callaza_m_FindForm(string callaza_a_s)
        {
            Form callaza_loc_Form = callaza_i_Forms.FirstOrDefault(f => f.UniqueID == callaza_a_s) ?? callaza_i_Forms.LastOrDefault(f => f.TypeEx == callaza_a_s);
            if (callaza_loc_Form == null) { throw new InvalidOperationException("form not found: " + callaza_a_s); }
            return callaza_loc_Form;
        }

        /// <summary>The form a typed line acts on becomes the active form (et_FORM_ACTIVATE when it was not).</summary>
        private Form callaza_m_Touch(string callaza_a_s)
        {
            Form callaza_loc_Form = callaza_m_FindForm(callaza_a_s);
            if (callaza_i_ActiveForm != callaza_loc_Form)
            {
                callaza_i_ActiveForm = callaza_loc_Form;
                callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(callaza_loc_Form, BoEventTypes.et_FORM_ACTIVATE, false));
            }
            return callaza_loc_Form;
        }

        /// <summary>et_FORM_CLOSE before (may stop it) and after, the form is removed, then et_FORM_UNLOAD after.</summary>
        internal void callaza_m_CloseForm(Form callaza_a_Form)
        {
            if (callaza_a_Form.callaza_i_Closing || !callaza_i_Forms.Contains(callaza_a_Form)) { return; }
            callaza_a_Form.callaza_i_Closing = true;
            if (!callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(callaza_a_Form, BoEventTypes.et_FORM_CLOSE, true)))
            {
                callaza_a_Form.callaza_i_Closing = false;
                return;
            }
            callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(callaza_a_Form, BoEventTypes.et_FORM_CLOSE, false));
            callaza_i_Forms.Remove(callaza_a_Form);
            if (callaza_i_ActiveForm == callaza_a_Form) { callaza_i_ActiveForm = callaza_i_Forms.LastOrDefault(); }
            callaza_m_Print("form closed: " + callaza_a_Form.UniqueID);
            callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(callaza_a_Form, BoEventTypes.et_FORM_UNLOAD, false));
        }

        private void callaza_m_Show(Form f)
        {
            callaza_m_Print("show: " + f.UniqueID + " (" + f.TypeEx + ") " + f.Title + " [" + f.Mode + ", pane " + f.PaneLevel + "]");
            foreach (Item it in f.Items.callaza_i_List)
            {
                string callaza_loc_sType = it.Type.ToString().Substring(3);
                string callaza_loc_sFlags = (it.Enabled ? "" : " [disabled]") + (it.Visible ? "" : " [hidden]");
                string callaza_loc_sText;
                switch (it.Type)
                {
                    case BoFormItemTypes.it_STATIC: callaza_loc_sText = "\"" + ((StaticText)it.Specific).Caption + "\""; break;
                    case BoFormItemTypes.it_BUTTON: callaza_loc_sText = "\"" + ((Button)it.Specific).Caption + "\""; break;
                    case BoFormItemTypes.it_FOLDER: callaza_loc_sText = "\"" + ((Folder)it.Specific).Caption + "\"" + (((Folder)it.Specific).Selected ? " selected" : ""); break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        ValidValue callaza_loc_vv = ((ComboBox)it.Specific).Selected;
                        callaza_loc_sText = "= " + it.callaza_m_GetValue() + (callaza_loc_vv != null ? " (" + callaza_loc_vv.Description + ")" : ""); break;
                    case BoFormItemTypes.it_MATRIX:
                        var m = (Matrix)it.Specific;
                        callaza_m_Print("show:   " + it.UniqueID + " MATRIX " + m.RowCount + " rows" + callaza_loc_sFlags);
                        for (int r = 1; r <= m.RowCount; r++)
                        {
                            callaza_m_Print("show:     " + r + (m.IsRowSelected(r) ? "*" : "") + ": " + string.Join(" | ", m.Columns.callaza_i_List.Select(c => c.UniqueID + "=" + m.callaza_m_GetCell(c.UniqueID, r))));
                        }
                        continue;
                    case BoFormItemTypes.it_GRID:
                        var g = (Grid)it.Specific;
                        callaza_m_Print("show:   " + it.UniqueID + " GRID " + g.Rows.Count + " rows" + callaza_loc_sFlags);
                        for (int r = 0; r < g.Rows.Count; r++)
                        {
                            callaza_m_Print("show:     " + r + (g.Rows.SelectedRows.callaza_i_List.Contains(r) ? "*" : "") + ": " + string.Join(" | ", g.callaza_m_Columns().Select(c => c.UniqueID + "=" + callaza_Database.CALLAZA_m_ToString(g.DataTable.GetValue(c.UniqueID, r)))));
                        }
                        continue;
                    case BoFormItemTypes.it_EDIT: case BoFormItemTypes.it_EXTEDIT: case BoFormItemTypes.it_CHECK_BOX: case BoFormItemTypes.it_OPTION_BUTTON:
                        callaza_loc_sText = "= " + it.callaza_m_GetValue(); break;
                    default: callaza_loc_sText = ""; break;
                }
                callaza_m_Print("show:   " + it.UniqueID + " " + callaza_loc_sType + " " + callaza_loc_sText + callaza_loc_sFlags);
            }
        }
        #endregion

        #region | Menu |
        /// <summary>MenuEvent before (may stop it), the client's own action (1281 find mode, 1282 add mode, user-table windows,
        /// document forms 1540/3079), MenuEvent after.
        /// 1286 (Close) closes the active form after the after event, if it is still open.</summary>
        internal void callaza_m_MenuAction(string callaza_a_sUID)
        {
            callaza_m_Print("menu: " + callaza_a_sUID + " " + callaza_i_MenuIndex[callaza_a_sUID].String);
            if (!callaza_m_RaiseMenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = callaza_a_sUID, BeforeAction = true })) { return; }
            Form callaza_loc_Form = callaza_i_ActiveForm;
            if (callaza_loc_Form != null && callaza_a_sUID == "1281") { callaza_loc_Form.Mode = BoFormMode.fm_FIND_MODE; }
            if (callaza_loc_Form != null && callaza_a_sUID == "1282") { callaza_loc_Form.Mode = BoFormMode.fm_ADD_MODE; }
            if (callaza_i_UserTableMenus.ContainsKey(callaza_a_sUID)) { callaza_m_OpenUserTable(callaza_a_sUID); }
            callaza_m_OpenDocument(callaza_a_sUID);
            callaza_m_RaiseMenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = callaza_a_sUID, BeforeAction = false });
            if (callaza_loc_Form != null && callaza_a_sUID == "1286") { callaza_m_CloseForm(callaza_loc_Form); }
        }
        #endregion

        #region | Item actions |
        private static void callaza_m_CheckEnabled(Item callaza_a_Item)
        {
            if (!callaza_a_Item.Visible || !callaza_a_Item.Enabled) { throw new InvalidOperationException("item " + callaza_a_Item.UniqueID + " is " + (callaza_a_Item.Visible ? "disabled" : "hidden")); }
        }

        /// <summary>A value typed by the user changes the form from OK to UPDATE mode (items that affect the form mode).</summary>
        private static void callaza_m_Changed(Form callaza_a_Form, bool callaza_a_bAffects)
        {
            if (callaza_a_bAffects && callaza_a_Form.Mode == BoFormMode.fm_OK_MODE) { callaza_a_Form.Mode = BoFormMode.fm_UPDATE_MODE; }
        }

        /// <summary>Typing into an edit field (or cell): et_GOT_FOCUS, value, et_VALIDATE before/after (ItemChanged), et_LOST_FOCUS.</summary>
        private void callaza_m_Type(Form f, string callaza_a_sItem, string callaza_a_sCol, int callaza_a_iRow, Func<string> callaza_a_Get, Action<string> callaza_a_Set, string callaza_a_sValue, bool callaza_a_bAffects)
        {
            callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_GOT_FOCUS, false, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow));
            f.ActiveItem = callaza_a_sItem;
            bool callaza_loc_bChanged = callaza_a_Get() != callaza_a_sValue;
            callaza_a_Set(callaza_a_sValue);
            if (callaza_loc_bChanged) { callaza_m_Changed(f, callaza_a_bAffects); }
            SAPbouiCOM.ItemEvent e = callaza_m_NewItemEvent(f, BoEventTypes.et_VALIDATE, true, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow);
            e.ItemChanged = callaza_loc_bChanged;
            if (!callaza_m_RaiseItemEvent(e)) { return; }
            e = callaza_m_NewItemEvent(f, BoEventTypes.et_VALIDATE, false, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow);
            e.ItemChanged = callaza_loc_bChanged;
            callaza_m_RaiseItemEvent(e);
            callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_LOST_FOCUS, false, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow));
        }

        /// <summary>Choosing a value in a combo box (or combo cell): et_COMBO_SELECT before, value, after.</summary>
        internal void callaza_m_Combo(Form f, string callaza_a_sItem, string callaza_a_sCol, int callaza_a_iRow, ValidValues callaza_a_vv, Func<string> callaza_a_Get, Action<string> callaza_a_Set, string callaza_a_sValue, bool callaza_a_bAffects)
        {
            ValidValue callaza_loc_vv = callaza_a_vv.callaza_i_List.FirstOrDefault(x => x.Value == callaza_a_sValue) ?? callaza_a_vv.callaza_i_List.FirstOrDefault(x => x.Description == callaza_a_sValue);
            if (callaza_loc_vv == null) { throw new InvalidOperationException("value not in the list of " + callaza_a_sItem + (callaza_a_sCol != "" ? "." + callaza_a_sCol : "") + ": " + callaza_a_sValue); }
            if (!callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_COMBO_SELECT, true, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow))) { return; }
            bool callaza_loc_bChanged = callaza_a_Get() != callaza_loc_vv.Value;
            callaza_a_Set(callaza_loc_vv.Value);
            if (callaza_loc_bChanged) { callaza_m_Changed(f, callaza_a_bAffects); }
            SAPbouiCOM.ItemEvent e = callaza_m_NewItemEvent(f, BoEventTypes.et_COMBO_SELECT, false, callaza_a_sItem, callaza_a_sCol, callaza_a_iRow);
            e.ItemChanged = callaza_loc_bChanged;
            callaza_m_RaiseItemEvent(e);
        }

        private void callaza_m_Set(Form f, string callaza_a_sItem, string callaza_a_sValue)
        {
            Item it = f.Items.Item(callaza_a_sItem);
            callaza_m_CheckEnabled(it);
            switch (it.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    callaza_m_Type(f, it.UniqueID, "", -1, it.callaza_m_GetValue, it.callaza_m_SetValue, callaza_a_sValue, it.AffectsFormMode);
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    callaza_m_Select(f, callaza_a_sItem, callaza_a_sValue);
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    var c = (CheckBox)it.Specific;
                    if ((callaza_a_sValue == c.ValOn) != c.Checked) { callaza_m_Click(f, it, -1, "", false); }
                    break;
                default:
                    throw new InvalidOperationException("item " + it.UniqueID + " (" + it.Type + ") takes no typed value");
            }
        }

        private void callaza_m_Select(Form f, string callaza_a_sItem, string callaza_a_sValue)
        {
            Item it = f.Items.Item(callaza_a_sItem);
            callaza_m_CheckEnabled(it);
            if (it.Type != BoFormItemTypes.it_COMBO_BOX) { throw new InvalidOperationException("item " + it.UniqueID + " is no combo box"); }
            callaza_m_Combo(f, it.UniqueID, "", -1, ((ComboBox)it.Specific).ValidValues, it.callaza_m_GetValue, it.callaza_m_SetValue, callaza_a_sValue, it.AffectsFormMode);
        }

        private void callaza_m_SetCell(Form f, string callaza_a_sItem, string callaza_a_sCol, int callaza_a_iRow, string callaza_a_sValue)
        {
            Item it = f.Items.Item(callaza_a_sItem);
            callaza_m_CheckEnabled(it);
            if (it.Type == BoFormItemTypes.it_GRID)
            {
                DataTable dt = ((Grid)it.Specific).DataTable;
                if (dt == null) { throw new InvalidOperationException("grid " + it.UniqueID + " has no data table"); }
                callaza_m_Type(f, it.UniqueID, callaza_a_sCol, callaza_a_iRow, () => callaza_Database.CALLAZA_m_ToString(dt.GetValue(callaza_a_sCol, callaza_a_iRow)), x => dt.SetValue(callaza_a_sCol, callaza_a_iRow, x), callaza_a_sValue, it.AffectsFormMode);
                return;
            }
            if (it.Type != BoFormItemTypes.it_MATRIX) { throw new InvalidOperationException("item " + it.UniqueID + " is no matrix"); }
            var m = (Matrix)it.Specific;
            Column col = m.Columns.Item(callaza_a_sCol);
            m.callaza_m_CheckRow(callaza_a_iRow);
            if (!col.Editable || !col.Visible || !m.callaza_m_IsRowEditable(callaza_a_iRow)) { throw new InvalidOperationException("cell " + it.UniqueID + "." + col.UniqueID + " row " + callaza_a_iRow + " is not editable"); }
            Func<string> get = () => m.callaza_m_GetCell(col.UniqueID, callaza_a_iRow);
            Action<string> set = x => m.callaza_m_SetCell(col.UniqueID, callaza_a_iRow, x);
            switch (col.Type)
            {
                case BoFormItemTypes.it_COMBO_BOX: callaza_m_Combo(f, it.UniqueID, col.UniqueID, callaza_a_iRow, col.ValidValues, get, set, callaza_a_sValue, col.AffectsFormMode); break;
                case BoFormItemTypes.it_CHECK_BOX: if ((callaza_a_sValue == col.ValOn) != (get() == col.ValOn)) { callaza_m_Click(f, it, callaza_a_iRow, col.UniqueID, false); } break;
                default: callaza_m_Type(f, it.UniqueID, col.UniqueID, callaza_a_iRow, get, set, callaza_a_sValue, col.AffectsFormMode); break;
            }
            callaza_m_UserTableCellTyped(f, m, callaza_a_iRow);
        }

        /// <summary>A click (user or Item.Click/Cell.Click): et_CLICK before/after (matrix and grid rows get selected),
        /// then for buttons, folders, check boxes, option buttons and check-box cells et_ITEM_PRESSED before/after with
        /// the item's own action; link cells (and grid cells of a column with a linked object) raise et_MATRIX_LINK_PRESSED. Button "2", and "1" in OK mode, close the form.
        /// A double click raises et_DOUBLE_CLICK before/after only (its first click has selected the matrix or grid row).</summary>
        internal void callaza_m_Click(Form f, Item it, int callaza_a_iRow, string callaza_a_sCol, bool callaza_a_bDouble)
        {
            callaza_m_CheckEnabled(it);
            BoEventTypes callaza_loc_Type = callaza_a_bDouble ? BoEventTypes.et_DOUBLE_CLICK : BoEventTypes.et_CLICK;
            Matrix m = it.Specific as Matrix;
            Grid g = it.Specific as Grid;
            Action callaza_loc_SelectRow = () =>
            {
                if (m != null && callaza_a_iRow > 0 && m.SelectionMode != BoMatrixSelect.ms_None) { m.SelectRow(callaza_a_iRow, true, false); }
                if (g != null && callaza_a_iRow >= 0 && callaza_a_iRow < g.Rows.Count && g.SelectionMode != BoMatrixSelect.ms_None)
                {
                    g.Rows.SelectedRows.Clear();
                    g.Rows.SelectedRows.Add(callaza_a_iRow);
                }
            };
            if (callaza_a_bDouble) { callaza_loc_SelectRow(); }
            if (!callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, callaza_loc_Type, true, it.UniqueID, callaza_a_sCol, callaza_a_iRow))) { return; }
            if (!callaza_a_bDouble) { callaza_loc_SelectRow(); }
            Column col = m != null && callaza_a_sCol != "" ? m.Columns.Item(callaza_a_sCol) : null;
            callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, callaza_loc_Type, false, it.UniqueID, callaza_a_sCol, callaza_a_iRow));
            if (callaza_a_bDouble) { return; }

            Grid callaza_loc_Grid = it.Specific as Grid;
            bool callaza_loc_bGridLink = callaza_loc_Grid != null && callaza_a_sCol != "" && callaza_a_iRow >= 0
                && callaza_loc_Grid.Columns.Item(callaza_a_sCol) is EditTextColumn callaza_loc_Link && callaza_loc_Link.LinkedObjectType != "";
            if ((col != null && callaza_a_iRow > 0 && col.Type == BoFormItemTypes.it_LINKED_BUTTON) || callaza_loc_bGridLink)
            {
                if (callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_MATRIX_LINK_PRESSED, true, it.UniqueID, callaza_a_sCol, callaza_a_iRow)))
                {
                    callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_MATRIX_LINK_PRESSED, false, it.UniqueID, callaza_a_sCol, callaza_a_iRow));
                }
                return;
            }
            bool callaza_loc_bCheckCell = col != null && callaza_a_iRow > 0 && col.Type == BoFormItemTypes.it_CHECK_BOX;
            switch (it.Type)
            {
                case BoFormItemTypes.it_BUTTON: case BoFormItemTypes.it_FOLDER: case BoFormItemTypes.it_CHECK_BOX:
                case BoFormItemTypes.it_OPTION_BUTTON: case BoFormItemTypes.it_LINKED_BUTTON: break;
                default: if (!callaza_loc_bCheckCell) { return; } break;
            }
            if (callaza_loc_bCheckCell && (!col.Editable || !m.callaza_m_IsRowEditable(callaza_a_iRow))) { return; }
            BoFormMode callaza_loc_Mode = f.Mode;
            if (!callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_ITEM_PRESSED, true, it.UniqueID, callaza_a_sCol, callaza_a_iRow))) { return; }
            switch (it.Type)
            {
                case BoFormItemTypes.it_CHECK_BOX:
                    var c = (CheckBox)it.Specific;
                    c.Checked = !c.Checked;
                    callaza_m_Changed(f, it.AffectsFormMode);
                    break;
                case BoFormItemTypes.it_OPTION_BUTTON:
                    var o = (OptionBtn)it.Specific;
                    if (!o.Selected) { o.Selected = true; callaza_m_Changed(f, it.AffectsFormMode); }
                    break;
                case BoFormItemTypes.it_FOLDER: ((Folder)it.Specific).Select(); break;
                case BoFormItemTypes.it_BUTTON: if (it.UniqueID == "1" && f.Mode == BoFormMode.fm_UPDATE_MODE) { f.Mode = BoFormMode.fm_OK_MODE; } break; // SAP: "1" in update mode -> OK mode
                case BoFormItemTypes.it_MATRIX:
                    m.callaza_m_SetCell(col.UniqueID, callaza_a_iRow, m.callaza_m_GetCell(col.UniqueID, callaza_a_iRow) == col.ValOn ? col.ValOff : col.ValOn);
                    callaza_m_Changed(f, col.AffectsFormMode);
                    break;
            }
            callaza_m_RaiseItemEvent(callaza_m_NewItemEvent(f, BoEventTypes.et_ITEM_PRESSED, false, it.UniqueID, callaza_a_sCol, callaza_a_iRow));
            if (it.UniqueID == "1" && callaza_loc_Mode == BoFormMode.fm_UPDATE_MODE && f.TypeEx.StartsWith("UDT_")) { callaza_m_SaveUserTable(f); }
            if (it.UniqueID == "1" && callaza_loc_Mode == BoFormMode.fm_FIND_MODE) { callaza_m_FindDocument(f); }
            if (it.Type == BoFormItemTypes.it_BUTTON && (it.UniqueID == "2" || (it.UniqueID == "1" && callaza_loc_Mode == BoFormMode.fm_OK_MODE)))
            {
                callaza_m_CloseForm(f);
            }
        }

        /// <summary>RightClickEvent before (the add-on may add context menu entries under "1280"; new ones are printed as
        /// `context: UID text`), then the entry the user picks (`menu UID` at the end of the line, optional: the menu action), then RightClickEvent after.
        /// No item (typed `-`): a right click on the form's body, outside any item (ItemUID "").</summary>
        private void callaza_m_RightClick(Form f, Item it, int callaza_a_iRow, string callaza_a_sCol, string callaza_a_sMenuUID)
        {
            if (it != null) { callaza_m_CheckEnabled(it); }
            string callaza_loc_sItem = it == null ? "" : it.UniqueID;
            Menus callaza_loc_Popup = Menus.Item("1280").SubMenus;
            List<MenuItem> callaza_loc_Before = callaza_loc_Popup.callaza_i_List.ToList();
            var callaza_loc_Info = new ContextMenuInfo { FormUID = f.UniqueID, ItemUID = callaza_loc_sItem, ColUID = callaza_a_sCol, Row = callaza_a_iRow, BeforeAction = true };
            if (!callaza_m_RaiseRightClickEvent(callaza_loc_Info)) { return; }
            foreach (MenuItem callaza_loc_New in callaza_loc_Popup.callaza_i_List.Except(callaza_loc_Before)) { callaza_m_Print("context: " + callaza_loc_New.UID + " " + callaza_loc_New.String); }
            if (callaza_a_sMenuUID != "")
            {
                if (callaza_i_MenuIndex.ContainsKey(callaza_a_sMenuUID)) { callaza_m_MenuAction(callaza_a_sMenuUID); }
                else { callaza_m_Print("error: menu not found: " + callaza_a_sMenuUID); }
            }
            callaza_m_RaiseRightClickEvent(new ContextMenuInfo { FormUID = f.UniqueID, ItemUID = callaza_loc_sItem, ColUID = callaza_a_sCol, Row = callaza_a_iRow, BeforeAction = false, ActionSuccess = true });
        }

        /// <summary>A key pressed in an item: et_KEY_DOWN before/after, CharPressed = the character code
        /// (a number of two or more digits is taken as the code itself, e.g. 13 for Enter).</summary>
        private void callaza_m_Key(Form f, string callaza_a_sItem, string callaza_a_sChar)
        {
            Item it = f.Items.Item(callaza_a_sItem);
            callaza_m_CheckEnabled(it);
            int callaza_loc_iCode;
            if (callaza_a_sChar == "") { throw new InvalidOperationException("missing argument"); }
            if (!(callaza_a_sChar.Length > 1 && int.TryParse(callaza_a_sChar, NumberStyles.None, CultureInfo.InvariantCulture, out callaza_loc_iCode))) { callaza_loc_iCode = callaza_a_sChar[0]; }
            SAPbouiCOM.ItemEvent e = callaza_m_NewItemEvent(f, BoEventTypes.et_KEY_DOWN, true, it.UniqueID);
            e.CharPressed = callaza_loc_iCode;
            if (!callaza_m_RaiseItemEvent(e)) { return; }
            e = callaza_m_NewItemEvent(f, BoEventTypes.et_KEY_DOWN, false, it.UniqueID);
            e.CharPressed = callaza_loc_iCode;
            callaza_m_RaiseItemEvent(e);
        }
        #endregion
    }
}
