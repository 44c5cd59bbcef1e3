using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Brushes.Framework;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Used to provide visual feedback of the progress by displaying the relative amount of the progress.
	/// </summary>
	/// <remarks>
	/// <para>You can use <see cref="Value"/> property to set current progress value, or increment the current value by set amound with <see cref="Increment"/> method or use <see cref="Step"/> property to specify
	/// the default value which should be added to <see cref="Value"/> by <see cref="PerformStep"/> method call. The <see cref="Minimum"/> and <see cref="Maximum"/> properties allow you to specify the range of possible progress values.</para>
	/// </remarks>
	[DefaultEvent("ValueChanged")]
	public class InputProgressBar : InputComponent
	{

		#region ** fields

		/// <summary>
		/// Each event keeps its own delegate field, with add and remove combining into it, so no
		/// base-class event storage is used.
		/// </summary>
		private EventHandler _changedEventHandler;
		private CancelEventHandler _validatingEventHandler;
		private EventHandler _validatedEventHandler;
		private KeyEventHandler _keyDownEventHandler;
		private KeyPressEventHandler _keyPressEventHandler;
		private KeyEventHandler _keyUpEventHandler;
		private EventHandler _gotFocusEventHandler;
		private EventHandler _lostFocusEventHandler;
		private EventHandler _textChangedEventHandler;
		private EventHandler _changeCommittedEventHandler;
		private EventHandler _changeCanceledEventHandler;

		#endregion

		#region ** ctor

		/// <summary>
		/// Creates an instance of the <see cref="InputProgressBar"/> object.
		/// </summary>
		public InputProgressBar()
		{
		}

		#endregion

		#region ** implementation

		internal override void CreateElement()
		{
			// The element size set here must match DefaultElementHeight, DefaultHeight and
			// DefaultWidth below, or the designer would treat the starting size as changed and
			// serialize it.
			this.XInputElement = new ProgressBarElement(this);
			this.XInputElement.SetElementHeight(15);
			((Element2)this.XInputElement).SetHeight(21);
			((Element2)this.XInputElement).SetWidth(102);
			// This sets FontPadding through the base class, because the public FontPadding setter on this
			// class discards its value.
			base.FontPadding = false;
		}

		internal override void Load(XmlNode node)
		{
			// Load and Save must use the same flag set so every attribute written is read back.
			this.LoadAttributes(node, DisplayFlags.Flag16 | DisplayFlags.Flag32 | DisplayFlags.Flag64);
			// The range is read before Value so that Value is applied against the loaded Minimum
			// and Maximum rather than the current range.
			this.Minimum = InputUtil.Read(node, "minimum", 0);
			this.Maximum = InputUtil.Read(node, "maximum", 100);
			// Each default here must equal the default passed to InputUtil.Write in Save, so a
			// value left out of the XML reads back as the value it held.
			this.Value = InputUtil.Read(node, "value", 0);
			this.Step = InputUtil.Read(node, "step", 10);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("progressBar");
			this.SaveAttributes(writer, DisplayFlags.Flag16 | DisplayFlags.Flag32 | DisplayFlags.Flag64);
			// The last argument is the default, matching the DefaultValue attributes and the
			// defaults in Load.
			InputUtil.Write(writer, "minimum", this.Minimum, 0);
			InputUtil.Write(writer, "maximum", this.Maximum, 100);
			InputUtil.Write(writer, "value", this.Value, 0);
			InputUtil.Write(writer, "step", this.Step, 10);
			writer.WriteEndElement();
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets the current value of the InputProgressBar, in the range specified by the <see cref="Minimum"/> and <see cref="Maximum"/> properties.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("InputProgressBar.Value", "The current value of the InputProgressBar."), DefaultValue(0)]
		public int Value
		{
			get
			{
				// The value is held on the element, so any limit applied to the range is applied
				// there.
				return XInputProgressBar.Value();
			}
			set
			{
				XInputProgressBar.Value(value);
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the progress bar range.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("InputProgressBar.Minimum", "The minimum value of the progress bar range."), DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Minimum
		{
			get
			{
				return XInputProgressBar.Minimum();
			}
			set
			{
				XInputProgressBar.Minimum(value);
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the progress bar range.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("InputProgressBar.Maximum", "The maximum value of the progress bar range."), DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Maximum
		{
			get
			{
				return XInputProgressBar.Maximum();
			}
			set
			{
				XInputProgressBar.Maximum(value);
			}
		}

		/// <summary>
		/// Gets or sets the amount to increment current value of the progress bar by when the PerformStep() method is called.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("InputProgressBar.Step", "The amount to increment current value of the progress bar by when the PerformStep() method is called."), DefaultValue(10)]
		public int Step
		{
			get
			{
				return XInputProgressBar.StepSize();
			}
			set
			{
				XInputProgressBar.StepSize(value);
			}
		}

		#region ** hidden

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool TabStop
		{
			get { return base.TabStop; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false), Bindable(false)]
		public override string Text
		{
			get { return base.Text; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public new Font Font
		{
			get { return base.Font; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override bool FontPadding
		{
			get { return base.FontPadding; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColor
		{
			get { return base.ForeColor; }
			set { }
		}

		#endregion

		#endregion

		#region ** events

		/// <summary>
		/// The <b>ValueChanged</b> event occurs when the InputProgressBar.Value has changed.
		/// </summary>
		[LocalizedCategory("Action"), LocalizedDescription("InputProgressBar.ValueChanged", "Fires when the current Value changes.")]
		public event EventHandler ValueChanged
		{
			add
			{
				// Delegate.Combine adds to the invocation list, so a handler added twice runs
				// twice until removed twice.
				_changedEventHandler = (EventHandler)Delegate.Combine(_changedEventHandler, value);
			}
			remove
			{
				_changedEventHandler = (EventHandler)Delegate.Remove(_changedEventHandler, value);
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			// Handlers are called on the calling thread, in the order they were added.
			if (_changedEventHandler != null)
				_changedEventHandler(this, e);
		}

		#region ** hidden

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event CancelEventHandler Validating
		{
			add
			{
				_validatingEventHandler = (CancelEventHandler)Delegate.Combine(_validatingEventHandler, value);
			}
			remove
			{
				_validatingEventHandler = (CancelEventHandler)Delegate.Remove(_validatingEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler Validated
		{
			add
			{
				_validatedEventHandler = (EventHandler)Delegate.Combine(_validatedEventHandler, value);
			}
			remove
			{
				_validatedEventHandler = (EventHandler)Delegate.Remove(_validatedEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event KeyEventHandler KeyDown
		{
			add
			{
				_keyDownEventHandler = (KeyEventHandler)Delegate.Combine(_keyDownEventHandler, value);
			}
			remove
			{
				_keyDownEventHandler = (KeyEventHandler)Delegate.Remove(_keyDownEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event KeyPressEventHandler KeyPress
		{
			add
			{
				_keyPressEventHandler = (KeyPressEventHandler)Delegate.Combine(_keyPressEventHandler, value);
			}
			remove
			{
				_keyPressEventHandler = (KeyPressEventHandler)Delegate.Remove(_keyPressEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event KeyEventHandler KeyUp
		{
			add
			{
				_keyUpEventHandler = (KeyEventHandler)Delegate.Combine(_keyUpEventHandler, value);
			}
			remove
			{
				_keyUpEventHandler = (KeyEventHandler)Delegate.Remove(_keyUpEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler GotFocus
		{
			add
			{
				_gotFocusEventHandler = (EventHandler)Delegate.Combine(_gotFocusEventHandler, value);
			}
			remove
			{
				_gotFocusEventHandler = (EventHandler)Delegate.Remove(_gotFocusEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler LostFocus
		{
			add
			{
				_lostFocusEventHandler = (EventHandler)Delegate.Combine(_lostFocusEventHandler, value);
			}
			remove
			{
				_lostFocusEventHandler = (EventHandler)Delegate.Remove(_lostFocusEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler TextChanged
		{
			add
			{
				_textChangedEventHandler = (EventHandler)Delegate.Combine(_textChangedEventHandler, value);
			}
			remove
			{
				_textChangedEventHandler = (EventHandler)Delegate.Remove(_textChangedEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler ChangeCommitted
		{
			add
			{
				_changeCommittedEventHandler = (EventHandler)Delegate.Combine(_changeCommittedEventHandler, value);
			}
			remove
			{
				_changeCommittedEventHandler = (EventHandler)Delegate.Remove(_changeCommittedEventHandler, value);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler ChangeCanceled
		{
			add
			{
				_changeCanceledEventHandler = (EventHandler)Delegate.Combine(_changeCanceledEventHandler, value);
			}
			remove
			{
				_changeCanceledEventHandler = (EventHandler)Delegate.Remove(_changeCanceledEventHandler, value);
			}
		}

		#endregion

		#endregion

		#region ** public methods

		/// <summary>
		/// Moves the progress bar forward by the amount specified by the <see cref="Step"/> property and updates the bar display by calling the <see cref="Increment"/> method.
		/// </summary>
		/// <remarks><para>Calling the PerformStep method is like calling <see cref="Increment"/> method with value passed as the <see cref="Step"/> property current value.</para></remarks>
		public void PerformStep()
		{
			// A negative Step moves the bar backwards, still clamped to the range by Increment.
			this.Increment(this.Step);
		}

		/// <summary>
		/// Advances the current position of the progress bar by a specified amount and updates the bar display by the specified amount. This function doesn't depend on <see cref="Step"/> property value.
		/// </summary>
		/// <param name="value">The amount by which to increment the progress bar's current position.</param>
		public void Increment(int value)
		{
			// The sum is plain int arithmetic, so Value + value can wrap on overflow before the
			// clamp is applied.
			var val = this.Value + value;
			// Clamps to the range; for example Value 95, Step 10 and Maximum 100 give 100, and
			// Value 5 with an increment of -10 and Minimum 0 gives 0.
			if (val < this.Minimum)
				val = this.Minimum;
			// When Minimum is greater than Maximum the second check wins and the result is
			// Maximum.
			if (val > this.Maximum)
				val = this.Maximum;
			this.Value = val;
		}

		#endregion

		#region ** internals

		/// <exclude/>
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputProgressBar;
		}

		internal void RaiseValueChanged()
		{
			// A disposed bar raises neither ValueChanged nor BoundValueChanged.
			if (!this.IsDisposed)
			{
				// ValueChanged is raised before BoundValueChanged, so code handling the bound
				// change sees user handlers already run.
				this.OnValueChanged(EventArgs.Empty);
				this.RaiseBoundValueChanged(EventArgs.Empty);
			}
		}

		/// <exclude/>
		protected override int DefaultElementHeight
		{
			get { return 15; }
		}

		/// <exclude/>
		protected override int DefaultHeight
		{
			get { return 21; }
		}

		/// <exclude/>
		protected override int DefaultWidth
		{
			get { return 102; }
		}

		/// <exclude/>
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get
			{
				return InputContentAlignment.Center;
			}
		}

		/// <exclude/>
		protected override Padding DefaultPadding
		{
			get
			{
				// Two pixels are kept on every side of the bar by default.
				return new Padding(2);
			}
		}

		/// <exclude/>
		public override object BoundValue
		{
			get
			{
				return this.Value;
			}
			set
			{
				// Null is handled like DBNull, so both leave Value as it was.
				if (value == null)
					value = DBNull.Value;
				// An int is taken as it is, without culture conversion.
				if (value is int)
				{
					this.Value = (int)value;
					return;
				}

				if (value is System.DBNull)
					return;
				// Other convertible values such as strings or doubles are converted with the
				// current culture and can throw when they do not parse or fit into an int; values
				// that are not convertible are ignored.
				if (value is IConvertible)
					this.Value = ((IConvertible)value).ToInt32(CultureInfo.CurrentCulture);
			}
		}

		internal ProgressBarElement XInputProgressBar
		{
			// The cast holds only because CreateElement always makes an ImageAlignment.
			get { return (ProgressBarElement)this.XInputElement; }
		}

		#endregion
	}
}
