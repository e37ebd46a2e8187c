/*
 * A form that collects report filters and passes them to CALLAZA_TlacEvidenciaKM for printing. The
 * constructor loads two SQL selects. CALLAZA_m_FormLoadEvent then fills default dates and sets up
 * the cost-center and project pickers and the branch combo. Combo events store the CALLAZA_CVM and
 * CALLAZA_CORD choices in fields, and pressing item "5" reads those fields together with the edit
 * values. Choose-from-list events write the picked codes back into their edit fields.
 */
using System;
using System.Data;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbouiCOM;
using CALLAZA.MAJETOK;
using CALLAZA.Base.AddOn;

namespace CALLAZA.MAJETOK
{
	public class CALLAZA_FDVKM : CALLAZA_Form
	{
		/// <summary>
		/// Backing field for CALLAZA_p_AddOn, set once in the constructor; CALLAZA_p_Bussiness is
		/// reached through it.
		/// </summary>
		private CALLAZA.MAJETOK.CALLAZA_AddOn callaza_i_clsAddOn;
		private string callaza_i_sErrMsg = string.Empty;
		/// <summary>
		/// Both date fields are filled only when printing runs, from the converted edit values.
		/// </summary>
		private string callaza_i_sDatumOd = "";
		private string callaza_i_sDatumDo = "";
		/// <summary>
		/// Stays empty until the user changes CALLAZA_CVM, and is then passed unchanged to the
		/// print call.
		/// </summary>
		private string callaza_i_sTypM = "";
		/// <summary>
		/// Used as "1" whenever CALLAZA_CORD is never changed.
		/// </summary>
		private string callaza_i_sOrder = "1";
		/// <summary>
		/// Empty until CALLAZA_BKST is pressed.
		/// </summary>
		private string callaza_i_sItemKST = string.Empty;
		private string callaza_i_sSelectNastaveniaAddOnu = "";
		private string callaza_i_sSelectZoznamPobociek = "";

		public CALLAZA_FDVKM(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			// Select 1 supplies the default dates at form load; select 2 fills the branch combo.
			callaza_i_sSelectNastaveniaAddOnu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
			callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
		}

		public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return callaza_i_clsAddOn; }
		}

		public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}

		public enum CALLAZA_e_KratkodobyMajetok
		{
			CALLAZA_e_Zaloha,
			CALLAZA_e_Nedokoncena_vyroba,
			CALLAZA_e_Polotovary,
			CALLAZA_e_Vyrobky,
			CALLAZA_e_Tovar
		}

		public CALLAZA_e_KratkodobyMajetok CALLAZA_p_KratkodobyMajetok { get; set; }

		public string CALLAZA_p_ItemKST
		{
			get { return callaza_i_sItemKST; }
		}

		// utility methods
		private void CALLAZA_m_LoadForm()
		{
			CALLAZA_DataSupply callaza_l_suppDSdtKST = null;

			try
			{
				callaza_l_suppDSdtKST = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);
				// Only the first row is read; with no rows both date fields keep their default.
				if (callaza_l_suppDSdtKST.CALLAZA_p_Rows.Count > 0)
				{
					CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted = callaza_l_suppDSdtKST.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumOd"].CALLAZA_p_Value;
					CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted = callaza_l_suppDSdtKST.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumDo"].CALLAZA_p_Value;
				}

				// This text becomes the description of the blank entries added to the combos
				// below.
				callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");


				CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

				// "N" keeps the Active = "Y" picker filter but disables the button. "Y" keeps the
				// filter and leaves the button enabled. Any other value drops the Active filter
				// and disables the button.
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

				// An empty-value entry lets these two combos be left blank.
				CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);
				CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);

				// The condition PrjCode not equal to "" leaves out rows with an empty project
				// code.
				CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode",
				 BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

				// When branches are off, the label and combo are hidden and no branch list is
				// loaded.
				if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
				{
					CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
					CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;
					CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
				}
				else
				{
					CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
					CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
				}

				// "-1" is added and selected in both branches, so the combo always holds a number
				// for int.Parse when printing, even while hidden.
				CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg);
				CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.Select("-1", BoSearchKey.psk_ByValue);


			}
			catch (Exception callaza_p_excError)
			{
				throw callaza_p_excError;
			}
			finally
			{
				// Runs whether loading succeeds or throws, so the data supply is always released.
				if (callaza_l_suppDSdtKST != null)
					callaza_l_suppDSdtKST.Dispose();
			}
		}

		// event handler (ancestor overrides)
		protected override void CALLAZA_m_FormLoadEvent()
		{
			// The form's own items are set up before the base handler runs.
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal,
			out bool BubbleEvent)
		{
			// Only a real value change updates the stored type or sort order.
			if (pVal.ItemChanged)
			{
				switch (pVal.ItemUID)
				{
					case "CALLAZA_CVM":
						callaza_i_sTypM = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CVM").ToString();
						break;
					case "CALLAZA_CORD":
						callaza_i_sOrder = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD").ToString();
						break;
				}
			}

			base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal,
			out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "5":
					// Printing runs before the base handler, in the before-action phase.
					CALLAZA_m_TlacVKM();
					break;
				case "CALLAZA_BKST":
					// Maps the button UID to its edit field, e.g. "CALLAZA_BKST" becomes
					// "CALLAZA_EKST", exposed through CALLAZA_p_ItemKST for the form opened next.
					callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");

					// The new form gets this form as its parent, so it can read CALLAZA_p_ItemKST.
					CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
					break;
			}



			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal,
			out bool BubbleEvent)
		{
			// The list UID is used below as the key for the target edit field.
			IChooseFromListEvent callaza_l_oCFLE = (IChooseFromListEvent)pVal;
			string callaza_l_sCFLUID = callaza_l_oCFLE.ChooseFromListUID;
			SAPbouiCOM.DataTable callaza_l_DT = callaza_l_oCFLE.SelectedObjects;

			try
			{
				switch (callaza_l_sCFLUID)
				{
					#region CALLAZA_EKST
					case "CALLAZA_EKST":
						if (callaza_l_DT != null)
						{
							try
							{
								// Only the first selected row is taken; any error is swallowed and
								// leaves the field as it was.
								CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = callaza_l_DT.GetValue("OcrCode", 0).ToString();
							}
							catch { }
						}

						break;
					#endregion
					#region CALLAZA_EPRJ
					case "CALLAZA_EPRJ":
						if (callaza_l_DT != null)
						{
							try
							{
								CALLAZA_p_Items[callaza_l_sCFLUID].CALLAZA_p_Value = callaza_l_DT.GetValue("PrjCode", 0).ToString();
								// The form moves out of OK mode only when a project was written
								// while in that mode.
								if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
								{
									CALLAZA_m_ModeUpdate();
								}
							}
							catch { }
						}

						break;
						#endregion
				}
			}
			catch { }

			base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		// event handler utility methods
		private void CALLAZA_m_TlacVKM()
		{
			try
			{
				string callaza_l_sErrMsg = "";
				int callaza_l_iBranchTypeValue;

				// The mode update happens before the mandatory check, so it applies even when the
				// check fails.
				CALLAZA_m_ModeUpdate();
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrMsg))
				{
					callaza_i_sDatumOd = CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted;
					callaza_i_sDatumDo = CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted;

					// Yields -1 when no branch was picked or the branch combo is hidden.
					callaza_l_iBranchTypeValue = int.Parse(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);

					CALLAZA.MAJETOK.CALLAZA_TlacEvidenciaKM callaza_l_oTlacKM = new CALLAZA.MAJETOK.CALLAZA_TlacEvidenciaKM(CALLAZA_p_Bussiness);
					// Argument order: date from, date to, cost center, project, CKUM, CKOZ, stored
					// type, stored order, HORD value, branch.
					callaza_l_oTlacKM.CALLAZA_m_TlacEvidenciaKM(callaza_i_sDatumOd, callaza_i_sDatumDo, CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value, CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value, CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_Value, CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_Value, callaza_i_sTypM, callaza_i_sOrder, CALLAZA_p_Items["CALLAZA_HORD"].CALLAZA_p_Value, callaza_l_iBranchTypeValue);
				}
				else
				{
					// Shows the message produced by the mandatory-item test.
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", "");
				}
			}
			catch (Exception callaza_l_Exc)
			{
				throw callaza_l_Exc;
			}
			finally
			{
				// Runs after success, after a failed validation and after an exception alike.
				CALLAZA_m_LoadingEnd();
			}
		}

		private void CALLAZA_m_HandleStredisko(bool Active)
		{
			try
			{
				// The field is enabled in both cases; only the picker condition differs.
				CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
				if (Active)
					CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode",
						BoConditionOperation.co_EQUAL, "Active", "Y");
				else
					CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode",
						BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
			}
			catch (Exception callaza_l_Exc)
			{
				// The new exception keeps only the message, prefixed with the form name and
				// method.
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + callaza_l_Exc.Message);
			}
		}

	}
}
