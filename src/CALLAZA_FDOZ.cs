/*
 * Adds or edits one person in CALLAZA_MOZ and is opened from a CALLAZA_FZOZ form. That form's
 * CALLAZA_p_Aktualizuj flag picks update or add mode, and its CALLAZA_p_IDOsoby picks the person
 * to load. The constructor resolves the parent and reads two SQL selects. Load reads the flag,
 * fills or clears the form and then resets the flag. Pressing OK inserts after a code-uniqueness
 * check, or updates by primary key. On success it refreshes the parent's matrix and closes. When
 * the add-on's CALLAZA_p_PodporaCK is set, validation normalises the code field.
 */
using System;

using SAPbouiCOM;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Add/edit dialog for one responsible person in CALLAZA_MOZ. It is opened from CALLAZA_FZOZ,
    /// which supplies the edit flag and person ID and whose matrix is refreshed after a save.
    /// </summary>
    public class CALLAZA_FDOZ : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Private deklaracie premenných

        /// <summary>
        /// Stays null unless the parent's full type name matches; load and both save paths rely on
        /// it.
        /// </summary>
        private CALLAZA_FZOZ callaza_i_clsFZOZ;

        private CALLAZA_AddOn callaza_i_clsAddOn;

        private string callaza_i_sUserTableName = "CALLAZA_MOZ";

        /// <summary>
        /// Shared error text, written by the code validation, by the duplicate-code message and by
        /// the mandatory check in update.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        private string callaza_i_sSelectKontrolaKodu = "";
        private string callaza_i_sSelectOsobaZodpovedna = "";
        #endregion

        public CALLAZA_FDOZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject) 
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The parent is resolved first. The selects are read next and do not depend on it.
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
                    // The comparison uses the full type name, so only a CALLAZA_FZOZ parent is
                    // recognised. With any other parent the reference stays null and load does
                    // nothing.
                    case "CALLAZA.MAJETOK.CALLAZA_FZOZ":
                        this.callaza_i_clsFZOZ = (CALLAZA_FZOZ)this.CALLAZA_p_ParentObject;
                        break;
                }

            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            // Index 1 is the code-uniqueness count query and index 2 loads one person. Both carry
            // the placeholder callaza_parameter.
            this.callaza_i_sSelectKontrolaKodu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectOsobaZodpovedna = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            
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
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FZOZ CALLAZA_p_ParentFormFZOZ
        {
            get { return callaza_i_clsFZOZ; }
        }
        #endregion

        #region Form process

        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Every validated item is flagged as changed, so the insert and update calls below
            // include it.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // OK inserts in add mode and updates in update mode; in any other mode nothing is
                // saved. The base handler runs in every case.
                case "1":
                    {
                        if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE) 
                        { 
                            this.CALLAZA_m_InsertZodpovednaOsoba(); 
                        }
                        else if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE) 
                        {
                            this.CALLAZA_m_AktualizujOsobu();
                        }
                        break;
                    }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            // The code normalisation applies only when the add-on's CALLAZA_p_PodporaCK is true;
            // otherwise validation goes straight to the base handler.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_EKOZ":
                        {
                            String sTextValue = "";
                            // CALLAZA_m_AlphaNum returns the normalised text. The item is written
                            // back only when it differs, to avoid a needless item change.
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value, out sTextValue, out this.callaza_i_sErrMsg))
                            {
                                if (this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value != sTextValue)
                                {
                                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = sTextValue;
                                }
                            }
                            else
                            {
                                // A rejected code cancels the event, clears the field and shows
                                // the message from CALLAZA_m_AlphaNum.
                                BubbleEvent = false;
                                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = "";

                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                            }
                            break;
                        }

                }
            }

            // The base validation runs only while BubbleEvent is still true, so a rejected code
            // skips it.
            if (BubbleEvent) { base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent); }
        }
        #endregion
             
        #region Form methods

        /// <summary>
        /// Without a CALLAZA_FZOZ parent nothing happens. With one, the parent's flag picks the
        /// mode: true loads the person into update mode, false opens add mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                if (this.callaza_i_clsFZOZ != null)
                {
                    if (this.callaza_i_clsFZOZ.CALLAZA_p_Aktualizuj)
                    {
                        if (this.CALLAZA_m_LoadOsoba() == true)
                        {
                            this.CALLAZA_m_ModeUpdate();
                            // The code field is locked in update mode, which is why the update
                            // path has no uniqueness check.
                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKOZ", false);
                        }
                        else
                        {
                            // If the person could not be loaded the form closes, since no editable
                            // record is shown.
                            this.CALLAZA_p_SboForm.Close();
                        }
                    }
                    else
                    {
                        this.CALLAZA_m_ModeAdd();
                    }

                    // The flag is reset after every load, so the next opening starts in add mode
                    // unless the parent sets it again.
                    this.callaza_i_clsFZOZ.CALLAZA_p_Aktualizuj = false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns true only when a parent exists and filling the items from the one-person select
        /// did not throw. An exception shows a message with the form name and gives false. The
        /// freeze is released in finally in both cases.
        /// </summary>
        private bool CALLAZA_m_LoadOsoba()
        {
            Boolean bIsNotError = false;
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                if (this.callaza_i_clsFZOZ != null)
                {
                    // The parent's person ID replaces callaza_parameter in select index 2 before
                    // the items are filled from the record.
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(this.callaza_i_sSelectOsobaZodpovedna.Replace("callaza_parameter", this.callaza_i_clsFZOZ.CALLAZA_p_IDOsoby));

                    bIsNotError = true;
                }
                

            }
            catch (Exception e)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadOsoba: " + e.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }

            return bIsNotError;
        }

        private void CALLAZA_m_InsertZodpovednaOsoba()
        {
            String sErrMsg = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref sErrMsg))
                {
                    String sKontrola = this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value;

                    // A null code skips the save silently, with no message.
                    if (sKontrola != null)
                    {
                        // Single quotes in the code are doubled before it replaces
                        // callaza_parameter in the count query.
                        String sSelectKontrolaKodu = this.callaza_i_sSelectKontrolaKodu.Replace("callaza_parameter", sKontrola.Replace("'", "''"));
                        clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectKontrolaKodu);
                        // The count is compared as text; only "0" means the code is unused and
                        // allows the insert.
                        if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                        {
                            String sID = "";
                            // Every new person is stored as active (U_CALLAZA_AKT = "Y") alongside
                            // the changed items.
                            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_AKT", this.callaza_i_sUserTableName, "U_CALLAZA_AKT", "Y");
                            CALLAZA.Base.Record.CALLAZA_RecordResult clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableName, ref sID, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                            if (clsRecordResult.CALLAZA_p_IsError == false)
                            {
                                // The new ID goes into the primary key item before the parent
                                // matrix is refreshed and the form closes.
                                this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sID;

                                this.CALLAZA_p_ParentFormFZOZ.CALLAZA_m_RefreshMatrix();

                                this.CALLAZA_p_SboForm.Close();
                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription);
                            }
                        }
                        else
                        {
                            // Uses the localised message for this form; %par1% is replaced with
                            // the duplicate code.
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_InsertZodpovednaOsoba_01");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", sKontrola);

                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                    }     
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg);
                }
            }
            catch (Exception e)
            {
                // The exception is rethrown as a new one carrying the form and method name and
                // only the original message.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_InsertZodpovednaOsoba:: " + e.Message);
            }
            finally
            {
                // The count data supply is disposed on every path.
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// Mandatory items are tested with the shared error field. The row under the primary key is
        /// then updated with the flagged items and the additive values. On success the parent's
        /// matrix is refreshed and the form closes; on failure the error is shown and the form
        /// stays open.
        /// </summary>
        private void CALLAZA_m_AktualizujOsobu()
        {
            try
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref this.callaza_i_sErrMsg))
                {
                    String sKontrola = this.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value;

                    // As in insert, a null code skips the update without a message.
                    if (sKontrola != null)
                    {
                        CALLAZA.Base.Record.CALLAZA_RecordResult clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                        if (clsRecordResult.CALLAZA_p_IsError == false)
                        {
                            this.CALLAZA_p_ParentFormFZOZ.CALLAZA_m_RefreshMatrix();

                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription);
                        }
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                }
            }
            catch (Exception e)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujOsobu:: " + e.Message);
            }
        }
        #endregion
    }  //CALLAZA_FDOZ
}
