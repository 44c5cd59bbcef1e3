using System;
using System.Windows.Forms;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// Use this class to represent the drop-down part of a button
    /// </summary>
    internal class DropDownElement : OrientedPanelBase
    {
        #region Members

        /// <summary>
        /// Stores the owner button
        /// </summary>
        private InputButtonElement owner;

        /// <summary>
        /// Stores a boolean value indicating whether the drop-down is open or not
        /// </summary>
        private bool isOpen = false;

        /// <summary>
        /// Stores a boolean value indicating the pending open state
        /// </summary>
        private bool pendingOpen = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="owner">Owner button</param>
        internal DropDownElement(InputButtonElement owner)            
        {
            this.owner = owner;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the owner button
        /// </summary>
        internal InputButtonElement Owner
        {
            get
            {
                return owner;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the drop-down is open
        /// </summary>
        internal bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                if (isOpen != value)
                {
                    isOpen = value;
                    if (!owner.IsPreview)
                    {
                        if (value)
                        {
                            // On opening, the element looks pressed only if a pending open was
                            // recorded.
                            this.SetPressed(pendingOpen);
                        }
                        else
                        {
                            // On closing, pressed is cleared only when pending was set; otherwise
                            // it is left as it is.
                            if (pendingOpen)
                            {
                                this.SetPressed(false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating the pending open state
        /// </summary>
        internal bool IsPendingOpen
        {
            get
            {
                // While open or editing, the stored pending flag is the answer; otherwise it is
                // read from this element's pressed state.
                if ((isOpen || owner.InputOwner.Initializing))
                {
                    return pendingOpen;
                }
                return this.IsPressed();
            }
            set
            {
                // Changes are applied and redrawn only while open; while editing they are stored
                // silently, and in any other state they are ignored.
                if (isOpen)
                {
                    if (pendingOpen != value)
                    {
                        pendingOpen = value;
                        // In preview the owner's image cell shows the pressed look instead of this
                        // element.
                        if (owner.IsPreview)
                        {
                            owner.GetImageCell().SetPressed(value);
                        }
                        else
                        {
                            this.SetPressed(value);
                        }
                        owner.UpdateAppearance();
                    }
                }
                else if (owner.InputOwner.Initializing)
                {
                    pendingOpen = value;
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Clears the hover state when the owner has no focus
        /// </summary>
        public override void OnDeactivated(EventArgs e)
        {
            // Hover stays while the owner still has focus.
            if (!owner.HasFocus())
            {
                this.SetHovered(false);
            }
        }

        /// <summary>
        /// Restores the pressed state when the mouse leaves
        /// </summary>
        public override void OnMouseLeave2(EventArgs e)
        {
            if (!owner.IsPreview)
            {
                // While open, pressed follows the pending state; while closed it is cleared.
                this.SetPressed(isOpen ? this.IsPendingOpen : false);
            }
        }

        /// <summary>
        /// MouseUp handler
        /// </summary>
        public override void OnMouseUp2(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (owner.IsPreview)
                {
                    this.RefreshState();
                    this.SetPressed(false);
                }
                else if (this.IsPressed())
                {
                    owner.SetFocus(true);
                    this.RefreshState();
                    // Pressed is cleared only if RefreshState left the drop-down closed.
                    if (!isOpen)
                    {
                        this.SetPressed(false);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the pending open state if possible and closes the owner
        /// </summary>
        protected override void RefreshState()
        {
            // Runs only in preview, when the owner cannot take focus, or when it already has
            // focus.
            if (owner.IsPreview || !owner.IsFocusable || owner.HasFocus())
            {
                if (isOpen)
                {
                    IsPendingOpen = !IsPendingOpen;
                }
                else if (!owner.IsPreview)
                {
                    this.SetPressed(false);
                }
                if (!owner.IsPreview)
                {
                    this.SetHovered(false);
                }
                owner.Close();
                // Hover is recomputed after Close, and only while the parent is not disposed.
                if (!owner.IsPreview && !owner.IsDisposing())
                {
                    this.SetHovered(owner.HasFocus() || InputUtil.IsElementHot(this));
                }
            }
        }

        /// <summary>
        /// Passes pressed and hover changes on to the owner
        /// </summary>
        protected override void OnStateChanged(Element2.ElementState changed)
        {
            if (owner != null)
            {
                // Acts only when the current pressed flag disagrees with the Pressed bit of
                // changed, so a matching pair neither re-presses the owner nor redraws.
                if (this.IsPressed() ^ ((changed & Element2.ElementState.Pressed) == Element2.ElementState.Pressed))
                {
                    owner.SetPressed(this.IsPressed());
                    owner.UpdateAppearance();
                    // While open, the IsPendingOpen setter already invalidates, so only the closed
                    // case redraws here.
                    if (!isOpen)
                    {
                        owner.InvalidateOwner(false);
                    }
                }
                if (this.IsHovered() ^ ((changed & Element2.ElementState.Hovered) == Element2.ElementState.Hovered))
                {
                    owner.UpdateLayout();
                }
            }
        }

        #endregion
    }
}
