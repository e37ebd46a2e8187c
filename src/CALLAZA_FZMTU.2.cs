/*
 * Fills title item CALLAZA_ENAZ and matrix CALLAZA_MMTU with a title and query supplied by the
 * CALLAZA_SAPMENU object that opened the form. The constructor records that parent only when its
 * runtime type name matches exactly. The load event then fills the form, switches off six toolbar
 * icons and sets OK mode. The activate, close and double-click overrides only pass the event on to
 * the base class.
 */
using System;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Control;
using CALLAZA.Base.Form;
using CALLAZA.Base.SBO_UDO;
using CALLAZA.Base.SBO_UDT;
using CALLAZA.Base.SBO_UserQueries;

using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Class : Majetok - Zmena Typu ucetni operace 
	/// </summary>
	public partial class CALLAZA_FZMTU : CALLAZA_Form
	{
		public CALLAZA_FZMTU (CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		  : base (callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// This must come before any use of CALLAZA_p_AddOn or CALLAZA_p_Bussiness, which read
			// this field.
			this.callaza_i_clsAddOn = callaza_a_clsAddOn;
			
            CALLAZA_m_SettingParentObjects(); // nastevit premnenné pre Reference object 
			return;
		}
		#region "Setting APP/Form variables"

		/// <summary>
		/// Only CALLAZA_SAPMENU is recognised; any other or null parent leaves the field unset, and
		/// the form then loads with nothing filled in.
		/// </summary>
		private void CALLAZA_m_SettingParentObjects()
		{
			if(this.CALLAZA_p_ParentObject != null)
				switch(this.CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_SAPMENU" : this.callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject; break;
					default: return;
				}
		}

		#endregion
		#region "Getters and Setters"
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{ get { return this.callaza_i_clsAddOn; } }

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{ get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }

		public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
		{ get { return this.callaza_i_clsSAPMENU; } }

		#endregion

		#region "Setting Form Events"

		/// <summary>
		/// Override of Events
		/// </summary>
		
		protected override void CALLAZA_m_FormLoadEvent()
		{
			// The form is filled before the base load handler runs.
			this.CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE (ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE (ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE (ref pVal, out BubbleEvent);
		}

		#endregion

		#region "METODY"

		private void CALLAZA_m_LoadForm()
		{
			try
			{
				if(this.CALLAZA_p_ParentObjectSAPMENU != null)
				{
					// All six icon flags are passed as false.
					this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
					// Unlike CALLAZA_FZMOS, the title and the query come from properties of the
					// menu parent, not from the language table or an SQL source file.
					this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ENAZ", this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika);
					this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MMTU", this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
					// Switched to OK mode only after the title and matrix are filled.
					this.CALLAZA_m_ModeOk();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#endregion
	}
}
