/*
 * Lays out and paints the input elements of a panel element. OnRender works only when layout is
 * needed: PaintChildren places each child left to right and, after it, breaks to a new row, column
 * or group as its break type says, with group headers starting a new block stretched to the full
 * width; AlignRowItems then centers the items of each row vertically. MeasureChildren sets the
 * content size from the placed children. PaintSelf draws an error frame around every visible field
 * whose error text is non-empty, provided the panel is visible, not in design mode, and has a
 * non-zero frame thickness.
 */
using Brushes.Framework;
using System;
using System.Drawing;

namespace C1.Win.C1InputPanel
{
  internal class PanelLayoutRenderer : ElementContainer
  {
    private PanelElement panelElement;

    internal PanelLayoutRenderer(PanelElement owner)
    {
      this.panelElement = owner;
      this.SetHitTestable(true);
    }

    public override void OnRender(Graphics g)
    {
      // Without pending layout nothing is moved, and the positions from the last pass stay.
      if (!this.NeedsLayout())
        return;
      this.PaintChildren(g);
      // Rows are centered only after every child has its final location and size.
      this.AlignRowItems();
      this.MarkLayoutRequired(false);
    }

    public override void PaintSelf(Graphics g, Rectangle clippingBounds)
    {
      base.PaintSelf(g, clippingBounds);
      C1InputPanel controller = this.panelElement.Panel();
      int frameThickness = controller.errorFrameThicknessValue;
      if (!controller.Visible || controller.InDesignMode || frameThickness == 0)
        return;
      // The theme's error frame style is cloned, so the color and padding set here do not change
      // the shared style.
      TextStyle frameStyle = this.panelElement.Style().GetCoreStyle(CoreStyles.ErrorFrame).Clone();
      frameStyle.FillColor(controller.errorFrameColorValue);
      frameStyle.TextPadding(new Corners(frameThickness));
      // Only visible InputElements whose GetErrorText() is non-empty get a frame. The frame is the field's
      // bounds grown by the thickness on every side, so thickness 2 turns 100x20 into 104x24.
      foreach (Element2 child in this.Children())
      {
        if (child is InputElement element && element.IsVisible() && element.GetErrorText().Length > 0)
        {
          // The frame surrounds the field's inner element, not the InputElement itself.
          Rectangle rectangle = element.GetElement().GetBoundsIn((Element2) null);
          rectangle.Inflate(frameThickness, frameThickness);
          frameStyle.Draw(g, (Element2) null, (object) null, rectangle);
        }
      }
    }

    protected override void PaintChildren(Graphics g)
    {
      // The style's minimum size serves as the gap between items: its Width between items in a
      // row, its Height between rows.
      Size spacing = this.EffectiveStyle().MinimumSize();
      C1InputPanel panel = this.panelElement.Panel();
      int groupIndent = panel.GroupIndent;
      bool inDesignMode = panel.InDesignMode;
      Rectangle clientBounds = this.ClientBounds();
      // point is where the next item goes; columnX and columnRight are the current column's left
      // edge and widest right edge, columnTop is its top, rowBottom is the lowest edge in the
      // current row, and maxBottom is the lowest edge so far.
      Point point = new Point(clientBounds.X + groupIndent, clientBounds.Y);
      int columnX = clientBounds.X;
      int columnRight = columnX;
      int columnTop = clientBounds.Y;
      int maxBottom = columnTop;
      int rowBottom = columnTop;
      bool first = true;
      bool hideItems = false;
      ElementCollection children = this.Children();
      for (int index = 0; index < children.Count; ++index)
      {
        InputElement item = (InputElement) children.GetAt(index);
        Visibility visibility = Visibility.Visible;
        // In design mode every child counts as visible, so it is placed.
        if (!inDesignMode)
          visibility = item.GetComponent().Visibility;
        if (visibility == Visibility.Collapsed)
          item.SetVisible(false);
        else
        {
          bool isHeader = false;
          if (item is GroupHeaderElement header)
          {
            // A header starts at the left edge below everything placed so far, with half the
            // indent as a gap unless it is the first item; indent 10 puts a later header 5 pixels
            // below maxBottom. Its Collapsed flag hides the items up to the next header.
            isHeader = true;
            item.SetWidth(-1);
            point.X = clientBounds.X;
            point.Y = maxBottom;
            if (!first)
              point.Y += groupIndent / 2;
            columnTop = maxBottom = point.Y;
            rowBottom = columnTop;
            columnX = clientBounds.X;
            columnRight = columnX;
            hideItems = header.Collapsed;
          }
          else
          {
            // Items under a collapsed header are hidden and take no space.
            if (hideItems)
            {
              item.SetVisible(false);
              continue;
            }
            // Hidden items are still placed and keep their space but are not drawn; only collapsed
            // ones are skipped.
            item.SetVisible(visibility == Visibility.Visible);
          }
          first = false;
          // Children are rendered before placement, so Width() and Height() are current.
          if (item.NeedsLayout())
            item.OnRender(g);
          item.SetLocation(point);
          maxBottom = Math.Max(maxBottom, point.Y + item.Height());
          rowBottom = Math.Max(rowBottom, point.Y + item.Height());
          BreakType breakType = item.GetBreak();
          if (!isHeader)
          {
            columnRight = Math.Max(columnRight, point.X + item.Width());
            // An item followed by a group header always ends its row, whatever its own break.
            if (PanelLayoutRenderer.IsNextVisibleGroupHeader(children, index, inDesignMode))
              breakType = BreakType.Row;
          }
          switch (breakType)
          {
            case BreakType.None:
              // No break puts the next item to the right, one gap further: an item at X=20 with
              // width 100 and a gap of 4 puts the next at 124.
              point.X += item.Width() + spacing.Width;
              break;
            case BreakType.Row:
              if (!isHeader)
                columnRight = Math.Max(columnRight, point.X + item.Width());
              // A row break goes back to the column's indented left edge, one gap below the lowest
              // item of the row.
              point.X = columnX + groupIndent;
              point.Y = rowBottom + spacing.Height;
              maxBottom = Math.Max(maxBottom, point.Y);
              break;
            case BreakType.Column:
              // A column break starts a new column one gap right of the widest item so far, at the
              // column's top.
              columnX = columnRight + spacing.Width;
              point = new Point(columnX + groupIndent, columnTop);
              rowBottom = point.Y;
              break;
            case BreakType.Group:
              // A group break returns to the left edge below everything placed so far.
              columnX = clientBounds.X;
              columnRight = columnX;
              point.X = columnX + groupIndent;
              point.Y = maxBottom;
              columnTop = maxBottom;
              rowBottom = point.Y;
              break;
          }
          if (isHeader)
            columnTop = point.Y;
        }
      }
      // Measuring here gives the content width that headers are stretched to.
      this.MeasureChildren();
      Rectangle bounds = this.ClientBounds();
      // Headers span the wider of the content and the panel's client area inside its style; with
      // the vertical bar shown, its width plus 2 comes off the panel width and 2 off the content
      // width. Example: content 300, client 400 and a 17-pixel bar give max(298, 381) = 381.
      int availableWidth = this.panelElement.EffectiveStyle().DeflateBounds(panel.ClientRectangle).Width;
      int contentWidth = bounds.Width;
      if (this.panelElement.GetVerticalBar().IsVisible())
      {
        availableWidth -= this.panelElement.GetVerticalBar().Width() + 2;
        contentWidth -= 2;
      }
      bounds.Width = Math.Max(contentWidth, availableWidth);
      int headerWidth = -1;
      foreach (InputElement element in children)
      {
        if (element is GroupHeaderElement && (inDesignMode || element.GetComponent().Visibility != Visibility.Collapsed))
        {
          if (headerWidth < 0)
            headerWidth = bounds.Width;
          element.SetWidth(headerWidth);
          element.OnRender(g);
        }
      }
      // Measured again because header widths changed, then every child is rendered at its final
      // size.
      this.MeasureChildren();
      foreach (Element2 child in this.Children())
        child.OnRender(g);
    }

    protected override void MeasureChildren()
    {
      // Only an auto-sized renderer takes its content size from its children.
      if (!this.IsAutoSize())
        return;
      Size size1 = Size.Empty;
      bool flag = false;
      foreach (InputElement element in this.Children())
      {
        // Hidden items count toward the size because they keep their space; collapsed ones do not.
        if (element.IsVisible() || element.GetComponent().Visibility == Visibility.Hidden)
        {
          Rectangle elementBounds = element.BoundsRect();
          size1.Width = Math.Max(size1.Width, elementBounds.Right);
          size1.Height = Math.Max(size1.Height, elementBounds.Bottom);
          flag = true;
        }
      }
      // The right and bottom edges are made relative to the client origin, so client X=5 and a
      // rightmost edge of 205 give width 200; with no counted child the size stays empty.
      if (flag)
      {
        Rectangle clientBounds = this.ClientBounds();
        size1.Width -= clientBounds.X;
        size1.Height -= clientBounds.Y;
      }
      Size size2 = size1;
      this.SetContentSize(size2);
    }

    private void AlignRowItems()
    {
      bool inDesignMode = this.panelElement.Panel().InDesignMode;
      ElementCollection children = this.Children();
      // Walks runs of items on one row: an item whose break is None starts a run that ends at the
      // first later non-collapsed item with a break other than None, and every item of the run is
      // centered on the run's vertical span. The last child never starts a run, and a run ends at
      // Count-1 at the latest.
      for (int index1 = 0; index1 < children.Count - 1; ++index1)
      {
        InputElement element = (InputElement) children.GetAt(index1);
        if (inDesignMode || element.GetComponent().Visibility != Visibility.Collapsed)
        {
          BreakType breakType = element.GetBreak();
          if (breakType != BreakType.Row && PanelLayoutRenderer.IsNextVisibleGroupHeader(children, index1, inDesignMode))
            breakType = BreakType.Row;
          if (breakType == BreakType.None)
          {
            int index2;
            for (index2 = index1 + 1; index2 < children.Count - 1; ++index2)
            {
              element = (InputElement) children.GetAt(index2);
              if (inDesignMode || element.GetComponent().Visibility != Visibility.Collapsed)
              {
                breakType = element.GetBreak();
                if (breakType != BreakType.Row && PanelLayoutRenderer.IsNextVisibleGroupHeader(children, index2, inDesignMode))
                  breakType = BreakType.Row;
                if (breakType != BreakType.None)
                  break;
              }
            }
            // Example: items at Y=10 with height 20 and at Y=10 with height 30 span 10 to 40, so
            // the first moves to 10+(30-20)/2 = 15.
            int top = children.GetAt(index1).Y();
            int bottom = top + children.GetAt(index1).Height();
            for (int index3 = index1 + 1; index3 <= index2; ++index3)
            {
              element = (InputElement) children.GetAt(index3);
              if (inDesignMode || element.GetComponent().Visibility != Visibility.Collapsed)
              {
                top = Math.Min(top, element.Y());
                bottom = Math.Max(bottom, element.Y() + element.Height());
              }
            }
            for (int index3 = index1; index3 <= index2; ++index3)
            {
              element = (InputElement) children.GetAt(index3);
              if (inDesignMode || element.GetComponent().Visibility != Visibility.Collapsed)
                element.SetY(top + (bottom - top - element.Height()) / 2);
            }
            // The scan continues after the run's last item.
            index1 = index2;
          }
        }
      }
    }

    /// <summary>
    /// True when the first child after currentIndex that is not collapsed (any child in design mode) is a
    /// group header. False when no such child exists.
    /// </summary>
    private static bool IsNextVisibleGroupHeader(ElementCollection children, int currentIndex, bool inDesignMode)
    {
      for (int index = currentIndex + 1; index < children.Count; ++index)
      {
        InputElement element = (InputElement) children.GetAt(index);
        if (inDesignMode || element.GetComponent().Visibility != Visibility.Collapsed)
          return element is GroupHeaderElement;
      }
      return false;
    }
  }
}
