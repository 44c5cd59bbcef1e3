/*
 * Wraps one device driver's method editor for the method editor form. The constructor adds a
 * picture button to the form's button panel, loads the driver's editor assembly by reflection, and
 * places the editor UserControl, hidden, into the given panel. It then seeds the editor with
 * config data, method data and an XML block of additional data. Clicking the button raises
 * ButtonClicked and then shows this editor, while invisible() hides it again. Edits reported by
 * the editor set bDataModified and raise Statuschanged, and the internal members forward calls to
 * the loaded editor through IMethodEditor.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using System.Drawing;
using CoreMain.InterfaceDefinitions;
using BusinessLayer;
using CustomUIControls;

namespace MethodEditor
{
    public class Device
    {

        private SHButton DeviceButton;
        public DeviceDriverInfo DriverInfo;
        private IMethodEditor MethodEditor;
        private UserControl usrCntrlMethodEditorControl;
        private Panel pnlParentForm;
        private string strConfigData;

        public event EventHandler ButtonClicked;
        public event EventHandler Statuschanged;

        /// <summary>
        /// Holds the method data passed in at construction, or the editor's defaults read once
        /// then; GetMethodData at the end reads the editor's live data instead.
        /// </summary>
        private string strMethodData = string.Empty;
        private string strGuid = string.Empty;
        private int iDeviceInstance = 1;
        public bool bDataModified = false;

        public string MethodData
        {
            get
            {
                return strMethodData;
            }
            set
            {
                strMethodData = value;
            }
        }

        public string ConfigData
        {
            get
            {
                return strConfigData;
            }
            set
            {
                strConfigData = value;
            }
        }

        /// <summary>
        /// Upper-cases on both get and set, so the stored GUID and the button Tag compare equal
        /// regardless of input case; setting null throws.
        /// </summary>
        public string DeviceGuid
        {
            get
            {
                return strGuid.ToUpper();
            }
            set
            {
                strGuid = value.ToUpper();
            }
        }

        public int DeviceInstance
        {
            get
            {
                return iDeviceInstance;
            }
            set
            {
                iDeviceInstance = value;
            }
        }

        /// <summary>
        /// parentForm must be a frmMethodEditor, because it is cast to reach panButtons. A missing
        /// editor type, or a type that is not a UserControl, throws TypeLoadException.
        /// </summary>
        public Device(Form parentForm, Panel pnlTempParentForm, int deviceNr, DeviceDriverInfo driverInfo, string deviceGuid, int instance, string strConfigData, string strMethodData, string strMethodName, string systemConfig)
        {	
            string icon = string.Empty;
 
            //final String to be used in the class and from the frmMethodEditor
            deviceGuid = deviceGuid.ToUpper();

            pnlParentForm = pnlTempParentForm;

            DriverInfo = driverInfo;
            this.strConfigData = strConfigData;
            strGuid = deviceGuid;
            iDeviceInstance = instance;

            //BUTTON with picture

            DeviceButton = new SHButton();
            DeviceButton.Width = 90;
            DeviceButton.Height = 80;
            DeviceButton.Left = 0;   
            // Buttons stack vertically 100 pixels apart: for example, deviceNr 2 gives Top = 2 *
            // (80 + 20) = 200.
            DeviceButton.Top = deviceNr * (DeviceButton.Height + 20);      
			DeviceButton.Parent = parentForm;
            // Instance 1 shows just the device name, while instance 2 shows the name followed by "
            // 2".
            DeviceButton.Text = instance > 1 ? DriverInfo.General.DeviceName + " " + instance.ToString() : DriverInfo.General.DeviceName;   
			DeviceButton.Visible = true;

			// The Tag comes from the driver info's GUID, not from the deviceGuid parameter.
			DeviceButton.Tag = driverInfo.General.DeviceGuid.ToString().ToUpper();

			//ICON picture
            if(DriverInfo.General.DeviceIcon != string.Empty)
            {
                if (DriverInfo.General.DeviceIcon.Contains("."))
                {
                    icon = DriverInfo.General.DeviceIcon.Substring(0, DriverInfo.General.DeviceIcon.IndexOf("."));
                }
                else
					icon = DriverInfo.General.DeviceIcon;

                // The image loads only if the icon file exists in the driver folder; otherwise the
                // alignments are still set, but the button has no picture.
                if (File.Exists(DriverInfo.General.DriverPath + Path.DirectorySeparatorChar + DriverInfo.General.DeviceIcon))
                {
                    Bitmap bitMap = new Bitmap(DriverInfo.General.DriverPath + Path.DirectorySeparatorChar + DriverInfo.General.DeviceIcon);
                    DeviceButton.Image = bitMap;
                }
                DeviceButton.ImageAlign = ContentAlignment.TopCenter;
                DeviceButton.TextAlign = ContentAlignment.BottomCenter;
            }
               
			DeviceButton.Click += new System.EventHandler(DeviceButton_Click);
			DeviceButton.Focus();
			((frmMethodEditor)parentForm).panButtons.Controls.Add(DeviceButton);

			//LOAD METHODEDITOR ASSEMBLY

            string assemblyPath = DriverInfo.General.DriverPath + Path.DirectorySeparatorChar + DriverInfo.Config.MethodEditorAssembly;
            string methodEditorClass = DriverInfo.Config.MethodEditorClass;

            // The assembly path is the driver folder joined with the configured
            // MethodEditorAssembly file name.
            Assembly drvAssembly = Assembly.LoadFrom(assemblyPath);
            Type type = drvAssembly.GetType(methodEditorClass);
            if (type == null)
            {
                throw new TypeLoadException("Type '" + methodEditorClass + "' could not be obtained from " + Path.GetFileName(assemblyPath) + ".");
            }
            // The as cast yields null when the created object is not a UserControl, which the next
            // check turns into an exception.
            usrCntrlMethodEditorControl = Activator.CreateInstance(type) as UserControl;
            if (usrCntrlMethodEditorControl == null)
            {
                throw new TypeLoadException("Type '" + methodEditorClass + "' has no UserControl.");
            }
			// Stays hidden until makeVisible runs, either for device 0 below or on a button click.
			usrCntrlMethodEditorControl.Visible = false;
            pnlParentForm.Controls.Add(usrCntrlMethodEditorControl);            

			//Get Interface to Method Editor 

			MethodEditor = usrCntrlMethodEditorControl as IMethodEditor;
			// The control must implement IMethodEditor; otherwise MethodEditor is null and this
			// subscription throws NullReferenceException.
			MethodEditor.Modified += new System.EventHandler(methodEditor_Modified);

			string strAdditionalData = CreateAdditionalData(strMethodName, systemConfig, iDeviceInstance);
				
			//Set MethodData 
			if (strMethodData == string.Empty)
			{
				// With no saved method data, the editor starts empty and its resulting default
				// data is read back into MethodData.
				MethodEditor.SetMethodData(strConfigData, string.Empty, strAdditionalData);
				MethodData = MethodEditor.GetMethodData();
			}
			else
			{
				MethodData = strMethodData;
				MethodEditor.SetMethodData(strConfigData, strMethodData, strAdditionalData);			
			}

			usrCntrlMethodEditorControl.Dock = DockStyle.Fill;

			// Only the first device's editor is shown when the form is built.
			if(deviceNr == 0)
				makeVisible(this);

			// Clears any flag set by Modified events raised while SetMethodData ran during setup.
			bDataModified = false;			
        }

        /// <summary>
        /// systemConfig is parsed as inner XML, so malformed XML throws XmlException. For instance
        /// 3 and method "M", the result is &lt;AdditionalData&gt; holding the systemConfig nodes,
        /// then
        /// &lt;MethodName&gt;M&lt;/MethodName&gt;&lt;DeviceInstance&gt;3&lt;/DeviceInstance&gt;.
        /// </summary>
        private static string CreateAdditionalData(string strMethodName, string systemConfig, int iDeviceInstance)
        {
            XmlDocument xmlData = new XmlDocument();
            XmlNode nodeAdditionalData = xmlData.CreateElement("AdditionalData");
            nodeAdditionalData.InnerXml = systemConfig;
            xmlData.AppendChild(nodeAdditionalData);

            XmlNode nodeMethodName = xmlData.CreateElement("MethodName");
            nodeMethodName.InnerText = strMethodName;
            nodeAdditionalData.AppendChild(nodeMethodName);

            XmlNode nodeDeviceInstance = xmlData.CreateElement("DeviceInstance");
            // Invariant culture keeps the number's digits independent of the user's locale.
            nodeDeviceInstance.InnerText = iDeviceInstance.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeAdditionalData.AppendChild(nodeDeviceInstance);

            return xmlData.InnerXml;
        }

        private void makeVisible(Device tempDevice)
        {
            tempDevice.usrCntrlMethodEditorControl.Visible = true;
        }

		private void methodEditor_Modified(object sender, EventArgs e)
		{
			try
			{
				bDataModified = true;

				// The null check lets a device exist with no status subscriber.
				if(Statuschanged != null)
					Statuschanged(this, new EventArgs());
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
			}
		}

        public void invisible()
        {
            usrCntrlMethodEditorControl.Visible = false;
        }

        private void DeviceButton_Click(object sender, EventArgs e)
        {
            ShowMethodEditor();
        }

		/// <summary>
		/// ButtonClicked is raised before the control is shown, so its handlers run first. Any
		/// exception is logged rather than propagated, and the remaining steps are skipped.
		/// </summary>
		public void ShowMethodEditor()
		{
            try
            {
                ButtonClicked(this, null);                
             
				makeVisible(this);

				if(DeviceButton.CanFocus)
					DeviceButton.Focus();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
            }
		}

        /// <summary>
        /// Forwards to the loaded editor, which builds the HTML itself.
        /// </summary>
        internal string MethodToHTML()
        {
            return this.MethodEditor.MethodToHTML();
        }

		//GET METHODEDITOR INTERFACE

        internal string ValidateMethod()
        {
            return this.MethodEditor.ValidateMethod();
        }

		internal string ValidateCompleteMethod(string strAllConfigData, string strAllMethodData)
        {
            return this.MethodEditor.ValidateCompleteMethod(strAllConfigData, strAllMethodData);
        }

		// returns the actual data from method editor not the string saved from the constructor
		internal string GetMethodData
        {
			// Asks the editor each time, so it reflects edits made after construction, unlike
			// MethodData.
			get { return this.MethodEditor.GetMethodData(); }
        }
	}
}
