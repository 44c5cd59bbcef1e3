/*
 * Event data for a spin button press, carrying a signed delta fixed at construction. It also has a
 * Handled flag that starts false and is the only value a handler may change.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;

    public class SpinButtonClickEventArgs : EventArgs
    {
        private int delta;
        private bool handled;

        public SpinButtonClickEventArgs(int delta)
        {
            this.delta = delta;
        }

        public int Delta
        {
            get
            {
                return this.delta;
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
