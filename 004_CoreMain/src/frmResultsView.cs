/*
 * Shows saved results one at a time in the embedded web browser: the name at CurrentIndexOfList is
 * joined to the Results folder path, and a matching .htm file is opened directly, while a .result
 * XML file is converted to HTML by ResultFiles.TraverseXMLNew. Back and Next move the index and
 * reload the page. Print All walks every index, joins the HTML of all .result files and prints
 * once that combined page has loaded. Callers must assign LstResultFileName before the form loads,
 * because the constructor leaves it null and the Load handler reads its Count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using BusinessLayer;
using C1.Win.C1Ribbon;

namespace CoreMain
{
    /// <summary>
    /// Instance of  Results View
    /// </summary>
    public partial class frmResultsView : CoreMain.Controls.SHForms
    {
        private string strResultsXMLFilePath;
        private string mResultFileName;

        /// <summary>
        /// List of Result files for ResultView
        /// </summary>
        public List<string> LstResultFileName;

        /// <summary>
        /// Current index of list
        /// </summary>
        public int CurrentIndexOfList;

        #region Constructor()
        /// <summary>
        /// Default Constructor
        /// </summary>
        public frmResultsView()
        {
            // The path ends with a separator because result names are appended to it directly,
            // with no separator of their own.
            strResultsXMLFilePath = Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + @"Results" + Path.DirectorySeparatorChar;
            mResultFileName = string.Empty;
            LstResultFileName = null;
            CurrentIndexOfList = 0;

            InitializeComponent();
        }
        #endregion Constructor()

        #region Results Viewer

        /// <summary>
        /// Full path of results file
        /// </summary>
        public string ResultsXMLFilePath
        {
            get { return strResultsXMLFilePath; }
            set { strResultsXMLFilePath = value; }
        }

        /// <summary>
        /// Gets the Results File Name at the current index of the list
        /// </summary>
        public string ResultFileName
        {
            get
            {
                // Every read indexes the list, so an empty list or an index outside it throws
                // here; a value given to the setter is replaced by the next read.
                string strResultFileName = LstResultFileName[CurrentIndexOfList];
                mResultFileName = strResultFileName;
                return mResultFileName;
            }
            set { mResultFileName = value; }
        }

        #region EventHandler(s)

        /// <summary>
        /// Load the Results
        /// </summary>
        private void ResultsViewLoad(object sender, EventArgs e)
        {
            try
            {
                // With a single name, both navigation buttons keep the disabled state set in the
                // designer; with more, both start enabled and are only turned off by a click past
                // either end.
                if (LstResultFileName.Count > 1)
                {
                    rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butRight"].Enabled = true;
                    rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butLeft"].Enabled = true;
                }
                // Any exception from LoadData, including its rebuilt missing-file message, is
                // logged and shown by the catch below.
                LoadData();
            }
            catch (Exception exp)
            {
                ErrorLog.WriteErrorToFile(exp);
                CustomUIControls.SHMessageBox.Show(exp.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK,
                    CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// To Load the required in the Web Browser
        /// </summary>
        private void LoadData()
        {
            try
            {
                // Result names carry no extension; .htm is checked first, so it takes precedence
                // over a .result with the same name.
                string strFullPath = strResultsXMLFilePath + ResultFileName;

                //To view the HTML or Mirrored XML Results
                if (File.Exists(strFullPath + ".htm"))
                {
                    wbResults.Url = new Uri(strFullPath + ".htm");

                }
                else if (File.Exists(strFullPath + ".result"))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // A null resolver stops the load from fetching external DTDs or entities.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(strFullPath + ".result");
                    ResultFiles FileParser = new ResultFiles();
                    string htmlData = FileParser.TraverseXMLNew(xmlDoc.SelectSingleNode("//ResultData"), ResultFileName);
                    wbResults.DocumentText = htmlData;
                }
                else
                {
                    // When neither file exists, the browser keeps the previous page and the title
                    // is not updated.
                    return;
                }
                SetFormTitle();
            }
            catch (FileNotFoundException ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                // The rethrown message names only the file, not its folder; the calling event
                // handler displays it.
                throw new Exception("File '" + Path.GetFileName(ex.FileName) + "' does not exist");
            }
        }

        /// <summary>
        /// To Print all the records
        /// </summary>
        private void PrintAllData()
        {
            StringBuilder sb = new StringBuilder();
            ResultFiles FileParser = new ResultFiles();
            // The field itself is the loop counter because ResultFileName reads the list through
            // CurrentIndexOfList.
            int iReleaseIndex = CurrentIndexOfList;

            //Collecting the data of all the Result Files
            try
            {
                for (CurrentIndexOfList = 0; CurrentIndexOfList < LstResultFileName.Count; CurrentIndexOfList++)
                {
                    // Only .result files are read, so a name that exists only as .htm makes Load
                    // throw, and nothing is printed.
                    string strPath = strResultsXMLFilePath + ResultFileName + ".result";
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(strPath);
                    // The label passed here includes the .result extension, unlike LoadData, which
                    // passes the bare name.
                    sb.Append(FileParser.TraverseXMLNew(xmlDoc.SelectSingleNode("//ResultData"), Path.GetFileName(strPath)));
                }
            }
            finally
            {
                // Restores the index, also when a file fails, so Back, Next and ResultFileName
                // continue from the result shown before.
                CurrentIndexOfList = iReleaseIndex;
            }
            WebBrowserDocumentCompletedEventHandler printHandler = null;
            // Setting DocumentText loads asynchronously, so the print dialog waits for
            // DocumentCompleted. The handler unsubscribes itself first so that later page loads,
            // such as Back or Next, do not open the dialog again.
            printHandler = delegate
            {
                wbResults.DocumentCompleted -= printHandler;
                wbResults.ShowPrintDialog();
            };
            wbResults.DocumentCompleted += printHandler;
            // The combined document replaces the single result on screen and stays there after
            // printing.
            wbResults.DocumentText = sb.ToString();
        }

        /// <summary>
        /// To save the results as a HTML format(.htm)
        /// </summary>
        private void ButSaveAsHTMLClick(object sender, EventArgs e)
        {
            StreamWriter writer = null;
            try
            {
                frmSaveAsResults saveAsHTMLResults = new frmSaveAsResults();
                // The dialog starts with the current result name, which the user may change.
                saveAsHTMLResults.ResultName = ResultFileName;
                string strSaveFilePath;

                using (frmSaveAsResults fmSaveAsHTMLResults = saveAsHTMLResults)
                {
                    // Cancel writes nothing (it wrote the result's own .htm over with the browser's text).
                    if (fmSaveAsHTMLResults.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    // The file is saved into the Results folder; reusing the current name
                    // overwrites that result's .htm, which LoadData then prefers over its .result.
                    strSaveFilePath = strResultsXMLFilePath + fmSaveAsHTMLResults.ResultName + ".htm";
                }

                // StreamWriter(path) creates or truncates the file and writes UTF-8.
                writer = new StreamWriter(strSaveFilePath);
                // This saves the browser's current text, so after Print All it is the combined
                // HTML of all results.
                writer.Write(wbResults.DocumentText);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK,
                    CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
            }
        }

        /// <summary>
        /// To print the selected report
        /// </summary>
        private void ButPrintResultsClick(object sender, EventArgs e)
        {
            try
            {
                wbResults.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK,
                    CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// To show the previous result
        /// </summary>
        private void ButLeftClick(object sender, EventArgs e)
        {
            try
            {
                // Back is only disabled after a click made on the first entry. Example: three
                // names at index 0, Back is still enabled; a click disables it, enables Next and
                // loads nothing.
                if ((CurrentIndexOfList - 1) < 0)
                {
                    rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butRight"].Enabled = true;
                    rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butLeft"].Enabled = false;
                    return;
                }
                rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butRight"].Enabled = true;

                // The index moves before LoadData; if loading throws, the index stays moved while
                // the browser still shows the previous result.
                CurrentIndexOfList -= 1;
                LoadData();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK,
                    CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// To show the next result
        /// </summary>
        private void ButRightClick(object sender, EventArgs e)
        {
            try
            {
                // Example: three names at index 2 gives 2 + 1 >= 3, so Next is disabled and
                // nothing is reloaded.
                if ((CurrentIndexOfList + 1) >= LstResultFileName.Count)
                {
                    rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butRight"].Enabled = false;
                    rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butLeft"].Enabled = true;
                    return;
                }
                rbnMethodEditor.Tabs["rbnTabFile"].Groups["ribbonGroup1"].Items["butLeft"].Enabled = true;
                // As with Back, a failed load leaves the index advanced even though the page did
                // not change.
                CurrentIndexOfList += 1;
                LoadData();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK,
                    CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// To Print all the records
        /// </summary>
        private void ButPrintAllClick(object sender, EventArgs e)
        {
            try
            {
                PrintAllData();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                CustomUIControls.SHMessageBox.Show(ex.Message, FormFactory.PrjName, CustomUIControls.SHMessageBox.MessageBoxButtons.OK,
                    CustomUIControls.SHMessageBox.MessageBoxIcons.Error);
            }
        }
        #endregion EventHandler(s)

        /// <summary>
        /// Sets the title of the form
        /// </summary>
        private void SetFormTitle()
        {
            // The title reads through ResultFileName, so it always names the entry at the current
            // index.
            Text = string.Format("Result View - {0}", ResultFileName);
        }

        #endregion Results Viewer
    }
}
