/*
 * Content element that carries an Image and exposes it through GetContent. Replacing the image
 * triggers a relayout when the element is auto-sized, because its size may change, and only a
 * repaint otherwise. It adds no extra width beyond the content.
 */
namespace Brushes.Framework
{
	using System.Drawing;

	internal class ImageItem : ContentElement
	{
		public ImageItem(TextStyle style, Image image)
		{
			this.SetStyle(style);
			this.SetImage(image);
		}

		public ImageItem(Image image) : this(null, image)
		{
		}

		public ImageItem(TextStyle style) : this(style, null)
		{
		}

		public ImageItem() : this(null, null)
		{
		}

		public Image GetImage()
		{
			return this.image;
		}

		public void SetImage(Image image)
		{
			// This is a reference comparison, so passing the same Image instance again does
			// nothing, even if its pixels were changed.
			if (this.image != image)
			{
				this.image = image;
				if (this.IsAutoSize)
				{
					this.RequestLayout();
				}
				else
				{
					this.RequestRedraw();
				}
			}
		}

		public override object GetContent()
		{
			return this.GetImage();
		}

		public override int GetExtraWidth()
		{
			return 0;
		}

		private Image image;
	}
}
