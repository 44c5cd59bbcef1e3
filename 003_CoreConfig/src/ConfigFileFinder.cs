using System;
using System.IO;

namespace CoreConfig
{
    /// <summary>
    /// Finds all the configuration files (*.sysconf) in the
    /// configuration file folder as defined by DataBaseLocation()
    ///
    /// The configuration file extension for system configuration files is *.sysconf
    /// </summary>
    public class ConfigFileFinder
    {
        /// <summary>
        /// Extension without the dot; the search pattern and the activation lookup both add the dot
        /// themselves.
        /// </summary>
        public const string SYSCONF_EXT = "sysconf";
        readonly FileInfo[] sysConfFileInfos;

        public FileInfo[] SystemConfigurationFiles
        {
            get { return sysConfFileInfos; }
        }

        public string ConfigFileFolder
        {
            get
            {
                // Trailing backslash removed so the folder path can be joined with a separator by
                // callers.
                var dbPath = BusinessLayer.Utils.DataBaseLocation().TrimEnd('\\');
                return dbPath;
            }
        }

        public ConfigFileFinder()
        {
            // The file list is taken once here; files added or removed later are not seen by this
            // instance.
            var dbPath = BusinessLayer.Utils.DataBaseLocation().TrimEnd('\\');
            var dbFI = new DirectoryInfo(dbPath);
            sysConfFileInfos = dbFI.GetFiles("*."+SYSCONF_EXT);
        }
    }
}
