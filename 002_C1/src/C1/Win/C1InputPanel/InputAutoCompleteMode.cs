#region


#endregion

namespace C1.Win.C1InputPanel {
    #region InputAutoCompleteMode

    ///<summary>
    /// Specifies the modes of auto-complete for a text-box.
    ///</summary>
    public enum InputAutoCompleteMode {
        ///<summary>
        /// No auto-complete.
        ///</summary>
        None,

        ///<summary>
        /// Shows suggestions when the text is changed. 
        /// Until, user makes choice the text will be not changed.
        ///</summary>
        Suggest,

        ///<summary>
        /// Suggests a possible completion and select the added part.
        /// Suggestion will be changed while user typing.
        ///</summary>
        Append,
    }

    #endregion
}
