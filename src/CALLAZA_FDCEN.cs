/*
 * Adds one record to user table CALLAZA_MCEN from an add-mode form opened by CALLAZA_FZCEN. The
 * constructor finds that parent by its runtime type and loads the first SQL select from the form's
 * SQL source file. Pressing "1" in add mode checks mandatory fields, runs that select with the
 * entered ID, and inserts only when the query's first cell is "0". A successful insert stores the
 * new key, refreshes the parent and closes this form; otherwise the problem is shown in a message
 * box.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
	public class CALLAZA_FDCEN : CALLAZA_Form
	{
		#region premenne

			private CALLAZA_AddOn callaza_i_clsAddOn;
			private string callaza_i_sErrMsg = string.Empty;

			/// <summary>
			/// User table that CALLAZA_m_PridajPolozkuCeniny inserts into.
			/// </summary>
			private string callaza_i_sUserTableName = "CALLAZA_MCEN";

			private CALLAZA_FZCEN callaza_i_clsFZCEN;
			/// <summary>
			/// SQL text in which callaza_parameter is replaced by the entered ID; stays empty
			/// unless the parent is CALLAZA_FZCEN.
			/// </summary>
			private string callaza_i_sSelectCeniny = "";

		#endregion

		public CALLAZA_FDCEN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			// CALLAZA_m_SettingFormSelects goes through CALLAZA_p_Bussiness, which reads the
			// add-on field, so that field must be assigned first.
			this.CALLAZA_m_SettingParentForms();
			this.CALLAZA_m_SettingFormSelects();
		}

		#region metody tooly

			private void CALLAZA_m_SettingParentForms()
			{
				if(this.CALLAZA_p_ParentObject != null)
				{
					// Matches on the full type name, so only a CALLAZA_FZCEN parent is kept; any
					// other parent leaves the field null.
					switch(this.CALLAZA_p_ParentObject.GetType().FullName)
						{
						case "CALLAZA.MAJETOK.CALLAZA_FZCEN":
							callaza_i_clsFZCEN = (CALLAZA_FZCEN)this.CALLAZA_p_ParentObject;
							break;
					}
				}
			}

			private void CALLAZA_m_SettingFormSelects()
			{
				if(this.CALLAZA_p_ParentObject != null)
				{
					switch(this.CALLAZA_p_ParentObject.GetType().FullName)
					{
						case "CALLAZA.MAJETOK.CALLAZA_FZCEN":
							// Index 1 selects which query is read from the form's SQL source file.
							callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
							break;
					}
				}
			}

		#endregion

		#region vlastnosti

			public CALLAZA_AddOn CALLAZA_p_AddOn
			{
				get
				{
					return callaza_i_clsAddOn;
				}
			}

			public CALLAZA_Bussiness CALLAZA_p_Bussiness
			{
				get
				{
					return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
				}
			}

			public CALLAZA_FZCEN CALLAZA_p_ParentFormFZCEN
			{
				get
				{
					return callaza_i_clsFZCEN;
				}
			}
		#endregion

		#region Metody formulara
			protected override void CALLAZA_m_FormLoadEvent()
			{
				this.CALLAZA_m_LoadForm();
				base.CALLAZA_m_FormLoadEvent();
			}
			/// <summary>
			/// Flags the item that just passed validation as changed, then lets the base handler
			/// run.
			/// </summary>
			protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
				base.CALLAZA_m_VALIDATE_BeforeActionFALSE (ref pVal, out BubbleEvent);
			}
			/// <summary>
			/// Runs before the add action on button "1" goes ahead, and only in add mode does this
			/// code write the record; the base handler runs afterwards in every case.
			/// </summary>
			protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				switch(pVal.ItemUID)
				{
					case "1":
						if(pVal.FormMode == (Int32)BoFormMode.fm_ADD_MODE)
						{
							this.CALLAZA_m_PridajPolozkuCeniny();
						}
						break;
					default:
						break;
				}
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
			private void CALLAZA_m_LoadForm()
			{
				try
				{
					this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false,false);

					// The form opens in add mode, the only mode in which button "1" inserts.
					this.CALLAZA_m_ModeAdd();
				}
				catch(Exception eError)
				{
					throw eError;
				}
			}
			private void CALLAZA_m_PridajPolozkuCeniny()
			{
				string callaza_sErrMsgList = "";
				CALLAZA_DataSupply callaza_clsDataSupply = null;
				try
				{
					// Missing mandatory fields are collected in callaza_sErrMsgList and shown
					// together; no query runs then.
					if(this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_sErrMsgList) == true)
					{
						string callaza_sCenyID = this.CALLAZA_p_Items["CALLAZA_EKCEN"].CALLAZA_p_Value;
						// An empty ID ends the method with no message and no insert.
						if(callaza_sCenyID != "")
						{
							// Single quotes in the ID are doubled before it replaces
							// callaza_parameter; for example A'B becomes A''B.
							string callaza_SQLQuery = callaza_i_sSelectCeniny.Replace("callaza_parameter", callaza_sCenyID.Replace("'", "''"));
							callaza_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_SQLQuery);
							// Inserts only when the first column of the first result row is "0";
							// any other value shows the localized message with %par1% replaced by
							// the ID.
							if(callaza_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
							{
								string callaza_sValueCeny = "";
								// Writes the changed items into the user table and hands the new
								// key back through callaza_sValueCeny.
								CALLAZA_RecordResult callaza_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, ref callaza_sValueCeny, this.CALLAZA_p_ItemsChanged, null);
								if(!callaza_RecordResult.CALLAZA_p_IsError)
								{
									// The new key goes into the primary key item before the parent
									// refreshes and this form closes.
									this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_sValueCeny;
									this.CALLAZA_p_ParentFormFZCEN.CALLAZA_m_Refresh();
									this.CALLAZA_p_SboForm.Close();
								}
								else
								{
									this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
								}
							}
							else
							{
								callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PridajPolozkuCeniny_01");
								callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_sCenyID);
								this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
							}
						}
					}
					else
					{
						this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sErrMsgList, 1, "", "", "");
					}
				}
				catch(Exception eError)
				{
					throw eError;
				}
				finally
				{
					// The data supply exists only once the query has run, and it is disposed
					// whether the method returns normally or throws.
					if(callaza_clsDataSupply != null)
					{
						callaza_clsDataSupply.Dispose();
					}
				}
			}
		#endregion
	}
}
