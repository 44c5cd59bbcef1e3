/*
 * Design-time type converters for the property grid. NumericPatternConverter shows an integer
 * pattern code as its pattern string and turns a typed string back into a code, with -1 standing
 * for the default option. Its two subclasses choose the pattern list from the StandardFormat of
 * the InputNumericBox that context.Instance holds. Each conversion and the list of standard values
 * asks for the patterns again, so a change of format changes the choices at once.
 * GenericExpandableConverter shows an object by its short type name and will not build one from
 * typed text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.C1InputPanel.Design
{
	internal abstract class NumericPatternConverter : TypeConverter
	{
		#region Pattern conversion methods

		internal abstract string[] GetPatterns(ITypeDescriptorContext context);

		/// <summary>
		/// Case-insensitive linear search that returns the index of the first match, or -1 when
		/// nothing matches. For example, "N%" against the positive percent list gives 1, and any
		/// unknown text becomes the default code -1.
		/// </summary>
		private static int StringToCode(string patternText, string[] patterns)
		{
			int patternCode = -1;
			for( int p=0; p<patterns.Length; p++ )
			{
				if( String.Compare(patterns[p], patternText, StringComparison.OrdinalIgnoreCase) == 0 )
				{
					patternCode = p;
					break;
				}
			}
			return patternCode;
		}

		private static string CodeToString(int patternCode, string[] patterns)
		{
			// Any code outside the list, including -1 and any code left over after the format
			// changed to a shorter list, shows the default option text instead of throwing.
			if( patternCode < 0 || patternCode >= patterns.Length )
			{
				return InputPanelDefaults.DefaultOptionText;
			}
			return patterns[patternCode];
		}

		#endregion

		#region TypeConverter overrides

		public override bool 
			CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if( type.Equals(typeof(string)) )
			{
				return true;
			}
			return base.CanConvertFrom(context, type);
		}

		public override object 
			ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Patterns come from context.Instance, so without a context the conversion is left to
			// the base converter.
			if( context != null && value is string )
			{
				return StringToCode((string)value,	this.GetPatterns(context) );
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object 
			ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
								object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if( destinationType == typeof(string) && context != null && value is int )
			{
				return CodeToString((int)value, this.GetPatterns(context));
			}

			return base.ConvertTo(context, culture, value, destinationType);

		}

		public override bool 
			GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Exclusive means the grid offers only the dropdown values, so a user can't enter a
		/// pattern code that has no entry.
		/// </summary>
		public override bool 
			GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection 
			GetStandardValues(ITypeDescriptorContext context)
		{
			if( context != null )
			{
				string[] patterns = this.GetPatterns(context);
				// One slot longer than the pattern list, because slot 0 holds -1 for the default
				// option. With the four positive currency patterns the values are {-1, 0, 1, 2,
				// 3}.
				int[] patternCodes = new int[patterns.Length + 1];
				patternCodes[0] = -1;
				for( int p=0; p<patterns.Length; p++ )
				{
					patternCodes[p+1] = p;
				}
				return new TypeConverter.StandardValuesCollection(patternCodes);
			}
			return base.GetStandardValues(context);
		}
		#endregion
	}

	internal class PositivePatternConverter : NumericPatternConverter
	{
		/// <summary>
		/// Returned for formats that have no patterns, so the standard values are then only {-1}.
		/// </summary>
		private static readonly string[] _emptyPatterns;

		private static readonly string[] _currencyPatterns = new string[]
		{
			"$n",
			"n$",
			"$ n",
			"n $"
		};

		private static readonly string[] _percentPatterns = new string[]
		{
			"n %",
			"n%",
			"%n",
			"% n"
		};

		static PositivePatternConverter()
		{
			_emptyPatterns = new string[0];
		}

		internal override string[] GetPatterns(ITypeDescriptorContext context)
		{
			// The cast requires the edited instance to be an InputNumericBox; any other instance
			// type throws here.
			InputNumericBox box = (InputNumericBox)context.Instance;

			// Formats with no case here, such as Number, fall through to the empty list.
			switch (box.StandardFormat)
			{
				case InputNumberFormat.Currency:
					return _currencyPatterns;
				
				case InputNumberFormat.Percent:
					return _percentPatterns;
			}

			return _emptyPatterns;
		}

	}

	internal class NegativePatternConverter : NumericPatternConverter
	{
		private static readonly string[] _emptyPatterns;

		private static readonly string[] _currencyPatterns = new string[]
		{
			"($n)",
			"-$n",
			"$-n",
			"$n-",
			"(n$)",
			"-n$",
			"n-$",
			"n$-",
			"-n $",
			"-$ n",
			"n $-",
			"$ n-",
			"$ -n",
			"n- $",
			"($ n)",
			"(n $)"
		};

		private static readonly string[] _numberPatterns = new string[]
		{
			"(n)",
			"-n",
			"- n",
			"n-",
			"n -"
		};

		private static readonly string[] _percentPatterns = new string[]
		{
			"-n %",
			"-n%",
			"-%n",
			"%-n",
			"%n-",
			"n-%",
			"n%-",
			"-% n",
			"n %-",
			"% n-",
			"% -n",
			"n- %"
		};

		static NegativePatternConverter()
		{
			_emptyPatterns = new string[0];
		}

		internal override string[] GetPatterns(ITypeDescriptorContext context)
		{
			InputNumericBox box = (InputNumericBox)context.Instance;

			// Unlike the positive list, Number has its own negative patterns here.
			switch (box.StandardFormat)
			{
				case InputNumberFormat.Currency:
					return _currencyPatterns;
				
				case InputNumberFormat.Number:
					return _numberPatterns;
				
				case InputNumberFormat.Percent:
					return _percentPatterns;
			}

			return _emptyPatterns;
		}
	}

	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Refusing string input stops the grid from treating the short type name it displays
			// as editable text, while editing through the expanded sub-properties still works.
			if (sourceType == typeof(string))
			{
				return false;
			}
			
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{			
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType.Equals(typeof(string)) && value != null)
			{
				// Type.ToString gives the namespace-qualified name, and only the part after the
				// last dot is kept, so System.Drawing.Font shows as "Font".
				string fullTypeName = value.GetType().ToString();
				int i = fullTypeName.LastIndexOf('.');
				if (i != -1)
				{
					return fullTypeName.Substring(i + 1);
				}
				return fullTypeName;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
