#region

using System;
using System.ComponentModel;
using System.Drawing.Design;

#endregion

namespace C1.Win.C1InputPanel {
    #region InputImageAlignment

    ///<summary>
    /// Specifies the alignment of image in an InputImage.
    ///</summary>
#if !WINFX
    [Editor("C1.Win.C1InputPanel.Design.ImageAlignmentEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(UITypeEditor))]
#endif
    public enum InputImageAlignment {
        ///<summary>
        /// Image is aligned to the top-left corner.
        ///</summary>
        TopLeft,
        ///<summary>
        /// Image is aligned in the top side in the center.
        ///</summary>
        TopCenter,
        ///<summary>
        /// Image is aligned to the top-right corner.
        ///</summary>
        TopRight,
        ///<summary>
        /// Image is aligned in the left side in the middle.
        ///</summary>
        MiddleLeft,
        ///<summary>
        /// Image is aligned in the center.
        ///</summary>
        MiddleCenter,
        ///<summary>
        /// Image is aligned in the right side in the middle.
        ///</summary>
        MiddleRight,
        ///<summary>
        /// Image is aligned to the bottom-left corner.
        ///</summary>
        BottomLeft,
        ///<summary>
        /// Image is aligned in the bottom side in the center.
        ///</summary>
        BottomCenter,
        ///<summary>
        /// Image is aligned to the bottom-right corner.
        ///</summary>
        BottomRight,
    }

    #endregion
}
