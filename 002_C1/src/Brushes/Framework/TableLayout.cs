/*
 * Lays out child elements in a grid, where rows are the container's children and each row's
 * children are its cells by column index. OnRender runs the passes in order: EnlargeCells sizes
 * columns from cell widths, and ResizeCells sizes rows from cell heights measured at those widths.
 * DoLayout then positions columns and rows, each cell is arranged into its column and row
 * rectangle, widened for spans and mirrored for right-to-left, and BalanceRows hides the cells a
 * span covers. Paint lays out on demand and uses FindStart to skip rows above the paint area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Brushes.Framework
{
	internal class TableLayout : ElementContainer
	{
		/// <summary>
		/// This is also the container's elementList, so the rows are what the base class treats as
		/// children.
		/// </summary>
		protected RowCollection rowList;
		protected ColumnCollection columnList;
		protected int spacing;
		/// <summary>
		/// The largest row span found in the last layout; FindStart backs up this many rows.
		/// </summary>
		protected int maxSpan;
		protected bool hasSpans;
		protected bool shareHeight;
		protected bool shareWidth;

		public TableLayout(TextStyle style, int rowCount, int colCount)
		{
			SetStyle(style);
			rowList = new RowCollection(this);
			columnList = new ColumnCollection(this);
			for(int i = 0; i < rowCount; ++i)
				rowList.AddNewRow();
			for(int i = 0; i < colCount; ++i)
				columnList.AddNewColumn();
			elementList = rowList;
		}
		public TableLayout(TextStyle style) : this(style, 0, 0)
		{
		}
		public TableLayout(int rowCount, int colCount) : this(null, rowCount, colCount)
		{
		}
		public TableLayout() : this(null, 0, 0)
		{
		}
		/// <summary>
		/// Grows the table with new rows and columns until both indices exist, so reading a
		/// non-negative cell index never fails on range; the parameters are indices, not counts.
		/// </summary>
		public CellRef this[int rowCount, int colCount]
		{
			get
			{
				while(rowCount >= Rows.Count)
					Rows.AddNewRow();
				while(colCount >= Columns.Count)
					Columns.AddNewColumn();
				return new CellRef(this, rowCount, colCount);
			}
		}
		public RowCollection Rows
		{
			get { return rowList; }
		}
		public ColumnCollection Columns
		{
			get { return columnList; }
		}
		public int Spacing
		{
			get { return spacing; }
			set
			{
				if(value != spacing)
				{
					spacing = value;
					RequestLayout();
				}
			}
		}
		public bool ShareHeight
		{
			get { return shareHeight; }
			set
			{
				if(shareHeight != value)
				{
					shareHeight = value;
					RequestLayout();
				}
			}
		}
		public bool ShareWidth
		{
			get { return shareWidth; }
			set
			{
				if(shareWidth != value)
				{
					shareWidth = value;
					RequestLayout();
				}
			}
		}
		public override void OnRender(Graphics g)
		{
			if(NeedsLayout)
			{
				EnlargeCells(g);
				ResizeCells(g);
				DoLayout();
				Rectangle bounds = ClientBounds;
				bounds.Size = Size.Empty;
				// The height runs from the client top to the last row's bottom, plus one trailing
				// gap.
				if(Rows.Count > 0)
				{
					Rectangle rect = Rows.Last.BoundsRect;
					bounds.Height = rect.Bottom - bounds.Y + this.spacing;
				}
				if(Columns.Count > 0)
				{
					// Columns are placed from 0, not from the client's left edge.
					Rectangle rect = Columns.Last.BoundsRect;
					bounds.Width = rect.Right + this.spacing;
				}
				// The style's insets are added back before the size becomes the automatic size.
				bounds = EffectiveStyle.InflateBounds(bounds);
				SetAutoSizeFromSize(bounds.Size);
				hasSpans = false;
				maxSpan = 1;
				for(int i = 0; i < Rows.Count; ++i)
				{
					Row row = Rows[i];
					row.SetHeight2(-1);
					for(int j = 0; j < row.Children().Count; ++j)
					{
						Element2 child = row.Children()[j];
						if(child != null)
						{
							Column col = Columns[j];
							// Cells are placed at the column X with Y 0, which is in the row's own
							// coordinates.
							child.SetLocation(new Point(col.X, 0));
							Rectangle childRect = new Rectangle(col.X, 0, col.Width, row.Height);
							int rowSpan = row.GetSpan(j, true);
							if(rowSpan > 1)
							{
								// A row span is clamped to the last row. The cell's height reaches
								// the bottom of that row, and the span is recorded for BalanceRows
								// and FindStart.
								int endRow = Math.Min(i + rowSpan - 1, Rows.Count - 1);
								Rectangle lastRect = Rows[endRow].BoundsRect;
								childRect.Height = lastRect.Bottom - row.Y;
								hasSpans = true;
								maxSpan = Math.Max(maxSpan, rowSpan);
								row.SetHeight2(Math.Max(row.GetHeight(), childRect.Height));
							}
							int colSpan = row.GetSpan(j, false);
							if(colSpan > 1)
							{
								int lastCol = Math.Min(j + colSpan - 1, Columns.Count - 1);
								childRect.Width = Columns[lastCol].BoundsRect.Right - col.X;
								hasSpans = true;
							}
							if(IsRightToLeft())
							{
								// Mirrors the cell across the table width, so the new X is
								// bounds.Width - Width - X. With width 200, X 10 and Width 50, the
								// cell moves to 140 and ends 10 from the right.
								int offset = bounds.Width - childRect.Width - 2 * childRect.X;
								childRect.Offset(offset, 0);
							}
							child.Arrange(g, childRect);
						}
					}
					row.MarkLayoutRequired(false);
				}
				// This runs after every cell is arranged, so covered cells are sized before they
				// are hidden.
				BalanceRows();
				MarkLayoutRequired(false);
			}
		}
		public override void Paint(Graphics g, Rectangle clip)
		{
			// Nothing is drawn for an empty clip, a hidden table or a clip outside the graphics'
			// visible area.
			if(clip.Width <= 0 || clip.Height <= 0 || !IsVisible || !g.IsVisible(clip))
				return;
			if(NeedsLayout)
				OnRender(g);
			PaintSelf(g, clip);
			if(!HasChildren)
				return;
			Rectangle inner = EffectiveStyle.DeflateBounds(clip);
			if(!g.IsVisible(inner))
				return;
			Rectangle rcPaint = Rectangle.Ceiling(g.ClipBounds);
			// The paint area's top is taken into table coordinates by subtracting the clip origin.
			int i = FindStart(rcPaint.Top - clip.Y);
			for(; i < Rows.Count; ++i)
			{
				Row row = Rows[i];
				if(row.IsVisible)
				{
					Rectangle rcRow = row.BoundsRect;
					rcRow.Offset(clip.Location);
					rcRow.Intersect(inner);
					// Rows are laid out top to bottom, so the first row below the paint area ends
					// the loop.
					if(rcRow.Top > rcPaint.Bottom)
						return;
					row.Paint(g, rcRow);
				}
			}
		}
		public override Element2 Clone()
		{
			// MemberwiseClone shares the row and column collections, so both are rebuilt with
			// clones owned by the copy, and elementList is pointed at the new rows. The copy also
			// starts with no parent.
			TableLayout clone = (TableLayout)MemberwiseClone();
			clone.ParentElement = null;
			clone.rowList = new RowCollection(clone);
			clone.elementList = clone.rowList;
			foreach(Row row in Rows)
				clone.rowList.Add(row.Clone());
			clone.columnList = new ColumnCollection(clone);
			foreach(Column col in Columns)
				clone.columnList.Add(col.Clone());
			return clone;
		}
		/// <summary>
		/// Returns null when the row has fewer cells than col; the row index is not checked.
		/// </summary>
		Element2 GetNode(int row, int col)
		{
			Row rowLayout = Rows[row];
			if(col >= rowLayout.Children().Count)
				return null;
			return rowLayout.Children()[col];
		}
		void BalanceRows()
		{
			if(!hasSpans)
				return;
			// All cells are made visible first, so cells hidden by a span that no longer exists
			// show again.
			for(int i = 0; i < Rows.Count; ++i)
			{
				foreach(Element2 node in Rows[i].Children())
				{
					if(node != null)
						node.SetVisible(true);
				}
			}
			for(int row = 0; row < Rows.Count; ++row)
			{
				Row rowLayout = Rows[row];
				if(!rowLayout.HasSpans())
					continue;
				for(int col = 0; col < Columns.Count; ++col)
				{
					int rowSpan = rowLayout.GetSpan(col, true);
					int colSpan = rowLayout.GetSpan(col, false);
					if(rowSpan > 1 || colSpan > 1)
					{
						int lastRow = Math.Min(row + rowSpan - 1, Rows.Count - 1);
						int lastCol = Math.Min(col + colSpan - 1, Columns.Count - 1);
						// Every cell inside the span rectangle other than its top-left one is
						// hidden, limited to the table and to each row's cell count. E.g. a cell
						// at (0,1) spanning 2 rows and 2 columns hides (0,2), (1,1) and (1,2).
						if(lastRow > row || lastCol > col)
						{
							for(int i = row; i <= lastRow; ++i)
							{
								ElementCollection arr = Rows[i].Children();
								for(int j = col; j <= lastCol && j < arr.Count; ++j)
								{
									if(row != i || col != j)
									{
										Element2 node = arr[j];
										if(node != null)
											node.SetVisible(false);
									}
								}
							}
						}
					}
				}
			}
		}
		void EnlargeCells(Graphics g)
		{
			// Visible automatic-size rows have their width set to -1 before columns are measured;
			// DoLayout gives every row the column extent again.
			foreach(Row row in Rows)
			{
				if(row.IsVisible && row.IsAutoSize)
					row.SetWidth(-1);
			}
			bool adjusted = false;
			for(int i = 0; i < Columns.Count; ++i)
			{
				Column col = Columns[i];
				if(col.IsVisible && col.IsWidthAuto)
				{
					int max = 0;
					for(int j = 0; j < Rows.Count; ++j)
					{
						// Both indices are in range here, so the indexer adds no rows or columns.
						CellRef node = this[j, i];
						Element2 child = node.GetCell();
						if(child != null && child.IsVisible)
						{
							if(child.IsWidthAuto)
								child.OnRender(g);
							// Each cell's width is divided by its CellRef's GetHeight() before the
							// maximum is taken.
							max = Math.Max(max, child.Width / node.GetHeight());
						}
					}
					col.SetAutoWidth(max);
					adjusted = true;
				}
			}
			// Widths are distributed only if at least one column was measured, so Columns.Count is
			// at least one inside AdjustCols.
			if(adjusted)
			{
				if(ShareWidth)
					AdjustColsWithSpans();
				else
					AdjustCols();
			}
		}
		/// <summary>
		/// With the table width automatic, every visible IsWidthAuto column takes the widest such
		/// width. Otherwise the leftover width is split evenly. For example, client 400, spacing
		/// 10, three visible columns and one unflagged column of 100 give 400 - 40 - 100 = 260, so
		/// each of the two flagged columns gets 130.
		/// </summary>
		void AdjustColsWithSpans()
		{
			if(IsWidthAuto)
			{
				int max = 0;
				foreach(Column col in Columns)
					if(col.IsVisible && col.IsWidthAuto && col.Width > max)
						max = col.Width;
				foreach(Column col in Columns)
					if(col.IsVisible && col.IsWidthAuto)
						col.SetWidth(max);
			}
			else
			{
				int count = 0;
				foreach(Column col in Columns)
				{
					if(col.IsVisible)
						++count;
				}
				int natural = count;
				int width = ClientBounds.Width - (count + 1) * Spacing;
				foreach(Column col in Columns)
				{
					if(col.IsVisible && !col.IsWidthAuto)
					{
						width -= col.Width;
						--natural;
					}
				}
				// With no visible automatic columns, widths stay untouched and no division by zero
				// happens; integer division drops the remainder.
				if(natural > 0)
				{
					width /= natural;
					foreach(Column col in Columns)
					{
						if(col.IsVisible && col.IsWidthAuto)
							col.SetWidth(width);
					}
				}
			}
		}
		void AdjustCols()
		{
			if(IsWidthAuto)
			{
				if(Parent != null)
				{
					Rectangle parentRect = Parent.ClientBounds;
					int width = parentRect.Width;
					width -= (Columns.Count + 1) * Spacing;
					width -= EffectiveStyle.Border.HorizontalTotal;
					// Automatic columns at least this wide are the shrinkable ones, and the rest
					// count as fixed.
					int minWidth = width / Columns.Count;
					int min_total = 0, max_total = 0;
					foreach(Column col in Columns)
					{
						if(col.IsVisible)
						{
							if(col.IsWidthAuto && col.Width >= minWidth)
								min_total += col.Width;
							else
								max_total += col.Width;
						}
					}
					if(width > 0 && min_total > 0)
					{
						// This branch only shrinks. E.g. room 300, fixed 100 and shrinkable 200 +
						// 200 give scale 0.5, so both become 100; a scale of 1 or more leaves the
						// widths as they are.
						float scale = (float)(width - max_total) / (float)min_total;
						if(scale < 1f)
						{
							foreach(Column col in Columns)
							{
								if(col.IsVisible && col.IsWidthAuto && col.Width >= minWidth)
									col.SetAutoWidth((int)(col.Width * scale));
							}
						}
					}
				}
			}
			else
			{
				int remaining = ClientBounds.Width;
				remaining -= (Columns.Count + 1) * Spacing;
				int min_total = 0, max_total = 0;
				foreach(Column col in Columns)
				{
					if(col.IsVisible)
					{
						if(col.IsWidthAuto)
							min_total += col.Width;
						else
							max_total += col.Width;
					}
				}
				if(remaining > 0 && min_total > 0)
				{
					// Here the scale can exceed 1, so automatic columns grow as well as shrink.
					// Room 400, fixed 100 and automatic 50 + 100 give scale 2 and widths 100 and
					// 200.
					float scale = (float)(remaining - max_total) / (float)min_total;
					foreach(Column col in Columns)
					{
						if(col.IsVisible && col.IsWidthAuto)
							col.SetAutoWidth((int)(col.Width * scale));
					}
				}
			}
		}
		void ResizeCells(Graphics g)
		{
			bool adjusted = false;
			for(int i = 0; i < Rows.Count; ++i)
			{
				Row row = Rows[i];
				if(row.IsVisible && row.IsHeightAuto)
				{
					int max = 0;
					for(int j = 0; j < Columns.Count; ++j)
					{
						CellRef node = this[i, j];
						Element2 child = node.GetCell();
						if(child != null && child.IsVisible && Columns[j].IsVisible)
						{
							int width = Columns[j].Width;
							if(child.IsHeightAuto && width > 0)
							{
								// The measuring width adds the next GetHeight() - 1 columns of the
								// CellRef, limited to the table.
								for(int k = j + 1; k < j + node.GetHeight() && k < Columns.Count; ++k)
									width += Columns[k].Width;
								// The child is measured at the cell width, then its width and
								// WidthAuto flag are restored, so this pass takes only its
								// height.
								bool autoWidth = child.IsWidthAuto;
								int oldWidth = child.Width;
								child.SetWidth(width);
								child.OnRender(g);
								child.SetWidth(oldWidth);
								child.SetState(ElementState.WidthAuto, autoWidth);
							}
							// Each cell's height is divided by its CellRef's GetWidth() before the
							// maximum is taken.
							max = Math.Max(max, child.Height / node.GetWidth());
						}
					}
					row.SetAutoHeight(max);
					adjusted = true;
				}
			}
			if(adjusted)
			{
				if(ShareHeight)
					AdjustRowsWithSpans();
				else
					AdjustRows();
			}
		}
		void AdjustRowsWithSpans()
		{
			if(IsHeightAuto)
			{
				int max = 0;
				foreach(Row row in Rows)
					if(row.IsVisible && row.IsHeightAuto && row.Height > max)
						max = row.Height;
				foreach(Row row in Rows)
					if(row.IsVisible && row.IsHeightAuto)
						row.SetHeight(max);
			}
			else
			{
				int count = 0;
				foreach(Row row in Rows)
				{
					if(row.IsVisible)
						++count;
				}
				int natural = count;
				int height = ClientBounds.Height - (count + 1) * Spacing;
				foreach(Row row in Rows)
				{
					if(row.IsVisible && !row.IsHeightAuto)
					{
						height -= row.Height;
						--natural;
					}
				}
				if(natural > 0)
				{
					height /= natural;
					foreach(Row row in Rows)
					{
						if(row.IsVisible && row.IsHeightAuto)
							row.SetHeight(height);
					}
				}
			}
		}
		void AdjustRows()
		{
			// When the table height is automatic, measured row heights are kept as they are.
			if(!IsHeightAuto)
			{
				int remaining = ClientBounds.Height;
				remaining -= (Rows.Count + 1) * Spacing;
				int min_total = 0, max_total = 0;
				foreach(Row row in Rows)
				{
					if(row.IsVisible)
					{
						if(row.IsHeightAuto)
							min_total += row.Height;
						else
							max_total += row.Height;
					}
				}
				if(remaining > 0 && min_total > 0)
				{
					// This is the same scaling as for columns without an automatic table width, so
					// rows may grow or shrink to fill the client height.
					float scale = (float)(remaining - max_total) / (float)min_total;
					foreach(Row row in Rows)
					{
						if(row.IsVisible && row.IsHeightAuto)
							row.SetAutoHeight((int)(row.Height * scale));
					}
				}
			}
		}
		void DoLayout()
		{
			int spacing = Spacing;
			Point pt = Point.Empty;
			foreach(Column col in Columns)
			{
				// A gap comes before each column, hidden ones included, but hidden columns add no
				// width. E.g. spacing 4 and widths 50 and 60 give X 4 and 58, with the last right
				// edge at 118.
				pt.Offset(spacing, 0);
				col.SetLocation(pt);
				if(col.IsVisible)
					pt.Offset(col.Width, 0);
			}
			Rectangle rect = this.ClientBounds;
			pt = rect.Location;
			// Every row gets the full column extent as its automatic width.
			int max_width = (Columns.Count > 0) ? Columns.Last.BoundsRect.Right : 0;
			foreach(Row row in Rows)
			{
				pt.Offset(0, spacing);
				row.SetLocation(pt);
				row.SetAutoWidth(max_width);
				if(row.IsVisible)
					pt.Offset(0, row.Height);
			}
		}
		int FindStart(int pos)
		{
			int start = 0;
			int end = Rows.Count - 1;
			do
			{
				// This is a binary search for a row with Y below pos. With rows at Y 0, 100, 200,
				// 300 and pos 250 it settles on start 2. Y values must increase with the row
				// index, as DoLayout makes them.
				int i = (start + end) / 2;
				int curY = Rows[i].Y;
				if(curY < pos)
					start = i;
				else
					end = i;
			}
			while(end - start > 1);
			// Backs up maxSpan rows so that a spanning cell which begins above the paint area is
			// still painted; with maxSpan 2, the example above starts at row 0.
			if(maxSpan > 1)
			{
				start -= maxSpan;
				if(start < 0)
					start = 0;
			}
			return start;
		}
	}
}
