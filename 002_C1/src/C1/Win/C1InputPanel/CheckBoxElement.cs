/*
 * Keeps a checkbox element's check state and advances it when clicked, notifying its host. A
 * left-button release on a pressed element focuses the host and calls RefreshState. RefreshState
 * toggles Checked/Unchecked, or cycles Checked → Indeterminate → Unchecked when the host is
 * three-state, then raises the click event. SetCheckState raises the checked-changed event and
 * redraws. Pressed and hovered changes are copied to the host.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Brushes.Framework;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1InputPanel
{
	internal class CheckBoxElement : OrientedPanelBase
	{
		private CheckBoxHost host;

		/// <summary>
		/// Starts as Unchecked, the enum's zero value.
		/// </summary>
		private CheckState checkState;

		internal CheckBoxElement(CheckBoxHost owner)
		{
			host = owner;
		}

		internal bool GetChecked()
		{
			return checkState == CheckState.Checked;
		}

		internal void SetChecked(bool value)
		{
			SetCheckState(value ? CheckState.Checked : CheckState.Unchecked);
		}

		internal CheckState GetCheckState()
		{
			return checkState;
		}

		internal void SetCheckState(CheckState value)
		{
			// Setting the current value again returns early, so no event or redraw follows.
			if (value != checkState)
			{
				checkState = value;
				// During initialization the value is stored silently.
				if (!((IInputComponent)host.GetComponent()).Initializing)
				{
					// Hover is cleared around the event and restored if the host is focused or the
					// element is hot; otherwise the renderer is redrawn directly.
					SetHovered(false);
					host.CheckBox().RaiseCheckedChanged(EventArgs.Empty);
					if (host.HasFocus() || InputUtil.IsElementHot(this))
					{
						SetHovered(true);
					}
					else
					{
						RedrawRenderer();
					}
				}
			}
		}

		internal Image GetImage(CheckBoxState state)
		{
			C1InputPanel panel = host.GetComponent().InputPanel;
			if (panel != null)
			{
				return panel.XInputPanel.Style().GetCheckBoxImage(state);
			}
			return null;
		}

		protected override void RefreshState()
		{
			// Read-only hosts never change; focusable hosts change only while focused.
			if (!host.IsReadOnly() && (!host.IsFocusable || host.HasFocus()))
			{
				if (!host.GetThreeState())
				{
					SetChecked(!GetChecked());
				}
				else
				{
					switch (GetCheckState())
					{
						case CheckState.Checked:
							SetCheckState(CheckState.Indeterminate);
							break;
						case CheckState.Indeterminate:
							SetCheckState(CheckState.Unchecked);
							break;
						case CheckState.Unchecked:
							SetCheckState(CheckState.Checked);
							break;
					}
				}
				host.CheckBox().RaiseClick(true);
			}
		}

		protected override void OnStateChanged(ElementState previous)
		{
			if (host != null)
			{
				// XOR is true only when the pressed flag differs from before.
				if (IsPressed() ^ ((previous & ElementState.Pressed) == ElementState.Pressed))
				{
					host.SetPressed(IsPressed());
					host.UpdateAppearance();
				}
				if (IsHovered() ^ ((previous & ElementState.Hovered) == ElementState.Hovered))
				{
					host.SetHovered(IsHovered());
					host.UpdateLayout();
				}
				RedrawRenderer();
			}
		}

		public override void OnMouseUp2(MouseEventArgs args)
		{
			if (args.Button == MouseButtons.Left && IsPressed())
			{
				// Focus is set first so RefreshState's focus check passes for focusable hosts.
				host.SetFocus(true);
				RefreshState();
				SetPressed(false);
			}
		}

		public override void OnDeactivated(EventArgs args)
		{
			// A focused host keeps its hover look.
			if (!host.HasFocus())
			{
				SetHovered(false);
			}
		}

		private void RedrawRenderer()
		{
			if (host.GetRenderer() != null)
			{
				host.GetRenderer().RequestRedraw();
			}
		}
	}
}
