/*
 * Provides the elements that make up input items: a repeat button that fires only while the left
 * button is held over it, a dock panel and a text box that re-lay out their owning InputElement on
 * hover and press changes, and an element that hosts an arbitrary WinForms control. The text box's
 * native editor sends paste, cut, copy, clear and context-menu messages to its owner's
 * NumericBoxEditor or panel before the default handling. While focused, the control element adds
 * an application message filter so Tab presses inside the hosted control are offered to the parent
 * XView. The filter is removed again on focus loss and on release.
 */
using System;
using Brushes.Framework;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Security.Permissions;

namespace C1.Win.C1InputPanel
{
	#region PressTrackingElement
	//----------------------------------------
	internal class PressTrackingElement : RepeatButtonItem
	{
		/// <summary>
		/// Set only for the span of base.OnMouseDown, so OnActivated can tell an activation raised
		/// by the press itself from one raised later.
		/// </summary>
		private bool _mouseDown;

		internal PressTrackingElement() { }

		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			SetHovered(true);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			_mouseDown = true;
			base.OnMouseDown(e);
			_mouseDown = false;
		}

		/// <summary>
		/// Activation passes to the base only while the left button is down and the element is hot.
		/// A pressed element whose button was released or whose pointer left is un-pressed instead,
		/// so a press that drifts off stops firing. With neither flag set, nothing happens.
		/// </summary>
		protected override void OnActivated()
		{
			if (_mouseDown || IsPressed())
			{
				if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && InputUtil.IsElementHot(this))
				{
					base.OnActivated();
					return;
				}
				SetPressed(false);
			}
		}
	}
	//----------------------------------------
	internal class ElementKeyHandler : DockPanel
	{
		private InputElement _inputElement;

		internal ElementKeyHandler(InputElement inputElement)
		{
			_inputElement = inputElement;
			SetHitTestable(true);
		}

		protected override void OnStateChanged(Element2.ElementState state)
		{
			base.OnStateChanged(state);

			// The XOR is true when exactly one of IsHovered() and the Pressed flag of the passed
			// state holds. Hovered with Pressed clear, or not hovered with Pressed set, re-lays
			// out the owner; equal values skip it.
			if (IsHovered() ^ ((state & Element2.ElementState.Pressed) == Element2.ElementState.Pressed))
			{
				_inputElement.UpdateLayout();
			}
		}
	}
	//----------------------------------------
	internal class PositionTextBox : EditElement
	{
		/// <summary>
		/// Sample text measured for auto size, so the box fits eight zero digits plus the style's
		/// insets whatever its content.
		/// </summary>
		private static readonly string EditRequiredSize = "00000000";
		private InputElement _inputElement;

		internal PositionTextBox(InputElement inputElement)
		{
			_inputElement = inputElement;
			SetHitTestable(true);
		}

		protected override TextBox CreateEditor()
		{
			return new EditorTextBox();
		}

		internal void SelectAllText()
		{
			if (IsVisible)
			{
				Control.SelectAll();
			}
		}

		internal void FocusAndSelectAll()
		{
			if (IsVisible)
			{
				Control.Focus();
				Control.SelectAll();
			}
		}

		/// <summary>
		/// Sizing is done here, where a Graphics is available for measuring. The layout flag is
		/// cleared afterwards, so measuring runs once per layout request, while colors and font are
		/// refreshed on every paint.
		/// </summary>
		public override void OnPaint(Graphics graphics)
		{
			if (NeedsLayout)
			{
				if (IsAutoSize)
				{
					TextStyle style = EffectiveStyle;
					Rectangle bounds = Rectangle.Empty;
					bounds.Size = style.Measure(this, graphics, EditRequiredSize, -1);
					bounds = style.InflateBounds(bounds);
					SetAutoSizeFromSize(bounds.Size);
				}
				MarkLayoutRequired(false);
			}
			UpdateEditorStyle();
		}

		public override void OnLayout()
		{
			// Focus is passed to the editor only the first time layout gives it a parent, because
			// it could not take focus before being parented.
			bool hadParent = GetControl().Parent != null;

			base.OnLayout();

			if (_inputElement.HasFocus() && !hadParent && GetControl().Parent != null)
			{
				GetControl().Focus();
			}
		}

		public override void UpdateEditorStyle()
		{
			if (Control != null)
			{
				// Style colors may carry transparency, which a native TextBox cannot show, so
				// alpha is forced to opaque.
				Control.ForeColor = Color.FromArgb(255, TextStyle.GetForeColor(this));
				TextStyle ctrlStyle = ResolveStyle();
				if (ctrlStyle != null)
				{
					Control.BackColor = Color.FromArgb(255, ctrlStyle.FillColor);
				}
				Control.Font = TextStyle.GetFont(this);
				RefreshProperties();
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Focus marks the element pressed unless it is hovered. A redraw is requested only
			// when SetState returns true and a top style exists to draw the change.
			if (!IsHovered() && SetState(Element2.ElementState.Pressed, true) && Style != null && Style.TopStyle != null)
			{
				RequestRedraw();
			}
			base.OnGotFocus(e);
		}

		/// <summary>
		/// These handlers do not call the base versions; they only reset or set the hover and press
		/// flags.
		/// </summary>
		public override void OnLostFocus(EventArgs e)
		{
			SetPressed(false);
			SetHovered(false);
		}

		public override void OnMouseEnter(EventArgs e)
		{
			SetHovered(true);
		}

		public override void OnMouseLeave(EventArgs e)
		{
			SetHovered(false);
		}

		protected override void OnStateChanged(Element2.ElementState state)
		{
			// Colors are refreshed when the current enabled state differs from the Enabled flag of
			// the passed state.
			if (IsEnabled() ^ ((state & Element2.ElementState.Enabled) == Element2.ElementState.Enabled))
			{
				UpdateEditorStyle();
			}
			// Same hover/press test as in ElementKeyHandler, but only text box elements are
			// re-laid out.
			if (IsHovered() ^ ((state & Element2.ElementState.Pressed) == Element2.ElementState.Pressed))
			{
				InputTextBoxElement textBox = _inputElement as InputTextBoxElement;
				if (textBox != null)
				{
					textBox.UpdateLayout();
				}
			}
		}

		/// <summary>
		/// The owner is found through the control's Tag, which is cast to PositionTextBox. A
		/// handler returning true swallows the message; false lets the native TextBox handle it.
		/// </summary>
		private class EditorTextBox : EditElement.NativeTextBox
		{
			private const int WM_CONTEXTMENU = 0x007B;
			private const int WM_CUT = 0x0300;
			private const int WM_COPY = 0x0301;
			private const int WM_PASTE = 0x0302;
			private const int WM_CLEAR = 0x0303;

			public EditorTextBox() { }

			private InputElement Owner
			{
				get
				{
					PositionTextBox el = (PositionTextBox)Tag;
					if (el == null)
						return null;
					return el._inputElement;
				}
			}

			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			protected override void WndProc(ref Message msg)
			{
				switch (msg.Msg)
				{
					case WM_CONTEXTMENU:
						// The cast through uint keeps the low 32 bits of LParam, which hold the
						// packed screen coordinates, also on 64-bit.
						if (HandleContextMenu(unchecked((uint)msg.LParam.ToInt64())))
							return;
						break;

					case WM_PASTE:
						if (HandlePaste())
							return;
						break;
					case WM_CLEAR:
						if (HandleClear())
							return;
						break;
					case WM_CUT:
						if (HandleCut())
							return;
						break;
					case WM_COPY:
						if (HandleCopy())
							return;
						break;
				}
				base.WndProc(ref msg);
			}

			// Mono's TextBox runs its clipboard keys itself instead of sending WM_PASTE, WM_CUT
			// and WM_COPY, so those keys are given to the same handlers here.
			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				switch (keyData)
				{
					case Keys.Control | Keys.V:
					case Keys.Shift | Keys.Insert:
						if (HandlePaste())
							return true;
						break;
					case Keys.Control | Keys.X:
					case Keys.Shift | Keys.Delete:
						if (HandleCut())
							return true;
						break;
					case Keys.Control | Keys.C:
					case Keys.Control | Keys.Insert:
						if (HandleCopy())
							return true;
						break;
				}
				return base.ProcessCmdKey(ref msg, keyData);
			}

			private bool HandleContextMenu(uint lParam)
			{
				InputElement w = Owner;
				if (w != null)
				{
					InputComponent component = w.InputOwner;
					// Without a panel the result is false, and the TextBox shows its own menu.
					C1InputPanel host = component.InputPanel;
					if (host != null)
					{
						// The short casts keep the sign, so x and y left of or above the primary
						// screen stay negative: low word 0xFFF6 gives x = -10.
						int x = (short)(lParam & 0xFFFFu);
						int y = (short)(lParam >> 16);
						return host.ShowContextMenu(component, x, y);
					}
				}
				return false;
			}

			private bool HandlePaste()
			{
				// Clipboard work is taken over only for writable numeric editors; any other owner
				// leaves the TextBox's own handling in place.
				NumericBoxEditor ex = Owner as NumericBoxEditor;
				if ((ex != null) && (!ex.IsReadOnly()))
				{
					ex.PasteFromClipboard();
					return true;
				}
				return false;
			}

			private bool HandleClear()
			{
				NumericBoxEditor ex = Owner as NumericBoxEditor;
				if ((ex != null) && (!ex.IsReadOnly()))
				{
					ex.DeleteSelection();
					return true;
				}
				return false;
			}

			private bool HandleCut()
			{
				// Cut is a copy followed by deleting the selection.
				NumericBoxEditor ex = Owner as NumericBoxEditor;
				if ((ex != null) && (!ex.IsReadOnly()))
				{
					ex.CopySelection();
					ex.DeleteSelection();
					return true;
				}
				return false;
			}

			private bool HandleCopy()
			{
				// Copying is allowed on read-only editors too, unlike paste, cut and clear.
				NumericBoxEditor ex = Owner as NumericBoxEditor;
				if (ex != null)
				{
					ex.CopySelection();
					return true;
				}
				return false;
			}
		}
	}
	//----------------------------------------
	internal class PanelControlElement : InputElement
	{
		private ControlHost _controlElement;
		/// <summary>
		/// One filter per element, created once and then added or removed as focus changes.
		/// </summary>
		private TabKeyMessageFilter _parentFormKeyDowHandler;
		/// <summary>
		/// Guards against adding the filter twice or removing it when it is not installed.
		/// </summary>
		private bool _parentFormKeyDowHandlerInstalled;
		/// <summary>
		/// Set on a visibility change and cleared by ConsumeTabFlag.
		/// </summary>
		private bool _visibilityChanged;
		private bool _forceFocus;

		internal PanelControlElement(InputControlHost owner) : base(owner)
		{
			_parentFormKeyDowHandler = new TabKeyMessageFilter(this);
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();

			_controlElement = new HostedControlElement(this);
			Children().Add(_controlElement);
		}

		/// <summary>
		/// Nothing is done if no control is hosted. Otherwise the filter is removed and the
		/// control's events detached and its reference cleared before it is unparented and
		/// disposed, so no handler of this element stays attached to a disposed control.
		/// </summary>
		internal override void ReleaseResources()
		{
			Control c = GetHostedControl();
			if (c != null)
			{
				StopHandlingParentFormKeyDown();

				Host.DetachControlEvents(c);
				SetHostedControl(null);

				c.Parent = null;
				c.Dispose();
			}
		}

		internal Control GetHostedControl()
		{
			return _controlElement.GetControl();
		}

		internal void SetHostedControl(Control c)
		{
			_controlElement.SetControl(c);
		}

		internal override int GetElementHeight()
		{
			// -1 means the height is automatic. GetElementWidth uses the same rule for width.
			return (!_controlElement.IsHeightAuto) ? _controlElement.Height : -1;
		}

		internal override void SetElementHeight(int value)
		{
			_controlElement.SetHeight(value);
		}

		internal override int GetElementWidth()
		{
			return (!_controlElement.IsWidthAuto) ? _controlElement.Width : -1;
		}

		internal override void SetElementWidth(int value)
		{
			_controlElement.SetWidth(value);
		}

		internal override Element2 GetElement()
		{
			return _controlElement;
		}

		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = InputOwner.Style;
			SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.OuterElement)));

			ApplyDefaultMargin();
		}

		protected override void OnStateChanged(Element2.ElementState state)
		{
			if (_controlElement != null)
			{
				// The hosted control's Enabled follows the element whenever it differs from the
				// passed state's flag.
				if (IsEnabled() ^ ((state & Element2.ElementState.Enabled) == Element2.ElementState.Enabled))
				{
					SetControlEnabled(_controlElement.GetControl(), IsEnabled());
				}
				// A visibility change is only recorded here; ConsumeTabFlag reads it.
				if (IsVisible ^ ((state & Element2.ElementState.Visible) == Element2.ElementState.Visible))
				{
					_visibilityChanged = true;
				}
			}
		}

		/// <summary>
		/// Focus is handed to the hosted control first. The Tab filter stays installed for as long
		/// as the element keeps focus.
		/// </summary>
		public override void OnGotFocus(EventArgs e)
		{
			GetHostedControl().Focus();
			base.OnGotFocus(e);

			StartHandlingParentFormKeyDown();
		}

		public override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			StopHandlingParentFormKeyDown();
		}

		/// <summary>
		/// The component raises GotFocus and LostFocus from its control's own focus events, so the
		/// element raises none when the focus enters or leaves it.
		/// </summary>
		public override void OnEnter(EventArgs e) { }

		public override void OnLeave(EventArgs e) { }

		public override void OnValidating(CancelEventArgs e) { }

		public override void OnValidated(EventArgs e) { }

		/// <summary>
		/// Returns true once after each visibility change, then false until the next one.
		/// </summary>
		internal bool ConsumeTabFlag()
		{
			if (_visibilityChanged)
			{
				_visibilityChanged = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when the element is its panel's focused element, also while its hosted control
		/// (and not the panel) has the keyboard focus.
		/// </summary>
		internal bool IsFocusedElement()
		{
			C1InputPanel panel = GetInputPanel();
			return panel != null && panel.FocusedElement == this;
		}

		/// <summary>
		/// While set, <see cref="ResetFocusStyle"/> makes the element its panel's focused element
		/// first: its control got the focus without the panel knowing.
		/// </summary>
		internal void SetForceFocus(bool value)
		{
			_forceFocus = value;
		}

		internal override void ResetFocusStyle()
		{
			if (_forceFocus && !IsFocusedElement())
			{
				// Focusing the element runs its got-focus handling, which hands the focus back to
				// the hosted control.
				SetFocus(false);
				return;
			}
			base.ResetFocusStyle();
		}

		private void StartHandlingParentFormKeyDown()
		{
			if (!_parentFormKeyDowHandlerInstalled)
			{
				Application.AddMessageFilter(_parentFormKeyDowHandler);
				_parentFormKeyDowHandlerInstalled = true;
			}
		}

		private void StopHandlingParentFormKeyDown()
		{
			if (_parentFormKeyDowHandlerInstalled)
			{
				Application.RemoveMessageFilter(_parentFormKeyDowHandler);
				_parentFormKeyDowHandlerInstalled = false;
			}
		}

		private InputControlHost Host
		{
			get { return (InputControlHost)InputOwner; }
		}

		#region HostedControlElement
		//------------------------------
		private class HostedControlElement : ControlHost
		{
			private PanelControlElement _owner;

			internal HostedControlElement(PanelControlElement owner)
			{
				_owner = owner;
			}

			public override void HostControl() { }

			public override void OnActivated(EventArgs e)
			{
				SetHovered(true);
			}

			public override void UpdateControlBounds()
			{
				// On first parenting, an auto-sized element takes the control's DefaultSize,
				// falling back to its current Size if either dimension is zero, then inflated by
				// the style. A 100×23 default with 2-pixel insets on every side gives 104×27.
				bool hadParent = GetControl().Parent != null;

				base.UpdateControlBounds();

				if (!hadParent && GetControl().Parent != null)
				{
					if (IsAutoSize)
					{
						Rectangle bounds = ClientBounds;
						bounds.Width = 0;
						bounds.Height = 0;
						// DefaultSize is protected on Control, so it is looked up with NonPublic
						// binding.
						PropertyInfo defaultSize = GetControl().GetType().GetProperty("DefaultSize", BindingFlags.Instance | BindingFlags.NonPublic);
						if (defaultSize != null)
						{
							bounds.Size = (Size)defaultSize.GetValue(GetControl(), new object[0]);
						}
						if (bounds.Width == 0 || bounds.Height == 0)
						{
							bounds.Size = GetControl().Size;
						}
						bounds = EffectiveStyle.InflateBounds(bounds);
						SetHeight(bounds.Height);
						SetWidth(bounds.Width);
					}
					// If the owner already has focus, the control takes it now, as it could not
					// before it had a parent.
					if (_owner.HasFocus())
					{
						GetControl().Focus();
					}
				}
			}
		}
		#endregion

		#region TabKeyMessageFilter
		//------------------------------
		private class TabKeyMessageFilter : IMessageFilter
		{
			private const int WM_KEYDOWN = 0x0100;

			PanelControlElement owner;

			public TabKeyMessageFilter(PanelControlElement element)
			{
				owner = element;
			}

			/// <summary>
			/// Only a Tab key-down is considered. Its target window is walked up the parent chain
			/// until it reaches the hosted control's window or zero, so Tab in any child of the
			/// control counts.
			/// </summary>
			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == WM_KEYDOWN &&
					m.WParam.ToInt32() == (int)Keys.Tab
					)
				{
					Control c = owner.GetHostedControl();
					// Without a handle there is no window to match, and the message passes on.
					if (c.IsHandleCreated)
					{
						IntPtr hWnd = m.HWnd;
						IntPtr thisHWnd = c.Handle;
						while (hWnd != thisHWnd && hWnd != IntPtr.Zero)
						{
							hWnd = NativeMethods.NoNativeWindows ? ParentOf(hWnd) : NativeMethods.GetParent(hWnd);
						}
						if (hWnd == thisHWnd)
						{
							XView parent = c.Parent as XView;
							if (parent != null && parent.HandleElementFocus)
							{
								Keys ctrlShiftKeys = Control.ModifierKeys;
								// Only plain Tab and Shift+Tab are offered to the parent; other
								// modifiers fall through to false. A true result from IsInputKey
								// filters the key-down out, so the hosted control never receives
								// it.
								if (ctrlShiftKeys == Keys.None)
								{
									return parent.IsInputKey(c, Keys.Tab);
								}
								else if (ctrlShiftKeys == Keys.Shift)
								{
									return parent.IsInputKey(c, Keys.Tab | Keys.Shift);
								}
							}
						}
					}
				}
				return false;
			}

			/// <summary>
			/// The parent window of a control's window, found through the controls themselves
			/// where user32 is missing (Mono); zero at a top-level window.
			/// </summary>
			private static IntPtr ParentOf(IntPtr hWnd)
			{
				Control control = Control.FromHandle(hWnd);
				return control == null || control.Parent == null ? IntPtr.Zero : control.Parent.Handle;
			}
		}
		#endregion
	}
	#endregion
}
