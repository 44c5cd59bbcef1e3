/*
 * Displays a run table's HTML in a WebBrowser that fills the window above a Close button.
 */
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
        private string runTableToHTML;

        public frmPreviewHTML()
        {
            webBrowser = new WebBrowser { Name = "webBrowser", Dock = DockStyle.Fill, AllowWebBrowserDrop = false };
            var butClose = new Button { Dock = DockStyle.Bottom, Name = "butClose", Text = "&Close", DialogResult = DialogResult.Cancel };
            Controls.Add(webBrowser);
            // The button is added last, so docking places it at the bottom first and the browser
            // fills the remaining space.
            Controls.Add(butClose);
            CancelButton = butClose;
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
            // Returns the stored string, not the browser's current document.
            get { return runTableToHTML; }
            set
            {
                runTableToHTML = value;
                // Setting DocumentText replaces whatever page was shown before.
                webBrowser.DocumentText = value;
            }
        }
    }
}
