/*
 * Displays an HTML string: setting MethodToHTML stores it and gives it to the browser to render,
 * and the getter returns the stored string.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MethodEditor
{
    /// <summary>
    /// Shows the method as HTML (built by frmMethodEditor from each device's MethodToHTML) in a
    /// web browser control.
    /// </summary>
    public class frmPreviewHTML : MethodEditor.Controls.SHForms
    {
        private readonly WebBrowser webBrowser;
        private string methodToHTML = string.Empty;

        public frmPreviewHTML()
        {
            webBrowser = new WebBrowser { Dock = DockStyle.Fill, Name = "webBrowser" };
            // Its Cancel result, also registered as CancelButton, lets the button or Escape end a
            // modal showing.
            var butClose = new Button { Dock = DockStyle.Bottom, Name = "butClose", Text = "&Close", DialogResult = DialogResult.Cancel };
            // The browser is added before the button, so the button takes the bottom strip and the
            // browser fills the rest.
            Controls.Add(webBrowser);
            Controls.Add(butClose);
            CancelButton = butClose;
            ClientSize = new Size(700, 600);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmPreview";
            Text = "Preview";
        }

        /// <summary>The HTML shown.</summary>
        public string MethodToHTML
        {
            get { return methodToHTML; }
            set
            {
                methodToHTML = value;
                webBrowser.DocumentText = value;
            }
        }
    }
}
