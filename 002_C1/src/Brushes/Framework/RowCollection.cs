/*
 * Typed view over ElementCollection for a worksheet's rows: the owner is the TableLayout, the
 * indexer casts entries to Row, and AddNewRow appends an empty row.
 */
namespace Brushes.Framework
{
	internal class RowCollection : ElementCollection
	{
		public RowCollection(TableLayout worksheet) : base(worksheet)
		{
		}

		public TableLayout GetWorksheet()
		{
			return (TableLayout)this.Owner;
		}

		public new Row this[int index]
		{
			get
			{
				return (Row)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		public int AddRow(Row row)
		{
			return base.Add(row);
		}

		public int AddNewRow()
		{
			return this.AddRow(new Row());
		}
	}
}
