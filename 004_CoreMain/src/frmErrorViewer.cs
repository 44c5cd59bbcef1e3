/*
 * Reads the XML error log at the database location into a fixed seven-column table and shows it in
 * a read-only grid, newest ID first. Rows can be filtered by project and by optional from and
 * until dates. On load, the project combo is filled from the subfolders of a ProjectRoot folder,
 * the filters are reset and the grid is bound. Each filter, reset or load rereads the file through
 * SetXMLIntoTable, and GetRecordsByDate applies a RowFilter built from the controls to that new
 * table's default view. The grid can be exported to an .xls file.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using CoreMain.Controls;
using CustomUIControls;
using System.IO;
using C1.Win.C1FlexGrid;

namespace CoreMain
{
    /// <summary>
    /// Shows the errors recorded in the error log.
    /// </summary>
    public class frmErrorViewer : Controls.SHForms
    {
        #region Class Member

        /// <summary>
        /// Joined to Utils.DataBaseLocation() with a directory separator, both when checking that
        /// the log exists and when reading it.
        /// </summary>
        private const string STR_ERROR_FILE = "ErrorLog.xml";

        private C1.Win.C1Input.C1PictureBox picBoxHelp;

        #endregion Class Member ends here

        private System.ComponentModel.IContainer components = null;
        private Panel panMain;
        private C1.Win.C1Input.C1DateEdit dateTo;
        /// <summary>
        /// When checked, the until date is added to the row filter. The date box is only enabled
        /// while this box is checked.
        /// </summary>
        private CheckBox cbxShowUntil;
        private CheckBox cbxShowFrom;
        private SHButton butShow;
        private SHButton butExport;
        private C1.Win.C1Input.C1DateEdit dateFrom;
        private SHFlexGrid flxErrorViewer;
        private SHButton butReset;
        /// <summary>
        /// Holds the project list, not date criteria. Index 0 is "&lt;All projects&gt;", which adds
        /// no project condition to the filter.
        /// </summary>
        private SHComboBox cbxDateCriteria;
        private SHLabel lblErrorDescription;
        
        /// <summary>
        /// Initializes a new instance of the error viewer form.
        /// </summary>
        public frmErrorViewer()
        {
            // Wires every event handler, including the Load handler that fills the combo and binds
            // the grid.
            InitializeComponent();
        }

        /// <summary>
        /// Gets XML into View for Error Viewr.
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void FrmErrorViewerLoad(object sender, EventArgs e)
        {
            try
            {
                // Must run before ClearControls, which sets SelectedIndex to 0 and so needs the
                // combo to have at least one item.
                this.GetProjectsForErrorViewer();
                this.ClearControls();
                //Gets data from XML into view
                string strLocation = Utils.DataBaseLocation();
                // ClearControls has already bound the grid by this point. This check only decides
                // whether to bind it again or to show the message and close the form.
                if (File.Exists(strLocation + Path.DirectorySeparatorChar + STR_ERROR_FILE))
                {
                    DataView dataView = this.GetRecordsByDate();
                    if (dataView != null)
                    {
                        this.flxErrorViewer.DataSource = dataView;
                        // The sort is set on the bound view, so the grid shows the highest ID at
                        // the top.
                        dataView.Sort = "ID DESC";
                        // Only changes how the grid shows the DateTime column. The filter always
                        // uses the invariant month-first form.
                        this.flxErrorViewer.Cols["Date"].Format = "dd MMM yyyy";
                    }
                }
                else
                {
                    SHMessageBox.Show("Error log file does not exist.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Exclamation);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
            }
        }

        /// <summary>
        /// This function gets the projects for which erros are logged
        /// </summary>
        public void GetProjectsForErrorViewer()
        {
            try
            {
                // Items are appended without clearing the combo first, so each call adds another
                // full set.
                this.cbxDateCriteria.AddItem("<All projects>");
                string path = Utils.DataBaseLocation();
                // The folder path is the database location followed directly by "ProjectRoot".
                // Each subfolder name becomes a combo item and a possible Project filter value.
                path += "ProjectRoot";
                if (Directory.Exists(path))
                {
                    var root = new DirectoryInfo(path);
                    DirectoryInfo[] subdirectories = root.GetDirectories();

                    if (subdirectories.Length > 0)
                    {
                        foreach (DirectoryInfo directory in subdirectories)
                        {
                            this.cbxDateCriteria.AddItem(directory.Name);
                        }
                    }
                }
                // Always selects "<All projects>", even when no subfolders exist.
                this.cbxDateCriteria.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
            }
        }

        /// <summary>
        /// Shows Records by date
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void ButShowClick(object sender, EventArgs e)
        {
            // Builds a new table from the file, so errors logged after the form opened also
            // appear. A null view means the error was already reported and the grid is left as it
            // was.
            DataView dataView = this.GetRecordsByDate();
            if (dataView != null)
            {
                this.flxErrorViewer.DataSource = dataView;
                dataView.Sort = "ID DESC"; ;
                this.flxErrorViewer.Cols["Date"].Format = "dd MMM yyyy";
            }
        }

        /// <summary>
        /// Get records for selected date.
        /// </summary>
        public DataView GetRecordsByDate()
        {
            try
            {
                string filter = string.Empty;

                //based on the selected index of the combo for the project we filter the grid
                if (this.cbxDateCriteria.SelectedIndex != 0)
                {
                    // Single quotes are doubled to fit the filter's string literal. For example, a
                    // project named A'B gives Project = 'A''B'.
                    filter = "Project = '" + this.cbxDateCriteria.Text.Replace("'", "''") + "'";
                }

                if (this.cbxShowFrom.Checked)
                {
                    // Each condition is joined with AND. With a project and both dates set, the
                    // filter reads Project = 'X' AND Date >= #..# AND Date <= #..#.
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += " AND ";
                    }

                    // For a from-date of 5 Oct 2012, this appends Date >= #10/05/2012#. The date
                    // is written month first, whatever the display format.
                    filter = filter + "Date >= #" + ((DateTime)this.dateFrom.Value).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
                }

                if (this.cbxShowUntil.Checked)
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += " AND ";
                    }

                    // The date boxes are read only when their checkbox is checked. A value that
                    // cannot be cast to DateTime throws here and is handled by the catch below.
                    filter = filter + "Date <= #" + ((DateTime)this.dateTo.Value).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
                }

                // The filter works even for a missing or empty log, because SetXMLIntoTable always
                // returns a table with the Project and Date columns. An empty filter shows every
                // row.
                DataTable dataTable = this.SetXMLIntoTable();
                dataTable.DefaultView.RowFilter = filter;
                return dataTable.DefaultView;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                // Every caller checks for null and skips binding.
                return null;
            }
        }
        /// <summary>
        /// Filter the grid to show no rows so that the Application column is shown
        /// </summary>
        private void GetDefaultGrid()
        {
            DataTable dataTable = this.SetXMLIntoTable();
            // Hides the grid's first column, the same column that ButExportClick hides before
            // saving.
            flxErrorViewer.Cols[0].Visible = false;
            // The filter keeps only rows whose Application is an empty string.
            dataTable.DefaultView.RowFilter = "Application=''";
            this.flxErrorViewer.DataSource = dataTable.DefaultView;
        }

        /// <summary>
        /// Create a table with XML
        /// </summary>
        private DataTable SetXMLIntoTable()
        {
            DataSet dataSet = new DataSet();
            string strXMLLoc = Utils.DataBaseLocation();
            strXMLLoc = strXMLLoc + Path.DirectorySeparatorChar + STR_ERROR_FILE;

            if (File.Exists(strXMLLoc))
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // The reader is set to reject a DTD and to resolve no external references while
                // loading the log.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(strXMLLoc, readerSettings))
                {
                    dataSet.ReadXml(reader);
                }

                if (dataSet.Tables.Count > 0)
                {
                    // Only one of the two columns is removed. When DateTime exists, an
                    // ErrorDateTime column is kept and later renamed to DateTime.
                    if (dataSet.Tables[0].Columns.Contains("DateTime"))
                        dataSet.Tables[0].Columns.Remove("DateTime");
                    else if (dataSet.Tables[0].Columns.Contains("ErrorDateTime"))
                        dataSet.Tables[0].Columns.Remove("ErrorDateTime");

                    foreach (DataColumn dataColumn in dataSet.Tables[0].Columns)
                    {
                        // Every occurrence of "Error" is removed from the name. For example,
                        // ErrorMessage becomes Message and ErrorDate becomes Date, so they match
                        // the fixed columns below.
                        if (dataColumn.ColumnName.Contains("Error"))
                            dataColumn.ColumnName = dataColumn.ColumnName.Replace("Error", string.Empty);
                    }
                }
            }
            else
            {
                SHMessageBox.Show("Error log file does not exist.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Exclamation);
            }

            // A fixed schema, so the grid, the sort on ID and the Date and Project filters work
            // whatever columns the file held.
            DataTable tblErrorViewer = new DataTable();
            tblErrorViewer.Columns.Add(new DataColumn("ID", typeof(int)));
            tblErrorViewer.Columns.Add(new DataColumn("Date", typeof(DateTime)));
            tblErrorViewer.Columns.Add(new DataColumn("Time", typeof(string)));
            tblErrorViewer.Columns.Add(new DataColumn("Application", typeof(string)));
            tblErrorViewer.Columns.Add(new DataColumn("Method", typeof(string)));
            tblErrorViewer.Columns.Add(new DataColumn("Project", typeof(string)));
            tblErrorViewer.Columns.Add(new DataColumn("Message", typeof(string)));

            DataTable dataTable = dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
            if (dataTable != null)
            {
                // ImportRow copies values into the columns of the same name. File columns with no
                // matching name are dropped.
                foreach (DataRow dataRow in dataTable.Rows)
                    tblErrorViewer.ImportRow(dataRow);
            }

            // When the file is missing or holds no table, this is an empty table with all seven
            // columns.
            return tblErrorViewer;
        }

        /// <summary>
        /// Clears all the controls.
        /// </summary>
        private void ClearControls()
        {
            // Needs the combo to be filled already, as it is when called from Load or Reset.
            this.cbxDateCriteria.SelectedIndex = 0;
            this.flxErrorViewer.DataSource = "";

            DateTime today = DateTime.Today;
            // Defaults the range to the past year. Both checkboxes are cleared below, so these
            // dates are not applied until one is checked.
            this.dateFrom.Value = today.AddYears(-1);
            this.dateTo.Value = today;

            this.cbxShowFrom.Checked = false;
            this.cbxShowUntil.Checked = false;
            this.dateFrom.Enabled = false;
            this.dateTo.Enabled = false;

            // The default grid is replaced straight away by the view from GetRecordsByDate.
            this.GetDefaultGrid();
            DataView dataView = this.GetRecordsByDate();
            if (dataView != null)
            {
                this.flxErrorViewer.DataSource = dataView;
                dataView.Sort = "ID DESC"; ;
                this.flxErrorViewer.Cols["Date"].Format = "dd MMM yyyy";
            }
        }

        /// <summary>
        /// Exports Data to Excel.
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void ButExportClick(object sender, EventArgs e)
        {
            try
            {
                // Row 0 is the grid's fixed header row, so a count above 1 means at least one data
                // row.
                if (this.flxErrorViewer.Rows.Count > 1)
                {
                    SaveFileDialog objSaveFileDialog = new SaveFileDialog();
                    string strCompletePath = string.Empty;
                    objSaveFileDialog.Filter = "Excel files (*.xls)|*.xls";
                    objSaveFileDialog.DefaultExt = ".xls";
                    objSaveFileDialog.AddExtension = true;
                    if (objSaveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        strCompletePath = objSaveFileDialog.FileName;
                    }

                    // Stays empty when the dialog is cancelled, and nothing is saved.
                    if (strCompletePath != string.Empty)
                    {
                        // The first grid column is hidden so it does not appear in the file. It
                        // stays hidden in the grid after the export.
                        this.flxErrorViewer.Cols[0].Visible = false;
                        this.flxErrorViewer.SaveExcel(strCompletePath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly);
                    }
                }
                else
                {
                    SHMessageBox.Show("No data to export.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Exclamation);

                }
            }
            catch (IOException ex)
            {
                // An IOException here is reported as the target file being open in another
                // program.
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show("Please close the excel file before exporting data.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the "from" date box.
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void DateEditErrorValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the ValueChanged event of the "to" date box.
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void DateEditToDateValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary> 
        /// Resets the values.
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void ButResetClick(object sender, EventArgs e)
        {
            // Rereads the file and restores the defaults: all projects and no date limits.
            this.ClearControls();
        }

        /// <summary>
        /// Displays Help File related to Error Viewer.
        /// </summary>
        /// <param name="sender">Object throwing Load</param>
        /// <param name="e">Event Argument</param>
        private void PicBoxHelpClick(object sender, EventArgs e)
        {
            Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.frmErrorViewer);
        }

        /// <summary>
        /// Event handler for CheckedChanged event of the cbxShowUntil CheckBox.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments</param>
        private void CbxShowUntilCheckedChanged(object sender, EventArgs e)
        {
            // Only changes whether the date box can be edited. The filter reads the checkbox
            // itself.
            this.dateTo.Enabled = cbxShowUntil.Checked;
        }

        /// <summary>
        /// Event handler for CheckedChanged event of the CbxShowFrom CheckBox.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments</param>
        private void CbxShowFromCheckedChanged(object sender, EventArgs e)
        {
            this.dateFrom.Enabled = cbxShowFrom.Checked;
        }

        #region IDisposable Members

        /// <summary>
        /// Frees up the class reference
        /// </summary>
        /// <param name="disposing">IDisposable Release</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is set and Dispose is called with disposing
            // true. The base class then releases the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmErrorViewer));
            this.panMain = new System.Windows.Forms.Panel();
            this.cbxShowUntil = new System.Windows.Forms.CheckBox();
            this.cbxShowFrom = new System.Windows.Forms.CheckBox();
            this.flxErrorViewer = new CustomUIControls.SHFlexGrid();
            this.dateTo = new C1.Win.C1Input.C1DateEdit();
            this.butShow = new CustomUIControls.SHButton();
            this.butExport = new CustomUIControls.SHButton();
            this.dateFrom = new C1.Win.C1Input.C1DateEdit();
            this.butReset = new CustomUIControls.SHButton();
            this.cbxDateCriteria = new CustomUIControls.SHComboBox();
            this.lblErrorDescription = new CustomUIControls.SHLabel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            this.panMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flxErrorViewer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDateCriteria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblErrorDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // panMain
            // 
            this.panMain.AutoScroll = true;
            this.panMain.AutoSize = true;
            this.panMain.Controls.Add(this.cbxShowUntil);
            this.panMain.Controls.Add(this.cbxShowFrom);
            this.panMain.Controls.Add(this.flxErrorViewer);
            this.panMain.Controls.Add(this.dateTo);
            this.panMain.Controls.Add(this.butShow);
            this.panMain.Controls.Add(this.butExport);
            this.panMain.Controls.Add(this.dateFrom);
            this.panMain.Controls.Add(this.butReset);
            this.panMain.Controls.Add(this.cbxDateCriteria);
            this.panMain.Controls.Add(this.lblErrorDescription);
            this.panMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMain.Location = new System.Drawing.Point(0, 0);
            this.panMain.Name = "panMain";
            this.panMain.Size = new System.Drawing.Size(923, 694);
            this.panMain.TabIndex = 0;
            // 
            // cbxShowUntil
            // 
            this.cbxShowUntil.AutoSize = true;
            this.cbxShowUntil.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.cbxShowUntil.Location = new System.Drawing.Point(32, 56);
            this.cbxShowUntil.Name = "cbxShowUntil";
            this.cbxShowUntil.Size = new System.Drawing.Size(123, 18);
            this.cbxShowUntil.TabIndex = 1;
            this.cbxShowUntil.Text = "Show errors until:";
            this.cbxShowUntil.UseVisualStyleBackColor = true;
            this.cbxShowUntil.CheckedChanged += new System.EventHandler(this.CbxShowUntilCheckedChanged);
            // 
            // cbxShowFrom
            // 
            this.cbxShowFrom.AutoSize = true;
            this.cbxShowFrom.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.cbxShowFrom.Location = new System.Drawing.Point(32, 24);
            this.cbxShowFrom.Name = "cbxShowFrom";
            this.cbxShowFrom.Size = new System.Drawing.Size(125, 18);
            this.cbxShowFrom.TabIndex = 0;
            this.cbxShowFrom.Text = "Show errors from:";
            this.cbxShowFrom.UseVisualStyleBackColor = true;
            this.cbxShowFrom.CheckedChanged += new System.EventHandler(this.CbxShowFromCheckedChanged);
            // 
            // flxErrorViewer
            // 
            this.flxErrorViewer.AllowEditing = false;
            this.flxErrorViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flxErrorViewer.ColumnInfo = resources.GetString("flxErrorViewer.ColumnInfo");
            this.flxErrorViewer.EditOptions = C1.Win.C1FlexGrid.EditFlags.None;
            this.flxErrorViewer.ExtendLastCol = true;
            this.flxErrorViewer.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.flxErrorViewer.Location = new System.Drawing.Point(32, 130);
            this.flxErrorViewer.Name = "flxErrorViewer";
            this.flxErrorViewer.Rows.Count = 1;
            this.flxErrorViewer.Rows.DefaultSize = 17;
            this.flxErrorViewer.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.flxErrorViewer.ShowCellLabels = true;
            this.flxErrorViewer.Size = new System.Drawing.Size(871, 539);
            this.flxErrorViewer.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            this.flxErrorViewer.TabIndex = 8;
            this.flxErrorViewer.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            // 
            // dateTo
            // 
            this.dateTo.AutoCompleteCustomSource.AddRange(new string[] {
            "Jan",
            "Feb",
            "Mar",
            "Apr",
            "May",
            "Jun",
            "Jul",
            "Aug",
            "Sep",
            "Oct",
            "Nov",
            "Dec"});
            this.dateTo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.dateTo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.dateTo.AutoSize = false;
            this.dateTo.BackColor = System.Drawing.Color.White;
            this.dateTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dateTo.Calendar.Font = new System.Drawing.Font("Tahoma", 8F);
            this.dateTo.Calendar.ShowClearButton = false;
            this.dateTo.Calendar.ShowToday = true;
            this.dateTo.Calendar.ShowTodayButton = false;
            this.dateTo.Calendar.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.dateTo.Calendar.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.dateTo.DisplayFormat.CustomFormat = "dd-MMM-yyyy";
            this.dateTo.DisplayFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateTo.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
            this.dateTo.EditFormat.CustomFormat = "dd-MMM-yyyy";
            this.dateTo.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateTo.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
            this.dateTo.Enabled = false;
            this.dateTo.ErrorInfo.ErrorMessage = "Please enter a valid date";
            this.dateTo.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.dateTo.Location = new System.Drawing.Point(161, 56);
            this.dateTo.Name = "dateTo";
            this.dateTo.ParseInfo.CustomFormat = "dd-MMM-yyyy";
            this.dateTo.ParseInfo.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateTo.ParseInfo.Inherit = ((C1.Win.C1Input.ParseInfoInheritFlags)((((((C1.Win.C1Input.ParseInfoInheritFlags.CaseSensitive | C1.Win.C1Input.ParseInfoInheritFlags.NullText)
                        | C1.Win.C1Input.ParseInfoInheritFlags.EmptyAsNull)
                        | C1.Win.C1Input.ParseInfoInheritFlags.ErrorMessage)
                        | C1.Win.C1Input.ParseInfoInheritFlags.TrimStart)
                        | C1.Win.C1Input.ParseInfoInheritFlags.TrimEnd)));
            this.dateTo.Size = new System.Drawing.Size(201, 23);
            this.dateTo.TabIndex = 3;
            this.dateTo.Tag = null;
            this.dateTo.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.dateTo.ValueChanged += new System.EventHandler(this.DateEditToDateValueChanged);
            // 
            // butShow
            // 
            this.butShow.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butShow.Location = new System.Drawing.Point(406, 24);
            this.butShow.Name = "butShow";
            this.butShow.Size = new System.Drawing.Size(97, 23);
            this.butShow.TabIndex = 5;
            this.butShow.Text = "Filter";
            this.butShow.UseVisualStyleBackColor = true;
            this.butShow.Click += new System.EventHandler(this.ButShowClick);
            // 
            // butExport
            // 
            this.butExport.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butExport.Location = new System.Drawing.Point(406, 88);
            this.butExport.Name = "butExport";
            this.butExport.Size = new System.Drawing.Size(97, 23);
            this.butExport.TabIndex = 7;
            this.butExport.Text = "Export To Excel";
            this.butExport.UseVisualStyleBackColor = true;
            this.butExport.Click += new System.EventHandler(this.ButExportClick);
            // 
            // dateFrom
            // 
            this.dateFrom.AutoCompleteCustomSource.AddRange(new string[] {
            "Jan",
            "Feb",
            "Mar",
            "Apr",
            "May",
            "Jun",
            "Jul",
            "Aug",
            "Sep",
            "Oct",
            "Nov",
            "Dec"});
            this.dateFrom.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.dateFrom.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.dateFrom.AutoSize = false;
            this.dateFrom.BackColor = System.Drawing.Color.White;
            this.dateFrom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dateFrom.Calendar.Font = new System.Drawing.Font("Tahoma", 8F);
            this.dateFrom.Calendar.ShowClearButton = false;
            this.dateFrom.Calendar.ShowToday = true;
            this.dateFrom.Calendar.ShowTodayButton = false;
            this.dateFrom.Calendar.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.dateFrom.Calendar.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.dateFrom.DisplayFormat.CustomFormat = "dd-MMM-yyyy";
            this.dateFrom.DisplayFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateFrom.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
            this.dateFrom.EditFormat.CustomFormat = "dd-MMM-yyyy";
            this.dateFrom.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateFrom.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart)
                        | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
            this.dateFrom.Enabled = false;
            this.dateFrom.ErrorInfo.ErrorMessage = "Please enter a valid date";
            this.dateFrom.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.dateFrom.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateFrom.Location = new System.Drawing.Point(161, 24);
            this.dateFrom.Name = "dateFrom";
            this.dateFrom.ParseInfo.CustomFormat = "dd-MMM-yyyy";
            this.dateFrom.ParseInfo.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.dateFrom.ParseInfo.Inherit = ((C1.Win.C1Input.ParseInfoInheritFlags)((((((C1.Win.C1Input.ParseInfoInheritFlags.CaseSensitive | C1.Win.C1Input.ParseInfoInheritFlags.NullText)
                        | C1.Win.C1Input.ParseInfoInheritFlags.EmptyAsNull)
                        | C1.Win.C1Input.ParseInfoInheritFlags.ErrorMessage)
                        | C1.Win.C1Input.ParseInfoInheritFlags.TrimStart)
                        | C1.Win.C1Input.ParseInfoInheritFlags.TrimEnd)));
            this.dateFrom.Size = new System.Drawing.Size(201, 23);
            this.dateFrom.TabIndex = 2;
            this.dateFrom.Tag = null;
            this.dateFrom.Value = new System.DateTime(2012, 10, 5, 0, 0, 0, 0);
            this.dateFrom.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.dateFrom.ValueChanged += new System.EventHandler(this.DateEditErrorValueChanged);
            // 
            // butReset
            // 
            this.butReset.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butReset.Location = new System.Drawing.Point(406, 56);
            this.butReset.Name = "butReset";
            this.butReset.Size = new System.Drawing.Size(97, 23);
            this.butReset.TabIndex = 6;
            this.butReset.Text = "Reset";
            this.butReset.UseVisualStyleBackColor = true;
            this.butReset.Click += new System.EventHandler(this.ButResetClick);
            // 
            // cbxDateCriteria
            // 
            this.cbxDateCriteria.AddItemSeparator = ';';
            this.cbxDateCriteria.AutoDropDown = true;
            this.cbxDateCriteria.AutoSize = false;
            this.cbxDateCriteria.Caption = "";
            this.cbxDateCriteria.CaptionHeight = 17;
            this.cbxDateCriteria.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.cbxDateCriteria.ColumnCaptionHeight = 17;
            this.cbxDateCriteria.ColumnFooterHeight = 17;
            this.cbxDateCriteria.ColumnHeaders = false;
            this.cbxDateCriteria.ComboStyle = C1.Win.C1List.ComboStyleEnum.DropdownList;
            this.cbxDateCriteria.ContentHeight = 17;
            this.cbxDateCriteria.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            this.cbxDateCriteria.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.cbxDateCriteria.EditorBackColor = System.Drawing.SystemColors.Window;
            this.cbxDateCriteria.EditorFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDateCriteria.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.cbxDateCriteria.EditorHeight = 17;
            this.cbxDateCriteria.ExtendRightColumn = true;
            this.cbxDateCriteria.Images.Add(((System.Drawing.Image)(resources.GetObject("cbxDateCriteria.Images"))));
            this.cbxDateCriteria.ItemHeight = 15;
            this.cbxDateCriteria.Location = new System.Drawing.Point(161, 88);
            this.cbxDateCriteria.MatchEntryTimeout = ((long)(2000));
            this.cbxDateCriteria.MaxDropDownItems = ((short)(5));
            this.cbxDateCriteria.MaxLength = 32767;
            this.cbxDateCriteria.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.cbxDateCriteria.Name = "cbxDateCriteria";
            this.cbxDateCriteria.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.cbxDateCriteria.Size = new System.Drawing.Size(201, 23);
            this.cbxDateCriteria.TabIndex = 4;
            this.cbxDateCriteria.PropBag = resources.GetString("cbxDateCriteria.PropBag");
            // 
            // lblErrorDescription
            // 
            this.lblErrorDescription.AutoSize = true;
            this.lblErrorDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblErrorDescription.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblErrorDescription.ForeColor = System.Drawing.Color.Black;
            this.lblErrorDescription.Location = new System.Drawing.Point(29, 90);
            this.lblErrorDescription.Name = "lblErrorDescription";
            this.lblErrorDescription.Size = new System.Drawing.Size(98, 14);
            this.lblErrorDescription.TabIndex = 9;
            this.lblErrorDescription.Tag = null;
            this.lblErrorDescription.Text = "Errors in project:";
            this.lblErrorDescription.TextDetached = true;
            this.lblErrorDescription.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // picBoxHelp
            // 
            this.picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxHelp.Dock = System.Windows.Forms.DockStyle.Right;
            this.picBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxHelp.Image")));
            this.picBoxHelp.Location = new System.Drawing.Point(923, 0);
            this.picBoxHelp.Name = "picBoxHelp";
            this.picBoxHelp.Size = new System.Drawing.Size(19, 694);
            this.picBoxHelp.TabIndex = 21;
            this.picBoxHelp.TabStop = false;
            this.picBoxHelp.Click += new System.EventHandler(this.PicBoxHelpClick);
            // 
            // frmErrorViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(942, 694);
            this.Controls.Add(this.panMain);
            this.Controls.Add(this.picBoxHelp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmErrorViewer";
            this.Tag = "rbnTabError";
            this.Text = "Error Viewer";
            this.Load += new System.EventHandler(this.FrmErrorViewerLoad);
            this.panMain.ResumeLayout(false);
            this.panMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flxErrorViewer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDateCriteria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblErrorDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
