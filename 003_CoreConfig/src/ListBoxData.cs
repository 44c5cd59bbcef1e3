using BusinessLayer;

namespace CoreConfig
{
    /// <summary>
    /// One selected device instance of a configuration: its driver, its instance
    /// number, and the configuration data its plug-in gave (null until configured).
    /// </summary>
    public class ListBoxData
    {
        private readonly DeviceDriverInfo info;
        private int deviceInstance;

        public ListBoxData(DeviceDriverInfo info, string deviceName, int instance)
        {
            this.info = info;
            deviceInstance = instance;
        }

        public DeviceDriverInfo Info
        {
            get { return info; }
        }

        public int DeviceInstance
        {
            get { return deviceInstance; }
            set { deviceInstance = value; }
        }

        public string ConfigData { get; set; }
    }
}
