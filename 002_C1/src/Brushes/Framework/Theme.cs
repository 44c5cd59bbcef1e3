/*
 * Persists a keyed collection of text styles, one per style name, as a Theme XML element, and
 * reads it back. Styles are written property by property through reflection, and only values that
 * differ from a default or from the enclosing style are kept. Images are stored once as base64
 * binary and then referred to by index, using a per-call image list that is cleared before and
 * after each write or read. Subclasses can add a component type check and extra content through
 * the protected virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace Brushes.Framework
{
	internal class Theme : KeyedCollection<string, TextStyle>
	{
		// Fields
		private static PropertyInfo[] properties;
		private string name = string.Empty;
		/// <summary>
		/// Images seen so far in the current WriteXml or ReadXml call; an image's position here is
		/// the index that later references to it use.
		/// </summary>
		private List<Image> images = new List<Image>();
		/// <summary>
		/// Passed as the empty index argument list to reflection GetValue and SetValue calls.
		/// </summary>
		private static object[] emptyArgs = new object[0];

		// Methods
		public Theme(string name)
		{
			this.name = name;
		}

		public Theme()
			: this(string.Empty)
		{
		}

		public string GetName()
		{
			return this.name;
		}

		public void SetName(string value)
		{
			this.name = value;
		}

		/// <summary>
		/// Wraps every theme in one outer Theme element, which is the layout Load expects when it
		/// selects the Theme children of the root.
		/// </summary>
		public static void Save(Theme[] themes, string fileName)
		{
			using (XmlTextWriter cache = new XmlTextWriter(fileName, Encoding.UTF8))
			{
				cache.Formatting = Formatting.Indented;
				cache.WriteStartElement("Theme");
				foreach (Theme cache2 in themes)
				{
					cache2.WriteXml(cache);
				}
				cache.WriteEndElement();
			}
		}
		public static Theme[] Load(string fileName)
		{
			XmlDocument document = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			document.XmlResolver = null;
			document.Load(fileName);
			XmlNodeList list = document.DocumentElement.SelectNodes("Theme");
			var list2 = new List<Theme>();
			foreach (XmlNode node in list)
			{
				Theme item = new Theme();
				item.ReadXml(new XmlNodeReader(node));
				list2.Add(item);
			}
			return list2.ToArray();
		}
		public virtual void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Theme");
			if (!string.IsNullOrEmpty(this.GetName()))
			{
				writer.WriteAttributeString("name", this.GetName());
			}
			// Subclasses that return a non-empty component type get it written out, so ReadXml can
			// reject data saved for a different component.
			if (!string.IsNullOrEmpty(this.GetComponentType()))
			{
				writer.WriteAttributeString("componentType", this.GetComponentType());
			}
			// The image list is cleared before writing so that indices start at zero for this
			// theme, matching the order ReadXml rebuilds.
			this.images.Clear();
			if (this.Count > 0)
			{
				writer.WriteStartElement("Styles");
				foreach (TextStyle cache in this)
				{
					writer.WriteStartElement("Style");
					writer.WriteAttributeString("name", cache.Text);
					this.WriteStyle(writer, cache, this.images, null);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			this.WriteCustomContent(writer);
			writer.WriteEndElement();
			this.images.Clear();
		}
		public virtual void ReadXml(XmlReader reader)
		{
			XmlDocument document = new XmlDocument();
			XmlNode node = document.ReadNode(reader);
			if ((node == null) || (node.Name != "Theme"))
			{
				throw new IOException("Cannot find Theme node.");
			}
			// Existing styles and the name are reset first, so the theme ends up holding only what
			// this node contains.
			this.Clear();
			this.SetName(string.Empty);
			XmlAttribute attribute = node.Attributes["name"];
			if (attribute != null)
			{
				this.SetName(attribute.Value);
			}
			attribute = node.Attributes["componentType"];
			// A mismatch only throws when both sides declare a type; for example, data marked
			// "Grid" loads into a theme whose component type is empty.
			if (((attribute != null) && (attribute.Value != this.GetComponentType())) && !string.IsNullOrEmpty(this.GetComponentType()))
			{
				string str = string.Format("Component type mismatch: persisted info is for '{0}' and this theme is for '{1}'.", attribute.Value, this.GetComponentType());
				throw new IOException(str);
			}
			this.images.Clear();
			XmlNodeList list = node.SelectNodes("Styles/Style");
			foreach (XmlNode node2 in list)
			{
				// Adding two styles with the same name fails, because the collection is keyed by
				// style name.
				this.Add(this.ReadStyle(node2, this.images, null));
			}
			this.ReadCustomContent(node);
			this.images.Clear();
		}
		public void SaveToFile(string fileName)
		{
			using (XmlTextWriter cache = new XmlTextWriter(fileName, Encoding.UTF8))
			{
				cache.Formatting = Formatting.Indented;
				this.WriteXml(cache);
			}
		}

		public void SaveToStream(Stream stream)
		{
			using (XmlTextWriter cache = new XmlTextWriter(stream, Encoding.UTF8))
			{
				cache.Formatting = Formatting.Indented;
				this.WriteXml(cache);
			}
		}

		public void LoadFromFile(string fileName)
		{
			using (XmlTextReader cache = new XmlTextReader(fileName))
			{
				cache.XmlResolver = null;
				this.ReadXml(cache);
			}
		}

		public void LoadFromStream(Stream stream)
		{
			using (XmlTextReader cache = new XmlTextReader(stream))
			{
				cache.XmlResolver = null;
				this.ReadXml(cache);
			}
		}

		public void LoadFromNode(XmlNode node)
		{
			using (XmlNodeReader cache = new XmlNodeReader(node))
			{
				this.ReadXml(cache);
			}
		}

		public void LoadFromString(string xml)
		{
			using (TextReader cache = new StringReader(xml))
			{
				using (XmlTextReader cache2 = new XmlTextReader(cache))
				{
					cache2.XmlResolver = null;
					this.ReadXml(cache2);
				}
			}
		}
		protected virtual string GetComponentType()
		{
			return string.Empty;
		}
		protected virtual void WriteCustomContent(XmlWriter writer)
		{
		}
		protected virtual void ReadCustomContent(XmlNode node)
		{
		}
		protected virtual void WriteImage(XmlWriter writer, string elementName, Image image)
		{
			// A repeat of an image already written becomes an element holding only an index
			// attribute, so shared images are stored once per theme.
			int index = this.images.IndexOf(image);
			if (index > -1)
			{
				writer.WriteStartElement(elementName);
				writer.WriteAttributeString("index", index.ToString());
				writer.WriteEndElement();
			}
			else
			{
				this.images.Add(image);
				writer.WriteStartElement(elementName);
				Theme.WriteBinary(writer, image);
				writer.WriteEndElement();
			}
		}
		protected virtual Image ReadImage(XmlNode node)
		{
			XmlAttribute attribute = node.Attributes["index"];
			int result = 0;
			// An index attribute refers back to an image decoded earlier in the same read; an
			// index outside the list makes the indexer throw.
			if ((attribute != null) && int.TryParse(attribute.Value, out result))
			{
				return this.images[result];
			}
			Image item = (Image)Theme.ReadBinary(node);
			this.images.Add(item);
			return item;
		}

		protected override string GetKeyForItem(TextStyle item)
		{
			return item.Text;
		}

		private void WriteStyle(XmlWriter writer, TextStyle style, List<Image> imageList, TextStyle parent)
		{
			foreach (PropertyInfo info in Theme.GetSerializableProperties())
			{
				// Null property values are never written, so on reading they keep whatever the new
				// or cloned style already holds.
				object obj2 = info.GetValue(style, emptyArgs);
				if (obj2 != null)
				{
					object obj3 = null;
					if (parent != null)
					{
						obj3 = info.GetValue(parent, emptyArgs);
					}
					else
					{
						// At top level, a value is compared with the property's DefaultValue
						// attribute; with no such attribute the baseline is null, so every
						// non-null value is written.
						object[] objArray = info.GetCustomAttributes(typeof(DefaultValueAttribute), true);
						if (objArray.Length > 0)
						{
							obj3 = ((DefaultValueAttribute)objArray[0]).Value;
						}
					}
					if (!object.Equals(obj2, obj3))
					{
						if (info.PropertyType == typeof(Image))
						{
							this.WriteImage(writer, info.Name, (Image)obj2);
						}
						else if (info.PropertyType == typeof(TextStyle))
						{
							// Style-valued properties are only written at top level, so nesting
							// goes one level deep and a nested style's own style properties are
							// dropped.
							if (parent == null)
							{
								writer.WriteStartElement(info.Name);
								this.WriteStyle(writer, (TextStyle)obj2, imageList, style);
								writer.WriteEndElement();
							}
						}
						else
						{
							TypeConverter converter = Theme.GetConverter(info);
							string text = converter.ConvertToInvariantString(obj2);
							writer.WriteElementString(info.Name, text);
						}
					}
				}
			}
		}
		private TextStyle ReadStyle(XmlNode styleNode, List<Image> imageList, TextStyle parent)
		{
			// A nested style starts as a clone of its enclosing style, so the elements missing
			// from the XML inherit the enclosing values, which mirrors how WriteStyle left them
			// out.
			TextStyle local = (parent == null) ? new TextStyle() : parent.Clone();
			local.Locked = false;
			// Only top-level styles take a name from the XML; nested styles keep an empty Text.
			local.Text = string.Empty;
			bool flag = false;
			XmlAttribute attribute = styleNode.Attributes["name"];
			if ((attribute != null) && (parent == null))
			{
				local.Text = attribute.Value;
			}
			foreach (PropertyInfo info in Theme.GetSerializableProperties())
			{
				XmlNode node = styleNode.SelectSingleNode(info.Name);
				if (node != null)
				{
					object obj2;
					TypeConverter converter;
					if (info.PropertyType == typeof(Image))
					{
						obj2 = this.ReadImage(node);
						info.SetValue(local, obj2, emptyArgs);
						continue;
					}

					if (info.PropertyType == typeof(Thickness))
					{
						obj2 = new ThicknessConverter().ConvertFromInvariantString(node.InnerText);
						info.SetValue(local, obj2, emptyArgs);
						continue;
					}

					if (info.PropertyType != typeof(TextStyle))
					{
						// Locked is held back in a flag instead of being set here, so the style
						// stays unlocked while the remaining properties and nested styles are
						// assigned.
						if (info.Name == "Locked")
						{
							converter = TypeDescriptor.GetConverter(typeof(bool));
							flag = (bool)converter.ConvertFromInvariantString(node.InnerText);
						}
						else
						{
							converter = Theme.GetConverter(info);
							object obj3 = converter.ConvertFromInvariantString(node.InnerText);
							info.SetValue(local, obj3, emptyArgs);
						}
					}
				}
			}
			// Nested styles are read after all plain properties, so the clone each one starts from
			// already carries this style's values from the XML.
			if (parent == null)
			{
				foreach (PropertyInfo info2 in Theme.GetSerializableProperties())
				{
					if (info2.PropertyType == typeof(TextStyle))
					{
						XmlNode node2 = styleNode.SelectSingleNode(info2.Name);
						if (node2 != null)
						{
							TextStyle local2 = this.ReadStyle(node2, imageList, local);
							info2.SetValue(local, local2, emptyArgs);
						}
					}
				}
			}
			// A nested style keeps the lock it was saved with. A locked enclosing style pushes its
			// lock down to its edge styles; an unlocked one leaves theirs.
			if (flag)
			{
				local.Locked = true;
			}
			return local;
		}

		private static PropertyInfo[] GetSerializableProperties()
		{
			// The array is built once and reused; it holds only public properties that can be both
			// read and written.
			if (properties == null)
			{
				List<PropertyInfo> list = new List<PropertyInfo>();
				foreach (PropertyInfo info in typeof(TextStyle).GetProperties())
				{
					if (IsSerializable(info))
					{
						list.Add(info);
					}
				}
				properties = list.ToArray();
			}
			return properties;
		}
		private static bool IsSerializable(PropertyInfo property)
		{
			if (!property.CanRead || !property.CanWrite)
			{
				return false;
			}
			object[] objArray = property.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			// A property is persisted unless it carries a DesignerSerializationVisibility
			// attribute set to Hidden.
			return ((objArray.Length <= 0) || (((DesignerSerializationVisibilityAttribute)objArray[0]).Visibility != DesignerSerializationVisibility.Hidden))
;
		}
		private static TypeConverter GetConverter(PropertyInfo property)
		{
			object[] objArray = property.GetCustomAttributes(typeof(TypeConverterAttribute), true);
			if (objArray.Length > 0)
			{
				TypeConverterAttribute cache = (TypeConverterAttribute)objArray[0];
				// A converter named by a TypeConverter attribute is created from its type name,
				// which takes precedence over the default converter for the property type.
				Type type = Type.GetType(cache.ConverterTypeName);
				return (TypeConverter)Activator.CreateInstance(type);
			}
			return TypeDescriptor.GetConverter(property.PropertyType);
		}

		protected static void WriteBinary(XmlWriter writer, object value)
		{
			MemoryStream serializationStream = new MemoryStream();
			new BinaryFormatter().Serialize((Stream)serializationStream, value);
			// GetBuffer can return more bytes than were written, so only the first Length bytes
			// are encoded.
			writer.WriteBase64(serializationStream.GetBuffer(), 0, (int)serializationStream.Length);
		}
		protected static object ReadBinary(XmlNode node)
		{
			byte[] buffer = Convert.FromBase64String(node.InnerText);
			MemoryStream serializationStream = new MemoryStream(buffer);
			BinaryFormatter formatter = new BinaryFormatter();
			// The binder limits deserialization to Image types from the System.Drawing assembly;
			// any other type named in the data throws.
			formatter.Binder = new DrawingTypesBinder();
			return formatter.Deserialize((Stream)serializationStream);
		}

		private sealed class DrawingTypesBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (assemblyName != null && assemblyName.StartsWith("System.Drawing,", StringComparison.Ordinal))
				{
					// The type is looked up by its assembly-qualified name without throwing, and
					// is accepted only if it comes from the same assembly as Image and derives
					// from Image.
					Type type = Type.GetType(typeName + ", " + assemblyName, false);
					if (type != null && type.Assembly == typeof(Image).Assembly && typeof(Image).IsAssignableFrom(type))
					{
						return type;
					}
				}
				throw new SerializationException(string.Format("Type '{0}' is not allowed in theme data.", typeName));
			}
		}
	}
}
