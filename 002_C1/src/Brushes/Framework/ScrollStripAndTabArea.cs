/*
 * Provides two composite elements that depend on a fixed child order. ScrollStrip holds a previous
 * button, a scrolling content element and a next button, and its render pass lays these out again,
 * showing, enabling and resizing the buttons from the content's scroll offset. Clicking a button
 * moves the offset by Step and requests layout, so the next render repeats those checks. TabArea
 * pairs a header panel docked on top with a content panel. SyncSelection copies each header tab's
 * linked element into the content panel and shows only the selected one.
 */
namespace Brushes.Framework
{
    internal class ScrollStrip : ImageContentElement
    {
        /// <summary>
        /// Shared by every ScrollStrip; the first constructor call builds it and later instances
        /// reuse the same object.
        /// </summary>
        private static TextStyle s_defStyle;
        private int _increment = 5;
        private bool _lockScroll = true;

        public ScrollStrip(TextStyle parent)
            : base()
        {
            // A null parent is passed straight through; the parameterless constructor relies on
            // this.
            this.SetStyle(parent);
            if (s_defStyle == null)
            {
                TextStyle st = new TextStyle();
                st.Border = new Thickness(1);
                st.TextPadding = new Corners(5);
                st.FillColor = System.Drawing.SystemColors.Control;
                st.HorizontalAlign = BorderStyle2.Dashed;
                st.VerticalAlign = BorderStyle2.Dashed;
                // The clone is taken before the next line, so LeftStyle matches the base style
                // except for its darker fill.
                st.LeftStyle = st.Clone();
                st.LeftStyle.FillColor = System.Drawing.SystemColors.ControlDark;

                s_defStyle = st;
            }
            // The order of these three additions matters: PrevButton, Thumb and NextButton read
            // children 0, 1 and 2 by position, so adding or reordering children breaks those
            // properties.
            this.Children().Add(new RepeatButtonItem(s_defStyle, new object[] { "prev" }));
            this.Children().Add(new ScrollContent());
            this.Children().Add(new RepeatButtonItem(s_defStyle, new object[] { "next" }));
            // Only the two RepeatButtonItem children get the handler; the ScrollContent in the
            // middle fails the cast and is skipped.
            foreach (Element2 ele in this.Children())
            {
                RepeatButtonItem hb = ele as RepeatButtonItem;
                if (hb != null)
                {
                    hb.SetFocusable(true);
                    hb.SetHighlighted(false);
                    hb.Activated += new System.EventHandler(this.SpinButton1_MouseRepeat);
                }
            }
        }

        public ScrollStrip()
            : this(null)
        {
        }

        /// <summary>
        /// Does work only while NeedsLayout is set and returns without drawing otherwise. It runs
        /// base.OnRender several times as a layout pass, once after each size change, so the button
        /// sizes and visibility it reads are up to date.
        /// </summary>
        public override void OnRender(System.Drawing.Graphics g)
        {
            if (NeedsLayout)
            {
                Element2 paramPrev = PrevButton;
                Element2 paramNext = NextButton;
                ScrollContent paramTabBounds = Thumb;
                // The offset is captured before any layout pass and written back at the end. Every
                // visibility test below uses this cached value, not the offset after the passes.
                System.Drawing.Point paramCachedScrollOffset = paramTabBounds.GetScrollOffset();
                base.OnRender(g);
                // With ScrollEnabled true both buttons stay visible and keep their space, and the
                // content is never shrunk. With it false they start hidden and are shown only if
                // the offset tests below call for them.
                paramNext.SetVisible(this.ScrollEnabled);
                paramPrev.SetVisible(this.ScrollEnabled);
                paramNext.SetEnabled(false);
                paramPrev.SetEnabled(false);
                if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
                {
                    paramTabBounds.SetHeight(ClientBounds.Height);
                    base.OnRender(g);
                    // Example, vertical with ScrollEnabled false: content height 100, prev height
                    // 20, cached Y of 10 shows and enables prev and shrinks the content to 80. The
                    // next test then compares 10 against 80 minus Track.Height.
                    if ((paramCachedScrollOffset.Y != 0))
                    {
                        paramPrev.SetVisible(true);
                        paramPrev.SetEnabled(true);
                        if (!(this.ScrollEnabled))
                        {
                            paramTabBounds.SetHeight((paramTabBounds.Height - paramPrev.Height));
                            base.OnRender(g);
                        }
                    }
                    // This compares against the content height after any shrink made for the
                    // previous button just above.
                    if ((paramCachedScrollOffset.Y > (paramTabBounds.Height - Track.Height)))
                    {
                        paramNext.SetVisible(true);
                        paramNext.SetEnabled(true);
                        if (!(this.ScrollEnabled))
                        {
                            paramTabBounds.SetHeight((paramTabBounds.Height - paramNext.Height));
                            base.OnRender(g);
                        }
                    }
                }
                else
                {
                    paramTabBounds.SetWidth(ClientBounds.Width);
                    base.OnRender(g);
                    if ((paramCachedScrollOffset.X != 0))
                    {
                        paramPrev.SetVisible(true);
                        paramPrev.SetEnabled(true);
                        if (!(this.ScrollEnabled))
                        {
                            paramTabBounds.SetWidth((paramTabBounds.Width - paramPrev.Width));
                            base.OnRender(g);
                        }
                    }
                    if ((paramCachedScrollOffset.X > (paramTabBounds.Width - Track.Width)))
                    {
                        paramNext.SetVisible(true);
                        paramNext.SetEnabled(true);
                        if (!(this.ScrollEnabled))
                        {
                            paramTabBounds.SetWidth((paramTabBounds.Width - paramNext.Width));
                            base.OnRender(g);
                        }
                    }
                }
                // Puts the cached offset back and renders the content once more with it, then
                // clears the layout flag so later renders skip this block.
                paramTabBounds.SetScrollOffset(paramCachedScrollOffset);
                paramTabBounds.OnRender(g);
                this.MarkLayoutRequired(false);
                return;
            }
        }

        /// <summary>
        /// The previous button adds Step to the offset and the next button subtracts it. With the
        /// default Step of 5, a previous click on a vertical strip at offset (0, 10) gives (0, 15).
        /// </summary>
        private void SpinButton1_MouseRepeat(object sender, System.EventArgs e)
        {
            System.Drawing.Point curPoint = ThumbLocation;
            int dirn = (sender == (object)PrevButton ? Step : -Step);
            if (Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                curPoint.Offset(0, dirn);
            }
            else
            {
                curPoint.Offset(dirn, 0);
            }
            ThumbLocation = curPoint;
        }

        public System.Drawing.Point ThumbLocation
        {
            get
            {
                return Thumb.GetScrollOffset();
            }
            // Sets the offset and requests layout, so the next OnRender recomputes which buttons
            // are visible and enabled.
            set
            {
                Thumb.SetScrollOffset(value);
                this.RequestLayout();
                return;
            }
        }

        public int Step
        {
            get
            {
                return _increment;
            }
            set
            {
                _increment = value;
                return;
            }
        }

        /// <summary>
        /// The getter reads only the previous button, and the setter writes the same value to both
        /// buttons, so the two stay equal when changed through this property. MaxPosition and
        /// Length below follow the same pattern with HoverDelay and Interval.
        /// </summary>
        public int MinPosition
        {
            get
            {
                return PrevButton.InitialDelay;
            }
            set
            {
                RepeatButtonItem prev = PrevButton;
                int param;
                NextButton.InitialDelay = param = value;
                prev.InitialDelay = param;
                return;
            }
        }

        public int MaxPosition
        {
            get
            {
                return PrevButton.HoverDelay;
            }
            set
            {
                RepeatButtonItem prev = PrevButton;
                int param;
                NextButton.HoverDelay = param = value;
                prev.HoverDelay = param;
                return;
            }
        }

        public int Length
        {
            get
            {
                return PrevButton.Interval;
            }
            set
            {
                RepeatButtonItem prev = PrevButton;
                int param;
                NextButton.Interval = param = value;
                prev.Interval = param;
                return;
            }
        }

        public bool ScrollEnabled
        {
            // Its default of true keeps both buttons shown. The setter requests layout only when
            // the value actually changes.
            get
            {
                return _lockScroll;
            }
            set
            {
                if ((value != _lockScroll))
                {
                    _lockScroll = value;
                    this.RequestLayout();
                }
            }
        }

        public RepeatButtonItem PrevButton
        {
            get
            {
                return (this.Children()[0] as RepeatButtonItem);
            }
        }

        public RepeatButtonItem NextButton
        {
            get
            {
                return (this.Children()[2] as RepeatButtonItem);
            }
        }

        public ScrollContent Thumb
        {
            get
            {
                return (this.Children()[1] as ScrollContent);
            }
        }

        /// <summary>
        /// The element scrolled by Thumb. OnRender subtracts its height or width when deciding
        /// whether the next button is needed.
        /// </summary>
        public Element2 Track
        {
            get
            {
                return Thumb.GetFirstItem();
            }
            set
            {
                Thumb.SetItem(value);
                return;
            }
        }

        /// <summary>
        /// The height of the buttons for a vertical strip, or their width otherwise. The getter
        /// reads only the previous button.
        /// </summary>
        public int PrimarySize
        {
            get
            {
                Element2 prev = PrevButton;
                if ((Orientation == System.Windows.Forms.Orientation.Vertical))
                {
                    return prev.Height;
                }
                else
                {
                    return prev.Width;
                }
            }
            set
            {
                if ((Orientation == System.Windows.Forms.Orientation.Vertical))
                {
                    RepeatButtonItem prev = PrevButton;
                    int param;
                    NextButton.SetHeight(param = value);
                    prev.SetHeight(param);
                }
                else
                {
                    RepeatButtonItem prev = PrevButton;
                    int param;
                    NextButton.SetWidth(param = value);
                    prev.SetWidth(param);
                }
            }
        }
    }

    /// <summary>
    /// Child 0 is the header panel docked on top and child 1 is the content panel. HeaderArea and
    /// ContentArea read those positions, so the constructor's order must be kept.
    /// </summary>
    internal class TabArea : DockPanel
    {

        public TabArea(TextStyle parent)
            : base(parent)
        {
            TabPanel tarrow = new TabPanel();
            this.AddDocked(tarrow, System.Windows.Forms.DockStyle.Top);
            TabPanel tbound = new TabPanel();
            this.Children().Add(tbound);
        }

        public TabArea()
            : this(null)
        {
        }

        public TabPanel HeaderArea
        {
            get
            {
                return (this.Children()[0] as TabPanel);
            }
        }

        public TabPanel ContentArea
        {
            get
            {
                return (this.Children()[1] as TabPanel);
            }
        }

        /// <summary>
        /// The getter returns the first header TabItem whose IsInTab() is true, or null if none is.
        /// The setter does nothing for null, throws if the value is not in the header panel, and
        /// otherwise only calls SetIncludedInTab(true) on it.
        /// </summary>
        public TabItem SelectedPage
        {
            get
            {
                TabItem ta;
                foreach (Element2 ele in HeaderArea.Children())
                {
                    ta = ele as TabItem;
                    if (ta != null && ta.IsInTab())
                    {
                        return ta;
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (!(HeaderArea.Children().Contains(value)))
                    {
                        throw new System.ArgumentException("Element is not a member of the TabArea.Children collection");
                    }
                    value.SetIncludedInTab(true);
                }
            }
        }

        /// <summary>
        /// The same collection as HeaderArea.Children(), so changes made through it change the
        /// header panel directly.
        /// </summary>
        public ElementCollection HeaderItems
        {
            get
            {
                return HeaderArea.Children();
            }
        }

        public void ClearTabs()
        {
            HeaderArea.Children().Clear();
            HeaderItems.Clear();
        }

        /// <summary>
        /// Returns the first header TabItem whose linked element lies within item, or null if none
        /// matches. The order of the header children decides which match wins.
        /// </summary>
        public TabItem FindPage(Element2 item)
        {
            TabItem toi;
            foreach (Element2 ele in HeaderArea.Children())
            {
                toi = ele as TabItem;
                if (toi != null && item.ContainsElement(toi.LinkedTabItem))
                {
                    return toi;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds each header tab's linked element to the content panel only if it is not already
        /// there, so calling this repeatedly adds nothing twice.
        /// </summary>
        internal void SyncSelection()
        {
            ElementCollection children = ContentArea.Children();
            TabItem ti;
            foreach (Element2 ele in HeaderArea.Children())
            {
                ti = ele as TabItem;
                if (ti != null && !(children.Contains(ti.LinkedTabItem)))
                {
                    children.Add(ti.LinkedTabItem);
                }
            }
            TabItem selItem = SelectedPage;
            // Each content child is shown only if it is the selected tab's linked element,
            // compared by reference. With no selected tab, every content child is hidden,
            // including any child that no header tab links to.
            foreach (Element2 child in children)
            {
                child.SetVisible((selItem != null && (object)child == (object)selItem.LinkedTabItem));
            }
        }

        protected virtual void OnLayoutChanged()
        {
        }
    }
}
