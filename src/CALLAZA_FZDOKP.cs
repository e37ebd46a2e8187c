/*
 * A form that does nothing beyond its base form. On load it runs an empty load step before the
 * base load handler, and its activate and close handlers pass straight to the base form. It keeps
 * the add-on passed to the constructor so that CALLAZA_p_AddOn and CALLAZA_p_Bussiness can reach
 * the add-on's business object.
 */
using CALLAZA.Base.DataSupply;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZDOKP : Base.Form.CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;

        public CALLAZA_FZDOKP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }


        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Runs before the base load handler, so any setup added to the load step happens
            // before the base class finishes loading.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
        }

    }
}
