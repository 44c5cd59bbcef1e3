/*
 * Event data exposing a DateTimeFormatInfo. The constructor is internal, so only this assembly
 * creates it. The getter returns the same instance it was given, so a handler works on that
 * object.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;
    using global::System.Globalization;

    public class PrepareDateTimeFormatEventArgs : EventArgs
    {
        private DateTimeFormatInfo dateTimeFormat;

        internal PrepareDateTimeFormatEventArgs(DateTimeFormatInfo dateTimeFormat)
        {
            this.dateTimeFormat = dateTimeFormat;
        }

        public DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                return this.dateTimeFormat;
            }
        }
    }
}
