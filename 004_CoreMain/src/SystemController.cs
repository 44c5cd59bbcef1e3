/*
 * Holds a process-wide table of the device controllers the application has loaded, behind a lazily
 * created singleton used only through static members. AddFromDriverInfo appends one row per
 * controller along with its device identity, a per-device instance number and its configuration
 * HTML. Other members scan the rows to abort every controller, run an action on each, join the
 * configuration HTML, or map a controller back to its GUID or instance number. ExecuteInit flags
 * every row as needing initialization.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using CoreMain.InterfaceDefinitions;

namespace CoreMain
{
    public class SystemController
    {
        static SystemController instance = null;

        /// <summary>
        /// Set to true once any autosampler driver reports portrait plates, and never set back to
        /// false here.
        /// </summary>
        public static bool IsUsingPortraitPlates = false;

        // Device data
        private readonly DataTable dtControllers;

        public static SystemController Instance
        {
            get
            {
                // Created on first access from any static member, so the table exists before any
                // row is added.
                if (instance == null)
                    instance = new SystemController();

                return instance;
            }
        }

        SystemController()
        {
            dtControllers = new DataTable();
            dtControllers.Columns.Add("DeviceStatus");
            dtControllers.Columns.Add("DeviceInstance", typeof (int));
            dtControllers.Columns.Add("DeviceName", typeof (string));
            dtControllers.Columns.Add("DeviceType");
            dtControllers.Columns.Add("DeviceGuid");
            // Rows hold the controller object itself, and lookups match it by reference.
            dtControllers.Columns.Add("DeviceController", typeof (IController));
            dtControllers.Columns.Add("MustExecuteInit", typeof (bool));
            dtControllers.Columns.Add("LastError", typeof (string));
            dtControllers.Columns.Add("ConfigHtml", typeof(string));
        }

        public static void AbortAllDevices()
        {
            foreach (DataRow drow in Instance.dtControllers.Rows)
            {
                IController controller = drow["DeviceController"] as IController;
                if (controller != null) controller.Abort();
            }
        }

        public static bool HasDeviceControllers()
        {
            return Instance.dtControllers.Rows.Count > 0;
        }

        public static int ControllerCountByDeviceGuid(Guid deviceGuid)
        {
            if (Instance.dtControllers.Rows.Count > 0)
            {
                // The GUID is upper-cased before it is put into the DataTable.Select filter
                // string.
                string filter = "DeviceGuid='" + deviceGuid.ToString().ToUpper() + "'";
                DataRow[] foundRows = Instance.dtControllers.Select(filter);

                return foundRows.Count();
            }

            return 0;
        }

        public static void AddFromDriverInfo(BusinessLayer.DeviceDriverInfo driverInfo, IController theIController, string configHtml)
        {
            DataRow drow =  Instance.dtControllers.NewRow();
            drow["DeviceGuid"] = driverInfo.General.DeviceGuid;
            drow["DeviceController"] = theIController;
            drow["DeviceName"] = driverInfo.General.DeviceName;
            drow["DeviceType"] = driverInfo.General.DeviceType;
            // Counted before the new row is added, so the number is 1-based per device GUID. With
            // two rows already present for a GUID, the next one gets instance 3.
            drow["DeviceInstance"] = ControllerCountByDeviceGuid(driverInfo.General.DeviceGuid) + 1;
            drow["ConfigHtml"] = configHtml;
            
            Instance.dtControllers.Rows.Add(drow);
            // The type check uses an ordinal, case-sensitive string comparison.
            if (driverInfo.General.DeviceType == "Autosampler" && driverInfo.General.IsUsingPortraitPlates) IsUsingPortraitPlates = true;
        }

        public static void ForEach(Action<IController> action)
        {
            foreach (DataRow dataRow in Instance.dtControllers.Rows)
            {
                // Skips the whole loop's work when action is null. Rows whose controller is not an
                // IController pass null to the action.
                if (action != null) action(dataRow["DeviceController"] as IController);
            }
        }

        public static string GetConfigHtml()
        {
            StringBuilder builder = new StringBuilder();

            foreach (DataRow dataRow in Instance.dtControllers.Rows)
            {
                if (dataRow["ConfigHtml"] != null)
                {
                    // Fragments are joined in row order with no separator.
                    builder.Append(dataRow["ConfigHtml"]);
                }
            }

            return builder.ToString();
        }

        public static Guid ControllerToGuid(IController controller)
        {
            foreach (DataRow dataRow in Instance.dtControllers.Rows)
            {
                if (controller == (dataRow["DeviceController"] as IController)) return Guid.Parse(dataRow["DeviceGuid"].ToString());
            }

            // Guid.Empty means the controller was not found.
            return Guid.Empty;
        }

        public static int ControllerToInstance(IController controller)
        {
            // FirstOrDefault returns 0 when no row matches, because instance numbers start at 1.
            return (from DataRow dataRow in Instance.dtControllers.Rows where controller == (dataRow["DeviceController"] as IController) select (int)dataRow["DeviceInstance"]).FirstOrDefault();
        }

        public static DataTable Controllers
        {
            get { return Instance.dtControllers; }
        }

        /// <summary>
        /// Sets the flag on every existing row. AddFromDriverInfo never sets it, so rows added
        /// later keep an empty value.
        /// </summary>
        public static void ExecuteInit()
        {
            foreach (DataRow drow in Instance.dtControllers.Rows)
            {
                drow["MustExecuteInit"] = true;
            }
        }
    }
}
