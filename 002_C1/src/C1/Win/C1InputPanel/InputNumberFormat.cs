#region

using System;
using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputNumberFormat

    ///<summary>
    /// Specifies numeric format in the numeric box.
    ///</summary>
    public enum InputNumberFormat {
        ///<summary>
        /// Culture's system currency format.
        ///</summary>
        Currency,
        ///<summary>
        /// Decimal format. Number in format "d".
        ///</summary>
        Decimal,
        ///<summary>
        /// Scientific formal. Number in format "e".
        ///</summary>
        Scientific,
        ///<summary>
        /// Fixed point format. Number in format "f".
        ///</summary>
        FixedPoint,
        ///<summary>
        /// General format. Number in format "g".
        ///</summary>
        General,
        ///<summary>
        /// Culture's system number format. Number in format "n".
        ///</summary>
        Number,
        ///<summary>
        /// Culture's system percent format. Number in format "p". 
        ///</summary>
        Percent,
        ///<summary>
        /// Hexadecimal format. Number in format "x".
        ///</summary>
        Hexadecimal,
        ///<summary>
        /// Custom format.
        ///</summary>
        Custom,
    }

    #endregion
}
