// EditElement: the element that hosts a real TextBox on the panel (the base of PositionTextBox,
// which the text box, numeric box, combo box, date and time pickers and the navigator use).
using System;
using System.Drawing;
using System.Windows.Forms;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Hosts a borderless TextBox inside the element tree, as ControlHost does for any control:
	/// the element measures and draws the frame, the TextBox is placed over its client area and
	/// takes the element's colours, font and horizontal alignment. A click into the TextBox gives
	/// the panel's focus to the element that the editor belongs to.
	/// </summary>
	internal class EditElement : ControlHost
	{
		internal EditElement()
		{
			TextBox editor = this.CreateEditor();
			// Hidden until the element first places it; the element draws the border and sets the
			// bounds, and the panel moves the focus between elements, so the box is no tab stop.
			editor.Visible = false;
			editor.AutoSize = false;
			editor.BorderStyle = BorderStyle.None;
			editor.Margin = Padding.Empty;
			editor.TabStop = false;
			editor.Enter += new EventHandler(this.OnEditorEnter);
			this.SetControl(editor);
		}

		/// <summary>Makes the TextBox the element hosts.</summary>
		protected virtual TextBox CreateEditor()
		{
			return new NativeTextBox();
		}

		/// <summary>The hosted TextBox.</summary>
		internal TextBox Control
		{
			get { return (TextBox)this.GetControl(); }
		}

		internal TextBox TextBox
		{
			get { return this.Control; }
		}

		internal TextBox GetTextBox()
		{
			return this.Control;
		}

		internal string GetText()
		{
			return this.Control.Text;
		}

		internal void SetText(string text)
		{
			this.Control.Text = text;
		}

		#region Hooks

		/// <summary>Measures the element when its layout is dirty and applies the style to the editor.</summary>
		public virtual void OnPaint(Graphics graphics)
		{
			base.OnRender(graphics);
		}

		/// <summary>Places the editor over the element's client area (and parents it to the panel).</summary>
		public virtual void OnLayout()
		{
			base.UpdateControlBounds();
		}

		/// <summary>Gives the editor the element's enabled state, colours, font and alignment.</summary>
		public virtual void UpdateEditorStyle()
		{
			base.HostControl();
			this.RefreshProperties();
		}

		public virtual void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus2(e);
		}

		public virtual void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter2(e);
		}

		public virtual void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave2(e);
		}

		public override void OnRender(Graphics graphics)
		{
			this.OnPaint(graphics);
		}

		public override void UpdateControlBounds()
		{
			this.OnLayout();
		}

		public override void HostControl()
		{
			this.UpdateEditorStyle();
		}

		public override void OnGotFocus2(EventArgs e)
		{
			this.OnGotFocus(e);
		}

		public override void OnMouseEnter2(EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		public override void OnMouseLeave2(EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		#endregion

		/// <summary>Aligns the editor's text as the element's style aligns its content.</summary>
		internal void RefreshProperties()
		{
			TextBox editor = this.Control;
			if (editor == null)
				return;
			// Dashed means centred and Dotted right-aligned, as for any text content.
			switch (this.EffectiveStyle.HorizontalAlign)
			{
				case BorderStyle2.Dashed:
					editor.TextAlign = HorizontalAlignment.Center;
					break;
				case BorderStyle2.Dotted:
					editor.TextAlign = HorizontalAlignment.Right;
					break;
				default:
					editor.TextAlign = HorizontalAlignment.Left;
					break;
			}
		}

		// The panel routes Tab, Enter and Escape to its focused element, so a click into the editor
		// makes the element the editor belongs to the panel's focused element. The panel takes the
		// focus itself on the way, which a control cannot do while it is still receiving it, so
		// this runs once the editor has the focus.
		private void OnEditorEnter(object sender, EventArgs e)
		{
			XView view = this.GetHostControl() as XView;
			if (view != null && view.HandleElementFocus && !this.IsEditorElementFocused(view))
				view.BeginInvoke(new MethodInvoker(this.FocusEditorElement));
		}

		private bool IsEditorElementFocused(XView view)
		{
			Element2 focused = view.FocusedElement;
			return focused != null && this.ContainsElement(focused);
		}

		private void FocusEditorElement()
		{
			XView view = this.GetHostControl() as XView;
			if (view == null || !this.Control.ContainsFocus || this.IsEditorElementFocused(view))
				return;
			for (Element2 element = this.Parent; element != null; element = element.Parent)
			{
				if (element.CanReceiveFocus)
				{
					view.TrySetFocus(element);
					return;
				}
			}
		}

		/// <summary>
		/// The TextBox of an EditElement. The panel's focused element decides whether Enter and
		/// Escape are input keys (so it can commit or revert), and Tab and Shift+Tab move the
		/// panel's focus to the next or previous element.
		/// </summary>
		internal class NativeTextBox : System.Windows.Forms.TextBox
		{
			protected override bool IsInputKey(Keys keyData)
			{
				XView view = this.Parent as XView;
				if (view != null && view.HandleElementFocus && (keyData == Keys.Return || keyData == Keys.Escape))
					return view.IsInputKey(this, keyData);
				return base.IsInputKey(keyData);
			}

			// Tab is handled here rather than as an input key: asking the panel moves the focus, and
			// Mono asks IsInputKey twice for a key that is one.
			protected override bool ProcessDialogKey(Keys keyData)
			{
				XView view = this.Parent as XView;
				if (view != null && view.HandleElementFocus && (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
					&& view.IsInputKey(this, keyData))
					return true;
				return base.ProcessDialogKey(keyData);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				// Tab and Shift+Tab move the focus; they are never typed into the box.
				if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
					e.SuppressKeyPress = true;
				base.OnKeyDown(e);
			}
		}
	}
}
