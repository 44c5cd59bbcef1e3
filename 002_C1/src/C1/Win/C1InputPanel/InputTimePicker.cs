using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using Brushes.Framework;
using Util.Localization;


namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a standalone component able to display and edit the time intervals.
	/// </summary>
  /// <remarks>
  /// <para>The time picking behavior is closely related to date editing behavior. </para>
  /// Please, see the description in <seealso cref="InputDatePicker"/> class too.
  /// </remarks>
	[DefaultEvent("ValueChanged")]
  public class InputTimePicker: InputComponent
  {
    private bool _boundToTimeField;
    /// <summary>
    /// Initializes a new instance of the <see cref="InputTimePicker"/> class.
    /// </summary>
    public InputTimePicker()
    {
    }
    #region Override

    internal override void CreateElement()
    {
			XInputElement = new TimePickerEditor( this );
			XInputElement.SetElementWidth( 100 );
			((Element2)XInputElement).SetWidth( 100 );
    }

		internal override void Load( XmlNode node)
		{
			// Unlike the text box, which passes DisplayFlags.None, this passes Flag32 to both
			// LoadAttributes and SaveAttributes, so both sides treat the common attributes the
			// same way.
			LoadAttributes( node, DisplayFlags.Flag32);
			string value = InputUtil.Read( node, "value", string.Empty);
			// A missing value means null; TimeSpan.Parse throws on text it cannot parse, for
			// example "1:2:3:4:5".
			if( value.Length > 0)
				Value = TimeSpan.Parse( value);
			else
				ResetValue();
			Format = InputUtil.Read( node, "format", string.Empty);
			ShowSpinButtons = InputUtil.Read( node, "showSpinButtons", true);
			// 500 and 150 match the DefaultValue attributes and the defaults that Save omits.
			SpinButtonPressDelay = InputUtil.Read( node, "spinButtonPressDelay", 500);
			SpinButtonPressInterval = InputUtil.Read( node, "spinButtonPressInterval", 150);
			ReadOnly = InputUtil.Read( node, "readOnly", false);
			value = InputUtil.Read( node, "textAlign", string.Empty);
			if( value.Length > 0)
				TextAlign = (System.Windows.Forms.HorizontalAlignment)System.Enum.Parse(typeof(System.Windows.Forms.HorizontalAlignment), value);
			else
				TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		
		}

		internal override void Save( System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement( "timePicker");
			SaveAttributes( writer, DisplayFlags.Flag32);
			// A null value is not written at all, so the next Load takes the ResetValue branch.
			if( ShouldSerializeValue())
				writer.WriteAttributeString( "value", Value.ToString());
			InputUtil.Write( writer, "format", Format, string.Empty);
			InputUtil.Write( writer, "showSpinButtons", ShowSpinButtons, true);
			InputUtil.Write( writer, "spinButtonPressDelay", SpinButtonPressDelay, 500);
			InputUtil.Write( writer, "spinButtonPressInterval", SpinButtonPressInterval, 150);
			InputUtil.Write( writer, "readOnly", ReadOnly, false);
			if( TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString( "textAlign", TextAlign.ToString());
			writer.WriteEndElement();
		}
    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets the currently selected time.
    /// </summary>
    /// <value>The value selected in the control.</value>
    [
    LocalizedDescription( "InputTimePicker.Value", "The time value assigned to the component."),
    Bindable( true),
    RefreshProperties(RefreshProperties.Repaint),
    LocalizedCategory( "Data")
    ]
    public TimeSpan Value
    {
      get
      {
        return XInputTimePicker.TimeOfDayValue;
      }
      set
      {
				// The TimeSpan is added to DateTime.MinValue, so 01:30:00 becomes 0001-01-01
				// 01:30:00. A span that is negative or 10000 days or longer falls outside
				// DateTime's range, and Add throws.
				DateTime time = DateTime.MinValue;
				XInputTimePicker.DateValue = time.Add( value);
      }
    }

    /// <summary>
    /// Indicates whether the Value property should be serialized.
    /// </summary>
    protected bool ShouldSerializeValue()
    {
        // Serialization depends on the null flag, not on the time, so a zero time that is not null
        // is still saved.
        return !ValueIsNull;
		}

    /// <summary>
    /// Resets the value.
    /// </summary>
    protected void ResetValue()
    {
        ValueIsNull = true;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the selected value is null.
    /// This is a design-time property primarily.
    /// </summary>
    /// <value>
    /// True if the currently selected value is null; otherwise, false. Default is true.
    /// </value>
    [
    LocalizedCategory("Data"),
    RefreshProperties(RefreshProperties.Repaint),
    DefaultValue( true),
    DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),
    LocalizedDescription( "InputTimePicker.ValueIsNull", "Indicates whether the selected time is null.")
    ]
    public bool ValueIsNull
    {
        get
        {
            return XInputTimePicker.IsNull;
        }
        set
        {
            XInputTimePicker.ApplyValue(value);
        }
    }

    /// <summary>
    /// Indicates whether the value passed to <see cref="BoundValue"/> property 
    /// will be treated as TimeSpan or DateTime value.
    /// </summary>
    /// <value>
    /// <para>True if BoundValue should pass the TimeSpan value</para>
    /// <para>False if it should pass DateTime.</para>
    /// </value>
		[
	  LocalizedDescription( "InputTimePicker.BoundToTimeField", "Indicates whether the BoundValue property should return a TimeSpan value instead of DateTime."),
    LocalizedCategory("Data"),
    DefaultValue( false)
]
    public bool BoundToTimeField
    {
      get
      {
        return _boundToTimeField;
      }
      set
      {
        _boundToTimeField = value;
      }
    }

		/// <summary>
    /// Uses the BoundValue property to bind the component to a data field. 
    /// </summary>
    /// <value>
    /// Object of <b>DateTime</b> type or DBNull.
    /// <para>If the date is null (empty), returns DBNull.Value</para>
    /// <para>Otherwise</para>
    /// <para>Use the BoundToTimeField property to specify whether the TimeSpan from selected date or whole date will be returned.</para>
    /// </value>
    public override object BoundValue
    {
      get
      {
          // The null check comes first, so a null picker always yields DBNull.Value whatever
          // BoundToTimeField says.
          if ( ValueIsNull )
              return DBNull.Value;
          if ( _boundToTimeField )
              return XInputTimePicker.TimeOfDayValue;
          return XInputTimePicker.DateValue;
      }
      set
      {
        // Null is treated as DBNull, so both clear the value the same way.
        if ( value == null ) value = DBNull.Value;
        // Setting a value equal to the current bound value is skipped. A TimeSpan is never equal
        // to a DateTime, though, so assigning the other type always updates.
        if ( !object.Equals( BoundValue, value ))
        {
          // The type checks run in this order: TimeSpan, then DateTime, then DBNull, then
          // IConvertible. A string therefore reaches the IConvertible branch and is parsed with
          // TimeFormat.
          if ( value is TimeSpan ) 
          {
            DateTime time = DateTime.MinValue;
			      XInputTimePicker.DateValue = time.Add( ( TimeSpan ) value );
          }
          else if ( value is DateTime) XInputTimePicker.DateValue = ( DateTime ) value;
              else if ( value is DBNull) ValueIsNull = true;
                else if ( value is IConvertible ) 
                {
                  // An IConvertible that cannot become a DateTime, such as an int, throws here
                  // instead of clearing the value.
                  XInputTimePicker.DateValue = ((IConvertible)value).ToDateTime( TimeFormat );
                }
                else ValueIsNull = true;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating how TimeSpan instance is formatted and parsed.
    /// </summary>
    [
    DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
    Browsable( false )
    ]
    public DateTimeFormatInfo TimeFormat
    {
      get
      {
        return XInputTimePicker.FormatInfo;
      }
    }

    /// <summary>
    /// Gets or sets a format string.
    /// </summary>
    /// <value>String value to specify the format or string.Empty to remove the time string from the text of the component.</value>
    [
    DefaultValue(""),
    LocalizedDescription("InputTimePicker.Format", "The custom time format string."),
    Localizable(true),
    RefreshProperties(RefreshProperties.Repaint),
    LocalizedCategory("Format")
    ]
    public string Format
    {
      get
      {
        return XInputTimePicker.Format;
      }
      set
      {
        XInputTimePicker.Format = value;
      }
    }

    /// <summary>
    /// Sets the standard time format.
    /// </summary>
    [
    RefreshProperties(RefreshProperties.Repaint),
    LocalizedDescription("InputTimePicker.StandardFormat", "Sets the standard time format."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    LocalizedCategory("Format")
    ]
    public InputTimeFormat StandardFormat
    {
      get
      {
        // An empty format counts as ShortTime, the same as "t"; any other string, including a
        // lowercase or padded form, reports Custom.
        switch ( Format )
        {
          case "":
          case "t":
            return InputTimeFormat.ShortTime;
          case "T":
            return InputTimeFormat.LongTime;
          default: return InputTimeFormat.Custom;
        }
      }
      set
      {
        switch ( value )
        {
          case InputTimeFormat.ShortTime:
            // If the format is already "t", it is left as is; otherwise ShortTime is stored as an
            // empty format, which also reads back as ShortTime.
            if ( Format != "t")
            {
              Format = string.Empty;
            }
            break;
          case InputTimeFormat.LongTime:
            Format = "T";
            break;
          default:
            // Custom and any other value are ignored, so the existing format is kept.
            return;
        }
      }
    }

     /// <summary>
     /// Indicates whether the StandardFormat property should be serialized.
     /// </summary>
    protected bool ShouldSerializeStandardFormat()
    {
          // StandardFormat is only a view of Format, so it is never serialized on its own; Format
          // carries the value.
          return false;
    }

    /// <summary>
    /// The formatted time representation on the text box UI.
    /// </summary>
    /// <value>
    /// Any standard or custom format string according to the input value.
    /// </value>
    [
    DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),
    Bindable( false),
    Browsable(false),
		Localizable(false)
    ]
    public override string Text
    {
      get
      {
        return XInputTimePicker.EditTextBox.Text;
      }
      set
      {
        // A null text is treated as empty, which clears the value.
        if ( value == null ) value = string.Empty;
        if ( Text != value )
        {
          DateTime result;
          // Empty or unparseable text sets the value to null instead of throwing.
          // NoCurrentDateDefault means text that holds only a time is given the 0001-01-01 date,
          // not today's.
          if ( ( value.Length > 0 ) && 
            DateTime.TryParse( value, TimeFormat,
                      DateTimeStyles.NoCurrentDateDefault, out result ))
          {
            XInputTimePicker.DateValue = result;
          }
          else ValueIsNull = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the InputTimePicker should display
    /// with up-down buttons.
    /// </summary>
    /// <value>
    /// True if the InputTimePicker should display with up-down buttons; otherwise, false.
    /// </value>
    [
      LocalizedCategory("Appearance"),
      LocalizedDescription( "InputTimePicker.ShowSpinButtons", "Indicates whether the spin buttons should appear in the InputTimePicker."),
      DefaultValue( true)
    ]
    public bool ShowSpinButtons
		{
			get
			{
				return XInputTimePicker.SpinVisible;
			}
			set
			{
				XInputTimePicker.SpinVisible = value;
			}
		}

    /// <summary>
    /// Gets or sets the time in milliseconds before the up or down button starts firing click events.
    /// </summary>
    /// <value>
    /// The number of milliseconds to wait before the up or down button starts firing click events.
    /// Default is 500.
    /// </value>
    /// <remarks>
    /// Specifying any normal Click event handlers for the <see cref="InputTimePicker"/>
    /// will keep the up/down buttons from firing click events at the interval
    /// specified by the <see cref="SpinButtonPressInterval"/> property. To specify handlers
    /// called when the <see cref="InputTimePicker"/> increments or decrements the time, just
    /// use the event handlers for the <see cref="InputTimePicker.SpinButtonClick"/> event;
    /// normally performed UI actions will be canceled within such event handlers.
    /// </remarks>
    [
    LocalizedCategory("Behavior"),
    LocalizedDescription( "InputTimePicker.SpinButtonPressDelay", "The interval before the spin buttons start firing click events, in milliseconds."),
    DefaultValue( 500)
    ]
    public int SpinButtonPressDelay
		{
      get
      {
        return XInputTimePicker.SpinDelay;
      }
      set
      {
        XInputTimePicker.SpinDelay = value;
      }
    }

		/// <summary>
		/// Gets or sets the time interval at which the up and down buttons
    /// raise click events.
    /// </summary>
    /// <value>
    /// The time interval, in msec.
    /// Default value is 150.
    /// </value>
    /// <remarks>
    /// Specifying any normal Click event handlers for the <see cref="InputTimePicker"/>
    /// will keep the up/down buttons from firing click events at the interval
    /// specified by the <see cref="SpinButtonPressInterval"/> property. To specify handlers
    /// called when the spin buttons increment or decrement the time, just
    /// use the event handlers for the <see cref="SpinButtonClick"/> event;
    /// normally performed UI actions will be canceled within such event handlers.
    /// </remarks>
		[
    LocalizedDescription( "InputTimePicker.SpinButtonPressInterval", "The interval between clicks when the spin buttons are kept pressed, in milliseconds."),
    LocalizedCategory("Behavior"),
    DefaultValue( 150)
    ]
    public int SpinButtonPressInterval
		{
      get
      {
        return XInputTimePicker.SpinInterval;
      }
      set
      {
        XInputTimePicker.SpinInterval = value;
      }
    }

		/// <summary>
		/// Gets or sets a value indicating whether the contents of the component can be changed.
     /// </summary>
     /// <value>
     /// Set to true to make the InputTimePicker read-only; otherwise, false. The default is False.
     /// </value>
    [
      LocalizedCategory("Behavior"),
      DefaultValue( false),
      LocalizedDescription( "InputTimePicker.ReadOnly", "Indicates whether the contents of the component can be changed.")
    ]
    public bool ReadOnly
		{
			get
			{
				return XInputElement.IsReadOnly();
			}
			set
			{
				if( XInputElement.IsReadOnly() != value)
				{
					XInputElement.SetReadOnly( value);
					UpdateReadOnly();
				}
			}
		}
		/// <summary>
		/// Gets or sets the alignment of text in the control.
		/// </summary>
		/// <value>
		/// One of the <see cref="HorizontalAlignment"/> values.
		/// Default value is <b>Left</b>.
		/// Any calculated alignment (Near) in the <b>Left-Right</b> orientation returned as the 
		/// <b>Left</b> and in <b>Right-Left</b> orientation one returned as the <b>Right</b>.
		/// </value>
		[
			LocalizedCategory("Appearance"),
			LocalizedDescription( "InputTimePicker.TextAlign", "Gets or sets how text is aligned in the InputTimePicker."),
			DefaultValue( System.Windows.Forms.HorizontalAlignment.Left),
			Localizable( true)
		]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return XInputTimePicker.TextAlignment;
			}
			set
			{
				XInputTimePicker.TextAlignment = value;
			}
		}

    /// <summary>
    /// Gets or sets the shortcut menu for the component.
    /// </summary>
    /// <value>
    /// The <see cref="ContextMenu"/> associated with the component. The default is null.
		/// </value>
		[
		EditorBrowsable( EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable( false)
    ]
    public ContextMenu ContextMenu
    {
			get
			{
				return XInputTimePicker.EditTextBox.ContextMenu;
			}
			set
			{
				XInputTimePicker.EditTextBox.ContextMenu = value;
			}
    }

		/// <summary>
		/// Gets the inner TextBox instance.
		/// </summary>
		/// <value>
		/// The TextBox control embedded into the <see cref="InputTimePicker"/>.
		/// </value>
		[
		EditorBrowsable( EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable( false)
		]
		public TextBox TextBox
		{
			get
			{
				return XInputTimePicker.EditTextBox;
			}
		}
		#endregion
		#region Method
		internal override void RaiseTextChanged()
		{
			// This guard, and the IsDisposed guards on the Raise methods below, stop events from
			// firing on a disposed component.
			if (!IsDisposed)
				OnTextChanged( EventArgs.Empty );
		}
		#endregion
		#region ValueChanged event

    /// <summary>
    /// Event raised whenever the value of the InputTimePicker has been changed.
    /// </summary>
    [
      LocalizedDescription( "InputTimePicker.ValueChanged", "Fires when the Value property changes."),
      LocalizedCategory("Action")
    ]
    public event EventHandler ValueChanged;

    /// <summary>
    /// Raises the <see cref="ValueChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnValueChanged(EventArgs e)
    {
      if ( ValueChanged != null ) ValueChanged(this, e);
    }

    /// <summary>
    /// Calls the OnValueChanged virtual procedure
    /// </summary>
    internal void RaiseValueChanged()
    {
      if ( !IsDisposed )
      {
        // ValueChanged is raised before the bound-value notification, so handlers see the new
        // Value before any data binding update.
        OnValueChanged( EventArgs.Empty );
        RaiseBoundValueChanged( EventArgs.Empty );
      }
    }
		#endregion
    #region PrepareTimeFormat event

    /// <summary>
    /// Fires when the <see cref="InputTimePicker.TimeFormat"/> property is recreated.	
		/// </summary>
		/// <remarks>
		/// <para>
		/// You have the chance to modify it.
		/// </para>
		/// <b>Exceptions</b>
		/// <para>
		/// Be as stable as possible in the handlers of this event.
		/// Remember that <see cref="InputTimePicker.Text"/> property
		/// parsing, for example, will occur with a culture different from one set to 
    /// <see cref="InputTimePicker.Culture"/> property. It can cause incorrect
    /// getting of a date-time value from the component.
    /// </para>
    /// <para>
    /// Also if you change the <see cref="InputTimePicker.TimeFormat"/> property,
    /// dependent properties like <see cref="InputTimePicker.Value"/> 
    /// can become incorrect.
    /// </para>
		/// </remarks>
    [
      LocalizedCategory("Format"),
      LocalizedDescription( "InputTimePicker.PrepareTimeFormat", "Fires when the TimeFormat property is recreated.")
    ]
    public event PrepareDateTimeFormatEventHandler PrepareTimeFormat;

    /// <summary>
    /// Raises the <see cref="PrepareTimeFormat"/> event.
    /// </summary>
    /// <param name="e">The <see cref="PrepareDateTimeFormatEventArgs"/> instance containing the event data.</param>
    protected virtual void OnPrepareTimeFormat(PrepareDateTimeFormatEventArgs e)
    {
      if ( PrepareTimeFormat != null )
        PrepareTimeFormat(this, e);
    }
    /// <summary>
    /// Raises the <see cref="OnPrepareTimeFormat"/> virtual procedure.
    /// </summary>
		internal void RaisePrepareTimeFormat()
    {
      if ( !IsDisposed )
      {
        // The args wrap the live TimeFormat object, so handlers change it in place; see the
        // remarks on this event.
        OnPrepareTimeFormat( new PrepareDateTimeFormatEventArgs( TimeFormat) );
      }
    }
    #endregion
    #region FormatChanged event

    /// <summary>
    ///  Fires when the <see cref="InputTimePicker.Format"/> property changes.
    /// </summary>
    [
      LocalizedCategory("Property Changed"),
      LocalizedDescription( "InputTimePicker.FormatChanged", "Fires when the Format property changes.")
    ]
    public event EventHandler FormatChanged;

    /// <summary>
    /// Raises the <see cref="FormatChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnFormatChanged(EventArgs e)
    {
      if ( FormatChanged != null )
        FormatChanged(this, e);
    }
    /// <summary>
    /// Raises the <see cref="OnFormatChanged"/> event.
    /// </summary>
		internal void RaiseFormatChanged()
    {
      if ( !IsDisposed )
      {
        OnFormatChanged( EventArgs.Empty );
      }
    }
		#endregion
    #region SpinButtonClick event

    /// <summary>
    /// Event raised when the spin buttons in the component are clicked, before processing 
    /// performed by the control in response to the button click. 
    /// </summary>
    /// <remarks>
		/// This event will be normally raised twice during the <see cref="SpinButtonPressDelay"/>,
    /// and with the <see cref="SpinButtonPressInterval"/> while the buttons are pressed.
    /// </remarks>
    [
    LocalizedDescription( "InputTimePicker.SpinButtonClick", "Fires when the up/down buttons are clicked, before their built-in processing."),
    LocalizedCategory("Behavior")
    ]
    public event SpinButtonClickEventHandler SpinButtonClick;

    /// <summary>
    /// Raises the <see cref="SpinButtonClick"/> event.
    /// <seealso cref="InputTimePicker.SpinButtonClick"/>.
    /// </summary>
    protected virtual void OnSpinButtonClick(SpinButtonClickEventArgs e)
    {
      if ( SpinButtonClick != null )
        SpinButtonClick(this, e);
    }
    /// <summary>
    /// Called when the spin buttons are clicked.
    /// </summary>
		internal void RaiseSpinButtonClick(SpinButtonClickEventArgs e)
    {
      if ( !IsDisposed )
      {
        OnSpinButtonClick( e );
      }
    }


    #endregion
		#region Methods
		/// <summary>
    /// Generates click event for up button of TimePicker object.
    /// </summary>
    public void UpButton()
    {
      // These do nothing when InputUtil.CanClick refuses the click.
      if ( InputUtil.CanClick( this ))
        XInputTimePicker.SpinUp();
    }

    /// <summary>
    /// Generates click event for down button of TimePicker object.
    /// </summary>
    public void DownButton()
    {
      if ( InputUtil.CanClick( this ))
        XInputTimePicker.SpinDown();
    }
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputTimePicker;
		}

		#endregion
		#region Properties
		protected override int DefaultElementWidth
		{
			get
			{
				return 100;
			}
		}
		protected override int DefaultWidth
		{
			get
			{
				return 100;
			}
		}
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get
			{
				return InputContentAlignment.Near;
			}
		}
		internal override Control ContainedControl
		{
			get
			{
				return TextBox;
			}
		}
		internal override void UpdateReadOnly()
		{
			// IsReadOnly is applied rather than the ReadOnly flag alone, so the inner text box
			// follows the component's effective read-only state.
			XInputTimePicker.EditTextBox.ReadOnly = IsReadOnly;
		}
		#endregion
    internal TimePickerEditor XInputTimePicker
    {
      get
      {
        // The cast holds because CreateElement always assigns an XInputTimePicker.
        return ( TimePickerEditor ) XInputElement;
      }
    }
  }
}
