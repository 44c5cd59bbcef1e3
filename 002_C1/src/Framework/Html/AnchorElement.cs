namespace Framework.Html
{
	using System.Text;
	using Brushes.Framework;

	/// <summary>
	/// Represents an A element.
	/// </summary>
	internal class AnchorElement : InlineElement
	{
		public AnchorElement(BlockElement parent, TextStyle context)
			: base(parent, context)
		{
		}

		/// <summary>
		/// Puts the anchor's content between two hidden LinkElement markers in the parent: the first
		/// holds the target (href), the name and the text, and the second, which is not a link, ends
		/// the anchor. A click on a run, and the PDF link comments, take the nearest marker before
		/// it. With a target, the content can be hit by the mouse.
		/// </summary>
		public override void Parse(HtmlReader reader)
		{
			string target = reader.Attributes()["href"] as string;
			LinkElement link = new LinkElement();
			link.SetIsLink(true);
			link.SetLinkTarget(target);
			link.SetAnchorName(reader.Attributes()["name"] as string);
			Parent.Children().Add(link);
			int start = Parent.Children().Count;
			base.Parse(reader);
			StringBuilder text = new StringBuilder();
			ElementCollection children = Parent.Children();
			for (int i = start; i < children.Count; i++)
			{
				Element2 child = children[i];
				if (child != null && !(child is LinkElement))
				{
					child.SetHitTestable(!string.IsNullOrEmpty(target));
					TextRun run = child as TextRun;
					if (run != null)
					{
						text.Append(run.Text);
					}
				}
			}
			link.SetLinkText(text.ToString().Trim());
			Parent.Children().Add(new LinkElement());
		}
	}
}
