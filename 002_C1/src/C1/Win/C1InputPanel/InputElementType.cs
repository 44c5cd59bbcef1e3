#region


#endregion

namespace C1.Win.C1InputPanel {
    #region InputElementType

    ///<summary>
    /// Specifies the part of an input component.
    ///</summary>
    public enum InputElementType {
        ///<summary>
        /// The content element.
        ///</summary>
        ContentElement,
        ///<summary>
        /// The element that shows the tool tip.
        ///</summary>
        ToolTippedElement,
        ///<summary>
        /// The whole component.
        ///</summary>
        WholeComponent,
    }

    #endregion
}
