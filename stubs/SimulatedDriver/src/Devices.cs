// Stand-in for an instrument driver plug-in, written from its callers in 003/004/005: what the
// two simulated devices are (GUID, name, settings) and how each reads the run data it is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SimulatedDriver
{
    internal abstract class DeviceModel
    {
        public static readonly DeviceModel Autosampler = new AutosamplerModel();
        public static readonly DeviceModel Detector = new DetectorModel();

        /// <summary>The DeviceGuid of the device's .driverinfo, upper case.</summary>
        public abstract string Guid { get; }
        public abstract string Name { get; }
        public abstract Settings NewConfig();
        public abstract Settings NewMethod();

        /// <summary>"" when the method suits the configuration, otherwise a message.</summary>
        public virtual string CheckMethod(Settings method, Settings config)
        {
            return string.Empty;
        }

        /// <summary>
        /// Reads the sample to run; "" with the run's length and description, or a message when the
        /// sample cannot be run. The method has already been checked.
        /// </summary>
        public abstract string ReadRun(XmlNode sample, XmlNode deviceRunTableData, Settings method, Settings config, out decimal seconds, out string activity);

        /// <summary>The text of the sample's Column with the given Heading; null when there is none.</summary>
        protected static string Column(XmlNode sample, string heading)
        {
            foreach (XmlNode column in sample.SelectNodes("Column"))
            {
                XmlAttribute attribute = column.Attributes["Heading"];
                if (attribute != null && string.Equals(attribute.Value, heading, StringComparison.OrdinalIgnoreCase))
                    return column.InnerText.Trim();
            }
            return null;
        }
    }

    internal sealed class AutosamplerModel : DeviceModel
    {
        public const string SamplePosition = "Sample position";
        public const string PlatePosition = "Plate position";
        public const string InjectionVolume = "Injection volume (ul)";

        /// <summary>Rows and columns of each plate type; a file in PlateTypes/ draws each one.</summary>
        private static readonly Dictionary<string, int[]> PlateLayouts = new Dictionary<string, int[]> { { "96 well plate", new[] { 8, 12 } } };

        public override string Guid { get { return "B6A70DF2-3FF6-46A7-B77A-E6B7CE7B6862"; } }
        public override string Name { get { return "Simulated Autosampler"; } }

        public override Settings NewConfig()
        {
            return new Settings("AutosamplerConfig",
                Field.Number("PlateCount", "Number of plates", 1, 4, 2),
                Field.Number("SyringeVolume", "Syringe volume (ul)", 10, 500, 100),
                Field.Choice("NeedleWash", "Needle wash", "Yes", "No"));
        }

        public override Settings NewMethod()
        {
            return new Settings("AutosamplerMethod",
                Field.Number("DrawSpeed", "Draw speed (ul/s)", 1, 100, 10),
                Field.Number("LoopVolume", "Sample loop (ul)", 1, 500, 20),
                Field.Number("WashCycles", "Wash cycles", 0, 5, 1));
        }

        /// <summary>The run-table data: the plate type the vial dialog reads as //plateType.</summary>
        public static Settings NewRunTable()
        {
            return new Settings("AutosamplerRunTable",
                Field.Choice("plateType", "Plate type", PlateLayouts.Keys.ToArray()),
                Field.Number("DefaultInjectionVolume", "Default injection volume (ul)", 0.1m, 500, 10));
        }

        public override string CheckMethod(Settings method, Settings config)
        {
            if (method.Number("WashCycles") > 0 && config["NeedleWash"] == "No")
                return "Wash cycles need the needle wash, which the configuration switches off.";
            return string.Empty;
        }

        /// <summary>The positions of a plate type, row by row: A1, A2, ... H12.</summary>
        public static List<string> Positions(string plateType)
        {
            var positions = new List<string>();
            int[] layout;
            if (PlateLayouts.TryGetValue(plateType, out layout))
                for (int row = 0; row < layout[0]; row++)
                    for (int column = 1; column <= layout[1]; column++)
                        positions.Add(((char)('A' + row)).ToString() + column.ToString(CultureInfo.InvariantCulture));
            return positions;
        }

        public static List<string> Plates(Settings config)
        {
            return Enumerable.Range(1, (int)config.Number("PlateCount")).Select(p => p.ToString(CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>"" when the volume fits the syringe and, when a method is given, its loop.</summary>
        public static string CheckInjectionVolume(string value, Settings config, Settings method, out string accepted)
        {
            decimal volume;
            accepted = value;
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out volume) || volume <= 0)
                return "The injection volume must be a number of ul above 0.";
            if (volume > config.Number("SyringeVolume"))
                return string.Format("The injection volume {0} ul is more than the syringe holds ({1} ul).", value, config["SyringeVolume"]);
            if (method != null && volume > method.Number("LoopVolume"))
                return string.Format("The injection volume {0} ul is more than the method's sample loop holds ({1} ul).", value, method["LoopVolume"]);
            accepted = volume.ToString(CultureInfo.InvariantCulture);
            return string.Empty;
        }

        public override string ReadRun(XmlNode sample, XmlNode deviceRunTableData, Settings method, Settings config, out decimal seconds, out string activity)
        {
            seconds = 0;
            activity = string.Empty;
            Settings runTable = NewRunTable();
            runTable.Load(deviceRunTableData == null ? null : deviceRunTableData.SelectSingleNode(runTable.Root));
            string position = Column(sample, SamplePosition);
            string plate = Column(sample, PlatePosition);
            string volume = Column(sample, InjectionVolume);
            if (position == null || plate == null || volume == null)
                return "The sample has no " + SamplePosition + ", " + PlatePosition + " or " + InjectionVolume + ".";
            if (!Positions(runTable["plateType"]).Contains(position, StringComparer.OrdinalIgnoreCase))
                return string.Format("Sample position '{0}' is not on a {1}.", position, runTable["plateType"]);
            if (!Plates(config).Contains(plate))
                return string.Format("Plate position '{0}' is not one of the {1} configured plates.", plate, config["PlateCount"]);
            string accepted;
            string message = CheckInjectionVolume(volume, config, method, out accepted);
            if (message != string.Empty)
                return message;
            seconds = decimal.Parse(accepted, CultureInfo.InvariantCulture) / method.Number("DrawSpeed") + 0.5m * method.Number("WashCycles");
            activity = string.Format("Injecting {0} ul from plate {1}, position {2}", accepted, plate, position.ToUpperInvariant());
            return string.Empty;
        }
    }

    internal sealed class DetectorModel : DeviceModel
    {
        public override string Guid { get { return "BA2D884F-5143-43E0-B363-4552126DCC0F"; } }
        public override string Name { get { return "Simulated Detector"; } }

        public override Settings NewConfig()
        {
            return new Settings("DetectorConfig",
                Field.Choice("Lamp", "Lamp", "Deuterium", "Tungsten"),
                Field.Number("DataRate", "Data rate (Hz)", 1, 100, 10));
        }

        public override Settings NewMethod()
        {
            return new Settings("DetectorMethod",
                Field.Number("Wavelength", "Wavelength (nm)", 190, 900, 254),
                Field.Number("RunTime", "Run time (s)", 0.5m, 3600, 2));
        }

        public override string CheckMethod(Settings method, Settings config)
        {
            decimal low = config["Lamp"] == "Tungsten" ? 350 : 190;
            decimal high = config["Lamp"] == "Tungsten" ? 900 : 400;
            decimal wavelength = method.Number("Wavelength");
            if (wavelength < low || wavelength > high)
                return string.Format("The {0} lamp covers {1} to {2} nm, not {3} nm.", config["Lamp"], low, high, method["Wavelength"]);
            return string.Empty;
        }

        public override string ReadRun(XmlNode sample, XmlNode deviceRunTableData, Settings method, Settings config, out decimal seconds, out string activity)
        {
            seconds = method.Number("RunTime");
            activity = string.Format("Acquiring at {0} nm, {1} Hz, for {2} s", method["Wavelength"], config["DataRate"], method["RunTime"]);
            return string.Empty;
        }
    }
}
