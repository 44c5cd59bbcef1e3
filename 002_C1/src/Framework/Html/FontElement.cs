namespace Framework.Html
{
	using System.Drawing;
	using Brushes.Framework;

	/// <summary>
	/// Represents a FONT, SUB or SUP element.
	/// </summary>
	internal class FontElement : InlineElement
	{
		private static string[] fontAttributes = new string[] { "face", "size", "color" };

		public FontElement(BlockElement parent, TextStyle context)
			: base(parent, context)
		{
		}

		/// <summary>
		/// Adds the face, size and color attributes to the tag's style. SUB and SUP take a font two
		/// thirds the size and move the baseline of their runs down or up by a third of the line
		/// height, through the parent's indent, which the parse puts back at the end of the element.
		/// </summary>
		protected override void UpdateContext(HtmlReader reader)
		{
			string tag = reader.TagName();
			base.UpdateContext(reader);
			Context = reader.ApplyPresentationAttributes(Context, Parent, fontAttributes);
			if (tag == "sub" || tag == "sup")
			{
				Font font = (Context != null && Context.Font != null) ? Context.Font : TextStyle.GetFont(Parent);
				Context = (Context != null) ? Context.Clone() : CssParser.CreateStyle();
				Context.Font = new Font(font.FontFamily, font.Size * 2 / 3, font.Style);
				int offset = font.Height / 3;
				Parent.SetIndent(Parent.GetIndent() + (tag == "sup" ? offset : -offset));
			}
		}
	}
}
