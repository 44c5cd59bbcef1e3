/*
 * Event data naming the InputNavigatorButton that was clicked, which is fixed at construction. It
 * also carries a Handled flag that starts false and is the only value a handler can set.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;

    public class InputNavigatorClickEventArgs : EventArgs
    {
        private InputNavigatorButton button;
        private bool handled;
        
        public InputNavigatorClickEventArgs(InputNavigatorButton button)
        {
            this.button = button;
        }

        public InputNavigatorButton Button
        {
            get
            {
                return this.button;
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
