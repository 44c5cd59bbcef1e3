/*
 * Builds a tree of block-level HTML elements from an HtmlReader, then lays out and paints them.
 * CreateForTag picks the element class for a tag. Parse walks the reader's tags in order: it hands
 * text and inline tags to InlineElement helpers that write into this block, and it recurses into
 * child blocks. It stops at a closing tag or at a block this element cannot hold. Layout overrides
 * keep nested containers on their own lines and set the gap between siblings. Painting embeds
 * metafile comments for page breaks and for links taken from LinkElement children.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Brushes.Framework;

namespace Framework.Html
{
	internal class BlockElement : HtmlContainer
	{
		/// <summary>
		/// The four list tags share ListElement, and both "p" and the empty tag (text with no
		/// enclosing block) become paragraphs. Any other tag, including null, which matches no case
		/// in a string switch, gets a plain BlockElement.
		/// </summary>
		public static BlockElement CreateForTag(string tag)
		{
			string name = tag;
			switch (name)
			{
				case "ol":
				case "ul":
				case "menu":
				case "dir":
				{
					return new ListElement();
				}
				case "p":
				case "":
				{
					return new ParagraphElement();
				}
				case "li":
				{
					return new ListItem();
				}
				case "table":
				{
					return new TableElement();
				}
				default:
				{
					break;
				}
			}
			return new BlockElement();
		}

		/// <summary>
		/// On entry the reader is on this block's opening tag, or on the text or inline tag that
		/// starts it. On return it rests on the first tag this block did not take, which the
		/// caller's loop examines next.
		/// </summary>
		public virtual void Parse(HtmlReader reader)
		{
			reader.OnTagParsed("div");
			tagName = reader.TagName();
			// A real block tag is styled from its own name and consumed. Text or an inline tag is
			// styled as "p" but left in place, so the loop below parses it as content.
			if (reader.IsBlockTag()) {
				this.ParseContent(reader);
				reader.ReadNextTag();
			}
			else if (reader.TagName() == string.Empty || reader.IsInlineTag()) {
				this.ApplyElementStyle(reader, "p");
			}

			while (!reader.AtEnd()) {
				reader.SkipWhitespace();
				if (reader.IsEmptyElement() || reader.IsInlineTag()) {
					InlineElement inline = InlineElement.Create(reader.TagName(), this, null);
					inline.Parse(reader);
					continue;
				}
				if (reader.IsBlockTag()) {
					// Leaving the tag unread lets an ancestor that can hold it pick it up.
					if (!this.CanContain(reader.TagName())) {
						break;
					}
					BlockElement block = CreateForTag(reader.TagName());
					this.Children().Add((object) block);
					block.Parse(reader);
					continue;
				}
				if (reader.IsClosingBlockTag()) {
					// Compares the reader's tag name from its second character with this block's
					// name, ignoring case and only over this block's name length. A mismatch ends
					// this block without consuming the tag, so an outer block can close on it.
					// With an empty name the length is zero, so any closing block tag matches.
					if (String.Compare(reader.TagName(), 1, this.GetTagName(), 0, this.GetTagName().Length, true) != 0) {
						break;
					}
					reader.ReadNextTag();
					break;
				}
				reader.ReadNextTag();
			}

			reader.OnText("div");
		}

		/// <summary>
		/// In this base version a dd or dt cannot hold another dd or dt, so a new one closes the
		/// open one. Table rows and cells are never accepted.
		/// </summary>
		public virtual bool CanContain(string tag)
		{
			if ((this.GetTagName() == "dd" || this.GetTagName() == "dt") && (tag == "dd" || tag == "dt"))
			{
				return false;
			}
			if (tag == "tr" || tag == "td")
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A nested container always wraps and ends its line, which stacks child blocks vertically.
		/// </summary>
		protected override bool ShouldWrap(Element2 element, int start, int end)
		{
			if (element is HtmlContainer)
			{
				return true;
			}
			return base.ShouldWrap(element, start, end);
		}

		protected override bool IsLineEnd(Element2 element)
		{
			if (element is HtmlContainer)
			{
				return true;
			}
			return base.IsLineEnd(element);
		}

		protected override int GetSpacing(Element2 previous, Element2 next)
		{
			if (previous != null && next != null)
			{
				BlockElement previousBlock = previous as BlockElement;
				BlockElement nextBlock = next as BlockElement;
				if (previousBlock != null || nextBlock != null)
				{
					// When either neighbour has a margin, the result is minus the smaller one:
					// bottom 10 and top 6 give -6, while bottom 8 and top 0 give 0.
					int bottom = previous.EffectiveStyle.OuterMargin.Bottom;
					int top = next.EffectiveStyle.OuterMargin.Top;
					if (bottom > 0 || top > 0)
					{
						int overlap = Math.Min(bottom, top);
						return -overlap;
					}
					bool previousInList = (previous is ListItem) || (previous.Parent is ListItem);
					bool nextInList = (next is ListItem) || (next.Parent is ListItem);
					if ((previousInList && nextInList) || (previousInList && next is ListElement) || (nextInList && previous is ListElement))
					{
						return 0;
					}
					if ((previous is TableElement) && (next is TableElement))
					{
						return 0;
					}
					// By default the gap is two thirds of the next block's font height (the previous
					// block's when the next is not a block), so a 15-pixel font gives 10.
					return (TextStyle.GetFont(nextBlock ?? previousBlock).Height * 2) / 3;
				}
			}
			// With no block neighbour, a minimum height of 30 and a 15-pixel font return 15. A
			// minimum below the font height gives a negative value.
			if (Style != null)
			{
				Size size = Style.MinimumSize;
				if (size.Height > 0)
				{
					return Style.MinimumSize.Height - TextStyle.GetFont(this).Height;
				}
			}
			return 0;
		}

		protected override void AddSegment(TextStyle style, string text)
		{
			this.Children().Add(indent == 0 ? new TextRun(style, text) : new OffsetTextRun(style, text, this.indent));
		}

		public override void Paint(Graphics g, Rectangle bounds)
		{
			// Bit 1 of Host asks for a page-break comment before the block is painted, and bit 2
			// for one after it.
			if (Style != null && ((int)Style.Host & 1) != 0)
			{
				this.EmitMetafileComment(g, bounds, "%PDFPageBreak");
			}
			base.Paint(g, bounds);
			if (HasChildren)
			{
				string text = null;
				// text is reset at every LinkElement and carried to the visible children after it,
				// each getting a comment with its own rectangle. A link target wins over an anchor
				// name, and a failed write clears text until the next LinkElement.
				foreach (Element2 child in Children())
				{
					var link = child as LinkElement;
					if (link != null)
					{
						text = null;
						if (link.IsLink())
						{
							if (!string.IsNullOrEmpty(link.GetLinkTarget()))
							{
								text = string.Format("%PDFLink|{0}", link.GetLinkTarget());
							}
							else if (!string.IsNullOrEmpty(link.GetAnchorName()))
							{
								text = string.Format("%PDFName|{0}", link.GetAnchorName());
							}
						}
					}
					if (child.IsVisible && !string.IsNullOrEmpty(text))
					{
						Rectangle r = child.BoundsRect;
						r.Offset(bounds.Location);
						if (g.IsVisible(r) && !this.EmitMetafileComment(g, r, text))
						{
							text = null;
						}
					}
				}
			}
			if (Style != null && ((int)Style.Host & 2) != 0)
			{
				this.EmitMetafileComment(g, bounds, "%PDFPageBreak");
			}
		}

		private bool EmitMetafileComment(Graphics g, Rectangle bounds, string text)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
				{
					// A 32-bit marker, the four edges, the character count and the UTF-16 bytes,
					// all little-endian: "%PDFPageBreak" has 13 characters, 26 bytes and 50 bytes
					// in total.
					binaryWriter.Write(2290614273u);
					binaryWriter.Write(bounds.Left);
					binaryWriter.Write(bounds.Top);
					binaryWriter.Write(bounds.Right);
					binaryWriter.Write(bounds.Bottom);
					binaryWriter.Write(text.Length);
					binaryWriter.Write(Encoding.Unicode.GetBytes(text));
					binaryWriter.Flush();
					try
					{
						g.AddMetafileComment(memoryStream.ToArray());
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
		}

		protected virtual string[] GetIgnoredAttributes()
		{
			return ignoredAttributes;
		}

		protected virtual void ParseContent(HtmlReader reader)
		{
			this.ApplyElementStyle(reader, reader.TagName());
		}

		/// <summary>
		/// The nearest ancestor with an alignment other than None passes it down, after cloning so
		/// the existing style object is unchanged. Cascaded styles are applied after presentation
		/// attributes. A positive SelectionStart or SelectionLength fixes the width or height.
		/// </summary>
		private void ApplyElementStyle(HtmlReader reader, string tag)
		{
			for (Element2 ancestor = this.Parent; ancestor != null; ancestor = ancestor.Parent)
			{
				if (ancestor.Style != null && ancestor.Style.HorizontalAlign != BorderStyle2.None)
				{
					this.SetStyle((Style != null) ? Style.Clone() : CssParser.CreateStyle());
					Style.HorizontalAlign = ancestor.Style.HorizontalAlign;
					break;
				}
			}
			this.SetStyle(reader.ApplyPresentationAttributes(Style, this, this.GetIgnoredAttributes()));
			this.SetStyle(reader.ApplyCascadedStyles(Style, this, tag));
			if (Style != null)
			{
				if (Style.SelectionStart > 0)
				{
					this.SetWidth(Style.SelectionStart);
				}
				if (Style.SelectionLength > 0)
				{
					this.SetHeight(Style.SelectionLength);
				}
			}
			if (Style != null && Style.Cursor != null)
			{
				this.SetHitTestable(true);
			}
			reader.SkipWhitespace();
		}

		public BlockElement()
		{
		}

		internal static string[] BlockTags = new string[]
		{
			"div",
			"p",
			"h1",
			"h2",
			"h3",
			"h4",
			"h5",
			"h6",
			"center",
			"pre",
			"blockquote",
			"ol",
			"ul",
			"menu",
			"dir",
			"li",
			"dl",
			"dt",
			"dd",
			"table",
			"tr",
			"td"
		};
		
		/// <summary>
		/// align and dir are the presentation attributes a block takes (HtmlReader applies the listed
		/// ones); an ancestor's alignment reaches the style through the ancestor alignment step.
		/// </summary>
		private static string[] ignoredAttributes = new string[]
		{
			"align",
			"dir"
		};
		
		private string tagName;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual string GetTagName()
		{
			return this.tagName;
		}

		/// <summary>
		/// Saved and restored by InlineElement.Parse, and read by AddSegment.
		/// </summary>
		private int indent;

		[System.Runtime.CompilerServices.SpecialName]
		public int GetIndent()
		{
			return this.indent;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetIndent(int value)
		{
			this.indent = value;
		}

		/// <summary>
		/// Text run whose baseline is moved by the block's indent (SUB, SUP): the offset is taken out
		/// of the descent, so a positive offset raises the run.
		/// </summary>
		internal class OffsetTextRun : TextRun
		{
			public OffsetTextRun(TextStyle style, string text, int offset)
				: base(style, text)
			{
				this.offset = offset;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override int GetExtraWidth()
			{
				return base.GetExtraWidth() - this.offset;
			}

			private int offset;
		}
	}
}
