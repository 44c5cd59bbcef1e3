namespace Framework.Html
{
	using System.Collections;
	using Brushes.Framework;

	/// <summary>
	/// Root element of a piece of HTML text, as shown by the hint popup. Its content is built from
	/// the text set in Html. Until the HTML reader of this folder joins the document to its block
	/// and inline elements, the text is shown as one run.
	/// </summary>
	internal class HtmlDocument : FrameworkBase
	{
		private string html;
		private IDictionary imageSource;
		private int ticks;

		public HtmlDocument(TextStyle style)
			: base(style)
		{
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
						this.Children().Add(new TextRun(value));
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
		/// Images that the document refers to by key.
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
	}
}
