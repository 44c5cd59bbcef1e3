/*
 * State enums for scroll bar arrows, buttons, thumb, track and gripper, plus a list of scroll bar
 * parts by direction.
 */
#region

using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#endregion

namespace C1.Win.C1InputPanel {
    #region Drawing

    #region Drawing enums

    /// <summary>
    /// Each state pairs an arrow end, UpLeft or DownRight, with Normal or Disabled.
    /// </summary>
    internal enum ScrollBarArrowState {
        UpLeftNormal,
        UpLeftDisabled,
        DownRightNormal,
        DownRightDisabled
    }

    /// <summary>
    /// Button and thumb states have the same five members, keeping Hot apart from ScrollBarHot.
    /// </summary>
    internal enum ScrollBarButtonState {
        Normal,
        Hot,
        ScrollBarHot,
        Pressed,
        Disabled
    }

    internal enum ScrollBarThumbState {
        Normal,
        Hot,
        ScrollBarHot,
        Pressed,
        Disabled
    }

    internal enum ScrollBarTrackState {
        Normal,
        Pressed
    }

    internal enum ScrollBarGripperState {
        Normal,
        ThumbHot,
        ScrollBarHot,
        Pressed
    }

    #endregion

    internal enum ScrollBarStyles {
        ArrowLeft,
        ArrowRight,
        ArrowUp,
        ArrowDown,
        HScrollButton,
        VScrollButton,
        HScrollPage,
        VScrollPage,
        HScrollThumb,
        VScrollThumb
    }
    #endregion
}
