/*
 * Adds one Error element to the error-log XML file for each call. The whole file is loaded,
 * extended and saved again under a process-wide lock, so entries from concurrent threads are added
 * one after another. A thread-static flag drops a log call made while the same thread is already
 * writing, and any failure inside is swallowed. The Exception overload builds the method name from
 * TargetSite and passes the current process name as the application.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BusinessLayer
{
    /// <summary>
    /// Appends errors to ErrorLog.xml in the data folder:
    /// &lt;ErrorLog&gt;&lt;Error&gt;&lt;ID/&gt;&lt;Date/&gt;&lt;Time/&gt;&lt;Application/&gt;&lt;Method/&gt;&lt;Project/&gt;&lt;Message/&gt;&lt;/Error&gt;...
    /// Safe to call from several threads at once.
    /// </summary>
    public static class ErrorLog
    {
        public const string ERRORLOG_FILE_NAME = "ErrorLog.xml";
        /// <summary>
        /// This lock only orders threads within this process.
        /// </summary>
        private static readonly object theLock = new object();
        /// <summary>
        /// Each thread has its own copy of the flag, starting false, so only re-entry on the same
        /// thread is blocked. Another thread logging at the same time waits on the lock instead.
        /// </summary>
        [ThreadStatic] private static bool writing;

        public static void WriteErrorToFile(Exception ex)
        {
            // TargetSite is null for an exception that was never thrown, and then Method is
            // written empty. Otherwise it reads, for example,
            // "BusinessLayer.ApplicationSetting.SaveAppSetting".
            string method = ex.TargetSite != null ? ex.TargetSite.DeclaringType + "." + ex.TargetSite.Name : string.Empty;
            WriteErrorToFile(ex.Message, Process.GetCurrentProcess().ProcessName, method);
        }

        public static void WriteErrorToFile(string message, string application, string method)
        {
            // An error raised while the entry is written (the project lookup logs its own
            // errors) is not logged again.
            if (writing) return;
            writing = true;
            try
            {
                // The project lookup runs outside the lock; any error it logs itself is the
                // re-entry case that the flag drops.
                string project = Utils.GetCurrentProject();
                string path = Utils.DataBaseLocation() + ERRORLOG_FILE_NAME;
                lock (theLock)
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    if (File.Exists(path))
                        doc.Load(path);
                    else
                        doc.AppendChild(doc.CreateElement("ErrorLog"));
                    XmlElement root = doc.DocumentElement;
                    DateTime now = DateTime.Now;
                    XmlElement error = doc.CreateElement("Error");
                    // The ID is the root's child count plus one: the first entry gets "1", and
                    // with three entries already present the new one gets "4".
                    AddChild(error, "ID", (root.ChildNodes.Count + 1).ToString(CultureInfo.InvariantCulture));
                    // The invariant culture keeps the date and time text the same on every locale.
                    AddChild(error, "Date", now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    AddChild(error, "Time", now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
                    AddChild(error, "Application", application);
                    AddChild(error, "Method", method);
                    AddChild(error, "Project", project);
                    AddChild(error, "Message", message);
                    root.AppendChild(error);
                    // The folder is created before Save, because saving into a missing folder
                    // throws.
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    doc.Save(path);
                }
            }
            catch (Exception)
            {
                // Logging must never take the program down.
            }
            finally
            {
                // The flag is reset in finally, so a failed write does not leave this thread
                // unable to log again.
                writing = false;
            }
        }

        private static void AddChild(XmlElement parent, string name, string value)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            // A null or empty value becomes a self-closing element such as <Method/>.
            if (string.IsNullOrEmpty(value))
                child.IsEmpty = true;
            else
                child.InnerText = value;
            parent.AppendChild(child);
        }
    }
}
