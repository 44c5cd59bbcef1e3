namespace Framework.Html
{
	using Brushes.Framework;

	/// <summary>
	/// Base of the HTML blocks: a flow of text runs, inline elements and nested blocks wrapped into
	/// lines. BlockElement decides where lines break, the gap between lines and how runs are made.
	/// </summary>
	internal class HtmlContainer : TextFlowLayout
	{
		/// <summary>
		/// Appends text to the last run (link markers are passed over), so a line break given as
		/// "\r\n" ends that run's line without adding a line. When there is no run at the end, or it
		/// already ends a line, the text becomes a run of its own: an empty line.
		/// </summary>
		public void AppendText(string text)
		{
			ElementCollection children = this.Children();
			int index = children.Count - 1;
			while (index >= 0 && children[index] is LinkElement)
			{
				index--;
			}
			TextRun last = (index >= 0) ? children[index] as TextRun : null;
			if (last != null && !last.Text.EndsWith("\n"))
			{
				last.Text += text;
			}
			else
			{
				this.AddSegments(text, null);
			}
		}
	}
}
