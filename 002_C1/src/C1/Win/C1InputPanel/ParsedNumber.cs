// ParsedNumber: the parts of a number in the numeric box (integer, fraction and exponent digits,
// the two signs, the scale shift and hex mode), which DecimalValue fills when it formats a value
// and reads back when the user edits it.
namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Names the parts that TrackBarSnapshot holds, as DecimalValue reads and writes them:
	/// the primary, secondary and tertiary texts are the integer, fraction and exponent digits,
	/// the retained flag is the number's sign, the selected flag the exponent's sign, the enabled
	/// flag hex mode and the position the formatter's scale shift.
	/// </summary>
	internal class ParsedNumber : TrackBarSnapshot
	{
		internal string IntegerPart {get {return GetPrimaryText();}}
		internal string FractionPart {get {return GetSecondaryText();}}
		internal string Exponent {get {return GetTertiaryText();}}
		internal bool IsNegative {get {return IsRetained();}}
		internal bool IsExponentNegative {get {return IsSelected();}}
		internal bool IsHex {get {return IsEnabled();}}
		internal int ScaleShift {get {return GetPosition();}}

		/// <summary>
		/// Empties the parts and takes the scale shift and hex mode from the formatter; the sign is
		/// kept when <paramref name="keepSign"/> is true.
		/// </summary>
		internal void Initialize(NumberFormatter formatter, bool keepSign)
		{
			CopyFrom(formatter, keepSign);
		}

		internal void SetIntegerPart(string value)
		{
			SetPrimaryText(value);
		}

		internal void SetFractionPart(string value)
		{
			SetSecondaryText(value);
		}

		internal void SetExponent(string value)
		{
			SetTertiaryText(value);
		}

		internal void SetNegative(bool value)
		{
			SetIsRetained(value);
		}

		internal void SetExponentNegative(bool value)
		{
			SetIsSelected(value);
		}
	}
}
