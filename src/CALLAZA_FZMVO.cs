/*
 * Shows the values of one code list in a matrix, taking the list's name and SQL text from the
 * object that opened the form. The constructor keeps that object only when its runtime type is
 * CALLAZA.MAJETOK.CALLAZA_SAPMENU. The load event then writes its name to CALLAZA_ENAZ and fills
 * CALLAZA_MMVO from its select. With no parent or a parent of another type, nothing is written to
 * either. The activate, close and double-click handlers only call the base handlers.
 */
using System;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// FZMVO - Hodnoty ciselnikov (Object Value)
    /// </summary>
    public class CALLAZA_FZMVO : CALLAZA_Form
    {
        #region Premenne

        //##############
        CALLAZA_SAPMENU callaza_i_clsSAPMENU;
        CALLAZA_AddOn callaza_i_clsAddOn;

        #endregion

        #region Metody

        //##############
        //Konstruktor
        //##############
        public CALLAZA_FZMVO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            :base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Runs in the constructor, so the menu reference is set before the load event reads
            // it.
            CALLAZA_m_SettingParentObjects();
        }
        
        private void CALLAZA_m_SettingParentObjects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                string callaza_loc_sFullName = CALLAZA_p_ParentObject.GetType().FullName;

                // The full type name must match exactly, so an object of a derived type is not
                // taken as the menu.
                if (callaza_loc_sFullName == "CALLAZA.MAJETOK.CALLAZA_SAPMENU")
                {
                    callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)CALLAZA_p_ParentObject;
                }
            }
        }

        //##############
        //Metody property
        //##############
        public CALLAZA_AddOn CALLAZA_p_AddOn 
        { 
            get { return callaza_i_clsAddOn; } 
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
            get { return callaza_i_clsSAPMENU; }
        }
        #endregion

        #region Metody CALLAZA

        //####################
        //Udalosti formu
        //####################
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) 
        {
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Null when no matching menu object opened the form; the load then leaves the name
                // field and the matrix untouched.
                if (CALLAZA_p_ParentObjectSAPMENU != null)
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ENAZ", CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika);
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MMVO", CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
                }
            }
            catch (Exception callaza_a_Exception)
            {
                // Errors from filling the field or the matrix are passed on to the caller of the
                // load event.
                throw callaza_a_Exception;
            }
        }
        #endregion Metody CALLAZA
    }
}
