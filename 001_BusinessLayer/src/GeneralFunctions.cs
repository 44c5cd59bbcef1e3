using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Data;
using System.Linq;

namespace BusinessLayer
{
    /// <summary>
    /// This class is used for all the General Operatioins which are needed
    /// Any function which does not fit into a special category will be handeled through here
    /// </summary>
    public class GeneralFunctions
    {
        /// <summary>
        /// This function will read the ASExplorer config file to get the host building blocks that are configured for current aplication use
        /// or use unknown building blocks provided by the user
        /// Config file is assumed to be proper from the writing application
        /// </summary>
        /// <param name="strAttToBeFind">Give the attribute that has to be searched for value</param>
        /// <returns>Returns the value of the attribute in config file if exists
        /// else returns string.Empty</returns>
        public static string GetAppConfig(string strAttToBeFind)
        {
            string strValue = string.Empty;
            try
            {
                // Loading ASExplorer config doc
                var theXmlDoc = new XmlDocument();
                // Clearing the resolver keeps the load from fetching external DTDs or entities
                // named in the file.
                theXmlDoc.XmlResolver = null;
                string theXmlConfigFile = Utils.GetAppSettingFilePath();
                // A missing config file gives string.Empty rather than an exception, the same
                // result as a key that is not found.
                if (! File.Exists(theXmlConfigFile))
                {
                    return string.Empty;
                }
                theXmlDoc.Load(theXmlConfigFile);
                XmlNode theConfigNode = theXmlDoc.SelectSingleNode("configuration");
                if (theConfigNode != null)
                {
                    XmlNode appSettingNode = theConfigNode.SelectSingleNode("appSettings");
                    // Lookup order: with an appSettings section, its "add" entries win and the
                    // root entries are the fallback; without one, the root entries are searched
                    // first.
                    if (appSettingNode == null)
                    {
                        // Check in attributes of the current node
                        strValue = ChkStringInNodesAndSubNodes(strAttToBeFind, theConfigNode);
                        // Check in appSettings node (if any other value has to be added
                        if (strValue.Equals(string.Empty))
                            strValue = ChkStringInNodesAndSubNodes(strAttToBeFind, null);
                    }
                    else
                    {
                        // Check in appSettings node (if any other value has to be added
                        strValue = ChkStringInNodesAndSubNodes(strAttToBeFind, appSettingNode);
                        // Finally check in the root nodes
                        if (strValue.Equals(string.Empty))
                            strValue = ChkStringInNodesAndSubNodes(strAttToBeFind, theConfigNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading or searching is logged and swallowed, so callers get
                // string.Empty or a value found before the failure.
                ErrorLog.WriteErrorToFile(ex);
            }

            return strValue;
        }

        /// <summary>
        /// This function will check the attributes of the current 
        /// </summary>
        /// <param name="strAttToBeFind">Attibute that has to be find</param>
        /// <param name="theXmlNode">Node to look for</param>
        /// <returns>Returns the value of the found kry attribute
        /// else returns string.Empty</returns>
        private static string ChkStringInNodesAndSubNodes(string strAttToBeFind, XmlNode theXmlNode)
        {
            // The caller must pass a node; an empty result from this method means "not found", not
            // "no node".
            if (theXmlNode == null) throw new ArgumentNullException("theXmlNode");

            // Check the inner nodes
            for (int iCount = 0; iCount < theXmlNode.ChildNodes.Count; iCount++)
            {
                // The element name "add" is matched case-insensitively, but the attribute name
                // "key" is matched exactly.
                if (string.Compare(theXmlNode.ChildNodes[iCount].Name, "add", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Check this node
                    if (theXmlNode.ChildNodes[iCount].Attributes != null &&
                        theXmlNode.ChildNodes[iCount].Attributes.Count > 0)
                    {
                        for (int jCount = 0; jCount < theXmlNode.ChildNodes[iCount].Attributes.Count; jCount++)
                        {
                            if (theXmlNode.ChildNodes[iCount].Attributes[jCount].Name == "key")
                            {
                                if (string.Compare(theXmlNode.ChildNodes[iCount].Attributes[jCount].Value, strAttToBeFind,
                                    StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    // Returns the value attribute of the first "add" child whose
                                    // key matches, compared case-insensitively, so later
                                    // duplicates of the same key are never reached.
                                    return theXmlNode.ChildNodes[iCount].Attributes["value"].Value;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Check in the inner nodes
                    if (string.Compare(theXmlNode.ChildNodes[iCount].Name, "Devices", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (theXmlNode.ChildNodes[iCount].ChildNodes.Cast<object>().Any(t => theXmlNode.ChildNodes[iCount].Name == strAttToBeFind)) return theXmlNode.ChildNodes[iCount].InnerXml;
                    }
                }
            }

            // No matching "add" entry or "Devices" child gives string.Empty, which callers use as
            // the "not found" signal.
            return string.Empty;
        }

        /// <summary>
        /// This will check if any driver files are present for the activeated configuration files
        /// </summary>
        /// <returns>Returns false if driver files are not found else true</returns>
        public static bool ChkDriverFolderAvailableForActiveConfig()
        {
            // DriverFinder is used as a shared instance, so every method here sees the same set of
            // installed drivers.
            var theDriverFinder = DriverFinder.Instance;

            // True means at least one driver is installed, whether or not the active config uses
            // it.
            if (theDriverFinder.DeviceDriverInfo.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Counts the autosamplers (Autosampler or DBSA drivers) configured in the active config
        /// </summary>
        public static int GetNumberOfSamplers()
        {
            var theDriverFinder = DriverFinder.Instance;
            string strCurrConfig = Utils.GetActivatedConfig();
            int iNumSamplers = 0;

            // Counts per configured GUID, so a GUID listed twice in the config is counted twice.
            foreach (string strDriverGuid in Utils.GetConfiguredDrivers(strCurrConfig))
            {
                foreach (DeviceDriverInfo deviceDriverInfo in theDriverFinder.DeviceDriverInfo)
                {
                    if (string.Compare(deviceDriverInfo.General.DeviceGuid.ToString(),strDriverGuid,
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Only the device types "Autosampler" and "DBSA" count, compared
                        // case-sensitively.
                        if (deviceDriverInfo.General.DeviceType == "Autosampler" || deviceDriverInfo.General.DeviceType == "DBSA")
                            iNumSamplers++;
                    }
                }
            }

            return iNumSamplers;
        }

        /// <summary>
        /// This function will check whether all driver files used in active config file exists in driver folder
        /// for connect to proceed
        /// </summary>
        /// <returns>Returns the first driver guid if driver file is not found
        /// else the string.Empty if all driver files are found</returns>
        public static string ChkDriverFilesAvailableForActiveConfig()
        {
            var theDriverFinder = DriverFinder.Instance;
            string strCurrConfig = Utils.GetActivatedConfig();

            foreach (string strDriverGuid in Utils.GetConfiguredDrivers(strCurrConfig))
            {
                // Reset for each configured GUID; GUIDs are compared as text, ignoring case.
                bool blnFound = false;
                foreach (DeviceDriverInfo deviceDriverInfo in theDriverFinder.DeviceDriverInfo)
                {
                    if (string.Compare(deviceDriverInfo.General.DeviceGuid.ToString(), strDriverGuid,
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        blnFound = true;
                    }
                }

                if (!blnFound)
                {
                    // Stops at the first configured GUID with no installed driver, so only one
                    // missing driver is reported per call.
                    return strDriverGuid.Trim();
                }
            }

            // An empty result means every configured driver was found, and it also covers a config
            // that lists no drivers.
            return string.Empty;
        }

        /// <summary>
        /// THis function will check whether the activated system configuration xml file exists in the primary drive
        /// </summary>
        /// <returns>false if any file or the active configuration file is missing in the primary drive else true</returns>
        public static bool ChkActivatedConfigPresent()
        {
            string strActiveConfigFile = Utils.ActiveSystemConfigFileName;

            if (File.Exists(strActiveConfigFile))
            {
                var theXmlDoc = new XmlDocument();
                theXmlDoc.XmlResolver = null;
                theXmlDoc.Load(strActiveConfigFile);

                // The second child of the active-config document, after the XML declaration, holds
                // the config name, which is joined to the database folder and ".sysconf"
                // extension.
                string strFullPathName = Utils.DataBaseLocation() + theXmlDoc.ChildNodes[1].InnerText + ".sysconf";
                if (!File.Exists(strFullPathName))
                    return false;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function will reads the driver xml file and gets the drivers loaded in each config to find the current drivers used
        /// </summary>
        public static string GetActiveDriverNameAndVersion()
        {
            var strActiveDrivers = new StringBuilder();
            var theDriverFinder = DriverFinder.Instance;
            string strCurrConfig = Utils.GetActivatedConfig();
            List<string> lstConfiguredDrivers = Utils.GetConfiguredDrivers(strCurrConfig);

            foreach (DeviceDriverInfo deviceDriverInfo in theDriverFinder.DeviceDriverInfo)
            {
                foreach (string strDriverGuid in lstConfiguredDrivers)
                {
                    if (string.Compare(strDriverGuid, deviceDriverInfo.General.DeviceGuid.ToString(), 
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Skips a driver whose name already appears anywhere in the text built so
                        // far, so each name is listed once. This is a substring test, so a name
                        // contained in an earlier line is also skipped.
                        if (!strActiveDrivers.ToString().Contains(deviceDriverInfo.General.DeviceName))
                            strActiveDrivers.AppendLine
                                (deviceDriverInfo.General.DeviceName + " - " + deviceDriverInfo.General.Version);
                    }
                }
            }
            // Each line ends with a line break, including the last one; the result is empty when
            // no configured driver is installed.
            return strActiveDrivers.ToString();
        }

        public static string GetAllDriverNameAndVersion()
        {
            var strAllDrivers = new StringBuilder();
            var theDriverFinder = DriverFinder.Instance;

            foreach (DeviceDriverInfo deviceDriverInfo in theDriverFinder.DeviceDriverInfo)
            {
            
                strAllDrivers.AppendLine
                    (deviceDriverInfo.General.DeviceName + " - " + deviceDriverInfo.General.Version);
            }
            string strreturn = strAllDrivers.ToString();
            // Drops the trailing line break left by the last AppendLine so the list ends on the
            // final driver's line.
            strreturn = strreturn.TrimEnd();
            return strreturn;
        }
    }
}
