// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the menu tree (standard menus of the
// client that the add-on refers to, plus what the add-on adds). Menu UIDs are unique in the whole tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    /// <summary>
    /// Keeps each menu level's items in an ordered list, and every item of the tree in one UID
    /// index held by the Application, which adding, Item by string, Exists and Remove all consult.
    /// Adding refuses an empty or already indexed UID, appends when Position is negative or past
    /// the end, and marks items added through Add or AddEx as the add-on's. Removing drops the item
    /// from its parent's list and unindexes it with all its submenus.
    /// </summary>
    public class Menus : IEnumerable
    {
        private readonly Application callaza_i_App;
        private readonly MenuItem callaza_i_Owner;
        internal readonly List<MenuItem> callaza_i_List = new List<MenuItem>();

        internal Menus(Application callaza_a_App, MenuItem callaza_a_Owner) { callaza_i_App = callaza_a_App; callaza_i_Owner = callaza_a_Owner; }

        public int Count => callaza_i_List.Count;

        public MenuItem Add(string UniqueID, string String, BoMenuType Type, int Position)
        {
            return AddEx(new MenuCreationParams { UniqueID = UniqueID, String = String, Type = Type, Position = Position });
        }

        public MenuItem AddEx(MenuCreationParams oParams)
        {
            MenuItem callaza_loc_Item = callaza_m_Add(oParams);
            callaza_loc_Item.callaza_i_bAddOn = true;
            return callaza_loc_Item;
        }

        internal MenuItem callaza_m_Add(MenuCreationParams callaza_a_Params)
        {
            if (string.IsNullOrEmpty(callaza_a_Params.UniqueID)) { throw new InvalidOperationException("Menu - Invalid unique ID"); }
            if (callaza_i_App.callaza_i_MenuIndex.ContainsKey(callaza_a_Params.UniqueID)) { throw new InvalidOperationException("Menu - Already exists: " + callaza_a_Params.UniqueID); }
            var callaza_loc_Item = new MenuItem(callaza_i_App, this, callaza_a_Params);
            int callaza_loc_iAt = callaza_a_Params.Position < 0 || callaza_a_Params.Position > callaza_i_List.Count ? callaza_i_List.Count : callaza_a_Params.Position;
            callaza_i_List.Insert(callaza_loc_iAt, callaza_loc_Item);
            callaza_i_App.callaza_i_MenuIndex[callaza_loc_Item.UID] = callaza_loc_Item;
            return callaza_loc_Item;
        }

        /// <summary>By position in this list (int) or by UID anywhere in the menu tree (string).</summary>
        public MenuItem Item(object Index)
        {
            MenuItem callaza_loc_Item = null;
            if (Index is int) { callaza_loc_Item = callaza_i_List.ElementAtOrDefault((int)Index); }
            else { callaza_i_App.callaza_i_MenuIndex.TryGetValue(Convert.ToString(Index), out callaza_loc_Item); }
            if (callaza_loc_Item == null) { throw new InvalidOperationException("Menu - Not found: " + Index); }
            return callaza_loc_Item;
        }

        public bool Exists(string UniqueID) => callaza_i_App.callaza_i_MenuIndex.ContainsKey(UniqueID);

        public void Remove(MenuItem oMenuItem)
        {
            if (oMenuItem == null || !callaza_i_App.callaza_i_MenuIndex.ContainsKey(oMenuItem.UID)) { throw new InvalidOperationException("Menu - Not found"); }
            oMenuItem.callaza_i_Parent.callaza_i_List.Remove(oMenuItem);
            callaza_m_Unindex(oMenuItem);
        }

        public void RemoveEx(string UniqueID) { Remove(Item(UniqueID)); }

        private void callaza_m_Unindex(MenuItem callaza_a_Item)
        {
            callaza_i_App.callaza_i_MenuIndex.Remove(callaza_a_Item.UID);
            foreach (MenuItem callaza_loc_Sub in callaza_a_Item.callaza_i_SubMenus.callaza_i_List) { callaza_m_Unindex(callaza_loc_Sub); }
        }

        public IEnumerator GetEnumerator() => callaza_i_List.ToList().GetEnumerator();
    }

    public class MenuItem
    {
        internal readonly Menus callaza_i_Parent;
        internal readonly Menus callaza_i_SubMenus;
        /// <summary>Added by an add-on (Menus.Add/AddEx), not one of the client's own entries.</summary>
        internal bool callaza_i_bAddOn;

        internal MenuItem(Application callaza_a_App, Menus callaza_a_Parent, MenuCreationParams callaza_a_Params)
        {
            callaza_i_Parent = callaza_a_Parent;
            callaza_i_SubMenus = new Menus(callaza_a_App, this);
            UID = callaza_a_Params.UniqueID;
            String = callaza_a_Params.String ?? "";
            Type = callaza_a_Params.Type;
            Image = callaza_a_Params.Image ?? "";
            Enabled = callaza_a_Params.Enabled;
            Checked = callaza_a_Params.Checked;
        }

        public string UID { get; }
        public string String { get; set; }
        public BoMenuType Type { get; }
        public Menus SubMenus => callaza_i_SubMenus;
        public bool Enabled { get; set; }
        public bool Checked { get; set; }
        public string Image { get; set; }
    }

    public class MenuCreationParams
    {
        public BoMenuType Type { get; set; } = BoMenuType.mt_STRING;
        public string UniqueID { get; set; } = "";
        public string String { get; set; } = "";
        public int Position { get; set; } = -1;
        public string Image { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
    }
}
