/*
 * Lists the current project's "*.method" files in a grid, showing each file's name and last-write
 * time with the newest first, and keeps that list current. RefreshView builds the Methods folder
 * path, fills the grid, and creates a FileSystemWatcher on that folder when none exists or the
 * folder has changed. The watcher's create, delete and rename events refill the grid on the UI
 * thread. Double-clicking a row or choosing "Open" starts the method editor on that file; "Delete"
 * removes one file or a selected range after confirmation, and the watcher's Deleted events then
 * refresh the grid. Load, refresh and closing all call LockProjectsControls on the MDI parent, so
 * the form must be hosted by a frmCoreMain.
 */
namespace CoreMain
{
    #region USING DIRECTIVES
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.IO;

    using BusinessLayer;
    using C1.Win.C1FlexGrid;
    using CustomUIControls;
    using Interfaces.Interface;
    using CoreMain.Controls;
    using System.Globalization;
    #endregion USING DIRECTIVES

    /// <summary>
    /// FormFrmMethods
    /// </summary>
    public class FrmMethods : Controls.SHForms
    {
        #region Constants
        /// <summary>
        /// Signature used to re-enter FillFlexGridThreadSafe through Invoke on the form's thread.
        /// </summary>
        private delegate void DelFillFlexGrid();
        #endregion Constants

        #region DATAMEMBERS

        /// <summary>
        /// Created in RefreshView, replaced when the project folder changes, and stopped and
        /// released in Dispose.
        /// </summary>
        private System.IO.FileSystemWatcher watcher;
        private SHFlexGrid flxGrdProjectDetails;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Empty until RefreshView runs; FillFlexGrid and the open and delete actions build their
        /// paths from it, so RefreshView must run before them.
        /// </summary>
        private string methodsDirectory = string.Empty;
        private Panel panel1;
        private C1.Win.C1Input.C1PictureBox picBoxHelp;
        #endregion DATAMEMBERS

        #region DEFAULTCONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="FrmMethods"/> class.
        /// </summary>
        public FrmMethods()
        {
            InitializeComponent();            
        }        
        #endregion DEFAULTCONSTRUCTOR

        #region EVENTHANDLERS
        /// <summary>
        /// On Load event handler.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        void OnLoad(object sender, System.EventArgs e)
        {
            try
            {
                // Any failure, including a parent that is not a frmCoreMain, is logged and shown
                // instead of being thrown, so the form still loads.
                LockProjectsControls((frmCoreMain)MdiParent, false, false);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
                return;
            }
        }
        /// <summary>
        /// This methods opens the selected method in method editor when double clicked on method in list.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        void FlxGrdProjectDetailsDoubleClick(object sender, System.EventArgs e)
        {
            OpenSelectedMethodInMethodEditor();

        }
        /// <summary>
        /// Gets called when Help Icon is clicked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event Argument</param>
        void PicBoxHelpClick(object sender, System.EventArgs e)
        {
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.SH_CORIS_METHODS_HELP);
        }
                #endregion EVENTHANDLERS
        /// <summary>
        /// Refreshes the Form view when called.
        /// </summary>
        internal void RefreshView()
        {
            try
            {
                LockProjectsControls((frmCoreMain)MdiParent, false, false);
                // No separator is added between the location and the project name, so
                // ProjectLocation must return a path ending in one; project "Alpha" gives
                // "<location>Alpha" + separator + "Methods".
                methodsDirectory = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Methods";
                // The grid stays hidden until FillFlexGrid shows it again, and copy and paste are
                // disabled on the parent for this view.
                flxGrdProjectDetails.Visible = false;
                ((frmCoreMain)MdiParent).butPaste.Enabled = false;
                ((frmCoreMain)MdiParent).butCopy.Enabled = false;
                // A missing Methods folder makes the file listing throw here, and the catch below
                // logs it and shows the message.
                FillFlexGrid();
                // Repeated refreshes of the same project keep one watcher. The old one is stopped
                // and disposed first so it no longer raises events.
                if (watcher == null || watcher.Path != methodsDirectory)
                {
                    if (watcher != null)
                    {
                        watcher.EnableRaisingEvents = false;
                        watcher.Dispose();
                    }
                    watcher = new FileSystemWatcher
                    {
                        Path = methodsDirectory,
                        NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite,
                        Filter = "*.method"
                    };
                    watcher.Created += new FileSystemEventHandler(WatcherCreated);
                    // Deletions reuse the creation handler, because both only need a full refill.
                    watcher.Deleted += new FileSystemEventHandler(WatcherCreated);
                    watcher.Renamed += new RenamedEventHandler(WatcherRenamed);
                    // Raising is switched on only after all handlers are attached.
                    watcher.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message,FormFactory.PrjName);
                return;
            }            
        }
        #region METHODS
        /// <summary>
        /// Watcher events arrive on a worker thread, not the form's thread, so the refill has to be
        /// marshalled.
        /// </summary>
        void WatcherCreated(object sender, FileSystemEventArgs e)
        {
            FillFlexGridThreadSafe();
        }

        void WatcherRenamed(object sender, RenamedEventArgs e)
        {
            FillFlexGridThreadSafe();
        }

        private void FillFlexGridThreadSafe()
        {
            // On a worker thread this calls itself through Invoke. On the UI thread InvokeRequired
            // is false, so FillFlexGrid runs there. Invoke blocks the watcher thread until the
            // refill finishes.
            if (InvokeRequired)
                Invoke((DelFillFlexGrid)FillFlexGridThreadSafe);
            else 
                FillFlexGrid();

        }
        /// <summary>
        /// Adds context menu for methods in methods list view for different operations.
        /// </summary>
        private void AddContextMenuForMethods()
        {
            // A new menu is built on every fill and replaces the grid's previous one.
            ContextMenu contextMenu = new ContextMenu();

            MenuItem editMethods = new MenuItem("Open");
            MenuItem deleteMethod = new MenuItem("Delete");

            editMethods.Click += new EventHandler(OpenMethodClick);
            deleteMethod.Click += new EventHandler(DeleteMethodClick);

            contextMenu.MenuItems.Add(editMethods);
            contextMenu.MenuItems.Add(deleteMethod);

            contextMenu.Name = "MethodContextMenu";
            flxGrdProjectDetails.ContextMenu = contextMenu;
        }

        /// <summary>
        /// This methods opens the selected method in method editor when the user selects Open from context menu of method in list.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void OpenMethodClick(object sender, EventArgs e)
        {
            OpenSelectedMethodInMethodEditor();
        }

        /// <summary>
        /// This method opens the selected method in method editor.
        /// </summary>
        private void OpenSelectedMethodInMethodEditor()
        {
            // Row 0 is the header, so a RowSel below 1 means no data row is selected.
            if (flxGrdProjectDetails.RowSel < 1)
            {
                SHMessageBox.Show("Please select row to edit method.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                flxGrdProjectDetails.Focus();
            }
            else
            {
                // The file name comes from the Name cell; "Calc" opens the file "Calc.method"
                // inside methodsDirectory.
                Utils.StartMethodEditor(methodsDirectory + Path.DirectorySeparatorChar +
                                        flxGrdProjectDetails.Rows[flxGrdProjectDetails.RowSel]["Name"] + ".method");
            }
        }

        /// <summary>
        /// Deletes the method from details grid
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        void DeleteMethodClick(object sender, System.EventArgs e)
        {
            string strPath = methodsDirectory + Path.DirectorySeparatorChar;

            if (flxGrdProjectDetails.RowSel > 0)
            {
                // Counts the contiguous selected range; rows 3 through 5 give 3 - 3 + 1... rather
                // 5 - 3 + 1 = 3.
                int RowCount = flxGrdProjectDetails.Selection.BottomRow - flxGrdProjectDetails.Selection.TopRow + 1;
                if (RowCount == 1)
                {
                    string name = flxGrdProjectDetails.Rows[flxGrdProjectDetails.RowSel]["Name"].ToString().Trim();
                    DialogResult dialogRes = SHMessageBox.Show("Are you sure you want to delete " + name + "?", FormFactory.PrjName,
                        SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question);

                    if (dialogRes == DialogResult.Yes)
                    {
                        strPath = strPath + name + ".method";
                        // The file may have vanished since the grid was last filled, so this is
                        // checked and reported.
                        if (File.Exists(strPath))
                        {
                            File.Delete(strPath);
                        }
                        else
                        {
                            SHMessageBox.Show("Method does not exist.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        }
                    }
                }
                else
                {
                    DialogResult dialogRes = SHMessageBox.Show("Are you sure you want to delete " + RowCount.ToString(CultureInfo.InvariantCulture) + " methods?",
                        FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question);

                    if (dialogRes == DialogResult.Yes)
                    {
                        // Despite the names, topDelRow holds the bottom row, so the loop walks
                        // upward; selecting rows 3 to 5 deletes rows 5, 4, then 3. The watcher's
                        // refills need the UI thread, so they wait until this handler ends and the
                        // row indices stay valid throughout the loop. In this branch missing files
                        // are skipped without a message.
                        int topDelRow = flxGrdProjectDetails.Selection.BottomRow;
                        int bottomDelRow = flxGrdProjectDetails.Selection.TopRow;
                        int index = 0;
                        string currMethodName;
                        for (index = topDelRow; index >= bottomDelRow; --index)
                        {
                            currMethodName = Convert.ToString(flxGrdProjectDetails.Rows[index]["Name"]);
                            if (File.Exists(strPath + currMethodName + ".method"))
                            {
                                File.Delete(strPath + currMethodName + ".method");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fill flex grid using created table
        /// </summary>   		
        private void FillFlexGrid()
        {
            // Each fill starts from a fresh empty table, so rows for removed files disappear.
            System.Data.DataTable columnsTable = CreateTable();
            DirectoryInfo methodDir = new DirectoryInfo(methodsDirectory);

            AddContextMenuForMethods();
            FileInfo[] fileInfoMethod;
            // Only the top folder is scanned, not subfolders.
            fileInfoMethod = methodDir.GetFiles("*.method");
            if (fileInfoMethod.Length != 0)
            {
                foreach (FileInfo fileInfo in fileInfoMethod)
                {
                    DataRow row = columnsTable.NewRow();

                    // The display name is the file name without the ".method" extension.
                    row["Name"] = Path.GetFileNameWithoutExtension(fileInfo.Name.ToString(CultureInfo.InvariantCulture));
                    // The column is DateTime, so the formatted text is converted back to a time.
                    // Seconds are kept and fractions are dropped.
                    row["Last Updated"] = fileInfo.LastWriteTime.ToString("dd MMM yyyy HH:mm:ss");

                    columnsTable.Rows.Add(row);
                }
            }
            else
            {
                // With no files, the source is cleared and then rebound below to the empty table,
                // so only the headers remain.
                flxGrdProjectDetails.DataSource = null;
            }

            flxGrdProjectDetails.Visible = true;
            flxGrdProjectDetails.DataSource = columnsTable;
            // Column 0 is hidden, leaving Name at 1 and Last Updated at 2.
            flxGrdProjectDetails.Cols[0].Visible = false;
            flxGrdProjectDetails.ExtendLastCol = true;
            flxGrdProjectDetails.Cols.DefaultSize = 200;
            flxGrdProjectDetails.Rows.DefaultSize = 18;
            flxGrdProjectDetails.Cols["Last Updated"].Format = "dd MMM yyyy HH:mm:ss";            
            // Sorting column 2 descending lists the most recently written methods first.
            flxGrdProjectDetails.Sort(SortFlags.Descending, 2);            
        }

        /// <summary>
        /// Creates the columns and its data type
        /// </summary>
        private static System.Data.DataTable CreateTable()
        {
            System.Data.DataTable columnsTable = new System.Data.DataTable();
            columnsTable.Columns.Add("Name");
            // Typing this column as DateTime makes the sort chronological instead of alphabetical.
            columnsTable.Columns.Add("Last Updated", typeof(DateTime));
            columnsTable.Rows.Clear();
            columnsTable.Clear();
            return columnsTable;
        }
        #endregion METHODS

        #region EVENTHANDLERS
        /// <summary>
        /// Unlike load and refresh, closing passes true as the third argument to
        /// LockProjectsControls.
        /// </summary>
        void FrmViewProjectsFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            LockProjectsControls((frmCoreMain)MdiParent, false, true);
        }
        #endregion EVENTHANDLERS


        /// <summary>
        /// Builds a read-only grid with list-box selection that fills the form, plus a narrow right
        /// panel holding the help icon. It wires the double-click, help-click, load and closing
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMethods));
            this.flxGrdProjectDetails = new CustomUIControls.SHFlexGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.flxGrdProjectDetails)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // flxGrdProjectDetails
            // 
            this.flxGrdProjectDetails.AllowEditing = false;
            this.flxGrdProjectDetails.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.flxGrdProjectDetails.ColumnInfo = resources.GetString("flxGrdProjectDetails.ColumnInfo");
            this.flxGrdProjectDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flxGrdProjectDetails.ExtendLastCol = true;
            this.flxGrdProjectDetails.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.flxGrdProjectDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flxGrdProjectDetails.Location = new System.Drawing.Point(0, 0);
            this.flxGrdProjectDetails.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flxGrdProjectDetails.Name = "flxGrdProjectDetails";
            this.flxGrdProjectDetails.Padding = new System.Windows.Forms.Padding(5, 2, 2, 0);
            this.flxGrdProjectDetails.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.flxGrdProjectDetails.Rows.DefaultSize = 18;
            this.flxGrdProjectDetails.Rows.MinSize = 10;
            this.flxGrdProjectDetails.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.flxGrdProjectDetails.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Normal;
            this.flxGrdProjectDetails.Size = new System.Drawing.Size(1011, 732);
            this.flxGrdProjectDetails.StyleInfo = resources.GetString("flxGrdProjectDetails.StyleInfo");
            this.flxGrdProjectDetails.TabIndex = 2;
            this.flxGrdProjectDetails.DoubleClick += new System.EventHandler(this.FlxGrdProjectDetailsDoubleClick);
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
            // FrmMethods
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(1033, 732);
            this.Controls.Add(this.flxGrdProjectDetails);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMethods";
            this.Tag = "rbnTabMethod";
            this.Text = "Methods";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmViewProjectsFormClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.flxGrdProjectDetails)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The watcher is stopped before disposal and cleared, so no late file event tries to
        /// refill a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (watcher != null))
            {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                watcher = null;
            }
            base.Dispose(disposing);
        }

    }
}
