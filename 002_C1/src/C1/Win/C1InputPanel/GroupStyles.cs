/*
 * Names group style parts; CollapseCell is 0 and each later member counts up, ending with TextCell
 * at 5.
 */
#region

using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace C1.Win.C1InputPanel {
    #region Style

    internal enum GroupStyles {
        // Group
        CollapseCell = 0,
        GroupHeader,
        ImageCell,
        ImageCellCollapsible,
        MenuGroupHeader,
        TextCell
    }

    #endregion
}
