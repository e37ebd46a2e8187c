/*
 * Lists records in matrix CALLAZA_MPC using the first select from the form's SQL source file. The
 * select is read once in the constructor and rerun on load and each time CALLAZA_m_Refresh is
 * called. A double click on the matrix stores the first selected row's Col1 and opens CALLAZA_FDPC
 * with this form as caller. Buttons CALLAZA_BP and CALLAZA_BV open CALLAZA_FDPCP and CALLAZA_FDPCV
 * the same way.
 */
using SAPbouiCOM;
using CALLAZA.Base.Form;
using System;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZPC : CALLAZA_Form
    {
        #region properties   

        /// <summary>
        /// Declared with new, so code typed as this class gets callaza_i_clsAddOn. It is null until
        /// the constructor assigns it.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        public string CALLAZA_p_IDCeniny
        {
            set { callaza_i_IDCeniny = value; }
            get { return callaza_i_IDCeniny; }
        }

        /// <summary>
        /// callaza_i_clsAddOn must be assigned before the select is loaded, because
        /// CALLAZA_p_Bussiness reaches the business object through it.
        /// </summary>
        public CALLAZA_FZPC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_IDCeniny = "";
            callaza_i_sSelectCeniny = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingFormSelects();
        }
        private void CALLAZA_m_SettingFormSelects()
        {
            callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        #endregion properties

        #region event handlery
        protected override void CALLAZA_m_FormLoadEvent()
        {            
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Any double click on CALLAZA_MPC goes to the handler. The handler returns without opening
        /// a form when no row is selected.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MPC")
            {
                CALLAZA_m_HandleMatrixDoubleClickMPC();
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BP":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPCP", this);
                    break;
                case "CALLAZA_BV":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPCV", this);
                    break;
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion event handlery

        #region favorit

        private void CALLAZA_m_LoadForm()
        {
            // toolbar
            CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

            CALLAZA_m_Refresh();
        }

        /// <summary>
        /// Opens the detail form for the first selected row. The ID is stored first because the
        /// detail form reads it from this form as its caller. With no selection, nothing opens.
        /// </summary>
        private void CALLAZA_m_HandleMatrixDoubleClickMPC()
        {
            CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MPC");
            System.Collections.ArrayList callaza_l_alSelectedRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();
            if (callaza_l_alSelectedRows.Count == 0)
            {
                return;
            }
            callaza_i_IDCeniny = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col1", (int)callaza_l_alSelectedRows[0]);
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPC", this);
        }
        #endregion favorit

        #region public metody
        /// <summary>
        /// Reruns the stored select into a cleared matrix while the form is frozen. Errors are
        /// rethrown to the caller.
        /// </summary>
        public void CALLAZA_m_Refresh()
        {
            try
            {
                CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MPC");

                CALLAZA_p_SboForm.Freeze(true);
                callaza_l_clsMatrix.CALLAZA_m_Clear();
                callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectCeniny);
                callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_l_clsMatrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion
    }

    
}
