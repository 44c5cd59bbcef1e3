#region

using System;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputNavigatorItems

    ///<summary>
    /// Specifies the buttons available in the Data Navigator.
    ///</summary>
    [Flags]
    public enum InputNavigatorItems {
        ///<summary>
        /// No buttons displayed in the Data Navigator.
        ///</summary>
        None = 0,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for moving the cursor to the first row of data in the data source.
        ///</summary>
        MoveFirstButton = 1,
        ///<summary>
        /// Specifies that the DataNavigator control displays the button for moving the cursor to the previous row of data in the data source.
        ///</summary>
        MovePreviousButton = 2,
        ///<summary>
        /// Specifies that the Data Navigator control displays the current, editable position.
        ///</summary>
        PositionInputBox = 4,
        ///<summary>
        /// Specifies that the Data Navigator control displays the total number of rows in the data source.
        ///</summary>
        CountLabel = 8,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for moving the cursor to the next row of data in the data source.
        ///</summary>
        MoveNextButton = 16,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for moving the cursor to the last row of data in the data source.
        ///</summary>
        MoveLastButton = 32,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for adding a data row.
        ///</summary>
        AddNewButton = 64,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for deleting a data row.
        ///</summary>
        DeleteButton = 128,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for commiting item into table.
        ///</summary>
        ApplyButton = 256,
        ///<summary>
        /// Specifies that the Data Navigator control displays the button for roll backing item into table.
        ///</summary>
        CancelButton = 512,
        ///<summary>
        /// Specifies that the Data Navigator control displays all buttons.
        ///</summary>
        All = MoveFirstButton | MovePreviousButton | PositionInputBox | CountLabel | MoveNextButton | MoveLastButton | AddNewButton | DeleteButton | ApplyButton | CancelButton,
    }

    #endregion
}
