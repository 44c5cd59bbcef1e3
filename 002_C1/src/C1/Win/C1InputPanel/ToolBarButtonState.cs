/*
 * Sixteen toolbar button states pinned 0 to 15: four positions (single, first, last, middle) times
 * four looks, so a value is position times four plus look; MiddleHot is 3*4+1 = 13.
 */
#region

using System.Windows.Forms;
using Brushes.Framework;

#endregion

namespace C1.Win.C1InputPanel {
    #region ToolBarButtonState

    internal enum ToolBarButtonState {
        SingleNormal = 0,
        SingleHot = 1,
        SinglePressed = 2,
        SingleDisabled = 3,
        FirstNormal = 4,
        FirstHot = 5,
        FirstPressed = 6,
        FirstDisabled = 7,
        LastNormal = 8,
        LastHot = 9,
        LastPressed = 10,
        LastDisabled = 11,
        MiddleNormal = 12,
        MiddleHot = 13,
        MiddlePressed = 14,
        MiddleDisabled = 15,
    }

    #endregion
}
