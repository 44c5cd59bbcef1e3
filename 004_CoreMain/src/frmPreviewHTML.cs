using System.Drawing;
using System.Windows.Forms;

namespace CoreMain
{
    /// <summary>
    /// Shows the HTML of a run table (RunTableToHTML) in a browser control.
    /// </summary>
    public class frmPreviewHTML : Form
    {
        private readonly WebBrowser webBrowser;

        public frmPreviewHTML()
        {
            webBrowser = new WebBrowser { Name = "webBrowser", Dock = DockStyle.Fill, AllowWebBrowserDrop = false };
            Controls.Add(webBrowser);
            ClientSize = new Size(800, 600);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmPreviewHTML";
            Text = "Preview Runtable";
        }

        /// <summary>The HTML shown.</summary>
        public string RunTableToHTML
        {
            get { return webBrowser.DocumentText; }
            set { webBrowser.DocumentText = value; }
        }
    }
}
