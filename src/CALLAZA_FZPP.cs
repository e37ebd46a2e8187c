/*
 * Fills a child form opened from a CALLAZA_FDPDM parent. Its title gets the parent's
 * CALLAZA_p_TypPohybuPopis appended, and four items are copied from parent values: the CALLAZA_EIC
 * item and the CALLAZA_p_DatumPohybu, CALLAZA_p_IDMajetok and CALLAZA_p_IDPohyb properties. Matrix
 * CALLAZA_MPP is filled from select 1 of the SQL source after callaza_parameter is replaced by the
 * converted value of foreign-key item 1. The constructor resolves the parent and reads the select,
 * and the load event then uses both.
 */
using System;

using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZPP : CALLAZA_Form
    {
        /// <summary>
        /// Parent form reference, read throughout the load.
        /// </summary>
        CALLAZA_FDPDM callaza_i_clsFDPDM = null;
        CALLAZA_AddOn callaza_i_clsAddOn = null;

        string callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// Select 1 template containing the callaza_parameter placeholder.
        /// </summary>
        string callaza_i_sSelectPreradenia = "";

        public CALLAZA_FZPP(CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            
            // Both steps run in the constructor, before the load event that reads their results.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
            
        }

        private void CALLAZA_m_SettingParentForms()
        {
            // Only a parent of the exact CALLAZA_FDPDM type is accepted; any other parent leaves
            // the reference null and the load then fails on first access.
            if (CALLAZA_p_ParentObject != null)
            {
                // The runtime full type name is compared, so only this exact class qualifies.
                string sClassName = CALLAZA_p_ParentObject.GetType().FullName;
                
                //--- Formulár Majetok
                if (sClassName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            // Loaded once per form instance.
            callaza_i_sSelectPreradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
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
                // Reads the add-on field directly, unlike the getter in CALLAZA_FZNVLA.
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }


        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Copies parent values before the base load handling runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Disables all six toolbar icons this base method controls.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_p_SboForm.Freeze(true);

                //--- titulok 
                CALLAZA_p_SboForm.Title = CALLAZA_p_SboForm.Title + " " + callaza_i_clsFDPDM.CALLAZA_p_TypPohybuPopis;

                //--- položky formulára
                CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                // Each copied value comes from the parent at load time and is not refreshed if the
                // parent changes later.
                CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value = callaza_i_clsFDPDM.CALLAZA_p_DatumPohybu;
                CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = callaza_i_clsFDPDM.CALLAZA_p_IDMajetok;
                CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = callaza_i_clsFDPDM.CALLAZA_p_IDPohyb;
                
                //--- Nastavenie matrixy preradenia
                callaza_i_sSelectPreradenia = callaza_i_sSelectPreradenia.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_ValueConverted);
                // Fills the matrix from the completed select through the matrix wrapper.
                CALLAZA_p_Matrixes["CALLAZA_MPP"].CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectPreradenia);
             }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                // Always unfreezes and redraws the form, even after an exception.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

    }
}
