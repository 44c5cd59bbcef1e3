namespace Brushes.Framework {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;
    
    /// <summary>
    /// Represents the base for all visual elements hosted in an <see cref="XView"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class Element2 {
        
        /// <summary>
        /// Indicates the layout kind of an element.
        /// </summary>
        [Flags()]
        public enum ElementKind : int {
            
            None = 0,
            
            Block = 1,
            
            Inline = 2,
        }
        
        /// <summary>
        /// Indicates states.
        /// </summary>
        [Flags()]
        public enum ElementState : short {
            
            LayoutDirty = 1,
            
            Visible = 2,
            
            WidthAuto = 4,
            
            HeightAuto = 8,
            
            Enabled = 16,
            
            HitTestable = 32,
            
            Focusable = 64,
            
            Highlighted = 128,
            
            TabStop = 256,
            
            Hovered = 512,
            
            Pressed = 1024,
            
            StopPropagation = 2048,
            
            Horizontal = 4096,
        }
        
        protected Element2 ParentElement;
        
        /// <summary>
        /// The elements bounds (position and size).
        /// </summary>
        protected Rectangle Bounds;
        protected TextStyle StyleSource;
        protected ElementState State;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Element2"/> class.
        /// </summary>
        /// <param name="style">Element's style.</param>
        public Element2(TextStyle style) {
            // With a null style nothing happens, because the style equals the still-null
            // StyleSource.
            this.SetStyle(style);
            // All these flags are set at once from an empty state. HitTestable and Focusable stay
            // off, so a base element is ignored by hit testing and focus until they are enabled.
            // SetState notifies here, so an OnStateChanged override runs before a derived
            // constructor body.
            this.SetState((ElementState.Visible 
                            | (ElementState.WidthAuto 
                            | (ElementState.HeightAuto 
                            | (ElementState.Enabled 
                            | (ElementState.Highlighted | ElementState.TabStop))))), true);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Element2"/> class using default values.
        /// </summary>
        public Element2()
            : this(null) {
        }
        
        /// <summary>
        /// Gets the element's parent.
        /// </summary>
        public Element2 Parent {
            get {
                return this.ParentElement;
            }
        }
        
        /// <summary>
        /// Gets the parent at the root of the element tree.
        /// </summary>
        public Element2 Root {
            get {
                Element2 current = this;
                // The walk ends at the element without a parent, which is this element when it is
                // unattached.
                while ((current.Parent != null)) {
                    current = current.Parent;
                }
                return current;
            }
        }
        
        /// <summary>
        /// Gets the element's own <see cref="TextStyle"/>.
        /// </summary>
        public TextStyle Style {
            get {
                return this.StyleSource;
            }
        }
        
        /// <summary>
        /// Sets the element's <see cref="TextStyle"/>.
        /// Requests a layout if the font or the client bounds change, otherwise a redraw.
        /// </summary>
        public void SetStyle(TextStyle style) {
            if ((style != this.Style)) {
                // The old client bounds and font must be read before StyleSource is replaced.
                // Comparing them afterwards decides between a full layout and a plain redraw.
                Rectangle oldClientBounds = this.ClientBounds;
                Font oldFont = TextStyle.GetFont(this);
                // Requested while the old style is still in effect, so the view is invalidated
                // under the old shadow before the style changes.
                if (this.EffectiveStyle.HasShadow) {
                    this.RequestRedraw();
                }
                this.StyleSource = style;
                if (((oldFont != TextStyle.GetFont(this)) || (oldClientBounds != this.ClientBounds))) {
                    this.RequestLayout();
                    return;
                }
                this.RequestRedraw();
            }
        }
        
        /// <summary>
        /// Gets the style resolved for the current state, or the default style if there is none.
        /// </summary>
        public TextStyle EffectiveStyle {
            get {
                TextStyle style = this.ResolveStyle();
                if ((style == null)) {
                    return TextStyle.GetDefault();
                }
                return style;
            }
        }
        
        /// <summary>
        /// Gets the style matching the element's current state. May return null.
        /// </summary>
        /// <returns>The state style or null.</returns>
        internal TextStyle ResolveStyle() {
            // Priority is disabled (BottomStyle), then hovered and pressed (RightStyle), then
            // pressed (LeftStyle), then hovered (TopStyle), then the base style. Each state style
            // falls through to the next when it is null. With no StyleSource the result is null,
            // and EffectiveStyle substitutes the default.
            if ((this.StyleSource != null)) {
                if ((!this.IsEnabledInTree && (this.StyleSource.BottomStyle != null))) {
                    return this.StyleSource.BottomStyle;
                }
                if (((this.IsHovered() && this.IsPressed()) && (this.StyleSource.RightStyle != null))) {
                    return this.StyleSource.RightStyle;
                }
                if ((this.IsPressed() && (this.StyleSource.LeftStyle != null))) {
                    return this.StyleSource.LeftStyle;
                }
                if ((this.IsHovered() && (this.StyleSource.TopStyle != null))) {
                    return this.StyleSource.TopStyle;
                }
                return this.StyleSource;
            }
            return null;
        }
        
        /// <summary>
        /// Gets whether the element is visible.
        /// </summary>
        public bool IsVisible {
            get {
                return this.HasState(ElementState.Visible);
            }
        }
        
        /// <summary>
        /// Sets whether the element is visible.
        /// </summary>
        public void SetVisible(bool value) {
            // Hiding clears hover, so a hidden element keeps no hover styling. Both showing and
            // hiding mark the layout dirty, because visibility changes the space taken.
            if (this.SetState(ElementState.Visible, value)) {
                if (!this.IsVisible) {
                    this.SetState(ElementState.Hovered, false);
                }
                this.MarkLayout(true, true);
            }
        }
        
        /// <summary>
        /// Gets whether the element and all its ancestors are visible.
        /// </summary>
        public bool IsVisibleInTree {
            get {
                Element2 current = this;
                while ((current != null)) {
                    if (!current.IsVisible) {
                        return false;
                    }
                    current = current.Parent;
                }
                return true;
            }
        }
        
        /// <summary>
        /// Gets whether the element is enabled.
        /// </summary>
        public bool IsEnabled() {
                return this.HasState(ElementState.Enabled);
        }
        
        /// <summary>
        /// Sets whether the element is enabled.
        /// </summary>
        public void SetEnabled(bool value) {
            // Disabling clears hover. Only a redraw is requested, because enabled state selects a
            // style and does not change size.
            if (this.SetState(ElementState.Enabled, value)) {
                if (!this.IsEnabled()) {
                    this.SetState(ElementState.Hovered, false);
                }
                this.RequestRedraw();
            }
        }
        
        /// <summary>
        /// Gets whether the element and all its ancestors are enabled.
        /// </summary>
        public virtual bool IsEnabledInTree {
            get {
                // Recurses up the parent chain, so a disabled ancestor disables the whole subtree.
                return (this.IsEnabled() && ((this.Parent == null) || this.Parent.IsEnabledInTree));
            }
        }
        
        /// <summary>
        /// Gets whether the element itself can be hit by the mouse.
        /// </summary>
        public bool IsHitTestable {
            get {
                return this.HasState(ElementState.HitTestable);
            }
        }
        
        public void SetHitTestable(bool value) {
            this.SetState(ElementState.HitTestable, value);
        }
        
        /// <summary>
        /// Gets whether the element can take the focus.
        /// </summary>
        public bool IsFocusable {
            get {
                return this.HasState(ElementState.Focusable);
            }
        }
        
        public void SetFocusable(bool value) {
            this.SetState(ElementState.Focusable, value);
        }
        
        /// <summary>
        /// Gets whether the element is focusable and it and all its ancestors are enabled and visible.
        /// </summary>
        public bool CanReceiveFocus {
            get {
                if (!this.IsFocusable) {
                    return false;
                }
                Element2 current = this;
                // Every ancestor must be both enabled and visible, checked in one walk up the
                // tree.
                while ((current != null)) {
                    if ((!current.IsEnabled() || !current.IsVisible)) {
                        return false;
                    }
                    current = current.Parent;
                }
                return true;
            }
        }
        
        public bool IsHighlighted {
            get {
                return this.HasState(ElementState.Highlighted);
            }
        }
        
        public void SetHighlighted(bool value) {
            this.SetState(ElementState.Highlighted, value);
        }
        
        public bool IsInView() {
            XView view = (this.GetHostControl() as XView);
            if ((view == null)) {
                return false;
            }
            if (!view.TrySetFocus(this)) {
                return false;
            }
            view.ScrollElementIntoView(this);
            return true;
        }
        
        /// <summary>
        /// Gets whether the element is the focused element of a focused view.
        /// </summary>
        public bool HasFocus() {
                XView view = (this.GetHostControl() as XView);
                // Focus counts only while the host view itself is focused.
                if (((view == null) || !view.Focused)) {
                    return false;
                }
                return (view.FocusedElement == this);
        }
        
        /// <summary>
        /// Gets a value indicating whether the element has or contains the focus.
        /// </summary>
        public bool ContainsFocus {
            get {
                XView view = (this.GetHostControl() as XView);
                if (((view != null) && view.Focused)) {
                    Element2 current = view.FocusedElement;
                    // Walks up from the focused element, so an ancestor of the focused element
                    // also contains the focus.
                    while ((current != null)) {
                        if ((current == this)) {
                            return true;
                        }
                        current = current.Parent;
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// Gets whether the mouse is over the element.
        /// </summary>
        public bool IsHovered() {
                return this.HasState(ElementState.Hovered);
        }
        
        /// <summary>
        /// Sets the hover state of the element and its ancestors, redrawing those with a hover style.
        /// </summary>
        public void SetHovered(bool value) {
            if ((value != this.IsHovered())) {
                // Hover is set on this element and each ancestor in turn. Only this element's
                // previous hover state gates the walk. An element with StopPropagation is still
                // updated and then ends the walk.
                Element2 current = this;
                while ((current != null)) {
                    if (((current.SetState(ElementState.Hovered, value) && (current.Style != null)) 
                                && (current.Style.TopStyle != null))) {
                        XView view = (this.GetHostControl() as XView);
                        // With a hover style and a positive Indent, the element is invalidated
                        // through the view only while the top-level control exists and is not
                        // disposed. Otherwise it falls back to RequestRedraw.
                        if (((view != null) && (current.Style.Indent > 0))) {
                            Control topLevel = current.GetHostControl().TopLevelControl;
                            if (((topLevel != null) && !topLevel.IsDisposed)) {
                                view.InvalidateElementSafely(current);
                            }
                        }
                        else {
                            current.RequestRedraw();
                        }
                    }
                    if (current.HasState(ElementState.StopPropagation)) {
                        return;
                    }
                    current = current.Parent;
                }
            }
        }
        
        /// <summary>
        /// Gets whether the element is pressed.
        /// </summary>
        public bool IsPressed() {
                return this.HasState(ElementState.Pressed);
        }
        
        public void SetPressed(bool value) {
            // A redraw is requested only when the pressed state changed and a pressed style
            // exists.
            if (((this.SetState(ElementState.Pressed, value) && (this.Style != null)) 
                        && (this.Style.LeftStyle != null))) {
                this.RequestRedraw();
            }
        }
        
        /// <summary>
        /// Gets bounds of the element. Position is relative to the parent element.
        /// </summary>
        public Rectangle BoundsRect {
            get {
                return this.Bounds;
            }
        }
        
        /// <summary>
        /// Sets bounds of the element and requests a layout if they changed.
        /// </summary>
        public void SetBounds(Rectangle value) {
            if ((value != this.Bounds)) {
                this.Bounds = value;
                this.RequestLayout();
            }
        }
        
        /// <summary>
        /// Gets size of the element.
        /// </summary>
        public Size Size {
            get {
                return this.Bounds.Size;
            }
        }
        
        public void SetSize(Size value) {
            // A negative width or height switches that axis to auto size.
            this.SetWidth(value.Width);
            this.SetHeight(value.Height);
        }
        
        /// <summary>
        /// Returns the bounds of the element relative to the given ancestor, or to the root if null.
        /// </summary>
        /// <param name="relativeElement">The ancestor to which the bounds are relative.</param>
        /// <returns>The element bounds, or an empty rectangle if the element is not a descendant.</returns>
        public Rectangle GetBoundsIn(Element2 relativeElement) {
            return this.GetRelativeBounds(relativeElement, false, false);
        }
        
        /// <summary>
        /// Returns the bounds of the element relative to the given ancestor, or to the root if null.
        /// </summary>
        /// <param name="relativeElement">The ancestor to which the bounds are relative.</param>
        /// <param name="contentOnly">True to deflate the bounds by the element's style.</param>
        /// <param name="limitToMargin">True to clip the bounds to the client areas of the ancestors.</param>
        /// <returns>The element bounds, or an empty rectangle if the element is not a descendant.</returns>
        public Rectangle GetRelativeBounds(Element2 relativeElement, bool contentOnly, bool limitToMargin) {
            // Walks up, adding each ancestor's location, and stops below relativeElement, so that
            // element's own location is never added. With null, the root's location is included.
            // Example: an element at (5,5) in a parent at (10,20) under a root at (0,0) gives
            // (15,25). If relativeElement is not an ancestor, the walk reaches the root and the
            // result is Rectangle.Empty.
            Rectangle bounds = this.BoundsRect;
            if (contentOnly) {
                bounds = this.EffectiveStyle.DeflateBounds(bounds);
            }
            Element2 currentElement = this;
            while (((currentElement.Parent != null) 
                        && (currentElement.Parent != relativeElement))) {
                currentElement = currentElement.Parent;
                bounds.Offset(currentElement.BoundsRect.Location);
                if (limitToMargin) {
                    // The crop rectangle is in the same coordinate space as the running bounds,
                    // because both have just been offset into this ancestor's parent space.
                    Rectangle cropBounds = currentElement.EffectiveStyle.DeflateBounds(currentElement.BoundsRect);
                    bounds.Intersect(cropBounds);
                }
            }
            if ((currentElement.Parent != relativeElement)) {
                return Rectangle.Empty;
            }
            return bounds;
        }
        
        /// <summary>
        /// Gets the client area of the element in its own coordinates.
        /// </summary>
        public Rectangle ClientBounds {
            get {
                Rectangle bounds = new Rectangle(Point.Empty, this.Bounds.Size);
                return this.EffectiveStyle.DeflateBounds(bounds);
            }
        }
        
        /// <summary>
        /// Gets width of the element.
        /// </summary>
        public int Width {
            get {
                return this.Bounds.Width;
            }
        }
        
        public void SetWidth(int value) {
            // A negative width switches the element to auto width, and the negative value is still
            // stored in Bounds. Any non-negative value switches auto width off.
            this.SetState(ElementState.WidthAuto, (value < 0));
            if ((this.Bounds.Width != value)) {
                this.Bounds.Width = value;
                this.MarkLayout(true, true);
            }
        }
        
        /// <summary>
        /// Gets height of the element.
        /// </summary>
        public int Height {
            get {
                return this.Bounds.Height;
            }
        }
        
        public void SetHeight(int value) {
            this.SetState(ElementState.HeightAuto, (value < 0));
            if ((this.Bounds.Height != value)) {
                this.Bounds.Height = value;
                this.MarkLayout(true, true);
            }
        }
        
        /// <summary>
        /// Gets location of the element relative to the parent element.
        /// </summary>
        public Point Location {
            get {
                return this.Bounds.Location;
            }
        }
        
        public void SetLocation(Point value) {
            // Moving the element does not request a layout or redraw. The same holds for SetX,
            // SetY and Offset.
            this.Bounds.Location = value;
        }
        
        /// <summary>
        /// Gets X offset of the element relative to the parent element.
        /// </summary>
        public int X {
            get {
                return this.Bounds.X;
            }
        }
        
        public void SetX(int value) {
            this.Bounds.X = value;
        }
        
        /// <summary>
        /// Gets Y offset of the element relative to the parent element.
        /// </summary>
        public int Y {
            get {
                return this.Bounds.Y;
            }
        }
        
        public void SetY(int value) {
            this.Bounds.Y = value;
        }
        
        /// <summary>
        /// Moves the element about dx in the x-axis and dy in the y-axis.
        /// </summary>
        /// <param name="dx">The amount to move along the x-axis; a negative value moves to the left.</param>
        /// <param name="dy">The amount to move along the y-axis; a negative value moves up.</param>
        public void Offset(int dx, int dy) {
            this.Bounds.Offset(dx, dy);
        }
        
        /// <summary>
        /// Gets a value indicating whether the element's layout is dirty.
        /// </summary>
        public bool NeedsLayout {
            get {
                return this.HasState(ElementState.LayoutDirty);
            }
        }
        
        /// <summary>
        /// Sets the layout dirty state; a dirty element also marks its ancestors and
        /// descendants dirty and is redrawn unless its parent was already dirty.
        /// </summary>
        /// <param name="dirty">Whether the layout is dirty.</param>
        /// <param name="skipContent">True to leave content elements among the descendants unmarked.</param>
        public void MarkLayout(bool dirty, bool skipContent) {
            // Clears or sets only this element's flag. The parent's dirty state is read before the
            // ancestors are marked, so a redraw is requested only when this element is the topmost
            // one newly made dirty. Clearing the flag never touches ancestors or descendants.
            this.SetState(ElementState.LayoutDirty, dirty);
            bool parentNotDirty = ((this.Parent == null) 
                        || !this.Parent.NeedsLayout);
            if (dirty) {
                Element2 container = this.Parent;
                while ((container != null)) {
                    container.SetState(ElementState.LayoutDirty, true);
                    container = container.Parent;
                }
                this.MarkChildrenDirty(skipContent);
            }
            if (parentNotDirty) {
                if (dirty) {
                    this.RequestRedraw();
                }
            }
        }
        
        public void MarkLayoutRequired(bool dirty) {
            this.MarkLayout(dirty, false);
        }
        
        /// <summary>
        /// Marks the layout dirty unless it already is.
        /// </summary>
        public void RequestLayout() {
            // Already dirty elements are left alone, so repeated requests cause no further marking
            // or redraw.
            if (!this.HasState(ElementState.LayoutDirty)) {
                this.MarkLayoutRequired(true);
            }
        }
        
        public virtual int GetExtraWidth() {
            TextStyle style = this.EffectiveStyle;
            Thickness innerMargin = style.InnerMargin;
            return (innerMargin.Bottom 
                        + (style.Border.Bottom 
                        + (style.OuterMargin.Bottom + TextStyle.GetFontHeight(this))));
        }
        
        public virtual ElementKind GetElementKind {
            get { return ElementKind.None; }
        }
        
        /// <summary>
        /// Gets the element's child collection.
        /// </summary>
        public virtual ElementCollection Children() {
                return null;
        }
        
        /// <summary>
        /// Sets the element's child collection.
        /// </summary>
        public virtual void SetChildren(ElementCollection children) {
            throw new NotSupportedException("Base element cannot have children.");
        }
        
        /// <summary>
        /// Tests whether this element contains child elements.
        /// </summary>
        public bool HasChildren {
            get {
                // Null and empty child collections both count as having no children.
                return ((this.Children() != null) 
                            && (this.Children().Count > 0));
            }
        }
        
        /// <summary>
        /// Clones the element, excluding parent.
        /// </summary>
        /// <returns>The cloned element.</returns>
        public virtual Element2 Clone() {
            // MemberwiseClone shares the Children collection and the style reference. A fresh
            // collection is installed before the child clones are added, so the copy does not
            // write into the original's children. The parent is cleared so the clone can be
            // attached elsewhere without SetParent throwing.
            Element2 clone = ((Element2)(this.MemberwiseClone()));
            clone.ParentElement = null;
            if ((this.Children() != null)) {
                clone.SetChildren(new ElementCollection(clone));
                foreach (Element2 child in this.Children()) {
                    clone.Children().Add((child == null) ? null : child.Clone());
                }
            }
            // Only the clone's own dirty flag is cleared. Its descendants keep their flags.
            clone.MarkLayoutRequired(false);
            return clone;
        }
        
        /// <summary>
        /// Lays out the element on the provided graphics object.
        /// </summary>
        public virtual void OnRender(Graphics graphics) {
            this.MarkLayoutRequired(false);
        }
        
        /// <summary>
        /// Lays out the element using the graphics of the host control.
        /// </summary>
        public virtual void Redraw() {
            // The graphics object is disposed once layout finishes.
            using (Graphics graphics = this.GetHostControl().CreateGraphics()) {
                this.OnRender(graphics);
            }
        }
        
        /// <summary>
        /// Paints this element and all of its children,
        /// laying out the element first if the layout is dirty.
        /// </summary>
        public virtual void Paint(Graphics graphics, Rectangle clippingBounds) {
            // Layout runs before the visibility and size checks, so a dirty element is laid out
            // even when it is hidden or clipped away.
            if (this.NeedsLayout) {
                this.OnRender(graphics);
            }
            if (((clippingBounds.Width <= 0) 
                        || ((clippingBounds.Height <= 0) 
                        || (!this.IsVisible 
                        || !graphics.IsVisible(clippingBounds))))) {
                return;
            }
            this.PaintSelf(graphics, clippingBounds);
            if (this.HasChildren) {
                this.PaintChildren(graphics, clippingBounds);
            }
        }
        
        /// <summary>
        /// Paints the child elements.
        /// </summary>
        public virtual void PaintChildren(Graphics graphics, Rectangle clippingBounds) {
            if (this.HasChildren) {
                // Graphics.Clip returns a copy of the clip region. Restoring it afterwards undoes
                // the IntersectClip, so later siblings are not clipped by this element's style.
                Region savedClippingRegion = graphics.Clip;
                if (this.EffectiveStyle.Clip) {
                    graphics.IntersectClip(this.EffectiveStyle.DeflateBounds(clippingBounds));
                }
                for (int i = 0; (i < this.Children().Count); i = (i + 1)) {
                    Element2 child = this.Children().GetAt(i);
                    if (child.IsVisible) {
                        Rectangle childRenderBounds = child.BoundsRect;
                        // clippingBounds holds this element's position in graphics coordinates.
                        // Offsetting by it turns the child's parent-relative bounds into graphics
                        // coordinates.
                        childRenderBounds.Offset(clippingBounds.Location);
                        if (graphics.IsVisible(childRenderBounds)) {
                            child.Paint(graphics, childRenderBounds);
                        }
                    }
                }
                graphics.Clip = savedClippingRegion;
            }
        }
        
        /// <summary>
        /// Renders the element as specified by its effective style.
        /// </summary>
        public virtual void PaintSelf(Graphics graphics, Rectangle clippingBounds) {
            this.EffectiveStyle.Draw(graphics, this, null, clippingBounds);
        }
        
        /// <summary>
        /// Returns the element at the specified point, or null if no element was found there.
        /// </summary>
        /// <returns>The element at the given point in parent coordinates. May return null.</returns>
        public virtual Element2 HitTest(Point p) {
            if ((!this.IsVisible || !this.BoundsRect.Contains(p))) {
                return null;
            }
            if (this.HasChildren) {
                Rectangle ownBounds = this.BoundsRect;
                // p arrives in parent coordinates and is moved into this element's coordinates for
                // the children. The children are tested last to first, so the topmost painted
                // child wins. p is moved back before the element's own checks.
                p.Offset(-ownBounds.X, -this.BoundsRect.Y);
                for (int i = (this.Children().Count - 1); (i >= 0); i = (i - 1)) {
                    Element2 child = this.Children().GetAt(i);
                    if ((child != null)) {
                        Element2 elementAt = child.HitTest(p);
                        if ((elementAt != null)) {
                            return elementAt;
                        }
                    }
                }
                ownBounds = this.BoundsRect;
                p.Offset(ownBounds.X, this.BoundsRect.Y);
            }
            // Children are tested even when this element is not hit-testable, so a non-testable
            // container can still return a descendant.
            if (!this.IsHitTestable) {
                return null;
            }
            Rectangle bounds = this.EffectiveStyle.OuterMargin.Deflate(this.BoundsRect);
            if (!bounds.Contains(p)) {
                return null;
            }
            // The outer path is built and tested only for a non-empty TextPadding. Otherwise the
            // margin-deflated rectangle decides alone.
            if ((this.EffectiveStyle.TextPadding != Corners.Empty)) {
                GraphicsPath path = this.EffectiveStyle.CreateOuterPath(bounds);
                try {
                    if (!path.IsVisible(p)) {
                        return null;
                    }
                }
                finally {
                    if ((path != null)) {
                        ((IDisposable)(path)).Dispose();
                    }
                }
            }
            return this;
        }
        
        /// <summary>
        /// Returns the first ancestor that is derived from or assignable to the given type.
        /// </summary>
        /// <param name="type">The parent element type to look for.</param>
        /// <returns>The element found, or null if not found.</returns>
        public Element2 FindAncestor(Type type) {
            Element2 current = this.Parent;
            while ((current != null)) {
                if (type.IsAssignableFrom(current.GetType())) {
                    return current;
                }
                current = current.Parent;
            }
            return null;
        }
        
        /// <summary>
        /// Returns the client offset of this element.
        /// </summary>
        /// <returns>Point.Empty</returns>
        public virtual Point GetClientOffset() {
            return Point.Empty;
        }
        
        /// <summary>
        /// Determines whether the given element is this element or one of its ancestors.
        /// </summary>
        /// <param name="element">Element to look for.</param>
        /// <returns>True if found, otherwise false.</returns>
        public bool ContainsElement(Element2 element) {
            Element2 find = this;
            while ((find != null)) {
                if ((find == element)) {
                    return true;
                }
                find = find.Parent;
            }
            return false;
        }
        
        /// <summary>
        /// Gets the control which hosts the element tree of this element.
        /// </summary>
        /// <returns>The host control or null.</returns>
        public Control GetHostControl() {
            // A host is found only when the root element implements ISite and its Component is a
            // Control. Otherwise the result is null.
            ISite site = (this.Root as ISite);
            if ((site == null)) {
                return null;
            }
            return (site.Component as Control);
        }
        
        /// <summary>
        /// Invalidates the element in its view, updating the view if requested.
        /// </summary>
        public void InvalidateView(bool update) {
            XView view = (this.GetHostControl() as XView);
            if ((view != null)) {
                view.InvalidateElement(this);
                if (update) {
                    view.Update();
                }
            }
        }
        
        /// <summary>
        /// Invalidates the element in its view without updating the view.
        /// </summary>
        public void RequestRedraw() {
            this.InvalidateView(false);
        }
        
        public virtual void OnActivated(EventArgs e) {
            // Hover is set only while some form of the application is active.
            if ((Form.ActiveForm != null)) {
                this.SetHovered(true);
            }
        }
        
        public virtual void OnDeactivated(EventArgs e) {
            this.SetHovered(false);
        }
        
        /// <summary>
        /// Called when the mouse enters the element's area.
        /// </summary>
        public virtual void OnMouseEnter2(EventArgs e) {
            // Re-entering while already hovered with the left button still down restores the
            // pressed state cleared by OnMouseLeave2.
            if ((this.IsHovered() 
                        && ((Control.MouseButtons & MouseButtons.Left) 
                        != MouseButtons.None))) {
                this.SetPressed(true);
            }
        }
        
        /// <summary>
        /// Called when the mouse leaves the element's area.
        /// </summary>
        public virtual void OnMouseLeave2(EventArgs e) {
            this.SetPressed(false);
        }
        
        public virtual void OnMouseDown2(MouseEventArgs e) {
            if ((e.Button == MouseButtons.Left)) {
                this.SetPressed(true);
            }
        }
        
        public virtual bool OnPreviewMouse(MouseEventArgs e) {
            return false;
        }
        
        public virtual void OnMouseUp2(MouseEventArgs e) {
            if ((e.Button == MouseButtons.Left)) {
                this.SetPressed(false);
            }
        }
        
        public virtual void OnMouseMove2(MouseEventArgs e) {
        }
        
        public virtual void OnClick2(EventArgs e) {
        }
        
        public virtual void OnDoubleClick2(EventArgs e) {
        }
        
        /// <summary>
        /// Called when the element gets focus.
        /// </summary>
        public virtual void OnGotFocus2(EventArgs e) {
            this.SetHovered(true);
        }
        
        /// <summary>
        /// Called when the element loses focus.
        /// </summary>
        public virtual void OnLostFocus(EventArgs e) {
            // The pressed state is cleared before hover, so both states are off when focus leaves.
            this.SetPressed(false);
            this.SetHovered(false);
        }
        
        public virtual void OnValidating2(CancelEventArgs e) {
        }
        
        public virtual void OnLayoutChanged(EventArgs e) {
        }
        
        public virtual bool OnPreviewKey(Keys e) {
            return false;
        }
        
        public virtual void OnKeyDown2(KeyEventArgs e) {
        }
        
        public virtual void OnKeyUp2(KeyEventArgs e) {
        }
        
        public virtual void OnKeyPress2(KeyPressEventArgs e) {
        }
        
        /// <summary>
        /// Called when the state flags have changed.
        /// </summary>
        protected virtual void OnStateChanged(ElementState previousState) {
        }
        
        private void MarkChildrenDirty(bool skipContent) {
            if (this.HasChildren) {
                // The walk stops at children that are already dirty and does not descend into
                // them. Their subtrees are treated as already marked. With skipContent, a
                // ContentElement and everything below it are left as they are.
                foreach (Element2 child in this.Children()) {
                    if (((child != null) 
                                && !child.NeedsLayout)) {
                        if ((!skipContent || !(child is ContentElement))) {
                            child.SetState(ElementState.LayoutDirty, true);
                            child.MarkChildrenDirty(skipContent);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the parent of the element and requests a layout.
        /// </summary>
        internal void SetParent(Element2 owner) {
            // Re-parenting to a different non-null owner throws, so an element must be detached
            // with null first. Passing the current parent again is allowed and requests a layout
            // again.
            if (((this.ParentElement != null) 
                        && ((owner != null) 
                        && (this.ParentElement != owner)))) {
                throw new ArgumentException("Element is already a child of another Element.");
            }
            this.ParentElement = owner;
            if ((owner != null)) {
                this.RequestLayout();
            }
        }
        
        /// <summary>
        /// Gets a value that indicates whether the flag has been set.
        /// </summary>
        internal bool HasState(ElementState value) {
            // With several flags combined, this is true only when all of them are set.
            return (((short)(this.State) & (short)(value)) == ((short)(value)));
        }
        
        /// <summary>
        /// Sets the flag, notifying about the change.
        /// </summary>
        internal bool SetState(ElementState value, bool flag) {
            return this.SetStateFlag(value, flag, true);
        }
        
        /// <summary>
        /// Sets the flag, optionally notifying about the change.
        /// </summary>
        internal bool SetStateFlag(ElementState value, bool flag, bool notify) {
            // Returns true only when the state actually changed. OnStateChanged runs only in that
            // case and only when notify is set.
            ElementState previousState = this.State;
            if (flag) {
                this.State = ((ElementState)((short)(this.State) | 
                        (short)(value)));
            }
            else {
                this.State = ((ElementState)((short)(this.State) & ~((short)(value))));
            }
            if ((this.State != previousState)) {
                if (notify) {
                    this.OnStateChanged(previousState);
                }
                return true;
            }
            return false;
        }
        
        internal bool IsAutoSize {
            get {
                return (this.IsWidthAuto || this.IsHeightAuto);
            }
        }
        
        internal bool IsWidthAuto {
            get {
                return this.HasState(ElementState.WidthAuto);
            }
        }
        
        internal bool IsHeightAuto {
            get {
                return this.HasState(ElementState.HeightAuto);
            }
        }
        
        internal void SetAutoWidth(int width) {
            // Ignored for negative sizes and when width is not auto. This lets layout code push
            // measured sizes without overriding an explicit width.
            if ((((width > -1) 
                        && (this.Bounds.Width != width)) 
                        && this.IsWidthAuto)) {
                this.Bounds.Width = width;
                this.MarkLayout(true, true);
            }
        }
        
        internal void SetAutoHeight(int height) {
            if ((((height > -1) 
                        && (this.Bounds.Height != height)) 
                        && this.IsHeightAuto)) {
                this.Bounds.Height = height;
                this.MarkLayout(true, true);
            }
        }
        
        internal void SetAutoSize(int width, int height) {
            this.SetAutoWidth(width);
            this.SetAutoHeight(height);
        }
        
        internal void SetAutoSizeFromSize(Size size) {
            this.SetAutoWidth(size.Width);
            this.SetAutoHeight(size.Height);
        }
        
        internal void Arrange(Graphics graphics, Rectangle bounds) {
            // SetWidth and SetHeight clear the auto flags for non-negative sizes. The flags are
            // saved here and restored after OnRender, so arranging does not turn an auto-sized
            // element into a fixed-size one. The final call clears the dirty flag that the setters
            // raised.
            bool widthAuto = this.IsWidthAuto;
            bool heightAuto = this.IsHeightAuto;
            this.SetX(bounds.X);
            this.SetY(bounds.Y);
            this.SetWidth(bounds.Width);
            this.SetHeight(bounds.Height);
            this.OnRender(graphics);
            this.SetState(ElementState.HeightAuto, heightAuto);
            this.SetState(ElementState.WidthAuto, widthAuto);
            this.MarkLayoutRequired(false);
        }
        
        /// <summary>
        /// Loads an image resource that is compiled into the assembly.
        /// </summary>
        /// <param name="resourceName">A string with the path and name of the resource.</param>
        /// <returns>An Image object that represents the desired image.</returns>
        public static Image LoadImage(string resourceName) {
            return ResourceLoader.GetImage(resourceName);
        }
        
        /// <summary>
        /// Loads a bitmap resource that is compiled into the assembly.
        /// </summary>
        /// <param name="resourceName">A string with the path and name of the resource.</param>
        /// <returns>A Bitmap object that represents the desired image.</returns>
        public static Bitmap LoadBitmap(string resourceName) {
            // The cast throws InvalidCastException when the resource is an Image that is not a
            // Bitmap.
            return ((Bitmap)(ResourceLoader.GetImage(resourceName)));
        }
        
        /// <summary>
        /// Searches the visible and enabled element tree for a content element whose text
        /// has the given mnemonic and returns its flagged ancestor.
        /// </summary>
        /// <returns>The target found, or null.</returns>
        public static IFlagged FindMnemonicTarget(Element2 element, char mnemonic) {
            // An invisible or disabled subtree is pruned at its top. The search is depth-first,
            // parent before children, and the first match is returned.
            if ((!element.IsVisibleInTree || !element.IsEnabledInTree)) {
                return null;
            }
            ContentElement content = (element as ContentElement);
            // Only content whose style shows hotkey prefixes can match. A match without an
            // IFlagged ancestor does not stop the search into its children.
            if (((content != null) && (content.EffectiveStyle.HotkeyPrefix == HotkeyPrefix.Show))) {
                string text = (content.GetContent() as string);
                if (((text != null) && Control.IsMnemonic(mnemonic, text))) {
                    IFlagged target = (content.FindAncestor(typeof(IFlagged)) as IFlagged);
                    if ((target != null)) {
                        return target;
                    }
                }
            }
            if (element.HasChildren) {
                foreach (Element2 child in element.Children()) {
                    IFlagged found = FindMnemonicTarget(child, mnemonic);
                    if ((found != null)) {
                        return found;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Converts a screen point to element coordinates.
        /// </summary>
        public Point ScreenToElement(Point p) {
            // The point goes from screen to host client coordinates, then subtracts the element's
            // root-relative position, which includes the root's own location.
            p = this.GetHostControl().PointToClient(p);
            Rectangle bounds = this.GetBoundsIn(null);
            p.Offset(-bounds.X, -bounds.Y);
            return p;
        }
        
        /// <summary>
        /// Converts an element point to screen coordinates.
        /// </summary>
        public Point ElementToScreen(Point p) {
            p = this.GetHostControl().PointToScreen(p);
            p.Offset(this.GetBoundsIn(null).Location);
            return p;
        }
    }
}
