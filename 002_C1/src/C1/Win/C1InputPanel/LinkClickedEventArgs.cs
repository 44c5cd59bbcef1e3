/*
 * Event data for a link click: which mouse buttons were pressed, where, and the link's href and
 * target strings. All of these are fixed at construction and read-only. The location is split into
 * x and y fields on the way in.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;

    public class LinkClickedEventArgs : EventArgs
    {
        private int x;
        private int y;
        private MouseButtons button;
        private string hRef;
        private string target;

        public LinkClickedEventArgs(MouseButtons button, Point location, string hRef, string target)
        {
            this.button = button;
            this.hRef = hRef;
            this.target = target;
            this.x = location.X;
            this.y = location.Y;
        }

        public MouseButtons Button
        {
            get
            {
                return this.button;
            }
        }

        public Point Location
        {
            get
            {
                // A new Point is built from the stored x and y on each read, so changing the
                // returned Point never alters this object.
                return new Point(this.x, this.y);
            }
        }

        public int X
        {
            get
            {
                return this.x;
            }
        }

        public int Y
        {
            get
            {
                return this.y;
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
