/*
 * Lists the method files of the folder built from ProjectRootPath, ProjectName and
 * ProjectSubfolder, and rebuilds the grid whenever either name is set. Open and delete run
 * directly from the grid's double-click and context menu. They also run through the main form's
 * EditEvent and DeleteEvent, which every open view hears but only the sender acts on. Load binds
 * to the MDI parent and Disposed unbinds. Activated, Deactivate and the parent's MdiChildActivate
 * switch the ribbon through LockViewControls.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using CustomUIControls;

namespace MethodEditor
{
    /// <summary>
    /// Lists the methods of a project's subfolder (ProjectRoot\ProjectName\ProjectSubfolder) and
    /// opens (double click, context menu, ribbon Open) or deletes (context menu, ribbon Delete)
    /// the selected one. While it is the active child the ribbon offers Delete only; when it is
    /// left for the editor the ribbon offers the editor's jobs.
    /// </summary>
    public class frmViewMethods : MethodEditor.Controls.SHForms
    {
        private SHFlexGrid flxGrdMethods;
        private string projectName = string.Empty;
        private string projectSubfolder = string.Empty;
        /// <summary>
        /// Set on Load from MdiParent; it stays null without a MethodEditorMain parent, and
        /// Activated, Deactivate and Disposed then do nothing.
        /// </summary>
        private MethodEditorMain mainForm;

        public frmViewMethods()
        {
            InitializeComponent();
        }

        /// <summary>The project whose methods are listed; setting it refreshes the list.</summary>
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                projectName = value ?? string.Empty;
                // Each setter reloads, so setting both names fills the grid twice, the first time
                // with the other name's old value.
                FillGrid();
            }
        }

        /// <summary>The project subfolder listed ("Methods"); setting it refreshes the list.</summary>
        public string ProjectSubfolder
        {
            get { return projectSubfolder; }
            set
            {
                projectSubfolder = value ?? string.Empty;
                FillGrid();
            }
        }

        /// <summary>The folder listed, ending with a separator.</summary>
        private string MethodsFolder
        {
            get
            {
                // A separator is added after ProjectRootPath, so it is expected without one; root
                // R, project P and subfolder Methods give R\P\Methods\, and an empty subfolder
                // gives R\P\.
                return MethodEditorMain.ProjectRootPath + Path.DirectorySeparatorChar + projectName + Path.DirectorySeparatorChar +
                       (projectSubfolder == string.Empty ? string.Empty : projectSubfolder + Path.DirectorySeparatorChar);
            }
        }

        /// <summary>Selects the row of the named method (without extension), if listed.</summary>
        public void SetFocusOnGridRow(string name)
        {
            // The search starts below the fixed rows in the Name column; FindRow gives -1 when
            // nothing matches, and the row > 0 test then skips the selection.
            int row = flxGrdMethods.FindRow(name, flxGrdMethods.Rows.Fixed, flxGrdMethods.Cols["Name"].Index, false);
            if (row > 0)
            {
                flxGrdMethods.Select(row, flxGrdMethods.Cols["Name"].Index);
            }
        }

        private void FillGrid()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Last Updated", typeof(DateTime));

            // projectName is not trimmed here, so only a truly empty name skips the folder; a
            // missing folder leaves an empty table with both columns.
            if (projectName != string.Empty && Directory.Exists(MethodsFolder))
            {
                foreach (FileInfo file in new DirectoryInfo(MethodsFolder).GetFiles("*." + frmMethodEditor.SYSMETHODEXT))
                {
                    table.Rows.Add(Path.GetFileNameWithoutExtension(file.Name), file.LastWriteTime);
                }
            }

            flxGrdMethods.DataSource = table;
            // Column 0 is the grid's fixed column and is hidden.
            flxGrdMethods.Cols[0].Visible = false;
            flxGrdMethods.Cols["Name"].Width = 250;
            flxGrdMethods.Cols["Last Updated"].Format = "dd MMM yyyy HH:mm:ss";
            // The newest method comes first.
            flxGrdMethods.Sort(SortFlags.Descending, flxGrdMethods.Cols["Last Updated"].Index);
        }

        /// <summary>The selected method's name, or empty with a message when none is selected.</summary>
        private string SelectedMethod()
        {
            // A RowSel below the fixed rows means no data row is selected; the warning is shown
            // here, so each caller only has to stop on empty.
            if (flxGrdMethods.RowSel < flxGrdMethods.Rows.Fixed)
            {
                SHMessageBox.Show("Please select a method first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                return string.Empty;
            }
            return Convert.ToString(flxGrdMethods[flxGrdMethods.RowSel, "Name"]).Trim();
        }

        private void OpenSelectedMethod()
        {
            string name = SelectedMethod();
            if (name == string.Empty) return;

            // The form from ShowForms is cast directly, so it must be a frmMethodEditor.
            var editor = (frmMethodEditor)FormFactory.ShowForms("frmMethodEditor", mainForm);
            // The folder is set before EditMethodName because the editor reads the named file from
            // its method folder.
            editor.strCurrMethodFolderPath = MethodsFolder;
            editor.EditMethodName = name + "." + frmMethodEditor.SYSMETHODEXT;
            editor.Focus();
        }

        private void DeleteSelectedMethod()
        {
            string name = SelectedMethod();
            if (name == string.Empty) return;

            // Only Yes deletes; the grid is reloaded after a delete or a missing-file message so
            // it matches the folder again.
            if (SHMessageBox.Show("Are you sure you want to delete " + name + "?", FormFactory.PrjName,
                    SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question) == DialogResult.Yes)
            {
                string path = MethodsFolder + name + "." + frmMethodEditor.SYSMETHODEXT;
                if (File.Exists(path))
                    File.Delete(path);
                else
                    SHMessageBox.Show("Method does not exist.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                FillGrid();
            }
        }

        private void FrmViewMethodsLoad(object sender, EventArgs e)
        {
            try
            {
                // If MdiParent is null or of another type, the cast or the first subscription
                // throws; the error is logged and shown, and mainForm stays null.
                mainForm = (MethodEditorMain)MdiParent;
                mainForm.EditEvent += FrmViewMethodsEditEvent;
                mainForm.DeleteEvent += FrmViewMethodsDeleteEvent;
                mainForm.MdiChildActivate += MainFormMdiChildActivate;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        private void FrmViewMethodsDisposed(object sender, EventArgs e)
        {
            // The base class raises no FormClosed, so the main form's events are left here.
            if (mainForm == null) return;
            mainForm.EditEvent -= FrmViewMethodsEditEvent;
            mainForm.DeleteEvent -= FrmViewMethodsDeleteEvent;
            mainForm.MdiChildActivate -= MainFormMdiChildActivate;
        }

        private void FrmViewMethodsActivated(object sender, EventArgs e)
        {
            // The first flag is false while this view is active and true when it is left; the
            // second flag is false in every call here.
            if (mainForm != null) LockViewControls(mainForm, false, false);
        }

        private void FrmViewMethodsDeactivate(object sender, EventArgs e)
        {
            if (mainForm != null) LockViewControls(mainForm, true, false);
        }

        /// <summary>
        /// When the last child closes, ActiveMdiChild is null and the ribbon is left as it was;
        /// otherwise true is passed whenever another child is active.
        /// </summary>
        private void MainFormMdiChildActivate(object sender, EventArgs e)
        {
            // A newly shown child takes the ribbon even when this form gets no Deactivate.
            if (mainForm.ActiveMdiChild != null)
                LockViewControls(mainForm, mainForm.ActiveMdiChild != this, false);
        }

        private void FrmViewMethodsEditEvent(object sender, EventArgs e)
        {
            // Only the view that is the sender acts.
            if (sender == null || !sender.Equals(this)) return;
            try
            {
                // Failures while opening, such as a form of another type from ShowForms, are
                // logged and shown as a warning.
                OpenSelectedMethod();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        private void FrmViewMethodsDeleteEvent(object sender, EventArgs e)
        {
            if (sender == null || !sender.Equals(this)) return;
            DeleteSelectedMethod();
        }

        /// <summary>
        /// The grid's double-click and context menu call the open and delete methods directly, so
        /// they act without the sender check that the main form's events need; editing is off
        /// because rows mirror files on disk.
        /// </summary>
        private void InitializeComponent()
        {
            flxGrdMethods = new SHFlexGrid();
            ((System.ComponentModel.ISupportInitialize)flxGrdMethods).BeginInit();
            SuspendLayout();
            flxGrdMethods.AllowEditing = false;
            flxGrdMethods.Dock = DockStyle.Fill;
            flxGrdMethods.Name = "flxGrdMethods";
            flxGrdMethods.SelectionMode = SelectionModeEnum.Row;
            flxGrdMethods.ExtendLastCol = true;
            flxGrdMethods.DoubleClick += (s, e) => OpenSelectedMethod();
            var contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add("Open", (s, e) => OpenSelectedMethod());
            contextMenu.MenuItems.Add("Delete", (s, e) => DeleteSelectedMethod());
            flxGrdMethods.ContextMenu = contextMenu;
            ClientSize = new Size(700, 500);
            Controls.Add(flxGrdMethods);
            Font = new Font("Tahoma", 8.5F);
            Name = "frmViewMethods";
            Text = "View Methods";
            Load += FrmViewMethodsLoad;
            Activated += FrmViewMethodsActivated;
            Deactivate += FrmViewMethodsDeactivate;
            Disposed += FrmViewMethodsDisposed;
            ((System.ComponentModel.ISupportInitialize)flxGrdMethods).EndInit();
            ResumeLayout(false);
        }
    }
}
