/*
 * Lists the system configuration files found by ConfigFileFinder in a grid, marks the active one
 * with an icon, and lets the user activate, edit or delete a configuration. The grid is bound to a
 * DataTable with Configuration, CreatedOn and Status columns, filled from the finder's file list
 * and compared against the active name that ConfigUtils reads back. Activation writes the chosen
 * name into an XML file at Utils.ActiveSystemConfigFileName and refreshes the right-pane tooltip
 * of the MDI parent. Load subscribes to the MainForm ActiveConfig, DeleteEvent and EditEvent
 * events, and each handler acts only when the sender is this form instance. After every change the
 * rows are rebuilt first and SetImageInflexGrid runs second, because icons are placed by row
 * index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using CoreConfig.Controls;
using SHForms = CoreConfig.Controls.SHForms;
using CustomUIControls;
using C1.Win.C1FlexGrid;

namespace CoreConfig
{
    /// <summary>
    /// Represents all created system configuration stored in user document folder
    /// </summary>
    public class frmViewConfiguration : SHForms
    {
        #region Constants
        /// <summary>
        /// Header text shown in lblViewHeader when the form loads.
        /// </summary>
        private const string SELECT = "Select a system configuration. " +
            "\nSelect a configuration from available configurations in list below, then click an option.";
        /// <summary>
        /// Serves as both the DataTable column name and the grid caption, so grid lookups such as
        /// Cols[CONFIG] and Rows[i][CONFIG] depend on this exact text.
        /// </summary>
        private const string CONFIG = "Configuration";
        #endregion

        #region Private Class Variable
        /// <summary>
        /// AddRowsInDataTable reads its file list, so it must be created before the first call to
        /// CreateTable. It is recreated on every grid initialization and after a delete so the
        /// folder is scanned again.
        /// </summary>
        private ConfigFileFinder theConfigFinder;
        /// <summary>
        /// Only written in FlxgrdConfigViewSelChange, where it holds the row that was just
        /// selected.
        /// </summary>
        private int lastIndex;
        #endregion

        #region public property

        /// <summary>
        /// Name of a configuration to highlight after the grid is reloaded; empty means nothing to
        /// highlight.
        /// </summary>
        private string newConfigurationName = string.Empty;

        public string NewConfigurationName
        {
            get { return newConfigurationName; }
            set
            {
                newConfigurationName = value;
                // An empty name only stores the value and leaves the grid untouched.
                if (newConfigurationName != string.Empty)
                {
                    // Reloads the rows from disk so that a configuration created just before this
                    // call appears in the list.
                    InitializeFlxgrdConfigView();
                    // Rows[1] is the first data row after the header, so this line needs at least
                    // one configuration in the list.
                    flxgrdConfigView.Rows[1].Selected = false;
                    // Searches column 1, which holds the configuration name, starting from row 0
                    // without case sensitivity. FindRow returns -1 when no row matches, and in
                    // that case nothing is selected.
                    int id = flxgrdConfigView.FindRow(newConfigurationName.ToLower(), 0, 1, false);
                    if (id > -1)
                    {
                        flxgrdConfigView.Rows[id].Selected = true;
                        flxgrdConfigView.RowSel = id;
                    }
                }

            }
        }
        #endregion

        #region Public Form Event
        #region Public Class Constructor
        /// <summary>
        /// Class constructor
        /// </summary>
        public frmViewConfiguration()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        #endregion
        #region Private Form Events

        /// <summary>
        /// Form load event handler.
        /// </summary>
        /// <param name="sender"> sender of object. </param>
        /// <param name="e"> Arguments passed. </param>
        void FrmViewConfigurationLoad(object sender, EventArgs e)
        {
            try
            {
                // The header is filled first so it shows even if a later step throws into the
                // catch blocks below.
                lblViewHeader.Text = SELECT;
                ((MainForm)MdiParent).SetRightPanToolTip(GetActivatedConfig().Replace(".sysconf", ""));
                // The grid is built before the MainForm events are subscribed, so an event raised
                // right away finds rows to act on.
                InitializeFlxgrdConfigView();
                ((MainForm)MdiParent).ActiveConfig += new MainForm.delActiveEvent(FrmViewConfigurationActiveConfig);
                ((MainForm)MdiParent).DeleteEvent += new MainForm.delDeleteEvent(FrmViewConfigurationDeleteEvent);
                ((MainForm)MdiParent).EditEvent += new MainForm.delEditEvent(FrmViewConfigurationEditEvent);
                // Gives the grid the plain WinForms Edit/Delete menu whose Popup handler selects
                // the row under the mouse.
                AddContextMenu();
            }
            catch (FileNotFoundException ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                // Only the file name part of the missing path is shown; the full exception goes to
                // the error log.
                SHMessageBox.Show("File not found: " + Path.GetFileName(ex.FileName) + ".", FormFactory.PrjName);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Activates selected configuration.
        /// </summary>
        /// <param name="sender">sender of object.</param>
        /// <param name="e">e arguments passed.</param>
        public void FrmViewConfigurationActiveConfig(object sender, EventArgs e)
        {
            try
            {
                // MainForm raises these events for the form it passes as sender, and every open
                // instance of this form has subscribed, so each one checks that the sender is
                // itself before acting.
                var activeForm = (sender as frmViewConfiguration);
                if (activeForm == null) return;
                if (!activeForm.Equals(this)) return;
                ActivateConfiguration();

            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }

        }

        /// <summary>
        /// Save the active configuration in current user's data folder.
        /// </summary>
        /// <param name="strValue">Name of the Active configuration</param>
        private void SetActivatedConfig(string strValue)
        {
            // Path of the XML file that stores the name of the active configuration.
            string path = Utils.ActiveSystemConfigFileName;
            System.Diagnostics.Debug.WriteLine("Active config is read from: " + path);
            var theDocument = new XmlDocument();
            // With a null resolver the loader does not fetch external DTDs or entities referenced
            // by the file.
            theDocument.XmlResolver = null;
            // An existing file is loaded and edited in place. Otherwise a new document is built
            // with an XML declaration followed by an Active root element.
            if (File.Exists(path))
            {
                theDocument.Load(path);
            }
            else
            {
                //<?xml version="1.0"?>
                XmlDeclaration xmldecl = theDocument.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                theDocument.AppendChild(xmldecl);

                //<Active>"Config1"</Active>
                var rootElement = theDocument.CreateElement("Active");
                theDocument.AppendChild(rootElement);
            }

            // ChildNodes[1] is the node after the XML declaration. A new document has [0] as the
            // declaration and [1] as Active, so an existing file must keep the same two-node
            // layout for this index to reach the element.
            theDocument.ChildNodes[1].InnerText = strValue;
            // After saving, the tooltip is taken from what GetActivatedConfig reads back rather
            // than from strValue, so it shows the value that was actually stored.
            theDocument.Save(path);
            ((MainForm)MdiParent).SetRightPanToolTip(GetActivatedConfig().Replace(".sysconf", ""));
        }


        /// <summary>
        /// Get the name of the active configuration from current user's data folder.
        /// </summary>
        /// <returns>Name of the activated configuration</returns>
        private string GetActivatedConfig()
        {
            return ConfigUtils.GetActivatedConfig();
        }

        /// <summary>
        /// Edit a configutation 
        /// </summary>
        private void EditConfiguration()
        {
            // RowSel 0 is the header row and -1 means no selection, so both are rejected with a
            // warning.
            if (flxgrdConfigView.RowSel <= 0)
            {
                SHMessageBox.Show("Please select a configuration first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                flxgrdConfigView.Focus();
                return;
            }
            var frmCreateNew = (frmCreateNew)FormFactory.ShowForms("frmCreateNew", MdiParent as MainForm);
            // The grid shows names without the extension, so ".sysconf" is appended to rebuild the
            // file name that frmCreateNew opens.
            frmCreateNew.EditFileName = flxgrdConfigView.Rows[flxgrdConfigView.RowSel][CONFIG] + ".sysconf";
            frmCreateNew.Text = frmCreateNew.EditFileName.Replace(".sysconf", "");
            frmCreateNew.Focus();
            // NewState is set to false after the file name is assigned, which puts the opened form
            // into edit mode for an existing file.
            frmCreateNew.NewState = false;
        }

        /// <summary>
        /// Intitializing FlxDataView
        /// </summary>
        public void InitializeFlxgrdConfigView()
        {
            // A new finder scans the configuration folder again so added or removed files appear.
            theConfigFinder = new ConfigFileFinder();
            flxgrdConfigView.DataSource = CreateTable();
            // Icons are placed only after binding, because they depend on the Status values in the
            // rows just bound.
            SetImageInflexGrid();
            flxgrdConfigView.Cols[CONFIG].Caption = CONFIG;
            flxgrdConfigView.Cols["CreatedOn"].Caption = "Created on";
            // Matches the text format that AddRowsInDataTable writes into the DateTime column.
            flxgrdConfigView.Cols["CreatedOn"].Format = "dd MMM yyyy HH:mm:ss";
            flxgrdConfigView.Cols["Status"].Caption = "Status";
            // Columns 1 to 3 each get about a third of the grid width minus a margin. For a width
            // of 775, integer division gives 258, so the widths are 248, 243 and 233.
            flxgrdConfigView.Cols[1].WidthDisplay = flxgrdConfigView.Width / 3 - 10;
            flxgrdConfigView.Cols[2].WidthDisplay = flxgrdConfigView.Width / 3 - 15;
            flxgrdConfigView.Cols[3].WidthDisplay = flxgrdConfigView.Width / 3 - 25;
            // The first data row is deselected and RowSel is set to the header, so Edit, Delete
            // and Activate treat the grid as having no selection until the user picks a row.
            if (flxgrdConfigView.Rows.Count > 1)
            {
                flxgrdConfigView.Rows[1].Selected = false;
                flxgrdConfigView.RowSel = 0;
            }
        }

        /// <summary>
        /// True when any row's Status is exactly "Active". The comparison is case-sensitive and
        /// untrimmed, unlike the one in SetImageInflexGrid.
        /// </summary>
        public bool IsAnySystemConfigurationSelected()
        {
            return flxgrdConfigView.Rows.Cast<Row>().Any(r => r["Status"].ToString() == "Active");
        }

        /// <summary>
        /// Set the cell Image (Active Icon) in flxgrdConfigView 
        /// </summary>
        private void SetImageInflexGrid()
        {
            // Row 0 is the header, whose Status cell holds the caption text, so it never receives
            // the icon.
            for (int i = 0; i < flxgrdConfigView.Rows.Count; i++)
            {

                if (string.Compare(Convert.ToString(flxgrdConfigView.Rows[i]["Status"]).Trim(), "Active", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The active row gets the icon in column 0, and the grid selection moves to
                    // that cell.
                    flxgrdConfigView.Cols[0].ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;
                    flxgrdConfigView.SetCellImage(i, 0, ImageCollection.Active);
                    flxgrdConfigView.Select(i, 0);
                }
                else
                {
                    // Icons belong to row positions rather than data, so every other row is
                    // cleared to remove an icon left behind by a sort or a reactivation.
                    flxgrdConfigView.SetCellImage(i, 0, null);
                }
            }
        }

        /// <summary>
        /// Handles the active button click to activate the seleceted configuration.
        /// </summary>
        /// <param name="sender">sender of object</param>
        /// <param name="e">e arguments</param>
        void ButActiveClick(object sender, EventArgs e)
        {
            try
            {
                ActivateConfiguration();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Activates the active configuration
        /// </summary>
        private void ActivateConfiguration()
        {
            // Unlike Edit and Delete, this returns without a message when no data row is selected.
            if (flxgrdConfigView.RowSel <= 0)
            {
                return;
            }
            // Column 1 holds the name without its extension, which is what gets stored.
            // AddRowsInDataTable later appends ".sysconf" to that stored name when comparing.
            SetActivatedConfig(flxgrdConfigView.Cols[1][flxgrdConfigView.RowSel].ToString());

            // The rows are rebuilt to update the Status column, using the file list from the
            // finder as it was last created. The icons are redrawn afterwards.
            AddRowsInDataTable((DataTable)flxgrdConfigView.DataSource);
            SetImageInflexGrid();

        }
        /// <summary>
        ///creates the structure for the flexgrid and returns the empty table
        /// </summary>
        /// <returns>empty datatable</returns>
        private DataTable CreateTable()
        {
            var dtDeviceType = new DataTable();

            // Plain string column for the configuration name without its extension.
            var dcfnName = new DataColumn
                               {
                                   ColumnName = CONFIG,
                                   Caption = CONFIG,
                               };
            dtDeviceType.Columns.Add(dcfnName);


            // Typed as DateTime so that sorting on this column orders by time rather than by text.
            dcfnName = new DataColumn
                           {
                               ColumnName = "CreatedOn",
                               Caption = "CreatedOn",
                               DataType = typeof(DateTime),
                           };
            dtDeviceType.Columns.Add(dcfnName);

            dcfnName = new DataColumn
                           {
                               ColumnName = "Status",
                               Caption = "Status",
                           };
            dtDeviceType.Columns.Add(dcfnName);

            // Fills the table before returning, so theConfigFinder must already be set.
            AddRowsInDataTable(dtDeviceType);
            return dtDeviceType;
        }
        /// <summary>
        /// Adds the rows in the datatablle to create all the rows in the flxgrid
        /// </summary>
        /// <param name="dtDeviceType">datatable</param>
        private void AddRowsInDataTable(DataTable dtDeviceType)
        {
            // Clearing and refilling the same table keeps the grid bound to it. A null table adds
            // nothing.
            if (dtDeviceType != null) dtDeviceType.Rows.Clear();
            // Read once so that every row is compared against the same active name.
            string defaultConfig = GetActivatedConfig();
            foreach (FileInfo fileInfo in theConfigFinder.SystemConfigurationFiles)
            {
                if (dtDeviceType != null)
                {
                    DataRow dr = dtDeviceType.NewRow();
                    string fileName = Path.GetFileName(fileInfo.FullName);
                    // Replace removes every occurrence of ".sysconf" in the name, not only the
                    // trailing one.
                    if (fileName != null) dr[CONFIG] = fileName.Replace(".sysconf", "");
                    // The text is assigned to a DateTime column, so the DataTable converts it back
                    // into a DateTime value.
                    dr["CreatedOn"] = fileInfo.LastWriteTime.ToString("dd MMM yyyy HH:mm:ss");
                    // The ordinal comparison is case-sensitive. With an active name of Config1,
                    // the file Config1.sysconf is marked Active, but config1.sysconf is marked
                    // Inactive.
                    if (string.CompareOrdinal(Path.GetFileName(fileInfo.FullName), defaultConfig + ".sysconf") == 0)
                    {
                        dr["Status"] = "Active";
                    }
                    else
                    {
                        dr["Status"] = "Inactive";
                    }
                    dtDeviceType.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Create context menu
        /// </summary>
        private void AddContextMenu()
        {
            // This menu is attached to the grid directly, and its Popup handler sets which items
            // are enabled.
            var catMenu = new ContextMenu();
            var theEditMenu = new MenuItem("Edit");
            var theDeleteMenu = new MenuItem("Delete");
            theEditMenu.Click += TheEditMenuItemClick;
            theDeleteMenu.Click += TheDeleteMenuItemClick;
            catMenu.MenuItems.Add(theEditMenu);
            catMenu.MenuItems.Add(theDeleteMenu);
            flxgrdConfigView.ContextMenu = catMenu;
            flxgrdConfigView.ContextMenu.Popup += ContextMenuPopup;

        }

        /// <summary>
        /// context menu popup event handler
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">Arguments passed</param>
        private void ContextMenuPopup(object sender, EventArgs e)
        {
            try
            {
                var tempMenu = (ContextMenu)sender;
                // HitTest uses the current mouse position; a Row or Column of -1 means the click
                // was outside the cells.
                int colId = flxgrdConfigView.HitTest().Column;
                int rowId = flxgrdConfigView.HitTest().Row;
                // Right-clicking empty grid space disables Edit and Delete.
                if (colId == -1 || rowId == -1)
                {
                    foreach (MenuItem menuItem in tempMenu.MenuItems)
                    {
                        menuItem.Enabled = false;
                    }
                }
                else
                {
                    // The row under the mouse becomes the only selection and RowSel, so Edit and
                    // Delete act on the right-clicked row. Right-clicking the header gives RowSel
                    // 0, which those actions reject with a warning.
                    RemovesAllSelection();
                    flxgrdConfigView.Rows[rowId].Selected = true;
                    flxgrdConfigView.RowSel = rowId;
                    foreach (MenuItem menuItem in tempMenu.MenuItems)
                    {
                        menuItem.Enabled = true;
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }

        }

        /// <summary>
        /// removes all the row selections in flxgrid
        /// </summary>
        private void RemovesAllSelection()
        {
            //To Remove all selection before selecting new one.  
            for (int i = 0; i < flxgrdConfigView.Rows.Count; i++)
            {
                // Resets RowSel and clears the Selected flag of every row, including the header.
                flxgrdConfigView.RowSel = -1;
                flxgrdConfigView.Rows[i].Selected = false;
            }
        }

        /// <summary>
        /// Edit event
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">Arguments passed</param>
        private void TheEditMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                EditConfiguration();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }

        }

        /// <summary>
        /// Delete event
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">Arguments passed</param>
        private void TheDeleteMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                DeleteData();
                // Runs after DeleteData returns, including when nothing was deleted because of a
                // warning or a No answer.
                LockMainUIControls();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }

        }

        /// <summary>
        /// Delete the selected config or configuration if not null
        /// </summary>
        private void DeleteData()
        {
            if (flxgrdConfigView.RowSel <= 0)
            {
                SHMessageBox.Show("Please select a configuration first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                flxgrdConfigView.Focus();
                return;
            }

            // The Status check is trimmed and ignores case. An active configuration is refused
            // with a warning, and no file is touched.
            if (string.Compare(Convert.ToString(flxgrdConfigView.Rows[flxgrdConfigView.RowSel]["Status"]).Trim(), "Active", StringComparison.OrdinalIgnoreCase) == 0)
            {
                SHMessageBox.Show("Active configuration cannot be deleted.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                flxgrdConfigView.Focus();
            }
            else
            {
                string fileName = flxgrdConfigView.Rows[flxgrdConfigView.RowSel][CONFIG].ToString();
                var result = SHMessageBox.Show("Are you sure you want to delete " + fileName + "?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question);
                if (result == DialogResult.Yes)
                {
                    // The full path is the finder's folder, a separator, the displayed name and
                    // ".sysconf".
                    string folder = theConfigFinder.ConfigFileFolder + Path.DirectorySeparatorChar;
                    File.Delete(folder + fileName + ".sysconf");
                    // A new finder is created after the delete so the removed file is no longer
                    // listed, and the rows and icons are then rebuilt.
                    theConfigFinder = new ConfigFileFinder();
                    AddRowsInDataTable((DataTable)flxgrdConfigView.DataSource);
                    SetImageInflexGrid();
                }
            }
        }

        /// <summary>
        /// Delete event of the configuration
        /// </summary>
        /// <param name="sender">Object invoking the event</param>
        /// <param name="e">Argument passed to the function</param>
        void FrmViewConfigurationDeleteEvent(object sender, EventArgs e)
        {
            try
            {
                // The sender must be this form, for the same reason as in
                // FrmViewConfigurationActiveConfig.
                var activeForm = (sender as frmViewConfiguration);
                if (activeForm == null) return;
                if (!activeForm.Equals(this)) return;
                DeleteData();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }

        }

        /// <summary>
        /// Edit event of the configuration view
        /// </summary>
        /// <param name="sender">Object invoking the event</param>
        /// <param name="e">Argument passed to the function</param>
        void FrmViewConfigurationEditEvent(object sender, EventArgs e)
        {
            try
            {
                // Ignores Edit requests from MainForm that name a different form as sender.
                var activeForm = (sender as frmViewConfiguration);
                if (activeForm == null) return;
                if (!activeForm.Equals(this)) return;
                EditConfiguration();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// flx event selection changed
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">Arguments passed</param>
        void FlxgrdConfigViewSelChange(object sender, EventArgs e)
        {
            // Stores the selected row and moves the grid cursor to it. The Selected flag is then
            // cleared for data rows, while the cursor row still marks which row later actions use.
            lastIndex = flxgrdConfigView.RowSel;
            flxgrdConfigView.Row = flxgrdConfigView.RowSel;
            if (lastIndex > 0)
            {
                flxgrdConfigView.Rows[lastIndex].Selected = false;
            }
        }

        /// <summary>
        /// flx event double click
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">Arguments passed</param>
        void FlxgrdConfigViewDoubleClick(object sender, EventArgs e)
        {
            try
            {
                // A double-click edits the row held in RowSel, with the same no-selection warning
                // as the Edit menu.
                EditConfiguration();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Hanldes the help button to invoke the help file
        /// </summary>
        /// <param name="sender">sender of object</param>
        /// <param name="e">e arguments</param>
        void PicBoxHelpClick(object sender, EventArgs e)
        {
            // Opens the help topic for system configuration, using this form's handle as the
            // owner.
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.System_Config);
        }


        /// <summary>
        /// Change the selected cell icon image after sorting
        /// </summary>
        /// <param name="sender">sender of object</param>
        /// <param name="e">e arguments</param>
        void FlxgrdConfigViewAfterSort(object sender, SortColEventArgs e)
        {
            try
            {
                // Sorting moves the rows but leaves cell images at their old positions, so the
                // icons are redrawn from the Status values.
                SetImageInflexGrid();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        private void FrmViewConfigurationActivated(object sender, EventArgs e)
        {

            // Each time this form is activated, the MDI parent title is set to the configuration
            // caption.
            SetFormTitle();

        }
        private void SetFormTitle()
        {
            MdiParent.Text = CONFIG;
        }

        #endregion

        #region Private variable for Windows Form Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; everything else is left to the base
            // class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Column 0 holds the active icon, and columns 1 to 3 show the Configuration, CreatedOn and
        /// Status fields.
        /// </summary>
        private CustomUIControls.SHFlexGrid flxgrdConfigView;
        private CustomUIControls.SHButton btnActive;
        private CustomUIControls.SHLabel lblViewHeader;
        private System.Windows.Forms.Panel panOuter;
        /// <summary>
        /// The Edit and Delete actions handled in this form are raised by the ContextMenu built in
        /// AddContextMenu.
        /// </summary>
        private C1.Win.C1Command.C1ContextMenu c1ContextMenu1;
        private C1.Win.C1Command.C1CommandLink cmdEdit;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1CommandLink cmdDelete;
        private System.Windows.Forms.Panel panel1;
        private C1.Win.C1Input.C1PictureBox picBoxHelp;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewConfiguration));
            this.flxgrdConfigView = new CustomUIControls.SHFlexGrid();
            this.btnActive = new CustomUIControls.SHButton();
            this.lblViewHeader = new CustomUIControls.SHLabel();
            this.panOuter = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.c1ContextMenu1 = new C1.Win.C1Command.C1ContextMenu();
            this.cmdEdit = new C1.Win.C1Command.C1CommandLink();
            this.cmdDelete = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.flxgrdConfigView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblViewHeader)).BeginInit();
            this.panOuter.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // flxgrdConfigView
            // 
            this.flxgrdConfigView.AllowEditing = false;
            this.flxgrdConfigView.ColumnInfo = resources.GetString("flxgrdConfigView.ColumnInfo");
            this.flxgrdConfigView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flxgrdConfigView.ExtendLastCol = true;
            this.flxgrdConfigView.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.flxgrdConfigView.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.flxgrdConfigView.Location = new System.Drawing.Point(0, 5);
            this.flxgrdConfigView.Name = "flxgrdConfigView";
            this.flxgrdConfigView.Rows.DefaultSize = 18;
            this.flxgrdConfigView.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)(8));
            this.flxgrdConfigView.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.flxgrdConfigView.ShowErrors = true;
            this.flxgrdConfigView.Size = new System.Drawing.Size(775, 188);
            this.flxgrdConfigView.StyleInfo = resources.GetString("flxgrdConfigView.StyleInfo");
            this.flxgrdConfigView.TabIndex = 1;
            this.flxgrdConfigView.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.flxgrdConfigView.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.FlxgrdConfigViewAfterSort);
            this.flxgrdConfigView.DoubleClick += new System.EventHandler(this.FlxgrdConfigViewDoubleClick);
            this.flxgrdConfigView.SelChange += new System.EventHandler(this.FlxgrdConfigViewSelChange);
            // 
            // btnActive
            // 
            this.btnActive.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnActive.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.btnActive.Location = new System.Drawing.Point(700, 0);
            this.btnActive.Name = "btnActive";
            this.btnActive.Size = new System.Drawing.Size(75, 24);
            this.btnActive.TabIndex = 2;
            this.btnActive.Text = "Activate";
            this.btnActive.UseVisualStyleBackColor = true;
            this.btnActive.Click += new System.EventHandler(this.ButActiveClick);
            // 
            // lblViewHeader
            // 
            this.lblViewHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblViewHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblViewHeader.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblViewHeader.ForeColor = System.Drawing.Color.Black;
            this.lblViewHeader.Location = new System.Drawing.Point(0, 0);
            this.lblViewHeader.Name = "lblViewHeader";
            this.lblViewHeader.Size = new System.Drawing.Size(775, 46);
            this.lblViewHeader.TabIndex = 0;
            this.lblViewHeader.Tag = null;
            this.lblViewHeader.Text = "shLabel1";
            this.lblViewHeader.TextDetached = true;
            this.lblViewHeader.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panOuter
            // 
            this.panOuter.Controls.Add(this.panel3);
            this.panOuter.Controls.Add(this.panel4);
            this.panOuter.Controls.Add(this.panel2);
            this.panOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panOuter.Location = new System.Drawing.Point(0, 0);
            this.panOuter.Margin = new System.Windows.Forms.Padding(20);
            this.panOuter.Name = "panOuter";
            this.panOuter.Padding = new System.Windows.Forms.Padding(20, 10, 0, 10);
            this.panOuter.Size = new System.Drawing.Size(795, 303);
            this.panOuter.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.flxgrdConfigView);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(20, 56);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 20);
            this.panel3.Size = new System.Drawing.Size(775, 213);
            this.panel3.TabIndex = 4;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnActive);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(20, 269);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(775, 24);
            this.panel4.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblViewHeader);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(20, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(775, 46);
            this.panel2.TabIndex = 3;
            // 
            // c1ContextMenu1
            // 
            this.c1ContextMenu1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.cmdEdit,
            this.cmdDelete});
            this.c1ContextMenu1.Name = "c1ContextMenu1";
            this.c1ContextMenu1.VisualStyleBase = ((C1.Win.C1Command.VisualStyle)(11));
            // 
            // cmdEdit
            // 
            this.cmdEdit.Text = "Edit";
            // 
            // cmdDelete
            // 
            this.cmdDelete.SortOrder = 1;
            this.cmdDelete.Text = "Delete";
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenu1);
            this.c1CommandHolder1.Owner = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picBoxHelp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(795, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(22, 303);
            this.panel1.TabIndex = 17;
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
            // frmViewConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(817, 303);
            this.Controls.Add(this.panOuter);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmViewConfiguration";
            this.Tag = "rbnTabConfiguration";
            this.Text = "View Configuration";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmViewConfigurationLoad);
            this.Activated += new System.EventHandler(this.FrmViewConfigurationActivated);
            ((System.ComponentModel.ISupportInitialize)(this.flxgrdConfigView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblViewHeader)).EndInit();
            this.panOuter.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
