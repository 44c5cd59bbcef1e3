namespace Framework.Html
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Imaging;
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
		private bool autoEllipsis;
		private int baseOffsetY;

		/// <summary>
		/// Runs shortened by AutoEllipsis, each with the style it had before.
		/// </summary>
		private ArrayList ellipsized = new ArrayList();

		public HtmlDocument(TextStyle style)
		{
			this.SetStyle(style);
		}

		public HtmlDocument(TextStyle style, string html)
			: this(style)
		{
			this.Html = html;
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
					this.ellipsized.Clear();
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
		/// When true and the document has a width, a run of text that goes past the right edge is
		/// cut there and ends with an ellipsis.
		/// </summary>
		public bool AutoEllipsis
		{
			get { return this.autoEllipsis; }
			set
			{
				if (this.autoEllipsis != value)
				{
					this.autoEllipsis = value;
					this.RequestLayout();
				}
			}
		}

		/// <summary>
		/// Where the baseline of the first line of text should lie, in pixels from the top; the
		/// content is moved down to put it there. 0 leaves the content where the layout puts it.
		/// </summary>
		public int BaseOffsetY
		{
			get { return this.baseOffsetY; }
			set
			{
				if (this.baseOffsetY != value)
				{
					this.baseOffsetY = value;
					this.RequestLayout();
				}
			}
		}

		/// <summary>
		/// True when the content is animated (an animated image) and needs Ticks advanced by a
		/// timer.
		/// </summary>
		public bool NeedsTimer
		{
			get { return this.FindAnimatedImages(this, null); }
		}

		/// <summary>
		/// The animation step: setting it shows the matching frame of every animated image.
		/// </summary>
		public int Ticks
		{
			get { return this.ticks; }
			set
			{
				this.ticks = value;
				ArrayList images = new ArrayList();
				this.FindAnimatedImages(this, images);
				foreach (Image image in images)
				{
					int count = image.GetFrameCount(FrameDimension.Time);
					image.SelectActiveFrame(FrameDimension.Time, Math.Abs(value % count));
				}
				if (images.Count > 0)
					this.RequestRedraw();
			}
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

		public override void OnRender(Graphics g)
		{
			if (!this.NeedsLayout)
				return;
			foreach (object[] cut in this.ellipsized)
			{
				TextRun run = (TextRun)cut[0];
				run.SetStyle((TextStyle)cut[1]);
				run.SetWidth(-1);
			}
			this.ellipsized.Clear();
			base.OnRender(g);
			// A second pass places the shortened runs.
			if (this.autoEllipsis && this.Width != TextFlowLayout.UnlimitedSize && this.Ellipsize(this, this.ClientBounds.Right))
				base.OnRender(g);
			if (this.baseOffsetY > 0)
			{
				TextRun first = FindFirstRun(this);
				if (first != null)
				{
					Rectangle bounds = first.GetBoundsIn(this);
					int shift = this.baseOffsetY - (bounds.Bottom - first.GetExtraWidth());
					if (shift > 0)
					{
						this.Children().MoveAll(0, shift);
						if (this.IsHeightAuto)
							this.Bounds.Height += shift;
					}
				}
			}
		}

		/// <summary>
		/// Cuts every visible run under element that goes past right (in document coordinates) at
		/// right, with an ellipsis. Returns true if any was cut.
		/// </summary>
		private bool Ellipsize(Element2 element, int right)
		{
			bool cut = false;
			foreach (Element2 child in element.Children())
			{
				if (child == null || !child.IsVisible)
					continue;
				TextRun run = child as TextRun;
				if (run == null)
				{
					if (child.HasChildren && this.Ellipsize(child, right))
						cut = true;
					continue;
				}
				Rectangle bounds = run.GetBoundsIn(this);
				if (bounds.Right > right)
				{
					TextStyle own = run.Style;
					TextStyle style = (own != null) ? own.Clone() : CssParser.CreateStyle();
					style.Trimming = StringTrimming.EllipsisCharacter;
					this.ellipsized.Add(new object[] { run, own });
					run.SetStyle(style);
					run.SetWidth(Math.Max(0, right - bounds.X));
					cut = true;
				}
			}
			return cut;
		}

		private static TextRun FindFirstRun(Element2 element)
		{
			foreach (Element2 child in element.Children())
			{
				if (child == null || !child.IsVisible)
					continue;
				TextRun run = child as TextRun;
				if (run != null)
					return run;
				if (child.HasChildren)
				{
					run = FindFirstRun(child);
					if (run != null)
						return run;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the animated images under element; with images null, only tells whether there is
		/// one.
		/// </summary>
		private bool FindAnimatedImages(Element2 element, ArrayList images)
		{
			bool found = false;
			foreach (Element2 child in element.Children())
			{
				ImageItem item = child as ImageItem;
				if (item != null)
				{
					if (item.GetImage() != null && ImageAnimator.CanAnimate(item.GetImage()))
					{
						if (images == null)
							return true;
						images.Add(item.GetImage());
						found = true;
					}
				}
				else if (child != null && child.HasChildren && this.FindAnimatedImages(child, images))
				{
					if (images == null)
						return true;
					found = true;
				}
			}
			return found;
		}
	}
}
