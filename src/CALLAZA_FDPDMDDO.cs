/*
 * Drives an add-on form that edits one record of the user table CALLAZA_MPOH, opened from a parent
 * CALLAZA_FDPDM form. On load it either creates a new record prefilled from the asset card and
 * parent items, or loads an existing record by movement and asset ID. Pressing button "1" in
 * update mode runs a fixed chain of checks, updates the record inside a company transaction with
 * retries, recalculates the card through a stored procedure, refreshes the parent and commits. The
 * CALLAZA_BVP button deletes the record through a stored procedure after its own checks. Amount
 * fields are recomputed from each other on validation. The SQL templates loaded in the constructor
 * carry placeholders that are replaced in place once, and callaza_i_sPrepocitatOd must be set by
 * the date check before the card recalculation reads it.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Zhodnotenie vyradeného DM
	/// </summary>
	public class CALLAZA_FDPDMDDO : CALLAZA_Form
	{
		#region  { KONSTRUKTOR } 

		/// <summary>
		/// Sets defaults, stores the add-on, loads the form description text, then resolves the
		/// parent form and the SQL templates. Both of those depend on the parent's runtime type.
		/// The add-on field is assigned before any accessor call, because CALLAZA_p_AddOn and
		/// CALLAZA_p_Bussiness read it. Int32.Parse throws if the RateAccuracy admin value is not
		/// numeric, so construction fails in that case.
		/// </summary>
		public CALLAZA_FDPDMDDO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) 
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// Name of the user table used for establishing, updating and deleting this form's
			// record.
			callaza_i_sUserTableName			= "CALLAZA_MPOH";
			callaza_i_sErrMsg					= string.Empty;
			// Stays empty until CALLAZA_m_OvereniePlatnostiDatumu succeeds;
			// CALLAZA_m_VypocetNaKarte passes whatever value it holds to the stored procedure.
			callaza_i_sPrepocitatOd				= string.Empty;
			//-------------------------------------------
			callaza_i_sIDMajetok				= "";
			// Empty means no saved movement yet; CALLAZA_m_OverenieDatumovPohybov substitutes -1
			// for it in that case.
			callaza_i_sIDPohyb					= "";
			//-------------------------------------------			
			callaza_i_bBubbleEvent				= true;
			//-------------------------------------------
			callaza_i_sSelectPohyb				= "";
			// All templates stay empty unless the parent is a CALLAZA_FDPDM, because only that
			// branch of CALLAZA_m_SettingFormSelects fills them.
			callaza_i_sSelectStatusPohybu		= "";
			callaza_i_sSelectOverenieDatumu		= "";
			callaza_i_sSelectKontrolaZnizenia	= "";
			callaza_i_sSelectMaximalnyDatumPohybov = "";
			callaza_i_sSelectUdajeKarty			= "";
			callaza_i_sSelectKontrolaDanovychOdpisov	= "";
			callaza_i_sSelectKontrolaUctovnychOdpisov	= "";
			//-------------------------------------------			
			callaza_i_clsAddOn		 = callaza_a_clsAddOn;
			// Text looked up by key for this add-on and form; it is exposed read-only through
			// CALLAZA_p_MemoJE.
			callaza_i_sMemoJE		 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMDDO_01"); // "Pohyb zhodnotenia vyradeného majetku/DM"
			//-------------------------------------------			
			CALLAZA_m_SettingParentForms();
			CALLAZA_m_SettingFormSelects();
			string callaza_l_sMandatory = "";
			// GetAdminInfo writes the admin setting into the ref string, which is then parsed
			// below.
			CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_l_sMandatory );
			callaza_i_iRateAccuracy = Int32.Parse( callaza_l_sMandatory );
			callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
			// Decimal places used when rounding converted amounts in CALLAZA_m_VypocitajCenu.
			callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
		}

		#endregion

		#region  { PRIVATE DEKLARÁCIE } 

		private string	callaza_i_sMemoJE;
		/// <summary>
		/// Card data fetched in CALLAZA_m_LoadForm and disposed in that method's finally block.
		/// </summary>
		private CALLAZA_DataSupply	callaza_i_clsUdajeKarty;
		private int		callaza_i_iRateAccuracy;
		private bool	callaza_i_bDisplayCurrencyontheRight;
		private int		callaza_i_iAccuracy;
		/// <summary>
		/// Set only when the parent's runtime type is exactly CALLAZA.MAJETOK.CALLAZA_FDPDM;
		/// otherwise it stays null.
		/// </summary>
		private CALLAZA_FDPDM	callaza_i_clsFDPDM;
		private CALLAZA_AddOn	callaza_i_clsAddOn;
		//
		private string	callaza_i_sUserTableName;
		/// <summary>
		/// Error text shared by the checks in the delete path and shown when one of them fails.
		/// </summary>
		private string	callaza_i_sErrMsg;
		private string	callaza_i_sPrepocitatOd;
		private string	callaza_i_sIDMajetok;
		private string	callaza_i_sIDPohyb;
		//
		private bool	callaza_i_bBubbleEvent;
		//
		private string	callaza_i_sSelectPohyb;
		private string	callaza_i_sSelectStatusPohybu;
		private string	callaza_i_sSelectOverenieDatumu;
		private string	callaza_i_sSelectKontrolaZnizenia;
		private string	callaza_i_sSelectMaximalnyDatumPohybov;
		private string	callaza_i_sSelectUdajeKarty;
		private string	callaza_i_sSelectKontrolaDanovychOdpisov;
		private string	callaza_i_sSelectKontrolaUctovnychOdpisov;

		#endregion

		#region  { METÓDY } 

		/// <summary>
		/// Metóda sluziaca na nastavenie (určenie odkazov) parent formulárov
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			// The switch compares full type names, so only that exact class matches; a subclass or
			// any other parent leaves the field unset.
			if (CALLAZA_p_ParentObject != null)
			{
				string callaza_l_sClassFullType = CALLAZA_p_ParentObject.GetType().FullName;
				
				switch (callaza_l_sClassFullType)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
						callaza_i_clsFDPDM		= (CALLAZA.MAJETOK.CALLAZA_FDPDM)CALLAZA_p_ParentObject;
						break;
				}
			}
		}

		/// <summary>
		/// Metóda sluziaca na nastavenie SELECTov pre formulár
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			// Same parent-type test as above; with any other parent every SELECT template stays
			// empty.
			if (CALLAZA_p_ParentObject != null)
			{
				string callaza_l_sClassFullType = CALLAZA_p_ParentObject.GetType().FullName;
				switch (callaza_l_sClassFullType)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":						
						// Each template is picked by its index in the form's SQL source file; the
						// tokens inside them are replaced before execution.
						callaza_i_sSelectPohyb					= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);	//D
						callaza_i_sSelectStatusPohybu			= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);	//D
						callaza_i_sSelectOverenieDatumu			= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);	//D
						callaza_i_sSelectKontrolaZnizenia		= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);	//D
						callaza_i_sSelectMaximalnyDatumPohybov	= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,11);	//D
						callaza_i_sSelectUdajeKarty				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,15);	//D
						callaza_i_sSelectKontrolaDanovychOdpisov= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,17);	//D
						callaza_i_sSelectKontrolaUctovnychOdpisov=CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,18);	//D
						break;
				}
			}
		}


		#endregion
		#region  { ACCESSORS } 


		/// <summary>
		/// Umožňuje pristupovat k (pre DM) určenému doplnku
		/// </summary>
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get
			{
				return callaza_i_clsAddOn;
			}
		}
		/// <summary>
		/// Obchodná logika doplnku
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				// Business logic is reached through the add-on, so it needs callaza_i_clsAddOn to
				// be set first.
				return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
			}
		}
		/// <summary>
		/// Odkaz na předošlý formulár pre vyradené DM (ak dáky existuje)
		/// </summary>
		public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
		{
			get
			{
				return callaza_i_clsFDPDM;
			}
		}
		/// <summary>
		/// ID prebíraného objektu z formulára pre vyradené DM
		/// </summary>
		public	string CALLAZA_p_IDMajetok
		{
			get
			{
				return callaza_i_sIDMajetok;
			}
			set
			{
				callaza_i_sIDMajetok = value;
			}
		}	
		/// <summary>
		/// ID prebíraného objektu z formulára pre vyradené DM
		/// </summary>
		public	string CALLAZA_p_IDPohyb
		{
			get
			{
				return callaza_i_sIDPohyb;
			}
			set
			{
				callaza_i_sIDPohyb = value;
			}
		}	
		/// <summary>
		/// Popis formulára
		/// </summary>
		public string CALLAZA_p_MemoJE
		{
			get
			{
				return callaza_i_sMemoJE;
			}
		}
		/// <summary>
		/// Dátum pohybu
		/// </summary>
		public string CALLAZA_p_DatumPohybu
		{
			get
			{
				// Returns the converted value of CALLAZA_EDPOH; the date checks read this item and
				// CALLAZA_m_KontrolaDatumuOdpisov takes the year from its first four characters
				// and the month from the next two.
				return CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
			}
		}

		#endregion

		#region  { METODY (UDALOSTI) } 

		/// <summary>
		/// The form is filled before the base load event runs.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();  
		}

		/// <summary>
		/// If the record was only established on load and never saved, it is deleted on close so an
		/// abandoned new form leaves no row behind.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			}
			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Exceptions from saving or deleting are shown in a message box. The base handler still
		/// runs in finally, so callaza_i_bBubbleEvent is the only channel that reports a failed
		/// save.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{		
			callaza_i_bBubbleEvent	= true;

			try
			{
				switch(pVal.ItemUID)
				{
					case "1":
						// The save runs only in update mode; thanks to short-circuiting, the
						// update is never attempted in other modes.
						if((pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE) && !(CALLAZA_m_AktualizujPohyb()))
						{
							callaza_i_bBubbleEvent = false;
						}
						break;

					case "CALLAZA_BVP":
						// Delete runs in any form mode; its checks and confirmations live in
						// CALLAZA_m_VymazPohyb.
						CALLAZA_m_VymazPohyb();
						break;						
				}
			}
			catch(Exception ex)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message,1,"","","");
			}
			finally
			{
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}		
		}

		/// <summary>
		/// After button "1" has been processed, a failed save that left the form in OK mode is
		/// blocked here. The form is put back into update mode so the user can correct the values
		/// and press the button again.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{		
			BubbleEvent = true;

			string callaza_l_sItemUID = pVal.ItemUID;
			switch(callaza_l_sItemUID)
			{
				case "1":
					if( (!callaza_i_bBubbleEvent) && (pVal.FormMode == (int)BoFormMode.fm_OK_MODE) )
					{
						BubbleEvent = false;
						CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
					}
					break;
			}

			// The base handler is skipped when the event was blocked above.
			if (BubbleEvent)
			{
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
			}
		}

		/// <summary>
		/// Keeps the three amount fields consistent. Entering either currency amount recomputes the
		/// other through the rate and resets the percentage to 0. Entering a percentage recomputes
		/// CALLAZA_ESUMA from it first, and then CALLAZA_ESUMSM from that new amount.
		/// </summary>
		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch(pVal.ItemUID)
			{
				case "CALLAZA_ESUMA":

					if (pVal.ItemChanged)
					{
						CALLAZA_m_VypocitajCenu("FM","CALLAZA_ESUMA","CALLAZA_ESUMSM");
						CALLAZA_p_Items["CALLAZA_EPERC"].CALLAZA_p_ValueConverted = "0";
					}

					break;

				case "CALLAZA_ESUMSM":

					if (pVal.ItemChanged)
					{	
						CALLAZA_m_VypocitajCenu("SM","CALLAZA_ESUMSM","CALLAZA_ESUMA");
						CALLAZA_p_Items["CALLAZA_EPERC"].CALLAZA_p_ValueConverted = "0";
					}

					break;
				
				case "CALLAZA_EPERC":
					if (pVal.ItemChanged)
					{
						CALLAZA_m_VypocitajCenuPercento();
						// This must follow CALLAZA_m_VypocitajCenuPercento, because it reads the
						// CALLAZA_ESUMA value that call has just written.
						CALLAZA_m_VypocitajCenu("FM","CALLAZA_ESUMA","CALLAZA_ESUMSM");
					}
					break;
			}
			
			// Every validated item is flagged as changed, including items not listed above, so
			// that CALLAZA_m_RecordUpdate includes it in CALLAZA_p_ItemsChanged.
			CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			// The lookup is guarded so a focus event arriving before items exist does not index an
			// empty collection.
			if (CALLAZA_p_Items.Count > 0)
			{
				CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
			}
			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		#endregion

		#region  { METODY } 

		/// <summary>
		/// With a CALLAZA_FDPDM parent, the parent's CALLAZA_p_PridajOvplyvnenieOdpisov flag picks
		/// the path. When it is true, a new record is established and prefilled; otherwise the
		/// existing record is loaded by movement and asset ID. The asset ID is then taken from the
		/// first foreign key to finish the depreciation SELECTs. Any exception is rethrown with the
		/// form name and method name prefixed.
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				// Passes false for all six toolbar switches of the base form.
				CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
				
				if( CALLAZA_p_ParentFormFDPDM != null )
				{
					// Replace rewrites the template field itself, so the placeholder is
					// substituted only once per form instance.
					callaza_i_sSelectUdajeKarty = callaza_i_sSelectUdajeKarty.Replace("callaza_parameter",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
					callaza_i_clsUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectUdajeKarty);
					// A true flag means the parent asked for a new record rather than opening an
					// existing one.
					if( CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov )
					{
						CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value	= CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
						CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value	= CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
						CALLAZA_p_Items["CALLAZA_EMNS"].CALLAZA_p_Value	= CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
						CALLAZA_p_Items["CALLAZA_EPMNS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
						// Card values are copied from the first row only, and only when the query
						// returned a row; otherwise these items keep their defaults.
						if (callaza_i_clsUdajeKarty.CALLAZA_p_Rows.Count > 0)
						{
							CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted	= callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
							CALLAZA_p_Items["CALLAZA_EPSUMA"].CALLAZA_p_ValueConverted	= callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPSUMA"].CALLAZA_p_Value;
							CALLAZA_p_Items["CALLAZA_EPSUMS"].CALLAZA_p_ValueConverted	= callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPSUMS"].CALLAZA_p_Value;
							CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted	= callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EDPOH"].CALLAZA_p_Value;
						}
						string callaza_l_sPrimaryKeyValue = "";
						// Creates the record in the user table and returns its new key through the
						// out parameter. On error the key item is not set and the error
						// description is shown instead.
						CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sPrimaryKeyValue, null, null);
						if (!callaza_l_clsRecordResult.CALLAZA_p_IsError )
						{
							CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sPrimaryKeyValue;
						}
						else
						{
							
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription,1,"","","");
						}
						// The parent flag is cleared so that the next opening from the parent
						// loads an existing record instead of creating another one.
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
					}
					else
					{
						CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
						// The movement ID and the parent's asset ID fill the two placeholders, and
						// the resulting SELECT fills the form items from the matching record.
						callaza_i_sSelectPohyb = callaza_i_sSelectPohyb.Replace("callaza_parameter1",CALLAZA_p_IDPohyb);
						callaza_i_sSelectPohyb = callaza_i_sSelectPohyb.Replace("callaza_parameter2",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
						CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectPohyb);
					}
					// The system-currency fields are shown only when the local and system
					// currencies differ and the add-on enables that feature; otherwise they keep
					// their designed visibility.
					if( (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency) && ( CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM ) )
					{
						CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
						CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;
						CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_SboItem.Visible	= true;
						CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_Value			= CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
						CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible  = true;
						CALLAZA_p_Items["CALLAZA_LPSUMS"].CALLAZA_p_SboItem.Visible = true;
						CALLAZA_p_Items["CALLAZA_EPSUMS"].CALLAZA_p_SboItem.Visible = true;
						CALLAZA_p_Items["CALLAZA_EPMNSS"].CALLAZA_p_SboItem.Visible = true;
						CALLAZA_p_Items["CALLAZA_EPMNSS"].CALLAZA_p_Value			= CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
					}
					// The mode is set after all items are filled, so the form opens in OK mode;
					// button "1" saves only in update mode.
					CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
				}		
			  
				// This runs whatever the parent type is and reads the first foreign key item as
				// the asset ID for both depreciation checks.
				callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
				callaza_i_sSelectKontrolaDanovychOdpisov = callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1",callaza_i_sIDMajetok);
				callaza_i_sSelectKontrolaUctovnychOdpisov = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1",callaza_i_sIDMajetok);
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
			}
			finally
			{				
				// The card data is released whether loading succeeded or failed; it is not needed
				// after the items are copied.
				if (callaza_i_clsUdajeKarty != null)
				{
					callaza_i_clsUdajeKarty.Dispose();
				}
			}
		}

		/// <summary>
		/// Runs the invoice-number stored procedure with the given flag and returns the third
		/// column of its first result row. On a procedure error or an empty result it shows the
		/// error description and returns an empty string; exceptions are rethrown with the method
		/// name.
		/// </summary>
		private string CALLAZA_m_GetInventarneCislo (string callaza_a_sDM_Flag)
		{
			string callaza_l_sResult = "";
			try
			{
				// Sp na generovanie I.C.
				System.Collections.ArrayList callaza_l_clsParameters = new System.Collections.ArrayList();
				callaza_l_clsParameters.Add(callaza_a_sDM_Flag);
				// The procedure name is built as "sp_" + namespace prefix + add-on code + suffix;
				// the other stored-procedure calls in this class follow the same pattern.
				CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_clsParameters);
				if (!callaza_l_clsResultSP.CALLAZA_p_IsError && !callaza_l_clsResultSP.CALLAZA_p_IsResultTableNullRows)
				{
					callaza_l_sResult = callaza_l_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				}
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message);
			}
			return callaza_l_sResult;
		}

		/// <summary>
		/// Deletes a movement through a stored procedure and then recalculates the asset card. The
		/// commit happens only when both steps succeed. Any other outcome, including an exception,
		/// leaves the transaction open, and the finally block rolls it back.
		/// </summary>
		private void CALLAZA_m_DeletePohyb(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
		{
			try
			{
				// Sp na zmazanie pohybu
				System.Collections.ArrayList callaza_l_clsParameters = new System.Collections.ArrayList();
				callaza_l_clsParameters.Add(callaza_a_iPohybID);
				callaza_l_clsParameters.Add(callaza_a_iMajetokID);
				callaza_l_clsParameters.Add(callaza_a_sPriznak);
				// A transaction already opened by the caller is reused rather than nested.
				if (!(CALLAZA_p_SboCompany.InTransaction))
				{
					CALLAZA_p_SboCompany.StartTransaction();
				}
				CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", callaza_l_clsParameters);
				if (callaza_l_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				}
				else if (CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y"))
				{
					CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
					
					if (CALLAZA_p_SboCompany.InTransaction)
					{
						CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeletePohyb :: " + ex.Message);
			}
			finally
			{
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				}
			}
		}

		/// <summary>
		/// Runs the storno stored procedure with the asset ID, the constant "2", the movement ID
		/// and the current user's signature. It returns true only when the procedure reports no
		/// error; an error is shown in a message box.
		/// </summary>
		private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
		{
			bool callaza_l_bResult = false;
			try
			{
				// Sp na kopirovanie vyradeneho z DM do dokladu
				System.Collections.ArrayList callaza_l_clsParameters = new System.Collections.ArrayList();
				callaza_l_clsParameters.Add(callaza_a_iMajetokID);
				callaza_l_clsParameters.Add("2");
				callaza_l_clsParameters.Add(callaza_a_iPohybID);
				callaza_l_clsParameters.Add(CALLAZA_p_SboCompany.UserSignature);
				CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_l_clsParameters);
				
				if (callaza_l_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				}
				else
				{
					callaza_l_bResult = true;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Recalculates the asset card through a separately created CALLAZA_StoredProc object. The
		/// parameters are the asset ID, the add-on code, callaza_i_sPrepocitatOd, the passed flag
		/// and an empty string, in that order. It returns true only when the procedure reports no
		/// error.
		/// </summary>
		private bool CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
		{
			bool callaza_l_bResult = false;
			try
			{
				// SP na prepocet udajov na karte
				CALLAZA_StoredProc callaza_l_clsStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				System.Collections.ArrayList callaza_l_clsParameters = new System.Collections.ArrayList();
				callaza_l_clsParameters.Add(callaza_a_iMajetokID);
				callaza_l_clsParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
				callaza_l_clsParameters.Add(callaza_i_sPrepocitatOd);
				callaza_l_clsParameters.Add(callaza_a_sPrepocetOdpisov);		
				callaza_l_clsParameters.Add("");		
				CALLAZA_ResultSP callaza_l_clsResultSP = callaza_l_clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_l_clsParameters);
				if (callaza_l_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				}
				else
				{
					callaza_l_bResult = true;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocetNaKarte :: " + ex.Message);
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Returns the first column of the first row of the status query for the given key, or an
		/// empty string when no row comes back. The data supply is disposed in every case.
		/// </summary>
		private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
		{
			string callaza_l_sResult = "";
			
			CALLAZA_DataSupply callaza_l_clsStatusPohybu = null;
			try
			{
				string callaza_l_sStatusPohybuSelect = callaza_i_sSelectStatusPohybu.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
				callaza_l_clsStatusPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sStatusPohybuSelect);
				if (callaza_l_clsStatusPohybu.CALLAZA_p_Rows.Count > 0)
				{
					callaza_l_sResult = callaza_l_clsStatusPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
			}
			finally
			{
				if (callaza_l_clsStatusPohybu != null)
				{
					callaza_l_clsStatusPohybu.Dispose();
				}
			}
			return callaza_l_sResult;
		}

		/// <summary>
		/// Runs six checks in order: mandatory items, amount, date validity, movement dates
		/// (including the comparison with the existing movement), acquisition date, and
		/// depreciation dates. The first failure shows its message and returns false. If all pass,
		/// it updates the record and recalculates the card in one transaction. It returns true only
		/// if that transaction was committed, because the finally block resets the result whenever
		/// the transaction is still open.
		/// </summary>
		private bool CALLAZA_m_AktualizujPohyb()
		{
			bool callaza_l_bResult = false;
			try
			{
				string callaza_l_sErrorMessage = "";
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_l_sErrorMessage))
				{
					if (CALLAZA_m_KontrolaSumy(out callaza_l_sErrorMessage))
					{
						if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_l_sErrorMessage))
						{
							if (CALLAZA_m_OverenieDatumovPohybov(out callaza_l_sErrorMessage, true))
							{
								if (CALLAZA_m_OverenieDatumuNaRokObstarania(out callaza_l_sErrorMessage))
								{
									if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_l_sErrorMessage))
									{
										// Sp na vlozenie pohybu
										CALLAZA_p_SboCompany.StartTransaction();
										// Fixed column values ("A", "N", "N") are sent with the
										// update alongside the changed items.
										CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "A");
										CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
										CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
										int callaza_l_iCountOfRepeats = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
										CALLAZA_RecordResult callaza_l_clsUserTableProcess = null;
										// Retries only for errors whose text contains "-2039",
										// waiting longer each time. For example, with
										// CALLAZA_p_OpakujPar = 3, the waits are 2000, 4000 and
										// 6000 ms, after which the last error is kept. Any other
										// outcome stops the loop at once.
										while (callaza_l_iCountOfRepeats > 0)
										{
											// Each attempt makes sure a transaction is open before
											// the update.
											if (!(CALLAZA_p_SboCompany.InTransaction))
											{
												CALLAZA_p_SboCompany.StartTransaction();
											}
											// Only items flagged as changed are written, together
											// with the additive values, to the row identified by
											// the primary key item.
											callaza_l_clsUserTableProcess = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
											if (callaza_l_clsUserTableProcess.CALLAZA_p_IsError && ( callaza_l_clsUserTableProcess.CALLAZA_p_ErrorDescription).Contains("-2039"))
											{
												callaza_l_iCountOfRepeats -= 1;
												System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_l_iCountOfRepeats) * 2000);
											}
											else
											{
												callaza_l_iCountOfRepeats = 0;
											}
										}
										CALLAZA_p_AdditiveValues.Clear();
										if (callaza_l_clsUserTableProcess.CALLAZA_p_IsError)
										{
											CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_l_clsUserTableProcess.CALLAZA_p_ErrorDescription,1,"","","");
										}
										else
										{
											// The result and the movement ID are set before the
											// recalculation. If the recalculation fails, the
											// transaction is still open, so the finally block
											// turns the result back to false.
											callaza_l_bResult		= true;
											callaza_i_sIDPohyb	= CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
											
											if (CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y"))
											{
												CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
												if (CALLAZA_p_SboCompany.InTransaction)
												{
													CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
												}
												callaza_l_bResult = true;
											}
										}
									}
									else
									{
										CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1,"","","");
									}
								}
								else
								{
									CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1,"","","");
								}
							}
							else
							{
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1,"","","");
							}
						}
						else
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1,"","","");
						}
					}
					else
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1,"","","");
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1,"","","");
				}
			}
			catch(Exception ex)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message,1,"","","");
			}
			finally
			{
				// An open transaction here means the commit was not reached, so the update is
				// rolled back and reported as failed.
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					callaza_l_bResult = false;
					CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				}
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Deletion is allowed only when the movement status is "N". It then needs the date
		/// validity, movement date (without comparing against the existing movement) and
		/// depreciation checks to pass. After that it deletes with flag "V", refreshes the parent
		/// and closes this form; the first failed check shows its message instead.
		/// </summary>
		private void CALLAZA_m_VymazPohyb()
		{
			if( CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N" )
			{
				if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
				{
					if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
					{
						if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
						{
							CALLAZA_m_DeletePohyb(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "V");
							CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
							CALLAZA_p_SboForm.Close();
						}
						else
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
						}
					}
					else
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
				}
			}
			else
			{
				// An empty status also ends up here, since only "N" allows deletion.
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01"); // "Súbor je zaúčtovaný.|Navrhovaný súbor nemôžem vymazať."
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
			}
		}

		/// <summary>
		/// Substitutes the movement date into the validity query and reads the first column of the
		/// first row. "0" fails with a message. "1" passes and stores the PrepocitatOd column for
		/// the later card recalculation. Any other value, or no row, returns false with an empty
		/// message. Exceptions are turned into the message rather than rethrown.
		/// </summary>
		private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
		{
			bool callaza_l_bResult = false;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_l_clsOverenie = null;
			try
			{
				string callaza_l_sDatumPohybu		= CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
				string callaza_l_sOverenieDatumuSql		= callaza_i_sSelectOverenieDatumu.Replace("callaza_parameter", callaza_l_sDatumPohybu);
				callaza_l_clsOverenie		= CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sOverenieDatumuSql);
				if (callaza_l_clsOverenie.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_l_sResult			= callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
					if (callaza_l_sResult == "0")
					{
						callaza_a_sErrorMessage	= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01"); // "Dátum pohybu je nesprávny."
					}
					else if (callaza_l_sResult == "1")
					{
						callaza_l_bResult	= true;
						callaza_i_sPrepocitatOd = callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PrepocitatOd"].CALLAZA_p_Value;
					}
				}
			}
			catch(Exception ex)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + ex.Message;
			}
			finally
			{
				if (callaza_l_clsOverenie != null)
				{
					callaza_l_clsOverenie.Dispose();
				}
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Passes when the movement date is on or after MaxDatum from the query for this asset,
		/// excluding the current movement. When the flag is true and DatumPohybu is not empty, the
		/// date must also be on or before that existing movement date. For example, with MaxDatum
		/// one day before the entered date and DatumPohybu one day before it too, the check fails
		/// with the flag and passes without it.
		/// </summary>
		private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
		{
			bool callaza_l_bResult = false;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_l_clsOverenie = null;
			try
			{
				string callaza_l_sDatumPohybu = CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
				string callaza_l_sOvereneiPohybySql	= callaza_i_sSelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());
				// An unsaved movement has an empty ID, so -1 is substituted to keep the SQL valid.
				callaza_l_sOvereneiPohybySql	= callaza_l_sOvereneiPohybySql.Replace("callaza_parameter2", (callaza_i_sIDPohyb.ToString() != "" ? callaza_i_sIDPohyb.ToString(): "-1" ));

				callaza_l_clsOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sOvereneiPohybySql);
				if (callaza_l_clsOverenie.CALLAZA_p_Rows.Count > 0)
				{
					DateTime callaza_l_tPohybDM					= this.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPohybu));
					DateTime callaza_l_tMaxDatumVPohyboch	= this.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
					string callaza_l_sDatumExistPohybu			= callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;
					if (callaza_l_tPohybDM >= callaza_l_tMaxDatumVPohyboch)
					{
						// Both operands are bool, so & gives the same result as && here; it just
						// evaluates both sides.
						if (callaza_l_sDatumExistPohybu !="" & callaza_a_bOverDatumPohybu)
						{
							DateTime callaza_l_tDatumExistPohybu	= this.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumExistPohybu));
							if (callaza_l_tPohybDM <= callaza_l_tDatumExistPohybu)
							{
								callaza_l_bResult	= true;
							}
							else
							{
								callaza_a_sErrorMessage	= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02"); // "Dátum pohybu je väčší ako dátum existujúceho pohybu."
							}
						}
						else
						{
							callaza_l_bResult = true;
						}
					}
					else
					{
						callaza_a_sErrorMessage	= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01"); // "Dátum pohybu je menší ako dátum existujúceho pohybu."
					}						
				}
			}
			catch(Exception ex)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + ex.Message;
			}
			finally
			{
				if (callaza_l_clsOverenie != null)
				{
					callaza_l_clsOverenie.Dispose();
				}
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Compares the movement date with the parent's acquisition date from CALLAZA_EDOM; equal
		/// dates pass and an earlier movement date fails. The _DajUdaje procedure must succeed and
		/// return rows, otherwise its error is shown and the method returns false. Unlike the other
		/// checks, exceptions here are rethrown.
		/// </summary>
		private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
		{
			bool callaza_l_bResult = false;
			try
			{
				callaza_a_sErrorMessage = "";
				string callaza_l_sDatumObstarania		= CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
				DateTime callaza_l_dDatumObstarania	= CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumObstarania));

				string callaza_l_sDatumPohybu			= CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
				DateTime callaza_l_dDatumPohybu		= this.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPohybu));

				System.Collections.ArrayList callaza_l_clsParameters = new System.Collections.ArrayList();
				callaza_l_clsParameters.Add(callaza_l_sDatumObstarania);
				callaza_l_clsParameters.Add("1");
				CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", callaza_l_clsParameters);
				if (!callaza_l_clsResultSP.CALLAZA_p_IsError && !callaza_l_clsResultSP.CALLAZA_p_IsResultTableNullRows)
				{
					// Parsing DatumKonObdobia throws if the value cannot be converted, which ends
					// in the catch below.
					DateTime callaza_l_tDatumKonPer = this.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsResultSP.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));
					if (callaza_l_dDatumPohybu < callaza_l_dDatumObstarania)
					{						
						callaza_a_sErrorMessage	= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03"); // "Dátum obstarania je väčší než dátum pohybu."
					}
					else
					{
						callaza_l_bResult	= true;
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				}				
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + ex.Message);
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Passes when the first column of the reduction query for the asset in the first foreign
		/// key is anything but "0". "0" fails with a message, and no row returns false with an
		/// empty message.
		/// </summary>
		private bool CALLAZA_m_ExistPohybZnizenie(out string callaza_a_sErrorMessage)
		{
			bool callaza_l_bResult = false;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_l_clsOverenie = null;

			try
			{
				string callaza_l_sOverenieDatumuSql = callaza_i_sSelectKontrolaZnizenia.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				callaza_l_clsOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sOverenieDatumuSql);
				if (callaza_l_clsOverenie.CALLAZA_p_Rows.Count > 0)
				{
					if (callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
					{
						callaza_l_bResult = true;
					}
					else
					{
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZnizenie_01"); // "DM nie je znížený."
					}
				}
			}
			catch(Exception ex)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZnizenie :: " + ex.Message;
			}
			finally
			{
				if (callaza_l_clsOverenie != null)
				{
					callaza_l_clsOverenie.Dispose();
				}
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// In "FM" mode the input is divided by the CALLAZA_EKURZ rate; in "SM" mode it is
		/// multiplied by it. Either result is rounded to callaza_i_iAccuracy places and written to
		/// the output item. For example, with a rate of 25, an FM input of 1000 gives 40 and an SM
		/// input of 40 gives 1000.
		/// </summary>
		private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena, string callaza_a_sItemIn, string callaza_a_sItemOut)
		{
			try
			{
				decimal callaza_l_dKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
				decimal callaza_l_dPocetMien;
				decimal callaza_l_dVysledok = 0;	
			
				switch(callaza_a_sVstupnaCena)
				{
					case "FM":
						callaza_l_dPocetMien = CALLAZA_m_ParseDecimal(CALLAZA_p_Items[callaza_a_sItemIn].CALLAZA_p_ValueConverted);

						// A zero rate skips the division and writes 0 to the output instead of
						// throwing.
						if (callaza_l_dKurz != 0)
						{
							callaza_l_dVysledok = callaza_l_dPocetMien / callaza_l_dKurz;
							callaza_l_dVysledok = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dVysledok, callaza_i_iAccuracy);
						}
						CALLAZA_p_Items[callaza_a_sItemOut].CALLAZA_p_ValueConverted = callaza_l_dVysledok.ToString();

						break;

					case "SM":
						callaza_l_dPocetMien = CALLAZA_m_ParseDecimal(CALLAZA_p_Items[callaza_a_sItemIn].CALLAZA_p_ValueConverted);
						callaza_l_dVysledok = callaza_l_dPocetMien * callaza_l_dKurz;
						callaza_l_dVysledok = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dVysledok, callaza_i_iAccuracy);

						CALLAZA_p_Items[callaza_a_sItemOut].CALLAZA_p_ValueConverted = callaza_l_dVysledok.ToString();
					
						break;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
			}			
		}

		/// <summary>
		/// Both the accounting and the tax depreciation checks must pass. Each passes when the
		/// movement's year/month is later than its last depreciation year/month, or when that last
		/// year or month is empty or "0". A query with no row leaves its flag false, so the method
		/// fails. Failure texts from both checks are joined with a blank line.
		/// </summary>
		private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
		{
			bool callaza_l_bResult = false;
			bool callaza_l_bRet = false;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_l_clsOverenie = null;

			string callaza_l_sSeparator = "";
			string callaza_l_sErrText = "";

			try
			{
				//získanie data a rozdelenie na rok a mesiac
				string callaza_l_sDatumPohybu = CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
				// Assumes the converted date starts with four year digits followed by two month
				// digits; a shorter string makes Substring throw, which the catch turns into a
				// message.
				string callaza_l_sRok = callaza_l_sDatumPohybu.Substring(0, 4);
				string callaza_l_sMesiac = callaza_l_sDatumPohybu.Substring(4,2);
				// Strips a leading zero only: "03" becomes "3", while "10" keeps its zero because
				// the last "0" is at index 1.
				if (callaza_l_sMesiac.LastIndexOf("0") == 0)
				{
					callaza_l_sMesiac = callaza_l_sMesiac.Replace("0","");
				}
				//kontrola uctovnych odpisov
				callaza_l_clsOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaUctovnychOdpisov);
				if (callaza_l_clsOverenie.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_l_sRokUctPoslRiadok = callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
					string callaza_l_sMesiacUctPoslRiadok = callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;
					if ((callaza_l_sMesiacUctPoslRiadok != "") && (callaza_l_sMesiacUctPoslRiadok != "0") && (callaza_l_sRokUctPoslRiadok != "") && (callaza_l_sRokUctPoslRiadok != "0"))
					{
						// With the same last year, last month 5 and movement month 6 passes, while
						// month 5 fails. Any earlier last year passes regardless of month. The
						// same-year test compares the year strings exactly.
						if( ((callaza_l_sRokUctPoslRiadok == callaza_l_sRok) && (Convert.ToInt16(callaza_l_sMesiacUctPoslRiadok) < Convert.ToInt16(callaza_l_sMesiac))) 
							||(Convert.ToInt16(callaza_l_sRokUctPoslRiadok) < Convert.ToInt16(callaza_l_sRok)) )
						{
							callaza_l_bResult = true;
						}
						else
						{
							callaza_l_sErrText = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par1%", callaza_l_sMesiac);
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par2%", callaza_l_sRok);
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par3%", callaza_l_sMesiacUctPoslRiadok);
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par4%", callaza_l_sRokUctPoslRiadok);
							callaza_a_sErrorMessage			= callaza_a_sErrorMessage + callaza_l_sSeparator + callaza_l_sErrText;
							callaza_l_sSeparator				= "\r\n\r\n";
						}
					}
					else
					{
						callaza_l_bResult = true;
					}
				}
				//kontrola danovych odpisov
				callaza_l_clsOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
				if (callaza_l_clsOverenie.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_l_sRokDanPoslRiadok = callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
					string callaza_l_sMesiacDanPoslRiadok = callaza_l_clsOverenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;
					if ((callaza_l_sMesiacDanPoslRiadok != "") && (callaza_l_sMesiacDanPoslRiadok != "0") && (callaza_l_sRokDanPoslRiadok != "") && (callaza_l_sRokDanPoslRiadok != "0"))
					{
						// Same rule as the accounting check, applied to the last tax depreciation
						// year and month.
						if( (((callaza_l_sRokDanPoslRiadok == callaza_l_sRok) && (Convert.ToInt16(callaza_l_sMesiacDanPoslRiadok) < Convert.ToInt16(callaza_l_sMesiac))) 
							||(Convert.ToInt16(callaza_l_sRokDanPoslRiadok) < Convert.ToInt16(callaza_l_sRok)) ))
						{
							callaza_l_bRet = true;
						}
						else
						{
							callaza_l_sErrText = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02"); // "% nie je menší než %/% (dátum posledného danového odpisu).|Pokračovať nemôžem!."
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par1%", callaza_l_sMesiac);
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par2%", callaza_l_sRok);
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par3%", callaza_l_sMesiacDanPoslRiadok);
							callaza_l_sErrText = callaza_l_sErrText.Replace("%par4%", callaza_l_sRokDanPoslRiadok);
							callaza_a_sErrorMessage			= callaza_a_sErrorMessage + callaza_l_sSeparator + callaza_l_sErrText;
							callaza_l_sSeparator				= "\r\n\r\n";
						}
					}
					else
					{
						callaza_l_bRet = true;
					}
				}
			}
			catch(Exception ex)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + ex.Message;
			}
			finally
			{
				if (callaza_l_clsOverenie != null)
				{
					callaza_l_clsOverenie.Dispose();
				}
			}
			// Non-short-circuit AND of both flags; both checks have already run, so both messages
			// can appear together.
			return callaza_l_bResult & callaza_l_bRet;
		}

		/// <summary>
		/// Sets CALLAZA_ESUMA to the given percentage of CALLAZA_EPSUMA, rounded to whole units.
		/// For example, 15 percent of 12340 gives 1851.
		/// </summary>
		private void CALLAZA_m_VypocitajCenuPercento()
		{
			try
			{
				decimal callaza_l_dPercenta =  CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPERC"].CALLAZA_p_ValueConverted);
				decimal callaza_l_dVysledok;	
				callaza_l_dVysledok		= CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSUMA"].CALLAZA_p_ValueConverted) * (callaza_l_dPercenta / 100);
				callaza_l_dVysledok		= CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dVysledok, 0);		
				CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = callaza_l_dVysledok.ToString();
			}
			catch(Exception ex)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenuPercento :: " + ex.Message);
			}	
		}

		/// <summary>
		/// Passes only when CALLAZA_ESUMA is strictly less than CALLAZA_EPSUMA. For example, with
		/// CALLAZA_EPSUMA 5000, an amount of 4999.99 passes and 5000 fails with the message.
		/// </summary>
		private bool CALLAZA_m_KontrolaSumy(out string callaza_a_sErrorMessage)
		{
			bool callaza_l_bResult = false;
			callaza_a_sErrorMessage = "";

			decimal callaza_l_dMaxSuma;
			callaza_l_dMaxSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSUMA"].CALLAZA_p_ValueConverted);
			if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) >= callaza_l_dMaxSuma)
			{
				callaza_a_sErrorMessage	= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaSumy_01"); // "Suma nemôže byť väčšia alebo rovná maximálnej hodnote zhodnotenia."
			}
			else
			{
				callaza_l_dMaxSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSUMA"].CALLAZA_p_ValueConverted);
				if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) >= callaza_l_dMaxSuma)
				{
					callaza_a_sErrorMessage	= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaSumy_01"); // "Suma nemôže byť väčšia alebo rovná maximálnej hodnote zhodnotenia."
				}
				else
				{
					callaza_l_bResult = true;
				}
			}
			return callaza_l_bResult;
		}

		#endregion
	}
}
