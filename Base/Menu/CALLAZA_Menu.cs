using System.IO;
using SAPbouiCOM;

namespace CALLAZA.Base.Menu
{
    /// <summary>
    /// Menu segmentu v module menu klienta ("43520"): subor menu a jeho schema (adresar Menu, nazov menu
    /// + .xml/.xsd), vytvorenie a zrusenie poloziek (odvodena trieda) a udalosti menu segmentu.
    /// </summary>
    public class CALLAZA_Menu
    {
        /// <summary>UID modulov menu klienta</summary>
        public const string CALLAZA_c_sModuleMenuUID = "43520";

        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sMenuName;
        private int callaza_i_iFreeze = 0;

        public CALLAZA_Menu(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMenuName)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sMenuName = callaza_a_sMenuName;
        }

        public string CALLAZA_p_MenuName { get { return callaza_i_sMenuName; } }

        /// <summary>subor menu (tabulky level1..level6)</summary>
        public string CALLAZA_p_MenuFileName
        {
            get { return Path.Combine(callaza_i_clsAddOn.CALLAZA_p_MenuDirectoryPath, callaza_i_sMenuName + callaza_i_clsAddOn.CALLAZA_p_MenuExtension); }
        }

        /// <summary>schema suboru menu</summary>
        public string CALLAZA_p_MenuSchema
        {
            get { return Path.Combine(callaza_i_clsAddOn.CALLAZA_p_MenuDirectoryPath, callaza_i_sMenuName + callaza_i_clsAddOn.CALLAZA_p_MenuSchemaExtension); }
        }

        /// <summary>menu sa prave meni (vnorene volania sa scitavaju)</summary>
        public bool CALLAZA_p_MenuFrozen { get { return callaza_i_iFreeze > 0; } }

        /// <summary>zmrazenie menu pocas zmien: true zacina, false konci</summary>
        public void CALLAZA_m_FreezeMenu(bool callaza_a_bFreeze)
        {
            if (callaza_a_bFreeze) callaza_i_iFreeze++;
            else if (callaza_i_iFreeze > 0) callaza_i_iFreeze--;
        }

        /// <summary>modul menu klienta, pod ktory patri menu segmentu</summary>
        public MenuItem CALLAZA_m_GetModuleMenu()
        {
            return callaza_i_clsAddOn.CALLAZA_p_SboApplication.Menus.Item(CALLAZA_c_sModuleMenuUID);
        }

        #region | V I R T U A L |

        public virtual void CALLAZA_m_SetMenuInfoGroups() { }
        public virtual void CALLAZA_m_LoadCallazaMenu() { }
        public virtual void CALLAZA_m_UnLoadCallazaMenu() { }
        public virtual void CALLAZA_m_LoadCallazaExtendedMenu() { }
        public virtual void CALLAZA_m_UnLoadCallazaExtendedMenu() { }

        protected virtual void CALLAZA_m_MenuEvent_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
        }

        protected virtual void CALLAZA_m_MenuEvent_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
        }

        #endregion

        /// <summary>udalost menu segmentu (z CALLAZA_AddOn)</summary>
        internal void CALLAZA_m_OnMenuEvent(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (pVal.BeforeAction) CALLAZA_m_MenuEvent_BeforeActionTRUE(ref pVal, out BubbleEvent);
            else CALLAZA_m_MenuEvent_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
    }
}
