/*
 * Collects a run-table name for the current project. The RunTableName setter prefills the box, and
 * BtnSaveClick checks the trimmed text before closing with OK. The caller therefore gets OK only
 * for a name that passed the checks and, if its file already existed, whose replacement was
 * confirmed. The Cancel button and Escape close with Cancel without any check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BusinessLayer;
using CustomUIControls;

namespace CoreMain
{
    /// <summary>
    /// Asks for a run-table name, refusing characters a file name cannot hold and confirming an
    /// overwrite of a run table of the current project with that name.
    /// </summary>
    public class frmSaveAsRunTableDailog : Controls.SHForms
    {
        private Label lblName;
        private TextBox txtRunTableName;
        private Button btnSave;
        private Button btnCancel;

        public frmSaveAsRunTableDailog()
        {
            InitializeComponent();
        }

        /// <summary>The name chosen; the name suggested when the dialog opens.</summary>
        public string RunTableName
        {
            // Trimmed on read, so "  Batch1 " comes back as "Batch1" and text of only spaces reads
            // as empty.
            get { return txtRunTableName.Text.Trim(); }
            set { txtRunTableName.Text = value; }
        }

        private void InitializeComponent()
        {
            lblName = new Label { AutoSize = true, Location = new Point(12, 18), Text = "Runtable name:" };
            txtRunTableName = new TextBox { Name = "txtRunTableName", Location = new Point(110, 15), Size = new Size(240, 20) };
            btnSave = new Button { Name = "btnSave", Text = "&Save", Location = new Point(194, 50), Size = new Size(75, 25) };
            btnCancel = new Button { Name = "btnCancel", Text = "&Cancel", Location = new Point(275, 50), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnSave.Click += BtnSaveClick;
            Controls.AddRange(new Control[] { lblName, txtRunTableName, btnSave, btnCancel });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new Size(364, 87);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmSaveAsRunTableDailog";
            Text = "Save Runtable As";
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            string name = RunTableName;
            // A dot is refused along with the separator and wildcard characters, so "Run.1" is
            // rejected; an empty name also fails here.
            if (name == string.Empty || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '.' }) >= 0)
            {
                SHMessageBox.Show("Please enter a valid runtable name.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                txtRunTableName.Focus();
                return;
            }
            // No separator is added after ProjectLocation(), so its result must end with one; for
            // "Batch1" the path ends in Runtables\Batch1.runtable under the current project's
            // folder.
            string path = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Runtables" + Path.DirectorySeparatorChar + name + ".runtable";
            // Answering anything but Yes keeps the dialog open on the name box; nothing is written
            // here, so any save is left to the caller.
            if (File.Exists(path) &&
                SHMessageBox.Show("The runtable '" + name + "' already exists. Do you want to replace it?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question) != DialogResult.Yes)
            {
                txtRunTableName.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
