namespace Brushes.Framework {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Scroll bar element of a ScrollView: a previous button, the page area before the thumb, the
  /// thumb, the page area after it and a next button, placed along the bar. Its value runs from 0
  /// to the maximum, which is the part of the content that does not fit in the view.
  /// </summary>
  internal class ScrollBarItem : ElementContainer {

    private const int SmallChange = 16;
    private const int MinimumThumbLength = 8;

    private bool horizontal;
    private int value;
    private int maximum;
    private int selectedIndex = -1;
    private bool autoScroll;
    private bool themed;
    private EventHandler valueChanged;
    private EventHandler displayStateChanged;
    private RepeatButtonItem previousButton;
    private RepeatButtonItem previousPage;
    private ThumbElement thumb;
    private RepeatButtonItem nextPage;
    private RepeatButtonItem nextButton;

    public ScrollBarItem(bool horizontal) {
      this.horizontal = horizontal;
      this.previousButton = new RepeatButtonItem();
      this.previousPage = new RepeatButtonItem();
      this.thumb = new ThumbElement(this);
      this.nextPage = new RepeatButtonItem();
      this.nextButton = new RepeatButtonItem();
      this.previousButton.Activated += delegate { this.SetValue(this.value - SmallChange); };
      this.nextButton.Activated += delegate { this.SetValue(this.value + SmallChange); };
      this.previousPage.Activated += delegate { this.SetValue(this.value - this.GetPageLength()); };
      this.nextPage.Activated += delegate { this.SetValue(this.value + this.GetPageLength()); };
      this.Children().Add(this.previousButton);
      this.Children().Add(this.previousPage);
      this.Children().Add(this.thumb);
      this.Children().Add(this.nextPage);
      this.Children().Add(this.nextButton);
      this.SetHitTestable(true);
    }

    public RepeatButtonItem PreviousButton() {
      return this.previousButton;
    }

    public RepeatButtonItem NextButton() {
      return this.nextButton;
    }

    public RepeatButtonItem PreviousPage() {
      return this.previousPage;
    }

    public RepeatButtonItem NextPage() {
      return this.nextPage;
    }

    public ThumbElement Thumb() {
      return this.thumb;
    }

    public int GetValue() {
      return this.value;
    }

    /// <summary>
    /// Sets the position, kept within 0 and the maximum; a change raises the value changed event.
    /// </summary>
    public void SetValue(int value) {
      value = Math.Max(0, Math.Min(this.maximum, value));
      if (value != this.value) {
        this.value = value;
        this.RequestLayout();
        this.RequestRedraw();
        if (this.valueChanged != null)
          this.valueChanged(this, EventArgs.Empty);
      }
    }

    public void SetMaximum(int value) {
      value = Math.Max(0, value);
      if (value != this.maximum) {
        this.maximum = value;
        this.RequestLayout();
        if (this.value > this.maximum)
          this.SetValue(this.maximum);
      }
    }

    public void SetSelectedIndex(int value) {
      this.selectedIndex = value;
    }

    public bool GetAutoScroll() {
      return this.autoScroll;
    }

    public void SetAutoScroll(bool value) {
      this.autoScroll = value;
    }

    public void AddValueChanged(EventHandler value) {
      this.valueChanged += value;
    }

    public void RemoveValueChanged(EventHandler value) {
      this.valueChanged -= value;
    }

    /// <summary>
    /// Whether the bar's parts are drawn by the styles a theme gave them.
    /// </summary>
    public void SetThemed(bool value) {
      if (value != this.themed) {
        this.themed = value;
        this.RequestRedraw();
      }
    }

    /// <summary>
    /// Occurs when the mouse enters or leaves the bar, so its owner can show the hot images.
    /// </summary>
    public void AddDisplayStateChanged(EventHandler value) {
      this.displayStateChanged += value;
    }

    protected override void OnStateChanged(ElementState previousState) {
      base.OnStateChanged(previousState);
      if (((previousState ^ this.State) & ElementState.Hovered) != 0 && this.displayStateChanged != null)
        this.displayStateChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// The length of the view along the bar, which is what one page click moves.
    /// </summary>
    private int GetPageLength() {
      Rectangle r = this.ClientBounds;
      return Math.Max(1, this.horizontal ? r.Width : r.Height);
    }

    /// <summary>
    /// Places the buttons (square, as thick as the bar), then the thumb by value and maximum, with
    /// the page areas filling the rest of the track.
    /// </summary>
    public override void OnRender(Graphics g) {
      if (this.NeedsLayout) {
        Rectangle r = this.ClientBounds;
        int length = this.horizontal ? r.Width : r.Height;
        int thickness = this.horizontal ? r.Height : r.Width;
        int button = Math.Min(thickness, length / 2);
        int track = Math.Max(0, length - 2 * button);
        int page = this.GetPageLength();
        int thumbLength = (this.maximum + page) > 0 ? (int)((long)track * page / (this.maximum + page)) : track;
        thumbLength = Math.Min(track, Math.Max(MinimumThumbLength, thumbLength));
        int thumbStart = this.maximum > 0 ? (int)((long)(track - thumbLength) * this.value / this.maximum) : 0;
        this.Place(g, this.previousButton, r, 0, button, thickness);
        this.Place(g, this.previousPage, r, button, thumbStart, thickness);
        this.Place(g, this.thumb, r, button + thumbStart, thumbLength, thickness);
        this.Place(g, this.nextPage, r, button + thumbStart + thumbLength, track - thumbStart - thumbLength, thickness);
        this.Place(g, this.nextButton, r, length - button, button, thickness);
        this.thumb.SetVisible(this.IsEnabled() && this.maximum > 0);
        this.MarkLayoutRequired(false);
      }
    }

    private void Place(Graphics g, Element2 element, Rectangle r, int start, int length, int thickness) {
      Point location = this.horizontal ? new Point(r.X + start, r.Y) : new Point(r.X, r.Y + start);
      Size size = this.horizontal ? new Size(length, thickness) : new Size(thickness, length);
      element.SetLocation(location);
      element.SetSize(size);
      element.OnRender(g);
    }

    /// <summary>
    /// Moves the value with the thumb, which is dragged with the left button.
    /// </summary>
    private void DragThumb(int delta) {
      Rectangle r = this.ClientBounds;
      int length = this.horizontal ? r.Width : r.Height;
      int thickness = this.horizontal ? r.Height : r.Width;
      int button = Math.Min(thickness, length / 2);
      int room = Math.Max(1, length - 2 * button - (this.horizontal ? this.thumb.Width : this.thumb.Height));
      this.SetValue(this.thumb.DragStartValue + (int)((long)delta * this.maximum / room));
    }

    /// <summary>
    /// The thumb of a scroll bar.
    /// </summary>
    internal class ThumbElement : ElementContainer {
      private ScrollBarItem owner;
      private Image gripperImage;
      private Point dragStart;
      internal int DragStartValue;

      public ThumbElement(ScrollBarItem owner) {
        this.owner = owner;
        this.SetHitTestable(true);
      }

      public override void OnRender(Graphics g) {
        this.MarkLayoutRequired(false);
      }

      /// <summary>
      /// The grip drawn in the middle of the thumb; null draws none.
      /// </summary>
      public void SetGripperImage(Image value) {
        if (value != this.gripperImage) {
          this.gripperImage = value;
          this.RequestRedraw();
        }
      }

      public override void PaintSelf(Graphics graphics, Rectangle clippingBounds) {
        base.PaintSelf(graphics, clippingBounds);
        if (this.gripperImage != null) {
          Size size = this.gripperImage.Size;
          graphics.DrawImage(this.gripperImage, clippingBounds.X + (clippingBounds.Width - size.Width) / 2,
            clippingBounds.Y + (clippingBounds.Height - size.Height) / 2, size.Width, size.Height);
        }
      }

      public override void OnMouseDown2(MouseEventArgs e) {
        base.OnMouseDown2(e);
        if (e.Button == MouseButtons.Left) {
          this.dragStart = e.Location;
          this.DragStartValue = this.owner.GetValue();
        }
      }

      public override void OnMouseMove2(MouseEventArgs e) {
        base.OnMouseMove2(e);
        if (this.IsPressed()) {
          this.owner.DragThumb(this.owner.horizontal ? e.X - this.dragStart.X : e.Y - this.dragStart.Y);
        }
      }
    }
  }
}
