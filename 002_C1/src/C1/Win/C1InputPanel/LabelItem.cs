/*
 * Shows an InputLabel's text in an EllipsisLabelCell, a hit-testable TextRun that forwards clicks
 * to the owning component. Width and height are read and set on that cell, with -1 meaning
 * automatic. ApplyStyle pushes WordWrap and HotkeyPrefix into the text style and its BottomStyle.
 * Because AutoEllipsis is switched on at creation, painting shortens text that does not fit, adds
 * a trailing ellipsis and shows the full text as a tooltip. A mnemonic selects the next sibling,
 * or else the previous one.
 */
using System;
using System.Text;

namespace C1.Win.C1InputPanel
{
	using Brushes.Framework;

	internal class LabelItem : InputElement
	{
		private TextRun _labelItem;
		private System.Drawing.Text.HotkeyPrefix _hotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
		/// <summary>
		/// Defaults to true and is exposed as WordWrap; PaintSelf also reads it to decide whether
		/// the measured text may wrap.
		/// </summary>
		private bool _showEllipsis = true;

		internal LabelItem(InputLabel owner) : base(owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			AutoEllipsis = true;
			base.SetBreak(BreakType.None);
			SetFocusable(false);
			_labelItem = new EllipsisLabelCell(this);
			_labelItem.Text = string.Empty;
			Children().Add(_labelItem);
		}

		internal override int GetElementWidth()
		{
			if (!_labelItem.IsWidthAuto)
			{
				return _labelItem.Width;
			}
			return -1;
		}

		internal override void SetElementWidth(int value)
		{
			_labelItem.SetWidth(value);
		}

		internal override int GetElementHeight()
		{
			if (!_labelItem.IsHeightAuto)
			{
				return _labelItem.Height;
			}
			return -1;
		}

		internal override void SetElementHeight(int value)
		{
			_labelItem.SetHeight(value);
		}

		internal override Element2 GetElement()
		{
			return _labelItem;
		}

		internal string Text
		{
			get { return _labelItem.Text; }
			set { _labelItem.Text = value; }
		}

		internal System.Drawing.Text.HotkeyPrefix HotkeyPrefix
		{
			get { return _hotkeyPrefix; }
			set
			{
				if (_hotkeyPrefix != value)
				{
					_hotkeyPrefix = value;
					PerformLayout();
				}
			}
		}

		internal bool WordWrap
		{
			get { return _showEllipsis; }
			set
			{
				if (_showEllipsis != value)
				{
					_showEllipsis = value;
					PerformLayout();
				}
			}
		}

		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = InputOwner.Style;
			SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.InputLabel)));
			ApplyDefaultMargin();
			TextStyle attrs = style.CreateElement(theme, this, true);
			_labelItem.SetStyle(attrs);
			// The _showEllipsis flag, exposed as WordWrap, drives WordWrap.
			attrs.WordWrap = _showEllipsis;
			attrs.HotkeyPrefix = _hotkeyPrefix;
			if (attrs.BottomStyle != null)
			{
				attrs.BottomStyle.WordWrap = _showEllipsis;
				attrs.BottomStyle.HotkeyPrefix = _hotkeyPrefix;
			}
		}

		private InputLabel LabelOwner
		{
			get { return (InputLabel)InputOwner; }
		}

		internal override bool MatchMnemonic(char ch)
		{
			return IsEnabledInTree && IsVisibleInTree && System.Windows.Forms.Control.IsMnemonic(ch, Text);
		}

		internal override bool ProcessMnemonic(char ch)
		{
			ElementCollection items = Parent.Children();
			int index = items.IndexOf(this);
			// The following element is tried first, then the preceding one. Only direct neighbours
			// are considered, and the method returns false if neither accepts selection.
			if (index > -1)
			{
				// try element after label
				if (index < items.Count - 1)
				{
					InputElement component = items.GetAt(index + 1) as InputElement;
					if (component != null
						&& component.TrySelectTabItem(false))
					{
						return true;
					}
				}

				// try element before label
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

		private class EllipsisLabelCell : TextRun
		{
			private LabelItem _owner;
			internal EllipsisLabelCell(LabelItem owner)
			{
				_owner = owner;
				SetHitTestable(true);
			}

			public override void OnClick2(System.EventArgs e)
			{
				_owner.InputOwner.RaiseClick(true);
			}

			public override void PaintSelf(System.Drawing.Graphics graph, System.Drawing.Rectangle clip)
			{
				// Draws the text, shortened if needed; the Text property itself never changes.
				string textString = Text;
				TextStyle contentStyle = EffectiveStyle;
				bool toolTip = false;
				if (_owner.AutoEllipsis)
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder(textString);
					int index = textString.Length;
					// With wrapping on, the text is measured at the client width and only its
					// height must fit. With wrapping off, -1 measures it on a single line, and
					// both height and width must fit.
					int lineWidth = _owner.WordWrap ? ClientBounds.Width : -1;

					// Each pass removes one character and turns the new last character into '…'.
					// For example, "Hello" that does not fit becomes "Hel…", then "He…". The loop
					// ends at index 1, so the shortest result is "…".
					while (index > 1)
					{
						System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
						rect.Size = contentStyle.Measure(this, graph, textString, lineWidth);

						rect = contentStyle.InflateBounds(rect);
						if (rect.Height <= Height && (_owner.WordWrap || rect.Width <= Width))
						{
							break;
						}

						// The full original text becomes the tooltip once, the first time it fails
						// to fit.
						if (!toolTip)
						{
							_owner.ToolTipText = InputUtil.StringToToolTip(textString);
							toolTip = true;
						}
						
						index--;
						// try to check whether it last index is a part of hotkey combination
						bool flag = true;
						// Counts the '&' characters before the character being replaced. For
						// "A&bc", index goes from 4 to 3, builder[1] is '&', so flag becomes false
						// and index drops to 2. The result is "A…" rather than "A&…", which would
						// turn the ellipsis into the hotkey.
						int k = index - 2;
						while (k >= 0 && builder[k] == '&')
						{
							k--;
							flag = !flag;
						}
						if (!flag)
						{
							// last char of string is a part of hotkey combination
							index--;
						}
						builder.Length = index;
						builder[index - 1] = '…';
						textString = builder.ToString();
					}
				}

				// Text that fits, or any text when AutoEllipsis is off, clears the tooltip.
				if (!toolTip)
				{
					_owner.ToolTipText = string.Empty;
				}
				contentStyle.Draw(graph, this, textString, clip);
			}
		}
	}
}
