using System.Drawing;
using System.Windows.Forms;

namespace CoreMain
{
    /// <summary>
    /// The queue's panel of run-table tabs: a Panel that keeps its scroll position when a child
    /// gets the focus.
    /// </summary>
    public class MyPanel : Panel
    {
        protected override Point ScrollToControl(Control activeControl)
        {
            return DisplayRectangle.Location;
        }
    }
}
