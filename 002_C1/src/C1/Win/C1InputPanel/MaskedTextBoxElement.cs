/*
 * Hosts a MaskedTextBox inside an element so that a masked text field can be laid out and styled
 * with the other panel elements. The constructor creates the nested MaskHostTextBox hidden,
 * borderless and out of the tab order; HostControl copies the element's foreground, fill, font and
 * horizontal alignment onto it, and OnRender sizes the element from sample text when it is
 * auto-sized. Focus, activation and state changes drive the hover state, and a change in hover
 * makes the owning MaskedTextBoxItem update its layout. The nested box passes its key events to
 * the element found in its Tag, and routes Tab, Return and Escape through a parent view that
 * handles element focus.
 */
using Brushes.Framework;
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
  internal class MaskedTextBoxElement : ControlHost
  {
    private MaskedTextBoxItem ownerItem;
    /// <summary>
    /// The auto size measures eight digits, so it does not depend on the current text.
    /// </summary>
    private static readonly string measureText = "00000000";

    public MaskedTextBoxElement(MaskedTextBoxItem owner)
      : base((TextStyle) null, (Control) new MaskedTextBoxElement.MaskHostTextBox())
    {
      this.ownerItem = owner;
      this.SetHitTestable(true);
      // The box starts hidden and out of the tab order; focus reaches it through the owning item
      // and UpdateControlBounds, not by Tab.
      this.GetTextBox().Visible = false;
      this.GetTextBox().AcceptsTab = false;
      this.GetTextBox().AutoSize = false;
      this.GetTextBox().BorderStyle = BorderStyle.None;
      this.GetTextBox().Margin = Padding.Empty;
      this.GetTextBox().TabStop = false;
    }

    internal MaskedTextBoxItem GetOwnerItem()
    {
      return this.ownerItem;
    }

    internal MaskedTextBox GetTextBox()
    {
      return (MaskedTextBox) this.GetControl();
    }

    internal void SelectAllText()
    {
      this.GetTextBox().SelectAll();
    }

    internal void NotifyViewInvalidated()
    {
      // The box is focused before all text is selected, so the selection is made in the focused
      // control.
      this.GetTextBox().Focus();
      this.GetTextBox().SelectAll();
    }

    public override void OnRender(Graphics graphics)
    {
      // Layout work runs only when flagged, while the control is re-hosted on every render.
      if (this.NeedsLayout())
      {
        if (this.IsAutoSize())
        {
          TextStyle style = this.EffectiveStyle();
          Rectangle rectangle = new Rectangle();
          // The auto size is the measured sample text grown by the effective style's
          // InflateBounds.
          rectangle.Size = style.Measure((Element2) this, graphics, (object) MaskedTextBoxElement.measureText, -1);
          Rectangle bounds = style.InflateBounds(rectangle);
          this.SetAutoSizeFromSize(bounds.Size);
        }
        this.MarkLayoutRequired(false);
      }
      this.HostControl();
    }

    public override void UpdateControlBounds()
    {
      // Records whether the control had a parent before the update; focus moves to it only when
      // this update gave it a parent while the owning item has focus.
      bool flag = this.GetControl().Parent != null;
      base.UpdateControlBounds();
      if (!this.ownerItem.HasFocus() || flag || this.GetControl().Parent == null)
        return;
      this.GetControl().Focus();
    }

    public override void HostControl()
    {
      if (this.GetTextBox() == null)
        return;
      // Alpha is forced to 255, so the control always gets opaque colors; BackColor is left
      // unchanged when no style resolves.
      this.GetTextBox().ForeColor = Color.FromArgb((int) byte.MaxValue, TextStyle.GetForeColor((Element2) this));
      TextStyle resolvedStyle = this.ResolveStyle();
      if (resolvedStyle != null)
        this.GetTextBox().BackColor = Color.FromArgb((int) byte.MaxValue, resolvedStyle.FillColor());
      this.GetTextBox().Font = TextStyle.GetFont((Element2) this);
      // HorizontalAlign is compared with BorderStyle2 members as they stand: Dashed gives Center,
      // Dotted gives Right, and any other value gives Left.
      switch (this.EffectiveStyle().HorizontalAlign)
      {
        case BorderStyle2.Dashed:
          this.GetTextBox().TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
          break;
        case BorderStyle2.Dotted:
          this.GetTextBox().TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
          break;
        default:
          this.GetTextBox().TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
          break;
      }
    }

    public override void OnGotFocus2(EventArgs e)
    {
      // Hover is set only when not already hovered; a redraw is requested only when SetState
      // reports a change and the style has a top style to show.
      if (!this.IsHovered() && this.SetState(Element2.ElementState.Hovered, true) && (this.Style() != null && this.Style().TopStyle() != null))
        this.RequestRedraw();
      base.OnGotFocus2(e);
    }

    public override void OnLostFocus(EventArgs e)
    {
      bool flag;
      // Losing focus clears both the pressed and the hovered state.
      this.SetPressed(flag = false);
      this.SetHovered(flag);
    }

    public override void OnActivated(EventArgs e)
    {
      this.SetHovered(true);
    }

    public override void OnDeactivated(EventArgs e)
    {
      this.SetHovered(false);
    }

    protected override void OnStateChanged(Element2.ElementState state)
    {
      base.OnStateChanged(state);
      // A change in hover, meaning current hover XOR Hovered in the previous state, makes the
      // owning item restyle through UpdateLayout.
      if (this.IsHovered() ^ (state & Element2.ElementState.Hovered) == Element2.ElementState.Hovered)
        this.ownerItem.UpdateLayout();
    }

    private class MaskHostTextBox : MaskedTextBox
    {
      protected override bool IsInputKey(Keys keyData)
      {
        // When the parent view handles element focus, that view decides whether Return and
        // Escape count as input keys.
        if (this.Parent is XView parent && parent.HandleElementFocus)
        {
          switch (keyData)
          {
            case Keys.Return:
            case Keys.Escape:
              return parent.IsInputKey((Control) this, keyData);
          }
        }
        return base.IsInputKey(keyData);
      }

      // Tab and Shift+Tab are passed to the view here rather than as input keys: asking the view
      // moves the focus, and Mono asks IsInputKey twice for a key that is one.
      protected override bool ProcessDialogKey(Keys keyData)
      {
        if (this.Parent is XView parent && parent.HandleElementFocus && (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
          && parent.IsInputKey((Control) this, keyData))
          return true;
        return base.ProcessDialogKey(keyData);
      }

      /// <summary>
      /// True when the Mono.Runtime type can be found, that is, when running under Mono.
      /// </summary>
      private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

      protected override void OnKeyDown(KeyEventArgs e)
      {
        if (this.Tag is MaskedTextBoxElement owner)
          owner.OnKeyDown2(e);
        // Mono's MaskedTextBox deletes in a read-only box too (in its OnKeyDown).
        if (this.ReadOnly && MaskHostTextBox.IsMono && e.KeyCode == Keys.Delete)
          e.SuppressKeyPress = e.Handled = true;
        // Tab and Shift+Tab never produce a character in the box; moving focus is left to
        // ProcessDialogKey.
        if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
          e.SuppressKeyPress = true;
        base.OnKeyDown(e);
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {
        if (this.Tag is MaskedTextBoxElement owner)
          owner.OnKeyPress2(e);
        // Mono's MaskedTextBox edits a read-only box in its OnKeyPress (typing, Backspace), so
        // there the key goes no further.
        if (this.ReadOnly && MaskHostTextBox.IsMono)
          return;
        base.OnKeyPress(e);
      }

      protected override void OnKeyUp(KeyEventArgs e)
      {
        if (this.Tag is MaskedTextBoxElement owner)
          owner.OnKeyUp2(e);
        base.OnKeyUp(e);
      }

      [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
      protected override void WndProc(ref Message msg)
      {
        // Message 123 is offered to TryShowContextMenu, and when that shows the panel's menu the
        // default handling is skipped.
        if (msg.Msg == 123 && this.TryShowContextMenu((uint) msg.LParam.ToInt64()))
          return;
        base.WndProc(ref msg);
      }

      private bool TryShowContextMenu(uint lParam)
      {
        if (this.Tag is MaskedTextBoxElement owner)
        {
          InputComponent component = owner.GetOwnerItem().GetComponent();
          C1InputPanel inputPanel = component.InputPanel;
          if (inputPanel != null)
          {
            // lParam carries two signed 16-bit coordinates, x in the low word and y in the high
            // word. Example: 0x00140032 gives x = 50 and y = 20, and a low word of 0xFFFF gives x
            // = -1.
            int num1 = (int) (short) (lParam & (uint) ushort.MaxValue);
            int num2 = (int) (short) (lParam >> 16);
            return inputPanel.ShowContextMenu(component, num1, num2);
          }
        }
        // Without an owner element or an input panel this returns false, so the box's own handling
        // runs.
        return false;
      }
    }
  }
}
