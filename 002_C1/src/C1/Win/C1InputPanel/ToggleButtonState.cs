/*
 * Seven toggle button states, from Normal through hot, pressing and pressed to Disabled and
 * PressedDisabled.
 */
#region

using System.Windows.Forms.VisualStyles;

#endregion

namespace C1.Win.C1InputPanel {
    #region Drawing enums

    internal enum ToggleButtonState {
        Normal,
        Hot,
        Pressing,
        Pressed,
        PressedHot,
        Disabled,
        PressedDisabled,
    }

    #endregion
}
