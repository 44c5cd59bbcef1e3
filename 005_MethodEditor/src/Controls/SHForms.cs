/*
 * Specializes the shared form base for the method editor so that each window sets its background
 * colour, keeps the main window's ribbon File tab in step with the active MDI child, clears its
 * status-bar panel when it closes, and opens the matching help topic. OnGotFocus uses
 * FindMethodEditorMain to reach the main window from the form itself or from a child form. It then
 * hands the ribbon to LockViewControls, which maps two flags onto the Enabled state of the File
 * tab items. Ribbon items are looked up by fixed tab, group and item keys, so renaming any of them
 * in the designer must be matched here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BusinessLayer;
using System.Resources;

namespace MethodEditor.Controls
{
    public class SHForms : CustomUIControls.SHForms
    {
        #region Event Handlers
        /// <summary>
        /// The colour is assigned before base.OnLoad runs, so any base handling during load already
        /// sees the light blue value.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                //Set the background color to light blue.
                this.BackgroundColor = Color.FromArgb(234, 241, 250);

                base.OnLoad(e);

            }
            catch (System.Exception)
            {
                throw;
            }

        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            try
            {
                // The base close handling runs first, and the status-bar clean-up below follows
                // it.
                base.OnFormClosed(e);
                SHForms theSHForms = null;
                // Get Panel Name from FormFactory
                theSHForms = FormFactory.ShowUserControl(this.Name);

                string strPanelName = string.Empty;

                // Get PanelName
                if (theSHForms != null)
                {
                    strPanelName = theSHForms.Text;
                }

                // Parent.Parent is expected to be MethodEditorMain; the cast on the next line
                // throws InvalidCastException if the grandparent is any other control, and the
                // catch rethrows it.
                if (strPanelName.Trim() != string.Empty && this.Parent != null && this.Parent.Parent != null)
                {
                    MethodEditorMain theMethodEditorMain = (MethodEditorMain)this.Parent.Parent;
                    theMethodEditorMain.RemoveFromStatusBar(strPanelName.Trim());
                    // Disposes the form returned by FormFactory, which need not be this instance,
                    // and does so only when a panel was removed.
                    theSHForms.Dispose();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Recomputes the File tab state each time focus arrives, comparing child names
        /// case-insensitively. With no active child on the main window it passes (false, true),
        /// which turns every File item off. For the editor child it passes (true, false), which
        /// enables Open, Save, Save As, Export, Print and Preview and disables Delete. For the view
        /// child it passes (false, false), which enables only Delete. Any other child gets (false,
        /// true).
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            MethodEditorMain theMethodEditorMain;
            try
            {
                theMethodEditorMain = FindMethodEditorMain();
                // When no child is active and this form is not the main window, the ribbon is left
                // unchanged.
                if (this.ActiveMdiChild == null)
                {
                    if (this.Name == "MethodEditorMain")
                    {
                        theMethodEditorMain = FindMethodEditorMain();
                        LockViewControls(theMethodEditorMain, false, true);
                    }
                }
                else
                {

                    //If the ActiveChild Mdiform is MethodEditor form
                    //then turn on the SaveAs and Save buttons
                    if (String.Compare(this.ActiveMdiChild.Name, "frmMethodEditor", true) == 0)
                    {
                        LockViewControls(theMethodEditorMain, true, false);
                    }
                    else if (String.Compare(this.ActiveMdiChild.Name, "frmViewMethods", true) == 0)
                    {
                        LockViewControls(theMethodEditorMain, false, false);
                    }
                    else
                    {
                        LockViewControls(theMethodEditorMain, false, true);
                    }
                }
            }
            catch (System.Exception theException)
            {
                // Errors are logged rather than rethrown, and the main window then falls back to
                // turning all File items off.
                ErrorLog.WriteErrorToFile(theException);
                if (this.Name == "MethodEditorMain")
                {
                    theMethodEditorMain = FindMethodEditorMain();
                    LockViewControls(theMethodEditorMain, false, true);
                }
            }
            finally
            {
                // The finally block makes sure base focus handling runs whether or not the ribbon
                // update failed.
                base.OnGotFocus(e);
            }

        }
        #endregion

        #region helper Methods for GotFocus event Handlers

        /// <summary>
        /// Checks the form itself, then its parent, then its grandparent, and returns the first
        /// that is a MethodEditorMain; deeper ancestors are not searched.
        /// </summary>
        private MethodEditorMain FindMethodEditorMain()
        {
            MethodEditorMain theMethodEditorMain = null;
            try
            {
                if (this is MethodEditorMain)
                {
                    theMethodEditorMain = (MethodEditorMain)this;
                }
                else if (this.Parent is MethodEditorMain)
                {
                    theMethodEditorMain = (MethodEditorMain)this.Parent;
                }
                else if (this.Parent.Parent is MethodEditorMain)
                {
                    theMethodEditorMain = (MethodEditorMain)this.Parent.Parent;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return theMethodEditorMain;
        }

        /// <summary>
        /// LockViewControls to lock/unlock the save and other controls
        /// </summary>
        public static void LockViewControls(MethodEditorMain theMethodEditorMain, bool bLock, bool bLockAll)
        {
            // With bLockAll false, Delete gets !bLock while Open, Save, Save As, Export, Print and
            // Preview all get bLock. Both Print/Preview branches reduce to bLock because bLockAll
            // is false here. Example: (true, false) turns Delete off and the rest on.
            if (!bLockAll)
            {
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butDelete"].Enabled = !bLock;

                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butOpen"].Enabled = bLock;
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSave"].Enabled = bLock;
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = bLock;
                
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpMethodImpExp"].Items["butMethodExport"].Enabled = bLock;

                if (!bLock)
                {
                    theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpPrintPreview"].Items["butPrint"].Enabled = bLockAll;
                    theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpPrintPreview"].Items["butPreview"].Enabled = bLockAll;
                }
                else
                {
                    theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpPrintPreview"].Items["butPrint"].Enabled = !bLockAll;
                    theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpPrintPreview"].Items["butPreview"].Enabled = !bLockAll;
                }
            }
            else
            {
                // With bLockAll true, Delete, Save, Save As, Open and Export are all disabled and
                // only Print and Preview follow bLock, so (false, true) disables every item
                // handled here.
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butDelete"].Enabled = !bLockAll;
                
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSave"].Enabled = !bLockAll;
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = !bLockAll;
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butOpen"].Enabled = !bLockAll;
                
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpMethodImpExp"].Items["butMethodExport"].Enabled = !bLockAll;
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpPrintPreview"].Items["butPrint"].Enabled = bLock;
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpPrintPreview"].Items["butPreview"].Enabled = bLock;
            }
        }

        #endregion

        #region public void method DisableSaveAndSaveas()
        /// <summary>
        /// Save is enabled when bLock is false and disabled when it is true; Save As ends up
        /// enabled on both branches, since it is set to true when bLock is true and to !false when
        /// bLock is false.
        /// </summary>
        public void DisableSaveAndSaveas(MethodEditorMain theMethodEditorMain, bool bLock)
        {
            try
            {
                theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSave"].Enabled = !bLock;
                if (bLock)
                    theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = bLock;
                else
                    theMethodEditorMain.rbnMethodEditor.Tabs["rbnTabFile"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = !bLock;
            }
            catch (System.Exception)
            {
                throw;
            }

        }
        #endregion

        #region Help Event Handler

        /// <summary>
        /// Maps the form's Name to a help context id, and names not listed show no topic;
        /// base.OnHelpRequested is called afterwards in every case.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            switch (this.Name)
            {
                case "frmMethodEditor":
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HIDH_Method_Editor);
                    break;
                case "frmViewMethods":
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HIDH_View_Methods);
                    break;
                case "frmMethodSaveAsDialog":
                    // The same dialog serves both Save As and Open, and its caption decides which
                    // topic opens, so any caption other than exactly "Save As" gets the Open
                    // topic.
                    if (this.Text == "Save As")
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HIDH_Method_Edit_Dialog_Save_As);
                    }
                    else
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HIDH_Method_Edit_Dialog_Open);
                    }
                    break;
                case "frmPreview":
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HIDH_Print_Preview);
                    break;
                case "MethodEditorMain":
                    // For the main window, help is shown only while the save dialog is open, found
                    // by name in Application.OpenForms; otherwise nothing is shown.
                    if (Application.OpenForms["frmMethodSaveAsDialog"] != null)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HIDH_Method_Edit_Dialog_Save_As);
                    }
                    break;
            }
            base.OnHelpRequested(hevent);
        }
        #endregion

        /// <summary>
        /// Parameterless constructor that adds no setup beyond the base constructor.
        /// </summary>
        public SHForms()
        {
        }

    }
}
