/*
 * Tests CoreMain's main form and its project, method, status, error, performance and about windows
 * against a data folder with a simulated autosampler and detector. CoreMainSupport writes the
 * configuration, project and method files, resets cached singletons by reflection, and pumps the
 * Windows Forms message loop so timers and posted work run; it also calls private handlers by
 * name. Modals runs a timer that answers any modal window opened meanwhile and records message box
 * text, so handlers that block on a dialog return. CoreMainWindow is a class fixture: one
 * frmCoreMain serves every CoreMainTests test, so they share one project folder, while
 * CoreMainStartupTests build their own folders. WriteData and RereadDrivers must run before
 * frmCoreMain is constructed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BusinessLayer;
using C1.Win.C1Ribbon;
using CoreMain;
using CoreMain.InterfaceDefinitions;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
    /// <summary>Sets up the data folder of an active configuration with the simulated devices and drives CoreMain's forms.</summary>
    internal static class CoreMainSupport
    {
        /// <summary>
        /// Device GUID used in "GUID:instance" device strings; the tests rely on it being the
        /// autosampler's driver, and listing it twice is what makes start-up report two
        /// autosamplers.
        /// </summary>
        public const string Sampler = "B6A70DF2-3FF6-46A7-B77A-E6B7CE7B6862";
        /// <summary>
        /// Device GUID used in "GUID:instance" device strings; the tests rely on it loading as
        /// "Simulated Detector".
        /// </summary>
        public const string Detector = "BA2D884F-5143-43E0-B363-4552126DCC0F";
        /// <summary>
        /// Wide enough to reach private and static members, since the tests read fields and call
        /// handlers that are not public.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>An active configuration "Lab" of the given devices ("GUID:instance") and the project P1 with method M1.</summary>
        public static void WriteData(string dataFolder, params string[] devices)
        {
            // The name Lab must match the Lab.sysconf written next; deleting this file is how the
            // startup test removes the active configuration.
            File.WriteAllText(Path.Combine(dataFolder, "System.active"), "<?xml version=\"1.0\"?>\n<Active>Lab</Active>");
            // Each device string is split on ':', so "GUID:1" gives Guid="GUID" instance="1"; a
            // string without ':' throws IndexOutOfRangeException at [1], and no devices give an
            // empty SystemConfiguration.
            File.WriteAllText(Path.Combine(dataFolder, "Lab.sysconf"), "<?xml version=\"1.0\"?><SystemConfiguration>" +
                string.Concat(devices.Select(d => "<DeviceConfiguration Guid=\"" + d.Split(':')[0] + "\" instance=\"" + d.Split(':')[1] + "\"><X/></DeviceConfiguration>")) + "</SystemConfiguration>");
            // CurrentProject P1 makes P1 the open project at start, which is why the tests find P1
            // current and cannot rename or delete it.
            File.WriteAllText(Path.Combine(dataFolder, "ApplicationSettings.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"CurrentProject\" value=\"P1\" /><add key=\"FormState\" value=\"Normal\" /><add key=\"Location\" value=\"0,0,1200,850\" /></appSettings></configuration>");
            // Only the path is built here; the loop below creates the Methods folder along with
            // Runtables and Results.
            string methods = Path.Combine(dataFolder, "ProjectRoot", "P1", "Methods");
            foreach (string sub in new[] { "Methods", "Runtables", "Results" })
                Directory.CreateDirectory(Path.Combine(dataFolder, "ProjectRoot", "P1", sub));
            // One DeviceMethod per configured device with the same GUID and instance, so M1 covers
            // each device of the configuration.
            File.WriteAllText(Path.Combine(methods, "M1.method"), "<?xml version=\"1.0\"?><Method><SystemMethod>" +
                string.Concat(devices.Select(d => "<DeviceMethod Guid=\"" + d.Split(':')[0] + "\" Instance=\"" + d.Split(':')[1] + "\"><X/></DeviceMethod>")) + "</SystemMethod></Method>");
        }

        /// <summary>Makes the next use of DriverFinder.Instance read the installed drivers again.</summary>
        public static void RereadDrivers()
        {
            // Replaces the private static lazy singleton with a fresh Lazy whose factory calls the
            // non-public constructor (the true argument), so the next access to Instance builds a
            // new finder instead of reusing one built earlier.
            typeof(DriverFinder).GetField("instance", Any).SetValue(null, new Lazy<DriverFinder>(() => (DriverFinder)Activator.CreateInstance(typeof(DriverFinder), true)));
        }

        /// <summary>
        /// The do-while runs DoEvents at least once even for 0 ms; the default 100 ms gives about
        /// ten rounds of pumping and 10 ms sleeps.
        /// </summary>
        public static void Pump(int milliseconds = 100)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        /// <summary>
        /// The condition is checked before each 50 ms pump; at the timeout it returns without
        /// failing, so the assertion that follows reports what went wrong.
        /// </summary>
        public static void PumpUntil(Func<bool> done, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end) Pump(50);
        }

        /// <summary>
        /// A Type target means a static method, invoked with a null instance. The first method with
        /// that name and parameter count is chosen, so overloads of equal count are not told apart;
        /// no match throws from First. Returns the method's result, null for void.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = (target as Type ?? target.GetType()).GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length);
            return info.Invoke(target is Type ? null : target, args);
        }

        /// <summary>
        /// Depth first, each control before its own children; the parent itself is not yielded.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child)) yield return grandChild;
            }
        }

        public static void Click(Form form, string caption)
        {
            // The '&' mnemonic marker is stripped, so "&OK" matches "OK"; no such button throws.
            All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == caption).PerformClick();
        }

        public static string Read(string path)
        {
            // An absent file gives an empty string instead of throwing.
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }

    /// <summary>
    /// Answers the modal windows that open while it lives: a message box (its text is kept) with
    /// Yes or OK, any other window with the action given for its type, else it is closed.
    /// </summary>
    internal sealed class Modals : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
        /// inside a ShowDialog's own modal loop, so it can answer a dialog while the test is
        /// blocked in the call that opened it.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Keyed by form type name; the key "FileDialog" stands for forms of type DialogForm.
        /// </summary>
        private readonly Dictionary<string, Func<Form, bool>> actions = new Dictionary<string, Func<Form, bool>>();
        /// <summary>
        /// One entry per message box, its label texts joined with spaces, in the order the boxes
        /// were answered.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        public Modals()
        {
            timer.Tick += delegate
            {
                // The open forms are copied with ToList because clicking or closing changes
                // Application.OpenForms during the loop; only modal, visible forms are touched,
                // and any type with no action and no special case is closed.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    string type = form.GetType().Name;
                    if (type == "SHMessageBox")
                    {
                        // Read before answering, since the click closes the box.
                        Messages.Add(string.Join(" ", CoreMainSupport.All(form).OfType<Label>().Select(l => l.Text)));
                        // A visible Yes is preferred, so confirmations are always accepted;
                        // otherwise the first visible button, such as OK on a single-button box,
                        // is pressed.
                        Button answer = CoreMainSupport.All(form).OfType<Button>().Where(b => b.Visible).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes")
                                        ?? CoreMainSupport.All(form).OfType<Button>().First(b => b.Visible);
                        answer.PerformClick();
                    }
                    else if (actions.ContainsKey(type))
                    {
                        // An action returning false stays and runs again on the next tick, 100 ms
                        // later; true removes it, so a later window of that type is closed unless
                        // On registers an action again.
                        if (actions[type](form)) actions.Remove(type);
                    }
                    else if (type == "DialogForm" && actions.ContainsKey("FileDialog"))
                    {
                        // File dialogs appear as DialogForm windows and are served by the action
                        // stored under "FileDialog".
                        if (actions["FileDialog"](form)) actions.Remove("FileDialog");
                    }
                    else form.Close();
                }
            };
            // Starts at construction, so a Modals must exist before the call that opens the
            // dialog.
            timer.Start();
        }

        /// <summary>The action runs on each tick while a window of that type is open, until it returns true.</summary>
        public Modals On(string type, Func<Form, bool> action)
        {
            // Replaces any earlier action for that type; returning this lets calls chain, as in
            // new Modals().ProjectName("P2").
            actions[type] = action;
            return this;
        }

        /// <summary>Types the name into a file dialog and presses its Save button.</summary>
        public Modals SaveAs(string path)
        {
            return On("FileDialog", form =>
            {
                // The exact ComboBox type whose text has no "(*." is taken as the name box, which
                // skips the file-type filter box showing patterns such as "(*.csv)".
                Control name = CoreMainSupport.All(form).First(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("(*."));
                name.Text = path;
                CoreMainSupport.All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                return true;
            });
        }

        /// <summary>Fills the project name of a frmCreateProject dialog and presses OK.</summary>
        public Modals ProjectName(string name)
        {
            return On("frmCreateProject", form =>
            {
                // Reached by control name because the dialog's fields are not public.
                CoreMainSupport.All(form).First(c => c.Name == "txtProjectName").Text = name;
                CoreMainSupport.Click(form, "OK");
                return true;
            });
        }

        /// <summary>
        /// Stopping the timer leaves any window that opens afterwards unanswered.
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>CoreMain started once on an active configuration with the simulated autosampler and detector.</summary>
    public sealed class CoreMainWindow : IDisposable
    {
        /// <summary>
        /// Supplies the DataFolder the configuration is written into; disposed last in Dispose.
        /// </summary>
        internal readonly InstalledFolders Folders = new InstalledFolders(true);
        public readonly frmCoreMain Main;

        public CoreMainWindow()
        {
            // Mono's file dialog starts on the desktop folder and refuses any path without it.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            // One autosampler and one detector, each instance 1, which gives the ribbon group
            // names ending in ":1" that the tests look up.
            CoreMainSupport.WriteData(Folders.DataFolder, CoreMainSupport.Sampler + ":1", CoreMainSupport.Detector + ":1");
            // Must precede new frmCoreMain so the drivers are read for this data folder.
            CoreMainSupport.RereadDrivers();
            // Clearing the private static instance makes the form build a new controller over this
            // configuration instead of reusing an existing one.
            typeof(SystemController).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // Answers any dialog that start-up raises, so the constructor and Show do not block.
            using (new Modals())
            {
                Main = new frmCoreMain();
                Main.Show();
                // All is true on an empty table, so the row count check keeps the wait going until
                // both devices are loaded; it then waits up to 10 s for every DeviceStatus to
                // contain Idle.
                CoreMainSupport.PumpUntil(() => SystemController.Controllers.Rows.Cast<DataRow>().All(r => Convert.ToString(r["DeviceStatus"]).Contains("Idle")) && SystemController.Controllers.Rows.Count == 2);
            }
        }

        /// <summary>
        /// Where WriteData put project P1 and where the tests create and check further projects.
        /// </summary>
        public string ProjectRoot => Path.Combine(Folders.DataFolder, "ProjectRoot");

        public void Dispose()
        {
            using (new Modals())
            {
                // Other open forms are disposed first, and the surrounding Modals answers any
                // confirmation raised while closing Main.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Main).ToList()) form.Dispose();
                Main.Close();
                Main.Dispose();
            }
            // Cleared again so a later test class starts without this fixture's controller.
            typeof(SystemController).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Folders.Dispose();
        }
    }

    /// <summary>
    /// xUnit builds this class once per test but the CoreMainWindow fixture once per class, so
    /// every test here drives the same main form and project folder.
    /// </summary>
    public class CoreMainTests : IClassFixture<CoreMainWindow>
    {
        private readonly CoreMainWindow window;

        public CoreMainTests(CoreMainWindow window)
        {
            this.window = window;
        }

        /// <summary>
        /// Pumping lets the form's load handling run before the test reads its tree and grid.
        /// </summary>
        private frmViewProjects ViewProjects()
        {
            var view = (frmViewProjects)FormFactory.ShowForms("frmViewProjects", window.Main);
            CoreMainSupport.Pump();
            return view;
        }

        /// <summary>
        /// Projects are looked up by node key, folders by node text; a missing folder throws. The
        /// selection set here is what the view's project handlers act on.
        /// </summary>
        private TreeNode Node(string project, string folder = null)
        {
            TreeNode node = window.Main.trvError.Nodes[project];
            if (folder != null) node = node.Nodes.Cast<TreeNode>().First(n => n.Text == folder);
            window.Main.trvError.SelectedNode = node;
            return node;
        }

        /// <summary>Right-clicks a project node as the tree reports it and gives the menu the node gets.</summary>
        private ContextMenu RightClick(frmViewProjects view, string project)
        {
            // The mouse handler is called with a right-button event directly; it attaches to the
            // node the menu that is returned.
            TreeNode node = window.Main.trvError.Nodes[project];
            CoreMainSupport.Call(view, "frmViewProjectsProjectNodeMouseClickEvent", view, new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0));
            return node.ContextMenu;
        }

        /// <summary>
        /// Checks what start-up built: both controller rows, one Direct Control group per device,
        /// and the current project P1.
        /// </summary>
        [Fact]
        public void StartLoadsTheDevicesPlugInsAndTheirRibbonGroups()
        {
            DataRow[] rows = SystemController.Controllers.Rows.Cast<DataRow>().ToArray();
            // Names are sorted so the order the devices load in does not matter.
            Assert.Equal(new[] { "Simulated Autosampler", "Simulated Detector" }, rows.Select(r => (string)r["DeviceName"]).OrderBy(n => n));
            Assert.All(rows, r => Assert.IsAssignableFrom<IController>(r["DeviceController"]));
            RibbonTab directControl = window.Main.rbnCoreMain.Tabs["rbnTabDirectControl"];
            Assert.NotNull(directControl.Groups["grpSimulated Autosampler:1"]);
            Assert.NotNull(directControl.Groups["grpSimulated Detector:1"]);
            // The Status group of the queue tab holds one item per configured device, two here.
            Assert.Equal(2, window.Main.rbnCoreMain.Tabs["rbnTabQueue"].Groups.Cast<RibbonGroup>().First(g => g.Text == "Status").Items.Count);
            Assert.True(window.Main.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5);
            Assert.Equal("P1", window.Main.CurrentProjectName);
            Assert.Contains("P1", Ui.Field<RibbonButton>(window.Main, "butCurrentProject").Text);
        }

        [Fact]
        public void ProjectsAreCreatedSelectedSavedAsRenamedAndDeleted()
        {
            frmViewProjects view = ViewProjects();
            string root = window.ProjectRoot;
            // The ProjectName action answers the first frmCreateProject and is then removed, so
            // each later step registers the next name before the dialog opens.
            using (var modals = new Modals().ProjectName("P2"))
            {
                CoreMainSupport.Call(view, "frmViewProjectsCreateNewProject", view, EventArgs.Empty);
                Assert.All(new[] { "Methods", "Runtables", "Results" }, sub => Assert.True(Directory.Exists(Path.Combine(root, "P2", sub))));
                Assert.True(window.Main.trvError.Nodes.ContainsKey("P2"));

                // Opening P2 then P1 checks the selection is written to the settings, and leaves
                // P1 current for the other tests.
                Node("P2");
                CoreMainSupport.Call(view, "frmViewProjectsOpenProject", view, EventArgs.Empty);
                Assert.Equal("P2", GeneralFunctions.GetAppConfig("CurrentProject"));
                Node("P1");
                CoreMainSupport.Call(view, "frmViewProjectsOpenProject", view, EventArgs.Empty);
                Assert.Equal("P1", Utils.GetCurrentProject());

                // A method file in P2 lets the copies and renames below be checked by file.
                File.WriteAllText(Path.Combine(root, "P2", "Methods", "A.method"), "<Method/>");
                modals.ProjectName("P3");
                Node("P2");
                // Save As copies the selected project to the new name and keeps the source.
                CoreMainSupport.Call(view, "frmViewProjectsSaveAsProject", view, EventArgs.Empty);
                Assert.True(File.Exists(Path.Combine(root, "P3", "Methods", "A.method")));
                Assert.True(Directory.Exists(Path.Combine(root, "P2")));

                modals.ProjectName("P4");
                Node("P3");
                // Edit renames: P3's files move to P4 and P3 disappears.
                CoreMainSupport.Call(view, "frmViewProjectsEditProject", view, EventArgs.Empty);
                Assert.True(File.Exists(Path.Combine(root, "P4", "Methods", "A.method")));
                Assert.False(Directory.Exists(Path.Combine(root, "P3")));

                Node("P4");
                CoreMainSupport.Call(view, "frmViewProjectsDeleteProject", view, EventArgs.Empty);
                Assert.False(Directory.Exists(Path.Combine(root, "P4")));
                // The delete confirmation was answered Yes by Modals and its text kept.
                Assert.Contains(modals.Messages, m => m.Contains("Are you sure"));

                // The project menu acts on the project right-clicked while a folder node is selected.
                modals.ProjectName("P5");
                Node("P1", "Methods");
                // With a folder of P1 selected, the right-clicked P2 is copied, not P1.
                RightClick(view, "P2").MenuItems["Save As"].PerformClick();
                Assert.True(File.Exists(Path.Combine(root, "P5", "Methods", "A.method")));
                modals.ProjectName("P6");
                Node("P1", "Methods");
                RightClick(view, "P5").MenuItems["Rename"].PerformClick();
                Assert.True(Directory.Exists(Path.Combine(root, "P6")) && !Directory.Exists(Path.Combine(root, "P5")));
            }
        }

        [Fact]
        public void TheActiveProjectIsNeitherRenamedNorDeletedAndANameIsNotTakenTwice()
        {
            frmViewProjects view = ViewProjects();
            // An existing folder that the create dialog must refuse as a name.
            Directory.CreateDirectory(Path.Combine(window.ProjectRoot, "Taken"));
            using (var modals = new Modals().ProjectName("Taken"))
            {
                Node("P1");
                // P1 is current, so both rename and delete are refused by message boxes and P1
                // stays.
                CoreMainSupport.Call(view, "frmViewProjectsEditProject", view, EventArgs.Empty);
                CoreMainSupport.Call(view, "frmViewProjectsDeleteProject", view, EventArgs.Empty);
                Assert.Contains("Cannot rename an active project.", modals.Messages);
                Assert.Contains("Cannot delete an open project.", modals.Messages);
                Assert.True(Directory.Exists(Path.Combine(window.ProjectRoot, "P1")));

                // Shown modeless, so Modals does not touch it and the test fills it; the refusal
                // it raises is a modal message box that Modals records.
                var create = new frmCreateProject();
                create.Show();
                CoreMainSupport.All(create).First(c => c.Name == "txtProjectName").Text = "Taken";
                CoreMainSupport.Click(create, "OK");
                // Long enough for the 100 ms timer to answer the message box.
                CoreMainSupport.Pump(300);
                Assert.Contains("The project 'Taken' already exists.", modals.Messages);
                create.Dispose();
            }
        }

        [Fact]
        public void AMethodIsCopiedFromOneProjectAndPastedIntoAnother()
        {
            // A project with only a Methods folder as the paste target.
            Directory.CreateDirectory(Path.Combine(window.ProjectRoot, "Target", "Methods"));
            frmViewProjects view = ViewProjects();
            // Reads the project root again so the new Target project appears in the tree.
            view.TheProjectTreePopulation.GetProjects(Path.Combine(window.Folders.DataFolder, "ProjectRoot"));
            using (new Modals())
            {
                TreeNode methods = Node("P1", "Methods");
                // Fills the grid with P1's methods; row 0 is the header, so Select(1, 1) picks the
                // first method, M1.
                CoreMainSupport.Call(view, "FillFlexGrid", methods.FullPath, "Methods");
                var grid = Ui.Field<C1.Win.C1FlexGrid.C1FlexGrid>(view, "flxGrdProjectDetails");
                grid.Select(1, 1);
                CoreMainSupport.Call(view, "frmViewProjectsCopyMethodFromProject", view, EventArgs.Empty);
                Node("Target", "Methods");
                CoreMainSupport.Call(view, "frmViewProjectsPasteMethodToProject", view, EventArgs.Empty);
            }
            // Pasting into Target's Methods folder copies the file under its own name.
            Assert.True(File.Exists(Path.Combine(window.ProjectRoot, "Target", "Methods", "M1.method")));
        }

        [Fact]
        public void TheMethodTabListsTheProjectsMethodsAndDeletesOne()
        {
            string spare = Path.Combine(window.ProjectRoot, "P1", "Methods", "Spare.method");
            // Written before RefreshView so the grid lists it next to M1.
            File.WriteAllText(spare, "<Method/>");
            var methods = (FrmMethods)FormFactory.ShowForms("FrmMethods", window.Main);
            CoreMainSupport.Call(methods, "RefreshView");
            CoreMainSupport.Pump();
            var grid = Ui.Field<C1.Win.C1FlexGrid.C1FlexGrid>(methods, "flxGrdProjectDetails");
            // Rows from 1 skip the header, so the grid row of a name is its list index plus 1.
            var names = Enumerable.Range(1, grid.Rows.Count - 1).Select(r => Convert.ToString(grid[r, "Name"])).ToList();
            Assert.Contains("M1", names);
            using (var modals = new Modals())
            {
                grid.Select(names.IndexOf("Spare") + 1, 1);
                CoreMainSupport.Call(methods, "DeleteMethodClick", methods, EventArgs.Empty);
                // Modals answered the confirmation Yes, so the file is removed.
                Assert.Contains("Are you sure you want to delete Spare?", modals.Messages);
            }
            Assert.False(File.Exists(spare));
            methods.Close();
        }

        [Fact]
        public void TheStatusDialogShowsEachDevicesStatusFromTheTimer()
        {
            // One tab per device, named with the device name and instance.
            frmInstrumentStatusDialog dialog = window.Main.InstrumentStatusDialog;
            dialog.Show();
            CoreMainSupport.Pump(300);
            TabControl tabs = CoreMainSupport.All(dialog).OfType<TabControl>().First();
            Assert.Equal(new[] { "Simulated Autosampler:1", "Simulated Detector:1" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
            Label heading = CoreMainSupport.All(tabs.TabPages[0]).OfType<Label>().First();
            // The first label of a tab shows the status, filled by the dialog's timer; the wait
            // allows for the first ticks.
            CoreMainSupport.PumpUntil(() => heading.Text == "Idle");
            Assert.Equal("Idle", heading.Text);
            Assert.True(heading.Visible);
            dialog.Hide();
        }

        [Fact]
        public void ADeviceErrorOpensTheErrorWindowAndResetInitialisesTheDevicesAgain()
        {
            DataRow row = SystemController.Controllers.Rows.Cast<DataRow>().First(r => (string)r["DeviceName"] == "Simulated Detector");
            var controller = (IController)row["DeviceController"];
            // Prepare without run data puts the detector into error, which opens
            // frmShowDeviceError.
            controller.Prepare();
            // Application.OpenForms is indexed by form name.
            CoreMainSupport.PumpUntil(() => Application.OpenForms["frmShowDeviceError"] != null);
            var error = (frmShowDeviceError)Application.OpenForms["frmShowDeviceError"];
            Assert.NotNull(error);
            Assert.Contains("Prepare received without run data", error.DetailedStatus);
            error.Close();

            // Reset initialises the devices again; the wait ends once the detector's status XML
            // reports Idle.
            CoreMainSupport.Call(window.Main, "BtnResetClick", window.Main, EventArgs.Empty);
            CoreMainSupport.PumpUntil(() => controller.GetStatus.Contains("Idle"));
            Assert.Contains("<DeviceStatus>Idle</DeviceStatus>", controller.GetStatus);
        }

        [Fact]
        public void DirectControlOpensTheDevicesModuleAndFeedsItTheStatus()
        {
            RibbonGroup group = window.Main.rbnCoreMain.Tabs["rbnTabDirectControl"].Groups["grpSimulated Autosampler:1"];
            var button = (RibbonButton)group.Items["butSimulated Autosampler:1"];
            string shown = null, title = null;
            // The action reads the status label on every tick and returns false until it reads
            // Idle, keeping the dialog open; title and shown keep the last values read.
            using (new Modals().On("frmDirectControlDialog", form =>
            {
                var dialog = (frmDirectControlDialog)form;
                title = dialog.Text;
                shown = CoreMainSupport.All(dialog).OfType<Label>().First().Text;
                if (shown != "Idle") return false;
                dialog.Close();
                return true;
            }))
            {
                // The ribbon button is the sender, as when it is clicked.
                CoreMainSupport.Call(window.Main, "ButSubItemClick", button, EventArgs.Empty);
            }
            Assert.Equal("Simulated Autosampler - Status monitor", title);
            Assert.Equal("Idle", shown);

            // The status ticks give the group a transparent colour while the device has no error;
            // its caption, the device's name, stays readable.
            window.Main.rbnCoreMain.SelectedTab = window.Main.rbnCoreMain.Tabs["rbnTabDirectControl"];
            // Runs one status update directly instead of waiting for the timer.
            window.Main.CompleteStatusUpdate();
            CoreMainSupport.Pump();
            // The ribbon group is drawn as a GroupBox with the group's text; a nonzero alpha means
            // its caption is not transparent.
            GroupBox box = CoreMainSupport.All(window.Main.rbnCoreMain).OfType<GroupBox>().First(b => b.Text == group.Text);
            Assert.NotEqual(0, box.ForeColor.A);
        }

        [Fact]
        public void ThePerformanceCounterFiltersResetsAndExportsCsv()
        {
            // One sample row with an Error status is written to the performance log, giving the
            // single entry the list shows.
            var samples = new DataTable("Batch1");
            samples.Columns.Add("Sample ID");
            samples.Columns.Add("Method");
            samples.Columns.Add("Status");
            samples.Rows.Add("001", "M1", "Error");
            PerformanceLog.WriteSampleDetailsToFile(samples.Rows[0], "Error", "Pump failed");
            var counter = new frmPerformanceCounter();
            counter.Show();
            CoreMainSupport.Pump();
            var list = Ui.Field<ListView>(counter, "performanceListView");
            Assert.Single(list.Items);
            // Sub-item 4 is the method column.
            Assert.Equal("M1", list.Items[0].SubItems[4].Text);

            Ui.Field<CheckBox>(counter, "cbxShowFrom").Checked = true;
            // A start date of tomorrow filters out today's entry; Reset brings it back.
            Ui.Field<C1.Win.C1Input.C1DateEdit>(counter, "dateFrom").Value = DateTime.Today.AddDays(1);
            CoreMainSupport.Call(counter, "ButShowClick", counter, EventArgs.Empty);
            Assert.Empty(list.Items);
            CoreMainSupport.Call(counter, "ButResetClick", counter, EventArgs.Empty);
            Assert.Single(list.Items);

            // A unique temporary name so runs do not collide; the file is deleted after reading.
            string csv = Path.Combine(Path.GetTempPath(), "perf-" + Guid.NewGuid().ToString("N") + ".csv");
            using (new Modals().SaveAs(csv))
                CoreMainSupport.Call(counter, "ButExportClick", counter, EventArgs.Empty);
            string[] lines = File.ReadAllLines(csv);
            File.Delete(csv);
            Assert.StartsWith("Date", lines[0]);
            Assert.Contains("Pump failed", lines[1]);
            counter.Dispose();
        }

        [Fact]
        public void TheErrorLogViewerFiltersByProjectAndDateAndExportsXls()
        {
            // Starts from an empty log, so exactly one entry is written here.
            File.Delete(Path.Combine(window.Folders.DataFolder, "ErrorLog.xml"));
            ErrorLog.WriteErrorToFile("first", "CoreMain", "M.A");
            // Appends a second, older entry for project Old by editing the XML, giving the grid a
            // header and two rows.
            File.WriteAllText(Path.Combine(window.Folders.DataFolder, "ErrorLog.xml"), CoreMainSupport.Read(Path.Combine(window.Folders.DataFolder, "ErrorLog.xml"))
                .Replace("</ErrorLog>", "<Error><ID>2</ID><Date>2012-10-05</Date><Time>10:00:00</Time><Application>CoreMain</Application><Method>M.B</Method><Project>Old</Project><Message>second</Message></Error></ErrorLog>"));
            // Created so that Old exists as a project.
            Directory.CreateDirectory(Path.Combine(window.ProjectRoot, "Old"));
            var viewer = new frmErrorViewer();
            viewer.Show();
            CoreMainSupport.Pump();
            var grid = Ui.Field<C1.Win.C1FlexGrid.C1FlexGrid>(viewer, "flxErrorViewer");
            Assert.Equal(3, grid.Rows.Count);

            var projects = Ui.Field<CustomUIControls.SHComboBox>(viewer, "cbxDateCriteria");
            projects.SelectedIndex = projects.Items.IndexOf("Old");
            CoreMainSupport.Call(viewer, "ButShowClick", viewer, EventArgs.Empty);
            // Filtering by Old leaves the header and the older entry.
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("second", Convert.ToString(grid[1, "Message"]));

            // Index 0 drops the project filter; a start date of today keeps only the entry written
            // today.
            projects.SelectedIndex = 0;
            Ui.Field<CheckBox>(viewer, "cbxShowFrom").Checked = true;
            Ui.Field<C1.Win.C1Input.C1DateEdit>(viewer, "dateFrom").Value = DateTime.Today;
            CoreMainSupport.Call(viewer, "ButShowClick", viewer, EventArgs.Empty);
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("first", Convert.ToString(grid[1, "Message"]));

            string xls = Path.Combine(Path.GetTempPath(), "errors-" + Guid.NewGuid().ToString("N") + ".xls");
            string again = Path.Combine(Path.GetTempPath(), "errors-" + Guid.NewGuid().ToString("N") + ".xls");
            using (new Modals().SaveAs(xls))
                CoreMainSupport.Call(viewer, "ButExportClick", viewer, EventArgs.Empty);
            Assert.True(new FileInfo(xls).Length > 0);
            // A second export writes the same columns.
            using (new Modals().SaveAs(again))
                CoreMainSupport.Call(viewer, "ButExportClick", viewer, EventArgs.Empty);
            // Compares only the header lines of the two exports.
            Assert.Equal(File.ReadAllLines(xls)[0], File.ReadAllLines(again)[0]);
            File.Delete(xls);
            File.Delete(again);
            viewer.Dispose();
        }

        [Fact]
        public void AboutNamesTheProgramAndTheInstalledDrivers()
        {
            using (var about = new FrmAboutUs())
            {
                // Joins the text of every control, so a name shown in any label or box is found.
                string text = string.Join(" ", CoreMainSupport.All(about).Select(c => c.Text));
                Assert.Contains("Instrument Control", text);
                Assert.Contains("Simulated Autosampler", text);
            }
        }

        [Theory]
        [InlineData("<Status><DeviceStatus>Running</DeviceStatus><Log/></Status>", "Running")]
        [InlineData("<Status><ErrorDescription>x</ErrorDescription></Status>", "")]
        [InlineData("", "")]
        public void TheControllersStateIsReadFromTheDeviceStatusElement(string statusXml, string state)
        {
            // Static method, so Call is given the type; a status without a DeviceStatus element
            // and an empty string both give "".
            Assert.Equal(state, CoreMainSupport.Call(typeof(frmCoreMain), "GetTheDeviceStatus", statusXml));
        }
    }

    /// <summary>
    /// Each test builds its own folders and main form, without the shared fixture.
    /// </summary>
    public class CoreMainStartupTests
    {
        [Fact]
        public void StartRefusesWithoutAnActiveConfiguration()
        {
            using (var folders = new InstalledFolders(true))
            {
                CoreMainSupport.WriteData(folders.DataFolder, CoreMainSupport.Detector + ":1");
                // Leaves the device files but no active configuration.
                File.Delete(Path.Combine(folders.DataFolder, "System.active"));
                // The status dialog built in the constructor reads the configuration before Load's check.
                Exception refusal = Assert.ThrowsAny<Exception>(() => new frmCoreMain());
                Assert.Equal("Please select a device configuration first.", refusal.Message);
                // Closes the splash screen before the next test starts.
                SplashScreenSpace.SplashScreen.CloseSplashScreen();
            }
        }

        [Theory]
        [InlineData("is configured but the driver is damaged or not installed", "0A1B2C3D-4E5F-4A6B-8C7D-9E0F1A2B3C4D:1")]
        [InlineData("two or more autosamplers", CoreMainSupport.Sampler + ":1", CoreMainSupport.Sampler + ":2")]
        public void StartRefusesAConfigurationWithoutItsDriverOrWithTwoAutosamplers(string message, params string[] devices)
        {
            // The Modals records the refusal message box and closes it, so start-up can go on to
            // close the form.
            using (var folders = new InstalledFolders(true))
            using (var modals = new Modals())
            {
                CoreMainSupport.WriteData(folders.DataFolder, devices);
                // Drivers are read again for this folder's configuration before the form is built.
                CoreMainSupport.RereadDrivers();
                var main = new frmCoreMain();
                main.Show();
                // Waits up to 5 s for the refusing form to close or hide.
                CoreMainSupport.PumpUntil(() => main.IsDisposed || !main.Visible, 5000);
                Assert.Contains(modals.Messages, m => m.Contains(message));
                Assert.True(main.IsDisposed || !main.Visible);
                // The refused configuration left no controller rows.
                Assert.Equal(0, SystemController.Controllers.Rows.Count);
                main.Dispose();
            }
        }
    }
}
