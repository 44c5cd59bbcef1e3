/*
 * Resolves where the application keeps its data. That is a shared program-data folder, or folders
 * found below the executable's folder when it runs from a removable drive or a cloud-sync path.
 * From those locations it reads command-line switches, the System.active file and .sysconf
 * configuration files to pick the active configuration, its configured devices and the current
 * project. It can also launch the method editor with the same switches. It opens compiled HTML
 * help topics through the native HTML Help API, falling back from one help file to the other.
 * Every location method rechecks portability on each call, and found directory locations end with
 * a separator so file names can be appended directly.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;


namespace BusinessLayer
{
    /// <summary>
    /// Holds no mutable state: every field is a constant or a readonly value set once when the type
    /// is initialized.
    /// </summary>
    public static class Utils
    {
        #region Private Variables

        /// <summary>
        /// Folder name segment appended under the shared data folders and searched for under the
        /// portable Database and Drivers folders.
        /// </summary>
        private const string appFolder = "F50C2F3D-1A47-4465-89E2-9F0B5205D4BB";
        /// <summary>
        /// Appended directly to DataBaseLocation(), so it relies on that location ending in a
        /// separator.
        /// </summary>
        private const string appSettingFileName = "ApplicationSettings.xml";
        /// <summary>
        /// Configuration help file, looked for in the executable's folder. ShowHelp tries it first
        /// unless the executable's path contains "CoreMain".
        /// </summary>
        private const string helpFileName = "Help on SparkLink configuration.chm";
        private const string helpFileNameMain = "SparkLink.chm";
        /// <summary>
        /// Root of the non-portable driver-information location.
        /// </summary>
        private static readonly string CommonFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
        /// <summary>
        /// Root of the non-portable database, project and settings locations.
        /// </summary>
        private static readonly string CommonAppFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// Lowercase fragments searched for in a lowercased path by IsPortable. A match marks the
        /// install as portable even on a fixed drive.
        /// </summary>
        private const string CLOUDDRIVE_1 = "dropbox";
        private const string CLOUDDRIVE_2 = "google drive";
        private const string CLOUDDRIVE_3 = "skydrive";
        private const string CLOUDDRIVE_4 = "onedrive";

        #endregion Private Variables

        #region CORE File Extensions/Folders

        /// <summary>
        /// Searched for below the executable's folder as Drivers\&lt;app folder&gt; when running
        /// portable.
        /// </summary>
        public const string PORTABLEDRIVE_FOLDER_NAME = "Drivers";
        /// <summary>
        /// Searched for below the executable's folder as Database\&lt;app folder&gt; when running
        /// portable.
        /// </summary>
        public const string PORTABLEDRIVE_DATABASE_FOLDER_NAME = "Database";

        public const string METHOD_FOLDER_NAME = "Methods";
        /// <summary>
        /// Extensions include the leading dot so they can be appended to a bare name.
        /// </summary>
        public const string METHOD_EXT = ".method";

        public const string RUNTABLE_FOLDER_NAME = "Runtables";
        public const string RUNTABLE_EXT = ".runtable";

        public const string RESULT_FOLDER_NAME = "Results";
        public const string RESULT_CAMERAFOLDER_NAME = "Camera";
        public const string RESULT_EXT = ".result";

        public const string PLATETYPE_FOLDER_NAME = "PlateTypes";
        /// <summary>
        /// Appended to a configuration name, e.g. "Lab1" becomes DataBaseLocation()+"Lab1.sysconf".
        /// The GetDeviceConfiguration overloads do not append it, so their callers pass the full
        /// file name.
        /// </summary>
        public const string CONFIGURATION_EXTENSIONS = ".sysconf";
        public const string FILTER_EXT = ".filterinfo";
        public const string DRIVERFILE_EXT = ".driverinfo";
        /// <summary>
        /// Day, abbreviated month name, four-digit year and a 24-hour clock with seconds.
        /// </summary>
        public const string DATE_FORMAT = "dd MMM yyyy HH:mm:ss";

        #endregion CORE File Extensions/Folders

        #region Runtable Info.XML field Names

        /// <summary>
        /// XML element and attribute names are case-sensitive, so these constants must match the
        /// stored files exactly.
        /// </summary>
        public const string SAMPLE_RUNINFO = "RunInfo";
        public const string SAMPLE_RUNTABLE = "RunTable";
        public const string SAMPLE_RUNTABLEDATA = "RunTableData";
        public const string SAMPLE_RUNTABLENAME = "RunTableName";
        public const string SAMPLE_DEVICEDATA = "DeviceData";
        public const string SAMPLE_METHOD = "Method";
        public const string SAMPLE_SAMPLE = "Sample";
        public const string SAMPLE_COLUMN = "Column";
        public const string SAMPLE_DATAFILEPATH = "DataFilePath";

        public const string RTINFO_METHODXML = "MethodXML";
        public const string RTINFO_SYSTEMMETHOD = "SystemMethod";
        public const string RTINFO_DEVICEMETHOD = "DeviceMethod";
        public const string RTINFO_UNIQUESAMPLEID = "UniqueSampleID";
        public const string RTINFO_UNIQUETABLEID = "UniqueTableID";
        public const string RTINFO_STATUS = "Status";

        /// <summary>
        /// GetDeviceConfiguration reads this attribute by name from each device entry.
        /// </summary>
        public const string SAMPLEATTR_GUID = "Guid";
        public const string SAMPLEATTR_INSTANCE = "Instance";
        public const string SAMPLEATTR_DEVICE = "Device";
        public const string SAMPLEATTR_DEVICE_CURRENT_DEVICE = "CurrentDevice";
        public const string SAMPLEATTR_DEVICE_UNKNOWN_DEVICE = "UnknownDevice";
        public const string SAMPLEATTR_INDEX = "Index";
        public const string SAMPLEATTR_LINE = "Line";
        public const string SAMPLEATTR_NAME = "Name";
        public const string SAMPLEATTR_HEADING = "Heading";
        public const string SAMPLE_SAMPLEINDEX = "Sample[@Index";
        public const string SAMPLE_SAMPLELINE = "Sample[@Line";
        public const string SAMPLE_COLUMNHEADING = "Column[@Heading";

        public const string AD_ADDITIONAL_DATA = "AdditionalData";
        public const string AD_DEVICE_INSTANCE = "DeviceInstance";
        public const string AD_METHOD_NAME = "MethodName";

        #endregion Runtable Info.XML field Names

        #region HTML Help specific

        /// <summary>
        /// Command codes for the native call's command argument. ShowHelp passes HH_HELP_CONTEXT
        /// with the topic number as the data value.
        /// </summary>
        public const int HH_HELP_CONTEXT = 0x000F;
        public const int HH_DISPLAY_TOC = 0x0001;




        /// <summary>
        /// Both help paths are computed once at type initialization from the executable's folder.
        /// </summary>
        private static readonly string helpFile = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + helpFileName;
        private static readonly string helpFileMain = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + helpFileNameMain;
      

        /// <summary>
        //  Help API Functions
        /// </summary>
        [DllImport("hhctrl.ocx")]
        private static extern bool HtmlHelp(IntPtr handle, string file, int command, int data);

        #endregion HTML Help specific

        #region Core Configuration settings

        #region Locations

        /// <summary>
        /// Core Configuration file and all other core files are loacted
        /// </summary>
        /// <returns></returns>
        public static string GetAppSettingFilePath()
        {
            // Non-portable example: CommonApplicationData, separator, app folder, separator, then
            // ApplicationSettings.xml.
            string path = DataBaseLocation() + Utils.appSettingFileName;
            return path;
        }

        /// <summary>
        /// GUID of the software product.
        /// </summary>
        /// <returns></returns>
        public static string GetAPPFolder()
        {
            // Returns the folder name constant unchanged.
            return appFolder;
        }

        #endregion Locations

        #region Portable Support

        /// <summary>
        /// True when the executable is on a removable drive or its lowercased path contains any of
        /// the four cloud-sync fragments. Checks run in order and stop at the first hit, and the
        /// result is never cached.
        /// </summary>
        public static bool IsPortable()
        {
            DriveInfo driveInfoCurrentApp = new DriveInfo(Application.ExecutablePath);
            if (driveInfoCurrentApp.DriveType == DriveType.Removable)
                return true;
            else if (Application.ExecutablePath.ToLower().Contains(CLOUDDRIVE_1))
                return true;
            else if (Application.ExecutablePath.ToLower().Contains(CLOUDDRIVE_2))
                return true;
            else if (Application.ExecutablePath.ToLower().Contains(CLOUDDRIVE_3))
                return true;
            else if (Application.ExecutablePath.ToLower().Contains(CLOUDDRIVE_4))
                return true;
            else return false;
        }

        /// <summary>
        /// Same test as the overload above, applied to a caller-supplied path instead of the
        /// executable's path. Lowercasing first makes the fragment match ignore case.
        /// </summary>
        public static bool IsPortable(string strPath)
        {
            DriveInfo driveInfoCurrentApp = new DriveInfo(strPath);
            if (driveInfoCurrentApp.DriveType == DriveType.Removable)
                return true;
            else if (strPath.ToLower().Contains(CLOUDDRIVE_1))
                return true;
            else if (strPath.ToLower().Contains(CLOUDDRIVE_2))
                return true;
            else if (strPath.ToLower().Contains(CLOUDDRIVE_3))
                return true;
            else if (strPath.ToLower().Contains(CLOUDDRIVE_4))
                return true;
            else return false;
        }

        #endregion Portable Support

        #region Project System System

        /// <summary>
        /// Returns the database project location.
        /// </summary>
        /// <returns></returns>
        public static string DataBaseLocation()
        {
            // Portable: the found Database\<app folder> directory, or an empty string when none is
            // found. Otherwise: CommonApplicationData\<app folder>\.
            if (IsPortable())
                return DatabasePathInPortableDevice(false);
            else
                return CommonAppFolder + Path.DirectorySeparatorChar + appFolder + Path.DirectorySeparatorChar;
        }

        public static string ProjectLocation()
        {
            // Appends ProjectRoot\ to the same two bases as DataBaseLocation. LoadedProjectPath
            // repeats this split, so the three must change together.
            if (IsPortable())
                return DatabasePathInPortableDevice(false) + @"ProjectRoot" + Path.DirectorySeparatorChar;
            else
                return CommonAppFolder + Path.DirectorySeparatorChar + appFolder + Path.DirectorySeparatorChar + @"ProjectRoot" + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Searches all subdirectories of the executable's folder using Database\&lt;app folder&gt;
        /// as the pattern, or Drivers\&lt;app folder&gt; when bFromDrivers is true. Returns the
        /// first match's full path with a trailing separator.
        /// </summary>
        private static string DatabasePathInPortableDevice(bool bFromDrivers)
        {
            //Get the Parent directory
            DirectoryInfo dirInfoParentFolder = Directory.GetParent(Application.ExecutablePath);
            // Declared outside the try so the result is still in scope after it.
            DirectoryInfo[] diList;

            try
            {
            if (!bFromDrivers)
                diList = dirInfoParentFolder.GetDirectories(PORTABLEDRIVE_DATABASE_FOLDER_NAME + Path.DirectorySeparatorChar + appFolder, SearchOption.AllDirectories);
            else
                diList = dirInfoParentFolder.GetDirectories(PORTABLEDRIVE_FOLDER_NAME + Path.DirectorySeparatorChar + appFolder, SearchOption.AllDirectories);
            }
            catch (DirectoryNotFoundException)
            {
                // Only DirectoryNotFoundException is turned into an empty location; other IO
                // errors propagate to the caller.
                return string.Empty;
            }


            // No match also yields an empty string, the same value as the caught exception.
            if (diList.Length > 0)
                return diList[0].FullName + Path.DirectorySeparatorChar;
            else
                return string.Empty;
        }



        /// <summary>
        /// Returns the name of the currently loaded project location.
        /// </summary>
        /// <returns></returns>
        public static string LoadedProjectPath()
        {
            // Full path of Project.xml inside ProjectRoot, built with the same portable and
            // non-portable split as ProjectLocation.
            if (IsPortable())
                return DatabasePathInPortableDevice(false) + @"ProjectRoot" + Path.DirectorySeparatorChar + @"Project.xml";
            else
                return CommonAppFolder + Path.DirectorySeparatorChar + appFolder + Path.DirectorySeparatorChar + @"ProjectRoot" + Path.DirectorySeparatorChar + @"Project.xml";
        }

        /// <summary>
        /// Returns the driver information location.
        /// </summary>
        /// <returns></returns>
        public static string DriverInfoLocation()
        {
            // Portable searches for Drivers instead of Database. Non-portable uses
            // CommonProgramFiles rather than CommonApplicationData, so driver info and the
            // database live under different roots.
            if (IsPortable())
                return DatabasePathInPortableDevice(true);
            else
                return CommonFilesFolder + Path.DirectorySeparatorChar + appFolder + Path.DirectorySeparatorChar;
        }

        #endregion Project System System

        #region Checking Application Settings

        public static bool AllowMultipleInstances()
        {
            bool bRetVal = false;

            // The scan includes element 0, which usually holds the executable path.
            string[] args = Environment.GetCommandLineArgs();

            foreach (String ar in args)
            {
                // Case-insensitive prefix test, so "/multipleinstances" and "/MultipleInstancesX"
                // both count.
                bRetVal = ar.StartsWith(Utils.ARGUMENT_ALLOW_MULTIPLEINSTANCES, true, CultureInfo.InvariantCulture);
                // Stopping here keeps the true result; a later non-matching argument would
                // otherwise overwrite it with false.
                if (bRetVal)
                    break;
            }
            return bRetVal;
        }

        /// <summary>
        /// Rebuilds the command line without element 0 so the switches can be forwarded to another
        /// process. Example: ["app.exe", "/sc:Lab1", "/proj:A"] gives "/sc:Lab1" "/proj:A", each in
        /// quotes and separated by a space.
        /// </summary>
        public static string GetApplicationArgumentList()
        {
            string[] args = Environment.GetCommandLineArgs();
            string strRetVal = "";
            bool bFirstOne = true;
            foreach (String ar in args)
            {
                // Skips element 0, the executable path.
                if (!bFirstOne)
                strRetVal += "\"" + ar + "\" ";

                bFirstOne = false;
            }

            // Trim drops the trailing space. With no arguments beyond element 0 the result is "".
            return strRetVal.Trim();
        }

        public static void StartMethodEditor(string location)
        {
            // The editor is expected in the same folder as the running executable.
            string exeLocation = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "CoreMethodEditor.exe";
            string strAppParameterlist = GetApplicationArgumentList();
            bool blnStartEditor = File.Exists(exeLocation);
            // When a location is given, both the editor and that file must exist. Otherwise
            // nothing is started and no error is raised.
            if (!string.IsNullOrEmpty(location)) blnStartEditor &= File.Exists(location);

            if (blnStartEditor)
            {
                ProcessStartInfo psi = new ProcessStartInfo(exeLocation);

                // Quoting keeps a path with spaces as one argument.
                if (!string.IsNullOrEmpty(location)) location = "\"" + location + "\"";

                psi.CreateNoWindow = false;
                psi.Arguments = location + " " + strAppParameterlist;
                // Removes the leading space left when location is empty, e.g. a space followed by
                // the quoted "/sc:Lab1" becomes just the quoted "/sc:Lab1".
                psi.Arguments = psi.Arguments.Trim();
                psi.UseShellExecute = true;

                // Starts the editor through the shell and returns at once, without waiting for or
                // keeping the process.
                Process.Start(psi);
            }
        }

        /// <summary>
        /// Picks the configuration name in three steps. First, a /sc: switch whose named file
        /// exists. Otherwise, the name stored in System.active if its file exists. Otherwise
        /// "None".
        /// </summary>
        public static string GetActivatedConfig()
        {
            string[] args = Environment.GetCommandLineArgs();

            foreach (String ar in args)
            {
                // A switch naming a missing file is skipped and the scan continues, then falls
                // back to System.active.
                if (ar.StartsWith(ARGUMENT_SELECT_CONFIG, true, CultureInfo.InvariantCulture))
                {
                    string strSelectedConfig = ar;
                    // The prefix is matched ignoring case, so "/SC:name" gives "name" too.
                    strSelectedConfig = strSelectedConfig.Substring(ARGUMENT_SELECT_CONFIG.Length);
                    // Example: "/sc:Lab1" is accepted only if DataBaseLocation()+"Lab1.sysconf"
                    // exists. The name is returned without the extension.
                    if (File.Exists(Utils.DataBaseLocation() + strSelectedConfig + Utils.CONFIGURATION_EXTENSIONS))
                        return strSelectedConfig;
                }
            }

            try
            {
                XmlDocument xDocSysActive = new XmlDocument();
                xDocSysActive.Load(ActiveSystemConfigFileName);
                // Reads the name from the file's second top-level node (ChildNodes[1]), so one
                // node such as the XML declaration is expected before it. The name is then checked
                // the same way as a switch.
                string xmlPath = DataBaseLocation() + xDocSysActive.ChildNodes[1].InnerText + Utils.CONFIGURATION_EXTENSIONS;
                if (File.Exists(xmlPath))
                    return xDocSysActive.ChildNodes[1].InnerText;
                else
                    return "None";
            }
            catch (Exception)
            {
                // Any load failure is treated like a missing configuration.
                return "None";
            }
        }

        /// <summary>
        /// Returns true if the system active file exists.
        /// </summary>
        /// <returns></returns>
        public static bool ChkActiveConfigFileExistance()
        {
            // Checks existence only; the file's content is not read.
            return File.Exists(ActiveSystemConfigFileName);
        }


        public static string ActiveSystemConfigFileName
        {
            get
            {
                {
                    // Recomputed on every access, so it follows the current portable detection.
                    return DataBaseLocation() + @"System.active";
                }
            }
        }


        /// <summary>
        /// Returns the List of names of all the configured Devices
        /// </summary>
        /// <returns></returns>
        public static List<string> GetConfiguredDrivers(string strActivatedConfig)
        {
            // Expects the configuration name without its extension.
            string XmlPath = DataBaseLocation() + strActivatedConfig + Utils.CONFIGURATION_EXTENSIONS;
            List<string> retVal = new List<string>();

            // Unlike GetConfiguredDriversWithInstances, a missing file raises an exception whose
            // message asks the user to select a configuration.
            if (File.Exists(XmlPath))
            {
                XmlDocument sysConfig = new XmlDocument();
                sysConfig.Load(XmlPath);

                // The second top-level node is treated as the root, and its children as device
                // entries.
                XmlNode xmlSysConfigNode = sysConfig.ChildNodes[1];

                // Skips child nodes whose Attributes is null (comments and text) and takes each
                // remaining entry's first attribute value, uppercased. Order follows the file and
                // duplicates are kept.
                retVal.AddRange(xmlSysConfigNode.ChildNodes.Cast<XmlNode>().Select(driverConfig => new { xmlnode = driverConfig, xmlAttributeCollection = driverConfig.Attributes }).Where(t => t.xmlAttributeCollection != null).Select(t => t.xmlAttributeCollection[0].InnerText.ToUpper()));
            }
            else
            {
                throw new Exception("Please select a device configuration first.");
            }
            return retVal;
        }

        /// <summary>
        /// Returns the List of names of all the configured Devices
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetConfiguredDriversWithInstances(string strActivatedConfig)
        {
            // There is no existence check here; XmlDocument.Load throws for a missing file.
            string XmlPath = DataBaseLocation() + strActivatedConfig + Utils.CONFIGURATION_EXTENSIONS;

            Dictionary<string, string> retVal = new Dictionary<string, string>();

            XmlDocument sysConfig = new XmlDocument();
            sysConfig.Load(XmlPath);

            XmlNode xmlSysConfigNode = sysConfig.ChildNodes[1];

            foreach (XmlNode driverConfig in xmlSysConfigNode.ChildNodes)
            {
                // Every child must carry at least two attributes, read by position as device id
                // and instance. Any child lacking them, a comment node included, aborts the whole
                // call with an exception.
                if (driverConfig.Attributes != null && driverConfig.Attributes.Count >= 2)
                    retVal.Add(driverConfig.Attributes[0].InnerText + "?????" + driverConfig.Attributes[1].InnerText, driverConfig.Attributes[0].InnerText);
                else
                {
                    throw new Exception("Active configuration file does not contain attribute instance ");
                }
            }

            return retVal;
        }


        /// <summary>
        /// Returns the devices configuration data in XML Format Text
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static string GetDeviceConfiguration(Guid device, string strActivatedConfig, string strInstance)
        {
            // strActivatedConfig is appended as given, so it must already include the .sysconf
            // extension.
            string XmlPath = DataBaseLocation() + strActivatedConfig;

            XmlDocument sysConfig = new XmlDocument();
            sysConfig.Load(XmlPath);

            XmlNode xmlSysConfigNode = sysConfig.ChildNodes[1];

            foreach (XmlNode driverConfig in xmlSysConfigNode.ChildNodes)
            {
                if (driverConfig.Attributes != null)
                {
                    // Attribute lookups by name are case-sensitive, so entries must spell Guid and
                    // lowercase instance exactly.
                    string strDeviceGUID = driverConfig.Attributes[SAMPLEATTR_GUID].InnerText.ToUpper();
                    string strDeviceInstance = driverConfig.Attributes["instance"].InnerText;

                    // Guid.ToString() gives lowercase hyphenated digits. The case-insensitive
                    // compare still matches the uppercased attribute. Both the id and the instance
                    // must match.
                    if (String.Compare(strDeviceGUID, device.ToString(), StringComparison.OrdinalIgnoreCase) == 0 &&
                        String.Compare(strDeviceInstance, strInstance, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Returns the inner content of the first matching entry, without the
                        // entry's own tag and attributes.
                        return driverConfig.InnerXml;
                    }
                }
            }
            // Returned when no entry matches both id and instance.
            return string.Empty;
        }



        /// <summary>
        /// Returns the devices configuration data in XML Format Text
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceConfiguration(string strActivatedConfig)
        {
            string XmlPath = DataBaseLocation() + strActivatedConfig;

            XmlDocument sysConfig = new XmlDocument();
            sysConfig.Load(XmlPath);

            XmlNode xmlSysConfigNode = sysConfig.ChildNodes[1];

            // Returns the whole root, including its own tag and attributes, unlike the other
            // overload's InnerXml.
            return xmlSysConfigNode.OuterXml;
        }

        /// <summary>
        /// Takes the project from a /proj: switch first, and from the application setting only if
        /// no switch is accepted.
        /// </summary>
        public static string GetCurrentProject()
        {
            string[] args = Environment.GetCommandLineArgs();

            foreach (String ar in args)
            {
                if (ar.StartsWith(ARGUMENT_SELECT_PROJECT, true, CultureInfo.InvariantCulture))
                {
                    string strProjectSet = ar;
                    strProjectSet = strProjectSet.Substring(ARGUMENT_SELECT_PROJECT.Length);
                    string strCurrentProjectLocation = ProjectLocation() + strProjectSet;
                    // Example: "/proj:Alpha" is accepted only if ProjectLocation()+"Alpha" exists
                    // as a directory.
                    if (Directory.Exists(strCurrentProjectLocation))
                        return strProjectSet;
                }
            }

            // This fallback value is returned without a directory check.
            return GeneralFunctions.GetAppConfig("CurrentProject");
        }

        #region Help

        //imported code

        public static void ShowHelp(IntPtr handle, int map)
        {
            bool retVal;
            // Tries the configuration help file first; a false result retries the main help file
            // with the same topic number.
            retVal = Utils.HtmlHelp(handle, Utils.helpFile, Utils.HH_HELP_CONTEXT, map);


            if (!retVal)
            {
                retVal = Utils.HtmlHelp(handle, Utils.helpFileMain, Utils.HH_HELP_CONTEXT, map);
            }
        }

        //imported code
        /// <summary>
        /// Do not change this function.
        /// It uses for showing help on configuration UI.
        /// C# 2008 compatability. 
        /// </summary>
        /// <param name="instance"></param>
        public static void ShowHelp(Control instance)
        {
            // Opens the configuration help file through WinForms Help, without a topic number.
            Help.ShowHelp(instance, Utils.helpFile);
        }


        /// <summary>
        /// When the executable's path contains "CoreMain" (a case-sensitive match), the main help
        /// file is tried first. Otherwise the configuration file is tried first. Each path falls
        /// back to the other file.
        /// </summary>
        public static void ShowHelp(IntPtr handle, SHHelpEnumarator mapEnum)
        {

            //If main application is callingthe help
            if (Application.ExecutablePath.Contains("CoreMain"))
            {
                // The enum value cast to int is the context topic number passed to the help call.
                int map = (int)mapEnum;
                bool retVal;
                retVal = Utils.HtmlHelp(handle, Utils.helpFileMain, Utils.HH_HELP_CONTEXT, map);

                if (!retVal)
                {
                    retVal = Utils.HtmlHelp(handle, Utils.helpFile, Utils.HH_HELP_CONTEXT, map);
                }
            }
            else
            {
                int map = (int)mapEnum;
                bool retVal;
                retVal = Utils.HtmlHelp(handle, Utils.helpFile, Utils.HH_HELP_CONTEXT, map);

                if (!retVal)
                {
                    retVal = Utils.HtmlHelp(handle, Utils.helpFileMain, Utils.HH_HELP_CONTEXT, map);
                }
            }
        }

        /// <summary>
        /// Topic numbers sent as HH_HELP_CONTEXT data, so they must match the context ids compiled
        /// into the help files.
        /// </summary>
        public enum SHHelpEnumarator
        {
            Home_Page = 1,
            Introduction = 2,
            Getting_Started = 3,
            View_Configuration = 4,
            Create_New_Configuration = 5,
            Save_Configuration = 6,
            Edit_Configuration = 7,
            Save_Configuration_As = 8,
            Delete_Configuration = 9,
            Getting_Started1 = 10,
            Create_Project = 11,
            View_Projects = 12,
            Delete_Project = 13,
            Edit_Project = 14,
            Open_Project = 15,
            Save_Project_As = 16,
            Create_Method = 17,
            Delete_Method = 18,
            Edit_Method = 19,
            Save_Method = 20,
            Save_Method_As = 21,
            Print_Method = 22,
            Create_Run_Tabe = 23,
            Save_Runtable = 24,
            Edit_Run_Table = 25,
            Save_Runtable1 = 26,
            Submit_Run_Table = 27,
            Delete_Run_Table = 28,
            Import_Run_table = 29,
            Export_Run_Table = 30,
            Print_Run_Table = 31,
            View_Queue = 32,
            Queue_Controls = 33,
            Instrument_Status = 34,
            Overview_of_Results = 35,
            View_Results = 36,
            Overview = 37,
            Performance_Counter_Overview = 38,
            View_Performace_Log = 39,
            Error_Viewer_Overview = 40,
            View_Error_Log = 41,
            Preview_Method = 42,
            Preview_Runtable = 43,
            Select_vials = 44,
            Viewing_Methods = 45,
            View_Run_Table = 46,
            View_DirectControl = 47,

            // Names used by the forms' help calls, joined to the topic each stands for.
            AppIndexDocument = Home_Page,
            /// <summary>
            /// These aliases share values with the topics above. Enum.ToString on a shared value
            /// may return any of its names, so names don't round-trip.
            /// </summary>
            HelpFileMainWindow = Home_Page,
            System_Config = View_Configuration,
            AddingNewConfig = Create_New_Configuration,
            HelpFileCreateNewDialog = Create_New_Configuration,
            SelectingParameters = Create_New_Configuration,
            HelpFileEditActive = Edit_Configuration,
            HelpFileSaveAsDialog = Save_Configuration_As,
            Content = Home_Page,
            HelpMain = Home_Page,
            HelpCreateProject = Create_Project,
            HelpProject = View_Projects,
            ViewProjects = View_Projects,
            HelpRenameProject = Edit_Project,
            HelpSaveAsProject = Save_Project_As,
            CORE_METHOD_EDITOR = Create_Method,
            MethodEditorForm = Create_Method,
            HIDH_Method_Editor = Create_Method,
            HIDH_Method_Edit_Dialog_Open = Edit_Method,
            HIDH_Method_Edit_Dialog_Save_As = Save_Method_As,
            HIDH_Print_Preview = Preview_Method,
            HIDH_View_Methods = Viewing_Methods,
            HelpMethod = Viewing_Methods,
            SH_CORIS_METHODS_HELP = Viewing_Methods,
            HelpCreateRuntable = Create_Run_Tabe,
            HelpSaveAsRuntable = Save_Runtable,
            HelpSaveAsRuntableDialog = Save_Runtable1,
            HelpRuntable = Edit_Run_Table,
            HelpImportMapping = Import_Run_table,
            RuntableImport = Import_Run_table,
            HelpExportMapping = Export_Run_Table,
            FilterDRIVERINFOFile = Export_Run_Table,
            HelpPreviewRuntable = Preview_Runtable,
            HelpViewRuntable = View_Run_Table,
            HelpVialPosition = Select_vials,
            shrEditRuntable = Select_vials,
            Scevent_control_basics__vial_position__runtable = Select_vials,
            HelpQueue = View_Queue,
            Queue = View_Queue,
            HelpQueueTab = Queue_Controls,
            HelpStatus = Instrument_Status,
            HelpDirectControl = View_DirectControl,
            HelpPerformanceCounter = Performance_Counter_Overview,
            toPerformanceCounter = View_Performace_Log,
            HelpStatusError = View_Error_Log,
            frmErrorViewer = Error_Viewer_Overview,
        }

        #endregion Help






        /// <summary>
        /// Matched as a case-insensitive prefix. The text after it is the configuration name, e.g.
        /// "/sc:Lab1" gives "Lab1".
        /// </summary>
        public const string ARGUMENT_SELECT_CONFIG = "/sc:";
        /// <summary>
        /// Same rule as the configuration switch. The remainder must name a directory under
        /// ProjectLocation().
        /// </summary>
        public const string ARGUMENT_SELECT_PROJECT = "/proj:";
        /// <summary>
        /// AllowMultipleInstances matches this as a case-insensitive prefix.
        /// </summary>
        public const string ARGUMENT_ALLOW_MULTIPLEINSTANCES = "/MultipleInstances";
        public const string ARGUMENT_DISABLE_SINGLE_DC = "/DisableSingleDc";
        public const string ARGUMENT_DISABLE_SPLASH = "/DisableSplash";



        #endregion Checking Application Settings

        #endregion Core Configuration settings
    }
}
