namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// The parts of <see cref="InputElement"/> that drop-downs and menus use: the popup an item is
	/// shown in, the click on such an item, and the menu layout of items in a menu.
	/// </summary>
	internal partial class InputElement
	{
		private PopupState containingPopup;
		private bool menuLayout;

		/// <summary>The popup that shows the element as one of its items, or null.</summary>
		internal PopupState GetContainingPopup()
		{
			return this.containingPopup;
		}

		/// <summary>Set by the drop-down host while its popup shows the element.</summary>
		internal void SetPopup(PopupState popup)
		{
			this.containingPopup = popup;
		}

		/// <summary>
		/// The element was clicked as an item of a popup: the popup's owner learns which item was
		/// chosen, and the popup closes together with the menus it was opened from.
		/// </summary>
		internal virtual void Close()
		{
			PopupState popup = this.containingPopup;
			if (popup != null)
			{
				popup.GetOwner().OnElementChanged(this);
				popup.CloseChain();
			}
		}

		/// <summary>True when the component is an item of a menu.</summary>
		internal bool IsInMenu()
		{
			return this.GetComponent() != null && this.GetComponent().Owner is InputMenu;
		}

		/// <summary>True once the element has switched to the layout of a menu item.</summary>
		internal bool IsMenuLayout()
		{
			return this.menuLayout;
		}

		internal void SetMenuLayout(bool value)
		{
			this.menuLayout = value;
		}
	}
}
