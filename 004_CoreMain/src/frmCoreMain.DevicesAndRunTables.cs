/*
 * Builds the device and run-table parts of the main window's ribbon, status bar and tree view from
 * the drivers configured for the active project. LoadStatusForDevices loads each configured
 * driver's config, controller and method-editor types by reflection and starts controller
 * initialisation on the thread pool. It registers each controller with SystemController, records
 * one MethodEditors row per device instance, and adds a status button plus a polling timer.
 * LoadDevicesForDirectControl and AddActiveDevicesInRuntable later walk SystemController.ForEach,
 * so they only see controllers already registered through AddFromDriverInfo. The remaining
 * handlers forward ribbon clicks to the form's events, passing ActiveMdiChild as the sender, and
 * fill or react to the project/run-table tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BusinessLayer;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using CoreMain.Controls;
using CoreMain.InterfaceDefinitions;
using CustomUIControls;
using SplashScreenSpace;
using System.Xml;
using System.Drawing;
using System.Globalization;

namespace CoreMain
{
    public partial class frmCoreMain : Controls.SHForms
    {
        #region Status Tab Functions
        /// <summary>
        /// Runs one pass per configured driver GUID and matches it against the drivers found on
        /// disk. Each match becomes the next numbered instance of that device, keyed "DeviceName:n"
        /// in the timer tags, driverStatusRibbon and button tags. Only NullReferenceException and
        /// TypeLoadException are handled per driver. Any other failure, such as Assembly.LoadFrom
        /// not finding a file, a null config type, or malformed XML in CreateAdditionalData, goes
        /// to the outer catch and stops the loop. Drivers after the failing one are then skipped,
        /// while the "Status" group already added to the queue tab stays.
        /// </summary>
        private void LoadStatusForDevices()       // Running Status group in the Status Tab.
        {
            // Starts the list empty so it holds only the timers created by this pass.
            this.timerList.Clear();

            try
            {
                // The group is added to the tab before any driver is processed, so it exists even
                // if loading fails part-way.
                RibbonGroup ribbonGroup = new RibbonGroup("Status");
                rbnTabQueue.Groups.Add(ribbonGroup);
                DriverFinder driverFinder = DriverFinder.Instance;
                string configFilePath = Utils.GetActivatedConfig();

                // The table is rebuilt on every call, replacing any earlier one. Its last column
                // holds the editor object itself, not its name, so later lookups by device can use
                // the instance directly.
                MethodEditors = new DataTable();
                MethodEditors.Columns.Add("DeviceName");
                MethodEditors.Columns.Add("DeviceInstance");
                MethodEditors.Columns.Add("DeviceType");
                MethodEditors.Columns.Add("DeviceGuid");
                MethodEditors.Columns.Add("MethodEditor", typeof(IMethodEditor));

                // for each device driver that's activated in the current project
                foreach (string guid in Utils.GetConfiguredDrivers(configFilePath))
                {
                    // for each driver found in the 'Drivers' folders..
                    foreach (DeviceDriverInfo deviceDriver in driverFinder.DeviceDriverInfo)
                    {
                        // Guid.ToString() yields lower-case hex, while the configured GUID strings
                        // may be written in either case, so the match ignores case.
                        if (string.Compare(deviceDriver.General.DeviceGuid.ToString(), guid, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // The instance number is one more than the controllers already
                            // registered for this GUID. For example, with two registered, the
                            // count is 2, the new device becomes instance 3 and is keyed
                            // "DeviceName:3".
                            int iDeviceInstance = SystemController.ControllerCountByDeviceGuid(deviceDriver.General.DeviceGuid);
                            iDeviceInstance++;
                            string deviceGuid = string.Format("{0}:{1}", deviceDriver.General.DeviceName, iDeviceInstance.ToString(CultureInfo.InvariantCulture));

                            string sDriverFolder = deviceDriver.General.DriverPath;
                            string sControllerAssembly = deviceDriver.Config.ControllerAssembly;
                            string sControllerCland = deviceDriver.Config.ControllerClass;

                            string sConfigAssembly = deviceDriver.Config.ConfigAssembly;
                            string sConfigClass = deviceDriver.Config.ConfigClass;

                            // Generate controller and load Configuration data... 
                            string sControllerAssemblyName = sDriverFolder + Path.DirectorySeparatorChar + sControllerAssembly;
                            IController controller = null;
                            string driverFolder = sDriverFolder;
                            // The config assembly is loaded and instantiated outside the inner
                            // try, so a missing file or a config class that cannot be found goes
                            // to the outer catch rather than the per-driver one.
                            Assembly asmConfigAssembly = Assembly.LoadFrom(driverFolder + Path.DirectorySeparatorChar + sConfigAssembly);
                            Type typeConfigClass = asmConfigAssembly.GetType(sConfigClass);
                            IConfig config = Activator.CreateInstance(typeConfigClass) as IConfig;
                            // Stays empty unless the config object produces HTML; it is passed to
                            // AddFromDriverInfo in every case.
                            string configHtmlDisplay = string.Empty;
                            Assembly asmControllerAssembly = Assembly.LoadFrom(sControllerAssemblyName);

                            try
                            {
                                // Both failure branches throw TypeLoadException on purpose: a type
                                // the assembly lacks, or a type that does not implement
                                // IController, is reported to the user while loading of this
                                // driver continues.
                                Type type = asmControllerAssembly.GetType(sControllerCland);
                                if (type != null)
                                {
                                    controller = Activator.CreateInstance(type) as IController;
                                    if (controller == null)
                                        throw new TypeLoadException("Type '" + sControllerCland +
                                                                    "' has no implementation for IController.");
                                }
                                else
                                {
                                    // A TypeLoadException is caught by the inner handler below,
                                    // so only this driver's controller is left out.
                                    throw new TypeLoadException("Type '" + sControllerCland +
                                                                "' could not be obtained from " +
                                                                Path.GetFileName(sControllerAssembly) + ".");
                                }

                                // systemConfiguration is only this device instance's section of
                                // the ".sysconf" file next to the activated config. additionData,
                                // by contrast, wraps the whole ".sysconf" content together with
                                // the instance number.
                                string systemConfiguration = Utils.GetDeviceConfiguration(deviceDriver.General.DeviceGuid, configFilePath + ".sysconf", iDeviceInstance.ToString(CultureInfo.InvariantCulture));
                                string  additionData = CreateAdditionalData(Utils.GetDeviceConfiguration(configFilePath + ".sysconf"), iDeviceInstance.ToString(CultureInfo.InvariantCulture));

                                try
                                {
                                    // A config class may leave SetConfigData or ConfigToHTML
                                    // unimplemented. Swallowing NotImplementedException just
                                    // leaves configHtmlDisplay empty for that driver.
                                    if (config != null)
                                    {
                                        config.SetConfigData(systemConfiguration);
                                        configHtmlDisplay = config.ConfigToHTML();
                                    }
                                }
                                catch (NotImplementedException)
                                {
                                }

                                // in parallel  InitController.. 
                                ControllerInitParams controllerInitParams = new ControllerInitParams(controller, systemConfiguration, additionData);
                                // InitController runs on a thread-pool thread, so this method
                                // returns before any controller has finished initialising. The
                                // status timers and buttons created next can therefore be used
                                // while initialisation is still in progress.
                                ThreadPool.QueueUserWorkItem(InitController, controllerInitParams);

                                // A Windows Forms timer, so TheTimerTick runs on the UI thread.
                                // Its Tag carries the "DeviceName:n" key that identifies which
                                // device to poll, and the interval comes from the driver's
                                // ControllerStatusRequestInterval setting. It is only created when
                                // the controller type loaded without one of the caught exceptions.
                                System.Windows.Forms.Timer theTimer = new System.Windows.Forms.Timer { Tag = deviceGuid, Enabled = true, Interval = deviceDriver.Config.ControllerStatusRequestInterval };
                                theTimer.Tick += TheTimerTick;
                                this.timerList.Add(theTimer);
                            }
                            catch (Exception nex) when (nex is NullReferenceException || nex is TypeLoadException)
                            {
                                // Either exception here leaves controller possibly null. The
                                // driver is still registered below with that value.
                                ErrorLog.WriteErrorToFile(nex);
                                // After the message the method carries on: the device is still
                                // registered, and still gets its method editor, row and buttons.
                                SHMessageBox.Show(nex.Source + ":" + nex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                            }

                            // Treat the driver as a 'Shared Resource'...
                            SystemController.AddFromDriverInfo(deviceDriver, controller, configHtmlDisplay);

                            // load the method editor assembly
                            // 1. create the methodeditor control.
                            // 2. create the datatable (tables and its methodeditors associated);
                            // AND share out the methodeditor (controller)...
                            string sMethodEditorAssembly = deviceDriver.Config.MethodEditorAssembly;
                            // The method-editor assembly is loaded the same way as the controller.
                            // A failure to load the file reaches the outer catch, while a missing
                            // or wrong type only leaves methodEditor null.
                            string sMethodEditorClass = deviceDriver.Config.MethodEditorClass;

                            string strMethodEditorAssemblyName = sDriverFolder + Path.DirectorySeparatorChar + sMethodEditorAssembly;
                            IMethodEditor methodEditor = null;
                            Assembly asmMethodEditorAssembly = Assembly.LoadFrom(strMethodEditorAssemblyName);
                            try
                            {
                                Type type = asmMethodEditorAssembly.GetType(sMethodEditorClass);

                                if (type != null)
                                {
                                    methodEditor = Activator.CreateInstance(type) as IMethodEditor;
                                    if (methodEditor == null)
                                        throw new TypeLoadException("Type '" + sMethodEditorClass + "' has no implementation for IMethodEditor.");
                                }
                                else
                                {
                                    throw new TypeLoadException("Type '" + sMethodEditorClass + "' could not be obtained from " + Path.GetFileName(sMethodEditorAssembly) + ".");
                                }
                            }
                            catch (Exception nex) when (nex is NullReferenceException || nex is TypeLoadException)
                            {
                                ErrorLog.WriteErrorToFile(nex);
                                SHMessageBox.Show(nex.Source + ":" + nex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                            }

                            // share out the method editor...  (only ONE method editor for ALL the devices of the same type that's used in this project..)
                            var methodRow = MethodEditors.NewRow();
                            // Every device instance gets its own row, even when methodEditor is
                            // null because loading it failed. Readers of MethodEditors therefore
                            // have to allow a null editor.
                            methodRow["DeviceName"] = deviceDriver.General.DeviceName;
                            methodRow["DeviceInstance"] = iDeviceInstance;
                            methodRow["DeviceType"] = deviceDriver.General.DeviceType;
                            methodRow["DeviceGuid"] = deviceDriver.General.DeviceGuid;
                            methodRow["MethodEditor"] = methodEditor;
                            MethodEditors.Rows.Add(methodRow);

                            Image deviceImage = null;
                            // The icon is optional. When no file name is set, or the file is
                            // missing, the buttons are built without an image.
                            if (deviceDriver.General.DeviceIcon != string.Empty)
                            {
                                if (File.Exists(deviceDriver.General.DriverPath + Path.DirectorySeparatorChar + deviceDriver.General.DeviceIcon))
                                {
                                    deviceImage = new Bitmap(deviceDriver.General.DriverPath + Path.DirectorySeparatorChar + deviceDriver.General.DeviceIcon);
                                }
                            }

                            // The caption includes the instance number only from the second
                            // instance on. For example, instance 1 shows "Pump" and instance 2
                            // shows "Pump 2", while Name and Tag always use the "Pump:n" key.
                            RibbonButton statusRibbon = new RibbonButton
                                                            {
                                                                Name = "grp" + deviceGuid,
                                                                Tag = deviceGuid,
                                                                SmallImage = deviceImage,
                                                                Text = iDeviceInstance > 1 ? string.Format("{0} {1}", deviceDriver.General.DeviceName, iDeviceInstance.ToString(CultureInfo.InvariantCulture)) : string.Format("{0}", deviceDriver.General.DeviceName),
                                                                TextImageRelation = TextImageRelation.ImageAboveText
                                                            };
                            // ShowStatus reads this button's Tag to choose which device the status
                            // dialog selects.
                            statusRibbon.Click += ShowStatus;
                            // Keyed by the same "DeviceName:n" string as the timer tag, so a tick
                            // handler can find the matching ribbon button.
                            driverStatusRibbon.Add(deviceGuid, statusRibbon);

                            ribbonGroup.Items.Add(statusRibbon);

                            // INTEGRATED BUTTON...
                            RibbonButton statusButton = new RibbonButton
                                                            {
                                                                Name = "butStatus" + deviceGuid,
                                                                Tag = deviceGuid,
                                                                SmallImage = deviceImage,
                                                                ToolTip = deviceDriver.General.DeviceName
                                                            };
                            // The status-bar copy opens the same dialog, but on double-click
                            // rather than click.
                            statusButton.DoubleClick += ShowStatus;
                            sbCoreMain.RightPaneItems.Add(statusButton);

                            // Stops at the first driver on disk whose GUID matches, so each
                            // configured GUID produces at most one device per pass.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for any failure not handled per driver. It leaves every device already
                // processed in place and skips the rest.
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Wraps the given XML in an AdditionalData root and appends the instance number. For
        /// example, "&lt;A/&gt;" and "2" become
        /// "&lt;AdditionalData&gt;&lt;A/&gt;&lt;DeviceInstance&gt;2&lt;/DeviceInstance&gt;&lt;/AdditionalData&gt;".
        /// Setting InnerXml parses the text as element content, so text that is not well-formed
        /// throws XmlException to the caller.
        /// </summary>
        private static string CreateAdditionalData(string systemConfiguration, string deviceInstance)
        {
            var document = new XmlDocument();
            XmlNode rootNode = document.CreateElement("AdditionalData");
            rootNode.InnerXml = systemConfiguration;
            document.AppendChild(rootNode);

            XmlNode deviceInstanceNode = document.CreateElement("DeviceInstance");
            deviceInstanceNode.InnerText = deviceInstance;
            rootNode.AppendChild(deviceInstanceNode);
            return document.InnerXml;
        }
        #endregion

        #region Direct Control Tab Functions

        /// <summary>
        /// Adds a direct-control group for each registered controller whose driver declares at
        /// least one direct-control module. Controllers whose driver has none get no group at all.
        /// </summary>
        private void LoadDevicesForDirectControl()
        {
            try
            {
                var theDriverFinder = DriverFinder.Instance;

                SystemController.ForEach(c =>
                {
                    // locate the driver in the configured list
                    foreach (DeviceDriverInfo deviceDriver in theDriverFinder.DeviceDriverInfo)
                    {
                        // Controllers are matched back to their driver by GUID, ignoring case,
                        // because SystemController only hands back the controller object.
                        if (string.Compare(SystemController.ControllerToGuid(c).ToString(), deviceDriver.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            List<DirectControlModule> directControlModules = deviceDriver.Config.DirectControlModules;
                            if (directControlModules != null && directControlModules.Count > 0)
                            {
                                // The group is keyed by the controller's own instance number, so
                                // two instances of one driver get separate groups, each with its
                                // own copy of the module menu.
                                RibbonGroup group = AddActiveDevices(SystemController.ControllerToInstance(c), deviceDriver, rbnTabDirectControl);

                                RibbonMenu ribbonParentMenu = new RibbonMenu();
                                int index = 0;
                                foreach (DirectControlModule dcm in directControlModules)
                                {
                                    // The tag is "<GUID in upper case>|<module index>". The index
                                    // equals the module's position in DirectControlModules, so the
                                    // handler can find the module again. For example, the third
                                    // module gets "...|2".
                                    var ribbonSubMenu = new RibbonButton { Text = dcm.Name, Tag = deviceDriver.General.DeviceGuid.ToString().ToUpper() + "|" + index };

                                    // A missing or unreadable icon is reported once per module.
                                    // The splash screen is closed first so the message box is not
                                    // hidden behind it, and the menu item is still added without
                                    // an image.
                                    if (dcm.Icon != string.Empty)
                                    {
                                        try
                                        {
                                            if (File.Exists(deviceDriver.General.DriverPath + Path.DirectorySeparatorChar + dcm.Icon))
                                            {
                                                Bitmap theBitmap = new Bitmap(deviceDriver.General.DriverPath + Path.DirectorySeparatorChar + dcm.Icon);
                                                ribbonSubMenu.SmallImage = (theBitmap);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorLog.WriteErrorToFile(ex);
                                            SplashScreen.CloseSplashScreen();
                                            Application.DoEvents();
                                            SHMessageBox.Show("Please use bitmap extention of icon file in direct control.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                                        }
                                    }
                                    else
                                    {
                                        SplashScreen.CloseSplashScreen();
                                        Application.DoEvents();
                                        SHMessageBox.Show("Please add icon file name in direct control.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                                    }

                                    ribbonParentMenu.Items.BeginUpdate();
                                    ribbonSubMenu.ToolTip = dcm.Description;
                                    // Inserting at index keeps menu order equal to the module list
                                    // order that the tags rely on.
                                    ribbonParentMenu.Items.Insert(index, ribbonSubMenu);
                                    ribbonParentMenu.Items.EndUpdate();
                                    ribbonSubMenu.Click += ButSubItemClick;
                                    index++;
                                }
                                group.Items.Add(ribbonParentMenu);
                            }
                            break;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Failures here are only logged. A driver that fails part-way can be left with a
                // group but an incomplete menu.
                ErrorLog.WriteErrorToFile(ex);
            }
        }
        #endregion

        #region Run table functions

        /// <summary>
        /// Adds one run-table group per device name, not per instance. The Contains check on "grp"
        /// + DeviceName keeps a second instance of the same driver from adding a duplicate group.
        /// </summary>
        private void AddActiveDevicesInRuntable()
        {
            var theDriverFinder = DriverFinder.Instance;

            SystemController.ForEach(c =>
            {
                // locate the driver in the configured list
                foreach (DeviceDriverInfo deviceDriver in theDriverFinder.DeviceDriverInfo)
                {
                    if (string.Compare(
                        SystemController.ControllerToGuid(c).ToString(), deviceDriver.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase)
                        == 0)
                    {
                        if (!rbnTabRunTable.Groups.Contains("grp" + deviceDriver.General.DeviceName))
                            AddDeviceInRuntable(deviceDriver, rbnTabRunTable);
                    }
                }
            });
        }

        /// <summary>
        /// This function added the devices to run table based on the runtable image in configuration
        /// </summary>
        /// <param name="driverInfo"></param>
        /// <param name="ribbonTabDirectControl"></param>
        private void AddDeviceInRuntable(DeviceDriverInfo driverInfo,RibbonTab ribbonTabDirectControl)
        {
            // Named by device name only, matching the Contains check in
            // AddActiveDevicesInRuntable. The tab passed in is the run-table tab even though the
            // parameter is named ribbonTabDirectControl.
            RibbonGroup rbnGrpDevice = new RibbonGroup() { Name = "grp" + driverInfo.General.DeviceName };
            ribbonTabDirectControl.Groups.Add(rbnGrpDevice);

            RibbonButton btnDriverInterface = new RibbonButton();
            if (driverInfo.General.DeviceIcon != string.Empty)
            {
                // The run-table icon is only tried when a general DeviceIcon is set. If
                // RuntableIcon's file is absent, the general icon is used, and if neither file
                // exists the button has no image.
                string theIconFileName = driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.Config.RuntableIcon;
                // check for Runtable Image, if not exists use Icon present in the configuration
                if (!File.Exists(theIconFileName))
                    theIconFileName = driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.General.DeviceIcon;
                if (File.Exists(theIconFileName))
                {
                    Bitmap imgDevice = new Bitmap(theIconFileName);
                    btnDriverInterface.SmallImage = (imgDevice);
                }
            }
            btnDriverInterface.Name = "but" + driverInfo.General.DeviceName;
            btnDriverInterface.Click += ButDirectControlClick;
            // The tag is the Guid value itself rather than a string; ButDirectControlClick
            // converts it to text when clicked.
            btnDriverInterface.Tag = driverInfo.General.DeviceGuid;
            btnDriverInterface.TextImageRelation = TextImageRelation.ImageAboveText;

            btnDriverInterface.Text = driverInfo.General.DeviceName;

            rbnGrpDevice.Items.Add(btnDriverInterface);
        }
        
        private void ButDirectControlClick(object sender, EventArgs e)
        {
            // With no subscribers the click does nothing. Otherwise subscribers get the active MDI
            // child as sender, which can be null, and the GUID in upper case, the same form used
            // in the direct-control tags.
            if (DeviceRunTableEvent != null)
            {
                var guidValue = Convert.ToString(((RibbonButton)sender).Tag);
                guidValue = guidValue.ToUpper();
                DeviceRunTableEvent(ActiveMdiChild, guidValue);
            }
        }

        /// <summary>
        /// Add specific devices to the Setup->DirectControl tab
        /// </summary>
        /// <param name="iDevInstance"> the instance # of the driver...</param>
        /// <param name="driverInfo">the info. obj. from the driver</param>
        /// <param name="ribbonTabDirectControl"></param>
        private RibbonGroup AddActiveDevices(int iDevInstance,DeviceDriverInfo driverInfo, RibbonTab ribbonTabDirectControl)
        {
            // Uses the same "DeviceName:n" key as LoadStatusForDevices, so
            // driverDirectControlRibbon and driverStatusRibbon are keyed alike for a device
            // instance.
            string deviceId = driverInfo.General.DeviceName + ":" + iDevInstance.ToString(CultureInfo.InvariantCulture);
            RibbonGroup rbnGrpDevice = new RibbonGroup { Name = "grp" + deviceId };
            ribbonTabDirectControl.Groups.Add(rbnGrpDevice);

            RibbonButton btnDriverInterface = new RibbonButton();
            
            int defaultDcIndex = driverInfo.Config.DefaultDirectControlModuleIndex;
            // A negative default index means the main device button has no tag and no click
            // handler. Otherwise clicking it acts like choosing that module from the menu, through
            // the same "GUID|index" tag format.
            if (defaultDcIndex >= 0)
            {
                btnDriverInterface.Tag = driverInfo.General.DeviceGuid.ToString().ToUpper() + "|" + defaultDcIndex;
                btnDriverInterface.Click += ButSubItemClick;
            }

            if (driverInfo.General.DeviceIcon != string.Empty)
            {
                if (File.Exists(driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.General.DeviceIcon))
                {
                    Bitmap imgDevice = new Bitmap(driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.General.DeviceIcon);
                    btnDriverInterface.SmallImage = (imgDevice);
                }
            }
            btnDriverInterface.Name = "but" + deviceId;

            // Same caption rule as the status buttons: the instance number appears only from 2
            // upward.
            string text = iDevInstance > 1 ? string.Format("{0} {1}", driverInfo.General.DeviceName, iDevInstance.ToString(CultureInfo.InvariantCulture)) : string.Format("{0}", driverInfo.General.DeviceName);
            rbnGrpDevice.Text = text;
            rbnGrpDevice.Items.Add(btnDriverInterface);

            driverDirectControlRibbon.Add(deviceId, rbnGrpDevice);

            return rbnGrpDevice;
        }
        #endregion

        /// <summary>
        /// Opens the shared status dialog and selects the device named by the clicked item's Tag.
        /// If the sender is not a RibbonItem, an empty selection is passed. A null Tag raises an
        /// exception here, which is only logged.
        /// </summary>
        private void ShowStatus(object sender, EventArgs e)
        {
            try
            {
                var selected = string.Empty;
                RibbonItem ri = sender as RibbonItem;
                if (ri != null)
                    selected = ri.Tag.ToString();
                instrumentStatusDialog.Show();
                instrumentStatusDialog.Focus();
                instrumentStatusDialog.SelectStatus(selected);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        /// <summary>
        /// Event handler to receive event of "click" save button in the Ribbon
        /// </summary>
        private void ButSaveRunTableClick(object sender, EventArgs e)
        {
            // Forwards the click to SaveEventRunTable with the active MDI child as sender. Any
            // exception thrown by a subscriber is logged and shown instead of escaping the event
            // handler.
            try
            {
                if (SaveEventRunTable != null)
                    SaveEventRunTable(ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Event handler to receive event of "click" save as button in the Ribbon
        /// </summary>
        private void ButSaveAsRunTableClick(object sender, EventArgs e)
        {
            try
            {
                // Same forwarding pattern as the plain save, raising SaveAsEventRunTable instead.
                if (SaveAsEventRunTable != null)
                    SaveAsEventRunTable(ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        private void ButEditRunTableClick(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no form has subscribed to EditEventRunTable.
                if (EditEventRunTable != null)
                {
                    EditEventRunTable(ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }
    
        private void ButDeleteRunTableClick(object sender, EventArgs e)
        {
            try
            {
                // Subscriber exceptions are logged and shown as a warning, like the other
                // run-table handlers.
                if (DeleteEventRunTable != null)
                {
                    DeleteEventRunTable(ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        private void ButPreviewRunTableClick(object sender, EventArgs e)
        {
            try
            {
                // The event carries the ribbon's EventArgs unchanged.
                if (PreviewRunTableEvent != null)
                {
                    PreviewRunTableEvent(ActiveMdiChild, e);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Rebuilds the project tree from the folders beside the current project. Each folder
        /// becomes a root node, and its "Runtables" subfolder, if any, becomes that node's only
        /// child.
        /// </summary>
        public void GetRunTable()
        {
            try
            {
                // The parent of ".../ProjectRoot/<current project>" is the ProjectRoot folder
                // itself. For example, location "D/" and project "P1" give "D/ProjectRoot/P1",
                // whose parent "D/ProjectRoot" is the folder that gets listed.
                string strDatabaseInformation = Utils.DataBaseLocation() + "ProjectRoot" + Path.DirectorySeparatorChar + Utils.GetCurrentProject();               
                string sCurrProject = Utils.GetCurrentProject();
                string sDefaultDatabaseDirectory = Directory.GetParent(strDatabaseInformation).FullName;

                Font fontStatusTrue = new Font("Tahoma", 8.5f, FontStyle.Bold);
                Font fontStatusFalse = new Font("Tahoma", 8.5f, FontStyle.Regular);

                DirectoryInfo dirInfo = new DirectoryInfo(sDefaultDatabaseDirectory);
                // The folders are listed before the tree is cleared. If ProjectRoot is missing,
                // the exception is only logged and the old tree remains as it was.
                DirectoryInfo[] directoryList = dirInfo.GetDirectories();
                tvRuntable.Nodes.Clear();

                if (directoryList.Length != 0)
                {
                    foreach (DirectoryInfo directory in directoryList)
                    {
                        TreeNode node = new TreeNode();
                        node.Text = directory.Name.ToString(CultureInfo.InvariantCulture);
                        node.Name = directory.Name.ToString(CultureInfo.InvariantCulture);
                        node.ImageIndex = 0;
                        // Only the current project's node is shown in bold; the comparison is
                        // ordinal after trimming both names.
                        if (string.CompareOrdinal(sCurrProject.Trim(), node.Name.Trim()) == 0)
                        {
                            node.NodeFont = fontStatusTrue;
                        }
                        else
                        {
                            node.NodeFont = fontStatusFalse;
                        }
                        tvRuntable.Nodes.Add(node);

                        string runTableFolder = sDefaultDatabaseDirectory + Path.DirectorySeparatorChar + directory.Name.ToString(CultureInfo.InvariantCulture);
                        DirectoryInfo dirInfoFolder = new DirectoryInfo(runTableFolder);
                        DirectoryInfo[] directoryListInner = dirInfoFolder.GetDirectories();

                        foreach (var innerDir in directoryListInner)
                        {
                            // Subfolders other than "Runtables", matched in any case, are skipped.
                            // The child node keeps the folder's actual spelling.
                            if (string.Compare("Runtables", innerDir.Name, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                continue;
                            }

                            TreeNode innerNode = new TreeNode();
                            innerNode.Text = innerDir.Name.ToString(CultureInfo.InvariantCulture);
                            innerNode.Name = innerDir.Name.ToString(CultureInfo.InvariantCulture);
                            innerNode.NodeFont = fontStatusFalse;
                            // Finds the parent node again by key, which is the folder name set as
                            // node.Name above.
                            tvRuntable.Nodes[directory.Name.ToString(CultureInfo.InvariantCulture)].Nodes.Add(innerNode);
                        }
                        tvRuntable.ImageList = imgListProject;
                        tvRuntable.ImageIndex = 0;
                    }

                    // If the current project has a folder, its node is expanded and selected so it
                    // is visible on load.
                    if (tvRuntable.Nodes.ContainsKey(sCurrProject))
                    {
                        tvRuntable.Nodes[sCurrProject].Expand();
                        tvRuntable.SelectedNode = tvRuntable.Nodes[sCurrProject];

                    }
                }
                else
                {
                    // Reached when ProjectRoot exists but contains no project folders.
                    SHMessageBox.Show("Project not found;  please create new project.", FormFactory.PrjName,SHMessageBox.MessageBoxButtons.OK,SHMessageBox.MessageBoxIcons.Error);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
        }

        private void TvRuntableNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // FormFactory supplies the run-table viewer, which is then pointed at the clicked
            // project. A child node means the "Runtables" subfolder of its parent project, while a
            // root node means the project folder itself.
            thefrmViewRunTable = (frmViewRunTable)FormFactory.ShowForms("frmViewRunTable", this);
            string selectedText = e.Node.Text.ToString(CultureInfo.InvariantCulture);
            if (e.Node.Parent != null)
            {
                string parentText = e.Node.Parent.Text.ToString(CultureInfo.InvariantCulture);
                thefrmViewRunTable.ProjectName = parentText;
                thefrmViewRunTable.ProjectSubfolder = "Runtables";
            }
            else
            {
                thefrmViewRunTable.ProjectName = selectedText;
                thefrmViewRunTable.ProjectSubfolder = "";
            }
            thefrmViewRunTable.Focus();
            // Run tables of any project other than the current one are shown with the controls
            // locked.
            if (thefrmViewRunTable.ProjectName.Trim() != Utils.GetCurrentProject())
            {
                LockRuntableViewControls(this, true, true);
            }
            else
            {
                LockRuntableViewControls(this, false, false);
            }

            // A grid with at most one row has no data rows beyond a single header row. In that
            // case the controls are locked and edit, delete and open are disabled whichever
            // project was chosen.
            if (thefrmViewRunTable.flxgrdProjectDetails.Rows.Count <= 1)
            {
                LockRuntableViewControls(this, true, true);
                rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butEditRunTable"].Enabled = false;
                rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butDeleteRunTable"].Enabled = false;
                rbnCoreMain.Tabs["rbnTabRunTable"].Groups["rbnGrpRunTableNew"].Items["butOpen"].Enabled = false;                
            }
        }

        /// <summary>
        /// Event handler to receive event of view queue button under Queue tab.
        /// </summary>
        private void ButViewQueueClick(object sender, EventArgs e)
        {
            ChkAndShowQueueForms();
        }

        /// <summary>
        /// Method to check whether Queue form opened or not: If not will open frmQueue
        /// </summary>
        private void ChkAndShowQueueForms()
        {
            // Looks for an existing queue form by its Name, so at most one is opened from here.
            bool isFormExists = false;
            foreach (Form frmMDIChildForm in MdiChildren)
            {
                if (frmMDIChildForm.Name == "frmQueue")
                {
                    var frmChildForm = frmMDIChildForm as frmQueue;
                    if (frmChildForm != null)
                    {
                        frmChildForm.Visible = true;
                        frmChildForm.WindowState = FormWindowState.Normal;
                        frmChildForm.Focus();
                    }
                    // A child named "frmQueue" counts as existing even if it is not a frmQueue, so
                    // no second form is created in that case.
                    isFormExists = true;
                    break;
                }
            }
            if (!isFormExists)
            {
                // Only reached when no MDI child has that name.
                frmQueue frmQueue = (frmQueue)FormFactory.ShowForms("frmQueue", this);
                frmQueue.Show();
            }
        }

        private void ButRuntableImportClick(object sender, EventArgs e)
        {
            frmImportRuntableMapping frmImportRTMapping = null;
			try
			{
				// An already open run-table form is reused as it stands, with its current grid.
				// Only a newly opened one is put into the new, empty import state.
				frmRunTable frmRunTable = Application.OpenForms["frmRunTable"] as frmRunTable;
				if (frmRunTable == null)
				{
					frmRunTable = FormFactory.ShowForms("frmRunTable", this) as frmRunTable;	// open the runtableview here - while switching on the new state flags..
					// If the factory returns something other than a frmRunTable, the import is
					// abandoned; the finally block still runs with nothing to dispose.
					if (frmRunTable == null) return;
					frmRunTable.EditFileName = string.Empty;
					frmRunTable.FromImport = true;
					frmRunTable.SetNewState();
					frmRunTable.Focus();
				}

				// The mapping dialog works directly on the run-table form's grid and shared
				// helper. Sample and plate positions are filled in before the dialog opens so it
				// can offer them.
				frmImportRTMapping = new frmImportRuntableMapping();
				frmImportRTMapping.FlxgrdRuntable = frmRunTable.flxgrdRuntable;
				frmImportRTMapping.TheRunTableCommonFunctions = frmRunTable.TheRunTableCommonFunctions;
				frmImportRTMapping.TheRunTableCommonFunctions.PopulateSampleAndPlatePositions();
				frmImportRTMapping.ShowDialog();

				// Raised after the modal dialog closes, whatever button closed it.
				if (ImportRunTableEvent != null)
					ImportRunTableEvent(ActiveMdiChild, e);
			}
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        	finally
        	{
          		// A form shown with ShowDialog is not disposed when it closes, so it is disposed
          		// here on every path.
          		if (frmImportRTMapping != null) frmImportRTMapping.Dispose();
			}
        }

        private void ButRuntableExportClick(object sender, EventArgs e)
        {
            try
            {
                // Passes export to whichever form subscribed, with the active MDI child as sender.
                if (ExportRunTableEvent != null)
                    ExportRunTableEvent(ActiveMdiChild, e);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Returns true if start queue enabled
        /// </summary>
        public bool IsStartQueueEnabled
        {
            // Reflects the current Enabled state of the Start button, so it changes whenever that
            // button is enabled or disabled.
            get { return butStart.Enabled; }
        }
}
}
