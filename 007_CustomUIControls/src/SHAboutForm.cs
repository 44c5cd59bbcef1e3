/*
 * Builds the About dialog entirely in the constructor: a bold title, a read-only scrolling list of
 * drivers under a fixed heading, and an OK button, all in a fixed-size dialog centred on its
 * owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomUIControls
{
    /// <summary>
    /// The programs' About box: the program's name and version (of the assembly of the derived
    /// form) and the installed drivers with their versions.
    /// </summary>
    public class SHAboutForm : Form
    {
        public SHAboutForm(string appName, string driverNamesAndVersions)
        {
            // GetType() gives the runtime type, so a form derived in another assembly shows that
            // assembly's version, not this library's.
            var lblTitle = new Label
            {
                AutoSize = true,
                Location = new Point(12, 12),
                Font = new Font(Font, FontStyle.Bold),
                Text = appName + " " + GetType().Assembly.GetName().Version
            };
            var txtDrivers = new TextBox
            {
                Location = new Point(12, 40),
                Size = new Size(360, 110),
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Text = "Installed drivers:" + Environment.NewLine + driverNamesAndVersions
            };
            var btnOk = new Button { Location = new Point(297, 160), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { lblTitle, txtDrivers, btnOk });
            // AcceptButton lets Enter press OK, and OK's DialogResult closes the dialog when it is
            // shown modally.
            AcceptButton = btnOk;
            ClientSize = new Size(384, 197);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + appName;
        }
    }
}
