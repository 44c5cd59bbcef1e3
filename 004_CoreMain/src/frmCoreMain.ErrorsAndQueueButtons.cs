/*
 * Handles the main window's error tree clicks, shows a pop-up for a device error and collects
 * device log entries, all from status XML. It also switches the run and direct-control ribbon
 * buttons on and off, saves the window's state and position when it closes, and disposes designer
 * components. The error-tree handlers mostly forward the event to subscribers, using the active
 * MDI child as the sender. Device log rows go into a table shared under ResultFileLogSync.
 * SetColumnsInErrLog creates that table, and GetErrorLogInToTable fills it.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using CoreMain.Controls;
using CustomUIControls;
using Interfaces;
using SplashScreenSpace;
using C1.Win.C1Ribbon;
using ListBox = System.Windows.Forms.ListBox;


namespace CoreMain {
	public partial class frmCoreMain : Controls.SHForms {
		#region Event Handlers

		private void TrvErrorAfterSelect(object sender, TreeViewEventArgs e) {
			try {
				// The event goes to subscribers with the active MDI child as sender; with no
				// subscribers nothing is raised.
				if (ProjectAfterClickEvent != null) ProjectAfterClickEvent(ActiveMdiChild, e);
			} catch (Exception ex) {
				ErrorLog.WriteErrorToFile(ex);
				SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void TrvErrorNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
			try {
				// The view-project handler runs first with null sender and args, so it must accept
				// nulls; only then is the click forwarded.
				ButViewProjectClick(null, null);
				if (ProjectNodeMouseClickEvent != null) ProjectNodeMouseClickEvent(ActiveMdiChild, e);
			} catch (Exception ex) {
				ErrorLog.WriteErrorToFile(ex);
				SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
			}
		}
		/// <summary>
		/// Method to handle ProjectViewer double click
		/// </summary>
		private void TrvErrorDoubleClick(object sender, EventArgs e) {
			try {
				// An open frmViewProjects found by name is reused; otherwise FormFactory provides
				// one, and a result of another type becomes null and ends the method.
				var frmViewProjectsForm = (Application.OpenForms["frmViewProjects"] as frmViewProjects) ?? (FormFactory.ShowForms("frmViewProjects", this) as frmViewProjects);
				if (frmViewProjectsForm == null) return;
				frmViewProjectsForm.Show();
				frmViewProjectsForm.Focus();
			} catch (Exception ex) {
				ErrorLog.WriteErrorToFile(ex);
				SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void FrmCoreMainShown(object sender, EventArgs e) {
			// Only when a project is loaded does startup select the RunTable tab, and the
			// tab-change handler is called directly so its work runs even when the tab was already
			// selected.
			if (CurrentProjectName != string.Empty) {
				rbnCoreMain.Tabs["rbnTabRunTable"].Selected = true;
				RbnCoreMainSelectedTabChanged(null, null);
			}
		}
		private void ShowDeviceErrorForm(string statusXml, string strDeviceName) {
			// Only one device error window is shown at a time; errors arriving while it is open
			// are dropped.
			if (Application.OpenForms["frmShowDeviceError"] != null)
				return;

			// A null XmlResolver stops the parser from loading external resources named in the
			// status XML.
			var xmlStatus = new XmlDocument { XmlResolver = null };
			try {
				xmlStatus.LoadXml(statusXml);
			} catch (XmlException) {
				// The splash screen is closed and messages are pumped so the message box is not
				// hidden behind it; the exception is then rethrown to the caller.
				SplashScreen.CloseSplashScreen();
				Application.DoEvents();
				SHMessageBox.Show(
						"Error while processing the status XML to obtain error description. The XML was:" + Environment.NewLine + statusXml,
						@"Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
				throw;
			}
			var node = xmlStatus.SelectSingleNode("//ErrorDescription");
			// The first ErrorDescription element at any depth is used; without one the text is
			// "Unknown error".
			var strErrorDescription = node != null ? node.InnerText : "Unknown error";
			var frmShowErr = new frmShowDeviceError { DeviceName = strDeviceName, DetailedStatus = strErrorDescription, MaximizeBox = false };
			// The window is placed in the bottom-right corner with a 10-pixel margin: on a
			// 1920-wide screen a 400-wide form gets x = 1510. The height uses the working area so
			// the window stays above the taskbar.
			frmShowErr.Location =
					new Point(
							Screen.PrimaryScreen.Bounds.Width - frmShowErr.Width - 10,
							Screen.PrimaryScreen.WorkingArea.Height - frmShowErr.Height - 10);
			frmShowErr.BringToFront();
			//Set icons.
			var driverInfo = DriverFinder.Instance;
			// Every driver entry is checked, so the last driver whose icon file exists supplies
			// DevIcon.
			foreach (var di in driverInfo.DeviceDriverInfo) {
				if (di.General.DeviceIcon != string.Empty) {
					if (File.Exists(di.General.DriverPath + Path.DirectorySeparatorChar + di.General.DeviceIcon)) {
						var bmpTemp = new Bitmap(di.General.DriverPath + Path.DirectorySeparatorChar + di.General.DeviceIcon);
						frmShowErr.ShowIcon = true;
						frmShowErr.DevIcon = bmpTemp;
					}
				}
			}

			// A minimized main window is restored before the pop-up is shown.
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;

			frmShowErr.Show();
			frmShowErr.Focus();
		}

		private void SetColumnsInErrLog() {
			// A new table replaces the old one, which drops earlier rows; GetErrorLogInToTable
			// fills these three columns under the same lock.
			lock (ResultFileLogSync) {
				dtResultFileLog = new DataTable();
				dtResultFileLog.Columns.Add("LogDateTime");
				dtResultFileLog.Columns.Add("DeviceName");
				dtResultFileLog.Columns.Add("Log");
			}
		}

		/// <summary>
		/// Methodto get XML error log info into datatable.
		/// </summary>
		private void GetErrorLogInToTable(string statusXml, string strDeviceName) {
			var xmlStatus = new XmlDocument { XmlResolver = null };
			try {
				xmlStatus.LoadXml(statusXml);
			} catch (XmlException) {
				SplashScreen.CloseSplashScreen();
				Application.DoEvents();
				SHMessageBox.Show(
						"Error while processing the status XML to obtain Log info. The XML was:" + Environment.NewLine + statusXml,
						@"Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
				throw;
			}
			// Each Log element at any depth becomes one row, stamped with the current time as day,
			// abbreviated month, year and 24-hour time.
			var nodeList = xmlStatus.SelectNodes("//Log");
			if (nodeList == null) return;
			lock (ResultFileLogSync) {
				foreach (XmlNode node in nodeList) {
					var newRow = dtResultFileLog.NewRow();
					newRow["LogDateTime"] = DateTime.Now.ToString(@"dd-MMM-yyyy HH:mm:ss");
					newRow["DeviceName"] = strDeviceName;
					// InnerXml keeps markup escaped; only &lt; and &gt; are turned back, other
					// entities such as &amp; stay as they are.
					var strLog = node.InnerXml;
					strLog = strLog.Replace(@"&lt;", @"<");
					strLog = strLog.Replace(@"&gt;", @">");
					newRow["Log"] = strLog;
					dtResultFileLog.Rows.Add(newRow);
				}
			}
		}
		#endregion

		#region Direct Control Methods
		/// <summary>
		/// Methods to enable and disable tab buttons 
		/// </summary>
		public void EnableDirectControl() {
			// A NullReferenceException from controls that were never created is ignored, so the
			// call does nothing in that case.
			try {
				rbnTabDirectControl.Enabled = true;
				btnReset.Enabled = true;
			} catch (NullReferenceException) { } // sometimes the tab buttons are not created fine, so just ignore the error if it occurs.
		}

		public void DisableDirectControl() {
			try {
				rbnTabDirectControl.Enabled = false;
				btnReset.Enabled = false;
			} catch (NullReferenceException) { }
		}
		private void BtnResetClick(object sender, EventArgs e) {
			// The reset button re-initialises the system controller.
			SystemController.ExecuteInit();
		}
		#endregion

		#region Event Handling Methods

		/// <summary>
		/// Each of these run-button setters ignores a NullReferenceException in the same way as the
		/// direct-control methods.
		/// </summary>
		internal void EnableAbort() {
			try { butAbort.Enabled = true; } catch (NullReferenceException) { }
		}

		internal void DisableAbort() {
			try { butAbort.Enabled = false; } catch (NullReferenceException) { }
		}
		internal void DisableStop() {
			try { butStop.Enabled = false; } catch (NullReferenceException) { }
		}

		internal void EnableStop() {
			try { butStop.Enabled = true; } catch (NullReferenceException) { }
		}

		internal void EnablePause() {
			try { butPause.Enabled = true; } catch (NullReferenceException) { }
		}

		internal void DisablePause() {
			try { butPause.Enabled = false; } catch (NullReferenceException) { }
		}

		internal void DisableStart() {
			try { butStart.Enabled = false; } catch (NullReferenceException) { }
		}

		internal void EnableStart() {
			try { butStart.Enabled = true; } catch (NullReferenceException) { }
		}

		private void RbnTabMethodSelect(object sender, EventArgs e) {

			try {
				// The methods view is refreshed and focused only when FormFactory returns a
				// FrmMethods.
				var frmMethods = FormFactory.ShowForms("FrmMethods", this) as FrmMethods;
				if (frmMethods == null) return;
				frmMethods.RefreshView();
				frmMethods.Focus();
			}
			catch (Exception ex) {
				ErrorLog.WriteErrorToFile(ex);
				SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
			}
		}

		private void FrmCoreMainActivated(object sender, EventArgs e) {
			// Each activation of the main form calls LockRuntableViewControls again with false and
			// true.
			LockRuntableViewControls(this, false, true);
		}


		private void FrmCoreMainFormClosing(object sender, FormClosingEventArgs e) {
			var objUserSetting = new ApplicationSetting(Utils.GetAppSettingFilePath());
			// The window state is always saved, but bounds are saved only in the Normal state, as
			// "Left,Top,Width,Height" such as "100,50,1280,720", so maximized or minimized sizes
			// are not stored.
			objUserSetting.SaveAppSetting("FormState", WindowState.ToString());
			if (WindowState == FormWindowState.Normal) {
				var location = string.Format("{0},{1},{2},{3}", Left, Top, Width, Height);
				objUserSetting.SaveAppSetting("Location", location);
			}
		}
		
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Designer components are released only on an explicit dispose, not during
			// finalization.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
