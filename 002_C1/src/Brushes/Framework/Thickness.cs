using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Drawing;
using System.Reflection;

namespace Brushes.Framework
{
	/// <summary>
	/// Specifies four values (for each side of a rectangle) that determine the item's horizontal padding. 
	/// </summary>
	/// <remarks>
	/// <para>If all sides must have the same value, use <see cref="Thickness(int)"/> constructor. 
	/// If two sides will have one value and two others – other, then use <see cref="Thickness(int,int)"/> constructor. 
    /// If each side must have its own value, use <see cref="Thickness(int,int,int,int)"/> constructor. </para>
    /// <para>Note: Default values for all sides equal zero. 
    /// </para>
	/// </remarks>
	[TypeConverter(typeof(ThicknessConverter))]
	internal struct Thickness
	{
		/// <summary>
		/// Shared zero value behind Empty; callers get a copy because Thickness is a struct.
		/// </summary>
		private static Thickness _empty = new Thickness(0);
		private int _left;
		private int _top;
		private int _right;
		private int _bottom;

		/// <summary>
		/// Initializes a new instance of the <see cref="Thickness"/> struct.
		/// </summary>
		/// <param name="left">Thickness value for the left side of the rectangle.</param>
		/// <param name="top">Thickness value for the upper side of the rectangle.</param>
		/// <param name="right">Thickness value for the right side of the rectangle.</param>
		/// <param name="bottom">Thickness value for the bottom side of the rectangle.</param>
		public Thickness(int left, int top, int right, int bottom)
		{
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
		}

		/// <overloads>Constructors.</overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="Thickness"/> struct.
		/// </summary>
		/// <param name="horizontalValue">The thickness value that will be used for the left and right sides of the rectangle.</param>
		/// <param name="verticalValue">The thickness value that will be used for the upper and bottom sides of the rectangle.</param>
		public Thickness(int horizontalValue, int verticalValue)
			: this(horizontalValue, verticalValue, horizontalValue, verticalValue)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Thickness"/> struct.
		/// </summary>
		/// <param name="initValue">The initial thickness value for all sides.</param>
		public Thickness(int initValue)
			: this(initValue, initValue, initValue, initValue)
		{
		}

		/// <summary>
		/// Gets an empty <see cref="Thickness"/> object. Value = 0.
		/// </summary>
		public static Thickness Empty
		{
			get { return _empty; }
		}

		/// <summary>Gets or sets the constant that represents left thickness.</summary>
		public int Left
		{
			get { return this._left; }
			set { this._left = value; }
		}

		/// <summary>Gets or sets the constant that represents top thickness.</summary>
		public int Top
		{
			get { return this._top; }
			set { this._top = value; }
		}

		/// <summary>Gets or sets the constant that represents right thickness.</summary>
		public int Right
		{
			get { return this._right; }
			set { this._right = value; }
		}

		/// <summary> Gets or sets the constant that represents bottom thickness.</summary>
		public int Bottom
		{
			get { return this._bottom; }
			set { this._bottom = value; }
		}

		/// <summary>
		/// Gets a value indicating whether all sides are zero.
		/// </summary>
		public bool IsEmpty
		{
			// Negative sides also count as empty, so IsEmpty can be true while == Empty is false.
			get { return (_left <= 0) && (_right <= 0) && (_top <= 0) && (_bottom <= 0); }
		}

		/// <summary>
		/// Gets a value indicating how wide the combined left and right thicknesses are.
		/// </summary>
		public int HorizontalTotal
		{
			// Sums are unchecked, so extreme values wrap around without throwing.
			get { return (_left + _right); }
		}

		/// <summary>
		/// Gets a value indicating how tall the combined top and bottom thicknesses are.
		/// </summary>
		public int VerticalTotal
		{
			get { return (_top + _bottom); }
		}

		/// <summary>
		/// Returns a thickness with each side enlarged by the values specified in the parameters.
		/// </summary>
		/// <param name="horizontalValue">Value added to the left and right sides.</param>
		/// <param name="verticalValue">Value added to the top and bottom sides.</param>
		/// <returns>New instance of the Thickness structure.</returns>
		public Thickness Offset(int horizontalValue, int verticalValue)
		{
			// Adds to opposite sides equally; a negative value shrinks each side and can leave it
			// negative.
			return new Thickness(this.Left + horizontalValue, this.Top + verticalValue,
							this.Right + horizontalValue, this.Bottom + verticalValue);
		}

		/// <summary>
		/// Gets a <see cref="Thickness"/> with every side enlarged by the same value.
		/// </summary>
		/// <param name="value">The value added to all sides.</param>
		/// <returns>New instance of the <see cref="Thickness"/> struct.</returns>
		public Thickness OffsetAll(int value)
		{
			return Offset(value, value);
		}

		/// <summary>
		/// Inflate the rectangle with the thickness.
		/// </summary>
		/// <param name="rect">Source rectangle.</param>
		/// <returns>Expanded rectangle.</returns>
		public Rectangle Inflate(Rectangle rect)
		{
			// Inflate and Deflate are exact inverses. With Thickness(1, 2, 3, 4), the rectangle
			// (10, 10, 100, 50) inflates to (9, 8, 104, 56).
			rect.X -= this._left;
			rect.Y -= this._top;
			rect.Width += this._left + this._right;
			rect.Height += this._top + this._bottom;
			return rect;
		}

		/// <summary>
		/// Deflate the rectangle with the thickness.
		/// </summary>
		/// <param name="rect">Source rectangle.</param>
		/// <returns>Reduced rectangle.</returns>
		public Rectangle Deflate(Rectangle rect)
		{
			rect.X += this._left;
			rect.Y += this._top;
			// Width and height are not clamped, so a thickness larger than the rectangle gives a
			// negative size.
			rect.Width -= this._left + this._right;
			rect.Height -= this._top + this._bottom;
			return rect;
		}

		/// <summary>
		/// Turn the direction of the thickness.
		/// </summary>
		/// <returns>New instance of the Thickness structure.</returns>
		public Thickness FlipHorizontal()
		{
			// Swaps left and right only, for mirrored layout; top and bottom stay the same.
			return new Thickness(_right, _top, _left, _bottom);
		}

		/// <summary>
		/// Creates and initializes a new instance of the <see cref="Thickness"/> struct.
		/// </summary>
		/// <param name="value">Thickness for all sides.</param>
		/// <returns>An instance of the <see cref="Thickness"/> struct.</returns>
		public static Thickness Uniform(int value)
		{
			return new Thickness(value);
		}

		/// <summary>
		/// Generates a hash code for this Thickness.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// Uses the same rotate-and-XOR scheme as Corners, so swapped sides hash differently;
			// for example (1,0,0,0) gives 1 and (0,1,0,0) gives 8192.
			return _left ^
				((_top << 13) | (_top >> 19)) ^
				((_right << 26) | (_right >> 6)) ^
				((_bottom << 7) | (_bottom >> 25));
		}

		/// <summary>
		/// Tests to see whether the specified instance is a Thickness and has the same values
		/// as this Thickness instance.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>True if the objects are the same.</returns>
		public override bool Equals(object obj)
		{
			if (obj is Thickness)
			{
				Thickness comp = (Thickness)obj;
				return (comp.Left == _left) &&
						(comp.Top == _top) &&
						(comp.Right == _right) &&
						(comp.Bottom == _bottom);
			}
			return (false);
		}

		#region Operators

		/// <summary>
		/// Tests whether two Thickness objects have equal values.
		/// </summary>
		/// <param name="t1">First rectangle.</param>
		/// <param name="t2">Second rectangle.</param>
		/// <returns>True if the objects are equal.</returns>
		public static bool operator ==(Thickness t1, Thickness t2)
		{
			return t1.Equals(t2);
		}

		/// <summary>
		/// Tests whether two Thickness objects differ in value.
		/// </summary>
		/// <param name="t1">First rectangle.</param>
		/// <param name="t2">Second rectangle.</param>
		/// <returns>True if the objects are different.</returns>
		public static bool operator !=(Thickness t1, Thickness t2)
		{
			return !t1.Equals(t2);
		}

		#endregion
	}

	/// <summary>
	/// <see cref="Thickness"/> converter.
	/// </summary>
	internal class ThicknessConverter : TypeConverter
	{
		/// <summary>
		/// Property names in constructor order. They are shared by InstanceDescriptor arguments,
		/// CreateInstance lookup and the property-grid sort.
		/// </summary>
		static string[] sides = new string[] { "Left", "Top", "Right", "Bottom" };

		/// <summary>
		/// Reads the named properties by reflection, in the order given. Returns null as soon as
		/// any name is missing, so a partial array is never returned. The object passed in must not
		/// be null.
		/// </summary>
		static internal object[] GetPropertyValues(object obj, params string[] properties)
		{
			// get value using reflection:
			Type myType = obj.GetType();
			object[] values = new object[properties.Length];
			for (int i = 0; i < properties.Length; i++)
			{
				PropertyInfo pi = myType.GetProperty(properties[i]);
				if (pi == null)
					return null;

				// Reading a struct property this way boxes the value, which is the form
				// InstanceDescriptor arguments need.
				values[i] = pi.GetValue(obj, null);
			}
			return values;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ThicknessConverter"/> class.
		/// </summary>
		public ThicknessConverter() : base() { }

		/// <summary>
		/// Gets a value indicating whether this converter can convert an object in the given source type to a <see cref="Thickness"/> struct, using the specified context.
		/// </summary>
		/// <param name="context">context.</param>
		/// <param name="sourceType">The <see cref="Type"/> from which to convert.</param>
		/// <returns>true, if this converter can perform the conversion; otherwise, falls.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
		}

		/// <summary>
		/// Gets a value indicating whether this converter can convert an object to the given destination type using the context.
		/// </summary>
		/// <param name="context">context.</param>
		/// <param name="destinationType">The <see cref="Type"/> to which to convert.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, falls.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType));
		}

		/// <summary>
		/// Converts the given object to a <see cref="Thickness"/> struct.
		/// </summary>
		/// <param name="context">context.</param>
		/// <param name="culture">culture.</param>
		/// <param name="value">Object to convert.</param>
		/// <returns>converted <see cref="Thickness"/> struct.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
				text = text.Trim();

			// empty string:
			if (text == null || text.Length == 0)
				return (base.ConvertFrom(context, culture, value));

			if (culture == null)
				culture = CultureInfo.CurrentCulture;

			// Values are split on the first character of the culture's list separator, matching
			// the separator ConvertTo writes.
			string[] tokens = text.Split(culture.TextInfo.ListSeparator[0]);
			int[] values = new int[tokens.Length];
			TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (int)intConverter.ConvertFromString(context, culture, tokens[i]);
			}

			switch (values.Length)
			{
				case 1:
					return new Thickness(values[0]);
				case 2:
					// Two values mean horizontal then vertical: "2, 5" gives Left = Right = 2 and
					// Top = Bottom = 5.
					return new Thickness(values[0], values[1]);
				case 4:
					return new Thickness(values[0], values[1], values[2], values[3]);
				default:
					// Three values, or more than four, cannot be mapped to sides and are rejected.
					throw new ArgumentException("Cannot parse string value into Thickness.");
			}
		}

		/// <summary>
		/// Converts the given object to another type. 
		/// </summary>
		/// <param name="context">context.</param>
		/// <param name="culture">culture.</param>
		/// <param name="value">value.</param>
		/// <param name="destinationType">destinationType.</param>
		/// <returns>converted object.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("Missing destinationType.");

			// This branch runs before the type check on the value. It describes any object that
			// exposes Left, Top, Right and Bottom; otherwise it falls through.
			if (destinationType == typeof(InstanceDescriptor))
			{
				// Create InstanceDescriptor for constructor for Thickness - four int params.
				Type[] ctorParams = new Type[4] { typeof(int), typeof(int), typeof(int), typeof(int) };
				ConstructorInfo ctor = typeof(Thickness).GetConstructor(ctorParams);
				if (ctor != null)
				{
					object[] parameters = ThicknessConverter.GetPropertyValues(value, sides);
					if (parameters != null)
						return new InstanceDescriptor(ctor, parameters);
				}
			}
			if (value is Thickness)
			{
				Thickness tmg = (Thickness)value;

				if (destinationType == typeof(string))
				{
					string[] values;

					TypeConverter cnv = TypeDescriptor.GetConverter(typeof(int));

					if (culture == null)
						culture = CultureInfo.CurrentCulture;

					string sep = culture.TextInfo.ListSeparator + " ";

					// Output uses the shortest form that parses back to the same value: one number
					// when all sides match, two when left equals right and top equals bottom,
					// otherwise four.
					if (tmg.Left == tmg.Right && tmg.Left == tmg.Top && tmg.Left == tmg.Bottom)
					{
						values = new string[1] {cnv.ConvertToString(context, culture, tmg.Left)};
					}
					else if (tmg.Left == tmg.Right && tmg.Top == tmg.Bottom)
					{
						values = new string[2] {cnv.ConvertToString(context, culture, tmg.Left),
											  cnv.ConvertToString(context, culture, tmg.Top)};
					}
					else
					{
						values = new string[4] {cnv.ConvertToString(context, culture, tmg.Left),
											  cnv.ConvertToString(context, culture, tmg.Top),
											  cnv.ConvertToString(context, culture, tmg.Right),
											  cnv.ConvertToString(context, culture, tmg.Bottom)};
					}
					return string.Join(sep, values);
				}
				else if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] ctorParams = new Type[4] { typeof(int), typeof(int), typeof(int), typeof(int) };
					ConstructorInfo ctor = typeof(Thickness).GetConstructor(ctorParams);
					if (ctor != null)
					{
						object[] parameters = new object[4] {tmg.Left, tmg.Top, tmg.Right, tmg.Bottom};
						return new InstanceDescriptor(ctor, parameters);
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Creates an instance of <see cref="Thickness"/>.
		/// </summary>
		/// <param name="context">describes the context information of a type.</param>
		/// <param name="propertyValues">An <see cref="IDictionary"/> of new property values, see also: <see cref="PropertyDescriptor"/>.</param>
		/// <returns>an instance of <see cref="Thickness"/>.</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// Returns null instead of throwing, both for missing input and for any side that is
			// not a boxed int; CornersConverter throws in the same cases.
			if (propertyValues == null)
				return null;

			object[] values = new object[sides.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = propertyValues[sides[i]];
				if (values[i] == null || !(values[i] is int))
					return null;
			}

			return new Thickness((int)values[0], (int)values[1], (int)values[2], (int)values[3]);
		}

		/// <summary>
		/// Gets a value indicating whether changing a value on this object requires a call to
		/// <see cref="CreateInstance"/> to create a new value.
		/// </summary>
		/// <param name="context"><see cref="ITypeDescriptorContext"/>.</param>
		/// <returns>always returns true.</returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the property grid rebuild the struct through CreateInstance
			// after each sub-property edit.
			return true;
		}

		/// <summary>
		/// Retrieves the thickness properties and sorted in a fixed order.
		/// </summary>
		/// <param name="context"><see cref="ITypeDescriptorContext"/>.</param>
		/// <param name="value">the <see cref="Thickness"/> struct value.</param>
		/// <param name="attributes">attributes.</param>
		/// <returns><see cref="PropertyDescriptorCollection"/>.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Thickness), attributes);
			// Sorting by the names array shows the sides in Left, Top, Right, Bottom order in the
			// grid.
			return props.Sort(sides);
		}

		/// <summary>
		/// Gets a value indicating whether this object supports properties using the specified context.
		/// </summary>
		/// <param name="context"><see cref="ITypeDescriptorContext"/>.</param>
		/// <returns>always returns true.</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
