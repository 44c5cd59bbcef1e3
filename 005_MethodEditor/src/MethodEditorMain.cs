/*
 * Acts as the main MDI window of the method editor. On load it runs a fixed chain of checks: no
 * running process named CoreConfig, an activated system configuration, a non-empty current project
 * whose folder exists, and a driver folder. If any check fails it closes itself with
 * bApplicationExit set; otherwise it opens the method view form, fills the project tree with the
 * current project and its Methods folder, and opens either the method file named on the command
 * line or an empty new method. Open, Save, Save As, Preview, Delete, Print and Export only raise
 * events carrying the active MDI child, so the child forms that subscribe do the work. Status-bar
 * buttons store a child form's name in their Tag, and the click handler and the Close context menu
 * use it to find that child.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using C1.Win.C1Ribbon;
using CustomUIControls;
using BusinessLayer;
using MethodEditor.Controls;

namespace MethodEditor
{
    public partial class MethodEditorMain : MethodEditor.Controls.SHForms
    {
        /// <summary>
        /// Gets the current project path
        /// </summary>
        #region ProjectPath

        public static string strProjectPath
        {
            // Rebuilt on every read from the database location, a ProjectRoot folder and
            // FormFactory.CurrentProject, so it follows changes to the current project. For
            // example, if DataBaseLocation returned C:\Data\ and the project were Demo, the result
            // is C:\Data\ProjectRoot\Demo. No separator is inserted before ProjectRoot, so
            // DataBaseLocation is expected to end with one.
            get
            {
                return Utils.DataBaseLocation() + @"ProjectRoot\" + FormFactory.CurrentProject;
            }
        }
        
        #endregion

        /// <summary>
        /// The only project subfolder the tree shows; GetProjects, GetActiveProject and
        /// tvProject_AfterSelect compare against it ignoring case.
        /// </summary>
        private string strMethodFolderName = "Methods";
        /// <summary>
        /// The parent of strProjectPath, that is, the ProjectRoot folder holding every project
        /// folder. As a static field initializer it is computed once, when the class is first used,
        /// from the project current at that moment; later changes to CurrentProject do not move it.
        /// </summary>
        public static string ProjectRootPath = Directory.GetParent(MethodEditor.MethodEditorMain.strProjectPath).FullName;
        /// <summary>
        /// Set to true by each failing check in MethodEditorMain_Load just before the form closes;
        /// Load returns early when CheckCoreSystemConfigurationRunning has set it. Being static, it
        /// is shared by every instance.
        /// </summary>
        public static bool bApplicationExit = false;
        // containts the last known import / export folder
        private string lastKnownImportExportDir = "";
        /// <summary>
        /// Gets or Sets the last known import / export directory.
        /// </summary>
        #region LastKnownImportExportDir
        public string LastKnownImportExportDir
        {
            // Plain wrapper over lastKnownImportExportDir; butMethodImport_Click reads and updates
            // the field directly rather than through this property.
            get
            {
                return lastKnownImportExportDir; 
            }
            set
            {
                lastKnownImportExportDir = value; 
            }
        }
        #endregion
        /// <summary>
        /// Stays null until AddStatusBarContextMenu runs, and theRibbonButton_MouseEnter
        /// dereferences it, so the menu has to exist before status-bar buttons are hovered.
        /// </summary>
        private ContextMenu theStatusBarContextMenu = null;


        public static bool bAlreadyAskedForExit = false;

        #region Constructor
        /// <summary>
        /// Only builds the controls; every check and all population happen in
        /// MethodEditorMain_Load.
        /// </summary>
        public MethodEditorMain()
        {
            InitializeComponent();
        }

        // Delegate event handles
        #region Delegates

        public delegate void delExportEvent(object sender, EventArgs e);
        /// <summary>
        /// All seven delegates have the same (sender, EventArgs) shape as EventHandler.
        /// </summary>
        public delegate void delEditEvent(object sender, EventArgs e);
        public delegate void delSaveEvent(object sender, EventArgs e);
        public delegate void delSaveAsEvent(object sender, EventArgs e);
        public delegate void delPreviewEvent(object sender, EventArgs e);
        public delegate void delDeleteEvent(object sender, EventArgs e);
        public delegate void delPrintEvent(object sender, EventArgs e);

        /// <summary>
        /// Each event is raised by the matching ribbon button handler, only when it has
        /// subscribers, with the active MDI child as sender; that sender is null when no child is
        /// open.
        /// </summary>
        public event delExportEvent ExportEvent;
        public event delEditEvent EditEvent;
        public event delSaveEvent SaveEvent;
        public event delSaveAsEvent SaveAsEvent;
        public event delPreviewEvent PreviewEvent;
        public event delDeleteEvent DeleteEvent;
        public event delPrintEvent PrintEvent;

        #endregion

        #endregion

        #region ProjectExpolrer_Functions

        /// <summary>
        /// Gets the list of projects
        /// </summary>
        public void GetProjects()
        {
            // Adds each folder under ProjectRootPath as a root node, keyed and labelled by its
            // name, plus one child node if the folder has a Methods subfolder in any casing; other
            // subfolders are skipped. The tree is cleared first, so repeated calls do not
            // duplicate nodes. An empty root shows an error box and leaves the tree empty. Any
            // exception, such as a missing root folder, is only written to the error log.
            try
            {
                DirectoryInfo projectRootDI = new DirectoryInfo(ProjectRootPath);
                DirectoryInfo[] dDirInfo = projectRootDI.GetDirectories();

                this.trvProject.Nodes.Clear();
                if (dDirInfo.Length != 0)
                {
                    foreach (DirectoryInfo subdir in dDirInfo)
                    {

                        // The key given here is what the Nodes[name] lookup below uses to reach
                        // this node.
                        this.trvProject.Nodes.Add(subdir.Name.ToString(), subdir.Name.ToString());

                        string spath = ProjectRootPath + Path.DirectorySeparatorChar + subdir.Name.ToString();
                        DirectoryInfo dCurProjectDirInfo = new DirectoryInfo(spath);
                        DirectoryInfo[] dSubInfo = dCurProjectDirInfo.GetDirectories();

                        foreach (DirectoryInfo subdir1 in dSubInfo)
                        {
                            // String.Compare with ignoreCase true returns 0 only for equal names,
                            // so every folder except Methods is skipped.
                            if (String.Compare(strMethodFolderName, subdir1.Name, true) != 0)
                            {
                                continue;
                            }
                            TreeNode childNode = new TreeNode();

                            childNode.Text = subdir1.Name.ToString();

                            trvProject.Nodes[subdir.Name.ToString()].Nodes.Add(childNode);
                        }
                        // Set inside the loop, once per project; image index 0 is used for every
                        // node.
                        trvProject.ImageList = imgListProject;
                        trvProject.ImageIndex = 0;
                    }
                }
                else
                {
                    SHMessageBox.Show("Please open a project first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                }
            }
            catch (Exception e)
            {

                BusinessLayer.ErrorLog.WriteErrorToFile(e);
            }
        }

        /// <summary>
        /// Gets the active project
        /// </summary>
        public void GetActiveProject()
        {

            // Builds the tree the same way as GetProjects, but only for the folder whose name
            // equals FormFactory.CurrentProject ignoring case. If no folder matches, the tree
            // stays empty and no message is shown. MethodEditorMain_Load later indexes
            // Nodes[project].Nodes[0], so it needs both the project node and its Methods child
            // from this method.
            try
            {
                DirectoryInfo projectRootDI = new DirectoryInfo(ProjectRootPath);
                DirectoryInfo[] dDirInfo = projectRootDI.GetDirectories();

                this.trvProject.Nodes.Clear();

                if (dDirInfo.Length != 0)
                {

                    foreach (DirectoryInfo subdir in dDirInfo)
                    {
                        // Ordinal, case-insensitive match, so a current project of demo finds a
                        // folder named Demo.
                        if (FormFactory.CurrentProject.Equals(subdir.Name, StringComparison.OrdinalIgnoreCase))
                        {

                            this.trvProject.Nodes.Add(subdir.Name.ToString(), subdir.Name.ToString());

                            string spath = ProjectRootPath + Path.DirectorySeparatorChar + subdir.Name.ToString();
                            DirectoryInfo dCurProjectDirInfo = new DirectoryInfo(spath);
                            DirectoryInfo[] dSubInfo = dCurProjectDirInfo.GetDirectories();

                            foreach (DirectoryInfo subdir1 in dSubInfo)
                            {

                                if (String.Compare(strMethodFolderName, subdir1.Name, true) != 0)
                                {
                                    continue;
                                }

                                TreeNode childNode = new TreeNode();

                                childNode.Text = subdir1.Name.ToString();

                                trvProject.Nodes[subdir.Name.ToString()].Nodes.Add(childNode);
                            }
                            trvProject.ImageList = imgListProject;
                            trvProject.ImageIndex = 0;

                            // Only one folder can match, so the scan stops at the first one.
                            break;

                        }
                    }
                }
                else
                {
                    // Reached only when the root holds no project folders at all, not when the
                    // current project is merely absent.
                    SHMessageBox.Show("Please open a project first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                }
            }
            catch (Exception e)
            {

                BusinessLayer.ErrorLog.WriteErrorToFile(e);
            }
        }
        #endregion

        /// <summary>
        /// Looks for running processes named CoreConfig; if there is at least one it reports the
        /// clash, sets bApplicationExit and closes the form. A failure of the lookup itself is only
        /// logged, so loading then carries on.
        /// </summary>
        private void CheckCoreSystemConfigurationRunning()
        {
            try
            {
                Process[] runningProcesses = RunningProcesses.GetProcessesByName("CoreConfig");
                if (runningProcesses.Length > 0)
                {
                    SHMessageBox.Show("Method editor cannot be started if system configuration is already running.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    bApplicationExit = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        private void AddStatusBarContextMenu()
        {
            try
            {
                // Each call builds a new menu that replaces the previous one. Its single item is
                // later looked up by the name Close, so that Name must match the lookup in
                // theRibbonButton_MouseEnter.
                theStatusBarContextMenu = new ContextMenu();
                MenuItem theCloseMenuItem = new MenuItem("Close");

                theCloseMenuItem.Name = "Close";
                theStatusBarContextMenu.MenuItems.Add(theCloseMenuItem);

                theCloseMenuItem.Click += new EventHandler(theCloseMenuItem_Click);
                statusBarGbl.ContextMenu = theStatusBarContextMenu;
            }
            catch (System.Exception)
            {
                // Rethrows unchanged, so the caller's handler sees the original exception and
                // stack trace.
                throw;
            }
        }


        /// <summary>
        /// Adds forms in status bar
        /// </summary>
        /// <param name="txtData">name of the form</param>
        public void AddInstatusBar(string frmName, string txtData)
        {
            // Opens the form named frmName through FormFactory.ShowUserControl and makes it a
            // child of this window. It then adds a status-bar button labelled with the form's
            // trimmed Text, followed by a separator named that text plus Seprator. The button's
            // Tag holds frmName, which theRibbonButton_Click and the Close menu compare with child
            // form names. RemoveFromStatusBar must be given the same trimmed text to find both
            // items.
            RibbonButton oRibbonButton = null;
            RibbonSeparator oRibbonSeparator = null;
            try
            {
                oRibbonButton = new RibbonButton();
                oRibbonSeparator = new RibbonSeparator();
                CustomUIControls.SHForms objForms = null;
                objForms = FormFactory.ShowUserControl(frmName);

                objForms.MdiParent = this;

                if (objForms != null)
                {
                    oRibbonButton.Name = objForms.Text.Trim();
                    oRibbonButton.Text = objForms.Text.Trim();
                }

                oRibbonButton.Tag = frmName;

                // Passing untrimmed Text is fine because SelectImage trims before matching.
                oRibbonButton.LargeImage = SelectImage(objForms.Text);

                oRibbonButton.ToolTip = objForms.Text.Trim();
                oRibbonButton.Click += new EventHandler(theRibbonButton_Click);
                oRibbonButton.MouseEnter += new EventHandler(theRibbonButton_MouseEnter);

                oRibbonSeparator.Name = objForms.Text.Trim() + "Seprator";
                statusBarGbl.LeftPaneItems.Add(oRibbonButton);
                statusBarGbl.LeftPaneItems.Add(oRibbonSeparator);

                // The form returned by ShowUserControl is disposed once its text has been copied
                // onto the status-bar items.
                objForms.Dispose();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        

        /// <summary>
        /// Copies the hovered button's Tag, a form name, onto the Close menu item, so a right-click
        /// Close acts on the button under the mouse. theStatusBarContextMenu must already exist,
        /// because it is dereferenced here.
        /// </summary>
        private void theRibbonButton_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (((RibbonButton)sender) != null)
                {
                    if (theStatusBarContextMenu.MenuItems["Close"] != null)
                        theStatusBarContextMenu.MenuItems["Close"].Tag = ((RibbonButton)sender).Tag;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///  Removes list of forms from status bar
        /// </summary>
        /// <param name="txtData">Name of the form</param>
        public void RemoveFromStatusBar(string txtData)
        {
            // Removes the item named txtData, then the separator named txtData plus Seprator,
            // which is the pair AddInstatusBar created. The separator is removed only if the
            // collection contains that name.
            RibbonItem oTmpRibbonItem = null;
            try
            {
                statusBarGbl.LeftPaneItems.Remove(txtData);

                if (statusBarGbl.LeftPaneItems.Contains(txtData + "Seprator"))
                {
                    oTmpRibbonItem = statusBarGbl.LeftPaneItems[txtData + "Seprator"] as RibbonItem;
                    if (oTmpRibbonItem != null)
                    {
                        statusBarGbl.LeftPaneItems.Remove(oTmpRibbonItem);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// This method closes the form
        /// </summary>
        /// <param name="formName">Name of the form to close</param>
        private void CloseForm(string formName)
        {
            // Application.OpenForms returns null for a name with no open form, so the caller must
            // pass the Name of a form that is open.
            Application.OpenForms[formName].Close();
        }

        /// <summary>
        /// Gets the list of images for icons
        /// </summary>
        /// <param name="txtData">Name of the image</param>
        /// <returns>Image</returns>
        private Bitmap SelectImage(string txtData)
        {
            // Maps a trimmed title to a resource image: preview or View Methods give preview, new
            // or New Method give _new, Active gives Active, and anything else falls back to the
            // resource named new. Matching is exact and case-sensitive after trimming. For
            // example, " New Method " trims to New Method and gets _new, while new method gets the
            // fallback.
            Bitmap oRibbonImage = null;
            switch (txtData.Trim())
            {
                case "preview":
                case "View Methods":
                    oRibbonImage = (Bitmap)CustomUIControls.ImageCollection.ResourceManager.GetObject(@"preview");
                    break;
                case "new":
                case "New Method":
                    oRibbonImage = (Bitmap)CustomUIControls.ImageCollection.ResourceManager.GetObject("_new");
                    break;
                case "Active":
                    oRibbonImage = (Bitmap)CustomUIControls.ImageCollection.ResourceManager.GetObject("Active");
                    break;
                default:
                    oRibbonImage = (Bitmap)CustomUIControls.ImageCollection.ResourceManager.GetObject("new");
                    break;
            }
            return oRibbonImage;
        }

        /// <summary>
        /// Method to exit menu editor
        /// </summary>
        private void ExitApplication()
        {
            // Close runs the form's closing events; any exception from them is logged and shown
            // rather than rethrown.
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Adds the current project button in the right pane of the status bar
        /// </summary>
        public void AddInStatusBarRightPan()
        {
            // Adds the right-pane button named btnActiveProject with placeholder text.
            // SetRightPanToolTip finds the button by that name, so this has to run first.
            RibbonButton tempItem = null;
            try
            {
                tempItem = new RibbonButton();
                tempItem.Name = "btnActiveProject";
                tempItem.Text = "current project not available";
                tempItem.ToolTip = "Current Project";
                statusBarGbl.RightPaneItems.Add(tempItem);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the button's Text, not its ToolTip, to Current Project: followed by the name and
        /// three spaces, and stores the bare name in Tag. For example, Demo gives "Current Project:
        /// Demo   ". It needs btnActiveProject to exist already.
        /// </summary>
        public void SetRightPanToolTip(string strToolTipMsg)
        {
            ((RibbonButton)statusBarGbl.RightPaneItems["btnActiveProject"]).Text = "Current Project: " + strToolTipMsg + "   ";
            (statusBarGbl.RightPaneItems["btnActiveProject"] as RibbonButton).Tag = strToolTipMsg;
        }

        /// <summary>
        /// Create new project with new method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        #region NewProject_MethodEditor

        private void rbnBtnNew_Click(object sender, EventArgs e)
        {
            // Opens the editor form in its empty new-method state; errors are logged and shown, as
            // in the other ribbon handlers.
            try
            {
                ShowDefaultNewScreen();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }
        #endregion



        #region MethodEditorMain_Events

        /// <summary>
        /// Gets invoked when the method editor is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MethodEditorMain_Load(object sender, EventArgs e)
        {
            // The checks run in a fixed order. Each failing check shows a message, sets
            // bApplicationExit, closes the form and returns, so nothing after it touches the
            // closing form. Only missing driver files are not fatal: they produce a warning and
            // loading continues.
            try
            {
                CheckCoreSystemConfigurationRunning();
                if (bApplicationExit) return; // the form is closed: loading on would use a disposed form

                // Runs CreateAndGivePermissionsToAppSetting on the settings file path from Utils
                // before the configuration checks.
                ApplicationSetting appSetting = new ApplicationSetting(Utils.GetAppSettingFilePath());
                appSetting.CreateAndGivePermissionsToAppSetting();
                
                if (GeneralFunctions.ChkActivatedConfigPresent() == false)
                {
                    SHMessageBox.Show("Please activate a system configuration first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    bApplicationExit = true;
                    this.Close();
                    return;
                }
                // Because of Trim, a name made only of spaces counts as empty.
                if (FormFactory.CurrentProject.Trim() == string.Empty)
                {
                    SHMessageBox.Show("Current project does not exist. Please check current project.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
                    bApplicationExit = true;
                    this.Close();
                    return;
                }
                // strProjectPath is rebuilt from the current project here, so this checks the
                // folder this run will use.
                if (Directory.Exists(strProjectPath) == false)
                {
                    SHMessageBox.Show("Current project does not exist. Please check current project.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
                    bApplicationExit = true;
                    this.Close();
                    return;
                }
                if (GeneralFunctions.ChkDriverFolderAvailableForActiveConfig() == false)
                {
                    SHMessageBox.Show("Driver information folder not available.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    bApplicationExit = true;
                    this.Close();
                    return;
                }
                string strTmpGuid = string.Empty;
                // A non-empty result is treated as a device GUID whose driver is not usable. It is
                // shown upper-cased in a warning only.
                strTmpGuid = GeneralFunctions.ChkDriverFilesAvailableForActiveConfig();
                if (strTmpGuid != string.Empty)
                {
                    SHMessageBox.Show ("Device GUID " + strTmpGuid.ToUpper() + " is configured but the driver is damaged or not installed. Please run " + FormFactory.PrjName + " configuration.",
                         FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
                }

                // Show view methods form
                frmViewMethods frmViewMethods1 = (frmViewMethods)FormFactory.ShowForms("frmViewMethods", this);
                
                // Preview and Print start disabled; the code of this class does not enable them
                // again.
                butPreview.Enabled = false;
                butPrint.Enabled = false;

                // Fills the tree with only the current project, which the node lookups below
                // depend on.
                GetActiveProject();

                string temp = FormFactory.CurrentProject.Trim();
                if (temp != string.Empty)
                {
                    // Selects the project's first child, the Methods node, which raises
                    // tvProject_AfterSelect. TreeNodeCollection's string indexer ignores case, so
                    // the trimmed name finds the node keyed by the real folder name. If the
                    // project node or its Methods child is missing, this line throws and the catch
                    // below logs and shows the error.
                    this.trvProject.SelectedNode = this.trvProject.Nodes[temp].Nodes[0];
                    frmViewMethods1.ProjectName = temp;
                    frmViewMethods1.ProjectSubfolder = this.trvProject.Nodes[temp].Nodes[0].Text;

                    string tmpStr = strProjectPath.Substring(strProjectPath.Trim().LastIndexOf(@"\"));
                    // The right-pane button must exist before SetRightPanToolTip looks it up by
                    // name.
                    AddInStatusBarRightPan();
                    SetRightPanToolTip(temp);

                }

                // Attaches the Close menu that theRibbonButton_MouseEnter and
                // theCloseMenuItem_Click depend on.
                AddStatusBarContextMenu();

                // GetCommandLineArgs puts the executable path at index 0, so args[1] is the first
                // real argument, treated as a method file path.
                string[] args = Environment.GetCommandLineArgs();
                if (args.Length > 1)
                {
                    String inputFileName = args[1];

                    if (System.IO.File.Exists(inputFileName))
                    {
                        // The editor takes the folder, with a trailing separator, and the bare
                        // file name separately. For example, C:\M\a.method becomes folder C:\M\
                        // and name a.method.
                        string methodName = System.IO.Path.GetFileName(inputFileName);
                        string sDictoryPath = System.IO.Path.GetDirectoryName(inputFileName);
                        string methodFolderPath = sDictoryPath + System.IO.Path.DirectorySeparatorChar;
                        frmMethodEditor objFrmMe = (frmMethodEditor)FormFactory.ShowForms("frmMethodEditor", this);
                        objFrmMe.strCurrMethodFolderPath = methodFolderPath;
                        objFrmMe.EditMethodName = methodName;
                        objFrmMe.Focus();
                    }
                    else
                    {
                        // A path that does not exist falls back to an empty new method instead of
                        // an error.
                        ShowDefaultNewScreen();
                    }
                }
                else
                {
                    ShowDefaultNewScreen();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Gets invoked when open button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnBtnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // With no subscribers, clicking Open does nothing.
                if (EditEvent != null)
                    EditEvent(this.ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }
        
        /// <summary>
        /// Gets invoked when save button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnBtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveEvent != null)
                {
                    // Subscribers receive the active MDI child, which is null when no child is
                    // open.
                    SaveEvent(this.ActiveMdiChild, e);

                    // After the save, an open frmViewMethods is given the project and subfolder
                    // selected in the tree again. This happens only when the selected node has a
                    // parent; with a root node selected, the view keeps its current values.
                    frmViewMethods objCheck = null;
                    if (Application.OpenForms["frmViewMethods"] != null)
                    {
                        objCheck = (frmViewMethods)Application.OpenForms["frmViewMethods"];
                    }

                    if (objCheck != null)
                    {
                        if (this.trvProject.SelectedNode != null && this.trvProject.SelectedNode.Parent != null)
                        {
                            objCheck.ProjectName = this.trvProject.SelectedNode.Parent.Text;
                            objCheck.ProjectSubfolder = this.trvProject.SelectedNode.Text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        private void rbnBtnSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                // Follows the same flow as rbnBtnSave_Click, but raises SaveAsEvent.
                if (SaveAsEvent != null)
                {
                    SaveAsEvent(this.ActiveMdiChild, e);

                    frmViewMethods objCheck = null;
                    if (Application.OpenForms["frmViewMethods"] != null)
                    {
                        objCheck = (frmViewMethods)Application.OpenForms["frmViewMethods"];
                    }

                    if (objCheck != null)
                    {
                        if (this.trvProject.SelectedNode != null && this.trvProject.SelectedNode.Parent != null)
                        {
                            objCheck.ProjectName = this.trvProject.SelectedNode.Parent.Text;
                            objCheck.ProjectSubfolder = this.trvProject.SelectedNode.Text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Gets invoked when delete button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnBtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (DeleteEvent != null)
                {
                    // Follows the same flow as Save: subscribers delete first, then an open view
                    // form is given the selected project and subfolder again.
                    DeleteEvent(this.ActiveMdiChild, e);

                     frmViewMethods objCheck = null;
                    if (Application.OpenForms["frmViewMethods"] != null)
                    {
                        objCheck = (frmViewMethods)Application.OpenForms["frmViewMethods"];
                    }

                    if (objCheck != null)
                    {
                        if (this.trvProject.SelectedNode != null && this.trvProject.SelectedNode.Parent != null)
                        {
                            objCheck.ProjectName = this.trvProject.SelectedNode.Parent.Text;
                            objCheck.ProjectSubfolder = this.trvProject.SelectedNode.Text;
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// This method gets invoked when the exit button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnBtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes the main form; errors from closing are logged and shown.
                this.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Gets invoked when the node is selected from the project explorer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // For a child node, the view form is obtained from FormFactory and restored. A Methods
            // node sets the parent as project and the node text as subfolder; any other child sets
            // its own text as project with an empty subfolder. Root nodes skip this block and only
            // reach the lock step below.
            if (this.trvProject.SelectedNode.Parent != null)
            {
                frmViewMethods frmViewMethods1 = (frmViewMethods)FormFactory.ShowForms("frmViewMethods", this);
                // OpenForms is searched by the form's Name; setting Normal brings a minimized or
                // maximized view back to its normal size.
                if (System.Windows.Forms.Application.OpenForms[frmViewMethods1.Name] != null)
                {
                    System.Windows.Forms.Application.OpenForms[frmViewMethods1.Name].WindowState = System.Windows.Forms.FormWindowState.Normal;

                }
                if (this.trvProject.SelectedNode.Parent != null && (String.Compare(this.trvProject.SelectedNode.Text, strMethodFolderName, true) == 0))
                {
                    frmViewMethods1.Focus();
                    frmViewMethods1.ProjectName = this.trvProject.SelectedNode.Parent.Text;
                    frmViewMethods1.ProjectSubfolder = this.trvProject.SelectedNode.Text;
                }
                else
                {
                    frmViewMethods1.Focus();
                    frmViewMethods1.ProjectName = this.trvProject.SelectedNode.Text;
                    frmViewMethods1.ProjectSubfolder = "";
                }

            }
            // The view controls are unlocked (false, false) only when the selection belongs to the
            // current project: a root node equal to CurrentProject, or a child whose parent is.
            // Anything else locks them (true, true). These comparisons are exact and
            // case-sensitive, unlike the tree lookups. With CurrentProject Demo, for example,
            // selecting Demo > Methods unlocks, while a node under Other locks.
            if (this.trvProject.SelectedNode.Text.Trim() != FormFactory.CurrentProject)
            {
                if (this.trvProject.SelectedNode.Parent != null)
                {
                    if (this.trvProject.SelectedNode.Parent.Text.ToString().Trim() != FormFactory.CurrentProject)
                    {
                        MethodEditor.Controls.SHForms.LockViewControls(this, true, true);
                    }
                    else
                    {
                        MethodEditor.Controls.SHForms.LockViewControls(this, false, false);
                    }
                }
                else
                {
                    MethodEditor.Controls.SHForms.LockViewControls(this, true, true);
                }
            }
            else MethodEditor.Controls.SHForms.LockViewControls(this, false, false);
        }


        private void DisplayCurrentProjectMethod()
        {
                frmViewMethods frmViewMethods1 = new frmViewMethods();
                frmViewMethods1.Focus();
                frmViewMethods1.ProjectName = FormFactory.CurrentProject.Trim();
                frmViewMethods1.ProjectSubfolder = strMethodFolderName;
                frmViewMethods1.Dispose();
        }

        /// <summary>
        /// Gets invoked when node is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvProject_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Clicking a child node opens or reuses the view form and restores its window;
            // tvProject_AfterSelect is what sets the project and subfolder. Clicks on root nodes
            // do nothing here.
            string strProjName = "";
            string strProjsubfolder = "";
            strProjName = e.Node.Text.ToString();
            if (e.Node.Parent != null)
            {
                frmViewMethods frmViewMethods1 = (frmViewMethods)FormFactory.ShowForms("frmViewMethods", this);
                if (Application.OpenForms[frmViewMethods1.Name] != null)
                    Application.OpenForms[frmViewMethods1.Name].WindowState = FormWindowState.Normal;

                strProjsubfolder = e.Node.Parent.Text.ToString();
            }
        }
        /// <summary>
        /// Gets invoked when preview button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ribbonButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // The Preview button is disabled on load, so this runs only once something enables
                // it.
                if (PreviewEvent != null)
                    PreviewEvent(this.ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Gets invoked when view button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnBtnView_Click(object sender, EventArgs e)
        {
            try
            {

                // In the designer the View group has Visible set to false; when this handler runs,
                // it shows the view form and restores its window to Normal.
                frmViewMethods frmViewMethods1 = (frmViewMethods)FormFactory.ShowForms("frmViewMethods", this);
                if (Application.OpenForms[frmViewMethods1.Name] != null)
                    Application.OpenForms[frmViewMethods1.Name].WindowState = FormWindowState.Normal;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        #endregion
      
        #region ControlConfigEvents
        /// <summary>
        /// Gets invoked when control configuration is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfigNew_Click(object sender, EventArgs e)
        {
            try
            {

                // Shows the editor form through FormFactory and restores its window to Normal if
                // it is open.
                frmMethodEditor frmMethodEditor1 = (frmMethodEditor)FormFactory.ShowForms("frmMethodEditor", this);
                if (Application.OpenForms[frmMethodEditor1.Name] != null)
                    Application.OpenForms[frmMethodEditor1.Name].WindowState = FormWindowState.Normal;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }
        #endregion

     
        /// <summary>
        /// Gets invoked when print button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnbtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Raises PrintEvent for the active child; the Print button starts disabled, like
                // Preview.
                if (PrintEvent != null)
                    PrintEvent(this.ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// The will open child form focused event from the status bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void theRibbonButton_Click(object sender, EventArgs e)
        {
            // Finds the MDI child whose Name equals the clicked button's Tag, ignoring case, and
            // returns if none matches. A maximized child is set to Normal and focused. A minimized
            // one is restored, made visible and focused. Failures are only logged, with no message
            // box.
            Form[] childForms = this.MdiChildren;
            Form fToOpen = null;
            try
            {
                foreach (Form tmpForm in childForms)
                {
                    if (String.Compare(tmpForm.Name, ((RibbonButton)sender).Tag.ToString(), true) == 0)
                    {
                        fToOpen = tmpForm;
                        break;
                    }
                }
                if (fToOpen == null) return;
                if (fToOpen.WindowState == FormWindowState.Maximized || fToOpen.WindowState == FormWindowState.Normal)
                {
                    if ((fToOpen.WindowState) != FormWindowState.Normal)
                    {
                        fToOpen.WindowState = FormWindowState.Normal;
                    }
                    fToOpen.Focus();
                }
                else
                {
                    fToOpen.WindowState = FormWindowState.Normal;
                    fToOpen.Visible = true;
                    fToOpen.Focus();
                }
            }
            catch (System.Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        /// <summary>
        /// This will close opened child from the context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>      
        private void theCloseMenuItem_Click(object sender, EventArgs e)
        {
            bool bFrmFound = false;

            MenuItem currMenuItem = (MenuItem)sender;
            // The Tag stays null until a status-bar button has been hovered; until then, Close
            // does nothing.
            if (currMenuItem.Tag == null) return;
            string strFormName = currMenuItem.Tag.ToString();

            Form[] childForms = this.MdiChildren;

            try
            {
                for (int index = 0; index < childForms.Length; index++)
                {
                    if (String.Compare(childForms[index].Name, strFormName, true) == 0)
                    {
                        // Children that are MDI containers themselves are never closed by name.
                        if (!childForms[index].IsMdiContainer)
                        {
                            bFrmFound = true;
                            childForms[index].Close();
                            break;
                        }
                    }
                }
                // if we did not find any form opened with this name then close the active child form
                if (bFrmFound == false)
                {
                    // The cast requires the active child to be a CustomUIControls.SHForms; any
                    // other type throws, and the catch below logs and shows the error.
                    CustomUIControls.SHForms theForm = (CustomUIControls.SHForms)this.ActiveMdiChild;
                    if (theForm != null)
                    {
                        theForm.Close();
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// This will get invoked when im any tab is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnMethodEditor_Click(object sender, EventArgs e)
        {
            try
            {
                // The Exit tab acts as a command: selecting it closes the form, and the first tab
                // is then selected again. The designer keeps rbnTabExit hidden, so this path runs
                // only if the tab is made visible.
                if (this.rbnMethodEditor.SelectedTab != null && this.rbnMethodEditor.SelectedTab.Name.ToString() == "rbnTabExit")
                {
                    ExitApplication();
                    if (this.rbnMethodEditor.Tabs.Count > 0)
                        this.rbnMethodEditor.SelectedTabIndex = 0;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        private void rbnBtnContent_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the method editor help topic, with this window's handle as owner.
                Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.CORE_METHOD_EDITOR);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Gets invoked when about us is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbnBtnAbout_Click(object sender, EventArgs e)
        {
            frmAboutUs frmAbout = null;
            try
            {
                frmAbout = new frmAboutUs();
                // Modal: the call blocks until the About box is closed.
                frmAbout.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        private void ShowDefaultNewScreen()
        {
            /* On new clicked, make a new form with empty screen. */

            frmMethodEditor frmMethodEditor_1 = (frmMethodEditor)FormFactory.ShowForms("frmMethodEditor", this);
            // The form is looked up in OpenForms by its Name and restored before NewState is set.
            if (Application.OpenForms[frmMethodEditor_1.Name] != null)
            {
                Application.OpenForms[frmMethodEditor_1.Name].WindowState = FormWindowState.Normal;
            }
            // Setting NewState after the form is shown puts it into the empty new-method state.
            frmMethodEditor_1.NewState = true;
        }

        /// <summary>
        /// Import file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butMethodImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog oOpenDlog = null;
            string strMethodName = String.Empty;
            string strMethodFolderPath = String.Empty;
            try
            {
                oOpenDlog = new OpenFileDialog();

                oOpenDlog.Filter = "Method files (*.method)|*.method";
                oOpenDlog.DefaultExt = ".method";
                oOpenDlog.AddExtension = true;
                // The first import starts in the user's Personal (Documents) folder; later ones
                // start where the last file was picked.
                if (string.IsNullOrEmpty(lastKnownImportExportDir))
                    oOpenDlog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                else
                    oOpenDlog.InitialDirectory = lastKnownImportExportDir;
                if (oOpenDlog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string sDictoryPath = Path.GetDirectoryName(oOpenDlog.FileName);
                    strMethodFolderPath = sDictoryPath + Path.DirectorySeparatorChar;
                    // Remembered before the editor opens, so the next dialog starts here even if
                    // opening the method fails.
                    lastKnownImportExportDir = System.IO.Path.GetDirectoryName(oOpenDlog.FileName);
                    strMethodName = System.IO.Path.GetFileName(oOpenDlog.FileName);
                    // Passes the folder with a trailing separator and the bare file name, the same
                    // form the command-line path in MethodEditorMain_Load uses. Cancelling the
                    // dialog skips all of this.
                    frmMethodEditor objFrmMe = (frmMethodEditor)FormFactory.ShowForms("frmMethodEditor", this);
                    objFrmMe.strCurrMethodFolderPath = strMethodFolderPath;
                    objFrmMe.EditMethodName = strMethodName;
                    objFrmMe.Focus();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

        /// <summary>
        /// Gets invoked when export tool button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butMethodExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Export only raises ExportEvent with the active child; with no subscribers,
                // nothing happens.
                if (ExportEvent != null)
                    ExportEvent(this.ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Huh);
            }
        }

    }
}
