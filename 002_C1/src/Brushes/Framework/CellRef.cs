/*
 * Addresses one cell as a row object plus a column index and does no caching: reads and writes go
 * straight to the row's children list and its span table. Cell contents are padded with nulls on
 * demand, and width and height are row-held spans.
 */
namespace Brushes.Framework
{
	using System;

	internal class CellRef
	{
		public CellRef(TableLayout worksheet, int rowIndex, int columnIndex)
		{
			// Rows come from worksheet.Rows and columns from worksheet.Columns; the column index is
			// checked against k() but only the row object is kept.
			if (rowIndex < 0 || rowIndex >= worksheet.Rows.Count || columnIndex < 0 || columnIndex >= worksheet.Columns.Count)
			{
				throw new ArgumentOutOfRangeException("Invalid cell coordinates.");
			}
			this.row = worksheet.Rows[rowIndex];
			this.column = columnIndex;
		}

		/// <summary>
		/// No bounds check here, so a column past the row's current children is allowed: GetCell
		/// then returns null and SetCell grows the row.
		/// </summary>
		public CellRef(Row row, int column)
		{
			this.row = row;
			this.column = column;
		}

		public Element2 GetCell()
		{
			// A column beyond the stored children is an empty cell, not an error.
			if (this.column >= this.row.Children().Count)
			{
				return null;
			}
			return this.row.Children()[this.column];
		}

		public void SetCell(Element2 cell)
		{
			// Pads with nulls up to the target column. For example, with 1 child and column 3,
			// nulls are added at indexes 1, 2 and 3, and then index 3 is overwritten.
			while (this.column >= this.row.Children().Count)
			{
				this.row.Children().Add(null);
			}
			this.row.Children()[this.column] = cell;
		}

		public int GetWidth()
		{
			// Width is the horizontal span in cells and is never below 1.
			return this.row.GetSpan(this.column, true);
		}

		public void SetWidth(int width)
		{
			this.row.SetSpan(this.column, true, width);
		}

		public int GetHeight()
		{
			return this.row.GetSpan(this.column, false);
		}

		public void SetHeight(int height)
		{
			this.row.SetSpan(this.column, false, height);
		}

		private Row row;

		private int column;
	}
}
