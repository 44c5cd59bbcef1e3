// DropDownPopup: the date picker's calendar popup: the calendar at its own size below the date
// picker. The keys typed while it is open go to the calendar first.
namespace C1.Win.C1InputPanel
{
	using System.Windows.Forms;

	internal class DropDownPopup : PopupState
	{
		internal DropDownPopup(DropDownHost owner)
			: base(owner)
		{
			this.SetEmbedded(true);
			this.SetAcceptsEnter(true);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
				this.GetOwner().GetContent().OnKeyDown2(e);
		}
	}
}
