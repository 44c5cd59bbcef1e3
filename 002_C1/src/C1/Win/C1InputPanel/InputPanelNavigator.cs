/*
 * Provides keyboard and mouse navigation for the popup menu of an InputMenuElement. On opening,
 * the visible and enabled button and menu items are collected into _activeElements. Up, Down, Home
 * and End then move one highlighted item through that list, with wrap-around. Enter clicks the
 * highlighted item's panel, and Escape or Left closes the menu. The nested view maps the hovered
 * visual element back to its owning item, so mouse movement drives the same highlight, except for
 * a tenth of a second after StampUpdateTicks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class InputPanelNavigator : PopupState
	{
		private InputElement _activeElement;
		private InputMenuElement _owner;
		/// <summary>
		/// Ticks of the last StampUpdateTicks call, shared by every navigator; the view compares
		/// mouse moves against it.
		/// </summary>
		private static long MouseEventCoolDown;
		private List<InputElement> _activeElements = new List<InputElement>();

		internal static long UpdateTicks()
		{
			return MouseEventCoolDown;
		}

		internal static void StampUpdateTicks()
		{
			MouseEventCoolDown = DateTime.UtcNow.Ticks;
		}

		public InputPanelNavigator(InputMenuElement owner)
			: base(owner)
		{
			_owner = owner;
			SetCommitOnHide(true);
			SetEmbedded(true);
			SetAcceptsEnter(true);
			SetCancelOnEscape(true);
		}

		/// <summary>
		/// Hides the base GetActive with the owning menu element, and calls made through a
		/// base-typed reference still reach the base method.
		/// </summary>
		internal new InputMenuElement GetActive()
		{
			return _owner;
		}

		/// <summary>
		/// Returns null for any other element type, which the Enter handling checks for.
		/// </summary>
		private OrientedPanelBase GetPanelElement(InputElement element)
		{
			OrientedPanelBase panel = null;
			if (element is InputButtonElement)
			{
				panel = ((InputButtonElement)element).GetContainer();
			}
			else if (element is SplitButtonElement)
			{
				panel = ((SplitButtonElement)element).GetMenuPanel();
			}
			else if (element is InputMenuElement)
			{
				panel = ((InputMenuElement)element).GetPanel();
			}
			return panel;
		}

		internal void SetActiveElement(InputElement element, bool active)
		{
			if (active)
			{
				// Activating the element that is already active does nothing.
				if (ReferenceEquals(element, _activeElement))
					return;

				if (_activeElement != null)
				{
					// The old element is unhighlighted first unless it is a drop-down host whose
					// popup is still open, so an open submenu keeps its look.
					if (!(_activeElement is DropDownHost) || !((DropDownHost)_activeElement).IsPopupVisible())
					{
						SetActiveElement(_activeElement, false);
					}
				}
			}

			if (element != null)
			{
				Element2 panel = GetPanelElement(element);
				// The previous frozen state is restored rather than cleared, so a call made while
				// already frozen stays frozen.
				bool frozen = GetFrozen();
				SetFrozen(true);
				if (active)
				{
					panel.SetHovered(true);
					_activeElement = element;
				}
				else
				{
					panel.SetPressed(false);
					panel.SetHovered(false);
					if (element == _activeElement)
					{
						_activeElement = null;
					}
				}
				SetFrozen(frozen);
				return;
			}

			// Reached only with a null element; with active true the current element has already
			// been deactivated above, so null clears the highlight, and the shared last-active
			// element is cleared too.
			InputElement.SetLastActive(null);
		}

		protected override Image GetBackgroundImage()
		{
			return GetOwner().GetComponent().InputPanel.XInputPanel.Style().GetMenuPopupBackground();
		}

		internal override XView CreateView()
		{
			return new InputView(this);
		}

		protected override void NotifyOpened()
		{
			base.NotifyOpened();

			// The list is rebuilt on each open so it reflects current visibility and enabled
			// state; only button and menu items are added.
			_activeElements.Clear();

			InputComponentCollection items = _owner.GetMenu().Items;
			for (int i = 0; i < items.Count; i++)
			{
				InputElement element = items[i].XInputElement;
				if (element.IsVisible() && element.IsEnabled())
				{
					if (element is InputButtonElement || element is InputMenuElement)
					{
						_activeElements.Add(element);
					}
				}
			}

			// Opening starts with nothing highlighted, so the first Up or Down selects index 0.
			SetActiveElement(null, true);
		}

		protected override void NotifyHidden()
		{
			base.NotifyHidden();

			SetActiveElement(null, true);

			_activeElements.Clear();
		}

		/// <summary>
		/// Called when user pressed a key
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Alt+Up commits and closes only when the owner is not in menu layout.
			if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up &&
			   !_owner.IsMenuLayout() && !e.Handled)
			{
				e.Handled = true;

				CloseWithCommit();
			}
			else if (!e.Handled && e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					case Keys.F4:
						CloseChain();
						e.Handled = true;
						break;

					case Keys.Up:
						SelectPrevious();
						e.Handled = true;
						break;

					case Keys.Down:
						SelectNext();
						e.Handled = true;
						break;

					case Keys.Home:
						SelectFirst();
						e.Handled = true;
						break;

					case Keys.End:
						SelectLast();
						e.Handled = true;
						break;

					case Keys.Right:
						// Right opens the highlighted submenu by clicking its panel.
						if (_activeElement is InputMenuElement)
						{
							((InputMenuElement)_activeElement).GetPanel().PerformClick();
							e.Handled = true;
						}
						break;

					case Keys.Left:
						if (_owner.IsMenuLayout())
						{
							CloseMenu();
							e.Handled = true;
						}
						break;
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (!e.Handled)
			{
				switch (e.KeyChar)
				{
					case '\r':
						OrientedPanelBase panel = GetPanelElement(_activeElement);
						if (panel != null)
						{
							panel.PerformClick();
						}
						e.Handled = true;
						break;

					case (char)27:
						CloseMenu();
						e.Handled = true;
						break;
				}
			}
		}

		private void CloseMenu()
		{
			_owner.SetKeepOpen(true);
			_owner.SetPopupVisible(false);
			_owner.SetKeepOpen(false);
		}

		private void SelectPrevious()
		{
			if (_activeElements.Count > 0)
			{
				// With three items and the first highlighted, index 0 wraps to 2; an item missing
				// from the list gives IndexOf -1 and selection goes to 0.
				int index = 0;
				if (_activeElement != null)
				{
					index = _activeElements.IndexOf(_activeElement);
					if (index > 0)
					{
						index--;
					}
					else if (index == 0)
					{
						index = _activeElements.Count - 1;
					}
					else
					{
						index = 0;
					}
				}
				SetActiveElement(_activeElements[index], true);
				// Keyboard selection clears the shared last-active element, whereas mouse hover
				// sets it.
				InputElement.SetLastActive(null);
			}
		}

		private void SelectNext()
		{
			if (_activeElements.Count > 0)
			{
				int index = 0;
				if (_activeElement != null)
				{
					index = _activeElements.IndexOf(_activeElement);
					// The last item, or one missing from the list, wraps to 0; for example, index
					// 2 of 3 goes to 0.
					if (index >= 0 && index < _activeElements.Count - 1)
					{
						index++;
					}
					else
					{
						index = 0;
					}
				}
				SetActiveElement(_activeElements[index], true);
				InputElement.SetLastActive(null);
			}
		}

		internal void SelectFirst()
		{
			if (_activeElements.Count > 0)
			{
				SetActiveElement(_activeElements[0], true);
				InputElement.SetLastActive(null);
			}
		}

		private void SelectLast()
		{
			if (_activeElements.Count > 0)
			{
				SetActiveElement(_activeElements[_activeElements.Count - 1], true);
				InputElement.SetLastActive(null);
			}
		}

		private class InputView : XView
		{
			private InputPanelNavigator _navigator;

			internal InputView(InputPanelNavigator navigator)
			{
				_navigator = navigator;
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (IsDisposed)
					return;

				base.OnMouseDown(e);

				// Cleared right after the base handler, so no element keeps mouse capture after a
				// press in the popup.
				CapturedElement = null;
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (IsDisposed)
					return;

				base.OnMouseUp(e);
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (IsDisposed)
					return;

				// TicksPerSecond / 10 is 1,000,000 ticks, a tenth of a second; moves within that
				// span of the last stamp are dropped entirely, leaving the highlight unchanged.
				if (DateTime.UtcNow.Ticks > InputPanelNavigator.UpdateTicks() + TimeSpan.TicksPerSecond / 10)
				{
					_navigator.SetFrozen(true);
					base.OnMouseMove(e);
					_navigator.SetFrozen(false);

					// Drop-down parts, menu arrangers and panel buttons are mapped back to the
					// item that owns them.
					Element2 hovered = HoveredElement;
					InputElement hoveredItem = null;
					if (hovered is DropDownElement)
					{
						hoveredItem = ((DropDownElement)hovered).Owner;
					}
					else if (hovered is MenuItemArranger)
					{
						hoveredItem = ((MenuItemArranger)hovered).GetOwner();
					}
					else if (hovered is PanelButton)
					{
						hoveredItem = ((PanelButton)hovered).Owner;
					}

					if (hoveredItem != null)
					{
						_navigator.SetActiveElement(hoveredItem, true);
						InputElement.SetLastActive(hoveredItem);
					}
					else
					{
						// Hovering anything that maps to no item clears the highlight.
						_navigator.SetActiveElement(null, true);
					}
				}
			}
		}
	}
}
