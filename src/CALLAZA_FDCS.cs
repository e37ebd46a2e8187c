/*
 * Defines a form that adds no behavior of its own: it keeps the add-on for its two accessor
 * properties, and each event override calls straight into the matching CALLAZA_Form handler, so
 * load, activate, close, click and double-click all behave as in the base form.
 */
using SAPbouiCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
	public class CALLAZA_FDCS : CALLAZA_Form
	{
		#region premenne

			//---Zakladne premenne formulara
			private CALLAZA_AddOn callaza_i_clsAddOn;

		#endregion

		public CALLAZA_FDCS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
		}

		#region vlastnosti

			public CALLAZA_AddOn CALLAZA_p_AddOn
			{
				get
				{
					return callaza_i_clsAddOn;
				}
			}

			/// <summary>
			/// Read through the stored add-on on every call, so it returns whichever business
			/// object the add-on holds at that moment.
			/// </summary>
			public CALLAZA_Bussiness CALLAZA_p_Bussiness
			{
				get
				{
					return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
				}
			}

		#endregion

		#region Metody formulara
			protected override void CALLAZA_m_FormLoadEvent()
			{
				base.CALLAZA_m_FormLoadEvent();
			}

			protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE (ref pVal, out BubbleEvent);
			}

			protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
			}

			/// <summary>
			/// Passes pVal by reference and BubbleEvent out unchanged, so the base handler decides
			/// whether the event continues.
			/// </summary>
			protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				base.CALLAZA_m_CLICK_BeforeActionTRUE (ref pVal, out BubbleEvent);
			}

			protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				base.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE (ref pVal, out BubbleEvent);
			}
		#endregion
	}
}
