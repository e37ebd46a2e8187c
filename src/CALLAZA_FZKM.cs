/*
 * Builds a lookup form that lists asset cards in a grid and hands one row back to the form that
 * opened it. The constructor identifies the parent by its runtime type name, picks one of two SQL
 * statements from the form's XML source, patches a placeholder in it with the parent's flag, and
 * loads the column-caption table. The load event fills the grid only if those captions were found.
 * The double-click path and the button path both end in CALLAZA_m_HandleButton1, which writes the
 * row's Col2 and Col3 values into the parent's marked target field, or clears both target fields,
 * and then closes this form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Lookup window listing asset cards; the chosen row's EM and IC values are written back to
	/// whichever parent form opened it, either CALLAZA_FVTE or CALLAZA_FVTZKM.
	/// </summary>
	public class CALLAZA_FZKM : CALLAZA.Base.Form.CALLAZA_Form
	{
		private CALLAZA_AddOn	callaza_i_clsAddOn;

		/// <summary>
		/// Assigned in CALLAZA_m_NaplnGrid, so it is null until the grid has been filled once; the
		/// button handler reads its selection.
		/// </summary>
		private Grid		callaza_i_sboGridZKM;

		/// <summary>
		/// Caption rows loaded by CALLAZA_m_SettingFormParams; CALLAZA_m_LoadForm filters them by
		/// item and column to title the grid columns.
		/// </summary>
		private System.Data.DataTable	callaza_i_dtPopisy;

		/// <summary>
		/// At most one of this field and the next is set, chosen by the parent's type in the
		/// constructor; with any other parent both stay null.
		/// </summary>
		private CALLAZA_FVTE	callaza_i_clsFVTE;

		private CALLAZA_FVTZKM	callaza_i_clsFVTZKM;

		private string		callaza_i_sErrMsg   = String.Empty;

		/// <summary>
		/// Last picked Col2 and Col3 values, filled only when a real row index reaches
		/// CALLAZA_m_HandleButton1.
		/// </summary>
		private string		callaza_i_sEM       = String.Empty;
		private string		callaza_i_sIC       = String.Empty;

		/// <summary>
		/// Starts true and is set true again at the start of CALLAZA_m_SettingFormParams; only an
		/// empty caption result clears it.
		/// </summary>
		private bool		callaza_i_bSettingFormParams = true;
		/// <summary>
		/// Parent flag value, substituted into the list query and also shown in the CALLAZA_CPEM
		/// item on load.
		/// </summary>
		private string callaza_i_sPEM = "";

		/// <summary>
		/// List query run into the "ZKM" table; with an unrecognised parent it stays statement 1
		/// with its placeholder untouched.
		/// </summary>
		private string		callaza_i_sSelectZoznamKariet		= "";
		private string		callaza_i_sSelectPopisy				= "";

		/////////////////////////////////////////////////////////////////////////
		// CONSTRUCTOR1

		public CALLAZA_FZKM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : 
			base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
	
			////////////////////////////////////////////////////////////////////

			if (this.CALLAZA_p_ParentObject != null)
			{
				// Matching is on the full type name string, so a parent of any other type,
				// including a subclass, is not recognised.
				switch (this.CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FVTE":
						callaza_i_clsFVTE = (CALLAZA_FVTE)this.CALLAZA_p_ParentObject; break;

					case "CALLAZA.MAJETOK.CALLAZA_FVTZKM":
						callaza_i_clsFVTZKM = (CALLAZA_FVTZKM)this.CALLAZA_p_ParentObject; break;
				}
			}

			////////////////////////////////////////////////////////////////////

			callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
			
			// CALLAZA_FVTZKM is checked first: flag "K" switches to statement 3 with no
			// substitution, and any other flag is substituted into statement 1.
			if (callaza_i_clsFVTZKM != null)
			{
				callaza_i_sPEM = callaza_i_clsFVTZKM.CALLAZA_p_Majetok_Flag;
				if (callaza_i_sPEM == "K")
				{
					callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
				}
				else
				{
					// The flag value is spliced into the SQL text as is; whatever
					// CALLAZA_p_Majetok_Flag holds ends up in the query.
					callaza_i_sSelectZoznamKariet = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sPEM);
				}
			}
			else if (callaza_i_clsFVTE != null)
			{
				callaza_i_sPEM = callaza_i_clsFVTE.CALLAZA_p_PEM;
				callaza_i_sSelectZoznamKariet = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sPEM);
			}
			////////////////////////////////////////////////////////////////////

			callaza_i_sSelectPopisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 14);
			// Statement 14 of the shared CALLAZA_CLSQL source is narrowed by the current message
			// language and this form's name, so only this form's captions come back.
			callaza_i_sSelectPopisy = callaza_i_sSelectPopisy.Replace("callaza_parameter1", CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);
			callaza_i_sSelectPopisy = callaza_i_sSelectPopisy.Replace("callaza_parameter2", this.CALLAZA_p_FormName);
		
			// Runs last because it executes callaza_i_sSelectPopisy, which is only complete after
			// the two replacements above.
			CALLAZA_m_SettingFormParams();
		}

		private void CALLAZA_m_SettingFormParams()
		{
			try
			{
				callaza_i_bSettingFormParams = true;
				// The table is filled through the ref argument; the row count below is read from
				// it straight after.
				CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectPopisy, ref callaza_i_dtPopisy, false, CALLAZA_p_Bussiness.CALLAZA_p_GetDataTableAsXML);
				// With no caption rows the flag is cleared, which makes CALLAZA_m_LoadForm skip
				// filling the grid entirely; the form then opens empty after the message.
				if (callaza_i_dtPopisy.Rows.Count == 0)
				{
					callaza_i_bSettingFormParams = false;
					callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_SettingFormParams_01");
					this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_FormName), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
				}
			}
			catch (Exception callaza_l_Error)
			{
				// The message is prefixed with the form and method name; the original exception is
				// not attached as the inner exception.
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SettingFormParams :: " + callaza_l_Error.Message);
			}
		}


		/////////////////////////////////////////////////////////////////////////
		// PROPERTIES

		public CALLAZA_AddOn CALLAZA_p_AddOn
			{get{ return callaza_i_clsAddOn; }}

		/// <summary>
		/// Resolved through the add-on on every access rather than stored.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
			{get{ return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }}


		/////////////////////////////////////////////////////////////////////////
		// EVENTS HANDLING METHODS

		protected override void CALLAZA_m_FormLoadEvent()
		{
			// The grid is filled before the base load logic runs.
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{

				case "CALLAZA_GZKM":
					// Needs one of the two parents, and only non-negative rows are passed on, so a
					// negative row reported by the event is ignored here.
					if ((this.callaza_i_clsFVTE != null || this.callaza_i_clsFVTZKM != null) && pVal.Row >= 0)
					{
						CALLAZA_m_HandleButton1(pVal.Row);
					}
					break;
			}
			base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				//// HANDLE BUTTON1 ////

				case "CALLAZA_B1":

					// A row goes to the handler only in OK mode with a grid selection; otherwise
					// -1 is passed, which clears the parent's fields and still closes this form.
					if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE && callaza_i_sboGridZKM.Rows.SelectedRows.Count > 0)	
					{
						// Takes the first selected row in row order.
						int callaza_l_iRow = callaza_i_sboGridZKM.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
						CALLAZA_m_HandleButton1(callaza_l_iRow);
					}
					else
					{
						CALLAZA_m_HandleButton1(-1); 
					}

					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_Close_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
		{
			// The "ZKM" data table is cleared on close; CALLAZA_m_NaplnGrid adds a table under
			// that same name each time it runs.
			this.CALLAZA_p_SboForm.DataSources.DataTables.Item("ZKM").Clear();

			base.CALLAZA_m_Close_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
		}

		/////////////////////////////////////////////////////////////////////////
		// METHODS

		private void CALLAZA_m_LoadForm()
		{
			try
			{
				if (this.callaza_i_bSettingFormParams)
				{
					this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

					// Displays the parent flag that was substituted into the list query.
					this.CALLAZA_p_Items["CALLAZA_CPEM"].CALLAZA_p_Value = this.callaza_i_sPEM;

					this.CALLAZA_m_NaplnGrid();

					// Col4 absorbs the width of the hidden Col2, so the visible total stays the
					// same; for example, Col2 at 40 and Col4 at 100 make Col4 140.
					callaza_i_sboGridZKM.Columns.Item("Col4").Width	= (callaza_i_sboGridZKM.Columns.Item("Col2").Width + callaza_i_sboGridZKM.Columns.Item("Col4").Width);
					callaza_i_sboGridZKM.Columns.Item("Col2").Visible = false;// EM

					// Each Select must return at least one row; if a caption row is missing,
					// indexing [0] throws, and the catch below passes that exception on.
					callaza_i_sboGridZKM.Columns.Item("Col3").TitleObject.Caption		= callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col3'")[0]["U_CALLAZA_OBS"].ToString();// IC
					callaza_i_sboGridZKM.Columns.Item("Col4").TitleObject.Caption		= callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col4'")[0]["U_CALLAZA_OBS"].ToString();// Skrátený NZ
					callaza_i_sboGridZKM.Columns.Item("Col5").TitleObject.Caption		= callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col5'")[0]["U_CALLAZA_OBS"].ToString();// Miesto použitia
					callaza_i_sboGridZKM.Columns.Item("Col6").TitleObject.Caption		= callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col6'")[0]["U_CALLAZA_OBS"].ToString();//OsBU
				}

			}
			catch (Exception callaza_l_oError)
			{
				throw callaza_l_oError;
			}
		}

		public void CALLAZA_m_NaplnGrid()
		{
			try
			{
				// The grid object is taken from the form item here, which is the only place
				// callaza_i_sboGridZKM is assigned.
				SAPbouiCOM.Item callaza_l_sboItemGrid = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_GZKM");
				callaza_i_sboGridZKM   = ((SAPbouiCOM.Grid)(callaza_l_sboItemGrid.Specific));
				// Adds a form data table named "ZKM", runs the list query into it and binds the
				// grid to it; the close handler clears this same table.
				this.CALLAZA_p_SboForm.DataSources.DataTables.Add("ZKM");
				this.CALLAZA_p_SboForm.DataSources.DataTables.Item("ZKM").ExecuteQuery(callaza_i_sSelectZoznamKariet);
				this.callaza_i_sboGridZKM.DataTable =  this.CALLAZA_p_SboForm.DataSources.DataTables.Item("ZKM");

				// Every column is made non-editable, so the grid only serves for picking.
				for (int callaza_l_i = 0; callaza_l_i < callaza_i_sboGridZKM.Columns.Count; callaza_l_i++)
				{
					callaza_i_sboGridZKM.Columns.Item(callaza_l_i).Editable = false;
				}
			}
			catch (Exception callaza_l_Error)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NaplnGrid :: " + callaza_l_Error.Message);
			}
		}
		
		private void CALLAZA_m_HandleButton1(int callaza_a_iRow)
		{
			try
			{
				// CALLAZA_FVTE is checked before CALLAZA_FVTZKM; the constructor sets at most one
				// of them.
				if (callaza_i_clsFVTE != null)
				{
					// The check is on the row argument, so a row index of -1 clears the parent's
					// fields.
					if (callaza_a_iRow >= 0)
					{
						//EM
						callaza_i_sEM = callaza_i_sboGridZKM.DataTable.GetValue("Col2", callaza_a_iRow).ToString(); 						
						//IC
						callaza_i_sIC = callaza_i_sboGridZKM.DataTable.GetValue("Col3", callaza_a_iRow).ToString();

						// The ICOD flag wins over ICDO; if neither flag is set, the row is read
						// but nothing is written back.
						if (callaza_i_clsFVTE.CALLAZA_p_PressedICOD)
						{
							callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EICOD"].CALLAZA_p_Value = callaza_i_sIC;
							callaza_i_clsFVTE.CALLAZA_p_EMOD = callaza_i_sEM;
						}
						else if (callaza_i_clsFVTE.CALLAZA_p_PressedICDO)
						{
							callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EICDO"].CALLAZA_p_Value = callaza_i_sIC;
							callaza_i_clsFVTE.CALLAZA_p_EMDO = callaza_i_sEM;
						}
					}
					else
					{
						// A row of -1 empties both the IC items and both EM properties of the
						// parent.
						callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EICOD"].CALLAZA_p_Value = "";
						callaza_i_clsFVTE.CALLAZA_p_EMOD = "";
						callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EICDO"].CALLAZA_p_Value = "";
						callaza_i_clsFVTE.CALLAZA_p_EMDO = "";
					}
				}
				else if (this.callaza_i_clsFVTZKM != null)
				{
					if (callaza_a_iRow >= 0)
					{
						//EM
						callaza_i_sEM = callaza_i_sboGridZKM.DataTable.GetValue("Col2", callaza_a_iRow).ToString(); 						
						//IC
						callaza_i_sIC = callaza_i_sboGridZKM.DataTable.GetValue("Col3", callaza_a_iRow).ToString();

						if (callaza_i_clsFVTZKM.CALLAZA_p_PressedICOD)
						{
							callaza_i_clsFVTZKM.CALLAZA_p_Items["CALLAZA_EICOD"].CALLAZA_p_Value = callaza_i_sIC;
							callaza_i_clsFVTZKM.CALLAZA_p_EMOD = callaza_i_sEM;
						}
						else if (callaza_i_clsFVTZKM.CALLAZA_p_PressedICDO)
						{
							callaza_i_clsFVTZKM.CALLAZA_p_Items["CALLAZA_EICDO"].CALLAZA_p_Value = callaza_i_sIC;
							callaza_i_clsFVTZKM.CALLAZA_p_EMDO = callaza_i_sEM;
						}
					}
					else
					{
						callaza_i_clsFVTZKM.CALLAZA_p_Items["CALLAZA_EICOD"].CALLAZA_p_Value = "";
						callaza_i_clsFVTZKM.CALLAZA_p_EMOD = "";
						callaza_i_clsFVTZKM.CALLAZA_p_Items["CALLAZA_EICDO"].CALLAZA_p_Value = "";
						callaza_i_clsFVTZKM.CALLAZA_p_EMDO = "";
					}
				}
				// Reached on every path that does not throw, including when no parent is set, so
				// the form always closes after a pick or a clear.
				this.CALLAZA_p_SboForm.Close();
			}
			catch (Exception callaza_l_Error)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleButton1 :: " + callaza_l_Error.Message);
			}
		}
	}
}
