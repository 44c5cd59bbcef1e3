/*
 * Lists the .runtable files of the current project's Runtables folder and opens the chosen one in
 * the run-table window. The folder is read once, when the dialog is built. The Open button and a
 * double-click on the list share one handler.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BusinessLayer;

namespace CoreMain
{
    /// <summary>
    /// Lists the run tables of the current project; Open (or a double-click) opens the chosen one
    /// in the run-table window.
    /// </summary>
    public class frmOpenRuntableDialog : Controls.SHForms
    {
        private ListBox lstRunTables;
        private Button btnOpen;
        private Button btnCancel;

        public frmOpenRuntableDialog()
        {
            lstRunTables = new ListBox { Name = "lstRunTables", Location = new Point(12, 12), Size = new Size(340, 200) };
            btnOpen = new Button { Name = "btnOpen", Text = "&Open", Location = new Point(196, 220), Size = new Size(75, 25) };
            btnCancel = new Button { Name = "btnCancel", Text = "&Cancel", Location = new Point(277, 220), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnOpen.Click += BtnOpenClick;
            lstRunTables.DoubleClick += BtnOpenClick;
            Controls.AddRange(new Control[] { lstRunTables, btnOpen, btnCancel });
            AcceptButton = btnOpen;
            CancelButton = btnCancel;
            ClientSize = new Size(364, 257);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmOpenRuntableDialog";
            Text = "Open Runtable";
            // A missing folder leaves the list empty. Names are shown without their extension and
            // sorted, and the first is preselected so Enter opens it at once.
            string folder = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Runtables";
            if (Directory.Exists(folder))
                lstRunTables.Items.AddRange(Directory.GetFiles(folder, "*.runtable").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).Cast<object>().ToArray());
            if (lstRunTables.Items.Count > 0) lstRunTables.SelectedIndex = 0;
        }

        /// <summary>The run table chosen, without its extension.</summary>
        public string RuntableName
        {
            // With nothing selected, Convert.ToString returns an empty string rather than null.
            get { return Convert.ToString(lstRunTables.SelectedItem); }
        }

        private void BtnOpenClick(object sender, EventArgs e)
        {
            // A double-click with no selection, for example on an empty list, does nothing and
            // keeps the dialog open.
            if (lstRunTables.SelectedItem == null) return;
            var theUI = FormFactory.ShowForms("frmRunTable", frmCoreMain.Instance) as frmRunTable;
            if (theUI != null)
            {
                theUI.SetFormTitle(RuntableName + " - Runtable");
                EnableAllOnRuntableSave(frmCoreMain.Instance, true);
                EnableRuntableButtons(frmCoreMain.Instance, false);
                // Both file properties get the name with its extension added back, so "Run1"
                // becomes "Run1.runtable".
                theUI.EditFileName = RuntableName + ".runtable";
                theUI.EditRuntableName = RuntableName + ".runtable";
            }
            // The dialog closes with OK even when ShowForms did not return a run-table window.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
