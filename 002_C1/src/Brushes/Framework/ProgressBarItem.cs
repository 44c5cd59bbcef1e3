/*
 * Draws a horizontal progress bar whose filled width is the value's share of the
 * minimum-to-maximum range. The track comes from the element's Style or from the system renderer,
 * and the fill comes from a separate style sheet, the themed chunks or a dark fill. Setters clamp
 * their input and request layout and a redraw only when the stored value changes.
 */
namespace Brushes.Framework {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  
  internal class ProgressBarItem : Element2 {
    
    private int currentValue;
    
    private int minimum;
    
    private int maximum;
    
    private TextStyle styleSheet;
    
    public ProgressBarItem(TextStyle dom) : 
        base(dom) {
      // Defaults to the range 0 to 100 with value 0 and an automatic size of 100 by 18.
      this.currentValue = (this.minimum = 0);
      this.maximum = 100;
      this.SetAutoSize(100, 0x12);
    }
    
    public ProgressBarItem() : 
        this(null) {
    }
    
    public int GetMinimum() {
      return this.minimum;
    }
    
    /// <summary>
    /// The minimum never exceeds the maximum; for example, SetMinimum(150) with maximum 100 stores
    /// 100.
    /// </summary>
    public void SetMinimum(int value) {
      value = Math.Min(value, this.maximum);
      if ((value != this.minimum)) {
        this.minimum = value;
        this.RequestLayout();
        this.RequestRedraw();
      }
    }
    
    public int GetMaximum() {
      return this.maximum;
    }
    
    /// <summary>
    /// The maximum never drops below the minimum.
    /// </summary>
    public void SetMaximum(int value) {
      value = Math.Max(value, this.minimum);
      if ((value != this.maximum)) {
        this.maximum = value;
        this.RequestLayout();
        this.RequestRedraw();
      }
    }
    
    public int GetValue() {
      return this.currentValue;
    }
    
    /// <summary>
    /// The value is clamped into the range: with 0 to 100, SetValue(-5) stores 0 and SetValue(250)
    /// stores 100.
    /// </summary>
    public void SetValue(int value) {
      value = Math.Min(this.maximum, Math.Max(value, this.minimum));
      if ((value != this.currentValue)) {
        this.currentValue = value;
        this.RequestLayout();
        this.RequestRedraw();
      }
    }
    
    public TextStyle GetStyleSheet() {
      return this.styleSheet;
    }
    
    public void SetStyleSheet(TextStyle value) {
      if ((this.styleSheet != value)) {
        this.styleSheet = value;
        this.RequestRedraw();
      }
    }
    
    /// <summary>
    /// Called to render the view.
    /// </summary>
    public override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
      // A style draws the track, then shrinks the bounds by its insets to get the fill area.
      if ((this.Style != null)) {
        this.Style.Draw(graphics, this, null, bounds);
        bounds = this.Style.DeflateBounds(bounds);
      }
      else {
        if (System.Windows.Forms.Application.RenderWithVisualStyles) {
          System.Windows.Forms.ProgressBarRenderer.DrawHorizontalBar(graphics, bounds);
        }
        else {
          System.Windows.Forms.ControlPaint.DrawButton(graphics, bounds, System.Windows.Forms.ButtonState.Pushed);
        }
        // Without a style, two pixels of the themed or button border are kept clear around the
        // fill.
        bounds.Inflate(-2, -2);
      }
      // The fill width scales the inner width. For example, value 50 in the range 0 to 200 over
      // 120 pixels gives 0.25 × 120 = 30, and Convert.ToInt32 rounds to the nearest integer.
      bounds.Width = System.Convert.ToInt32((bounds.Width * this.GetFraction()));
      if (((bounds.Width > 0) 
                  && (bounds.Height > 0))) {
        // The fill uses the separate style sheet when one is set, otherwise the themed chunks or a
        // flat ControlDark rectangle.
        if ((this.GetStyleSheet() != null)) {
          this.GetStyleSheet().Draw(graphics, this, null, bounds);
        }
        else if (System.Windows.Forms.Application.RenderWithVisualStyles) {
          System.Windows.Forms.ProgressBarRenderer.DrawHorizontalChunks(graphics, bounds);
        }
        else {
          graphics.FillRectangle(System.Drawing.SystemBrushes.ControlDark, bounds);
        }
      }
    }
    
    protected float GetFraction() {
      // An empty range, where maximum equals minimum, gives 0 instead of dividing by zero.
      if ((this.maximum > this.minimum)) {
        return ((float)((this.currentValue - this.minimum)))
                    / ((float)((this.maximum - this.minimum)));
      }
      else {
        return 0;
      }
    }
  }
}
