// Stand-in for an instrument driver plug-in, written from its callers in 004: the run-table
// columns (IRunTableInfo/IRunTableColumn) of the simulated autosampler. Its run-table data names
// the plate type that frmVialPositionDialog draws from PlateTypes/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CoreMain.InterfaceDefinitions;

namespace SimulatedDriver
{
    public class AutosamplerRunTable : IRunTableInfo
    {
        private readonly List<IRunTableColumn> columns;

        public AutosamplerRunTable()
        {
            Config = DeviceModel.Autosampler.NewConfig();
            Data = AutosamplerModel.NewRunTable();
            columns = new List<IRunTableColumn>
            {
                new ListColumn(AutosamplerModel.SamplePosition, () => AutosamplerModel.Positions(Data["plateType"])),
                new ListColumn(AutosamplerModel.PlatePosition, () => AutosamplerModel.Plates(Config)),
                new InjectionVolumeColumn(this)
            };
        }

        internal Settings Config { get; private set; }
        internal Settings Data { get; private set; }

        /// <summary>Takes the autosampler's configuration from the whole system configuration.</summary>
        public void SetConfig(string systemConfigXml)
        {
            Config.Load(systemConfigXml);
        }

        /// <summary>"" gives the defaults.</summary>
        public void SetRunTableData(string runTableDataXml)
        {
            Data.Load(runTableDataXml);
        }

        public string GetRunTableData()
        {
            return Data.ToXml();
        }

        public string RunTableToHTML()
        {
            return Data.ToHtml(DeviceModel.Autosampler.Name + " run table");
        }

        public bool HasRunTableDialog()
        {
            return true;
        }

        public DialogResult ShowDialog(string instance)
        {
            Settings edited = SettingsPanel.ShowDialog(DeviceModel.Autosampler.Name + " run table", Data, data =>
            {
                string accepted;
                string message = data.Validate();
                return message != string.Empty ? message : AutosamplerModel.CheckInjectionVolume(data["DefaultInjectionVolume"], Config, null, out accepted);
            });
            if (edited == null)
                return DialogResult.Cancel;
            Data = edited;
            return DialogResult.OK;
        }

        public IEnumerator<IRunTableColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>A column whose values are the items of a list, stepping through them in order.</summary>
        private sealed class ListColumn : IRunTableColumn
        {
            private readonly string name;
            private readonly Func<List<string>> items;

            public ListColumn(string name, Func<List<string>> items)
            {
                this.name = name;
                this.items = items;
            }

            public string GetColumnName { get { return name; } }
            public ColumnType GetColumnType { get { return ColumnType.ColumnTypeList; } }
            public List<string> GetListItems { get { return items(); } }

            public string GetDefaultValue
            {
                get
                {
                    List<string> list = items();
                    return list.Count > 0 ? list[0] : string.Empty;
                }
            }

            public bool CanIncrement()
            {
                return true;
            }

            /// <summary>The item after <paramref name="current"/>, the first item when it is not in the list.</summary>
            public string DoIncrement(string current, bool first)
            {
                List<string> list = items();
                int index = list.FindIndex(item => string.Equals(item, current, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    return list.Count > 0 ? list[0] : string.Empty;
                return index + 1 < list.Count ? list[index + 1] : string.Empty;
            }

            public void SetMethod(string methodXml)
            {
            }

            public string ValidateValue(string value)
            {
                List<string> list = items();
                string item = list.Find(i => string.Equals(i, (value ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
                if (item == null)
                    throw new ArgumentException(string.Format("'{0}' is not a valid {1}; allowed are {2} to {3}.", value, name.ToLowerInvariant(), list.FirstOrDefault(), list.LastOrDefault()));
                return item;
            }
        }

        /// <summary>The injection volume: within the configured syringe and the method's sample loop.</summary>
        private sealed class InjectionVolumeColumn : IRunTableColumn
        {
            private readonly AutosamplerRunTable table;
            private Settings method;

            public InjectionVolumeColumn(AutosamplerRunTable table)
            {
                this.table = table;
            }

            public string GetColumnName { get { return AutosamplerModel.InjectionVolume; } }
            public ColumnType GetColumnType { get { return ColumnType.ColumnTypeString; } }
            public List<string> GetListItems { get { return new List<string>(); } }
            public string GetDefaultValue { get { return table.Data["DefaultInjectionVolume"]; } }

            /// <summary>A volume does not step: a fill-down repeats it, and new rows keep the volume already given.</summary>
            public bool CanIncrement()
            {
                return false;
            }

            public string DoIncrement(string current, bool first)
            {
                return current;
            }

            /// <summary>Takes the autosampler method from a method file or a device method; none when absent.</summary>
            public void SetMethod(string methodXml)
            {
                method = null;
                if (string.IsNullOrEmpty(methodXml))
                    return;
                var doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(methodXml);
                Settings loaded = DeviceModel.Autosampler.NewMethod();
                XmlNode node = doc.SelectSingleNode("//" + loaded.Root);
                if (node == null)
                    return;
                loaded.Load(node);
                method = loaded;
            }

            public string ValidateValue(string value)
            {
                string accepted;
                string message = AutosamplerModel.CheckInjectionVolume((value ?? string.Empty).Trim(), table.Config, method, out accepted);
                if (message != string.Empty)
                    throw new ArgumentException(message);
                return accepted;
            }
        }
    }
}
