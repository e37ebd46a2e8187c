/*
 * Provides a search dialog that lists the rows of one database table in the CALLAZA_MFIND matrix
 * and loads a chosen record into the form that opened it. CALLAZA_m_fndLoadRecords applies the
 * caller's captions, combo entries and column bindings, and then queries the table. Pressing Enter
 * in CALLAZA_EFIND, or the previous and next buttons, walks the loaded rows looking for a
 * case-insensitive prefix match on the field picked in CALLAZA_CFIND, and
 * callaza_i_iCurrentPosition keeps the last hit. Double-clicking the matrix or pressing
 * CALLAZA_BFIND looks up the selected key among the parent form's data rows and refreshes the
 * parent onto that row, with extra refresh steps for two known parent types.
 */
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbouiCOM;
using System;
using System.Collections;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Search dialog over one table: the caller sets the column captions, column mappings, table
    /// name and optional filter, then calls CALLAZA_m_fndLoadRecords before the user searches.
    /// </summary>
    public class CALLAZA_FIND : CALLAZA_Form
    {
        #region CALLAZA_m_SAP_B1_Completed_Code
        /// <summary>
        /// Add-on instance kept from the constructor; CALLAZA_p_AddOn and CALLAZA_p_Bussiness read
        /// through it.
        /// </summary>
        private CALLAZA.MAJETOK.CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Raw parent object; CALLAZA_m_SettingParentForms casts it into callaza_i_clsParentForm
        /// when its base type matches.
        /// </summary>
        private object callaza_i_oParentObject;
        private CALLAZA_Form callaza_i_clsParentForm;
        /// <summary>
        /// Full type name compared with the parent's direct base type.
        /// </summary>
        private string callaza_i_sFormBaseTypeFullName = "CALLAZA.Base.Form.CALLAZA_Form";
        #endregion

        #region CALLAZA_m_GeneroveNastavenie_01 OBSAH
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Captions for matrix columns 0 to 4 and labels of the CALLAZA_CFIND combo entries; an
        /// empty caption leaves the designed column title and adds no combo entry.
        /// </summary>
        private string callaza_i_sColNamePrimaryKey = string.Empty;
        private string callaza_i_sColName2 = string.Empty;
        private string callaza_i_sColName3 = string.Empty;
        private string callaza_i_sColName4 = string.Empty;
        private string callaza_i_sColName5 = string.Empty;
        /// <summary>
        /// Matrix column UID whose cell is read as the selected record's key, then compared with
        /// the values of the parent's primary key column.
        /// </summary>
        private string callaza_i_sColPrimaryKey = string.Empty;
        /// <summary>
        /// Table field names bound to matrix columns 0 to 4 and searched by CALLAZA_m_FindRecord;
        /// an empty mapping leaves that column unbound.
        /// </summary>
        private string callaza_i_sColMappingPrimaryKey = string.Empty;
        private string callaza_i_sColMapping2 = string.Empty;
        private string callaza_i_sColMapping3 = string.Empty;
        private string callaza_i_sColMapping4 = string.Empty;
        private string callaza_i_sColMapping5 = string.Empty;
        /// <summary>
        /// Table added as the form's DB data source and also used as the table in every column
        /// binding.
        /// </summary>
        private string callaza_i_sTableName = string.Empty;
        /// <summary>
        /// Optional equality filter; a condition is built only when both the field and the value
        /// are non-empty.
        /// </summary>
        private string callaza_i_sConditionField = string.Empty;
        private string callaza_i_sConditionValue = string.Empty;
        /// <summary>
        /// Key of the last selection, as read from the matrix cell.
        /// </summary>
        private string callaza_i_sPrimaryKey = string.Empty;
        #endregion

        #region CALLAZA_m_Find_Data
        /// <summary>
        /// Upper-cased search text, read again from CALLAZA_EFIND on every search step.
        /// </summary>
        private string callaza_i_sStartWith = string.Empty;

        /// <summary>
        /// Zero-based data source row of the last match; -1 means no match yet, so a forward search
        /// starts at row 0.
        /// </summary>
        private int callaza_i_iCurrentPosition = -1;
        /// <summary>
        /// Direction flags set by the start, next and previous handlers just before
        /// CALLAZA_m_FindRecord; each of those handlers sets one flag true and the other false.
        /// </summary>
        private bool callaza_i_bNext;
        private bool callaza_i_bPrevious;
        #endregion

        #region CALLAZA_m_SAP_B1_Completed_Code_01
        public CALLAZA_FIND(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_oParentObject = callaza_a_ParentObject;
            // Must run after the parent is stored, because it reads callaza_i_oParentObject.
            CALLAZA_m_SettingParentForms();
        }
        #endregion

        #region CALLAZA_m_Full_Constructor
        private void CALLAZA_m_SettingParentForms()
        {
            if (callaza_i_oParentObject != null)
            {
                // Only a parent whose direct base type is exactly CALLAZA_Form is kept; a parent that
                // derives from CALLAZA_Form through another class stays null, and selection then
                // cannot load a record into it.
                if (callaza_i_oParentObject.GetType().BaseType.FullName == callaza_i_sFormBaseTypeFullName)
                {
                    callaza_i_clsParentForm = (CALLAZA_Form)callaza_i_oParentObject;
                }
            }
        }
        #endregion

        #region CALLAZA_m_SAP_B1_Completed_Code_02
        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        #endregion

        #region CALLAZA_m_GeneroveNastavenie_01 OBSAH
        public string CALLAZA_p_fndColNamePrimaryKey
        {
            get { return callaza_i_sColNamePrimaryKey; }
            set { callaza_i_sColNamePrimaryKey = value; }
        }

        public string CALLAZA_p_fndColName2
        {
            get { return callaza_i_sColName2; }
            set { callaza_i_sColName2 = value; }
        }

        public string CALLAZA_p_fndColName3
        {
            get { return callaza_i_sColName3; }
            set { callaza_i_sColName3 = value; }
        }

        public string CALLAZA_p_fndColName4
        {
            get { return callaza_i_sColName4; }
            set { callaza_i_sColName4 = value; }
        }

        public string CALLAZA_p_fndColName5
        {
            get { return callaza_i_sColName5; }
            set { callaza_i_sColName5 = value; }
        }

        public string CALLAZA_p_fndColPrimaryKey
        {
            get { return callaza_i_sColPrimaryKey; }
            set { callaza_i_sColPrimaryKey = value; }
        }

        public string CALLAZA_p_fndColMappingPrimaryKey
        {
            get { return callaza_i_sColMappingPrimaryKey; }
            set { callaza_i_sColMappingPrimaryKey = value; }
        }

        public string CALLAZA_p_fndColMapping2
        {
            get { return callaza_i_sColMapping2; }
            set { callaza_i_sColMapping2 = value; }
        }

        public string CALLAZA_p_fndColMapping3
        {
            get { return callaza_i_sColMapping3; }
            set { callaza_i_sColMapping3 = value; }
        }

        public string CALLAZA_p_fndColMapping4
        {
            get { return callaza_i_sColMapping4; }
            set { callaza_i_sColMapping4 = value; }
        }

        public string CALLAZA_p_fndColMapping5
        {
            get { return callaza_i_sColMapping5; }
            set { callaza_i_sColMapping5 = value; }
        }

        public string CALLAZA_p_fndTableName
        {
            get { return callaza_i_sTableName; }
            set { callaza_i_sTableName = value; }
        }

        public string CALLAZA_p_fndConditionField
        {
            get { return callaza_i_sConditionField; }
            set { callaza_i_sConditionField = value; }
        }

        public string CALLAZA_p_fndConditionValue
        {
            get { return callaza_i_sConditionValue; }
            set { callaza_i_sConditionValue = value; }
        }
        #endregion

        #region CALLAZA_m_SAP_B1_Completed_Code_03
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Toolbar setup happens before the base load handler runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        #endregion

        #region CALLAZA_m_Event_Handlers
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Double-clicking a row loads it into the parent but leaves the dialog open.
                case "CALLAZA_MFIND":
                    CALLAZA_m_HandleMatrixSelection();
                    break;
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    // Loads the selection into the parent and then closes the dialog; the form
                    // closes even when no row is selected or no parent row matches.
                    case "CALLAZA_BFIND":
                        CALLAZA_m_HandleMatrixSelection();
                        this.CALLAZA_p_SboForm.Close();
                        break;
                    case "CALLAZA_BPR":
                        CALLAZA_m_FindingPrevious();
                        break;
                    case "CALLAZA_BNX":
                        CALLAZA_m_FindingNext();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and do not propagate; the finally block still calls
                // the base handler, which assigns BubbleEvent.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Every key press in the search box reaches CALLAZA_m_FindingStart, which acts
                // only on Enter.
                case "CALLAZA_EFIND":
                    CALLAZA_m_FindingStart(pVal);
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_Methodes
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Passes false for all six toolbar flags of the base form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Must be called after the properties are set. It adds the table as a data source, sets
        /// single selection, applies captions, combo entries and bindings, and only then queries
        /// and fills the matrix, so that the bound columns receive the rows.
        /// </summary>
        public void CALLAZA_m_fndLoadRecords()
        {
            Conditions oConditions = null;

            try
            {
                oConditions = CALLAZA_m_PrepareConditions();
                // Adds a data source for the table on each call; CALLAZA_m_FindRecord later reads
                // data source 0.
                DBDataSource dbds = this.CALLAZA_p_SboForm.DataSources.DBDataSources.Add(callaza_i_sTableName);
                CALLAZA_Matrix matrix = this.CALLAZA_p_Matrixes["CALLAZA_MFIND"];
                matrix.CALLAZA_m_SelectionModeSingle();
                CALLAZA_m_SetMatrixColumnNames(matrix);
                CALLAZA_m_SetComboBoxValues();
                CALLAZA_m_SetMatrixDBDatasources(matrix);
                // The form is frozen only around the query and the load so the grid repaints once;
                // finally unfreezes it even when the query throws.
                this.CALLAZA_p_SboForm.Freeze(true);
                try
                {
                    // oConditions is null when no filter field and value were configured.
                    dbds.Query(oConditions);
                    matrix.CALLAZA_p_SboMatrix.LoadFromDataSource();
                }
                finally
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Column positions 0 to 4 follow the order of the caption properties; each caption is
        /// applied only when it is set.
        /// </summary>
        private void CALLAZA_m_SetMatrixColumnNames(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            if (callaza_i_sColNamePrimaryKey != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[0].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColNamePrimaryKey;
            }
            if (callaza_i_sColName2 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[1].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName2;
            }
            if (callaza_i_sColName3 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[2].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName3;
            }
            if (callaza_i_sColName4 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[3].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName4;
            }
            if (callaza_i_sColName5 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[4].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName5;
            }
        }

        private void CALLAZA_m_SetComboBoxValues()
        {
            if (callaza_i_sColNamePrimaryKey != string.Empty)
            {
                // Combo box values "0" to "4" are the column indexes that CALLAZA_m_GetFieldName maps
                // back to a field name.
                this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("0", callaza_i_sColNamePrimaryKey);
            }
            if (callaza_i_sColName2 != string.Empty)
            {
                this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("1", callaza_i_sColName2);
            }
            if (callaza_i_sColName3 != string.Empty)
            {
                this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("2", callaza_i_sColName3);
            }
            if (callaza_i_sColName4 != string.Empty)
            {
                this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("3", callaza_i_sColName4);
            }
            if (callaza_i_sColName5 != string.Empty)
            {
                this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("4", callaza_i_sColName5);
            }

            // The search field defaults to entry 0, the primary key column.
            this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_Value = "0";
        }

        /// <summary>
        /// Binds each column to its table field; the binding has to precede LoadFromDataSource in
        /// CALLAZA_m_fndLoadRecords.
        /// </summary>
        private void CALLAZA_m_SetMatrixDBDatasources(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            if (callaza_i_sColMappingPrimaryKey != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[0].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMappingPrimaryKey);
            }
            if (callaza_i_sColMapping2 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[1].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping2);
            }
            if (callaza_i_sColMapping3 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[2].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping3);
            }
            if (callaza_i_sColMapping4 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[3].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping4);
            }
            if (callaza_i_sColMapping5 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[4].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping5);
            }
        }

        /// <summary>
        /// Returns null unless both the condition field and the value are set. Otherwise it builds
        /// one equality condition; for example, field F with value 10 keeps only the rows where F
        /// equals 10.
        /// </summary>
        private Conditions CALLAZA_m_PrepareConditions()
        {
            Conditions oConditions = null;

            try
            {
                if (callaza_i_sConditionField != string.Empty && callaza_i_sConditionValue != string.Empty)
                {
                    oConditions = new Conditions();
                    Condition oCondition = oConditions.Add();
                    oCondition.Alias = callaza_i_sConditionField;
                    oCondition.Operation = BoConditionOperation.co_EQUAL;
                    oCondition.CondVal = callaza_i_sConditionValue;
                }
            }
            catch (Exception e)
            {
                oConditions = null;
                throw e;
            }

            return oConditions;
        }

        /// <summary>
        /// Uses only the first selected row. It reads that row's key from column
        /// callaza_i_sColPrimaryKey and scans the parent's data supply rows in order for the first
        /// row whose primary-key item value is equal. Nothing changes when no row is selected, no
        /// parent form is known or no row matches.
        /// </summary>
        private void CALLAZA_m_HandleMatrixSelection()
        {
            CALLAZA_Matrix matrix = this.CALLAZA_p_Matrixes["CALLAZA_MFIND"];
            ArrayList rows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, matrix.CALLAZA_p_SboMatrix);
            if (rows.Count > 0)
            {
                // Row index as returned by the business helper, passed unchanged to the cell
                // reader.
                int row = (int)rows[0];
                callaza_i_sPrimaryKey = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(this.CALLAZA_p_SboForm, matrix.CALLAZA_p_SboMatrix, callaza_i_sColPrimaryKey, row);
                if (callaza_i_clsParentForm != null && callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                {
                    foreach (CALLAZA_Row dataRow in callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                    {
                        // The comparison is exact, ordinal string equality, so it is
                        // case-sensitive.
                        if (dataRow.CALLAZA_p_Columns[callaza_i_clsParentForm.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == callaza_i_sPrimaryKey)
                        {
                            // The parent is frozen while its items are refreshed, so its several
                            // dependent updates repaint once.
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(true);
                            // Loads the matched row's values into the parent's items, using the
                            // row's data supply index.
                            callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(dataRow.CALLAZA_p_Index);
                            string sFormFullName = callaza_i_clsParentForm.GetType().FullName;
                            // Two known parent types need extra recalculation after the item
                            // refresh; any other parent gets only the generic refresh.
                            switch (sFormFullName)
                            {
                                case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                                    CALLAZA_FDPDM dpdm = (CALLAZA_FDPDM)callaza_i_clsParentForm;
                                    dpdm.CALLAZA_m_PridajKodMenyItems();
                                    dpdm.CALLAZA_m_HandleStrediska(false);
                                    dpdm.CALLAZA_m_DobaOdpisovania();
                                    dpdm.CALLAZA_m_ResetMatrixes();
                                    // Label CALLAZA_LVK is shown only when CALLAZA_EDVM has a
                                    // non-empty converted value.
                                    dpdm.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = dpdm.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "";
                                    break;
                                case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                                    CALLAZA_FDPKM dpkm = (CALLAZA_FDPKM)callaza_i_clsParentForm;
                                    dpkm.CALLAZA_m_HandleStrediska(false);
                                    dpkm.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = dpkm.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "";
                                    break;
                                default:
                                    break;
                            }
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(false);
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Update();
                            // Stops at the first matching row, so later rows with the same key are
                            // never loaded.
                            return;
                        }
                    }
                }
            }
        }

        private void CALLAZA_m_FindingStart(ItemEvent pVal)
        {
            // 13 is the Enter character; any other key leaves the search state unchanged.
            if (pVal.CharPressed == 13)
            {
                // Resets the position so that a new search always scans forward from the first
                // row.
                callaza_i_iCurrentPosition = -1;
                callaza_i_bNext = true;
                callaza_i_bPrevious = false;
                CALLAZA_m_FindRecord();
            }
        }

        /// <summary>
        /// Continues forward from the last match; if nothing has matched yet, position -1 makes the
        /// scan start at row 0.
        /// </summary>
        private void CALLAZA_m_FindingNext()
        {
            callaza_i_bNext = true;
            callaza_i_bPrevious = false;
            CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// Scans backward from the row before the last match; at position -1 or 0 there is no
        /// earlier row, so nothing happens.
        /// </summary>
        private void CALLAZA_m_FindingPrevious()
        {
            callaza_i_bNext = false;
            callaza_i_bPrevious = true;
            CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// Maps the combo value, which is a column index, to its bound table field; any unlisted
        /// value yields an empty string.
        /// </summary>
        private string CALLAZA_m_GetFieldName()
        {
            string sFieldName = string.Empty;

            switch (this.CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_Value)
            {
                case "0":
                    sFieldName = callaza_i_sColMappingPrimaryKey;
                    break;
                case "1":
                    sFieldName = callaza_i_sColMapping2;
                    break;
                case "2":
                    sFieldName = callaza_i_sColMapping3;
                    break;
                case "3":
                    sFieldName = callaza_i_sColMapping4;
                    break;
                case "4":
                    sFieldName = callaza_i_sColMapping5;
                    break;
            }

            return sFieldName;
        }

        /// <summary>
        /// Scans the data source in the chosen direction for the first row whose upper-cased field
        /// value starts with the upper-cased search text. On a hit it stores the zero-based
        /// position and selects the matching matrix row; otherwise the position and the selection
        /// stay unchanged. An empty search text matches every row.
        /// </summary>
        private void CALLAZA_m_FindRecord()
        {
            try
            {
                // Localized status text shown while the scan runs; CALLAZA_m_LoadingEnd in the
                // finally block closes it even when the scan fails.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_FindRecord_01");
                this.CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                int current = 0;
                string sFieldName = CALLAZA_m_GetFieldName();
                callaza_i_sStartWith = this.CALLAZA_p_Items["CALLAZA_EFIND"].CALLAZA_p_SboEditText.String.ToUpper();

                if (this.CALLAZA_p_SboForm.DataSources.DBDataSources.Count > 0)
                {
                    // Reads the first data source on the form, which is the one that
                    // CALLAZA_m_fndLoadRecords adds.
                    DBDataSource dbds = this.CALLAZA_p_SboForm.DataSources.DBDataSources.Item(0);
                    int size = dbds.Size;

                    if (callaza_i_bNext)
                    {
                        // Example: after a hit at row 3 of 10, next scans rows 4 to 9; after a hit
                        // on the last row there is nothing left to scan.
                        current = callaza_i_iCurrentPosition + 1;
                        if (current < size)
                        {
                            for (int i = current; i < size; i++)
                            {
                                if (dbds.GetValue(sFieldName, i).ToUpper().StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = i;
                                    // Matrix rows are 1-based, so data source row i is matrix row
                                    // i + 1; for example, row 0 selects matrix row 1. The
                                    // increment changes the loop variable, but break leaves the
                                    // loop at once.
                                    int row = ++i;
                                    // Selection moves to the hit, so CALLAZA_BFIND then acts on
                                    // that record.
                                    this.CALLAZA_p_Matrixes["CALLAZA_MFIND"].CALLAZA_p_SboMatrix.SelectRow(row, true, false);
                                    break;
                                }
                            }
                        }
                    }
                    else if (callaza_i_bPrevious)
                    {
                        // Example: after a hit at row 3, previous scans rows 2, 1 and 0 in that
                        // order.
                        current = callaza_i_iCurrentPosition - 1;
                        if (current >= 0)
                        {
                            for (int i = current; i >= 0; i--)
                            {
                                if (dbds.GetValue(sFieldName, i).ToUpper().StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = i;
                                    // Same 1-based conversion as in the forward scan.
                                    int row = ++i;
                                    this.CALLAZA_p_Matrixes["CALLAZA_MFIND"].CALLAZA_p_SboMatrix.SelectRow(row, true, false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }
        #endregion
    }
}
