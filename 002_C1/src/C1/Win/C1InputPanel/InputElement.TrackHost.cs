// The InputElement members that the group header, the image and the control host elements use
// and that other elements may share: an element's image taken from the panel's ImageList, and
// showing the focus again after the panel took it back.
namespace C1.Win.C1InputPanel
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal partial class InputElement
	{
		/// <summary>
		/// The image the element shows: its own image, else the one that its index or its key picks
		/// from the panel's ImageList, else null.
		/// </summary>
		internal Image ResolveImage(Image image, int imageIndex, string imageKey)
		{
			if (image != null)
				return image;
			C1InputPanel panel = this.GetInputPanel();
			ImageList imageList = panel == null ? null : panel.ImageList;
			if (imageList == null)
				return null;
			if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
				return imageList.Images[imageIndex];
			if (!string.IsNullOrEmpty(imageKey) && imageList.Images.ContainsKey(imageKey))
				return imageList.Images[imageKey];
			return null;
		}

		/// <summary>
		/// Runs the element's got-focus handling again and repaints it, for a focused element whose
		/// panel took the focus back from a hosted control: its editor or control gets the focus
		/// again and the panel shows its focus cue.
		/// </summary>
		internal virtual void ResetFocusStyle()
		{
			this.OnGotFocus(EventArgs.Empty);
			this.InvalidateOwner(false);
		}
	}
}
