/*
 * Drives a SAP Business One form that lists records in matrix CALLAZA_MKM, lets the user mark rows
 * in Col1, and recalculates the marked ones on a background thread. The list query is read from
 * the form's SQL source and filtered by the kind "D" or "P", which the CALLAZA_ODM and CALLAZA_OPM
 * buttons choose. Loading colours the marker columns Col5, Col6 and Col11, and a row can be marked
 * only when CALLAZA_m_OverenieProblemu accepts it. Recalculation copies the matrix into
 * callaza_i_dtMatrix. A thread then runs one stored procedure per marked row, each in its own
 * transaction, writes the outcomes to Col14 and can save a tab-separated report. The thread and
 * the close handler share the callaza_i_bThreadPrepocet flag, so closing the form can stop the
 * work.
 */
using System;
using System.Drawing;
using System.Data;
using System.Collections;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;


namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_FVSKPDO20 : Base.Form.CALLAZA_Form
	{
		public CALLAZA_FVSKPDO20(MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
			: base (callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			this.callaza_i_sErrMsg = string.Empty;
			// Kind "D" is used until CALLAZA_OPM switches it to "P". The kind is substituted into
			// the list query and decides which detail form a link opens.
			this.callaza_i_sDruhMajetku = "D";
			// Header-click toggle state for Col1. "x" means the next header click clears all
			// marks, and "" means it marks every eligible row. Loading the list and each
			// successful single-row toggle reset it to "".
			this.callaza_i_sZnakStlpecX = "x";
			this.callaza_i_sPrimaryKey = string.Empty;
			this.callaza_i_alColumns = new ArrayList();
			this.callaza_i_sDO1 = string.Empty;
			this.callaza_i_sDO2 = string.Empty;
			this.callaza_i_sUO1 = string.Empty;
			this.callaza_i_sUO2 = string.Empty;
			this.callaza_i_sOO1 = string.Empty;
			this.callaza_i_sSelectZoznamKariet = "";
			// This field must be set before the query is read on the next line, because
			// CALLAZA_p_Bussiness reaches the business object through CALLAZA_p_AddOn, which casts
			// this field.
			this.callaza_i_clsAddOn = callaza_a_clsAddOn;
			// Reads the list query with argument 1 from the form's SQL source file. The query
			// still holds the placeholder callaza_majetok, which is replaced by the kind when the
			// matrix is filled.
			this.callaza_i_sSelectZoznamKariet = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
			// This order fixes the positions in every value list read with
			// CALLAZA_m_GetCellsValues. MatrixNaplnenie, OznacenieKarty and OverenieProblemu read
			// the markers at positions 1 to 3, so adding or reordering columns shifts those
			// indexes.
			this.callaza_i_alColumns.Add("Col1");
			this.callaza_i_alColumns.Add("Col5");
			this.callaza_i_alColumns.Add("Col6");
			this.callaza_i_alColumns.Add("Col11");
			// These texts explain the markers, as the legends in CALLAZA_m_LoadForm pair them: DO1
			// and DO2 for "!" and "!+" in Col5, UO2 and UO1 for "?" and "?+" in Col6, and OO1 for
			// "!" in Col11.
			this.callaza_i_sDO1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_01");
			this.callaza_i_sDO2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_02");
			this.callaza_i_sUO1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_03");
			this.callaza_i_sUO2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_05");
			this.callaza_i_sOO1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_04");
		}

		#region CALLAZA_AddOn

		/// <summary>
		/// Hides the base property so callers get the add-on as MAJETOK.CALLAZA_AddOn. The hard
		/// cast throws InvalidCastException if the form was built with another add-on type.
		/// </summary>
		public new MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get
			{
				return (MAJETOK.CALLAZA_AddOn)callaza_i_clsAddOn;
			}
		}

		#endregion CALLAZA_AddOn

		#region CALLAZA_Bussiness

		/// <summary>
		/// Reaches the business object through the typed add-on and casts it. This gives access to
		/// the module and date checks and the message button captions used across this form.
		/// </summary>
		public new MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				return (MAJETOK.CALLAZA_Bussiness)CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
			}
		}

		#endregion CALLAZA_Bussiness

		#region Handle Events

		#region Load Form

		protected override void CALLAZA_m_FormLoadEvent()
		{
			this.CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		#endregion Load Form

		#region VALIDATE

		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// Every validated item is flagged as changed, whatever its new value, before the base
			// handler runs.
			this.CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		#endregion VALIDATE

		#region ITEM_PRESSED

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// The base handler below runs for every pressed item, including items not matched
			// here.
			switch (pVal.ItemUID) {
				case "CALLAZA_BNK":
					this.CALLAZA_m_MatrixNaplnenie();
					break;

				case "CALLAZA_BIC":
					// An empty CALLAZA_EIC is ignored. Otherwise its text is looked up in Col3 and
					// that row is toggled as if it had been clicked.
					if (this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value != "") {
						this.CALLAZA_m_OznacenieKarty(0, this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value);
					}
					break;

				case "CALLAZA_BP":
					// If the date check fails, its message is shown and the recalculation is not
					// started.
					if (!this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumu(out this.callaza_i_sErrMsg, 1, "20200101")) {
						this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
						break;
					}
					this.CALLAZA_m_PrepocetNaKartach();
					break;

				case "CALLAZA_ODM":
					// Switching the kind only clears the matrix. Rows of the new kind appear after
					// CALLAZA_BNK reloads the list.
					this.callaza_i_sDruhMajetku = "D";
					if (this.callaza_i_clsMatrix != null) {
						this.callaza_i_clsMatrix.CALLAZA_m_Clear();
					}
					break;

				case "CALLAZA_OPM":
					this.callaza_i_sDruhMajetku = "P";
					if (this.callaza_i_clsMatrix != null) {
						this.callaza_i_clsMatrix.CALLAZA_m_Clear();
					}
					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		#endregion ITEM_PRESSED

		#region CLICK

		protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// A click on the Col1 header (row 0) toggles all rows, and a click on a data row
			// toggles that row. Clicks in other columns are left to the base handler.
			if (pVal.ItemUID == "CALLAZA_MKM") {
				if (pVal.ColUID == "Col1" && pVal.Row > 0) {
					this.CALLAZA_m_OznacenieKarty(pVal.Row, "");
				}
				else if (pVal.ColUID == "Col1" && pVal.Row == 0) {
					this.CALLAZA_m_OznacenieVsetkychKariet();
				}
			}
			base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		#endregion CLICK

		#region FORM_CLOSE

		/// <summary>
		/// Guards closing while the recalculation thread may still be running.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
			try {
				// While the thread runs, the user must confirm closing. Answer 1 lets the form
				// close and clears callaza_i_bThreadPrepocet, which the thread's loops check so
				// they stop. Any other answer cancels the close.
				if (this.callaza_i_bThreadPrepocet == true) {
					this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_FORM_CLOSE_BeforeActionTRUE_01");
					this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
					if (this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) != 1) {
						BubbleEvent = false;
					}
					else {
						this.callaza_i_bThreadPrepocet = false;
					}
				}
			}
			catch { }
			// The base close handling runs only when the close was not cancelled, so a refusal
			// leaves BubbleEvent false.
			if (BubbleEvent == true) {
				base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
		}

		#endregion FORM_CLOSE

		#region Matrix Link

		/// <summary>
		/// Opens or reuses the detail form for the record whose Col3 link was pressed and moves
		/// that form to the record.
		/// </summary>
		protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			try {
				if (pVal.Row > 0 && pVal.ColUID == "Col3") {
					switch (this.callaza_i_sDruhMajetku) {
						case "D":
							// A detail form is created or re-created only when both settings
							// checks pass. If they fail but a form object already exists, the
							// record is still looked up in it below.
							if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia("") && this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov()) {
								if (this.callaza_i_clsFDPDM == null) {
									this.callaza_i_clsFDPDM = (MAJETOK.CALLAZA_FDPDM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
								}
								else {
									// Clicking CALLAZA_ENM serves as a probe. If the click throws,
									// the stored form is treated as closed and a new one is
									// created.
									bool isCALLAZA_FDPDMopen = true;
									try {
										this.callaza_i_clsFDPDM.CALLAZA_p_Items.get_Item("CALLAZA_ENM").CALLAZA_m_Click();
									}
									catch {
										isCALLAZA_FDPDMopen = false;
									}
									if (!isCALLAZA_FDPDMopen) {
										this.callaza_i_clsFDPDM = (MAJETOK.CALLAZA_FDPDM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
									}
								}
							}
							// Col2 holds the key that is compared with the detail form's primary
							// key item in each loaded row. If no row matches, the detail form is
							// left unchanged.
							this.callaza_i_sPrimaryKey = this.CALLAZA_p_Matrixes.get_Item(pVal.ItemUID).CALLAZA_m_GetCellValue("Col2", pVal.Row);
							if (this.callaza_i_clsFDPDM != null && this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null) {
								foreach (CALLAZA_Row clsRow in this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows) {
									if (clsRow.CALLAZA_p_Columns[this.callaza_i_clsFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == this.callaza_i_sPrimaryKey ) {
										// The detail form stays frozen while its values are
										// refreshed and dependent parts are recomputed, then it is
										// unfrozen and redrawn. Select is skipped when the form
										// already has focus.
										this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Freeze(true);
										this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(clsRow.CALLAZA_p_Index);
										this.callaza_i_clsFDPDM.CALLAZA_m_PridajKodMenyItems();
										this.callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(false);
										this.callaza_i_clsFDPDM.CALLAZA_m_DobaOdpisovania();
										this.callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
										this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Freeze(false);
										this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Update();
										if (this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Selected) {
											break;
										}
										this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Select();
										break;
									}
								}
							}
							break;
						case "P":
							if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia("") && this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov()) {
								if (this.callaza_i_clsFDPPM == null) {
									this.callaza_i_clsFDPPM = (MAJETOK.CALLAZA_FDPPM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPM", this);
								}
								else {
									bool isCALLAZA_FDPPMopen = true;
									try {
										this.callaza_i_clsFDPPM.CALLAZA_p_Items.get_Item("CALLAZA_ENM").CALLAZA_m_Click();
									}
									catch {
										isCALLAZA_FDPPMopen = false;
									}
									if (!isCALLAZA_FDPPMopen) {
										this.callaza_i_clsFDPPM = (MAJETOK.CALLAZA_FDPPM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPM", this);
									}
								}
							}
							this.callaza_i_sPrimaryKey = this.CALLAZA_p_Matrixes.get_Item(pVal.ItemUID).CALLAZA_m_GetCellValue("Col2", pVal.Row);
							if (this.callaza_i_clsFDPPM != null && this.callaza_i_clsFDPPM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null) {
								foreach (CALLAZA_Row clsRow in this.callaza_i_clsFDPPM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows) {
									if (clsRow.CALLAZA_p_Columns[this.callaza_i_clsFDPPM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == this.callaza_i_sPrimaryKey ) {
										this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Freeze(true);
										this.callaza_i_clsFDPPM.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(clsRow.CALLAZA_p_Index);
										this.callaza_i_clsFDPPM.CALLAZA_m_ResetMatrixes();
										this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Freeze(false);
										this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Update();
										if (this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Selected) {
											break;
										}
										this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Select();
										break;
									}
								}
							}
							break;
					}
				}
			}
			catch (Exception e) {
				// Errors are shown, not rethrown, so the base link handling below still runs.
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
			}
			base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		private void CALLAZA_m_HandleMATRIX_LINK_PRESSED(SAPbouiCOM.ItemEvent pVal)
		{
		}

		#endregion Matrix Link

		#endregion Handle Events

		#region Handle Items as Objects

		private void CALLAZA_m_LoadForm()
		{
			try {
				// The matrix is kept in callaza_i_clsMatrix for the other methods. The Description
				// texts act as legends for the marker symbols.
				this.callaza_i_clsMatrix = this.CALLAZA_p_Matrixes.get_Item("CALLAZA_MKM");
				this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col5").Description = "! - " + this.callaza_i_sDO1 + ", !+ - " + this.callaza_i_sDO2;
				this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col6").Description = "? - " + this.callaza_i_sUO2 + ", ?+ - " + this.callaza_i_sUO1;
				this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col11").Description = "! - " + this.callaza_i_sOO1;
				// Without the PREMAJ module, the kind buttons and CALLAZA_LM are hidden, so the
				// form stays on kind "D".
				if (!this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ")) {
					this.CALLAZA_p_Items.get_Item("CALLAZA_LM").CALLAZA_p_SboItem.Visible = false;
					this.CALLAZA_p_Items.get_Item("CALLAZA_ODM").CALLAZA_p_SboItem.Visible = false;
					this.CALLAZA_p_Items.get_Item("CALLAZA_OPM").CALLAZA_p_SboItem.Visible = false;
				}
			}
			catch (Exception e) {
				throw e;
			}
		}

		/// <summary>
		/// Reloads the list for the current kind and highlights the marker cells.
		/// </summary>
		private void CALLAZA_m_MatrixNaplnenie()
		{
			Color red = Color.Red;
			// Color.Red has R=255, G=0 and B=0, so iRed is 255 | 0 | 0 = 255. iGreen is a fixed
			// integer colour passed the same way.
			int iRed = red.R | red.G | red.B;
			int iGreen = 38656;
			try {
				// The old rows are cleared and the form is frozen before loading. The finally
				// block unfreezes the form and clears the status bar on every path, including
				// errors.
				this.callaza_i_clsMatrix.CALLAZA_m_Clear();
				this.CALLAZA_p_SboForm.Freeze(true);
				this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
				// The placeholder callaza_majetok becomes "D" or "P", so only records of the
				// current kind are listed.
				this.callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", this.callaza_i_sDruhMajetku));
				// A fresh list has no marks, so the next header click must mark all rows;
				// resetting the toggle keeps it in step.
				this.callaza_i_sZnakStlpecX = "";
				int iRow;
				ArrayList alHodnoty = new ArrayList();
				DataTable dtMatrix = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
				foreach (DataRow clsRow in dtMatrix.Rows) {
					// Col0 of each record gives the matrix row number used by the formatting
					// calls.
					iRow = Convert.ToInt32(clsRow["Col0"].ToString());
					alHodnoty = this.callaza_i_clsMatrix.CALLAZA_m_GetCellsValues(this.callaza_i_alColumns, iRow);
					// In Col5, "!" turns column index 4 red and bold. In Col6, "+" is tested
					// before "?", so "?+" is red and a plain "?" uses iGreen. In Col11, "!" turns
					// column index 6 red. The indexes 4, 5 and 6 are positions in the SBO matrix.
					if (alHodnoty[1].ToString().Contains("!")) {
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(iRow, 4, iRed);
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(iRow, 4, SAPbouiCOM.BoFontStyle.fs_Bold);
					}
					if (alHodnoty[2].ToString().Contains("+")) {
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(iRow, 5, iRed);
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(iRow, 5, SAPbouiCOM.BoFontStyle.fs_Bold);
					}
					else if (alHodnoty[2].ToString().Contains("?")) {
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(iRow, 5, iGreen);
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(iRow, 5, SAPbouiCOM.BoFontStyle.fs_Bold);
					}
					if (alHodnoty[3].ToString().Contains("!")) {
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(iRow, 6, iRed);
						this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(iRow, 6, SAPbouiCOM.BoFontStyle.fs_Bold);
					}
				}
				// Pushes the data and formatting to the matrix before the finally block unfreezes
				// the form.
				this.callaza_i_clsMatrix.CALLAZA_m_Update();
				return;
			}
			catch (Exception e) {
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
				return;
			}
			finally {
				this.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
				this.CALLAZA_p_SboForm.Freeze(false);
			}
		}

		private void CALLAZA_m_OznacenieKarty(int callaza_a_iRow, string callaza_a_sIC)
		{
			try {
				// A non-empty identifier replaces the row argument with a row whose Col3 holds
				// that value. CALLAZA_BIC passes row 0 with a text, and a click passes a row with
				// "".
				if (callaza_a_sIC != "") {
					callaza_a_iRow = this.callaza_i_clsMatrix.CALLAZA_m_GetRowContainValue("Col3", callaza_a_sIC);
				}
				// A row of 0 or less, for example when the identifier was not found, shows message
				// _02 instead.
				if (callaza_a_iRow > 0) {
					ArrayList alHodnoty = this.callaza_i_clsMatrix.CALLAZA_m_GetCellsValues(this.callaza_i_alColumns, callaza_a_iRow);
					// A marked row is always unmarked. An unmarked row is marked only when
					// CALLAZA_m_OverenieProblemu accepts it; otherwise the reasons are shown.
					if (alHodnoty[0].ToString() == "x") {
						this.callaza_i_sZnakStlpecX = "";
						this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", callaza_a_iRow, "");
					}
					else if (this.CALLAZA_m_OverenieProblemu(ref alHodnoty)) {
						this.callaza_i_sZnakStlpecX = "";
						this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", callaza_a_iRow, "x");
					}
					else {
						// The reason text comes from exact marker values. Example: Col5 "!+", Col6
						// "?+" and Col11 "!" give DO2, then ", " UO1, then ", " OO1.
						this.callaza_i_sErrMsg = "";
						if (alHodnoty[1].ToString().Equals("!")) {
							this.callaza_i_sErrMsg += this.callaza_i_sDO1;
						}
						if (alHodnoty[1].ToString().Equals("!+")) {
							this.callaza_i_sErrMsg = this.callaza_i_sDO2;
						}
						if (alHodnoty[2].ToString().Equals("?+")) {
							this.callaza_i_sErrMsg += (this.callaza_i_sErrMsg.Length > 0 ? ", " : "") + this.callaza_i_sUO1;
						}
						if (alHodnoty[3].ToString().Equals("!")) {
							this.callaza_i_sErrMsg += (this.callaza_i_sErrMsg.Length > 0 ? ", " : "") + this.callaza_i_sOO1;
						}

						// The localized prefix _01 is put in front. The dialog offers two buttons,
						// but the answer is not read.
						this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OznacenieKarty_01") + this.callaza_i_sErrMsg;
						this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
					}
				}
				else {
					this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OznacenieKarty_02"));
				}
			}
			catch (Exception e) {
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieKarty :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
			}
		}

		/// <summary>
		/// Header-click handler that marks or clears all rows in one pass while the form is frozen.
		/// </summary>
		private void CALLAZA_m_OznacenieVsetkychKariet()
		{
			try {
				this.CALLAZA_p_SboForm.Freeze(true);
				// sZnakX keeps the state from before the toggle. "x" clears every Col1 mark. ""
				// marks each row that passes CALLAZA_m_OverenieProblemu and leaves failing rows as
				// they were.
				string sZnakX = this.callaza_i_sZnakStlpecX;
				this.callaza_i_sZnakStlpecX = this.callaza_i_sZnakStlpecX == "" ? "x" : "";
				int iRow;
				ArrayList alHodnoty = new ArrayList();
				DataTable dtMatrix = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
				// With a null record table no cell changes, but the toggle state has already
				// flipped.
				if (dtMatrix != null) {
					foreach (DataRow clsRow in dtMatrix.Rows) {
						iRow = Convert.ToInt32(clsRow["Col0"].ToString());
						if (sZnakX == "x") {
							this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", iRow, "");
						}
						else {
							alHodnoty = this.callaza_i_clsMatrix.CALLAZA_m_GetCellsValues(this.callaza_i_alColumns, iRow);
							if (this.CALLAZA_m_OverenieProblemu(ref alHodnoty)) {
								this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", iRow, "x");
							}
						}
					}
				}
				this.callaza_i_clsMatrix.CALLAZA_m_Update();
				return;
			}
			catch (Exception e) {
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieVsetkychKariet :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
				return;
			}
			finally {
				this.CALLAZA_p_SboForm.Freeze(false);
			}
		}

		/// <summary>
		/// This returns true when the card has no blocking problem. The values follow
		/// callaza_i_alColumns: index 0 is Col1, 1 is Col5, 2 is Col6 and 3 is Col11. A "?" in Col6
		/// without "+" does not block.
		/// </summary>
		private bool CALLAZA_m_OverenieProblemu(ref ArrayList callaza_a_alValues)
		{
			// Starts false, so an exception, such as a value list shorter than four, reports the
			// error and rejects the row.
			bool boSpravny = false;
			try {
				// Example: Col5 "", Col6 "?" and Col11 "" pass. Col6 "?+" fails on "+", and Col5
				// "!+" fails on "!".
				if (!callaza_a_alValues[1].ToString().Contains("!") && !callaza_a_alValues[2].ToString().Contains("+") && !callaza_a_alValues[3].ToString().Contains("!")) {
					boSpravny = true;
				}
				return boSpravny;
			}
			catch (Exception e) {
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieProblemu :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
				return boSpravny;
			}
		}

		private void CALLAZA_m_PrepocetNaKartach()
		{
			try {
				// There exists at least one row
				if (this.callaza_i_clsMatrix.CALLAZA_m_RowsCount() > 0) {
					// The matrix is copied into callaza_i_dtMatrix here. The thread reads only
					// this table, so it must be filled before the thread starts.
					this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
					if (this.callaza_i_dtMatrix != null) {
						this.callaza_i_dtMatrix.Clear();
					}
					this.callaza_i_dtMatrix = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
					this.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
					// Select returns the marked rows as an array, and its length is the count.
					// With 3 marked rows, the confirmation text shows 3 in place of %par1%.
					int iPocetPrepocty = Convert.ToInt32(this.callaza_i_dtMatrix.Select("Col1='x'").GetLength(0).ToString());
					if (iPocetPrepocty > 0) {
						int iButtonPressed = 1;
						this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_01");
						this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", iPocetPrepocty.ToString());
						iButtonPressed = this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
						// Button 1 continues. iButtonPressed stays 1 when no marked row has Col6
						// exactly "?", so the extra warning is skipped and the final question
						// follows.
						if (iButtonPressed == 1) {
							// Only the exact value "?" is counted here; it is the Col6 marker that
							// does not block marking.
							iPocetPrepocty = Convert.ToInt32(this.callaza_i_dtMatrix.Select("Col1='x' and Col6='?'").GetLength(0).ToString());
							if (iPocetPrepocty > 0) {
								iButtonPressed = 0;
								this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_04");
								this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
								iButtonPressed = this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
							}
							if (iButtonPressed == 1) {
								iButtonPressed = 0;
								try {
									this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_03");
									this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
									iButtonPressed = this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
									if (iButtonPressed == 1) {
										// The recalculation runs on a separate
										// single-threaded-apartment thread, and Start returns at
										// once. The thread sets callaza_i_bThreadPrepocet itself.
										var clsThread = new System.Threading.Thread(this.CALLAZA_m_ThreadPrepocetNaKartach);
										clsThread.SetApartmentState(System.Threading.ApartmentState.STA);
										clsThread.Start();
									}
								}
								catch (Exception e) {
									throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetNaKartach :: " + e.Message);
								}
							}
						}
					}
					else {
						// Message _02 is shown both when no row is marked and when the matrix is
						// empty.
						this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_02"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
					}
				}
				else {
					this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_02"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
				}

				return;
			}
			catch (Exception e) {
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetNaKartach :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
				return;
			}
			finally {
				// The status bar is cleared on every path, including after the thread has been
				// started.
				this.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
			}
		}

		/// <summary>
		/// Background worker that recalculates each marked row, reports failures and writes the
		/// outcomes back into the matrix.
		/// </summary>
		private void CALLAZA_m_ThreadPrepocetNaKartach()
		{
			this.callaza_i_bThreadPrepocet = true;
			// The start value 3 only needs to differ from 2, so the first failure asks the user.
			// After answer 2 no later failure asks, answer 3 stops processing, and answer 1 keeps
			// asking.
			int iPressedButton = 3;
			try {
				ArrayList alOominR = new ArrayList();
				this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_01"), SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
				// The load, recalculate and item "2" buttons stay disabled until the finally block
				// enables them again.
				this.CALLAZA_p_Items.get_Item("CALLAZA_BNK").CALLAZA_p_SboItem.Enabled = false;
				this.CALLAZA_p_Items.get_Item("CALLAZA_BP").CALLAZA_p_SboItem.Enabled = false;
				this.CALLAZA_p_Items.get_Item("2").CALLAZA_p_SboItem.Enabled = false;
				// Select returns a one-dimensional array whose Rank is 1, so iPocetKariet equals
				// the number of marked rows. It sizes both work arrays.
				int iPocetKariet = this.callaza_i_dtMatrix.Select("Col1='x'").Length / this.callaza_i_dtMatrix.Select("Col1='x'").Rank;
				Hashtable hsPrepocteneKarty = new Hashtable();
				// iRow counts the records of callaza_i_dtMatrix from 1 in table order and is the
				// matrix row written back later.
				int iPocetPrepocteneKarty = 0, index = 0, iRow = 0;
				CALLAZA_ResultSP clsResult = null;
				// Each row of aPrepocitaneEM holds, in order: the key from Col2, the converted
				// date from Col12, "Y", the movement id from Col13, the table position, Col3, Col4
				// and the import flag from Col15. The index fills rows from 0 without gaps.
				string[,] aPrepocitaneEM = new string[iPocetKariet, 8];
				// The report path joins the reports directory, the form name and "_Prepocet_", and
				// CALLAZA_m_SetPath completes it with the txt extension.
				string sPath = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + this.CALLAZA_p_FormName + "_Prepocet_";
				sPath = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(sPath, "txt");
				foreach (DataRow clsRow in this.callaza_i_dtMatrix.Rows) {
					iRow++;
					if (this.callaza_i_bThreadPrepocet == false) {
						break;
					}
					if (clsRow["Col1"].ToString() == "x") {
						alOominR.Add(clsRow["Col2"].ToString());
						aPrepocitaneEM[index, 0] = clsRow["Col2"].ToString();
						aPrepocitaneEM[index, 1] = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(clsRow["Col12"].ToString(), false, this.CALLAZA_p_SboCompany);
						aPrepocitaneEM[index, 2] = "Y";
						aPrepocitaneEM[index, 3] = clsRow["Col13"].ToString();
						aPrepocitaneEM[index, 4] = iRow.ToString();
						aPrepocitaneEM[index, 7] = clsRow["Col15"].ToString();
						aPrepocitaneEM[index, 5] = clsRow["Col3"].ToString();
						aPrepocitaneEM[index, 6] = clsRow["Col4"].ToString();
						index++;
					}
				}
				string[,] aPrepocitaneEMresult = new string[iPocetKariet, 2];
				if (alOominR.Count > 0) {
					// The form stays frozen while records are processed. The finally block
					// unfreezes it if the flag is still set.
					this.CALLAZA_p_SboForm.Freeze(true);
					for (int i = 0; i < aPrepocitaneEM.GetLength(0); i++) {
						if (this.callaza_i_bThreadPrepocet == false) {
							break;
						}
						// Each record gets its own transaction. A failure rolls back only that
						// record, and a success is committed before the next record starts.
						this.CALLAZA_p_SboCompany.StartTransaction();
						clsResult = this.CALLAZA_m_PrepocetOdpisov(Convert.ToInt32(aPrepocitaneEM[i, 0].ToString()), aPrepocitaneEM[i, 1].ToString(), aPrepocitaneEM[i, 2].ToString(), this.CALLAZA_m_ParseInt(aPrepocitaneEM[i, 3].ToString()), aPrepocitaneEM[i, 7].ToString());
						if (clsResult.CALLAZA_p_IsError == true) {
							this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
							// The hashtable maps the table position to "!" for a failure or "x"
							// for a success. Positions strictly increase, so Add never meets a
							// duplicate key.
							hsPrepocteneKarty.Add(aPrepocitaneEM[i, 4], "!");
							// Failed and successful records are both counted. Processing runs from
							// index 0 and stops only by break, so result rows 0 to count-1 are
							// always filled, as CALLAZA_m_ZapisDoSuboru expects.
							iPocetPrepocteneKarty++;
							aPrepocitaneEMresult[i, 0] = aPrepocitaneEM[i, 0];
							// Failure line, tab-separated: "Err", Col3, Col4, date, movement id,
							// "ImpY" or "ImpN", and the procedure's error text.
							aPrepocitaneEMresult[i, 1] = "Err" + "\t" + aPrepocitaneEM[i, 5] + "\t" + aPrepocitaneEM[i, 6] + "\t" + aPrepocitaneEM[i, 1] + "\t" + aPrepocitaneEM[i, 3] + "\t" + (aPrepocitaneEM[i, 7] == "Y" ? "ImpY" : "ImpN") + "\t" + clsResult.CALLAZA_p_ErrorDescription;
							if (iPressedButton != 2) {
								this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_041");
								this.callaza_i_sErrMsg = this.callaza_i_sErrMsg + clsResult.CALLAZA_p_ErrorDescription;
								iPressedButton = this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_042"), CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_043"), CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_044"));
								if (iPressedButton == 3) {
									break;
								}
							}
						}
						else {
							this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
							iPocetPrepocteneKarty++;
							hsPrepocteneKarty.Add(aPrepocitaneEM[i, 4], "x");
							aPrepocitaneEMresult[i, 0] = aPrepocitaneEM[i, 0];
							// Success line: "OK" and two tabs, then the same fields without an
							// error text.
							aPrepocitaneEMresult[i, 1] = "OK" + "\t\t" + aPrepocitaneEM[i, 5] + "\t" + aPrepocitaneEM[i, 6] + "\t" + aPrepocitaneEM[i, 1] + "\t" + aPrepocitaneEM[i, 3] + "\t" + (aPrepocitaneEM[i, 7] == "Y" ? "ImpY" : "ImpN");
						}

					}
				}

				// Col14 gets "!" or "x" at each stored position, and a success also clears that
				// row's Col1 mark.
				foreach (DictionaryEntry clsZaznam in hsPrepocteneKarty) {
					if (this.callaza_i_bThreadPrepocet == false) {
						break;
					}
					this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col14", Convert.ToInt32(clsZaznam.Key.ToString()), clsZaznam.Value.ToString());
					if (clsZaznam.Value.ToString() == "x") {
						this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", Convert.ToInt32(clsZaznam.Key.ToString()), "");
					}
				}
				// If the user stopped the work by closing the form, neither the report question
				// nor a message is shown.
				if (iPocetPrepocteneKarty > 0 || clsResult != null) {
					if (this.callaza_i_bThreadPrepocet == true) {
						this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_02");
						this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", sPath);
						if (this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1) {
							// The file is written only after a Yes answer and then opened in
							// Notepad. A failure to start Notepad is ignored.
							this.CALLAZA_m_ZapisDoSuboru(sPath, ref aPrepocitaneEMresult, ref iPocetPrepocteneKarty);
							try {
								System.Diagnostics.Process.Start("notepad.exe", "\"" + sPath + "\"");
							}
							catch { }
						}
					}
				}
				else {
					if (this.callaza_i_bThreadPrepocet == true) {
						// Message _03 appears when no record was processed.
						this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_03"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
					}
				}

				return;
			}
			catch (Exception e) {
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadPrepocetNaKartach :: " + e.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
				return;
			}
			finally {
				// An exception between StartTransaction and EndTransaction leaves a transaction
				// open, so it is rolled back here.
				if (this.CALLAZA_p_SboCompany.InTransaction) {
					this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
				}
				// Controls are restored and the form unfrozen only while the flag is still set.
				// After the close handler clears it the form is closing, and they are left alone.
				if (this.callaza_i_bThreadPrepocet == true) {
					this.CALLAZA_p_SboForm.Freeze(false);
					this.callaza_i_bThreadPrepocet = false;
					this.CALLAZA_p_Items.get_Item("CALLAZA_BNK").CALLAZA_p_SboItem.Enabled = true;
					this.CALLAZA_p_Items.get_Item("CALLAZA_BP").CALLAZA_p_SboItem.Enabled = true;
					this.CALLAZA_p_Items.get_Item("2").CALLAZA_p_SboItem.Enabled = true;
				}
				this.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
			}
		}

		/// <summary>
		/// Runs one recalculation stored procedure for a record and returns its result. An
		/// exception while building or running the call becomes a result that carries the message
		/// instead of escaping.
		/// </summary>
		private CALLAZA_ResultSP CALLAZA_m_PrepocetOdpisov(int callaza_a_iMajetokID, string callaza_a_sPrepocitatOd, string callaza_a_sPrepocetOdpisov, int callaza_a_iIDPohybu, string callaza_a_sImportovany)
		{
			CALLAZA_ResultSP clsStep;
			try {
				CALLAZA_StoredProc clsSP = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				ArrayList alParametre = new ArrayList();
				// Parameters are positional: record key, date, flag, movement id. The import flag
				// is not passed; it only chooses the procedure.
				alParametre.Add(callaza_a_iMajetokID);
				alParametre.Add(callaza_a_sPrepocitatOd);
				alParametre.Add(callaza_a_sPrepocetOdpisov);
				alParametre.Add(callaza_a_iIDPohybu);
				// The name is "sp_" + namespace prefix + add-on code + "_VypocetOdpisyDanove",
				// with "_Import" added only when the import flag is exactly "Y".
				clsStep = clsSP.CALLAZA_m_RunSP(
					"sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + (callaza_a_sImportovany != "Y" ? "_VypocetOdpisyDanove" : "_VypocetOdpisyDanove_Import")
					, alParametre);
			}
			catch (Exception e) {
				clsStep = new CALLAZA_ResultSP();
				clsStep.CALLAZA_p_ErrorMsg = e.Message;
			}
			return clsStep;
		}

		/// <summary>
		/// Writes the report as tab-separated text, replacing any existing file. It writes a
		/// localized header line and then the first callaza_a_iPrepocitaneEM result rows.
		/// </summary>
		private void CALLAZA_m_ZapisDoSuboru(string callaza_a_sOutputFile, ref string[,] callaza_a_aPrepocitaneEM, ref int callaza_a_iPrepocitaneEM)
		{
			System.IO.StreamWriter outputStream = null;
			try {
				outputStream = new System.IO.StreamWriter(callaza_a_sOutputFile);
				outputStream.WriteLine(
					"EM" + "\t" +
					CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZapisDoSuboru_01") + "\t" +
					CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZapisDoSuboru_02"));

				string sText;
				// Each line is the record key and its prepared result text. With 2 processed
				// records, rows 0 and 1 are written.
				for (int i = 0; i < callaza_a_iPrepocitaneEM; i++) {
					sText = callaza_a_aPrepocitaneEM[i, 0] + "\t" + callaza_a_aPrepocitaneEM[i, 1];
					outputStream.WriteLine(sText);
				}

				return;
			}
			catch (Exception e) {
				// Errors are rethrown with the method name, and the thread's catch shows them.
				throw new Exception("CALLAZA_m_ZapisDoSuboru :: " + e.Message);
			}
			finally {
				// The writer is closed on every path, which flushes what was written.
				if (outputStream != null) {
					outputStream.Close();
				}
			}
		}

		#endregion Handle Items as Objects
	}//CALLAZA_FVSKPDO20
}//NameSpace
