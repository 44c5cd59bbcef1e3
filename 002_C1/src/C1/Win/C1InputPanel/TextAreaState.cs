/*
 * Text area states, with Normal pinned at 0, then Active and Disabled.
 */
#region


#endregion

namespace C1.Win.C1InputPanel {
    #region NavigatorItemsDrawing

    #region Drawing enums

    internal enum TextAreaState {
        // TextAreaStyles
        Normal = 0,
        Active,
        Disabled,
    }

    #endregion

    #endregion
}
