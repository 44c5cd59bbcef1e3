/*
 * Event data for a link clicked inside a tooltip: the mouse buttons, href and target strings, all
 * set once by the constructor and read-only. Unlike LinkClickedEventArgs, it holds no location.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;
    using global::System.Windows.Forms;

    public class ToolTipLinkClickedEventArgs : EventArgs
    {
        private MouseButtons button;
        private string hRef;
        private string target;

        public ToolTipLinkClickedEventArgs(MouseButtons button, string hRef, string target)
        {
            this.button = button;
            this.hRef = hRef;
            this.target = target;
        }

        public MouseButtons Button
        {
            get
            {
                return this.button;
            }
        }

        public string HRef
        {
            get
            {
                return this.hRef;
            }
        }

        public string Target
        {
            get
            {
                return this.target;
            }
        }
    }
}
