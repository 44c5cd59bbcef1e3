/*
 * Three button kinds, with Primary first and so the zero default.
 */
namespace C1.Win.C1InputPanel {
    #region ButtonKind

    internal enum ButtonKind {
        Primary,
        Secondary,
        Tertiary,
    }

    #endregion
}
