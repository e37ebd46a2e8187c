/*
 * Reverses a recorded depreciation entry on behalf of the parent form that opened this dialog. The
 * constructor reads three SQL selects from the form's SQL source file and works out the parent
 * from its runtime type. On load, the form fields are filled from a record keyed by the parent's
 * CALLAZA_p_IDOdpis. The series combo is filled from a select that depends on the reversal date in
 * CALLAZA_EDS, and changing that date rebuilds it. Pressing CALLAZA_BST runs the mandatory-item
 * test and then a date check that may ask the user to confirm. It then passes the date and series
 * to the parent's CALLAZA_m_HandleStornoOdpisu and closes the dialog when the whole sequence
 * succeeds.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Application;
using CALLAZA.Base.Menu;
using CALLAZA.Base.Item;
using CALLAZA.Base.Form;
using CALLAZA.Base.Matrix;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Dialog that reverses a recorded depreciation entry. It works only when opened from a
    /// CALLAZA_FDPDM or CALLAZA_FDPPM form, and it hands the reversal date and series back to that
    /// parent.
    /// </summary>
    public class CALLAZA_FDSTO : CALLAZA_Form
    {
        #region Constructors

        /// <summary>
        /// The add-on is stored before CALLAZA_m_SettingFormSelects runs, because
        /// CALLAZA_p_Bussiness reads through callaza_i_clsAddOn and would fail if it were still
        /// unset.
        /// </summary>
        public CALLAZA_FDSTO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;

            callaza_i_sSelectUdaje = "";
            callaza_i_sSelectKontrolaDatumuStorna = "";
            callaza_i_sSelectSeries = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Matches on the parent's full type name, so at most one of the two parent fields gets
        /// set. With a null parent or any other type, both stay null, and the press handler skips
        /// the reversal.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                switch (base.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)base.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)base.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Selects are taken by position from the SQL source file: 1 is the record that fills the
        /// form, 2 is the reversal date check, and 3 is the series list. Each holds a placeholder
        /// that is replaced before use.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            callaza_i_sSelectUdaje = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectKontrolaDatumuStorna = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
        }

        #endregion

        #region Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }

        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get { return callaza_i_clsFDPPM; }
        }

        #endregion

        #region Events
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// The reversal runs only when a parent of a known type was found. The dialog closes only
        /// if CALLAZA_m_StornoOdpisu set callaza_i_bStornoOdpisuOK. Otherwise it stays open with
        /// the entered values so the user can correct them. Any exception is rethrown with the form
        /// and method name prefixed, and the base handler is then not reached.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemUID == "CALLAZA_BST")
                {
                    if (callaza_i_clsFDPDM != null || callaza_i_clsFDPPM != null)
                    {
                        CALLAZA_m_StornoOdpisu();

                        if (callaza_i_bStornoOdpisuOK)
                        {
                            this.CALLAZA_p_SboForm.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE :: " + ex.Message);
            }
            
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The series select depends on the date, so a changed date rebuilds the combo.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_EDS")
            {
                if (pVal.ItemChanged)
                {
                    CALLAZA_m_NacitanieSeries();

                    // The combo is not opened while CALLAZA_m_LoadForm is running; that method
                    // sets callaza_i_bLoadForm only for its own duration.
                    if (!callaza_i_bLoadForm)
                    {
                        // The combo is clicked open only when there is more than one valid value,
                        // so the user is prompted to choose only when there is a choice.
                        if (base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                        {
                            base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_m_Click();
                        }
                    }
                }
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the form while it is frozen. The finally block clears the load flag, unfreezes and
        /// redraws the form even when loading throws, so the form is never left frozen.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                callaza_i_bLoadForm = true;

                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                base.CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_LoadUdaje();

                CALLAZA_m_NacitanieSeries();

                // The two fields in the CALLAZA_LSOSM and CALLAZA_ESOSM items are made visible
                // only when local and system currencies differ and CALLAZA_p_EnableEvidenciaSM is
                // set. Otherwise their visibility is left as the form defines it.
                switch (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    case true:
                        base.CALLAZA_p_Items.Item("CALLAZA_LSOSM").CALLAZA_p_SboItem.Visible = true;
                        base.CALLAZA_p_Items.Item("CALLAZA_ESOSM").CALLAZA_p_SboItem.Visible = true;
                        break;
                    case false:                       
                        break;
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                callaza_i_bLoadForm = false;

                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// The replacement overwrites callaza_i_sSelectUdaje itself, so the placeholder is consumed
        /// by the first call.
        /// </summary>
        private void CALLAZA_m_LoadUdaje()
        {
            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDOdpis);
            }
            else if (CALLAZA_p_ParentFormFDPPM != null)
            {
                callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDOdpis);
            }

            base.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectUdaje);
        }

        /// <summary>
        /// Returns true when the first column of the first row is "1", or when the user answers the
        /// first button (Yes) in the warning box. It returns false when there are no rows or the
        /// answer is No. For example, a result of "0" brings up the Yes/No box with No as the
        /// default button. The data supply is disposed in finally on every path.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuStorna()
        {
            bool callaza_l_bControlOK = false;
            string sSelect = "";
            CALLAZA_DataSupply callaza_l_dsOdpis = null;

            try
            {
                // A null date becomes an empty string, and single quotes are doubled because the
                // value is spliced straight into the SQL text.
                sSelect = callaza_i_sSelectKontrolaDatumuStorna.Replace("callaza_parameter", (this.CALLAZA_p_Items.Item("CALLAZA_EDS").CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                callaza_l_dsOdpis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

                if (callaza_l_dsOdpis.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_dsOdpis.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_l_bControlOK = true;
                    }
                    else
                    {
                        if (CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuStorna_01"), 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                        {
                            callaza_l_bControlOK = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuStorna :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_dsOdpis != null)
                {
                    callaza_l_dsOdpis.Dispose();
                }
            }

            return callaza_l_bControlOK;
        }

        /// <summary>
        /// After the series list is rebuilt, the current selection is kept only if it is still one
        /// of the new valid values. Otherwise the combo is set to "0". For example, if series "15"
        /// was selected and the new date's list lacks it, the value becomes "0".
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                string callaza_l_sPom = callaza_i_sSelectSeries.Replace("callaza_parameter", (base.CALLAZA_p_Items.Item("CALLAZA_EDS").CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));

                base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_SboComboBox, callaza_l_sPom, true);

                string callaza_l_sValue = "0";

                foreach (ValidValue p_validValue in base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (p_validValue.Value == base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_Value)
                    {
                        callaza_l_sValue = base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_Value;
                    }

                }

                base.CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_Value = callaza_l_sValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + ex.Message);
            }
        }


        /// <summary>
        /// The success flag is cleared first, so a failed mandatory test, a declined date check or
        /// an exception leaves it false, and the dialog stays open.
        /// </summary>
        private void CALLAZA_m_StornoOdpisu()
        {
            callaza_i_bStornoOdpisuOK = false;
            string sError = "";

            try
            {
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sError))
                {
                    if (CALLAZA_m_KontrolaDatumuStorna())
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            // The parent's own CALLAZA_p_MatrixPUUO is passed back together with
                            // the entered date and the series parsed to an integer.
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_HandleStornoOdpisu(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_MatrixPUUO, "U", true, CALLAZA_p_Items.Item("CALLAZA_EDS").CALLAZA_p_ValueConverted, CALLAZA_m_ParseInt(CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_ValueConverted), true);
                        }
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_HandleStornoOdpisu(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_MatrixPUUO, "U", true, CALLAZA_p_Items.Item("CALLAZA_EDS").CALLAZA_p_ValueConverted, CALLAZA_m_ParseInt(CALLAZA_p_Items.Item("CALLAZA_CSER").CALLAZA_p_ValueConverted), true);
                        }

                        // Set only after the parent's handler has returned without throwing.
                        callaza_i_bStornoOdpisuOK = true;
                    }
                }
                else
                {
                    // Shows the message returned by the mandatory-item test.
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sError, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoOdpisu :: " + ex.Message);
            }
        }

        #endregion

    }

}
