using System;
using System.ComponentModel;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
  /// <summary>
  /// The base class for InputComboBox and InputDateTime which have a drop-down portion.
  /// </summary>
  public abstract class InputDropDown
    : InputComponent
  {
    internal InputDropDown()
    {
    }

    /// <summary>
    /// Gets or sets a value indicating whether the drop-down is showing or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if the drop-down is showing; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DroppedDown
    {
      get { return XInputDropDown.IsPopupVisible(); }
      set 
      {
        // Closing is always allowed; opening happens only when InputUtil.CanClick permits,
        // otherwise the assignment is ignored.
        if (!value || InputUtil.CanClick(this))
        {
          XInputDropDown.SetPopupVisible(value);
        }
      }
    }

    #region Events

    /// <summary>
    /// It will be fired when the drop-down portion of this element is shown.
    /// </summary>
    [LocalizedDescription("InputDropDown.DropDown", "Fires when the drop-down portion of this element is shown.")]
    [LocalizedCategory("Drop-Down")]
    public event EventHandler DropDown;

    /// <summary>
    /// Fires the DropDown event. 
    /// This method is called by the <see cref="C1InputPanel"/> when it is updated.
    /// </summary>
    /// <param name="e">Standard <see cref="EventArgs"/> object that is always empty.</param>
    protected virtual void OnDropDown(EventArgs e)
    {
      if (DropDown != null) DropDown(this, e);
    }

    internal void RaiseDropDown()
    {
      if (!IsDisposed)
      {
        OnDropDown(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Indicates that the drop-down portion of this element has closed.
    /// </summary>
    [LocalizedDescription("InputDropDown.DropDownClosed", "Indicates that the drop-down portion of this element has closed.")]
    [LocalizedCategory("Drop-Down")]
    public event EventHandler DropDownClosed;

    /// <summary>
    /// Fires the DropDownClosed event. 
    /// This method is called by the <see cref="C1InputPanel"/> when it is updated.
    /// </summary>
    /// <param name="e">Standard <see cref="EventArgs"/> object that is always empty.</param>
    protected virtual void OnDropDownClosed(EventArgs e)
    {
      if (DropDownClosed != null) DropDownClosed(this, e);
    }

    internal void RaiseDropDownClosed()
    {
      if (!IsDisposed)
      {
        // Capture is released before DropDownClosed handlers run, so the mouse is not left
        // captured by the closed drop-down.
        NativeMethods.ReleaseCapture();
        OnDropDownClosed(EventArgs.Empty);
      }
    }

    #endregion

    private DropDownHost XInputDropDown
    {
      get { return (DropDownHost)XInputElement; }
    }
  }
}
