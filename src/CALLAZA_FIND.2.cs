/*
 * Provides a search dialog over one database table. The caller sets the table, up to five column
 * captions and field mappings, an optional equality filter and the key column through the public
 * properties, then calls CALLAZA_m_fndLoadRecords to query the table into matrix "CALLAZA_MFIND"
 * and fill combo "CALLAZA_CFIND" with the captions. Pressing Enter in "CALLAZA_EFIND" starts a
 * case-insensitive prefix search in the field chosen in the combo, and the previous and next
 * buttons continue from the last hit through the shared callaza_i_iCurrentPosition and direction
 * flags. Choosing a row moves a matching parent form to that record and refreshes it.
 */
using System;
using System.Collections;
using System.Data;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FIND : CALLAZA_Form
    {
        /// <summary>
        /// Every setting starts empty, and the position starts at -1, meaning no hit yet. The
        /// parent reference has to be assigned before CALLAZA_m_SettingParentForms runs, because
        /// that method reads it.
        /// </summary>
        public CALLAZA_FIND(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The parent's direct base type name is compared with this string in
            // CALLAZA_m_SettingParentForms.
            callaza_i_sFormBaseTypeFullName = "CALLAZA.Base.Form.CALLAZA_Form";

            callaza_i_sErrMsg = string.Empty;

            // An empty caption leaves that matrix column's title unchanged and adds no combo entry
            // for it.
            callaza_i_sColNamePrimaryKey = string.Empty;
            callaza_i_sColName2 = string.Empty;
            callaza_i_sColName3 = string.Empty;
            callaza_i_sColName4 = string.Empty;
            callaza_i_sColName5 = string.Empty;

            // This is the matrix column UID passed to CALLAZA_m_GetMatrixCellValue to read the
            // chosen row's key.
            callaza_i_sColPrimaryKey = string.Empty;
            callaza_i_sColMappingPrimaryKey = string.Empty;

            // These are the database fields bound to matrix columns 1 to 4, and they are searched
            // when the combo selects them.
            callaza_i_sColMapping2 = string.Empty;
            callaza_i_sColMapping3 = string.Empty;
            callaza_i_sColMapping4 = string.Empty;
            callaza_i_sColMapping5 = string.Empty;

            callaza_i_sTableName = string.Empty;

            // A filter is built only when both the field and the value are non-empty.
            callaza_i_sConditionField = string.Empty;
            callaza_i_sConditionValue = string.Empty;

            callaza_i_sPrimaryKey = string.Empty;

            callaza_i_sStartWith = string.Empty;

            // With -1, a "next" search starts at row 0, and a "previous" search computes -2 and
            // finds nothing.
            callaza_i_iCurrentPosition = -1;

            //Odkaz na rodičovský CALLAZA_AddOn
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            //Odkaz na rodičovský formulár
            callaza_i_oParentObject = callaza_a_ParentObject;

            CALLAZA_m_SettingParentForms();
        }

        #region ProtectedMethods

        /// <summary>
        /// The parent is kept only when its direct base type is CALLAZA_Form. An object deriving
        /// through an intermediate class, or any other object, leaves callaza_i_clsParentForm
        /// unassigned here, and then a row selection does not navigate any parent.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (callaza_i_oParentObject != null && callaza_i_oParentObject.GetType().BaseType.FullName == callaza_i_sFormBaseTypeFullName)
            {
                //Priradenie formulára 
                callaza_i_clsParentForm = (CALLAZA_Form)callaza_i_oParentObject;
            }
        }
        #endregion

        #region PublicProperties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// This is the caption for matrix column 0 and for combo value "0". Captions are applied
        /// only inside CALLAZA_m_fndLoadRecords, so they must be set before that call.
        /// </summary>
        public string CALLAZA_p_fndColNamePrimaryKey
        {
            set
            {
                callaza_i_sColNamePrimaryKey = value;
            }

            get
            {
                return callaza_i_sColNamePrimaryKey;
            }
        }

        public string CALLAZA_p_fndColName2
        {
            set
            {
                callaza_i_sColName2 = value;
            }

            get
            {
                return callaza_i_sColName2;
            }
        }

        public string CALLAZA_p_fndColName3
        {
            set
            {
                callaza_i_sColName3 = value;
            }

            get
            {
                return callaza_i_sColName3;
            }
        }

        public string CALLAZA_p_fndColName4
        {
            set
            {
                callaza_i_sColName4 = value;
            }

            get
            {
                return callaza_i_sColName4;
            }
        }

        public string CALLAZA_p_fndColName5
        {
            set
            {
                callaza_i_sColName5 = value;
            }

            get
            {
                return callaza_i_sColName5;
            }
        }

        /// <summary>
        /// Set this to the matrix column UID, not the database field name, because it is used to
        /// read a matrix cell.
        /// </summary>
        public string CALLAZA_p_fndColPrimaryKey
        {
            set
            {
                callaza_i_sColPrimaryKey = value;
            }

            get
            {
                return callaza_i_sColPrimaryKey;
            }
        }

        /// <summary>
        /// This is the database field bound to matrix column 0 and searched for combo value "0".
        /// </summary>
        public string CALLAZA_p_fndColMappingPrimaryKey
        {
            set
            {
                callaza_i_sColMappingPrimaryKey = value;
            }

            get
            {
                return callaza_i_sColMappingPrimaryKey;
            }
        }

        public string CALLAZA_p_fndColMapping2
        {
            set
            {
                callaza_i_sColMapping2 = value;
            }

            get
            {
                return callaza_i_sColMapping2;
            }
        }

        public string CALLAZA_p_fndColMapping3
        {
            set
            {
                callaza_i_sColMapping3 = value;
            }

            get
            {
                return callaza_i_sColMapping3;
            }
        }

        public string CALLAZA_p_fndColMapping4
        {
            set
            {
                callaza_i_sColMapping4 = value;
            }

            get
            {
                return callaza_i_sColMapping4;
            }
        }

        public string CALLAZA_p_fndColMapping5
        {
            set
            {
                callaza_i_sColMapping5 = value;
            }

            get
            {
                return callaza_i_sColMapping5;
            }
        }

        /// <summary>
        /// This name is both the DBDataSource that is added and the table used in every column
        /// binding.
        /// </summary>
        public string CALLAZA_p_fndTableName
        {
            set
            {
                callaza_i_sTableName = value;
            }

            get
            {
                return callaza_i_sTableName;
            }
        }

        /// <summary>
        /// This is the database column alias compared with co_EQUAL against
        /// CALLAZA_p_fndConditionValue.
        /// </summary>
        public string CALLAZA_p_fndConditionField
        {
            set
            {
                callaza_i_sConditionField = value;
            }

            get
            {
                return callaza_i_sConditionField;
            }
        }

        public string CALLAZA_p_fndConditionValue
        {
            set
            {
                callaza_i_sConditionValue = value;
            }

            get
            {
                return callaza_i_sConditionValue;
            }
        }
        #endregion

        #region ProtectedOverrideMethods

        /// <summary>
        /// FormLoadEvent
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The toolbar is switched off before the base load handling runs.
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// DOUBLE_CLICK_BeforeActionFALSE
        /// </summary>
        /// <param name="pVal">The p val.</param>
        /// <param name="BubbleEvent">if set to <c>true</c> [bubble event].</param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // A double-click on the matrix applies the selection to the parent but leaves this
            // dialog open.
            if (pVal.ItemUID == "CALLAZA_MFIND")
            {
                this.CALLAZA_m_HandleMatrixSelection();
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// ITEM_PRESSED_BeforeActionTRUE
        /// </summary>
        /// <param name="pVal">The p val.</param>
        /// <param name="BubbleEvent">if set to <c>true</c> [bubble event].</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    // The find button applies the selection and then closes this dialog.
                    case "CALLAZA_BFIND":

                        this.CALLAZA_m_HandleMatrixSelection();
                        this.CALLAZA_p_SboForm.Close();

                        break;

                    case "CALLAZA_BPR":

                        // Previous and next continue from the last hit rather than restarting.
                        this.CALLAZA_m_FindingPrevious();
                        break;

                    case "CALLAZA_BNX":

                        this.CALLAZA_m_FindingNext();
                        break;

                }
            }
            catch (Exception p_ex)
            {
                // Errors are shown in a message box, and the finally block still calls the base
                // handler, so BubbleEvent is always assigned.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(p_ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// CALLAZA_m_KEY_DOWN_BeforeActionFALSE
        /// </summary>
        /// <param name="pVal">The p val.</param>
        /// <param name="BubbleEvent">if set to <c>true</c> [bubble event].</param>
        protected override void CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only the search field reacts here, and CALLAZA_m_FindingStart ignores every key
            // except Enter.
            if (pVal.ItemUID == "CALLAZA_EFIND")
            {
                this.CALLAZA_m_FindingStart(pVal);
            }

            base.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region PrivateMethods

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                #region Nastavenie menu

                #region Zrusenie povolenia pouzivania lista ikon
                // All six toolbar switches are passed as false.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                #endregion

                #endregion

            }
            catch (Exception p_Ex)
            {
                throw p_Ex;
            }
        }

        /// <summary>
        /// Nacitanie zaznamov
        /// </summary>
        public void CALLAZA_m_fndLoadRecords()
        {
            // The order matters here: the filter is built, the table's data source is added, then
            // captions, combo entries and column bindings are set, and only after that is the data
            // queried and loaded into the matrix, because LoadFromDataSource fills only the
            // columns bound beforehand.
            Conditions l_clsConditions = null;

            try
            {
                // Podmienky načítania dát
                l_clsConditions = this.CALLAZA_m_PrepareConditions();

                // CALLAZA_m_FindRecord later scans DBDataSources.Item(0), so searches run over the
                // form's first DB data source.
                DBDataSource l_clsDataSource = base.CALLAZA_p_SboForm.DataSources.DBDataSources.Add(callaza_i_sTableName);

                CALLAZA_Matrix l_clsMatrixFind = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MFIND");
                // Single selection ensures CALLAZA_m_HandleMatrixSelection sees at most one
                // meaningful selected row.
                l_clsMatrixFind.CALLAZA_m_SelectionModeSingle();

                this.CALLAZA_m_SetMatrixColumnNames(l_clsMatrixFind);
                this.CALLAZA_m_SetComboBoxValues();
                this.CALLAZA_m_SetMatrixDBDatasources(l_clsMatrixFind);

                // The unfreeze runs in finally, so the form is unfrozen even when the query throws.
                base.CALLAZA_p_SboForm.Freeze(true);
                try
                {
                    // l_clsConditions is null when no filter is configured.
                    l_clsDataSource.Query(l_clsConditions);

                    // Naplnenie matrixu
                    l_clsMatrixFind.CALLAZA_p_SboMatrix.LoadFromDataSource();
                }
                finally
                {
                    base.CALLAZA_p_SboForm.Freeze(false);
                }

            }
            catch (Exception p_Ex)
            {
                throw p_Ex;
            }
        }

        private void CALLAZA_m_SetMatrixColumnNames(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            // Caption slot n goes to matrix column index n-1, so the primary key title goes to
            // index 0 and caption 5 goes to index 4.
            if (callaza_i_sColNamePrimaryKey != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(0).CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColNamePrimaryKey;
            }
            if (callaza_i_sColName2 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(1).CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName2;
            }
            if (callaza_i_sColName3 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(2).CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName3;
            }
            if (callaza_i_sColName4 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(3).CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName4;
            }
            if (callaza_i_sColName5 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(4).CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName5;
            }
        }

        private void CALLAZA_m_SetComboBoxValues()
        {
            // The combo keys "0" to "4" equal the matrix column indexes and the cases in
            // CALLAZA_m_GetFieldName.
            if (callaza_i_sColNamePrimaryKey != string.Empty)
            {
                base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_SboComboBox.ValidValues.Add("0", callaza_i_sColNamePrimaryKey);
            }
            if (callaza_i_sColName2 != string.Empty)
            {
                base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_SboComboBox.ValidValues.Add("1", callaza_i_sColName2);
            }
            if (callaza_i_sColName3 != string.Empty)
            {
                base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_SboComboBox.ValidValues.Add("2", callaza_i_sColName3);
            }
            if (callaza_i_sColName4 != string.Empty)
            {
                base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_SboComboBox.ValidValues.Add("3", callaza_i_sColName4);
            }
            if (callaza_i_sColName5 != string.Empty)
            {
                base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_SboComboBox.ValidValues.Add("4", callaza_i_sColName5);
            }

            // The primary-key field becomes the default search field.
            base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_Value = "0";
        }

        private void CALLAZA_m_SetMatrixDBDatasources(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            // Each binding points at the data source named callaza_i_sTableName, which
            // CALLAZA_m_fndLoadRecords added just before.
            if (callaza_i_sColMappingPrimaryKey != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(0).CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMappingPrimaryKey);
            }
            if (callaza_i_sColMapping2 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(1).CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping2);
            }
            if (callaza_i_sColMapping3 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(2).CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping3);
            }
            if (callaza_i_sColMapping4 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(3).CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping4);
            }
            if (callaza_i_sColMapping5 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx.get_Item(4).CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping5);
            }
        }

        /// <summary>
        /// This returns null when the field or the value is empty. Otherwise it returns a single
        /// condition, for example field "X" equal to "5".
        /// </summary>
        private Conditions CALLAZA_m_PrepareConditions()
        {
            Conditions l_clsConditions = null;

            try
            {
                // Podmienka namiesto zložitého sql select statementu
                if (callaza_i_sConditionField != string.Empty && callaza_i_sConditionValue != string.Empty)
                {
                    l_clsConditions = new Conditions();
                    Condition l_clsCondition = l_clsConditions.Add();

                    l_clsCondition.Alias = callaza_i_sConditionField; // názov stĺpcu DB
                    l_clsCondition.Operation = BoConditionOperation.co_EQUAL;
                    l_clsCondition.CondVal = callaza_i_sConditionValue; // hodnota stĺpcu DB
                }
            }
            catch (Exception p_Ex)
            {
                l_clsConditions = null;

                throw p_Ex;
            }

            return l_clsConditions;
        }

        /// <summary>
        /// Only the first selected row is used. Its key cell is compared as a string with the
        /// parent's primary-key column in each row of the parent's data supply. On the first match
        /// the parent is frozen, its items are refreshed from that row index, extra steps run for
        /// its type, and the method then unfreezes, updates and returns. With no match, only
        /// callaza_i_sPrimaryKey changes.
        /// </summary>
        private void CALLAZA_m_HandleMatrixSelection()
        {
            CALLAZA_Matrix l_clsMatrixFind = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MFIND");
            ArrayList l_alSelectedRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(base.CALLAZA_p_SboForm, l_clsMatrixFind.CALLAZA_p_SboMatrix);

            if (l_alSelectedRows.Count > 0)
            {
                int l_iRowNum = ((int)l_alSelectedRows[0]);

                callaza_i_sPrimaryKey = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(base.CALLAZA_p_SboForm, l_clsMatrixFind.CALLAZA_p_SboMatrix, callaza_i_sColPrimaryKey, l_iRowNum);

                if (callaza_i_clsParentForm != null && callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                {
                    foreach (CALLAZA_Row l_clsRow in callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                    {
                        if (l_clsRow.CALLAZA_p_Columns[callaza_i_clsParentForm.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == callaza_i_sPrimaryKey)
                        {
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(true);
                            callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(l_clsRow.CALLAZA_p_Index);
                            // The switch is on the exact type name. Any other parent type gets
                            // only the item refresh.
                            switch(callaza_i_clsParentForm.GetType().FullName)
                            {
                                case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                                    CALLAZA_FDPDM l_clsFDX_FDPDM = (CALLAZA_FDPDM)callaza_i_clsParentForm;
                                    l_clsFDX_FDPDM.CALLAZA_m_PridajKodMenyItems();
                                    l_clsFDX_FDPDM.CALLAZA_m_HandleStrediska(false);
                                    l_clsFDX_FDPDM.CALLAZA_m_DobaOdpisovania();
                                    l_clsFDX_FDPDM.CALLAZA_m_ResetMatrixes();

                                    // Label "CALLAZA_LVK" is visible only when "CALLAZA_EDVM"
                                    // holds a non-empty converted value.
                                    l_clsFDX_FDPDM.CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (callaza_i_clsParentForm.CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "");
                                    break;
                                case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                                    CALLAZA_FDPKM l_clsCALLAZA_FDPKM = (CALLAZA_FDPKM)callaza_i_clsParentForm;
                                    l_clsCALLAZA_FDPKM.CALLAZA_m_HandleStrediska(false);

                                    l_clsCALLAZA_FDPKM.CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (callaza_i_clsParentForm.CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "");
                                    break;
                            }

                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(false);
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Update();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Character 13 is Enter. Setting the position to -1 and the direction to forward restarts
        /// the search from row 0 with the current text and field.
        /// </summary>
        private void CALLAZA_m_FindingStart(ItemEvent pVal)
        {
            if (pVal.CharPressed == 13)
            {
                callaza_i_iCurrentPosition = -1;
                callaza_i_bNext = true;
                callaza_i_bPrevious = false;

                this.CALLAZA_m_FindRecord();
            }
        }

        /// <summary>
        /// The scan continues after the last hit. If no search has been started yet, the position
        /// is -1, so it begins at row 0.
        /// </summary>
        private void CALLAZA_m_FindingNext()
        {
            callaza_i_bNext = true;
            callaza_i_bPrevious = false;

            this.CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// The scan goes backward from the row before the last hit. At position -1 or 0 it finds
        /// nothing.
        /// </summary>
        private void CALLAZA_m_FindingPrevious()
        {
            callaza_i_bNext = false;
            callaza_i_bPrevious = true;

            this.CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// The combo value picks the mapped database field. Any other value, or an empty combo,
        /// returns an empty string.
        /// </summary>
        private String CALLAZA_m_GetFieldName()
        {
            String l_sFieldName = string.Empty;

            switch (base.CALLAZA_p_Items.get_Item("CALLAZA_CFIND").CALLAZA_p_Value)
            {
                case "0":
                    l_sFieldName = callaza_i_sColMappingPrimaryKey;
                    break;
                case "1":
                    l_sFieldName = callaza_i_sColMapping2;
                    break;
                case "2":
                    l_sFieldName = callaza_i_sColMapping3;
                    break;
                case "3":
                    l_sFieldName = callaza_i_sColMapping4;
                    break;
                case "4":
                    l_sFieldName = callaza_i_sColMapping5;
                    break;
            }

            return l_sFieldName;
        }

        /// <summary>
        /// Both the search text and each cell value are uppercased, so the match is a
        /// case-insensitive prefix test, and an empty search text matches every row. When no row
        /// matches, the position and the matrix selection stay as they were.
        /// </summary>
        private void CALLAZA_m_FindRecord()
        {
            try
            {
                //Chybova hláška
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_FindRecord_01");

                //Początek procesu
                base.CALLAZA_m_LoadingBegin(this.callaza_i_sErrMsg);

                Int32 l_iNumRows = 0;
                String l_sFieldName = this.CALLAZA_m_GetFieldName();
                // The text is read from the edit control's String on each search, so changes typed
                // without pressing Enter still apply to previous and next.
                callaza_i_sStartWith = ((EditText)(base.CALLAZA_p_Items.get_Item("CALLAZA_EFIND").CALLAZA_p_SboItem.Specific)).String.ToUpper();

                // Without a loaded data source, nothing is searched.
                if (base.CALLAZA_p_SboForm.DataSources.DBDataSources.Count > 0)
                {
                    DBDataSource l_clsDBFind = base.CALLAZA_p_SboForm.DataSources.DBDataSources.Item(0);

                    Int32 l_iSize = l_clsDBFind.Size;

                    if (callaza_i_bNext)
                    {
                        // For example, if the last hit was row 3, the forward scan covers offsets
                        // 4 through Size-1.
                        l_iNumRows = callaza_i_iCurrentPosition + 1;
                        if (l_iNumRows < l_iSize)
                        {
                            for (Int32 i = l_iNumRows; i < l_iSize; i++)
                            {
                                if (l_clsDBFind.GetValue(l_sFieldName, i).ToUpper().StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = i;
                                    
                                    CALLAZA_Matrix l_clsMatrixFind = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MFIND");
                                    // Data source offsets are 0-based and matrix rows are 1-based,
                                    // so a hit at offset 6 stores position 6 and selects matrix
                                    // row 7. The increment only feeds this call, and break follows
                                    // it.
                                    l_clsMatrixFind.CALLAZA_p_SboMatrix.SelectRow(++i, true, false);
                                    break;
                                }
                            }
                        }
                    }
                    else
                        if (callaza_i_bPrevious)
                    {
                        // For example, if the last hit was row 6, the backward scan covers offsets
                        // 5 down to 0.
                        l_iNumRows = callaza_i_iCurrentPosition - 1;

                        if (l_iNumRows >= 0)
                        {
                            for (Int32 i = l_iNumRows; i >= 0; i--)
                            {
                                if (l_clsDBFind.GetValue(l_sFieldName, i).ToUpper().StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = i;
                                    
                                    CALLAZA_Matrix l_clsMatrixFind = base.CALLAZA_p_Matrixes.get_Item("CALLAZA_MFIND");
                                    // Offset i is selected as matrix row i+1, the same shift as in
                                    // the forward scan.
                                    l_clsMatrixFind.CALLAZA_p_SboMatrix.SelectRow(++i, true, false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception p_Ex)
            {
                throw p_Ex;
            }
            finally
            {
                //Koniec procesu
                base.CALLAZA_m_LoadingEnd();
            }
        }

        #endregion

    }
}
