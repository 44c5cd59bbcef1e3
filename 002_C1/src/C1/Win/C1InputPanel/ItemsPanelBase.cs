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
				((InputElement)(object)items.a(i)).ar();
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
				((InputElement)(object)items.a(i)).a(theme);
			}
		}

		public override bool IsReady()
		{
			// Ready only when both this panel's own check and the owner's check pass; the owner is
			// dereferenced without a null check, so the constructor must receive a non-null owner.
			return this.di() && this.owner.IsReady();
		}
	}
}
