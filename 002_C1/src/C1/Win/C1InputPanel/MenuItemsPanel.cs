// MenuItemsPanel: the panel a menu shows in its popup: the menu's items one below the other, each
// laid out as a menu item, with separators and nested menus among them.
namespace C1.Win.C1InputPanel
{
	using Brushes.Framework;

	internal class MenuItemsPanel : ItemsPanelBase
	{
		internal MenuItemsPanel(InputMenuElement owner)
			: base(owner)
		{
		}

		internal override ElementCollection GetItems()
		{
			return this.Children();
		}

		/// <summary>The elements of the menu's items, in the order of its Items.</summary>
		internal ElementCollection GetChildElements()
		{
			return this.GetItems();
		}

		internal override void ApplyToItems(VisualStyleTheme theme)
		{
			this.SetStyle(theme.GetMenuStyle(MenuStyles.Pane));
			base.ApplyToItems(theme);
		}
	}
}
