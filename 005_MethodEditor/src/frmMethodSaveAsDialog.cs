/*
 * Collects and checks a method name and hands it to the editor in theMethodEditor. Load prefills
 * the box from the editor. ButSaveClick validates the trimmed text, asks before replacing an
 * existing file, then sets the editor's SaveAsMethodName and closes with OK. The caller is
 * expected to set theMethodEditor and strFilePath before showing the dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CustomUIControls;

namespace MethodEditor
{
    /// <summary>
    /// Asks for a method name and saves the editor's method under it in the project's Methods
    /// folder (strFilePath), through the editor's SaveAsMethodName, after confirming an overwrite.
    /// The caller reads the name back from the "texMethod" box after an OK result.
    /// </summary>
    public class frmMethodSaveAsDialog : MethodEditor.Controls.SHForms
    {
        private SHLabel lblMethod;
        private SHTextBox texMethod;
        private SHButton butSave;
        private SHButton butCancel;

        /// <summary>The editor whose method is saved.</summary>
        public frmMethodEditor theMethodEditor;

        /// <summary>The Methods folder, ending with a separator.</summary>
        public string strFilePath = string.Empty;

        public frmMethodSaveAsDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblMethod = new SHLabel();
            texMethod = new SHTextBox();
            butSave = new SHButton();
            butCancel = new SHButton();
            SuspendLayout();
            lblMethod.AutoSize = true;
            lblMethod.Location = new Point(20, 26);
            lblMethod.Name = "lblMethod";
            lblMethod.Text = "Method name:";
            lblMethod.TextDetached = true;
            texMethod.Location = new Point(120, 23);
            texMethod.Name = "texMethod";
            texMethod.Size = new Size(210, 21);
            texMethod.TabIndex = 1;
            butSave.Location = new Point(174, 62);
            butSave.Name = "butSave";
            butSave.Size = new Size(75, 23);
            butSave.TabIndex = 2;
            butSave.Text = "&Save";
            butSave.Click += ButSaveClick;
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(255, 62);
            butCancel.Name = "butCancel";
            butCancel.Size = new Size(75, 23);
            butCancel.TabIndex = 3;
            butCancel.Text = "&Cancel";
            AcceptButton = butSave;
            CancelButton = butCancel;
            ClientSize = new Size(350, 100);
            Controls.Add(lblMethod);
            Controls.Add(texMethod);
            Controls.Add(butSave);
            Controls.Add(butCancel);
            Font = new Font("Tahoma", 8.5F);
            Name = "frmMethodSaveAsDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Save As";
            Load += FrmMethodSaveAsDialogLoad;
            ResumeLayout(false);
            PerformLayout();
        }

        private void FrmMethodSaveAsDialogLoad(object sender, EventArgs e)
        {
            // The editor's current name is offered, so Save As starts from it.
            if (theMethodEditor != null)
                texMethod.Text = theMethodEditor.SaveAsMethodName;
        }

        private void ButSaveClick(object sender, EventArgs e)
        {
            // Trimmed first, so a name made only of spaces counts as empty and gets its own
            // message.
            string name = texMethod.Text.Trim();
            if (name == string.Empty)
            {
                SHMessageBox.Show("Please enter a method name.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                texMethod.Focus();
                return;
            }
            // The dot is refused too, so "Mix.2" is rejected; the file name gets its extension
            // only when joined with SYSMETHODEXT below.
            if (name.IndexOfAny(new[] { '*', ':', '/', '\\', '?', '.' }) >= 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                SHMessageBox.Show("Special characters like *,:,/,\\,?,. are not allowed in method name.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                texMethod.Focus();
                return;
            }
            // The name is appended directly, so strFilePath must end with a separator; any answer
            // but Yes returns to the box with nothing saved.
            if (File.Exists(strFilePath + name + "." + frmMethodEditor.SYSMETHODEXT) &&
                SHMessageBox.Show(name + " already exists, do you want to replace it?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question) != DialogResult.Yes)
            {
                texMethod.Focus();
                return;
            }

            // Writing the trimmed name back means a caller reading texMethod after OK sees the
            // name actually used.
            texMethod.Text = name;
            // Setting the name saves the method under it.
            theMethodEditor.SaveAsMethodName = name;
            // OK is set only after the editor has taken the name.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
