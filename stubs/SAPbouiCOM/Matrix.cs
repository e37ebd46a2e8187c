// Stand-in for the SAP Business One client UI API (SAPbouiCOM): Matrix (rows of cell values per column,
// 1-based rows, columns bound to user or DB data sources) and Grid (rows of its DataTable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    #region | Matrix |
    public class Matrix : IMatrix
    {
        internal readonly List<Dictionary<string, string>> callaza_i_Rows = new List<Dictionary<string, string>>();
        internal readonly List<int> callaza_i_Selected = new List<int>();
        internal readonly Dictionary<int, bool> callaza_i_RowEditable = new Dictionary<int, bool>();

        internal Matrix(Item callaza_a_Item)
        {
            Item = callaza_a_Item;
            Columns = new Columns(this);
            CommonSetting = new CommonSetting(this);
        }

        public Item Item { get; }
        public Columns Columns { get; }
        public CommonSetting CommonSetting { get; }
        public int RowCount => callaza_i_Rows.Count;
        public int VisualRowCount => callaza_i_Rows.Count;
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_None;

        #region | Cells |
        internal void callaza_m_CheckRow(int callaza_a_iRow)
        {
            // An out-of-range row throws InvalidOperationException here, while errors from the
            // SAPbouiCOM COM object reach .NET as COMException, so a handler that catches only
            // COMException will not see this one.
            if (callaza_a_iRow < 1 || callaza_a_iRow > callaza_i_Rows.Count) { throw new InvalidOperationException("Row - Invalid index: " + callaza_a_iRow + " (matrix " + Item.UniqueID + ", " + callaza_i_Rows.Count + " rows)"); }
        }

        internal string callaza_m_GetCell(string callaza_a_sCol, int callaza_a_iRow)
        {
            callaza_m_CheckRow(callaza_a_iRow);
            string callaza_loc_s;
            return callaza_i_Rows[callaza_a_iRow - 1].TryGetValue(callaza_a_sCol, out callaza_loc_s) ? callaza_loc_s : "";
        }

        internal void callaza_m_SetCell(string callaza_a_sCol, int callaza_a_iRow, string callaza_a_sValue)
        {
            callaza_m_CheckRow(callaza_a_iRow);
            callaza_i_Rows[callaza_a_iRow - 1][callaza_a_sCol] = callaza_a_sValue ?? "";
        }

        /// <summary>The specific of one cell: EditText, ComboBox or CheckBox reading and writing that cell.</summary>
        internal object callaza_m_CellSpecific(Column callaza_a_Col, int callaza_a_iRow)
        {
            callaza_m_CheckRow(callaza_a_iRow);
            Func<string> callaza_loc_Get = () => callaza_m_GetCell(callaza_a_Col.UniqueID, callaza_a_iRow);
            Action<string> callaza_loc_Set = v => callaza_m_SetCell(callaza_a_Col.UniqueID, callaza_a_iRow, v);
            switch (callaza_a_Col.Type)
            {
                case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(Item, callaza_loc_Get, callaza_loc_Set, callaza_a_Col.ValidValues);
                case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(Item, callaza_loc_Get, callaza_loc_Set) { ValOn = callaza_a_Col.ValOn, ValOff = callaza_a_Col.ValOff };
                default: return new EditText(Item, callaza_loc_Get, callaza_loc_Set);
            }
        }

        public object GetCellSpecific(object ColumnUID, int RowIndex) => callaza_m_CellSpecific(Columns.Item(ColumnUID), RowIndex);

        internal bool callaza_m_IsRowEditable(int callaza_a_iRow)
        {
            bool callaza_loc_b;
            return !callaza_i_RowEditable.TryGetValue(callaza_a_iRow, out callaza_loc_b) || callaza_loc_b;
        }
        #endregion

        #region | Rows |
        public void AddRow(int RowCount = 1, int Position = -1)
        {
            int callaza_loc_iAt = Position < 0 || Position > callaza_i_Rows.Count ? callaza_i_Rows.Count : Position;
            for (int i = 0; i < RowCount; i++)
            {
                // as in the client, a new row takes the values of the user data sources its columns are bound to
                var callaza_loc_Row = new Dictionary<string, string>();
                foreach (Column callaza_loc_Col in Columns.callaza_i_List)
                {
                    UserDataSource callaza_loc_uds = callaza_m_Uds(callaza_loc_Col);
                    if (callaza_loc_uds != null) { callaza_loc_Row[callaza_loc_Col.UniqueID] = callaza_loc_uds.ValueEx; }
                }
                callaza_i_Rows.Insert(callaza_loc_iAt + i, callaza_loc_Row);
            }
            for (int i = 0; i < callaza_i_Selected.Count; i++) { if (callaza_i_Selected[i] > callaza_loc_iAt) { callaza_i_Selected[i] += RowCount; } }
        }

        public void DeleteRow(int RowIndex)
        {
            callaza_m_CheckRow(RowIndex);
            callaza_i_Rows.RemoveAt(RowIndex - 1);
            callaza_i_Selected.Remove(RowIndex);
            for (int i = 0; i < callaza_i_Selected.Count; i++) { if (callaza_i_Selected[i] > RowIndex) { callaza_i_Selected[i]--; } }
        }

        public void Clear()
        {
            callaza_i_Rows.Clear();
            callaza_i_Selected.Clear();
            callaza_i_RowEditable.Clear();
        }
        #endregion

        #region | Data sources |
        /// <summary>Copies the row's cells into the data sources its columns are bound to (DB: record RowIndex-1).</summary>
        public void GetLineData(int RowIndex)
        {
            callaza_m_CheckRow(RowIndex);
            foreach (Column callaza_loc_Col in Columns.callaza_i_List.Where(c => c.DataBind.DataBound))
            {
                string callaza_loc_sValue = callaza_m_GetCell(callaza_loc_Col.UniqueID, RowIndex);
                UserDataSource callaza_loc_uds = callaza_m_Uds(callaza_loc_Col);
                if (callaza_loc_uds != null) { callaza_loc_uds.ValueEx = callaza_loc_sValue; }
                DBDataSource callaza_loc_ds = callaza_m_Dbds(callaza_loc_Col);
                if (callaza_loc_ds != null) { callaza_loc_ds.SetValue(callaza_loc_Col.DataBind.Alias, RowIndex - 1, callaza_loc_sValue); }
            }
        }

        /// <summary>Copies the bound data sources' values into the row's cells.</summary>
        public void SetLineData(int RowIndex)
        {
            callaza_m_CheckRow(RowIndex);
            foreach (Column callaza_loc_Col in Columns.callaza_i_List.Where(c => c.DataBind.DataBound))
            {
                UserDataSource callaza_loc_uds = callaza_m_Uds(callaza_loc_Col);
                if (callaza_loc_uds != null) { callaza_m_SetCell(callaza_loc_Col.UniqueID, RowIndex, callaza_loc_uds.ValueEx); }
                DBDataSource callaza_loc_ds = callaza_m_Dbds(callaza_loc_Col);
                if (callaza_loc_ds != null && RowIndex - 1 < callaza_loc_ds.Size) { callaza_m_SetCell(callaza_loc_Col.UniqueID, RowIndex, callaza_loc_ds.GetValue(callaza_loc_Col.DataBind.Alias, RowIndex - 1)); }
            }
        }

        /// <summary>One row per record of the DB data source the columns are bound to.</summary>
        public void LoadFromDataSource()
        {
            List<Column> callaza_loc_DbCols = Columns.callaza_i_List.Where(c => callaza_m_Dbds(c) != null).ToList();
            if (callaza_loc_DbCols.Count == 0) { return; }
            int callaza_loc_iSize = callaza_m_Dbds(callaza_loc_DbCols[0]).Size;
            Clear();
            AddRow(callaza_loc_iSize);
            for (int r = 1; r <= callaza_loc_iSize; r++) { SetLineData(r); }
        }

        /// <summary>
        /// RefreshFromDB is ignored and the rows always come from the data sources as they stand,
        /// whereas the SAPbouiCOM method takes this flag to decide whether to re-read the database
        /// first.
        /// </summary>
        public void LoadFromDataSourceEx(bool RefreshFromDB = true) { LoadFromDataSource(); }

        /// <summary>Writes all rows back to the bound DB data source (record = row - 1).</summary>
        public void FlushToDataSource()
        {
            foreach (DBDataSource callaza_loc_ds in Columns.callaza_i_List.Select(callaza_m_Dbds).Where(d => d != null).Distinct())
            {
                callaza_loc_ds.Clear();
            }
            for (int r = 1; r <= callaza_i_Rows.Count; r++) { GetLineData(r); }
        }

        private UserDataSource callaza_m_Uds(Column callaza_a_Col)
        {
            if (!callaza_a_Col.DataBind.DataBound || !string.IsNullOrEmpty(callaza_a_Col.DataBind.TableName)) { return null; }
            return Item.callaza_i_Form.DataSources.UserDataSources.callaza_i_List.FirstOrDefault(u => u.UID == callaza_a_Col.DataBind.Alias);
        }

        private DBDataSource callaza_m_Dbds(Column callaza_a_Col)
        {
            if (!callaza_a_Col.DataBind.DataBound || string.IsNullOrEmpty(callaza_a_Col.DataBind.TableName)) { return null; }
            return Item.callaza_i_Form.DataSources.DBDataSources.callaza_m_Find(callaza_a_Col.DataBind.TableName);
        }
        #endregion

        #region | Selection |
        public void SelectRow(int Row, bool Select, bool MultiSelect)
        {
            callaza_m_CheckRow(Row);
            if (!Select) { callaza_i_Selected.Remove(Row); return; }
            if (!MultiSelect || SelectionMode == BoMatrixSelect.ms_Single) { callaza_i_Selected.Clear(); }
            if (!callaza_i_Selected.Contains(Row)) { callaza_i_Selected.Add(Row); }
        }

        public bool IsRowSelected(int Row) => callaza_i_Selected.Contains(Row);

        public void ClearSelections() { callaza_i_Selected.Clear(); }

        /// <summary>The next selected row after RowFrom (0: the first), -1 when none is left.</summary>
        public int GetNextSelectedRow(int RowFrom = 0, BoOrderType Type = BoOrderType.ot_SelectionOrder)
        {
            if (Type == BoOrderType.ot_RowOrder)
            {
                List<int> callaza_loc_Next = callaza_i_Selected.Where(r => r > RowFrom).ToList();
                return callaza_loc_Next.Count == 0 ? -1 : callaza_loc_Next.Min();
            }
            int callaza_loc_i = callaza_i_Selected.IndexOf(RowFrom);
            int callaza_loc_iNext = callaza_loc_i < 0 ? (RowFrom == 0 ? 0 : int.MaxValue) : callaza_loc_i + 1;
            return callaza_loc_iNext < callaza_i_Selected.Count ? callaza_i_Selected[callaza_loc_iNext] : -1;
        }
        #endregion

        /// <summary>
        /// Empty body, so column widths stay as set, unlike SAPbouiCOM, which resizes the matrix
        /// columns to fit their content.
        /// </summary>
        public void AutoResizeColumns() { }
    }

    public class Columns : IEnumerable
    {
        private readonly Matrix callaza_i_Matrix;
        internal readonly List<Column> callaza_i_List = new List<Column>();
        internal Columns(Matrix callaza_a_Matrix) { callaza_i_Matrix = callaza_a_Matrix; }

        public int Count => callaza_i_List.Count;

        public Column Add(string UniqueID, BoFormItemTypes ColType)
        {
            if (callaza_i_List.Any(c => c.UniqueID == UniqueID)) { throw new InvalidOperationException("Column - Already exists: " + UniqueID); }
            var callaza_loc_Col = new Column(callaza_i_Matrix, UniqueID, ColType);
            callaza_i_List.Add(callaza_loc_Col);
            return callaza_loc_Col;
        }

        public Column Item(object Index)
        {
            Column callaza_loc_Col = Index is int ? callaza_i_List.ElementAtOrDefault((int)Index) : callaza_i_List.FirstOrDefault(c => c.UniqueID == Convert.ToString(Index));
            if (callaza_loc_Col == null) { throw new InvalidOperationException("Column - Invalid column: " + Index + " (matrix " + callaza_i_Matrix.Item.UniqueID + ")"); }
            return callaza_loc_Col;
        }

        public IEnumerator GetEnumerator() => callaza_i_List.ToList().GetEnumerator();
    }

    public class Column
    {
        internal readonly Matrix callaza_i_Matrix;

        internal Column(Matrix callaza_a_Matrix, string callaza_a_sUID, BoFormItemTypes callaza_a_Type)
        {
            callaza_i_Matrix = callaza_a_Matrix;
            UniqueID = callaza_a_sUID;
            Type = callaza_a_Type;
            TitleObject = new ColumnTitle(this);
            Cells = new Cells(this);
        }

        public string UniqueID { get; }
        public BoFormItemTypes Type { get; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool RightJustified { get; set; }
        public bool DisplayDesc { get; set; }
        public bool AffectsFormMode { get; set; } = true;
        public string Description { get; set; } = "";
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;
        public ColumnTitle TitleObject { get; }
        public DataBind DataBind { get; } = new DataBind();
        public ValidValues ValidValues { get; } = new ValidValues();
        public Cells Cells { get; }
    }

    public class ColumnTitle
    {
        private readonly Column callaza_i_Column;
        internal ColumnTitle(Column callaza_a_Column) { callaza_i_Column = callaza_a_Column; }

        public string Caption { get; set; } = "";
        public bool Sortable { get; set; }

        /// <summary>Sorts the matrix rows by this column (numbers as numbers).</summary>
        public void Sort(BoGridSortType SortType)
        {
            Matrix m = callaza_i_Column.callaza_i_Matrix;
            string c = callaza_i_Column.UniqueID;
            Func<Dictionary<string, string>, string> v = r => { string s; return r.TryGetValue(c, out s) ? s : ""; };
            List<Dictionary<string, string>> callaza_loc_Sorted = SortType == BoGridSortType.gst_Descending
                ? m.callaza_i_Rows.OrderByDescending(v, callaza_SortComparer.Instance).ToList()
                : m.callaza_i_Rows.OrderBy(v, callaza_SortComparer.Instance).ToList();
            m.callaza_i_Rows.Clear();
            m.callaza_i_Rows.AddRange(callaza_loc_Sorted);
            m.callaza_i_Selected.Clear();
        }
    }

    internal class callaza_SortComparer : IComparer<string>
    {
        internal static readonly callaza_SortComparer Instance = new callaza_SortComparer();
        public int Compare(string x, string y)
        {
            double a, b;
            if (double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out b)) { return a.CompareTo(b); }
            return string.Compare(x, y, StringComparison.CurrentCulture);
        }
    }

    public class Cells
    {
        private readonly Column callaza_i_Column;
        internal Cells(Column callaza_a_Column) { callaza_i_Column = callaza_a_Column; }

        public int Count => callaza_i_Column.callaza_i_Matrix.RowCount;

        public Cell Item(int Index)
        {
            callaza_i_Column.callaza_i_Matrix.callaza_m_CheckRow(Index);
            return new Cell(callaza_i_Column, Index);
        }
    }

    public class Cell
    {
        private readonly Column callaza_i_Column;
        private readonly int callaza_i_iRow;
        internal Cell(Column callaza_a_Column, int callaza_a_iRow) { callaza_i_Column = callaza_a_Column; callaza_i_iRow = callaza_a_iRow; }

        public object Specific => callaza_i_Column.callaza_i_Matrix.callaza_m_CellSpecific(callaza_i_Column, callaza_i_iRow);

        /// <summary>Clicks the cell as a user would (et_CLICK ...; ct_Double: et_DOUBLE_CLICK).</summary>
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular, int Modifiers = 0)
        {
            Item callaza_loc_Item = callaza_i_Column.callaza_i_Matrix.Item;
            callaza_loc_Item.callaza_i_Form.callaza_i_App.callaza_m_Click(callaza_loc_Item.callaza_i_Form, callaza_loc_Item, callaza_i_iRow, callaza_i_Column.UniqueID, ClickType == BoCellClickType.ct_Double);
        }
    }

    public class CommonSetting
    {
        private readonly Matrix callaza_i_Matrix;
        internal CommonSetting(Matrix callaza_a_Matrix) { callaza_i_Matrix = callaza_a_Matrix; }

        public void SetRowEditable(int Row, bool Editable) { callaza_i_Matrix.callaza_i_RowEditable[Row] = Editable; }
        public bool GetRowEditable(int Row) => callaza_i_Matrix.callaza_m_IsRowEditable(Row);
        /// <summary>
        /// Empty body for both font color and font style: nothing is stored or shown, while
        /// SAPbouiCOM paints the cell with the given color or style.
        /// </summary>
        public void SetCellFontColor(int Row, int Column, int Color) { }
        public void SetCellFontStyle(int Row, int Column, BoFontStyle Style) { }
    }
    #endregion

    #region | Grid |
    public class Grid
    {
        private DataTable callaza_i_DataTable;
        private readonly Dictionary<string, GridColumn> callaza_i_Columns = new Dictionary<string, GridColumn>();

        internal Grid(Item callaza_a_Item)
        {
            Item = callaza_a_Item;
            Columns = new GridColumns(this);
            Rows = new GridRows(this);
        }

        public Item Item { get; }
        public GridColumns Columns { get; }
        public GridRows Rows { get; }
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_Single;

        public DataTable DataTable
        {
            get { return callaza_i_DataTable; }
            set { callaza_i_DataTable = value; Rows.SelectedRows.Clear(); }
        }

        /// <summary>The grid's columns: one a column of its data table (kept by name across queries).</summary>
        internal List<GridColumn> callaza_m_Columns()
        {
            var callaza_loc_List = new List<GridColumn>();
            if (callaza_i_DataTable == null) { return callaza_loc_List; }
            foreach (System.Data.DataColumn callaza_loc_dc in callaza_i_DataTable.callaza_i_Data.Columns)
            {
                GridColumn callaza_loc_Col;
                if (!callaza_i_Columns.TryGetValue(callaza_loc_dc.ColumnName, out callaza_loc_Col))
                {
                    callaza_loc_Col = new EditTextColumn(callaza_loc_dc.ColumnName);
                    callaza_loc_Col.TitleObject.callaza_i_Grid = this;
                    callaza_i_Columns[callaza_loc_dc.ColumnName] = callaza_loc_Col;
                }
                callaza_loc_List.Add(callaza_loc_Col);
            }
            return callaza_loc_List;
        }

        /// <summary>
        /// The grid row index is returned unchanged, while in SAPbouiCOM a grid row and its data
        /// table row can differ once rows are grouped or collapsed.
        /// </summary>
        public int GetDataTableRowIndex(int RowIndex) => RowIndex;
        /// <summary>
        /// Empty body, unlike SAPbouiCOM, which fits the grid columns to their content.
        /// </summary>
        public void AutoResizeColumns() { }
    }

    public class GridColumns : IEnumerable
    {
        private readonly Grid callaza_i_Grid;
        internal GridColumns(Grid callaza_a_Grid) { callaza_i_Grid = callaza_a_Grid; }

        public int Count => callaza_i_Grid.callaza_m_Columns().Count;

        public GridColumn Item(object Index)
        {
            List<GridColumn> callaza_loc_List = callaza_i_Grid.callaza_m_Columns();
            GridColumn callaza_loc_Col = Index is int ? callaza_loc_List.ElementAtOrDefault((int)Index) : callaza_loc_List.FirstOrDefault(c => c.UniqueID == Convert.ToString(Index));
            if (callaza_loc_Col == null) { throw new InvalidOperationException("Grid column not found: " + Index + " (grid " + callaza_i_Grid.Item.UniqueID + ")"); }
            return callaza_loc_Col;
        }

        public IEnumerator GetEnumerator() => callaza_i_Grid.callaza_m_Columns().GetEnumerator();
    }

    public class GridColumn
    {
        internal GridColumn(string callaza_a_sUID) { UniqueID = callaza_a_sUID; TitleObject = new GridColumnTitle { Caption = callaza_a_sUID, callaza_i_sColumn = callaza_a_sUID }; }

        public string UniqueID { get; }
        public GridColumnTitle TitleObject { get; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool RightJustified { get; set; }
        public string Description { get; set; } = "";
    }

    /// <summary>A grid column of edit-text type (every grid column of the stand-in is one).</summary>
    public class EditTextColumn : GridColumn
    {
        internal EditTextColumn(string callaza_a_sUID) : base(callaza_a_sUID) { }
        public string LinkedObjectType { get; set; } = "";
        public string ChooseFromListUID { get; set; } = "";
    }

    public class GridColumnTitle
    {
        internal Grid callaza_i_Grid;
        internal string callaza_i_sColumn = "";

        public string Caption { get; set; } = "";
        public bool Sortable { get; set; }

        /// <summary>Sorts the rows of the grid's data table by this column (numbers as numbers), as ColumnTitle.Sort does
        /// for a matrix: grid row i stays data table row i (GetDataTableRowIndex), the selection is cleared.</summary>
        public void Sort(BoGridSortType SortType)
        {
            System.Data.DataTable d = callaza_i_Grid.DataTable.callaza_i_Data;
            Func<System.Data.DataRow, string> v = r => callaza_Database.CALLAZA_m_ToString(r[callaza_i_sColumn]);
            List<System.Data.DataRow> callaza_loc_Sorted = SortType == BoGridSortType.gst_Descending
                ? d.Rows.Cast<System.Data.DataRow>().OrderByDescending(v, callaza_SortComparer.Instance).ToList()
                : d.Rows.Cast<System.Data.DataRow>().OrderBy(v, callaza_SortComparer.Instance).ToList();
            System.Data.DataTable callaza_loc_New = d.Clone();
            foreach (System.Data.DataRow r in callaza_loc_Sorted) { callaza_loc_New.ImportRow(r); }
            callaza_i_Grid.DataTable.callaza_i_Data = callaza_loc_New;
            callaza_i_Grid.Rows.SelectedRows.Clear();
        }
    }

    public class GridRows
    {
        private readonly Grid callaza_i_Grid;
        internal GridRows(Grid callaza_a_Grid) { callaza_i_Grid = callaza_a_Grid; }

        public int Count => callaza_i_Grid.DataTable == null ? 0 : callaza_i_Grid.DataTable.Rows.Count;
        public SelectedRows SelectedRows { get; } = new SelectedRows();
    }

    /// <summary>Selected grid rows (0-based row indexes), in selection order.</summary>
    public class SelectedRows
    {
        internal readonly List<int> callaza_i_List = new List<int>();

        public int Count => callaza_i_List.Count;
        public void Add(int RowIndex) { if (!callaza_i_List.Contains(RowIndex)) { callaza_i_List.Add(RowIndex); } }
        public void Remove(int RowIndex) { callaza_i_List.Remove(RowIndex); }
        public void Clear() { callaza_i_List.Clear(); }
        public int Item(object Index, BoOrderType OrderType = BoOrderType.ot_SelectionOrder)
        {
            List<int> callaza_loc_List = OrderType == BoOrderType.ot_RowOrder ? callaza_i_List.OrderBy(r => r).ToList() : callaza_i_List;
            return callaza_loc_List[Convert.ToInt32(Index)];
        }
    }
    #endregion
}
