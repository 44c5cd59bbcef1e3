/*
 * Main MDI window of the application. Its constructor starts a splash screen on a background
 * thread, builds the designer controls, restores the saved window state and bounds from the
 * application settings file, sets the queue buttons to their idle state, reads a command-line
 * switch and prepares a hidden instrument status dialog. Public events and queue-state flags are
 * exposed for other code to subscribe to and set, and the static Instance points at the last
 * constructed form. The status bar holds one ribbon button plus a named separator per opened form:
 * AddInStatusBar adds them, RemoveFromStatusBar removes them by caption, clicking a button brings
 * the matching MDI child forward and selects a ribbon tab, and the context menu's Close item
 * closes the form whose button the mouse last entered. AddStatusBarContextMenu must run before
 * AddInStatusBar or any button hover, since both use theStatusBarContextMenu.
 */
#region Libraries

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using BusinessLayer;
using C1.Win.C1Command;
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using CoreMain.Controls;
using CoreMain.InterfaceDefinitions;
using CustomUIControls;
using CustomUIControls.Dataflex;
using CustomUIControls.FlexInDialogs;
using ErrorLog = BusinessLayer.ErrorLog;
using Timer = System.Windows.Forms.Timer;
using Utils = BusinessLayer.Utils;
using SHForms = CoreMain.Controls.SHForms;
using System.Linq;

#endregion

namespace CoreMain
{
    /// <summary>
    /// CoreMain Form
    /// </summary>
    public partial class frmCoreMain : SHForms
    {
        #region Variables

        #region Delegate

        #region Project Page

        #endregion

        #region Runtable Page


        #endregion

        #region Queue Page


        #endregion

        #region Variables Declarations

        /// <summary>
        /// Static handle to the main form, assigned near the end of the constructor after the
        /// window state and bounds have been applied; a second construction would overwrite it.
        /// </summary>
        public static frmCoreMain Instance;
        /// <summary>
        /// Set to null by the constructor and writable only inside this class.
        /// </summary>
        public DataTable MethodEditors { get; private set; }

        #endregion

        #region Project Variables Events

        /// <summary>
        /// Events for the project, run table and queue pages, exposed so other components can
        /// subscribe to ribbon and tree actions.
        /// </summary>
        public event DelCreateNewProjectEvent CreateNewProject;
        public event DelOpenProjectEvent OpenProject;
        public event DelSaveAsProjectEvent SaveAsProject;
        public event DelEditProjectEvent EditProject;
        public event DelDeleteProjectEvent DeleteProject;
        public event DelCopyMethodFromProjectEvent CopyMethodFromProject;
        public event DelPasteMethodToProjectEvent PasteMethodToProject;
        public event DelProjectnodeMouseClick ProjectNodeMouseClickEvent;
        public event DelProjectAfterClick ProjectAfterClickEvent;

        #endregion

        #region Runtable Variables Events

        public event DelSubmitRuntable SubmitRuntable;
        public event DelSelectVialEvent SelectVialEvent;
        public event DelAddSamplesEventInRuntable AddSamplesEventInRuntable;
        public event DelSaveEventRunTable SaveEventRunTable;
        public event DelEditEventRunTable EditEventRunTable;
        public event DelSaveAsEventRunTable SaveAsEventRunTable;
        public event DelDeleteEventRunTable DeleteEventRunTable;
        public event DelPrintRunTable PrintRunTable;
        public event DelPreviewRunTableEvent PreviewRunTableEvent;
        public event DelImportRunTableEvent ImportRunTableEvent;
        public event DelExportRunTableEvent ExportRunTableEvent;
        public event DelDeviceRunTableEvent DeviceRunTableEvent;

        #endregion

        #region Queue Variables Events

        public event DelStartQueueEvent StartQueueEvent;
        public event DelStopQueueEvent StopQueueEvent;
        public event DelPauseQueueEvent PauseQueueEvent;
        public event DelAbortQueueEvent AbortQueueEvent;
        public event DelUpEventQueue UpEventQueue;
        public event DelDownEventQueue DownEventQueue;

        #endregion

        #endregion

        #region Project Shared Variables

        public string NewProjectName
        {
            get { return newProjectName; }
            set { newProjectName = value; }
        }

        public string CurrentProjectName
        {
            get
            {
                return currentProjectName;
            }
            // A non-empty value updates the ribbon caption, e.g. "Alpha" shows "Current Project:
            // Alpha". An empty string closes the main form. A null value is not equal to "" and so
            // shows "Current Project: " because string.Format prints null as empty.
            set
            {
                currentProjectName = value;
                if (currentProjectName != "")
                {
                    butCurrentProject.Text = string.Format("Current Project: {0}", currentProjectName);
                }
                else
                {
                    Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// Initialized to false in the constructor; unlike the flags below it has no backing field.
        /// </summary>
        public bool FlgIsQueueInErrorMode { get; set; }

        /// <summary>
        /// These four flags are plain wrappers over the private queue-state fields declared further
        /// down.
        /// </summary>
        public bool FlgIsQueueRunning
        {
            get { return isQueueRunning; }
            set { isQueueRunning = value; }
        }

        public bool BIsQueueInStopMode
        {
            get { return isQueueInStopMode; }
            set { isQueueInStopMode = value; }
        }

        public bool BIsQueueInPauseMode
        {
            get { return isQueueInPauseMode; }
            set { isQueueInPauseMode = value; }
        }

        public bool BIsQueueInAbortMode
        {
            get { return isQueueInAbortMode; }
            set { isQueueInAbortMode = value; }
        }


        public object CtrlSyncObj = new object();
        public ProjectTreePopulation theProjectTreePopulation = null;

        public DataTable dtResultFileLog = null;
        public object ResultFileLogSync = new object();

        /// <summary>
        /// Holds the Tag (form name) of the status bar button most recently clicked, set in
        /// TheRibbonButtonClick.
        /// </summary>
        private string selForm = string.Empty;

        // Project Page
        private string newProjectName = string.Empty;
        /// <summary>
        /// Starts empty through the field itself, so the CurrentProjectName setter, which closes
        /// the form on an empty name, is not run at startup.
        /// </summary>
        private string currentProjectName = string.Empty;

        #region Driver Status Button Var

        private readonly Dictionary<string, RibbonButton> driverStatusRibbon = new Dictionary<string, RibbonButton>();
        private readonly Dictionary<string, RibbonGroup> driverDirectControlRibbon = new Dictionary<string, RibbonGroup>();
        /// <summary>
        /// Set to true by the constructor when any command-line argument starts with
        /// "/DisableSingleDc", compared case-insensitively.
        /// </summary>
        private bool disableSingleDc = false;

        #endregion

        #region Direct Control

        private bool isInitializingTabs = true;
        private Dictionary<IController, frmDirectControlDialog> controllerDcForm = new Dictionary<IController, frmDirectControlDialog>();

        #endregion

        #region queue var

        #region Queue state
        private bool isQueueRunning;//inidicates if the queue is running
        private bool isQueueInStopMode;//inidicates if the queue is stopped explicitly
        private bool isQueueInPauseMode;//inidicates if the queue is paused explicitly
        private bool isQueueInAbortMode;//inidicates if the queue is aborted explicitly
        #endregion


        #endregion

        private readonly List<Timer> timerList = new List<Timer>();

        /// <summary>
        /// Readonly, so it is created once in the constructor and only read afterwards through
        /// InstrumentStatusDialog.
        /// </summary>
        private readonly frmInstrumentStatusDialog instrumentStatusDialog;
        private const char SEPERATOR = ':';

        private frmViewRunTable thefrmViewRunTable;
        private ContextMenu theStatusBarContextMenu;

        #region Controls

        private IContainer components = null;
        private C1CommandHolder c1CommandHolder1;
        private C1CommandMenu c1CommandMenu1;
        private C1CommandMenu mnWindow;
        private C1CommandMenu cmdLnkAddRuntable;
        private C1CommandLink c1CommandLink6;
        private C1Command cmHelp;
        private RibbonApplicationMenu ribbonApplicationMenu1;
        private RibbonConfigToolBar ribbonConfigToolBar1;
        private RibbonQat ribbonQat1;
        private RibbonTab rbnTabHelp;
        private RibbonTab rbnTabRunTable;
        private RibbonGroup rbnGrpRunTableNew;
        private RibbonTab rbnTabProject;
        private RibbonTab rbnTabDirectControl;
        private RibbonTab rbnTabMethod;
        private RibbonButton butNewRunTable;
        private RibbonButton butEditRunTable;
        private C1DockingTab dtCoreMain;
        private C1DockingTabPage dtRunTable;
        private C1DockingTabPage dtProject;
        private RibbonGroup rbnGrpProjectNew;
        private RibbonGroup rbnGrpRuntablePreview;
        private RibbonButton butPreviewRunTable;
        private RibbonButton butPrintRunTable;
        private C1Command cmdLnkAddRun;
        private C1Command cmdUpdateRunTable;
        private C1Command cmdDeleteRuntable;
        private C1CommandLink c1CommandLink4;
        private C1.Win.C1Sizer.C1Sizer sizerRunTable;
        private C1.Win.C1Sizer.C1Sizer sizerProject;
        private C1Command cmdPreviewRunTable;
        private C1Command cmdProject;
        private C1Command cmdLnkNewMethod;
        private C1Command cmdLnkUpdateMethod;
        private C1Command cmdLnkDeleteMethod;
        private C1Command cmdLnkPreviewMethod;
        private C1Command cmdLnkPrintMethod;
        private C1Command cmdLnkNewProject;
        private C1Command cmdLnkUpdateProject;
        private C1Command cmdLnkDeleteProject;
        private C1Command cmdLnkAddMethod;
        private C1Command cmdLnkUpdatem;
        private C1CommandControl c1CommandControl1;
        private C1CommandLink c1CommandLink16;
        private C1Command cmdMethod;
        private C1Command c1Command2;
        private C1Command cmdPrintRunTable;
        private C1ToolBar c1ToolBar1;
        private C1OutBar obRunTable;
        private C1CommandLink cmdLinkNewProject;
        private C1CommandLink cmdLinkUpdateProject;
        private C1CommandLink cmdLinkDeleteProject;
        private RibbonGroup rbnGrpMethodEditor;
        private RibbonButton butMethodEditor;
        private C1CommandDock cdCoreMain;
        private RibbonButton butSaveRunTable;
        private RibbonButton butSaveAsRunTable;
        private RibbonButton butDeleteRunTable;
        private RibbonTab rbnTabQueue;
        private C1CommandControl c1CommandControl2;
        private C1NavBarPanel nbPnlCreateProject;
        private C1NavBarPanel nbPnlOpenProject;
        private C1NavBarPanel nbPnlSaveAsProject;
        private C1NavBarPanel nbPnlEditProject;
        private C1NavBarPanel nbPnlDeleteProject;
        private CustomUIControls.SHTreeView trvProject;
        private ImageList imgListProject;
        private RibbonButton butOpenProject;
        private C1StatusBar sbCoreMain;
        private RibbonGroup ribbonGroup1;
        private RibbonSeparator sepStatusBar;
        private RibbonButton butActiveConfiguration;
        private RibbonButton butCurrentProject;
        public C1.Win.C1Ribbon.C1Ribbon rbnCoreMain;
        private RibbonGroup grpViewQueue;
        private RibbonButton butViewQueue;
        private RibbonTab rbnTabExit;
        private RibbonGroup rbnQueStates;
        private RibbonGroup rbnGrpRuntableImpExp;
        private RibbonButton butRuntableImport;
        private RibbonButton butRuntableExport;
        private CustomUIControls.SHTreeView tvRuntable;
        public CustomUIControls.SHTreeView trvQueue;
        private RibbonGroup rbnQueUpDown;
        private RibbonButton butUp;
        private RibbonButton butDown;
        public RibbonButton butStart;
        public RibbonButton butStop;
        public RibbonButton butPause;
        public RibbonButton butAbort;
        private C1DockingTabPage dtError;
        private C1.Win.C1Sizer.C1Sizer sizerError;
        private RibbonTab rbnTabPerformanceLog;
        private RibbonTab rbnTabError;
        private RibbonTab rbnDiagnostics;
        private RibbonGroup rbnPerformanceCounter;
        private RibbonGroup rbnErrorViewer;
        private RibbonButton butPerformanceCounter;
        private RibbonButton butErrorViewer;
        private RibbonGroup rbnGrpRuntableSamples;
        private RibbonButton butAddSamples;
        private RibbonButton butSelectVial;
        private RibbonButton butSubmit;
        private RibbonButton butOpen;
        private RibbonGroup rbnGrpRuntableImpExp1;
        private RibbonButton butOpenResultFile;
        private RibbonGroup rbnContent;
        private RibbonGroup rbnAbout;
        private RibbonButton rbnBtnAbout;
        private RibbonButton rbnBtnContent;
        private RibbonGroup rbnGrpProject;
        private RibbonButton butCreateProject;
        private RibbonButton butOpenProject1;
        private RibbonButton butSaveAs;
        private RibbonButton butEdit;
        private RibbonButton butDelete;
        private RibbonGroup rbnGrpCopyPast;
        public TreeView trvError;
        private ImageList imageList1;
        public RibbonButton butCopy;
        public RibbonButton butPaste;
        private RibbonGroup rbnReset;
        private RibbonButton btnReset;

        #endregion

        #endregion

        #region Constructor & destructor

        /// <summary>
        /// Main Function
        /// </summary>
        public frmCoreMain()
        {
            FlgIsQueueInErrorMode = false;
            MethodEditors = null;
            // The form is hidden while the splash screen and the designer controls are being
            // prepared.
            Hide();

            // The splash screen runs on its own thread so that InitializeComponent and the
            // settings load are not blocked. IsBackground lets the process exit even if that
            // thread is still running.
            Thread tSdThread1 = new Thread(new ThreadStart(SplashScreenSpace.SplashScreen.ShowSplashScreen));
            tSdThread1.IsBackground = true;
            tSdThread1.Start();

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            //Load window state settings
            ApplicationSetting appSettings = new ApplicationSetting(Utils.GetAppSettingFilePath());

            // FormState holds a FormWindowState name. A missing or unparsable value falls back to
            // Maximized, and a saved Minimized state is also turned into Maximized so the main
            // window never opens minimized.
            string windowString = appSettings.LoadAppSetting("FormState");
            FormWindowState windowState;
            if (!Enum.TryParse(windowString, out windowState))
                windowState = FormWindowState.Maximized;
            //Do not let FrmCoreMain be minimized when loading.
            if (windowState == FormWindowState.Minimized)
                windowState = FormWindowState.Maximized;
            // Saved bounds are applied only for the Normal state. Location is expected as
            // "x,y,width,height", e.g. "100,50,800,600". Any other part count leaves the designer
            // bounds unchanged, and each part that fails to parse falls back to the form's current
            // value.
            if (windowState == FormWindowState.Normal)
            {
                string locationString = appSettings.LoadAppSetting("Location");
                string[] locationSplit = locationString.Split(',');
                if (locationSplit.Length == 4)
                {
                    int x;
                    if (!int.TryParse(locationSplit[0], out x))
                        x = Left;
                    int y;
                    if (!int.TryParse(locationSplit[1], out y))
                        y = Top;
                    int width;
                    if (!int.TryParse(locationSplit[2], out width))
                        width = Width;
                    int height;
                    if (!int.TryParse(locationSplit[3], out height))
                        height = Height;
                    #region Make sure window is visible
                    // The vertical position is clamped to 0 through screen height minus 20. With a
                    // 1080-pixel primary screen, y=2000 becomes 1060, so at least the title strip
                    // stays reachable.
                    if (y < 0)
                        y = 0;//Make sure the window isn't off the top of the screen
                    if (y > Screen.PrimaryScreen.Bounds.Height - 20)
                        y = Screen.PrimaryScreen.Bounds.Height - 20;//Make sure the window isn't off the bottom of the screen
                    //Make sure the window isn't off the left edge of the screen (unless the right part is on)
                    if (x < 0 && x + width < 20)
                        x = 0;
                    if (x > Screen.PrimaryScreen.Bounds.Width - 20)
                        x = Screen.PrimaryScreen.Bounds.Width - 20;
                    // The size is held between a minimum of 104 by 350 and the primary screen's
                    // size. A saved height of 200 therefore becomes 350, and a width of 3000 on a
                    // 1920-pixel screen becomes 1920.
                    if (width < 104)
                        width = 104;
                    if (height < 350)
                        height = 350;
                    if (width > Screen.PrimaryScreen.Bounds.Width)
                        width = Screen.PrimaryScreen.Bounds.Width;
                    if (height > Screen.PrimaryScreen.Bounds.Height)
                        height = Screen.PrimaryScreen.Bounds.Height;
                    #endregion
                    Location = new Point(x, y);
                    Size = new Size(width, height);
                }
            }
            // The state is applied after Location and Size, so a Normal window opens at the
            // restored bounds.
            WindowState = windowState;
            Instance = this;

            // Idle queue state: only Start is enabled, and Pause, Stop and Abort stay off until a
            // queue runs.
            DisablePause();
            DisableStop();
            EnableStart();
            DisableAbort();

            //Disable this Single DC if the app was start with the /disablesingledc
            string[] args = Environment.GetCommandLineArgs();
            // Only the first matching argument matters. The loop stops at it, and the prefix test
            // also accepts longer arguments that begin with the switch.
            foreach (string arg in args)
                if (arg.StartsWith("/DisableSingleDc", true, CultureInfo.InvariantCulture))
                {
                    disableSingleDc = true;
                    break;
                }
            // The instrument status dialog is built once, bound to SystemController.Controllers,
            // centered on its parent without a maximize box, and kept hidden until shown
            // elsewhere.
            instrumentStatusDialog = new frmInstrumentStatusDialog();
            instrumentStatusDialog.MaximizeBox = false;
            instrumentStatusDialog.StartPosition = FormStartPosition.CenterParent;
            instrumentStatusDialog.IControllers = SystemController.Controllers;
            instrumentStatusDialog.Hide();
        }

        public frmInstrumentStatusDialog InstrumentStatusDialog
        {
            get { return instrumentStatusDialog; }
        }

        /// <summary>
        /// Builds a context menu with a single item keyed "Close". TheRibbonButtonMouseEnter looks
        /// that key up to retarget the item, and the menu is attached to the whole status bar.
        /// </summary>
        private void AddStatusBarContextMenu()
        {
            theStatusBarContextMenu = new ContextMenu();
            MenuItem close = new MenuItem("Close") { Name = "Close" };
            theStatusBarContextMenu.MenuItems.Add(close);
            close.Click += TheCloseMenuItemClick;
            sbCoreMain.ContextMenu = theStatusBarContextMenu;
        }

        /// <summary>
        /// Empty names and "frmBlankForm" (case-insensitive) add nothing. The button's Text and
        /// Name come from the caption of a form created by FormFactory.ShowUserControl, and its Tag
        /// keeps frmName so the click and close handlers can match MDI children by Name. The
        /// temporary form instance is disposed once its caption has been read.
        /// </summary>
        public void AddInStatusBar(string frmName, string txtData)
        {
            RibbonButton rButtonToolbar = new RibbonButton();
            RibbonSeparator rSeprator = new RibbonSeparator();
            if ((frmName == string.Empty) ||
                (string.Compare(frmName, "frmBlankForm", StringComparison.OrdinalIgnoreCase) == 0))
                return;

            SHForms theFormOpened = FormFactory.ShowUserControl(frmName);
            string name;
            // When FormFactory returns no form, the button gets an empty caption and name, and the
            // default image is chosen.
            name = (theFormOpened != null) ? theFormOpened.Text : string.Empty;

            rButtonToolbar.Name = name;
            rButtonToolbar.Text = name;
            rButtonToolbar.Tag = frmName;
            rButtonToolbar.LargeImage = SelectImage(name);
            rButtonToolbar.ToolTip = name;
            rButtonToolbar.Click += TheRibbonButtonClick;
            rButtonToolbar.MouseEnter += TheRibbonButtonMouseEnter;

            // The menu's own Tag receives the caption of the newest button, while the Close
            // handler reads the Tag of the Close item instead, which is set on mouse enter.
            theStatusBarContextMenu.Tag = name;
            // The separator is named from the caption plus "Seprator". RemoveFromStatusBar
            // rebuilds exactly this name to find it, so both spellings must stay in step.
            rSeprator.Name = name + "Seprator";

            // The button goes in first and its separator right after it, so each form occupies a
            // button-then-separator pair in the left pane.
            sbCoreMain.LeftPaneItems.Add(rButtonToolbar);
            sbCoreMain.LeftPaneItems.Add(rSeprator);
            if (theFormOpened != null)
            {
                theFormOpened.Dispose();
            }
        }
        
        /// <summary>
        /// Hovering a status bar button copies its Tag (the form name) onto the Close menu item, so
        /// a later right-click Close acts on the button last hovered.
        /// </summary>
        private void TheRibbonButtonMouseEnter(object sender, EventArgs e)
        {
            if (((RibbonButton)sender != null) && (theStatusBarContextMenu.MenuItems["Close"] != null))
                theStatusBarContextMenu.MenuItems["Close"].Tag = ((RibbonButton)sender).Tag;
        }

        /// <summary>
        /// Expects the caption that AddInStatusBar used as the button Name, not the form name. The
        /// button is removed by that name, then its "Seprator" partner is removed if present. An
        /// empty string removes nothing.
        /// </summary>
        public void RemoveFromStatusBar(string txtData)
        {
            if (txtData == string.Empty)
                return;
            sbCoreMain.LeftPaneItems.Remove(txtData);
            if (sbCoreMain.LeftPaneItems.Contains(txtData + "Seprator"))
            {
                RibbonItem rItems = sbCoreMain.LeftPaneItems[txtData + "Seprator"];
                if (rItems != null)
                {
                    if (sbCoreMain.LeftPaneItems.Contains(txtData + "Seprator"))
                        sbCoreMain.LeftPaneItems.Remove(rItems);
                }
            }
        }

        /// <summary>
        /// Only "preview" and "View Configuration" get the preview image. The named "new" cases and
        /// every other caption fall through to the same "_new" image, so "Create New Configuration"
        /// and an empty caption look alike.
        /// </summary>
        private static Bitmap SelectImage(string txtData)
        {
            Bitmap bm;
            switch (txtData)
            {
                case "preview":

                case "View Configuration":
                    bm = (Bitmap)ImageCollection.ResourceManager.GetObject("preview");
                    break;
                case "new":
                case "_new":
                case "Create New Configuration":
                    bm = (Bitmap)ImageCollection.ResourceManager.GetObject("_new");
                    break;
                default:
                    bm = (Bitmap)ImageCollection.ResourceManager.GetObject("_new");
                    break;
            }
            return bm;
        }

        /// <summary>
        /// Closes the first MDI child whose Name matches the Close item's Tag (case-insensitive)
        /// and that is not itself an MDI container. When nothing matches, the active MDI child is
        /// closed instead. A null Tag does nothing, and any exception, including a failed cast of
        /// the active child to SHForms, is written to the error log.
        /// </summary>
        private void TheCloseMenuItemClick(object sender, EventArgs e)
        {
            bool isMdiChildDeleted = false;
            MenuItem theMenuItem = (MenuItem)sender;
            if (theMenuItem.Tag != null)
            {
                string formName = theMenuItem.Tag.ToString();

                try
                {
                    var control = MdiChildren;
                    foreach (Form frmOlder in control)
                    {
                        if (string.Compare(frmOlder.Name, formName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (!frmOlder.IsMdiContainer)
                            {
                                isMdiChildDeleted = true;
                                frmOlder.Close();
                                break;
                            }
                        }
                    }
                    if (!isMdiChildDeleted)
                    {
                        var current = (CustomUIControls.SHForms)ActiveMdiChild;
                        if (current != null)
                        {
                            current.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteErrorToFile(ex);
                }

            }
        }

        /// <summary>
        /// Finds the MDI child whose Name equals the clicked button's Tag and returns silently when
        /// none matches. A Normal or Maximized child is focused, and a minimized one is first
        /// restored to Normal. Either way the main title becomes "&lt;child caption&gt; -
        /// &lt;project name&gt;", and the matching ribbon tab is then selected based on the form
        /// name.
        /// </summary>
        private void TheRibbonButtonClick(object sender, EventArgs e)
        {
            var control = MdiChildren;
            Form frmTemp = null;
            try
            {
                foreach (Form frmOlder in control)
                {
                    if (string.Compare(frmOlder.Name, ((RibbonButton)sender).Tag.ToString(),
                                       StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        frmTemp = frmOlder;
                        break;
                    }
                }

                if (frmTemp == null) return;

                if (frmTemp.WindowState == FormWindowState.Maximized ||
                    frmTemp.WindowState == FormWindowState.Normal)
                {
                    Text = string.Format("{0} - {1}", frmTemp.Text, FormFactory.PrjName);
                    frmTemp.Focus();
                }
                else
                {
                    Text = Text = string.Format("{0} - {1}", frmTemp.Text, FormFactory.PrjName);
                    frmTemp.WindowState = FormWindowState.Normal;
                    frmTemp.Focus();
                }
                selForm = ((RibbonButton)sender).Tag.ToString();

                // If the Run Table tab is not yet selected, selecting it is all that happens. If
                // it already is selected, the run table name is cut from the title at its last
                // '-': "Sample1 - ProjA" gives "Sample1", and the run table form opened through
                // FormFactory is told to edit "Sample1.runtable".
                if (selForm == "frmRunTable")
                {
                    if (!rbnCoreMain.Tabs["rbnTabRunTable"].Selected)
                    {
                        rbnCoreMain.Tabs["rbnTabRunTable"].Selected = true;
                        frmTemp.Focus();
                    }
                    else
                    {
                        string strTemp = Text;
                        int nCount = strTemp.LastIndexOf('-');
                        // With no '-' in the title, LastIndexOf gives -1 and Substring throws. The
                        // outer catch then logs the exception and skips the remaining steps.
                        strTemp = strTemp.Substring(0, nCount).ToString(CultureInfo.InvariantCulture).Trim();
                        frmRunTable frmRunTableTemp = FormFactory.ShowForms("frmRunTable",this) as frmRunTable;
                        if(frmRunTableTemp!=null)
                            frmRunTableTemp.EditRuntableName = strTemp + ".runtable";
                        EnableRuntableButtons(this, false);
                    }
                }
                else if (selForm == "frmViewRunTable")
                {
                    if (!rbnCoreMain.Tabs["rbnTabRunTable"].Selected)
                        rbnCoreMain.Tabs["rbnTabRunTable"].Selected = true;
                }
                else if (selForm == "frmQueue")
                {
                    if (!rbnCoreMain.Tabs["rbnTabQueue"].Selected)
                        rbnCoreMain.Tabs["rbnTabQueue"].Selected = true;
                }
                else if (selForm == "frmViewProjects")
                {
                    if (!rbnCoreMain.Tabs["rbnTabProject"].Selected)
                        rbnCoreMain.Tabs["rbnTabProject"].Selected = true;
                }
            }
            catch (Exception ex)
            {
                // Failures in lookup, restore or tab selection are logged to the error file and
                // not rethrown, so a bad status bar click leaves the main window running.
                ErrorLog.WriteErrorToFile(ex);
            }
        }
        #endregion
    }
}
