using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;

namespace Brushes.Framework
{
	/// <summary>
	/// Converts <see cref="BorderFill"/> objects to and from various other representations.
	/// </summary>
	internal class FourColorConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Determines whether this converter can convert an object of the given type to the type of this value, using the context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
		/// <returns>True if this converter can perform the conversion; otherwise, False.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Only strings convert in; other source types fall through to this override's false,
			// so the property grid offers no other input form.
			return (sourceType == typeof(string));
		}

		/// <summary>
		/// Determines whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
		/// <returns>True if this converter can perform the conversion; otherwise, False.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string));
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
		/// <returns>An <see cref="Object"/> that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			BorderFill ca = value as BorderFill;
			// Anything that is not a BorderFill, or any target other than string, goes to the base
			// expandable-object conversion.
			if (ca != null && destinationType == typeof(string))
			{
				string s = "(Empty)";
				// An empty fill prints as "(Empty)", which does not split into four parts, so
				// converting it back yields a new default BorderFill.
				if (!ca.IsEmpty)
				{
					ColorConverter cc = new ColorConverter();
					// Colors are written with the invariant converter and joined by ';' in left,
					// top, right, bottom order, so the text reads the same under any culture.
					// ConvertFrom expects exactly this order.
					s = string.Format("{0};{1};{2};{3}",
								 cc.ConvertToInvariantString(ca.LeftColor),
								 cc.ConvertToInvariantString(ca.TopColor),
								 cc.ConvertToInvariantString(ca.RightColor),
								 cc.ConvertToInvariantString(ca.BottomColor));
				}
				return s;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Converts the specified object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed. </param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <returns>An <see cref="Object"/> that represents the converted value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A fresh BorderFill is returned even for null, blank or malformed input, so this
			// method never returns null.
			BorderFill ca = new BorderFill();
			string s = value as string;
			if (s!=null)
				s = s.Trim();
			if (!string.IsNullOrEmpty(s))
			{
				string[] parts = s.Split(';');
				// Any count other than four parts is ignored silently and leaves the default
				// colors; a part the color converter cannot read throws instead.
				if (parts.Length == 4)
				{
					ColorConverter cc = new ColorConverter();
					ca.LeftColor = (Color)cc.ConvertFromInvariantString(parts[0]);
					ca.TopColor = (Color)cc.ConvertFromInvariantString(parts[1]);
					ca.RightColor = (Color)cc.ConvertFromInvariantString(parts[2]);
					ca.BottomColor = (Color)cc.ConvertFromInvariantString(parts[3]);
				}
			}
			return ca;
		}
	}
}
