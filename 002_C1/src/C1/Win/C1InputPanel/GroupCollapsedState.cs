/*
 * Two collapsed states, Plus and Minus; Plus is the zero default.
 */
namespace C1.Win.C1InputPanel {
    #region GroupCollapsedState

    internal enum GroupCollapsedState {
        Plus, Minus
    }

    #endregion
}
