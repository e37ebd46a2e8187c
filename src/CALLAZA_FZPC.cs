/*
 * Shows a list form whose matrix CALLAZA_MPC is filled from select number 1 of the form's SQL
 * source file. On load the toolbar icons are turned off and the matrix is refreshed, and
 * CALLAZA_m_Refresh is public so it can be called again to reload. A matrix double-click stores
 * the first selected row's Col1 value in callaza_i_IDCeniny and opens CALLAZA_FDPC with this form
 * as parent. Buttons CALLAZA_BP and CALLAZA_BV open CALLAZA_FDPCP and CALLAZA_FDPCV in the same
 * way.
 */
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using System;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Trieda pre formular zoznamu cenin
    /// </summary>
    public class CALLAZA_FZPC : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Set before the detail form is created, which reads it back through CALLAZA_p_IDCeniny.
        /// </summary>
        private string callaza_i_IDCeniny = "";
        private string callaza_i_sSelectCeniny = "";

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="callaza_a_clsAddOn"></param>
        /// <param name="callaza_a_sFormName"></param>
        /// <param name="callaza_a_ParentObject"></param>
        public CALLAZA_FZPC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Assigned before the selects are loaded, because CALLAZA_p_Bussiness reads the
            // business object through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// nastavi selecty
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            // The select is read once here and then run unchanged on every refresh.
            callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        /// <summary>
        /// CALLAZA_AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// CALLAZA_p_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Obsahuje ID ceniny
        /// </summary>
        public string CALLAZA_p_IDCeniny
        {
            get { return callaza_i_IDCeniny; }
            set { callaza_i_IDCeniny = value; }
        }

        /// <summary>
        /// Load Form Event
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Double Click Event - Before Action = TRUE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            
            // Handled before the action, so the detail form is created before the base handler
            // runs; other items reach only the base handler.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MPC":
                    CALLAZA_m_HandleMatrixDoubleClickMPC(); 
                    break;
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Click Item - Before Action = FALSE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BP":
                    // Both buttons pass this form as parent to the new form.
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPCP", this);
                    break;
                case "CALLAZA_BV":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPCV", this);
                    break;
            }      
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Nastavi formular pri loade
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            CALLAZA_m_Refresh();
        }

        /// <summary>
        /// Result Sets:
        /// -Column1 ID Ceniny
        /// </summary>
        private void CALLAZA_m_HandleMatrixDoubleClickMPC()
        {
            CALLAZA_Matrix callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MPC"];
            System.Collections.ArrayList callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
            // With no selected row, the double-click does nothing.
            if (callaza_li_arlSelectedRows.Count == 0)
            {
                return;
            }
            // Only the first selected row is used, and the value must be stored before the detail
            // form is created.
            callaza_i_IDCeniny = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col1", (int)callaza_li_arlSelectedRows[0]);
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPC", this);
        }

        /// <summary>
        /// Refreshne matrix
        /// </summary>
        public void CALLAZA_m_Refresh()
        {
            try
            {
                CALLAZA_Matrix callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MPC"];
                // Freezing stops the form from redrawing while the matrix is cleared and refilled.
                CALLAZA_p_SboForm.Freeze(true);
                callaza_li_Matrix.CALLAZA_m_Clear();
                callaza_li_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectCeniny);
                // Sets automatic selection, which the double-click handler relies on to find a
                // selected row.
                callaza_li_Matrix.CALLAZA_m_SelectionModeAuto();
                callaza_li_Matrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception callaza_loc_Err)
            {
                throw callaza_loc_Err;
            }
        }
    }
}
