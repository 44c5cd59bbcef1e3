// Stand-in for an instrument driver plug-in, written from its callers in 003/004/005: the method
// editors (IMethodEditor on a UserControl) of the simulated devices.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CoreMain.InterfaceDefinitions;

namespace SimulatedDriver
{
    public abstract class SimulatedMethodEditor : UserControl, IMethodEditor
    {
        private readonly DeviceModel model;
        private readonly Settings method;
        private readonly Settings config;
        private readonly SettingsPanel panel;

        /// <summary>Raised when the user edits a value.</summary>
        public event EventHandler Modified;

        internal SimulatedMethodEditor(DeviceModel model)
        {
            this.model = model;
            method = model.NewMethod();
            config = model.NewConfig();
            panel = new SettingsPanel(method) { Location = new Point(10, 10) };
            panel.Changed += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, EventArgs.Empty);
            };
            Controls.Add(panel);
        }

        /// <summary>An empty method gives the default method.</summary>
        public void SetMethodData(string deviceConfigXml, string deviceMethodXml, string additionalDataXml)
        {
            config.Load(deviceConfigXml);
            method.Load(deviceMethodXml);
            panel.Display(method);
        }

        public string GetMethodData()
        {
            return method.ToXml();
        }

        public string MethodToHTML()
        {
            return method.ToHtml(model.Name + " method");
        }

        public string ValidateMethod()
        {
            return Check(method, config);
        }

        /// <summary>
        /// Checks every method of this device in the system method against the configuration of
        /// the same instance in the system configuration.
        /// </summary>
        public string ValidateCompleteMethod(string systemConfigXml, string systemMethodXml)
        {
            var configDoc = new XmlDocument { XmlResolver = null };
            configDoc.LoadXml(systemConfigXml);
            var methodDoc = new XmlDocument { XmlResolver = null };
            methodDoc.LoadXml(systemMethodXml);
            bool found = false;
            foreach (XmlNode deviceMethod in methodDoc.SelectNodes("//*[@Guid]"))
            {
                if (!string.Equals(deviceMethod.Attributes["Guid"].Value, model.Guid, StringComparison.OrdinalIgnoreCase))
                    continue;
                found = true;
                string instance = Instance(deviceMethod);
                Settings deviceConfig = model.NewConfig();
                foreach (XmlNode deviceConfiguration in configDoc.SelectNodes("//*[@Guid]"))
                    if (string.Equals(deviceConfiguration.Attributes["Guid"].Value, model.Guid, StringComparison.OrdinalIgnoreCase) && Instance(deviceConfiguration) == instance)
                        deviceConfig.Load(deviceConfiguration.SelectSingleNode(deviceConfig.Root));
                Settings deviceMethodSettings = model.NewMethod();
                deviceMethodSettings.Load(deviceMethod.SelectSingleNode(deviceMethodSettings.Root));
                string message = Check(deviceMethodSettings, deviceConfig);
                if (message != string.Empty)
                    return message;
            }
            return found ? string.Empty : "The system method holds no " + model.Name + " method.";
        }

        private string Check(Settings deviceMethod, Settings deviceConfig)
        {
            string message = deviceMethod.Validate();
            return message != string.Empty ? message : model.CheckMethod(deviceMethod, deviceConfig);
        }

        /// <summary>The instance attribute, written "instance" in a .sysconf and "Instance" in a method.</summary>
        private static string Instance(XmlNode node)
        {
            foreach (XmlAttribute attribute in node.Attributes)
                if (string.Equals(attribute.Name, "instance", StringComparison.OrdinalIgnoreCase))
                    return attribute.Value;
            return "1";
        }
    }

    public class AutosamplerMethodEditor : SimulatedMethodEditor
    {
        public AutosamplerMethodEditor() : base(DeviceModel.Autosampler)
        {
        }
    }

    public class DetectorMethodEditor : SimulatedMethodEditor
    {
        public DetectorMethodEditor() : base(DeviceModel.Detector)
        {
        }
    }
}
