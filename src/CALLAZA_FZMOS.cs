/*
 * Opens a single-selection matrix over the asset catalog and copies the chosen row into the form
 * that opened it. The constructor reads the catalog title text, stores the parent in the typed
 * field that matches its runtime type, and loads SQL statement 0 for any of four recognised parent
 * types. On load the matrix is filled from that statement while the form is frozen. A double-click
 * on the matrix, or button "1" with a selection, goes to CALLAZA_m_HandleMatrixDoubleClick. That
 * method writes columns 2 and 3 into the parent's CALLAZA_EPOS and CALLAZA_EKPOS items and closes
 * this form. With a CALLAZA_SAPMENU parent nothing is copied and the form stays open.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Lookup window over the asset catalog; the picked row's values go back to CALLAZA_FDPDMZ,
	/// CALLAZA_FDVDM or CALLAZA_FVINVZ.
	/// </summary>
	public class CALLAZA_FZMOS : CALLAZA.Base.Form.CALLAZA_Form
	{
		/// <summary>
		/// Title text shown in CALLAZA_ENAZ on load; it comes from the message lookup for this
		/// form.
		/// </summary>
		private string			callaza_i_sNazovCislenika;

		/// <summary>
		/// At most one of these four is set, according to the parent's runtime type.
		/// </summary>
		private CALLAZA_SAPMENU		callaza_i_clsSAPMENU;
		private CALLAZA_FDPDMZ		callaza_i_clsFDPDMZ;
		private CALLAZA_FDVDM		callaza_i_clsFDVDM;
		private CALLAZA_FVINVZ		callaza_i_clsFVINVZ;

		private CALLAZA_AddOn		callaza_i_clsAddOn;

		private string			callaza_i_sErrMsg						= "";
		/// <summary>
		/// Catalog query; it stays empty when the parent is not one of the four recognised types.
		/// </summary>
		private string			callaza_i_sSelectPolozka_KP				= "";


		// CONSTRUCTOR

		public CALLAZA_FZMOS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : 
			base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			callaza_i_sNazovCislenika = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FZMOS_01"); //Číselník majetku

			CALLAZA_m_SettingParentObjects();
			CALLAZA_m_SettingFormSelects();
		}


		//METHODS

		private void CALLAZA_m_SettingParentObjects()
		{
			if (this.CALLAZA_p_ParentObject != null)
			{
				// Any other parent type leaves all four typed fields null, so the load and the row
				// handling both do nothing.
				switch (this.CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
						callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject;
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
						callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)this.CALLAZA_p_ParentObject;
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
						callaza_i_clsFDVDM = (CALLAZA_FDVDM)this.CALLAZA_p_ParentObject;
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FVINVZ":
						callaza_i_clsFVINVZ = (CALLAZA_FVINVZ)this.CALLAZA_p_ParentObject;
						break;
				} //switch
			}
		}

		private void CALLAZA_m_SettingFormSelects()
		{
			if (this.CALLAZA_p_ParentObject != null)
			{
				switch (this.CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
					case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
					case "CALLAZA.MAJETOK.CALLAZA_FVINVZ":
						// All four parent types share statement 0; the differences between them
						// are only in what gets copied back.
						callaza_i_sSelectPolozka_KP = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 0);
						break;
				}
			}
		}

		//PROPERTIES

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{get{ return callaza_i_clsAddOn; }}

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{get{ return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }}

		public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
		{get{ return callaza_i_clsSAPMENU; }}

		public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
		{get{ return callaza_i_clsFDPDMZ; }}

		public CALLAZA_FDVDM CALLAZA_p_ParentFormFDVDM
		{get{ return callaza_i_clsFDVDM; }}

		public CALLAZA_FVINVZ CALLAZA_p_ParentFormFVINVZ
		{get{ return callaza_i_clsFVINVZ; }}


		//EVENTS HANDLING METHODS

		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				//// HANDLE MATRIX ////

				case "CALLAZA_MMOS":
					// Runs for any double-click on the matrix; the handler works from the matrix's
					// current selection, not from the clicked row.
					CALLAZA_m_HandleMatrixDoubleClick();
					break;
			}
			base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				//// HANDLE BUTTON1 ////

				case "1":
					// With no selected row, only a message is shown and the form stays open.
					if (this.CALLAZA_p_Matrixes["CALLAZA_MMOS"].CALLAZA_m_GetSelectedRows().Count == 0)
					{
						this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01") /*"Je nutné vybrať riadok!"*/, 1, "", "", "");
					}
					else
					{
						CALLAZA_m_HandleMatrixDoubleClick();
					}
					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}


		//// METHODS ////

		private void CALLAZA_m_LoadForm()
		{
			try
			{
				// The matrix is filled only when a recognised parent exists; otherwise the form
				// opens empty.
				if ((this.CALLAZA_p_ParentObjectSAPMENU != null) || (this.CALLAZA_p_ParentFormFDPDMZ != null) || (this.CALLAZA_p_ParentFormFDVDM != null) || (this.CALLAZA_p_ParentFormFVINVZ != null))
				{
					this.CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = callaza_i_sNazovCislenika;

					CALLAZA.Base.Form.CALLAZA_Matrix callaza_l_Matrix = this.CALLAZA_p_Matrixes["CALLAZA_MMOS"];
					this.CALLAZA_p_SboForm.Freeze(true);
					callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectPolozka_KP);
					// Single selection means the handler's first selected row is the only one.
					callaza_l_Matrix.CALLAZA_m_SelectionModeSingle();
					callaza_l_Matrix.CALLAZA_m_Update();
					this.CALLAZA_p_SboForm.Freeze(false);
				}
			}
			catch (Exception callaza_l_oError)
			{
				throw callaza_l_oError;
			}
		}

		private void CALLAZA_m_HandleMatrixDoubleClick()
		{
			ArrayList callaza_l_alRows;

			if (this.CALLAZA_p_ParentFormFDPDMZ != null)
			{
				// The selected row index is turned into a one-row record table, and its first row
				// is read by position for columns 1 to 3 and by name for Col8.
				callaza_l_alRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, "CALLAZA_MMOS");
				if (callaza_l_alRows.Count > 0)
				{
					DataRow callaza_l_Row = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixRecord(this.CALLAZA_p_SboForm, "CALLAZA_MMOS", (int)callaza_l_alRows[0]).Rows[0];
					// Defaults to 1, so the copy goes ahead when the parent accepts column 1
					// without an error.
					int callaza_l_iOdpoved = 1;
					// Column 1 is pushed to CALLAZA_COS first; if the parent rejects it, the user
					// decides, and only answer 1 (OK) continues to copy the rest.
					if (this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_NastavItemValue("CALLAZA_COS", callaza_l_Row[1].ToString(), false, out callaza_i_sErrMsg) == false)
					{
						// The parent's error text is shown with OK and No buttons; choosing No
						// returns 2 and skips the rest of the copy.
						callaza_l_iOdpoved = this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");
					}
					if (callaza_l_iOdpoved == 1)
					{
						this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value  = callaza_l_Row[2].ToString();				// NZ
						this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value = callaza_l_Row[3].ToString();				// KP
						// The result and error text of this call are not checked.
						this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_NastavItemValue("CALLAZA_EOSOD", callaza_l_Row["Col8"].ToString(), false, out callaza_i_sErrMsg);	// OsOD
						// Recomputed after CALLAZA_EOSOD is set, since it depends on the value
						// just written.
						this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_DobaOdpisovania(false);
						// Marks the parent as changed after its items are written.
						this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_ModeUpdate();
					}
				}
				// The form closes whether or not a row was selected or copied.
				this.CALLAZA_p_SboForm.Close();
			}
			else if (this.CALLAZA_p_ParentFormFDVDM != null)
			{
				callaza_l_alRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, "CALLAZA_MMOS");
				if (callaza_l_alRows.Count > 0)
				{
					DataRow callaza_l_Row = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixRecord(this.CALLAZA_p_SboForm, "CALLAZA_MMOS", (int)callaza_l_alRows[0]).Rows[0];
					// CALLAZA_FDVDM and CALLAZA_FVINVZ receive only columns 2 and 3, with no
					// validation step and no question to the user.
					this.CALLAZA_p_ParentFormFDVDM.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value = callaza_l_Row[2].ToString();					// NZ
					this.CALLAZA_p_ParentFormFDVDM.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value = callaza_l_Row[3].ToString();					// KP
					this.CALLAZA_p_ParentFormFDVDM.CALLAZA_m_ModeUpdate();
				}
				this.CALLAZA_p_SboForm.Close();
			}
			else if (this.CALLAZA_p_ParentFormFVINVZ != null)
			{
				callaza_l_alRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, "CALLAZA_MMOS");
				if (callaza_l_alRows.Count > 0)
				{
					DataRow callaza_l_Row = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixRecord(this.CALLAZA_p_SboForm, "CALLAZA_MMOS", (int)callaza_l_alRows[0]).Rows[0];
					this.CALLAZA_p_ParentFormFVINVZ.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value  = callaza_l_Row[2].ToString();					// NZ
					this.CALLAZA_p_ParentFormFVINVZ.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value = callaza_l_Row[3].ToString();					// KP
					this.CALLAZA_p_ParentFormFVINVZ.CALLAZA_m_ModeUpdate();
				}
				this.CALLAZA_p_SboForm.Close();
			}
		}
	}
}
