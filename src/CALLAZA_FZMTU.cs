/*
 * Shows a list whose title and SQL both come from a CALLAZA_SAPMENU parent. The constructor keeps
 * the parent only when its runtime type is CALLAZA_SAPMENU. On load it switches the toolbar icons
 * off, writes the title to CALLAZA_ENAZ, fills the CALLAZA_MMTU matrix from the parent's query and
 * puts the form in OK mode. The activate, close and double-click overrides only pass the event on
 * to the base.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Read only list of a catalog chosen from the menu; name and query both come from the
	/// CALLAZA_SAPMENU parent.
	/// </summary>
	public class CALLAZA_FZMTU : CALLAZA.Base.Form.CALLAZA_Form
	{
		private CALLAZA_SAPMENU		callaza_i_clsSAPMENU;

		private CALLAZA_AddOn		callaza_i_clsAddOn;

		public CALLAZA_FZMTU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : 
			base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			CALLAZA_m_SettingParentObjects();
		}

		private void CALLAZA_m_SettingParentObjects()
		{
			if (this.CALLAZA_p_ParentObject != null)
			{
				// Any other parent type leaves the field null, and the load then does nothing.
				switch (this.CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
						callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject;
						break;
				}
			}
		}

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{get{ return callaza_i_clsAddOn; }}

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{get{ return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }}

		public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
		{get{ return callaza_i_clsSAPMENU; }}


		//// EVENTS HANDLING METHODS ////

		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		//// METHODS ////

		private void CALLAZA_m_LoadForm()
		{
			try
			{
				// Without a CALLAZA_SAPMENU parent the form opens empty, since there is no query
				// to run.
				if (this.CALLAZA_p_ParentObjectSAPMENU != null)
				{
					this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
					// Both the catalog name and the query are read from the parent at load time.
					CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ENAZ", CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika);
					CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MMTU", CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
					// OK mode is set after the matrix has been filled.
					this.CALLAZA_m_ModeOk();
				}
			}
			catch (Exception callaza_l_oError)
			{
				// The exception is passed on to the caller as it is.
				throw callaza_l_oError;
			}
		}
	}
}
