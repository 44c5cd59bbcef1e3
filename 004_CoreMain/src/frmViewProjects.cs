/*
 * Shows the project tree owned by the main form beside a grid listing the files of whichever
 * project folder is chosen, and carries out the project actions: select, create, rename, save as
 * and delete projects, plus opening, deleting, copying and pasting methods, runtables and results.
 * Load borrows the main form's tree and tree filler and subscribes to the main form's project
 * events. Each of those handlers runs only when the event's sender is this form. Clicking a node
 * sets selNode and flgChildclick and attaches a context menu. The after-select handler then
 * refills the grid through GetMethods and FillFlexGrid, which also swap the grid's context menu to
 * match the folder type. Copy stores the chosen file names in selObject, selProject and selFolder,
 * and a later paste reads them, so copy must run before paste.
 */
namespace CoreMain
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    using C1.Win.C1FlexGrid;

    using CoreMain.Controls;
 
    using BusinessLayer;

    /// <summary>
    /// View Projects form.
    /// </summary>
    public class frmViewProjects : SHForms
    {
        /// <summary>
        /// Creates an instance of frmViewProjects.
        /// </summary>
        public frmViewProjects()
        {
            // Builds the grid, command holder and help panel only; trvProject is not created here
            // and stays null until Load assigns the main form's tree.
            this.InitializeComponent();
        }

        #region Member variables
        /// <summary>
        /// Node under the pointer at the last mouse-up on the tree, found by hit test in
        /// TrvProjectMouseUp; null when the button was released over empty space. The Select and
        /// Open in Windows Explorer menu items act on it.
        /// </summary>
        private TreeNode theRightClickTreeNode;
        private ImageList imgListProject;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1Command c1Command1;
        private C1.Win.C1Command.C1Command c1Command2;
        private C1.Win.C1Command.C1Command c1Command3;
        /// <summary>
        /// Load points this at the main form's tree, so expanding, bolding or selecting nodes here
        /// changes the tree the main form shows.
        /// </summary>
        private TreeView trvProject;
        private C1.Win.C1Command.C1CommandMenu c1CommandMenu1;
        private C1.Win.C1Command.C1Command cmdNewProject;
        private C1.Win.C1Command.C1Command cmdEdit;
        private C1.Win.C1Command.C1Command cmdSaveAsProject;
        private C1.Win.C1Command.C1Command cmdDeleteProject;
        private CustomUIControls.SHFlexGrid flxGrdProjectDetails;
        private Panel panel1;
        private C1.Win.C1Input.C1PictureBox picBoxHelp;
        /// <summary>
        /// Reused from the main form when one exists; its GetProjects(projectPath) call refills the
        /// shared tree and is how every refresh in this form happens.
        /// </summary>
        public ProjectTreePopulation TheProjectTreePopulation = null;
        /// <summary>
        /// Name of the node last clicked in the tree, set in the node mouse-click handler and read
        /// by the Rename, Save As and Delete items of the project context menu.
        /// </summary>
        private string selNode = string.Empty;
        /// <summary>
        /// Cleared on every node click and set again for a right click; the after-select handler
        /// refills the grid only while it is false, so a right click that selects a node leaves the
        /// grid as it was.
        /// </summary>
        private bool flgChildclick = true;
        /// <summary>
        /// Read from BusinessLayer once when the form is built, and again in Load when the tree
        /// lacks it and in EditProject; SelectProject leaves it unchanged. The method and runtable
        /// open and delete handlers compare the tree's parent node text against it.
        /// </summary>
        private string activeProject = BusinessLayer.Utils.GetCurrentProject();
        /// <summary>
        /// Comma-joined file names with their extension, built by the copy handler, e.g.
        /// "A.method,B.method"; the paste handler splits it on commas and butPaste is enabled only
        /// while it is non-empty.
        /// </summary>
        private string selObject = string.Empty;
        /// <summary>
        /// Project (parent node text) the copied files came from; paste builds each source path
        /// from it.
        /// </summary>
        private string selProject = string.Empty;
        /// <summary>
        /// Folder node text the copied files came from; paste requires the target folder to match
        /// it, ignoring case.
        /// </summary>
        private string selFolder = string.Empty;
        /// <summary>
        /// Text of the tree node last used to fill the grid; DeleteResultFiles deletes files only
        /// while it equals "Results", ignoring case.
        /// </summary>
        private string selctedFolder = string.Empty;
        /// <summary>
        /// When true, the next SelectProject with a non-blank name enables the ribbon tabs and
        /// clears the flag.
        /// </summary>
        public bool IsNoProjectSelected = false;
        /// <summary>
        /// Bold marks the active project's top-level node; ViewResults finds the active project by
        /// looking for this bold style.
        /// </summary>
        private readonly Font fontSelectedNode = new Font("Tahoma", 8.5f, FontStyle.Bold);
        /// <summary>
        /// Regular font that ResetTreeViewFont puts back on every top-level node before the newly
        /// selected project is bolded.
        /// </summary>
        private readonly Font fontNode = new Font("Tahoma", 8.5f, FontStyle.Regular);
        /// <summary>
        /// Root under which FillFlexGrid and ViewResults append the separator and a node's
        /// FullPath, e.g. node path P/Methods lists projectPath/P/Methods.
        /// </summary>
        private readonly string projectPath = BusinessLayer.Utils.DataBaseLocation() + "ProjectRoot";
        /// <summary>
        /// Directory most recently listed by FillFlexGrid; Load starts it at the root.
        /// </summary>
        private string projectNewPath = string.Empty;
        private string newProjectName = string.Empty;
        private IContainer components = null;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the New Project Name.
        /// </summary>
        public string NewProjectName
        {
            // Returns the name last stored by the setter, without touching the tree.
            get
            {
                return this.newProjectName;
            }

            // Storing a non-empty name refills the tree and re-expands the active project; storing
            // an empty string only stores it.
            set
            {
                this.newProjectName = value;

                if (this.newProjectName != string.Empty)
                {
                    // Refills the shared tree from disk so the new project shows;
                    // TheProjectTreePopulation must be set, which Load does.
                    this.TheProjectTreePopulation.GetProjects(this.projectPath);
                    if (this.activeProject != string.Empty)
                    {
                        // Looks the active project up by node key, so it relies on the refilled
                        // tree still holding a node with that name.
                        this.trvProject.Nodes[this.activeProject].Expand();
                    }
                }
            }
        }

        #endregion

        #region Form Events
        /// <summary>
        /// Processes after the form load event of frmViewProject.
        /// </summary>
        /// <param name="sender">Sender of form load event.</param>
        /// <param name="e">Arguments of form load event.</param>
        private void FrmViewProjectsLoad(object sender, EventArgs e)
        {
            // Load wires this form to the main form's tree and events; every handler below depends
            // on trvProject and TheProjectTreePopulation being assigned here first.
            try
            {
                // Called with false, false when the form opens; FormClosing calls it again with
                // false, true.
                LockProjectsControls(frmCoreMain.Instance, false, false);

                // Takes over the main form's tree rather than a tree of its own; the path
                // separator is set straight after so that FullPath matches directory paths.
                this.trvProject = frmCoreMain.Instance.trvError;
                // Paths in this view are joined with the platform separator, the tree's FullPath too (Mono on Linux takes a backslash as part of a name).
                this.trvProject.PathSeparator = Path.DirectorySeparatorChar.ToString();
                // Shares the main form's tree filler; it may be null, in which case one is built
                // just below.
                this.TheProjectTreePopulation = frmCoreMain.Instance.theProjectTreePopulation;
                this.projectNewPath = this.projectPath;

                // No shared filler exists yet, so one is created for this tree and the tree is
                // filled from the project root at once.
                if (this.TheProjectTreePopulation == null)
                {
                    this.TheProjectTreePopulation = new ProjectTreePopulation(this.trvProject);
                    this.TheProjectTreePopulation.GetProjects(this.projectPath);
                }

                // ContainsKey matches node Name, so an active project whose folder is not in the
                // tree triggers a re-read of the current project and a refill.
                if (!this.trvProject.Nodes.ContainsKey(this.activeProject))
                {
                    this.activeProject = BusinessLayer.Utils.GetCurrentProject();
                    this.TheProjectTreePopulation.GetProjects(this.projectPath);
                }

                // Expands and bolds the active project only when one is named and its node exists,
                // which keeps the key lookups that follow from returning null.
                if (this.activeProject != string.Empty && this.trvProject.Nodes.ContainsKey(this.activeProject))
                {
                    this.trvProject.Nodes[this.activeProject].Expand();
                    this.trvProject.Nodes[this.activeProject].NodeFont = this.fontSelectedNode;
                }

                // The grid stays hidden until FillFlexGrid shows it with data.
                this.flxGrdProjectDetails.Visible = false;
                // Paste and Copy start disabled; a grid row click enables Copy, and the
                // after-select handler enables Paste once something has been copied.
                frmCoreMain.Instance.butPaste.Enabled = false;
                frmCoreMain.Instance.butCopy.Enabled = false;

                // Starts with the results menu; FillFlexGrid replaces it with the menu that
                // matches the folder being listed.
                this.AddContextMenu();

                // The main form raises these events to every subscriber, so each handler checks
                // that the sender is this form before acting.
                frmCoreMain.Instance.CreateNewProject += new frmCoreMain.DelCreateNewProjectEvent(this.frmViewProjectsCreateNewProject);
                frmCoreMain.Instance.OpenProject += new frmCoreMain.DelOpenProjectEvent(this.frmViewProjectsOpenProject);
                frmCoreMain.Instance.EditProject += new frmCoreMain.DelEditProjectEvent(this.frmViewProjectsEditProject);
                frmCoreMain.Instance.DeleteProject += new frmCoreMain.DelDeleteProjectEvent(this.frmViewProjectsDeleteProject);
                frmCoreMain.Instance.SaveAsProject += new frmCoreMain.DelSaveAsProjectEvent(this.frmViewProjectsSaveAsProject);
                frmCoreMain.Instance.CopyMethodFromProject += new frmCoreMain.DelCopyMethodFromProjectEvent(this.frmViewProjectsCopyMethodFromProject);
                frmCoreMain.Instance.PasteMethodToProject += new frmCoreMain.DelPasteMethodToProjectEvent(this.frmViewProjectsPasteMethodToProject);
                frmCoreMain.Instance.ProjectNodeMouseClickEvent += new frmCoreMain.DelProjectnodeMouseClick(this.frmViewProjectsProjectNodeMouseClickEvent);
                frmCoreMain.Instance.ProjectAfterClickEvent += new frmCoreMain.DelProjectAfterClick(this.frmViewProjectsProjectAfterClickEvent);

                // Fills the grid for the active project with the Methods extension and menu before
                // any node is clicked.
                this.FillFlexGrid(this.activeProject, "Methods");
            }
            catch (Exception ex)
            {
                // Errors during load are logged and shown in a critical message box; the form
                // stays open with whatever was set up before the failure.
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Puts an Open/Delete menu for result files on the grid; the menu's Name is what the
        /// double-click handler inspects to decide what a double click opens.
        /// </summary>
        private void AddContextMenu()
        {
            ContextMenu theContextMenu = new ContextMenu();
            MenuItem theOpenResultItem = new MenuItem("Open");
            MenuItem theDeleteResultItem = new MenuItem("Delete");

            // Open shows the results viewer and Delete removes the selected result files, then
            // reloads the grid.
            theOpenResultItem.Click += this.TheViewResultsClick;
            theDeleteResultItem.Click += this.TheDeleteResultsClick;

            theContextMenu.MenuItems.Add(theOpenResultItem);
            theContextMenu.MenuItems.Add(theDeleteResultItem);

            theContextMenu.Name = "ResultContextMenu";
            this.flxGrdProjectDetails.ContextMenu = theContextMenu;
        }

        /// <summary>
        /// Same Open/Delete layout bound to the runtable handlers; the name "RTContextMenu" makes a
        /// double click open the runtable editor instead of the results viewer.
        /// </summary>
        private void AddContextMenuForRuntables()
        {
            ContextMenu theContextMenu = new ContextMenu();
            MenuItem theOpenResultItem = new MenuItem("Open");
            MenuItem theDeleteResultItem = new MenuItem("Delete");

            theOpenResultItem.Click += this.TheViewRTClick;
            theDeleteResultItem.Click += this.TheDeleteRTClick;

            theContextMenu.MenuItems.Add(theOpenResultItem);
            theContextMenu.MenuItems.Add(theDeleteResultItem);

            theContextMenu.Name = "RTContextMenu";
            this.flxGrdProjectDetails.ContextMenu = theContextMenu;
        }

        /// <summary>
        /// Same Open/Delete layout bound to the method handlers; each call replaces whatever menu
        /// the grid had before.
        /// </summary>
        private void AddContextMenuForMethods()
        {
            ContextMenu theContextMenu = new ContextMenu();
            MenuItem theOpenResultItem = new MenuItem("Open");
            MenuItem theDeleteResultItem = new MenuItem("Delete");

            theOpenResultItem.Click += this.TheViewMethodClick;
            theDeleteResultItem.Click += this.TheDeleteMethodClick;

            theContextMenu.MenuItems.Add(theOpenResultItem);
            theContextMenu.MenuItems.Add(theDeleteResultItem);

            theContextMenu.Name = "MethodContextMenu";
            this.flxGrdProjectDetails.ContextMenu = theContextMenu;            
        }

        /// <summary>
        /// DeleteResultFiles checks selctedFolder before this handler resets it, so the delete
        /// relies on the value left by the last folder click; the grid is then reloaded for the
        /// selected node.
        /// </summary>
        private void TheDeleteResultsClick(object sender, EventArgs e)
        {
            try
            {
                this.DeleteResultFiles();

                this.selctedFolder = this.trvProject.SelectedNode.Text;
                string projectFolder = this.trvProject.SelectedNode.Text;
                // Reloads the grid from disk so the deleted rows disappear; GetMethods uses the
                // selected node's FullPath for the directory.
                this.GetMethods(projectFolder);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Deletes the selected runtable files from the current project's Runtables folder after a
        /// confirmation. The directory comes from BusinessLayer's current project, while the guard
        /// compares the selected node's parent against activeProject.
        /// </summary>
        private void TheDeleteRTClick(object sender, EventArgs e)
        {   
            string theProject = @BusinessLayer.Utils.ProjectLocation() + BusinessLayer.Utils.GetCurrentProject() + Path.DirectorySeparatorChar + @"Runtables" + Path.DirectorySeparatorChar;
            string strGetSelNodeProject;

            // No node selected, or a top-level project node selected: nothing happens and no
            // message is shown.
            if (this.trvProject.SelectedNode == null)
            {
                return;
            }

            if (this.trvProject.SelectedNode.Parent == null)
            {
                return;
            }

            strGetSelNodeProject = this.trvProject.SelectedNode.Parent.Text;

            // Only a folder under the active project may be deleted from; any other project gets a
            // warning.
            if (strGetSelNodeProject != this.activeProject)
            {
                CustomUIControls.SHMessageBox.Show("Runtables can be deleted from current project only.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                return;
            }

            // Row 0 is the grid's fixed header, so RowSel of 0 or less means no data row is
            // chosen.
            if (this.flxGrdProjectDetails.RowSel <= 0)
            {
                return;
            }

            ////Get the count of selected rows
            int selectedRowCount = this.flxGrdProjectDetails.Selection.BottomRow - this.flxGrdProjectDetails.Selection.TopRow + 1;
            if (selectedRowCount == 1)
            {
                // The single-row path trims the name and removes the grid row only when the file
                // existed; a missing file leaves the row and shows a warning.
                string theMethod = this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"].ToString().Trim();
                DialogResult selection = CustomUIControls.SHMessageBox.Show("Are you sure you want to delete " + theMethod + "?", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.YesNo, CustomUIControls.SHMessageBox.MessageBoxIcons.Question);
                if (selection == DialogResult.Yes)
                {
                    theProject = theProject + theMethod + ".runtable";
                    if (File.Exists(theProject))
                    {
                        File.Delete(theProject);
                        this.flxGrdProjectDetails.Rows.Remove(this.flxGrdProjectDetails.RowSel);
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Runtable does not exist.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
            }
            else
            {
                DialogResult selection = CustomUIControls.SHMessageBox.Show("Are you sure you want to delete " + selectedRowCount.ToString(CultureInfo.InvariantCulture) + " runtables?", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.YesNo, CustomUIControls.SHMessageBox.MessageBoxIcons.Question);
                if (selection == DialogResult.Yes)
                {
                    // Walks from the bottom row up so removing row idx does not shift the rows
                    // still to visit, e.g. for rows 2..4 it removes 4, then 3, then 2.
                    for (int idx = this.flxGrdProjectDetails.Selection.BottomRow; idx >= this.flxGrdProjectDetails.Selection.TopRow; idx--)
                    {
                        string theMethod = Convert.ToString(this.flxGrdProjectDetails.Rows[idx]["Name"]);
                        if (File.Exists(theProject + theMethod + ".runtable"))
                        {
                            File.Delete(theProject + theMethod + ".runtable");
                        }

                        // In the multi-row path the grid row is removed whether or not its file
                        // was found on disk.
                        this.flxGrdProjectDetails.Rows.Remove(idx);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the runtable delete for .method files in the current project's Methods folder,
        /// with the same guards, confirmation and bottom-up removal of grid rows.
        /// </summary>
        private void TheDeleteMethodClick(object sender, EventArgs e)
        {   
            string theProject = @BusinessLayer.Utils.ProjectLocation() + BusinessLayer.Utils.GetCurrentProject() + Path.DirectorySeparatorChar + @"Methods" + Path.DirectorySeparatorChar;            
            string strGetSelNodeProject;

            if (this.trvProject.SelectedNode == null)
            {
                return;
            }

            if (this.trvProject.SelectedNode.Parent == null)
            {
                return;
            }

            strGetSelNodeProject = this.trvProject.SelectedNode.Parent.Text;

            if (strGetSelNodeProject != this.activeProject)
            {
                CustomUIControls.SHMessageBox.Show("Methods can be deleted from current project only.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                return;
            }

            // Row 0 is the header row, so nothing is deleted unless a data row is selected.
            if (this.flxGrdProjectDetails.RowSel <= 0)
            {
                return;
            }

            ////Get the count of selected rows
            int selectedRowCount = this.flxGrdProjectDetails.Selection.BottomRow - this.flxGrdProjectDetails.Selection.TopRow + 1;
            if (selectedRowCount == 1)
            {
                string theMethod = this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"].ToString().Trim();
                DialogResult selection = CustomUIControls.SHMessageBox.Show("Are you sure you want to delete " + theMethod + "?", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.YesNo, CustomUIControls.SHMessageBox.MessageBoxIcons.Question);
                if (selection == DialogResult.Yes)
                {
                    // The grid shows names without extension, so ".method" is appended to reach
                    // the file on disk.
                    theProject = theProject + theMethod + ".method";
                    if (File.Exists(theProject))
                    {
                        File.Delete(theProject);
                        this.flxGrdProjectDetails.Rows.Remove(this.flxGrdProjectDetails.RowSel);
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Method does not exist.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
            }
            else
            {
                DialogResult selection = CustomUIControls.SHMessageBox.Show("Are you sure you want to delete " + selectedRowCount.ToString(CultureInfo.InvariantCulture) + " methods?", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.YesNo, CustomUIControls.SHMessageBox.MessageBoxIcons.Question);
                if (selection == DialogResult.Yes)
                {
                    // Bottom-up, so each removal leaves the indices of the rows above it
                    // unchanged.
                    for (int idx = this.flxGrdProjectDetails.Selection.BottomRow; idx >= this.flxGrdProjectDetails.Selection.TopRow; idx--)
                    {
                        string theMethod = Convert.ToString(this.flxGrdProjectDetails.Rows[idx]["Name"]);
                        if (File.Exists(theProject + theMethod + ".method"))
                        {
                            File.Delete(theProject + theMethod + ".method");
                        }

                        this.flxGrdProjectDetails.Rows.Remove(idx);
                    }
                }
            }
        }

        /// <summary>
        /// Runs ViewResults under a catch that logs and shows any error; ViewResults has a catch of
        /// its own as well.
        /// </summary>
        private void TheViewResultsClick(object sender, EventArgs e)
        {
            try
            {
                this.ViewResults();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Opens the selected runtable in the runtable form, and only for a folder under the active
        /// project with a data row selected.
        /// </summary>
        private void TheViewRTClick(object sender, EventArgs e)
        {   
            if(this.trvProject.SelectedNode == null)
            {
                return;
            }

            if (this.trvProject.SelectedNode.Parent == null)
            {
                return;
            }

            string strGetSelNodeProject = this.trvProject.SelectedNode.Parent.Text;

            if (strGetSelNodeProject != this.activeProject)
            {
                CustomUIControls.SHMessageBox.Show("Please select a runtable from the active project only.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                return;
            }

            // No data row chosen: warns and moves focus to the grid so the user can pick one.
            if (this.flxGrdProjectDetails.RowSel <= 0)
            {
                CustomUIControls.SHMessageBox.Show("Please select row to edit runtable.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                this.flxGrdProjectDetails.Focus();
                return;
            }

            // FormFactory returns the runtable form; if the cast gives null the handler returns
            // before any main-form buttons are changed.
            frmRunTable theUI = FormFactory.ShowForms("frmRunTable", frmCoreMain.Instance) as frmRunTable;
            if (theUI != null) theUI.SetFormTitle(this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"] + " - Runtable"); else return;
            // The two main-form helpers are called only after the runtable form was obtained,
            // first with true and then with false.
            EnableAllOnRuntableSave(frmCoreMain.Instance, true);
            EnableRuntableButtons(frmCoreMain.Instance, false);

            // Both the file name and the runtable name receive the ".runtable" extension, since
            // grid names are stored without one.
            theUI.EditFileName = this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"] + ".runtable";
            theUI.EditRuntableName = this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"] + ".runtable";
            theUI.Visible = true;
            theUI.Focus();
        }

        /// <summary>
        /// Hands the selected method's full file path, under the active project's Methods folder,
        /// to BusinessLayer's method editor, with the same node and row guards as the runtable
        /// open.
        /// </summary>
        private void TheViewMethodClick(object sender, EventArgs e)
        {
            if (this.trvProject.SelectedNode == null)
            {
                return;
            }

            if (this.trvProject.SelectedNode.Parent == null)
            {
                return;
            }

            string strGetSelNodeProject = this.trvProject.SelectedNode.Parent.Text;

            if (strGetSelNodeProject != this.activeProject)
            {
                CustomUIControls.SHMessageBox.Show("Please select a method from the active project only.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                return;
            }

            if (this.flxGrdProjectDetails.RowSel <= 0)
            {
                CustomUIControls.SHMessageBox.Show("Please select row to edit method.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                this.flxGrdProjectDetails.Focus();
                return;
            }

            // The path is built from activeProject, not from the tree node, which the guard above
            // has already matched to it.
            string methodPath = @BusinessLayer.Utils.ProjectLocation() + this.activeProject + Path.DirectorySeparatorChar + @"Methods" + Path.DirectorySeparatorChar + this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"] + ".method";
            BusinessLayer.Utils.StartMethodEditor(methodPath);
        }
        #endregion

        #region Events
        /// <summary>
        /// Method is called for creating a new project.
        /// </summary>
        private void CreateProject()
        {
            frmCreateProject theCreateProject = new frmCreateProject
                                                    {
                                                        MaximizeBox = false,
                                                        MinimizeBox = false,
                                                        HelpButton = true,
                                                        FormBorderStyle = FormBorderStyle.FixedSingle,
                                                        StartPosition = FormStartPosition.CenterParent
                                                    };

            theCreateProject.ShowDialog();
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Processes after the click event of cmdNewProject.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed. Suppression is OK here.")]
        private void CmdNewProjectClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            frmCreateProject theCreateProject = null;
            try
            {
                theCreateProject = new frmCreateProject
                                       {
                                           StartPosition = FormStartPosition.CenterParent,
                                           FormBorderStyle = FormBorderStyle.FixedSingle,
                                           MaximizeBox = false,
                                           MinimizeBox = false,
                                           HelpButton = true
                                       };

                theCreateProject.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
            finally
            {
                if (theCreateProject != null)
                {
                    theCreateProject.Dispose();
                }
            }
        }
       
        /// <summary>
        /// Processes after the click event of cmdSaveAsProject.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void CmdSaveAsProjectClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            try
            {
                if (this.trvProject.SelectedNode != null)
                {
                    this.SaveAsProject(this.trvProject.SelectedNode.Text);
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the click event of cmdDeleteProject.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void CmdDeleteProjectClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            try
            {
                if (this.trvProject.SelectedNode != null)
                {
                    string currentlySelectedProject = BusinessLayer.Utils.GetCurrentProject();
                    // A null current project stops the action with a critical message instead of
                    // comparing against null.
                    if (currentlySelectedProject == null)
                    {
                        CustomUIControls.SHMessageBox.Show("No active project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
                        return;
                    }

                    if (this.trvProject.SelectedNode.Text != currentlySelectedProject)
                    {
                        this.DeleteProject(this.trvProject.SelectedNode.Text);
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Cannot delete an open project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project first.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the click event of edit.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void CmdEditClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (this.trvProject.SelectedNode != null)
            {
                this.EditProject(this.trvProject.SelectedNode.Text);
            }
            else
            {
                CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The argument is the folder node's text and only chooses the extension and menu; the
        /// directory listed is the selected node's FullPath. For example, node Methods under
        /// project P lists projectPath/P/Methods for *.method.
        /// </summary>
        private void GetMethods(string projectSubFolder)
        {
            try
            {
                if (projectSubFolder != "")
                {
                    // A top-level project node passes its own name, which matches no folder case,
                    // so FillFlexGrid lists .jpg and .bmp files in the project folder itself.
                    this.FillFlexGrid(this.trvProject.SelectedNode.FullPath, projectSubFolder);
                }
                else
                {
                    // An empty folder name clears the grid's data and restores its layout without
                    // reading the disk.
                    this.flxGrdProjectDetails.DataSource = "";
                    this.flxGrdProjectDetails.Cols.DefaultSize = 200;
                    this.flxGrdProjectDetails.Rows.DefaultSize = 18;
                    this.flxGrdProjectDetails.Cols[0].Visible = false;
                    this.flxGrdProjectDetails.ExtendLastCol = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Lists the files of projectPath plus projName that match the folder type and binds them
        /// to the grid as Name and Last Updated rows, choosing the grid's context menu at the same
        /// time.
        /// </summary>
        private void FillFlexGrid(string projName, string projectSubFolder)
        {
            ////Create a Table object which need to be assigned as datasource to Flexgrid
            DataTable detailsTable = CreateTable();
            this.projectNewPath = this.projectPath + Path.DirectorySeparatorChar + projName;
            DirectoryInfo theDirectory = new DirectoryInfo(this.projectNewPath);
            string extentionToFilter;
            FileInfo[] fi;
            // Trimmed and upper-cased, so "methods" and " Methods " pick the same case; any other
            // folder name falls to the image listing.
            switch (projectSubFolder.Trim().ToUpper())
            {
                case "METHODS":
                    extentionToFilter = ".method";
                    this.AddContextMenuForMethods();
                    // GetFiles with "*.method" returns the method files only; the same pattern is
                    // used for runtables and results with their own extension.
                    fi = theDirectory.GetFiles("*" + extentionToFilter);
                    break;
                case "RUNTABLES":
                    extentionToFilter = ".runtable";
                    this.AddContextMenuForRuntables();
                    fi = theDirectory.GetFiles("*" + extentionToFilter);
                    break;
                case "RESULTS":
                    extentionToFilter = ".result";
                    this.AddContextMenu();
                    fi = theDirectory.GetFiles("*" + extentionToFilter);
                    break;
                default:
                    this.AddContextMenu();
                    string[] fileExtensions = new[] { ".jpg",".bmp" };
                    // The default case compares lower-cased extensions, so "Shot.JPG" is listed
                    // along with "shot.jpg".
                    fi = theDirectory.EnumerateFiles().Where(f => fileExtensions.Contains(f.Extension.ToLower())).ToArray();
                    break;
            }

            if (fi.Length != 0)
            {
                foreach (var fileInfo in fi)
                {
                    DataRow dr = detailsTable.NewRow();
                    // Names are shown without extension; the handlers that act on rows append the
                    // extension again when they build paths.
                    dr["Name"] = Path.GetFileNameWithoutExtension(fileInfo.Name);
                    // The string is written into a DateTime column, so the DataTable converts it
                    // back to a date, and the grid shows it with the same pattern set below.
                    dr["Last Updated"] = fileInfo.LastWriteTime.ToString("dd MMM yyyy HH:mm:ss");
                    detailsTable.Rows.Add(dr);
                }
            }
            else
            {
                // With no files, the grid's source is cleared first and then replaced by the empty
                // table, so the headers still show.
                this.flxGrdProjectDetails.DataSource = null;
            }

            this.flxGrdProjectDetails.Visible = true;
            this.flxGrdProjectDetails.DataSource = detailsTable;

            // Column 0 is the grid's fixed row-header column; bound data starts at column 1, which
            // is why ViewResults reads Name as column 1.
            this.flxGrdProjectDetails.Cols[0].Visible = false;
            this.flxGrdProjectDetails.ExtendLastCol = true;
            this.flxGrdProjectDetails.Cols.DefaultSize = 200;
            this.flxGrdProjectDetails.Rows.DefaultSize = 18;
            // Formats the date column by name; this needs the table bound above so the column
            // exists.
            this.flxGrdProjectDetails.Cols["Last Updated"].Format = "dd MMM yyyy HH:mm:ss";
        }

        /// <summary>
        /// Builds the two-column table the grid binds to; "Last Updated" is typed as DateTime, so
        /// the grid sorts it as a date rather than as text.
        /// </summary>
        private static DataTable CreateTable()
        {
            DataTable detailsTable = new DataTable();
            detailsTable.Columns.Add("Name");
            detailsTable.Columns.Add("Last Updated", typeof(DateTime));
            detailsTable.Rows.Clear();
            detailsTable.Clear();            
            return detailsTable;
        }

        /// <summary>
        /// Processes after the click event of savAsProject.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void TheSaveAsProjectClick(object sender, EventArgs e)
        {
            try
            {
                if (this.selNode != null)
                {
                    this.SaveAsProject(this.selNode);
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the click event of cmdDeleteProject.
        /// </summary>        
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void TheDeleteProjectClick(object sender, EventArgs e)
        {
            try
            {
                if (this.selNode != string.Empty)
                {
                    string currentlySelectedProject = BusinessLayer.GeneralFunctions.GetAppConfig("CurrentProject");
                    if (currentlySelectedProject == null)
                    {
                        CustomUIControls.SHMessageBox.Show("No active project available.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
                        return;
                    }

                    if (this.selNode != currentlySelectedProject)
                    {
                        this.DeleteProject(this.selNode);
                        // ResetForm refills the tree here whether or not the user confirmed;
                        // DeleteProject also refills it after a confirmed delete.
                        this.ResetForm();
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Cannot delete an open project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project first.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the click event of cmdOpenInWindows.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void TheOpenInWindowsClick(object sender, EventArgs e)
        {
            ProcessStartInfo theProcessInfo = new ProcessStartInfo("explorer.exe");
            string theStrProcessInfo = BusinessLayer.Utils.ProjectLocation();
            if (this.theRightClickTreeNode != null) theStrProcessInfo += this.theRightClickTreeNode.Name;
            theProcessInfo.CreateNoWindow = false;
            theProcessInfo.Arguments = theStrProcessInfo;
            theProcessInfo.UseShellExecute = true;
            Process.Start(theProcessInfo);
        }

        /// <summary>
        /// Processes after the popup event of the project context menu.
        /// </summary>
        /// <param name="sender">Sender of popup event.</param>
        /// <param name="e">Arguments of popup event.</param>
        private void theOpenInWindows_Update(object sender, EventArgs e)
        {
            ContextMenu theMenu = sender as ContextMenu;
            if (theMenu == null) return;
            theMenu.MenuItems["OpenInwindows"].Visible = 
                (ModifierKeys & Keys.Shift) == Keys.Shift;
        }

        /// <summary>
        /// Processes after the click event of editProject.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        private void TheEditProjectClick(object sender, EventArgs e)
        {
            try
            {
                if (this.selNode != null)
                {
                    this.EditProject(this.selNode);
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }
 
        /// <summary>
        /// Resets the font of top-level project nodes only; folder nodes underneath keep their own
        /// font.
        /// </summary>
        private void ResetTreeViewFont()
        {
            foreach (TreeNode trvNode in this.trvProject.Nodes)
            {
                trvNode.NodeFont = this.fontNode;
            }
        }
        #endregion

        /// <summary>
        /// A click on a data row enables Copy; nothing here disables it again, but a tree node
        /// click does.
        /// </summary>
        private void FlxGrdProjectDetailsClick(object sender, EventArgs e)
        {
            try
            {
                if (this.flxGrdProjectDetails.RowSel > 0)
                    frmCoreMain.Instance.butCopy.Enabled = true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Maps a folder node's text to the file extension used when copying; the match is
        /// case-sensitive, so "methods" falls to the default and gets ".result".
        /// </summary>
        private string GetExtension(string folderName)
        {
            // Lower case, as the files are named: names on Linux are case-sensitive, so "A.METHOD" finds no "A.method".
            switch (folderName)
            {
                case "Methods": 
                    return ".method";
                case "Runtables":
                    return ".runtable";
                case "Results":
                    return ".result";
                default:
                    return ".result";
            }
        }

        /// <summary>
        /// Method loads when edit project option invokes.
        /// </summary>
        /// <param name="projectName">Selected Project Name to be edited.</param>
        private void EditProject(string projectName)
        {
            try
            {
                this.activeProject = BusinessLayer.Utils.GetCurrentProject();
                if (this.activeProject != projectName)
                {
                    if (projectName != string.Empty)
                    {
                        frmCreateProject theCreateProject = new frmCreateProject
                                                                {
                                                                    StartPosition = FormStartPosition.CenterParent,
                                                                    FormBorderStyle = FormBorderStyle.FixedSingle,
                                                                    MinimizeBox = false,
                                                                    MaximizeBox = false,
                                                                    Text = "Rename Project"
                                                                };

                        // The dialog is shown only when projectName names a top-level project node,
                        // whichever node is selected (the project menu passes the right-clicked
                        // project). For a folder name it is created and disposed without being shown.
                        if (this.trvProject.Nodes.ContainsKey(projectName))
                        {
                            // Hands the dialog the current name so it opens as a rename of that
                            // project.
                            theCreateProject.ProjectName = projectName;
                            theCreateProject.ShowDialog();
                        }

                        theCreateProject.Dispose();
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Cannot rename an active project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Method loads when save as project option invokes.
        /// </summary>
        /// <param name="projectName">Project Name to be saved as another name.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void SaveAsProject(string projectName)
        {
            try
            {
                if (projectName != string.Empty)
                {
                    frmCreateProject theCreateProject = new frmCreateProject
                                                            {
                                                                StartPosition = FormStartPosition.CenterParent,
                                                                FormBorderStyle = FormBorderStyle.FixedSingle,
                                                                HelpButton = true, 
                                                                MaximizeBox = false,
                                                                MinimizeBox = false,
                                                                Text = "Save As"
                                                            };

                    if (this.trvProject.Nodes.ContainsKey(projectName))
                    {
                        // Gives the dialog the source project's name; a name that is not a
                        // top-level key skips the dialog and just disposes it.
                        theCreateProject.ProjectName = projectName;
                        DialogResult result = theCreateProject.ShowDialog();
                        if (result == DialogResult.OK) this.ResetForm();
                    }

                    theCreateProject.Dispose();
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Method loads when delete project option invokes.
        /// </summary>
        /// <param name="projectName">Project Name to be deleted.</param>        
        private void DeleteProject(string projectName)
        {
            try
            {
                string projectPath = BusinessLayer.Utils.ProjectLocation() + projectName;
                if (Directory.Exists(projectPath))
                {
                    DialogResult selection = CustomUIControls.SHMessageBox.Show("Are you sure you want to delete " + projectName + "?", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.YesNo, CustomUIControls.SHMessageBox.MessageBoxIcons.Question);
                    if (selection == DialogResult.Yes)
                    {
                        DirectoryInfo myDir = new DirectoryInfo(projectPath);
                        foreach (FileInfo file in myDir.GetFiles())
                        {
                            file.Delete();
                        }

                        foreach (DirectoryInfo subDir in myDir.GetDirectories())
                        {
                            subDir.Delete(true);
                        }

                        // Deletes the now-empty project folder; the recursive flag also covers
                        // anything added after the loops ran.
                        Directory.Delete(projectPath, true);

                        // Refills the tree so the deleted project's node disappears.
                        this.ResetForm();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// A double click opens the runtable editor while the runtables menu is on the grid and
        /// calls ViewResults otherwise; ViewResults only acts for paths containing "Camera" or
        /// "Results".
        /// </summary>
        private void FlxGrdProjectDetailsDoubleClick1(object sender, EventArgs e)
        {   
            ////View results when double click
            if (flxGrdProjectDetails.ContextMenu != null)
            {   
                if (flxGrdProjectDetails.ContextMenu.Name == "RTContextMenu")
                {
                    this.TheViewRTClick(null, null);
                    return;
                }
            }

            this.ViewResults();
        }

        /// <summary>
        /// Deletes each selected result's ".result" file and its matching ".htm" file from the
        /// current project's Results folder; missing files are skipped.
        /// </summary>
        private void DeleteResultFiles()
        {
            string selectedGridFolder = BusinessLayer.Utils.ProjectLocation() + BusinessLayer.Utils.GetCurrentProject() + Path.DirectorySeparatorChar + @"Results" + Path.DirectorySeparatorChar;

            try
            {
                if (this.flxGrdProjectDetails.RowSel <= 0)
                {
                    CustomUIControls.SHMessageBox.Show("Please select row to delete result file.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    return;
                }

                // Acts only while the grid was last filled from a Results folder, judged by
                // selctedFolder, ignoring case.
                if (string.Compare(this.selctedFolder, "Results", StringComparison.OrdinalIgnoreCase) == 0)
                {                                            

                    // All four selection bounds must be past the header row and header column
                    // before any row is read.
                    if (this.flxGrdProjectDetails.Selection.RightCol > 0
                        && this.flxGrdProjectDetails.Selection.LeftCol > 0 && this.flxGrdProjectDetails.Selection.TopRow > 0
                        && this.flxGrdProjectDetails.Selection.BottomRow > 0)
                    {
                        // Walks top to bottom without removing grid rows; the caller reloads the
                        // grid afterwards.
                        for (int idx = this.flxGrdProjectDetails.Selection.TopRow; idx <= this.flxGrdProjectDetails.Selection.BottomRow; idx++)
                        {
                            string theResFile = Convert.ToString(this.flxGrdProjectDetails.Rows[idx]["Name"]);
                            if (File.Exists(selectedGridFolder + theResFile + ".result"))
                            {
                                File.Delete(selectedGridFolder + theResFile + ".result");
                            }

                            if (File.Exists(selectedGridFolder + theResFile + ".htm"))
                            {
                                File.Delete(selectedGridFolder + theResFile + ".htm");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Opens the selected item: image files in a Camera folder are started with their
        /// associated program, and results in a Results folder open in the modal results viewer.
        /// Any other folder does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Report", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsShouldMatchInheritanceDemands", Justification = "Reviewed. Suppression is OK here.")]
        private void ViewResults()
        {
            try
            {
                List<string> selectedResult = new List<string>();
                if (this.flxGrdProjectDetails.RowSel <= 0)
                {
                    CustomUIControls.SHMessageBox.Show("Please select row to view results.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    return;
                }

                // With no selected node, it selects the Results child of the first bold top-level
                // node, which marks the active project; if no node is bold, SelectedNode stays
                // null.
                if(this.trvProject.SelectedNode == null)
                {
                    foreach (TreeNode node in trvProject.Nodes)
                    {
                        if (node.NodeFont.Style == FontStyle.Bold)
                        {
                            this.trvProject.SelectedNode = node.Nodes["Results"];
                            break;
                        }
                    }
                }
              
                Debug.Assert(this.trvProject.SelectedNode != null, "trvProject.SelectedNode != null");
                // Substring test on the whole FullPath, so any node path containing "Camera" takes
                // the image branch.
                if (this.trvProject.SelectedNode.FullPath.Contains("Camera"))
                {
                    string gridCellValue = this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"].ToString();
                    var imagePath = projectPath + Path.DirectorySeparatorChar + trvProject.SelectedNode.FullPath + Path.DirectorySeparatorChar;
                    // Names that already carry an extension are not opened. For "shot1" it tries
                    // shot1.bmp first and then shot1.jpg.
                    if (Path.GetExtension(gridCellValue) == string.Empty)
                    {                        
                        if (File.Exists(imagePath + gridCellValue + ".bmp"))
                            imagePath = imagePath + gridCellValue + ".bmp";
                        else if (File.Exists(imagePath + gridCellValue + ".jpg"))
                            imagePath = imagePath + gridCellValue + ".jpg";

                        // If neither file exists, imagePath is still the folder path and
                        // File.Exists is false, so nothing starts.
                        if (File.Exists(imagePath))
                            Process.Start(imagePath);
                    }

                    return;
                }

                if (this.trvProject.SelectedNode.FullPath.Contains("Results"))
                {
                    frmResultsView theFrmResultsView = new frmResultsView();

                    ////Multi Select
                    if (this.flxGrdProjectDetails.Selection.RightCol > 0
                        && this.flxGrdProjectDetails.Selection.LeftCol > 0 && this.flxGrdProjectDetails.Selection.TopRow > 0
                        && this.flxGrdProjectDetails.Selection.BottomRow > 0)
                    {
                        // Collects every selected row's Name (bound column 1) so the viewer gets
                        // the whole multi-row selection.
                        for (int idx = this.flxGrdProjectDetails.Selection.TopRow; idx <= this.flxGrdProjectDetails.Selection.BottomRow; idx++)
                        {
                            selectedResult.Add(Convert.ToString(this.flxGrdProjectDetails.Rows[idx][1]));
                        }
                    }

                    string sName = this.flxGrdProjectDetails.Rows[this.flxGrdProjectDetails.RowSel]["Name"].ToString();

                    theFrmResultsView.LstResultFileName = selectedResult;
                    // The viewer receives the folder path with a trailing separator, plus the
                    // focused row's name as the file to show first.
                    theFrmResultsView.ResultsXMLFilePath = this.projectPath + Path.DirectorySeparatorChar + this.trvProject.SelectedNode.FullPath + Path.DirectorySeparatorChar;
                    theFrmResultsView.ResultFileName = sName;
                  
                    theFrmResultsView.ShowDialog();
                    theFrmResultsView.Dispose();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Opens the help entry for this view, using this form's window handle.
        /// </summary>
        private void PicBoxHelpClick(object sender, EventArgs e)
        {
            BusinessLayer.Utils.ShowHelp(Handle, BusinessLayer.Utils.SHHelpEnumarator.ViewProjects);
        }

        #region FormEvents
        /// <summary>
        /// This event will execute when createnewproject menu is clicked
        /// </summary>
        /// <param name="sender">This object has the object which raised this event</param>
        /// <param name="e">This object has the arguements information for event</param>
        private void frmViewProjectsCreateNewProject(object sender, EventArgs e)
        {   
            //// Creating a new project is done through View Project form. So only if the sender is View Project
            //// Create New Project button is to be enabled..
            try
            {
                frmViewProjects theFormViewProjects = sender as frmViewProjects;
                if (theFormViewProjects == null || !theFormViewProjects.Equals(this))
                {
                    return;
                }

                this.CreateProject();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// This event will execute when project is opened from tree view
        /// </summary>
        /// <param name="sender">This object has the object which raised this event</param>
        /// <param name="e">This object has the arguements information for event</param>
        private void frmViewProjectsOpenProject(object sender, EventArgs e)
        {   
            //// Open Project button can be done only if the sender is View Project
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;
                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }  

                foreach (Form theChildForm in this.MdiParent.MdiChildren)
                {
                    if (theChildForm.Name == "frmQueue")
                    {
                        break;
                    }
                }

                if (frmQueue.IsQueueBusy)
                {
                    CustomUIControls.SHMessageBox.Show("Queue is running. Project selection not possible.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
                    return;
                }

                if (this.trvProject.SelectedNode == null)
                {
                    CustomUIControls.SHMessageBox.Show("Please select tree node to activate project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    return;
                }

                // A child node resolves to its parent project's Name; a top-level node uses its
                // own Text.
                string projectnameInApplication = this.trvProject.SelectedNode.Parent != null ? this.trvProject.SelectedNode.Parent.Name : this.trvProject.SelectedNode.Text;
                this.SelectProject(projectnameInApplication);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Writes the project name into the "CurrentProject" entry of the app settings XML, saves
        /// it, tells the main form, and bolds that node alone. A settings file without that key is
        /// saved unchanged.
        /// </summary>
        private void SelectProject(string strProjectName)
        {
            string strIniFileName = BusinessLayer.Utils.GetAppSettingFilePath();
            XmlDocument objXMLDoc = new XmlDocument();
            // With no resolver set, XmlDocument does not fetch external entities or DTDs while
            // loading the settings file.
            objXMLDoc.XmlResolver = null;
            objXMLDoc.Load(strIniFileName);
            XmlNode objApplicationNode = objXMLDoc.SelectSingleNode("/configuration/appSettings");

            if (objApplicationNode != null)
            { 
                if (objApplicationNode.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < objApplicationNode.ChildNodes.Count; i++)
                    {
                        XmlAttributeCollection attributeCollection = objApplicationNode.ChildNodes[i].Attributes;
                        // Finds the appSettings child whose key attribute is "CurrentProject" and
                        // stops at the first match.
                        if (attributeCollection !=null && attributeCollection["key"].Value == "CurrentProject")
                        {
                            XmlAttributeCollection atr = objApplicationNode.ChildNodes[i].Attributes;
                            if (atr != null) atr["value"].Value = strProjectName;
                            break;
                        }
                    }
                }
            }

            // Saves even when no matching key was found, rewriting the file with its existing
            // contents.
            objXMLDoc.Save(strIniFileName);

            frmCoreMain.Instance.CurrentProjectName = strProjectName;
            // Unbolds every top-level node, then bolds the chosen project, so exactly one project
            // looks active when the key exists.
            this.ResetTreeViewFont();
            this.trvProject.Nodes[strProjectName].NodeFont = this.fontSelectedNode;
            // A blank name leaves the tabs disabled and the flag set.
            if (this.IsNoProjectSelected && strProjectName.Trim() != string.Empty)
            {
                this.EnableAllTabs();
                this.IsNoProjectSelected = false;
            }
        }

        /// <summary>
        /// Enables all ribbon tabs except the project tab.
        /// </summary>
        private void EnableAllTabs()
        {
            for (int idx = 0; idx < frmCoreMain.Instance.rbnCoreMain.Tabs.Count; idx++)
            {
                if (string.Compare(frmCoreMain.Instance.rbnCoreMain.Tabs[idx].Name, "rbnTabProject", StringComparison.OrdinalIgnoreCase) != 0) frmCoreMain.Instance.rbnCoreMain.Tabs[idx].Enabled = true;
            }            
        }

        /// <summary>
        /// This event will execute when edit project from tree view is clicked
        /// </summary>
        /// <param name="sender">This object has the object which raised this event</param>
        /// <param name="e">This object has the arguements information for event</param>
        private void frmViewProjectsEditProject(object sender, EventArgs e)
        {
            ////Edit project option is enabled in menu only for view project form
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;
                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }

                if (this.trvProject.SelectedNode != null)
                {
                    this.EditProject(this.trvProject.SelectedNode.Text);
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// This event will execute when Delete Project from tree view is clicked
        /// </summary>
        /// <param name="sender">This object has the object which raised this event</param>
        /// <param name="e">This object has the arguements information for event</param>
        private void frmViewProjectsDeleteProject(object sender, EventArgs e)
        {   
            //// Option to delete project is to enabled in this case sender must be View Project Form
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;
                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }

                if (this.trvProject.SelectedNode != null)
                {
                    string currentlySelectedProject = BusinessLayer.Utils.GetCurrentProject();
                    if (currentlySelectedProject == null)
                    {
                        CustomUIControls.SHMessageBox.Show("No active project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
                        return;
                    }

                    if (this.trvProject.SelectedNode.Text != currentlySelectedProject)
                    {
                        this.DeleteProject(this.trvProject.SelectedNode.Text);
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Cannot delete an open project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
                else
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project first.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Refills the shared tree from the project root; rename, save as and delete all refresh
        /// through this.
        /// </summary>
        private void ResetForm()
        {
            this.TheProjectTreePopulation.GetProjects(this.projectPath);
        }

        /// <summary>
        /// Processes after the save as project event of frmViewProjects.
        /// </summary>
        /// <param name="sender">Sender of save as project event.</param>
        /// <param name="e">Arguments of save as project event.</param>
        private void frmViewProjectsSaveAsProject(object sender, EventArgs e)
        {
            frmViewProjects theCallerForm = sender as frmViewProjects;
            if (theCallerForm == null || !theCallerForm.Equals(this))
            {
                return;
            }

            if (this.trvProject.SelectedNode != null)
            {
                this.SaveAsProject(this.trvProject.SelectedNode.Text);
            }
            else
            {
                CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Processes after the copy method from project event of frmViewProjects.
        /// </summary>
        /// <param name="sender">Sender of copy method from project event.</param>
        /// <param name="e">Arguments of copy method from project event.</param>
        private void frmViewProjectsCopyMethodFromProject(object sender, EventArgs e)
        {
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;
                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }

                if (this.flxGrdProjectDetails.RowSel <= 0)
                {
                    CustomUIControls.SHMessageBox.Show("Please select a method first.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    return;
                }

                if (this.trvProject.SelectedNode == null)
                {
                    CustomUIControls.SHMessageBox.Show("Please select a project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    return;
                }

                if (this.flxGrdProjectDetails.RowSel > 0)
                {
                    // Project and folder come from the selected folder node and its parent; a
                    // paste later requires the same folder name.
                    this.selProject = trvProject.SelectedNode.Parent.Text;
                    this.selFolder = this.trvProject.SelectedNode.Text;
                    int sel = 1;
                    // Scans rows from 1 and stops at BottomRow; the first selected row replaces
                    // any earlier copy, and each later row is appended after a comma.
                    for (int idx = 1; idx <= this.flxGrdProjectDetails.Rows.Count; idx++)
                    {
                        if (idx >= this.flxGrdProjectDetails.Selection.TopRow & idx <= this.flxGrdProjectDetails.Selection.BottomRow)
                        {
                            if (sel > 1)
                            {
                                this.selObject = this.selObject + "," + this.flxGrdProjectDetails.Rows[idx]["Name"] + this.GetExtension(this.selFolder);
                            }
                            else
                            {
                                this.selObject = this.flxGrdProjectDetails.Rows[idx]["Name"] + this.GetExtension(this.selFolder);
                                sel++;
                            }

                            if (idx == this.flxGrdProjectDetails.Selection.BottomRow)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the paste method to project event of frmViewProjects.
        /// </summary>
        /// <param name="sender">Sender of paste method to project event.</param>
        /// <param name="e">Arguments of paste method to project event.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void frmViewProjectsPasteMethodToProject(object sender, EventArgs e)
        {
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;
                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }

                string strSelectedProject = string.Empty;
                // A top-level node has no parent, so the target project stays empty and the path
                // is built from the node's text alone.
                if (this.trvProject.SelectedNode.Parent != null)
                {
                    strSelectedProject = this.trvProject.SelectedNode.Parent.Text;
                }

                string strSelectedFolder = this.trvProject.SelectedNode.Text;

                // Nothing copied: the paste does nothing and shows no message.
                if (this.selObject.Trim() != string.Empty)
                {
                    string strProject = @BusinessLayer.Utils.ProjectLocation() + strSelectedProject + @Path.DirectorySeparatorChar + strSelectedFolder;
                    // Source and target folders must match, ignoring case; copying from Methods
                    // and pasting under Runtables gives a warning naming the source folder.
                    if (string.Compare(this.selFolder, strSelectedFolder, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The target folder must already exist; otherwise nothing is copied and no
                        // message is shown.
                        if (Directory.Exists(strProject))
                        {
                            char[] splitter = { ',' };
                            string[] inputArray = this.selObject.Split(splitter);

                            for (int i = 0; i < inputArray.Length; i++)
                            {
                                string selPath = @BusinessLayer.Utils.ProjectLocation() + this.selProject + @Path.DirectorySeparatorChar
                                    + this.selFolder + @Path.DirectorySeparatorChar + inputArray[i];
                                // Target path for this file: same folder and file name, selected
                                // project.
                                strProject = BusinessLayer.Utils.ProjectLocation() + strSelectedProject + @Path.DirectorySeparatorChar + strSelectedFolder + @Path.DirectorySeparatorChar + inputArray[i];

                                if (!File.Exists(strProject))
                                {
                                    File.Copy(selPath, strProject);
                                }
                                else
                                {
                                    char[] splitter1 = { '.' };
                                    // The prompt shows the part before the first dot, e.g. "A" for
                                    // "A.method".
                                    string[] msg = inputArray[i].Split(splitter1);
                                    DialogResult selection = CustomUIControls.SHMessageBox.Show(msg[0] + " already exists.Do you want to replace it?", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.YesNo, CustomUIControls.SHMessageBox.MessageBoxIcons.Question);
                                    if (selection == DialogResult.Yes)
                                    {
                                        // When source and target are the same file, nothing is
                                        // deleted, so the file is not lost by deleting it before
                                        // copying onto itself.
                                        if (selPath != strProject)
                                        {
                                            File.Delete(strProject);
                                            File.Copy(selPath, strProject);
                                        }
                                    }
                                }
                            }

                            // Reloads the grid from disk so the pasted files show; selObject is
                            // kept, so the same files can be pasted again.
                            this.GetMethods(this.trvProject.SelectedNode.Text);
                        }
                    }
                    else
                    {
                        CustomUIControls.SHMessageBox.Show("Please select " + this.selFolder.ToLower() + " folder.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the project node mouse click event of frmViewProjects.
        /// </summary>
        /// <param name="sender">Sender of project node mouse click event.</param>
        /// <param name="e">Arguments of project node mouse click event.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Windows.Forms.MenuItem.set_Name(System.String)", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void frmViewProjectsProjectNodeMouseClickEvent(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;
                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }

                // Cleared so a left click lets the following after-select refill the grid; a right
                // click sets it back to true below.
                this.flgChildclick = false;
                ContextMenu contextMenu1 = new ContextMenu();
                MenuItem contextMenu1SelectProject = new MenuItem("Select") { Name = "Select" };
                MenuItem contextMenu1EditProject = new MenuItem("Rename") { Name = "Rename" };
                MenuItem contextMenu1SaveasProject = new MenuItem("Save As") { Name = "Save As" };
                MenuItem contextMenu1DeleteProject = new MenuItem("Delete") { Name = "Delete" };
                MenuItem contextMenu1OpenInWindows = new MenuItem("Open in Windows Explorer") { Name = "OpenInWindows" };
         
                contextMenu1SelectProject.Click += this.TheSelectProjectClick;
                contextMenu1EditProject.Click += this.TheEditProjectClick;
                contextMenu1SaveasProject.Click += this.TheSaveAsProjectClick;
                contextMenu1DeleteProject.Click += this.TheDeleteProjectClick;
                contextMenu1OpenInWindows.Click += this.TheOpenInWindowsClick;
                contextMenu1.Popup += this.theOpenInWindows_Update;

                contextMenu1.MenuItems.Add(contextMenu1SelectProject);
                contextMenu1.MenuItems.Add(contextMenu1EditProject);
                contextMenu1.MenuItems.Add(contextMenu1SaveasProject);
                contextMenu1.MenuItems.Add(contextMenu1DeleteProject);
                contextMenu1.MenuItems.Add(contextMenu1OpenInWindows);

                this.selNode = e.Node.Name;
                // Hooks the mouse-up hit test that fills theRightClickTreeNode, which the Select
                // and Explorer items read.
                this.trvProject.MouseUp += this.TrvProjectMouseUp;

                if (e.Button == MouseButtons.Right)
                {
                    this.flgChildclick = true;
                }

                // A folder node is selected at once, so a right click on it also moves the
                // selection; its icon is kept the same while selected.
                if (e.Node.Parent != null)
                {
                    this.trvProject.SelectedNode = e.Node;
                    e.Node.SelectedImageIndex = e.Node.ImageIndex;
                    LockProjectDeleteAndRename(frmCoreMain.Instance, true, false, contextMenu1);
                }
                else
                {
                    e.Node.SelectedImageIndex = e.Node.ImageIndex;
                    e.Node.ContextMenu = contextMenu1;

                    // For a top-level node the flags passed depend on whether it is the current
                    // project: true, true for the current one and false, false for any other.
                    if (e.Node.Name.Trim() == BusinessLayer.Utils.GetCurrentProject().Trim())
                        LockProjectDeleteAndRename(frmCoreMain.Instance, true, true, contextMenu1);
                    else
                        LockProjectDeleteAndRename(frmCoreMain.Instance, false, false, contextMenu1);
                }

                // Copy turns off on every node click until a grid row is clicked again.
                frmCoreMain.Instance.butCopy.Enabled = false;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the mouse up event of trvProject.
        /// </summary>
        /// <param name="sender">Sender of mouse up event.</param>
        /// <param name="e">Arguments of mouse up event.</param>
        private void TrvProjectMouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                TreeViewHitTestInfo info = this.trvProject.HitTest(e.X, e.Y);
                this.theRightClickTreeNode = info.Node;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the click event of the Select menu item.
        /// </summary>
        /// <param name="sender">Sender of click event.</param>
        /// <param name="e">Arguments of click event.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void TheSelectProjectClick(object sender, EventArgs e)
        {
            try
            {
                if (frmQueue.IsQueueBusy)
                {
                    CustomUIControls.SHMessageBox.Show("Queue is running. Project selection not possible.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
                    return;
                }

                if (this.theRightClickTreeNode == null)
                {
                    CustomUIControls.SHMessageBox.Show("Please select tree node to activate project.", FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Warning);
                }
                else
                {
                    string projectnameInApplication = this.theRightClickTreeNode.Name;
                    this.SelectProject(projectnameInApplication);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }

        /// <summary>
        /// Processes after the project after click event of frmViewProjects.
        /// </summary>
        /// <param name="sender">Sender of project after click event.</param>
        /// <param name="e">Arguments of project after click event.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void frmViewProjectsProjectAfterClickEvent(object sender, TreeViewEventArgs e)
        {
            try
            {
                frmViewProjects theCallerForm = sender as frmViewProjects;

                if (theCallerForm == null || !theCallerForm.Equals(this))
                {
                    return;
                }

                if (!this.flgChildclick)
                {
                    // Stores the node text so DeleteResultFiles can tell whether the grid shows a
                    // Results folder.
                    this.selctedFolder = this.trvProject.SelectedNode.Text;
                    string currentProject = this.trvProject.SelectedNode.Text;
                    this.GetMethods(currentProject);
                }

                frmCoreMain.Instance.butPaste.Enabled = this.selObject != string.Empty;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Critical);
            }
        }
        #endregion

        /// <summary>
        /// Calls the main form's lock helper with false, true on close, in contrast to false, false
        /// when the form loaded.
        /// </summary>
        private void FrmViewProjectsFormClosing(object sender, FormClosingEventArgs e)
        {
            LockProjectsControls(frmCoreMain.Instance, false, true);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid uses RowRange selection, so Selection.TopRow to BottomRow can
        /// span several rows for the delete and copy handlers. The form's Tag names the project
        /// ribbon tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewProjects));
            this.imgListProject = new System.Windows.Forms.ImageList(this.components);
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1Command1 = new C1.Win.C1Command.C1Command();
            this.c1Command2 = new C1.Win.C1Command.C1Command();
            this.c1Command3 = new C1.Win.C1Command.C1Command();
            this.c1CommandMenu1 = new C1.Win.C1Command.C1CommandMenu();
            this.cmdNewProject = new C1.Win.C1Command.C1Command();
            this.cmdEdit = new C1.Win.C1Command.C1Command();
            this.cmdSaveAsProject = new C1.Win.C1Command.C1Command();
            this.cmdDeleteProject = new C1.Win.C1Command.C1Command();
            this.flxGrdProjectDetails = new CustomUIControls.SHFlexGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flxGrdProjectDetails)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // imgListProject
            // 
            this.imgListProject.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListProject.ImageStream")));
            this.imgListProject.Images.AddStrip(new System.Drawing.Bitmap(64, 16)); // the plain resx holds no image stream: blank placeholders for the 4 images named below
            this.imgListProject.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListProject.Images.SetKeyName(0, "218.png");
            this.imgListProject.Images.SetKeyName(1, "method.png");
            this.imgListProject.Images.SetKeyName(2, "RunTable.png");
            this.imgListProject.Images.SetKeyName(3, "Result.png");
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1Command1);
            this.c1CommandHolder1.Commands.Add(this.c1Command2);
            this.c1CommandHolder1.Commands.Add(this.c1Command3);
            this.c1CommandHolder1.Commands.Add(this.c1CommandMenu1);
            this.c1CommandHolder1.Commands.Add(this.cmdNewProject);
            this.c1CommandHolder1.Commands.Add(this.cmdEdit);
            this.c1CommandHolder1.Commands.Add(this.cmdSaveAsProject);
            this.c1CommandHolder1.Commands.Add(this.cmdDeleteProject);
            this.c1CommandHolder1.Owner = this;
            // 
            // c1Command1
            // 
            this.c1Command1.Image = ((System.Drawing.Image)(resources.GetObject("c1Command1.Image")));
            this.c1Command1.Name = "c1Command1";
            this.c1Command1.Text = "&New";
            // 
            // c1Command2
            // 
            this.c1Command2.Image = ((System.Drawing.Image)(resources.GetObject("c1Command2.Image")));
            this.c1Command2.Name = "c1Command2";
            this.c1Command2.Text = "&Save";
            // 
            // c1Command3
            // 
            this.c1Command3.Image = ((System.Drawing.Image)(resources.GetObject("c1Command3.Image")));
            this.c1Command3.Name = "c1Command3";
            this.c1Command3.Text = "&Delete";
            // 
            // c1CommandMenu1
            // 
            this.c1CommandMenu1.HideNonRecentLinks = false;
            this.c1CommandMenu1.Name = "c1CommandMenu1";
            this.c1CommandMenu1.ShowToolTips = true;
            this.c1CommandMenu1.Text = "&Edit";
            this.c1CommandMenu1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // cmdNewProject
            // 
            this.cmdNewProject.Image = ((System.Drawing.Image)(resources.GetObject("cmdNewProject.Image")));
            this.cmdNewProject.Name = "cmdNewProject";
            this.cmdNewProject.Text = "&New";
            this.cmdNewProject.Click += new C1.Win.C1Command.ClickEventHandler(this.CmdNewProjectClick);
            // 
            // cmdEdit
            // 
            this.cmdEdit.Image = ((System.Drawing.Image)(resources.GetObject("cmdEdit.Image")));
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Text = "Edit";
            this.cmdEdit.ToolTipText = "Edit Project";
            this.cmdEdit.Click += new C1.Win.C1Command.ClickEventHandler(this.CmdEditClick);
            // 
            // cmdSaveAsProject
            // 
            this.cmdSaveAsProject.Image = global::CoreMain.Properties.Resources.save_as;
            this.cmdSaveAsProject.Name = "cmdSaveAsProject";
            this.cmdSaveAsProject.Text = "&Save";
            this.cmdSaveAsProject.ToolTipText = "Save As";
            this.cmdSaveAsProject.Click += new C1.Win.C1Command.ClickEventHandler(this.CmdSaveAsProjectClick);
            // 
            // cmdDeleteProject
            // 
            this.cmdDeleteProject.Image = ((System.Drawing.Image)(resources.GetObject("cmdDeleteProject.Image")));
            this.cmdDeleteProject.Name = "cmdDeleteProject";
            this.cmdDeleteProject.Text = "&Delete";
            this.cmdDeleteProject.Click += new C1.Win.C1Command.ClickEventHandler(this.CmdDeleteProjectClick);
            // 
            // flxGrdProjectDetails
            // 
            this.flxGrdProjectDetails.AllowEditing = false;
            this.flxGrdProjectDetails.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.flxGrdProjectDetails.ColumnInfo = resources.GetString("flxGrdProjectDetails.ColumnInfo");
            this.flxGrdProjectDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flxGrdProjectDetails.ExtendLastCol = true;
            this.flxGrdProjectDetails.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.flxGrdProjectDetails.Font = new System.Drawing.Font("Tahoma", 8.5f);
            this.flxGrdProjectDetails.Location = new System.Drawing.Point(0, 0);
            this.flxGrdProjectDetails.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flxGrdProjectDetails.Name = "flxGrdProjectDetails";
            this.flxGrdProjectDetails.Padding = new System.Windows.Forms.Padding(5, 2, 2, 0);
            this.flxGrdProjectDetails.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.flxGrdProjectDetails.Rows.DefaultSize = 18;
            this.flxGrdProjectDetails.Rows.MinSize = 10;
            this.flxGrdProjectDetails.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.flxGrdProjectDetails.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Rows;
            this.flxGrdProjectDetails.Size = new System.Drawing.Size(1011, 732);
            this.flxGrdProjectDetails.StyleInfo = resources.GetString("flxGrdProjectDetails.StyleInfo");
            this.flxGrdProjectDetails.TabIndex = 2;
            this.flxGrdProjectDetails.Click += new System.EventHandler(this.FlxGrdProjectDetailsClick);
            this.flxGrdProjectDetails.DoubleClick += new System.EventHandler(this.FlxGrdProjectDetailsDoubleClick1);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.picBoxHelp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(1011, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(22, 732);
            this.panel1.TabIndex = 19;
            // 
            // picBoxHelp
            // 
            this.picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxHelp.Image")));
            this.picBoxHelp.Location = new System.Drawing.Point(3, 3);
            this.picBoxHelp.Name = "picBoxHelp";
            this.picBoxHelp.Size = new System.Drawing.Size(15, 18);
            this.picBoxHelp.TabIndex = 15;
            this.picBoxHelp.TabStop = false;
            this.picBoxHelp.Click += new System.EventHandler(this.PicBoxHelpClick);
            // 
            // frmViewProjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(1033, 732);
            this.Controls.Add(this.flxGrdProjectDetails);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.5f);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmViewProjects";
            this.Tag = "rbnTabProject";
            this.Text = "View Projects";
            this.Load += new System.EventHandler(this.FrmViewProjectsLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmViewProjectsFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flxGrdProjectDetails)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
