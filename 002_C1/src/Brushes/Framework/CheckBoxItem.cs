/*
 * Implements a toggleable button element whose CheckState drives the pressed look. Mouse release,
 * the Space key and activation toggle it, and each real change notifies the check-changed handlers
 * and redraws an optional marker child. The marker is a private painter child whose content is a
 * check glyph chosen from the hover, mouse button, enabled and checked state. Glyph bitmaps are
 * rendered on first use and kept in static per-state caches shared by all instances, themed or
 * classic depending on whether visual styles are on.
 */
namespace Brushes.Framework {
  using System;
  using System.Drawing;
  using System.Windows.Forms.VisualStyles;
  using System.Windows.Forms;
  
  internal class CheckBoxItem : ButtonItem {
    
    /// <summary>
    /// Backing value for GetCheckState; Indeterminate counts as checked in IsChecked but does not
    /// give the item the pressed look.
    /// </summary>
    private System.Windows.Forms.CheckState checkState;
    
    /// <summary>
    /// Handlers invoked by RaiseChanged whenever the check state actually changes.
    /// </summary>
    private System.EventHandler checkChanged;
    
    /// <summary>
    /// Glyph bitmaps cached per CheckBoxState, indexed by the enum's integer value (1 to 12, with
    /// slot 0 unused), shared by every instance and filled lazily by visualStyleCheckBox.
    /// </summary>
    private static Image[] visualStyleImages = new Image[13];
    
    /// <summary>
    /// Same per-state cache for the non-themed glyphs drawn by classicCheckBox.
    /// </summary>
    private static Image[] classicImages = new Image[13];
    
    /// <summary>
    /// Adds a handler without a lock: it combines against a snapshot and retries whenever another
    /// thread replaced the field between the read and the CompareExchange.
    /// </summary>
    public void AddCheckChanged(System.EventHandler value) {
      System.EventHandler temp;
      System.EventHandler comparand;
      temp = this.checkChanged;
      do {
        comparand = temp;
        temp = System.Threading.Interlocked.CompareExchange(ref this.checkChanged, ((System.EventHandler)(System.Delegate.Combine(comparand, value))), comparand);
      }
      while ((System.Object)temp != (System.Object)comparand);
    }
    
    /// <summary>
    /// Mirror of AddCheckChanged, retrying the removal until the swap sees an unchanged field.
    /// </summary>
    public void RemoveCheckChanged(System.EventHandler value) {
      System.EventHandler temp;
      System.EventHandler comparand;
      temp = this.checkChanged;
      do {
        comparand = temp;
        temp = System.Threading.Interlocked.CompareExchange(ref this.checkChanged, ((System.EventHandler)(System.Delegate.Remove(comparand, value))), comparand);
      }
      while ((System.Object)temp != (System.Object)comparand);
    }
    
    public CheckBoxItem(TextStyle dom, params object[] args) : 
        base(dom, args) {
    }
    
    public CheckBoxItem(TextStyle dom) : 
        this(dom, ((object[])(null))) {
    }
    
    public CheckBoxItem(params object[] args) : 
        this(((TextStyle)(null)), args) {
    }
    
    public CheckBoxItem() : 
        this(((TextStyle)(null)), ((object[])(null))) {
    }
    
    /// <summary>
    /// True when some child is the glyph painter.
    /// </summary>
    public bool HasMarker() {
      return (this.FindMarkerIndex() > -1);
    }
    
    /// <summary>
    /// Turning the marker on places it as the first child and turning it off removes it; nothing
    /// happens when the state already matches.
    /// </summary>
    public void SetHasMarker(bool value) {
      if ((value != this.HasMarker())) {
        this.MoveMarker((value ? 0 : -1));
      }
    }
    
    /// <summary>
    /// Linear scan returning the first painter child's index, or -1 when there are no children or
    /// none of them is a painter.
    /// </summary>
    public int FindMarkerIndex() {
      if (this.HasChildren) {
        for (int i = 0; (i < this.Children().Count); i = (i + 1)) {
          if ((this.Children().GetAt(i) is CheckBoxItem.CheckBoxPainter)) {
            return i;
          }
        }
      }
      return -1;
    }
    
    /// <summary>
    /// A negative value removes the painter. Otherwise the old painter is taken out first and a new
    /// one is inserted at the value clamped to the remaining child count, so MoveMarker(9) with
    /// three other children appends it at index 3.
    /// </summary>
    public void MoveMarker(int value) {
      int current = this.FindMarkerIndex();
      if ((value != current)) {
        if ((current > -1)) {
          this.Children().RemoveAt(current);
        }
        if ((value > -1)) {
          current = System.Math.Min(value, this.Children().Count);
          this.Children().Insert(current, new CheckBoxItem.CheckBoxPainter());
        }
      }
    }
    
    public bool IsChecked() {
      return (this.GetCheckState() != System.Windows.Forms.CheckState.Unchecked);
    }
    
    /// <summary>
    /// Switches only between Checked and Unchecked. SetChecked(true) on an Indeterminate item
    /// leaves it Indeterminate because IsChecked is already true, while SetChecked(false) clears
    /// it.
    /// </summary>
    public void SetChecked(bool value) {
      if ((value != this.IsChecked())) {
        this.SetCheckState((value ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked));
      }
    }
    
    public System.Windows.Forms.CheckState GetCheckState() {
      return this.checkState;
    }
    
    /// <summary>
    /// Keeps the pressed look in step with Checked only, then notifies listeners and redraws the
    /// glyph; setting the same state again does nothing.
    /// </summary>
    public void SetCheckState(System.Windows.Forms.CheckState value) {
      if ((value != this.checkState)) {
        this.checkState = value;
        this.SetPressed((value == System.Windows.Forms.CheckState.Checked));
        this.RaiseChanged();
      }
    }
    
    /// <summary>
    /// Picks the themed or classic glyph depending on whether the application renders with visual
    /// styles; subclasses may supply other images.
    /// </summary>
    public virtual System.Drawing.Image GetCheckBoxImage(System.Windows.Forms.VisualStyles.CheckBoxState state) {
      if (!System.Windows.Forms.Application.RenderWithVisualStyles) {
        return this.classicCheckBox(state);
      }
      return this.visualStyleCheckBox(state);
    }
    
    /// <summary>
    /// Drops any pressed look left over from a press and restores the one that matches the check
    /// state.
    /// </summary>
    public override void OnMouseLeave(System.EventArgs e) {
      this.SetPressed(this.IsChecked());
    }
    
    /// <summary>
    /// Toggles only on a left-button release while the item is still pressed.
    /// </summary>
    public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) {
      if ((this.IsPressed() 
                  && (e.Button == System.Windows.Forms.MouseButtons.Left))) {
        this.OnActivated();
      }
    }
    
    public override void OnLostFocus(System.EventArgs e) {
      this.SetHovered(false);
    }
    
    /// <summary>
    /// Space toggles and Escape clears the hover look. Each marks the key handled so it is acted on
    /// once, and the base handler still runs afterwards.
    /// </summary>
    public override void OnKeyUp(System.Windows.Forms.KeyEventArgs e) {
      if (((e.KeyCode == System.Windows.Forms.Keys.Space) 
                  && (e.Handled == false))) {
        this.OnActivated();
        e.Handled = true;
      }
      if (((e.KeyCode == System.Windows.Forms.Keys.Escape) 
                  && (e.Handled == false))) {
        this.SetHovered(false);
        e.Handled = true;
      }
      base.OnKeyUp(e);
    }
    
    /// <summary>
    /// Any checked or Indeterminate state becomes Unchecked, and Unchecked becomes Checked. Pressed
    /// is set first so the look already matches when the listeners run.
    /// </summary>
    protected override void OnActivated() {
      bool value;
      this.SetPressed((value = (this.IsChecked() == false)));
      this.SetChecked(value);
      base.OnActivated();
    }
    
    /// <summary>
    /// Listeners run before the glyph is redrawn; subclasses override this to react to each real
    /// state change.
    /// </summary>
    protected virtual void RaiseChanged() {
      if ((this.checkChanged != null)) {
        this.checkChanged(this, System.EventArgs.Empty);
      }
      this.RefreshMarker();
    }
    
    /// <summary>
    /// Hover, enabled and similar state changes alter which glyph the painter picks, so the glyph
    /// is redrawn.
    /// </summary>
    protected override void OnStateChanged(Element2.ElementState reason) {
      base.OnStateChanged(reason);
      this.RefreshMarker();
    }
    
    public override void OnMouseUp2(System.Windows.Forms.MouseEventArgs e) {
      base.OnMouseUp2(e);
      this.RefreshMarker();
    }
    
    /// <summary>
    /// Requests a redraw of the painter child only, and does nothing when the item has no marker.
    /// </summary>
    private void RefreshMarker() {
      int markerIndex = this.FindMarkerIndex();
      if ((markerIndex > -1)) {
        this.Children().GetAt(markerIndex).RequestRedraw();
      }
    }
    
    /// <summary>
    /// Measures the themed glyph on a screen graphics context, using the CheckedNormal size for
    /// every state. It draws the requested state into a bitmap of that size and caches the bitmap
    /// for later calls.
    /// </summary>
    private System.Drawing.Image visualStyleCheckBox(System.Windows.Forms.VisualStyles.CheckBoxState state) {
      System.Drawing.Image result = CheckBoxItem.visualStyleImages[((int)(state))];
      if ((result == null)) {
        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero)) {
          System.Drawing.Size checkSize = System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
          System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(checkSize.Width, checkSize.Height);
          using (System.Drawing.Graphics img = System.Drawing.Graphics.FromImage(bitmap)) {
            System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(img, System.Drawing.Point.Empty, state);
          }
          CheckBoxItem.visualStyleImages[((int)(state))] = bitmap;
          result = bitmap;
        }
      }
      return result;
    }
    
    /// <summary>
    /// Maps the twelve themed states to three classic ones: checked states draw Checked, mixed
    /// states draw Inactive, and unchecked states keep Normal. Each is drawn as a 13 by 13 bitmap
    /// and cached per state.
    /// </summary>
    private System.Drawing.Image classicCheckBox(System.Windows.Forms.VisualStyles.CheckBoxState state) {
      System.Drawing.Image result = CheckBoxItem.classicImages[((int)(state))];
      if ((result == null)) {
        System.Windows.Forms.ButtonState bstate = System.Windows.Forms.ButtonState.Normal;
        switch (state) {
          case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal:
          case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot:
          case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed:
          case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled:
            bstate = System.Windows.Forms.ButtonState.Checked;
            break;
          case System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal:
          case System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot:
          case System.Windows.Forms.VisualStyles.CheckBoxState.MixedPressed:
          case System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled:
            bstate = System.Windows.Forms.ButtonState.Inactive;
            break;
        }
        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero)) {
          System.Drawing.Size sz = new System.Drawing.Size(13, 13);
          System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(sz.Width, sz.Height);
          using (System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(bitmap)) {
            System.Windows.Forms.ControlPaint.DrawCheckBox(g2, 0, 0, sz.Width, sz.Height, bstate);
          }
          CheckBoxItem.classicImages[((int)(state))] = bitmap;
          result = bitmap;
        }
      }
      return result;
    }
    
    /// <summary>
    /// Child element whose content is the check glyph image for its parent item's current state.
    /// </summary>
    private class CheckBoxPainter : ContentElement {
      
      public CheckBoxPainter() {
      }
      
      /// <summary>
      /// Builds the CheckBoxState value: 1 for normal, 2 for hot, 3 while the left button is down
      /// over a hovered item and 4 for disabled, which is tested first. Checked adds 4, so a
      /// hovered checked item with the button up gives 2 + 4 = 6, CheckedHot. Mixed states are
      /// never requested.
      /// </summary>
      public override object GetContent() {
        int index = 1;
        CheckBoxItem owner = (this.Parent as CheckBoxItem);
        if ((owner != null)) {
          if ((owner.IsEnabledInTree == false)) {
            index = 4;
          }
          else if (owner.IsHovered()) {
            index = ((Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.None) ? 2 : 3;
          }
          if ((owner.IsChecked() == true)) {
            index = (index + 4);
          }
        }
        return owner.GetCheckBoxImage(((System.Windows.Forms.VisualStyles.CheckBoxState)(index)));
      }
    }
  }
}
