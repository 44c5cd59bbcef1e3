/*
 * A base form that adjusts the main window's ribbon and toolbar buttons to match whichever child
 * form is active, and handles the status bar and help topics. On focus, LockMainUIControls finds
 * the main form (this form, its parent or its grandparent) and, from the active MDI child's name,
 * calls LockViewControls to enable or disable the delete, activate, edit, save and save-as
 * buttons. On close, it asks FormFactory for a form by this form's Name and removes that form's
 * title from the main form's status bar. Help requests map the form's name, or for the main form
 * its active child or open forms, to a help topic.
 */
using System;
using System.Windows.Forms;
using BusinessLayer;
using CustomUIControls;
using static BusinessLayer.Utils;

namespace CoreConfig.Controls
{
    public class SHForms : CustomUIControls.SHForms
    {
        public SHForms()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // SHForms
            // 
            ClientSize = new System.Drawing.Size(300, 300);
            Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Italic);
            Name = "SHForms";
            ResumeLayout(false);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // The factory lookup is keyed by this form's Name; a null result leaves strTitle
            // empty, so the check below returns early.
            SHForms aForm = FormFactory.ShowUserControl(Name);
            string strTitle = string.Empty;

            if (aForm != null)
            {
                strTitle = aForm.Text;
            }

            // The status bar entry is cleared only when the factory gives back a form with a
            // non-blank title and this form sits two levels below a parent; otherwise the status
            // bar is left as it is.
            if (strTitle.Trim() == string.Empty || Parent == null || Parent.Parent == null)
                return;

            var mainForm = (MainForm)Parent.Parent;
            mainForm.RemoveFromStatusBar(strTitle);
        }

        /// <summary>
        /// Buttons are adjusted before the base class raises GotFocus, so GotFocus handlers see the
        /// updated button states.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            LockMainUIControls();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// With no active MDI child, only the form named MainForm changes anything, and it disables
        /// every button. frmCreateNew enables save and save-as and disables delete, activate and
        /// edit. frmViewConfiguration uses the opposite split when configuration files exist and
        /// disables everything when none do. Any other child disables everything. On an exception
        /// the error is logged, and MainForm falls back to disabling all buttons.
        /// </summary>
        public void LockMainUIControls()
        {
            MainForm theMainForm;

            try
            {
                theMainForm = FindMainForm();

                if (ActiveMdiChild == null)
                {
                    if (Name == "MainForm")
                    {
                        theMainForm = FindMainForm();
                        LockViewControls(theMainForm, false, true);
                    }
                }
                else if (String.Compare(ActiveMdiChild.Name, "frmCreateNew", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    LockViewControls(theMainForm, true, false);
                }
                else if (String.Compare(ActiveMdiChild.Name, "frmViewConfiguration", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Example: with three system configuration files iTotalRows is 3, so bLockAll
                    // is false and delete, activate and edit are enabled while save and save-as
                    // are disabled; with zero files every button is disabled.
                    int iTotalRows = ChkFlexGridRowCount();
                    LockViewControls(theMainForm, false, iTotalRows <= 0);
                }
                else
                {
                    LockViewControls(theMainForm, false, true);
                }
            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
                if (Name == "MainForm")
                {
                    theMainForm = FindMainForm();
                    LockViewControls(theMainForm, false, true);
                }
            }
        }

        /// <summary>
        /// Counts entries in ConfigFileFinder.SystemConfigurationFiles, not rows in a grid, and
        /// creates a new finder on each call.
        /// </summary>
        private int ChkFlexGridRowCount()
        {
            var cFinder = new ConfigFileFinder();
            return cFinder.SystemConfigurationFiles.Length;
        }

        /// <summary>
        /// Checks this form, then its parent, then its grandparent in that order, and returns null
        /// if none of them is a MainForm.
        /// </summary>
        private MainForm FindMainForm()
        {
            MainForm theMainForm = null;

            if (this is MainForm)
            {
                theMainForm = (MainForm)this;
            }
            else if (Parent is MainForm)
            {
                theMainForm = (MainForm)Parent;
            }
            else if (Parent.Parent is MainForm)
            {
                theMainForm = (MainForm)Parent.Parent;
            }
            return theMainForm;
        }

        /// <summary>
        /// bLockAll overrides bLock. When bLockAll is false, bLock splits the buttons into two
        /// opposite groups: delete, activate and edit get !bLock, and save and save-as get bLock.
        /// Ribbon items are looked up by string keys, and the standalone buttons copy the same
        /// states. Activate has only a ribbon item.
        /// </summary>
        private static void LockViewControls(MainForm theMainForm, bool bLock, bool bLockAll)
        {
            if (!bLockAll)
            {
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butDelete"].Enabled = !bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpActive"].Items["butActive"].Enabled = !bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butEdit"].Enabled = !bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSave"].Enabled = bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = bLock;

                theMainForm.butconfigDelete.Enabled = !bLock;
                theMainForm.butconfigSaveAs.Enabled = bLock;
                theMainForm.butConfigEdit.Enabled = !bLock;
                theMainForm.butConfigSave.Enabled = bLock;

            }
            else
            {
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butDelete"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpActive"].Items["butActive"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSave"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butEdit"].Enabled = false;

                theMainForm.butconfigDelete.Enabled = false;
                theMainForm.butconfigSaveAs.Enabled = false;
                theMainForm.butConfigSave.Enabled = false;
                theMainForm.butConfigEdit.Enabled = false;
            }
        }

        /// <summary>
        /// A dialog named here maps straight to its own topic. The main form chooses a topic from
        /// its active child, and shows the main-window topic only when it is the only open form.
        /// Forms with other names show no help here, but the base handler always runs.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            switch (Name)
            {
                case "frmCreateNew":
                    ShowHelp(Handle, SHHelpEnumarator.HelpFileCreateNewDialog);
                    break;
                case "frmViewConfiguration":
                    ShowHelp(Handle, SHHelpEnumarator.HelpFileEditActive);
                    break;
                case "frmSaveAsDialog":
                    ShowHelp(Handle, SHHelpEnumarator.HelpFileSaveAsDialog);
                    break;
                case "MainForm":
                    // The null-conditional checks guard against no active child, and the name
                    // comparisons ignore case.
                    bool bTestSaveAs = ActiveMdiChild?.Name != null && string.Compare(ActiveMdiChild.Name, "frmSaveAsDialog", StringComparison.OrdinalIgnoreCase) == 0;
                    if (bTestSaveAs)
                    {
                        ShowHelp(Handle, SHHelpEnumarator.HelpFileSaveAsDialog);
                    }
                    else if (ActiveMdiChild?.Name != null && string.Compare(ActiveMdiChild.Name, "frmCreateNew", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ShowHelp(Handle, SHHelpEnumarator.HelpFileCreateNewDialog);
                    }
                    else if (ActiveMdiChild?.Name != null && string.Compare(ActiveMdiChild.Name, "frmViewConfiguration", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ShowHelp(Handle, SHHelpEnumarator.HelpFileEditActive);
                    }
                    else if (Application.OpenForms.Count == 1)
                    {
                        ShowHelp(Handle, SHHelpEnumarator.HelpFileMainWindow);
                    }

                    // This check runs after the chain above, so an open frmSaveAsDialog shows the
                    // save-as topic even if another topic was just shown.
                    if (Application.OpenForms["frmSaveAsDialog"] != null)
                    {
                        ShowHelp(Handle, SHHelpEnumarator.HelpFileSaveAsDialog);
                    }

                    break;
            }
            base.OnHelpRequested(hevent);
        }
    }
}
