/*
 * Drives a child form that edits one row of user table CALLAZA_MPOH for the asset shown on a
 * parent CALLAZA_FDPDM form, and uses that parent's items, id and refresh method throughout. On
 * load it either reserves a new row with values copied from the parent or fills its items from the
 * stored row. Its item-event overrides send button presses to saving, deleting, adding or removing
 * linked documents, booking a two-line journal entry or reversing one. Saving and booking run a
 * chain of date and account checks, then write the row and call stored procedures inside one
 * company transaction that is committed only on full success. Several helpers report failure by
 * rolling that transaction back, so callers test InTransaction afterwards, and fields such as
 * callaza_i_sIdentifikatorMDOK, callaza_i_dZmenaSumyPohybu and callaza_i_bZvysenieCenyVymazane
 * carry results from one step to the next.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;

using SAPbobsCOM;
using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMI : CALLAZA_Form
    {
        #region "Constructor"
        /// <summary>
        /// Sets every select template and working string to empty so later Replace calls never meet
        /// null, stores the add-on and reads the journal memo text from the language resource.
        /// CALLAZA_m_SettingParentForms must run before CALLAZA_m_SettingFormSelects, and both act
        /// only when the parent object is a CALLAZA_FDPDM form, so with any other parent the
        /// templates stay empty. int.Parse throws if the RateAccuracy admin value is not a whole
        /// number.
        /// </summary>
        public CALLAZA_FDPDMI(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sUserTableName = "CALLAZA_MPOH";
            callaza_i_sErrMsg = string.Empty;
            // Flag handed to the _GetINVCislo stored procedure each time a journal entry is built.
            callaza_i_sMajetok_Flag = "I";

            callaza_i_sInternyDoklad = "";
            callaza_i_sIdentifikatorMDOK = "";
            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            callaza_i_sIDDokladu = "";

            callaza_i_sZaradenieMD = "";
            callaza_i_sZaradenieMDFormat = "";
            callaza_i_sZaradenieDAL = "";
            callaza_i_sZaradenieDALFormat = "";

            callaza_i_bBubbleEvent = true;
            // Column settings passed by reference to CALLAZA_m_PridajKodMenyColumns and
            // CALLAZA_m_NastavViditelnostStlpcov. Each row names a matrix, two of its columns, a
            // type letter and one more value; two rows belong to CALLAZA_MDOK and one to
            // CALLAZA_MDOKP.
            callaza_i_aCols = new string[,] {
                {"CALLAZA_MDOK", "Col92", "Col93", "S", ""}, 
                {"CALLAZA_MDOK", "Col102", "Col103", "S", ""},
                {"CALLAZA_MDOKP", "Col192", "Col193", "S", ""}
            };

            callaza_i_sDM_SelectZvysenieCeny = "";
            callaza_i_sDM_SelectSatusZvysenieCeny = "";
            callaza_i_sDM_SelectDoklady = "";
            callaza_i_sDM_SelectPolozky = "";
            callaza_i_sDM_SelectSumaDokladu = "";
            callaza_i_sDM_SelectOverenieDatumu = "";
            callaza_i_sDM_SelectKontrolaZvysenia = "";
            callaza_i_sDM_SelectKontrolaZauctovaniaZvysenia = "";
            callaza_i_sDM_SelectMaximalnyDatumPohybov = "";
            callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
            callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
            callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
            callaza_i_sDM_SelectUdajeKarty = "";

            callaza_i_sSelectKontrolaDanovychOdpisov = "";
            callaza_i_sSelectKontrolaUctovnychOdpisov = "";
            callaza_i_sSelectZaradenieUcty = "";
            callaza_i_sSelectPocetObdobiZostavajucich = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Memo text placed after the reversal prefix and before the CALLAZA_EIC value on the
            // journal entry header and on both of its lines.
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMI_01");

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
            string sMsg = "";

            //rate accuracy
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref sMsg);
            callaza_i_iRateAccuracy = int.Parse(sMsg);
            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;

            //accuracy settings
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Keeps a typed reference only when the parent's runtime type name is exactly
        /// CALLAZA.MAJETOK.CALLAZA_FDPDM. A subclass or any other parent leaves callaza_i_clsFDPDM
        /// null, which the rest of the form treats as having no parent.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
            {
                callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            // Loads the SQL templates by their index in the form's XML source. Each keeps
            // placeholders such as callaza_parameter, callaza_parameter1 or callaza_parameter2
            // that callers substitute with Replace just before running it. Some are substituted in
            // place during load, so a template's text can change over the life of the form.
            if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
            {
                //poziadavka na zvysenie ceny
                callaza_i_sDM_SelectZvysenieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);                                                                                           
                callaza_i_sDM_SelectSatusZvysenieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);                                                                                      
                callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 4);
                callaza_i_sDM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 5);
                // The document-sum template serves both CALLAZA_m_DeleteDoklad and the "P" path of
                // CALLAZA_m_RefreshSumaPohybu.
                callaza_i_sDM_SelectSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 16);

                //skontroluje zadany datum
                callaza_i_sDM_SelectOverenieDatumu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 7);
                callaza_i_sDM_SelectKontrolaZvysenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 8);
                callaza_i_sDM_SelectKontrolaZauctovaniaZvysenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 9);

                //skontroluje datum s datumom platnosti poh
                callaza_i_sDM_SelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 11);
                callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 12);
                callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 13);

                //acctcode for segmentation
                callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 14);
                callaza_i_sDM_SelectUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 15);

                // These four templates are filled with the asset id once, in CALLAZA_m_LoadForm,
                // and afterwards run as they stand.
                callaza_i_sSelectKontrolaDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 17);
                callaza_i_sSelectKontrolaUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 18);
                callaza_i_sSelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 19);
                callaza_i_sSelectPocetObdobiZostavajucich = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 20);
            }
        }
        #endregion

        #region "Properties"
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Shortcut to the add-on's business helper, which runs the form's selects, stored
        /// procedures and conversions.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return callaza_i_clsFDPDM;
            }
        }

        /// <summary>
        /// Set when CALLAZA_m_PridajDoklad opens the document form; readable and writable from
        /// outside.
        /// </summary>
        public bool CALLAZA_p_PressedPridajDoklad
        {
            get
            {
                return callaza_i_bPressedPridajDoklad;
            }

            set
            {
                callaza_i_bPressedPridajDoklad = value;
            }
        }

        public string CALLAZA_p_IDMajetok
        {
            get
            {
                return callaza_i_sIDMajetok;
            }

            set
            {
                callaza_i_sIDMajetok = value;
            }
        }

        public string CALLAZA_p_IDPohyb
        {
            get
            {
                return callaza_i_sIDPohyb;
            }

            set
            {
                callaza_i_sIDPohyb = value;
            }
        }

        /// <summary>
        /// Write-only id of a newly added document, read and then cleared by
        /// CALLAZA_m_RefreshSumaPohybu("P").
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set
            {
                callaza_i_sIDDokladu = value;
            }
        }

        /// <summary>
        /// Set by CALLAZA_m_HandleUctovnictvo to record which of the two account buttons opened
        /// CALLAZA_FZUO.
        /// </summary>
        public bool CALLAZA_p_PressedZvysenieCenyUctujMD
        {
            get
            {
                return callaza_i_bPressed_ZvysenieCenyUctujMD;
            }

            set
            {
                callaza_i_bPressed_ZvysenieCenyUctujMD = value;
            }
        }

        public bool CALLAZA_p_PressedZvysenieCenyUctujDAL
        {
            get
            {
                return callaza_i_bPressed_ZvysenieCenyUctujDAL;
            }

            set
            {
                callaza_i_bPressed_ZvysenieCenyUctujDAL = value;
            }
        }

        public string CALLAZA_p_MemoJE
        {
            get
            {
                return callaza_i_sMemoJE;
            }
        }

        /// <summary>
        /// Converted value of the date item CALLAZA_EDPOH, passed to the _VypocetNaKarte procedure
        /// and to the remaining-periods check.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get
            {
                return CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            }
        }
        #endregion

        #region "Handle Events"

        /// <summary>
        /// Fills the form before the base load handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// A row reserved by CALLAZA_m_RecordEstablish in CALLAZA_m_LoadForm but never saved is
        /// deleted when the form closes, so an abandoned new form leaves nothing behind in
        /// CALLAZA_MPOH.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Before-action press handler. callaza_i_bBubbleEvent is reset on every press, and only a
        /// failed save on item "1" clears it for the after-action handler to read. Any exception
        /// from the actions is shown in a message box, and the finally block always lets the base
        /// class set BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            callaza_i_bBubbleEvent = true;
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // Item "1" saves the row through CALLAZA_m_AktualizujPohyb only in form
                        // mode 2.
                        if (pVal.FormMode == 2)
                        {
                            if (!CALLAZA_m_AktualizujPohyb())
                            {
                                callaza_i_bBubbleEvent = false;
                            }
                        }
                        break;

                    case "CALLAZA_BVP":
                        CALLAZA_m_VymazPohyb();
                        break;

                    case "CALLAZA_BPD":
                        CALLAZA_m_PridajDoklad();
                        break;

                    case "CALLAZA_BVD":
                        CALLAZA_m_VymazDoklad();
                        break;

                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        // CALLAZA_m_ModeUpdate runs even when CALLAZA_m_HandleUctovnictvo only
                        // showed its error message.
                        CALLAZA_m_ModeUpdate();
                        break;

                    case "CALLAZA_BZP":
                        // Booking can start only in form mode 1; in any other mode a localized
                        // notice is shown instead.
                        if (pVal.FormMode == 1)
                        {
                            CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;

                    case "CALLAZA_BSP":
                        CALLAZA_m_StornoPohybu();
                        break;
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// After-action press handler. Ticking CALLAZA_HZPO enables or resets the period field and
        /// marks the checkbox as changed so the next update writes it.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_HZPO":
                    CALLAZA_m_SetItemsEnablePocetObdobi();
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;

                case "1":
                    // When the save in the before-action handler failed and the form is in mode 1,
                    // the event is stopped and the form is put back into update mode, so the
                    // user's edits stay pending for another save.
                    if (!callaza_i_bBubbleEvent && pVal.FormMode == 1)
                    {
                        BubbleEvent = false;
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
                    }
                    break;
            }
            // The base handler runs only when this override did not stop the event.
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Selecting a data row of CALLAZA_MDOK loads that document's lines into CALLAZA_MDOKP;
        /// rows of zero or below carry no data and are ignored. The Col3 value is kept in
        /// callaza_i_sIdentifikatorMDOK, which CALLAZA_m_VymazDoklad later uses as the document to
        /// delete.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MDOK" && pVal.Row > 0)
            {
                CALLAZA_Matrix callaza_o_Mtx = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                callaza_o_Mtx.CALLAZA_m_Clear();
                CALLAZA_p_SboForm.Freeze(true);
                callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3", pVal.Row);
                // The lines select is filtered by the chosen document and by the current row id.
                string sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);
                sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);
                callaza_o_Mtx.CALLAZA_m_SetMatrixFromDataSupply(sSelect);
                // Adds currency code columns to CALLAZA_MDOKP from the shared column table, using
                // the totals accuracy and the currency-position setting read in the constructor.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                callaza_o_Mtx.CALLAZA_m_SelectionModeAuto();
                callaza_o_Mtx.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Editing either amount recalculates the other through the rate; changing the date updates
        /// CALLAZA_EUPOD and, when CALLAZA_CUP is "3", reruns the schedule; editing CALLAZA_EUPR2
        /// reruns the schedule.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("FM");
                    }
                    break;

                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("SM");
                    }
                    break;

                case "CALLAZA_EDPOH":
                    if (pVal.ItemChanged)
                    {
                        // Passing false makes the new date be copied into CALLAZA_EUPOD.
                        CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false);

                        // The schedule is recalculated from a changed date only when CALLAZA_CUP
                        // is "3", the same value that makes the schedule items visible at load.
                        if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                        {
                            CALLAZA_m_PrepocetCasovehoPlanu("U", true);
                        }
                    }
                    break;

                case "CALLAZA_EUPR2":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_PrepocetCasovehoPlanu("U", false);
                    }
                    break;
            }

            // Every validated item is marked changed, which is what lets CALLAZA_m_RecordUpdate
            // include it through CALLAZA_p_ItemsChanged on the next save.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A change in CALLAZA_CPSP reloads the default accounts, and the combo is marked changed
        /// for the next update.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CPSP":
                    CALLAZA_m_HandleComboCPSP(pVal);
                    break;
            }

            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Focus events can arrive before any items are registered; the count check avoids
            // looking up an item in an empty collection.
            if (CALLAZA_p_Items.Count > 0)
            {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
            }

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region "Handle 1.FORMULAR"

        /// <summary>
        /// Builds the form from the parent. When the parent's CALLAZA_p_PridajOvplyvnenieOdpisov
        /// flag is set, a new row is reserved with values copied from the parent; otherwise the
        /// stored row named by the parent's CALLAZA_p_IDPohyb is read into the items. With no
        /// parent only the asset part after the if runs. Exceptions are rethrown with the form and
        /// method name in front, and the data supply is always disposed.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The card select is substituted in place with the asset id;
                    // CALLAZA_m_ZmenaUdajov later reruns this same text, and the row count kept
                    // here decides whether CALLAZA_m_ArchivaciaUdajov can succeed.
                    callaza_i_sDM_SelectUdajeKarty = callaza_i_sDM_SelectUdajeKarty.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                    callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);
                    callaza_i_iUdajeKartyCount = callaza_o_Data.CALLAZA_p_Rows.Count;

                    if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
                    {
                        CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                        // New row: item values are copied from the parent form before the row is
                        // reserved.
                        CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
                        // Both period fields start from the parent's CALLAZA_EUPR, so they compare
                        // equal until the user edits CALLAZA_EUPR2.
                        CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;

                        CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EMNS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        // The rate comes from the first card row when one exists; otherwise
                        // CALLAZA_EKURZ keeps its value, and a zero rate later yields a system
                        // amount of 0.
                        if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                        {
                            CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                        }

                        string sPrimaryKey = "";
                        // Reserves a row in CALLAZA_MPOH and receives its key, so the row has an
                        // id for documents and stored procedures before the first save; the close
                        // handler deletes it if it is never saved.
                        CALLAZA_RecordResult callaza_o_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sPrimaryKey);
                        if (!callaza_o_RecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sPrimaryKey;
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_o_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }

                        // Clearing the parent's flag makes the next opening from the parent load
                        // an existing row instead of reserving another.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
                    }
                    else
                    {
                        // Existing row: the select is filled with the row id and asset id, the
                        // values go into the items, the document matrix is loaded, items are
                        // locked if CALLAZA_HPZAU is "Y", and the date is parsed with bLoad true
                        // so CALLAZA_EUPOD keeps its stored value.
                        CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                        string sSelect = callaza_i_sDM_SelectZvysenieCeny.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                        sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelect);
                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_m_SetItemsEnableZauctovane();
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true);
                    }

                    // The system-currency amount, its currency and the rate are shown only when
                    // local and system currencies differ and system-currency tracking is on; the
                    // matrix currency columns are shown or hidden to match.
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                        CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                    }
                    else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                    }

                    CALLAZA_m_SetItemsEnablePocetObdobi();
                    bool bSetLocked = false;
                    // Every schedule item is visible only when CALLAZA_CUP is "3".
                    if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3") { bSetLocked = true; }
                    CALLAZA_p_Items["CALLAZA_LUP"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_LUPR"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_LCOD"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_LCDO"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_LUPOD"].CALLAZA_p_SboItem.Visible = bSetLocked;
                    CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_SboItem.Visible = bSetLocked;

                    // The form ends load in OK mode, so the save path on item "1", which runs only
                    // in mode 2, waits until the user changes something.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }

                // The first foreign-key item holds the asset id used by every later select and
                // procedure; the three asset templates are substituted with it here, once.
                callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                callaza_i_sSelectKontrolaDanovychOdpisov = callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                callaza_i_sSelectKontrolaUctovnychOdpisov = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                System.Data.DataTable dt_SelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);
                // Default accounts are taken only when exactly one row returns. With none or
                // several the four fields keep their empty strings, and a later CALLAZA_CPSP
                // choice writes empty text into the account items.
                if (dt_SelectZaradenieUcty.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = dt_SelectZaradenieUcty.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = dt_SelectZaradenieUcty.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                    callaza_i_sZaradenieDAL = dt_SelectZaradenieUcty.Rows[0]["U_CALLAZA_DAL"].ToString();
                    callaza_i_sZaradenieDALFormat = dt_SelectZaradenieUcty.Rows[0]["U_CALLAZA_DAL_Format"].ToString();
                }

                //ak nie je CZ tak nemoze byt na formulari opcia evidencia zasob
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq != "CZ")
                {
                    // Remove searches by value, so the choice whose value is "T" is dropped.
                    CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_SboComboBox.ValidValues.Remove("T", BoSearchKey.psk_ByValue);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }
        }

        /// <summary>
        /// Asks the _GetINVCislo procedure for a number using the given flag and returns the third
        /// column of its first row. On an error or an empty result the error text is shown and an
        /// empty string is returned, so the journal entry then carries an empty Reference2.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string sInvCislo = "";
            try
            {
                ArrayList arFunctionParam = new ArrayList();
                arFunctionParam.Add(callaza_a_sDM_Flag);

                CALLAZA_ResultSP oResultSP;
                oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", arFunctionParam);
                if (oResultSP.CALLAZA_p_IsError == false && oResultSP.CALLAZA_p_IsResultTableNullRows == false)
                {
                    sInvCislo = oResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message);
            }

            return sInvCislo;
        }

        /// <summary>
        /// Result of CALLAZA_m_DeleteZvysenieCeny, which returns nothing; callers read this right
        /// after the call.
        /// </summary>
        private bool callaza_i_bZvysenieCenyVymazane;

        /// <summary>
        /// Deletes the row through _DeleteZhodnotenieDM and recalculates the asset card, reporting
        /// success only through callaza_i_bZvysenieCenyVymazane, which is cleared first. It joins a
        /// transaction the caller already opened, or opens one, and ends it itself, so a caller's
        /// earlier work is committed or undone together with the delete. The last argument is "V"
        /// from the delete button and "S" from the reversal path.
        /// </summary>
        private void CALLAZA_m_DeleteZvysenieCeny(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
        {
            callaza_i_bZvysenieCenyVymazane = false;
            try
            {
                ArrayList arFunctionParam = new ArrayList();
                arFunctionParam.Add(callaza_a_iPohybID);
                arFunctionParam.Add(callaza_a_iMajetokID);
                arFunctionParam.Add(callaza_a_sPriznak);

                // A transaction is started only when none is open, so the reversal path's journal
                // entry and copy share this one.
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA_ResultSP oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", arFunctionParam);

                // On a procedure error only the message is shown here; the finally block rolls the
                // open transaction back.
                if (oResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    // The card is recalculated inside the same transaction, so a failed
                    // recalculation undoes the delete as well.
                    oResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                    if (oResultSP.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        callaza_i_bZvysenieCenyVymazane = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteZvysenieCeny :: " + ex.Message);
            }
            finally
            {
                // A transaction still open here means an error path was taken; it is rolled back
                // together with anything the caller did in it.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// Deletes one document linked to the row. The document's sum is read first and kept in
        /// callaza_i_dZmenaSumyPohybu for CALLAZA_m_RefreshSumaPohybu("V"); if the sum select
        /// returns no row the field keeps its earlier value. A procedure error rolls back the
        /// caller's transaction, which is how CALLAZA_m_VymazDoklad learns of the failure.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                // The row id for the sum select is read from the item CALLAZA_EPOH@.
                string sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);
                sSelect = sSelect.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());
                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_dZmenaSumyPohybu = CALLAZA_m_ParseDecimal(callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                }

                ArrayList arFunctionParam = new ArrayList();
                arFunctionParam.Add(callaza_a_iMajetokID);
                arFunctionParam.Add("3");
                arFunctionParam.Add(callaza_a_iDokladID);
                arFunctionParam.Add("");

                CALLAZA_ResultSP oResultSP;
                oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", arFunctionParam);

                if (oResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + ex.Message);
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs _StornoKartaMajetku with the asset id, "2", the row id and the current user's
        /// signature, and returns true only when it reports no error. It neither starts nor ends a
        /// transaction, so its work belongs to the caller's.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool bIsOK = false;

            try
            {
                ArrayList arFunctionParam = new ArrayList();
                arFunctionParam.Add(callaza_a_iMajetokID);
                arFunctionParam.Add("2");
                arFunctionParam.Add(callaza_a_iPohybID);
                arFunctionParam.Add(CALLAZA_p_SboCompany.UserSignature);

                CALLAZA_ResultSP oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", arFunctionParam);

                if (oResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    bIsOK = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }

            return bIsOK;
        }

        /// <summary>
        /// Runs _VypocetNaKarte for the asset with the add-on code, the row's date, the given flag
        /// and the row's key as an integer. A transaction is opened if none is active and left open
        /// for the caller to commit or roll back. Exceptions are not thrown but returned as a new
        /// result carrying the exception message.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA_ResultSP oResultSP;
            try
            {
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                }

                ArrayList arFunctionParam = new ArrayList();
                arFunctionParam.Add(callaza_a_iMajetokID);
                arFunctionParam.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                arFunctionParam.Add(CALLAZA_p_DatumPohybu);
                arFunctionParam.Add(callaza_a_sPrepocetOdpisov);
                arFunctionParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));

                oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", arFunctionParam);
            }
            catch (Exception ex)
            {
                oResultSP = new CALLAZA_ResultSP();
                oResultSP.CALLAZA_p_ErrorMsg = ex.Message;
            }

            return oResultSP;
        }

        /// <summary>
        /// Returns the first column of the status select for the given key, or an empty string when
        /// no row exists. CALLAZA_m_VymazPohyb requires "N"; CALLAZA_m_PridajDoklad only needs a
        /// non-empty value, meaning the row is already stored.
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string sStatusPohybu = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                string sSelect = callaza_i_sDM_SelectSatusZvysenieCeny.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    sStatusPohybu = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return sStatusPohybu;
        }

        /// <summary>
        /// Save path for item "1". Checks run in a fixed order: mandatory items, date validity,
        /// account derivation, order against other rows' dates, the acquisition-date rule,
        /// depreciation months and remaining periods; the first failure's message is shown. Only
        /// then is a transaction opened. The method returns true only if the final commit happened,
        /// because the finally block rolls back any still-open transaction and forces false.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool bIsOK = false;

            try
            {
                string sErrorMsg = "";

                //overenie poli ktore maju property mandatory = true
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrorMsg))
                {
                    //overenie platnosti datumu
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out sErrorMsg))
                    {
                        //nastavenie uctov
                        if (CALLAZA_m_NastavenieUctov(out sErrorMsg))
                        {
                            //overenie podla datumov posledneho pohybu
                            if (CALLAZA_m_OverenieDatumovPohybov(out sErrorMsg, true))
                            {
                                //overenie platnosti roku z datumu pohybu, roku obstarania a dni odpisu
                                if (CALLAZA_m_OverenieDatumuNaRokObstarania(out sErrorMsg))
                                {
                                    //overenie datumov odpisov
                                    if (CALLAZA_m_KontrolaDatumuOdpisov(out sErrorMsg))
                                    {
                                        // Last check: when CALLAZA_HZPO is "Y", the new period
                                        // count must not be below the count returned by the
                                        // remaining-periods select.
                                        if (CALLAZA_m_OverenieRozne(out sErrorMsg, "PocetObdobiZostavajucich"))
                                        {
                                            // Started without a guard; every write from here until
                                            // the commit belongs to this one transaction.
                                            CALLAZA_p_SboCompany.StartTransaction();

                                            // When CALLAZA_m_ArchivaciaUdajov returns false
                                            // nothing is written and no further message is added;
                                            // the finally block rolls the transaction back.
                                            if (CALLAZA_m_ArchivaciaUdajov())
                                            {
                                                // Extra values written beside the changed items:
                                                // U_CALLAZA_PPOH is always set to "I", and while
                                                // CALLAZA_m_JeZauctovanieZvysenie returns false the
                                                // PZAU and LOCK fields are reset to "N".
                                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "I");
                                                if (!CALLAZA_m_JeZauctovanieZvysenie(out sErrorMsg))
                                                {
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                                }

                                                // An update whose error text contains -2039 is
                                                // retried up to CALLAZA_p_OpakujPar times with
                                                // growing waits, and any other result ends the loop.
                                                // With OpakujPar 3 the waits are 2000, 4000 and 6000
                                                // ms, after which the last error is kept.
                                                int callaza_a_iIteratePar = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                                CALLAZA_RecordResult callaza_o_RecordResult = null;

                                                while (callaza_a_iIteratePar > 0)
                                                {
                                                    callaza_o_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                                                    if (callaza_o_RecordResult.CALLAZA_p_IsError && callaza_o_RecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                    {
                                                        callaza_a_iIteratePar--;
                                                        Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_a_iIteratePar) * 2000);
                                                    }
                                                    else
                                                    {
                                                        callaza_a_iIteratePar = 0;
                                                    }
                                                }

                                                // The additive values are cleared whether or not the
                                                // update worked, so they never carry into a later
                                                // update.
                                                CALLAZA_p_AdditiveValues.Clear();

                                                if (callaza_o_RecordResult.CALLAZA_p_IsError)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_o_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                                else
                                                {
                                                    bIsOK = true;
                                                    // From here the row counts as stored;
                                                    // callaza_i_sIDPohyb is the id
                                                    // CALLAZA_m_OverenieDatumovPohybov passes to its
                                                    // date select.
                                                    callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                                    // CALLAZA_m_ZmenaUdajov must succeed for the commit
                                                    // to run; if it returns false the transaction stays
                                                    // open and the finally block rolls it back, turning
                                                    // the result into false.
                                                    if (CALLAZA_m_ZmenaUdajov())
                                                    {
                                                        // After the data change CALLAZA_EUPR1 takes the new
                                                        // count, so the "count changed" test in
                                                        // CALLAZA_m_ArchivaciaUdajov and
                                                        // CALLAZA_m_ZmenaUdajov is false on the next save
                                                        // unless the user edits again.
                                                        CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;
                                                        if (!CALLAZA_m_JeZauctovanieZvysenie(out sErrorMsg))
                                                        {
                                                            // The card is recalculated with flag "Y" only while
                                                            // CALLAZA_m_JeZauctovanieZvysenie returns false;
                                                            // otherwise the update is committed without it.
                                                            CALLAZA_ResultSP callaza_o_ResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                                                            if (callaza_o_ResultSP.CALLAZA_p_IsError)
                                                            {
                                                                bIsOK = false;
                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_o_ResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                            }
                                                            else
                                                            {
                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        }
                                                    }

                                                    if (bIsOK)
                                                    {
                                                        // The parent form is refreshed only after a
                                                        // committed save.
                                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // A transaction still open here means some step did not commit; rolling back and
                // forcing false keeps the returned value in line with the database.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    bIsOK = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return bIsOK;
        }

        /// <summary>
        /// Delete button. Only a row whose status is "N" can be deleted; otherwise a localized
        /// message is shown. Date validity, order against other rows' dates and the depreciation
        /// months must pass; the order check gets false, so the comparison with DatumPohybu is
        /// skipped. A successful delete refreshes the parent and closes this form.
        /// </summary>
        private void CALLAZA_m_VymazPohyb()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            // The "V" flag goes to the delete procedure; success is read from
                            // callaza_i_bZvysenieCenyVymazane because the method returns nothing.
                            CALLAZA_m_DeleteZvysenieCeny(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "V");
                            if (callaza_i_bZvysenieCenyVymazane)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                CALLAZA_p_SboForm.Close();
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Reversal button. Requires CALLAZA_m_JeZauctovanieZvysenie to return true, a valid date,
        /// zero from both later-dated selects and journal entry permission; it then opens
        /// CALLAZA_FDPUC and sets its CALLAZA_p_Storno. Nothing is booked here; the reversal itself
        /// is done by the public CALLAZA_m_SpracujZauctovanie with bStorno true. The finally block
        /// always unfreezes and updates the form.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_a_sMsg = "";
            string callaza_a_sSelect = "";
            try
            {
                if (CALLAZA_m_JeZauctovanieZvysenie(out callaza_a_sMsg))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_a_sMsg))
                    {
                        callaza_a_sSelect = callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        callaza_a_sSelect = callaza_a_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        // The first later-dated select must return "0"; any other first value
                        // shows message 01.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_a_sSelect) == "0")
                        {
                            // Only callaza_parameter2 is substituted in this template; a "0"
                            // result is needed to go on, otherwise message 02 is shown.
                            callaza_a_sSelect = callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_a_sSelect) == "0")
                            {

                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    CALLAZA_p_SboForm.Freeze(true);
                                    // The new form receives this form as its parent object.
                                    callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Opens CALLAZA_FZDOK for adding a document, but only once the row exists in the table;
        /// the flag and the row id are set before the form is created. Otherwise message 01 is
        /// shown.
        /// </summary>
        private void CALLAZA_m_PridajDoklad()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                callaza_i_bPressedPridajDoklad = true;
                callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Deletes the document chosen in CALLAZA_MDOK; it needs a parent and a selected document
        /// id. A transaction is opened first, and CALLAZA_m_DeleteDoklad rolls it back on failure,
        /// so a closed transaction afterwards means failure and the method returns quietly.
        /// Otherwise CALLAZA_m_RefreshSumaPohybu lowers the amount and ends the transaction, and
        /// the matrices and the parent are reloaded.
        /// </summary>
        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                if (CALLAZA_p_ParentFormFDPDM != null && callaza_i_sIdentifikatorMDOK != "")
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                    CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                    if (!CALLAZA_p_SboCompany.InTransaction)
                    {
                        return;
                    }
                    CALLAZA_m_RefreshSumaPohybu("V");

                    // The selection is cleared so a second press does not try to delete the same
                    // document again.
                    callaza_i_sIdentifikatorMDOK = "";
                    CALLAZA_m_RefreshDoklady();
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + ex.Message);
            }
        }
        #endregion

        #region "Handle Spolocne Metody Pohyby CU"

        /// <summary>
        /// Runs the date select with the converted CALLAZA_EDPOH value. "1" means valid; "0" sets
        /// message 01; any other value or no row returns false with an empty message. Exceptions
        /// become the message instead of being thrown.
        /// </summary>
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            bool bIsOK = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                string sDate = CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string callaza_a_sSelect = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", sDate);
                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSelect);

                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    string sResult = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if (sResult == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else if (sResult == "1")
                    {
                        bIsOK = true;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + ex.Message;
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return bIsOK;
        }

        /// <summary>
        /// Compares the row's date with MaxDatum and DatumPohybu returned for the asset. The date
        /// must be on or after MaxDatum and, when bOverDatumPohybu is true and DatumPohybu is not
        /// empty, also on or before DatumPohybu. If MaxDatum is the 10th and DatumPohybu the 20th
        /// of a month, the 15th passes, the 5th fails with 01 and the 25th with 02. No row returns
        /// false with no message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            bool bIsOK = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                string sDate = CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string callaza_a_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());

                // An empty row id becomes -1 so the select stays complete for a row without an id.
                callaza_a_sSelect = callaza_a_sSelect.Replace("callaza_parameter2", callaza_i_sIDPohyb.ToString() != "" ? callaza_i_sIDPohyb.ToString() : "-1");

                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSelect);

                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    // Both sides are converted to DateTime before comparing, so the order is by
                    // date, not by string.
                    DateTime dtDatumZvysenia = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDate));
                    DateTime dtMaxDatumPohybov = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                    string sDatumPohybu = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;


                    if (dtDatumZvysenia >= dtMaxDatumPohybov)
                    {
                        if (sDatumPohybu != "" && callaza_a_bOverDatumPohybu)
                        {
                            DateTime dtDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumPohybu));
                            if (dtDatumZvysenia <= dtDatumPohybu)
                            {
                                bIsOK = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                            }
                        }
                        else
                        {
                            bIsOK = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + ex.Message;
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return bIsOK;
        }

        /// <summary>
        /// Checks the row's date against the parent's acquisition date and the period end _DajUdaje
        /// returns for it. A date before acquisition always fails. After the period end,
        /// CALLAZA_CPSP values M, N and T pass; AB must fall before the first tax depreciation date
        /// when one exists; others fail. On or before the period end only Q passes. A procedure
        /// failure shows its error and returns false with an empty message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
        {
            bool bIsOK = false;
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                callaza_a_sErrorMessage = "";
                string sDatumObstarania = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                string sDatumPohybu = CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string sCasovyOdpisy = CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value;

                DateTime dtDatumObstarania = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumObstarania));
                DateTime dtDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumPohybu));
                DateTime dtDatumKonecObd;

                ArrayList arFunctionParam = new ArrayList();
                arFunctionParam.Add(sDatumObstarania);
                arFunctionParam.Add("1");
                CALLAZA_ResultSP oResultSP;
                oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", arFunctionParam);
                if (!oResultSP.CALLAZA_p_IsError && !oResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    dtDatumKonecObd = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(oResultSP.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));

                    //kontorla ci datum pohybu nie je ostarsi ako datum obstarania
                    if (dtDatumPohybu < dtDatumObstarania)
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03");
                    }
                    else if (dtDatumPohybu > dtDatumKonecObd) //datum pohybu je vačači ako dátum konca účtovného obdobia
                    {
                        if (sCasovyOdpisy == "M" || sCasovyOdpisy == "N" || sCasovyOdpisy == "T") //mesacne a nepravidelne , trvale preceneni
                        {
                            bIsOK = true;
                        }
                        else if (sCasovyOdpisy == "AB") //ručne
                        {
                            // For AB the tax depreciation select is read; no row or an empty
                            // DatumPrvehoDan lets the date pass.
                            callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
                            if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                            {
                                if (callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPrvehoDan"].CALLAZA_p_Value != "")
                                {
                                    DateTime dtDatumPrvehoOdpisu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPrvehoDan"].CALLAZA_p_Value));
                                    if (dtDatumPohybu < dtDatumPrvehoOdpisu)
                                    {
                                        bIsOK = true;
                                    }
                                    else
                                    {
                                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_04");
                                    }
                                }
                                else
                                {
                                    bIsOK = true;
                                }
                            }
                            else
                            {
                                bIsOK = true;
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_01");
                        }
                    }
                    else if (dtDatumPohybu <= dtDatumKonecObd)
                    {
                        if (sCasovyOdpisy == "Q")  //okamzite odpisy
                        {
                            bIsOK = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_02");
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + ex.Message;
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return bIsOK;
        }

        /// <summary>
        /// Groups extra checks by a type name; only "PocetObdobiZostavajucich" is handled, and any
        /// other name returns false with no message. With CALLAZA_HZPO not "Y" it passes. Otherwise
        /// the select's PocetObdobiZost is the minimum: for 10 returned, a CALLAZA_EUPR2 of 8 fails
        /// with %par1% replaced by 10, while 10 or 12 pass. No row returns false with no message.
        /// </summary>
        private bool CALLAZA_m_OverenieRozne(out string callaza_a_sErrorMessage, string callaza_a_sTyp)
        {
            bool bIsOK = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                // overuje ci počet zostávajú obdobia je mensi alebo rovny pocet obdobi ktore uz prebehli
                if (callaza_a_sTyp == "PocetObdobiZostavajucich")
                {
                    if (CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y")
                    {
                        string callaza_a_sSelect = callaza_i_sSelectPocetObdobiZostavajucich.Replace("callaza_parameter1", CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted);
                        callaza_a_sSelect = callaza_a_sSelect.Replace("callaza_parameter2", CALLAZA_p_DatumPohybu);
                        callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSelect);
                        if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                        {
                            if (CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted) < CALLAZA_m_ParseInt(callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value))
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieRozne_01");
                                callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);
                            }
                            else
                            {
                                bIsOK = true;
                            }
                        }
                    }
                    else
                    {
                        bIsOK = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OverenieRozne:: " + ex.Message);
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return bIsOK;
        }
        #endregion

        #region "Handle Zvysenie Ceny Majetku"

        /// <summary>
        /// Opens the account selection form CALLAZA_FZUO after recording which button was pressed,
        /// but only when CALLAZA_CPSP has a value; otherwise message 01 is shown. The form is
        /// frozen while the child form is created.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            if (CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        callaza_i_bPressed_ZvysenieCenyUctujMD = true;
                        break;

                    case "CALLAZA_BDAL":
                        callaza_i_bPressed_ZvysenieCenyUctujDAL = true;
                        break;
                }

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleUctovnictvo_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Public entry that books the journal entry and then either marks the row or, with
        /// bStorno, reverses it. Accounts are derived again first, and the entry and the follow-up
        /// writes share one transaction started here. Success is committed; any path that leaves
        /// the transaction open is rolled back in the finally block, which undoes the journal entry
        /// too. Exceptions are rethrown with the method name in front.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
        {
            bool bIsOK = false;

            try
            {
                if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    // Started without a guard: the journal entry, the mark and, when reversing,
                    // the copy and delete all run inside this transaction.
                    CALLAZA_p_SboCompany.StartTransaction();

                    CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno,
                        callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    // Without bStorno the row is marked after the entry is booked.
                    if (callaza_a_bStorno == false)
                    {
                        // CALLAZA_m_NastavPriznakZauctovania rolls back when its update fails, so
                        // a closed transaction here means failure and false is returned.
                        CALLAZA_m_NastavPriznakZauctovania();
                        if (!CALLAZA_p_SboCompany.InTransaction)
                        {
                            return bIsOK;
                        }
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }
                        bIsOK = true;
                        // The hidden item is set to "Y" before the lock helper runs, so the fields
                        // are disabled at once without reloading the form.
                        CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                        CALLAZA_m_SetItemsEnableZauctovane();
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                    else //ide o stornovanie pohybu
                    {
                        // Reversal: the row is first copied by _StornoKartaMajetku, then deleted
                        // with flag "S". The delete ends the shared transaction itself, committing
                        // on success and rolling back otherwise. Success is read from
                        // callaza_i_bZvysenieCenyVymazane; on success the parent is refreshed and
                        // this form closed.
                        if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            CALLAZA_m_DeleteZvysenieCeny(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "S");
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }

                            bIsOK = callaza_i_bZvysenieCenyVymazane;
                            if (bIsOK)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                CALLAZA_p_SboForm.Close();
                            }
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message);
            }
            finally
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); // if anything else rollback
                }
            }

            return bIsOK;
        }

        /// <summary>
        /// Booking button. With the form frozen, it checks that the row exists and that
        /// CALLAZA_m_JeZauctovanieZvysenie returns false, refuses when system-currency tracking and
        /// system-currency edit blocking are both on, and with journal entry permission opens
        /// CALLAZA_FDPUC. Nothing is booked here; the public CALLAZA_m_SpracujZauctovanie does
        /// that. The form is always unfrozen and updated at the end.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string sErrorMessage = "";

            try
            {
                //uzavrie hornu lystu
                CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();

                CALLAZA_p_SboForm.Freeze(true);

                if (CALLAZA_m_ExistPohybZvysenie(out sErrorMessage))
                {
                    if (!CALLAZA_m_JeZauctovanieZvysenie(out sErrorMessage))
                    {
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing) //ak je system v eurach povoli ucotvat len v eurach
                        {
                            CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                        }
                        else
                        {
                            if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            {
                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                            }
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Writes only the additive values: PZAU and LOCK as "Y" and the number from
        /// CALLAZA_m_GetInventarneCislo as IDOK; null as the changed items keeps other fields out
        /// of this update. The additive list and the stored number are cleared whatever the result.
        /// On failure the message is shown and the caller's transaction rolled back, which the
        /// caller detects through InTransaction.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);

            CALLAZA_RecordResult callaza_o_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);

            CALLAZA_p_AdditiveValues.Clear();
            callaza_i_sInternyDoklad = "";

            if (callaza_o_RecordResult.CALLAZA_p_IsError)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_o_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// Builds a two-line journal entry: a debit on CALLAZA_EMD1 against CALLAZA_EDAL1 and a
        /// matching credit the other way, both for the CALLAZA_ESUMA amount, with CALLAZA_ESUMSM as
        /// system amounts when tracking is on. Costing codes and project come from the parent per
        /// side when its flag is set and are blanked otherwise. The header gets the date, optional
        /// series, references and memo before both lines are added and the entry submitted.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1,
            bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
            // A new number is fetched for every entry; it is reused as Reference2 on header and
            // lines and later as the IDOK field in CALLAZA_m_NastavPriznakZauctovania.
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
            string sStorno = "";

            double dFMAmount = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
            double dSMAmount = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);

            // A reversal keeps the same sides and negates the amounts, so 1500 becomes -1500 on
            // both debit and credit, and puts a localized prefix in front of the memo.
            if (callaza_a_bStorno == true)
            {
                dFMAmount = (-1) * dFMAmount;
                dSMAmount = (-1) * dSMAmount;
                sStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }

            CALLAZA_JournalEntriesLine callaza_o_PrvyRiadok = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.CALLAZA_m_DEBIT);
            callaza_o_PrvyRiadok.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;  //debetny uct.
            callaza_o_PrvyRiadok.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;  //kreditny uct.
            
            callaza_o_PrvyRiadok.CALLAZA_p_Debit = dFMAmount;
            
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_o_PrvyRiadok.CALLAZA_p_DebitSys = dSMAmount;
            }

            //setup costing code
            if (callaza_a_bCostingCodeMD == true)
            {
                // With the debit-side flag the five costing codes are taken from the parent's
                // CALLAZA_EKST1 to CALLAZA_EKST5 items.
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value; //diznove stredisko
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value; //predmet cinnosti
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;  //zakazka
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
            }
            else
            {
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode = "";
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode2 = "";
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode3 = "";
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode4 = "";
                callaza_o_PrvyRiadok.CALLAZA_p_CostingCode5 = "";
            }

            //setup project code
            if (callaza_a_bProjectCodeMD == true)
            {
                callaza_o_PrvyRiadok.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;  //projekt
            }
            else
            {
                callaza_o_PrvyRiadok.CALLAZA_p_ProjectCode = "";
            }

            callaza_o_PrvyRiadok.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_o_PrvyRiadok.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_o_PrvyRiadok.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            // Line memo is the reversal prefix (empty when not reversing), the memo text from the
            // constructor and the CALLAZA_EIC value, in that order; the other line and the header
            // use the same text.
            callaza_o_PrvyRiadok.CALLAZA_p_LineMemo = sStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            //branch
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null)
            {
                // With branches enabled the branch id is the parent's CALLAZA_CBPL value parsed as
                // an integer.
                callaza_o_PrvyRiadok.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }

            // The credit line mirrors the debit line: same amount, accounts swapped, its own
            // costing and project flags.
            CALLAZA_JournalEntriesLine callaza_o_DruhyRiadok = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.CALLAZA_m_CREDIT);
            callaza_o_DruhyRiadok.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;  //kreditny uct.
            callaza_o_DruhyRiadok.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;  //debetny uct.
            
            callaza_o_DruhyRiadok.CALLAZA_p_Credit = dFMAmount;
           
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_o_DruhyRiadok.CALLAZA_p_CreditSys = dSMAmount;
            }

            //setup costing code
            if (callaza_a_bCostingCodeDAL == true)
            {
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value; //diznove stredisko
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value; //predmet cinnosti
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;  //zakazka
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
            }
            else
            {
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode = "";
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode2 = "";
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode3 = "";
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode4 = "";
                callaza_o_DruhyRiadok.CALLAZA_p_CostingCode5 = "";
            }

            //setup project code
            if (callaza_a_bProjectCodeDAL == true)
            {
                callaza_o_DruhyRiadok.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;  //projekt
            }
            else
            {
                callaza_o_DruhyRiadok.CALLAZA_p_ProjectCode = "";
            }

            callaza_o_DruhyRiadok.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_o_DruhyRiadok.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_o_DruhyRiadok.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            callaza_o_DruhyRiadok.CALLAZA_p_LineMemo = sStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            //branch
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null)
            {
                callaza_o_DruhyRiadok.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }

            CALLAZA_JournalEntries callaza_o_JournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
            // The posting date string is parsed once and the tax date is set to the same value.
            callaza_o_JournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            callaza_o_JournalEntries.CALLAZA_p_TaxDate = callaza_o_JournalEntries.CALLAZA_p_ReferenceDate;
            // A series of 0 means none was chosen, so no series is set on the entry.
            if (callaza_a_iSeries != 0)
            {
                callaza_o_JournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }

            callaza_o_JournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

            // The non-short-circuit | acts as a logical OR on bools: the header gets the parent's
            // project when either side uses it.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                callaza_o_JournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;  //projekt
            }
            else
            {
                callaza_o_JournalEntries.CALLAZA_p_ProjectCode = "";
            }

            callaza_o_JournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            callaza_o_JournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
            callaza_o_JournalEntries.CALLAZA_p_Memo = sStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            callaza_o_JournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_o_PrvyRiadok);
            callaza_o_JournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_o_DruhyRiadok);

            // The entry object is passed to its own add method after both lines are attached.
            callaza_o_JournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_o_JournalEntries);
        }

        /// <summary>
        /// Returns true when the first column of the check select for the asset is anything but
        /// "0". "0" sets message 01; no row returns false with no message, and an exception returns
        /// false with its text as the message.
        /// </summary>
        private bool CALLAZA_m_ExistPohybZvysenie(out string callaza_a_sErrorMessage)
        {
            bool bIsOk = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                string callaza_a_sSelect = callaza_i_sDM_SelectKontrolaZvysenia.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSelect);

                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        bIsOk = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZvysenie_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZvysenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return bIsOk;
        }

        /// <summary>
        /// Starts from true and returns false only when the check select's first column is exactly
        /// "0". A non-zero value also sets message 01, while no row or an exception keeps true, so
        /// a missing answer is handled like a non-zero one. Callers need false before booking,
        /// before resetting PZAU and LOCK and before changing the amount.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieZvysenie(out string callaza_a_sErrorMessage)
        {
            bool bIsOK = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                string callaza_a_sSelect = callaza_i_sDM_SelectKontrolaZauctovaniaZvysenia.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                callaza_a_sSelect = callaza_a_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSelect);

                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        bIsOK = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieZvysenie_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieZvysenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }

            return bIsOK;
        }
        #endregion

        #region "Handle Zvysenie Ceny Majetku 1.FORMULAR"

        /// <summary>
        /// When the CALLAZA_CPSP selection changes, the visible account fields are cleared and the
        /// defaults read in CALLAZA_m_LoadForm are written: plain codes into CALLAZA_EMD1 and
        /// CALLAZA_EDAL1, formatted ones into CALLAZA_EMD and CALLAZA_EDAL.
        /// </summary>
        private void CALLAZA_m_HandleComboCPSP(ItemEvent pVal)
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                if (pVal.ItemChanged)
                {
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;

                    CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = callaza_i_sZaradenieMD;
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_i_sZaradenieMDFormat;
                    CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = callaza_i_sZaradenieDAL;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_i_sZaradenieDALFormat;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCPSP :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Disables the editable and booking items when CALLAZA_HPZAU is "Y"; there is no branch
        /// that enables them again.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            if (CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_CPSP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDPOH", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
            }
        }

        /// <summary>
        /// Public; reloads the document list for the current row id. Both matrices are cleared
        /// first, so lines of a previously chosen document disappear, then the document matrix is
        /// filled, currency columns are added and the matrix refreshed. Nothing happens without a
        /// parent or a row id.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "")
            {
                CALLAZA_Matrix callaza_a_MatrixDoklady = CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA_Matrix callaza_a_MatrixPolozky = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                CALLAZA_p_SboForm.Freeze(true);

                callaza_a_MatrixPolozky.CALLAZA_m_Clear();
                callaza_a_MatrixDoklady.CALLAZA_m_Clear();

                string sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);
                // The document matrix is filled from the documents select substituted with the
                // current row id.
                callaza_a_MatrixDoklady.CALLAZA_m_SetMatrixFromDataSupply(sSelect);
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                callaza_a_MatrixDoklady.CALLAZA_m_SelectionModeAuto();
                callaza_a_MatrixDoklady.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Fills the account items CALLAZA_EMD1 and CALLAZA_EDAL1 from the visible fields
        /// CALLAZA_EMD and CALLAZA_EDAL. Both targets are cleared first; if neither source is
        /// mandatory the method passes with them empty. With account segmentation each mandatory
        /// source is looked up by SQL; without it the values are copied as they are. Exceptions
        /// become the error message.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool bIsOK = false;
            callaza_a_sErrorMessage = "";

            // Each row pairs a target item with its source item; aArr.Length is 4 for this 2 by 2
            // array, so Length / 2 gives the 2 rows the loops visit.
            string[,] aArr = new string[,] { { "CALLAZA_EMD1", "CALLAZA_EMD" }, { "CALLAZA_EDAL1", "CALLAZA_EDAL" } };

            Hashtable htFUnction = new Hashtable();

            try
            {
                for (int i = 0; i < aArr.Length / 2; i++)
                {
                    CALLAZA_p_Items[aArr[i, 0]].CALLAZA_p_Value = "";
                    if (CALLAZA_p_Items[aArr[i, 1]].CALLAZA_p_Mandatory)
                    {
                        // Only mandatory sources are recorded; the table is used as a set of
                        // source UIDs to look up.
                        htFUnction.Add(aArr[i, 1], "");
                    }
                }

                if (htFUnction.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation) // ak je oddelovač
                    {
                        // The separator placeholder is substituted in the stored template itself,
                        // so later calls find it already replaced.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        string sSelect = "";
                        string sSelecti = "";
                        string sSelect_I = "";
                        for (int i = 0; i < aArr.Length / 2; i++)
                        {
                            if (htFUnction.ContainsKey(aArr[i, 1]))
                            {
                                // Each mandatory source adds one select carrying its value, with
                                // single quotes doubled, and its target UID; every part after the
                                // first is prefixed with UNION. With both sources mandatory the
                                // query is the CALLAZA_EMD1 select, UNION, then the CALLAZA_EDAL1
                                // select.
                                sSelecti = sSelect_I + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", (CALLAZA_p_Items[aArr[i, 1]].CALLAZA_p_Value ?? "").Replace("'", "''"));
                                sSelecti = sSelecti.Replace("callaza_ItemUIDOut", aArr[i, 0]);

                                sSelect = sSelect + sSelecti;
                                sSelect_I = " UNION ";
                            }
                        }

                        System.Data.DataTable dtAcctCodes = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                        if (dtAcctCodes != null)
                        {
                            // Exactly one row per mandatory source is required; fewer or more rows
                            // set message 01.
                            if (dtAcctCodes.Rows.Count == htFUnction.Count)
                            {
                                for (int i = 0; i < aArr.Length / 2; i++)
                                {
                                    if (htFUnction.ContainsKey(aArr[i, 1]))
                                    {
                                        // Each target takes the AcctCode of the row whose ItemUID
                                        // column names it.
                                        CALLAZA_p_Items[aArr[i, 0]].CALLAZA_p_Value = dtAcctCodes.Select("ItemUID='" + aArr[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                bIsOK = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else // ak nie je oddelovač
                    {
                        // Without segmentation both targets are copied even if only one source is
                        // mandatory.
                        for (int i = 0; i < aArr.Length / 2; i++)
                        {
                            CALLAZA_p_Items[aArr[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[aArr[i, 1]].CALLAZA_p_Value;
                        }
                        bIsOK = true;
                    }
                }
                else
                {
                    bIsOK = true;
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
            }

            return bIsOK;
        }

        /// <summary>
        /// Shows the localized message for the given key and keeps its text in callaza_i_sErrMsg.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, callaza_a_sMsg);
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message);
            }
        }

        /// <summary>
        /// Parses the given date item when it has a value. On a user edit (bLoad false) the date is
        /// written into CALLAZA_EUPOD through CALLAZA_m_ConvertDateTimeToSap; on load CALLAZA_EUPOD
        /// keeps what was read. A failure is rethrown with the method name in front.
        /// </summary>
        private void CALLAZA_m_NastavDatumUplatnenia(string callaza_a_sItemUID, bool callaza_a_bLoad)
        {
            try
            {
                if (CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted != "")
                {
                    DateTime dtDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted));

                    if (!callaza_a_bLoad)
                    {
                        CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(dtDatumPohybu);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NastavDatumUplatnenia :: " + ex.Message);
            }
        }

        /// <summary>
        /// With CALLAZA_HZPO "Y" the new period count CALLAZA_EUPR2 becomes editable; otherwise it
        /// is reset to the stored count in CALLAZA_EUPR1 and locked, so unticking discards an
        /// edited value.
        /// </summary>
        private void CALLAZA_m_SetItemsEnablePocetObdobi()
        {
            if (CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", true);
            }
            else
            {
                CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value;
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
            }
        }

        /// <summary>
        /// Recomputes the date range from CALLAZA_ECOOD and the count in CALLAZA_EUPR2. With "U" at
        /// least 1 period is needed, with any other value 12; fewer shows message 02 with that
        /// minimum. An empty start date shows message 03, and a count whose parsing throws shows
        /// message 01.
        /// </summary>
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy, bool callaza_a_bZmenaDatumuPohybu)
        {
            string sPocetObdobi = "";
            string sDatumOdpisuOd = "";
            try
            {
                sDatumOdpisuOd = CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;
                if (sDatumOdpisuOd != string.Empty)
                {
                    int iPocetObdobi = 0;
                    try
                    {
                        sPocetObdobi = CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;
                        iPocetObdobi = CALLAZA_m_ParseInt(sPocetObdobi);
                    }
                    catch
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_01"), 1, "", "", "");
                        return;
                    }
                    // Example: with "U" and a count of 0 the minimum is 1, so message 02 is shown
                    // with %par1% replaced by 1.
                    int iIterateValue = callaza_a_sOdpisy == "U" ? 1 : 12;

                    if (iPocetObdobi >= iIterateValue)
                    {
                        string sDatumOdpisuDo = "";

                        if (callaza_a_sOdpisy == "U")
                        {
                            // The end date is derived from the unchanged start and the full count
                            // before the start is recomputed with a count of 1; swapping these two
                            // calls would base the end on the new start.
                            sDatumOdpisuDo = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(sDatumOdpisuOd, iPocetObdobi, false);
                            sDatumOdpisuOd = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(sDatumOdpisuOd, 1, false);

                            CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted = sDatumOdpisuOd;
                            CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted = sDatumOdpisuDo;
                        }

                        // Runs for either kind once the count is large enough, even though only
                        // the "U" branch changes the dates.
                        CALLAZA_m_ModeUpdate();
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", iIterateValue.ToString());
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_03"), 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetCasovehoPlanu :: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the two amounts consistent through the rate in CALLAZA_EKURZ. From "FM" the system
        /// amount is the local amount divided by the rate, so 1000 at 25 gives 40, rounded to the
        /// totals accuracy; a zero rate gives 0. From "SM" the local amount is the system amount
        /// times the rate, so 40 at 25 gives 1000. Any other code does nothing.
        /// </summary>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena)
        {
            try
            {
                decimal callaza_o_ppmRateMD, callaza_o_FMAmount, callaza_o_SMAmount;

                callaza_o_ppmRateMD = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);

                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        //v lokalnej mene
                        callaza_o_FMAmount = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);

                        //v systemovej mene
                        if (callaza_o_ppmRateMD != 0)
                        {
                            callaza_o_SMAmount = callaza_o_FMAmount / callaza_o_ppmRateMD;
                            callaza_o_SMAmount = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_o_SMAmount, callaza_i_iAccuracy);
                        }
                        else
                        {
                            callaza_o_SMAmount = 0;
                        }
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = callaza_o_SMAmount.ToString(); 
                        break;

                    case "SM":
                        //v systemovej mene
                        callaza_o_SMAmount = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);

                        //v lokalnej mene
                        callaza_o_FMAmount = callaza_o_SMAmount * callaza_o_ppmRateMD;
                        callaza_o_FMAmount = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_o_FMAmount, callaza_i_iAccuracy);
                        CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = callaza_o_FMAmount.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
            }
        }

        /// <summary>
        /// Requires the row's month to come after both the last accounting and the last tax
        /// depreciation month. The converted date must start with a four-digit year and a two-digit
        /// month. A check passes when its last year or month is empty or "0", when its last month
        /// is earlier in the same year, or when its last year is earlier. For a row in month 5, a
        /// last month 4 of that year passes and 5 fails.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            bool bIsOk = false;
            bool bIsOkDan = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_o_Data = null;
            string sDalsiText = "";
            string sLogovanieChyb = "";
            try
            {

                string callaza_a_sDatumPohybu = CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string callaza_a_sDatumPohybuRok = callaza_a_sDatumPohybu.Substring(0, 4);
                string callaza_a_sDatumPohybuMesiac = callaza_a_sDatumPohybu.Substring(4, 2);
                // A single leading zero is dropped for the message text, so "05" becomes "5";
                // LastIndexOf gives 1 for "10", which is kept.
                if (callaza_a_sDatumPohybuMesiac.LastIndexOf("0") == 0)
                {
                    callaza_a_sDatumPohybuMesiac = callaza_a_sDatumPohybuMesiac.Replace("0", "");
                }

                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaUctovnychOdpisov);
                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    string sRokPoslUcto = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
                    string sMesiacPoslUcto = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;
                    if (sMesiacPoslUcto != "" && sMesiacPoslUcto != "0" && sRokPoslUcto != "" && sRokPoslUcto != "0") // posledný uctovný odpis musi byť rozdielny od nuly
                    {
                        // Months are compared as numbers only when the years are equal; any
                        // earlier last year passes regardless of month.
                        if ((sRokPoslUcto == callaza_a_sDatumPohybuRok && Convert.ToInt16(sMesiacPoslUcto) < Convert.ToInt16(callaza_a_sDatumPohybuMesiac)) || Convert.ToInt16(sRokPoslUcto) < Convert.ToInt16(callaza_a_sDatumPohybuRok))
                        {
                            bIsOk = true;
                        }
                        else
                        {
                            sLogovanieChyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            sLogovanieChyb = sLogovanieChyb.Replace("%par1%", callaza_a_sDatumPohybuMesiac);
                            sLogovanieChyb = sLogovanieChyb.Replace("%par2%", callaza_a_sDatumPohybuRok);
                            sLogovanieChyb = sLogovanieChyb.Replace("%par3%", sMesiacPoslUcto);
                            sLogovanieChyb = sLogovanieChyb.Replace("%par4%", sRokPoslUcto);

                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sDalsiText + sLogovanieChyb;
                            // A second message, if any, is separated from the first by a blank
                            // line.
                            sDalsiText = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        bIsOk = true;
                    }
                }

                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    string sRokPoslUcto = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
                    string sMesiacPoslUcto = callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;
                    if (sMesiacPoslUcto != "" && sMesiacPoslUcto != "0" && sRokPoslUcto != "" && sRokPoslUcto != "0") // posledný danovy odpis musi byť rozdielny od nuly 
                    {
                        if ((sRokPoslUcto == callaza_a_sDatumPohybuRok && Convert.ToInt16(sMesiacPoslUcto) < Convert.ToInt16(callaza_a_sDatumPohybuMesiac)) || Convert.ToInt16(sRokPoslUcto) < Convert.ToInt16(callaza_a_sDatumPohybuRok))
                        {
                            bIsOkDan = true;
                        }
                        else
                        {
                            sLogovanieChyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            sLogovanieChyb = sLogovanieChyb.Replace("%par1%", callaza_a_sDatumPohybuMesiac);
                            sLogovanieChyb = sLogovanieChyb.Replace("%par2%", callaza_a_sDatumPohybuRok);
                            sLogovanieChyb = sLogovanieChyb.Replace("%par3%", sMesiacPoslUcto);
                            sLogovanieChyb = sLogovanieChyb.Replace("%par4%", sRokPoslUcto);

                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sDalsiText + sLogovanieChyb;
                        }
                    }
                    else
                    {
                        bIsOkDan = true;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + ex.Message;
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }
            // Both flags start false, so a select that returns no row fails the whole check.
            return bIsOk && bIsOkDan;

        }

        /// <summary>
        /// Archives the card data before an update. When the card select found no rows at load the
        /// result is false, which stops the save. With rows, _Archivacia runs only when CALLAZA_CUP
        /// is "3", CALLAZA_HZPO is "Y" and the period count was changed; otherwise the method
        /// passes without a call.
        /// </summary>
        private bool CALLAZA_m_ArchivaciaUdajov()
        {
            bool bIsOk = false;
            try
            {
                //ide o update udajov v archive udajov
                if (callaza_i_iUdajeKartyCount > 0)
                {
                    //podmienka ze ide o rovnomerne trvale 
                    if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" && CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value)
                    {
                        ArrayList arFunctionParam = new ArrayList();
                        arFunctionParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                        arFunctionParam.Add("1");
                        arFunctionParam.Add("");
                        // The fourth argument packs the user signature, the row key and A wrapped
                        // in doubled single quotes into one comma-separated string.
                        arFunctionParam.Add(CALLAZA_p_SboCompany.UserSignature + "," + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''A''");
                        CALLAZA_ResultSP oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", arFunctionParam);
                        if (oResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            bIsOk = true;
                        }
                    }
                    else
                    {
                        bIsOk = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + ex.Message);
            }
            return bIsOk;
        }

        /// <summary>
        /// Reruns the card select substituted at load and, under the same three conditions as
        /// CALLAZA_m_ArchivaciaUdajov, calls _ZmenUdaje with the new count, the CALLAZA_EUPOD date,
        /// the row key and A joined by semicolons. Without those conditions it passes without a
        /// call; with no card rows it returns false, which makes the save roll back.
        /// </summary>
        private bool CALLAZA_m_ZmenaUdajov()
        {
            bool bIsOk = false;
            CALLAZA_DataSupply callaza_o_Data = null;
            try
            {
                //ide o update udajov v archive udajov
                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);
                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                {
                    ArrayList arFunctionParam = new ArrayList();
                    arFunctionParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                    arFunctionParam.Add("1");
                    arFunctionParam.Add(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" && CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value)
                    {
                        arFunctionParam.Add("2");
                        arFunctionParam.Add(CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted + ";" + CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted + ";" + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");
                        CALLAZA_ResultSP oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_ZmenUdaje", arFunctionParam);
                        if (oResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            bIsOk = true;
                        }
                    }
                    else
                    {
                        bIsOk = true;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZmenaUdajov :: " + ex.Message);
            }
            finally
            {
                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }


            return bIsOk;
        }

        /// <summary>
        /// Adjusts the stored amount after a document is added ("P") or deleted ("V"), writes SUMA
        /// and SUMSM, recalculates the card and ends the transaction. When
        /// CALLAZA_m_JeZauctovanieZvysenie returns true nothing is changed and only the remembered
        /// deleted sum is reset. The finally block commits any still-open transaction, so on that
        /// path the deletion begun by CALLAZA_m_VymazDoklad is kept.
        /// </summary>
        public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
        {
            CALLAZA_DataSupply callaza_o_Data = null;
            decimal iSumaDokladu = 0;
            try
            {
                if (!CALLAZA_m_JeZauctovanieZvysenie(out callaza_i_sErrMsg))
                {
                    switch (callaza_a_sZmena)
                    {
                        case "P": //ide o vytvorenie noveho dokladu
                            // For "P" the new document's sum is added to the current amount, so
                            // 1000 plus 250 gives 1250, and the system amount is recomputed.
                            if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "" && callaza_i_sIDDokladu != "")
                            {
                                string callaza_a_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", callaza_i_sIDPohyb);
                                callaza_a_sSelect = callaza_a_sSelect.Replace("callaza_parameter2", callaza_i_sIDDokladu);
                                callaza_o_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSelect);
                                if (callaza_o_Data.CALLAZA_p_Rows.Count > 0)
                                {
                                    iSumaDokladu = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(callaza_o_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);

                                    if (iSumaDokladu > 0)
                                    {
                                        CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = iSumaDokladu.ToString();
                                        CALLAZA_m_VypocitajCenu("FM");
                                    }
                                }
                            }
                            // The document id is cleared even when it was not used.
                            CALLAZA_p_IDDokladu = "";
                            break;

                        case "V": //ide o vymazanie dokladu
                            // For "V" the sum saved by CALLAZA_m_DeleteDoklad is subtracted, so
                            // 1000 minus 400 leaves 600; a result of 0 or below leaves the items
                            // unchanged.
                            iSumaDokladu = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) - callaza_i_dZmenaSumyPohybu;
                            if (iSumaDokladu > 0)
                            {
                                CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = iSumaDokladu.ToString();
                                CALLAZA_m_VypocitajCenu("FM");
                            }
                            break;
                    }

                    //kontrola ci dostava nenuta hodnotu tak sa kontrola vynechava lebo sa vykonala ina akcia
                    if (iSumaDokladu > 0)
                    {
                        // Only a positive amount is written; the system amount is written as it
                        // stands after CALLAZA_m_VypocitajCenu, and null changed-items keeps other
                        // fields out of this update.
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", iSumaDokladu.ToString());
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", callaza_i_sUserTableName, "U_CALLAZA_SUMSM", CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted).ToString());

                        CALLAZA_RecordResult callaza_o_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);
                        CALLAZA_p_AdditiveValues.Clear();

                        if (callaza_o_RecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_o_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            // The card is recalculated with flag "Y"; its failure rolls back the
                            // transaction, which also undoes a document deletion.
                            CALLAZA_ResultSP oResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                            if (oResultSP.CALLAZA_p_IsError)
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                }
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                            else
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                }
                            }
                        }

                        // The form returns to OK mode after the write, whatever its result.
                        CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        // A zero or negative amount rolls back the open transaction, which also
                        // undoes a document deletion, and shows message 01.
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RefreshSumaPohybu_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // Reset so a stale deleted sum is not subtracted later.
                    callaza_i_dZmenaSumyPohybu = 0;
                }
            }
            catch (Exception ex)
            {
                //nejake rollback zabezpecenie v pripade errora 
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    // An exception rolls back first, so the commit in the finally block finds no
                    // transaction to commit.
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + ex.Message);
            }
            finally
            {
                //zabezpecenie spravnej transakcie
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }

                if (callaza_o_Data != null)
                {
                    callaza_o_Data.Dispose();
                }
            }
        }
        #endregion
    }
}
