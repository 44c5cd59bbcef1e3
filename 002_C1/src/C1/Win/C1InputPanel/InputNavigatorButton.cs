namespace C1.Win.C1InputPanel {
    #region InputNavigatorButton

    ///<summary>
    /// Specifies a button of the Data Navigator.
    ///</summary>
    public enum InputNavigatorButton {
        ///<summary>
        /// The button that moves to the first row.
        ///</summary>
        MoveFirst,
        ///<summary>
        /// The button that moves to the previous row.
        ///</summary>
        MovePrevious,
        ///<summary>
        /// The button that moves to the next row.
        ///</summary>
        MoveNext,
        ///<summary>
        /// The button that moves to the last row.
        ///</summary>
        MoveLast,
        ///<summary>
        /// The button that adds a row.
        ///</summary>
        AddNew,
        ///<summary>
        /// The button that deletes a row.
        ///</summary>
        Delete,
        ///<summary>
        /// The button that edits a row.
        ///</summary>
        Edit,
        ///<summary>
        /// The button that applies changes.
        ///</summary>
        Apply,
        ///<summary>
        /// The button that cancels changes.
        ///</summary>
        Cancel,
        ///<summary>
        /// The button that saves data.
        ///</summary>
        Save,
        ///<summary>
        /// The button that reloads data.
        ///</summary>
        Reload,
    }

    #endregion
}
