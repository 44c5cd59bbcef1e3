using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace  CSVFilter
{
    /// <summary>
    /// RunInstaller(true) lets the installer tooling find and run this class during setup.
    /// </summary>
    [RunInstaller(true)]
    public class CommonInstaller : Installer
    {
        #region Class members and variables
        private IContainer components = null;

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public CommonInstaller()
        {
            InitializeComponent();
        }
        #endregion

        #region Installer overrides
        /// <summary>
        /// Override method of Installer. Allows an installation to put the utility into a state 
        /// from which it can be easily rolled back.
        /// </summary>
        /// <param name="stateSaver">IDictionary Object</param>
        public override void Install(IDictionary stateSaver)
        {
            try
            {
                base.Install(stateSaver);

                // Parameters passed to the installer
                StringDictionary savedstate = Context.Parameters;

                // The installer framework supplies the full path of the assembly being installed,
                // and both steps below work from it.
                string strAssemblyPath = savedstate["assemblypath"];

                // The old driver folder is removed before the .filterinfo files are rewritten, so
                // the rewrite only touches files found after the removal.
                DeleteConfigFolder(strAssemblyPath);

                // Change the file path in configuration file based on the installation drive
                ChangeFilePath(strAssemblyPath);
            }
            catch (Exception)
            {                
                // Rethrowing keeps the original stack trace and makes the install step fail.
                throw;
            }
        }

        /// <summary>
        /// This function updates the Assembly path with the new/current one.
        /// </summary>
        /// <param name="strNewPath"></param>
        private void ChangeFilePath(string strNewPath)
        {
            string strAssembliesDirectoryPath = String.Empty;

            try
            {
                // Portable setups look for Drivers\<app folder> at any depth under the folder
                // holding the assembly. Other setups use the fixed driver location.
                if (BusinessLayer.Utils.IsPortable(strNewPath))
                {
                    DirectoryInfo objRoot = Directory.GetParent(strNewPath);

                    DirectoryInfo[] arrDirectories = objRoot.GetDirectories("Drivers" + Path.DirectorySeparatorChar + BusinessLayer.Utils.GetAPPFolder(), SearchOption.AllDirectories);

                    if (arrDirectories.Length > 0)
                    {
                        // Only the first matching folder is used.
                        strAssembliesDirectoryPath = arrDirectories[0].FullName;
                    }
                    else
                    {
                        // No matching folder: there is nothing to rewrite.
                        return;
                    }
                }
                else
                {
                    strAssembliesDirectoryPath = BusinessLayer.Utils.DriverInfoLocation();
                }

                DirectoryInfo objInfoDirectory = new DirectoryInfo(strAssembliesDirectoryPath);
                FileInfo[] arrInfoFiles = objInfoDirectory.GetFiles("*.filterinfo");

                foreach (FileInfo objCurrentConfigFile in arrInfoFiles)
                {
                    XmlDocument objCurrentConfigDocument = new XmlDocument();

                    objCurrentConfigDocument.Load(objCurrentConfigFile.FullName);

                    // Only the first assembly element anywhere in the file is rewritten.
                    XmlNode objAssemblyNode = objCurrentConfigDocument.SelectSingleNode("//assembly");

                    string strCurrentFilePath = objAssemblyNode.InnerText;

                    string strCurrentFileName = Path.GetFileName(strCurrentFilePath);

                    string strCurrentNewFilePath = Path.GetDirectoryName(strNewPath);

                    // The file name is kept and its folder is replaced. For example,
                    // C:\Old\Filter.dll with a new path of E:\Tool\Setup.dll becomes
                    // E:\Tool\Filter.dll.
                    objAssemblyNode.InnerText = strCurrentNewFilePath + Path.DirectorySeparatorChar + strCurrentFileName;

                    // The updated document is saved over the same .filterinfo file.
                    objCurrentConfigDocument.Save(objCurrentConfigFile.FullName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the older Drivers folder at the installation site
        /// </summary>
        /// <param name="strIntallingPath"></param>
        private void DeleteConfigFolder(string strIntallingPath)
        {
            try
            {
                if (BusinessLayer.Utils.IsPortable(strIntallingPath))
                {
                    // The trailing backslash is trimmed so that the existence check and the delete
                    // get a plain folder path.
                    string strCurrentDriverFolderPath = BusinessLayer.Utils.DriverInfoLocation().TrimEnd('\\');

                    if (Directory.Exists(strCurrentDriverFolderPath))
                    {
                        // This is a recursive delete, so all files and subfolders go with it.
                        Directory.Delete(strCurrentDriverFolderPath, true);
                    }
                }
                else
                {
                    // Non-portable setups keep their existing driver folder.
                    return;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// These overrides only defer to the base Installer.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
        #endregion
    }
}
