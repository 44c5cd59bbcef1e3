/*
 * Builds and fills a C1FlexGrid run table whose extra columns come from device driver plug-ins.
 * The constructor loads an IRunTableInfo by reflection for each configured device entry with
 * instance number 1 and stores it in the caller's hashtable under the upper-cased GUID; the stored
 * value may be null. It also records whether a DBSA or an Autosampler device type is configured.
 * Lookups by GUID go through GetIRunTableInfoFromHashTable, and the grid methods use the results
 * to add driver columns, set ComboBox editors, fill new sample rows with defaults and stepped
 * positions, and size columns. Device buttons open a driver's own dialog, then refresh position
 * editors and the enabled controls on ThefrmRunTableCreateDialog. The constructor does not set
 * FlxgrdRuntable, so it must be assigned before any grid method runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using ContentAlignment = System.Drawing.ContentAlignment;
using CustomUIControls;
using CoreMain.InterfaceDefinitions;

namespace CoreMain
{
    /// <summary>
    /// Dispose is empty, so the grid, the editors created here, the button bitmaps and the
    /// hashtable stay owned by whoever holds them.
    /// </summary>
    public class RunTableCommonFunctions : IDisposable
    {

        /// <summary>
        /// Row 0 is treated as the header. The row loops in SetDefaultValueInDriverSpacificColumns
        /// and ResetRowNumbers run from 1 to Rows.Count - 2, so the last grid row is never filled
        /// by them.
        /// </summary>
        public C1FlexGrid FlxgrdRuntable { get; set; }
        /// <summary>
        /// The caller's table, filled by AllocateMemoryToAllDevices. Keys are upper-cased device
        /// GUID strings and values the loaded IRunTableInfo. A value is null when its driver
        /// declares no run table info or when loading failed with an IOException.
        /// </summary>
        private readonly Hashtable theHtiRunTableInfo;
        /// <summary>
        /// Set when a configured first-instance device has type "DBSA". It switches on the spot,
        /// filter card and card rack cascade and the DropDown style of the position editors.
        /// </summary>
        private bool hasDBSA;
        /// <summary>
        /// Set when a configured first-instance device has type "Autosampler". It is checked before
        /// hasDBSA both when positions run out and when editor styles are chosen.
        /// </summary>
        private bool hasVialBasedAS;
        /// <summary>
        /// Run table info of the DBSA device, searched for its "Filter card" and "Card rack"
        /// columns. With several DBSA devices, the last one loaded is kept.
        /// </summary>
        private IRunTableInfo dbsaRunTableInfo;
        /// <summary>
        /// Assigned by the owning dialog. DeviceButtonClick skips the XML handling and the position
        /// refresh while it is null.
        /// </summary>
        public frmRunTableCreateDialog ThefrmRunTableCreateDialog = null;

        /// <summary>
        /// Keeps a reference to the caller's hashtable and fills it at once. Any exception other
        /// than an IOException raised while a driver loads escapes from the constructor.
        /// </summary>
        public RunTableCommonFunctions(Hashtable paramHtiRunTableInfo)
        {
            theHtiRunTableInfo = paramHtiRunTableInfo;
            AllocateMemoryToAllDevices();
        }

        /// <summary>
        /// Finds the driver by GUID and loads the assembly named in its config from the driver
        /// folder. It then creates the configured class through its parameterless constructor and
        /// passes it the device configuration of the active system config. Returns null when the
        /// driver declares no run table info, or when an IOException (a missing assembly file
        /// included) is logged and shown. A TypeLoadException for an unknown type or a wrong
        /// interface propagates to the caller.
        /// </summary>
        public IRunTableInfo LoadRuntableDLL(string deviceGuid)
        {
            try
            {
                // Upper-cased to match the form used for the hashtable keys.
                deviceGuid = deviceGuid.ToUpper();
                BusinessLayer.DeviceDriverInfo driverInfo = BusinessLayer.DriverFinder.Instance.GuidToDeviceDriverInfo(deviceGuid);
                if(!driverInfo.Config.HasRunTableInfo)
                    return null;

                string asmPath = driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.Config.RunTableInfoAssembly;
                string type = driverInfo.Config.RunTableInfoClass;

                var asm = Assembly.LoadFrom(asmPath);

                // Assembly.GetType returns null instead of throwing for an unknown name, so the
                // check below turns that case into a TypeLoadException.
                Type theType = asm.GetType(type);
                if (theType == null)
                {
                    throw new TypeLoadException("Type " + type + " could not be obtained from " + Path.GetFileName(asmPath) + ".");
                }

                // The as-cast yields null when the class does not implement IRunTableInfo, which
                // the next check reports.
                var t = Activator.CreateInstance(theType) as IRunTableInfo;
                if (t == null)
                {
                    throw new TypeLoadException("Type " + type + " has not an implementation for IRunTableInfo.");
                }

                // The device configuration is read from the active config name with ".sysconf"
                // appended; a config "Lab" gives "Lab.sysconf".
                string strActiveConfigfile = BusinessLayer.Utils.GetActivatedConfig();
                string deviceConfig = BusinessLayer.Utils.GetDeviceConfiguration(strActiveConfigfile + ".sysconf");
                t.SetConfig(deviceConfig);
                return t;
            }
            catch (IOException ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Error);
                return null;
            }
        }

        /// <summary>
        /// Resets the run table data of each configured instance-1 device to an empty string when
        /// its driver declares run table info. Each list-type column of that device already in the
        /// grid then gets a new ComboBox editor bound to the column's list items. Columns missing
        /// from the grid are left alone.
        /// </summary>
        public void AllocateMemoryToDevice()
        {
            var driversFinder = BusinessLayer.DriverFinder.Instance;
            string activeConfigPath = BusinessLayer.Utils.GetActivatedConfig();
            Dictionary<string, string> configuredDeviceGuids = BusinessLayer.Utils.GetConfiguredDriversWithInstances(activeConfigPath);

            foreach (KeyValuePair<string, string> configuredDeviceGuid in configuredDeviceGuids)
            {
                foreach (DeviceDriverInfo theDeviceDriverInfo in driversFinder.DeviceDriverInfo)
                {
                    if (!theDeviceDriverInfo.Config.HasRunTableInfo)
                        continue;

                    string strDeviceInstanceNumber = configuredDeviceGuid.Key;
                    string strDeviceGuid = configuredDeviceGuid.Value;
                    // The instance number is parsed from the key text starting five characters
                    // after the index of Constants.DeviceInstanceSeperator; with the separator at
                    // index 6, parsing starts at index 11. If the separator is absent, IndexOf
                    // gives -1 and parsing starts at index 4. Non-numeric text makes
                    // Convert.ToInt32 throw a FormatException.
                    int instanceNumber = Convert.ToInt32(strDeviceInstanceNumber.Substring(strDeviceInstanceNumber.IndexOf(Constants.DeviceInstanceSeperator, StringComparison.Ordinal) + 5));
                    if (String.Compare(strDeviceGuid, theDeviceDriverInfo.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (instanceNumber == 1)
                        {
                            // This driver declares run table info, so the call throws an
                            // ApplicationException when the hashtable holds no loaded info for
                            // this GUID.
                            IRunTableInfo theIRunTableInfo = GetIRunTableInfoFromHashTable(strDeviceGuid.ToUpper());
                            theIRunTableInfo.SetRunTableData(string.Empty);
                            foreach (IRunTableColumn runTableColumn in theIRunTableInfo)
                            {
                                if (FlxgrdRuntable.Cols.Contains(runTableColumn.GetColumnName))
                                {
                                    if (runTableColumn.GetColumnType == ColumnType.ColumnTypeList)
                                    {
                                        // A new ComboBox per column replaces whatever editor the
                                        // column had, with its items read from the column after
                                        // the reset above.
                                        var cbListItems = new ComboBox { DisplayMember = "Name", ValueMember = "Name", DataSource = runTableColumn.GetListItems };                        
                                        FlxgrdRuntable.Cols[runTableColumn.GetColumnName].Editor = cbListItems;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one grid column for each driver column whose name is not yet in the grid, named
        /// and captioned with the driver's column name and typed as string. List columns get a
        /// ComboBox editor, and columns that cannot increment are read-only. Existing columns are
        /// not touched. Returns false only for a null info.
        /// </summary>
        public bool AddColumnsDriverSpecific(IRunTableInfo theIRunTableInfo)
        {
            if (theIRunTableInfo == null)
            {
                return false;
            }
            foreach (IRunTableColumn runTableColumn in theIRunTableInfo)
            {
                if (!(FlxgrdRuntable.Cols.Contains(runTableColumn.GetColumnName)))
                {
                    // Cols.Add(1) appends at the end, so Cols.Count - 1 below addresses the column
                    // just added. Its name is set before the next iteration, so a repeated name in
                    // the same driver is added once.
                    FlxgrdRuntable.Cols.Add(1);

                    if (runTableColumn.GetColumnType == ColumnType.ColumnTypeList)
                    {
                        var cbListItems = new ComboBox { DisplayMember = "Name", ValueMember = "Name", DataSource = runTableColumn.GetListItems };
                        FlxgrdRuntable.Cols[FlxgrdRuntable.Cols.Count - 1].Editor = cbListItems;
                    }
                    if (!runTableColumn.CanIncrement())
                    {
                        FlxgrdRuntable.Cols[FlxgrdRuntable.Cols.Count - 1].AllowEditing = false;
                    }
                    FlxgrdRuntable.Cols[FlxgrdRuntable.Cols.Count - 1].Name = runTableColumn.GetColumnName;
                    FlxgrdRuntable.Cols[FlxgrdRuntable.Cols.Count - 1].Caption = runTableColumn.GetColumnName;
                    FlxgrdRuntable.Cols[FlxgrdRuntable.Cols.Count - 1].DataType = typeof(string);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the DBSA driver's "Filter card" column, matched case-insensitively, or null when
        /// no DBSA is configured or it has no such column.
        /// </summary>
        private IRunTableColumn GetFilterCardColumn()
        {
            if (!hasDBSA) return null;
            foreach (IRunTableColumn runTableColumn in dbsaRunTableInfo)
            {
                if (String.Compare(runTableColumn.GetColumnName, "Filter card", StringComparison.OrdinalIgnoreCase) == 0)
                    return runTableColumn;
            }
            return null;
        }
        /// <summary>
        /// Same search for the "Card rack" column. Both columns feed the cascade in
        /// SetDefaultValueInDriverSpacificColumns.
        /// </summary>
        private IRunTableColumn GetCardRackColumn()
        {
            if (!hasDBSA) return null;
            foreach (IRunTableColumn runTableColumn in dbsaRunTableInfo)
            {
                if (String.Compare(runTableColumn.GetColumnName, "Card rack", StringComparison.OrdinalIgnoreCase) == 0)
                    return runTableColumn;
            }
            return null;
        }

        /// <summary>
        /// Fills the rows appended after the first iOldSamplesCount samples, rows iOldSamplesCount
        /// + 1 to Rows.Count - 2, one column at a time in the driver's order. The first new row
        /// gets strSampPosSetVal as its sample or spot position, and each later row gets the
        /// increment of the row above. When positions run out, DBSA moves to the next filter card
        /// and then the next card rack; when nothing fits, the remaining rows are deleted and the
        /// count added is reported. Plate Position gets strPlatePosSetVal and other columns their
        /// defaults. Returns false only for a null info.
        /// </summary>
        public bool SetDefaultValueInDriverSpacificColumns(IRunTableInfo theIRunTableInfo, string strSampPosSetVal, string strPlatePosSetVal, int iOldSamplesCount, int iNoOfSamplestoBeCreate)
        {
            if (theIRunTableInfo == null)
            {
                return false;
            }
            // Both are null without a DBSA and are used only inside the hasDBSA branch.
            var filterCrdRackColumn = GetFilterCardColumn();
            var cardRackColumn = GetCardRackColumn();
            // The plate position value doubles as the starting filter card. curFilterCard and
            // curCardRack are shared by all rows and advance only during the Sample/Spot Position
            // pass.
            string curFilterCard = strPlatePosSetVal;
            string curCardRack = string.Empty;
            if (hasDBSA)
            {
                // The starting card rack is read from the first new row, falling back to row 1
                // when that cell is null. It is read before any cell is written here.
                curCardRack = FlxgrdRuntable.Rows[iOldSamplesCount+1]["Card rack"] != null ?
                            FlxgrdRuntable.Rows[iOldSamplesCount+1]["Card rack"].ToString() :
                            FlxgrdRuntable.Rows[1]["Card rack"].ToString();
            }
            foreach (IRunTableColumn runTableColumn in theIRunTableInfo)
            {
                string curColName = runTableColumn.GetColumnName;

                // The bound is re-read on each pass. After DeleteRowsFromflexGrid, this column and
                // the columns after it cover only the remaining rows; columns handled earlier had
                // already written the deleted rows.
                for (int rowIndex = iOldSamplesCount + 1; rowIndex < FlxgrdRuntable.Rows.Count - 1; rowIndex++)
                {
                    // Incrementable string columns get the plain default in every row. Only
                    // non-string incrementable columns step from row to row.
                    if (runTableColumn.CanIncrement())
                    {
                        string strDefaultValue = runTableColumn.GetDefaultValue;
                        if (runTableColumn.GetColumnType == ColumnType.ColumnTypeString)
                        {
                            FlxgrdRuntable.Rows[rowIndex][curColName] = strDefaultValue;
                        }
                        else
                        {
                            if (String.Compare(curColName, "Sample Position", StringComparison.OrdinalIgnoreCase) == 0
                                || String.Compare(curColName, "Spot Position", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (rowIndex == (iOldSamplesCount + 1))//first row
                                {
                                    FlxgrdRuntable.Rows[rowIndex][curColName] = strSampPosSetVal;
                                }
                                else
                                {
                                    // The row above already holds its position, because this
                                    // column is filled top to bottom.
                                    strDefaultValue = FlxgrdRuntable.Rows[rowIndex - 1][curColName].ToString();
                                    // An empty result means the driver has no next position. Vial
                                    // autosamplers then stop adding rows, and DBSA tries another
                                    // card.
                                    string nextSampPos = runTableColumn.DoIncrement(strDefaultValue, false);
                                    if (hasVialBasedAS)
                                    {
                                        //there isn't a position to increment it to - no more samples fit
                                        if (String.CompareOrdinal(nextSampPos, String.Empty) == 0)
                                        {
                                            // Removes this row and every row after it, including
                                            // the last grid row. The bound check before the write
                                            // below then ends this column's loop.
                                            DeleteRowsFromflexGrid(rowIndex);
                                            var numSamplesFit = FlxgrdRuntable.Rows.Count - iOldSamplesCount - 2;
                                            if (numSamplesFit != iNoOfSamplestoBeCreate)
                                            {
                                                SHMessageBox.Show(numSamplesFit + " samples added. Could not add all of the " + iNoOfSamplestoBeCreate +
                                                                  " samples.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                                            }
                                        }
                                    }
                                    else if (hasDBSA)
                                    {
                                        //first need to see if the card rack has another row, 
                                        //if not, need to test if no more filter cards would fit - because of possible filter holders
                                        //then no more fit at all, we need to delete this row
                                        //If there is another filter card (either on the same card rack, or beginning of the next), we increment the filter card, 
                                        //and set the spot to 1.
                                        if (String.CompareOrdinal(nextSampPos, String.Empty) == 0)
                                        {
                                            string nextFilterCard = filterCrdRackColumn.DoIncrement(curFilterCard, false);
                                            if (String.CompareOrdinal(nextFilterCard, String.Empty) == 0)
                                            {
                                                // curCardRack holds either the rack read at the
                                                // start or the one set by an earlier cascade, so
                                                // racks advance from where the first new row began.
                                                string nextCardRack = cardRackColumn.DoIncrement(curCardRack, false);
                                                if (String.CompareOrdinal(nextCardRack, String.Empty) == 0)
                                                {
                                                    DeleteRowsFromflexGrid(rowIndex);
                                                    var numSamplesFit = FlxgrdRuntable.Rows.Count - iOldSamplesCount - 2;
                                                    if (numSamplesFit != iNoOfSamplestoBeCreate)
                                                    {
                                                        SHMessageBox.Show(numSamplesFit + " samples added. Could not add all of the " + iNoOfSamplestoBeCreate + " samples.",
                                                                          FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                                                        // The card values are cleared only when a warning
                                                        // was shown. The rows from here on have just been
                                                        // deleted, so no further row receives them.
                                                        curFilterCard = string.Empty;
                                                        curCardRack = string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    // more card racks to fill, increment card rack, filter card has been initialised to 1.
                                                    curCardRack = nextCardRack;
                                                    curFilterCard = nextFilterCard;
                                                    // The next card rack comes with an empty filter
                                                    // card, so the filter card is stepped from empty
                                                    // with true as the second argument.
                                                    // PopulateSampleAndPlatePositions passes the same
                                                    // flag for the first step after a start value.
                                                    nextFilterCard = filterCrdRackColumn.DoIncrement(curFilterCard, true);
                                                    curFilterCard = nextFilterCard;
                                                    // An empty value makes the write below take
                                                    // DoIncrement of an empty string, which restarts the
                                                    // spot position on the new card.
                                                    strDefaultValue = String.Empty;
                                                }
                                            }
                                            else
                                            {
                                                //just increment the filter card
                                                curFilterCard = nextFilterCard;
                                                strDefaultValue = String.Empty;
                                            }
                                        }
                                    }

                                    // When DeleteRowsFromflexGrid has removed rowIndex, no sample
                                    // row is left to write (at most the grid's new-row line), so
                                    // the fill of this column stops here.
                                    if (rowIndex >= FlxgrdRuntable.Rows.Count - 1) break;
                                    // For an ordinary row, this is the increment of the row above;
                                    // after a card change, it is the increment of an empty string.
                                    // The current card values are written with each position, so
                                    // each row keeps the card it was placed on.
                                    FlxgrdRuntable.Rows[rowIndex][curColName] = runTableColumn.DoIncrement(strDefaultValue, false);
                                    if (FlxgrdRuntable.Cols.Contains("Filter card")) FlxgrdRuntable.Rows[rowIndex]["Filter card"] = curFilterCard;
                                    if (FlxgrdRuntable.Cols.Contains("Card rack")) FlxgrdRuntable.Rows[rowIndex]["Card rack"] = curCardRack;
                                }
                            }
                            else if (String.Compare(curColName, "Plate Position", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Every new row gets the same plate position; only sample and spot
                                // positions step.
                                FlxgrdRuntable.Rows[rowIndex][curColName] = strPlatePosSetVal;
                            }
                            else
                            {
                                if (curColName.Is("Card rack") || curColName.Is("Filter card"))
                                {
                                    // do nothing, this has already been taken care of above
                                }
                                else
                                {
                                    // strDefaultValue is still the column default here, since only
                                    // the position branch reassigns it.
                                    FlxgrdRuntable.Rows[rowIndex][curColName] = strDefaultValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-incrementable columns get their default. The exceptions are
                        // injection volume, the two positions and the sample ID, whose cells keep
                        // their current values.
                        if (String.Compare(curColName, "Injection volume", StringComparison.OrdinalIgnoreCase) != 0
                        && String.Compare(curColName, "Injection volume (ul)", StringComparison.OrdinalIgnoreCase) != 0
                        && String.Compare(curColName, "Sample Position", StringComparison.OrdinalIgnoreCase) != 0
                        && String.Compare(curColName, "Spot Position", StringComparison.OrdinalIgnoreCase) != 0
                        && String.Compare(curColName, "Sample Id", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            FlxgrdRuntable.Rows[rowIndex][curColName] = runTableColumn.GetDefaultValue;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the single row iRowIndex with driver defaults, then derives its Method, Sample ID
        /// and ResultFilePrefix from the row above. For incrementable non-string columns, Sample
        /// and Plate Position take the driver default in row 1 and the supplied values in any other
        /// row. Non-incrementable columns get their default, except Sample Position and Sample Id.
        /// iRowIndex must be at least 1, because row iRowIndex - 1 is read.
        /// </summary>
        public bool SetDefaultValuesInLastRow(IRunTableInfo theIRunTableInfo, string strSampPosSetVal, string strPlatePosSetVal, int iRowIndex, int iNoOfSamplestoBeCreate)
        {
            if (theIRunTableInfo == null)
            {
                return false;
            }
            IEnumerator<IRunTableColumn> enu = theIRunTableInfo.GetEnumerator();
            int index = iRowIndex;
            while (enu.MoveNext())
            {
                string colName = enu.Current.GetColumnName;
                if (enu.Current.CanIncrement())
                {
                    string strDefaultValue = enu.Current.GetDefaultValue;
                    if (enu.Current.GetColumnType == ColumnType.ColumnTypeString)
                    {
                        FlxgrdRuntable.Rows[index][colName] = strDefaultValue;
                    }
                    else
                    {
                        if (String.Compare(colName, "Sample Position", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            FlxgrdRuntable.Rows[index][colName] = iRowIndex == 1 ? strDefaultValue : strSampPosSetVal;
                        }
                        else if (String.Compare(colName, "Plate Position", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            FlxgrdRuntable.Rows[index][colName] = iRowIndex == 1 ? strDefaultValue : strPlatePosSetVal;
                        }
                        else
                        {
                            FlxgrdRuntable.Rows[index][colName] = strDefaultValue;
                        }
                    }
                }
                else
                {
                    if (String.Compare(colName, "Sample Position", StringComparison.OrdinalIgnoreCase) != 0
                    && String.Compare(colName, "Sample Id", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        FlxgrdRuntable.Rows[index][colName] = enu.Current.GetDefaultValue;
                    }
                }
            }

            // set the sample id
            string strCurrSampleID = GetSampleID(index);
            // Method is copied from the row above. When that cell is empty and the grid has more
            // than two rows, row 1's Method is used instead.
            string strCurrMethod = Convert.ToString(FlxgrdRuntable.Rows[index - 1]["Method"]);
            if (string.Compare(strCurrMethod, string.Empty, StringComparison.OrdinalIgnoreCase) == 0)//last sample was not filled in
            {
                if (FlxgrdRuntable.Rows.Count > 2)
                    strCurrMethod = Convert.ToString(FlxgrdRuntable.Rows[1]["Method"]);
            }

            // A Method value equal to the word "Method" (case-insensitive) is not copied, and the
            // new row gets an empty Method.
            if (string.Compare(strCurrMethod, "Method", StringComparison.OrdinalIgnoreCase) == 0)
            {
                FlxgrdRuntable.Rows[index]["Method"] = "";
            }
            else
            {
                FlxgrdRuntable.Rows[index]["Method"] = strCurrMethod;
            }
            FlxgrdRuntable.Rows[index]["Sample ID"] = strCurrSampleID;

            // The new prefix keeps the part of the previous prefix that comes before the previous
            // Sample ID, then appends the new ID. A previous "Run_002" with ID "002" and new row 3
            // gives "Run_003". If the old ID is not found, "Data" becomes the stem ("Data003"),
            // and an empty previous prefix gives just "003".
            string lastResultFilePrefix = Convert.ToString(FlxgrdRuntable.Rows[index - 1]["ResultFilePrefix"]);
            string lastSampleID = Convert.ToString(FlxgrdRuntable.Rows[index - 1]["Sample ID"]);
            string resultFilePrefix;
            if (lastResultFilePrefix == string.Empty)
            {
                resultFilePrefix = string.Empty;
            }
            else
            {
                // An ordinal IndexOf for an empty previous Sample ID returns 0, so the stem is
                // empty and the prefix becomes just the new ID.
                int lastPreFixIndex = lastResultFilePrefix.IndexOf(lastSampleID, StringComparison.Ordinal);
                resultFilePrefix = lastPreFixIndex > -1 ? lastResultFilePrefix.Remove(lastPreFixIndex) : "Data";
            }

            FlxgrdRuntable.Rows[index]["ResultFilePrefix"] = resultFilePrefix + strCurrSampleID;
            return true;
        }

        /// <summary>
        /// Zero-pads the row number to at least three digits: 7 gives "007" and 42 gives "042",
        /// while 100 and 1234 are written as they are. The caller passes the row index, so IDs
        /// follow grid position.
        /// </summary>
        private string GetSampleID(int iRowNum)
        {
            string strRetVal;
            int index = iRowNum;
            if (index <= 9)
                strRetVal = "00" + index;
            else if (index <= 99)
                strRetVal = "0" + index;
            else
                strRetVal = index.ToString("0");
            return strRetVal;
        }

        /// <summary>
        /// Removes the row at iStartRowNum and every row after it, leaving Rows.Count equal to
        /// iStartRowNum. A start equal to Rows.Count removes nothing.
        /// </summary>
        private void DeleteRowsFromflexGrid(int iStartRowNum)
        {
            FlxgrdRuntable.Rows.RemoveRange(iStartRowNum, FlxgrdRuntable.Rows.Count - iStartRowNum);
        }

        /// <summary>
        /// Sizes the named columns as fixed fractions of the grid's current width, truncated by the
        /// int cast; column 0 and unlisted columns keep their widths. With a width of 792, Method
        /// gets 100, Injection volume 92, Sample Position 69, Status and Plate Position 61, Sample
        /// ID 50 and ResultFilePrefix 192. Run it after the grid has its final width, since the
        /// width is read once.
        /// </summary>
        public void SetFlexGridProperties()
        {
            C1FlexGrid theC1FGrid = FlxgrdRuntable;
            int colWidth = theC1FGrid.Width;
            for (int index = 1; index < theC1FGrid.Cols.Count; index++)
            {
                if (String.Compare(theC1FGrid.Cols[index].Name, "Method", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 7.92);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 7.92);
                }
                else if (String.Compare(theC1FGrid.Cols[index].Name, "Status", StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(theC1FGrid.Cols[index].Name.Trim(), "Status".Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Reached when the column name equals Status directly or after trimming, so a
                    // name with surrounding spaces still matches.
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 12.87);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 12.87);
                }
                else if (String.Compare(theC1FGrid.Cols[index].Name, "Injection volume (ul)", StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(theC1FGrid.Cols[index].Name.Trim(), "Injection volume".Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Reached for "Injection volume (ul)" exactly, or for "Injection volume" after
                    // the column name is trimmed.
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 8.58);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 8.58);
                }
                else if (String.Compare(theC1FGrid.Cols[index].Name, "Sample Position", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 11.45);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 11.45);
                }
                else if (String.Compare(theC1FGrid.Cols[index].Name, "Plate Position", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 12.87);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 12.87);
                }
                else if (String.Compare(theC1FGrid.Cols[index].Name, "ResultFilePrefix", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 4.12);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 4.12);
                }
                else if (String.Compare(theC1FGrid.Cols[index].Name, "Sample ID", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    theC1FGrid.Cols[index].Width = (int)(colWidth / 15.84);
                    theC1FGrid.Cols[index].WidthDisplay = (int)(colWidth / 15.84);
                }
            }
        }

        /// <summary>
        /// Returns the first driver whose GUID matches case-insensitively, or null when none does.
        /// Unlike LoadRuntableDLL, it loads nothing.
        /// </summary>
        public BusinessLayer.DeviceDriverInfo GetDeviceDriverInfo(string strTempDeviceGuid)
        {
            strTempDeviceGuid = strTempDeviceGuid.ToUpper();
            var driverFinder = BusinessLayer.DriverFinder.Instance;
            return driverFinder.DeviceDriverInfo.FirstOrDefault(
               delegate(DeviceDriverInfo theDriverInfo)
               {
                   return String.Compare(theDriverInfo.General.DeviceGuid.ToString(),
                                         strTempDeviceGuid, StringComparison.OrdinalIgnoreCase) == 0;
               });
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Rebuilds the position and list editors from each configured device's current run table
        /// info; ShowRuntableDeviceDlg calls it after a dialog returns OK. Sample Position lists
        /// feed a table of names. Plate Position comes from a list or, for an incrementable column,
        /// from stepping the default value until the driver returns empty. Other list columns get
        /// new items on their existing ComboBox, and only the first matching driver per GUID is
        /// used.
        /// </summary>
        public void PopulateSampleAndPlatePositions()
        {
            var driversFinder = BusinessLayer.DriverFinder.Instance;
            string activeConfigPath = BusinessLayer.Utils.GetActivatedConfig();
            List<string> configuredDeviceGuids = BusinessLayer.Utils.GetConfiguredDrivers(activeConfigPath);

            foreach (string configuredDeviceGuid in configuredDeviceGuids)
            {
                foreach (DeviceDriverInfo theDeviceDriverInfo in driversFinder.DeviceDriverInfo)
                {
                    if (!theDeviceDriverInfo.Config.HasRunTableInfo)
                        continue;

                    if (String.Compare(configuredDeviceGuid, theDeviceDriverInfo.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Throws an ApplicationException when this configured GUID has no loaded
                        // info in the hashtable.
                        IRunTableInfo theIRunTableInfo = GetIRunTableInfoFromHashTable(configuredDeviceGuid.ToUpper());
                        DataTable dtSamplePositions = null;

                        foreach (IRunTableColumn runTableInfo in theIRunTableInfo)
                        {
                            switch (runTableInfo.GetColumnName.ToUpper().Trim())
                            {
                                case "SAMPLE POSITION":
                                    if (runTableInfo.GetColumnType == ColumnType.ColumnTypeList)
                                    {
                                        dtSamplePositions = new DataTable();
                                        dtSamplePositions.Columns.Add("Name");
                                        // A list column that cannot increment still gets an
                                        // editor, bound to an empty table.
                                        if(runTableInfo.CanIncrement())
                                        {
                                            foreach (string strSmpPosPlate in runTableInfo.GetListItems)
                                            {
                                                var dtr = dtSamplePositions.NewRow();
                                                dtr["Name"] = strSmpPosPlate;
                                                dtSamplePositions.Rows.Add(dtr);
                                            }
                                        }
                                        SetSamplePositionInGridCol(dtSamplePositions);
                                    }
                                    break;
                                case "PLATE POSITION":
                                    DataTable dtPlates = null;
                                    // A plate column that is neither a list nor incrementable
                                    // leaves dtPlates null, and its editor is bound to null.
                                    if (runTableInfo.GetColumnType == ColumnType.ColumnTypeList)
                                    {
                                        dtPlates= new DataTable();
                                        dtPlates.Columns.Add("PlateNo");
                                        foreach (string item in runTableInfo.GetListItems)
                                        {
                                            var dtr = dtPlates.NewRow();
                                            dtr["PlateNo"] = item;
                                            dtPlates.Rows.Add(dtr);
                                        }
                                    }
                                    else if (runTableInfo.CanIncrement())
                                    {
                                        string curPlate = runTableInfo.GetDefaultValue;
                                        dtPlates = new DataTable();
                                        dtPlates.Columns.Add("PlateNo");
                                        var dtr = dtPlates.NewRow();
                                        dtr["PlateNo"] = curPlate;
                                        dtPlates.Rows.Add(dtr);
                                        string nextPlate = curPlate;
                                        // The first step uses true and every later step false. The
                                        // loop ends only when the driver returns null or empty; a
                                        // default "1" that steps to "2" and then to "" yields the
                                        // rows "1" and "2".
                                        nextPlate = runTableInfo.DoIncrement(nextPlate, true);
                                        //continue to get plate positions untill Increment returns String.Empty
                                        while (!String.IsNullOrEmpty(nextPlate))
                                        {
                                            dtr = dtPlates.NewRow();
                                            dtr["PlateNo"] = nextPlate;
                                            dtPlates.Rows.Add(dtr);
                                            nextPlate = runTableInfo.DoIncrement(nextPlate, false);
                                        }

                                    }
                                    SetPlatePosInGridCol(dtPlates);
                                    break;

                                default:
                                    string curColName = runTableInfo.GetColumnName;
                                    if (runTableInfo.GetColumnType == ColumnType.ColumnTypeList)
                                    {
                                        // The column's editor must be a ComboBox, as set by
                                        // AddColumnsDriverSpecific or AllocateMemoryToDevice;
                                        // otherwise the cast throws.
                                        if (FlxgrdRuntable.Cols.Contains(curColName))
                                            ((ComboBox)FlxgrdRuntable.Cols[curColName].Editor).DataSource = runTableInfo.GetListItems;
                                    }
                                    break;
                            }
                        }
                        // Stops scanning drivers after the first one with this GUID.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// With a vial autosampler, DropDownList allows only listed plates. With only a DBSA,
        /// DropDown also accepts typed text. Otherwise DropDownList is used.
        /// </summary>
        private void SetPlatePosInGridCol(DataTable dtPlates)
        {
            //set plate position editor             
            var cbPlaPos = new ComboBox { DisplayMember = "PlateNo", ValueMember = "PlateNo", DataSource = dtPlates};
            if (hasVialBasedAS) cbPlaPos.DropDownStyle = ComboBoxStyle.DropDownList;
            else cbPlaPos.DropDownStyle = hasDBSA ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            // The editor is attached only when the grid has a Plate Position column.
            if (FlxgrdRuntable.Cols.Contains("Plate Position")) FlxgrdRuntable.Cols["Plate Position"].Editor = cbPlaPos;

        }

        /// <summary>
        /// Applies the same style rules as SetPlatePosInGridCol, bound to the Name column of the
        /// sample position table.
        /// </summary>
        private void SetSamplePositionInGridCol(DataTable dtSamplePositions)
        {
            var cbSampPos = new ComboBox { DisplayMember = "Name", ValueMember = "Name", DataSource = dtSamplePositions };
            if (hasVialBasedAS) cbSampPos.DropDownStyle = ComboBoxStyle.DropDownList;
            else cbSampPos.DropDownStyle = hasDBSA ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            if (FlxgrdRuntable.Cols.Contains("Sample Position")) FlxgrdRuntable.Cols["Sample Position"].Editor = cbSampPos;
        }

        /// <summary>
        /// Stacks 90 by 80 pixel buttons with a 10 pixel gap. Top is 10 + deviceNumber * 90, so
        /// device 0 sits at 10 and device 2 at 190. The Tag packs the GUID and the device type
        /// separated by '|', which DeviceButtonClick splits again.
        /// </summary>
        public void AddDeviceButton(DeviceDriverInfo driverInfo, int deviceNumber, C1InputPanel panButtons)
        {
            var RTButton = new SHButton
            {
                Width = 90,
                Height = 80,
                Left = 10,
                Top = 10 + (deviceNumber * (80 + 10)),
                Text = driverInfo.General.DeviceName,
                Name = driverInfo.General.DeviceName,
                Tag = driverInfo.General.DeviceGuid + "|" + driverInfo.General.DeviceType,
                Visible = true
            };
            // An icon is looked for only when DeviceIcon is set. The Config.RuntableIcon file in
            // the driver folder is preferred, with the DeviceIcon file used if it is missing. The
            // alignment is set even when neither file exists.
            if (driverInfo.General.DeviceIcon != String.Empty)
            {
                string devIconPath = driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.Config.RuntableIcon;
                if (!File.Exists(devIconPath))
                {
                    devIconPath = driverInfo.General.DriverPath + Path.DirectorySeparatorChar + driverInfo.General.DeviceIcon;
                }
                if (File.Exists(devIconPath))
                {
                    // The Bitmap stays referenced by the button as its image.
                    var bitmap = new Bitmap(devIconPath);
                    RTButton.Image = bitmap;
                }
                RTButton.ImageAlign = ContentAlignment.TopCenter;
                RTButton.TextAlign = ContentAlignment.BottomCenter;
            }

            RTButton.Click += DeviceButtonClick;
            panButtons.Controls.Add(RTButton);
        }

        /// <summary>
        /// Shows the clicked device's dialog, then re-reads its run table data so changes made in
        /// the dialog are seen. That data must be XML. BuildUserSpecificRt becomes true only when
        /// UseUserDefined reads "true" in any case and a non-empty UserDefCoordinatesFile exists.
        /// The create dialog then refreshes its positions, and controls are enabled for the device
        /// type.
        /// </summary>
        private void DeviceButtonClick(object sender, EventArgs e)
        {
            var RTButton = (SHButton)sender; 
            string[] tag = RTButton.Tag.ToString().Split(new char[] { '|' });
            // The lookup throws an ApplicationException for a GUID that was not loaded. It returns
            // null for a driver without run table info, and the click then does nothing.
            IRunTableInfo theIRunTableInfo = GetIRunTableInfoFromHashTable(tag[0].ToUpper());
            if (theIRunTableInfo != null)
            {
                string runtableData = theIRunTableInfo.GetRunTableData();
                ShowRuntableDeviceDlg(theIRunTableInfo, runtableData);
                runtableData = theIRunTableInfo.GetRunTableData();
                if (ThefrmRunTableCreateDialog != null)
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the driver's XML
                    // are not fetched.
                    doc.XmlResolver = null;
                    // An empty or malformed string makes this assignment throw an XmlException.
                    doc.InnerXml = runtableData;
                    XmlNode nd = doc.SelectSingleNode("//UseUserDefined");
                    ThefrmRunTableCreateDialog.BuildUserSpecificRt = false;
                    if (nd != null)
                    {
                        if (nd.InnerText.ToUpper() == true.ToString().ToUpper())
                        {
                            //select the rundata enteries.on base of this enteries  build the new run table.
                            nd = doc.SelectSingleNode("//UserDefCoordinatesFile");
                            if (nd != null)
                                ThefrmRunTableCreateDialog.BuildUserSpecificRt = nd.InnerText != string.Empty;
                        }
                    }
                    ThefrmRunTableCreateDialog.PopulateSampleAndPlatePositions(true);                    
                }
                EnableDeviceSpecificControls(tag[1].ToUpper());
            }
        }

        /// <summary>
        /// Accepts either a bare device type or text of the form "GUID|type"; only a value with
        /// exactly one '|' is split. An Autosampler type enables the injection volume and plate
        /// position controls. For other types, injection volume follows hasVialBasedAS and plate
        /// position is enabled when either flag is set. SetEnabledDisabledSpecial runs afterwards
        /// in both cases.
        /// </summary>
        private void EnableDeviceSpecificControls(string device)
        {
            string[] splDev = device.Split('|');
            string realDevice = splDev.Length == 2 ? splDev[1] : device;
            if (String.Compare(realDevice, "autosampler", StringComparison.OrdinalIgnoreCase) == 0)
            {
                ThefrmRunTableCreateDialog.lblInjectionVolume.Enabled = true;
                ThefrmRunTableCreateDialog.texInjectVolume.Enabled = true;
                ThefrmRunTableCreateDialog.cbxPlatePosition.Enabled = true;
            }
            else
            {
                ThefrmRunTableCreateDialog.lblInjectionVolume.Enabled = hasVialBasedAS;
                ThefrmRunTableCreateDialog.texInjectVolume.Enabled = hasVialBasedAS;
                ThefrmRunTableCreateDialog.cbxPlatePosition.Enabled = hasVialBasedAS || hasDBSA;
            }
            ThefrmRunTableCreateDialog.SetEnabledDisabledSpecial();
        }

        public bool HasDBSA { get { return hasDBSA; } }
        public bool HasVialBasedAS { get { return hasVialBasedAS; } }

        /// <summary>
        /// Does nothing for drivers without their own dialog. Otherwise it loads strRuntableData
        /// into the driver before showing the dialog, and refreshes the position editors only when
        /// the dialog returns OK.
        /// </summary>
        public void ShowRuntableDeviceDlg(IRunTableInfo theIRunTableInfo, string strRuntableData)
        {
            if (theIRunTableInfo.HasRunTableDialog())
            {
                theIRunTableInfo.SetRunTableData(strRuntableData);
                InterfaceDefinitions.DialogResult dialogOk = theIRunTableInfo.ShowDialog("1");
                if (dialogOk == InterfaceDefinitions.DialogResult.OK)
                {
                    PopulateSampleAndPlatePositions();
                }
            }
        }

        /// <summary>
        /// Writes each row's grid index into its "RowNum" column for rows 1 to Rows.Count - 2. With
        /// 5 grid rows, rows 1 to 3 get 1, 2 and 3 and the last row is skipped; rerun after rows
        /// are added or deleted to keep the numbers contiguous.
        /// </summary>
        public void ResetRowNumbers()
        {
            for (int rowIndex=1; rowIndex < FlxgrdRuntable.Rows.Count - 1; rowIndex++)
            {
                FlxgrdRuntable.Rows[rowIndex]["RowNum"] = rowIndex;
            }
        }

        /// <summary>
        /// Resets both flags, then handles each configured entry with instance number 1 whose GUID
        /// matches a known driver. It loads that device's run table info into the hashtable,
        /// storing null for drivers without one. It sets the DBSA and Autosampler flags from the
        /// device type, compared case-sensitively.
        /// </summary>
        public void AllocateMemoryToAllDevices()
        {
            var driversFinder = BusinessLayer.DriverFinder.Instance;
            string activeConfigPath = BusinessLayer.Utils.GetActivatedConfig();
            Dictionary<string, string> configuredDeviceGuids = BusinessLayer.Utils.GetConfiguredDriversWithInstances(activeConfigPath);
            hasDBSA = false;
            hasVialBasedAS = false;
            foreach (KeyValuePair<string, string> configuredDeviceGuid in configuredDeviceGuids)
            {
                foreach (DeviceDriverInfo theDeviceDriverInfo in driversFinder.DeviceDriverInfo)
                {
                    string strDeviceInstanceNumber = configuredDeviceGuid.Key;
                    string strDeviceGuid = configuredDeviceGuid.Value;
                    int instanceNumber = Convert.ToInt32(strDeviceInstanceNumber.Substring(strDeviceInstanceNumber.IndexOf(Constants.DeviceInstanceSeperator, StringComparison.Ordinal) + 5));
                    if (String.Compare(strDeviceGuid, theDeviceDriverInfo.General.DeviceGuid.ToString(), StringComparison.OrdinalIgnoreCase) == 0 && instanceNumber == 1)
                    {

                        //get dll
                        IRunTableInfo theIRunTableInfo = LoadRuntableDLL(strDeviceGuid.ToUpper());
                        // Hashtable.Add throws an ArgumentException if the key already exists, so
                        // a second call on the same table fails here. Two instance-1 entries with
                        // the same GUID fail the same way.
                        theHtiRunTableInfo.Add(strDeviceGuid.ToUpper(), theIRunTableInfo);
                        if (theDeviceDriverInfo.General.DeviceType == "DBSA") 
                        { 
                            hasDBSA = true;
                            dbsaRunTableInfo = theIRunTableInfo;
                        }
                        if (theDeviceDriverInfo.General.DeviceType == "Autosampler") hasVialBasedAS = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored info for the upper-cased GUID. When there is no entry, or the entry
        /// is null, it returns null if the matching driver declares no run table info and otherwise
        /// throws an ApplicationException. The device name in the message stays empty when no
        /// driver has this GUID.
        /// </summary>
        public IRunTableInfo GetIRunTableInfoFromHashTable(string strGUID)
        {
            strGUID = strGUID.ToUpper();
            var result = theHtiRunTableInfo[strGUID] as IRunTableInfo;
            if (result == null)
            {
                var driversFinder = BusinessLayer.DriverFinder.Instance;
                string deviceName = string.Empty;
                foreach (DeviceDriverInfo theDeviceDriverInfo in driversFinder.DeviceDriverInfo)
                {
                    if (String.Compare(theDeviceDriverInfo.General.DeviceGuid.ToString().Trim(), strGUID.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (!theDeviceDriverInfo.Config.HasRunTableInfo) return null;
                        deviceName = theDeviceDriverInfo.General.DeviceName;
                        break;
                    }
                }
                throw new ApplicationException("Invalid device " + deviceName + " in method. This device is not part of the active system configuration. Therefore, this method cannot be used.");
            }
            return result;
        }
    }
}
