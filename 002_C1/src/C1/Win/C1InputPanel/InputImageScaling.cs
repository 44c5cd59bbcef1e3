#region


#endregion

namespace C1.Win.C1InputPanel {
    #region InputImageScaling

    ///<summary>
    /// Specifies how the image is scaled in an InputImage if it is larger than the given drawing surface.
    ///</summary>
    public enum InputImageScaling {
        ///<summary>
        /// No scaling will be performed. Image will be clipped.
        ///</summary>
        Clip,
        ///<summary>
        /// The image is stretched to fill the drawing surface.
        ///</summary>
        Stretch,
        ///<summary>
        /// The image resized to the size of the available area.
        ///</summary>
        Scale,
        ///<summary>
        /// The image is tiled to fill the available space.
        ///</summary>
        Tile,
        ///<summary>
        /// The image is tiled and stretched to fill the available space.
        ///</summary>
        TileStretch,
        ///<summary>
        /// The image is tiled and stretched horizontally to fill the available space.
        ///</summary>
        TileStretchHorizontal,
        ///<summary>
        /// The image is tiled and stretched vertically to fill the available space.
        ///</summary>
        TileStretchVertical,
    }

    #endregion
}
