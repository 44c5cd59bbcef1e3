/*
 * Lets the user pick a data file, parse it with a file filter plugin chosen by the file's
 * extension, match the file's header columns to the columns of a caller-supplied runtable grid,
 * then copy the data rows into that grid and write a run table XML document. Open loads the file
 * into TheFileDataCollection (row 0 holds headers, later rows hold data), rebuilds the mapping
 * grid and fills columnCaptionToName. Import relies on both, so it must come after Open. Import
 * fills flxgrdRuntable through the mapping, then builds XML from the method file named in the
 * grid's first data row, each DeviceMethod's device run table data and the grid rows as samples.
 * When that method file exists, the result is saved as TemporaryRuntable.xml in the project's
 * Runtables folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using CustomUIControls;
using BusinessLayer;
using C1.Win.C1FlexGrid;
using CoreMain.InterfaceDefinitions;
using CoreMain.Controls;
using System.Xml;
using FilterInterface;
using System.Reflection;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CoreMain
{
    public partial class frmImportRuntableMapping : Controls.SHForms
    {
        /// <summary>
        /// Maps each runtable column caption to its column name. It is rebuilt by
        /// AddControlsFromGrid and read by SetDataInGrid, because the mapping grid shows captions
        /// but SetData needs names.
        /// </summary>
        private readonly Dictionary<string,string> columnCaptionToName; 
        /// <summary>
        /// Parsed file contents from the selected filter: index 0 is the header row, and each later
        /// list is one data row whose cells are read by position.
        /// </summary>
        private List<List<string>> theFileDataCollection;

        /// <summary>
        /// The grid to be filled. The designer never creates it, so the caller must assign it
        /// before the form opens or Open is clicked.
        /// </summary>
        public C1FlexGrid FlxgrdRuntable
        {
            get { return flxgrdRuntable; }
            set { flxgrdRuntable = value; }
        }

        public List<List<string>> TheFileDataCollection
        {
            get { return theFileDataCollection; }
            set { theFileDataCollection = value; }
        }

        /// <summary>
        /// Must be set by the caller before Import whenever the method file has DeviceMethod nodes,
        /// because GenerateAndWriteXML dereferences it for each of them.
        /// </summary>
        public RunTableCommonFunctions TheRunTableCommonFunctions = null;
        #region Contructor
        public frmImportRuntableMapping()
        {
            columnCaptionToName = new Dictionary<string, string>();
            // The path ends with a separator, so GenerateAndWriteXML can append the temporary file
            // name directly.
            strRunTableXMLFilePath = BusinessLayer.Utils.ProjectLocation() + BusinessLayer.Utils.GetCurrentProject()
                + Path.DirectorySeparatorChar + "Runtables" + Path.DirectorySeparatorChar;

            InitializeComponent();
        }

        /// <summary>
        /// Loading of Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmImportRuntableMappingLoad(object sender, EventArgs e)
        {
            try
            {
                string strDriverInfoFilesPath = BusinessLayer.Utils.DriverInfoLocation();
                DirectoryInfo theDirInfo = new DirectoryInfo(strDriverInfoFilesPath);
                // If the driver info folder does not exist, GetFiles throws. The catch below then
                // logs and shows the error, but the form stays open.
                FileInfo[] aryFileInfo = theDirInfo.GetFiles("*.filterinfo");
                if (aryFileInfo.Length == 0)
                {
                    SHMessageBox.Show("Filterinfo file not found", FormFactory.PrjName,
                                      SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.WARNING);
                    Close();
                    return;
                }
                // Without a target grid, the method only skips focusing Open.
                if (flxgrdRuntable == null)
                    return;

                butOpen.Focus();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                  SHMessageBox.MessageBoxIcons.ERROR);
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Click event of Import Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButImportClick(object sender, EventArgs e)
        {
            try
            {
                // When no file has been opened, or it parsed to nothing, Import does nothing and
                // the form stays open.
                if (TheFileDataCollection != null && TheFileDataCollection.Count > 0)
                {
                    SetDataInGrid(TheFileDataCollection);
                    GenerateAndWriteXML();
                    // The form reports OK even when GenerateAndWriteXML returned early without
                    // writing a file.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName,
                                  SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ERROR);
            }
            finally
            {
                // The parsed data is cleared whether the import succeeded or failed, so a retry
                // needs the file to be opened again.
                if (TheFileDataCollection != null) TheFileDataCollection.Clear();
            }
        }

        private void SetDataInGrid(List<List<string>> theTable)
        {
            // A collection holding only the header row has no data rows to copy.
            if (theTable.Count <= 1) return;
            DataTable theResTable = ConvertIntoTable(theTable);
            for (int i = 1; i <= theResTable.Rows.Count; i++)
            {
                flxgrdRuntable.Rows.Add(1);

                for (int j = 1; j < flxgrdColumnsCollection.Rows.Count; j++)
                {
                    // Grid rows left without a chosen file column are skipped, so their runtable
                    // cells stay empty.
                    if (flxgrdColumnsCollection.Rows[j]["FileColumns"] == null ||
                         flxgrdColumnsCollection.Rows[j]["FileColumns"] == DBNull.Value ||
                        flxgrdColumnsCollection.Rows[j]["FileColumns"].ToString() == string.Empty)
                        continue;

                    string strFileColumns = flxgrdColumnsCollection.Rows[j]["FileColumns"].ToString();
                    string gridColumns = flxgrdColumnsCollection.Rows[j]["GridColumns"].ToString();

                    // If the chosen file column is not a header in the file, the DataTable indexer
                    // throws, and the import aborts through the caller's catch.
                    string value = theResTable.Rows[i - 1][strFileColumns].ToString();

                    // The value goes to the second-to-last row, which leaves the grid's last row
                    // past the data. For example, with row 0 and one last row (Count 2), Add makes
                    // Count 3 and the value lands in row 1, while the appended row 2 becomes the
                    // new last row. GetDataTableFromFlexGrid skips that last row in the same way.
                    flxgrdRuntable.SetData(flxgrdRuntable.Rows.Count - 2,
                                           columnCaptionToName[gridColumns], value);
                }
            }
        }

        /// <summary>
        /// Click event of Open Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButOpenClick(object sender, EventArgs e)
        {
            FileStream theImportFileStream = null;
            try
            {
                OpenFileDialog theFileDialog = new OpenFileDialog();
                FilterFinder search = new FilterFinder();
                // The dialog filter, the assembly and the class name all come from the same
                // FilterFinder, so only the extensions it knows can be parsed.
                theFileDialog.Filter = search.GetDialogFilter();
                theFileDialog.FileName = "";
                if (theFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string filePath = theFileDialog.FileName;
                    string extension = Path.GetExtension(filePath);
                    string dllNameByExtension = search.GetAssemblyNameByExtension(extension);
                    // The plugin assembly is loaded from the path returned for the extension, and
                    // the filter class is then resolved by the name returned for it.
                    Assembly assembly = Assembly.LoadFrom(dllNameByExtension);
                    Type type = assembly.GetType(search.GetClassNameByExtension(extension));
                    if (type == null)
                    {
                        throw new TypeLoadException("Type '" + extension + "' could not be obtained from " + Path.GetFileName(dllNameByExtension) + ".");
                    }
                    IFileFilter fileFilter = Activator.CreateInstance(type) as IFileFilter;
                    if (fileFilter == null)
                    {
                        throw new TypeLoadException("Type '" + extension + "' has no implementation for IFileFilter.");
                    }
                    // FileShare.ReadWrite lets the file be read while another process has it open
                    // for writing.
                    theImportFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    theFileDataCollection = fileFilter.Import(theImportFileStream);
                    // The mapping grid is rebuilt only after a successful import, so a cancelled
                    // dialog or a failed import leaves the earlier mapping in place.
                    AddControlsFromGrid();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName,
                     SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.ERROR);
            }
            finally
            {
                // The stream is closed here even when Import or the mapping rebuild throws.
                if (theImportFileStream != null)
                {
                    theImportFileStream.Close();
                    theImportFileStream.Dispose();
                }
            }
        }

        private void AddControlsFromGrid()
        {
            CheckBox controlToBeAdded = new CheckBox();
            flxgrdColumnsCollection.Cols["GridColumns"].Editor = controlToBeAdded;
            flxgrdColumnsCollection.Cols["GridColumns"].Editor.Show();
            flxgrdColumnsCollection.Cols["GridColumns"].Editor.Visible = true;
            controlToBeAdded.Visible = true;

            // The drop-down lists the file's header names, one row per header in a single Name
            // column.
            ComboBox cbxFileData = new ComboBox
                                   {
                                       Name = "cbxFileData",
                                       DisplayMember = "Name",
                                       ValueMember = "Name",
                                       DataSource = ConvertIntoTable(TheFileDataCollection[0])
                                   };

            flxgrdColumnsCollection.Cols["FileColumns"].Editor = cbxFileData;

            // The width of the GridColumns column is the grid width divided by the column count
            // minus one.
            flxgrdColumnsCollection.Cols["GridColumns"].Width = flxgrdColumnsCollection.Width/(flxgrdColumnsCollection.Cols.Count - 1);

            // Every row after row 0 is removed, so a second Open replaces the previous mapping
            // instead of appending to it.
            flxgrdColumnsCollection.Rows.RemoveRange(1, flxgrdColumnsCollection.Rows.Count - 1);

            columnCaptionToName.Clear();
            for (int i = 1; i < flxgrdRuntable.Cols.Count; i++)
            {
                flxgrdColumnsCollection.Rows.Add(1);
                Column c = flxgrdRuntable.Cols[i];
                // Dictionary.Add throws when two runtable columns share a caption. The exception
                // reaches the catch in ButOpenClick, and the mapping is left partly built.
                columnCaptionToName.Add(c.Caption, c.Name);
                flxgrdColumnsCollection.SetData(flxgrdColumnsCollection.Rows.Count - 1, "GridColumns", c.Caption);
            }

            // Mapping row i was added for runtable column i, so both loops use the same index.
            // Column 1 holds the GridColumns captions.
            for (int i = 1; i < flxgrdRuntable.Cols.Count; i++)
            {
                string columnName = flxgrdColumnsCollection.GetData(i, 1).ToString();
                // Captions that exactly match a file header, compared case-sensitively, are
                // preselected. The user chooses the others.
                if (TheFileDataCollection[0].Contains(columnName))
                    flxgrdColumnsCollection.SetData(i, "FileColumns", columnName);
            }
        }
        #endregion
        #region private 

        private DataTable ConvertIntoTable(List<string> colCollection)
        {
            DataTable dtRunTableData = new DataTable();
            dtRunTableData.Columns.Add("Name");
            for (int j = 0; j < colCollection.Count; j++)
            {
                DataRow newRow = dtRunTableData.NewRow();
                newRow["Name"] = colCollection[j];
                dtRunTableData.Rows.Add(newRow);
            }
            return dtRunTableData;
        }

        /// <summary>
        /// Header names become the DataTable columns, so duplicate headers make Columns.Add throw.
        /// </summary>
        private DataTable ConvertIntoTable(List<List<string>> fileData)
        {
            DataTable dtRunTableData = new DataTable();

            List<string> list1 = fileData[0];
            foreach (string str1 in list1)
                dtRunTableData.Columns.Add(str1);

            for (int i = 1; i < fileData.Count; i++)
            {
                List<string> oneRow = fileData[i];
                DataRow newRow = dtRunTableData.NewRow();
                for (int j = 0; j < dtRunTableData.Columns.Count; j++)
                {
                    // Cells are copied by position. A data row shorter than the header row throws,
                    // and cells beyond the header count are ignored.
                    newRow[j] = oneRow[j];
                }
                dtRunTableData.Rows.Add(newRow);
            }
            return dtRunTableData;
        }
        #endregion

        private void PicBoxHelpClick(object sender, EventArgs e)
        {
            Utils.ShowHelp(Handle, Utils.SHHelpEnumarator.RuntableImport);
        }

        const string STR_TEMPORARY_RUNTABLE_NAME = "TemporaryRuntable.xml";
        readonly string strRunTableXMLFilePath;
        #region convertion of datagrid to datatable

        /// <summary>
        /// to convert datagrid into datatable
        /// </summary>
        private DataTable GetDataTableFromFlexGrid()
        {
            DataTable dtRunTableData = new DataTable { TableName = "RunTableData" };
            // Every grid column is included, column 0 among them, and each is named after its grid
            // column name.
            for (int j = 0; j < flxgrdRuntable.Cols.Count; j++)
            {
                dtRunTableData.Columns.Add(flxgrdRuntable.Cols[j].Name);
            }

            // Row 0 and the grid's last row are left out, matching where SetDataInGrid writes.
            for (int i = 1; i < flxgrdRuntable.Rows.Count - 1; i++)
            {
                DataRow newRow = dtRunTableData.NewRow();

                for (int j = 0; j < flxgrdRuntable.Cols.Count; j++)
                {
                    // GetDataDisplay supplies the text the grid shows, not the raw cell value.
                    newRow[j] = flxgrdRuntable.GetDataDisplay(i, j);
                }
                dtRunTableData.Rows.Add(newRow);
            }
            return dtRunTableData;
        }
        #endregion

        #region Write Xml into Path

        /// <summary>
        /// Write Xml into applicational path
        /// </summary>
        private string WritetXMLIntoPath(DataTable dtRunTableData, string strResultFilePath)
        {
            string strRsult;
            try
            {
                XmlDocument docRunTableResult = new XmlDocument();
                // WriteXml writes an XML declaration followed by a root element that wraps one
                // element per row, named after TableName.
                dtRunTableData.WriteXml(strResultFilePath);
                docRunTableResult.Load(strResultFilePath);
                // ChildNodes[1] is that root element, so InnerXml yields only the row elements,
                // ready to be placed inside another element.
                strRsult = docRunTableResult.ChildNodes[1].InnerXml;
            }
            finally
            {
                // The file is deleted even when writing or loading fails. GenerateAndWriteXML
                // reuses the same path for its final output, and saves there only after this
                // deletion.
                if (File.Exists(strResultFilePath))
                    File.Delete(strResultFilePath);
            }
            return strRsult;
        }
        #endregion

        /// <summary>
        /// Generates the and write XML.
        /// </summary>
        private void GenerateAndWriteXML()
        {
            string strTemporaryRunTableFilePath = strRunTableXMLFilePath + STR_TEMPORARY_RUNTABLE_NAME;

            // With no data rows, there is no Method value to read, so nothing is written.
            if (flxgrdRuntable.Rows.Count <= 1) return;
            string strMethodName = Convert.ToString(flxgrdRuntable.Rows[1]["Method"]);
            string elemDir = BusinessLayer.Utils.ProjectLocation() + BusinessLayer.Utils.GetCurrentProject() + Path.DirectorySeparatorChar
                + "Methods" + Path.DirectorySeparatorChar + strMethodName + ".method";
            // A missing method file ends the export silently and produces no XML.
            if (!File.Exists(elemDir)) return;
                var methodDoc = new XmlDocument();
                methodDoc.Load(elemDir);
                var theMethodDom = methodDoc.SelectNodes("//DeviceMethod");

                var theRunTableDataResult = new XmlDocument();
                XmlDeclaration docNode = theRunTableDataResult.CreateXmlDeclaration("1.0", string.Empty, string.Empty);
                theRunTableDataResult.AppendChild(docNode);

                var qnaRunTableNode = theRunTableDataResult.CreateElement("RunTable");
                theRunTableDataResult.AppendChild(qnaRunTableNode);

                var qnaRunTableDataNode = theRunTableDataResult.CreateElement("RunTableData");
                qnaRunTableNode.AppendChild(qnaRunTableDataNode);

                if (theMethodDom != null)
                    foreach (XmlNode xmlNode in theMethodDom)
                    {
                        if (xmlNode == null) continue;
                        // A DeviceMethod element without a Guid or Instance attribute throws here.
                        // The Guid is upper-cased both for the lookup and for the output
                        // attribute.
                        string strGuid = xmlNode.Attributes["Guid"].Value.ToUpper();
                        string strInstance = xmlNode.Attributes["Instance"].Value;

                        IRunTableInfo runTableInfo = TheRunTableCommonFunctions.GetIRunTableInfoFromHashTable(strGuid);
                        // Devices unknown to TheRunTableCommonFunctions get no DeviceData element.
                        if (runTableInfo == null) continue;
                       
                        var qnaDeviceDataNode = theRunTableDataResult.CreateElement("DeviceData");
                        var guidAttr = theRunTableDataResult.CreateAttribute("Guid");
                        guidAttr.InnerText = strGuid;

                        var instanceAttr = theRunTableDataResult.CreateAttribute("Instance");
                        instanceAttr.InnerText = strInstance;

                        if (qnaDeviceDataNode.Attributes != null)
                        {
                            qnaDeviceDataNode.Attributes.Append(guidAttr);
                            qnaDeviceDataNode.Attributes.Append(instanceAttr);
                        }

                        XmlDocument theDeviceDataDefineDocument = new XmlDocument();
                        string deviceDataXmlString = runTableInfo.GetRunTableData();

                        if (string.IsNullOrEmpty(deviceDataXmlString))
                        {
                            qnaDeviceDataNode.InnerText = string.Empty;
                        }
                        else
                        {
                            theDeviceDataDefineDocument.InnerXml = deviceDataXmlString;
                            XmlNode theRunTableDataNode = theDeviceDataDefineDocument.SelectSingleNode("//RunTableData");
                            if (theRunTableDataNode != null)
                            {
                                // Assigning InnerText stores the device's RunTableData markup as
                                // escaped text, not as child elements. If the device XML has no
                                // RunTableData node, the element stays empty.
                                qnaDeviceDataNode.InnerText = theRunTableDataNode.InnerXml;
                            }
                        }
                        qnaRunTableDataNode.AppendChild(qnaDeviceDataNode);
                    }

                //Samples
                DataTable dtRunTableData = GetDataTableFromFlexGrid();
                // Renaming the table makes each row element a Sample element inside Samples.
                dtRunTableData.TableName = "Sample";
                //remove row num
                if (dtRunTableData.Columns.Contains("RowNum")) dtRunTableData.Columns.Remove("RowNum");
                // The grid rows pass through the temporary file path to become XML, and that file
                // is deleted before the final Save below writes the finished document to the same
                // path.
                string strCurrentTableResult = WritetXMLIntoPath(dtRunTableData, strTemporaryRunTableFilePath);

                var theSamplesDoucment = theRunTableDataResult.CreateElement("Samples");
                theSamplesDoucment.InnerXml = strCurrentTableResult;
                qnaRunTableNode.AppendChild(theSamplesDoucment);
                theRunTableDataResult.Save(strTemporaryRunTableFilePath);
        }
    }
}
