/*
 * A worksheet row whose children are its cells, indexed by column, with a per-column span table
 * and an optional fixed height. CellRef handles from the indexer read and write through these. The
 * row's position among its siblings is cached and rebuilt for all rows when stale. Painting clips
 * to the row's area and draws only cells whose worksheet column exists and is visible.
 */
namespace Brushes.Framework
{
	using System;
	using System.Collections;
	using System.Drawing;

	internal class Row : ElementContainer
	{
		public TableLayout GetWorksheet()
		{
			return (TableLayout)this.Parent;
		}

		public CellRef this[int column]
		{
			get
			{
				return new CellRef(this, column);
			}
		}

		public int GetIndex()
		{
			// The cache is stale when the index is out of range or that slot holds another row.
			// One pass then renumbers every sibling, so their later lookups hit the cache.
			if (this.index < 0 || this.index >= this.Parent.Children().Count || this.Parent.Children()[this.index] != this)
			{
				int num = 0;
				foreach (Row row in this.Parent.Children())
				{
					row.index = num++;
				}
			}
			return this.index;
		}

		internal int GetHeight()
		{
			return this.height;
		}

		internal void SetHeight2(int height)
		{
			this.height = height;
		}

		internal bool HasSpans()
		{
			if (this.spans == null)
			{
				return false;
			}
			return this.spans.Count > 0;
		}

		internal int GetSpan(int column, bool horizontal)
		{
			if (this.spans == null || column >= this.spans.Count)
			{
				return 1;
			}
			GridPosition span = (GridPosition)this.spans[column];
			// Width is kept in the Row field and height in the Column field. Values below 1,
			// including the 0 from padding, read back as 1.
			int num = horizontal ? span.Row : span.Column;
			return Math.Max(1, num);
		}

		internal void SetSpan(int column, bool horizontal, int span)
		{
			if (this.spans == null)
			{
				this.spans = new ArrayList();
			}
			while (column >= this.spans.Count)
			{
				// Filler entries for skipped columns read back as span 1.
				this.spans.Add(default(GridPosition));
			}
			GridPosition position = (GridPosition)this.spans[column];
			if (horizontal)
			{
				position.Row = span;
			}
			else
			{
				position.Column = span;
			}
			// Stores the updated entry back into the list; layout is requested because spans
			// change cell geometry.
			this.spans[column] = position;
			this.RequestLayout();
		}

		public override void Paint(Graphics graphics, Rectangle bounds)
		{
			Rectangle visibleBounds = this.EffectiveStyle.DeflateBounds(bounds);
			// A height of -1 or less leaves the deflated bounds unclipped.
			if (this.GetHeight() > -1)
			{
				visibleBounds.Height = this.GetHeight();
			}
			if (!graphics.IsVisible(visibleBounds))
			{
				return;
			}
			this.PaintSelf(graphics, bounds);
			// Cells beyond the worksheet's column count, or columns beyond the row's cells, are
			// skipped.
			int num = Math.Min(this.GetWorksheet().Columns.Count, this.Children().Count);
			for (int i = 0; i < num; i++)
			{
				Element2 cell = this.Children()[i];
				if (cell != null && cell.IsVisible && this.GetWorksheet().Columns[i].IsVisible)
				{
					// Cell bounds are relative to the row, so they are shifted to the row's
					// location and then clipped to the visible area.
					Rectangle cellBounds = cell.BoundsRect;
					cellBounds.Offset(bounds.Location);
					cellBounds.Intersect(visibleBounds);
					if (graphics.IsVisible(cellBounds))
					{
						cell.Paint(graphics, cellBounds);
					}
				}
			}
		}

		private int index;

		private int height;

		private ArrayList spans;
	}
}
