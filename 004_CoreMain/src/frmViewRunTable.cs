/*
 * Fills a read-only grid from the *.runtable files of the project's Runtables folder whenever
 * ProjectName is set. It acts on the selected row when the main form's EditEventRunTable or
 * DeleteEventRunTable fires with this window as sender, or when a row is double-clicked. The
 * handlers are attached on Load and removed on FormClosed. Each handler checks the sender because
 * every open view hears the same events. Edit and delete both go through SelectedRunTable and
 * IsCurrentProject before touching anything, and delete then reloads the list from disk.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BusinessLayer;
using CustomUIControls;

namespace CoreMain
{
    /// <summary>
    /// Lists the run tables (name and last change) of a project's Runtables folder. The ribbon's
    /// Edit opens the selected run table in a run-table window and Delete deletes it; both act on
    /// the current project only and only while this window is the active MDI child.
    /// </summary>
    public class frmViewRunTable : Controls.SHForms
    {
        public SHFlexGrid flxgrdProjectDetails;
        private string projectName = string.Empty;
        private string projectSubfolder = string.Empty;

        public frmViewRunTable()
        {
            // The grid is configured between BeginInit and EndInit so its settings apply together;
            // editing is off because rows mirror files on disk and change only through Edit and
            // Delete.
            flxgrdProjectDetails = new SHFlexGrid();
            ((System.ComponentModel.ISupportInitialize)flxgrdProjectDetails).BeginInit();
            flxgrdProjectDetails.Name = "flxgrdProjectDetails";
            flxgrdProjectDetails.Dock = DockStyle.Fill;
            flxgrdProjectDetails.AllowEditing = false;
            flxgrdProjectDetails.ExtendLastCol = true;
            flxgrdProjectDetails.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            flxgrdProjectDetails.DoubleClick += FlxgrdProjectDetailsDoubleClick;
            ((System.ComponentModel.ISupportInitialize)flxgrdProjectDetails).EndInit();
            Controls.Add(flxgrdProjectDetails);
            Name = "frmViewRunTable";
            Text = "View Runtables";
            ClientSize = new Size(600, 400);
            // The main form's events are joined on Load and left on FormClosed, so a closed view
            // is no longer held or called through those events.
            Load += FrmViewRunTableLoad;
            FormClosed += FrmViewRunTableFormClosed;
        }

        /// <summary>The project listed; setting it reloads the list.</summary>
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                // Null becomes empty, and every set reloads the grid, so an empty or whitespace
                // name shows an empty list.
                projectName = value ?? string.Empty;
                RefreshView();
            }
        }

        /// <summary>The folder node clicked ("Runtables", or "" for the project node).</summary>
        public string ProjectSubfolder
        {
            get { return projectSubfolder; }
            // Setting this does not reload the grid; the listing reads the Runtables folder
            // whatever value it holds.
            set { projectSubfolder = value ?? string.Empty; }
        }

        /// <summary>Selects the row of the named run table (with or without its extension).</summary>
        public void SetFocusOnGridRow(string runTableName)
        {
            // The extension is dropped, so "Batch1.runtable" and "Batch1" both match the Name
            // cell, compared ignoring case.
            string name = Path.GetFileNameWithoutExtension(runTableName ?? string.Empty);
            // Row 0 is the header, so the search starts at row 1 and stops at the first match; no
            // match leaves the selection as it was.
            for (int row = 1; row < flxgrdProjectDetails.Rows.Count; row++)
            {
                if (string.Compare(Convert.ToString(flxgrdProjectDetails[row, "Name"]), name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    flxgrdProjectDetails.Select(row, 1);
                    // ShowCell scrolls the grid so the selected row is visible.
                    flxgrdProjectDetails.ShowCell(row, 1);
                    return;
                }
            }
        }

        private void RefreshView()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Last Updated");
            string folder = Utils.ProjectLocation() + projectName + Path.DirectorySeparatorChar + "Runtables";
            // A blank project or missing folder still binds a table with both columns, just
            // without rows.
            if (projectName.Trim() != string.Empty && Directory.Exists(folder))
            {
                // The last write time is stored as formatted text, not as a DateTime value.
                foreach (FileInfo file in new DirectoryInfo(folder).GetFiles("*.runtable"))
                    table.Rows.Add(Path.GetFileNameWithoutExtension(file.Name), file.LastWriteTime.ToString("dd MMM yyyy HH:mm:ss"));
            }
            // Rebinding replaces every row, so any earlier selection is lost.
            flxgrdProjectDetails.DataSource = table;
        }

        private string SelectedRunTable()
        {
            // RowSel is 0 on the header and negative with no selection; those cases and an index
            // past the last row give null, which both callers treat as nothing to do.
            if (flxgrdProjectDetails.RowSel <= 0 || flxgrdProjectDetails.RowSel >= flxgrdProjectDetails.Rows.Count) return null;
            return Convert.ToString(flxgrdProjectDetails[flxgrdProjectDetails.RowSel, "Name"]);
        }

        private bool IsCurrentProject()
        {
            // The trimmed name must equal the current project exactly, case included; on a
            // mismatch the user is warned and false is returned.
            if (projectName.Trim() == Utils.GetCurrentProject()) return true;
            SHMessageBox.Show("Runtables can be opened or deleted from current project only.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            return false;
        }

        private void FrmViewRunTableLoad(object sender, EventArgs e)
        {
            frmCoreMain.Instance.EditEventRunTable += FrmViewRunTableEditEventRunTable;
            frmCoreMain.Instance.DeleteEventRunTable += FrmViewRunTableDeleteEventRunTable;
        }

        private void FrmViewRunTableFormClosed(object sender, FormClosedEventArgs e)
        {
            frmCoreMain.Instance.EditEventRunTable -= FrmViewRunTableEditEventRunTable;
            frmCoreMain.Instance.DeleteEventRunTable -= FrmViewRunTableDeleteEventRunTable;
        }

        private void FlxgrdProjectDetailsDoubleClick(object sender, EventArgs e)
        {
            // Passing this as sender gets past the edit handler's sender check, so a double-click
            // opens the row just as the ribbon's Edit does.
            FrmViewRunTableEditEventRunTable(this, e);
        }

        private void FrmViewRunTableEditEventRunTable(object sender, EventArgs e)
        {
            // Every open view receives the event; only the one passed as sender goes on.
            if (sender != this) return;
            try
            {
                string name = SelectedRunTable();
                if (string.IsNullOrEmpty(name) || !IsCurrentProject()) return;
                // If ShowForms returns something that is not a frmRunTable, the as cast gives null
                // and nothing more is done.
                var theUI = FormFactory.ShowForms("frmRunTable", frmCoreMain.Instance) as frmRunTable;
                if (theUI == null) return;
                theUI.SetFormTitle(name + " - Runtable");
                EnableAllOnRuntableSave(frmCoreMain.Instance, true);
                EnableRuntableButtons(frmCoreMain.Instance, false);
                // The title uses the bare name, while both edit properties take the file name with
                // its .runtable extension.
                theUI.EditFileName = name + ".runtable";
                theUI.EditRuntableName = name + ".runtable";
                theUI.Visible = true;
                theUI.Focus();
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown, and this view stays open.
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        private void FrmViewRunTableDeleteEventRunTable(object sender, EventArgs e)
        {
            if (sender != this) return;
            try
            {
                string name = SelectedRunTable();
                if (string.IsNullOrEmpty(name) || !IsCurrentProject()) return;
                // Only an explicit Yes deletes; any other answer leaves the file alone.
                if (SHMessageBox.Show("Are you sure you want to delete " + name + "?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question) != DialogResult.Yes) return;
                // IsCurrentProject has already matched projectName to the current project, so this
                // is the same path the save dialog builds for that name.
                string path = Utils.ProjectLocation() + projectName.Trim() + Path.DirectorySeparatorChar + "Runtables" + Path.DirectorySeparatorChar + name + ".runtable";
                // A file that is already gone is skipped without a message, and the list is
                // reloaded either way so it matches the folder.
                if (File.Exists(path)) File.Delete(path);
                RefreshView();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }
    }
}
