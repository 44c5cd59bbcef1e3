/*
 * A container with three fixed children: the scrollable content at index 0, the vertical bar at 1
 * and the horizontal bar at 2, and its getters rely on that order. During layout it sizes itself
 * from the content item, decides which bars to show and sets their ranges. The content's scroll
 * offset and the bars' values mirror each other through two handlers; content offsets are zero or
 * negative, and bar values are their negation.
 */
namespace Brushes.Framework {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  
  // renders/interacts with the view source.
  // renders/interacts with vertical scrollbar.
  // renders/interacts with horizontal scrollbar.
  internal class ScrollView : ElementContainer {
    
    /// <summary>
    /// Passed to both scroll bars on every layout pass; starts at -1.
    /// </summary>
    private int selectedIndex;
    
    /// <summary>
    /// When true, a bar allowed by scrollBars is shown even when the content fits, but it stays
    /// disabled.
    /// </summary>
    private bool keepScrollBars;
    
    private System.Windows.Forms.ScrollBars scrollBars = System.Windows.Forms.ScrollBars.Both;
    
    public ScrollView(TextStyle dom) : 
        base(dom) {
      this.selectedIndex = -1;
      // Children are added in the order the getters index them, so ScrollBarItem(false) becomes
      // the vertical bar and ScrollBarItem(true) the horizontal one.
      this.Children().Add(new ScrollContent());
      this.Children().Add(new ScrollBarItem(false));
      this.Children().Add(new ScrollBarItem(true));
      // Wires the two-way sync between the content offset and the bar values.
      this.GetContent().AddScrollChanged(new EventHandler(this.HandleShiftChanged));
      this.GetVerticalBar().AddValueChanged(new EventHandler(this.HandleScrollbarChanged));
      this.GetHorizontalBar().AddValueChanged(new EventHandler(this.HandleScrollbarChanged));
    }
    
    public ScrollView() : 
        this(null) {
    }
    
    public System.Windows.Forms.ScrollBars GetScrollBars() {
      return this.scrollBars;
    }
    
    public void SetScrollBars(System.Windows.Forms.ScrollBars value) {
      if ((this.scrollBars != value)) {
        this.scrollBars = value;
        this.RequestLayout();
        this.RequestRedraw();
      }
    }
    
    public bool GetKeepScrollBars() {
      return this.keepScrollBars;
    }
    
    public void SetKeepScrollBars(bool value) {
      if ((this.keepScrollBars != value)) {
        this.keepScrollBars = value;
        this.RequestLayout();
        this.RequestRedraw();
      }
    }
    
    public int GetSelectedIndex() {
      return this.selectedIndex;
    }
    
    /// <summary>
    /// Only requests layout; OnRender later passes the index to the bars.
    /// </summary>
    public void SetSelectedIndex(int value) {
      if ((this.selectedIndex != value)) {
        this.selectedIndex = value;
        this.RequestLayout();
      }
    }
    
    /// <summary>
    /// Gets the scrollable content of this view.
    /// </summary>
    public ScrollContent GetContent() {
      return (this.Children().GetAt(0) as ScrollContent);
    }
    
    public Element2 GetContentItem() {
      return this.GetContent().GetFirstItem();
    }
    
    public void SetContentItem(Element2 value) {
      this.GetContent().SetItem(value);
    }
    
    /// <summary>
    /// Gets the right scrollbar.
    /// </summary>
    public ScrollBarItem GetVerticalBar() {
      return (this.Children().GetAt(1) as ScrollBarItem);
    }
    
    /// <summary>
    /// Gets the bottom scrollbar.
    /// </summary>
    public ScrollBarItem GetHorizontalBar() {
      return (this.Children().GetAt(2) as ScrollBarItem);
    }
    
    /// <summary>
    /// Called to render the view.
    /// </summary>
    public override void OnRender(System.Drawing.Graphics graphics) {
      // Layout runs only when it is flagged and clears the flag at the end; otherwise this method
      // does nothing.
      if (this.NeedsLayout) {
        ScrollContent viewSource = this.GetContent();
        ScrollBarItem horzBar = this.GetHorizontalBar();
        ScrollBarItem vertBar = this.GetVerticalBar();
        int index = this.GetSelectedIndex();
        vertBar.SetSelectedIndex(index);
        horzBar.SetSelectedIndex(index);
        this.SetAutoSize(200, 200);
        // The content is laid out first so that its item's size is known before the bars are
        // chosen.
        viewSource.OnRender(graphics);
        System.Drawing.Size sourceSize = System.Drawing.Size.Empty;
        if ((this.GetContentItem() != null)) {
          // get source size
          sourceSize = this.GetContentItem().Size;
          if (this.IsAutoSize) {
            // adjust my size from my site
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(System.Drawing.Point.Empty, sourceSize);
            rect = this.EffectiveStyle.InflateBounds(rect);
            this.SetAutoSizeFromSize(rect.Size);
          }
        }
        vertBar.SetAutoWidth(System.Windows.Forms.SystemInformation.VerticalScrollBarWidth);
        horzBar.SetAutoHeight(System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight);
        System.Drawing.Rectangle sourceSite = this.ClientBounds;
        // hide scrollbars by default
        bool showVert = false;
        // The vertical bar is decided against the full client height, then the horizontal bar
        // against the width left after it. For example, a 200 by 200 client with a 300 by 150 item
        // shows no vertical bar but shows the horizontal one, and the content area height shrinks
        // by the bar's height.
        if (((this.scrollBars == System.Windows.Forms.ScrollBars.Both) 
                    || (this.scrollBars == System.Windows.Forms.ScrollBars.Vertical))) {
          // if source height is larger than site height, show vert.
          showVert = ((sourceSize.Height > sourceSite.Height) 
                    || (this.keepScrollBars == true));
        }
        // make room for vert scrollbar
        if ((showVert == true)) {
          sourceSite.Width = (sourceSite.Width - vertBar.Width);
        }
        vertBar.SetVisible(showVert);
        // A bar shown only because of keepScrollBars is visible but disabled.
        vertBar.SetEnabled((sourceSize.Height > sourceSite.Height));
        bool showHorz = false;
        if (((this.scrollBars == System.Windows.Forms.ScrollBars.Both) 
                    || (this.scrollBars == System.Windows.Forms.ScrollBars.Horizontal))) {
          // if source width is larger than site width, show horz.
          showHorz = ((sourceSize.Width > sourceSite.Width) 
                    || (this.keepScrollBars == true));
        }
        if ((showHorz == true)) {
          // make room for horz scrollbar
          sourceSite.Height = (sourceSite.Height - horzBar.Height);
        }
        horzBar.SetVisible(showHorz);
        horzBar.SetEnabled((sourceSize.Width > sourceSite.Width));
        // view source
        viewSource.SetLocation(sourceSite.Location);
        viewSource.SetSize(sourceSite.Size);
        // vertical scrollbar
        vertBar.SetHeight(sourceSite.Height);
        vertBar.SetLocation(new System.Drawing.Point(sourceSite.Right, sourceSite.Y));
        // horizontal scollbar
        horzBar.SetWidth(sourceSite.Width);
        horzBar.SetLocation(new System.Drawing.Point(sourceSite.X, sourceSite.Bottom));
        // set scroll range
        vertBar.SetMaximum(Math.Max(0, (sourceSize.Height - sourceSite.Height)));
        horzBar.SetMaximum(Math.Max(0, (sourceSize.Width - sourceSite.Width)));
        // get scrollbar rendered
        foreach (Element2 child in this.Children()) {
          child.OnRender(graphics);
        }
        this.MarkLayoutRequired(false);
      }
    }
    
    /// <summary>
    /// Creates a copy of this view.
    /// </summary>
    public override Element2 Clone() {
      // Handlers bound to the original view are removed from the clone's children, and the clone's
      // own handlers are added, so scrolling the copy updates the copy.
      ScrollView agent = ((ScrollView)(base.Clone()));
      agent.GetContent().RemoveScrollChanged(new EventHandler(this.HandleShiftChanged));
      agent.GetVerticalBar().RemoveValueChanged(new EventHandler(this.HandleScrollbarChanged));
      agent.GetHorizontalBar().RemoveValueChanged(new EventHandler(this.HandleScrollbarChanged));
      agent.GetContent().AddScrollChanged(new EventHandler(agent.HandleShiftChanged));
      agent.GetVerticalBar().AddValueChanged(new EventHandler(agent.HandleScrollbarChanged));
      agent.GetHorizontalBar().AddValueChanged(new EventHandler(agent.HandleScrollbarChanged));
      return agent;
    }
    
    /// <summary>
    /// Bar values are the negated offset; for example, an offset of (0, -40) sets the vertical bar
    /// to 40.
    /// </summary>
    private void HandleShiftChanged(object sender, EventArgs e) {
      System.Drawing.Point offset = this.GetContent().GetScrollOffset();
      this.GetHorizontalBar().SetValue(-offset.X);
      this.GetVerticalBar().SetValue(-offset.Y);
    }
    
    /// <summary>
    /// Writes the bar values back to the content. SetScrollOffset clamps the point and raises its
    /// event only when the offset changes, which ends the round trip between the two handlers.
    /// </summary>
    private void HandleScrollbarChanged(object sender, EventArgs e) {
      this.GetContent().SetScrollOffset(new System.Drawing.Point(-this.GetHorizontalBar().GetValue(), -this.GetVerticalBar().GetValue()));
    }
  }
}
