/*
 * Places an element container's visible children in lines that wrap and, when the style asks for
 * it, realigns each finished line. PaintChildren does the placement only while the container needs
 * layout, and it measures any child that itself needs layout first. PaintOverlay then groups
 * children by the row Y or column X that placement gave them and passes each group to the
 * inherited arrange helpers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Brushes.Framework
{
	/// <summary>
	/// Flows visible children into lines that wrap. The Horizontal state flag holds the
	/// orientation: set means horizontal lines, clear means vertical columns.
	/// </summary>
	class FlowLayout : ElementContainer
	{
		public FlowLayout(TextStyle style, bool horizontal)
		{
			SetStyle(style);
			SetState(ElementState.Horizontal, horizontal);
		}
		public FlowLayout(TextStyle style) : this(style, false)
		{
		}
		public FlowLayout(bool horizontal) : this(null, horizontal)
		{
		}
		public FlowLayout() : this(null, false)
		{
		}
		public Orientation Direction
		{
			get
			{
				return HasState(ElementState.Horizontal) ?
					Orientation.Horizontal : Orientation.Vertical;
			}
			set
			{
				if(SetState(ElementState.Horizontal, value == Orientation.Horizontal))
					RequestLayout();
			}
		}
		protected override void PaintChildren(Graphics g)
		{
			if(NeedsLayout)
			{
				Rectangle rect = ClientBounds;
				Point pt = rect.Location;
				bool horz = HasState(ElementState.Horizontal);
				// The style's MinimumSize serves as the gap: its Width between columns or between
				// items on a line, its Height between lines.
				Size spacing = EffectiveStyle.MinimumSize;
				int max_on_line = 0, max_width = 0, max_height = 0;
				foreach(Element2 node in Children())
				{
					if(node.IsVisible)
					{
						if(node.NeedsLayout)
							node.OnRender(g);
						if(horz)
						{
							// A child that starts a line is always placed, even if it is wider
							// than the client area, and only later children wrap. E.g. Right 100,
							// gap 5 and widths 40, 40, 40 put children at X 0 and 45; then 90 + 40
							// > 100 sends the third to X 0 on the next line.
							if(max_on_line > 0 && pt.X + node.Width > rect.Right)
							{
								max_on_line = 0;
								pt.Y += max_height + spacing.Height;
								pt.X = rect.X;
								max_height = max_width = 0;
							}
						}
						else
						{
							if(max_on_line > 0 && pt.Y + node.Height > rect.Bottom)
							{
								max_on_line = 0;
								pt.X += max_width + spacing.Width;
								pt.Y = rect.Y;
								max_height = max_width = 0;
							}
						}
						node.SetLocation(pt);
						++max_on_line;
						max_height = Math.Max(max_height, node.Height);
						max_width = Math.Max(max_width, node.Width);
						if(horz)
						{
							// Zero-width children take no space and add no gap.
							if(node.Width > 0)
								pt.Offset(node.Width + spacing.Width, 0);
						}
						else
						{
							if(node.Height > 0)
								pt.Offset(0, node.Height + spacing.Height);
						}
					}
				}
			}
		}
		protected override void PaintOverlay(Graphics g)
		{
			if(!HasChildren)
				return;
			TextStyle style = EffectiveStyle;
			Rectangle rect = ClientBounds;
			int i = 0;
			// Leading hidden children are skipped; if every child is hidden, nothing is aligned.
			while(i < Children().Count && !Children()[i].IsVisible)
				++i;
			if(i < Children().Count)
			{
				if(HasState(ElementState.Horizontal))
				{
					BorderStyle2 align = style.HorizontalAlign;
					// None and Solid mean no alignment here.
					if(align != BorderStyle2.None && align != BorderStyle2.Solid)
					{
						int row = Children()[i].Y;
						for(int j = i + 1; j < Children().Count; ++j)
						{
							// A visible child with a larger Y than the current group starts a new
							// line, since PaintChildren moved each wrap downward; the run handed
							// on also counts any hidden children in between.
							if(Children()[j].IsVisible && Children()[j].Y > row)
							{
								ArrangeChildrenHorizontally(rect, align, i, j - i);
								i = j;
								row = Children()[j].Y;
							}
						}
						// The last line runs to the end of the child list.
						ArrangeChildrenHorizontally(rect, align, i, Children().Count - i);
					}
				}
				else
				{
					BorderStyle2 align = style.VerticalAlign;
					if(align != BorderStyle2.None && align != BorderStyle2.Solid)
					{
						int col = Children()[i].X;
						for(int j = i + 1; j < Children().Count; ++j)
						{
							if(Children()[j].IsVisible && Children()[j].X > col)
							{
								ArrangeChildrenVertically(rect, align, i, j - i);
								i = j;
								col = Children()[j].X;
							}
						}
						ArrangeChildrenVertically(rect, align, i, Children().Count - i);
					}
				}
			}
		}
	}
}
