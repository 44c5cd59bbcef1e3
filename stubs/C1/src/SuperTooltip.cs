// Stand-in for the C1.Win.C1SuperTooltip component, written from the callers in this tree only: a
// plain WinForms ToolTip.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip
{
    public class C1SuperTooltip : Component
    {
        private readonly ToolTip tips = new ToolTip();

        public C1SuperTooltip() { }

        public C1SuperTooltip(IContainer container)
        {
            container?.Add(this);
        }

        public bool IsBalloon
        {
            get { return tips.IsBalloon; }
            set { tips.IsBalloon = value; }
        }

        public void SetToolTip(Control control, string text)
        {
            // Text goes unchanged to a plain ToolTip, so HTML that C1SuperTooltip renders shows as
            // raw markup.
            tips.SetToolTip(control, text);
        }

        public string GetToolTip(Control control)
        {
            return tips.GetToolTip(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tips.Dispose();
            base.Dispose(disposing);
        }
    }
}
