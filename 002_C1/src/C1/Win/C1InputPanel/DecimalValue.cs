/*
 * Holds a number as up to 29 base-ten digits plus a sign and a power-of-ten exponent, so the value
 * is 0.d1d2…dn × 10^exponent; for example, 12.5 is the digits 1,2,5 with exponent 2. Values come
 * in from a decimal or from parsed text parts, and go out as a decimal or as integer, fraction and
 * exponent text laid out by a NumberFormatter. Parsing and rounding end in Trim, which strips
 * leading and trailing zero digits, and IsEqualTo relies on that normalized form. Zero is stored
 * as the invalid state with no digits, which is distinct from the empty state that Reset sets.
 * FormatTo rounds the stored digits in place, so the value stays rounded after formatting.
 */
using System;
using System.Globalization;
using System.Text;

namespace C1.Win.C1InputPanel
{
	internal class DecimalValue
	{
		#region Fields

		/// <summary>
		/// Count of digits in numberBuffer that are in use; entries past it are stale and never
		/// read.
		/// </summary>
		private int length;
		/// <summary>
		/// Power of ten applied to the digit string read as a fraction, which is also the number of
		/// digits before the decimal point when it is positive.
		/// </summary>
		private int exponent;

		private bool isNegative;
		private bool isInvalid;
		private bool isEmpty = true;

		/// <summary>
		/// Sized to 29 digits, the most significant digits a System.Decimal can hold.
		/// </summary>
		private byte[] numberBuffer = new byte[29];

		#endregion

		#region Properties

		internal bool IsEmpty {get {return isEmpty;}}
		internal bool IsNegative {get {return isNegative;}}
		internal bool IsInvalid {get {return isInvalid;}}

		#endregion

		#region Methods

		internal DecimalValue()
		{
		}

		/// <summary>
		/// Resets the value to empty/positive
		/// </summary>
		internal void Reset()
		{
			isEmpty = true;
			isNegative = false;
			this.isInvalid = false;
			this.length = 0;
			this.exponent = 0;
		}

		/// <summary>
		/// Sets the value using a decimal.
		/// </summary>
		/// <param name="decimalValue">decimal value.</param>
		internal void SetFromDecimal(decimal decimalValue)
		{
			// Zero becomes the invalid, no-digit state rather than empty; ToDecimal maps that
			// state back to 0.
			if(decimalValue == new decimal(0))
			{
				this.SetInvalid();
				return;
			}

			this.isEmpty = false;
			this.isInvalid = false;

			// determine sign and what value is
			if(decimalValue > new decimal(0))
			{
				isNegative = false;
			}
			else
			{
				this.isNegative = true;
				decimalValue = -decimalValue;
			}

			// convert it to scientific notation
			string numberString = decimalValue.ToString(".00000000000000000000000000000e+00", CultureInfo.InvariantCulture);
			// The format lays out '.', then 29 digits at indexes 1 to 29, 'e' at 30 and a signed
			// exponent at 31 to 33; for example, 123 gives ".12300000000000000000000000000e+03".
			this.length = 29;
			for(int x=0; x<length; x++)
			{
				this.numberBuffer[x] = (byte)(numberString[x+1] - '0');
			}
			// Reads the signed exponent, such as "+03" → 3, so 123 is stored as 0.123 × 10^3.
			this.exponent = int.Parse(numberString.Substring(31,3), CultureInfo.InvariantCulture);

			// trim off any trailing zeros
			while(this.length > 0 && this.numberBuffer[this.length - 1] == 0)
			{
				this.length--;
			}

		}

		internal void SetFromParts(ParsedNumber parsedValue, bool allowUndefined)
		{
			string intNumberString = parsedValue.IntegerPart;
			int intDigits = intNumberString.Length;
			string decNumberString = parsedValue.FractionPart;
			int decDigits = decNumberString.Length;

			// Input with no digits at all becomes empty, not zero, but only when allowUndefined is
			// set.
			if(allowUndefined && intDigits == 0 && decDigits == 0 && 
				parsedValue.Exponent.Length == 0)
			{
				this.Reset();
				return;
			}

			this.isEmpty = false;
			this.isInvalid = false;
			this.isNegative = parsedValue.IsNegative;

			// Check for hex before doing anything else.
			if(parsedValue.IsHex)
			{
				// Pads a negative hex entry to 16 digits with F so it parses as a two's-complement
				// long; for example, "F1" becomes FFFFFFFFFFFFFFF1 = -15, which is then negated to
				// 15 and kept as digits "15" with the negative flag.
				if(isNegative && intDigits < 16)
				{
					intNumberString = new String('F', 16-intDigits) + intNumberString;
				}

				long lval = long.Parse(intNumberString, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
				if(isNegative && lval != long.MinValue)
					lval = -lval;

				// The ulong cast lets long.MinValue, which cannot be negated, still produce its
				// magnitude digits.
				intNumberString = ((ulong)lval).ToString(CultureInfo.InvariantCulture);
				intDigits = intNumberString.Length;
			}
			
			// determine the base exponent
			this.exponent = 0;
			if(parsedValue.Exponent.Length > 0)
			{
				this.exponent = int.Parse(parsedValue.Exponent, CultureInfo.InvariantCulture);
				if(parsedValue.IsExponentNegative)
					this.exponent = -this.exponent;
			}

			// check for overflow
			// set length as calculated
			if(intDigits + decDigits <= 29)
			// number fits
			{
				this.length = intDigits + decDigits;
			}
			else
			// Max size, need rounding
			{
				// Fraction digits past 29 total digits are dropped without rounding.
				this.length = 29;
				if(intDigits <= 29)
				{
					decDigits = 29 - intDigits;
				}
				else
				// Integral digits exceed maximum.  Additional integral digits add to exponent.  No decimal digits.
				{
					// Integer digits past 29 are dropped, and the exponent is raised by their
					// count so the magnitude is kept.
					this.exponent += intDigits - 29;
					intDigits = 29;
					decDigits = 0;
				}
			}
			
			// fill in the numberBuffer
			int y=0;
			for(int x=0; x<intDigits; x++)
			{
				this.numberBuffer[y] = (byte)(intNumberString[x] - '0');
				y++;
			}

			for(int x=0; x<decDigits; x++)
			{
				this.numberBuffer[y] = (byte)(parsedValue.FractionPart[x] - '0');
				y++;
			}

			// adjust base exponent
			this.exponent += intDigits - parsedValue.ScaleShift;

			// At this point, 12.5 is stored as the digits 125 with exponent 2, or exponent 0 for a
			// percent scale shift of 2 (0.125). Trim then removes zero padding, and input such as
			// "000" ends as the invalid zero.
			this.Trim();	
		}

		/// <summary>
		/// Negates the current number.
		/// </summary>
		/// <returns>true if negate is successful, false if the value is empty or has no digits</returns>
		internal bool ToggleSign()
		{
			// Zero is held as invalid, so it can never carry a negative sign.
			if(!isInvalid && !this.isEmpty)
			{
				this.isNegative = !this.isNegative;
				return true;
			}
			return false;	// Cannot negate special values.
		}

		internal decimal ToDecimal()
		{
			if(isInvalid || isEmpty)
			{
				return new decimal(0);
			}

			// Writes the digits as plain decimal text: exponent -2 with digits 5 gives ".005",
			// exponent 2 with digits 125 gives "12.5", and exponent 5 with digits 12 gives
			// "12000".
			int y = exponent;

			StringBuilder sb = new StringBuilder();
			if(isNegative)
				sb.Append('-');

			// fill beginning with zeros and decimal point if exp < 0
			if(y <= 0)
			{
				sb.Append('.');
				while(y < 0)
				{
					sb.Append('0');
					y++;
				}
				for(int x=0; x<this.length; x++)
					sb.Append((char)(this.numberBuffer[x] + '0'));
			}
			else
			{
				for(int x=0; x<this.length; x++)
				{
					if(y == 0)
						sb.Append('.');
					sb.Append((char)(this.numberBuffer[x] + '0'));
					y--;
				}
				for(;y>0; y--)
					sb.Append('0');
			}
			string val = sb.ToString();

			decimal dlval;
			// When the text does not parse as a decimal, it goes through double instead. If it is
			// still outside the decimal range, the result saturates to
			// ±79228162514264337593543950335 (all 96 mantissa bits set).
			if(decimal.TryParse(val, System.Globalization.NumberStyles.Number, 
				NumberFormatInfo.InvariantInfo, out dlval))
				return dlval;
			else
			{
				double dblval;
				if(double.TryParse(val, System.Globalization.NumberStyles.Number, 
					NumberFormatInfo.InvariantInfo, out dblval) &&
					dblval > InputPanelDefaults.DecimalMinAsDouble && dblval < InputPanelDefaults.DecimalMaxAsDouble)
					return Convert.ToDecimal(dblval);
				else
					if(!isNegative)
						return new decimal(-1,-1,-1,false,0);
					else
						return new decimal(-1,-1,-1,true,0);
			}
			
		}

		/// <summary>
		/// Comparing the fields directly is valid only because every path normalizes through Trim
		/// or trailing-zero removal, so equal values share length, exponent and digits.
		/// </summary>
		internal bool IsEqualTo(DecimalValue nh)
		{
			if(isEmpty || nh.isEmpty)
				return isEmpty && nh.isEmpty;
			if(isInvalid || nh.isInvalid)
				return isInvalid && nh.isInvalid;
			if(this.isNegative != nh.isNegative)
				return false;
			if(this.length != nh.length)
				return false;
			if(this.exponent != nh.exponent)
				return false;
			for(int x=0; x<length; x++)
			{
				if(this.numberBuffer[x] != nh.numberBuffer[x])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Splits the value into integer, fraction and exponent parts as described by the formatter.
		/// </summary>
		/// <param name="fmtData">Formatter holding the parsed format.</param>
		/// <param name="result">Receives the formatted parts.</param>
		internal void FormatTo(NumberFormatter fmtData, ParsedNumber result)
		{
			result.Initialize(fmtData, true);
			// The result keeps only its initialized state for a default format or an empty value.
			if(fmtData.IsDefault || isEmpty)
				return;

			// Digits before the displayed decimal point, with a percent scale shift adding two;
			// for example, 0.125 with ScaleShift 2 gives 0 + 2 = 2 ("12.5").
			int integralDigits = this.exponent + fmtData.ScaleShift;
			int decimalPlaces = fmtData.DecimalPlaces;
			StringBuilder buf = new StringBuilder();
			int digit = 0;
			int len;

			// General format falls back to fixed-point output when the integer position lies in
			// (-4, MaxPrecision].
			if(!fmtData.HasExponent || fmtData.UseEngineering && integralDigits > -4 && integralDigits <= fmtData.MaxPrecision)
			{
				// Fixed-point output
				if(fmtData.ScientificFlag)
				{
					string hexFormat = fmtData.UppercaseExponent ? "X" : "x";
					// ScientificFlag is set only by the hex format; the value is truncated to its
					// integer part for hex output.
					long value = this.ToLong(integralDigits);

					// Chooses the narrowest signed width allowed by DigitCount and the value's
					// range, so negatives print as two's complement of that width; for example, -1
					// with DigitCount 2 is sbyte "ff", and with DigitCount 4 it is short "ffff".
					if(fmtData.DigitCount > 8 || value < int.MinValue || value > int.MaxValue)
					{
						buf.Append(value.ToString(hexFormat, CultureInfo.InvariantCulture));
					}
					else
					{
						int intValue = (int)value;
						if(fmtData.DigitCount > 4 || intValue < short.MinValue || intValue > short.MaxValue)
						{
							buf.Append(intValue.ToString(hexFormat, CultureInfo.InvariantCulture));
						}
						else if(fmtData.DigitCount > 2 || intValue < sbyte.MinValue || intValue > sbyte.MaxValue)
						{
							buf.Append(((short)intValue).ToString(hexFormat, CultureInfo.InvariantCulture));
						}
						else
						{
							buf.Append(((sbyte)intValue).ToString(hexFormat, CultureInfo.InvariantCulture));
						}
					}
				}
				else
				{
					// General keeps MaxPrecision significant digits, while the other formats keep
					// FractionCount digits after the displayed point.
					if(fmtData.UseEngineering)
						this.RoundNumber(fmtData.MaxPrecision - this.exponent, true);
					else
						this.RoundNumber(fmtData.FractionCount + fmtData.ScaleShift, false);

					// Recomputed because a rounding carry can raise the exponent.
					integralDigits = this.exponent + fmtData.ScaleShift;
					for(; digit < this.length && digit < integralDigits; digit++)
						buf.Append((char)('0' + this.numberBuffer[digit]));
					// Fills zeros up to the displayed point, as in 0.12 × 10^5 → "12" + "000".
					// Values below one copy no digit here.
					if(digit != 0 && buf.Length < integralDigits)
						buf.Append('0', integralDigits - buf.Length);
				}

				if(buf.Length < fmtData.DigitCount)
					buf.Insert(0, new String('0', fmtData.DigitCount - buf.Length));

				result.SetIntegerPart(buf.ToString());

				if(!fmtData.ScientificFlag)
				{
					buf.Length = 0;
					// Values below 0.1 after scaling need leading fraction zeros; for example, 0.5
					// × 10^-2 gives "00" + "5".
					if(integralDigits < 0)
						buf.Append('0', -integralDigits);

					while(digit < this.length)
					{
						buf.Append((char)('0' + this.numberBuffer[digit]));
						digit++;
					}

					len = buf.Length;
					// Trailing zeros beyond the required decimal places are dropped, and short
					// fractions are zero-padded: "1230" → "123", and "5" → "50" for 2 places.
					if(len > decimalPlaces)
					{
						for(; len > decimalPlaces && buf[len-1] == '0'; len--)
							;
						buf.Length = len;
					}
					else if(len < decimalPlaces)
					{
						buf.Append('0', decimalPlaces - len);
					}

					result.SetFractionPart(buf.ToString());
				}
			}
			else
			{
				// Exponential output
				int precision;
				// Significant digits kept in the mantissa.
				if(fmtData.UseEngineering)
					precision = fmtData.MaxPrecision;
				else
					precision = fmtData.DigitCount + fmtData.FractionCount;

				if(this.length > precision)
					this.RoundNumber(precision - this.exponent, true);
				integralDigits = this.exponent + fmtData.ScaleShift;

				while(digit < this.length && digit < fmtData.DigitCount)
				{
					buf.Append((char)('0' + this.numberBuffer[digit]));
					digit++;
				}

				len = buf.Length;
				if(len < fmtData.DigitCount)
					buf.Append('0', fmtData.DigitCount - len);

				result.SetIntegerPart(buf.ToString());

				buf.Length = 0;
				for(; digit < this.length; digit++)
					buf.Append((char)('0' + this.numberBuffer[digit]));

				len = buf.Length;
				if(len > decimalPlaces)
				{
					for(; len > decimalPlaces && buf[len-1] == '0'; len--)
						;
					buf.Length = len;
				}
				else if(len < decimalPlaces)
				{
					buf.Append('0', decimalPlaces - len);
				}

				result.SetFractionPart(buf.ToString());

				// Exponent of the shown mantissa; for example, 123 with DigitCount 1 gives "1",
				// "23" and exponent 3 - 1 = 2. The invalid zero shows exponent 0.
				int exp = 0;
				if(this.length > 0)
					exp = integralDigits - fmtData.DigitCount;

				string expFormat = "d" + fmtData.ExponentDigits.ToString(CultureInfo.InvariantCulture);
				if(exp < 0)
				{
					exp = -exp;
					result.SetExponentNegative(true);
				}

				result.SetExponent(exp.ToString(expFormat, CultureInfo.InvariantCulture));
			}

			result.SetNegative(isNegative);
		}

		/// <summary>
		/// Builds an integer from the first `digits` digits and appends zeros for the rest,
		/// dropping fraction digits; for example, 0.42 × 10^3 with digits 3 gives 420.
		/// </summary>
		private long ToLong(int digits)
		{
			if(isInvalid)
				return 0;

			ulong ret = 0;

			int y;
			for(y=0; y<this.length; y++)
			{
				if(digits <= 0) break;
				ret = ret*10 + this.numberBuffer[y];
				digits--;
			}
			for(; digits > 0; digits--, ret*=10) {}

			long r = (long)ret;
			// Magnitudes of 2^63 and above are left as the cast gives them, without negation.
			if(this.isNegative && ret<0x8000000000000000)
			{
				r = -r;
			}
			return r;
		}

		/// <summary>
		/// Performs rounding on the internal number.
		/// </summary>
		/// <param name="maxDecDigits">maximum number of digits kept after the decimal point</param>
		/// <param name="isFirstEdit">true to round again after a carry adds a digit</param>
		private void RoundNumber(int maxDecDigits, bool isFirstEdit)
		{
			// exponent + maxDecDigits is the count of significant digits to keep. Below zero the
			// value is treated as zero; at exactly zero, 0.6 with no decimals rounds up to 1, and
			// 0.4 trims to zero.
			if((this.exponent + maxDecDigits) < 0)
			{
				this.SetInvalid();
				return;
			}

			if(this.length > (this.exponent + maxDecDigits))
			{
				this.length = this.exponent + maxDecDigits;
				if(this.numberBuffer[this.length] >= 5)
				{
					bool carryFlag = true;
					for(int x = this.length-1; x >= 0; x--)
					{
						numberBuffer[x]++;
						if(numberBuffer[x] < 10)
						{
							carryFlag = false;
							break;
						}
						numberBuffer[x] = (byte)0;
					}

					// Every kept digit rolled over from 9, so a leading 1 is inserted; for
					// example, 0.995 to 2 places becomes 1.00 with the exponent raised by one.
					if(carryFlag)
					{
						for(int x = this.length-1; x >= 0; x--)
						{
							numberBuffer[x+1] = numberBuffer[x];
						}
						numberBuffer[0] = (byte)1;
						this.length++;
						this.exponent++;
						// The carry added a digit in front, and rounding again with one fewer
						// decimal keeps the same significant-digit count, as General's
						// MaxPrecision requires.
						if(isFirstEdit)
							this.RoundNumber(maxDecDigits - 1, false);
					}
				}
				this.Trim();
			}
		}

		/// <summary>
		/// Removes leading and trailing zeroes in the number buffer.
		/// </summary>
		private void Trim()
		{
			// Strips trailing zeros, then shifts out leading zeros while lowering the exponent to
			// keep the value; for example, digits 0012 with exponent 2 become 12 with exponent 0.
			while(this.length > 0 && this.numberBuffer[this.length - 1] == 0)
			{
				this.length--;
			}
			int x;
			for(x=0; x<this.length && this.numberBuffer[x] == 0; x++) {}
			if(x > 0)
			{
				// trim the buffer
				for(int y = x; y < this.length; y++)
				{
					this.numberBuffer[y - x] = this.numberBuffer[y];
				}
				this.exponent -= x;
				this.length -= x;
			}
			if(this.length == 0)
				this.SetInvalid();

		}

		/// <summary>
		/// Marks the value as holding no digits.
		/// </summary>
		private void SetInvalid()
		{
			this.length = 0;
			this.exponent = 0;
			// The invalid zero is neither empty nor negative.
			this.isEmpty = false;
			this.isNegative = false;
			this.isInvalid = true;
		}

		#endregion

	}
}
