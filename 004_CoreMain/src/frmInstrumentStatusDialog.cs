/*
 * Shows a status window with one docking tab per configured device, each tab hosting a status
 * control loaded by reflection from that driver's assembly. A caller fills the device table
 * through IControllers before the form loads. Load then matches each row's DeviceGuid against the
 * drivers DriverFinder knows and builds a tab keyed by device name and instance. Later status
 * strings arrive through UpdateStatusInDeviceTabs, which finds the tab by that key and passes the
 * text to the hosted control through IStatus. When the user closes the form it is only hidden, so
 * the tabs and their controls stay alive.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BusinessLayer;
using C1.Win.C1Command;
using CoreMain.InterfaceDefinitions;
using CustomUIControls;

namespace CoreMain
{
    public class frmInstrumentStatusDialog : SHForms
    {
        /// <summary>
        /// Static, so the table set through IControllers is shared by every instance of this form.
        /// It must be set before Load, or the row loop there throws and the error is only logged.
        /// </summary>
        private static DataTable dtIControllers;
        private SHDockingTab dtDevices;
        public DataTable IControllers
        {
            set { dtIControllers = value; }
        }

        private IContainer components = null;

        public frmInstrumentStatusDialog()
        {
            InitializeComponent();
            // Reading the configured drivers throws when no configuration is active, which stops
            // CoreMain's start before its Load.
            Utils.GetConfiguredDrivers(Utils.GetActivatedConfig());
        }

        /// <summary>
        /// Errors while building the tabs are only logged, so the form still opens, possibly with
        /// fewer tabs or none.
        /// </summary>
        private void FrmInstrumentStatusDialogLoad(object sender, EventArgs e)
        {
            try
            {
                AddDevicesInTabs();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }


        /// <summary>
        /// This function will update the status information for the device with the
        /// specified name.
        /// </summary>
        /// <param name="deviceName">Name of the device</param>
        /// <param name="deviceInstance">Index of the device (typically 1)</param>
        /// <param name="status"></param>
        public void UpdateStatusInDeviceTabs(string deviceName, string deviceInstance, string status)
        {
            //get the corresponding tab page which has the same device name as deviceName
            if (this.dtDevices.TabPages.Count > 0)
            {
                // The key must equal the Name set in NewStatusTabPage, which uses the instance
                // text as passed, so "1" and "01" are different keys. An unknown device gives -1,
                // which UpdateStatus ignores.
                int statusIndex = this.dtDevices.TabPages.IndexOfKey(deviceName + ":" + deviceInstance);

                // Otherwise it throws an error if this form is disposing/not displayed (shouldn't happen, but might).
                if (!IsDisposed)
                    UpdateStatus(statusIndex, status);
            }
        }

        /// <summary>
        /// Creates new status tab and add controls to the tab
        /// </summary>
        /// <returns>The status tab page</returns>
        private C1DockingTabPage NewStatusTabPage(DeviceDriverInfo driverInfo, string deviceInstance)
        {
            C1DockingTabPage statusTabPage = null;
            try
            {
                int instance;
                // Unparsable instance text counts as 1, so only instances above 1 get a number in
                // the caption: device "A" with "2" shows "A 2 ", while "1" or "x" shows "A".
                bool instanceParsed = int.TryParse(deviceInstance, out instance);
                if (!instanceParsed)
                    instance = 1;

                statusTabPage = new C1DockingTabPage
                                    {
                                        Text =
                                            instance > 1
                                                ? string.Format("{0} {1} ", driverInfo.General.DeviceName, deviceInstance)
                                                : string.Format("{0}", driverInfo.General.DeviceName),
                                        Tag = driverInfo.General.DeviceGuid
                                    };

                string driverPath = driverInfo.General.DriverPath;
                string driverAssemblyFullPath = driverPath + Path.DirectorySeparatorChar + driverInfo.Config.StatusAssembly;
                string driverClassName = driverInfo.Config.StatusClass;
                // The page already exists at this point, so if the file is not found the catch
                // below returns a page with no status control, and a later UpdateStatus on it
                // fails at Controls[0]. Other exceptions, such as the TypeLoadExceptions below,
                // leave this method and end AddDevicesInTabs, so later devices get no tab.
                var driverAssembly = Assembly.LoadFrom(driverAssemblyFullPath);
                Type type = driverAssembly.GetType(driverClassName);
                if (type == null)
                {
                    throw new TypeLoadException("Type '" + driverClassName + "' could not be obtained from " + Path.GetFileName(driverAssemblyFullPath) + ".");
                }
                // A type that does not derive from UserControl gives null here rather than an
                // exception. UpdateStatus also requires the control to implement IStatus.
                var instance1 = Activator.CreateInstance(type) as UserControl;
                if (instance1 == null)
                {
                    throw new TypeLoadException("Type '" + driverClassName + "' has no implementation for IConfig.");
                }

                instance1.Dock = DockStyle.Fill;
                // This Name is the key that UpdateStatusInDeviceTabs and SelectStatus look up.
                statusTabPage.Name = driverInfo.General.DeviceName + ":" + deviceInstance;
                statusTabPage.Controls.Add(instance1);

                statusTabPage.DockTo(dtDevices);
                statusTabPage.Bounds = statusTabPage.TabBounds;
                statusTabPage.Anchor = AnchorStyles.Left;
                statusTabPage.Anchor = AnchorStyles.Top;
                statusTabPage.Anchor = AnchorStyles.Right;
            }
            catch (FileNotFoundException fnfex)
            {
                ErrorLog.WriteErrorToFile(fnfex);
                SHMessageBox.Show("File not found: " + Path.GetFileName(fnfex.FileName) + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }

            return statusTabPage;
        }

        /// <summary>
        /// This function will add all configured devices tabs 
        /// </summary>
        private void AddDevicesInTabs()
        {
            DriverFinder df = DriverFinder.Instance;

            dtDevices.CanMoveTabs = true;
            dtDevices.CanAutoHide = true;
            foreach (DataRow dataRow in dtIControllers.Rows)
            {
                // A row whose GUID matches no driver gets no tab. A GUID that matches several
                // driver entries gets one tab per entry.
                foreach (DeviceDriverInfo rDriverInfo in df.DeviceDriverInfo)
                {
                    if (string.Compare(rDriverInfo.General.DeviceGuid.ToString(), dataRow["DeviceGuid"].ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        C1DockingTabPage page = NewStatusTabPage(rDriverInfo, dataRow["DeviceInstance"].ToString());
                        dtDevices.Controls.Add(page);

                        // These override the designer values, which allow closing tabs and show a
                        // caption. They apply only after at least one device has matched.
                        dtDevices.TabStyle = TabStyleEnum.Office2007;
                        dtDevices.ShowCaption = false;
                        dtDevices.CanCloseTabs = false;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the status from the given statusstring.
        /// </summary>
        /// <param name ="statusIndex"></param>
        /// <param name="statusinfo">The status.</param>
        void UpdateStatus(int statusIndex, string statusinfo)
        {
            try
            {
                // Empty text is ignored, but null passes this check and reaches SetStatus.
                if (statusinfo != string.Empty)
                {
                    // If the first control does not implement IStatus, the cast yields null. The
                    // resulting exception is caught below, logged and shown to the user.
                    if (statusIndex >= 0)
                        (dtDevices.TabPages[statusIndex].Controls[0] as IStatus).SetStatus(statusinfo);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show("Error while updating status: " + Environment.NewLine + ex.Message, "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        internal void SelectStatus(string statusToSelect)
        {
            foreach (C1DockingTabPage temp in dtDevices.TabPages)
            {
                // The match on the tab's Name key is exact and case-sensitive. If no tab matches,
                // the current selection stays.
                if (temp.Name == statusToSelect)
                {
                    dtDevices.SelectedTab = temp;
                    break;
                }
            }
        }

        /// <summary>
        /// Hides the form when user wants to close it, instead of closing it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmInstrumentStatusDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is cancelled only when the user closes the form. This keeps the form and its loaded
            // panels alive so they can be shown again.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            Hide();
            e.Cancel = true;
        }

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // With components left null as declared, only base.Dispose does any work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: anchoring on all four sides makes the tab control follow the form's
        /// size, and the Load and FormClosing handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInstrumentStatusDialog));
            this.dtDevices = new CustomUIControls.SHDockingTab();
            ((System.ComponentModel.ISupportInitialize)(this.dtDevices)).BeginInit();
            this.SuspendLayout();
            // 
            // dtDevices
            // 
            this.dtDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtDevices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtDevices.CanCloseTabs = true;
            this.dtDevices.Location = new System.Drawing.Point(0, 2);
            this.dtDevices.MultiLine = true;
            this.dtDevices.Name = "dtDevices";
            this.dtDevices.ShowCaption = true;
            this.dtDevices.Size = new System.Drawing.Size(492, 463);
            this.dtDevices.TabAreaBorder = true;
            this.dtDevices.TabIndex = 1;
            this.dtDevices.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.FitToLabel;
            this.dtDevices.TabsSpacing = 5;
            this.dtDevices.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2007;
            this.dtDevices.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // frmInstrumentStatusDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(492, 466);
            this.Controls.Add(this.dtDevices);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmInstrumentStatusDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Instrument Status";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmInstrumentStatusDialog_FormClosing);
            this.Load += new System.EventHandler(this.FrmInstrumentStatusDialogLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dtDevices)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
