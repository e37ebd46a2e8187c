/*
 * Adds or edits one record of table CALLAZA_MOZ. The constructor keeps the parent only if it is a
 * CALLAZA_FZOZ, and reads two selects: 1 checks whether a code exists, 2 loads a record by its id.
 * On load, the parent's CALLAZA_p_Aktualizuj flag picks update mode, which loads the record named
 * by the parent's CALLAZA_p_IDOsoby, or add mode. The flag is then cleared. Pressing "1" inserts
 * after a duplicate check or updates the record, then refreshes the parent matrix and closes. With
 * CALLAZA_p_PodporaCK on, CALLAZA_EKOZ is checked with CALLAZA_m_AlphaNum on validation.
 */
using CALLAZA.Base;
using CALLAZA.Base.Form;
using System;

namespace CALLAZA.MAJETOK
{
    public partial class
        CALLAZA_FDOZ : Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Add and edit form for one responsible person in table CALLAZA_MOZ, opened from the list
        /// form CALLAZA_FZOZ.
        /// </summary>
        public
            CALLAZA_FDOZ(CALLAZA_AddOn callaza_a_clsAddOn
            , String callaza_a_sFormName
            , Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn
                  , callaza_a_sFormName
                  , callaza_a_ParentObject)
        {
            // Table name used by the insert and update calls.
            callaza_i_sUserTableName = "CALLAZA_MOZ";
            // Shared error text written by validation, update and the duplicate-code message.
            callaza_i_sErrMsg = String.Empty;
            callaza_i_sSelectKontrolaKodu = String.Empty;
            callaza_i_sSelectOsobaZodpovedna = String.Empty;

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Must run before the load event, which does nothing unless callaza_i_clsFZOZ is set.
            CALLAZA_m_SettingParentForms();

            // Runs after callaza_i_clsAddOn is assigned, because CALLAZA_p_Bussiness reads the
            // add-on.
            CALLAZA_m_SettingFormSelects();
        } //CALLAZA_FDOZ

        private void
            CALLAZA_m_SettingParentForms()
        {
            // The parent is matched by its full type name. Any other parent, or null, leaves
            // callaza_i_clsFZOZ null.
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZOZ")
            {
                callaza_i_clsFZOZ = (CALLAZA_FZOZ)CALLAZA_p_ParentObject;
            }
        } //CALLAZA_m_SettingParentForms

        private void
            CALLAZA_m_SettingFormSelects()
        {
            // Both selects contain the text callaza_parameter, which is replaced with a
            // quoted-escaped value before each query.
            callaza_i_sSelectKontrolaKodu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectOsobaZodpovedna = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        } //CALLAZA_m_SettingFormSelects

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        } //CALLAZA_p_AddOn

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        } //CALLAZA_p_Bussiness

        public CALLAZA_FZOZ CALLAZA_p_ParentFormFZOZ
        {
            get { return callaza_i_clsFZOZ; }
        } //CALLAZA_p_ParentFormFZOZ

        protected override void
            CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        } //CALLAZA_m_FormLoadEvent

        protected override void
            CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal
            , out bool BubbleEvent)
        {
            // Any validated item is flagged changed so it can be included in the changed items
            // sent to update.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_VALIDATE_BeforeActionFALSE

        protected override void
            CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal
            , out bool BubbleEvent)
        {
            // Add mode inserts and update mode updates. Any other mode does nothing here, and the
            // base handler runs in every case.
            if (pVal.ItemUID == "1")
            {
                if (pVal.FormMode == (Int32)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                {
                    CALLAZA_m_InsertZodpovednaOsoba();
                }
                else if (pVal.FormMode == (Int32)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                {
                    CALLAZA_m_AktualizujOsobu();
                } //if
            } //if

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE

        protected override void
            CALLAZA_m_VALIDATE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal
            , out bool BubbleEvent)
        {
            // Defaults to true so the base handler runs unless the CALLAZA_EKOZ check fails.
            BubbleEvent = true;

            if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK == true && pVal.ItemUID == "CALLAZA_EKOZ")
            {
                String callaza_sPom = "";

                // CALLAZA_m_AlphaNum returns a possibly rewritten code in callaza_sPom. It is
                // written back only when it differs from the current value.
                if (CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value
                , out callaza_sPom
                , out callaza_i_sErrMsg) == true)
                {
                    if (CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value != callaza_sPom)
                    {
                        CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value = callaza_sPom;
                    } //if
                }
                else
                {
                    // On failure the event is stopped, the field is cleared, the message is shown,
                    // and the base handler below is skipped.
                    BubbleEvent = false;

                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value = "";

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                } //if
            } //if

            if (BubbleEvent == true)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal
                , out BubbleEvent);
            } //if
        } //CALLAZA_m_VALIDATE_BeforeActionTRUE

        private void
            CALLAZA_m_LoadForm()
        {
            try
            {
                // Without a CALLAZA_FZOZ parent the form gets no mode set and no data.
                if (callaza_i_clsFZOZ != null)
                {
                    if (callaza_i_clsFZOZ.CALLAZA_p_Aktualizuj == true)
                    {
                        // CALLAZA_m_LoadOsoba returns false only after an exception, whose message
                        // it has already shown, so the form is closed.
                        if (CALLAZA_m_LoadOsoba() == true)
                        {
                            CALLAZA_m_ModeUpdate();
                            // The code is locked in update mode because only the insert path
                            // checks codes for duplicates.
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EKOZ", false);
                        }
                        else
                        {
                            CALLAZA_p_SboForm.Close();
                        } //if
                    }
                    else
                    {
                        CALLAZA_m_ModeAdd();
                    } //if

                    // Cleared so the parent has to set the flag again before the next form opens
                    // in update mode.
                    callaza_i_clsFZOZ.CALLAZA_p_Aktualizuj = false;
                } //if
            }
            catch (Exception ex)
            {
                throw ex;
            } //try
        } //CALLAZA_m_LoadForm

        private Boolean
            CALLAZA_m_LoadOsoba()
        {
            Boolean
            callaza_bRetVal = false;

            try
            {
                // The form stays frozen while values are set, and the finally block always
                // unfreezes it.
                CALLAZA_p_SboForm.Freeze(true);

                if (callaza_i_clsFZOZ != null)
                {
                    //Nastavenie zaznamu polozky
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectOsobaZodpovedna.
                    Replace("callaza_parameter", (callaza_i_clsFZOZ.CALLAZA_p_IDOsoby ?? String.Empty).Replace("'", "''")));

                    callaza_bRetVal = true;
                } //if
            }
            catch (Exception ex)
            {
                // The error is shown rather than thrown, and the method returns false.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_LoadOsoba: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            } //try

            return callaza_bRetVal;
        } //CALLAZA_m_LoadOsoba

        private void
            CALLAZA_m_InsertZodpovednaOsoba()
        {
            String
            callaza_sError, callaza_sCode, callaza_sSelect;

            Base.DataSupply.CALLAZA_DataSupply callaza_dsKontrola = null;

            Base.Record.CALLAZA_RecordResult callaza_rrInsert;

            try
            {
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_sError) == true)
                {
                    callaza_sCode = CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value;

                    // A null code skips the insert and shows no message.
                    if (callaza_sCode != null)
                    {
                        callaza_sSelect = callaza_i_sSelectKontrolaKodu.Replace("callaza_parameter", callaza_sCode.Replace("'", "''"));

                        callaza_dsKontrola = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_sSelect);

                        // The check select must return the match count in its first column. "0"
                        // means the code is free. For code A1 with a count of "1", the form
                        // message is shown with %par1% replaced by A1.
                        if (callaza_dsKontrola.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                        {
                            callaza_sError = String.Empty;

                            //AKTUALIZOVANA - Y / N
                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_AKT"
                            , callaza_i_sUserTableName
                            , "U_CALLAZA_AKT"
                            , "Y");

                            // The out value filled by the insert is what gets stored into the
                            // primary key item below.
                            callaza_rrInsert = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName
                            , out callaza_sError
                            , CALLAZA_p_ItemsChanged
                            , CALLAZA_p_AdditiveValues);

                            if (callaza_rrInsert.CALLAZA_p_IsError == false)
                            {
                                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_sError;

                                // The parent matrix is refreshed and the form closed only on
                                // success. On error the form stays open with its entries.
                                CALLAZA_p_ParentFormFZOZ.CALLAZA_m_RefreshMatrix();

                                CALLAZA_p_SboForm.Close();
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_rrInsert.CALLAZA_p_ErrorDescription);
                            } //if
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                , CALLAZA_p_FormName
                                , "CALLAZA_m_InsertZodpovednaOsoba_01");

                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_sCode);

                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        } //if
                    } //if
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sError);
                } //if
            }
            catch (Exception ex)
            {
                // Any exception is rethrown with the form name and method prefixed to its message.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_InsertZodpovednaOsoba:: " + ex.Message);
            }
            finally
            {
                // The check data supply is disposed whether the insert succeeds or fails.
                if (callaza_dsKontrola != null)
                {
                    callaza_dsKontrola.Dispose();
                }
            } //try
        } //CALLAZA_m_InsertZodpovednaOsoba

        private void
            CALLAZA_m_AktualizujOsobu()
        {
            try
            {
                Base.Record.CALLAZA_RecordResult callaza_rrUpdate;

                // Same flow as the insert but with no duplicate check. The record key comes from
                // the primary key item.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg) == true)
                {
                    // A null code skips the update without a message.
                    if (CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value != null)
                    {
                        callaza_rrUpdate = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName
                        , CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value
                        , CALLAZA_p_Items.CALLAZA_p_ItemsChanged
                        , CALLAZA_p_AdditiveValues);

                        if (callaza_rrUpdate.CALLAZA_p_IsError == false)
                        {
                            // The parent matrix is refreshed before the close, so the parent shows
                            // the stored values.
                            CALLAZA_p_ParentFormFZOZ.CALLAZA_m_RefreshMatrix();

                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_rrUpdate.CALLAZA_p_ErrorDescription);
                        } //if
                    } //if
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                } //if
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujOsobu:: " + ex.Message);
            } //try
        } //CALLAZA_m_AktualizujOsobu
    } //CALLAZA_FDOZ
} //CALLAZA.MAJETOK
