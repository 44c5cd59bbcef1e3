namespace C1.Win.C1InputPanel {
    #region InputImageLayout

    ///<summary>
    /// Specifies the layout of an image on the drawing surface.
    ///</summary>
    public enum InputImageLayout {
        ///<summary>
        /// No special layout is applied.
        ///</summary>
        None,
        ///<summary>
        /// The image is tiled.
        ///</summary>
        Tile,
        ///<summary>
        /// The image is centered.
        ///</summary>
        Center,
        ///<summary>
        /// The image is stretched.
        ///</summary>
        Stretch,
        ///<summary>
        /// The image is zoomed.
        ///</summary>
        Zoom,
        ///<summary>
        /// The image is tiled and stretched.
        ///</summary>
        TileStretch,
    }

    #endregion
}
