/*
 * Event data for a context menu about to appear. The constructor's x and y are kept as one Point,
 * and X and Y read back its parts. Handled is the only member a handler can change, and it starts
 * false.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;
    using global::System.Drawing;

    public class ContextMenuShowingEventArgs : EventArgs
    {
        private Point location;
        private bool handled;

        public ContextMenuShowingEventArgs(int x, int y)
        {
            this.location = new Point(x, y);
        }

        public Point Location
        {
            get
            {
                return this.location;
            }
        }

        public int X
        {
            get
            {
                return this.location.X;
            }
        }

        public int Y
        {
            get
            {
                return this.location.Y;
            }
        }

        public bool Handled
        {
            get
            {
                return this.handled;
            }
            set
            {
                this.handled = value;
            }
        }
    }
}
