/*
 * Turns run results into files and HTML pages. SaveInXML picks a .result file name under the
 * current project's Results folder. It adds a timestamp to that name when a file already exists,
 * fills the data-file placeholders in the XML and writes it. LoadHtmlData reads such a file back
 * and passes its ResultData node to TraverseXMLNew, which builds the page in the shared
 * strHTMLData builder; TraverseXMLNode appends to that builder recursively, so it only makes sense
 * inside a TraverseXMLNew call. Run-table and system-method sections come from driver components
 * matched by device GUID against the activated configuration; the nested Device class wraps one
 * driver's method editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml;
using BusinessLayer;
using CustomUIControls;
using CoreMain.InterfaceDefinitions;

namespace CoreMain
{
    /// <summary>
    /// The page being rendered and the last method name seen are kept in instance fields, so two
    /// renderings on the same instance share that state.
    /// </summary>
    public class ResultFiles
    {
        /// <summary>
        /// Output buffer for the page being built; TraverseXMLNew replaces it at the start of each
        /// call and TraverseXMLNode writes rows into it.
        /// </summary>
        private StringBuilder strHTMLData;

        #region SaveFile
        /// <summary>
        /// Writes the text to the given path with the StreamWriter's default encoding, creating the
        /// file or overwriting an existing one.
        /// </summary>
        public void SaveFile( string strfileName , string fileContent )
        {
            using ( System.IO.StreamWriter objStreamWriter = new StreamWriter( strfileName ) ) {
                objStreamWriter.Write( fileContent );
                objStreamWriter.Close();
            }
        }
        #endregion Save File

        #region SaveInXML

        /// <summary>
        /// Returns the file name actually used: with ".result" appended, or with a timestamp suffix
        /// when the target already existed. When strfileName is null or empty nothing is written
        /// and the value is returned unchanged. When isPathPresentInSysName is true the name is
        /// used as given, placeholders are left untouched and no directory is created.
        /// </summary>
        public string SaveInXML( string strfileName , string xmlContent , bool isPathPresentInSysName )
        {
            if ( !string.IsNullOrEmpty( strfileName ) ) {
                // Results folder of the current project, ending in a separator, for example
                // <project location><project>\Results\ on Windows. Only the branch without a full
                // path uses it.
                string PathName = BusinessLayer.Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Results" + Path.DirectorySeparatorChar;

                XmlDocument XMLDoc = new XmlDocument();
                // The check matches ".result" anywhere in the name, not only at the end.
                if ( !strfileName.Contains( ".result" ) )
                    strfileName = strfileName + ".result";
                else {
                    // Length of the directory part including its trailing separator, so only the
                    // bare file name is split on dashes and dashes in folder names are kept.
                    int dirLength = strfileName.Length - Path.GetFileName( strfileName ).Length;
                    // Keeping the part before the first dash drops an earlier timestamp suffix:
                    // "Run1-stamp.result" becomes "Run1.result", so a re-save starts again from
                    // the base name.
                    string[] arrStr = strfileName.Substring( dirLength ).Split( '-' );
                    strfileName = strfileName.Substring( 0 , dirLength ) + arrStr[ 0 ] + ".result";
                }

                // The caller has already given a complete path, so the XML is parsed and saved
                // directly to strfileName.
                if ( isPathPresentInSysName ) {
                    // save the xml content in the file specified.
                    try {
                        // Parsing first means malformed XML is reported with its content before
                        // any file is touched; the exception is rethrown after the message box.
                        XMLDoc.LoadXml( xmlContent );
                    }
                    catch ( XmlException ) {
                        SHMessageBox.Show( "Error while formatting XML for result view. The XML was:" + Environment.NewLine + xmlContent , "Error" , SHMessageBox.MessageBoxButtons.OK , SHMessageBox.MessageBoxIcons.Error );
                        throw;
                    }

                    try {
                        // Only XmlException is caught here; I/O errors from Save pass straight to
                        // the caller with no message box.
                        XMLDoc.Save( strfileName );
                    }
                    catch ( XmlException ) {
                        SHMessageBox.Show( "Error while saving XML for result view. The XML was:" + Environment.NewLine + xmlContent , "Error" , SHMessageBox.MessageBoxButtons.OK , SHMessageBox.MessageBoxIcons.Error );
                        throw;
                    }
                }
                else {
                    // The name of data file requires a unique id. Check if file exists and
                    // if so use current timestamp and save.
                    string resultFile = PathName + strfileName;

                    // check if the destination file already exists
                    if ( File.Exists( resultFile ) ) {
                        // The directory is the same for the old and new name, so this placeholder
                        // can be filled before the name is changed.
                        xmlContent = xmlContent.Replace( "$_DATAFILEPATH" , Path.GetDirectoryName( resultFile ) );

                        // Removing the substring ".result" from the end
                        resultFile = resultFile.Replace( ".result" , "" );
                        // Removing the substring ".result" from "strfilename." to replace with new name
                        strfileName = strfileName.Replace( ".result" , "" );
                        /* the new filename = fileName(without extension) + "-" + current timestamp
                         * */
                        string tempVarFileName = strfileName.Replace( strfileName , strfileName + "-" + DateTime.Now.ToString( "yyyy-MM-dd_HHmmss" ) );
                        // Trace for strfileName "Run1.result": the extension is stripped to "Run1"
                        // and the timestamp is appended as "Run1-yyyy-MM-dd_HHmmss". That name
                        // without an extension fills $_DATAFILENAME.
                        xmlContent = xmlContent.Replace( "$_DATAFILENAME" , tempVarFileName );
                        // Adding the substring ".result" to the updated filename
                        tempVarFileName += ".result";
                        // Updating the full name with the latest filename.
                        resultFile = resultFile.Substring( 0 , resultFile.Length - strfileName.Length ) + tempVarFileName;
                        // The full placeholder gets the new path with its extension and the NOEXT
                        // placeholder gets it without. Both must use the updated resultFile, or
                        // the XML would point at the file being avoided.
                        xmlContent = xmlContent.Replace( "$_DATAFILEFULLNAME" , resultFile );                        
                        // Replace removes every ".result" in the path, not only the extension.
                        string resultFile_NOEXT = resultFile.Replace( ".result" , "" );                        
                        xmlContent = xmlContent.Replace( "$_DATAFILEFULLNOEXT" , resultFile_NOEXT );
                        // updating filename to be returned.
                        strfileName = tempVarFileName;                        
                    }
                    else {
                        // When no file exists yet, the placeholders are filled from the original
                        // name: name and full path without the extension, the full path with it,
                        // and its folder.
                        string dataFileName = strfileName.Replace( ".result" , "" );
                        string fullFileName = resultFile.Replace( ".result" , "" );

                        xmlContent = xmlContent.Replace( "$_DATAFILENAME" , dataFileName );
                        xmlContent = xmlContent.Replace( "$_DATAFILEPATH" , Path.GetDirectoryName( resultFile ) );
                        xmlContent = xmlContent.Replace( "$_DATAFILEFULLNAME" , resultFile );
                        xmlContent = xmlContent.Replace( "$_DATAFILEFULLNOEXT" , fullFileName );
                    }

                    // If there is a path specified, make sure it exists
                    if ( !string.IsNullOrEmpty( resultFile ) ) {
                        // Creates the Results folder on first use, so saving into a new project
                        // does not fail for a missing directory.
                        string resultFilePath = Path.GetDirectoryName( resultFile );

                        if ( !string.IsNullOrEmpty( resultFilePath ) && !Directory.Exists( resultFilePath ) )
                            Directory.CreateDirectory( resultFilePath );
                    }
                    // save the xml content in the file specified.
                    try {
                        // The placeholders are already replaced at this point, so the parsed and
                        // saved XML is the final content.
                        XMLDoc.LoadXml( xmlContent );
                    }
                    catch ( XmlException ) {
                        SHMessageBox.Show( "Error while formatting XML for result view. The XML was:" + Environment.NewLine + xmlContent , "Error" , SHMessageBox.MessageBoxButtons.OK , SHMessageBox.MessageBoxIcons.Error );
                        throw;
                    }

                    try {
                        // Saves to the full path; the value returned is still only the file name,
                        // without the Results folder.
                        XMLDoc.Save( resultFile );
                    }
                    catch ( XmlException ) {
                        SHMessageBox.Show( "Error while saving XML for result view. The XML filename was:" + Environment.NewLine + resultFile , "Error" , SHMessageBox.MessageBoxButtons.OK , SHMessageBox.MessageBoxIcons.Error );
                        throw;
                    }
                }
            }
            // Callers can pass this name, minus ".result", to LoadHtmlData, which rebuilds the
            // same Results-folder path.
            return strfileName;
        }
        #endregion Save In XML

        #region Load data
        /// <summary>
        /// resultFileName is given without extension or folder. A missing file returns an empty
        /// string instead of throwing, and the file name also becomes the HTML page title.
        /// </summary>
        public string LoadHtmlData( string resultFileName )
        {
            try {
                string fileName = BusinessLayer.Utils.ProjectLocation() + Utils.GetCurrentProject() + Path.DirectorySeparatorChar + "Results"
                                  + Path.DirectorySeparatorChar + resultFileName + ".result";
                if ( System.IO.File.Exists( fileName ) ) {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    // Load can still throw FileNotFoundException if the file disappears after the
                    // Exists check; that case is handled below.
                    xmlDoc.Load( fileName );
                    // calling TraverseXMLNew method first time to check for Systemmethod attributes
                    string strHTMLData = TraverseXMLNew( xmlDoc.SelectSingleNode( "//ResultData" ) , resultFileName );
                    return strHTMLData;
                }
                else {
                    return string.Empty;
                }
            }
            catch ( FileNotFoundException ex ) {
                ErrorLog.WriteErrorToFile( ex );
                // The original exception is logged and replaced by a plain Exception that carries
                // only the file name, so callers see a short message.
                throw new Exception( "File '" + Path.GetFileName(ex.FileName) + "' does not exist." );
            }
        }
        #endregion Load Data

        #region Traverse XML attributes for Method
        /// <summary>
        /// Method name shown in the system-method heading. It is set either by the sample search in
        /// TraverseXMLNew or by TraverseXMLNode when it meets a "method" element, and it is not
        /// reset between pages.
        /// </summary>
        private string methodName = string.Empty;

        /// <summary>
        /// Each direct child of theXmlNode becomes its own table with a heading row. The heading is
        /// chosen by the child's name, compared in upper case after trimming. Children with other
        /// names get an empty heading but are still rendered row by row.
        /// </summary>
        public string TraverseXMLNew( System.Xml.XmlNode theXmlNode , string title )
        {
            // Starting a new builder discards anything left from a previous page, so this call
            // must come before any TraverseXMLNode use.
            strHTMLData = new StringBuilder();

            strHTMLData.Append( "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">" + Environment.NewLine );
            strHTMLData.Append( "<html>" + Environment.NewLine );
            strHTMLData.Append( "<head>" + Environment.NewLine );            
            strHTMLData.Append( "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">" + Environment.NewLine );
            // An empty or null title leaves out the title element; LoadHtmlData passes the result
            // file name here.
            if ( !string.IsNullOrEmpty( title ) ) {
                strHTMLData.Append( "<title>" + Environment.NewLine );
                strHTMLData.Append( title + Environment.NewLine );
                strHTMLData.Append( "</title>" + Environment.NewLine );
            }
            strHTMLData.Append( "<style type=\"text/css\">" + Environment.NewLine );
            strHTMLData.Append( "table" + Environment.NewLine );
            strHTMLData.Append( "{" + Environment.NewLine );
            strHTMLData.Append( "border: 0;" + Environment.NewLine );
            strHTMLData.Append( "}" + Environment.NewLine );
            strHTMLData.Append( "table.td" + Environment.NewLine );
            strHTMLData.Append( "{" + Environment.NewLine );
            strHTMLData.Append( "border: 0;" + Environment.NewLine );
            strHTMLData.Append( "}" + Environment.NewLine );
            strHTMLData.Append( "</style>" + Environment.NewLine );
            strHTMLData.Append( "</head>" + Environment.NewLine );
            strHTMLData.Append( "<body style=\"font-family : verdana, arial, helvetica, sans-serif; font-size: 12px;\">" + Environment.NewLine );

            // Sections appear in the same order as the child elements in the XML.
            for ( int i = 0; i < theXmlNode.ChildNodes.Count; i++ ) {
                strHTMLData.Append( "<br>" + Environment.NewLine );
                strHTMLData.Append( "<table>" + Environment.NewLine );
                strHTMLData.Append( "<tr>" + Environment.NewLine );
                strHTMLData.Append( "<td colspan=\"2\">" + Environment.NewLine );

                // Check for the indexes of each ChildNodes and if it is XModelProperties, Runtable or Systemmethod            
                string forLoopStatementData = string.Empty;
                bool isBoldText = false;
                // Bold sections open <b> here; isBoldText makes sure the matching </b> is written
                // after the heading text below.
                switch ( theXmlNode.ChildNodes[ i ].Name.ToUpper().Trim() ) {
                    case "CONFIGDATA":
                        // Configuration content is written as raw inner text, so any markup it
                        // holds goes straight into the page.
                        strHTMLData.Append( theXmlNode.ChildNodes[ i ].InnerText );
                        break;
                    case "RUNTABLEDATA":
                        // Collect the method data 
                        strHTMLData.Append( "<b>" + Environment.NewLine );
                        isBoldText = true;
                        forLoopStatementData = "Runtable information";
                        break;
                    case "SAMPLE":
                        // Collect the method data 
                        strHTMLData.Append( "<b>" + Environment.NewLine );
                        isBoldText = true;
                        forLoopStatementData = "Sample information";
                        break;
                    case "SYSTEMMETHOD":
                        // Collect the method data 
                        isBoldText = true;
                        strHTMLData.Append( "<b>" + Environment.NewLine );
                        // fetches the value from sample node only one time to get method name marked with bold in results page
                        if ( methodName == string.Empty ) {
                            for ( int samplenodeindex = 0; samplenodeindex < theXmlNode.ChildNodes.Count; samplenodeindex++ ) {
                                if ( theXmlNode.ChildNodes[ samplenodeindex ].Name.ToLower() == "sample" ) {
                                    for ( int methodNodeIndex = 0; methodNodeIndex < theXmlNode.ChildNodes[ samplenodeindex ].ChildNodes.Count; methodNodeIndex++ ) {
                                        // Every matching "method" child overwrites the previous
                                        // one, so the last method element of the last Sample
                                        // sibling wins.
                                        if ( theXmlNode.ChildNodes[ samplenodeindex ].ChildNodes[ methodNodeIndex ].Name.ToLower() == "method" ) {
                                            methodName = theXmlNode.ChildNodes[ samplenodeindex ].ChildNodes[ methodNodeIndex ].InnerText;
                                        }
                                    }
                                }
                            }
                        }
                        forLoopStatementData = "Method (" + methodName + "):";
                        break;
                    case "LOGDATA":
                        // Collect the method data 
                        isBoldText = true;
                        strHTMLData.Append( "<b>" + Environment.NewLine );
                        forLoopStatementData = "Acquisition log:";
                        // When the log has entries, a header row with Time stamp, Device name and
                        // Message is added before the entry rows that TraverseXMLNode writes for
                        // each Log element.
                        if ( theXmlNode.ChildNodes[ i ].ChildNodes.Count > 0 ) {
                            strHTMLData.Append( "<tr>" + Environment.NewLine );
                            strHTMLData.Append( "<td> <b>" + Environment.NewLine );
                            strHTMLData.Append( "Time stamp" + Environment.NewLine);
                            strHTMLData.Append( "</b> </td>" + Environment.NewLine );
                            strHTMLData.Append( "<td> <b>" + Environment.NewLine );
                            strHTMLData.Append( "Device name" + Environment.NewLine );
                            strHTMLData.Append( "</b> </td>" + Environment.NewLine );
                            strHTMLData.Append( "<td> <b>" + Environment.NewLine );
                            strHTMLData.Append( "Message" + Environment.NewLine );
                            strHTMLData.Append( "</b> </td>" + Environment.NewLine );
                            strHTMLData.Append( "</tr>" + Environment.NewLine );
                            strHTMLData.Append( "<tr>" + Environment.NewLine );                            
                            strHTMLData.Append( "<b>" + Environment.NewLine );
                        }
                        break;

                }
                strHTMLData.Append( forLoopStatementData );
                if ( isBoldText ) strHTMLData.Append( "</b>" + Environment.NewLine );
                strHTMLData.Append( "</td>" + Environment.NewLine );
                strHTMLData.Append( "</tr>" + Environment.NewLine );
                // Every section except run table and system method is drawn from its own XML by
                // TraverseXMLNode. Those two close the heading table and embed HTML produced by
                // driver components instead.
                if ( string.Compare( theXmlNode.ChildNodes[ i ].Name , "runtabledata" , StringComparison.OrdinalIgnoreCase ) != 0
                     && string.Compare( theXmlNode.ChildNodes[ i ].Name , "systemmethod" , StringComparison.OrdinalIgnoreCase ) != 0 ) {
                    TraverseXMLNode( theXmlNode.ChildNodes[ i ] );
                    strHTMLData.Append( "</table>" + Environment.NewLine );
                }
                else if ( string.Compare( theXmlNode.ChildNodes[ i ].Name , "runtabledata" , StringComparison.OrdinalIgnoreCase ) == 0 ) {
                    strHTMLData.Append( "</table>" + Environment.NewLine );
                    strHTMLData.Append( "<table>" + Environment.NewLine );
                    strHTMLData.Append( "<tr>" + Environment.NewLine );
                    strHTMLData.Append( "<td>" + Environment.NewLine );
                    // The run-table HTML comes from the drivers of the activated configuration;
                    // the content of the RunTableData node itself is not read.
                    StringBuilder strRunTable = CollectRuntableToHTMLData();
                    strHTMLData.Append( strRunTable + Environment.NewLine );
                    strHTMLData.Append( "</td>" + Environment.NewLine );
                    strHTMLData.Append( "</tr>" + Environment.NewLine );
                    strHTMLData.Append( "</table>" + Environment.NewLine );
                }
                else if ( string.Compare( theXmlNode.ChildNodes[ i ].Name , "systemmethod" , StringComparison.OrdinalIgnoreCase ) == 0 ) {
                    strHTMLData.Append( "</table>" + Environment.NewLine );
                    strHTMLData.Append( "<table>" + Environment.NewLine );
                    strHTMLData.Append( "<tr>" + Environment.NewLine );
                    strHTMLData.Append( "<td>" + Environment.NewLine );
                    // The whole SystemMethod element, including its own tag, is passed so that the
                    // XPath inside can find DeviceMethod nodes anywhere in it.
                    StringBuilder strHTML = CollectMethodToHTMLData(theXmlNode.ChildNodes[i].OuterXml);
                    strHTMLData.Append( strHTML + Environment.NewLine );
                    strHTMLData.Append( "</td>" + Environment.NewLine );
                    strHTMLData.Append( "</tr>" + Environment.NewLine );
                    strHTMLData.Append( "</table>" + Environment.NewLine );
                }
            }
            strHTMLData.Append( "</body>" );
            strHTMLData.Append( "</html>" );
            return strHTMLData.ToString();
        }

        #region CollectMethodToHTMLData
        /// <summary>
        /// For every configured device whose GUID matches a discovered driver, the device's
        /// DeviceMethod entry is taken from methodData. It is loaded into that device's method
        /// editor and the editor's HTML is appended. Devices without a matching entry or without an
        /// editor add nothing.
        /// </summary>
        public StringBuilder CollectMethodToHTMLData(string methodData)
        {
            StringBuilder sbSystemMethodNodes = new StringBuilder();

            // Drivers found on the system; each configured device is compared against every one,
            // so the work grows with devices times drivers.
            var df = DriverFinder.Instance;                       // Get all the drivers found
            string activatedConfig = Utils.GetActivatedConfig();  // Get the Activated Config name
            // get all the configured drivers in system capability
            Dictionary<string, string> configuredDevices = Utils.GetConfiguredDriversWithInstances(activatedConfig);

            // loop through configured drivers and find if method data is available
            foreach ( KeyValuePair<string, string> driverInstanceData in configuredDevices ) {
                // Configured entries map a key, which ends in the device instance, to the device
                // GUID.
                foreach ( DeviceDriverInfo driverData in df.DeviceDriverInfo ) {
                    string deviceGuid = driverInstanceData.Value;
                    // compare guids ignoring case
                    if ( string.Compare( deviceGuid , driverData.General.DeviceGuid.ToString() , StringComparison.OrdinalIgnoreCase ) == 0 ) {
                        // get the device instance
                        string instance = driverInstanceData.Key.Substring(driverInstanceData.Key.LastIndexOf("?????", StringComparison.Ordinal) + 5);                        
                        // Device configuration XML; it is passed to the method editor together
                        // with the method so the editor can render it.
                        string ConfigXML;
                        // get the device configuration
                        if ( activatedConfig.ToLower().Contains( ".sysconf" ) )
                            ConfigXML = Utils.GetDeviceConfiguration( driverData.General.DeviceGuid , activatedConfig , instance );
                        else {
                            // activatedConfig is reassigned, so after the first match it already
                            // ends in ".sysconf" and later matches take the first branch.
                            activatedConfig = activatedConfig + ".sysconf";
                            ConfigXML = Utils.GetDeviceConfiguration( driverData.General.DeviceGuid , activatedConfig , instance );
                        }
                        // get the driver path for method editor dll of the driver
                        string strAssemblyPath = driverData.General.DriverPath;

                        // assembly and class name for method editor dll
                        string strAssembly = strAssemblyPath + Path.DirectorySeparatorChar + driverData.Config.MethodEditorAssembly;
                        // The assembly path is the driver folder joined with the editor assembly
                        // named in the driver's configuration.
                        string strType = driverData.Config.MethodEditorClass;

                        // load the method editor dll specified in driver.xml
                        Assembly driverAssembly = Assembly.LoadFrom( strAssembly );
                        // The type lookup only checks that the editor class exists; the editor
                        // actually used comes from the main form's table below.
                        Type driverType = driverAssembly.GetType( strType );

                        // check if method editor class is not found in method editor dll 
                        if ( driverType == null ) {
                            // A missing editor class stops the whole rendering; the page is not
                            // built without it.
                            throw new System.TypeLoadException( "Type '" + strType + "' could not be obtained from " + Path.GetFileName( strAssembly ) + "." );
                        }
                        // use the method editor already loaded for this device
                        frmCoreMain objCore = frmCoreMain.Instance;
                        // Looks up the editor already loaded for this device by its upper-case
                        // GUID. Only the first matching row is used.
                        DataRow[] deviceDataSet = objCore.MethodEditors.Select( "DeviceGuid='" + driverData.General.DeviceGuid.ToString().ToUpper() + "'" );
                        // The as-cast yields null when the stored object is not an IMethodEditor;
                        // such a device is skipped further down.
                        IMethodEditor iMethod = deviceDataSet[ 0 ][ "MethodEditor" ] as IMethodEditor;

                        XmlDocument xmlMethodDoc = new XmlDocument();
                        try {
                            // methodData is parsed again for each matching device; bad XML is
                            // shown in a message box and rethrown.
                            xmlMethodDoc.LoadXml( methodData );
                        }
                        catch ( XmlException ) {
                            SHMessageBox.Show( "Error while collecting method XML for result view. The XML was:" + Environment.NewLine + methodData , "Error" , SHMessageBox.MessageBoxButtons.OK , SHMessageBox.MessageBoxIcons.Error );
                            throw;
                        }

                        // Added to support the instances, find Data for individual methods
                        var strXPath = "//DeviceMethod[@Guid='" + driverData.General.DeviceGuid.ToString().ToUpper() + "' and @Instance='" + instance + "']";
                        // since the xmlNodelist can be a System defined method (instance=-1) the instance is validated as string
                        var node = xmlMethodDoc.SelectNodes( strXPath );

                        if ( node != null ) {
                            if ( node.Count > 0 ) {
                                // Only the first matching DeviceMethod is used, and only its
                                // children (InnerXml) are passed to the editor.
                                string strMethodXML = node[ 0 ].InnerXml;
                                if ( iMethod != null ) {
                                    // The editor's current method is replaced before it renders
                                    // HTML, so its state after this call reflects the result file.
                                    iMethod.SetMethodData( ConfigXML , strMethodXML , string.Empty );
                                    sbSystemMethodNodes.Append( iMethod.MethodToHTML() );
                                }
                            }
                        }                        
                    }
                }
            }
            return sbSystemMethodNodes;
        }
        #endregion Collect Method To HTMLData

        #region Collect Run Table To HTMLData
        /// <summary>
        /// Gathers run-table HTML from every configured device whose driver has run-table
        /// information. Only instance 1 of each device is included, so a device type configured
        /// several times appears once.
        /// </summary>
        public StringBuilder CollectRuntableToHTMLData()
        {
            StringBuilder sbRuntableNodes = new StringBuilder();
                
            var df = DriverFinder.Instance;

            // Show enabled devices
            string activatedConfig = Utils.GetActivatedConfig();
            Dictionary<string , string> configuredDevices = Utils.GetConfiguredDriversWithInstances( activatedConfig );

            foreach ( KeyValuePair<string , string> driverInstanceData in configuredDevices ) {
                foreach ( DeviceDriverInfo driverData in df.DeviceDriverInfo ) {
                    // Drivers without run-table information are skipped before the key is parsed.
                    if ( driverData.Config.HasRunTableInfo ) {
                        string configKey = driverInstanceData.Key;
                        string deviceGuid = driverInstanceData.Value;
                        // The instance is read after the first occurrence of the marker, unlike
                        // the last occurrence used in CollectMethodToHTMLData. Convert.ToInt32
                        // throws FormatException when that text is not a whole number.
                        int instance = Convert.ToInt32(configKey.Substring(configKey.IndexOf("?????", StringComparison.Ordinal) + 5));

                        if ( string.Compare( deviceGuid , driverData.General.DeviceGuid.ToString() , StringComparison.OrdinalIgnoreCase ) == 0 && instance == 1 ) {
                            // Cache our runtable dlls, at the moment we're not caching any method
                            Hashtable htCache = new Hashtable();
                            RunTableCommonFunctions oRunTableInit = new RunTableCommonFunctions( htCache );
                            IRunTableInfo runtableInfo = oRunTableInit.LoadRuntableDLL( deviceGuid );
                            // Each device's run-table HTML is appended directly after the previous
                            // one, in the order the configuration lists the devices.
                            sbRuntableNodes.Append( runtableInfo.RunTableToHTML() );
                        }
                    }
                }
            }
            return sbRuntableNodes;
        }

        #endregion Collect Run Table to HTML Data

        #region Traverse XML Node Child Nodes for Data 

        /// <summary>
        /// Writes one &lt;tr&gt; per child and recurses into it, so nested elements follow their
        /// parent's row as further rows. Leaf elements give a name cell and a value cell, and "Log"
        /// elements give one row of attribute cells plus text. Text children give an empty
        /// &lt;tr&gt;&lt;/tr&gt; pair.
        /// </summary>
        private void TraverseXMLNode( System.Xml.XmlNode theXmlNode )
        {
            for ( int i = 0; i < theXmlNode.ChildNodes.Count; i++ ) {
                //Ignoring the resultfileprefix node and status node
                if ( string.Compare( theXmlNode.ChildNodes[ i ].Name , "resultfileprefix" , StringComparison.OrdinalIgnoreCase ) != 0 &&
                     string.Compare( theXmlNode.ChildNodes[ i ].Name , "status" , StringComparison.OrdinalIgnoreCase ) != 0 ) {
                    strHTMLData.Append( "<tr>" );
                    // Text nodes get only the empty row markup; their text appears through the
                    // parent's value cell instead.
                    if ( theXmlNode.ChildNodes[ i ].NodeType != XmlNodeType.Text ) {                        
                        strHTMLData.Append( "<td>" );
                        string columnName = ColumnNamesInHTML(theXmlNode.ChildNodes[i].Name);
                        // The Log label is left out because its row carries its own cells under
                        // the log header.
                        if ( string.Compare( columnName , "Log" , StringComparison.OrdinalIgnoreCase ) != 0 )
                        strHTMLData.Append( columnName );
                        if ( theXmlNode.ChildNodes[ i ].ChildNodes.Count > 0 ) {
                            // A value is written only when the first child is text, so elements
                            // that have only child elements show their label and continue through
                            // recursion.
                            if ( theXmlNode.ChildNodes[ i ].ChildNodes[ 0 ].NodeType == XmlNodeType.Text ) {
                                if ( string.Compare( theXmlNode.ChildNodes[ i ].Name , "Log" , StringComparison.OrdinalIgnoreCase ) == 0 ) {
                                    strHTMLData.Append( "<tr>" );
                                    XmlAttributeCollection attributeCollection = theXmlNode.ChildNodes[ i ].Attributes;
                                    if ( attributeCollection != null ) {
                                        // Each attribute value becomes a cell in document order,
                                        // followed by a cell for the log text.
                                        foreach ( XmlAttribute xatt in attributeCollection ) {
                                            strHTMLData.Append( "<td>" );
                                            strHTMLData.Append( xatt.Value );
                                            strHTMLData.Append( "</td>" );
                                        }
                                    }
                                    strHTMLData.Append( "<td>" );
                                    strHTMLData.Append( theXmlNode.ChildNodes[ i ].InnerText );
                                    strHTMLData.Append( "</td>" );
                                    strHTMLData.Append( "</tr>" );
                                }
                                else {
                                    strHTMLData.Append( "<td>" );
                                    // Only the first text child is shown. For <Method>Abc</Method>
                                    // the row is a "Method" label followed by a cell holding
                                    // "Abc".
                                    strHTMLData.Append( theXmlNode.ChildNodes[ i ].ChildNodes[ 0 ].InnerText );
                                    strHTMLData.Append( "</td>" );

                                    // fetching the method name for caching 
                                    if ( string.Compare( columnName , "method" , StringComparison.OrdinalIgnoreCase ) == 0 ) {
                                        // Records the method name so a SystemMethod section
                                        // rendered later can use it in its heading without
                                        // searching the Sample node again.
                                        methodName = theXmlNode.ChildNodes[ i ].ChildNodes[ 0 ].InnerText;
                                    }
                                }
                            }
                        }
                        strHTMLData.Append( "</td>" );
                        // Recursing into a leaf visits its text child, which adds one empty
                        // <tr></tr> pair after the value.
                        TraverseXMLNode( theXmlNode.ChildNodes[ i ] );
                    }
                    strHTMLData.Append( "</tr>" );
                }
            }
        }

        /// <summary>
        /// Turns known element names into readable labels, matched by trimming and upper-casing the
        /// name: "InjectionVolume" gives "Injection volume (ul)". Unknown names come back as they
        /// were passed, untrimmed.
        /// </summary>
        private string ColumnNamesInHTML( string columnName )
        {
            string strHtmlColumnName = string.Empty;

            switch ( columnName.Trim().ToUpper() ) {
                case "SAMPLEPOSITION":
                    strHtmlColumnName = "Sample position";
                    break;
                case "PLATEPOSITION":
                    strHtmlColumnName = "Plate position";
                    break;
                case "INJECTIONVOLUME":
                    strHtmlColumnName = "Injection volume (ul)";
                    break;
                case "SAMPLEID":
                // Both spellings give the same label.
                case "SAMPLE ID":
                    strHtmlColumnName = "Sample Id";
                    break;
                case "TENFOLDDIGITS":
                    strHtmlColumnName = "Tenfold digits";
                    break;
                case "CARDRACK":
                    strHtmlColumnName = "Card rack";
                    break;
                case "FILTERCARD":
                    strHtmlColumnName = "Filter card";
                    break;
                case "SPOTPOSITION":
                    strHtmlColumnName = "Spot position";
                    break;
                default:
                    strHtmlColumnName = columnName;
                    break;
            }
            return strHtmlColumnName;
        }
        #endregion Traverse XML Attributes

        #endregion Load Data
        /// <summary>
        /// Class stores the information regarding device and responsible for providing method data in program or HTML format
        /// </summary>
        public class Device
        {
            /// <summary>
            /// Method XML for this device, set from the stored method or from the editor's defaults
            /// in the constructor.
            /// </summary>
            private string strMethodData = string.Empty;
            private string strGuid = string.Empty;
            /// <summary>
            /// Defaults to 1; the constructor always overwrites it with the instance passed in.
            /// </summary>
            private int iDeviceInstance = 1;

            private readonly DeviceDriverInfo driverInfo;
            /// <summary>
            /// Editor instance created by this class, separate from the editors held by the main
            /// form; it is null when the loaded type does not implement IMethodEditor.
            /// </summary>
            private readonly IMethodEditor methodEditor;

            public string MethodData
            {
                get { return strMethodData; }
                set { strMethodData = value; }
            }
        
            public string ConfigData { get; set; }

            /// <summary>
            /// The GUID is upper-cased when set and when read, so comparisons against it do not
            /// depend on the caller's case.
            /// </summary>
            public string DeviceGuid
            {
                get { return strGuid.ToUpper(); }
                set { strGuid = value.ToUpper(); }
            }

            public int DeviceInstance
            {
                get { return iDeviceInstance; }
                set { iDeviceInstance = value; }
            }

            /// <summary>
            /// Default c'tor
            /// </summary>
            public Device( DeviceDriverInfo driverInfo , string strConfigData , string strMethodData , string deviceGuid , int instance )
            {
                // Loads the driver's method editor assembly, creates a new editor through the
                // class's parameterless constructor, and preloads it with the stored method for
                // this GUID and instance, or with the editor's defaults when none is stored.
                this.driverInfo = driverInfo;
                strGuid = deviceGuid.ToUpper();
                iDeviceInstance = instance;
                
                string strAssemblyPath = this.driverInfo.General.DriverPath;
                
                string strAssembly = strAssemblyPath + Path.DirectorySeparatorChar + this.driverInfo.Config.MethodEditorAssembly;
                string strType = this.driverInfo.Config.MethodEditorClass;
                Assembly driverAssembly = Assembly.LoadFrom( strAssembly );
                // The same path and type rules as CollectMethodToHTMLData: driver folder plus the
                // editor assembly, with a TypeLoadException when the class is missing.
                Type driverType = driverAssembly.GetType( strType );                

                if ( driverType == null ) {
                    throw new System.TypeLoadException( "Type '" + strType + "' could not be obtained from " + Path.GetFileName( strAssembly ) + "." );
                }

                methodEditor = Activator.CreateInstance( driverType ) as IMethodEditor;

                // The instance is formatted with "0" so it matches Instance attributes written as
                // whole numbers, such as "2" or "-1".
                string strDeviceMemeorizedMethod = GetDeviceMethodData(strMethodData, strGuid, iDeviceInstance.ToString("0"));
                // With no stored method, the editor starts from configuration only and MethodData
                // takes whatever method the editor then reports.
                if ( strDeviceMemeorizedMethod == string.Empty ) {
                    if ( methodEditor != null ) {
                        methodEditor.SetMethodData( strConfigData , string.Empty , string.Empty );
                        MethodData = methodEditor.GetMethodData();
                    }
                }
                else {
                    // With a stored method, MethodData keeps the stored XML as given, even when
                    // there is no editor to load it into.
                    MethodData = strDeviceMemeorizedMethod;
                    if ( methodEditor != null )
                        methodEditor.SetMethodData( strConfigData , strDeviceMemeorizedMethod , string.Empty );
                }
            }

            /// <summary>
            /// Returns the method data stored for the given device and instance.
            /// </summary>
            /// <param name="methodName"></param>
            /// <param name="deviceGuid"></param>
            /// <param name="deviceInstance"></param>
            /// <returns></returns>
            private string GetDeviceMethodData( string methodName , string deviceGuid , string deviceInstance )
            {
                // Parses the given XML text and returns the children of the first DeviceMethod
                // element whose Guid and Instance match, or an empty string when none does.
                // Malformed XML is reported and rethrown.
                string strDeviceMethodData = string.Empty;
                XmlDocument xmlMethodDoc = new XmlDocument();
                try {
                    xmlMethodDoc.LoadXml( methodName );
                }
                catch ( XmlException ) {
                    SHMessageBox.Show( "Error while loading device method XML for result view. The XML was:" + Environment.NewLine + methodName , "Error" , SHMessageBox.MessageBoxButtons.OK , SHMessageBox.MessageBoxIcons.Error );
                    throw;
                }
                // Added to support legacy method log format. Also to ensure that method other than device
                // DeviceMethod tag do not get into Device method data.
                XmlNodeList xmlMemorizedMethodNodes = xmlMethodDoc.SelectNodes( "//DeviceMethod" );
                string strDeviceMethodGuid = string.Empty;
                string strDeviceInstance = string.Empty;
                if ( xmlMemorizedMethodNodes != null ) {
                    foreach ( XmlNode xmlMethodNode in xmlMemorizedMethodNodes ) {
                        if ( xmlMethodNode != null ) {
                            if ( xmlMethodNode.Attributes != null ) {
                                strDeviceMethodGuid = xmlMethodNode.Attributes["Guid"].Value.ToUpper();
                                strDeviceInstance = xmlMethodNode.Attributes["Instance"].Value;
                            }

                            // Both comparisons ignore case, and the instance is compared as text.
                            if ( string.Compare( strDeviceMethodGuid , deviceGuid , StringComparison.OrdinalIgnoreCase ) == 0 &&
                                 string.Compare( strDeviceInstance , deviceInstance , StringComparison.OrdinalIgnoreCase ) == 0 ) {
                                strDeviceMethodData = xmlMethodNode.InnerXml;
                                return strDeviceMethodData;
                            }
                        }
                    }
                }

                return strDeviceMethodData;
            }

            internal string MethodToHTML()
            {
                // Delegates to the editor created in the constructor, so the HTML reflects the
                // method loaded there or set on it later.
                return methodEditor.MethodToHTML();
            }

            internal string GetMethodData
            {
                // Reads the method back from the editor each time, so it can differ from
                // MethodData if the editor has changed since construction.
                get{ return methodEditor.GetMethodData();}
            }
        }
    }
}
