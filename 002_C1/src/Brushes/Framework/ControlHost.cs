/*
 * Hosts a WinForms control inside an element tree. The element subscribes to the control's focus,
 * mouse, click and text events and forwards them as element events. On state changes, rendering
 * and painting, it pushes its enabled state, colors and font onto the control and moves the
 * control to the element's bounds within the hosting XView. The control's Tag points back to the
 * element, and subscriptions are added or removed only in SetControl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brushes.Framework
{
    internal class ControlHost : Element2, IControlHost
    {
        /// <summary>
        /// Current control; while it is null, the style and bounds updates are skipped.
        /// </summary>
        private Control hostedControl;

        // ** ctor
        public ControlHost(TextStyle dom, Control ctl)
            : base(dom)
        {
            // Routed through SetControl so that event wiring and auto-size also apply to the
            // initial control.
            SetControl(ctl);
        }
        public ControlHost(TextStyle dom)
            : this(dom, null)
        { }
        public ControlHost(Control ctl)
            : this(null, ctl)
        { }
        public ControlHost()
            : this(null, null)
        { }

        // ** implementation
        /// <summary>
        /// Gets the control hosted by this site.
        /// </summary>
        public Control GetControl()
        {
            return hostedControl;
        }
        /// <summary>
        /// Sets the control hosted by this site.
        /// </summary>
        public void SetControl(Control value)
        {
            // Unsubscribes the old control and clears its Tag before wiring the new one, so a
            // replaced control stops driving this element; assigning the same control again does
            // nothing and avoids double subscriptions.
            if (value != hostedControl)
            {
                if (hostedControl != null)
                {
                    hostedControl.Tag = null;
                    // A fresh delegate with the same target and method equals the one that was
                    // added, so the removal matches.
                    hostedControl.Enter -= new EventHandler(this.ControlEnter);
                    hostedControl.Leave -= new EventHandler(this.ControlLeave);
                    hostedControl.MouseEnter -= new EventHandler(this.ControlMouseEnter);
                    hostedControl.MouseLeave -= new EventHandler(this.ControlMouseLeave);
                    hostedControl.Click -= new EventHandler(this.ControlClick);
                    hostedControl.DoubleClick -= new EventHandler(this.ControlDoubleClick);
                    hostedControl.TextChanged -= new EventHandler(this.ControlTextChanged);
                }
                hostedControl = value;
                if (hostedControl != null)
                {
                    hostedControl.Tag = this;
                    hostedControl.Enter += new EventHandler(this.ControlEnter);
                    hostedControl.Leave += new EventHandler(this.ControlLeave);
                    hostedControl.MouseEnter += new EventHandler(this.ControlMouseEnter);
                    hostedControl.MouseLeave += new EventHandler(this.ControlMouseLeave);
                    hostedControl.Click += new EventHandler(this.ControlClick);
                    hostedControl.DoubleClick += new EventHandler(this.ControlDoubleClick);
                    hostedControl.TextChanged += new EventHandler(this.ControlTextChanged);
                    // With auto-size, the element takes the control's size grown by whatever
                    // EffectiveStyle.InflateBounds adds. For example, if it adds 2 on each side, a
                    // 100 by 20 control gives 104 by 24.
                    if (IsAutoSize)
                    {
                        Rectangle r = ClientBounds;
                        r.Size = hostedControl.Size;
                        r = EffectiveStyle.InflateBounds(r);
                        this.SetAutoSizeFromSize(r.Size);
                    }
                }
            }
        }
        Control IControlHost.HostControl()
        {
            return this.GetControl();
        }

        /// <summary>
        /// Text edits in the control are reported through the overridable OnHostChanged, which does
        /// nothing here.
        /// </summary>
        private void ControlTextChanged(object sender, EventArgs e)
        {
            this.OnHostChanged(e);
        }

        /// <summary>
        /// The element focus event is raised only when the control really holds focus.
        /// </summary>
        private void ControlEnter(object sender, EventArgs e)
        {
            if (ContainsFocus)
                this.OnGotFocus2(e);
            else
                IsInView();
        }
        private void ControlLeave(object sender, EventArgs e)
        {
            this.OnLostFocus(e);
        }
        /// <summary>
        /// Pointer entering or leaving the hosted control asks the hosting XView to recompute its
        /// hover state.
        /// </summary>
        private void ControlMouseEnter(object sender, EventArgs e)
        {
            this.ControlInvalidate();
        }
        private void ControlMouseLeave(object sender, EventArgs e)
        {
            this.ControlInvalidate();
        }
        private void ControlClick(object sender, EventArgs e)
        {
            this.OnClick2(e);
        }
        private void ControlDoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick2(e);
        }

        private void ControlInvalidate()
        {
            XView view = GetHostControl() as XView;
            if (view != null)
                view.UpdateHoverState();
        }

        /// <summary>
        /// Copies the enabled state, font and colors from the element's style onto the control.
        /// Alpha is forced to 255, so a translucent style color is applied as opaque.
        /// </summary>
        public virtual void HostControl()
        {
            if ((this.GetControl() != null))
            {
                this.GetControl().Enabled = this.IsEnabledInTree;
                this.GetControl().ForeColor = System.Drawing.Color.FromArgb(0xFF, TextStyle.GetForeColor(this));
                this.GetControl().BackColor = System.Drawing.Color.FromArgb(0xFF, TextStyle.GetBackColor(this));
                this.GetControl().Font = TextStyle.GetFont(this);
            }
        }
        /// <summary>
        /// Positions the control over the element inside the XView. It detaches the control (Parent
        /// set to null) when there is no such view or the element is hidden.
        /// </summary>
        public virtual void UpdateControlBounds()
        {
            XView view = (this.GetHostControl() as XView);
            System.Windows.Forms.Control ctl = GetControl();
            if ((ctl == null))
            {
                return;
            }
            if (((view == null) 
                        || (this.IsVisibleInTree == false)))
            {
                ctl.Parent = null;
                return;
            }
            Rectangle bounds = view.GetElementBoundsInView(this, true, true);
            // Bounds under 2 pixels wide or high are treated as out of view.
            bool invisible = ((bounds.Width < 2) 
                        || (bounds.Height < 2));
            if (invisible)
            {
                if ((ctl.ContainsFocus == false))
                {
                    ctl.Parent = null;
                    return;
                }
                // ** put the control to -32000/-32000 meaning it won't show so that it can eventually get
                //    the focus in order to keep it enabled, then focus on another sites/fields/controls.
                bounds = new System.Drawing.Rectangle(-32000, -32000, 0, 0);
            }
            // ** add the control to the parent view only if it is valid, for once added, the control will always be visible despite that
            //    we change its bounds and visible properties.
            if ((ctl.Parent != view))
            {
                ctl.Parent = view;
            }
            // ** if the control is already at the desired location, don't affect
            if (((ctl.Bounds != bounds) 
                        || (ctl.Visible == false)))
            {
                // Bounds and Visible are set together, so a control that was parked off-screen
                // reappears once it has real bounds again.
                ctl.Bounds = bounds;
                ctl.Visible = true;
            }
        }
        /// <summary>
        /// The interface invalidate only repositions the control; it does not request a redraw of
        /// the element.
        /// </summary>
        void IControlHost.Invalidate()
        {
            this.UpdateControlBounds();
        }

        public virtual void OnHostChanged(EventArgs e)
        {
        }

        /// <summary>
        /// State changes such as enabling or disabling reach the control at once rather than
        /// waiting for the next paint.
        /// </summary>
        protected override void OnStateChanged(Element2.ElementState reason)
        {
            base.OnStateChanged(reason);
            HostControl();
        }
        public override void OnRender(System.Drawing.Graphics graphics)
        {
            HostControl();
            base.OnRender(graphics);
        }
        /// <summary>
        /// Each paint re-applies the style and moves the control, so the control follows the
        /// element when the view scrolls or lays out again.
        /// </summary>
        public override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
        {
            HostControl();
            UpdateControlBounds();
            base.Paint(graphics, bounds);
        }

        /// <summary>
        /// After gaining focus, the element is hovered only if there is no control or the control
        /// actually holds focus.
        /// </summary>
        public override void OnGotFocus2(EventArgs e)
        {
            base.OnGotFocus2(e);
            this.SetHovered(((this.GetControl() == null) 
                        || (this.GetControl().ContainsFocus == true)));
        }
        /// <summary>
        /// After the element loses focus it stays hovered only while focus is still inside the
        /// control, for example in one of its child controls.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.SetHovered(((this.GetControl() != null) 
                        && (this.GetControl().ContainsFocus == true)));
        }

        /// <summary>
        /// Deactivation applies the same hover rule as losing focus.
        /// </summary>
        public override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            this.SetHovered(((this.GetControl() != null) 
                        && (this.GetControl().ContainsFocus == true)));
        }
    }
}
