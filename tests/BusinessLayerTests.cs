/*
 * Checks the business layer with xUnit tests that run against folders set up by InstalledFolders.
 * The code under test covers the driver and filter info files, the installers that rewrite paths
 * in those files, the error log, application settings, the active system configuration and the
 * performance log. Each test first writes its input files and then calls the code under test. It
 * then reads the results back, sometimes with the same XML or DataSet steps a caller would use.
 * Each InstalledFolders scope ends with its using block, and tests that start from no earlier data
 * pass emptyData: true.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Data;
using System.IO;
using System.Xml;
using BusinessLayer;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
    public class BusinessLayerTests
    {
        /// <summary>
        /// Kept in upper case while DriverInfo writes it in lower case, so a lookup with this
        /// constant succeeds only if the GUID match ignores case.
        /// </summary>
        private const string DeviceGuid = "0A1B2C3D-4E5F-4A6B-8C7D-9E0F1A2B3C4D";

        /// <summary>
        /// Builds a driver info document for one device with the given DriverPath; the instance
        /// limit of 2, HasRunTableInfo true and the single Pump.Flow module are the values the
        /// finder test reads back.
        /// </summary>
        private static string DriverInfo(string path) =>
            "<?xml version=\"1.0\"?><DeviceDriverInfo><General><DeviceGuid>" + DeviceGuid.ToLower() + "</DeviceGuid>" +
            "<DeviceName>Test Pump</DeviceName><DeviceType>Pump</DeviceType><DriverPath>" + path + "</DriverPath>" +
            "<MaximumInstances>2</MaximumInstances></General><Config><ControllerAssembly>Pump.dll</ControllerAssembly>" +
            "<HasRunTableInfo>true</HasRunTableInfo><DirectControlModules><DirectControlModule><Name>Flow</Name>" +
            "<ClassName>Pump.Flow</ClassName></DirectControlModule></DirectControlModules></Config></DeviceDriverInfo>";

        /// <summary>
        /// Runs an installer with no log file and no command-line arguments, so the assemblypath
        /// parameter is its only input. The folder the tests expect is the directory of that path.
        /// The empty Hashtable is the saved-state dictionary that Install takes.
        /// </summary>
        private static void RunInstaller(Installer installer, string assemblyPath)
        {
            installer.Context = new InstallContext(null, new string[0]);
            installer.Context.Parameters["assemblypath"] = assemblyPath;
            installer.Install(new Hashtable());
        }

        [Fact]
        public void DriverFinderReadsTheDriverInfoAndFindsTheDeviceByGuid()
        {
            using (var folders = new InstalledFolders())
            {
                File.WriteAllText(Path.Combine(folders.DriverFolder, "TestPump.driverinfo"), DriverInfo("/opt/pump"));
                // The true argument lets Activator use a non-public parameterless constructor as
                // well as a public one.
                var finder = (DriverFinder)Activator.CreateInstance(typeof(DriverFinder), true);

                // The upper-case constant is looked up against the lower-case GUID in the file; a
                // freshly made random GUID must give null rather than a match or an exception.
                DeviceDriverInfo info = finder.GuidToDeviceDriverInfo(DeviceGuid);
                Assert.Contains(info, finder.DeviceDriverInfo);
                Assert.Equal("Test Pump", info.General.DeviceName);
                Assert.Equal(2, Convert.ToInt32(info.General.MaximumInstances));
                Assert.True(info.Config.HasRunTableInfo);
                Assert.Equal("Pump.Flow", info.Config.DirectControlModules[0].ClassName);
                Assert.Null(finder.GuidToDeviceDriverInfo(Guid.NewGuid().ToString().ToUpper()));
            }
        }

        [Fact]
        public void DriverInstallerRewritesDriverPathToTheInstallFolder()
        {
            using (var folders = new InstalledFolders())
            {
                string file = Path.Combine(folders.DriverFolder, "TestPump.driverinfo");
                File.WriteAllText(file, DriverInfo("C:\\old"));
                // A unique folder under the temp path, so repeated runs never share it. For
                // Pump.dll inside it, the rewritten DriverPath must equal this folder itself.
                string installDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                // Mono's GetDirectories fails where .NET finds nothing, so the searched folder exists.
                Directory.CreateDirectory(Path.Combine(installDir, "Drivers"));
                try
                {
                    RunInstaller(new CommonInstaller(), Path.Combine(installDir, "Pump.dll"));
                    var doc = new XmlDocument();
                    doc.Load(file);
                    Assert.Equal(installDir, doc.SelectSingleNode("//DriverPath").InnerText);
                }
                finally
                {
                    // Removes the folder and the Drivers folder inside it even when the installer
                    // or an assertion throws.
                    Directory.Delete(installDir, true);
                }
            }
        }

        [Fact]
        public void FilterInstallerRewritesAssemblyFolderAndKeepsFileName()
        {
            using (var folders = new InstalledFolders())
            {
                string file = Path.Combine(folders.DriverFolder, "CSVFilter.filterinfo");
                File.WriteAllText(file, "<FilterInfo><assembly>C:\\old\\CSVFilter.dll</assembly></FilterInfo>");
                // The old folder C:\old is replaced by the folder of the assembly path,
                // /opt/suite, while the file name CSVFilter.dll is kept and joined with the
                // platform's directory separator.
                RunInstaller(new CSVFilter.CommonInstaller(), "/opt/suite/Setup.dll");
                var doc = new XmlDocument();
                doc.Load(file);
                Assert.Equal("/opt/suite" + Path.DirectorySeparatorChar + "CSVFilter.dll", doc.SelectSingleNode("//assembly").InnerText);
            }
        }

        [Fact]
        public void FilterFinderBuildsTheDialogFilterAndFindsFiltersByExtension()
        {
            using (var folders = new InstalledFolders())
            {
                // Clears any info files already in the folder, so the dialog filter and the
                // lookups see only the two files written here.
                foreach (string f in Directory.GetFiles(folders.DriverFolder, "*.filterinfo")) File.Delete(f);
                File.WriteAllText(Path.Combine(folders.DriverFolder, "a.filterinfo"),
                    "<FilterInfo><description>CSV files</description><extension>.csv</extension><assembly>/x/CSVFilter.dll</assembly><class>CSVFilter.CSVFilterClass</class></FilterInfo>");
                File.WriteAllText(Path.Combine(folders.DriverFolder, "b.filterinfo"),
                    "<FilterInfo><description>XLS files</description><extension>.xls</extension><assembly>/x/XLSFilter.dll</assembly><class>XLSFilter.XLSFilterClass</class></FilterInfo>");
                var finder = new FilterFinder();

                // Each file adds description|*extension, and the entries are joined by |. The .XLS
                // lookup finds the .xls entry, so extension matching ignores case. An extension
                // with no file throws ArgumentException.
                Assert.Equal("CSV files|*.csv|XLS files|*.xls", finder.GetDialogFilter());
                Assert.Equal("/x/XLSFilter.dll", finder.GetAssemblyNameByExtension(".XLS"));
                Assert.Equal("CSVFilter.CSVFilterClass", finder.GetClassNameByExtension(".csv"));
                Assert.Throws<ArgumentException>(() => finder.GetClassNameByExtension(".doc"));
            }
        }

        [Fact]
        public void ErrorLogEntryIsReadByTheErrorViewerLayout()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                // One entry comes from an exception and one from three strings. The second entry
                // must end up with ID 2.
                ErrorLog.WriteErrorToFile(new InvalidOperationException("first failure"));
                ErrorLog.WriteErrorToFile("Could not log error", "Suite", "ErrorLog");

                // The reading steps of 004 frmErrorViewer.SetXMLIntoTable.
                var dataSet = new DataSet();
                dataSet.ReadXml(Path.Combine(folders.DataFolder, ErrorLog.ERRORLOG_FILE_NAME));
                // ImportRow copies values by column name into these typed columns, so the
                // assertions compare an int ID and a DateTime date rather than text.
                var viewer = new DataTable();
                viewer.Columns.Add("ID", typeof(int));
                viewer.Columns.Add("Date", typeof(DateTime));
                foreach (string c in new[] { "Time", "Application", "Method", "Project", "Message" }) viewer.Columns.Add(c, typeof(string));
                foreach (DataRow row in dataSet.Tables[0].Rows) viewer.ImportRow(row);

                Assert.Equal(2, viewer.Rows.Count);
                // The first entry's Date must be today's date and its Message the exception's
                // message. The second entry carries the application and method strings passed to
                // it.
                Assert.Equal(DateTime.Today, (DateTime)viewer.Rows[0]["Date"]);
                Assert.Equal("first failure", viewer.Rows[0]["Message"]);
                Assert.Equal(2, viewer.Rows[1]["ID"]);
                Assert.Equal("Suite", viewer.Rows[1]["Application"]);
                Assert.Equal("ErrorLog", viewer.Rows[1]["Method"]);
            }
        }

        [Fact]
        public void ApplicationSettingCreatesDefaultsSavesAndLoads()
        {
            using (new InstalledFolders(emptyData: true))
            {
                string path = Utils.GetAppSettingFilePath();
                var settings = new ApplicationSetting(path);
                // Called before the loads and saves below, which all go through the settings file
                // at path.
                settings.CreateAndGivePermissionsToAppSetting();

                // The Replace chain strips spaces and line breaks, then puts back the one space in
                // All Items. For example, <Item>\r\n  <Text>All Items becomes <Item><Text>AllItems
                // and then <Item><Text>All Items.
                Assert.StartsWith("<DeviceTypeCollection><Item><Text>All Items</Text>", GeneralFunctions.GetAppConfig("Devices").Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("<Text>AllItems", "<Text>All Items"));
                // A key that was never saved gives an empty string, not an exception.
                Assert.Equal("", settings.LoadAppSetting("NoSuchKey"));
                settings.SaveAppSetting("Location", "10,20,800,600");
                settings.SaveAppSetting("CurrentProject", "Assays");
                // Reading through a new instance on the same path shows that the saved value
                // reached the file. GetAppConfig must then see the CurrentProject value saved
                // through ApplicationSetting.
                Assert.Equal("10,20,800,600", new ApplicationSetting(path).LoadAppSetting("Location"));
                Assert.Equal("Assays", GeneralFunctions.GetAppConfig("CurrentProject"));
            }
        }

        [Fact]
        public void UtilsReadsTheActiveConfigurationAndEachDeviceConfiguration()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                // System.active names Lab1, whose .sysconf configures the same device twice, as
                // instances 1 and 2.
                File.WriteAllText(Path.Combine(folders.DataFolder, "System.active"), "<?xml version=\"1.0\"?><Active>Lab1</Active>");
                File.WriteAllText(Path.Combine(folders.DataFolder, "Lab1.sysconf"),
                    "<?xml version=\"1.0\"?><SystemConfiguration>" +
                    "<DeviceConfiguration Guid=\"" + DeviceGuid + "\" instance=\"1\"><Flow>1.5</Flow></DeviceConfiguration>" +
                    "<DeviceConfiguration Guid=\"" + DeviceGuid + "\" instance=\"2\"><Flow>2.5</Flow></DeviceConfiguration>" +
                    "</SystemConfiguration>");

                Assert.Equal("Lab1", Utils.GetActivatedConfig());
                // There is one entry per configured device, so the GUID appears twice. The key for
                // instance 2 is the GUID followed by ????? and then 2.
                Assert.Equal(new[] { DeviceGuid, DeviceGuid }, Utils.GetConfiguredDrivers("Lab1"));
                Assert.Equal(DeviceGuid, Utils.GetConfiguredDriversWithInstances("Lab1")[DeviceGuid + "?????2"]);
                // Only the inner XML of the element with the matching instance is returned.
                // Instance 3 has no element and gives an empty string.
                Assert.Equal("<Flow>2.5</Flow>", Utils.GetDeviceConfiguration(new Guid(DeviceGuid), "Lab1.sysconf", "2"));
                Assert.Equal("", Utils.GetDeviceConfiguration(new Guid(DeviceGuid), "Lab1.sysconf", "3"));

                // An active name with no matching .sysconf gives None, and so does a missing
                // System.active file.
                File.WriteAllText(Path.Combine(folders.DataFolder, "System.active"), "<?xml version=\"1.0\"?><Active>Gone</Active>");
                Assert.Equal("None", Utils.GetActivatedConfig());
                File.Delete(Path.Combine(folders.DataFolder, "System.active"));
                Assert.Equal("None", Utils.GetActivatedConfig());
            }
        }

        [Fact]
        public void PerformanceLogWritesTheSampleAndCountsSuccessfulRuns()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                // The table's name must come out as RuntableName, and the Sample ID column as
                // SampleID.
                var table = new DataTable("Runtable1");
                table.Columns.Add("Sample ID");
                table.Columns.Add("Method");
                table.Columns.Add("Status");
                DataRow row = table.Rows.Add("S-7", "Assay", "");
                // The count is read first, so the final check holds whatever count earlier runs
                // left behind.
                int before = PerformanceLog.GetSuccesfullSamples();

                // The message and description arguments must appear as the Message and Description
                // of the sample element. SampleSuccesful must raise the count by exactly one.
                PerformanceLog.WriteSampleDetailsToFile(row, "Aborted", "by user");
                PerformanceLog.SampleSuccesful();

                var doc = new XmlDocument();
                doc.Load(Path.Combine(folders.DataFolder, "PerformanceLog.xml"));
                // SelectSingleNode takes the first Sample element under the RuntableData root.
                XmlNode sample = doc.SelectSingleNode("/RuntableData/Sample");
                Assert.Equal("S-7", sample["SampleID"].InnerText);
                Assert.Equal("Runtable1", sample["RuntableName"].InnerText);
                Assert.Equal("Aborted", sample["Message"].InnerText);
                Assert.Equal("by user", sample["Description"].InnerText);
                Assert.Equal(before + 1, PerformanceLog.GetSuccesfullSamples());
            }
        }
    }
}
