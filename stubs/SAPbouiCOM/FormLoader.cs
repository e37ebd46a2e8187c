// Stand-in for the SAP Business One client UI API (SAPbouiCOM): Application.LoadBatchActions, which
// reads SAP's batch-action form XML (forms, data sources, items, matrix columns, valid values,
// choose-from-lists, settings) and opens the forms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SAPbouiCOM
{
    public partial class Application
    {
        /// <summary>Runs the batch actions: "add" opens a form, "update" adds to an open one.</summary>
        public void LoadBatchActions(ref string XmlStr)
        {
            var callaza_loc_Doc = new XmlDocument();
            callaza_loc_Doc.LoadXml(XmlStr);
            foreach (XmlElement callaza_loc_Action in callaza_m_Path(callaza_loc_Doc.DocumentElement, "forms", "action"))
            {
                foreach (XmlElement callaza_loc_Fx in callaza_m_Kids(callaza_loc_Action, "form"))
                {
                    if (callaza_m_Attr(callaza_loc_Action, "type", "add").Equals("update", StringComparison.OrdinalIgnoreCase))
                    {
                        callaza_m_LoadForm(Forms.Item(callaza_m_Attr(callaza_loc_Fx, "uid", "")), callaza_loc_Fx);
                        continue;
                    }
                    string callaza_loc_sUID = callaza_m_Attr(callaza_loc_Fx, "uid", "");
                    if (callaza_loc_sUID == "") { callaza_loc_sUID = "F_" + (++callaza_i_FormCounter); }
                    if (callaza_i_Forms.Any(f => f.UniqueID == callaza_loc_sUID)) { throw new InvalidOperationException("Form - Already exists: " + callaza_loc_sUID); }
                    string callaza_loc_sType = callaza_m_Attr(callaza_loc_Fx, "FormType", callaza_m_Attr(callaza_loc_Fx, "appformnumber", ""));
                    int callaza_loc_iCount = 1 + callaza_i_Forms.Where(f => f.TypeEx == callaza_loc_sType).Select(f => f.TypeCount).DefaultIfEmpty(0).Max();
                    var callaza_loc_Form = new Form(this, callaza_loc_sUID, callaza_loc_sType, callaza_loc_iCount);
                    callaza_m_LoadForm(callaza_loc_Form, callaza_loc_Fx);
                    callaza_i_Forms.Add(callaza_loc_Form);
                    callaza_i_ActiveForm = callaza_loc_Form;
                    callaza_m_Print("form opened: " + callaza_loc_Form.UniqueID + " (" + callaza_loc_Form.TypeEx + ") " + callaza_loc_Form.Title);
                }
            }
        }

        private void callaza_m_LoadForm(Form callaza_a_Form, XmlElement callaza_a_Fx)
        {
            Form f = callaza_a_Form;
            XmlElement x = callaza_a_Fx;
            f.Title = callaza_m_Attr(x, "title", f.Title);
            f.Mode = (BoFormMode)callaza_m_Int(x, "mode", (int)f.Mode);
            f.PaneLevel = callaza_m_Int(x, "pane", f.PaneLevel);
            f.Visible = callaza_m_Int(x, "visible", f.Visible ? 1 : 0) != 0;
            f.Left = callaza_m_Int(x, "left", f.Left);
            f.Top = callaza_m_Int(x, "top", f.Top);
            f.Width = callaza_m_Int(x, "width", f.Width);
            f.Height = callaza_m_Int(x, "height", f.Height);
            f.ClientWidth = callaza_m_Int(x, "client_width", f.ClientWidth);
            f.ClientHeight = callaza_m_Int(x, "client_height", f.ClientHeight);

            #region | Data sources |
            foreach (XmlElement d in callaza_m_Path(x, "datasources", "userdatasources", "action", "datasource"))
            {
                f.DataSources.UserDataSources.Add(callaza_m_Attr(d, "uid", ""), (BoDataType)callaza_m_Int(d, "type", (int)BoDataType.dt_SHORT_TEXT), callaza_m_Int(d, "size", 10));
            }
            foreach (XmlElement d in callaza_m_Path(x, "datasources", "dbdatasources", "action", "datasource"))
            {
                f.DataSources.DBDataSources.Add(callaza_m_Attr(d, "tablename", ""));
            }
            foreach (XmlElement d in callaza_m_Path(x, "datasources", "DataTables", "DataTable"))
            {
                DataTable callaza_loc_dt = f.DataSources.DataTables.Add(callaza_m_Attr(d, "Uid", ""));
                foreach (XmlElement c in callaza_m_Path(d, "Columns", "Column"))
                {
                    callaza_loc_dt.Columns.Add(callaza_m_Attr(c, "Uid", ""), (BoFieldsType)callaza_m_Int(c, "Type", (int)BoFieldsType.ft_AlphaNumeric), callaza_m_Int(c, "MaxLength", 0));
                }
                XmlElement q = callaza_m_Kids(d, "Query").FirstOrDefault();
                if (q != null && q.InnerText.Trim() != "") { callaza_loc_dt.ExecuteQuery(q.InnerText); }
            }
            #endregion

            foreach (XmlElement c in callaza_m_Path(x, "ChooseFromListCollection", "action", "ChooseFromList"))
            {
                f.ChooseFromLists.callaza_i_List.Add(new ChooseFromList { UniqueID = callaza_m_Attr(c, "UniqueID", ""), ObjectType = callaza_m_Attr(c, "ObjectType", ""), MultiSelection = callaza_m_Int(c, "MultiSelection", 0) != 0 });
            }
            foreach (XmlElement s in callaza_m_Kids(x, "Settings"))
            {
                f.Settings.MatrixUID = callaza_m_Attr(s, "MatrixUID", f.Settings.MatrixUID);
                f.Settings.Enabled = callaza_m_Int(s, "Enabled", f.Settings.Enabled ? 1 : 0) != 0;
            }
            foreach (XmlElement a in callaza_m_Path(x, "Menus", "action"))
            {
                foreach (XmlElement m in callaza_m_Kids(a, "Menu")) { f.EnableMenu(callaza_m_Attr(m, "uid", ""), callaza_m_Attr(a, "type", "enable") != "disable"); }
            }
            // Every item action is read as an add, whatever its type attribute says. The client
            // also accepts "update" actions, which change items already on the form. Here, an
            // update naming an existing uid throws "Item - Already exists" from Items.Add.
            foreach (XmlElement i in callaza_m_Path(x, "items", "action", "item")) { callaza_m_LoadItem(f, i); }
        }

        private void callaza_m_LoadItem(Form callaza_a_Form, XmlElement x)
        {
            Item it = callaza_a_Form.Items.Add(callaza_m_Attr(x, "uid", ""), (BoFormItemTypes)callaza_m_Int(x, "type", (int)BoFormItemTypes.it_EDIT));
            it.Left = callaza_m_Int(x, "left", 0);
            it.Top = callaza_m_Int(x, "top", 0);
            it.Width = callaza_m_Int(x, "width", 0);
            it.Height = callaza_m_Int(x, "height", 0);
            it.Visible = callaza_m_Int(x, "visible", 1) != 0;
            it.Enabled = callaza_m_Int(x, "enabled", 1) != 0;
            it.FromPane = callaza_m_Int(x, "from_pane", callaza_m_Int(x, "FromPane", 0));
            it.ToPane = callaza_m_Int(x, "to_pane", callaza_m_Int(x, "ToPane", 0));
            it.Description = callaza_m_Attr(x, "description", "");
            it.LinkTo = callaza_m_Attr(x, "linkto", "");
            it.ForeColor = callaza_m_Int(x, "forecolor", -1);
            it.BackColor = callaza_m_Int(x, "backcolor", -1);
            it.FontSize = callaza_m_Int(x, "font_size", -1);
            it.TextStyle = callaza_m_Int(x, "text_style", 0);
            it.RightJustified = callaza_m_Int(x, "right_just", 0) != 0;
            it.DisplayDesc = callaza_m_Int(x, "disp_desc", 0) != 0;
            it.AffectsFormMode = callaza_m_Int(x, "AffectsFormMode", 1) != 0;

            XmlElement s = callaza_m_Kids(x, "specific").FirstOrDefault() ?? x;
            XmlElement b = callaza_m_Kids(s, "databind").FirstOrDefault() ?? callaza_m_Kids(x, "databind").FirstOrDefault();
            if (b != null) { it.callaza_i_DataBind.SetBound(callaza_m_Int(b, "databound", 0) != 0, callaza_m_Attr(b, "table", ""), callaza_m_Attr(b, "alias", "")); }
            string callaza_loc_sCaption = callaza_m_Attr(s, "caption", "");
            string callaza_loc_sGroup = callaza_m_Attr(s, "GroupWith", callaza_m_Attr(x, "GroupWith", ""));

            switch (it.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    var e = (EditText)it.Specific;
                    e.ChooseFromListUID = callaza_m_Attr(s, "ChooseFromListUID", "");
                    e.ChooseFromListAlias = callaza_m_Attr(s, "ChooseFromListAlias", "");
                    break;
                case BoFormItemTypes.it_STATIC: ((StaticText)it.Specific).Caption = callaza_loc_sCaption; break;
                case BoFormItemTypes.it_BUTTON:
                    ((Button)it.Specific).Caption = callaza_loc_sCaption;
                    ((Button)it.Specific).Image = callaza_m_Attr(s, "image", "");
                    break;
                case BoFormItemTypes.it_COMBO_BOX: callaza_m_LoadValidValues(((ComboBox)it.Specific).ValidValues, s); break;
                case BoFormItemTypes.it_CHECK_BOX:
                    var c = (CheckBox)it.Specific;
                    c.Caption = callaza_loc_sCaption;
                    c.ValOn = callaza_m_Attr(s, "val_on", c.ValOn);
                    c.ValOff = callaza_m_Attr(s, "val_off", c.ValOff);
                    break;
                case BoFormItemTypes.it_OPTION_BUTTON:
                    var o = (OptionBtn)it.Specific;
                    o.Caption = callaza_loc_sCaption;
                    o.ValOn = callaza_m_Attr(s, "val_on", o.ValOn);
                    o.ValOff = callaza_m_Attr(s, "val_off", o.ValOff);
                    it.callaza_i_GroupWith = callaza_loc_sGroup;
                    break;
                case BoFormItemTypes.it_FOLDER:
                    ((Folder)it.Specific).Caption = callaza_loc_sCaption;
                    ((Folder)it.Specific).Pane = callaza_m_Int(s, "pane", 0);
                    it.callaza_i_GroupWith = callaza_loc_sGroup;
                    break;
                case BoFormItemTypes.it_LINKED_BUTTON:
                    ((LinkedButton)it.Specific).LinkedObjectType = callaza_m_Attr(s, "LinkedObjectType", callaza_m_Attr(s, "LinkedObject", ""));
                    break;
                case BoFormItemTypes.it_PICTURE: ((PictureBox)it.Specific).Picture = callaza_m_Attr(s, "picture", ""); break;
                case BoFormItemTypes.it_MATRIX:
                    var m = (Matrix)it.Specific;
                    m.SelectionMode = (BoMatrixSelect)callaza_m_Int(s, "SelectionMode", (int)m.SelectionMode);
                    foreach (XmlElement cx in callaza_m_Path(s, "columns", "action", "column"))
                    {
                        Column col = m.Columns.Add(callaza_m_Attr(cx, "uid", ""), (BoFormItemTypes)callaza_m_Int(cx, "type", (int)BoFormItemTypes.it_EDIT));
                        col.TitleObject.Caption = callaza_m_Attr(cx, "title", "");
                        col.TitleObject.Sortable = callaza_m_Int(cx, "sortable", 0) != 0;
                        col.Description = callaza_m_Attr(cx, "description", "");
                        col.Visible = callaza_m_Int(cx, "visible", 1) != 0;
                        col.Editable = callaza_m_Int(cx, "editable", 1) != 0;
                        col.Width = callaza_m_Int(cx, "width", 0);
                        col.RightJustified = callaza_m_Int(cx, "right_just", 0) != 0;
                        col.DisplayDesc = callaza_m_Int(cx, "disp_desc", 0) != 0;
                        col.AffectsFormMode = callaza_m_Int(cx, "AffectsFormMode", 1) != 0;
                        col.ValOn = callaza_m_Attr(cx, "val_on", col.ValOn);
                        col.ValOff = callaza_m_Attr(cx, "val_off", col.ValOff);
                        col.ChooseFromListUID = callaza_m_Attr(cx, "ChooseFromListUID", "");
                        col.ChooseFromListAlias = callaza_m_Attr(cx, "ChooseFromListAlias", "");
                        XmlElement cb = callaza_m_Kids(cx, "databind").FirstOrDefault();
                        if (cb != null) { col.DataBind.SetBound(callaza_m_Int(cb, "databound", 0) != 0, callaza_m_Attr(cb, "table", ""), callaza_m_Attr(cb, "alias", "")); }
                        callaza_m_LoadValidValues(col.ValidValues, cx);
                    }
                    break;
            }
        }

        private static void callaza_m_LoadValidValues(ValidValues callaza_a_vv, XmlElement callaza_a_x)
        {
            foreach (XmlElement v in callaza_m_Path(callaza_a_x, "ValidValues", "action", "ValidValue"))
            {
                callaza_a_vv.Add(callaza_m_Attr(v, "value", ""), callaza_m_Attr(v, "description", ""));
            }
        }

        #region | XML helpers (names compared without case) |
        private static IEnumerable<XmlElement> callaza_m_Kids(XmlElement callaza_a_e, string callaza_a_sName)
        {
            return callaza_a_e.ChildNodes.OfType<XmlElement>().Where(k => k.LocalName.Equals(callaza_a_sName, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<XmlElement> callaza_m_Path(XmlElement callaza_a_e, params string[] callaza_a_Names)
        {
            IEnumerable<XmlElement> callaza_loc_List = new[] { callaza_a_e };
            foreach (string n in callaza_a_Names) { callaza_loc_List = callaza_loc_List.SelectMany(e => callaza_m_Kids(e, n)).ToList(); }
            return callaza_loc_List;
        }

        private static string callaza_m_Attr(XmlElement callaza_a_e, string callaza_a_sName, string callaza_a_sDefault)
        {
            XmlAttribute a = callaza_a_e.Attributes.OfType<XmlAttribute>().FirstOrDefault(k => k.LocalName.Equals(callaza_a_sName, StringComparison.OrdinalIgnoreCase));
            return a == null ? callaza_a_sDefault : a.Value;
        }

        private static int callaza_m_Int(XmlElement callaza_a_e, string callaza_a_sName, int callaza_a_iDefault)
        {
            int callaza_loc_i;
            return int.TryParse(callaza_m_Attr(callaza_a_e, callaza_a_sName, ""), out callaza_loc_i) ? callaza_loc_i : callaza_a_iDefault;
        }
        #endregion
    }
}
