namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// Represents the method that will handle the ContextMenuShowing event of a class derived from the <see cref="C1InputPanel"/> class.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="ContextMenuShowingEventArgs"/> that contains the event data.</param>
    public delegate void ContextMenuShowingEventHandler(object sender, ContextMenuShowingEventArgs e);
}
