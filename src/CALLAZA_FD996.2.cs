/*
 * Runs a sort dialog whose matrix lists the visible, sortable columns of the calling form's grid
 * or matrix as sort keys. The constructor picks the caller (an FZUMG or an FZOZ form), and load
 * builds one matrix row per eligible source column. Only the first row starts editable. Choosing a
 * key in a row unlocks the next row, and clearing it locks the next row again. Each row's values
 * pass through the bound user data sources by GetLineData and SetLineData. Button 5, once the form
 * is in update mode, hands the matrix and two of those sources to the caller's
 * CALLAZA_m_SortTable996.
 */
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using System;
using SAPbobsCOM;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
  public class CALLAZA_FD996 : CALLAZA_Form
  {
    #region "DEFINITION"

    /// <summary>
    /// SAP Matrix objekt
    /// </summary>
    protected SAPbouiCOM.Matrix callaza_i_sboMatrix;

    /// <summary>
    /// SAP užívateľské hodnoty
    /// </summary>
    protected SAPbouiCOM.UserDataSource callaza_i_sboUDS0;
    /// <summary>
    /// Bound to S_Col1 in load. It holds the chosen sort column of whichever row was last read by
    /// GetLineData, and its value is compared with the column's first valid value (the empty
    /// choice) to tell whether a row is used.
    /// </summary>
    protected SAPbouiCOM.UserDataSource callaza_i_sboUDS1;
    /// <summary>
    /// Bound to S_Col2. It is passed to the caller's sort method together with the matrix and the
    /// S_Col1 source.
    /// </summary>
    protected SAPbouiCOM.UserDataSource callaza_i_sboUDS2;
    /// <summary>
    /// Bound to S_Col3. It is only reset here and is not passed to the sort method.
    /// </summary>
    protected SAPbouiCOM.UserDataSource callaza_i_sboUDS3;

    /// <summary>
    /// Nextenzia SAP CommonSetting objekt
    /// </summary>
    protected SAPbouiCOM.CommonSetting callaza_i_sboCommonSetting;

    /// <summary>
    /// SAP formulár objekt na ktorom sa kliklo pravým tlačítkom myši
    /// </summary>
    protected SAPbouiCOM.Form callaza_i_sboFormSRC;

    /// <summary>
    /// SAP tabuľka objekt na ktorej sa kliklo pravým tlačítkom myši
    /// </summary>
    protected SAPbouiCOM.Grid callaza_i_sboGridSRC;

    /// <summary>
    /// SAP tabuľka objekt na ktorej sa kliklo pravým tlačítkom myši
    /// </summary>
    protected SAPbouiCOM.Matrix callaza_i_sboMatrixSRC;

    /// <summary>
    /// AddOn objekt
    /// </summary>
    protected new CALLAZA_AddOn callaza_i_clsAddOn;

    /// <summary>
    /// DFXFZUMG objekt
    /// </summary>
    protected CALLAZA_FZUMG callaza_i_clsFZUMG;

    /// <summary>
    /// DFXFZOZ objekt
    /// </summary>
    protected CALLAZA_FZOZ callaza_i_clsFZOZ;

    #endregion

    #region "INITIALIZE CLASS"
    public CALLAZA_FD996(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
      : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
    {
      //Identifikácia formulára
      callaza_i_sFormName = "CALLAZA_FD996";
      callaza_i_sErrMsg = string.Empty;
      // The `new` field hides the base field, so this assignment is needed for CALLAZA_p_AddOn and
      // the language lookups to see the concrete add-on type.
      callaza_i_clsAddOn = callaza_a_clsAddOn;

      //Načítanie parent formulárov
      if (CALLAZA_p_CallerForm != null)
      {
        // When neither case matches, both parent fields stay null. Load then adds no rows, and
        // button 5 can find no selection.
        switch (CALLAZA_p_CallerForm.CALLAZA_p_FormName)
        {
          case "CALLAZA_FZUMG":
            callaza_i_clsFZUMG = (CALLAZA_FZUMG)CALLAZA_p_CallerForm;
            break;
          case "CALLAZA_FZOZ":
            callaza_i_clsFZOZ = (CALLAZA_FZOZ)CALLAZA_p_CallerForm;
            break;
          default:
            break;
        }
      }
    }
    #endregion

    #region "PROPERTIES"

    /// <summary>
    /// AddOn
    /// </summary>
    public CALLAZA_AddOn CALLAZA_p_AddOn
    {
      get { return callaza_i_clsAddOn; }
    }

    /// <summary>
    /// Business
    /// </summary>
    public CALLAZA_Bussiness CALLAZA_p_Bussiness
    {
      get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
    }

    #endregion

    #region "EVENTS"

    /// <summary>
    /// Form Load
    /// </summary>
    protected override void CALLAZA_m_FormLoadEvent()
    {
      // Runs before the base load event, so the matrix, data sources and rows exist before base
      // processing.
      CALLAZA_m_LoadForm();

      base.CALLAZA_m_FormLoadEvent();
    }

    /// <summary>
    /// Vyvolá sa ak nastane výber položky v re objektu COMBO (pred vykonaním programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      try
      {
        if (pVal.ItemUID == "CALLAZA_M3")
        {
          if (pVal.ColUID == "Col1")
          {
            // Copies the changed row into the bound user data sources so its key can be compared.
            callaza_i_sboMatrix.GetLineData(pVal.Row);
            // A real key was chosen, so the following row is opened for the next sort level.
            if (callaza_i_sboUDS1.ValueEx != callaza_i_sboMatrix.Columns.Item(1).ValidValues.Item(0).Value)
            {
              // The last row has no following row. Without this check, SetRowEditable would
              // address a row past RowCount.
              if (pVal.Row < callaza_i_sboMatrix.RowCount)
                callaza_i_sboCommonSetting.SetRowEditable(pVal.Row + 1, true);
            }
            else
            {
              // The key was cleared, so the row's other two columns fall back to their first valid
              // values and are written back before the next row is locked. Rows after the next one
              // keep their values and lock state.
              callaza_i_sboUDS2.ValueEx = callaza_i_sboMatrix.Columns.Item(2).ValidValues.Item(0).Value;
              callaza_i_sboUDS3.ValueEx = callaza_i_sboMatrix.Columns.Item(3).ValidValues.Item(0).Value;
              callaza_i_sboMatrix.SetLineData(pVal.Row);

              if (pVal.Row < callaza_i_sboMatrix.RowCount)
                callaza_i_sboCommonSetting.SetRowEditable(pVal.Row + 1, false);
            }
          }

          CALLAZA_p_Items["5"].CALLAZA_p_SboButton.Caption = CALLAZA_p_SboForm.Title;
        }
      }
      catch { }

      // Exceptions above are swallowed so that the base handler always runs and assigns
      // BubbleEvent.
      base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
    }

    /// <summary>
    /// Vyvolá sa pri kliknutí myšou (pred vykonaním programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      try
      {
        switch (pVal.ItemUID)
        {
          case "4": //Reset
            // Reset puts every row back to the first valid value of each column, writing through
            // the data sources row by row. It leaves only row 1 editable, as after load.
            for (int index = 1; index <= callaza_i_sboMatrix.RowCount; index++)
            {
              callaza_i_sboMatrix.GetLineData(index);
              callaza_i_sboUDS1.ValueEx = callaza_i_sboMatrix.Columns.Item(1).ValidValues.Item(0).Value;
              callaza_i_sboUDS2.ValueEx = callaza_i_sboMatrix.Columns.Item(2).ValidValues.Item(0).Value;
              callaza_i_sboUDS3.ValueEx = callaza_i_sboMatrix.Columns.Item(3).ValidValues.Item(0).Value;
              callaza_i_sboMatrix.SetLineData(index);
              if (index > 1)
                callaza_i_sboCommonSetting.SetRowEditable(index, false);
            }
            // Returns the form to OK mode, so a later press of 5 closes the form instead of
            // sorting.
            CALLAZA_m_ModeOk();
            CALLAZA_p_Items["5"].CALLAZA_p_SboButton.Caption = "OK";
            break;

          case "5":
            // In OK mode or add mode, button 5 only closes. Sorting happens only in update mode,
            // which the form enters once the user edits the matrix.
            if (CALLAZA_p_SboForm.Mode != BoFormMode.fm_UPDATE_MODE)
            {
              CALLAZA_p_SboForm.Close();
            }
            else
            {
              bool isSelected = false;
              // Stops at the first row whose key differs from the empty choice. One chosen key is
              // enough to sort.
              for (int index = 1; index <= callaza_i_sboMatrix.RowCount; index++)
              {
                callaza_i_sboMatrix.GetLineData(index);
                if (callaza_i_sboUDS1.ValueEx != callaza_i_sboMatrix.Columns.Item(1).ValidValues.Item(0).Value)
                {
                  isSelected = true;
                  break;
                }
              }
              // Only one parent is set by the constructor, so at most one sort call is made.
              if (isSelected)
              {
                //Zavolanie zoradenia
                if (callaza_i_clsFZUMG != null)
                  callaza_i_clsFZUMG.CALLAZA_m_SortTable996(callaza_i_sboMatrix, callaza_i_sboUDS1, callaza_i_sboUDS2);
                else if (callaza_i_clsFZOZ != null)
                  callaza_i_clsFZOZ.CALLAZA_m_SortTable996(callaza_i_sboMatrix, callaza_i_sboUDS1, callaza_i_sboUDS2);
              }
              else
              {
                // Nothing was chosen, so a localized message keyed by form name and this message
                // ID is shown briefly in the status bar, and the dialog stays open.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01");
                CALLAZA_p_SboApplication.SetStatusBarMessage(callaza_i_sErrMsg, BoMessageTime.bmt_Short, true);
              }
            }
            break;

          default:
            break;
        }
      }
      catch { }

      base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
    }

    #endregion

    #region "METHODS"

    /// <summary>
    /// Načítanie formulára
    /// </summary>
    private void CALLAZA_m_LoadForm()
    {
      try
      {
        //Nastavenie stavových tlačidiel
        CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

        //Identifikácia objektov
        callaza_i_sboMatrix = (SAPbouiCOM.Matrix)(CALLAZA_p_SboForm.Items.Item("CALLAZA_M3").Specific);
        // Fills the Col2 and Col3 lists from the database before any row is added, so new rows can
        // take their values.
        CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrix, "Col2", callaza_i_sFormName, "CALLAZA_M3", false);
        CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrix, "Col3", callaza_i_sFormName, "CALLAZA_M3", false);
        callaza_i_sboCommonSetting = callaza_i_sboMatrix.CommonSetting;

        //Identifikácia užívateľských hodnôt
        callaza_i_sboUDS0 = (SAPbouiCOM.UserDataSource)(CALLAZA_p_SboForm.DataSources.UserDataSources.Item("#"));
        // These names must match the form's user data source IDs. A missing ID throws, and the
        // catch below rethrows it.
        callaza_i_sboUDS1 = (SAPbouiCOM.UserDataSource)(CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_Col1"));
        callaza_i_sboUDS2 = (SAPbouiCOM.UserDataSource)(CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_Col2"));
        callaza_i_sboUDS3 = (SAPbouiCOM.UserDataSource)(CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_Col3"));

        //Zistenie parent formulára
        if (callaza_i_clsFZUMG != null)
        {
          // The source item is found through the caller form's Settings.MatrixUID, which is read
          // here as a grid.
          callaza_i_sboFormSRC = callaza_i_clsFZUMG.CALLAZA_p_SboForm;
          //Zistenie zdroja tabuľky
          callaza_i_sboGridSRC = (SAPbouiCOM.Grid)(callaza_i_sboFormSRC.Items.Item(callaza_i_sboFormSRC.Settings.MatrixUID).Specific);
          //Naplnenie matrixu zoradenie
          ValidValues vvalues;
          vvalues = (callaza_i_sboMatrix.Columns.Item("Col1").ValidValues);
          // With description-only display, the combo shows source column captions instead of their
          // UniqueIDs.
          callaza_i_sboMatrix.Columns.Item("Col1").ExpandType = BoExpandType.et_DescriptionOnly;
          callaza_i_sboMatrix.Columns.Item("Col2").ExpandType = BoExpandType.et_DescriptionOnly;
          // The "-1" entry with an empty caption goes first, so ValidValues.Item(0) is always the
          // "no key" choice that the event handlers compare against.
          vvalues.Add("-1", "");

          int sortRowIndex = 0;
          for (int gridIndex = 0; gridIndex < callaza_i_sboGridSRC.Columns.Count; gridIndex++)
          {
            // Hidden or unsortable columns get neither a list entry nor a row. Example: if a grid
            // has 5 columns and 3 are visible and sortable, the dialog gets 3 rows numbered 1–3
            // and a Col1 list of 4 entries, and rows 2 and 3 are locked.
            if (callaza_i_sboGridSRC.Columns.Item(gridIndex).Visible && callaza_i_sboGridSRC.Columns.Item(gridIndex).TitleObject.Sortable)
            {
              sortRowIndex++;
              vvalues.Add(callaza_i_sboGridSRC.Columns.Item(gridIndex).UniqueID, callaza_i_sboGridSRC.Columns.Item(gridIndex).TitleObject.Caption);

              // The row number is set in the bound source before AddRow, so the appended row shows
              // it in the "#" column.
              callaza_i_sboUDS0.ValueEx = sortRowIndex.ToString();
              callaza_i_sboMatrix.AddRow(1, -1);
              if (sortRowIndex > 1)
                callaza_i_sboCommonSetting.SetRowEditable(sortRowIndex, false);
            }
          }
        }
        else if (callaza_i_clsFZOZ != null)
        {
          callaza_i_sboFormSRC = callaza_i_clsFZOZ.CALLAZA_p_SboForm;
          //Zistenie zdroja tabuľky
          callaza_i_sboMatrixSRC = (SAPbouiCOM.Matrix)(callaza_i_sboFormSRC.Items.Item(callaza_i_sboFormSRC.Settings.MatrixUID).Specific);
          //Naplnenie matrixu zoradenie
          ValidValues vvalues;
          vvalues = (callaza_i_sboMatrix.Columns.Item("Col1").ValidValues);
          callaza_i_sboMatrix.Columns.Item("Col1").ExpandType = BoExpandType.et_DescriptionOnly;
          callaza_i_sboMatrix.Columns.Item("Col2").ExpandType = BoExpandType.et_DescriptionOnly;
          vvalues.Add("-1", "");

          int sortRowIndex = 0;
          for (int matrixIndex = 0; matrixIndex < callaza_i_sboMatrixSRC.Columns.Count; matrixIndex++)
          {
            if (callaza_i_sboMatrixSRC.Columns.Item(matrixIndex).Visible && callaza_i_sboMatrixSRC.Columns.Item(matrixIndex).TitleObject.Sortable)
            {
              sortRowIndex++;
              vvalues.Add(callaza_i_sboMatrixSRC.Columns.Item(matrixIndex).UniqueID, callaza_i_sboMatrixSRC.Columns.Item(matrixIndex).TitleObject.Caption);

              callaza_i_sboUDS0.ValueEx = sortRowIndex.ToString();
              callaza_i_sboMatrix.AddRow(1, -1);
              if (sortRowIndex > 1)
                callaza_i_sboCommonSetting.SetRowEditable(sortRowIndex, false);
            }
          }
        }

        // Ends in OK mode with the button caption "OK", the same state that Reset produces.
        CALLAZA_m_ModeOk();
        CALLAZA_p_Items["5"].CALLAZA_p_SboButton.Caption = "OK";
      }
      catch (Exception) { throw; }
    }

    #endregion
  }
}
