/*
 * Two part lists: menu parts, with split button and split item pieces grouped near the end before
 * Pane, and navigator parts.
 */
#region

using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#endregion

namespace C1.Win.C1InputPanel {
    #region Menu enums

    internal enum MenuStyles {
        ImageCell,
        TextElement,
        TextCell,
        DropDownArrow,
        DropDownElement,
        DockPanel,
        ItemInner,
        ItemImageCell,
        ToggleButtonImageCell,
        ToggleButtonNoImageCell,
        ItemImage,
        ItemTextCell,
        ItemArrowCell,
        ArrowElement,
        ItemSeparator,

        // SPLIT BUTTON
        SplitDockPanel,
        SplitButton,
        SplitDropDown,
        SplitOuter,

        // SPLIT ITEM
        ItemSplitButton,
        ItemSplitDropDown,
        ItemSplitOuter,

        /// <summary>
        /// Values are positional, so Pane is 22; inserting a member earlier shifts it.
        /// </summary>
        Pane
    }

    #endregion

    internal enum NavigatorStyles {
        Button,
        ButtonCenter,
        ButtonLeft,
        ButtonRight,
        Navigator,
        CenterPanel,
    }
}
