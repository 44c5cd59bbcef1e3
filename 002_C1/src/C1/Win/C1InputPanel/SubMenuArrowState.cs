/*
 * Two submenu arrow states, Normal as the zero default, then Disabled.
 */
#region


#endregion

namespace C1.Win.C1InputPanel {
    #region InputSplitButton

    internal enum SubMenuArrowState {
        Normal,

        Disabled,
    }

    #endregion
}
