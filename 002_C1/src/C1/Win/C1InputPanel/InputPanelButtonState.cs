using System;
using System.Windows.Forms;
using Brushes.Framework;


namespace C1.Win.C1InputPanel
{
	internal class InputPanelButtonState : StateElement
	{
		protected InputItem Owner;

		internal InputPanelButtonState(InputItem A_0)
		{
			this.Owner = A_0;
		}

		public override void OnActivated(EventArgs A_0)
		{
			if (this.Owner is DropDownItem)
			{
				// Activating a drop-down item clears its button's hover before refreshing the
				// drop-down.
				DropDownItem bh = (DropDownItem)this.Owner;
				bh.GetButtonElement().SetHovered(false);
				bh.UpdateDropDown(bh.KeepsFocus());
			}
			base.OnActivated(A_0);
		}

		public override void OnDeactivated(EventArgs A_0)
		{
			// Hover is kept only while the panel is active and the owner keeps focus; otherwise it
			// is cleared, or handed to the drop-down button when the owner still has focus.
			if (!this.Owner.IsPanelActive() || !this.Owner.KeepsFocus())
			{
				if (!this.Owner.HasFocus())
				{
					this.SetHovered(false);
					return;
				}
				if (this.Owner is DropDownItem && !this.Owner.KeepsFocus())
				{
					this.SetHovered(false);
					((DropDownItem)this.Owner).GetButtonElement().SetHovered(true);
				}
			}
		}

		public override void OnMouseEnter2(EventArgs A_0)
		{
		}

		public override void OnMouseLeave2(EventArgs A_0)
		{
		}

		public override void OnMouseDown2(MouseEventArgs A_0)
		{
			// Only the left button activates; other buttons are ignored.
			if (A_0.Button == MouseButtons.Left)
			{
				this.PerformAction();
			}
		}

		public override void OnMouseUp2(MouseEventArgs A_0)
		{
		}

		protected override void PerformAction()
		{
			this.Owner.PerformClick();
			if (this.Owner.KeepsFocus())
			{
				// Only items that keep focus reactivate their panel after the click.
				this.Owner.GetPanel().Activate(true);
			}
		}

		protected override void OnStateChanged(Element2.ElementState A_0)
		{
			// The argument is the previous state, so XOR is true only when the Pressed bit
			// actually changed; the owner is then synced and notified once per transition.
			if (this.IsPressed() ^ ((A_0 & Element2.ElementState.Pressed) == Element2.ElementState.Pressed))
			{
				this.Owner.GetElement().SetPressed(this.IsPressed());
				this.Owner.OnPressedChanged();
			}
			if (this.IsHovered() ^ ((A_0 & Element2.ElementState.Hovered) == Element2.ElementState.Hovered))
			{
				this.Owner.GetElement().SetHovered(this.IsHovered());
				this.Owner.Invalidate();
			}
		}
	}
}
