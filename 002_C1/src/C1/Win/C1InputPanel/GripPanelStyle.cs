/*
 * Two grip panel placements; Bottom is 0, so it is the default value.
 */
#region

#endregion

namespace C1.Win.C1InputPanel {
    #region GripPanelStyle

    internal enum GripPanelStyle {
        Bottom = 0,
        Top = 1,
    }

    #endregion
}
