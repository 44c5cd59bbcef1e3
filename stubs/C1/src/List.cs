// Stand-in for the C1.Win.C1List controls (list and combo with data columns, splits, row styles and
// cell tips), written from the callers in this tree only. C1List is a ListBox and C1Combo a
// ComboBox; both show the first column of a bound DataTable (or DisplayMember), raise FetchRowStyle
// while drawing a row when the split asks for row styles, and C1List raises FetchCellTips when the
// mouse rests on a row. Drawing stays plain.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    public enum VisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        Office2010Blue,
        Office2010Silver,
        Office2010Black
    }

    public enum CellTipEnum { NoCellTips, Anchored, Floating }
    public enum ComboStyleEnum { DropdownCombo, SimpleCombo, DropdownList }
    public enum DataModeEnum { Normal, AddItem }
    public enum DropModeEnum { None, Manual, Automatic }
    public enum ForeGroundPicturePositionEnum { Near, Far, LeftOfText, RightOfText, TopOfText, BottomOfText, PictureOnly }
    public enum BackgroundPictureDrawModeEnum { Stretch, Tile, Center, TopLeft }

    /// <summary>The look of one row, filled in by FetchRowStyle handlers.</summary>
    public class Style
    {
        public Image ForegroundImage { get; set; }
        public ForeGroundPicturePositionEnum ForeGroundPicturePosition { get; set; }
        public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
    }

    public class FetchRowStyleEventArgs : EventArgs
    {
        public FetchRowStyleEventArgs(int row, Style cellStyle)
        {
            Row = row;
            CellStyle = cellStyle;
        }

        public int Row { get; }
        public int SplitIndex { get; set; }
        public Style CellStyle { get; }
    }

    public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);

    public class FetchCellTipsEventArgs : EventArgs
    {
        public FetchCellTipsEventArgs(int row, int column)
        {
            Row = row;
            ColIndex = column;
        }

        public int Row { get; }
        public int ColIndex { get; }
        public string CellTip { get; set; }
    }

    public delegate void FetchCellTipsEventHandler(object sender, FetchCellTipsEventArgs e);

    /// <summary>One column of the bound data.</summary>
    public class C1DataColumn
    {
        private readonly IDataRows rows;

        internal C1DataColumn(IDataRows rows, string dataField, string caption)
        {
            this.rows = rows;
            DataField = dataField;
            Caption = caption;
        }

        public string Caption { get; set; }
        public string DataField { get; set; }

        /// <summary>The text of this column in the given displayed row.</summary>
        public string CellText(int row)
        {
            return Convert.ToString(rows.GetCell(row, DataField));
        }
    }

    internal interface IDataRows
    {
        object GetCell(int row, string field);
    }

    public class C1DataColumnCollection : Collection<C1DataColumn>
    {
        public C1DataColumn this[string name]
        {
            get
            {
                foreach (C1DataColumn c in this)
                    if (string.Equals(c.DataField, name, StringComparison.OrdinalIgnoreCase)) return c;
                return null;
            }
        }
    }

    public class C1DisplayColumn
    {
        internal C1DisplayColumn(C1DataColumn column)
        {
            DataColumn = column;
        }

        public C1DataColumn DataColumn { get; }
        public string Name { get { return DataColumn.DataField; } }
        public bool Visible { get; set; } = true;
        public int Width { get; set; }
    }

    public class C1DisplayColumnCollection : Collection<C1DisplayColumn>
    {
        public C1DisplayColumn this[string name]
        {
            get
            {
                foreach (C1DisplayColumn c in this)
                    if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) return c;
                return null;
            }
        }
    }

    public class Split
    {
        public bool ExtendRightColumn { get; set; }
        public bool FetchRowStyles { get; set; }
        public C1DisplayColumnCollection DisplayColumns { get; } = new C1DisplayColumnCollection();
    }

    public class SplitCollection : Collection<Split>
    {
    }

    public class PreviewInfo
    {
        public Point Location { get; set; }
        public Size Size { get; set; }
        public double ZoomFactor { get; set; }
    }

    public class PrintInfo
    {
        public object PageSettings { get; set; }
    }

    /// <summary>The columns and splits of a list or combo, built from its DataSource.</summary>
    internal sealed class ListModel : IDataRows
    {
        private readonly ListControl owner;
        internal readonly C1DataColumnCollection Columns = new C1DataColumnCollection();
        internal readonly SplitCollection Splits = new SplitCollection();

        internal ListModel(ListControl owner)
        {
            this.owner = owner;
            Splits.Add(new Split());
        }

        internal static DataView ViewOf(object source)
        {
            if (source is DataView) return (DataView)source;
            if (source is DataTable) return ((DataTable)source).DefaultView;
            if (source is DataSet && ((DataSet)source).Tables.Count > 0) return ((DataSet)source).Tables[0].DefaultView;
            return null;
        }

        /// <summary>Rebuilds the columns from the source and returns the first column's name.</summary>
        internal string Bind(object source)
        {
            Columns.Clear();
            Splits[0].DisplayColumns.Clear();
            DataView view = ViewOf(source);
            if (view == null) return null;
            foreach (DataColumn c in view.Table.Columns)
            {
                var column = new C1DataColumn(this, c.ColumnName, c.Caption);
                Columns.Add(column);
                // In this stub the Visible and Width of a display column are stored but never
                // used, and only the DisplayMember text is drawn. C1 lays out and hides columns by
                // these settings.
                Splits[0].DisplayColumns.Add(new C1DisplayColumn(column));
            }
            return Columns.Count > 0 ? Columns[0].DataField : null;
        }

        public object GetCell(int row, string field)
        {
            DataView view = ViewOf(owner.DataSource);
            if (view != null) return row >= 0 && row < view.Count ? view[row][field] : null;
            return null;
        }

        internal Style FetchStyle(int row, FetchRowStyleEventHandler handler)
        {
            var style = new Style();
            // Only the first split is consulted and SplitIndex stays 0 in this stub. C1 raises the
            // event for each split that fetches row styles.
            if (handler != null && Splits[0].FetchRowStyles) handler(owner, new FetchRowStyleEventArgs(row, style));
            return style;
        }

        internal static void DrawRow(DrawItemEventArgs e, string text, Style style, Font font)
        {
            e.DrawBackground();
            if (e.Index < 0) return;
            Rectangle bounds = e.Bounds;
            if (style.BackColor != Color.Empty && (e.State & DrawItemState.Selected) == 0)
                using (var b = new SolidBrush(style.BackColor)) e.Graphics.FillRectangle(b, bounds);
            if (style.ForegroundImage != null)
            {
                int h = Math.Min(bounds.Height, style.ForegroundImage.Height);
                int w = style.ForegroundImage.Width * h / Math.Max(1, style.ForegroundImage.Height);
                e.Graphics.DrawImage(style.ForegroundImage, bounds.Left, bounds.Top, w, h);
                bounds = new Rectangle(bounds.Left + w + 2, bounds.Top, Math.Max(0, bounds.Width - w - 2), bounds.Height);
            }
            Color fore = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText
                : (style.ForeColor != Color.Empty ? style.ForeColor : e.ForeColor);
            TextRenderer.DrawText(e.Graphics, text, style.Font ?? font, bounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            e.DrawFocusRectangle();
        }
    }

    /// <summary>A list box over a DataTable (or over added items) with data columns.</summary>
    public class C1List : ListBox, ISupportInitialize
    {
        private readonly ListModel model;
        private readonly ToolTip tips = new ToolTip();
        private int tipRow = -1;

        public C1List()
        {
            model = new ListModel(this);
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public event FetchRowStyleEventHandler FetchRowStyle;
        public event FetchCellTipsEventHandler FetchCellTips;

        public char AddItemSeparator { get; set; } = ';';
        public string Caption { get; set; } = string.Empty;
        public int CaptionHeight { get; set; }
        public CellTipEnum CellTips { get; set; }
        public int ColumnCaptionHeight { get; set; }
        public int ColumnFooterHeight { get; set; }
        public bool ColumnHeaders { get; set; }
        public Color DeadAreaBackColor { get; set; }
        public DataModeEnum DataMode { get; set; }
        public List<Image> Images { get; } = new List<Image>();
        public long MatchEntryTimeout { get; set; }
        public PreviewInfo PreviewInfo { get; } = new PreviewInfo();
        public PrintInfo PrintInfo { get; } = new PrintInfo();
        public Color RowSubDividerColor { get; set; }
        public bool ShowHeaderCheckBox { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public string PropBag { get; set; }
        public C1DataColumnCollection Columns { get { return model.Columns; } }
        public SplitCollection Splits { get { return model.Splits; } }

        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                string first = model.Bind(value);
                if (string.IsNullOrEmpty(DisplayMember) && first != null) DisplayMember = first;
                base.DataSource = value;
            }
        }

        /// <summary>The number of rows shown.</summary>
        public int ListCount { get { return Items.Count; } }

        public void AddItem(string item)
        {
            // In this stub the whole string becomes one item, and AddItemSeparator and DataMode
            // are ignored. C1 splits the string at the separator into the cells of one row.
            Items.Add(item);
        }

        /// <summary>Clears added items; rows of a bound DataSource stay.</summary>
        public void ClearItems()
        {
            if (base.DataSource == null) Items.Clear();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count) { e.DrawBackground(); return; }
            ListModel.DrawRow(e, GetItemText(Items[e.Index]), model.FetchStyle(e.Index, FetchRowStyle), Font);
            base.OnDrawItem(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (CellTips == CellTipEnum.NoCellTips || FetchCellTips == null) return;
            int row = IndexFromPoint(e.Location);
            if (row == tipRow) return;
            tipRow = row;
            if (row < 0 || row >= Items.Count) { tips.SetToolTip(this, string.Empty); return; }
            // In this stub the column is always 0, and Anchored and Floating tips both show as a
            // plain tooltip. C1 passes the column under the mouse.
            var args = new FetchCellTipsEventArgs(row, 0);
            FetchCellTips(this, args);
            tips.SetToolTip(this, args.CellTip ?? string.Empty);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            tipRow = -1;
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tips.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A combo box over a DataTable (or over added items) with data columns. RowChange is
    /// raised when the selected row changes; SelectedText is the whole text of the selected row.</summary>
    public class C1Combo : ComboBox, ISupportInitialize
    {
        private readonly ListModel model;
        private ComboStyleEnum comboStyle;

        public C1Combo()
        {
            model = new ListModel(this);
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public event EventHandler RowChange;
        public event FetchRowStyleEventHandler FetchRowStyle;

        public char AddItemSeparator { get; set; } = ';';
        public bool AutoDropDown { get; set; }
        public string Caption { get; set; } = string.Empty;
        public int CaptionHeight { get; set; }
        public CellTipEnum CellTips { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public int ColumnCaptionHeight { get; set; }
        public int ColumnFooterHeight { get; set; }
        public bool ColumnHeaders { get; set; }
        public int ColumnWidth { get; set; }
        public int ContentHeight { get; set; }
        public DataModeEnum DataMode { get; set; }
        public Color DeadAreaBackColor { get; set; }
        public DropModeEnum DropMode { get; set; }
        public Color EditorBackColor { get; set; }
        public Font EditorFont { get; set; }
        public Color EditorForeColor { get; set; }
        public int EditorHeight { get; set; }
        public bool ExtendRightColumn { get; set; }
        public List<Image> Images { get; } = new List<Image>();
        public long MatchEntryTimeout { get; set; }
        public Cursor MouseCursor { get; set; }
        public PreviewInfo PreviewInfo { get; } = new PreviewInfo();
        public PrintInfo PrintInfo { get; } = new PrintInfo();
        public Color RowSubDividerColor { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public string PropBag { get; set; }
        public C1DataColumnCollection Columns { get { return model.Columns; } }
        public SplitCollection Splits { get { return model.Splits; } }

        public ComboStyleEnum ComboStyle
        {
            get { return comboStyle; }
            set
            {
                comboStyle = value;
                DropDownStyle = value == ComboStyleEnum.DropdownList ? ComboBoxStyle.DropDownList
                    : value == ComboStyleEnum.SimpleCombo ? ComboBoxStyle.Simple : ComboBoxStyle.DropDown;
            }
        }

        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                string first = model.Bind(value);
                if (string.IsNullOrEmpty(DisplayMember) && first != null) DisplayMember = first;
                // Binding positions the list without a row change of the user's.
                binding = true;
                try { base.DataSource = value; }
                finally { binding = false; }
            }
        }

        private bool binding;

        public int ListCount { get { return Items.Count; } }

        /// <summary>The whole text of the selected row (the edit text when no row is selected).</summary>
        public new string SelectedText
        {
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? GetItemText(Items[SelectedIndex]) : Text; }
        }

        public void AddItem(string item)
        {
            // As in C1List, this stub does not split the string at AddItemSeparator. C1 fills the
            // row's columns from the parts.
            Items.Add(item);
        }

        public void ClearItems()
        {
            if (base.DataSource == null) Items.Clear();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!binding) RowChange?.Invoke(this, e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count) { e.DrawBackground(); return; }
            ListModel.DrawRow(e, GetItemText(Items[e.Index]), model.FetchStyle(e.Index, FetchRowStyle), Font);
            base.OnDrawItem(e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
