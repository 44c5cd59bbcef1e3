#region


#endregion

namespace C1.Win.C1InputPanel {
    #region VisualStyle

    ///<summary>
    /// Specifies the visual style for InputPanel.
    ///</summary>
    public enum VisualStyle {
        ///<summary>
        /// System visual style depending on OS theme.
        ///</summary>
        System,

        ///<summary>
        /// Office 2007 Black style.
        ///</summary>
        Office2007Black,

        ///<summary>
        /// Office 2007 Blue style.
        ///</summary>
        Office2007Blue,

        ///<summary>
        /// Office 2007 Silver style.
        ///</summary>
        Office2007Silver,

        ///<summary>
        /// Office 2010 Black style.
        ///</summary>
        Office2010Black,

        ///<summary>
        /// Office 2010 Blue style.
        ///</summary>
        Office2010Blue,

        ///<summary>
        /// Office 2010 Silver style.
        ///</summary>
        Office2010Silver,

        ///<summary>
        /// Windows 7 style.
        ///</summary>
        Windows7
    }

    #endregion
}
