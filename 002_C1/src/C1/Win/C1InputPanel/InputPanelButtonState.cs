using System;
using System.Windows.Forms;
using Brushes.Framework;


namespace C1.Win.C1InputPanel
{
	internal class InputPanelButtonState : OrientedPanelBase
	{
		protected DropDownHost Owner;

		internal InputPanelButtonState(DropDownHost owner)
		{
			this.Owner = owner;
		}

		public override void OnActivated(EventArgs e)
		{
			if (this.Owner is SplitButtonElement)
			{
				// Activating a drop-down item clears its button's hover before refreshing the
				// drop-down.
				SplitButtonElement bh = (SplitButtonElement)this.Owner;
				bh.GetMenuPanel().SetHovered(false);
				bh.SetDropDownOpen(bh.IsPopupVisible());
			}
			base.OnActivated(e);
		}

		public override void OnDeactivated(EventArgs e)
		{
			// Hover is kept only while the panel is active and the owner's drop-down is open; otherwise
			// it is cleared, or handed to the drop-down button when the owner still has focus.
			if (!this.Owner.IsPanelActive() || !this.Owner.IsPopupVisible())
			{
				if (!this.Owner.HasFocus())
				{
					this.SetHovered(false);
					return;
				}
				if (this.Owner is SplitButtonElement && !this.Owner.IsPopupVisible())
				{
					this.SetHovered(false);
					((SplitButtonElement)this.Owner).GetMenuPanel().SetHovered(true);
				}
			}
		}

		public override void OnMouseEnter2(EventArgs e)
		{
		}

		public override void OnMouseLeave2(EventArgs e)
		{
		}

		public override void OnMouseDown2(MouseEventArgs e)
		{
			// Only the left button activates; other buttons are ignored.
			if (e.Button == MouseButtons.Left)
			{
				this.RefreshState();
			}
		}

		public override void OnMouseUp2(MouseEventArgs e)
		{
		}

		protected override void RefreshState()
		{
			this.Owner.UpdatePopup();
			if (this.Owner.IsPopupVisible())
			{
				// Only items whose drop-down opened keep their panel hovered after the click.
				this.Owner.GetPanel().SetHovered(true);
			}
		}

		protected override void OnStateChanged(Element2.ElementState state)
		{
			// The argument is the previous state, so XOR is true only when the Pressed bit
			// actually changed; the owner is then synced and notified once per transition.
			if (this.IsPressed() ^ ((state & Element2.ElementState.Pressed) == Element2.ElementState.Pressed))
			{
				this.Owner.GetElement().SetPressed(this.IsPressed());
				this.Owner.UpdateLayout();
			}
			if (this.IsHovered() ^ ((state & Element2.ElementState.Hovered) == Element2.ElementState.Hovered))
			{
				this.Owner.GetElement().SetHovered(this.IsHovered());
				this.Owner.UpdateLayout();
			}
		}
	}
}
