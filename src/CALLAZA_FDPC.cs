/*
 * Lists the valuables linked to the parent CALLAZA_FZPC and deletes the selected ones. The
 * constructor resolves the parent and, only for that parent type, reads select index 1. Load
 * switches the toolbar icons off and fills matrix CALLAZA_MPSC, using the parent's
 * CALLAZA_p_IDCeniny in place of callaza_parameter. Button "5" deletes each selected row from
 * CALLAZA_MEM by its padded ID, then refreshes this matrix and the parent.
 */
using System;
using System.Collections;
using System.Data;
using DataTable = System.Data.DataTable;

using SAPbouiCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Dialog listing valuables tied to the parent CALLAZA_FZPC's item. It deletes selected rows
    /// from CALLAZA_MEM and refreshes both this list and the parent.
    /// </summary>
    public class CALLAZA_FDPC : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Private deklaracie premenných

        /// <summary>
        /// Stays null for any parent other than CALLAZA_FZPC, and load then leaves the form
        /// untouched.
        /// </summary>
        private CALLAZA_FZPC callaza_i_clsFZPC;

        private CALLAZA_AddOn callaza_i_clsAddOn;

        private string callaza_i_sUserTableName = "CALLAZA_MEM";

        /// <summary>
        /// Select with the callaza_parameter placeholder; it stays empty unless the parent is a
        /// CALLAZA_FZPC.
        /// </summary>
        private string callaza_i_sSelectCeniny = "";
        #endregion

        public CALLAZA_FDPC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject) 
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }

        #region Nastavenie

        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                String sParentFormType = this.CALLAZA_p_ParentObject.GetType().FullName;

                switch (sParentFormType)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FZPC":
                        this.callaza_i_clsFZPC = (CALLAZA_FZPC)this.CALLAZA_p_ParentObject;
                        break;
                }

            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                String sParentFormType = this.CALLAZA_p_ParentObject.GetType().FullName;

                switch (sParentFormType)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FZPC":
                        // Index 1 is read only for this parent type; other parents leave the
                        // select empty.
                        this.callaza_i_sSelectCeniny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        break;
                }

            }
        }
        #endregion

        #region Property

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FZPC CALLAZA_p_ParentFormFZPC
        {
            get { return callaza_i_clsFZPC; }
        }
        #endregion

        #region Form process

        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Item "5" deletes the selected matrix rows; the base handler still runs
                // afterwards.
                case "5":
                    {
                        this.CALLAZA_m_DeleteSelectedCeniny(); break;
                    }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Form methods
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                if (this.callaza_i_clsFZPC != null) 
                {
                    // All six toolbar icons are switched off before the matrix is filled.
                    base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                    this.CALLAZA_m_Refresh();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Public so other code can reload the list. It clears CALLAZA_MPSC and refills it from the
        /// select with the parent's CALLAZA_p_IDCeniny substituted, all inside a form freeze. It
        /// then sets automatic selection mode and updates the matrix.
        /// </summary>
        public void CALLAZA_m_Refresh()
        {
            try
            {
                CALLAZA.Base.Form.CALLAZA_Matrix clsMPSC = this.CALLAZA_p_Matrixes["CALLAZA_MPSC"];

                this.CALLAZA_p_SboForm.Freeze(true);

                // Clearing first means the matrix holds only the rows of the current query after
                // the refill.
                clsMPSC.CALLAZA_m_Clear();

                string sSelectCeniny = this.callaza_i_sSelectCeniny.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFZPC.CALLAZA_p_IDCeniny);
                clsMPSC.CALLAZA_m_SetMatrixFromDataSupply(sSelectCeniny);
                
                clsMPSC.CALLAZA_m_SelectionModeAuto();
                clsMPSC.CALLAZA_m_Update();

                this.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        
        private void CALLAZA_m_DeleteSelectedCeniny() 
        {
            try
            {
                CALLAZA.Base.Form.CALLAZA_Matrix clsMPSC = this.CALLAZA_p_Matrixes["CALLAZA_MPSC"];

                // With no row selected nothing is deleted and neither form is refreshed.
                ArrayList clsRowsNums = clsMPSC.CALLAZA_m_GetSelectedRows();
                if (clsRowsNums.Count > 0)
                {
                    DataTable clsDataTable = clsMPSC.CALLAZA_m_GetRecords(clsRowsNums);

                    foreach (DataRow clsDataRow in clsDataTable.Rows)
                    {
                        // Column Col1 of each selected record holds the row ID.
                        String sID = clsDataRow["Col1"].ToString();
                        // The ID is brought to 8 characters by CALLAZA_m_DoplnNaPocetZnakov before
                        // it is used as the delete key.
                        sID = this.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(sID, 8);

                        CALLAZA.Base.Record.CALLAZA_RecordResult clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, sID);
                        // A failed delete is reported for that row only, and the loop goes on with
                        // the next selected row.
                        if (clsRecordResult.CALLAZA_p_IsError == true)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription);
                        }
                    }

                    this.CALLAZA_m_Refresh();

                    // The parent is refreshed after this list, so both show the rows left after
                    // the deletes.
                    this.CALLAZA_p_ParentFormFZPC.CALLAZA_m_Refresh();
                }
                
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

    }  //CALLAZA_FDPC
}
