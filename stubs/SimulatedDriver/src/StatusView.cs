// Stand-in for an instrument driver plug-in, written from its callers in 004: the status view
// (IStatus) and the direct-control module (IDirectControl) of the simulated devices, both
// UserControls that show the status XML they are given.
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CoreMain.InterfaceDefinitions;

namespace SimulatedDriver
{
    public class StatusView : UserControl, IStatus
    {
        private readonly Label lblDeviceStatus = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold) };
        private readonly TextBox txtDetails = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public StatusView()
        {
            Controls.Add(txtDetails);
            Controls.Add(lblDeviceStatus);
        }

        /// <summary>Shows DeviceStatus in the heading and every other element as "Name: value".</summary>
        public void SetStatus(string statusXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            try
            {
                doc.LoadXml(statusXml);
            }
            catch (XmlException)
            {
                lblDeviceStatus.Text = "Unreadable status";
                txtDetails.Text = statusXml;
                return;
            }
            var details = new StringBuilder();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "DeviceStatus")
                    lblDeviceStatus.Text = node.InnerText;
                else if (node.NodeType == XmlNodeType.Element)
                    details.Append(node.Name).Append(": ").AppendLine(node.InnerText);
            }
            txtDetails.Text = details.ToString();
            txtDetails.Select(0, 0);
        }
    }

    public class DirectControlView : StatusView, IDirectControl
    {
        /// <summary>The view only shows the status, so it can always be opened.</summary>
        public bool CanOpen()
        {
            return true;
        }
    }
}
