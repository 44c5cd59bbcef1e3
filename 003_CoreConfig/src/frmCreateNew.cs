/*
 * Lets the user build a system configuration by moving devices from an available list, filled from
 * the DriverFinder catalog and filtered by a device-type combo, into a selected list. Alongside
 * those rows, the form keeps one ListBoxData per selected row, holding that device's XML. The XML
 * comes from plug-in assemblies loaded by reflection through IConfig. The main form's Save and
 * Save As commands reach this form through its subscribed handlers. Those handlers validate every
 * device's plug-in, then write a .sysconf file assembled by FinalXml. Setting EditFileName loads a
 * saved file back through the SystemXml setter, which depends on fGuidList staying index-aligned
 * with the available table.
 */
using System;
using System.Windows.Forms;
using BusinessLayer;
using System.IO;
using C1.Win.C1List;
using CoreConfig.Controls;
using SHForms = CoreConfig.Controls.SHForms;
using CoreMain.InterfaceDefinitions;
using CustomUIControls;
using System.Xml;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Linq;
using DialogResult = CoreMain.InterfaceDefinitions.DialogResult;


namespace CoreConfig
{
    /// <summary>
    /// Configuration creation form.
    /// </summary>
    public partial class frmCreateNew : SHForms
    {
        #region Data member declaration
        /// <summary>
        /// The DeviceDriverInfo catalog taken from DriverFinder.Instance.
        /// FillAvailableDevicesListBoxes, GetDeviceType and the cell-tip handlers reassign it.
        /// GetMaximumInstance only reads it, inside a try that turns any failure into 0.
        /// </summary>
        public DriverFinder TheDriverInfo;
        /// <summary>
        /// Supplies ConfigFileFolder, the folder under which files are loaded and saved. It is
        /// created in the constructor and replaced by every ResetControls call.
        /// </summary>
        private ConfigFileFinder theConfigFinder;
        /// <summary>
        /// Holds one Guid per row that FillAvailableDevicesListBoxes adds to the available table,
        /// in the same order, so index i names the device in row i. The SystemXml and FinalXml
        /// setters rely on this pairing to match saved Guids to rows.
        /// </summary>
        readonly List<Guid> fGuidList = new List<Guid>();
        /// <summary>
        /// Device icons keyed by device name, rebuilt on every fill of the available list. The
        /// row-style handlers read it; a missing key yields null from the Hashtable indexer, which
        /// leaves the row without an icon.
        /// </summary>
        private Hashtable image;

        /// <summary>
        /// Contains the configuration datalist.
        /// </summary>
        private readonly List<ListBoxData> theListBoxDataCollection = new List<ListBoxData>();
        /// <summary>
        /// True while the form holds a configuration that was never saved; false after a file is
        /// loaded or saved. The Save handler reads it to decide between asking for a name and
        /// overwriting the edited file.
        /// </summary>
        private bool bNewState;

        /// <summary>
        /// To get/set data from wheather to edit or to save as new.
        /// </summary>
        public string EditFileName
        {
            get
            {
                return mEditFileName;
            }
            set
            {
                mEditFileName = value;
                // An empty name is only stored: no file is read and the state flag is left as it
                // was.
                if (mEditFileName == string.Empty)
                    return;
                
                // The flag must be cleared before FillControls runs. The ResetControls call inside
                // FillControls clears mEditFileName only in the new state, so reversing these
                // lines would wipe the name just set.
                bNewState = false;
                // The name is relative to the configuration folder, e.g. "Lab1.sysconf" loads
                // Lab1.sysconf from that folder, and the title then reads "Lab1 - Configuration".
                // Read or parse errors from the file propagate to the caller of this setter.
                FillControls(theConfigFinder.ConfigFileFolder+ Path.DirectorySeparatorChar + mEditFileName);
                if (mEditFileName != null)
                    SetTheFormTitle(Path.GetFileNameWithoutExtension(mEditFileName));
            }
        }

        /// <summary>
        /// File name of the configuration being edited, with or without the .sysconf extension;
        /// empty for a new configuration. SaveWithValidation strips the extension before writing,
        /// so both forms name the same file.
        /// </summary>
        string mEditFileName = string.Empty;

        public bool NewState
        {
            get
            {
                return bNewState;
            }
            set
            {
                try
                {
                    bNewState = value;
                    // Only true acts: it wipes both lists and all collected device data through
                    // ResetControls. Setting false just records the flag.
                    if (bNewState)
                    {
                        ResetControls();
                    }
                }
                catch (Exception ex)
                {
                    // A failing reset is logged and shown, and the flag keeps the value just
                    // assigned.
                    ErrorLog.WriteErrorToFile(ex);
                    SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                }
            }
        }
        /// <summary>
        /// The Text column of the available list, kept so the cell-tip handler can read a row's
        /// device name by row index.
        /// </summary>
        private C1DataColumn descCol;
        /// <summary>
        /// Set to true by each move between the lists and back to false by ResetControls.
        /// </summary>
        public bool InSaveState = false;
        /// <summary>
        /// The Text column of the selected list, used the same way by the selected list's cell-tip
        /// handler.
        /// </summary>
        private C1DataColumn descColSelectedDevice;
        #region Property
        /// <summary>
        ///  Method will be invoked when SaveAs Called
        /// </summary>
        public string SaveAsFileName
        {

            get
            {
                return mSaveAsFileName;
            }
            set
            {
                mSaveAsFileName = value;
                // A non-empty name saves at once: FinalXml is written to the configuration folder
                // as that name plus .sysconf. SaveConfiguration then calls PutInEditMode, which
                // makes this name the edited file, so later Save commands overwrite it.
                if (mSaveAsFileName != string.Empty)
                {
                    
                    bNewState = false;
                    SaveConfiguration(mSaveAsFileName, FinalXml, false);
                }
            }
        }

        /// <summary>
        /// The last name given through SaveAsFileName; ResetControls clears it.
        /// </summary>
        string mSaveAsFileName = string.Empty;
        
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public frmCreateNew()
        {
            InitializeComponent();
            // Every later file path is built from this finder's ConfigFileFolder.
            theConfigFinder = new ConfigFileFinder();
        }
        #endregion
        #endregion

        #region Method
        /// <summary>
        /// Creates the datatable.
        /// </summary>
        /// <returns>Datatable.</returns>
        private DataTable CreateTable()
        {
            // Both list boxes bind to tables of this shape: Text is the shown device name, Value
            // the DeviceDriverInfo, IconName the icon file, and Instance the 1-based copy number
            // of that device. SetListBoxesProperties hides columns 1 and 2 by index, so the column
            // order matters.
            DataTable table = new DataTable();
            table.Columns.Add("Text",typeof(string));
            table.Columns.Add("Value", typeof (DeviceDriverInfo));
            table.Columns.Add("IconName",typeof(string));
            table.Columns.Add("Instance",typeof(int));
            return table;
        }

        private const string CREATE_NEW = "Create new system configuration. \nTo create a new system configuration: select a device from the list of available devices, then click save configuration.";
        /// <summary>
        /// Combo text that means no type filter. It is compared with the combo's selected text when
        /// the available list is filled and when a device is moved back.
        /// </summary>
        private const string ALL_ITEMS = "All Items";
        private const string SAVE_AS = "Save As";
        private const string CONFIG = "Configuration";

        /// <summary>
        /// This method invoked when the form is loaded.
        /// </summary>
        private void frmCreateNew_Load(object sender, EventArgs e)
        {
            try
            {
                lblCofigurationHeader.Text = CREATE_NEW;
                // Enables per-row styling, so cbxDeviceType_FetchRowStyle is raised for the
                // combo's rows.
                cbxDeviceType.Splits[0].FetchRowStyles = true;                
                SetDeviceTypeCombo();                                
                // The tables must be bound before FillAvailableDevicesListBoxes, which casts the
                // available list's DataSource to a DataTable.
                SetListBoxesProperties();
                cbxDeviceType.Text = ALL_ITEMS;
                // Selects the whole "All Items" text so the combo shows the unfiltered choice
                // before the list is filled.
                cbxDeviceType.Select(0, cbxDeviceType.Text.Length);
                FillAvailableDevicesListBoxes();
                ((MainForm)MdiParent).SaveEvent += frmCreateNew_SaveEvent;
                ((MainForm)MdiParent).SaveAsEvent += frmCreateNew_SaveAsEvent;
                // Setting NewState runs ResetControls, which rebuilds both tables and reselects
                // combo row 0. The list filled above is therefore replaced, or left empty when
                // that row's text holds the placeholder.
                NewState = true;
            }
            catch (Exception exception)
            {
                // Load errors are only shown here; unlike the other handlers, this one writes
                // nothing to the error log.
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Sets the listboxes properties.
        /// </summary>
        private void SetListBoxesProperties()
        {
            // Fresh empty tables replace any earlier data source, so every row in both lists is
            // dropped.
            lbxAvailableDevices.DataSource = CreateTable();
            lbxSelectedDevices.DataSource = CreateTable();
             
            lbxAvailableDevices.Columns[0].Caption = "Available devices";
            descCol = lbxAvailableDevices.Columns[0];
            
            // Indexes 1 and 2 are Value and IconName from CreateTable. Only the Text column stays
            // visible, stretched to the list width.
            lbxAvailableDevices.Splits[0].ExtendRightColumn = true;
            lbxAvailableDevices.Splits[0].DisplayColumns[1].Visible = false;
            lbxAvailableDevices.Splits[0].DisplayColumns[2].Visible = false;
            lbxAvailableDevices.Splits[0].DisplayColumns["Instance"].Visible = false;
            lbxAvailableDevices.Splits[0].FetchRowStyles = true;

            lbxSelectedDevices.Columns[0].Caption = "Selected devices";
            // Kept for lbxSelectedDevices_FetchCellTips, which reads this column by row index.
            descColSelectedDevice = lbxSelectedDevices.Columns[0];
            lbxSelectedDevices.Splits[0].ExtendRightColumn = true;
            lbxSelectedDevices.Splits[0].DisplayColumns[1].Visible = false;
            lbxSelectedDevices.Splits[0].DisplayColumns[2].Visible = false;
            lbxSelectedDevices.Splits[0].DisplayColumns["Instance"].Visible = false;
            lbxSelectedDevices.Splits[0].FetchRowStyles = true;
        }

        /// <summary>
        /// Sets the device type combo.
        /// </summary>
        private void SetDeviceTypeCombo()
        {
            // The "Devices" application setting holds XML whose DeviceTypeCollection element has
            // one child per device type, each with optional Text and DeviceIcon elements.
            // Malformed XML throws on the InnerXml assignment below, and the error reaches the
            // load handler.
            string allDevices = GeneralFunctions.GetAppConfig("Devices");

            var cbtab = new DataTable();
            cbtab.Columns.Add("Text");
            cbtab.Columns.Add("Icon");
            var xmlDoc = new XmlDocument { InnerXml = allDevices };
            XmlNode xmlDeviceTypeNode = xmlDoc.SelectSingleNode("DeviceTypeCollection");
            // Without a DeviceTypeCollection element the combo gets an empty table.
            if (xmlDeviceTypeNode != null)
                foreach (XmlNode itemNode in xmlDeviceTypeNode)
                {
                    DataRow newRow = cbtab.NewRow();
                    XmlNode deviceTextNode = itemNode.SelectSingleNode("Text");
                    // A missing child leaves its cell DBNull, which the combo's row-style handler
                    // treats as no icon.
                    if (deviceTextNode != null)
                        newRow["Text"] = deviceTextNode.InnerText;
                    XmlNode deviceIconNode = itemNode.SelectSingleNode("DeviceIcon");
                    if (deviceIconNode != null)
                        newRow["Icon"] = deviceIconNode.InnerText;

                    cbtab.Rows.Add(newRow);
                }
            cbxDeviceType.DisplayMember = "Text";
            cbxDeviceType.DropMode = DropModeEnum.None;
            cbxDeviceType.ComboStyle = ComboStyleEnum.DropdownList;
            cbxDeviceType.ColumnHeaders = false;
            cbxDeviceType.VisualStyle = VisualStyle.System;
            cbxDeviceType.Splits[0].ExtendRightColumn = true;
            // Column 1, hidden at the end, is Icon, so only the type text appears in the
            // drop-down.
            cbxDeviceType.ColumnWidth = cbxDeviceType.Width;
            cbxDeviceType.DataSource = cbtab;
            cbxDeviceType.Splits[0].DisplayColumns[1].Visible = false;
        }

        /// <summary>
        /// Handles the main form's Save command. Each loaded instance of this form subscribes, so
        /// every instance other than the sender returns at once.
        /// </summary>
        public void frmCreateNew_SaveEvent(object sender, EventArgs e)
        {
            try
            {
                frmCreateNew frmCreateNewInstance = sender as frmCreateNew;
                if ((frmCreateNewInstance == null) || (!frmCreateNewInstance.Equals(this)))
                {
                    return;
                }

                // A new configuration has no file yet, so it goes through the Save As dialog. An
                // edited one is overwritten through SaveWithValidation. Both paths first require
                // every device plug-in to accept the full system XML.
                if (frmCreateNewInstance.NewState)
                {
                    if (lbxSelectedDevices == null || lbxSelectedDevices.ListCount == 0)
                    {
                        SHMessageBox.Show("Please select device to save configuration.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                        lbxAvailableDevices.Focus();
                        return;
                    }

                    // The dialog starts in the configuration folder; the path ends with a
                    // separator so the dialog can append a file name.
                    frmSaveAsDialog saveAsDlg = new frmSaveAsDialog {StrFilePath = theConfigFinder.ConfigFileFolder + Path.DirectorySeparatorChar, FormBorderStyle = FormBorderStyle.FixedSingle, MaximizeBox = false, MinimizeBox = false, Text = SAVE_AS, TheMainForm = MdiParent as MainForm};

                    // Reading SystemXml rebuilds the configuration and may load plug-ins to fill
                    // defaults for devices never configured, so plug-in errors land in the catch
                    // below.
                    if (IsCompleteConfigValid(SystemXml))
                    {
                        saveAsDlg.ShowDialog();
                    }
                    else
                    {
                        SHMessageBox.Show("Configuration data is invalid.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    }
                }
                else
                {
                    if (IsCompleteConfigValid(SystemXml))
                    {
                        SaveWithValidation();
                    }
                    else
                    {
                        SHMessageBox.Show("Configuration data is invalid.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, including plug-in load errors, is logged and reported as a failed
                // save.
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message + "\n\nConfiguration saving failed.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        private void SaveWithValidation()
        {
            // An edited configuration that was emptied cannot be saved over the old file.
            if (lbxSelectedDevices == null || lbxSelectedDevices.ListCount == 0)
            {
                SHMessageBox.Show("Please select device to save configuration.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Information);
                lbxAvailableDevices.Focus();
                return;
            }
            // When the collection and the selected list differ in length, each selected row's
            // plug-in is loaded through SetDefaultValuesInListBoxCollection. A missing or broken
            // assembly therefore fails here, before anything is written.
            if (lbxSelectedDevices.ListCount != theListBoxDataCollection.Count)
            {
                for (int i = 0; i < lbxSelectedDevices.ListCount; i++)
                {
                    SetDefaultValuesInListBoxCollection(i);
                }
            }
            // E.g. an edit name of "Lab1.sysconf" becomes "Lab1", which SaveConfiguration writes
            // back as Lab1.sysconf in the configuration folder. The stripped name is also stored
            // in ConfigUtils.LastSavedConfig.
            ConfigUtils.LastSavedConfig = mEditFileName.Replace(".sysconf", "");

            SaveConfiguration(ConfigUtils.LastSavedConfig, FinalXml, false);
            SetTheFormTitle(mEditFileName.Replace(".sysconf", ""));
            
            //to show in "view configuration" when anyone view all saved configurations
            var frm = (frmViewConfiguration)FormFactory.ShowForms("frmViewConfiguration", MdiParent as MainForm);
            // Brings the view-configuration form to the front after the save.
            frm.Focus();
        }

        /// <summary>
        /// Method to reset the controls.
        /// </summary>
        private void ResetControls()
        {
            // Returns the form to an empty configuration by clearing the collected data and both
            // lists, then replacing the file finder and the bound tables.
            theListBoxDataCollection.Clear();
            lbxAvailableDevices.ClearItems();
            lbxSelectedDevices.ClearItems();
            theConfigFinder = new ConfigFileFinder();
            SetListBoxesProperties();
            // The first combo row is selected. If its text holds the placeholder, the available
            // list stays empty; otherwise it is refilled for that row's type.
            cbxDeviceType.SelectedIndex = 0;
            if (cbxDeviceType.Text.Contains("Please Select"))
            {
                cbxDeviceType.SelectedIndex = 0;
            }
            else
            {
                FillAvailableDevicesListBoxes();
            }
            // An empty title shows plain "Configuration" on the MDI parent.
            SetTheFormTitle(string.Empty);
            mSaveAsFileName = string.Empty;
            // Outside the new state the edit name survives the reset, which FillControls and the
            // Clear button rely on.
            if (bNewState)
                mEditFileName = string.Empty;
            InSaveState = false;
        }

        /// <summary>
        /// This method will be invoked when save as event fires..
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void frmCreateNew_SaveAsEvent(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can close and dispose the dialog,
            // whether it was shown, the method returned early or an exception was thrown.
            var saveAsDialog = default(frmSaveAsDialog);

            // The handler has no catch, so an exception propagates to the code that raised
            // SaveAsEvent, after the dialog has been disposed.
            try
            {
                var frmCreateNew = sender as frmCreateNew;
                if ((frmCreateNew == null) || (!frmCreateNew.Equals(this)))
                {
                    return;
                }

                // Save As needs at least one selected device.
                if (lbxSelectedDevices == null || lbxSelectedDevices.ListCount == 0)
                {
                    SHMessageBox.Show("Please select device to save configuration.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                    lbxAvailableDevices.Focus();
                    return;
                }

                int samplerCount = GetSamplerCount();

                // At most one autosampler or DBSA may be selected. With more, Save As stops and
                // the selected list gets focus.
                if (samplerCount > 1)
                {
                    SHMessageBox.Show("You have more than one (auto)sampler selected." + Environment.NewLine + "Please select only one autosampler or DBSA.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Question);
                    lbxSelectedDevices.Focus();
                    return;
                }

                // The dialog is prefilled with the current name without its extension, e.g.
                // "Lab1". In the new state the edit name is empty, so this field is too.
                saveAsDialog = new frmSaveAsDialog {FormBorderStyle = FormBorderStyle.FixedSingle, MaximizeBox = false , MinimizeBox = false , Text = SAVE_AS , TheMainForm = MdiParent as MainForm, StrFilePath = theConfigFinder.ConfigFileFolder + Path.DirectorySeparatorChar, ConfigurationName = Path.GetFileNameWithoutExtension(EditFileName)};
                

                saveAsDialog.ShowDialog();
            }
            finally
            {

                if (saveAsDialog != null)
                {
                    saveAsDialog.Close();
                    saveAsDialog.Dispose();
                }
            }
        }
        #region SystemXml
        /// <summary>
        /// Gets/Sets System.Xml string.
        /// </summary>
        public string SystemXml
        {
            get
            {
                // Builds the configuration from the selected list in table row order. The result
                // is a SystemConfiguration root with one DeviceConfiguration element per row,
                // holding the device Guid in upper case, an instance number and the device's own
                // XML as content.
                var xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                xmlDoc.AppendChild(xmldecl);
                XmlElement systemConfigElement = xmlDoc.CreateElement("SystemConfiguration");
                xmlDoc.AppendChild(systemConfigElement);
                var theSelectedDeviceTable = (DataTable)lbxSelectedDevices.DataSource;
                int iCntr = 1;
                for (int tableCntr = 0; tableCntr < theSelectedDeviceTable.Rows.Count; tableCntr++)
                {
                    var theDeviceInfo = (DeviceDriverInfo)theSelectedDeviceTable.Rows[tableCntr]["Value"];
                    XmlElement deviceConfigElement = xmlDoc.CreateElement("DeviceConfiguration");
                    XmlAttribute devConfigGuidAttr = xmlDoc.CreateAttribute("Guid");
                    // Upper case makes the Guid text match the containment test below and the
                    // comparisons in the setters.
                    devConfigGuidAttr.InnerText = theDeviceInfo.General.DeviceGuid.ToString().ToUpper();
                    deviceConfigElement.Attributes.Append(devConfigGuidAttr);
                    XmlAttribute instanceAttr = xmlDoc.CreateAttribute("instance");

                    // The root's XML built so far contains this Guid only if an earlier element
                    // used it. Consecutive rows of one device therefore count up: rows A, A give
                    // instances 1 and 2. A device seen for the first time restarts the counter at
                    // 1.
                    if (systemConfigElement.InnerXml.Contains(devConfigGuidAttr.InnerText))
                    {
                        ++iCntr;
                        instanceAttr.InnerText = iCntr.ToString("0");

                    }
                    else
                    {
                        iCntr = 1;
                        instanceAttr.InnerText = iCntr.ToString("0");
                    }
                    deviceConfigElement.Attributes.Append(instanceAttr);
                    // The stored entry is matched by driver-info reference and instance. A row
                    // without one gets a temporary ListBoxData that is not added to the
                    // collection. When an entry is found, filling its ConfigData below also
                    // updates the collection.
                    var listBoxDataObj = theListBoxDataCollection.FirstOrDefault(d => d.Info == theDeviceInfo && d.DeviceInstance == iCntr) ?? new ListBoxData(theDeviceInfo,
                                                         theSelectedDeviceTable.Rows[tableCntr]["Text"].ToString(), iCntr);
                    // The row's configured data is used; when it carries no data the
                    // device's plug-in supplies its defaults; an empty answer aborts the whole
                    // build with an exception.
                    if (listBoxDataObj.ConfigData == null)
                    {
                        string sConfigDetails = listBoxDataObj.Info.General.DriverPath + Path.DirectorySeparatorChar +
                                                listBoxDataObj.Info.Config.ConfigAssembly;
                        string objectname = listBoxDataObj.Info.Config.ConfigClass;

                        // The plug-in is loaded by file path from the driver's folder. ConfigClass
                        // must name a type in that assembly that implements IConfig, or a
                        // TypeLoadException stops the build.
                        Assembly assembly = Assembly.LoadFrom(sConfigDetails);
                        Type type = assembly.GetType(objectname);

                        if (type == null)
                        {
                            throw new TypeLoadException("Type '" + objectname + "' could not be obtained from " + Path.GetFileName(sConfigDetails) + ".");
                        }
                        var theConfigController = Activator.CreateInstance(type) as IConfig;
                        if (theConfigController == null)
                        {
                            throw new TypeLoadException("Type '" + objectname + "' has no implementation for IConfig.");
                        }
                        // ConfigData is null in this branch, so the plug-in starts without data,
                        // and its GetConfigData answer becomes the device's default XML.
                        theConfigController.SetConfigData(listBoxDataObj.ConfigData);

                        string strImData = theConfigController.GetConfigData();
                        if (string.IsNullOrEmpty(strImData))
                        {
                            throw new Exception("IConfig interface method GetConfigData did not return any config data");
                        }
                        listBoxDataObj.ConfigData = strImData;
                    }
                    // Assigning InnerXml parses the device data, so text that is not well-formed
                    // XML throws at this point.
                    deviceConfigElement.InnerXml = listBoxDataObj.ConfigData;

                    systemConfigElement.AppendChild(deviceConfigElement);
                }
                return xmlDoc.InnerXml;
            }

            set
            {
                // With no XmlResolver, loading resolves no external DTDs or entities.
                var xml = new XmlDocument { XmlResolver = null };
                try
                {
                    xml.LoadXml(value);
                }
                catch (XmlException)
                {
                    // The rejected XML is shown before the exception is rethrown to the caller.
                    SHMessageBox.Show("Error setting system XML. The XML was:"+Environment.NewLine+value, "Error",SHMessageBox.MessageBoxButtons.OK,SHMessageBox.MessageBoxIcons.Error);
                    throw;
                }
                XmlNode xmlNode = xml.SelectSingleNode("SystemConfiguration");
                // The loop reads a copy because MoveIntoSelectedDevice deletes rows from the live
                // available table as devices reach their limit. The copy keeps row indexes aligned
                // with fGuidList.
                var theAvailableDeviceTable = ((DataTable)(lbxAvailableDevices.DataSource)).Copy();
                if (xmlNode != null)
                {
                    foreach (XmlNode deviceConfigNode in xmlNode)
                    {
                        if (deviceConfigNode.Attributes != null)
                        {
                            string guidStr = deviceConfigNode.Attributes["Guid"].InnerText.ToUpper();
                            // Each element needs both a Guid and an instance attribute. A missing
                            // attribute or a non-numeric instance throws and aborts the load.
                            int inst = int.Parse(deviceConfigNode.Attributes["instance"].InnerText);
                            for (int i = 0; i < theAvailableDeviceTable.Rows.Count; i++)
                            {
                                // Each available row whose Guid matches passes this element's
                                // inner XML and instance to MoveIntoSelectedDevice. A saved Guid
                                // that matches no row is skipped without notice.
                                if (string.Compare(fGuidList[i].ToString(), guidStr, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    MoveIntoSelectedDevice(theAvailableDeviceTable.Rows[i]["Text"].ToString(), deviceConfigNode.InnerXml, inst);  
                                }

                            }
                        }
                    }
                }
                lbxAvailableDevices.ClearItems();
            }
        }

        #endregion

        /// <summary>
        /// To get the list at a particular index.
        /// </summary>
        /// <param name="strDeviceName">Device name.</param>
        /// <param name="iInstance"> </param>
        /// <returns>List single object.</returns>
        private int GetListboxDataCollectionSingleIndex(string strDeviceName, int iInstance)
        {
            // Linear search for the entry with this device name and instance. Names are trimmed on
            // both sides and compared ordinally, so case must match.
            int iIndex = 0;
            for (; iIndex < theListBoxDataCollection.Count; iIndex++)
            {
                ListBoxData theListBoxData = theListBoxDataCollection[iIndex];
                if (string.CompareOrdinal(theListBoxData.Info.General.DeviceName.Trim(), strDeviceName.Trim()) == 0)
                {
                    if (theListBoxData.DeviceInstance.Equals(iInstance))
                    return iIndex;
                }
            }
            iIndex--;
            return iIndex;

        }

        /// <summary>
        /// Loads the data from selected device into a collection.
        /// </summary>
        /// <param name="showDialog">showDialog.</param>
        private void LoadAndShowDeviceConfigDlg(bool showDialog)
        {
            // Without a selected row nothing is loaded.
            if (lbxSelectedDevices.SelectedIndex == -1) return;
            // The view's copy lists the rows as displayed, without deleted ones, so SelectedIndex
            // addresses the row the user sees.
            DataTable theSelectedTable = ((DataTable)(lbxSelectedDevices.DataSource)).DefaultView.ToTable();
            string strDeviceName = theSelectedTable.Rows[lbxSelectedDevices.SelectedIndex]["Text"].ToString();
            // An empty Instance cell counts as instance 1.
            int iInstance = int.Parse(theSelectedTable.Rows[lbxSelectedDevices.SelectedIndex]["Instance"] == DBNull.Value ? "1" : theSelectedTable.Rows[lbxSelectedDevices.SelectedIndex]["Instance"].ToString());
            int iListCollectionIndex = GetListboxDataCollectionSingleIndex(strDeviceName, iInstance);

            ListBoxData theSelectedDeviceData = theListBoxDataCollection[iListCollectionIndex];
            if (theSelectedDeviceData != null)
            {
                string theConfigPath = theSelectedDeviceData.Info.General.DriverPath + Path.DirectorySeparatorChar +
                                       theSelectedDeviceData.Info.Config.ConfigAssembly;
                string allDevClass = theSelectedDeviceData.Info.Config.ConfigClass;

                // Same plug-in loading rules as in SystemXml. A wrong path raises
                // FileNotFoundException, which ConfigureDevice reports by file name.
                Assembly assembly = Assembly.LoadFrom(theConfigPath);
                Type type = assembly.GetType(allDevClass);

                if (type == null)
                {
                    throw new TypeLoadException("Type '" + allDevClass + "' could not be obtained from " + Path.GetFileName(theConfigPath) + ".");
                    
                }
                var m_objConfig = Activator.CreateInstance(type) as IConfig;
                if (m_objConfig == null)
                {
                    throw new TypeLoadException("Type '" + allDevClass + "' has no implementation for IConfig.");
                }

                string strImData = theSelectedDeviceData.ConfigData;
                // The plug-in starts from the device's stored XML, which is null for a device
                // never configured.
                m_objConfig.SetConfigData(strImData);

                // With showDialog false, the method only loads the plug-in and hands it the data.
                if (showDialog)
                {
                    int iSelectedInstance = theSelectedDeviceData.DeviceInstance;
                    // The dialog receives the instance as text, e.g. "2" for the second copy of a
                    // device.
                    DialogResult res = m_objConfig.ShowDialog(iSelectedInstance.ToString("0"));

                    if (res == CoreMain.InterfaceDefinitions.DialogResult.OK)
                    {
                        string strNewData = m_objConfig.GetConfigData();
                        // An OK result with no data is treated as a plug-in error, and the stored
                        // data is left unchanged.
                        if (string.IsNullOrEmpty(strNewData))
                        {
                            throw new Exception("IConfig interface method GetConfigData did not return any config data");
                        }
                        // Only a real change raises the main form's not-saved warning; confirming
                        // without edits does not.
                        if(strImData!=strNewData)((MainForm)MdiParent).ShowNotSavedWarning = true;
                        theSelectedDeviceData.ConfigData = strNewData;
                        
                    }
                    
                }
            }
        }

        /// <summary>
        /// This method will be invoked after clicking the right shift button.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void btnRightShift_Click(object sender, EventArgs e)
        {
            try
            {
                // A move needs a selected available row.
                if (lbxAvailableDevices.SelectedIndex == -1)
                {
                    SHMessageBox.Show("Please select a device first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                    lbxAvailableDevices.Focus();
                    return;
                }

                // A FileNotFoundException is reported by file name only; other failures show their
                // own message. Both are logged.
                MoveDataFromAvailableToSelected(lbxAvailableDevices.SelectedIndex);
            }
            catch (System.IO.FileNotFoundException fnfe)
            {
                ErrorLog.WriteErrorToFile(fnfe);
                SHMessageBox.Show("File not found: " + System.IO.Path.GetFileName(fnfe.FileName) + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// this method will move text from available list to selected list.
        /// </summary>
        /// <param name="iSelectedIndex">Selected index.</param>
        private void MoveDataFromAvailableToSelected(int iSelectedIndex)
        {
            if (iSelectedIndex == -1)
            {
                SHMessageBox.Show("Please select a device first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                lbxAvailableDevices.Focus();
                return;
            }
            // Marks the form as changed before the tables are touched.
            InSaveState = true;
            var availableDeviceTable = (DataTable)(lbxAvailableDevices.DataSource);
            var selectedDeviceTable = (DataTable)(lbxSelectedDevices.DataSource);
            string deviceName;
            deviceName = availableDeviceTable.Rows[iSelectedIndex]["Text"].ToString();
            // GetMaximumInstance returns 0 when the device is missing from the catalog or its
            // limit cannot be converted. With a limit of 0, the check below refuses every add.
            int iMaxInst = GetMaximumInstance(deviceName);
            // Single quotes are doubled so a name containing one stays valid inside the
            // DataTable.Select filter, e.g. Pump's becomes 'Pump''s'.
            DataRow[] foundRow = selectedDeviceTable.Select("Text = '" + deviceName.Replace("'", "''") + "'");
            // E.g. with a limit of 2 and two copies already selected, a third is refused with a
            // message.
            if (foundRow.Length >= iMaxInst)
            {
                SHMessageBox.Show(deviceName + " already present.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                return;
            }
            DataRow row = selectedDeviceTable.NewRow();
            //set row into Selected Devices list
            row["Text"] = availableDeviceTable.Rows[iSelectedIndex]["Text"];
            row["Value"] = availableDeviceTable.Rows[iSelectedIndex]["Value"];
            row["IconName"] = availableDeviceTable.Rows[iSelectedIndex]["IconName"];
            row["Instance"] = "1";
            // The new row's instance is one more than the number of rows of this device already
            // selected. With copies 1 and 2 present, the loop leaves 3.
            int iInstance = 1;
            foreach (DataRow dtrow in selectedDeviceTable.Rows)
            {
                if (dtrow["Text"].ToString().Equals(row["Text"].ToString()))
                {
                    iInstance++;
                    row["Instance"] = iInstance.ToString("0");
                }
            }
            selectedDeviceTable.Rows.Add(row);

            //Add collection selected list into global list collection
            var theListDeviceInfo = (DeviceDriverInfo)selectedDeviceTable.Rows[selectedDeviceTable.Rows.Count - 1]["Value"];
            deviceName = selectedDeviceTable.Rows[selectedDeviceTable.Rows.Count - 1]["Text"].ToString();
            var theListBoxData=new ListBoxData(theListDeviceInfo, deviceName, iInstance);
            // The new entry carries no config data yet; configuring or saving later fills it from
            // the plug-in.
            theListBoxDataCollection.Add(theListBoxData);
            lbxSelectedDevices.DataSource = selectedDeviceTable;
            foundRow = selectedDeviceTable.Select("Text = '" + deviceName.Replace("'", "''") + "'");
            // Once the last allowed copy is selected, the device leaves the available list, e.g. a
            // device limited to 1 disappears after its first move.
            if (foundRow.Length == iMaxInst)
            {
                //delete row from available list
                availableDeviceTable.Rows[iSelectedIndex].Delete();
            }
            
        }

        /// <summary>
        /// Method will add the data to selected list.
        /// </summary>
        /// this method called when load new persistent data.
        /// <param name="strDeviceName">Device name.</param>
        /// <param name="strXML">xml data</param>
        /// <param name="iInstance"> </param>
        private void MoveIntoSelectedDevice(string strDeviceName,string strXML,int iInstance)
        {
            // Used when saved XML is loaded. Unlike a manual move, it takes the instance number
            // from the file and keeps the saved device XML as the entry's config data.
            var availableDeviceTable = (DataTable)(lbxAvailableDevices.DataSource);
            var selectedDeviceTable = (DataTable)(lbxSelectedDevices.DataSource);
            DataRow[] foundRow = availableDeviceTable.Select("Text='" + strDeviceName.Replace("'", "''") + "'");
            // A device no longer in the live available table, for example because earlier elements
            // already reached its limit, is skipped.
            if (foundRow.Length == 0)
            {
                return;
            }
            InSaveState = true;
            // Unlike MoveDataFromAvailableToSelected, the limit is checked only after adding, to
            // decide whether the available row goes.
            int iMaxInst = GetMaximumInstance(strDeviceName);
            
            DataRow row = selectedDeviceTable.NewRow();
            //set row into Selected Devices list
            row["Text"] = foundRow[0]["Text"];
            row["Value"] = foundRow[0]["Value"];
            row["IconName"] = foundRow[0]["IconName"];
            row["Instance"] = iInstance;
            
            selectedDeviceTable.Rows.Add(row);

            //Add collection selected list into global list collection
            var theListDeviceInfo = (DeviceDriverInfo)foundRow[0]["Value"];
            string deviceName = (string)foundRow[0]["Text"];
            var theListBoxData = new ListBoxData(theListDeviceInfo, deviceName, iInstance) {ConfigData = strXML};
            theListBoxDataCollection.Add(theListBoxData);
            lbxSelectedDevices.DataSource = selectedDeviceTable;
            DataRow[] selectedIndexRow = selectedDeviceTable.Select("Text='" + strDeviceName.Replace("'", "''") + "'");
            // When the selected count reaches the limit, the device's available row is deleted, so
            // further saved copies of it are skipped by the check above.
            if (iMaxInst == Convert.ToInt32(selectedIndexRow.Length))
            {
                //delete row from available list
                foundRow[0].Delete();
            }
        }
        /// <summary>
        /// this method will be invoked when left shift button will be clicked.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void btnLeftShift_Click(object sender, EventArgs e)
        {
            try
            {
                // A -1 index is handled inside MoveDataFromSelectedToAvailable.
                MoveDataFromSelectedToAvailable(lbxSelectedDevices.SelectedIndex);
            }
            catch (System.IO.FileNotFoundException fnfe)
            {
                ErrorLog.WriteErrorToFile(fnfe);
                SHMessageBox.Show("File not found: " + System.IO.Path.GetFileName(fnfe.FileName) + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// this method will move text from selected list to available list.
        /// </summary>
        /// <param name="iSelectedIndex">Selected index.</param>
        private void MoveDataFromSelectedToAvailable(int iSelectedIndex)
        {
            // The combo's selected text decides below whether the device is listed again as
            // available.
            string cmbappText = cbxDeviceType.SelectedText;
            if (iSelectedIndex == -1)
            {
                SHMessageBox.Show("Please select a device first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Information);
                lbxSelectedDevices.Focus();
                return;
            }
            InSaveState = true;
            var availableDeviceTable = (DataTable)(lbxAvailableDevices.DataSource);
            var selectedDeviceTable = (DataTable)(lbxSelectedDevices.DataSource);
            var deviceName = selectedDeviceTable.Rows[iSelectedIndex]["Text"].ToString();
            // The removed row's instance picks which collection entry to drop; the later instances
            // of that device shift down.
            int removedInstance = Convert.ToInt32(selectedDeviceTable.Rows[iSelectedIndex]["Instance"]);
            // Tells whether the device is still listed as available, which happens while it is
            // below its limit.
            DataRow[] foundAvailableRow = availableDeviceTable.Select("Text = '" + deviceName.Replace("'", "''") + "'");
            string strDeviceType = GetDeviceType(deviceName);
            int iInstance;
            // A row is restored only when the filter is All Items or equals the device's type, and
            // only when the device is not already listed.
            if ((cmbappText == ALL_ITEMS) || (cmbappText == strDeviceType))
            {
                if (foundAvailableRow.Length == 0)
                {
                    DataRow row = availableDeviceTable.NewRow();
                    row["Text"] = selectedDeviceTable.Rows[iSelectedIndex]["Text"];
                    row["Value"] = selectedDeviceTable.Rows[iSelectedIndex]["Value"];
                    row["IconName"] = selectedDeviceTable.Rows[iSelectedIndex]["IconName"];
                    row["Instance"] = selectedDeviceTable.Rows[iSelectedIndex]["Instance"];
                    int.TryParse(row["Instance"].ToString(), out iInstance);
                    availableDeviceTable.Rows.Add(row);
                }
                deviceName = selectedDeviceTable.Rows[iSelectedIndex]["Text"].ToString();

                // Exactly one entry is removed, the selected instance's; the later instances of
                // the device move down by one, as their rows are renumbered below.
                for (int iIndex = theListBoxDataCollection.Count - 1; iIndex >= 0; iIndex--)
                {
                    var theListBoxData = theListBoxDataCollection[iIndex];
                    if (theListBoxData.Info.General.DeviceName.Equals(deviceName) && theListBoxData.DeviceInstance == removedInstance)
                    {
                        theListBoxDataCollection.RemoveAt(iIndex);
                        theListBoxDataCollection.ForEach(d => { if (d.Info.General.DeviceName.Equals(deviceName) && d.DeviceInstance > removedInstance) d.DeviceInstance--; });
                        break;
                    }
                }
                selectedDeviceTable.Rows[iSelectedIndex].Delete();
                iInstance = 0;
                // After the deletion, Select returns only the device's remaining rows.
                foundAvailableRow = selectedDeviceTable.Select("Text = '" + deviceName.Replace("'", "''") + "'");
                if (foundAvailableRow.Length != 0)
                {
                    foreach (DataRow row in foundAvailableRow)
                    {
                        iInstance++;
                        row["Instance"] = iInstance.ToString("0");
                    }
                }
            }
            else
            {
                // Under a filter that excludes the device's type, no available row is restored.
                // The collection and the remaining instances are updated as in the branch above.
                deviceName = selectedDeviceTable.Rows[iSelectedIndex]["Text"].ToString();

                for (int iIndex = theListBoxDataCollection.Count - 1; iIndex >= 0; iIndex--)
                {
                    var theListBoxData = theListBoxDataCollection[iIndex];
                    if (theListBoxData.Info.General.DeviceName.Equals(deviceName) && theListBoxData.DeviceInstance == removedInstance)
                    {
                        theListBoxDataCollection.RemoveAt(iIndex);
                        theListBoxDataCollection.ForEach(d => { if (d.Info.General.DeviceName.Equals(deviceName) && d.DeviceInstance > removedInstance) d.DeviceInstance--; });
                        break;
                    }
                }
                selectedDeviceTable.Rows[iSelectedIndex].Delete();
                iInstance = 0;
                foundAvailableRow = selectedDeviceTable.Select("Text = '" + deviceName.Replace("'", "''") + "'");
                if (foundAvailableRow.Length != 0)
                {
                    foreach (DataRow row in foundAvailableRow)
                    {
                        iInstance++;
                        row["Instance"] = iInstance.ToString("0");
                    }
                }
            }
        }

        /// <summary>
        /// this method will be invoked when configure button will be clicked.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void BtnConfigureClick(object sender, EventArgs e)
        {
            // Same path as a double-click on the selected list.
            ConfigureDevice();
        }

        /// <summary>
        /// This method will be invoked when user will click the Configure button or when user will double click on selected list.
        /// </summary>
        private void ConfigureDevice()
        {
            try
            {
                // A list with a single device selects it automatically, so Configure works without
                // a click.
                if (lbxSelectedDevices.ListCount == 1)
                {
                    lbxSelectedDevices.SelectedIndex = 0;
                }
                if (lbxSelectedDevices.SelectedIndex == -1)
                {
                    SHMessageBox.Show("Please select a device first.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                      SHMessageBox.MessageBoxIcons.Information);
                    lbxSelectedDevices.Focus();
                    return;
                }

                // More than one autosampler or DBSA blocks configuring any device.
                int samplerCount = GetSamplerCount();

                if (samplerCount > 1)
                {
                    SHMessageBox.Show("You have more than one (auto)sampler selected." + Environment.NewLine + "Please select only one autosampler or DBSA.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Question);
                    lbxSelectedDevices.Focus();
                    return;
                }

                // The plug-in is loaded first so assembly or type errors surface before the
                // dialog. The dialog then edits the selected device's stored data.
                SetDefaultValuesInListBoxCollection(lbxSelectedDevices.SelectedIndex);
                LoadAndShowDeviceConfigDlg(true);
            }
            catch (System.IO.FileNotFoundException fnfe)
            {
                ErrorLog.WriteErrorToFile(fnfe);
                SHMessageBox.Show("File not found: " + System.IO.Path.GetFileName(fnfe.FileName) + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
            catch (System.IO.IOException ioE)
            {
                ErrorLog.WriteErrorToFile(ioE);
                SHMessageBox.Show(ioE.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Method will return the number of selected samplers.
        /// </summary>
        /// <returns>Sampler count.</returns>
        public int GetSamplerCount()
        {
            // Counts selected rows whose device type is exactly "Autosampler" or "DBSA", compared
            // case-sensitively. Each instance counts, so two copies of one autosampler give 2.
            int samplerCount = 0;

            var selectedDeviceTable = (DataTable) lbxSelectedDevices.DataSource;

            if (selectedDeviceTable.Rows.Count > 0)
            {
                for (int i = 0; i < selectedDeviceTable.Rows.Count; i++)
                {
                    DeviceDriverInfo deviceDriverInfo =
                        selectedDeviceTable.Rows[i]["Value"] as DeviceDriverInfo;
                    // Every Value cell is expected to hold a DeviceDriverInfo, as CreateTable's
                    // column type requires.
                    Debug.Assert(deviceDriverInfo != null);
                    if (deviceDriverInfo.General.DeviceType == "Autosampler" || deviceDriverInfo.General.DeviceType == "DBSA")
                        samplerCount++;

                }
            }

            return samplerCount;
        }

        /// <summary>
        /// Method will return the device type.
        /// </summary>
        /// <param name="deviceName">Device name.</param>
        /// <returns>Device type.</returns>
        private string GetDeviceType(string deviceName)
        {
            // Returns the type of the first catalog device with exactly this name, or an empty
            // string when none matches.
            string strDeviceType = string.Empty;
            TheDriverInfo = DriverFinder.Instance;
            foreach (DeviceDriverInfo theInfo in TheDriverInfo.DeviceDriverInfo)
            {
                if (theInfo.General.DeviceName == deviceName)
                {
                    strDeviceType = theInfo.General.DeviceType;
                    break;
                }
            }
            return strDeviceType;
        }

        /// <summary>
        /// Method will return the maximum instance for the selected device.
        /// </summary>
        /// <param name="devicename">Selected device.</param>
        /// <returns>Maximum instance value.</returns>
        private int GetMaximumInstance(string devicename)
        {
            // The name comparison ignores case. The result is 0 when no device matches or any
            // exception occurs, such as a limit that Convert.ToInt32 cannot convert.
            int iInstance = 0;
            try
            {
                foreach (DeviceDriverInfo theInfo in TheDriverInfo.DeviceDriverInfo)
                {
                    if (string.Compare(theInfo.General.DeviceName, devicename, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        iInstance = Convert.ToInt32(theInfo.General.MaximumInstances);
                        break;
                    }

                }
            }
            catch (Exception)
            {
                return 0;
            }
            return iInstance;
        }

        /// <summary>
        /// This method will populate the available list box and logs error if does not find.
        /// </summary>
        private void FillAvailableDevicesListBoxes()
        {
            try
            {
                // Rebuilds the available table in catalog order from DriverFinder.Instance,
                // keeping fGuidList and the image table in step with its rows.
                TheDriverInfo = DriverFinder.Instance;

                lbxAvailableDevices.Splits[0].ExtendRightColumn = true;
                var availableDeviceTable = (DataTable)(lbxAvailableDevices.DataSource);
                if (availableDeviceTable.Rows.Count > 0)
                    availableDeviceTable.Rows.Clear();
                if (fGuidList != null)
                {
                    fGuidList.Clear();
                }
                // A fresh table drops icons from earlier fills.
                image = new Hashtable();
                foreach (DeviceDriverInfo theDeviceInfo in TheDriverInfo.DeviceDriverInfo)
                {
                    int iInstance = 1;
                    // A device is listed when the combo's selected text is All Items or equals the
                    // device's type, both compared ignoring case.
                    if (String.Compare(cbxDeviceType.SelectedText, ALL_ITEMS, StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(theDeviceInfo.General.DeviceType, cbxDeviceType.SelectedText, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (theDeviceInfo.General.DeviceIcon != string.Empty)
                        {
                            // Icons are read from the driver's folder. A named icon whose file is
                            // absent is stored as null, so its row shows no picture.
                            if (File.Exists(theDeviceInfo.General.DriverPath + Path.DirectorySeparatorChar + theDeviceInfo.General.DeviceIcon))
                            {
                                var img = new Bitmap(theDeviceInfo.General.DriverPath + Path.DirectorySeparatorChar + theDeviceInfo.General.DeviceIcon);
                                if (!image.ContainsKey(theDeviceInfo.General.DeviceName))
                                    image.Add(theDeviceInfo.General.DeviceName, img);
                            }
                            else
                            {
                                image.Add(theDeviceInfo.General.DeviceName, null);
                            }
                        }
                        DataRow row = availableDeviceTable.NewRow();
                        row["Text"] = theDeviceInfo.General.DeviceName;
                        row["Value"] = theDeviceInfo;
                        row["IconName"] = theDeviceInfo.General.DeviceIcon;
                        // fGuidList still holds the Guids of earlier rows, so a catalog entry
                        // whose Guid already appeared gets Instance 2 and all others get 1.
                        if (fGuidList != null && fGuidList.Contains(theDeviceInfo.General.DeviceGuid))
                        {
                            iInstance++;
                            row["Instance"] = iInstance.ToString("0");
                        }
                        else
                        {
                            iInstance = 1;
                            row["Instance"] = iInstance.ToString("0");
                        }
                        availableDeviceTable.Rows.Add(row);
                        // Adding the Guid after its row keeps index i of fGuidList matched to row
                        // i of the table.
                        if (fGuidList != null) fGuidList.Add(theDeviceInfo.General.DeviceGuid);
                    }
                }
                lbxAvailableDevices.DataSource = availableDeviceTable;
                lbxAvailableDevices.DisplayMember = "Text";
                lbxAvailableDevices.ValueMember = "Value";

            }
            catch (FileNotFoundException fe)
            {
                ErrorLog.WriteErrorToFile(fe);
                // The missing file is logged, then rethrown as a plain Exception that names only
                // the file.
                throw new Exception("File not found: " + Path.GetFileName(fe.FileName) + ".");

            }
        }

        /// <summary>
        /// Method is used to fill the controls.
        /// </summary>
        /// <param name="strFileName">File name.</param>
        private void FillControls(string strFileName)
        {
            // Loading starts from a reset. The EditFileName setter has already cleared bNewState,
            // so the edit name survives.
            ResetControls();
            var xml = new XmlDocument { XmlResolver = null };
            // Errors in reading or parsing the file propagate to the EditFileName setter and its
            // caller.
            xml.Load(strFileName);
            // The list is refilled for the current filter so that the SystemXml setter can match
            // saved Guids against it.
            if (cbxDeviceType.Text.Contains("Please Select"))
            {
                cbxDeviceType.SelectedIndex = 0;
            }
            else
            {
                FillAvailableDevicesListBoxes();
            }
            // The SystemXml setter moves each saved device into the selected list together with
            // its stored XML.
            SystemXml = xml.InnerXml;
        }

        /// <summary>
        /// This method will invoked when device type combo box selection changes.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void cmbDeviceType_RowChange(object sender, EventArgs e)
        {
            try
            {
                // Refilling rebuilds the list from the catalog. RemovesFromAvailableDevice then
                // takes out again any device already selected up to its limit.
                FillAvailableDevicesListBoxes();
                RemovesFromAvailableDevice();

            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// This method will be invoked when user will double click on available list.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void lstBoxAvailableDevices_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                MoveDataFromAvailableToSelected(lbxAvailableDevices.SelectedIndex);
            }
            catch (System.IO.FileNotFoundException fnfe)
            {
                ErrorLog.WriteErrorToFile(fnfe);
                SHMessageBox.Show("File not found: " + System.IO.Path.GetFileName(fnfe.FileName) + ".", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// This method will be invoked when user will double click on selected list.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void lstBoxSelectedDevices_DoubleClick(object sender, EventArgs e)
        {
            // A double-click takes the same path as the Configure button, including the sampler
            // check.
            ConfigureDevice();
        }

        /// <summary>
        /// This method will invoke when available list will refresh
        /// To set the image.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void lstBoxAvailableDevices_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            // The view copy matches the displayed rows, so e.Row indexes it directly. A new copy
            // is built for each row styled.
            DataTable theAvailableDeviceTable = ((DataTable)(lbxAvailableDevices.DataSource)).DefaultView.ToTable();
            if (theAvailableDeviceTable.Rows[e.Row]["IconName"] != null && theAvailableDeviceTable.Rows[e.Row]["IconName"] != DBNull.Value && Convert.ToString(theAvailableDeviceTable.Rows[e.Row]["IconName"]).Trim() != string.Empty)
            {


                string sKey = String.Compare(theAvailableDeviceTable.Rows[e.Row]["Text"].ToString(), string.Empty, StringComparison.OrdinalIgnoreCase) != 0 ? theAvailableDeviceTable.Rows[e.Row]["Text"].ToString() : string.Empty;
                // The key is the row's device name, the same key FillAvailableDevicesListBoxes
                // used when filling the image table.
                e.CellStyle.ForegroundImage = (Bitmap)image[sKey];
                e.CellStyle.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.Near;
            }
        }

        /// <summary>
        /// This method will invoke when Selected list will refresh.
        /// To set the image.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void lstBoxSelectedDevices_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            // Same lookup as for the available list, with the background picture anchored at the
            // top left.
            DataTable theAvailableDeviceTable = ((DataTable)(lbxSelectedDevices.DataSource)).DefaultView.ToTable();
            if (theAvailableDeviceTable.Rows[e.Row]["IconName"] != null && theAvailableDeviceTable.Rows[e.Row]["IconName"] != DBNull.Value && Convert.ToString(theAvailableDeviceTable.Rows[e.Row]["IconName"]).Trim() != string.Empty)
            {
                string sKey = String.Compare(theAvailableDeviceTable.Rows[e.Row]["Text"].ToString(), string.Empty, StringComparison.OrdinalIgnoreCase) != 0 ? theAvailableDeviceTable.Rows[e.Row]["Text"].ToString() : string.Empty;
                e.CellStyle.ForegroundImage = (Bitmap)image[sKey];
                e.CellStyle.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.Near;
                e.CellStyle.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.TopLeft;
            }
        }

        /// <summary>
        /// Click event handler if butClear button.
        /// </summary>
        /// <param name="sender"> Object</param>
        /// <param name="e"> Event Args</param>
        private void butClear_Click(object sender, EventArgs e)
        {
            try
            {
                // Clear always empties both lists. When a file is being edited, the edit name is
                // kept because bNewState is false.
                ResetControls();
            }
            catch (Exception exception)
            {
                
                ErrorLog.WriteErrorToFile(exception);
                SHMessageBox.Show(exception.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Adds the configuration data in the collection.
        /// </summary>
        /// <param name="iSelectedIndex"></param>
        private void SetDefaultValuesInListBoxCollection(int iSelectedIndex)
        {
           
                // Reads the row at iSelectedIndex in displayed order and loads its device's
                // plug-in. A missing assembly, a missing type or a type without IConfig throws, so
                // callers stop before a dialog opens or a save is written.
                var theSelectedDeviceTable = ((DataTable) (lbxSelectedDevices.DataSource)).DefaultView.ToTable();

                var theSelectedDeviceInfo =
                    (DeviceDriverInfo) theSelectedDeviceTable.Rows[iSelectedIndex]["Value"];
                string strDeviceName = theSelectedDeviceTable.Rows[iSelectedIndex]["Text"].ToString();
                // An empty Instance cell counts as 1, as in LoadAndShowDeviceConfigDlg.
                int iInstance = int.Parse(theSelectedDeviceTable.Rows[iSelectedIndex]["Instance"] == DBNull.Value ? "1" 
                    : theSelectedDeviceTable.Rows[iSelectedIndex]["Instance"].ToString());
                var tempListBoxData = new ListBoxData(theSelectedDeviceInfo, strDeviceName, iInstance);

                string sConfigPath = tempListBoxData.Info.General.DriverPath + Path.DirectorySeparatorChar +
                                     tempListBoxData.Info.Config.ConfigAssembly;
                string sClass = tempListBoxData.Info.Config.ConfigClass;
                Assembly assembly = null;
                assembly = Assembly.LoadFrom(sConfigPath);

                Type type = assembly.GetType(sClass);
                if (type == null)
                    throw new TypeLoadException("Type '" + sClass + "' could not be obtained from " + Path.GetFileName(sConfigPath) + ".");
                var theConfigController = Activator.CreateInstance(type) as IConfig;
                if (theConfigController == null)
                {
                    throw new TypeLoadException("Type '" + sClass + "' has no implementation for IConfig.");
                }
                // SetConfigData runs only when a collection entry with this name and instance
                // still has no data. It receives the temporary entry's ConfigData, and the
                // collection itself is not changed.
                if (theListBoxDataCollection.Where(tempListObj => tempListObj.Info.General.DeviceName == strDeviceName
                                                         && tempListObj.DeviceInstance == iInstance)
                                 .Any(tempListObj => tempListObj.ConfigData == null))
                {
                    theConfigController.SetConfigData(tempListBoxData.ConfigData);
                }
        }

        /// <summary>
        /// this method will update the instance count.
        /// </summary>
        private void RemovesFromAvailableDevice()
        {
            // Walks every selected row and deletes the device's available row once the selected
            // count equals its limit. E.g. a device limited to 2 with two selected rows leaves the
            // available list.
            var availableDeviceTable = (DataTable)(lbxAvailableDevices.DataSource);
            var selectedDeviceTable = (DataTable)(lbxSelectedDevices.DataSource);

            int iIndex = 0;

            while (iIndex<selectedDeviceTable.Rows.Count)
            {
                string deviceName = selectedDeviceTable.Rows[iIndex]["Text"].ToString();
                DataRow[] foundAvailableRow = availableDeviceTable.Select("Text='" + deviceName.Replace("'", "''") + "'");
                if (foundAvailableRow.Length != 0)
                {
                    int maxInst = GetMaximumInstance(deviceName);
                    DataRow[] selectedIndexRow = selectedDeviceTable.Select("Text='" + deviceName.Replace("'", "''") + "'");
                    if (maxInst == Convert.ToInt32(selectedIndexRow.Length))
                    {
                        foundAvailableRow[0].Delete();
                    }
                }
                iIndex++;
            }
        }

        /// <summary>
        /// Saves the data in XML file.
        /// </summary>
        private void SaveConfiguration(string systemName, string theSystemXml,bool isPathPresentInSysName)
        {
            // Both the name and the XML must be non-empty. If either is missing, a message is
            // shown and nothing is written.
            if (string.IsNullOrEmpty(systemName))
            {
                SHMessageBox.Show("Configuration name not present.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                return;
            }
            if (string.IsNullOrEmpty(theSystemXml))
            {
                SHMessageBox.Show("Configuration saving failed.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.Error);
                return;
            }
            if (!string.IsNullOrEmpty(systemName) && !string.IsNullOrEmpty(theSystemXml))
            {
                var theXmlDoc = new XmlDocument();
                try
                {
                    // Parsing first keeps malformed XML from reaching the file; on failure the XML
                    // is shown and the exception rethrown.
                    theXmlDoc.LoadXml(theSystemXml);
                }
                catch (XmlException)
                {
                    SHMessageBox.Show("Error while saving the configuration XML. The XML was:" + Environment.NewLine + theSystemXml, "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    throw;
                }
                // With isPathPresentInSysName the name already includes the folder, and ".sysconf"
                // is appended to it. Otherwise the file goes into the configuration folder, e.g.
                // "Lab1" becomes Lab1.sysconf there.
                if(isPathPresentInSysName)
                {
                    theXmlDoc.Save(systemName+ ".sysconf");
                    SetTheFormTitle(systemName);
                }
                else
                {
                var newConfigPath = theConfigFinder.ConfigFileFolder + Path.DirectorySeparatorChar + systemName+ ".sysconf";
                theXmlDoc.Save(newConfigPath);

                SetTheFormTitle(Path.GetFileNameWithoutExtension(Path.GetFileName(newConfigPath)));
                }
                //to show in "view configuration" when anyone view all saved configurations
                var frm = (frmViewConfiguration)FormFactory.ShowForms("frmViewConfiguration", MdiParent as MainForm);
                // The view form receives the name as passed, without the .sysconf extension.
                frm.NewConfigurationName = systemName;
                frm.Focus();
                // LockViewControls with false, false enables Delete, Active and Edit and disables
                // Save and Save As, both on the ribbon and on the main form's buttons.
                LockViewControls(((MainForm)MdiParent), false, false);

                // The saved configuration becomes the edited one; PutInEditMode also copies a Save
                // As name into the edit name.
                bNewState = false;
                PutInEditMode();    
            }
        }

        /// <summary>
        ///  Method will set the title of the tab.
        /// </summary>
        /// <param name="strTitle">Title for the tab.</param>
        private void SetTheFormTitle(string strTitle)
        {
            // The title is set on the MDI parent, e.g. "Lab1" gives "Lab1 - Configuration" and an
            // empty string gives "Configuration".
            MdiParent.Text = strTitle != string.Empty ? String.Format("{0} - {1}", strTitle, CONFIG) : CONFIG;
        }

        private void PutInEditMode()
        {
            bNewState = false;
            // After Save As, later Save commands overwrite the file just written.
            if (mSaveAsFileName != string.Empty)
                mEditFileName = mSaveAsFileName;
        }
        #endregion

        #region Event handlers
        private void lbxAvailableDevices_FetchCellTips(object sender, FetchCellTipsEventArgs e)
        {
            // The tip is the description of the first catalog device whose name equals the row's
            // Text cell; with no match the tip is left unset.
            TheDriverInfo = DriverFinder.Instance;
            foreach (DeviceDriverInfo theInfo in TheDriverInfo.DeviceDriverInfo)
            {
                if (theInfo.General.DeviceName == descCol.CellText(e.Row))
                {
                    e.CellTip = theInfo.General.DeviceDescription;
                    break;
                }
            }
        }

        private void lbxSelectedDevices_FetchCellTips(object sender, FetchCellTipsEventArgs e)
        {
            // Same lookup for the selected list, through its own Text column.
            TheDriverInfo = DriverFinder.Instance;
            foreach (DeviceDriverInfo theInfo in TheDriverInfo.DeviceDriverInfo)
            {
                if (theInfo.General.DeviceName == descColSelectedDevice.CellText(e.Row))
                {
                    e.CellTip = theInfo.General.DeviceDescription;
                    break;
                }
            }
        }
        #endregion

        #region On Form Closing
        /// <summary>
        /// This event raises when the application exits.
        /// </summary>
        /// <param name="e">.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // The base call raises FormClosing, whose handler resets the title. Any exception
                // from it is logged and goes no further.
                base.OnFormClosing(e);
            }
            catch (Exception exception)
            {
                ErrorLog.WriteErrorToFile(exception);
            }
        }
        #endregion

        /// <summary>
        /// Method will be invoked when clicked on help.
        /// </summary>
        /// <param name="hevent"></param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // With an empty selected list the help shows the topic for adding a configuration,
            // otherwise the topic for selecting parameters.
            Utils.ShowHelp(this.Handle, lbxSelectedDevices.ListCount == 0 ? Utils.SHHelpEnumarator.AddingNewConfig : Utils.SHHelpEnumarator.SelectingParameters);
        }

        /// <summary>
        /// This method will lock or unlock menu button of Device setup/View configuration.
        /// </summary>        
        /// <param name="theMainForm">Instance variable of mainform.</param>
        /// <param name="bLock">To lock or not to lock.</param>
        /// <param name="bLockAll">Lock the menu button or lock the widget in the screen.</param>
        private void LockViewControls(MainForm theMainForm, bool bLock, bool bLockAll)
        {
            // bLockAll disables every listed command, whatever bLock is. Otherwise bLock splits
            // them: true enables Save and Save As and disables Delete, Active and Edit, while
            // false does the opposite.
            if (!bLockAll)
            {
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butDelete"].Enabled = !bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpActive"].Items["butActive"].Enabled = !bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butEdit"].Enabled = !bLock;

                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSave"].Enabled = bLock;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = bLock;

                theMainForm.butconfigDelete.Enabled = !bLock;
                theMainForm.butconfigSaveAs.Enabled = bLock;
                theMainForm.butConfigEdit.Enabled = !bLock;
                theMainForm.butConfigSave.Enabled = bLock;
            }
            else
            {
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butDelete"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpActive"].Items["butActive"].Enabled = false;

                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSave"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butSaveAs"].Enabled = false;
                theMainForm.rbnConfiguration.Tabs["rbnTabConfiguration"].Groups["rbnGrpFile"].Items["butEdit"].Enabled = false;
                theMainForm.butconfigDelete.Enabled = false;
                theMainForm.butconfigSaveAs.Enabled = false;
                theMainForm.butConfigSave.Enabled = false;
                theMainForm.butConfigEdit.Enabled = false;
            }
        }

        private void cbxDeviceType_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            // The combo's table comes from SetDeviceTypeCombo. A type row shows an icon only when
            // the device image table has an entry under that row's exact Text.
            DataTable theComboDataTable = (DataTable)(cbxDeviceType.DataSource);
            if (theComboDataTable != null)
            {
                if (theComboDataTable.Rows[e.Row]["Icon"] != null && theComboDataTable.Rows[e.Row]["Icon"] != DBNull.Value && Convert.ToString(theComboDataTable.Rows[e.Row]["Icon"]).Trim() != string.Empty)
                {
                    string sKey = String.Compare(theComboDataTable.Rows[e.Row]["Text"].ToString(), string.Empty, StringComparison.OrdinalIgnoreCase) != 0 ? theComboDataTable.Rows[e.Row]["Text"].ToString() : string.Empty;
                    e.CellStyle.ForegroundImage = (Bitmap)image[sKey];
                    e.CellStyle.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.Near;
                }
            }
        }

        /// <summary>
        /// To be called just before save operation
        /// </summary>
        /// <param name="strInnerXML"></param>
        /// <returns></returns>
        private bool IsCompleteConfigValid(string strInnerXML)
        {
            //if all the config validations have passed then isSucceeded will be true
            bool isSucceeded = false;
            // Each entry's plug-in validates the whole system XML, not only its own part. The
            // first non-empty message fails the check. An empty collection returns false, because
            // isSucceeded becomes true only inside the loop.
            foreach (ListBoxData tempListObj in theListBoxDataCollection)
            {
                string sConfigPath = tempListObj.Info.General.DriverPath + Path.DirectorySeparatorChar +
                                     tempListObj.Info.Config.ConfigAssembly;
                string sClass = tempListObj.Info.Config.ConfigClass;
                Assembly assembly = Assembly.LoadFrom(sConfigPath);
                Type type = assembly.GetType(sClass);

                if (type == null)
                {
                    throw new TypeLoadException("Type '" + sClass + "' could not be obtained from " + Path.GetFileName(sConfigPath) + ".");
                }
                var theConfigController = Activator.CreateInstance(type) as IConfig;
                if (theConfigController == null)
                {
                    throw new TypeLoadException("Type '" + sClass + "' has no implementation for IConfig.");
                }

                // An empty message means the plug-in accepts the configuration.
                string message = theConfigController.ValidateCompleteConfig(strInnerXML);
                if (String.Compare(message, string.Empty, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    isSucceeded = true;
                }
                else
                {
                    return false;
                }

            }
            
            return isSucceeded;
        }

        public string FinalXml
        {
            get
            {
                // Builds the saved form from the collection rather than the list. Entries appear
                // in collection order, and instances are counted per Guid, e.g. entries A, B, A
                // give A 1, B 1, A 2.
                var xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                xmlDoc.AppendChild(xmldecl);
                XmlElement systemConfigElement = xmlDoc.CreateElement("SystemConfiguration");
                xmlDoc.AppendChild(systemConfigElement);

                // Counts how many entries of each Guid have been written so far; the current count
                // is the element's instance.
                var deviceInstances = new Dictionary<Guid, int>();
                foreach (ListBoxData tempListObj in theListBoxDataCollection)
                {
                    var theGuid = tempListObj.Info.General.DeviceGuid;
                    if (deviceInstances.ContainsKey(theGuid))
                        deviceInstances[theGuid]++;
                    else
                        deviceInstances.Add(theGuid, 1);
                    int iInstance = deviceInstances[theGuid];

                    XmlElement deviceConfigElement = xmlDoc.CreateElement("DeviceConfiguration");

                    XmlAttribute devConfigGuidAttr = xmlDoc.CreateAttribute("Guid");
                    devConfigGuidAttr.InnerText = theGuid.ToString().ToUpper();
                    deviceConfigElement.Attributes.Append(devConfigGuidAttr);

                    XmlAttribute instanceAttr = xmlDoc.CreateAttribute("instance");
                    instanceAttr.InnerText = iInstance.ToString("0");
                    deviceConfigElement.Attributes.Append(instanceAttr);

                    // A device never configured gets its plug-in's defaults, which are stored back
                    // into the collection, as SystemXml does.
                    if (tempListObj.ConfigData == null)
                    {
                        string sConfigDetails = tempListObj.Info.General.DriverPath + Path.DirectorySeparatorChar +
                                                tempListObj.Info.Config.ConfigAssembly;
                        string objectname = tempListObj.Info.Config.ConfigClass;

                        Assembly assembly = Assembly.LoadFrom(sConfigDetails);
                        Type type = assembly.GetType(objectname);

                        if (type == null)
                        {
                            throw new TypeLoadException("Type '" + objectname + "' could not be obtained from " + Path.GetFileName(sConfigDetails) + ".");
                        }
                        var theConfigController = Activator.CreateInstance(type) as IConfig;
                        if (theConfigController == null)
                        {
                            throw new TypeLoadException("Type '" + objectname + "' has no implementation for IConfig.");
                        }
                        theConfigController.SetConfigData(tempListObj.ConfigData);

                        string strImData = theConfigController.GetConfigData();
                        if (string.IsNullOrEmpty(strImData))
                        {
                            throw new Exception("IConfig interface method GetConfigData did not return any config data");
                        }
                        tempListObj.ConfigData = strImData;
                    }
                    // The element is new and empty, so appending is the same as assigning. Device
                    // data that is not well-formed XML throws here.
                    deviceConfigElement.InnerXml += tempListObj.ConfigData;
                    systemConfigElement.AppendChild(deviceConfigElement);
                }
                
                // The string includes the XML declaration and is what SaveConfiguration parses and
                // writes.
                return xmlDoc.InnerXml;
            }
            set
            {
                var xml = new XmlDocument { XmlResolver = null };
                try
                {
                    xml.LoadXml(value);
                }
                catch (XmlException)
                {
                    SHMessageBox.Show("Error while setting the configuration XML. The XML was:" + Environment.NewLine + SystemXml, "Error", SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                    throw;
                }
                var xmlNode = xml.SelectSingleNode("SystemConfiguration");
                // Matches saved Guids exactly as the SystemXml setter does, using a copy of the
                // available table paired with fGuidList by index. Unlike that setter, this one
                // does not clear the available list afterwards.
                var theAvailableDeviceTable = ((DataTable)(lbxAvailableDevices.DataSource)).Copy();
                if (xmlNode != null)
                {
                    foreach (XmlNode deviceConfigNode in xmlNode)
                    {
                        if (deviceConfigNode.Attributes != null)
                        {
                            string guidStr = deviceConfigNode.Attributes["Guid"].InnerText.ToUpper();
                            // Each element needs both a Guid and an instance attribute; a missing
                            // attribute or a non-numeric instance throws.
                            int inst = int.Parse(deviceConfigNode.Attributes["instance"].InnerText);
                            for (int i = 0; i < theAvailableDeviceTable.Rows.Count; i++)
                            {
                                if (string.Compare(fGuidList[i].ToString(), guidStr, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    MoveIntoSelectedDevice(theAvailableDeviceTable.Rows[i]["Text"].ToString(), deviceConfigNode.InnerXml, inst);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void picBoxHelp_Click(object sender, EventArgs e)
        {
            // Same topic choice as OnHelpRequested.
            Utils.ShowHelp(this.Handle, lbxSelectedDevices.ListCount == 0 ? Utils.SHHelpEnumarator.AddingNewConfig : Utils.SHHelpEnumarator.SelectingParameters);
        }

        private void frmCreateNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing resets the MDI parent's title to plain "Configuration".
            SetTheFormTitle(string.Empty);
        }

        private void frmCreateNew_Activated(object sender, EventArgs e)
        {
            // Reactivation restores the title from the edit name. For a new configuration the name
            // is empty, which gives plain "Configuration".
            string strTitle = Path.GetFileNameWithoutExtension(mEditFileName);
            SetTheFormTitle(strTitle);
        }
    }
}
