/*
 * Paints a text run; when the owning input element has auto-ellipsis set and is not resizeable,
 * the text is cut and ended with '…' until its measured size fits each ancestor up to that
 * element, each level widened by siblings sharing its row or column. The first cut sets the
 * owner's tooltip to the uncut text; otherwise the tooltip is cleared.
 */
using System.Text;
using Brushes.Framework;
using System.Drawing;

namespace C1.Win.C1InputPanel
{
	internal class EllipsizedTextRenderer : TextRun
	{
		private InputElement _parent;
		
		internal EllipsizedTextRenderer( InputElement parent )
		{
			_parent = parent;
		}

		public override void PaintSelf(Graphics g, Rectangle rcontent)
		{
			string text = Text;

			TextStyle style = EffectiveStyle;

			bool foundTooltip = false;

			if (_parent.AutoEllipsis && !_parent.IsResizeable())
			{
				StringBuilder str = new StringBuilder( text );

				int length = text.Length;

				bool done = false;

				// Each pass measures the current text and climbs from this run to the owner; a
				// pass with no overflow leaves done true, and length 1 also stops it.
				while( length > 1 && !done )
				{
					Rectangle rcActualText = Rectangle.Empty;
					rcActualText.Size = style.Measure(this, g, text, -1);		// this gets the unwrapped one-line size
					rcActualText = style.InflateBounds( rcActualText );

					Element2 elementToConsider = this;
					done = true;
					while (!ReferenceEquals(elementToConsider, _parent))
					{
						if (rcActualText.Width > elementToConsider.Width()
							|| rcActualText.Height > elementToConsider.Height())
						{
							if (!foundTooltip)
							{
								_parent.SetToolTip(InputUtil.StringToToolTip(text));
								foundTooltip = true;
							}

							length--;

							// if we are at a & mark, we need to remove both

							bool wasKeyAccPrefix = true;
							// An odd run of '&' before the ellipsis slot would leave a lone
							// prefix, so one more character goes: "a&bc" becomes "a…", while
							// "a&&bc" gives "a&&…".
							int i = length - 2;
							while (i >= 0 && str[i] == '&')
							{
								i--;
								wasKeyAccPrefix = !wasKeyAccPrefix;
							}

							if (!wasKeyAccPrefix)
							{
								length--;
							}

							str.Length = length;

							str[length - 1] = '…';

							text = str.ToString();
							done = false;

							break;
						}

						AccountForSiblings(elementToConsider, ref rcActualText);

						elementToConsider = elementToConsider.Parent();

						rcActualText = elementToConsider.EffectiveStyle().InflateBounds( rcActualText );
					}
				}
			}

			if (!foundTooltip)
			{
				_parent.SetToolTip(string.Empty);
			}

			style.Draw( g, this, text, rcontent );
		}

		// we wish to use remaining space from our siblings...
		static private void AccountForSiblings(Element2 elementToConsider, ref Rectangle rcActualText)
		{
			Element2 parent = elementToConsider.Parent();
			if (parent.Children().Count > 1)
			{
				Rectangle rcBorders = elementToConsider.BoundsRect();
				Size spacing = parent.EffectiveStyle().MinimumSize();		// spacing size

				foreach (Element2 sibling in parent.Children())
				{
					if (!ReferenceEquals(sibling, elementToConsider) && sibling.IsVisible())
					{
						Rectangle rcSibling = sibling.BoundsRect();

						// Visible siblings overlapping this element's rows add their width plus
						// the parent's spacing; those overlapping its columns add height.
						if (rcSibling.Width > 0 && rcSibling.Bottom > rcBorders.Top && rcSibling.Top < rcBorders.Bottom)
							rcActualText.Width += rcSibling.Width + spacing.Width;
						if ( rcSibling.Height > 0 && rcSibling.Right > rcBorders.Left && rcSibling.Left < rcBorders.Right)
							rcActualText.Height += rcSibling.Height + spacing.Height;
					}					
				}
			}
		}
	}
}
