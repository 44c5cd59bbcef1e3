namespace C1.Win.C1InputPanel {
    #region Event handlers

    ///<summary>
    /// Represents the method that handles a click on a Data Navigator button.
    ///</summary>
    public delegate void InputNavigatorClickEventHandler(object sender, InputNavigatorClickEventArgs e);

    ///<summary>
    /// Represents the method that handles the editing event of the Data Navigator.
    ///</summary>
    public delegate void InputNavigatorEditingEventHandler(object sender, InputNavigatorEditingEventArgs e);

    ///<summary>
    /// Represents the method that handles the error event of the Data Navigator.
    ///</summary>
    public delegate void InputNavigatorErrorEventHandler(object sender, InputNavigatorErrorEventArgs e);

    ///<summary>
    /// Represents the method that handles a click on a link.
    ///</summary>
    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);

    ///<summary>
    /// Represents the method that prepares the date and time format.
    ///</summary>
    public delegate void PrepareDateTimeFormatEventHandler(object sender, PrepareDateTimeFormatEventArgs e);

    ///<summary>
    /// Represents the method that prepares the number format.
    ///</summary>
    public delegate void PrepareNumberFormatEventHandler(object sender, PrepareNumberFormatEventArgs e);

    ///<summary>
    /// Represents the method that handles a click on a spin button.
    ///</summary>
    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);

    ///<summary>
    /// Represents the method that handles a click on a link in a tool tip.
    ///</summary>
    public delegate void ToolTipLinkClickedEventHandler(object sender, ToolTipLinkClickedEventArgs e);

    #endregion
}
