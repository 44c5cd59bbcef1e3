using System.Collections.Generic;

namespace CoreMain.InterfaceDefinitions
{
    /// <summary>Result of a driver's own dialog.</summary>
    public enum DialogResult
    {
        OK,
        Cancel
    }

    /// <summary>How a run-table column edits its value.</summary>
    public enum ColumnType
    {
        ColumnTypeString,
        ColumnTypeList,
        SBP_COLUMN_TYPE_LIST = ColumnTypeList
    }

    /// <summary>Drives one device instance; called from the queue's worker threads.</summary>
    public interface IController
    {
        void Initialize(string deviceConfigXml);
        /// <summary>Status XML holding at least a DeviceStatus element.</summary>
        string GetStatus { get; }
        void Sync(string syncXml);
        void SetRunData(string runDataXml);
        void Prepare();
        void Start();
        void RunCompleted();
        void Abort();
    }

    /// <summary>A device's configuration dialog and data.</summary>
    public interface IConfig
    {
        void SetConfigData(string configXml);
        string GetConfigData();
        DialogResult ShowDialog(string instance);
        string ConfigToHTML();
        /// <summary>"" when the configuration is valid, otherwise a message.</summary>
        string ValidateCompleteConfig(string systemConfigXml);
    }

    /// <summary>A device's method editor; implemented on a UserControl.</summary>
    public interface IMethodEditor
    {
        event System.EventHandler Modified;
        void SetMethodData(string deviceConfigXml, string deviceMethodXml, string additionalDataXml);
        string GetMethodData();
        string MethodToHTML();
        /// <summary>"" when valid, otherwise a message.</summary>
        string ValidateMethod();
        /// <summary>"" when valid, otherwise a message.</summary>
        string ValidateCompleteMethod(string systemConfigXml, string systemMethodXml);
    }

    /// <summary>The columns a device adds to a run table.</summary>
    public interface IRunTableInfo : IEnumerable<IRunTableColumn>
    {
        void SetConfig(string systemConfigXml);
        void SetRunTableData(string runTableDataXml);
        string GetRunTableData();
        string RunTableToHTML();
        bool HasRunTableDialog();
        DialogResult ShowDialog(string instance);
    }

    /// <summary>One device column of a run table.</summary>
    public interface IRunTableColumn
    {
        string GetColumnName { get; }
        ColumnType GetColumnType { get; }
        List<string> GetListItems { get; }
        string GetDefaultValue { get; }
        bool CanIncrement();
        /// <summary>The value after <paramref name="current"/>; "" past the end of the range.</summary>
        string DoIncrement(string current, bool first);
        void SetMethod(string methodXml);
        /// <summary>The value as the column keeps it; throws ArgumentException when it is not valid.</summary>
        string ValidateValue(string value);
    }

    /// <summary>A device's status view; implemented on a UserControl.</summary>
    public interface IStatus
    {
        void SetStatus(string statusXml);
    }

    /// <summary>A device's direct-control module; implemented on a UserControl.</summary>
    public interface IDirectControl
    {
        bool CanOpen();
        void SetStatus(string statusXml);
    }
}

namespace FilterInterface
{
    using System.IO;

    /// <summary>A file filter that reads and writes a run table as rows of text.</summary>
    public interface IFileFilter
    {
        List<List<string>> Import(Stream stream);
        void Export(Stream stream, List<List<string>> rows);
        bool CanImport();
        bool CanExport();
    }
}
