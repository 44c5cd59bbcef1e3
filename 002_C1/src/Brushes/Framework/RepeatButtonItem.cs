using System;
using System.Windows.Forms;

namespace Brushes.Framework
{
	/// <summary>
	/// Represents a button item that keeps activating while it is held down or hovered.
	/// </summary>
	internal class RepeatButtonItem : ButtonItem
	{
		private Timer _timer;
		private int _interval;
		private int _delay;
		private int _initialDelay;
		private int _hoverDelay;
		private DateTime _startTime;

		/// <summary>
		/// Initializes a new instance of <see cref="RepeatButtonItem"/> object.
		/// </summary>
		/// <param name="style"><see cref="TextStyle"/> instance.</param>
		/// <param name="items">Collection of elements, images or objects shown as text.</param>
		public RepeatButtonItem(TextStyle style, params object[] items)
			: base(style, items)
		{
			// Default timing: 500 ms before repeating starts, then one tick every 150 ms. The
			// hover delay stays 0, which leaves hover repeat off.
			_initialDelay = 500;
			_interval = 150;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RepeatButtonItem"/> object.
		/// </summary>
		/// <param name="style"><see cref="TextStyle"/> instance.</param>
		public RepeatButtonItem(TextStyle style)
			: this(style, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RepeatButtonItem"/> object.
		/// </summary>
		/// <param name="items">Collection of elements, images or objects shown as text.</param>
		public RepeatButtonItem(params object[] items)
			: this((TextStyle)null, items)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RepeatButtonItem"/> object.
		/// </summary>
		public RepeatButtonItem()
			: this((TextStyle)null, null)
		{
		}

		//------------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets or sets the interval between repeated activations, in milliseconds.
		/// </summary>
		public int Interval
		{
			get { return _interval; }
			set
			{
				// A negative interval is stored as 0, but the timer interval is kept at least 1,
				// because a Windows Forms timer rejects 0.
				_interval = Math.Max(0, value);
				if (_timer != null)
					_timer.Interval = Math.Max(1, _interval);
			}
		}

		/// <summary>
		/// Gets or sets the delay before repeating starts after the button is pressed, in milliseconds.
		/// </summary>
		public int InitialDelay
		{
			get { return _initialDelay; }
			set { _initialDelay = Math.Max(0, value); }
		}

		/// <summary>
		/// Gets or sets the delay before repeating starts while the mouse hovers over the button, in milliseconds.
		/// Zero disables repeating on hover.
		/// </summary>
		public int HoverDelay
		{
			get { return _hoverDelay; }
			set { _hoverDelay = Math.Max(0, value); }
		}
		#endregion

		#region ** mouse handling

		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Activates once immediately on press; further activations come from timer ticks
				// after the initial delay.
				OnActivated();
				_delay = _initialDelay;
				_startTime = DateTime.UtcNow;
				StartTimer();
			}
			// The base handler runs after the timer starts and is expected to set the pressed
			// state that OnMouseUp in ButtonItem checks.
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		public override void OnMouseUp(MouseEventArgs e)
		{
			// StopTimer clears the pressed state before the base handler runs, so
			// ButtonItem.OnMouseUp sees the item as not pressed and does not add an extra
			// activation on release.
			if (e.Button == MouseButtons.Left)
				StopTimer();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Handles the mouse entering the item.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		public override void OnMouseEnter(EventArgs e)
		{
			// Hover repeat starts only when a positive hover delay is set. Nothing activates on
			// entry itself.
			if (_hoverDelay > 0)
			{
				_delay = _hoverDelay;
				_startTime = DateTime.UtcNow;
				StartTimer();
			}
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Handles the mouse leaving the item.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		public override void OnMouseLeave(EventArgs e)
		{
			// Leaving the item ends repeating and clears the pressed state, even while the button
			// is held.
			StopTimer();
			base.OnMouseLeave(e);
		}
		#endregion

		#region ** private

		private void OnTimerTick(object sender, EventArgs e)
		{
			// When the item becomes disabled or hidden during a repeat, the repeat ends instead of
			// firing.
			if (!IsEnabledInTree || !IsVisibleInTree)
			{
				StopTimer();
				SetPressed(false);
				return;
			}
			// Each tick after the delay activates once. Ticks come every Interval ms, so with the
			// defaults the first repeat comes on the first tick after 500 ms have passed.
			if (DateTime.UtcNow.Subtract(_startTime).TotalMilliseconds > _delay)
				OnActivated();
		}

		private void StartTimer()
		{
			if (_timer == null)
			{
				_timer = new Timer();
				_timer.Tick += new EventHandler(OnTimerTick);
				_timer.Interval = Math.Max(1, _interval);
			}
			// Turning the timer off and on restarts its countdown, so a new press does not inherit
			// a partly elapsed tick.
			_timer.Enabled = false;
			_timer.Enabled = true;
		}

		private void StopTimer()
		{
			// Clears the pressed state even when no timer is running.
			SetPressed(false);
			if (_timer != null)
			{
				_timer.Enabled = false;
				// The timer is disposed rather than kept, so each new press or hover creates a new
				// one in StartTimer.
				_timer.Dispose();
				_timer = null;
			}
		}
		#endregion
	}
}
