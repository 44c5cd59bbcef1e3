/*
 * Lets the user choose which columns of a run table grid to export, then writes those columns
 * through a file filter picked by the save file's extension. On load it checks that the driver
 * info folder holds a file with the filterinfo extension. It then adds one checked checkbox into
 * pnlGridColumn for each grid column after the first, named after that column. The export click
 * shows a save dialog and uses FilterFinder to map the chosen extension to an assembly and class.
 * It loads that class as an IFileFilter and passes it a header row plus data rows. The checkbox
 * names link grid columns to the user's choice, so FlxgrdRuntable must be set before the form
 * loads.
 */
#region NameSpaces

using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CustomUIControls;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using FilterInterface;

#endregion

namespace CoreMain
{
    /// <summary>
    /// Form to select the run table columns to export
    /// </summary>
    public class frmExportRuntableMapping : Controls.SHForms
    {
        #region Variables

        private Panel pnlGridData;
        /// <summary>
        /// Holds the column checkboxes; the export code and IsNoColumnChecked find them by the grid
        /// column's Name.
        /// </summary>
        private Panel pnlGridColumn;
        private SHButton butExport;
        private Panel panel1;
        private C1PictureBox picBoxHelp;
        private IContainer components = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Class Constructor
        /// </summary>
        public frmExportRuntableMapping()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// property to get and set flxgrd runtable
        /// </summary>
        public C1FlexGrid FlxgrdRuntable { get; set; }

        #endregion

        #region OverrideFunctions
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose; the base call runs in
            // either case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// evetnhandler for frm load
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void FrmExportRuntableMappingLoad(object sender, EventArgs e)
        {
            try
            {
                //check if there is file with the .filterinfo extension
                const string StrExtension = "filterinfo";
                // Only the top level of this folder is searched, and any one match is enough; the
                // matching files are not opened here.
                string strFileLocation = Utils.DriverInfoLocation();
                DirectoryInfo dir = new DirectoryInfo(strFileLocation);
                FileInfo[] files = dir.GetFiles("*." + StrExtension);

                // When no file matches, the user is told and Close is requested.
                if (files.Length==0)
                {
                    SHMessageBox.Show("Filterinfo file not found", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                     
                    Close();
                }
                // Without a grid there are no columns to list, so the panel stays empty.
                if (FlxgrdRuntable==null)
                {
                    return;
                }

                AddControlsFromGrid();
            }
            catch (Exception exception)
            {
                //pass on to ErrorLog for writing error to log
                ErrorLog.WriteErrorToFile(exception);
                //Display the Exception message to the user
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }

        }

        /// <summary>
        /// method to add controls from grid
        /// </summary>
        private void AddControlsFromGrid()
        {
            // Despite its name, leftNextPoint is the Y position of the next checkbox, so the boxes
            // stack 23 pixels apart: column 1 at 0, column 2 at 23, column 3 at 46.
            int leftNextPoint = 0;
            int addingHeight = 23;
            //skipping selector column.
            for (int i = 1; i < FlxgrdRuntable.Cols.Count; i++)
            {

                // The checkbox Name is the column Name, which the export uses as its lookup key.
                // The Text shows the caption, and every box starts checked, so by default every
                // listed column is exported.
                CheckBox objCheckBox = new CheckBox
                                           {
                                               Name = FlxgrdRuntable.Cols[i].Name,
                                               Checked = true,
                                               Text = FlxgrdRuntable.Cols[i].Caption,
                                               Location = new Point(0, leftNextPoint),
                                               AutoSize = true
                                           };

                pnlGridColumn.Controls.Add(objCheckBox);

                leftNextPoint += addingHeight;
            }
        }

        /// <summary>
        /// Event handler for export button click 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void ButExportClick(object sender, EventArgs e)
        {
            FileStream fileStream = null;
            

            try
            {   
                // The filter list comes from FilterFinder, so the user can only pick formats it
                // reports, and the file name starts blank.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                FilterFinder filterFinder = new FilterFinder();
                saveFileDialog1.Filter = filterFinder.GetDialogFilter();
                saveFileDialog1.FileName = "";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // This check runs after a file is chosen but before any file is created, so
                    // returning here leaves the disk untouched.
                    if (!IsNoColumnChecked())
                    {
                        SHMessageBox.Show(
                            "No column is selected, please select at least one column to proceed.",
                            FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Information);
                        return;
                    }
                    string filename = saveFileDialog1.FileName;
                    
                    //getting extension from filename
                    string extension = Path.GetExtension(filename);
                    
                    //get the assembly file
                    string assemblyName = filterFinder.GetAssemblyNameByExtension(extension);
                    // Path.GetExtension keeps the leading dot, for example ".csv", and
                    // FilterFinder resolves that to an assembly path loaded with LoadFrom.
                    Assembly assembly = Assembly.LoadFrom(assemblyName);
                    //get the class file
                    string className = filterFinder.GetClassNameByExtension(extension);

                    // GetType returns null rather than throwing when the class is missing, hence
                    // the explicit check.
                    Type type = assembly.GetType(className);
                    
                    if (type == null)
                    {
                        throw new TypeLoadException("Type " + className + " could not be obtained from " +
                                                    Path.GetFileName(assemblyName) + ".");
                    }
                    // CreateInstance needs a public parameterless constructor; "as" yields null
                    // when the type does not implement IFileFilter.
                    IFileFilter fileFilterObject = Activator.CreateInstance(type) as IFileFilter;
                    
                    if (fileFilterObject == null)
                    {
                        throw new TypeLoadException("Type " + className + " has not an implementation of IFileFilter.");
                    }
                    // The file is created only after the filter type is confirmed; FileMode.Create
                    // overwrites an existing file of the same name.
                    fileStream = new FileStream(filename, FileMode.Create);

                    List<List<String>> lstExportList = new List<List<string>>();
                    List<string> lstHeaderList = new List<string>();
                    // Column 0 has no checkbox, so ContainsKey skips it. For columns selector, A
                    // and B with B unchecked, the header becomes just the caption of A.
                    for (int i = 0; i < FlxgrdRuntable.Cols.Count; i++)
                    {
                        if (pnlGridColumn.Controls.ContainsKey(FlxgrdRuntable.Cols[i].Name))
                        {
                            CheckBox objCheckBox = (CheckBox)pnlGridColumn.Controls[FlxgrdRuntable.Cols[i].Name];
                            if (objCheckBox.Checked) lstHeaderList.Add(FlxgrdRuntable.Cols[i].Caption);
                        }
                    }
                    lstExportList.Add(lstHeaderList);

                    // Rows run from 1 up to but not including the last row, so row 0 and the final
                    // row are not exported. Each row uses the same column test as the header,
                    // keeping values aligned with captions.
                    for (int i = 1; i < FlxgrdRuntable.Rows.Count - 1; i++)
                    {
                        List<string> lstDataList = new List<string>();
                        for (int j = 0; j < FlxgrdRuntable.Cols.Count; j++)
                        {
                            if (pnlGridColumn.Controls.ContainsKey(FlxgrdRuntable.Cols[j].Name))
                            {
                                CheckBox objCheckBox = (CheckBox)pnlGridColumn.Controls[FlxgrdRuntable.Cols[j].Name];

                                // GetDataDisplay gives the cell's formatted display text, not its
                                // raw value.
                                if (objCheckBox.Checked) lstDataList.Add(FlxgrdRuntable.GetDataDisplay(i, j));
                            }
                        }
                        lstExportList.Add(lstDataList);
                    }
                    // The filter receives one list per line, with the header list first.
                    fileFilterObject.Export(fileStream, lstExportList);

                    // The form closes only after a successful export; after an error it stays open
                    // so the user can retry.
                    Close();
                }

            }
            catch (Exception ex)
            {
                //pass on to ErrorLog for writing error to log
                ErrorLog.WriteErrorToFile(ex);
                //Display the Exception message to the user
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
            finally
            {
                // This runs on success, on error and on the early return; in that last case the
                // stream was never opened and is still null.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Event handler for help click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void PicBoxHelpClick(object sender, EventArgs e)
        {
            // Opens the help topic for the filter driver info file, with this form's window as
            // owner.
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.FilterDRIVERINFOFile);
        }

        /// <summary>
        /// method to check whether no column is checked or not
        /// </summary>
        /// <returns>bool</returns>
        private bool IsNoColumnChecked()
        {
            // Returns true as soon as any checkbox is checked and false when none is, including an
            // empty grid. The caller's negation therefore means that nothing is selected.
            for (int i = 0; i < FlxgrdRuntable.Cols.Count; i++)
            {
                if (pnlGridColumn.Controls.ContainsKey(FlxgrdRuntable.Cols[i].Name))
                {
                    CheckBox objCheckBox = (CheckBox)pnlGridColumn.Controls[FlxgrdRuntable.Cols[i].Name];
                    if (objCheckBox.Checked)
                    {
                        return true;
                    }
                }
            }
            return false;

        }
        #endregion

        #region Designer
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmExportRuntableMapping));
            pnlGridData = new Panel();
            butExport = new SHButton();
            pnlGridColumn = new Panel();
            panel1 = new Panel();
            picBoxHelp = new C1PictureBox();
            pnlGridData.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)picBoxHelp).BeginInit();
            SuspendLayout();
            //
            // pnlGridData
            //
            pnlGridData.Controls.Add(butExport);
            pnlGridData.Controls.Add(pnlGridColumn);
            pnlGridData.Dock = DockStyle.Fill;
            pnlGridData.Location = new Point(0, 0);
            pnlGridData.Margin = new Padding(20);
            pnlGridData.Name = "pnlGridData";
            pnlGridData.Padding = new Padding(20, 20, 20, 60);
            pnlGridData.Size = new Size(449, 569);
            pnlGridData.TabIndex = 0;
            //
            // butExport
            //
            butExport.Anchor = AnchorStyles.None;
            butExport.Font = new Font("Tahoma", 8.5F);
            butExport.Location = new Point(354, 522);
            butExport.Name = "butExport";
            butExport.Size = new Size(75, 23);
            butExport.TabIndex = 12;
            butExport.Text = "&Export";
            butExport.UseVisualStyleBackColor = true;
            butExport.Click += ButExportClick;
            //
            // pnlGridColumn
            //
            pnlGridColumn.Dock = DockStyle.Fill;
            pnlGridColumn.Location = new Point(20, 20);
            pnlGridColumn.Margin = new Padding(20, 20, 20, 60);
            pnlGridColumn.Name = "pnlGridColumn";
            pnlGridColumn.Padding = new Padding(20);
            pnlGridColumn.Size = new Size(409, 489);
            pnlGridColumn.TabIndex = 1;
            //
            // panel1
            //
            panel1.Controls.Add(picBoxHelp);
            panel1.Dock = DockStyle.Right;
            panel1.Location = new Point(449, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(22, 569);
            panel1.TabIndex = 19;
            //
            // picBoxHelp
            //
            picBoxHelp.Cursor = Cursors.Hand;
            picBoxHelp.Image = (Image)resources.GetObject("picBoxHelp.Image");
            picBoxHelp.Location = new Point(3, 3);
            picBoxHelp.Name = "picBoxHelp";
            picBoxHelp.Size = new Size(15, 18);
            picBoxHelp.TabIndex = 15;
            picBoxHelp.TabStop = false;
            picBoxHelp.Click += PicBoxHelpClick;
            //
            // frmExportRuntableMapping
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(471, 569);
            Controls.Add(pnlGridData);
            Controls.Add(panel1);
            Font = new Font("Tahoma", 8.5F);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmExportRuntableMapping";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Export Runtable";
            Load += FrmExportRuntableMappingLoad;
            pnlGridData.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((ISupportInitialize)picBoxHelp).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Delegates
        #endregion
    }
}
