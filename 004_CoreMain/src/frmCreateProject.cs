/*
 * Checks a project name and, depending on the dialog title, creates, renames or copies a folder
 * under the project root. It then makes sure the Methods, Runtables and Results subfolders exist.
 * ProjectName both pre-fills the text box and names the source folder for rename and copy, and
 * after a successful OK it holds the new name. Any exception is logged and shown, and the dialog
 * then stays open.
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
    /// Asks for a project name. With the title "Create Project" (the default) it creates the
    /// project folder under ProjectRoot with its Methods, Runtables and Results subfolders; with
    /// "Rename Project" it renames the folder of ProjectName; with "Save As" it copies the folder of
    /// ProjectName with all its files under the new name. An open project view reloads its tree.
    /// </summary>
    public class frmCreateProject : Controls.SHForms
    {
        private Label lblName;
        private TextBox txtProjectName;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// This is the source folder for rename and copy until OK succeeds. It is never null,
        /// because the setter maps null to an empty string.
        /// </summary>
        private string projectName = string.Empty;

        public frmCreateProject()
        {
            InitializeComponent();
        }

        /// <summary>The project renamed or saved as; the name suggested when the dialog opens.</summary>
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                projectName = value ?? string.Empty;
                txtProjectName.Text = projectName;
            }
        }

        private void InitializeComponent()
        {
            lblName = new Label();
            txtProjectName = new TextBox();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblName.AutoSize = true;
            lblName.Location = new Point(12, 18);
            lblName.Text = "Project name:";
            txtProjectName.Location = new Point(100, 15);
            txtProjectName.Size = new Size(250, 20);
            txtProjectName.Name = "txtProjectName";
            btnOk.Location = new Point(194, 50);
            btnOk.Size = new Size(75, 25);
            btnOk.Name = "btnOk";
            btnOk.Text = "&OK";
            btnOk.Click += BtnOkClick;
            btnCancel.Location = new Point(275, 50);
            btnCancel.Size = new Size(75, 25);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "&Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(364, 87);
            Controls.Add(lblName);
            Controls.Add(txtProjectName);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Name = "frmCreateProject";
            Text = "Create Project";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            try
            {
                string name = txtProjectName.Text.Trim();
                // The name is trimmed first, so "  A  " becomes "A". Empty names and names with
                // path or wildcard characters are refused before anything touches the disk.
                if (name == string.Empty || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
                {
                    SHMessageBox.Show("Please enter a valid project name.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                    txtProjectName.Focus();
                    return;
                }

                string root = Utils.ProjectLocation();
                string target = root + name;
                // An existing target is refused in every mode, so neither Move nor the copy ever
                // meets a folder that is already there.
                if (Directory.Exists(target))
                {
                    SHMessageBox.Show("The project '" + name + "' already exists.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                    txtProjectName.Focus();
                    return;
                }

                // The mode is chosen by exact comparison with the title. Any title other than the
                // rename and save-as ones creates a new, empty folder.
                if (Text == "Rename Project")
                {
                    Directory.Move(root + projectName, target);
                }
                else if (Text == "Save As" || Text == "Save As Project")
                {
                    CopyFolder(root + projectName, target);
                }
                else
                {
                    Directory.CreateDirectory(target);
                }
                // This runs in all three modes. CreateDirectory does nothing for a folder that
                // already exists, so a renamed or copied project keeps its subfolders' contents.
                foreach (string subFolder in new[] { "Methods", "Runtables", "Results" })
                    Directory.CreateDirectory(target + Path.DirectorySeparatorChar + subFolder);

                // The field is updated only after the disk work succeeded, so callers that read
                // ProjectName after DialogResult OK get the new name.
                projectName = name;
                var viewProjects = Application.OpenForms["frmViewProjects"] as frmViewProjects;
                if (viewProjects != null && viewProjects.TheProjectTreePopulation != null)
                    viewProjects.NewProjectName = name;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        private static void CopyFolder(string source, string target)
        {
            // The copy is recursive: first the files of this level, then each subfolder under the
            // same name in the target. File.Copy does not overwrite, and the target is always new
            // here.
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(source))
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
        }
    }
}
