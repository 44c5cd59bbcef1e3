/*
 * Gives the application's forms shared load styling, status bar cleanup on close, context help,
 * and control of the main form's Run Table and Project ribbon buttons. OnGotFocus reads the active
 * MDI child's Name and hands off to the static ribbon helpers. LockRuntableViewControls then ends
 * by calling EnableEditDeleteOnRuntable or EnableRuntableButtons, so the last helper to run sets
 * the final button state. Named ribbon lookups use string keys on frmCoreMain.rbnCoreMain, so
 * renamed tabs, groups or items must be renamed here too. OnHelpRequested picks help topics from
 * form names, open dialogs and the selected ribbon tab.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BusinessLayer;

namespace CoreMain.Controls
{
    /// <summary>
    /// Extends CustomUIControls.SHForms; the Run Table helpers are static and take the main form as
    /// an argument, so they need no SHForms instance to run.
    /// </summary>
    public class SHForms : CustomUIControls.SHForms
    {
        /// <summary>
        /// On load
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(System.EventArgs e)
        {
            // BackgroundColor is assigned before base.OnLoad, so the base load already sees the
            // inner form colour when it runs.
            try
            {
                //Set color for inner form
                this.BackgroundColor = Color.FromArgb(234, 241, 250);

                //Call base function
                base.OnLoad(e);

                //Handle for mdi form
                if (this.IsMdiChild == true)
                {
                    //Remove Title bar of form
                    this.ControlBox = false;
                    // Only MDI children lose the control box and border; top-level forms and
                    // dialogs keep their title bar.
                    this.FormBorderStyle = FormBorderStyle.None;
                }
            }
            catch (Exception ex)
            {
                // Nothing is logged or shown here: any exception during load in a form derived
                // from this class ends the whole application.
                Application.Exit();
            }
        }

        /// <summary>
        /// On Form Closed
        /// </summary>
        /// <param name="e">FormClosedEventArgs</param>
        protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
        {
            // The status bar work is guarded and base.OnFormClosed sits after the catch, so the
            // base close handling runs even if the lookup, the cast or RemoveFromStatusBar throws.
            try
            {
                //Get instance of active form
                SHForms theForm = FormFactory.ShowUserControl(Name);

                //Get form text
                string strFormText = string.Empty;
                // A null result leaves strFormText empty, which skips the status bar removal
                // below; whitespace-only text is skipped the same way through Trim.
                if (theForm != null)
                    strFormText = theForm.Text;

                //Remove status bar of form
                if (strFormText.Trim() != string.Empty && this.Parent != null && this.Parent.Parent != null)
                {
                    // For an MDI child, Parent is the MdiClient and Parent.Parent is the MDI
                    // container, so this cast requires that container to be frmCoreMain; any other
                    // type throws InvalidCastException, which the catch logs and shows.
                    frmCoreMain theMain = (frmCoreMain)this.Parent.Parent;
                    theMain.RemoveFromStatusBar(strFormText);
                }
            }
            catch (Exception ex)
            {
                //Write Error to error log file
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                // The error goes both to the log file and to the user, with FormFactory.PrjName as
                // the caption, and closing then continues with the base call.
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Information);
            }

            //Call base function
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Find frmCoreMain from Current View
        /// </summary>
        /// <returns>Main form</returns>
        private frmCoreMain FindfrmCoreMain()
        {
            //Find the main form
            frmCoreMain theMainForm = frmCoreMain.Instance;
            // Returns the static frmCoreMain.Instance rather than walking the parent chain, so it
            // gives the same main form whichever form calls it.
            return theMainForm;
        }

        /// <summary>
        /// On Got Focus
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnGotFocus(System.EventArgs e)
        {            
            // The ribbon state follows the active MDI child's Name. frmRunTable calls
            // LockRuntableViewControls(true, false), which disables everything and then, when the
            // main form's active child is also frmRunTable, re-enables save, preview, export and
            // sample buttons through EnableRuntableButtons(false). Any unlisted child disables all
            // Run Table buttons.
            frmCoreMain theMainForm = null;
            try
            {
                //Get the main form
                theMainForm = FindfrmCoreMain();

                //Handle for Runtable view Buttons
                if (this.ActiveMdiChild == null)
                {
                    // With no active child, only the form named frmCoreMain changes the ribbon;
                    // any other form without an active child leaves the buttons as they are.
                    if (this.Name == "frmCoreMain")
                    {
                        theMainForm = FindfrmCoreMain();

                        //Lock all Runtable views control
                        SHForms.LockRuntableViewControls(theMainForm, false, true);

                    }

                }
                else if (String.Compare(this.ActiveMdiChild.Name, "frmRunTable", StringComparison.OrdinalIgnoreCase) == 0)
                {
                        //Unlock all Runtable views control
                        SHForms.LockRuntableViewControls(theMainForm, true, false);

                }
                else if (String.Compare(this.ActiveMdiChild.Name, "frmViewRunTable", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The as-cast yields null if a child named frmViewRunTable is of another type,
                    // and that null case goes to the else branch, which enables edit, delete and
                    // open.
                    frmViewRunTable theRuntable = this.ActiveMdiChild as frmViewRunTable;

                    // One row or fewer is treated as an empty grid, as the trailing comment says.
                    // The (true, true) call disables every Run Table button, but when the main
                    // form's active child is frmViewRunTable it ends by re-enabling edit and
                    // delete. The three lines after it therefore switch edit, delete and open off
                    // again, leaving the whole group disabled.
                    if (theRuntable != null && theRuntable.flxgrdProjectDetails.Rows.Count <= 1)//case no data inside mean that runtable selected from project
                    {
                        //Unlock all Runtable views control
                        SHForms.LockRuntableViewControls(theMainForm, true, true);

                        //disable edit delete for preview
                        theMainForm.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = false;
                        theMainForm.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = false;
                        theMainForm.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butOpen"].Enabled = false;
                        
                    }
                    else
                    {
                        // With rows present, edit, delete and open are enabled first.
                        // LockRuntableViewControls(false, false) then turns delete and edit on and
                        // the save, preview, export and sample buttons off. When the main form's
                        // active child is frmViewRunTable, it finishes in
                        // EnableEditDeleteOnRuntable with that same result.
                        theMainForm.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = true;
                        theMainForm.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = true;
                        theMainForm.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butOpen"].Enabled = true;
                        // butOpen is not touched by LockRuntableViewControls or the helpers it
                        // calls, so the true set just above remains in effect.
                        SHForms.LockRuntableViewControls(theMainForm, false, false);
                    }

                }
                else
                {
                    //Lock all Runtable views control
                    SHForms.LockRuntableViewControls(theMainForm, false, true);

                } // if
                // base.OnGotFocus runs only if the ribbon update succeeds; an exception skips it
                // and goes straight to the catch.
                base.OnGotFocus(e);
            }
            catch (Exception ex)
            {               
                // After logging, only the form named frmCoreMain falls back to disabling every Run
                // Table button. For other forms, the ribbon keeps whatever mix of states the
                // interrupted update had reached.
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                if (this.Name == "frmCoreMain")
                {
                    theMainForm = FindfrmCoreMain();

                    //Lock all Runtable views control
                    SHForms.LockRuntableViewControls(theMainForm, false, true);

                }
            }            
        }

        /// <summary>
        /// With bLockAll true, every Run Table button is disabled whatever bLock is. With bLockAll
        /// false and bLock true, everything also ends disabled, because the if (bLock) block clears
        /// the buttons that were set to bLock. bLock false enables delete and edit and disables the
        /// rest. The closing check on the main form's active child can override all of this:
        /// frmViewRunTable ends in EnableEditDeleteOnRuntable, frmRunTable in
        /// EnableRuntableButtons(false).
        /// </summary>
        public static void LockRuntableViewControls(frmCoreMain thefrmCoreMain, bool bLock, bool bLockAll)
        {
            //Lock/UnLock all Runtable views control
            if (bLockAll == false)
            {
                //Manage Delete button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = !bLock;
                // Delete and edit take the inverse of bLock, while the save, preview, export and
                // sample buttons below take bLock itself.
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = !bLock;

                //Manage Save button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = bLock;
                //Manage SaveAs button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = bLock;

                //Manage Preview buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = bLock;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = bLock;

                //Manage Import Export buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = bLock;

                //Manage Add Samples button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = bLock;

                //Manage Select Vial button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = bLock;

                //Manage Submit button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = bLock;


                //new for custom tray and vial
                if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
                {
                    // Only the first item of each group at index 5 or beyond is switched. For a
                    // tab with 7 groups, the first items of groups 5 and 6 change; with 5 or fewer
                    // groups the loop body never runs.
                    for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                    {
                        // Items[0] is read with no count check, so each trailing group is expected
                        // to hold at least one item.
                        thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = bLock;
                    }
                }



                // Reached only when bLock is true; it overwrites every true just set above with
                // false. In this branch, therefore, only delete and edit can end up enabled, and
                // only when bLock is false.
                if (bLock)
                {
                    //Manage Save button
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = false;
                    //Manage SaveAs button
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = false;

                    //Manage Preview buttons
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = false;
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = false;

                    //Manage Import Export buttons
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = false;

                    //Manage Add Samples button
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = false;

                    //Manage Select Vial button
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = false;

                    //Manage Submit button
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = false;

                    //new for custom tray and vial
                    if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
                    {
                        for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                        {
                            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = false;
                        }
                    }

                }

            }
            else
            {
                //Manage Delete button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = false;

                //Manage Save button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = false;
                //Manage SaveAs button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = false;
                //Manage Edit button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = false;


                //Manage Preview buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = false;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = false;

                //Manage Import Export buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = false;

                //Manage Add Samples button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = false;

                //Manage Select Vial button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = false;

                //Manage Submit button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = false;

            
                //new for custom tray and vial
                if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
                {
                    // Unlike the bLockAll false branch, the trailing groups' first items are
                    // always disabled here, whatever bLock is.
                    for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                    {
                        thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = false;
                    }
                }

            }

            //Manage Create and open button
            if (thefrmCoreMain.ActiveMdiChild != null && String.Compare(thefrmCoreMain.ActiveMdiChild.Name, "frmViewRunTable", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Because of this call and the return, a frmViewRunTable child always ends with
                // delete and edit enabled and every other button EnableEditDeleteOnRuntable
                // handles disabled, regardless of bLock and bLockAll.
                EnableEditDeleteOnRuntable(thefrmCoreMain);
                return;
            }
            else if (thefrmCoreMain.ActiveMdiChild != null && String.Compare(thefrmCoreMain.ActiveMdiChild.Name, "frmRunTable", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // For frmRunTable the final state has save, save as, preview, print, export,
                // sample and trailing-group buttons enabled, with delete and edit disabled. Any
                // other active child, or none, keeps the state set above.
                EnableRuntableButtons(thefrmCoreMain, false);
            }

        }

        /// <summary>
        /// isNew true disables every Run Table button this helper handles. isNew false disables
        /// delete and edit and enables the rest, including the first item of each group from index
        /// 5 onward; butOpen is not changed in either case.
        /// </summary>
        public static void EnableRuntableButtons(frmCoreMain thefrmCoreMain, bool isNew)
        {

            //Enable/Disable runtable buttons
            if (isNew)
            {
                //Manage Delete button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = false;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = false;

                //Manage Save button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = false;
                //Manage SaveAs button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = false;

                //Manage Preview buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = false;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = false;

                //Manage Import Export buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = false;

                //Manage Add Samples button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = false;

                //Manage Select Vial button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = false;

                //Manage Submit button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = false;


                //new for custom tray and vial
                if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
                {
                    // Same index rule as LockRuntableViewControls: only the first item of each
                    // group from index 5 onward is changed.
                    for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                    {
                        thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = false;
                    }
                }
            }
            else
            {
                //Manage Delete button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = false;
                //Manage Save button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = true;
                //Manage SaveAs button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = true;
                //Manage Edit button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = false;

                //Manage Preview buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = true;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = true;

                //Manage Import Export buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = true;

                //Manage Add Samples button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = true;

                //Manage Select Vial button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = true;

                //Manage Submit button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = true;

                //new for custom tray and vial
                if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
                {
                    for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                    {
                        thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = true;
                    }
                }

            }

        }

        /// <summary>
        /// Eanble disable all on save.
        /// </summary>
        /// <param name="thefrmCoreMain">core main</param>
        /// <param name="enable">enable</param>
        public static void EnableAllOnRuntableSave(frmCoreMain thefrmCoreMain, bool enable)
        {
            //Manage Delete button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = enable;
            // Delete, edit and every button below receive the same enable value, with none of the
            // per-button exceptions the other helpers make; butOpen is left as it is.
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = enable;

            //Manage Save button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = enable;
            //Manage SaveAs button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = enable;

            //Manage Preview buttons
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = enable;
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = enable;

            //Manage Import Export buttons
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = enable;

            //Manage Add Samples button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = enable;

            //Manage Select Vial button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = enable;

            //Manage Submit button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = enable;


            //new for custom tray and vial
            if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
            {
                // With enable false this also disables the trailing groups' first items, so they
                // follow the rest of the tab.
                for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                {
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = enable;
                }
            }




        }


        /// <summary>
        /// Enable only edit delete on runtable.
        /// </summary>
        /// <param name="thefrmCoreMain">core main</param>
        public static void EnableEditDeleteOnRuntable(frmCoreMain thefrmCoreMain)
        {
            //Enable Delete button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = true;
            // Delete and edit are the only buttons turned on; every other button here, including
            // the trailing groups' first items, is turned off. LockRuntableViewControls calls this
            // as its last step when frmViewRunTable is active.
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = true;

            //Disable Save button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveRunTable"].Enabled = false;
            //Disable SaveAs button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butSaveAsRunTable"].Enabled = false;

            //Disable Preview buttons
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPreviewRunTable"].Enabled = false;
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntablePreview"].Items["butPrintRunTable"].Enabled = false;

            //Disable Import Export buttons
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableImpExp"].Items["butRuntableExport"].Enabled = false;

            //Manage Add Samples button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butAddSamples"].Enabled = false;

            //Manage Select Vial button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSelectVial"].Enabled = false;

            //Manage Submit button
            thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRuntableSamples"].Items["butSubmit"].Enabled = false;


            //new for custom tray and vial
            if (thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count > 5)
            {
                for (int i = 5; i < thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups.Count; i++)
                {
                    thefrmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Groups[i].Items[0].Enabled = false;
                }
            }



        }

        /// <summary>
        /// Lock/UnLock all Projects views control
        /// </summary>
        /// <param name="thefrmCoreMain"></param>
        /// <param name="bLock"></param>
        public void LockProjectsControls(frmCoreMain thefrmCoreMain, bool bLock, bool bLockAll)
        {
            //Lock/UnLock all Projects views control
            if (bLockAll == false)
            {
                //Manage CreateProject button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butCreateProject"].Enabled = !bLock;
                //Manage OpenProject button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butOpenProject1"].Enabled = !bLock;
                //Manage Save As button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butSaveAs"].Enabled = !bLock;
                //Manage Edit and Delete buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butEdit"].Enabled = !bLock;
                // In this branch create, open, save as, edit and delete all take !bLock, while
                // copy and paste keep their current state. Unlike the Run Table helpers, this is
                // an instance method, so it needs an SHForms instance to call.
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butDelete"].Enabled = !bLock;
            }
            else
            {
                //Manage CreateProject button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butCreateProject"].Enabled = false;
                //Manage OpenProject button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butOpenProject1"].Enabled = false;
                //Manage Save As button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butSaveAs"].Enabled = false;
                //Manage Edit and Delete buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butEdit"].Enabled = false;
                // bLockAll true ignores bLock and disables the five project buttons together with
                // copy and paste.
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butDelete"].Enabled = false;

                //Manage Copy/Paste buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpCopyPast"].Items["butCopy"].Enabled = false;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpCopyPast"].Items["butPaste"].Enabled = false;
            }
        }

        /// <summary>
        /// Lock Project Delete And Rename in treeview menu
        /// </summary>
        /// <param name="thefrmCoreMain"></param>
        /// <param name="bLock"></param>
        /// <param name="isActiveProjectSameWithSelProject"></param>
        /// <param name="theContextMenu"></param>
        public void LockProjectDeleteAndRename(frmCoreMain thefrmCoreMain, bool bLock, bool isActiveProjectSameWithSelProject, ContextMenu theContextMenu)
        {
            // When the selected project is the active one, save as moves opposite to edit and
            // delete. For example, bLock true disables edit, delete and the Rename and Delete menu
            // items, and enables save as on both the ribbon and the menu.
            if (isActiveProjectSameWithSelProject == true)
            {
                //Manage Edit and Delete buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butEdit"].Enabled = !bLock;
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butDelete"].Enabled = !bLock;
                //Manage Save As button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butSaveAs"].Enabled = bLock;

                // The context menu mirrors the ribbon: Rename follows edit, Delete follows delete,
                // and Save As follows save as. Items are looked up by Name key, so the menu must
                // be built with exactly these names.
                theContextMenu.MenuItems["Rename"].Enabled = !bLock;
                theContextMenu.MenuItems["Delete"].Enabled = !bLock;
                theContextMenu.MenuItems["Save As"].Enabled = bLock;
            }
            else
            {
                //Manage Edit and Delete buttons
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butEdit"].Enabled = !bLock;
                // Here the ribbon buttons and menu items all take !bLock together; bLock false
                // enables edit, delete, save as, Rename, Delete and Save As.
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butDelete"].Enabled = !bLock;
                //Manage Save As button
                thefrmCoreMain.rbnCoreMain.Tabs["rbnTabProject"].Groups["rbnGrpProject"].Items["butSaveAs"].Enabled = !bLock;
                theContextMenu.MenuItems["Rename"].Enabled = !bLock;
                theContextMenu.MenuItems["Delete"].Enabled = !bLock;
                theContextMenu.MenuItems["Save As"].Enabled = !bLock;
            }
        }

        /// <summary>
        /// On Help Requested
        /// </summary>
        /// <param name="hevent">HelpEventArgs</param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {            
            // Help is chosen in three stages. First a switch on the active child's Name, or this
            // form's own Name when no child is active. Then checks for dialogs open anywhere in
            // the application. Then, if neither stage set bFormHelp, the selected tab of the main
            // ribbon. Each stage calls Utils.ShowHelp, so one request can open more than one
            // topic. An exception is only logged, and it skips base.OnHelpRequested.
            try
            {
                //Check form is opened
                bool bFormHelp = false;

                //For MDI-Children Form, or the form itself when no child is active
                switch (this.ActiveMdiChild == null ? this.Name : this.ActiveMdiChild.Name)
                {
                    // for none sub forms but have parent.
                    case "frmViewProjects":
                        // Project help is shown only when no frmCreateProject window is open. The
                        // flag is set either way, so the tab-based fallback does not run for this
                        // form.
                        if (Application.OpenForms["frmCreateProject"] == null)
                        {
                            Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpProject);// Form
                        }
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmCreateProject":
                        // When the name came from ActiveMdiChild, this.Text is the caption of this
                        // parent form, not of the child.
                        if (this.Text == "Create Project")
                        {
                            Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpCreateProject);// Form
                        }
                        else
                        {
                            // The rename case reads the caption of the open frmCreateProject from
                            // Application.OpenForms instead. If neither rename nor Save As Project
                            // matches, no topic is shown here, but the flag is still set.
                            Form f = System.Windows.Forms.Application.OpenForms["frmCreateProject"];
                            if (f != null && f.Text == "Rename Project")
                            {
                                Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpRenameProject);// Form
                            }
                            else if (this.Text == "Save As Project")
                            {
                                Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpSaveAsProject);// Form
                            }
                        }
                        //Change flag
                        bFormHelp = true;
                        break;                                 

                    // The named cases from here on each map one form name to one help topic and
                    // set the flag that stops the tab fallback.
                    case "frmErrorViewer":                            
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpStatusError);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmPerformanceCounter":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpPerformanceCounter);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmExportRuntableMapping":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpExportMapping);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmImportRuntableMapping":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpImportMapping);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmQueue":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpQueue);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmRunTable":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpRuntable);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    // When frmRunTableCreateDialog, frmVialPositionDialog or a mapping form is the
                    // active child, it is also in Application.OpenForms, so the checks after the
                    // switch request the same topic again. frmSaveAsRunTableDailog gets a second,
                    // different dialog topic.
                    case "frmRunTableCreateDialog":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpCreateRuntable);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmSaveAsRunTableDailog":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpSaveAsRuntable);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmVialPositionDialog":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpVialPosition);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    case "frmViewRunTable":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpViewRuntable);// Form
                        //Change flag
                        bFormHelp = true;
                        break;
                    case "frmPreviewRuntable":
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpPreviewRuntable);// Form
                        //Change flag
                        bFormHelp = true;
                        break;

                    // The default shows main help but leaves bFormHelp false. Unless one of the
                    // open-dialog checks sets the flag, the tab-based lookup below still runs and
                    // requests a second topic.
                    default:
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpMain);// Form
                        break;
                }
                
                // for none parents for showing.
                if (Application.OpenForms["frmSaveAsRunTableDailog"] != null)
                {
                    // These open-dialog checks run after the switch whatever case it took. With a
                    // save-as dialog open over frmRunTable, for example, both the run table topic
                    // and the dialog topic are requested.
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpSaveAsRuntableDialog);// Form
                    //Change flag
                    bFormHelp = true;
                }

                // Each check stands alone, so several open dialogs each add their own help call,
                // in this fixed order.
                if (Application.OpenForms["frmImportRuntableMapping"] != null)
                {
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpImportMapping);// Form
                    //Change flag
                    bFormHelp = true;
                }

                if (Application.OpenForms["frmExportRuntableMapping"] != null)
                {
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpExportMapping);// Form
                    //Change flag
                    bFormHelp = true;
                }

                if (Application.OpenForms["frmVialPositionDialog"] != null)
                {
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpVialPosition);// Form
                    //Change flag
                    bFormHelp = true;
                }

                if (Application.OpenForms["frmRunTableCreateDialog"] != null)
                {
                    Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpCreateRuntable);// Form
                    //Change flag
                    bFormHelp = true;
                }

                //For Tab pages
                if (bFormHelp == false)
                {
                    //Tab pages
                    frmCoreMain theForm = FindfrmCoreMain();

                    // Tabs are tested in a fixed order and the first selected one decides the
                    // topic. The Run Table tab maps to the create-runtable topic; if no listed tab
                    // is selected, main help is shown.
                    if (theForm.rbnCoreMain.Tabs["rbnTabProject"].Selected)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpProject);
                    }
                    else if (theForm.rbnCoreMain.Tabs["rbnTabMethod"].Selected)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpMethod);
                    }
                    else if (theForm.rbnCoreMain.Tabs["rbnTabRunTable"].Selected)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpCreateRuntable);
                    }
                    else if (theForm.rbnCoreMain.Tabs["rbnTabDirectControl"].Selected)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpDirectControl);
                    }
                    else if (theForm.rbnCoreMain.Tabs["rbnStatus"].Selected)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpStatus);
                    }
                    else if (theForm.rbnCoreMain.Tabs["rbnDiagnostics"].Selected)
                    {
                        // The diagnostics tab shares its help topic with the frmPerformanceCounter
                        // form case above.
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpPerformanceCounter);
                    }
                    else if (theForm.rbnCoreMain.Tabs["rbnTabQueue"].Selected)
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpQueueTab);
                    }
                    else
                    {
                        Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.HelpMain);// Form
                    }
                }

                //Calling base
                base.OnHelpRequested(hevent);
            }
            catch (Exception ex)
            {
                //Write Error to error log file
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
            }
        }
    }
}
