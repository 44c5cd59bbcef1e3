/*
 * Hosts a check box inside the input panel. CreateChildElements builds a CheckBoxElement that
 * holds a dock panel with an image cell for the CheckBoxRenderer glyph and a text cell for an
 * ellipsized text run. Check state, text and size calls are passed straight to those inner
 * elements. ApplyStyle uses the alignment field to decide where the glyph docks and on which side
 * the text gets spacing. Keyboard, focus and mnemonic handlers set the element's pressed and
 * hovered flags and raise the owning component's events. CheckBoxRenderer turns those flags and
 * the check state into a visual-style glyph.
 */
namespace C1.Win.C1InputPanel
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using Brushes.Framework;

	/// <summary>
	/// CheckBox element.
	/// </summary>
	internal class CheckBoxHost : InputElement
	{
		/// <summary>
		/// The element returned by GetElement; it holds the checked, pressed and hovered state that
		/// the renderer and the key handlers read.
		/// </summary>
		private CheckBoxElement checkBoxElement;
		private DockPanel dockPanel;
		private HorizontalStack imageCell;
		private HorizontalStack textCell;
		private CheckBoxRenderer renderer;
		private TextRun textRun;
		private HorizontalAlignment alignment;
		/// <summary>
		/// Read and written only by GetThreeState and SetThreeState; no other member of this class
		/// uses it.
		/// </summary>
		private bool pressed;

		internal CheckBoxHost(InputCheckBox owner) : base(owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();

			// The check box takes part in tab navigation so that it can receive the Space and
			// Escape keys handled below.
			this.SetTabStop(true);

			// Create and initialize internal elements.
			checkBoxElement = new CheckBoxElement(this);
			dockPanel = new DockPanel();
			imageCell = new HorizontalStack();
			textCell = new HorizontalStack();
			renderer = new CheckBoxRenderer();
			textRun = new EllipsizedTextRenderer(this);
			// Starting with an empty string means GetText returns an empty string before SetText
			// is ever called.
			textRun.Text(string.Empty);

			// Initialize panel holding image and text.
			imageCell.Children().Add(renderer);
			textCell.Children().Add(textRun);
			// The image cell starts docked on the left and the text cell fills what remains;
			// ApplyStyle may later move the image cell to the right or the top.
			dockPanel.AddDocked(imageCell, DockStyle.Left);
			dockPanel.AddDocked(textCell, DockStyle.Fill);

			// Initialize main element which represents check box.
			checkBoxElement.Children().Add(dockPanel);

			// Append new element to this container.
			this.Children().Add(checkBoxElement);
		}

		internal InputCheckBox CheckBox()
		{
			return (InputCheckBox)GetComponent();
		}

		internal bool IsReadOnly()
		{
			C1InputPanel panel = GetComponent().InputPanel;
			// A check box that has no containing panel never counts as read-only.
			return panel == null ? false : panel.ReadOnly;
		}

		internal bool GetThreeState()
		{
			return pressed;
		}

		internal void SetThreeState(bool value)
		{
			pressed = value;
		}

		internal bool IsChecked()
		{
			return checkBoxElement.GetChecked();
		}

		internal void SetChecked(bool value)
		{
			checkBoxElement.SetChecked(value);
		}

		internal CheckState GetCheckState()
		{
			return checkBoxElement.GetCheckState();
		}

		internal void SetCheckState(CheckState value)
		{
			checkBoxElement.SetCheckState(value);
		}

		internal string GetText()
		{
			return textRun.Text();
		}

		internal void SetText(string value)
		{
			textRun.Text(value);
		}

		internal CheckBoxRenderer GetRenderer()
		{
			return renderer;
		}

		internal HorizontalAlignment GetAlignment()
		{
			return alignment;
		}

		internal void SetAlignment(HorizontalAlignment value)
		{
			// Only a real change resets the style cache; the dock side and text margin for each
			// alignment are chosen in ApplyStyle.
			if (value != alignment)
			{
				alignment = value;
				ResetStyleCache();
			}
		}

		internal override int GetElementHeight()
		{
			// Returns -1 while the check box element's height is automatic; otherwise it returns the
			// current height.
			return checkBoxElement.IsHeightAuto() ? -1 : checkBoxElement.Height();
		}

		internal override void SetElementHeight(int value)
		{
			checkBoxElement.SetHeight(value);
		}

		internal override int GetElementWidth()
		{
			// Uses the same -1 convention as GetElementHeight, here for an automatic width.
			return checkBoxElement.IsWidthAuto() ? -1 : checkBoxElement.Width();
		}

		internal override void SetElementWidth(int value)
		{
			checkBoxElement.SetWidth(value);
		}

		internal Element2 GetRendererElement()
		{
			return renderer;
		}

		internal override Element2 GetElement()
		{
			return checkBoxElement;
		}

		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = GetComponent().Style;

			// The component's own style is read over the theme's check/radio style and set on the
			// host before the default margin is applied.
			SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.CheckRadio)));

			ApplyDefaultMargin();
			checkBoxElement.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			dockPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			imageCell.SetStyle(theme.GetCoreStyle(CoreStyles.ImageCell));

			C1InputPanel panel = GetComponent().InputPanel;
			// The gap between glyph and text comes from the panel's ChildSpacing, or 4 pixels
			// across and 2 down when there is no panel.
			Size spacing = panel != null ? panel.ChildSpacing : new Size(4, 2);

			// Each alignment puts the glyph on one side and pads the text only on the side that
			// faces it. Left docks the glyph left and gives a left margin of spacing.Width, Right
			// mirrors that, and Center puts the glyph above the text with a top margin of
			// spacing.Height.
			switch (this.alignment)
			{
				case HorizontalAlignment.Left:
					textCell.SetStyle(theme.GetCoreStyle(CoreStyles.CheckRadioLeft).Clone());
					textCell.Style().InnerMargin(new Thickness(spacing.Width, 0, 0, 0));
					if (dockPanel.GetDockStyle(this.imageCell) != DockStyle.Left)
					{
						dockPanel.SetDockStyle(imageCell, DockStyle.Left);
					}
					break;

				case HorizontalAlignment.Right:
					textCell.SetStyle(theme.GetCoreStyle(CoreStyles.CheckRadioRight).Clone());
					textCell.Style().InnerMargin(new Thickness(0, 0, spacing.Width, 0));
					if (dockPanel.GetDockStyle(this.imageCell) != DockStyle.Right)
					{
						dockPanel.SetDockStyle(imageCell, DockStyle.Right);
					}
					break;

				case HorizontalAlignment.Center:
					textCell.SetStyle(theme.GetCoreStyle(CoreStyles.CheckRadioTop).Clone());
					textCell.Style().InnerMargin(new Thickness(0, spacing.Height, 0, 0));
					if (dockPanel.GetDockStyle(this.imageCell) != DockStyle.Top)
					{
						dockPanel.SetDockStyle(imageCell, DockStyle.Top);
					}
					break;
			}

			textRun.SetStyle(style.CreateElement(theme, this, true));
		}

		internal override void DrawFocusRectangle(Graphics graphics, C1InputPanel inputPanel)
		{
            Color foreColor = inputPanel.XInputPanel.Style().GetCoreStyle(CoreStyles.OuterText).ForeColor;
            Color backColor = inputPanel.XInputPanel.Style().GetCoreStyle(CoreStyles.InputPanel).BackColor;
 
            // The focus rectangle surrounds the text only, not the glyph; it is widened by 2
            // pixels on each side and made 1 pixel taller.
            Rectangle rect = inputPanel.GetElementBounds(textRun);
			rect.Inflate(2, 0);
			rect.Height += 1;
			ControlPaint.DrawFocusRectangle(graphics, rect, foreColor, backColor);
		}

		public override void OnEnter(EventArgs e)
		{
            checkBoxElement.SetHovered(true);

			base.OnEnter(e);

			GetComponent().RaiseGotFocus();
		}

		public override void OnLeave(EventArgs e)
		{
            checkBoxElement.SetHovered(false);

            // Erases the focus rectangle by invalidating an area slightly larger than the one
            // DrawFocusRectangle draws. For example, text bounds (10,5,50,14) are drawn as
            // (8,5,54,15) and invalidated as (8,4,54,17).
            C1InputPanel panel = GetComponent().InputPanel;
            if (panel != null)
            {
                Rectangle rect = panel.GetElementBounds(textRun);
                rect.Inflate(2, 1);
                rect.Height += 1;
                panel.Invalidate(rect);
            }

            GetComponent().RaiseLostFocus();
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Escape counts as an input key only while Space is holding the box pressed, so that
			// OnKeyUp receives it and can cancel the press.
			if (keyData == Keys.Escape || keyData == (Keys.Escape | Keys.Shift))
			{
				if (checkBoxElement.IsPressed())
				{
					return true;
				}
			}

			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
            // Component handlers run first; setting Handled there stops the built-in Space
            // handling.
            GetComponent().RaiseKeyDown(e);

			if (!e.Handled)
			{
				if (e.KeyCode == Keys.Space)
				{
					// Space with no modifier or with Shift only arms the press; the click happens
					// on key up.
					if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
					{
                        checkBoxElement.SetPressed(true);
                        e.Handled = true;
					}
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
            GetComponent().RaiseKeyUp(e);

			if (!e.Handled)
			{
                // Key up acts only on an armed press. Space releases it and clicks through
                // PerformClick, and Escape releases it without a click. Other keys and modifier
                // combinations leave the box pressed.
                if (checkBoxElement.IsPressed())
				{
					if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
					{
						if (e.KeyCode == Keys.Space)
						{
                            checkBoxElement.SetPressed(false);
							checkBoxElement.PerformClick();
                            e.Handled = true;
						}
						else if (e.KeyCode == Keys.Escape)
						{
                            checkBoxElement.SetPressed(false);
                            e.Handled = true;
						}
					}
				}
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
            GetComponent().RaiseKeyPress(e);
		}

		internal override bool MatchMnemonic(char charCode)
		{
			if (IsVisibleInTree && this.IsEnabledInTree())
			{
                // Hidden or disabled check boxes never match. Otherwise Control.IsMnemonic looks
                // for the character that follows an ampersand in the text.
                return Control.IsMnemonic(charCode, GetText());
			}

			return false;
		}

		internal override bool ProcessMnemonic(char charCode)
		{
			// A matched mnemonic both focuses and clicks the check box, and the call always
			// reports the mnemonic as processed.
			SetFocus(true);
			checkBoxElement.PerformClick();

			return true;
		}
	}

	internal class CheckBoxRenderer : ContentElement
	{
		public override object GetContent()
		{
			CheckBoxElement button = (CheckBoxElement)FindAncestor(typeof(CheckBoxElement));
			// The index follows CheckBoxState numbering. Values 1 to 4 pick normal, hot, pressed
			// or disabled for an unchecked box, and adding 4 or 8 moves to the checked or mixed
			// states. Disabled wins over pressed, and pressed wins over hovered. For example, an
			// enabled, hovered, checked box gives 2 + 4 = 6, which is CheckedHot.
			int index = 1; // Check box.

			if (!button.IsEnabledInTree())
			{
				index = 4;
			}
			else if (button.IsPressed())
			{
				index = 3;
			}
			else if (button.IsHovered())
			{
				index = 2;
			}

			switch (button.GetCheckState())
			{
				case CheckState.Unchecked:
					break;

				case CheckState.Checked:
					index += 4;
					break;

				case CheckState.Indeterminate:
					index += 8;
					break;
			}

			return button.GetImage((CheckBoxState)index);
		}
	}
}
