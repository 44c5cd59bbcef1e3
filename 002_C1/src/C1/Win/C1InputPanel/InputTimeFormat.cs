#region

using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputTimeFormat

    ///<summary>
    /// Specifies the time formats in a InputDatePicker.
    ///</summary>
    public enum InputTimeFormat {
        ///<summary>
        /// Use short time format for input panel.
        ///</summary>
        ShortTime,
        ///<summary>
        /// Use long time format for input panel.
        ///</summary>
        LongTime,
        ///<summary>
        /// Use custom time format (CustomTimeFormat) for input panel.
        ///</summary>
        Custom
    }

    #endregion
}
