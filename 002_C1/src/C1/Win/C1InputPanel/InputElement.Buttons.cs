// InputElement members that the button, check box, option and radio button elements share:
// whether they are shown in a menu, and the hooks their inner button part calls when it is
// pressed or clicked.
namespace C1.Win.C1InputPanel
{
	using System.Drawing;
	using System.Windows.Forms;
	using Brushes.Framework;

	internal partial class InputElement
	{
		/// <summary>True when the owning component is an item of a menu.</summary>
		internal bool IsInMenu()
		{
			return this.InputOwner.Owner is InputMenu;
		}

		/// <summary>The inner button part was pressed or released; redraws the element.</summary>
		internal virtual void UpdateAppearance()
		{
			this.RequestRedraw();
		}

		/// <summary>
		/// The element was clicked: the drop-down it is shown in (a menu or a combo box's list)
		/// takes it as the chosen item.
		/// </summary>
		internal virtual void Close()
		{
			InputComponent parent = this.InputOwner.Owner as InputComponent;
			DropDownHost host = parent == null ? null : parent.XInputElement as DropDownHost;
			if (host != null)
				host.OnElementChanged(this);
		}
	}
}
