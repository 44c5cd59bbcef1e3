namespace Brushes.Framework
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// An element that exposes a name.
    /// </summary>
    internal interface INamedElement
    {
        string Name();
    }

    internal enum Placement : byte
    {
        Auto,
        Top,
        Bottom,
        Left,
        Right,
        Center
    }

    /// <summary>
    /// Also used for alignment values: TableElement stores Dashed in VerticalAlign and reads Solid
    /// and None from HorizontalAlign as defaults.
    /// </summary>
    internal enum BorderStyle2 : byte
    {
        None,
        Solid,
        Dotted,
        Dashed,
        Double
    }

    internal delegate void LayoutEventHandler(object sender, PopupEventArgs e);

    internal enum ScrollMode
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    internal enum ResizeMode : byte
    {
        None,
        Auto,
        Fixed
    }

    /// <summary>
    /// Flags: Underline and Strikeout can be combined, and findFirstBottom tests each bit
    /// separately.
    /// </summary>
    [Flags]
    internal enum TextEffects : byte
    {
        None = 0,
        Underline = 1,
        Strikeout = 2
    }

    internal enum ItemState
    {
        Normal,
        Hover,
        Pressed,
        Focused,
        Selected,
        Disabled,
        Checked
    }

    internal enum Alignment2
    {
        Default,
        Left,
        Center,
        Right
    }

    internal enum ViewMode
    {
        Default,
        Compact,
        Expanded,
        Preview,
        Print,
        Edit
    }

    internal delegate void ItemEventHandler(object sender, HintChangedEventArgs e);

    /// <summary>
    /// An object that hosts a control.
    /// </summary>
    internal interface IControlHost
    {
        Control HostControl();
        void Invalidate();
    }

    internal interface IFlagged
    {
        bool IsFlagged();
    }

    /// <summary>
    /// Mutable struct with internal fields; copies do not share changes.
    /// </summary>
    internal struct GridPosition
    {
        internal int Row;
        internal int Column;
    }
}

namespace Brushes.Framework
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Where an image sits in its bounds (TextStyle.AlignRectangle). The first nine follow the
    /// order of InputImageAlignment; TopLeft and MiddleCenter are other names for LeftTop and
    /// CenterCenter.
    /// </summary>
    internal enum ImageAlignment
    {
        LeftTop,
        CenterTop,
        RightTop,
        LeftCenter,
        CenterCenter,
        RightCenter,
        LeftBottom,
        CenterBottom,
        RightBottom,
        TopLeft = LeftTop,
        MiddleCenter = CenterCenter
    }

    /// <summary>
    /// How an image fills its bounds (TextStyle.DrawImage). The first seven values are cast from
    /// InputImageScaling.
    /// </summary>
    internal enum ImageLayout2
    {
        Clip,
        Stretch,
        Scale,
        Tile,
        Slice,
        SliceHorizontal,
        SliceVertical,
        TileHorizontal,
        TileVertical,
        Zoom,
        None
    }

    /// <summary>
    /// Data of a link clicked in a hint popup.
    /// </summary>
    internal class HintChangedEventArgs : EventArgs
    {
        private MouseButtons button;
        private string target;
        private string text;

        public HintChangedEventArgs(MouseButtons button, string target, string text)
        {
            this.button = button;
            this.target = target;
            this.text = text;
        }

        public MouseButtons Button
        {
            get { return this.button; }
        }

        public string Target
        {
            get { return this.target; }
        }

        public string Text
        {
            get { return this.text; }
        }
    }
}
