/*
 * Connects an input option element to the panel's press and hover handling. A left mouse-up closes
 * the option and clears the pressed flag. Pressed and hovered flag changes are copied to the
 * option, which then refreshes its appearance or layout. Activation is ignored for a short time
 * after combo box input.
 */
using System.Windows.Forms;
using System;
using System.Windows.Forms.VisualStyles;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class ButtonBehavior:OrientedPanelBase
	{
		private InputOptionElement option;

		internal ButtonBehavior(InputOptionElement option)
		{
			this.option = option;
		}

		internal InputOptionElement GetControl()
		{
			return this.option;
		}

		protected override void RefreshState()
		{
			this.option.Close();
		}

		public override void OnMouseUp2(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				this.RefreshState();
				this.SetPressed(false);
			}
		}

		public override void OnActivated(EventArgs e)
		{
			InputComboBoxElement comboBox = this.option.ComboBox();
			// Ticks are 100 ns, so 1500000 is 150 ms: an activation within 150 ms of the combo box's
			// last input is dropped.
			if (comboBox != null && DateTime.UtcNow.Ticks - comboBox.GetLastInputTicks() < 1500000L)
			{
				return;
			}
			base.OnActivated(e);
		}

		protected override void OnStateChanged(Element2.ElementState state)
		{
			if (this.option != null)
			{
				// This runs only when the current pressed flag differs from the 1024 bit of state;
				// the hover check below works the same way with the 512 bit.
				if(this.IsPressed() ^ (short)((short) state & (short) 1024) == 1024)
				{
					this.option.SetPressed(this.IsPressed());
					this.option.UpdateAppearance();
				}
				if(this.IsHovered() ^ (short)((short) state & (short) 512) == 512)
				{
					this.option.SetHovered(this.IsHovered());
					this.option.UpdateLayout();
				}
			}
		}
	}
}
