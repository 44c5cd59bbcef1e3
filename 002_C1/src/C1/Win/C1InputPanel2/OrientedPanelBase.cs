using System;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// A hit-testable horizontal stack. CloseMenu only calls RefreshState, and a click marks the
    /// stack hovered.
    /// </summary>
    internal abstract class OrientedPanelBase : OrientedStack
    {
        protected abstract void RefreshState();

        internal OrientedPanelBase()
        {
            base.SetHitTestable(true);
            base.Orientation = System.Windows.Forms.Orientation.Horizontal;
        }

        internal virtual void CloseMenu()
        {
            RefreshState();
        }

        public override void OnClick(System.EventArgs e)
        {
            base.SetHovered(true);
        }
    }
}
