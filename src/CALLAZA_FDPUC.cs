/*
 * Opens as a child form of one of five parent form types and gathers options before handing them
 * back to that parent's CALLAZA_m_SpracujZauctovanie. The constructor first stores the parent in
 * the one matching typed field, then reads two query texts from the XML source file: one chosen by
 * the parent's type and one for the series list. On load, the form copies values from the parent
 * and from the first query's record, then rebuilds the series combo from the second query.
 * Changing the CALLAZA_EDU date rebuilds the series combo again. Pressing CALLAZA_BZAU checks
 * mandatory items, asks for confirmation, calls the parent, reports the outcome and always closes
 * the form.
 */
using System;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDPUC : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region data_members
        /// <summary>
        /// Shared message buffer, overwritten by the mandatory-items check, the confirmation text
        /// and the result texts in turn, so it holds only the latest message.
        /// </summary>
        string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Stays true until CALLAZA_m_LoadForm finishes, even if loading throws. The date
        /// validation handler uses it so the series combo is not clicked open while the form is
        /// being filled.
        /// </summary>
        bool callaza_i_bLoadForm = true;
        /// <summary>
        /// Written only through CALLAZA_p_Storno and passed unchanged to the parent when the
        /// movement is processed; false unless a caller sets it.
        /// </summary>
        private bool callaza_i_bStorno;

        /// <summary>
        /// Only the field matching the parent's runtime type is assigned, so at most one of these
        /// five is non-null. Every later branch relies on that.
        /// </summary>
        private CALLAZA_FDPDMO callaza_i_clsFDPDMO;
        private CALLAZA_FDPDMZ callaza_i_clsFDPDMZ;
        private CALLAZA_FDPDMT callaza_i_clsFDPDMT;
        private CALLAZA_FDPDMI callaza_i_clsFDPDMI;
        private CALLAZA_FDPDMD callaza_i_clsFDPDMD;
        /// <summary>
        /// Kept separately from the base class so the CALLAZA_p_AddOn and CALLAZA_p_Bussiness
        /// properties can reach it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Query text for the record that pre-fills the form, holding the placeholder
        /// "callaza_parameter" that CALLAZA_m_LoadForm replaces with the parent's first foreign key
        /// value.
        /// </summary>
        string callaza_i_sSelectNastaveniaPohybu = "";
        /// <summary>
        /// Query text for the series combo values, whose "callaza_parameter" placeholder
        /// CALLAZA_m_NacitanieSeries replaces with the converted CALLAZA_EDU value each time it
        /// runs.
        /// </summary>
        string callaza_i_sSelectSeries = "";
        #endregion

        #region constructors
        /// <summary>
        /// Order matters: parent fields must be set before the selects are read, because
        /// CALLAZA_m_SettingFormSelects dereferences the typed parent field for the matching case.
        /// </summary>
        public CALLAZA_FDPUC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Matches on the full type name, so a subclass of one of these parents matches no case and
        /// leaves every typed field null. A null parent does the same.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // Exactly one case can match, which gives the one-non-null invariant used
                // throughout the class.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        callaza_i_clsFDPDMO = (CALLAZA_FDPDMO)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                        callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                        callaza_i_clsFDPDMT = (CALLAZA_FDPDMT)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        callaza_i_clsFDPDMI = (CALLAZA_FDPDMI)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        callaza_i_clsFDPDMD = (CALLAZA_FDPDMD)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Needs CALLAZA_m_SettingParentForms to have run already. Otherwise, for a matching parent
        /// type, reading CALLAZA_p_DatumPohybu from the still-null field throws.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // Index 0 is kept when the parent type matches no case, so the movement query is
                // then read with index 0.
                int callaza_l_iFormIndex = 0;
                // Each matching parent gets its own query index from 1 to 5; the series query
                // always uses index 6.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        callaza_l_iFormIndex = 1;
                        DateTime callaza_l_dtParentDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_i_clsFDPDMO.CALLAZA_p_DatumPohybu));
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                        callaza_l_iFormIndex = 2;
                        callaza_l_dtParentDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_i_clsFDPDMZ.CALLAZA_p_DatumPohybu));
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                        callaza_l_iFormIndex = 3;
                        callaza_l_dtParentDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_i_clsFDPDMT.CALLAZA_p_DatumPohybu));
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        callaza_l_iFormIndex = 4;
                        callaza_l_dtParentDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_i_clsFDPDMI.CALLAZA_p_DatumPohybu));
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        callaza_l_iFormIndex = 5;
                        callaza_l_dtParentDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_i_clsFDPDMD.CALLAZA_p_DatumPohybu));
                        break;
                }

                // Example: a CALLAZA_FDPDMT parent gives index 3, so the movement query is the
                // third entry read by CALLAZA_m_GetSelectFromXml from CALLAZA_p_SqlSourceFileName.
                callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, callaza_l_iFormIndex);
                // Read once here and reused every time the series combo is rebuilt.
                callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            }
        }
        #endregion

        #region properties
        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness => callaza_i_clsAddOn.CALLAZA_p_Bussiness;
        /// <summary>
        /// Setter only. Besides storing the flag, it mirrors it as "True" or "False" into hidden
        /// item CALLAZA_HST so the form's data shows it.
        /// </summary>
        public bool CALLAZA_p_Storno
        {
            set
            {
                callaza_i_bStorno = value;
                CALLAZA_p_Items["CALLAZA_HST"].CALLAZA_p_Value = callaza_i_bStorno.ToString();

                // When true, a localized text (key CALLAZA_p_Storno_01) is put in front of the
                // current CALLAZA_TP value. Setting true a second time adds the text again, and
                // setting false does not remove it.
                if (callaza_i_bStorno)
                {
                    string callaza_l_sNahradTP = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                 CALLAZA_p_FormName,
                                                                 "CALLAZA_p_Storno_01");
                    // Concatenation order puts the localized text first, e.g. "X" + "abc" gives
                    // "Xabc". CALLAZA_TP must therefore already hold the parent's text, so this
                    // setter is meant to run after load.
                    callaza_l_sNahradTP += CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value;

                    CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = callaza_l_sNahradTP;
                }

            }
        }
        #endregion

        #region references_properties
        /// <summary>
        /// Read-only views of the typed parent fields; the load and processing code tests these for
        /// null to find the active parent.
        /// </summary>
        public CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO { get { return callaza_i_clsFDPDMO; } }
        public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ { get { return callaza_i_clsFDPDMZ; } }
        public CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT { get { return callaza_i_clsFDPDMT; } }
        public CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI { get { return callaza_i_clsFDPDMI; } }
        public CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD { get { return callaza_i_clsFDPDMD; } }
        #endregion

        #region overrided_functions
        /// <summary>
        /// The form is filled before the base load handler runs, so base load logic sees populated
        /// items.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Handles only CALLAZA_BZAU; other items go straight to the base handler. The base handler
        /// sets BubbleEvent, so this method never sets it itself.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            string ItemUID = pVal.ItemUID;

            switch (ItemUID)
            {
                case "CALLAZA_BZAU":
                    // The base data-process object checks mandatory items and writes the reason
                    // into the shared message buffer when it returns false.
                    if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                    {
                        // Runs confirmation, processing and closing of the form in one call. The
                        // base handler below still runs afterwards.
                        CALLAZA_m_ZauctujPohyb();
                    }
                    else
                    {
                        // Shows the message from the mandatory check with the first button as
                        // default. The form stays open so the user can correct the input.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }

                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// Runs after validation (BeforeAction false), so the new CALLAZA_EDU value is already in
        /// the item when the series are rebuilt.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            string ItemUID = pVal.ItemUID;

            switch (ItemUID)
            {
                case "CALLAZA_EDU":
                    // Rebuilds only when the value really changed, not on every validate event.
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_NacitanieSeries();

                        // During CALLAZA_m_LoadForm the flag is still true, so filling CALLAZA_EDU
                        // from the parent does not pop the combo open.
                        if (!callaza_i_bLoadForm)
                        {
                            // Opens the combo only when more than one series is offered. With one
                            // value or none, there is nothing for the user to choose.
                            if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                            {
                                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
                            }
                        }
                    }

                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region User_defined_functions
        /// <summary>
        /// Fills every item from the active parent and from the movement query, then sets up the
        /// series and branch controls. The finally block clears the load flag whether or not
        /// anything throws.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                if (CALLAZA_p_ParentObject != null)
                {
                    // Stays empty if no typed parent is set, and the empty string is then passed
                    // to CALLAZA_m_SetItemsValuesFromRecord.
                    string callaza_l_sSelect = "";

                    if (CALLAZA_p_ParentFormFDPDMO != null)
                    {
                        // Text substitution: every "callaza_parameter" in the query is replaced by
                        // the parent's first foreign key value, e.g. a key "105" turns "... =
                        // callaza_parameter" into "... = 105".
                        callaza_l_sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        // CALLAZA_TP gets the parent's CALLAZA_p_MemoJE text directly followed by
                        // its CALLAZA_EIC value, with no separator.
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_MemoJE + CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        // The CALLAZA_EDU date comes from a different item depending on the
                        // parent: CALLAZA_EDOM here, CALLAZA_EDZM for CALLAZA_FDPDMZ, and
                        // CALLAZA_EDPOH for the other three.
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_Value;
                    }

                    if (CALLAZA_p_ParentFormFDPDMZ != null)
                    {
                        callaza_l_sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_MemoJE + CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_Value;
                    }

                    if (CALLAZA_p_ParentFormFDPDMT != null)
                    {
                        callaza_l_sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_MemoJE + CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value;
                    }

                    if (CALLAZA_p_ParentFormFDPDMI != null)
                    {
                        callaza_l_sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_MemoJE + CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value;
                    }

                    if (CALLAZA_p_ParentFormFDPDMD != null)
                    {
                        callaza_l_sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_MemoJE + CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value;
                    }

                    // The record may overwrite items set above, because this call runs after the
                    // parent values are copied.
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);


                    // With no CALLAZA_ESTR value the two related check items are forced to "False"
                    // and disabled, so the user cannot turn them on. CALLAZA_EPRJ below does the
                    // same for CALLAZA_HPM and CALLAZA_HPD.
                    if (CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value == "")
                    {
                        CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_Value = false.ToString();

                        CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_SboItem.Enabled = false;
                    }

                    if (CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value == "")
                    {
                        CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_Value = false.ToString();

                        CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_SboItem.Enabled = false;
                    }

                    // Rebuilds the series from the loaded CALLAZA_EDU date, keeping the current
                    // value only if it is still offered.
                    CALLAZA_m_NacitanieSeries();
                    
                    // The stored series is kept only if the combo lists it; otherwise it falls
                    // back to "0". Example: values {"0","12"} with current "20" give "0".
                    string callaza_l_sSerieValue = "0";
                    foreach (SAPbouiCOM.ValidValue callaza_l_oValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                    {
                        if (callaza_l_oValidValue.Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                        {
                            callaza_l_sSerieValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                        }
                    }
                    CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = callaza_l_sSerieValue;


                    // The branch label and field are shown only when CALLAZA_m_EnableBranches
                    // returns true and hidden otherwise.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EBPL"].CALLAZA_p_SboItem.Visible = true;
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_EBPL"].CALLAZA_p_SboItem.Visible = false;
                    }
                }
            }
            catch (Exception callaza_l_Exc)
            {
                throw callaza_l_Exc;
            }
            finally
            {
                // Cleared here, not at the end of the try, so a failed load still lets later date
                // changes open the series combo.
                callaza_i_bLoadForm = false;
            }
        }

        /// <summary>
        /// Asks for confirmation, gathers the check items, the series and the date, and passes them
        /// to the active parent. It reports success or failure and, through the finally block,
        /// always closes this form, even when the user declines or an exception occurs.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            try
            {
                if (CALLAZA_p_ParentObject != null)
                {
                    // The localized text packs three parts split by '%': question, yes caption and
                    // no caption. The next lines peel them off from the end.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                  CALLAZA_p_FormName,
                                                                  "CALLAZA_m_ZauctujPohyb_01");

                    // Example: "Go?%#Yes%#No" gives no caption "&No" and leaves "Go?%#Yes"; the
                    // next step gives yes caption "&Yes" and the question "Go?". Without two '%'
                    // characters, Substring(0, -1) throws, and the catch block reports it.
                    string callaza_l_sMsgNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    string callaza_l_sMsgYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // The second button is the default, and only a return of 1 (the first, yes
                    // button) proceeds. Any other answer skips processing, but the form still
                    // closes.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sMsgYes, callaza_l_sMsgNo, "") == 1)
                    {
                        bool callaza_l_bTvorbaSumacnyhoPohybu = false;
                        bool callaza_l_bTvorbaSumacnyhoPohybuPreDuch = false;
                        bool callaza_l_bTvorbaSumacnyhoPohybuPreProjekty = false;
                        bool callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch = false;
                        int callaza_l_iTvorbaSeri = 0;

                        // Each of the four flags turns on only for the exact value "Y"; any other
                        // value, including "False" set during load, leaves it false.
                        if (CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                        {
                            callaza_l_bTvorbaSumacnyhoPohybu = true;
                        }

                        if (CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                        {
                            callaza_l_bTvorbaSumacnyhoPohybuPreDuch = true;
                        }

                        if (CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                        {
                            callaza_l_bTvorbaSumacnyhoPohybuPreProjekty = true;
                        }

                        if (CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                        {
                            callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch = true;
                        }

                        // Series 0 is sent when the combo has no converted value; otherwise the
                        // value is parsed with CALLAZA_m_ParseInt.
                        if(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                        {
                            callaza_l_iTvorbaSeri = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);
                        }

                        string callaza_l_sJE = CALLAZA_p_Items["CALLAZA_ER1"].CALLAZA_p_Value;
                        string callaza_l_sTyp = CALLAZA_p_Items["CALLAZA_ER3"].CALLAZA_p_Value;

                        // Stays false if no typed parent is set, which then shows the failure
                        // message.
                        bool callaza_l_bVystup = false;
                        // Only one of these five blocks runs because only one typed parent field
                        // is non-null. Each passes the same nine arguments in the same order, with
                        // the date converted with argument true.
                        if (CALLAZA_p_ParentFormFDPDMO != null)
                        {
                            callaza_l_bVystup = CALLAZA_p_ParentFormFDPDMO.CALLAZA_m_SpracujZauctovanie(callaza_l_bTvorbaSumacnyhoPohybu,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreDuch,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjekty,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch,
                                                                    callaza_l_sJE,
                                                                    callaza_i_bStorno,
                                                                    callaza_l_iTvorbaSeri,CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true),callaza_l_sTyp);

                        }

                        if (CALLAZA_p_ParentFormFDPDMZ != null)
                        {
                            callaza_l_bVystup = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_SpracujZauctovanie(callaza_l_bTvorbaSumacnyhoPohybu,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreDuch,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjekty,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch,
                                                                    callaza_l_sJE,
                                                                    callaza_i_bStorno,
                                                                    callaza_l_iTvorbaSeri, CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true),callaza_l_sTyp);
                        }

                        if (CALLAZA_p_ParentFormFDPDMT != null)
                        {
                            callaza_l_bVystup = CALLAZA_p_ParentFormFDPDMT.CALLAZA_m_SpracujZauctovanie(callaza_l_bTvorbaSumacnyhoPohybu,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreDuch,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjekty,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch,
                                                                    callaza_l_sJE,
                                                                    callaza_i_bStorno,
                                                                    callaza_l_iTvorbaSeri, CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true),callaza_l_sTyp);
                        }

                        if (CALLAZA_p_ParentFormFDPDMI != null)
                        {
                            callaza_l_bVystup = CALLAZA_p_ParentFormFDPDMI.CALLAZA_m_SpracujZauctovanie(callaza_l_bTvorbaSumacnyhoPohybu,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreDuch,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjekty,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch,
                                                                    callaza_l_sJE,
                                                                    callaza_i_bStorno,
                                                                    callaza_l_iTvorbaSeri, CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true),callaza_l_sTyp);
                        }

                        if (CALLAZA_p_ParentFormFDPDMD != null)
                        {
                            callaza_l_bVystup = CALLAZA_p_ParentFormFDPDMD.CALLAZA_m_SpracujZauctovanie(callaza_l_bTvorbaSumacnyhoPohybu,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreDuch,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjekty,
                                                                    callaza_l_bTvorbaSumacnyhoPohybuPreProjektyDuch,
                                                                    callaza_l_sJE,
                                                                    callaza_i_bStorno,
                                                                    callaza_l_iTvorbaSeri, CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true),callaza_l_sTyp);
                        }

                        // Success and failure messages both come from the localized table, keys
                        // _02 and _03; the message box then waits for the user before the form
                        // closes.
                        if (callaza_l_bVystup)
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                  CALLAZA_p_FormName,
                                                                  "CALLAZA_m_ZauctujPohyb_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                  CALLAZA_p_FormName,
                                                                  "CALLAZA_m_ZauctujPohyb_03");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
            }
            catch (Exception callaza_l_Exc)
            {
                // Any exception, including one from the parent's processing or from message
                // parsing, is shown as the _03 text followed directly by the exception message, so
                // no exception leaves this method.
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                  CALLAZA_p_FormName,
                                                                  "CALLAZA_m_ZauctujPohyb_03");
                callaza_i_sErrMsg += callaza_l_Exc.Message;

                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            finally
            {
                // Runs on every path (yes, no, success, failure, exception), so the form never
                // stays open after CALLAZA_BZAU passes the mandatory check.
                CALLAZA_p_SboForm.Close();
            }
        }

        /// <summary>
        /// Rebuilds the CALLAZA_CSER combo for the current CALLAZA_EDU value and keeps the chosen
        /// series only if it is still offered. Called from load and from the date validation
        /// handler.
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                // The value is captured before the valid values are replaced, because the rebuild
                // may drop it.
                string callaza_l_sActualValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;

                // The converted CALLAZA_EDU value is substituted for "callaza_parameter", so the
                // series list depends on the entered date.
                string callaza_l_sSelectSeries = callaza_i_sSelectSeries.Replace("callaza_parameter", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, callaza_l_sSelectSeries, true);

                // Falls back to "0" when the old value is missing from the new list, e.g. old "15"
                // with new values {"0","12"} gives "0".
                string callaza_l_sSerieValue = "0";
                foreach (SAPbouiCOM.ValidValue callaza_l_oValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (callaza_l_oValidValue.Value == callaza_l_sActualValue)
                    {
                        callaza_l_sSerieValue = callaza_l_sActualValue;
                    }
                }
                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = callaza_l_sSerieValue;
            }
            catch(Exception callaza_l_Exc)
            {
                // The message is prefixed with the form name and method, e.g.
                // "F.CALLAZA_m_NacitanieSeries :: text". Only the message survives, not the
                // original exception type.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + callaza_l_Exc.Message);
            }
        }
        #endregion
    }
}
