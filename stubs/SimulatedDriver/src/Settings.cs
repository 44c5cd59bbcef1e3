// Stand-in for an instrument driver plug-in, written from its callers in 003/004/005: the
// settings of a simulated device (configuration, method or run-table data), kept as one XML
// element whose children hold the values, e.g. <DetectorMethod><Wavelength>254</Wavelength></DetectorMethod>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace SimulatedDriver
{
    /// <summary>One setting: a number within a range, or one of a list of choices.</summary>
    internal sealed class Field
    {
        public string Name { get; private set; }
        public string Label { get; private set; }
        public string Default { get; private set; }
        public decimal Min { get; private set; }
        public decimal Max { get; private set; }
        /// <summary>The allowed values of a choice; null for a number.</summary>
        public string[] Choices { get; private set; }

        public static Field Number(string name, string label, decimal min, decimal max, decimal defaultValue)
        {
            return new Field { Name = name, Label = label, Min = min, Max = max, Default = defaultValue.ToString(CultureInfo.InvariantCulture) };
        }

        public static Field Choice(string name, string label, params string[] choices)
        {
            return new Field { Name = name, Label = label, Choices = choices, Default = choices[0] };
        }

        /// <summary>"" when the value is allowed, otherwise a message.</summary>
        public string Check(string value)
        {
            if (Choices != null)
                return Choices.Contains(value) ? string.Empty : string.Format("{0} must be one of: {1}.", Label, string.Join(", ", Choices));
            decimal number;
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return string.Format("{0} must be a number.", Label);
            if (number < Min || number > Max)
                return string.Format("{0} must be from {1} to {2}.", Label, Min.ToString(CultureInfo.InvariantCulture), Max.ToString(CultureInfo.InvariantCulture));
            return string.Empty;
        }
    }

    /// <summary>The values of a list of fields under one root element.</summary>
    internal sealed class Settings
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public Settings(string root, params Field[] fields)
        {
            Root = root;
            Fields = fields;
            Load((XmlNode)null);
        }

        public string Root { get; private set; }
        public Field[] Fields { get; private set; }

        public string this[string name]
        {
            get { return values[name]; }
            set { values[name] = value ?? string.Empty; }
        }

        /// <summary>The value as a number; the field's default when it is not one.</summary>
        public decimal Number(string name)
        {
            decimal number;
            if (decimal.TryParse(values[name], NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return number;
            return decimal.Parse(Fields.First(f => f.Name == name).Default, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the first root element found anywhere in the XML, so either the fragment itself or
        /// a document holding it (a method file, a .sysconf) can be given. "" or null gives the
        /// defaults; XML that does not parse throws XmlException.
        /// </summary>
        public void Load(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                Load((XmlNode)null);
                return;
            }
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            Load(doc.SelectSingleNode("//" + Root));
        }

        /// <summary>Reads the values from the children of a root element; missing ones get defaults.</summary>
        public void Load(XmlNode rootNode)
        {
            foreach (Field field in Fields)
            {
                XmlNode node = rootNode == null ? null : rootNode.SelectSingleNode(field.Name);
                values[field.Name] = node == null ? field.Default : node.InnerText.Trim();
            }
        }

        public string ToXml()
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement(Root);
                foreach (Field field in Fields)
                    writer.WriteElementString(field.Name, values[field.Name]);
                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>"" when every value is allowed, otherwise the message of the first one that is not.</summary>
        public string Validate()
        {
            foreach (Field field in Fields)
            {
                string message = field.Check(values[field.Name]);
                if (message != string.Empty)
                    return message;
            }
            return string.Empty;
        }

        public Settings Clone()
        {
            var copy = new Settings(Root, Fields);
            foreach (var pair in values)
                copy.values[pair.Key] = pair.Value;
            return copy;
        }

        public string ToHtml(string title)
        {
            var sb = new StringBuilder();
            sb.Append("<h3>").Append(WebUtility.HtmlEncode(title)).Append("</h3><table border=\"1\">");
            foreach (Field field in Fields)
                sb.Append("<tr><td>").Append(WebUtility.HtmlEncode(field.Label)).Append("</td><td>")
                  .Append(WebUtility.HtmlEncode(values[field.Name])).Append("</td></tr>");
            sb.Append("</table>");
            return sb.ToString();
        }
    }
}
