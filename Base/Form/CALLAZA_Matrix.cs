/*
 * Wraps one SBO matrix and moves data between it and query results or System.Data tables. The
 * constructor takes a snapshot of the matrix columns. That snapshot decides which source columns
 * are written when filling, and which columns returned DataTables have. Filling appends one matrix
 * row per source row and writes each cell by column UID; cell reads and writes dispatch on the
 * cell's control type (edit text, combo, check box). Row numbers are 1-based throughout,
 * selections are made by scanning every row, and the converted variants pass values through
 * CALLAZA_Values.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using CALLAZA.Base.DataSupply;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Matica formy: plnenie zo selectu (stlpce vysledku podla UID stlpcov matice) alebo z DataTable,
    /// citanie a zapis buniek, vyber riadkov, zaznamy ako DataTable.
    /// </summary>
    public class CALLAZA_Matrix
    {
        #region | Fields |

        private readonly CALLAZA_Form callaza_i_clsForm;
        private readonly Item callaza_i_sboItem;
        private readonly Matrix callaza_i_sboMatrix;
        private readonly string callaza_i_sMatrixUID;
        /// <summary>
        /// Filled once in the constructor, so columns added to the matrix later are unknown to
        /// HasColumn, the index overloads and GetRecords.
        /// </summary>
        private readonly CALLAZA_ColumnsMtx callaza_i_clsColumnsMtx = new CALLAZA_ColumnsMtx();

        #endregion

        #region | Constructor |

        public CALLAZA_Matrix(CALLAZA_Form callaza_a_clsForm, Item callaza_a_sboItem)
        {
            this.callaza_i_clsForm = callaza_a_clsForm;
            this.callaza_i_sboItem = callaza_a_sboItem;
            this.callaza_i_sMatrixUID = callaza_a_sboItem.UniqueID;
            this.callaza_i_sboMatrix = (Matrix)callaza_a_sboItem.Specific;
            // Columns.Item takes a zero-based position here, and the snapshot keeps the matrix
            // column order.
            for (int i = 0; i < this.callaza_i_sboMatrix.Columns.Count; i++)
                this.callaza_i_clsColumnsMtx.CALLAZA_m_Add(new CALLAZA_ColumnMtx(this.callaza_i_sboMatrix.Columns.Item(i)));
        }

        #endregion

        #region | Properties |

        public Item CALLAZA_p_SboItem
        {
            get { return this.callaza_i_sboItem; }
        }

        public Matrix CALLAZA_p_SboMatrix
        {
            get { return this.callaza_i_sboMatrix; }
        }

        public string CALLAZA_p_MatrixUID
        {
            get { return this.callaza_i_sMatrixUID; }
        }

        public CALLAZA_ColumnsMtx CALLAZA_p_ColumnsMtx
        {
            get { return this.callaza_i_clsColumnsMtx; }
        }

        #endregion

        #region | Filling |

        /// <summary>
        /// Vymaze maticu a naplni ju vysledkom selectu.
        /// </summary>
        public void CALLAZA_m_SetMatrixFromDataSupply(string callaza_a_sSelect)
        {
            // The data supply is created here and disposed in finally even if filling throws; the
            // overload that takes a data supply leaves disposal to its caller.
            CALLAZA_DataSupply callaza_loc_clsDS = new CALLAZA_DataSupply(this.callaza_i_clsForm.CALLAZA_p_SboCompany, callaza_a_sSelect);
            try
            {
                this.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_clsDS);
            }
            finally
            {
                callaza_loc_clsDS.Dispose();
            }
        }

        public void CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_DataSupply callaza_a_clsDataSupply)
        {
            // This path always clears first, unlike the DataTable path, where clearing is
            // optional.
            this.callaza_i_sboMatrix.Clear();
            foreach (CALLAZA_Row callaza_loc_Row in callaza_a_clsDataSupply.CALLAZA_p_Rows)
            {
                // AddRow(1, -1) appends one row at the end, so RowCount read right after is the
                // new row's number; on a cleared matrix the rows get 1, 2, 3 and so on.
                this.callaza_i_sboMatrix.AddRow(1, -1);
                int callaza_loc_iRow = this.callaza_i_sboMatrix.RowCount;
                foreach (CALLAZA_Column callaza_loc_Column in callaza_loc_Row.CALLAZA_p_Columns)
                {
                    // Result columns whose name matches no matrix column UID are skipped silently,
                    // and matrix columns missing from the result stay empty.
                    if (this.CALLAZA_m_HasColumn(callaza_loc_Column.CALLAZA_p_Name))
                        this.CALLAZA_m_SetCellValue(callaza_loc_Column.CALLAZA_p_Name, callaza_loc_iRow, callaza_loc_Column.CALLAZA_p_Value);
                }
            }
        }

        /// <summary>
        /// Naplni maticu riadkami DataTable (stlpce podla UID stlpcov matice); true = matica sa najprv vymaze.
        /// </summary>
        public void CALLAZA_m_SetMatrixFromDataTable(DataTable callaza_a_dtData, bool callaza_a_bClear)
        {
            // The rows are copied into an array so both overloads share one filling routine; row
            // order is kept.
            DataRow[] callaza_loc_aRows = new DataRow[callaza_a_dtData.Rows.Count];
            callaza_a_dtData.Rows.CopyTo(callaza_loc_aRows, 0);
            this.CALLAZA_m_SetMatrixFromDataRows(callaza_loc_aRows, callaza_a_bClear);
        }

        public void CALLAZA_m_SetMatrixFromDataRows(DataRow[] callaza_a_aRows, bool callaza_a_bClear)
        {
            // With false, the new rows are appended after the existing ones.
            if (callaza_a_bClear)
                this.callaza_i_sboMatrix.Clear();
            foreach (DataRow callaza_loc_Row in callaza_a_aRows)
            {
                this.callaza_i_sboMatrix.AddRow(1, -1);
                int callaza_loc_iRow = this.callaza_i_sboMatrix.RowCount;
                foreach (DataColumn callaza_loc_Column in callaza_loc_Row.Table.Columns)
                {
                    // A DataColumn is written only when its ColumnName equals a matrix column UID
                    // exactly; CALLAZA_DataSupply.CALLAZA_m_ValueToString turns each cell object
                    // into text first.
                    if (this.CALLAZA_m_HasColumn(callaza_loc_Column.ColumnName))
                        this.CALLAZA_m_SetCellValue(callaza_loc_Column.ColumnName, callaza_loc_iRow,
                            CALLAZA_DataSupply.CALLAZA_m_ValueToString(callaza_loc_Row[callaza_loc_Column]));
                }
            }
        }

        public void CALLAZA_m_Clear()
        {
            this.callaza_i_sboMatrix.Clear();
        }

        /// <summary>
        /// Prekresli formu s maticou po zmenach.
        /// </summary>
        public void CALLAZA_m_Update()
        {
            // Updates the whole form, not just the matrix.
            this.callaza_i_clsForm.CALLAZA_p_SboForm.Update();
        }

        public void CALLAZA_m_AddRow()
        {
            this.callaza_i_sboMatrix.AddRow(1, -1);
        }

        public void CALLAZA_m_DeleteRow(int callaza_a_iRow)
        {
            // The row number goes straight to SBO, with no range check.
            this.callaza_i_sboMatrix.DeleteRow(callaza_a_iRow);
        }

        public int CALLAZA_m_RowsCount()
        {
            return this.callaza_i_sboMatrix.RowCount;
        }

        #endregion

        #region | Cells |

        /// <summary>
        /// Hodnota bunky (riadky od 1): edit text, vybrana hodnota comba, check box ValOn/ValOff.
        /// </summary>
        public string CALLAZA_m_GetCellValue(string callaza_a_sColumnUID, int callaza_a_iRow)
        {
            // Columns.Item takes the column UID, and Cells.Item takes the 1-based row number.
            object callaza_loc_oCell = this.callaza_i_sboMatrix.Columns.Item(callaza_a_sColumnUID).Cells.Item(callaza_a_iRow).Specific;
            if (callaza_loc_oCell is EditText)
                return ((EditText)callaza_loc_oCell).Value ?? "";
            if (callaza_loc_oCell is ComboBox)
            {
                ValidValue callaza_loc_sboSelected = ((ComboBox)callaza_loc_oCell).Selected;
                // A combo with no selection reads as "".
                return callaza_loc_sboSelected == null ? "" : callaza_loc_sboSelected.Value;
            }
            if (callaza_loc_oCell is CheckBox)
            {
                CheckBox callaza_loc_sboCheck = (CheckBox)callaza_loc_oCell;
                return callaza_loc_sboCheck.Checked ? callaza_loc_sboCheck.ValOn : callaza_loc_sboCheck.ValOff;
            }
            // Any other cell type reads as "".
            return "";
        }

        public string CALLAZA_m_GetCellValue(int callaza_a_iColumn, int callaza_a_iRow)
        {
            // The index is a zero-based position in the column snapshot, resolved to its UID
            // first.
            return this.CALLAZA_m_GetCellValue(this.callaza_i_clsColumnsMtx[callaza_a_iColumn].CALLAZA_p_ColumnUID, callaza_a_iRow);
        }

        /// <summary>
        /// Hodnota bunky v tvare pre databazu: datum "yyyyMMdd", cislo s bodkou.
        /// </summary>
        public string CALLAZA_m_GetCellValueConverted(string callaza_a_sColumnUID, int callaza_a_iRow)
        {
            string callaza_loc_sValue = this.CALLAZA_m_GetCellValue(callaza_a_sColumnUID, callaza_a_iRow);
            DateTime callaza_loc_dtValue;
            decimal callaza_loc_dValue;
            // A value counts as a date only if it has at least 8 characters, does not parse as a
            // decimal and does parse as a date; the decimal test comes first, so a value that
            // parses as a number never takes the date path.
            if (callaza_loc_sValue.Length >= 8 && !CALLAZA_Values.CALLAZA_m_TryDecimal(callaza_loc_sValue, out callaza_loc_dValue)
                && CALLAZA_Values.CALLAZA_m_TryDate(callaza_loc_sValue, out callaza_loc_dtValue))
                return CALLAZA_Values.CALLAZA_m_ToSboDate(callaza_loc_sValue);
            // Everything else, including plain text and "", goes through CALLAZA_m_ToSboNumber.
            return CALLAZA_Values.CALLAZA_m_ToSboNumber(callaza_loc_sValue);
        }

        public void CALLAZA_m_SetCellValue(string callaza_a_sColumnUID, int callaza_a_iRow, string callaza_a_sValue)
        {
            // Null is written as "".
            string callaza_loc_sValue = callaza_a_sValue ?? "";
            object callaza_loc_oCell = this.callaza_i_sboMatrix.Columns.Item(callaza_a_sColumnUID).Cells.Item(callaza_a_iRow).Specific;
            if (callaza_loc_oCell is EditText)
            {
                ((EditText)callaza_loc_oCell).Value = callaza_loc_sValue;
            }
            else if (callaza_loc_oCell is ComboBox)
            {
                ComboBox callaza_loc_sboCombo = (ComboBox)callaza_loc_oCell;
                // Select runs only when the value is among ValidValues; otherwise the combo keeps
                // its previous selection and nothing is raised, e.g. "" with no empty valid value
                // leaves the old choice.
                for (int i = 0; i < callaza_loc_sboCombo.ValidValues.Count; i++)
                {
                    if (callaza_loc_sboCombo.ValidValues.Item(i).Value == callaza_loc_sValue)
                    {
                        callaza_loc_sboCombo.Select(callaza_loc_sValue, BoSearchKey.psk_ByValue);
                        break;
                    }
                }
            }
            else if (callaza_loc_oCell is CheckBox)
            {
                CheckBox callaza_loc_sboCheck = (CheckBox)callaza_loc_oCell;
                // Checked only on an exact ValOn match; any other text unchecks.
                callaza_loc_sboCheck.Checked = callaza_loc_sValue == callaza_loc_sboCheck.ValOn;
            }
        }

        public void CALLAZA_m_SetCellValue(int callaza_a_iColumn, int callaza_a_iRow, string callaza_a_sValue)
        {
            // Zero-based position in the column snapshot, resolved to the UID.
            this.CALLAZA_m_SetCellValue(this.callaza_i_clsColumnsMtx[callaza_a_iColumn].CALLAZA_p_ColumnUID, callaza_a_iRow, callaza_a_sValue);
        }

        /// <summary>
        /// Hodnoty zadanych stlpcov (UID) jedneho riadku, v poradi stlpcov.
        /// </summary>
        public ArrayList CALLAZA_m_GetCellsValues(ArrayList callaza_a_alColumns, int callaza_a_iRow)
        {
            ArrayList callaza_loc_alValues = new ArrayList();
            foreach (object callaza_loc_oColumn in callaza_a_alColumns)
                callaza_loc_alValues.Add(this.CALLAZA_m_GetCellValue(callaza_loc_oColumn.ToString(), callaza_a_iRow));
            return callaza_loc_alValues;
        }

        /// <summary>
        /// Prvy riadok (od 1), v ktorom ma stlpec danu hodnotu; 0, ak taky nie je.
        /// </summary>
        public int CALLAZA_m_GetRowContainValue(string callaza_a_sColumnUID, string callaza_a_sValue)
        {
            // Reads every row in turn and compares strings exactly, so the cost grows with the row
            // count.
            for (int i = 1; i <= this.callaza_i_sboMatrix.RowCount; i++)
                if (this.CALLAZA_m_GetCellValue(callaza_a_sColumnUID, i) == callaza_a_sValue)
                    return i;
            // 0 works as "not found" because real rows start at 1.
            return 0;
        }

        #endregion

        #region | Selection |

        public void CALLAZA_m_SelectionModeAuto()
        {
            this.callaza_i_sboMatrix.SelectionMode = BoMatrixSelect.ms_Auto;
        }

        public void CALLAZA_m_SelectionModeSingle()
        {
            this.callaza_i_sboMatrix.SelectionMode = BoMatrixSelect.ms_Single;
        }

        public void CALLAZA_m_SelectionModeNone()
        {
            this.callaza_i_sboMatrix.SelectionMode = BoMatrixSelect.ms_None;
        }

        /// <summary>
        /// Cisla vybranych riadkov (od 1, int) v poradi riadkov.
        /// </summary>
        public ArrayList CALLAZA_m_GetSelectedRows()
        {
            ArrayList callaza_loc_alRows = new ArrayList();
            for (int i = 1; i <= this.callaza_i_sboMatrix.RowCount; i++)
                if (this.callaza_i_sboMatrix.IsRowSelected(i))
                    callaza_loc_alRows.Add(i);
            return callaza_loc_alRows;
        }

        /// <summary>
        /// Vyberie vsetky riadky, v ktorych ma stlpec danu hodnotu (predosly vyber sa zrusi).
        /// </summary>
        public void CALLAZA_m_SelectRowsEqualValue(string callaza_a_sColumnUID, string callaza_a_sValue)
        {
            // Clears the old selection, then calls SelectRow with multi-select true, so each match
            // is added to the selection instead of replacing it.
            this.callaza_i_sboMatrix.ClearSelections();
            for (int i = 1; i <= this.callaza_i_sboMatrix.RowCount; i++)
                if (this.CALLAZA_m_GetCellValue(callaza_a_sColumnUID, i) == callaza_a_sValue)
                    this.callaza_i_sboMatrix.SelectRow(i, true, true);
        }

        /// <summary>
        /// Vyberie prvy riadok s danou hodnotou stlpca (predosly vyber sa zrusi).
        /// </summary>
        public void CALLAZA_m_SelectRowContainValue(string callaza_a_sColumnUID, string callaza_a_sValue)
        {
            this.callaza_i_sboMatrix.ClearSelections();
            int callaza_loc_iRow = this.CALLAZA_m_GetRowContainValue(callaza_a_sColumnUID, callaza_a_sValue);
            if (callaza_loc_iRow > 0)
                this.callaza_i_sboMatrix.SelectRow(callaza_loc_iRow, true, false);
        }

        #endregion

        #region | Records |

        /// <summary>
        /// Vsetky riadky matice ako DataTable (stlpce = UID stlpcov matice).
        /// </summary>
        public DataTable CALLAZA_m_GetRecords()
        {
            return this.CALLAZA_m_GetRecordsTable(this.CALLAZA_m_AllRows(), false);
        }

        /// <summary>
        /// Zadane riadky (cisla od 1) ako DataTable.
        /// </summary>
        public DataTable CALLAZA_m_GetRecords(ArrayList callaza_a_alRows)
        {
            return this.CALLAZA_m_GetRecordsTable(callaza_a_alRows, false);
        }

        public DataTable CALLAZA_m_GetRecord(int callaza_a_iRow)
        {
            // A single row still gives a table with every snapshot column.
            return this.CALLAZA_m_GetRecordsTable(new ArrayList { callaza_a_iRow }, false);
        }

        /// <summary>
        /// Vsetky riadky s hodnotami v tvare pre databazu (datumy "yyyyMMdd", cisla s bodkou).
        /// </summary>
        public DataTable CALLAZA_m_GetRecordsConverted()
        {
            return this.CALLAZA_m_GetRecordsTable(this.CALLAZA_m_AllRows(), true);
        }

        private ArrayList CALLAZA_m_AllRows()
        {
            ArrayList callaza_loc_alRows = new ArrayList();
            for (int i = 1; i <= this.callaza_i_sboMatrix.RowCount; i++)
                callaza_loc_alRows.Add(i);
            return callaza_loc_alRows;
        }

        private DataTable CALLAZA_m_GetRecordsTable(ArrayList callaza_a_alRows, bool callaza_a_bConverted)
        {
            // The table is named after the matrix UID, and every column is typed string, including
            // date and number columns.
            DataTable callaza_loc_dtRecords = new DataTable(this.callaza_i_sMatrixUID);
            foreach (CALLAZA_ColumnMtx callaza_loc_Column in this.callaza_i_clsColumnsMtx)
                callaza_loc_dtRecords.Columns.Add(callaza_loc_Column.CALLAZA_p_ColumnUID, typeof(string));

            foreach (object callaza_loc_oRow in callaza_a_alRows)
            {
                // Convert.ToInt32 accepts boxed ints as well as numeric strings in the list.
                int callaza_loc_iRow = Convert.ToInt32(callaza_loc_oRow);
                DataRow callaza_loc_drRow = callaza_loc_dtRecords.NewRow();
                foreach (CALLAZA_ColumnMtx callaza_loc_Column in this.callaza_i_clsColumnsMtx)
                {
                    callaza_loc_drRow[callaza_loc_Column.CALLAZA_p_ColumnUID] = callaza_a_bConverted
                        ? this.CALLAZA_m_GetCellValueConverted(callaza_loc_Column.CALLAZA_p_ColumnUID, callaza_loc_iRow)
                        : this.CALLAZA_m_GetCellValue(callaza_loc_Column.CALLAZA_p_ColumnUID, callaza_loc_iRow);
                }
                // Rows come out in list order; a row number listed twice gives two identical rows.
                callaza_loc_dtRecords.Rows.Add(callaza_loc_drRow);
            }
            return callaza_loc_dtRecords;
        }

        /// <summary>
        /// Exact, case-sensitive match against the column snapshot taken in the constructor.
        /// </summary>
        private bool CALLAZA_m_HasColumn(string callaza_a_sColumnUID)
        {
            foreach (CALLAZA_ColumnMtx callaza_loc_Column in this.callaza_i_clsColumnsMtx)
                if (callaza_loc_Column.CALLAZA_p_ColumnUID == callaza_a_sColumnUID)
                    return true;
            return false;
        }

        #endregion
    }
}
