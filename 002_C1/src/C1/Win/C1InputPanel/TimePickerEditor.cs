/*
 * Time-of-day editor for a time picker: a text box with two auto-repeating spin buttons on its
 * right. BuildFields splits the format pattern into field objects (hour, minute, second, AM/PM,
 * time separator, literal text), and all of them share one TimeState. Keys, the mouse wheel and
 * the spin buttons edit whichever field is active. Each field commits its value into the shared
 * state, and the text is then rebuilt from every field. Return or a successful validation copies
 * the state into timeValue. textUpdateMode tells the TextChanged handler whether a text change
 * came from a rebuild or from outside. The field list stays empty until BuildFields runs, either
 * from the Format setter outside initialization or from OnInputPanelChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class TimePickerEditor : InputElement
	{
		private DockPanel rootPanel;
		private PositionTextBox textBoxElement;
		private DockPanel spinPanel;
		private PressTrackingElement spinUpButton;
		private PressTrackingElement spinDownButton;
		private HorizontalStack spinUpArrow;
		private HorizontalStack spinDownArrow;
		private HorizontalAlignment textAlign;
		/// <summary>
		/// Committed value. The setters in this class store it as a time on 1 January of year 1, so
		/// only its time of day carries meaning.
		/// </summary>
		private DateTime timeValue;
		/// <summary>
		/// Working copy being edited, shared by reference with every field. It can differ from
		/// timeValue until CommitValue runs.
		/// </summary>
		private TimeState state;
		/// <summary>
		/// Standard except while UpdateText calls SetText. Stretched makes the TextChanged handler
		/// raise ValueChanged; Fitted makes it do nothing.
		/// </summary>
		private ScaleMode textUpdateMode;
		/// <summary>
		/// Field that receives keys and increments. activeIndex is only read while this is
		/// non-null, because DeactivateField clears this field but leaves activeIndex as it was.
		/// </summary>
		private DateField activeField;
		private string format = string.Empty;
		/// <summary>
		/// Fields in the same order as their text. The position of each field's text in the box
		/// comes from the textStart and textLength values it records in AppendTo.
		/// </summary>
		private List<DateField> fields = new List<DateField>();
		private int activeIndex = -1;

		internal TimePickerEditor(InputTimePicker owner)
			: base(owner)
		{
			timeValue = InputUtil.TimeAsDateTime;
			state = new TimeState();
		}

		/// <summary>
		/// The root panel gets the spin panel docked on its right and the text box filling the
		/// rest. Each spin button fires its Activated handler with InitialDelay 500 and Interval
		/// 150. SpinDelay and SpinInterval later change both buttons together.
		/// </summary>
		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			rootPanel = new ElementKeyHandler(this);
			textBoxElement = new PositionTextBox(this);
			spinPanel = new DockPanel();
			spinUpButton = new PressTrackingElement();
			spinUpButton.Activated += new EventHandler(SpinUpButton_Click);
			spinUpButton.InitialDelay = 500;
			spinUpButton.Interval = 150;
			spinDownButton = new PressTrackingElement();
			spinDownButton.Activated += new EventHandler(SpinDownButton_Click);
			spinDownButton.InitialDelay = 500;
			spinDownButton.Interval = 150;
			spinUpArrow = new HorizontalStack();
			spinDownArrow = new HorizontalStack();
			spinPanel.AddDocked(spinUpButton, DockStyle.Top);
			spinPanel.AddDocked(spinDownButton, DockStyle.Bottom);
			spinUpButton.Children().Add(spinUpArrow);
			spinDownButton.Children().Add(spinDownArrow);
			rootPanel.AddDocked(spinPanel, DockStyle.Right);
			rootPanel.AddDocked(textBoxElement, DockStyle.Fill);
			this.Children().Add(rootPanel);

			// The text box is single-line and does not accept Tab or Return. Return is handled in
			// CalendarTextBox_KeyDown instead.
			TextBox textBox = textBoxElement.TextBox;
			textBox.AcceptsTab = false;
			textBox.TabStop = false;
			textBox.AcceptsReturn = false;
			textBox.Multiline = false;
			textBox.Click += new EventHandler(CalendarTextBox_Click);
			textBox.DoubleClick += new EventHandler(CalendarTextBox_DoubleClick);
			textBox.TextChanged += new EventHandler(CalendarTextBoxTextChanged);
			textBox.GotFocus += new EventHandler(CalendarTextBox_GotFocus);
			textBox.LostFocus += new EventHandler(CalendarTextBox_LostFocus);
			textBox.KeyDown += new KeyEventHandler(CalendarTextBox_KeyDown);
			textBox.KeyUp += new KeyEventHandler(CalendarTextBox_KeyUp);
			textBox.KeyPress += new KeyPressEventHandler(CalendarTextBox_KeyPress);
			textBox.MouseDown += new MouseEventHandler(CalendarTextBox_MouseDown);
			textBox.MouseMove += new MouseEventHandler(CalendarTextBox_MouseMove);
			textBox.MouseUp += new MouseEventHandler(CalendarTextBox_MouseUp);
		}

		/// <summary>
		/// The getter takes the date from GetBoundDate and adds the current edited time, including
		/// any digits still being typed. The setter keeps only the time of day; for example, any
		/// value at 14:30 is stored as 14:30 on 1 January of year 1. It also clears the null flag
		/// and drops the active field's uncommitted digits.
		/// </summary>
		internal DateTime DateValue
		{
			get
			{
				return GetBoundDate().Add(TimeOfDayValue);
			}
			set
			{
				DeactivateField(false);
				DateTime dt = new DateTime(1, 1, 1, 0, 0, 0, 0);
				value = dt.Add(value.TimeOfDay);
				this.ValueIsNull = false;
				timeValue = value;
				UpdateStateFromValue();
			}
		}

		internal TimeSpan TimeOfDayValue
		{
			get
			{
				// Commit(false) writes the typed digits into the state but leaves the field
				// editable, so reading this value mid-typing does not end the edit. A null state
				// gives MinValue, whose time of day is zero.
				if (activeField != null)
				{
					activeField.Commit(false);
				}
				return state.ToDateTime().TimeOfDay;
			}
		}

		internal bool IsNull
		{
			get
			{
				// Outside focus and validation, the committed null flag is reported; otherwise the
				// flag of the edit in progress is reported.
				if (!IsValidating() && !IsFocused())
				{
					return this.ValueIsNull;
				}
				return state.isNull;
			}
		}

		/// <summary>
		/// Sets the null flag directly and reloads the state from the committed value. When going
		/// from null to non-null, the old time is replaced by InputUtil.TimeAsDateTime rather than
		/// reused.
		/// </summary>
		internal void ApplyValue(bool isNull)
		{
			DeactivateField(false);
			if (this.ValueIsNull && !isNull)
			{
				timeValue = InputUtil.TimeAsDateTime;
			}
			this.ValueIsNull = isNull;
			UpdateStateFromValue();
		}

		internal string Format
		{
			get
			{
				return format;
			}
			set
			{
				// A null format is treated as empty, which BuildFields maps to the culture's short
				// time pattern. While the owner is initializing, the fields are not rebuilt, but
				// FormatChanged is still raised.
				if (value == null)
				{
					value = string.Empty;
				}
				if (value != format)
				{
					format = value;
					if (!Owner.Initializing)
					{
						BuildFields();
					}
					TimePicker.RaiseFormatChanged();
				}
			}
		}

		internal bool SpinVisible
		{
			get
			{
				return spinPanel.IsVisible;
			}
			set
			{
				// The style cache is reset because ApplyStyle picks a different text-box style,
				// and skips styling the spin elements, when the spin panel is hidden.
				if (spinPanel.IsVisible != value)
				{
					spinPanel.SetVisible(value);
					ResetStyleCache();
				}
			}
		}

		internal int SpinDelay
		{
			get
			{
				// Only the up button is read; the setters keep both buttons equal.
				return spinUpButton.InitialDelay;
			}
			set
			{
				spinUpButton.InitialDelay = value;
				spinDownButton.InitialDelay = value;
			}
		}

		internal int SpinInterval
		{
			get
			{
				return spinUpButton.Interval;
			}
			set
			{
				spinUpButton.Interval = value;
				spinDownButton.Interval = value;
			}
		}

		internal HorizontalAlignment TextAlignment
		{
			get
			{
				return textAlign;
			}
			set
			{
				if (textAlign != value)
				{
					textAlign = value;
					ResetStyleCache();
				}
			}
		}

		internal DateTimeFormatInfo FormatInfo
		{
			get
			{
				return state.DateFormatInfo;
			}
		}

		internal TextBox EditTextBox
		{
			get
			{
				return textBoxElement.TextBox;
			}
		}

		internal bool IsReadOnly
		{
			get
			{
				return this.EditTextBox.ReadOnly;
			}
		}

		internal int ScrollPosition
		{
			get
			{
				if (!rootPanel.IsHeightAuto)
				{
					return rootPanel.Height;
				}
				return -1;
			}
			set
			{
				rootPanel.SetHeight(value);
			}
		}

		internal int ScrollRange
		{
			get
			{
				if (!rootPanel.IsWidthAuto)
				{
					return rootPanel.Width;
				}
				return -1;
			}
			set
			{
				rootPanel.SetWidth(value);
			}
		}

		internal Element2 RootElement
		{
			get
			{
				return rootPanel;
			}
		}

		// The inner element is the root panel: ScrollPosition is its height and ScrollRange its
		// width, -1 while auto-sized.
		internal override int GetElementHeight()
		{
			return ScrollPosition;
		}

		internal override void SetElementHeight(int value)
		{
			ScrollPosition = value;
		}

		internal override int GetElementWidth()
		{
			return ScrollRange;
		}

		internal override void SetElementWidth(int value)
		{
			ScrollRange = value;
		}

		internal override Element2 GetElement()
		{
			return RootElement;
		}

		/// <summary>
		/// The text style is cloned from the owner's style, so setting alignment here leaves the
		/// owner's style unchanged. When the spin panel is hidden, the method returns before
		/// styling the spin elements. For each spin button, the hot image goes into TopStyle and
		/// the pressed image into LeftStyle, and the button is sized to the hot image.
		/// </summary>
		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle ownerStyle = Owner.Style;
			SetStyle(ownerStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TopAlignedElement)));
			ApplyDefaultMargin();
			rootPanel.SetStyle(theme.GetCoreStyle(CoreStyles.UpDownTextBox).Clone());
			InputStyle textStyle = ownerStyle.Clone();
			textStyle.VerticalAlignment(InputContentAlignment.Near);
			switch (TextAlignment)
			{
				case HorizontalAlignment.Left:
					textStyle.HorizontalAlignment(InputContentAlignment.Near);
					break;
				case HorizontalAlignment.Center:
					textStyle.HorizontalAlignment(InputContentAlignment.Center);
					break;
				case HorizontalAlignment.Right:
					textStyle.HorizontalAlignment(InputContentAlignment.Far);
					break;
			}
			if (!spinPanel.IsVisible)
			{
				textBoxElement.SetStyle(textStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.UpDownTextBoxElementNoUpDown)));
				return;
			}
			textBoxElement.SetStyle(textStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.UpDownTextBoxElement)));
			spinPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			spinUpButton.SetStyle(theme.GetCoreStyle(CoreStyles.SpinUpButton).Clone());
			spinUpButton.Style.TopStyle.Image = theme.GetSpinUpHot();
			spinUpButton.Style.LeftStyle.Image = theme.GetSpinUpPressed();
			spinUpButton.SetSize(theme.GetSpinUpHot().Size);
			spinDownButton.SetStyle(theme.GetCoreStyle(CoreStyles.SpinDownButton).Clone());
			spinDownButton.Style.TopStyle.Image = theme.GetSpinDownHot();
			spinDownButton.Style.LeftStyle.Image = theme.GetSpinDownPressed();
			spinDownButton.SetSize(theme.GetSpinDownHot().Size);
			spinUpArrow.SetStyle(theme.GetCoreStyle(CoreStyles.SpinUpArrow));
			spinUpArrow.SetSize(spinUpArrow.Style.Image.Size);
			spinDownArrow.SetStyle(theme.GetCoreStyle(CoreStyles.SpinDownArrow));
			spinDownArrow.SetSize(spinDownArrow.Style.Image.Size);
		}

		protected override void PaintChildren(System.Drawing.Graphics g)
		{
			base.PaintChildren(g);
			// The two buttons split the spin panel's height by an integer halving; for example, a
			// height of 21 gives each button 10.
			int half = spinPanel.Height >> 1;
			spinDownButton.SetHeight(half);
			spinUpButton.SetHeight(half);
		}

		/// <summary>
		/// Switches between the normal and the hovered-or-focused look, taking the latter from the
		/// TopStyle of the UpDownTextBox core style. Nothing happens until the panel exists and
		/// ApplyStyle has given the text box a style.
		/// </summary>
		internal override void UpdateLayout()
		{
			C1InputPanel panel = Owner.InputPanel;
			if (panel != null && textBoxElement.Style != null)
			{
				VisualStyleTheme theme = panel.XInputPanel.Style();
				TextStyle style = theme.GetCoreStyle(CoreStyles.UpDownTextBox);
				bool spinVisible = spinPanel.IsVisible;
				if (rootPanel.IsHovered() || IsFocused())
				{
					rootPanel.Style.Image = style.TopStyle.Image;
					rootPanel.Style.FillBrush = style.TopStyle.FillBrush;
					textBoxElement.Style.FillBrush = style.TopStyle.FillBrush;
					if (spinVisible)
					{
						spinUpButton.Style.Image = theme.GetSpinUpLightHot();
						spinDownButton.Style.Image = theme.GetSpinDownLightHot();
					}
				}
				else
				{
					rootPanel.Style.Image = style.Image;
					rootPanel.Style.FillBrush = style.FillBrush;
					textBoxElement.Style.FillBrush = style.FillBrush;
					if (spinVisible)
					{
						spinUpButton.Style.Image = null;
						spinDownButton.Style.Image = null;
					}
				}
				RequestRedraw();
			}
		}

		protected override void OnStateChanged(Element2.ElementState changed)
		{
			// The native text box is re-enabled or disabled when IsEnabled() differs from whether
			// the Enabled flag is set in changed. For example, this happens when the element is
			// enabled and the flag is absent, or disabled and the flag is present.
			if (textBoxElement != null && IsEnabled() ^ ((changed & Element2.ElementState.Enabled) == Element2.ElementState.Enabled))
			{
				SetControlEnabled(textBoxElement.TextBox, IsEnabled());
			}
		}

		public override void OnValidating(CancelEventArgs e)
		{
			// The active field is committed first, so its typed digits are in the state before
			// validation. When nothing is modified and no commit is pending, no validation events
			// are raised.
			DeactivateField(true);
			if (state.isModified || IsCommitPending())
			{
				// IsCommitPending is cleared before validating and restored on cancel, so a
				// rejected close is validated again next time.
				SetActive(false);
				base.OnValidating(e);
				if (e.Cancel)
				{
					SetActive(true);
					return;
				}
				// After a validation that is not canceled, CommitValue copies the state into
				// timeValue and raises ChangeCommitted.
				if (state.isModified)
				{
					CommitValue();
				}
			}
		}

		public override bool IsInputKey(Keys key)
		{
			// Arrow keys, Delete, Home and End are claimed only when the box is editable. Return
			// and Escape are claimed only while focused with uncommitted edits; otherwise
			// base.IsInputKey decides.
			if (!IsReadOnly)
			{
				switch (key)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
					case Keys.Delete:
					case Keys.Home:
					case Keys.End:
						return true;
				}
			}
			if (IsFocused() && state.isModified)
			{
				if (key == Keys.Return || key == Keys.Escape)
				{
					return true;
				}
			}
			return base.IsInputKey(key);
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			textBoxElement.TextBox.Focus();
		}

		internal override bool ProcessMouseWheel(MouseEventArgs e)
		{
			// A negative delta steps the active field down and a positive one steps it up. A zero
			// delta returns false without changing anything.
			if (e.Delta < 0)
			{
				return DecrementField();
			}
			return e.Delta > 0 && IncrementField();
		}

		internal override void OnInputPanelChanged()
		{
			base.OnInputPanelChanged();
			BuildFields();
		}

		private InputTimePicker TimePicker
		{
			get
			{
				return (InputTimePicker)Owner;
			}
		}

		internal void SpinUp()
		{
			// A SpinButtonClick handler can set Handled to stop the step. Otherwise the step
			// happens only if SetFocus(false) succeeds.
			SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(1);
			TimePicker.RaiseSpinButtonClick(args);
			if (!args.Handled && SetFocus(false))
			{
				IncrementField();
			}
		}

		internal void SpinDown()
		{
			SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(-1);
			TimePicker.RaiseSpinButtonClick(args);
			if (!args.Handled && SetFocus(false))
			{
				DecrementField();
			}
		}

		/// <summary>
		/// For a null value, the first call only fills in the current time through BeginEditIfNull
		/// and activates the first field, returning false. For example, pressing Up on an empty box
		/// shows the current time, and the next press increments the selected field. The text is
		/// rebuilt with Stretched, so ValueChanged is raised.
		/// </summary>
		private bool IncrementField()
		{
			bool changed = false;
			if (!IsReadOnly)
			{
				bool started = BeginEditIfNull();
				if (activeField == null)
				{
					ActivateFirstField();
				}
				if (!started && activeField != null)
				{
					activeField.Increment();
					changed = true;
				}
				UpdateText(ScaleMode.Stretched);
			}
			return changed;
		}

		private bool DecrementField()
		{
			bool changed = false;
			if (!IsReadOnly)
			{
				bool started = BeginEditIfNull();
				if (activeField == null)
				{
					ActivateFirstField();
				}
				if (!started && activeField != null)
				{
					activeField.Decrement();
					changed = true;
				}
				UpdateText(ScaleMode.Stretched);
			}
			return changed;
		}

		/// <summary>
		/// Copies the working state into the committed fields and clears isModified. The text is
		/// rebuilt with Fitted, so ValueChanged is not raised a second time.
		/// </summary>
		private void CommitValue()
		{
			this.ValueIsNull = state.isNull;
			timeValue = state.ToDateTime();
			state.isModified = false;
			UpdateText(ScaleMode.Fitted);
			Owner.RaiseChangeCommitted();
		}

		/// <summary>
		/// Reloads the state from the committed value, which clears isModified. The Stretched
		/// rebuild raises ValueChanged for the restored text.
		/// </summary>
		private void UndoChanges()
		{
			UpdateStateFromValue();
			Owner.RaiseChangeCanceled();
			EditTextBox.SelectAll();
		}

		/// <summary>
		/// Finds the owner's active binding on BoundValue. It then looks for an InputDatePicker in
		/// the same panel whose BoundValue or Value binding uses the same source object and member.
		/// That picker's date is used, or today's date if the picker is null. Failing that, the
		/// binding manager's Current is used when it is a DateTime. Otherwise the date is 1 January
		/// of year 1.
		/// </summary>
		private DateTime GetBoundDate()
		{
			object dataSource = null;
			string dataMember = null;
			foreach (Binding binding in Owner.DataBindings)
			{
				if (binding.PropertyName == "BoundValue" && binding.IsBinding)
				{
					dataSource = binding.DataSource;
					dataMember = binding.BindingMemberInfo.BindingMember;
					break;
				}
			}
			if (dataSource != null && dataMember != null)
			{
				C1InputPanel panel = Owner.InputPanel;
				if (panel != null)
				{
					for (int i = 0; i < panel.Items.Count; i++)
					{
						InputDatePicker picker = panel.Items[i] as InputDatePicker;
						if (picker != null)
						{
							bool sameBinding = false;
							foreach (Binding pickerBinding in picker.DataBindings)
							{
								if (pickerBinding.IsBinding)
								{
									if (pickerBinding.PropertyName == "BoundValue" || pickerBinding.PropertyName == "Value")
									{
										object pickerSource = pickerBinding.DataSource;
										string pickerMember = pickerBinding.BindingMemberInfo.BindingMember;
										if (object.ReferenceEquals(pickerSource, dataSource) && pickerMember == dataMember)
										{
											sameBinding = true;
											break;
										}
									}
								}
							}
							if (sameBinding)
							{
								if (picker.ValueIsNull)
								{
									return DateTime.Now.Date;
								}
								return picker.Value.Date;
							}
						}
					}
					BindingManagerBase manager = panel.BindingContext[dataSource, dataMember];
					if (manager != null && manager.Current is DateTime)
					{
						return ((DateTime)manager.Current).Date;
					}
				}
			}
			return new DateTime(1, 1, 1, 0, 0, 0, 0);
		}

		/// <summary>
		/// Returns true only when it turned a null state into the current time. It also marks the
		/// state modified, so a later Return or validation commits that time.
		/// </summary>
		private bool BeginEditIfNull()
		{
			bool started = false;
			if (state.isNull && !IsReadOnly)
			{
				state.SetTime(DateTime.Now);
				state.isNull = false;
				state.isModified = true;
				started = true;
			}
			return started;
		}

		private void UpdateStateFromValue()
		{
			state.SetValue(timeValue, this.ValueIsNull);
			UpdateText(ScaleMode.Stretched);
		}

		/// <summary>
		/// The mode is in effect only during SetText, so the TextChanged handler can tell a rebuild
		/// from other changes, and it is always put back to Standard. After a rebuild the active
		/// field's span is selected; with no active field, the caret goes to the start.
		/// </summary>
		private void UpdateText(ScaleMode mode)
		{
			if (state.isNull)
			{
				textUpdateMode = mode;
				textBoxElement.SetText(string.Empty);
				textUpdateMode = ScaleMode.Standard;
				return;
			}
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < fields.Count; i++)
			{
				fields[i].AppendTo(builder);
			}
			textUpdateMode = mode;
			textBoxElement.SetText(builder.ToString());
			textUpdateMode = ScaleMode.Standard;
			if (activeField != null)
			{
				EditTextBox.Select(activeField.textStart, activeField.textLength);
				return;
			}
			EditTextBox.Select(0, 0);
		}

		private void BuildFields()
		{
			// The culture's format info is refreshed before PrepareTimeFormat is raised and before
			// the pattern is resolved. An empty pattern or "t" means the short time pattern, and
			// "T" means the long time pattern.
			state.SetCulture(CultureInfo.CurrentCulture);
			TimePicker.RaisePrepareTimeFormat();
			string pattern = format;
			if (pattern.Length == 0 || pattern == "t")
			{
				pattern = state.DateFormatInfo.ShortTimePattern;
			}
			else if (pattern == "T")
			{
				pattern = state.DateFormatInfo.LongTimePattern;
			}
			fields.Clear();
			StringBuilder rest = new StringBuilder(pattern);
			StringBuilder literal = new StringBuilder(30);
			DateField field;
			int length = rest.Length;
			// Each pass makes one field from the front of the pattern and removes the characters
			// it used. A '%' in front of t or T is dropped, so "%t" reads as a single t.
			while (length > 0)
			{
				if (rest[0] == '%' && length > 1)
				{
					if (rest[1] == 't' || rest[1] == 'T')
					{
						rest.Remove(0, 1);
						length--;
					}
				}
				// A run of the same letter makes one field. h gives a 12-hour field and H a
				// 24-hour field; m gives minutes and s seconds. Two or more letters mean
				// zero-padded. A single t means only the designator's first character. For
				// example, "hh:mm tt" yields a padded 12-hour field, a separator, padded minutes,
				// the literal " ", and a full AM/PM field.
				int count = 1;
				switch (rest[0])
				{
					case 'h':
						while (count < length && rest[count] == 'h')
						{
							count++;
						}
						field = new HourField(false, count > 1);
						break;

					case 'H':
						while (count < length && rest[count] == 'H')
						{
							count++;
						}
						field = new HourField(true, count > 1);
						break;

					case 'm':
						while (count < length && rest[count] == 'm')
						{
							count++;
						}
						field = new MinuteField(count > 1);
						break;

					case 's':
						while (count < length && rest[count] == 's')
						{
							count++;
						}
						field = new SecondField(count > 1);
						break;

					case 't':
						while (count < length && rest[count] == 't')
						{
							count++;
						}
						field = new AmPmField(count == 1);
						break;

					case ':':
						field = new TimeSeparatorField();
						break;

					// Collects literal text up to the next pattern character. A backslash takes
					// the next character as it is. Text in double or single quotes is copied
					// without the quotes, and an unclosed quote runs to the end. The test at
					// position 0 never breaks, so a leading '%' not followed by t or T is kept as
					// literal text.
					default:
						literal.Length = 0;
						count = 0;
						while (count < length)
						{
							char ch = rest[count];
							if (count > 0 && (ch == 'h' || ch == 'H' || ch == 'm' || ch == 's' || ch == 't' || ch == ':' || ch == '%'))
							{
								break;
							}
							count++;
							if (ch == '\\' && count < length)
							{
								literal.Append(rest[count]);
								count++;
							}
							else if (ch == '"')
							{
								for (; count < length && rest[count] != '"'; count++)
								{
									literal.Append(rest[count]);
								}
								if (count < length)
								{
									count++;
								}
							}
							else if (ch == '\'')
							{
								for (; count < length && rest[count] != '\''; count++)
								{
									literal.Append(rest[count]);
								}
								if (count < length)
								{
									count++;
								}
							}
							else
							{
								literal.Append(ch);
							}
						}
						field = new LiteralField(literal.ToString());
						break;
				}
				// Every field gets the same TimeState, so edits in one field show up in the
				// others.
				field.state = state;
				fields.Add(field);
				rest.Remove(0, count);
				length -= count;
			}
			// The old fields are discarded, so no field can stay active.
			activeIndex = -1;
			activeField = null;
			UpdateText(ScaleMode.Fitted);
		}

		/// <summary>
		/// Clears the field's flags. With commit false, any typed digits not yet in the state are
		/// lost, because the next AppendTo reloads the value from the state.
		/// </summary>
		private void DeactivateField(bool commit)
		{
			if (activeField != null)
			{
				activeField.Deactivate(commit);
				activeField = null;
			}
		}

		/// <summary>
		/// Only fields whose Active flag is set can be chosen. The hour, minute, second and AM/PM
		/// constructors set it; literal and separator fields never do. If no field qualifies,
		/// activeField is null and activeIndex is -1.
		/// </summary>
		private void ActivateFirstField()
		{
			for (int i = 0; i < fields.Count; i++)
			{
				activeField = fields[i];
				if (activeField.Active)
				{
					activeIndex = i;
					activeField.Activate();
					return;
				}
			}
			activeIndex = -1;
			activeField = null;
		}

		private void ActivateLastField()
		{
			for (int i = fields.Count - 1; i >= 0; i--)
			{
				activeField = fields[i];
				if (activeField.Active)
				{
					activeIndex = i;
					activeField.Activate();
					return;
				}
			}
			activeIndex = -1;
			activeField = null;
		}

		/// <summary>
		/// Moves to the next active field after the current one, committing the current one first.
		/// With none left and wrap set, it goes back to the first field; with no current field at
		/// all, wrap selects the last field. For example, with "hh:mm tt", Right on minutes selects
		/// AM/PM and the next Right selects hours.
		/// </summary>
		private void ActivateNextField(bool wrap)
		{
			if (activeField != null)
			{
				for (int i = activeIndex + 1; i < fields.Count; i++)
				{
					if (fields[i].Active)
					{
						DeactivateField(true);
						activeField = fields[i];
						activeIndex = i;
						activeField.Activate();
						return;
					}
				}
			}
			if (wrap)
			{
				if (activeField != null)
				{
					DeactivateField(true);
					ActivateFirstField();
					return;
				}
				ActivateLastField();
			}
		}

		/// <summary>
		/// Mirror of ActivateNextField. With no current field and wrap set, it selects the first
		/// field.
		/// </summary>
		private void ActivatePreviousField(bool wrap)
		{
			if (activeField != null)
			{
				for (int i = activeIndex - 1; i >= 0; i--)
				{
					if (fields[i].Active)
					{
						DeactivateField(true);
						activeField = fields[i];
						activeIndex = i;
						activeField.Activate();
						return;
					}
				}
			}
			if (wrap)
			{
				if (activeField != null)
				{
					DeactivateField(true);
					ActivateLastField();
					return;
				}
				ActivateFirstField();
			}
		}

		/// <summary>
		/// Chooses the first active field whose cumulative end offset is at or past the position,
		/// so a position on a boundary belongs to the earlier field. For example, in "09:30 AM" the
		/// hour ends at 2, the separator at 3 and the minutes at 5. Position 3 picks the minutes
		/// and position 2 picks the hour. The text is always rebuilt, which reselects the active
		/// field's span.
		/// </summary>
		private void ActivateFieldAt(int position)
		{
			int end = 0;
			for (int i = 0; i < fields.Count; i++)
			{
				DateField field = fields[i];
				end += field.textLength;
				if (position <= end && field.Active)
				{
					if (object.ReferenceEquals(field, activeField))
					{
						break;
					}
					DeactivateField(true);
					activeField = field;
					activeIndex = i;
					activeField.Activate();
					break;
				}
			}
			UpdateText(ScaleMode.Fitted);
		}

		private void SubmitValue(bool commit)
		{
			SetActive(false);
			CancelEventArgs ea = new CancelEventArgs(false);
			// A canceled Validating leaves the value uncommitted and sets IsCommitPending so
			// validation runs again.
			Owner.RaiseValidating(ea);
			if (ea.Cancel)
			{
				SetActive(true);
				return;
			}
			// When commit is false, as when Escape follows an undo, Validating and Validated are
			// raised but the value is not committed.
			if (commit)
			{
				CommitValue();
				EditTextBox.SelectAll();
			}
			Owner.RaiseValidated(EventArgs.Empty);
		}

		private void SpinUpButton_Click(object sender, EventArgs e)
		{
			SpinUp();
		}

		private void SpinDownButton_Click(object sender, EventArgs e)
		{
			SpinDown();
		}

		private void CalendarTextBox_Click(object sender, EventArgs e)
		{
			Owner.RaiseClick(true);
		}

		private void CalendarTextBox_DoubleClick(object sender, EventArgs e)
		{
			Owner.RaiseDoubleClick(true);
		}

		/// <summary>
		/// Only changes made while textUpdateMode is Standard are parsed, such as typed or pasted
		/// text or text set from outside. Empty text means null; when unfocused it is applied at
		/// once as committed, and when focused it only marks the state as modified. Text that
		/// parses, using NoCurrentDateDefault, goes straight to DateValue when unfocused, and
		/// becomes a pending edit with the whole text selected when focused. Text that does not
		/// parse is overwritten by the rebuilt field text.
		/// </summary>
		private void CalendarTextBoxTextChanged(object sender, EventArgs e)
		{
			Owner.RaiseTextChanged();
			if (textUpdateMode == ScaleMode.Standard)
			{
				DateTime parsed;
				string text = EditTextBox.Text;
				if (text.Length == 0)
				{
					if (!IsFocused())
					{
						ApplyValue(true);
						return;
					}
					DeactivateField(false);
					state.isNull = true;
					state.isModified = true;
					TimePicker.RaiseValueChanged();
					return;
				}
				if (DateTime.TryParse(text, FormatInfo, DateTimeStyles.NoCurrentDateDefault, out parsed))
				{
					if (!IsFocused())
					{
						DateValue = parsed;
						return;
					}
					DeactivateField(false);
					state.SetValue(parsed, false);
					state.isModified = true;
					TimePicker.RaiseValueChanged();
					EditTextBox.SelectAll();
					return;
				}
				UpdateText(ScaleMode.Fitted);
				return;
			}
			if (textUpdateMode == ScaleMode.Stretched)
			{
				TimePicker.RaiseValueChanged();
			}
		}

		private void CalendarTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Handlers on the owner see the key first and can stop the editor's own handling by
			// setting Handled. Select, Print, Execute, Snapshot and Insert are left unhandled.
			Owner.RaiseKeyDown(e);
			if (!e.Handled)
			{
				int val;
				switch (e.KeyData)
				{
					case Keys.Select:
					case Keys.Print:
					case Keys.Execute:
					case Keys.Snapshot:
					case Keys.Insert:
						break;

					// Return commits the active field first, so a change made only in the field
					// sets isModified before the check.
					case Keys.Return:
						DeactivateField(true);
						if (state.isModified)
						{
							SubmitValue(true);
						}
						e.Handled = true;
						break;

					// Escape discards the active field's digits and undoes uncommitted changes. If
					// a commit is still pending, validation is run again without committing.
					case Keys.Escape:
						DeactivateField(false);
						if (state.isModified)
						{
							UndoChanges();
							if (IsCommitPending())
							{
								SubmitValue(false);
							}
						}
						e.Handled = true;
						break;

					case Keys.A | Keys.Control:
						DeactivateField(true);
						EditTextBox.SelectAll();
						e.Handled = true;
						break;

					case Keys.Up:
						IncrementField();
						e.Handled = true;
						break;

					case Keys.Down:
						DecrementField();
						e.Handled = true;
						break;

					case Keys.Left:
						if (!IsReadOnly)
						{
							ActivatePreviousField(true);
							UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;

					case Keys.Right:
						if (!IsReadOnly)
						{
							ActivateNextField(true);
							UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;

					// Home and End first commit the active field. On an empty value they then fill
					// in the current time, so that there is a field to select.
					case Keys.Home:
						if (!IsReadOnly)
						{
							DeactivateField(true);
							BeginEditIfNull();
							ActivateFirstField();
							UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;

					case Keys.End:
						if (!IsReadOnly)
						{
							DeactivateField(true);
							BeginEditIfNull();
							ActivateLastField();
							UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;

					case Keys.Delete:
						// clears the value only when the whole text is selected
						if (!IsReadOnly && EditTextBox.SelectionStart == 0)
						{
							// Delete is always marked handled, so the text box never deletes
							// characters itself. Only a selection that covers all of non-empty
							// text makes the value null.
							val = EditTextBox.Text.Length;
							if (val > 0 && EditTextBox.SelectionLength == val)
							{
								DeactivateField(false);
								state.isNull = true;
								state.isModified = true;
								UpdateText(ScaleMode.Stretched);
							}
						}
						e.Handled = true;
						break;
				}
			}
		}

		private void CalendarTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			Owner.RaiseKeyPress(e);
			if (!e.Handled)
			{
				int key = e.KeyChar;
				// Codes 1, 13 and 27 (Ctrl+A, Return, Escape) were already dealt with in KeyDown
				// and are swallowed here. Code 3 (Ctrl+C) is left unhandled for the text box.
				switch (key)
				{
					case 1:
					case 13:
					case 27:
						e.Handled = true;
						return;
				}
				if (key == 3)
				{
					return;
				}
				if (!IsReadOnly)
				{
					// On an empty value, control characters are ignored. A printable character
					// starts an edit from the current time, and the character is then given to the
					// first field.
					if (!state.isNull || !char.IsControl(e.KeyChar))
					{
						BeginEditIfNull();
						if (activeField == null)
						{
							ActivateFirstField();
						}
						if (activeField != null)
						{
							// Secondary means the field took the key and stays active. Tertiary
							// means it took the key and the next field is activated without
							// wrapping. Primary means the field refused the key.
							ButtonKind result = activeField.HandleKeyPress(e);
							if (result == ButtonKind.Secondary)
							{
								state.isModified = true;
								e.Handled = true;
							}
							else if (result == ButtonKind.Tertiary)
							{
								state.isModified = true;
								ActivateNextField(false);
								e.Handled = true;
							}
							else
							{
								// Backspace refused by a field is still swallowed, so the text box
								// does not delete a character. Other control characters are left
								// to the text box.
								if (char.IsControl(e.KeyChar))
								{
									if (key == 8)
									{
										e.Handled = true;
									}
									return;
								}
								// A refused character that the next field accepts, such as a typed
								// separator, moves there. The one in front of a field the typing has
								// just moved to, with no digit yet, was passed already and is dropped.
								if (!activeField.Editable && activeIndex > 0 && fields[activeIndex - 1].AcceptsChar(e.KeyChar))
								{
									e.Handled = true;
								}
								else if (activeIndex + 1 < fields.Count && fields[activeIndex + 1].AcceptsChar(e.KeyChar))
								{
									ActivateNextField(false);
									e.Handled = true;
								}
							}
						}
						UpdateText(ScaleMode.Stretched);
					}
				}
			}
		}

		private void CalendarTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			Owner.RaiseKeyUp(e);
		}

		private void CalendarTextBox_GotFocus(object sender, EventArgs e)
		{
			// The focus flag and GotFocus are set and raised only on the first entry. A focus
			// caused by a mouse press delays select-all until mouse-up, so the click does not undo
			// it.
			if (IsDisposing() || IsDesignMode())
				return;

			if (!IsFocused())
			{
				SetFocused(true);
				UpdateLayout();
				Owner.RaiseGotFocus();
			}
			if (IsSelectAllSuppressed())
			{
				SetSelectAllOnMouseUp(true);
				return;
			}
			if (!InputUtil.IsMouseDownInControl(EditTextBox))
			{
				EditTextBox.SelectAll();
				return;
			}
			SetSelectAllOnMouseUp(true);
		}

		private void CalendarTextBox_LostFocus(object sender, EventArgs e)
		{
			// The active field is committed and the selection cleared before the focus flag is
			// dropped.
			DeactivateField(true);
			EditTextBox.Select(0, 0);
			if (IsFocused())
			{
				SetFocused(false);
				UpdateLayout();
				Owner.RaiseLostFocus();
			}
		}

		private void CalendarTextBox_MouseDown(object sender, MouseEventArgs e)
		{
			ForwardMouseDown(e, EditTextBox);
			SetDoubleClickSelection(false);
			if (e.Button == MouseButtons.Left)
			{
				SetMouseDown(true);
				// While a focus click is still waiting for select-all, the press does not pick a
				// field. A double click fills an empty value with the current time and selects all
				// the text. A single click activates the field at the caret reported by
				// SelectionStart.
				if (!IsSelectAllOnMouseUp())
				{
					if (e.Clicks > 1)
					{
						DeactivateField(true);
						if (BeginEditIfNull())
						{
							UpdateText(ScaleMode.Stretched);
						}
						EditTextBox.SelectAll();
						SetDoubleClickSelection(true);
						return;
					}
					if (!state.isNull)
					{
						ActivateFieldAt(EditTextBox.SelectionStart);
					}
				}
			}
		}

		private void CalendarTextBox_MouseMove(object sender, MouseEventArgs e)
		{
			ForwardMouseMove(e, EditTextBox);
		}

		private void CalendarTextBox_MouseUp(object sender, MouseEventArgs e)
		{
			ForwardMouseUp(e, EditTextBox);
			if (IsMouseDown() && e.Button == MouseButtons.Left)
			{
				SetMouseDown(false);
				// After a focus click or a double click, the whole text is selected. Otherwise the
				// rebuild snaps the selection to the active field's span.
				if (IsSelectAllOnMouseUp() || IsDoubleClickSelection())
				{
					EditTextBox.SelectAll();
					SetDoubleClickSelection(false);
				}
				else if (!state.isNull)
				{
					UpdateText(ScaleMode.Fitted);
				}
			}
			// The select-all-on-mouse-up flag affects only the first mouse-up after focus.
			SetSelectAllOnMouseUp(false);
		}

		/// <summary>
		/// Holds the time being edited as separate hour, minute and second values, together with
		/// null and modified flags and the culture's format info. lastValue is the last time passed
		/// to SetTime; Commit falls back to it when the parts do not form a valid time.
		/// </summary>
		private class TimeState
		{
			private TextInfo textInfo;
			private DateTimeFormatInfo dateFormatInfo;
			internal DateTime lastValue;
			internal int hour;
			internal int minute;
			internal int second;
			internal bool isNull;
			internal bool isModified;

			internal TimeState()
			{
				SetCulture(CultureInfo.CurrentCulture);
				SetValue(DateTime.MinValue, true);
			}

			internal TextInfo TextInfo
			{
				get
				{
					return textInfo;
				}
			}

			internal DateTimeFormatInfo DateFormatInfo
			{
				get
				{
					return dateFormatInfo;
				}
			}

			/// <summary>
			/// A separate copy of the culture's date-time format info is kept, not the culture's
			/// own instance.
			/// </summary>
			internal void SetCulture(CultureInfo culture)
			{
				textInfo = culture.TextInfo;
				dateFormatInfo = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
			}

			internal void SetValue(DateTime value, bool empty)
			{
				SetTime(value);
				this.isNull = empty;
				this.isModified = false;
			}

			internal void SetTime(DateTime value)
			{
				this.hour = value.Hour;
				this.minute = value.Minute;
				this.second = value.Second;
				lastValue = value;
			}

			/// <summary>
			/// The date part is always 1 January of year 1. If the parts are out of range, the
			/// DateTime constructor throws ArgumentOutOfRangeException, and DateField.Commit
			/// catches it. A null state gives MinValue.
			/// </summary>
			internal DateTime ToDateTime()
			{
				if (!this.isNull)
				{
					return new DateTime(1, 1, 1, this.hour, this.minute, this.second, 0);
				}
				return DateTime.MinValue;
			}

			/// <summary>
			/// Compares after upper-casing with the culture's TextInfo, so 'p' matches 'P'.
			/// </summary>
			internal bool CharsEqual(char c1, char c2)
			{
				return c1 == c2 || this.TextInfo.ToUpper(c1) == this.TextInfo.ToUpper(c2);
			}
		}

		/// <summary>
		/// Each flag mask is a single bit, so the BitVector32 properties are independent.
		/// Initialized is set while the field is active, so AppendTo shows the field's own value
		/// instead of reloading it from the state. Editable marks digits that have been typed or
		/// stepped and not yet ended. ZeroEntered marks a leading zero. Pending makes AmPmField
		/// show one character. TwentyFourHour, Padded and PmEnabled are used by HourField.
		/// </summary>
		private abstract class DateField
		{
			private const int ActiveFlag = 1;
			private const int InitializedFlag = 2;
			private const int EditableFlag = 4;
			private const int ZeroEnteredFlag = 8;
			private const int TwentyFourHourFlag = 16;
			private const int PaddedFlag = 32;
			private const int PmEnabledFlag = 64;
			private const int PendingFlag = 128;
			internal TimeState state;
			internal int textStart;
			internal int textLength;
			private BitVector32 flags;

			internal abstract void AppendTo(StringBuilder builder);

			internal bool Active
			{
				get
				{
					return flags[ActiveFlag];
				}
				set
				{
					flags[ActiveFlag] = value;
				}
			}

			internal bool Initialized
			{
				get
				{
					return flags[InitializedFlag];
				}
				set
				{
					flags[InitializedFlag] = value;
				}
			}

			internal bool Editable
			{
				get
				{
					return flags[EditableFlag];
				}
				set
				{
					flags[EditableFlag] = value;
				}
			}

			internal bool ZeroEntered
			{
				get
				{
					return flags[ZeroEnteredFlag];
				}
				set
				{
					flags[ZeroEnteredFlag] = value;
				}
			}

			internal bool TwentyFourHour
			{
				get
				{
					return flags[TwentyFourHourFlag];
				}
				set
				{
					flags[TwentyFourHourFlag] = value;
				}
			}

			internal bool Padded
			{
				get
				{
					return flags[PaddedFlag];
				}
				set
				{
					flags[PaddedFlag] = value;
				}
			}

			internal bool PmEnabled
			{
				get
				{
					return flags[PmEnabledFlag];
				}
				set
				{
					flags[PmEnabledFlag] = value;
				}
			}

			internal bool Pending
			{
				get
				{
					return flags[PendingFlag];
				}
				set
				{
					flags[PendingFlag] = value;
				}
			}

			internal virtual void Activate()
			{
				Initialized = true;
				Editable = false;
				ZeroEntered = false;
			}

			internal void Deactivate(bool commit)
			{
				if (commit)
				{
					Commit(true);
				}
				Initialized = false;
				Editable = false;
				ZeroEntered = false;
			}

			/// <summary>
			/// With endEdit false, Editable stays set so typing can go on. The state is passed
			/// through ToDateTime and SetTime, so a valid time becomes the new lastValue. If the
			/// parts do not form a valid time, all three are reset to lastValue.
			/// </summary>
			internal virtual void Commit(bool endEdit)
			{
				if (endEdit)
				{
					Editable = false;
				}
				DateTime value;
				try
				{
					value = state.ToDateTime();
				}
				catch (ArgumentOutOfRangeException)
				{
					value = state.lastValue;
				}
				state.SetTime(value);
				ZeroEntered = false;
			}

			internal virtual void Increment()
			{
			}

			internal virtual void Decrement()
			{
			}

			/// <summary>
			/// The base refuses every key. Literal and separator fields never become active, so
			/// only AcceptsChar matters for them.
			/// </summary>
			internal virtual ButtonKind HandleKeyPress(KeyPressEventArgs e)
			{
				return ButtonKind.Primary;
			}

			internal virtual bool AcceptsChar(char c)
			{
				return false;
			}

			protected DateField()
			{
			}
		}

		private class LiteralField : DateField
		{
			private string literalText;

			internal LiteralField(string text)
			{
				literalText = text;
			}

			internal override void AppendTo(StringBuilder builder)
			{
				textStart = builder.Length;
				builder.Append(literalText);
				textLength = builder.Length - textStart;
			}

			/// <summary>
			/// A typed character matches the literal's first character. If the literal starts with
			/// whitespace, it also matches the first non-whitespace character. For example, the
			/// literal " - " accepts both ' ' and '-'.
			/// </summary>
			internal override bool AcceptsChar(char c)
			{
				if (string.IsNullOrEmpty(literalText))
				{
					return false;
				}
				if (state.CharsEqual(c, literalText[0]))
				{
					return true;
				}
				if (char.IsWhiteSpace(literalText, 0))
				{
					int iChar = 1;
					int length = literalText.Length;
					while (iChar < length && char.IsWhiteSpace(literalText, iChar))
					{
						iChar++;
					}
					if (iChar < length && state.CharsEqual(c, literalText[iChar]))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Shows the culture's TimeSeparator, not the ':' written in the pattern.
		/// </summary>
		private class TimeSeparatorField : DateField
		{
			internal override void AppendTo(StringBuilder builder)
			{
				textStart = builder.Length;
				builder.Append(state.DateFormatInfo.TimeSeparator);
				textLength = builder.Length - textStart;
			}

			internal override bool AcceptsChar(char c)
			{
				string timeSeparator = state.DateFormatInfo.TimeSeparator;
				return !string.IsNullOrEmpty(timeSeparator) && state.CharsEqual(c, timeSeparator[0]);
			}

			public TimeSeparatorField()
			{
			}
		}

		/// <summary>
		/// hourValue always stays in 0–23, while displayHour is what is shown. In 12-hour mode,
		/// PmEnabled records that the hour is 12 or later, so typed digits can be moved back into
		/// the afternoon.
		/// </summary>
		private class HourField : DateField
		{
			private int hourValue;
			private int displayHour;

			internal HourField(bool twentyFourHour, bool padded)
			{
				TwentyFourHour = twentyFourHour;
				Padded = padded;
				Active = true;
			}

			/// <summary>
			/// In 12-hour mode, hour 0 shows as 12, hour 12 as 12, and hour 15 as 3.
			/// </summary>
			private void UpdateDisplayHour()
			{
				if (TwentyFourHour)
				{
					displayHour = hourValue;
					return;
				}
				if (hourValue < 12)
				{
					PmEnabled = false;
					displayHour = hourValue;
				}
				else
				{
					PmEnabled = true;
					displayHour = hourValue - 12;
				}
				if (displayHour == 0)
				{
					displayHour = 12;
				}
			}

			internal override void AppendTo(StringBuilder builder)
			{
				textStart = builder.Length;
				if (!Initialized)
				{
					hourValue = state.hour;
					UpdateDisplayHour();
				}
				// Padding is skipped while the field is editable, so a typed "1" shows as "1"
				// instead of "01" while a second digit may follow.
				if (!Editable && Padded && displayHour < 10)
				{
					builder.Append('0');
				}
				builder.Append(displayHour);
				textLength = builder.Length - textStart;
			}

			internal override void Activate()
			{
				base.Activate();
				hourValue = state.hour;
				UpdateDisplayHour();
			}

			internal override void Commit(bool endEdit)
			{
				if (Editable)
				{
					state.hour = hourValue;
					base.Commit(endEdit);
					hourValue = state.hour;
					UpdateDisplayHour();
				}
			}

			/// <summary>
			/// Steps through all 24 hours even when the field shows 12-hour time; for example, 23
			/// (11 PM) becomes 0 (12 AM). The step is committed at once and ends the edit.
			/// </summary>
			internal override void Increment()
			{
				if (hourValue < 23)
				{
					hourValue++;
				}
				else
				{
					hourValue = 0;
				}
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override void Decrement()
			{
				if (hourValue > 0)
				{
					hourValue--;
				}
				else
				{
					hourValue = 23;
				}
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override ButtonKind HandleKeyPress(KeyPressEventArgs e)
			{
				ButtonKind ret = ButtonKind.Secondary;
				bool typed = false;
				bool consumed = true;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					// In 12-hour mode, the digit combines with the shown hour. For example, with
					// 15 (3 PM) active, typing '1' gives 1, which is then moved back to 13 because
					// PmEnabled is set. Typing '1' again gives 11, which becomes 23 (11 PM) and
					// moves on, since 11 is above 2.
					if (!TwentyFourHour && hourValue > 12)
					{
						hourValue -= 12;
					}
					int val = hourValue * 10 + num;
					bool zeroEntered = ZeroEntered;
					if (Editable && val < 24)
					{
						hourValue = val;
					}
					else
					{
						hourValue = num;
						if (num == 0)
						{
							zeroEntered = false;
							ZeroEntered = true;
						}
					}
					Editable = true;
					// Moves on when a leading zero came before this digit, or when the hour is
					// above 2, since no valid two-digit hour can start with 3 or more.
					if (zeroEntered || hourValue > 2)
					{
						ZeroEntered = false;
						ret = ButtonKind.Tertiary;
					}
					typed = true;
				}
				else if (e.KeyChar == 8 && Editable)
				{
					ZeroEntered = false;
					if (!TwentyFourHour)
					{
						hourValue = displayHour;
					}
					if (hourValue > 10)
					{
						hourValue /= 10;
						typed = true;
					}
					else
					{
						Editable = false;
						hourValue = state.hour;
					}
				}
				else
				{
					consumed = false;
					ret = ButtonKind.Primary;
				}
				if (typed && !TwentyFourHour && PmEnabled && hourValue < 12)
				{
					hourValue += 12;
				}
				if (consumed)
				{
					UpdateDisplayHour();
				}
				return ret;
			}
		}

		/// <summary>
		/// Same flow as HourField, with a limit of 60 and no AM/PM handling.
		/// </summary>
		private class MinuteField : DateField
		{
			private int minuteValue;

			internal MinuteField(bool padded)
			{
				Padded = padded;
				Active = true;
			}

			internal override void AppendTo(StringBuilder builder)
			{
				textStart = builder.Length;
				if (!Initialized)
				{
					minuteValue = state.minute;
				}
				if (!Editable && Padded && minuteValue < 10)
				{
					builder.Append('0');
				}
				builder.Append(minuteValue);
				textLength = builder.Length - textStart;
			}

			internal override void Activate()
			{
				base.Activate();
				minuteValue = state.minute;
			}

			internal override void Commit(bool endEdit)
			{
				if (Editable)
				{
					state.minute = minuteValue;
					base.Commit(endEdit);
					minuteValue = state.minute;
				}
			}

			internal override void Increment()
			{
				if (minuteValue < 59)
				{
					minuteValue++;
				}
				else
				{
					minuteValue = 0;
				}
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override void Decrement()
			{
				if (minuteValue > 0)
				{
					minuteValue--;
				}
				else
				{
					minuteValue = 59;
				}
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override ButtonKind HandleKeyPress(KeyPressEventArgs e)
			{
				ButtonKind ret = ButtonKind.Secondary;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					int val = minuteValue * 10 + num;
					bool zeroEntered = ZeroEntered;
					if (Editable && val < 60)
					{
						minuteValue = val;
					}
					else
					{
						minuteValue = num;
						if (num == 0)
						{
							zeroEntered = false;
							ZeroEntered = true;
						}
					}
					Editable = true;
					// Moves on after a digit above 5, or after a digit that followed a leading
					// zero. For example, "4" then "5" gives 45 and moves on; "0" then "7" gives 7
					// and moves on.
					if (zeroEntered || minuteValue > 5)
					{
						ZeroEntered = false;
						ret = ButtonKind.Tertiary;
					}
				}
				else if (e.KeyChar == 8 && Editable)
				{
					ZeroEntered = false;
					// Backspace above 10 drops the last digit, so 45 becomes 4. At 10 or below it
					// reverts to the state's minute.
					if (minuteValue > 10)
					{
						minuteValue /= 10;
					}
					else
					{
						Editable = false;
						minuteValue = state.minute;
					}
				}
				else
				{
					ret = ButtonKind.Primary;
				}
				return ret;
			}
		}

		/// <summary>
		/// Same key and step rules as MinuteField, applied to seconds.
		/// </summary>
		private class SecondField : DateField
		{
			private int secondValue;

			internal SecondField(bool padded)
			{
				Padded = padded;
				Active = true;
			}

			internal override void AppendTo(StringBuilder builder)
			{
				textStart = builder.Length;
				if (!Initialized)
				{
					secondValue = state.second;
				}
				if (!Editable && Padded && secondValue < 10)
				{
					builder.Append('0');
				}
				builder.Append(secondValue);
				textLength = builder.Length - textStart;
			}

			internal override void Activate()
			{
				base.Activate();
				secondValue = state.second;
			}

			internal override void Commit(bool endEdit)
			{
				if (Editable)
				{
					state.second = secondValue;
					base.Commit(endEdit);
					secondValue = state.second;
				}
			}

			internal override void Increment()
			{
				if (secondValue < 59)
				{
					secondValue++;
				}
				else
				{
					secondValue = 0;
				}
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override void Decrement()
			{
				if (secondValue > 0)
				{
					secondValue--;
				}
				else
				{
					secondValue = 59;
				}
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override ButtonKind HandleKeyPress(KeyPressEventArgs e)
			{
				ButtonKind ret = ButtonKind.Secondary;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					int val = secondValue * 10 + num;
					bool zeroEntered = ZeroEntered;
					if (Editable && val < 60)
					{
						secondValue = val;
					}
					else
					{
						secondValue = num;
						if (num == 0)
						{
							zeroEntered = false;
							ZeroEntered = true;
						}
					}
					Editable = true;
					if (zeroEntered || secondValue > 5)
					{
						ZeroEntered = false;
						ret = ButtonKind.Tertiary;
					}
				}
				else if (e.KeyChar == 8 && Editable)
				{
					ZeroEntered = false;
					if (secondValue > 10)
					{
						secondValue /= 10;
					}
					else
					{
						Editable = false;
						secondValue = state.second;
					}
				}
				else
				{
					ret = ButtonKind.Primary;
				}
				return ret;
			}
		}

		/// <summary>
		/// Keeps its own 24-hour copy of the hour and commits it to state.hour, so switching AM and
		/// PM moves the hour by 12. A culture with no AM designator gets no text, and textLength is
		/// 0.
		/// </summary>
		private class AmPmField : DateField
		{
			private int hourValue;

			internal AmPmField(bool shortDesignator)
			{
				Pending = shortDesignator;
				Active = true;
			}

			internal override void AppendTo(StringBuilder builder)
			{
				textStart = builder.Length;
				if (!Initialized)
				{
					hourValue = state.hour;
				}
				DateTimeFormatInfo info = state.DateFormatInfo;
				if (!string.IsNullOrEmpty(info.AMDesignator))
				{
					string designator = hourValue < 12 ? info.AMDesignator : info.PMDesignator;
					if (Pending)
					{
						builder.Append(designator[0]);
					}
					else
					{
						builder.Append(designator);
					}
				}
				textLength = builder.Length - textStart;
			}

			internal override void Activate()
			{
				base.Activate();
				hourValue = state.hour;
			}

			internal override void Commit(bool endEdit)
			{
				if (Editable)
				{
					state.hour = hourValue;
					base.Commit(endEdit);
					hourValue = state.hour;
				}
			}

			internal override void Increment()
			{
				// Up and down both toggle; for example, 9 becomes 21 and 21 becomes 9.
				hourValue += hourValue < 12 ? 12 : -12;
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			internal override void Decrement()
			{
				hourValue += hourValue < 12 ? 12 : -12;
				Editable = true;
				state.isModified = true;
				Commit(true);
			}

			/// <summary>
			/// The typed key is compared, ignoring case, with the first letter of each designator.
			/// 'A' and 'P' are used when the culture has no AM designator. For example, pressing
			/// 'p' at 9:00 gives 21 and moves to the next field. Backspace reverts to the state's
			/// hour.
			/// </summary>
			internal override ButtonKind HandleKeyPress(KeyPressEventArgs e)
			{
				char AMChar = 'A';
				char PMChar = 'P';
				DateTimeFormatInfo info = state.DateFormatInfo;
				if (!string.IsNullOrEmpty(info.AMDesignator))
				{
					AMChar = info.AMDesignator[0];
					PMChar = info.PMDesignator[0];
				}
				ButtonKind ret = ButtonKind.Primary;
				if (state.CharsEqual(e.KeyChar, AMChar))
				{
					if (hourValue >= 12)
					{
						hourValue -= 12;
					}
					Editable = true;
					ret = ButtonKind.Tertiary;
				}
				else if (state.CharsEqual(e.KeyChar, PMChar))
				{
					if (hourValue < 12)
					{
						hourValue += 12;
					}
					Editable = true;
					ret = ButtonKind.Tertiary;
				}
				else if (e.KeyChar == 8 && Editable)
				{
					Editable = false;
					hourValue = state.hour;
					ret = ButtonKind.Secondary;
				}
				return ret;
			}
		}
	}
}
