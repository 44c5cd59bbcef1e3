namespace Framework.Html
{
	using System.Drawing;
	using System.Windows.Forms;
	using Brushes.Framework;

	/// <summary>
	/// Represents an OL, UL, MENU or DIR element; its items are indented by the style sheet's left
	/// margin, where the items draw their bullets or numbers.
	/// </summary>
	internal class ListElement : BlockElement
	{
	}

	/// <summary>
	/// Represents an LI element: a block that draws its bullet, or its number in an OL, in the margin
	/// to the left of its first line.
	/// </summary>
	internal class ListItem : BlockElement
	{
		/// <summary>
		/// A new item ends the current one, so items left open become siblings.
		/// </summary>
		public override bool CanContain(string tag)
		{
			return tag != "li" && base.CanContain(tag);
		}

		public override void PaintSelf(Graphics graphics, Rectangle clippingBounds)
		{
			base.PaintSelf(graphics, clippingBounds);
			string marker = this.GetMarker();
			Font font = TextStyle.GetFont(this);
			Size size = TextRenderer.MeasureText(graphics, marker, font, Size.Empty, TextFormatFlags.NoPadding);
			Rectangle client = this.ClientBounds;
			int top = client.Y;
			foreach (Element2 child in this.Children())
			{
				if (child != null && child.IsVisible)
				{
					top = child.Y;
					break;
				}
			}
			// The marker ends half a line height before the content.
			Point location = new Point(clippingBounds.X + client.X - size.Width - font.Height / 2, clippingBounds.Y + top);
			TextRenderer.DrawText(graphics, marker, font, location, TextStyle.GetForeColor(this), TextFormatFlags.NoPadding);
		}

		/// <summary>
		/// "1.", "2." ... counting the items before this one in an OL; a bullet otherwise.
		/// </summary>
		private string GetMarker()
		{
			ListElement list = this.Parent as ListElement;
			if (list != null && list.GetTagName() == "ol")
			{
				int number = 1;
				foreach (Element2 sibling in list.Children())
				{
					if (sibling == this)
					{
						break;
					}
					if (sibling is ListItem)
					{
						number++;
					}
				}
				return number + ".";
			}
			return "\u2022";
		}
	}
}
