/*
 * Exercises CoreMain's run tables end to end on the simulated devices by calling the main window's
 * ribbon handlers and the run-table window's private handlers directly, then checking the grid,
 * the files written under the project's Runtables folder and the messages shown. Modal windows are
 * answered by registering a handler with Answer before the Press that opens them, because the
 * dialog's modal loop runs inside that call. Failures inside an answer are stored in a field and
 * rethrown by the next Press. The constructor resets open windows and saved files before each
 * test, while the main window fixture is shared.
 */
using System;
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
    /// CoreMain's run tables on the simulated devices, driven through the Runtable ribbon tab:
    /// new, edit, save, open, the run-table list, preview, the device dialog, sample selection,
    /// import and export.
    /// </summary>
    public class RunTableTests : IClassFixture<CoreMainWindow>
    {
        /// <summary>
        /// One main window shared by every test in the class through the xUnit class fixture, so
        /// state left in it carries over between tests unless the constructor clears it.
        /// </summary>
        private readonly CoreMainWindow window;

        /// <summary>
        /// xUnit builds a new instance for each test, so this cleanup runs before every test: open
        /// run-table and run-table-list windows are disposed and the Runtables folder is emptied.
        /// </summary>
        public RunTableTests(CoreMainWindow window)
        {
            this.window = window;
            // ToList snapshots the open forms first, since disposing a form changes
            // Application.OpenForms while it is being enumerated.
            using (new Modals())
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is frmRunTable || f is frmViewRunTable).ToList())
                    form.Dispose();
            // Lets the disposals finish in the message loop before the folder is cleared and the
            // test starts.
            CoreMainSupport.Pump();
            foreach (string file in Directory.GetFiles(Runtables))
                File.Delete(file);
        }

        /// <summary>
        /// Per-instance, so a failure recorded in one test never reaches another; set by an answer,
        /// rethrown by Press.
        /// </summary>
        private Exception failed;

        /// <summary>Answers the modal window of that type once; what the answer throws is thrown by the next Press.</summary>
        private Modals Answer(string type, Action<Form> answer) => new Modals().On(type, f =>
        {
            // On a failure the dialog is closed so its modal loop ends and control returns to
            // Press, which then rethrows the stored exception on the test's own path.
            try { answer(f); }
            catch (Exception ex) { failed = ex; f.Close(); }
            return true;
        });

        /// <summary>
        /// Folder of project P1 under the fixture's project root where run tables are saved and
        /// where the temporary run table is written.
        /// </summary>
        private string Runtables => Path.Combine(window.ProjectRoot, "P1", "Runtables");

        /// <summary>
        /// Single throws when no run-table window or more than one is open, which the constructor's
        /// cleanup keeps from happening at the start of a test.
        /// </summary>
        private frmRunTable RunTable => Application.OpenForms.OfType<frmRunTable>().Single();

        /// <summary>
        /// Reads the run-table window's grid field by name.
        /// </summary>
        private C1FlexGrid Grid => Ui.Field<C1FlexGrid>(RunTable, "flxgrdRuntable");

        /// <summary>
        /// Data rows only: row 0 is the header and the last row is the new-row line, so 3 samples
        /// give Rows.Count 5 and rows 1 to 3. Convert.ToString turns empty cells into "", which the
        /// asserts expect.
        /// </summary>
        private string[] Column(string name) => Enumerable.Range(1, Grid.Rows.Count - 2).Select(r => Convert.ToString(Grid[r, name])).ToArray();

        /// <summary>Presses a ribbon button of the main window with the given child active.</summary>
        private void Press(string handler, Form active = null)
        {
            // Handlers that act on the active child, such as save or add samples, need it
            // activated before the call.
            if (active != null) active.Activate();
            // The handler is invoked by name with the main window as sender and empty event args,
            // as a ribbon click would.
            CoreMainSupport.Call(window.Main, handler, window.Main, EventArgs.Empty);
            // Pumping lets queued messages, such as a window closing after an answer, run before
            // the test asserts.
            CoreMainSupport.Pump();
            if (failed != null) throw failed;
        }

        /// <summary>
        /// First control of that name anywhere in the form's control tree; First throws if none is
        /// found.
        /// </summary>
        private static Control Named(Form form, string name) => CoreMainSupport.All(form).First(c => c.Name == name);

        /// <summary>New: the create dialog makes <paramref name="samples"/> rows of method M1.</summary>
        private void NewTable(int samples, string volume = "10")
        {
            // Registered before the press because the create dialog opens modally inside the
            // new-table handler.
            using (Answer("frmRunTableCreateDialog", f =>
            {
                ((NumericUpDown)Named(f, "nudNumberOfSamples")).Value = samples;
                Named(f, "texInjectVolume").Text = volume;
                CoreMainSupport.Click(f, "OK");
            }))
                Press("ButNewRunTableClick");
        }

        /// <summary>Save (or Save As) answered with <paramref name="name"/> in the save-as dialog.</summary>
        private Modals SaveAs(string handler, string name)
        {
            // The returned scope is already disposed when the caller gets it, yet its Messages
            // stay readable, as the validation theory relies on.
            var modals = Answer("frmSaveAsRunTableDailog", f =>
            {
                Named(f, "txtRunTableName").Text = name;
                CoreMainSupport.Click(f, "Save");
            });
            using (modals)
                Press(handler, RunTable);
            return modals;
        }

        /// <summary>
        /// Loads the saved file &lt;name&gt;.runtable from the Runtables folder as XML.
        /// </summary>
        private XmlDocument Saved(string name)
        {
            var document = new XmlDocument();
            document.Load(Path.Combine(Runtables, name + ".runtable"));
            return document;
        }

        [Fact]
        public void NewMakesTheRowsOfTheCreateDialogAndTheTemporaryRunTable()
        {
            // Three samples start at A1 and number their result prefixes Data001 upward, all with
            // the dialog's volume of 10.
            NewTable(3);
            Assert.Equal(new[] { "M1", "M1", "M1" }, Column("Method"));
            Assert.Equal(new[] { "A1", "A2", "A3" }, Column("Sample position"));
            Assert.Equal(new[] { "Data001", "Data002", "Data003" }, Column("ResultFilePrefix"));
            Assert.Equal(new[] { "10", "10", "10" }, Column("Injection volume (ul)"));
            // Creating a table also writes TemporaryRuntable.xml holding the sampler device's
            // data, keyed by its Guid attribute.
            var temporary = new XmlDocument();
            temporary.Load(Path.Combine(Runtables, "TemporaryRuntable.xml"));
            Assert.Equal(CoreMainSupport.Sampler, temporary.SelectSingleNode("/RunTable/RunTableData/DeviceData/@Guid").Value);
            Assert.NotNull(temporary.SelectSingleNode("/RunTable/Samples"));
        }

        [Fact]
        public void AddSamplesAppendsRowsThroughTheSameDialog()
        {
            // Adding 2 samples from B1 to the 2 existing rows continues the positions from the
            // chosen start and renumbers Sample ID across all four rows.
            NewTable(2);
            string title = null;
            using (Answer("frmRunTableCreateDialog", f =>
            {
                // The same dialog type is reused; its title tells the add case from the create
                // case.
                title = f.Text;
                ((NumericUpDown)Named(f, "nudNumberOfSamples")).Value = 2;
                ((ComboBox)Named(f, "cbxSamplePosition")).SelectedItem = "B1";
                CoreMainSupport.Click(f, "OK");
            }))
                Press("ButAddSamplesClick", RunTable);
            Assert.Equal("Add samples", title);
            Assert.Equal(new[] { "A1", "A2", "B1", "B2" }, Column("Sample position"));
            Assert.Equal(new[] { "001", "002", "003", "004" }, Column("Sample ID"));

            // Samples past the plate's last position are left out with a message.
            using (var modals = Answer("frmRunTableCreateDialog", f =>
            {
                ((NumericUpDown)Named(f, "nudNumberOfSamples")).Value = 3;
                ((ComboBox)Named(f, "cbxSamplePosition")).SelectedItem = "H11";
                // Posting the click lets the answer return before OK runs, so the message box OK
                // raises opens outside the answer and is recorded by this scope.
                f.BeginInvoke((MethodInvoker)(() => CoreMainSupport.Click(f, "OK")));
            }))
            {
                // Three samples from H11 only fit H11 and H12 on the plate, so two are added and
                // the message reports the shortfall.
                Press("ButAddSamplesClick", RunTable);
                Assert.Equal(new[] { "2 samples added. Could not add all of the 3 samples." }, modals.Messages);
            }
            Assert.Equal(new[] { "A1", "A2", "B1", "B2", "H11", "H12" }, Column("Sample position"));
        }

        [Fact]
        public void CancellingTheCreateDialogMakesNoRunTable()
        {
            // Cancel must leave no visible run-table window; a hidden one is not counted.
            using (Answer("frmRunTableCreateDialog", f => CoreMainSupport.Click(f, "Cancel")))
                Press("ButNewRunTableClick");
            // Only visible windows are checked.
            Assert.Empty(Application.OpenForms.OfType<frmRunTable>().Where(f => f.Visible));
        }

        [Fact]
        public void SaveAndSaveAsWriteTheGridAndTheDevicesRunTableData()
        {
            // The grid is saved as XML in which spaces in column names are encoded as _x0020_, and
            // the device data carries the sampler's plate type.
            NewTable(2);
            SaveAs("ButSaveRunTableClick", "Batch");
            XmlDocument saved = Saved("Batch");
            Assert.Equal(new[] { "Data001", "Data002" }, saved.SelectNodes("/RunTable/Samples/Sample/ResultFilePrefix").Cast<XmlNode>().Select(n => n.InnerText));
            // XPath positions are 1-based, so Sample[2] is the second row, A2.
            Assert.Equal("A2", saved.SelectSingleNode("/RunTable/Samples/Sample[2]/Sample_x0020_position").InnerText);
            Assert.Equal("96 well plate", saved.SelectSingleNode("//DeviceData/AutosamplerRunTable/plateType").InnerText);
            // After a save the main window's title starts with the run table's name.
            Assert.StartsWith("Batch - ", window.Main.Text);

            // Save As after an edit writes the change into the new file only; the file saved
            // earlier keeps its old Sample ID.
            Grid[1, "Sample ID"] = "Changed";
            SaveAs("ButSaveAsRunTableClick", "Copy");
            Assert.Equal("Changed", Saved("Copy").SelectSingleNode("//Sample/Sample_x0020_ID").InnerText);
            Assert.NotEqual("Changed", Saved("Batch").SelectSingleNode("//Sample/Sample_x0020_ID").InnerText);
        }

        [Fact]
        public void OpenLoadsASavedRunTable()
        {
            NewTable(4);
            SaveAs("ButSaveRunTableClick", "Four");
            // Closing and pumping leaves no run-table window, so the one the open dialog creates
            // is the only match for RunTable.
            RunTable.Close();
            CoreMainSupport.Pump();
            using (Answer("frmOpenRuntableDialog", f =>
            {
                ((ListBox)Named(f, "lstRunTables")).SelectedItem = "Four";
                CoreMainSupport.Click(f, "Open");
            }))
                Press("ButOpenClick");
            Assert.Equal(new[] { "A1", "A2", "A3", "A4" }, Column("Sample position"));
            Assert.Equal("Four", Ui.Field<Label>(RunTable, "lblRuntableName").Text);
        }

        [Fact]
        public void TheRunTableListOpensAndDeletesRunTables()
        {
            // The first child of the P1 node in the main window's tree is clicked to open the
            // run-table list for that project.
            NewTable(2);
            SaveAs("ButSaveRunTableClick", "Listed");
            RunTable.Close();
            CoreMainSupport.Pump();
            var tree = Ui.Field<TreeView>(window.Main, "tvRuntable");
            TreeNode runtables = tree.Nodes["P1"].Nodes[0];
            CoreMainSupport.Call(window.Main, "TvRuntableNodeMouseClick", tree, new TreeNodeMouseClickEventArgs(runtables, MouseButtons.Left, 1, 0, 0));
            var list = Application.OpenForms.OfType<frmViewRunTable>().Single();
            Assert.Equal("P1", list.ProjectName);
            // Selects the saved table's row so that Edit and Delete act on it.
            list.SetFocusOnGridRow("Listed");
            Assert.Equal("Listed", list.flxgrdProjectDetails[list.flxgrdProjectDetails.RowSel, "Name"]);

            // Edit reopens the saved table in a run-table window.
            Press("ButEditRunTableClick", list);
            Assert.Equal(new[] { "Data001", "Data002" }, Column("ResultFilePrefix"));
            using (var modals = new Modals())
            {
                // Delete asks for confirmation, and after it the file is gone and the list grid
                // keeps only its header row.
                Press("ButDeleteRunTableClick", list);
                Assert.Equal(new[] { "Are you sure you want to delete Listed?" }, modals.Messages);
            }
            Assert.False(File.Exists(Path.Combine(Runtables, "Listed.runtable")));
            Assert.Equal(1, list.flxgrdProjectDetails.Rows.Count);
        }

        [Fact]
        public void PreviewHandsTheDevicesAndTheGridsHtmlToThePreview()
        {
            // The preview window receives one HTML string holding the device settings and the grid
            // as a table; the answer reads it and closes the window.
            NewTable(2);
            string html = null;
            using (Answer("frmPreviewHTML", f =>
            {
                html = ((frmPreviewHTML)f).RunTableToHTML;
                f.Close();
            }))
                Press("ButPreviewRunTableClick", RunTable);
            Assert.Contains("96 well plate", html);
            Assert.Contains("<table>", html);
            Assert.Contains("Data002", html);
        }

        [Fact]
        public void TheDeviceButtonOpensTheDevicesRunTableDialog()
        {
            // A ribbon button tagged with the sampler's lowercased Guid stands in for the device
            // button that the handler reads.
            NewTable(1);
            var button = new C1.Win.C1Ribbon.RibbonButton { Tag = CoreMainSupport.Sampler.ToLower() };
            // The device dialog is a plain Form, so it is matched by that type name.
            using (Answer("Form", f =>
            {
                Named(f, "DefaultInjectionVolume").Text = "20";
                CoreMainSupport.Click(f, "OK");
            }))
            {
                // This call does not go through Press, so the child is activated here and a
                // failure in the answer surfaces only at the next Press, the SaveAs below.
                RunTable.Activate();
                CoreMainSupport.Call(window.Main, "ButDirectControlClick", button, EventArgs.Empty);
            }
            SaveAs("ButSaveRunTableClick", "Device");
            // The device dialog's default injection volume ends up in the saved device data.
            Assert.Equal("20", Saved("Device").SelectSingleNode("//AutosamplerRunTable/DefaultInjectionVolume").InnerText);
        }

        [Fact]
        public void SelectSamplesAssignsTheChosenVialsToTheRows()
        {
            // The vial dialog shows one control per plate position, each tagged with a string
            // ending in its position.
            NewTable(2);
            SHVialControl a1 = null, b1 = null;
            int vials = 0;
            using (Answer("frmVialPositionDialog", f =>
            {
                SHVialControl[] all = CoreMainSupport.All(f).OfType<SHVialControl>().ToArray();
                vials = all.Length;
                a1 = all.Single(v => v.Tag.ToString().EndsWith("A1"));
                b1 = all.Single(v => v.Tag.ToString().EndsWith("B1"));
                // Both A1 and B1 get menu item "1"; afterwards A1 is unselected, B1 is selected,
                // the first row moves to B1 and the second keeps A2.
                a1.ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "1").PerformClick();
                b1.ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "1").PerformClick();
                CoreMainSupport.Click(f, "Apply");
            }))
                Press("ButSelectVialClick", RunTable);
            // 96 controls, one per well of the 96 well plate.
            Assert.Equal(96, vials);
            Assert.Equal(VialSelection.None, a1.Selected);
            Assert.Equal(VialSelection.Single, b1.Selected);
            Assert.Equal(new[] { "B1", "A2" }, Column("Sample position"));
        }

        /// <summary>
        /// Answers the next file dialog with the path and the button. It opens from inside another
        /// dialog's answer, where that answer's timer does not tick, so it has its own.
        /// </summary>
        private static void FileDialog(string path, string button)
        {
            // Polls every 100 ms until a visible modal form whose type is named DialogForm opens.
            // It must be started before the click that opens the dialog, since that click blocks
            // inside the dialog's modal loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f.GetType().Name == "DialogForm");
                if (dialog == null) return;
                // Disposed on the first match so the answer runs only once.
                timer.Dispose();
                // The path goes into the editable combo box of exactly type ComboBox, which leaves
                // out derived combo types in the dialog.
                CoreMainSupport.All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                CoreMainSupport.Click(dialog, button);
            };
            timer.Start();
        }

        /// <summary>Imports the file through the mapping dialog into the open run table (or a new one).</summary>
        private void Import(string path)
        {
            // Open in the mapping dialog brings up the file dialog the timer answers; Import then
            // runs with the mapping read from the file's captions.
            using (Answer("frmImportRuntableMapping", f =>
            {
                FileDialog(path, "Open");
                CoreMainSupport.Click(f, "Open");
                CoreMainSupport.Click(f, "Import");
            }))
                Press("ButRuntableImportClick", Application.OpenForms.OfType<frmRunTable>().FirstOrDefault());
        }

        [Fact]
        public void ImportAddsTheFilesRowsAndExportWritesTheCheckedColumns()
        {
            string csv = Path.Combine(window.Folders.DataFolder, "in.csv"), exported = Path.Combine(window.Folders.DataFolder, "out.csv");
            // Header captions equal to the grid's captions map by themselves, and Result file maps
            // to the ResultFilePrefix column.
            File.WriteAllText(csv, "Sample ID,Method,Result file,Sample position,Plate position,Injection volume (ul)\nS1,M1,Imp1,A3,1,7\nS2,M1,Imp2,A4,1,8\n");
            Import(csv);
            Assert.Equal(new[] { "Imp1", "Imp2" }, Column("ResultFilePrefix"));
            Assert.Equal(new[] { "S1", "S2" }, Column("Sample ID"));
            Assert.Equal(new[] { "7", "8" }, Column("Injection volume (ul)"));

            using (Answer("frmExportRuntableMapping", f =>
            {
                ((CheckBox)Named(f, "Sample ID")).Checked = false;
                FileDialog(exported, "Save");
                CoreMainSupport.Click(f, "Export");
            }))
                Press("ButRuntableExportClick", RunTable);
            Assert.Equal(new[] { "Method,Result file,Injection volume (ul),Sample position,Plate position", "M1,Imp1,7,A3,1", "M1,Imp2,8,A4,1" },
                File.ReadAllLines(exported));
        }

        [Fact]
        public void AMethodPickedInTheNewRowLineMakesASampleWithTheSamplersDefaults()
        {
            // Row 3 is the new-row line after two samples; picking M1 there and closing the
            // drop-down adds a third sample.
            NewTable(2);
            Grid.Select(3, Grid.Cols["Method"].Index);
            Grid.Cols["Method"].Editor.Text = "M1";
            CoreMainSupport.Call(RunTable, "TheComboBoxMethodsDropDownClosed", Grid.Cols["Method"].Editor, EventArgs.Empty);
            // The added row gets the next prefix Data003, position A2 as the row above it, volume
            // 10 and RowNum 3.
            Assert.Equal(new[] { "Data001", "Data002", "Data003" }, Column("ResultFilePrefix"));
            Assert.Equal(new[] { "A1", "A2", "A2" }, Column("Sample position"));
            Assert.Equal(new[] { "10", "10", "10" }, Column("Injection volume (ul)"));
            Assert.Equal(new[] { "1", "2", "3" }, Column("RowNum"));
        }

        [Fact]
        public void TheMethodColumnListsTheProjectsMethods()
        {
            // A copy of M1 is added as M2 and deleted in finally, so later tests on the shared
            // project see only M1.
            File.WriteAllText(Path.Combine(window.ProjectRoot, "P1", "Methods", "M2.method"), File.ReadAllText(Path.Combine(window.ProjectRoot, "P1", "Methods", "M1.method")));
            try
            {
                NewTable(1);
                var methods = (ComboBox)Grid.Cols["Method"].Editor;
                // The method editor is bound to a DataTable; the names are sorted so that its row
                // order does not matter.
                Assert.Equal(new[] { "M1", "M2" }, ((System.Data.DataTable)methods.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => r["Name"]).OrderBy(n => n));
            }
            finally
            {
                File.Delete(Path.Combine(window.ProjectRoot, "P1", "Methods", "M2.method"));
            }
        }

        [Theory]
        [InlineData("Method", "Gone", "Please select a method for each row in runtable.")]
        [InlineData("ResultFilePrefix", "", "Please set a result file name for each row in runtable.")]
        [InlineData("ResultFilePrefix", "a/b", "The result file column contains illegal characters.")]
        [InlineData("Sample position", "Z9", "'Z9' is not a valid sample position")]
        [InlineData("Injection volume (ul)", "9999", "The injection volume 9999 ul is more than the syringe holds")]
        public void SaveRefusesARowThatDoesNotValidate(string column, string value, string message)
        {
            // Row 2 is given the bad value; the save must show exactly one message that starts
            // with the expected text and must write no file.
            NewTable(2);
            Grid[2, column] = value;
            using (var modals = SaveAs("ButSaveRunTableClick", "Refused"))
                Assert.StartsWith(message, modals.Messages.Single());
            Assert.False(File.Exists(Path.Combine(Runtables, "Refused.runtable")));
        }

        [Fact]
        public void AnEditedCellIsValidatedByItsDevicesColumn()
        {
            NewTable(1);
            int volume = Grid.Cols["Injection volume (ul)"].Index;
            // A volume of 0 gives one message naming the injection volume and 25 gives none; the
            // after-edit handler is called directly for the edited cell.
            Grid[1, volume] = "0";
            using (var modals = new Modals())
            {
                CoreMainSupport.Call(RunTable, "FlxgrdRuntableAfterEdit", Grid, new RowColEventArgs(1, volume));
                Assert.Contains("injection volume", modals.Messages.Single());
            }
            Grid[1, volume] = "25";
            using (var modals = new Modals())
            {
                CoreMainSupport.Call(RunTable, "FlxgrdRuntableAfterEdit", Grid, new RowColEventArgs(1, volume));
                Assert.Empty(modals.Messages);
            }
        }

        [Fact]
        public void FillDownIncrementsWhatItsDeviceColumnCanAndStartsOverAtTheLimit()
        {
            // The selection runs from ResultFilePrefix to Sample position over rows 1 to 4. Sample
            // position counts up from H11 to the plate's last well H12, reports the limit and then
            // fills A1.
            NewTable(4);
            Grid[1, "Sample position"] = "H11";
            Grid[1, "Injection volume (ul)"] = "7";
            Grid.Select(1, Grid.Cols["ResultFilePrefix"].Index, 4, Grid.Cols["Sample position"].Index);
            using (var modals = new Modals())
            {
                CoreMainSupport.Call(RunTable, "TheFillDownClick", null, EventArgs.Empty);
                Assert.Equal(new[] { "Maximum limit is H12. No further increments are possible in Sample position." }, modals.Messages);
            }
            Assert.Equal(new[] { "H11", "H12", "A1", "A1" }, Column("Sample position"));
            // The volume 7 and the prefix Data001 are copied down unchanged.
            Assert.Equal(new[] { "7", "7", "7", "7" }, Column("Injection volume (ul)"));
            Assert.Equal(new[] { "Data001", "Data001", "Data001", "Data001" }, Column("ResultFilePrefix"));
        }

        [Fact]
        public void InsertRemoveAndCopyDownEditTheRows()
        {
            NewTable(3);
            // Inserting at row 2 adds an empty row and renumbers RowNum 1 to 4; removing that row
            // restores the three prefixes.
            Grid.Select(2, 1);
            CoreMainSupport.Call(RunTable, "TheInsertRowClick", null, EventArgs.Empty);
            Assert.Equal(new[] { "Data001", "", "Data002", "Data003" }, Column("ResultFilePrefix"));
            Assert.Equal(new[] { "1", "2", "3", "4" }, Column("RowNum"));
            Grid.Select(2, 1, 2, 1);
            CoreMainSupport.Call(RunTable, "TheRemoveRowClick", null, EventArgs.Empty);
            Assert.Equal(new[] { "Data001", "Data002", "Data003" }, Column("ResultFilePrefix"));
            // Copy down over Sample ID rows 1 to 3 repeats the first row's 001.
            Grid.Select(1, Grid.Cols["Sample ID"].Index, 3, Grid.Cols["Sample ID"].Index);
            CoreMainSupport.Call(RunTable, "TheCopyDownClick", null, EventArgs.Empty);
            Assert.Equal(new[] { "001", "001", "001" }, Column("Sample ID"));
        }

        [Theory]
        [InlineData("xls")]
        [InlineData("txt")]
        public void AnExportedFileImportsBackThroughItsFilter(string extension)
        {
            // The export uses its default columns. The run table is then disposed so the import
            // builds a new one and both rows must come back through that file type's filter.
            string file = Path.Combine(window.Folders.DataFolder, "round." + extension);
            NewTable(2);
            using (Answer("frmExportRuntableMapping", f =>
            {
                FileDialog(file, "Save");
                CoreMainSupport.Click(f, "Export");
            }))
                Press("ButRuntableExportClick", RunTable);
            RunTable.Dispose();
            CoreMainSupport.Pump();
            Import(file);
            Assert.Equal(new[] { "Data001", "Data002" }, Column("ResultFilePrefix"));
            Assert.Equal(new[] { "A1", "A2" }, Column("Sample position"));
        }

        [Fact]
        public void ImportMapsFileColumnsByCaptionOrAsChosen()
        {
            string csv = Path.Combine(window.Folders.DataFolder, "mapped.csv");
            // ID and Vial match no grid caption, while Result file does, so only that column maps
            // by itself.
            File.WriteAllText(csv, "ID,Method,Result file,Vial\nS1,M1,Imp1,C3\n");
            // samplePosition starts as "" so that Assert.Null shows the mapping cell was read as
            // null and was not left unset.
            object resultFile = null, samplePosition = "";
            using (Answer("frmImportRuntableMapping", f =>
            {
                FileDialog(csv, "Open");
                CoreMainSupport.Click(f, "Open");
                var mapping = (C1FlexGrid)Named(f, "flxgrdColumnsCollection");
                // The mapping grid row whose GridColumns is Sample position; it is pointed at the
                // file's Vial column by hand.
                int row = Enumerable.Range(1, mapping.Rows.Count - 1).First(r => (string)mapping[r, "GridColumns"] == "Sample position");
                resultFile = mapping[2, "FileColumns"];
                samplePosition = mapping[row, "FileColumns"];
                mapping[row, "FileColumns"] = "Vial";
                CoreMainSupport.Click(f, "Import");
            }))
                Press("ButRuntableImportClick");
            Assert.Equal("Result file", resultFile);
            Assert.Null(samplePosition);
            Assert.Equal(new[] { "C3" }, Column("Sample position"));
            Assert.Equal(new[] { "Imp1" }, Column("ResultFilePrefix"));
            // ID was not mapped, so Sample ID stays empty; the table is marked as coming from an
            // import.
            Assert.Equal(new[] { "" }, Column("Sample ID"));
            Assert.True(RunTable.FromImport);
        }
    }
}
