/*
 * Parses inline HTML content into a BlockElement instead of building elements of its own. Text
 * becomes segments styled by the current Context, br becomes a line break and hr becomes a
 * HorizontalRule child. Nested inline tags recurse with the Context built so far, so styles
 * accumulate.
 */
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Brushes.Framework;

namespace Framework.Html
{
	internal class InlineElement
	{
		public InlineElement(BlockElement parent, TextStyle context)
		{
			Parent = parent;
			Context = context;
		}

		public static InlineElement Create(string tag, BlockElement parent, TextStyle context)
		{
			string name = tag;
			switch (name)
			{
				case "font":
				case "sub":
				case "sup":
				{
					return new FontElement(parent, context);
				}
				case "img":
				{
					return new ImageElement(parent, context);
				}
				case "a":
				{
					return new AnchorElement(parent, context);
				}
				default:
				{
					break;
				}
			}
			return new InlineElement(parent, context);
		}

		public virtual void Parse(HtmlReader reader)
		{
			reader.OnTagParsed("span");
			reader.TagName();
			// The parent's indent is restored after the loop, so an indent set inside this element
			// does not reach text after it.
			int indent = this.Parent.GetIndent();
			if (reader.IsInlineTag()) {
				this.UpdateContext(reader);
				reader.ReadNextTag();
			}

			while (!reader.AtEnd()) {
				if (reader.TagName() == string.Empty) {
					// A parent style without word wrap reads the text as preformatted.
					bool preformatted = this.Parent.Style != null && !this.Parent.Style.WordWrap;
					string text = reader.ReadText(preformatted);
					if (text.Length > 0) {
						this.Parent.AddSegments(text, Context);
					}
					reader.ReadNextTag();
				} else if (reader.TagName() == "br") {
					Parent.AppendText("\r\n");
					reader.SkipWhitespace();
					reader.ReadNextTag();
				} else if (reader.TagName() == "hr") {
					this.Parent.Children().Add(new HorizontalRule(reader));
					reader.SkipWhitespace();
					reader.ReadNextTag();
				} else if (reader.IsInlineTag()) {
					InlineElement child = InlineElement.Create(reader.TagName(), this.Parent, this.Context);
					child.Parse(reader);
				} else if (reader.IsClosingInlineTag()) {
					reader.ReadNextTag();
					break;
				} else if (reader.IsBlockTag() || reader.IsClosingBlockTag()) {
					break;
				} else {
					reader.SkipWhitespace();
					reader.ReadNextTag();
				}
			}

			this.Parent.SetIndent(indent);
			reader.OnText("span");
		}

		protected virtual void UpdateContext(HtmlReader reader)
		{
			Context = reader.ApplyTagStyle(Context, Parent);
		}

		protected TextStyle Context;

		protected BlockElement Parent;

		internal static string[] InlineTags = new string[]
		{
			"span",
			"font",
			"b",
			"i",
			"u",
			"em",
			"strong",
			"sub",
			"sup",
			"code",
			"tt",
			"small",
			"big",
			"s",
			"strike",
			"img",
			"a",
			"address",
			"q",
			"cite",
			"del",
			"ins",
			"dfn",
			"kbd",
			"samp",
			"var",
			"abbr",
			"acronym"
		};
	}
}
