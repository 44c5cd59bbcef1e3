#region

using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputDateFormat

    ///<summary>
    /// Specifies the date formats in a InputDatePicker.
    ///</summary>
    public enum InputDateFormat {
        ///<summary>
        /// Use short date format for input panel.
        ///</summary>
        ShortDate,
        ///<summary>
        /// Use long date format for input panel.
        ///</summary>
        LongDate,
        ///<summary>
        /// Use month day date format for input panel.
        ///</summary>
        MonthDay,
        ///<summary>
        /// Use year month format for input panel.
        ///</summary>
        YearMonth,
        ///<summary>
        /// Use custom date format (CustomDateFormat) for input panel.
        ///</summary>
        Custom,
    }

    #endregion
}
