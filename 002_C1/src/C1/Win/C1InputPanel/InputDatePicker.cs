using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
using Brushes.Framework;
using Util.Localization;


namespace C1.Win.C1InputPanel
{
	[DefaultEvent("ValueChanged")]
	public class InputDatePicker : C1.Win.C1InputPanel.InputDropDown
	{
		#region ** fields
		private EventHandler _onValueChanged;
		private PrepareDateTimeFormatEventHandler _onPrepareDateFormat;
		private EventHandler _onFormatChanged;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the InputDatePicker class.
		/// </summary>
		public InputDatePicker()
		{
		}
		#endregion

		#region ** implementation
		internal override void CreateElement()
		{
			// The element must be an InputDatePickerElement, because XInputDatePicker casts to
			// that type. The widths of 100 match DefaultElementWidth and DefaultWidth.
			XInputElement = new DatePickerCore(this);
			XInputElement.SetElementWidth(100);
			((Element2)XInputElement).SetWidth(100);
		}

		internal override void Load(XmlNode node)
		{
			LoadAttributes(node, DisplayFlags.Flag32);
			// read main props
			string val;
			val = InputUtil.Read(node, "value", string.Empty);
			if (val.Length > 0)
			{
				// Save writes the date with the invariant culture, and it is parsed back the same
				// way. That keeps files portable between machines with different regional
				// settings. A malformed attribute throws here.
				this.Value = DateTime.Parse(val, CultureInfo.InvariantCulture);
			}
			else
			{
				// A missing or empty "value" means no date was saved, so the value goes back to
				// null rather than keeping the previous date.
				this.ResetValue();
			}
			this.Format = InputUtil.Read(node, "format", string.Empty);
			this.ShowToday = InputUtil.Read(node, "showToday", true);
			this.ReadOnly = InputUtil.Read(node, "readOnly", false);
			// Save leaves textAlign out when it is Left, so a missing attribute has to restore
			// Left. Otherwise a reused instance would keep its old alignment.
			val = InputUtil.Read(node, "textAlign", string.Empty);
			if (val.Length > 0)
				this.TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), val);
			else
				this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("datePicker");
			SaveAttributes(writer, DisplayFlags.Flag32);
			// A null date writes no "value" attribute. Load reads that absence as null.
			if (ShouldSerializeValue())
			{
				writer.WriteAttributeString("value", this.Value.ToString(CultureInfo.InvariantCulture));
			}
			// Each attribute is left out when it holds its default. The defaults here must match
			// the ones Load falls back to.
			InputUtil.Write(writer, "format", Format, string.Empty);
			InputUtil.Write(writer, "showToday", ShowToday, true);
			InputUtil.Write(writer, "readOnly", ReadOnly, false);
			if (TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", TextAlign.ToString());
			writer.WriteEndElement();
		}
		#endregion

		#region ** Value

		/// <summary>
		/// Gets or sets the date value assigned to the component.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("InputDatePicker.Value", "The date value assigned to the component.")]
		[Bindable(true)]
		[LocalizedCategory("Data")]
		public DateTime Value
		{
			get
			{
				return XInputDatePicker.GetFullValue();
			}
			set
			{
				XInputDatePicker.SetDate(value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="Value"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="Value"/> property has been modified; otherwise, false.</returns>
		protected bool ShouldSerializeValue()
		{
			// Only a non-null date is persisted. Null is the default, as the DefaultValue(true) on
			// ValueIsNull shows.
			return !this.ValueIsNull;
		}

		/// <summary>
		/// Resets the <see cref="Value"/> property to its default value.
		/// </summary>
		protected void ResetValue()
		{
			this.ValueIsNull = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the selected date is null.
		/// </summary>
		[LocalizedDescription("InputDatePicker.ValueIsNull", "Indicates whether the selected date is null.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("Data")]
		public bool ValueIsNull
		{
			get
			{
				return XInputDatePicker.HasNoDate();
			}
			set
			{
				XInputDatePicker.CommitDate(value);
			}
		}

		/// <summary>
		/// Gets or sets the value assigned to the component.
		/// </summary>
		public override object BoundValue
		{
			get
			{
				// A null date is reported as DBNull so that data sources store a database null
				// rather than DateTime.MinValue.
				if (this.ValueIsNull)
					return DBNull.Value;
				return this.Value;
			}
			set
			{
				// The binding layer may send null or DBNull. Both mean an empty date.
				if (value == null)
					value = DBNull.Value;

				// null is turned into DBNull first so that an unbound null and a DBNull compare
				// equal and nothing is reassigned. When the incoming value equals the current one,
				// the date is left alone and no change event is raised.
				if (!object.Equals(this.BoundValue, value))
				{
					// A DateTime is taken as is, but other convertible values such as strings are
					// parsed with DateFormat, so the text must follow the control's current
					// culture and format. A value that cannot be parsed throws here.
					if (value is DateTime)
						this.Value = (DateTime)value;
					else if (value is DBNull)
						this.ValueIsNull = true;
					else if (value is IConvertible)
						this.Value = Convert.ToDateTime(value, this.DateFormat);
					else
						this.ValueIsNull = true;
				}
			}
		}
		#endregion

		#region ** Format

		/// <summary>
		/// Gets the instance of the <see cref="DateTimeFormatInfo"/> class applying to the content of the component.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DateTimeFormatInfo DateFormat
		{
			get
			{
				return XInputDatePicker.GetDateFormatInfo();
			}
		}
		/// <summary>
		/// Gets or sets the custom date format.
		/// </summary>
		/// Date/time format can be localized. See CultureInfo and DateTimeFormatInfo
		/// for more information on localizing .NET apps.
		[LocalizedCategory("Format")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[LocalizedDescription("InputDatePicker.Format", "The custom date format string.")]
		public string Format
		{
			get
			{
				return XInputDatePicker.GetFormat();
			}
			set 
			{
				XInputDatePicker.SetFormat(value);
			}
		}

		/// <summary>
		/// Sets the standard date format.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("InputDatePicker.StandardFormat", "Sets the standard date format.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("Format")]
		public InputDateFormat StandardFormat
		{
			get
			{
				string format = this.Format;
				// Empty and "d" both map to ShortDate. Setting ShortDate while Format is "d"
				// therefore changes nothing, and "d" is kept.
				if (format.Length == 0 || format == "d")
				{
					return InputDateFormat.ShortDate;
				}
				else if (format == "D")
				{
					return InputDateFormat.LongDate;
				}
				else if (format == "m" || format == "M")
				{
					return InputDateFormat.MonthDay;
				}
				else if (format == "y" || format == "Y")
				{
					return InputDateFormat.YearMonth;
				}
				return InputDateFormat.Custom;
			}
			set
			{
				if (value != this.StandardFormat)
				{
					// Custom has no case, so choosing it leaves Format unchanged. A custom pattern
					// has to be set through Format.
					switch (value)
					{
						case InputDateFormat.ShortDate:
							this.Format = string.Empty;
							break;
						case InputDateFormat.LongDate:
							this.Format = "D";
							break;
						case InputDateFormat.MonthDay:
							this.Format = "m";
							break;
						case InputDateFormat.YearMonth:
							this.Format = "y";
							break;
					}
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="StandardFormat"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="StandardFormat"/> property has been modified; otherwise, false.</returns>
		protected bool ShouldSerializeStandardFormat()
		{
			// Format already stores this choice, so storing StandardFormat too would duplicate it.
			return false;
		}
		#endregion

		#region ** Text

		/// <summary>
		/// Gets a text displayed in the component.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Localizable(false)]
		[Bindable(false)]
		public override string Text
		{
			get
			{
				return this.XInputDatePicker.GetTextBox().Text;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				// Text is only written back when it differs, so assigning the displayed text again
				// does not re-parse it.
				if (this.Text != value)
				{
					DateTime date;
					// NoCurrentDateDefault makes a time-only string fall back to 0001-01-01 rather
					// than today's date. Empty or unparsable text clears the value rather than
					// throwing.
					if (value.Length > 0 && DateTime.TryParse(
						value, this.DateFormat, DateTimeStyles.NoCurrentDateDefault, out date))
					{
						this.Value = date;
					}
					else
					{
						this.ValueIsNull = true;
					}
				}
			}
		}
		#endregion

		#region ** ShowToday

		/// <summary>
		/// Gets or sets the value indicating whether the today date 
		/// is displayed at the bottom of the Calendar.
		/// </summary>
		[LocalizedDescription("InputDatePicker.ShowToday", "Indicates whether the today date is displayed at the bottom of the Calendar.")]
		[DefaultValue(true)]
		[LocalizedCategory("Appearance")]
		public bool ShowToday
		{
			get
			{
				return XInputDatePicker.GetAcceptsInput();
			}
			set 
			{
				XInputDatePicker.SetAcceptsInput(value);
			}
		}
		#endregion

		#region ** ReadOnly

		/// <summary>
		/// Gets or sets a value that indicates whether the contents of the component can be changed.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("InputDatePicker.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		public bool ReadOnly
		{
			get
			{
				return this.XInputElement.IsReadOnly();
			}
			set
			{
				// The element and the text box are only touched when the flag really changes.
				if (this.XInputElement.IsReadOnly() != value)
				{
					this.XInputElement.SetReadOnly(value);
					this.UpdateReadOnly();
				}
			}
		}
		#endregion

		#region ** TextAlign

		/// <summary>
		/// Gets or sets how text is aligned in the InputDatePicker.
		/// </summary>
		[Localizable(true)]
		[LocalizedDescription("InputDatePicker.TextAlign", "Gets or sets how text is aligned in the InputDatePicker.")]
		[DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
		[LocalizedCategory("Appearance")]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return XInputDatePicker.GetAlignment();
			}
			set
			{
				XInputDatePicker.SetAlignment(value);
			}
		}
		#endregion

		#region ** Control

		/// <summary>
		/// Gets or sets a <see cref="ContextMenu"/> for the component.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ContextMenu ContextMenu
		{
			get
			{
				return XInputDatePicker.GetTextBox().ContextMenu;
			}
			set
			{
				XInputDatePicker.GetTextBox().ContextMenu = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="TextBox"/> embedded into the component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TextBox TextBox
		{
			get
			{
				return this.XInputDatePicker.GetTextBox();
			}
		}
		#endregion

		#region ** overrides: OnTextChanged
		internal override void RaiseTextChanged()
		{
			if (!IsDisposed)
				OnTextChanged(EventArgs.Empty);
		}
		#endregion

		#region ** Events

		#region ** ValueChanged

		/// <summary>
		/// Occurs when the <see cref="Value"/> property changes.
		/// </summary>
		[LocalizedDescription("InputDatePicker.ValueChanged", "Fires when the Value property changes.")]
		[LocalizedCategory("Action")]
		public event EventHandler ValueChanged
		{
			add { _onValueChanged = (EventHandler)EventHandler.Combine(_onValueChanged, value); }
			remove { _onValueChanged = (EventHandler)EventHandler.Remove(_onValueChanged, value); }
		}
		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (_onValueChanged != null) _onValueChanged(this, e);
		}

		internal void RaiseValueChanged()
		{
			// Events are suppressed after disposal so that handlers never see a disposed control.
			if (IsDisposed)
				return;
			// ValueChanged fires before the binding is told, so handlers see the new value before
			// the bound source is updated.
			OnValueChanged(EventArgs.Empty);
			RaiseBoundValueChanged(EventArgs.Empty);
		}
		#endregion

		#region ** PrepareDateFormat
		/// <summary>
		/// Occurs when the <see cref="DateFormat"/> property is recreated.
		/// </summary>
		[LocalizedDescription("InputDatePicker.PrepareDateFormat", "Fires when the DateFormat property is recreated.")]
		[LocalizedCategory("Format")]
		public event PrepareDateTimeFormatEventHandler PrepareDateFormat
		{
			add { _onPrepareDateFormat = (PrepareDateTimeFormatEventHandler)Delegate.Combine(_onPrepareDateFormat, value); }
			remove { _onPrepareDateFormat = (PrepareDateTimeFormatEventHandler)Delegate.Remove(_onPrepareDateFormat, value); }
		}
		/// <summary>
		/// Raises the <see cref="PrepareDateFormat"/> event.
		/// </summary>
		protected virtual void OnPrepareDateFormat(PrepareDateTimeFormatEventArgs e)
		{
			if (_onPrepareDateFormat != null) _onPrepareDateFormat(this, e);
		}

		internal void RaisePrepareDateFormat()
		{
			if (IsDisposed)
				return;
			// The live DateFormat instance is passed along, so handlers can change its patterns in
			// place.
			OnPrepareDateFormat(new PrepareDateTimeFormatEventArgs(DateFormat));
		}
		#endregion

		#region ** FormatChanged
		/// <summary>
		/// Occurs when the <see cref="Format"/> property changes.
		/// </summary>
		[LocalizedCategory("Property Changed")]
		[LocalizedDescription("InputDatePicker.FormatChanged", "Fires when the Format property changes.")]
		public event EventHandler FormatChanged
		{
			add { _onFormatChanged = (EventHandler)Delegate.Combine(_onFormatChanged, value); }
			remove { _onFormatChanged = (EventHandler)Delegate.Remove(_onFormatChanged, value); }
		}
		/// <summary>
		/// Raises the <see cref="FormatChanged"/> event.
		/// </summary>
		protected virtual void OnFormatChanged(EventArgs e)
		{
			if (_onFormatChanged != null) _onFormatChanged(this, e);
		}

		internal void RaiseFormatChanged()
		{
			if (IsDisposed)
				return;
			OnFormatChanged(EventArgs.Empty);
		}
		#endregion

		#endregion

		#region ** internal properties
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputDatePicker;
		}
		protected override int DefaultElementWidth
		{
			get
			{
				return 100;
			}
		}
		protected override int DefaultWidth
		{
			get { return 100; }
		}
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Near; }
		}
		internal override System.Windows.Forms.Control ContainedControl
		{
			get { return TextBox; }
		}
		#endregion

		#region ** internal methods
		internal override void UpdateReadOnly()
		{
			// The text box follows IsReadOnly rather than the ReadOnly property itself, so the
			// effective state is applied.
			XInputDatePicker.GetTextBox().ReadOnly = this.IsReadOnly;
		}
		#endregion //** internal methods

		#region ** private
		internal DatePickerCore XInputDatePicker
		{
			get
			{
				// This cast relies on CreateElement having created an InputDatePickerElement.
				return (DatePickerCore)this.XInputElement;
			}
		}
		#endregion
	}
}
