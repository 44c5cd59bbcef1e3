namespace Brushes.Framework
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// An element that exposes a name.
    /// </summary>
    internal interface INamedElement
    {
        string Name { get; }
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
        Control HostControl { get; }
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
