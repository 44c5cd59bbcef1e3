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
	/// Specifies four values (for each corner of a rectangle) that determine the item's horizontal padding. 
	/// </summary>
	[TypeConverter(typeof(CornersConverter))]
	internal struct Corners
	{
		/// <summary>
		/// Shared zero value behind Empty; because Corners is a struct, callers get a copy and
		/// cannot change it.
		/// </summary>
		private static Corners _empty = new Corners(0);
		private int _leftTop;
		private int _rightTop;
		private int _leftBottom;
		private int _rightBottom;

		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> struct.
		/// </summary>
		/// <param name="leftTop">Corners value for the left-top corner.</param>
		/// <param name="rightTop">Corners value for the right-top corner.</param>
		/// <param name="leftBottom">Corners value for the left-bottom corner.</param>
		/// <param name="rightBottom">Corners value for the right-bottom corner.</param>
		public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
		{
			_leftTop = leftTop;
			_rightTop = rightTop;
			_leftBottom = leftBottom;
			_rightBottom = rightBottom;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> struct.
		/// </summary>
		/// <param name="initValue">Corners value for all directions.</param>
		public Corners(int initValue)
			: this(initValue, initValue, initValue, initValue)
		{
		}

		/// <summary>
		/// Gets an empty <see cref="Corners"/> object.
		/// </summary>
		public static Corners Empty
		{
			get { return _empty; }
		}

		/// <summary>Gets or sets the left-top corner.</summary>
		public int LeftTop
		{
			get { return _leftTop; }
			set { _leftTop = value; }
		}

		/// <summary>Gets or sets the right-top corner.</summary>
		public int RightTop
		{
			get { return _rightTop; }
			set { _rightTop = value; }
		}

		/// <summary>Gets or sets the left-bottom corner.</summary>
		public int LeftBottom
		{
			get { return _leftBottom; }
			set { _leftBottom = value; }
		}

		/// <summary>Gets or sets the right-bottom corner.</summary>
		public int RightBottom
		{
			get { return _rightBottom; }
			set { _rightBottom = value; }
		}

		/// <summary>
		/// Gets a value indicating whether all corners are zero.
		/// </summary>
		public bool IsEmpty
		{
			// Negative radii also count as empty, so a Corners of -1 reports IsEmpty while still
			// differing from Empty under ==.
			get { return (_leftTop <= 0) && (_leftBottom <= 0) && (_rightTop <= 0) && (_rightBottom <= 0); }
		}

		/// <summary>
		/// Creates and initializes a new instance of the <see cref="Corners"/> struct.
		/// </summary>
		/// <param name="value">A Corners value for all corners.</param>
		/// <returns>An instance of the <see cref="Corners"/> struct.</returns>
		public static Corners Uniform(int value)
		{
			return new Corners(value);
		}

		/// <summary>
		/// Generates a hash code for this Corners.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// Each field is rotated by a different amount before the XOR, so equal values in
			// different corners do not cancel. For example (1,1,0,0) hashes to 1 ^ 8192 = 8193,
			// not 0.
			return _leftTop ^
				((_rightTop << 13) | (_rightTop >> 19)) ^
				((_leftBottom << 26) | (_leftBottom >> 6)) ^
				((_rightBottom << 7) | (_rightBottom >> 25));
		}

		/// <summary>
		/// Tests to see whether the specified instance is a Corners and has the same values
		/// as this Corner instance.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>True if the objects are the same.</returns>
		public override bool Equals(object obj)
		{
			if (obj is Corners)
			{
				Corners comp = (Corners)obj;
				return (comp.LeftTop == _leftTop) &&
						(comp.RightTop == _rightTop) &&
						(comp.LeftBottom == _leftBottom) &&
						(comp.RightBottom == _rightBottom);
			}
			return (false);
		}

		#region Operators

		/// <summary>
		/// Tests whether two Corners objects have equal values.
		/// </summary>
		/// <param name="c1">First rectangle.</param>
		/// <param name="c2">Second rectangle.</param>
		/// <returns>True if the objects are equal.</returns>
		public static bool operator ==(Corners c1, Corners c2)
		{
			return c1.Equals(c2);
		}

		/// <summary>
		/// Tests whether two Corners objects differ in value.
		/// </summary>
		/// <param name="c1">First rectangle.</param>
		/// <param name="c2">Second rectangle.</param>
		/// <returns>True if the objects are different.</returns>
		public static bool operator !=(Corners c1, Corners c2)
		{
			return !c1.Equals(c2);
		}

		#endregion
	}

	/// <summary>
	/// <see cref="Corners"/> converter.
	/// </summary>
	internal class CornersConverter : TypeConverter
	{
		/// <summary>
		/// Property names in constructor order. They drive InstanceDescriptor arguments,
		/// CreateInstance lookup and the property-grid sort, so they must match both the property
		/// names and the four-int constructor.
		/// </summary>
		static string[] corners = new string[] { "LeftTop", "RightTop", "LeftBottom", "RightBottom" };

		/// <summary>
		/// Initializes a new instance of the <see cref="CornersConverter"/> class.
		/// </summary>
		public CornersConverter() : base() { }

		/// <summary>
		/// Gets a value indicating whether this converter can convert an object in the given source type to a <see cref="Corners"/> struct, using the specified context.
		/// </summary>
		/// <param name="context">context.</param>
		/// <param name="sourceType">The <see cref="Type"/> from which to convert.</param>
		/// <returns>true, if this converter can perform the conversion; otherwise, falls.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are accepted here; the base handles any other source type.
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
			// InstanceDescriptor support lets the designer serialize a Corners as a call to the
			// four-int constructor.
			return (destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType));
		}

		/// <summary>
		/// Converts the given object to a <see cref="Corners"/> struct.
		/// </summary>
		/// <param name="context">context.</param>
		/// <param name="culture">culture.</param>
		/// <param name="value">Object to convert.</param>
		/// <returns>converted <see cref="Corners"/> struct.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
				text = text.Trim();

			// Null or blank text goes to the base converter, which throws for a type it cannot
			// handle.
			if (text == null || text.Length == 0)
				return (base.ConvertFrom(context, culture, value));

			if (culture == null)
				culture = CultureInfo.CurrentCulture;

			// Values are split on the first character of the culture's list separator, so "4, 8"
			// parses under en-US, and ConvertTo writes the same separator.
			string[] tokens = text.Split(culture.TextInfo.ListSeparator[0]);
			int[] values = new int[tokens.Length];
			TypeConverter cnv = TypeDescriptor.GetConverter(typeof(int));
			for ( int i = 0; i < values.Length; i++)
			{
				// Each token is parsed by the int converter under the same culture; a non-numeric
				// token throws from that converter.
				values[i] = (int) cnv.ConvertFromString(context, culture, tokens[i]);
			}

			switch (values.Length)
			{
				case 1:
					return new Corners(values[0]);
				case 2:
					// Two values mean top pair then bottom pair: "4, 8" gives LeftTop = RightTop =
					// 4 and LeftBottom = RightBottom = 8. This differs from Thickness, where two
					// values mean horizontal then vertical.
					return new Corners(values[0], values[0], values[1], values[1]);
				case 4:
					return new Corners(values[0], values[1], values[2], values[3]);
				// Three values, or more than four, cannot be mapped to corners and are rejected.
				default:
					throw new ArgumentException("Cannot parse string value into Corners.");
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

			// Designer code generation goes through this branch first. The property values are
			// read by reflection, so any object that exposes the four named properties can be
			// described.
			if (destinationType == typeof(InstanceDescriptor))
			{
				Type[] ctorParams = new Type[4] { typeof(int), typeof(int), typeof(int), typeof(int) };
				ConstructorInfo ctor = typeof(Corners).GetConstructor(ctorParams);
				if (ctor != null)
				{
					object[] parameters = ThicknessConverter.GetPropertyValues(value, corners);
					if (parameters != null)
						return new InstanceDescriptor(ctor, parameters);
				}
			}
			if (value is Corners)
			{
				Corners corner = (Corners)value;

				if (destinationType == typeof(string))
				{
					string[] values;

					TypeConverter cnv = TypeDescriptor.GetConverter(typeof(int));

					if (culture == null)
						culture = CultureInfo.CurrentCulture;

					string sep = culture.TextInfo.ListSeparator + " ";

					// When all four corners are equal, the output is a single number, which
					// ConvertFrom reads back through its one-value case.
					if (corner.LeftTop == corner.RightTop && corner.LeftTop == corner.LeftBottom && corner.LeftTop == corner.RightBottom)
					{
						values = new string[1] {cnv.ConvertToString(context, culture, corner.LeftTop)};
					}
					else
					{
						// ConvertTo never writes the two-value form, even when it would parse back
						// to the same value.
						values = new string[4] {cnv.ConvertToString(context, culture, corner.LeftTop),
											  cnv.ConvertToString(context, culture, corner.RightTop),
											  cnv.ConvertToString(context, culture, corner.LeftBottom),
											  cnv.ConvertToString(context, culture, corner.RightBottom) };
					}
					// The separator adds a trailing space, e.g. "1, 2, 3, 4"; ConvertFrom accepts
					// this because the int converter trims each token.
					return string.Join(sep, values);
				}
				else if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] ctorParams = new Type[4] { typeof(int), typeof(int), typeof(int), typeof(int) };
					ConstructorInfo ctor = typeof(Corners).GetConstructor(ctorParams);
					if (ctor != null)
					{
						object[] parameters = new object[4] {corner.LeftTop, corner.RightTop, corner.LeftBottom, corner.RightBottom};
						return new InstanceDescriptor(ctor, parameters);
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Creates an instance of <see cref="Corners"/>.
		/// </summary>
		/// <param name="context">describes the context information of a type.</param>
		/// <param name="propertyValues">An <see cref="IDictionary"/> of new property values, see also: <see cref="PropertyDescriptor"/>.</param>
		/// <returns>an instance of <see cref="Corners"/>.</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			if (propertyValues == null)
				throw new ArgumentNullException("Missing propertyValues.");

			object[] values = new object[corners.Length];
			for (int i = 0; i < values.Length; i++)
			{
				// A missing key or a boxed non-int value throws, unlike
				// ThicknessConverter.CreateInstance, which returns null.
				values[i] = propertyValues[corners[i]];
				if (values[i] == null || !(values[i] is int))
					throw new ArgumentException("Invalid property value.");
			}

			return new Corners((int)values[0], (int)values[1], (int)values[2], (int)values[3]);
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
			// after each sub-property edit, because a boxed struct cannot be changed in place.
			return true;
		}

		/// <summary>
		/// Retrieves the corner properties and sorted in a fixed order.
		/// </summary>
		/// <param name="context"><see cref="ITypeDescriptorContext"/>.</param>
		/// <param name="value">the <see cref="Corners"/> struct value.</param>
		/// <param name="attributes">attributes.</param>
		/// <returns><see cref="PropertyDescriptorCollection"/>.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Corners), attributes);
			// Sorting by the names array shows the corners in LeftTop, RightTop, LeftBottom,
			// RightBottom order instead of alphabetical order.
			return props.Sort(corners);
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
