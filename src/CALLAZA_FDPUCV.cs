/*
 * Posting dialog opened from a CALLAZA_FDPDMV or CALLAZA_FDPDMCV form. The constructor records
 * which of the two is the parent and reads the SQL texts it needs. On form load the dialog copies
 * values, memo texts and the date from that parent, fills further items from two settings queries
 * keyed by the parent's CALLAZA_EKY_TabQU value, and enables, disables, shows or hides fields. The
 * CALLAZA_EDU date drives the CALLAZA_CSER series combo, which is queried again whenever that date
 * changes. Pressing CALLAZA_BZAU checks mandatory items, asks for confirmation and hands the
 * checkbox flags, series, date and three entered values to the parent's
 * CALLAZA_m_SpracujZauctovanie, which returns whether posting succeeded.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base.Item;
using CALLAZA.Base.Log;
using CALLAZA.Base.Message;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Grid;
using CALLAZA.Base.Libr;
using CALLAZA.Base.Matrix;

namespace CALLAZA.MAJETOK {
    /// <summary>
    /// Zauctovanie pohybu majetku
    /// </summary>
    public class CALLAZA_FDPUCV : CALLAZA.Base.Form.CALLAZA_Form {
        /// <summary>
        /// Reversal flag, written only through the CALLAZA_p_Storno setter; it is passed to the
        /// parent's posting call, and when true the parent form is closed together with this
        /// dialog.
        /// </summary>
        private bool callaza_i_bStorno;
        /// <summary>
        /// Stays false unless the load finds UseMltDims set to N, the PomerneUctovanieSTR setting
        /// set to Y, and CALLAZA_m_StrediskoJePPR returning true for the parent's key.
        /// </summary>
        private bool callaza_i_bStrediskoJePPR;
        /// <summary>
        /// At most one of this and the next field is set, chosen by the parent's exact type name;
        /// the load, the posting and the closing steps each test them for null.
        /// </summary>
        private CALLAZA_FDPDMV callaza_i_clsFDPDMV;
        private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Shared message buffer: CALLAZA_m_TestMandatoryItems writes the mandatory-field error
        /// into it, and CALLAZA_m_ZauctujPohyb reuses it for the confirmation text and the result
        /// messages.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Defaults to true; only a CALLAZA_FDPDMV parent overwrites it during load, and when it is
        /// false the load hides the second block of posting fields.
        /// </summary>
        private bool callaza_i_bZauctujZostatkovuCenu = true;
        /// <summary>
        /// True until CALLAZA_m_LoadForm ends; while true, a change of CALLAZA_EDU reloads the
        /// series but does not click the combo.
        /// </summary>
        private bool callaza_i_bLoadForm = true;
        /// <summary>
        /// SQL texts read once in the constructor; both still contain the placeholder
        /// callaza_parameter, which the load replaces with the parent's CALLAZA_EKY_TabQU value,
        /// and both stay empty for a parent of neither known type.
        /// </summary>
        private string callaza_i_sSelectNastaveniaPohybuCelk = "";
        private string callaza_i_sSelectNastaveniaPohybuZostat = "";
        /// <summary>
        /// Series query; its placeholder is replaced by the converted CALLAZA_EDU date each time
        /// the CALLAZA_CSER list is rebuilt.
        /// </summary>
        private string callaza_i_sSelectSeries = "";

        /// <summary>
        /// Konstruktor okna
        /// </summary>
        /// <param name="callaza_a_clsAddOn">AddOn</param>
        /// <param name="callaza_a_sFormName">Nazov okna</param>
        /// <param name="callaza_a_ParentObject">Rodicoske okno</param>
        public CALLAZA_FDPUCV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
                : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject) {
            // The add-on must be stored before CALLAZA_m_SettingFormSelects runs, because
            // CALLAZA_p_Bussiness reads this field and would throw a NullReferenceException if it
            // were still null.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The parent is resolved before the queries are read; both steps depend only on
            // CALLAZA_p_ParentObject.
            CALLAZA_m_SettingParentForms();

            CALLAZA_m_SettingFormSelects();
        }

        private void CALLAZA_m_SettingParentForms() {
            // Matches on the exact full type name, so a subclass of either parent form leaves both
            // fields null, and a later posting attempt then ends with the failure message.
            if (CALLAZA_p_ParentObject != null) {
                string sParentObjectTypeFullName = CALLAZA_p_ParentObject.GetType().FullName;
                switch (sParentObjectTypeFullName) {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        callaza_i_clsFDPDMV = (CALLAZA_FDPDMV)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        callaza_i_clsFDPDMCV = (CALLAZA_FDPDMCV)CALLAZA_p_ParentObject;
                        break;
                    default:
                        break;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects() {
            // Without a parent nothing is read and all three query texts stay empty.
            if (CALLAZA_p_ParentObject != null) {
                string sParentObjectTypeFullName = CALLAZA_p_ParentObject.GetType().FullName;
                // Both known parent types read the same two settings queries; an unknown parent
                // leaves them empty.
                switch (sParentObjectTypeFullName) {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        callaza_i_sSelectNastaveniaPohybuCelk = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, (int)CALLAZA_FDPUCVe_SQLSources.CALLAZA_SFFPU_COMPPOSTINGSALL);
                        callaza_i_sSelectNastaveniaPohybuZostat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, (int)CALLAZA_FDPUCVe_SQLSources.CALLAZA_SFFPU_COMPPOSTINGSTMV);
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        callaza_i_sSelectNastaveniaPohybuCelk = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, (int)CALLAZA_FDPUCVe_SQLSources.CALLAZA_SFFPU_COMPPOSTINGSALL);
                        callaza_i_sSelectNastaveniaPohybuZostat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, (int)CALLAZA_FDPUCVe_SQLSources.CALLAZA_SFFPU_COMPPOSTINGSTMV);
                        break;
                    default:
                        break;
                }
                // The series query is read for any parent, known type or not.
                callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, (int)CALLAZA_FDPUCVe_SQLSources.CALLAZA_SFFPU_SERIES);
            }
        }


        public CALLAZA_AddOn CALLAZA_p_AddOn {
            get {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Dereferences the stored add-on on every access, so it is usable only after the
        /// constructor has assigned callaza_i_clsAddOn.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness {
            get {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Null unless the parent's type name is exactly CALLAZA.MAJETOK.CALLAZA_FDPDMV.
        /// </summary>
        public CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV {
            get {
                return callaza_i_clsFDPDMV;
            }
        }

        public CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV {
            get {
                return callaza_i_clsFDPDMCV;
            }
        }

        /// <summary>
        /// Write-only. Stores the flag and mirrors it into the item CALLAZA_HST as the text True or
        /// False.
        /// </summary>
        public bool CALLAZA_p_Storno {
            set {
                callaza_i_bStorno = value;
                CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HST.ToString()].CALLAZA_p_Value = callaza_i_bStorno.ToString();

                // When set to true, prefixes a localized text to TP and TVP as they stand at that
                // moment. CALLAZA_m_LoadForm assigns both fields outright, so a prefix added
                // before the form load is replaced, and setting true twice adds the prefix twice.
                if (callaza_i_bStorno) {
                    string sSubtitle = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                        , CALLAZA_p_FormName
                        , "CALLAZA_p_Storno_01"
                        );

                    CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TP.ToString()].CALLAZA_p_Value =
                        sSubtitle + CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TP.ToString()].CALLAZA_p_Value;
                    CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TVP.ToString()].CALLAZA_p_Value =
                        sSubtitle + CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TVP.ToString()].CALLAZA_p_Value;
                }
            }
        }

        /// <summary>
        /// False until the load's PPR check sets it; read-only for callers.
        /// </summary>
        public bool CALLAZA_p_StrediskoJePPR {
            get {
                return callaza_i_bStrediskoJePPR;
            }
        }


        //Po nacitani formulara
        protected override void CALLAZA_m_FormLoadEvent() {
            // Items are filled and adjusted first, then the base form handles the load event.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Udalost po kliknuti na objekt na formulary
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
            string sItemUID = pVal.ItemUID;

            switch (sItemUID) {
                case "CALLAZA_BZAU"://zauctovat pohyb
                    // Posting starts only when every mandatory item is filled; otherwise the text
                    // the test wrote into callaza_i_sErrMsg is shown in a message box with one
                    // button.
                    if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg)) {
                        // CALLAZA_m_ZauctujPohyb closes this form in its finally block, so the
                        // base handler below runs after Close has been called.
                        CALLAZA_m_ZauctujPohyb();
                    } else {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                    break;
                default:
                    break;
            }

            // Runs for every item, CALLAZA_BZAU included, so the base handler sets BubbleEvent.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }


        //Udalost, ktora sa vyvola po ukonceni hodnoty na objekte
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
            string sItemUID = pVal.ItemUID;

            switch (sItemUID) {
                case "CALLAZA_EDU":
                    // Only an actual change of the posting date reloads the series, because the
                    // series query takes that date as its parameter.
                    if (pVal.ItemChanged) {
                        CALLAZA_m_NacitanieSeries();

                        // During the initial load the flag is still true and no click happens;
                        // afterwards CALLAZA_m_Click is called on the combo only when it offers
                        // more than one value.
                        if (!callaza_i_bLoadForm) {
                            if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_SboComboBox.ValidValues.Count > 1) {
                                CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_m_Click();
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // The base validate handler runs for every item after the date handling above.
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Nacita formular
        /// </summary>
        private void CALLAZA_m_LoadForm() {
            // Copies the parent's values into the dialog, fills more items from the settings
            // queries, then sets enabled and visible states. The order matters: CALLAZA_EDU is set
            // from the parent before the series reload uses it, and the cost-center and project
            // checks run only after SetItemsValuesFromRecord has run. The finally block clears
            // callaza_i_bLoadForm even when loading throws.
            CALLAZA_DataSupply c_Query = null;
            string sSelectNastaveniaPohybuCelk = "";
            string sSelectNastaveniaPohybuZostat = "";
            string sLinkTabQU = "";

            try {
                // Passes false to all six toolbar switches for this dialog.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                if (CALLAZA_p_ParentObject != null) {
                    if (CALLAZA_p_ParentFormFDPDMV != null) {
                        // This key replaces callaza_parameter in both settings queries and is
                        // passed to the PPR check; it stays empty when the parent is of neither
                        // known type.
                        sLinkTabQU = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ForeignKeysItems[(int)FDPDMVe_Items_Keys.CALLAZA_EKY_TabQU].CALLAZA_p_Value;

                        sSelectNastaveniaPohybuCelk =
                            callaza_i_sSelectNastaveniaPohybuCelk.Replace("callaza_parameter", sLinkTabQU);
                        sSelectNastaveniaPohybuZostat =
                            callaza_i_sSelectNastaveniaPohybuZostat.Replace("callaza_parameter", sLinkTabQU);

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EMD1.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EMD.ToString()].CALLAZA_p_Value;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ED1.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EDAL.ToString()].CALLAZA_p_Value;

                        // TP is the parent's CALLAZA_p_MemoJE1 followed directly by its
                        // CALLAZA_EIC value, and TVP below is built the same way from
                        // CALLAZA_p_MemoJE2, with no separator added.
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TP.ToString()].CALLAZA_p_Value =
                            CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_MemoJE1 + CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EIC.ToString()].CALLAZA_p_Value;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EMD2.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EPMD.ToString()].CALLAZA_p_Value;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ED2.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EPDL.ToString()].CALLAZA_p_Value;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TVP.ToString()].CALLAZA_p_Value =
                            CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_MemoJE2 + CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EIC.ToString()].CALLAZA_p_Value;

                        // Only this parent type decides whether the second block of posting fields
                        // is shown; with a CALLAZA_FDPDMCV parent the field keeps its default of
                        // true.
                        callaza_i_bZauctujZostatkovuCenu = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ZauctujZostatkovuCenu;

                        // Setting CALLAZA_EDU here gives the series reload below the parent's
                        // date.
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EDU.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items[FDPDMVe_Items.CALLAZA_EDVM.ToString()].CALLAZA_p_Value;
                    }

                    if (CALLAZA_p_ParentFormFDPDMCV != null) {
                        sLinkTabQU = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ForeignKeysItems[(int)FDPDMCVe_Items_Keys.CALLAZA_EKY_TabQU].CALLAZA_p_Value;
                        // For a CALLAZA_FDPDMCV parent, the form title and the captions of
                        // CALLAZA_LEV and CALLAZA_LZC are replaced by localized texts. The values
                        // are then copied the same way as for the other parent.
                        string sSubtitle = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                        , CALLAZA_p_FormName
                        , "CALLAZA_m_LoadForm_01"
                        );

                        CALLAZA_p_SboForm.Title = sSubtitle;

                        sSubtitle = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                        , CALLAZA_p_FormName
                        , "CALLAZA_m_LoadForm_02"
                        );
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LEV.ToString()].CALLAZA_p_SboStaticText.Caption = sSubtitle;

                        sSubtitle = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                        , CALLAZA_p_FormName
                        , "CALLAZA_m_LoadForm_03"
                        );
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LZC.ToString()].CALLAZA_p_SboStaticText.Caption = sSubtitle;

                        sSelectNastaveniaPohybuCelk =
                            callaza_i_sSelectNastaveniaPohybuCelk.Replace("callaza_parameter", sLinkTabQU);
                        sSelectNastaveniaPohybuZostat =
                            callaza_i_sSelectNastaveniaPohybuZostat.Replace("callaza_parameter", sLinkTabQU);

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EMD1.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EMD.ToString()].CALLAZA_p_Value;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ED1.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EDAL.ToString()].CALLAZA_p_Value;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TP.ToString()].CALLAZA_p_Value =
                            CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_MemoJE1 + CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EIC.ToString()].CALLAZA_p_Value;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EMD2.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EPMD.ToString()].CALLAZA_p_Value;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ED2.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EPDL.ToString()].CALLAZA_p_Value;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TVP.ToString()].CALLAZA_p_Value =
                            CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_MemoJE2 + CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EIC.ToString()].CALLAZA_p_Value;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EDU.ToString()].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items[FDPDMCVe_Items.CALLAZA_EDVM.ToString()].CALLAZA_p_Value;
                    }

                    // Runs the two prepared settings queries to fill further items, the
                    // CALLAZA_SFFPU_COMPPOSTINGSALL text first and the
                    // CALLAZA_SFFPU_COMPPOSTINGSTMV text second.
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelectNastaveniaPohybuCelk);
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelectNastaveniaPohybuZostat);

                    //ak nebol vybraty stredisko tak vypnem tieto polozky
                    if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ESTR.ToString()].CALLAZA_p_Value == "") {
                        // The four cost-center checkboxes are set to False and disabled, so
                        // CALLAZA_m_ZauctujPohyb, which tests for Y, reads them as not ticked.
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HSM.ToString()].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HSD.ToString()].CALLAZA_p_Value = false.ToString();

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HSM.ToString()].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HSD.ToString()].CALLAZA_p_SboItem.Enabled = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSM.ToString()].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSD.ToString()].CALLAZA_p_Value = false.ToString();

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSM.ToString()].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSD.ToString()].CALLAZA_p_SboItem.Enabled = false;
                    }

                    //ak nebol vybraty projekt tak vypnem tieto polozky
                    if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EPRJ.ToString()].CALLAZA_p_Value == "") {
                        // The four project checkboxes get the same treatment when CALLAZA_EPRJ is
                        // empty: set to False and disabled.
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HPM.ToString()].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HPD.ToString()].CALLAZA_p_Value = false.ToString();

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HPM.ToString()].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HPD.ToString()].CALLAZA_p_SboItem.Enabled = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPM.ToString()].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPD.ToString()].CALLAZA_p_Value = false.ToString();

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPM.ToString()].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPD.ToString()].CALLAZA_p_SboItem.Enabled = false;
                    }

                    // Rebuilds the series list for the date copied from the parent; the loop below
                    // applies the keep-or-zero rule again to the refreshed list.
                    CALLAZA_m_NacitanieSeries();

                    // Example: if CALLAZA_CSER holds 12 and 12 is among the new valid values, it
                    // stays 12; otherwise it becomes 0.
                    string sSeries = "0";
                    foreach (ValidValue cValidValue in CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_SboComboBox.ValidValues) {
                        if (cValidValue.Value == CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_Value) {
                            sSeries = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_Value;
                        }
                    }
                    CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_Value = sSeries;

                    //Strediska - PPR
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N" && CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y") {
                        callaza_i_bStrediskoJePPR = CALLAZA_p_Bussiness.CALLAZA_m_StrediskoJePPR(sLinkTabQU);

                        // Swaps CALLAZA_LSTR for CALLAZA_LSTR2, shows CALLAZA_LPUS and
                        // CALLAZA_LPUS2, and gives the CALLAZA_HVSM checkbox the caption of
                        // CALLAZA_LVSM.
                        if (callaza_i_bStrediskoJePPR) {
                            CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LSTR.ToString()].CALLAZA_p_SboItem.Visible = false;
                            CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LSTR2.ToString()].CALLAZA_p_SboItem.Visible = true;

                            CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LPUS.ToString()].CALLAZA_p_SboItem.Visible = true;
                            CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSM.ToString()].CALLAZA_p_SboCheckBox.Caption = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVSM.ToString()].CALLAZA_p_SboStaticText.Caption;
                            CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LPUS2.ToString()].CALLAZA_p_SboItem.Visible = true;
                        }
                    }

                    // Three items are hidden directly on the SBO form by UID and the rest through
                    // CALLAZA_p_Items. Their values stay as loaded, so CALLAZA_EVR1 and the hidden
                    // checkboxes are still read when posting.
                    if (!callaza_i_bZauctujZostatkovuCenu) {
                        CALLAZA_p_SboForm.Items.Item("CALLAZA_RZC").Visible = false;
                        CALLAZA_p_SboForm.Items.Item("CALLAZA_RZCMD").Visible = false;
                        CALLAZA_p_SboForm.Items.Item("CALLAZA_RZCD").Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LZC.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVR1.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EVR1.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVR2.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EVR2.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVP.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_TVP.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVUP.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVUHK.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVMD.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVUP.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSM.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVSM.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LPUS2.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPM.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EMD2.ToString()].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LVDAL.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSD.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPD.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ED2.ToString()].CALLAZA_p_SboItem.Visible = false;
                    }

                    // The branch label and field are shown or hidden on each load, according to
                    // CALLAZA_m_EnableBranches.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches()) {
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LBPL.ToString()].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EBPL.ToString()].CALLAZA_p_SboItem.Visible = true;
                    } else {
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_LBPL.ToString()].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EBPL.ToString()].CALLAZA_p_SboItem.Visible = false;
                    }
                }
            } catch (Exception Ex) {
                throw Ex;
            } finally {
                // Cleared even when loading fails, so later date changes can click the series
                // combo.
                callaza_i_bLoadForm = false;

                if (c_Query != null) {
                    c_Query.Dispose();
                }
            }
        }


        //##########################################################################
        // Privatne metody
        //##########################################################################
        private void CALLAZA_m_ZauctujPohyb() {
            // Asks for confirmation, collects the dialog values, hands them to the parent's
            // CALLAZA_m_SpracujZauctovanie and reports the outcome. The finally block closes the
            // form in every case: after success, after failure, when the user picks the second
            // button, or when an error occurs.
            string sErrMsg1;
            string sErrMsg2;

            try {
                if (CALLAZA_p_ParentObject != null) {
                    // The localized text is split at its last two % signs into question, first
                    // caption and second caption. For A%B%C the steps below give sErrMsg2 = C,
                    // sErrMsg1 = B and the question A, with any # in a caption turned into &. A
                    // text with fewer than two % signs makes a Substring call throw, which lands
                    // in the catch block.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                        , CALLAZA_p_FormName
                        , "CALLAZA_m_ZauctujPohyb_01"
                        );

                    sErrMsg2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1)
                                       .Replace("#", "&");

                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    sErrMsg1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1)
                                            .Replace("#", "&");

                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // The second button is the default; posting proceeds only when MessageBox
                    // returns 1, meaning the first button was pressed. Any other answer goes
                    // straight to the finally block, which still closes the form.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sErrMsg1, sErrMsg2, "") == 1) {
                        bool bHM = false;
                        bool bHD = false;
                        bool bHPM = false;
                        bool bHPD = false;
                        bool bHVSM = false;
                        bool bHVSD = false;
                        bool bHVPM = false;
                        bool bHVPD = false;
                        int iSeries = 0;

                        // Each checkbox counts as ticked only when its value is exactly Y; any
                        // other value, including the False written at load for a missing cost
                        // center or project, gives false.
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HSM.ToString()].CALLAZA_p_Value == "Y") {
                            bHM = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HSD.ToString()].CALLAZA_p_Value == "Y") {
                            bHD = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HPM.ToString()].CALLAZA_p_Value == "Y") {
                            bHPM = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HPD.ToString()].CALLAZA_p_Value == "Y") {
                            bHPD = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSM.ToString()].CALLAZA_p_Value == "Y") {
                            bHVSM = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVSD.ToString()].CALLAZA_p_Value == "Y") {
                            bHVSD = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPM.ToString()].CALLAZA_p_Value == "Y") {
                            bHVPM = true;
                        }
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_HVPD.ToString()].CALLAZA_p_Value == "Y") {
                            bHVPD = true;
                        }
                        // An empty converted series leaves iSeries at 0; otherwise
                        // CALLAZA_m_ParseInt turns the text into the series number.
                        if (CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_ValueConverted != "") {
                            iSeries = CALLAZA_m_ParseInt(CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_ValueConverted);
                        }

                        // The CALLAZA_ER1, CALLAZA_EVR1 and CALLAZA_ER3 values are passed on as
                        // entered, with no check here.
                        string sItemU1 = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ER1.ToString()].CALLAZA_p_Value;
                        string sItemUV1 = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EVR1.ToString()].CALLAZA_p_Value;
                        string sItemU3 = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_ER3.ToString()].CALLAZA_p_Value;

                        bool bSpracovane = false;
                        // At most one parent field is set, so at most one branch runs. For a
                        // parent of unknown type neither runs, bSpracovane stays false and the
                        // failure text is shown.
                        if (CALLAZA_p_ParentFormFDPDMV != null) {
                            bSpracovane = CALLAZA_p_ParentFormFDPDMV.CALLAZA_m_SpracujZauctovanie(
                                        bHM, bHD, bHPM, bHPD, sItemU1,
                                        bHVSM, bHVSD, bHVPM, bHVPD, sItemUV1,
                                        callaza_i_bStorno, iSeries,
                                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EDU.ToString()].CALLAZA_m_ValueDateConverted(true),
                                        sItemU3
                                        );
                        } else if (CALLAZA_p_ParentFormFDPDMCV != null) {
                            bSpracovane = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_SpracujZauctovanie(
                                        bHM, bHD, bHPM, bHPD, sItemU1,
                                        bHVSM, bHVSD, bHVPM, bHVPD, sItemUV1,
                                        callaza_i_bStorno, iSeries,
                                        CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EDU.ToString()].CALLAZA_m_ValueDateConverted(true),
                                        sItemU3
                                        );
                        }

                        // The parent's return value alone decides between the success text and the
                        // failure text.
                        if (bSpracovane) {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                            CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                            , CALLAZA_p_FormName
                            , "CALLAZA_m_ZauctujPohyb_02"
                            );

                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        } else {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                            CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                            , CALLAZA_p_FormName
                            , "CALLAZA_m_ZauctujPohyb_03"
                            );

                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
            } catch (Exception Ex) {
                // Any error, including a malformed confirmation text, shows the failure text with
                // the exception message appended directly after it.
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                            CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                            , CALLAZA_p_FormName
                            , "CALLAZA_m_ZauctujPohyb_03"
                            );

                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + Ex.Message, 1, "", "", "");
            } finally {
                // For a reversal, the parent form is closed after this dialog, tested in the same
                // order as the posting call.
                CALLAZA_p_SboForm.Close();

                if (callaza_i_bStorno) {
                    if (CALLAZA_p_ParentFormFDPDMV != null) {
                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_SboForm.Close();
                    } else if (CALLAZA_p_ParentFormFDPDMCV != null) {
                        CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_SboForm.Close();
                    }
                }
            }
        }

        // Metoda nacitava series pre dokumenty
        private void CALLAZA_m_NacitanieSeries() {
            // Rebuilds the CALLAZA_CSER list for the current CALLAZA_EDU date. The previous
            // selection is read before the list is replaced, kept only if it is still among the
            // new values, and otherwise replaced by 0.
            try {
                string sSerie = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_Value;
                // A null converted date becomes empty text, and single quotes are doubled so the
                // value fits inside a quoted SQL literal; for example O'K becomes O''K.
                string sDatum = CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_EDU.ToString()].CALLAZA_p_ValueConverted ?? "";
                string sSelectSeries = callaza_i_sSelectSeries.Replace("callaza_parameter", sDatum.Replace("'", "''"));
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_SboComboBox, sSelectSeries, true);

                string sSeries = "0";
                foreach (ValidValue cValidValue in CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_SboComboBox.ValidValues) {
                    if (cValidValue.Value == sSerie) {
                        sSeries = sSerie;
                    }
                }
                CALLAZA_p_Items[FDPUCVe_Items.CALLAZA_CSER.ToString()].CALLAZA_p_Value = sSeries;
            } catch (Exception Ex) {
                // Errors are rethrown as a new Exception whose message is prefixed with the form
                // name and this method's name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + Ex.Message);
            }
        }
    }
}
