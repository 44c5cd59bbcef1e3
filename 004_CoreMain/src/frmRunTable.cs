/*
 * Hosts one editable runtable in an MDI child window. The window is a grid whose row 0 is the
 * header and whose last row is a placeholder for new entries; the rows in between are samples,
 * each with a method, a result file name and columns supplied by the configured device drivers.
 * Device run-table info lives in a hashtable keyed by device GUID, and the form shares that
 * hashtable with its RunTableCommonFunctions helper. Cell edits are validated against the row's
 * method file. Saving merges the grid into the runtable XML file, using a temporary copy made when
 * a file is opened, and submitting validates, may save first, asks for vial positions and then
 * hands the table to the queue form. The MDI parent raises its toolbar events to every open
 * runtable form, each handler acts only when it is the sender, and a non-empty FormStatus marks
 * unsaved changes and drives the save prompts.
 */
namespace CoreMain
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using BusinessLayer;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1Input;
    using C1.Win.C1Command;
    using CustomUIControls;
    using CoreMain.InterfaceDefinitions;
    using ArgumentException = System.ArgumentException;
    using DialogResult = System.Windows.Forms.DialogResult;
    using DataRow = System.Data.DataRow;
    using Path = System.IO.Path;

    /// <summary>
    /// Represents a FrmRunTable class
    /// </summary>
    /// <seealso cref="Controls.SHForms" />
    public class frmRunTable : Controls.SHForms
    {
        #region Data members

        #region Private

        /// <summary>
        /// Maps a device GUID string to that device's IRunTableInfo. The load handler hands this
        /// same instance to RunTableCommonFunctions, so entries the helper adds, and the Clear in
        /// ResetControls, are seen both here and in the helper.
        /// </summary>
        private System.Collections.Hashtable theHtiRunTableInfo;
        /// <summary>
        /// Maps a grid row index to the position text built by SelectVialPosition; for example, row
        /// 3 with plate 1 and sample 12 becomes 3 → "1:12". Each call replaces the whole table, and
        /// it is null before the first call.
        /// </summary>
        private Hashtable theSelectedList;
        /// <summary>
        /// Row and column of the cell that last failed validation, or -1 when there is none.
        /// FlxgrdRuntableSelChange clears a recorded error only while this cell still lies inside
        /// the grid.
        /// </summary>
        private int iRowInErr = -1;
        private int iColInErr = -1;
        /// <summary>
        /// True only while this form calls FinishEditing itself. The AfterEdit validation then
        /// records an error without showing a message box, and the caller shows ValidationMessage
        /// once instead, so the user does not get two boxes for one error.
        /// </summary>
        private bool isFinishEditingMode;
        /// <summary>
        /// Set by a failed cell or row validation, and cleared by a successful cell validation or a
        /// selection change. Save, Save As, submit, print, preview, switching tables and closing
        /// all stop while it is true.
        /// </summary>
        private bool isAnyValidationError;
        /// <summary>
        /// Text of the last validation failure, shown by whichever operation refuses to continue
        /// while isAnyValidationError is set.
        /// </summary>
        private string strValidationMessage = string.Empty;

        private C1CommandHolder c1CommandHolder1;
        private System.Windows.Forms.Panel panRuntableGrid;
        private System.Windows.Forms.Panel panel1;
        private C1PictureBox picBoxHelp;
        private SHButton butVialposition;
        private SHButton butSubmit;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Hidden label (Visible is false in the designer) that holds the current runtable name.
        /// File paths, window titles, queue entries and the HTML title all read the name from here,
        /// so changing its text renames the table for later saves.
        /// </summary>
        private SHLabel lblRuntableName;

        #endregion

        #region Public

        /// <summary>
        /// The runtable grid.
        /// </summary>
        public C1FlexGrid flxgrdRuntable;

        /// <summary>
        /// The common runtable functions used by this form.
        /// </summary>
        public RunTableCommonFunctions TheRunTableCommonFunctions = null;

        /// <summary>
        /// The modification state of the runtable; empty when unmodified.
        /// </summary>
        public string FormStatus = string.Empty;

        /// <summary>
        /// Runtable file name relative to the project's Runtables folder, extension included, e.g.
        /// "Batch1.runtable". SaveWithValidation compares it with the label text plus ".runtable"
        /// to decide whether the table is being saved back to the file it came from.
        /// </summary>
        private string mEditFileName = string.Empty;

        /// <summary>
        /// Backing field of EditRuntableName; only its getter reads it back.
        /// </summary>
        private string mEditRuntableName = string.Empty;

        /// <summary>
        /// Written back into a cell when ValidateRuntableCell meets an unexpected exception. It is
        /// readonly and starts empty, so that cell ends up blank.
        /// </summary>
        private readonly string strOldCellVal = string.Empty;

        /// <summary>
        /// Designer component container, disposed together with the form in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="frmRunTable"/> class.
        /// </summary>
        public frmRunTable()
        {
            // An exception while building the controls is logged and shown instead of escaping the
            // constructor, so the form object is still created.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the selcted vials as HashTable
        /// </summary>
        public Hashtable SelectedVials
        {
            // Null until SelectVialPosition has run; after that, the row-to-position table from
            // its latest call.
            get { return theSelectedList; }
        }

        /// <summary>
        /// Wraps strValidationMessage. The validation routines set it together with
        /// isAnyValidationError and clear it together with that flag.
        /// </summary>
        private string ValidationMessage
        {
            get { return strValidationMessage; }
            set { strValidationMessage = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the runtable is created by an import.
        /// </summary>
        public bool FromImport { get; set; }

        #endregion

        #region UserDefinedFunctions

        #region New state

        /// <summary>
        /// Sets the new state.
        /// </summary>
        public void SetNewState()
        {
            // Replaces the current table with an empty, untitled one. When changes are pending the
            // user may save first; a recorded cell error, an empty table, a failed validation or
            // save, or a Cancel each return early and leave the current table untouched.
            try
            {
                // Committing the pending cell edit runs the AfterEdit validation. The flag keeps
                // that validation silent, so only the single message further down can appear.
                isFinishEditingMode = true;
                flxgrdRuntable.FinishEditing();
                isFinishEditingMode = false;
                // FormStatus is empty only when nothing has changed since the last load or save,
                // so an unchanged table is replaced without a question.
                if (!String.IsNullOrEmpty(FormStatus))
                {
                    DialogResult buttonPressed = SHMessageBox.Show("Do you want to save the runtable before closing the window?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNoCancel, SHMessageBox.MessageBoxIcons.QuestionQuestion);

                    if (buttonPressed == DialogResult.Yes)
                    {
                        // The flag comes from the commit just above or from an earlier edit;
                        // saving a table that holds a rejected value is refused.
                        if (isAnyValidationError)
                        {
                            SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                            return;
                        }
                        // Two rows are the header and the new-row placeholder, so a count of 2 or
                        // less means there are no sample rows to save.
                        if ((flxgrdRuntable.Rows.Count <= 2))
                        {
                            SHMessageBox.Show("Can not save / submit an empty runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                            return;
                        }

                        // Row-level validation runs first. SaveWithValidation then writes the
                        // file, asking for a name when the table is untitled, and a false from
                        // either step stops the switch to a new table.
                        if (ValidateRuntableAndSave(false))
                        {
                            if (!SaveWithValidation())
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (buttonPressed == DialogResult.Cancel)
                    {
                        return;
                    }
                    else
                    {

                        // Every answer other than Yes and Cancel drops the changes and
                        // continues to the new table.
                        FormStatus = String.Empty;
                    }


                }
                // The temporary copy made when a file was opened belongs to the old table, so it
                // is removed before the grid is cleared; otherwise a later save of the new table
                // would use it as its XML template.
                DeleteTempFile();
                ResetControls();
                // SaveWithValidation treats this untitled text as "no name yet" and shows the Save
                // As dialog for it.
                lblRuntableName.Text = ImageCollection.frmRunTable_NewState_Untitled_runtable;

                SetFormTitle("Untitled - Runtable");
                // An import fills the grid itself, so the create dialog is shown only for a table
                // started by hand.
                if (!FromImport)
                    ShowRunTableDlg("Create Runtable");
                // Clearing the stored file name goes through the setter. Its save prompt is
                // skipped while the label reads untitled, and an empty value loads nothing.
                EditFileName = String.Empty;


            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region Gets or sets File name to be edited

        /// <summary>
        /// Gets or sets the file name of the runtable to be edited.
        /// </summary>
        public string EditFileName
        {
            get { return mEditFileName; }
            // Setting a file name first offers to save the pending changes of a table opened from
            // a file, then loads the new file. Any answer other than Yes, Cancel included, drops
            // the changes. With Yes, a recorded error, a failed validation or a failed save
            // returns before anything is loaded.
            set
            {
                try
                {
                    // Only a table that came from a file and still has a real name is offered for
                    // saving; changes to an untitled table are dropped without a question.
                    if (!String.IsNullOrEmpty(mEditFileName) && !lblRuntableName.Text.Is(ImageCollection.frmRunTable_NewState_Untitled_runtable))
                    {
                        if (!String.IsNullOrEmpty(FormStatus))
                        {
                            DialogResult buttonPressed = SHMessageBox.Show("Do you want to save the runtable before closing the window?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNoCancel, SHMessageBox.MessageBoxIcons.QuestionQuestion);

                            if (buttonPressed == DialogResult.Yes)
                            {
                                if (isAnyValidationError)
                                {
                                    SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                    return;
                                }
                                if (ValidateRuntableAndSave(false))
                                {
                                    if (!SaveWithValidation())
                                        return;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                FormStatus = String.Empty;
                            }
                        }
                    }

                    // Trimming a null value throws, and the catch below reports it.
                    mEditFileName = value.Trim();
                    if (mEditFileName.Trim() != String.Empty)
                    {
                        // EditRuntables resets the grid and refills it from the file; FormStatus
                        // is cleared afterwards so a freshly loaded table counts as unchanged.
                        EditRuntables();
                        FormStatus = String.Empty;
                    }
                }
                catch (Exception ex)
                {

                    BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                    SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                    // An exception with this text also empties the grid, the name and the device
                    // info; other failures leave the grid in whatever state EditRuntables reached.
                    if (ex.Message.Contains("Please use active configuration."))
                    {
                        ResetControls();
                    }
                    return;
                }

            }

        }

        #endregion

        #region Gets or sets Rutable to be edited

        /// <summary>
        /// Get/set the runtable to be edited
        /// </summary>
        public string EditRuntableName
        {
            get { return mEditRuntableName; }
            set
            {

                // A non-blank name only re-runs AddInRunTable, which adds any missing default
                // columns and rebuilds the Method drop-down. The name itself is stored but loads
                // nothing.
                mEditRuntableName = value.Trim();
                if (mEditRuntableName.Trim() != String.Empty)
                {
                    AddInRunTable();
                }
            }
        }

        #endregion

        #region Submit button

        /// <summary>
        /// Checks the runtable and submits it to the queue.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void ButSubmitClick(object sender, EventArgs e)
        {
            // Submits all rows. CheckEmptyRuntable has already shown its warning when there are no
            // sample rows.
            try
            {
                if (!CheckEmptyRuntable())
                {
                    SubmitRuntable(false);
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }
        /// <summary>
        /// Returns true, after a warning, when the grid holds only its header and placeholder rows.
        /// A null grid counts as not empty and lets the caller go on.
        /// </summary>
        private bool CheckEmptyRuntable()
        {
            if (flxgrdRuntable != null && (flxgrdRuntable.Rows.Count <= 2))
            {
                SHMessageBox.Show("Can not save / submit an empty runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the table to the queue form, or only its selected rows when isSelectedSampleSubmit
        /// is true. The steps run in a fixed order: commit the pending edit, refuse while a cell
        /// error is recorded, validate the rows, make sure the table is saved, let the user confirm
        /// vial positions, and only then enqueue by runtable name.
        /// </summary>
        private void SubmitRuntable(bool isSelectedSampleSubmit)
        {
            isFinishEditingMode = true;
            flxgrdRuntable.FinishEditing();
            isFinishEditingMode = false;
            // A cell error recorded by the commit just above, or by an earlier edit, blocks
            // submission; its message is shown instead.
            if (isAnyValidationError)
            {
                SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
            }
            else
            {
                // ValidateRuntableAndSave shows its own message and selects the offending cell, so
                // a failure needs nothing more here.
                if (!ValidateRuntableAndSave(isSelectedSampleSubmit))
                {
                    return;
                }

                // For an unsaved table, only a Yes followed by a successful save goes on to
                // submit. No and Cancel both end here without submitting, and No also marks the
                // exit question as answered.
                if (FormStatus != String.Empty)
                {
                    DialogResult buttonPressed = SHMessageBox.Show("An unsaved runtable cannot be submitted. Do you want to save the runtable before submitting it?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNoCancel, SHMessageBox.MessageBoxIcons.QuestionQuestion);
                    if (buttonPressed == DialogResult.Yes)
                    {
                        // Records on the main form that the save question has already been put to
                        // the user for this window.
                        frmCoreMain.BAlreadyAskedForExit = true;
                        bool isSaved = SaveWithValidation();
                        if (isSaved)
                        {
                            // With isIntermediateScreen true, the dialog only confirms the
                            // positions; its grid is not copied back into this form.
                            DialogResult buttonDialogResult = SelectVialPosition(true, isSelectedSampleSubmit);
                            if (buttonDialogResult == DialogResult.OK)
                            {
                                // Reuses an open queue window or creates one, and brings it to the
                                // front before the entry is added.
                                frmQueue frmQueue = ChkAndShowQueueForms();
                                frmQueue.IsFromSelectedSamples = isSelectedSampleSubmit;
                                if (isSelectedSampleSubmit)
                                {
                                    // Builds a dataset holding the runtable file with only the
                                    // selected rows as samples. Null means no row was selected;
                                    // the message has already been shown and the submission stops
                                    // here.
                                    DataSet dsSelectedSamples = SelectedSamplesInDataset();
                                    if (dsSelectedSamples == null)
                                    {
                                        Focus();
                                        return;
                                    }
                                    frmQueue.DsSelectedSamples = dsSelectedSamples;
                                }
                                frmQueue.theRunTableCommonFunctions = TheRunTableCommonFunctions;
                                frmQueue.Enqueue(lblRuntableName.Text);
                                // The saved and submitted table counts as unchanged again.
                                FormStatus = String.Empty;
                            }
                        }
                    }
                    else if (buttonPressed == DialogResult.No)
                    {
                        frmCoreMain.BAlreadyAskedForExit = true;
                    }
                }
                else
                {
                    // Takes the existing queue form instance, or creates one through the form
                    // factory when none exists yet.
                    frmQueue frmQueueStatus = (frmQueue.Instance ?? (frmQueue)FormFactory.ShowForms("frmQueue", frmCoreMain.Instance));
                    // A panel named "dt" plus the runtable name in the queue form means this table
                    // is already in the queue, so a second submission must be confirmed.
                    if (frmQueueStatus.panRuntables.Controls.ContainsKey("dt" + lblRuntableName.Text))
                    {
                            DialogResult buttonPressed = SHMessageBox.Show("Runtable with the same name already in queue. Do you want to submit it again?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.InformationRes);
                            if (buttonPressed == DialogResult.No)
                            return;
                    }

                    // The dialog returns OK, Cancel or Abort, and only OK enqueues. Every other
                    // result falls to the else branch below.
                    DialogResult buttonDialogResult = SelectVialPosition(true, isSelectedSampleSubmit);
                    if (buttonDialogResult == DialogResult.OK)
                    {
                        // The queue form is told whether it receives the whole table or only the
                        // selected rows, and in the latter case gets them as a dataset.
                        frmQueueStatus.IsFromSelectedSamples = isSelectedSampleSubmit;
                        if (isSelectedSampleSubmit)
                        {
                            DataSet dsSelectedSamples = SelectedSamplesInDataset();
                            if (dsSelectedSamples == null)
                            {
                                Focus();
                                return;
                            }
                            frmQueueStatus.DsSelectedSamples = dsSelectedSamples;
                        }
                        frmQueueStatus.Enqueue(lblRuntableName.Text);
                        frmQueueStatus.theRunTableCommonFunctions = TheRunTableCommonFunctions;
                        EnableRuntableButtons((frmCoreMain)MdiParent, false);
                    }
                    else
                    {
                        //"Abort" ends up here.
                        WindowState = FormWindowState.Normal;
                        // Brings this form back so the user can correct the table after the vial
                        // dialog was not confirmed.
                        Focus();
                        Show();

                        //switch user back to RunTable tab
                        if (!frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabRunTable"].Selected)
                            frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabRunTable"].Selected = true;
                    }
                }
            }
        }

        #endregion

        #region Form Load

        /// <summary>
        /// Handles the Load event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void FrmRunTableLoad(object sender, EventArgs e)
        {
            try
            {
                // Only when no helper has been supplied from outside are the device hashtable and
                // the helper created here. The helper gets this same hashtable and this grid.
                if (TheRunTableCommonFunctions == null)
                {
                    theHtiRunTableInfo = new Hashtable();
                    TheRunTableCommonFunctions = new RunTableCommonFunctions(theHtiRunTableInfo)
                        { FlxgrdRuntable = flxgrdRuntable };
                }
                // Default columns are created before the driver-specific ones, in this order:
                // Method, Result file, the vial columns when a vial-based autosampler is present,
                // and Sample ID.
                AddInRunTable();
                var enumarator = theHtiRunTableInfo.Keys.GetEnumerator();
                while (enumarator.MoveNext())
                {
                    // Each device known to the hashtable adds the columns it declares for the run
                    // table.
                    TheRunTableCommonFunctions.AddColumnsDriverSpecific(theHtiRunTableInfo[enumarator.Current.ToString()] as InterfaceDefinitions.IRunTableInfo);
                }
                // Grid styling is applied once all columns exist. The parent events subscribed
                // next are raised for every open runtable form, which is why each handler first
                // checks that this form is the sender.
                TheRunTableCommonFunctions.SetFlexGridProperties();
                ((frmCoreMain)MdiParent).SaveEventRunTable += FrmRunTableSaveEventRunTable;
                ((frmCoreMain)MdiParent).SaveAsEventRunTable +=
                    FrmRunTableSaveAsEventRunTable;
                ((frmCoreMain)MdiParent).PreviewRunTableEvent +=
                    FrmRunTablePreviewRunTableEvent;
                ((frmCoreMain)MdiParent).ImportRunTableEvent +=
                    FrmRunTableImportRunTableEvent;
                ((frmCoreMain)MdiParent).ExportRunTableEvent +=
                    FrmRunTableExportRunTableEvent;
                ((frmCoreMain)MdiParent).PrintRunTable +=
                    FrmRunTablePrintRunTable;
                ((frmCoreMain)MdiParent).DeviceRunTableEvent += FrmRunTableDeviceRunTableEvent;
                ((frmCoreMain)MdiParent).AddSamplesEventInRuntable += FrmRunTableAddSamplesEventInRuntable;
                ((frmCoreMain)MdiParent).SelectVialEvent += FrmRunTableSelectVialEvent;
                ((frmCoreMain)MdiParent).SubmitRuntable +=FrmRunTableSubmitRuntable;
                var frmCoreMain = (frmCoreMain)MdiParent;
                // Opening this form selects the runtable tab on the main window's ribbon.
                frmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Selected = true;
                AddContextMenu();
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Toolbar submit: the same path as the Submit button, taken only by the form the parent
        /// names as sender.
        /// </summary>
        private void FrmRunTableSubmitRuntable(object sender, EventArgs e)
        {
            try
            {
                // Events from the parent carry the target runtable form as sender. Any other form,
                // or a sender that is not a runtable form, ignores the event.
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                if (!CheckEmptyRuntable())
                    SubmitRuntable(false);
       
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }


        /// <summary>
        /// Handles the SelectVialEvent event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void FrmRunTableSelectVialEvent(object sender, EventArgs e)
        {
            // Toolbar vial selection for this form only.
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                // Opens the vial dialog as a full editor rather than an intermediate screen, so
                // positions confirmed with OK are copied back into this grid.
                SelectVialPosition(false, false);
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }   
        }
        /// <summary>
        /// Handles the AddSamplesEventInRuntable event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void FrmRunTableAddSamplesEventInRuntable(object sender, EventArgs e)
        {
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                // Reuses the create dialog under another title to append samples to the existing
                // rows.
                ShowRunTableDlg("Add samples");
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Handles the DeviceRunTableEvent event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="devGuid">The device Guid.</param>
        private void FrmRunTableDeviceRunTableEvent(object sender, string devGuid)
        {
            try
            {
                // The GUID is upper-cased before the lookup. A null GUID throws at this point, and
                // the catch reports it.
                devGuid = devGuid.ToUpper();
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                // Created here without a grid reference, only so the device lookup below can run.
                if (TheRunTableCommonFunctions == null)
                {
                    theHtiRunTableInfo = new Hashtable();
                    TheRunTableCommonFunctions = new RunTableCommonFunctions(theHtiRunTableInfo);
                }

                var iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(devGuid.ToString());
                // A device without run-table info returns null, and no dialog is shown.
                if (iRunTableInfoforThisGuid != null)
                    TheRunTableCommonFunctions.ShowRuntableDeviceDlg(iRunTableInfoforThisGuid,
                        iRunTableInfoforThisGuid.GetRunTableData());

            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
       }

        /// <summary>
        /// Handles the ExportRunTableEvent event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTableExportRunTableEvent(object sender, EventArgs e)
        {
            // The export dialog works directly on this grid. It is disposed in finally whether or
            // not ShowDialog throws, and with no catch here, exceptions go back to the code that
            // raised the event.
            frmExportRuntableMapping theFrmExportRunTable = null;
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                    return;
                theFrmExportRunTable = new frmExportRuntableMapping { FlxgrdRuntable = flxgrdRuntable };
                theFrmExportRunTable.ShowDialog();
            }
            finally
            {
                if (theFrmExportRunTable != null) theFrmExportRunTable.Dispose();
            }
        }

        /// <summary>
        /// Handles the PrintRunTable event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTablePrintRunTable(object sender, EventArgs e)
        {
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                    return;
                // A cell error found while committing the edit stops printing. Otherwise printing
                // and preview build the same HTML: the document head, each device's run-table
                // HTML, and then the grid as a table.
                isFinishEditingMode = true;
                flxgrdRuntable.FinishEditing();
                isFinishEditingMode = false;
                if (isAnyValidationError)
                {
                    SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                    return;
                }

                var strRunTableHTML = new StringBuilder();
                InitHTML(strRunTableHTML);
                strRunTableHTML.Append(CollectRuntableToHTMLData());
                strRunTableHTML.Append(ConvertGridToHTML());
                FinalizeHTML(strRunTableHTML);
                // The finished HTML string is loaded into a browser control and handed to its
                // print dialog.
                PrintDocument(strRunTableHTML.ToString());

            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }
        /// <summary>
        /// Writes every grid row as an HTML table row, the header and the trailing placeholder row
        /// included, skipping column 0 with its row numbers. Header cells get a bold tag, DBNull
        /// cells stay empty, and other values are written as Convert.ToString returns them.
        /// </summary>
        private string ConvertGridToHTML()
        {
            StringBuilder sbRunTableHTML = new StringBuilder();
            sbRunTableHTML.Append("<br>" + Environment.NewLine);
            sbRunTableHTML.Append("<table>" + Environment.NewLine);
            for (int index = 0; index < flxgrdRuntable.Rows.Count; index++)
            {
                sbRunTableHTML.Append("<tr>" + Environment.NewLine);
                // Starting at 1 leaves out the RowNum column, which holds only the grid's own
                // numbering.
                for (int sColumnindex = 1; sColumnindex < flxgrdRuntable.Cols.Count; sColumnindex++)
                {
                    sbRunTableHTML.Append("<td>" + Environment.NewLine);
                    if (index == 0)
                    {
                        sbRunTableHTML.Append("<b>" + Environment.NewLine);
                    }
                    object colVal = flxgrdRuntable[index, sColumnindex];
                    if (colVal != DBNull.Value)
                    {
                        sbRunTableHTML.Append(Convert.ToString(colVal));
                    }
                    sbRunTableHTML.Append("</td>" + Environment.NewLine);
                }
                sbRunTableHTML.Append("</tr>" + Environment.NewLine);
            }
            sbRunTableHTML.Append("</table>" + Environment.NewLine);
            return sbRunTableHTML.ToString();
        }

        /// <summary>
        /// Setting DocumentText loads the page asynchronously, so the loop pumps Windows messages
        /// with DoEvents until the browser reports Complete. Only then can the print dialog print
        /// the finished page. Navigation is switched off first so that links in the page cannot
        /// replace it.
        /// </summary>
        protected void PrintDocument(string document)
        {

            WebBrowser wb = new WebBrowser { DocumentText = document };
            while (wb.ReadyState != WebBrowserReadyState.Complete)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            wb.AllowNavigation = false;
            wb.ShowPrintDialog();
        }

        /// <summary>
        /// Handles the ImportRunTableEvent event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTableImportRunTableEvent(object sender, EventArgs e)
        {
            // After an import has filled the grid, the rows are renumbered. If the import left no
            // sample rows, the form closes.
            var frmRunTableImport = sender as frmRunTable;
            if (frmRunTableImport == null || !frmRunTableImport.Equals(this))
                return;
            if (TheRunTableCommonFunctions != null)
                TheRunTableCommonFunctions.ResetRowNumbers();
            if (flxgrdRuntable.Rows.Count <= 2)
                Close();
        }

        /// <summary>
        /// Collects the runtable to HTML data.
        /// </summary>
        /// <returns>System.Text.StringBuilder.</returns>
        private StringBuilder CollectRuntableToHTMLData()
        {
            // Collects the run-table HTML of the devices in the active configuration whose drivers
            // have run-table info. Only the configuration entry with instance number 1 is used, so
            // a driver configured several times prints a single block.
            var strRunTableHTML = new StringBuilder();
            var configuredDrivers = DriverFinder.Instance;

            string activeCon = Utils.GetActivatedConfig();
            var configuredDevicesWithInstances = Utils.GetConfiguredDriversWithInstances(activeCon);

            foreach (var item in configuredDevicesWithInstances)
            {
                foreach (DeviceDriverInfo deviceDriver in configuredDrivers.DeviceDriverInfo)
                {
                    if (deviceDriver.Config.HasRunTableInfo)
                    {
                        // The key holds an instance number after a five-character marker; the
                        // value is compared with the driver's device GUID.
                        string deviceGuidInConfigWithInstance = item.Key;
                        string deviceGuidInConfig = item.Value;
                        // IndexOf finds the marker and +5 steps past it, and the rest of the key
                        // must parse as an integer. For example, a key that ends in the marker
                        // followed by "2" gives 2 and is skipped. Text that does not parse throws
                        // FormatException, which ends the print or preview through its catch.
                        var index = Convert.ToInt32(deviceGuidInConfigWithInstance.Substring(deviceGuidInConfigWithInstance.IndexOf("?????", StringComparison.Ordinal) + 5));
                        if (deviceGuidInConfig.Is(deviceDriver.General.DeviceGuid.ToString()) && index == 1)
                        {

                            // A null result here makes the next call throw, and the print or
                            // preview handler reports the exception.
                            InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(deviceGuidInConfig);
                            strRunTableHTML.Append(iRunTableInfoforThisGuid.RunTableToHTML());
                        }
                    }
                }
            }
            return strRunTableHTML;
        }


        /// <summary>
        /// Handles the PreviewRunTableEvent event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTablePreviewRunTableEvent(object sender, EventArgs e)
        {
            // The same steps as printing, but the HTML goes to a modal preview window instead of
            // the print dialog.
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                isFinishEditingMode = true;
                flxgrdRuntable.FinishEditing();
                isFinishEditingMode = false;
                // A cell error recorded by the commit above blocks the preview and shows its
                // message.
                if (isAnyValidationError)
                {
                    SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                    return;
                }
                var strRunTableHTML = new StringBuilder();
                InitHTML(strRunTableHTML);
                strRunTableHTML.Append(CollectRuntableToHTMLData());
                strRunTableHTML.Append(ConvertGridToHTML());
                FinalizeHTML(strRunTableHTML);
                PrintPreviewDocument(strRunTableHTML.ToString());
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Finalizes the HTML.
        /// </summary>
        /// <param name="strRunTableHTML">The string run table HTML.</param>
        private static void FinalizeHTML(StringBuilder strRunTableHTML)
        {
            // Closes the body and html elements opened by InitHTML. The two must be called on the
            // same builder, before and after the content.
            strRunTableHTML.Append("</body>");
            strRunTableHTML.Append("</html>");
        }

        /// <summary>
        /// Initializes the HTML.
        /// </summary>
        /// <param name="strRunTableHTML">The string run table HTML.</param>
        private void InitHTML(StringBuilder strRunTableHTML)
        {
            // Writes an HTML 4.01 head with a borderless table style and a 12px sans-serif body.
            // The title element is written only when the runtable has a name.
            strRunTableHTML.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">" + Environment.NewLine);
            strRunTableHTML.Append("<html>" + Environment.NewLine);
            strRunTableHTML.Append("<head>" + Environment.NewLine);
            strRunTableHTML.Append("<meta http-equiv=\"Content-Type\" content=\"text/html\">" + Environment.NewLine);
            if (!String.IsNullOrEmpty(lblRuntableName.Text))
            {
                strRunTableHTML.Append("<title>" + Environment.NewLine);
                strRunTableHTML.Append(lblRuntableName.Text + Environment.NewLine);
                strRunTableHTML.Append("</title>" + Environment.NewLine);
            }
            strRunTableHTML.Append("<style type=\"text/css\">" + Environment.NewLine);
            strRunTableHTML.Append("table" + Environment.NewLine);
            strRunTableHTML.Append("{" + Environment.NewLine);
            strRunTableHTML.Append("border: 0;" + Environment.NewLine);
            strRunTableHTML.Append("}" + Environment.NewLine);
            strRunTableHTML.Append("table.td" + Environment.NewLine);
            strRunTableHTML.Append("{" + Environment.NewLine);
            strRunTableHTML.Append("border: 0;" + Environment.NewLine);
            strRunTableHTML.Append("}" + Environment.NewLine);
            strRunTableHTML.Append("</style>" + Environment.NewLine);
            strRunTableHTML.Append("</head>" + Environment.NewLine);
            strRunTableHTML.Append("<body style=\"font-family : verdana, arial, helvetica, sans-serif; font-size: 12px;\">" + Environment.NewLine);
        }

        /// <summary>
        /// Prints the preview document.
        /// </summary>
        /// <param name="strHTML">The string HTML.</param>
        private void PrintPreviewDocument(string strHTML)
        {
            // The preview window receives the complete HTML and is shown modally.
            var previewHition = new frmPreviewHTML { RunTableToHTML = strHTML };
            previewHition.ShowDialog();
        }

        #endregion

        #region Right click popup

        private void AddContextMenu()
        {
            // Builds the grid's right-click menu. The items appear in the order they are added
            // below, and replacing the grid's ContextMenu drops any earlier menu.
            var theRuntabletoolToolStripMenu = new ContextMenu();
            var menDelete = new MenuItem("Delete");
            var menInsertRow = new MenuItem("Insert Row");
            var menRemoveRow = new MenuItem("Remove Row");
            var menCopyDown = new MenuItem("Copy Down");
            var menFillDown = new MenuItem("Fill Down");
            var menSubmitSelectedSample = new MenuItem("Submit Selected Samples");
            var menSubmitAllSample = new MenuItem("Submit All Samples");

            menDelete.Click += TheDeleteProjectClick;
            menInsertRow.Click += TheInsertRowClick;
            menRemoveRow.Click += TheRemoveRowClick;
            menCopyDown.Click += TheCopyDownClick;
            menFillDown.Click += TheFillDownClick;
            menSubmitSelectedSample.Click += TheSubmitSelectedClick;
            menSubmitAllSample.Click += TheSubmitAllClick;

            theRuntabletoolToolStripMenu.MenuItems.Add(menInsertRow);
            theRuntabletoolToolStripMenu.MenuItems.Add(menRemoveRow);
            theRuntabletoolToolStripMenu.MenuItems.Add(menCopyDown);
            theRuntabletoolToolStripMenu.MenuItems.Add(menFillDown);
            theRuntabletoolToolStripMenu.MenuItems.Add(menSubmitSelectedSample);
            theRuntabletoolToolStripMenu.MenuItems.Add(menSubmitAllSample);
            flxgrdRuntable.ContextMenu = theRuntabletoolToolStripMenu;
        }

        /// <summary>
        /// Handles the Click event of the TheSubmitAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheSubmitAllClick(object sender, EventArgs e)
        {
            // The same path as the Submit button, including the empty-table check.
            try
            {
                if(!CheckEmptyRuntable())
                {
                    SubmitRuntable(false);
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Handles the Click event of the TheSubmitSelected control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheSubmitSelectedClick(object sender, EventArgs e)
        {
            // Submits only rows whose Selected flag is set. A click in column 0 toggles the grid
            // into ListBox mode, where whole rows are selected.
            try
            {
                if (!CheckEmptyRuntable())
                {
                    SubmitRuntable(true);
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Handles the Click event of the TheCopyDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheCopyDownClick(object sender, EventArgs e)
        {
            try
            {
                // The modified flag is set only when the selection lies away from row 0 and column
                // 0, but the copy below runs for any selection.
                if (flxgrdRuntable.Selection.RightCol > 0 && flxgrdRuntable.Selection.LeftCol > 0 && flxgrdRuntable.Selection.TopRow > 0 && flxgrdRuntable.Selection.BottomRow > 0)
                    FormStatus = "Modified";

                // For each selected column, the text of the top selected row is copied into every
                // selected row beneath it; for example, selecting rows 2 to 5 of column 3 gives
                // rows 3, 4 and 5 the value of row 2. Convert.ToString turns a null into an empty
                // string.
                for (int index = flxgrdRuntable.Selection.LeftCol; index <= flxgrdRuntable.Selection.RightCol; index++)
                {
                    var val = Convert.ToString(flxgrdRuntable.Rows[flxgrdRuntable.Selection.TopRow][index]);
                    for (int rowIndex = (flxgrdRuntable.Selection.TopRow + 1); rowIndex <= flxgrdRuntable.Selection.BottomRow; rowIndex++)
                    {
                        flxgrdRuntable.Rows[rowIndex][index] = val;
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Handles the Click event of the TheRemoveRow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheRemoveRowClick(object sender, EventArgs e)
        {
            // The same removal as the Delete key.
            RemoveData();
        }

        /// <summary>
        /// Handles the Click event of the TheInsertRow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheInsertRowClick(object sender, EventArgs e)
        {
            try
            {
                // Inserts an empty row at the selected row and pushes that row down. Defaults are
                // then derived using RowSel as read after the insert: the source is row RowSel − 2
                // and the target is row RowSel − 1.
                flxgrdRuntable.Rows.Insert(flxgrdRuntable.RowSel);
                FormStatus = "Modified";
                if (TheRunTableCommonFunctions != null)
                {
                    FillDefaultValueInLastRow(flxgrdRuntable.RowSel, false);
                    TheRunTableCommonFunctions.ResetRowNumbers();
                }

            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Handles the Click event of the TheDeleteProject control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheDeleteProjectClick(object sender, EventArgs e)
        {
            try
            {
                // Clears the contents of the selected cells without removing any rows; removing
                // rows is done by RemoveData.
                flxgrdRuntable.Selection.Clear(ClearFlags.Content);
                FormStatus = "Modified";
                return;

            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Removes the data.
        /// </summary>
        private void RemoveData()
        {
            try
            {
                // With more than one row selected, as in ListBox mode, each selected row is
                // removed. Otherwise the rows spanned by the cell selection go; for example, a
                // selection over rows 3 to 5 removes 3 rows starting at row 3.
                if (flxgrdRuntable.Rows.Selected.Count > 1)
                {
                    foreach (Row selectedRow in flxgrdRuntable.Rows.Selected)
                    {
                        flxgrdRuntable.Rows.Remove(selectedRow);
                    }
                    // When the grid is bound to a DataTable, AcceptChanges commits the removals
                    // there as well.
                    var theDataTable = flxgrdRuntable.DataSource as DataTable;
                    if (theDataTable != null)
                        theDataTable.AcceptChanges();
                }
                else
                {
                    flxgrdRuntable.Rows.RemoveRange(flxgrdRuntable.Selection.TopRow, flxgrdRuntable.Selection.BottomRow - flxgrdRuntable.Selection.TopRow + 1);
                    var dtgrid = flxgrdRuntable.DataSource as DataTable;
                    if (dtgrid != null)
                        dtgrid.AcceptChanges();
                }
                // The numbers in column 0 are rebuilt after every removal, so they stay
                // continuous.
                if (TheRunTableCommonFunctions != null)
                    TheRunTableCommonFunctions.ResetRowNumbers();
                FormStatus = "Modified";
                return;
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Handles the Click event of the TheFillDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheFillDownClick(object sender, EventArgs e)
        {
            try
            {
                // Like Copy Down, but each row below gets the value of the row above incremented
                // by the matching device column, when that column can increment. Once an increment
                // runs out, GetCanIncrementVal returns the column default and sets
                // strDefaultValue, and from then on that row and every later row in the column get
                // the default. "?None?" means that no default has been forced yet, and it is reset
                // for each column.
                if (flxgrdRuntable.Selection.RightCol > 0 && flxgrdRuntable.Selection.LeftCol > 0 && flxgrdRuntable.Selection.TopRow > 0 && flxgrdRuntable.Selection.BottomRow > 0)
                {
                    FormStatus = "Modified";
                    for (int index = flxgrdRuntable.Selection.LeftCol; index <= flxgrdRuntable.Selection.RightCol; index++)
                    {
                        var val = Convert.ToString((flxgrdRuntable.Rows[flxgrdRuntable.Selection.TopRow][index]));
                        string strDefaultValue = "?None?";
                        for (int rowIndex = (flxgrdRuntable.Selection.TopRow + 1); rowIndex <= flxgrdRuntable.Selection.BottomRow; rowIndex++)
                        {
                            // val carries over from row to row, so row k gets the increment of row
                            // k − 1's value, not of the top value directly.
                            val = GetCanIncrementVal(val, rowIndex, index, ref strDefaultValue);
                            if (strDefaultValue != "?None?")
                            {
                                val = strDefaultValue;
                            }
                            flxgrdRuntable.Rows[rowIndex][index] = val;
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region Save As Event

        /// <summary>
        /// Handles the SaveAsEventRunTable event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTableSaveAsEventRunTable(object sender, EventArgs e)
        {
            // Saves under a name chosen in the dialog, after the same edit commit, error check and
            // row validation as Save. On OK the file is written, and the label and window title
            // take the new name.
            frmSaveAsRunTableDailog saveAsRunTableDailog = null;
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                // A grid with at most one row gets this notice, with only an OK button, and the
                // save stops. With exactly two rows, CheckEmptyRuntable below stops it instead.
                if ((flxgrdRuntable == null) || (!(flxgrdRuntable.Rows.Count > 1)))
                {

                    SHMessageBox.Show("Do you want to save an empty runtable?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                    Debug.Assert(flxgrdRuntable != null, "flxgrdRuntable != null");
                    flxgrdRuntable.Focus();
                    return;
                }

                if (!CheckEmptyRuntable())
                {
                    isFinishEditingMode = true;
                    flxgrdRuntable.FinishEditing();
                    isFinishEditingMode = false;
                    if (isAnyValidationError)
                    {
                        SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                        return;
                    }
                    if (ValidateRuntableAndSave(false))
                    {
                        // The dialog opens with the current name already filled in.
                        saveAsRunTableDailog = new frmSaveAsRunTableDailog { RunTableName = lblRuntableName.Text.Trim() };
                        DialogResult oResult = saveAsRunTableDailog.ShowDialog();
                        if (oResult == DialogResult.OK)
                        {
                            // SaveDataInToXML uses the temporary copy, or else a file already
                            // under the new name, as its XML template and writes the grid under
                            // the new name.
                            SaveDataInToXML(saveAsRunTableDailog.RunTableName, false);
                            lblRuntableName.Text = saveAsRunTableDailog.RunTableName;
                            string frmRunTableText = saveAsRunTableDailog.RunTableName + " - Runtable";
                            SetFormTitle(frmRunTableText);
                            EnableAllOnRuntableSave((frmCoreMain)MdiParent, true);
                            EnableRuntableButtons((frmCoreMain)MdiParent, false);
                        }
                    }
                }
            }
            finally
            {
                if (saveAsRunTableDailog != null) saveAsRunTableDailog.Dispose();
            }
        }

        /// <summary>
        /// Saves the data in to XML.
        /// </summary>
        /// <param name="systemName">Name of the system.</param>
        /// <param name="isPathPresentInSysName">if set to <c>true</c> the system name already holds the path of the file.</param>
        private void SaveDataInToXML(string systemName, bool isPathPresentInSysName)
        {
            // Writes the grid and the current device data into a runtable file. The XML frame
            // comes from TemporaryRuntable.xml when that file exists, otherwise from the target
            // file itself; with neither, a message is shown and nothing is written. The sample
            // rows replace the content of the root's sample element, every DeviceData element
            // receives its device's current data, and the document is saved as name.runtable in
            // the project's Runtables folder.
            string fileLocation = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                  "Runtables" + Path.DirectorySeparatorChar;

            if (!String.IsNullOrEmpty(systemName))
            {
                string fullPath;
                // A null XmlResolver stops the loads below from fetching external DTDs or
                // entities.
                var theXmlDocument = new XmlDocument { XmlResolver = null };
                string theTempFilePath;
                if (isPathPresentInSysName)
                {
                    // With true, the name is taken as a full path without extension, and the
                    // temporary file is looked up relative to the working directory.
                    fullPath = systemName + ".runtable";
                    theTempFilePath = "TemporaryRuntable.xml";
                }
                else
                {
                    fullPath = fileLocation + systemName + ".runtable";
                    theTempFilePath = fileLocation + "TemporaryRuntable.xml";
                }
                // The temporary copy takes precedence over the target file, so a table opened from
                // a file and saved under a new name keeps the XML frame of the file it was opened
                // from.
                if (File.Exists(theTempFilePath))
                {
                    theXmlDocument.Load(theTempFilePath);
                }
                else if (File.Exists(fullPath))
                {
                    theXmlDocument.Load(fullPath);
                    // Reached only when the target file is the template. Rebuilding fullPath from
                    // the project folder means the save goes there even when the name carried a
                    // path.
                    fullPath = fileLocation + systemName + ".runtable";

                }
                else
                {
                    SHMessageBox.Show(fullPath + " file not found.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                    return;
                }
                // Grid rows become string columns named after the grid columns. The row-number
                // column and any unnamed column, which DataTable names Column1, are dropped before
                // writing.
                DataTable theDataTable = GetDataTableFromFlexGrid(false);
                theDataTable.TableName = "Sample";
                if (theDataTable.Columns.Contains("Column1"))
                    theDataTable.Columns.Remove("Column1");
                if (theDataTable.Columns.Contains("RowNum"))
                    theDataTable.Columns.Remove("RowNum");
                // GetXMLFromTable writes the table to fullPath as a scratch file and returns the
                // Sample elements; the Save below overwrites that file with the full document.
                String strResult = GetXMLFromTable(theDataTable, fullPath);
                // ChildNodes[1] of the document is the root element when the file starts with an
                // XML declaration. The sample element is the root's second child, or, when there
                // is none, the last child of its first child.
                var newSaveNode = (XmlElement)((theXmlDocument.ChildNodes[1]).ChildNodes[1]) ??
                                  (XmlElement)((theXmlDocument.ChildNodes[1]).ChildNodes[0]).LastChild;// get the sample childnode
                // Replacing InnerXml drops the sample rows held by the template and puts in the
                // grid's rows.
                newSaveNode.InnerXml = strResult;
                // The leading // makes the search cover the whole document, not only the first
                // child.
                var deviceDataNodes = theXmlDocument.ChildNodes[1].ChildNodes[0].SelectNodes("//DeviceData");
                if (deviceDataNodes != null)
                {
                    foreach (XmlNode fileNameNode in deviceDataNodes)
                    {
                        if (fileNameNode.Attributes != null)
                        {
                            // GUIDs are upper-cased for the lookup. A device unknown to the helper
                            // keeps the data already in the file.
                            string deviceGuidInConfig = fileNameNode.Attributes["Guid"].Value.ToUpper();
                            InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(deviceGuidInConfig);
                            if (iRunTableInfoforThisGuid != null)
                                fileNameNode.InnerXml = iRunTableInfoforThisGuid.GetRunTableData();
                        }
                    }
                }
                // Appending a node that is already in the document moves it, so the sample element
                // ends up as the last child of the root.
                theXmlDocument.ChildNodes[1].AppendChild(newSaveNode);
                theXmlDocument.Save(fullPath);
                // Selects the saved runtable in the runtable list window when that window is open.
                RefreshViewRuntable(Path.GetFileNameWithoutExtension(fullPath));
                // The file now matches the grid, so the table counts as unchanged.
                FormStatus = String.Empty;
            }
        }

        #endregion

        #region Save Event

        /// <summary>
        /// Handles the SaveEventRunTable event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTableSaveEventRunTable(object sender, EventArgs e)
        {
            // Toolbar Save: commit the edit, refuse on a recorded cell error, validate the rows,
            // then save. SaveWithValidation asks for a name when the table is untitled.
            try
            {
                var frxToolbar = sender as frmRunTable;
                if (frxToolbar == null || !frxToolbar.Equals(this))
                {
                    return;
                }
                if (!CheckEmptyRuntable())
                {
                    isFinishEditingMode = true;
                    flxgrdRuntable.FinishEditing();
                    isFinishEditingMode = false;
                    // The commit just above may have recorded a new error; its message replaces
                    // the save.
                    if (isAnyValidationError)
                    {
                        SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                        return;
                    }

                    if (ValidateRuntableAndSave(false))
                        SaveWithValidation();
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Saves the runtable, asking for a name when it is still untitled.
        /// </summary>
        /// <returns><c>true</c> if the runtable was saved.</returns>
        private bool SaveWithValidation()
        {
            // Saves the table and reports whether a file was written. An untitled table with no
            // stored file name gets its name from the Save As dialog; a named table is written to
            // its file in the Runtables folder. The result is false when the user cancels the
            // dialog, the grid has fewer than two rows, or no file exists after the write.
            string fileLocation = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Runtables" + Path.DirectorySeparatorChar;

            string fullPath = fileLocation + lblRuntableName.Text.Trim() + ".runtable";
            // An empty label and the untitled text both count as having no name.
            if ((lblRuntableName.Text.Trim() == String.Empty) || lblRuntableName.Text.Trim() == ImageCollection.frmRunTable_NewState_Untitled_runtable)
            {
                try
                {
                    if (EditFileName.Trim() == String.Empty)
                    {

                        // One row or fewer means there is no grid content at all besides the
                        // header.
                        if ((flxgrdRuntable == null) || (!(flxgrdRuntable.Rows.Count > 1)))
                        {
                            SHMessageBox.Show("Can not save empty runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                            Debug.Assert(flxgrdRuntable != null, "flxgrdRuntable != null");
                            flxgrdRuntable.Focus();
                            return false;
                        }
                        // Unlike Save As, the dialog opens here without a name filled in.
                        var saveAsRunTableDailog = new frmSaveAsRunTableDailog();

                        DialogResult oResult = saveAsRunTableDailog.ShowDialog();
                        if (oResult == DialogResult.OK)
                        {
                            lblRuntableName.Text = saveAsRunTableDailog.RunTableName;
                            string frmRunTableText = saveAsRunTableDailog.RunTableName + " - Runtable";

                            SetFormTitle(frmRunTableText);

                            // The name is applied to the label and title before writing, so the
                            // file is saved under the new name.
                            SaveDataInToXML(saveAsRunTableDailog.RunTableName, false);
                            EnableAllOnRuntableSave((frmCoreMain)MdiParent, true);
                            EnableRuntableButtons((frmCoreMain)MdiParent, false);
                            return true;
                        }

                        return false;

                    }
                }
                catch (Exception ex)
                {
                    BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                    SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                }
            }
            // When the file exists and is the one that was opened (EditFileName equals the name
            // plus ".runtable"), the table is written back and the save counts as successful.
            if (File.Exists(fullPath) && EditFileName == (lblRuntableName.Text.Trim() + ".runtable"))
            {
                SaveDataInToXML(lblRuntableName.Text, false);
                EnableAllOnRuntableSave((frmCoreMain)MdiParent, true);
                EnableRuntableButtons((frmCoreMain)MdiParent, false);
                return true;
            }
            // Any other named table is written and then checked. If no file exists afterwards, the
            // false return tells the caller that the save failed.
            SaveDataInToXML(lblRuntableName.Text, false);
            if (!File.Exists(fileLocation + lblRuntableName.Text + ".runtable"))
                return false;
            EnableAllOnRuntableSave((frmCoreMain)MdiParent, true);
            EnableRuntableButtons((frmCoreMain)MdiParent, false);
            return true;
        }

        /// <summary>
        /// Refreshes the view runtable.
        /// </summary>
        /// <param name="strName">Name of the string.</param>
        private void RefreshViewRuntable(string strName)
        {
            // Finds the open form named frmViewRunTable. When it is present, points it at the
            // current project's Runtables folder and selects the row for strName, the file name
            // without extension.
            var theVerifyRuntableView = System.Windows.Forms.Application.OpenForms["frmViewRunTable"] as frmViewRunTable;
            if (theVerifyRuntableView != null)
            {
                theVerifyRuntableView.ProjectName = Utils.GetCurrentProject().Trim();
                theVerifyRuntableView.ProjectSubfolder = "Runtables";
                theVerifyRuntableView.SetFocusOnGridRow(strName);
            }
        }

        #endregion

        #region Reset controls

        /// <summary>
        /// Resets the controls.
        /// </summary>
        private void ResetControls()
        {
            // Empties the table. The pending edit is committed first so no open editor keeps an
            // old value; then every row but the header is removed, the name is cleared, and the
            // device info is cleared and allocated afresh by the helper.
            isFinishEditingMode = true;
            flxgrdRuntable.FinishEditing();
            isFinishEditingMode = false;

            // Row 0 is the header; with 6 rows, for example, rows 1 to 5 are removed.
            if (flxgrdRuntable.Rows.Count > 1) flxgrdRuntable.Rows.RemoveRange(1, flxgrdRuntable.Rows.Count - 1); // retain header row
            lblRuntableName.Text = ("");
            if (TheRunTableCommonFunctions != null)
            {
                // The hashtable is cleared in place, so the helper that shares it sees the same
                // empty table before it reallocates.
                theHtiRunTableInfo.Clear();
                TheRunTableCommonFunctions.AllocateMemoryToAllDevices();
            }
        }

        #endregion

        #region CreateTable

        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <returns>DataTable.</returns>
        private static DataTable CreateTable()
        {
            // Single-column table used as the data source of the Method drop-down. Its column name
            // matches the drop-down's DisplayMember and ValueMember.
            var theTable = new DataTable();
            theTable.Columns.Add("Name");
            return theTable;
        }

        #endregion

        #region Get data

        /// <summary>
        /// Gets the data table from flex grid.
        /// </summary>
        /// <param name="isSelectedSamples">if set to <c>true</c> [is selected samples].</param>
        /// <returns>DataTable.</returns>
        private DataTable GetDataTableFromFlexGrid(bool isSelectedSamples)
        {
            // Copies the grid into a table of display strings. GetDataDisplay returns the
            // formatted text, not the raw values. Row 0, the header, is taken in and removed at
            // the end, and the last grid row, the placeholder, is never copied. With
            // isSelectedSamples only rows whose Selected flag is set are kept; for example, 6 grid
            // rows with rows 2 and 4 selected give a two-row table.
            var dataTable = new DataTable { TableName = "Sample" };

            for (int columnIndex = 0; columnIndex < flxgrdRuntable.Cols.Count; columnIndex++)
            {
                // Columns take the grid column names. An empty name gets DataTable's default name
                // Column1, which is removed below together with the row-number column.
                dataTable.Columns.Add(flxgrdRuntable.Cols[columnIndex].Name);
            }
            for (int rowIndex = 0; rowIndex < flxgrdRuntable.Rows.Count - 1; rowIndex++)
            {
                // Row 0 passes this test in either mode, so the header row removed at the end is
                // always present to remove.
                if ((rowIndex == 0 || !isSelectedSamples) || flxgrdRuntable.Rows[rowIndex].Selected)
                {
                    var dataRow = dataTable.NewRow();
                    for (int columnIndex = 0; columnIndex < flxgrdRuntable.Cols.Count; columnIndex++)
                        dataRow[columnIndex] = flxgrdRuntable.GetDataDisplay(rowIndex, columnIndex);

                    dataTable.Rows.Add(dataRow);
                }
            }
            if (dataTable.Columns.Contains("Column1"))
                dataTable.Columns.Remove("Column1");
            if (dataTable.Columns.Contains("RowNum"))
                dataTable.Columns.Remove("RowNum");
            if (dataTable.Rows.Count > 0)
                dataTable.Rows.RemoveAt(0); // Remove Header row
            return dataTable;
        }

        #endregion

        #region To XML

        /// <summary>
        /// Gets the XML from table.
        /// </summary>
        /// <param name="dtRunTableData">The dt run table data.</param>
        /// <param name="strResultFilePath">The string result file path.</param>
        /// <returns>System.String.</returns>
        private string GetXMLFromTable(DataTable dtRunTableData, string strResultFilePath)
        {
            // Converts the table to XML by writing it to strResultFilePath with DataTable.WriteXml
            // and reading the file back. The result is the inner XML of the document element: one
            // element per row, named after the table (Sample). It is an empty string when the
            // table has no rows. The scratch file is deleted only when the path contains the
            // untitled runtable file name; otherwise it stays for the caller to overwrite.
            Debug.Assert(strResultFilePath != null, "strResultFilePath != null");
            string strResult = string.Empty;
            try
            {
                var xmlDoc = new XmlDocument();
                dtRunTableData.WriteXml(strResultFilePath);
                xmlDoc.Load(strResultFilePath);

                if (xmlDoc.DocumentElement != null)
                {
                    XmlNode theSampleNode = xmlDoc.DocumentElement.SelectSingleNode("//Sample");
                    // ChildNodes[0] is the XML declaration that WriteXml writes, so index 1 is the
                    // document element.
                    if (theSampleNode != null)
                        strResult = xmlDoc.ChildNodes[1].InnerXml;
                }
            }
            finally
            {
                
                if (File.Exists(strResultFilePath) && strResultFilePath.Contains("Untitled runtable.runtable"))
                    File.Delete(strResultFilePath);
            }
            return strResult;
        }

        #endregion

        #region Set from Table

        /// <summary>
        /// Sets from table to grid.
        /// </summary>
        /// <param name="theDataTable">The data table.</param>
        private void SetFromTableToGrid(DataTable theDataTable)
        {
            // Copies table rows into grid rows 1 to N by column name, skipping table columns that
            // have no grid column of that name. Rows are added only when the grid has no more
            // data-row slots than the table has rows. For example, a 1-row grid and a 3-row table
            // get 3 new rows, and table row 0 lands in grid row 1.
            if (!((flxgrdRuntable.Rows.Count - 1) > theDataTable.Rows.Count))
                flxgrdRuntable.Rows.Add(theDataTable.Rows.Count);

            for (int index = 1; index <= theDataTable.Rows.Count; index++)
            {
                for (int columnIndex = 0; columnIndex < theDataTable.Columns.Count; columnIndex++)
                {
                    if (flxgrdRuntable.Cols.Contains(theDataTable.Columns[columnIndex].ColumnName))
                        flxgrdRuntable.SetData(index, theDataTable.Columns[columnIndex].ColumnName, theDataTable.Rows[index - 1][columnIndex]);
                }
            }
        }

        #endregion

        #region Edit Rutable

        /// <summary>
        /// Edits the runtable.
        /// </summary>
        private void EditRuntables()
        {
            // Loads a runtable file into the form. The grid is reset, the name comes from the file
            // name, the sample rows come from the Sample table, and each DeviceData element
            // restores that device's columns and data. A temporary copy of the file is made so
            // that later saves keep its XML frame. A missing file is reported and nothing changes.
            string fileLocation = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                  "Runtables" + Path.DirectorySeparatorChar + EditFileName;
            try
            {
                if (!File.Exists(fileLocation))
                {
                    SHMessageBox.Show(EditFileName + " does not exist.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                    return;
                }
                ResetControls();
                // Strips the folder part: ...\Runtables\Batch1.runtable gives Batch1.runtable, and
                // the next line makes it Batch1.
                string fileNameWithExtension = fileLocation.Replace((Directory.GetParent(fileLocation).FullName + Path.DirectorySeparatorChar), String.Empty);
                lblRuntableName.Text = fileNameWithExtension.Replace(".runtable", String.Empty);
                var theDataSet = new DataSet();
                theDataSet.ReadXml(fileLocation);
                // The wait cursor is switched back to the arrow in finally, also when reading
                // fails.
                Cursor = Cursors.WaitCursor;
                // A file without tables, or without sample rows, leaves an empty grid that is
                // still named after the file.
                if (theDataSet.Tables.Count > 0)
                {
                    var theSampleDatatable = theDataSet.Tables["Sample"];
                    if (theSampleDatatable.Rows.Count >= 1)
                    {
                        // Sample ID is the only column taken straight from the file's columns; all
                        // other columns come from the defaults and the drivers.
                        AddColumnsInEditMode(theSampleDatatable);
                        // Device info is allocated before the DeviceData elements below are
                        // matched against it.
                        TheRunTableCommonFunctions.AllocateMemoryToDevice();
                        // The copy is made from the file on disk before any of it is applied, so
                        // it matches the file exactly.
                        CreateTemporaryFile(fileLocation);
                        var xmlDoc = new XmlDocument { XmlResolver = null };
                        xmlDoc.Load(fileLocation);

                        var theRunTableNode = xmlDoc.SelectSingleNode("//RunTableData");
                        if (theRunTableNode != null)
                        {
                            XmlNodeList theDeviceNodeList = theRunTableNode.SelectNodes("//DeviceData");
                            if (theDeviceNodeList != null)
                            {
                                foreach (XmlNode deviceNode in theDeviceNodeList)
                                {
                                    string strDeviceGuid = string.Empty;
                                    if (deviceNode != null)
                                    {
                                        if (deviceNode.Attributes != null)
                                            strDeviceGuid = deviceNode.Attributes["Guid"].Value.ToUpper();
                                        // An element without attributes looks up an empty GUID; a
                                        // null result skips the element.
                                        InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(strDeviceGuid);
                                        if (iRunTableInfoforThisGuid != null)
                                        {
                                            TheRunTableCommonFunctions.AddColumnsDriverSpecific(iRunTableInfoforThisGuid);
                                            TheRunTableCommonFunctions.SetFlexGridProperties();
                                            // The device receives the element's inner XML as its
                                            // run-table data after its columns exist.
                                            iRunTableInfoforThisGuid.SetRunTableData(deviceNode.InnerXml);
                                        }
                                    }
                                }
                            }
                        }
                        // Positions are filled in before the rows are copied. The row numbers are
                        // rebuilt last, also when the file had no samples.
                        TheRunTableCommonFunctions.PopulateSampleAndPlatePositions();
                        SetFromTableToGrid(theSampleDatatable);
                    }
                }
                TheRunTableCommonFunctions.ResetRowNumbers();
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Creates the temporary file.
        /// </summary>
        /// <param name="strPath">The string path.</param>
        private void CreateTemporaryFile(string strPath)
        {
            // Copies the file at strPath to TemporaryRuntable.xml in the Runtables folder,
            // replacing any earlier copy. A missing source leaves an existing copy in place.
            string fileLocation = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Runtables" + Path.DirectorySeparatorChar;
            string theTempFilePath = fileLocation + "TemporaryRuntable.xml";
            var theXmlDocument = new XmlDocument { XmlResolver = null };
            if (File.Exists(strPath))
                theXmlDocument.Load(strPath);
            else
                return;
            theXmlDocument.Save(theTempFilePath);
        }

        /// <summary>
        /// Adds the clumns in edit mode.
        /// </summary>
        /// <param name="dtDataTable">The dt data table.</param>
        private void AddColumnsInEditMode(DataTable dtDataTable)
        {
            // Of the file's columns, only Sample ID is added, and only when the grid lacks it. The
            // new column holds strings and uses its name as caption.
            for (int i = 0; i < dtDataTable.Columns.Count; i++)
            {
                if (!flxgrdRuntable.Cols.Contains(dtDataTable.Columns[i].ColumnName) && ((dtDataTable.Columns[i].ColumnName).Is("Sample ID")))
                {
                    flxgrdRuntable.Cols.Add();
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name =
                        dtDataTable.Columns[i].ColumnName;
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption =
                        dtDataTable.Columns[i].ColumnName;
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].DataType = Type.GetType("System.String");
                }
            }
        }

        #endregion

        #endregion

        #region Methods

        #region AddInRunTable

        /// <summary>
        /// Creates the default columns like method, Result, Sampleid, volume, position.
        /// </summary>
        public void AddInRunTable()
        {

            // Makes sure the default columns exist, adding each one only when missing: Method (a
            // drop-down of the project's method names), Result file, then Injection volume (ul),
            // Sample position and Plate position when a vial-based autosampler is present, and
            // finally Sample ID. The Method editor is rebuilt on every call, so its list matches
            // the Methods folder at that moment. The method returns at once while the grid or its
            // columns do not exist yet.
            try
            {
                if (flxgrdRuntable == null)
                    return;
                if (flxgrdRuntable.Cols == null)
                    return;
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException during these checks is treated like a missing grid.
                return;
            }

            if (!flxgrdRuntable.Cols.Contains("Method"))
            {
                flxgrdRuntable.Cols.Add();
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name = "Method";
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption = "Method";

                // DropDownList lets the user pick only listed methods, and closing the list runs
                // the row handling in TheComboBoxMethodsDropDownClosed.
                ComboBox theComboBoxMethods = new ComboBox();
                string currentProjectPath = Utils.ProjectLocation() + Utils.GetCurrentProject();
                theComboBoxMethods.DisplayMember = "Name";
                theComboBoxMethods.ValueMember = "Name";
                theComboBoxMethods.DataSource = GetCurrentProjectMethods(currentProjectPath, "Methods");
                theComboBoxMethods.DropDownStyle = ComboBoxStyle.DropDownList;
                theComboBoxMethods.DropDownClosed += TheComboBoxMethodsDropDownClosed;
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Editor = theComboBoxMethods;
            }
            else
            {
                ComboBox theComboBoxMethods = new ComboBox();
                string currentProjectPath = Utils.ProjectLocation() + Utils.GetCurrentProject();
                theComboBoxMethods.DisplayMember = "Name";
                theComboBoxMethods.ValueMember = "Name";
                theComboBoxMethods.DataSource = GetCurrentProjectMethods(currentProjectPath, "Methods");
                theComboBoxMethods.DropDownStyle = ComboBoxStyle.DropDownList;
                theComboBoxMethods.DropDownClosed += TheComboBoxMethodsDropDownClosed;
                flxgrdRuntable.Cols["Method"].Editor = theComboBoxMethods;

            }

            if (!flxgrdRuntable.Cols.Contains("ResultFilePrefix"))
            {
                flxgrdRuntable.Cols.Add();
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name = "ResultFilePrefix";
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption = "Result file";
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].DataType = Type.GetType("System.String");
            }

            if (TheRunTableCommonFunctions.HasVialBasedAS)
            {
                // A column named "Injection volume" also counts as present, so no second volume
                // column is added.
                if (!flxgrdRuntable.Cols.Contains("Injection volume") && !flxgrdRuntable.Cols.Contains("Injection volume (ul)"))
                {
                    flxgrdRuntable.Cols.Add();
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name = "Injection volume (ul)";
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption = "Injection volume (ul)";
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].DataType = Type.GetType("System.String");
                }

                if (!flxgrdRuntable.Cols.Contains("Sample position"))
                {
                    flxgrdRuntable.Cols.Add();
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name = "Sample position";
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption = "Sample position";
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].DataType = Type.GetType("System.String");
                }

                if (!flxgrdRuntable.Cols.Contains("Plate position"))
                {
                    flxgrdRuntable.Cols.Add();
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name = "Plate position";
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption = "Plate position";
                    flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].DataType = Type.GetType("System.String");
                }
            }
            if (!flxgrdRuntable.Cols.Contains("Sample ID"))
            {
                flxgrdRuntable.Cols.Add();
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Name = "Sample ID";
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].Caption = "Sample ID";
                flxgrdRuntable.Cols[flxgrdRuntable.Cols.Count - 1].DataType = Type.GetType("System.String");
            }
        }

        #endregion

        #region ComboBox method events

        /// <summary>
        /// Combo Box method drop down closed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TheComboBoxMethodsDropDownClosed(object sender, EventArgs e)
        {
            // Runs after a method has been picked and marks the table modified. On the placeholder
            // row it appends a new placeholder and fills defaults into the edited row from the row
            // above. On any other row, with a vial-based autosampler, it passes the method to the
            // injection volume columns. The selected row is restored at the end.
            Debug.WriteLine("theComboBoxMethods_DropDownClosed");
            try
            {
                // RowSel is -1 when no row is selected.
                if (flxgrdRuntable.RowSel <= -1)
                    return;


                FormStatus = "Modified";
                int iSelectedRowIndex = flxgrdRuntable.RowSel;
                bool isNewRowAdded = false;
                // The last row is the placeholder. Choosing a method there turns it into a sample
                // row, and a new placeholder is appended.
                if ((flxgrdRuntable.Rows.Count - 1) == flxgrdRuntable.RowSel)
                {
                    flxgrdRuntable.Rows.Add();
                    isNewRowAdded = true;
                }
                else
                {
                    if (TheRunTableCommonFunctions.HasVialBasedAS)
                    {
                        string strMethodName = ((ComboBox)sender).Text;
                        // May throw ApplicationException when the method covers none of the
                        // configured devices; the general catch below logs and shows it.
                        ValidateInjectionVolume(strMethodName);
                    }
                }

                if (isNewRowAdded)
                {
                    // Three rows after the append mean the edited row is the first sample and has
                    // no row above to copy defaults from. The appended row is removed again and no
                    // defaults are set.
                    if (flxgrdRuntable.Rows.Count == 3)
                    {
                        SHMessageBox.Show("Default values can not be set", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                        flxgrdRuntable.Rows.Remove(flxgrdRuntable.Rows.Count - 1);
                        return;
                    }
                    // Worked case: header, two samples and placeholder make 4 rows. Choosing a
                    // method on row 3 appends row 4; Count − 3 = 2 is then the source row, and
                    // FillDefaultDataInRow fills row Count − 2 = 3.
                    FillDefaultValueInLastRow((flxgrdRuntable.Rows.Count - 3), true);
                    TheRunTableCommonFunctions.ResetRowNumbers();
                }
                // Restores the row that was selected before rows were appended, so the selection
                // stays on the edited row.
                flxgrdRuntable.RowSel = iSelectedRowIndex;
                flxgrdRuntable.HighLight = HighLightEnum.WithFocus;
            }
            catch (ArgumentException exArg)
            {
                // ArgumentExceptions are shown without being logged; every other exception is
                // logged by the next catch.
                SHMessageBox.Show(exArg.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                return;
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }

        }

        /// <summary>
        /// Validates the injection volume.
        /// </summary>
        /// <param name="strMethodName">Name of the string method.</param>
        private void ValidateInjectionVolume(String strMethodName)
        {
            // For each configured device whose GUID appears on a DeviceMethod element of the
            // method file, passes the method XML to that device's injection volume column, if it
            // has one. Throws ApplicationException when no configured device appears in the method
            // file; a missing method file does nothing.
            string strMethodFileName = strMethodName;
            string strCurrentProjectPath = Utils.ProjectLocation() + Utils.GetCurrentProject();
            string strMethodPath = strCurrentProjectPath + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + strMethodFileName + ".method";
            if (File.Exists(strMethodPath))
            {
                var theXmlDocument = new XmlDocument { XmlResolver = null };
                theXmlDocument.Load(strMethodPath);
                XmlNodeList deviceIDNodes = theXmlDocument.SelectNodes("//DeviceMethod");
                string activeCon = Utils.GetActivatedConfig();
                var theConfiguredDevices = Utils.GetConfiguredDrivers(activeCon);
                bool flag = false;
                foreach (string configuredDevice in theConfiguredDevices)
                {
                    if (deviceIDNodes != null)
                    {
                        foreach (XmlNode fileNameNode in deviceIDNodes)
                        {
                            if (fileNameNode.Attributes != null)
                            {
                                // The GUID comparison uses the Is extension. After a configured
                                // device with run-table info has matched, the break below ends the
                                // search for that device.
                                string strDeviceGuid = fileNameNode.Attributes["Guid"].Value;
                                if (configuredDevice.Is(strDeviceGuid))
                                {
                                    InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid;
                                    try
                                    {
                                        iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(configuredDevice);
                                        // flag records that at least one configured device was
                                        // found in the method and looked up without an
                                        // ApplicationException, even if the lookup returned null.
                                        flag = true;
                                    }
                                    catch (ApplicationException)
                                    {
                                        iRunTableInfoforThisGuid = null;
                                    }
                                    if (iRunTableInfoforThisGuid != null)
                                    {
                                        foreach (IRunTableColumn t in iRunTableInfoforThisGuid)
                                            if (t.GetColumnName.Is("INJECTION VOLUME (UL)") || t.GetColumnName.Is("INJECTION VOLUME"))
                                            {
                                                t.SetMethod(theXmlDocument.InnerXml);
                                                break;
                                            }
                                        break;
                                    }
                                }

                            }
                        }
                    }

                }
                if (!flag)
                    throw new ApplicationException("The selected method does not contain a method for the devices in the active system configuration.");
            }
        }

        #endregion

        #region Current project methods

        /// <summary>
        /// Creates the current project methods and returns list of methods with name of methods.
        /// </summary>
        /// <param name="strCurrPrjPath">Current project path</param>
        /// <param name="strprojectSubFolder">Current project sub folder</param>
        /// <returns>DataTable.</returns>
        private DataTable GetCurrentProjectMethods(string strCurrPrjPath, string strprojectSubFolder)
        {
            // Lists every file in the project's given subfolder by its name up to the last dot;
            // "Std.v2.method", for example, becomes "Std.v2". Any extension is accepted. A blank
            // subfolder name returns an empty table.
            DataTable theDataTable = CreateTable();
            theDataTable.Rows.Clear();
            if (strprojectSubFolder.Trim() != String.Empty)
            {
                strCurrPrjPath = strCurrPrjPath + Path.DirectorySeparatorChar + strprojectSubFolder;
                var strSubMethodFolder = new DirectoryInfo(strCurrPrjPath);

                FileInfo[] theListFileinfo = strSubMethodFolder.GetFiles();
                if (theListFileinfo.Length > 0)
                {
                    foreach (var methodfile in theListFileinfo)
                    {
                        DataRow dr = theDataTable.NewRow();
                        string methodFileName = methodfile.Name;
                        int dotIndex = methodFileName.LastIndexOf('.');
                        string methodPathRemovedExtension = methodFileName.Substring(0, dotIndex);

                        dr["Name"] = methodPathRemovedExtension;
                        theDataTable.Rows.Add(dr);
                    }
                }
                return theDataTable;
            }
            return theDataTable;
        }

        #endregion

        #region ShowRunTableDlg

        /// <summary>
        /// Shows the create runtable dialog.
        /// Displays the runtable create window.
        /// </summary>
        private void ShowRunTableDlg(string dlgTitleText)
        {
            // Shows the create dialog modally on this grid. One dialog instance is kept on the
            // helper and reused, so its state carries over between Create Runtable and Add
            // samples. Abort closes this form; every other result marks the table modified.
            try
            {
                var frm1 = TheRunTableCommonFunctions.ThefrmRunTableCreateDialog ?? new frmRunTableCreateDialog();
                frm1.FlxgrdRuntable = flxgrdRuntable;
                TheRunTableCommonFunctions.ThefrmRunTableCreateDialog = frm1;
                frm1.TheRunTableCommonFunctions = TheRunTableCommonFunctions;
                frm1.Text = dlgTitleText;
                var result = frm1.ShowDialog();
                EnableRuntableButtons((frmCoreMain)MdiParent, false);
                if (result == DialogResult.Abort) //Do not create the runtable.
                    Close();
                FormStatus = "Modified";
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region ShowVialPositionDialog

        /// <summary>
        /// Handles the Click event of the ButVialposition control.
        /// Shows vial position dialog.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButVialpositionClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the vial dialog as a full editor. On OK its returned grid replaces this
                // form's grid reference.
                SelectVialPosition(false, false);
                return;
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }

        }

        /// <summary>
        /// Returns the run-table info of the first device key that matches a known driver of type
        /// autosampler or DBSA, compared case-insensitively, or null when none matches. When
        /// several match, the hashtable's enumeration order decides which one is returned.
        /// </summary>
        private InterfaceDefinitions.IRunTableInfo GetAutoSampler()
        {
            var configuredDrivers = DriverFinder.Instance;
            var activeCon = Utils.GetActivatedConfig();
            var enumerator = theHtiRunTableInfo.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                foreach (DeviceDriverInfo deviceDriver in configuredDrivers.DeviceDriverInfo)
                {
                    string deviceGuidInConfig = Convert.ToString(enumerator.Current);

                    if (String.Compare(deviceGuidInConfig, deviceDriver.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0 && String.Compare(deviceDriver.General.DeviceType, "autosampler", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        var iRunTableInfoforThisGuid = theHtiRunTableInfo[deviceGuidInConfig] as InterfaceDefinitions.IRunTableInfo;
                        return iRunTableInfoforThisGuid;
                    }
                    if (String.Compare(deviceGuidInConfig, deviceDriver.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0 && String.Compare(deviceDriver.General.DeviceType, "DBSA", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        var iRunTableInfoforThisGuid = theHtiRunTableInfo[deviceGuidInConfig] as InterfaceDefinitions.IRunTableInfo;
                        return iRunTableInfoforThisGuid;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The same search as GetAutoSampler, but accepting only drivers of type DBSA.
        /// </summary>
        private InterfaceDefinitions.IRunTableInfo GetDBSA()
        {
            var theConfiguredDevices = DriverFinder.Instance;
            var activeConfig = Utils.GetActivatedConfig();
            IEnumerator enumerator = theHtiRunTableInfo.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                foreach (DeviceDriverInfo deviceDriver in theConfiguredDevices.DeviceDriverInfo)
                {
                    string deviceGuidInConfig = Convert.ToString(enumerator.Current);

                    if ((String.Compare(deviceGuidInConfig, deviceDriver.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0) && (String.Compare(deviceDriver.General.DeviceType, "DBSA", StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        var iRunTableInfoforThisGuid = theHtiRunTableInfo[deviceGuidInConfig] as InterfaceDefinitions.IRunTableInfo;
                        return iRunTableInfoforThisGuid;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Validates the sample positions, shows the vial position dialog, and returns OK only when
        /// the user confirms it. The device used is the DBSA when the helper reports a DBSA and no
        /// vial-based autosampler, and the autosampler otherwise. Rows with complete positions are
        /// checked by the device columns and collected into theSelectedList, either all such rows
        /// or only the selected ones. The first invalid row stops the collection and is reported
        /// instead of showing the dialog. Abort means there is no valid table or device; Cancel
        /// covers an invalid position or a dismissed dialog.
        /// </summary>
        private DialogResult SelectVialPosition(bool isIntermediateScreen, bool isSelectedSampleSubmit)
        {

            // Needs at least one row beyond the header, and row 1 must have a method.
            if (!IsRuntableValid())
                return DialogResult.Abort;

            if (TheRunTableCommonFunctions == null)
            {
                SHMessageBox.Show("Plate type not available for the selected device.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                return DialogResult.Abort;
            }
            InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid;
            string strDlgMsg;
            if (TheRunTableCommonFunctions.HasDBSA && !TheRunTableCommonFunctions.HasVialBasedAS)
            {
                iRunTableInfoforThisGuid = GetDBSA();
                strDlgMsg = "DBSA";
            }
            else
            {
                iRunTableInfoforThisGuid = GetAutoSampler();
                strDlgMsg = "autosampler";
            }
            if (iRunTableInfoforThisGuid == null)
            {
                SHMessageBox.Show("No " + strDlgMsg + " is selected, please select " + strDlgMsg + " in configuration.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK);
                return DialogResult.Abort;
            }

            // The device's run-table data must be XML. A parse failure shows the raw text and is
            // rethrown to the caller's handler.
            var theXmlDocument = new XmlDocument();
            string runtableData = string.Empty;
            try
            {
                runtableData = iRunTableInfoforThisGuid.GetRunTableData();
                theXmlDocument.LoadXml(runtableData);
            }
            catch (XmlException)
            {
                SHMessageBox.Show("Error while evaluating the runtable XML for the plate type. The XML was:" + Environment.NewLine + runtableData, "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                throw;
            }
            // The plate type is the plateType element, else the CardRackType element, else the
            // whole document's text.
            XmlNode plateType = theXmlDocument.SelectSingleNode("//plateType");
            if (plateType == null)
                plateType = theXmlDocument.SelectSingleNode("//CardRackType");

            var frmVialPosition = new frmVialPositionDialog
            {
                PlateType = plateType != null ? plateType.InnerText : theXmlDocument.InnerText,
                IsIntermediateScreen = isIntermediateScreen,
                AutoSize = true,
                StartPosition = FormStartPosition.CenterParent,
                RuntableGrid = flxgrdRuntable,
                theIRunTableInfo = iRunTableInfoforThisGuid,
                IsForDBSA = TheRunTableCommonFunctions.HasDBSA && !TheRunTableCommonFunctions.HasVialBasedAS,
            };

            // A new table on every call, so rows from an earlier call never remain.
            theSelectedList = new Hashtable();
            IRunTableColumn theCardRackPosition = null;
            IRunTableColumn thePlatePosition = null;
            IRunTableColumn theSpotPosition = null;
            IRunTableColumn theCardRackType = null;
            IRunTableColumn theFilterCard = null;

            string strInvalidPlatePos = string.Empty;
            string strInvalidSamplePos = string.Empty;
            string strInvalidSpotPos = string.Empty;
            string strInvalidCardRackPos = string.Empty;
            string strInvalidFilterCardPos = string.Empty;

            // Vial-based autosampler: a row needs both Sample position and Plate position filled.
            // Rows missing either are neither checked nor listed.
            if (TheRunTableCommonFunctions.HasVialBasedAS)
            {
                foreach (IRunTableColumn theIRunTableColumn in iRunTableInfoforThisGuid)
                {
                    if (theIRunTableColumn.GetColumnName == "Plate position")
                        thePlatePosition = theIRunTableColumn;
                    if (theIRunTableColumn.GetColumnName == "Sample position")
                        theCardRackPosition = theIRunTableColumn;
                }
                // Rows 1 to Count − 2 are the sample rows; the placeholder is left out.
                for (int i = 1; i < flxgrdRuntable.Rows.Count - 1; i++)
                {
                    object strCardRackPosition = null;
                    object strPlatePosition = null;

                    if (theCardRackPosition != null)
                        strCardRackPosition = flxgrdRuntable.Rows[i]["Sample position"];
                    if (thePlatePosition != null)
                        strPlatePosition = flxgrdRuntable.Rows[i]["Plate position"];
                    if (strCardRackPosition != null && string.CompareOrdinal(strCardRackPosition.ToString(), string.Empty) != 0)
                    {
                        if (strPlatePosition != null && string.CompareOrdinal(strPlatePosition.ToString(), string.Empty) != 0)
                        {
                            try
                            {
                                // The plate is checked before the sample. An ArgumentException
                                // from either stops the loop at that row and records the row
                                // number with the rejected value.
                                thePlatePosition.ValidateValue(strPlatePosition.ToString());
                            }
                            catch (ArgumentException)
                            {
                                strInvalidPlatePos = i.ToString(CultureInfo.InvariantCulture) + " (" + strPlatePosition + ")";
                                break;
                            }
                            try
                            {
                                theCardRackPosition.ValidateValue(strCardRackPosition.ToString());
                            }
                            catch (ArgumentException)
                            {
                                strInvalidSamplePos = i.ToString(CultureInfo.InvariantCulture) + " (" + strCardRackPosition + ")";
                                break;
                            }
                            if (isSelectedSampleSubmit)
                            {
                                if (flxgrdRuntable.Rows[i].Selected)
                                {
                                    // Entries read "plate:sample"; row 4 with plate 2 and sample
                                    // 15, for example, gives 4 → "2:15".
                                    var position = strPlatePosition + ":" + strCardRackPosition;
                                    theSelectedList.Add(i, position); //gets the selected samples
                                }
                            }
                            else
                            {
                                var position = strPlatePosition + ":" + strCardRackPosition;
                                theSelectedList.Add(i, position); //gets the selected samples
                            }
                        }
                    }
                }
            }
            else if (TheRunTableCommonFunctions.HasDBSA)
            {
                // DBSA: a row needs Card rack, Filter card and Spot position all filled, and the
                // values are checked in the order filter card, spot, card rack.
                foreach (IRunTableColumn theIRunTableColumn in iRunTableInfoforThisGuid)
                {
                    if (theIRunTableColumn.GetColumnName == "Card rack")
                        theCardRackType = theIRunTableColumn;
                    if (theIRunTableColumn.GetColumnName == "Filter card")
                        theFilterCard = theIRunTableColumn;
                    if (theIRunTableColumn.GetColumnName == "Spot position")
                        theSpotPosition = theIRunTableColumn;
                }
                for (int i = 1; i < flxgrdRuntable.Rows.Count - 1; i++)
                {
                    object strSpotPos = null;
                    object strFilterCard = null;
                    object strCartRackPosition = null;

                    if (theSpotPosition != null)
                        strSpotPos = flxgrdRuntable.Rows[i]["Spot position"];
                    if (theFilterCard != null)
                        strFilterCard = flxgrdRuntable.Rows[i]["Filter card"];
                    if (theCardRackType != null)
                        strCartRackPosition = flxgrdRuntable.Rows[i]["Card rack"];

                    if (strSpotPos != null && string.CompareOrdinal(strSpotPos.ToString(), string.Empty) != 0)
                    {
                        if (strFilterCard != null && string.CompareOrdinal(strFilterCard.ToString(), string.Empty) != 0)
                        {
                            if (strCartRackPosition != null && string.CompareOrdinal(strCartRackPosition.ToString(), string.Empty) != 0)
                            {
                                try
                                {
                                    theFilterCard.ValidateValue(strFilterCard.ToString());
                                }
                                catch (ArgumentException)
                                {
                                    strInvalidFilterCardPos = i.ToString(CultureInfo.InvariantCulture) + " (" + strFilterCard + ")";
                                    break;
                                }
                                try
                                {
                                    theSpotPosition.ValidateValue(strSpotPos.ToString());
                                }
                                catch (ArgumentException)
                                {
                                    strInvalidSpotPos = i.ToString(CultureInfo.InvariantCulture) + " (" + strSpotPos + ")";
                                    break;
                                }
                                try
                                {
                                    theCardRackType.ValidateValue(strCartRackPosition.ToString());
                                }
                                catch (ArgumentException)
                                {
                                    strInvalidCardRackPos = i.ToString(CultureInfo.InvariantCulture) + " (" + strCartRackPosition + ")";
                                    break;
                                }

                                if (isSelectedSampleSubmit)
                                {
                                    if (flxgrdRuntable.Rows[i].Selected)
                                    {
                                        // Card rack "00" is listed as "A"; for example, rack 00,
                                        // filter 3 and spot 7 give "A:3:7".
                                        string cardRackType = strCartRackPosition.ToString() == "00" ? "A" : strCartRackPosition.ToString();
                                        var position = cardRackType + ":" + strFilterCard + ":" + strSpotPos;
                                        theSelectedList.Add(i, position); //gets the selected samples
                                    }
                                }
                                else
                                {
                                    string cardRackType = strCartRackPosition.ToString() == "00" ? "A" : strCartRackPosition.ToString();
                                    var position = cardRackType + ":" + strFilterCard + ":" + strSpotPos;
                                    theSelectedList.Add(i, position); //gets the selected samples
                                }

                            }
                        }
                    }
                }
            }

            DialogResult theResult = DialogResult.Cancel;

            // At most one of these strings is set, because the loops stop at the first invalid
            // value.
            if (!String.IsNullOrEmpty(strInvalidSamplePos))
            {
                SHMessageBox.Show("The runtable contains an invalid sample position at line " + strInvalidSamplePos + ".", "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
            }
            else if (!String.IsNullOrEmpty(strInvalidSpotPos))
            {
                SHMessageBox.Show("The runtable contains an invalid spot position at line " + strInvalidSpotPos + ".", "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
            }
            else if (!String.IsNullOrEmpty(strInvalidPlatePos))
            {
                SHMessageBox.Show("The runtable contains an invalid plate position at line " + strInvalidPlatePos + ".", "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
            }
            else if (!String.IsNullOrEmpty(strInvalidCardRackPos))
            {
                SHMessageBox.Show("The runtable contains an invalid card rack position at line " + strInvalidCardRackPos + ".", "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
            }
            else if (!String.IsNullOrEmpty(strInvalidFilterCardPos))
            {
                SHMessageBox.Show("The runtable contains an invalid filter card position at line " + strInvalidFilterCardPos + ".", "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
            }
            else
            {
                // The dialog receives the collected positions before it is shown; nothing is shown
                // if a position was invalid.
                frmVialPosition.SelectedVials = theSelectedList;
                theResult = frmVialPosition.ShowDialog();
            }


            if (theResult == DialogResult.OK)
            {
                // As a full editor, the dialog's grid becomes this form's grid, and changes made
                // in the dialog mark the table modified.
                if (!isIntermediateScreen)
                {
                    flxgrdRuntable = frmVialPosition.RuntableGrid;
                    if (frmVialPosition.IsModified)
                        FormStatus = "Modified";
                }
                // The dialog is disposed on both paths once its results have been read.
                frmVialPosition.Dispose();
                return DialogResult.OK;
            }
            frmVialPosition.Dispose();
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Determines whether [is runtable valid].
        /// </summary>
        /// <returns><c>true</c> if [is runtable valid]; otherwise, <c>false</c>.</returns>
        private bool IsRuntableValid()
        {
            // Needs at least two rows and a method in row 1. A grid of header and placeholder
            // passes the count check and then fails because the placeholder has no method.
            if ((flxgrdRuntable.Rows.Count >= 2))
            {
                string currentMethodName = Convert.ToString(flxgrdRuntable.Rows[1]["Method"]);
                if (string.CompareOrdinal(currentMethodName, string.Empty) == 0)
                {
                    SHMessageBox.Show("Runtable data invalid.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                    return false;
                }
            }
            else
            {
                SHMessageBox.Show("Runtable data invalid.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                return false;
            }
            return true;
        }

        #endregion

        #region ChkAndShowQueueForms
        /// <summary>
        /// CHecks whether the queue form is open or not and shows the queue form
        /// </summary>
        /// <returns>The queue form.</returns>
        private frmQueue ChkAndShowQueueForms()
        {
            // Looks for the queue window among the parent's MDI children by form name and restores
            // and focuses it. When there is none, one is created through the form factory and
            // shown.
            frmQueue frmQueueStatus = null;
            bool boolExist = false;
            var thefrmCoreMain = MdiParent as frmCoreMain;
            Debug.Assert(thefrmCoreMain != null, "thefrmCoreMain cannot be null");

            foreach (Form childForm in thefrmCoreMain.MdiChildren)
            {
                if (childForm.Name == "frmQueue")
                {
                    frmQueueStatus = childForm as frmQueue;
                    Debug.Assert(frmQueueStatus != null, "thefrmQueue cannot be null");

                    frmQueueStatus.Visible = true;
                    frmQueueStatus.WindowState = FormWindowState.Normal;
                    frmQueueStatus.Focus();
                    boolExist = true;
                    break;
                }
            }
            if (!boolExist)
            {
                frmQueueStatus = (frmQueue)FormFactory.ShowForms("frmQueue", thefrmCoreMain);
                frmQueueStatus.Show();
            }
            return frmQueueStatus;
        }
        #endregion

        #region Maximum size changed

        /// <summary>
        /// Handles the MaximumSizeChanged event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTableMaximumSizeChanged1(object sender, EventArgs e)
        {
            // Maximizing the window also selects the runtable ribbon tab.
            if (WindowState == FormWindowState.Maximized)
            {
                var frmCoreMain = (frmCoreMain)MdiParent;
                frmCoreMain.rbnCoreMain.Tabs["rbnTabRunTable"].Selected = true;
            }
        }

        #endregion

        #region CHelp click

        /// <summary>
        /// Handles the Click event of the PicBoxHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PicBoxHelpClick(object sender, EventArgs e)
        {
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.Scevent_control_basics__vial_position__runtable);
        }

        #endregion

        #region FlxgrdRuntableAfterEdit

        /// <summary>
        /// Handles the AfterEdit event of the flxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RowColEventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableAfterEdit(object sender, RowColEventArgs e)
        {
            // Every finished edit validates the cell and marks the table modified, even when
            // validation fails. A failed validation cancels the edit through e.Cancel.
            try
            {
                bool bCancel = false;
                ValidateRuntableCell(e.Row, e.Col, ref bCancel);
                FormStatus = "Modified";
                e.Cancel = bCancel;
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        /// <summary>
        /// Validate runtable cell.
        /// </summary>
        /// <param name="iRowNum"> The row number</param>
        /// <param name="iColNum"> The column index</param>
        /// <param name="bCancel"> The bCancel</param>
        private void ValidateRuntableCell(int iRowNum, int iColNum, ref bool bCancel)
        {
            // Validates one cell against its row's method. The method file is loaded; for each
            // DeviceMethod whose device is in the active configuration and has run-table info, the
            // device column whose name equals the cell's column caption gets the method XML and
            // validates the value. A valid value is written back in the form the column returns;
            // an invalid one records the error cell and message, selects the cell and cancels. A
            // missing method file means nothing is checked, and reaching the end clears any
            // recorded error.
            try
            {
                string methodFileName = Convert.ToString(flxgrdRuntable.GetData(iRowNum, "Method"));
                string currentMethod = Utils.ProjectLocation() + Utils.GetCurrentProject();
                string strMethodFile = currentMethod + Path.DirectorySeparatorChar + "Methods" +
                                       Path.DirectorySeparatorChar + methodFileName + ".method";
                if (File.Exists(strMethodFile))
                {

                    var theXmlDocument = new XmlDocument { XmlResolver = null };
                    theXmlDocument.Load(strMethodFile);
                    XmlNodeList deviceIdNodes = theXmlDocument.SelectNodes("//DeviceMethod");
                    var configuredDevices = Utils.GetConfiguredDrivers(Utils.GetActivatedConfig());
                    if (deviceIdNodes != null)
                    {
                        foreach (XmlNode deviceIDNode in deviceIdNodes)
                        {
                            string strDeviceGuid = string.Empty;
                            if (deviceIDNode != null)
                            {
                                if (deviceIDNode.Attributes != null)
                                    strDeviceGuid = deviceIDNode.Attributes["Guid"].Value.ToUpper();
                                // Method GUIDs are upper-cased and compared exactly with the
                                // configured list; devices in the method but not in the active
                                // configuration are skipped.
                                if (configuredDevices.IndexOf(strDeviceGuid) < 0)
                                {
                                    continue;
                                }
                                InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(strDeviceGuid);
                                if (iRunTableInfoforThisGuid != null)
                                {
                                    try
                                    {
                                        foreach (IRunTableColumn theIRunTableColumn in iRunTableInfoforThisGuid)
                                        {
                                            if ((flxgrdRuntable.Cols[iColNum].Caption.Equals(theIRunTableColumn.GetColumnName)))
                                            {
                                                string strReturn;
                                                try
                                                {
                                                    theIRunTableColumn.SetMethod(deviceIDNode.InnerXml);
                                                    // ValidateValue's return is the value to store, so a
                                                    // column can normalize what the user typed.
                                                    strReturn = theIRunTableColumn.ValidateValue(Convert.ToString(flxgrdRuntable.Rows[iRowNum][iColNum]));
                                                }
                                                catch (Exception ex)
                                                {
                                                    // During this form's own FinishEditing calls the
                                                    // message is suppressed; the caller shows
                                                    // ValidationMessage instead.
                                                    if (!isFinishEditingMode)
                                                        SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                                    FormStatus = "Modified";
                                                    isAnyValidationError = true;
                                                    ValidationMessage = ex.Message;
                                                    iRowInErr = iRowNum;
                                                    iColInErr = iColNum;
                                                    flxgrdRuntable.Select(iRowInErr, iColInErr);
                                                    bCancel = true;
                                                    return;
                                                }
                                                // Only a column that matched and validated writes
                                                // back; other columns of the row stay as they are.
                                                flxgrdRuntable.Rows[iRowNum][iColNum] = strReturn;
                                                FormStatus = "Modified";
                                            }
                                        }
                                    }
                                    catch (ApplicationException)
                                    {
                                    }
                                }
                            }
                        }
                    }

                }
                // Reached after every check passed or when none applied, so any earlier error
                // record is cleared.
                isAnyValidationError = false;
                ValidationMessage = String.Empty;

            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
                bCancel = true;
                // strOldCellVal is empty, so the cell is cleared and scrolled into view.
                flxgrdRuntable.Rows[iRowNum][iColNum] = strOldCellVal;
                flxgrdRuntable.ShowCell(iRowNum, iColNum);
                FormStatus = "Modified";
            }
        }
        #endregion

        #region Form closing

        /// <summary>
        /// Handles the FormClosing event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void FrmRunTableFormClosing(object sender, FormClosingEventArgs e)
        {
            // Unsaved changes bring up a prompt whose default button is Cancel. Yes commits the
            // edit, refuses to close on a recorded error, validates and saves, and removes the
            // temporary copy only after a successful save; any failure cancels closing. No removes
            // the temporary copy and closes without saving, and Cancel keeps the form open. Every
            // answer sets BAlreadyAskedForExit on the main form, and an unchanged table closes
            // without a prompt.
            if (FormStatus != String.Empty)
            {
                DialogResult buttonPressed = SHMessageBox.Show("Do you want to save the runtable before closing the window?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNoCancelDefaultCancel, SHMessageBox.MessageBoxIcons.QuestionQuestion);
                if (buttonPressed == DialogResult.Yes)
                {
                    isFinishEditingMode = true;
                    flxgrdRuntable.FinishEditing();
                    isFinishEditingMode = false;
                    // A cell error recorded by the commit above keeps the window open with its
                    // message.
                    if (isAnyValidationError)
                    {
                        SHMessageBox.Show(ValidationMessage, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                        e.Cancel = true;
                        frmCoreMain.BAlreadyAskedForExit = true;
                        return;
                    }
                    if (ValidateRuntableAndSave(false))
                    {
                        frmCoreMain.BAlreadyAskedForExit = true;
                        if (SaveWithValidation())
                            DeleteTempFile();
                        else
                            e.Cancel = true;
                    }
                    else
                    {
                        e.Cancel = true;
                        frmCoreMain.BAlreadyAskedForExit = true;
                    }
                }
                else if (buttonPressed == DialogResult.No)
                {
                    frmCoreMain.BAlreadyAskedForExit = true;
                    DeleteTempFile();
                }
                else if (buttonPressed == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    frmCoreMain.BAlreadyAskedForExit = true;
                }
            }

            // The main window title drops the runtable name only when the form really closes.
            if (!e.Cancel)
            {
                SetFormTitle(string.Empty);
            }
        }

        /// <summary>
        /// Deletes the temp file created while opening / loading the file.
        /// </summary>
        private static void DeleteTempFile()
        {
            // The path is fixed for each project, so there is one temporary copy however many
            // runtable windows are open.
            string fileLocation = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                  "Runtables" + Path.DirectorySeparatorChar + "TemporaryRuntable.xml";
            if (File.Exists(fileLocation))
            {
                File.Delete(fileLocation);
            }
        }

        #endregion

        #region Grid mouse up

        /// <summary>
        /// Handles the MouseUp event of the FlxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableMouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // A click in column 0 of the placeholder row inserts a sample row above it and
                // fills its defaults from the row above that. For example, with header, two
                // samples and the placeholder at row 3, the new row lands at 3, the placeholder
                // moves to 4, and defaults come from row 2.
                var theHitTestInfo = flxgrdRuntable.HitTest(e.X, e.Y);

                if (theHitTestInfo.Column == 0 && theHitTestInfo.Row == ((flxgrdRuntable.Rows.Count - 1)))
                {
                    flxgrdRuntable.Rows.Insert(flxgrdRuntable.Rows.Count - 1);
                    FormStatus = "Modified";
                    if (TheRunTableCommonFunctions != null)
                    {
                        FillDefaultValueInLastRow((flxgrdRuntable.Rows.Count - 1), false);
                        TheRunTableCommonFunctions.ResetRowNumbers();
                    }
                }
                else
                {
                    // Any other plain left click in column 0 toggles between ListBox mode (whole
                    // rows, used by Submit Selected Samples and multi-row removal) and CellRange
                    // mode. Holding Ctrl or using the right button leaves the mode alone.
                    if (((Control.ModifierKeys & Keys.Control) != Keys.Control) && ((Control.MouseButtons & MouseButtons.Right) != MouseButtons.Right))
                    {
                        if (theHitTestInfo.Column == 0)
                            flxgrdRuntable.SelectionMode = flxgrdRuntable.SelectionMode == SelectionModeEnum.ListBox ? SelectionModeEnum.CellRange : SelectionModeEnum.ListBox;
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region Default value management

        /// <summary>
        /// Fills the default value in last row.
        /// </summary>
        /// <param name="iRowIndex"> The row index</param>
        /// <param name="bIsLastRow">  The is last row</param>
        private void FillDefaultValueInLastRow(int iRowIndex, bool bIsLastRow)
        {
            // Finds the device info to take defaults from through the method of the source row:
            // row iRowIndex − 2 when a row is inserted (bIsLastRow false), or row iRowIndex when a
            // new last row follows. The method's DeviceMethod GUIDs are looked up in turn and the
            // last one with run-table info is kept; without a method file the info stays null.
            // FillDefaultDataInRow then writes the defaults.
            string methodFileName = string.Empty;
            if (!bIsLastRow)
            {
                // Guards the read of the source row two above iRowIndex.
                if ((flxgrdRuntable.Rows.Count - 1) > iRowIndex - 2)
                {
                    methodFileName = Convert.ToString(flxgrdRuntable.GetData(iRowIndex - 2, "Method"));
                }
            }
            else
            {
                if ((flxgrdRuntable.Rows.Count - 1) >= iRowIndex)
                {
                    methodFileName = Convert.ToString(flxgrdRuntable.GetData(iRowIndex, "Method"));
                }
            }
            string currentMethod = Utils.ProjectLocation() + Utils.GetCurrentProject();
            string strMethodFile = currentMethod + Path.DirectorySeparatorChar + "Methods" +
                                   Path.DirectorySeparatorChar + methodFileName + ".method";
            InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = null;
            if (File.Exists(strMethodFile))
            {
                var theXmlDocument = new XmlDocument { XmlResolver = null };
                theXmlDocument.Load(strMethodFile);
                XmlNodeList deviceIDNodes = theXmlDocument.SelectNodes("//DeviceMethod");
                if (deviceIDNodes != null)
                {
                    foreach (XmlNode deviceIDNode in deviceIDNodes)
                    {
                        string strDeviceGuid = string.Empty;
                        if (deviceIDNode != null)
                        {
                            if (deviceIDNode.Attributes != null)
                                strDeviceGuid = deviceIDNode.Attributes["Guid"].Value.ToUpper();
                            // Parsing and printing the GUID again gives one key format, hyphenated
                            // and without braces, which ToUpper then upper-cases. Text that is not
                            // a GUID throws FormatException.
                            var deviceGuid = new Guid(strDeviceGuid);
                            // A later device without run-table info (a detector) keeps the one found.
                            iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(deviceGuid.ToString().ToUpper()) ?? iRunTableInfoforThisGuid;
                        }
                    }
                }
            }
            // The info may still be null here, when the method file is missing or none of its
            // devices is known; the helper receives it as it is.
            FillDefaultDataInRow(iRowIndex, bIsLastRow, iRunTableInfoforThisGuid);
        }

        /// <summary>
        /// Fills the default value in last row.
        /// </summary>
        /// <param name="iRowIndex"> Row index</param>
        /// <param name="bIsLastRow"> The is last row</param>
        /// <param name="theIRunTableInfo">IRunTable info</param>
        private void FillDefaultDataInRow(int iRowIndex, bool bIsLastRow, InterfaceDefinitions.IRunTableInfo theIRunTableInfo)
        {
            // Reads the source row's sample and plate positions, left blank when the column is
            // absent, and passes them to the helper, which sets the defaults in the target row.
            // With bIsLastRow true the source is iRowIndex and the target is Rows.Count − 2, the
            // row above the placeholder; otherwise the source is iRowIndex − 2 and the target is
            // iRowIndex − 1. The grid edit is committed in the last-row case, and the rows are
            // renumbered in both.
            bool isSamplePositionExist = flxgrdRuntable.Cols.Contains("Sample Position");
            bool isPlatePositionExist = flxgrdRuntable.Cols.Contains("Plate Position");
            string strSrcSampleID = string.Empty;
            string strPlatePosition = string.Empty;
            if (bIsLastRow)
            {
                if (isSamplePositionExist) strSrcSampleID = Convert.ToString(flxgrdRuntable.Cols["Sample Position"][iRowIndex]);
                if (isPlatePositionExist) strPlatePosition = Convert.ToString(flxgrdRuntable.Cols["Plate Position"][iRowIndex]);
                TheRunTableCommonFunctions.SetDefaultValuesInLastRow(theIRunTableInfo, strSrcSampleID, strPlatePosition, (flxgrdRuntable.Rows.Count - 2), 1);
                flxgrdRuntable.FinishEditing();
            }
            else
            {
                if (isSamplePositionExist) strSrcSampleID = Convert.ToString(flxgrdRuntable.Cols["Sample Position"][iRowIndex - 2]);
                if (isPlatePositionExist) strPlatePosition = Convert.ToString(flxgrdRuntable.Cols["Plate Position"][iRowIndex - 2]);
                TheRunTableCommonFunctions.SetDefaultValuesInLastRow(theIRunTableInfo, strSrcSampleID, strPlatePosition, iRowIndex - 1, 1);

            }
            TheRunTableCommonFunctions.ResetRowNumbers();
        }

        /// <summary>
        /// Gets the can increment value.
        /// </summary>
        /// <param name="strValue">The string value.</param>
        /// <param name="iRowIndex">Row Index</param>
        /// <param name="iColIndex">Column index</param>
        /// <param name="strDefaultValue">The string default value.</param>
        /// <returns>System.String.</returns>
        private string GetCanIncrementVal(string strValue, int iRowIndex, int iColIndex, ref string strDefaultValue)
        {
            // Returns the value for a filled-down cell, decided by the first device column, among
            // the devices in the target row's method, whose name equals the cell's caption. An
            // incrementable column gives DoIncrement of the previous value; when DoIncrement
            // returns empty, the limit message is shown and the column default is returned and
            // written into strDefaultValue. A column that cannot increment, no matching column or
            // a missing method file return the value unchanged, and FormStatus is marked modified
            // in every case.
            FormStatus = "Modified";
            // The method is read from the target row, so each row increments under its own
            // method's devices.
            string methodFileName = Convert.ToString(flxgrdRuntable.GetData(iRowIndex, "Method"));
            string currentMethod = Utils.ProjectLocation() + Utils.GetCurrentProject();
            string strMethodFile = currentMethod + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + methodFileName + ".method";
            if (File.Exists(strMethodFile))
            {
                var theXmlDocument = new XmlDocument { XmlResolver = null };
                theXmlDocument.Load(strMethodFile);
                XmlNodeList deviceIDNodes = theXmlDocument.SelectNodes("//DeviceMethod");
                if (deviceIDNodes != null)
                {
                    foreach (XmlNode node in deviceIDNodes)
                    {
                        if (node != null)
                        {
                            InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = null;
                            if (node.Attributes != null)
                            {
                                string strDeviceGuid = node.Attributes["Guid"].Value.ToUpper();
                                iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(strDeviceGuid);
                            }
                            if (iRunTableInfoforThisGuid != null)
                            {
                                foreach (IRunTableColumn theIRunTableColumn in iRunTableInfoforThisGuid)
                                {
                                    if ((flxgrdRuntable.Cols[iColIndex].Caption.Equals(theIRunTableColumn.GetColumnName)))
                                    {
                                        if ((theIRunTableColumn.CanIncrement()))
                                        {
                                            var retcontent = theIRunTableColumn.DoIncrement(strValue, false);
                                            if (retcontent == String.Empty)
                                            {
                                                SHMessageBox.Show("Maximum limit is " + strValue + ". No further increments are possible in " + theIRunTableColumn.GetColumnName + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationExclamation);
                                                retcontent = theIRunTableColumn.GetDefaultValue;
                                                strDefaultValue = retcontent;
                                            }
                                            return retcontent;
                                        }
                                        return strValue;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return strValue;
        }

        #endregion

        #region Validate

        /// <summary>
        /// Validates every row of the runtable against the methods and the configured devices.
        /// </summary>
        /// <param name="isSelectedSampleSubmit">bool for the selected samples submit</param>
        /// <returns><c>true</c> if the runtable is valid.</returns>
        private bool ValidateRuntableAndSave(bool isSelectedSampleSubmit)
        {
            // Checks each sample row, or only the selected rows when isSelectedSampleSubmit is
            // true, and returns false at the first problem after showing it and selecting the
            // cell; nothing is written to disk. For each row, a method must be set, its file must
            // exist and it must cover every configured device. Each configured device's columns,
            // except Method and ResultFilePrefix, validate the row's values against that method.
            // The result file name must be non-blank, on one line and free of characters invalid
            // in file names, backslash excepted.
            bool flage = true;

            try
            {
                var configuredDrivers = DriverFinder.Instance;
                string activeCon = Utils.GetActivatedConfig();
                string strOldMethodFileName = string.Empty;
                string strNewXMLresult = string.Empty;

                // Rows 1 to Count − 2 are checked; the header and the placeholder are left out.
                for (int rowPos = 1; rowPos < flxgrdRuntable.Rows.Count - 1; rowPos++)
                {
                    if (isSelectedSampleSubmit)
                    {
                        if (!flxgrdRuntable.Rows[rowPos].Selected)
                            continue; // check selected samples
                    }
                    bool isRefreshMethodXML = false;
                    if (flxgrdRuntable.Cols.Contains("Method"))
                    {
                        if (flxgrdRuntable.Rows[rowPos]["Method"] != null)
                        {
                            string strMethodFileName = flxgrdRuntable.Rows[rowPos]["Method"].ToString().Trim();
                            if (String.IsNullOrEmpty(strMethodFileName))
                            {
                                SHMessageBox.Show("Please select a method for each row in runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                flage = false;
                                SetFocusOnInvalidCell(rowPos, "Method", "Please select a method for each row in runtable.");
                                return false;
                            }
                            // The method file is reloaded only when the method differs from that
                            // of the previous checked row, ignoring case. For rows using A, A, B,
                            // for example, A is loaded once and B once, and rows with an unchanged
                            // method reuse the method already set on the columns.
                            isRefreshMethodXML = (string.Compare(strOldMethodFileName, strMethodFileName, StringComparison.OrdinalIgnoreCase) != 0);

                            if (isRefreshMethodXML)
                            {
                                string currentMethod = Utils.ProjectLocation() + Utils.GetCurrentProject();
                                string strMethodFile = currentMethod + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + strMethodFileName + ".method";

                                if (File.Exists(strMethodFile))
                                {
                                    var theXmlDocument = new XmlDocument { XmlResolver = null };
                                    theXmlDocument.Load(strMethodFile);
                                    XmlNodeList deviceIDNodes = theXmlDocument.SelectNodes("//DeviceMethod");
                                    var theConfiguredDevices = Utils.GetConfiguredDrivers(Utils.GetActivatedConfig());
                                    // Throws when any configured device GUID is missing from the
                                    // method's upper-cased DeviceMethod GUIDs; the catch at the
                                    // end reports it and returns false.
                                    if (deviceIDNodes != null && theConfiguredDevices.Any(configuredDevice => !deviceIDNodes.Cast<XmlNode>().Where(c => (c.Attributes != null)).Select(c => c.Attributes["Guid"].Value.ToUpper()).ToList().Contains(configuredDevice)))
                                        throw new ApplicationException("Method '" + strMethodFileName + "' does not contain a method for all devices in the active system configuration.");
                                    if (theXmlDocument.InnerXml != string.Empty)
                                    {
                                        strNewXMLresult = theXmlDocument.InnerXml;
                                        strOldMethodFileName = strMethodFileName;
                                    }
                                }
                                else
                                {
                                    SHMessageBox.Show("Please select a method for each row in runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                    flage = false;
                                    SetFocusOnInvalidCell(rowPos, "Method", "Please select a method for each row in runtable.");
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            SHMessageBox.Show("Please select a method for each row in runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                            flage = false;
                            SetFocusOnInvalidCell(rowPos, "Method", "Please select a method for each row in runtable.");
                            return false;
                        }
                    }

                    foreach (string deviceGuidInConfig in Utils.GetConfiguredDrivers(activeCon))
                    {
                        foreach (DeviceDriverInfo deviceDriver in configuredDrivers.DeviceDriverInfo)
                        {
                            // The configured GUID is matched to a known driver ignoring case.
                            // After the first match that has run-table info, the driver search for
                            // this GUID stops.
                            if (String.Compare(deviceDriver.General.DeviceGuid.ToString(), deviceGuidInConfig, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                InterfaceDefinitions.IRunTableInfo iRunTableInfoforThisGuid = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(deviceDriver.General.DeviceGuid.ToString());
                                if (iRunTableInfoforThisGuid != null)
                                {
                                    foreach (IRunTableColumn theIRunTableColumn in iRunTableInfoforThisGuid)
                                    {
                                        try
                                        {
                                            if (isRefreshMethodXML)
                                                theIRunTableColumn.SetMethod(strNewXMLresult);
                                            // Method and ResultFilePrefix are skipped here; both
                                            // are checked on their own, before and after this
                                            // loop.
                                            if ((string.Compare(theIRunTableColumn.GetColumnName, "Method", StringComparison.OrdinalIgnoreCase) != 0) && (string.Compare(theIRunTableColumn.GetColumnName, "ResultFilePrefix", StringComparison.OrdinalIgnoreCase) != 0))
                                            {
                                                theIRunTableColumn.ValidateValue(Convert.ToString(flxgrdRuntable.Rows[rowPos][theIRunTableColumn.GetColumnName]));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            flage = false;
                                            SetFocusOnInvalidCell(rowPos, theIRunTableColumn.GetColumnName, ex.Message);
                                            SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                            return false;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    //Check ResultFilePrefix
                    if (flxgrdRuntable.Cols.Contains("ResultFilePrefix"))
                    {
                        if (flxgrdRuntable.Rows[rowPos]["ResultFilePrefix"] != null)
                        {
                            var resultFileName = flxgrdRuntable.Rows[rowPos]["ResultFilePrefix"].ToString().Trim();
                            if (String.IsNullOrEmpty(resultFileName))
                            {
                                SHMessageBox.Show("Please set a result file name for each row in runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                flage = false;
                                SetFocusOnInvalidCell(rowPos, "ResultFilePrefix", "Please set a result file name for each row in runtable.");
                                return false;
                            }
                            if (resultFileName.Contains(Environment.NewLine))
                            {
                                SHMessageBox.Show("The result file column cannot contain multiline entries.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                flage = false;
                                SetFocusOnInvalidCell(rowPos, "ResultFilePrefix", "Please use a correct datafile name.");
                                return false;
                            }
                            // Backslash is taken out of the forbidden set, so, for example,
                            // "Day1\Run01" passes while "Run*01" fails.
                            var invalidFilenameCharList = Path.GetInvalidFileNameChars().ToList(); //note: a single invalid char of the filename will immediately invalidate the filename.
                            invalidFilenameCharList.Remove('\\');
                            if (resultFileName.IndexOfAny(invalidFilenameCharList.ToArray()) >= 0)
                            {
                                SHMessageBox.Show("The result file column contains illegal characters.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                                flage = false;
                                SetFocusOnInvalidCell(rowPos, "ResultFilePrefix", "Please use a correct datafile name.");
                                return false;
                            }
                        }
                        else
                        {
                            SHMessageBox.Show("Please set a result file name for each row in runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationRes);
                            flage = false;
                            SetFocusOnInvalidCell(rowPos, "ResultFilePrefix", "Please set a result file name for each row in runtable.");
                            return false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception, including the ApplicationException for a method that does not
                // cover the configuration, ends validation as a failure.
                flage = false;
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
            return flage;
        }

        /// <summary>
        /// Sets the focus on invalid cell.
        /// </summary>
        /// <param name="iRow">Row index</param>
        /// <param name="strColName">Column name</param>
        /// <param name="exMsg">The exception message</param>
        private void SetFocusOnInvalidCell(int iRow, string strColName, string exMsg)
        {
            // Records the failing cell and message, then selects the cell. The SelChange handler,
            // called directly in between, clears those same fields whenever the cell lies inside
            // the grid, so the false return of the validation, not isAnyValidationError, is what
            // reports the failure to callers.
            iRowInErr = iRow;
            iColInErr = flxgrdRuntable.Cols[strColName].Index;
            isAnyValidationError = true;
            ValidationMessage = exMsg;
            FlxgrdRuntableSelChange(null, null);
            flxgrdRuntable.Select(iRow, iColInErr);
        }

        #endregion

        #region FlxgrdRuntableAfterDeleteRow

        /// <summary>
        /// Handles the AfterDeleteRow event of the flxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RowColEventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableAfterDeleteRow(object sender, RowColEventArgs e)
        {
            // Any row deletion made by the grid marks the table modified.
            FormStatus = "Modified";
        }

        #endregion

        #region FlxgrdRuntableAfterAddRow

        /// <summary>
        /// Handles the AfterAddRow event of the FlxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RowColEventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableAfterAddRow(object sender, RowColEventArgs e)
        {
            // A row the grid adds through its new-row entry is removed at once. Sample rows are
            // created by the Method drop-down, a column-0 click on the placeholder and Insert Row
            // instead.
            try
            {
                Debug.WriteLine("Remove a line");
                flxgrdRuntable.Rows.Remove(e.Row);
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }
        #endregion

        #region FlxgrdRuntableSelChange

        /// <summary>
        /// Handles the SelChange event of the FlxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableSelChange(object sender, EventArgs e)
        {
            try
            {
                // Any selection change drops a recorded validation error, as long as its cell
                // still exists. The error is found again the next time the cell is edited or the
                // table is validated.
                if ((isAnyValidationError) && (string.CompareOrdinal(ValidationMessage, string.Empty) != 0) && iRowInErr >= 0 && iColInErr >= 0
                    && (flxgrdRuntable.Rows.Count > iRowInErr)
                    && (flxgrdRuntable.Cols.Count > iColInErr))
                {
                    iColInErr = -1;
                    iRowInErr = -1;
                    isAnyValidationError = false;
                    ValidationMessage = String.Empty;
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region FlxgrdRuntableKeyUp

        /// <summary>
        /// Handles the KeyUp event of the FlxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // The Delete key removes the selected rows, while the menu's Delete handler only
                // clears cell contents.
                if (e.KeyCode == Keys.Delete)
                {
                    RemoveData();
                }
            }
            catch (Exception ex)
            {
                BusinessLayer.ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.InformationInformation);
            }
        }

        #endregion

        #region Set title

        /// <summary>
        /// Sets the form title.
        /// </summary>
        /// <param name="strName">Title</param>
        public void SetFormTitle(string strName)
        {
            // Sets the parent window's title to "name - project". An empty name leaves a space
            // before the project name.
            if (strName != String.Empty)
            {

                MdiParent.Text = $"{strName} - {FormFactory.PrjName}";
            }
            else
            { MdiParent.Text = $" {FormFactory.PrjName}"; }
        }

        #endregion

        #region FrmRunTableActivated
        /// <summary>
        /// Handles the Activated event of the FrmRunTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FrmRunTableActivated(object sender, EventArgs e)
        {
            // Activating this form shows its runtable name in the parent's title.
            SetFormTitle(lblRuntableName.Text);
        }
        #endregion


        #region SelectedSamplesInDataset
        /// <summary>
        /// Gets list of selected samples in the queue form
        /// </summary>
        /// <returns>The selected samples, or <c>null</c> when none are selected.</returns>
        private DataSet SelectedSamplesInDataset()
        {
            // Builds a dataset of the runtable with only the selected rows as samples.
            // TemporaryRuntable.xml, made when the table was opened, is the starting point and
            // must exist. It is copied to TemporaryRuntableWithSelectedSample.xml, its Samples
            // element is removed, a new one with the selected rows is written, and the file is
            // read back as a DataSet. Returns null when no row is selected.
            string fileLocation = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                  "Runtables" + Path.DirectorySeparatorChar;
            string theTempFilePath = fileLocation + "TemporaryRuntable.xml";
            string thePathToSave = fileLocation + "TemporaryRuntableWithSelectedSample.xml";

            var theDataSet = new DataSet();
            var theXmlDocument = new XmlDocument { XmlResolver = null };

            #region Remove childnodes for selected samples table

            theXmlDocument.Load(theTempFilePath);
            // This first save is overwritten by MakeSelectedSamplesTable when rows are selected;
            // with none selected, the unchanged copy stays on disk.
            theXmlDocument.Save(thePathToSave);
            var theSamplesNode = theXmlDocument.SelectSingleNode("//Samples");
            var theRunTableNode = theXmlDocument.SelectSingleNode("//RunTable");
            if (theRunTableNode != null && theSamplesNode != null)
                theRunTableNode.RemoveChild(theSamplesNode);
            bool isSelectedSamplesSubmit = MakeSelectedSamplesTable(theXmlDocument, thePathToSave);
            if (!isSelectedSamplesSubmit) return null;

            #endregion
            // The DataSet is read from the file just written, so it holds the device data of the
            // temporary copy and the selected samples.
            theDataSet.ReadXml(thePathToSave);

            return theDataSet;
        }

        /// <summary>
        /// Make Selected Samples Table
        /// </summary>
        /// <param name="theXmlDocument"> theXmlDocument</param>
        /// <param name="strPathToSave">strPathToSave</param>
        private bool MakeSelectedSamplesTable(XmlDocument theXmlDocument, string strPathToSave)
        {
            // Appends a Samples element holding the selected grid rows to the RunTable element and
            // saves the document to strPathToSave. Appending RunTable to the document moves that
            // node. Returns false, with a message, when no row is selected, and true otherwise,
            // including when there is no RunTable element.
            var theRunTableNode = theXmlDocument.SelectSingleNode("//RunTable");
            if (theRunTableNode != null)
            {
                theXmlDocument.AppendChild(theRunTableNode);
                DataTable theDataTable = GetDataTableFromFlexGrid(true);
                theDataTable.TableName = "Sample";
                if (theDataTable.Columns.Contains("Column1"))
                    theDataTable.Columns.Remove("Column1");
                if (theDataTable.Columns.Contains("RowNum"))
                    theDataTable.Columns.Remove("RowNum");
                if (theDataTable.Rows.Count<=0)
                {
                    SHMessageBox.Show("Please select samples to submit in queue.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ExclamationWarning);
                    return false;
                }

                // GetXMLFromTable writes this path as scratch output first; the document saved
                // below replaces it.
                var strResult = GetXMLFromTable(theDataTable, strPathToSave);
                var theSampleNode = theXmlDocument.CreateElement("Samples");
                theSampleNode.InnerXml = strResult;
                theRunTableNode.AppendChild(theSampleNode);
                theXmlDocument.Save(strPathToSave);
            }
            return true;
        }

        #endregion SelectedSamplesInDataset



        #region FlxgrdRuntableClick
        /// <summary>
        /// Handles the Click event of the flxgrdRuntable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FlxgrdRuntableClick(object sender, EventArgs e)
        {
            // Shift-click on a Method cell, other than the header or the row-number column, opens
            // that method file in the method editor.
            if (((Control.ModifierKeys & Keys.Shift) == Keys.Shift))
            {
                var grid = (C1FlexGrid)sender;
                if ((grid.ColSel > 0 && grid.RowSel > 0))
                {
                    if (grid.Cols["Method"].Index == grid.ColSel)
                    {
                        string currentProject = Utils.ProjectLocation() + Utils.GetCurrentProject();
                        string methodFilePath = currentProject + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + grid.Rows[grid.RowSel][grid.ColSel] + ".method";
                        Utils.StartMethodEditor(methodFilePath);
                    }
                }
            }
        }
        #endregion

        #region RunTable Name
        /// <summary>
        /// Gets the runtable name.
        /// </summary>
        public string RuntableName
        {
            get
            {
                // The name as shown on the hidden label, without extension: empty after a reset,
                // and the untitled text for a new table.
                return lblRuntableName.Text;
            }
        }
        #endregion

        #endregion

        #region CleanUp
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Cleanup

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(
                typeof (frmRunTable));
            panel1 = new System.Windows.Forms.Panel();
            picBoxHelp = new C1PictureBox();
            panRuntableGrid = new System.Windows.Forms.Panel();
            flxgrdRuntable = new C1FlexGrid();
            panel2 = new System.Windows.Forms.Panel();
            lblRuntableName = new SHLabel();
            butSubmit = new SHButton();
            butVialposition = new SHButton();
            c1CommandHolder1 = new C1CommandHolder();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (picBoxHelp))
                .BeginInit();
            panRuntableGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (flxgrdRuntable))
                .BeginInit();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (lblRuntableName))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize) (c1CommandHolder1))
                .BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(picBoxHelp);
            panel1.Dock = System.Windows.Forms.DockStyle.Right;
            panel1.Location = new System.Drawing.Point(1031, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(18, 702);
            panel1.TabIndex = 2;
            // 
            // picBoxHelp
            // 
            picBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)
                                ((System.Windows.Forms.AnchorStyles.Top |
                                  System.Windows.Forms.AnchorStyles.Right)));
            picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            picBoxHelp.Image = ((System.Drawing.Image) (resources.GetObject
                                                            ("picBoxHelp.Image")));
            picBoxHelp.Location = new System.Drawing.Point(3, 6);
            picBoxHelp.Name = "picBoxHelp";
            picBoxHelp.Size = new System.Drawing.Size(15, 15);
            picBoxHelp.TabIndex = 15;
            picBoxHelp.TabStop = false;
            picBoxHelp.Click += new System.EventHandler(PicBoxHelpClick);
            // 
            // panRuntableGrid
            // 
            panRuntableGrid.AutoScroll = true;
            panRuntableGrid.Controls.Add(flxgrdRuntable);
            panRuntableGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            panRuntableGrid.Location = new System.Drawing.Point(0, 0);
            panRuntableGrid.Margin = new System.Windows.Forms.Padding(20);
            panRuntableGrid.Name = "panRuntableGrid";
            panRuntableGrid.Padding = new System.Windows.Forms.Padding(20);
            panRuntableGrid.Size = new System.Drawing.Size(1049, 702);
            panRuntableGrid.TabIndex = 1;
            // 
            // flxgrdRuntable
            // 
            flxgrdRuntable.AllowAddNew = true;
            flxgrdRuntable.AllowDragging = AllowDraggingEnum.Both;
            flxgrdRuntable.AllowMergingFixed = AllowMergingEnum.None;
            flxgrdRuntable.AutoClipboard = true;
            flxgrdRuntable.AutoGenerateColumns = false;
            flxgrdRuntable.ColumnInfo =
                "1,1,0,0,0,100,Columns:0{Name:\"RowNum\";Style:\"Format:\"\"N0\"\";DataType:System.Int64;TextAlign:GeneralCenter;\";}\t";
            flxgrdRuntable.Dock = System.Windows.Forms.DockStyle.Fill;
            flxgrdRuntable.ExtendLastCol = true;
            flxgrdRuntable.FocusRect = FocusRectEnum.None;
            flxgrdRuntable.Location = new System.Drawing.Point(20, 20);
            flxgrdRuntable.Name = "flxgrdRuntable";
            flxgrdRuntable.Rows.Count = 1;
            flxgrdRuntable.Rows.DefaultSize = 20;
            flxgrdRuntable.SelectionMode = SelectionModeEnum.CellRange;
            flxgrdRuntable.ShowCellLabels = true;
            flxgrdRuntable.Size = new System.Drawing.Size(1009, 662);
            flxgrdRuntable.StyleInfo = resources.GetString("flxgrdRuntable.StyleInfo");
            flxgrdRuntable.TabIndex = 0;
            flxgrdRuntable.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            flxgrdRuntable.SelChange += new System.EventHandler(FlxgrdRuntableSelChange);
            flxgrdRuntable.AfterEdit += new RowColEventHandler(FlxgrdRuntableAfterEdit);
            flxgrdRuntable.AfterAddRow += new RowColEventHandler(FlxgrdRuntableAfterAddRow);
            flxgrdRuntable.AfterDeleteRow += new RowColEventHandler(FlxgrdRuntableAfterDeleteRow);
            flxgrdRuntable.Click += new System.EventHandler(FlxgrdRuntableClick);
            flxgrdRuntable.KeyUp += new System.Windows.Forms.KeyEventHandler(FlxgrdRuntableKeyUp);
            flxgrdRuntable.MouseUp += new System.Windows.Forms.MouseEventHandler(FlxgrdRuntableMouseUp);

            // 
            // panel2
            // 
            panel2.AutoScroll = true;
            panel2.Controls.Add(lblRuntableName);
            panel2.Controls.Add(butSubmit);
            panel2.Controls.Add(butVialposition);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(0, 702);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1049, 52);

            panel2.TabIndex = 3;
            // 
            // lblRuntableName
            // 
            lblRuntableName.BackColor = System.Drawing.Color.Transparent;
            lblRuntableName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblRuntableName.Font = new System.Drawing.Font("Tahoma", 8.5F);
            lblRuntableName.ForeColor = System.Drawing.Color.Black;
            lblRuntableName.Location = new System.Drawing.Point(112, 19);
            lblRuntableName.Name = "lblRuntableName";
            lblRuntableName.Size = new System.Drawing.Size(338, 19);
            lblRuntableName.TabIndex = 2;
            lblRuntableName.Tag = null;
            lblRuntableName.TextDetached = true;
            lblRuntableName.Value = "";
            lblRuntableName.Visible = false;
            lblRuntableName.VisualStyleBaseStyle =
                C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // butSubmit
            // 
            butSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)
                                ((System.Windows.Forms.AnchorStyles.Bottom |
                                  System.Windows.Forms.AnchorStyles.Right)));
            butSubmit.Font = new System.Drawing.Font("Tahoma", 8.5F);
            butSubmit.Location = new System.Drawing.Point(939, 8);
            butSubmit.Name = "butSubmit";
            butSubmit.Size = new System.Drawing.Size(87, 24);
            butSubmit.TabIndex = 1;
            butSubmit.Text = "S&ubmit";
            butSubmit.UseVisualStyleBackColor = true;
            butSubmit.Click += new System.EventHandler(ButSubmitClick);
            // 
            // butVialposition
            // 
            butVialposition.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      ((System.Windows.Forms.AnchorStyles.Bottom |
                                        System.Windows.Forms.AnchorStyles.Right)));
            butVialposition.Font = new System.Drawing.Font("Tahoma",
                                                           8.5F);
            butVialposition.Location = new System.Drawing.Point(837, 8);
            butVialposition.Name = "butVialposition";
            butVialposition.Size = new System.Drawing.Size(96, 24);
            butVialposition.TabIndex = 0;
            butVialposition.Text = "Select &samples";
            butVialposition.UseVisualStyleBackColor = true;
            butVialposition.Click += new System.EventHandler(ButVialpositionClick);
            // 
            // frmRunTable
            // 
            c1CommandHolder1.Owner = this;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundColor = System.Drawing.Color.FromArgb(((int) (((byte) (234)))), ((int) (((byte) (241)))), ((int) (((byte) (250)))));
            ClientSize = new System.Drawing.Size(1049, 754);
            Controls.Add(panel1);
            Controls.Add(panRuntableGrid);
            Controls.Add(panel2);
            Font = new System.Drawing.Font("Tahoma", 8.5F);
            Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            Name = "frmRunTable";
            Tag = "rbnTabRunTable";
            Text = "Runtable";
            MaximumSizeChanged += new System.EventHandler(
                FrmRunTableMaximumSizeChanged1);
            Activated += new System.EventHandler(FrmRunTableActivated);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(
                FrmRunTableFormClosing);
            Load += new System.EventHandler(FrmRunTableLoad);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (picBoxHelp))
                .EndInit();
            panRuntableGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (flxgrdRuntable))
                .EndInit();
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (lblRuntableName))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize) (c1CommandHolder1))
                .EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
