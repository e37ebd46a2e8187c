/*
 * Keeps the module's single settings row in CALLAZA_MNUC and lets the user edit it. The
 * constructor reads the form's settings select, and load binds it, counts the rows and either
 * creates the first row or shows the existing one. It then sets item states and leaves the form in
 * OK mode. Event overrides mark items as changed so that pressing OK in update mode writes only
 * those items through CALLAZA_m_AktualizujNastavenie. Closing the form deletes a row that is still
 * only established.
 */
using System;

using SAPbouiCOM;
using System.Collections;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Dialog over the module's single settings record in table CALLAZA_MNUC. On load it creates
    /// the row when the table is empty; otherwise it shows the existing row.
    /// </summary>
    public class CALLAZA_FDMNUC : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Private deklaracie premenných

        /// <summary>
        /// The add-on passed to the constructor; the business layer and the SBO application are
        /// reached through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Table name passed to every establish, update and delete call in this form.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MNUC";
        /// <summary>
        /// Counts rows with a U_CALLAZA_NUC value; a count of 0 sends load down the create path
        /// instead of the display path.
        /// </summary>
        private string callaza_i_sNM_SelectOverenieZaznamu = @"SELECT COUNT(""U_CALLAZA_NUC"") FROM ""@CALLAZA_MNUC""";
        /// <summary>
        /// Stays empty until the constructor fills it with select index 0 from the form's SQL
        /// source file.
        /// </summary>
        private string callaza_i_sNM_SelectNastavenia = "";
        #endregion


        public CALLAZA_FDMNUC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject) 
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Read once here, then bound to the form data supply at load and reused by every later
            // refresh.
            this.callaza_i_sNM_SelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 0);
        }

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
        #endregion

        #region Form process

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own load runs before the base load event.
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// If the data process still marks the current record as only established, the row is
        /// deleted by the key held in the primary key item. The delete runs before the base close
        /// handling.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The lookup by ItemUID runs only when the items collection has entries, so no lookup
            // is made while it is empty.
            if (this.CALLAZA_p_Items.Count > 0) 
            { 
                this.CALLAZA_p_FocusedItem = this.CALLAZA_p_Items[pVal.ItemUID]; 
            }

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);  
        }

        /// <summary>
        /// The OK button saves only in update mode; in other modes it falls through to the base
        /// handler with nothing written.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {  
            switch (pVal.ItemUID)
            {
                case "1":       //Tlačidlo OK
                    {
                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE) 
                        { 
                            this.CALLAZA_m_AktualizujNastavenie(); 
                        } break;
                    }
                // Pressing any of these items marks it as changed, so it is in
                // CALLAZA_p_ItemsChanged when OK later updates the row.
                case "CALLAZA_H1SM":
                case "CALLAZA_H1SD":
                case "CALLAZA_H1PM":
                case "CALLAZA_H1PD":
                case "CALLAZA_H2SM":
                case "CALLAZA_H2SD":
                case "CALLAZA_H2PM":
                case "CALLAZA_H2PD":
                case "CALLAZA_H3SM":
                case "CALLAZA_H3SD":
                case "CALLAZA_H3PM":
                case "CALLAZA_H3PD":
                case "CALLAZA_H4SM":
                case "CALLAZA_H4SD":
                case "CALLAZA_H4PM":
                case "CALLAZA_H4PD":
                case "CALLAZA_H5SM":
                case "CALLAZA_H5SD":
                case "CALLAZA_H5PM":
                case "CALLAZA_H5PD":
                case "CALLAZA_H6SM":
                case "CALLAZA_H6SD":
                case "CALLAZA_H6PM":
                case "CALLAZA_H6PD":
                case "CALLAZA_H7SM":
                case "CALLAZA_H7SD":
                case "CALLAZA_H7PM":
                case "CALLAZA_H7PD":
                case "CALLAZA_H8SM":
                case "CALLAZA_H8SD":
                case "CALLAZA_H8PM":
                case "CALLAZA_H8PD":
                case "CALLAZA_HPUS":
                    {
                        this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true; break;
                    }


            }   
            // Always reached, after a save or after the changed flag is set.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Every validated item is flagged as changed; the ItemUID must exist in the items
            // collection.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Form methods

        /// <summary>
        /// Binds the settings select, then counts rows. With 0 rows it establishes a new row and
        /// stores its ID in the primary key item. Otherwise it loads row 0 and disables the eight
        /// E*D edits. In both cases it sets CALLAZA_HPUS from the company's UseMltDims and puts the
        /// form in OK mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                // All six toolbar icons are switched off for this dialog.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sNM_SelectNastavenia);

                clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sNM_SelectOverenieZaznamu);
                // If the count query returns no row, nothing below runs and the form mode is left
                // as it was.
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // Example: an empty table gives a count of 0, so a row is established and its
                    // ID goes into the primary key item. The close handler can later delete that
                    // row if it is still only established.
                    if (this.CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) == 0)
                    {
                        String sID = "";
                        CALLAZA.Base.Record.CALLAZA_RecordResult clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out sID, null, null);
                        if (clsRecordResult.CALLAZA_p_IsError == false)
                        {
                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sID;
                        }
                        else
                        {
                            // On failure no ID is stored, and load still goes on to set
                            // CALLAZA_HPUS and OK mode.
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription);
                        }
                    }
                    else
                    {
                        // Fills the items from the first row of the bound settings select.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);   

                        ArrayList clsEditTexts = new ArrayList();
                        clsEditTexts.Add("CALLAZA_E1D");
                        clsEditTexts.Add("CALLAZA_E2D");
                        clsEditTexts.Add("CALLAZA_E3D");
                        clsEditTexts.Add("CALLAZA_E4D");
                        clsEditTexts.Add("CALLAZA_E5D");
                        clsEditTexts.Add("CALLAZA_E6D");
                        clsEditTexts.Add("CALLAZA_E7D");
                        clsEditTexts.Add("CALLAZA_E8D");

                        // The eight E*D edits are disabled only when a row already exists; on the
                        // create path they stay as the form defines them.
                        this.CALLAZA_m_SwitchItemsEnable(clsEditTexts, false);   
                    }

                    String sUseMltDims = this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims");
                    // With UseMltDims "Y" the CALLAZA_HPUS item is disabled; any other value
                    // enables it.
                    if (sUseMltDims == "Y")
                    {
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUS", false);
                    }
                    else
                    {
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUS", true);
                    }

                    // OK mode means a user edit is needed before the OK button reaches the update
                    // branch.
                    this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The count data supply is disposed on success and on exception alike.
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks mandatory items first. It then updates the row under the primary key with only
        /// the flagged items. Whether or not the update failed, it re-reads the data supply and
        /// reloads the items from row 0, so the form shows what is stored.
        /// </summary>
        private void CALLAZA_m_AktualizujNastavenie()
        {
            String sErrMsg = "";

            if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref sErrMsg))
            {
                CALLAZA.Base.Record.CALLAZA_RecordResult clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, null);
                if (clsRecordResult.CALLAZA_p_IsError == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription);
                }

                this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
            }
            else
            {
                // The mandatory check fills sErrMsg, which is shown as given.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg);
            }
        }
        #endregion

    }  //CALLAZA_FDMNUC

}
