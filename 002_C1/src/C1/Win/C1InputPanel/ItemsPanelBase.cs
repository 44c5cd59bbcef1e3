namespace C1.Win.C1InputPanel
{
	using Brushes.Framework;

	abstract class ItemsPanelBase : FrameworkBase
	{
		private DropDownHost owner;

		internal ItemsPanelBase(DropDownHost owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Subclasses supply the elements; both item loops call this once and then cast every entry
		/// to InputElement.
		/// </summary>
		abstract internal ElementCollection GetItems();

		virtual internal void ProcessItems()
		{
			ElementCollection items = this.GetItems();
			for (int i = 0; i < items.Count; i++)
			{
				((InputElement)(object)items.GetAt(i)).ReleaseResources();
			}
		}

		internal DropDownHost Owner()
		{
			return this.owner;
		}

		virtual internal void ApplyToItems(VisualStyleTheme theme)
		{
			ElementCollection items = this.GetItems();
			for (int i = 0; i < items.Count; i++)
			{
				((InputElement)(object)items.GetAt(i)).ApplyStyle(theme);
			}
		}

		public override bool IsEnabledInTree
		{
			// Enabled only while both this panel and its owner are enabled; the owner is
			// dereferenced without a null check, so the constructor must receive a non-null owner.
			get { return this.IsEnabled() && this.owner.IsEnabledInTree; }
		}
	}
}
