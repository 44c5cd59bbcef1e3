/*
 * Shows HTML-formatted text for an InputHtmlLabel: an HtmlDocument with AutoEllipsis on sits
 * inside a horizontal stack that serves as both hit area and sized element. Changing Text
 * re-measures the automatic width. ApplyStyle restyles the document, reloads its text and sets
 * IncludePadding through the whole element tree from the style's Bold flag. A mnemonic selects the
 * next sibling, or else the previous one.
 */
using System;

namespace C1.Win.C1InputPanel
{
	using Brushes.Framework;
	using Framework.Html;

	internal class HtmlLabelItem : InputElement
	{
		private HtmlDocument _label;
		private HorizontalStack _hitArea;

		internal HtmlLabelItem(InputHtmlLabel owner) : base(owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			SetFocusable(false);
			// BreakType.None is set explicitly for the label.
			base.SetBreak(BreakType.None);
			_label = new HtmlDocument(new TextStyle());
			_label.AutoEllipsis = true;
			_label.Text = string.Empty;
			_hitArea = new HorizontalStack();
			_hitArea.Children().Add(_label);
			Children().Add(_hitArea);
		}

		internal string Text
		{
			get { return _label.Text; }
			set
			{
				_label.Text = value;
				RefreshLayout();
			}
		}

		internal void RefreshLayout()
		{
			// Nothing is re-measured while the owner is initializing, or when the hit area has a
			// fixed width. Otherwise the width is re-measured only when the element width is
			// automatic or the content is not spread.
			if (!InputOwner.Initializing && _hitArea.IsWidthAuto)
			{
				if (IsWidthAuto || InputOwner.EffectiveHorizontalAlign != InputContentAlignment.Spread)
				{
					// -1 is always preceded by a pass at width 10000, the same sequence SetElementWidth
					// and SetElementHeight use for -1.
					_hitArea.SetWidth(10000);
					_hitArea.SetWidth(-1);
				}
			}
		}

		internal override int GetElementWidth()
		{
			if (!_hitArea.IsWidthAuto)
			{
				return _hitArea.Width;
			}
			return -1;
		}

		/// <summary>
		/// -1 requests automatic width; every other value is passed through unchanged.
		/// </summary>
		internal override void SetElementWidth(int value)
		{
			if (value == -1)
			{
				_hitArea.SetWidth(10000);
			}
			_hitArea.SetWidth(value);
		}

		internal override int GetElementHeight()
		{
			if (!_hitArea.IsHeightAuto)
			{
				return _hitArea.Height;
			}
			return -1;
		}

		internal override void SetElementHeight(int value)
		{
			if (value == -1)
			{
				_hitArea.SetHeight(10000);
			}
			_hitArea.SetHeight(value);
		}

		internal override Element2 GetElement()
		{
			return _hitArea;
		}

		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = InputOwner.Style;
			SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.InputLabel)));
			ApplyDefaultMargin();
			_hitArea.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			_label.SetStyle(style.CreateElement(theme, this, true));
			// The text is cleared and then set again, so the document receives its content after
			// the new style is in place.
			string s = _label.Text;
			_label.Text = string.Empty;
			_label.Text = s;
			if (_label.Children() != null)
			{
				// Every unlocked descendant style gets IncludePadding equal to the component
				// style's Bold flag.
				InitializeHtmlElement(_label, style.Bold());
			}
		}

		private static void InitializeHtmlElement(Element2 container, bool includePadding)
		{
			// Recurses depth-first through all children. Null children are skipped, and locked
			// styles keep their own IncludePadding.
			ElementCollection children = container.Children();
			for (int i = 0; i < children.Count; i++)
			{
				Element2 child = children.GetAt(i);
				if (child == null)
					continue;
				if (child.Style != null && !child.Style.Locked)
				{
					child.Style.IncludePadding = includePadding;
				}
				if (child.Children() != null)
				{
					InitializeHtmlElement(child, includePadding);
				}
			}
		}

		public override void OnClick2(System.EventArgs e)
		{
			InputOwner.RaiseClick(true);
		}

		internal override bool MatchMnemonic(char ch)
		{
			return IsEnabledInTree && IsVisibleInTree && System.Windows.Forms.Control.IsMnemonic(ch, Text);
		}

		internal override bool ProcessMnemonic(char ch)
		{
			ElementCollection items = Parent.Children();
			int index = items.IndexOf(this);
			// Only the two direct neighbours are tried: the following element first, then the
			// preceding one. The method returns false if neither accepts selection.
			if (index > -1)
			{
				// try next element
				if (index < items.Count - 1)
				{
					InputElement component = items.GetAt(index + 1) as InputElement;
					if (component != null
						&& component.TrySelectTabItem(false))
					{
						return true;
					}
				}

				// try previous element
				if (index > 0)
				{
					InputElement component = items.GetAt(index - 1) as InputElement;
					if (component != null
						&& component.TrySelectTabItem(false))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
