/*
 * Lets the user browse the current project's Results folder in a grid and open result files in
 * frmResultsView. On load the grid lists the folder's subfolders and its .result files.
 * Double-clicking a row, pressing Open or choosing the Open context item either descends into a
 * folder row or passes the selected names and the current folder to the viewer. The back picture
 * moves up one level and is disabled at the Results level. projectPath stays fixed at the project
 * root, while projectNewPath follows the current folder and, between refreshes, ends in a
 * directory separator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BusinessLayer;
using CustomUIControls;
using BusinessLayer.Common.FrameworkFilter;
using C1.Win.C1FlexGrid;

namespace CoreMain
{
    public class frmOpenResultFileDialog : C1.Win.C1Ribbon.C1RibbonForm
    {
        #region Private Variables

         /// <summary>
         /// Root folder of the current project, ending in a directory separator; it is also the
         /// prefix stripped from projectNewPath to build the label text.
         /// </summary>
         private string projectPath;
        /// <summary>
        /// Folder currently listed in the grid. Outside FillFlexGrid calls it ends in a separator,
        /// so a folder name can be appended to it directly.
        /// </summary>
        private string projectNewPath;
        private IContainer components = null;
        private SHPanel panel1;
        private SHPanel panel2;
        private SHPanel panel3;
        private SHButton butCancel;
        private SHButton butOpenProject;
        private SHFlexGrid flxgrdProjectDetails;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private SHPanel panel4;
        private C1.Win.C1Input.C1PictureBox picBack;
        private SHPanel panel5;
        private SHLabel lblPath;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public frmOpenResultFileDialog()
        {
            // Built once per dialog, so the project active when the form is created decides which
            // Results tree is browsed.
            projectPath = Utils.DataBaseLocation() + "ProjectRoot" + Path.DirectorySeparatorChar + Utils.GetCurrentProject() + Path.DirectorySeparatorChar  ;

            // Left empty until Load, which derives the starting folder from projectPath.
            projectNewPath = string.Empty;
            InitializeComponent();
                     
        }
        #endregion

        #region Events
        /// <summary>
        /// To Open the selecting project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButOpenProjectClick(object sender, EventArgs e)
        {
            try
            {
                // RowSel is 0 for the header row and negative when nothing is selected, so both
                // count as no selection.
                if (flxgrdProjectDetails.RowSel <= 0)
                {
                    SHMessageBox.Show("Please select a Result file to edit.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Exclamation);
                    flxgrdProjectDetails.Focus();
                    return;
                }
                // Delegates to the double-click handler, so Open behaves exactly like a
                // double-click: it enters a folder row or views a file row. The form's
                // AcceptButton is this button, so Enter does the same.
                FlxgrdProjectDetailsDoubleClick(sender, e);


            }
            catch (Exception err)
            {
                ErrorLog.WriteErrorToFile(err);
                SHMessageBox.Show(err.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Error);
            }
                
        }


        /// <summary>
        /// To cancel open project dialogue.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills the project details in Flex grid.
        /// </summary>
        private void FillFlexGrid()
        {

            // A fresh table is built on every refresh, so nothing from the previous folder
            // survives in the new data source.
            DataTable dtFlx = CreateTable();
            dtFlx.Rows.Clear();
            DirectoryInfo di = new DirectoryInfo(projectNewPath);
            FileInfo[] rgFiles = di.GetFiles("*.result");
            DirectoryInfo[] rgFolders = di.GetDirectories();
            // Folders are added before files, so in unsorted order all subfolders are listed above
            // the result files.
            foreach (DirectoryInfo fi in rgFolders)
            {
                DataRow dr = dtFlx.NewRow();
                string name = fi.Name;
                dr["Name"] = (name);
                dr["Last Updated"] = fi.LastWriteTime.ToString("dd MMM yyyy HH:mm:ss");                
                // IsFile is stored as text and is compared case-insensitively after trimming
                // wherever it is read.
                dr["IsFile"] = "false";
                dtFlx.Rows.Add(dr);
            }
            if (rgFiles.Length != 0)
            {

                foreach (FileInfo fi in rgFiles)
                {
                    DataRow dr = dtFlx.NewRow();
                    string name = fi.Name;
                    // The extension is cut at the last dot, so "run.1.result" is listed as
                    // "run.1". Only files matching *.result reach this point, so a dot is always
                    // present.
                    int index = name.LastIndexOf('.');
                    string pname = name.Substring(0, index);
                    // Three leading spaces are added, for example "run1" becomes "   run1".
                    // Readers of the Name column Trim the value, so the padding never reaches
                    // paths or file names.
                    dr["Name"] = (pname.PadLeft(pname.Length + 3, ' '));
                    dr["Last Updated"] = fi.LastWriteTime.ToString("dd MMM yyyy HH:mm:ss");
                    dr["IsFile"] = "true";
                    dtFlx.Rows.Add(dr);
                }
                flxgrdProjectDetails.DataSource = dtFlx;
                flxgrdProjectDetails.Cols.DefaultSize = 200;
                flxgrdProjectDetails.Rows.DefaultSize = 18;
            }
            else
            {
                // With no result files, rows left from a previous folder are removed from the old
                // bound table before the grid is cleared. The new table, which may still hold
                // folders, is bound just below.
                if (flxgrdProjectDetails.Rows.Count > 1)
                {
                    DataTable dtd = (DataTable)flxgrdProjectDetails.DataSource;
                    dtd.Rows.Clear();
                }
                flxgrdProjectDetails.Clear();
            }
            flxgrdProjectDetails.DataSource = dtFlx;
            // Column 0 comes before the bound columns; Name is column 1, which SetCellImage and
            // ViewResults index by number.
            flxgrdProjectDetails.Cols[0].Visible = false;
            flxgrdProjectDetails.Cols["Name"].Caption = ("   Name");

            SetColumnName();
            flxgrdProjectDetails.ExtendLastCol = true;
            // Icons are set per row position, so they must be reapplied each time the data source
            // is replaced.
            SetCellImage();
        }

        private static DataTable CreateTable()
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("Name");
            // Typed as DateTime, so the formatted string assigned in FillFlexGrid is stored as a
            // date value and shown through the Format set in SetColumnName.
            dt.Columns.Add("Last Updated", typeof(DateTime));
            dt.Columns.Add("IsFile");
            return dt;
        }

        /// <summary>
        /// Each column is checked before use because the grid's columns depend on whatever data
        /// source is bound at that moment.
        /// </summary>
        private void SetColumnName()
        {
            if (flxgrdProjectDetails.Cols.Contains("Name"))
            {
                flxgrdProjectDetails.Cols["Name"].Caption = ("   Name");
                flxgrdProjectDetails.Cols["Name"].ImageAndText = true;
            }
            if (flxgrdProjectDetails.Cols.Contains("Last Updated"))
            {
                flxgrdProjectDetails.Cols["Last Updated"].Caption = ("Created on date");
                flxgrdProjectDetails.Cols["Last Updated"].Format = ("dd MMM yyyy HH:mm:ss");
            }
            if (flxgrdProjectDetails.Cols.Contains("IsFile"))
                flxgrdProjectDetails.Cols["IsFile"].Visible = false;
        }

        /// <summary>
        /// Starts at projectPath plus "Results". The separator is appended only after the first
        /// fill, which keeps the invariant that projectNewPath ends in a separator between
        /// refreshes. The back picture starts disabled because this is the top level.
        /// </summary>
        private void FrmOpenResultFileDialogLoad(object sender, EventArgs e)
        {
            projectNewPath = projectPath;
            projectNewPath += "Results";
            FillFlexGrid();
            projectNewPath += Path.DirectorySeparatorChar;
            AddContextMenu();
            SetColumnName();
            SetCellImage();
            LockControls(true);
            SetPathInLable();
        }

        private void FlxgrdProjectDetailsDoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (flxgrdProjectDetails.RowSel <= 0)
                {
                    SHMessageBox.Show("Please select a Result file to edit.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Exclamation);
                    flxgrdProjectDetails.Focus();
                    return;
                }
                // A folder row (IsFile "false") is entered. Any other value is treated as a file
                // and opened in the viewer.
                if (((flxgrdProjectDetails.Rows[flxgrdProjectDetails.RowSel]["IsFile"])).ToString().Trim().ToUpper() == "false".ToUpper())
                {
                    // Relies on projectNewPath already ending in a separator. For example,
                    // ".../Results/" plus "run1" lists ".../Results/run1", and the line below adds
                    // the separator back.
                    projectNewPath += ((flxgrdProjectDetails.Rows[flxgrdProjectDetails.RowSel]["Name"])).ToString().Trim();
                    FillFlexGrid();
                    projectNewPath += Path.DirectorySeparatorChar;
                    SetPathInLable();
                    // Below the Results level there is always a parent to return to, so the back
                    // picture is enabled.
                    LockControls(false);
                }
                else
                {
                    ViewResults();

                }


            }
            catch (Exception err)
            {
                ErrorLog.WriteErrorToFile(err);
                SHMessageBox.Show(err.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Error);
            }
        }

        private void SetPathInLable()
        {
            // Removes the project root so only the relative part is shown. For example,
            // ".../ProjectRoot/P/Results/run1/" is shown as "Results/run1/" (with the platform
            // separator).
            string pathvalue = projectNewPath.Replace(projectPath, string.Empty);
            lblPath.Text = (pathvalue);
        }

        /// <summary>
        /// true shows the disabled image and blocks clicks; false restores the normal image and
        /// enables the back action.
        /// </summary>
        private void LockControls(bool Lock)
        {
            picBack.Image = Lock ? ImageCollection.Back_Disable : ImageCollection.Back;
            picBack.Enabled = (!Lock);
        }

        private void ViewResults()
        {
            try
            {
                List<string> lstResultFileName = new List<string>();
                if (flxgrdProjectDetails.RowSel <= 0)
                {
                    SHMessageBox.Show("Please select row to view results",FormFactory.PrjName,SHMessageBox.MessageBoxButtons.OK,SHMessageBox.MessageBoxIcons.Exclamation);
                    return;
                }
                frmResultsView resultsWindow = new frmResultsView();
                // The selection mode is RowRange, so several rows can be selected. Each row name
                // from TopRow to BottomRow is collected only when every bound of the range is past
                // the header row or column.
                if (flxgrdProjectDetails.Selection.RightCol > 0 && flxgrdProjectDetails.Selection.LeftCol > 0 && flxgrdProjectDetails.Selection.TopRow > 0 && flxgrdProjectDetails.Selection.BottomRow > 0)
                {
                    for (int i = flxgrdProjectDetails.Selection.TopRow; i <= flxgrdProjectDetails.Selection.BottomRow; i++)
                    {
                        // Column 1 is the Name column, and Trim removes the three-space padding
                        // added to file names.
                        lstResultFileName.Add(Convert.ToString(flxgrdProjectDetails.Rows[i][1]).Trim());
                    }
                }
                // The name of the focused row, without its .result extension, is passed separately
                // from the range list.
                string resultFileName = ((flxgrdProjectDetails.Rows[flxgrdProjectDetails.RowSel]["Name"])).ToString().Trim();
                resultsWindow.LstResultFileName = lstResultFileName;
                // The current folder, ending in a separator, is where the viewer is told the
                // result files are.
                resultsWindow.ResultsXMLFilePath = projectNewPath;
                resultsWindow.ResultFileName = resultFileName;
                resultsWindow.Focus();
                // Modal, so this dialog waits here until the results window is closed.
                resultsWindow.ShowDialog();
                resultsWindow.Focus();


            }
            catch (Exception err)
            {
                ErrorLog.WriteErrorToFile(err);
                SHMessageBox.Show(err.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Error);

            }

        }

        /// <summary>
        /// Replaces any context menu already on the grid with Open and Delete items.
        /// </summary>
        private void AddContextMenu()
        {
            ContextMenu menuOpen = new ContextMenu();

            MenuItem itemOpen = new MenuItem("Open");
            MenuItem itemDelete = new MenuItem("Delete");
            itemOpen.Click += new EventHandler(TheViewResultsClick);
            itemDelete.Click += new EventHandler(TheDeleteResultsClick);

            menuOpen.MenuItems.Add(itemOpen);
            menuOpen.MenuItems.Add(itemDelete);


            flxgrdProjectDetails.ContextMenu = menuOpen;
        }

        private void TheDeleteResultsClick(object sender, EventArgs e)
        {
            SHMessageBox.Show(this, "Not implemented yet", "Info", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Exclamation);
        }

        private void TheViewResultsClick(object sender, EventArgs e)
        {
            try
            {
                // Only file rows are opened from the context menu; choosing Open on a folder row
                // does nothing.
                if (((flxgrdProjectDetails.Rows[flxgrdProjectDetails.RowSel]["IsFile"])).ToString().Trim().ToUpper() == "true".ToUpper())
                {
                    ViewResults();
                }
            }
            catch (Exception err)
            {
                ErrorLog.WriteErrorToFile(err);
                SHMessageBox.Show(err.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// To reset image along with caption after sorting
        /// </summary>
        private void SetCellImage()
        {
            // Starts at row 1 to skip the header row. Folder rows get one image and file rows
            // another, both placed in the Name cell (column 1).
            for (int i = 1; i < flxgrdProjectDetails.Rows.Count; i++)
            {
                if (flxgrdProjectDetails.Cols.Contains("IsFile"))
                {

                    flxgrdProjectDetails.SetCellImage(i, 1, (flxgrdProjectDetails.Cols["IsFile"][i]).ToString().Trim().ToUpper() == "FALSE" ? ImageCollection._035 : ImageCollection._221);
                }
            }
        }

        private void PicBackClick(object sender, EventArgs e)
        {
            try
            {
                // projectNewPath ends in a separator here, and Parent still returns the enclosing
                // folder. For example, ".../Results/run1/" has the parent ".../Results".
                DirectoryInfo di = new DirectoryInfo(projectNewPath);
                if (di.Parent != null)
                {
                    string tempString = di.Parent.FullName + Path.DirectorySeparatorChar;
                    string pathvalue = tempString.Replace(projectPath, string.Empty);
                    // The relative path equals projectNewPath only when the project root was not a
                    // prefix of the parent. It is empty when the parent is the project root
                    // itself. In both cases there is no level to move up to, so the back picture
                    // is only locked.
                    if (string.Compare(pathvalue, projectNewPath, StringComparison.OrdinalIgnoreCase) == 0 || string.CompareOrdinal(pathvalue, string.Empty) == 0)
                    {
                        LockControls(true);
                    }
                    else
                    {
                        // The parent's FullName has no trailing separator, which is the form
                        // FillFlexGrid is given elsewhere; the separator is added after the
                        // refresh.
                        projectNewPath = di.Parent.FullName;
                        lblPath.Text = pathvalue;
                        FillFlexGrid();
                        // Separators are turned into spaces and trimmed, so "Results/" compares
                        // equal to "Results". Reaching the top level this way disables the back
                        // picture.
                        if (string.Compare(lblPath.Text.Trim().Replace(Path.DirectorySeparatorChar, ' ').Trim(),
                                           "Results", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LockControls(true);
                        }
                    }
                }
                // Restores the trailing separator after a move up, which the folder branch of
                // FlxgrdProjectDetailsDoubleClick depends on when it appends a name.
                projectNewPath += Path.DirectorySeparatorChar;


            }


            catch (Exception err)
            {
                ErrorLog.WriteErrorToFile(err);
                SHMessageBox.Show(err.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// After sorting columns, reset the image at 1st Name cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FlxgrdProjectDetailsAfterSort(object sender, SortColEventArgs e)
        {
            try
            {
                // Sorting moves rows but not the images set on fixed cell positions, so they are
                // recomputed from each row's IsFile value.
                SetCellImage();
            }
            catch (Exception err)
            {
                ErrorLog.WriteErrorToFile(err);
                SHMessageBox.Show(err.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is created only when the designer adds components that need disposal, so
            // it may be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. A top bar holds the back picture and the path label, the grid fills
        /// the middle, and a bottom bar holds Open and Cancel. It also wires grid sort, grid
        /// double-click, form double-click and load to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmOpenResultFileDialog));
            this.panel1 = new SHPanel();
            this.panel2 = new SHPanel();
            this.flxgrdProjectDetails = new SHFlexGrid();
            this.panel4 = new SHPanel();
            this.panel5 = new SHPanel();
            this.lblPath = new SHLabel();
            this.picBack = new C1.Win.C1Input.C1PictureBox();
            this.panel3 = new SHPanel();
            this.butCancel = new SHButton();
            this.butOpenProject = new SHButton();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.flxgrdProjectDetails)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            ((ISupportInitialize)(this.lblPath)).BeginInit();
            ((ISupportInitialize)(this.picBack)).BeginInit();
            this.panel3.SuspendLayout();
            ((ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(234, 241, 250);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(571, 420);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(234, 241, 250);
            this.panel2.Controls.Add(this.flxgrdProjectDetails);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(571, 387);
            this.panel2.TabIndex = 0;
            // 
            // flxgrdProjectDetails
            // 
            this.flxgrdProjectDetails.AllowEditing = false;
            this.flxgrdProjectDetails.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.flxgrdProjectDetails.ColumnInfo = resources.GetString("flxgrdProjectDetails.ColumnInfo");
            this.flxgrdProjectDetails.Dock = DockStyle.Fill;
            this.flxgrdProjectDetails.ExtendLastCol = true;
            this.flxgrdProjectDetails.FocusRect = FocusRectEnum.None;
            this.flxgrdProjectDetails.Font = new Font("Tahoma", 8.5F);
            this.flxgrdProjectDetails.Location = new Point(0, 32);
            this.flxgrdProjectDetails.Margin = new Padding(0);
            this.flxgrdProjectDetails.Name = "flxgrdProjectDetails";
            this.flxgrdProjectDetails.RightToLeft = RightToLeft.No;
            this.flxgrdProjectDetails.Rows.Count = 1;
            this.flxgrdProjectDetails.Rows.DefaultSize = 18;
            this.flxgrdProjectDetails.Rows.MinSize = 10;
            this.flxgrdProjectDetails.SelectionMode = SelectionModeEnum.RowRange;
            this.flxgrdProjectDetails.ShowErrors = true;
            this.flxgrdProjectDetails.ShowThemedHeaders = ShowThemedHeadersEnum.Rows;
            this.flxgrdProjectDetails.Size = new Size(571, 355);
            this.flxgrdProjectDetails.StyleInfo = resources.GetString("flxgrdProjectDetails.StyleInfo");
            this.flxgrdProjectDetails.TabIndex = 0;
            this.flxgrdProjectDetails.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.flxgrdProjectDetails.AfterSort += new SortColEventHandler(this.FlxgrdProjectDetailsAfterSort);
            this.flxgrdProjectDetails.DoubleClick += new EventHandler(this.FlxgrdProjectDetailsDoubleClick);
            // 
            // panel4
            // 
            this.panel4.BackColor = Color.FromArgb(234, 241, 250);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Controls.Add(this.picBack);
            this.panel4.Dock = DockStyle.Top;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(571, 32);
            this.panel4.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.BackColor = Color.FromArgb(234, 241, 250);
            this.panel5.Controls.Add(this.lblPath);
            this.panel5.Dock = DockStyle.Fill;
            this.panel5.Location = new Point(39, 0);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new Padding(20);
            this.panel5.Size = new Size(532, 32);
            this.panel5.TabIndex = 17;
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.BackColor = Color.Transparent;
            this.lblPath.Font = new Font("Tahoma", 8.5F);
            this.lblPath.ForeColor = Color.Black;
            this.lblPath.Location = new Point(23, 9);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new Size(15, 14);
            this.lblPath.TabIndex = 4;
            this.lblPath.Tag = null;
            this.lblPath.Text = "..";
            this.lblPath.TextDetached = true;
            this.lblPath.Value = "";
            this.lblPath.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // picBack
            // 
            this.picBack.BackColor = SystemColors.GradientInactiveCaption;
            this.picBack.Cursor = Cursors.Hand;
            this.picBack.Dock = DockStyle.Left;
            this.picBack.Image = ((Image)(resources.GetObject("picBack.Image")));
            this.picBack.Location = new Point(0, 0);
            this.picBack.Name = "picBack";
            this.picBack.Size = new Size(39, 32);
            this.picBack.TabIndex = 16;
            this.picBack.TabStop = false;
            this.picBack.Click += new EventHandler(this.PicBackClick);
            // 
            // panel3
            // 
            this.panel3.BackColor = Color.FromArgb(234, 241, 250);
            this.panel3.Controls.Add(this.butCancel);
            this.panel3.Controls.Add(this.butOpenProject);
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(0, 387);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(571, 33);
            this.panel3.TabIndex = 0;
            // 
            // butCancel
            // 
            this.butCancel.Font = new Font("Tahoma", 8.5F);
            this.butCancel.Location = new Point(484, 6);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new Size(75, 23);
            this.butCancel.TabIndex = 1;
            this.butCancel.Text = "&Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new EventHandler(this.ButCancelClick);
            // 
            // butOpenProject
            // 
            this.butOpenProject.Font = new Font("Tahoma", 8.5F);
            this.butOpenProject.Location = new Point(398, 6);
            this.butOpenProject.Name = "butOpenProject";
            this.butOpenProject.Size = new Size(75, 23);
            this.butOpenProject.TabIndex = 0;
            this.butOpenProject.Text = "&Open";
            this.butOpenProject.UseVisualStyleBackColor = true;
            this.butOpenProject.Click += new EventHandler(this.ButOpenProjectClick);
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Owner = this;
            // 
            // frmOpenResultFileDialog
            // 
            this.AcceptButton = this.butOpenProject;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(571, 420);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOpenResultFileDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Open Result file";
            this.Load += new EventHandler(this.FrmOpenResultFileDialogLoad);
            this.DoubleClick += new EventHandler(this.FlxgrdProjectDetailsDoubleClick);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.flxgrdProjectDetails)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((ISupportInitialize)(this.lblPath)).EndInit();
            ((ISupportInitialize)(this.picBack)).EndInit();
            this.panel3.ResumeLayout(false);
            ((ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
