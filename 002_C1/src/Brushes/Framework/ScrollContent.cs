namespace Brushes.Framework {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  
  /// <summary>
  /// Scrollable viewport over a single child. Offsets are zero or negative: the child is shifted up
  /// and left by the amount scrolled.
  /// </summary>
  internal class ScrollContent : ElementContainer {
    
    private System.Drawing.Point scrollOffset;
    
    private System.Drawing.Point minScrollOffset;
    
    private EventHandler scrollChanged;
    
    public ScrollContent(TextStyle dom) : 
        base(dom) {
    }
    
    public ScrollContent() : 
        this(null) {
    }
    
    /// <summary>
    /// Called to render the view.
    /// </summary>
    public override void OnRender(System.Drawing.Graphics graphics) {
      if (this.NeedsLayout) {
        this.PaintChildren(graphics);
        if (this.IsAutoSize) {
          this.SetContentSize(this.GetFirstItem().Size);
        }
        System.Drawing.Point maxOffset = new System.Drawing.Point(0, 0);
        System.Drawing.Rectangle rect = this.ClientBounds;
        System.Drawing.Point pos = rect.Location;
        pos.Offset(this.GetScrollOffset());
        foreach (Element2 child in this.Children()) {
          child.SetLocation(pos);
          // The most negative allowed offset is viewport minus child size, capped at 0. For
          // example, a 100-high viewport over a 300-high child allows Y down to -200.
          maxOffset.X = Math.Min(maxOffset.X, (rect.Width - child.Width));
          maxOffset.Y = Math.Min(maxOffset.Y, (rect.Height - child.Height));
        }
        this.minScrollOffset = maxOffset;
        // ** keep the scroll offset valid
        this.SetScrollOffset(this.GetScrollOffset());
        this.MarkLayoutRequired(false);
      }
    }
    
    /// <summary>
    /// Called when the user rotates the mouse wheel within this site.
    /// </summary>
    public override bool OnPreviewMouse(System.Windows.Forms.MouseEventArgs e) {
      // One wheel notch (Delta 120) times the system line count times 10 px, e.g. 3 lines gives 30
      // px; Shift multiplies by 10 more, and Ctrl scrolls horizontally.
      int scrollBy = (e.Delta / System.Windows.Forms.SystemInformation.MouseWheelScrollDelta);
      scrollBy = (scrollBy * System.Windows.Forms.SystemInformation.MouseWheelScrollLines);
      // scroll by a page at a time if the Shift key is pressed
      if (((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift)
                  != System.Windows.Forms.Keys.None)) {
        scrollBy = (scrollBy * 10);
      }
      System.Drawing.Point offset = this.GetScrollOffset();
      if (((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control)
                  == System.Windows.Forms.Keys.None)) {
        offset.Y = (offset.Y + (scrollBy * 10));
      }
      else {
        offset.X = (offset.X + (scrollBy * 10));
      }
      if ((offset != this.GetScrollOffset())) {
        this.SetScrollOffset(offset);
        // detect wheel scrolling over the edge that may cause
        // loop-o-death between two scrolling sites.
        if ((offset == this.GetScrollOffset())) {
          return true;
        }
      }
      return false;
    }
    
    /// <summary>
    /// Gets the scroll offset of the content.
    /// </summary>
    public System.Drawing.Point GetScrollOffset() {
      return this.scrollOffset;
    }
    
    /// <summary>
    /// Sets the scroll offset of the content.
    /// </summary>
    public void SetScrollOffset(System.Drawing.Point value) {
      // Clamps into [minScrollOffset, 0] and raises the change event only on a real move.
      value.X = Math.Min(0, Math.Max(value.X, this.minScrollOffset.X));
      value.Y = Math.Min(0, Math.Max(value.Y, this.minScrollOffset.Y));
      if ((value != this.scrollOffset)) {
        this.scrollOffset = value;
        this.OnScrollChanged(EventArgs.Empty);
        this.MarkLayout(true, true);
      }
    }
    
    /// <summary>
    /// Gets the content site.
    /// </summary>
    public Element2 GetFirstItem() {
      if ((this.Children().Count <= 0)) {
        return null;
      }
      return this.Children().GetAt(0);
    }
    
    /// <summary>
    /// Sets the content site.
    /// </summary>
    public void SetItem(Element2 value) {
      this.Children().Clear();
      if ((value != null)) {
        this.Children().Add(value);
      }
    }
    
    /// <summary>
    /// Scrolls as necessary to make the specified site visible.
    /// </summary>
    public void ScrollItemIntoView(Element2 site) {
      if ((site != null)) {
        System.Drawing.Rectangle rect = site.GetBoundsIn(this);
        this.EnsureVisible(rect);
      }
    }
    
    /// <summary>
    /// Computes the smallest shift that brings rect into view. The top or left edge wins when rect
    /// is larger than the viewport.
    /// </summary>
    public void EnsureVisible(System.Drawing.Rectangle rect) {
      System.Drawing.Rectangle bounds = this.ClientBounds;
      System.Drawing.Point upperBound = System.Drawing.Point.Empty;
      if ((rect.Bottom > bounds.Bottom)) {
        upperBound.Y = (bounds.Bottom - rect.Bottom);
      }
      if (((rect.Top + upperBound.Y) 
                  < bounds.Top)) {
        upperBound.Y = (bounds.Top - rect.Top);
      }
      if ((rect.Right > bounds.Right)) {
        upperBound.X = (bounds.Right - rect.Right);
      }
      if (((rect.Left + upperBound.X) 
                  < bounds.Left)) {
        upperBound.X = (bounds.Left - rect.Left);
      }
      if ((upperBound != System.Drawing.Point.Empty)) {
        upperBound.Offset(this.GetScrollOffset());
        this.SetScrollOffset(upperBound);
      }
    }
    
    public bool GetAutoScroll() {
      ScrollView view = ((ScrollView)(this.FindAncestor(typeof(ScrollView))));
      if ((view == null)) {
        return false;
      }
      return view.GetVerticalBar().GetAutoScroll();
    }
    
    /// <summary>
    /// Applies to both bars of the nearest ScrollView ancestor; with no such ancestor this does
    /// nothing.
    /// </summary>
    public void SetAutoScroll(bool value) {
      ScrollView view = ((ScrollView)(this.FindAncestor(typeof(ScrollView))));
      if ((view != null)) {
        ScrollBarItem vertBar = view.GetVerticalBar();
        view.GetHorizontalBar().SetAutoScroll(value);
        vertBar.SetAutoScroll(value);
      }
    }
    
    /// <summary>
    /// Adds a handler for the scroll position changed event.
    /// </summary>
    public void AddScrollChanged(EventHandler value) {
      EventHandler temp;
      EventHandler comparand;
      temp = this.scrollChanged;
      do {
        comparand = temp;
        temp = System.Threading.Interlocked.CompareExchange(ref this.scrollChanged, ((EventHandler)(System.Delegate.Combine(comparand, value))), comparand);
      }
      while ((System.Object)temp != (System.Object)comparand);
    }
    
    /// <summary>
    /// Removes a handler for the scroll position changed event.
    /// </summary>
    public void RemoveScrollChanged(EventHandler value) {
      EventHandler temp;
      EventHandler comparand;
      temp = this.scrollChanged;
      do {
        comparand = temp;
        temp = System.Threading.Interlocked.CompareExchange(ref this.scrollChanged, ((EventHandler)(System.Delegate.Remove(comparand, value))), comparand);
      }
      while ((System.Object)temp != (System.Object)comparand);
    }
    
    /// <summary>
    /// Raises the scroll position changed event.
    /// </summary>
    protected void OnScrollChanged(EventArgs e) {
      if ((this.scrollChanged != null)) {
        this.scrollChanged(this, e);
      }
    }
  }
}
