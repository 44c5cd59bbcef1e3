/*
 * Runs at setup time to repoint the installed driver configuration at the install directory.
 * Install first runs the base installer, then calls DeleteConfigFolder, then ChangeFilePath, both
 * with the installed path. Utils.IsPortable picks which folder each step uses, and the two steps
 * make opposite choices. In portable mode the step that deletes clears Utils.DriverInfoLocation(),
 * and the step that rewrites searches for a Drivers/<app folder> directory under the install
 * path's parent. In non-portable mode those two folders swap roles. Each *.driverinfo file has its
 * DriverPath element set to the install directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace BusinessLayer
{
    /// <summary>
    /// Installer tools only run installers on classes that carry RunInstaller(true).
    /// </summary>
    [RunInstaller(true)]
    public class CommonInstaller : Installer
    {
        private IContainer components = null;

        public CommonInstaller() {
            InitializeComponent();
        }

        public override void Install(IDictionary stateSaver) {
            base.Install(stateSaver);
            StringDictionary parameters = Context.Parameters;
            // The value is treated as a file path, because later code takes its parent directory
            // and its directory name.
            string strIntallingPath = parameters["assemblypath"];
            DeleteConfigFolder(strIntallingPath);

            ChangeFilePath(strIntallingPath);
        }

        private void ChangeFilePath(string strNewPath) {
            string strSearchPath = string.Empty;
            if (Utils.IsPortable(strNewPath)) {
                DirectoryInfo parentDirectory = Directory.GetParent(strNewPath);
                // The search covers every level below the parent, and only the first match is
                // used.
                DirectoryInfo[] dirCollection =
                    parentDirectory.GetDirectories("Drivers" + Path.DirectorySeparatorChar + Utils.GetAPPFolder(),
                                                   SearchOption.AllDirectories);
                // If no folder matches, there is nothing to rewrite and the method returns.
                if (dirCollection.Length != 0) {
                    strSearchPath = dirCollection[0].FullName;
                }
                else {
                    return;
                }
            }
            else {
                strSearchPath = Utils.DriverInfoLocation();
            }

            DirectoryInfo di = new DirectoryInfo(strSearchPath);

            // Only files directly in the folder are rewritten, not files in subfolders.
            FileInfo[] driverCfgFiles = di.GetFiles("*.driverinfo");
            foreach (FileInfo fi in driverCfgFiles) {
                XmlDocument driverCfgToUpdate = new XmlDocument();
                driverCfgToUpdate.Load(fi.FullName);

                XmlNode xpathNode = driverCfgToUpdate.SelectSingleNode("//DriverPath");
                // For an install path of C:\App\Tool.dll, this gives C:\App, which becomes the new
                // DriverPath text.
                string strNewPathWithoutFileName = Path.GetDirectoryName(strNewPath);

                Debug.Assert(xpathNode != null, "node != null");
                Debug.Assert(strNewPathWithoutFileName != null, "strNewPathWithoutFileName != null");
                xpathNode.InnerText = strNewPathWithoutFileName;
                driverCfgToUpdate.Save(fi.FullName);
            }
        }

        private void DeleteConfigFolder(string strIntallingPath) {
            if (Utils.IsPortable(strIntallingPath)) {
                char[] charsToTrim = {'\\'};
                string strLocationToDelete = Utils.DriverInfoLocation().TrimEnd(charsToTrim);
                if (Directory.Exists(strLocationToDelete)) {
                    // The recursive flag removes the folder together with all of its contents.
                    Directory.Delete(strLocationToDelete, true);
                }
            }
            else {
                DirectoryInfo parentDirectory = Directory.GetParent(strIntallingPath);
                DirectoryInfo[] dirCollection =
                    parentDirectory.GetDirectories("Drivers" + Path.DirectorySeparatorChar + Utils.GetAPPFolder(),
                                                   SearchOption.AllDirectories);
                // Only the first matching folder is deleted, even when several match.
                if (dirCollection.Length != 0) {
                    if (Directory.Exists(dirCollection[0].FullName)) {
                        Directory.Delete(dirCollection[0].FullName, true);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
