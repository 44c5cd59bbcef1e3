namespace Framework.Html
{
	using System.Collections;
	using Brushes.Framework;

	/// <summary>
	/// Root element of a piece of HTML text, as shown by the hint popup, the HTML label and
	/// HtmlTextRenderer. Setting Html parses the text through HtmlReader into the block, inline,
	/// table, rule and link elements of this folder, styled by the style sheets of the text.
	/// </summary>
	internal class HtmlDocument : BlockElement
	{
		private string html;
		private IDictionary imageSource;
		private int ticks;

		public HtmlDocument(TextStyle style)
		{
			this.SetStyle(style);
		}

		/// <summary>
		/// Gets or sets the HTML text of the document; setting it rebuilds the content.
		/// </summary>
		public string Html
		{
			get { return this.html; }
			set
			{
				if (this.html != value)
				{
					this.html = value;
					this.Children().Clear();
					if (!string.IsNullOrEmpty(value))
						this.Parse(new HtmlReader(value));
					this.RequestLayout();
				}
			}
		}

		public string Text
		{
			get { return this.Html; }
			set { this.Html = value; }
		}

		/// <summary>
		/// Images that the document refers to by key (the src of an IMG tag). Set it before Html.
		/// </summary>
		public IDictionary ImageSource
		{
			get { return this.imageSource; }
			set { this.imageSource = value; }
		}

		/// <summary>
		/// True when the content is animated and needs Ticks advanced by a timer.
		/// </summary>
		public bool NeedsTimer
		{
			get { return false; }
		}

		public int Ticks
		{
			get { return this.ticks; }
			set { this.ticks = value; }
		}

		/// <summary>
		/// The document is the outermost block: each block tag becomes a child, and each stretch of
		/// text and inline tags between blocks becomes a paragraph. White space between blocks,
		/// closing tags that close nothing and unknown tags are skipped.
		/// </summary>
		public override void Parse(HtmlReader reader)
		{
			reader.ReadNextTag();
			while (!reader.AtEnd())
			{
				bool block = reader.IsBlockTag();
				if (block || reader.IsInlineTag() || (reader.IsEmptyElement() && (reader.TagName().Length > 0 || reader.ReadText(false).Length > 0)))
				{
					BlockElement child = CreateForTag(block ? reader.TagName() : string.Empty);
					this.Children().Add(child);
					child.Parse(reader);
				}
				else
				{
					reader.ReadNextTag();
				}
			}
		}
	}
}
