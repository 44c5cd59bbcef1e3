/*
 * Loads every filter-info file in the driver-info folder into memory when constructed, in path
 * order. Each lookup then reads a field by element name. GetDialogFilter joins one
 * description/pattern pair per file in that order, and the extension lookups use the first file
 * whose extension matches, throwing ArgumentException when none does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace BusinessLayer
{
    /// <summary>
    /// Finds the installed file filters (*.filterinfo) in Utils.DriverInfoLocation().
    /// Each file holds &lt;FilterInfo&gt;&lt;description/&gt;&lt;extension/&gt;&lt;assembly/&gt;&lt;class/&gt;&lt;/FilterInfo&gt;,
    /// where assembly is the full path of the filter's DLL (rewritten by the filter's installer).
    /// </summary>
    public class FilterFinder
    {
        private readonly List<XmlDocument> filterInfos = new List<XmlDocument>();

        public FilterFinder()
        {
            string folder = Utils.DriverInfoLocation();
            // Without a folder the list stays empty: GetDialogFilter then returns "" and both
            // extension lookups throw.
            if (folder == string.Empty || !Directory.Exists(folder)) return;
            // Sorting by path gives the dialog entries a fixed order that does not depend on the
            // order Directory.GetFiles returns.
            foreach (string file in Directory.GetFiles(folder, "*" + Utils.FILTER_EXT).OrderBy(f => f))
            {
                var doc = new XmlDocument { XmlResolver = null };
                // A file that is not well-formed XML throws here, out of the constructor.
                doc.Load(file);
                filterInfos.Add(doc);
            }
        }

        /// <summary>A file-dialog filter such as "CSV files|*.csv|TXT files|*.txt".</summary>
        public string GetDialogFilter()
        {
            // A file with description "CSV files" and extension ".csv" contributes "CSV
            // files|*.csv", so the extension field is expected to hold its leading dot.
            return string.Join("|", filterInfos.Select(f => Field(f, "description") + "|*" + Field(f, "extension")));
        }

        public string GetAssemblyNameByExtension(string extension)
        {
            return Field(ByExtension(extension), "assembly");
        }

        public string GetClassNameByExtension(string extension)
        {
            return Field(ByExtension(extension), "class");
        }

        private XmlDocument ByExtension(string extension)
        {
            XmlDocument info = filterInfos.FirstOrDefault(f => Field(f, "extension").Is(extension));
            if (info == null)
                throw new ArgumentException("No file filter is installed for '" + extension + "' files.");
            return info;
        }

        private static string Field(XmlDocument info, string name)
        {
            // "//" + name matches the first element with that name anywhere in the file; its text
            // is trimmed, and a missing element gives "".
            XmlNode node = info.SelectSingleNode("//" + name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }
    }
}
