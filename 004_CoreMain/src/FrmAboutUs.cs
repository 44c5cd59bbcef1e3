using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BusinessLayer;

namespace CoreMain
{
    /// <summary>
    /// Shows the program's name and version and the installed drivers with their versions.
    /// </summary>
    public class FrmAboutUs : Form
    {
        public FrmAboutUs()
        {
            var lblTitle = new Label
            {
                AutoSize = true,
                Location = new Point(12, 12),
                Font = new Font(Font, FontStyle.Bold),
                Text = FormFactory.PrjName + " " + Assembly.GetExecutingAssembly().GetName().Version
            };
            var txtDrivers = new TextBox
            {
                Location = new Point(12, 40),
                Size = new Size(360, 110),
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Text = "Installed drivers:" + Environment.NewLine + GeneralFunctions.GetAllDriverNameAndVersion()
            };
            var btnOk = new Button { Location = new Point(297, 160), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { lblTitle, txtDrivers, btnOk });
            AcceptButton = btnOk;
            ClientSize = new Size(384, 197);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmAboutUs";
            Text = "About " + FormFactory.PrjName;
        }
    }
}
