using Brushes.Framework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
  /// <summary>
  /// Panel item around a hosted MaskedTextBox. It keeps the last committed text so that Escape can
  /// restore it, and forwards the box's events to the owning component.
  /// </summary>
  internal class MaskedTextBoxItem : InputElement
  {
    private MaskedTextBoxElement textBoxElement;
    private System.Windows.Forms.HorizontalAlignment textAlignment;
    private string committedText;

    internal MaskedTextBoxItem(InputMaskedTextBox owner)
      : base((InputComponent) owner)
    {
    }

    protected override void CreateChildElements()
    {
      base.CreateChildElements();
      this.textBoxElement = new MaskedTextBoxElement(this);
      this.Children().Add(this.textBoxElement);
      MaskedTextBox maskedTextBox = this.textBoxElement.GetTextBox();
      maskedTextBox.MaskChanged += new EventHandler(this.OnMaskChanged);
      maskedTextBox.IsOverwriteModeChanged += new EventHandler(this.OnOverwriteModeChanged);
      maskedTextBox.MaskInputRejected += new MaskInputRejectedEventHandler(this.OnMaskInputRejected);
      maskedTextBox.TypeValidationCompleted += new TypeValidationEventHandler(this.OnTypeValidationCompleted);
      maskedTextBox.Click += new EventHandler(this.OnTextBoxClick);
      maskedTextBox.DoubleClick += new EventHandler(this.OnTextBoxDoubleClick);
      maskedTextBox.TextChanged += new EventHandler(this.OnTextBoxTextChanged);
      maskedTextBox.GotFocus += new EventHandler(this.OnTextBoxGotFocus);
      maskedTextBox.LostFocus += new EventHandler(this.OnTextBoxLostFocus);
      maskedTextBox.KeyDown += new KeyEventHandler(this.OnTextBoxKeyDown);
      maskedTextBox.KeyUp += new KeyEventHandler(this.OnTextBoxKeyUp);
      maskedTextBox.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
      maskedTextBox.MouseDown += new MouseEventHandler(this.OnTextBoxMouseDown);
      maskedTextBox.MouseMove += new MouseEventHandler(this.OnTextBoxMouseMove);
      maskedTextBox.MouseUp += new MouseEventHandler(this.OnTextBoxMouseUp);
    }

    internal System.Windows.Forms.HorizontalAlignment GetTextAlignment()
    {
      return this.textAlignment;
    }

    internal void SetTextAlignment(System.Windows.Forms.HorizontalAlignment value)
    {
      // An unchanged value skips ResetStyleCache().
      if (this.textAlignment == value)
        return;
      this.textAlignment = value;
      this.ResetStyleCache();
    }

    internal MaskedTextBox GetMaskedTextBox()
    {
      return this.textBoxElement.GetTextBox();
    }

    /// <summary>
    /// Returns the text box height, or -1 when the height is automatic.
    /// </summary>
    internal override int GetElementHeight()
    {
      if (!this.textBoxElement.IsHeightAuto())
        return this.textBoxElement.Height();
      return -1;
    }

    internal override void SetElementHeight(int value)
    {
      this.textBoxElement.SetHeight(value);
    }

    /// <summary>
    /// Returns the text box width, or -1 when the width is automatic.
    /// </summary>
    internal override int GetElementWidth()
    {
      if (!this.textBoxElement.IsWidthAuto())
        return this.textBoxElement.Width();
      return -1;
    }

    internal override void SetElementWidth(int value)
    {
      this.textBoxElement.SetWidth(value);
    }

    internal override Element2 GetElement()
    {
      return this.textBoxElement;
    }

    internal override void ApplyStyle(VisualStyleTheme theme)
    {
      InputStyle style = this.GetComponent().Style;
      this.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TopAlignedElement)));
      this.ApplyDefaultMargin();
      InputStyle alignedStyle = style.Clone();
      alignedStyle.VerticalAlignment(InputContentAlignment.Near);
      // Left, Center and Right map to Near, Center and Far. Any other value keeps the cloned
      // setting.
      switch (this.textAlignment)
      {
        case System.Windows.Forms.HorizontalAlignment.Left:
          alignedStyle.HorizontalAlignment(InputContentAlignment.Near);
          break;
        case System.Windows.Forms.HorizontalAlignment.Center:
          alignedStyle.HorizontalAlignment(InputContentAlignment.Center);
          break;
        case System.Windows.Forms.HorizontalAlignment.Right:
          alignedStyle.HorizontalAlignment(InputContentAlignment.Far);
          break;
      }
      this.textBoxElement.SetStyle(alignedStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TextBoxElement)));
    }

    internal override void UpdateLayout()
    {
      TextStyle style = this.textBoxElement.Style();
      if (this.GetComponent().InputPanel == null || style == null)
        return;
      VisualStyleTheme theme = this.GetComponent().InputPanel.XInputPanel.Style();
      TextStyle textBoxStyle = theme.GetCoreStyle(CoreStyles.TextBoxElement);
      // Hovered or IsFocused() state uses the image and brush of the theme's top style. Otherwise the
      // base ones are used.
      if (this.textBoxElement.IsHovered() || this.IsFocused())
      {
        style.Image(textBoxStyle.TopStyle().Image());
        style.FillBrush(textBoxStyle.TopStyle().FillBrush());
      }
      else
      {
        style.Image(textBoxStyle.Image());
        style.FillBrush(textBoxStyle.FillBrush());
      }
      this.RequestRedraw();
    }

    protected override void OnStateChanged(Element2.ElementState previousState)
    {
      // Acts only when the Enabled flag differs between the current and the previous state, so the
      // hosted control follows the element.
      if (this.textBoxElement != null && this.IsEnabled() ^ (previousState & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)
        this.SetControlEnabled((Control) this.textBoxElement.GetTextBox(), this.IsEnabled());
    }

    public override void OnValidating2(CancelEventArgs e)
    {
      // Does nothing unless editing or a commit is pending. SetActive(false) comes before validating, and
      // SetActive(true) again if a handler cancels. The text is committed only after validation succeeds.
      if (!this.IsEditing() && !this.IsCommitPending())
        return;
      this.SetActive(false);
      base.OnValidating2(e);
      if (e.Cancel)
      {
        this.SetActive(true);
      }
      else
      {
        if (!this.IsEditing())
          return;
        this.CommitText();
      }
    }

    public override bool OnPreviewKey(Keys keyData)
    {
      // While IsEditing() holds, Return and Escape are claimed so that the KeyDown handler can commit or
      // revert.
      if (this.IsEditing() && (keyData == Keys.Return || keyData == Keys.Escape))
        return true;
      return base.OnPreviewKey(keyData);
    }

    public override void OnGotFocus2(EventArgs e)
    {
      base.OnGotFocus2(e);
      // Focus is passed on to the hosted text box.
      this.textBoxElement.GetTextBox().Focus();
    }

    private InputMaskedTextBox GetOwnerComponent()
    {
      return (InputMaskedTextBox) this.GetComponent();
    }

    /// <summary>
    /// The current text becomes the value that a later Escape restores.
    /// </summary>
    private void CommitText()
    {
      this.SetModified(false);
      this.committedText = this.GetMaskedTextBox().Text;
      this.GetComponent().RaiseChangeCommitted();
    }

    private void RevertText()
    {
      // The text is written only when it differs, which avoids a needless TextChanged. Everything
      // is then selected for retyping.
      if (this.GetMaskedTextBox().Text != this.committedText)
        this.GetComponent().Text = this.committedText;
      this.SetModified(false);
      this.GetComponent().RaiseChangeCanceled();
      this.textBoxElement.SelectAllText();
    }

    /// <summary>
    /// commit true commits after validation and selects all, while false only validates. Validated is
    /// raised on success in both cases, and never after a cancel.
    /// </summary>
    private void EndEdit(bool commit)
    {
      this.SetActive(false);
      CancelEventArgs args = new CancelEventArgs(false);
      this.GetComponent().RaiseValidating(args);
      if (args.Cancel)
        this.SetActive(true);
      else if (commit)
      {
        this.CommitText();
        this.textBoxElement.SelectAllText();
        this.GetComponent().RaiseValidated(EventArgs.Empty);
      }
      else
        this.GetComponent().RaiseValidated(EventArgs.Empty);
    }

    internal void SetText(string text)
    {
      // The text set here becomes the committed value, so Escape returns to it.
      this.committedText = text;
      this.SetModified(false);
      this.SetSettingText(true);
      this.GetMaskedTextBox().Text = text;
      this.SetSettingText(false);
    }

    private void OnMaskChanged(object sender, EventArgs e)
    {
      this.GetOwnerComponent().RaiseMaskChanged(e);
    }

    private void OnOverwriteModeChanged(object sender, EventArgs e)
    {
      this.GetOwnerComponent().RaiseOverwriteModeChanged(e);
    }

    private void OnMaskInputRejected(object sender, MaskInputRejectedEventArgs e)
    {
      this.GetOwnerComponent().RaiseMaskInputRejected(e);
    }

    private void OnTypeValidationCompleted(object sender, TypeValidationEventArgs e)
    {
      this.GetOwnerComponent().RaiseTypeValidationCompleted(e);
    }

    private void OnTextBoxClick(object sender, EventArgs e)
    {
      this.GetComponent().RaiseClick(true);
    }

    private void OnTextBoxDoubleClick(object sender, EventArgs e)
    {
      this.GetComponent().RaiseDoubleClick(true);
    }

    private void OnTextBoxTextChanged(object sender, EventArgs e)
    {
      // SetModified(true) runs only when IsSettingText() is false, but TextChanged is always raised.
      if (!this.IsSettingText())
        this.SetModified(true);
      this.GetComponent().RaiseTextChanged();
    }

    private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
    {
      // Component handlers run first, and marking the key Handled suppresses commit and revert.
      this.GetComponent().RaiseKeyDown(e);
      if (e.Handled)
        return;
      if (e.KeyData == Keys.Return)
      {
        // Return and Escape are marked handled even when IsEditing() is false, so the text box never
        // processes them itself.
        e.Handled = true;
        if (!this.IsEditing())
          return;
        this.EndEdit(true);
      }
      else
      {
        if (e.KeyData != Keys.Escape)
          return;
        e.Handled = true;
        if (!this.IsEditing())
          return;
        // Escape reverts first. A validation pass without commit follows only when IsCommitPending() holds.
        this.RevertText();
        if (!this.IsCommitPending())
          return;
        this.EndEdit(false);
      }
    }

    private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
    {
      this.GetComponent().RaiseKeyPress(e);
    }

    private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
    {
      this.GetComponent().RaiseKeyUp(e);
    }

    private void OnTextBoxGotFocus(object sender, EventArgs e)
    {
      if (this.IsDisposing() || this.IsDesignMode())
        return;
      // On the first focus the current text becomes the committed value, unless IsEditing() already
      // holds, which keeps edits in progress.
      if (!this.IsFocused())
      {
        this.SetFocused(true);
        if (!this.IsEditing())
          this.committedText = this.GetMaskedTextBox().Text;
        this.UpdateLayout();
        this.GetComponent().RaiseGotFocus();
      }
      // Keyboard focus selects all text. Focus from a mouse press leaves the selection to the
      // click and sets SetSelectAllOnMouseUp, which mouse-up clears.
      if (!InputUtil.IsMouseDownInControl((Control) this.textBoxElement.GetTextBox()))
        this.textBoxElement.GetTextBox().SelectAll();
      else
        this.SetSelectAllOnMouseUp(true);
    }

    private void OnTextBoxLostFocus(object sender, EventArgs e)
    {
      // Collapses the selection so that no highlight remains after focus leaves.
      this.textBoxElement.GetTextBox().Select(0, 0);
      if (!this.IsFocused())
        return;
      this.SetFocused(false);
      this.UpdateLayout();
      this.GetComponent().RaiseLostFocus();
    }

    private void OnTextBoxMouseDown(object sender, MouseEventArgs e)
    {
      this.ForwardMouseDown(e, (Control) this.GetMaskedTextBox());
    }

    private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
    {
      this.ForwardMouseMove(e, (Control) this.GetMaskedTextBox());
    }

    private void OnTextBoxMouseUp(object sender, MouseEventArgs e)
    {
      this.ForwardMouseUp(e, (Control) this.GetMaskedTextBox());
      // A left-button release selects all when IsSelectAllOnMouseUp(); the flag is cleared after each release.
      if (e.Button == MouseButtons.Left && this.IsSelectAllOnMouseUp())
        this.textBoxElement.GetTextBox().SelectAll();
      this.SetSelectAllOnMouseUp(false);
    }
  }
}
