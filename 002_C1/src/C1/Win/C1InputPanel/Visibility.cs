#region


#endregion

namespace C1.Win.C1InputPanel {
    #region InputVisibility

    ///<summary>
    /// Specifies the element visibility in input panel.
    ///</summary>
    public enum Visibility {
        ///<summary>
        /// HTML element is visible.
        ///</summary>
        Visible,
        ///<summary>
        /// HTML element is hidden.
        ///</summary>
        Hidden,
        ///<summary>
        /// HTML element is collapsed.
        ///</summary>
        Collapsed
    }

    #endregion
}
