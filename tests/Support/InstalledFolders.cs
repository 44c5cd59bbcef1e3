/*
 * Backs up the installed data and driver-info folders into a unique temp directory, lets a test
 * change them, and restores them on Dispose. The constructor copies each existing folder into a
 * backup subfolder named by its index, optionally empties the data folder, then makes sure both
 * folders exist. Dispose deletes each folder, copies its backup back, then removes the backup.
 */
using System;
using System.IO;
using BusinessLayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CoreSuite.Tests.Support
{
    /// <summary>
    /// Keeps a copy of the installed data and driver-info folders while a test changes them,
    /// and puts them back as they were on Dispose.
    /// </summary>
    public sealed class InstalledFolders : IDisposable
    {
        private readonly string backup = Path.Combine(Path.GetTempPath(), "coresuite-backup-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Order matters: index 0 is the data folder and 1 the driver folder, which the backup
        /// subfolder names and both properties rely on.
        /// </summary>
        private readonly string[] folders = { Utils.DataBaseLocation(), Utils.DriverInfoLocation() };

        /// <param name="emptyData">Start with an empty data folder.</param>
        public InstalledFolders(bool emptyData = false)
        {
            for (int i = 0; i < folders.Length; i++)
                if (Directory.Exists(folders[i]))
                    Copy(folders[i], Path.Combine(backup, i.ToString()));
            if (emptyData && Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            foreach (string folder in folders)
                Directory.CreateDirectory(folder);
        }

        public string DataFolder => folders[0];
        public string DriverFolder => folders[1];

        public void Dispose()
        {
            for (int i = 0; i < folders.Length; i++)
            {
                if (Directory.Exists(folders[i])) Directory.Delete(folders[i], true);
                string saved = Path.Combine(backup, i.ToString());
                // A folder that did not exist at construction got no backup, so it stays deleted.
                if (Directory.Exists(saved)) Copy(saved, folders[i]);
            }
            if (Directory.Exists(backup)) Directory.Delete(backup, true);
        }

        /// <summary>
        /// Recursively copies, overwriting same-named files; existing extra files in the target are
        /// kept.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
