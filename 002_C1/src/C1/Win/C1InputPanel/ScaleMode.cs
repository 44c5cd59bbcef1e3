/*
 * Three scale modes: Standard, the zero default, then Stretched and Fitted.
 */
namespace C1.Win.C1InputPanel {
    #region ScaleMode

    internal enum ScaleMode {
        Standard,
        Stretched,
        Fitted,
    }

    #endregion
}
