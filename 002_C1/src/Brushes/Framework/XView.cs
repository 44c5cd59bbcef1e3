/*
 * Hosts a tree of elements inside one scrolling control: it lays the tree out and paints it, and
 * sends keyboard, mouse and focus events to the elements. XView keeps the root element as the only
 * child of a private holder. The event handlers update four tracked elements (focused, captured,
 * active and hovered), and OnPaint both reads and repairs them. When the root reports a client
 * offset, a band above and to the left of that offset stays fixed while the rest scrolls.
 * Painting, hit testing, bounds conversion, ScrollIntoView and BuildScrollableRectangle all apply
 * that same offset. Tab and arrow keys move element focus through GetNextElement, which scans an
 * element's siblings and, optionally, its descendants. ElementContainer is the base for elements
 * that hold children: it runs a three-stage layout (render children, measure to auto size,
 * overlay) and can spread a range of children across a rectangle.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Brushes.Framework
{
	/// <summary>
	/// A control whose whole content is one root element. The fields below hold the per-element
	/// state that the mouse, key and focus handlers update and that OnPaint reads.
	/// </summary>
	[ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class XView : ScrollableControl
	{
        /// <summary>
        /// Holder container whose single child is the root element; it also acts as the ISite for
        /// the tree, reporting this control as its component.
        /// </summary>
        private ElementHolder m_element;
        private bool m_showFocusRectangle = true;
        /// <summary>
        /// Element that receives key events and gets the focus rectangle; changed only through
        /// TrySetFocus, except in OnPaint, which drops it when it leaves the tree.
        /// </summary>
        private Element2 m_focusedElement;
        /// <summary>
        /// Set on mouse down; while set, it receives mouse moves and mouse up even when the pointer
        /// is elsewhere, and OnMouseUp clears it.
        /// </summary>
        private Element2 m_capturedElement;
        /// <summary>
        /// Captured element, or otherwise the nearest enabled ancestor-or-self of the hovered
        /// element; it decides the cursor.
        /// </summary>
        private Element2 m_activeElement;
        /// <summary>
        /// Exact element under the mouse; it receives enter and leave notifications.
        /// </summary>
        private Element2 m_hoveredElement;
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave unless IsMouseInsideXView says
        /// otherwise; while false, UpdateHoverState treats nothing as hovered.
        /// </summary>
        private bool m_mouseInside;
        /// <summary>
        /// When false, keys do not move element focus; TrySetFocus clears it for the duration of
        /// its own Focus() call.
        /// </summary>
        private bool m_handleElementFocus;
        private bool m_showToolTips;
        /// <summary>
        /// Chooses which root dimensions ApplyAutoSize copies from the client size.
        /// </summary>
        private Alignment2 m_autoSizeElement;
        private SmoothingMode m_smoothingMode = SmoothingMode.Default;
        private TextRenderingHint m_textRenderingHint = TextRenderingHint.SystemDefault;
        /// <summary>
        /// While above zero, InvalidateElement does nothing; BeginSuspend and EndSuspend must be
        /// paired so the count returns to zero.
        /// </summary>
        private int m_invalidSuspendCount;
        /// <summary>
        /// Created once in the constructor; InvalidateElementSafely hands elements to it while the
        /// owning form is active.
        /// </summary>
        private PopupFader m_toolTipFilter;
        /// <summary>
        /// Created lazily by the ToolTip property and disposed when ShowToolTips is turned off or
        /// the control is disposed.
        /// </summary>
        private HoverHintProvider m_toolTip;

		public XView()
		{
            // Created first because every Element access goes through the holder.
            m_element = new ElementHolder(this);
            m_toolTipFilter = new PopupFader(this);
            ShowFocusRectangle = true;
		}

        [DefaultValue(null)]
        internal Element2 Element
		{
			get
			{
                return m_element.GetElement();
			}
			set
			{
                // Assigning the same root is a no-op, so tracked state and scroll position
                // survive.
                if (m_element.GetElement() != value)
				{
                    m_element.SetWidth(-1);
					m_element.SetElement(value);
					// The old hovered element has its hover flag cleared before the reference is
					// dropped, so it does not stay marked after leaving the view.
					if (m_hoveredElement != null && m_hoveredElement.IsHovered())
						m_hoveredElement.SetHovered(false);

					// All tracked elements belong to the old tree; the next UpdateHoverState
					// rebuilds hover and active state from the new root.
					m_capturedElement = null;
					m_activeElement = null;
					m_hoveredElement = null;
					m_focusedElement = null;

					// With no active element, UpdateCursor falls back to a null cursor; scrolling
					// returns to the top-left and the whole control repaints.
					this.ApplyAutoSize();
					this.UpdateCursor();
					ScrollPosition = Point.Empty;
					this.Invalidate();
				}
			}
		}

        [DefaultValue(Alignment2.Default)]
        internal Alignment2 AutoSizeElement
		{
            get { return m_autoSizeElement; }
			set
			{
                // Applied at once here; OnPaint also reapplies it on every paint, so later resizes
                // are followed.
                if (m_autoSizeElement != value)
				{
                    m_autoSizeElement = value;
					this.ApplyAutoSize();
				}
			}
		}

		[DefaultValue(true)]
        internal bool ShowFocusRectangle
		{
            get { return m_showFocusRectangle; }
			set
			{
                if (m_showFocusRectangle != value)
				{
                    m_showFocusRectangle = value;
					// Only the focused element is repainted, because the focus rectangle is drawn
					// around it alone.
					if (m_focusedElement != null)
						this.InvalidateElement(m_focusedElement);
				}
			}
		}

		[DefaultValue(false)]
        internal bool ShowToolTips
		{
            get { return m_showToolTips; }
			set
			{
                if (m_showToolTips != value)
				{
                    m_showToolTips = value;
                    // Turning tips off disposes the provider. Turning them on creates nothing; the
                    // ToolTip property builds a provider on the first hover change that needs a
                    // hint.
                    if (!m_showToolTips && m_toolTip != null)
					{
                        m_toolTip.RemoveAllHints();
                        m_toolTip.Dispose();
                        m_toolTip = null;
					}
				}
			}
		}

        [DefaultValue(SmoothingMode.Default)]
        internal SmoothingMode SmoothingMode
		{
            get { return m_smoothingMode; }
			set
			{
                // Causes no repaint; the value takes effect at the next OnPaint or CreateGraphics
                // call.
                m_smoothingMode = value;
			}
		}

        [DefaultValue(TextRenderingHint.SystemDefault)]
        internal TextRenderingHint TextRenderingHint
		{
            get { return m_textRenderingHint; }
			set
			{
                m_textRenderingHint = value;
			}
		}

		/// <summary>
		/// Hides the base method so that measuring graphics match the painting settings; a caller
		/// holding a Control-typed reference still gets the base method.
		/// </summary>
		public new Graphics CreateGraphics()
		{
            Graphics graphics = base.CreateGraphics();
			graphics.SmoothingMode = this.SmoothingMode;
			graphics.TextRenderingHint = this.TextRenderingHint;
			return graphics;
		}

        /// <summary>
        /// Skips null elements, a missing root, and suspended periods. An element that needs layout
        /// invalidates the whole control, because layout can move other elements; otherwise only
        /// its view rectangle is invalidated.
        /// </summary>
        internal void InvalidateElement(Element2 element)
        {
            if (element != null && Element != null && m_invalidSuspendCount <= 0)
			{
                if (element.NeedsLayout)
				{
					this.Invalidate();
					return;
				}

                Rectangle rcAbs = this.GetElementBounds(element);
                if (element.EffectiveStyle.HasShadowInHierarchy())
				{
					// invalidate an extra area
					rcAbs.Width += 4;
					rcAbs.Height += 4;
				}
				this.Invalidate(rcAbs);
			}
		}

		/// <summary>
		/// Calls may nest; each one needs a matching EndSuspend.
		/// </summary>
		internal void BeginSuspend()
		{
            m_invalidSuspendCount++;
		}

		internal void EndSuspend()
		{
            m_invalidSuspendCount--;
            // One full repaint happens when the outermost suspension ends, standing in for the
            // element invalidations that were skipped. A surplus EndSuspend drives the count
            // negative, which InvalidateElement treats as not suspended.
            if (m_invalidSuspendCount == 0)
			{
				this.Invalidate();
			}
		}

        internal Rectangle GetElementBounds(Element2 element)
        {
            return this.GetElementBoundsInView(element, false, false);
        }

        /// <summary>
        /// Converts root-relative bounds to view coordinates. Only the parts beyond the scroll
        /// origin move with the scroll position. Example: origin (0,30) and ScrollPosition (0,-50):
        /// an element at y 100, height 20 has bottom 120 &gt; 30, so its view y is 50; a header at
        /// y 0, height 30 has bottom 30, which is not &gt; 30, so it stays at 0.
        /// </summary>
        internal Rectangle GetElementBoundsInView(Element2 element, bool inner, bool outer)
        {
            Rectangle rcAbs = element.GetRelativeBounds(null, inner, outer);
            // if no scroll, return
            Point ptScroll = this.ScrollPosition;
            if (ptScroll == Point.Empty)
                return rcAbs;

            // shift the bounds by the scroll position outside the fixed area
            Point ptOrigin = this.GetScrollOrigin();
            // Right and Bottom are tested rather than Left and Top, so an element that straddles
            // the origin is shifted as well.
            if (rcAbs.Right > ptOrigin.X)
                rcAbs.X += ptScroll.X;
            if (rcAbs.Bottom > ptOrigin.Y)
                rcAbs.Y += ptScroll.Y;

            // intersect element rcAbs with the scrollable rect
            if (this.IsElementScrolledOut(element))
                rcAbs.Intersect(ScrollableRectangle);

            // For elements that IsElementScrolledOut reports, the intersection above clips the
            // result to the scrollable rectangle, so it never reaches into the fixed band.
            return rcAbs;
        }

        /// <summary>
        /// Returns true only when the root has a non-empty client offset and the element's bounds
        /// in the root start at or past that offset on both axes.
        /// </summary>
        internal bool IsElementScrolledOut(Element2 element)
        {
            bool result = false;
            Element2 root = Element;
            if (root != null)
            {
                Point ptScroll = root.GetClientOffset();
                if (ptScroll != Point.Empty)
                {
                    Rectangle rcAbs = element.GetBoundsIn(root);
                    result = rcAbs.X >= ptScroll.X && rcAbs.Y >= ptScroll.Y;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when neither the element nor an ancestor is visible, enabled and
        /// focusable, or when the current element cancels validation; passing null clears focus.
        /// </summary>
        internal bool TrySetFocus(Element2 element)
        {
            // for non-focusable elements, focus the first focusable ancestor
            if (element != null)
            {
                // Climbs to the first ancestor-or-self that is visible, enabled and focusable in
                // the tree; if there is none, focus stays as it is.
                while (element != null && (!element.IsVisibleInTree || !element.IsEnabledInTree || !element.IsFocusable))
                    element = element.Parent;
                if (element == null)
                    return false;
            }

            // Asking for the element that already has focus returns true without raising any
            // events.
            if (element != m_focusedElement)
            {
                if (m_focusedElement != null)
                {
                    // The current element can veto the change; returning false leaves every field
                    // untouched.
                    CancelEventArgs cea = new CancelEventArgs();
                    m_focusedElement.OnValidating2(cea);
                    if (cea.Cancel)
                        return false;

				    // Once validation passes, the old element gets OnLayoutChanged, which is the
				    // same call OnValidated makes.
				    if (m_focusedElement != null)
					    m_focusedElement.OnLayoutChanged(EventArgs.Empty);
				}

                // The field is updated before OnLostFocus runs, so the old element's handlers
                // already see the new focused element.
                Element2 oldFocusedElement = m_focusedElement;
                m_focusedElement = element;
                if (oldFocusedElement != null)
				{
					oldFocusedElement.OnLostFocus(EventArgs.Empty);
					this.InvalidateElement(oldFocusedElement);
				}
                if (m_focusedElement != null)
                {
                    // Focus() raises OnGotFocus. With HandleElementFocus cleared, that handler
                    // neither picks a first element nor calls OnGotFocus2 a second time; the flag
                    // is restored afterwards.
                    bool bOldHandleElementFocus = HandleElementFocus;
                    HandleElementFocus = false;
                    this.Focus();
                    HandleElementFocus = bOldHandleElementFocus;

					// Checked again because the handlers run by Focus() may have changed the
					// focused element.
					if (m_focusedElement != null)
					{
						m_focusedElement.OnGotFocus2(EventArgs.Empty);
						this.InvalidateElement(m_focusedElement);
					}
				}
			}
			return true;
		}

        internal Element2 FocusedElement
		{
			get
			{
                return m_focusedElement;
			}
		}

        /// <summary>
        /// MousePosition is in screen coordinates; handlers use this current position instead of
        /// the coordinates in the event args.
        /// </summary>
        internal Element2 GetElementUnderMouse()
        {
            Point ptClient = this.PointToClient(Control.MousePosition);
            return this.HitTestElement(ptClient);
        }

        /// <summary>
        /// Reverses the view shift of GetElementBoundsInView before asking the root. Example:
        /// origin (0,30) and ScrollPosition (0,-50): a point at (5,40) has y 40 &gt; 30, so it
        /// becomes (5,90) in root coordinates. A point with y at or below 30 keeps its y.
        /// </summary>
        internal Element2 HitTestElement(Point point)
        {
            if (Element == null)
                return null;

            Point ptScroll = this.ScrollPosition;
            Point ptOrigin = this.GetScrollOrigin();
            if (ptOrigin != Point.Empty)
            {
                if (point.X > ptOrigin.X)
                    point.Offset(-ptScroll.X, 0);
                if (point.Y > ptOrigin.Y)
                    point.Offset(0, -ptScroll.Y);
            }
            else
            {
                point.Offset(-ptScroll.X, -ptScroll.Y);
            }

            return this.Element.HitTest(point);
        }

        internal void ScrollElementIntoView(Element2 element)
        {
            if (element != null)
            {
                // An element inside a scroll view is scrolled into that view's content area first.
                ScrollContent content = element.FindAncestor(typeof(ScrollContent)) as ScrollContent;
                if (content != null)
                    content.ScrollItemIntoView(element);
                // After any inner scroll view has moved, the element's view bounds are taken
                // afresh and this control scrolls to show them.
                Rectangle rcAbs = this.GetElementBounds(element);
                this.ScrollIntoView(rcAbs);
            }
        }

		public void ScrollIntoView(Point pt)
		{
			// A zero-size rectangle, so only the point itself is brought into view.
			Rectangle r = new Rectangle(pt, Size.Empty);
			this.ScrollIntoView(r);
		}

		/// <summary>
		/// The rectangle is in view coordinates. With a scroll origin, the usable area leaves out
		/// the fixed band, and an axis whose rectangle lies wholly within that band is not
		/// scrolled.
		/// </summary>
		public void ScrollIntoView(Rectangle r)
		{
			if (Element == null)
				return;

			Rectangle rcClient = ClientRectangle;
			bool bScrollVert = true, bScrollHorz = true;

			Point ptOrigin = this.GetScrollOrigin();
			if (ptOrigin != Point.Empty)
			{
				if (r.Bottom > ptOrigin.Y)
				{
					rcClient.Y = ptOrigin.Y;
					rcClient.Height -= ptOrigin.Y;
				}
				else
				{
					bScrollVert = false;
				}

				if (r.Right > ptOrigin.X)
				{
					rcClient.X = ptOrigin.X;
					rcClient.Width -= ptOrigin.X;
				}
				else
				{
					bScrollHorz = false;
				}
			}

			Point ptScroll = Point.Empty;
			// The bottom is checked first and then the top, so a rectangle taller than the area
			// ends up with its top visible. Example: client height 200 and origin y 30 give the
			// area 30..200; r at y 250, height 20 gives -70, its top 180 stays >= 30, and
			// ScrollPosition moves by (0,-70).
			if (bScrollVert)
			{
				if (r.Bottom > rcClient.Bottom)
				{
					ptScroll.Y = rcClient.Bottom - r.Bottom;
				}
				if (r.Top + ptScroll.Y < rcClient.Top)
				{
					ptScroll.Y = rcClient.Top - r.Top;
				}
			}
			if (bScrollHorz)
			{
				if (r.Right > rcClient.Right)
				{
					ptScroll.X = rcClient.Right - r.Right;
				}
				if (r.Left + ptScroll.X < rcClient.Left)
				{
					ptScroll.X = rcClient.Left - r.Left;
				}
			}

			if (ptScroll != Point.Empty)
			{
				// The computed delta is added to the current position, which makes it an absolute
				// target.
				ptScroll.Offset(ScrollPosition);
				ScrollPosition = ptScroll;
			}
		}

		internal void InvalidateElementSafely(Element2 element)
		{
			// While the control is live, outside design mode, and its top-level Form is the active
			// form, the element is handed to the fader instead of being invalidated here.
			if (m_toolTipFilter != null
				&& !IsDisposed
				&& !DesignMode
				&& TopLevelControl is Form
				&& !TopLevelControl.IsDisposed
				&& object.ReferenceEquals(Form.ActiveForm, TopLevelControl))
			{
				m_toolTipFilter.SyncElement(element);
				return;
			}

            this.InvalidateElement(element);
		}

        internal HoverHintProvider ToolTip
		{
			get
			{
                // Created on first use as transparent with the hover color scheme; ShowToolTips =
                // false or Dispose releases it.
                if (m_toolTip == null)
				{
                    m_toolTip = new HoverHintProvider();
                    m_toolTip.Transparent = true;
                    m_toolTip.ColorScheme = ItemState.Hover;
				}
                return m_toolTip;
            }
		}

        /// <summary>
        /// The base has no components and returns null.
        /// </summary>
        internal virtual ICollection Components
		{
			get
			{
				return null;
			}
		}

		// privates
        private Point GetScrollOrigin()
        {
            // The root's client offset is the size of the fixed band; with no root there is no
            // band.
            if (Element != null)
                return Element.GetClientOffset();
            return Point.Empty;
        }

        private void ApplyAutoSize()
        {
            if (Element != null)
            {
                // Default leaves the root alone, Left copies the client width, Center copies the
                // client height, and Right copies the whole client size.
                switch (AutoSizeElement)
                {
                    case Alignment2.Default:
                        break;
                    case Alignment2.Left:
                        Element.SetWidth(ClientSize.Width);
                        break;
                    case Alignment2.Center:
                        Element.SetHeight(ClientSize.Height);
                        break;
                    case Alignment2.Right:
                        Element.SetSize(ClientSize);
                        break;
                }
            }
        }

        /// <summary>
        /// Called from UpdateHoverState only when the hovered element changes.
        /// </summary>
        private void UpdateToolTip()
        {
            // The mouse that moves onto the hint window (to click a link in it) keeps that hint.
            if (ShowToolTips && !(m_toolTip != null && m_toolTip.IsMouseOverHint()))
            {
                // Walks from the hovered element up its ancestors and takes the first non-empty
                // name from an INamedElement; if none is found the hint becomes empty.
                string s = string.Empty;
                for (Element2 element = m_hoveredElement; element != null; element = element.Parent)
                {
                    INamedElement elem = element as INamedElement;
                    if (elem != null)
                    {
                        s = elem.Name();
                        if (s != null && s.Length > 0)
                            break;
                    }
                }
                // Name() may return null; normalizing it lets the comparison below match an empty
                // current hint.
                if (s == null)
                    s = string.Empty;

                string currentToolTip = m_toolTip != null 
                    ? m_toolTip.GetHint(this) : string.Empty;
                // Two hovered elements that resolve to the same ancestor name produce the same
                // text, so SetHint is skipped.
                if (s != currentToolTip)
                    ToolTip.SetHint(this, s);
            }
        }

        /// <summary>
        /// Child controls tagged with an Element2 belong to that element. Such a control is removed
        /// when the element is hidden in the tree or hosted elsewhere; decrementing i keeps the
        /// loop on the control that moved into the freed index.
        /// </summary>
        private void SyncHostedControls()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                Control ctl = Controls[i];
                Element2 elem = ctl.Tag as Element2;
                if (elem != null)
                {
                    if (!elem.IsVisibleInTree || elem.GetHostControl() != this)
                    {
                        Controls.RemoveAt(i);
                        i--;
                    }
                    else if (ctl.Visible)
                    {
                        Rectangle rect = this.GetElementBoundsInView(elem, true, true);
                        // A visible control whose element's inner-and-outer rectangle is under 2
                        // pixels in either dimension is detached. If it holds focus, it is instead
                        // moved to (-32000,-32000) with zero size, so it stays a child and keeps
                        // focus.
                        if (rect.Width < 2 || rect.Height < 2)
                        {
                            if (!ctl.ContainsFocus)
                            {
                                ctl.Parent = null;
                            }
                            else
                            {
                                rect = new Rectangle(-32000, -32000, 0, 0);
                                ctl.Bounds = rect;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same removal as SyncHostedControls, but it tests the element's own IsVisible rather than
        /// IsVisibleInTree; it runs on every invalidation and when the handle is destroyed.
        /// </summary>
        private void RemoveStaleControls()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                Element2 elem = Controls[i].Tag as Element2;
                if (elem != null)
                {
                    if (!elem.IsVisible || elem.GetHostControl() != this)
                    {
                        Controls.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The hint provider is released only on explicit disposal, after the base disposal has
            // run.
            if (disposing && m_toolTip != null)
            {
                m_toolTip.RemoveAllHints();
                m_toolTip.Dispose();
                m_toolTip = null;
            }
        }

        /// <summary>
        /// When true, OnGotFocus picks or refreshes an element, and IsInputKey routes keys through
        /// the focused element and navigation.
        /// </summary>
        [DefaultValue(true)]
        internal bool HandleElementFocus
		{
			get
			{
                return m_handleElementFocus;
			}
			set
			{
                m_handleElementFocus = value;
			}
		}

        // Mono asks IsInputKey once more, after PreProcessMessage, about the key that
        // PreProcessMessage has just asked about (.NET asks once). Asking moves the element focus,
        // so the second question gets the first answer; the key's KeyDown ends the wait for it.
        private bool m_preProcessing;
        private Keys m_askedKey;
        private bool m_askedAnswer;

        /// <summary>
        /// The cache is reset for each message, and m_preProcessing is true only during the base
        /// call, which marks a question asked there as the first one.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            m_askedKey = Keys.None;
            m_preProcessing = true;
            bool processed = base.PreProcessMessage(ref msg);
            m_preProcessing = false;
            // A key that was processed here is not asked about again.
            if (processed)
                m_askedKey = Keys.None;
            return processed;
        }

		/// <summary>
		/// Example: Tab during PreProcessMessage moves element focus and stores the answer. A
		/// repeated question about Tab outside preprocessing gets that stored answer, and the cache
		/// is cleared, so focus is not moved twice. Keys.None is never served from the cache.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
            if (!m_preProcessing && keyData == m_askedKey && keyData != Keys.None)
            {
                m_askedKey = Keys.None;
                return m_askedAnswer;
            }
            bool answer = this.IsElementInputKey(keyData);
            if (m_preProcessing)
            {
                m_askedKey = keyData;
                m_askedAnswer = answer;
            }
            return answer;
        }

		private bool IsElementInputKey(Keys keyData)
		{
            if (!HandleElementFocus)
            {
                // Without element focus handling, every key is an input key except Tab and the
                // combination tested alongside Up below.
                return keyData != Keys.Tab && keyData != (Keys.LButton | Keys.Back | Keys.Shift);
            }
		    else
		    {
                // The focused element gets the first chance; true from OnPreviewKey claims the key
                // as input.
                if (FocusedElement != null && FocusedElement.OnPreviewKey(keyData))
				    return true;
			    switch (keyData)
			    {
				    case Keys.Tab:
				    case Keys.Down:
					    // For navigation keys, the answer is whether element focus moved; false
					    // leaves the key to normal dialog-key processing.
					    return this.SelectNextElement(true);
				    case Keys.Up:
				    case Keys.LButton|Keys.Back|Keys.Shift:
					    return this.SelectNextElement(false);
				    default:
					    return base.IsInputKey(keyData);
			    }
            }
		}

		// return the next element starting from this one according to the specified parameters
        internal virtual Element2 GetNextElement(Element2 e, bool forward, bool tabStopOnly, bool nested, bool wrap)
		{
			// Looks only at e's siblings and, with nested, at descendants; it never climbs to the
			// parent's siblings, and it returns null when e has no parent. Forward order: e's
			// descendants, then siblings after e, then (with wrap) siblings from the start up to
			// e. Example: siblings [A,B,C], e = B, forward with wrap: C is checked, then A.
			Element2 next = null;

            if (e == null || e.Parent == null || !e.Parent.HasChildren)
                return next;

			// get list of elements
			ElementCollection list = e.Parent.Children();
            // The sibling ranges always leave out e's own index, so e itself is never returned,
            // though one of its descendants can be.
            int index = list.IndexOf(e);

			if (forward)
			{
        		if (nested && e.HasChildren)
                    next = ScanForwardForElements(e.Children(), 0, e.Children().Count - 1, tabStopOnly, nested);
				if (next == null)
                    next = ScanForwardForElements(list, index + 1, list.Count - 1, tabStopOnly, nested);
				if (next == null)
				{
                    if (wrap)
                        next = ScanForwardForElements(list, 0, index - 1, tabStopOnly, nested);
				}
			}
			else
			{
				if (nested && e.HasChildren)
                    next = ScanBackwardForElements(e.Children(), e.Children().Count - 1, 0, tabStopOnly, nested);
				if (next == null)
                    next = ScanBackwardForElements(list, index - 1, 0, tabStopOnly, nested);
				if (next == null)
				{
                    if (wrap)
                        next = ScanBackwardForElements(list, list.Count - 1, index + 1, tabStopOnly, nested);
				}
			}
			return next;
		}

        /// <summary>
        /// Inclusive range; when first &gt; last, as with index + 1 past the end, nothing is
        /// scanned. Each element is tested before its children (depth-first, pre-order), using its
        /// own IsVisible and IsEnabled() rather than the tree-wide flags.
        /// </summary>
        private static Element2 ScanForwardForElements(ElementCollection list, int first, int last, bool tabStopOnly, bool nested)
		{
			for (int i = first; i <= last; i++)
			{
                Element2 elem = list[i];
				if (elem != null)
				{
                    if (elem.IsVisible && elem.IsEnabled() && elem.IsFocusable)
					{
                        // With tabStopOnly set, only elements that have the TabStop state
                        // qualify.
                        if (!tabStopOnly || elem.HasState(Element2.ElementState.TabStop))
						{
							return elem;
						}
					}

                    if (nested && elem.HasChildren)
                    {
                        elem = ScanForwardForElements(elem.Children(), 0, elem.Children().Count - 1, tabStopOnly, true);
                        if (elem != null)
                            return elem;
                    }
				}
			}
			return null;
		}

        /// <summary>
        /// Walks the range from first down to last and scans children from last to first, but still
        /// tests each element before its children.
        /// </summary>
        private static Element2 ScanBackwardForElements(ElementCollection list, int first, int last, bool tabStopOnly, bool nested)
		{
			for (int i = first; i >= last; i--)
			{
                Element2 elem = list[i];
				if (elem != null)
				{
                    if (elem.IsVisible && elem.IsEnabled() && elem.IsFocusable)
					{
                        if (!tabStopOnly || elem.HasState(Element2.ElementState.TabStop))
							return elem;
					}
                    if (nested && elem.HasChildren)
                    {
                        elem = ScanBackwardForElements(elem.Children(), elem.Children().Count - 1, 0,
                            tabStopOnly, true);
                        if (elem != null)
                            return elem;
                    }
				}
			}
			return null;
		}

        /// <summary>
        /// Tries the next tab stop among the focused element's siblings without wrapping. Failing
        /// that, it offers navigation to the parent and reports success only if focus actually left
        /// this control. Otherwise it retries with wrap. It returns false when nothing is focused
        /// or nothing qualifies.
        /// </summary>
        private bool SelectNextElement(bool forward)
        {
            if (FocusedElement != null)
            {
                Element2 nextElem = this.GetNextElement(FocusedElement, forward, true, false, false);
                if (nextElem != null)
                {
                    nextElem.IsInView();
                    return true;
                }

                if (Parent != null
                    && Parent.SelectNextControl(this, forward, true, true, true)
                    && !ContainsFocus)
                    return true;

                nextElem = this.GetNextElement(FocusedElement, forward, true, false, true);
                if (nextElem != null)
                {
                    nextElem.IsInView();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hosted controls ask through this overload; the control argument is ignored and the
        /// answer is the same as for this view.
        /// </summary>
        internal virtual bool IsInputKey(Control ctl, Keys keyData)
        {
			return IsInputKey(keyData);
		}

        protected override void OnGotFocus(EventArgs e)
		{
            if (HandleElementFocus)
            {
                // Starts from the first root child, or the last when Shift is down. Like any
                // GetNextElement call, the scan covers that child's descendants and the siblings
                // after it, not the child itself.
                if (FocusedElement == null && Element != null && Element.HasChildren)
                {
                    bool forward = (ModifierKeys & Keys.Shift) == 0;
                    ElementCollection list = Element.Children();
                    Element2 elem = forward ? list[0] : list[list.Count - 1];
                    elem = this.GetNextElement(elem, forward, true, true, false);
                    if (elem != null)
                        this.TrySetFocus(elem);
                } 
                else if (FocusedElement != null)
                {
                    // An element that already had focus is notified again and repainted so its
                    // focus rectangle shows.
                    FocusedElement.OnGotFocus2(e);
                    if (FocusedElement != null)
                        this.InvalidateElement(FocusedElement);
                }
            }
            base.OnGotFocus(e);
		}

        protected override void OnLeave(EventArgs e)
		{
            // Clears element focus through validation; if the element cancels, TrySetFocus returns
            // false and the result is ignored.
            this.TrySetFocus(null);
            base.OnLeave(e);
		}

        protected override void OnValidating(CancelEventArgs e)
		{
            // The focused element's cancel sets the same args, so it can cancel validation of the
            // whole control.
            if (FocusedElement != null)
                FocusedElement.OnValidating2(e);
            base.OnValidating(e);
		}

        protected override void OnValidated(EventArgs e)
		{
            // Mirrors TrySetFocus, where a validated element receives OnLayoutChanged.
            if (FocusedElement != null)
                FocusedElement.OnLayoutChanged(e);
            base.OnValidated(e);
		}

        protected override void OnKeyDown(KeyEventArgs e)
		{
            // A KeyDown ends the Mono wait for a repeated question about the key.
            m_askedKey = Keys.None;
            if (m_focusedElement != null)
            {
                // The focused element handles the key first; Element is used without a null check,
                // which relies on the focused element belonging to a root that is present.
                m_focusedElement.OnKeyDown2(e);
                if (Element.NeedsLayout)
                    this.Invalidate();
            }
            // An element that marks the key handled stops the control's own KeyDown event.
            if (!e.Handled)
                base.OnKeyDown(e);
		}

        protected override void OnKeyUp(KeyEventArgs e)
		{
            if (m_focusedElement != null)
            {
                // Same order as OnKeyDown: element first, a full repaint if layout is pending, and
                // the base event only when unhandled.
                m_focusedElement.OnKeyUp2(e);
                if (Element.NeedsLayout)
                    this.Invalidate();
            }
            if (!e.Handled)
                base.OnKeyUp(e);
		}

        protected override void OnKeyPress(KeyPressEventArgs e)
		{
            if (m_focusedElement != null)
            {
                // Same order as OnKeyDown: element first, then a full repaint if layout is
                // pending.
                m_focusedElement.OnKeyPress2(e);
                if (Element.NeedsLayout)
                    this.Invalidate();
            }
            if (!e.Handled)
                base.OnKeyPress(e);
		}

        protected override void OnMouseWheel(MouseEventArgs e)
		{
			// bubble event from the element under the mouse
            Element2 elem = this.GetElementUnderMouse();
            // Bubbling starts only if the element hit is enabled in the tree; the first enabled
            // element whose OnPreviewMouse returns true consumes the wheel, and the control's
            // MouseWheel event is not raised.
            if (elem != null && elem.IsEnabledInTree)
            {
                while (elem != null)
                {
                    if (elem.IsEnabled() && elem.OnPreviewMouse(e))
                        return;
                    elem = elem.Parent;
                }
            }

            base.OnMouseWheel(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
		{
            // A captured element receives every move, even when the mouse is over something else;
            // hover tracking then runs on each move.
            Element2 elem = (m_capturedElement != null) ? m_capturedElement : this.GetElementUnderMouse();
            if (elem != null && elem.IsEnabledInTree)
            {
				// process message
                elem.OnMouseMove2(e);
                if (Element.NeedsLayout)
                    this.Invalidate();
            }

			// track elements
			this.UpdateHoverState();

            base.OnMouseMove(e);
		}

        protected override void OnClick(EventArgs e)
		{
            // Click goes only to the captured element, and only if the mouse is still over it, so
            // pressing on one element and releasing on another delivers no click.
            if (m_capturedElement != null)
            {
                Element2 elem = this.GetElementUnderMouse();
                if (object.ReferenceEquals(elem, m_capturedElement) && elem.IsEnabledInTree)
                {
                    elem.OnClick2(e);
                    if (Element.NeedsLayout)
                        this.Invalidate();
                }
            }

            base.OnClick(e);
		}

        protected override void OnDoubleClick(EventArgs e)
		{
            // No capture check here; the double click goes to whatever enabled element is under
            // the mouse.
            Element2 elem = this.GetElementUnderMouse();
            if (elem != null && elem.IsEnabledInTree)
            {
                elem.OnDoubleClick2(e);
                if (Element.NeedsLayout)
                    this.Invalidate();
            }

            base.OnDoubleClick(e);
		}

        /// <summary>
        /// Mono's control selects itself on a left button press also while a child (an element's
        /// text box) has the focus; Windows' default handling does not, so the focus stays there
        /// and OnMouseDown moves it only to another element.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The flag is set only for the length of the base call, and only for this message
            // while a child rather than this control holds focus; Select reads it.
            m_keepChildFocus = m.Msg == 0x201 && this.ContainsFocus && !this.Focused;
            base.WndProc(ref m);
            m_keepChildFocus = false;
        }

        private bool m_keepChildFocus;

        protected override void Select(bool directed, bool forward)
        {
            // While the flag is set, the self-selection triggered by the message is skipped.
            if (!m_keepChildFocus)
                base.Select(directed, forward);
        }

        protected override void OnMouseDown(MouseEventArgs e)
		{
            Element2 elem = this.GetElementUnderMouse();
            if (elem != null)
            {
                // Focus goes to the control first, then capture is set, then element focus.
                // TrySetFocus may settle on an ancestor or fail validation, while capture stays on
                // the element that was hit.
                if (elem.IsEnabledInTree)
                {
                    bool bSelectable = this.GetStyle(System.Windows.Forms.ControlStyles.Selectable);

                    if (bSelectable && !this.ContainsFocus && !this.DesignMode)
                        this.Focus();

                    m_capturedElement = elem;
                    // When the control is not selectable, element focus is cleared rather than
                    // moved.
                    this.TrySetFocus(bSelectable ? m_capturedElement : null);

                    // Checked again because the focus handlers run element code that may reset
                    // capture.
                    if (m_capturedElement != null)
                    {
                        m_capturedElement.OnMouseDown2(e);
                        if (Element.NeedsLayout)
                            this.Invalidate();
                    }
                }
                else if (m_capturedElement == null && e.Button == MouseButtons.Right)
                {
                    elem.OnMouseDown2(e);
                }
            }

            base.OnMouseDown(e);
		}

        protected override void OnMouseUp(MouseEventArgs e)
		{
            Element2 elem = (m_capturedElement != null) ? m_capturedElement : this.GetElementUnderMouse();
            if (elem != null)
            {
                if (elem.IsEnabledInTree)
                {
                    elem.OnMouseUp2(e);
                    // The element's handler may dispose the control, for example by closing its
                    // form, so nothing more is touched.
                    if (this.IsDisposed)
                        return;
                    if (Element.NeedsLayout)
                        this.Invalidate();
                }
                else if (m_capturedElement == null && e.Button == MouseButtons.Right)
                {
                    elem.OnMouseUp2(e);
                }
            }
            // Capture is always released; the hover update then sends enter and leave events that
            // were deferred while capture was held.
            m_capturedElement = null;

			// track elements
			this.UpdateHoverState();

            base.OnMouseUp(e);
		}

        protected override void OnMouseEnter(EventArgs e)
		{
            m_mouseInside = true;

			// track elements
			this.UpdateHoverState();

            base.OnMouseEnter(e);
		}

        protected override void OnMouseLeave(EventArgs e)
		{
            // The base reports false, so the mouse counts as outside and capture is dropped; an
            // override can keep both.
            if (!this.IsMouseInsideXView())
		    {
                m_mouseInside = false;
                CapturedElement = null;
            }

			// track elements
			this.UpdateHoverState();

            base.OnMouseLeave(e);
		}

        protected virtual bool IsMouseInsideXView()
		{
			return false;
		}

        internal Element2 CapturedElement
		{
            get { return m_capturedElement; }
			set { m_capturedElement = value; }
		}

        internal Element2 HoveredElement
		{
            get { return m_hoveredElement; }
		}

        /// <summary>
        /// Keeps two tracks. Hover is the exact element under the mouse. Active is the captured
        /// element, or else the nearest enabled ancestor-or-self of the hovered one. Example: over
        /// a disabled label inside an enabled panel, the label gets no enter, and the panel becomes
        /// active and supplies the cursor.
        /// </summary>
        internal void UpdateHoverState()
        {
            if (IsDisposed)
                return;

            Element2 hoveredElem = m_mouseInside ? this.GetElementUnderMouse() : null;

            Element2 activeElem = m_capturedElement;
            if (activeElem == null)
            {
                for (Element2 elem = hoveredElem; elem != null; elem = elem.Parent)
                {
                    if (elem.IsEnabledInTree)
                    {
                        activeElem = elem;
                        break;
                    }
                }
            }

            // Leave fires before the field changes and Enter after it; elements disabled in the
            // tree get neither.
            if (hoveredElem != m_hoveredElement)
            {
                // fire Leave
                if (m_hoveredElement != null && m_hoveredElement.IsEnabledInTree)
                    m_hoveredElement.OnMouseLeave2(EventArgs.Empty);

                m_hoveredElement = hoveredElem;

                // fire Enter
                if (m_hoveredElement != null && m_hoveredElement.IsEnabledInTree)
                    m_hoveredElement.OnMouseEnter2(EventArgs.Empty);

                this.UpdateToolTip();
            }

            if (activeElem != m_activeElement)
            {
                // fire Leave
                if (m_activeElement != null && m_activeElement.IsEnabledInTree)
                    m_activeElement.OnDeactivated(EventArgs.Empty);

                m_activeElement = activeElem;

                // fire Enter
                if (m_activeElement != null && m_activeElement.IsEnabledInTree)
                    m_activeElement.OnActivated(EventArgs.Empty);

                // The cursor is recomputed only when the active element changes.
                this.UpdateCursor();
            }
        }

        private void UpdateCursor()
        {
            Cursor cursor = null;
            // The first non-null style cursor on the way up from the active element wins; if there
            // is none, the cursor is null.
            for (Element2 elem = m_activeElement; elem != null; elem = elem.Parent)
            {
                Cursor elemCursor = elem.EffectiveStyle.Cursor;
                if (elemCursor != null)
                {
                    cursor = elemCursor;
                    break;
                }
            }

            if (CursorInternal != cursor)
                CursorInternal = cursor;
        }


        // Drawing
        protected override void OnPaint(PaintEventArgs e)
        {
            // Auto size runs on every paint, so client resizes reach the root before it is laid
            // out.
            this.ApplyAutoSize();
            e.Graphics.SmoothingMode = SmoothingMode;
            e.Graphics.TextRenderingHint = TextRenderingHint;

            if (Element != null)
            {
                // The holder lays out the tree when needed; hover is then recomputed, because
                // elements may have moved under the mouse.
                m_element.OnRender(e.Graphics);

				// Track
				this.UpdateHoverState();

                // Draw element tree
                Rectangle r = Element.BoundsRect;
                r.Location = Point.Empty;
                // The scroll extent is the root's full size measured from zero.
                ScrollSize = r.Size;

                Graphics g = e.Graphics;

                Point ptOrigin = this.GetScrollOrigin();

                // The split is needed only when scrolled and an origin exists; otherwise the whole
                // tree is painted with one offset.
                if (Point.Empty != ScrollPosition && ptOrigin != Point.Empty)
                {
                    // r1 - the upper-left part (does not scroll with text)
                    // r2 - the upper-right part (horizontal scroll only)
                    // r3 - the lower-left part (vertical scroll only)
                    // r4 - the lower-right part (both scroll)

                    Region clip = g.Clip;
                    // Example: origin (40,30) and ScrollPosition (-100,-50). The 40x30 corner is
                    // painted unshifted; the top band (x >= 40, height 30) is shifted by (-100,0);
                    // the left band (y >= 30, width 40) by (0,-50); the rest by (-100,-50). The
                    // clip is restored after each part.
                    Rectangle r1, r2, r3, r4;

                    if (ptOrigin.X > 0 && ptOrigin.Y > 0)
                    {
                        // r1
                        r1 = r2 = r;
                        r1.Size = new Size(ptOrigin.X, ptOrigin.Y);

                        g.IntersectClip(r1);
                        Element.Paint(g, r2);
                        g.Clip = clip;
                    }

                    if (ptOrigin.Y > 0)
                    {
                        // r2
                        r1 = r2 = r;
                        r1.X = ptOrigin.X;
                        r1.Height = ptOrigin.Y;

                        g.IntersectClip(r1);
                        Point ptScroll = ScrollPosition;
                        r2.Offset(ptScroll.X, 0);
                        Element.Paint(g, r2);
                        g.Clip = clip;
                    }

                    if (ptOrigin.X > 0)
                    {
                        // r3
                        r1 = r3 = r;
                        r1.Y = ptOrigin.Y;
                        r1.Width = ptOrigin.X;

                        g.IntersectClip(r1);
                        r3.Offset(0, ScrollPosition.Y);
                        Element.Paint(g, r3);
                        g.Clip = clip;
                    }

                    // r4
                    r1 = r4 = r;
                    r1.Location = ptOrigin;
                    g.IntersectClip(r1);
                    r4.Offset(ScrollPosition);
                    Element.Paint(g, r4);
                    g.Clip = clip;
                }
                else
                {
                    r.Offset(ScrollPosition);
                    Element.Paint(g, r);
                }

                if (Element != null)
                    _ = Element.NeedsLayout;

                // draw focus rectangle
                if (ShowFocusRectangle && Focused && m_focusedElement != null)
                {
                    // The focus rectangle is clipped to the element's outer bounds and drawn along
                    // its inner bounds, and only for a highlighted element.
                    if (m_focusedElement.IsHighlighted)
                    {
                        r = this.GetElementBoundsInView(m_focusedElement, false, true);
                        if (g.IsVisible(r))
                        {
                            Region clip = g.Clip;
                            g.IntersectClip(r);
                            ControlPaint.DrawFocusRectangle(g, 
                                this.GetElementBoundsInView(m_focusedElement, true, false));
                            g.Clip = clip;
                        }
                    }
                }
            }

            if (m_focusedElement != null &&
                (!m_focusedElement.IsVisibleInTree || m_focusedElement.GetHostControl() == null))
            {
                // Clearing the field first means TrySetFocus(null) sees no change, so no
                // validating or lost-focus events reach an element that is already hidden or
                // detached.
                m_focusedElement = null;
                this.TrySetFocus(null);
            }

            // Runs after painting so the hosted controls use the layout that was just computed.
            this.SyncHostedControls();

            base.OnPaint(e);
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
		{
            // Each invalidation removes controls whose elements are hidden or hosted elsewhere.
            this.RemoveStaleControls();
            base.OnInvalidated(e);
		}

        protected override void OnHandleDestroyed(EventArgs e)
        {
            this.RemoveStaleControls();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Removes the fixed band on each axis being scrolled. Example: client 300x200, origin
        /// (40,30), dx 0, dy nonzero gives (0,30,300,170).
        /// </summary>
        protected override Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            Rectangle r = ClientRectangle;
            if (Element != null)
            {
                Point ptOrigin = this.GetScrollOrigin();
                if (dx != 0)
                {
                    r.X += ptOrigin.X;
                    r.Width -= ptOrigin.X;
                }
                if (dy != 0)
                {
                    r.Y += ptOrigin.Y;
                    r.Height -= ptOrigin.Y;
                }
            }
            return r;
        }

        /// <summary>
        /// Private root holder, limited to one child; as an ISite it reports the control and the
        /// control's container, not design mode, no name, and no services.
        /// </summary>
        private class ElementHolder : ElementContainer, ISite
		{
			private Control m_ctl;

            public ElementHolder(Control control)
            {
                m_ctl = control;
            }

            public Element2 GetElement()
            {
                // The root is the first child; an empty holder means no root.
                return this.HasChildren ? this.Children()[0] : null;
            }

            public void SetElement(Element2 element)
            {
                // Clearing before adding keeps at most one child.
                if (element != this.GetElement())
                {
                    this.Children().Clear();
                    if (element != null)
                        this.Children().Add(element);
                }
            }

			IComponent ISite.Component
			{
				get { return m_ctl; }
			}
			IContainer ISite.Container
			{
				get { return m_ctl.Container; }
			}
			bool ISite.DesignMode
			{
				get { return false; }
			}
			string ISite.Name
			{
				get { return null; }
				set { }
			}
			public object GetService(Type serviceType)
			{
				return null;
			}
		}
	}


    /// <summary>
    /// Base for elements that own a child collection; it marks itself not hit-testable.
    /// </summary>
    internal class ElementContainer : Element2
	{
        protected ElementCollection elementList;

		// Construction
        public ElementContainer(TextStyle style)
        {
            this.SetStyle(style);
            this.SetHitTestable(false);
            elementList = new ElementCollection(this);
        }

		public ElementContainer()
            : this(null)
        {
        }

		//  Properties
        public override ElementCollection Children()
        {
            return this.elementList;
        }

        public override void SetChildren(ElementCollection elements)
		{
			// Passing the current collection does nothing. A null collection or one owned by
			// another element throws. Otherwise the collection is swapped and layout is requested.
			if (elements != this.Children())
			{
				if (elements == null)
					throw new ArgumentException("ElementList cannot be null.");
                else if (elements.Owner != this)
					throw new ArgumentException("ElementList has invalid owner Element.");
                elementList = elements;
				this.RequestLayout();
			}
		}

		// Layout
        public override void OnRender(Graphics g)
        {
            // Runs only when layout is pending. Children render first so their bounds are final
            // before MeasureChildren reads them, and the overlay runs last; the flag is cleared at
            // the end.
            if (this.NeedsLayout)
            {
                this.PaintChildren(g);
                this.MeasureChildren();
                this.PaintOverlay(g);
                this.MarkLayoutRequired(false);
            }
        }

        protected virtual void SyncSizeToParent()
        {
            // Each auto-sized axis copies the parent's client width or height.
            if (this.IsAutoSize && this.Parent != null)
            {
                Rectangle r = this.Parent.ClientBounds;
                if (this.IsWidthAuto)
                    Bounds.Width = r.Width;
                if (this.IsHeightAuto)
                    Bounds.Height = r.Height;
            }
        }

		// stage 1 - self defined layout strategy
        protected virtual void PaintChildren(Graphics g)
        {
            foreach (Element2 elem in this.Children())
            {
                if (elem.IsVisible)
                    elem.OnRender(g);
            }
        }

		// stage 2 - adjust bounds to conform children (relative positions exactly)
        protected virtual void MeasureChildren()
        {
            // The content size is the farthest right and bottom edge among visible children, minus
            // this element's client origin. Example: right edges 80 and 120 with ClientBounds.X 10
            // give width 110. With no visible children the size is Size.Empty.
            if (this.IsAutoSize)
            {
				Size size = Size.Empty;
                if (this.Children() != null)
                {
                    bool hasElements = false;
                    foreach (Element2 elem in this.Children())
				    {
                        if (elem.IsVisible)
					    {
						    Rectangle rc = elem.BoundsRect;
                            size.Width = Math.Max(size.Width, rc.Right);
                            size.Height = Math.Max(size.Height, rc.Bottom);
                            hasElements = true;
					    }
				    }
				    if (hasElements)
				    {
                        Rectangle r = ClientBounds;
                        size.Width -= r.X;
                        size.Height -= r.Y;
				    }
                }

                this.SetContentSize(size);
            }
		}

        protected void SetContentSize(Size size)
		{
            if (this.IsAutoSize)
			{
                // The content size is grown by the effective style's InflateBounds before it
                // becomes the auto size.
                Rectangle rc = new Rectangle(Point.Empty, size);
                rc = EffectiveStyle.InflateBounds(rc);
                SetAutoSizeFromSize(rc.Size);
            }
        }

		// stage 3 - self defined layout strategy
        protected virtual void PaintOverlay(Graphics g)
		{
		}

        /// <summary>
        /// Works on children [start, start + count). Invisible children are trimmed from both ends,
        /// and x is the free width, rect.Width minus the span of the first and last, never below
        /// zero. Dotted moves the range by x, Dashed by x / 2, and Double spreads the children.
        /// Example: width 300, span 240 and four visible children give offsets 20, 40 and 60 after
        /// the first.
        /// </summary>
        protected void ArrangeChildrenHorizontally(Rectangle rect, BorderStyle2 align, int start, int count)
        {
            if (this.Children().Count > 0)
            {
                while (count > 0 && !this.Children()[start].IsVisible)
                {
                    start++;
                    count--;
                }

                if (count > 0)
                {
                    // Cannot run past start, because the child at start is visible by now.
                    while (!this.Children()[start + count - 1].IsVisible)
                        count--;

                    int nVisibleCount = 1;
                    for (int i = 1; i < count; i++)
                    {
                        if (this.Children()[start + i].IsVisible)
                            nVisibleCount++;
                    }

                    Element2 first = this.Children()[start];
                    Element2 last = this.Children()[start + count - 1];

                    Rectangle rcAll = Rectangle.Union(first.BoundsRect, last.BoundsRect);
                    int x = Math.Max(0, rect.Width - rcAll.Width);

                    switch (align)
                    {
                        case BorderStyle2.Dotted:
                            this.Children().MoveRange(x, 0, start, count);
                            break;
                        case BorderStyle2.Dashed:
                            this.Children().MoveRange(x / 2, 0, start, count);
                            break;
                        case BorderStyle2.Double:
                            // The loop runs only when count > 1; then the last child is visible,
                            // so nVisibleCount is at least 2 and the division is safe.
                            for (int i = 1; i < count; i++)
                            {
                                Element2 elem = this.Children()[start + i];
                                if (elem.IsVisible)
                                    elem.Offset(x * i / (nVisibleCount - 1), 0);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of ArrangeChildrenHorizontally, using the free height y in place of
        /// x.
        /// </summary>
        protected void ArrangeChildrenVertically(Rectangle rect, BorderStyle2 align, int start, int count)
		{
            if (this.Children().Count > 0)
			{
                while (count > 0 && !this.Children()[start].IsVisible)
				{
					++start;
					--count;
				}

				if (count > 0)
				{
                    while (!this.Children()[start + count - 1].IsVisible)
						--count;

                    int nVisibleCount = 1;
					for (int i = 1; i < count; i++)
					{
                        if (this.Children()[start + i].IsVisible)
                            nVisibleCount++;
					}

                    Element2 first = this.Children()[start];
                    Element2 last = this.Children()[start + count - 1];

                    Rectangle rcAll = Rectangle.Union(first.BoundsRect, last.BoundsRect);
                    int y = Math.Max(0, rect.Height - rcAll.Height);

                    switch (align)
                    {
                        case BorderStyle2.Dotted:
                            this.Children().MoveRange(0, y, start, count);
                            break;
                        case BorderStyle2.Dashed:
                            this.Children().MoveRange(0, y / 2, start, count);
                            break;
                        case BorderStyle2.Double:
                            // As in the horizontal case, the loop needs count > 1, which
                            // guarantees a divisor of at least 1.
                            for (int i = 1; i < count; i++)
                            {
                                Element2 elem = this.Children()[start + i];
                                if (elem.IsVisible)
                                    elem.Offset(0, y * i / (nVisibleCount - 1));
                            }
                            break;
                    }
                }
			}
		}

        protected bool IsRightToLeft()
        {
            // The nearest element, itself included, whose style says Yes or No decides; other
            // values defer to the parent, and the answer is false if nothing decides.
            for (Element2 elem = this; elem != null; elem = elem.Parent)
            {
				switch (elem.EffectiveStyle.RightToLeft)
				{
                    case System.Windows.Forms.RightToLeft.Yes:
						return true;
                    case System.Windows.Forms.RightToLeft.No:
						return false;
				}
            }
            return false;
        }

	}
}
