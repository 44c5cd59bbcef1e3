/*
 * Implements a numeric editing element that keeps a decimal value and shows it through format
 * masks in a single-line text box, building the value from keystrokes instead of letting the text
 * box edit its own text. Key, paste and spin input all end as changes to the integer, fraction and
 * exponent digit strings in m_editParts. The value is recomputed from those parts, UpdateText
 * redraws the text along with a parallel character-class string (m_valueMask), and RestoreCaret
 * puts the caret back by digit position. The format setters rebuild the positive and negative
 * masks through UpdateNumberFormat. Taking focus saves the value so Escape can restore it, and
 * Enter or validation checks the range before committing and raising the owner's events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;

using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Hosts a text box and two spin buttons inside one container element, and owns the value,
	/// masks and caret bookkeeping that every editing method below reads and updates.
	/// </summary>
	internal class NumericBoxEditor : InputElement
	{
		// Numeric box subcontrol.

		private const char c_digitNumber = '1';
		private const char c_digitPoint = '2';
		private const char c_digitSign = '3';
		private const char c_digitExponentSign = '4';
		private const char c_digitExponent = '5';
		private const char c_digitFill = '0';

		private PositionTextBox m_textBox;
		private DockPanel m_container;
		private DockPanel m_spinButtonsContainer;
		private PressTrackingElement m_spinUpButton;
		private PressTrackingElement m_spinDownButton;
		private HorizontalStack m_imgSpinUpArrow;
		private HorizontalStack m_imgSpinDownArrow;
		private HorizontalAlignment m_textAlign;

		/// <summary>
		/// Range used by SpinTo for clamping and by ValidateRange for the error check; the two
		/// setters keep m_minValue no greater than m_maxValue.
		/// </summary>
		private decimal m_minValue;
		private decimal m_maxValue = 100;
		private decimal m_increment = 1;

		/// <summary>
		/// UpdateNumberFormat splits this format into positive and negative sections; an empty
		/// string or a standard specifier such as "N2" is passed through whole.
		/// </summary>
		private string m_format = "";
		/// <summary>
		/// -1 when not set; the setter clamps every negative value to -1 and caps values at 29.
		/// </summary>
		private int m_decimalPlaces = -1;
		private string m_currencySymbol = "";
		/// <summary>
		/// -1 keeps the culture's pattern; otherwise UpdateNumberFormat copies the number only into
		/// pattern properties whose range contains it.
		/// </summary>
		private int m_positivePattern = -1;
		private int m_negativePattern = -1;

		private NumberFormatInfo m_numberFormat;

		/// <summary>
		/// Masks for positive and negative values; m_mask points at whichever one the current sign
		/// selects, and UpdateText walks its buffer.
		/// </summary>
		private NumberFormatter m_posMask;
		private NumberFormatter m_negMask;
		private NumberFormatter m_mask;
		/// <summary>
		/// The value being edited; it is recomputed from m_editParts after each edit and written
		/// back into them by FormatTo.
		/// </summary>
		private DecimalValue m_value;
		/// <summary>
		/// Digit strings shown in the text: primary for the integer part, secondary for the
		/// fraction, tertiary for the exponent. It also holds a retained flag that marks a minus
		/// typed on an empty value and a selected flag that marks a negative exponent.
		/// </summary>
		private ParsedNumber m_editParts;
		private string m_rangeErrorFormat;
		/// <summary>
		/// One class character per text character, built by UpdateText: '1' integer digit, '2'
		/// fraction digit, '5' decimal separator, '3' exponent mark, '4' exponent digit, and '0'
		/// for group separators and any other fixed text. Caret moves and deletions work from it.
		/// </summary>
		private string m_valueMask = "";

		/// <summary>
		/// Caret position in digit terms: the section and an index. In the Integer and Exponent
		/// sections the index counts digits to the caret's right, in Fraction it counts digits to
		/// its left, and 29 acts as a past-the-end fraction index.
		/// </summary>
		private EditSection m_editSection = EditSection.None;
		private int m_editIndex;
		/// <summary>
		/// Value saved on focus and on commit; CancelEdit restores it and IsEmpty(false) reapplies
		/// it.
		/// </summary>
		private decimal m_oldValue;
		private bool m_oldEmpty;
		/// <summary>
		/// Set when the keypad Decimal key passes through OnTextBoxKeyDown, so the separator
		/// character in the KeyPress that follows does not reach BeginFraction again; cleared on
		/// every other key and before text is replayed.
		/// </summary>
		private bool m_decimalKeyHandled;
		// True while the error text is the range error that ValidateRange set, so ClearError
		// clears only that text.
		private bool m_errorShown;

		/// <summary>
		/// The culture's NumberFormatInfo is cloned so the editor changes only its own copy.
		/// Editing starts on the positive mask, and the range error format comes from the panel
		/// defaults.
		/// </summary>
		internal NumericBoxEditor(InputNumericBox owner)
			: base(owner)
		{
			this.m_numberFormat = (NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
			this.m_posMask = new NumberFormatter(this, false);
			this.m_negMask = new NumberFormatter(this, true);
			this.m_mask = this.m_posMask;
			this.m_editParts = new ParsedNumber();
			this.m_value = new DecimalValue();
			this.m_rangeErrorFormat = InputPanelDefaults.OutOfBoundsMessage;
		}

		/// <summary>
		/// Builds the element tree: the key-handling container docks the spin-button column on the
		/// right and fills the rest with the text box. The text box events are routed into this
		/// class, which does all text editing itself.
		/// </summary>
		protected override void CreateChildElements()
		{
			base.CreateChildElements();

			this.m_textBox = new PositionTextBox(this);
			this.m_spinButtonsContainer = new DockPanel();
			this.m_spinUpButton = new PressTrackingElement();
			this.m_spinDownButton = new PressTrackingElement();
			this.m_imgSpinUpArrow = new HorizontalStack();
			this.m_imgSpinDownArrow = new HorizontalStack();

			this.m_spinButtonsContainer.AddDocked(this.m_spinUpButton, DockStyle.Top);
			this.m_spinButtonsContainer.AddDocked(this.m_spinDownButton, DockStyle.Bottom);

			this.m_spinUpButton.Children().Add(this.m_imgSpinUpArrow);
			this.m_spinDownButton.Children().Add(this.m_imgSpinDownArrow);

			this.m_container = new ElementKeyHandler(this);
			this.m_container.AddDocked(this.m_spinButtonsContainer, DockStyle.Right);
			this.m_container.AddDocked(this.m_textBox, DockStyle.Fill);

			this.Children().Add(this.m_container);

			// 
			// Initialize the text box control.
			//

			TextBox tb = this.m_textBox.GetTextBox();
			// Single-line box that leaves Tab and Enter to the panel; Enter is handled in
			// OnTextBoxKeyDown instead.
			tb.MaxLength = 250;
			tb.AcceptsTab = false;
			tb.TabStop = false;
			tb.AcceptsReturn = false;
			tb.Multiline = false;

			tb.Click += new EventHandler(this.OnTextBoxClick);
			tb.DoubleClick += new EventHandler(this.OnTextBoxDoubleClick);
			tb.TextChanged += new EventHandler(this.OnTextBoxTextChanged);
			tb.GotFocus += new EventHandler(this.OnTextBoxGotFocus);
			tb.LostFocus += new EventHandler(this.OnTextBoxLostFocus);
			tb.KeyDown += new KeyEventHandler(this.OnTextBoxKeyDown);
			tb.KeyUp += new KeyEventHandler(this.OnTextBoxKeyUp);
			tb.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
			tb.MouseDown += new MouseEventHandler(this.OnTextBoxMouseDown);
			tb.MouseMove += new MouseEventHandler(this.OnTextBoxMouseMove);
			tb.MouseUp += new MouseEventHandler(this.OnTextBoxMouseUp);

			//
			// Initialize the spin up button.
			//

			this.m_spinUpButton.InitialDelay(500);
			this.m_spinUpButton.Interval(150);
			this.m_spinUpButton.Activated += new EventHandler(this.OnSpinUpRepeat);

			//
			// Initialize the spin down button.
			//

			this.m_spinDownButton.InitialDelay(500);
			this.m_spinDownButton.Interval(150);
			this.m_spinDownButton.Activated += new EventHandler(this.OnSpinDownRepeat);
		}

		#region Properties

		/// <summary>Gets the current numeric value.</summary>
		internal decimal Value()
		{
			return this.m_value.ToDecimal();
		}

		/// <summary>Sets the current numeric value.</summary>
		internal void Value(decimal value)
		{
			// Sets the value from outside and also makes it the restore point for Escape, clearing
			// the modified flag. SetValue runs only when the box is empty or the value differs, so
			// setting the same value again raises no ValueChanged.
			this.m_oldValue = value;
			this.m_oldEmpty = false;
			this.SetModified(false);

			if (this.IsEmpty() || value != this.Value())
			{
				this.SetValue(value, false, false);
			}
		}

		/// <summary>Gets a value indicating whether the numeric value is null.</summary>
		internal bool IsEmpty()
		{
			return this.m_value.IsEmpty();
		}

		/// <summary>Sets a value indicating whether the numeric value is null.</summary>
		internal void IsEmpty(bool value)
		{
			// Passing the current state does nothing. Becoming empty stores 0 with the empty flag
			// as the restore point. Leaving empty reapplies the stored m_oldValue through
			// Value(decimal), which also makes it the restore point again.
			if (value != this.IsEmpty())
			{
				if (value)
				{
					this.m_oldValue = 0;
					this.m_oldEmpty = true;
					this.SetValue(0, true, false);
					return;
				}

				this.Value(this.m_oldValue);
			}
		}

		/// <summary>Gets the minimum valid numeric value.</summary>
		internal decimal MinimumValue()
		{
			return this.m_minValue;
		}

		/// <summary>Sets the minimum valid numeric value.</summary>
		internal void MinimumValue(decimal value)
		{
			// A minimum above the maximum pushes the maximum up to it; the nested call does not
			// recurse back, because m_minValue already equals the new value. A current value below
			// the new minimum is clamped and marked modified. Example: range 0..100 with value 50,
			// MinimumValue(120) gives maximum 120 and value 120.
			if (this.m_minValue != value)
			{
				this.m_minValue = value;

				if (this.m_maxValue < value)
					this.MaximumValue(value);
				if (!this.IsEmpty() && this.Value() < value)
					this.SetValue(value, false, true);
			}
		}

		/// <summary>Gets the maximum valid numeric value.</summary>
		internal decimal MaximumValue()
		{
			return this.m_maxValue;
		}

		/// <summary>Sets the maximum valid numeric value.</summary>
		internal void MaximumValue(decimal value)
		{
			// Mirror of MinimumValue: a maximum below the minimum pulls the minimum down, and a
			// larger current value is clamped and marked modified.
			if (this.m_maxValue != value)
			{
				this.m_maxValue = value;

				if (this.m_minValue > value)
					this.MinimumValue(value);
				if (!this.IsEmpty() && this.Value() > value)
					this.SetValue(value, false, true);
			}
		}

		/// <summary>Gets the increment used when changing the numeric value using the spin up/down buttons.</summary>
		internal decimal Increment()
		{
			return this.m_increment;
		}

		/// <summary>Sets the increment used when changing the numeric value using the spin up/down buttons.</summary>
		internal void Increment(decimal value)
		{
			this.m_increment = value;
		}

		/// <summary>Gets the editing text of the control.</summary>
		internal String Text()
		{
			return this.EditTextBox().Text;
		}

		/// <summary>Sets the editing text of the control.</summary>
		internal void Text(string value)
		{
			// Rebuilds the value by resetting the editor and replaying each character through
			// ProcessChar as if typed, so characters it does not recognise are dropped. The replay
			// runs with updating set, so no per-character events fire. OnValueEdited then raises
			// TextChanged, and ValueChanged when the empty state or the value differs from before.
			if (value == null)
				value = string.Empty;

			string oldValue = this.Text();
			if (value != oldValue)
			{
				bool editingState = this.IsEmpty();
				decimal editingValue = this.Value();

				// When the current mask reports IsDefault, the number format is rebuilt first so
				// the replay runs against built masks.
				if (this.m_mask.IsDefault())
					this.UpdateNumberFormat();

				this.m_decimalKeyHandled = false;
				this.ResetEditValue();

				this.SetUpdating(true);

				for (int i = 0; i < value.Length; i++)
					this.ProcessChar(value[i]);

				this.SetUpdating(false);

				bool changed = (editingState != this.IsEmpty()) ||
					(!editingState && editingValue != this.Value());
				this.OnValueEdited(oldValue, value.Length == 0, true, changed);
			}
		}

		/// <summary>Gets the value format.</summary>
		internal string Format()
		{
			return this.m_format;
		}

		/// <summary>Sets the value format.</summary>
		internal void Format(string value)
		{
			// A different format rebuilds the masks and redraws the text, unless the owner is
			// initializing, then raises FormatChanged on the owner; null counts as empty.
			if (value == null)
				value = string.Empty;

			if (this.m_format != value)
			{
				this.m_format = value;

				// While the owner is initializing, the format is left unbuilt. It is rebuilt when
				// OnInputPanelChanged is called.
				if (!this.GetOwner().Initializing)
					this.UpdateNumberFormat();

				this.NumericBox().RaiseFormatChanged();
			}
		}

		/// <summary>Gets the maximum number of digits after the decimal separator.</summary>
		internal int DecimalPlaces()
		{
			return this.m_decimalPlaces;
		}

		/// <summary>Sets the maximum number of digits after the decimal separator.</summary>
		internal void DecimalPlaces(int value)
		{
			// Example: 40 becomes 29 and -5 becomes -1; the format is rebuilt and FormatChanged
			// raised only when the stored value actually changes.
			if (value < 0)
				value = -1;
			if (value > 29)
				value = 29;

			if (this.m_decimalPlaces != value)
			{
				this.m_decimalPlaces = value;

				if (!this.GetOwner().Initializing)
					this.UpdateNumberFormat();

				this.NumericBox().RaiseFormatChanged();
			}
		}

		/// <summary>Gets the currency symbol.</summary>
		internal string CurrencySymbol()
		{
			return this.m_currencySymbol;
		}

		/// <summary>Sets the currency symbol.</summary>
		internal void CurrencySymbol(string value)
		{
			if (value == null)
				value = string.Empty;

			if (this.m_currencySymbol != value)
			{
				this.m_currencySymbol = value;

				if (!this.GetOwner().Initializing)
					this.UpdateNumberFormat();

				this.NumericBox().RaiseFormatChanged();
			}
		}

		/// <summary>Gets the format pattern used for positive values.</summary>
		internal int PositivePattern()
		{
			return this.m_positivePattern;
		}

		/// <summary>Sets the format pattern used for positive values.</summary>
		internal void PositivePattern(int value)
		{
			// Any negative input is stored as -1, meaning the culture's pattern stays; both
			// pattern setters follow the same rebuild-and-notify steps as the other format
			// setters.
			if (value < 0)
				value = -1;

			if (this.m_positivePattern != value)
			{
				this.m_positivePattern = value;

				if (!this.GetOwner().Initializing)
					this.UpdateNumberFormat();

				this.NumericBox().RaiseFormatChanged();
			}
		}

		/// <summary>Gets the format pattern used for negative values.</summary>
		internal int NegativePattern()
		{
			return this.m_negativePattern;
		}

		/// <summary>Sets the format pattern used for negative values.</summary>
		internal void NegativePattern(int value)
		{
			if (value < 0)
				value = -1;

			if (this.m_negativePattern != value)
			{
				this.m_negativePattern = value;

				if (!this.GetOwner().Initializing)
					this.UpdateNumberFormat();

				this.NumericBox().RaiseFormatChanged();
			}
		}

		/// <summary>Restores the default positive and negative patterns.</summary>
		internal void ResetPatterns()
		{
			// Only the fields change: the number format is not rebuilt and FormatChanged is not
			// raised, so the shown text keeps the old patterns until UpdateNumberFormat next runs.
			this.m_positivePattern = -1;
			this.m_negativePattern = -1;
		}

		/// <summary>Gets the text alignment.</summary>
		internal HorizontalAlignment TextAlign()
		{
			return this.m_textAlign;
		}

		/// <summary>Sets the text alignment.</summary>
		internal void TextAlign(HorizontalAlignment value)
		{
			// Alignment is applied in ApplyStyle, so a change here only clears the style cache.
			if (this.m_textAlign != value)
			{
				this.m_textAlign = value;
				this.ResetStyleCache();
			}
		}

		/// <summary>Gets a value indicating whether the spin buttons are shown.</summary>
		internal bool SpinButtonsVisible()
		{
			return this.m_spinButtonsContainer.IsVisible();
		}

		/// <summary>Sets a value indicating whether the spin buttons are shown.</summary>
		internal void SpinButtonsVisible(bool value)
		{
			// Visibility decides which text box style ApplyStyle picks, hence the style cache
			// reset.
			if (this.m_spinButtonsContainer.IsVisible() != value)
			{
				this.m_spinButtonsContainer.SetVisible(value);
				this.ResetStyleCache();
			}
		}

		/// <summary>Gets the delay before the spin buttons start repeating.</summary>
		internal int SpinRepeatDelay()
		{
			// The up button's delay is reported; the setter keeps both buttons equal.
			return this.m_spinUpButton.InitialDelay();
		}

		/// <summary>Sets the delay before the spin buttons start repeating.</summary>
		internal void SpinRepeatDelay(int value)
		{
			this.m_spinUpButton.InitialDelay(value);
			this.m_spinDownButton.InitialDelay(value);
		}

		/// <summary>Gets the repeat interval of the spin buttons.</summary>
		internal int SpinRepeatInterval()
		{
			return this.m_spinUpButton.Interval();
		}

		/// <summary>Sets the repeat interval of the spin buttons.</summary>
		internal void SpinRepeatInterval(int value)
		{
			this.m_spinUpButton.Interval(value);
			this.m_spinDownButton.Interval(value);
		}

		/// <summary>Gets the message format shown when the value is out of range.</summary>
		internal string RangeErrorFormat()
		{
			return this.m_rangeErrorFormat;
		}

		/// <summary>Sets the message format shown when the value is out of range.</summary>
		internal void RangeErrorFormat(string value)
		{
			this.m_rangeErrorFormat = value;
		}

		/// <summary>Gets the number format used for formatting values.</summary>
		internal NumberFormatInfo NumberFormat()
		{
			return this.m_numberFormat;
		}

		/// <summary>Gets the text box used for editing numeric values.</summary>
		internal TextBox EditTextBox()
		{
			return this.m_textBox.GetTextBox();
		}

		/// <summary>Gets a value indicating if the control is readonly.</summary>
		internal bool IsReadOnly()
		{
			return this.EditTextBox().ReadOnly;
		}

		#endregion

		#region InputElement overrides

		/// <summary>Gets the height of the container, or -1 when it is automatic.</summary>
		internal override int GetElementHeight()
		{
			if (!this.m_container.IsHeightAuto())
				return this.m_container.Height();

			return -1;
		}

		/// <summary>Sets the height of the container.</summary>
		internal override void SetElementHeight(int value)
		{
			this.m_container.SetHeight(value);
		}

		/// <summary>Gets the width of the container, or -1 when it is automatic.</summary>
		internal override int GetElementWidth()
		{
			if (!this.m_container.IsWidthAuto())
				return this.m_container.Width();

			return -1;
		}

		/// <summary>Sets the width of the container.</summary>
		internal override void SetElementWidth(int value)
		{
			this.m_container.SetWidth(value);
		}

		/// <summary>Gets the container element.</summary>
		internal override Element2 GetElement()
		{
			return this.m_container;
		}

		/// <summary>Applies the theme styles to the subcontrols.</summary>
		internal override void ApplyStyle(VisualStyleTheme skin)
		{
			// Styles the element from the theme: the owner's style over the top-aligned element
			// style, the container from the up-down text box style, and the text box from the
			// owner's style with near vertical alignment and the TextAlign mapping. With spin
			// buttons hidden the text box takes the no-up-down style and the buttons are left
			// unstyled. Each button keeps its hot image in the top sub-style and its pressed image
			// in the left sub-style, and is sized to the hot image.
			InputStyle box_style = this.GetOwner().Style;

			this.SetStyle(box_style.ReadStyleFrom(skin.GetCoreStyle(CoreStyles.TopAlignedElement)));

			this.ApplyDefaultMargin();
			this.m_container.SetStyle(skin.GetCoreStyle(CoreStyles.UpDownTextBox).Clone());

			// Cloned so the alignment changes below do not alter the owner's own style.
			InputStyle box_dynamic_style = box_style.Clone();
			box_dynamic_style.VerticalAlignment(InputContentAlignment.Near);

			switch (this.TextAlign())
			{
				case HorizontalAlignment.Left:
					box_dynamic_style.HorizontalAlignment(InputContentAlignment.Near);
					break;
				case HorizontalAlignment.Center:
					box_dynamic_style.HorizontalAlignment(InputContentAlignment.Center);
					break;
				case HorizontalAlignment.Right:
					box_dynamic_style.HorizontalAlignment(InputContentAlignment.Far);
					break;
			}

			if (!this.m_spinButtonsContainer.IsVisible())
			{
				this.m_textBox.SetStyle(box_dynamic_style.ReadStyleFrom(skin.GetCoreStyle(CoreStyles.UpDownTextBoxElementNoUpDown)));
				return;
			}

			this.m_textBox.SetStyle(box_dynamic_style.ReadStyleFrom(skin.GetCoreStyle(CoreStyles.UpDownTextBoxElement)));
			this.m_spinButtonsContainer.SetStyle(skin.GetCoreStyle(CoreStyles.OuterElement));
			this.m_spinUpButton.SetStyle(skin.GetCoreStyle(CoreStyles.SpinUpButton).Clone());
			this.m_spinUpButton.Style().TopStyle().Image(skin.GetSpinUpHot());
			this.m_spinUpButton.Style().LeftStyle().Image(skin.GetSpinUpPressed());
			this.m_spinUpButton.SetSize(skin.GetSpinUpHot().Size);
			this.m_spinDownButton.SetStyle(skin.GetCoreStyle(CoreStyles.SpinDownButton).Clone());
			this.m_spinDownButton.Style().TopStyle().Image(skin.GetSpinDownHot());
			this.m_spinDownButton.Style().LeftStyle().Image(skin.GetSpinDownPressed());
			this.m_spinDownButton.SetSize(skin.GetSpinDownHot().Size);

			this.m_imgSpinUpArrow.SetStyle(skin.GetCoreStyle(CoreStyles.SpinUpArrow));
			this.m_imgSpinUpArrow.SetSize(this.m_imgSpinUpArrow.Style().Image().Size);
			this.m_imgSpinDownArrow.SetStyle(skin.GetCoreStyle(CoreStyles.SpinDownArrow));
			this.m_imgSpinDownArrow.SetSize(this.m_imgSpinDownArrow.Style().Image().Size);
		}

		/// <summary>Called to arrange subcontrols.</summary>
		protected override void PaintChildren(Graphics g)
		{
			// After the base pass lays out the children, each spin button gets half the column
			// height; the shift rounds down, so a column 21 high gives two buttons 10 high.
			base.PaintChildren(g);

			// Adjust up/down button size
			int buttonHeight = this.m_spinButtonsContainer.Height() >> 1;
			this.m_spinDownButton.SetHeight(buttonHeight);
			this.m_spinUpButton.SetHeight(buttonHeight);
		}

		/// <summary>Updates the images of the subcontrols for the current hover and focus state.</summary>
		internal override void UpdateLayout()
		{
			// Switches between the idle look and the hovered-or-focused look. The
			// hovered-or-focused look takes the theme's top sub-style image and brush and shows
			// the light hot spin images; the idle look uses the plain style and removes the spin
			// images. Nothing happens before the element has a panel and a text box style.
			C1InputPanel ip = this.GetOwner().InputPanel;
			if (ip != null && this.m_textBox.Style() != null)
			{
				VisualStyleTheme skin = ip.XInputPanel.Style();

				TextStyle box_parent_style = skin.GetCoreStyle(CoreStyles.UpDownTextBox);

				bool useUpDown = this.m_spinButtonsContainer.IsVisible();

				if (this.m_container.IsHovered() || this.IsFocused())
				{
					this.m_container.Style().Image(box_parent_style.TopStyle().Image());
					this.m_container.Style().FillBrush(box_parent_style.TopStyle().FillBrush());
					this.m_textBox.Style().FillBrush(box_parent_style.TopStyle().FillBrush());

					if (useUpDown)
					{
						this.m_spinUpButton.Style().Image(skin.GetSpinUpLightHot());
						this.m_spinDownButton.Style().Image(skin.GetSpinDownLightHot());
					}
				}
				else
				{
					this.m_container.Style().Image(box_parent_style.Image());
					this.m_container.Style().FillBrush(box_parent_style.FillBrush());
					this.m_textBox.Style().FillBrush(box_parent_style.FillBrush());

					if (useUpDown)
					{
						this.m_spinUpButton.Style().Image((Image)null);
						this.m_spinDownButton.Style().Image((Image)null);
					}
				}

				this.RequestRedraw();
			}
		}

		/// <summary>Spins the value with the mouse wheel.</summary>
		internal override bool ProcessMouseWheel(MouseEventArgs e)
		{
			// A negative delta spins down and a positive one up; a zero delta returns false. The
			// result tells whether the value changed.
			if (e.Delta < 0)
			{
				return this.DecrementValue();
			}

			return e.Delta > 0 && this.IncrementValue();
		}

		/// <summary>Occurs when the enabled state of the element changes.</summary>
		protected override void OnStateChanged(Element2.ElementState keys)
		{
			// Pushes the enabled state to the hosted text box only when the Enabled bit in keys
			// differs from the current enabled state.
			if (this.m_textBox != null &&
				(this.IsEnabled() ^ ((keys & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)))
				this.SetControlEnabled(this.m_textBox.GetTextBox(), this.IsEnabled());
		}

		/// <summary>Validates the value before the editor closes.</summary>
		public override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Runs only while editing or with a commit pending. An out-of-range value cancels
			// validation and leaves the range error shown. The element is deactivated before the
			// base handlers run and reactivated if one of them cancels; the edit is committed only
			// after every check passed.
			if (this.IsEditing() || this.IsCommitPending())
			{
				if (!this.ValidateRange())
				{
					e.Cancel = true;
					return;
				}

				this.SetActive(false);
				base.OnValidating(e);
				if (e.Cancel)
				{
					this.SetActive(true);
					return;
				}

				if (this.IsEditing())
					this.CommitEdit();
			}
		}

		/// <summary>Handles Enter and Escape while editing.</summary>
		public override bool IsInputKey(Keys keyData)
		{
			// Enter and Escape are claimed while editing, so they reach OnTextBoxKeyDown for
			// commit and cancel instead of being taken by the form's key preprocessing.
			if (this.IsEditing())
			{
				if (keyData == Keys.Enter || keyData == Keys.Escape)
					return true;
			}

			return base.IsInputKey(keyData);
		}

		/// <summary>Initiates the edit operation.</summary>
		public override void OnGotFocus(EventArgs ea)
		{
			// Focus given to the element is passed to the hosted text box, whose GotFocus handler
			// does the focus bookkeeping.
			base.OnGotFocus(ea);
			this.m_textBox.GetTextBox().Focus();
		}

		/// <summary>
		/// Builds the masks once the element is attached to a panel, which completes the format
		/// setters that skip UpdateNumberFormat while the owner is initializing.
		/// </summary>
		internal override void OnInputPanelChanged()
		{
			base.OnInputPanelChanged();
			this.UpdateNumberFormat();
		}

		#endregion

		#region Private methods

		/// <summary>Gets the parent control.</summary>
		private InputNumericBox NumericBox()
		{
			return (InputNumericBox)this.GetOwner();
		}

		/// <summary>Spins the value up once, subject to constraints.</summary>
		internal void SpinUp()
		{
			// SpinButtonClick is raised first with direction 1. A handler that sets Handled stops
			// the spin, and the value changes only if the element can take focus.
			SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(1);
			this.NumericBox().RaiseSpinButtonClick(args);

			if (!args.Handled && this.SetFocus(false))
				this.IncrementValue();
		}

		/// <summary>Spins the value down once, subject to constraints.</summary>
		internal void SpinDown()
		{
			SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(-1);
			this.NumericBox().RaiseSpinButtonClick(args);

			if (!args.Handled && this.SetFocus(false))
				this.DecrementValue();
		}

		/// <summary>
		/// Steps from the current value by m_increment, and SpinTo clamps the result. Example:
		/// value 98, increment 5, maximum 100 gives 100.
		/// </summary>
		private bool IncrementValue()
		{
			return this.SpinTo(this.Value() + this.m_increment);
		}

		private bool DecrementValue()
		{
			return this.SpinTo(this.Value() - this.m_increment);
		}

		/// <summary>
		/// Sets a new numeric value and reformats the text.
		/// </summary>
		private void SetValue(decimal value, bool empty, bool modified)
		{
			// Shared path for programmatic and spin changes. It clears a shown range error,
			// rebuilds the digit parts from the value or resets them when empty, and redraws the
			// text. It then selects all text if focused and raises ValueChanged. The caret
			// bookkeeping is reset, not restored.
			this.ClearError();
			if (empty)
			{
				this.ResetEditValue();
			}
			else
			{
				this.m_editIndex = 0;
				this.m_editSection = EditSection.None;

				// The sign picks the mask. If the negative mask reports the formatted value
				// invalid, the value is formatted with the positive mask instead.
				this.m_mask = (value < 0) ? this.m_negMask : this.m_posMask;
				this.m_value.SetFromDecimal(value);
				this.m_value.FormatTo(this.m_mask, this.m_editParts);

				if (this.m_value.IsInvalid() && value < 0)
				{
					this.m_mask = this.m_posMask;
					this.m_value.FormatTo(this.m_mask, this.m_editParts);
				}
			}

			this.SetModified(modified);
			this.UpdateText();

			if (this.IsFocused())
				this.EditTextBox().SelectAll();

			this.NumericBox().RaiseValueChanged();
		}

		/// <summary>Spins the value, subject to constraints.</summary>
		private bool SpinTo(decimal value)
		{
			// Clamps to the range and applies the value marked modified. It returns true only when
			// something changed: an empty value always changes, an equal value does not, and a
			// read-only box never spins. Example: minimum 0, value 0, a spin down by 1 clamps back
			// to 0 and returns false.
			if (!this.IsReadOnly())
			{
				if (value < this.m_minValue)
					value = this.m_minValue;
				if (value > this.m_maxValue)
					value = this.m_maxValue;

				if (this.IsEmpty() || this.Value() != value)
				{
					this.SetValue(value, false, true);
					return true;
				}
			}
			return false;
		}

		private bool IsErrorShown()
		{
			return this.m_errorShown;
		}

		private void SetErrorShown(bool value)
		{
			this.m_errorShown = value;
		}

		/// <summary>
		/// Called at the start of every value set, validation and cancel, so a range message never
		/// outlives the value it described.
		/// </summary>
		private void ClearError()
		{
			if (this.IsErrorShown())
			{
				this.SetErrorText(string.Empty);
				this.SetErrorShown(false);
			}
		}

		/// <summary>Validates the content of the control.</summary>
		private bool ValidateRange()
		{
			// An empty value always passes. Otherwise the message is formatted in the current
			// culture from RangeErrorFormat with {0} the value, {1} the minimum and {2} the
			// maximum. Example: 150 with range 0..100 fails and shows that message.
			this.ClearError();
			bool ret = true;

			if (!this.IsEmpty())
			{
				decimal numVal = this.Value();
				if (numVal < this.m_minValue || numVal > this.m_maxValue)
				{
					this.SetErrorText(string.Format(
						CultureInfo.CurrentCulture, this.m_rangeErrorFormat, numVal, this.m_minValue, this.m_maxValue));
					this.SetErrorShown(true);
					ret = false;
				}
			}

			return ret;
		}

		/// <summary>
		/// Makes the current value the new restore point and clears modified. A non-empty value is
		/// reloaded through SetFromDecimal and formatted back into the parts, so the parts and text
		/// are regenerated from the value itself instead of from the keystrokes. ChangeCommitted is
		/// raised afterwards.
		/// </summary>
		private void CommitEdit()
		{
			this.SetModified(false);
			this.m_oldEmpty = this.IsEmpty();
			this.m_oldValue = this.Value();
			if (!this.m_oldEmpty)
				this.m_value.SetFromDecimal(this.m_oldValue);

			this.m_value.FormatTo(this.m_mask, this.m_editParts);
			this.m_editIndex = 0;
			this.m_editSection = EditSection.None;
			this.UpdateText();
			this.GetOwner().RaiseChangeCommitted();
		}

		/// <summary>
		/// Restores the saved value. If the empty state or the value differ, SetValue brings back
		/// the old value and raises ValueChanged; otherwise only the text is regenerated from the
		/// current value. ChangeCanceled is raised either way, and the whole text is then selected.
		/// </summary>
		private void CancelEdit()
		{
			this.ClearError();
			if (this.m_oldEmpty != this.IsEmpty() || (!this.m_oldEmpty && this.m_oldValue != this.Value()))
			{
				if (this.m_oldEmpty)
					this.SetValue(0, true, false);
				else
					this.SetValue(this.m_oldValue, false, false);
			}
			else
			{
				this.SetModified(false);
				this.m_value.FormatTo(this.m_mask, this.m_editParts);
				this.m_editIndex = 0;
				this.m_editSection = EditSection.None;
				this.UpdateText();
			}

			this.GetOwner().RaiseChangeCanceled();
			this.m_textBox.SelectAllText();
		}

		/// <summary>
		/// Rebuilds the masks from scratch. It clones the current culture's format, applies the
		/// currency symbol and pattern overrides, then calls the owner's PrepareNumberFormat hook,
		/// which can still adjust m_numberFormat before the masks read it. Afterwards the current
		/// value is redrawn with the new masks and the caret bookkeeping is reset.
		/// </summary>
		private void UpdateNumberFormat()
		{
			this.m_numberFormat = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
			if (this.m_currencySymbol.Length > 0)
				this.m_numberFormat.CurrencySymbol = this.m_currencySymbol;

			// Each pattern goes only into properties whose accepted range contains it: positive
			// 0..3 for currency and percent, negative 0..15 for currency, 0..4 for number and
			// 0..11 for percent. A negative pattern of 8 therefore changes currency and percent
			// but leaves the number pattern from the culture.
			int value = this.m_positivePattern;
			if (value >= 0)
			{
				if (value <= 3)
					this.m_numberFormat.CurrencyPositivePattern = value;
				if (value <= 3)
					this.m_numberFormat.PercentPositivePattern = value;
			}

			value = this.m_negativePattern;
			if (value >= 0)
			{
				if (value <= 15)
					this.m_numberFormat.CurrencyNegativePattern = value;

				if (value <= 4)
					this.m_numberFormat.NumberNegativePattern = value;

				if (value <= 11)
					this.m_numberFormat.PercentNegativePattern = value;
			}

			this.NumericBox().RaisePrepareNumberFormat();

			// A format is standard when it is empty, or one specifier letter optionally followed
			// by one or two digits: "N", "C2" and "E10" qualify, while "N123" and "#,##0" do not.
			// A standard format serves as both masks unchanged.
			int len = this.m_format.Length;
			bool standardFormat = false;

			if (len == 0)
			{
				standardFormat = true;
			}
			else
			{
				char ch = this.m_format[0];
				if (ch == 'g' || ch == 'G' || ch == 'c' || ch == 'C' ||
					ch == 'd' || ch == 'D' || ch == 'e' || ch == 'E' ||
					ch == 'f' || ch == 'F' || ch == 'n' || ch == 'N' ||
					ch == 'p' || ch == 'P' || ch == 'x' || ch == 'X')
				{
					standardFormat = len == 1 ||
						(this.m_format[1] >= '0' && this.m_format[1] <= '9' &&
						(len == 2 || (this.m_format[2] >= '0' && this.m_format[2] <= '9' && len == 3)));
				}
			}

			string mask;
			string negativeMask = "";
			bool sameMasks = false;
			if (standardFormat)
			{
				mask = this.m_format;
				negativeMask = this.m_format;
			}
			else
			{
				// Finds the first two ';' section separators that are outside quoted text and not
				// escaped by a backslash. The first section becomes the positive mask and the
				// second the negative mask; a third section is ignored. Example: "0.00;(0.00);-"
				// gives "0.00" and "(0.00)".
				int semi = -1;
				int semi2 = -1;
				bool inSingleQuote = false;
				bool inDoubleQuote = false;
				bool inEscape = false;
				for (int i = 0; i < len; i++)
				{
					char ch = this.m_format[i];
					if (inEscape)
					{
						inEscape = false;
					}
					else if (ch == '\\')
					{
						inEscape = true;
					}
					else if (inSingleQuote)
					{
						if (ch == '\'')
							inSingleQuote = false;
					}
					else if (inDoubleQuote)
					{
						if (ch == '"')
							inDoubleQuote = false;
					}
					else if (ch == '\'')
					{
						inSingleQuote = true;
					}
					else if (ch == '"')
					{
						inDoubleQuote = true;
					}
					else if (ch == ';')
					{
						if (semi == -1)
						{
							semi = i;
						}
						else
						{
							semi2 = i;
							break;
						}
					}
				}

				if (semi2 == -1)
				{
					if (semi == -1)
					{
						mask = this.m_format;
					}
					else
					{
						mask = this.m_format.Substring(0, semi);
						negativeMask = this.m_format.Substring(semi + 1);
					}
				}
				else
				{
					mask = this.m_format.Substring(0, semi);
					negativeMask = this.m_format.Substring(semi + 1, semi2 - semi - 1);
				}

				// An empty or missing negative section reuses the positive one, and sameMasks
				// tells the negative formatter so, as for "0.0" or "0.0;".
				if (negativeMask.Length == 0)
				{
					negativeMask = mask;
					sameMasks = true;
				}
			}

			this.m_posMask.FormatNumber(this.m_numberFormat, mask, standardFormat, false);
			this.m_negMask.FormatNumber(this.m_numberFormat, negativeMask, standardFormat, sameMasks);

			this.m_value.FormatTo(this.m_mask, this.m_editParts);
			this.m_editIndex = 0;
			this.m_editSection = EditSection.None;

			this.UpdateText();
		}

		/// <summary>
		/// Builds the text and m_valueMask together from the mask buffer and the digit parts.
		/// Buffer characters \x01, \x02 and \x03 mark where the integer, fraction and exponent go;
		/// every other buffer character is fixed text with class '0'. A fraction or exponent marker
		/// is used when its part has digits or when the caret is in that section, so a just-typed
		/// separator or exponent mark shows before its first digit.
		/// </summary>
		private void UpdateText()
		{
			string sb;
			if (this.IsEmpty())
			{
				// An empty value shows nothing, except the negative sign alone when a minus was
				// typed before any digit.
				if (this.m_editParts.IsRetained())
				{
					sb = this.m_numberFormat.NegativeSign;
					this.m_valueMask = new string('0', sb.Length);
				}
				else
					this.m_valueMask = sb = string.Empty;
			}
			else
			{
				int numberMaskChars = this.m_mask.Buffer().Length;
				StringBuilder valueMaskCurWay = new StringBuilder(numberMaskChars);
				StringBuilder valueMask = new StringBuilder(numberMaskChars);
				// The start offsets are positions in the fixed text alone; inserting a part shifts
				// every later offset by its length. preceding_point records an exponent marker
				// that comes before any integer or fraction marker in use, so those insertions do
				// not shift it.
				int start_number = -1;
				int start_fraction = -1;
				int start_exponent = -1;
				bool preceding_point = false;
				for (int i = 0; i < numberMaskChars; i++)
				{
					char ch = this.m_mask.Buffer()[i];
					if (ch == '\x01')
					{
						if (this.m_editParts.GetPrimaryText().Length > 0)
							start_number = valueMaskCurWay.Length;
					}
					else if (ch == '\x02')
					{
						if (this.m_editParts.GetSecondaryText().Length > 0 || this.m_editSection == EditSection.Fraction)
							start_fraction = valueMaskCurWay.Length;
					}
					else if (ch == '\x03')
					{
						if (this.m_editParts.GetTertiaryText().Length > 0 || this.m_editSection == EditSection.Exponent)
						{
							start_exponent = valueMaskCurWay.Length;

							if (start_number < 0 && start_fraction < 0)
								preceding_point = true;
						}
					}
					else
					{
						valueMaskCurWay.Append(ch);
						valueMask.Append('0');
					}
				}

				if (start_number >= 0)
				{
					StringBuilder sbNumberInt = new StringBuilder(this.m_editParts.GetPrimaryText());
					int sbNumberIntLength = sbNumberInt.Length;
					StringBuilder intMask = new StringBuilder(sbNumberIntLength);
					intMask.Append('1', sbNumberIntLength);

					// Inserts group separators from the right using the mask's group sizes. The
					// last size repeats and a size of 0 stops grouping, and separator characters
					// get class '0'. Example with sizes {3}: "1234567" becomes "1,234,567" with
					// classes "101110111".
					int[] groups = this.m_mask.GroupSizes();
					if (groups.Length > 0)
					{
						int j = 0;
						while (groups[j] > 0)
						{
							sbNumberIntLength -= groups[j];
							if (sbNumberIntLength <= 0)
								break;

							sbNumberInt.Insert(sbNumberIntLength, this.m_mask.GroupSeparator());
							intMask.Insert(sbNumberIntLength, new string('0', this.m_mask.GroupSeparator().Length));

							if (j != groups.Length - 1)
								j++;
						}
					}

					valueMaskCurWay.Insert(start_number, sbNumberInt.ToString());
					valueMask.Insert(start_number, intMask.ToString());

					if (start_fraction >= 0)
						start_fraction += sbNumberInt.Length;
					if (start_exponent >= 0 && !preceding_point)
						start_exponent += sbNumberInt.Length;
				}

				if (start_fraction >= 0)
				{
					// The separator is classed '5' and each fraction digit '2', so ".25" gets
					// "522".
					string sbNumberFrac = this.m_mask.DecimalSeparator() + this.m_editParts.GetSecondaryText();
					string fracMask = new string('5', this.m_mask.DecimalSeparator().Length) +
						new string('2', this.m_editParts.GetSecondaryText().Length);
					valueMaskCurWay.Insert(start_fraction, sbNumberFrac);
					valueMask.Insert(start_fraction, fracMask);

					if (start_exponent >= 0 && !preceding_point)
						start_exponent += sbNumberFrac.Length;
				}

				if (start_exponent >= 0)
				{
					// The exponent-sign flag picks the negative or positive exponent mark, classed
					// '3', and the exponent digits are classed '4'.
					string expStr = this.m_editParts.IsSelected() ?
						this.m_mask.NegativeExponentMark() : this.m_mask.PositiveExponentMark();

					valueMaskCurWay.Insert(start_exponent, expStr + this.m_editParts.GetTertiaryText());
					valueMask.Insert(start_exponent, new string('3', expStr.Length) + new string('4', this.m_editParts.GetTertiaryText().Length));
				}

				this.m_valueMask = valueMask.ToString();
				sb = valueMaskCurWay.ToString();
			}

			// The text box is written only when the text differs. The setting-text flag makes
			// OnTextBoxTextChanged ignore this write. TextChanged is raised here only outside an
			// update batch; inside one, OnValueEdited raises it instead.
			if (this.Text() != sb)
			{
				bool savedSettingText = this.IsSettingText();
				this.SetSettingText(true);
				this.EditTextBox().Text = sb;
				this.SetSettingText(savedSettingText);
				if (!this.IsUpdating())
					this.NumericBox().RaiseTextChanged();
			}
		}

		/// <summary>
		/// Deactivates the element and raises the owner's Validating; a cancel reactivates it and
		/// stops. Otherwise it commits when asked, selecting all text, and raises Validated. Escape
		/// calls it with commit false after CancelEdit, so only the validation events run.
		/// </summary>
		private void EndEdit(bool commit)
		{
			this.SetActive(false);

			System.ComponentModel.CancelEventArgs e =
					new System.ComponentModel.CancelEventArgs(false);
			this.GetOwner().RaiseValidating(e);
			if (e.Cancel)
			{
				this.SetActive(true);
				return;
			}

			if (commit)
			{
				this.CommitEdit();
				this.m_textBox.SelectAllText();
			}

			this.GetOwner().RaiseValidated(EventArgs.Empty);
		}

		/// <summary>
		/// Turns the text box caret into m_editSection and m_editIndex using m_valueMask;
		/// RestoreCaret does the reverse. A caret right after an exponent mark or digit is in the
		/// exponent and counts exponent digits to its right. A caret past the separator counts
		/// fraction digits to its left, and any other caret counts integer digits at or right of
		/// it. Example: "1,234.5" with classes "1011152" and caret 3 gives Integer, index 2.
		/// </summary>
		private void UpdateEditPosition()
		{
			this.m_editSection = EditSection.None;
			this.m_editIndex = 0;

			if (this.IsEmpty())
				return;

			int n = this.EditTextBox().SelectionStart;

			if (n > 0)
			{
				if (this.m_valueMask[n - 1] == '3' || this.m_valueMask[n - 1] == '4')
				{
					this.m_editSection = EditSection.Exponent;
					for (; n < this.m_valueMask.Length; n++)
					{
						char ch = this.m_valueMask[n];
						if (ch == '4')
							this.m_editIndex++;
						else if (ch != '3')
							return;
					}
					return;
				}
			}

			int sep = this.m_valueMask.IndexOf('5');
			if (sep >= 0 && sep < n)
			{
				this.m_editSection = EditSection.Fraction;
				for (sep++; sep < n; sep++)
				{
					if (this.m_valueMask[sep] == '2')
						this.m_editIndex++;
				}
				return;
			}

			this.m_editSection = EditSection.Integer;
			if (sep < 0)
				sep = this.m_valueMask.Length;
			for (sep--; sep >= n; sep--)
			{
				if (this.m_valueMask[sep] == '1')
					this.m_editIndex++;
			}
		}

		/// <summary>
		/// Places the caret from m_editSection and m_editIndex after the text was redrawn. A
		/// section that is not shown falls back: exponent to the fraction end, fraction to just
		/// after the separator or else to the integer part. None is handled as the exponent at
		/// index 0, so it lands at the end of the last part shown.
		/// </summary>
		private void RestoreCaret()
		{
			if (this.IsEmpty())
			{
				this.EditTextBox().Select(this.m_valueMask.Length, 0);
				return;
			}

			if (this.m_editSection == EditSection.None)
			{
				this.m_editSection = EditSection.Exponent;
				this.m_editIndex = 0;
			}

			if (this.m_editSection == EditSection.Exponent)
			{
				// Walks left over exponent digits, one per counted index, and puts the caret after
				// the stop point; index 0 puts it after the last exponent character.
				int sel = this.m_valueMask.LastIndexOf('4');
				if (sel < 0)
					sel = this.m_valueMask.LastIndexOf('3');
				if (sel >= 0)
				{
					for (; this.m_editIndex > 0 && sel >= 0 && this.m_valueMask[sel] == '4'; sel--)
						this.m_editIndex--;

					this.EditTextBox().Select(sel + 1, 0);
					return;
				}

				this.m_editSection = EditSection.Fraction;
				// 29 acts as a past-the-end fraction index: the fraction walk below reaches the
				// end of the text and stops after the last fraction digit.
				this.m_editIndex = 29;
			}

			if (this.m_editSection == EditSection.Fraction)
			{
				int sel = this.m_valueMask.IndexOf('2');
				if (sel >= 0)
				{
					int savedSel = sel;

					// Advances past editIndex fraction digits; running off the text leaves the
					// caret just after the last fraction digit found. Example: classes "1522" with
					// index 1 gives caret 3, in "1.25" between 2 and 5.
					while (this.m_editIndex > 0)
					{
						sel++;
						if (sel == this.m_valueMask.Length)
						{
							sel = savedSel + 1;
							break;
						}

						if (this.m_valueMask[sel] == '2')
						{
							this.m_editIndex--;
							savedSel = sel;
						}
					}

					this.EditTextBox().Select(sel, 0);
					return;
				}

				sel = this.m_valueMask.LastIndexOf('5');
				if (sel >= 0)
				{
					this.EditTextBox().Select(sel + 1, 0);
					return;
				}

				this.m_editSection = EditSection.Integer;
				this.m_editIndex = 0;
			}

			{
				// Integral part.
				int sel = this.m_valueMask.LastIndexOf('1');
				// With no integer digits, the caret goes after the leading fixed text, such as a
				// currency symbol.
				if (sel < 0)
				{
					sel = 0;
					while (sel < this.m_valueMask.Length && this.m_valueMask[sel] == '0')
						sel++;
					this.EditTextBox().Select(sel, 0);
					return;
				}
				if (this.m_editIndex == 0)
				{
					this.EditTextBox().Select(sel + 1, 0);
					return;
				}

				// Walks left to the editIndex-th integer digit from the right, skipping group
				// separators, and puts the caret before it.
				int savedSel = sel;
				while (sel >= 0)
				{
					if (this.m_valueMask[sel] == '1')
					{
						savedSel = sel;
						this.m_editIndex--;
						if (this.m_editIndex == 0)
							break;
					}
					sel--;
				}
				this.EditTextBox().Select(savedSel, 0);
			}
		}

		/// <summary>
		/// Shared last step of every edit. Inside an update batch it only redraws and restores the
		/// caret when refresh is set. Outside one it redraws with updating set so UpdateText does
		/// not raise TextChanged itself. It then raises TextChanged once if the text differs from
		/// saveText (null forces it), and ValueChanged when changed is set.
		/// </summary>
		private void OnValueEdited(string saveText, bool refresh, bool selectAll, bool changed)
		{
			if (changed)
				this.SetModified(true);

			if (this.IsUpdating())
			{
				if (refresh)
				{
					this.UpdateText();
					this.RestoreCaret();
				}
			}
			else
			{
				if (refresh)
				{
					this.SetUpdating(true);
					this.UpdateText();
					this.SetUpdating(false);
					this.RestoreCaret();
				}

				if (selectAll && this.IsFocused())
					this.EditTextBox().SelectAll();

				if (saveText == null || saveText != this.Text())
					this.NumericBox().RaiseTextChanged();

				if (changed)
					this.NumericBox().RaiseValueChanged();
			}
		}

		/// <summary>Copies the selected text to the clipboard.</summary>
		internal void CopySelection()
		{
			// Nothing is copied while the value is empty, and clipboard exceptions are swallowed.
			if (this.IsEmpty())
				return;

			int length = this.EditTextBox().SelectionLength;
			if (length > 0)
			{
				int start = this.EditTextBox().SelectionStart;
				string str = this.Text().Substring(start, length);
				if (str.Length > 0)
					try
					{
						Clipboard.SetDataObject(str, true);
					}
					catch (Exception) { }
			}
		}

		/// <summary>Pastes a number from the clipboard.</summary>
		internal void PasteFromClipboard()
		{
			// Paste symbols in the order they appear in the clipboard string.

			IDataObject c_obj = Clipboard.GetDataObject();
			if (c_obj != null)
			{
				string clipboard = null;
				if (c_obj.GetDataPresent(DataFormats.UnicodeText))
					clipboard = (string)c_obj.GetData(DataFormats.UnicodeText);
				else if (c_obj.GetDataPresent(DataFormats.Text))
					clipboard = (string)c_obj.GetData(DataFormats.Text);

				// The selection is removed first, then the clipboard characters are replayed
				// through ProcessChar into the current value, so digits go in at the caret and
				// characters ProcessChar does not recognise are skipped. Batching keeps this to
				// one TextChanged and at most one ValueChanged.
				if (clipboard != null)
				{
					this.DeleteSelection();
					string oldText = this.Text();
					// Always try to paste number, even when the value is currently NULL.
					// But save the current state to detect if change is needed.
					bool saveNULL = this.IsEmpty();
					decimal oldValue = this.Value();

					this.m_decimalKeyHandled = false;

					this.SetUpdating(true);

					for (int i = 0; i < clipboard.Length; i++)
						this.ProcessChar(clipboard[i]);

					this.SetUpdating(false);

					bool changed = (saveNULL != this.IsEmpty()) ||
						(!saveNULL && oldValue != this.Value());
					this.OnValueEdited(oldText, false, false, changed);
				}
			}
		}

		/// <summary>Deletes the selected text.</summary>
		internal void DeleteSelection()
		{
			// A selection covering the whole text empties the value; any other non-empty selection
			// is removed through DeleteRange once the caret section is recorded.
			int length = this.EditTextBox().SelectionLength;
			if (length > 0 && !this.ClearIfAllSelected(length))
			{
				this.UpdateEditPosition();
				this.DeleteRange(this.EditTextBox().SelectionStart, length);
			}
		}

		/// <summary>
		/// Removes every digit whose text position lies in [location, location+length). It walks
		/// the class string right to left so the nIntLeft, nFracLeft and nExpLeft counters give
		/// each digit's index in its part. The caret stays at the rightmost removed integer or
		/// exponent digit and the leftmost removed fraction digit. Any non-zero length returns
		/// true, which keeps DeleteForward and DeleteBackward from deleting another character.
		/// Example: deleting "23" from "1,234" leaves "14", caret before "4".
		/// </summary>
		private bool DeleteRange(int location, int length)
		{
			if (length == 0)
				return false;

			int iEnd = location + length;
			string valueMaskCurWay = this.Text();
			StringBuilder sbNumberInt = new StringBuilder(this.m_editParts.GetPrimaryText());
			StringBuilder sbNumberFrac = new StringBuilder(this.m_editParts.GetSecondaryText());
			StringBuilder sbNumberExpStr = new StringBuilder(this.m_editParts.GetTertiaryText());
			int nIntLeft = sbNumberInt.Length;
			int nFracLeft = sbNumberFrac.Length;
			int nExpLeft = sbNumberExpStr.Length;
			bool intSelChanged = false;
			bool expSelChanged = false;
			bool changed = false;
			for (int chOfNumPos = this.m_valueMask.Length - 1; chOfNumPos >= 0; chOfNumPos--)
			{
				if (this.m_valueMask[chOfNumPos] == '1')
				{
					nIntLeft--;
					if (chOfNumPos >= location && chOfNumPos < iEnd)
					{
						sbNumberInt.Remove(nIntLeft, 1);
						changed = true;
						if (!intSelChanged)
						{
							this.m_editSection = EditSection.Integer;
							this.m_editIndex = sbNumberInt.Length - nIntLeft;
							intSelChanged = true;
						}
					}
				}
				else if (this.m_valueMask[chOfNumPos] == '2')
				{
					nFracLeft--;
					if (chOfNumPos >= location && chOfNumPos < iEnd)
					{
						sbNumberFrac.Remove(nFracLeft, 1);
						changed = true;
						this.m_editSection = EditSection.Fraction;
						this.m_editIndex = nFracLeft;
					}
				}
				else if (this.m_valueMask[chOfNumPos] == '4')
				{
					nExpLeft--;
					if (chOfNumPos >= location && chOfNumPos < iEnd)
					{
						sbNumberExpStr.Remove(nExpLeft, 1);
						changed = true;
						if (!expSelChanged)
						{
							this.m_editSection = EditSection.Exponent;
							this.m_editIndex = sbNumberExpStr.Length - nExpLeft;
							expSelChanged = true;
						}
					}
				}
			}

			this.m_editParts.SetPrimaryText(sbNumberInt.ToString());
			this.m_editParts.SetSecondaryText(sbNumberFrac.ToString());
			this.m_editParts.SetTertiaryText(sbNumberExpStr.ToString());
			this.m_value.SetFromParts(this.m_editParts, true);

			// If the range covered the separator and no fraction digits remain, the caret goes to
			// the integer end. A removed exponent mark with no exponent digits left sends it to
			// the fraction end (index 29) or the integer end.
			if (sbNumberFrac.Length == 0 && this.m_editSection == EditSection.Fraction && this.m_valueMask.IndexOf('5', location, length) >= 0)
			{
				this.m_editSection = EditSection.Integer;
				this.m_editIndex = 0;
			}

			if (sbNumberExpStr.Length == 0 && this.m_editSection == EditSection.Exponent && this.m_valueMask.IndexOf('3', location, length) >= 0)
			{
				if (sbNumberFrac.Length > 0)
				{
					this.m_editSection = EditSection.Fraction;
					this.m_editIndex = 29;
				}
				else
				{
					this.m_editSection = EditSection.Integer;
					this.m_editIndex = 0;
				}
			}

			// A negative sign inside the range makes the value positive, and ClearNegative then
			// does the redraw; otherwise it happens here.
			if (!this.TryRemoveLeadingSign(location, iEnd, false, changed)
				&& !this.TryRemoveTrailingSign(location, iEnd, false, changed))
				this.OnValueEdited(valueMaskCurWay, true, false, changed);

			return true;
		}

		/// <summary>
		/// Returns to the positive mask, reloads the parts from it, resets the value and clears the
		/// caret bookkeeping. Text(string) and ClearIfAllSelected rely on it.
		/// </summary>
		private void ResetEditValue()
		{
			this.m_editIndex = 0;
			this.m_editSection = EditSection.None;

			this.m_mask = this.m_posMask;
			this.m_editParts.CopyFrom(this.m_mask, false);
			this.m_value.Reset();
		}

		/// <summary>
		/// A selection as long as the class string, and so the whole text, empties the value; it
		/// counts as a change only if the value was not empty before.
		/// </summary>
		private bool ClearIfAllSelected(int length)
		{
			if (length > 0 && length == this.m_valueMask.Length)
			{
				bool fEditNULL = this.IsEmpty();
				this.ResetEditValue();
				this.OnValueEdited(null, true, false, !fEditNULL);
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when every class in [start, count) is '0', meaning fixed text; an empty range is
		/// true. count is an end index, not a length.
		/// </summary>
		private bool IsFillRange(int start, int count)
		{
			bool ret = true;
			for (int i = start; i < count; i++)
			{
				if (this.m_valueMask[i] != '0')
				{
					ret = false;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Handles a minus sign that has only fixed text in front of it. A negative length means a
		/// single key: Delete (del true) removes the sign from a caret at or before it, Backspace
		/// from a caret after it, in each case with only fixed text between. A non-negative length
		/// is the end of a deleted range, which must contain the sign. The result is
		/// ClearNegative's.
		/// </summary>
		private bool TryRemoveLeadingSign(int location, int length, bool del, bool changed)
		{
			if (this.m_mask.HasNegativeSign())
			{
				int index = this.Text().IndexOf(this.m_numberFormat.NegativeSign);
				if (index >= 0 && this.IsFillRange(0, index + 1))
				{
					if ((length < 0 && ((del && index >= location && this.IsFillRange(location, index + 1)) ||
						(!del && index < location && this.IsFillRange(index, location)))) ||
						(length >= 0 && index >= location && index < length))
						return this.ClearNegative(changed);
				}
			}
			return false;
		}

		/// <summary>
		/// Same rules for a sign at the end of the text, found with LastIndexOf, which must have
		/// only fixed text after it.
		/// </summary>
		private bool TryRemoveTrailingSign(int location, int length, bool del, bool changed)
		{
			if (this.m_mask.HasNegativeSuffix())
			{
				int index = this.Text().LastIndexOf(this.m_numberFormat.NegativeSign);
				if (index >= 0 && this.IsFillRange(index, this.m_valueMask.Length))
				{
					if ((length < 0 && ((del && index >= location && this.IsFillRange(location, index + 1)) ||
						(!del && index < location && this.IsFillRange(index, location)))) ||
						(length >= 0 && index >= location && index < length))
						return this.ClearNegative(changed);
				}
			}
			return false;
		}

		/// <summary>
		/// Applies a typed + or - (toggle false, negative taken from the key) or the F9 toggle. On
		/// an empty value only the pending-sign flag and mask change. With the caret in the
		/// exponent it flips the exponent sign, recomputing the value only when exponent digits
		/// exist. Otherwise the value's sign flips when it differs from the request; if ToggleSign
		/// returns false, nothing changes.
		/// </summary>
		private void ChangeSign(bool toggle, bool negative)
		{
			String oldText = this.Text();
			this.UpdateEditPosition();

			// Switch between positive/negative masks only;
			// preserve value when it's NULL.
			bool anyChange = false;
			if (this.IsEmpty())
			{
				if (toggle || this.m_editParts.IsRetained() ^ negative)
				{
					this.m_editParts.SetIsRetained(!this.m_editParts.IsRetained());
					if (this.m_editParts.IsRetained())
						this.m_mask = this.m_negMask;
					else
						this.m_mask = this.m_posMask;
				}
			}
			else if (this.m_editSection != EditSection.Exponent)
			{
				if ((toggle || this.m_value.IsNegative() ^ negative) && this.m_value.ToggleSign())
				{
					if (this.m_value.IsNegative())
						this.m_mask = this.m_negMask;
					else
						this.m_mask = this.m_posMask;

					this.m_value.FormatTo(this.m_mask, this.m_editParts);
					anyChange = true;
				}
			}
			else if (toggle || this.m_editParts.IsSelected() ^ negative)
			{
				this.m_editParts.SetIsSelected(!this.m_editParts.IsSelected());
				if (this.m_editParts.GetTertiaryText().Length > 0)
				{
					this.m_value.SetFromParts(this.m_editParts, false);
					anyChange = true;
				}
			}

			this.OnValueEdited(oldText, true, false, anyChange);
		}

		/// <summary>
		/// Drops a pending sign on an empty value or makes a negative value positive. It returns
		/// false when neither applies, so the callers go on with ordinary deletion.
		/// </summary>
		private bool ClearNegative(bool changed)
		{
			if (this.IsEmpty() && this.m_editParts.IsRetained())
			{
				this.m_mask = this.m_posMask;
				this.m_editParts.SetIsRetained(false);
				this.OnValueEdited(null, true, false, changed);
				return true;
			}

			if (this.m_value.IsNegative() && this.m_value.ToggleSign())
			{
				this.m_mask = this.m_posMask;
				this.m_editParts.SetIsRetained(false);
				this.OnValueEdited(null, true, false, true);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Typing the separator in the integer part moves the caret to the start of the fraction
		/// and drops any fraction digits, so "." with the caret in the integer part of "1.25"
		/// leaves "1." with the caret after the separator. It returns false in the fraction or
		/// exponent, where the key does nothing.
		/// </summary>
		private bool BeginFraction()
		{
			this.UpdateEditPosition();
			if (this.m_editSection == EditSection.None || this.m_editSection == EditSection.Integer)
			{
				this.DeleteSelection();
				string oldText = this.Text();
				bool changed = false;
				this.m_editSection = EditSection.Fraction;
				this.m_editIndex = 0;
				if (this.IsEmpty() || this.m_editParts.GetSecondaryText().Length > 0)
				{
					this.m_editParts.SetSecondaryText(string.Empty);
					this.m_value.SetFromParts(this.m_editParts, false);
					changed = true;
				}
				this.OnValueEdited(oldText, true, false, changed);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts the exponent on a non-empty value when the mask has one, clearing any exponent
		/// digits; the caret then sits just after the exponent mark.
		/// </summary>
		private bool BeginExponent()
		{
			if (!this.IsEmpty() && this.m_mask.HasExponent())
			{
				this.DeleteSelection();
				string oldText = this.Text();
				bool changed = false;
				this.m_editSection = EditSection.Exponent;
				this.m_editIndex = 0;
				if (this.m_editParts.GetTertiaryText().Length > 0)
				{
					this.m_editParts.SetTertiaryText(string.Empty);
					this.m_value.SetFromParts(this.m_editParts, false);
					changed = true;
				}
				this.OnValueEdited(oldText, true, false, changed);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves left so the caret never stops inside fixed text. From just after a digit or mark
		/// it steps one character; otherwise it jumps to just after the nearest non-fixed
		/// character. Landing on a separator or exponent mark preceded by fixed text or more of the
		/// same class repeats the step, so a multi-character separator is crossed in one press.
		/// Example: classes "10111", caret 2 moves to 1.
		/// </summary>
		private void MoveCaretLeft()
		{
			int selStart = this.EditTextBox().SelectionStart;
			int fillStart;
			for (; ; )
			{
				fillStart = 0;
				for (int i = selStart - 1; i >= 0; i--)
				{
					if (this.m_valueMask[i] != '0')
					{
						fillStart = i + 1;
						if (fillStart == selStart) // Stay unchanged
							fillStart--;
						break;
					}
				}

				selStart = fillStart;
				if (fillStart <= 0)
					break;
				if (this.m_valueMask[fillStart] == '5'
					&& (this.m_valueMask[fillStart - 1] == '0'
					|| this.m_valueMask[fillStart - 1] == '5')
					)
					continue;
				if (this.m_valueMask[fillStart] == '3' &&
					(this.m_valueMask[fillStart - 1] == '0' || this.m_valueMask[fillStart - 1] == '3'))
					continue;

				break;
			}

			this.EditTextBox().Select(fillStart, 0);
		}

		/// <summary>
		/// Mirror of MoveCaretLeft: a non-fixed character at the caret is stepped over, otherwise
		/// the caret jumps to the next non-fixed character. Example: classes "10111", caret 1 moves
		/// to 2, past the comma.
		/// </summary>
		private void MoveCaretRight()
		{
			int selStart = this.EditTextBox().SelectionStart;
			int fillEnd;
			for (; ; )
			{
				fillEnd = this.m_valueMask.Length;
				for (int i = selStart; i < fillEnd; i++)
				{
					if (this.m_valueMask[i] != '0')
					{
						if (i == selStart) // Stay unchanged
						{
							fillEnd = i + 1;
							break;
						}
						fillEnd = i;
						break;
					}
				}

				selStart = fillEnd;
				if (fillEnd >= this.m_valueMask.Length)
					break;
				if (this.m_valueMask[fillEnd] == '5'
					&& (this.m_valueMask[fillEnd - 1] == '0'
					|| this.m_valueMask[fillEnd - 1] == '5')
					)
					continue;
				if (this.m_valueMask[fillEnd] == '3' &&
					(this.m_valueMask[fillEnd - 1] == '0' || this.m_valueMask[fillEnd - 1] == '3'))
					continue;

				break;
			}

			this.EditTextBox().Select(fillEnd, 0);
		}

		/// <summary>Deletes the character after the caret.</summary>
		private void DeleteForward()
		{
			// With no selection, removes the digit right of the caret within its section. The
			// integer and exponent indices count from the right, so they drop by one, while the
			// fraction index stays. A sign next to the caret is removed through the sign helpers.
			// At the end of a section nothing changes, but the text and caret are still refreshed.
			int length = this.EditTextBox().SelectionLength;

			if (this.ClearIfAllSelected(length))
				return;

			int location = this.EditTextBox().SelectionStart;
			this.UpdateEditPosition();

			// Delete a selection
			if (this.DeleteRange(location, length)
				|| this.TryRemoveLeadingSign(location, -1, true, false)
				|| this.TryRemoveTrailingSign(location, -1, true, false)
				)
				return;

			String valueMaskCurWay = this.Text();
			bool changed = true;
			string str;
			if (this.m_editSection == EditSection.Integer && this.m_editIndex > 0)
			{
				str = this.m_editParts.GetPrimaryText();
				this.m_editParts.SetPrimaryText(str.Remove(str.Length - this.m_editIndex, 1));
				this.m_editIndex--;
			}
			else
			{
				str = this.m_editParts.GetSecondaryText();
				if (this.m_editSection == EditSection.Fraction && this.m_editIndex < str.Length)
				{
					this.m_editParts.SetSecondaryText(str.Remove(this.m_editIndex, 1));
				}
				else if (this.m_editSection == EditSection.Exponent && this.m_editIndex > 0)
				{
					str = this.m_editParts.GetTertiaryText();
					this.m_editParts.SetTertiaryText(str.Remove(str.Length - this.m_editIndex, 1));
					this.m_editIndex--;
				}
				else
					changed = false;
			}

			if (changed)
				this.m_value.SetFromParts(this.m_editParts, true);
			this.OnValueEdited(valueMaskCurWay, true, false, changed);
		}

		/// <summary>Processes a typed character.</summary>
		private void ProcessChar(char ch)
		{
			// Single path for typed, pasted and replayed characters. When the mask's
			// ScientificFlag is set, A–F and a–f are digits; 'e' and 'E' fall in that range, so
			// they are inserted as digits and do not reach BeginExponent. The decimal separator is
			// matched by its first character only, and any other character except backspace is
			// ignored.
			if ((ch >= '0' && ch <= '9') ||
					(this.m_mask.ScientificFlag() && ((ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f'))))
			{
				this.InsertDigit(ch);
				return;
			}
			if (ch == '+' || ch == '-')
			{
				this.DeleteSelection();
				this.ChangeSign(false, ch == '-');
				return;
			}
			if (!this.m_decimalKeyHandled && this.m_mask.HasDecimalSeparator() &&
					this.m_mask.DecimalSeparator().Length > 0 && ch == this.m_mask.DecimalSeparator()[0])
			{
				this.BeginFraction();
				return;
			}
			if (ch == 'e' || ch == 'E')
			{
				this.BeginExponent();
				return;
			}
			if (ch == '\b')
			{
				this.DeleteBackward();
			}
		}

		/// <summary>
		/// Inserts at the caret in its section after removing any selection. The integer part is
		/// limited to MaxDigits, the fraction to FractionCount and the exponent to two digits; a
		/// digit past the limit is dropped without events. Integer and exponent indices count from
		/// the right and stay put, so the caret remains left of the same digits. Example: integer
		/// "1234" at index 2, typing 9 gives "12934".
		/// </summary>
		private void InsertDigit(char ch)
		{
			this.DeleteSelection();
			this.UpdateEditPosition();

			bool anyChange = true;
			string str = this.m_editParts.GetPrimaryText();

			if ((this.m_editSection == EditSection.Integer || this.m_editSection == EditSection.None)
				&& str.Length < this.m_mask.MaxDigits())
			{
				this.m_editParts.SetPrimaryText(str.Insert(str.Length - this.m_editIndex, new string(ch, 1)));
			}
			else
			{
				str = this.m_editParts.GetSecondaryText();
				if (this.m_editSection == EditSection.Fraction && str.Length < this.m_mask.FractionCount())
				{
					this.m_editParts.SetSecondaryText(str.Insert(this.m_editIndex, new string(ch, 1)));
					this.m_editIndex++;
				}
				else
				{
					str = this.m_editParts.GetTertiaryText();
					if (this.m_editSection == EditSection.Exponent && str.Length < 2)
						this.m_editParts.SetTertiaryText(str.Insert(str.Length - this.m_editIndex, new string(ch, 1)));
					else
						anyChange = false;
				}
			}

			if (anyChange)
			{
				this.m_value.SetFromParts(this.m_editParts, false);
				this.OnValueEdited(null, true, false, true);
			}
		}

		/// <summary>Deletes the character before the caret.</summary>
		private void DeleteBackward()
		{
			// Backspace counterpart of DeleteForward: removes the digit left of the caret. At the
			// start of an empty fraction or exponent it only moves the caret to the end of the
			// previous section. The empty separator or mark then disappears on the redraw, and the
			// next Backspace removes a digit.
			int length = this.EditTextBox().SelectionLength;

			if (this.ClearIfAllSelected(length))
				return;

			int location = this.EditTextBox().SelectionStart;
			this.UpdateEditPosition();

			// Delete a selection
			if (this.DeleteRange(location, length)
				|| this.TryRemoveLeadingSign(location, -1, false, false)
				|| this.TryRemoveTrailingSign(location, -1, false, false)
				)
				return;

			String valueMaskCurWay = this.Text();
			bool changed = false;
			string str;
			if (this.m_editSection == EditSection.Fraction && this.m_editParts.GetSecondaryText().Length == 0)
			{
				this.m_editSection = EditSection.Integer;
				this.m_editIndex = 0;
			}
			else if (this.m_editSection == EditSection.Exponent && this.m_editParts.GetTertiaryText().Length == 0)
			{
				if (this.m_editParts.GetSecondaryText().Length > 0)
				{
					this.m_editSection = EditSection.Fraction;
					this.m_editIndex = 29;
				}
				else
				{
					this.m_editSection = EditSection.Integer;
					this.m_editIndex = 0;
				}
			}
			else
			{
				str = this.m_editParts.GetPrimaryText();
				if (this.m_editSection == EditSection.Integer && this.m_editIndex < str.Length)
				{
					this.m_editParts.SetPrimaryText(str.Remove(str.Length - this.m_editIndex - 1, 1));
					changed = true;
				}
				else if (this.m_editSection == EditSection.Fraction && this.m_editIndex > 0)
				{
					this.m_editIndex--;
					this.m_editParts.SetSecondaryText(this.m_editParts.GetSecondaryText().Remove(this.m_editIndex, 1));
					changed = true;
				}
				else
				{
					str = this.m_editParts.GetTertiaryText();
					if (this.m_editSection == EditSection.Exponent && this.m_editIndex < str.Length)
					{
						this.m_editParts.SetTertiaryText(str.Remove(str.Length - this.m_editIndex - 1, 1));
						changed = true;
					}
				}
			}

			if (changed)
				this.m_value.SetFromParts(this.m_editParts, true);
			this.OnValueEdited(valueMaskCurWay, true, false, changed);
		}

		private void OnSpinUpRepeat(object sender, EventArgs e)
		{
			this.SpinUp();
		}

		private void OnSpinDownRepeat(object sender, EventArgs e)
		{
			this.SpinDown();
		}

		private void OnTextBoxClick(object sender, EventArgs e)
		{
			this.GetOwner().RaiseClick(true);
		}

		private void OnTextBoxDoubleClick(object sender, EventArgs e)
		{
			this.GetOwner().RaiseDoubleClick(true);
		}

		/// <summary>
		/// Writes made by UpdateText are ignored. Clearing the text empties the value; any other
		/// change is overwritten with the formatted text of the current value.
		/// </summary>
		private void OnTextBoxTextChanged(object sender, EventArgs e)
		{
			if (this.IsSettingText())
				return;

			if (this.Text().Length == 0)
			{
				this.IsEmpty(true);
				return;
			}

			this.UpdateText();
		}

		private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// Owner handlers see the key first and can mark it handled. Enter commits only when
			// the range is valid, otherwise leaving the error shown. Escape restores the saved
			// value and ends a pending commit without committing. Up and Down spin, with SpinTo
			// itself refusing on a read-only box.
			this.GetOwner().RaiseKeyDown(e);
			if (!e.Handled)
			{
				this.m_decimalKeyHandled = false;

				switch (e.KeyData)
				{
					case Keys.Return:
						if (this.IsEditing() && this.ValidateRange())
							this.EndEdit(true);
						e.Handled = true;
						break;
					case Keys.Escape:
						if (this.IsEditing())
						{
							this.CancelEdit();
							if (this.IsCommitPending())
								this.EndEdit(false);
						}
						e.Handled = true;
						break;
					case Keys.Control | Keys.A:
						this.EditTextBox().SelectAll();
						e.Handled = true;
						break;
					case Keys.F9:
						if (!this.IsReadOnly())
						{
							this.ChangeSign(true, false);
							e.Handled = true;
						}
						break;
					case Keys.Left:
						if (!this.IsReadOnly())
						{
							this.MoveCaretLeft();
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!this.IsReadOnly())
						{
							this.MoveCaretRight();
							e.Handled = true;
						}
						break;
					case Keys.Delete:
						if (!this.IsReadOnly())
						{
							this.DeleteForward();
							e.Handled = true;
						}
						break;
					case Keys.X:
						if (!this.IsReadOnly() && this.BeginExponent())
							e.Handled = true;
						break;
					// The flag is set before BeginFraction is tried, so the separator character
					// from the following KeyPress is skipped even when this key did not start a
					// fraction.
					case Keys.Decimal:
						this.m_decimalKeyHandled = true;
						if (!this.IsReadOnly() && this.m_mask.HasDecimalSeparator() && this.BeginFraction())
							e.Handled = true;
						break;
					case Keys.Up:
						this.IncrementValue();
						e.Handled = true;
						break;
					case Keys.Down:
						this.DecrementValue();
						e.Handled = true;
						break;
					default:
						break;
				}
			}
		}

		private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			// Three control characters are left unhandled for the text box. Every other character
			// is marked handled, so the text box never inserts it itself, and is processed here
			// unless the box is read-only.
			this.GetOwner().RaiseKeyPress(e);
			if (!e.Handled)
			{
				switch ((int)e.KeyChar)
				{
					case 0x03:
					case 0x16:
					case 0x18:
						break;
					default:
						if (!this.IsReadOnly())
							this.ProcessChar(e.KeyChar);
						e.Handled = true;
						break;
				}
			}
		}

		private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
		{
			this.GetOwner().RaiseKeyUp(e);
		}

		private void OnTextBoxGotFocus(object sender, EventArgs e)
		{
			// On the first focus it saves the value for Escape unless an edit is in progress,
			// refreshes the look and raises GotFocus. Text is selected at once when focus came
			// without a mouse press in the box; after a press, select-all is deferred to
			// OnTextBoxMouseUp.
			if (this.IsDisposing() || this.IsDesignMode())
				return;

			if (!this.IsFocused())
			{
				this.SetFocused(true);

				if (!this.IsEditing())
				{
					this.m_oldEmpty = this.IsEmpty();
					this.m_oldValue = this.Value();
				}

				this.UpdateLayout();
				this.GetOwner().RaiseGotFocus();
			}

			if (this.IsSelectAllSuppressed())
			{
				this.SetSelectAllOnMouseUp(false);
				return;
			}

			if (!InputUtil.IsMouseDownInControl(this.m_textBox.GetTextBox()))
			{
				this.m_textBox.GetTextBox().SelectAll();
				return;
			}

			this.SetSelectAllOnMouseUp(true);
		}

		private void OnTextBoxLostFocus(object sender, EventArgs e)
		{
			// Collapses the selection to the start, then refreshes the look and raises LostFocus
			// only once per focus.
			this.m_textBox.GetTextBox().Select(0, 0);
			if (this.IsFocused())
			{
				this.SetFocused(false);

				this.UpdateLayout();
				this.GetOwner().RaiseLostFocus();
			}
		}

		private void OnTextBoxMouseDown(object sender, MouseEventArgs e)
		{
			this.ForwardMouseDown(e, this.EditTextBox());
		}

		private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
		{
			this.ForwardMouseMove(e, this.EditTextBox());
		}

		private void OnTextBoxMouseUp(object sender, MouseEventArgs e)
		{
			// Completes the select-all deferred by OnTextBoxGotFocus on a left-button release; the
			// flag is cleared after any button.
			this.ForwardMouseUp(e, this.EditTextBox());
			if (e.Button == MouseButtons.Left && this.IsSelectAllOnMouseUp())
				this.m_textBox.GetTextBox().SelectAll();

			this.SetSelectAllOnMouseUp(false);
		}

		/// <summary>
		/// Section of the number the caret is in; None means no position recorded, which
		/// RestoreCaret resolves to the end of the last part shown.
		/// </summary>
		private enum EditSection
		{
			None,
			Integer,
			Fraction,
			Exponent
		}
		#endregion
	}
}
