/*
 * Three methods through which an implementer reports an image's size, alignment and scaling to
 * callers.
 */
#region

using System.Drawing;

#endregion

namespace C1.Win.C1InputPanel {
    #region IImageLayoutProvider

    internal interface IImageLayoutProvider {
        #region Methods

        Size ImageSize();
        InputImageAlignment ImageAlignment();
        InputImageScaling ImageScaling();

        #endregion
    }

    #endregion
}
