namespace CoreMain
{
    /// <summary>
    /// The empty MDI child opened first behind the other windows (Tag "BlankForm", no status-bar
    /// button).
    /// </summary>
    public class frmBlankForm : Controls.SHForms
    {
        public frmBlankForm()
        {
            Name = "frmBlankForm";
            Tag = "BlankForm";
            Text = string.Empty;
        }
    }
}
