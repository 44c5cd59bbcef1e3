/*
 * Seven image cell looks: Normal, then pressed variants that are hot, plain or disabled, each in a
 * with-image and a no-image form.
 */
#region

using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputImage

    internal enum ImageCellStyle {
        Normal,
        PressedHotImage,
        PressedImage,
        PressedDisabledImage,
        PressedHotNoImage,
        PressedNoImage,
        PressedDisabledNoImage
    }

    #endregion
}
