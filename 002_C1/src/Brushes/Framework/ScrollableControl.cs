using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;
using Util.Localization;

namespace Brushes.Framework
{
	/// <summary>
	/// This class is an extension of the <see cref="Control"/> class, which provides
	/// support for scrollbars and double buffering.
	/// </summary>
	[ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ScrollableControl : Control
	{
		#region Native constants

		internal const int SbHorz = 0;
		internal const int SbVert = 1;
		internal const int SbCtl = 2;
		internal const int SbBoth = 3;
		internal const int SbLineLeft = 0;
		internal const int SbLineRight = 1;
		internal const int SbPageLeft = 2;
		internal const int SbPageRight = 3;
		internal const int SbThumbPosition = 4;
		internal const int SbThumbTrack = 5;
		internal const int SbLeft = 6;
		internal const int SbRight = 7;
		internal const int SbEndScroll = 8;
		internal const int WsBorder = 0x00800000;
		internal const int WsVScroll = 0x02000000;
		internal const int WsExClientEdge = 0x00000200;
		internal const int WsHScroll = 0x04000000;
		internal const int WmHScroll = 0x0114;
		internal const int WmVScroll = 0x0115;
		internal const int WmNcPaint = 0x0085;

		// ScrollInfo constants
		internal const int SifRange           =  0x0001;
		internal const int SifPage            =  0x0002;
		internal const int SifPos             =  0x0004;
		internal const int SifDisableNoScroll =  0x0008;
		internal const int SifTrackPos        =  0x0010;
		internal const int SifAll             =  0x0017;

		internal const int ModeFlagOne = 1;
		internal const int ModeFlagTwo = 2;
		internal const int ModeFlagFour = 4;
		internal const int ModeFlagSixteen = 16;
		internal const int StateFlagOne = 1;
		internal const int StateFlagTwo = 2;
		internal const int StateFlagFour = 4;
		internal const int StateFlagEight = 8;
		internal const int StateFlagSixteen = 16;
		internal const int StateFlagThirtyTwo = 32;
		internal const int StateFlagSixtyFour = 64;
		internal const int StateFlag128 = 128;
		internal const int StateFlag256 = 256;
		internal const int StateFlag512 = 512;
		internal const int StateFlag1024 = 1024;
		internal const int StateFlag2M = 0x00200000;

		[StructLayout(LayoutKind.Sequential)]
		private struct ScrollRect
		{
			internal int Left;
			internal int Top;
			internal int Right;
			internal int Bottom;

			internal ScrollRect(Rectangle r)
			{
				Left = r.X;
				Top = r.Y;
				Right = r.Right;
				Bottom = r.Bottom;
			}

			internal int Height
			{
				get{ return this.Bottom - Top; }
			}

			internal int Width
			{
				get{ return this.Right - Left; }
			}

			public static Rectangle ToRectangle(ScrollRect r)
			{
				return new Rectangle(r.Left, r.Top, r.Width, r.Height);
			}

			public static ScrollRect FromRectangle(Rectangle r)
			{
				return new ScrollRect(r);
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct ScrollInfo 
		{
			internal	uint	cbSize;
			internal	uint	fMask;
			internal	int		nMin;
			internal	int		nMax;
			internal	uint	nPage;
			internal	int		nPos;
			internal	int		nTrackPos;

			// This constructor allows us to preset the cbSize and fMask,
			// meaning we don't have handle these members outside of 
			// the struct.
			public ScrollInfo(uint mask)
			{
				// cbSize must match the struct size or the native call rejects it.
				cbSize = (uint)Marshal.SizeOf(typeof(ScrollInfo));
				fMask = mask;
				nMin = nMax = nPos = nTrackPos = 0;
				nPage = 0;
			}
		}

		#endregion

		#region Native Methods

		// Access scroll bar information
		[DllImport("user32.dll", CharSet=CharSet.Auto)] 
		private static extern bool GetScrollInfo(IntPtr hwnd, int fnBar, ref ScrollInfo lpsi);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern int SetScrollInfo(IntPtr hWnd, int fnBar, ref ScrollInfo scrollInfo, int iRedraw);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern int ScrollWindowEx(IntPtr hWnd,  int dx,  int dy, 
			ref ScrollRect scrollRectangle, ref ScrollRect rectangleClip, IntPtr hrgnUpdate, 
			IntPtr lpUpdate, uint flags);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

		// Mono has no user32 scroll-bar functions; there the native bars are left alone and the
		// view is repainted instead of scrolled in place.
		private static readonly bool NoNativeScrollBars = Type.GetType("Mono.Runtime") != null;

		#endregion

		#region Ctors and Dtors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollableControl"/> class.
		/// </summary>
		protected ScrollableControl()
		{
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			_enableRedraw         = true;
			_scrollTrack          = true;
			scrollOffset          = new Point(0,0);
			scrollDocSize         = new Size(0,0);
			_smallChange          = new Size(10, 10);
			_cursor               = null;
			_useScrollWindow      = true;

			BorderStyle = BorderStyle.Fixed3D;
			ScrollBars = ScrollBars.Both;
		}

		#endregion

		#region Public properties

		/// <summary>
		///  Text property should not be exposed for ScrollableControls.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("Gets or sets the text associated with the control.")]
		[Browsable(false)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Gets or sets which scroll bars should appear on the scrolling surface.
		/// </summary>
		[DefaultValue(ScrollBars.Both)]
		[LocalizedCategory("Layout")]
		[LocalizedDescription("Gets or sets which scroll bars should appear on the control.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ScrollBars ScrollBars
		{
			get { return _scrollBars; }
			set
			{
				_scrollBars = value;

				// Clearing the cached client size makes the following ScrollSize assignment apply
				// again even if the document size is unchanged.
				_scrollH = (_scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both);
				_scrollV = (_scrollBars == ScrollBars.Vertical   || _scrollBars == ScrollBars.Both);

				sizeClientAreaCached = Size.Empty;

				ScrollSize = scrollDocSize;
				Invalidate();
			}
		}
		
		/// <summary>
		/// Gets or sets the current scroll position.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the current scroll position.")]
		public virtual Point ScrollPosition
		{
			get { return scrollOffset; }
			set { SetScrollOffset(value); }
		}

		/// <summary>
		/// Gets or sets the size of the document.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the size of the document.")]
		public virtual Size ScrollSize
		{
			get { return scrollDocSize; }
			set { SetScrollSize(value); }
		}

		/// <summary>
		/// Gets or sets whether the control should scroll as the user drags the scrollbar thumb.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("Gets or sets whether the control should scroll as the user drags the scrollbar thumb.")]
		public virtual bool ScrollTrack
		{
			get { return this._scrollTrack; }
			set { this._scrollTrack = value; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Gets or sets the border style of the control.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(BorderStyle.Fixed3D)]
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("BorderStyle", "Gets or sets the type of border around the control.")]
		public virtual BorderStyle BorderStyle
		{
			get { return this._borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// Gets or sets the cursor displayed over the control.
		/// </summary>
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set
			{
				_cursor = value;
				if (value != base.Cursor)
					base.Cursor = value;
			}
		}

		/// <summary>
		/// Called when a scroll event occurs.
		/// </summary>
		/// <param name="sb">The scroll bar that the user interacted with to generate the event.</param>
		protected virtual void OnScroll(ScrollBars sb)
		{
			Invalidate();
		}

		/// <summary>
		/// Gets the bounds of the area available for scrolling.
		/// </summary>
		[Browsable(false)]
		public virtual Rectangle ScrollableRectangle
		{
			get { return BuildScrollableRectangle(1, 1); }
		}

		/// <summary>
		/// This method can be overriden by derived classes to provide scrollable area information.
		/// </summary>
		/// <param name="dx">Horizontal scroll distance.</param>
		/// <param name="dy">Vertical scroll distance.</param>
		protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			return ClientRectangle;
		}

		/// <summary>
		/// Handles a horizontal or vertical scroll message.
		/// </summary>
		protected virtual void HandleScrollMessage(Message m)
		{
			int bar;
			int scrollIncrement = 0;
			int pageIncrement = 0;

			switch (m.Msg)
			{
				// The page step is the width or height of the scrollable rectangle, so a page
				// moves by one visible area.
				case 0x114:  // WM_HSCROLL
					bar = 0;
					scrollIncrement = _smallChange.Width;
					Rectangle r = this.ScrollableRectangle;
					pageIncrement = r.Width;
					break;

				case 0x115:  // WM_VSCROLL
					bar = 1;
					scrollIncrement = _smallChange.Height;
					pageIncrement = this.ScrollableRectangle.Height;
					break;

				default:
					throw new Exception("Unexpected message in scroll routine");
			}

			// Start with current position, and increment appropriately
			int pos = GetScrollPos(bar);

			// The low word of wParam holds the scroll request code.
			switch ((int)(m.WParam) & 0xFFFF)
			{
				case 6:     // SB_TOP (aka SB_LEFT)
					pos = 0;
					break;

				case 7:     // SB_BOTTOM (aka SB_RIGHT)
					// The native bar clamps this to its maximum, which moves to the end.
					pos = int.MaxValue;  // drag as far as possible
					break;
	
				case 1:     // SB_LINEDOWN (aka SB_LINERIGHT)
					pos += scrollIncrement;
					break;

				case 0:     // SB_LINEUP (aka SB_LINELEFT)
					pos -= scrollIncrement;
					break;

				case 3:     // SB_PAGEDOWN
					pos += pageIncrement;
					break;

				case 2:     // SB_PAGEUP
					pos -= pageIncrement;
					break;

				case 4:     // SB_THUMBPOSITION
					pos = GetTrackPos(bar);
					break;

				case 5:     // SB_THUMBTRACK
					// Only follow the thumb while dragging when tracking is enabled
					pos = GetTrackPos(bar);
					// The tracking position has been read, but the offset only follows the thumb
					// while ScrollTrack is on; SB_THUMBPOSITION still applies it on release.
					if (!_scrollTrack)
						return;
					break;
			}

			// An unchanged position means nothing to do, which also covers line or page steps
			// already clamped at an end.
			if (pos == GetScrollPos(bar))
				return;

			// Set the new scroll position
			SetScrollPos(bar, pos);

			// Create the new scroll offset
			Point newScrollPos = scrollOffset;
			
			// Only axes with a bar take their offset from the bar; the other axis keeps its
			// current value.
			if (_scrollH)
				newScrollPos.X = -GetScrollPos(0);
			if (_scrollV)
				newScrollPos.Y = -GetScrollPos(1);

			ScrollPosition = newScrollPos;
		}

		/// <summary>
		/// Sets the size of the client area, allowing for the visible scroll bars.
		/// </summary>
		/// <param name="x">The x coordinate of the control's new client size.</param>
		/// <param name="y">The y coordinate of the control's new client size.</param>
		protected override void SetClientSizeCore(int x, int y)
		{
			// The requested size is for the client area alone, so the space of each enabled bar is
			// added to reach the window size.
			if (_scrollH)
				y += SystemInformation.HorizontalScrollBarHeight;
			if (_scrollV)
				x += SystemInformation.VerticalScrollBarWidth;

			base.SetClientSizeCore(x,y);
		}

		/// <summary>
		/// Records the invalidated area and raises the Invalidated event.
		/// </summary>
		/// <param name="e">An InvalidateEventArgs that contains the event data.</param>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// The last invalidated area is kept until the next paint; a large pending area stops
			// an in-place scroll.
			_invalidRect = e.InvalidRect;
			base.OnInvalidated (e);
		}

		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			this._invalidRect = Rectangle.Empty;
			base.OnPaint (e);
		}

		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Size changes raised while the bars are being set are not passed on, and the scroll
			// size is not recomputed from inside itself.
			if (inScrollSize)
				return;

			ScrollSize = scrollDocSize;

			base.OnSizeChanged (e);
		}

		/// <summary>
		/// Mouse wheel handling.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// if we don't have the focus I don't think we should be scrolling...
			if (this.Focused)
			{
				// SystemInformation.MouseWheelScrollLines
				int scrollLines = e.Delta/ SystemInformation.MouseWheelScrollDelta;
				scrollLines *= SystemInformation.MouseWheelScrollLines;
				if((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
					scrollLines*= 10;

				Point pt = ScrollPosition;
				// Ctrl scrolls horizontally. A positive delta raises the offset toward zero, which
				// scrolls toward the document start.
				if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0)
					pt.X	+= scrollLines * _smallChange.Width;
				else
					pt.Y	+= scrollLines * _smallChange.Height;
				ScrollPosition = pt;
			}

			base.OnMouseWheel (e);
		}

		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{
				CreateParams cp = base.CreateParams;
				// Both WS_HSCROLL and WS_VSCROLL are always set; which bar shows is governed by
				// the range set in SetScrollInfo.
				cp.Style |= 0x06000000;

				switch (_borderStyle)
				{
					// deal with borderstyle.fixedsingle via winproc
					case BorderStyle.FixedSingle:
						cp.Style |= WsBorder;
						break;

					case BorderStyle.Fixed3D:
						cp.ExStyle |= WsExClientEdge;
						break;
				}
				return cp;
			}
		}
	
		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"/> to process. </param>
		[SecurityPermission(SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x114: // WM_HSCROLL
				case 0x115: // WM_VSCROLL
				{
					// Only messages from the window's own bars are handled here; a scroll bar
					// control sends its handle in lParam.
					if (m.LParam == IntPtr.Zero)
					{
						HandleScrollMessage(m);
						return;
					}
				}
				break;

				case WmNcPaint:
				{
					if (this.BorderStyle == BorderStyle.FixedSingle)
					{
						// The default non-client paint draws the scroll bars; the border is then
						// painted over the window edge.
						if (_scrollH || _scrollV)
							base.WndProc(ref m);

						DrawBorder(ref m);
						return;
					}
				}
				break;
			}
			base.WndProc (ref m);
		}

		#endregion

		#region Public internal properties

		//**
		// Protected members
		//**

		/// <summary>
		/// Gets or sets the vaue representing the small change, as used with the mouse wheel,
		/// and small vs. large change for the scroll bars.  This value affects the step of 
		/// the MouseWheel, cursor keys, etc.
		/// </summary>
		protected Size SmallChange
		{
			get {return _smallChange;}
			set {_smallChange = value;}
		}

		/// <summary>
		/// Gets or sets the 'UseScrollWindow' value, which is a hint to indicate whether redrawing
		/// when the scroll occurs is the preferred method.
		/// </summary>
		protected bool UseScrollWindow
		{
			get {return _useScrollWindow;}
			set {_useScrollWindow = value;}
		}

		/// <summary>
		/// Wrapper for direct access to win32 API
		/// </summary>
		/// <param name="nBar">Which scrollbar, horizontal, vertical or both (both is never passed in by this class)</param>
		/// <returns>Resulting scroll size</returns>
		protected int GetScrollSize(int nBar)
		{
			return GetScrollMax(this.Handle, nBar);
		}

		/// <summary>
		/// Wrapper for direct access to win32 API
		/// </summary>
		/// <param name="nBar">Which scrollbar, horizontal, vertical or both (both is never passed in by this class)</param>
		/// <returns>Resulting position</returns>
		protected int GetScrollPos(int nBar)
		{
			return GetPosition(this.Handle, nBar);
		}

		/// <summary>
		/// Wrapper for direct access to win32 API
		/// </summary>
		/// <param name="nBar">Which scrollbar, horizontal, vertical or both (both is never passed in by this class)</param>
		/// <returns>Resulting position of the thumb position, when being tracked</returns>
		protected int GetTrackPos(int nBar)
		{
			return GetTrackingPos(this.Handle, nBar);
		}

		/// <summary>
		/// Wrapper for direct access to win32 API
		/// </summary>
		/// <param name="nBar">Which scrollbar, horizontal, vertical or both (both is never passed in by this class)</param>
		/// <param name="pos">New position for the scrollbar position</param>
		/// <returns>Position of thumb</returns>
		protected int SetScrollPos(int nBar, int pos)
		{
			return SetPosition(this.Handle, nBar, pos);
		}

		#endregion

		#region Private members

		// From those properties/methods provided to the developer, we perform all the needed
		// tasks
		private ScrollBars _scrollBars;
		private bool       _scrollH;
		private bool       _scrollV;
		private bool		_scrollTrack;

		// Private fields and properties
		private bool       _enableRedraw;
		private bool       _useScrollWindow;

		private	Cursor		_cursor;

		// Step used for line scrolling and for the mouse wheel.
		private Size       _smallChange;

		// Represents the size of the scrolling portion of the control.  This is the overall size 
		// of the control, and the ScrollRectangle represents the portion of the scrolling portion
		// that is visible to the user at any one time.
		private Size       scrollDocSize;
		private Size       sizeClientAreaCached;

		// Represents the current scroll offset; its coordinates are zero or negative.
		private Point      scrollOffset;

		// Border drawn around the control
		private BorderStyle _borderStyle;

		// Indicates whether we're in the Scroll Callout method
		private bool       inScrollSize = false;

		// Indicates whether the scroll offset is being changed
		private bool       inScrollOffset = false;

		// Used to determine if we can do something more optimized when the control is 
		// scrolled.  This would be the case is the only thing we are doing is editing,
		// that has techically invalidated but not redrawn anything yet.
		private Rectangle				_invalidRect;

		#endregion

		#region Methods for cross library access

		// This is required for visual inheritance

		internal Cursor CursorInternal
		{
			get {return base.Cursor;}
			set
			{
				// Null restores the cursor last set through the Cursor property.
				if (value == null)
					value = _cursor;
				base.Cursor = value;
			}
		}

		private bool RedrawInternal
		{
			get {return _enableRedraw;}
			set
			{
				if (_enableRedraw != value)
				{
					_enableRedraw = value;
					if (_enableRedraw)
					{
						// Size is set before position, so the position is clamped to the new
						// range.
						ScrollSize = scrollDocSize;
						ScrollPosition = scrollOffset;
						Invalidate();
					}
				}
			}
		}

		private int SetScrollInfo(int bar, int scrollMax, int pageSize)
		{
			// An axis without a bar gets a zero range, which hides the native bar.
			if (!_scrollH && (bar == 0))
				scrollMax = 0;
			if (!_scrollV && (bar == 1))
				scrollMax = 0;

			return SetScrollInfo(this.Handle, bar, scrollMax, pageSize);
		}

		private void DrawBorder(ref Message m)
		{
			// The DC covers the whole window, including the non-client area, clipped to the update
			// region in wParam.
			IntPtr hdc = ScrollableControl.GetDCEx(m.HWnd, m.WParam, 0x00000001 | 0x00000020 | 0x00000080);
			if (hdc != IntPtr.Zero)
			{
				using (Graphics g = Graphics.FromHdc(hdc))
				{
					this.UpdateBounds();
					Rectangle b = new Rectangle(0, 0, this.Width, this.Height);
					ControlPaint.DrawBorder(g, b,
						System.Windows.Forms.VisualStyles.VisualStyleInformation.TextControlBorder, 
						ButtonBorderStyle.Solid);
				}
				// The DC is released only when it was obtained.
				m.Result = (IntPtr) 1;
				ScrollableControl.ReleaseDC(m.HWnd, hdc);
			}
		}

		private static int GetTrackingPos(IntPtr hWnd, int nBar) 
		{
			ScrollInfo si = new ScrollInfo((uint)(SifTrackPos | SifPos));
			if (NoNativeScrollBars) return 0;
			GetScrollInfo( hWnd, nBar, ref si);
			return si.nTrackPos;
		}

		private static int GetPosition(IntPtr hWnd, int nBar) 
		{
			ScrollInfo si = new ScrollInfo((uint)(SifTrackPos | SifPos));
			if (NoNativeScrollBars) return 0;
			GetScrollInfo( hWnd, nBar, ref si);
			return si.nPos;
		}

		private static int GetScrollMax(IntPtr hWnd, int nBar) 
		{
			ScrollInfo si = new ScrollInfo((uint)SifRange);
			if (NoNativeScrollBars) return 0;
			GetScrollInfo( hWnd, nBar, ref si);
			// The extent is nMax minus nMin, the same range that SetScrollInfo writes.
			return si.nMax - si.nMin;
		}

		private static int SetPosition(IntPtr hWnd, int nBar, int pos) 
		{
			ScrollInfo si = new ScrollInfo((uint)SifPos);
			si.nPos = pos;
			if (NoNativeScrollBars) return 0;
			return SetScrollInfo(hWnd, nBar, ref si, 1);
		}

		private static int SetScrollInfo(IntPtr hWnd, int nBar, int scrollMax, int pageSize) 
		{
			ScrollInfo si = new ScrollInfo((uint)(SifRange | SifPage));
			si.nMax = scrollMax;
			si.nPage = (uint)pageSize;
			if (NoNativeScrollBars) return 0;
			return SetScrollInfo(hWnd, nBar, ref si, 1);
		}

		private static int ScrollWindowEx(IntPtr hWnd, ref ScrollRect scrollRectangle, int dx, int dy) 
		{
			uint realFlags = 0x0001 | 0x0002;   // SW_SCROLLCHILDREN | SW_INVALIDATE

			return ScrollWindowEx(hWnd, dx, dy, ref scrollRectangle, ref scrollRectangle, 
				IntPtr.Zero, IntPtr.Zero, realFlags);
		}

		#endregion

		#region Scroll callout

		private void SetScrollOffset(Point value)
		{
			// while redraw is disabled, simply set the value and go
			if (!_enableRedraw)
			{
				scrollOffset = value;
				return;
			}

			// The scroll bars hold positive positions while the offset is zero or negative, so the
			// sign flips both ways. The native bar clamps the position to its range, and reading
			// it back gives the clamped value.
			SetScrollPos(0, -value.X);
			SetScrollPos(1, -value.Y);

			int newOffsetX = GetScrollPos(0);
			int newOffsetY = GetScrollPos(1);

			// Without a horizontal bar its range is zero, so the offset is clamped here to between
			// zero and the document width minus the client width. A 500 wide document in a 300
			// wide client allows positions 0 to 200.
			if (!_scrollH)
			{
				newOffsetX = Math.Min(-value.X, scrollDocSize.Width - this.ClientSize.Width);
				if (newOffsetX < 0)
					newOffsetX = 0;
			}

			if (!_scrollV)
			{
				newOffsetY = Math.Min(-value.Y, scrollDocSize.Height - this.ClientSize.Height);
				if (newOffsetY < 0)
					newOffsetY = 0;
			}

			Point newOffset = new Point(-newOffsetX, -newOffsetY);

			// Returning early when nothing moved avoids an OnScroll call and a repaint.
			if (newOffset == this.scrollOffset)
				return;

			int	deltaX	= newOffset.X - this.scrollOffset.X;
			int deltaY	= newOffset.Y - this.scrollOffset.Y;
			ScrollRect rectScroll = ScrollRect.FromRectangle(Rectangle.Empty);

			bool _useSW_SCROLLCHILDREN = _useScrollWindow && BackgroundImage == null;
			
			// prepare scroll rectangle
			if (_useSW_SCROLLCHILDREN)
			{
				rectScroll = ScrollRect.FromRectangle(this.BuildScrollableRectangle(deltaX, deltaY));
				if (rectScroll.Width <= 0)
					_useSW_SCROLLCHILDREN = false;
			}

			if (_useSW_SCROLLCHILDREN)
			{
				// If we've invalidated the whole window, it's probably not optimal
				// to do SW_SCROLLCHILDREN
				if(_invalidRect.Width >= rectScroll.Width || 
					Math.Abs(deltaX) >= rectScroll.Width ||
					_invalidRect.Height >= rectScroll.Height ||
					Math.Abs(deltaY) >= rectScroll.Height)
					_useSW_SCROLLCHILDREN = false;
			}

			// Child controls are painted before the window contents are shifted, so they move with
			// the scrolled pixels.
			if(_useSW_SCROLLCHILDREN && this.Controls.Count > 0)
				Update();

			// Needed to assist in the code that checks for dragging out of the client area when
			// mouse captured.
			inScrollOffset = true;
			scrollOffset = newOffset;

			if (deltaX != 0)
				OnScroll(ScrollBars.Horizontal);
			if (deltaY != 0)
				OnScroll(ScrollBars.Vertical);
			inScrollOffset = false;

			// ScrollWindowEx moves the existing pixels and child controls and invalidates only the
			// exposed strip; the full Invalidate path covers a background image and large moves.
			if (_useSW_SCROLLCHILDREN && !NoNativeScrollBars)
				ScrollWindowEx(this.Handle, ref rectScroll, deltaX, deltaY);
			else
				Invalidate();
		}

		private void SetScrollSize(Size value)
		{
			// while redraw is disabled, simply store the value
			if (!_enableRedraw)
			{
				scrollDocSize = value;
				return;
			}

			// Nothing to do when both the document size and the client size match the last applied
			// values.
			if (value == scrollDocSize && ClientSize == sizeClientAreaCached)
				return;

			// ** In an attempt to limit the level of recursion during the resize
			if (inScrollSize)
				return;
			inScrollSize = true;

			// Reset the bars
			if (!inScrollOffset || !Capture || (int)Control.MouseButtons == 0)
			{
				this.SetScrollInfo(1, 0, 0);
				this.SetScrollInfo(0, 0, 0);
			}

			Size client = this.ClientSize;

			// In an attempt to resolve the gui, we set the value and then query
			// it, until it stops changing (or a max of 5 times)
			for (int i = 0 ; i < 5 ; i++)
			{
				// The page is one more than the client extent; the native bar takes nMax
				// inclusive.
				this.SetScrollInfo(0, value.Width, client.Width + 1);
				this.SetScrollInfo(1, value.Height, client.Height + 1);

				if (client == this.ClientSize)
					break;

				client = this.ClientSize;
			}

			scrollDocSize = value;
			sizeClientAreaCached = this.ClientSize;
			
			// Additional guard to ensure that the scroll offset was not changed wierdly as
			// a byproduct of what was going on here.
			this.SetScrollOffset(scrollOffset);

			// The flag is cleared only on this path; every early return happens before it is set.
			inScrollSize = false;
		}

		#endregion
	}
}
