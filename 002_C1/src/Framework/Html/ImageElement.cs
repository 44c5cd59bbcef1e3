namespace Framework.Html
{
	using System.Drawing;
	using Brushes.Framework;

	/// <summary>
	/// Represents an IMG element.
	/// </summary>
	internal class ImageElement : InlineElement
	{
		public ImageElement(BlockElement parent, TextStyle context)
			: base(parent, context)
		{
		}

		/// <summary>
		/// An IMG tag has no content. The image whose key is the src attribute is taken from the
		/// document's ImageSource and shown at its own size, or stretched to the width and height
		/// attributes; a key with no image shows nothing.
		/// </summary>
		public override void Parse(HtmlReader reader)
		{
			HtmlDocument document = (Parent as HtmlDocument) ?? (Parent.FindAncestor(typeof(HtmlDocument)) as HtmlDocument);
			string source = reader.Attributes()["src"] as string;
			Image image = null;
			if (document != null && document.ImageSource != null && source != null)
			{
				image = document.ImageSource[source] as Image;
			}
			if (image != null)
			{
				ImageItem item = new ImageItem(image);
				int width = CssParser.ParseLength(reader.Attributes()["width"] as string);
				int height = CssParser.ParseLength(reader.Attributes()["height"] as string);
				if (width > 0 || height > 0)
				{
					TextStyle style = CssParser.CreateStyle();
					style.BackgroundLayout = ImageLayout2.Stretch;
					item.SetStyle(style);
					if (width > 0)
					{
						item.SetWidth(width);
					}
					if (height > 0)
					{
						item.SetHeight(height);
					}
				}
				Parent.Children().Add(item);
			}
			reader.ReadNextTag();
		}
	}
}
