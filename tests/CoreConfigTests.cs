/*
 * Drives MainForm end to end inside folders set up by InstalledFolders. Configuration files are
 * written straight into the data folder and the form is started. Handlers such as rbnBtnNew_Click
 * and btnRightShift_Click are then invoked by name while Dialogs answers each modal window. The
 * helpers follow one path: Start shows the form, OpenNew makes the create form the active MDI
 * child, Add selects an available device and shifts it right, and SaveAs answers the name prompt.
 * Results are read back from the list DataTables, the view grid, Utils and the saved XML files.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using CoreConfig;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
    public class CoreConfigTests
    {
        /// <summary>
        /// Guid attribute values the saved files are expected to carry for the added autosampler
        /// and detector; WriteConfig writes the same values into prepared files.
        /// </summary>
        private const string Autosampler = "B6A70DF2-3FF6-46A7-B77A-E6B7CE7B6862";
        private const string Detector = "BA2D884F-5143-43E0-B363-4552126DCC0F";

        /// <summary>
        /// The form is shown before it is returned, so tests can expect the configuration view as
        /// the active MDI child right after startup.
        /// </summary>
        private static MainForm Start()
        {
            var main = new MainForm();
            main.Show();
            Ui.Pump();
            return main;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the new handler leaves any other form as the
        /// active MDI child.
        /// </summary>
        private static frmCreateNew OpenNew(MainForm main)
        {
            Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
            return (frmCreateNew)main.ActiveMdiChild;
        }

        /// <summary>
        /// Both device lists are bound to DataTables: rows carry a Text column, and rows in the
        /// selected list also carry an Instance column.
        /// </summary>
        private static DataTable Rows(frmCreateNew form, string list) => (DataTable)Ui.Field<C1List>(form, list).DataSource;

        /// <summary>Selects the available device by name and presses &gt;&gt;.</summary>
        private static void Add(frmCreateNew form, string deviceName)
        {
            var available = Ui.Field<C1List>(form, "lbxAvailableDevices");
            // FindIndex gives -1 when no row's Text equals the name, so an unknown name sets
            // SelectedIndex to -1 before the shift is pressed.
            available.SelectedIndex = Rows(form, "lbxAvailableDevices").Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r["Text"] == deviceName);
            Ui.Call(form, "btnRightShift_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the callback handed to Dialogs for the name prompt shown when saving; the same
        /// callback serves both Save and Save As.
        /// </summary>
        private static Action<Form> SaveAs(string name) => f =>
        {
            Ui.Find(f, c => c.Name == "txtConfigurationName").Text = name;
            Ui.Click(f, "Save");
        };

        /// <summary>
        /// Writes a minimal .sysconf with one DeviceConfiguration per device, all with instance 1,
        /// each holding an empty element named X plus its index. For Autosampler then Detector, the
        /// detector gets &lt;X1/&gt;.
        /// </summary>
        private static void WriteConfig(string folder, string name, params string[] devices)
        {
            File.WriteAllText(Path.Combine(folder, name + ".sysconf"), "<?xml version=\"1.0\"?><SystemConfiguration>" +
                string.Concat(devices.Select((d, i) => "<DeviceConfiguration Guid=\"" + d + "\" instance=\"1\"><X" + i + "/></DeviceConfiguration>")) +
                "</SystemConfiguration>");
        }

        private static void SelectRow(frmViewConfiguration view, string name)
        {
            var grid = Ui.Field<C1FlexGrid>(view, "flxgrdConfigView");
            // Row 0 is the header, so only rows 1 to Count-1 are searched, matching on column 1.
            // First throws InvalidOperationException when no row has the name.
            int row = Enumerable.Range(1, grid.Rows.Count - 1).First(r => grid[r, 1].ToString() == name);
            grid.Select(row, 1);
        }

        [Fact]
        public void StartCreatesTheSettingsAndShowsTheConfigurations()
        {
            // With emptyData the grid is expected to show only the written Lab1, in row 1.
            using (var folders = new InstalledFolders(emptyData: true))
            {
                WriteConfig(folders.DataFolder, "Lab1", Detector);
                using (MainForm main = Start())
                {
                    // Starting creates the app settings file. A configuration that was never
                    // activated shows Inactive in column 3.
                    Assert.True(File.Exists(Utils.GetAppSettingFilePath()));
                    var view = Assert.IsType<frmViewConfiguration>(main.ActiveMdiChild);
                    var grid = Ui.Field<C1FlexGrid>(view, "flxgrdConfigView");
                    Assert.Equal("Lab1", grid[1, 1]);
                    Assert.Equal("Inactive", grid[1, 3]);
                }
            }
        }

        [Fact]
        public void CreateConfigureAndSaveWritesEachDeviceWithItsData()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            using (MainForm main = Start())
            {
                frmCreateNew form = OpenNew(main);
                var types = Ui.Field<C1Combo>(form, "cbxDeviceType");
                // Type index 1 is expected to be Autosampler, and its only available device the
                // simulated autosampler.
                types.SelectedIndex = 1;
                Assert.Equal("Autosampler", types.SelectedText);
                Assert.Equal(new[] { "Simulated Autosampler" }, Rows(form, "lbxAvailableDevices").Rows.Cast<DataRow>().Select(r => r["Text"]));
                Add(form, "Simulated Autosampler");
                // Back to type index 0, so that the simulated detector is listed as available.
                types.SelectedIndex = 0;

                // MaximumInstances is 2: the second detector is instance 2 and the device leaves the list.
                Add(form, "Simulated Detector");
                Add(form, "Simulated Detector");
                // Instances are counted per device: the autosampler is 1 and the two detectors are
                // 1 and 2.
                Assert.Equal(new[] { "1", "1", "2" }, Rows(form, "lbxSelectedDevices").Rows.Cast<DataRow>().Select(r => r["Instance"].ToString()));
                Assert.DoesNotContain("Simulated Detector", Rows(form, "lbxAvailableDevices").Rows.Cast<DataRow>().Select(r => r["Text"]));

                // Row 0, the autosampler, is configured; its SyringeVolume of 250 must reach the
                // saved file.
                Ui.Field<C1List>(form, "lbxSelectedDevices").SelectedIndex = 0;
                using (new Dialogs(f => { Ui.Find(f, c => c.Name == "SyringeVolume").Text = "250"; Ui.Click(f, "OK"); }))
                    Ui.Call(form, "BtnConfigureClick", null, EventArgs.Empty);
                using (new Dialogs(SaveAs("Lab2")))
                    Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);

                // Attributes are read by position: the test expects Guid first and instance
                // second, in the order the devices were added.
                var saved = new XmlDocument();
                saved.Load(Path.Combine(folders.DataFolder, "Lab2.sysconf"));
                XmlNodeList devices = saved.SelectNodes("/SystemConfiguration/DeviceConfiguration");
                Assert.Equal(new[] { Autosampler + "/1", Detector + "/1", Detector + "/2" },
                    devices.Cast<XmlNode>().Select(d => d.Attributes[0].Value + "/" + d.Attributes[1].Value));
                Assert.Equal("250", saved.SelectSingleNode("//SyringeVolume").InnerText);
                // The save is also expected to record its name in ConfigUtils.LastSavedConfig.
                Assert.Equal("Lab2", ConfigUtils.LastSavedConfig);
            }
        }

        [Fact]
        public void RemovingADeviceRenumbersItsInstancesAndReturnsItToTheList()
        {
            using (new InstalledFolders(emptyData: true))
            using (MainForm main = Start())
            {
                frmCreateNew form = OpenNew(main);
                Add(form, "Simulated Detector");
                Add(form, "Simulated Detector");
                var selected = Ui.Field<C1List>(form, "lbxSelectedDevices");
                // Row 1 is the second detector; its DataRate of 20 must survive when row 0 is
                // removed.
                selected.SelectedIndex = 1;
                using (new Dialogs(f => { Ui.Find(f, c => c.Name == "DataRate").Text = "20"; Ui.Click(f, "OK"); }))
                    Ui.Call(form, "BtnConfigureClick", null, EventArgs.Empty);
                selected.SelectedIndex = 0;
                Ui.Call(form, "btnLeftShift_Click", null, EventArgs.Empty);

                // The remaining detector is instance 1 and keeps the data it was configured with.
                Assert.Equal(new[] { "1" }, Rows(form, "lbxSelectedDevices").Rows.Cast<DataRow>().Select(r => r["Instance"].ToString()));
                Assert.Contains("Simulated Detector", Rows(form, "lbxAvailableDevices").Rows.Cast<DataRow>().Select(r => r["Text"]));
                Assert.Contains("<DataRate>20</DataRate>", form.SystemXml);
            }
        }

        [Fact]
        public void OnlyOneAutosamplerMaySaveAs()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            using (MainForm main = Start())
            {
                frmCreateNew form = OpenNew(main);
                // The list takes the same autosampler twice; the refusal comes only at Save As.
                Add(form, "Simulated Autosampler");
                Add(form, "Simulated Autosampler");
                using (var dialogs = new Dialogs(SaveAs("Two")))
                {
                    Ui.Call(main, "rbnBtnSaveAs_Click", null, EventArgs.Empty);
                    // Messages are joined with | so the refusal text matches whichever other
                    // dialogs were shown.
                    Assert.Contains("more than one (auto)sampler", string.Join("|", dialogs.Said));
                }
                Assert.False(File.Exists(Path.Combine(folders.DataFolder, "Two.sysconf")));
            }
        }

        [Fact]
        public void EditFromTheViewThenSaveAsAnotherName()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                WriteConfig(folders.DataFolder, "Lab1", Autosampler, Detector);
                using (MainForm main = Start())
                {
                    // Edit works on the row selected in the view grid. The create form then opens
                    // with both of Lab1's devices.
                    SelectRow((frmViewConfiguration)main.ActiveMdiChild, "Lab1");
                    Ui.Call(main, "rbnBtnEdit_Click", null, EventArgs.Empty);
                    var form = (frmCreateNew)main.ActiveMdiChild;
                    Assert.Equal(2, Rows(form, "lbxSelectedDevices").Rows.Count);

                    using (new Dialogs(SaveAs("Lab1 copy")))
                        Ui.Call(main, "rbnBtnSaveAs_Click", null, EventArgs.Empty);

                    var copy = new XmlDocument();
                    copy.Load(Path.Combine(folders.DataFolder, "Lab1 copy.sysconf"));
                    // X1 is the detector's own element from WriteConfig. Finding it under the
                    // detector's Guid shows that the device data was copied into the new file.
                    Assert.NotNull(copy.SelectSingleNode("//DeviceConfiguration[@Guid='" + Detector + "']/X1"));
                }
            }
        }

        [Fact]
        public void ActivateThenDeleteRefusesTheActiveConfiguration()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                WriteConfig(folders.DataFolder, "Lab1", Detector);
                WriteConfig(folders.DataFolder, "Lab2", Detector);
                using (MainForm main = Start())
                {
                    var view = (frmViewConfiguration)main.ActiveMdiChild;
                    SelectRow(view, "Lab1");
                    // Activation is read back through Utils.GetActivatedConfig rather than from
                    // the grid.
                    Ui.Call(main, "rbnBtnActive_Click", null, EventArgs.Empty);
                    Assert.Equal("Lab1", Utils.GetActivatedConfig());

                    SelectRow(view, "Lab1");
                    // Deleting the active Lab1 must keep its file, while the inactive Lab2 is
                    // deleted once Yes is pressed.
                    using (var dialogs = new Dialogs(null, Dialogs.Press("Yes")))
                    {
                        Ui.Call(main, "rbnBtnDelete_Click", null, EventArgs.Empty);
                        Assert.True(File.Exists(Path.Combine(folders.DataFolder, "Lab1.sysconf")));
                        SelectRow(view, "Lab2");
                        Ui.Call(main, "rbnBtnDelete_Click", null, EventArgs.Empty);
                    }
                    Assert.False(File.Exists(Path.Combine(folders.DataFolder, "Lab2.sysconf")));
                }
            }
        }

        [Fact]
        public void ExitIsRefusedWhileNoConfigurationIsActiveAndNewAsksToSaveChanges()
        {
            using (new InstalledFolders(emptyData: true))
            using (MainForm main = Start())
            {
                // Cancel starts false; the closing handler must set it while no configuration is
                // active.
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                using (var dialogs = new Dialogs())
                {
                    Ui.Call(main, "MainForm_FormClosing", main, closing);
                    Assert.Equal("No system configuration has been activated.", dialogs.Said.Single());
                }
                Assert.True(closing.Cancel);

                OpenNew(main);
                // With ShowNotSavedWarning true, the next New must ask about unsaved changes, and
                // pressing No must show exactly one message.
                main.ShowNotSavedWarning = true;
                using (var dialogs = new Dialogs(Dialogs.Press("No")))
                {
                    Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
                    Assert.Single(dialogs.Said);
                }

                using (var dialogs = new Dialogs())
                {
                    // The test expects Said to hold the about form's name rather than message
                    // text.
                    Ui.Call(main, "rbnBtnAbout_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "frmAboutUsConfig" }, dialogs.Said);
                }
            }
        }
    }
}
