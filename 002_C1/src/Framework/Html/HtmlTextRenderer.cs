/*
 * Builds an HtmlDocument from HTML text, a font, a brush, a vertical offset and a right-to-left
 * flag, and keeps it until one of those inputs changes. Draw rebuilds and renders only on such a
 * change, and DrawText gives it a scratch device context so the document can be laid out without a
 * visible target. ContentWidth, ContentHeight and RenderPage all read the document from the last
 * rebuild, so Draw or DrawText has to run first. RenderPage copies one vertical slice of that
 * document into a metafile, moving the slice's bottom up so that text crossing the limit is not
 * cut.
 */
namespace Framework.Html
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using Brushes.Framework;

    /// <summary>
    /// Provides methods for painting html text.
    /// </summary>
    internal class HtmlTextRenderer
    {
        #region Fields

        // if this is === to text, we're already formatted
        private string _text;
        // check if we repaint, do not keep references to the rest
        private Font _font;
        /// <summary>
        /// Last brush used; a null brush passed to Draw never forces a rebuild by itself, but it is
        /// stored here if a rebuild happens for another reason.
        /// </summary>
        private Brush _color;
        private bool _rtl;
        /// <summary>
        /// Vertical offset in points from the last rebuild, converted to pixels only when positive.
        /// </summary>
        private float _babyVerAlignOff;
        private HtmlDocument _htmlControl;

        #endregion Fields

        #region Methods (9) 

        // Public Methods (7) 

        public void Draw(IntPtr handle, string htmlText, Font drawFont, Brush foreBrush, float verAlign, bool rightToLeft)
        {
            // A rebuild is needed when no document exists yet or when any cached input differs
            // from the one passed in.
            bool needRefresh = _htmlControl == null || htmlText != _text || drawFont != _font || verAlign != _babyVerAlignOff || 
                rightToLeft != _rtl;
            if (foreBrush != null)
                needRefresh = needRefresh || foreBrush != _color;

            if (needRefresh)
            {
                _text = htmlText;
                _color = foreBrush;
                _font = drawFont;
                _babyVerAlignOff = verAlign;
                _rtl = rightToLeft;

                TextStyle proxy = createProxyControl(drawFont, foreBrush, rightToLeft);

                _htmlControl = new HtmlDocument(proxy, htmlText);
                // Points become pixels at 96/72 with rounding: verAlign 9 gives 9 * 96 / 72 + 0.5
                // = 12.5, truncated to 12; zero or negative values leave BaseOffsetY unset.
                if (verAlign > 0)
                {
                    // convert point size to pixels
                    _htmlControl.BaseOffsetY = (int)(verAlign * 96 / 72 + 0.5f);
                }
                // OnRender runs only on a rebuild, so a repeat call with identical inputs renders
                // nothing.
                using (Graphics g = Graphics.FromHdc(handle))
                {
                    _htmlControl.OnRender(g);
                }
            }
        }

        public void Draw(IntPtr handle, string htmlText, Font drawFont, Brush foreBrush, float verAlign)
        {
            this.Draw(handle, htmlText, drawFont, foreBrush, verAlign, false);
        }

        public void DrawText(string htmlText, Font font, Brush foreBrush, float verAlign, bool rightToLeft)
        {
            // The 5x5 bitmap only supplies a device context; its pixels are discarded, and what
            // remains is the document laid out for the size properties and RenderPage.
            using (Bitmap bmp = new Bitmap(5, 5))
            using (Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                IntPtr handle = g.GetHdc();
                Draw(handle, htmlText, font, foreBrush, verAlign, rightToLeft);
                // The handle has to be released before the Graphics is disposed, since the
                // Graphics cannot be used while its HDC is held.
                g.ReleaseHdc(handle);
            }
        }

        public void DrawText(string htmlText, Font font, Brush foreBrush, float verAlign)
        {
            this.DrawText(htmlText, font, foreBrush, verAlign, false);
        }
    
        /// <summary>
        /// Gets the HTML content width.
        /// </summary>
        public float ContentWidth
        {
            // Reads the document built by the last Draw or DrawText; before either has run,
            // _htmlControl is null.
            get { return _htmlControl.Width; }
        }

        /// <summary>
        /// Gets the HTML content height.
        /// </summary>
        public float ContentHeight
        {
            get { return _htmlControl.Height; }
        }

        /// <summary>
        /// Creates a metafile, crops it to the specified region, and returns the metafile
        /// </summary>
        public Image RenderPage(RectangleF bounds, int startY, out int actualBottom)
        {
            SizeF contentSize = new SizeF(bounds.Width, bounds.Height);

            // Bounds are taken as points and turned into pixels: a height of 720 gives 720 * 96 /
            // 72 + 0.5 = 960.5, truncated to 960.
            Size metaSize = new Size((int)(contentSize.Width * 96.0f / 72.0f + 0.5f),
               (int)(contentSize.Height * 96.0f / 72.0f + 0.5f));
            Metafile mMaginal = null;
            Rectangle cropRect = new Rectangle(0, 0, metaSize.Width, metaSize.Height);

            using (Bitmap tmp = new Bitmap(5, 5))
            using (Graphics g = System.Drawing.Graphics.FromImage(tmp))
            {
                // Default bottom is a full page below startY.
                actualBottom = startY + metaSize.Height;

                // The search can only lower the limit; a result not above startY leaves the
                // full-page bottom, so each call still moves forward. Example: startY 0, limit
                // 960, a line spanning 950 to 970 gives a bottom of 950.
                int newActualBottom = findFirstBottom(_htmlControl, startY, startY + metaSize.Height);
                if (newActualBottom > startY)
                {
                    actualBottom = newActualBottom;
                    metaSize.Height = actualBottom - startY;
                }

                // cropRect.Top is 0, so the crop height equals actualBottom - startY.
                cropRect.Height = actualBottom - cropRect.Top - startY;
                IntPtr localHandle = g.GetHdc();
                mMaginal = new Metafile(localHandle, cropRect, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
                using (Graphics g1 = System.Drawing.Graphics.FromImage(mMaginal))
                {
                    g1.IntersectClip(cropRect);
                    // Shifting the paint rectangle up by startY places document row startY at
                    // metafile row 0, and the extra startY of height keeps the whole slice inside
                    // the rectangle.
                    Rectangle newRect = new Rectangle(0, -startY, (int)metaSize.Width, (int)metaSize.Height + startY);
                    _htmlControl.Paint(g1, newRect);

                }
            }
            return mMaginal;
        }

        // Private Methods (2) 

        /// <summary>
        /// To avoid text chopping, recursively find the top-most element that
        /// crosses the page break and use its top offset as the real page break
        /// </summary>
        private int findFirstBottom(Element2 element, int y, int firstBottom)
        {
            if (element != null)
            {
                // Elements whose style has TextEffects flags set in Host pull the limit up:
                // Underline to the element's top and Strikeout to its bottom, each only when that
                // edge lies below y.
                if (element.Style != null && element.Style.Host != TextEffects.None)
                {
                    Rectangle elementBounds = element.GetBoundsIn(null);
                    if ((element.Style.Host & TextEffects.Underline) != 0 && elementBounds.Top > y)
                    {
                        firstBottom = System.Math.Min(firstBottom, elementBounds.Top);
                    }
                    if ((element.Style.Host & TextEffects.Strikeout) != 0 && elementBounds.Bottom > y)
                    {
                        firstBottom = System.Math.Min(firstBottom, elementBounds.Bottom);
                    }
                }

                // Each child is searched with the limit found so far, so the result is the
                // smallest bottom across the whole subtree.
                if (element.HasChildren)
                {
                    foreach (Element2 child in element.Children())
                    {
                        firstBottom = System.Math.Min(firstBottom, findFirstBottom(child, y, firstBottom));
                    }
                }
                else
                {
                    // A leaf that straddles the limit moves the limit to its top so the leaf goes
                    // whole to the next slice: limit 500 with a leaf from 490 to 510 gives 490.
                    Rectangle bounds = element.GetBoundsIn(null);
                    if (bounds.Top < firstBottom && bounds.Bottom > firstBottom)
                    {
                        firstBottom = System.Math.Min(firstBottom, bounds.Top);
                    }
                }
            }
            return firstBottom;
        }

        /// <summary>
        /// The TextStyle the HtmlDocument is built on, with the caller's font and brush, Clip
        /// turned off, and RightToLeft set to Yes only when rtl is true.
        /// </summary>
        private TextStyle createProxyControl(Font baseFont, Brush color, bool rtl)
        {
            TextStyle host = new TextStyle();

            host.Font = baseFont;
            host.ForeBrush = color;
            host.Clip = false;
            if (rtl == true)
            {
                host.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            }

            return host;
        }
        #endregion Methods 
    }
}
