/*
 * Implements the element behind InputTrackBar: a dock panel holds minus and plus buttons around a
 * slider, and the slider contains the thumb. Value, Minimum, Maximum, StepFrequency and
 * TickFrequency are stored here and kept in the order minimum ≤ value ≤ maximum; changes to the
 * range, value or tick spacing request layout, and value changes notify the owning InputTrackBar.
 * Paint turns the value into a left or top inner margin on the slider, which places the thumb, and
 * then draws tick images. Keyboard, wheel, button and mouse input all end in SetValue followed by
 * NotifyScroll, and are ignored while the input panel is read-only.
 */
using System;
using Brushes.Framework;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1InputPanel
{
	internal class TrackBarHandler : InputElement
	{
		/// <summary>
		/// Outer container whose fixed width and height are the element size reported by
		/// GetElementWidth and GetElementHeight; DockParts arranges the buttons and slider inside
		/// it.
		/// </summary>
		DockPanel dockPanel;

		/// <summary>
		/// Each button's Activated event moves the value by one step; both share the delay and
		/// interval set through SetDelay and SetInterval.
		/// </summary>
		PressTrackingElement minusButton,
			plusButton;

		SliderHandler slider;

		ThumbHandler thumb;

		/// <summary>
		/// The defaults give a 0..10 range with value 0, moves of one unit and a tick every 5
		/// units.
		/// </summary>
		int minimum,
			value,
			maximum = 10,
			stepFrequency = 1,
			tickFrequency = 5;

		internal TrackBarHandler(InputTrackBar owner) :
			base(owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();

			dockPanel = new DockPanel();

			minusButton = new PressTrackingElement();
			minusButton.Activated += new EventHandler(this.OnMinusActivated);
			minusButton.InitialDelay(500);
			minusButton.Interval(150);

			plusButton = new PressTrackingElement();
			plusButton.Activated += new EventHandler(this.OnPlusActivated);
			plusButton.InitialDelay(500);
			plusButton.Interval(150);

			slider = new SliderHandler(this);
			thumb = new ThumbHandler(this);

			// The thumb is a child of the slider, not of the dock panel, so the slider's
			// InnerMargin set in Paint offsets it.
			this.Children().Add(dockPanel);
			slider.Children().Add(thumb);

			// Docking needs the buttons and slider created first; SetOrientation docks again on
			// every orientation change.
			this.DockParts();
		}

		internal ThumbHandler GetThumbHandler()
		{
			return this.thumb;
		}

		internal SliderHandler GetSliderHandler() { return this.slider; }

		/// <summary>
		/// Returns false when the component is not on an input panel, so input is not blocked in
		/// that case.
		/// </summary>
		internal bool IsInputPanelReadOnly()
		{
			C1InputPanel _inputPanel = this.GetComponent().InputPanel;
			return (_inputPanel != null) ? _inputPanel.ReadOnly : false;
		}

		internal Orientation GetOrientation()
		{
			return base.Orientation;
		}

		internal void SetOrientation(Orientation orientation)
		{
			if (this.Orientation != orientation)
			{
				if (this.GetComponent().Initializing)
				{
					base.Orientation = orientation;
				}
				else
				{
					// Turning a bar that is not initializing swaps the style's horizontal and
					// vertical alignments, the dock panel's width and height (-1 for auto), and
					// the element's own width and height, so a 150×24 horizontal bar becomes
					// 24×150. During initialization only the orientation is stored.
					InputStyle _inputStyle = this.GetTrackBar().Style;
					InputContentAlignment _hcla = _inputStyle.HorizontalAlignment(),
						_vcla = _inputStyle.VerticalAlignment();

					int _cw = this.GetElementWidth(),
						_rh = this.GetElementHeight(),
						_ix = Width,
						_iy = Height;

					base.Orientation = orientation;

					_inputStyle.HorizontalAlignment(_vcla);
					_inputStyle.VerticalAlignment(_hcla);

					this.SetElementWidth(_rh);
					this.SetElementHeight(_cw);

					this.SetWidth(_iy);
					this.SetHeight(_ix);
				}

				this.DockParts();
				this.ResetStyleCache();
			}
		}

		/// <summary>
		/// Reads the plus button only; SetDelay gives both buttons the same value.
		/// </summary>
		internal int GetDelay()
		{
			return this.plusButton.InitialDelay();
		}

		internal void SetDelay(int initialDelay)
		{
			this.minusButton.InitialDelay(initialDelay);
			this.plusButton.InitialDelay(initialDelay);
		}

		/// <summary>
		/// Reads the plus button only; SetInterval gives both buttons the same value.
		/// </summary>
		internal int GetInterval()
		{
			return this.plusButton.Interval();
		}

		internal void SetInterval(int interval)
		{
			this.minusButton.Interval(interval);
			this.plusButton.Interval(interval);
		}

		internal int GetValue() { return this.value; }
		/// <summary>
		/// An unchanged value is ignored, so no layout or notification happens. A value below the
		/// minimum or above the maximum goes to the matching InputUtil constraint call first and is
		/// stored only if that call returns. Layout is requested before NotifyValueChanged, so
		/// handlers see the stored value.
		/// </summary>
		internal void SetValue(int newValue)
		{
			if (this.value != newValue)
			{
				if (newValue < this.minimum)
				{
					InputUtil.ConstraintGE(newValue, this.minimum, "InputTrackBar.Value");
				}
				if (newValue > this.maximum)
				{
					InputUtil.ConstraintLE(newValue, this.maximum, "InputTrackBar.Value");
				}
				this.value = newValue;
				this.RequestLayout();
				this.GetTrackBar().NotifyValueChanged();
			}
		}

		internal int GetMinimum() { return this.minimum; }
		/// <summary>
		/// Raising the minimum past the maximum drags the maximum along, and a value left below the
		/// new minimum is moved up through SetValue, which also notifies. For example, min 0, max
		/// 10, value 3 and SetMinimum(15) give max 15 and value 15. The fields are updated first so
		/// SetValue's range checks pass.
		/// </summary>
		internal void SetMinimum(int newMinimum)
		{
			if (this.minimum != newMinimum)
			{
				this.minimum = newMinimum;
				if (this.maximum < newMinimum)
				{
					this.maximum = newMinimum;
				}
				if (this.value < newMinimum)
				{
					this.SetValue(newMinimum);
				}
				else
				{
					this.RequestLayout();
				}
			}
		}

		internal int GetMaximum() { return this.maximum; }
		/// <summary>
		/// Mirrors SetMinimum: lowering the maximum below the minimum pulls the minimum down, and a
		/// larger value is clamped through SetValue. For example, min 5, value 8 and SetMaximum(3)
		/// give min 3 and value 3.
		/// </summary>
		internal void SetMaximum(int newMaximum)
		{
			if (this.maximum != newMaximum)
			{
				this.maximum = newMaximum;
				if (this.minimum > newMaximum)
				{
					this.minimum = newMaximum;
				}
				if (this.value > newMaximum)
				{
					this.SetValue(newMaximum);
				}
				else
				{
					this.RequestLayout();
				}
			}
		}

		internal int GetStepFrequency() { return this.stepFrequency; }
		/// <summary>
		/// The step must be positive because the increment and decrement methods divide value -
		/// minimum by it. No layout is requested, since Paint does not use the step.
		/// </summary>
		internal void SetStepFrequency(int newStepFrequency)
		{
			if (this.stepFrequency != newStepFrequency)
			{
				if (newStepFrequency <= 0)
				{
					InputUtil.ConstraintPositive("InputTrackBar.StepFrequency");
				}
				this.stepFrequency = newStepFrequency;
			}
		}

		internal int GetTickFrequency() { return this.tickFrequency; }
		/// <summary>
		/// Zero is allowed and turns ticks off, because Paint draws them only when the frequency is
		/// above zero and below maximum - minimum.
		/// </summary>
		internal void SetTickFrequency(int newTickFrequency)
		{
			if (this.tickFrequency != newTickFrequency)
			{
				if (newTickFrequency < 0)
				{
					InputUtil.ConstraintGE(newTickFrequency, 0, "InputTrackBar.TickFrequency");
				}
				this.tickFrequency = newTickFrequency;
				this.RequestLayout();
			}
		}

		// The properties InputTrackBar reads and sets, on the methods above. ButtonPressDelay is
		// the buttons' initial delay and ButtonPressInterval their repeat interval.
		internal int Value
		{
			get { return this.GetValue(); }
			set { this.SetValue(value); }
		}

		internal int Minimum
		{
			get { return this.GetMinimum(); }
			set { this.SetMinimum(value); }
		}

		internal int Maximum
		{
			get { return this.GetMaximum(); }
			set { this.SetMaximum(value); }
		}

		internal int StepFrequency
		{
			get { return this.GetStepFrequency(); }
			set { this.SetStepFrequency(value); }
		}

		internal int TickFrequency
		{
			get { return this.GetTickFrequency(); }
			set { this.SetTickFrequency(value); }
		}

		internal int ButtonPressDelay
		{
			get { return this.GetDelay(); }
			set { this.SetDelay(value); }
		}

		internal int ButtonPressInterval
		{
			get { return this.GetInterval(); }
			set { this.SetInterval(value); }
		}

		/// <summary>
		/// Returns -1 while the dock panel sizes its width automatically, otherwise its fixed
		/// width.
		/// </summary>
		internal override int GetElementWidth()
		{
			return (this.dockPanel.IsWidthAuto() ? -1 : this.dockPanel.Width());
		}

		internal override void SetElementWidth(int width)
		{
			if (this.GetElementWidth() != width)
			{
				this.dockPanel.SetWidth(width);
				this.ResetStyleCache();
			}
		}

		/// <summary>
		/// Returns -1 while the dock panel sizes its height automatically, otherwise its fixed
		/// height.
		/// </summary>
		internal override int GetElementHeight()
		{
			return (this.dockPanel.IsHeightAuto() ? -1 : this.dockPanel.Height());
		}

		internal override void SetElementHeight(int height)
		{
			if (this.GetElementHeight() != height)
			{
				this.dockPanel.SetHeight(height);
				this.ResetStyleCache();
			}
		}

		internal Element2 GetThumb()
		{
			return this.thumb;
		}

		internal Element2 GetSlider()
		{
			return this.slider;
		}

		/// <summary>
		/// The button size is the minus-button image plus 2 pixels each way, so a 9×9 image gives
		/// 11×11 buttons, and the plus button reuses it. The bar, dock panel, slider and thumb take
		/// the horizontal or vertical theme styles according to the orientation at call time. The
		/// slider's cross size follows its track image and the thumb takes its image size.
		/// </summary>
		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle _inputStyle = GetComponent().Style;

			this.minusButton.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.MinusButton));
			Size _btnSize = minusButton.Style.Image.Size;
			_btnSize.Width += 2;
			_btnSize.Height += 2;
			minusButton.SetSize(_btnSize);
			plusButton.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.PlusButton));
			plusButton.SetSize(_btnSize);

			if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
			{
				this.SetStyle(_inputStyle.ReadStyleFrom(theme.GetTrackBarStyle(TrackBarStyles.HorizontalBar)));

				this.dockPanel.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.HorizontalDockPanel));
				// The slider's style is cloned; Paint later writes the thumb offset into its
				// InnerMargin.
				this.slider.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.HorizontalSlider).Clone());
				this.slider.SetHeight(slider.Style.Image.Height);

				this.thumb.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.HorizontalThumb));
				this.thumb.SetSize(this.thumb.Style.Image.Size);
			}
			else
			{
				this.SetStyle(_inputStyle.ReadStyleFrom(theme.GetTrackBarStyle(TrackBarStyles.VerticalBar)));

				this.dockPanel.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.VerticalDockPanel));
				this.slider.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.VerticalSlider).Clone());
				this.slider.SetWidth(this.slider.Style.Image.Width);

				this.thumb.SetStyle(theme.GetTrackBarStyle(TrackBarStyles.VerticalThumb));
				this.thumb.SetSize(this.thumb.Style.Image.Size);
			}

			this.ApplyDefaultMargin();
		}

		public override void Paint(Graphics graphics, Rectangle clippingBounds)
		{
			// The free track length is the dock panel's extent minus its borders, both buttons and
			// the thumb, scaled by (value - minimum) / (maximum - minimum). Width 200, borders 2,
			// buttons 20 each and a 10-pixel thumb give 148; with range 0..10 and value 5 the left
			// margin is 74. Vertically maximum - value is used, so the maximum sits at the top.
			double _bound = maximum - minimum;
			double _trackW;
			Thickness _padding;
			if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
			{
				int _sliderW = this.thumb.Width();
				_trackW = this.dockPanel.Width() - this.dockPanel.Style.Border.HorizontalTotal - this.minusButton.Width() - this.plusButton.Width() - _sliderW;
				_sliderW = (int)((value - minimum) * _trackW / _bound);
				_padding = new Thickness(_sliderW, 0, 0, 0);
			}
			else
			{
				int _sliderH = this.thumb.Height();
				_trackW = this.dockPanel.Height() - this.dockPanel.Style.Border.VerticalTotal - this.minusButton.Height() - this.plusButton.Height() - _sliderH;
				_sliderH = (int)((maximum - value) * _trackW / _bound);
				_padding = new Thickness(0, _sliderH, 0, 0);
			}

			Element2 _fcw = null;
			if (this.slider.Style() != null)
			{
				// When the margin changes, layout is requested and the whole tree is rendered from
				// the topmost parent, so the moved thumb is placed before this element paints.
				if (this.slider.Style.InnerMargin != _padding)
				{
					this.slider.Style.InnerMargin = _padding;
					this.RequestLayout();
					_fcw = this;
					while (_fcw.Parent() != null)
					{
						_fcw = _fcw.Parent();
					}
					_fcw.OnRender(graphics);
				}
			}

			base.Paint(graphics, clippingBounds);

			// Show ticks...

			if (this.tickFrequency > 0 && this.tickFrequency < maximum - minimum)
			{
				// Tick images come from the panel's theme; with no panel or no theme, no ticks are
				// drawn.
				VisualStyleTheme _currentStyle = null;
				C1InputPanel _inputPanel = this.GetComponent().InputPanel;
				if (_inputPanel != null)
				{
					_currentStyle = _inputPanel.XInputPanel.Style();
				}

				if (_currentStyle != null)
				{
					Rectangle _trackRect = _inputPanel.GetElementBounds(this.slider),
												_sliderRect = _inputPanel.GetElementBounds(thumb);

					int _tickW, _tickH, _offset, _center, X, Y;

					double i = 0;

					Image _tickImg;

					if (Orientation == System.Windows.Forms.Orientation.Horizontal)
					{
						_offset = _sliderRect.Width / 2;
						_center = _sliderRect.Height / 2 + _sliderRect.Y;

						// This is pixels per unit, measured between half a thumb in from each end
						// so that the first and last ticks meet the thumb's centre at the range
						// ends. A track 120 wide with a 10-wide thumb and range 0..10 gives (120 -
						// 10) / 10 = 11.
						_trackW = (_trackRect.Width - _offset - _offset) / _bound;

						_tickImg = _currentStyle.GetSliderHorizontalTick();
						_tickW = _tickImg.Width;
						_tickH = _tickImg.Height;

						Y = (_trackRect.Height - _tickH) / 2 + _trackRect.Y;

						// Ticks are drawn only if their spacing is wider than the tick image; 11
						// pixels per unit at frequency 5 gives 55. They run from the minimum in
						// frequency steps up to the maximum, each centred on its position, and any
						// tick whose point on the thumb's centre line is covered by the thumb is
						// skipped.
						if ((int)(tickFrequency * _trackW) > _tickW)
						{
							while ((_bound - i) >= 0)
							{
								X = _trackRect.X + _offset + (int)(i * _trackW) - (_tickW >> 1);
								if (!_sliderRect.Contains(X, _center))
								{
									graphics.DrawImage(_tickImg, X, Y, _tickW, _tickH);
								}

								i += tickFrequency;
							}
						}
					}
					else
					{
						_offset = _sliderRect.Height / 2;
						_center = _sliderRect.Width / 2 + _sliderRect.X;

						// Same as the horizontal case using heights, with ticks laid out from the
						// top of the track.
						_trackW = (_trackRect.Height - _offset - _offset) / _bound;

						_tickImg = _currentStyle.GetSliderVerticalTick();
						_tickW = _tickImg.Width;
						_tickH = _tickImg.Height;

						X = (_trackRect.Width - _tickW) / 2 + _trackRect.X;

						if ((int)(tickFrequency * _trackW) > _tickH)
						{
							while ((_bound - i) >= 0)
							{
								Y = _trackRect.Y + _offset + (int)(i * _trackW) - (_tickH >> 1);

								if (!_sliderRect.Contains(_center, Y))
								{
									graphics.DrawImage(_tickImg, X, Y, _tickW, _tickH);
								}

								i += tickFrequency;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the focus cue 2 pixels outside the dock panel in the theme's outer-text and panel
		/// fill colors; OnLeave invalidates the same enlarged rectangle to erase it.
		/// </summary>
		internal override void DrawFocusRectangle(Graphics graphics, C1InputPanel panel)
		{
			Color _borderClr = panel.XInputPanel.Style().GetCoreStyle(CoreStyles.OuterText).ForeColor,
						_bgClr = panel.XInputPanel.Style().GetCoreStyle(CoreStyles.InputPanel).FillColor;

			Rectangle _focusR = panel.GetElementBounds(this.dockPanel);
			_focusR.Inflate(2, 2);

			ControlPaint.DrawFocusRectangle(graphics, _focusR, _borderClr, _bgClr);
		}

		/// <summary>
		/// Claims the arrow, Home, End and paging keys so that OnKeyDown receives them.
		/// </summary>
		public override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}

			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// While the bar has focus the thumb shows as hovered; OnLeave and the thumb's OnMouseLeave
		/// keep this in step.
		/// </summary>
		public override void OnEnter(EventArgs e)
		{
			this.thumb.SetHovered(true);

			base.OnGotFocus(e);

			this.GetComponent().RaiseGotFocus();
		}

		public override void OnLeave(EventArgs e)
		{
			this.thumb.SetHovered(false);

			C1InputPanel _inputPanel = this.GetComponent().InputPanel;
			if (_inputPanel != null)
			{
				Rectangle _focusR = _inputPanel.GetElementBounds(this.dockPanel);
				_focusR.Inflate(2, 2);
				_inputPanel.Invalidate(_focusR);
			}

			GetComponent().RaiseLostFocus();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// The component's KeyDown subscribers run first; if one sets Handled, the bar does not
			// move. Left/Down and Up/Right move one step, PageDown/PageUp move five steps, and
			// Home/End jump to the ends.
			this.GetComponent().RaiseKeyDown(e);

			if (!e.Handled)
			{
				switch (e.KeyData)
				{
					case Keys.Left:
					case Keys.Down:
						this.DecrementSmall();
						e.Handled = true;
						break;
					case Keys.Up:
					case Keys.Right:
						this.IncrementSmall();
						e.Handled = true;
						break;
					case Keys.PageDown:
						this.DecrementLarge();
						e.Handled = true;
						break;
					case Keys.PageUp:
						this.IncrementLarge();
						e.Handled = true;
						break;
					case Keys.Home:
						this.MoveToMinimum();
						e.Handled = true;
						break;
					case Keys.End:
						this.MoveToMaximum();
						e.Handled = true;
						break;
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			this.GetComponent().RaiseKeyUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			this.GetComponent().RaiseKeyPress(e);
		}

		internal override bool ProcessMouseWheel(MouseEventArgs e)
		{
			// Wheel down decreases and wheel up increases; only Ctrl held on its own selects
			// five-step moves. Returns whether the value changed, and a zero delta does nothing.
			if (e.Delta < 0)
			{
				return Control.ModifierKeys == Keys.Control ?
							this.DecrementLarge() :
							this.DecrementSmall();
			}
			else if (e.Delta > 0)
			{
				return Control.ModifierKeys == Keys.Control ?
							this.IncrementLarge() :
							this.IncrementSmall();
			}
			return false;
		}

		internal InputTrackBar GetTrackBar()
		{
			return (InputTrackBar)this.GetComponent();
		}

		private void DockParts()
		{
			// The dock panel is cleared first so that docking again after an orientation change
			// does not add parts twice. Vertically the plus button goes on top, matching Paint and
			// SetValueFromPoint, which put the maximum at the top.
			this.dockPanel.Children().Clear();
			if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
			{
				this.dockPanel.AddDocked(this.minusButton, DockStyle.Left);
				this.dockPanel.AddDocked(this.plusButton, DockStyle.Right);

				this.dockPanel.AddDocked(this.slider, DockStyle.Fill);
			}
			else
			{
				this.dockPanel.AddDocked(this.minusButton, DockStyle.Bottom);
				this.dockPanel.AddDocked(this.plusButton, DockStyle.Top);

				this.dockPanel.AddDocked(this.slider, DockStyle.Fill);
			}
		}

		private void OnPlusActivated(Object sender, EventArgs e)
		{
			// A bar that can take focus moves only if SetFocus(false) succeeds; a bar that cannot
			// take focus moves directly.
			if (!this.IsFocusable || this.SetFocus(false))
			{
				this.IncrementSmall();
			}
		}

		private void OnMinusActivated(Object sender, EventArgs e)
		{
			if (!this.IsFocusable || this.SetFocus(false))
			{
				this.DecrementSmall();
			}
		}

		/// <summary>
		/// Moves to the next grid point above the value, the grid being the minimum plus multiples
		/// of the step, and clamps to the maximum. With minimum 0 and step 3, 4 becomes 6 and 6
		/// becomes 9; with maximum 7, 6 becomes 7. Returns false when read-only or already at the
		/// maximum.
		/// </summary>
		private bool IncrementSmall()
		{
			bool _handled = false;
			if (!this.IsInputPanelReadOnly())
			{
				int _value = ((value - minimum) / stepFrequency + 1) * stepFrequency + minimum;
				if (_value > maximum)
				{
					_value = maximum;
				}

				if (this.GetValue() != _value)
				{
					this.SetValue(_value);
					this.GetTrackBar().NotifyScroll();
					_handled = true;
				}
			}
			return _handled;
		}

		private bool DecrementSmall()
		{
			bool _handled = false;
			if (!this.IsInputPanelReadOnly())
			{
				// The quotient indexes the grid point at or below the value, and one more step is
				// taken off if the value is already on it. With step 3, 4 becomes 3 and 6 becomes
				// 3. At the minimum the result falls below it and nothing changes.
				int _value = (value - minimum) / stepFrequency;
				if (_value * stepFrequency + minimum == value)
				{
					_value--;
				}

				_value = _value * stepFrequency + minimum;
				if (_value >= minimum && this.GetValue() != _value)
				{
					this.SetValue(_value);
					this.GetTrackBar().NotifyScroll();
					_handled = true;
				}
			}
			return _handled;
		}

		private bool IncrementLarge()
		{
			bool _handled = false;
			if (!this.IsInputPanelReadOnly())
			{
				// Like IncrementSmall but five grid points ahead: minimum 0, step 3 and value 4
				// give (1 + 5) × 3 = 18, then clamping to the maximum.
				int _value = ((value - minimum) / stepFrequency + 5) * stepFrequency + minimum;
				if (_value > maximum)
				{
					_value = maximum;
				}

				if (this.GetValue() != _value)
				{
					this.SetValue(_value);
					this.GetTrackBar().NotifyScroll();
					_handled = true;
				}
			}
			return _handled;
		}

		private bool DecrementLarge()
		{
			bool _handled = false;
			if (!this.IsInputPanelReadOnly())
			{
				// Moves five grid points down, counting the move to the grid point below as the
				// first: with step 3, value 20 gives index 6 - 4 = 2, that is 6. Unlike
				// DecrementSmall, results below the minimum are clamped to it.
				int _value = (value - minimum) / stepFrequency;
				if (_value * stepFrequency + minimum == value)
				{
					_value--;
				}
				_value -= 4;

				_value = _value * stepFrequency + minimum;
				if (_value < minimum)
				{
					_value = minimum;
				}

				if (this.GetValue() != _value)
				{
					this.SetValue(_value);
					this.GetTrackBar().NotifyScroll();
					_handled = true;
				}
			}
			return _handled;
		}

		private void MoveToMinimum()
		{
			// Home and End targets; skipped when read-only or already at that end, so NotifyScroll
			// fires only on a real move.
			if (!this.IsInputPanelReadOnly() && this.GetValue() != minimum)
			{
				this.SetValue(minimum);
				this.GetTrackBar().NotifyScroll();
			}
		}

		private void MoveToMaximum()
		{
			if (!this.IsInputPanelReadOnly() && this.GetValue() != maximum)
			{
				this.SetValue(maximum);
				this.GetTrackBar().NotifyScroll();
			}
		}

		/// <summary>
		/// The thumb inside the slider. Pressing it focuses the track bar, and releasing the left
		/// button sets the value from the release point if the bar is focused or cannot take focus,
		/// so a drag ends where the mouse is let go.
		/// </summary>
		internal class ThumbHandler : ButtonItem
		{
			TrackBarHandler owner;
			/// <summary>
			/// Set by the slider while its left button is held, so the thumb does not take focus
			/// for itself during that press.
			/// </summary>
			bool suppressFocus;

			internal ThumbHandler(TrackBarHandler trackBarHandler)
			{
				owner = trackBarHandler;
			}

			internal void SetSuppressFocus(bool suppress)
			{
				this.suppressFocus = suppress;
			}

			public override void OnGotFocus2(EventArgs e)
			{
				if (!this.suppressFocus)
				{
					base.OnGotFocus2(e);
				}
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				if (e.Button == MouseButtons.Left)
				{
					this.owner.SetFocus(true);
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Left)
				{
					if (!this.owner.IsFocusable || this.owner.HasFocus())
					{
						this.owner.GetSliderHandler().SetValueFromPoint(e.X, e.Y);
					}
				}
			}

			public override void OnMouseEnter(EventArgs e)
			{
				this.SetHovered(true);
			}

			public override void OnMouseLeave(EventArgs e)
			{
				// The thumb stays hovered while the bar has focus, matching OnEnter.
				if (!this.owner.HasFocus())
				{
					this.SetHovered(false);
				}
			}
		}
		/// <summary>
		/// The track the thumb lies on, made hit-testable so clicks on the bare track reach it. A
		/// left press focuses the bar when it can take focus and jumps the value to the click
		/// point.
		/// </summary>
		internal class SliderHandler : HorizontalStack
		{
			TrackBarHandler owner;

			internal SliderHandler(TrackBarHandler trackBarHandler)
			{
				owner = trackBarHandler;
				this.SetHitTestable(true);
			}

			public override void OnMouseDown2(MouseEventArgs e)
			{
				base.OnMouseDown2(e);

				if (e.Button == MouseButtons.Left)
				{
					if (!this.owner.IsFocusable || this.owner.SetFocus(true))
					{
						this.owner.GetThumbHandler().SetSuppressFocus(true);
						this.SetValueFromPoint(e.X, e.Y);
					}
				}
			}

			public override void OnMouseUp2(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					this.owner.GetThumbHandler().SetSuppressFocus(false);
				}

				base.OnMouseUp2(e);
			}

			protected override void OnStateChanged(ElementState previousState)
			{
				// == binds tighter than ^, so this fires when the hover bit flipped and the bar is
				// unfocused, copying the track's hover onto the thumb.
				if (this.IsHovered() ^ (previousState & ElementState.Hovered) == ElementState.Hovered && !owner.HasFocus())
				{
					owner.GetThumbHandler().SetHovered(IsHovered());
				}
			}

			protected override void PaintChildren(Graphics g)
			{
				// Children are painted with WidthAuto and HeightAuto cleared, and both flags are
				// then restored to their earlier values.
				bool widthAuto = this.HasState(ElementState.WidthAuto),
					heightAuto = this.HasState(ElementState.HeightAuto);

				base.SetState(ElementState.WidthAuto, false);
				base.SetState(ElementState.HeightAuto, false);
				base.PaintChildren(g);
				base.SetState(ElementState.WidthAuto, widthAuto);
				base.SetState(ElementState.HeightAuto, heightAuto);
			}

			/// <summary>
			/// Maps a point, in the same coordinates as GetElementBounds, to a value. The fraction
			/// runs from half a thumb inside one end to half a thumb inside the other: track x 0,
			/// width 120, a 10-wide thumb and x = 65 give (65 - 5) / 110 ≈ 0.545, times range 10 is
			/// 5.45, rounded to 5. Vertically the fraction is flipped so the top is the maximum.
			/// Points outside the track are ignored.
			/// </summary>
			internal void SetValueFromPoint(int x, int y)
			{
				C1InputPanel _inputPanel = this.owner.GetComponent().InputPanel;
				if (_inputPanel != null && !_inputPanel.ReadOnly)
				{
					Rectangle _trackR = _inputPanel.GetElementBounds(this),
										_sldrR = _inputPanel.GetElementBounds(this.owner.GetThumbHandler());
					if (_trackR.Contains(x, y))
					{
						double _calc;
						int _sldrW;
						if (owner.Orientation == System.Windows.Forms.Orientation.Horizontal)
						{
							_sldrW = _sldrR.Width / 2;
							_calc = (double)(x - _trackR.X - _sldrW) / (_trackR.Width - _sldrW - _sldrW);
						}
						else
						{
							_sldrW = _sldrR.Height / 2;
							_calc = (double)(y - _trackR.Y - _sldrW) / (_trackR.Height - _sldrW - _sldrW);
							_calc = 1 - _calc;
						}

						// Math.Round rounds halves to even by default, so 2.5 becomes 2; results
						// past either end are clamped below.
						int _value = (int)Math.Round(_calc * (owner.GetMaximum() - owner.GetMinimum()));

						_value += owner.GetMinimum();
						if (_value < owner.GetMinimum())
						{
							_value = owner.GetMinimum();
						}
						else if (_value > owner.GetMaximum())
						{
							_value = owner.GetMaximum();
						}
						if (owner.GetValue() != _value)
						{
							owner.SetValue(_value);
							owner.GetTrackBar().NotifyScroll();
						}
					}
				}
			}
		}
	}
}
