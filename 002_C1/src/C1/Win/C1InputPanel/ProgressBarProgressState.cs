/*
 * Two progress bar states, Normal as the zero default, then Disabled.
 */
namespace C1.Win.C1InputPanel {
    #region Drawing enums

    internal enum ProgressBarProgressState {
        Normal,
        Disabled,
    }

    #endregion
}
