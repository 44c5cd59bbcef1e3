/*
 * Keeps string settings as <add key value/> entries in an XML file whose path is fixed per
 * instance. CreateAndGivePermissionsToAppSetting makes the folder and, only when the file is
 * absent, seeds it from the default embedded in this assembly. LoadAppSetting and SaveAppSetting
 * each read the file from disk again on every call and find the entry through FindEntry, which
 * matches keys without regard to case. Nothing but the path is kept between calls, so each save
 * rewrites the whole file from what is on disk at that moment.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace BusinessLayer
{
    /// <summary>
    /// Reads and writes the appSettings entries (&lt;add key value/&gt;) of ApplicationSettings.xml.
    /// </summary>
    public class ApplicationSetting
    {
        /// <summary>
        /// The embedded default is looked up by this exact manifest resource name, so it must match
        /// the name the resource is embedded under.
        /// </summary>
        private const string DEFAULT_SETTINGS_RESOURCE = "BusinessLayer.ApplicationSettings.xml";
        private readonly string settingFilePath;

        public ApplicationSetting(string path)
        {
            settingFilePath = path;
        }

        /// <summary>
        /// Creates the data folder and, when it is missing, the settings file from the default
        /// that ships with this assembly, readable and writable by every user.
        /// </summary>
        public void CreateAndGivePermissionsToAppSetting()
        {
            // GetFullPath comes first so that a bare file name still has a folder:
            // Path.GetDirectoryName("settings.xml") is "", while the full path yields the current
            // directory.
            string folder = Path.GetDirectoryName(Path.GetFullPath(settingFilePath));
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            // An existing file is never overwritten; the defaults only seed a missing one.
            if (!File.Exists(settingFilePath))
            {
                using (Stream defaults = Assembly.GetExecutingAssembly().GetManifestResourceStream(DEFAULT_SETTINGS_RESOURCE))
                using (FileStream file = File.Create(settingFilePath))
                    defaults.CopyTo(file);
            }
            // This runs whether or not the file was just created, and it clears attributes such as
            // ReadOnly so that a later save can write the file.
            File.SetAttributes(settingFilePath, FileAttributes.Normal);
        }

        /// <summary>The value stored under <paramref name="key"/>, or "" when there is none.</summary>
        public string LoadAppSetting(string key)
        {
            // A missing file gives "", which is the same result as a missing key or a key stored
            // with an empty value.
            if (!File.Exists(settingFilePath)) return string.Empty;
            XmlDocument doc = Load();
            XmlElement entry = FindEntry(doc, key);
            return entry == null ? string.Empty : entry.GetAttribute("value");
        }

        public void SaveAppSetting(string key, string value)
        {
            XmlDocument doc;
            if (File.Exists(settingFilePath))
                doc = Load();
            else
            {
                doc = new XmlDocument();
                // A new document holds only the root; appSettings is added below when the first
                // key is saved.
                doc.AppendChild(doc.CreateElement("configuration"));
            }
            XmlElement entry = FindEntry(doc, key);
            // For example, SaveAppSetting("Port", "5") on a missing file saves
            // <configuration><appSettings><add key="Port"
            // value="5"/></appSettings></configuration>.
            if (entry == null)
            {
                XmlNode appSettings = doc.SelectSingleNode("/configuration/appSettings");
                if (appSettings == null)
                    appSettings = doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
                entry = doc.CreateElement("add");
                entry.SetAttribute("key", key);
                appSettings.AppendChild(entry);
            }
            // A found entry keeps the key casing it already had, because the match ignores case:
            // saving "port" replaces the value of an existing "Port" entry.
            entry.SetAttribute("value", value);
            doc.Save(settingFilePath);
        }

        private XmlDocument Load()
        {
            // With a null XmlResolver, external resources referenced by the file, such as a DTD,
            // are not fetched while it is loaded.
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(settingFilePath);
            return doc;
        }

        private static XmlElement FindEntry(XmlDocument doc, string key)
        {
            foreach (XmlNode node in doc.SelectNodes("/configuration/appSettings/add"))
            {
                // The cast cannot fail, because the path selects only elements.
                var element = (XmlElement)node;
                // The first match in document order wins, so any later entry whose key differs
                // only in case is never read or updated.
                if (string.Compare(element.GetAttribute("key"), key, StringComparison.OrdinalIgnoreCase) == 0)
                    return element;
            }
            return null;
        }
    }
}
