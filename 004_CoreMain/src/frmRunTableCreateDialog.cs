/*
 * Collects the settings for a batch of new samples and turns them into grid rows and a temporary
 * run-table file. On load it lists the project's methods and adds a button for each configured
 * device that has run-table info. It then fills the sample- and plate-position lists from those
 * devices' columns. Devices are always taken from the active configuration, de-duplicated ignoring
 * case, and those without run-table info are skipped. OK checks the injection volume when a
 * vial-based sampler is present, inserts the rows, lets each device fill its columns and then
 * writes the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using CoreMain.InterfaceDefinitions;
using CustomUIControls;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CoreMain
{
    /// <summary>
    /// Creates a run table ("Create Runtable") or adds samples to it ("Add samples"): the number
    /// of samples, their method, the first sample position, the plate and the injection volume.
    /// One button per configured device opens that device's run-table dialog. OK appends the rows
    /// to FlxgrdRuntable with the devices' default values and writes the project's
    /// Runtables/TemporaryRuntable.xml (the devices' run-table data) that saving reads; Cancel
    /// returns Abort while creating, so no run table is made, and Cancel while adding.
    /// </summary>
    public class frmRunTableCreateDialog : Controls.SHForms
    {
        public Label lblInjectionVolume;
        public TextBox texInjectVolume;
        public ComboBox cbxPlatePosition;
        private Label lblNumberOfSamples;
        private NumericUpDown nudNumberOfSamples;
        private Label lblMethod;
        private ComboBox cbxMethod;
        private Label lblSamplePosition;
        private ComboBox cbxSamplePosition;
        private Label lblPlatePosition;
        private C1InputPanel panButtons;
        private Button btnOk;
        private Button btnCancel;

        public frmRunTableCreateDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is the grid that receives the rows, and it must be set before OK is pressed.
        /// </summary>
        public C1FlexGrid FlxgrdRuntable { get; set; }

        /// <summary>
        /// Load and OK use this helper directly, so it must be set before the dialog is shown.
        /// </summary>
        public RunTableCommonFunctions TheRunTableCommonFunctions { get; set; }

        /// <summary>Set when a device's run-table data asks for a user-defined coordinates file.</summary>
        public bool BuildUserSpecificRt { get; set; }

        private void InitializeComponent()
        {
            lblNumberOfSamples = new Label { Text = "Number of samples:", Location = new Point(120, 18), AutoSize = true };
            nudNumberOfSamples = new NumericUpDown { Name = "nudNumberOfSamples", Location = new Point(260, 15), Size = new Size(160, 20), Minimum = 1, Maximum = 9999, Value = 1 };
            lblMethod = new Label { Text = "Method:", Location = new Point(120, 48), AutoSize = true };
            cbxMethod = new ComboBox { Name = "cbxMethod", Location = new Point(260, 45), Size = new Size(160, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblSamplePosition = new Label { Text = "First sample position:", Location = new Point(120, 78), AutoSize = true };
            cbxSamplePosition = new ComboBox { Name = "cbxSamplePosition", Location = new Point(260, 75), Size = new Size(160, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblPlatePosition = new Label { Text = "Plate position:", Location = new Point(120, 108), AutoSize = true };
            cbxPlatePosition = new ComboBox { Name = "cbxPlatePosition", Location = new Point(260, 105), Size = new Size(160, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblInjectionVolume = new Label { Text = "Injection volume (ul):", Location = new Point(120, 138), AutoSize = true };
            texInjectVolume = new TextBox { Name = "texInjectVolume", Location = new Point(260, 135), Size = new Size(160, 20) };
            panButtons = new C1InputPanel { Name = "panButtons", Location = new Point(5, 5), Size = new Size(110, 200) };
            btnOk = new Button { Name = "btnOk", Text = "&OK", Location = new Point(264, 175), Size = new Size(75, 25) };
            btnCancel = new Button { Name = "btnCancel", Text = "&Cancel", Location = new Point(345, 175), Size = new Size(75, 25) };
            btnOk.Click += BtnOkClick;
            btnCancel.Click += BtnCancelClick;
            Controls.AddRange(new Control[] { lblNumberOfSamples, nudNumberOfSamples, lblMethod, cbxMethod, lblSamplePosition, cbxSamplePosition, lblPlatePosition, cbxPlatePosition, lblInjectionVolume, texInjectVolume, panButtons, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(432, 212);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmRunTableCreateDialog";
            Text = "Create Runtable";
            Load += FrmRunTableCreateDialogLoad;
        }

        private void FrmRunTableCreateDialogLoad(object sender, EventArgs e)
        {
            try
            {
                cbxMethod.Items.Clear();
                string methods = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Methods";
                if (Directory.Exists(methods))
                    foreach (string file in Directory.GetFiles(methods, "*.method").OrderBy(f => f))
                        cbxMethod.Items.Add(Path.GetFileNameWithoutExtension(file));
                if (cbxMethod.Items.Count > 0) cbxMethod.SelectedIndex = 0;

                // Buttons are added only while the panel is empty, so showing the same dialog
                // instance again does not add them twice. deviceNumber counts only the devices
                // that got a button.
                if (panButtons.Controls.Count == 0)
                {
                    int deviceNumber = 0;
                    foreach (string guid in Utils.GetConfiguredDrivers(Utils.GetActivatedConfig()).Distinct(StringComparer.OrdinalIgnoreCase))
                    {
                        DeviceDriverInfo driverInfo = TheRunTableCommonFunctions.GetDeviceDriverInfo(guid);
                        if (driverInfo == null || !driverInfo.Config.HasRunTableInfo) continue;
                        TheRunTableCommonFunctions.AddDeviceButton(driverInfo, deviceNumber++, panButtons);
                    }
                }
                bool hasSampler = TheRunTableCommonFunctions.HasVialBasedAS;
                // The injection volume needs a vial-based sampler. The plate list is also enabled
                // when HasDBSA is set.
                lblInjectionVolume.Enabled = texInjectVolume.Enabled = hasSampler;
                cbxPlatePosition.Enabled = hasSampler || TheRunTableCommonFunctions.HasDBSA;
                // Positions must be filled before SetEnabledDisabledSpecial, which reads the item
                // count and the plate list's Enabled state.
                PopulateSampleAndPlatePositions(false);
                SetEnabledDisabledSpecial();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Fills the sample- and plate-position lists from the devices' columns (the devices' run
        /// data may have changed them); with keepSelection the chosen entries stay when still listed.
        /// </summary>
        public void PopulateSampleAndPlatePositions(bool keepSelection)
        {
            string oldSample = keepSelection ? cbxSamplePosition.Text : null;
            string oldPlate = keepSelection ? cbxPlatePosition.Text : null;
            cbxSamplePosition.Items.Clear();
            cbxPlatePosition.Items.Clear();
            // Columns from every device are appended to the same lists, so two devices with a
            // sample-position column both add entries.
            foreach (IRunTableInfo info in RunTableInfos())
            {
                foreach (IRunTableColumn column in info)
                {
                    // Matching trims the column name and ignores case, so " Sample Position"
                    // counts. An injection-volume default is taken only while the box is empty, so
                    // the first device's default wins and a typed value stays.
                    string name = column.GetColumnName.Trim();
                    if (name.Equals("Sample position", StringComparison.OrdinalIgnoreCase) || name.Equals("Spot position", StringComparison.OrdinalIgnoreCase))
                        FillPositions(cbxSamplePosition, column);
                    else if (name.Equals("Plate position", StringComparison.OrdinalIgnoreCase) || name.Equals("Filter card", StringComparison.OrdinalIgnoreCase))
                        FillPositions(cbxPlatePosition, column);
                    else if (name.StartsWith("Injection volume", StringComparison.OrdinalIgnoreCase) && texInjectVolume.Text == string.Empty)
                        texInjectVolume.Text = column.GetDefaultValue;
                }
            }
            // With keepSelection false the old texts are null, so Reselect picks the first entry.
            Reselect(cbxSamplePosition, oldSample);
            Reselect(cbxPlatePosition, oldPlate);
        }

        /// <summary>The number of samples is given by a user-defined coordinates file when one is used.</summary>
        public void SetEnabledDisabledSpecial()
        {
            nudNumberOfSamples.Enabled = !BuildUserSpecificRt;
            lblNumberOfSamples.Enabled = !BuildUserSpecificRt;
            lblPlatePosition.Enabled = cbxPlatePosition.Enabled;
            // Sample position is usable only when some device supplied positions.
            cbxSamplePosition.Enabled = lblSamplePosition.Enabled = cbxSamplePosition.Items.Count > 0;
        }

        private IEnumerable<IRunTableInfo> RunTableInfos()
        {
            // The iterator is lazy and yields nothing without the helper. Lookups in the device
            // table use the upper-case GUID.
            if (TheRunTableCommonFunctions == null) yield break;
            foreach (string guid in Utils.GetConfiguredDrivers(Utils.GetActivatedConfig()).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                DeviceDriverInfo driverInfo = TheRunTableCommonFunctions.GetDeviceDriverInfo(guid);
                if (driverInfo == null || !driverInfo.Config.HasRunTableInfo) continue;
                IRunTableInfo info = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(guid.ToUpper());
                if (info != null) yield return info;
            }
        }

        private static void FillPositions(ComboBox comboBox, IRunTableColumn column)
        {
            if (column.GetColumnType == ColumnType.ColumnTypeList)
            {
                foreach (string item in column.GetListItems) comboBox.Items.Add(item);
            }
            else if (column.CanIncrement())
            {
                string value = column.GetDefaultValue;
                bool first = true;
                // Values start at the default. The first DoIncrement call gets first=true and
                // later calls get false. Expansion stops at an empty result or once the list holds
                // 10000 items in total, counting entries added for earlier devices.
                while (!string.IsNullOrEmpty(value) && comboBox.Items.Count < 10000)
                {
                    comboBox.Items.Add(value);
                    value = column.DoIncrement(value, first);
                    first = false;
                }
            }
            else if (!string.IsNullOrEmpty(column.GetDefaultValue))
            {
                // Other column types add their default only when it is non-empty.
                comboBox.Items.Add(column.GetDefaultValue);
            }
        }

        private static void Reselect(ComboBox comboBox, string text)
        {
            int index = text == null ? -1 : comboBox.Items.IndexOf(text);
            // A remembered text that is no longer listed falls back to the first entry. An empty
            // list gets index -1, which clears the selection.
            if (index < 0 && comboBox.Items.Count > 0) index = 0;
            comboBox.SelectedIndex = index;
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            // Abort while creating and Cancel otherwise, so the caller can tell the two cases
            // apart.
            DialogResult = Text == "Create Runtable" ? DialogResult.Abort : DialogResult.Cancel;
            Close();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            try
            {
                if (TheRunTableCommonFunctions.HasVialBasedAS)
                {
                    double volume;
                    // The volume is parsed in the current culture and must be above zero, so "0"
                    // and "-1" are refused. With Float style no thousands separator is allowed, so
                    // "2,5" parses only where the comma is the decimal separator.
                    if (!double.TryParse(texInjectVolume.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out volume) || volume <= 0)
                    {
                        SHMessageBox.Show("Please enter a valid injection volume.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                        texInjectVolume.Focus();
                        return;
                    }
                }
                // Rows are added before the file is written. If writing throws, the error is shown
                // and the dialog stays open with the new rows already in the grid.
                AddSamples((int)nudNumberOfSamples.Value);
                WriteTemporaryRuntable();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Inserts the rows before the grid's new-row line, names them (sample ID "001"..., result
        /// file "Data001"...) and lets every device fill its columns from the chosen positions.
        /// </summary>
        private void AddSamples(int count)
        {
            C1FlexGrid grid = FlxgrdRuntable;
            // Row 0 is the header and the last row is the grid's new-row line. So at least two
            // rows are kept, and the existing sample count is Rows.Count - 2.
            if (grid.Rows.Count < 2) grid.Rows.Count = 2;
            int oldSamples = grid.Rows.Count - 2;
            for (int i = 0; i < count; i++)
            {
                int row = grid.Rows.Count - 1;
                grid.Rows.Insert(row);
                // The ID is the row index padded to three digits. With an empty grid the first
                // insert lands on row 1 and gets "001", and the next on row 2 gets "002". With
                // three samples already present the next ID is "004", and row 1000 gives "1000".
                string sampleId = (row).ToString("000", CultureInfo.InvariantCulture);
                grid[row, "Method"] = cbxMethod.Text;
                grid[row, "Sample ID"] = sampleId;
                grid[row, "ResultFilePrefix"] = "Data" + sampleId;
                if (TheRunTableCommonFunctions.HasVialBasedAS && grid.Cols.Contains("Injection volume (ul)"))
                    grid[row, "Injection volume (ul)"] = texInjectVolume.Text;
            }
            foreach (IRunTableInfo info in RunTableInfos())
                TheRunTableCommonFunctions.SetDefaultValueInDriverSpacificColumns(info, cbxSamplePosition.Text, cbxPlatePosition.Text, oldSamples, count);
            // Rows are renumbered only when the grid has a RowNum column.
            if (grid.Cols.Contains("RowNum")) TheRunTableCommonFunctions.ResetRowNumbers();
        }

        /// <summary>
        /// Writes Runtables/TemporaryRuntable.xml: the devices' run-table data under RunTableData
        /// and an empty Samples element, which saving fills from the grid.
        /// </summary>
        private void WriteTemporaryRuntable()
        {
            string folder = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Runtables" + Path.DirectorySeparatorChar;
            // CreateDirectory does nothing for an existing folder, and Save overwrites any earlier
            // TemporaryRuntable.xml.
            Directory.CreateDirectory(folder);
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", string.Empty, string.Empty));
            XmlElement runTable = document.CreateElement("RunTable");
            document.AppendChild(runTable);
            XmlElement runTableData = document.CreateElement("RunTableData");
            runTable.AppendChild(runTableData);
            foreach (string guid in Utils.GetConfiguredDrivers(Utils.GetActivatedConfig()).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                DeviceDriverInfo driverInfo = TheRunTableCommonFunctions.GetDeviceDriverInfo(guid);
                if (driverInfo == null || !driverInfo.Config.HasRunTableInfo) continue;
                IRunTableInfo info = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(guid.ToUpper());
                if (info == null) continue;
                XmlElement deviceData = document.CreateElement("DeviceData");
                // The GUID is written in upper case, and the instance is always "1".
                deviceData.SetAttribute("Guid", guid.ToUpper());
                deviceData.SetAttribute("Instance", "1");
                string data = info.GetRunTableData();
                if (!string.IsNullOrEmpty(data))
                {
                    // With no resolver set, loading the device's XML fetches no external DTDs or
                    // entities.
                    var dataDocument = new XmlDocument { XmlResolver = null };
                    dataDocument.LoadXml(data);
                    XmlNode node = dataDocument.SelectSingleNode("//RunTableData");
                    // The inner XML of the first RunTableData node is stored as text, so it is
                    // escaped in the file rather than nested as elements. Without such a node the
                    // element stays empty.
                    deviceData.InnerText = node != null ? node.InnerXml : string.Empty;
                }
                runTableData.AppendChild(deviceData);
            }
            runTable.AppendChild(document.CreateElement("Samples"));
            document.Save(folder + "TemporaryRuntable.xml");
        }
    }
}
