using System;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// A hit-testable horizontal stack. PerformClick only calls RefreshState, and activation by the
    /// mouse marks the stack hovered.
    /// </summary>
    internal abstract class OrientedPanelBase : OrientedStack
    {
        protected abstract void RefreshState();

        internal OrientedPanelBase()
        {
            base.SetHitTestable(true);
            base.Orientation = System.Windows.Forms.Orientation.Horizontal;
        }

        internal virtual void PerformClick()
        {
            RefreshState();
        }

        public override void OnActivated(System.EventArgs e)
        {
            base.SetHovered(true);
        }
    }
}
