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

    internal MaskedTextBoxItem(InputMaskedTextBox A_0)
      : base((InputComponent) A_0)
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

    internal void SetTextAlignment(System.Windows.Forms.HorizontalAlignment A_0)
    {
      // An unchanged value skips bt().
      if (this.textAlignment == A_0)
        return;
      this.textAlignment = A_0;
      this.bt();
    }

    internal MaskedTextBox GetMaskedTextBox()
    {
      return this.textBoxElement.GetTextBox();
    }

    /// <summary>
    /// Returns the text box height, or -1 when the height is fixed.
    /// </summary>
    internal override int GetPosition()
    {
      if (!this.textBoxElement.IsHeightFixed())
        return this.textBoxElement.Height();
      return -1;
    }

    internal override void SetPosition(int A_0)
    {
      this.textBoxElement.SetHeight(A_0);
    }

    /// <summary>
    /// Returns the text box width, or -1 when the width is fixed.
    /// </summary>
    internal override int GetLength()
    {
      if (!this.textBoxElement.IsWidthFixed())
        return this.textBoxElement.Width();
      return -1;
    }

    internal override void SetLength(int A_0)
    {
      this.textBoxElement.SetWidth(A_0);
    }

    internal override Element2 GetElement()
    {
      return this.textBoxElement;
    }

    internal override void ApplyStyle(VisualStyleTheme A_0)
    {
      InputStyle style = this.cb().Style;
      this.SetStyle(style.ReadStyleFrom(A_0.GetCoreStyle(CoreStyles.TopAlignedElement)));
      this.by();
      InputStyle alignedStyle = style.Clone();
      alignedStyle.b(InputContentAlignment.Near);
      // Left, Center and Right map to Near, Center and Far. Any other value keeps the cloned
      // setting.
      switch (this.textAlignment)
      {
        case System.Windows.Forms.HorizontalAlignment.Left:
          alignedStyle.a(InputContentAlignment.Near);
          break;
        case System.Windows.Forms.HorizontalAlignment.Center:
          alignedStyle.a(InputContentAlignment.Center);
          break;
        case System.Windows.Forms.HorizontalAlignment.Right:
          alignedStyle.a(InputContentAlignment.Far);
          break;
      }
      this.textBoxElement.SetStyle(alignedStyle.ReadStyleFrom(A_0.GetCoreStyle(CoreStyles.TextBoxElement)));
    }

    internal override void UpdateLayout()
    {
      TextStyle style = this.textBoxElement.Style();
      if (this.cb().InputPanel == null || style == null)
        return;
      VisualStyleTheme theme = this.cb().InputPanel.XInputPanel.Style();
      TextStyle textBoxStyle = theme.GetCoreStyle(CoreStyles.TextBoxElement);
      // Hovered or br() state uses the image and brush of the theme's top style. Otherwise the
      // base ones are used.
      if (this.textBoxElement.IsHovered() || this.br())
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

    protected override void OnStateChanged(Element2.ElementState A_0)
    {
      // Acts only when the Enabled flag differs between the current state and A_0, so the hosted
      // control follows the element.
      if (this.textBoxElement != null && this.IsEnabled() ^ (A_0 & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)
        this.a((Control) this.textBoxElement.GetTextBox(), this.IsEnabled());
    }

    public override void OnValidating2(CancelEventArgs A_0)
    {
      // Does nothing unless bq() or bl() holds. ao is cleared before validating and set back if a
      // handler cancels. The text is committed only after validation succeeds.
      if (!this.bq() && !this.bl())
        return;
      this.ao(false);
      base.OnValidating2(A_0);
      if (A_0.Cancel)
      {
        this.ao(true);
      }
      else
      {
        if (!this.bq())
          return;
        this.CommitText();
      }
    }

    public override bool OnPreviewKey(Keys A_0)
    {
      // While bq() holds, Return and Escape are claimed so that the KeyDown handler can commit or
      // revert.
      if (this.bq() && (A_0 == Keys.Return || A_0 == Keys.Escape))
        return true;
      return base.OnPreviewKey(A_0);
    }

    public override void OnGotFocus2(EventArgs A_0)
    {
      base.OnGotFocus2(A_0);
      // Focus is passed on to the hosted text box.
      this.textBoxElement.GetTextBox().Focus();
    }

    private InputMaskedTextBox GetOwnerComponent()
    {
      return (InputMaskedTextBox) this.cb();
    }

    /// <summary>
    /// The current text becomes the value that a later Escape restores.
    /// </summary>
    private void CommitText()
    {
      this.p(false);
      this.committedText = this.GetMaskedTextBox().Text;
      this.cb().RaiseChangeCommitted();
    }

    private void RevertText()
    {
      // The text is written only when it differs, which avoids a needless TextChanged. Everything
      // is then selected for retyping.
      if (this.GetMaskedTextBox().Text != this.committedText)
        this.cb().Text = this.committedText;
      this.p(false);
      this.cb().RaiseChangeCanceled();
      this.textBoxElement.SelectAllText();
    }

    /// <summary>
    /// A_0 true commits after validation and selects all, while false only validates. Validated is
    /// raised on success in both cases, and never after a cancel.
    /// </summary>
    private void EndEdit(bool A_0)
    {
      this.ao(false);
      CancelEventArgs args = new CancelEventArgs(false);
      this.cb().RaiseValidating(args);
      if (args.Cancel)
        this.ao(true);
      else if (A_0)
      {
        this.CommitText();
        this.textBoxElement.SelectAllText();
        this.cb().RaiseValidated(EventArgs.Empty);
      }
      else
        this.cb().RaiseValidated(EventArgs.Empty);
    }

    internal void SetText(string A_0)
    {
      // The text set here becomes the committed value, so Escape returns to it.
      this.committedText = A_0;
      this.p(false);
      this.r(true);
      this.GetMaskedTextBox().Text = A_0;
      this.r(false);
    }

    private void OnMaskChanged(object A_0, EventArgs A_1)
    {
      this.GetOwnerComponent().RaiseMaskChanged(A_1);
    }

    private void OnOverwriteModeChanged(object A_0, EventArgs A_1)
    {
      this.GetOwnerComponent().RaiseOverwriteModeChanged(A_1);
    }

    private void OnMaskInputRejected(object A_0, MaskInputRejectedEventArgs A_1)
    {
      this.GetOwnerComponent().RaiseMaskInputRejected(A_1);
    }

    private void OnTypeValidationCompleted(object A_0, TypeValidationEventArgs A_1)
    {
      this.GetOwnerComponent().RaiseTypeValidationCompleted(A_1);
    }

    private void OnTextBoxClick(object A_0, EventArgs A_1)
    {
      this.cb().RaiseClick(true);
    }

    private void OnTextBoxDoubleClick(object A_0, EventArgs A_1)
    {
      this.cb().RaiseDoubleClick(true);
    }

    private void OnTextBoxTextChanged(object A_0, EventArgs A_1)
    {
      // p is set only when cm() is false, but TextChanged is always raised.
      if (!this.cm())
        this.p(true);
      this.cb().RaiseTextChanged();
    }

    private void OnTextBoxKeyDown(object A_0, KeyEventArgs A_1)
    {
      // Component handlers run first, and marking the key Handled suppresses commit and revert.
      this.cb().RaiseKeyDown(A_1);
      if (A_1.Handled)
        return;
      if (A_1.KeyData == Keys.Return)
      {
        // Return and Escape are marked handled even when bq() is false, so the text box never
        // processes them itself.
        A_1.Handled = true;
        if (!this.bq())
          return;
        this.EndEdit(true);
      }
      else
      {
        if (A_1.KeyData != Keys.Escape)
          return;
        A_1.Handled = true;
        if (!this.bq())
          return;
        // Escape reverts first. A validation pass without commit follows only when bl() holds.
        this.RevertText();
        if (!this.bl())
          return;
        this.EndEdit(false);
      }
    }

    private void OnTextBoxKeyPress(object A_0, KeyPressEventArgs A_1)
    {
      this.cb().RaiseKeyPress(A_1);
    }

    private void OnTextBoxKeyUp(object A_0, KeyEventArgs A_1)
    {
      this.cb().RaiseKeyUp(A_1);
    }

    private void OnTextBoxGotFocus(object A_0, EventArgs A_1)
    {
      if (this.ce() || this.b5())
        return;
      // On the first focus the current text becomes the committed value, unless bq() already
      // holds, which keeps edits in progress.
      if (!this.br())
      {
        this.ah(true);
        if (!this.bq())
          this.committedText = this.GetMaskedTextBox().Text;
        this.UpdateLayout();
        this.cb().RaiseGotFocus();
      }
      // Keyboard focus selects all text. Focus from a mouse press leaves the selection to the
      // click and sets o, which mouse-up clears.
      if (!InputUtil.IsMouseDownInControl((Control) this.textBoxElement.GetTextBox()))
        this.textBoxElement.GetTextBox().SelectAll();
      else
        this.o(true);
    }

    private void OnTextBoxLostFocus(object A_0, EventArgs A_1)
    {
      // Collapses the selection so that no highlight remains after focus leaves.
      this.textBoxElement.GetTextBox().Select(0, 0);
      if (!this.br())
        return;
      this.ah(false);
      this.UpdateLayout();
      this.cb().RaiseLostFocus();
    }

    private void OnTextBoxMouseDown(object A_0, MouseEventArgs A_1)
    {
      this.c(A_1, (Control) this.GetMaskedTextBox());
    }

    private void OnTextBoxMouseMove(object A_0, MouseEventArgs A_1)
    {
      this.b(A_1, (Control) this.GetMaskedTextBox());
    }

    private void OnTextBoxMouseUp(object A_0, MouseEventArgs A_1)
    {
      this.a(A_1, (Control) this.GetMaskedTextBox());
      // A left-button release selects all when bm() holds. o is cleared after every release.
      if (A_1.Button == MouseButtons.Left && this.bm())
        this.textBoxElement.GetTextBox().SelectAll();
      this.o(false);
    }
  }
}
