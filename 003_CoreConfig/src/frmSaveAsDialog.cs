/*
 * Checks a configuration name and passes it to the active configuration window. The caller sets
 * StrFilePath and TheMainForm before showing the dialog. Save trims the name, rejects it if empty
 * or not a valid file name, and asks before replacing an existing file. It then stores the name in
 * ConfigUtils.LastSavedConfig and in the active frmCreateNew's SaveAsFileName, and closes with OK.
 * Cancel closes with Cancel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CustomUIControls;
using SHForms = CoreConfig.Controls.SHForms;

namespace CoreConfig
{
    /// <summary>
    /// Asks for a configuration name and saves the active configuration under it, after
    /// confirming an overwrite of an existing file in the configuration folder.
    /// </summary>
    public class frmSaveAsDialog : SHForms
    {
        private Label lblName;
        private TextBox txtConfigurationName;
        private Button btnSave;
        private Button btnCancel;

        public frmSaveAsDialog()
        {
            InitializeComponent();
        }

        /// <summary>The configuration folder, ending with a separator.</summary>
        public string StrFilePath { get; set; }

        /// <summary>
        /// Its ActiveMdiChild must be a frmCreateNew when Save succeeds, or the cast throws.
        /// </summary>
        public MainForm TheMainForm { get; set; }

        /// <summary>The name suggested when the dialog opens.</summary>
        public string ConfigurationName
        {
            get { return txtConfigurationName.Text; }
            set { txtConfigurationName.Text = value; }
        }

        private void InitializeComponent()
        {
            lblName = new Label();
            txtConfigurationName = new TextBox();
            btnSave = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblName.AutoSize = true;
            lblName.Location = new Point(12, 18);
            lblName.Text = "Configuration name:";
            txtConfigurationName.Location = new Point(130, 15);
            txtConfigurationName.Size = new Size(220, 20);
            txtConfigurationName.Name = "txtConfigurationName";
            btnSave.Location = new Point(194, 50);
            btnSave.Size = new Size(75, 25);
            btnSave.Name = "btnSave";
            btnSave.Text = "&Save";
            btnSave.Click += BtnSaveClick;
            btnCancel.Location = new Point(275, 50);
            btnCancel.Size = new Size(75, 25);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "&Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new Size(364, 87);
            Controls.Add(lblName);
            Controls.Add(txtConfigurationName);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            Name = "frmSaveAsDialog";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            string name = txtConfigurationName.Text.Trim();
            // For example, "  " trims to empty and is refused, and "run/1" is refused because of
            // its slash.
            if (name == string.Empty || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                SHMessageBox.Show("Please enter a valid configuration name.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                txtConfigurationName.Focus();
                return;
            }

            // With StrFilePath "C:\Conf\" and name "A", the file checked is C:\Conf\A plus "." and
            // SYSCONF_EXT, so StrFilePath needs its trailing separator; answering No keeps the
            // dialog open.
            if (File.Exists(StrFilePath + name + "." + ConfigFileFinder.SYSCONF_EXT) &&
                SHMessageBox.Show("The configuration '" + name + "' already exists. Do you want to replace it?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question) != DialogResult.Yes)
            {
                txtConfigurationName.Focus();
                return;
            }

            // Both names are set only after every check passes.
            ConfigUtils.LastSavedConfig = name;
            ((frmCreateNew)TheMainForm.ActiveMdiChild).SaveAsFileName = name;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
