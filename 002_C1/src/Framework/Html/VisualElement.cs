namespace Framework.Html
{
	using Brushes.Framework;

	/// <summary>
	/// Base of the HTML elements that are drawn from parts rather than from text, such as the
	/// horizontal rule: a column of child elements.
	/// </summary>
	internal class VisualElement : FrameworkBase
	{
	}
}
