/*
 * Builds a horizontal rule from an hr tag: an outer element holding one child line that is drawn
 * with a small bevel bitmap or a solid fill. The constructor reads the hr attributes. OnRender
 * sizes the rule against its parent's client width on each pass that needs layout.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Brushes.Framework;

namespace Framework.Html
{
    internal class HorizontalRule : VisualElement
    {
        /// <summary>
        /// Draws a 6×6 bitmap on a transparent background, with dark top and left edges and light
        /// bottom and right edges. The line stretches it to its own size.
        /// </summary>
        static HorizontalRule()
        {
            int size = 5;
            bevelImage = new Bitmap(size + 1, size + 1);
            using (Graphics graphics = Graphics.FromImage(bevelImage))
            {
                graphics.FillRectangle(System.Drawing.Brushes.Transparent, 0, 0, size + 1, size + 1);
                graphics.DrawLine(System.Drawing.SystemPens.Control, 0, size, size, size);
                graphics.DrawLine(System.Drawing.SystemPens.Control, size, size, size, 0);
                graphics.DrawLine(System.Drawing.SystemPens.ControlDark, 0, size, 0, 0);
                graphics.DrawLine(System.Drawing.SystemPens.ControlDark, 0, 0, size, 0);
            }
        }

        public HorizontalRule(HtmlReader reader)
        {
            this.SetStyle(CssParser.CreateStyle());
            Style.VerticalAlign = BorderStyle2.Dashed;
            Style.HorizontalAlign = BorderStyle2.Dashed;
            // The line starts 2 pixels high with the bevel image.
            TextStyle lineStyle = CssParser.CreateStyle();
            lineStyle.Image = bevelImage;
            lineStyle.ImageLayout = ImageLayout2.Stretch;
            Element2 line = new Element2(lineStyle);
            line.SetHeight(2);
            this.Children().Add(line);
            if (reader != null)
            {
                this.SetStyle(reader.ApplyCascadedStyles(Style, this, reader.TagName()));
                // noshade swaps the bevel for a solid control-colour fill. A color attribute is
                // read afterwards, so it overrides that fill. size sets the height to at least 1,
                // so "0" gives 1. Only a percentage width is kept ("50%" gives 50). align applies
                // only when CssParser recognises it, overriding any cascaded alignment.
                if (reader.Attributes().Contains("noshade"))
                {
                    lineStyle.Image = null;
                    lineStyle.FillBrush = System.Drawing.SystemBrushes.Control;
                }
                string color = reader.Attributes()["color"] as string;
                if (color != null && color.Length > 0)
                {
                    lineStyle.FillBrush = CssParser.ParseColor(color);
                }
                string size = reader.Attributes()["size"] as string;
                if (size != null && size.Length > 0)
                {
                    line.SetHeight(Math.Max(CssParser.ParseLength(size), 1));
                }
                string width = reader.Attributes()["width"] as string;
                if (width != null && width.Length > 0 && width.EndsWith("%"))
                {
                    width = width.Substring(0, width.Length - 1);
                    this.widthPercent = CssParser.ParseLength(width);
                }
                string align = reader.Attributes()["align"] as string;
                if (align != null && align.Length > 0)
                {
                    object alignment = CssParser.GetTextAlignment(align);
                    if (alignment != null)
                    {
                        Style.HorizontalAlign = (BorderStyle2)alignment;
                    }
                }
            }
        }

        public HorizontalRule()
            : this(null)
        {
        }

        public override void OnRender(Graphics g)
        {
            if (NeedsLayout)
            {
                // Starts at 10 pixels and takes the parent's client width only when the parent is
                // not the 1000000-wide unbounded case and that width is positive.
                int width = 10;
                if (Parent != null && Parent.Width != 1000000)
                {
                    Rectangle bounds = Parent.ClientBounds;
                    if (bounds.Width > 0)
                    {
                        Rectangle parentBounds = Parent.ClientBounds;
                        width = parentBounds.Width;
                    }
                }
                this.SetWidth(width);
                int percent = this.widthPercent;
                // -1, meaning no width attribute, or any value outside 0–100 becomes 100. A
                // 400-pixel client width at 50 gives a 200-pixel line.
                if (percent < 0 || percent > 100)
                {
                    percent = 100;
                }
                this.Children().GetAt(0).SetWidth(ClientBounds.Width * percent / 100);
                TextStyle style = Style;
                // A SelectionLength of 0 or more fixes the height. Otherwise it is the line height
                // plus half the font height plus vertical margins and padding: a 2-pixel line with
                // a 16-pixel font and no margins gives 10.
                this.SetHeight(style.SelectionLength >= 0 ? style.SelectionLength : this.Children().GetAt(0).Height + TextStyle.GetFont(this).Height / 2 + style.OuterMargin.VerticalTotal + style.InnerMargin.VerticalTotal);
                base.OnRender(g);
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override int GetExtraWidth()
        {
            return TextStyle.GetFontHeight(this);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override Element2.ElementKind GetElementKind
        {
            get { return Element2.ElementKind.Block | Element2.ElementKind.Inline; }
        }

        private static Bitmap bevelImage;

        private int widthPercent = -1;
    }
}
