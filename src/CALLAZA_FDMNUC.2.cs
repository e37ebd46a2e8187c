/*
 * Edits the single record of user table CALLAZA_MNUC. On load it fills the form's data supply from
 * select 0 of the form's SQL source and counts the table's rows. With no row it establishes a new
 * record and keeps its code in the primary key item. Otherwise it refreshes the item values from
 * that data. Validating an item, or pressing one of the H items, marks that item changed. When the
 * form is in update mode, pressing item "1" writes the changed items to the record with the
 * primary key code. Closing the form deletes a record that was only established.
 */
using SAPbouiCOM;
using CALLAZA.Base.Record;
using System;

namespace CALLAZA.MAJETOK
{
    public partial class
        CALLAZA_FDMNUC : Base.Form.CALLAZA_Form {
        /// <summary>
        /// Form over the single record of user table CALLAZA_MNUC. On load it either creates the
        /// one empty record or shows the existing one with the E1D to E8D fields locked.
        /// </summary>
        public
            CALLAZA_FDMNUC(CALLAZA_AddOn callaza_a_clsAddOn
            , String callaza_a_sFormName
            , Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn
                , callaza_a_sFormName
                , callaza_a_ParentObject) {
            // Table name shared by the establish, update and delete calls below.
            callaza_i_sUserTableName = "CALLAZA_MNUC";
            // The scalar result is read in CALLAZA_m_LoadForm as row 0, column 0. COUNT of a
            // column skips NULL values, so only rows with a non-null U_CALLAZA_NUC are counted.
            callaza_i_sNM_SelectOverenieZaznamu = "SELECT COUNT(\"U_CALLAZA_NUC\") FROM \"@CALLAZA_MNUC\"";
            callaza_i_sNM_SelectNastavenia = String.Empty;

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Must follow the assignment of callaza_i_clsAddOn, because CALLAZA_p_Bussiness reads
            // the add-on through that field.
            callaza_i_sNM_SelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
        } //CALLAZA_FDMNUC

        public CALLAZA_AddOn CALLAZA_p_AddOn {
            get { return callaza_i_clsAddOn; }
        } //CALLAZA_p_AddOn

        public CALLAZA_Bussiness CALLAZA_p_Bussiness {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        } //CALLAZA_p_Bussiness

        protected override void
            CALLAZA_m_FormLoadEvent() {
            // Items are filled and the mode is set before the base load handler runs.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        } //CALLAZA_m_FormLoadEvent

        protected override void
            CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal
            , out Boolean BubbleEvent) {
            // The flag is checked so that closing the form deletes the record established in
            // CALLAZA_m_LoadForm. Its key is the code stored in the primary key item.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished == true) {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName
                , CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            } //if

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_FORM_CLOSE_BeforeActionFALSE

        protected override void
            CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal
            , out Boolean BubbleEvent) {
            // Item lookup by pVal.ItemUID runs only when the collection is not empty.
            if (CALLAZA_p_Items.Count > 0) {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items.Item(pVal.ItemUID);
            } //if

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_GOT_FOCUS_BeforeActionFALSE

        protected override void
            CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal
            , out Boolean BubbleEvent) {
            switch (pVal.ItemUID) {
                case "1":
                    // Saving happens only in update mode, not in the OK mode set at load. FormMode
                    // arrives as an int, so the enum is cast for the comparison.
                    if (pVal.FormMode == (Int32)BoFormMode.fm_UPDATE_MODE) {
                        CALLAZA_m_AktualizujNastavenie();
                    } //if

                    break;
                // The pressed item is flagged changed so it can be part of CALLAZA_p_ItemsChanged,
                // which the update passes to CALLAZA_m_RecordUpdate.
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

                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

                    break;
                default:
                    break;
            } //switch

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE

        protected override void
            CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal
            , out Boolean BubbleEvent) {
            // Every validated item is flagged, whether or not its value actually differs.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal
            , out BubbleEvent);
        } //CALLAZA_m_VALIDATE_BeforeActionFALSE

        private void
            CALLAZA_m_LoadForm() {
            Base.DataSupply.CALLAZA_DataSupply
            callaza_dsNuc = null;

            CALLAZA_RecordResult
            callaza_rrResult;

            String
            callaza_sCode;

            try {
                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Loads the settings data that CALLAZA_m_RefreshItemsValues later writes into the
                // items.
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sNM_SelectNastavenia);

                callaza_dsNuc = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sNM_SelectOverenieZaznamu);

                // If the count query returns no row, nothing below runs and the form mode is left
                // unchanged.
                if (callaza_dsNuc.CALLAZA_p_Rows.Count > 0) {
                    // Example: an empty table gives 0, so a record is established. A count of 1
                    // shows the stored values and locks fields E1D to E8D.
                    if (CALLAZA_m_ParseInt(callaza_dsNuc.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) == 0) {
                        callaza_sCode = String.Empty;

                        //DODANIE PRAZDNEHO NASTAVENIA ABY SA ZAROVNAL POCET RIADKOV
                        callaza_rrResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName
                        , out callaza_sCode
                            );

                        // On success the new code goes into the primary key item, which the close
                        // and update handlers use as the record key. On failure the error is only
                        // shown.
                        if (callaza_rrResult.CALLAZA_p_IsError == false) {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_sCode;
                        } else {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_rrResult.CALLAZA_p_ErrorDescription
                            );
                        } //if		
                    } else {
                        // Takes the item values from the data supply loaded at the start of this
                        // method.
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues();

                        System.Collections.ArrayList
                        CALLAZA_alCislaPoli = new System.Collections.ArrayList();
                        CALLAZA_alCislaPoli.Add("CALLAZA_E1D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E2D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E3D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E4D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E5D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E6D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E7D");
                        CALLAZA_alCislaPoli.Add("CALLAZA_E8D");

                        CALLAZA_m_SwitchItemsEnable(CALLAZA_alCislaPoli
                        , false);
                    } //if

                    // Reads UseMltDims from the company settings. "Y" locks CALLAZA_HPUS, and any
                    // other value unlocks it.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "Y") {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPUS"
                        , false);
                    } else {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPUS"
                        , true);
                    }

                    // Set after all values are written, so the form opens in OK mode. Item "1"
                    // saves only after a later edit puts the form into update mode.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                } //if
            } catch (Exception ex) {
                throw ex;
            } finally {
                // The count data supply is disposed on both success and exception.
                if (callaza_dsNuc != null) {
                    callaza_dsNuc.Dispose();
                }
            } //try
        } //CALLAZA_m_LoadForm

        private void
            CALLAZA_m_AktualizujNastavenie() {
            String
            callaza_sError;

            CALLAZA_RecordResult
            callaza_rrUpdate;

            // When mandatory items are missing, their message is shown and nothing is written.
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_sError) == true) {
                callaza_rrUpdate = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName
                     , CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value
                     , CALLAZA_p_Items.CALLAZA_p_ItemsChanged
                );

                // A failed update only shows its error. The refresh below still runs and reloads
                // the stored values into the items.
                if (callaza_rrUpdate.CALLAZA_p_IsError == true) {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_rrUpdate.CALLAZA_p_ErrorDescription);
                } //if

                // The data supply is refreshed first so that the item refresh reads current data.
                CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues();
            } else {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sError);
            } //if
        } //CALLAZA_m_AktualizujNastavenie
    } //CALLAZA_FDMNUC
} //namespace
