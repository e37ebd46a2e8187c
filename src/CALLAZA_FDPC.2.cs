/*
 * Shows, in matrix CALLAZA_MPSC, the CALLAZA_MEM rows that belong to the parent CALLAZA_FZPC's
 * CALLAZA_p_IDCeniny, and lets selected rows be deleted. The constructor keeps the parent and
 * reads select 1 only for that parent type. The load turns off the toolbar and fills the matrix.
 * Pressing "5" deletes each selected row by the code in its Col1, then reloads this matrix and the
 * parent's view.
 */
using CALLAZA.Base;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class
        CALLAZA_FDPC : Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// List of valuables records from table CALLAZA_MEM for one parent CALLAZA_FZPC record;
        /// selected rows can be deleted with item "5".
        /// </summary>
        public
            CALLAZA_FDPC(CALLAZA_AddOn callaza_a_clsAddOn
            , String callaza_a_sFormName
            , Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn
                  , callaza_a_sFormName
                  , callaza_a_ParentObject)
        {
            // Table name used when deleting records.
            callaza_i_sUserTableName = "CALLAZA_MEM";
            callaza_i_sSelectCeniny = String.Empty;

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();

            CALLAZA_m_SettingFormSelects();
        } //CALLAZA_FDPC

        private void
            CALLAZA_m_SettingParentForms()
        {
            // The parent is matched by its full type name. Otherwise callaza_i_clsFZPC stays null
            // and the load does nothing.
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZPC")
            {
                callaza_i_clsFZPC = (CALLAZA_FZPC)CALLAZA_p_ParentObject;
            } //if
        } //CALLAZA_m_SettingParentForms

        private void
            CALLAZA_m_SettingFormSelects()
        {
            // The select is read only when the parent is CALLAZA_FZPC. Without that parent it
            // stays empty, and the load skips the refresh.
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZPC")
            {
                callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            } //if
        } //CALLAZA_m_SettingFormSelects

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        } //CALLAZA_p_AddOn

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        } //CALLAZA_p_Bussiness

        public CALLAZA_FZPC CALLAZA_p_ParentFormFZPC
        {
            get { return callaza_i_clsFZPC; }
        } //CALLAZA_p_ParentFormFZPC

        protected override void
            CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        } //CALLAZA_m_FormLoadEvent

        protected override void
            CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal
            , out Boolean BubbleEvent)
        {
            if (pVal.ItemUID == "5")
            {
                CALLAZA_m_DeleteSelectedCeniny();
            } //if

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE

        private void
            CALLAZA_m_LoadForm()
        {
            try
            {
                if (CALLAZA_p_ParentFormFZPC != null)
                {
                    // All six toolbar icons are switched off.
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                    CALLAZA_m_Refresh();
                } //if
            }
            catch (Exception ex)
            {
                throw ex;
            } //try
        } //CALLAZA_m_LoadForm

        public void
            CALLAZA_m_Refresh()
        {
            String
            callaza_sSelect;

            CALLAZA_Matrix
            callaza_mtxCeniny;

            try
            {
                // Matrix lookup happens before the freeze.
                callaza_mtxCeniny = CALLAZA_p_Matrixes.Item("CALLAZA_MPSC");

                CALLAZA_p_SboForm.Freeze(true);

                // The matrix is cleared first so that reloading replaces rows instead of adding to
                // them.
                callaza_mtxCeniny.CALLAZA_m_Clear();

                // A null id becomes an empty string. Quotes are doubled before the id replaces
                // callaza_parameter.
                callaza_sSelect = callaza_i_sSelectCeniny.Replace("callaza_parameter", (CALLAZA_p_ParentFormFZPC.CALLAZA_p_IDCeniny ?? String.Empty).Replace("'", "''"));

                callaza_mtxCeniny.CALLAZA_m_SetMatrixFromDataSupply(callaza_sSelect);

                callaza_mtxCeniny.CALLAZA_m_SelectionModeAuto();

                callaza_mtxCeniny.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception ex)
            {
                throw ex;
            } //try
        } //CALLAZA_m_Refresh

        private void
            CALLAZA_m_DeleteSelectedCeniny()
        {
            String callaza_sCode;

            CALLAZA_Matrix callaza_mtxCeniny;

            CALLAZA_RecordResult callaza_rrResult;

            try
            {
                callaza_mtxCeniny = CALLAZA_p_Matrixes.Item("CALLAZA_MPSC");

                System.Collections.ArrayList callaza_alSelectedRows;

                // With no selected rows, nothing is deleted and neither form is refreshed.
                callaza_alSelectedRows = callaza_mtxCeniny.CALLAZA_m_GetSelectedRows();

                if (callaza_alSelectedRows.Count > 0)
                {
                    // Each selected row is deleted separately. A failed delete shows its error and
                    // the loop continues with the next row.
                    callaza_mtxCeniny.CALLAZA_m_GetRecords(callaza_alSelectedRows).Rows.Cast<DataRow>().ToList().ForEach(d =>
                    {
                        // The code is padded to 8 characters before it is used as the delete key.
                        callaza_sCode = d["Col1"].ToString();

                        //Doplnenie na 8 znakov
                        callaza_sCode = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_sCode, 8);

                        //Odstranenie zaznamu z tabulky
                        callaza_rrResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName
                        , callaza_sCode);

                        if (callaza_rrResult.CALLAZA_p_IsError == true)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_rrResult.CALLAZA_p_ErrorDescription);
                        } //if
                    });

                    // Both refreshes run once, after all deletions, so this matrix and the parent
                    // show the remaining rows.
                    CALLAZA_m_Refresh();

                    CALLAZA_p_ParentFormFZPC.CALLAZA_m_Refresh();
                } //if
            }
            catch (Exception ex)
            {
                throw ex;
            } //try
        } //CALLAZA_m_DeleteSelectedCeniny
    } //CALLAZA_FDPC
} //CALLAZA.MAJETOK
