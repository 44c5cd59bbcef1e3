#region

using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputComboBoxStyle

    ///<summary>
    /// Specifies the style of a combo-box.
    ///</summary>
    public enum InputComboBoxStyle {
        ///<summary>
        /// Specifies a simple combo-box style where an edit control is shown with an always displayed list. 
        /// Users can select an item from the list or can type their selection.
        ///</summary>
        DropDown,

        ///<summary>
        ///Specifies a drop-down combo-box list style where an edit control is shown with 
        ///an associated drop-down list that must be closed before a user can select an item. Users cannot directly edit text.
        ///</summary>
        DropDownList
    }

    #endregion
}
