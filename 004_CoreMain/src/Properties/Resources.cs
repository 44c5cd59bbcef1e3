/*
 * Supplies the main program's name and a set of named bitmaps through static properties that build
 * their value anew on each get.
 */
using System.Drawing;

namespace CoreMain.Properties
{
    /// <summary>
    /// The program's own strings and images. The art is a blank placeholder: every image is a
    /// new 1x1 bitmap.
    /// </summary>
    internal static class Resources
    {
        internal static string AppName
        {
            get { return "Instrument Control"; }
        }

        /// <summary>
        /// Each read returns a different Bitmap, so two reads never give the same object, and each
        /// one belongs to the caller.
        /// </summary>
        internal static Bitmap _new { get { return Blank(); } }
        internal static Bitmap no { get { return Blank(); } }
        internal static Bitmap save { get { return Blank(); } }
        internal static Bitmap save_as { get { return Blank(); } }
        internal static Bitmap _0781 { get { return Blank(); } }
        internal static Bitmap _0871 { get { return Blank(); } }
        internal static Bitmap _1431 { get { return Blank(); } }
        internal static Bitmap _1501 { get { return Blank(); } }
        internal static Bitmap _1611 { get { return Blank(); } }
        internal static Bitmap _253 { get { return Blank(); } }
        internal static Bitmap _360 { get { return Blank(); } }
        internal static Bitmap _375 { get { return Blank(); } }
        internal static Bitmap _4141 { get { return Blank(); } }
        internal static Bitmap _4151 { get { return Blank(); } }

        private static Bitmap Blank()
        {
            // A 1x1 Bitmap made this way has the default 32-bit ARGB pixel format.
            return new Bitmap(1, 1);
        }
    }
}
