/*
 * Stores a radio element's checked flag and keeps its group consistent. Checking one button
 * unchecks all other buttons in the group, then sends checked-changed and selected-index
 * notifications. A left mouse-up on a pressed button runs RefreshState, which may check it.
 * Pressed and hovered changes are copied to the element, and its image element is redrawn.
 */
using System.Windows.Forms;
using System;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Collections.Generic;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class RadioButtonBehavior:OrientedPanelBase
	{
		private RadioButtonElement radioElement;

		private bool isChecked;

		internal RadioButtonBehavior(RadioButtonElement radioElement)
		{
			this.radioElement = radioElement;
		}

		internal bool IsChecked()
		{
			return this.isChecked;
		}

		internal void SetChecked(bool value)
		{
			if (value != this.isChecked)
			{
				this.isChecked = value;
				// The element's 256 state flag is kept equal to the checked value.
				this.radioElement.SetState((Element2.ElementState)(short)256, value);
				// While the component is initializing, only the flag and the element state change:
				// no group updates, notifications or redraws happen.
				if (!this.radioElement.GetComponent().Initializing)
				{
					InputRadioButton radioButton = this.radioElement.RadioButton();
					if (!value)
					{
						radioButton.NotifyCheckedChanged();
						this.InvalidateImage();
					}
					else
					{
						// The group is rebuilt first so that ButtonIndex and Buttons match the
						// current group before the other buttons are cleared.
						radioButton.RebuildButtonGroup();
						int index = radioButton.ButtonIndex;
						List<InputRadioButton> buttons = radioButton.Buttons;
						for (int i = 0; i < buttons.Count; i++)
						{
							if (i != index)
							{
								buttons[i].Checked = false;
							}
						}
						// Hover is cleared before the notifications. It is set again afterwards
						// only if the element has focus or is hot; otherwise only the image is
						// redrawn.
						this.SetHovered(false);
						radioButton.NotifyCheckedChanged();
						// Every button in the group gets the selected-index notification,
						// including this one.
						for (int k = 0; k < buttons.Count; k++)
						{
							buttons[k].NotifySelectedIndexChanged();
						}
						if (this.radioElement.HasFocus() || InputUtil.IsElementHot(this))
						{
							this.SetHovered(true);
						}
						else
						{
							this.InvalidateImage();
						}
					}
				}
			}
		}

		protected override void RefreshState()
		{
			// Read-only never changes the check. Otherwise an unchecked button becomes checked if
			// it is no tab stop or takes the focus; taking the focus checks it and raises the click
			// itself (RadioButtonElement.OnEnter), so that click is not raised twice.
			if (this.radioElement.ReadOnly())
			{
				if (this.IsChecked())
				{
					this.radioElement.SetFocus(true);
				}
			}
			else if (!this.IsChecked() && (!this.radioElement.GetTabStop() || this.radioElement.SetFocus(false)) && !this.IsChecked())
			{
				this.SetChecked(true);
				this.radioElement.RadioButton().RaiseClick(true);
			}
		}

		public override void OnMouseUp2(MouseEventArgs e)
		{
			// Unlike the plain button behavior, this also requires the pressed flag, so a mouse-up
			// without a press does nothing.
			if (this.IsPressed() && e.Button == MouseButtons.Left)
			{
				this.RefreshState();
				this.SetPressed(false);
			}
		}

		public override void OnDeactivated(EventArgs e)
		{
			// A focused element stays hovered when deactivated.
			if (!this.radioElement.HasFocus())
			{
				this.SetHovered(false);
			}
		}

		protected override void OnStateChanged(Element2.ElementState state)
		{
			if (this.radioElement != null)
			{
				if (this.IsPressed() ^ (short)((short) state & (short) 1024) == 1024)
				{
					this.radioElement.SetPressed(this.IsPressed());
					this.radioElement.UpdateAppearance();
				}
				if (this.IsHovered() ^ (short)((short) state & (short) 512) == 512)
				{
					this.radioElement.SetHovered(this.IsHovered());
					this.radioElement.UpdateLayout();
				}
				// The image is redrawn on every state change, not only when pressed or hovered
				// changes.
				this.InvalidateImage();
			}
		}

		internal Image GetButtonImage(RadioButtonState state)
		{
			// Returns null when the component has no input panel.
			C1InputPanel c1InputPanel = this.radioElement.GetComponent().InputPanel;
			if (c1InputPanel != null)
			{
				return c1InputPanel.XInputPanel.Style().GetRadioButtonImage(state);
			}
			return null;
		}

		private void InvalidateImage()
		{
			if (this.radioElement.ImageElement() != null)
			{
				this.radioElement.ImageElement().RequestRedraw();
			}
		}
	}
}
