/*
 * Handles a form that adds or edits one row of the user table "CALLAZA_MUM". When a CALLAZA_FZUMG
 * form opened it, loading reads that parent's CALLAZA_p_Aktualizuj flag. If set, the form loads
 * the row with the parent's ID and goes to update mode; otherwise it goes to add mode. Pressing
 * "1" inserts or updates the row, refreshes the parent's grid and closes the form. The field
 * CALLAZA_EKST holds semicolon-joined values, which CALLAZA_m_HandleStrediska splits into the
 * numbered fields CALLAZA_EKST1, CALLAZA_EKST2 and so on.
 */
using System;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base;
using System.Collections.Generic;
using System.Drawing;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
	public class CALLAZA_FDUM : CALLAZA_Form
	{
		private string callaza_i_sUserTableName;
		/// <summary>
		/// Error text shared by the CALLAZA_m_AlphaNum check and the duplicate-code message.
		/// </summary>
		private string callaza_i_sErrMsg;
		private string callaza_i_sItemKST;
		/// <summary>
		/// Key of the row to load, copied from the parent when the row is loaded.
		/// </summary>
		private string callaza_i_sIDUmiestnenia;
		/// <summary>
		/// Both selects are SQL templates read from XML entries 1 and 2; the text
		/// "callaza_parameter" is replaced with a value before each run.
		/// </summary>
		private string callaza_i_sSelectKontrolaKodu;
		private string callaza_i_sSelectUmiestnenieMajetku;
		private CALLAZA_AddOn callaza_i_clsAddOn;
		/// <summary>
		/// Null unless the parent is a CALLAZA_FZUMG; then loading sets no form mode, and a save
		/// refreshes no grid.
		/// </summary>
		private CALLAZA_FZUMG callaza_i_clsFZUMG;

		public CALLAZA_FDUM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_sUserTableName = "CALLAZA_MUM";
			callaza_i_sErrMsg = string.Empty;
			callaza_i_sItemKST = string.Empty;
			callaza_i_sIDUmiestnenia = string.Empty;
			callaza_i_sSelectKontrolaKodu = "";
			callaza_i_sSelectUmiestnenieMajetku = "";
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			// Must come after the add-on field is set, because CALLAZA_p_Bussiness reads through
			// that field when the selects are loaded.
			CALLAZA_m_SettingParentForms();
			CALLAZA_m_SettingFormSelects();
		}
		
		private void CALLAZA_m_SettingParentForms()
		{
			// Compares the exact full type name, so a subclass of CALLAZA_FZUMG would not match.
			if (CALLAZA_p_ParentObject != null && CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZUMG")
			{
				callaza_i_clsFZUMG = (CALLAZA_FZUMG) CALLAZA_p_ParentObject;
			}
		}
		private void CALLAZA_m_SettingFormSelects()
		{
			callaza_i_sSelectKontrolaKodu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
			callaza_i_sSelectUmiestnenieMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
		}

		public CALLAZA_AddOn CALLAZA_p_AddOn {
			get { return callaza_i_clsAddOn; }
		}
		public CALLAZA_Bussiness CALLAZA_p_Bussiness {
			get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}
		public string CALLAZA_p_ItemKST {
			get { return callaza_i_sItemKST; }
		}

		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}
		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// Any validated item is marked as changed, which keeps it in the changed-items set
			// used when saving.
			CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
			// The combined text is split only when validation succeeded and the value really
			// changed.
			if (pVal.ItemUID == "CALLAZA_EKST"  &&  pVal.ActionSuccess  &&  pVal.ItemChanged)
			{
				CALLAZA_m_HandleStrediska(true);
			}
			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "1":
					// Add mode inserts and update mode updates; in any other mode "1" does nothing
					// here before the base handler runs.
					if (pVal.FormMode == (int) BoFormMode.fm_ADD_MODE)
					{
						CALLAZA_m_InsertUmiestnenieMajetku();
					}
					else if (pVal.FormMode == (int) BoFormMode.fm_UPDATE_MODE)
					{
						CALLAZA_m_AktualizujUmiestnenieMajetku();
					}
					break;
				case "CALLAZA_BKST":
					// This maps the button's UID to the edit field it fills, for example
					// "CALLAZA_BKST" to "CALLAZA_EKST". The chooser form reads it through
					// CALLAZA_p_ItemKST.
					callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
					CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
					break;
				default:
					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}
		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			IChooseFromListEvent clsCFLEvent = (IChooseFromListEvent) pVal;
			string sCFL_ID = clsCFLEvent.ChooseFromListUID;
			SAPbouiCOM.DataTable clsSelectedObjects = clsCFLEvent.SelectedObjects;

            try
            {
                // The list ID is compared with the field's UID, and only column "OcrCode" of the
                // first selected row is used.
                if (sCFL_ID == "CALLAZA_EKST"  && (clsSelectedObjects != null))
                {
                    try {
                        CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = clsSelectedObjects.GetValue("OcrCode", 0).ToString();
                        CALLAZA_m_HandleStrediska(true);
                        // Moving from OK mode to update mode lets the changed value be saved with
                        // "1".
                        if (pVal.FormMode == (int) BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeUpdate();
                        }
                    } catch {}
                }
            }
            catch
            {
            }
			base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
			// Runs only when the add-on flag is set and the item is the code field.
			// CALLAZA_m_AlphaNum returns a normalized value, which replaces the field's text when
			// the two differ.
			if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK  &&  pVal.ItemUID == "CALLAZA_EKUM")
			{
				string sValue = "";
				if (CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value, out sValue, out callaza_i_sErrMsg))
				{
					if (CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value != sValue)
					{
						CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value = sValue;
					}
				}
				else
				{
					// Clearing BubbleEvent also skips the base handler below, so validation stops
					// on a failed value.
					BubbleEvent = false;
					CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value = "";
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
				}
			}
			if (BubbleEvent)
			{
				base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
		}

		private void CALLAZA_m_LoadForm()
		{
			try
			{
				CALLAZA_p_Items.Item("CALLAZA_BKST").CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

				// With "N" and "Y" the list is filtered to Active = "Y"; with "N" the button is
				// also disabled. Any other value uses the OcrCode filter and disables the button.
				switch (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
				{
					case "N":
						CALLAZA_m_HandleStredisko(true);
						CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
						break;
					case "Y":
						CALLAZA_m_HandleStredisko(true);
						break;
					default:
						CALLAZA_m_HandleStredisko(false);
						CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
						break;
				}
				// The parent's flag is reset after every load, so the next form opened from it
				// starts in add mode unless the parent sets the flag again.
				if (callaza_i_clsFZUMG != null)
				{
					if (callaza_i_clsFZUMG.CALLAZA_p_Aktualizuj)
					{
						if (CALLAZA_m_LoadUmiestnenie())
						{
							CALLAZA_m_ModeUpdate();
							CALLAZA_m_SwitchItemEnable("CALLAZA_EKUM", false);
						}
						else
						{
							// A failed load has already shown its error, so the form is closed
							// instead of showing an empty record.
							CALLAZA_p_SboForm.Close();
						}
					}
					else
					{
						CALLAZA_m_ModeAdd();
					}
					callaza_i_clsFZUMG.CALLAZA_p_Aktualizuj = false;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
		private bool CALLAZA_m_LoadUmiestnenie()
		{
			bool bResult = false;
			try
			{
				// The form stays frozen while it is filled; finally unfreezes it even when loading
				// throws.
				CALLAZA_p_SboForm.Freeze(true);

				if (callaza_i_clsFZUMG != null)
				{
					callaza_i_sIDUmiestnenia = callaza_i_clsFZUMG.CALLAZA_p_IDUmiestnenia;
				}
				
				// Single quotes are doubled before substitution, so a'b becomes a''b, and a null
				// ID becomes an empty string.
				CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectUmiestnenieMajetku.Replace("callaza_parameter", (callaza_i_sIDUmiestnenia ?? "").Replace("'", "''")));
				bResult = true;
			}
			catch (Exception ex)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_LoadUmiestnenie: " + ex.Message);
			}
			finally
			{
				CALLAZA_p_SboForm.Freeze(false);
			}
			return bResult;
		}
		private void CALLAZA_m_InsertUmiestnenieMajetku()
		{
			string sErrMsg = "";
			CALLAZA_DataSupply clsKontroly = null;

			try
			{
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
				{
					string sKod = CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value;

					if (sKod != null)
					{
						// The code is quoted the same way as the ID in CALLAZA_m_LoadUmiestnenie.
						string	sSelect = callaza_i_sSelectKontrolaKodu.Replace("callaza_parameter", sKod.Replace("'", "''"));

						clsKontroly = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
						// Inserting goes ahead only if the first cell of query 1 is "0". Any other
						// value shows the language message with %par1% replaced by the code.
						if (clsKontroly.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
						{
							string sPrimaryValue = "";
							// The new key comes back through sPrimaryValue and is written to the
							// primary key item before the grid refresh and close.
							CALLAZA_RecordResult clsResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, out sPrimaryValue, CALLAZA_p_ItemsChanged, null);
							if (!clsResult.CALLAZA_p_IsError)
							{
								CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sPrimaryValue;
								if (callaza_i_clsFZUMG != null)
								{
									callaza_i_clsFZUMG.CALLAZA_m_NaplnGrid(false);
								}
								CALLAZA_p_SboForm.Close();
							}
							else
							{
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription);
							}
						}
						else
						{
							callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_InsertUmiestnenieMajetku_01");
							callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKod);
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
						}
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg);
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				// The check data is disposed only if it was fetched.
				clsKontroly?.Dispose();
			}
		}
		private void CALLAZA_m_AktualizujUmiestnenieMajetku()
		{
			string sErrMsg = "";

			try
			{
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
				{
					// Unlike insert, there is no code check here; in update mode the code field is
					// disabled at load.
					if (CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value != null)
					{
						CALLAZA_RecordResult clsResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
						if (!clsResult.CALLAZA_p_IsError)
						{
							if (callaza_i_clsFZUMG != null)
							{
								callaza_i_clsFZUMG.CALLAZA_m_NaplnGrid(false);
							}
							CALLAZA_p_SboForm.Close();
						}
						else
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription);
						}
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg);
				}
			}
        	catch (System.Exception)
			{
				throw;
			}
		}
		private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
		{
			try
			{
				// The field is enabled in both cases; the list differs only in its filter
				// condition.
				CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
				if (callaza_a_bActive)
				{
					CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
				}
				else
				{
					CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
				}
			}
			catch (Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
			}
		}
		/// <summary>
		/// With true, the combined text is split; with false, the numbered fields are joined.
		/// Splitting "A;B" over three fields gives "A", "B" and "". Joining "A", "" and "C" gives
		/// "A;;C". Trailing empty fields are lost by TrimEnd, so "A", "" and "" become "A".
		/// </summary>
		public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
		{
			try
			{
				string sValue = "";
				sbyte i = 1;

				if (callaza_a_sRozdelenie)
				{
					sValue = CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value;
					i = 1;
					// Stops at the first missing numbered item. Once the text runs out, each later
					// field gets an empty string.
					while (CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + i.ToString()))
					{
						int iIndex = sValue.IndexOf(";");
						iIndex = (iIndex < 0) ? sValue.Length : iIndex;
						CALLAZA_p_Items.Item("CALLAZA_EKST" + i.ToString()).CALLAZA_p_Value = sValue.Substring(0, iIndex);
						sValue = sValue.Remove(0, iIndex);
						// The separator is removed only when text remains, since the last part has
						// no ";" after it.
						if (sValue != "")
						{
							sValue = sValue.Remove(0, 1);
						}
						i = (sbyte) (i + 1);
					}
				}
				else
				{
					i = 1;
					while (CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + i.ToString()))
					{
						sValue = sValue + CALLAZA_p_Items.Item("CALLAZA_EKST" + i.ToString()).CALLAZA_p_Value + ";";
						i = (sbyte) (i + 1);
					}
					CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = sValue.TrimEnd(';');						
				}

			}
			catch (Exception ex)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + ex.Message);
			}
		}
	}
}
