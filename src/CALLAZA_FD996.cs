/*
 * Runs a sort-criteria dialog for a calling CALLAZA_FZUMG or CALLAZA_FZOZ form. Loading adds one
 * CALLAZA_M3 row for each visible, sortable column of the caller's grid or matrix, and offers
 * those columns as Col1 choices after a blank "-1" entry; only row 1 starts editable. Choosing a
 * column in a row unlocks the next row, and choosing the blank resets the row and locks the next
 * one, so criteria fill top-down. Button "4" resets all rows. Button "5" passes the matrix and its
 * Col1 and Col2 data sources to the caller's CALLAZA_m_SortTable996 once any row has a column
 * chosen.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
	public class CALLAZA_FD996 : CALLAZA_Form
	{
		#region premenne

			/// <summary>
			/// Form name used as the key when looking up localized error text through CALLAZA_Lang.
			/// </summary>
			private string callaza_i_sFormName = "CALLAZA_FD996";
			private CALLAZA_AddOn callaza_i_clsAddOn;
			private string callaza_i_sErrMsg = string.Empty;

			/// <summary>
			/// Matrix CALLAZA_M3; rows are read and written whole through the S_Col* user data
			/// sources with GetLineData and SetLineData rather than cell by cell.
			/// </summary>
			private Matrix callaza_i_sboMatrix;
			private CommonSetting callaza_i_sboCommonSetting;
			/// <summary>
			/// Data source named "#", set to the running row count before each AddRow in
			/// CALLAZA_m_LoadForm.
			/// </summary>
			private UserDataSource callaza_i_sboUDS0;
			private UserDataSource callaza_i_sboUDS1;
			private UserDataSource callaza_i_sboUDS2;
			private UserDataSource callaza_i_sboUDS3;

			/// <summary>
			/// The caller's SAP form and, depending on the caller type, either its grid
			/// (CALLAZA_FZUMG) or its matrix (CALLAZA_FZOZ); only one of the two gets set.
			/// </summary>
			private SAPbouiCOM.Form callaza_i_sboFormSRC;
			private SAPbouiCOM.Matrix callaza_i_sboMatrixSRC;
			private SAPbouiCOM.Grid callaza_i_sboGridSRC;

			/// <summary>
			/// At most one of these is set, chosen in the constructor from the caller's form name;
			/// for any other caller both stay null, the matrix gets no rows and button "5" sorts
			/// nothing.
			/// </summary>
			private CALLAZA_FZUMG callaza_i_clsFZUMG;
			private CALLAZA_FZOZ callaza_i_clsFZOZ;

		#endregion

		public CALLAZA_FD996(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			// The casts assume that a caller named CALLAZA_FZUMG or CALLAZA_FZOZ is an instance of
			// that class; a caller with one name but the other type would make the cast throw
			// here.
			if(CALLAZA_p_CallerForm != null)
			{
				switch(CALLAZA_p_CallerForm.CALLAZA_p_FormName)
				{
					case "CALLAZA_FZUMG":
						callaza_i_clsFZUMG = (CALLAZA_FZUMG)CALLAZA_p_CallerForm;
						break;
					case "CALLAZA_FZOZ":
						callaza_i_clsFZOZ = (CALLAZA_FZOZ)CALLAZA_p_CallerForm;
						break;
				}
			}
		}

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
					return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
				}
			}

		#endregion

		#region Metody formulara
			/// <summary>
			/// Builds the matrix first, then lets the base form finish its own load handling.
			/// </summary>
			protected override void CALLAZA_m_FormLoadEvent()
		{
			this.CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

			/// <summary>
			/// After a Col1 choice in CALLAZA_M3, keeps the rows chained: GetLineData loads the
			/// changed row into the data sources, and the chosen value is compared with Col1's
			/// first valid value, the blank "-1" added at load.
			/// </summary>
			protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				try
				{
					switch(pVal.ItemUID)
					{
						case "CALLAZA_M3":
							if(pVal.ColUID == "Col1")
							{
								callaza_i_sboMatrix.GetLineData(pVal.Row);
								// A real column was chosen, so the next row may now be filled; the
								// last row has no next row, hence the RowCount check.
								if(callaza_i_sboUDS1.ValueEx != callaza_i_sboMatrix.Columns.Item(1).ValidValues.Item(0).Value)
								{
									if(pVal.Row < callaza_i_sboMatrix.RowCount)
									{
										callaza_i_sboCommonSetting.SetRowEditable(pVal.Row + 1, true);
									}
								}
								else
								{
									// Blank chosen: Col2 and Col3 fall back to their first valid
									// values, the row is written back and the next row is locked.
									// Example: with three rows, clearing row 2 locks row 3 without
									// changing row 3's values.
									callaza_i_sboUDS2.ValueEx = callaza_i_sboMatrix.Columns.Item(2).ValidValues.Item(0).Value;
									callaza_i_sboUDS3.ValueEx = callaza_i_sboMatrix.Columns.Item(3).ValidValues.Item(0).Value;
									callaza_i_sboMatrix.SetLineData(pVal.Row);
									if(pVal.Row < callaza_i_sboMatrix.RowCount)
									{
										callaza_i_sboCommonSetting.SetRowEditable(pVal.Row + 1, false);
									}
								}
							}
							this.CALLAZA_p_Items["5"].CALLAZA_p_SboButton.Caption = this.CALLAZA_p_SboForm.Title;
							break;
						default:
							break;
					}
				}
				catch
				{
				}
				// Runs after the try block whatever happened inside it, so BubbleEvent is always
				// set by the base handler.
				base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE (ref pVal, out BubbleEvent);
			}

			/// <summary>
			/// Handles button "4", which resets the criteria, and button "5", which applies them or
			/// closes the form.
			/// </summary>
			protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
			{
				try
				{
					switch(pVal.ItemUID)
					{
						case "4":
							// Reset: every row gets the first valid value of Col1, Col2 and Col3
							// (for Col1 the blank "-1"), and every row but the first is locked
							// again.
							for(Int32 callaza_Inx = 1; callaza_Inx <= callaza_i_sboMatrix.RowCount; callaza_Inx++)
							{
								callaza_i_sboMatrix.GetLineData(callaza_Inx);
								callaza_i_sboUDS1.ValueEx = callaza_i_sboMatrix.Columns.Item(1).ValidValues.Item(0).Value;
								callaza_i_sboUDS2.ValueEx = callaza_i_sboMatrix.Columns.Item(2).ValidValues.Item(0).Value;
								callaza_i_sboUDS3.ValueEx = callaza_i_sboMatrix.Columns.Item(3).ValidValues.Item(0).Value;
								callaza_i_sboMatrix.SetLineData(callaza_Inx);
								if(callaza_Inx > 1)
								{
									callaza_i_sboCommonSetting.SetRowEditable(callaza_Inx, false);
								}
							}
							// Back to OK mode after the reset, so a following press of "5" closes
							// the form instead of sorting.
							this.CALLAZA_m_ModeOk();
							this.CALLAZA_p_Items["5"].CALLAZA_p_SboButton.Caption = "OK";
							break;
						case "5":
							// Sorting happens only in update mode; in any other mode, such as OK
							// after load or after a reset, the button closes the form.
							if(this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
							{
								Boolean callaza_IsChecked = false;
								// Stops at the first row whose Col1 is not the blank, since one
								// chosen column is enough to sort.
								for(Int32 callaza_Inx = 1; callaza_Inx <= callaza_i_sboMatrix.RowCount; callaza_Inx++)
								{
									callaza_i_sboMatrix.GetLineData(callaza_Inx);
									if(callaza_i_sboUDS1.ValueEx != callaza_i_sboMatrix.Columns.Item(1).ValidValues.Item(0).Value)
									{
										callaza_IsChecked = true;
										break;
									}
								}
								if(callaza_IsChecked)
								{
									// The caller stored in the constructor does the sorting,
									// reading the criteria from the matrix and the Col1 and Col2
									// data sources it is given.
									if(callaza_i_clsFZUMG != null)
									{
										callaza_i_clsFZUMG.CALLAZA_m_SortTable996(callaza_i_sboMatrix, callaza_i_sboUDS1, callaza_i_sboUDS2);
									}
									else if(callaza_i_clsFZOZ != null)
									{
										callaza_i_clsFZOZ.CALLAZA_m_SortTable996(callaza_i_sboMatrix, callaza_i_sboUDS1, callaza_i_sboUDS2);
									}
								}
								else
								{
									// No row has a column chosen: a localized message keyed by
									// this form and method is shown in the status bar as an error,
									// and the form stays open.
									callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01");
									CALLAZA_p_SboApplication.SetStatusBarMessage(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, true);
								}
							}
							else
							{
								this.CALLAZA_p_SboForm.Close();
							}
							break;
					}
				}
				catch
				{
				}
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE (ref pVal, out BubbleEvent);
			}

			/// <summary>
			/// Sets the dialog up once the form exists: hides the toolbar icons, fills Col2 and
			/// Col3 choices from the database, caches the matrix settings and data sources, then
			/// builds one row per sortable source column.
			/// </summary>
			private void CALLAZA_m_LoadForm()
			{
				try
				{
					this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

					callaza_i_sboMatrix = ((Matrix)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_M3").Specific);

					this.CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrix, "Col2", callaza_i_sFormName, "CALLAZA_M3", false);
					this.CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrix, "Col3", callaza_i_sFormName, "CALLAZA_M3", false);

					// Cached for SetRowEditable, which both event handlers and the row build below
					// use to lock and unlock rows.
					callaza_i_sboCommonSetting = callaza_i_sboMatrix.CommonSetting;
					callaza_i_sboUDS0 = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("#");
					callaza_i_sboUDS1 = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_Col1");
					callaza_i_sboUDS2 = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_Col2");
					callaza_i_sboUDS3 = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_Col3");

					if(callaza_i_clsFZUMG != null)
					{
						callaza_i_sboFormSRC = callaza_i_clsFZUMG.CALLAZA_p_SboForm;
						// The caller's form settings name the item that holds its data; for
						// CALLAZA_FZUMG that item is read as a Grid.
						callaza_i_sboGridSRC = ((Grid)callaza_i_sboFormSRC.Items.Item(callaza_i_sboFormSRC.Settings.MatrixUID).Specific);

						// Value-and-description expansion lets Col1 show column captions while its
						// value holds the source column's UniqueID.
						callaza_i_sboMatrix.Columns.Item("Col1").ExpandType = BoExpandType.et_ValueDescription;
						callaza_i_sboMatrix.Columns.Item("Col2").ExpandType = BoExpandType.et_ValueDescription;

						SAPbouiCOM.ValidValues callaza_ValidValues = callaza_i_sboMatrix.Columns.Item("Col1").ValidValues;
						// Added before any source column so it comes first, at index 0, which the
						// event handlers compare against to detect a row with no column chosen.
						callaza_ValidValues.Add("-1", "");

						Int32 callaza_RowNo = 0;
						// Hidden and unsortable source columns are skipped, so RowNo counts only
						// usable ones. Example: source columns A (sortable), B (hidden), C
						// (sortable) give two rows and Col1 choices "-1", A, C, with row 2 locked.
						for(Int32 callaza_Inx = 0; callaza_Inx < callaza_i_sboGridSRC.Columns.Count; callaza_Inx++)
						{
							if(!callaza_i_sboGridSRC.Columns.Item(callaza_Inx).Visible)
							{
								continue;
							}
							if(callaza_i_sboGridSRC.Columns.Item(callaza_Inx).TitleObject.Sortable == false)
							{
								continue;
							}
							callaza_RowNo++;
							callaza_ValidValues.Add(callaza_i_sboGridSRC.Columns.Item(callaza_Inx).UniqueID, callaza_i_sboGridSRC.Columns.Item(callaza_Inx).TitleObject.Caption);
							// The row number is set in the data source first because AddRow takes
							// the new row's values from the bound data sources.
							callaza_i_sboUDS0.ValueEx = callaza_RowNo.ToString();
							callaza_i_sboMatrix.AddRow();
							// Only the first row stays editable; later rows open as the rows above
							// them get a column.
							if(callaza_RowNo > 1)
							{
								callaza_i_sboCommonSetting.SetRowEditable(callaza_RowNo, false);
							}
						}
					}
					else if(callaza_i_clsFZOZ != null)
					{
						// Same build as the grid branch, except that the caller's item is read as
						// a Matrix.
						callaza_i_sboFormSRC = callaza_i_clsFZOZ.CALLAZA_p_SboForm;
						callaza_i_sboMatrixSRC = ((Matrix)callaza_i_sboFormSRC.Items.Item(callaza_i_sboFormSRC.Settings.MatrixUID).Specific);

						callaza_i_sboMatrix.Columns.Item("Col1").ExpandType = BoExpandType.et_ValueDescription;
						callaza_i_sboMatrix.Columns.Item("Col2").ExpandType = BoExpandType.et_ValueDescription;

						SAPbouiCOM.ValidValues callaza_ValidValues = callaza_i_sboMatrix.Columns.Item("Col1").ValidValues;
						callaza_ValidValues.Add("-1", "");

						Int32 callaza_RowNo = 0;
						for(Int32 callaza_Inx = 0; callaza_Inx < callaza_i_sboMatrixSRC.Columns.Count; callaza_Inx++)
						{
							if(!callaza_i_sboMatrixSRC.Columns.Item(callaza_Inx).Visible)
							{
								continue;
							}
							if(callaza_i_sboMatrixSRC.Columns.Item(callaza_Inx).TitleObject.Sortable == false)
							{
								continue;
							}
							callaza_RowNo++;
							callaza_ValidValues.Add(callaza_i_sboMatrixSRC.Columns.Item(callaza_Inx).UniqueID, callaza_i_sboMatrixSRC.Columns.Item(callaza_Inx).TitleObject.Caption);
							callaza_i_sboUDS0.ValueEx = callaza_RowNo.ToString();
							callaza_i_sboMatrix.AddRow();
							if(callaza_RowNo > 1)
							{
								callaza_i_sboCommonSetting.SetRowEditable(callaza_RowNo, false);
							}
						}
					}

					// Starts in OK mode, so button "5", captioned "OK", closes the form until a
					// change puts the form into update mode.
					this.CALLAZA_m_ModeOk();
					this.CALLAZA_p_Items["5"].CALLAZA_p_SboButton.Caption = "OK";
				}
				catch(Exception eError)
				{
					throw eError;
				}
			}
		#endregion
	}
}
