/*
 * Runs the popup life cycle shared by drop-down inputs, while subclasses supply the item content
 * and the popup itself. Opening creates the popup on first use and raises the component's DropDown
 * event. If there are items, it then copies the host view's tooltip settings, links each item to
 * the popup, marks the button pressed or hovered and shows the popup. Closing goes through the
 * popup's commit. OnAfterHide reverses the opening steps, restores the tooltip state saved by
 * HideToolTipsBeforeShow and records the close time. UpdatePopup uses that time so that a click
 * just after a close does not reopen the popup.
 */
namespace C1.Win.C1InputPanel
{
    using Brushes.Framework;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Base element for drop-down based elements (like InputDropDown, InputComboBox).
    /// </summary>
    internal abstract class DropDownHost : InputElement
	{
		private InputPanelButtonState buttonState;
        private ItemsPanelBase content;
		private PopupState popup;
        /// <summary>
        /// The UTC tick count at the last close; UpdatePopup compares against it.
        /// </summary>
        private long closedTicks;
        /// <summary>
        /// True only while SetPopupVisible(true) runs its show sequence.
        /// </summary>
        private bool showing;
        private bool keepOpen;
        /// <summary>
        /// Keeps the parent tooltip's Enabled value from HideToolTipsBeforeShow until OnAfterHide.
        /// </summary>
        private bool toolTipsEnabled;
        private bool suppressed;
        private bool editable;

		internal DropDownHost(InputDropDown owner) : base(owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();

			// The button panel is created before the content; both come from overridable
			// factories.
			buttonState = CreatePanel();
			content = CreateDropDownContent();
		}

		internal override void ReleaseResources()
		{
			// The popup is disposed first. The content is then processed and dropped, so a later
			// call finds it null and skips that step.
			DisposePopup();

			if (content != null)
			{
				content.ProcessItems();
				content = null;
			}
		}

		internal virtual InputPanelButtonState CreatePanel()
		{
			return new InputPanelButtonState(this);
		}

		internal InputPanelButtonState GetPanel()
		{
			return buttonState;
		}

		internal ItemsPanelBase GetContent()
		{
			return content;
		}

		internal PopupState GetPopup()
		{
			return popup;
		}

		internal bool IsKeepOpen()
		{
			return keepOpen;
		}

		internal void SetKeepOpen(bool value)
		{
			keepOpen = value;
		}

		protected virtual void OnPopupHidden()
		{
		}

		internal bool IsShowing()
		{
			return showing;
		}

		/// <summary>True when the user types into the element, as into a combo box with a text box.</summary>
		internal bool IsEditable()
		{
			return editable;
		}

		internal void SetEditable(bool value)
		{
			editable = value;
		}

		internal bool IsSuppressed()
		{
			return suppressed;
		}

		internal void SetSuppressed(bool value)
		{
			suppressed = value;
		}

		internal bool IsPopupVisible()
		{
			return popup != null && popup.Visible;
		}

		/// <summary>True while a form of the application is active, so the drop-down button may stay hovered.</summary>
		internal bool IsPanelActive()
		{
			return Form.ActiveForm != null;
		}

		internal void SetPopupVisible(bool value)
		{
			if (value != IsPopupVisible())
			{
				if (value)
				{
					// Any tooltip the host view is showing is hidden before the drop-down opens.
					XView xview = GetHostControl() as XView;
					if (xview != null && xview.ShowToolTips)
					{
						xview.ToolTip.Hide();
					}

					// The popup is created on first show and reused afterwards. A null from
					// CreatePopup or an already disposed popup cancels the show without changing
					// any state.
					if (popup == null)
					{
						popup = this.CreatePopup();
						if (popup == null)
						{
							return;
						}
					}

                    if (popup.IsDisposed)
                    {
                        return;
                    }

                    showing = true;

					// The DropDown event is raised even when there are no items; in that case
					// nothing is shown.
					OnShowing();

					if (!IsEmpty())
					{
						// Copy tooltip settings to the dropdown.
						CopyToolTipSettings();

						// Attach the items to the dropdown.
						AttachPopup();

						// Show dropdown.
						if (!IsEditable())
						{
							// A plain drop-down shows its button pressed while open; an editable
							// one only shows it hovered.
							buttonState.SetPressed(true);
						}
						else
						{
							buttonState.SetHovered(true);
						}

						popup.ApplyPanelStyle();
						popup.ShowPopup();
					}

					showing = false;
				}
				else
				{
                    // The popup closes through CloseWithCommit unless it is already hiding, so a
                    // close is not started twice.
                    if (popup != null && !popup.GetHiding())
                    {
                        popup.CloseWithCommit();
                    }
				}
			}
		}

		internal virtual void UpdatePopup()
		{
			// Acts as a toggle, as for a click on the drop-down button.
			if (IsPopupVisible())
			{
				SetPopupVisible(false);
			}
			else
			{
                if (IsEditable())
                {
                    SetPopupVisible(true);
                }
                else
                {
                    // Check the time when the dropdown was closed to prevent
                    // reopening when the user just closed the dropdown by clicking it.
                    // The TimeSpan is 10^7 ticks/second.
                    if (DateTime.UtcNow.Ticks - closedTicks > 1000000)
                    {
                        // A close at tick T followed by a click at T + 500,000 ticks (0.05 s) is
                        // ignored, because the gap must exceed 1,000,000 ticks (0.1 s). After that
                        // gap the popup opens only if SetFocus(false) succeeds. Editable elements
                        // skip both checks.
                        if (SetFocus(false))
                        {
                            SetPopupVisible(true);
                        }
                    }
                }
			}
		}

		internal void DisposePopup()
		{
			if (popup != null)
			{
				// The view's element link is cleared before disposal, and the field is set to null
				// so that the next show creates a new popup.
				popup.GetView().Element = null;
				popup.Dispose();
				popup = null;
			}
		}

		private void CopyToolTipSettings()
		{
			XView parentView = GetHostControl() as XView;
			XView dropView = popup.GetView();

			// Tooltips in the popup mirror the parent view's settings and are shown without focus;
			// when the parent shows no tooltips, the popup shows none either.
			if (parentView != null && parentView.ShowToolTips)
			{
				dropView.ShowToolTips = true;

				HoverHintProvider parentSettings = parentView.ToolTip;
				HoverHintProvider dropSettings = dropView.ToolTip;

				dropSettings.ShowWithoutFocus(true);

				dropSettings.Enabled(parentSettings.Enabled());
				dropSettings.ShowDelay(parentSettings.ShowDelay());
				dropSettings.AutoHideDelay(parentSettings.AutoHideDelay());
				dropSettings.ReshowDelay(parentSettings.ReshowDelay());
				dropSettings.TrackingDelay(parentSettings.TrackingDelay());
				dropSettings.BackColor(parentSettings.BackColor());
				dropSettings.ColorScheme(parentSettings.ColorScheme());
				dropSettings.PopupImage(parentSettings.PopupImage());
				dropSettings.AnimationStyle(parentSettings.AnimationStyle());
				dropSettings.ShowShadow(parentSettings.ShowShadow());
				dropSettings.BorderColor(parentSettings.BorderColor());
				dropSettings.Font(parentSettings.Font());
				dropSettings.ForeColor(parentSettings.ForeColor());
				dropSettings.IsShowing(parentSettings.IsShowing());
				dropSettings.BorderWidth(parentSettings.BorderWidth());
				dropSettings.Transparent(parentSettings.Transparent());
				dropSettings.RoundedCorners(parentSettings.RoundedCorners());
				dropSettings.ShowArrow(parentSettings.ShowArrow());
				dropSettings.Modal(parentSettings.Modal());
				dropSettings.Opacity(parentSettings.Opacity());

				// The image list is cleared before copying because the popup is reused across
				// shows; without the clear, the parent's images would be added again on every
				// show.
				dropSettings.Images().Clear();

				for (int i = 0; i < parentSettings.Images().Count; i++)
				{
					dropSettings.Images().Add(parentSettings.Images()[i]);
				}
			}
			else
			{
				dropView.ShowToolTips = false;
			}
		}

		private void AttachPopup()
		{
			// Every item must be an InputElement. Each one gets the popup here, and DetachPopup
			// sets it back to null after hiding.
			ElementCollection container = content.GetItems();

			for (int i = 0; i < container.Count; i++)
			{
				InputElement element = (InputElement)container.GetAt(i);
				element.SetPopup(popup);
			}
		}

		private void DetachPopup()
		{
			ElementCollection container = content.GetItems();

			for (int i = 0; i < container.Count; i++)
			{
				InputElement element = (InputElement)container.GetAt(i);
				element.SetPopup((PopupState)null);
			}
		}

        private InputDropDown GetDropDown()
        {
            return (InputDropDown)GetComponent();
        }

		internal virtual bool IsEmpty()
		{
			// An empty item list stops SetPopupVisible from showing anything.
			return content.GetItems().Count == 0;
		}

		internal virtual bool CanClose()
		{
			// Returns false unless a subclass overrides it.
			return false;
		}

		internal abstract ItemsPanelBase CreateDropDownContent();

		internal abstract PopupState CreatePopup();

		internal virtual Control GetDropDownControl()
		{
			return null;
		}

		internal virtual void OnShowing()
		{
			GetDropDown().RaiseDropDown();
		}

		internal virtual void HideToolTipsBeforeShow()
		{
			XView parentView = GetHostControl() as XView;
			if (parentView != null && parentView.ShowToolTips)
			{
				// Saves the parent tooltip's Enabled value and turns the tooltip off; OnAfterHide
				// restores the saved value.
				toolTipsEnabled = parentView.ToolTip.Enabled();
				parentView.ToolTip.Enabled(false);
			}

			InputPanelNavigator.StampUpdateTicks();
		}

		internal virtual void OnAfterHide()
		{
			// Undoes the show steps: the items lose the popup, tooltips are restored and the
			// button state is reset.
			DetachPopup();

			XView parentView = GetHostControl() as XView;
			if (parentView != null && parentView.ShowToolTips)
			{
				parentView.ToolTip.Enabled(toolTipsEnabled);
			}

			InputPanelNavigator.StampUpdateTicks();

			// Update the state of dropdown button.
			if (!IsEditable())
			{
				// A plain drop-down releases its button; an editable one drops its hover unless
				// IsKeepOpen is true.
				buttonState.SetPressed(false);
			}
			else if (!IsKeepOpen())
			{
				buttonState.SetHovered(false);
			}

			// Store when it happened.
            closedTicks = DateTime.UtcNow.Ticks;

			GetDropDown().RaiseDropDownClosed();
		}

		internal virtual void OnElementChanged(Element2 element)
		{
			// An item of the drop-down was clicked: the drop-down closes, together with the menus
			// it was opened from.
			if (IsPopupVisible())
			{
				popup.CloseChain();
			}
		}

		internal virtual void OnInitialize()
		{
		}

		internal override int GetElementHeight()
		{
			// Returns -1 while the panel's height is automatic; otherwise it returns the current
			// height.
			return GetPanel().IsHeightAuto() ? -1 : GetPanel().Height();
		}

		internal override void SetElementHeight(int value)
		{
			GetPanel().SetHeight(value);
		}

		internal override int GetElementWidth()
		{
			// Returns -1 while the panel's width is automatic; otherwise it returns the current width.
			return GetPanel().IsWidthAuto() ? -1 : GetPanel().Width();
		}

		internal override void SetElementWidth(int value)
		{
			GetPanel().SetWidth(value);
		}

		internal override Element2 GetElement()
		{
			return this.GetPanel();
		}
	}
}
