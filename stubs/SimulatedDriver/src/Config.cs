// Stand-in for an instrument driver plug-in, written from its callers in 003/004/005: the
// configuration (IConfig) of the simulated devices, kept in the .sysconf as an XML fragment.
using System.Xml;
using CoreMain.InterfaceDefinitions;

namespace SimulatedDriver
{
    public abstract class SimulatedConfig : IConfig
    {
        private readonly DeviceModel model;
        private Settings config;

        internal SimulatedConfig(DeviceModel model)
        {
            this.model = model;
            config = model.NewConfig();
        }

        /// <summary>"" or null gives the default configuration.</summary>
        public void SetConfigData(string configXml)
        {
            config.Load(configXml);
        }

        public string GetConfigData()
        {
            return config.ToXml();
        }

        public DialogResult ShowDialog(string instance)
        {
            string title = model.Name + (instance == "1" ? string.Empty : " " + instance) + " configuration";
            Settings edited = SettingsPanel.ShowDialog(title, config, c => c.Validate());
            if (edited == null)
                return DialogResult.Cancel;
            config = edited;
            return DialogResult.OK;
        }

        public string ConfigToHTML()
        {
            return config.ToHtml(model.Name + " configuration");
        }

        /// <summary>Checks every configuration of this device found in the system configuration.</summary>
        public string ValidateCompleteConfig(string systemConfigXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(systemConfigXml);
            foreach (XmlNode node in doc.SelectNodes("//" + config.Root))
            {
                Settings device = model.NewConfig();
                device.Load(node);
                string message = device.Validate();
                if (message != string.Empty)
                    return model.Name + ": " + message;
            }
            return string.Empty;
        }
    }

    public class AutosamplerConfig : SimulatedConfig
    {
        public AutosamplerConfig() : base(DeviceModel.Autosampler)
        {
        }
    }

    public class DetectorConfig : SimulatedConfig
    {
        public DetectorConfig() : base(DeviceModel.Detector)
        {
        }
    }
}
