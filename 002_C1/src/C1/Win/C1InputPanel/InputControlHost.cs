namespace C1.Win.C1InputPanel {
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Reflection;
	using System.ComponentModel;
	using global::Util.Localization;

	#region InputControlHost

	/// <summary>
	/// An <see cref="InputComponent"/> that hosts an arbitrary control.
	/// </summary>
	public class InputControlHost : InputComponent
	{
		#region Initialization

		/// <summary>
		/// Hosts a plain empty Control, so the host always has a non-null control even when built
		/// without arguments.
		/// </summary>
		public InputControlHost()
			: this(new Control())
		{
		}

		/// <param name="control">The control that will be hosted within the InputControlHost.</param>
		public InputControlHost(Control control)
		{
			// A null control is rejected before any element setup or event wiring takes place.
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			// The element must already exist here, because XInputControlHost casts XInputElement
			// to HostedControlElement. That element is created by the CreateElement override.
			XInputControlHost.SetHostedControl(control);
			// Events are wired up during construction. A subclass overriding
			// OnSubscribeControlEvents is therefore called before its own constructor body runs.
			AttachControlEvents(control);
			// The panel owns tab order, so the hosted control never takes part in tab navigation
			// on its own.
			control.TabStop = false;
		}

		internal override void CreateElement()
		{
			// Every host uses a HostedControlElement. XInputControlHost relies on this, and the
			// cast there throws if XInputElement is any other type.
			XInputElement = new PanelControlElement(this);
		}

		#endregion

		#region Object Model

		/// <summary>
		/// Gets the control that is hosted within the InputControlHost.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control Control
		{
			get { return XInputControlHost.GetHostedControl(); }
		}

		#region Control properties

		#region Appearance Properties

		/// <summary>
		/// Gets or sets the background color of the hosted control.
		/// </summary>
		[LocalizedDescription("InputControlHost.BackColor", "The background color of the hosted control.")]
		[LocalizedCategory("Appearance")]
		public virtual Color BackColor
		{
			get { return Control.BackColor; }
			set { Control.BackColor = value; }
		}

		protected virtual bool ShouldSerializeBackColor()
		{
			C1InputPanel inputPanel = InputPanel;
			// The color is serialized only when it differs from the panel's BackColor, or from the
			// control default when there is no panel. A color matching the panel is therefore not
			// written, and it follows the panel on reload.
			return (!BackColor.Equals((inputPanel != null) ? inputPanel.BackColor : Control.DefaultBackColor));
		}

		protected virtual void ResetBackColor()
		{
			Control.ResetBackColor();
		}

		/// <summary>
		/// Gets or sets the background image used for the control.
		/// </summary>
		[DefaultValue(null), Localizable(true)]
		[LocalizedDescription("InputControlHost.BackgroundImage", "The background image used for the hosted control.")]
		[LocalizedCategory("Appearance")]
		public virtual Image BackgroundImage
		{
			get { return Control.BackgroundImage; }
			set { Control.BackgroundImage = value; }
		}

		/// <summary>
		/// Gets or sets the background image layout as defined in the ImageLayout enumeration.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(ImageLayout.Tile), LocalizedDescription("InputControlHost.BackgroundImageLayout", "The background image layout used for the hosted control.")]
		[LocalizedCategory("Appearance")]
		public virtual ImageLayout BackgroundImageLayout
		{
			get { return Control.BackgroundImageLayout; }
			set { Control.BackgroundImageLayout = value; }
		}

		/// <summary>
		/// Gets or sets the foreground color of the hosted control, which is used to display text.
		/// </summary>
		[LocalizedDescription("InputControlHost.ForeColor", "The foreground color of the hosted control, which is used to display text.")]
		[LocalizedCategory("Appearance")]
		public virtual Color ForeColor
		{
			get { return Control.ForeColor; }
			set { Control.ForeColor = value; }
		}

		protected virtual bool ShouldSerializeForeColor()
		{
			C1InputPanel inputPanel = InputPanel;
			// Same rule as BackColor: ForeColor is compared with the panel's value when there is
			// one, and otherwise with Control.DefaultForeColor.
			return (!ForeColor.Equals((inputPanel != null) ? inputPanel.ForeColor : Control.DefaultForeColor));
		}

		protected virtual void ResetForeColor()
		{
			Control.ResetForeColor();
		}

		#endregion

		#region Behavior Properties

		/// <summary>
		/// Gets or sets a value indicating whether the hosted control can accept data 
		/// that the user drags onto it.
		/// </summary>
		[DefaultValue(false), LocalizedDescription("InputControlHost.AllowDrop", "Indicates whether the hosted control can accept data that the user drags onto it.")]
		[LocalizedCategory("Behavior")]
		public virtual bool AllowDrop
		{
			get { return Control.AllowDrop; }
			set { Control.AllowDrop = value; }
		}

		#endregion

		#region Focus Properties

		/// <summary>
		/// Gets or sets a value indicating whether the hosted control raises validation events.
		/// </summary>
		[DefaultValue(true), LocalizedDescription("InputControlHost.CausesValidation", "Indicates whether the hosted control raises validation events.")]
		[LocalizedCategory("Focus")]
		public bool CausesValidation
		{
			get { return Control.CausesValidation; }
			set { Control.CausesValidation = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the input focus can be moved into the hosted control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool CanFocus
		{
			get { return Control.CanFocus; }
		}

		/// <summary>
		/// Gets a value indicating whether the hosted control can be selected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanSelect
		{
			get { return Control.CanSelect; }
		}

		/// <summary>
		/// Gets a value indicating whether the hosted control has input focus.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override bool Focused
		{
			get { return Control.Focused; }
		}

		#endregion

		#region Font Properties

		/// <summary>
		/// Gets or sets the font for the hosted control.
		/// </summary>
		[Localizable(true), LocalizedDescription("InputControlHost.Font", "The font used to display text in the hosted control.")]
		[LocalizedCategory("Appearance")]
		public virtual Font Font
		{
			get { return Control.Font; }
			set { Control.Font = value; }
		}

		protected virtual bool ShouldSerializeFont()
		{
			C1InputPanel inputPanel = InputPanel;
			// Same rule as the colors: Font is compared with the panel's Font when there is one,
			// and otherwise with Control.DefaultFont.
			return (!Font.Equals((inputPanel != null) ? inputPanel.Font : Control.DefaultFont));
		}

		protected virtual void ResetFont()
		{
			Control.ResetFont();
		}

		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether the hosted component should draw text 
		/// right-to-left for RTL languages.
		/// </summary>
		[Localizable(true), LocalizedDescription("InputControlHost.RightToLeft", "Indicates whether the hosted control should draw right-to-left for RTL languages.")]
		[LocalizedCategory("Appearance")]
		public virtual RightToLeft RightToLeft
		{
			get { return Control.RightToLeft; }
			set { Control.RightToLeft = value; }
		}

		protected virtual bool ShouldSerializeRightToLeft()
		{
			C1InputPanel inputPanel = InputPanel;
			// RightToLeft is compared with the panel's value when there is one, and otherwise with
			// RightToLeft.No.
			return (!RightToLeft.Equals((inputPanel != null) ? inputPanel.RightToLeft : RightToLeft.No));
		}

		protected virtual void ResetRightToLeft()
		{
			Control.ResetRightToLeft();
		}

		/// <summary>
		/// Gets or sets the text associated with the control.
		/// </summary>
		public override string Text
		{
			get { return Control.Text; }
			set { Control.Text = value; }
		}

		#endregion

		#region Data properties

		/// <summary>
		/// Data binding does not apply to a hosted control. The setter drops any value, and the
		/// getter returns the base value unchanged.
		/// </summary>
		[Bindable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object BoundValue
		{
			get { return base.BoundValue; }
			set { }
		}

		/// <summary>
		/// Ignored for the same reason as BoundValue: any assignment is discarded.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override object DataSource
		{
			get { return base.DataSource; }
			set { }
		}

		/// <summary>
		/// Ignored for the same reason as BoundValue: any assignment is discarded.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
		{
			get { return base.DataField; }
			set { }
		}

		/// <summary>
		/// Ignored for the same reason as BoundValue: any assignment is discarded.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool DisableOnNoData
		{
			get { return base.DisableOnNoData; }
			set { }
		}

		#endregion

		/// <summary>
		/// Font padding is left to the hosted control, so assignments here are discarded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false), Localizable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool FontPadding
		{
			get { return base.FontPadding; }
			set { }
		}

		/// <summary>
		/// Occurs when the hosted control is resized.
		/// </summary>
		[LocalizedCategory("Layout")]
		[LocalizedDescription("InputControlHost.Resize", "Fires when the hosted control is resized.")]
		public event EventHandler Resize;

		/// <summary>
		/// Raises the <see cref="Resize"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnResize(EventArgs e)
		{
			if (Resize != null)
				Resize(this, e);
		}

		/// <summary>
		/// Occurs when the value of the BackColor property changes.
		/// </summary>
		[LocalizedCategory("Property Changed")]
		[LocalizedDescription("InputControlHost.BackColorChanged", "Fires when the value of the BackColor property changes.")]
		public event EventHandler BackColorChanged;

		/// <summary>
		/// Raises the <see cref="BackColorChanged"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnBackColorChanged(EventArgs e)
		{
			if (BackColorChanged != null)
				BackColorChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the ForeColor property changes.
		/// </summary>
		[LocalizedCategory("Property Changed")]
		[LocalizedDescription("InputControlHost.ForeColorChanged", "Fires when the value of the ForeColor property changes.")]
		public event EventHandler ForeColorChanged;

		/// <summary>
		/// Raises the <see cref="ForeColorChanged"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnForeColorChanged(EventArgs e)
		{
			if (ForeColorChanged != null)
				ForeColorChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the RightToLeft property changes.
		/// </summary>
		[LocalizedCategory("Property Changed")]
		[LocalizedDescription("InputControlHost.RightToLeftChanged", "Fires when the value of the RightToLeft property changes.")]
		public event EventHandler RightToLeftChanged;

		/// <summary>
		/// Raises the <see cref="RightToLeftChanged"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnRightToLeftChanged(EventArgs e)
		{
			if (RightToLeftChanged != null)
				RightToLeftChanged(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is entered.
		/// </summary>
		[LocalizedCategory("Focus")]
		[LocalizedDescription("InputControlHost.Enter", "Fires when the hosted control is entered.")]
		public event EventHandler Enter;

		/// <summary>
		/// Raises the <see cref="Enter"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnEnter(EventArgs e)
		{
			if (Enter != null)
				Enter(this, e);
		}

		/// <summary>
		/// Occurs when the input focus leaves the hosted control.
		/// </summary>
		[LocalizedCategory("Focus")]
		[LocalizedDescription("InputControlHost.Leave", "Fires when the input focus leaves the hosted control.")]
		public event EventHandler Leave;

		/// <summary>
		/// Raises the <see cref="Leave"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnLeave(EventArgs e)
		{
			if (Leave != null)
				Leave(this, e);
		}

		/// <summary>
		/// Occurs when the mouse pointer hovers over the hosted control.
		/// </summary>
		[LocalizedCategory("Mouse")]
		[LocalizedDescription("InputControlHost.MouseHover", "Fires when the mouse pointer hovers over the hosted control.")]
		public event EventHandler MouseHover;

		/// <summary>
		/// Raises the <see cref="MouseHover"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnMouseHover(EventArgs e)
		{
			if (MouseHover != null)
				MouseHover(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is redrawn.
		/// </summary>
		[LocalizedDescription("InputControlHost.Paint", "Fires when the hosted control is redrawn.")]
		[LocalizedCategory("Appearance")]
		public event PaintEventHandler Paint;

		/// <summary>
		/// Raises the <see cref="Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> containing the event data.</param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			if (Paint != null)
				Paint(this, e);
		}

		/// <summary>
		/// Occurs when the value of the Visible property changes.
		/// </summary>
		[LocalizedCategory("Property Changed")]
		[LocalizedDescription("InputControlHost.VisibleChanged", "Fires when the value of the Visible property changes.")]
		public event EventHandler VisibleChanged;

		/// <summary>
		/// Raises the <see cref="VisibleChanged"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnVisibleChanged(EventArgs e)
		{
			if (VisibleChanged != null)
				VisibleChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the Enabled property changes.
		/// </summary>
		[LocalizedCategory("Property Changed")]
		[LocalizedDescription("InputControlHost.EnabledChanged", "Fires when the value of the Enabled property changes.")]
		public event EventHandler EnabledChanged;

		/// <summary>
		/// Raises the <see cref="EnabledChanged"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnEnabledChanged(EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item and the user releases the mouse button, indicating 
		/// that the item should be dropped into the hosted control.
		/// </summary>
		[LocalizedCategory("Drag Drop")]
		[LocalizedDescription("InputControlHost.DragDrop", "Fires when the user drags an item and the user releases the mouse button, indicating that the item should be dropped into the hosted control.")]
		public event DragEventHandler DragDrop;

		/// <summary>
		/// Raises the <see cref="DragDrop"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		protected virtual void OnDragDrop(DragEventArgs e)
		{
			if (DragDrop != null)
				DragDrop(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item into the client area of the hosted control.
		/// </summary>
		[LocalizedCategory("Drag Drop")]
		[LocalizedDescription("InputControlHost.DragEnter", "Fires when the user drags an item into the client area of the hosted control.")]
		public event DragEventHandler DragEnter;

		/// <summary>
		/// Raises the <see cref="DragEnter"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		protected virtual void OnDragEnter(DragEventArgs e)
		{
			if (DragEnter != null)
				DragEnter(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item and the mouse pointer is no longer over the client area of the hosted control.
		/// </summary>
		[LocalizedCategory("Drag Drop")]
		[LocalizedDescription("InputControlHost.DragLeave", "Fires when the user drags an item and the mouse pointer is no longer over the client area of the hosted control.")]
		public event EventHandler DragLeave;

		/// <summary>
		/// Raises the <see cref="DragLeave"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnDragLeave(EventArgs e)
		{
			if (DragLeave != null)
				DragLeave(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item over the client area of the hosted control.
		/// </summary>
		[LocalizedCategory("Drag Drop")]
		[LocalizedDescription("InputControlHost.DragOver", "Fires when the user drags an item over the client area of the hosted control.")]
		public event DragEventHandler DragOver;

		/// <summary>
		/// Raises the <see cref="DragOver"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		protected virtual void OnDragOver(DragEventArgs e)
		{
			if (DragOver != null)
				DragOver(this, e);
		}

		/// <summary>
		/// Occurs during a drag-and-drop operation and allows the drag source to determine whether the drag-and-drop 
		/// operation should be canceled.
		/// </summary>
		[LocalizedCategory("Drag Drop")]
		[LocalizedDescription("InputControlHost.QueryContinueDrag", "Fires during a drag-and-drop operation and allows the drag source to determine whether the drag-and-drop operation should be canceled.")]
		public event QueryContinueDragEventHandler QueryContinueDrag;

		/// <summary>
		/// Raises the <see cref="QueryContinueDrag"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="QueryContinueDragEventArgs"/> instance containing the event data.</param>
		protected virtual void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (QueryContinueDrag != null)
				QueryContinueDrag(this, e);
		}

		/// <summary>
		/// Occurs during a drag operation.
		/// </summary>
		[LocalizedCategory("Drag Drop")]
		[LocalizedDescription("InputControlHost.GiveFeedback", "Fires during a drag operation.")]
		public event GiveFeedbackEventHandler GiveFeedback;

		/// <summary>
		/// Raises the <see cref="GiveFeedback"/> event. 
		/// </summary>
		/// <param name="e">The <see cref="GiveFeedbackEventArgs"/> instance containing the event data.</param>
		protected virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			if (GiveFeedback != null)
				GiveFeedback(this, e);
		}

		/// <summary>
		/// These events are hidden and are never raised by this class, since binding is disabled
		/// for the host.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler BoundValueChanged;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler ChangeCommitted;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler ChangeCanceled;

		/// <summary>
		/// Attempts to move input focus to the hosted control.
		/// </summary>
		/// <returns>true if the input focus request was successful; otherwise, false.</returns>
		public override bool Focus()
		{
			return Control.Focus();
		}

		/// <summary>
		/// Called when control's events should be handled via wrapper.
		/// </summary>
		/// <param name="control">The control that is hosted inside the InputControlHost.</param>
		/// <remarks>
		/// Overridden method must call base implementation first.
		/// </remarks>
		protected virtual void OnSubscribeControlEvents(Control control)
		{
			// Every handler added here must be removed in OnUnsubscribeControlEvents with the same
			// method. Otherwise the control keeps a reference to this host and goes on forwarding
			// events to it.
			control.Click += new EventHandler(_OnControlClick);
			control.BackColorChanged += new EventHandler(_OnControlBackColorChanged);
			control.DoubleClick += new EventHandler(_OnControlDoubleClick);
			control.DragDrop += new DragEventHandler(_OnControlDragDrop);
			control.DragEnter += new DragEventHandler(_OnControlDragEnter);
			control.DragLeave += new EventHandler(_OnControlDragLeave);
			control.DragOver += new DragEventHandler(_OnControlDragOver);
			control.Enter += new EventHandler(_OnControlEnter);
			control.EnabledChanged += new EventHandler(_OnControlEnabledChanged);
			control.ForeColorChanged += new EventHandler(_OnControlForeColorChanged);
			control.GiveFeedback += new GiveFeedbackEventHandler(_OnControlGiveFeedback);
			control.GotFocus += new EventHandler(_OnControlGotFocus);
			control.Leave += new EventHandler(_OnControlLeave);
			control.LostFocus += new EventHandler(_OnControlLostFocus);
			control.KeyDown += new KeyEventHandler(_OnControlKeyDown);
			control.KeyPress += new KeyPressEventHandler(_OnControlKeyPress);
			control.KeyUp += new KeyEventHandler(_OnControlKeyUp);
			control.MouseDown += new MouseEventHandler(_OnControlMouseDown);
			control.MouseEnter += new EventHandler(_OnControlMouseEnter);
			control.MouseHover += new EventHandler(_OnControlMouseHover);
			control.MouseLeave += new EventHandler(_OnControlMouseLeave);
			control.MouseMove += new MouseEventHandler(_OnControlMouseMove);
			control.MouseUp += new MouseEventHandler(_OnControlMouseUp);
			control.Paint += new PaintEventHandler(_OnControlPaint);
			control.QueryContinueDrag += new QueryContinueDragEventHandler(_OnControlQueryContinueDrag);
			control.Resize += new EventHandler(_OnControlResize);
			control.RightToLeftChanged += new EventHandler(_OnControlRightToLeftChanged);
			control.TextChanged += new EventHandler(_OnControlTextChanged);
			control.VisibleChanged += new EventHandler(_OnControlVisibleChanged);
			control.Validating += new System.ComponentModel.CancelEventHandler(this._OnControlValidating);
			control.Validated += new System.EventHandler(this._OnControlValidated);
		}

		/// <summary>
		/// Called when control's events should no longer be handled via wrapper.
		/// </summary>
		/// <param name="control">The control that is hosted inside the InputControlHost.</param>
		/// <remarks>
		/// Overridden method must call base implementation first.
		/// </remarks>
		protected virtual void OnUnsubscribeControlEvents(Control control)
		{
			// Mirrors OnSubscribeControlEvents entry for entry. Removing a delegate that was never
			// added has no effect.
			control.Click -= new EventHandler(_OnControlClick);
			control.BackColorChanged -= new EventHandler(_OnControlBackColorChanged);
			control.DoubleClick -= new EventHandler(_OnControlDoubleClick);
			control.DragDrop -= new DragEventHandler(_OnControlDragDrop);
			control.DragEnter -= new DragEventHandler(_OnControlDragEnter);
			control.DragLeave -= new EventHandler(_OnControlDragLeave);
			control.DragOver -= new DragEventHandler(_OnControlDragOver);
			control.Enter -= new EventHandler(_OnControlEnter);
			control.EnabledChanged -= new EventHandler(_OnControlEnabledChanged);
			control.ForeColorChanged -= new EventHandler(_OnControlForeColorChanged);
			control.GiveFeedback -= new GiveFeedbackEventHandler(_OnControlGiveFeedback);
			control.GotFocus -= new EventHandler(_OnControlGotFocus);
			control.Leave -= new EventHandler(_OnControlLeave);
			control.LostFocus -= new EventHandler(_OnControlLostFocus);
			control.KeyDown -= new KeyEventHandler(_OnControlKeyDown);
			control.KeyPress -= new KeyPressEventHandler(_OnControlKeyPress);
			control.KeyUp -= new KeyEventHandler(_OnControlKeyUp);
			control.MouseDown -= new MouseEventHandler(_OnControlMouseDown);
			control.MouseEnter -= new EventHandler(_OnControlMouseEnter);
			control.MouseHover -= new EventHandler(_OnControlMouseHover);
			control.MouseLeave -= new EventHandler(_OnControlMouseLeave);
			control.MouseMove -= new MouseEventHandler(_OnControlMouseMove);
			control.MouseUp -= new MouseEventHandler(_OnControlMouseUp);
			control.Paint -= new PaintEventHandler(_OnControlPaint);
			control.QueryContinueDrag -= new QueryContinueDragEventHandler(_OnControlQueryContinueDrag);
			control.Resize -= new EventHandler(_OnControlResize);
			control.RightToLeftChanged -= new EventHandler(_OnControlRightToLeftChanged);
			control.TextChanged -= new EventHandler(_OnControlTextChanged);
			control.VisibleChanged -= new EventHandler(_OnControlVisibleChanged);
			control.Validating -= new System.ComponentModel.CancelEventHandler(this._OnControlValidating);
			control.Validated -= new System.EventHandler(this._OnControlValidated);
		}

		#endregion

		#region Control wrappers

		void _OnControlClick(object sender, EventArgs e)
		{
			// Click and DoubleClick are raised through the base with false, unlike the other
			// events, which pass their own event data.
			RaiseClick(false);
		}

		void _OnControlBackColorChanged(object sender, EventArgs e)
		{
			// Once this host is disposed, the control may still fire events. The IsDisposed checks
			// stop them from reaching handlers of the disposed host.
			if (IsDisposed)
				return;

			OnBackColorChanged(e);
		}

		void _OnControlDoubleClick(object sender, EventArgs e)
		{
			RaiseDoubleClick(false);
		}

		void _OnControlDragDrop(object sender, DragEventArgs e)
		{
			if (IsDisposed)
				return;

			OnDragDrop(e);
		}

		void _OnControlDragEnter(object sender, DragEventArgs e)
		{
			if (IsDisposed)
				return;

			OnDragEnter(e);
		}

		void _OnControlDragLeave(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnDragLeave(e);
		}

		void _OnControlDragOver(object sender, DragEventArgs e)
		{
			if (IsDisposed)
				return;

			OnDragOver(e);
		}

		void _OnControlEnter(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnEnter(e);
		}

		void _OnControlEnabledChanged(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnEnabledChanged(e);
		}

		void _OnControlForeColorChanged(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnForeColorChanged(e);
		}

		void _OnControlGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if (IsDisposed)
				return;

			OnGiveFeedback(e);
		}

		void _OnControlGotFocus(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			// While the panel is in design mode, the control's GotFocus
			// is swallowed, and no focus style or GotFocus event is raised for it.
			if (XInputControlHost.IsDesignMode())
			{
				return;
			}
			else if (InputPanel != null && InputPanel.xInputElement != null && !ReferenceEquals(InputPanel.xInputElement, XInputElement))
			{
				bool oldHandleElementFocus = InputPanel.HandleElementFocus;
				InputPanel.HandleElementFocus = false;
				InputPanel.Focus();
				InputPanel.HandleElementFocus = oldHandleElementFocus;
				InputPanel.xInputElement.ResetFocusStyle();
				return;
			}

			// Runs only when the element is not yet the panel's focused element. ResetFocusStyle
			// is called with force focus on so that the element takes focus even when the panel's
			// own state would skip the request. Force focus is switched off straight after, so it
			// affects this one call only.
			if (!XInputControlHost.IsFocusedElement())
			{
				// force focus to element even if already focused to address the following scenario:
				// 1. element B is focused, element A had focus 
				// 2. click element A, GotFocus is issued. 
				// 3. async Focus() is called on element A, but it wont get focus, because the panel still thinks A doesn't have focus.
				XInputControlHost.SetForceFocus(true);
				XInputControlHost.ResetFocusStyle();
				XInputControlHost.SetForceFocus(false);
			}

			this.RaiseGotFocus();
		}

		void _OnControlLeave(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnLeave(e);
		}

		void _OnControlLostFocus(object sender, EventArgs e)
		{
			// Focus, key, mouse and text events are passed on without the IsDisposed check.
			this.RaiseLostFocus();
		}

		void _OnControlKeyDown(object sender, KeyEventArgs e)
		{
			this.RaiseKeyDown(e);
		}

		void _OnControlKeyPress(object sender, KeyPressEventArgs e)
		{
			this.RaiseKeyPress(e);
		}

		void _OnControlKeyUp(object sender, KeyEventArgs e)
		{
			this.RaiseKeyUp(e);
		}

		void _OnControlMouseDown(object sender, MouseEventArgs e)
		{
			RaiseMouseDown(e);
		}

		void _OnControlMouseEnter(object sender, EventArgs e)
		{
			this.RaiseMouseEnter(e);
		}

		void _OnControlMouseHover(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnMouseHover(e);
		}

		void _OnControlMouseLeave(object sender, EventArgs e)
		{
			this.RaiseMouseLeave(e);
		}

		void _OnControlMouseMove(object sender, MouseEventArgs e)
		{
			this.RaiseMouseMove(e);
		}

		void _OnControlMouseUp(object sender, MouseEventArgs e)
		{
			this.RaiseMouseUp(e);
		}

		void _OnControlPaint(object sender, PaintEventArgs e)
		{
			if (IsDisposed)
				return;

			OnPaint(e);
		}

		void _OnControlQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			if (IsDisposed)
				return;

			OnQueryContinueDrag(e);
		}

		void _OnControlResize(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnResize(e);
		}

		void _OnControlRightToLeftChanged(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			OnRightToLeftChanged(e);
		}

		void _OnControlTextChanged(object sender, EventArgs e)
		{
			RaiseTextChanged();
		}

		void _OnControlVisibleChanged(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;

			// VisibleChanged is raised only when the element's own visibility matches the
			// control's Visible value and every parent is visible. A change caused by hiding a
			// parent, or one the element has not yet picked up, therefore raises nothing.
			if (XInputControlHost.IsVisible == Control.Visible && XInputControlHost.IsVisibleInTree)
				OnVisibleChanged(e);
		}

		void _OnControlValidating(object sender, CancelEventArgs e) 
		{
			if (IsDisposed)
				return;

			// Validation in design mode is not passed on, so panel-level Validating
			// handlers never see it.
			if (XInputControlHost.IsDesignMode())
				return;

			this.RaiseValidating(e);
		}

		void _OnControlValidated(object sender, EventArgs e) 
		{
			if (IsDisposed)
				return;

			// Same rule as Validating: Validated is not raised in design mode.
			if (XInputControlHost.IsDesignMode())
				return;

			this.RaiseValidated(e);
		}

		#endregion

		#region Elements wrappers

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputControlHost;
		}

		protected override bool ShouldSerializeElementHeight()
		{
			// The height is written only when it is -1, or when the element is not spread
			// vertically. A spread element gets its height from layout.
			return (Height == -1 || EffectiveVerticalAlign != InputContentAlignment.Spread);
		}

		/// <summary>
		/// Left empty on purpose. The base reset would force Height to DefaultHeight, and the
		/// element manages this value itself.
		/// </summary>
		protected override void ResetElementHeight()
		{
			// this property needs to be managed by element, 
			// our base implementation isn't applicable here because it would set Height to DefaultHeight
		}

		protected override bool ShouldSerializeElementWidth()
		{
			// Same rule as height, for the horizontal alignment.
			return (Width == -1 || EffectiveHorizontalAlign != InputContentAlignment.Spread);
		}

		protected override void ResetElementWidth()
		{
			// this property needs to be managed by element, 
			// our base implementation isn't applicable here because it would set Width to DefaultWidth
		}

		internal override Control ContainedControl
		{
			get { return Control; }
		}

		#endregion
		#region Internal

		/// <summary>
		/// Binding events are never attached, which matches the no-op data properties above.
		/// </summary>
		internal override bool ShouldAttachBindingEvents
		{
			get { return false; }
		}

		/// <summary>
		/// The base does not handle double clicks for this element. They come only from the
		/// control's DoubleClick through RaiseDoubleClick.
		/// </summary>
		internal override bool SupportDoubleClick
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Mouse input comes from the hosted control's own mouse events instead of element hit
		/// testing.
		/// </summary>
		internal override bool SupportMouseEvents
		{
			get
			{
				return false;
			}
		}

		internal override void UpdateReadOnly()
		{
			Control control = this.Control;
			if (control != null)
			{
				try
				{
					// Any control type with a writable bool ReadOnly property, such as TextBox,
					// follows the panel's read-only state. Controls without one are left
					// unchanged.
					PropertyInfo pi = control.GetType().GetProperty("ReadOnly", typeof(bool));
					if (pi != null && pi.CanWrite)
						pi.SetValue(control, IsReadOnly, new object[0]);
				}
				catch
				{
					// ignore any errors
				}
			}			
		}

		internal override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			Control control = Control;
			C1InputPanel inputPanel = InputPanel;
			// The control shares the panel's BindingContext so that its own bindings use the same
			// currency managers. When there is no panel or control, nothing is changed.
			if (control != null && inputPanel != null)
				control.BindingContext = inputPanel.BindingContext;
		}

		/// <summary>
		/// Exposed for the hosted control element.
		/// </summary>
		internal void AttachControlEvents(Control control) 
		{
			OnSubscribeControlEvents(control);
		}

		/// <summary>
		/// Exposed for the hosted control element.
		/// </summary>
		internal void DetachControlEvents(Control control) 
		{
			OnUnsubscribeControlEvents(control);
		}

		private PanelControlElement XInputControlHost
		{
			// Throws InvalidCastException if XInputElement is not a HostedControlElement. When it
			// is null, the result is also null.
			get { return (PanelControlElement)XInputElement; }
		}

		#endregion
	}
	#endregion
}
