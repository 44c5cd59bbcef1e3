namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// The parts of <see cref="InputElement"/> that drop-downs and menus use: the popup an item is
	/// shown in, the menu layout of items in a menu, and the list settings of a combo box.
	/// </summary>
	internal partial class InputElement
	{
		private PopupState containingPopup;
		private bool menuLayout;
		private bool updateListPosition;
		private bool formattingEnabled;
		private bool itemsOutdated;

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

		/// <summary>True once the element has switched to the layout of a menu item.</summary>
		internal bool IsMenuLayout()
		{
			return this.menuLayout;
		}

		internal void SetMenuLayout(bool value)
		{
			this.menuLayout = value;
		}

		// The list settings of a combo box, which its component reads through InputElement.

		/// <summary>Whether a selection moves the position of the bound list.</summary>
		internal bool UpdateListPosition
		{
			get { return this.updateListPosition; }
			set { this.updateListPosition = value; }
		}

		/// <summary>Whether the item texts taken from the bound list are formatted.</summary>
		internal bool FormattingEnabled
		{
			get { return this.formattingEnabled; }
			set { this.formattingEnabled = value; }
		}

		/// <summary>True when the bound list changed and the items are to be made from it again.</summary>
		internal bool ItemsOutdated
		{
			get { return this.itemsOutdated; }
			set { this.itemsOutdated = value; }
		}
	}
}
