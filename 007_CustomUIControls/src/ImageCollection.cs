using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;

namespace CustomUIControls
{
    /// <summary>
    /// The shared icons, images and strings of the suite. The art is a blank placeholder made in
    /// code: every icon is a 1x1 transparent icon and every image a 1x1 transparent bitmap. Each
    /// read gives a new object, as a resource lookup does.
    /// </summary>
    public static class ImageCollection
    {
        private static readonly ImageResourceManager resourceManager = new ImageResourceManager();

        /// <summary>
        /// Gives the images by name ("preview", "_new", "new", "Active", ...) and the strings; an
        /// unknown name gives null.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return resourceManager; }
        }

        public static CultureInfo Culture { get; set; }

        public static Icon Question { get { return BlankIcon(); } }
        public static Icon Error { get { return BlankIcon(); } }
        public static Icon Exclamation { get { return BlankIcon(); } }
        public static Icon Stop { get { return BlankIcon(); } }
        public static Icon Information { get { return BlankIcon(); } }

        public static Bitmap Active { get { return BlankImage(); } }
        public static Bitmap Back { get { return BlankImage(); } }
        public static Bitmap Back_Disable { get { return BlankImage(); } }
        public static Bitmap _035 { get { return BlankImage(); } }
        public static Bitmap _221 { get { return BlankImage(); } }

        public static string frmRunTable_NewState_Untitled_runtable
        {
            get { return resourceManager.GetString("frmRunTable_NewState_Untitled_runtable"); }
        }

        internal static Bitmap BlankImage()
        {
            return new Bitmap(1, 1);
        }

        /// <summary>
        /// A 1x1 icon: the icon header, one directory entry and a 32-bit bitmap with its mask.
        /// </summary>
        internal static Icon BlankIcon()
        {
            var data = new MemoryStream();
            var writer = new BinaryWriter(data);
            writer.Write((short)0);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write((byte)1);
            writer.Write((byte)1);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(48);
            writer.Write(22);
            writer.Write(40);
            writer.Write(1);
            writer.Write(2);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(0);
            writer.Write(8);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Flush();
            data.Position = 0;
            return new Icon(data);
        }

        private sealed class ImageResourceManager : ResourceManager
        {
            private static readonly string[] imageNames = { "preview", "_new", "new", "Active", "Back", "Back_Disable", "_035", "_221" };

            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                if (Array.IndexOf(imageNames, name) >= 0) return BlankImage();
                if (name == "Question" || name == "Error" || name == "Exclamation" || name == "Stop" || name == "Information") return BlankIcon();
                return GetString(name, culture);
            }

            public override string GetString(string name)
            {
                return GetString(name, null);
            }

            public override string GetString(string name, CultureInfo culture)
            {
                return name == "frmRunTable_NewState_Untitled_runtable" ? "Untitled runtable" : null;
            }
        }
    }
}
