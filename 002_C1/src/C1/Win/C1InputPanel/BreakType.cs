#region Imports
#endregion

namespace C1.Win.C1InputPanel
{
    #region Enums

    /// <summary>
    /// Specifies that a group of controls should display on a new row, in a new column, or in a new group.
    /// </summary>
    public enum BreakType
    {
        /// <summary>
        /// No breaking.
        /// </summary>
        None,
        /// <summary>
        /// Place controls in a new row.
        /// </summary>
        Row,
        /// <summary>
        /// Place controls in a new column.
        /// </summary>
        Column,
        /// <summary>
        /// Place controls in a new groups, and repeat the process until they fit into columns with even heights.
        /// </summary>
        Group
    }

    #endregion
}
