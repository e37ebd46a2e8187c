/*
 * Keeps the add-on passed to its constructor and exposes it and its business object as properties.
 * When the form loads, the class runs its own load step and then the base class load handling. Its
 * activate and close handlers add nothing of their own and pass the event straight to the base
 * handlers.
 */
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using System;
using System.Diagnostics.CodeAnalysis;

using SAPbouiCOM;


namespace CALLAZA.MAJETOK
{
    // CALLAZA_FZDOKP
    //==========================================
    public partial class CALLAZA_FZDOKP : CALLAZA_Form
    {
        // Konštruktor triedy CALLAZA_FZDOKP
        //----------------------------
        public CALLAZA_FZDOKP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // CALLAZA_p_AddOn returns this field, and CALLAZA_p_Bussiness reads through it, so
            // both properties depend on it being set here.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
        }


        // Vlastnosti
        //===========

        // CALLAZA_p_AddOn () As CALLAZA_AddOn
        //----------------------------
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        // CALLAZA_p_Bussiness () As CALLAZA_Bussiness
        //------------------------------------
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Read through the add-on on every access, so it always reflects the business object
            // the add-on currently holds.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        

        // Metódy a udalosti
        //==================
        
        // CALLAZA_m_FormLoadEvent ()
        //------------------
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Runs before the base handler, so whatever the local load step prepares is in place
            // when the base load logic runs.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        // CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE ()
        //-----------------------------------------
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // BubbleEvent is an out parameter, so its value comes only from this base call.
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // CALLAZA_m_FORM_CLOSE_BeforeActionFALSE ()
        //--------------------------------------
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // As with activation, the base handler alone decides BubbleEvent for the close event.
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        // Privátne procedúry a funkcie
        //=============================

        // CALLAZA_m_LoadForm ()
        //------------------
        private void CALLAZA_m_LoadForm()
        {
        }

    } // Koniec triedy CALLAZA_FZDOKP
}
