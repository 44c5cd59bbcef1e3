/*
 * Event data pairing the InputNavigatorButton involved with the Exception passed in, and both are
 * read-only after construction. Handled starts false and is the only value a handler can change.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;

    public class InputNavigatorErrorEventArgs : EventArgs
    {
        private InputNavigatorButton button;
        /// <summary>
        /// Stored as given, and nothing here checks it for null.
        /// </summary>
        private Exception exception;
        private bool handled;

        public InputNavigatorErrorEventArgs(InputNavigatorButton button, Exception exception)
        {
            this.button = button;
            this.exception = exception;
        }

        public InputNavigatorButton Button
        {
            get
            {
                return this.button;
            }
        }

        public Exception Exception
        {
            get
            {
                return this.exception;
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
