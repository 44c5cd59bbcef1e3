namespace Framework.Html
{
	using Brushes.Framework;

	/// <summary>
	/// The grid of a TABLE element: its rows hold the TD elements, and TableElement keeps it as its
	/// first child.
	/// </summary>
	internal class TableView : TableLayout
	{
	}
}
