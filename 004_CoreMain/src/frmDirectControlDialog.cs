using System.Drawing;
using System.Windows.Forms;
using CoreMain.InterfaceDefinitions;

namespace CoreMain
{
    /// <summary>
    /// Hosts a device's direct-control module (a UserControl implementing IDirectControl) for one
    /// controller. The main window's status timer passes the controller's status to
    /// TheIDirectControl while the dialog is open.
    /// </summary>
    public class frmDirectControlDialog : Form
    {
        private IDirectControl theIDirectControl;

        public frmDirectControlDialog()
        {
            Name = "frmDirectControlDialog";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 200);
        }

        /// <summary>The module shown; it must be a UserControl.</summary>
        public IDirectControl TheIDirectControl
        {
            get { return theIDirectControl; }
            set
            {
                theIDirectControl = value;
                Controls.Clear();
                var control = value as Control;
                if (control == null) return;
                control.Location = new Point(0, 0);
                ClientSize = control.Size;
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }

        /// <summary>The controller whose status the module receives.</summary>
        public IController TheIController { get; set; }
    }
}
