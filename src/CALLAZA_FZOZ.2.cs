/*
 * Shows a list of records read through a select from the add-on's CALLAZA_CLSQL file. From that
 * list the user can pick one for the form that opened it, delete rows, open a detail or new-record
 * form, or change the order. The constructor matches the parent object's runtime type name against
 * five known form classes and stores it in the matching typed field. That field then steers the
 * rest: it decides how the load step sets up the date item and pane, what a row double click does,
 * and where CALLAZA_m_HandleButton1 copies the picked row before closing this form.
 * CALLAZA_m_RefreshMatrix reruns the list select with the current ORDER BY text and resets the
 * per-column header sort state. CALLAZA_m_SortTable toggles that state on header double clicks,
 * and CALLAZA_m_SortTable996 builds a new ORDER BY from the sort dialog.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using System.Data;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZOZ : CALLAZA_Form
    {
        #region properties
        
        /// <summary>
        /// The order matters: fields are initialised first, then the parent field is set, then the
        /// selects are read. Select loading reaches the business object through CALLAZA_p_AddOn,
        /// which this class redirects to callaza_i_clsAddOn.
        /// </summary>
        public CALLAZA_FZOZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Table name passed to CALLAZA_m_RecordDelete when rows are deleted.
            callaza_i_sUserTableName = "CALLAZA_MOZ";

            callaza_i_sErrMsg = String.Empty;

            callaza_i_sIDOsoby = "";

            // Maps each matrix column UID to the last BoGridSortType applied from its header.
            // callaza_i_sSortedCol holds the UID of the column sorted last.
            // CALLAZA_m_RefreshMatrix resets both.
            callaza_i_htMtxSort = new Hashtable();
            callaza_i_sSortedCol = "";

            // Default ORDER BY text. It is put in place of "callaza_parameter1" in the list select
            // until the sort dialog sets a new column list.
            callaza_i_sSort = "U_CALLAZA_KOZ"; //implicitny sort

            // The list select stays empty unless a parent object was given; see
            // CALLAZA_m_SettingFormSelects.
            callaza_i_sSelectZodpovedneOsoby = "";
            callaza_i_sSelectOvereniePouzitiaOsoby = "";
            callaza_i_sSelectDatumPoslednejZmeny = String.Empty;

            // Must be assigned before CALLAZA_m_SettingFormSelects runs. CALLAZA_p_AddOn returns
            // this field, so while it is null the CALLAZA_p_Bussiness lookup would throw a
            // NullReferenceException.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }
        /// <summary>
        /// Each of the five cases fills only its own field. A null parent, or a type not listed,
        /// leaves all five fields null in this code. In that case a row double click does nothing,
        /// and CALLAZA_m_HandleButton1 only closes the form.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_clsFDPKM = (CALLAZA_FDPKM)CALLAZA_p_ParentObject;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
                        callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)CALLAZA_p_ParentObject;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FVINVIMP":
                        callaza_i_clsFVINVIMP = (CALLAZA_FVINVIMP)CALLAZA_p_ParentObject;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FVTE":
                        callaza_i_clsFVTE = (CALLAZA_FVTE)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }
        /// <summary>
        /// Reads numbered entries 12, 13 and 15 from the same SQL file. Entry 12, the list select,
        /// is read only when a parent object exists; the usage-check and last-change-date selects
        /// are always read.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                callaza_i_sSelectZodpovedneOsoby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 12);
            }            
            callaza_i_sSelectOvereniePouzitiaOsoby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 13);
            callaza_i_sSelectDatumPoslednejZmeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 15);
        }

        /// <summary>
        /// Declared with new, so code typed as this class gets callaza_i_clsAddOn.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }
        public CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM
        {
            get { return callaza_i_clsFDPKM; }
        }
        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
            get { return callaza_i_clsSAPMENU; }
        }

        /// <summary>
        /// Set to the Col4 value of a double-clicked row just before CALLAZA_FDOZ is created with
        /// this form as its caller.
        /// </summary>
        public string CALLAZA_p_IDOsoby
        {
            set { callaza_i_sIDOsoby = value; }
            get { return callaza_i_sIDOsoby; }
        }
        /// <summary>
        /// Set to true together with CALLAZA_p_IDOsoby on a row double click when the parent is the
        /// menu object.
        /// </summary>
        public bool CALLAZA_p_Aktualizuj
        {
            set { callaza_i_bAktualizuj = value; }
            get { return callaza_i_bAktualizuj; }
        }
        #endregion properties

        #region event handlery
        /// <summary>
        /// The form's own items and matrix are filled before the base load handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {            
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// With an empty matrix, no dialog opens, BubbleEvent is false and the base handler is
        /// skipped, so the menu event stops here. Otherwise the dialog opens and the base handler
        /// sets the final BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_SortTable_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (callaza_i_sboMatrix.RowCount > 0)
            {
                // The dialog is created with this form as caller so that it can later call
                // CALLAZA_m_SortTable996 on it.
                CALLAZA_p_CallerForm = this;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FD996", this, true);    
            }
            else { BubbleEvent = false; }

            if (BubbleEvent)
            {
                base.CALLAZA_m_SortTable_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
            
        }
        /// <summary>
        /// Row 0 is the column header, so a header double click sorts by that column. A data row
        /// opens the detail form when the parent is the menu object. With any of the other four
        /// parents, the row goes through the same pick path as button CALLAZA_B1. The base handler
        /// runs in every case and is what sets BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MMOZ")
            {
                if (pVal.Row == 0) 
                {
                    CALLAZA_m_SortTable(ref pVal);
                }
                else
                {
                    if (callaza_i_clsSAPMENU != null && pVal.Row > 0)
                    {
                        // Col4 is the same column that CALLAZA_m_DeleteSelectedOsoba pads and
                        // passes as the record key.
                        callaza_i_sIDOsoby = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ").CALLAZA_m_GetCellValue("Col4", pVal.Row);
                        callaza_i_bAktualizuj = true;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDOZ", this, true);
                    }
                    else
                    {
                        if (callaza_i_clsFDPDM != null || callaza_i_clsFDPKM != null || callaza_i_clsFVINVIMP != null || callaza_i_clsFVTE != null)
                        {
                            CALLAZA_m_HandleButton1(pVal.Row);
                        }
                    }
                }
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // GetNextSelectedRow starting at 0 in row order gives the first selected row, or
                // -1 when no row is selected. The -1 case shows the language message keyed
                // CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01 instead.
                case "CALLAZA_B1":
                    //prirad
                    int irow = ((SAPbouiCOM.Matrix)CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ").CALLAZA_p_SboMatrix).GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                    if (irow >= 0)
                    {
                        CALLAZA_m_HandleButton1(irow);                      
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                    }
                    break;

                case "CALLAZA_B5":
                    CALLAZA_m_DeleteSelectedOsoba();
                    break;
                // Unlike the double-click path, this leaves CALLAZA_p_IDOsoby and
                // CALLAZA_p_Aktualizuj untouched and passes no third argument to
                // CALLAZA_m_CreateForm.
                case "CALLAZA_B6":
                    //nova
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDOZ", this);
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion event handlery

        #region favorit

        /// <summary>
        /// Runs once when the form loads. Only an FDPDM or FDPKM parent gets the last-change-date
        /// select bound to its primary key and the date item prefilled with today's date. For any
        /// other parent, or none, the date label and edit are hidden and disabled. The menu parent
        /// gets pane level 1 and every other case gets pane 2. Which items each pane shows is set
        /// in the form definition.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // toolbar
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                CALLAZA_p_SboForm.EnableMenu("4869", true);
                

                CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = "Zodpovedné osoby";                

                // The matrix is filled before the date select is parameterised. The refresh uses
                // only the list select, so it does not depend on that step.
                CALLAZA_m_RefreshMatrix();

                switch (CALLAZA_p_ParentObject == null ? "" : CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        // The placeholder is replaced once, and the result is stored back in the
                        // field. CALLAZA_m_HandleButton1 reruns this finished text on each pick. A
                        // key such as a'b is inserted as a''b.
                        callaza_i_sSelectDatumPoslednejZmeny = callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_sSelectDatumPoslednejZmeny = callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;

                    default:
                        CALLAZA_p_Items.Item("CALLAZA_LIADZ").CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_m_SwitchItemEnable("CALLAZA_EIADZ", false);
                        CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_SboItem.Visible = false;
                        break;
                }

                if (callaza_i_clsSAPMENU != null)
                {
                    CALLAZA_p_SboForm.PaneLevel = 1;
                }
                else
                {
                    CALLAZA_p_SboForm.PaneLevel = 2;
                }
            }
            catch (Exception ex) { throw ex; }
        }
        #endregion favorit

        #region public metody        
        /// <summary>
        /// Clears and reloads the list with the form frozen, then caches the SBO matrix. It then
        /// applies a pending link value from an FDPDM parent, or from an FDPKM parent only when
        /// there is no FDPDM parent. Rows whose Col1 equals that value are selected, and the value
        /// is cleared on the parent so it is applied only once. Finally every column header is made
        /// sortable and the sort state is reset.
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ");

            CALLAZA_p_SboForm.Freeze(true);

            callaza_l_clsMatrix.CALLAZA_m_Clear();
            // callaza_i_sSort is put in raw, not escaped. It must be built only from column
            // aliases plus ASC or DESC.
            string callaza_l_sSql = callaza_i_sSelectZodpovedneOsoby.Replace("callaza_parameter1", callaza_i_sSort);
            callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSql);
            callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
            callaza_l_clsMatrix.CALLAZA_m_Update();

            CALLAZA_p_SboForm.Freeze(false);

            // The sort menu handler and CALLAZA_m_SortTable read this cached matrix, so they rely
            // on at least one refresh having run; the load step does that.
            callaza_i_sboMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ").CALLAZA_p_SboMatrix;

            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo != "")
                {
                    callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo);
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo = "";
                }
            }
            else
            {
                if (CALLAZA_p_ParentFormFDPKM != null)
                {
                    if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col1", CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo);
                        CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo = "";
                    }
                }
            }

            // sortovanie matrixu
            callaza_i_htMtxSort.Clear();
            foreach (Column callaza_sboCol in callaza_i_sboMatrix.Columns)
            {
                callaza_i_sboMatrix.Columns.Item(callaza_sboCol.UniqueID).TitleObject.Sortable = true;
                // Each column starts as Descending and Col1 is marked as sorted. A first header
                // double click on Col1 therefore flips it to Ascending, and any other column also
                // starts Ascending.
                callaza_i_htMtxSort.Add(callaza_sboCol.UniqueID, BoGridSortType.gst_Descending);
            }
            callaza_i_sSortedCol = "Col1";

        }
        #endregion public metody

        #region private metody
        
        /// <summary>
        /// Works over the selected rows in order. A row whose Col1 code is still in use shows the
        /// message with %par1% set to that code and ends the loop. Rows already handled stay
        /// deleted, and later rows are not tried. A delete that fails shows its error text, and the
        /// loop goes on to the next row. The list is reloaded whenever at least one row was
        /// selected; with no selection nothing happens.
        /// </summary>
        private void CALLAZA_m_DeleteSelectedOsoba()
        {
            try
            {
                CALLAZA_Matrix callaza_l_clsMtx = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ");
                ArrayList callaza_l_alSelectedRows = callaza_l_clsMtx.CALLAZA_m_GetSelectedRows();

                string callaza_l_sID = "";
                string callaza_l_sKOZ = "";

                if (callaza_l_alSelectedRows.Count > 0)
                {
                    foreach (DataRow callaza_l_DRow in callaza_l_clsMtx.CALLAZA_m_GetRecords(callaza_l_alSelectedRows).Rows)
                    {
                        callaza_l_sID = "";
                        callaza_l_sID = callaza_l_DRow["Col4"].ToString();

                        callaza_l_sKOZ = "";
                        callaza_l_sKOZ = callaza_l_DRow["Col1"].ToString();

                        if (CALLAZA_m_ExistPouzitieOsoby(callaza_l_sKOZ))
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DeleteSelectedOsoba_01");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sKOZ);
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            break;
                        }

                        // The Col4 key goes through CALLAZA_m_DoplnNaPocetZnakov with length 8
                        // before it is used as the record key for the delete.
                        callaza_l_sID = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_sID, 8);

                        CALLAZA_RecordResult callaza_l_sErrMsg;
                        callaza_l_sErrMsg = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, callaza_l_sID);
                        if (callaza_l_sErrMsg.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }

                    CALLAZA_m_RefreshMatrix();
                }
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Runs the usage select with the escaped code and looks only at the first column of the
        /// first row. Any value other than the string "0" means in use, for example "3" gives true
        /// and "0" gives false. No rows gives false. The data supply is disposed in finally.
        /// Failures after it is obtained are rethrown with the form and method name prefixed.
        /// </summary>
        private bool CALLAZA_m_ExistPouzitieOsoby(string callaza_a_sKOZ)
        {
            bool callaza_l_bExistPouzitieOsoby = false;
            string callaza_l_sSql = callaza_i_sSelectOvereniePouzitiaOsoby.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(callaza_a_sKOZ));
            CALLAZA_DataSupply callaza_l_clsDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSql);
            try
            {
                if (callaza_l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bExistPouzitieOsoby = true;
                    }
                }
                return callaza_l_bExistPouzitieOsoby;
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ExistPouzitieOsoby :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_clsDS != null)
                {
                    callaza_l_clsDS.Dispose();
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal: a'b
        /// becomes a''b. Null is returned as null.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// The row argument is not read: the values come from the first selected matrix row. FDPKM
        /// is checked first, then FDPDM, FVINVIMP and FVTE. For FDPKM and FDPDM parents, the
        /// mandatory-item test and the last-change-date check must both pass. A failure there shows
        /// a message and keeps this form open. On success, this form closes. Exceptions are shown
        /// as a message, not rethrown.
        /// </summary>
        private void CALLAZA_m_HandleButton1(int callaza_a_iRow)
        {
            try
            {
                bool callaza_l_bSave = true;

                string callaza_l_sDatum = null;

                if (CALLAZA_p_ParentFormFDPKM != null || CALLAZA_p_ParentFormFDPDM != null)
                {
                    if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg))
                    {
                        callaza_l_sDatum = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectDatumPoslednejZmeny);

                        // Both sides are parsed as integers, so the converted date item and the
                        // select's first value must be digit strings in the same layout. A larger
                        // number is treated as a later date. A non-digit value throws, and the
                        // catch below reports it.
                        if (int.Parse(CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_ValueConverted) < int.Parse(callaza_l_sDatum))
                        {
                            callaza_l_bSave = false;
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleButton1_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_l_sDatum)), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                        }
                    }
                    else
                    {
                        callaza_l_bSave = false;
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }

                if (callaza_l_bSave)
                {
                    if (CALLAZA_p_ParentFormFDPKM != null)
                    {
                        CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ");
                        ArrayList callaza_l_alSelectedRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();

                        if (callaza_l_alSelectedRows.Count > 0)
                        {
                            // The entered date is copied first, then Col1 goes into EKOZ and Col2
                            // into EOZM on the parent.
                            CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value;

                            int callaza_l_iRow = (int)callaza_l_alSelectedRows[0];
                            string callaza_l_sHodnota = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_l_iRow);
                            CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = callaza_l_sHodnota;
                            callaza_l_sHodnota = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col2", callaza_l_iRow);
                            CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EOZM").CALLAZA_p_Value = callaza_l_sHodnota;

                            // A parent still in add mode is left in add mode; otherwise it is
                            // switched to update mode so the change can be saved.
                            if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
                            {
                                CALLAZA_p_ParentFormFDPKM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            // EKOZ and EOZM are cleared, and update mode is set, only when EKOZ
                            // held a value. A parent that was already empty is left unchanged.
                            if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value != "")
                            {
                                CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = "";
                                CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EOZM").CALLAZA_p_Value = "";
                                if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
                                {
                                    CALLAZA_p_ParentFormFDPKM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ");
                            ArrayList callaza_l_alSelectedRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();

                            if (callaza_l_alSelectedRows.Count > 0)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value;

                                int callaza_l_iRow = (int)callaza_l_alSelectedRows[0];
                                string callaza_l_sHodnota = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_l_iRow);
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = callaza_l_sHodnota;
                                callaza_l_sHodnota = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col2", callaza_l_iRow);
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EOZM").CALLAZA_p_Value = callaza_l_sHodnota;

                                if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
                                {
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_ModeUpdate();
                                }
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value != "")
                                {
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = "";
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EOZM").CALLAZA_p_Value = "";
                                    if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
                                    {
                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_ModeUpdate();
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (callaza_i_clsFVINVIMP != null)
                            {
                                CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ");
                                ArrayList callaza_l_alSelectedRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();
                                string callaza_l_KOZ = "";
                                if (callaza_l_alSelectedRows.Count > 0)
                                {
                                    int callaza_l_iRow = (int)callaza_l_alSelectedRows[0];
                                    string callaza_l_sHodnota = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_l_iRow);
                                    callaza_l_KOZ = callaza_l_sHodnota;
                                    callaza_i_clsFVINVIMP.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = callaza_l_KOZ;
                                    // Picking a row for FVINVIMP also empties EKUM. With no
                                    // selection, only EKOZ is cleared and EKUM keeps its value.
                                    callaza_i_clsFVINVIMP.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";
                                }
                                else
                                {
                                    callaza_i_clsFVINVIMP.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = "";
                                }
                            }
                            else
                            {
                                if (callaza_i_clsFVTE != null)
                                {
                                    CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMOZ");
                                    ArrayList callaza_l_alSelectedRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();

                                    if (callaza_l_alSelectedRows.Count > 0)
                                    {
                                        int callaza_l_iRow = (int)callaza_l_alSelectedRows[0];
                                        string callaza_l_sHodnota = callaza_l_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_l_iRow);
                                        callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = callaza_l_sHodnota;
                                    }
                                    else
                                    {
                                        callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = "";
                                    }
                                }
                            }
                        }
                    }

                    // Reached on every successful pick, including when none of the parent fields
                    // is set.
                    this.CALLAZA_p_SboForm.Close();
                }                
            }
            catch (Exception ex) { CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_HandleButton1 :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
        }

        /// <summary>
        /// Only columns present in the sort map are handled, which after a refresh means every
        /// matrix column. The same column as last time toggles its stored direction, and a
        /// different column starts Ascending. The sort is applied through the column title, and the
        /// new state is stored for the next double click. Returns false after showing a message if
        /// sorting throws.
        /// </summary>
        private bool CALLAZA_m_SortTable(ref ItemEvent pVal)
        {
            bool callaza_l_bResult = true;
            try
            {
                if (callaza_i_htMtxSort.ContainsKey(pVal.ColUID))
                {
                    callaza_i_sboMatrix.ClearSelections();

                    BoGridSortType callaza_l_sboSortType;
                    if (pVal.ColUID == callaza_i_sSortedCol)
                    {
                        callaza_l_sboSortType = (BoGridSortType)callaza_i_htMtxSort[pVal.ColUID];
                        if (callaza_l_sboSortType == BoGridSortType.gst_Ascending)
                        {
                            callaza_l_sboSortType = BoGridSortType.gst_Descending;
                        }
                        else
                        {
                            callaza_l_sboSortType = BoGridSortType.gst_Ascending;
                        }
                    }
                    else
                    {
                        callaza_l_sboSortType = BoGridSortType.gst_Ascending;
                    }

                    switch (pVal.ColUID)
                    {
                        case "Col11":
                            callaza_i_sboMatrix.Columns.Item(pVal.ColUID).TitleObject.Sort(callaza_l_sboSortType);
                            break;

                        default:
                            callaza_i_sboMatrix.Columns.Item(pVal.ColUID).TitleObject.Sort(callaza_l_sboSortType);
                            break;
                    }
                    callaza_i_htMtxSort[pVal.ColUID] = callaza_l_sboSortType;
                    callaza_i_sSortedCol = pVal.ColUID;
                }
            }
            catch (Exception ex)
            {
                callaza_l_bResult = false;
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SortTable :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            return callaza_l_bResult;
        }
                
        /// <summary>
        /// Called by the sort dialog with its matrix and two bound data sources. GetLineData loads
        /// each dialog row into those sources. The first holds a UID of a column in this form's
        /// matrix, and the second holds the direction: "2" means DESC and any other value means
        /// ASC. For example, rows (Col2, "2") and (Col1, "1") give Col2's bound alias followed by
        /// DESC, a comma, then Col1's alias followed by ASC. That text replaces the ORDER BY, and
        /// the list is reloaded.
        /// </summary>
        public void CALLAZA_m_SortTable996(SAPbouiCOM.Matrix callaza_a_sboMatrix996, SAPbouiCOM.UserDataSource callaza_a_sboUDS1, SAPbouiCOM.UserDataSource callaza_a_sboUDS2)
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                
                string callaza_l_sSort = "";
                string callaza_l_sItemSort;
                string callaza_l_sItemSortType;

                SAPbouiCOM.ValidValues callaza_l_sboCol1Vals = callaza_a_sboMatrix996.Columns.Item(1).ValidValues;
                int iRowCount = callaza_a_sboMatrix996.RowCount;
                for (int i = 1; i <= iRowCount; ++i)
                {
                    callaza_a_sboMatrix996.GetLineData(i);
                    // Rows whose value is empty or equals the first valid value of dialog column 1
                    // add nothing to the ORDER BY.
                    if (callaza_a_sboUDS1.ValueEx != "" && callaza_a_sboUDS1.ValueEx != callaza_l_sboCol1Vals.Item(0).Value) //preskoc prazdny zaznam     
                    {                                                                                            
                        callaza_l_sItemSort = callaza_i_sboMatrix.Columns.Item(callaza_a_sboUDS1.ValueEx).DataBind.Alias;    
                        callaza_l_sItemSortType = callaza_a_sboUDS2.ValueEx == "2" ? "DESC" : "ASC";

                        callaza_l_sSort += callaza_l_sItemSort + " " + callaza_l_sItemSortType + ",";
                    }
                }

                // Drops the trailing comma. If no row contributed, the string is empty and
                // Substring throws ArgumentOutOfRangeException. The catch then shows the message,
                // and the previous sort text stays in place.
                callaza_i_sSort = callaza_l_sSort.Substring(0, callaza_l_sSort.Length - 1);
                CALLAZA_m_RefreshMatrix();
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SortTable996 :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Unfreezing in finally keeps the form from staying frozen when the loop or the
                // reload throws.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }

        }
        #endregion privte metody
    }
}
