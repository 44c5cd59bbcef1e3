#region

using System.Drawing;
using System.Drawing.Drawing2D;
#if WINFX
using ContentAlignment = System.Windows.ContentAlignment;
#else
using System.Windows.Forms;

#endif

#endregion

namespace C1.Win.C1InputPanel {
    #region InputThemeBrush

    internal enum InputThemeBrush {
        ComboBoxOption,
        DefaultInner,
        DefaultOuter,
        Disabled,
        GroupHeader,
        MenuGroupHeader,
        InputPanel,
        InputSeparator,
        TextArea,
        TextAreaDisabled,
        TextAreaHot,
    }

    #endregion
}
