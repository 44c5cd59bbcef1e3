namespace Framework.Html
{
    using System;

    /// <summary>
    /// Units in which a <see cref="CssUnit"/> value is expressed.
    /// </summary>
    internal enum UnitType
    {
        Pixel = 1,
        Point = 2,
        Pica = 3,
        Inch = 4,
        Millimeter = 5,
        Centimeter = 6,
        Percent = 7,
        Em = 8,
        Ex = 9
    }

    /// <summary>
    /// Provides a unit of distance.
    /// </summary>
    internal struct CssUnit
    {
        #region Fields

        // min and max for the Value property
        internal const Int32 MaxValue = 32767;
        /// <summary>
        /// Range of 16-bit signed values; every constructor throws outside it.
        /// </summary>
        internal const Int32 MinValue = -32768;

        // This is a value denoting no unit, which means it is uninitialized
        public static readonly CssUnit Empty = new CssUnit();

        // the type of measurement that is represented by the Value property
        private readonly UnitType _type;

        // the numeric value of the measurement
        private readonly Double _value;
        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CssUnit"/> structure.
        /// </summary>
        /// <param name="pixels">
        ///     Number of pixels for new instance.
        /// </param>
        public CssUnit(Int32 pixels)
        {
            // The parameter name given to the exception is "value" in every constructor.
            if (pixels < MinValue || pixels > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            this._value = pixels;
            _type = UnitType.Pixel;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CssUnit"/> structure.
        /// </summary>
        /// <param name="value">
        ///     The number for new instance.
        /// </param>
        public CssUnit(Double value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            // The fractional part is truncated, not rounded. Example: 12.9 becomes 12 pixels.
            this._value = (int)value;
            _type = UnitType.Pixel;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CssUnit"/> structure.
        /// </summary>
        /// <param name="value">
        ///     The value for the new instance.
        /// </param>
        /// <param name="type">
        ///     The measurement type for the new instance.
        /// </param>
        public CssUnit(Double value, UnitType type)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            // Only pixel values are truncated to whole numbers; other units keep their fractions.
            if (type == UnitType.Pixel)
                this._value = (int)value;
            else
                this._value = value;
            _type = type;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CssUnit"/> structure.
        /// </summary>
        /// <param name="value">
        ///     The value for the new instance.
        /// </param>
        public CssUnit(String value)
            : this(value, System.Globalization.CultureInfo.CurrentCulture)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CssUnit"/> structure.
        /// </summary>
        /// <param name="value">
        ///     The value for the new instance.
        /// </param>
        /// <param name="culture">
        ///     The culture for the new instance.
        /// </param>
        public CssUnit(String value, System.Globalization.CultureInfo culture)
            : this(value, culture, UnitType.Pixel)
        {
        }
        /// <summary>
        ///     Initializes a new instance of the <see cref="CssUnit"/> structure.
        /// </summary>
        /// <param name="value">
        ///     The value for the new instance.
        /// </param>
        /// <param name="culture">
        ///     The culture for the new instance.
        /// </param>
        /// <param name="defaultType">
        ///     The default measurement type for the new instance.
        /// </param>
        internal CssUnit(String value, System.Globalization.CultureInfo culture, UnitType defaultType)
        {
            // A null or empty string gives the Empty value with type 0, which IsEmpty tests for.
            if (String.IsNullOrEmpty(value))
            {
                _value = 0;
                _type = 0;
                return;
            }
            if (culture == null)
                culture = System.Globalization.CultureInfo.CurrentCulture;
            string unitString = value.Trim().ToLower(System.Globalization.CultureInfo.InvariantCulture);
            int unitStringLength = unitString.Length;
            int ich = -1;
            // The number is the leading run of digits, '-', '.' and ','; the rest is the unit.
            // Example: "12.5pt" gives "12.5" and "pt".
            for (int i = 0; i < unitStringLength; i++)
            {
                char ch = unitString[i];
                if (ch < '0' || ch > '9')
                {
                    if (ch != '-' && ch != '.' && ch != ',')
                    {
                        break;
                    }
                }
                ich = i;
            }
            // No leading numeric character, for example "px", throws FormatException.
            if (ich == -1)
            {
                throw new FormatException("UnitParseNoDigits");
            }
            if (ich < (unitStringLength - 1))
            {
                // An unknown suffix throws ArgumentOutOfRangeException from
                // StringToMeasurementUnit; a missing suffix uses defaultType.
                _type = StringToMeasurementUnit(unitString.Substring(ich + 1).Trim());
            }
            else
            {
                _type = defaultType;
            }
            string valueString = unitString.Substring(0, ich + 1);
            try
            {
                System.ComponentModel.TypeConverter converter = new System.ComponentModel.SingleConverter();
                // The culture sets the decimal separator, so "1,5" may read as 1.5 or fail
                // depending on culture.
                _value = (float)converter.ConvertFromString(null, culture, valueString);
                if (_type == UnitType.Pixel)
                {
                    // round px to int
                    _value = (int)_value;
                }
            }
            catch
            {
                throw new FormatException("UnitParseNumericPart");
            }
            // The range is checked after conversion, so "40000px" parses and then throws.
            if (_value < MinValue || _value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        ///     A value indicating whether this instance is empty.
        /// </value>
        public Boolean IsEmpty
        {
            // No UnitType has the value 0, so only the Empty value and empty input report as
            // empty.
            get { return _type == 0; }
        }

        /// <summary>
        ///     Gets the measurement type of the instance.
        /// </summary>
        /// <value>
        ///     A <see cref="UnitType"/> that represents the measurement type.
        /// </value>
        public UnitType Unit
        {
            get
            {
                if (!IsEmpty)
                {
                    return _type;
                }
                // An empty value reports Pixel even though its stored type is 0.
                return UnitType.Pixel;
            }
        }

        /// <summary>
        ///     Gets the value of the instance.
        /// </summary>
        /// <value>
        ///     A Double that represents the value of the instance.
        /// </value>
        public Double Value
        {
            get { return _value; }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the hash code for the current instance.
        /// </summary>
        /// <returns>A hash code for the current instance.</returns>
        public override int GetHashCode()
        {
            return _type.GetHashCode() ^ _value.GetHashCode();
        }

        /// <summary>
        ///     Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">
        ///     An object to check for equality.
        /// </param>
        /// <returns>
        ///     A boolean value of True if equal.
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            if ((obj == null) || !(obj is CssUnit))
            {
                return false;
            }
            CssUnit measurement = (CssUnit)obj;
            // Type and value must both match, so 1in and 96px are unequal.
            return (measurement._type == _type && measurement._value == _value);
        }

        /// <summary>
        ///     Determines whether two Unit values are equal.
        /// </summary>
        /// <param name="m1">
        ///     The first Unit to compare.
        /// </param>
        /// <param name="m2">
        ///     The second Unit to compare.
        /// </param>
        /// <returns>
        ///     True when both m1 and m2 have the same value and type.  Otherwise False.
        /// </returns>
        public static Boolean operator ==(CssUnit m1, CssUnit m2)
        {
            return (m1._type == m2._type && m1._value == m2._value);
        }

        /// <summary>
        ///     Determines whether two Unit values are different.
        /// </summary>
        /// <param name="m1">
        ///     The first Unit to compare.
        /// </param>
        /// <param name="m2">
        ///     The second Unit to compare.
        /// </param>
        /// <returns>
        ///     True when both m1 and m2 do not have the same value and type.  Otherwise False.
        /// </returns>
        public static Boolean operator !=(CssUnit m1, CssUnit m2)
        {
            return (m1._type != m2._type || m1._value != m2._value);
        }

        /// <summary>
        /// Returns a CSS style notation for the specified unit.
        /// </summary>
        /// <param name="unit">A unit measurement.</param>
        /// <returns>CSS style notation for the unit.</returns>
        private static String MeasurementUnitToString(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.Pixel:
                    return "px";

                case UnitType.Point:
                    return "pt";

                case UnitType.Pica:
                    return "pc";

                case UnitType.Inch:
                    return "in";

                case UnitType.Millimeter:
                    return "mm";

                case UnitType.Centimeter:
                    return "cm";

                case UnitType.Percent:
                    return "%";

                case UnitType.Em:
                    return "em";

                case UnitType.Ex:
                    return "ex";

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns a UnitType for the specified CSS style unit notation.
        /// </summary>
        /// <param name="type">CSS style unit measurement notation.</param>
        /// <returns>A UnitType.</returns>
        private static UnitType StringToMeasurementUnit(String type)
        {
            // Compares exact lowercase strings; the constructor lowercases the input first.
            if (String.IsNullOrEmpty(type))
            {
                return UnitType.Pixel;
            }
            else if (type.Equals("px"))
            {
                return UnitType.Pixel;
            }
            else if (type.Equals("pt"))
            {
                return UnitType.Point;
            }
            else if (type.Equals("%"))
            {
                return UnitType.Percent;
            }
            else if (type.Equals("pc"))
            {
                return UnitType.Pica;
            }
            else if (type.Equals("in"))
            {
                return UnitType.Inch;
            }
            else if (type.Equals("mm"))
            {
                return UnitType.Millimeter;
            }
            else if (type.Equals("cm"))
            {
                return UnitType.Centimeter;
            }
            else if (type.Equals("em"))
            {
                return UnitType.Em;
            }
            else if (type.Equals("ex"))
            {
                return UnitType.Ex;
            }
            else
                throw new ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// Converts an evaluated string display size to a <see cref="CssUnit"/> object.
        /// </summary>
        /// <param name="value">String in "0.00mm"/"0.00in"/"0.00pt"/"0.00px" format.</param>
        /// <returns>New <see cref="CssUnit"/> with value of passed string.</returns>
        public static CssUnit Parse(String value)
        {
            return new CssUnit(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts an evaluated string display size to a <see cref="CssUnit"/> object.
        /// </summary>
        /// <param name="value">String in "0.00mm"/"0.00in"/"0.00pt"/"0.00px" format.</param>
        /// <param name="culture">CultureInfo object or Null referencing current culture.</param>
        /// <returns>New <see cref="CssUnit"/> with value of passed string.</returns>
        public static CssUnit Parse(String value, System.Globalization.CultureInfo culture)
        {
            return new CssUnit(value, culture);
        }
        /// <summary>
        ///  Translates a percentage measurement into a Unit object.
        /// </summary>
        /// <returns>
        ///     A new Unit object that represents a percentage measurement 
        ///     value. The measurement is in display units.
        /// </returns>
        public static CssUnit FromPercent(Double value)
        {
            return new CssUnit(value, UnitType.Percent);
        }

        /// <summary>
        /// Translates an integer measurement in pixels into a Unit object.
        /// </summary>
        /// <returns>
        ///     A new Unit object that represents a measurement value in pixels.
        /// </returns>
        public static CssUnit FromPixels(Int32 value)
        {
            return new CssUnit(value, UnitType.Pixel);
        }

        /// <summary>
        /// Translates an integer measurement in points into a Unit object.
        /// </summary>
        /// <returns>
        ///     A new Unit object that represents a measurement value in points.
        /// </returns>
        public static CssUnit FromPoints(Int32 value)
        {
            return new CssUnit(value, UnitType.Point);
        }

        /// <summary>
        /// Returns a cast of an integer value to a Unit object.
        /// </summary>
        /// <param name="pixels">Number of pixels.</param>
        /// <returns>A new Unit object with the specified height pixels.</returns>
        public static explicit operator CssUnit(Int32 pixels)
        {
            return FromPixels(pixels);
        }

        /// <summary>
        /// Returns a string representation of the height display size unit.
        /// </summary>
        /// <returns>A string representation of the height.</returns>
        public override String ToString()
        {
            return ToStringWith(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a string representation of the height display size unit in the specific culture.
        /// </summary>
        /// <param name="culture">A CultureInfo object that contains culture-specific properties. If culture is a null reference (Nothing in Visual Basic), the current culture is used.</param>
        /// <returns>A string representation of the height.</returns>
        public String ToStringWith(System.Globalization.CultureInfo culture)
        {
            return FormatValue((System.IFormatProvider)culture);
        }

        /// <summary>
        /// Returns a string representation of the height display size unit in the specific culture.
        /// </summary>
        /// <param name="culture">A CultureInfo object that contains culture-specific properties. If culture is a null reference (Nothing in Visual Basic), the current culture is used.</param>
        /// <returns>A string representation of the height.</returns>
        public String FormatValue(System.IFormatProvider culture)
        {
            if (IsEmpty)
            {
                return String.Empty;
            }
            String valueString;
            if (_type == UnitType.Pixel)
            {
                // Pixel values print with no fraction, other units with float precision; empty
                // returns "" with no unit.
                valueString = ((Int32)_value).ToString(culture);
            }
            else
            {
                valueString = ((float)_value).ToString(culture);
            }
            return valueString + MeasurementUnitToString(_type);
        }
        #endregion Methods
    }
}
