using System;
using System.Globalization;
using System.Text;
using System.Collections;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Turns a .NET number format string into an editing mask plus digit counts that
	/// DecimalValue.FormatTo reads. In the mask, DigitPlaceholder marks the integer digits,
	/// DecimalMarker marks the fraction and ExponentMarker marks the exponent, each appearing at
	/// most once.
	/// </summary>
	internal class NumberFormatter
	{
		#region Fields

		/// <summary>
		/// These control characters cannot come from a culture string or from literal text in a
		/// format, so they can be told apart from the literal text in the mask.
		/// </summary>
		internal const char DigitPlaceholder = '\x0001';
		internal const char DecimalMarker = '\x0002';
		internal const char ExponentMarker = '\x0003';

		private NumericBoxEditor formatHost;
		private bool isEditing;
		private NumberFormatInfo info;
		private StringBuilder mask;

		private int digitCount;
		private int maxDigits;
		private int decimalPlaces;
		private int fractionCount;
		private int exponentDigits;
		private int maxPrecision;
		private int scaleShift;

		private string decimalSeparator;
		private string groupSeparator;
		private string positiveExponentMark;
		private string negativeExponentMark;
		private int[] groupSizes;

		private bool isDefault;
		private bool hasDecimalSeparator;
		private bool hasExponent;
		private bool useEngineering;
		private bool hasNegativeSign;
		private bool hasNegativeSuffix;
		private bool uppercaseExponent;
		private bool scientificFlag;

		/// <summary>
		/// Shared single-zero group array used when no grouping applies. It is never handed to the
		/// culture or changed, so reusing one instance is enough.
		/// </summary>
		private int[] emptyGroupSizes = new int[1];

		#endregion

		#region Constructors

		internal NumberFormatter(NumericBoxEditor formatHost, bool isEditing)
		{
			this.formatHost = formatHost;
			this.isEditing = isEditing;
			this.info = CultureInfo.CurrentCulture.NumberFormat;
			this.mask = new StringBuilder();

			this.groupSizes = this.emptyGroupSizes;
			this.isDefault = true;
		}

		#endregion

		#region Properties

		internal StringBuilder Buffer {get {return mask;}}
		internal int MaxDigits {get {return maxDigits;}}
		internal int DigitCount {get {return digitCount;}}
		internal int FractionCount {get {return fractionCount;}}
		internal int DecimalPlaces {get {return decimalPlaces;}}
		internal int ExponentDigits {get {return exponentDigits;}}
		internal int MaxPrecision {get {return maxPrecision;}}
		internal int ScaleShift {get {return scaleShift;}}
		internal bool IsDefault {get {return isDefault;}}
		internal bool HasDecimalSeparator {get {return hasDecimalSeparator;}}
		internal bool HasExponent {get {return this.hasExponent;}}
		internal bool UseEngineering {get {return this.useEngineering;}}
		internal string PositiveExponentMark {get {return positiveExponentMark;}}
		internal string NegativeExponentMark {get {return negativeExponentMark;}}
		internal string DecimalSeparator {get {return decimalSeparator;}}
		internal string GroupSeparator {get {return groupSeparator;}}
		internal int[] GroupSizes {get {return groupSizes;}}
		internal bool HasNegativeSign {get {return this.hasNegativeSign;}}
		internal bool HasNegativeSuffix {get {return this.hasNegativeSuffix;}}
		internal bool UppercaseExponent {get {return this.uppercaseExponent;}}
		internal bool ScientificFlag {get {return this.scientificFlag;}}

		#endregion

		#region Methods

		/// <summary>
		/// Evaluates the format string and builds the formatting data structures.
		/// </summary>
		/// <param name="numberFormat">NumberInfo instance to format with</param>
		/// <param name="formatString">Format string to parse</param>
		/// <param name="isDefaultMask">True is the format string is a standard format</param>
		/// <param name="hasNegativeSign">Initial state of the leading negative sign flag</param>
		internal void FormatNumber(NumberFormatInfo numberFormat, string formatString, bool isDefaultMask, bool hasNegativeSign)
		{
			// Every field is reset here because the same instance is reused for each new format.
			// Anything left over from the last format would leak into this one.
			this.info = numberFormat;
			this.hasNegativeSign = hasNegativeSign;

			this.mask.Length = 0;
			this.groupSizes = this.emptyGroupSizes;
			this.isDefault = false;

			this.digitCount = 0;
			this.maxDigits = 0;
			this.decimalPlaces = 0;
			this.fractionCount = 0;
			this.exponentDigits = 0;
			this.maxPrecision = 0;
			this.scaleShift = 0;

			this.hasDecimalSeparator = false;
			this.hasExponent = false;
			this.useEngineering = false;
			this.hasNegativeSuffix = false;
			this.uppercaseExponent = false;
			this.scientificFlag = false;

			// An empty format is handled as "g", which means the general format with the host's
			// maximum length as precision.
			if (formatString.Length == 0)
			{
				isDefaultMask = true;
				formatString = "g";
			}

			// User-specified mask
			if(!isDefaultMask)
			{
				this.ParseCustomFormat(formatString);
				return;
			}
			// Fixed or predefined mask
			int precision = formatString.Length > 1 ? int.Parse(formatString.Substring(1), CultureInfo.InvariantCulture) : formatHost.DecimalPlaces();

			// Unknown format letters fall through with an empty mask and zeroed counts. The value
			// then shows no digits.
			switch (formatString[0])
			{
				case 'C':				// Currency mask
				case 'c':
					this.FormatCurrency(precision);
					break;
				case 'D':				// Decimal mask
				case 'd':
					this.FormatDecimal(precision);
					break;
				case 'E':				// Scientific mask
				case 'e':
					this.FormatScientific(precision, formatString[0] == 'E');
					break;
				case 'F':				// Fixed mask
				case 'f':
					this.FormatFixed(precision);
					break;
				case 'G':				// General mask
				case 'g':
					this.FormatGeneral(precision, formatString[0] == 'G');
					break;
				case 'N':				// Numeric mask
				case 'n':
					this.FormatNumeric(precision);
					break;
				case 'P':				// Percent mask
				case 'p':
					this.FormatPercent(precision);
					break;
				case 'X':				// Hex mask
				case 'x':
					this.FormatHex(precision, formatString[0] == 'X');
					break;
			}			
		}

		/// <summary>
		/// Formats a currency input.
		/// </summary>
		/// <param name="decimalPlaces">Number of decimal places to display.</param>
		private void FormatCurrency(int decimalPlaces)
		{
			// Only a negative count reaches here, so in practice the culture default is seldom
			// used. See the precision note above.
			if (decimalPlaces < 0)
				decimalPlaces = info.CurrencyDecimalDigits;

			this.groupSizes = info.CurrencyGroupSizes;
			this.groupSeparator = info.CurrencyGroupSeparator;

			string currencySymbol = info.CurrencySymbol;
			string negSign = info.NegativeSign;

			string prefix = "";		// Text to appear before the mask
			string suffix = "";		// Text to appear after the mask

			// A non-editing formatter uses the culture's positive pattern and an editing one uses
			// the negative pattern. The editing mask must have a place for the sign, while the
			// display mask only shows one when the value is negative.
			if (!isEditing)			// Positive Mask
			{
				switch (info.CurrencyPositivePattern)
				{
					case 0:	// $1
						prefix = currencySymbol; 
						break;
					case 1:	// 1$
						suffix = currencySymbol; 
						break;
					case 2:	// $ 1
						prefix = currencySymbol + " "; 
						break;
					case 3:	// 1 $
						suffix = " " + currencySymbol; 
						break;
				}
			}
			else				// Negative Mask
			{
				switch (info.CurrencyNegativePattern)
				{
					case 0:	// ($1)
						prefix = "(" + currencySymbol; suffix = ")"; break;
					case 1:	// -$1
						// hasNegativeSign means the sign sits before the digits and
						// hasNegativeSuffix means it sits after. Parenthesis patterns set neither
						// flag, so the sign is shown only by the literal brackets.
						prefix = negSign + currencySymbol; hasNegativeSign = true; break;
					case 2:	// $-1
						prefix = currencySymbol + negSign; hasNegativeSign = true; break;
					case 3:	// $1-
						prefix = currencySymbol; suffix = negSign; this.hasNegativeSuffix = true; break;
					case 4:	// (1$)
						prefix = "("; suffix = currencySymbol + ")"; break;
					case 5:	// -1$
						prefix = negSign; suffix = currencySymbol; hasNegativeSign = true; break;
					case 6:	// 1-$
						suffix = negSign + currencySymbol; this.hasNegativeSuffix = true; break;
					case 7:	// 1$-
						suffix = currencySymbol + negSign; this.hasNegativeSuffix = true; break;
					case 8:	// -1 $
						prefix = negSign; suffix = " " + currencySymbol; hasNegativeSign = true; break;
					case 9:	// -$ 1
						prefix = negSign + currencySymbol + " "; hasNegativeSign = true; break;
					case 10: // 1 $-
						suffix = " " + currencySymbol + negSign; this.hasNegativeSuffix = true; break;
					case 11: // $ 1-
						prefix = currencySymbol + " "; suffix = negSign; hasNegativeSuffix = true; break;
					case 12: // $ -1
						prefix = currencySymbol + " " + negSign; this.hasNegativeSign = true; break;
					case 13: // 1- $
						suffix = negSign + " " + currencySymbol; this.hasNegativeSuffix = true; break;
					case 14: // ($ 1)
						prefix = "(" + currencySymbol + " "; suffix = ")"; break;
					case 15: // (1 $)
						prefix = "("; suffix = " " + currencySymbol + ")"; break;
				}
			}

			if (prefix.Length > 0)
				mask.Append(prefix);

			this.AppendIntMask();

			if (decimalPlaces > 0)
				this.AppendDecMask(decimalPlaces, info.CurrencyDecimalSeparator);

			if (suffix.Length > 0)
				mask.Append(suffix);
		}

		/// <summary>
		/// Formats a decimal mask.
		/// </summary>
		/// <param name="digits">Number of digits to display.</param>
		private void FormatDecimal(int digits)
		{
			// The decimal format keeps a minimum digit count of at least 1. The integer part is
			// padded with zeros up to this count, while maxDigits is the 29-digit limit of
			// decimal.
			if (digits < 1)
				digits = 1;

			if (isEditing)
			{
				mask.Append(info.NegativeSign);
				hasNegativeSign = true;
			}

			mask.Append(DigitPlaceholder);

			this.digitCount = digits;
			// 29 is the number of significant digits a System.Decimal can hold.
			this.maxDigits = 29;
		}

		/// <summary>
		/// Formats a scientific input.
		/// </summary>
		/// <param name="decimalPlaces">Number of decimal places to display.</param>
		/// <param name="isUpper">true if the 'E' should be uppercased.</param>
		private void FormatScientific(int decimalPlaces, bool isUpper)
		{
			// Six fraction digits is the .NET default for "E" when no precision is given.
			if (decimalPlaces < 0)
				decimalPlaces = 6;

			if (isEditing)
			{
				mask.Append(info.NegativeSign);
				hasNegativeSign = true;
			}

			this.AppendIntMask();

			if (decimalPlaces > 0)
				this.AppendDecMask(decimalPlaces, info.NumberDecimalSeparator);

			hasExponent = true;

			if (isUpper == false)
			{
				positiveExponentMark = "e" + info.PositiveSign;
				negativeExponentMark = "e" + info.NegativeSign;
			}
			else
			{
				positiveExponentMark = "E" + info.PositiveSign;
				negativeExponentMark = "E" + info.NegativeSign;
			}

			this.mask.Append(ExponentMarker);
			// The standard scientific format always shows at least three exponent digits, but here
			// the exponent is padded only to two.
			exponentDigits = 2;
		}

		/// <summary>
		/// Formats a fixed input.
		/// </summary>
		/// <param name="decimalPlaces">Number of decimal places to display.</param>
		private void FormatFixed(int decimalPlaces)
		{
			if (decimalPlaces < 0)
				decimalPlaces = info.NumberDecimalDigits;

			if (isEditing)
			{
				mask.Append(info.NegativeSign);
				hasNegativeSign = true;
			}

			this.AppendIntMask();

			if (decimalPlaces > 0)
				this.AppendDecMask(decimalPlaces, info.NumberDecimalSeparator);
		}

		/// <summary>
		/// Formats a general input.
		/// </summary>
		/// <param name="precision">Maximum number of digits to display.</param>
		/// <param name="isUpper">true if the 'E' should be uppercased.</param>
		private void FormatGeneral(int precision, bool isUpper)
		{
			// With no precision or a precision of zero, the full 29 digits of decimal are allowed.
			if (precision < 1)
				precision = 29;

			this.maxPrecision = precision;

			if (isEditing)
			{
				mask.Append(info.NegativeSign);
				hasNegativeSign = true;
			}

			this.AppendIntMask();

			// A precision of 1 leaves no room for fraction digits, so the decimal part is left
			// off. Otherwise up to 28 fraction digits can be entered, but decimalPlaces is set
			// back to 0 so trailing zeros are not padded on display.
			if (precision > 1)
			{
				this.AppendDecMask(28, info.NumberDecimalSeparator);
				decimalPlaces = 0;
			}

			hasExponent = true;

			if (isUpper == false)
			{
				positiveExponentMark = "e" + info.PositiveSign;
				negativeExponentMark = "e" + info.NegativeSign;
			}

			else
			{
				positiveExponentMark = "E" + info.PositiveSign;
				negativeExponentMark = "E" + info.NegativeSign;
			}

			mask.Append(ExponentMarker);
			exponentDigits = 2;
			// useEngineering means FormatTo picks fixed-point output when the exponent lies in -4
			// < exp <= MaxPrecision, and exponential output otherwise. That matches the "G" switch
			// rule.
			useEngineering = true;
		}

		/// <summary>
		/// Formats a numeric input.
		/// </summary>
		/// <param name="decimalPlaces">Number of decimal places to display.</param>
		private void FormatNumeric(int decimalPlaces)
		{
			if (decimalPlaces < 0)
				decimalPlaces = info.NumberDecimalDigits;

			this.groupSizes = info.NumberGroupSizes;
			this.groupSeparator = info.NumberGroupSeparator;

			string negSign = info.NegativeSign;

			string prefix = "";		// Text to appear before the mask
			string suffix = "";		// Text to appear after the mask

			if (isEditing)			// Negative Mask
			{
				switch (info.NumberNegativePattern)
				{
					case 0:		// (1)
						prefix = "(";
						suffix = ")";
						break;
					case 1:		// -1
						prefix = negSign; this.hasNegativeSign = true; break;
					case 2:		// - 1
						prefix = negSign + " "; this.hasNegativeSign = true; break;
					case 3:		// 1-
						suffix = negSign;	this.hasNegativeSuffix = true; break;
					case 4:		// 1 -
						suffix = " " + negSign;	this.hasNegativeSuffix = true; break;
				}
			}

			if (prefix.Length > 0)
				mask.Append(prefix);
      
			this.AppendIntMask();

			if (decimalPlaces > 0)
				this.AppendDecMask(decimalPlaces, info.NumberDecimalSeparator);

			if (suffix.Length > 0)
				mask.Append(suffix);
		}

		/// <summary>
		/// Formats a percent input.
		/// </summary>
		/// <param name="decimalPlaces">Number of decimal places to display.</param>
		private void FormatPercent(int decimalPlaces)
		{
			if (decimalPlaces < 0)
				decimalPlaces = info.PercentDecimalDigits;

			this.groupSizes = info.PercentGroupSizes;
			this.groupSeparator = info.PercentGroupSeparator;

			string percentSymbol = info.PercentSymbol;
			string negSign = info.NegativeSign;
			
			string prefix = "";		// Text to appear before the mask
			string suffix = "";		// Text to appear after the mask
			
			if (!isEditing)			// Positive mask
			{
				switch (info.PercentPositivePattern)
				{
					case 0:		// 1 %
						suffix = " " + percentSymbol; break;
					case 1:		// 1%
						suffix = percentSymbol; break;
					case 2:		// %1 
						prefix = percentSymbol; break;
					case 3:		// % 1
						prefix = percentSymbol + " "; break;
				}
			}
			else				// Negative mask
			{
				switch (info.PercentNegativePattern)
				{
					case 0:		// -1 %
						prefix = negSign; suffix = " " + percentSymbol; hasNegativeSign = true; break;
					case 1:		// -1%
						prefix = negSign; suffix = percentSymbol; hasNegativeSign = true; break;
					case 2:		// -%1
						prefix = negSign + percentSymbol; hasNegativeSign = true; break;
					case 3:		// %-1
						prefix = percentSymbol + negSign; hasNegativeSign = true; break;
					case 4:		// %1-
						suffix = negSign; prefix = percentSymbol; hasNegativeSuffix = true; break;
					case 5:		// 1-%
						suffix = negSign + percentSymbol; hasNegativeSuffix = true; break;
					case 6:		// 1%-
						suffix = percentSymbol + negSign; hasNegativeSuffix = true; break;
					case 7:		// -% 1
						prefix = negSign + percentSymbol + " "; hasNegativeSign = true; break;
					case 8:		// 1 %-
						suffix = " " + percentSymbol + negSign; hasNegativeSuffix = true; break;
					case 9:		// % 1-
						prefix = percentSymbol + " "; suffix = negSign; hasNegativeSuffix = true; break;
					case 10:	// % -1
						prefix = percentSymbol + " " + negSign; hasNegativeSign = true; break;
					case 11:	// 1- %
						suffix = negSign + " " + percentSymbol; hasNegativeSuffix = true; break;
				}
			}

			if (prefix.Length > 0)
				mask.Append(prefix);

			this.AppendIntMask();

			if (decimalPlaces > 0)
				this.AppendDecMask(decimalPlaces, info.PercentDecimalSeparator);

			if (suffix.Length > 0)
				mask.Append(suffix);

			// Percent values are shifted by two decimal digits
			scaleShift = 2;
		}

		/// <summary>
		/// Formats a hexadecimal input.
		/// </summary>
		/// <param name="digits">Number of characters to display.</param>
		/// <param name="upperCase">true if hex characters should be uppercase</param>
		private void FormatHex(int digits, bool upperCase)
		{
			// The hex width is limited to 1..16 because 16 hex digits is the full width of a
			// 64-bit long.
			if (digits < 1)
				digits = 1;
			else if (digits > 16)
				digits = 16;

			mask.Append(DigitPlaceholder);

			this.maxDigits = 16;
			this.digitCount = digits;
			this.uppercaseExponent = upperCase;
			// For hex formats, scientificFlag makes FormatTo produce hex text, and
			// uppercaseExponent selects uppercase hex digits. Neither flag has anything to do with
			// an exponent in this case.
			this.scientificFlag = true;
		}

		/// <summary>
		/// This method makes two passes. The first pass scans the format to find the integer,
		/// fraction and exponent areas, commas, percent and sign position, and counts digits. The
		/// second pass writes the mask, with each run of placeholders reduced to a single marker.
		/// </summary>
		private void ParseCustomFormat(string formatString)
		{
			int intStartPos = -1;
			int intEndPos = -1;
			int decEndPos = -1;
			int decStartPos = -1;
			int expStartPos = -1;
			bool bIsPercent = false;

			System.Collections.ArrayList commaPos = new System.Collections.ArrayList();
			bool escaped = false;		// True if counting an escape sequence
			bool inQuotes = false;		// True if counting quotes
			bool inDblQuotes = false;	// True if counting double quotes

			int formatLength = formatString.Length;
			int x;
			char ch;
			string expSep;

			for (x=0; x < formatLength; x++)
			{
				ch = formatString[x];

				// If the escaped flag is set, clear it and ignore the current character
				if (escaped)
				{
					escaped = false;
				}// if the character is a backslash, set the escape flag
				else if (ch == '\\')
				{
					escaped = true;
				} // if inquotes is set, look for a matching quote
				else if (inQuotes)
				{
					if (ch == '\'')
						inQuotes = false;
				}
				else if (inDblQuotes)
				{
					if (ch == '"')
						inDblQuotes = false;
				} // 0 & # are convertable, handle them individually
				else if (ch == '0' || ch == '#')
				{
					// if we haven't seen a zero or a # yet, remember the position
					if (intStartPos < 0)
						intStartPos = x;

					// if the decimal has not occured yet, handle the integral
					if (decStartPos < 0)
					{
						intEndPos = x;
						// A leading '#' does not count toward the minimum digits until a '0' has
						// appeared. For example, "#0#" gives digitCount 2 and maxDigits 3.
						if (ch == '0' || digitCount > 0)
							this.digitCount++;

						maxDigits++;
					}// otherwise, handle the decimal
					else
					{
						fractionCount++;

						// decimalPlaces is the position of the last '0' in the fraction, so it
						// sets the minimum shown digits. fractionCount counts every fraction
						// placeholder. For example, ".0#0#" gives 3 and 4.
						if (ch == '0')
							decimalPlaces = fractionCount;
					}
					// always remember the last zero or number 
					decEndPos = x;
				} // if you see commas afer a zero or #, save them to remove later appended after integral digits
				else if (ch == ',' && intStartPos >= 0 && decStartPos < 0)
				{
					commaPos.Add(x);
				}// if you see a dot and the decimal hasn't occured yet, save the position
				else if(ch == '.' && decStartPos < 0)
				{
					decStartPos = x;
				} // handle these cases individually
				else if (ch == '\'')
				{
					inQuotes = true;
				}
				else if (ch == '"')
				{
					inDblQuotes = true;
				}
				else if (ch == '%')
				{
					bIsPercent = true;
				}
				else if (ch == 'e' || ch == 'E')
				{
					// An 'e' as the last character, or "e+"/"e-" with no '0' after it, stays
					// literal text, just as in .NET custom formats.
					if (expStartPos < 0 && x != formatLength - 1)
					{
						// If the exponent is at the end of the format string, ignore it
						if (x != formatLength - 2 || formatString[x + 1] == '0')
						{
							// Check for valid characters i.e. E+0, E-0, E0
							if (x >= formatLength - 2 || 
								formatString[x + 1] == '0' || 
								(formatString[x + 2] == '0' && 
								(formatString[x + 1] == '+' ||
								formatString[x + 1] == '-')))
							{
								expStartPos = x;
								expSep = formatString.Substring(x,1);
								x++;

								if (formatString[x] == '0') // no sign given
								{
									positiveExponentMark = expSep;
								}
								else
								{
									if (formatString[x] == '+')
									{
										positiveExponentMark = expSep + info.PositiveSign;
									}// formatString[x] == '-', character doesn't matter, we'll do negative anyway
									else
									{
										positiveExponentMark = expSep;
									}
									x++;
								}
								// The negative mark always carries the culture sign. With "E-0" a
								// positive exponent shows no sign, and with "E+0" it shows the
								// positive sign.
								negativeExponentMark = expSep + info.NegativeSign;

								// Count number of zeros & skip to the last one
								while(x < formatLength && formatString[x] == '0')
								{
									exponentDigits++;
									x++;
								}
								// The loop stopped one past the last '0' and the for loop adds one
								// again, so stepping back here lets the next character be scanned.
								x--;
							}
						}
					}
				}
			}

			StringBuilder sb = new StringBuilder(formatString);

			// Uses > 0, so an exponent at the very start of the format (position 0) is not counted
			// as an exponent.
			this.hasExponent = expStartPos > 0;
			
			// Determine the decimal separator
			if (decStartPos >= 0 && decEndPos>decStartPos)
			{
				if (bIsPercent)
					this.decimalSeparator = info.PercentDecimalSeparator;
				else
					this.decimalSeparator = info.NumberDecimalSeparator;

				this.hasDecimalSeparator = true;
			}
			else this.hasDecimalSeparator = false;

			// Percent values are shifted by two decimal digits
			if (bIsPercent)
				this.scaleShift = 2;

			// handle groupings
			if (intStartPos >= 0 && 
				!(hasDecimalSeparator && intStartPos >= decStartPos))
			{
				int loc;
				for (x = 0; x < commaPos.Count; x++)
				{
					loc = (int)commaPos[x];
					// A comma between integer placeholders turns on grouping with the culture
					// sizes. The sizes come from the culture, not from where the commas sit.
					if (loc > intStartPos && loc < intEndPos)
					{
						if (bIsPercent == false)
						{
							this.groupSizes = info.NumberGroupSizes;
							this.groupSeparator = info.NumberGroupSeparator;
						}
						else
						{
							this.groupSizes = info.PercentGroupSizes;
							this.groupSeparator = info.PercentGroupSeparator;
						}
					}
					else if (loc > intEndPos)
					{
						// Trailing commas scale the value down by a thousand each
						if (!this.hasDecimalSeparator || loc < decStartPos)
						{
							// Each comma right after the last integer placeholder divides by 1000.
							// For example, "0,," gives scaleShift -6, so 5000000 shows as 5.
							scaleShift -= 3;
						}
					}
				}

			}

			// A format such as ".00" gets an integer '#' added in the second-pass copy. Then there
			// is an integer field, but zero digits are required, so 0.5 shows as .50.
			if (maxDigits == 0 && this.hasDecimalSeparator &&
				!this.hasExponent)
			{
				// formats without integral placeholders get an implied one
				this.digitCount = 0;
				maxDigits = 29;
				sb.Insert(decStartPos, "#");
				intStartPos = decStartPos;
				intEndPos = decStartPos;
			}

			// In exponential output the mantissa always fills every integer placeholder. For
			// example, "00.0E+0" shows 123 as 12.3E+0. Otherwise the placeholders set only the
			// digits shown at least, as in .NET's formatting ("0" shows 36 as 36), so as many
			// integer digits can be typed as a decimal holds.
			if (hasExponent) 
				this.digitCount = maxDigits;
			else
				maxDigits = 29;

			int sghi;
			if(this.hasNegativeSign) 
				sb.Insert(0, info.NegativeSign);
			else if(isEditing)
			{
				// While editing, a literal negative sign in the format marks where the sign goes.
				// If it comes before every numeric area it is a prefix. If it comes after the
				// fraction and the exponent sign it is a suffix.
				sghi = formatString.IndexOf(info.NegativeSign);
				if(sghi >= 0)
				{
					if((intStartPos < 0 || sghi < intStartPos) &&
						(decStartPos < 0 || sghi < decStartPos) &&
						(expStartPos < 0 || sghi < expStartPos))
					{
						this.hasNegativeSign = true;
					}
					else
					{
						if(expStartPos >= 0)
							sghi = formatString.LastIndexOf(info.NegativeSign);
						if((expStartPos < 0 || sghi > expStartPos + 1) &&
							(decStartPos < 0 || sghi > decStartPos) &&
							(decEndPos < 0 || sghi > decEndPos))
						{
							this.hasNegativeSuffix = true;
						}
					}
				}
			}

			int length = sb.Length;
			
			bool bHasInts = false;
			bool bHasDecs = false;
			bool bHasDecDigits = false;

			escaped = false;
			inQuotes = false;
			inDblQuotes = false;
			
			expStartPos = -1;
			
			for(x=0; x<length; x++)
			{
				ch = sb[x];

				if (escaped)	// Skip character, add it too
				{
					mask.Append(ch);
					escaped = false;
				} // Escaped flag controls whether we skip next character
				else if (ch == '\\')
				{
					escaped = true;
				} // InQuotes flag controls whether we include characters
				else if (inQuotes)
				{
					if (ch == '\'') inQuotes = false;
					else mask.Append(ch);
				}
				else if (inDblQuotes)
				{
					if (ch == '"') inDblQuotes = false;
					else mask.Append(ch);
				}
				else if (ch == '\'') inQuotes = true;
				else if (ch == '"') inDblQuotes = true;
					// 0 and # modes require internal handling
				else if(ch == '0' || ch == '#') 
				{
					// Only the first placeholder of each run writes a marker. The other '0'/'#'
					// characters are already accounted for in the counts.
					if(!bHasDecs)
					{
						if(!bHasInts)
						{
							mask.Append(DigitPlaceholder);
							bHasInts = true;
						}
					}
					else
					{
						if(!bHasDecDigits)
						{
							mask.Append(DecimalMarker);
							bHasDecDigits = true;
						}
					}
				}
					// Decimal starts decimal zone
				else if(ch == '.')
					bHasDecs = true;
					// Percent symbol is shown as is
				else if(ch == '%') 
					mask.Append(info.PercentSymbol);
					// Exponent signals other internal mode
				else if((ch == 'e' || ch == 'E') && expStartPos < 0 && x < length-1 &&
					(sb[x+1] == '0' ||
					((sb[x+1] == '+' || sb[x+1] == '-') && 
					x < length-2 && sb[x+2] == '0')))
				{
					expStartPos = x;
					x++;
					if(sb[x] != '0')
					{
						x++;
					}
					
					for(; x<length && sb[x] == '0'; x++) {}
					mask.Append(ExponentMarker);
					x--;
				}
				else // All other characters are just constants
				{
					// Commas are dropped because grouping and scaling were already taken from
					// their positions. Other characters are copied as literal text.
					if(ch != ',')
						mask.Append(ch);
				}
			}
		}

#endregion

		#region Helper methods

		/// <summary>
		/// Appends the mask for an integral part to the existing mask.
		/// </summary>
		private void AppendIntMask()
		{
			// Starts the integer field with at least one digit, which gives the leading 0 in 0.5,
			// and allows up to the 29 digits of decimal.
			mask.Append(DigitPlaceholder);
			this.digitCount = 1;
			this.maxDigits = 29;
		}

		/// <summary>
		/// Appends the mask for a decimal part to the existing mask.
		/// </summary>
		/// <param name="decimalPlaces">Number of decimal places.</param>
		/// <param name="separator">Decimal separator to use.</param>
		private void AppendDecMask(int decimalPlaces, string separator)
		{
			mask.Append(DecimalMarker);
			this.decimalPlaces = decimalPlaces;
			this.fractionCount = decimalPlaces;
			this.hasDecimalSeparator = true;
			this.decimalSeparator = separator;
		}

		#endregion
	}
}
