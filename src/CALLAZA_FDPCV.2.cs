/*
 * Runs an SAP Business One form whose entries in the user table CALLAZA_MEM are created in two
 * steps and listed in the matrix CALLAZA_MPSC. The Add menu handler establishes a row that carries
 * U_CALLAZA_PEM and a number returned by the _GetINVCislo procedure, then stores the row's key in
 * the primary key item. Pressing item "1" in add mode updates that row with the flagged items and
 * U_CALLAZA_PVP. The additive-values list and the changed flags that the validate and combo
 * handlers set are shared state between those two steps. Closing the form cleans up a row that was
 * only established, and item "5" deletes the matrix selections.
 */
namespace CALLAZA.MAJETOK
{
    using System;
    using System.Collections;
    using SAPbouiCOM;
    using CALLAZA.Base;
    using CALLAZA.Base.Form;
    using System.Data;
    public partial class CALLAZA_FDPCV : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region  PUBLIC METHODS
        /// <summary>
        /// Screen for outgoing valuables: it works like the incoming screen, but it stores and
        /// lists the movement code "V" and checks the amount in CALLAZA_ECMDO.
        /// </summary>
        public CALLAZA_FDPCV(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject): base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // "C" is used both as the parameter for the inventory-number procedure and as the
            // value written to U_CALLAZA_PEM.
            callaza_i_sCodeC = "C";
            // Movement code that is stored in U_CALLAZA_PVP on save and used to filter the matrix
            // query.
            callaza_i_sCodeVydaj = "V";
            callaza_i_sUserTableName = "CALLAZA_MEM";
            callaza_i_sErrMsg = string.Empty;
            // Remains empty when the parent is not a CALLAZA_FZPC.
            callaza_i_sSelectCeniny = "";
            // Must be set before CALLAZA_m_SettingFormSelects runs, because that method reaches
            // the business layer through CALLAZA_p_Bussiness and CALLAZA_p_AddOn, which read this
            // field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                // Only a parent of type CALLAZA_FZPC is accepted; otherwise the parent field stays
                // null and the select stays empty.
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
                    // Loads select number 1 from the SQL source file, which still contains the
                    // placeholder "callaza_parameter".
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
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }
        /// <summary>
        /// Returns null when the parent did not match CALLAZA_FZPC in CALLAZA_m_SettingParentForms.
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
            // Local setup runs first: toolbar, locked fields and the first matrix load. After that
            // the base load handler runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Closing while the data process still reports the record as only established deletes it
        /// by the key held in the primary key item. A record without a saved movement code
        /// therefore does not outlive the form.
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
            // Flags the item so that the next CALLAZA_m_RecordUpdate includes it in
            // CALLAZA_p_ItemsChanged.
            base.CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Combo changes are flagged the same way as validated fields, so they are also written
            // on save.
            base.CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The lookup is skipped while the item collection is empty, which leaves the focused
            // item unchanged.
            if (base.CALLAZA_p_Items.Count > 0)
            {
                base.CALLAZA_p_FocusedItem = base.CALLAZA_p_Items.get_Item(pVal.ItemUID);
            }
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Item "1" triggers the save only in add mode. Item "5" deletes in any mode. The base
            // handler runs afterwards in every case and decides BubbleEvent, regardless of the
            // outcome here.
            switch (pVal.ItemUID)
            {
                case "1":
                {
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormModeEnum.fm_ADD_MODE)
                    {
                        CALLAZA_m_InsertCeninyVydaj();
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
        /// If the demo check fails, BubbleEvent is set to false, the toolbar is switched off, the
        /// form goes to OK mode and the message from sRetVal is shown. If it passes, a record is
        /// established immediately so that it has a key.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            //! demo verze
            string sRetVal = "";
            if (CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sRetVal) == true)
            {
                // All toolbar icons stay off until CALLAZA_m_InsertCeninyVydaj succeeds and
                // restores the idle set.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_m_EnableItems();
                //! inventarni cislo
                string sInventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sCodeC);
                base.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = sInventarneCislo;
                // Queued so that RecordEstablish writes it together with the changed items.
                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sCodeC);
                string sCode;
                CALLAZA.Base.Record.CALLAZA_RecordResult udtRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sCode, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                if (udtRecordResult.CALLAZA_p_IsError == false)
                {
                    // The update on save and the delete on close both find the record through this
                    // key.
                    base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sCode;
                    // Emptying the list here keeps U_CALLAZA_PEM from being sent again with the
                    // save.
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
            // Only the demo-pass branch reaches the base handler. Otherwise the menu action ends
            // here.
            if (BubbleEvent == true)
            {
                base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }
        #endregion
        #region  PRIVATE METHODS
        private void CALLAZA_m_LoadForm()
        {
            // Idle toolbar, with only the second icon flag set, as it is again after a successful
            // save.
            base.CALLAZA_m_SwitchToolBarIcons(false, true, false, false, false, false);
            CALLAZA_m_DisableItems();
            CALLAZA_m_RefreshMatrix();
        }
        /// <summary>
        /// Calls the stored procedure built from "sp_", the add-on prefix namespace, the add-on
        /// code and "_GetINVCislo", with callaza_a_sCodeC as its only parameter. When the call
        /// succeeds with at least one row, the third column of the first row is returned. Otherwise
        /// the error description is shown and "" is returned.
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
                    // Uses index 2, so the first row must have at least three columns.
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
        /// Empties every item and resets its changed flag, so fields from the saved record are not
        /// sent with the next one. The form is frozen for the loop and repainted once by Update.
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
        /// Clears and reloads CALLAZA_MPSC from the stored select with the form frozen. It is
        /// called on load, after a save and after a delete.
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            try
            {
                CALLAZA_Matrix mtrxCeniny = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MPSC");
                base.CALLAZA_p_SboForm.Freeze(true);
                mtrxCeniny.CALLAZA_m_Clear();
                    // "callaza_parameter" is replaced by "V", so the matrix lists only outgoing
                    // entries.
                    string callaza_iStrQuery = callaza_i_sSelectCeniny.Replace("callaza_parameter", callaza_i_sCodeVydaj);
                    mtrxCeniny.CALLAZA_m_SetMatrixFromDataSupply(callaza_iStrQuery);
                // Selection mode is set again after each reload, then the matrix is updated.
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
        /// Completes the add by updating the record that the Add handler established. It first
        /// tests the mandatory items and then the amount in CALLAZA_ECMDO. Either failure shows a
        /// message and leaves the form in add mode.
        /// </summary>
        private void CALLAZA_m_InsertCeninyVydaj()
        {
            string sRetVal = "";
            try
            {
                if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sRetVal) == true)
                {
                    // A zero or negative outgoing amount is refused with the localized message
                    // "CALLAZA_m_InsertCeninyVydaj_01".
                    if (base.CALLAZA_m_ParseDecimal(base.CALLAZA_p_Items.get_Item("CALLAZA_ECMDO").CALLAZA_p_ValueConverted) > 0)
                    {
                        // Queued only at save time, so this is the first write of U_CALLAZA_PVP
                        // for the record.
                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PVP", callaza_i_sUserTableName, "U_CALLAZA_PVP", callaza_i_sCodeVydaj);
                        // Sends only the flagged items and the queued additive values to the row
                        // whose key sits in the primary key item.
                        CALLAZA.Base.Record.CALLAZA_RecordResult udtRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                        if (udtRecordResult.CALLAZA_p_IsError == false)
                        {
                            // After success, the order is: clear the additive list, lock the
                            // fields, switch to OK mode, clear values and flags, then reload this
                            // matrix before the parent.
                            base.CALLAZA_p_AdditiveValues.Clear();
                            CALLAZA_m_DisableItems();
                            base.CALLAZA_m_ModeOk();
                            CALLAZA_m_ResetItems();
                            CALLAZA_m_RefreshMatrix();
                            // The parent overview is refreshed after saving; this requires a
                            // CALLAZA_FZPC parent to be present.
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
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_InsertCeninyVydaj_01");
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
        /// Removes each selected matrix row from CALLAZA_MEM in turn. A failed delete reports its
        /// error and the loop continues. With an empty selection nothing is deleted or refreshed.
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
                        // Col1 carries the record key, which is passed through
                        // CALLAZA_m_DoplnNaPocetZnakov with 8 before the delete uses it.
                        string sCode = drwRowToDelete["Col1"].ToString();
                        sCode = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(sCode, 8);
                        CALLAZA.Base.Record.CALLAZA_RecordResult udtRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, sCode);
                        if (udtRecordResult.CALLAZA_p_IsError == true)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(udtRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                    // The matrix and the parent are refreshed once after the loop, even if some
                    // deletes failed.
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
        /// CALLAZA_EIC is locked here and is not in CALLAZA_m_EnableItems, so only the stored
        /// procedure sets its value.
        /// </summary>
        private void CALLAZA_m_DisableItems()
        {
            ArrayList arlItems = new ArrayList();
            arlItems.Add("CALLAZA_EIC");
            arlItems.Add("CALLAZA_ECMDO");
            arlItems.Add("CALLAZA_EDOM");
            arlItems.Add("CALLAZA_TPPM");
            arlItems.Add("CALLAZA_CKCEN");
            base.CALLAZA_m_SwitchItemsEnable(arlItems, false);
        }
        /// <summary>
        /// Unlocks the four entry fields, and only after the demo check in the Add handler passes.
        /// </summary>
        private void CALLAZA_m_EnableItems()
        {
            ArrayList arlItems = new ArrayList();
            arlItems.Add("CALLAZA_ECMDO");
            arlItems.Add("CALLAZA_EDOM");
            arlItems.Add("CALLAZA_TPPM");
            arlItems.Add("CALLAZA_CKCEN");
            base.CALLAZA_m_SwitchItemsEnable(arlItems, true);
        }
        #endregion
    }
}
