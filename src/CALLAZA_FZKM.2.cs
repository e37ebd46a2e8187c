/*
 * Shows a list of cards in a grid and sends the chosen card back to the form that opened it. The
 * constructor works out which of two parent form types opened it and builds the list query from a
 * SQL file. It also loads the caption rows, and a flag set there decides whether the form-load
 * step fills the grid at all. A double-click on a grid row or a press of CALLAZA_B1 copies that
 * row's Col2 and Col3 into the parent's ICOD or ICDO field pair, or clears both pairs when nothing
 * is selected, then closes the form. Closing the form clears the "ZKM" data table.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.MAJETOK;
using System.Data;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZKM : CALLAZA_Form
    {
        /// <summary>
        /// Sets all state, so the constructor must finish before the form-load event runs
        /// CALLAZA_m_LoadForm.
        /// </summary>
        public CALLAZA_FZKM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {

            // The working strings start empty, so a parent other than the two known types leaves
            // PEM as "".
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sEM = string.Empty;
            callaza_i_sIC = string.Empty;
            callaza_i_bSettingFormParams = true;
            callaza_i_sPEM = "";
            callaza_i_sSelectZoznamKariet = "";
            callaza_i_sSelectPopisy = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;
            if (CALLAZA_p_ParentObject != null)
            {
                // Matching is by full type name, so any other parent type leaves both parent
                // fields null. Query 1 then keeps its placeholder unreplaced, and
                // CALLAZA_m_HandleButton1 only closes the form.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FVTE":
                        callaza_i_clsFVTE = (CALLAZA_FVTE)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVTZKM":
                        callaza_i_clsFVTZKM = (CALLAZA_FVTZKM)CALLAZA_p_ParentObject;
                        break;
                }
            }

            // Query 1 is the default list of cards. It holds the placeholder "callaza_majetok",
            // which is replaced below.
            callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            if (callaza_i_clsFVTZKM != null)
            {
                callaza_i_sPEM = callaza_i_clsFVTZKM?.CALLAZA_p_Majetok_Flag;
                // With flag "K", query 3 replaces query 1 and no placeholder is substituted. Any
                // other flag value is put into query 1 in place of "callaza_majetok".
                if (callaza_i_sPEM == "K")
                {
                    callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                }
                else
                {
                    callaza_i_sSelectZoznamKariet = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sPEM);
                }
            }
            else if (callaza_i_clsFVTE != null)
            {
                callaza_i_sPEM = callaza_i_clsFVTE?.CALLAZA_p_PEM;
                // Opened from CALLAZA_FVTE, query 1 always gets the PEM value from that form.
                callaza_i_sSelectZoznamKariet = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sPEM);
            }

            // Captions come from query 14 of the shared CALLAZA_CLSQL file. That path is built
            // from the add-on's directory and extension, and the query is filtered by message
            // language and this form's name.
            callaza_i_sSelectPopisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 14);
            callaza_i_sSelectPopisy = callaza_i_sSelectPopisy.Replace("callaza_parameter1", CALLAZA_Lang.CALLAZA_p_MessagesLng);
            callaza_i_sSelectPopisy = callaza_i_sSelectPopisy.Replace("callaza_parameter2", CALLAZA_p_FormName);
            // Runs in the constructor so that callaza_i_bSettingFormParams is already decided when
            // the form-load event arrives.
            CALLAZA_m_SettingFormParams();
        }
        private void CALLAZA_m_SettingFormParams()
        {
            try
            {
                // When no caption rows come back, the flag is cleared and a message is shown.
                // CALLAZA_m_LoadForm then skips all grid setup, so the form opens empty.
                callaza_i_bSettingFormParams = true;
                // Fills callaza_i_dtPopisy through the ref parameter. CALLAZA_m_LoadForm later
                // reads the column captions from this table.
                CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectPopisy, ref callaza_i_dtPopisy, false, CALLAZA_p_Bussiness.CALLAZA_p_GetDataTableAsXML);
                if (callaza_i_dtPopisy.Rows.Count == 0)
                {
                    callaza_i_bSettingFormParams = false;
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SettingFormParams_01");
                    // The "%par1%" token in the message text is replaced with the form name before
                    // it is shown.
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_FormName), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                }
            }
            catch (Exception e) { throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SettingFormParams :: " + e.Message); }
        }
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }
        /// <summary>
        /// Read through the add-on on each access, not stored on this form.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }
        /// <summary>
        /// Fills this form's grid first, then runs the base load handling.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Reacts only to double-clicks on the grid CALLAZA_GZKM. It also needs a non-negative row
        /// and a known parent form, so the handler always has a parent to write to.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if(pVal.ItemUID== "CALLAZA_GZKM") {
                if (pVal.Row >= 0 && (callaza_i_clsFVTE != null || callaza_i_clsFVTZKM!=null)) CALLAZA_m_HandleButton1(pVal.Row);
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// In form mode 1 with a selected row, the first selected row in row order is used.
        /// Otherwise -1 is passed, and the handler takes its clearing path when no row is selected.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_B1")
            {
                if (pVal.FormMode == 1 && callaza_i_sboGridZKM.Rows.SelectedRows.Count>0) CALLAZA_m_HandleButton1(callaza_i_sboGridZKM.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder));
                else CALLAZA_m_HandleButton1(-1);
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_Close_BeforeActionFALSE(ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            // Empties the "ZKM" table that CALLAZA_m_NaplnGrid added and bound to the grid.
            CALLAZA_p_SboForm.DataSources.DataTables.Item("ZKM").Clear();
            base.CALLAZA_m_Close_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);

        }
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                if (callaza_i_bSettingFormParams)
                {
                    // All six toolbar icons are turned off while this dialog is active.
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                    // Shows the PEM value taken from the parent form in the CALLAZA_CPEM item.
                    CALLAZA_p_Items.Item("CALLAZA_CPEM").CALLAZA_p_Value = callaza_i_sPEM;
                    CALLAZA_m_NaplnGrid();
                    // Col4 takes over Col2's width before Col2 is hidden, so the grid keeps its
                    // total width. Col2 stays in the data table, and CALLAZA_m_HandleButton1 still
                    // reads it.
                    callaza_i_sboGridZKM.Columns.Item("Col4").Width = callaza_i_sboGridZKM.Columns.Item("Col4").Width+callaza_i_sboGridZKM.Columns.Item("Col2").Width;
                    callaza_i_sboGridZKM.Columns.Item("Col2").Visible = false;
                    // Each of Col3 to Col6 needs a caption row that matches both item and column.
                    // If a row is missing, [0] throws, and the catch below passes that on.
                    callaza_i_sboGridZKM.Columns.Item("Col3").TitleObject.Caption = callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col3'")[0]["U_CALLAZA_OBS"].ToString();
                    callaza_i_sboGridZKM.Columns.Item("Col4").TitleObject.Caption = callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col4'")[0]["U_CALLAZA_OBS"].ToString();
                    callaza_i_sboGridZKM.Columns.Item("Col5").TitleObject.Caption = callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col5'")[0]["U_CALLAZA_OBS"].ToString();
                    callaza_i_sboGridZKM.Columns.Item("Col6").TitleObject.Caption = callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GZKM' AND U_CALLAZA_COL='Col6'")[0]["U_CALLAZA_OBS"].ToString();

                }
            }
            catch (System.Exception e) { throw e; }
        }
        public void CALLAZA_m_NaplnGrid()
        {

            try
            {
                // Keeps the grid reference in a field, because the event handlers and
                // CALLAZA_m_HandleButton1 use it later.
                callaza_i_sboGridZKM = (Grid)CALLAZA_p_SboForm.Items.Item("CALLAZA_GZKM").Specific;
                CALLAZA_p_SboForm.DataSources.DataTables.Add("ZKM");
                // Runs the query built in the constructor, which is query 1 with the PEM
                // substituted or query 3 for flag "K".
                CALLAZA_p_SboForm.DataSources.DataTables.Item("ZKM").ExecuteQuery(callaza_i_sSelectZoznamKariet);
                callaza_i_sboGridZKM.DataTable = CALLAZA_p_SboForm.DataSources.DataTables.Item("ZKM");
                // Every column is set non-editable, whatever number of columns the query returns,
                // so rows can only be picked, not changed.
                for (int i = 0; i < callaza_i_sboGridZKM.Columns.Count; i++)
                {
                    callaza_i_sboGridZKM.Columns.Item((object)i).Editable = false;
                }
            }
            catch (Exception e) { throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NaplnGrid :: " + e.Message); }
        }
        /// <summary>
        /// The row argument is used only when a selection exists. The selection check looks at the
        /// grid's current selection, not at the argument itself.
        /// </summary>
        private void CALLAZA_m_HandleButton1(int callaza_a_iRow)
        {
            try
            {
                // An FVTE parent is checked first. At most one of the two parent fields is set by
                // the constructor.
                if (callaza_i_clsFVTE != null)
                {
                    if (callaza_i_sboGridZKM.Rows.SelectedRows.Count > 0)
                    {
                        // Col2, hidden in the grid, goes to the parent's EM property, and Col3
                        // goes to its visible item. Example: row 0 with Col2 "A" and Col3 "B"
                        // makes CALLAZA_EICOD show "B" and sets EMOD to "A".
                        callaza_i_sEM = callaza_i_sboGridZKM.DataTable.GetValue("Col2", callaza_a_iRow).ToString();
                        callaza_i_sIC = callaza_i_sboGridZKM.DataTable.GetValue("Col3", callaza_a_iRow).ToString();
                        // ICOD wins if both flags are set. If neither is set, nothing is written,
                        // but the form still closes below.
                        if (callaza_i_clsFVTE.CALLAZA_p_PressedICOD)
                        {
                            callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EICOD").CALLAZA_p_Value = callaza_i_sIC;
                            callaza_i_clsFVTE.CALLAZA_p_EMOD = callaza_i_sEM;
                        }
                        else if (callaza_i_clsFVTE.CALLAZA_p_PressedICDO)
                        {
                            callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EICDO").CALLAZA_p_Value = callaza_i_sIC;
                            callaza_i_clsFVTE.CALLAZA_p_EMDO = callaza_i_sEM;
                        }
                    }
                    else
                    {
                        // With no selection, both the ICOD and the ICDO pairs are reset, not just
                        // one of them.
                        callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EICOD").CALLAZA_p_Value = "";
                        callaza_i_clsFVTE.CALLAZA_p_EMOD = "";
                        callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EICDO").CALLAZA_p_Value = "";
                        callaza_i_clsFVTE.CALLAZA_p_EMDO = "";
                    }
                }
                else if (callaza_i_clsFVTZKM != null)
                {
                    // Same mapping as for FVTE, written to the FVTZKM parent's items and
                    // properties.
                    if (callaza_i_sboGridZKM.Rows.SelectedRows.Count > 0)
                    {
                        callaza_i_sEM = callaza_i_sboGridZKM.DataTable.GetValue("Col2", callaza_a_iRow).ToString();
                        callaza_i_sIC = callaza_i_sboGridZKM.DataTable.GetValue("Col3", callaza_a_iRow).ToString();
                        if (callaza_i_clsFVTZKM.CALLAZA_p_PressedICOD)
                        {
                            callaza_i_clsFVTZKM.CALLAZA_p_Items.Item("CALLAZA_EICOD").CALLAZA_p_Value = callaza_i_sIC;
                            callaza_i_clsFVTZKM.CALLAZA_p_EMOD = callaza_i_sEM;
                        }
                        else if (callaza_i_clsFVTZKM.CALLAZA_p_PressedICDO)
                        {
                            callaza_i_clsFVTZKM.CALLAZA_p_Items.Item("CALLAZA_EICDO").CALLAZA_p_Value = callaza_i_sIC;
                            callaza_i_clsFVTZKM.CALLAZA_p_EMDO = callaza_i_sEM;
                        }
                    }
                    else
                    {
                        callaza_i_clsFVTZKM.CALLAZA_p_Items.Item("CALLAZA_EICOD").CALLAZA_p_Value = "";
                        callaza_i_clsFVTZKM.CALLAZA_p_EMOD = "";
                        callaza_i_clsFVTZKM.CALLAZA_p_Items.Item("CALLAZA_EICDO").CALLAZA_p_Value = "";
                        callaza_i_clsFVTZKM.CALLAZA_p_EMDO = "";
                    }
                }

                // Reached on every path that does not throw, including when no parent is known.
                CALLAZA_p_SboForm.Close();
            }
            catch (Exception e)
            { throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleButton1 :: " + e.Message); }

        }


        }


}
