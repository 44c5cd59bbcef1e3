/*
 * State sets for a split button's main part, drop-down part and outer area, each numbered from
 * zero.
 */
#region

using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region DropPanelStyle
    #region Drawing enums

    internal enum SplitButtonState {
        Hot = 0,
        LightHot,
        Pressed,
    }

    internal enum SplitDropDownState {
        Hot = 0,
        Pressed,
        Releasing,
    }

    internal enum SplitOuterState {
        Normal = 0,
        LightHot,
        Disabled,
        HotMenu,
    }

    #endregion
    #endregion
}
