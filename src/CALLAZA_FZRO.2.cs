/*
 * Shows a matrix of rows loaded from a SQL select and hands the chosen row's Col1 value back to a
 * parent form of type CALLAZA_FDPDMZ. The constructor resolves that parent and loads the select
 * only when the parent has exactly that runtime type. Loading the form, or pressing button 5,
 * rebuilds the matrix and then preselects any row matching a value the parent has left waiting.
 * Pressing OK in OK mode writes the selected row's Col1 into the parent's CALLAZA_EKRO item, but
 * only while the parent's pressed flag is set. Button 6 opens the menu entry whose caption
 * contains CALLAZA_MRO.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.MAJETOK;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZRO : CALLAZA_Form
    {
        public CALLAZA_FZRO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
        : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The select starts empty, so a refresh still has a string to pass to the matrix when
            // the parent is not a CALLAZA_FDPDMZ.
            callaza_i_sSelectRucneOdpisy = "";
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The parent is resolved before the select is loaded, and both must finish before the
            // form load event refreshes the matrix.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        private void CALLAZA_m_SettingParentForms()
        {
            // GetType().FullName gives the exact runtime type, so a subclass of CALLAZA_FDPDMZ
            // does not pass this check.
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMZ")
            {
                callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)CALLAZA_p_ParentObject;
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMZ")
            {
                // Takes select number 1 from the form's SQL source file through the business
                // layer.
                callaza_i_sSelectRucneOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            }
        }

        #region CALLAZA_PROPERTIES
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Read through the add-on on every access instead of being cached on the form.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
        {
            get { return callaza_i_clsFDPDMZ; }
        }
        #endregion CALLAZA_PROPERTIES

        #region EVENTS
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own loading runs before the base load event.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                //OK BUTTON...
                case "1":
                    // Outside OK mode the press goes straight to the base handler and nothing is
                    // written back to the parent.
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_HandleButton1();
                    }
                    break;
                //UPDATE BUTTON...
                case "5":
                    CALLAZA_m_RefreshMatrix();
                    break;
                //DEFINOVÁNÍ UŽIVATELSKÝCH TABULEK BUTTON...
                case "6":
                    // When no submenu caption matches, an empty UID is passed to ActivateMenuItem.
                    string sMenuUID = CALLAZA_m_GetUserDefinedTablesMenuUID("CALLAZA_MRO");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(sMenuUID);
                    break;
            }
            // Every case above runs before the base handler, which is what sets BubbleEvent.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion EVENTS

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //DISABLE TOOL BAR ICONS'...
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMZ")
                {
                    CALLAZA_m_RefreshMatrix();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #region UPDATE DATAS
        public void CALLAZA_m_RefreshMatrix()
        {
            CALLAZA_Matrix matrix_MRO = CALLAZA_p_Matrixes.Item("CALLAZA_MRO");
            // Freezing stops redraws while the matrix is cleared and refilled, and the form is
            // unfrozen before rows are selected.
            CALLAZA_p_SboForm.Freeze(true);
            //CLEAR MATRIX...
            matrix_MRO.CALLAZA_m_Clear();
            //SET MATRIX...
            matrix_MRO.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectRucneOdpisy);
            matrix_MRO.CALLAZA_m_SelectionModeAuto();
            matrix_MRO.CALLAZA_m_Update();
            //SELECT ROW+MARK==CALLAZA_p_ValueRucneOdpisy
            CALLAZA_p_SboForm.Freeze(false);
            // The parent's value is used once and then cleared, so a later refresh from button 5
            // does not select the row again. For example, a value of "7" selects each row whose
            // Col1 is "7", and the parent's value then becomes "".
            if (CALLAZA_p_ParentFormFDPDMZ != null && CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueRucneOdpisy != "")
            {
                matrix_MRO.CALLAZA_m_SelectRowsEqualValue("Col1", CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueRucneOdpisy);
                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueRucneOdpisy = "";
            }
        }
        #endregion UPDATE DATAS

        #region BUTTON_HANDLERS
        private void CALLAZA_m_HandleButton1()
        {
            if (CALLAZA_p_ParentFormFDPDMZ != null && CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedRucneOdpisy)
            {
                // The flag is cleared before the selection is read, so a second OK press writes
                // nothing until the parent sets the flag again.
                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedRucneOdpisy = false;
                CALLAZA_Matrix matrix_MRO = CALLAZA_p_Matrixes.Item("CALLAZA_MRO");
                ArrayList arrlistSelectedRows = matrix_MRO.CALLAZA_m_GetSelectedRows();
                if (arrlistSelectedRows.Count > 0)
                {
                    // Only the first entry in the list of selected rows is used.
                    int iSelectedRow = (int) arrlistSelectedRows[0];
                    //GET UID SELECTED ROW && SET TO EDIT TEXT...
                    string sUID = matrix_MRO.CALLAZA_m_GetCellValue("Col1", iSelectedRow);
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKRO", sUID, true);
                }
                else
                {
                    // If rows exist but none is selected, the parent item is left as it was; only
                    // an empty matrix clears it.
                    if (matrix_MRO.CALLAZA_m_RowsCount() == 0)
                    {
                        CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items.Item("CALLAZA_EKRO").CALLAZA_p_Value = "";
                    }
                }
            }
        }
        #endregion BUTTON_HANDLERS

        #region TOOLS
        /// <summary>
        /// Scans the submenus of menu "51200" in order and returns the UID of the first one whose
        /// caption contains the given text. The match is case-sensitive, and the result is an empty
        /// string when nothing matches.
        /// </summary>
        private string CALLAZA_m_GetUserDefinedTablesMenuUID(string callaza_a_sTableName)
        {
            string callaza_loc_sMenuUID = string.Empty;
            string callaza_loc_sMenuName = string.Empty;
            Menus clsSubMenus = null;
            //HLAVNI SLOZKA MENU APLIKACE (Moduly/Tabulky/Uzivatelsky tabulky...)
            MenuItem clsMainMenu = null;
            
            try
            {
                clsMainMenu = callaza_i_clsAddOn.CALLAZA_p_SboApplication.Menus.Item("51200");
                //VSECHNY POLOZKY V MENU APLIKACE
                clsSubMenus = clsMainMenu.SubMenus;

                //PROHLEDAVA VSECHNY POLOZKY V MENU APLIKACE (Moduly/Tabulky/Uzivatelsky tabulky...)
                foreach (MenuItem clsSubMenu in clsSubMenus)
                {
                    callaza_loc_sMenuName = clsSubMenu.String;
                    if (callaza_loc_sMenuName.IndexOf(callaza_a_sTableName) != -1)
                    {
                        callaza_loc_sMenuUID = clsSubMenu.UID;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The COM wrappers are released in finally, so this happens on both return and
                // exception.
                if (clsSubMenus != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(clsSubMenus);
                    clsSubMenus = null;
                }
                if (clsMainMenu != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(clsMainMenu);
                    clsMainMenu = null;
                }
            }
            return callaza_loc_sMenuUID;
        }
        #endregion TOOLS
    }
}
