// Accessor-method forms of properties. Most of the library's callers read and set these
// properties as methods (x.Style(), x.Style(value)), while their classes define them as
// properties; these extensions join the two forms.
namespace Brushes.Framework
{
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1InputPanel;

	/// <summary>
	/// Each method's body is a single property read or write, so a call has exactly the effect of
	/// using the property, including whatever the setter does. Getter forms take only the receiver
	/// and setter forms take one extra value and return void, so the two forms sharing a name are
	/// told apart by argument count.
	/// </summary>
	internal static class AccessorMethods
	{
		/// <summary>
		/// Element2 has only getter forms here, so its bounds, size, visibility and layout state
		/// can be read through these methods but not changed.
		/// </summary>
		public static Rectangle BoundsRect(this Element2 o) { return o.BoundsRect; }
		public static Rectangle ClientBounds(this Element2 o) { return o.ClientBounds; }
		public static TextStyle EffectiveStyle(this Element2 o) { return o.EffectiveStyle; }
		public static int Height(this Element2 o) { return o.Height; }
		public static bool IsEnabledInTree(this Element2 o) { return o.IsEnabledInTree; }
		public static bool IsAutoSize(this Element2 o) { return o.IsAutoSize; }
		public static bool IsHeightAuto(this Element2 o) { return o.IsHeightAuto; }
		public static bool IsVisible(this Element2 o) { return o.IsVisible; }
		public static bool IsVisibleInTree(this Element2 o) { return o.IsVisibleInTree; }
		public static bool IsWidthAuto(this Element2 o) { return o.IsWidthAuto; }
		public static bool NeedsLayout(this Element2 o) { return o.NeedsLayout; }
		public static Element2 Parent(this Element2 o) { return o.Parent; }
		public static Size Size(this Element2 o) { return o.Size; }
		public static int Y(this Element2 o) { return o.Y; }
		public static TextStyle Style(this Element2 o) { return o.Style; }
		public static int Width(this Element2 o) { return o.Width; }

		/// <summary>
		/// HoverHintProvider has both forms for most members; each pair shares a name and differs
		/// only in the value argument.
		/// </summary>
		public static ViewMode AnimationStyle(this HoverHintProvider o) { return o.AnimationStyle; }
		public static void AnimationStyle(this HoverHintProvider o, ViewMode value) { o.AnimationStyle = value; }
		public static int AutoHideDelay(this HoverHintProvider o) { return o.AutoHideDelay; }
		public static void AutoHideDelay(this HoverHintProvider o, int value) { o.AutoHideDelay = value; }
		/// <summary>
		/// AutoSize has only a setter form here, so it can be written but not read back through
		/// these methods.
		/// </summary>
		public static void AutoSize(this HoverHintProvider o, bool value) { o.AutoSize = value; }
		public static Color BackColor(this HoverHintProvider o) { return o.BackColor; }
		public static void BackColor(this HoverHintProvider o, Color value) { o.BackColor = value; }
		public static Color BorderColor(this HoverHintProvider o) { return o.BorderColor; }
		public static void BorderColor(this HoverHintProvider o, Color value) { o.BorderColor = value; }
		public static int BorderWidth(this HoverHintProvider o) { return o.BorderWidth; }
		public static void BorderWidth(this HoverHintProvider o, int value) { o.BorderWidth = value; }
		public static ItemState ColorScheme(this HoverHintProvider o) { return o.ColorScheme; }
		public static void ColorScheme(this HoverHintProvider o, ItemState value) { o.ColorScheme = value; }
		public static bool Enabled(this HoverHintProvider o) { return o.Enabled; }
		public static void Enabled(this HoverHintProvider o, bool value) { o.Enabled = value; }
		public static Font Font(this HoverHintProvider o) { return o.Font; }
		public static void Font(this HoverHintProvider o, Font value) { o.Font = value; }
		public static Color ForeColor(this HoverHintProvider o) { return o.ForeColor; }
		public static void ForeColor(this HoverHintProvider o, Color value) { o.ForeColor = value; }
		/// <summary>
		/// Images has only a getter form, so the collection property can be read but not replaced
		/// through these methods.
		/// </summary>
		public static ImageCollection Images(this HoverHintProvider o) { return o.Images; }
		public static bool IsShowing(this HoverHintProvider o) { return o.IsShowing; }
		public static void IsShowing(this HoverHintProvider o, bool value) { o.IsShowing = value; }
		public static bool Modal(this HoverHintProvider o) { return o.Modal; }
		public static void Modal(this HoverHintProvider o, bool value) { o.Modal = value; }
		public static double Opacity(this HoverHintProvider o) { return o.Opacity; }
		public static void Opacity(this HoverHintProvider o, double value) { o.Opacity = value; }
		public static Image PopupImage(this HoverHintProvider o) { return o.PopupImage; }
		public static void PopupImage(this HoverHintProvider o, Image value) { o.PopupImage = value; }
		public static int ReshowDelay(this HoverHintProvider o) { return o.ReshowDelay; }
		public static void ReshowDelay(this HoverHintProvider o, int value) { o.ReshowDelay = value; }
		public static bool RoundedCorners(this HoverHintProvider o) { return o.RoundedCorners; }
		public static void RoundedCorners(this HoverHintProvider o, bool value) { o.RoundedCorners = value; }
		public static bool ShowArrow(this HoverHintProvider o) { return o.ShowArrow; }
		public static void ShowArrow(this HoverHintProvider o, bool value) { o.ShowArrow = value; }
		public static int ShowDelay(this HoverHintProvider o) { return o.ShowDelay; }
		public static void ShowDelay(this HoverHintProvider o, int value) { o.ShowDelay = value; }
		public static bool ShowShadow(this HoverHintProvider o) { return o.ShowShadow; }
		public static void ShowShadow(this HoverHintProvider o, bool value) { o.ShowShadow = value; }
		/// <summary>
		/// ShowWithoutFocus, like AutoSize, is write-only through these methods.
		/// </summary>
		public static void ShowWithoutFocus(this HoverHintProvider o, bool value) { o.ShowWithoutFocus = value; }
		public static int TrackingDelay(this HoverHintProvider o) { return o.TrackingDelay; }
		public static void TrackingDelay(this HoverHintProvider o, int value) { o.TrackingDelay = value; }
		public static bool Transparent(this HoverHintProvider o) { return o.Transparent; }
		public static void Transparent(this HoverHintProvider o, bool value) { o.Transparent = value; }

		/// <summary>
		/// These apply to every RepeatButtonItem, including the four that ScrollBarItem creates and
		/// hands out through PreviousButton, NextButton, PreviousPage and NextPage.
		/// </summary>
		public static int InitialDelay(this RepeatButtonItem o) { return o.InitialDelay; }
		public static void InitialDelay(this RepeatButtonItem o, int value) { o.InitialDelay = value; }
		public static int Interval(this RepeatButtonItem o) { return o.Interval; }
		public static void Interval(this RepeatButtonItem o, int value) { o.Interval = value; }

		/// <summary>
		/// TextRun's Text has both forms, while TextStyle's Text below has only a setter.
		/// </summary>
		public static string Text(this TextRun o) { return o.Text; }
		public static void Text(this TextRun o, string value) { o.Text = value; }

		/// <summary>
		/// Most TextStyle members have only setter forms. Only BottomStyle, FillBrush, FillColor,
		/// ForeBrush, Image, InnerMargin, LeftStyle, MinimumSize, OuterMargin, RightStyle and
		/// TopStyle can also be read through these methods.
		/// </summary>
		public static void BackBrush(this TextStyle o, Brush value) { o.BackBrush = value; }
		public static void BackColor(this TextStyle o, Color value) { o.BackColor = value; }
		public static void BackgroundAlign(this TextStyle o, ImageAlignment value) { o.BackgroundAlign = value; }
		public static void BackgroundLayout(this TextStyle o, ImageLayout2 value) { o.BackgroundLayout = value; }
		public static void Border(this TextStyle o, Thickness value) { o.Border = value; }
		/// <summary>
		/// The four side styles are TextStyle objects themselves, so getter calls chain:
		/// style.TopStyle().FillColor() reads the fill color of the top style.
		/// </summary>
		public static TextStyle BottomStyle(this TextStyle o) { return o.BottomStyle; }
		public static void BottomStyle(this TextStyle o, TextStyle value) { o.BottomStyle = value; }
		public static void Cursor(this TextStyle o, Cursor value) { o.Cursor = value; }
		public static Brush FillBrush(this TextStyle o) { return o.FillBrush; }
		public static void FillBrush(this TextStyle o, Brush value) { o.FillBrush = value; }
		public static Color FillColor(this TextStyle o) { return o.FillColor; }
		public static void FillColor(this TextStyle o, Color value) { o.FillColor = value; }
		public static void FillPattern(this TextStyle o, Placement value) { o.FillPattern = value; }
		public static void Font(this TextStyle o, Font value) { o.Font = value; }
		public static Brush ForeBrush(this TextStyle o) { return o.ForeBrush; }
		public static void ForeBrush(this TextStyle o, Brush value) { o.ForeBrush = value; }
		public static void ForeColor(this TextStyle o, Color value) { o.ForeColor = value; }
		public static void HorizontalAlign(this TextStyle o, BorderStyle2 value) { o.HorizontalAlign = value; }
		/// <summary>
		/// The type is written out in full because System.Drawing.Text is not imported by this
		/// file's using directives.
		/// </summary>
		public static void HotkeyPrefix(this TextStyle o, System.Drawing.Text.HotkeyPrefix value) { o.HotkeyPrefix = value; }
		public static Image Image(this TextStyle o) { return o.Image; }
		public static void Image(this TextStyle o, Image value) { o.Image = value; }
		public static void ImageAlign(this TextStyle o, ImageAlignment value) { o.ImageAlign = value; }
		public static void ImageLayout(this TextStyle o, ImageLayout2 value) { o.ImageLayout = value; }
		public static void IncludePadding(this TextStyle o, bool value) { o.IncludePadding = value; }
		public static Thickness InnerMargin(this TextStyle o) { return o.InnerMargin; }
		public static void InnerMargin(this TextStyle o, Thickness value) { o.InnerMargin = value; }
		public static TextStyle LeftStyle(this TextStyle o) { return o.LeftStyle; }
		public static void LeftStyle(this TextStyle o, TextStyle value) { o.LeftStyle = value; }
		/// <summary>
		/// MinimumSize works in System.Drawing.Size, the same type that Element2's Size getter
		/// returns.
		/// </summary>
		public static Size MinimumSize(this TextStyle o) { return o.MinimumSize; }
		public static void MinimumSize(this TextStyle o, Size value) { o.MinimumSize = value; }
		public static Thickness OuterMargin(this TextStyle o) { return o.OuterMargin; }
		public static void OuterMargin(this TextStyle o, Thickness value) { o.OuterMargin = value; }
		public static TextStyle RightStyle(this TextStyle o) { return o.RightStyle; }
		public static void RightStyle(this TextStyle o, TextStyle value) { o.RightStyle = value; }
		public static void Text(this TextStyle o, string value) { o.Text = value; }
		public static void TextPadding(this TextStyle o, Corners value) { o.TextPadding = value; }
		public static TextStyle TopStyle(this TextStyle o) { return o.TopStyle; }
		public static void TopStyle(this TextStyle o, TextStyle value) { o.TopStyle = value; }
		public static void VerticalAlign(this TextStyle o, BorderStyle2 value) { o.VerticalAlign = value; }
		public static void WordWrap(this TextStyle o, bool value) { o.WordWrap = value; }

		/// <summary>
		/// DecimalValue has only getter forms here: its three flags can be read but not set through
		/// these methods.
		/// </summary>
		public static bool IsEmpty(this DecimalValue o) { return o.IsEmpty; }
		public static bool IsInvalid(this DecimalValue o) { return o.IsInvalid; }
		public static bool IsNegative(this DecimalValue o) { return o.IsNegative; }

		/// <summary>
		/// NumberFormatter's members likewise have only getter forms here, so none of its
		/// formatting settings can be changed through these methods.
		/// </summary>
		public static System.Text.StringBuilder Buffer(this NumberFormatter o) { return o.Buffer; }
		public static string DecimalSeparator(this NumberFormatter o) { return o.DecimalSeparator; }
		public static int FractionCount(this NumberFormatter o) { return o.FractionCount; }
		public static string GroupSeparator(this NumberFormatter o) { return o.GroupSeparator; }
		public static int[] GroupSizes(this NumberFormatter o) { return o.GroupSizes; }
		public static bool HasDecimalSeparator(this NumberFormatter o) { return o.HasDecimalSeparator; }
		public static bool HasExponent(this NumberFormatter o) { return o.HasExponent; }
		public static bool HasNegativeSign(this NumberFormatter o) { return o.HasNegativeSign; }
		public static bool HasNegativeSuffix(this NumberFormatter o) { return o.HasNegativeSuffix; }
		public static bool IsDefault(this NumberFormatter o) { return o.IsDefault; }
		public static int MaxDigits(this NumberFormatter o) { return o.MaxDigits; }
		public static string NegativeExponentMark(this NumberFormatter o) { return o.NegativeExponentMark; }
		public static string PositiveExponentMark(this NumberFormatter o) { return o.PositiveExponentMark; }
		public static int ScaleShift(this NumberFormatter o) { return o.ScaleShift; }
		public static bool ScientificFlag(this NumberFormatter o) { return o.ScientificFlag; }
	}
}
