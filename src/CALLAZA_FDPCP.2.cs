/*
 * Drives an SAP Business One form that adds rows with movement code "P" to the user table
 * CALLAZA_MEM and lists them in the matrix CALLAZA_MPSC. Adding takes two steps: the Add menu
 * handler establishes a record that carries U_CALLAZA_PEM and a number from the _GetINVCislo
 * procedure, and keeps its key in the primary key item. Pressing item "1" in add mode then updates
 * that same record with the edited items and U_CALLAZA_PVP. Validate and combo events flag the
 * edited items, and the additive-values list is shared by both steps and emptied after each
 * successful write. Saves and deletes also refresh the parent CALLAZA_FZPC form.
 */
namespace CALLAZA.MAJETOK
{
    using System;
    using System.Collections;
    using SAPbouiCOM;
    using CALLAZA.Base;
    using CALLAZA.Base.Form;
    using System.Data;
    public partial class CALLAZA_FDPCP : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region  PUBLIC METHODS
        public CALLAZA_FDPCP(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject): base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // "C" is both the parameter for the inventory-number procedure and the value stored in
            // U_CALLAZA_PEM when the record is established.
            callaza_i_sCodeC = "C";
            // Movement code that is written to U_CALLAZA_PVP on save and also substituted into the
            // matrix query.
            callaza_i_sCodePrijem = "P";
            callaza_i_sUserTableName = "CALLAZA_MEM";
            callaza_i_sErrMsg = string.Empty;
            // Stays empty unless the parent is a CALLAZA_FZPC, in which case
            // CALLAZA_m_SettingFormSelects fills it.
            callaza_i_sSelectCeniny = "";
            // Must be assigned before the two setup calls below, because
            // CALLAZA_m_SettingFormSelects goes through CALLAZA_p_Bussiness, which dereferences
            // this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }
        private void CALLAZA_m_SettingParentForms()
        {
            // The parent is matched by its full type name. Any other parent, or none, leaves
            // callaza_i_clsFZPC null.
            if (base.CALLAZA_p_ParentObject != null)
            {
                if (base.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZPC")
                {
                    callaza_i_clsFZPC = (CALLAZA.MAJETOK.CALLAZA_FZPC)(base.CALLAZA_p_ParentObject);
                }
            }
        }
        private void CALLAZA_m_SettingFormSelects()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                if (base.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZPC")
                {
                    // Query number 1 from the form's SQL source file; it keeps the placeholder
                    // "callaza_parameter", which is replaced when the matrix is refreshed.
                    callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
                }
            }
        }
        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }
        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }
        /// <summary>
        /// Null when the form was opened without a CALLAZA_FZPC parent.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_FZPC CALLAZA_p_ParentFormFZPC
        {
            get
            {
                return callaza_i_clsFZPC;
            }
        }
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Local setup runs before the base load handler: it sets the toolbar, locks the fields
            // and fills the matrix for the first time.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Closing while the record is only established deletes it, so an Add that is never
        /// confirmed leaves no empty row in CALLAZA_MEM.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            //! delete record that was established
            if (base.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished == true)
            {
                base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Marks the item as changed so that the later update writes it; only items flagged
            // here or by combo select reach CALLAZA_p_ItemsChanged.
            base.CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The lookup runs only when the item collection has entries. With an empty collection
            // the focused item is left as it was.
            if (base.CALLAZA_p_Items.Count > 0)
            {
                base.CALLAZA_p_FocusedItem = base.CALLAZA_p_Items.get_Item(pVal.ItemUID);
            }
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Item "1" saves only in add mode, and in other modes the press goes straight to the
            // base handler. Item "5" deletes in any mode. The base handler always runs afterwards
            // and sets BubbleEvent, whether or not the save or delete succeeded.
            switch (pVal.ItemUID)
            {
                case "1":
                {
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormModeEnum.fm_ADD_MODE)
                    {
                        CALLAZA_m_InsertCeninyPrijem();
                    }
                    break;
                }
                case "5":
                {
                    CALLAZA_m_DeleteSelectedCeniny();
                    break;
                }
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Runs before the form enters add mode. If the demo check passes, the record is created at
        /// once so it has a key. If the check fails, the menu action is cancelled, the form returns
        /// to OK mode and the reason from sRetVal is shown.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            //! demo verze
            string sRetVal = "";
            if (CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sRetVal) == true)
            {
                // Every toolbar icon is switched off while a record is being entered. The idle set
                // comes back only after a successful save in CALLAZA_m_InsertCeninyPrijem.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_m_EnableItems();
                //! inventarni cislo
                string sInventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sCodeC);
                base.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = sInventarneCislo;
                // The value is queued rather than written directly, because RecordEstablish
                // consumes the additive list together with the changed items.
                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sCodeC);
                string sCode;
                CALLAZA.Base.Record.CALLAZA_RecordResult udtRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sCode, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                if (udtRecordResult.CALLAZA_p_IsError == false)
                {
                    // The update on save and the delete on close both locate the record through
                    // this key.
                    base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sCode;
                    // Clearing the list here keeps U_CALLAZA_PEM out of the additive list used by
                    // the later update.
                    base.CALLAZA_p_AdditiveValues.Clear();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(udtRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                BubbleEvent = true;
            }
            else
            {
                BubbleEvent = false;
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                base.CALLAZA_m_ModeOk();
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sRetVal, 1, "", "", "");
            }
            // The base handler is reached only in the demo-pass branch. After a failed check
            // BubbleEvent stays false and the menu action stops here.
            if (BubbleEvent == true)
            {
                base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }
        #endregion
        #region  PRIVATE METHODS
        private void CALLAZA_m_LoadForm()
        {
            // Idle toolbar state, in which only the second icon flag is set. The same call
            // restores it after a successful save.
            base.CALLAZA_m_SwitchToolBarIcons(false, true, false, false, false, false);
            CALLAZA_m_DisableItems();
            CALLAZA_m_RefreshMatrix();
        }
        /// <summary>
        /// Runs the procedure named from "sp_", the add-on prefix namespace, the add-on code and
        /// "_GetINVCislo", passing callaza_a_sCodeC as its only parameter. If the call reports an
        /// error or returns no rows, the error description is shown and "" is returned. Exceptions
        /// are rethrown to the caller.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sCodeC)
        {
            string sInventarneCislo = "";
            try
            {
                ArrayList arlParams = new ArrayList();
                arlParams.Add(callaza_a_sCodeC);
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP rstInventarneCisloSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", arlParams);
                if (rstInventarneCisloSP.CALLAZA_p_IsError == false && rstInventarneCisloSP.CALLAZA_p_IsResultTableNullRows == false)
                {
                    // Reads column index 2 of row 0, so the procedure must return at least three
                    // columns.
                    sInventarneCislo = rstInventarneCisloSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(rstInventarneCisloSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return sInventarneCislo;
        }
        /// <summary>
        /// Clears every item value and its changed flag, so the next record's update sends only the
        /// fields edited after this point. The form is frozen during the loop and repainted once by
        /// Update.
        /// </summary>
        public void CALLAZA_m_ResetItems()
        {
            try
            {
                base.CALLAZA_p_SboForm.Freeze(true);
                foreach (CALLAZA.Base.Form.CALLAZA_Item callaza_ii_Item in base.CALLAZA_p_Items)
                {
                    callaza_ii_Item.CALLAZA_p_Value = "";
                }
                base.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Rebuilds CALLAZA_MPSC from the stored select while the form is frozen. It is called on
        /// load, after a save and after a delete.
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            try
            {
                CALLAZA_Matrix mtrxCeniny = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MPSC");
                base.CALLAZA_p_SboForm.Freeze(true);
                mtrxCeniny.CALLAZA_m_Clear();
                    // "callaza_parameter" becomes "P", so this list shows only incoming entries.
                    string callaza_iStrQuery = callaza_i_sSelectCeniny.Replace("callaza_parameter", callaza_i_sCodePrijem);
                    mtrxCeniny.CALLAZA_m_SetMatrixFromDataSupply(callaza_iStrQuery);
                // The selection mode is reapplied after each reload, before the matrix is updated.
                mtrxCeniny.CALLAZA_m_SelectionModeAuto();
                mtrxCeniny.CALLAZA_m_Update();
                base.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Completes an add by updating the record created in
        /// CALLAZA_m_RecordAdd_BeforeActionFALSE, not by inserting a new one. The checks run in
        /// order: mandatory items first, then the amount in CALLAZA_EOCM. Each failure shows a
        /// message and leaves the form in add mode.
        /// </summary>
        private void CALLAZA_m_InsertCeninyPrijem()
        {
            string sRetVal = "";
            try
            {
                if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sRetVal) == true)
                {
                    // The amount must be strictly positive; zero or negative values are rejected
                    // with the form's localized message "CALLAZA_m_InsertCeninyPrijem_01".
                    if (base.CALLAZA_m_ParseDecimal(base.CALLAZA_p_Items.get_Item("CALLAZA_EOCM").CALLAZA_p_ValueConverted) > 0)
                    {
                        // "P" is written to U_CALLAZA_PVP only at save time; an established record
                        // that was never saved has no movement code.
                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PVP", callaza_i_sUserTableName, "U_CALLAZA_PVP", callaza_i_sCodePrijem);
                        // Writes only the items flagged by the validate and combo handlers, plus
                        // the queued additive values, to the row whose key the Add handler stored.
                        CALLAZA.Base.Record.CALLAZA_RecordResult udtRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                        if (udtRecordResult.CALLAZA_p_IsError == false)
                        {
                            // After a successful update the steps run in this order: lock the
                            // fields, switch to OK mode, clear values and flags, reload this
                            // matrix and the parent, then restore the idle toolbar.
                            base.CALLAZA_p_AdditiveValues.Clear();
                            CALLAZA_m_DisableItems();
                            base.CALLAZA_m_ModeOk();
                            CALLAZA_m_ResetItems();
                            CALLAZA_m_RefreshMatrix();
                            CALLAZA_p_ParentFormFZPC.CALLAZA_m_Refresh();
                            base.CALLAZA_m_SwitchToolBarIcons(false, true, false, false, false, false);
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(udtRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_InsertCeninyPrijem_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sRetVal, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Deletes each selected row of CALLAZA_MPSC from CALLAZA_MEM one at a time. A failed
        /// delete shows its message and the loop moves on to the next row. With no selection
        /// nothing happens, not even a refresh.
        /// </summary>
        private void CALLAZA_m_DeleteSelectedCeniny()
        {
            try
            {
                CALLAZA_Matrix mtrxCeniny = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MPSC");
                ArrayList arSelectedRows = mtrxCeniny.CALLAZA_m_GetSelectedRows();
                if (arSelectedRows.Count > 0)
                {
                    DataTable dtbItemsToDelete = mtrxCeniny.CALLAZA_m_GetRecords(arSelectedRows);
                    //!                           delete selected rows in user table
                    foreach (DataRow drwRowToDelete in dtbItemsToDelete.Rows)
                    {
                        // Col1 holds the record key. It is passed through
                        // CALLAZA_m_DoplnNaPocetZnakov with 8 before use, so the delete does not
                        // receive the matrix text as it is shown.
                        string sCode = drwRowToDelete["Col1"].ToString();
                        sCode = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(sCode, 8);
                        CALLAZA.Base.Record.CALLAZA_RecordResult udtRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, sCode);
                        if (udtRecordResult.CALLAZA_p_IsError == true)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(udtRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                    // Both lists are refreshed once after the loop, even when some deletes failed.
                    CALLAZA_m_RefreshMatrix();
                    CALLAZA_p_ParentFormFZPC.CALLAZA_m_Refresh();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// CALLAZA_EIC is locked here but missing from CALLAZA_m_EnableItems, so the user never
        /// edits it. Its value comes only from the stored procedure.
        /// </summary>
        private void CALLAZA_m_DisableItems()
        {
            ArrayList arlItems = new ArrayList();
            arlItems.Add("CALLAZA_EIC");
            arlItems.Add("CALLAZA_EOCM");
            arlItems.Add("CALLAZA_EDOM");
            arlItems.Add("CALLAZA_TPPM");
            arlItems.Add("CALLAZA_CKCEN");
            base.CALLAZA_m_SwitchItemsEnable(arlItems, false);
        }
        /// <summary>
        /// Unlocks the four entry fields for a new record. It is called only after the demo check
        /// passes.
        /// </summary>
        private void CALLAZA_m_EnableItems()
        {
            ArrayList arlItems = new ArrayList();
            arlItems.Add("CALLAZA_EOCM");
            arlItems.Add("CALLAZA_EDOM");
            arlItems.Add("CALLAZA_TPPM");
            arlItems.Add("CALLAZA_CKCEN");
            base.CALLAZA_m_SwitchItemsEnable(arlItems, true);
        }
        #endregion
    }
}
