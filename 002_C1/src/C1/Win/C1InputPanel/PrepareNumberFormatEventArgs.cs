/*
 * Event data exposing a NumberFormatInfo that only this assembly can construct. Handlers receive
 * the very instance passed in, so any change they make is made on that object.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;
    using global::System.Globalization;

    public class PrepareNumberFormatEventArgs : EventArgs
    {
        private NumberFormatInfo numberFormat;

        internal PrepareNumberFormatEventArgs(NumberFormatInfo numberFormat)
        {
            this.numberFormat = numberFormat;
        }

        public NumberFormatInfo NumberFormat
        {
            get
            {
                return this.numberFormat;
            }
        }
    }
}
