/*
 * Drives the method editor through its ribbon handlers against a prepared data folder, and checks
 * the method files it writes and the messages and dialogs it raises. Each test creates a temporary
 * installation and calls Prepare, which writes an active configuration with one autosampler and
 * two detector instances and makes P1 the current project. It then starts the editor with Start.
 * Handlers are called by name with a null sender rather than clicked. Each Dialogs scope supplies
 * the answers for the modal forms opened inside it, and its Said list is compared with what the
 * test expects those calls to show.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using CoreSuite.Tests.Support;
using MethodEditor;
using Xunit;

namespace CoreSuite.Tests
{
    public class MethodEditorTests
    {
        /// <summary>
        /// Device type identifiers written into the configuration and expected back in saved
        /// methods; the detector identifier is used for two instances.
        /// </summary>
        private const string Autosampler = "B6A70DF2-3FF6-46A7-B77A-E6B7CE7B6862";
        private const string Detector = "BA2D884F-5143-43E0-B363-4552126DCC0F";

        /// <summary>
        /// Lab1 active (autosampler 1, detectors 1 and 2) and project P1 current, as CoreConfig and
        /// CoreMain leave them; returns the project's Methods folder.
        /// </summary>
        private static string Prepare(InstalledFolders folders, string needleWash = "Yes")
        {
            string data = folders.DataFolder;
            // Builds one DeviceConfiguration element; the configuration uses a lower-case instance
            // attribute, while saved methods are read with Instance.
            Func<string, int, string, string> device = (guid, instance, config) =>
                "<DeviceConfiguration Guid=\"" + guid + "\" instance=\"" + instance + "\">" + config + "</DeviceConfiguration>";
            // Lab1 holds an autosampler whose NeedleWash value comes from the argument, plus
            // detector instances 1 and 2, which gives the editor three device editors. Passing No
            // is how the refusal test makes the default method unfit.
            File.WriteAllText(Path.Combine(data, "Lab1.sysconf"), "<?xml version=\"1.0\"?><SystemConfiguration>" +
                device(Autosampler, 1, "<AutosamplerConfig><NeedleWash>" + needleWash + "</NeedleWash></AutosamplerConfig>") +
                device(Detector, 1, "<DetectorConfig/>") + device(Detector, 2, "<DetectorConfig/>") + "</SystemConfiguration>");
            // Marks Lab1 as active; the refusal test renames this file to make the editor refuse
            // to start.
            File.WriteAllText(Path.Combine(data, "System.active"), "<?xml version=\"1.0\"?><Active>Lab1</Active>");
            SetProject("P1");
            // Creates the project's Methods, Runtables and Results folders. The refusal test's
            // Missing project has no such folder.
            foreach (string folder in new[] { "Methods", "Runtables", "Results" })
                Directory.CreateDirectory(Path.Combine(data, "ProjectRoot", "P1", folder));
            // The trailing separator lets tests append a file name directly, as in methods +
            // "Assay1.method".
            return Path.Combine(data, "ProjectRoot", "P1", "Methods") + Path.DirectorySeparatorChar;
        }

        private static void SetProject(string project)
        {
            // Overwrites the whole settings file, so CurrentProject is the only app setting
            // present afterwards.
            File.WriteAllText(Utils.GetAppSettingFilePath(), "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"CurrentProject\" value=\"" + project + "\" /></appSettings></configuration>");
        }

        /// <summary>
        /// Starts the editor alone, without a method file: the runner's own first argument (the
        /// test assembly, a relative path) is not found from another folder. What the start says
        /// goes to <paramref name="said"/>; without it the start must say nothing.
        /// </summary>
        private static MethodEditorMain Start(List<string> said = null)
        {
            // The flag is static and would carry from one start to the next within the test
            // process, so it is cleared before each start.
            MethodEditorMain.bApplicationExit = false;
            string folder = Environment.CurrentDirectory;
            // Only construction, Show and the first pump run from the temp folder. The return
            // happens inside try, so finally restores the old folder before the caller receives
            // main, and also when an assertion throws.
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                // The Dialogs scope covers construction, Show and the pump, so any message raised
                // during startup is recorded in its Said list.
                using (var dialogs = new Dialogs())
                {
                    var main = new MethodEditorMain();
                    main.Show();
                    Ui.Pump();
                    // With no list given, any startup message fails the test; the refusal test
                    // passes a list to inspect the message instead. The main form is returned even
                    // when startup is refused, and those tests then check that it is not visible.
                    if (said == null) Assert.Empty(dialogs.Said);
                    else said.AddRange(dialogs.Said);
                    return main;
                }
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
        }

        /// <summary>
        /// Single throws unless exactly one editor child exists, so these lookups also catch a
        /// second editor being opened.
        /// </summary>
        private static frmMethodEditor Editor(MethodEditorMain main) => main.MdiChildren.OfType<frmMethodEditor>().Single();

        private static frmViewMethods View(MethodEditorMain main) => main.MdiChildren.OfType<frmViewMethods>().Single();

        /// <summary>
        /// Reaches a device editor's parameter box by control name, such as DrawSpeed, LoopVolume
        /// or WashCycles, and types the value into it.
        /// </summary>
        private static void Set(Form editor, string field, string value) => Ui.Find(editor, c => c.Name == field).Text = value;

        /// <summary>
        /// Reads whether a File tab ribbon item is enabled. Tests use this to see whether the
        /// editor or the methods list currently owns the ribbon.
        /// </summary>
        private static bool Enabled(MethodEditorMain main, string group, string item) =>
            main.rbnMethodEditor.Tabs["rbnTabFile"].Groups[group].Items[item].Enabled;

        /// <summary>
        /// Answers the save-as dialog by typing the name into texMethod and pressing Save.
        /// </summary>
        private static Action<Form> SaveAs(string name) => f =>
        {
            Ui.Find(f, c => c.Name == "texMethod").Text = name;
            Ui.Click(f, "Save");
        };

        /// <summary>Answers a file dialog with a full path.</summary>
        private static Action<Form> FileName(string path, string button) => f =>
        {
            // The file name box is taken to be the combo box with drop-down style. A form without
            // one is closed unanswered.
            Control name = Ui.Find(f, c => c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
            if (name == null) { f.Close(); return; }
            name.Text = path;
            Ui.Click(f, button);
        };

        private static XmlDocument Load(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        private static void SelectRow(Form form, string name)
        {
            var grid = (C1FlexGrid)Ui.Find(form, c => c is C1FlexGrid);
            // FindRow searches the Name column starting at row 1, below the header row, and the
            // found row is then selected in that column.
            grid.Select(grid.FindRow(name, 1, grid.Cols["Name"].Index, false), grid.Cols["Name"].Index);
        }

        [Fact]
        public void StartAloneShowsTheMethodsListAndANewMethodWithOneEditorPerDeviceInstance()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    frmMethodEditor editor = Editor(main);
                    // One button per device instance, in configuration order; the second detector
                    // instance is labelled with a trailing 2.
                    Assert.Equal(new[] { "Simulated Autosampler", "Simulated Detector", "Simulated Detector 2" },
                        editor.panButtons.Controls.Cast<Control>().Select(b => b.Text));
                    Assert.Equal("P1", View(main).ProjectName);
                    // The status bar text ends in three spaces, and the comparison is exact.
                    Assert.Equal("Current Project: P1   ", main.statusBarGbl.RightPaneItems["btnActiveProject"].Text);
                    // The editor has the ribbon: its jobs are offered, the list's Delete is not.
                    Assert.True(Enabled(main, "rbnGrpPrintPreview", "butPreview"));
                    Assert.False(Enabled(main, "rbnGrpFile", "butDelete"));

                    // New builds the editors again, with the drivers' defaults.
                    Set(editor, "DrawSpeed", "42");
                    // Called by name with a null sender, so the handler must not depend on which
                    // ribbon button raised it.
                    Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
                    // New keeps the same editor window rather than opening another, and puts back
                    // the autosampler's DrawSpeed default of 10 over the 42 typed in.
                    Assert.Same(editor, Editor(main));
                    Assert.Equal("10", Ui.Find(editor, c => c.Name == "DrawSpeed").Text);
                    // Still three buttons, so rebuilding the editors does not add a second set.
                    Assert.Equal(3, editor.panButtons.Controls.Count);
                }
            }
        }

        [Fact]
        public void StartIsRefusedWithoutActiveConfigurationOrCurrentProjectOrWhileCoreConfigRuns()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                Prepare(folders);
                // Renaming instead of deleting lets the same file be moved back for the next two
                // cases.
                File.Move(Path.Combine(folders.DataFolder, "System.active"), Path.Combine(folders.DataFolder, "off"));
                var said = new List<string>();
                using (MethodEditorMain main = Start(said))
                {
                    Assert.Equal(new[] { "Please activate a system configuration first." }, said);
                    // A refused start returns a hidden main form, which the using block still
                    // disposes.
                    Assert.False(main.Visible);
                }

                File.Move(Path.Combine(folders.DataFolder, "off"), Path.Combine(folders.DataFolder, "System.active"));
                SetProject("Missing");
                said.Clear();
                using (MethodEditorMain main = Start(said))
                {
                    Assert.Equal(new[] { "Current project does not exist. Please check current project." }, said);
                    Assert.False(main.Visible);
                }

                SetProject("P1");
                // Runs the real CoreConfig executable from the test output folder under mono. The
                // finally block kills the process and waits for it to exit, so it does not outlive
                // the test even when an assertion fails.
                Process coreConfig = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CoreConfig.exe") + "\"") { UseShellExecute = false });
                try
                {
                    said.Clear();
                    using (MethodEditorMain main = Start(said))
                    {
                        Assert.Equal(new[] { "Method editor cannot be started if system configuration is already running." }, said);
                        Assert.False(main.Visible);
                    }
                }
                finally
                {
                    coreConfig.Kill();
                    coreConfig.WaitForExit();
                }
            }
        }

        [Fact]
        public void SaveValidatesThroughEachDeviceAndWritesTheMethodFileCoreMainReads()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                string methods = Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    frmMethodEditor editor = Editor(main);
                    // 500 lies outside the 1 to 100 range the autosampler accepts. Save therefore
                    // stops at validation with one message, and no file is written.
                    Set(editor, "DrawSpeed", "500");
                    Assert.True(Enabled(main, "rbnGrpFile", "butSave"));
                    using (var dialogs = new Dialogs())
                    {
                        Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "Draw speed (ul/s) must be from 1 to 100." }, dialogs.Said);
                    }
                    Assert.Empty(Directory.GetFiles(methods));

                    Set(editor, "DrawSpeed", "50");
                    // The first save of an untitled method opens the save-as dialog, which SaveAs
                    // answers with Assay1; Said then names that dialog's form.
                    using (var dialogs = new Dialogs(SaveAs("Assay1")))
                    {
                        Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "frmMethodSaveAsDialog" }, dialogs.Said);
                    }
                    Assert.Equal("Assay1 - Method Editor", main.Text);
                    // After saving, the title carries the method name and Save stays disabled
                    // until the next change.
                    Assert.False(Enabled(main, "rbnGrpFile", "butSave"));
                    var grid = (C1FlexGrid)Ui.Find(View(main), c => c is C1FlexGrid);
                    Assert.Equal("Assay1", grid[grid.RowSel, "Name"]);

                    // The layout CoreMain reads back (frmQueue, ResultFiles): the SystemMethod root,
                    // one DeviceMethod per device instance, upper-case Guid and numeric Instance.
                    XmlDocument saved = Load(methods + "Assay1.method");
                    Assert.Equal("SystemMethod", saved.DocumentElement.Name);
                    Assert.Equal(new[] { Autosampler + "/1", Detector + "/1", Detector + "/2" },
                        saved.SelectNodes("/SystemMethod/DeviceMethod").Cast<XmlNode>().Select(d => Guid.Parse(d.Attributes["Guid"].Value).ToString().ToUpper() + "/" + int.Parse(d.Attributes["Instance"].Value)));
                    Assert.Equal("50", saved.SelectSingleNode("//DeviceMethod[@Guid='" + Autosampler + "' and @Instance='1']/AutosamplerMethod/DrawSpeed").InnerText);
                    // Selecting by Guid alone matches both detector instances, one RunTime each.
                    Assert.Equal(2, saved.SelectNodes("//DeviceMethod[@Guid='" + Detector + "']/DetectorMethod/RunTime").Count);

                    // Save again overwrites the same file, without asking for a name.
                    Set(editor, "DrawSpeed", "60");
                    // An empty Dialogs scope: any prompt, including the save-as dialog, would make
                    // Said non-empty.
                    using (var dialogs = new Dialogs())
                    {
                        Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                        Assert.Empty(dialogs.Said);
                    }
                    Assert.Equal("60", Load(methods + "Assay1.method").SelectSingleNode("//DrawSpeed").InnerText);
                }
            }
        }

        [Fact]
        public void SaveIsRefusedWhenADeviceFindsTheMethodUnfitForItsConfiguration()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                // With needle wash off, the default method's single wash cycle already fails the
                // autosampler's check. The very first Save is refused before any name is asked
                // for, and nothing is written.
                string methods = Prepare(folders, needleWash: "No");
                using (MethodEditorMain main = Start())
                using (var dialogs = new Dialogs())
                {
                    Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "Wash cycles need the needle wash, which the configuration switches off." }, dialogs.Said);
                    Assert.Empty(Directory.GetFiles(methods));
                }
            }
        }

        [Fact]
        public void SaveAsWritesACopyUnderANewNameAndItsDialogChecksTheName()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                string methods = Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    frmMethodEditor editor = Editor(main);
                    // The first save names the method Assay1 with the default LoopVolume of 20.
                    using (new Dialogs(SaveAs("Assay1")))
                        Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                    Set(editor, "LoopVolume", "30");
                    using (var dialogs = new Dialogs(SaveAs("Assay2")))
                    {
                        // Save As asks for a name although the method already has one.
                        Ui.Call(main, "rbnBtnSaveAs_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "frmMethodSaveAsDialog" }, dialogs.Said);
                    }
                    // Assay1 keeps 20: the change to 30 went only into the copy, and the editor
                    // now works on Assay2.
                    Assert.Equal("20", Load(methods + "Assay1.method").SelectSingleNode("//LoopVolume").InnerText);
                    Assert.Equal("30", Load(methods + "Assay2.method").SelectSingleNode("//LoopVolume").InnerText);
                    Assert.Equal("Assay2 - Method Editor", main.Text);

                    // A name with a dot is refused; an existing name is replaced only when confirmed.
                    using (var dialog = new frmMethodSaveAsDialog { theMethodEditor = editor, strFilePath = methods })
                    {
                        dialog.Show();
                        // Each attempt gets its own scope and answer. Ok dismisses the special
                        // characters message, and No declines replacing Assay1. In both cases the
                        // dialog is expected to stay open.
                        foreach (var attempt in new[] { Tuple.Create("Assay.3", "Special characters like *,:,/,\\,?,. are not allowed in method name."), Tuple.Create("Assay1", "Assay1 already exists, do you want to replace it?") })
                            using (var dialogs = new Dialogs(Dialogs.Press(attempt.Item1 == "Assay1" ? "No" : "Ok")))
                            {
                                Ui.Find(dialog, c => c.Name == "texMethod").Text = attempt.Item1;
                                Ui.Click(dialog, "Save");
                                Ui.Pump();
                                Assert.Equal(new[] { attempt.Item2 }, dialogs.Said);
                                Assert.True(dialog.Visible);
                            }
                    }
                    // Neither refused attempt wrote or replaced a file, so Assay1 still holds 20.
                    Assert.Equal(new[] { "Assay1.method", "Assay2.method" }, Directory.GetFiles(methods).Select(Path.GetFileName).OrderBy(n => n));
                    Assert.Equal("20", Load(methods + "Assay1.method").SelectSingleNode("//LoopVolume").InnerText);
                }
            }
        }

        [Fact]
        public void OpenLoadsTheChosenMethodIntoEachDevice()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    frmMethodEditor editor = Editor(main);
                    // Three wash cycles differs from the default of 1 that New puts back, so
                    // reading 3 after Open proves the value came from the file.
                    Set(editor, "WashCycles", "3");
                    using (new Dialogs(SaveAs("Assay1")))
                        Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                    Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
                    Assert.Equal("1", Ui.Find(editor, c => c.Name == "WashCycles").Text);

                    // The open dialog is answered by selecting the Assay1 row in its grid and
                    // pressing Open.
                    using (var dialogs = new Dialogs(f => { SelectRow(f, "Assay1"); Ui.Click(f, "Open"); }))
                    {
                        Ui.Call(main, "rbnBtnOpen_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "frmOpenMethodDialog" }, dialogs.Said);
                    }
                    Assert.Equal("3", Ui.Find(editor, c => c.Name == "WashCycles").Text);
                    Assert.Equal("Assay1 - Method Editor", main.Text);
                    Assert.Equal("Assay1", editor.SaveAsMethodName);
                }
            }
        }

        [Fact]
        public void MethodsListOpensAndDeletesTheSelectedMethod()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                string methods = Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    frmMethodEditor editor = Editor(main);
                    foreach (string name in new[] { "Assay1", "Assay2" })
                        using (new Dialogs(SaveAs(name)))
                        {
                            // New before each save gives two separate files holding 11 and 22.
                            // Without it, the second Save would overwrite Assay1 without asking,
                            // as the save test shows.
                            Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
                            Set(editor, "LoopVolume", name == "Assay1" ? "11" : "22");
                            Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                        }

                    frmViewMethods view = View(main);
                    // Activating the list hands it the ribbon, enabling Delete and disabling Save.
                    // The pump lets the activation be processed before the check.
                    view.Activate();
                    Ui.Pump();
                    Assert.True(Enabled(main, "rbnGrpFile", "butDelete"));
                    Assert.False(Enabled(main, "rbnGrpFile", "butSave"));

                    SelectRow(view, "Assay1");
                    // The list's own routine, called by name, loads the selected row's method into
                    // the editor.
                    Ui.Call(view, "OpenSelectedMethod");
                    Assert.Equal("11", Ui.Find(editor, c => c.Name == "LoopVolume").Text);
                    Assert.Equal("Assay1 - Method Editor", main.Text);

                    view.Activate();
                    Ui.Pump();
                    SelectRow(view, "Assay2");
                    // Yes confirms the delete prompt for the selected row.
                    using (var dialogs = new Dialogs(Dialogs.Press("Yes")))
                    {
                        Ui.Call(main, "rbnBtnDelete_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "Are you sure you want to delete Assay2?" }, dialogs.Said);
                    }
                    Assert.Equal(new[] { "Assay1.method" }, Directory.GetFiles(methods).Select(Path.GetFileName));
                    var grid = (C1FlexGrid)Ui.Find(view, c => c is C1FlexGrid);
                    // Two rows remain: the fixed header row and Assay1.
                    Assert.Equal(2, grid.Rows.Count);
                }
            }
        }

        [Fact]
        public void ImportOpensAMethodFileFromElsewhereAndExportWritesTheSameLayout()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                string methods = Prepare(folders);
                // A unique folder outside the project, removed with its contents in finally.
                string elsewhere = Path.Combine(Path.GetTempPath(), "coresuite-methods-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(elsewhere);
                try
                {
                    using (MethodEditorMain main = Start())
                    {
                        frmMethodEditor editor = Editor(main);
                        Set(editor, "DrawSpeed", "77");
                        string exported = Path.Combine(elsewhere, "Shared.method");
                        // Export writes only to the chosen full path, not into Methods, and the
                        // editor keeps that folder as its last import/export folder.
                        using (new Dialogs(FileName(exported, "Save")))
                            Ui.Call(main, "butMethodExport_Click", null, EventArgs.Empty);
                        XmlDocument written = Load(exported);
                        Assert.Equal(3, written.SelectNodes("/SystemMethod/DeviceMethod").Count);
                        Assert.Equal("77", written.SelectSingleNode("//DrawSpeed").InnerText);
                        Assert.Equal(elsewhere, main.LastKnownImportExportDir);
                        Assert.Empty(Directory.GetFiles(methods));

                        // New resets DrawSpeed first, so reading 77 after Import proves the value
                        // came from the exported file.
                        Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
                        using (new Dialogs(FileName(exported, "Open")))
                            Ui.Call(main, "butMethodImport_Click", null, EventArgs.Empty);
                        Assert.Equal("77", Ui.Find(editor, c => c.Name == "DrawSpeed").Text);
                        // An imported method takes its title from the file name without its
                        // extension.
                        Assert.Equal("Shared - Method Editor", main.Text);
                    }
                }
                finally
                {
                    Directory.Delete(elsewhere, true);
                }
            }
        }

        [Fact]
        public void PreviewHandsTheMethodAsHtmlToThePreviewForm()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    using (new Dialogs(SaveAs("Assay1")))
                        Ui.Call(main, "rbnBtnSave_Click", null, EventArgs.Empty);
                    string html = null;
                    // The preview form is answered by taking its HTML and closing it.
                    using (var dialogs = new Dialogs(f => { html = ((frmPreviewHTML)f).MethodToHTML; Ui.Click(f, "Close"); }))
                    {
                        Ui.Call(main, "ribbonButton1_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "frmPreview" }, dialogs.Said);
                    }
                    Assert.Contains("Method name: Assay1", html);
                    Assert.Contains("Last modified: ", html);
                    Assert.Contains("Printed: ", html);
                    // Splitting on <h3> gives one more part than there are headings, so the count
                    // of three means one heading per device instance.
                    Assert.Equal(3, html.Split(new[] { "<h3>" }, StringSplitOptions.None).Length - 1);
                    // The HTML is expected to end with a line break after the closing tag.
                    Assert.EndsWith("</html>" + Environment.NewLine, html);
                    // The main window is expected to be enabled once the preview is closed.
                    Assert.True(main.Enabled);
                }
            }
        }

        [Fact]
        public void ClosingAModifiedMethodAsksToSaveIt()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                string methods = Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    frmMethodEditor editor = Editor(main);
                    Set(editor, "DrawSpeed", "55");
                    // Cancel at the save prompt keeps the editor open, so Close returns with the
                    // window not disposed. Note the trailing space in the expected prompt.
                    using (var dialogs = new Dialogs(Dialogs.Press("Cancel")))
                    {
                        editor.Close();
                        Ui.Pump();
                        Assert.Equal(new[] { "Do you want to save the method before closing the window? " }, dialogs.Said);
                    }
                    Assert.False(editor.IsDisposed);

                    // Two answers, in order: Yes to the save prompt, then a name for the save-as
                    // dialog that an untitled method needs.
                    using (new Dialogs(Dialogs.Press("Yes"), SaveAs("Assay1")))
                    {
                        editor.Close();
                        Ui.Pump();
                    }
                    Assert.True(editor.IsDisposed);
                    Assert.Equal("55", Load(methods + "Assay1.method").SelectSingleNode("//DrawSpeed").InnerText);

                    // The methods list takes the ribbon back once the editor is gone.
                    Ui.Pump();
                    Assert.True(Enabled(main, "rbnGrpFile", "butDelete"));

                    // New opens a fresh editor once the old one is gone, so Editor(main) is looked
                    // up again instead of reusing the disposed one.
                    Ui.Call(main, "rbnBtnNew_Click", null, EventArgs.Empty);
                    Set(Editor(main), "DrawSpeed", "66");
                    // No closes without saving, so only Assay1 stays in the folder.
                    using (new Dialogs(Dialogs.Press("No")))
                    {
                        Editor(main).Close();
                        Ui.Pump();
                    }
                    Assert.Empty(main.MdiChildren.OfType<frmMethodEditor>());
                    Assert.Single(Directory.GetFiles(methods));
                }
            }
        }

        [Fact]
        public void AboutShowsTheProgramAndTheInstalledDrivers()
        {
            using (var folders = new InstalledFolders(emptyData: true))
            {
                Prepare(folders);
                using (MethodEditorMain main = Start())
                {
                    string text = null;
                    // Captures the form's title and its text box together, joined by a bar, then
                    // closes the form.
                    using (var dialogs = new Dialogs(f => { text = f.Text + "|" + Ui.Find(f, c => c is TextBox).Text; f.Close(); }))
                    {
                        Ui.Call(main, "rbnBtnAbout_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "frmAboutUs" }, dialogs.Said);
                    }
                    Assert.StartsWith("About Method Editor|Installed drivers:", text);
                    Assert.Contains("Simulated Autosampler", text);
                    Assert.Contains("Simulated Detector", text);
                }
            }
        }
    }
}
