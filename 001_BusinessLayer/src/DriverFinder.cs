/*
 * Reads every driver-info file in the driver-info folder once, on first access to Instance, and
 * keeps the results as one shared array that is never refreshed. A file that fails to deserialize
 * is logged and left out; the others are still returned. GuidToDeviceDriverInfo searches that
 * array by GUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessLayer
{
    /// <summary>
    /// Finds all the installed drivers (*.driverinfo) in the driver-info folder
    /// as defined by Utils.DriverInfoLocation(). Read once, on first use.
    /// </summary>
    public class DriverFinder
    {
        /// <summary>
        /// Lazy&lt;T&gt; with its default mode runs the constructor once, even when several threads
        /// reach Instance first at the same time.
        /// </summary>
        private static readonly Lazy<DriverFinder> instance = new Lazy<DriverFinder>(() => new DriverFinder());
        private readonly DeviceDriverInfo[] deviceDriverInfos;

        public static DriverFinder Instance
        {
            get { return instance.Value; }
        }

        public DeviceDriverInfo[] DeviceDriverInfo
        {
            get { return deviceDriverInfos; }
        }

        private DriverFinder()
        {
            var infos = new List<DeviceDriverInfo>();
            string folder = Utils.DriverInfoLocation();
            // An empty or missing folder leaves an empty array rather than null.
            if (folder != string.Empty && Directory.Exists(folder))
            {
                var serializer = new XmlSerializer(typeof(DeviceDriverInfo));
                foreach (string file in Directory.GetFiles(folder, "*" + Utils.DRIVERFILE_EXT))
                {
                    try
                    {
                        using (var stream = File.OpenRead(file))
                            infos.Add((DeviceDriverInfo)serializer.Deserialize(stream));
                    }
                    catch (InvalidOperationException ex)
                    {
                        ErrorLog.WriteErrorToFile(ex);
                    }
                }
            }
            deviceDriverInfos = infos.ToArray();
        }

        /// <summary>The driver whose GUID, in upper case, is <paramref name="upperGuid"/>; null if none.</summary>
        public DeviceDriverInfo GuidToDeviceDriverInfo(string upperGuid)
        {
            // Both sides are upper-cased, so any casing matches. Guid.ToString() gives the
            // hyphenated form without braces, so "{...}" input finds nothing.
            return deviceDriverInfos.FirstOrDefault(d => d.General.DeviceGuid.ToString().ToUpper() == upperGuid.ToUpper());
        }
    }
}
