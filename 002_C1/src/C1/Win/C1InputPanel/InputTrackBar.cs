using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using Brushes.Framework;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// InputTrackBar class implements item representing track bar.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class InputTrackBar : InputComponent
	{
		#region Fields
		EventHandler _valueChanged;
		EventHandler _scroll;
		EventHandler _doubleClick;
		#endregion

		/// <summary>
		/// Creates a new instance of InputTrackBar class.
		/// </summary>
		public InputTrackBar()
		{
		}

		/// <summary>
		/// Builds the element that backs every value and layout property, so it must run before any
		/// of them is read or set; 22 by 120 matches DefaultHeight and DefaultWidth.
		/// </summary>
		internal override void CreateElement()
		{
			XInputElement = new TrackBarHandler(this);

			XInputElement.SetHeight(22);
			XInputElement.SetWidth(120);
		}

		#region Load/save
		/// <summary>
		/// Attributes missing from the node fall back to the same defaults that Save omits and that
		/// DefaultValue declares, so a round trip keeps every value.
		/// </summary>
		internal override void Load(XmlNode node)
		{
			LoadAttributes(node, DisplayFlags.Flag32 | DisplayFlags.Flag64);

			// An empty or missing attribute means Horizontal; any other text must be an
			// Orientation member name or Enum.Parse throws.
			string orientation = InputUtil.Read(node, "orientation", string.Empty);
			if (orientation.Length > 0)
				Orientation = (Orientation)Enum.Parse(typeof(Orientation), orientation);
			else
				Orientation = Orientation.Horizontal;

			// Minimum and Maximum are set before Value so the stored value is applied against the
			// loaded range rather than the previous one.
			Minimum = InputUtil.Read(node, "minimum", 0);
			Maximum = InputUtil.Read(node, "maximum", 10);
			Value = InputUtil.Read(node, "value", 0);
			ButtonPressDelay = InputUtil.Read(node, "buttonPressDelay", 500);
			ButtonPressInterval = InputUtil.Read(node, "buttonPressInterval", 150);
			StepFrequency = InputUtil.Read(node, "stepFrequency", 1);
			TickFrequency = InputUtil.Read(node, "tickFrequency", 5);
		}

		/// <summary>
		/// Each Write call is given the default as its last argument, and orientation is written
		/// only when it is not Horizontal, so default values are left out of the output.
		/// </summary>
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("trackBar");

			SaveAttributes(writer, DisplayFlags.Flag32 | DisplayFlags.Flag64);
			if (Orientation != Orientation.Horizontal)
				writer.WriteAttributeString("orientation", Orientation.ToString());

			InputUtil.Write(writer, "minimum", Minimum, 0);
			InputUtil.Write(writer, "maximum", Maximum, 10);
			InputUtil.Write(writer, "value", Value, 0);
			InputUtil.Write(writer, "buttonPressDelay", ButtonPressDelay, 500);
			InputUtil.Write(writer, "buttonPressInterval", ButtonPressInterval, 150);
			InputUtil.Write(writer, "stepFrequency", StepFrequency, 1);
			InputUtil.Write(writer, "tickFrequency", TickFrequency, 5);

			writer.WriteEndElement();
		}
		#endregion

		#region Layout properties
		/// <summary>
		/// Gets or sets the height of the UI element.
		/// </summary>
		public override int Height
		{
			get { return base.Height; }
			set 
			{ 
				base.Height = value;
				// The layout is reset only when the height is not an explicit serialized value.
				if (!ShouldSerializeElementHeight())
					XInputElement.ResetStyleCache();
			}
		}

		/// <summary>
		/// Gets or sets the width of the UI element.
		/// </summary>
		public override int Width
		{
			get { return base.Width; }
			set 
			{ 
				base.Width = value;
				// Same rule as Height: the layout is reset only when the width is not an explicit
				// serialized value.
				if (!ShouldSerializeElementWidth())
					XInputElement.ResetStyleCache();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the horizontal or vertical orientation of the control.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(Orientation.Horizontal)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("InputTrackBar.Orientation",
			"Specifies a value indicating the horizontal or vertical orientation of the InputTrackBar.")]
		public Orientation Orientation
		{
			get { return XInputTrackBar.Orientation; }
			set { XInputTrackBar.SetOrientation(value); }
		}
		#endregion

		#region Value properties
		/// <summary>
		/// Gets or sets the current value of the control.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[DefaultValue(0)]
		[Bindable(true)]
		[LocalizedDescription("InputTrackBar.Value",
			"The current value of the InputTrackBar.")]
		public int Value
		{
			get { return XInputTrackBar.Value; }
			set { XInputTrackBar.Value = value; }
		}

		/// <summary>
		/// Gets or sets the minimal value of the control.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("InputTrackBar.Minimum",
			"The minimum value of the track bar range.")]
		public int Minimum
		{
			get { return XInputTrackBar.Minimum; }
			set { XInputTrackBar.Minimum = value; }
		}

		/// <summary>
		/// Gets or sets the maximal value of the control.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[DefaultValue(10)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("InputTrackBar.Maximum",
			"The maximum value of the track bar range.")]
		public int Maximum
		{
			get { return XInputTrackBar.Maximum; }
			set { XInputTrackBar.Maximum = value; }
		}

		/// <summary>
		/// Gets or sets the delta between thumb positions on the track bar.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[DefaultValue(1)]
		[LocalizedDescription("InputTrackBar.StepFrequency",
			"Specifies the delta between thumb positions on the InputTrackBar.")]
		public int StepFrequency
		{
			get { return XInputTrackBar.StepFrequency; }
			set { XInputTrackBar.StepFrequency = value; }
		}

		/// <summary>
		/// Gets or sets the delta between tick marks on the track bar.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(5)]
		[LocalizedDescription("InputTrackBar.TickFrequency",
			"Specifies the delta between ticks drawn on the InputTrackBar.")]
		public int TickFrequency
		{
			get { return XInputTrackBar.TickFrequency; }
			set { XInputTrackBar.TickFrequency = value; }
		}

		/// <summary>
		/// Gets or sets the interval before the '+' and '-' buttons start firing click events.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[DefaultValue(500)]
		[LocalizedDescription("InputTrackBar.ButtonPressDelay",
			"The interval before the '+' and '-' buttons start firing click events, in milliseconds.")]
		public int ButtonPressDelay
		{
			get { return XInputTrackBar.ButtonPressDelay; }
			set { XInputTrackBar.ButtonPressDelay = value; }
		}

		/// <summary>
		/// Gets or sets the interval between clicks when "+" or "-" buttons are kept pressed.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[DefaultValue(150)]
		[LocalizedDescription("InputTrackBar.ButtonPressInterval", 
			"The interval between clicks when the '+' or '-' buttons are kept pressed, in milliseconds.")]
		public int ButtonPressInterval
		{
			get { return XInputTrackBar.ButtonPressInterval; }
			set { XInputTrackBar.ButtonPressInterval = value; }
		}

		/// <summary>
		/// Gets or sets value bound value of item.
		/// </summary>
		public override object BoundValue
		{
			// The bound value is the plain integer Value.
			get { return Value; }
			set 
			{ 
				// Null is treated as DBNull, and DBNull leaves Value unchanged rather than
				// resetting it.
				if (value == null)
					value = DBNull.Value;

				if (value is Int32)
				{
					this.Value = (int)value;
				}
				else if (value is DBNull)
				{
				}
				else if (value is IConvertible)
				{
					// Other convertible values are converted using the current culture, so a
					// string such as "7" gives 7; text that cannot be converted throws from
					// ToInt32.
					this.Value = ((IConvertible)value).ToInt32(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
		}
		#endregion

		#region Inherited
		/// <summary>
		/// Gets or sets the text of the item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false), Bindable(false)]
		public override string Text
		{
			get { return base.Text; }
			// The setter ignores input, so text cannot be set on this item.
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public Font Font
		{
			get { return base.Font; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public override bool FontPadding
		{
			get { return base.FontPadding; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color ForeColor
		{
			get { return base.ForeColor; }
			set { }
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the <see cref="Value"/> property changes.
		/// </summary>
		[LocalizedCategory("Action")]
		[LocalizedDescription("InputTrackBar.ValueChanged",
			"Fires when the Value property changes.")]
		public event EventHandler ValueChanged
		{
			add { _valueChanged += value; }
			remove { _valueChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (_valueChanged != null)
				_valueChanged(this, e);
		}

		/// <summary>
		/// Called by the element when the value moves. Listeners of ValueChanged are raised before
		/// the bound-value change, and nothing is raised once the item is disposed.
		/// </summary>
		internal void NotifyValueChanged()
		{
			if (!IsDisposed)
			{
				OnValueChanged(EventArgs.Empty);
				RaiseBoundValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when either a mouse or keyboard action moves the thumb.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("InputTrackBar.Scroll",
			"Fires when either a mouse or keyboard action moves the thumb.")]
		public event EventHandler Scroll
		{
			add { _scroll += value; }
			remove { _scroll -= value; }
		}

		/// <summary>
		/// Raises the <see cref="Scroll"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnScroll(EventArgs e)
		{
			if (_scroll != null)
				_scroll(this, e);
		}

		/// <summary>
		/// As with NotifyValueChanged, Scroll is not raised after disposal.
		/// </summary>
		internal void NotifyScroll()
		{
			if (!IsDisposed)
			{
				OnScroll(EventArgs.Empty);
			}
		}

		/// <summary>
		/// This event is not relevant for this component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler DoubleClick
		{
			add { _doubleClick += value; }
			remove { _doubleClick -= value; }
		}

		/// <summary>
		/// This event is not relevant for this component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler TextChanged;

		/// <summary>
		/// This event is not relevant for this component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler ChangeCommitted;

		/// <summary>
		/// This event is not relevant for this component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler ChangeCanceled;
		#endregion

		#region Service
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputTrackBar;
		}

		/// <summary>
		/// Resets overloaded property value to default.
		/// </summary>
		protected override void ResetHeight()
		{
			// A reset applies only in horizontal orientation; in vertical orientation the height
			// is kept as it is.
			if (Orientation == Orientation.Horizontal)
				base.ResetHeight();
		}

		/// <summary>
		/// Resets overloaded property value to default.
		/// </summary>
		protected override void ResetWidth()
		{
			// As with ResetHeight, the width is reset only when horizontal.
			if (Orientation == Orientation.Horizontal)
				base.ResetWidth();
		}

		/// <summary>
		/// Gets default value of this property for this control.
		/// </summary>
		protected override int DefaultHeight { get { return 22; } }

		/// <summary>
		/// Gets default value of this property for this control.
		/// </summary>
		protected override int DefaultWidth { get { return 120; } }

		/// <summary>
		/// Gets default horizontal align value of the control.
		/// </summary>
		protected override InputContentAlignment NotSetHorizontalAlign
		{
			get
			{
				// The item stretches along its track axis and is centred across it;
				// NotSetVerticalAlign does the reverse.
				if (Orientation == Orientation.Horizontal)
					return InputContentAlignment.Spread;
				else
					return InputContentAlignment.Center;
			}
		}

		/// <summary>
		/// Gets default vertical align value of the control.
		/// </summary>
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get
			{
				if (Orientation == Orientation.Vertical)
					return InputContentAlignment.Spread;
				else
					return InputContentAlignment.Center;
			}
		}

		/// <summary>
		/// Gets default padding value of this item.
		/// </summary>
		protected override System.Windows.Forms.Padding DefaultPadding { get { return new Padding(2); } }

		/// <summary>
		/// Double clicks are not supported, so the DoubleClick handlers stored above are never
		/// raised here.
		/// </summary>
		internal override bool SupportDoubleClick { get { return false; } }

		/// <summary>
		/// The cast holds because CreateElement always creates a TrackBarElement.
		/// </summary>
		internal TrackBarHandler XInputTrackBar
		{
			get { return (TrackBarHandler)XInputElement; }
		}
		#endregion
	}
}
