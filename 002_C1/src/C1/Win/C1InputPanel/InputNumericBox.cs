using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using Util.Localization;
using C1.Win.C1InputPanel.Design;

namespace C1.Win.C1InputPanel {
	/// <summary>
	/// Provides the user interface that allows the user to enter and modify a
	/// numeric (Integer, Long, Single, Double or Decimal type) value.
	/// </summary>
	[
	DefaultEvent("ValueChanged"),
	]
	public class InputNumericBox : InputComponent {
		/// <summary>
		/// Initializes a new instance of the <see cref="InputNumericBox"/> class.
		/// </summary>
		public InputNumericBox() {}

		internal override void CreateElement() {
			// The host element backs every property of this class through NumericInputElement.
			XInputElement = new NumericBoxEditor( this);
			// The preferred and actual widths both start at 100, matching DefaultElementWidth.
			XInputElement.SetElementWidth( 100);
			XInputElement.SetWidth( 100);
		}

		internal override void Load( XmlNode node) {
			LoadAttributes( node, DisplayFlags.Flag32);
			
			// An empty or missing attribute resets the property to its default. The defaults here
			// (0, 100, 1, Left, 500, 150) match the conditions under which Save leaves an
			// attribute out.
			string s = InputUtil.Read( node, "minimum", string.Empty);
			if ( s.Length > 0) {
				// Invariant culture matches Save, so "1.5" reads back correctly whatever the
				// user's decimal separator is.
				Minimum = decimal.Parse( s, CultureInfo.InvariantCulture);
			}
			else {
				ResetMinimum();
			}
			// Minimum and Maximum are loaded before Value, so the value is checked against the
			// stored bounds rather than the previous ones.
			s = InputUtil.Read( node, "maximum", string.Empty);
			if ( s.Length > 0) {
				Maximum = decimal.Parse( s, CultureInfo.InvariantCulture);
			}
			else {
				ResetMaximum();
			}
			// Value is read after both bounds are set. Moving this read earlier would check it
			// against stale limits.
			s = InputUtil.Read( node, "value", string.Empty);
			if ( s.Length > 0) {
				Value = decimal.Parse( s, CultureInfo.InvariantCulture);
			}
			else {
				ResetValue();
			}
			s = InputUtil.Read( node, "increment", string.Empty);
			if ( s.Length > 0) {
				Increment = decimal.Parse( s, CultureInfo.InvariantCulture);
			}
			else {
				ResetIncrement();
			}
			// Format is assigned directly. StandardFormat is never saved and is derived from this
			// string.
			Format = InputUtil.Read( node, "format", string.Empty);
			DecimalPlaces = InputUtil.Read( node, "decimalPlaces", -1);
			CurrencySymbol = InputUtil.Read( node, "currencySymbol", string.Empty);
			PositivePattern = InputUtil.Read( node, "positivePattern", -1);
			NegativePattern = InputUtil.Read( node, "negativePattern", -1);
			ShowSpinButtons = InputUtil.Read( node, "showSpinButtons", true);
			SpinButtonPressDelay = InputUtil.Read( node, "spinButtonPressDelay", 500);
			SpinButtonPressInterval = InputUtil.Read( node, "spinButtonPressInterval", 150);
			ReadOnly = InputUtil.Read( node, "readOnly", false);
			s = InputUtil.Read( node, "textAlign", string.Empty);
			if ( s.Length > 0) {
				TextAlign = (HorizontalAlignment) Enum.Parse( typeof( HorizontalAlignment), s);
			}
			else {
				TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			}
			// An empty attribute restores the default message. Text without the {0}, {1} and {2}
			// placeholders is ignored by the property setter.
			s = InputUtil.Read( node, "outOfRangeErrorText", string.Empty);
			if ( s.Length > 0) {
				OutOfRangeErrorText = s;
			}
			else {
				ResetOutOfRangeErrorText();
			}
		}

		/// <summary>
		/// Each attribute is written only when it differs from the default that Load applies when
		/// the attribute is missing.
		/// </summary>
		internal override void Save( XmlWriter writer) {
			writer.WriteStartElement( "numericBox");
			SaveAttributes( writer, DisplayFlags.Flag32);
			
			if ( ShouldSerializeMinimum()) {
				// Invariant culture keeps the decimal separator a period, so Load can read the
				// file in any culture.
				writer.WriteAttributeString( "minimum", Minimum.ToString( CultureInfo.InvariantCulture));
			}
			if ( ShouldSerializeMaximum()) {
				writer.WriteAttributeString( "maximum", Maximum.ToString( CultureInfo.InvariantCulture));
			}
			if ( ShouldSerializeValue()) {
				writer.WriteAttributeString( "value", Value.ToString( CultureInfo.InvariantCulture));
			}
			if ( ShouldSerializeIncrement()) {
				writer.WriteAttributeString( "increment", Increment.ToString( CultureInfo.InvariantCulture));
			}
			InputUtil.Write( writer, "format", Format, string.Empty);
			InputUtil.Write( writer, "decimalPlaces", DecimalPlaces, -1);
			InputUtil.Write( writer, "currencySymbol", CurrencySymbol, string.Empty);
			InputUtil.Write( writer, "positivePattern", PositivePattern, -1);
			InputUtil.Write( writer, "negativePattern", NegativePattern, -1);
			InputUtil.Write( writer, "showSpinButtons", ShowSpinButtons, true);
			InputUtil.Write( writer, "spinButtonPressDelay", SpinButtonPressDelay, 500);
			InputUtil.Write( writer, "spinButtonPressInterval", SpinButtonPressInterval, 150);
			InputUtil.Write( writer, "readOnly", ReadOnly, false);
			// Left is the default that Load assumes, so it is not written.
			if ( TextAlign != System.Windows.Forms.HorizontalAlignment.Left) {
				writer.WriteAttributeString( "textAlign", TextAlign.ToString());
			}
			if ( ShouldSerializeOutOfRangeErrorText()) {
				writer.WriteAttributeString( "outOfRangeErrorText", OutOfRangeErrorText);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Gets or sets the current Decimal value in the component.
		/// </summary>
		/// <value>
		/// The Decimal value in the InputNumericBox.
		/// </value>
		[ LocalizedDescription( "InputNumericBox.Value", "The current Decimal value in the component."),
		LocalizedCategory( "Data"),
		RefreshProperties( RefreshProperties.Repaint),
		Bindable( true)
		]
		public decimal Value {
			get {
				return NumericInputElement.Value();
			}
			set {
				// ConstraintGE is called only when the new value is below Minimum, and
				// ConstraintLE only when it is above Maximum. A value inside the range is stored
				// directly.
				if ( value < Minimum) {
					InputUtil.ConstraintGE( value, Minimum, "InputNumericBox.Value");
				}
				if ( value > Maximum) {
					InputUtil.ConstraintLE( value, Maximum, "InputNumericBox.Value");
				}
				NumericInputElement.Value( value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Value property value has to be
		/// persisted.
		/// </summary>
		/// <returns>true if the Value property has to be persisted; 
		/// otherwise, false.
		/// </returns>
		protected bool ShouldSerializeValue() {
			// A null value is never written. Load then sees no "value" attribute and calls
			// ResetValue, so null survives a save and load.
			return ! ValueIsNull;
		}

		/// <summary>
		/// Establishes the default value for the Value property.
		/// </summary>
		protected void ResetValue() {
			// The default for Value is null, not zero.
			ValueIsNull = true;
		}

		/// <summary>
		/// Gets or sets whether the current value is null.
		/// </summary>
		/// <value>
		/// true if the current value is null; otherwise, false.
		/// </value>
		[ DefaultValue( true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),
		LocalizedDescription( "InputNumericBox.ValueIsNull", "Indicates whether the current value is null."),
		LocalizedCategory( "Data"),
		RefreshProperties( RefreshProperties.Repaint)
		]
		public bool ValueIsNull {
			get {
				return NumericInputElement.IsEmpty();
			}
			set {
				NumericInputElement.IsEmpty( value);
			}
		}

		/// <summary>
		/// Gets or sets the Value for a data-bound InputNumericBox.
		/// </summary>
		/// <value>
		/// The current value of the component.
		/// </value>
		public override object BoundValue {
			get {
				// Null is reported to data binding as DBNull rather than as zero.
				return ValueIsNull ? DBNull.Value : (object) Value;
			}
			set {
				// A null value is treated the same as DBNull, so both clear the value.
				if ( value == null) {
					value = DBNull.Value;
				}
				// Stops here when the incoming value already matches the current one, including
				// when both are null, so nothing is assigned again.
				if ( ! object.Equals( BoundValue, value)) {
					if ( value is decimal) {
						SetValue( (decimal) value);
					}
					else if ( value is DBNull) {
						ValueIsNull = true;
					}
					else if ( value is double) {
						double d = (double) value;
						// The bounds are strict, so a double equal to either bound goes to the
						// fallback branches rather than to Convert.ToDecimal.
						if ( d > InputPanelDefaults.DecimalMinAsDouble && d < InputPanelDefaults.DecimalMaxAsDouble) {
							SetValue( Convert.ToDecimal( d));
						}
						else if ( NumericInputElement.IsEditing()) {
							Value = d < 0 ? new decimal( -1, -1, -1, true, 0) : new decimal( -1, -1, -1, false, 0);
						}
						else {
							ValueIsNull = true;
						}
					}
					else if ( value is float) {
						float f = (float) value;
						// Same handling as the double branch, using the single-precision bounds.
						if ( f > InputPanelDefaults.DecimalMinAsSingle && f < InputPanelDefaults.DecimalMaxAsSingle) {
							SetValue( Convert.ToDecimal( f));
						}
						else if ( NumericInputElement.IsEditing()) {
							Value = f < 0 ? new decimal( -1, -1, -1, true, 0) : new decimal( -1, -1, -1, false, 0);
						}
						else {
							ValueIsNull = true;
						}
					}
					else if ( value is IConvertible) {
						SetValue( ((IConvertible) value).ToDecimal( CultureInfo.CurrentCulture));
					}
					else {
						ValueIsNull = true;
					}
				}
			}
		}

		/// <summary>
		/// With edit mode on, the value goes through the Value setter and its range checks. Without
		/// edit mode, a value outside [Minimum, Maximum] turns into null.
		/// </summary>
		private void SetValue( decimal val) {
			if ( NumericInputElement.IsEditing() || ( val >= Minimum && val <= Maximum)) {
				Value = val;
			}
			else {
				ValueIsNull = true;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value in the component.
		/// </summary>
		/// <value>
		/// The minimum value that is accepted by the component.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.Minimum", "The minimum value accepted by the component."),
		LocalizedCategory( "Behavior"),
		RefreshProperties( RefreshProperties.Repaint)
		]
		public decimal Minimum {
			get {
				return NumericInputElement.MinimumValue();
			}
			set {
				NumericInputElement.MinimumValue( value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Minimum property value has to be
		/// persisted.
		/// </summary>
		/// <returns>true if the Minimum property has to be persisted; otherwise, 
		/// false.
		/// </returns>
		protected bool ShouldSerializeMinimum() {
			// The defaults 0, 100 and 1 for Minimum, Maximum and Increment must stay equal to the
			// values used by the Reset methods and Load.
			return Minimum != 0;
		}

		/// <summary>
		/// Establishes the default value for the Minimum property.
		/// </summary>
		protected void ResetMinimum() {
			Minimum = 0;
		}

		/// <summary>
		/// Gets or sets the maximum value that is accepted by the component.
		/// </summary>
		/// <value>
		/// The maximum acceptable value of the component.
		/// </value>
		[ LocalizedDescription( "InputNumericBox.Maximum", "The maximum value accepted by the component."),
		LocalizedCategory( "Behavior"),
		RefreshProperties( RefreshProperties.Repaint)
		]
		public decimal Maximum {
			get {
				return NumericInputElement.MaximumValue();
			}
			set {
				NumericInputElement.MaximumValue( value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Maximum property value has to be
		/// persisted.
		/// </summary>
		/// <returns>true if the Maximum property has to be persisted; otherwise,
		/// false.
		/// </returns>
		protected bool ShouldSerializeMaximum() {
			return Maximum != 100;
		}

		/// <summary>
		/// Establishes the default value for the Maximum property.
		/// </summary>
		protected void ResetMaximum() {
			Maximum = 100;
		}

		/// <summary>
		/// Gets or sets a value indicating the amount by which the Value property
		/// changes when the user presses the up and down keys.
		/// </summary>
		/// <value>
		/// The amount by which the Value property changes when the users presses
		/// the up and down keys.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.Increment", "The amount by which the Value property changes when the users presses the up and down keys."),
		LocalizedCategory( "Behavior")
		]
		public decimal Increment {
			get {
				return NumericInputElement.Increment();
			}
			set {
				NumericInputElement.Increment( value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Increment property value has to be
		/// persisted.
		/// </summary>
		/// <returns>true if the Increment property has to be persisted; otherwise,
		/// false.
		/// </returns>
		protected bool ShouldSerializeIncrement() {
			return Increment != 1;
		}

		/// <summary>
		/// Establishes the default value for the Increment property.
		/// </summary>
		protected void ResetIncrement() {
			Increment = 1;
		}

		/// <summary>
		/// Gets the NumberFormat based on the values of all formatting properties.
		/// </summary>
		/// <value>A NumberFormatInfo that specifies how numbers are formatted.
		/// </value>
		[ Browsable( false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)
		]
		public NumberFormatInfo NumberFormat {
			get {
				return NumericInputElement.NumberFormat();
			}
		}

		/// <summary>
		/// Gets or sets the standard or custom format.
		/// </summary>
		/// <value>The standard or custom format.</value>
		[ LocalizedDescription( "InputNumericBox.Format", "The format of the value dispalyed in the InputNumericBox."),
		LocalizedCategory( "Format"),
		RefreshProperties( RefreshProperties.All),
		Localizable( true),
		DefaultValue( "")
		]
		public string Format {
			get {
				return NumericInputElement.Format();
			}
			set {
				NumericInputElement.Format( value);
			}
		}

		/// <summary>
		/// Sets the standard numeric format.
		/// </summary>
		/// <value>
		/// One of the <see cref="InputNumberFormat"/> values that represents the
		/// standard format.
		/// </value>
		[ LocalizedDescription( "InputNumericBox.StandardFormat", "Sets the standard numeric format."),
		LocalizedCategory( "Format"),
		RefreshProperties( RefreshProperties.All),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)
		]
		public InputNumberFormat StandardFormat {
			get {
				string s = Format;
				int l = s.Length;
				// Trailing precision digits are stripped first so the precision is ignored: "x10"
				// becomes "x1" and then "x" (Hexadecimal), and "n2" becomes "n" (Number).
				if ( l == 3 && s[2] >= '0' && s[2] <= '9') { // "x00", no more decimal places allowed
					s = s.Substring( 0, 2);
					l = 2;
				}
				if ( l == 2 && s[1] >= '0' && s[1] <= '9') { // "x0", no more decimal places allowed
					s = s.Substring( 0, 1);
					l = 1;
				}
				// Only an empty or one-letter format can map to a standard value. Anything longer,
				// or a letter not listed below (for example "0" left from "00"), falls through to
				// Custom.
				if ( l < 2) { // "", "G|g", "C|c", "D|d", "E|e", "F|f", "N|n", "P|p", "X|x"
					if ( l == 0 || s == "g" || s == "G") {
						return InputNumberFormat.General;
					}
					if ( s == "c" || s == "C") {
						return InputNumberFormat.Currency;
					}
					if ( s == "d" || s == "D") {
						return InputNumberFormat.Decimal;
					}
					if ( s == "e" || s == "E") {
						return InputNumberFormat.Scientific;
					}
					if ( s == "f" || s == "F") {
						return InputNumberFormat.FixedPoint;
					}
					if ( s == "n" || s == "N") {
						return InputNumberFormat.Number;
					}
					if ( s == "p" || s == "P") {
						return InputNumberFormat.Percent;
					}
					if ( s == "X" || s == "x") {
						return InputNumberFormat.Hexadecimal;
					}
				}
				return InputNumberFormat.Custom;
			}
			set {
				// This branch runs only when the kind of format changes. Choosing Number while
				// Format is "n2" leaves "n2" and its precision untouched.
				if ( value != StandardFormat) {
					NumericInputElement.ResetPatterns();
					// Custom has no case, so choosing it calls PrepareFormatChange but keeps the
					// current Format string.
					switch ( value) {
						case InputNumberFormat.Currency:
							Format = "c";
							return;
						case InputNumberFormat.Decimal:
							Format = "d";
							return;
						case InputNumberFormat.Scientific:
							Format = "e";
							return;
						case InputNumberFormat.FixedPoint:
							Format = "f";
							return;
						case InputNumberFormat.General:
							// General is stored as an empty string, which the getter maps back to
							// General.
							Format = string.Empty;
							return;
						case InputNumberFormat.Number:
							Format = "n";
							return;
						case InputNumberFormat.Percent:
							Format = "p";
							return;
						case InputNumberFormat.Hexadecimal:
							// Uppercase "X" is used here, while the other kinds use lowercase
							// letters.
							Format = "X";
							return;
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the StandardFormat property value has to
		/// be persisted.
		/// </summary>
		/// <returns>false (the StandardFormat property value should never be
		/// persisted).
		/// </returns>
		protected bool ShouldSerializeStandardFormat() {
			// StandardFormat is derived from Format, so only Format is persisted.
			return false;
		}

		/// <summary>
		/// Gets or sets the number of decimal places to display in the 
		/// InputNumericBox.
		/// </summary>
		/// <value>
		/// The number of decimal places to display in the component. The default
		/// is -1, which indicates that the value has not been set by the user.
		/// </value>
		[ LocalizedDescription( "InputNumericBox.DecimalPlaces", "The number of decimal places to display in the InputNumericBox."),
		LocalizedCategory( "Format"),
		Localizable( true),
		DefaultValue( -1)
		]
		public int DecimalPlaces {
			get {
				return NumericInputElement.DecimalPlaces();
			}
			set {
				NumericInputElement.DecimalPlaces( value);
			}
		}

		/// <summary>
		/// Gets or sets the string to use as the currency symbol.
		/// </summary>
		/// <value>
		/// The string to use as the currency symbol.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.CurrencySymbol", "The string to use as the currency symbol."),
		LocalizedCategory( "Format"),
		Localizable( true),
		DefaultValue( "")
		]
		public string CurrencySymbol {
			get {
				return NumericInputElement.CurrencySymbol();
			}
			set {
				NumericInputElement.CurrencySymbol( value);
			}
		}

		/// <summary>
		/// Gets or sets the format pattern for positive values displayed in the 
		/// component.
		/// </summary>
		/// <remarks>
		/// The meaning of PositivePattern depends on the StandardFormat.
		/// </remarks>
		/// <value>
		/// The format pattern for positive values.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.PositivePattern", "The format pattern for positive values. The meaning depends on the StandardFormat."),
		LocalizedCategory( "Format"),
		Localizable( true),
		DefaultValue( -1),
		TypeConverter( typeof( PositivePatternConverter))
		]
		public int PositivePattern {
			get {
				return NumericInputElement.PositivePattern();
			}
			set {
				NumericInputElement.PositivePattern( value);
			}
		}

		/// <summary>
		/// Gets or sets the format pattern for negative values displayed in the 
		/// component.
		/// </summary>
		/// <remarks>
		/// The meaning of NegativePattern depends on the StandardFormat.
		/// </remarks>
		/// <value>
		/// The format pattern for negative values.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.NegativePattern", "The format pattern for negative values. The meaning depends on the StandardFormat."),
		LocalizedCategory( "Format"),
		Localizable( true),
		DefaultValue( -1),
		TypeConverter( typeof( NegativePatternConverter))
		]
		public int NegativePattern {
			get {
				return NumericInputElement.NegativePattern();
			}
			set {
				NumericInputElement.NegativePattern( value);
			}
		}

		/// <summary>
		/// Gets or sets the text string associated with the InputNumericBox.
		/// </summary>
		[ Browsable( false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),
		Bindable( false),
		Localizable( false)
		]
		public override string Text {
			get {
				return NumericInputElement.Text();
			}
			set {
				NumericInputElement.Text( value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the spin buttons should appear 
		/// in the InputNumericBox.
		/// </summary>
		/// <value>
		/// true if the spin buttons should appear in the component; 
		/// otherwise, false.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.ShowSpinButtons", "Indicates whether the spin buttons should appear in the InputNumericBox."),
		LocalizedCategory( "Appearance"),
		DefaultValue( true)
		]
		public bool ShowSpinButtons {
			get {
				return NumericInputElement.SpinButtonsVisible();
			}
			set {
				NumericInputElement.SpinButtonsVisible( value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the interval, in milliseconds, before
		/// the spin buttons start firing <see cref="InputNumericBox.SpinButtonClick"/>
		/// events.
		/// </summary>
		/// <value>
		/// The interval, in milliseconds, before the auto-repeat starts when the user
		/// presses the up and down spin buttons of the component. The default
		/// is 500.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.SpinButtonPressDelay", "The interval before the spin buttons start firing click events, in milliseconds."),
		LocalizedCategory( "Behavior"),
		DefaultValue( 500)
		]
		public int SpinButtonPressDelay {
			get {
				return NumericInputElement.SpinRepeatDelay();
			}
			set {
				NumericInputElement.SpinRepeatDelay( value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the interval, in milliseconds, between
		/// clicks when the spin buttons are kept pressed.
		/// </summary>
		/// <value>
		/// The interval, in milliseconds, between auto-repeated clicks when the
		/// user presses the up and down spin buttons of the component. The default
		/// is 150.
		/// </value>
		[ LocalizedDescription( "InputNumericBox.SpinButtonPressInterval", "The interval between clicks when the spin buttons are kept pressed, in milliseconds."),
		LocalizedCategory( "Behavior"),
		DefaultValue( 150)
		]
		public int SpinButtonPressInterval {
			get {
				return NumericInputElement.SpinRepeatInterval();
			}
			set {
				NumericInputElement.SpinRepeatInterval( value);
			}
		}

		/// <summary>
		/// Gets or sets the error message text that displays if the user clicks out of the InputNumericBox when the 
		/// value out of the allowable bounds.
		/// </summary>
		/// <value>
		/// The string containig text of error message.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.OutOfRangeErrorText", "Error message that appears if the entered value is out the allowable bounds."),
		LocalizedCategory( "Localization"),
		Localizable( true)
		]
		public string OutOfRangeErrorText {
			get {
				return NumericInputElement.RangeErrorFormat();
			}
			set {
				// Null, or text missing any of the {0}, {1} and {2} placeholders, is silently
				// ignored and the previous message is kept.
				if ( value != null 
					&& value.IndexOf( "{0}") >= 0
					&& value.IndexOf( "{1}") >= 0
					&& value.IndexOf( "{2}") >= 0) {
					NumericInputElement.RangeErrorFormat( value);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the OutOfRangeErrorText property value has to be
		/// persisted.
		/// </summary>
		/// <returns>true if OutOfRangeErrorText property has to be persisted; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeOutOfRangeErrorText() {
			// The text is saved only when it differs from the library default message.
			return OutOfRangeErrorText != InputPanelDefaults.OutOfBoundsMessage;
		}

		/// <summary>
		/// Establishes the default value for the OutOfRangeErrorText property.
		/// </summary>
		protected void ResetOutOfRangeErrorText() {
			OutOfRangeErrorText = InputPanelDefaults.OutOfBoundsMessage;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the contents of the component
		/// can be changed.
		/// </summary>
		/// <value>
		/// true if the contents of the component cannot be changed;
		/// otherwise, false. The default is false.
		/// </value>
		[
		LocalizedDescription( "InputNumericBox.ReadOnly", "Indicates whether the contents of the component can be changed."),
		LocalizedCategory( "Behavior"),
		DefaultValue( false)
		]
		public bool ReadOnly {
			get {
				return XInputElement.IsReadOnly();
			}
			set {
				// UpdateReadOnly runs only when the flag actually changes.
				if ( XInputElement.IsReadOnly() != value) {
					XInputElement.SetReadOnly( value);
					UpdateReadOnly();
				}
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of text in the InputNumericBox.
		/// </summary>
		/// <value>One of the <see cref="HorizontalAlignment"/> values.
		/// </value>
		[ LocalizedDescription( "InputNumericBox.TextAlign", "Gets or sets how text is aligned in the InputNumericBox."),
		LocalizedCategory( "Appearance"),
		Localizable( true),
		DefaultValue( System.Windows.Forms.HorizontalAlignment.Left)
		]
		public HorizontalAlignment TextAlign {
			get {
				return NumericInputElement.TextAlign();
			}
			set {
				NumericInputElement.TextAlign( value);
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the InputNumericBox.
		/// </summary>
		/// <value>
		/// A <see cref="Control.ContextMenu"></see> that represents the shortcut
		/// menu associated with the component.
		/// </value>
		/// <remarks>
		/// The shortcut menu belongs to the contained text box, which is
		/// accessible with the <see cref="InputNumericBox.TextBox"/> property.
		/// </remarks>
		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),
		Browsable( false),
		EditorBrowsable( EditorBrowsableState.Advanced)
		]
		public ContextMenu ContextMenu {
			get {
				return TextBox.ContextMenu;
			}
			set {
				TextBox.ContextMenu = value;
			}
		}

		/// <summary>
		/// Gets the text box contained by the input numeric box.
		/// </summary>
		/// <value>
		/// The text box contained by the input numeric box.
		/// </value>
		/// <remarks>
		/// Users of the InputNumericBox class of the library normally work with
		/// the input components of the library using the component's functionality
		/// exposed with the public members of the InputNumericBox class. When
		/// modification of the contained text box is required, there is an option
		/// to access it with the <see cref="InputNumericBox.TextBox"/> property.
		/// Note that the contained text box is an inner component of the
		/// InputNumericBox. Modification of its properties might result in
		/// unpredictable component behavior.
		/// </remarks>
		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),
		Browsable( false),
		EditorBrowsable( EditorBrowsableState.Advanced)
		]
		public TextBox TextBox {
			get {
				return NumericInputElement.EditTextBox();
			}
		}

		/// <summary>
		/// Nothing is raised once the component is disposed, which also applies to the other Raise
		/// methods.
		/// </summary>
		internal override void RaiseTextChanged() {
			if ( ! IsDisposed) {
				OnTextChanged( EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="InputNumericBox.Value"/> property changes.
		/// </summary>
		[
		LocalizedDescription( "InputNumericBox.ValueChanged", "Fires when the Value property changes."),
		LocalizedCategory( "Action")
		]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the <see cref="InputNumericBox.ValueChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the 
		/// event data: 
		/// <see cref="EventArgs.Empty"/>.      
		/// </param>
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", 
			"CA1062:Validate arguments of public methods",
			MessageId = "0")] // e
		protected virtual void OnValueChanged( EventArgs e) {
			if ( ValueChanged != null) {
				ValueChanged( this, e);
			}
		}

		/// <summary>
		/// ValueChanged is raised before the bound-value notification, and neither is raised after
		/// disposal.
		/// </summary>
		internal void RaiseValueChanged() {
			if ( ! IsDisposed) {
				OnValueChanged( EventArgs.Empty);
				// Binding is notified after user handlers run, so handlers see the new value
				// first.
				base.RaiseBoundValueChanged( EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="InputNumericBox.NumberFormat"/> property
		/// is recreated.
		/// </summary>
		[
		LocalizedDescription( "InputNumericBox.PrepareNumberFormat", "Fires when the NumberFormat property is recreated."),
		LocalizedCategory( "Format")
		]
		public event PrepareNumberFormatEventHandler PrepareNumberFormat;

		/// <summary>
		/// Raises the <see cref="InputNumericBox.PrepareNumberFormat"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrepareNumberFormatEventArgs"/> that
		/// contains the event data: <see cref="PrepareNumberFormatEventArgs.NumberFormat"/>. 
		/// </param>
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", 
			"CA1062:Validate arguments of public methods",
			MessageId = "0")] // e
		protected virtual void OnPrepareNumberFormat( PrepareNumberFormatEventArgs e) {
			if ( PrepareNumberFormat != null) {
				PrepareNumberFormat( this, e);
			}
		}

		internal void RaisePrepareNumberFormat() {
			if ( ! IsDisposed) {
				// The event args carry the current NumberFormat object, which handlers receive for
				// this rebuild.
				OnPrepareNumberFormat( new PrepareNumberFormatEventArgs( NumberFormat));
			}
		}

		/// <summary>
		/// Occurs when the <see cref="InputNumericBox.Format"/> property changes.
		/// </summary>
		[
		LocalizedDescription( "InputNumericBox.FormatChanged", "Fires when the Format property changes."),
		LocalizedCategory( "Property Changed")
		]
		public event EventHandler FormatChanged;

		/// <summary>
		/// Raises the <see cref="InputNumericBox.FormatChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the
		/// event data:
		/// <see cref="EventArgs.Empty"/>.
		/// </param>
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", 
			"CA1062:Validate arguments of public methods",
			MessageId = "0")] // e
		protected virtual void OnFormatChanged( EventArgs e) {
			if ( FormatChanged != null) {
				FormatChanged( this, e);
			}
		}

		internal void RaiseFormatChanged() {
			if ( ! IsDisposed) {
				OnFormatChanged( EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the up/down buttons are clicked, before their built-in processing.
		/// </summary>
		[
		LocalizedDescription( "InputNumericBox.SpinButtonClick", "Fires when the up/down buttons are clicked, before their built-in processing."),
		LocalizedCategory( "Behavior")
		]
		public event SpinButtonClickEventHandler SpinButtonClick;

		/// <summary>
		/// Raises the <see cref="SpinButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SpinButtonClickEventArgs"/> that contains
		/// the event data: <see cref="SpinButtonClickEventArgs.UpClick"/> and
		/// <see cref="SpinButtonClickEventArgs.Handled"/>.</param>
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", 
			"CA1062:Validate arguments of public methods",
			MessageId = "0")] // e
		protected virtual void OnSpinButtonClick( SpinButtonClickEventArgs e) {
			if ( SpinButtonClick != null) {
				SpinButtonClick( this, e);
			}
		}

		/// <summary>
		/// The same args object is passed on, so a handler's Handled value is visible to the caller
		/// after this returns.
		/// </summary>
		internal void RaiseSpinButtonClick( SpinButtonClickEventArgs e) {
			if ( ! IsDisposed) {
				OnSpinButtonClick( e);
			}
		}

		/// <summary>
		/// Increases the <see cref="InputNumericBox.Value"/> property by the
		/// value of the Increment property.
		/// </summary>
		public void UpButton() {
			// The element steps the value only when CanClick allows it. Otherwise the call does
			// nothing.
			if ( InputUtil.CanClick( this)) {
				NumericInputElement.SpinUp();
			}
		}

		/// <summary>
		/// Decreases the <see cref="InputNumericBox.Value"/> property by the
		/// value of the Increment property.
		/// </summary>
		public void DownButton() {
			if ( InputUtil.CanClick( this)) {
				NumericInputElement.SpinDown();
			}
		}

		internal override NewItemType GetItemType() {
			return NewItemType.InputNumericBox;
		}

		/// <summary>
		/// Gets the default width of InputNumericBox's inner element.
		/// </summary>
		protected override int DefaultElementWidth {
			get {
				return 100;
			}
		}

		/// <summary>
		/// Gets the default width of InputNumericBox.
		/// </summary>
		protected override int DefaultWidth {
			get {
				return 100;
			}
		}

		/// <summary>
		/// Gets NotSet default vertical align.
		/// </summary>
		protected override InputContentAlignment NotSetVerticalAlign {
			get {
				return InputContentAlignment.Near;
			}
		}

		/// <summary>
		/// Gets containing control.
		/// </summary>
		internal override Control ContainedControl {
			get {
				return TextBox;
			}
		}

		internal override void UpdateReadOnly() {
			// IsReadOnly is copied to the inner text box, not the local ReadOnly flag alone.
			NumericInputElement.EditTextBox().ReadOnly = IsReadOnly;
		}

		private NumericBoxEditor NumericInputElement {
			get {
				// This cast assumes CreateElement has created a NumberFormatHost.
				return (NumericBoxEditor) XInputElement;
			}
		}
	}
}
