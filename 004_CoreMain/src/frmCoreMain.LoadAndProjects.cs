/*
 * Startup and project handling for the main MDI window. The Load handler runs a chain of
 * environment checks (other processes, driver info folder, activated configuration, driver files,
 * autosampler count) and stops at the first failure: it closes the splash screen, shows a message,
 * and then closes the form or kills the process. Once the checks pass, it loads the current
 * project, fills the status and control views, and opens a blank child form. Ribbon tab changes
 * rearrange the docked panels and use MinMaxForms to restore the child forms tagged with that tab
 * while minimizing the rest. LoadProject, CreateProjectPrompt and LoadExistingProject work
 * together so that a project exists and is selected before the other tabs are usable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using BusinessLayer;

using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using CoreMain.Controls;
using CoreMain.Properties;
using CustomUIControls;
using FilterInterface;
using SplashScreenSpace;

namespace CoreMain
{
    public partial class frmCoreMain : Controls.SHForms
    {
        #region Variables

        #endregion
        #region Form Events

        /// <summary>
        /// Runs once when the form loads. The checks run in a fixed order and each failure returns
        /// before the later ones, so only the first problem found is reported. The project and
        /// device loading further down runs only after every check has passed.
        /// </summary>
        private void FrmCoreMainLoad(object sender, EventArgs e)
        {
            try
            {
                // The splash screen is still visible at this point, so every abort path below
                // closes it before showing its message box; otherwise the box could sit behind the
                // splash screen.
                SplashScreen.UdpateStatusText("Starting " + Resources.AppName + " - Active Configuration: " + Utils.GetActivatedConfig());
                Text = FormFactory.PrjName;

                // The application setting file is created and given permissions before any check,
                // so it exists even when startup is aborted below.
                var teSettings = new ApplicationSetting(Utils.GetAppSettingFilePath());
                teSettings.CreateAndGivePermissionsToAppSetting();

                if (Utils.AllowMultipleInstances() == false)
                {
                    // A running process named CoreConfig blocks startup. On this path the form is
                    // closed normally with BApplicationExit set, rather than the process being
                    // killed.
                    Process[] pName = RunningProcesses.GetProcessesByName("CoreConfig");

                    if (pName.Length != 0)
                    {
                        // status updates on error
                        SplashScreen.CloseSplashScreen();
                        // DoEvents lets the pending splash-screen close be processed before the
                        // modal message box blocks the UI thread.
                        Application.DoEvents();

                        SHMessageBox.Show(this, @"Main application cannot be started if System configuration is running.", FormFactory.PrjName,
                                        SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        // The flag is set before Close, so it already holds true while the closing
                        // events run.
                        BApplicationExit = true;
                        // exit if error
                        Close();
                        return; //exit from here
                    }
                    // -- check if there is no other copy of core main that has started
                    if (RunningProcesses.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                    {
                        // status updates on error
                        SplashScreen.CloseSplashScreen();
                        // GetProcessesByName counts the current process itself, so a length above
                        // 1 means another copy with the same process name is running; one other
                        // copy gives length 2. This case ends by killing the current process
                        // outright instead of closing the form.
                        Application.DoEvents();

                        SHMessageBox.Show(this, @"Core main is already running.", FormFactory.PrjName,
                                 SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);

                        // exit if error
                        Process.GetCurrentProcess().Kill();
                    }
                }
                // -- check if the driver info folder is available
                var driverInfoFolder = BusinessLayer.Utils.DriverInfoLocation();
                // A missing driver info folder also kills the process instead of closing the form.
                // Kill ends the process at once, so OnFormClosing and the BApplicationExit flag
                // play no part on this path.
                if (!Directory.Exists(driverInfoFolder))
                {
                    // status updates on error
                    SplashScreen.CloseSplashScreen();
                    Application.DoEvents();

                    SHMessageBox.Show(this, @"Driver info folder not found: " + driverInfoFolder + ".", FormFactory.PrjName,
                                    SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    // exit if error
                    Process.GetCurrentProcess().Kill();
                    return; //exit from here
                }
                // -- check if an activated configuration is present
                if (!GeneralFunctions.ChkActivatedConfigPresent())
                {
                    // status updates on error
                    SplashScreen.CloseSplashScreen();
                    Application.DoEvents();

                    SHMessageBox.Show(this, @"Please activate a configuration first.", FormFactory.PrjName,
                                    SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                    BApplicationExit = true;
                    // exit if error
                    Close();
                    return; //exit from here
                }
                //if no active driver
                if (!GeneralFunctions.ChkDriverFolderAvailableForActiveConfig())
                {
                    // status updates on error
                    SplashScreen.CloseSplashScreen();
                    Application.DoEvents();

                    // This message box is shown without an owner window, unlike the other abort
                    // messages in this method.
                    SHMessageBox.Show(@"Device assembly / file not found. Please (re)install the instrumnet driver(s).", FormFactory.PrjName,
                                    SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Question);
                    BApplicationExit = true;
                    // exit if error
                    Close();
                    return; //exit from here
                }

                // An empty string means every driver file of the active configuration was found.
                // Any other value is taken as the device GUID whose driver is missing, and it is
                // shown upper-cased in the message.
                var missingDriverId = GeneralFunctions.ChkDriverFilesAvailableForActiveConfig();
                if (missingDriverId != string.Empty)
                {
                    // status updates on error
                    SplashScreen.CloseSplashScreen();
                    Application.DoEvents();

                    string configVal = Utils.GetActivatedConfig();

                    // Builds a multi-line message naming the active configuration in quotes and
                    // the GUID. For configuration Lab1 and GUID ab12, the second line reads "(with
                    // Device GUID AB12)".
                    string strNoDriver = "Configuration " + "\"" + configVal + "\"" + Environment.NewLine
                        + "(with Device GUID " + missingDriverId.ToUpper() + ") " + Environment.NewLine
                        + "is configured but the driver is damaged or not installed. " + Environment.NewLine +
                        "Please run " + Resources.AppName + " configuration.";

                    SHMessageBox.Show(this, strNoDriver, FormFactory.PrjName,
                        SHMessageBox.MessageBoxButtons.OK,
                        SHMessageBox.MessageBoxIcons.Error);
                    BApplicationExit = true;
                    // exit if error
                    Close();
                    return; //exit from here
                }

                // Only more than one autosampler aborts startup. With 2 samplers the error is
                // shown and the form closes; 1 or 0 lets loading continue, and zero is instead
                // refused later when a new run table is requested.
                var numberOfSamplers = GeneralFunctions.GetNumberOfSamplers();
                if (numberOfSamplers > 1)
                {
                    // status updates on error
                    SplashScreen.CloseSplashScreen();
                    Application.DoEvents();

                    SHMessageBox.Show(this, @"The system contains two or more autosamplers. Please reconfigure the system.", FormFactory.PrjName,
                                    SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    BApplicationExit = true;
                    // exit if error
                    Close();
                    return; //exit from here
                }

                // From here on, all checks have passed; the status bar menu and the configuration
                // caption are set up before any project loading.
                AddStatusBarContextMenu();

                butActiveConfiguration.Text = string.Format("Active Configuration: {0}", Utils.GetActivatedConfig());

                // Abort and Stop start disabled, before any project, device or queue state is
                // loaded.
                DisableAbort();
                DisableStop();

                if (IsApplicationVersionCurrent())
                {
                    // LoadProject may show prompts and child forms, and it can close this form
                    // when the user declines to create a project. The method has no return after
                    // it, so the calls that follow still execute in that case.
                    LoadProject();
                    SetColumnsInErrLog();
                    LoadStatusForDevices();
                    LoadDevicesForDirectControl();
                    AddActiveDevicesInRuntable();
                    FlgIsQueueRunning = true;
                    // The blank form is opened last, after the project and device views are
                    // prepared.
                    LoadBlankForm();
                }
                else
                {
                    Close();
                }
                // Show and Activate bring the main window up and to the front once the splash
                // screen has been closed.
                Show();
                SplashScreen.CloseSplashScreen();
                Activate();
            }
            catch (Exception error)
            {
                // An exception anywhere in the load sequence is logged and reported, and startup
                // stops at the failing step. The form itself is not closed by this handler.
                ErrorLog.WriteErrorToFile(error);
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();

                SHMessageBox.Show(this, error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Returns true in every case, so the load handler always takes its loading branch.
        /// </summary>
        private static bool IsApplicationVersionCurrent()
        {
            return true;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Load empty blank form first in the MDI
        /// </summary>
        private void LoadBlankForm()
        {
            FormFactory.ShowForms("frmBlankForm", this);
        }

        #endregion
        #region Control Events

        /// <summary>
        /// A new context menu with Edit, Save As and Delete is built on each click. Clicking a
        /// child node only selects it. Clicking a top-level project node attaches the menu to that
        /// node, so right-clicking it shows the menu, and each further click replaces it.
        /// </summary>
        private void TrvProjectNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                var conMenuNavigate = new ContextMenu();

                var menuItemEditProject = new MenuItem("Edit");
                var menuItemSaveProject = new MenuItem("Save As");
                var menuItemDeleteProject = new MenuItem("Delete");

                conMenuNavigate.MenuItems.Add(menuItemEditProject);
                conMenuNavigate.MenuItems.Add(menuItemSaveProject);
                conMenuNavigate.MenuItems.Add(menuItemDeleteProject);

                if (e.Node.Parent != null)
                {
                    // this is to make sure that the selected node is not the root node
                    trvProject.SelectedNode = e.Node;
                }
                else
                {
                    e.Node.ContextMenu = conMenuNavigate;
                }
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        private void ButViewProjectClick(object sender, EventArgs e)
        {
            try
            {
                var viewProject = FormFactory.ShowForms("frmViewProjects", this) as frmViewProjects;

                // The as cast yields null when FormFactory returns something other than a
                // frmViewProjects, and then nothing is focused.
                if (viewProject != null)
                    viewProject.Focus();
        }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Restores child forms whose Tag equals tabName exactly (case-sensitive) and any child
        /// tagged BlankForm (case-insensitive), and minimizes every other tagged child. Children
        /// with no Tag are left as they are. Each restored child sets the main caption in turn, so
        /// the last one in MdiChildren order wins.
        /// </summary>
        private void MinMaxForms(string tabName)
        {
            //Hide all other child forms here
            var forms = MdiChildren;
            foreach (var theForm in forms)
            {
                if (theForm.Tag != null)
                {
                    // For tabName rbnTabQueue with children tagged rbnTabQueue, BlankForm and
                    // rbnStatus in that order, the first two are restored and the third is
                    // minimized. The caption ends as the blank-form caption because that child
                    // came last.
                    if (Convert.ToString(theForm.Tag) == tabName)
                    {
                        Text = string.Format("{0} - {1}", theForm.Text, FormFactory.PrjName);
                        theForm.WindowState = FormWindowState.Normal;
                    }
                    else if (
                        string.Compare(Convert.ToString(theForm.Tag), "BlankForm", StringComparison.OrdinalIgnoreCase) ==
                        0)
                    {
                        Text = string.Format(" {0}", FormFactory.PrjName);
                        theForm.WindowState = FormWindowState.Normal;
                    }
                    else
                    {
                        theForm.WindowState = FormWindowState.Minimized;
                    }
                }
            }
        }

        /// <summary>
        /// Each ribbon tab shows a different arrangement of the dtCoreMain dock panel: panels are
        /// added to or removed from its Controls, and the matching child forms are restored through
        /// MinMaxForms. The tab name is matched exactly, so a tab with an unlisted name falls into
        /// the default case.
        /// </summary>
        private void RbnCoreMainSelectedTabChanged(object sender, EventArgs e)
        {
            try
            {
                switch (rbnCoreMain.SelectedTab.Name.ToString(CultureInfo.InvariantCulture))
                {
                    case "rbnTabProject":

                        // While isInitializingTabs is set, the first project-tab selection only
                        // clears the flag and skips the layout below; every later selection runs
                        // it.
                        if (isInitializingTabs)
                        {
                            isInitializingTabs = false;
                            return;
                        }

                        MinMaxForms("rbnTabProject");
                        dtCoreMain.Visible = true;
                        dtRunTable.Visible = false;
                        dtProject.Show();
                        dtError.Show();

                        // The ContainsKey check on the control name keeps dtError from being added
                        // twice when the tab is selected repeatedly.
                        if (!dtCoreMain.Controls.ContainsKey(dtError.Name)) dtCoreMain.Controls.Add(dtError);

                        dtCoreMain.Controls.Remove(dtProject);
                        dtCoreMain.Controls.Remove(dtRunTable);
                        // The error tree is rebuilt on every project-tab selection, so project
                        // folders added since the last visit appear in it.
                        GetProjectsForErrorViewer();
                        dtCoreMain.Show();
                        dtError.Show();
                        break;

                    case "rbnTabMethod":
                        MinMaxForms("rbnTabMethod");
                        dtCoreMain.Visible = false;
                        dtRunTable.Visible = false;
                        break;

                    case "rbnTabRunTable":
                        dtCoreMain.Visible = true;
                        dtRunTable.Visible = true;
                        dtRunTable.Show();
                        dtCoreMain.Show();

                        // For this tab only dtRunTable stays hosted in dtCoreMain; the project and
                        // error panels are removed.
                        if (!dtCoreMain.Controls.ContainsKey(dtRunTable.Name)) dtCoreMain.Controls.Add(dtRunTable);
                        dtCoreMain.Controls.Remove(dtProject);
                        dtCoreMain.Controls.Remove(dtError);

                        dtCoreMain.Visible = true;
                        dtRunTable.Visible = true;
                        dtRunTable.Show();
                        dtCoreMain.Show();
                        // GetRunTable runs before MinMaxForms. The loop below then focuses the
                        // first child named frmRunTable whose Tag is rbnTabRunTable, comparing
                        // both case-insensitively; if there is no such child, nothing is focused.
                        GetRunTable();
                        MinMaxForms("rbnTabRunTable");
                        var runTableForm = MdiChildren;

                        for (var i = 0; i < runTableForm.Length; i++)
                        {
                            var tempForm = runTableForm[i];

                            if (
                                string.Compare(Convert.ToString(tempForm.Tag), "rbnTabRunTable",
                                    StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (string.Compare(tempForm.Name, "frmRunTable", StringComparison.OrdinalIgnoreCase) ==
                                    0)
                                {
                                    tempForm.Focus();
                                    break;
                                }
                            }
                        }
                        break;

                    case "rbnTabQueue":
                        dtCoreMain.Visible = true;
                        dtProject.Visible = true;

                        // The queue tab hosts dtProject in dtCoreMain and removes the run table
                        // and error panels.
                        if (!dtCoreMain.Controls.ContainsKey(dtProject.Name)) dtCoreMain.Controls.Add(dtProject);
                        dtCoreMain.Controls.Remove(dtRunTable);
                        dtCoreMain.Controls.Remove(dtError);
                        dtCoreMain.Visible = true;
                        dtProject.Visible = true;
                        dtCoreMain.Show();
                        dtProject.Show();
                        MinMaxForms("rbnTabQueue");
                        break;

                    case "rbnStatus":
                        MinMaxForms("rbnStatus");

                        dtCoreMain.Visible = false;
                        dtRunTable.Visible = false;
                        break;

                    case "rbnTabDirectControl":
                        MinMaxForms("rbnTabDirectControl");
                        dtCoreMain.Visible = false;
                        dtRunTable.Visible = false;
                        break;

                    // Diagnostics hides all four panels and detaches dtProject and dtRunTable,
                    // leaving dtError in dtCoreMain if it was there.
                    case "rbnDiagnostics":
                        MinMaxForms("rbnDiagnostics");
                        dtCoreMain.Visible = false;
                        dtRunTable.Visible = false;
                        dtProject.Visible = false;
                        dtError.Visible = false;
                        dtCoreMain.Controls.Remove(dtProject);
                        dtCoreMain.Controls.Remove(dtRunTable);
                        break;

                    // Selecting the exit tab closes the main form through ExitApplication.
                    case "rbnTabExit":
                        ExitApplication();
                        break;

                    // Any tab name not listed above hides dtCoreMain and adds dtRunTable and
                    // dtProject back into it.
                    default:
                        dtCoreMain.Visible = false;
                        dtCoreMain.Controls.Add(dtRunTable);
                        dtCoreMain.Controls.Add(dtProject);
                        break;
                }
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        private void ButMethodEditorClick(object sender, EventArgs e)
        {
            try
            {
                // The editor is started with an empty string argument, and the cursor is reset to
                // the arrow after the call returns.
                Utils.StartMethodEditor(string.Empty);
                Cursor = Cursors.Arrow;
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Closing the splash screen first keeps it from staying on screen when the form
                // closes during startup, for example after a failed check in the load handler.
                // base.OnFormClosing then raises the FormClosing event, which handlers may cancel.
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                base.OnFormClosing(e);
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Exit Appllication
        /// </summary>
        private void ExitApplication()
        {
            try
            {
                // Close goes through OnFormClosing, so the splash screen is closed and FormClosing
                // handlers run as for any other close.
                Close();
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Decides how the project is set up at startup. If project folders exist, the
        /// CurrentProject app setting is shown on butCurrentProject; if that setting is empty or
        /// whitespace, the user must pick a project. If the location is missing or has no
        /// subfolders, the user is asked to create one.
        /// </summary>
        private void LoadProject()
        {
            try
            {
                var projectLocation = Utils.ProjectLocation();

                if (Directory.Exists(projectLocation))
                {
                    var directory = new DirectoryInfo(projectLocation);

                    var directories = directory.GetDirectories();
                    // Only subfolders count as projects. Files directly in the project location
                    // are ignored, so a location holding only files is treated as empty.
                    if (directories.Length > 0)
                    {
                        //get last loaded project
                        currentProjectName = GeneralFunctions.GetAppConfig("CurrentProject");

                        if (!string.IsNullOrWhiteSpace(currentProjectName))
                            butCurrentProject.Text = currentProjectName;
                        else
                            LoadExistingProject();
                    }
                    else
                    {
                        // CreateProjectPrompt calls LoadProject again after its create dialog
                        // closes. The pair therefore repeats until a project folder exists or the
                        // user declines, which closes the form.
                        CreateProjectPrompt();
                    }
                }
                else
                {
                    CreateProjectPrompt();
                }
            }
            catch (Exception error)
            {
                // The splash screen is closed before the error box because LoadProject runs during
                // startup while it may still be visible.
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Get Projects and insert in TreeView
        /// </summary>
        public void GetProjects()
        {
            // Rebuilds trvProject from scratch. Each subfolder of ProjectRoot becomes a top-level
            // node keyed and labelled by its name, and each of its own subfolders becomes an
            // unkeyed child. For example, ProjectRoot holding Alpha with subfolders Run1 and Run2
            // gives node Alpha with children Run1 and Run2.
            try
            {
                trvProject.Nodes.Clear();

                var projectLocation = Utils.DataBaseLocation();
                // ProjectRoot is appended with no separator, so DataBaseLocation must return a
                // path ending in a separator for this to name a folder inside it.
                projectLocation += "ProjectRoot";

                if (Directory.Exists(projectLocation))
                {
                    var directory = new DirectoryInfo(projectLocation);
                    var directories = directory.GetDirectories();

                    if (directories.Length > 0)
                    {
                        foreach (var currentDirectory in directories)
                        {
                            trvProject.Nodes.Add(currentDirectory.Name.ToString(CultureInfo.InvariantCulture),
                                currentDirectory.Name.ToString(CultureInfo.InvariantCulture));
                            var tempDirProject = projectLocation + Path.DirectorySeparatorChar +
                                                 currentDirectory.Name.ToString(CultureInfo.InvariantCulture);
                            var projecDir = new DirectoryInfo(tempDirProject);
                            var projecDirectories = projecDir.GetDirectories();

                            foreach (var dataFile in projecDirectories)
                            {
                                var child = new TreeNode {Text = dataFile.Name.ToString(CultureInfo.InvariantCulture)};
                                // Children are attached by looking up the parent through the key
                                // added just above.
                                trvProject.Nodes[currentDirectory.Name.ToString(CultureInfo.InvariantCulture)].Nodes.Add(child);
                            }
                            trvProject.ImageList = imgListProject;
                            trvProject.ImageIndex = 0;
                        }

                        // When NewProjectName is set, it is selected after the rebuild. Find
                        // searches keys at all levels, but only top-level nodes carry keys, so
                        // only a project node can match. HideSelection is turned off so the
                        // selection stays visible when the tree loses focus.
                        if (!string.IsNullOrEmpty(NewProjectName))
                        {
                            var projectnode = trvProject.Nodes.Find(NewProjectName, true);
                            trvProject.HideSelection = false;
                            if (projectnode.Length > 0)
                                trvProject.SelectedNode = projectnode[0];
                        }
                    }
                    else
                    {
                        // With ProjectRoot missing or empty, the tree stays cleared and the user
                        // is asked to create a project.
                        CreateProjectPrompt();
                    }
                }
                else
                {
                    CreateProjectPrompt();
                }
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Reached when project folders exist but no current project is recorded. It warns the
        /// user, reuses an open frmViewProjects or opens one, marks it as having no project
        /// selected, and disables every tab except the project tab. If no frmViewProjects can be
        /// obtained, it returns before any tab is disabled.
        /// </summary>
        private void LoadExistingProject()
        {
            try
            {
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                SHMessageBox.Show("Please select a project first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                var viewProject = Application.OpenForms["frmViewProjects"] as frmViewProjects ??
                                  FormFactory.ShowForms("frmViewProjects", this) as frmViewProjects;
                if (viewProject == null) return;
                viewProject.IsNoProjectSelected = true;
                DisableAllTabs();
                viewProject.Show();
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Tabs are matched by name, ignoring case. Only rbnTabProject keeps its state, and nothing
        /// here enables any tab again.
        /// </summary>
        private void DisableAllTabs()
        {
            //nort to disable project tab - as project needs to be selected first 
            for (var i = 0; i < rbnCoreMain.Tabs.Count; i++)
            {
                if (string.Compare(rbnCoreMain.Tabs[i].Name.ToString(CultureInfo.InvariantCulture), "rbnTabProject",
                    StringComparison.OrdinalIgnoreCase) != 0)
                    rbnCoreMain.Tabs[i].Enabled = false;
            }
        }

        /// <summary>
        /// Prosmpt user to create a new project
        /// </summary>
        private void CreateProjectPrompt()
        {
            try
            {
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                DialogResult diaResult = SHMessageBox.Show(@"The last used project does not exist. Do you want to create a project?",
                    FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Warning);
                if (diaResult == DialogResult.Yes)
                {
                    var ddlNewProject = new frmCreateProject { StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false };
                    // The dialog result is not read. LoadProject re-examines the folders instead,
                    // so closing the dialog without creating a project leads back to this prompt
                    // while the folders are still missing or empty.
                    ddlNewProject.ShowDialog();
                    LoadProject();
                }
                else
                {
                    // Answering No closes the main form, which ends startup.
                    Close();
                }
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Populate Tree for Error Window
        /// </summary>
        public void GetProjectsForErrorViewer()
        {
            try
            {
                // Each call creates a new ProjectTreePopulation bound to trvError and stores it in
                // the field, replacing the previous one. The tree is filled from ProjectLocation,
                // whereas GetProjects reads DataBaseLocation plus ProjectRoot.
                theProjectTreePopulation = new ProjectTreePopulation(trvError);
                theProjectTreePopulation.GetProjects(Utils.ProjectLocation(), imageList1);
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        private void ButNewRunTableClick(object sender, EventArgs e)
        {
            var numberOfSamplers = GeneralFunctions.GetNumberOfSamplers();

            // A run table needs an autosampler: with zero samplers a warning is shown and no form
            // is opened.
            if (0 == numberOfSamplers)
            {
                SHMessageBox.Show(@"The system configuration does not contain an autosampler. Therefore, a runtable cannot be created", "Warning",
                    SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Question);
                return;
            }

            try
            {
                var runtable = FormFactory.ShowForms("frmRunTable", this) as frmRunTable;

                if (runtable == null) return;

                // The run table form is reset for a new entry, with no edit file name and no
                // import flag. Both are set before SetNewState and AddInRunTable run, and the form
                // is focused afterwards.
                runtable.EditFileName = string.Empty;
                runtable.FromImport = false;
                runtable.SetNewState();
                runtable.AddInRunTable();
                runtable.Focus();
            }
            catch (Exception error)
            {
                ErrorLog.WriteErrorToFile(error);
                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                 SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Takes an object, so its signature fits delegates such as ParameterizedThreadStart. A
        /// null argument or one that is not a ControllerInitParams is ignored silently; otherwise
        /// its Controller is initialized with its InitData.
        /// </summary>
        void InitController(object controllerInitParams)
        {
            try
            {
                if (controllerInitParams != null)
                {
                    var initParams = controllerInitParams as ControllerInitParams;
                    if (initParams != null)
                    {
                        initParams.Controller.Initialize(initParams.InitData);
                    }
                }
            }
            catch (Exception error)
            {
                // Initialization failures are logged and shown as a message instead of propagating
                // to the caller.
                ErrorLog.WriteErrorToFile(error);

                SHMessageBox.Show(error.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }
    }
}
