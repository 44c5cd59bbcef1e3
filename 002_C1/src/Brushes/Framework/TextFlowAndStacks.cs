using System;
using System.Drawing;
using System.Collections;

namespace Brushes.Framework
{
	/// <summary>
	/// Represents a flow of text that is split into any number of <see cref="TextRun"/> instances and wrapped into lines.
	/// </summary>
	internal class TextFlowLayout : ElementContainer
	{
		/// <summary>
		/// Sentinel width meaning no limit. A layout with this width takes the width of its widest
		/// line.
		/// </summary>
		internal const int UnlimitedSize = 1000000;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextFlowLayout"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the layout.</param>
		/// <param name="text">The input text.</param>
		public TextFlowLayout(TextStyle style, string text)
		{
			SetStyle(style);
			AddText(text);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TextFlowLayout"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the layout.</param>
		public TextFlowLayout(TextStyle style)
			: this(style, null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="TextFlowLayout"/> class.
		/// </summary>
		/// <param name="text">The input text.</param>
		public TextFlowLayout(string text)
			: this(null, text) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="TextFlowLayout"/> class.
		/// </summary>
		public TextFlowLayout()
			: this(null, null) { }

		/// <summary>
		/// Adds input text.
		/// </summary>
		/// <param name="text">The input text.</param>
		public void AddText(string text)
		{
			AddSegments(text, null);
		}

		/// <summary>
		/// Adds input text split into segments.
		/// </summary>
		/// <param name="text">The input text.</param>
		/// <param name="style">The style of the segments to be created.</param>
		public void AddSegments(string text, TextStyle style)
		{
			if (text == null || text.Length == 0)
			{
				return;
			}
			// check text that need a breaking space.
			int b = 0;
			for (; ; )
			{
				int nbsp = FindBreakingSpace(text, b);
				if (nbsp < 0)
				{
					// Text ending on a break character stops here without adding an empty run.
					if (b >= text.Length) return;
					AddSegment(style, text.Substring(b));
					break;
				}
				// Each segment keeps its breaking character at its end; "ab cd" gives "ab " and
				// "cd". A trailing break character leaves no empty segment.
				AddSegment(style, text.Substring(b, nbsp - b + 1));
				// last charactor is breaking space.
				b = nbsp + 1;
			}
		}

		/// <summary>
		/// Creates a <see cref="TextRun"/> with a special text.
		/// </summary>
		/// <param name="style">The style of the segment.</param>
		/// <param name="text">The segment text.</param>
		protected virtual void AddSegment(TextStyle style, string text)
		{
			Children().Add(new TextRun(style, text));
		}

		private int FindBreakingSpace(string text, int start)
		{
			for (int n = start; n < text.Length; n++)
			{
				char ch = text[n];
				// '\0' marks that there is no next character.
				char ch2 = (n < text.Length - 1) ? text[n + 1] : '\0';
				if (BreakingSpaces.IndexOf(ch) > -1)
				{
					// breaking charactor, should has a space.
					return n;
				}
				else if (IsCjk(ch) || IsCjk(ch2))
				{
					// Breaks after a CJK-adjacent character only if it may end a line and the next
					// character may start one. At the end of the text, ch2 is '\0' and only the
					// first test applies.
					if (NoPreBreakSpaces.IndexOf(ch) <= -1 &&
						(ch2 <= '\0' || NoPostBreakSpaces.IndexOf(ch2) <= -1))
					{
						return n;
					}
				}
			}
			// nothing.
			return -1;
		}

		private bool IsCjk(char ch)
		{
			return (ch >= 0x2E80 && ch <= 0xD7FF) ||
				(ch >= 0xF900 && ch <= 0xFAFF) ||
				(ch >= 0xFE30 && ch <= 0xFE4F) ||
				(ch >= 0xFF00 && ch <= 0xFFEF) ||
				(ch >= 0x1100 && ch <= 0x11FF);
		}

		/// <summary>
		/// Gets whether a new line should start before the element.
		/// </summary>
		/// <param name="element">The element to be placed.</param>
		/// <param name="x">The right edge of the current line.</param>
		/// <param name="right">The right edge of the layout.</param>
		protected virtual bool ShouldWrap(Element2 element, int x, int right)
		{
			// Block elements always start on a new line.
			if ((element.GetElementKind & Element2.ElementKind.Block) != 0)
			{
				return true;
			}
			if (EffectiveStyle.WordWrap && x + element.Width > right)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets whether the element ends the current line.
		/// </summary>
		/// <param name="element">The element to be checked.</param>
		protected virtual bool IsLineEnd(Element2 element)
		{
			// A run ending in "\n" reports Inline, so whatever follows it starts a new line.
			return (element.GetElementKind & Element2.ElementKind.Inline) != 0;
		}

		/// <summary>
		/// Gets the spacing between two lines.
		/// </summary>
		/// <param name="previous">The last element of the previous line.</param>
		/// <param name="next">The first element of the next line.</param>
		protected virtual int GetSpacing(Element2 previous, Element2 next)
		{
			return 0;
		}

		/// <summary>
		/// Lays out the text runs into lines.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		public override void OnRender(Graphics g)
		{
			if (!NeedsLayout)
			{
				return;
			}
			if (IsWidthAuto)
			{
				int width = UnlimitedSize;
				// Falls back to UnlimitedSize when the parent is itself unlimited or has no
				// positive client width.
				if (Parent != null && Parent.Width != UnlimitedSize)
				{
					Rectangle parentBounds = Parent.ClientBounds;
					if (parentBounds.Width > 0)
					{
						width = Parent.ClientBounds.Width;
					}
				}
				SetAutoWidth(width);
			}
			Rectangle rec = ClientBounds;
			Point pt = rec.Location;
			// Only the first line is shifted by WidthLimit; later lines restart at rec.Left.
			pt.X += EffectiveStyle.WidthLimit;
			int lineItemCount = 0;
			int lineRight = pt.X;
			int maxRight = 0;
			int ascent = 0;
			int descent = 0;
			System.Drawing.Size sz = new System.Drawing.Size(rec.Width, 0);
			ArrayList lineStarts = new ArrayList();
			lineStarts.Add(0);
			Element2 previous = null;
			bool lineEnded = false;
			for (int i = 0; i < Children().Count; i++)
			{
				Element2 ui = Children().GetAt(i);
				if (!ui.IsVisible)
				{
					continue;
				}
				if (ui.NeedsLayout)
				{
					ui.OnRender(g);
				}
				// ShouldWrap is skipped for the first element of a line, so an element wider than
				// the layout still gets a line of its own. A newline-ended run forces the next
				// element onto a new line.
				if (lineEnded || lineItemCount > 0 && ShouldWrap(ui, lineRight, rec.Right))
				{
					// start a new line.
					pt.X = rec.Left;
					pt.Y += ascent + descent;
					if (lineStarts.Count > 0)
					{
						// Children.GetAt(i - 1) is the element just before i in Children, whether
						// or not it is visible.
						previous = Children().GetAt(i - 1);
					}
					pt.Y += GetSpacing(previous, ui);
					lineItemCount = 0;
					lineRight = pt.X;
					ascent = descent = 0;
					lineStarts.Add(i);
				}
				lineItemCount++;
				ui.SetLocation(pt);
				lineRight += ui.Width;
				maxRight = System.Math.Max(maxRight, lineRight);
				int extra = ui.GetExtraWidth();
				// GetExtraWidth acts as the descent below the baseline. A 20-high element with
				// extra 4 has ascent 16 and descent 4, and the line height is the largest ascent
				// plus the largest descent.
				ascent = System.Math.Max(ascent, ui.Height - extra);
				descent = System.Math.Max(descent, extra);
				pt.Offset(ui.Width, 0);
				lineEnded = IsLineEnd(ui);
			}
			// Only an unlimited-width layout shrinks to its widest line; otherwise the width stays
			// the client width.
			if (Width == UnlimitedSize)
			{
				sz.Width = maxRight - rec.X;
			}
			sz.Height = pt.Y + ascent + descent - rec.Y;
			// The size is set before aligning, because alignment and mirroring read ClientBounds.
			// Mirroring runs last so it works on the aligned positions.
			SetContentSize(sz);
			AlignLines(lineStarts);
			if (IsRightToLeft())
			{
				MirrorLines(g, lineStarts);
			}
			MarkLayoutRequired(false);
		}

		/// <summary>
		/// Mirrors all lines for right-to-left layout.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		/// <param name="lineStarts">The index list of the first element of each line.</param>
		private void MirrorLines(Graphics g, ArrayList lineStarts)
		{
			for (int count = lineStarts.Count, n = 0; n < count; n++)
			{
				int start = (int)lineStarts[n];
				int end = (n + 1 < lineStarts.Count) ? (int)lineStarts[n + 1] : Children().Count;
				MirrorLine(g, start, end);
			}
		}

		/// <summary>
		/// Mirrors one line for right-to-left layout.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		/// <param name="start">The index of the first element of the line.</param>
		/// <param name="end">The index after the last element of the line.</param>
		private void MirrorLine(Graphics g, int start, int end)
		{
			int trailing = 0;
			Rectangle rec = ClientBounds;
			for (int i = start; i < end; i++)
			{
				Element2 ui = Children().GetAt(i);
				// Mirrors about the client area: the new X is rec.Left + rec.Right - X - Width - trailing.
				// For example, with left 0 and width 100, an element at X 10 and 20 wide moves by 60 to X 70.
				int dx = rec.Left + rec.Right - 2 * ui.X - ui.Width - trailing;
				TextRun run = ui as TextRun;
				// A run ending in spaces is moved right by the width of its trailing whitespace,
				// and every later element in the line is moved left by that width. The value is
				// replaced, not summed, when another such run follows.
				if (run != null && run.Text.EndsWith(" "))
				{
					// Counts all trailing whitespace, not just spaces; "ab  " gives 2, so two
					// space widths are used.
					int spaces = run.Text.Length - run.Text.TrimEnd().Length;
					trailing = ui.EffectiveStyle.Measure(ui, g, " ").Width * spaces;
					dx += trailing;
				}
				ui.Offset(dx, 0);
			}
		}

		/// <summary>
		/// Aligns all lines.
		/// </summary>
		/// <param name="lineStarts">The index list of the first element of each line.</param>
		private void AlignLines(ArrayList lineStarts)
		{
			Rectangle rec = ClientBounds;
			TextStyle style = EffectiveStyle;
			if (style.HorizontalAlign != BorderStyle2.None &&
				style.HorizontalAlign != BorderStyle2.Solid)
			{
				// the last line is not justified.
				int lineCount = (style.HorizontalAlign == BorderStyle2.Double) ? lineStarts.Count - 1 : lineStarts.Count;
				for (int n = 0; n < lineCount; n++)
				{
					int start = (int)lineStarts[n];
					int end = (n + 1 < lineStarts.Count) ? (int)lineStarts[n + 1] : Children().Count;
					// Lines ending in a newline run (Inline) are also left unjustified under
					// Double.
					if (style.HorizontalAlign != BorderStyle2.Double ||
						(Children().GetAt(end - 1).GetElementKind & Element2.ElementKind.Inline) == 0)
					{
						ArrangeChildrenHorizontally(rec, style.HorizontalAlign, start, end - start);
					}
				}
			}
			for (int n = 0; n < lineStarts.Count; n++)
			{
				int start = (int)lineStarts[n];
				int end = (n + 1 < lineStarts.Count) ? (int)lineStarts[n + 1] : Children().Count;
				AlignBaselines(start, end - start);
			}
			if (style.VerticalAlign != BorderStyle2.None &&
				style.VerticalAlign != BorderStyle2.Solid)
			{
				AlignVertically(rec, style.VerticalAlign, lineStarts);
			}
		}

		/// <summary>
		/// Aligns the elements of a line on a common baseline.
		/// </summary>
		/// <param name="nItemIndex">The index of the first element to be aligned.</param>
		/// <param name="nCount">The number of elements to be aligned.</param>
		private void AlignBaselines(int nItemIndex, int nCount)
		{
			int nMaxScanLine = 0;
			for (int i = nItemIndex; i < nItemIndex + nCount; i++)
			{
				Element2 vitem = Children().GetAt(i);
				// The baseline is the largest ascent (Height - extra). An element with ascent 12
				// in a line whose largest is 16 moves down 4.
				nMaxScanLine = System.Math.Max(nMaxScanLine, vitem.Height - vitem.GetExtraWidth());
			}
			for (int i = nItemIndex; i < nItemIndex + nCount; i++)
			{
				Element2 vitem = Children().GetAt(i);
				int nOffsetLine = vitem.Height - vitem.GetExtraWidth();
				vitem.Offset(0, nMaxScanLine - nOffsetLine);
			}
		}

		/// <summary>
		/// Places the lines vertically within the given rectangle.
		/// </summary>
		/// <param name="rect">The rectangle of the layout.</param>
		/// <param name="alignment">The alignment policy.</param>
		/// <param name="lineStarts">The index list of the first element of each line.</param>
		private void AlignVertically(Rectangle rect, BorderStyle2 alignment, ArrayList lineStarts)
		{
			if (alignment == BorderStyle2.None ||
				alignment == BorderStyle2.Solid)
			{
				return;
			}
			int maxScanLine = 0;
			// Only the elements of the last line are scanned, since it lies lowest after layout.
			int n = (int)lineStarts[lineStarts.Count - 1];
			for (; n < Children().Count; n++)
			{
				maxScanLine = System.Math.Max(maxScanLine, Children().GetAt(n).BoundsRect.Bottom);
			}
			// This is the free space below the content. If there is none or it is negative, the
			// lines stay where they are.
			int count = rect.Bottom - maxScanLine;
			if (count <= 0)
			{
				return;
			}
			switch (alignment)
			{
				// Bottom
				case BorderStyle2.Dotted:
					Children().MoveAll(0, count);
					break;
				// Middle
				case BorderStyle2.Dashed:
					Children().MoveAll(0, count / 2);
					break;
				// Distribute lines
				case BorderStyle2.Double:
					for (n = 0; n < lineStarts.Count; n++)
					{
						int start = (int)lineStarts[n];
						int end = (n + 1 < lineStarts.Count) ? (int)lineStarts[n + 1] : Children().Count;
						for (int i = start; i < end; i++)
						{
							Element2 vitem = Children().GetAt(i);
							// Line n moves down by count * n / (lines - 1). With 30 free pixels
							// and 4 lines, the offsets are 0, 10, 20 and 30: the first line stays
							// and the last reaches the bottom. A single line never moves.
							vitem.Offset(0, lineStarts.Count > 1 ? count * n / (lineStarts.Count - 1) : 0);
						}
					}
					break;
			}
		}

		private static string BreakingSpaces = " -\n";
		// characters that can not be end of line
		private static string NoPreBreakSpaces = "$(*,£¥·‘“〈《「『【〔〖〝﹗﹙﹛＄（．［｛￡￥([{£¥‘“‵々〇〉》」〔〝︴︶︸︺︼︾﹀﹂﹗﹙﹛（｛([｛〔〈《「『【〘〖〝‘“｟«—…‥〳〴〵漢字$([\\{£¥‘“々〇〉》」〔＄（［｛｠￥￦ #";
		// characters that can not be head of line
		private static string NoPostBreakSpaces = "!%),.:;>?]}¢¨°·ˇˉ―‖’”„‟†‡›℃∶、。〃〆〈《「『〕〗〞︵︹︽︿﹃﹘﹚﹜！＂％＇），．：；？］｀｜｝～·–— ’”•‥„‧ †╴ 、。〆〈《「『〕〞︰︱︲︳︵︷︹︻︽︿﹁﹃﹏﹐﹑﹒\uFE53﹔﹕﹖﹘﹚﹜！），．：；？］｜｝､)]｝〕〉》」』】〙〗〟’”｠»ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々〻‐゠–〜 ?!‼⁇⁈⁉・、:;,。.!%),.:;?]}¢°’”†‡℃〆〈《「『〕！％），．：；？］｝";
	}

	/// <summary>
	/// Represents a stack that places any number of elements in a row or a column.
	/// </summary>
	internal class OrientedStack : ElementContainer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OrientedStack"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the stack.</param>
		/// <param name="horz">If true the layout in this stack will be horizontal, otherwise default vertical.</param>
		public OrientedStack(TextStyle style, bool horz)
		{
			SetStyle(style);
			// With the Horizontal flag clear the stack is vertical.
			SetState(Element2.ElementState.Horizontal, horz);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="OrientedStack"/> class.
		/// </summary>
		/// <param name="horz">If true the layout in this stack will be horizontal, otherwise default vertical.</param>
		public OrientedStack(bool horz)
			: this(null, horz) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="OrientedStack"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the stack.</param>
		public OrientedStack(TextStyle style)
			: this(style, false) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="OrientedStack"/> class.
		/// </summary>
		public OrientedStack()
			: this(null, false) { }

		/// <summary>
		/// Gets or sets item orientation.
		/// </summary>
		public System.Windows.Forms.Orientation Orientation
		{
			get
			{
				return (HasState(Element2.ElementState.Horizontal) ? System.Windows.Forms.Orientation.Horizontal : System.Windows.Forms.Orientation.Vertical);
			}
			set
			{
				// RequestLayout is called only when SetState returns true for the orientation
				// flag.
				if (SetState(Element2.ElementState.Horizontal, value == System.Windows.Forms.Orientation.Horizontal)) RequestLayout();
			}
		}

		/// <summary>
		/// Lays out this item.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		public override void OnRender(System.Drawing.Graphics g)
		{
			if (!NeedsLayout)
			{
				return;
			}
			// Children are placed first and then aligned within the final client bounds.
			this.PaintChildren(g);
			this.PaintOverlay(g);
			this.MarkLayoutRequired(false);
		}

		/// <summary>
		/// Places the children one after another.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		protected override void PaintChildren(System.Drawing.Graphics g)
		{
			Rectangle rec = this.ClientBounds;
			Point pt = rec.Location;
			System.Drawing.Size sz = System.Drawing.Size.Empty;
			TextStyle settings = EffectiveStyle;
			System.Drawing.Size innerSp = settings.MinimumSize;
			bool horz = HasState(Element2.ElementState.Horizontal);
			if (horz && settings.VerticalAlign == BorderStyle2.Double ||
				!horz && settings.HorizontalAlign == BorderStyle2.Double)
			{
				// stretch, fixed size children must be laid out again.
				foreach (Element2 ui in Children())
				{
					if (ui.IsAutoSize)
					{
						ui.SetState(Element2.ElementState.LayoutDirty, true);
					}
				}
			}
			int nItemCount = 0;
			foreach (Element2 ui in Children())
			{
				if (ui.IsVisible)
				{
					if (ui.NeedsLayout)
					{
						ui.OnRender(g);
					}
					if (horz)
					{
						ui.SetLocation(pt);
						// Children with zero size on the main axis are placed but do not advance
						// the position or add a gap.
						if (ui.Width > 0)
						{
							nItemCount++;
							pt.Offset(ui.Width + innerSp.Width, 0);
						}
						if (ui.Height > sz.Height)
						{
							sz.Height = ui.Height;
						}
					}
					else
					{
						ui.SetLocation(pt);
						if (ui.Height > 0)
						{
							nItemCount++;
							pt.Offset(0, ui.Height + innerSp.Height);
						}
						if (ui.Width > sz.Width)
						{
							sz.Width = ui.Width;
						}
					}
				}
			}
			// adjust the size
			if (horz)
			{
				sz.Width = pt.X - rec.X;
				if (nItemCount > 0)
				{
					// Removes the gap after the last counted child. Widths 10, 20 and 30 with a
					// gap of 5 advance 75, leaving 70.
					sz.Width -= innerSp.Width;
				}
			}
			else
			{
				sz.Height = pt.Y - rec.Y;
				if (nItemCount > 0)
				{
					sz.Height -= innerSp.Height;
				}
			}
			base.SetContentSize(sz);
		}

		/// <summary>
		/// Aligns the children of this item.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		protected override void PaintOverlay(Graphics g)
		{
			if (!HasChildren)
			{
				return;
			}
			TextStyle settings = EffectiveStyle;
			System.Drawing.Rectangle rec = this.ClientBounds;
			if (HasState(Element2.ElementState.Horizontal))
			{
				BorderStyle2 align = settings.VerticalAlign;
				if (align != BorderStyle2.None && align != BorderStyle2.Solid)
				{
					if (align == BorderStyle2.Double)
					{
						this.Offset(g, false);
					}
					for (int n = 0; n < Children().Count; n++)
					{
						// In a row, each child is aligned on the cross axis on its own; the main
						// axis is arranged as one group.
						this.ArrangeChildrenVertically(rec, align, n, 1);
					}
				}
				align = settings.HorizontalAlign;
				if (align != BorderStyle2.None && align != BorderStyle2.Solid)
				{
					// With a single child, stretching it to the full width is the whole
					// arrangement.
					if (align == BorderStyle2.Double && Children().Count == 1)
					{
						this.Offset(g, true);
						return;
					}
					this.ArrangeChildrenHorizontally(rec, align, 0, Children().Count);
				}
			}
			else
			{
				BorderStyle2 align = settings.HorizontalAlign;
				if (align != BorderStyle2.None && align != BorderStyle2.Solid)
				{
					// In a column, Double stretches every visible child to the client width
					// instead of aligning it.
					if (align == BorderStyle2.Double)
					{
						this.Offset(g, true);
					}
					else
					{
						for (int n = 0; n < Children().Count; n++)
						{
							this.ArrangeChildrenHorizontally(rec, align, n, 1);
						}
					}
				}
				align = settings.VerticalAlign;
				if (align != BorderStyle2.None && align != BorderStyle2.Solid)
				{
					if (align == BorderStyle2.Double && Children().Count == 1)
					{
						this.Offset(g, false);
						return;
					}
					this.ArrangeChildrenVertically(rec, align, 0, Children().Count);
				}
			}
		}
		/// <summary>
		/// Stretches the visible children across the client area.
		/// </summary>
		/// <param name="g">The Graphics to be rendered.</param>
		/// <param name="horz">If true the width is stretched, otherwise the height.</param>
		private void Offset(Graphics g, bool horz)
		{
			System.Drawing.Size size = ClientBounds.Size;
			foreach (Element2 ui in Children())
			{
				if (ui.IsVisible)
				{
					Rectangle rect = ui.BoundsRect;
					if (horz)
					{
						// Keeps the location and replaces only the stretched dimension with the
						// client size.
						rect.Width = size.Width;
					}
					else
					{
						rect.Height = size.Height;
					}
					ui.Arrange(g, rect);
				}
			}
		}
	}
	/// <summary>
	/// Represents a stack that places its children in a row.
	/// </summary>
	internal class HorizontalStack : OrientedStack
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HorizontalStack"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the stack.</param>
		public HorizontalStack(TextStyle style)
			: base(style, true) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="HorizontalStack"/> class.
		/// </summary>
		public HorizontalStack()
			: this(null) { }
	}
	/// <summary>
	/// Represents a stack that places its children in a column.
	/// </summary>
	internal class FrameworkBase : OrientedStack
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameworkBase"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the stack.</param>
		public FrameworkBase(TextStyle style)
			: base(style, false) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameworkBase"/> class.
		/// </summary>
		public FrameworkBase()
			: this(null) { }
	}

	/// <summary>
	/// Represents a run of text
	/// </summary>
	internal class TextRun : ContentElement
	{
		private string _text;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextRun"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the run.</param>
		/// <param name="text">The text of the run.</param>
		public TextRun(TextStyle style, string text)
		{
			SetStyle(style);
			this.Text = text;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TextRun"/> class.
		/// </summary>
		/// <param name="style">The <see cref="TextStyle"/> of the run.</param>
		public TextRun(TextStyle style)
			: this(style, null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="TextRun"/> class.
		/// </summary>
		/// <param name="text">The text of the run.</param>
		public TextRun(string text)
			: this(null, text) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="TextRun"/> class.
		/// </summary>
		public TextRun()
			: this(null, null) { }

		/// <summary>
		/// Gets or sets the text of the run.
		/// </summary>
		public string Text
		{
			get
			{
				// A null text reads as empty, so EndsWith and Length never see null.
				if (_text == null)
					return string.Empty;
				else
					return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					// A fixed-size run needs a new layout when its text changes; otherwise it is
					// only redrawn, and only while visible in the tree.
					if (IsAutoSize)
					{
						RequestLayout();
						return;
					}
					if (IsVisibleInTree)
					{
						RequestRedraw();
					}
				}
			}
		}

		/// <summary>
		/// Gets raw text.
		/// </summary>
		/// <returns>The raw text.</returns>
		public override object GetContent()
		{
			return this.Text;
		}

		/// <summary>
		/// Gets whether this run ends a line.
		/// </summary>
		public override Element2.ElementKind GetElementKind
		{
			get
			{
				if (!this.Text.EndsWith("\n"))
				{
					return Element2.ElementKind.None;
				}
				else
				{
					return Element2.ElementKind.Inline;
				}
			}
		}
	}
}
