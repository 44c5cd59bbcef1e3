/*
 * Typed view over ElementCollection for a worksheet's columns: the owner is the TableLayout, the
 * indexer casts entries to Column, and AddNewColumn appends a blank column and returns the base
 * Add result.
 */
namespace Brushes.Framework
{
	internal class ColumnCollection : ElementCollection
	{
		public ColumnCollection(TableLayout worksheet) : base(worksheet)
		{
		}

		public TableLayout GetWorksheet()
		{
			return (TableLayout)this.Owner;
		}

		public new Column this[int index]
		{
			get
			{
				// The cast throws if anything other than a Column was stored through the base
				// collection.
				return (Column)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		public int AddColumn(Column column)
		{
			return base.Add(column);
		}

		public int AddNewColumn()
		{
			return this.AddColumn(new Column());
		}
	}
}
