// PopupState: the popup window of a drop-down element (the combo box list, the date picker's
// calendar, a menu). It shows the element's drop-down content in an element view below its owner,
// or beside it for a menu in a menu, closes on a click outside it or on Escape, and closes the
// popups opened from its items with it.
namespace C1.Win.C1InputPanel
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using Brushes.Framework;

	internal class PopupState : Control
	{
		private const int WS_POPUP = unchecked((int)0x80000000);
		private const int WS_CLIPCHILDREN = 0x02000000;
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_NOACTIVATE = 0x08000000;

		// The open popups; a popup opened from an item of another lies above it.
		private static readonly List<PopupState> openPopups = new List<PopupState>();
		private static PopupMessageFilter messageFilter;
		// True when the last key went to the focused control for the popup to get its character.
		private static bool charToPopup;

		private readonly DropDownHost owner;
		private XView view;
		private Form ownerForm;
		private bool frozen;
		private bool viewSuspended;
		private bool suspended;
		private bool hiding;
		private bool embedded;
		private bool acceptsEnter;
		private bool cancelOnEscape;
		private bool commitOnHide;

		internal PopupState(DropDownHost owner)
		{
			this.owner = owner;
			this.Visible = false;
			this.SetStyle(ControlStyles.Selectable, false);
			// A one-pixel frame around the view.
			this.Padding = new Padding(1);
			this.BackColor = SystemColors.ControlDark;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// A window of its own above the others, not in the task bar, that a click does
				// not activate, so the focus stays with the owner.
				CreateParams cp = base.CreateParams;
				cp.Style = WS_POPUP | WS_CLIPCHILDREN;
				cp.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
				return cp;
			}
		}

		/// <summary>The drop-down element that opens the popup.</summary>
		internal DropDownHost GetOwner()
		{
			return this.owner;
		}

		/// <summary>The view that shows the owner's drop-down content; made on first use.</summary>
		internal XView GetView()
		{
			if (this.view == null)
			{
				// The popup's window is made first, so that the view's window is made inside it.
				if (!this.IsHandleCreated)
					this.CreateHandle();
				this.view = this.CreateView();
				this.view.BorderStyle = BorderStyle.None;
				this.view.ScrollBars = ScrollBars.None;
				this.view.AutoSizeElement = Alignment2.Right;
				this.view.Dock = DockStyle.Fill;
				this.view.BackColor = SystemColors.Window;
				this.view.ShowFocusRectangle = false;
				this.Controls.Add(this.view);
				this.view.Element = this.owner.GetContent();
			}
			return this.view;
		}

		internal virtual XView CreateView()
		{
			return new PopupView();
		}

		/// <summary>The image drawn behind the content, or null.</summary>
		protected virtual Image GetBackgroundImage()
		{
			return null;
		}

		/// <summary>Gives the content the styles of the owner panel's theme.</summary>
		internal virtual void ApplyPanelStyle()
		{
			C1InputPanel panel = this.owner.GetInputPanel();
			if (panel == null)
				return;
			XView view = this.GetView();
			view.Font = panel.Font;
			view.BackgroundImage = this.GetBackgroundImage();
			view.BackgroundImageLayout = ImageLayout.Stretch;
			this.owner.GetContent().ApplyToItems(panel.XInputPanel.Style());
		}

		internal bool GetFrozen()
		{
			return this.frozen;
		}

		/// <summary>While frozen, the view repaints no single element; unfreezing repaints it whole.</summary>
		internal void SetFrozen(bool value)
		{
			if (this.frozen != value)
			{
				this.frozen = value;
				if (value && this.view != null)
				{
					this.viewSuspended = true;
					this.view.BeginSuspend();
				}
				else if (!value && this.viewSuspended)
				{
					this.viewSuspended = false;
					this.view.EndSuspend();
				}
			}
		}

		/// <summary>True from the moment the popup shows until it has closed; the owner then ignores focus changes.</summary>
		internal bool GetSuspended()
		{
			return this.suspended;
		}

		/// <summary>True while the popup closes.</summary>
		internal bool GetHiding()
		{
			return this.hiding;
		}

		/// <summary>Whether the keys typed while the popup is open go to it rather than to the owner.</summary>
		internal void SetEmbedded(bool value)
		{
			this.embedded = value;
		}

		/// <summary>Whether the popup takes Enter, so it does not reach the form.</summary>
		internal void SetAcceptsEnter(bool value)
		{
			this.acceptsEnter = value;
		}

		/// <summary>Whether an Escape the popup leaves unhandled closes it and cancels the owner's change.</summary>
		internal void SetCancelOnEscape(bool value)
		{
			this.cancelOnEscape = value;
		}

		/// <summary>Whether closing on a click outside, or when the application is left, keeps the owner's change rather than cancelling it.</summary>
		internal void SetCommitOnHide(bool value)
		{
			this.commitOnHide = value;
		}

		/// <summary>Shows the popup at the owner element.</summary>
		internal void ShowPopup()
		{
			XView hostView = this.owner.GetHostControl() as XView;
			if (this.Visible || this.IsDisposed || hostView == null)
				return;
			this.suspended = true;
			XView view = this.GetView();
			view.Font = hostView.Font;
			Rectangle anchor = hostView.RectangleToScreen(hostView.GetElementBounds(this.owner.GetElement()));
			Size size = this.MeasurePopup(anchor);
			this.Bounds = this.PlacePopup(anchor, size);
			this.PerformLayout();

			openPopups.Add(this);
			charToPopup = false;
			if (messageFilter == null)
			{
				messageFilter = new PopupMessageFilter();
				Application.AddMessageFilter(messageFilter);
			}
			this.ownerForm = hostView.FindForm();
			if (this.ownerForm != null)
				this.ownerForm.Deactivate += new EventHandler(this.OnOwnerFormDeactivate);

			// Mono makes the window of a control without a parent only when asked to, and the
			// windows of its children once it shows.
			this.Visible = true;
			this.CreateControl();
			view.Invalidate();
			this.NotifyOpened();
		}

		/// <summary>The size of the popup: its content's own size and the frame.</summary>
		protected virtual Size MeasurePopup(Rectangle anchor)
		{
			Size size = this.MeasureContent(-1, -1);
			return new Size(size.Width + this.Padding.Horizontal, size.Height + this.Padding.Vertical);
		}

		/// <summary>Lays the content out at the given width and height (-1 for its own) and returns its size.</summary>
		protected Size MeasureContent(int width, int height)
		{
			Element2 content = this.owner.GetContent();
			content.SetWidth(width);
			content.SetHeight(height);
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				content.OnRender(graphics);
			}
			return content.Size;
		}

		/// <summary>
		/// Places the popup below the owner, or beside it for an owner in another popup, and moves
		/// it above or to the other side when it does not fit on the screen.
		/// </summary>
		protected virtual Rectangle PlacePopup(Rectangle anchor, Size size)
		{
			Rectangle screen = Screen.FromRectangle(anchor).WorkingArea;
			Rectangle bounds = new Rectangle(Point.Empty, size);
			if (this.owner.GetContainingPopup() != null)
			{
				bounds.X = anchor.Right;
				bounds.Y = anchor.Top;
				if (bounds.Right > screen.Right && anchor.Left - size.Width >= screen.Left)
					bounds.X = anchor.Left - size.Width;
				if (bounds.Bottom > screen.Bottom)
					bounds.Y = Math.Max(screen.Top, screen.Bottom - size.Height);
			}
			else
			{
				bounds.X = anchor.Left;
				bounds.Y = anchor.Bottom;
				if (bounds.Bottom > screen.Bottom && anchor.Top - size.Height >= screen.Top)
					bounds.Y = anchor.Top - size.Height;
				if (bounds.Right > screen.Right)
					bounds.X = Math.Max(screen.Left, screen.Right - size.Width);
			}
			return bounds;
		}

		/// <summary>Called once the popup shows; tells the owner.</summary>
		protected virtual void NotifyOpened()
		{
			this.owner.HideToolTipsBeforeShow();
		}

		/// <summary>Called once the popup has closed; tells the owner.</summary>
		protected virtual void NotifyHidden()
		{
			this.owner.OnAfterHide();
		}

		/// <summary>Closes the popup, keeping the owner's change.</summary>
		internal void CloseWithCommit()
		{
			this.HidePopup(false);
		}

		/// <summary>Closes the popup and, for a menu in a menu, the popups it was opened from.</summary>
		internal void CloseChain()
		{
			this.HidePopup(false);
			PopupState parent = this.owner.GetContainingPopup();
			if (parent != null && this.owner.CanClose())
				parent.CloseChain();
		}

		/// <summary>Closes every open popup, this one with them, keeping the changes made.</summary>
		internal void CommitPopup()
		{
			CloseAll(false);
		}

		private static void CloseAll(bool cancel)
		{
			while (openPopups.Count > 0)
				openPopups[0].HidePopup(cancel);
		}

		// Closes the popups opened from this one's items, then this one; a cancel also cancels the
		// owner's change.
		private void HidePopup(bool cancel)
		{
			int index = openPopups.IndexOf(this);
			if (this.hiding || index < 0)
				return;
			this.hiding = true;
			try
			{
				while (openPopups.Count > index + 1)
					openPopups[openPopups.Count - 1].HidePopup(false);
				openPopups.Remove(this);
				if (openPopups.Count == 0 && messageFilter != null)
				{
					Application.RemoveMessageFilter(messageFilter);
					messageFilter = null;
				}
				if (this.ownerForm != null)
				{
					this.ownerForm.Deactivate -= new EventHandler(this.OnOwnerFormDeactivate);
					this.ownerForm = null;
				}
				this.SetFrozen(false);
				// An item that took the focus in the popup gives it back to the owner.
				bool hadFocus = this.ContainsFocus;
				this.Visible = false;
				if (hadFocus)
				{
					Control control = this.owner.GetDropDownControl();
					if (control == null)
						control = this.owner.GetHostControl();
					if (control != null)
						control.Focus();
					this.owner.SetFocus(false);
				}
				this.NotifyHidden();
				if (cancel)
					this.owner.OnInitialize();
			}
			finally
			{
				this.hiding = false;
				this.suspended = false;
			}
		}

		private void OnOwnerFormDeactivate(object sender, EventArgs e)
		{
			CloseAll(!this.commitOnHide);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.HidePopup(false);
			base.Dispose(disposing);
		}

		// A click outside the open popups closes them, unless it is on the drop-down button of the
		// first one's owner, which opens and closes that popup itself.
		private static void OnMouseDownAnywhere(Control target)
		{
			for (Control control = target; control != null; control = control.Parent)
			{
				if (control is PopupState && openPopups.Contains((PopupState)control))
					return;
			}
			PopupState first = openPopups[0];
			XView hostView = first.owner.GetHostControl() as XView;
			if (hostView != null && !hostView.IsDisposed)
			{
				Rectangle button = hostView.RectangleToScreen(hostView.GetElementBounds(first.owner.GetPanel()));
				if (button.Contains(Control.MousePosition))
					return;
			}
			CloseAll(!first.commitOnHide);
		}

		// Gives a key to the last open popup that takes the keyboard; true when the popup used it.
		private static bool OnKeyAnywhere(int msg, Keys key)
		{
			PopupState popup = null;
			for (int i = openPopups.Count - 1; i >= 0 && popup == null; i--)
			{
				if (openPopups[i].embedded)
					popup = openPopups[i];
			}
			if (msg == PopupMessageFilter.WM_CHAR)
			{
				// Only the character of a key the popup saw goes to it; the character of the key
				// that opened the popup goes where that key went.
				if (popup == null || !charToPopup)
					return false;
				charToPopup = false;
				KeyPressEventArgs press = new KeyPressEventArgs((char)key);
				popup.OnKeyPress(press);
				return press.Handled;
			}
			charToPopup = false;
			if (popup == null)
				return false;
			KeyEventArgs e = new KeyEventArgs(key | Control.ModifierKeys);
			popup.OnKeyDown(e);
			if (e.Handled)
				return true;
			// Enter and Escape would reach the form as dialog keys, so the popup gets their
			// characters here.
			if (e.KeyData == Keys.Return && popup.acceptsEnter || e.KeyData == Keys.Escape)
			{
				KeyPressEventArgs press = new KeyPressEventArgs(e.KeyData == Keys.Return ? '\r' : (char)27);
				popup.OnKeyPress(press);
				if (press.Handled)
					return true;
				if (e.KeyData == Keys.Escape && popup.cancelOnEscape)
				{
					popup.HidePopup(true);
					return true;
				}
				return e.KeyData == Keys.Return;
			}
			charToPopup = true;
			return false;
		}

		/// <summary>Watches the application's mouse and key messages while popups are open.</summary>
		private class PopupMessageFilter : IMessageFilter
		{
			internal const int WM_KEYDOWN = 0x100;
			internal const int WM_CHAR = 0x102;
			internal const int WM_SYSKEYDOWN = 0x104;
			private const int WM_LBUTTONDOWN = 0x201;
			private const int WM_RBUTTONDOWN = 0x204;
			private const int WM_MBUTTONDOWN = 0x207;
			private const int WM_NCLBUTTONDOWN = 0xA1;
			private const int WM_NCRBUTTONDOWN = 0xA4;
			private const int WM_NCMBUTTONDOWN = 0xA7;

			public bool PreFilterMessage(ref Message m)
			{
				if (openPopups.Count == 0)
					return false;
				switch (m.Msg)
				{
					case WM_LBUTTONDOWN:
					case WM_RBUTTONDOWN:
					case WM_MBUTTONDOWN:
					case WM_NCLBUTTONDOWN:
					case WM_NCRBUTTONDOWN:
					case WM_NCMBUTTONDOWN:
						OnMouseDownAnywhere(Control.FromChildHandle(m.HWnd));
						return false;
					case WM_KEYDOWN:
					case WM_SYSKEYDOWN:
					case WM_CHAR:
						return OnKeyAnywhere(m.Msg, (Keys)(int)(long)m.WParam);
				}
				return false;
			}
		}

		/// <summary>The view of a popup: it takes no focus, so the owner keeps it.</summary>
		private class PopupView : XView
		{
			internal PopupView()
			{
				this.SetStyle(ControlStyles.Selectable, false);
			}
		}
	}
}
