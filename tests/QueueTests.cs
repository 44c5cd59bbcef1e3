/*
 * Runs CoreMain's queue on simulated devices and checks how submitted run tables move samples
 * through their statuses. It also checks the result files, logs and HTML those samples leave, and
 * how the ribbon buttons and grid menus change the queue. One QueueWindow fixture is shared by all
 * tests in QueueTests: it patches the autosampler's driver info, writes method M1 and opens the
 * queue window once. Each test's constructor calls Reset, so every test starts from an empty,
 * paused queue. The Results folder, logs and run counter still carry over between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using CoreMain;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
    /// <summary>
    /// CoreMain on the simulated devices with its queue window open. The autosampler's driver
    /// info asks for one sample confirmed ahead, so Stop has samples to run out; the method M1
    /// runs a sample in about half a second.
    /// </summary>
    public sealed class QueueWindow : IDisposable
    {
        /// <summary>
        /// A field initializer, so the window and its folders exist before the constructor patches
        /// the driver info.
        /// </summary>
        public readonly CoreMainWindow Window = new CoreMainWindow();
        public readonly frmQueue Queue;

        public QueueWindow()
        {
            string info = Path.Combine(Window.Folders.DriverFolder, "SimulatedAutosampler.driverinfo");
            // The Replace changes nothing unless the file holds exactly that AheadSamples element.
            // Drivers are reread afterwards so the edited value is the one used.
            File.WriteAllText(info, File.ReadAllText(info).Replace("<AheadSamples>0</AheadSamples>", "<AheadSamples>1</AheadSamples>"));
            CoreMainSupport.RereadDrivers();
            // M1 gives the autosampler a draw speed of 100 and no wash cycles, and the detector a
            // 0.5 s run time, which the log check later expects.
            File.WriteAllText(Path.Combine(Window.ProjectRoot, "P1", "Methods", "M1.method"), "<SystemMethod>" +
                "<DeviceMethod Guid=\"" + CoreMainSupport.Sampler + "\" Instance=\"1\"><AutosamplerMethod><DrawSpeed>100</DrawSpeed><WashCycles>0</WashCycles></AutosamplerMethod></DeviceMethod>" +
                "<DeviceMethod Guid=\"" + CoreMainSupport.Detector + "\" Instance=\"1\"><DetectorMethod><RunTime>0.5</RunTime></DetectorMethod></DeviceMethod></SystemMethod>");
            // Opened through the form factory with the main window passed in, then pumped so the
            // window is up before any test runs.
            Queue = (frmQueue)FormFactory.ShowForms("frmQueue", Window.Main);
            CoreMainSupport.Pump();
        }

        public frmCoreMain Main => Window.Main;
        public string Results => Path.Combine(Window.ProjectRoot, "P1", "Results");

        /// <summary>A run table of one sample per result prefix, in the layout frmRunTable saves.</summary>
        public void WriteRunTable(string name, params string[] prefixes)
        {
            // Sample element names are XML-encoded column names: _x0020_ stands for a space and
            // _x0028_ and _x0029_ for parentheses, as in Sample ID. Positions run A1, A2 and so on
            // by index. A prefix starting with Bad gets Z9 instead, which the device error test
            // expects the simulated autosampler to fail on.
            File.WriteAllText(Path.Combine(Window.ProjectRoot, "P1", "Runtables", name + ".runtable"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><RunTable><RunTableData>" +
                "<DeviceData Guid=\"" + CoreMainSupport.Sampler + "\" Instance=\"1\"><AutosamplerRunTable><plateType>96 well plate</plateType></AutosamplerRunTable></DeviceData>" +
                "</RunTableData><Samples>" + string.Concat(prefixes.Select((p, i) => "<Sample><Method>M1</Method><ResultFilePrefix>" + p + "</ResultFilePrefix><Sample_x0020_ID>ID" + p +
                "</Sample_x0020_ID><Injection_x0020_volume_x0020__x0028_ul_x0029_>5</Injection_x0020_volume_x0020__x0028_ul_x0029_><Sample_x0020_position>" + (p.StartsWith("Bad") ? "Z9" : "A" + (i + 1)) +
                "</Sample_x0020_position><Plate_x0020_position>1</Plate_x0020_position></Sample>")) + "</Samples></RunTable>");
        }

        /// <summary>Submits a saved run table as frmRunTable's Submit does, answering "start the queue?" if it is asked.</summary>
        public DataTable Submit(string name, bool start, params string[] prefixes)
        {
            WriteRunTable(name, prefixes);
            // Set as for a submission of a saved run table rather than of selected rows, with a
            // fresh helper over an empty hashtable.
            Queue.IsFromSelectedSamples = false;
            Queue.theRunTableCommonFunctions = new RunTableCommonFunctions(new Hashtable());
            // The start argument picks the answer to the "start the queue?" question in case
            // Enqueue asks it.
            using (new Dialogs(Dialogs.Press(start ? "Yes" : "No")))
                Queue.Enqueue(name);
            // Tables lists the oldest first, so the table just queued is the last one.
            return Tables().Last();
        }

        /// <summary>The queued tables, oldest first.</summary>
        public DataTable[] Tables() => Grids().Select(g => (DataTable)g.DataSource).ToArray();

        /// <summary>
        /// Tabs are held newest first, so Reverse gives the oldest first. Each tab's grid is the
        /// first child of its first child.
        /// </summary>
        public C1FlexGrid[] Grids() => Queue.panRuntables.Controls.Cast<Control>().Reverse().Select(tab => (C1FlexGrid)tab.Controls[0].Controls[0]).ToArray();

        /// <summary>Presses a button of the Queue ribbon tab (Start, Stop, Pause, Abort, Up, Down).</summary>
        public void Press(string button)
        {
            Queue.Activate();
            // The ribbon handlers are on the main window and are called by name as
            // But<button>Click. The queue window is activated first, as it would be in front when
            // its tab's buttons are pressed.
            CoreMainSupport.Call(Main, "But" + button + "Click", Main, EventArgs.Empty);
        }

        /// <summary>
        /// Looks for an Idle element in each controller row's status XML. An empty controller table
        /// counts as idle, since All is true for no rows.
        /// </summary>
        public bool AllIdle() => SystemController.Controllers.Rows.Cast<DataRow>().All(r => Convert.ToString(r["DeviceStatus"]).Contains("<DeviceStatus>Idle<"));

        /// <summary>Pauses the queue, waits for idle devices and empties the queue for the next test.</summary>
        public void Reset()
        {
            // Pausing first keeps a new sample from starting while the tabs and tree nodes are
            // cleared.
            Press("Pause");
            CoreMainSupport.PumpUntil(AllIdle);
            Queue.panRuntables.Controls.Clear();
            Main.trvQueue.Nodes[0].Nodes.Clear();
        }

        public void Dispose()
        {
            // The sample sequencer is a BackgroundWorker held in a private field. Its cancellation
            // is requested and waited for, bounded by 3000, before the window is disposed.
            var worker = Ui.Field<BackgroundWorker>(Queue, "sampleSequencer");
            worker.CancelAsync();
            CoreMainSupport.PumpUntil(() => !worker.IsBusy, 3000);
            // The static instance is cleared so it does not point past this fixture's disposed
            // window.
            frmQueue.Instance = null;
            Window.Dispose();
        }
    }

    public class QueueTests : IClassFixture<QueueWindow>
    {
        private readonly QueueWindow q;

        /// <summary>
        /// xUnit builds a new QueueTests instance for each test with the same fixture, so Reset
        /// runs before every test.
        /// </summary>
        public QueueTests(QueueWindow q)
        {
            this.q = q;
            q.Reset();
        }

        private static string[] Statuses(DataTable table) => table.Rows.Cast<DataRow>().Select(r => (string)r["Status"]).ToArray();

        /// <summary>
        /// Waits up to 15000 for the status, then asserts it with all controller statuses in the
        /// message, so a timeout shows what the devices were doing.
        /// </summary>
        private static void WaitFor(DataTable table, int row, string status)
        {
            CoreMainSupport.PumpUntil(() => (string)table.Rows[row]["Status"] == status, 15000);
            Assert.True(status == (string)table.Rows[row]["Status"], "Expected " + status + ", was " + table.Rows[row]["Status"] + "; devices: " +
                string.Join(" | ", SystemController.Controllers.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["DeviceStatus"]))));
        }

        private string Performance() => CoreMainSupport.Read(Path.Combine(q.Window.Folders.DataFolder, "PerformanceLog.xml"));

        /// <summary>
        /// Prefixing "0" makes an empty read parse as 0, while a count such as 12 becomes "012",
        /// still 12.
        /// </summary>
        private int Runs() => int.Parse("0" + CoreMainSupport.Read(Path.Combine(q.Window.Folders.DataFolder, "runs.txt")).Trim());

        [Fact]
        public void ASubmittedRunTableRunsEachSampleThroughTheControllersToItsResultFiles()
        {
            // The run counter is shared with earlier tests, so only an increase of at least two is
            // checked.
            int runs = Runs();
            DataTable table = q.Submit("RT1", true, "R1", "R2");
            var statuses = new List<string>();
            // Subscribed after Submit, so statuses set before this point may be missed; the later
            // check skips everything before Preparing.
            table.ColumnChanged += (s, e) => { if (e.Row == table.Rows[1] && e.Column.ColumnName == "Status") lock (statuses) statuses.Add((string)e.ProposedValue); };
            Assert.Equal(new[] { "RT1" }, q.Main.trvQueue.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            WaitFor(table, 1, "Completed");
            Assert.True(Runs() >= runs + 2);

            var result = new XmlDocument();
            // The queue keeps the name the result was saved under, which is the prefix unless a
            // result of that name exists already.
            Assert.StartsWith("R1", (string)table.Rows[0]["ResultFilePrefix"]);
            result.Load(Path.Combine(q.Results, table.Rows[0]["ResultFilePrefix"] + ".result"));
            Assert.Equal(new[] { "ConfigData", "SystemMethod", "RunTableData", "Sample", "LogData" }, result.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
            Assert.Equal("IDR1", result.SelectSingleNode("/ResultData/Sample/SampleID").InnerText);
            Assert.Equal("A1", result.SelectSingleNode("/ResultData/Sample/Sampleposition").InnerText);
            Assert.Equal(2, result.SelectNodes("/ResultData/SystemMethod/DeviceMethod").Count);
            Assert.Contains("Simulated Detector configuration", result.SelectSingleNode("/ResultData/ConfigData").InnerText);
            Assert.Contains("96 well plate", result.SelectSingleNode("/ResultData/RunTableData").InnerXml);
            // Each log entry as "DeviceName: text", to match against the expected lines.
            string[] log = result.SelectNodes("//LogData/Log").Cast<XmlNode>().Select(l => l.Attributes["DeviceName"].Value + ": " + l.InnerText).ToArray();
            Assert.Equal("System: Preparing all devices", log.First());
            Assert.Contains("Simulated Autosampler: Started sample IDR1: Injecting 5 ul from plate 1, position A1", log);
            Assert.Contains("Simulated Detector: Run of sample IDR1 finished after 0.5 s", log);
            Assert.Equal("System: Run completed", log.Last());
            // R1's result holds only its own sample's log. R2's start is instead expected in the
            // main window's result log, which is read under its sync lock.
            Assert.DoesNotContain(log, l => l.Contains("IDR2"));
            lock (q.Main.ResultFileLogSync)
                Assert.Contains(q.Main.dtResultFileLog.Rows.Cast<DataRow>(), r => (string)r["Log"] == "Started sample IDR2: Injecting 5 ul from plate 1, position A2");
            // In R2's HTML the title element is followed by a line break and then the prefix; the
            // \n is turned into the platform newline before matching.
            Assert.Contains("<title>\nR2".Replace("\n", Environment.NewLine), File.ReadAllText(Path.Combine(q.Results, table.Rows[1]["ResultFilePrefix"] + ".htm")));

            // Between its result file and Completed a sample is in the post-run state that the
            // queue's styling and double-click look for, and its result can be opened then.
            lock (statuses) Assert.Equal(new[] { "Preparing", "Running", "Post Run", "Completed" }, statuses.SkipWhile(s => s != "Preparing").Distinct());
            // Row 0 is set back to Post Run by hand, so the double-click below finds it in that
            // state.
            table.Rows[0]["Status"] = "Post Run";

            // A double-click on a result prefix opens the result in the results view.
            C1FlexGrid grid = q.Grids().Last();
            // Grid row 1 is table row 0, below the fixed header row.
            grid.Select(1, grid.Cols["ResultFilePrefix"].Index);
            CoreMainSupport.Call(q.Queue, "flxGrid_DoubleClick", grid, EventArgs.Empty);
            Form view = Application.OpenForms.Cast<Form>().Single(f => f is frmResultsView);
            Assert.Equal("Result View - " + table.Rows[0]["ResultFilePrefix"], view.Text);
            // Disposed so later lookups of open forms do not find this view.
            view.Dispose();
        }

        [Fact]
        public void PauseLetsTheRunningSampleFinishAndStartGoesOn()
        {
            DataTable table = q.Submit("RT2", true, "P1", "P2");
            WaitFor(table, 0, "Running");
            // With one sample confirmed ahead, the second row is Confirmed while the first runs.
            Assert.Equal("Confirmed", table.Rows[1]["Status"]);
            q.Press("Pause");
            WaitFor(table, 0, "Completed");
            // Pumping for a further second shows that Pause keeps the confirmed sample from
            // starting.
            CoreMainSupport.Pump(1000);
            Assert.Equal("Confirmed", table.Rows[1]["Status"]);
            q.Press("Start");
            WaitFor(table, 1, "Completed");
        }

        [Fact]
        public void StopRunsOutTheConfirmedSampleThenPauses()
        {
            DataTable table = q.Submit("RT3", true, "S1", "S2", "S3");
            WaitFor(table, 0, "Running");
            q.Press("Stop");
            // Stop lets the running sample and the one already confirmed complete. The third
            // sample stays Waiting and leaves no result.
            WaitFor(table, 1, "Completed");
            CoreMainSupport.Pump(1000);
            Assert.Equal(new[] { "Completed", "Completed", "Waiting" }, Statuses(table));
            Assert.False(File.Exists(Path.Combine(q.Results, "S3.result")));
        }

        [Fact]
        public void AbortStopsTheRunningSampleAndPausesTheQueue()
        {
            DataTable table = q.Submit("RT4", true, "A1", "A2");
            WaitFor(table, 0, "Running");
            q.Press("Abort");
            // Abort ends the running sample as Aborted, leaves the next one Waiting with all
            // devices idle, and writes no result for the aborted sample.
            WaitFor(table, 0, "Aborted");
            CoreMainSupport.Pump(1000);
            Assert.Equal("Waiting", table.Rows[1]["Status"]);
            Assert.True(q.AllIdle());
            Assert.Contains("Sample has been aborted by user", Performance());
            Assert.False(File.Exists(Path.Combine(q.Results, "A1.result")));
        }

        [Fact]
        public void TheQueueHoldingSamplesStaysOpenWhenTheUserClosesIt()
        {
            q.Submit("Held", false, "K1");
            // The scope holds both an Ok and a Yes answer, but only the refusal message is
            // expected to be said.
            using (var dialogs = new Dialogs(Dialogs.Press("Ok"), Dialogs.Press("Yes")))
            {
                q.Queue.Close();
                CoreMainSupport.Pump();
                Assert.Equal(new[] { "The queue cannot be closed." }, dialogs.Said);
            }
            Assert.False(q.Queue.IsDisposed);
        }

        [Fact]
        public void WaitingTablesMoveUpAndDown()
        {
            q.Submit("First", false, "F1");
            q.Submit("Second", false, "G1");
            TreeNodeCollection nodes = q.Main.trvQueue.Nodes[0].Nodes;
            // Selecting the second node picks the table that Up moves; the tree order and the
            // table order change together.
            q.Main.trvQueue.SelectedNode = nodes[1];
            q.Press("Up");
            Assert.Equal(new[] { "Second", "First" }, nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Second", "First" }, q.Tables().Select(t => t.TableName));
            q.Press("Down");
            Assert.Equal(new[] { "First", "Second" }, q.Tables().Select(t => t.TableName));
        }

        [Fact]
        public void AWaitingSampleIsDeletedAndTheLastOneTakesItsTableAlong()
        {
            DataTable table = q.Submit("RT5", false, "D1", "D2");
            C1FlexGrid grid = q.Grids().Single();
            // Grid row 2 is D2. The first context menu item deletes the selected waiting sample.
            grid.Select(2, 1);
            grid.ContextMenu.MenuItems[0].PerformClick();
            Assert.Equal(new[] { "D1" }, table.Rows.Cast<DataRow>().Select(r => (string)r["ResultFilePrefix"]));
            grid.Select(1, 1);
            // Deleting the only remaining sample removes its table and its tree node as well.
            grid.ContextMenu.MenuItems[0].PerformClick();
            Assert.Empty(q.Tables());
            Assert.Empty(q.Main.trvQueue.Nodes[0].Nodes);
        }

        [Fact]
        public void ACompletedSampleIsNotDeletedButReacquiredUnderANewPrefix()
        {
            DataTable table = q.Submit("RT6", true, "C1");
            WaitFor(table, 0, "Completed");
            C1FlexGrid grid = q.Grids().Single();
            grid.Select(1, 1);
            using (var dialogs = new Dialogs())
            {
                // The first menu item refuses to delete a completed sample. The second, confirmed
                // with Yes, queues it again as a new table with the same name.
                grid.ContextMenu.MenuItems[0].PerformClick();
                Assert.Equal(new[] { "Can not delete a completed sample." }, dialogs.Said);
            }
            using (new Dialogs(Dialogs.Press("Yes")))
                grid.ContextMenu.MenuItems[1].PerformClick();
            DataTable again = q.Tables().Last();
            Assert.NotSame(table, again);
            Assert.Equal("RT6", again.TableName);
            WaitFor(again, 0, "Completed");
            // The repeated run is expected to be saved as Data001, not under C1.
            Assert.True(File.Exists(Path.Combine(q.Results, "Data001.result")));
        }

        [Fact]
        public void ADeviceErrorEndsTheSampleInErrorAndPausesTheQueueUntilReset()
        {
            DataTable table = q.Submit("RT7", true, "Bad1", "E2");
            // The scope stays open across the wait, so messages raised while the sample fails are
            // caught in it.
            using (var dialogs = new Dialogs())
            {
                WaitFor(table, 0, "Error");
                CoreMainSupport.Pump(1000);
                Assert.Equal("Waiting", table.Rows[1]["Status"]);
                Assert.Contains("Unrecoverable error has occurred", Performance());
                q.Press("Start");
                // Start is refused while any device is still in error.
                Assert.Contains("One or more devices are still in error. Please Reset the system or open Direct Control in order to reset the error.", dialogs.Said);
            }
            // Open device error windows are closed before Reset. ToList copies them first, since
            // closing a form changes OpenForms.
            foreach (Form error in Application.OpenForms.Cast<Form>().Where(f => f is frmShowDeviceError).ToList()) error.Close();
            CoreMainSupport.Call(q.Main, "BtnResetClick", q.Main, EventArgs.Empty);
            CoreMainSupport.PumpUntil(q.AllIdle);
            Assert.True(q.AllIdle());
        }

        [Fact]
        public void AResultIsNeverOverwrittenButSavedUnderATimestampedName()
        {
            // Result files are saved directly here, without the queue.
            var files = new ResultFiles();
            const string Xml = "<ResultData><Sample><Name>$_DATAFILENAME</Name></Sample></ResultData>";
            Assert.Equal("Twice.result", files.SaveInXML("Twice", Xml, false));
            // A second save under a used name gets a date and six-digit time suffix. In each file,
            // $_DATAFILENAME is replaced by the name actually used.
            string second = files.SaveInXML("Twice", Xml, false);
            Assert.Matches(@"^Twice-\d{4}-\d{2}-\d{2}_\d{6}\.result$", second);
            Assert.Contains("<Name>Twice</Name>", File.ReadAllText(Path.Combine(q.Results, "Twice.result")));
            Assert.Contains("<Name>" + second.Replace(".result", "") + "</Name>", File.ReadAllText(Path.Combine(q.Results, second)));
            // A name that is also the project's name is time-stamped in the file name only.
            files.SaveInXML("P1", Xml, false);
            // The second save of P1 returns a name that exists in Results, which is all that is
            // checked here.
            Assert.True(File.Exists(Path.Combine(q.Results, files.SaveInXML("P1", Xml, false))));
        }
    
        private void WriteResult(string name, string sampleId)
        {
            // A minimal result with a method, a sample ID and an empty log, as the open dialog and
            // the results view read it.
            File.WriteAllText(Path.Combine(q.Results, name + ".result"), "<?xml version=\"1.0\"?><ResultData><Sample><Method>M1</Method><SampleID>" + sampleId + "</SampleID></Sample><LogData/></ResultData>");
        }

        [Fact]
        public void TheOpenResultDialogBrowsesTheResultsFolderAndOpensTheSelectedResults()
        {
            Directory.CreateDirectory(Path.Combine(q.Results, "Old"));
            // The slash in the name puts these files into the Old subfolder.
            WriteResult("Old/X1", "first");
            WriteResult("Old/X2", "second");
            using (var dialog = new frmOpenResultFileDialog())
            {
                dialog.Show();
                CoreMainSupport.Pump();
                var grid = Ui.Field<C1FlexGrid>(dialog, "flxgrdProjectDetails");
                var path = Ui.Field<Control>(dialog, "lblPath");
                // Reads the Name column of every data row, skipping header row 0, and trims the
                // values.
                Func<string[]> names = () => Enumerable.Range(1, grid.Rows.Count - 1).Select(r => Convert.ToString(grid[r, "Name"]).Trim()).ToArray();
                Assert.Equal("Old", names()[0]);
                Assert.Equal("Results" + Path.DirectorySeparatorChar, path.Text);

                grid.Select(1, 1);
                // A double-click on a folder row enters the folder, and the path label follows it.
                CoreMainSupport.Call(dialog, "FlxgrdProjectDetailsDoubleClick", grid, EventArgs.Empty);
                Assert.Equal(new[] { "X1", "X2" }, names().OrderBy(n => n));
                Assert.Equal("Results" + Path.DirectorySeparatorChar + "Old" + Path.DirectorySeparatorChar, path.Text);

                // Both results open in the results view, which steps from one to the other.
                var titles = new List<string>();
                // Selects grid rows 1 to 2 in column 1, so both results are opened together.
                grid.Select(1, 1, 2, 1);
                using (new Dialogs(f =>
                {
                    titles.Add(f.Text);
                    // The view is driven through its arrow handlers; the recorded titles show it
                    // stepping right and then back.
                    CoreMainSupport.Call(f, "ButRightClick", f, EventArgs.Empty);
                    titles.Add(f.Text);
                    CoreMainSupport.Call(f, "ButLeftClick", f, EventArgs.Empty);
                    titles.Add(f.Text);
                    f.Close();
                }))
                    CoreMainSupport.Call(dialog, "ButOpenProjectClick", dialog, EventArgs.Empty);
                Assert.Equal(new[] { "Result View - " + names()[0], "Result View - " + names()[1], "Result View - " + names()[0] }, titles);

                // Back returns to the Results root, where Old is listed first again.
                CoreMainSupport.Call(dialog, "PicBackClick", dialog, EventArgs.Empty);
                Assert.Equal("Old", names()[0]);

                // Open on a folder row goes into the folder, as a double-click does.
                grid.Select(1, 1);
                using (new Dialogs())
                    CoreMainSupport.Call(dialog, "ButOpenProjectClick", dialog, EventArgs.Empty);
                Assert.Equal(new[] { "X1", "X2" }, names().OrderBy(n => n));
            }
        }

        [Fact]
        public void TheResultsViewSavesTheShownResultAsHtmlAndCancelSavesNothing()
        {
            WriteResult("H1", "shown");
            // Removes any earlier H1.htm, so the Cancel check cannot pass or fail on a leftover
            // file.
            File.Delete(Path.Combine(q.Results, "H1.htm"));
            using (var view = new frmResultsView { LstResultFileName = new List<string> { "H1" }, ResultsXMLFilePath = q.Results + Path.DirectorySeparatorChar })
            {
                view.Show();
                CoreMainSupport.Pump();
                Assert.Equal("Result View - H1", view.Text);
                // Cancel on the name dialog writes no HTML file.
                using (new Dialogs(Dialogs.Press("Cancel")))
                    CoreMainSupport.Call(view, "ButSaveAsHTMLClick", view, EventArgs.Empty);
                Assert.False(File.Exists(Path.Combine(q.Results, "H1.htm")));
                // The name dialog is answered with "H1 copy", which becomes the file name.
                using (new Dialogs(f =>
                {
                    Ui.Find(f, c => c.Name == "texResultName").Text = "H1 copy";
                    Ui.Click(f, "Save");
                }))
                    CoreMainSupport.Call(view, "ButSaveAsHTMLClick", view, EventArgs.Empty);
            }
            // The view hands this HTML to its WebBrowser and saves what the browser holds, which
            // under Mono, without a browser engine, is empty.
            Assert.True(File.Exists(Path.Combine(q.Results, "H1 copy.htm")));
            // LoadHtmlData builds the HTML from H1.result itself, so the sample ID is checked
            // there rather than in the saved file.
            Assert.Contains("<td>Sample Id<td>shown</td>", new ResultFiles().LoadHtmlData("H1"));
        }
}
}
