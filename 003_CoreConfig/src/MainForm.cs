namespace CoreConfig
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using BusinessLayer;

    using C1.Win.C1Command;
    using C1.Win.C1Ribbon;

    using Controls;

    using CustomUIControls;

    /// <summary>
    /// windows class containing list of all forms.
    /// </summary>
    public partial class MainForm : CoreConfig.Controls.SHForms
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the MainForm class.
        /// </summary>
        public MainForm()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Constants

        /// <summary>
        /// Don't show error message box and exit.
        /// </summary>
        public static bool DoApplicationExit = false;

        #endregion

        #region PublicDelegates

        /// <summary>
        /// Declare event
        /// </summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">The NewEvent args</param>
        public delegate void delNewEvent(object sender, EventArgs e);

        /// <summary>
        /// Declare event
        /// </summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">The SaveEvent args</param>
        public delegate void delSaveEvent(object sender, EventArgs e);

        /// <summary>
        /// Declare event
        /// </summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">The SaveAsEvent args</param>
        public delegate void delSaveAsEvent(object sender, EventArgs e);

        /// <summary>
        /// Declare event
        /// </summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">The ActiveEvent args</param>
        public delegate void delActiveEvent(object sender, EventArgs e);

        /// <summary>
        /// Declare event
        /// </summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">The EditEvent args</param>
        public delegate void delEditEvent(object sender, EventArgs e);

        /// <summary>
        /// Declare event
        /// </summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">The DeleteEvent args</param>
        public delegate void delDeleteEvent(object sender, EventArgs e);

        #endregion

        #region PublicMethods

        /// <summary>
        /// Edit Event
        /// </summary>
        public event delEditEvent EditEvent;

        /// <summary>
        /// Save Event
        /// </summary>
        public event delSaveEvent SaveEvent;

        /// <summary>
        /// Save as Event
        /// </summary>
        public event delSaveAsEvent SaveAsEvent;

        /// <summary>
        /// Set Active configuration Event
        /// </summary>
        public event delActiveEvent ActiveConfig;

        /// <summary>
        /// Delete Event
        /// </summary>
        public event delDeleteEvent DeleteEvent;

        #endregion

        #region PrivateData

        private ContextMenu theStatusBarContextMenu;

        /// <summary>
        /// Set from other forms through ShowNotSavedWarning. Cleared after a save or save-as that
        /// does not throw.
        /// </summary>
        private bool showNotSavedWarning = false;

        #endregion

        #region PublicProperty

        /// <summary>
        /// Gets or sets EditFilename
        /// </summary>
        public bool EditFileName { get; set; }

        #endregion

        #region MainFormEvents

        #region rbnConfiguration_Click

        /// <summary>
        /// All below Click events of the ribbonConfiguration tabs handles the actions of the Ribbons
        /// </summary>
        private void rbnConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.rbnConfiguration.SelectedTab != null)
                {
                    if (this.rbnConfiguration.SelectedTab == this.rbnTabExit)
                    {
                        // Close may be cancelled by MainForm_FormClosing. The selection then moves
                        // back to the first tab so the Exit tab does not stay selected.
                        this.ExitApplication();

                        if (this.rbnConfiguration.Tabs.Count > 0)
                        {
                            this.rbnConfiguration.SelectedTabIndex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnContent_Click

        /// <summary>
        /// This Event fires When Help Content Window Opens
        /// </summary>
        private void rbnBtnContent_Click(object sender, EventArgs e)
        {
            try
            {
                Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.AppIndexDocument);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnAbout_Click

        /// <summary>
        /// This Event fires when About Dialog Opens
        /// </summary>
        private void rbnBtnAbout_Click(object sender, EventArgs e)
        {
            try
            {
                frmAboutUsConfig showFrmAboutUs = new frmAboutUsConfig();
                showFrmAboutUs.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #endregion

        #region AddInStatusbar

        /// <summary>
        /// Add a custom created button to mainform status bar at right side.
        /// The new button is added to show active configuration on status bar and it is added at run time.
        /// </summary>
        public void AddInStatusBarRightPan()
        {
            var btnActiveConfig = new RibbonButton();
            {
                // SetRightPanToolTip finds this button by this exact name.
                btnActiveConfig.Name = "btnActiveConfig";
                btnActiveConfig.Text = @"None";
                btnActiveConfig.ToolTip = "Active Configuration";
            }

            this.statusBarGbl.RightPaneItems.Add(btnActiveConfig);
        }

        /// <summary>
        ///  This function is added to show active configuration on status bar after it 
        ///  is chanhged.
        /// </summary>
        /// <param name="strToolTipMsg"></param>
        public void SetRightPanToolTip(string strToolTipMsg)
        {
            ((RibbonButton)this.statusBarGbl.RightPaneItems["btnActiveConfig"]).Text = string.Format("Active Configuration: {0}   ", strToolTipMsg);
            // The Tag keeps the file name. For example, "Lab1" sets Text to "Active Configuration:
            // Lab1   " and Tag to "Lab1.sysconf".
            this.statusBarGbl.RightPaneItems["btnActiveConfig"].Tag = strToolTipMsg + ".sysconf";
        }

        #endregion

        #region MainFormStatusbar

        /// <summary>
        /// AddStatus BarContextMenu Event
        /// </summary>
        private void AddStatusBarContextMenu()
        {
            this.theStatusBarContextMenu = new ContextMenu();
            var closeMenuItem = new MenuItem("Close") { Name = "Close" };
            this.theStatusBarContextMenu.MenuItems.Add(closeMenuItem);
            closeMenuItem.Click += this.theCloseMenuItem_Click;

            this.statusBarGbl.ContextMenu = this.theStatusBarContextMenu;
        }

        /// <summary>
        /// Add the divided section in the status bar with that section name. If the section is ribbonButton than it is associated
        /// with particular windows. Attach click observer with ribbon button to handle configuration of respected form.
        /// Add new object with form name with section name at left side of status bar.
        /// </summary>
        public void AddInStatusBar(string frmName, string txtData)
        {
            var ribbonButton = new RibbonButton();

            var ribbonSeprator = new RibbonSeparator();
            // The form instance is only read for its Text and image choice, then disposed at the
            // end.
            CoreConfig.Controls.SHForms frmView = FormFactory.ShowUserControl(frmName);

            if (frmView != null)
            {
                // The button Name is the form's Text, so RemoveFromStatusBar must be passed that
                // Text, not the form name.
                ribbonButton.Name = frmView.Text;
                ribbonButton.Text = frmView.Text;
            }

            // The Tag holds the form name. Click and Close match it against MdiChildren names,
            // ignoring case.
            ribbonButton.Tag = frmName;
            if (frmView != null)
            {
                ribbonButton.LargeImage = this.SelectImage(frmView.Text);
                ribbonButton.ToolTip = frmView.Text;
            }

            ribbonButton.Click += this.theRibbonButton_Click;
            ribbonButton.MouseEnter += this.theRibbonButton_MouseEnter;

            if (frmView != null)
            {
                // The separator name is the form Text plus "Seprator", which RemoveFromStatusBar
                // relies on to find it.
                ribbonSeprator.Name = frmView.Text + "Seprator";
            }

            this.statusBarGbl.LeftPaneItems.Add(ribbonButton);
            this.statusBarGbl.LeftPaneItems.Add(ribbonSeprator);

            if (frmView != null)
            {
                frmView.Dispose();
            }
        }

        /// <summary>
        /// This function is associated at the mouse hover event of button so that, it    
        /// index value is used for search.
        /// to search respective index to show in which form.
        /// </summary>
        private void theRibbonButton_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if ((RibbonButton)sender != null)
                {
                    if (this.theStatusBarContextMenu.MenuItems["Close"] != null)
                    {
                        // Hovering a button stores its form name on the Close menu item.
                        // Right-click Close then acts on the last button hovered.
                        this.theStatusBarContextMenu.MenuItems["Close"].Tag = ((RibbonButton)sender).Tag;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// This event selects the images for Ribbon Buttons on Canvas tab.
        /// </summary>
        private Bitmap SelectImage(string txtData)
        {
            Bitmap image;
            switch (txtData)
            {
                // Matches both short keys and form titles. Any unknown text falls back to the
                // "_new" image.
                case "preview":
                case "View Configuration":
                    image = (Bitmap)ImageCollection.ResourceManager.GetObject("preview");

                    break;
                case "new":
                case "_new":
                case "Create New Configuration":
                    image = (Bitmap)ImageCollection.ResourceManager.GetObject("_new");

                    break;
                case "Active":
                    image = (Bitmap)ImageCollection.ResourceManager.GetObject("Active");

                    break;
                default:
                    image = (Bitmap)ImageCollection.ResourceManager.GetObject("_new");

                    break;
            }

            return image;
        }

        /// <summary>
        /// This function removes any section in the status bar as on closing of that particular form.
        /// if respective section item is of ribbonbutton type than this function remove its separator too.
        /// it will be refreshed as on closing of the windows.
        /// </summary>
        /// <param name="txtData"></param>
        public void RemoveFromStatusBar(string txtData)
        {
            // Removes by name. A missing name is looked up again only for the separator.
            this.statusBarGbl.LeftPaneItems.Remove(txtData);
            if (this.statusBarGbl.LeftPaneItems.Contains(txtData + "Seprator"))
            {
                RibbonItem ribbonSeprator = this.statusBarGbl.LeftPaneItems[txtData + "Seprator"];
                if (ribbonSeprator != null)
                {
                    this.statusBarGbl.LeftPaneItems.Remove(ribbonSeprator);
                }
            }
        }

        /// <summary>
        /// This function close that particular window form which one tab is selected
        /// to close but if selected tab is not opened as windows in Mdi child than it will close the top opened form.
        /// </summary>
        private void theCloseMenuItem_Click(object sender, EventArgs e)
        {
            var isChildWindFormClose = false;
            var menuSender = (MenuItem)sender;
            // If no button has been hovered yet, Close does nothing.
            if (menuSender.Tag == null)
            {
                return;
            }

            var strName = menuSender.Tag.ToString();
            Form[] frmChilds = this.MdiChildren;
            try
            {
                foreach (Form frmChild in frmChilds)
                {
                    if (string.Compare(frmChild.Name, strName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // MDI container forms are never closed by name.
                        if (!frmChild.IsMdiContainer)
                        {
                            isChildWindFormClose = true;
                            frmChild.Close();
                            break;
                        }
                    }
                }

                // If no child matches, the active child is closed instead. A child that is not a
                // CustomUIControls.SHForms makes the cast throw, and that exception is only
                // logged.
                if (!isChildWindFormClose)
                {
                    var frm = (CustomUIControls.SHForms)this.ActiveMdiChild;
                    if (frm != null)
                    {
                        frm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        /// <summary>
        /// theRibbonBtn_Click EventA
        /// </summary>
        /// <param name="sender">object of sender</param>
        /// <param name="e">EventArg object e .</param>
        private void theRibbonButton_Click(object sender, EventArgs e)
        {
            Form[] frms = this.MdiChildren;
            Form frm = null;
            try
            {
                foreach (Form child in frms)
                {
                    // Tag is always set in AddInStatusBar, so ToString has a value for status bar
                    // buttons.
                    if (string.Compare(child.Name, ((RibbonButton)sender).Tag.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        frm = child;
                        break;
                    }
                }

                if (frm == null)
                {
                    return;
                }

                // A maximized window is also brought back to Normal. A minimized or hidden window
                // is restored and shown before focusing.
                if (frm.WindowState == FormWindowState.Maximized || frm.WindowState == FormWindowState.Normal)
                {
                    if (frm.WindowState != FormWindowState.Normal)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }

                    frm.Focus();
                }
                else
                {
                    frm.WindowState = FormWindowState.Normal;
                    frm.Visible = true;
                    frm.Focus();
                }
            }

            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        #endregion

        #region AddinRibbonButton

        /// <summary>
        /// This Event fires when New Button is clicked
        /// </summary>
        private void rbnBtnNew_Click(object sender, EventArgs e)
        {
            // The warning does not block creation. After Yes, No or a failed save, the code always
            // goes on to the create form.
            if (this.showNotSavedWarning)
            {
                DialogResult response = SHMessageBox.Show("The system configuration has been modified. Do you want to save it before creating a new " + CoreConfig.Properties.Resources.AppName + " configuration?", "Configuration not saved", SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question);
                if (response == DialogResult.Yes)
                {
                    try
                    {
                        if (this.SaveEvent != null)
                        {
                            this.SaveEvent(this.ActiveMdiChild, e);
                        }

                        // Cleared only when the save handler did not throw, so a failed save
                        // prompts again next time.
                        this.showNotSavedWarning = false;
                    }

                    catch (Exception ex)
                    {
                        ErrorLog.WriteErrorToFile(ex);
                        SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    }
                }
            }

            Form[] frms = null;
            frms = this.MdiChildren;
            try
            {
                foreach (Form child in frms)
                {
                    // At most one create form is kept. An existing one is reset to the new state
                    // and focused instead of a second one being opened.
                    if (string.Compare(child.Name, "frmCreateNew", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ((frmCreateNew)child).NewState = true;
                        child.Focus();
                        return;
                    }
                }

                // The cast assumes the factory returns a frmCreateNew for this name. NewState is
                // not set on this path.
                var frmCreateNewSystemConfig = (frmCreateNew)FormFactory.ShowForms("frmCreateNew", this);

                frmCreateNewSystemConfig.Focus();
            }

            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #region rbnBtnView_Click

        /// <summary>
        /// This Event fires when View Button is clicked
        /// </summary>
        private void rbnBtnView_Click(object sender, EventArgs e)
        {
            try
            {
                this.ViewConfiguration();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region btnNewSystemConfig_Click

        /// <summary>
        /// This Event fires when New Button on ConfigView Form is clicked
        /// </summary>
        private void btnNewSystemConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // NewState is set here even when the factory returns an already open form.
                var frmCreateNewSystemConfig = (frmCreateNew)FormFactory.ShowForms("frmCreateNew", this);

                frmCreateNewSystemConfig.NewState = true;
                frmCreateNewSystemConfig.Focus();
                frmCreateNewSystemConfig.Activate();
                frmCreateNewSystemConfig.WindowState = FormWindowState.Normal;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnDelete_Click

        /// <summary>
        /// This Event fires when Delete Button is clicked on Ribbon
        /// </summary>
        private void rbnBtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.DeleteEvent != null)
                {
                    this.DeleteEvent(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnSave_Click

        /// <summary>
        /// This Event fires when Save Button is clicked on Ribbon
        /// </summary>
        private void rbnBtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SaveEvent != null)
                {
                    // All ribbon and side-panel actions pass the active MDI child as sender.
                    // Subscribers must handle null when no child is open.
                    this.SaveEvent(this.ActiveMdiChild, e);
                }

                // Cleared whenever no exception is thrown, including when no SaveEvent handler is
                // subscribed.
                this.showNotSavedWarning = false;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region btnConfigSave_Click

        /// <summary>
        /// This Event fires when Save Button is clicked on Configurations form
        /// </summary>
        private void btnConfigSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SaveEvent != null)
                {
                    this.SaveEvent(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnActive_Click

        /// <summary>
        /// This Event fires when Active Button is clicked on Ribbon
        /// </summary>
        private void rbnBtnActive_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ActiveConfig != null)
                {
                    this.ActiveConfig(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnSaveAs_Click

        /// <summary>
        /// This Event fires when SaveAs Button is clicked on Ribbon
        /// </summary>
        private void rbnBtnSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SaveAsEvent != null)
                {
                    this.SaveAsEvent(this.ActiveMdiChild, e);
                }

                // Cleared after save-as, just as after save. The side-panel save and save-as
                // buttons leave it unchanged.
                this.showNotSavedWarning = false;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region rbnBtnEdit_Click

        /// <summary>
        /// This Event fires when Edit Button is clicked on Ribbon
        /// </summary>
        private void rbnBtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.EditEvent != null)
                {
                    this.EditEvent(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region btnConfigEdit_Click

        /// <summary>
        /// This Event fires when Edit Button is clicked on Configuration form.
        /// </summary>
        private void btnConfigEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.EditEvent != null)
                {
                    this.EditEvent(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region btnconfigDelete_Click

        /// <summary>
        /// This Event fires when Delete Button is clicked on Configuration form
        /// </summary>
        private void btnconfigDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.DeleteEvent != null)
                {
                    this.DeleteEvent(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region btnconfigSaveAs_Click

        /// <summary>
        /// This Event fires when SaveAs Button is clicked on config form.
        /// </summary>
        private void btnconfigSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SaveAsEvent != null)
                {
                    this.SaveAsEvent(this.ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region MainFormEvents2

        #region MainForm_Load

        /// <summary>
        /// This Event fires when Main Form is Loaded. Running applications, the driver info
        /// folder and the active configuration are checked.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The main application, the method editor and a second copy of this tool are
                // refused only when multiple instances are not allowed.
                if (!Utils.AllowMultipleInstances())
                {
                    // Check if application is already running
                    Process[] processesByName = RunningProcesses.GetProcessesByName("CoreMain");
                    if (processesByName.Length > 0)
                    {
                        SHMessageBox.Show("System configuration cannot be started if main application is already running.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        DoApplicationExit = true;
                        // Kill ends the process at once, so MainForm_FormClosing never runs.
                        // Without this, its "no configuration activated" check could cancel the
                        // exit.
                        Process.GetCurrentProcess().Kill();
                        return;
                    }

                    // MethodEditor
                    processesByName = RunningProcesses.GetProcessesByName("CoreMethodEditor");
                    if (processesByName.Length > 0)
                    {
                        // Same abort path as for the main application: show the warning, mark the
                        // exit, kill the process.
                        SHMessageBox.Show("System configuration cannot be started if method editor is already running.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        DoApplicationExit = true;
                        Process.GetCurrentProcess().Kill();
                        return;
                    }

                    // The current process counts itself, so more than one match means another copy
                    // of this tool is running.
                    if (RunningProcesses.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                    {
                        SHMessageBox.Show("System configuration is already running.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        DoApplicationExit = true;
                        Process.GetCurrentProcess().Kill();
                    }
                }

                // Create default application setting file (for uioption.ini location)
                var appSetting = new ApplicationSetting(Utils.GetAppSettingFilePath());
                // The application setting file is created before any driver check, so it exists
                // even when startup is aborted below.
                appSetting.CreateAndGivePermissionsToAppSetting();

                // Check if driver info folder exists
                string driverInfoLocation = Utils.DriverInfoLocation();
                // A missing driver info folder aborts startup before any configuration is read.
                if (!Directory.Exists(driverInfoLocation))
                {
                    SHMessageBox.Show(
                        "Driver info folder not found: " + driverInfoLocation + ".",
                        FormFactory.PrjName,
                        SHMessageBox.MessageBoxButtons.OK,
                        SHMessageBox.MessageBoxIcons.Error);
                    // Same abort path as the process checks: show the error, mark the exit, kill
                    // the process.
                    DoApplicationExit = true;
                    Process.GetCurrentProcess().Kill();
                    return;
                }

                // Check that the drivers of the active configuration are installed
                if (!CheckConfigFileExistance())
                {
                    DoApplicationExit = true;
                    Process.GetCurrentProcess().Kill();
                    return;
                }

                // The Close menu must exist before theRibbonButton_MouseEnter runs, because that
                // handler reads theStatusBarContextMenu.
                AddStatusBarContextMenu();
                // SetRightPanToolTip looks up and casts "btnActiveConfig", so this button must be
                // added before that method is called.
                this.AddInStatusBarRightPan();

                // The view form is the first child shown once every check has passed.
                FormFactory.ShowForms("frmViewConfiguration", this);
            }
            catch (FileNotFoundException ex)
            {
                // Shows only the file name, not the full path. The details go to the error log.
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show("File not found: " + Path.GetFileName(ex.FileName) + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region ExitApplication

        /// <summary>
        /// This function Closes the CoreConfig Application
        /// </summary>
        private void ExitApplication()
        {
            try
            {
                this.Close();
            }

            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region butConfigView_Click

        /// <summary>
        /// This Event fires when View Button is clicked on ConfigView Form
        /// </summary>
        private void butConfigView_Click(object sender, EventArgs e)
        {
            try
            {
                this.ViewConfiguration();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region ViewConfiguration

        /// <summary>
        /// This function is used to show Configuration form
        /// </summary>
        private void ViewConfiguration()
        {
            try
            {
                // The cast assumes the factory returns a frmViewConfiguration for this name.
                var frmConfigViewState = (frmViewConfiguration)FormFactory.ShowForms("frmViewConfiguration", this);
                frmConfigViewState.Focus();
            }

            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion        

        #region dtCoreConfig_AutoHidingChanged

        /// <summary>
        /// This handles the DockControl show and hide event
        /// </summary>
        private void dtCoreConfig_AutoHidingChanged(object sender, EventArgs e)
        {
            var dtCoreConfig1 = (C1DockingTab)sender;
            // The docked panel adds 155 pixels. The width is 1015 when the panel is shown and 860
            // when it is auto-hidden.
            this.Width = !dtCoreConfig1.AutoHiding ? 1015 : 860;
        }

        #endregion

        #region CheckConfigFileExistance

        /// <summary>
        /// Get the Driver Information at the startup of application.
        /// This Method will return false when Driver information files are not present.
        /// </summary>
        private bool CheckConfigFileExistance()
        {
            var okBtnIsPressed = true;
            DriverFinder tryGetAllDriverInformation = DriverFinder.Instance;
            // Without an active configuration file, startup only requires at least one installed
            // driver.
            if (!Utils.ChkActiveConfigFileExistance())
            {
                // An empty driver list makes the caller abort startup.
                if (tryGetAllDriverInformation.DeviceDriverInfo.Length == 0)
                {
                    SHMessageBox.Show("No device drivers installed. Please install one (or more) device drivers.", "Info", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // second case when System exist proper troubleshooting should work
            // get Active System configuration name
            string actConfigName = Utils.GetActivatedConfig();
            // "None" means no configuration is active, so there are no drivers to check. The
            // status bar button also starts with this text.
            if (actConfigName == "None")
            {
                return true;
            }

            // Dictionary for selected configuration        
            var configuredDriverInfo = Utils.GetConfiguredDriversWithInstances(actConfigName);
            // An empty driver dictionary leaves the flag true, so startup continues.
            foreach (KeyValuePair<string, string> keyValue in configuredDriverInfo)
            {
                var isPresent = false;
                var key = keyValue.Key;
                var instanceName = keyValue.Value;
                // Reads the instance number from the digits that follow the five-character "?????"
                // marker in the key. For example, "Drv?????2" gives index 3 + 5 = 8, so the result
                // is 2. The key must contain that marker followed only by digits, or
                // Convert.ToInt32 throws.
                var instnaceNum = Convert.ToInt32(key.Substring(key.IndexOf("?????", StringComparison.Ordinal) + 5));
                foreach (DeviceDriverInfo element in tryGetAllDriverInformation.DeviceDriverInfo)
                {
                    // The GUID comparison ignores case. The loop does not break, so every
                    // installed driver is still scanned after a match.
                    if (string.Compare(instanceName, element.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isPresent = true;
                    }
                }

                // Only a missing first instance is reported. Missing second and later instances of
                // a driver pass silently.
                if (!isPresent && instnaceNum == 1)
                {
                    // The GUID is upper-cased only for display.
                    var strMsgDeviceNotFound = "Configuration \"" + actConfigName + "\"" + Environment.NewLine + "(with Device GUID " + instanceName.ToUpper() + ") " + Environment.NewLine + "is configured but the driver is damaged or not installed. " + Environment.NewLine + "Please (re)install the driver.";
                    SHMessageBox.Show(strMsgDeviceNotFound, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    // Yes lets startup continue. No makes the caller kill the process.
                    var result = SHMessageBox.Show("Start the Configuration utility anyway?", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.YesNo);
                    // Each missing first instance asks again and overwrites this flag, so only the
                    // answer to the last prompt decides whether startup continues.
                    okBtnIsPressed = result == DialogResult.Yes;
                }
            }

            return okBtnIsPressed;
        }
        #endregion

        #region Closing events

        /// <summary>
        /// Gets or sets a value indicating whether  showNotSavedWarning
        /// </summary>
        public bool ShowNotSavedWarning
        {
            get
            {
                return this.showNotSavedWarning;
            }

            set
            {
                this.showNotSavedWarning = value;
            }
        }

        /// <summary>
        /// Returns true if any system configuration has been activated
        /// </summary>
        private bool IsAnySystemConfigurationActivated()
        {
            // A configuration counts as activated only while this file exists.
            return File.Exists(Utils.ActiveSystemConfigFileName);
        }

        /// <summary>
        /// This Event fires when form is FormClosing. this will display new or save system 
        /// not Saved Warning message. if Active System Configuration is not configured than it
        /// will display Configuration not saved message. this will also check whether Active 
        /// System Configuration is selected or not other wise it will notify the warning message.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No closes without saving. If the save throws, the flag stays set and
            // closing continues to the activation checks.
            if (this.showNotSavedWarning)
            {
                DialogResult response = SHMessageBox.Show("The system configuration has been modified. Do you want to save it before closing " + CoreConfig.Properties.Resources.AppName + " configuration?", "Configuration not saved", SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Question);
                if (response == DialogResult.Yes)
                {
                    try
                    {
                        if (this.SaveEvent != null)
                        {
                            // The handler receives the closing event args as plain EventArgs, and
                            // the active child as sender, which may be null.
                            this.SaveEvent(this.ActiveMdiChild, e);
                        }

                        this.showNotSavedWarning = false;
                    }

                    catch (Exception ex)
                    {
                        ErrorLog.WriteErrorToFile(ex);
                        SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    }
                }
            }

            // Activation is judged only by whether the active configuration file exists. If it is
            // missing, closing is always cancelled, so the user cannot quit until a configuration
            // is activated.
            if (!this.IsAnySystemConfigurationActivated())
            {
                // The message box is owned by this form so it stays on top of it during closing.
                SHMessageBox.Show(this, "No system configuration has been activated.", "Configuration not saved", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Question);
                e.Cancel = true;
            }
            else if (ConfigUtils.LastSavedConfig != null && ConfigUtils.GetActivatedConfig() != ConfigUtils.LastSavedConfig)
            {
                var result = SHMessageBox.Show("You have edited '" + ConfigUtils.LastSavedConfig + "' but you did not activate it. Are you sure you want to quit?", "Configuration activation", SHMessageBox.MessageBoxButtons.YesNo, SHMessageBox.MessageBoxIcons.Warning);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
