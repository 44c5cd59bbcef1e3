/*
 * Parses an HTML table into a TableView grid that the table element always holds as its first
 * child. TableElement.Parse first runs ParseContent, which moves the table's style, size and
 * spacing onto the grid and reads cell padding, then walks tr and td tags, adding rows as needed
 * and placing each new TableCellElement at the next column not covered by an earlier span. Each
 * cell, while parsing, finds its grid and row among its ancestors and writes its rowspan, colspan,
 * column width and row height back into the grid. Parsing stops at the first closing block tag.
 */
namespace Framework.Html
{
    using System;
    using System.Collections;
    using System.Drawing;
    using Brushes.Framework;

    /// <summary>
    /// Represents a TABLE element.
    /// </summary>
    internal class TableElement : BlockElement
    {
        #region Fields

        /// <summary>
        /// Set from the cellpadding attribute in ParseContent and read in Parse, so ParseContent
        /// has to run first.
        /// </summary>
        private int _cellPadding = 0;
        /// <summary>
        /// One locked style shared by every table, created on the first ParseContent call.
        /// </summary>
        private static TextStyle _defaultStyle;

        /// <summary>
        /// Returned by GetIgnoredAttributes and also handed to ApplyPresentationAttributes when tr
        /// styles are built.
        /// </summary>
        internal static string[] _tableSpecificAttributes = new string[]
        {
            "align",
            "dir",
            "bgcolor",
            "border",
            "bordercolor",
            "width",
            "height"
        };

        #endregion Fields

        #region Constructor

        public TableElement()
            : base()
        {
            // Grid reads Children()[0], so the TableView has to stay the first child.
            Children().Add(new TableView());
            // Replaced by the cellspacing attribute when present.
            Grid.Spacing = 2; // browser default value
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the grid that lays out the table cells.
        /// </summary>
        public TableView Grid
        {
            get { return Children()[0] as TableView; }
        }

        public override string GetTagName()
        {
            return "table";
        }

        protected override string[] GetIgnoredAttributes()
        {
            return _tableSpecificAttributes;
        }

        #endregion Properties

        #region Methods

        public override bool CanContain(string tagName)
        {
            // Content is never added through the generic containment path; Parse reads rows and
            // cells itself.
            return false;
        }

        public override void Parse(HtmlReader reader)
        {
            reader.OnTagParsed("table");
            // Runs before the loop so _cellPadding and the grid style are in place when cellStyle
            // is built.
            ParseContent(reader);
            reader.ReadNextTag();

            // Row starts at -1 so the first tr moves it to 0; a td seen before any tr goes to row
            // 0.
            int row = -1;
            int col = 0;
            TextStyle cellStyle = CssParser.CreateStyle();
            cellStyle.VerticalAlign = BorderStyle2.Dashed;
            cellStyle.InnerMargin = new Thickness(_cellPadding);
            TextStyle tableStyle = Grid.Style;
            if (tableStyle != null)
            {
                // A table with a top border greater than 0 gives every cell a border of 1 and the
                // grid's back brush.
                if (tableStyle.Border.Top > 0)
                {
                    cellStyle.Border = new Thickness(1);
                    cellStyle.BackBrush = tableStyle.BackBrush;
                }
            }

            TextStyle rowStyle = null;
            while (!reader.AtEnd())
            {
                if (reader.TagName() == "tr")
                {
                    row++;
                    col = 0;
                    // Rows are added until index row exists, so any number of tr tags grows the
                    // grid to fit.
                    while (Grid.Rows.Count <= row)
                    {
                        Grid.Rows.AddNewRow();
                    }
                    // Cells after this tr get a style built from cellStyle plus the tr's
                    // presentation attributes and tag style.
                    rowStyle = GetRowStyle(reader, cellStyle);
                    reader.ReadNextTag();
                    reader.SkipWhitespace();
                }
                else if (reader.TagName() == "/tr")
                {
                    reader.ReadNextTag();
                    reader.SkipWhitespace();
                }
                else if (reader.TagName() == "td")
                {
                    if (row < 0)
                    {
                        row = 0;
                    }
                    // Skips every position covered by a span from an earlier cell, so a cell is
                    // never placed inside another cell's span.
                    while (IsCellSpanned(row, col))
                    {
                        col++;
                    }
                    TableCellElement cell = new TableCellElement();
                    if (rowStyle != null)
                    {
                        cell.SetStyle(rowStyle);
                    }
                    // The cell is placed in the grid before Parse runs, since the cell's
                    // ParseContent looks up a TableView and a Row among its ancestors and its own
                    // index in the row.
                    Grid[row, col].SetCell(cell);
                    cell.Parse(reader);
                    // Moves col past the cell by the value the cell stored with SetHeight, which
                    // is its colspan.
                    col += Grid[row, col].GetHeight();
                }
                else
                {
                    if (reader.IsClosingBlockTag())
                    {
                        // Comparing from the second character skips the leading slash, ignoring
                        // case, so only a closing table tag is consumed; any other closing block
                        // tag is left for the parent.
                        if (string.Compare(reader.TagName(), 1, GetTagName(), 0, GetTagName().Length, true) == 0)
                        {
                            reader.ReadNextTag();
                        }
                        break;
                    }
                    reader.ReadNextTag();
                }
            }
            reader.OnText("table");
        }

        protected override void ParseContent(HtmlReader reader)
        {
            if (_defaultStyle == null)
            {
                _defaultStyle = CssParser.CreateStyle();
                _defaultStyle.BackBrush = SystemBrushes.Control;
                _defaultStyle.Border = Thickness.Empty;
                _defaultStyle.Locked = true;
            }
            // The shared default style is set before the base parse, and attributes and CSS are
            // read on top of it.
            SetStyle(_defaultStyle);
            base.ParseContent(reader);

            if (Style != null)
            {
                BorderStyle2 align = Style.HorizontalAlign;
                // The grid takes a clone of the table's style and the table's own style is
                // cleared; a horizontal alignment other than Solid or None is kept on a fresh
                // table style.
                Grid.SetStyle(Style.Clone());
                base.SetStyle(null);
                if (align != BorderStyle2.Solid && align != BorderStyle2.None)
                {
                    SetStyle(CssParser.CreateStyle());
                    Style.HorizontalAlign = align;
                }
            }
            if (!IsWidthAuto)
            {
                // Width and height move to the grid, and the table's own values are reset with -1.
                Grid.SetWidth(Width);
                SetWidth(-1);
            }
            if (!IsHeightAuto)
            {
                Grid.SetHeight(Height);
                SetHeight(-1);
            }

            string value = reader.Attributes()["cellspacing"] as string;
            if (value != null)
            {
                // Negative lengths are clamped to 0, so a cellspacing of -3 gives 0.
                Grid.Spacing = Math.Max(0, CssParser.ParseLength(value));
            }
            value = reader.Attributes()["cellpadding"] as string;
            if (value != null)
            {
                _cellPadding = Math.Max(0, CssParser.ParseLength(value));
            }
        }

        private TextStyle GetRowStyle(HtmlReader reader, TextStyle style)
        {
            // Result starts from the shared cell style; whether the apply calls change it in place
            // or return a new one depends on HtmlReader.
            TextStyle result = style;
            result = reader.ApplyPresentationAttributes(result, this, GetIgnoredAttributes());
            result = reader.ApplyTagStyle(result, this);
            return result;
        }

        /// <summary>
        /// Returns true when (row, col) lies inside a span that starts at an earlier position. A
        /// cell at row 0, column 1 with a row span of 2 covers row 1, column 1, so the second row's
        /// first cell placed there moves to column 2. Only rows up to row and columns up to col are
        /// checked, and only in rows that report spans.
        /// </summary>
        private bool IsCellSpanned(int row, int col)
        {
            for (int r = 0; r < Grid.Rows.Count; r++)
            {
                if (r > row)
                {
                    break;
                }
                Row gridRow = Grid.Rows[r];
                if (gridRow.HasSpans())
                {
                    for (int c = 0; c < Grid.Columns.Count; c++)
                    {
                        if (c > col)
                        {
                            break;
                        }
                        int rowSpan = gridRow.GetSpan(c, true);
                        int colSpan = gridRow.GetSpan(c, false);
                        if (rowSpan > 1 || colSpan > 1)
                        {
                            int lastRow = r + rowSpan - 1;
                            int lastCol = c + colSpan - 1;
                            // The origin cell of a span is not treated as covered, so the spanning
                            // cell itself can still be placed there.
                            if (lastRow >= row && lastCol >= col && (r != row || c != col))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion Methods
    }

    /// <summary>
    /// Represents a TD element.
    /// </summary>
    internal class TableCellElement : BlockElement
    {
        #region Fields

        /// <summary>
        /// Returned by GetIgnoredAttributes for td elements; it holds the same names as the table
        /// list.
        /// </summary>
        internal static string[] _cellSpecificAttributes = new string[]
        {
            "align",
            "dir",
            "bgcolor",
            "border",
            "bordercolor",
            "width",
            "height"
        };
        #endregion Fields

        #region Properties

        public override string GetTagName()
        {
            return "td";
        }

        protected override string[] GetIgnoredAttributes()
        {
            return _cellSpecificAttributes;
        }

        #endregion Properties

        #region Methods

        public override bool CanContain(string tagName)
        {
            // Returns false only for tr and td, so neither tag is accepted as content of a cell.
            return tagName != "tr" && tagName != "td";
        }

        protected override void ParseContent(HtmlReader reader)
        {
            base.ParseContent(reader);

            // These lookups need the cell to be in a grid row already, which TableElement.Parse
            // does before calling Parse.
            TableView grid = (TableView)FindAncestor(typeof(TableView));
            Row row = (Row)FindAncestor(typeof(Row));
            int rowIndex = row.GetIndex();
            int colIndex = row.Children().IndexOf(this);
            int span = 0;
            Hashtable attributes = reader.Attributes();

            string value = attributes["rowspan"] as string;
            // rowspan is stored with SetWidth on the grid cell; a value that does not parse as an
            // integer is ignored.
            if (value != null && int.TryParse(value, out span))
            {
                grid[rowIndex, colIndex].SetWidth(span);
            }
            value = attributes["colspan"] as string;
            if (value != null && int.TryParse(value, out span))
            {
                // colspan is stored with SetHeight, the value TableElement.Parse reads back
                // through GetHeight to advance the column.
                grid[rowIndex, colIndex].SetHeight(span);
            }

            if (Style != null)
            {
                // A value of -1 means unset; anything above it sets the width of this cell's whole
                // column, or in the next check the height of its whole row.
                if (Style.SelectionStart > -1)
                {
                    grid.Columns[colIndex].SetWidth(Style.SelectionStart);
                }
                if (Style.SelectionLength > -1)
                {
                    grid.Rows[rowIndex].SetHeight(Style.SelectionLength);
                }
            }
        }

        #endregion Methods
    }
}
