using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using BusinessLayer;
using CustomUIControls;

using MethodEditor.Controls;
using Application = System.Windows.Forms.Application;

namespace MethodEditor
{
    /// <summary>
    ///     This class used to handle method editor configurations.
    /// </summary>
    public partial class frmMethodEditor : MethodEditor.Controls.SHForms
    {
        /// <summary>
        ///     Devices list.
        /// </summary>
        private readonly List<Device> Devices;

        /// <summary>
        ///     The system method extension.
        /// </summary>
        public const string SYSMETHODEXT = "method";

        /// <summary>
        ///     The str form status.
        /// </summary>
        private string strFormStatus;

        /// <summary>
        ///     The m save as method name.
        /// </summary>
        private string mSaveAsMethodName;

        /// <summary>
        ///     show selected method attached form open method dialog
        /// </summary>
        public string SaveAsMethodName
        {
            // Setting a non-empty name saves at once under that name, with full validation.
            // Setting it empty only clears it. A null value throws at Trim.
            get { return mSaveAsMethodName.Trim(); }
            set
            {
                mSaveAsMethodName = value.Trim();
                if (mSaveAsMethodName != string.Empty)
                {
                    SaveData(mSaveAsMethodName.Trim(), false, false);
                }
            }
        }

        // When this is true, it means that the method editor is in Edit mode.
        /// <summary>
        /// The is in edit mode.
        /// </summary>
        private bool InEditMode;

        /// <summary>
        ///     The str method html.
        /// </summary>
        private StringBuilder strMethodHTML;

        /// <summary>
        ///     The m edit method name.
        /// </summary>
        private string mEditMethodName;

        /// <summary>
        ///     Get the method name from open dialog.
        /// </summary>
        public string EditMethodName
        {
            get { return mEditMethodName.Trim(); }
            set
            {
                mEditMethodName = value;

                //show xml file content in grid
                if (mEditMethodName != string.Empty)
                {
                    // InEditMode must be true before AddDevicesInList, because each device's saved
                    // data is read from the method file only in edit mode.
                    InEditMode = true;

                    // The panels and the device list are emptied first, so the rebuild does not
                    // add a second set of device controls.
                    panButtons.Controls.Clear();
                    panUserControl.Controls.Clear();
                    Devices.Clear();
                    // AddDevicesInList runs before the extension is stripped on the lines below.
                    // GetDeviceMethodData therefore reads strCurrMethodFolderPath plus the name as
                    // given, for example "Assay1.method".
                    AddDevicesInList();

                    // The save-as name comes from the file name, so Save and the close prompt
                    // write back to the file that was opened.
                    mSaveAsMethodName = Path.GetFileNameWithoutExtension(mEditMethodName);
                    // From here on the stored name has no extension, so "Assay1.method" becomes
                    // "Assay1". SaveMethod adds ".method" back when it saves.
                    mEditMethodName = mEditMethodName.Replace("." + SYSMETHODEXT, "").Trim(); 
                    SetFormTitle(mSaveAsMethodName.Trim());
                    Focus();

                    FormStatus = string.Empty;

                    if (panButtons.Controls.Count > 0)
                        panButtons.Controls[0].Focus();
                }
            }
        }

        /// <summary>
        ///     Switches the editor back to a new, empty method.
        /// </summary>
        public bool NewState
        {
            set
            {
                // Any assigned value switches back to a new method. InEditMode is cleared first,
                // so the rebuild does not read a method file.
                InEditMode = false;
                ResetControls();
            }
        }

        /// <summary>
        ///  Method path.
        /// </summary>
        public string strCurrMethodFolderPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmMethodEditor"/> class.
        /// </summary>
        public frmMethodEditor()
        {
            Devices = new List<Device>();

            strFormStatus = string.Empty;
            mSaveAsMethodName = string.Empty;
            mEditMethodName = string.Empty;

            // The path ends with a separator because file names are appended to it directly.
            strCurrMethodFolderPath = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar;

            InitializeComponent();
        }

        /// <summary>
        ///     Resets the method folder path to the methods folder of the current project.
        /// </summary>
        private void ResetCurrMethodFolderPath()
        {
            strCurrMethodFolderPath = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar;
        }

        private void AllMethodEditorsInvisible(object sender, EventArgs e)
        {
            try
            {
                // This hides the editor of every device.
                foreach (Device d in Devices)
                {
                    d.invisible();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///     Adds the devices in list.
        /// </summary>
        private void AddDevicesInList()
        {
            var deviceID = 0;

            try
            {
                var drivers = DriverFinder.Instance;

                var configurationPath = Utils.GetActivatedConfig();

                var deviceConfigurations = Utils.GetConfiguredDriversWithInstances(configurationPath);

                foreach (var configInstancePair in deviceConfigurations)
                {
                    // One Device is created for each configured instance whose GUID matches an
                    // installed driver. Configured entries with no matching driver are skipped.
                    foreach (var d in drivers.DeviceDriverInfo.Where(driver => driver.General.DeviceGuid.ToString().Is(configInstancePair.Value)))
                    {
                        var instance = configInstancePair.Key.Substring(configInstancePair.Key.LastIndexOf("?????", StringComparison.Ordinal) + 5);
                        string deviceConfig;

                        // ToLower makes the suffix test ignore case.
                        if (configurationPath.ToLower().Contains(".sysconf"))
                            deviceConfig = Utils.GetDeviceConfiguration(d.General.DeviceGuid, configurationPath, instance);
                        else
                        {
                            // The suffix is added to configurationPath itself, so it is added only
                            // once and later iterations take the first branch. methodData below is
                            // read from the suffixed path.
                            configurationPath += ".sysconf";

                            deviceConfig = Utils.GetDeviceConfiguration(d.General.DeviceGuid, configurationPath, instance);
                        }

                        string methodData = Utils.GetDeviceConfiguration(configurationPath);

                        string strData = string.Empty;

                        // A new method gives each device empty data.
                        if (InEditMode)
                        {
                            strData = GetDeviceMethodData(EditMethodName, d.General.DeviceGuid.ToString().ToUpper(), instance);
                        }

                        // deviceID starts at 0 and rises across all drivers and instances. The
                        // instance text must be a whole number; otherwise int.Parse throws, the
                        // outer catch reports it, and devices already added stay in the list.
                        var newDevice = new Device(this, panUserControl, deviceID++, d, configInstancePair.Value, int.Parse(instance), deviceConfig, strData, EditMethodName, methodData);

                        newDevice.ButtonClicked += AllMethodEditorsInvisible;

                        newDevice.Statuschanged += NewDeviceStatuschanged;
                        this.Devices.Add(newDevice);
                    }
                }
            }
            catch (FileNotFoundException fnf)
            {
                ErrorLog.WriteErrorToFile(fnf);

                SHMessageBox.Show("File not found :" + Path.GetFileName(fnf.FileName) + ".", FormFactory.PrjName,
                    SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Stop);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Stop);
            }
            
        }

        /// <summary>
        /// Gets the device method data.
        /// </summary>
        /// <param name="methodName">
        /// Name of the method.
        /// </param>
        /// <param name="deviceGuid">
        /// The device guid.
        /// </param>
        /// <param name="deviceInstance">
        /// The device instance.
        /// </param>
        /// <returns>
        /// The Method XML Data.
        /// </returns>
        private string GetDeviceMethodData(string methodName, string deviceGuid, string deviceInstance)
        {
            // Returns empty when the file is missing or holds no node for this device and
            // instance.
            string deviceMethodData = string.Empty;

            // Method files store GUIDs in upper case, as SaveData writes them.
            deviceGuid = deviceGuid.ToUpper();

            string filePath = strCurrMethodFolderPath + methodName;

            if (File.Exists(filePath))
            {
                var doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                doc.XmlResolver = null;

                doc.Load(filePath);

                XmlNodeList theNodeList = doc.SelectNodes("//DeviceMethod");

                System.Diagnostics.Debug.Assert(theNodeList != null, "theNodeList != null");

                foreach (XmlNode node in theNodeList)
                {
                    if (node != null)
                    {
                        System.Diagnostics.Debug.Assert(node.Attributes != null, "node.Attributes != null");

                        // Each DeviceMethod node needs both a Guid and an Instance attribute.
                        string guid = node.Attributes["Guid"].Value;
                        string instance = node.Attributes["Instance"].Value;

                        if (guid.Is(deviceGuid) && instance.Is(deviceInstance))
                        {
                            // The first node matching both GUID and instance wins. InnerXml gives
                            // the device's content without the DeviceMethod wrapper, the reverse
                            // of how SaveData writes it.
                            deviceMethodData = node.InnerXml;

                            return deviceMethodData;
                        }
                    }
                }
            }
            else
            {
                // A missing file is reported, and the device starts with empty data instead of the
                // load failing.
                SHMessageBox.Show("Method file not found: " + filePath + ".", FormFactory.PrjName,
                                  SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Stop);
            }

            return deviceMethodData;
        }

        /// <summary>
        /// Gets or sets Form Status
        /// show selected method attached form open method dialog
        /// </summary>
        public string FormStatus
        {
            get { return strFormStatus; }
            set
            {
                strFormStatus = value;
                // Any non-empty status means unsaved changes; an empty status means the method
                // matches its file.
                if (strFormStatus != string.Empty)
                    DisableSaveAndSaveas((MethodEditorMain)MdiParent, false);
                else
                    DisableSaveAndSaveas((MethodEditorMain)MdiParent, true);
            }
        }

        /// <summary>
        /// New devices statuschanged.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void NewDeviceStatuschanged(object sender, EventArgs e)
        {
            // The sender must be a Device.
            FormStatus = "Modified";
            Device theDevice = (Device)sender;
            theDevice.bDataModified = true;
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        /// <param name="strMethodName">
        /// Name of the method.
        /// </param>
        /// <param name="IsPathPresentInSysName">
        /// if set to <c>true</c> [is path present in sys name].
        /// </param>
        /// <param name="isComesFromSaveAs">
        /// if set to <c>true</c> [is comes from save as].
        /// </param>
        /// <returns>
        /// Returns true or false
        /// </returns>
        private bool SaveData(string strMethodName, bool IsPathPresentInSysName, bool isComesFromSaveAs)
        {
            string checksumData = string.Empty;

            XmlDocument xmlDocument = null;

            try
            {
                var SysConPath = Utils.GetActivatedConfig();
                var xml = Utils.GetDeviceConfiguration(SysConPath + ".sysconf");

                // With no devices there is nothing to save.
                if (Devices.Count <= 0)
                {
                    SHMessageBox.Show("Please select a device configuration first.",
                                      FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                      SHMessageBox.MessageBoxIcons.Warning);
                    return false;
                }

                xmlDocument = new XmlDocument();

                XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", null, null);
                xmlDocument.AppendChild(xmldecl);

                var root = xmlDocument.CreateElement("SystemMethod");

                xmlDocument.AppendChild(root);

                // Create a new node for each device's method file.
                foreach (Device device in this.Devices)
                {
                    // Each device becomes a DeviceMethod element with Guid and Instance
                    // attributes, holding the device's own XML as children. Assigning InnerXml
                    // parses that fragment, so malformed device data throws here.
                    XmlNode node = xmlDocument.CreateElement("DeviceMethod");

                    XmlAttribute attribGuid = xmlDocument.CreateAttribute("Guid");
                    // GUIDs are written in upper case; GetDeviceMethodData upper-cases the GUID it
                    // searches for so the two match.
                    attribGuid.Value = device.DeviceGuid.ToUpper();

                    XmlAttribute attribInstance = xmlDocument.CreateAttribute("Instance");
                    attribInstance.Value = device.DeviceInstance.ToString();

                    node.Attributes.Append(attribGuid);
                    node.Attributes.Append(attribInstance);

                    // Append each method child element to the device's node
                    node.InnerXml = device.GetMethodData;

                    root.AppendChild(node);
                }

                // Validate each method separately against the whole syscon method.
                foreach (Device device in this.Devices)
                {
                    checksumData = device.ValidateCompleteMethod(xml, xmlDocument.InnerXml);

                    if (checksumData != string.Empty)
                    {
                        device.ShowMethodEditor();
                        string key = string.Format("{0} {1} method is invalid",
                            device.DriverInfo.General.DeviceName,
                            device.DeviceInstance.ToString(CultureInfo.InvariantCulture));
                        SHMessageBox.Show(checksumData, key, SHMessageBox.MessageBoxButtons.OK,
                            SHMessageBox.MessageBoxIcons.Warning);

                        return false;
                    }
                }

                // With isComesFromSaveAs set, the method is only built and validated. Nothing is
                // written and true is returned, so the Save As handler can use this as a check
                // before it opens the dialog.
                if (!isComesFromSaveAs)
                {
                    // An empty name opens the Save As dialog.
                    if (strMethodName.Equals(string.Empty))
                    {
                        ShowSaveAsdlg();
                    }
                    else
                    {
                        if (IsPathPresentInSysName)
                        {
                            SaveMethod(strMethodName.Trim(), xmlDocument.InnerXml, IsPathPresentInSysName);
                        }
                        else if (strMethodName.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                        {
                            SaveInnerMethod(strMethodName, IsPathPresentInSysName, xmlDocument);
                        }
                        else
                        {
                            SHMessageBox.Show("Special characters like *,:,/,\\,?,. are not allowed in method name.",
                                              FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                              SHMessageBox.MessageBoxIcons.Stop);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return true;
        }

        /// <summary>
        /// Save actual data
        /// </summary>
        /// <param name="strMethodName">
        /// Name of the method.
        /// </param>
        /// <param name="IsPathPresentInSysName">
        /// if set to <c>true</c> [is path present in sys name].
        /// </param>
        /// <param name="theXmlDocument">
        /// The XML Document.
        /// </param>
        private void SaveInnerMethod(string strMethodName, bool IsPathPresentInSysName, XmlDocument theXmlDocument)
        {
            try
            {
                bool result = SaveMethod(strMethodName.Trim(), theXmlDocument.InnerXml, IsPathPresentInSysName);
                if (!result) ShowSaveAsdlg();

                // After a save the method counts as unmodified, and later Saves overwrite this
                // file.
                FormStatus = string.Empty;
                SetFormTitle(SaveAsMethodName);
                InEditMode = true;
                // This is set through the field so the EditMethodName setter does not reload every
                // device. With the extension attached, a later Save passes "Assay1.method", and
                // SaveMethod does not add a second ".method".
                mEditMethodName = SaveAsMethodName + "." + SYSMETHODEXT;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saving data into selected method file form menu items save / save as
        /// </summary>
        /// <param name="strMethodName">
        /// Name of the method.
        /// </param>
        /// <param name="strMethodXml">
        /// The method xml.
        /// </param>
        /// <param name="IsPathPresentInSysName">
        /// if set to <c>true</c> [is path present in sys name].
        /// </param>
        /// <returns>
        /// SHOWS RETURN SUCCESS OR FAIL IN SAVING
        /// </returns>
        private bool SaveMethod(string strMethodName, string strMethodXml, bool IsPathPresentInSysName)
        {
            XmlDocument xmlDocSyscon = null;

            // An empty name writes nothing and still returns true.
            if (!string.IsNullOrEmpty(strMethodName))
            {
                try
                {
                    xmlDocSyscon = new XmlDocument();
                    xmlDocSyscon.XmlResolver = null;

                    try
                    {
                        // The text is parsed again so it can be saved as a document. On malformed
                        // XML the full text is shown, then the exception passes on to the caller.
                        xmlDocSyscon.LoadXml(strMethodXml);
                    }
                    catch (XmlException)
                    {
                        SHMessageBox.Show("Error while loading assigning method XML. The XML was:" + Environment.NewLine + strMethodXml,
                            "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);

                        throw;
                    }

                    // A full path, such as the one from the Export dialog, is saved exactly there.
                    // XmlDocument.Save replaces an existing file.
                    if (IsPathPresentInSysName)
                    {
                        xmlDocSyscon.Save(strMethodName);

                        RefreshViewMethod(Path.GetFileNameWithoutExtension(strMethodName));
                    }
                    else
                    {
                        // Saves by name always go to the Methods folder under
                        // MethodEditorMain.strProjectPath. This holds even when the method was
                        // opened from another folder through Import.
                        string ConfigFilePath = string.Empty;

                        // The extension test ignores case. "Assay1" gets ".method" appended, while
                        // "Assay1.method" or "Assay1.METHOD" is used as it stands.
                        if (string.Compare(Path.GetExtension(strMethodName), "." + SYSMETHODEXT, true) == 0)
                            ConfigFilePath = MethodEditorMain.strProjectPath + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + strMethodName;
                        else
                            ConfigFilePath = MethodEditorMain.strProjectPath + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + strMethodName + "." + SYSMETHODEXT;

                        if (string.Compare(EditMethodName.Trim(), strMethodName.Trim(), false) == 0)
                        {
                            xmlDocSyscon.Save(ConfigFilePath);
                            RefreshViewMethod(Path.GetFileNameWithoutExtension(ConfigFilePath));
                        }
                        else
                        {
                            xmlDocSyscon.Save(ConfigFilePath);
                            RefreshViewMethod(Path.GetFileNameWithoutExtension(ConfigFilePath));
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Refresh the method file after save and save as.
        /// </summary>
        /// <param name="strName">
        /// Name of the str.
        /// </param>
        private void RefreshViewMethod(string strName)
        {
            try
            {
                frmViewMethods theMethodForm = null;

                Form[] theFormCollection = MdiParent.MdiChildren;

                foreach (Form theForm in theFormCollection)
                {
                    // The view form is found by Form.Name. If none is open, nothing is refreshed.
                    if (theForm.Name == "frmViewMethods")
                    {
                        theMethodForm = theForm as frmViewMethods;
                        break;
                    }
                }

                if (theMethodForm != null)
                {
                    theMethodForm.ProjectName = Utils.GetCurrentProject().Trim();
                    theMethodForm.ProjectSubfolder = "Methods";
                    theMethodForm.SetFocusOnGridRow(strName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Validates the method data.
        /// </summary>
        /// <returns>
        /// True if validation success else returns false.
        /// </returns>
        private bool ValidateMethodData()
        {
            bool retVal = false;

            StringBuilder xmlValidate = null; //null is not used

            try
            {
                string result = string.Empty;

                xmlValidate = new StringBuilder();

                // Devices are checked in list order. Only the first failure is reported, and that
                // device's editor is brought forward.
                foreach (Device d in this.Devices)
                {
                    result = string.Empty;
                    result = d.ValidateMethod();
                    xmlValidate.Append(d.ConfigData);

                    if (result != string.Empty)
                    {
                        d.ShowMethodEditor();

                        string key = string.Format("{0} {1} method is invalid",
                                         d.DriverInfo.General.DeviceName,
                                         d.DeviceInstance.ToString(CultureInfo.InvariantCulture));

                        SHMessageBox.Show(result, key, SHMessageBox.MessageBoxButtons.OK,
                                          SHMessageBox.MessageBoxIcons.Warning);

                        retVal = false;
                        return retVal;
                    }
                }

                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// HTMLs the output tool strip menu item_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void hTMLOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the device HTML is used here, without the header that preview and print add.
            // The window is not modal.
            string strHtml = @"<h1>Drivers output</h1>";

            foreach (Device d in this.Devices)
            {
                strHtml += d.MethodToHTML();
            }

            
            Form frmBrowser = new Form();
            frmBrowser.Width = 500;
            frmBrowser.Height = 600;
            WebBrowser wb = new WebBrowser();
            wb.Width = frmBrowser.Width;
            wb.Height = frmBrowser.Height;
            wb.DocumentText = strHtml;
            frmBrowser.Controls.Add(wb);
            frmBrowser.Text = "HTML output";
            frmBrowser.Show();
        }

        /// <summary>
        /// Menu strip close menu item_ click
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Frms the method editor_ load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void frmMethodEditor_Load(object sender, EventArgs e)
        {
            try
            {
                InEditMode = false;
                // The list is built only if it is still empty, so devices built earlier, for
                // example by the EditMethodName setter, are kept. MdiParent must be a
                // MethodEditorMain, because the handlers below attach to its events.
                if (Devices.Count <= 0)
                    AddDevicesInList();

                ((MethodEditorMain)MdiParent).SaveEvent += FrmMethodEditor_SaveEvent;
                ((MethodEditorMain)MdiParent).SaveAsEvent += FrmMethodEditor_SaveAsEvent;
                ((MethodEditorMain)MdiParent).PreviewEvent += FrmMethodEditor_PreviewEvent;
                ((MethodEditorMain)MdiParent).PrintEvent += FrmMethodEditor_PrintEvent;
                ((MethodEditorMain)MdiParent).EditEvent += FrmMethodEditor_EditEvent;
                ((MethodEditorMain)MdiParent).ExportEvent += FrmMethodEditor_ExportEvent;
                Focus();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// This is a FrmMethodEditor_ExportEvent function handler
        /// This method is going to call when the user click on the Export button on Method Main          
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "theSaveFileDialog")]
        private void FrmMethodEditor_ExportEvent(object sender, EventArgs e)
        {
            SaveFileDialog theSaveFileDialog = null; //null is not used

            string strFileName = string.Empty;

            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Every open editor subscribes to the main form's events. A handler acts only when
                // the sender is this form, so one click does not export from every open editor.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                theSaveFileDialog = new SaveFileDialog();
                theSaveFileDialog.Filter = "Method files (*." + SYSMETHODEXT + ")|*." + SYSMETHODEXT + "";
                theSaveFileDialog.DefaultExt = "." + SYSMETHODEXT + "";
                theSaveFileDialog.AddExtension = true;
                // The main form remembers the import/export folder between exports. My Documents
                // is used until a folder has been chosen.
                if (string.IsNullOrEmpty(((MethodEditorMain)MdiParent).LastKnownImportExportDir))
                    theSaveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                else
                    theSaveFileDialog.InitialDirectory = ((MethodEditorMain)MdiParent).LastKnownImportExportDir;

                if (theSaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    strFileName = theSaveFileDialog.FileName;
                    ((MethodEditorMain)MdiParent).LastKnownImportExportDir = Path.GetDirectoryName(theSaveFileDialog.FileName);
                }

                // A cancelled dialog leaves the name empty, and nothing is exported.
                if (strFileName != string.Empty)
                {
                    if (ValidateMethodData())
                    {
                        // The path flag makes SaveMethod write to the chosen file as it is.
                        SaveData(strFileName.Trim(), true, false);
                    }
                }

                theSaveFileDialog.Reset();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
            finally
            {
                if (theSaveFileDialog != null)
                    theSaveFileDialog.Dispose();
            }
        }

        /// <summary>
        /// This is a FrmMethodEditor_ImportEvent function handler
        /// This method is going to call when the user click on the Import button on Method Main          
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "theOpenFileDialog")]
        private void FrmMethodEditor_ImportEvent(object sender, EventArgs e)
        {
            OpenFileDialog theOpenFileDialog = null; //null is not used

            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Only the editor that is the sender imports.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                theOpenFileDialog = new OpenFileDialog();
                theOpenFileDialog.Filter = "Method files (*." + SYSMETHODEXT + ")|*." + SYSMETHODEXT + "";
                theOpenFileDialog.DefaultExt = "." + SYSMETHODEXT + "";
                theOpenFileDialog.AddExtension = true;
                if (theOpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The folder is set before EditMethodName, because that setter reloads the
                    // devices and GetDeviceMethodData reads from strCurrMethodFolderPath. Only the
                    // file name, extension included, is passed on.
                    strCurrMethodFolderPath = Path.GetDirectoryName(theOpenFileDialog.FileName) + Path.DirectorySeparatorChar;
                    var FileName = Path.GetFileName(theOpenFileDialog.FileName);
                    EditMethodName = FileName;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        // This method handles the Click event of the Edit button placed on the Method Main UI.
        /// <summary>
        /// Frms the method editor_ edit event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "theOpenMethodForm")]
        private void FrmMethodEditor_EditEvent(object sender, EventArgs e)
        {
            // This runs before the sender check. Every open editor therefore returns to the
            // project's Methods folder on each Edit event, dropping any folder chosen through
            // Import.
            ResetCurrMethodFolderPath();

            frmOpenMethodDialog theOpenMethodForm = null; //null is not used

            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Only the editor that is the sender opens the dialog.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                theOpenMethodForm = new frmOpenMethodDialog {theMethodEditor = this};
                theOpenMethodForm.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Prints the preview document.
        /// </summary>
        /// <param name="strHTML">
        /// The str html.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "theframe")]
        private void PrintPreviewDocument(string strHTML)
        {
            frmPreviewHTML theframe = null; //null is not used

            try
            {
                theframe = new frmPreviewHTML {MethodToHTML = strHTML};
                theframe.ShowDialog();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method handles the Click event of the toolButtonPreview placed on the Method ToolBar UI.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void FrmMethodEditor_PreviewEvent(object sender, EventArgs e)
        {
            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Only the editor that is the sender builds a preview.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                strMethodHTML = new StringBuilder();
                AddPrintHeader(strMethodHTML);
                foreach (Device d in this.Devices)
                    strMethodHTML.Append(d.MethodToHTML());

                // This closes the body and html elements opened by the header.
                AddPrintFinalize(strMethodHTML);

                PrintPreviewDocument(strMethodHTML.ToString());
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Adds the print header.
        /// </summary>
        /// <param name="strMethodHTML">
        /// The str method html.
        /// </param>
        private void AddPrintHeader(StringBuilder strMethodHTML)
        {
            // With no devices, no header is written.
            if (Devices.Count > 0)
            {
                string strConfigFilePath = string.Empty;

                // The title comes from the edited name, or else from the save-as name.
                string strTitle = mEditMethodName.Trim();

                if (string.IsNullOrEmpty(strTitle))
                    strTitle = SaveAsMethodName;

                strMethodHTML.Append(@"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"" ""http://www.w3.org/TR/html4/loose.dtd"">" + Environment.NewLine);
                strMethodHTML.Append("<html>" + Environment.NewLine);
                strMethodHTML.Append("<head>" + Environment.NewLine);
                strMethodHTML.Append(@"<meta http-equiv=""Content-Type"" content=""text/html"">" + Environment.NewLine);
                strMethodHTML.Append("<title>" + Environment.NewLine);

                if (string.IsNullOrEmpty(strTitle))
                    strMethodHTML.Append("No name yet");
                else
                    strMethodHTML.Append(Path.GetFileNameWithoutExtension(strTitle.Trim()) + Environment.NewLine);

                strMethodHTML.Append("</title>" + Environment.NewLine);
                strMethodHTML.Append("<style type=\"text/css\">" + Environment.NewLine);
                strMethodHTML.Append("table" + Environment.NewLine);
                strMethodHTML.Append("{" + Environment.NewLine);
                strMethodHTML.Append("border: 0;" + Environment.NewLine);
                strMethodHTML.Append("}" + Environment.NewLine);
                strMethodHTML.Append("table.td" + Environment.NewLine);
                strMethodHTML.Append("{" + Environment.NewLine);
                strMethodHTML.Append("border: 0;" + Environment.NewLine);
                strMethodHTML.Append("}" + Environment.NewLine);
                strMethodHTML.Append("</style>" + Environment.NewLine);
                strMethodHTML.Append("</head>" + Environment.NewLine);
                strMethodHTML.Append(@"<body style=""font-family : verdana, arial, helvetica, sans-serif; font-size: 12px;"">" + Environment.NewLine);

                if (strTitle == string.Empty)
                {
                    strMethodHTML.Append("Method name: &lt; no name yet &gt; <br>" + Environment.NewLine);
                }
                else
                {
                    // For example, the title "Assay1" gives strCurrMethodFolderPath +
                    // "Assay1.method".
                    strConfigFilePath = strCurrMethodFolderPath + Path.GetFileNameWithoutExtension(strTitle.Trim()) + "." + SYSMETHODEXT;
                    strMethodHTML.Append("Method name: " + Path.GetFileNameWithoutExtension(strTitle.Trim()) + " <br>" + Environment.NewLine);
                }

                // The last-modified line appears only when that file exists, so an unsaved method
                // has none. With no title the path stays empty and the test fails.
                if (File.Exists(strConfigFilePath))
                {
                    DateTime dtMethodModifiedDate = File.GetLastWriteTime(strConfigFilePath.Trim());
                    // Month names follow the current culture.
                    strMethodHTML.Append("Last modified: " + dtMethodModifiedDate.ToString("dd MMM yyyy HH:mm:ss") + " <br>" + Environment.NewLine);
                }

                strMethodHTML.Append("Printed: " + DateTime.Now.ToString("dd MMM yyyy HH:mm:ss") + " <br> <br>" + Environment.NewLine);
            }
        }

        /// <summary>
        /// Adds the print finalize.
        /// </summary>
        /// <param name="strMethodHTML">
        /// The str method html.
        /// </param>
        private void AddPrintFinalize(StringBuilder strMethodHTML)
        {
            strMethodHTML.Append("</body>" + Environment.NewLine);
            strMethodHTML.Append("</html>" + Environment.NewLine);
        }

        /// <summary>
        /// Prints the document.
        /// </summary>
        /// <param name="document">
        /// The document.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "wb")]
        protected void PrintDocument(string document)
        {
            WebBrowser wb = null; //null is not used

            try
            {
                wb = new WebBrowser {DocumentText = document};

                // DocumentText loads asynchronously. Messages are pumped until the document is
                // complete; without this the print dialog would get an empty page.
                while (wb.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }

                wb.ShowPrintDialog();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method handles the Click event of the toolButtonPrint placed on the Method ToolBar UI.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "theframe")]
        private void FrmMethodEditor_PrintEvent(object sender, EventArgs e)
        {
            frmPreviewHTML theframe = null; //null is not used
            StringBuilder strMethodHTML = null; //null is not used

            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Only the editor that is the sender prints.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                strMethodHTML = new StringBuilder();
                AddPrintHeader(strMethodHTML);
                foreach (Device d in this.Devices)
                {
                    strMethodHTML.Append(d.MethodToHTML());
                }

                PrintDocument(strMethodHTML.ToString());
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
            finally
            {
                if (theframe != null)
                {
                    theframe.Close();
                    theframe.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the the form size.
        /// </summary>
        private void SetTheFormSize()
        {
            // Sizing starts from 100 x 100 and grows to fit the largest device control in
            // panUserControl.
            int maxControlHeight = 100;
            int maxControlWidth = 100;

            foreach (Control control in panUserControl.Controls)
            {
                if (control.Size.Height > maxControlHeight)
                {
                    maxControlHeight = control.Size.Height;
                }

                if (control.Size.Width > maxControlWidth)
                {
                    maxControlWidth = control.Size.Width;
                }
            }

            var screenHeight = Screen.PrimaryScreen.Bounds.Height;
            var screenWidth = Screen.PrimaryScreen.Bounds.Width;

            var mainForm = (MethodEditorMain)MdiParent;

            int statusBarHeight = mainForm.statusBarGbl.Height;
            // This leaves room for the ribbon, the status bar and a fixed 25 + 35 pixels. With a
            // 120-pixel ribbon and a 22-pixel status bar the margin is 202, so a 400-pixel control
            // needs 602.
            int verticalMargin = mainForm.rbnMethodEditor.Height + statusBarHeight + 25 + 35;
            int horizontalMargin = mainForm.cdCoreMain.Width + 175;

            // If either dimension does not fit the primary screen, both forms are maximised
            // instead.
            if (maxControlHeight + verticalMargin > screenHeight || maxControlWidth + horizontalMargin > screenWidth)
            {
                mainForm.WindowState = FormWindowState.Maximized;
                WindowState = FormWindowState.Maximized;
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                int mainWidth = maxControlWidth + horizontalMargin;
                int mainHeight = maxControlHeight + verticalMargin;

                mainForm.Size = new Size(mainWidth, mainHeight);
                // The editor form adds 120 pixels in each direction around the largest control.
                Size = new Size(maxControlWidth + 120, maxControlHeight + 120);
                panUserControl.Size = new Size(maxControlWidth, maxControlHeight);
                mainForm.StartPosition = FormStartPosition.CenterScreen;

                // Centring is done by hand because StartPosition only takes effect when a form is
                // first shown, and this runs from Shown. For example, a screen width of 1920 and a
                // main width of 1000 give left = 460.
                int top = (screenHeight - mainHeight) / 2;
                int left = (screenWidth - mainWidth) / 2;
                mainForm.SetDesktopLocation(left, top);

                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Frms the method editor_ save event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void FrmMethodEditor_SaveEvent(object sender, EventArgs e)
        {
            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Only the editor that is the sender saves.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                if (ValidateMethodData())
                {
                    // For a method that has never been saved, EditMethodName is empty and SaveData
                    // opens the Save As dialog. Otherwise the file is overwritten.
                    SaveData(EditMethodName, false, false);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);

                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Warning);
            }
        }

        /// <summary>
        /// Shows the save asdlg.
        /// </summary>
        /// <returns>
        /// The show save asdlg.
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "theMethodSaveAsForm")]
        private DialogResult ShowSaveAsdlg()
        {
            frmMethodSaveAsDialog theMethodSaveAsForm = null; //null is not used
            var result = DialogResult.OK;

            try
            {
                theMethodSaveAsForm = new frmMethodSaveAsDialog
                                          {
                                              FormBorderStyle = FormBorderStyle.FixedSingle,
                                              MaximizeBox = false,
                                              MinimizeBox = false,
                                              Text = @"Save As ",
                                              theMethodEditor = this,
                                              strFilePath = MethodEditorMain.strProjectPath + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar
                                          };

                result = theMethodSaveAsForm.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // The name is read from the dialog's "texMethod" box before the finally block
                    // disposes the dialog. It goes into the field, not the property, so no second
                    // save starts here.
                    if (theMethodSaveAsForm.Controls.Count > 3)
                    {
                        var txtBoxFileName = (SHTextBox)theMethodSaveAsForm.Controls["texMethod"];
                        mSaveAsMethodName = txtBoxFileName.Text;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (theMethodSaveAsForm != null)
                {
                    theMethodSaveAsForm.Dispose();
                }
            }

            return result;
        }

        // Resets all the controls placed on the UI, as well as the private varibles
        /// <summary>
        /// Resets the controls.
        /// </summary>
        private void ResetControls()
        {
            // Both names are cleared before the rebuild. These empty values start no load and no
            // save.
            EditMethodName = string.Empty;
            SaveAsMethodName = string.Empty;

            panButtons.Controls.Clear();
            panUserControl.Controls.Clear();
            Devices.Clear();

            AddDevicesInList();

            if (panButtons.Controls.Count > 0)
                panButtons.Controls[0].Focus();

            SetFormTitle(string.Empty);
        }

        /// <summary>
        /// Frms the method editor_ save as event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void FrmMethodEditor_SaveAsEvent(object sender, EventArgs e)
        {
            try
            {
                var theActiveForm = sender as frmMethodEditor;

                // Only the editor that is the sender runs Save As.
                if (theActiveForm == null || !theActiveForm.Equals(this))
                {
                    return;
                }

                if (ValidateMethodData())
                {
                    // SaveData is called here with isComesFromSaveAs true, so it writes nothing.
                    // The Save As dialog opens only when the document could be built and every
                    // device passed validation.
                    string sysPath = SaveAsMethodName.Trim();

                    // Show the Rename/Save As dialog only if the xml configuration is able to be saved.
                    if (SaveData( sysPath, false, true))
                        ShowSaveAsdlg();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Frms the method editor_ shown.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The events arguments.
        /// </param>
        private void frmMethodEditor_Shown(object sender, EventArgs e)
        {
            // By the time of Shown, Load has built the device controls, so their sizes can be
            // measured.
            SetTheFormSize();
            Focus();

            if (panButtons.Controls.Count > 0)
                panButtons.Controls[0].Focus();
        }

        /// <summary>
        /// Asks for saving modified data before the form closes.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The form closing event arguments.
        /// </param>
        private void frmMethodEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Check if there's any modified data that should be saved.
                if (this.FormStatus != string.Empty)
                {
                    // The prompt appears only when FormStatus shows unsaved changes.
                    const string CONFIRM_SAVECHANGES = "Do you want to save the method before closing the window? ";
                    DialogResult dlgResult = SHMessageBox.Show(CONFIRM_SAVECHANGES, FormFactory.PrjName,
                                                            SHMessageBox.MessageBoxButtons.YesNoCancel,
                                                            SHMessageBox.MessageBoxIcons.Question);
                    

                    if (dlgResult == DialogResult.Yes)
                    {
                        MethodEditorMain.bAlreadyAskedForExit = true;
                        string sysPath = SaveAsMethodName.Trim();
                        // For example, "Assay1" gives <project>\Methods\Assay1.method. With no
                        // name yet or no such file the Save As dialog is shown; otherwise that
                        // file is overwritten.
                        string ConfigFilePath = MethodEditorMain.strProjectPath + Path.DirectorySeparatorChar + "Methods" + Path.DirectorySeparatorChar + sysPath + "." +
                                                SYSMETHODEXT;
                        Focus();

                        if (ValidateMethodData())
                        {
                            // Show the Rename/Save As dialog only if the xml configuration is able to be saved.
                            if (sysPath == string.Empty || !File.Exists(ConfigFilePath))
                            {
                                if (ShowSaveAsdlg() != DialogResult.OK)
                                    e.Cancel = true;
                            }
                            else
                            {
                                SaveData(sysPath, false, false); 
                            }
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (dlgResult == DialogResult.No)
                    {
                        MethodEditorMain.bAlreadyAskedForExit = true;
                    }
                    else if (dlgResult == DialogResult.Cancel)
                    {
                        // Cancel keeps the form open.
                        e.Cancel = true;
                        MethodEditorMain.bAlreadyAskedForExit = true;
                    }
                }

                // The title is cleared only when the form really closes.
                if (!e.Cancel)
                    SetFormTitle(string.Empty);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Handles the Click event of the picBoxHelp control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void picBoxHelp_Click(object sender, EventArgs e)
        {
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.MethodEditorForm);
        }

        /// <summary>
        /// Sets the form title.
        /// </summary>
        /// <param name="strText">
        /// The method name shown in the title.
        /// </param>
        private void SetFormTitle(string strText)
        {
            // This writes the MDI parent's caption, not this form's. "Assay1" gives "Assay1 -
            // Method Editor"; an empty name gives " Method Editor".
            if (strText != string.Empty)
                MdiParent.Text = strText + " - Method Editor";
            else
                MdiParent.Text = " Method Editor";
        }
    }
}
