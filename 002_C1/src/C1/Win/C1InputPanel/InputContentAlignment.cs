#region


#endregion

namespace C1.Win.C1InputPanel {
    #region InputContentAlignment

    ///<summary>
    /// Specifies the alignment of an element's content on the drawing surface.
    ///</summary>
    public enum InputContentAlignment {
        ///<summary>
        /// The alignment is not set.
        ///</summary>
        NotSet,
        ///<summary>
        /// The content is aligned toward the near edge.
        ///</summary>
        Near, 
        ///<summary>
        /// The content is aligned toward the far edge.
        ///</summary>
        Far, 
        ///<summary>
        /// The content is aligned in the middle.
        ///</summary>
        Center,
        ///<summary>
        /// The content is spread across the whole surface.
        ///</summary>
        Spread,
    }

    #endregion
}
