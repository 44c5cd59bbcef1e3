/*
 * Runs the acquisition queue. Each enqueued runtable becomes a docking tab in panRuntables that
 * holds a flex grid bound to a DataTable of samples, with a matching node under the tree's root
 * node. A BackgroundWorker loop, started by the first instance, picks the oldest table whose last
 * row is still Waiting or Confirmed and runs its first such sample. ExecuteSample drives every
 * controller in SystemController.Controllers through run data, Prepare, Start and RunCompleted,
 * polling each controller's DeviceStatus XML every 250 ms, and then saves a result file. Ribbon
 * events on the UI thread steer the worker only through the shared fields isSequencerPaused,
 * mustSequencerStop and abortState and the confirmedSampleIDs list. The worker sends button states
 * back through ReportProgress and writes rows and device calls through synchronous Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using CustomUIControls;
using CoreMain.Controls;
using CoreMain.Properties;

namespace CoreMain
{
    /// <summary>
    /// Queue for Acquisition
    /// </summary>
    public class frmQueue : Controls.SHForms
    {
        #region Constants

        // Temporary indicator for writing debug info to the debug output window
        private const bool debugEnabled = false;

        // Hides unique table ID and unique sample ID
        // This is short circuited to true
        private const bool hideUniqueFields = true;

        #endregion Constants

        #region Enumerations

        // Indicates the run result of one sample
        private enum RunResult
        {
            /// <summary>
            /// Outcome of one ExecuteSample call, which DoWork maps onto a SequencerState. Failed
            /// means a device reported Failed; the devices were aborted and a result file was still
            /// saved. Error means a device reported Error and HandleDeviceInError has already run.
            /// Aborted means the user's abort request was sent to the devices.
            /// </summary>
            Normal, Failed, Error, Aborted
        }

        /// <summary>
        /// Phases of ExecuteSample for one sample. Each phase is a polling loop that leaves by
        /// assigning the next value. The normal order is IdleCheck, ReadyToRunCheck,
        /// RunCompletedCheck, IdleCheckForLast, Done. A Failed status in the first three phases
        /// detours through FailedHandling, and an abort request detours through AbortHandling.
        /// </summary>
        private enum WorkerState
        {
            IdleCheck, ReadyToRunCheck, FailedHandling, RunCompletedCheck, IdleCheckForLast, AbortHandling, ErrorHandling, Done
        }

        /// <summary>
        /// Lifecycle of one runtable, stored by name as a string in its grid's Tag through
        /// SetRuntableState. It is Waiting when the tab is built, InProcess once its first sample
        /// starts, and ExecutionCompleted when no Waiting or Confirmed row is left. Up/Down moves
        /// need both tables Waiting, and FindNextRuntableToExecute skips ExecutionCompleted tables.
        /// </summary>
        private enum RuntableState
        {
            Waiting, InProcess, ExecutionCompleted
        }

        /// <summary>
        /// Summary of all controllers produced by GetNarrowedDownStatus: Error if any controller
        /// reports Error, Idle if every controller reports Idle, and Busy otherwise.
        /// </summary>
        private enum NarrowedDownStatus
        {
            Idle, Busy, Error
        }

        /// <summary>
        /// States of the worker loop in SampleSequencer_DoWork. Every outcome state writes the
        /// sample's final status and then returns to CheckPaused, so a pause request is honoured
        /// between any two samples.
        /// </summary>
        private enum SequencerState
        {
            CheckPaused, CheckForStopOrNextSample, CompletedNormal, CompletedFailed, CompletedAfterStop, FailedDuringStop, Aborted, Error
        }

        /// <summary>
        /// Abort handshake between FrmQueueAbortQueueEvent on the UI thread and ExecuteSample on
        /// the worker. The event sets MustSendAbort, and the worker sends the abort once and then
        /// moves the value on to WaitUntilAborted so the command is not repeated on the next poll.
        /// </summary>
        private enum AbortState
        {
            None, MustSendAbort, WaitUntilAborted
        }

        #endregion Enumerations

        /// <summary>
        /// Static frmQueue reference to singleton object
        /// </summary>
        public static frmQueue Instance;

        /// <summary>
        /// Gets a value indicating whether this instance is queue busy.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is queue busy; otherwise, <c>false</c>.
        /// </value>
        public static bool IsQueueBusy
        {
            // False when no form has been created yet. Otherwise this reflects the
            // BackgroundWorker's IsBusy, and since DoWork loops until cancellation is pending, it
            // stays true for as long as that loop runs, paused or not, and not only while a sample
            // is being acquired.
            get
            {
                if (null == Instance)
                    return false;
                return Instance.sampleSequencer.IsBusy;
            }
        }

        // unique id's for all samples in the queue (even from different tables)
        private int uniqueSampleID = 0;
        // unique id's for all tables
        private int uniqueTableID = 0;

        /// <summary>
        /// Worker thread that runs the sequencer loop. Only the instance that becomes the singleton
        /// creates it, so any later instance keeps this field null.
        /// </summary>
        private readonly BackgroundWorker sampleSequencer;

        /// <summary>
        /// Number of samples after the current one that FindConfirmedSampleInTable marks Confirmed
        /// and passes to the devices together with the current sample. The default of 1 is replaced
        /// by SetAheadSamples, which uses the first configured driver that is found, or 0 when none
        /// is found.
        /// </summary>
        private int iAheadSamples = 1;

        /// <summary>
        /// Counter that is only decremented, and only while it is at least 1, when tabs are
        /// removed. RemoveClosedControlsFromPanel removes a hidden completed tab only while it is
        /// at least 1.
        /// </summary>
        private int iExecutedQueue;

        /// <summary>
        /// Running count of samples executed since the last table completion, abort or error.
        /// ExecuteSample increments it before the run data is built, and FinalXml adds the row
        /// index to it to form each sample's Line attribute.
        /// </summary>
        private int iLineNumber = 0;

        /// <summary>
        /// Starts true, so the worker loop only reports button states until Start is pressed or
        /// Enqueue's question is answered Yes. The UI thread and the worker both write it; the
        /// worker reads it every 250 ms in the CheckPaused state.
        /// </summary>
        private bool isSequencerPaused = true;

        /// <summary>
        /// Timer created in the Load handler that removes hidden children from panRuntables every 5
        /// seconds.
        /// </summary>
        private System.Windows.Forms.Timer runtableCollector;

        /// <summary>
        /// Source of the IRunTableInfo objects that GetRuntableInfo looks up by device GUID.
        /// GetRuntableInfo dereferences it without a null check, so outside code must assign it
        /// before a sample whose method names a configured device is executed.
        /// </summary>
        public RunTableCommonFunctions theRunTableCommonFunctions = null;

        /// <summary>
        /// Written by the abort event on the UI thread and read in ExecuteSample's ReadyToRunCheck,
        /// RunCompletedCheck and IdleCheckForLast loops on the worker thread.
        /// </summary>
        private AbortState abortState = AbortState.None;

        /// <summary>
        /// Designer container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Right-docked strip that holds only the help picture.
        /// </summary>
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Help icon; a click on it opens the Queue help topic through PicBoxHelpClick.
        /// </summary>
        private C1.Win.C1Input.C1PictureBox picBoxHelp;

        /// <summary>
        /// Holds one SHDockingTab per runtable. The newest tab is brought to child index 0, so the
        /// tree node at index i belongs to the panel child at Count - i - 1, the mapping that the
        /// move, close and delete handlers all rely on.
        /// </summary>
        public MyPanel panRuntables;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmQueue"/> class.
        /// </summary>
        public frmQueue()
        {
            // Builds the panels first, because the worker's first progress report and Enqueue both
            // expect panRuntables to exist.
            InitializeComponent();
            // Only the first form becomes the singleton and gets a worker; IsQueueBusy and the
            // other classes reach the queue through Instance.
            if (Instance == null)
            {
                Instance = this;
                sampleSequencer = new BackgroundWorker();
                // DoWork runs on a thread-pool thread. ProgressChanged and RunWorkerCompleted are
                // raised on the thread that called RunWorkerAsync, which here is the thread
                // building the form, so those handlers may touch controls directly.
                sampleSequencer.DoWork += SampleSequencer_DoWork;
                sampleSequencer.WorkerReportsProgress = true;
                sampleSequencer.WorkerSupportsCancellation = true;
                sampleSequencer.ProgressChanged += sampleSequencer_ProgressChanged;
                sampleSequencer.RunWorkerCompleted += sampleSequencer_RunWorkerCompleted;
                // The loop starts at once, but isSequencerPaused is true, so it only reports
                // button states until the queue is started.
                sampleSequencer.RunWorkerAsync();
                // Runs after the worker has started, which is harmless because the worker reads
                // iAheadSamples only after it has been unpaused. Any exception raised here leaves
                // the constructor.
                SetAheadSamples();
            }
        }

        /// <summary>
        /// Gets or sets the ds selected samples.
        /// </summary>
        /// <value>The ds selected samples.</value>
        public DataSet DsSelectedSamples
        {
            // Samples that SetXMLIntoTable uses in place of reading the runtable file when
            // IsFromSelectedSamples is true. SubmitFailedSamples fills it with a DataSet whose
            // table is named "Sample".
            get;
            set;
        }

        // print text with thread id of current thread as prefix;
        // thread id is very useful for debugging when using multi
        // threads
        private void DebugWriteLn(string message)
        {
            // Output appears only when debugEnabled is true, and as a constant it is false, so
            // nothing is written. The thread ID prefix separates worker lines from UI-thread lines
            // when the flag is set.
            Debug.WriteLineIf(debugEnabled
                ? true
                : false,
                "[Queue-" + Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "] " + message);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is from selected samples.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is from selected samples; otherwise, <c>false</c>.
        /// </value>
        public bool IsFromSelectedSamples
        {
            // When true, SetXMLIntoTable reads DsSelectedSamples instead of the runtable file.
            // SubmitFailedSamples sets it before it calls Enqueue.
            get;
            set;
        }

        /// <summary>
        /// Writes a sample's Status cell through the table and a row index. The tables are grid
        /// data sources, so a call from the worker is handed to the UI thread.
        /// </summary>
        private void SetQueueDataTableSampleState(DataTable table, int row, string aState)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the worker waits until the UI thread has written the
                // cell, and its next status check sees the new value.
                Invoke(new Action<DataTable, int, string>(SetQueueDataTableSampleState), table, row, aState);
                return;
            }
            // Only a differing status is written and logged, so repeating a state is cheap.
            if (table.Rows[row]["Status"].ToString().Is(aState) == false)
            {
                DebugWriteLn(
                    "SetQueueDataTableSampleState: state change of row " + row.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                    " from " + table.Rows[row]["Status"] + " to " + aState);
                table.Rows[row]["Status"] = aState;
            }
        }

        /// <summary>
        /// Same as the index overload, but for callers that already hold the DataRow, such as the
        /// worker with its current sample row.
        /// </summary>
        private void SetQueueDataTableSampleState(DataRow row, string aState)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<DataRow, string>(SetQueueDataTableSampleState), row, aState);
                return;
            }
            if (row["Status"].ToString().Is(aState) == false)
            {
                DebugWriteLn(
                    "SetQueueDataTableSampleState: state change of row with UniqueSampleID " +
                    row["UniqueSampleID"] + " from " + row["Status"] + " to " + aState);
                row["Status"] = aState;
            }
        }

        /// <summary>
        /// Stores a RuntableState name in the grid's Tag, which IsExecutionCompleted, IsWaiting and
        /// RemoveClosedControlsFromPanel compare as text. There is no Invoke here;
        /// AddColumnsInFlexGrid calls it on the UI thread and the worker calls it from DoWork.
        /// </summary>
        private void SetRuntableState(SHFlexGrid grid, string aState)
        {
            if (grid.Tag == null)
            {
                DebugWriteLn("SetRuntableStateOnGrid: state change of runtable to " + aState);
                grid.Tag = (object) aState;
            }
            else if (grid.Tag.ToString().Is(aState) == false)
            {
                DebugWriteLn(
                    "SetRuntableStateOnGrid: state change of runtable from " + grid.Tag + " to " + aState);
                grid.Tag = (object) aState;
            }
        }

        /// <summary>
        /// Stores the enum member's name, for example "InProcess", so every Tag comparison is
        /// against the enum names.
        /// </summary>
        private void SetRuntableState(SHFlexGrid grid, RuntableState state)
        {
            SetRuntableState(grid, state.ToString());
        }

        /// <summary>
        /// Keeps the runtable's UniqueTableID in the tab's Tag. The Delete and Reacquire menu
        /// handlers compare this Tag with the ID after the colon in the menu item Tag, to tell
        /// apart tabs that share a runtable name.
        /// </summary>
        private void SetRuntableInfoOnTab(SHDockingTab tab, int tableID)
        {
            if (tab.Tag == null)
            {
                DebugWriteLn("SetRuntableInfoOnTab: state change of runtable to " + tableID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                tab.Tag = (object) tableID;
            }
            else if ((!int.Parse(tab.Tag.ToString()).Equals(tableID)))
            {
                DebugWriteLn(
                    "SetRuntableInfoOnTab: state change of runtable from " + tab.Tag + " to " + tableID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                tab.Tag = (object) tableID;
            }
        }


        /// <summary>
        /// A tab holds a C1DockingTabPage at Controls[0], and that page holds the grid at
        /// Controls[0]. The result is null when either level is empty or the control found is not
        /// an SHFlexGrid.
        /// </summary>
        private SHFlexGrid GetGridFromTab(SHDockingTab tab)
        {
            SHFlexGrid theGrid = null;
            if (tab.Controls.Count > 0 && tab.Controls[0].Controls.Count > 0)
                theGrid = tab.Controls[0].Controls[0] as SHFlexGrid;
            return theGrid;
        }

        /// <summary>
        /// Inverse of GetGridFromTab: the grid's parent is the tab page and the page's parent is
        /// the tab. The result is null when that control is not an SHDockingTab, and a null grid
        /// throws.
        /// </summary>
        private SHDockingTab GetTabFromGrid(SHFlexGrid grid)
        {
            SHDockingTab theTab = grid.Parent.Parent as SHDockingTab;
            return theTab;
        }

        /// <summary>
        /// Finds the tab by matching the table against grid data sources; returns null when no grid
        /// shows this table.
        /// </summary>
        private SHDockingTab GetTabFromDataTable(DataTable table)
        {
            SHFlexGrid theGrid = GridForDataTable(table);
            if (theGrid != null)
                return GetTabFromGrid(theGrid);
            return null;
        }

        /// <summary>
        /// A grid whose Tag was never set counts as not completed.
        /// </summary>
        private bool IsExecutionCompleted(SHFlexGrid grid)
        {
            if (grid.Tag == null)
                return false;

            string sTag = grid.Tag.ToString();
            return sTag.Is(RuntableState.ExecutionCompleted.ToString());
        }

        /// <summary>
        /// The tab must contain a grid, because the grid overload reads grid.Tag without a null
        /// check; FindNextRuntableToExecute checks for a grid before it calls this.
        /// </summary>
        private bool IsExecutionCompleted(SHDockingTab tab)
        {
            SHFlexGrid theGrid = GetGridFromTab(tab);
            bool res = IsExecutionCompleted(theGrid);
            return res;
        }

        /// <summary>
        /// A grid without a Tag counts as not waiting, which blocks Up/Down moves for it.
        /// </summary>
        private bool IsWaiting(SHFlexGrid grid)
        {
            if (grid.Tag == null)
                return false;
            else
            {
                return grid.Tag.ToString().Is(RuntableState.Waiting.ToString());
            }
        }

        /// <summary>
        /// As with IsExecutionCompleted, the tab must contain a grid.
        /// </summary>
        private bool IsWaiting(SHDockingTab tab)
        {
            SHFlexGrid theGrid = GetGridFromTab(tab);
            return IsWaiting(theGrid);
        }

        // searches the grid with a given datatable, since we cannot put datatables as tags
        private SHFlexGrid GridForDataTable(DataTable sampleData)
        {
            // Matches by reference against each grid's DataSource, and the last match is kept.
            // Tabs with no grid or no data source are skipped.
            SHFlexGrid result = null;
            foreach (Control myControl in panRuntables.Controls)
            {
                if (myControl is SHDockingTab)
                {
                    SHFlexGrid theGrid = GetGridFromTab(myControl as SHDockingTab);
                    if (theGrid == null || theGrid.DataSource == null)
                    {
                        DebugWriteLn(
                            " private SHFlexGrid GridForDataTable(DataTable sampleData): theGrid or theGrid.DataSource == null");
                        continue;
                    }
                    DataTable dt = theGrid.DataSource as DataTable;
                    if (object.ReferenceEquals(dt, sampleData))
                    {
                        result = theGrid;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is direct control enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is direct control enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirectControlEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Enqueues the specified XML file.
        /// </summary>
        /// <param name="runTableName">Runtable name.</param>
        public void Enqueue(string runTableName)
        {
            // An empty name does nothing. A null name throws at this call, which is outside the
            // try block, so the exception reaches the caller.
            if (!runTableName.Equals(string.Empty))
            {
                try
                {
                    // Hidden tabs are dropped first so that the panel child indexes keep matching
                    // the tree nodes when the new tab is added.
                    RemoveClosedControlsFromPanel();

                    // Besides returning the table, this already builds the tab, grid, tree node
                    // and unique IDs through AddColumnsInFlexGrid. If the data has no Sample table
                    // it returns null, and the row loop below then throws, which the catch reports
                    // as a message.
                    DataTable sampleData = SetXMLIntoTable(runTableName);

                    // test the existance of the runtable
                    string runTableFileName = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                              "Runtables" + Path.DirectorySeparatorChar + runTableName + ".runtable";
                    // The check runs after the tab has been built, and it also applies to the
                    // selected-samples path, whose data did not come from this file. When the file
                    // is missing, the throw below is caught and shown, and the tab that was
                    // already added stays in the panel.
                    if (File.Exists(runTableFileName))
                    {
                        DataTable dtSampleQueue = sampleData;

                        // add all method xml's into the table
                        for (int i = 0; i < dtSampleQueue.Rows.Count; i++)
                        {
                            // Every row restarts as Waiting, which includes rows copied for
                            // reacquisition that SubmitFailedSamples has already reset.
                            SetQueueDataTableSampleState(dtSampleQueue, i, "Waiting");

                            string methodName = dtSampleQueue.Rows[i]["Method"].ToString();

                            string methodFileName = Utils.ProjectLocation() + Utils.GetCurrentProject() +
                                                    Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar +
                                                    methodName + ".method";
                            // MethodXML is reloaded from the method file. When the file is
                            // missing, the value that AddColumnsInFlexGrid stored for the row (an
                            // empty string) is kept, and FinalXml will later fail to parse it when
                            // the sample runs.
                            if (File.Exists(methodFileName))
                            {
                                XmlDocument xmlMethod = new XmlDocument();
                                xmlMethod.Load(methodFileName);
                                XmlNode methodDataNode = xmlMethod.SelectSingleNode("//SystemMethod");
                                if (methodDataNode != null) dtSampleQueue.Rows[i]["MethodXML"] = methodDataNode.OuterXml;
                            }
                            // Marks the row as unchanged after these programmatic edits.
                            dtSampleQueue.Rows[i].AcceptChanges();
                        }
                        
                        // need to be transparent about the structure of the runtable data tables.
                        dtSampleQueue.RemoveColumn("Samples_Id");
                        // These are the same two calls that SetXMLIntoTable made on this same
                        // table.
                        dtSampleQueue.ChangeColumnCaption("ResultFilePrefix", "Result file");
                        
                        // Renumbers the fixed column 0 of the new grid as 1..n.
                        SHFlexGrid theGrid = GridForDataTable(dtSampleQueue);
                        if (theGrid != null)
                           ResetRowNumbers(theGrid);

                        // A single snapshot of the devices decides which message, if any, is shown
                        // below.
                        NarrowedDownStatus ndsStatus = GetNarrowedDownStatus();
                        // Up/Down is enabled once more than one runtable is queued.
                        UpdateUpDownButtons();

                        // The question is asked only when the queue is paused and every device is
                        // Idle. A Busy system while paused, or a queue that is already running,
                        // gets no message; an Error gets the warning below whether or not the
                        // queue is paused.
                        if (isSequencerPaused && ndsStatus == NarrowedDownStatus.Idle)
                        {
                            if (SHMessageBox.Show(
                                "The queue is paused. Do you want to start the queue?",
                                "Queue paused", SHMessageBox.MessageBoxButtons.YesNo,
                                SHMessageBox.MessageBoxIcons.Question) == DialogResult.Yes)
                                isSequencerPaused = false;
                        }
                        else if (ndsStatus == NarrowedDownStatus.Error)
                        {
                            // The table is still queued; it will be picked once the devices leave
                            // the error state and the queue is started.
                            SHMessageBox.Show("You have submitted a runtable, but the system is in error. Click Reset to reset the system.",
                                "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        }
                    }
                    else
                    {
                        // Carries the runtable folder path in its message so that the catch below
                        // can show it.
                        throw new Exception("File not found: " + Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                                                "Runtables" + Path.DirectorySeparatorChar + runTableName + ".");
                    }
                }
                catch (Exception ex)
                {
                    // Every failure while enqueueing ends here, is logged and is shown, so callers
                    // never see an exception from inside the try block.
                    ErrorLog.WriteErrorToFile(ex);
                    SHMessageBox.Show(ex.Message, FormFactory.PrjName);
                }
            } // end not null
        }

        /// <summary>
        /// Find first runtable with at least one sample that has not been executed yet or that is confirmed
        /// without skipping unfinished tables, like runtable A does because of a system crash, while B is finished.
        /// We continue with A, so the order of execution of A and B can be changed, because B is already finished.
        /// </summary>
        private DataTable FindNextRuntableToExecute()
        {
            // Walks from the last child (the oldest tab) down to index 0 (the newest), so tables
            // are picked in the order the tree shows them after any Up/Down moves.
            for (int i=panRuntables.Controls.Count - 1; i>=0; i--)
            {
                Control ctrl = panRuntables.Controls[i];
                SHDockingTab tab = ctrl as SHDockingTab;
                if (tab != null)
                {
                    SHFlexGrid grid = GetGridFromTab(tab);
                    // Tabs without a grid, completed tables and grids without a DataTable source
                    // are all passed over.
                    if (grid == null) continue;
                    if (IsExecutionCompleted(tab)) continue;

                    DataTable dt = grid.DataSource as DataTable;
                    if (dt == null) continue;

                    // Only the last row decides. For example, [Completed, Waiting, Waiting] is
                    // picked because its last row is Waiting, while [Waiting, Completed] is
                    // skipped. The index assumes the table has at least one row.
                    string lastStatus = dt.Rows[dt.Rows.Count - 1]["Status"].ToString();
                    if (!lastStatus.Is("Waiting") && !lastStatus.Is("Confirmed"))
                    {
                        DebugWriteLn("We have an unfinished table with last line executed...");
                        continue;
                    }

                    // The first table found, in the order above, is returned; null means no table
                    // has work left.
                    return dt;
                }
            }
            return null;
        }

        /// <summary>
        /// UniqueSampleIDs marked Confirmed ahead of the current sample, in table order. After
        /// Stop, DoWork runs them starting from index 0 and removes each one when it finishes. The
        /// list is cleared when a new sample starts normally and after an abort or error.
        /// </summary>
        private readonly List<int> confirmedSampleIDs = new List<int>();
        /// <summary>
        /// Set by the Stop event on the UI thread. The worker checks it only in
        /// CheckForStopOrNextSample, after the current sample has finished.
        /// </summary>
        private bool mustSequencerStop;

        /// <summary>
        /// Runs on the thread that started the worker and turns each flag of the reported status
        /// into an Enable or Disable call on the main form. Reports without a QueueWorkerStatus are
        /// ignored, and the status text and IDs are not used here.
        /// </summary>
        private void sampleSequencer_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            QueueWorkerStatus state = e.UserState as QueueWorkerStatus;

            if (state == null)
                return;

            if (state.IsAbortButtonEnabled)
                frmCoreMain.Instance.EnableAbort();
            else frmCoreMain.Instance.DisableAbort();

            if (state.IsPauseButtonEnabled)
                frmCoreMain.Instance.EnablePause();
            else frmCoreMain.Instance.DisablePause();

            if (state.IsStartButtonEnabled)
                frmCoreMain.Instance.EnableStart();
            else frmCoreMain.Instance.DisableStart();

            if (state.IsStopButtonEnabled)
                frmCoreMain.Instance.EnableStop();
            else frmCoreMain.Instance.DisableStop();

            if (state.IsDirectControlEnabled)
                frmCoreMain.Instance.EnableDirectControl();
            else frmCoreMain.Instance.DisableDirectControl();

        }

        private void sampleSequencer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a DoWork that ended with an exception gets a response here; after a normal end
            // the worker is not restarted.
            if (e.Error == null)
                return;
            // The error is logged and shown, the queue is paused, and a fresh loop is started.
            // That loop begins in CheckPaused with no table or row, so the sample that was running
            // keeps whatever status it had reached.
            ErrorLog.WriteErrorToFile(e.Error);
            SHMessageBox.Show(e.Error.Message, FormFactory.PrjName);
            isSequencerPaused = true;
            sampleSequencer.RunWorkerAsync();
        }

        private void SampleSequencer_DoWork(object sender, DoWorkEventArgs e)
        {
            // These locals survive across passes of the loop; row and dtSampleQueue carry the
            // current sample from the state that ran it to the state that records its outcome.
            SequencerState state = SequencerState.CheckPaused;
            DataTable dtSampleQueue = null;
            DataRow row = null;

            while (sampleSequencer.CancellationPending == false)
            {
                switch (state)
                {
                case SequencerState.CheckPaused:
                    // While paused, the loop reports Start and Direct Control as enabled every 250
                    // ms and does nothing else.
                    if (isSequencerPaused)
                    {
                        QueueWorkerStatus qState = new QueueWorkerStatus
                                                         {
                                                             IsAbortButtonEnabled = false,
                                                             IsPauseButtonEnabled = false,
                                                             IsStartButtonEnabled = true,
                                                             IsStopButtonEnabled = false,
                                                             IsDirectControlEnabled = true,
                                                             Status = String.Empty,
                                                             UniqueSampleID = -1,
                                                             UniqueTableID = -1
                                                         };
                        sampleSequencer.ReportProgress(0, qState);
                        Thread.Sleep(250);
                    }
                    else
                    {
                        // Unpaused: look for a Stop request or the next sample on the next pass.
                        state = SequencerState.CheckForStopOrNextSample;
                    }
                    break;

                case SequencerState.CheckForStopOrNextSample:
                    // Stop lets the samples already confirmed to the devices be acquired one at a
                    // time before the queue pauses.
                    if (mustSequencerStop) // stop has been pushed!
                    {
                        // With no confirmed samples, the flag is just cleared and the queue
                        // carries on normally; it is not paused. Stop is only enabled while
                        // confirmed samples exist.
                        if (confirmedSampleIDs.Count <= 0) // no confirmed samples, so we are safe...
                        {
                            mustSequencerStop = false;
                            state = SequencerState.CheckPaused;
                            break;
                        }
                        if (dtSampleQueue == null) // no table to continue with, so do nothing
                        {
                            mustSequencerStop = false;
                            state = SequencerState.CheckPaused;
                            break;
                        }

                        // The next confirmed sample starts only when every device is Idle; the
                        // loop goes back through CheckPaused so that Pause still works while it
                        // waits.
                        if (GetNarrowedDownStatus() != NarrowedDownStatus.Idle) // system is not in complete idle state...
                        {
                            state = SequencerState.CheckPaused;
                            Thread.Sleep(250);
                            break; // out of switch case statement
                        }

                        // Picks the first confirmed ID. Anything other than exactly one matching
                        // row throws, which ends DoWork and makes RunWorkerCompleted pause the
                        // queue and restart the loop.
                        DataRow[] dra = dtSampleQueue.Select("UniqueSampleID='" +
                                                             confirmedSampleIDs[0].ToString(System.Globalization.CultureInfo.InvariantCulture) + "'");
                        if (dra.Count() != 1)
                            throw new ApplicationException("Invalid query");
                        row = dra[0];
                        QueueWorkerStatus qState = new QueueWorkerStatus
                                                         {
                                                             IsAbortButtonEnabled = true,
                                                             IsPauseButtonEnabled = true,
                                                             IsStartButtonEnabled = false,
                                                             IsDirectControlEnabled = false,
                                                             IsStopButtonEnabled = false,
                                                             Status = "Preparing",
                                                             UniqueSampleID = Int32.Parse(row["UniqueSampleID"].ToString()),
                                                             UniqueTableID = Int32.Parse(row["UniqueTableID"].ToString())
                                                         };
                        // The row is marked Preparing before the report is sent, so the grid and
                        // the buttons change together.
                        SetQueueDataTableSampleState(row, "Preparing");
                        sampleSequencer.ReportProgress(0, qState);

                        // ExecuteSample blocks this thread until the sample is done; each outcome
                        // gets the matching Stop-path state.
                        RunResult runResult = ExecuteSample(dtSampleQueue, row);
                        if (runResult == RunResult.Normal)
                            state = SequencerState.CompletedAfterStop;
                        else if (runResult == RunResult.Failed)
                            state = SequencerState.FailedDuringStop;
                        else if (runResult == RunResult.Aborted)
                            state = SequencerState.Aborted;
                        else if (runResult == RunResult.Error)
                            state = SequencerState.Error;
                        // continuous loop until either completed normal, failed or aborted...
                    }
                    else // no stop has been requested, do normal processing...
                    {
                        // A new table is chosen only when all devices are Idle. Otherwise the
                        // previous table, or null on the first pass, is kept, and ExecuteSample
                        // itself waits for Idle before it sends anything.
                        if (GetNarrowedDownStatus() == NarrowedDownStatus.Idle)
                            dtSampleQueue = FindNextRuntableToExecute();

                        // Nothing to run: the queue stays unpaused, reports that only Pause is
                        // enabled, and polls again in 250 ms.
                        if (dtSampleQueue == null)
                        {
                            QueueWorkerStatus qState = new QueueWorkerStatus
                                                             {
                                                                 IsAbortButtonEnabled = false,
                                                                 IsPauseButtonEnabled = true,
                                                                 IsStartButtonEnabled = false,
                                                                 IsStopButtonEnabled = false,
                                                                 IsDirectControlEnabled = false,
                                                                 Status = string.Empty,
                                                                 UniqueSampleID = -1,
                                                                 UniqueTableID = -1
                                                             };
                            sampleSequencer.ReportProgress(0, qState);
                            Thread.Sleep(250);
                            state = SequencerState.CheckPaused;
                        }
                        else
                        {
                            // do something with the sample to execute, preferably
                            // passing the sample data to the driver...
                            row = FindNextSampleInTable(dtSampleQueue);

                            // no more samples found...
                            if (row == null)
                            {
                                QueueWorkerStatus qState = new QueueWorkerStatus
                                                                 {
                                                                     IsAbortButtonEnabled = false,
                                                                     IsPauseButtonEnabled = true,
                                                                     IsStartButtonEnabled = false,
                                                                     IsStopButtonEnabled = false,
                                                                     IsDirectControlEnabled = false,
                                                                     Status = string.Empty,
                                                                     UniqueSampleID = -1,
                                                                     UniqueTableID = -1
                                                                 };
                                sampleSequencer.ReportProgress(0, qState);
                                Thread.Sleep(250);
                                state = SequencerState.CheckPaused;
                            }
                            else
                            {
                                // The tab cannot be closed while one of its samples is running; it
                                // is reopened when the table completes or after an abort or error.
                                SHDockingTab theTableTab = GetTabFromDataTable(dtSampleQueue);
                                DisableCloseTabs(theTableTab);

                                confirmedSampleIDs.Clear(); // we start a new table, so no pending confirmed samples now...

                                QueueWorkerStatus qState = new QueueWorkerStatus
                                                                 {
                                                                     IsAbortButtonEnabled = true,
                                                                     IsPauseButtonEnabled = true,
                                                                     IsStartButtonEnabled = false,
                                                                     IsDirectControlEnabled = false,
                                                                     Status = "Preparing",
                                                                     UniqueSampleID = Int32.Parse(row["UniqueSampleID"].ToString()),
                                                                     UniqueTableID = Int32.Parse(row["UniqueTableID"].ToString())
                                                                 };
                                // The row must be Preparing before FindConfirmedSampleInTable
                                // runs, because that method treats the first Waiting, Confirmed or
                                // Preparing row as the current sample and marks only the rows
                                // after it.
                                SetQueueDataTableSampleState(row, "Preparing");
                                // The first sample puts the table into InProcess, which blocks
                                // moving it up or down.
                                SetRuntableState(GridForDataTable(dtSampleQueue), RuntableState.InProcess);

                                // ask the X next samples to aheadconfirm if the driver supports aheadconfirm
                                FindConfirmedSampleInTable(dtSampleQueue);

                                // Stop is offered only when samples were confirmed ahead; with
                                // iAheadSamples at 0 it stays disabled.
                                qState.IsStopButtonEnabled = confirmedSampleIDs.Count > 0;

                                sampleSequencer.ReportProgress(0, qState);
                                // The run data sent in ExecuteSample includes the confirmed rows,
                                // so the devices receive the current sample plus the samples
                                // confirmed ahead of it.
                                RunResult runResult = ExecuteSample(dtSampleQueue, row);
                                if (runResult == RunResult.Failed)
                                    state = SequencerState.CompletedFailed;
                                else if (runResult == RunResult.Aborted)
                                    state = SequencerState.Aborted;
                                else if (runResult == RunResult.Error)
                                    state = SequencerState.Error;
                                else if (runResult == RunResult.Normal)
                                    state = SequencerState.CompletedNormal;
                            }
                            // first we have to find *THE FIRST* sample with a status of Waiting, because of
                            // ahead-confirming samples we cannot say BY DEFINITION, that the first finished samples
                            // in the table would be the first which acquisition has ended...
                        }
                    }
                    break;

                case SequencerState.CompletedNormal:
                case SequencerState.CompletedFailed:
                    // Writes the final status that the grid colours. ExecuteSample may already
                    // have set Completed, and a Failed outcome overwrites that.
                    SetQueueDataTableSampleState(row, state == SequencerState.CompletedNormal ? "Completed" : "Failed");

                    if (state == SequencerState.CompletedNormal) PerformanceLog.SampleSuccesful();
                    else PerformanceLog.WriteSampleDetailsToFile(row, "Sample failed", "Recoverable error has occurred");
                    // try to find new sample for transport, if null, update queue gib
                    row = FindNextSampleInTable(dtSampleQueue);
                    // No Waiting or Confirmed row left means the table is done: it is marked
                    // ExecutionCompleted, its tab can be closed again, and line numbering starts
                    // over for the next table.
                    if (row == null)
                    {
                        SHFlexGrid grid = GridForDataTable(dtSampleQueue);
                        SetRuntableState(grid, RuntableState.ExecutionCompleted);
                        SHDockingTab theTableTab = GetTabFromGrid(grid);
                        EnableCloseTabs(theTableTab);
                        iLineNumber = 0;
                    }

                    // The queue stays unpaused, so the next pass picks the next sample at once
                    // unless Pause was pressed.
                    state = SequencerState.CheckPaused;
                    break;

                case SequencerState.Aborted:
                case SequencerState.Error:
                    // The sample keeps Aborted or Error, which are coloured as failures and can be
                    // reacquired from the context menu.
                    SetQueueDataTableSampleState(row, state == SequencerState.Aborted ? "Aborted" : "Error");

                    if (state == SequencerState.Aborted) PerformanceLog.WriteSampleDetailsToFile(row,
                                                                 "Sample aborted",
                                                                 "Sample has been aborted by user");
                    else PerformanceLog.WriteSampleDetailsToFile(row, "Sample failed",
                                                                 "Unrecoverable error has occurred");

                    // try to find new sample for transport, if null, update queue gib
                    row = FindNextSampleInTable(dtSampleQueue);

                    // Confirmed rows still count as pending here, because they are reset only
                    // below, so a table with confirmed samples is not marked completed by an
                    // abort.
                    SHFlexGrid theGrid = GridForDataTable(dtSampleQueue);

                    if (row == null)
                        SetRuntableState(theGrid, RuntableState.ExecutionCompleted);

                    // Confirmed rows go back to Waiting and the list is emptied, so those samples
                    // will run normally when the queue is started again.
                    ResetConfirmedSampleInTable(dtSampleQueue);
                    confirmedSampleIDs.Clear();
                    // The tab is closable again even though the table may still have Waiting rows.
                    SHDockingTab theTab = GetTabFromGrid(theGrid);
                    EnableCloseTabs(theTab);
                    iLineNumber = 0;
                    state = SequencerState.CheckPaused;

                    // After an abort or error the queue waits for Start, and any pending Stop
                    // request is dropped.
                    isSequencerPaused = true;
                    mustSequencerStop = false;
                    break;

                case SequencerState.CompletedAfterStop:
                case SequencerState.FailedDuringStop:
                    // sample has been handled, so check the confirmed samples...
                    SetQueueDataTableSampleState(row, state == SequencerState.CompletedAfterStop ? "Completed" : "Failed");

                    if (state == SequencerState.CompletedAfterStop) PerformanceLog.SampleSuccesful();
                    else PerformanceLog.WriteSampleDetailsToFile(row, "Sample failed", "Recoverable error has occurred");

                    // Removes the sample that just ran, which is always the entry at index 0
                    // selected in CheckForStopOrNextSample.
                    confirmedSampleIDs.RemoveAt(0);

                    // try to find new sample for transport, if null, update queue gib
                    row = FindNextSampleInTable(dtSampleQueue);
                    if (row == null)
                    {
                        SHFlexGrid grid = GridForDataTable(dtSampleQueue);
                        SetRuntableState(grid, RuntableState.ExecutionCompleted);
                        SHDockingTab theTableTab = GetTabFromGrid(grid);
                        EnableCloseTabs(theTableTab);
                        iLineNumber = 0;
                    }
                    // When the last confirmed sample is done, the Stop request is complete and the
                    // queue pauses. For example, Stop pressed during sample A with B confirmed
                    // runs A and then B, and then pauses.
                    if (confirmedSampleIDs.Count == 0)
                    {
                        SHFlexGrid grid = GridForDataTable(dtSampleQueue);
                        SHDockingTab theTableTab = GetTabFromGrid(grid);
                        EnableCloseTabs(theTableTab);
                        iLineNumber = 0;

                        isSequencerPaused = true;
                        mustSequencerStop = false;
                    }

                    state = SequencerState.CheckPaused;
                    break;

                default:
                    break;
                }
            }
        }

        /// <summary>
        /// Lets the worker have the UI thread change a tab's CanCloseTabs through Invoke.
        /// </summary>
        delegate void CloseTabDelegate(SHDockingTab tab);

        /// <summary>
        /// Invoke blocks the worker until the tab has been changed.
        /// </summary>
        private void EnableCloseTabs(SHDockingTab tab)
        {
            if (InvokeRequired)
            {
                CloseTabDelegate d = new CloseTabDelegate(EnableCloseTabs);
                Invoke(d, new object[] { tab });
            }
            else
                tab.CanCloseTabs = true;
        }


        private void DisableCloseTabs(SHDockingTab tab)
        {
            if (InvokeRequired)
            {
                CloseTabDelegate d = new CloseTabDelegate(DisableCloseTabs);
                Invoke(d, new object[] { tab });
            }
            else
                tab.CanCloseTabs = false;
        }

        // DataTable table: run-table to process
        // DataRow row: sample to process from run-table
        private RunResult ExecuteSample(DataTable sampleTable, DataRow sampleRow)
        {
            RunResult theRes = RunResult.Normal;
            iLineNumber++;
            XmlDocument theStatusXmlDoc = new XmlDocument();
            WorkerState workerState = WorkerState.IdleCheck;
            string workerStateString = workerState.ToString();

            DebugWriteLn("ExecuteQueue: workerState = " + workerStateString);

            try
            {
                int countIdle;
                string sSplCtrlStatus = "Idle";
                
                // Load xml and analyze control status
                do
                {
                    // Logs only on a phase change, not on every pass.
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                        workerStateString = workerState.ToString();
                    }

                    // The counters are rebuilt on every pass from a fresh read of all controllers.
                    countIdle = 0;
                    sSplCtrlStatus = "Idle";
                    foreach (DataRow row in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        // The status string is copied under CtrlSyncObj, the lock used for
                        // DeviceStatus here and in the other status readers, and parsed outside
                        // it.
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = row["DeviceStatus"].ToString();
                        }

                        // Reuses one XmlDocument for every parse in this method; each assignment
                        // replaces the whole previous content.
                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");
                        if (statusXml != string.Empty)
                        {
                            XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                            if (theNode != null)
                            {
                                sSplCtrlStatus = theNode.InnerText;

                                // In this phase an Error only stops the count, so the loop keeps
                                // waiting until every controller reports Idle. Statuses other than
                                // Idle simply are not counted.
                                if (sSplCtrlStatus.Is("Idle")) // idle)
                                    countIdle++;
                                else
                                    if (sSplCtrlStatus.Is("Error")) // error
                                        break;
                            }
                        }
                    }
                    // Example: with three controllers reporting Idle, Idle and Running, countIdle
                    // is 2 and the loop sleeps and polls again.
                    bool allIdle = (countIdle == SystemController.Controllers.Rows.Count);
                    if (allIdle)
                    {
                        // Set again because the row can sit here for many passes waiting for Idle,
                        // and anything else could have changed it in the meantime.
                        SetQueueDataTableSampleState(sampleRow, "Preparing");
                        // system is idle, so send run data (initial entry in result file too)
                        SetRunDataCommandToAllDevices(sampleTable, sampleRow);
                        // Refreshes the main form's status display on the UI thread after the run
                        // data has gone out.
                        UpdateCompleteStatus();
                        // Statuses are checked again right after the run data was sent: Error
                        // aborts the sample at once, and Failed leads to FailedHandling without
                        // sending Prepare.
                        foreach (DataRow row in SystemController.Controllers.Rows)
                        {
                            string statusXml;
                            lock (frmCoreMain.Instance.CtrlSyncObj)
                            {
                                statusXml = row["DeviceStatus"].ToString();
                            }

                            if (!string.IsNullOrEmpty(statusXml))
                                theStatusXmlDoc.InnerXml = statusXml;
                            else throw new XmlException("The status XML is empty");
                            if (statusXml != string.Empty)
                            {
                                XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                                if (theNode != null)
                                {
                                    sSplCtrlStatus = theNode.InnerText;

                                    if (sSplCtrlStatus.Is("Error")) // error
                                    {
                                        HandleDeviceInError(sampleRow);
                                        return RunResult.Error;
                                    }
                                    else
                                        if (sSplCtrlStatus.Is("Failed"))
                                        {
                                            workerState = WorkerState.FailedHandling;
                                            // This break leaves only the controller loop; the
                                            // do-while then ends because workerState is no longer
                                            // IdleCheck.
                                            break;
                                        }
                                }
                            }
                        }
                        if (workerState != WorkerState.FailedHandling) // avoid state override after error
                        {
                            // Prepare goes to every controller, and the next phase waits until all
                            // of them report ReadyToRun.
                            PrepareCommandToAllDevices();
                            // send ready2run option
                            workerState = WorkerState.ReadyToRunCheck;
                        }
                    }
                    else
                    {
                        Thread.Sleep(250);
                    }
                }
                while (workerState == WorkerState.IdleCheck);

                // Load xml and analyze control status
                while (workerState == WorkerState.ReadyToRunCheck)
                {
                    // Here countIdle counts controllers reporting ReadyToRun, not Idle.
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                        workerStateString = workerState.ToString();
                    }

                    countIdle = 0;
                    foreach (DataRow row in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = row["DeviceStatus"].ToString();
                        }

                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");
                        if (statusXml != string.Empty)
                        {
                            XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                            if (theNode != null)
                            {
                                sSplCtrlStatus = theNode.InnerText;

                                if (sSplCtrlStatus.Is("ReadyToRun")) // Ready To Run
                                {
                                    countIdle++;
                                }
                                else
                                {
                                    if (sSplCtrlStatus.Is("Error")) // error
                                    {
                                        HandleDeviceInError(sampleRow);
                                        return RunResult.Error;
                                    }

                                    // Failed stops the count, and sSplCtrlStatus keeps "Failed",
                                    // which the check at the end of this pass turns into
                                    // FailedHandling.
                                    if (sSplCtrlStatus.Is("Failed"))
                                        break;
                                }
                            }
                        }
                    }
                    // A pending abort takes priority over starting: the devices are aborted and
                    // the sample ends through AbortHandling with the result Aborted.
                    if (abortState == AbortState.MustSendAbort)
                    {
                        AbortCommandToAllDevices(sampleRow);
                        theRes = RunResult.Aborted;
                        abortState = AbortState.WaitUntilAborted;
                        workerState = WorkerState.AbortHandling;
                    }
                    else
                    {
                        // Start is sent only when every controller is ReadyToRun, and the row then
                        // shows Running.
                        if (countIdle == SystemController.Controllers.Rows.Count)
                        {
                            StartCommandToAllDevices();
                            SetQueueDataTableSampleState(sampleRow, "Running");
                            workerState = WorkerState.RunCompletedCheck;
                        }
                        else
                            Thread.Sleep(250);
                    }

                    // sSplCtrlStatus holds the last status read in this pass. Because this check
                    // comes last, a Failed status replaces any state chosen above, AbortHandling
                    // included.
                    if (sSplCtrlStatus.Is("Failed"))
                    {
                        workerState = WorkerState.FailedHandling;
                    }
                }

                // Waits until every controller reports RunCompleted, while watching for Error,
                // Failed and abort.
                while (workerState == WorkerState.RunCompletedCheck)
                {
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                        workerStateString = workerState.ToString();
                    }

                    countIdle = 0;
                    foreach (DataRow row in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = row["DeviceStatus"].ToString();
                        }
                        
                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");
                        if (statusXml != string.Empty)
                        {
                            XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                            if (theNode != null)
                            {
                                sSplCtrlStatus = theNode.InnerText;

                                if (sSplCtrlStatus.Is("RunCompleted")) // finished
                                {
                                    countIdle++;
                                }
                                else
                                {
                                    if (sSplCtrlStatus.Is("Error")) // error
                                    {
                                        HandleDeviceInError(sampleRow);
                                        return RunResult.Error;
                                    }

                                    if (sSplCtrlStatus.Is("Failed")) // error
                                        break;
                                }
                            }
                        }
                    }
                    // There is no else here, so when every controller is also RunCompleted in the
                    // same pass, the check below moves the state on to IdleCheckForLast while the
                    // result stays Aborted.
                    if (abortState == AbortState.MustSendAbort)
                    {
                        AbortCommandToAllDevices(sampleRow);
                        theRes = RunResult.Aborted;
                        abortState = AbortState.WaitUntilAborted;
                        workerState = WorkerState.AbortHandling;
                    }

                    if (countIdle == SystemController.Controllers.Rows.Count)
                    {
                        // RunCompleted is sent first, then the result file is built from the row,
                        // the run log and the method.
                        RunCompletedToAllDevices();
                        string fileName = SaveResultFile(sampleRow);
                        // Removes every ".result" from the saved name, leaving the prefix that
                        // double-click and reacquire use. The braces that follow are not the body
                        // of this if; they always run, so an empty name from SaveResultFile is
                        // stored as well.
                        if (fileName.Contains(".result")) fileName = fileName.Replace(".result", string.Empty);
                        {
                            sampleRow["ResultFilePrefix"] = fileName;
                            workerState = WorkerState.IdleCheckForLast;
                            SetQueueDataTableSampleState(sampleRow, "Post Run");
                        }
                    }
                    else
                    {
                        Thread.Sleep(250);
                    }

                    // As in ReadyToRunCheck, a Failed status read in this pass decides last.
                    if (sSplCtrlStatus.Is("Failed"))
                    {
                        workerState = WorkerState.FailedHandling;
                    }
                }

                // Failed!
                if (workerState == WorkerState.FailedHandling)
                {
                    // Recovers from a Failed device: the event is logged, every controller is
                    // aborted, RunCompleted is sent, and the result file is still saved, so the
                    // sample gets a result name and the result Failed.
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                        workerStateString = workerState.ToString();
                    }

                    // ResultFileLogSync guards dtResultFileLog, which MakeResultfile reads when
                    // the result file is saved below.
                    lock (frmCoreMain.Instance.ResultFileLogSync)
                    {
                        DataRow logRow = frmCoreMain.Instance.dtResultFileLog.NewRow();
                        logRow["LogDateTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                        logRow["DeviceName"] = "System";
                        logRow["Log"] = "Recovering a failed system";
                        frmCoreMain.Instance.dtResultFileLog.Rows.Add(logRow);
                    }

                    // Each status is read only to enforce the non-empty rule. Abort is then called
                    // on every controller directly on this thread, not through ControllerAbort's
                    // Invoke.
                    foreach (DataRow drController in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = drController["DeviceStatus"].ToString();
                        }

                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");

                        InterfaceDefinitions.IController ctrl = (InterfaceDefinitions.IController)drController["DeviceController"];
                        ctrl.Abort();
                    }

                    RunCompletedToAllDevices();
                    string fileName = SaveResultFile(sampleRow);
                    if (fileName.Contains(".result")) fileName = fileName.Replace(".result", string.Empty);
                    {
                        sampleRow["ResultFilePrefix"] = fileName;
                        theRes = RunResult.Failed;
                        workerState = WorkerState.IdleCheckForLast;
                    }
                }

                // Final wait until every controller is back to Idle before the next sample may
                // start. An Error here still turns the sample into an Error.
                while (workerState == WorkerState.IdleCheckForLast)
                {
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                        workerStateString = workerState.ToString();
                    }

                    countIdle = 0;
                    foreach (DataRow row in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = row["DeviceStatus"].ToString();
                        }

                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");
                        if (statusXml != string.Empty)
                        {
                            XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                            if (theNode != null)
                            {
                                sSplCtrlStatus = theNode.InnerText;

                                if (sSplCtrlStatus.Is("Idle")) // idle)
                                    countIdle++;
                                else
                                    if (sSplCtrlStatus.Is("Error")) // error
                                    {
                                        HandleDeviceInError(sampleRow);
                                        return RunResult.Error;
                                    }
                            }
                        }
                    }
                    // As in RunCompletedCheck there is no else, so a pass in which all controllers
                    // are also Idle ends with Done and the result Aborted.
                    if (abortState == AbortState.MustSendAbort)
                    {
                        AbortCommandToAllDevices(sampleRow);
                        theRes = RunResult.Aborted;
                        abortState = AbortState.WaitUntilAborted;
                        workerState = WorkerState.AbortHandling;
                    }
                    if (countIdle == SystemController.Controllers.Rows.Count)
                    {
                        workerState = WorkerState.Done;
                        // The row shows Completed here whatever theRes is; DoWork then writes the
                        // status that matches the returned result, so a failed sample ends as
                        // Failed.
                        SetQueueDataTableSampleState(sampleRow, "Completed");
                    }
                    else
                        Thread.Sleep(250);
                }

                // After an abort, waits for every controller to report Idle. An Error here still
                // turns the result into Error.
                while (workerState == WorkerState.AbortHandling)
                {
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                        workerStateString = workerState.ToString();
                    }

                    countIdle = 0;
                    foreach (DataRow row in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = row["DeviceStatus"].ToString();
                        }

                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");
                        if (statusXml != string.Empty)
                        {
                            XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                            if (theNode != null)
                            {
                                sSplCtrlStatus = theNode.InnerText;

                                if (sSplCtrlStatus.Is("Idle")) // idle)
                                    countIdle++;
                                else
                                    if (sSplCtrlStatus.Is("Error")) // error
                                    {
                                        HandleDeviceInError(sampleRow);
                                        return RunResult.Error;
                                    }
                            }
                        }
                    }
                    if (countIdle == SystemController.Controllers.Rows.Count)
                        workerState = WorkerState.Done;
                    else
                        Thread.Sleep(250);
                }

                while (workerState == WorkerState.ErrorHandling)
                {
                    if (workerStateString.Is(workerState.ToString()) == false)
                    {
                        DebugWriteLn("ExecuteQueue: workerState changed from " + workerStateString + " to " + workerState);
                    }

                    lock (frmCoreMain.Instance.ResultFileLogSync)
                    {
                        DataRow logRow = frmCoreMain.Instance.dtResultFileLog.NewRow();
                        logRow["LogDateTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                        logRow["DeviceName"] = "System";
                        logRow["Log"] = "System in error";
                        frmCoreMain.Instance.dtResultFileLog.Rows.Add(logRow);
                    }

                    countIdle = 0;
                    foreach (DataRow row in SystemController.Controllers.Rows)
                    {
                        string statusXml;
                        lock (frmCoreMain.Instance.CtrlSyncObj)
                        {
                            statusXml = row["DeviceStatus"].ToString();
                        }
                        
                        if (!string.IsNullOrEmpty(statusXml))
                            theStatusXmlDoc.InnerXml = statusXml;
                        else throw new XmlException("The status XML is empty");
                        XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                        if (theNode != null)
                        {
                            sSplCtrlStatus = theNode.InnerText;

                            if (sSplCtrlStatus.Is("Idle") || sSplCtrlStatus.Is("Error"))
                                countIdle++;
                        }
                    }
                    if (countIdle == SystemController.Controllers.Rows.Count)
                    {
                        theRes = RunResult.Error;
                        workerState = WorkerState.Done;
                    }
                    else
                        Thread.Sleep(250);
                }

                // Reached with workerState Done after any path that did not return early.
                DebugWriteLn("ExecuteQueue Done");
            }
            catch(ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Other failures, including an empty status XML, are logged and rethrown, so
                // DoWork ends and RunWorkerCompleted pauses the queue and restarts the loop.
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
            return theRes;
        }

        private delegate void UpdateCompleteStatusCallback();

        /// <summary>
        /// Runs the main form's CompleteStatusUpdate on the UI thread and makes the worker wait for
        /// it.
        /// </summary>
        private void UpdateCompleteStatus()
        {
            if (InvokeRequired)
            {
                UpdateCompleteStatusCallback d = UpdateCompleteStatus;
                Invoke(d, new object[] { });
            }
            else
            {
                frmCoreMain.Instance.CompleteStatusUpdate();
            }
        }

        // returns the next waiting or confirmed sample in sampleTable
        // returns null if no sample found
        private DataRow FindNextSampleInTable(DataTable sampleTable)
        {
            // Returns the first row in table order whose status is Waiting or Confirmed. Confirmed
            // rows come after the current one, so for [Completed, Confirmed, Waiting] the
            // Confirmed row is next. A null result means the table has no work left.
            return sampleTable.Rows.Cast<DataRow>().FirstOrDefault(row => (row["Status"].ToString().Is("Waiting")) ||
                    (row["Status"].ToString().Is("Confirmed")));
        }

        // finds the X next samples that are not in confirmed yet (first row excluded)
        // and who do have Waiting state
        private void FindConfirmedSampleInTable(DataTable sampleTable)
        {
            // The first Waiting, Confirmed or Preparing row is treated as the current sample and
            // skipped; every row after it is marked Confirmed, without checking its own status,
            // until iAheadSamples rows are marked or the table ends.
            bool first = true;
            // first row skipped
            if (iAheadSamples <= 0) return;
            int counter = 0;
            foreach (DataRow row in sampleTable.Rows)
            {
                if (first)
                {
                    if (row["Status"].ToString().Is("Waiting") || row["Status"].ToString().Is("Confirmed") ||
                        row["Status"].ToString().Is("Preparing")) first = false;
                }
                else
                {
                    SetQueueDataTableSampleState(row, "Confirmed");
                    confirmedSampleIDs.Add(int.Parse(row["UniqueSampleID"].ToString()));
                    counter++;
                    // Example: with iAheadSamples 2 and rows [Completed, Preparing, Waiting,
                    // Waiting, Waiting], the third and fourth rows become Confirmed and their IDs
                    // are added in that order.
                    if (counter == iAheadSamples)
                        return;
                }
            }
        }

        /// <summary>
        /// Turns Confirmed rows back to Waiting after an abort or error, so they run again as
        /// ordinary samples; the caller clears confirmedSampleIDs.
        /// </summary>
        private void ResetConfirmedSampleInTable(DataTable sampleTable)
        {
            foreach (DataRow row in sampleTable.Rows)
            {
                string sampleStatus = row["Status"].ToString();
                if (sampleStatus.Is("Confirmed"))
                    SetQueueDataTableSampleState(row, "Waiting");
            }
        }

        private void UpdateUpDownButtons()
        {
            // Up/Down is meaningful only with at least two runtable nodes under the root node.
            // Both items of the ribbon group are set together.
            bool upDownEnabled = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes.Count > 1;

            frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabQueue"].Groups["rbnQueUpDown"].Items["butUp"].Enabled = upDownEnabled;
            frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabQueue"].Groups["rbnQueUpDown"].Items["butDown"].Enabled = upDownEnabled;
        }
        #region debug

        /// <summary>
        /// Event handler for form load event
        /// </summary>
        /// <param name="sender">Source of this event</param>
        /// <param name="e">Event data</param>
        private void FrmQueueDialogLoad(object sender, EventArgs e)
        {
            // Runs when the form loads: it sizes the panel to the main form, ensures the root tree
            // node exists, subscribes to the ribbon's queue events and starts the cleanup timer.
            // Errors are logged and shown, not thrown.
            try
            {
                panRuntables.Width = frmCoreMain.Instance.Width - 5;
                TreeNode theNode = new TreeNode {Text = "Runtable", Name = "RunTable"};

                // The root node is added only when the tree is empty. AddColumnsInFlexGrid finds
                // it with Nodes["Runtable"]; TreeNodeCollection key lookups ignore case, so that
                // matches this node named RunTable.
                if (frmCoreMain.Instance.trvQueue.Nodes.Count == 0)
                    frmCoreMain.Instance.trvQueue.Nodes.Add(theNode);

                // Start and Pause react only when the event's sender is this form; Stop, Abort, Up
                // and Down act on any raise.
                frmCoreMain.Instance.StartQueueEvent += FrmQueueStartQueueEvent;
                frmCoreMain.Instance.StopQueueEvent += FrmQueueStopQueueEvent;
                frmCoreMain.Instance.PauseQueueEvent += FrmQueuePauseQueueEvent;
                frmCoreMain.Instance.AbortQueueEvent += FrmQueueAbortQueueEvent;
                frmCoreMain.Instance.UpEventQueue += FrmQueueUpEventQueue;
                frmCoreMain.Instance.DownEventQueue += FrmQueueDownEventQueue;
                frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabQueue"].Selected = true;
                frmCoreMain.Instance.EnableDirectControl();

                // Every 5 s, RuntableCollectorTick removes children of panRuntables that are no
                // longer visible.
                runtableCollector = new System.Windows.Forms.Timer {Interval = 5000};
                runtableCollector.Tick += RuntableCollectorTick;
                runtableCollector.Enabled = true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Drops every hidden child, whatever its state, without the completed-table check that
        /// RemoveClosedControlsFromPanel applies.
        /// </summary>
        private void RuntableCollectorTick(object sender, EventArgs e)
        {
            if (panRuntables != null)
            {
                foreach (Control ctrl in panRuntables.Controls)
                {
                    Debug.Assert(ctrl != null, "ctrl != null");
                    if (!ctrl.Visible)
                    {
                        panRuntables.Controls.Remove(ctrl);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the sample table for a runtable, either from the runtable file or from
        /// DsSelectedSamples, and then has AddColumnsInFlexGrid create the tab for it. Only the
        /// table named "Sample" is used.
        /// </summary>
        private DataTable SetXMLIntoTable(string runTableName)
        {
            DataSet dsSamples;
            string path = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                          "Runtables" + Path.DirectorySeparatorChar + runTableName + ".runtable";
            DataTable tblSamples = null;
            try
            {
                dsSamples = new DataSet();
                #region Read From Selected Samples

                // The reacquire path supplies a DataSet that was built in memory, so no file is
                // read.
                if (IsFromSelectedSamples)
                {
                    dsSamples = DsSelectedSamples;
                }
                else
                {
                    // A missing file raises FileNotFoundException, which the catch below rewrites
                    // as a message that carries the runtable path.
                    dsSamples.ReadXml(path);
                }
                #endregion

                // Without a Sample table nothing is built and tblSamples stays null.
                if (dsSamples.Tables.Contains("Sample"))
                {
                    // Clone copies only the structure and ImportRow copies the rows, so the grid
                    // gets its own table, separate from the DataSet that was read.
                    tblSamples = dsSamples.Tables["Sample"].Clone();
                    foreach (DataRow xmlDataRow in dsSamples.Tables["Sample"].Rows)
                        tblSamples.ImportRow(xmlDataRow);

                    // need to be more transparent about structure of the runtable data tables.
                    tblSamples.RemoveColumn("Samples_Id");
                    tblSamples.ChangeColumnCaption("ResultFilePrefix", "Result file");

                    // These columns are filled per row in AddColumnsInFlexGrid;
                    // AddColumnIfNotExists keeps columns that already came with the data.
                    tblSamples.AddColumnIfNotExists("Status");
                    tblSamples.AddColumnIfNotExists("MethodXML");
                    tblSamples.AddColumnIfNotExists("UniqueSampleID");
                    tblSamples.AddColumnIfNotExists("UniqueTableID");
                    
                    // Creates the tab, grid and tree node, and assigns the unique sample and table
                    // IDs.
                    AddColumnsInFlexGrid(tblSamples, runTableName);
                }
            }
            catch (FileNotFoundException ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw new Exception("File not found: " +
                                    Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                                    "Runtables" + Path.DirectorySeparatorChar + runTableName + ".");
            }
            catch (Exception exc)
            {
                ErrorLog.WriteErrorToFile(exc);
                throw;
            }
            // Null when the DataSet has no tables at all; otherwise the copied table, which is
            // also null when the Sample table was missing.
            return dsSamples.Tables.Count > 0 ? tblSamples : null;
        }

        /// <summary>
        /// Builds the run info XML for a device: the runtable data of the configured devices and all samples
        /// with their method data, columns and result path.
        /// </summary>
        /// <param name="dtSampleQueue">table with sample sequence data</param>
        /// <param name="currentDeviceGuid">Device guid of current driver </param>
        /// <param name="currentDeviceInstance">Device instance of current driver </param>
        /// <param name="deviceGuidType">Collection of {DeviceGuid, DeviceType(string)} </param>
        /// <returns>Resulting XML</returns>
        public string FinalXml(DataTable dtSampleQueue, Guid currentDeviceGuid, int currentDeviceInstance,
                               Dictionary<Guid, string> deviceGuidType)
        {
            XmlDocument xmlFinal = null;
            try
            {
                xmlFinal = new XmlDocument();

                XmlDeclaration declNode = xmlFinal.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                xmlFinal.AppendChild(declNode);

                XmlElement xmlRunInfoRoot = xmlFinal.CreateElement("RunInfo");
                xmlFinal.AppendChild(xmlRunInfoRoot);

                XmlElement xmlRunTableNode = xmlFinal.CreateElement("RunTableData");
                xmlRunInfoRoot.AppendChild(xmlRunTableNode);
                
                // add run table name as attribute
                XmlAttribute attrRunTableName = xmlFinal.CreateAttribute("RunTableName");
                // The table name, which AddColumnsInFlexGrid set to the runtable name and Clone
                // carries over to the per-device copy.
                attrRunTableName.InnerText = dtSampleQueue.TableName;
                xmlRunTableNode.Attributes.Append(attrRunTableName);

                // add the runtable data
                string sRuntableInfo = GetRuntableInfo(dtSampleQueue.Rows[0]["MethodXML"].ToString());
                int index;
                
                // The device data comes from the first row's method only, and a null result leaves
                // RunTableData empty.
                if (sRuntableInfo != null)
                {
                    xmlRunTableNode.InnerXml = sRuntableInfo;
                    XmlNodeList xmlDeviceDataNodes = xmlRunTableNode.SelectNodes("DeviceData");
                    if (xmlDeviceDataNodes != null)
                    {
                        foreach (XmlNode deviceDataNode in xmlDeviceDataNodes )
                        {
                            if (deviceDataNode.Attributes != null)
                            {
                                // Each DeviceData node gets a Device attribute naming its role for
                                // the receiving controller: CurrentDevice when both GUID and
                                // instance match it, otherwise the device type from
                                // deviceGuidType, and UnknownDevice for GUIDs not in the map.
                                Guid deviceGuid = Guid.Parse(deviceDataNode.Attributes["Guid"].Value);
                                int deviceInstance = int.Parse(deviceDataNode.Attributes["Instance"].Value);
                                string deviceType = "UnknownDevice";
                                if (deviceGuid == currentDeviceGuid && deviceInstance == currentDeviceInstance)
                                    deviceType = "CurrentDevice";
                                else if (deviceGuidType.ContainsKey(deviceGuid))
                                    deviceType = deviceGuidType[deviceGuid];

                                XmlAttribute xmlAttrDeviceType = xmlFinal.CreateAttribute("Device");
                                xmlAttrDeviceType.Value = deviceType;
                                deviceDataNode.Attributes.Append(xmlAttrDeviceType);
                            }
                        }
                    }
                }

                

                // add samples
                for (int index1 = 0; index1 < dtSampleQueue.Rows.Count; index1++)
                {
                    // Row 0 is the sample being run and any later rows are its confirmed
                    // successors, as arranged by GetSampleRunInfo.
                    XmlElement xmlSampleNode = xmlFinal.CreateElement("Sample");

                    XmlAttribute xmlSampleIndex = xmlFinal.CreateAttribute("Index");
                    xmlSampleIndex.InnerText = Convert.ToString(index1);
                    xmlSampleNode.Attributes.Append(xmlSampleIndex);

                    XmlAttribute xmlSampleLine = xmlFinal.CreateAttribute("Line");
                    xmlSampleLine.InnerText = (iLineNumber + index1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    xmlSampleNode.Attributes.Append(xmlSampleLine);


                    XmlElement methodNode = xmlFinal.CreateElement("Method");

                    XmlAttribute attr = xmlFinal.CreateAttribute("Name");
                    attr.InnerText = dtSampleQueue.Rows[index1]["Method"].ToString();
                    methodNode.Attributes.Append(attr);

                    string theMethodXml = Convert.ToString(dtSampleQueue.Rows[index1]["MethodXML"]);
                    XmlDocument methodDoc = new XmlDocument();
                    try
                    {
                        // An empty MethodXML, which is what a missing method file leaves, also
                        // fails to load here and is shown before the exception is rethrown.
                        methodDoc.LoadXml(theMethodXml);
                    }
                    catch (XmlException)
                    {
                        SHMessageBox.Show("Error while processing the method XML. The XML was:" + Environment.NewLine + theMethodXml, "Error");
                        throw;
                    }
                    XmlNode methodDataNode = methodDoc.SelectSingleNode("//SystemMethod");

                    // add method data
                    if (methodDataNode != null)
                    {
                        // Copies the children of SystemMethod into Method, so the SystemMethod
                        // wrapper itself is not repeated.
                        methodNode.InnerXml = methodDataNode.InnerXml;

                        // DeviceMethod nodes get the same Device labelling as the DeviceData nodes
                        // above.
                        XmlNodeList xmlDeviceMethodNodes = methodNode.SelectNodes("DeviceMethod");
                        if (xmlDeviceMethodNodes != null)
                        {
                            foreach (XmlNode xmlDeviceMethod in xmlDeviceMethodNodes )
                            {
                                if (xmlDeviceMethod.Attributes != null)
                                {
                                    Guid deviceGuid = Guid.Parse(xmlDeviceMethod.Attributes["Guid"].Value);
                                    int deviceInstance = int.Parse(xmlDeviceMethod.Attributes["Instance"].Value);
                                    string deviceType = "UnknownDevice";
                                    if (deviceGuid == currentDeviceGuid && deviceInstance == currentDeviceInstance)
                                        deviceType = "CurrentDevice";
                                    else if (deviceGuidType.ContainsKey(deviceGuid))
                                        deviceType = deviceGuidType[deviceGuid];

                                    XmlAttribute xmlAttrDeviceType = xmlFinal.CreateAttribute("Device");
                                    xmlAttrDeviceType.Value = deviceType;
                                    xmlDeviceMethod.Attributes.Append(xmlAttrDeviceType);
                                }
                            }
                        }
                    }

                    // add method xml to output xml file
                    xmlSampleNode.AppendChild(methodNode);

                    // Writing the came from runtable data in XML
                    for (index = 0; index < dtSampleQueue.Columns.Count; index++)
                    {
                        // Every column except MethodXML becomes a Column element headed by its
                        // caption, so ResultFilePrefix appears as "Result file", and Status and
                        // the unique IDs are included.
                        if (string.Compare(dtSampleQueue.Columns[index].ColumnName, "MethodXML", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            XmlElement xmlNode = xmlFinal.CreateElement("Column");

                            XmlAttribute xmlAttrCaption = xmlFinal.CreateAttribute("Heading");
                            xmlAttrCaption.InnerText = dtSampleQueue.Columns[index].Caption;

                            xmlNode.Attributes.Append(xmlAttrCaption);

                            xmlNode.InnerText = dtSampleQueue.Rows[index1][index].ToString();
                            xmlSampleNode.AppendChild(xmlNode);
                        }
                    }

                    // result path
                    XmlElement xmlResultPath = xmlFinal.CreateElement("DataFilePath");
                    // Every sample gets the same Results folder of the current project.
                    string path = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Results" +
                                  Path.DirectorySeparatorChar;
                    xmlResultPath.InnerText = path;
                    xmlSampleNode.AppendChild(xmlResultPath);

                    xmlRunInfoRoot.AppendChild(xmlSampleNode);
                }
            }
            catch (FileNotFoundException ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show("File not found: " + Path.GetFileName(ex.FileName) + ".",
                                  FormFactory.PrjName);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }

            // The document is always created before anything can throw, and other exceptions are
            // rethrown, so it is not null here.
            Debug.Assert(xmlFinal != null, "theXmlDocument != null");
            return xmlFinal.InnerXml;
        }
        /// <summary>
        /// Gets the run info XML of the current sample together with the confirmed samples of the executing table.
        /// </summary>
        /// <param name="dtExecutingTable">Current table in acquisation</param>
        /// <param name="sampleRow">Current sample in acquisation</param>
        /// <param name="currentDeviceGuid"> Current device guid</param>
        /// <param name="currentDeviceInstance"> Current device instance</param>
        /// <param name="deviceGuidType">Collection of {Guid, Type as string}</param>
        /// <returns></returns>
        private string GetSampleRunInfo(DataTable dtExecutingTable, DataRow sampleRow, Guid currentDeviceGuid, int currentDeviceInstance, Dictionary<Guid, string> deviceGuidType)
        {
            // Clone copies only the structure, including the table name. The current row is
            // imported first so that it is row 0, and then the confirmed rows follow in table
            // order. For example, with confirmed IDs [5, 6] and current ID 4, the device sees rows
            // 4, 5 and 6.
            DataTable dtDeviceRunTable = dtExecutingTable.Clone();
            dtDeviceRunTable.ImportRow(sampleRow);

            int id = int.Parse(sampleRow["UniqueSampleID"].ToString());

            for (int i = 0; i < dtExecutingTable.Rows.Count;i++ )
            {
                DataRow row = dtExecutingTable.Rows[i];
                int currId = int.Parse(row["UniqueSampleID"].ToString());
                // A row is included when its ID is in confirmedSampleIDs; the current row is
                // skipped because it is already first.
                if (confirmedSampleIDs.IndexOf(currId) >= 0)
                {
                    if (currId != id) dtDeviceRunTable.ImportRow(row);
                }
            }
          
            string xml = FinalXml(dtDeviceRunTable, currentDeviceGuid, currentDeviceInstance, deviceGuidType);
            DebugWriteLn("GetSampleRunInfo: " + xml);
            return xml;
        }

        /// <summary>
        /// Swaps the selected runtable with the one above it, in both the tree and the panel,
        /// provided both are still Waiting.
        /// </summary>
        private void FrmQueueUpEventQueue(object sender, EventArgs e)
        {
            try
            {
                RemoveClosedControlsFromPanel();

                // Returns when nothing is selected or the first node is selected. The root node
                // also has index 0, so it returns here too.
                if (frmCoreMain.Instance.trvQueue.SelectedNode == null || frmCoreMain.Instance.trvQueue.SelectedNode.Index == 0) return;
                if (frmCoreMain.Instance.trvQueue.SelectedNode.Text.Is("Runtable")) return;

                int nodeIndex = frmCoreMain.Instance.trvQueue.SelectedNode.Index;
                int nextNodeIndex = frmCoreMain.Instance.trvQueue.SelectedNode.Index - 1;

                // Tree index i maps to panel child Count - i - 1. Example: with 3 tables and node
                // 2 selected, the tabs swapped are panel children 0 and 1.
                int currentCount = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes.Count;
                int panelIndex12 = currentCount - nodeIndex - 1;
                int panelIndex21 = currentCount - nextNodeIndex - 1;

                // These casts assume every panel child is a tab, which the cleanup call above
                // makes likely; any other control throws, and the catch shows the exception.
                SHDockingTab theTab1 = (SHDockingTab)(panRuntables.Controls[panelIndex12]);
                SHDockingTab theTab2 = (SHDockingTab)(panRuntables.Controls[panelIndex21]);

                if (IsWaiting(theTab1) && IsWaiting(theTab2))
                {
                    // Only the node texts are swapped; the nodes themselves stay in place, and the
                    // selection follows the moved text.
                    string tempText = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nodeIndex].Text;
                    frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nodeIndex].Text = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nextNodeIndex].Text;
                    frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nextNodeIndex].Text = tempText;
                    
                    frmCoreMain.Instance.trvQueue.SelectedNode = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nextNodeIndex];
                    
                    // set index of panels
                    panRuntables.Controls.SetChildIndex(theTab1, panelIndex21);
                    panRuntables.Controls.SetChildIndex(theTab2, panelIndex12);
                }
                else
                {
                    SHMessageBox.Show("Runtables that are executing or have been executed cannot be moved.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Mirror of the Up handler: it swaps the selected runtable with the one below it when both
        /// are still Waiting.
        /// </summary>
        private void FrmQueueDownEventQueue(object sender, EventArgs e)
        {
            try
            {
                RemoveClosedControlsFromPanel();

                int currentCount = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes.Count;
                // Returns when nothing is selected or the last node is selected.
                if (frmCoreMain.Instance.trvQueue.SelectedNode == null || frmCoreMain.Instance.trvQueue.SelectedNode.Index == currentCount - 1) return;
                if (frmCoreMain.Instance.trvQueue.SelectedNode.Text.Is("Runtable")) return;

                int nodeIndex = frmCoreMain.Instance.trvQueue.SelectedNode.Index;
                int nextNodeIndex = frmCoreMain.Instance.trvQueue.SelectedNode.Index+1;

                // Same tree-to-panel index mapping as in the Up handler.
                int panelIndex12 = currentCount - nodeIndex - 1;
                int panelIndex21 = currentCount - nextNodeIndex - 1;
                

                SHDockingTab theTab1 = (SHDockingTab)(panRuntables.Controls[panelIndex12]);
                SHDockingTab theTab2 = (SHDockingTab)(panRuntables.Controls[panelIndex21]);

                if (IsWaiting(theTab1) && IsWaiting(theTab2))
                {
                    string tempText = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nodeIndex].Text;
                    frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nodeIndex].Text = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nextNodeIndex].Text;
                    frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nextNodeIndex].Text = tempText;
                    frmCoreMain.Instance.trvQueue.SelectedNode = frmCoreMain.Instance.trvQueue.Nodes[0].Nodes[nextNodeIndex];

                    // set index of panels
                    panRuntables.Controls.SetChildIndex(theTab1, panelIndex21);
                    panRuntables.Controls.SetChildIndex(theTab2, panelIndex12);
                }
                else
                {
                    SHMessageBox.Show("Runtables that are executing or have been executed cannot be moved.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Unpauses the queue unless a device is in error. A Busy system only gets a notice,
        /// because ExecuteSample waits for Idle before the first sample.
        /// </summary>
        private void FrmQueueStartQueueEvent(object sender, EventArgs e)
        {
            try
            {
                frmQueue theForm = sender as frmQueue;
                if (theForm == null || !theForm.Equals(this))
                    return;

                // A device in Error blocks the start entirely.
                var ndsStatus = GetNarrowedDownStatus();

                if (ndsStatus == NarrowedDownStatus.Error)
                {
                    SHMessageBox.Show(
                        "One or more devices are still in error. Please Reset the system or open Direct Control in order to reset the error.",
                        "Error");
                    return;
                }

                if (ndsStatus == NarrowedDownStatus.Busy)
                {
                    SHMessageBox.Show(
                        "Not all devices are ready right now. The queue will start, but the acquisition of the first sample will probably be delayed.",
                        "Information", default(SHMessageBox.MessageBoxButtons), SHMessageBox.MessageBoxIcons.Information);
                }

                // The worker sees this within 250 ms in CheckPaused; Start is disabled now, and
                // the next progress report sets all the buttons.
                isSequencerPaused = false;
                frmCoreMain.Instance.DisableStart();
                RemoveClosedControlsFromPanel();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        private void FrmQueueStopQueueEvent(object sender, EventArgs e)
        {
            // Only raises the flag; the current sample runs to its end and the confirmed samples
            // are acquired before the queue pauses.
            mustSequencerStop = true;
            frmCoreMain.Instance.DisableStop();
        }

        private void FrmQueuePauseQueueEvent(object sender, EventArgs e)
        {
            try
            {
                frmQueue theForm = sender as frmQueue;
                if (theForm == null || !theForm.Equals(this))
                    return;

                // The worker checks the flag only between samples, so the current sample finishes
                // first. The message box is skipped on errors here.
                isSequencerPaused = true;
                frmCoreMain.Instance.DisablePause();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        private void FrmQueueAbortQueueEvent(object sender, EventArgs e)
        {
            // The request is acted on only when ExecuteSample reaches its ReadyToRunCheck,
            // RunCompletedCheck or IdleCheckForLast loop; it stays pending until then.
            abortState = AbortState.MustSendAbort;
            // Pausing now means the queue waits for Start after the aborted sample.
            isSequencerPaused = true; // after waiting until ready to run...
            frmCoreMain.Instance.DisableAbort();
            frmCoreMain.Instance.DisablePause();
            frmCoreMain.Instance.DisableStop();
            DebugWriteLn("Abort procedure commenced ***");
        }

        /// <summary>
        /// Counts the controllers that report Idle and those that report Error, comparing
        /// upper-case text. Empty statuses and any other value count as neither. Example: Idle,
        /// Running, Idle gives Busy; any single Error gives Error; zero controllers give Idle.
        /// </summary>
        private NarrowedDownStatus GetNarrowedDownStatus()
        {
            int countIdle = 0;
            int countError = 0;

            XmlDocument theStatusXmlDoc = new XmlDocument();

            foreach (DataRow row in SystemController.Controllers.Rows)
            {
                string statusXml;
                lock (frmCoreMain.Instance.CtrlSyncObj)
                {
                    statusXml = row["DeviceStatus"].ToString();
                }

                // Unlike ExecuteSample, an empty status is skipped here instead of thrown, and it
                // makes the result Busy.
                if(!string.IsNullOrEmpty(statusXml))
                {
                    theStatusXmlDoc.InnerXml = statusXml;
                    XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                    if (theNode != null)
                    {
                        switch (theNode.InnerText.ToUpper())
                        {
                        case "IDLE":
                            countIdle++;
                            break;
                        case "ERROR":
                            countError++;
                            break;
                        }
                    }
                }
            }

            if (countError > 0) return NarrowedDownStatus.Error;
            if (countIdle == SystemController.Controllers.Rows.Count) return NarrowedDownStatus.Idle;
            return NarrowedDownStatus.Busy;
        }
        
        /// <summary>
        /// Starts a sample on the devices: it restarts the run log, disables Direct Control and
        /// sends each controller its own run data.
        /// </summary>
        private void SetRunDataCommandToAllDevices(DataTable dtExecutingTable, DataRow sampleRow)
        {
            DebugWriteLn("Make initial entry in result file...");
            // DateTime.ToString uses the current culture, so from here on the month names in this
            // worker thread's log timestamps follow the UI culture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

            // Clearing the log means each result file contains only the log of its own sample.
            lock (frmCoreMain.Instance.ResultFileLogSync)
            {
                if (frmCoreMain.Instance.dtResultFileLog != null && frmCoreMain.Instance.dtResultFileLog.Rows != null)
                    frmCoreMain.Instance.dtResultFileLog.Rows.Clear();
                else
                    DebugWriteLn("Log and/or logRows currently not assigned.");
                if (frmCoreMain.Instance.dtResultFileLog != null)
                {
                    DataRow accumulateLog = frmCoreMain.Instance.dtResultFileLog.NewRow();
                    accumulateLog["LogDateTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                    accumulateLog["DeviceName"] = "System";
                    accumulateLog["Log"] = "Preparing all devices";
                    if (frmCoreMain.Instance.dtResultFileLog.Rows != null)
                        frmCoreMain.Instance.dtResultFileLog.Rows.Add(accumulateLog);
                    else
                        DebugWriteLn("LogRows currently not assigned.");
                }
                else
                    DebugWriteLn("Log currently not assigned.");
            }
            // Direct Control is turned off both in this flag and in the ribbon tab; the ribbon
            // change is made on the UI thread.
            IsDirectControlEnabled = false;
            if (InvokeRequired)
                Invoke(new MethodInvoker(delegate { frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabDirectControl"].Enabled = false; }));
            else
                frmCoreMain.Instance.rbnCoreMain.Tabs["rbnTabDirectControl"].Enabled = false;

            // Maps each device GUID to its type; for a GUID with several instances, the first
            // row's type is kept.
            Dictionary<Guid, string> guidTypes = new Dictionary<Guid, string>();
            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                Guid guid = Guid.Parse(controllerRow["DeviceGuid"].ToString());
                string type = controllerRow["DeviceType"].ToString();
                if (!guidTypes.ContainsKey(guid))
                    guidTypes.Add(guid, type);
            }

            // Each controller gets a document in which it is labelled CurrentDevice, and the calls
            // are made one controller at a time through Invoke.
            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                Guid guid = Guid.Parse(controllerRow["DeviceGuid"].ToString());
                int instance = int.Parse(controllerRow["DeviceInstance"].ToString());
                InterfaceDefinitions.IController theController = (InterfaceDefinitions.IController)controllerRow["DeviceController"];
                string xml = GetSampleRunInfo(dtExecutingTable, sampleRow, guid, instance, guidTypes);
                ControllerSetRunData(theController, xml);
            }
        }

        /// <summary>
        /// Lets the worker make ControllerSetRunData run on the UI thread.
        /// </summary>
        private delegate void ControllerSetRunDataCallback(InterfaceDefinitions.IController propName, string paramRunInfo);

        /// <summary>
        /// Sends the prepare command to all devices.
        /// </summary>
        private void PrepareCommandToAllDevices()
        {
            // The worker blocks on each Invoke, so the controllers are prepared one after another.
            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                InterfaceDefinitions.IController theController =
                    (InterfaceDefinitions.IController) controllerRow["DeviceController"];
                ControllerPrepareInfo(theController);
            }
        }

        private delegate void ControllerPrepareInfoCallback(InterfaceDefinitions.IController propName);

        private void StartCommandToAllDevices()
        {
            // Logs the start under the log lock and then starts each controller through Invoke.
            lock (frmCoreMain.Instance.ResultFileLogSync)
            {
                DataRow accumulateLog = frmCoreMain.Instance.dtResultFileLog.NewRow();
                accumulateLog["LogDateTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                accumulateLog["DeviceName"] = "System";
                accumulateLog["Log"] = "Starting all devices";
                frmCoreMain.Instance.dtResultFileLog.Rows.Add(accumulateLog);
            }
            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                InterfaceDefinitions.IController theController = (InterfaceDefinitions.IController)controllerRow["DeviceController"];
                ControllerStart(theController);
            }

        }
        
        private delegate void ControllerStartCallback(InterfaceDefinitions.IController propName);

        /// <summary>
        /// Logs the abort, aborts every controller, marks the row Aborting and reports a status
        /// with the Abort, Pause, Start and Stop buttons disabled.
        /// </summary>
        private void AbortCommandToAllDevices(DataRow row)
        {
            lock (frmCoreMain.Instance.ResultFileLogSync)
            {
                DataRow accumulateLog = frmCoreMain.Instance.dtResultFileLog.NewRow();
                accumulateLog["LogDateTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                accumulateLog["DeviceName"] = "System";
                accumulateLog["Log"] = "Aborting the devices";
                frmCoreMain.Instance.dtResultFileLog.Rows.Add(accumulateLog);
            }

            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                InterfaceDefinitions.IController theController = (InterfaceDefinitions.IController)controllerRow["DeviceController"];
                ControllerAbort(theController);
            }

            SetQueueDataTableSampleState(row, "Aborting");
            QueueWorkerStatus qState = new QueueWorkerStatus
                                            {
                                                IsAbortButtonEnabled = false,
                                                IsPauseButtonEnabled = false,
                                                IsStartButtonEnabled = false,
                                                IsStopButtonEnabled = false,
                                                Status = "Aborting",
                                                UniqueSampleID = Int32.Parse(row["UniqueSampleID"].ToString()),
                                                UniqueTableID = Int32.Parse(row["UniqueTableID"].ToString())

                                            };
            sampleSequencer.ReportProgress(0, qState);
        }

        /// <summary>
        /// Logs the completion and then sends RunCompleted to each controller through Invoke.
        /// </summary>
        private void RunCompletedToAllDevices()
        {
            lock (frmCoreMain.Instance.ResultFileLogSync)
            {
                DataRow accumulateLog = frmCoreMain.Instance.dtResultFileLog.NewRow();
                accumulateLog["LogDateTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                accumulateLog["DeviceName"] = "System";
                accumulateLog["Log"] = "Run completed";
                frmCoreMain.Instance.dtResultFileLog.Rows.Add(accumulateLog);
            }

            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                InterfaceDefinitions.IController theController = (InterfaceDefinitions.IController)controllerRow["DeviceController"];
                ControllerRunCompleted(theController);
            }
        }

        /// <summary>
        /// Aborts only the controllers that are in an active state (Preparing, ReadyToRun, Running,
        /// RunCompleted or PostRun); Idle, Error and other devices are left alone. It then pauses
        /// the queue, marks the row Aborting and reports an Error status, after which DoWork writes
        /// Error to the row.
        /// </summary>
        private void HandleDeviceInError(DataRow row)
        {
            XmlDocument theStatusXmlDoc = new XmlDocument();
            DebugWriteLn("A device is in error. Send abort command to all other devices that are still running...");
            foreach (DataRow controllerRow in SystemController.Controllers.Rows)
            {
                InterfaceDefinitions.IController theController = (InterfaceDefinitions.IController)controllerRow["DeviceController"];
                
                string statusXml;
                lock (frmCoreMain.Instance.CtrlSyncObj)
                {
                    statusXml = controllerRow["DeviceStatus"].ToString();
                }
                
                // An empty status throws here too, ending the sample with an exception instead of
                // an Error result.
                if (!string.IsNullOrEmpty(statusXml))
                    theStatusXmlDoc.InnerXml = statusXml;
                else throw new XmlException("The status XML is empty");
                XmlNode theNode = theStatusXmlDoc.SelectSingleNode("//DeviceStatus");
                if (theNode != null)
                {
                    string status = theNode.InnerText;
                    if (status.Is("Preparing") || status.Is("ReadyToRun") || status.Is("Running") || status.Is("RunCompleted") || status.Is("PostRun"))
                    {
                        ControllerAbort(theController);
                    }
                }
            }
            DebugWriteLn("Devices aborted. Update the status (by reporting it) and pause the queue");
            isSequencerPaused = true;
            SetQueueDataTableSampleState(row, "Aborting");
           
            QueueWorkerStatus qState = new QueueWorkerStatus
                                            {
                                                IsAbortButtonEnabled = false,
                                                IsPauseButtonEnabled = false,
                                                IsStartButtonEnabled = false,
                                                IsStopButtonEnabled = false,
                                                Status = "Error",
                                                UniqueSampleID = Int32.Parse(row["UniqueSampleID"].ToString()),
                                                UniqueTableID = Int32.Parse(row["UniqueTableID"].ToString())
                                            };
            sampleSequencer.ReportProgress(0, qState);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any close that is not caused by the MDI parent closing is refused; the queue lives
            // as long as the main window.
            if (e.CloseReason != CloseReason.MdiFormClosing)
            {
                SHMessageBox.Show("The queue cannot be closed.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Information);
                e.Cancel = true;
            }

            // The question is asked only when the close was not refused above. Only No keeps the
            // form open; Yes and Cancel both let the close go on.
            DataTable wasNextRunTableRow = FindNextRuntableToExecute();
            if (!e.Cancel && wasNextRunTableRow != null)
                e.Cancel = (SHMessageBox.Show("The queue contains samples that have not been fully acquired. Do you still want to quit?", FormFactory.PrjName,
                                              SHMessageBox.MessageBoxButtons.YesNoCancel, SHMessageBox.MessageBoxIcons.Information) ==
                            DialogResult.No);
        }

        /// <summary>
        /// Builds the visible runtable: a flex grid bound to the table, inside a tab page, inside a
        /// docking tab at the front of panRuntables, plus a tree node. It loads each row's
        /// MethodXML, gives each row its unique IDs and hooks up the grid and tab events. Errors
        /// are logged and rethrown.
        /// </summary>
        private void AddColumnsInFlexGrid(DataTable dt, string runTableName)
        {
            try
            {
                CellStyle theStyle;
                int nrCols = dt.Columns.Count;

                C1DockingTabPage dtRunTable = new C1DockingTabPage {Text = runTableName, Tag = runTableName};

                SHFlexGrid flxGrid = new SHFlexGrid();
                // BeginUpdate and the EndUpdate in finally keep the grid from redrawing during
                // setup, even when setup throws.
                flxGrid.BeginUpdate();
                try
                {
                    flxGrid.AllowFiltering = false;
                    flxGrid.Dock = DockStyle.Fill;
                    flxGrid.ExtendLastCol = true;
                    // One header row; the data rows are added after binding.
                    flxGrid.Rows.Count = 1;
                    flxGrid.SelectionMode = SelectionModeEnum.RowRange;
                    flxGrid.MouseWheel += flxGrid_MouseWheel;
                    // many properties/styles must be set in code since
                    // defaults are determined by theme/user style
                    flxGrid.DrawMode = DrawModeEnum.OwnerDraw;
                    // Owner drawing is what lets flxGrid_OwnerDrawCell colour the Status column.
                    flxGrid.OwnerDrawCell += flxGrid_OwnerDrawCell;
                    flxGrid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
                    flxGrid.AllowSorting = AllowSortingEnum.None;
                    flxGrid.Name = "flxGrid" + runTableName;
                    // n columns
                    dt.Columns["Status"].SetOrdinal(0);
                    // FinalXml writes this name into the RunTableName attribute.
                    dt.TableName = runTableName;
                    // One named grid column per table column, so columns can be addressed by name,
                    // as in Cols["MethodXML"].
                    for (int i = 0; i < nrCols; i++)
                    {
                        flxGrid.Cols.Add(1);
                        string headerName = dt.Columns[i].ColumnName;
                        flxGrid.Cols[flxGrid.Cols.Count - 1].Name = headerName;
                        flxGrid.Cols[flxGrid.Cols.Count - 1].Caption = headerName;
                    }

                    flxGrid.ShowCellLabels = true;

                    // Caches the last method name and its XML, so consecutive rows with the same
                    // method read the file once. Example: methods A, A, B, A read A, B and A
                    // again. The start value only makes the first row miss.
                    string checker = "@@@###";
                    string checker2 = "";
                    string methodData = null;
                    string procMet = Utils.ProjectLocation() + Utils.GetCurrentProject();

                    // These named styles are the colours chosen in flxGrid_OwnerDrawCell by status
                    // text.
                    theStyle = flxGrid.Styles.Add("READYTORUN_STYLE");
                    theStyle.BackColor = Color.Yellow;
                    theStyle.ForeColor = Color.Black;
                    theStyle = flxGrid.Styles.Add("RUNNING_STYLE");
                    theStyle.BackColor = Color.Lime;
                    theStyle.ForeColor = Color.Black;
                    theStyle = flxGrid.Styles.Add("POSTRUN_STYLE");
                    theStyle.BackColor = Color.Gray;
                    theStyle.ForeColor = Color.White;
                    theStyle = flxGrid.Styles.Add("FAILED_STYLE");
                    theStyle.BackColor = Color.IndianRed;
                    theStyle.ForeColor = Color.White;
                    theStyle = flxGrid.Styles.Add("COMPLETED_STYLE");
                    theStyle.BackColor = Color.Gray;
                    theStyle.ForeColor = Color.White;

                    // add all method xml's into the datagrid
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        SetQueueDataTableSampleState(dt, i, "Waiting");

                        string methodName = dt.Rows[i]["Method"].ToString();
                        if (checker == methodName)
                        {
                            methodData = checker2;
                        }
                        else
                        {
                            string methodFileName = procMet + Path.DirectorySeparatorChar + "Methods" +
                                                    Path.DirectorySeparatorChar + methodName + ".method";
                            if (File.Exists(methodFileName))
                            {
                                XmlDocument xmlMethod = new XmlDocument();
                                xmlMethod.Load(methodFileName);
                                XmlNode methodDataNode = xmlMethod.SelectSingleNode("//SystemMethod");
                                // An empty string is stored when the method has no SystemMethod
                                // node or its file is missing; FinalXml later fails to parse it.
                                methodData = methodDataNode != null ? methodDataNode.OuterXml : "";
                            }
                            else
                            {
                                methodData = "";
                            }
                            checker = methodName;
                            Debug.Assert(methodData != null, "methodData != null");
                            checker2 = methodData;
                        }
                        dt.Rows[i]["MethodXML"] = methodData;
                        // Sample IDs keep counting across all tables, while every row of one table
                        // shares the table ID. Example: a first table of 3 rows gets sample IDs
                        // 0–2 with table 0, and a next table of 2 rows gets 3–4 with table 1.
                        dt.Rows[i]["UniqueSampleID"] = uniqueSampleID.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        uniqueSampleID++;
                        dt.Rows[i]["UniqueTableID"] = uniqueTableID.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    flxGrid.DataSource = dt;
                    flxGrid.Rows.Count = dt.Rows.Count + 1;
                    // The grid is as tall as its rows, so the outer panel scrolls instead of each
                    // grid.
                    flxGrid.Height = flxGrid.Rows[flxGrid.Rows.Count - 1].Bottom;
                    flxGrid.AllowEditing = false;

                    dtRunTable.Height = flxGrid.Height + 60;
                    dtRunTable.Controls.Add(flxGrid);

                    // Tabs dock to the top and stack, and the newest is brought to the front
                    // below.
                    SHDockingTab dockTabRT = new SHDockingTab
                                                 {
                                                     BackColor = Color.FromArgb(234, 241, 250),
                                                     CanCloseTabs = true,
                                                     Name = "dt" + runTableName,
                                                     Dock = DockStyle.Top
                                                 };
                    dockTabRT.TabPageClosing += DtRunTableTabPageClosing;

                    dockTabRT.Controls.Add(dtRunTable);

                    // BeforeDeleteRow refuses to delete anything but Waiting rows; AfterDeleteRow
                    // removes the tab once the table is empty.
                    flxGrid.BeforeDeleteRow += flxGrid_BeforeDeleteRow;
                    flxGrid.AfterDeleteRow += FlxGridAfterDeleteRow;
                    flxGrid.AllowDelete = true;

                    // Example: 5 samples give 6 grid rows, so the tab is 150 pixels high.
                    dockTabRT.Height = (flxGrid.Rows.Count)*20 + 30;
                    // Runtable height calculation : (no. of rows * 20) + 30
                    panRuntables.Controls.Add(dockTabRT);

                    // if it's not the 1st row brng it to front so that the latest one is seen & .. panel has by default autoscroll
                    if (panRuntables.Controls.Count > 1)
                        dockTabRT.BringToFront();


                    // The internal columns stay in the table but are hidden from the user.
                    flxGrid.Cols["MethodXML"].Visible = false;
                    flxGrid.Cols["UniqueSampleID"].Visible = false;
                    flxGrid.Cols["UniqueTableID"].Visible = false;
                    

                     if(flxGrid.Cols.Contains("RowNum"))flxGrid.Cols["RowNum"].Visible = false;
                    if(flxGrid.Cols.Contains("Status")) flxGrid.Cols["Status"].AllowEditing = false;

                    // find all the runtables node and add it to tree
                    frmCoreMain baseForm = (frmCoreMain)MdiParent;
                    // The cast assumes this form's MDI parent is the main form.
                    baseForm.rbnCoreMain.Tabs["rbnTabQueue"].Selected = true;
                    TreeNode trvNode = new TreeNode {Text = runTableName, Name = runTableName};
                    baseForm.trvQueue.Nodes["Runtable"].Nodes.Add(trvNode);
                    baseForm.trvQueue.ExpandAll();

                    // The tab Tag gets the table ID before the counter moves on.
                    SetRuntableInfoOnTab(dockTabRT, uniqueTableID);
                    SetRuntableState(flxGrid, RuntableState.Waiting);

                    // Incremented only after the tab Tag was set. AddContextMenu, which follows,
                    // reads the grid's Parent.Parent.Tag, so it has to run after the grid sits in
                    // the tab and SetRuntableInfoOnTab has run.
                    uniqueTableID++;

                    // create context menu for deleting sample
                    AddContextMenu(flxGrid);

                    flxGrid.DoubleClick += flxGrid_DoubleClick;
                    dockTabRT.Click += DtRunTableClick;
                    flxGrid.MouseDown += flxGrid_MouseDown;
                    flxGrid.SelectionMode = SelectionModeEnum.RowRange;
                    flxGrid.AutoSizeCols(12);
                }
                finally
                {
                    flxGrid.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
        }

        private void flxGrid_MouseWheel(object sender, MouseEventArgs e)
        {
            // Moves focus to the scrolling panel so that wheel movement scrolls the stack of
            // runtables instead of staying in the grid.
            if (panRuntables.CanFocus)
                panRuntables.Focus(); // #34. Fix to get mousewheel scolling to work on the grid.
        }

        private void flxGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            SHFlexGrid grid = sender as SHFlexGrid;
            if (grid == null)
                return;
            // Only data cells of grid column 1 (Status) are coloured; every other cell is drawn
            // normally.
            if (e.Row < grid.Rows.Fixed || e.Col < grid.Cols.Fixed) return;
            if (e.Col != 1) return;

            object value = grid.Rows[e.Row][e.Col];
            // Statuses not listed here, such as Waiting or Aborting, are drawn with the grid's
            // normal style. Failed, Aborted and Error share the red style.
            switch (value.ToString().ToUpper())
            {
            case "IDLE":
            case "CONFIRMED":
                break;
            case "COMPLETED":
                e.Style = grid.Styles["COMPLETED_STYLE"];
                e.DrawCell();
                break;
            case "PREPARING":
                e.Style = grid.Styles["READYTORUN_STYLE"];
                e.DrawCell();
                break;
            case "RUNNING":
                e.Style = grid.Styles["RUNNING_STYLE"];
                e.DrawCell();
                break;
            case "POST RUN":
                e.Style = grid.Styles["POSTRUN_STYLE"];
                e.DrawCell();
                break;
            case "FAILED":
            case "ABORTED":
            case "ERROR":
                e.Style = grid.Styles["FAILED_STYLE"];
                e.DrawCell();
                break;
            }
        }

        private void flxGrid_MouseDown(object sender, MouseEventArgs e)
        {
            SHFlexGrid grid = (SHFlexGrid) sender;

            // Enables "Reacquire sample" (menu item 1) only when the row under the mouse is
            // Completed, Failed or Aborted. Because this runs on mouse down, the state is set
            // before the right-click menu opens.
            if (grid.MouseRow > 0 && grid.MouseCol > 0)
            {
                // Reacquiring is only possible for samples that are completed, failed or aborted
                if (string.Compare(grid.Rows[grid.MouseRow]["Status"].ToString(), "Completed", StringComparison.OrdinalIgnoreCase) ==
                    0 ||
                    string.Compare(grid.Rows[grid.MouseRow]["Status"].ToString(), "Failed",
                                   StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(grid.Rows[grid.MouseRow]["Status"].ToString(), "Aborted", StringComparison.OrdinalIgnoreCase) ==
                    0)
                {
                    grid.ContextMenu.MenuItems[1].Enabled = true;
                }
                else
                {
                    grid.ContextMenu.MenuItems[1].Enabled = false;
                }
            }
        }

        /// <summary>
        /// After the last row of a table is deleted, its tree node and tab are removed too.
        /// </summary>
        private void FlxGridAfterDeleteRow(object sender, RowColEventArgs e)
        {
            SHFlexGrid grid = (SHFlexGrid)sender;
            DataTable dt = (DataTable)grid.DataSource;
            if (dt.Rows.Count == 0)
            {
                frmCoreMain baseForm = (frmCoreMain)MdiParent;
                if (baseForm.trvQueue.Nodes[0].Nodes.Count > 0)
                {
                    int index = panRuntables.Controls.GetChildIndex(grid.Parent.Parent);
                    try
                    {
                        // Tree index = panel count - child index - 1; the catch retries one
                        // position further along.
                        baseForm.trvQueue.Nodes[0].Nodes.RemoveAt(panRuntables.Controls.Count - index - 1);
                    }
                    catch (IndexOutOfRangeException ix)
                    {
                        ErrorLog.WriteErrorToFile(ix);
                        baseForm.trvQueue.Nodes[0].Nodes.RemoveAt(panRuntables.Controls.Count - index);
                    }
                    UpdateUpDownButtons();
                    if (iExecutedQueue >= 1)
                    {
                        iExecutedQueue--;
                    }
                    // The tab is removed after its tree node, so the index computed above still
                    // matched the panel.
                    panRuntables.Controls.Remove(grid.Parent.Parent);
                }
            }
        }

        private void DtRunTableClick(object sender, EventArgs e)
        {
            // Selects the clicked tab and the tree node that belongs to it, using the reverse
            // index mapping.
            SHDockingTab theTab = (SHDockingTab)sender;
            panRuntables.Controls[panRuntables.Controls.GetChildIndex(theTab)].Select();
            frmCoreMain baseForm = (frmCoreMain)MdiParent;
            baseForm.trvQueue.HideSelection = false;
            // Runtable nodes have no children, so GetNodeCount(true) is the number of runtables.
            // Example: with 3 nodes, a tab at child index 0 selects node 2.
            if (baseForm.trvQueue.Nodes[0].GetNodeCount(true) - panRuntables.Controls.GetChildIndex(theTab) >= 1)
            {
                baseForm.trvQueue.SelectedNode =
                    baseForm.trvQueue.Nodes[0].Nodes[baseForm.trvQueue.Nodes[0].GetNodeCount(true) - panRuntables.Controls.GetChildIndex(theTab) - 1];
            }
        }

        private void flxGrid_DoubleClick(object sender, EventArgs e)
        {
            SHFlexGrid grdData = (SHFlexGrid) sender;
            if (grdData.ColSel > 0 && grdData.RowSel > 0)
            {
                // Double-clicking the Result file cell opens the result viewer once a result
                // exists for the row.
                if (grdData.Cols["ResultFilePrefix"].Index == grdData.ColSel)
                {
                    // The status text must contain Completed, Post Run or Failed; other rows get
                    // "not created yet".
                    if (grdData.Rows[grdData.RowSel]["Status"].ToString().ToUpper().Contains("COMPLETED") ||
                        grdData.Rows[grdData.RowSel]["Status"].ToString().ToUpper().Contains("POST RUN") ||
                        grdData.Rows[grdData.RowSel]["Status"].ToString().ToUpper().Contains("FAILED"))
                    {
                        string path = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Results" +
                                      Path.DirectorySeparatorChar;
                        string file = grdData.Rows[grdData.RowSel][grdData.ColSel].ToString();
                        // The cell holds the prefix without its extension, as stored by
                        // ExecuteSample, so ".result" is appended here.
                        string filename = path + file + ".result";

                        // Grid does not seem to be refreshed. We "clicked" cells while the filename was
                        // still empty ... the yet to be acquired file does not exist.
                        grdData.Refresh();

                        if (File.Exists(filename))
                        {
                            List<string> list = new List<string> {file};
                            frmResultsView theResFrm = new frmResultsView
                                                           {
                                                                LstResultFileName = list,
                                                               ResultFileName =
                                                                   grdData.Rows[grdData.RowSel][grdData.ColSel] +
                                                                   ".result"
                                                           };
                            theResFrm.Show();
                        }
                        else
                        {
                            SHMessageBox.Show(
                                "File '" + filename + "' does not exist.", FormFactory.PrjName,
                                default(SHMessageBox.MessageBoxButtons), SHMessageBox.MessageBoxIcons.Information);
                            return;
                        }
                    }
                    else
                    {
                        SHMessageBox.Show("Result file not created yet.", FormFactory.PrjName,
                                          default(SHMessageBox.MessageBoxButtons), SHMessageBox.MessageBoxIcons.Information);
                    }
                }
                // Double-clicking the Method cell opens the method file in the method editor.
                if (grdData.Cols["Method"].Index == grdData.ColSel)
                {
                    string path = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Methods" +
                                  Path.DirectorySeparatorChar;
                    string file = grdData.Rows[grdData.RowSel][grdData.ColSel] + ".method";
                    string filename = path + file;
                    Utils.StartMethodEditor(filename);
                }
            }
        }

        private void flxGrid_BeforeDeleteRow(object sender, RowColEventArgs e)
        {
            SHFlexGrid grid = (SHFlexGrid)sender;

            // Only Waiting rows may be deleted; any other status cancels the deletion of that row.
            if (string.Compare(grid.Rows[e.Row]["Status"].ToString(), "Waiting", StringComparison.OrdinalIgnoreCase) != 0)
            {
                // The message is shown only for the bottom row of the selection, so a range delete
                // shows one box instead of one per row.
                if (e.Row == grid.Selection.BottomRow)
                {
                    SHMessageBox.Show("Can not delete a " + grid.Rows[e.Row]["Status"].ToString().ToLower() + " sample.", FormFactory.PrjName,
                                      SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Removes the tree node that belongs to the runtable tab that is being closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtRunTableTabPageClosing(object sender, TabPageCancelEventArgs e)
        {
            try
            {
                // Remove all "blow away-able" controls
                panRuntables.Controls.OfType<Control>().Where(c => !c.HasChildren).ToList()
                    .ForEach(c => panRuntables.Controls.Remove(c));

                    SHDockingTab dtRunTable = sender as SHDockingTab;
                Debug.Assert(dtRunTable != null, "dtRunTable != null");
                // The sender must be a tab whose first page holds the grid; this is checked only
                // by the asserts.
                SHFlexGrid theSHFlexGrid = dtRunTable.Controls[0].Controls[0] as SHFlexGrid;
                Debug.Assert(theSHFlexGrid != null, "theSHFlexGrid != null");

                frmCoreMain baseForm = (frmCoreMain)MdiParent;
                if (baseForm.trvQueue.Nodes[0].Nodes.Count > 0)
                {
                    // The child index is taken after the childless controls were removed, so it
                    // maps to the tree with Count - index - 1.
                    int index = panRuntables.Controls.GetChildIndex(dtRunTable);
                    try
                    {
                        // If the table to be removed is on top, the panel is explicitly scrolled to the
                        // first remaining control, so it can display it properly and no blank panel is shown.
                        var needScroll = (index == 0);

                        // Example: with 3 tabs, closing the tab at child index 2 removes tree node
                        // 0.
                        baseForm.trvQueue.Nodes[0].Nodes.RemoveAt(panRuntables.Controls.Count - index - 1);
                        
                        if (needScroll && panRuntables.Controls.Count > 0) panRuntables.ScrollControlIntoView(panRuntables.Controls[0]);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        foreach (Control ctrl in panRuntables.Controls)
                        {
                            if (!ctrl.HasChildren)
                            {
                                panRuntables.Controls.Remove(ctrl);
                            }
                        }
                        baseForm.trvQueue.Nodes[0].Nodes.RemoveAt(panRuntables.Controls.Count - index);
                    }
                    UpdateUpDownButtons();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Sets iAheadSamples from the first configured driver GUID, in configuration order, that
        /// has a matching DeviceDriverInfo. Example: configured [g1, g2] with only g2 known gives
        /// g2's AheadSamples. When nothing matches, it falls through to 0, which turns off
        /// confirming ahead.
        /// </summary>
        private void SetAheadSamples()
        {
            try
            {
                DriverFinder driverFinder = DriverFinder.Instance;
                string activeConfig = Utils.GetActivatedConfig();
                List<string> configGuid = Utils.GetConfiguredDrivers(activeConfig);
                foreach (string dev in configGuid)
                {
                    foreach (DeviceDriverInfo info in driverFinder.DeviceDriverInfo)
                    {
                        // GUIDs are compared as text, ignoring case.
                        if (string.Compare(info.General.DeviceGuid.ToString(), dev, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            iAheadSamples = info.General.AheadSamples;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown, so a failure here leaves the constructor.
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
            iAheadSamples = 0;
        }

        /// <summary>
        /// Saves the result file of a sample and the html version of it. Errors are shown and rethrown;
        /// most likely reason for an error is a data server that is not running.
        /// </summary>
        /// <param name="drData">Datarow containing sample data</param>
        /// <returns>name of the saved result file, or string.Empty if it was not saved.</returns>
        private string SaveResultFile(DataRow drData)
        {
            string result;
            try
            {
                //we now need to store the result file
                ResultFiles resultfile = new ResultFiles();

                //need to create the result filename
                string fileName = drData["ResultFilePrefix"].ToString();
                
                string xml = MakeResultfile(drData);
                result = resultfile.SaveInXML(fileName, xml, false);
                if (result != string.Empty)
                {
                    // after save the name is <id>.result
                    string justName = result;
                    // The name is cut at its first dot, so "Data001.result" becomes "Data001"; a
                    // name with an earlier dot would be cut there.
                    if (result.Contains(".result") || result.Contains(".RESULT"))
                        justName = result.Split('.')[0];
                    SaveResultHtml(justName);
                }
            }
            catch (Exception e)
            {
                // The message is shown and the exception rethrown, which ends ExecuteSample with
                // an exception and pauses the queue.
                SHMessageBox.Show(e.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Builds the result document ResultData with the children ConfigData, SystemMethod,
        /// RunTableData, Sample and LogData, in that order, filling Sample from the row's columns,
        /// SystemMethod from the row's MethodXML and LogData from the shared run log.
        /// </summary>
        private string MakeResultfile(DataRow drData)
        {
            ResultFiles resultfile = new ResultFiles();
            XmlDocument dataDocument = new XmlDocument();

            XmlDeclaration declNode = dataDocument.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
            dataDocument.AppendChild(declNode);

            //create the resultdata node!
            XmlNode resultNode = dataDocument.CreateElement("ResultData");
            dataDocument.AppendChild(resultNode);

            //create the configdata node!
            XmlNode configDataNode = dataDocument.CreateElement("ConfigData");
            // ChildNodes[0] is the XML declaration, so ChildNodes[1] is ResultData.
            dataDocument.ChildNodes[1].AppendChild(configDataNode);

            //create the method data node
            XmlNode methodDataNode = dataDocument.CreateElement("SystemMethod");
            dataDocument.ChildNodes[1].AppendChild(methodDataNode);

            // dataDocument is the resulting result file
            //      first add RunTables node
            XmlNode runTableNode = dataDocument.CreateElement("RunTableData");
            dataDocument.ChildNodes[1].AppendChild(runTableNode);

            // the sample node holds one element for each runtable column of the sample
            XmlNode sampleNode = dataDocument.CreateElement("Sample");
            dataDocument.ChildNodes[1].AppendChild(sampleNode);

            // Sample is the fourth child of ResultData, so this index is 3.
            int sampleNodeIndex = dataDocument.ChildNodes[1].ChildNodes.Count - 1;

            //add the logs
            XmlNode logNode = dataDocument.CreateElement("LogData");
            dataDocument.ChildNodes[1].AppendChild(logNode);

            if (drData.Table.Columns.Count > 1)
            {
                foreach (DataColumn column in drData.Table.Columns)
                {
                    // Internal columns are left out; every other column becomes an element named
                    // after the column.
                    if (column.ColumnName != string.Empty && string.Compare(column.ColumnName, "MethodXML", StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(column.ColumnName, "RowNum", StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(column.ColumnName, "UniqueSampleID", StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(column.ColumnName, "UniqueTableID", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Spaces are removed because element names cannot contain them; any other
                        // character not allowed in XML names makes CreateElement throw.
                        string cleanedColumnName = column.ColumnName.Replace(" ", "");

                        // A column name containing "Injectionvolume(ul)" becomes
                        // "Injectionvolume", because parentheses are not allowed in element names
                        // either.
                        if (cleanedColumnName.Contains("Injectionvolume(ul)") || cleanedColumnName.Contains("Injectionvolume (ul)"))
                        {
                            cleanedColumnName = "Injectionvolume";
                        }

                        XmlNode data = dataDocument.CreateElement(cleanedColumnName);
                        data.InnerText = drData[column.ColumnName].ToString();
                        dataDocument.ChildNodes[1].ChildNodes[sampleNodeIndex].AppendChild(data);
                    }
                }
            }
            
            // save method xml in result file
            string methodXml = drData["MethodXML"].ToString();
            // Removes the literal SystemMethod start and end tags, so the node created above holds
            // only the method content. A start tag with attributes would not match this text.
            if (methodXml.Contains("SystemMethod"))
            {
                methodXml = methodXml.Replace("<SystemMethod>", string.Empty);
                methodXml = methodXml.Replace("</SystemMethod>", string.Empty);
            }

            methodDataNode.InnerXml = methodXml;
            // The configuration HTML is stored as text and is escaped in the output.
            configDataNode.InnerText = SystemController.GetConfigHtml();

            // save log in result file
            lock (frmCoreMain.Instance.ResultFileLogSync)
            {
                // The log is read under the same lock that ExecuteSample and the command methods
                // use when they add entries.
                for (int i = 0; i < frmCoreMain.Instance.dtResultFileLog.Rows.Count; i++)
                {
                    XmlNode data = dataDocument.CreateElement("Log");

                    XmlAttribute attr = dataDocument.CreateAttribute("TimeStamp");
                    attr.InnerText = frmCoreMain.Instance.dtResultFileLog.Rows[i]["LogDateTime"].ToString();
                    data.Attributes.Append(attr);

                    XmlAttribute attr1 = dataDocument.CreateAttribute("DeviceName");
                    attr1.InnerText = frmCoreMain.Instance.dtResultFileLog.Rows[i]["DeviceName"].ToString();
                    data.Attributes.Append(attr1);

                    string log = frmCoreMain.Instance.dtResultFileLog.Rows[i]["Log"].ToString();
                    // Stored entity text is turned back into angle brackets; InnerText escapes
                    // them once when the document is written.
                    log = log.Replace("&lt;", "<");
                    log = log.Replace("&gt;", ">");
                    data.InnerText = log;
                    logNode.AppendChild(data);
                }
            }
            //save runtable info in result file
            StringBuilder runTableClone = resultfile.CollectRuntableToHTMLData();
            // RunTableData stays empty when ResultFiles returns no runtable HTML.
            if (runTableClone != null)
                runTableNode.InnerXml = runTableClone.ToString();

            // return the whole data table with all the result details
            return dataDocument.InnerXml;
        }

        /// <summary>
        /// Builds the device data for FinalXml: one DeviceData element per DeviceMethod in the
        /// method whose device is in the active configuration and has an IRunTableInfo, holding
        /// that device's GetRunTableData XML. It returns the inner XML of the root, or null.
        /// </summary>
        private string GetRuntableInfo(string methodXml)
        {
            XmlDocument theXmlDoc;
            try
            {
                XmlDocument resDoc = new XmlDocument();
                try
                {
                    // A method XML that cannot be parsed is shown and rethrown.
                    resDoc.LoadXml(methodXml);
                }
                catch (XmlException)
                {
                    SHMessageBox.Show("Error while loading the method XML for the result file. The XML was:" + Environment.NewLine + methodXml, "Error");
                    throw;
                }
                XmlNodeList theNodeList = resDoc.SelectNodes("//DeviceMethod");

                theXmlDoc = new XmlDocument();

                XmlDeclaration declNode = theXmlDoc.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                theXmlDoc.AppendChild(declNode);

                XmlElement theRootNode = theXmlDoc.CreateElement("RunTableData");
                theXmlDoc.AppendChild(theRootNode);

                List<string> deviceGuids = Utils.GetConfiguredDrivers(Utils.GetActivatedConfig());
                Debug.Assert(theNodeList != null, "theNodeList != null");
                foreach (XmlNode node in theNodeList)
                {
                    if (node != null)
                    {
                        Debug.Assert(node.Attributes != null, "node.Attributes != null");
                        // The GUID is upper-cased and then matched exactly by IndexOf, so the
                        // configured driver list must hold upper-case GUIDs for a device to be
                        // included.
                        string deviceGuid = node.Attributes["Guid"].Value.ToUpper();
                        string instance = node.Attributes["Instance"].Value;

                        // only devices of the active configuration are used; the run table info
                        // is looked up by the device guid.
                        if (deviceGuids.IndexOf(deviceGuid) < 0)
                        {
                            continue;
                        }

                        // theRunTableCommonFunctions is used without a null check.
                        InterfaceDefinitions.IRunTableInfo runTableInfo =
                            theRunTableCommonFunctions.GetIRunTableInfoFromHashTable(deviceGuid);
                        if (runTableInfo != null)
                        {

                            XmlNode deviceData = theXmlDoc.CreateElement("DeviceData");

                            XmlAttribute attrGuid = theXmlDoc.CreateAttribute("Guid");
                            attrGuid.InnerText = deviceGuid;
                            XmlAttribute attrInstance = theXmlDoc.CreateAttribute("Instance");
                            attrInstance.InnerText = instance;

                            Debug.Assert(deviceData.Attributes != null, "theDeviceData.Attributes != null");
                            deviceData.Attributes.Append(attrGuid);
                            deviceData.Attributes.Append(attrInstance);

                            string xml = runTableInfo.GetRunTableData();
                            // Null or empty runtable data gives an empty DeviceData element that
                            // still carries its Guid and Instance.
                            deviceData.InnerXml = string.IsNullOrEmpty(xml) ? string.Empty : xml;

                            theRootNode.AppendChild(deviceData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }

            // return the whole XML
            XmlNode theNode = theXmlDoc.SelectSingleNode("//RunTableData");
            // With no matching devices the root is empty, and its empty inner XML is returned.
            if (theNode != null) return theNode.InnerXml;
            return null;
        }

        private void PicBoxHelpClick(object sender, EventArgs e)
        {
            // Opens the Queue help topic.
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.Queue);
        }

        public delegate void delShowErrorMsgForm(string statusXml, DataRow[] drStatus);

        /// <summary>
        /// Each Controller* wrapper runs one IController call on the UI thread through synchronous
        /// Invoke, so device calls happen on the thread that owns the form while the worker waits
        /// for them to return.
        /// </summary>
        private void ControllerSetRunData(InterfaceDefinitions.IController propName, string paramRunInfo)
        {
            if (InvokeRequired)
            {
                ControllerSetRunDataCallback d = new ControllerSetRunDataCallback(ControllerSetRunData);
                Invoke(d, new object[] {propName, paramRunInfo});
            }
            else
            {
                propName.SetRunData(paramRunInfo);
            }
        }

        /// <summary>
        /// Sets the device as being prepared.
        /// </summary>
        /// <param name="propName"></param>
        private void ControllerPrepareInfo(InterfaceDefinitions.IController propName)
        {
            // Sends Prepare to one controller on the UI thread.
            if (InvokeRequired)
            {
                ControllerPrepareInfoCallback d = new ControllerPrepareInfoCallback(ControllerPrepareInfo);
                Invoke(d, new object[] { propName});
            }
            else
            {
                propName.Prepare();
            }
        }


        /// <summary>
        /// Sends Start to one controller on the UI thread.
        /// </summary>
        private void ControllerStart(InterfaceDefinitions.IController propName)
        {
            if (InvokeRequired)
            {
                ControllerStartCallback d = new ControllerStartCallback(ControllerStart);
                Invoke(d, new object[] { propName });
            }
            else
            {
                propName.Start();
            }
        }

        private delegate void ControllerRunCompletedCallback(InterfaceDefinitions.IController propName);

        /// <summary>
        /// Sends RunCompleted to one controller on the UI thread.
        /// </summary>
        private void ControllerRunCompleted(InterfaceDefinitions.IController propName)
        {
            if (InvokeRequired)
            {
                ControllerRunCompletedCallback d = new ControllerRunCompletedCallback(ControllerRunCompleted);
                Invoke(d, new object[] { propName });
            }
            else
            {
                propName.RunCompleted();
            }
        }

        private delegate void ControllerAbortCallback(InterfaceDefinitions.IController propName);

        /// <summary>
        /// Sends Abort to one controller on the UI thread.
        /// </summary>
        private void ControllerAbort(InterfaceDefinitions.IController propName)
        {
            if (InvokeRequired)
            {
                ControllerAbortCallback d = new ControllerAbortCallback(ControllerAbort);
                Invoke(d, new object[] {propName});
            }
            else
            {
                propName.Abort();
            }
        }

        /// <summary>
        /// Gives the grid a two-item menu: Delete at index 0 and Reacquire at index 1, the index
        /// flxGrid_MouseDown uses. Both item Tags read grid name, colon, tab Tag, for example
        /// "flxGridMyTable:2" for table ID 2; the click handlers strip the seven-character
        /// "flxGrid" prefix and split at the colon.
        /// </summary>
        private void AddContextMenu(SHFlexGrid flxGrid)
        {
            try
            {
                ContextMenu theContextMenu = new ContextMenu();

                string theText = "Delete sample";
                MenuItem theDeleteMenuItem = new MenuItem(theText) {Tag = flxGrid.Name + ":" + flxGrid.Parent.Parent.Tag};
                theDeleteMenuItem.Click += TheDeleteSampleClick;
                theDeleteMenuItem.Text = theText;

                theText = "Reacquire sample";
                MenuItem theReacquireMenuItem = new MenuItem(theText) {Tag = flxGrid.Name + ":" + flxGrid.Parent.Parent.Tag};
                theReacquireMenuItem.Click += TheReacquireSampleClick;
                theReacquireMenuItem.Text = theText;
                // Reacquire stays disabled until flxGrid_MouseDown finds a finished row under the
                // mouse.
                theReacquireMenuItem.Enabled = false;

                theContextMenu.MenuItems.Add(theDeleteMenuItem);
                theContextMenu.MenuItems.Add(theReacquireMenuItem);
                theContextMenu.Tag = theDeleteMenuItem.Tag;

                flxGrid.ContextMenu = theContextMenu;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
        }

        /// <summary>
        /// This method creates a new runtable with selected samples which has already been EXECUTED and added 
        /// to the queue for reacquisition. The new runtable is actually created in sub-method SubmitFailedSamples()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TheReacquireSampleClick(object sender, EventArgs e)
        {
            try
            {
                MenuItem theMenuItem = (MenuItem) sender;
                // Example: the Tag "flxGridMyTable:2" yields ["MyTable", "2"], the runtable name
                // and the table ID.
                string[] runtableNameTab = theMenuItem.Tag.ToString().Substring(7).Split(':');
                // The search includes nested controls, and more than one tab can share a name when
                // a runtable was enqueued more than once.
                Control[] theControl = panRuntables.Controls.Find("dt" + runtableNameTab[0], true);
                SHDockingTab theSHDockingTab1 = null;

                // Several matches are resolved by the table ID kept in the tab's Tag; when none
                // matches, the loop ends on the last tab it found.
                if (theControl.Length > 1)
                {
                    foreach (Control ctrl in theControl)
                    {
                        theSHDockingTab1 = ctrl as SHDockingTab;
                        Debug.Assert(theSHDockingTab1 != null, "theSHDockingTab1 != null");
                        if (string.Compare(theSHDockingTab1.Tag.ToString(), runtableNameTab[1], StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    theSHDockingTab1 = (SHDockingTab)theControl[0];
                }
                Debug.Assert(theSHDockingTab1 != null, "theSHDockingTab1 != null");

                SHFlexGrid e1 = theSHDockingTab1.Controls[0].Controls[0] as SHFlexGrid;

                if ((theControl.Length > 0) && (theControl[0].Controls.Count > 0))
                {
                    // Take action for the selected table

                    if (e1 != null)
                    {
                        // A selection starting in the header row is ignored.
                        if (e1.Rows.Count > 1 && e1.Selection.TopRow > 0)
                        {
                            

                            DataTable currentSample = (DataTable)e1.DataSource;
                            DataTable failedSamples = currentSample.Clone();
                            DataSet submitSelectedQueue = new DataSet();
                            failedSamples.TableName = "Sample";
                            // Grid row r shows table row r - 1 because of the header row.
                            if (e1.Selection.TopRow == e1.Selection.BottomRow)
                            {
                                DataRow row1 = currentSample.Rows[e1.RowSel - 1];
                                if (string.Compare(row1["Status"].ToString(), "Completed", StringComparison.OrdinalIgnoreCase) ==
                                    0 ||
                                    string.Compare(row1["Status"].ToString(), "Failed", StringComparison.OrdinalIgnoreCase) == 0 ||
                                    string.Compare(row1["Status"].ToString(), "Aborted", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    failedSamples.ImportRow(row1);
                                    SetQueueDataTableSampleState(failedSamples, 0, "Waiting");
                                    // The copy gets a fixed result prefix, so it does not take
                                    // over the earlier sample's result name.
                                    failedSamples.Rows[0]["ResultFilePrefix"] = "Data001";
                                    submitSelectedQueue.Tables.Add(failedSamples);
                                }
                            }
                            else
                            {
                                // Example: selecting grid rows 2 to 4 copies table rows 1, 2 and
                                // 3, skipping any that are not finished.
                                int i1 = e1.Selection.TopRow - 1;

                                for (int i = e1.Selection.BottomRow - e1.Selection.TopRow, j = 0; j <= i; j++)
                                {
                                    DataRow row1 = currentSample.Rows[i1++];
                                    if (string.Compare(row1["Status"].ToString(), "Completed", StringComparison.OrdinalIgnoreCase) ==
                                        0 ||
                                        string.Compare(row1["Status"].ToString(), "Failed", StringComparison.OrdinalIgnoreCase) ==
                                        0 ||
                                        string.Compare(row1["Status"].ToString(), "Aborted", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        failedSamples.ImportRow(row1);
                                        int newRow = failedSamples.Rows.Count - 1;
                                        SetQueueDataTableSampleState(failedSamples, newRow, "Waiting");
                                        failedSamples.Rows[newRow]["ResultFilePrefix"] = "Data001";
                                    }
                                }
                                submitSelectedQueue.Tables.Add(failedSamples);
                            }
                            // The copy is enqueued through the selected-samples path, which builds
                            // a new tab for it.
                            SubmitFailedSamples(runtableNameTab[0], submitSelectedQueue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Deletes the selected rows from a table when the top row of the selection is Waiting, and
        /// removes the tab and tree node once the table is empty.
        /// </summary>
        private void TheDeleteSampleClick(object sender, EventArgs e)
        {
            try
            {
                MenuItem theMenuItem = (MenuItem)sender;
                string[] runTableNameTab = theMenuItem.Tag.ToString().Substring(7).Split(':');
                Control[] theControl = panRuntables.Controls.Find("dt" + runTableNameTab[0], true);
                SHDockingTab theSHDockingTab1 = null;
                
                if (theControl.Length > 1)
                {
                    foreach(Control ctrl in theControl)
                    {
                        theSHDockingTab1 = ctrl as SHDockingTab;

                        // Several tabs with the same name are resolved by the table ID, as in the
                        // reacquire handler.
                        if (theSHDockingTab1 != null && string.Compare(theSHDockingTab1.Tag.ToString(), runTableNameTab[1], StringComparison.OrdinalIgnoreCase) ==
                            0)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    theSHDockingTab1 = (SHDockingTab)theControl[0];
                }
                Debug.Assert(theSHDockingTab1 != null, "theSHDockingTab1 != null");

                SHFlexGrid e1 = theSHDockingTab1.Controls[0].Controls[0] as SHFlexGrid;

                
                if ((theControl.Length > 0) && (theControl[0].Controls.Count > 0))
                {
                    // Take action for the selected table

                    if (e1 != null)
                    {
                        if (e1.Rows.Count > 1 && e1.Selection.TopRow > 0)
                        {
                            // Only the top row of the selection is checked; when it is Waiting,
                            // the whole range is removed.
                            if (string.Compare(e1.Rows[e1.Selection.TopRow]["Status"].ToString(), "Waiting", StringComparison.OrdinalIgnoreCase) !=
                                0)
                            {
                                if (e1.Selection.TopRow == e1.Selection.BottomRow)
                                    SHMessageBox.Show(
                                        "Can not delete a " + e1.Rows[e1.Selection.TopRow]["Status"].ToString().ToLower() + " sample.",
                                        FormFactory.PrjName, default(SHMessageBox.MessageBoxButtons), SHMessageBox.MessageBoxIcons.Warning);
                                else
                                    SHMessageBox.Show("Can not delete confirmed / executing samples.",
                                                      FormFactory.PrjName, default(SHMessageBox.MessageBoxButtons), SHMessageBox.MessageBoxIcons.Warning);
                            }
                            else
                            {
                                DataTable currentSample = (DataTable) e1.DataSource;
                                if (e1.Selection.TopRow == e1.Selection.BottomRow)
                                {
                                    // Grid row r is table row r - 1.
                                    currentSample.Rows.RemoveAt(e1.Selection.TopRow - 1);
                                    // An emptied table takes its tree node and tab with it, using
                                    // the same reverse index mapping as the other handlers.
                                    if (currentSample.Rows.Count == 0)
                                    {
                                        frmCoreMain theBaseForm = (frmCoreMain)MdiParent;
                                        if (theBaseForm.trvQueue.Nodes[0].Nodes.Count > 0)
                                        {
                                            int index = panRuntables.Controls.GetChildIndex(e1.Parent.Parent);
                                            theBaseForm.trvQueue.Nodes[0].Nodes.RemoveAt(panRuntables.Controls.Count - index - 1);
                                            if (iExecutedQueue >= 1)
                                            {
                                                iExecutedQueue--;
                                            }
                                            panRuntables.Controls.Remove(e1.Parent.Parent);
                                            UpdateUpDownButtons();
                                        }
                                        return;
                                    }
                                    // Renumbers column 0 after a single row was removed.
                                    ResetRowNumbers(e1);
                                }
                                else
                                {
                                    // Removing at the same index repeatedly works because the
                                    // later rows shift up. Example: grid rows 3 to 5 remove table
                                    // row 2 three times.
                                    int iRow = e1.Selection.TopRow - 1;
                                    for (int i = e1.Selection.BottomRow - e1.Selection.TopRow, j = 0; j <= i; j++)
                                    {
                                        currentSample.Rows.RemoveAt(iRow);
                                        if (currentSample.Rows.Count == 0)
                                        {
                                            frmCoreMain theBaseForm = (frmCoreMain)MdiParent;
                                            if (theBaseForm.trvQueue.Nodes[0].Nodes.Count > 0)
                                            {
                                                int index = panRuntables.Controls.GetChildIndex(e1.Parent.Parent);
                                                theBaseForm.trvQueue.Nodes[0].Nodes.RemoveAt(panRuntables.Controls.Count - index - 1);
                                                if (iExecutedQueue >= 1)
                                                {
                                                    iExecutedQueue--;
                                                }
                                                panRuntables.Controls.Remove(e1.Parent.Parent);
                                                UpdateUpDownButtons();
                                            }
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
        }

        /// <summary>
        /// Writes an .htm copy of a saved result into the Results folder, using the HTML that
        /// ResultFiles loads for that name. Errors are shown and swallowed, so a failure here does
        /// not fail the sample.
        /// </summary>
        private void SaveResultHtml(string resultFileName)
        {
            StreamWriter myStream = null;
            try
            {
                ResultFiles resultfile = new ResultFiles();

                string htmlData = resultfile.LoadHtmlData(resultFileName);

                string path = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Results" +
                              Path.DirectorySeparatorChar;
                string file = path + resultFileName + ".htm";
                myStream = new StreamWriter(file);
                myStream.Write(htmlData);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName);
            }
            finally
            {
                // The stream is closed whether or not writing succeeded.
                if (myStream != null)
                {
                    myStream.Close();
                    myStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes hidden controls from the panel: childless ones always, and hidden tabs only when
        /// their table is ExecutionCompleted and iExecutedQueue is at least 1. Errors are logged
        /// and rethrown.
        /// </summary>
        private void RemoveClosedControlsFromPanel()
        {
            try
            {
                foreach (Control ctrl in panRuntables.Controls)
                {
                    if (!ctrl.Visible)
                    {
                        if (ctrl.HasChildren)
                        {
                            // A hidden control with children is assumed to be a tab whose first
                            // page holds a grid.
                            SHFlexGrid flxGrid = ctrl.Controls[0].Controls[0] as SHFlexGrid;
                            Debug.Assert(flxGrid != null, "theSHFlexGrid != null");
                            if (iExecutedQueue >= 1 &&
                                string.Compare(flxGrid.Tag.ToString(), "ExecutionCompleted", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                iExecutedQueue--;
                                panRuntables.Controls.Remove(ctrl);
                            }
                        }
                        else
                        {
                            panRuntables.Controls.Remove(ctrl);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
        }

        private void FrmQueueActivated(object sender, EventArgs e)
        {
            // The main window title shows "Queue" while this form is active.
            SetFormTitle("Queue");
        }

        /// <summary>
        /// Sets the form title.
        /// </summary>
        /// <param name="strName">Name of the STR.</param>
        public void SetFormTitle(string strName)
        {
            // An empty name leaves only the application name in the title.
            if (strName != string.Empty)
                frmCoreMain.Instance.Text = strName + " - " + Resources.AppName;
            else
                frmCoreMain.Instance.Text = Resources.AppName;
        }

        /// <summary>
        /// Routes reacquired samples through Enqueue by switching SetXMLIntoTable to the given
        /// DataSet.
        /// </summary>
        private void SubmitFailedSamples(string strRuntableName, DataSet dsSamples)
        {
            try
            {
                {
                    IsFromSelectedSamples = true;
                    DsSelectedSamples = dsSamples;
                    Enqueue(strRuntableName);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
        }

        /// <summary>
        /// Resets the row numbers.
        /// </summary>
        public void ResetRowNumbers()
        {
            try
            {
                // Reset row numbers in column 0
                for (int T = 0; T < panRuntables.Controls.Count; T++)
                {
                    SHFlexGrid flxgrdRuntable = panRuntables.Controls[T].Controls[0].Controls[0] as SHFlexGrid;
                    Debug.Assert(flxgrdRuntable != null, "flxgrdRuntable != null");
                    for (int i = 1; i < flxgrdRuntable.Rows.Count; i++)
                    {
                        flxgrdRuntable.Rows[i][0] = i;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
        }

        /// <summary>
        /// Resets the row numbers.
        /// </summary>
        /// <param name="flxgrdRuntable">The flxgrd runtable.</param>
        public void ResetRowNumbers(SHFlexGrid flxgrdRuntable)
        {
            try
            {
                // Reset row numbers in column 0
                for (int i = 1; i < flxgrdRuntable.Rows.Count; i++)
                {
                    flxgrdRuntable.Rows[i][0] = i;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                throw;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-generated layout: the auto-scrolling runtable panel fills the form next to a
        /// narrow help strip, and the Load, Activated and help-click handlers are hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQueue));
            this.panRuntables = new MyPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // panRuntables
            // 
            this.panRuntables.AutoScroll = true;
            this.panRuntables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRuntables.Location = new System.Drawing.Point(0, 0);
            this.panRuntables.Name = "panRuntables";
            this.panRuntables.Size = new System.Drawing.Size(1129, 706);
            this.panRuntables.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picBoxHelp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(1129, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(22, 706);
            this.panel1.TabIndex = 17;
            // 
            // picBoxHelp
            // 
            this.picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxHelp.Image")));
            this.picBoxHelp.Location = new System.Drawing.Point(3, 3);
            this.picBoxHelp.Name = "picBoxHelp";
            this.picBoxHelp.Size = new System.Drawing.Size(15, 18);
            this.picBoxHelp.TabIndex = 15;
            this.picBoxHelp.TabStop = false;
            this.picBoxHelp.Click += new System.EventHandler(this.PicBoxHelpClick);
            // 
            // frmQueue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(1151, 706);
            this.Controls.Add(this.panRuntables);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmQueue";
            this.Tag = "rbnTabQueue";
            this.Text = "Queue";
            this.Load += new System.EventHandler(this.FrmQueueDialogLoad);
            this.Activated += new System.EventHandler(this.FrmQueueActivated);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
