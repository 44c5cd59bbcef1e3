/*
 * Keeps two logs in the folder given by Utils.DataBaseLocation(). PerformanceLog.xml holds one
 * Sample element per logged sample under a RuntableData root, and runs.txt holds a single count of
 * successful injections. InitLogFile or the two-argument WriteSampleDetailsToFile creates the XML
 * file with a declaration and an empty root, and the DataRow overload creates it on demand before
 * appending to it. SampleSuccesful reads, raises and rewrites the count, and GetSuccesfullSamples
 * reads it back. Every method locks on the shared static theLock around its file loads and saves.
 */
using System;
using System.Xml;
using System.IO;
using System.Data;
using System.Globalization;

namespace BusinessLayer
{
    public class PerformanceLog
    {
        /// <summary>
        /// Shared by every method below; it starts null and each method creates it on first use
        /// before locking.
        /// </summary>
        private static object theLock;

        /// <summary>
        /// Writes the sample info to a perfomance file. This invloves in noting down sample-wise details
        /// about most of the parameters related to performance
        /// </summary>
        public static void WriteSampleDetailsToFile(DataRow drSampleData, string strFailReason, string description)
        {
            if (theLock == null) theLock = new object();

            string strPath = Utils.DataBaseLocation();
            string strPathToWrite = strPath+ "/PerformanceLog.xml";
            XmlDocument theXmlDocument = new XmlDocument();
            theXmlDocument.XmlResolver = null;

            // Creating the file first lets the Load below find a document whose second child is
            // the RuntableData root. The table name and row count passed here are not stored in
            // the file.
            if (!File.Exists(strPathToWrite))
                WriteSampleDetailsToFile(drSampleData.Table.TableName, drSampleData.Table.Rows.Count);

            lock (theLock)
            {
                theXmlDocument.Load(strPathToWrite);

                XmlElement theSampleNode = theXmlDocument.CreateElement("Sample");
                // ChildNodes[1] is the root element because index 0 is the XML declaration written
                // when the file was created. The new Sample is attached first and its fields are
                // filled in afterwards.
                theXmlDocument.ChildNodes[1].AppendChild(theSampleNode);

                XmlElement theSampleID = theXmlDocument.CreateElement("SampleID");
                // The row's table must have "Sample ID", "Method" and "Status" columns. Indexing a
                // missing column throws, and nothing in this method catches it.
                theSampleID.InnerText = drSampleData["Sample ID"].ToString();
                theSampleNode.AppendChild(theSampleID);


                //! Project Added
                string strCurrentProject = GeneralFunctions.GetAppConfig("CurrentProject");
                XmlElement theSampleProject = theXmlDocument.CreateElement("Project");
                theSampleProject.InnerText = strCurrentProject;
                theSampleNode.AppendChild(theSampleProject);

                XmlElement theSampleRuntable = theXmlDocument.CreateElement("RuntableName");
                theSampleRuntable.InnerText = drSampleData.Table.TableName;
                theSampleNode.AppendChild(theSampleRuntable);

                XmlElement theSampleMethod = theXmlDocument.CreateElement("Method");
                theSampleMethod.InnerText = drSampleData["Method"].ToString();
                theSampleNode.AppendChild(theSampleMethod);

                // This format yields three space-separated parts: the day-month-year, the clock
                // time and the AM/PM designator. Date takes the first part and Time joins the
                // other two, for example "03:15:42 PM".
                string strDate = DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt");
                string[] strArray = strDate.Split(' ');

                XmlElement theSampleDate = theXmlDocument.CreateElement("Date");
                theSampleDate.InnerText = strArray[0];
                theSampleNode.AppendChild(theSampleDate);

                XmlElement theSampleTime = theXmlDocument.CreateElement("Time");
                theSampleTime.InnerText = strArray[1] + " " + strArray[2];
                theSampleNode.AppendChild(theSampleTime);

                XmlElement theSampleErrorMsg = theXmlDocument.CreateElement("Message");
                theSampleErrorMsg.InnerText = drSampleData["Status"].ToString();
                // An empty Status falls back to the caller's failure reason, so a row that has a
                // status keeps it.
                if (theSampleErrorMsg.InnerText.Equals(string.Empty))
                    theSampleErrorMsg.InnerText = strFailReason;
                theSampleNode.AppendChild(theSampleErrorMsg);

                XmlElement theSampleDescription = theXmlDocument.CreateElement("Description");
                theSampleDescription.InnerText = description;
                theXmlDocument.ChildNodes[1].ChildNodes[theXmlDocument.ChildNodes[1].ChildNodes.Count - 1].AppendChild(theSampleDescription);
                theSampleNode.AppendChild(theSampleDescription);


                // Saving inside the same lock as the load means no other call can load the file in
                // between and have its Sample lost when this save overwrites it.
                theXmlDocument.Save(strPathToWrite);
            }
        }

        /// <summary>
        /// Writes the specified sample/runtable data to the log file
        /// </summary>
        /// <param name="strRuntableName">Used for indentifying the file name</param>
        /// <param name="iTotalSamples">Used for category wise. samples to be run</param>
        public static void WriteSampleDetailsToFile(string strRuntableName, int iTotalSamples)
        {
            if (theLock == null) theLock = new object();
            
            string strPath = Utils.DataBaseLocation();
            string strPathToWrite = strPath + "/PerformanceLog.xml";
            XmlDocument theXmlDocument = new XmlDocument();
            theXmlDocument.XmlResolver = null;

            lock (theLock)
            {
            // An existing file is loaded and saved back without change. Otherwise a declaration
            // plus an empty RuntableData root is built, which is the layout the DataRow overload
            // relies on.
            if (File.Exists(strPathToWrite))
            {
                lock (theLock)
                {
                    theXmlDocument.Load(strPathToWrite);
                }

            }
            else
            {
                XmlDeclaration newAsDeclaration =
                    theXmlDocument.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                theXmlDocument.AppendChild(newAsDeclaration);
                XmlElement theRuntableNode = theXmlDocument.CreateElement("RuntableData");
                theXmlDocument.AppendChild(theRuntableNode);
            }

            // Here we just create a file
            lock (theLock)
            {
                theXmlDocument.Save(strPathToWrite);
            }
            }
        }

        /// <summary>
        /// Logs a successful injection to global performance log
        /// </summary>
        public static void SampleSuccesful()
        {
            if (theLock == null) theLock = new object();
            lock (theLock)
            {
            
            string strPath = Utils.DataBaseLocation();
            // runs.txt holds only the count, written as invariant-culture digits.
            string strPathToWrite = strPath + "/runs.txt";
            int value;
            if (File.Exists(strPathToWrite))
            {
                lock (theLock)
                {
                    string text = File.ReadAllText(strPathToWrite);
                    // Unreadable or non-numeric content counts as 0, so the next write restarts
                    // the count at 1.
                    if (!int.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                        value = 0;
                }
            }
            else
            {
                value = 0;
            }

            // The read, the increment and the write all happen under one outer lock.
            value++;
            lock (theLock)
            {
                try
                {
                    // A file holding "41" becomes "42". If the write fails, the failure goes to
                    // the error log and the stored count stays as it was.
                    File.WriteAllText(strPathToWrite, value.ToString(CultureInfo.InvariantCulture));
                }
                catch (Exception)
                {
                    ErrorLog.WriteErrorToFile("Could not log error", "SparkLink", "ErrorLog");
                }
            }
            }
        }

        /// <summary>
        /// Gets the successful injections
        /// </summary>
        public static int GetSuccesfullSamples()
        {
            if (theLock == null) theLock = new object();
            string strPath = Utils.DataBaseLocation();
            string strPathToWrite = strPath + "/runs.txt";
            int value;
            if (File.Exists(strPathToWrite))
            {
                lock (theLock)
                {
                    string text = File.ReadAllText(strPathToWrite);
                    // A missing file and unparsable text both read as 0.
                    if (!int.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                        value = 0;
                }
            }
            else
            {
                value = 0;
            }

            return value;
        }

        /// <summary>
        /// Logfile is inited.
        /// </summary>
        public static void InitLogFile()
        {
            if (theLock == null) theLock = new object();
            string strPath = Utils.DataBaseLocation();
            string strPathToWrite = strPath + "/PerformanceLog.xml";
            XmlDocument theXmlDocument = new XmlDocument();
            // Returns at once when the file exists, so an existing log is never overwritten.
            if (File.Exists(strPathToWrite))
                return;

            lock (theLock)
            {
                XmlDeclaration newAsDeclaration =
                    theXmlDocument.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                theXmlDocument.AppendChild(newAsDeclaration);
                XmlElement theRuntableNode = theXmlDocument.CreateElement("RuntableData");
                theXmlDocument.AppendChild(theRuntableNode);
                theXmlDocument.Save(strPathToWrite);
            }
        }
    }
}
