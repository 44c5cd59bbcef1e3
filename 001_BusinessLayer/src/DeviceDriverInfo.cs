using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BusinessLayer
{
    /// <summary>
    /// The contents of one .driverinfo file: who the device is (General) and where its
    /// plug-in classes are (Config). File names are relative to General.DriverPath.
    /// </summary>
    [XmlRoot("DeviceDriverInfo")]
    public class DeviceDriverInfo
    {
        public GeneralInfo General = new GeneralInfo();
        public ConfigInfo Config = new ConfigInfo();

        public class GeneralInfo
        {
            public Guid DeviceGuid;
            public string DeviceName = string.Empty;
            public string DeviceType = string.Empty;
            public string DeviceIcon = string.Empty;
            public string DeviceDescription = string.Empty;
            /// <summary>The folder holding the driver's assemblies; rewritten by CommonInstaller.</summary>
            public string DriverPath = string.Empty;
            public string Version = string.Empty;
            public string MaximumInstances = "1";
            public int AheadSamples;
            public bool IsUsingPortraitPlates;
        }

        public class ConfigInfo
        {
            public string ConfigAssembly = string.Empty;
            public string ConfigClass = string.Empty;
            public string ControllerAssembly = string.Empty;
            public string ControllerClass = string.Empty;
            public string MethodEditorAssembly = string.Empty;
            public string MethodEditorClass = string.Empty;
            public string RunTableInfoAssembly = string.Empty;
            public string RunTableInfoClass = string.Empty;
            public string StatusAssembly = string.Empty;
            public string StatusClass = string.Empty;
            public string RuntableIcon = string.Empty;
            public bool HasRunTableInfo;
            public int ControllerStatusRequestInterval = 1000;
            public string DirectControlStatusRequestInterval = "1000";
            /// <summary>Index into DirectControlModules; below 0 means none.</summary>
            public int DefaultDirectControlModuleIndex = -1;
            public List<DirectControlModule> DirectControlModules = new List<DirectControlModule>();
        }
    }

    /// <summary>A direct-control UserControl class in the controller's assembly.</summary>
    public class DirectControlModule
    {
        public string Name = string.Empty;
        public string ClassName = string.Empty;
        public string Icon = string.Empty;
        public string Description = string.Empty;
    }
}
