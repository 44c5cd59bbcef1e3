#region

using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Brushes.Framework;
#if WINFX
using ContentAlignment = System.Windows.ContentAlignment;
#endif

#endregion

namespace C1.Win.C1InputPanel {
    #region NavigatorItemsDrawing

    internal enum DropDownArrowState {
        Normal,
        HotPressed,
        Disabled,
        ComboBoxHotPressed,
    }

    internal enum DatePickerDropDownArrowState {
        Normal,
        HotPressed,
        Disabled,
    }

    internal enum MonthYearButtonState {
        Prev,
        PrevHot,
        Next,
        NextHot
    }

    internal enum DayCellState {
        Focused,
        Hot,
        HotSelected,
        Selected,
        Today,
    }

    #endregion
}
