// Stand-in for the C1.Win.C1FlexGrid grid control, written from the callers in this tree only.
// A plain scrollable Control with its own cell store: rows and columns (the first Rows.Fixed rows
// and Cols.Fixed columns are headers; row 0 shows the column captions), unbound cells or cells bound
// to a DataTable/DataView, cell images, a selection (Row/Col to RowSel/ColSel, or flagged rows in
// ListBox mode), editing with a text box or the column's Editor control, add-new and delete rows,
// sorting, hit tests at the mouse, and a tab-separated text export for SaveExcel.
// With AllowAddNew, Rows.Count also counts one empty new-row line after the last row (setting
// Rows.Count sets the number of rows before it); a value entered there adds a row (AfterAddRow).
// Drawing stays plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes }
}

namespace C1.Win.C1FlexGrid
{
    using C1.Win.C1FlexGrid.Util.BaseControls;

    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black }
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Raised, Inset }
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }
    public enum HighLightEnum { Never, Always, WithFocus }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum SubtotalPositionEnum { AboveData, BelowData }
    public enum ShowThemedHeadersEnum { None, Rows, Columns, Both, Normal }
    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, Scale, Stretch, Tile, Hide, TileStretch }
    public enum HitTestTypeEnum { None, Cell, ColumnHeader, RowHeader }

    [Flags] public enum ClearFlags { Content = 1, Style = 2, UserData = 4, All = 7 }
    [Flags] public enum FileFlags { None = 0, IncludeFixedCells = 1, VisibleOnly = 2, SelectedRowsOnly = 4, AsDisplayed = 8 }
    [Flags] public enum EditFlags { None = 0, AutoSearch = 1, MultiCheck = 2, UseMnemonic = 4, All = 7 }
    [Flags] public enum ScrollFlags { None = 0, AlwaysVisible = 1, KeepMergedCells = 2, ScrollByRowColumn = 4, ShowScrollTips = 8 }
    [Flags] public enum SortFlags { None = 0, Ascending = 1, Descending = 2, AsDisplayed = 4, IgnoreCase = 8, UseColSort = 16 }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order)
        {
            Col = col;
            Order = order;
        }

        public int Col { get; }
        public SortFlags Order { get; set; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void SortColEventHandler(object sender, SortColEventArgs e);

    /// <summary>Given to OwnerDrawCell for each cell while DrawMode is OwnerDraw. A handler may
    /// change Style and call DrawCell; a cell the handler did not draw is drawn as usual.</summary>
    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGrid grid;
        internal bool Drawn;

        internal OwnerDrawCellEventArgs(C1FlexGrid grid, Graphics graphics, int row, int col, CellStyle style, Rectangle bounds, string text, Image image)
        {
            this.grid = grid;
            Graphics = graphics;
            Row = row;
            Col = col;
            Style = style;
            Bounds = bounds;
            Text = text;
            Image = image;
        }

        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public CellStyle Style { get; set; }
        public Rectangle Bounds { get; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public bool Handled { get; set; }

        public void DrawCell()
        {
            grid.PaintCell(Graphics, Row, Col, Bounds, Style, Text, Image);
            Drawn = true;
        }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

    public struct HitTestInfo
    {
        internal HitTestInfo(int row, int column, HitTestTypeEnum type)
        {
            Row = row;
            Column = column;
            Type = type;
        }

        public int Row { get; }
        public int Column { get; }
        public HitTestTypeEnum Type { get; }
    }

    public class CellStyle
    {
        internal CellStyle(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        /// <summary>
        /// Only BackColor, ForeColor and Font of a style affect drawing here. Format is stored, but
        /// cell text takes its format from Column.Format alone, unlike C1FlexGrid, where a style's
        /// Format formats the cells that use it.
        /// </summary>
        public string Format { get; set; }
    }

    public class CellStyleCollection : IEnumerable<CellStyle>
    {
        private readonly List<CellStyle> styles = new List<CellStyle>();

        public CellStyle this[string name]
        {
            get { return styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public int Count { get { return styles.Count; } }

        public CellStyle Add(string name)
        {
            CellStyle style = this[name];
            if (style != null) return style;
            style = new CellStyle(name);
            styles.Add(style);
            return style;
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Remove(string name)
        {
            CellStyle style = this[name];
            if (style != null) styles.Remove(style);
        }

        public IEnumerator<CellStyle> GetEnumerator() { return styles.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return styles.GetEnumerator(); }
    }

    /// <summary>A block of cells from (TopRow, LeftCol) to (BottomRow, RightCol).</summary>
    public struct CellRange
    {
        private readonly C1FlexGrid grid;

        internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2)
        {
            this.grid = grid;
            TopRow = Math.Min(r1, r2);
            BottomRow = Math.Max(r1, r2);
            LeftCol = Math.Min(c1, c2);
            RightCol = Math.Max(c1, c2);
        }

        public int TopRow { get; }
        public int BottomRow { get; }
        public int LeftCol { get; }
        public int RightCol { get; }
        public int r1 { get { return TopRow; } }
        public int r2 { get { return BottomRow; } }
        public int c1 { get { return LeftCol; } }
        public int c2 { get { return RightCol; } }
        public bool IsValid { get { return grid != null && TopRow >= 0 && LeftCol >= 0; } }

        /// <summary>
        /// Only the Content flag acts here, setting each cell in the block to null. Style and
        /// UserData do nothing, unlike C1FlexGrid, which clears those too.
        /// </summary>
        public void Clear(ClearFlags flags)
        {
            if (!IsValid || (flags & ClearFlags.Content) == 0) return;
            for (int r = TopRow; r <= BottomRow; r++)
                for (int c = LeftCol; c <= RightCol; c++)
                    grid.SetData(r, c, null);
        }
    }

    /// <summary>One grid row. Its cells are its own (unbound) or those of a DataRow (bound).</summary>
    public class Row
    {
        internal readonly C1FlexGrid Grid;
        internal DataRow Bound;
        internal readonly Dictionary<Column, object> Values = new Dictionary<Column, object>();
        internal readonly Dictionary<Column, Image> Images = new Dictionary<Column, Image>();
        internal bool SelectedFlag;
        private int height = -1;

        internal Row(C1FlexGrid grid)
        {
            Grid = grid;
        }

        public int Index { get { return Grid.Rows.IndexOf(this); } }

        public object this[int col]
        {
            get { return Grid.GetData(Index, col); }
            set { Grid.SetData(Index, col, value); }
        }

        public object this[string colName]
        {
            get { return Grid.GetData(Index, colName); }
            set { Grid.SetData(Index, colName, value); }
        }

        public bool Visible { get; set; } = true;
        public object UserData { get; set; }
        public CellStyle Style { get; set; }

        public int Height
        {
            get { return height < 0 ? Grid.Rows.DefaultSize : height; }
            set { height = value; Grid.LayoutChanged(); }
        }

        public int HeightDisplay { get { return Visible ? Math.Max(Height, Grid.Rows.MinSize) : 0; } }

        /// <summary>Top of the row in grid content coordinates.</summary>
        public int Top { get { return Grid.RowTop(Index); } }

        public int Bottom { get { return Top + HeightDisplay; } }

        public object DataSource { get { return Bound; } }

        public bool Selected
        {
            get { return Grid.IsRowSelected(this); }
            set
            {
                SelectedFlag = value;
                Grid.Invalidate();
            }
        }
    }

    public class Column
    {
        internal readonly C1FlexGrid Grid;
        internal string BoundField;
        private string caption;
        private int width = -1;
        private Control editor;

        internal Column(C1FlexGrid grid)
        {
            Grid = grid;
        }

        public string Name { get; set; } = string.Empty;

        public string Caption
        {
            get { return caption ?? Name; }
            set { caption = value; Grid.Invalidate(); }
        }

        public Type DataType { get; set; }
        public string Format { get; set; }
        public bool Visible { get; set; } = true;
        public bool AllowEditing { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public bool ImageAndText { get; set; } = true;
        public ImageAlignEnum ImageAlign { get; set; } = ImageAlignEnum.LeftCenter;
        public object UserData { get; set; }
        public CellStyle Style { get; set; }
        public int Index { get { return Grid.Cols.IndexOf(this); } }

        /// <summary>The control used to edit this column's cells (null: a text box).</summary>
        public Control Editor
        {
            get { return editor; }
            set { editor = value; if (value != null) Grid.AdoptEditor(value); }
        }

        public int Width
        {
            get { return width < 0 ? (Index < Grid.Cols.Fixed ? Math.Min(Grid.Cols.DefaultSize, 24) : Grid.Cols.DefaultSize) : width; }
            set { width = value; Grid.LayoutChanged(); }
        }

        /// <summary>The width on screen: 0 when hidden, and the last column may be stretched.</summary>
        public int WidthDisplay
        {
            get { return Grid.ColumnWidthDisplay(this); }
            set { Width = value; }
        }

        public object this[int row]
        {
            get { return Grid.GetData(row, Index); }
            set { Grid.SetData(row, Index, value); }
        }
    }

    public class RowCollection : IEnumerable<Row>
    {
        private readonly C1FlexGrid grid;
        internal readonly List<Row> List = new List<Row>();
        internal Row NewRow;
        private int fixedCount = 1;
        private int defaultSize = 20;
        private int minSize;

        internal RowCollection(C1FlexGrid grid)
        {
            this.grid = grid;
            NewRow = new Row(grid);
        }

        /// <summary>The number of rows, with the new-row line when AllowAddNew is on. Setting it
        /// sets the number of rows before that line.</summary>
        public int Count
        {
            get { return List.Count + (grid.AllowAddNew ? 1 : 0); }
            set
            {
                if (grid.IsBound) return;
                value = Math.Max(0, value);
                while (List.Count < value) List.Add(new Row(grid));
                if (List.Count > value) List.RemoveRange(value, List.Count - value);
                grid.StructureChanged();
            }
        }

        public int Fixed
        {
            get { return fixedCount; }
            set
            {
                fixedCount = Math.Max(0, value);
                while (List.Count < fixedCount) List.Insert(0, new Row(grid));
                grid.StructureChanged();
            }
        }

        /// <summary>
        /// Frozen rows are only stored here and scroll with the rest, unlike C1FlexGrid, which
        /// keeps them in view; Cols.Frozen behaves the same way here.
        /// </summary>
        public int Frozen { get; set; }

        public int DefaultSize
        {
            get { return defaultSize; }
            set { defaultSize = value; grid.LayoutChanged(); }
        }

        public int MinSize
        {
            get { return minSize; }
            set { minSize = value; grid.LayoutChanged(); }
        }

        public Row this[int index]
        {
            get
            {
                if (index >= 0 && index < List.Count) return List[index];
                if (grid.AllowAddNew && index == List.Count) return NewRow;
                throw new IndexOutOfRangeException("Row index " + index + " is out of range.");
            }
        }

        /// <summary>The rows that are selected (a copy, so rows may be removed while looping).</summary>
        public RowCollectionSelection Selected
        {
            get { return new RowCollectionSelection(List.Where(r => grid.IsRowSelected(r)).ToList()); }
        }

        public int IndexOf(Row row)
        {
            if (row == NewRow) return grid.AllowAddNew ? List.Count : -1;
            return List.IndexOf(row);
        }

        /// <summary>Appends one row before the new-row line and returns it.</summary>
        public Row Add()
        {
            Row row = grid.AddDataRow(List.Count);
            grid.StructureChanged();
            return row;
        }

        /// <summary>Appends count rows.</summary>
        public void Add(int count)
        {
            for (int i = 0; i < count; i++) grid.AddDataRow(List.Count);
            grid.StructureChanged();
        }

        /// <summary>Inserts a blank row at index; the rows from index on move down.</summary>
        public Row Insert(int index)
        {
            index = Math.Max(fixedCount, Math.Min(index, List.Count));
            Row row = grid.AddDataRow(index);
            grid.StructureChanged();
            return row;
        }

        /// <summary>Removes the row at index (the new-row line is not removed).</summary>
        public void Remove(int index)
        {
            if (index < 0 || index >= List.Count) return;
            grid.RemoveDataRow(List[index]);
            grid.StructureChanged();
        }

        public void Remove(Row row)
        {
            Remove(IndexOf(row));
        }

        public void RemoveRange(int index, int count)
        {
            int end = Math.Min(List.Count, index + count);
            for (int i = end - 1; i >= Math.Max(0, index); i--) grid.RemoveDataRow(List[i]);
            grid.StructureChanged();
        }

        public IEnumerator<Row> GetEnumerator()
        {
            var all = new List<Row>(List);
            if (grid.AllowAddNew) all.Add(NewRow);
            return all.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RowCollectionSelection : IEnumerable<Row>
    {
        private readonly List<Row> rows;

        internal RowCollectionSelection(List<Row> rows)
        {
            this.rows = rows;
        }

        public int Count { get { return rows.Count; } }
        public Row this[int index] { get { return rows[index]; } }
        public IEnumerator<Row> GetEnumerator() { return rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return rows.GetEnumerator(); }
    }

    public class ColumnCollection : IEnumerable<Column>
    {
        private readonly C1FlexGrid grid;
        internal readonly List<Column> List = new List<Column>();
        private int fixedCount = 1;
        private int defaultSize = 100;

        internal ColumnCollection(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return List.Count; }
            set
            {
                value = Math.Max(0, value);
                while (List.Count < value) List.Add(new Column(grid));
                if (List.Count > value) List.RemoveRange(value, List.Count - value);
                grid.StructureChanged();
            }
        }

        public int Fixed
        {
            get { return fixedCount; }
            set
            {
                fixedCount = Math.Max(0, value);
                while (List.Count < fixedCount) List.Insert(0, new Column(grid));
                grid.StructureChanged();
            }
        }

        public int Frozen { get; set; }

        public int DefaultSize
        {
            get { return defaultSize; }
            set { defaultSize = value; grid.LayoutChanged(); }
        }

        public Column this[int index] { get { return List[index]; } }

        /// <summary>The column with this Name (an exact match first, then ignoring case).</summary>
        public Column this[string name]
        {
            get
            {
                Column column = Find(name);
                if (column == null) throw new ArgumentException("Column '" + name + "' not found.");
                return column;
            }
        }

        internal Column Find(string name)
        {
            return List.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.Ordinal))
                ?? List.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        public int IndexOf(string name)
        {
            Column column = Find(name);
            return column == null ? -1 : List.IndexOf(column);
        }

        public int IndexOf(Column column)
        {
            return List.IndexOf(column);
        }

        public Column Add()
        {
            var column = new Column(grid);
            List.Add(column);
            grid.StructureChanged();
            return column;
        }

        public void Add(int count)
        {
            for (int i = 0; i < count; i++) List.Add(new Column(grid));
            grid.StructureChanged();
        }

        public Column Insert(int index)
        {
            var column = new Column(grid);
            List.Insert(Math.Max(0, Math.Min(index, List.Count)), column);
            grid.StructureChanged();
            return column;
        }

        public void Remove(int index)
        {
            if (index < 0 || index >= List.Count) return;
            List.RemoveAt(index);
            grid.StructureChanged();
        }

        public void Remove(Column column)
        {
            Remove(List.IndexOf(column));
        }

        public IEnumerator<Column> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class C1FlexGrid : ScrollableControl, ISupportInitialize
    {
        private object dataSource;
        private DataView view;
        private string columnInfo;
        private int row = -1, col = -1, rowSel = -1, colSel = -1;
        private SelectionModeEnum selectionMode = SelectionModeEnum.Default;
        private int updating;
        private bool allowAddNew;
        private readonly TextBox textEditor;
        private readonly HashSet<Control> adoptedEditors = new HashSet<Control>();
        private Control activeEditor;
        private int editRow = -1, editCol = -1;
        private bool finishing;
        private bool mouseSelecting;
        private SortFlags lastSortOrder = SortFlags.Descending;
        private int lastSortCol = -1;

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            Rows.Fixed = 1;
            Cols.Fixed = 1;
            BackColor = SystemColors.Window;
            AutoScroll = true;
            textEditor = new TextBox { Visible = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            AdoptEditor(textEditor);
        }

        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get; } = new CellStyleCollection();

        public event EventHandler SelChange;
        public event RowColEventHandler AfterEdit;
        public event RowColEventHandler AfterAddRow;
        public event RowColEventHandler BeforeDeleteRow;
        public event RowColEventHandler AfterDeleteRow;
        public event SortColEventHandler AfterSort;
        public event OwnerDrawCellEventHandler OwnerDrawCell;

        public bool AllowEditing { get; set; } = true;
        public bool AllowDelete { get; set; }
        /// <summary>
        /// AllowFiltering, AllowDragging, AllowMerging, AllowMergingFixed, AutoClipboard,
        /// ShowCellLabels, ShowErrors, FocusRect, VisualStyle, EditOptions, SubtotalPosition,
        /// ShowThemedHeaders, ScrollOptions and StyleInfo are only stored in this stub and change
        /// nothing. In C1FlexGrid they take effect: for example, AllowFiltering shows column
        /// filters, AllowDragging lets columns be dragged and AutoClipboard handles the copy and
        /// paste keys.
        /// </summary>
        public bool AllowFiltering { get; set; }
        public AllowDraggingEnum AllowDragging { get; set; }
        public AllowMergingEnum AllowMerging { get; set; }
        public AllowMergingEnum AllowMergingFixed { get; set; }
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public bool AutoClipboard { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public bool ExtendLastCol { get; set; }
        public bool ShowCellLabels { get; set; }
        public bool ShowErrors { get; set; }
        public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
        public VisualStyle VisualStyle { get; set; }
        public HighLightEnum HighLight { get; set; } = HighLightEnum.Always;
        public EditFlags EditOptions { get; set; }
        public SubtotalPositionEnum SubtotalPosition { get; set; }
        public ShowThemedHeadersEnum ShowThemedHeaders { get; set; }
        public DrawModeEnum DrawMode { get; set; }
        public ScrollFlags ScrollOptions { get; set; }
        public string StyleInfo { get; set; }
        public BorderStyleEnum BorderStyle { get; set; } = BorderStyleEnum.FixedSingle;

        public bool AllowAddNew
        {
            get { return allowAddNew; }
            set { allowAddNew = value; StructureChanged(); }
        }

        public SelectionModeEnum SelectionMode
        {
            get { return selectionMode; }
            set { selectionMode = value; Invalidate(); }
        }

        /// <summary>The column layout in the designer's text form: "count,fixed,...,width,Columns:i{Name:"..";Caption:"..";Width:n;}\t...".</summary>
        public string ColumnInfo
        {
            get { return columnInfo; }
            set
            {
                columnInfo = value;
                if (!string.IsNullOrEmpty(value)) ApplyColumnInfo(value);
            }
        }

        internal bool IsBound { get { return view != null; } }

        #region Data binding

        /// <summary>A DataTable, DataView or DataSet to show; null or "" clears the grid.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                FinishEditing();
                if (view != null) view.ListChanged -= ViewListChanged;
                dataSource = value;
                // Only a DataView, a DataTable (through its DefaultView) or a DataSet's first
                // table can be bound here. Any other object, such as a list or a BindingSource, is
                // handled like null and empties the data rows. C1FlexGrid, by contrast, binds to
                // other lists too and picks a DataSet table by DataMember.
                view = value as DataView ?? (value as DataTable)?.DefaultView
                    ?? ((value as DataSet)?.Tables.Count > 0 ? ((DataSet)value).Tables[0].DefaultView : null);
                if (view == null)
                {
                    if (Rows.List.Count > Rows.Fixed) Rows.List.RemoveRange(Rows.Fixed, Rows.List.Count - Rows.Fixed);
                    foreach (Column c in Cols.List) c.BoundField = null;
                    if (AutoGenerateColumns && Cols.List.Count > Cols.Fixed) Cols.List.RemoveRange(Cols.Fixed, Cols.List.Count - Cols.Fixed);
                    row = rowSel = Rows.List.Count > Rows.Fixed ? Rows.Fixed : -1;
                    StructureChanged();
                    return;
                }
                BindColumns();
                view.ListChanged += ViewListChanged;
                RebuildBoundRows();
                row = rowSel = Rows.List.Count > Rows.Fixed ? Rows.Fixed : -1;
                col = colSel = Cols.Count > Cols.Fixed ? Cols.Fixed : -1;
                StructureChanged();
            }
        }

        private void BindColumns()
        {
            DataTable table = view.Table;
            if (AutoGenerateColumns)
            {
                if (Cols.List.Count > Cols.Fixed) Cols.List.RemoveRange(Cols.Fixed, Cols.List.Count - Cols.Fixed);
                foreach (DataColumn dc in table.Columns)
                {
                    var column = new Column(this) { Name = dc.ColumnName, DataType = dc.DataType, BoundField = dc.ColumnName };
                    if (dc.Caption != dc.ColumnName) column.Caption = dc.Caption;
                    Cols.List.Add(column);
                }
            }
            else
            {
                foreach (Column column in Cols.List)
                    column.BoundField = table.Columns.Contains(column.Name) ? column.Name : null;
            }
        }

        private void RebuildBoundRows()
        {
            var old = new Dictionary<DataRow, Row>();
            for (int i = Rows.Fixed; i < Rows.List.Count; i++)
                if (Rows.List[i].Bound != null && !old.ContainsKey(Rows.List[i].Bound)) old[Rows.List[i].Bound] = Rows.List[i];
            if (Rows.List.Count > Rows.Fixed) Rows.List.RemoveRange(Rows.Fixed, Rows.List.Count - Rows.Fixed);
            foreach (DataRowView drv in view)
            {
                Row r;
                if (!old.TryGetValue(drv.Row, out r)) r = new Row(this) { Bound = drv.Row };
                Rows.List.Add(r);
            }
        }

        private void ViewListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { Invalidate(); return; }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                BindColumns();
            RebuildBoundRows();
            StructureChanged();
        }

        internal Row AddDataRow(int index)
        {
            if (view != null)
            {
                DataRow dr = view.Table.NewRow();
                view.Table.Rows.Add(dr);
                return Rows.List.FirstOrDefault(r => r.Bound == dr) ?? Rows.List[Rows.List.Count - 1];
            }
            var row = new Row(this);
            Rows.List.Insert(index, row);
            return row;
        }

        internal void RemoveDataRow(Row r)
        {
            if (r.Bound != null && view != null)
            {
                Rows.List.Remove(r);
                if (r.Bound.RowState != DataRowState.Deleted && r.Bound.RowState != DataRowState.Detached) r.Bound.Delete();
                return;
            }
            Rows.List.Remove(r);
        }

        #endregion

        #region Cells

        public object this[int row, int col]
        {
            get { return GetData(row, col); }
            set { SetData(row, col, value); }
        }

        public object this[int row, string colName]
        {
            get { return GetData(row, colName); }
            set { SetData(row, colName, value); }
        }

        public object GetData(int row, string colName)
        {
            return GetData(row, Cols[colName].Index);
        }

        public object GetData(int r, int c)
        {
            if (c < 0 || c >= Cols.Count || r < 0 || r >= Rows.Count) throw new IndexOutOfRangeException("Cell (" + r + "," + c + ") is out of range.");
            Row rowObj = Rows[r];
            Column column = Cols.List[c];
            if (r < Rows.Fixed)
            {
                if (r == 0 && !rowObj.Values.ContainsKey(column)) return column.Caption;
                return rowObj.Values.TryGetValue(column, out object v) ? v : null;
            }
            if (rowObj.Bound != null && column.BoundField != null)
            {
                if (rowObj.Bound.RowState == DataRowState.Deleted || rowObj.Bound.RowState == DataRowState.Detached) return null;
                object value = rowObj.Bound[column.BoundField];
                return value == DBNull.Value ? null : value;
            }
            return rowObj.Values.TryGetValue(column, out object local) ? local : null;
        }

        public bool SetData(int row, string colName, object value)
        {
            return SetData(row, Cols[colName].Index, value);
        }

        public bool SetData(int r, int c, object value)
        {
            if (c < 0 || c >= Cols.Count || r < 0 || r >= Rows.Count) throw new IndexOutOfRangeException("Cell (" + r + "," + c + ") is out of range.");
            Column column = Cols.List[c];
            if (r == Rows.List.Count)
            {
                // A value written into the new-row line makes it a row of its own.
                if (value == null) return true;
                AddDataRow(Rows.List.Count);
                StructureChanged();
            }
            Row rowObj = Rows.List[r];
            if (r == 0 && r < Rows.Fixed)
            {
                column.Caption = Convert.ToString(value);
                return true;
            }
            if (rowObj.Bound != null && column.BoundField != null && r >= Rows.Fixed)
            {
                rowObj.Bound[column.BoundField] = value ?? DBNull.Value;
            }
            else
            {
                rowObj.Values[column] = ConvertTo(value, column.DataType);
            }
            Invalidate();
            return true;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type == null || type == typeof(object) || type.IsInstanceOfType(value)) return value;
            try
            {
                if (value is string && ((string)value).Length == 0) return type == typeof(string) ? value : null;
                return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        /// <summary>The text a cell shows: its value with the column Format applied.</summary>
        public string GetDataDisplay(int r, int c)
        {
            object value = GetData(r, c);
            if (value == null) return string.Empty;
            string format = r >= Rows.Fixed ? Cols.List[c].Format : null;
            if (!string.IsNullOrEmpty(format) && value is IFormattable)
                return ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public void SetCellImage(int r, int c, Image image)
        {
            Row rowObj = Rows[r];
            Column column = Cols[c];
            if (image == null) rowObj.Images.Remove(column);
            else rowObj.Images[column] = image;
            Invalidate();
        }

        public Image GetCellImage(int r, int c)
        {
            return Rows[r].Images.TryGetValue(Cols[c], out Image image) ? image : null;
        }

        public void Clear()
        {
            Clear(ClearFlags.All);
        }

        public void Clear(ClearFlags flags)
        {
            // Content clears the unbound values and cell images of every row, fixed ones included;
            // bound cells keep their data. The Style and UserData flags are ignored, unlike
            // C1FlexGrid, which clears styles and user data for them.
            if ((flags & ClearFlags.Content) == 0) return;
            foreach (Row r in Rows.List)
            {
                r.Values.Clear();
                r.Images.Clear();
            }
            Invalidate();
        }

        /// <summary>The first row from startRow on whose cell in col equals text, or -1.</summary>
        public int FindRow(string text, int startRow, int col, bool caseSensitive)
        {
            return FindRow(text, startRow, col, caseSensitive, true, false);
        }

        public int FindRow(string text, int startRow, int col, bool caseSensitive, bool fullMatch, bool wrap)
        {
            StringComparison cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int count = Rows.List.Count;
            for (int i = Math.Max(0, startRow); i < count; i++)
            {
                string cell = GetDataDisplay(i, col);
                if (fullMatch ? string.Equals(cell, text, cmp) : cell.IndexOf(text ?? string.Empty, cmp) >= 0) return i;
            }
            if (wrap)
                for (int i = 0; i < Math.Min(startRow, count); i++)
                {
                    string cell = GetDataDisplay(i, col);
                    if (fullMatch ? string.Equals(cell, text, cmp) : cell.IndexOf(text ?? string.Empty, cmp) >= 0) return i;
                }
            return -1;
        }

        /// <summary>Sorts the rows by one column and raises AfterSort.</summary>
        public void Sort(SortFlags order, int col)
        {
            FinishEditing();
            if (col < 0 || col >= Cols.Count) return;
            // Of the sort flags, only Descending is read here; IgnoreCase, UseColSort and
            // AsDisplayed do nothing. Values of different types compare as text ignoring case.
            // C1FlexGrid, by contrast, honours those flags.
            bool descending = (order & SortFlags.Descending) != 0;
            Column column = Cols.List[col];
            if (view != null && column.BoundField != null)
            {
                view.Sort = "[" + column.BoundField.Replace("]", "\\]") + "]" + (descending ? " DESC" : " ASC");
            }
            else
            {
                List<Row> data = Rows.List.Skip(Rows.Fixed).ToList();
                Comparison<Row> compare = (a, b) => CompareValues(CellValue(a, column), CellValue(b, column));
                var sorted = data.Select((r, i) => new { r, i }).ToList();
                sorted.Sort((x, y) =>
                {
                    int res = compare(x.r, y.r);
                    if (descending) res = -res;
                    return res != 0 ? res : x.i.CompareTo(y.i);
                });
                Rows.List.RemoveRange(Rows.Fixed, data.Count);
                Rows.List.AddRange(sorted.Select(s => s.r));
                StructureChanged();
            }
            lastSortCol = col;
            lastSortOrder = descending ? SortFlags.Descending : SortFlags.Ascending;
            AfterSort?.Invoke(this, new SortColEventArgs(col, order));
        }

        private object CellValue(Row r, Column column)
        {
            if (r.Bound != null && column.BoundField != null) return r.Bound[column.BoundField];
            return r.Values.TryGetValue(column, out object v) ? v : null;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>Writes the cells as tab-separated text lines (the caption row first with IncludeFixedCells).</summary>
        public void SaveExcel(string fileName, FileFlags flags)
        {
            FinishEditing();
            // This stub writes plain UTF-8 text with tabs between cells, whatever the file name,
            // unlike C1FlexGrid, whose SaveExcel writes an Excel workbook. Of the flags only
            // IncludeFixedCells is read; hidden columns are always left out and hidden rows never
            // are.
            bool fixedCells = (flags & FileFlags.IncludeFixedCells) != 0;
            var text = new StringBuilder();
            for (int r = fixedCells ? 0 : Rows.Fixed; r < Rows.List.Count; r++)
            {
                var cells = new List<string>();
                for (int c = fixedCells ? 0 : Cols.Fixed; c < Cols.Count; c++)
                    if (Cols.List[c].Visible) cells.Add(GetDataDisplay(r, c).Replace('\t', ' ').Replace("\r", " ").Replace("\n", " "));
                text.AppendLine(string.Join("\t", cells));
            }
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        public void SaveExcel(string fileName)
        {
            SaveExcel(fileName, FileFlags.None);
        }

        #endregion

        #region Selection

        public int Row
        {
            get { return row; }
            set { SetSelection(value, col, IsSingleRowMode ? value : value, colSel); }
        }

        public int Col
        {
            get { return col; }
            set { SetSelection(row, value, rowSel, IsSingleCellMode ? value : colSel); }
        }

        public int RowSel
        {
            get { return rowSel; }
            set { SetSelection(IsSingleRowMode ? value : row, col, value, colSel); }
        }

        public int ColSel
        {
            get { return colSel; }
            set { SetSelection(row, col, rowSel, value); }
        }

        public int MouseRow { get; private set; } = -1;
        public int MouseCol { get; private set; } = -1;

        private bool IsSingleRowMode
        {
            get { return selectionMode == SelectionModeEnum.Row || selectionMode == SelectionModeEnum.ListBox || selectionMode == SelectionModeEnum.Cell; }
        }

        private bool IsSingleCellMode
        {
            get { return selectionMode == SelectionModeEnum.Cell; }
        }

        private bool IsRowMode
        {
            get { return selectionMode == SelectionModeEnum.Row || selectionMode == SelectionModeEnum.RowRange || selectionMode == SelectionModeEnum.ListBox; }
        }

        /// <summary>The selected block; in row modes it spans all columns after the fixed ones.</summary>
        public CellRange Selection
        {
            get
            {
                if (IsRowMode) return new CellRange(this, row, Cols.Count > Cols.Fixed ? Cols.Fixed : -1, rowSel, Cols.Count - 1);
                return new CellRange(this, row, col, rowSel, colSel);
            }
        }

        public void Select(int r, int c)
        {
            SetSelection(r, c, r, c);
            ShowCell(r, c);
        }

        public void Select(int r1, int c1, int r2, int c2)
        {
            SetSelection(r1, c1, r2, c2);
        }

        public CellRange GetCellRange(int r1, int c1, int r2, int c2)
        {
            return new CellRange(this, r1, c1, r2, c2);
        }

        private void SetSelection(int r, int c, int rs, int cs)
        {
            if (r == row && c == col && rs == rowSel && cs == colSel) return;
            FinishEditing();
            row = r;
            col = c;
            rowSel = rs;
            colSel = cs;
            Invalidate();
            SelChange?.Invoke(this, EventArgs.Empty);
        }

        internal bool IsRowSelected(Row r)
        {
            if (selectionMode == SelectionModeEnum.ListBox) return r.SelectedFlag;
            int index = Rows.IndexOf(r);
            if (index < Rows.Fixed || row < 0 || rowSel < 0) return false;
            if (selectionMode == SelectionModeEnum.Row || selectionMode == SelectionModeEnum.RowRange)
                return index >= Math.Min(row, rowSel) && index <= Math.Max(row, rowSel);
            return false;
        }

        private bool IsCellHighlighted(int r, int c)
        {
            if (HighLight == HighLightEnum.Never || (HighLight == HighLightEnum.WithFocus && !ContainsFocus)) return false;
            if (r < Rows.Fixed || c < Cols.Fixed) return false;
            if (IsRowMode) return IsRowSelected(Rows[r]);
            if (row < 0 || col < 0) return false;
            return r >= Math.Min(row, rowSel) && r <= Math.Max(row, rowSel) && c >= Math.Min(col, colSel) && c <= Math.Max(col, colSel);
        }

        #endregion

        #region Layout and hit tests

        internal void StructureChanged()
        {
            int count = Rows.Count;
            if (row >= count) row = count - 1;
            if (rowSel >= count) rowSel = count - 1;
            if (col >= Cols.Count) col = Cols.Count - 1;
            if (colSel >= Cols.Count) colSel = Cols.Count - 1;
            LayoutChanged();
        }

        internal void LayoutChanged()
        {
            if (updating > 0) return;
            int width = 0;
            foreach (Column c in Cols.List) width += c.Visible ? Math.Max(0, c.Width) : 0;
            int height = RowTop(Rows.Count);
            AutoScrollMinSize = new Size(width, height);
            Invalidate();
        }

        internal int RowTop(int index)
        {
            int y = 0;
            for (int i = 0; i < index && i < Rows.Count; i++) y += Rows[i].HeightDisplay;
            return y;
        }

        private int ColLeft(int index)
        {
            int x = 0;
            for (int i = 0; i < index && i < Cols.Count; i++) x += ColumnWidthDisplay(Cols.List[i]);
            return x;
        }

        internal int ColumnWidthDisplay(Column column)
        {
            if (!column.Visible) return 0;
            int w = Math.Max(0, column.Width);
            if (ExtendLastCol && column == Cols.List.LastOrDefault(c => c.Visible))
            {
                int left = 0;
                foreach (Column c in Cols.List)
                {
                    if (c == column) break;
                    left += c.Visible ? Math.Max(0, c.Width) : 0;
                }
                w = Math.Max(w, ClientSize.Width - left);
            }
            return w;
        }

        /// <summary>The cell's rectangle in client coordinates.</summary>
        public Rectangle GetCellRect(int r, int c)
        {
            Point origin = AutoScrollPosition;
            return new Rectangle(ColLeft(c) + origin.X, RowTop(r) + origin.Y, ColumnWidthDisplay(Cols.List[c]), Rows[r].HeightDisplay);
        }

        /// <summary>The cell under the mouse.</summary>
        public HitTestInfo HitTest()
        {
            Point p = PointToClient(Control.MousePosition);
            return HitTest(p.X, p.Y);
        }

        public HitTestInfo HitTest(Point p)
        {
            return HitTest(p.X, p.Y);
        }

        /// <summary>The cell at client point (x, y); Row and Column are -1 outside the cells.</summary>
        public HitTestInfo HitTest(int x, int y)
        {
            x -= AutoScrollPosition.X;
            y -= AutoScrollPosition.Y;
            int r = -1, c = -1;
            int top = 0;
            for (int i = 0; i < Rows.Count; i++)
            {
                int h = Rows[i].HeightDisplay;
                if (y >= top && y < top + h) { r = i; break; }
                top += h;
            }
            int left = 0;
            for (int i = 0; i < Cols.Count; i++)
            {
                int w = ColumnWidthDisplay(Cols.List[i]);
                if (x >= left && x < left + w) { c = i; break; }
                left += w;
            }
            if (r < 0 || c < 0) return new HitTestInfo(r, c, HitTestTypeEnum.None);
            HitTestTypeEnum type = r < Rows.Fixed ? HitTestTypeEnum.ColumnHeader : c < Cols.Fixed ? HitTestTypeEnum.RowHeader : HitTestTypeEnum.Cell;
            return new HitTestInfo(r, c, type);
        }

        /// <summary>Scrolls so the cell can be seen.</summary>
        public void ShowCell(int r, int c)
        {
            if (r < 0 || r >= Rows.Count) return;
            int top = RowTop(r), bottom = top + Rows[r].HeightDisplay;
            int x = -AutoScrollPosition.X, y = -AutoScrollPosition.Y;
            if (top < y) y = top;
            else if (bottom > y + ClientSize.Height) y = bottom - ClientSize.Height;
            if (c >= 0 && c < Cols.Count)
            {
                int left = ColLeft(c), right = left + ColumnWidthDisplay(Cols.List[c]);
                if (left < x) x = left;
                else if (right > x + ClientSize.Width) x = Math.Max(0, right - ClientSize.Width);
            }
            AutoScrollPosition = new Point(Math.Max(0, x), Math.Max(0, y));
            Invalidate();
        }

        /// <summary>Sets each column from column on to the width of its widest text plus extra pixels.</summary>
        public void AutoSizeCols(int extra)
        {
            using (Graphics g = CreateGraphics())
            {
                for (int c = Cols.Fixed; c < Cols.Count; c++)
                {
                    int w = 0;
                    for (int r = 0; r < Rows.List.Count; r++)
                        w = Math.Max(w, TextRenderer.MeasureText(g, GetDataDisplay(r, c), Font).Width);
                    Cols.List[c].Width = w + extra;
                }
            }
        }

        public void AutoSizeCols()
        {
            AutoSizeCols(4);
        }

        public void BeginUpdate() { updating++; }

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            if (updating == 0) LayoutChanged();
        }

        public void BeginInit() { updating++; }
        public void EndInit() { EndUpdate(); }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            FinishEditing();
            base.OnScroll(se);
            Invalidate();
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (updating > 0) return;
            Graphics g = e.Graphics;
            Point origin = AutoScrollPosition;
            int y = origin.Y;
            for (int r = 0; r < Rows.Count; r++)
            {
                int h = Rows[r].HeightDisplay;
                if (h <= 0) continue;
                if (y > ClientSize.Height) break;
                if (y + h >= 0)
                {
                    int x = origin.X;
                    for (int c = 0; c < Cols.Count; c++)
                    {
                        int w = ColumnWidthDisplay(Cols.List[c]);
                        if (w <= 0) continue;
                        if (x > ClientSize.Width) break;
                        if (x + w >= 0) DrawCellAt(g, r, c, new Rectangle(x, y, w, h));
                        x += w;
                    }
                }
                y += h;
            }
            // Every border style other than None draws the same one-pixel solid outline here,
            // unlike C1FlexGrid, which draws 3D, light or themed borders according to the value.
            if (BorderStyle != BorderStyleEnum.None)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        private void DrawCellAt(Graphics g, int r, int c, Rectangle bounds)
        {
            Column column = Cols.List[c];
            Row rowObj = Rows[r];
            string text = GetDataDisplay(r, c);
            Image image = rowObj.Images.TryGetValue(column, out Image img) ? img : null;
            CellStyle style = rowObj.Style ?? column.Style;
            if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
            {
                var args = new OwnerDrawCellEventArgs(this, g, r, c, style, bounds, text, image);
                OwnerDrawCell(this, args);
                if (args.Drawn || args.Handled) return;
                style = args.Style;
                text = args.Text;
                image = args.Image;
            }
            PaintCell(g, r, c, bounds, style, text, image);
        }

        internal void PaintCell(Graphics g, int r, int c, Rectangle bounds, CellStyle style, string text, Image image)
        {
            bool isFixed = r < Rows.Fixed || c < Cols.Fixed;
            bool highlighted = IsCellHighlighted(r, c);
            Color back = isFixed ? SystemColors.Control : highlighted ? SystemColors.Highlight
                : (style != null && style.BackColor != Color.Empty ? style.BackColor : BackColor);
            Color fore = highlighted && !isFixed ? SystemColors.HighlightText
                : (style != null && style.ForeColor != Color.Empty ? style.ForeColor : ForeColor);
            using (var brush = new SolidBrush(back)) g.FillRectangle(brush, bounds);
            using (var pen = new Pen(SystemColors.ControlDark))
            {
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            }
            Rectangle textBounds = new Rectangle(bounds.Left + 2, bounds.Top, Math.Max(0, bounds.Width - 4), bounds.Height);
            if (image != null)
            {
                int h = Math.Min(bounds.Height - 2, image.Height);
                int w = image.Width * Math.Max(1, h) / Math.Max(1, image.Height);
                Column column = Cols.List[c];
                bool center = column.ImageAlign == ImageAlignEnum.CenterCenter || !column.ImageAndText;
                int ix = center ? bounds.Left + (bounds.Width - w) / 2 : bounds.Left + 2;
                g.DrawImage(image, ix, bounds.Top + (bounds.Height - h) / 2, w, h);
                if (!center) textBounds = new Rectangle(ix + w + 2, bounds.Top, Math.Max(0, bounds.Right - ix - w - 4), bounds.Height);
            }
            if (!string.IsNullOrEmpty(text))
                TextRenderer.DrawText(g, text, style?.Font ?? Font, textBounds, fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }

        #endregion

        #region Mouse and keys

        protected override void OnMouseMove(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            MouseRow = hit.Row;
            MouseCol = hit.Column;
            if (mouseSelecting && e.Button == MouseButtons.Left && hit.Row >= Rows.Fixed && !IsSingleRowMode)
                SetSelection(row, col, hit.Row, IsRowMode ? colSel : Math.Max(Cols.Fixed, hit.Column));
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            FinishEditing();
            if (CanFocus) Focus();
            HitTestInfo hit = HitTest(e.X, e.Y);
            MouseRow = hit.Row;
            MouseCol = hit.Column;
            if (e.Button == MouseButtons.Left && hit.Row >= 0 && hit.Column >= 0)
            {
                if (hit.Row < Rows.Fixed)
                {
                    if (AllowSorting != AllowSortingEnum.None && hit.Column >= Cols.Fixed && Cols.List[hit.Column].AllowSorting && Rows.List.Count > Rows.Fixed)
                        Sort(lastSortCol == hit.Column && lastSortOrder == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending, hit.Column);
                }
                else
                {
                    int c = hit.Column < Cols.Fixed ? (Cols.Count > Cols.Fixed ? Cols.Fixed : hit.Column) : hit.Column;
                    int cs = hit.Column < Cols.Fixed ? Cols.Count - 1 : c;
                    if (selectionMode == SelectionModeEnum.ListBox)
                    {
                        Row clicked = Rows[hit.Row];
                        if ((ModifierKeys & Keys.Control) == Keys.Control) clicked.SelectedFlag = !clicked.SelectedFlag;
                        else if ((ModifierKeys & Keys.Shift) == Keys.Shift && row >= Rows.Fixed)
                        {
                            for (int i = Math.Min(row, hit.Row); i <= Math.Max(row, hit.Row); i++) Rows[i].SelectedFlag = true;
                        }
                        else
                        {
                            foreach (Row r in Rows) r.SelectedFlag = false;
                            clicked.SelectedFlag = true;
                        }
                        SetSelection(hit.Row, c, hit.Row, cs);
                        Invalidate();
                    }
                    else if ((ModifierKeys & Keys.Shift) == Keys.Shift && row >= 0 && !IsSingleRowMode)
                        SetSelection(row, col, hit.Row, IsRowMode ? colSel : cs);
                    else
                        SetSelection(hit.Row, c, hit.Row, cs);
                    mouseSelecting = true;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mouseSelecting = false;
            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            HitTestInfo hit = HitTest();
            if (hit.Row >= Rows.Fixed && hit.Column >= Cols.Fixed) StartEditing(hit.Row, hit.Column, null);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Rows.Count <= Rows.Fixed) return;
            int r = row < Rows.Fixed ? Rows.Fixed : row;
            int c = col < Cols.Fixed ? Math.Min(Cols.Fixed, Cols.Count - 1) : col;
            int page = Math.Max(1, ClientSize.Height / Math.Max(1, Rows.DefaultSize) - 1);
            switch (e.KeyCode)
            {
                case Keys.Up: r = Math.Max(Rows.Fixed, r - 1); break;
                case Keys.Down: r = Math.Min(Rows.Count - 1, r + 1); break;
                case Keys.PageUp: r = Math.Max(Rows.Fixed, r - page); break;
                case Keys.PageDown: r = Math.Min(Rows.Count - 1, r + page); break;
                case Keys.Left: c = Math.Max(Cols.Fixed, c - 1); break;
                case Keys.Right: c = Math.Min(Cols.Count - 1, c + 1); break;
                case Keys.Home: c = Cols.Fixed; break;
                case Keys.End: c = Cols.Count - 1; break;
                case Keys.F2: StartEditing(r, c, null); e.Handled = true; return;
                case Keys.Delete:
                    if (AllowDelete && IsRowMode) DeleteSelectedRows();
                    e.Handled = true;
                    return;
                default: return;
            }
            e.Handled = true;
            if ((e.Modifiers & Keys.Shift) == Keys.Shift && !IsSingleRowMode) SetSelection(row, col, r, IsRowMode ? colSel : c);
            else SetSelection(r, c, r, IsRowMode ? Cols.Count - 1 : c);
            ShowCell(r, c);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || row < Rows.Fixed || col < Cols.Fixed) return;
            if (StartEditing(row, col, e.KeyChar.ToString())) e.Handled = true;
        }

        private void DeleteSelectedRows()
        {
            List<Row> doomed = Rows.Selected.Where(r => Rows.List.Contains(r)).ToList();
            if (doomed.Count == 0 && row >= Rows.Fixed && row < Rows.List.Count && selectionMode != SelectionModeEnum.ListBox)
                for (int i = Math.Min(row, rowSel); i <= Math.Max(row, rowSel) && i < Rows.List.Count; i++) doomed.Add(Rows.List[i]);
            foreach (Row r in doomed)
            {
                int index = Rows.IndexOf(r);
                if (index < Rows.Fixed) continue;
                var before = new RowColEventArgs(index, -1);
                BeforeDeleteRow?.Invoke(this, before);
                if (before.Cancel) continue;
                if (Rows.IndexOf(r) < 0) continue;
                index = Rows.IndexOf(r);
                RemoveDataRow(r);
                StructureChanged();
                AfterDeleteRow?.Invoke(this, new RowColEventArgs(index, -1));
            }
        }

        #endregion

        #region Editing

        internal void AdoptEditor(Control editor)
        {
            if (!adoptedEditors.Add(editor)) return;
            editor.Leave += (s, e) => { if (activeEditor == editor) FinishEditing(); };
            editor.KeyDown += (s, e) =>
            {
                if (activeEditor != editor) return;
                if (e.KeyCode == Keys.Enter) { e.Handled = true; FinishEditing(); Focus(); }
                else if (e.KeyCode == Keys.Escape) { e.Handled = true; CancelEditing(); Focus(); }
            };
        }

        public bool Editing { get { return activeEditor != null; } }

        /// <summary>Shows the editor over the cell; returns false when the cell is not editable.</summary>
        public bool StartEditing(int r, int c)
        {
            return StartEditing(r, c, null);
        }

        private bool StartEditing(int r, int c, string firstChar)
        {
            if (!AllowEditing || r < Rows.Fixed || c < Cols.Fixed || r >= Rows.Count || c >= Cols.Count) return false;
            Column column = Cols.List[c];
            if (!column.AllowEditing || !column.Visible) return false;
            FinishEditing();
            Control editor = column.Editor ?? textEditor;
            AdoptEditor(editor);
            if (editor.Parent != this) Controls.Add(editor);
            ShowCell(r, c);
            editor.Bounds = GetCellRect(r, c);
            string current = GetDataDisplay(r, c);
            var combo = editor as ComboBox;
            if (combo != null)
            {
                int index = combo.FindStringExact(current);
                if (index >= 0) combo.SelectedIndex = index;
                else if (combo.DropDownStyle != ComboBoxStyle.DropDownList) combo.Text = current;
            }
            else
            {
                editor.Text = firstChar ?? current;
            }
            editRow = r;
            editCol = c;
            activeEditor = editor;
            editor.Visible = true;
            editor.BringToFront();
            editor.Focus();
            var box = editor as TextBoxBase;
            if (box != null)
            {
                if (firstChar != null) box.SelectionStart = box.TextLength;
                else box.SelectAll();
            }
            return true;
        }

        /// <summary>Ends an edit in progress, storing the editor's value (AfterEdit follows).</summary>
        public void FinishEditing()
        {
            FinishEditing(false);
        }

        public void FinishEditing(bool cancel)
        {
            if (activeEditor == null || finishing) return;
            finishing = true;
            try
            {
                Control editor = activeEditor;
                int r = editRow, c = editCol;
                activeEditor = null;
                string value = editor.Text;
                editor.Visible = false;
                if (cancel || c < 0 || c >= Cols.Count || r < Rows.Fixed || r >= Rows.Count) return;
                if (r == Rows.List.Count)
                {
                    if (string.IsNullOrEmpty(value)) return;
                    Row added = AddDataRow(r);
                    StructureChanged();
                    int index = Rows.IndexOf(added);
                    SetData(index, c, value);
                    AfterAddRow?.Invoke(this, new RowColEventArgs(index, c));
                    if (Rows.IndexOf(added) == index && index < Rows.List.Count) AfterEdit?.Invoke(this, new RowColEventArgs(index, c));
                    return;
                }
                if (value == GetDataDisplay(r, c)) { AfterEdit?.Invoke(this, new RowColEventArgs(r, c)); return; }
                SetData(r, c, value);
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
            }
            finally
            {
                finishing = false;
                Invalidate();
            }
        }

        private void CancelEditing()
        {
            FinishEditing(true);
        }

        #endregion

        #region Column info

        private void ApplyColumnInfo(string info)
        {
            string[] head = info.Split(new[] { ",Columns:" }, 2, StringSplitOptions.None);
            string[] numbers = head[0].Split(',');
            if (numbers.Length >= 2 && int.TryParse(numbers[0], out int count) && int.TryParse(numbers[1], out int fixedCols))
            {
                if (numbers.Length >= 6 && int.TryParse(numbers[5], out int width) && width > 0) Cols.DefaultSize = width;
                Cols.Count = count;
                Cols.Fixed = fixedCols;
            }
            if (head.Length < 2) return;
            foreach (string part in head[1].Split('\t'))
            {
                int brace = part.IndexOf('{');
                if (brace <= 0 || !int.TryParse(part.Substring(0, brace), out int index) || index < 0 || index >= Cols.Count) continue;
                Column column = Cols.List[index];
                string body = part.Substring(brace + 1).TrimEnd('}');
                foreach (var pair in SplitProperties(body))
                {
                    switch (pair.Key)
                    {
                        case "Name": column.Name = pair.Value; break;
                        case "Caption": column.Caption = pair.Value; break;
                        case "Width": if (int.TryParse(pair.Value, out int w)) column.Width = w; break;
                        case "Visible": column.Visible = !string.Equals(pair.Value, "False", StringComparison.OrdinalIgnoreCase); break;
                        case "AllowEditing": column.AllowEditing = !string.Equals(pair.Value, "False", StringComparison.OrdinalIgnoreCase); break;
                        case "DataType": column.DataType = Type.GetType(pair.Value, false); break;
                    }
                }
            }
        }

        /// <summary>Splits "Key:value;Key:"quoted";" into pairs ("" inside quotes is one quote).</summary>
        private static IEnumerable<KeyValuePair<string, string>> SplitProperties(string body)
        {
            int i = 0;
            while (i < body.Length)
            {
                int colon = body.IndexOf(':', i);
                if (colon < 0) yield break;
                string key = body.Substring(i, colon - i).Trim();
                i = colon + 1;
                var value = new StringBuilder();
                if (i < body.Length && body[i] == '"')
                {
                    i++;
                    while (i < body.Length)
                    {
                        if (body[i] == '"' && i + 1 < body.Length && body[i + 1] == '"') { value.Append('"'); i += 2; continue; }
                        if (body[i] == '"') { i++; break; }
                        value.Append(body[i++]);
                    }
                    while (i < body.Length && body[i] != ';') i++;
                }
                else
                {
                    while (i < body.Length && body[i] != ';') value.Append(body[i++]);
                }
                i++;
                yield return new KeyValuePair<string, string>(key, value.ToString());
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && view != null) view.ListChanged -= ViewListChanged;
            base.Dispose(disposing);
        }
    }
}
