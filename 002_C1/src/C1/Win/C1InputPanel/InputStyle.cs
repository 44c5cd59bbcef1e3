/*
 * Keeps per-component text overrides (font, bold, fore color and two alignments) and merges them
 * into TextStyle objects. Each setter stores a value only when it differs from the current one,
 * then tells the owning component to drop its style cache and lay out again. ReadStyleFrom
 * overlays the overrides on a clone of a given style and on its four side styles. CreateElement
 * starts instead from the theme's outer or inner text style. Clone gives a copy with no owner, so
 * the copy never notifies anyone.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;
    using global::System.Drawing;
    using global::Brushes.Framework;
    using global::System.Runtime.CompilerServices;

    internal class InputStyle
    {
        private Font font;
        private Color foreColor = Color.Empty;
        private InputContentAlignment horizontalAlignment;
        private InputContentAlignment verticalAlignment;
        private bool bold;
        /// <summary>
        /// Null for clones. While it is null, changes are still stored but trigger no cache reset
        /// or layout.
        /// </summary>
        private InputComponent owner;

        internal InputStyle(InputComponent owner)
        {
            this.owner = owner;
        }

        [SpecialName]
        internal Font Font()
        {
            return this.font;
        }

        [SpecialName]
        internal void Font(Font value)
        {
            // Fonts are compared by reference, so assigning an equal but distinct Font object
            // still counts as a change and notifies.
            if ((object) value != (object) this.Font())
            {
                this.font = value;
                this.NotifyChanged();
            }
        }

        [SpecialName]
        internal bool Bold()
        {
            return this.bold;
        }

        [SpecialName]
        internal void Bold(bool value)
        {
            if (value != this.Bold())
            {
                this.bold = value;
                this.NotifyChanged();
            }
        }

        [SpecialName]
        internal Color ForeColor()
        {
            return this.foreColor;
        }

        [SpecialName]
        internal void ForeColor(Color value)
        {
            if (value != this.ForeColor())
            {
                this.foreColor = value;
                this.NotifyChanged();
            }
        }

        [SpecialName]
        internal InputContentAlignment HorizontalAlignment()
        {
            return this.horizontalAlignment;
        }

        [SpecialName]
        internal void HorizontalAlignment(InputContentAlignment value)
        {
            if (value != this.HorizontalAlignment())
            {
                this.horizontalAlignment = value;
                this.NotifyChanged();
            }
        }

        [SpecialName]
        internal InputContentAlignment VerticalAlignment()
        {
            return this.verticalAlignment;
        }

        [SpecialName]
        internal void VerticalAlignment(InputContentAlignment value)
        {
            if (value != this.VerticalAlignment())
            {
                this.verticalAlignment = value;
                this.NotifyChanged();
            }
        }

        internal InputStyle Clone()
        {
            // MemberwiseClone copies field values, so the clone shares this style's Font object.
            InputStyle clone = (InputStyle) base.MemberwiseClone();
            clone.owner = null;
            return clone;
        }

        internal TextStyle ReadStyleFrom(TextStyle value)
        {
            // Overrides are written to the result of value.Clone(), not to the value passed in.
            value = value.Clone();
            this.ApplyTo(value);
            // ApplyTo skips any side style that is null, so a style lacking some sides is handled.
            this.ApplyTo(value.TopStyle());
            this.ApplyTo(value.LeftStyle());
            this.ApplyTo(value.RightStyle());
            this.ApplyTo(value.BottomStyle());
            return value;
        }

        internal TextStyle CreateElement(VisualStyleTheme theme, InputElement element, bool outer)
        {
            // When outer is true the OuterText core style is used, otherwise InnerText. Unlike
            // ApplyTo, this path never sets alignment, and among the side styles it touches only
            // the bottom one.
            TextStyle style = outer ? theme.GetCoreStyle(CoreStyles.OuterText) : theme.GetCoreStyle(CoreStyles.InnerText);
            style = style.Clone();
            if (this.Font() != null)
            {
                style.Font(this.Font());
                if (style.BottomStyle() != null)
                {
                    style.BottomStyle().Font(this.Font());
                }
            }
            // Bold is expressed through IncludePadding(true). A false Bold leaves the theme's
            // setting as it is.
            if (this.Bold())
            {
                style.IncludePadding(true);
                if (style.BottomStyle() != null)
                {
                    style.BottomStyle().IncludePadding(true);
                }
            }
            Color color = this.ForeColor();
            if (!color.IsEmpty)
            {
                style.ForeColor(this.ForeColor());
            }
            else
            {                
                // With no fore color of its own, the style uses the panel's ForeColor, provided a
                // panel exists and its color is not empty. Otherwise the theme's color stays.
                C1InputPanel inputpanel = element.GetComponent().InputPanel;
                if (inputpanel != null)
                {
                    if (!(inputpanel.ForeColor.IsEmpty))
                    {
                        style.ForeColor(inputpanel.ForeColor);
                    }
                }
            }
            return style;
        }

        private void NotifyChanged()
        {
            // The cache is reset before layout is requested, so the layout pass does not reuse a
            // style cached from the old values.
            if (this.owner != null)
            {
                this.owner.XInputElement.ResetStyleCache();
                this.owner.XInputElement.RequestLayout();
            }
        }

        private void ApplyTo(TextStyle style)
        {
            if (style != null)
            {
                if (this.Font() != null)
                {
                    style.Font(this.Font());
                }
                if (!this.ForeColor().IsEmpty)
                {
                    style.ForeColor(this.ForeColor());
                }
                if (this.Bold())
                {
                    style.IncludePadding(true);
                }
                // A zero alignment means no override, and the style keeps its own alignment. A
                // nonzero value is cast by number, becoming the BorderStyle2 member with the same
                // numeric value.
                if (this.HorizontalAlignment() != 0)
                {
                    style.HorizontalAlign((BorderStyle2) this.HorizontalAlignment());
                }
                if (this.VerticalAlignment() != 0)
                {
                    style.VerticalAlign((BorderStyle2) this.VerticalAlignment());
                }
            }
        }
    }
}
