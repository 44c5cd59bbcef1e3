// Stand-in for an instrument driver plug-in, written from its callers in 004: the controllers
// (IController) of the simulated devices. A controller is called from the UI thread and from
// pool threads, so every member takes the same lock. Its status follows the calls it gets:
// NotInitialized -> Initialize -> Idle -> SetRunData, Prepare -> ReadyToRun -> Start -> Running
// -> (the run's length passes) RunCompleted -> RunCompleted() -> Idle; Abort -> Idle; a call
// that does not fit the state, or data that cannot be run, gives Error with ErrorDescription.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using CoreMain.InterfaceDefinitions;

namespace SimulatedDriver
{
    public abstract class SimulatedController : IController
    {
        private readonly object sync = new object();
        private readonly DeviceModel model;
        private readonly Settings config;
        /// <summary>Log entries not yet reported; each one goes out with one status.</summary>
        private readonly List<string> pendingLog = new List<string>();
        private string state = "NotInitialized";
        private string errorDescription = string.Empty;
        private bool hasRun;
        private string sampleId = string.Empty;
        private string activity = string.Empty;
        private decimal runSeconds;
        private DateTime startedUtc;

        internal SimulatedController(DeviceModel model)
        {
            this.model = model;
            config = model.NewConfig();
        }

        /// <summary>Takes the device's configuration ("" gives the defaults) and goes to Idle.</summary>
        public void Initialize(string deviceConfigXml)
        {
            lock (sync)
            {
                ClearRun();
                try
                {
                    config.Load(deviceConfigXml);
                }
                catch (XmlException ex)
                {
                    Fail("The configuration is not valid XML: " + ex.Message);
                    return;
                }
                string message = config.Validate();
                if (message != string.Empty)
                {
                    Fail("The configuration is not valid: " + message);
                    return;
                }
                errorDescription = string.Empty;
                state = "Idle";
                Log("Initialized");
            }
        }

        public string GetStatus
        {
            get
            {
                lock (sync)
                {
                    decimal elapsed = Elapsed();
                    if (state == "Running" && elapsed >= runSeconds)
                    {
                        state = "RunCompleted";
                        Log(string.Format(CultureInfo.InvariantCulture, "Run of sample {0} finished after {1:0.0} s", sampleId, runSeconds));
                    }
                    var status = new XElement("Status",
                        new XElement("DeviceStatus", state),
                        new XElement("ErrorDescription", errorDescription),
                        new XElement("DeviceName", model.Name),
                        new XElement("SampleID", sampleId),
                        new XElement("Activity", activity),
                        new XElement("RunTime", runSeconds.ToString("0.0", CultureInfo.InvariantCulture)),
                        new XElement("ElapsedTime", Math.Min(elapsed, runSeconds).ToString("0.0", CultureInfo.InvariantCulture)));
                    foreach (string entry in pendingLog)
                        status.Add(new XElement("Log", entry));
                    pendingLog.Clear();
                    return status.ToString(SaveOptions.DisableFormatting);
                }
            }
        }

        /// <summary>Accepts sync data from another device and logs where it came from.</summary>
        public void Sync(string syncXml)
        {
            lock (sync)
            {
                string source = "another device";
                try
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(syncXml);
                    XmlNode name = doc.SelectSingleNode("//Source/DeviceName");
                    if (name != null && name.InnerText != string.Empty)
                        source = name.InnerText;
                }
                catch (XmlException)
                {
                }
                Log("Sync data received from " + source);
            }
        }

        /// <summary>Reads the current sample (the first Sample of RunInfo) and this device's method in it.</summary>
        public void SetRunData(string runDataXml)
        {
            lock (sync)
            {
                if (state != "Idle")
                {
                    Fail("Run data received while " + state + ".");
                    return;
                }
                ClearRun();
                var doc = new XmlDocument { XmlResolver = null };
                try
                {
                    doc.LoadXml(runDataXml);
                }
                catch (XmlException ex)
                {
                    Fail("The run data is not valid XML: " + ex.Message);
                    return;
                }
                XmlNode sample = doc.SelectSingleNode("/RunInfo/Sample");
                XmlNode deviceMethod = sample == null ? null : sample.SelectSingleNode("Method/DeviceMethod[@Device='CurrentDevice']");
                if (deviceMethod == null)
                {
                    Fail("The run data holds no sample with a " + model.Name + " method.");
                    return;
                }
                Settings method = model.NewMethod();
                method.Load(deviceMethod.SelectSingleNode(method.Root));
                string message = method.Validate();
                if (message == string.Empty)
                    message = model.CheckMethod(method, config);
                if (message == string.Empty)
                    message = model.ReadRun(sample, doc.SelectSingleNode("/RunInfo/RunTableData/DeviceData[@Device='CurrentDevice']"), method, config, out runSeconds, out activity);
                if (message != string.Empty)
                {
                    ClearRun();
                    Fail(message);
                    return;
                }
                XmlNode id = sample.SelectSingleNode("Column[@Heading='Sample ID']");
                sampleId = id == null ? string.Empty : id.InnerText;
                hasRun = true;
            }
        }

        public void Prepare()
        {
            lock (sync)
            {
                if (state != "Idle" || !hasRun)
                {
                    Fail(hasRun ? "Prepare received while " + state + "." : "Prepare received without run data.");
                    return;
                }
                state = "ReadyToRun";
                Log("Prepared sample " + sampleId + ": " + activity);
            }
        }

        public void Start()
        {
            lock (sync)
            {
                if (state != "ReadyToRun")
                {
                    Fail("Start received while " + state + ".");
                    return;
                }
                state = "Running";
                startedUtc = DateTime.UtcNow;
                Log("Started sample " + sampleId + ": " + activity);
            }
        }

        public void RunCompleted()
        {
            lock (sync)
            {
                if (state != "RunCompleted")
                {
                    Fail("RunCompleted received while " + state + ".");
                    return;
                }
                Log("Run of sample " + sampleId + " completed");
                ClearRun();
                state = "Idle";
            }
        }

        /// <summary>Stops whatever runs and clears an error; a device never initialized stays so.</summary>
        public void Abort()
        {
            lock (sync)
            {
                Log("Aborted while " + state);
                ClearRun();
                errorDescription = string.Empty;
                if (state != "NotInitialized")
                    state = "Idle";
            }
        }

        private decimal Elapsed()
        {
            return state == "Running" || state == "RunCompleted" ? (decimal)(DateTime.UtcNow - startedUtc).TotalSeconds : 0;
        }

        private void ClearRun()
        {
            hasRun = false;
            sampleId = string.Empty;
            activity = string.Empty;
            runSeconds = 0;
        }

        private void Fail(string description)
        {
            state = "Error";
            errorDescription = description;
            Log("Error: " + description);
        }

        private void Log(string entry)
        {
            pendingLog.Add(entry);
        }
    }

    public class AutosamplerController : SimulatedController
    {
        public AutosamplerController() : base(DeviceModel.Autosampler)
        {
        }
    }

    public class DetectorController : SimulatedController
    {
        public DetectorController() : base(DeviceModel.Detector)
        {
        }
    }
}
