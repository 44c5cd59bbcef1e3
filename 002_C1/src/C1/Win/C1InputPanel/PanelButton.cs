/*
 * Acts as the button half of a split button, keeping the owning SplitButtonElement's pressed,
 * hovered and highlight state in step with its own. Left mouse release and deactivation close or
 * re-evaluate the owner's popup, and each pressed or hovered change is pushed to the owner, which
 * then refreshes its menu or layout.
 */
using System;
using System.Windows.Forms;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class PanelButton : OrientedPanelBase
	{
		private SplitButtonElement owner;

		internal PanelButton(SplitButtonElement parent)
		{
			owner = parent;
		}

		internal SplitButtonElement Owner
		{
			get { return owner; }
		}

		public override void OnDeactivated(EventArgs e)
		{
			// Hover is cleared only when the owner lacks focus, and the owner stays highlighted
			// while its popup is showing.
			if (!owner.HasFocus())
			{
				SetHovered(false);
				owner.SetHighlight(owner.IsPopupVisible());
			}
		}

		public override void OnMouseUp2(MouseEventArgs e)
		{
			// A left release closes the popup when it is open or this button is pressed, then
			// RefreshState resyncs the flags.
			if (e.Button == MouseButtons.Left && (owner.IsPopupVisible() || IsPressed()))
			{
				owner.SetPopupVisible(false);
				RefreshState();
			}
		}

		protected override void RefreshState()
		{
			if (owner.IsPopupVisible() || owner.IsMenuLayout() || owner.HasFocus())
			{
				SetPressed(false);

				if (owner.IsPopupVisible() == false)
				{
					SetHovered(false);
				}

				owner.Close();

				// Hover is recomputed only if the popup stayed hidden after Close and the input
				// panel is not disposed.
				if (owner.IsPopupVisible() == false && owner.GetInputPanel().IsDisposed == false)
				{
					SetHovered(owner.HasFocus() || InputUtil.IsElementHot(this));
				}
			}
		}

		protected override void OnStateChanged(Element2.ElementState previousState)
		{
			// The owner is updated only when the current pressed or hovered flag differs from the
			// one in previousState, so other state changes cause no refresh or relayout.
			if (owner != null)
			{
				// capture has changed
				if (IsPressed() ^ (((previousState & Element2.ElementState.Pressed) == Element2.ElementState.Pressed)))
				{
					owner.SetPressed(IsPressed());
					owner.RefreshMenu();
				}

				// hot has changed
				if (IsHovered() ^ (((previousState & Element2.ElementState.Hovered) == Element2.ElementState.Hovered)))
				{
					owner.SetHovered(IsHovered());
					owner.UpdateLayout();
				}
			}
		}
	}
}
