namespace C1.Win.C1InputPanel
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Brushes.Framework;

	/// <summary>
	/// Base of every input element: the element tree that an <see cref="InputComponent"/> shows on
	/// its <see cref="C1InputPanel"/>. It keeps the component's layout and state settings (break,
	/// tab stop, tool tip, error text, data-driven disabling), the edit state shared by the
	/// text-entry elements, and turns the framework's element events into the hooks below, which
	/// raise the component's events unless a subclass handles them.
	/// </summary>
	internal partial class InputElement : OrientedStack
	{
		private static InputElement lastActive;
		private readonly InputComponent owner;
		private BreakType breakType = BreakType.Row;
		private string toolTipText = string.Empty;
		private string errorText = string.Empty;
		private object tag;
		private bool disableOnNoData = true;
		private bool forcedDisabled;
		private bool savedEnabled = true;
		private bool validating;
		private bool readOnly;
		private bool entered;
		// The edit state of the text-entry elements.
		private bool modified;
		private bool commitPending;
		private bool focused;
		private bool updating;
		private bool settingText;
		private bool selectAllOnMouseUp;

		internal InputElement(InputComponent owner)
			: base(true)
		{
			this.owner = owner;
			this.SetHitTestable(true);
			this.SetFocusable(true);
			this.CreateChildElements();
		}

		#region Owner

		internal InputComponent InputOwner
		{
			get { return this.owner; }
		}

		internal InputComponent Owner
		{
			get { return this.owner; }
		}

		internal InputComponent GetComponent()
		{
			return this.owner;
		}

		internal InputComponent GetOwner()
		{
			return this.owner;
		}

		/// <summary>The panel the owning component is on, or null.</summary>
		internal C1InputPanel GetInputPanel()
		{
			return this.owner == null ? null : this.owner.InputPanel;
		}

		internal bool IsDesignMode()
		{
			C1InputPanel panel = this.GetInputPanel();
			return panel != null && panel.InDesignMode;
		}

		internal bool IsDisposing()
		{
			C1InputPanel panel = this.GetInputPanel();
			return panel == null || panel.IsDisposed || panel.Disposing;
		}

		/// <summary>Remembers the element that was last active in a popup menu; the menus share it.</summary>
		internal static void SetLastActive(InputElement element)
		{
			lastActive = element;
		}

		#endregion

		#region Hooks for subclasses

		/// <summary>Builds the element's children; called once, from the constructor.</summary>
		protected virtual void CreateChildElements()
		{
		}

		/// <summary>Sets the styles of the element and its children from the panel's theme.</summary>
		internal virtual void ApplyStyle(VisualStyleTheme theme)
		{
			this.SetStyle(this.owner.Style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.OuterElement)));
			this.ApplyDefaultMargin();
		}

		/// <summary>Releases the controls and popups the element made; called when its component is disposed.</summary>
		internal virtual void ReleaseResources()
		{
		}

		/// <summary>Called when the component moves to another panel.</summary>
		internal virtual void OnInputPanelChanged()
		{
			this.ResetStyleCache();
		}

		/// <summary>The inner element: the part that the element width and height size and the error frame surrounds.</summary>
		internal virtual Element2 GetElement()
		{
			return this;
		}

		/// <summary>Width of the inner element, or -1 while it sizes itself.</summary>
		internal virtual int GetElementWidth()
		{
			Element2 element = this.GetElement();
			return element.IsWidthAuto ? -1 : element.Width;
		}

		internal virtual void SetElementWidth(int value)
		{
			this.GetElement().SetWidth(value);
		}

		/// <summary>Height of the inner element, or -1 while it sizes itself.</summary>
		internal virtual int GetElementHeight()
		{
			Element2 element = this.GetElement();
			return element.IsHeightAuto ? -1 : element.Height;
		}

		internal virtual void SetElementHeight(int value)
		{
			this.GetElement().SetHeight(value);
		}

		/// <summary>Lays out the element again after a change of its content.</summary>
		internal virtual void UpdateLayout()
		{
			this.RequestLayout();
		}

		/// <summary>Draws the focus cue of the focused element; by default a focus rectangle around the inner element.</summary>
		internal virtual void DrawFocusRectangle(Graphics graphics, C1InputPanel panel)
		{
			Rectangle bounds = panel.GetElementBounds(this.GetElement());
			ControlPaint.DrawFocusRectangle(graphics, bounds);
		}

		/// <summary>True when the element takes the mnemonic character.</summary>
		internal virtual bool MatchMnemonic(char ch)
		{
			return false;
		}

		/// <summary>Acts on a mnemonic that <see cref="MatchMnemonic"/> accepted.</summary>
		internal virtual bool ProcessMnemonic(char ch)
		{
			return this.TrySelectTabItem(false);
		}

		/// <summary>Handles a dialog key (Enter, Escape, arrows) before the form does.</summary>
		public virtual bool ProcessDialogKey(Keys keyData)
		{
			return false;
		}

		/// <summary>True when the key goes to the element rather than to the form's navigation.</summary>
		public virtual bool IsInputKey(Keys keyData)
		{
			return false;
		}

		/// <summary>Handles the mouse wheel over the element; true when it used it.</summary>
		internal virtual bool ProcessMouseWheel(MouseEventArgs e)
		{
			return false;
		}

		/// <summary>Focus entered the element. Each element raises its component's GotFocus where its focus really arrives (an editor control's GotFocus, or here).</summary>
		public virtual void OnEnter(EventArgs e)
		{
		}

		/// <summary>Focus left the element.</summary>
		public virtual void OnLeave(EventArgs e)
		{
		}

		/// <summary>The element got the focus (also when its panel gets it back).</summary>
		public virtual void OnGotFocus(EventArgs e)
		{
		}

		public virtual void OnValidating(CancelEventArgs e)
		{
			this.owner.RaiseValidating(e);
		}

		public virtual void OnValidated(EventArgs e)
		{
			this.owner.RaiseValidated(e);
		}

		public virtual void OnKeyDown(KeyEventArgs e)
		{
			this.owner.RaiseKeyDown(e);
		}

		public virtual void OnKeyUp(KeyEventArgs e)
		{
			this.owner.RaiseKeyUp(e);
		}

		public virtual void OnKeyPress(KeyPressEventArgs e)
		{
			this.owner.RaiseKeyPress(e);
		}

		#endregion

		#region Framework events turned into the hooks

		public override void OnGotFocus2(EventArgs e)
		{
			base.OnGotFocus2(e);
			if (!this.entered)
			{
				this.entered = true;
				this.OnEnter(e);
			}
			this.OnGotFocus(e);
		}

		public override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (this.entered)
			{
				this.entered = false;
				this.OnLeave(e);
			}
		}

		public override void OnValidating2(CancelEventArgs e)
		{
			this.OnValidating(e);
		}

		// The view reports a finished validation through OnLayoutChanged.
		public override void OnLayoutChanged(EventArgs e)
		{
			this.OnValidated(e);
		}

		public override bool OnPreviewKey(Keys e)
		{
			return this.IsInputKey(e);
		}

		public override void OnKeyDown2(KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		public override void OnKeyUp2(KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		public override void OnKeyPress2(KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}

		public override bool OnPreviewMouse(MouseEventArgs e)
		{
			return this.ProcessMouseWheel(e);
		}

		public override void OnClick2(EventArgs e)
		{
			this.owner.RaiseClick(false);
		}

		public override void OnDoubleClick2(EventArgs e)
		{
			if (this.owner.SupportDoubleClick)
				this.owner.RaiseDoubleClick(false);
		}

		#endregion

		#region Layout settings

		internal BreakType GetBreak()
		{
			return this.breakType;
		}

		internal void SetBreak(BreakType value)
		{
			if (this.breakType != value)
			{
				this.breakType = value;
				this.InvalidateOwner(true);
			}
		}

		/// <summary>Re-applies the component's style from the panel's theme and lays the element out again.</summary>
		internal void ResetStyleCache()
		{
			C1InputPanel panel = this.GetInputPanel();
			if (panel != null && !panel.Initializing)
				this.ApplyStyle(panel.XInputPanel.Style());
			this.RequestLayout();
		}

		/// <summary>Applies the component's padding to the element's own style.</summary>
		internal void ApplyDefaultMargin()
		{
			if (this.Style != null)
			{
				TextStyle style = this.Style.Clone();
				style.InnerMargin = InputUtil.PaddingToThickness(this.owner.Padding);
				this.SetStyle(style);
			}
		}

		/// <summary>Lays out the owning panel again, or only requests a layout of the element.</summary>
		internal void InvalidateOwner(bool layout)
		{
			C1InputPanel panel = this.GetInputPanel();
			if (layout)
				this.RequestLayout();
			if (panel != null)
			{
				if (layout)
					panel.RefreshLayout();
				else
					panel.Invalidate();
			}
		}

		internal void PerformLayout()
		{
			this.InvalidateOwner(true);
		}

		#endregion

		#region Focus

		/// <summary>True while the element or one of its children has the panel's focus.</summary>
		internal bool IsFocused()
		{
			return this.focused || this.ContainsFocus;
		}

		internal void SetFocused(bool value)
		{
			this.focused = value;
		}

		/// <summary>Gives the element the focus; with <paramref name="select"/> it is also scrolled into view.</summary>
		internal bool SetFocus(bool select)
		{
			XView view = this.GetHostControl() as XView;
			if (view == null || !this.CanReceiveFocus)
				return false;
			if (!view.TrySetFocus(this))
				return false;
			if (select)
				view.ScrollElementIntoView(this);
			return true;
		}

		/// <summary>Focuses the element if it is a tab stop (or <paramref name="anyElement"/>); used by labels for their mnemonics.</summary>
		internal bool TrySelectTabItem(bool anyElement)
		{
			if (!this.IsVisibleInTree || !this.IsEnabledInTree || !this.IsFocusable)
				return false;
			if (!anyElement && !this.GetTabStop())
				return false;
			return this.SetFocus(true);
		}

		internal virtual bool GetTabStop()
		{
			return this.HasState(ElementState.TabStop);
		}

		internal virtual void SetTabStop(bool value)
		{
			this.SetState(ElementState.TabStop, value);
		}

		#endregion

		#region Component state

		internal string GetToolTipText()
		{
			return this.toolTipText;
		}

		internal void SetToolTipText(string value)
		{
			this.toolTipText = value ?? string.Empty;
		}


		internal string GetErrorText()
		{
			return this.errorText;
		}

		/// <summary>Sets the error text; a non-empty one draws the panel's error frame around the element.</summary>
		internal void SetErrorText(string value)
		{
			value = value ?? string.Empty;
			if (this.errorText != value)
			{
				this.errorText = value;
				C1InputPanel panel = this.GetInputPanel();
				if (panel != null)
					panel.Invalidate();
			}
		}

		internal object GetTag()
		{
			return this.tag;
		}

		internal void SetTag(object value)
		{
			this.tag = value;
		}

		internal bool GetDisableOnNoData()
		{
			return this.disableOnNoData;
		}

		internal void SetDisableOnNoData(bool value)
		{
			this.disableOnNoData = value;
		}

		internal bool IsForcedDisabled()
		{
			return this.forcedDisabled;
		}

		internal void SetForcedDisabled(bool value)
		{
			this.forcedDisabled = value;
		}

		internal bool GetSavedEnabled()
		{
			return this.savedEnabled;
		}

		internal void SetSavedEnabled(bool value)
		{
			this.savedEnabled = value;
		}

		/// <summary>True while the component's Validating handlers run.</summary>
		internal bool IsValidating()
		{
			return this.validating;
		}

		internal void SetValidating(bool value)
		{
			this.validating = value;
		}

		/// <summary>The element's own read-only setting; the component also follows its panel's.</summary>
		internal bool IsReadOnly()
		{
			return this.readOnly;
		}

		internal void SetReadOnly(bool value)
		{
			if (this.readOnly != value)
			{
				this.readOnly = value;
				this.ResetStyleCache();
			}
		}

		#endregion

		#region Edit state of the text-entry elements

		/// <summary>True while the text has changed since it was last accepted.</summary>
		internal bool IsEditing()
		{
			return this.modified;
		}

		internal void SetModified(bool value)
		{
			this.modified = value;
		}

		/// <summary>True while a validation that was cancelled must run again before the value is accepted.</summary>
		internal bool IsCommitPending()
		{
			return this.commitPending;
		}

		internal void SetActive(bool value)
		{
			this.commitPending = value;
		}

		/// <summary>True while the element changes its own text, so text-change handlers ignore it.</summary>
		internal bool IsSettingText()
		{
			return this.settingText;
		}

		internal void SetSettingText(bool value)
		{
			this.settingText = value;
		}

		internal bool IsUpdating()
		{
			return this.updating;
		}

		internal void SetUpdating(bool value)
		{
			this.updating = value;
		}

		/// <summary>True when a mouse press gave the editor the focus, so its text is selected on mouse-up.</summary>
		internal bool IsSelectAllOnMouseUp()
		{
			return this.selectAllOnMouseUp;
		}

		internal void SetSelectAllOnMouseUp(bool value)
		{
			this.selectAllOnMouseUp = value;
		}

		/// <summary>Raises the component's MouseDown for a press in the element's editor control.</summary>
		internal void ForwardMouseDown(MouseEventArgs e, Control editor)
		{
			this.owner.RaiseMouseDown(this.ToPanel(e, editor));
		}

		internal void ForwardMouseMove(MouseEventArgs e, Control editor)
		{
			this.owner.RaiseMouseMove(this.ToPanel(e, editor));
		}

		internal void ForwardMouseUp(MouseEventArgs e, Control editor)
		{
			this.owner.RaiseMouseUp(this.ToPanel(e, editor));
		}

		// Mouse coordinates of an editor control, given relative to the panel.
		private MouseEventArgs ToPanel(MouseEventArgs e, Control editor)
		{
			C1InputPanel panel = this.GetInputPanel();
			if (panel == null || editor == null)
				return e;
			Point p = panel.PointToClient(editor.PointToScreen(e.Location));
			return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
		}

		/// <summary>Enables or disables an editor control with the element.</summary>
		internal void SetControlEnabled(Control control, bool value)
		{
			if (control != null)
				control.Enabled = value;
		}

		#endregion
	}
}
