/*
 * Reverses a depreciation posting chosen in a parent form and hands the reversal back to that
 * parent. The constructor resolves which of the two parent types opened the form and reads three
 * SQL texts from the form's XML source. Loading fills the items from the first query and fills the
 * series combo for the entered date. Changing the date reloads the series. The button runs the
 * mandatory-item check, then the date check query, which may ask the user for confirmation. Only
 * then does it call the parent's CALLAZA_m_HandleStornoOdpisu with the date and series, and it
 * closes the form when that returns.
 */
using System;

using SAPbouiCOM;

using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

using System.Data.SqlClient;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form that reverses a depreciation posting opened from a CALLAZA_FDPDM or CALLAZA_FDPPM
    /// parent. It checks the reversal date, asks for confirmation when needed, offers document
    /// series and hands the actual reversal back to the parent.
    /// </summary>
    public class CALLAZA_FDSTO : CALLAZA_Form
    {
        /// <summary>
        /// Set by CALLAZA_m_StornoOdpisu and read right after it by the button handler, which
        /// closes the form only when this is true.
        /// </summary>
        private bool callaza_i_bStornoOdpisuOK;

        /// <summary>
        /// True only while CALLAZA_m_LoadForm runs, so series reloading during load does not open
        /// the series combo.
        /// </summary>
        private bool callaza_i_bLoadForm;

        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// At most one of these is set, by CALLAZA_m_SettingParentForms. When the parent is of
        /// neither type both stay null, and the button then does nothing.
        /// </summary>
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private CALLAZA_FDPPM callaza_i_clsFDPPM;
        
        private CALLAZA_AddOn callaza_i_clsAddOn;
        
        /// <summary>
        /// SQL templates with placeholders, read once in the constructor. The date check and series
        /// templates are copied before substitution, so each run starts from the template. The data
        /// template is overwritten by its own substitution.
        /// </summary>
        private string callaza_i_sSelectUdaje = "";
        private string callaza_i_sSelectKontrolaDatumuStorna = "";
        private string callaza_i_sSelectSeries = "";

        
        
        
        /// <summary>
        /// The parent and the SQL texts are resolved here, so they are ready before the form load
        /// event uses them.
        /// </summary>
        public CALLAZA_FDSTO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();

            CALLAZA_m_SettingFormSelects();
        }

        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // The match is on the exact full type name. A derived type of either parent
                // therefore sets neither field.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        
        private void CALLAZA_m_SettingFormSelects()
        {
            // The indexes pick entries from the form's SQL source file. Entry 1 fills the form
            // items, entry 2 is the date check and entry 3 lists document series.
            callaza_i_sSelectUdaje = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectKontrolaDatumuStorna = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
        }
        
        
        
        
        
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return callaza_i_clsFDPDM;
            }
        }

        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get
            {
                return callaza_i_clsFDPPM;
            }
        }

        
        
        
        
        
        /// <summary>
        /// Form data is loaded before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Runs before the press is processed. The form closes only when CALLAZA_m_StornoOdpisu set
        /// the success flag. A declined check, a failed mandatory check or an exception leaves it
        /// open.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BST":
                        if (callaza_i_clsFDPDM != null || callaza_i_clsFDPPM != null)
                        {
                            CALLAZA_m_StornoOdpisu();

                            if (callaza_i_bStornoOdpisuOK)
                            {
                                CALLAZA_p_SboForm.Close();
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the form and method name prefixed to the message. The base handler
                // below is then not reached.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE :: " + ex.Message);
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Series depend on the date in CALLAZA_EDS, so a changed date reloads them.
                // Unchanged validations skip the query.
                case "CALLAZA_EDS":
                    if (pVal.ItemChanged == true)
                    {
                        CALLAZA_m_NacitanieSeries();

                        // The combo is opened only outside loading and only when it offers more
                        // than one entry. With one entry or none there is nothing to pick.
                        if (!callaza_i_bLoadForm && ((ComboBox)CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox).ValidValues.Count > 1)
                        {
                            CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
                        }
                    }
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        
        
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                callaza_i_bLoadForm = true;

                // All six toolbar icon flags are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Freezing prevents redraws while items are filled. The finally block unfreezes,
                // updates and clears the load flag even when loading throws.
                CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_LoadUdaje();

                CALLAZA_m_NacitanieSeries();

                
                // The two items are shown only when local and system currency differ and
                // CALLAZA_p_EnableEvidenciaSM is true. Otherwise their visibility is left as the
                // form defines it.
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    CALLAZA_p_Items["CALLAZA_LSOSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_ESOSM"].CALLAZA_p_SboItem.Visible = true;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                callaza_i_bLoadForm = false;

                CALLAZA_p_SboForm.Freeze(false);

                CALLAZA_p_SboForm.Update();
            }
        }



        private void CALLAZA_m_LoadUdaje()
        {
            
            // The FDPDM parent wins when both are set. With neither parent the placeholder stays
            // in the query text.
            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDOdpis);
            }
            else if (CALLAZA_p_ParentFormFDPPM != null)
            {
                callaza_i_sSelectUdaje = callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDOdpis);
            }
            
            CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectUdaje);
        }


        /// <summary>
        /// Returns true when the first column of the first row is "1", or when the user answers the
        /// warning with the first button. It returns false when the query returns no rows or the
        /// user picks the second button. For example, a result "0" followed by a Yes answer gives
        /// true.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuStorna()
        {
            bool o_bReturn = false;

            string o_sSelect = "";

            CALLAZA_DataSupply o_clsDataSupply = null;

            try
            {
                // A null date becomes empty, and single quotes are doubled so the value fits
                // inside an SQL string literal.
                o_sSelect = callaza_i_sSelectKontrolaDatumuStorna.Replace("callaza_parameter", (CALLAZA_p_Items["CALLAZA_EDS"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));

                o_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(o_sSelect);

                if (o_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (o_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        o_bReturn = true;
                    }
                    else
                    {
                        if (CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuStorna_01"), 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                        {
                            o_bReturn = true;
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
                // The data supply is disposed whether the check succeeds, is declined or throws.
                if (o_clsDataSupply != null)
                {
                    o_clsDataSupply.Dispose();
                }
            }

            return o_bReturn;
        }


        /// <summary>
        /// Reloads the series list for the current date and keeps the previous selection when it is
        /// still offered. Otherwise the selection falls back to "0". For example, a selected "15"
        /// stays if the new list contains "15".
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                string o_sSelect = callaza_i_sSelectSeries.Replace("callaza_parameter", (CALLAZA_p_Items["CALLAZA_EDS"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));

                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, o_sSelect, true);


                string o_sValue = "0";

                foreach (ValidValue o_clsValidValue in ((ComboBox)CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox).ValidValues)
                {
                    if (o_clsValidValue.Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                    {
                        o_sValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                    }
                }

                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = o_sValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + ex.Message);
            }
        }

        /// <summary>
        /// The flag is cleared first, so any path that does not reach the parent call leaves it
        /// false.
        /// </summary>
        private void CALLAZA_m_StornoOdpisu()
        {
            callaza_i_bStornoOdpisuOK = false;

            string o_sErrMsg = "";

            try
            {
                // On failure the check fills o_sErrMsg, and that text is shown in the message box
                // below.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref o_sErrMsg))
                {
                    if (CALLAZA_m_KontrolaDatumuStorna())
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            // The date and the series parsed to an integer by CALLAZA_m_ParseInt
                            // go to the parent, together with the parent's matrix and fixed
                            // arguments.
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_HandleStornoOdpisu(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_MatrixPUUO, "U", true, CALLAZA_p_Items["CALLAZA_EDS"].CALLAZA_p_ValueConverted, CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted), true);
                        }
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_HandleStornoOdpisu(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_MatrixPUUO, "U", true, CALLAZA_p_Items["CALLAZA_EDS"].CALLAZA_p_ValueConverted, CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted), true);
                        }

                        // Reached only after the parent call returns without throwing, or when
                        // neither parent is set.
                        callaza_i_bStornoOdpisuOK = true;
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(o_sErrMsg);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoOdpisu :: " + ex.Message);
            }
        }
    }
}
