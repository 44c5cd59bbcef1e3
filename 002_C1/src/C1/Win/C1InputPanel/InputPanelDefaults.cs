/*
 * Holds shared layout sizes, timings, numeric limits and message texts for the input panel as
 * constants and static read-only fields. The static constructor fills the read-only fields once,
 * before the class is first used. Every reader therefore sees the same Padding, strings and
 * converted decimal bounds.
 */
namespace C1.Win.C1InputPanel
{
    using global::Util.Localization;
    using global::System;
    using global::System.Drawing;
    using global::System.Runtime.CompilerServices;
    using global::System.Windows.Forms;

    internal static class InputPanelDefaults
    {
        internal const int SpacingSmall = 8;
        internal const int SpacingMedium = 0x10;
        internal const int ButtonSize = 0x28;
        internal const int DefaultWidth = 100;
        internal const int ItemHeight = 30;
        internal const int OverlayZIndex = 0x270e;
        internal const int BorderWidth = 2;
        internal const int FocusBorderWidth = 2;
        internal const int IndentWidth = 8;
        internal const int NavigatorButtonSize = 0x16;
        internal const int NavigatorIconSize = 0x18;
        internal const int NavigatorPadding = 0x19;
        internal const int MinPanelWidth = 100;
        internal const int MinPanelHeight = 50;
        internal const int TooltipDelay = 500;
        internal const int PopupWidth = 150;
        internal const int PopupHeight = 100;
        internal const int RowHeight = 0x1d;
        internal const int ColumnWidth = 70;
        internal const int DropDownWidth = 100;
        internal const int ArrowWidth = 15;
        internal const int ScrollBarWidth = 0x15;
        internal const int ScrollStep = 100;
        internal const int ZeroOffset = 0;
        internal const int TextPadding = 10;
        internal const int DefaultOffset = 0;
        internal const int ExtendedKeyCode = 0x66;
        internal const int StepSize = 1;
        internal const int CaretWidth = 7;
        internal const int AnimationDuration = 300;
        internal const int LabelWidth = 80;
        internal const int ClickRepeatDelay = 500;
        internal const int TooltipMaxWidth = 150;
        internal const int PopupMaxHeight = 250;
        internal const int CornerSize = 100;
        internal const int KeyboardWidth = 120;
        internal const int HoverDelay = 10;
        internal const int InitialOffset = 0;
        internal const int ReleaseDelay = 500;
        internal const int FadeDelay = 150;
        internal const int MinimumCount = 1;
        internal const int ColumnCount = 5;
        internal const int StartIndex = 0;
        internal const int ImageSize = 0x16;
        internal const int CellPadding = 14;
        internal const int LineSpacing = 20;
        /// <summary>
        /// The three long limits are listed in the order Small, Large, Medium. By value, Small is
        /// the least and Large the greatest.
        /// </summary>
        internal const long ThresholdSmall = ((long) 0xf4240L);
        internal const long ThresholdLarge = ((long) 0x30d400L);
        internal const long ThresholdMedium = ((long) 0x16e360L);
        /// <summary>
        /// These are filled in the static constructor because their values come from method calls
        /// or constructors, which a const cannot hold.
        /// </summary>
        internal static readonly double DecimalMinAsDouble;
        internal static readonly double DecimalMaxAsDouble;
        internal static readonly float DecimalMinAsSingle;
        internal static readonly float DecimalMaxAsSingle;
        internal static readonly decimal DecimalOne;
        internal static readonly Decimal DecimalHundred;
        internal static readonly decimal DecimalZero;
        internal static readonly Padding DefaultPadding;
        /// <summary>
        /// The three message texts hold composite-format placeholders. {0} is the offending value
        /// or position, and in OutOfBoundsMessage {1} and {2} are the lower and upper bounds.
        /// </summary>
        internal static readonly string InvalidValueMessage;
        internal static readonly string InvalidPositionMessage;
        internal static readonly string OutOfBoundsMessage;
        internal static readonly string DefaultOptionText;

        static InputPanelDefaults()
        {
            // Padding(2) puts 2 on all four sides.
            DefaultPadding = new Padding(2);
            // Each message is passed through Localizer.Translate only here. The stored text is
            // fixed when the class initialises, because the static constructor does not run again.
            InvalidValueMessage = Localizer.Translate("The value '{0}' doesn't match any of the available options");
            InvalidPositionMessage = Localizer.Translate("'{0}' is incorrect position number");
            OutOfBoundsMessage = Localizer.Translate("'{0}' is outside the allowable bounds: [{1}, {2}]");
            DefaultOptionText = Localizer.Translate("(default)");
            // new decimal(-1, -1, -1, true, 0) sets all 96 bits of the integer part, with a
            // negative sign and scale 0, which is decimal.MinValue. The form with false is
            // decimal.MaxValue.
            DecimalMinAsDouble = Convert.ToDouble(new decimal(-1, -1, -1, true, 0));
            DecimalMaxAsDouble = Convert.ToDouble(new decimal(-1, -1, -1, false, 0));
            // Neither bound is exactly representable as a double or float. These four fields
            // therefore hold the nearest converted value, not the exact decimal limit.
            DecimalMinAsSingle = Convert.ToSingle(new decimal(-1, -1, -1, true, 0));
            DecimalMaxAsSingle = Convert.ToSingle(new decimal(-1, -1, -1, false, 0));
            // new decimal(int) gives the scale-0 values 1, 100 and 0.
            DecimalOne = new decimal(1);
            DecimalHundred = new decimal(100);
            DecimalZero = new decimal(0);
        }
    }
}
