// Stand-in for the SAP Business One client UI API (SAPbouiCOM): forms, items and the item specifics
// (EditText, StaticText, Button, ComboBox, CheckBox, OptionBtn, Folder, LinkedButton, PictureBox).
// Item values live in the items, or in the user/DB data source an item is bound to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    #region | Interfaces of the UI API that the add-on names (IForm ...): the members it calls through them |
    public interface IForm
    {
        void Freeze(bool newVal);
        void Update();
        Items Items { get; }
        FormSettings Settings { get; }
        int PaneLevel { get; set; }
    }

    public interface IItem
    {
        bool Visible { get; set; }
        bool Enabled { get; set; }
        int ForeColor { get; set; }
    }

    public interface IChooseFromList
    {
        string UniqueID { get; }
        Conditions GetConditions();
        void SetConditions(Conditions Conditions);
    }

    public interface IMatrix
    {
        Columns Columns { get; }
        int RowCount { get; }
    }

    public interface IStaticText { string Caption { get; set; } }
    public interface IComboBox { ValidValues ValidValues { get; } }
    public interface IValidValues { int Count { get; } ValidValue Item(object Index); }
    public interface IValidValue { string Value { get; } string Description { get; } }
    #endregion

    #region | Forms |
    public class Forms : IEnumerable
    {
        private readonly Application callaza_i_App;
        internal Forms(Application callaza_a_App) { callaza_i_App = callaza_a_App; }

        public int Count => callaza_i_App.callaza_i_Forms.Count;

        public Form ActiveForm
        {
            get
            {
                if (callaza_i_App.callaza_i_ActiveForm == null) { throw new InvalidOperationException("Form - No active form"); }
                return callaza_i_App.callaza_i_ActiveForm;
            }
        }

        public Form Item(object Index)
        {
            Form callaza_loc_Form = Index is int ? callaza_i_App.callaza_i_Forms.ElementAtOrDefault((int)Index)
                : callaza_i_App.callaza_i_Forms.FirstOrDefault(f => f.UniqueID == Convert.ToString(Index));
            if (callaza_loc_Form == null) { throw new InvalidOperationException("Form - Invalid Form: " + Index); }
            return callaza_loc_Form;
        }

        /// <summary>The form of that type and type count (count 0: the newest of the type).</summary>
        public Form GetForm(string Type, int Count)
        {
            Form callaza_loc_Form = callaza_i_App.callaza_i_Forms.LastOrDefault(f => f.TypeEx == Type && (Count == 0 || f.TypeCount == Count));
            if (callaza_loc_Form == null) { throw new InvalidOperationException("Form - Not found: " + Type + " " + Count); }
            return callaza_loc_Form;
        }

        public Form GetFormByTypeAndCount(int Type, int Count) => GetForm(Type.ToString(), Count);

        public IEnumerator GetEnumerator() => callaza_i_App.callaza_i_Forms.ToList().GetEnumerator();
    }

    public class FormSettings
    {
        public string MatrixUID { get; set; } = "";
        public bool Enabled { get; set; }
        public bool EnableRowFormat { get; set; } = true;
    }

    public class Form : IForm
    {
        internal readonly Application callaza_i_App;
        internal readonly Dictionary<string, bool> callaza_i_MenuEnabled = new Dictionary<string, bool>();
        internal bool callaza_i_Closing;

        internal Form(Application callaza_a_App, string callaza_a_sUID, string callaza_a_sType, int callaza_a_iTypeCount)
        {
            callaza_i_App = callaza_a_App;
            UniqueID = callaza_a_sUID;
            TypeEx = callaza_a_sType;
            TypeCount = callaza_a_iTypeCount;
            Items = new Items(this);
        }

        public string UniqueID { get; }
        public string TypeEx { get; }
        public int Type { get { int callaza_loc_i; int.TryParse(TypeEx, out callaza_loc_i); return callaza_loc_i; } }
        public int TypeCount { get; }
        public string Title { get; set; } = "";
        public BoFormMode Mode { get; set; } = BoFormMode.fm_OK_MODE;
        public int PaneLevel { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selected => callaza_i_App.callaza_i_ActiveForm == this;
        public string ActiveItem { get; set; } = "";
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int ClientWidth { get; set; }
        public int ClientHeight { get; set; }
        public Items Items { get; }
        public DataSources DataSources { get; } = new DataSources();
        public FormSettings Settings { get; } = new FormSettings();
        public ChooseFromListCollection ChooseFromLists { get; } = new ChooseFromListCollection();

        /// <summary>
        /// Drawing is not modelled. Freeze, Update and Refresh do nothing here, while in the client
        /// they suspend and resume redrawing and refresh the form on screen.
        /// </summary>
        public void Freeze(bool newVal) { }
        public void Update() { }
        public void Refresh() { }
        public void Select() { callaza_i_App.callaza_i_ActiveForm = this; }
        public void Close() { callaza_i_App.callaza_m_CloseForm(this); }
        public void EnableMenu(string MenuUID, bool EnableFlag) { callaza_i_MenuEnabled[MenuUID] = EnableFlag; }

        /// <summary>The items of a group (GroupWith links in either direction), the item itself included.</summary>
        internal List<Item> callaza_m_Group(Item callaza_a_Item)
        {
            var callaza_loc_Group = new List<Item> { callaza_a_Item };
            for (int i = 0; i < callaza_loc_Group.Count; i++)
            {
                Item callaza_loc_It = callaza_loc_Group[i];
                foreach (Item callaza_loc_Other in Items.callaza_i_List)
                {
                    if (!callaza_loc_Group.Contains(callaza_loc_Other) && callaza_loc_Other.Type == callaza_a_Item.Type
                        && (callaza_loc_Other.callaza_i_GroupWith == callaza_loc_It.UniqueID || callaza_loc_It.callaza_i_GroupWith == callaza_loc_Other.UniqueID))
                    {
                        callaza_loc_Group.Add(callaza_loc_Other);
                    }
                }
            }
            return callaza_loc_Group;
        }
    }
    #endregion

    #region | Items |
    public class Items : IEnumerable
    {
        private readonly Form callaza_i_Form;
        internal readonly List<Item> callaza_i_List = new List<Item>();
        internal Items(Form callaza_a_Form) { callaza_i_Form = callaza_a_Form; }

        public int Count => callaza_i_List.Count;

        public Item Add(string UniqueID, BoFormItemTypes Type)
        {
            if (callaza_i_List.Any(i => i.UniqueID == UniqueID)) { throw new InvalidOperationException("Item - Already exists: " + UniqueID); }
            var callaza_loc_Item = new Item(callaza_i_Form, UniqueID, Type);
            callaza_i_List.Add(callaza_loc_Item);
            return callaza_loc_Item;
        }

        public Item Item(object Index)
        {
            Item callaza_loc_Item = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(i => i.UniqueID == Convert.ToString(Index));
            if (callaza_loc_Item == null) { throw new InvalidOperationException("Item - Invalid item: " + Index + " (form " + callaza_i_Form.UniqueID + ")"); }
            return callaza_loc_Item;
        }

        public IEnumerator GetEnumerator() => callaza_i_List.ToList().GetEnumerator();
    }

    public class Item : IItem
    {
        internal readonly Form callaza_i_Form;
        internal string callaza_i_Value = "";
        internal readonly DataBind callaza_i_DataBind = new DataBind();
        internal string callaza_i_GroupWith = "";

        internal Item(Form callaza_a_Form, string callaza_a_sUID, BoFormItemTypes callaza_a_Type)
        {
            callaza_i_Form = callaza_a_Form;
            UniqueID = callaza_a_sUID;
            Type = callaza_a_Type;
            switch (callaza_a_Type)
            {
                case BoFormItemTypes.it_EDIT: case BoFormItemTypes.it_EXTEDIT: Specific = new EditText(this, callaza_m_GetValue, callaza_m_SetValue); break;
                case BoFormItemTypes.it_STATIC: Specific = new StaticText(this); break;
                case BoFormItemTypes.it_BUTTON: Specific = new Button(this); break;
                case BoFormItemTypes.it_COMBO_BOX: Specific = new ComboBox(this, callaza_m_GetValue, callaza_m_SetValue, new ValidValues()); break;
                case BoFormItemTypes.it_CHECK_BOX: Specific = new CheckBox(this, callaza_m_GetValue, callaza_m_SetValue); break;
                case BoFormItemTypes.it_OPTION_BUTTON: Specific = new OptionBtn(this); break;
                case BoFormItemTypes.it_FOLDER: Specific = new Folder(this); break;
                case BoFormItemTypes.it_LINKED_BUTTON: Specific = new LinkedButton(this); break;
                case BoFormItemTypes.it_PICTURE: Specific = new PictureBox(this); break;
                case BoFormItemTypes.it_MATRIX: Specific = new Matrix(this); break;
                case BoFormItemTypes.it_GRID: Specific = new Grid(this); break;
            }
        }

        public string UniqueID { get; }
        public BoFormItemTypes Type { get; }
        public object Specific { get; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public string Description { get; set; } = "";
        public int ForeColor { get; set; } = -1;
        public int BackColor { get; set; } = -1;
        public int FontSize { get; set; } = -1;
        public int TextStyle { get; set; }
        public string LinkTo { get; set; } = "";
        public bool AffectsFormMode { get; set; } = true;
        public bool RightJustified { get; set; }
        public bool DisplayDesc { get; set; }

        /// <summary>Clicks the item as a user would: et_CLICK, and et_ITEM_PRESSED for buttons, folders, check and option boxes.</summary>
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular)
        {
            callaza_i_Form.callaza_i_App.callaza_m_Click(callaza_i_Form, this, -1, "", ClickType == BoCellClickType.ct_Double);
        }

        #region | Value (own, or of the bound user / DB data source) |
        internal string callaza_m_GetValue()
        {
            if (callaza_i_DataBind.DataBound && !string.IsNullOrEmpty(callaza_i_DataBind.Alias))
            {
                if (string.IsNullOrEmpty(callaza_i_DataBind.TableName))
                {
                    UserDataSource callaza_loc_uds = callaza_i_Form.DataSources.UserDataSources.callaza_i_List.FirstOrDefault(u => u.UID == callaza_i_DataBind.Alias);
                    if (callaza_loc_uds != null) { return callaza_loc_uds.ValueEx; }
                }
                else
                {
                    DBDataSource callaza_loc_ds = callaza_i_Form.DataSources.DBDataSources.callaza_m_Find(callaza_i_DataBind.TableName);
                    if (callaza_loc_ds != null) { return callaza_loc_ds.Offset < callaza_loc_ds.Size ? callaza_loc_ds.GetValue(callaza_i_DataBind.Alias, callaza_loc_ds.Offset) : ""; }
                }
            }
            return callaza_i_Value;
        }

        internal void callaza_m_SetValue(string callaza_a_sValue)
        {
            callaza_a_sValue = callaza_a_sValue ?? "";
            if (callaza_i_DataBind.DataBound && !string.IsNullOrEmpty(callaza_i_DataBind.Alias))
            {
                if (string.IsNullOrEmpty(callaza_i_DataBind.TableName))
                {
                    UserDataSource callaza_loc_uds = callaza_i_Form.DataSources.UserDataSources.callaza_i_List.FirstOrDefault(u => u.UID == callaza_i_DataBind.Alias);
                    if (callaza_loc_uds != null) { callaza_loc_uds.ValueEx = callaza_a_sValue; return; }
                }
                else
                {
                    DBDataSource callaza_loc_ds = callaza_i_Form.DataSources.DBDataSources.callaza_m_Find(callaza_i_DataBind.TableName);
                    if (callaza_loc_ds != null) { callaza_loc_ds.SetValue(callaza_i_DataBind.Alias, callaza_loc_ds.Offset, callaza_a_sValue); return; }
                }
            }
            callaza_i_Value = callaza_a_sValue;
        }
        #endregion
    }

    public class DataBind
    {
        public bool DataBound { get; private set; }
        public string TableName { get; private set; } = "";
        public string Alias { get; private set; } = "";

        public void SetBound(bool Bound, string TableName = "", string Alias = "")
        {
            DataBound = Bound;
            this.TableName = TableName ?? "";
            this.Alias = Alias ?? "";
        }
    }
    #endregion

    #region | Item specifics |
    public class EditText
    {
        private readonly Func<string> callaza_i_Get;
        private readonly Action<string> callaza_i_Set;

        internal EditText(Item callaza_a_Item, Func<string> callaza_a_Get, Action<string> callaza_a_Set)
        {
            Item = callaza_a_Item; callaza_i_Get = callaza_a_Get; callaza_i_Set = callaza_a_Set;
        }

        /// <summary>The item (for a matrix cell: the matrix item).</summary>
        public Item Item { get; }
        public string Value { get { return callaza_i_Get(); } set { callaza_i_Set(value ?? ""); } }
        /// <summary>Same text as Value (the stand-in formats nothing).</summary>
        public string String { get { return Value; } set { Value = value; } }
        public DataBind DataBind => Item.callaza_i_DataBind;
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public bool Active
        {
            get { return Item.callaza_i_Form.ActiveItem == Item.UniqueID; }
            set { if (value) { Item.callaza_i_Form.ActiveItem = Item.UniqueID; } }
        }
    }

    public class StaticText : IStaticText
    {
        internal StaticText(Item callaza_a_Item) { Item = callaza_a_Item; }
        public Item Item { get; }
        public string Caption { get; set; } = "";
    }

    public class Button
    {
        internal Button(Item callaza_a_Item) { Item = callaza_a_Item; }
        public Item Item { get; }
        public string Caption { get; set; } = "";
        public string Image { get; set; } = "";
    }

    public class ComboBox : IComboBox
    {
        private readonly Func<string> callaza_i_Get;
        private readonly Action<string> callaza_i_Set;

        internal ComboBox(Item callaza_a_Item, Func<string> callaza_a_Get, Action<string> callaza_a_Set, ValidValues callaza_a_ValidValues)
        {
            Item = callaza_a_Item; callaza_i_Get = callaza_a_Get; callaza_i_Set = callaza_a_Set; ValidValues = callaza_a_ValidValues;
        }

        public Item Item { get; }
        public ValidValues ValidValues { get; }
        public DataBind DataBind => Item.callaza_i_DataBind;
        /// <summary>
        /// ExpandType is only stored. Value and Selected read the same whatever it holds, while in
        /// the client it decides whether the box shows the value, the description or both.
        /// </summary>
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;
        public string Value => callaza_i_Get();
        public ValidValue Selected => ValidValues.callaza_i_List.FirstOrDefault(v => v.Value == callaza_i_Get());

        public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index)
        {
            ValidValue callaza_loc_vv;
            switch (SearchKey)
            {
                case BoSearchKey.psk_ByValue: callaza_loc_vv = ValidValues.callaza_i_List.FirstOrDefault(v => v.Value == Convert.ToString(Index)); break;
                case BoSearchKey.psk_ByDescription: callaza_loc_vv = ValidValues.callaza_i_List.FirstOrDefault(v => v.Description == Convert.ToString(Index)); break;
                default: callaza_loc_vv = ValidValues.callaza_i_List.ElementAtOrDefault(Convert.ToInt32(Index)); break;
            }
            if (callaza_loc_vv == null) { throw new InvalidOperationException("ComboBox - Value not found: " + Index); }
            // as in the client, a combo box item selected by code raises et_COMBO_SELECT before and after (the form mode
            // stays); a combo cell of a matrix set by code raises none (the add-on's framework fills matrices cell by cell)
            if (Item.Type != BoFormItemTypes.it_COMBO_BOX) { callaza_i_Set(callaza_loc_vv.Value); return; }
            Item.callaza_i_Form.callaza_i_App.callaza_m_Combo(Item.callaza_i_Form, Item.UniqueID, "", -1, ValidValues, callaza_i_Get, callaza_i_Set, callaza_loc_vv.Value, false);
        }

        internal void callaza_m_SetValue(string callaza_a_sValue) { callaza_i_Set(callaza_a_sValue); }
    }

    public class CheckBox
    {
        private readonly Func<string> callaza_i_Get;
        private readonly Action<string> callaza_i_Set;

        internal CheckBox(Item callaza_a_Item, Func<string> callaza_a_Get, Action<string> callaza_a_Set)
        {
            Item = callaza_a_Item; callaza_i_Get = callaza_a_Get; callaza_i_Set = callaza_a_Set;
        }

        public Item Item { get; }
        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public DataBind DataBind => Item.callaza_i_DataBind;
        public bool Checked { get { return callaza_i_Get() == ValOn; } set { callaza_i_Set(value ? ValOn : ValOff); } }
    }

    public class OptionBtn
    {
        internal OptionBtn(Item callaza_a_Item) { Item = callaza_a_Item; }

        public Item Item { get; }
        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "1";
        public string ValOff { get; set; } = "";
        public DataBind DataBind => Item.callaza_i_DataBind;
        public void GroupWith(string ItemUID) { Item.callaza_i_GroupWith = ItemUID; }

        public bool Selected
        {
            get { return Item.callaza_m_GetValue() == ValOn; }
            set
            {
                if (!value) { Item.callaza_m_SetValue(ValOff); return; }
                foreach (Item callaza_loc_Other in Item.callaza_i_Form.callaza_m_Group(Item))
                {
                    if (callaza_loc_Other != Item) { callaza_loc_Other.callaza_m_SetValue(((OptionBtn)callaza_loc_Other.Specific).ValOff); }
                }
                Item.callaza_m_SetValue(ValOn);
            }
        }
    }

    public class Folder
    {
        internal Folder(Item callaza_a_Item) { Item = callaza_a_Item; }

        public Item Item { get; }
        public string Caption { get; set; } = "";
        public int Pane { get; set; }
        public bool Selected { get; internal set; }
        public void GroupWith(string ItemUID) { Item.callaza_i_GroupWith = ItemUID; }

        /// <summary>Selects the folder in its group (raises no event; Item.Click does).</summary>
        public void Select()
        {
            foreach (Item callaza_loc_Other in Item.callaza_i_Form.callaza_m_Group(Item)) { ((Folder)callaza_loc_Other.Specific).Selected = callaza_loc_Other == Item; }
        }
    }

    /// <summary>
    /// Only a few of the UI API's linked-object kinds are defined here. The real BoLinkedObject has
    /// many more members, and a number cast from one of those comes out here as a value with no
    /// name.
    /// </summary>
    public enum BoLinkedObject { lf_None = -1, lf_GLAccounts = 1, lf_BusinessPartner = 2, lf_Items = 4, lf_JournalPosting = 30, lf_UserDefinedObject = 0 }

    public class LinkedButton
    {
        internal LinkedButton(Item callaza_a_Item) { Item = callaza_a_Item; }
        public Item Item { get; }
        public BoLinkedObject LinkedObject { get; set; } = BoLinkedObject.lf_None;
        public string LinkedObjectType { get; set; } = "";
    }

    public class PictureBox
    {
        internal PictureBox(Item callaza_a_Item) { Item = callaza_a_Item; }
        public Item Item { get; }
        public string Picture { get; set; } = "";
    }

    public class ValidValues : IValidValues, IEnumerable
    {
        internal readonly List<ValidValue> callaza_i_List = new List<ValidValue>();

        public int Count => callaza_i_List.Count;

        public ValidValue Add(string Value, string Description)
        {
            if (callaza_i_List.Any(v => v.Value == Value)) { throw new InvalidOperationException("ValidValues - Value already exists: " + Value); }
            var callaza_loc_vv = new ValidValue(Value, Description);
            callaza_i_List.Add(callaza_loc_vv);
            return callaza_loc_vv;
        }

        public ValidValue Item(object Index)
        {
            ValidValue callaza_loc_vv = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(v => v.Value == Convert.ToString(Index));
            if (callaza_loc_vv == null) { throw new InvalidOperationException("ValidValues - Not found: " + Index); }
            return callaza_loc_vv;
        }

        public void Remove(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index)
        {
            ValidValue callaza_loc_vv = SearchKey == BoSearchKey.psk_ByValue ? callaza_i_List.FirstOrDefault(v => v.Value == Convert.ToString(Index))
                : SearchKey == BoSearchKey.psk_ByDescription ? callaza_i_List.FirstOrDefault(v => v.Description == Convert.ToString(Index))
                : callaza_i_List.ElementAtOrDefault(Convert.ToInt32(Index));
            if (callaza_loc_vv == null) { throw new InvalidOperationException("ValidValues - Not found: " + Index); }
            callaza_i_List.Remove(callaza_loc_vv);
        }

        public IEnumerator GetEnumerator() => callaza_i_List.ToList().GetEnumerator();
    }

    public class ValidValue : IValidValue
    {
        internal ValidValue(string callaza_a_sValue, string callaza_a_sDescription) { Value = callaza_a_sValue ?? ""; Description = callaza_a_sDescription ?? ""; }
        public string Value { get; }
        public string Description { get; }
    }
    #endregion

    #region | Choose from list |
    public class ChooseFromListCollection : IEnumerable
    {
        internal readonly List<ChooseFromList> callaza_i_List = new List<ChooseFromList>();

        public int Count => callaza_i_List.Count;

        public ChooseFromList Add(ChooseFromListCreationParams creationPackage)
        {
            if (callaza_i_List.Any(c => c.UniqueID == creationPackage.UniqueID)) { throw new InvalidOperationException("ChooseFromList - Already exists: " + creationPackage.UniqueID); }
            var callaza_loc_cfl = new ChooseFromList { UniqueID = creationPackage.UniqueID, ObjectType = creationPackage.ObjectType, MultiSelection = creationPackage.MultiSelection };
            callaza_i_List.Add(callaza_loc_cfl);
            return callaza_loc_cfl;
        }

        public ChooseFromList Item(object Index)
        {
            ChooseFromList callaza_loc_cfl = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(c => c.UniqueID == Convert.ToString(Index));
            if (callaza_loc_cfl == null) { throw new InvalidOperationException("ChooseFromList - Not found: " + Index); }
            return callaza_loc_cfl;
        }

        public IEnumerator GetEnumerator() => callaza_i_List.GetEnumerator();
    }

    public class ChooseFromListCreationParams
    {
        public string UniqueID { get; set; } = "";
        public string ObjectType { get; set; } = "";
        public bool MultiSelection { get; set; }
    }

    public class ChooseFromList : IChooseFromList
    {
        private Conditions callaza_i_Conditions = new Conditions();

        public string UniqueID { get; internal set; } = "";
        public string ObjectType { get; internal set; } = "";
        public bool MultiSelection { get; set; }

        public Conditions GetConditions() => callaza_i_Conditions.callaza_m_Copy();
        public void SetConditions(Conditions Conditions) { callaza_i_Conditions = Conditions == null ? new Conditions() : Conditions.callaza_m_Copy(); }
    }
    #endregion
}
