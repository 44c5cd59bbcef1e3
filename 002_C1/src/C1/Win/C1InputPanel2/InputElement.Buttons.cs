// InputElement members that the button, check box, option and radio button elements share: the
// image taken from the panel's image list, whether they are shown in a menu, and the hooks their
// inner button part calls when it is pressed or clicked.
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

		/// <summary>
		/// The image to show: the given image, otherwise the one at the index or under the key in
		/// the panel's image list, or null.
		/// </summary>
		internal Image ResolveImage(Image image, int index, string key)
		{
			if (image != null)
				return image;
			C1InputPanel panel = this.GetInputPanel();
			ImageList list = panel == null ? null : panel.ImageList;
			if (list == null)
				return null;
			if (index >= 0 && index < list.Images.Count)
				return list.Images[index];
			if (!string.IsNullOrEmpty(key) && list.Images.ContainsKey(key))
				return list.Images[key];
			return null;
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
