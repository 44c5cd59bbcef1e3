namespace Framework.Html
{
	using System.Drawing;
	using System.IO;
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
		/// document's ImageSource, else from the file src names (a relative path from the folder of
		/// this library, as InputHtmlLabel documents), and shown at its own size, or stretched to
		/// the width and height attributes; a src with no image shows nothing.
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
			if (image == null && source != null)
			{
				image = LoadImage(source);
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

		private static Image LoadImage(string source)
		{
			try
			{
				string path = Path.Combine(Path.GetDirectoryName(typeof(ImageElement).Assembly.Location), source);
				return File.Exists(path) ? Image.FromFile(path) : null;
			}
			catch (System.Exception)
			{
				// A src that is no file name, or a file that is no image, shows nothing.
				return null;
			}
		}
	}
}
