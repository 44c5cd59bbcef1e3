/*
 * Builds a grid of the editor's method files on Load, newest first. On Open or a double-click it
 * closes with OK and passes the chosen file name to the editor. theMethodEditor must be set before
 * the dialog is shown, since Load reads its folder path.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using CustomUIControls;

namespace MethodEditor
{
    /// <summary>
    /// Lists the methods in the editor's method folder (strCurrMethodFolderPath) and opens the
    /// selected one in that editor by setting its EditMethodName (file name with extension).
    /// </summary>
    public class frmOpenMethodDialog : MethodEditor.Controls.SHForms
    {
        private SHFlexGrid flxGrdMethods;
        private SHButton butOpen;
        private SHButton butCancel;

        /// <summary>The editor that opens the chosen method.</summary>
        public frmMethodEditor theMethodEditor;

        public frmOpenMethodDialog()
        {
            InitializeComponent();
        }

        private void FrmOpenMethodDialogLoad(object sender, EventArgs e)
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            // Last Updated holds DateTime values, so the descending sort orders by time; the
            // format string below only changes how they are shown.
            table.Columns.Add("Last Updated", typeof(DateTime));
            if (Directory.Exists(theMethodEditor.strCurrMethodFolderPath))
            {
                foreach (FileInfo file in new DirectoryInfo(theMethodEditor.strCurrMethodFolderPath).GetFiles("*." + frmMethodEditor.SYSMETHODEXT))
                {
                    table.Rows.Add(Path.GetFileNameWithoutExtension(file.Name), file.LastWriteTime);
                }
            }
            flxGrdMethods.DataSource = table;
            // Column 0 is the grid's fixed column and is hidden, so only Name and Last Updated
            // show.
            flxGrdMethods.Cols[0].Visible = false;
            flxGrdMethods.Cols["Name"].Width = 220;
            flxGrdMethods.Cols["Last Updated"].Format = "dd MMM yyyy HH:mm:ss";
            flxGrdMethods.Sort(SortFlags.Descending, flxGrdMethods.Cols["Last Updated"].Index);
        }

        private void ButOpenClick(object sender, EventArgs e)
        {
            // A RowSel below the fixed rows means the header or no row is selected; a double-click
            // on the header lands here too, since it shares this handler.
            if (flxGrdMethods.RowSel < flxGrdMethods.Rows.Fixed)
            {
                SHMessageBox.Show("Please select a method to open.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                flxGrdMethods.Focus();
                return;
            }

            string name = Convert.ToString(flxGrdMethods[flxGrdMethods.RowSel, "Name"]).Trim();
            // The dialog closes before the editor receives the name, so the editor loads the
            // method after this window is gone.
            DialogResult = DialogResult.OK;
            Close();
            // The editor reads the file from its method folder, so the extension is kept.
            theMethodEditor.EditMethodName = name + "." + frmMethodEditor.SYSMETHODEXT;
        }

        private void InitializeComponent()
        {
            flxGrdMethods = new SHFlexGrid();
            butOpen = new SHButton();
            butCancel = new SHButton();
            ((System.ComponentModel.ISupportInitialize)flxGrdMethods).BeginInit();
            SuspendLayout();
            flxGrdMethods.AllowEditing = false;
            flxGrdMethods.Location = new Point(12, 12);
            flxGrdMethods.Name = "flxGrdMethods";
            flxGrdMethods.SelectionMode = SelectionModeEnum.Row;
            flxGrdMethods.ExtendLastCol = true;
            flxGrdMethods.Size = new Size(426, 260);
            flxGrdMethods.DoubleClick += ButOpenClick;
            butOpen.Location = new Point(282, 282);
            butOpen.Name = "butOpen";
            butOpen.Size = new Size(75, 23);
            butOpen.Text = "&Open";
            butOpen.Click += ButOpenClick;
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(363, 282);
            butCancel.Name = "butCancel";
            butCancel.Size = new Size(75, 23);
            butCancel.Text = "&Cancel";
            AcceptButton = butOpen;
            CancelButton = butCancel;
            ClientSize = new Size(450, 317);
            Controls.Add(flxGrdMethods);
            Controls.Add(butOpen);
            Controls.Add(butCancel);
            Font = new Font("Tahoma", 8.5F);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmOpenMethodDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open";
            Load += FrmOpenMethodDialogLoad;
            ((System.ComponentModel.ISupportInitialize)flxGrdMethods).EndInit();
            ResumeLayout(false);
        }
    }
}
