namespace C1.Win.C1InputPanel
{
	using Brushes.Framework;

	/// <summary>
	/// The parts of <see cref="InputElement"/> that the panel, the labels and the data binder use:
	/// the text cut with an ellipsis and its tool tip, and the hint the panel shows on hover.
	/// </summary>
	internal partial class InputElement : INamedElement
	{
		private bool autoEllipsis = true;
		private string ellipsisToolTip = string.Empty;
		private bool horizontallySizable = true;
		private bool hostForChild;

		/// <summary>Whether text that does not fit the element is cut with an ellipsis.</summary>
		internal bool AutoEllipsis
		{
			get { return this.autoEllipsis; }
			set
			{
				if (this.autoEllipsis != value)
				{
					this.autoEllipsis = value;
					this.RequestRedraw();
				}
			}
		}

		/// <summary>The full text of a cut text, shown as the hint while the component has no tool tip of its own.</summary>
		internal string ToolTipText
		{
			get { return this.ellipsisToolTip; }
			set { this.ellipsisToolTip = value ?? string.Empty; }
		}

		internal void SetToolTip(string value)
		{
			this.ToolTipText = value;
		}

		/// <summary>True while the inner element takes the width its content needs, so its text is never cut.</summary>
		internal bool IsResizeable()
		{
			return this.GetElementWidth() < 0;
		}

		/// <summary>Whether the designer may change the element's width.</summary>
		internal bool HorizontallySizable
		{
			get { return this.horizontallySizable; }
			set { this.horizontallySizable = value; }
		}

		/// <summary>Whether the element may grow wider than its content; a label takes only the width it needs.</summary>
		internal void SetExpandWidth(bool value)
		{
			this.HorizontallySizable = value;
		}

		/// <summary>
		/// Whether the element takes the mouse hits of its children as its own. Off by default, so
		/// a child that can be hit (a link, a button part) gets the mouse itself; the panel raises
		/// the component's mouse events for hits anywhere in the element.
		/// </summary>
		internal void SetHostForChild(bool value)
		{
			this.hostForChild = value;
		}

		public override Element2 HitTest(System.Drawing.Point p)
		{
			Element2 hit = base.HitTest(p);
			return this.hostForChild && hit != null && hit != this && !(hit is InputElement) ? this : hit;
		}

		/// <summary>Applies the panel's current theme to the element.</summary>
		internal void ApplyTheme()
		{
			this.ResetStyleCache();
		}

		/// <summary>
		/// The hint shown while the mouse is over the element: the error text, else the
		/// component's tool tip, else the full text of a cut text.
		/// </summary>
		string INamedElement.Name()
		{
			if (this.GetErrorText().Length > 0)
				return this.GetErrorText();
			if (this.GetToolTipText().Length > 0)
				return this.GetToolTipText();
			return this.ellipsisToolTip;
		}
	}
}
