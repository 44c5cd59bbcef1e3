using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Util.Localization;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Drawing.Imaging;
using System.Globalization;
using System.Threading;
using System.Drawing.Design;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a component that allows navigating through data records associated with <see cref="C1InputPanel"/> controls.
	/// </summary>
    [DefaultEvent("ButtonClick")]
	public class InputDataNavigator : InputComponent
	{
		string _countLabelFormat;
		CurrencyManager _cm;
		// The position the navigator shows; see OnCurrencyManagerListChanged.
		int _shownPosition = -1;

		#region Events

		CancelEventHandler _confirmDelete;
		/// <summary>
		/// Occurs before deleting a row. Allows to ask the user and cancel deleting if necessary.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.ConfirmDelete", "Occurs before deleting a row. Allows to ask the user and cancel deleting if necessary."),
		LocalizedCategory("Behavior")
		]
		public event CancelEventHandler ConfirmDelete
		{
			add
			{
				CancelEventHandler old;
				CancelEventHandler cur = _confirmDelete;
				// Lock-free add: Delegate.Combine builds a new delegate, and CompareExchange
				// stores it only if the field still holds the value read into old. If another
				// thread changed the field in between, the loop retries from the value it found,
				// so no concurrent subscription is lost. The loop test casts to object so it
				// compares references; the delegate == operator compares invocation lists and
				// could end the loop on a different but equal delegate. The other events in this
				// region use the same pattern.
				do
				{
					old = cur;
					CancelEventHandler newHandler = (CancelEventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _confirmDelete, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				CancelEventHandler old;
				CancelEventHandler cur = _confirmDelete;
				// Same retry loop as add, using Delegate.Remove; removing a handler that is not
				// subscribed leaves the list unchanged and still ends the loop.
				do
				{
					old = cur;
					CancelEventHandler newHandler = (CancelEventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _confirmDelete, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}

		/// <summary>
		/// Raises the <see cref="ConfirmDelete"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnConfirmDelete(CancelEventArgs e)
		{
			if (_confirmDelete != null) _confirmDelete(this, e);
		}

		internal void RaiseConfirmDelete(CancelEventArgs e)
		{
			// Handlers are not called after disposal; Cancel stays as it was passed in.
			if (IsDisposed) return;
			OnConfirmDelete(e);
		}

		InputNavigatorEditingEventHandler _editing;
		/// <summary>
		/// Occurs when the 'Edit' button has been clicked.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.Editing", "Occurs when the 'Edit' button has been clicked."),
		LocalizedCategory("Action")
		]
		public event InputNavigatorEditingEventHandler Editing
		{
			add
			{
				InputNavigatorEditingEventHandler old;
				InputNavigatorEditingEventHandler cur = _editing;
				do
				{
					old = cur;
					InputNavigatorEditingEventHandler newHandler = (InputNavigatorEditingEventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _editing, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				InputNavigatorEditingEventHandler old;
				InputNavigatorEditingEventHandler cur = _editing;
				do
				{
					old = cur;
					InputNavigatorEditingEventHandler newHandler = (InputNavigatorEditingEventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _editing, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="Editing"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnEditing(InputNavigatorEditingEventArgs e)
		{
			if (_editing != null) _editing( this, e );
		}

		internal void RaiseEditing(int rowIndex)
		{
			if (!IsDisposed)
				OnEditing( new InputNavigatorEditingEventArgs( rowIndex ) );
		}

		EventHandler _saveData;
		/// <summary>
		/// Occurs when the 'Save Data' button has been clicked.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.SaveData", "Occurs when the 'Save Data' button has been clicked."),
		LocalizedCategory("Action")
		]
		public event EventHandler SaveData
		{
			add
			{
				EventHandler old;
				EventHandler cur = _saveData;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _saveData, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _saveData;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _saveData, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="SaveData"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnSaveData(EventArgs e)
		{
			if (_saveData != null) _saveData(this, e);
		}

		internal void RaiseSaveData()
		{
			if (!IsDisposed)
				OnSaveData(EventArgs.Empty);
		}

		EventHandler _reloadData;
		/// <summary>
		/// Occurs when the 'Reload Data' button has been clicked.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.ReloadData", "Occurs when the 'Reload Data' button has been clicked."),
		LocalizedCategory("Action")
		]
		public event EventHandler ReloadData
		{
			add
			{
				EventHandler old;
				EventHandler cur = _reloadData;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _reloadData, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _reloadData;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _reloadData, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="ReloadData"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnReloadData(EventArgs e)
		{
			if (_reloadData != null) _reloadData(this, e);
		}

		internal void RaiseReloadData()
		{
			if (!IsDisposed)
				OnReloadData(EventArgs.Empty);
		}

		EventHandler _positionChanged;
		/// <summary>
		/// Occurs when the current position has been changed.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.PositionChanged", "Occurs when the current position has been changed."),
		LocalizedCategory("Behavior")
		]
		public event EventHandler PositionChanged
		{
			add
			{
				EventHandler old;
				EventHandler cur = _positionChanged;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _positionChanged, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _positionChanged;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _positionChanged, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="PositionChanged"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnPositionChanged(EventArgs e)
		{
			if (_positionChanged != null) _positionChanged(this, e);
		}

		internal void RaisePositionChanged()
		{
			if (!IsDisposed)
				OnPositionChanged(EventArgs.Empty);
		}

		InputNavigatorErrorEventHandler _error;
		/// <summary>
		/// Occurs when an exception is thrown performing an action on button click.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.Error", "Occurs when an exception is thrown performing an action on button click."),
		LocalizedCategory("Behavior")
		]
		public event InputNavigatorErrorEventHandler Error
		{
			add
			{
				InputNavigatorErrorEventHandler old;
				InputNavigatorErrorEventHandler cur = _error;
				do
				{
					old = cur;
					InputNavigatorErrorEventHandler newHandler = (InputNavigatorErrorEventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _error, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				InputNavigatorErrorEventHandler old;
				InputNavigatorErrorEventHandler cur = _error;
				do
				{
					old = cur;
					InputNavigatorErrorEventHandler newHandler = (InputNavigatorErrorEventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _error, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="Error"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnError(InputNavigatorErrorEventArgs e)
		{
			if (_error != null) _error(this, e);
		}

		internal void RaiseError(InputNavigatorErrorEventArgs e)
		{
			if (!IsDisposed)
				OnError(e);
		}

		InputNavigatorClickEventHandler _beforeButtonClick;
		/// <summary>
		/// Occurs when a navigator button is clicked, before its built-in processing.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.BeforeButtonClick", "Occurs when a navigator button is clicked, before its built-in processing."),
		LocalizedCategory("Behavior")
		]
		public event InputNavigatorClickEventHandler BeforeButtonClick
		{
			add
			{
				InputNavigatorClickEventHandler old;
				InputNavigatorClickEventHandler cur = _beforeButtonClick;
				do
				{
					old = cur;
					InputNavigatorClickEventHandler newHandler = (InputNavigatorClickEventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _beforeButtonClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				InputNavigatorClickEventHandler old;
				InputNavigatorClickEventHandler cur = _beforeButtonClick;
				do
				{
					old = cur;
					InputNavigatorClickEventHandler newHandler = (InputNavigatorClickEventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _beforeButtonClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="BeforeButtonClick"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnBeforeButtonClick(InputNavigatorClickEventArgs e)
		{
			if (_beforeButtonClick != null) _beforeButtonClick(this, e);
		}

		InputNavigatorClickEventHandler _buttonClick;
		/// <summary>
		/// Occurs when a navigator button is clicked.
		/// </summary>
		[
		LocalizedDescription("InputDataNavigator.ButtonClick", "Occurs when a navigator button is clicked."),
		LocalizedCategory("Behavior")
		]
		public event InputNavigatorClickEventHandler ButtonClick
		{
			add
			{
				InputNavigatorClickEventHandler old;
				InputNavigatorClickEventHandler cur = _buttonClick;
				do
				{
					old = cur;
					InputNavigatorClickEventHandler newHandler = (InputNavigatorClickEventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _buttonClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				InputNavigatorClickEventHandler old;
				InputNavigatorClickEventHandler cur = _buttonClick;
				do
				{
					old = cur;
					InputNavigatorClickEventHandler newHandler = (InputNavigatorClickEventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _buttonClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		/// <summary>
		/// Raises the <see cref="ButtonClick"/> event.
		/// </summary>
		/// <param name="e">Contains data related to event.</param>
		protected virtual void OnButtonClick(InputNavigatorClickEventArgs e)
		{
			// Order matters: BeforeButtonClick runs first so a handler can set Handled and skip
			// the built-in action below. IsDisposed is checked again before each stage because a
			// handler or the action itself may dispose the navigator.
			if (!IsDisposed)
				OnBeforeButtonClick(e);
			// The built-in action runs only if no BeforeButtonClick handler marked the event
			// handled.
			if (!IsDisposed && !e.Handled)
			{
				switch (e.Button)
				{
					case InputNavigatorButton.MoveFirst:
						this.XInputDataNavigator.MoveToFirst();
						break;
					case InputNavigatorButton.MovePrevious:
						// The false argument is passed for both single-step moves; MoveToFirst and
						// MoveToLast take no argument.
						this.XInputDataNavigator.MoveToPrevious(false);
						break;
					case InputNavigatorButton.MoveNext:
						this.XInputDataNavigator.MoveToNext(false);
						break;
					case InputNavigatorButton.MoveLast:
						this.XInputDataNavigator.MoveToLast();
						break;
					case InputNavigatorButton.AddNew:
						this.XInputDataNavigator.AddNewRecord();
						break;
					case InputNavigatorButton.Delete:
						this.XInputDataNavigator.DeleteRecord();
						break;
					case InputNavigatorButton.Edit:
						this.XInputDataNavigator.EditRecord();
						break;
					case InputNavigatorButton.Apply:
						this.XInputDataNavigator.ApplyRecord();
						break;
					case InputNavigatorButton.Cancel:
						this.XInputDataNavigator.CancelRecord();
						break;
					case InputNavigatorButton.Save:
						this.XInputDataNavigator.SaveRecords();
						break;
					case InputNavigatorButton.Reload:
						this.XInputDataNavigator.ReloadRecords();
						break;
				}
			}
			// ButtonClick is raised even when BeforeButtonClick set Handled, so it always sees the
			// same args object, with Handled as left by the earlier handlers.
			if (!IsDisposed && _buttonClick != null)
				_buttonClick(this, e);
		}

		internal void PerformButtonClick(InputNavigatorButton button)
		{
			if (IsDisposed) return;
			// MovePrevious and MoveNext repeat while held (see MoveButtonPressDelay and
			// MoveButtonPressInterval), so they keep mouse capture. Every other button acts once
			// and releases capture before validation and the action run.
			if (button != InputNavigatorButton.MovePrevious && button != InputNavigatorButton.MoveNext)
				NativeMethods.ReleaseCapture();
			// The click is dropped if validation of the focused control on the top-level container
			// is cancelled. This stops a move or save from leaving an invalid edit behind.
			if (Validate())
			{
				this.OnButtonClick(new InputNavigatorClickEventArgs(button));
			}
		}

		CancelEventHandler _cancelEvent;
		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event CancelEventHandler Validating
		{
			add
			{
				CancelEventHandler old;
				CancelEventHandler cur = _cancelEvent;
				do
				{
					old = cur;
					CancelEventHandler newHandler = (CancelEventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _cancelEvent, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				CancelEventHandler old;
				CancelEventHandler cur = _cancelEvent;
				do
				{
					old = cur;
					CancelEventHandler newHandler = (CancelEventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _cancelEvent, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		EventHandler _eventValidated;
		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Validated
		{
			add
			{
				EventHandler old;
				EventHandler cur = _eventValidated;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _eventValidated, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _eventValidated;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _eventValidated, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		EventHandler _eventClick;
		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Click
		{
			add
			{
				EventHandler old;
				EventHandler cur = _eventClick;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _eventClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _eventClick;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _eventClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}

		EventHandler _eventDoubleClick;
		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DoubleClick
		{
			add
			{
				EventHandler old;
				EventHandler cur = _eventDoubleClick;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _eventDoubleClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _eventDoubleClick;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _eventDoubleClick, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}
		EventHandler _eventTextChanged;
		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
				EventHandler old;
				EventHandler cur = _eventTextChanged;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old , value);
					cur = Interlocked.CompareExchange(ref _eventTextChanged, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _eventTextChanged;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _eventTextChanged, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}

		EventHandler _boundValueChanged;
		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BoundValueChanged
		{
			add
			{
				EventHandler old;
				EventHandler cur = _boundValueChanged;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Combine(old, value);
					cur = Interlocked.CompareExchange(ref _boundValueChanged, newHandler, old);
				}
				while((object) cur != (object) old);
			}
			remove
			{
				EventHandler old;
				EventHandler cur = _boundValueChanged;
				do
				{
					old = cur;
					EventHandler newHandler = (EventHandler)Delegate.Remove(old, value);
					cur = Interlocked.CompareExchange(ref _boundValueChanged, newHandler, old);
				}
				while((object) cur != (object) old);
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="InputDataNavigator"/> class.
		/// </summary>
		public InputDataNavigator()
		{
		}

		#region ** instance initializing

		internal override void CreateElement()
		{
			// The field is set directly rather than through CountLabelFormat, because that setter
			// calls UpdateCountLabel on the element, which does not exist until the next line.
			_countLabelFormat = DefaultCountLabelFormat;
			this.XInputElement = new NavigatorPanel(this);
			// This must follow the element's creation, because PositionWidth forwards to the
			// element.
			this.PositionWidth = 50;
		}

		internal override void InitializeNewItem(InputComponentCollection collection)
		{
			// The resource strip holds 11 equal-width images side by side. Indexes 0 to 10 follow
			// the button order below, from MoveFirst to Reload.
			Image img = InputUtil.GetImageFromResource("NavigatorImages.png");
			this.MoveFirstImage = InputUtil.ExtractImageH(img, 0, 11);
			// The button text is the same value that the tooltip properties expose. New items
			// start with localized tooltips, even though the tooltip DefaultValue is empty.
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MoveFirst,
				Localizer.GetString("Move First"));
			this.MovePreviousImage = InputUtil.ExtractImageH(img, 1, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MovePrevious,
				Localizer.GetString("Move Previous"));
			this.MoveNextImage = InputUtil.ExtractImageH(img, 2, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MoveNext,
				Localizer.GetString("Move Next"));
			this.MoveLastImage = InputUtil.ExtractImageH(img, 3, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MoveLast,
				Localizer.GetString("Move Last"));
			this.AddNewImage = InputUtil.ExtractImageH(img, 4, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.AddNew,
				Localizer.GetString("Add New"));
			this.DeleteImage = InputUtil.ExtractImageH(img, 5, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Delete,
				Localizer.GetString("Delete"));
			this.EditImage = InputUtil.ExtractImageH(img, 6, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Edit,
				Localizer.GetString("Edit"));
			this.ApplyImage = InputUtil.ExtractImageH(img, 7, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Apply,
				Localizer.GetString("Apply Changes"));
			this.CancelImage = InputUtil.ExtractImageH(img, 8, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Cancel,
				Localizer.GetString("Cancel Changes"));
			this.SaveImage = InputUtil.ExtractImageH(img, 9, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Save,
				Localizer.GetString("Save Data"));
			this.ReloadImage = InputUtil.ExtractImageH(img, 10, 11);
			this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Reload,
				Localizer.GetString("Reload Data"));
			// These values are the same defaults used by Load, Save and the DefaultValue
			// attributes.
			this.MoveButtonPressDelay = 500;
			this.MoveButtonPressInterval = 150;
		}

		internal override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Each BindingContext hands out its own managers, so a new context requires a new
			// lookup.
			this.FindParentCurrencyManager();
		}

		internal override void UpdateDataSource(object dataSource, object prevDataSource)
		{
			// Rebinding happens only when the navigator was bound to the source being replaced. A
			// navigator bound to some other source keeps its binding. This runs before the base
			// update.
			if (this.boundDataSource == prevDataSource)
			{
				this.SetDataBinding(dataSource, this.dataFieldName);
			}
			base.UpdateDataSource(dataSource, prevDataSource);
		}

		void FindParentCurrencyManager()
		{
			C1InputPanel inputPanel = this.InputPanel;
			CurrencyManager newCurrencyManager = null;
			// A CurrencyManager is resolved only at run time, once the panel has finished
			// initializing and a data source is set. In design mode or during initialization the
			// manager ends up null, and the navigator behaves as unbound.
			if (this.boundDataSource != null && inputPanel != null && !inputPanel.InDesignMode && !inputPanel.Initializing)
			{
				BindingContext bindingContext = inputPanel.BindingContext;
				if (bindingContext != null)
					newCurrencyManager = bindingContext[this.boundDataSource, this.dataFieldName] as CurrencyManager;
			}
			if (newCurrencyManager != this._cm)
			{
				// Handlers are detached from the old manager before the field is replaced.
				// Otherwise a later rebind would leave the old list updating this navigator.
				if (this._cm != null)
				{
					this._cm.PositionChanged -= new EventHandler(this.OnCurrencyManagerPositionChanged);
					this._cm.ListChanged -= new ListChangedEventHandler( this.OnCurrencyManagerListChanged );
				}
				this._cm = newCurrencyManager;
				this._shownPosition = (newCurrencyManager != null) ? newCurrencyManager.Position : -1;
				if (newCurrencyManager != null)
				{
					this._cm.PositionChanged += new EventHandler(this.OnCurrencyManagerPositionChanged);
					this._cm.ListChanged += new ListChangedEventHandler(this.OnCurrencyManagerListChanged);
				}
				// The buttons, position box and count label are refreshed only when the manager
				// instance actually changes, including a change to or from null.
				this.XInputDataNavigator.UpdateButtonStates();
				this.XInputDataNavigator.UpdatePosition();
				this.XInputDataNavigator.UpdateCountLabel();
			}
		}

		void OnCurrencyManagerPositionChanged(object sender, EventArgs e)
		{
			// The UI is updated before PositionChanged is raised, so handlers read the new
			// position and button states.
			this._shownPosition = this._cm.Position;
			// Mono's CurrencyManager begins no edit on the row it moves to (.NET's does),
			// so Cancel could not take back the changes made there.
			IEditableObject current = (this._cm.Position >= 0 && this._cm.Position < this._cm.Count) ? this._cm.Current as IEditableObject : null;
			if (current != null)
				current.BeginEdit();
			this.XInputDataNavigator.UpdateButtonStates();
			this.XInputDataNavigator.UpdatePosition();
			this.RaisePositionChanged();
		}

		void OnCurrencyManagerListChanged(object sender, ListChangedEventArgs e)
		{
			// A Reset can change the current row without a separate position event, so the
			// position box is refreshed only then. Item adds and removes refresh only the buttons
			// and the count.
			if (e.ListChangedType == ListChangedType.Reset)
			{
				this.XInputDataNavigator.UpdatePosition();
			}
			this.XInputDataNavigator.UpdateButtonStates();
			this.XInputDataNavigator.UpdateCountLabel();
			// Mono's CurrencyManager moves the position off a deleted row without raising
			// PositionChanged, so a position moved that way is taken up here.
			if (this._cm != null && this._cm.Position != this._shownPosition)
				this.OnCurrencyManagerPositionChanged(sender, EventArgs.Empty);
		}

		#endregion

		#region ** serialization

		internal override void Load(System.Xml.XmlNode node)
		{
			this.LoadAttributes(node, DisplayFlags.Flag32 | DisplayFlags.Flag128);
			string s;
			TypeConverter converter;

			// Every setting falls back to its default when its attribute is absent, so loading
			// into a used instance leaves no stale values. The fallbacks must match the defaults
			// Save omits: All, false, "-1, -1", MiddleCenter, Scale, 50, Left, 500 and 150.
			s = InputUtil.Read(node, "navigatorItems", string.Empty);
			if (s.Length > 0)
			{
				converter = TypeDescriptor.GetConverter(typeof(InputNavigatorItems));
				// The invariant culture is used here to match Save, so a file parses the same way
				// under any locale.
				this.NavigatorItems = (InputNavigatorItems)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			else
			{
				this.NavigatorItems = InputNavigatorItems.All;
			}

			this.ShowEditButton = InputUtil.Read(node, "showEditButton", false);
			this.ShowSaveButton = InputUtil.Read(node, "showSaveButton", false);
			this.ShowReloadButton = InputUtil.Read(node, "showReloadButton", false);

			converter = TypeDescriptor.GetConverter(typeof(Size));
			// "-1, -1" is the invariant converter form of Size(-1, -1), the same string as
			// ImageSize's DefaultValue and the default Save compares against.
			s = InputUtil.Read(node, "imageSize", "-1, -1");
			this.ImageSize = (Size)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);

			s = InputUtil.Read(node, "imageAlign", string.Empty);
			if (s.Length > 0)
			{
				// Enum.Parse is case-sensitive here and throws on a name that is not in
				// InputImageAlignment.
				this.ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), s);
			}
			else
			{
				this.ImageAlign = InputImageAlignment.MiddleCenter;
			}

			s = InputUtil.Read(node, "imageScaling", string.Empty);
			if (s.Length > 0)
			{
				this.ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), s);
			}
			else
			{
				this.ImageScaling = InputImageScaling.Scale;
			}

			this.PositionWidth = InputUtil.Read(node, "positionWidth", 50);

			s = InputUtil.Read(node, "textAlign", string.Empty);
			if (s.Length > 0)
			{
				this.TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
			}
			else
			{
				this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			}

			s = InputUtil.Read(node, "countLabelFormat", string.Empty);
			if (s.Length > 0)
			{
				this.CountLabelFormat = s;
			}
			else
			{
				this.ResetCountLabelFormat();
			}

			s = InputUtil.Read(node, "wrongPositionErrorText", string.Empty);
			if (s.Length > 0)
			{
				this.WrongPositionErrorText = s;
			}
			else
			{
				this.ResetWrongPositionErrorText();
			}

			// 500 and 150 match the values InitializeNewItem assigns and the DefaultValue
			// attributes on the two properties.
			this.MoveButtonPressDelay = InputUtil.Read(node, "moveButtonPressDelay", 500);
			this.MoveButtonPressInterval = InputUtil.Read(node, "moveButtonPressInterval", 150);

			// Tooltips fall back to empty when absent, not to the localized names
			// InitializeNewItem sets. A new item saved and loaded therefore keeps its names only
			// if Save wrote them.
			this.MoveFirstToolTip = InputUtil.Read(node, "moveFirstToolTip", string.Empty);
			this.MovePreviousToolTip = InputUtil.Read(node, "movePreviousToolTip", string.Empty);
			this.MoveNextToolTip = InputUtil.Read(node, "moveNextToolTip", string.Empty);
			this.MoveLastToolTip = InputUtil.Read(node, "moveLastToolTip", string.Empty);
			this.AddNewToolTip = InputUtil.Read(node, "addNewToolTip", string.Empty);
			this.DeleteToolTip = InputUtil.Read(node, "deleteToolTip", string.Empty);
			this.EditToolTip = InputUtil.Read(node, "editToolTip", string.Empty);
			this.ApplyToolTip = InputUtil.Read(node, "applyToolTip", string.Empty);
			this.CancelToolTip = InputUtil.Read(node, "cancelToolTip", string.Empty);
			this.SaveToolTip = InputUtil.Read(node, "saveToolTip", string.Empty);
			this.ReloadToolTip = InputUtil.Read(node, "reloadToolTip", string.Empty);

			this.MoveFirstImage = InputUtil.ReadImage(node, "moveFirstImage");
			this.MovePreviousImage = InputUtil.ReadImage(node, "movePreviousImage");
			this.MoveNextImage = InputUtil.ReadImage(node, "moveNextImage");
			this.MoveLastImage = InputUtil.ReadImage(node, "moveLastImage");
			this.AddNewImage = InputUtil.ReadImage(node, "addNewImage");
			this.DeleteImage = InputUtil.ReadImage(node, "deleteImage");
			this.EditImage = InputUtil.ReadImage(node, "editImage");
			this.ApplyImage = InputUtil.ReadImage(node, "applyImage");
			this.CancelImage = InputUtil.ReadImage(node, "cancelImage");
			this.SaveImage = InputUtil.ReadImage(node, "saveImage");
			this.ReloadImage = InputUtil.ReadImage(node, "reloadImage");
		}

		internal override void Save(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("dataNavigator");
			this.SaveAttributes(writer, DisplayFlags.Flag32 | DisplayFlags.Flag128);
			string s;
			TypeConverter converter;

			// Attributes are written only when they differ from the defaults Load falls back to.
			// Changing a default here requires the same change in Load and in the DefaultValue
			// attribute.
			if (this.NavigatorItems != InputNavigatorItems.All)
			{
				converter = TypeDescriptor.GetConverter(typeof(InputNavigatorItems));
				writer.WriteAttributeString("navigatorItems", converter.ConvertToString(null, CultureInfo.InvariantCulture, this.NavigatorItems));
			}

			InputUtil.Write(writer, "showEditButton", this.ShowEditButton, false);
			InputUtil.Write(writer, "showSaveButton", this.ShowSaveButton, false);
			InputUtil.Write(writer, "showReloadButton", this.ShowReloadButton, false);

			// The invariant culture keeps the text identical across locales, so it compares equal
			// to the "-1, -1" default.
			converter = TypeDescriptor.GetConverter(typeof(Size));
			s = converter.ConvertToString(null, CultureInfo.InvariantCulture, this.ImageSize);
			InputUtil.Write(writer, "imageSize", s, "-1, -1");

			if (this.ImageAlign != InputImageAlignment.MiddleCenter)
			{
				writer.WriteAttributeString("imageAlign", this.ImageAlign.ToString());
			}

			if (this.ImageScaling != InputImageScaling.Scale)
			{
				writer.WriteAttributeString("imageScaling", this.ImageScaling.ToString());
			}

			InputUtil.Write(writer, "positionWidth", this.PositionWidth, 50);

			if (this.TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
			{
				writer.WriteAttributeString("textAlign", this.TextAlign.ToString());
			}

			// XmlWriter accepts attributes only before the element's content. Anything that writes
			// child content must therefore stay after the attribute writes.
			if (this.ShouldSerializeCountLabelFormat())
			{
				writer.WriteAttributeString("countLabelFormat", this.CountLabelFormat);
			}

			if (this.ShouldSerializeWrongPositionErrorText())
			{
				writer.WriteAttributeString("wrongPositionErrorText", this.WrongPositionErrorText);
			}

			InputUtil.Write(writer, "moveButtonPressDelay", this.MoveButtonPressDelay, 500);
			InputUtil.Write(writer, "moveButtonPressInterval", this.MoveButtonPressInterval, 150);

			InputUtil.Write(writer, "moveFirstToolTip", this.MoveFirstToolTip, string.Empty);
			InputUtil.Write(writer, "movePreviousToolTip", this.MovePreviousToolTip, string.Empty);
			InputUtil.Write(writer, "moveNextToolTip", this.MoveNextToolTip, string.Empty);
			InputUtil.Write(writer, "moveLastToolTip", this.MoveLastToolTip, string.Empty);
			InputUtil.Write(writer, "addNewToolTip", this.AddNewToolTip, string.Empty);
			InputUtil.Write(writer, "deleteToolTip", this.DeleteToolTip, string.Empty);
			InputUtil.Write(writer, "editToolTip", this.EditToolTip, string.Empty);
			InputUtil.Write(writer, "applyToolTip", this.ApplyToolTip, string.Empty);
			InputUtil.Write(writer, "cancelToolTip", this.CancelToolTip, string.Empty);
			InputUtil.Write(writer, "saveToolTip", this.SaveToolTip, string.Empty);
			InputUtil.Write(writer, "reloadToolTip", this.ReloadToolTip, string.Empty);

			InputUtil.WriteImage(writer, "moveFirstImage", this.MoveFirstImage);
			InputUtil.WriteImage(writer, "movePreviousImage", this.MovePreviousImage);
			InputUtil.WriteImage(writer, "moveNextImage", this.MoveNextImage);
			InputUtil.WriteImage(writer, "moveLastImage", this.MoveLastImage);
			InputUtil.WriteImage(writer, "addNewImage", this.AddNewImage);
			InputUtil.WriteImage(writer, "deleteImage", this.DeleteImage);
			InputUtil.WriteImage(writer, "editImage", this.EditImage);
			InputUtil.WriteImage(writer, "applyImage", this.ApplyImage);
			InputUtil.WriteImage(writer, "cancelImage", this.CancelImage);
			InputUtil.WriteImage(writer, "saveImage", this.SaveImage);
			InputUtil.WriteImage(writer, "reloadImage", this.ReloadImage);

			writer.WriteEndElement();
		}

		#endregion

		#region ** public properties

		/// <summary>
		/// Gets or sets a value indicating whether the InputDataNavigator is capable of responding to user interaction.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return this.XInputDataNavigator.GetEnabled();
			}
			set
			{
				NavigatorPanel element = this.XInputDataNavigator;
				// The element is changed and repainted only when the value actually differs.
				if (element.GetEnabled() != value)
				{
					element.SetEnabledValue(value);
					element.UpdateButtonStates();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data source that the <see cref="InputDataNavigator"/> control is bound to.
		/// </summary>
		/// <remarks>The data source is usually the source of the data displayed by the control.
		/// A data source can be a DataTable, DataSet, DataView, DataViewManager, DataRow, DataRowView, or any object that implements the IListSource, IList, or IBindingList interfaces.</remarks>
		[
		LocalizedDescription("InputDataNavigator.DataSource", "The data source object for this InputDataNavigator."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible) 
		]
		public override object DataSource
		{
			get
			{
				return this.boundDataSource;
			}
			set
			{
				if (this.boundDataSource != value) 
				{
					// Replacing an existing source clears DataMember, since a member name belongs
					// to the old source. Assigning the first source, from null, keeps a DataMember
					// set earlier, so either property may be set first.
					if (this.boundDataSource != null) 
					{
						this.dataFieldName = string.Empty;
					}
					this.SetDataBinding(value, this.dataFieldName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the specific list in a <see cref="DataSource" /> object that the <see cref="InputDataNavigator"/> navigates.
		/// </summary>
		/// <remarks>
		/// The <see cref="DataMember"/> property can usually be used as the name of a list in the object specified by the <see cref="DataSource"/> property.</remarks>
		[
		DefaultValue(""),
		LocalizedCategory("Data"),
		Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor)),
		LocalizedDescription("InputDataNavigator.DataMember", "The specific list in a DataSource object that the InputDataNavigator navigates.")
		]
		public string DataMember
		{
			get
			{
				return this.dataFieldName;
			}
			set
			{
				// Null is stored as an empty string, so the comparisons here and in SetDataBinding
				// never see null.
				if (value == null)
				{
					value = string.Empty;
				}
				if (this.dataFieldName != value)
				{
					// Without a source the member is only stored; the manager is resolved once
					// DataSource is assigned.
					if (this.boundDataSource != null)
					{
						this.SetDataBinding(this.boundDataSource, value);
					}
					else
					{
						this.dataFieldName = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the data field that determines the text displayed in the <see cref="InputDataNavigator"/> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
		{
			get
			{
				return base.DataField;
			}
			// Writes are ignored; the navigator binds to a list through DataSource and DataMember,
			// not to one field.
			set
			{
			}
		}

		[
		Bindable(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int Position
		{
			get
			{
				// Returns -1 while unbound or before the manager is resolved.
				if (_cm == null)
					return -1;
				return _cm.Position;
			}
			set
			{
				// Assignments made while unbound are discarded, not kept for later.
				if (_cm != null)
					_cm.Position = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CurrencyManager CurrencyManager
		{
			get { return _cm; }
		}

		#endregion

		#region Navigator properties

		/// <summary>
		/// Gets or sets a value indicating which items should appear on the <see cref="InputDataNavigator"/>.
		/// </summary>
		[
		DefaultValue(InputNavigatorItems.All),
		LocalizedCategory("Appearance"),
		Editor("C1.Win.C1InputPanel.Design.FlagsUITypeEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(UITypeEditor)),
		LocalizedDescription("InputDataNavigator.NavigatorItems", "Indicates which items should appear on the InputDataNavigator.")
		]
		public InputNavigatorItems NavigatorItems
		{
			get { return this.XInputDataNavigator.GetVisibleItems(); }
			set { this.XInputDataNavigator.SetVisibleItems(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Edit' button should appear on the <see cref="InputDataNavigator"/>.
		/// </summary>
		[
		DefaultValue(false),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.ShowEditButton", "Indicates whether the 'Edit' button should appear on the InputDataNavigator.")
		]
		public bool ShowEditButton
		{
			get { return this.XInputDataNavigator.GetEditEnabled(); }
			set { this.XInputDataNavigator.SetEditEnabled(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Save Data' button should appear on the <see cref="InputDataNavigator"/>.
		/// </summary>
		[
		DefaultValue(false),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.ShowSaveButton", "Indicates whether the 'Save Data' button should appear on the InputDataNavigator.")
		]
		public bool ShowSaveButton
		{
			get { return this.XInputDataNavigator.GetSaveEnabled(); }
			set { this.XInputDataNavigator.SetSaveEnabled(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Reload Data' button should appear on the <see cref="InputDataNavigator"/>.
		/// </summary>
		[
		DefaultValue(false),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.ShowReloadButton", "Indicates whether the 'Reload Data' button should appear on the InputDataNavigator.")
		]
		public bool ShowReloadButton
		{
			get { return this.XInputDataNavigator.GetReloadEnabled(); }
			set { this.XInputDataNavigator.SetReloadEnabled(value); }
		}

		/// <summary>
		/// Gets or sets the size of the images that will be displayed on the buttons.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(typeof(Size), "-1, -1"),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.ImageSize", "The size of the images that will be displayed on the buttons.")
		]
		public Size ImageSize
		{
			get { return this.XInputDataNavigator.GetButtonSizeValue(); }
			set { this.XInputDataNavigator.SetButtonSizeValue(value); }
		}

		/// <summary>
		/// Gets or sets the alignment of the image within the bounds specified by the <see cref="ImageSize"/> property.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(InputImageAlignment.MiddleCenter),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")
		]
		public InputImageAlignment ImageAlign
		{
			get { return this.XInputDataNavigator.GetImageAlignmentValue(); }
			set { this.XInputDataNavigator.SetImageAlignmentValue(value); }
		}

		/// <summary>
		/// Gets or sets a value that specifies how the image will be scaled to fit within <see cref="ImageSize"/>.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(InputImageScaling.Scale),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")
		]
		public InputImageScaling ImageScaling
		{
			get { return this.XInputDataNavigator.GetImageScalingValue(); }
			set { this.XInputDataNavigator.SetImageScalingValue(value); }
		}

		/// <summary>
		/// Gets or sets the width of the text box that displays the current position.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(50),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.PositionWidth", "The width of the text box that displays the current position.")
		]
		public int PositionWidth
		{
			get { return this.XInputDataNavigator.GetPositionValue(); }
			set { this.XInputDataNavigator.SetPositionValue(value); }
		}

		/// <summary>
		/// Gets or sets how text is aligned in the text box that displays the current position.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(System.Windows.Forms.HorizontalAlignment.Left),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.TextAlign", "Gets or sets how text is aligned in the text box that displays the current position.")
		]
		public HorizontalAlignment TextAlign
		{
			get { return this.XInputDataNavigator.GetTextAlignment(); }
			set { this.XInputDataNavigator.SetTextAlignment(value); }
		}

		/// <summary>
		/// Gets or sets a string displayed as the count label.
		/// </summary>
		[
		Localizable(true),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputDataNavigator.CountLabelFormat", "A string displayed as the count label.")
		]
		public string CountLabelFormat
		{
			get
			{
				return _countLabelFormat;
			}
			set
			{
				if (_countLabelFormat != value)
				{
					// A format without a "{0}" placeholder, or null, throws. Assigning the current
					// value skips the check. Load goes through this setter, so a saved format
					// lacking "{0}" makes Load throw.
					if (value == null || value.IndexOf("{0}") < 0)
					{
						throw new ApplicationException(Localizer.GetString("The Count label must contain an argument, such as '{0}'."));
					}
					_countLabelFormat = value;
					this.XInputDataNavigator.UpdateCountLabel();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="CountLabelFormat"/> should be serialized.
		/// </summary>
		/// <remarks>The designer uses this method to determine whether to persist the CountLabelFormat property.</remarks>
		/// <returns>true if the CountLabelFormat should be persisted; otherwise, false.</returns>
		protected bool ShouldSerializeCountLabelFormat()
		{
			// The default is localized, so the comparison uses the current UI culture. A default
			// format saved under one culture is not written, and it loads as the other culture's
			// default.
			return !this.CountLabelFormat.Equals(DefaultCountLabelFormat);
		}

		/// <summary>
		/// Resets the CountLabelFormat to "of {0}".
		/// </summary>
		protected void ResetCountLabelFormat()
		{
			// This goes through the setter, so the count label is refreshed as well.
			this.CountLabelFormat = DefaultCountLabelFormat;
		}

		/// <summary>
		/// Gets a value for CountLabelFormat to use.
		/// </summary>
		protected virtual string DefaultCountLabelFormat
		{
			get { return Localizer.GetString("of {0}"); }
		}

		/// <summary>
		/// Gets or sets a error message that appears if the specified position number is incorrect.
		/// </summary>
		[
		Localizable(true),
		LocalizedCategory("Localization"),
		LocalizedDescription("InputDataNavigator.WrongPositionErrorText", "Error message that appears if the specified position number is incorrect.")
		]
		public string WrongPositionErrorText
		{
			get
			{
				return this.XInputDataNavigator.GetErrorMessageFormat();
			}
			set
			{
				// Unlike CountLabelFormat, an invalid value (null or no "{0}") is ignored
				// silently, and the previous text stays.
				if (value != null && value.IndexOf("{0}") >= 0)
				{
					this.XInputDataNavigator.SetErrorMessageFormat(value);
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="WrongPositionErrorText"/> should be serialized.
		/// </summary>
		/// <remarks>The designer uses this method to determine whether to persist the WrongPositionErrorText property.</remarks>
		/// <returns>true if the WrongPositionErrorText should be persisted; otherwise, false.</returns>
		protected bool ShouldSerializeWrongPositionErrorText()
		{
			return this.WrongPositionErrorText != InputPanelDefaults.InvalidPositionMessage;
		}

		/// <summary>
		/// Resets the WrongPositionErrorText to its default value.
		/// </summary>
		protected void ResetWrongPositionErrorText()
		{
			this.WrongPositionErrorText = InputPanelDefaults.InvalidPositionMessage;
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false)
		]
		public ContextMenu ContextMenu
		{
			get { return this.XInputDataNavigator.GetTextBox().ContextMenu; }
			set { this.XInputDataNavigator.GetTextBox().ContextMenu = value; }
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false)
		]
		public TextBox TextBox
		{
			get { return this.XInputDataNavigator.GetTextBox(); }
		}

		#endregion

		#region Tooltip properties

		/// <summary>
		/// Gets or sets the text associated with the move first button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.MoveFirstToolTip", "The ToolTip associated with the 'Move First' button.")
		]
		public string MoveFirstToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.MoveFirst); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MoveFirst, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the move previous button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.MovePreviousToolTip", "The ToolTip associated with the 'Move Previous' button.")
		]
		public string MovePreviousToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.MovePrevious); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MovePrevious, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the move next button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.MoveNextToolTip", "The ToolTip associated with the 'Move Next' button.")
		]
		public string MoveNextToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.MoveNext); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MoveNext, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the move last button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.MoveLastToolTip", "The ToolTip associated with the 'Move Last' button.")
		]
		public string MoveLastToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.MoveLast); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.MoveLast, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the add New button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.AddNewToolTip", "The ToolTip associated with the 'Add New' button.")
		]
		public string AddNewToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.AddNew); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.AddNew, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the delete button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.DeleteToolTip", "The ToolTip associated with the 'Delete' button.")
		]
		public string DeleteToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.Delete); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Delete, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the Edit button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.EditToolTip", "The ToolTip associated with the 'Edit' button.")
		]
		public string EditToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.Edit); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Edit, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the apply button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.ApplyToolTip", "The ToolTip associated with the 'Apply' button.")
		]
		public string ApplyToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.Apply); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Apply, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the cancel button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.CancelToolTip", "The ToolTip associated with the 'Cancel' button.")
		]
		public string CancelToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.Cancel); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Cancel, value); }
		}

		/// <summary>
		/// Gets or sets the text associated with the save button.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.SaveToolTip", "The ToolTip associated with the 'Save Data' button.")
		]
		public string SaveToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.Save); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Save, value); }
		}

		/// <summary>
		/// Gets or sets the Reload button Tooltip.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("ToolTips"),
		LocalizedDescription("InputDataNavigator.ReloadToolTip", "The ToolTip associated with the 'Reload Data' button.")
		]
		public string ReloadToolTip
		{
			get { return this.XInputDataNavigator.GetButtonText(InputNavigatorButton.Reload); }
			set { this.XInputDataNavigator.SetButtonText(InputNavigatorButton.Reload, value); }
		}

		#endregion

		#region Image properties

		/// <summary>
		/// Gets or sets the image associated with the move first button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.MoveFirstImage", "The image associated with the 'Move First' button.")
		]
		public Image MoveFirstImage
		{
			get { return this.XInputDataNavigator.GetFirstImage(); }
			set { this.XInputDataNavigator.SetFirstImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the move previous button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.MovePreviousImage", "The image associated with the 'Move Previous' button.")
		]
		public Image MovePreviousImage
		{
			get { return this.XInputDataNavigator.GetPreviousImage(); }
			set { this.XInputDataNavigator.SetPreviousImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the move next button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.MoveNextImage", "The image associated with the 'Move Next' button.")
		]
		public Image MoveNextImage
		{
			get { return this.XInputDataNavigator.GetNextImage(); }
			set { this.XInputDataNavigator.SetNextImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the MoveLast button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.MoveLastImage", "The image associated with the 'Move Last' button.")
		]
		public Image MoveLastImage
		{
			get { return this.XInputDataNavigator.GetLastImage(); }
			set { this.XInputDataNavigator.SetLastImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the add New button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.AddNewImage", "The image associated with the 'Add New' button.")
		]
		public Image AddNewImage
		{
			get { return this.XInputDataNavigator.GetAddImage(); }
			set { this.XInputDataNavigator.SetAddImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the delete button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.DeleteImage", "The image associated with the 'Delete' button.")
		]
		public Image DeleteImage
		{
			get { return this.XInputDataNavigator.GetDeleteImage(); }
			set { this.XInputDataNavigator.SetDeleteImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the Edit button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.EditImage", "The image associated with the 'Edit' button.")
		]
		public Image EditImage
		{
			get { return this.XInputDataNavigator.GetEditImage(); }
			set { this.XInputDataNavigator.SetEditImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the apply button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.ApplyImage", "The image associated with the 'Apply' button.")
		]
		public Image ApplyImage
		{
			get { return this.XInputDataNavigator.GetApplyImage(); }
			set { this.XInputDataNavigator.SetApplyImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the cancel button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.CancelImage", "The image associated with the 'Cancel' button.")
		]
		public Image CancelImage
		{
			get { return this.XInputDataNavigator.GetCancelImage(); }
			set { this.XInputDataNavigator.SetCancelImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the save button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.SaveImage", "The image associated with the 'Save Data' button.")
		]
		public Image SaveImage
		{
			get { return this.XInputDataNavigator.GetSaveImage(); }
			set { this.XInputDataNavigator.SetSaveImage(value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the reload button.
		/// </summary>
		[
		Localizable(true),
		Bindable(true),
		DefaultValue(null),
		LocalizedCategory("Images"),
		LocalizedDescription("InputDataNavigator.ReloadImage", "The image associated with the 'Reload Data' button.")
		]
		public Image ReloadImage
		{
			get { return this.XInputDataNavigator.GetReloadImage(); }
			set { this.XInputDataNavigator.SetReloadImage(value); }
		}

		#endregion

		#region Behavior properties

		/// <summary>
		/// Gets or sets the interval before the 'Move Previous' and 'Move Next' buttons start firing click events.
		/// </summary>
		[
		DefaultValue(500),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputDataNavigator.MoveButtonPressDelay", "The interval before the 'Move Previous' and 'Move Next' buttons start firing click events, in milliseconds.")
		]
		public int MoveButtonPressDelay
		{
			get { return this.XInputDataNavigator.GetNextStep(); }
			set { this.XInputDataNavigator.SetNextStep(value); }
		}

		/// <summary>
		/// Gets or sets the interval between clicks when the 'Move Previous' and 'Move Next' buttons are kept pressed.
		/// </summary>
		[
		DefaultValue(150),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputDataNavigator.MoveButtonPressInterval", "The interval between clicks when the 'Move Previous' and 'Move Next' buttons are kept pressed, in milliseconds.")
		]
		public int MoveButtonPressInterval
		{
			get { return this.XInputDataNavigator.GetPreviousStep(); }
			set { this.XInputDataNavigator.SetPreviousStep(value); }
		}

		#endregion

		#region ** hidden

		/// <summary/>
		[Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Localizable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { return base.Text; }
			// Writes are ignored; the text shown comes from the position box and count label.
			set
			{
			}
		}

		/// <summary/>
		[Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object BoundValue
		{
			get { return base.BoundValue; }
			// Writes are ignored, since the navigator carries no bound value.
			set { }
		}

		/// <summary/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool DisableOnNoData
		{
			get { return base.DisableOnNoData; }
			// Writes are ignored and the base value is reported unchanged.
			set { }
		}

		#endregion ** hidden

		#region ** clicked methods

		/// <summary>
		/// Processes the click event on some button.
		/// </summary>
		/// <param name="button">The button to be clicked.</param>
		public void ClickButton(InputNavigatorButton button)
		{
			// A programmatic click obeys the same rules as a mouse click. It needs a clickable
			// component and an enabled button, and it then goes through capture release and
			// validation.
			if (InputUtil.CanClick(this) && this.XInputDataNavigator.IsButtonEnabled(button))
			{
				this.PerformButtonClick(button);
			}
		}

		#endregion ** clicked methods

		#region ** binding

		/// <summary>
		/// Sets the data binding for this input component using the specified data source and data member.
		/// </summary>
		/// <param name="dataSource">Any object that provides binding services.</param>
		/// <param name="dataMember">Property which will be bound.</param>
		public void SetDataBinding(object dataSource, string dataMember) 
		{
			if (dataMember == null)
			{
				dataMember = string.Empty;
			}
			// This is a no-op when both values are unchanged, so the currency manager is not
			// looked up again.
			if (dataSource != this.boundDataSource || dataMember != this.dataFieldName) 
			{
				this.boundDataSource = dataSource;
				this.dataFieldName = dataMember;
				this.FindParentCurrencyManager();
			}
		}

		#endregion ** binding

		#region ** override members

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputDataNavigator;
		}

		/// <summary/>
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Near; }
		}

		internal override Control ContainedControl
		{
			// The position text box is the hosted control, so focus and input for this component
			// go to it.
			get { return this.TextBox; }
		}

		internal override bool ShouldAttachBindingEvents
		{
			get { return false; }
		}

		internal override bool SupportDoubleClick
		{
			get { return false; }
		}

		internal override void UpdateReadOnly()
		{
			// Read-only state is expressed only through which buttons are enabled.
			this.XInputDataNavigator.UpdateButtonStates();
		}

		#endregion ** override members

		private NavigatorPanel XInputDataNavigator
		{
			get
			{
				// XInputElement is always a NavigatorPanel here, since CreateElement assigns it.
				// The cast throws if another element type is ever assigned.
				return (NavigatorPanel)this.XInputElement;
			}
		}

		/// <summary>
		/// Walks from the panel up to the top-most parent and validates there, so the whole form's
		/// active control is validated, not just controls inside the panel. InputPanel must be set,
		/// because it is dereferenced without a check.
		/// </summary>
		bool Validate()
		{
			Control ctrl = this.InputPanel; 
			while (ctrl.Parent != null)
			{
				ctrl = ctrl.Parent;
			}
			ContainerControl c = ctrl as ContainerControl;
			// A top-level control that is not a ContainerControl has nothing to validate, so the
			// click proceeds.
			return c == null || c.Validate();
		}
	}
}
