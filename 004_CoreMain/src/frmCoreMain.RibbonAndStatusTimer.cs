/*
 * Routes the main window's ribbon clicks and polls every device for status. Most buttons raise a
 * form event with the active MDI child as sender. With no subscriber, the queue buttons instead
 * toggle their own enabled states and the queue flags. Direct control buttons find a controller
 * from the button's Tag and group name, load a UserControl from the controller's assembly and open
 * a dialog for it. controllerDcForm keeps one dialog per controller. Each per-device timer reads
 * the controller's status XML, runs a pending Initialize, stores the status in the controller row
 * under CtrlSyncObj, colours ribbon items on error, forwards Sync requests to other controllers,
 * and retunes its interval, with a shorter cadence while that device's direct control dialog is
 * open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.Globalization;

using C1.Win.C1Ribbon;
using BusinessLayer;
using CoreMain.InterfaceDefinitions;
using CustomUIControls;
using SplashScreenSpace;

namespace CoreMain
{
	public partial class frmCoreMain : CoreMain.Controls.SHForms
	{      
		#region Control events

		/// <summary>
		/// With a subscriber, the subscriber owns the whole start and nothing changes here. Without
		/// one, this handler sets the running layout and FlgIsQueueRunning itself, and locks the
		/// direct control tab while the queue runs.
		/// </summary>
		private void ButStartClick(Object sender, EventArgs e)
		{
			try
			{
				if (StartQueueEvent != null)
				{
					StartQueueEvent(ActiveMdiChild, e);
				}
				else
				{
					butStart.Enabled = false;
					butAbort.Enabled = true;
					butPause.Enabled = true;
					butStop.Enabled = true;
					FlgIsQueueRunning = true;
					rbnTabDirectControl.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				// Exceptions from subscribers are logged and shown here rather than escaping the
				// click handler; the other try/catch handlers below follow the same pattern.
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		/// <summary>
		/// Same dispatch as ButStartClick. The local fallback returns the buttons to the idle
		/// layout, where only Start is enabled.
		/// </summary>
		private void ButStopClick(Object sender, EventArgs e)
		{
			try
			{
                if (StopQueueEvent != null)
				{
					StopQueueEvent(ActiveMdiChild, e);
				}
                else
                {
                    butStart.Enabled = true; 
                    butPause.Enabled = false; 
                    butAbort.Enabled = false; 
                    butStop.Enabled = false;
                    // Stop mode is set and running is cleared, so the direct control tab can be
                    // used again.
                    isQueueInStopMode = true; 
                    isQueueRunning = false;
					rbnTabDirectControl.Enabled = true;
                }
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}
		
		/// <summary>
		/// Unlike the stop fallback, pause keeps Abort enabled next to Start, so a paused queue can
		/// still be aborted or resumed.
		/// </summary>
		private void ButPauseClick(Object sender, EventArgs e)
		{
			try
			{
                if (PauseQueueEvent != null)
				{
					PauseQueueEvent(ActiveMdiChild, e);
				}
                else
                {
                    butPause.Enabled = false;
                    butStop.Enabled = false;
                    butStart.Enabled = true;
                    butAbort.Enabled = true;
                    isQueueInPauseMode = true;
                    isQueueRunning = false;
					rbnTabDirectControl.Enabled = true;
                }
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}
		
		/// <summary>
		/// Same layout as the stop fallback, but it records abort mode instead of stop mode.
		/// </summary>
		private void ButAbortClick(Object sender, EventArgs e)
		{
			try
			{
                if (AbortQueueEvent != null)
				{
					AbortQueueEvent(ActiveMdiChild, e);
				}
                else
                {
                    butStart.Enabled = true; 
                    butPause.Enabled = false; 
                    butStop.Enabled = false; 
                    butAbort.Enabled = false;
                    isQueueInAbortMode = true;
                    isQueueRunning = false;
					rbnTabDirectControl.Enabled = true;
                }
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

        /// <summary>
        /// Up and Down have no try/catch, so an exception from a subscriber propagates out of the
        /// click handler.
        /// </summary>
        private void ButUpClick(Object sender, EventArgs e)
        {

            if (UpEventQueue != null) UpEventQueue(ActiveMdiChild, e);
        }

        private void ButDownClick(Object sender, EventArgs e)
        {
            if (DownEventQueue != null) DownEventQueue(ActiveMdiChild, e);
        }
     

		/// <summary>
		/// The button Tag holds "guid|moduleIndex"; for example "…|2" selects the third
		/// DirectControlModules entry of the driver with that GUID. A Tag without '|' leaves guid
		/// empty, so no driver matches and the "Could not find" exception below is shown.
		/// </summary>
		private void ButSubItemClick(Object sender, EventArgs e)
        {
            try
            {
                IController controller = null;
                var button = (RibbonButton)sender;
                var data = button.Tag.ToString().Split('|');
                string guid = string.Empty;
                int dmIndex = -1;
                string name = string.Empty;
                string deviceName = string.Empty;
                string className = string.Empty;
                string dmPath = string.Empty;
                string instance = string.Empty;

                if (data.Length > 1)
                {
                    guid = data[0];
                    // Int32.TryParse sets dmIndex to 0 when the text is not a number, so a
                    // malformed index opens the first module.
                    Int32.TryParse(data[1], out dmIndex);
                }
                DriverFinder df = DriverFinder.Instance;
                foreach (DeviceDriverInfo t in df.DeviceDriverInfo)
                {
                    // The driver GUID is compared case-insensitively with the Tag text.
                    if (string.Compare(t.General.DeviceGuid.ToString(), guid, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // An index past the end of DirectControlModules throws, and the catch
                        // below reports it.
                        className = t.Config.DirectControlModules[dmIndex].ClassName;
                        name = t.Config.DirectControlModules[dmIndex].Name;
                        if (SystemController.HasDeviceControllers())
                        {
                            // The group name must have exactly two ':'-separated parts, with the
                            // instance last; for example "Pump:2" gives instance "2". Any other
                            // shape skips this driver and the loop goes on.
                            string[] dGroup = button.Group.Name.Split(':');
                            if (dGroup.Length == 2)
                            {
                                instance = dGroup[1];
                                deviceName = t.General.DeviceName;
                                // rows[0] is read directly, so when no row matches the
                                // IndexOutOfRangeException lands in the catch below and is shown
                                // as a message.
                                DataRow[] rows = SystemController.Controllers.Select(String.Concat("DeviceInstance='", instance, "' AND DeviceName='", deviceName, "'"));
                                controller = (IController)rows[0]["DeviceController"];
                                break;
                            }
                        }
                    }
                }
                if (controller == null) throw new Exception("Could not find direct control controller");
                // A second dialog for the same controller is refused. The entry is removed again
                // in ThefrmDirectControlDialogFormClosed.
                if (controllerDcForm.ContainsKey(controller))
                {
                    SHMessageBox.Show(this, "Only 1 direct control window per driver allowed", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    return;
                }
                // ClassName is resolved in the controller's own assembly, so the direct control
                // class must ship with the driver that implements the controller.
                Assembly assembly = Assembly.GetAssembly(controller.GetType());
                // Load the type
                var type = assembly.GetType(className);
                if (type == null) throw new TypeLoadException("Type '" + className + "' Could not be obtained from " + Path.GetFileName(dmPath) + ".");
                // CreateInstance needs a public parameterless constructor. The type must derive
                // from UserControl and implement IDirectControl, and each failed check gives its
                // own message.
                UserControl uc = Activator.CreateInstance(type) as UserControl;
                if (uc == null) throw new Exception("Could not create direct control instance");
                var idirectControl = uc as IDirectControl;
                if (idirectControl == null) throw new TypeLoadException("Type '" + className + "' has no implementation for IDirectControl.");
                // When CanOpen returns false the method returns quietly: no message and no
                // dictionary entry.
                if (!idirectControl.CanOpen()) return;
                int number;
                // The instance shows in the title only above 1. For deviceName "Pump", instance
                // "2" and module "Manual" the title is "Pump 2 - Manual"; for instance "1", or an
                // instance that is not a number, it is "Pump - Manual".
                if (!Int32.TryParse(instance, out number)) number = 1;
                var frm = new frmDirectControlDialog { Text = number > 1 ? string.Format("{0} {1} - {2}", deviceName, instance, name) : string.Format("{0} - {1}", deviceName, name), TheIDirectControl = idirectControl, TheIController = controller };
                // The close handler and dictionary entry are set before showing. ShowDialog
                // blocks, and TheTimerTick looks up controllerDcForm to push status into the open
                // dialog.
                frm.FormClosed += ThefrmDirectControlDialogFormClosed;
                controllerDcForm.Add(controller, frm);
                // With disableSingleDc set, the dialog is modeless, so dialogs for different
                // controllers can be open together; otherwise it is modal.
                if (disableSingleDc) frm.Show();
                else frm.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }
        /// <summary>
        /// Removing the entry lets the controller's dialog be opened again. It also makes
        /// TheTimerTick stop feeding it status and go back to ControllerStatusRequestInterval.
        /// </summary>
        private void ThefrmDirectControlDialogFormClosed(object sender, FormClosedEventArgs e)
        {
            var frm = sender as frmDirectControlDialog;
            if (frm != null)
            {
                IController controller = frm.TheIController;
                if (controllerDcForm.ContainsKey(controller)) controllerDcForm.Remove(controller);
            }
        }
		private void ButErrorViewerClick(Object sender, EventArgs e)
		{
			try
			{				
				var frmErrorViewer = new frmErrorViewer
				{
					MaximizeBox = false,
					StartPosition = FormStartPosition.CenterParent
				};
				frmErrorViewer.ShowDialog();
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);}
		}

        private void ButPerformanceCounterClick(Object sender, EventArgs e)
		{
			try
			{				
				var frmPerfCounter = new frmPerformanceCounter
				{
					MaximizeBox = false,
					StartPosition = FormStartPosition.CenterParent
				};
				frmPerfCounter.ShowDialog();
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		/// <summary>
		/// No try/catch here, so a subscriber's exception is not logged by this handler.
		/// </summary>
		private void ButPrintRunTableClick(Object sender, EventArgs e)
		{
			if (PrintRunTable != null)
				PrintRunTable(ActiveMdiChild, e);
		}

		private void ButAddSamplesClick(Object sender, EventArgs e)
		{
			try
			{
				if (AddSamplesEventInRuntable != null)
					AddSamplesEventInRuntable(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void ButSelectVialClick(Object sender, EventArgs e)
		{
			try
			{
				if (SelectVialEvent != null)
					SelectVialEvent(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void ButSubmitClick(Object sender, EventArgs e)
		{
			try
			{
				if (SubmitRuntable != null)
					SubmitRuntable(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		/// <summary>
		/// GetNumberOfSamplers runs outside the try, so an exception from it is not caught by this
		/// handler. With no autosampler configured, the open dialog is never shown.
		/// </summary>
		private void ButOpenClick(Object sender, EventArgs e)
		{
            int sampleNumber = GeneralFunctions.GetNumberOfSamplers();

            if (sampleNumber == 0)
            {
                SHMessageBox.Show("The system configuration does not contain an autosampler. Therefore, runtables cannot be opened", "Warning", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                return;
            }

		    try
			{
				
				var frmOpenRuntableForm = new frmOpenRuntableDialog();
				frmOpenRuntableForm.ShowDialog();
				// This runs whatever the dialog result. When FormFactory returns a run table form,
				// it is focused and the main title becomes "RuntableName - PrjName".
				var frm = FormFactory.ShowForms("frmRunTable", this) as frmRunTable;

				if (frm != null)
				{
					frm.Focus();
					Instance.Text = frm.RuntableName + " - " + FormFactory.PrjName;
				} 
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}		
		
		private void ButOpenResultFileClick(Object sender, EventArgs e)
		{
			try
			{
				var frmOpenResultFileDialog = new frmOpenResultFileDialog();
				frmOpenResultFileDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);;
			}
		}

		private void RbnBtnContentClick(Object sender, EventArgs e)
		{
			try
			{
				Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.Content);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void RbnBtnAboutClick(Object sender, EventArgs e)
		{
			// The using block disposes the About form once its modal loop ends.
			using (var frmAbout = new FrmAboutUs())
			{
				try
				{
					frmAbout.ShowDialog();
				}
				catch (Exception ex)
				{
					ErrorLog.WriteErrorToFile(ex);
					CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
				}
			}
		}
		
		private void ButCreateProjectClick(Object sender, EventArgs e)
		{
			try
			{
				// frmViewProjects is shown before the event is raised. The event passes
				// ActiveMdiChild as sender, so the sender is whatever child is active after the
				// show.
				FormFactory.ShowForms("frmViewProjects", this);

				if (CreateNewProject != null)
					CreateNewProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void ButOpenProject1Click(Object sender, EventArgs e)
		{
			try
			{
				if (OpenProject != null)
					OpenProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void ButSaveAsClick(Object sender, EventArgs e)
		{
			try
			{
				if (SaveAsProject != null)
					SaveAsProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void ButEditClick(Object sender, EventArgs e)
		{
			try
			{
				if (EditProject != null)
					EditProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void ButDeleteClick(Object sender, EventArgs e)
		{
			try
			{
				if (DeleteProject != null)
					DeleteProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}


		private void ButCopyClick(Object sender, EventArgs e)
		{
			try
			{
				if (CopyMethodFromProject != null)
				    CopyMethodFromProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}

		}

		private void ButPasteClick(Object sender, EventArgs e)
		{
			try
			{
				if (PasteMethodToProject != null)
					PasteMethodToProject(ActiveMdiChild, e);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
				CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}
		#endregion
	    #region Timer event
	    #region Timer List
	    /// <summary>
	    /// Runs the tick handler once, in turn, for every timer in timerList, with null event args.
	    /// This refreshes all device statuses without waiting for the next tick.
	    /// </summary>
	    public void CompleteStatusUpdate()
	    {
	        timerList.ForEach(t => TheTimerTick(t, null));
	    }
	    #endregion
	    /// <summary>
	    /// One timer per device instance; the Tag "DeviceName:Instance" picks the controller row.
	    /// Errors are only logged, so a failing device does not raise a message box on every tick.
	    /// </summary>
	    private void TheTimerTick(Object sender, EventArgs e)
		{
			try
			{
				// A sender that is not a WinForms Timer makes the cast throw, and the outer catch
				// logs it.
				var theTimer = (System.Windows.Forms.Timer)sender;
				if (IsDisposed) return;
                if (SystemController.HasDeviceControllers() == false) return;
                // For example, Tag "Pump:1" selects the row with DeviceName Pump and
                // DeviceInstance 1. Any Tag without exactly one ':' is ignored.
                var words = theTimer.Tag.ToString().Split(':');

			    if (words.Length != 2) return;
			    var name = words[0];
			    var instance = words[1];
			    DataRow[] rows = SystemController.Controllers.Select(String.Concat("DeviceInstance='", instance, "' AND DeviceName='", words[0], "'"));
			    if (rows.Length == 0) return;
			    var controller = rows[0]["DeviceController"] as IController;
			    if (controller == null) return;
			    // The 'as bool?' cast gives null for DBNull or a non-bool value, and then
			    // Initialize is skipped.
			    var mustExecuteInit = rows[0]["MustExecuteInit"] as bool?;
			    // A DeviceGuid that does not parse makes Guid.Parse throw, so that tick ends in
			    // the outer catch.
			    var deviceGuid = Guid.Parse(rows[0]["DeviceGuid"].ToString());
			    
			    // Verify if system should execute controller.Initialize method
				if (mustExecuteInit.HasValue && mustExecuteInit.Value)
				{
					int controllerCount = SystemController.ControllerCountByDeviceGuid(deviceGuid);
					string configuration = Utils.GetActivatedConfig();
					// The device section is read from the activated configuration's ".sysconf"
					// file. The number of controllers sharing this GUID is passed as an
					// invariant-culture string.
					string deviceConfiguration = Utils.GetDeviceConfiguration(deviceGuid, configuration + ".sysconf", controllerCount.ToString(CultureInfo.InvariantCulture));
					controller.Initialize(deviceConfiguration);
					// Clearing the flag under the lock makes Initialize run once, until something
					// sets MustExecuteInit again.
					lock (CtrlSyncObj) rows[0]["MustExecuteInit"] = false;
				}


				var status = controller.GetStatus;
				var frmQueue = MdiChildren.FirstOrDefault(f => f.Name == "frmQueue") as frmQueue;  

                string currentStatus;
                // GetTheDeviceStatus can show a modal message box on bad XML, and a modal box
                // keeps the message loop running. While the timer is disabled, it cannot tick and
                // re-enter this handler. The finally block restores the earlier Enabled state even
                // when parsing throws.
                bool timerWasEnabled = theTimer.Enabled;
                theTimer.Enabled = false;
                try
                {
                    currentStatus = GetTheDeviceStatus(status);
                }
                finally
                {
                    theTimer.Enabled = timerWasEnabled;
                }
                // Status is copied into the error log table only while the queue form is open and
                // the status contains neither "idle" nor "init", compared in lower case.
                if (frmQueue != null)
                {
                    if (!(currentStatus.ToLower().Contains("idle")) && !currentStatus.ToLower().Contains("init"))
                    {
                        GetErrorLogInToTable(status, name);
                    }   
                }
				
				bool isErrorStatus = false;
                string errorDescription = string.Empty;
                // Idle or init clears LastError, so the next error is reported again. Idle and
                // init are tested first, so a status containing both "idle" and "error" counts as
                // idle.
                if (currentStatus.ToLower().Contains("idle") || currentStatus.ToLower().Contains("init"))
                {
                    lock (CtrlSyncObj) rows[0]["LastError"] = string.Empty;
                }
                else if (currentStatus.ToLower().Contains("error"))
                {
                    isErrorStatus = true;
                    string prevErrorMsg = (rows[0]["LastError"] != null) ? rows[0]["LastError"].ToString() : string.Empty; 
                    // The error dialog appears only when the ErrorDescription text differs from
                    // the stored LastError, and LastError stores that description. An error
                    // reported on several ticks in a row is therefore shown once.
                    if (String.Compare(prevErrorMsg, status, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        var tempXmlDoc = new XmlDocument();
                        try
                        {
                            tempXmlDoc.LoadXml(status);
                        }
                        catch (XmlException)
                        {
                            // When the status XML is bad, the splash screen is closed, pending
                            // messages are pumped so it goes away, the raw XML is shown, and the
                            // exception is rethrown. The outer catch logs it, so the ribbon
                            // colour, stored status and interval are not updated on that tick.
                            SplashScreen.CloseSplashScreen();
                            Application.DoEvents();
                            SHMessageBox.Show("Error while checking the status XML wether an error occurred. The XML was:" + Environment.NewLine + status, "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                            throw;
                        }
                        
                        var errorDescriptionNode = tempXmlDoc.SelectSingleNode("//ErrorDescription");
                        errorDescription = (errorDescriptionNode == null) ? string.Empty : errorDescriptionNode.InnerText;
                        if (String.Compare(prevErrorMsg, errorDescription, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            lock (CtrlSyncObj) rows[0]["LastError"] = errorDescription;
                            ShowDeviceErrorForm(status, Convert.ToString(rows[0]["DeviceName"]));
                        }
                    }
                }
				
				// Rebuilds the Tag key to find this device's ribbon items. An error turns them red
				// and puts the description in the tooltip; otherwise both are reset, with an empty
				// tooltip.
				var ribbonName = name + ":" + instance.ToString(CultureInfo.InvariantCulture);
                Color ribbonColor = (isErrorStatus) ? Color.Red : Color.Transparent;

                if (driverStatusRibbon.ContainsKey(ribbonName))
				{
                    driverStatusRibbon[ribbonName].ForeColorInner = ribbonColor;
                    driverStatusRibbon[ribbonName].ToolTip = errorDescription;
				}
                if (driverDirectControlRibbon.ContainsKey(ribbonName))
                {
                    driverDirectControlRibbon[ribbonName].ForeColorOuter = ribbonColor;
                }
				
				// Any status containing "Sync" (case-sensitive) is forwarded. SyncDevices rethrows
				// its errors, so a failed sync also skips the status write below.
				if (status.Contains("Sync"))
				{
					SyncDevices(status, rows[0]);
				}

                // Every write to the row is made under CtrlSyncObj, so that the queue's worker, which
                // reads DeviceStatus under the same lock, never sees it half set: a write to any
                // column replaces the row's record, and a read during it may find the status empty.
                lock (CtrlSyncObj)
                {
                    rows[0]["DeviceStatus"] = status;    
                }

                // The interval changes only for a non-empty status. While this controller's direct
                // control dialog is open, the status is pushed to it and
                // DirectControlStatusRequestInterval is used; otherwise
                // ControllerStatusRequestInterval is used.
                if (!string.IsNullOrEmpty(status)) 
                {
                    // The driver lookup is given the GUID in upper case.
                    DeviceDriverInfo ddi = DriverFinder.Instance.GuidToDeviceDriverInfo(deviceGuid.ToString().ToUpper());
                    // Update direct control dialog
                    if (controllerDcForm.ContainsKey(controller))
                    {
                        frmDirectControlDialog frmDcc = controllerDcForm[controller];
                        IDirectControl idirectControl = frmDcc.TheIDirectControl;
                        idirectControl.SetStatus(status);
                        theTimer.Interval = Convert.ToInt32(ddi.Config.DirectControlStatusRequestInterval);
                    }
                    else
                    {
                        theTimer.Interval = ddi.Config.ControllerStatusRequestInterval;
                    }
                }
				
				// Runs last. UpdateStatus ignores an empty status.
				UpdateStatus(status, words[0], instance);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteErrorToFile(ex);
			}
		}

		/// <summary>
		/// Returns the text of the first DeviceStatus element anywhere in the XML. For example,
		/// "&lt;S&gt;&lt;DeviceStatus&gt;Idle&lt;/DeviceStatus&gt;&lt;/S&gt;" gives "Idle". Empty
		/// input returns empty without parsing, and XML without that element also gives empty.
		/// </summary>
		private static string GetTheDeviceStatus(string strFillStatusOfDevice)
		{
            if (strFillStatusOfDevice == string.Empty) return string.Empty;

            var xmlDoc = new XmlDocument();
	        try
	        {
                xmlDoc.LoadXml(strFillStatusOfDevice);
            }
	        catch (XmlException)
	        {
                SplashScreen.CloseSplashScreen();
                Application.DoEvents();
                SHMessageBox.Show("Error while processing the status XML (checking device status). The XML was:" + Environment.NewLine + strFillStatusOfDevice, "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                throw;
	        }
            var deviceStatusNode = xmlDoc.SelectSingleNode("//DeviceStatus");
            return (deviceStatusNode != null) ? deviceStatusNode.InnerText : string.Empty;
		}

		/// <summary>
		/// Target decides who receives SyncData. Its inner XML is tested in this order: exactly
		/// "All" (any case), then containing Guid, then DeviceName or Name, then DeviceType or
		/// Type. Only the first branch that matches runs, and each recipient gets the GetSyncData
		/// envelope naming drSource as the source.
		/// </summary>
		private void SyncDevices(string currentStatus, DataRow drSource)
		{
			try
			{
				var doc = new XmlDocument();
				if (currentStatus != String.Empty)
				{
					doc.InnerXml = currentStatus;
					var targetNode = doc.SelectSingleNode("//Target");
					if (targetNode != null)
					{
						// InnerXml must equal "All" in full, ignoring case; text merely containing
						// "All" falls through to the other branches.
						if (string.Compare(targetNode.InnerXml, "All", StringComparison.OrdinalIgnoreCase) == 0)
						{
							var syncDataNode = doc.SelectSingleNode("//SyncData");
							if (syncDataNode != null)
							{
								string syncData = syncDataNode.InnerText;
								SystemController.ForEach(c =>
											{
												string content = GetSyncData(syncData, drSource);
												c.Sync(content);
											});
							}
						}
						else if (targetNode.InnerXml.Contains("Guid") || targetNode.InnerXml.Contains("guid"))
						{
							// An XPath starting with "//" searches the whole document even when
							// called on targetNode. Guid elements outside Target therefore count
							// too.
							string syncNodeText = "//Guid";
							// SelectNodes with an XPath returns an empty list when nothing
							// matches, so an empty list also falls back to the lowercase name.
							var nodeList = targetNode.SelectNodes(syncNodeText);
							if (nodeList == null || nodeList.Count == 0)
							{
								syncNodeText = "//guid";
								nodeList = targetNode.SelectNodes(syncNodeText);
							}
							if (nodeList != null)
							{
								foreach (XmlNode node in nodeList)
								{
									// Listed GUIDs are uppercased before matching DeviceGuid.
									// Every row with that GUID, for example each instance of one
									// driver, gets the sync content.
									DataRow[] rows = SystemController.Controllers.Select(String.Concat("DeviceGuid='", node.InnerText.ToUpper(), "'"));
									if (rows.Length < 1) continue;
									var syncDataNode = doc.SelectSingleNode("//SyncData");
									if (syncDataNode != null)
									{
										string syncData = syncDataNode.InnerText;
										foreach (DataRow row in rows)
										{
											var c = row["DeviceController"] as IController;
											if (c != null)
											{
												string content = GetSyncData(syncData, drSource);
												c.Sync(content);
											}
										}
									}
								}
							}
						}
						else if (targetNode.InnerXml.Contains("DeviceName") || targetNode.InnerXml.Contains("Name"))
						{
							string syncNodeText = "//DeviceName";
							var nodeList = targetNode.SelectNodes(syncNodeText);
							if (nodeList == null || nodeList.Count == 0)
							{
								syncNodeText = "//Name";
								nodeList = targetNode.SelectNodes(syncNodeText);
							}
							if (nodeList != null)
							{
								foreach (XmlNode node in nodeList)
								{
									// Names are matched as written; no case folding is applied
									// here.
									DataRow[] rows = SystemController.Controllers.Select(String.Concat("DeviceName='", node.InnerText, "'"));
									if (rows.Length < 1) continue;
									var syncDataNode = doc.SelectSingleNode("//SyncData");
									if (syncDataNode != null)
									{
										string syncData = syncDataNode.InnerText;
										foreach (DataRow row in rows)
										{
											var c = row["DeviceController"] as IController;
											if (c != null)
											{
												string content = GetSyncData(syncData, drSource);
												c.Sync(content);
											}
										}
									}
								}
							}
						}
						else if (targetNode.InnerXml.Contains("DeviceType") || targetNode.InnerXml.Contains("Type"))
						{
							string syncNodeText = "//DeviceType";
							var nodeList = targetNode.SelectNodes(syncNodeText);
							if (nodeList == null || nodeList.Count == 0)
							{
								syncNodeText = "//Type";
								nodeList = targetNode.SelectNodes(syncNodeText);
							}
							if (nodeList != null)
							{
								foreach (XmlNode node in nodeList)
								{
									// Device types are matched as written, and every controller
									// row of that type receives the content.
									DataRow[] rows = SystemController.Controllers.Select(String.Concat("DeviceType='", node.InnerText, "'"));
									if (rows.Length < 1) continue;
									var syncDataNode = doc.SelectSingleNode("//SyncData");
									if (syncDataNode != null)
									{
										string syncData = syncDataNode.InnerText;
										foreach (DataRow row in rows)
										{
											var c = row["DeviceController"] as IController;
											if (c != null)
											{
												string content = GetSyncData(syncData, drSource);
												c.Sync(content);
											}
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
				// The error is logged and rethrown, so TheTimerTick's catch logs it a second time.
				ErrorLog.WriteErrorToFile(ex);
			    throw;
			}
		}

		/// <summary>
		/// Builds '&lt;?xml
		/// version="1.0"?&gt;&lt;Sync&gt;&lt;SyncData&gt;…&lt;/SyncData&gt;&lt;Source&gt;&lt;Guid&gt;…&lt;/Guid&gt;&lt;DeviceType&gt;…&lt;/DeviceType&gt;&lt;DeviceName&gt;…&lt;/DeviceName&gt;&lt;/Source&gt;&lt;/Sync&gt;'.
		/// The empty encoding and standalone arguments leave those attributes out of the
		/// declaration.
		/// </summary>
		private string GetSyncData(string syncData, DataRow drSource)
		{
			var doc = new XmlDocument();
			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
			doc.AppendChild(xmldecl);
			XmlElement rootElement = doc.CreateElement("Sync");
			doc.AppendChild(rootElement);
			var syncDataElement = doc.CreateElement("SyncData");
			// syncData goes in through InnerText, so any markup characters in it are escaped and
			// reach the receiver as plain text.
			syncDataElement.InnerText = syncData;
			rootElement.AppendChild(syncDataElement);
			var sourceElement = doc.CreateElement("Source");
			var guidElement = doc.CreateElement("Guid");
			// The source GUID is written in upper case, which matches the form the Guid branch of
			// SyncDevices looks up.
			guidElement.InnerText = drSource["DeviceGuid"].ToString().ToUpper();
			sourceElement.AppendChild(guidElement);
			var typeElement = doc.CreateElement("DeviceType");
			typeElement.InnerText = drSource["DeviceType"].ToString();
			sourceElement.AppendChild(typeElement);
			var nameElement = doc.CreateElement("DeviceName");
			nameElement.InnerText = drSource["DeviceName"].ToString();
			sourceElement.AppendChild(nameElement);
			rootElement.AppendChild(sourceElement);
			return doc.InnerXml;
		}

		/// <summary>
		/// Forwards a non-empty status to the instrument status dialog's device tabs. On failure,
		/// the error is logged, the splash screen is closed so it cannot hide the message, and the
		/// message is shown.
		/// </summary>
		private void UpdateStatus(string statusinfo, string deviceName, string deviceInstance)
		{
			try
			{
				if (statusinfo != string.Empty)
                    instrumentStatusDialog.UpdateStatusInDeviceTabs(deviceName, deviceInstance, statusinfo);
			}
			catch (Exception e)
			{
				ErrorLog.WriteErrorToFile(e);
				SplashScreen.CloseSplashScreen();
				Application.DoEvents();
				CustomUIControls.SHMessageBox.Show(e.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK, CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
			}
		}
		#endregion
    }
}
