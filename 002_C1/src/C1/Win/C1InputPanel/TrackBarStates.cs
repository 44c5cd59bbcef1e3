/*
 * Track bar part names for both orientations, plus button and thumb states.
 */
#region

using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputTrackBar element drawing

    internal enum TrackBarStyles {
        MinusButton,
        PlusButton,
        HorizontalBar,
        HorizontalDockPanel,
        HorizontalSlider,
        HorizontalThumb,
        VerticalBar,
        VerticalDockPanel,
        VerticalSlider,
        VerticalThumb
    }

    /// <summary>
    /// Prev and Next each take Normal, Hot, Pressed and Disabled, so Next members start at 4.
    /// </summary>
    internal enum SliderButtonState {
        PrevNormal,
        PrevHot,
        PrevPressed,
        PrevDisabled,
        NextNormal,
        NextHot,
        NextPressed,
        NextDisabled
    }

    /// <summary>
    /// Thumb states pair a placement, TopLeft, BottomRight or Both, with Normal, Hot or Pressed,
    /// giving nine members.
    /// </summary>
    internal enum SliderThumbState {
        TopLeftNormal,
        TopLeftHot,
        TopLeftPressed,
        BottomRightNormal,
        BottomRightHot,
        BottomRightPressed,
        BothNormal,
        BothHot,
        BothPressed
    }

    #endregion
}
