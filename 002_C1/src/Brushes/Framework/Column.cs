/*
 * An empty column entry with no style and no value; Row.Paint reads its IsVisible to decide
 * whether that column's cells are drawn.
 */
namespace Brushes.Framework
{
	internal class Column : ValueItem
	{
		public Column() : base(null, null)
		{
		}
	}
}
