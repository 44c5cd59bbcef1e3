/*
 * Shows a borderless popup hint window whose text is rendered as HTML, and defines pieces of the
 * element tree used to lay that text out. On FadePopup, appearance setters and text changes feed
 * UpdatePaintEngine and DoRepaint. Those build a TextStyle, parse Text into a new HtmlDocument,
 * measure it, size the window and shape its Region, and OnPaint then draws the document. ShowPopup
 * places the window with AdjustLocation and fades it in or out by stepping CurrentOpacity on a
 * timer. PopupEventArgs carries the location and content of a cancellable show request.
 * ElementCollection keeps each child's parent link in step with the owning element and requests
 * layout after every change; DockPanel arranges its children by dock style.
 */
namespace Brushes.Framework {
	#region Namespaces
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using global::Framework.Html;
	using HtmlDocument = global::Framework.Html.HtmlDocument;
	#endregion

	#region PopupEventArgs

	/// <summary>
	/// Cancellable arguments for a popup request; the location falls back to the cursor position
	/// whenever no client point was supplied.
	/// </summary>
	internal class PopupEventArgs : CancelEventArgs {
		#region Private Fields

		private Form _ownerForm;
		private Control _ownerControl;
		private Point _client;
		private Point _screen;
		private string _text;
		
		#endregion

		#region PopupEventArgs Members
				
		public PopupEventArgs(Form owner, Control control, Point point, string text) {
			_ownerForm = owner;
			_ownerControl = control;
			_client = point;
			// The cursor is sampled once here, so the fallback location is where the mouse was
			// when these arguments were built, not when Location is read.
			_screen = Control.MousePosition;
			_text = text;
		}

		public Form OwnerForm {
			get { return _ownerForm; }
		}

		public Control SourceControl {
			get { return _ownerControl; }
		}

		public ToolStripItem SourceItem {
			get { return HoverHintProvider.GetToolStripItem(_ownerControl); }
		}

		public Point Location {
			// Returns _client unless it equals the sentinel HoverHintProvider.OffScreenPoint, in
			// which case the captured screen position is used; setting the sentinel again restores
			// that fallback.
			get { return (_client != HoverHintProvider.OffScreenPoint) ? _client : _screen; }
			set { _client = value; }
		}

		/// <summary>
		/// Unlike Location, this returns the sentinel as is, so callers can tell whether a point
		/// was actually supplied.
		/// </summary>
		internal Point GetRawLocation() {
			return _client;
		}

		public string Content {
			get { return _text; }
			set { _text = value; }
		}

		#endregion
	}

	#endregion

	#region FadePopup
	internal class FadePopup : Control
	{
		/// <summary>
		/// Height of the arrow band, and the size of the corner arc boxes in the arrow outline; it
		/// is also the padding added on the arrow side.
		/// </summary>
		private const int HTHEADERENDHEIGHT = 16;

		/// <summary>
		/// Minimum width when an arrow is shown, so the arrow, which spans 16 to 32 pixels in from
		/// a corner, fits on the edge.
		/// </summary>
		private const int HTTIPMARGIN = 48;
		/// <summary>
		/// Fades move opacity by 0.1 every 15 ms, so a full fade takes about ten ticks.
		/// </summary>
		private const double OPACITYSTEP = 0.1;
		private const int OPACITYTIMERINTERVAL = 15;

		private const int WS_POPUP = unchecked((int)0x80000000);
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_LAYERED = 0x00080000;
		private const int CS_DROPSHADOW = 0x00020000;
		private const int HWND_TOPMOST = -1;
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOMOVE = 0x0002;
		private const int SWP_NOACTIVATE = 0x0010;
		private const int SWP_NOOWNERZORDER = 0x0200;
		private const int WM_CREATE = 0x0001;
		private const int WM_NCHITTEST = 0x0084;
		private const int GWL_EXSTYLE = -20;
		private const int LWA_ALPHA = 0x00000002;
		
		#region DLLImports

		[DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes", CharSet = CharSet.Auto)]
		public static extern bool SetLayeredWindowAttributes(IntPtr hwnd, int crKey, byte bAlpha, int dwFlags);

		[DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Auto)]
		public static extern int SetWindowPos(IntPtr hWnd, Int32 hWndInsertAfter, Int32 x, Int32 y, Int32 cx, Int32 cy, Int32 wFlags);
		#endregion

		#region Private Fields
		private HoverHintProvider _owner;
		/// <summary>
		/// Created only by UpdatePaintEngine; the constructor's Font and colour assignments reach
		/// it through the overridden change handlers when those values differ from the defaults.
		/// </summary>
		private HtmlDocument _repaint;
		private Pen _borderPen = SystemPens.InfoText;
		private bool _dropShadow = true;
		private bool _showBorder = true;
		/// <summary>
		/// The sentinel here means the popup is placed relative to the mouse cursor instead of a
		/// fixed anchor.
		/// </summary>
		private Point _anchorPoint = HoverHintProvider.OffScreenPoint;
		/// <summary>
		/// True when the popup sits above its anchor with the arrow on the bottom edge; false puts
		/// the arrow on the top edge.
		/// </summary>
		private bool _downLeftOriented = true;
		/// <summary>
		/// True when the arrow is near the left corner of its edge, false when it is near the right
		/// corner.
		/// </summary>
		private bool _upLeftOriented = true;
		private Image _image;
		private ViewMode _placement;
		private ItemState _backgroundSource;
		private int _maximumWidth;
		private Timer _timer;
		private int _ticks;
		private bool _showArrow;
		/// <summary>
		/// Outline of a shaped window, used both for the window Region and for the border drawn in
		/// OnPaint; null when the window is rectangular.
		/// </summary>
		private GraphicsPath _region;
		private bool _hideMnemonics;
		private bool _roundedCorners;
		private Timer _opacityTimer;
		private double _opacity = 1.0;
		/// <summary>
		/// Level a fade-in stops at; fade-outs always run down to zero.
		/// </summary>
		private double _opacityDestination = 1.0;
		private bool _animated = true;
		private bool _hitTestEnabled;
		private int _hWndInsertAfter = HWND_TOPMOST;
		private int _hWndInsertFlags = SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOOWNERZORDER;
		#endregion

		#region Public Interface
		/// <summary>
		/// Opaque with AllPaintingInWmPaint skips background erasing, because OnPaint has the
		/// document fill the whole client area.
		/// </summary>
		public FadePopup(HoverHintProvider owner) {
			_owner = owner;
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, true);
			Font = new Font("Tahoma", 8);
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Visible = false;
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (_opacityTimer != null) {
				_opacityTimer.Stop();
				_opacityTimer.Dispose();
				_opacityTimer = null;
			}
			if (_timer != null) {
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}
		}

		/// <summary>
		/// CS_DROPSHADOW is read from CreateParams only when the window is created, so the handle
		/// must be recreated for a change to show.
		/// </summary>
		public bool DropShadow {
			get { return _dropShadow; }
			set {
				if (_dropShadow != value) {
					_dropShadow = value;
					RecreateHandle();
					UpdatePaintEngine();
				}
			}
		}

		public bool ShowBorder {
			get { return _showBorder; }
			set {
				if (_showBorder != value) {
					_showBorder = value;
					UpdatePaintEngine();
				}
			}
		}

		/// <summary>
		/// Each change allocates a new Pen; the starting pen is the system info-text pen.
		/// </summary>
		public Color BorderColor {
			get { return _borderPen.Color; }
			set {
				if (_borderPen == null || _borderPen.Color != value) {
					_borderPen = new Pen(value);
					UpdatePaintEngine();
				}
			}
		}

		public Image PopupBackgroundImage {
			get { return _image; }
			set {
				// Compared by reference, so a different Image instance always triggers a rebuild
				// even if it looks the same.
				if (((object)value) != ((object)_image)) {
					_image = value;
					UpdatePaintEngine();
					OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Selects how PopupBackgroundImage is aligned and laid out in UpdatePaintEngine.
		/// </summary>
		public ViewMode Placement {
			get { return _placement; }
			set {
				if (value != _placement) {
					_placement = value;
					UpdatePaintEngine();
				}
			}
		}

		/// <summary>
		/// Only used when PopupBackgroundImage is null.
		/// </summary>
		public ItemState BackgroundSource {
			get { return _backgroundSource; }
			set {
				if (value != _backgroundSource) {
					_backgroundSource = value;
					UpdatePaintEngine();
				}
			}
		}

		public bool ShowArrow {
			get { return _showArrow; }
			set {
				if (value != _showArrow) {
					_showArrow = value;
					UpdatePaintEngine();
				}
			}
		}

		public bool RoundedCorners {
			get { return _roundedCorners; }
			set {
				if (value != _roundedCorners) {
					_roundedCorners = value;
					UpdatePaintEngine();
				}
			}
		}

		public bool HideMnemonics {
			get { return _hideMnemonics; }
			set {
				if (value != _hideMnemonics) {
					_hideMnemonics = value;
					UpdatePaintEngine();
				}
			}
		}

		/// <summary>
		/// Read only by AdjustLocation, so a new value takes effect on the next ShowPopup(true).
		/// </summary>
		public Point AnchorPoint {
			get { return _anchorPoint; }
			set { _anchorPoint = value; }
		}

		public bool Animated {
			get { return _animated; }
			set { _animated = value; }
		}

		/// <summary>
		/// Clamped to 0..1; when the clamped value equals the current opacity nothing is stored,
		/// otherwise both the target and the current opacity change at once.
		/// </summary>
		public double TargetOpacity {
			get { return _opacityDestination; }
			set {
				value = Math.Max(0.0, Math.Min(value, 1.0));
				if (value != _opacity) {
					_opacityDestination = value;
					CurrentOpacity = value;
				}
			}
		}

		public double CurrentOpacity {
			get {
				return _opacity;
			}
			// Clamped to 0..1 and scaled to a byte by truncation, e.g. 0.35 gives 89. Reading
			// Handle here creates the window handle if it does not exist yet.
			set {
				value = Math.Max(0.0, Math.Min(value, 1.0));
				if (value != _opacity) {
					_opacity = value;
					byte opacity = (byte)(_opacity * 255);
					// Set up alpha blending
					if (SupportsLayeredWindows) {

						// SetLayeredWindowAttributes only has an effect on windows carrying
						// WS_EX_LAYERED, so the extended style is updated first and written only
						// when it changes.
						int wl = GetWindowLong(this.Handle, GWL_EXSTYLE);

						int nwl = opacity == 1 ? wl & ~WS_EX_LAYERED : wl | WS_EX_LAYERED;
						if (nwl != wl) {
							SetWindowLong(this.Handle, GWL_EXSTYLE, nwl);
						}

						SetLayeredWindowAttributes(this.Handle, 0, opacity, LWA_ALPHA);
					}
				}
			}
		}

		/// <summary>
		/// Zero or less means no limit; DoRepaint only wraps when this is positive.
		/// </summary>
		public int MaxTextWidth {
			get { return _maximumWidth; }
			set { _maximumWidth = value; }
		}

		/// <summary>
		/// When false, WndProc answers hit tests with -1 (HTTRANSPARENT), so mouse input passes to
		/// the window underneath.
		/// </summary>
		public bool HitTestEnabled {
			get { return _hitTestEnabled; }
			set { _hitTestEnabled = value; }
		}

		public bool IsShowing {
			get { return Visible; }
		}

		/// <summary>
		/// Position is recomputed on every show request, even when already visible. A show issued
		/// during a fade-out reverses it, because a running timer also lets the request through.
		/// </summary>
		public void ShowPopup(bool value) {
			if (value) {
				AdjustLocation();
			}
			if (value != this.IsShowing || (_opacityTimer != null && _opacityTimer.Enabled)) {
				if (_opacityTimer != null) {
					_opacityTimer.Enabled = false;
				}
				if (value) {
					// Raises the window to the topmost band without moving, resizing or activating
					// it, so focus stays where it was. user32 does not exist under Mono.
					if (Type.GetType("Mono.Runtime") == null)
						SetWindowPos(Handle, _hWndInsertAfter, 0, 0, 0, 0, _hWndInsertFlags);

					if (_animated) {
						CurrentOpacity = 0.0;
						Visible = true;
						if (_opacityTimer == null) {
							InitializeTimer();
						}
						// The timer's Tag holds the signed step that OpacityTimerTick adds each
						// tick.
						_opacityTimer.Tag = OPACITYSTEP;
						_opacityTimer.Enabled = true;
					}
					else {
						CurrentOpacity = TargetOpacity;
						Visible = true;
					}
				}
				else {
					if (_animated) {
						if (_opacityTimer == null) {
							InitializeTimer();
						}
						// A fade-out starts from whatever opacity is current; Visible is cleared
						// by the tick handler once opacity reaches zero.
						_opacityTimer.Tag = -OPACITYSTEP;
						_opacityTimer.Enabled = true;
					}
					else {
						// Opacity is reset to the target while hidden, so a later non-animated
						// show appears at full target opacity.
						CurrentOpacity = TargetOpacity;
						Visible = false;
					}
				}
			}
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Outside the designer the window is a topmost tool-window popup, so it has no taskbar
		/// button; the drop shadow is requested only on Windows XP or later.
		/// </summary>
		protected override CreateParams CreateParams {
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get {
				CreateParams ret = base.CreateParams;
				if (DesignMode == false) {
					ret.Style = WS_POPUP;
					ret.ExStyle = WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
					ret.ClassStyle = _dropShadow && SupportsWindowsXP ? CS_DROPSHADOW : 0;
				}
				return ret;
			}
		}

		protected override void WndProc(ref Message m) {

			int msg = m.Msg;
			switch (msg) {
				// WM_CREATE is answered with zero without passing it to the base handler.
				case WM_CREATE:
					m.Result = IntPtr.Zero;
					return;
				case WM_NCHITTEST:
					if (this.HitTestEnabled == false) {
						m.Result = (IntPtr)(-1);
						return;
					}
					break;
			}
			base.WndProc(ref m);

		}

		/// <summary>
		/// Any text change reparses, resizes and reshapes the window through DoRepaint.
		/// </summary>
		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			DoRepaint();
		}

		/// <summary>
		/// The document paints the whole client area; the outline is then drawn only for shaped
		/// windows, since a rectangular border comes from the style's border thickness.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			_repaint.Paint(e.Graphics, ClientRectangle);
			if (_showBorder && _region != null && _borderPen != null) {
				e.Graphics.DrawPath(_borderPen, _region);
			}
		}

		protected override void OnBackColorChanged(EventArgs e) {
			UpdatePaintEngine();
		}
		protected override void OnForeColorChanged(EventArgs e) {
			UpdatePaintEngine();
		}
		protected override void OnFontChanged(EventArgs e) {
			UpdatePaintEngine();
		}

		/// <summary>
		/// Walks backwards from the clicked element through its siblings to the nearest
		/// LinkElement, e.g. a click on index 2 of [link, text, text] checks 2, 1, then finds 0. A
		/// LinkElement that is not a link stops the search; a real link raises the owner's
		/// OnHintChanged.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if (Enabled) {
				Element2 hit = _repaint.HitTest(new Point(e.X, e.Y));
				if (hit != null && hit.Parent != null) {
					ElementCollection siblings = hit.Parent.Children();
					for (int i = siblings.IndexOf(hit); i >= 0; i--) {
						LinkElement link = siblings[i] as LinkElement;
						if (link != null) {
							if (!link.IsLink())
								break;
							HintChangedEventArgs args = new HintChangedEventArgs(e.Button, link.GetLinkTarget(), link.GetLinkText());
							_owner.OnHintChanged(args);
							return;
						}
					}
				}
			}
		}
		#endregion

		#region Private Interface

		/// <summary>
		/// Created lazily on the first fade and kept for reuse; ShowPopup enables it.
		/// </summary>
		private void InitializeTimer() {
			_opacityTimer = new Timer();
			_opacityTimer.Enabled = false;
			_opacityTimer.Interval = OPACITYTIMERINTERVAL;
			_opacityTimer.Tick += new EventHandler(OpacityTimerTick);
		}

		/// <summary>
		/// Because CurrentOpacity clamps, a fade-out always lands exactly on 0.0, e.g. 0.05 minus
		/// 0.1 becomes 0.0, which stops the timer and hides the window.
		/// </summary>
		private void OpacityTimerTick(object sender, EventArgs e) {
			double delta = (double)_opacityTimer.Tag;
			CurrentOpacity = this.CurrentOpacity + delta;
			if (delta > 0 && this.CurrentOpacity >= this.TargetOpacity) {
				_opacityTimer.Enabled = false;
			}
			if (delta < 0 && this.CurrentOpacity == 0.0) {
				_opacityTimer.Enabled = false;
				Visible = false;
			}
		}

		/// <summary>
		/// Order matters: the document is sized to its content, measured once, re-measured narrower
		/// if MaxTextWidth caps it, and only then is the window resized and reshaped to match.
		/// </summary>
		private void DoRepaint() {
			if (!IsDisposed) {
				using (Graphics g = CreateGraphics()) {
					HtmlDocument eng = _repaint;
					// Width and height of -1 let the document size itself to its content.
					eng.SetHeight(-1);
					eng.SetWidth(-1);
					eng.ImageSource = _owner.Images.ToHashtable();
					// When HideMnemonics is set, every "&amp;" is removed from the text before it
					// is parsed.
					eng.Html = this.HideMnemonics ? Text.Replace("&amp;", string.Empty) : Text;

					// An 80 ms frame timer exists only while the parsed document reports it needs
					// one.
					if (_repaint.NeedsTimer) {
						if (_timer == null) {
							_timer = new Timer();
							_timer.Interval = 80;
							_timer.Tick += new EventHandler(AnimationTick);
							_timer.Start();
						}
					}
					else {
						if (_timer != null) {
							_timer.Dispose();
							_timer.Stop();
							_timer = null;
						}
					}
					eng.OnRender(g);

					// Example: content measuring 500 wide with MaxTextWidth 300 is set to 300 and
					// rendered again, so it wraps and grows taller.
					if (this.MaxTextWidth > 0 && eng.Width > this.MaxTextWidth) {
						eng.SetWidth(this.MaxTextWidth);
						eng.OnRender(g);
					}

					// Widened after rendering without a second pass, so the arrow has room on a
					// narrow tip.
					if (this.ShowArrow && eng.Width < HTTIPMARGIN) {
						eng.SetWidth(HTTIPMARGIN);
					}

					this.ClientSize = eng.Size;
					if (_region != null) {
						_region.Dispose();
						_region = null;
					}
					if (this.ShowArrow) {
						_region = GetHtmlWindowRegion();
						// The path is widened by a one-pixel pen and combined with the original,
						// so the Region also covers the border stroke OnPaint draws along the
						// path.
						using (GraphicsPath region = (GraphicsPath)_region.Clone()) {
							region.Widen(Pens.Black);
							region.AddPath(_region, false);
							this.Region = new Region(region);
						}
					}
					else if (this.RoundedCorners == true) {
						_region = GetRoundedWindowRegion();
						using (GraphicsPath region = (GraphicsPath)_region.Clone()) {
							region.Widen(Pens.Black);
							region.AddPath(_region, false);
							this.Region = new Region(region);
						}
					}
					else {
						// A null Region returns the window to a plain rectangle.
						this.Region = null;
					}
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Advances the frame counter given to the document and repaints, without a new layout.
		/// </summary>
		void AnimationTick(object sender, EventArgs e) {
			_repaint.Ticks = _ticks++;
			Invalidate();
		}

		/// <summary>
		/// Builds a fresh HtmlDocument from the current appearance settings. CanFocus serves as the
		/// was-showing test: a showing popup is hidden during the rebuild and shown again
		/// afterwards, which also moves it.
		/// </summary>
		private void UpdatePaintEngine() {
			bool visible = CanFocus;
			if (visible)
				Hide();

			TextStyle style = new TextStyle();
			style.FillColor = this.BackColor;
			style.ForeColor = this.ForeColor;
			if (this.PopupBackgroundImage != null) {

				style.Image = this.PopupBackgroundImage;
				style.ImageAlign = ImageAlignment.LeftTop;
				// Placement maps to how the background image is aligned and tiled, stretched,
				// zoomed or clipped.
				switch (this.Placement) {
					case ViewMode.Default:
						style.ImageLayout = ImageLayout2.Stretch;
						break;
					case ViewMode.Compact:
						style.ImageLayout = ImageLayout2.TileHorizontal;
						break;
					case ViewMode.Expanded:
						style.ImageAlign = ImageAlignment.CenterCenter;
						style.ImageLayout = ImageLayout2.Stretch;
						break;
					case ViewMode.Preview:
						style.ImageLayout = ImageLayout2.Tile;
						break;
					case ViewMode.Print:
						style.ImageAlign = ImageAlignment.CenterCenter;
						style.ImageLayout = ImageLayout2.Zoom;
						break;
					case ViewMode.Edit:
						style.ImageLayout = ImageLayout2.Clip;
						break;
				}

			}
			else {
				// Without an explicit image, a scheme image chosen by BackgroundSource is clipped
				// at the top-left corner, if there is one.
				Image image = HoverHintProvider.GetSchemeImage(this.BackgroundSource);
				if (image != null) {
					style.Image = image;
					style.ImageAlign = ImageAlignment.LeftTop;
					style.ImageLayout = ImageLayout2.Clip;
				}
			}

			style.Font = this.Font;
			style.InnerMargin = GetToolTipPadding();

			// Rectangular tips get a one-pixel border from the style's border brush; arrow tips
			// take their outline from _region in OnPaint instead.
			if (_showBorder && !_showArrow) {
				style.Border = new Thickness(1);
				style.BackBrush = new SolidBrush(BorderColor);
			}

			_repaint = new HtmlDocument(style);
			DoRepaint();

			if (visible)
				ShowPopup(true);

		}

		/// <summary>
		/// Three pixels on every side without an arrow; with one, 8 pixels plus 16 on the arrow
		/// side, e.g. top 8 and bottom 24 when the arrow points down.
		/// </summary>
		private Thickness GetToolTipPadding() {
			if (!_showArrow) {
				return new Thickness(3);
			}
			else {
				Thickness ret = new Thickness(8);
				if (_downLeftOriented)
					ret.Bottom = ret.Bottom + HTHEADERENDHEIGHT;
				else
					ret.Top = ret.Top + HTHEADERENDHEIGHT;
				return ret;
			}
		}

		/// <summary>
		/// Builds the arrow outline clockwise from 16-pixel corner arcs, inserting a triangle into
		/// the top or bottom edge. Example: a 100×60 client pointing down-left gives body 0,0,99,43
		/// and arrow points (32,43), (16,59), (16,43).
		/// </summary>
		private GraphicsPath GetHtmlWindowRegion() {
			Rectangle r = new Rectangle(Point.Empty, ClientSize);
			// Shrunk by one so the right and bottom strokes stay inside the client area.
			r.Width -= 1;
			r.Height -= 1;

			// The arrow band is taken from the body's height, at the bottom or, when pointing up,
			// at the top.
			r.Height -= HTHEADERENDHEIGHT;
			if (!_downLeftOriented)
				r.Y += HTHEADERENDHEIGHT;

			int ael = HTHEADERENDHEIGHT;
			Rectangle ar = new Rectangle(r.X, r.Y, ael, ael);
			Point[] pnts = new Point[3];
			GraphicsPath path = new GraphicsPath();

			path.StartFigure();
			// Top left arc
			path.AddArc(ar, 180, 90);

			if (!_downLeftOriented) {
				if (_upLeftOriented) {
					pnts[0] = new Point(r.X + HTHEADERENDHEIGHT, r.Y);
					pnts[1] = new Point(r.X + HTHEADERENDHEIGHT, r.Y - HTHEADERENDHEIGHT);
					pnts[2] = new Point(r.X + HTHEADERENDHEIGHT * 2, r.Y);
					path.AddLines(pnts);
				}
				else {
					pnts[0] = new Point(r.Right - HTHEADERENDHEIGHT * 2, r.Y);
					pnts[1] = new Point(r.Right - HTHEADERENDHEIGHT, r.Y - HTHEADERENDHEIGHT);
					pnts[2] = new Point(r.Right - HTHEADERENDHEIGHT, r.Y);
					path.AddLines(pnts);
				}
			}

			// Top right arc
			ar.X = r.Right - ael;
			path.AddArc(ar, 270, 90);

			// Bottom right arc
			ar.Y = r.Bottom - ael;
			path.AddArc(ar, 0, 90);

			if (_downLeftOriented) {
				if (_upLeftOriented) {
					pnts[0] = new Point(r.X + HTHEADERENDHEIGHT * 2, r.Bottom);
					pnts[1] = new Point(r.X + HTHEADERENDHEIGHT, r.Bottom + HTHEADERENDHEIGHT);
					pnts[2] = new Point(r.X + HTHEADERENDHEIGHT, r.Bottom);
					path.AddLines(pnts);
				}
				else {
					pnts[0] = new Point(r.Right - HTHEADERENDHEIGHT, r.Bottom);
					pnts[1] = new Point(r.Right - HTHEADERENDHEIGHT, r.Bottom + HTHEADERENDHEIGHT);
					pnts[2] = new Point(r.Right - HTHEADERENDHEIGHT * 2, r.Bottom);
					path.AddLines(pnts);
				}
			}
			// Bottom left arc
			ar.X = r.X;
			path.AddArc(ar, 90, 90);

			path.CloseFigure();

			return path;
		}

		/// <summary>
		/// Same clockwise outline as the arrow shape, but with 6-pixel corner arc boxes and no
		/// arrow.
		/// </summary>
		private GraphicsPath GetRoundedWindowRegion() {
			Rectangle r = new Rectangle(Point.Empty, ClientSize);
			r.Width -= 1;
			r.Height -= 1;

			int ael = 6;

			Rectangle ar = new Rectangle(r.X, r.Y, ael, ael);

			GraphicsPath path = new GraphicsPath();

			path.StartFigure();
			// Top left arc
			path.AddArc(ar, 180, 90);

			// Top right arc
			ar.X = r.Right - ael;
			path.AddArc(ar, 270, 90);

			// Bottom right arc
			ar.Y = r.Bottom - ael;
			path.AddArc(ar, 0, 90);

			// Bottom left arc
			ar.X = r.X;
			path.AddArc(ar, 90, 90);

			path.CloseFigure();

			return path;
		}


		/// <summary>
		/// Uses AnchorPoint, or the cursor when it is the sentinel, and keeps the popup within that
		/// point's screen bounds.
		/// </summary>
		private void AdjustLocation() {
			bool corrected = false;
			Point screen = _anchorPoint;
			if (screen == HoverHintProvider.OffScreenPoint) {
				screen = Control.MousePosition;
				corrected = true;
			}
			Rectangle area = Screen.FromPoint(screen).Bounds;
			if (_showArrow) {
				// Above the anchor when there is room above; the arrow goes on the left when the
				// popup fits to the right of the anchor or is wider than the screen, and, below
				// the anchor, when the anchor is nearer the left than one popup width.
				bool downLeftOriented = screen.Y > this.Height;
				bool upLeftOriented = downLeftOriented ?
					(screen.X < (area.Right - this.Width)) || (this.Width >= area.Width) : screen.X < this.Width;

				// A new orientation changes padding and size, so the document is rebuilt before
				// the offsets below use Height and Width.
				if (downLeftOriented != _downLeftOriented || upLeftOriented != _upLeftOriented) {
					_downLeftOriented = downLeftOriented;
					_upLeftOriented = upLeftOriented;
					this.UpdatePaintEngine();
					this.DoRepaint();
				}

				// Offsets put the arrow tip on the anchor, then the popup is clamped horizontally
				// inside the screen.
				screen.Y -= downLeftOriented ? this.Height : 0;
				screen.X -= (upLeftOriented) ? HTHEADERENDHEIGHT : this.Width - HTHEADERENDHEIGHT;

				if ((screen.X + this.Width) > area.Right)
					screen.X = (area.Right - this.Width);
				if (screen.X < area.X)
					screen.X = area.X;

			}
			else {
				if (corrected) {
					// Cursor-based tips sit 20 pixels below the pointer, or flip above it if they
					// would overflow, e.g. cursor y 1000, height 100, screen bottom 1080 gives y
					// 900.
					screen.Offset(0, 20);
					if ((screen.Y + this.Height) > area.Bottom) {
						screen.Y = Math.Max(0, screen.Y - 20 - this.Height);
					}
				}
				else if ((screen.Y + this.Height) > area.Bottom) {
					screen.Y = Math.Max(0, area.Bottom - this.Height);
				}

				if ((screen.X + this.Width) > area.Right) {
					screen.X = Math.Max(0, area.Right - this.Width);
				}
			}
			Location = screen;

		}

		/// <summary>
		/// True for Windows NT 5.1 or later, e.g. 5.0 is false, 5.1 and 6.x are true.
		/// </summary>
		private bool SupportsWindowsXP {
			get {
				OperatingSystem os = System.Environment.OSVersion;
				return os.Platform == PlatformID.Win32NT && (os.Version.Major > 5 || (os.Version.Major == 5 && (os.Version.Minor < 1) == false));
			}
		}

		/// <summary>
		/// True for Windows NT 5.0 or later.
		/// </summary>
		private bool SupportsLayeredWindows {
			get {
				OperatingSystem os = System.Environment.OSVersion;
				return os.Platform == PlatformID.Win32NT && os.Version.Major >= 5;
			}
		}

		#endregion
	}
	#endregion

	#region ContentElement
	/// <summary>
	/// Leaf element whose GetContent value is drawn and measured by its effective style.
	/// </summary>
	internal abstract class ContentElement : Element2 {

		public abstract object GetContent();

		public ContentElement(TextStyle style) : base(style) {

		}

		public ContentElement() : this(null) {

		}

		#region Element2 Members

		public override void PaintSelf(Graphics graphics, Rectangle bounds) {
			this.EffectiveStyle.Draw(graphics, this, this.GetContent(), bounds);
		}

		/// <summary>
		/// Only auto-sized elements are measured, wrapping to the current width unless the width is
		/// automatic (-1); the bounds are then expanded with the style's InflateBounds before the
		/// size is applied.
		/// </summary>
		public override void OnRender(Graphics graphics) {
			if (NeedsLayout) {
				if (IsAutoSize) {
					TextStyle style = this.EffectiveStyle;
					Rectangle bounds = ClientBounds;
					bounds.Size = style.Measure(this, graphics, GetContent(), (IsWidthAuto) ? -1 : bounds.Width);
					bounds = style.InflateBounds(bounds);

					SetAutoSizeFromSize(bounds.Size);
				}
				MarkLayoutRequired(false);
			}
		}

		public override string ToString() {
			return string.Format("{0}: [{1}]", GetType(), GetContent());
		}
		#endregion
	}
	#endregion

	#region DockPanel
	/// <summary>
	/// Lays out children the way WinForms docking does, using DockStyle values stored per element.
	/// </summary>
	internal class DockPanel : ElementContainer {

		/// <summary>
		/// Maps element to DockStyle; Fill is never stored, so a missing entry means Fill.
		/// </summary>
		protected Hashtable dockStyles = new Hashtable();

		public DockPanel(TextStyle style) : base(style) {

		}
		public DockPanel() : this(null) {

		}

		/// <summary>
		/// Adding first sets the parent, which SetDockStyle requires.
		/// </summary>
		public void AddDocked(Element2 element, DockStyle dockStyle) {
			this.Children().Add(element);
			this.SetDockStyle(element, dockStyle);
		}

		/// <summary>
		/// Throws ArgumentException for an element whose parent is not this panel.
		/// </summary>
		public void SetDockStyle(Element2 element, DockStyle dockStyle) {
			if (element.Parent != this)
				throw new ArgumentException("Element is not a child of this DockPanel.");

			if (dockStyle == DockStyle.Fill) {
				if (dockStyles.ContainsKey(element)) {
					dockStyles.Remove(element);
				}
			}
			else {
				dockStyles[element] = dockStyle;
			}

			RequestLayout();
		}

		public DockStyle GetDockStyle(Element2 element) {
			object ret = dockStyles[element];
			if (ret != null) {
				return (DockStyle)ret;
			}
			return DockStyle.Fill;
		}

		#region Element2 Members

		/// <summary>
		/// Dock styles are copied by position, pairing each child of this panel with the clone's
		/// child at the same index.
		/// </summary>
		public override Element2 Clone() {
			DockPanel clone = (DockPanel)base.Clone();
			clone.dockStyles = new Hashtable();
			for (int i = 0; i < this.Children().Count; i++) {
				DockStyle previousDock = this.GetDockStyle(this.Children()[i]);
				clone.SetDockStyle(clone.Children()[i], previousDock);
			}

			return clone;
		}
		public override void OnRender(Graphics graphics) {
			if (NeedsLayout) {
				SyncSizeToParent();
				this.PaintChildren(graphics);
				MarkLayoutRequired(false);
			}
		}

		/// <summary>
		/// First pass, in reverse order, renders children that need it and sums the content size:
		/// Top and Bottom stack heights, Left and Right stack widths, Fill takes the maximum.
		/// </summary>
		protected override void PaintChildren(Graphics graphics) {
			Size contentSize = Size.Empty;
			int n;
			Element2 element;
			for (n = this.Children().Count - 1; n >= 0; n--) {
				element = this.Children()[n];

				if (!element.IsVisible)
					continue;

				// Auto-sized children are forced to re-measure on every pass.
				if (element.IsAutoSize) {
					element.RequestLayout();
				}
				if (element.NeedsLayout)
					element.OnRender(graphics);

				DockStyle dock = this.GetDockStyle(element);
				switch (dock) {
					case DockStyle.Top:
					case DockStyle.Bottom:
						contentSize.Height += element.Height;
						contentSize.Width = Math.Max(contentSize.Width, element.Width);
						break;
					case DockStyle.Left:
					case DockStyle.Right:
						contentSize.Width += element.Width;
						contentSize.Height = Math.Max(contentSize.Height, element.Height);
						break;
					case DockStyle.Fill:
						contentSize.Width = Math.Max(contentSize.Width, element.Width);
						contentSize.Height = Math.Max(contentSize.Height, element.Height);
						break;
				}
			}

			this.SetContentSize(contentSize);

			Rectangle bounds = ClientBounds;

			Rectangle sub;

			int height, width;

			// Second pass, in order, cuts each docked child's slot off the remaining bounds,
			// clamped to the space left. Example: 200×100 with a Top child 30 high gives it
			// 0,0,200,30, and the rest becomes 0,30,200,70.
			foreach (Element2 child in this.Children())
				if (child.IsVisible) {

					sub = bounds;
					height = Math.Min(child.Height, bounds.Height);
					width = Math.Min(child.Width, bounds.Width);

					switch (this.GetDockStyle(child)) {
						case DockStyle.Top:
							sub.Height = height;
							bounds.Y += height;
							bounds.Height -= height;
							break;
						case DockStyle.Bottom:
							sub.Y = bounds.Bottom - height;
							sub.Height = height;
							bounds.Height -= height;
							break;
						case DockStyle.Left:
							sub.Width = width;
							bounds.X += width;
							bounds.Width -= width;
							break;
						case DockStyle.Right:
							sub.X = bounds.Right - width;
							sub.Width = width;
							bounds.Width -= width;
							break;
					}

					child.Arrange(graphics, sub);
				}

			// All Fill children are arranged last, each given the same leftover rectangle.
			foreach (Element2 child in this.Children())
				if (child.IsVisible && this.GetDockStyle(child) == DockStyle.Fill) {

					child.Arrange(graphics, bounds);
				}
		}
		#endregion
	}
	#endregion

	#region ElementCollection
	/// <summary>
	/// ArrayList of elements that points each added element's parent at the owner, clears it on
	/// removal and requests the owner's layout after each change.
	/// </summary>
	internal class ElementCollection : System.Collections.ArrayList {
		private Element2 _element;

		internal ElementCollection(Element2 element) {
			_element = element;
		}

		public Element2 Owner {
			get { return _element; }
		}

		/// <summary>
		/// Passes both arguments to Offset on each element in the range; no layout is requested.
		/// </summary>
		public void MoveAll(int position, int shift) {
			MoveRange(position, shift, 0, Count);
		}

		public void MoveRange(int position, int shift, int index, int count) {
			for (int i = 0; i < count; i++) {
				this[i + index].Offset(position, shift);
			}
		}

		protected virtual void OnChanged() {
			_element.RequestLayout();
		}

		public Element2 GetAt(int index) {
			return this[index];
		}

		/// <summary>
		/// Only a different value detaches the old element, attaches the new one and requests
		/// layout.
		/// </summary>
		public new Element2 this[int index] {
			get { return (Element2)base[index]; }
			set {
				Element2 temp = (Element2)base[index];
				if (value != temp) {
					if (temp != null)
						temp.SetParent(null);
					base[index] = value;
					if (value != null)
						value.SetParent(_element);
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Routed through Insert so the parent is set and layout requested.
		/// </summary>
		public override int Add(object value) {
			int count = Count;
			Insert(count, value);
			return count;
		}

		public override void Insert(int index, object value) {
			Element2 temp = (Element2)value;
			if (temp != null)
				temp.SetParent(_element);
			base.Insert(index, temp);
			OnChanged();
		}

		/// <summary>
		/// Each non-null element is parented before the bulk insert, followed by a single layout
		/// request.
		/// </summary>
		public override void InsertRange(int index, ICollection c) {
			foreach (Element2 element in c) {
				if (element != null)
					element.SetParent(_element);
			}
			base.InsertRange(index, c);
			OnChanged();
		}

		public override void RemoveAt(int index) {
			this[index].SetParent(null);
			base.RemoveAt(index);
			OnChanged();
		}

		/// <summary>
		/// Removes at the same index repeatedly because later items shift down; each removal
		/// requests layout.
		/// </summary>
		public override void RemoveRange(int index, int count) {
			for (int i = 0; i < count; i++)
				this.RemoveAt(index);
		}

		public override void Reverse(int index, int count) {
			base.Reverse(index, count);
			OnChanged();
		}

		public override void Reverse() {
			base.Reverse();
			OnChanged();
		}

		/// <summary>
		/// All elements are detached before the list is emptied.
		/// </summary>
		public override void Clear() {
			foreach (Element2 element in this) {
				element.SetParent(null);
			}
			base.Clear();
			OnChanged();
		}

		/// <summary>
		/// Null for an empty collection; the setter replaces the last element through the indexer.
		/// </summary>
		public Element2 Last {
			get {
				if (Count <= 0)
					return null;
				return this[Count - 1];
			}
			set {
				this[Count - 1] = value;
			}
		}

	}
	#endregion
} 
