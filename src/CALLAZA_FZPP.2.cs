using System;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;


namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Majetok: Nastavenie preradenia
	/// </summary>
	public partial class CALLAZA_FZPP : CALLAZA_Form
	{
    	///
		public CALLAZA_FZPP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base (callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			this.callaza_i_sErrMsg					= string.Empty;
			// The select stays empty until the constructor loads it; its placeholder is only
			// filled in at load time.
			this.callaza_i_sSelectPreradenia		= @"";

			this.callaza_i_clsAddOn					= callaza_a_clsAddOn;

			// The parent has to be set before the load, which reads movement data from it without
			// any null check, so the form only works when opened from CALLAZA_FDPDM.
			this.CALLAZA_m_SettingParentForms();
			this.CALLAZA_m_SettingFormSelects();
		}

		/// <summary>
		/// Setting rodic formulara
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			// The parent is matched by its full type name; a subclass or any other opener leaves
			// the field unset.
			if(this.CALLAZA_p_ParentObject != null &&
               this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
			{
				this.callaza_i_clsFDPDM			= (CALLAZA_FDPDM)this.CALLAZA_p_ParentObject;
			}
		}	

		/// <summary>
		/// Setting selectov pouzivanych na tomto formulari
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			this.callaza_i_sSelectPreradenia	= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
		}


		/// <summary>
		/// Poskytuje pristup k dodatku
		/// </summary>
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get{return this.callaza_i_clsAddOn;}
		}


		/// <summary>
		/// Poskytuje pristup k podnikovej logike
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get{return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness;}
		}


		///
		protected override void CALLAZA_m_FormLoadEvent()
		{
			this.CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}


		#region Pomocne funkcie
		/// <summary>
		/// Nacitanie formulara
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				this.CALLAZA_m_SwitchToolBarIcons(false,
											  false,
										      false,
											  false,
											  false,
											  false);

				this.CALLAZA_p_SboForm.Freeze(true);

				this.CALLAZA_p_SboForm.Title					+= " " + this.callaza_i_clsFDPDM.CALLAZA_p_TypPohybuPopis;
				this.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value	= this.callaza_i_clsFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
				this.CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_Value	= this.callaza_i_clsFDPDM.CALLAZA_p_DatumPohybu;
				this.CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value	= this.callaza_i_clsFDPDM.CALLAZA_p_IDMajetok;
				this.CALLAZA_p_Items.Item("CALLAZA_EPOH").CALLAZA_p_Value	= this.callaza_i_clsFDPDM.CALLAZA_p_IDPohyb;

				// Naplnenie atributov
				this.callaza_i_sSelectPreradenia					= this.callaza_i_sSelectPreradenia.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems.Item(1).CALLAZA_p_ValueConverted);
				this.CALLAZA_p_Matrixes.Item("CALLAZA_MPP").CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sSelectPreradenia);
			}
			catch(Exception callaza_t_err)
			{
				throw callaza_t_err;
			}
			finally
			{
				this.CALLAZA_p_SboForm.Freeze(false);
				// The update after unfreezing redraws the form, so the title and fields set while
				// frozen appear.
				this.CALLAZA_p_SboForm.Update();
			}
		}
		#endregion Pomocne funkcie
	}
}
