using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1InputPanel;

namespace CoreSuite.Tests.Support
{
	/// <summary>
	/// Drives an input panel as a user does: mouse and key messages go through the controls' own
	/// message handling (PreProcessMessage for dialog keys, then WndProc), as Mono delivers them.
	/// </summary>
	public static class PanelInput
	{
		private const int WmKeyDown = 0x100, WmKeyUp = 0x101, WmChar = 0x102;
		private const int WmMouseMove = 0x200, WmLButtonDown = 0x201, WmLButtonUp = 0x202, WmLButtonDblClk = 0x203, WmMouseWheel = 0x20A;
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A shown form holding the panel, filling it.</summary>
		public static Form Host(C1InputPanel panel, int width = 500, int height = 400)
		{
			var form = new Form { ClientSize = new Size(width, height) };
			panel.Dock = DockStyle.Fill;
			form.Controls.Add(panel);
			form.Show();
			Ui.Pump();
			return form;
		}

		private static void Send(Control control, int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(control.Handle, msg, wParam, lParam);
			object[] args = { m };
			typeof(Control).GetMethod("WndProc", Any).Invoke(control, args);
		}

		private static IntPtr Point(Point p)
		{
			return (IntPtr)((p.Y << 16) | (p.X & 0xFFFF));
		}

		/// <summary>The control that has the keyboard focus: a panel's hosted editor, or the panel.</summary>
		public static Control Focused(Control root)
		{
			foreach (Control child in root.Controls)
			{
				Control found = Focused(child);
				if (found != null)
					return found;
			}
			return root.Focused ? root : null;
		}

		/// <summary>Presses and releases a key in the control, as the keyboard does: a dialog key (Tab, Enter, arrows) goes to the form's handling first.</summary>
		public static void Key(Control control, Keys key)
		{
			Message m = Message.Create(control.Handle, WmKeyDown, (IntPtr)(int)key, IntPtr.Zero);
			if (!control.PreProcessMessage(ref m))
				Send(control, WmKeyDown, (IntPtr)(int)key, IntPtr.Zero);
			Ui.Pump();
			Send(control, WmKeyUp, (IntPtr)(int)key, IntPtr.Zero);
			Ui.Pump();
		}

		/// <summary>Types the characters into the control.</summary>
		public static void Type(Control control, string text)
		{
			foreach (char c in text)
			{
				Send(control, WmChar, (IntPtr)c, IntPtr.Zero);
				Ui.Pump();
			}
		}

		/// <summary>Moves the mouse pointer to the point of the control (the panel finds the element under the pointer itself).</summary>
		public static void MoveTo(Control control, Point p)
		{
			Cursor.Position = control.PointToScreen(p);
			Send(control, WmMouseMove, IntPtr.Zero, Point(p));
			Ui.Pump();
		}

		/// <summary>Moves the mouse to the point of the control and clicks the left button there (twice for a double click).</summary>
		public static void Click(Control control, Point p, bool twice = false)
		{
			MoveTo(control, p);
			Send(control, WmLButtonDown, (IntPtr)1, Point(p));
			Send(control, WmLButtonUp, IntPtr.Zero, Point(p));
			if (twice)
			{
				Send(control, WmLButtonDblClk, (IntPtr)1, Point(p));
				Send(control, WmLButtonUp, IntPtr.Zero, Point(p));
			}
			Ui.Pump();
		}

		/// <summary>Turns the mouse wheel over the point of the control by the notches (positive is away from the user).</summary>
		public static void Wheel(Control control, Point p, int notches)
		{
			MoveTo(control, p);
			Point screen = control.PointToScreen(p);
			Send(control, WmMouseWheel, (IntPtr)((notches * 120) << 16), Point(screen));
			Ui.Pump();
		}

		/// <summary>The component's element (an internal element object).</summary>
		public static object Element(InputComponent component)
		{
			return typeof(InputComponent).GetProperty("XInputElement", Any).GetValue(component);
		}

		public static Point Middle(Rectangle r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>The bounds of the component's element in the panel, as painted.</summary>
		public static Rectangle Bounds(InputComponent component)
		{
			return Bounds(component.InputPanel, Element(component));
		}

		/// <summary>The bounds of an element of a view (the panel or a popup's view), as painted.</summary>
		public static Rectangle Bounds(Control view, object element)
		{
			MethodInfo bounds = view.GetType().GetMethod("GetElementBoundsInView", Any);
			return (Rectangle)bounds.Invoke(view, new[] { element, false, false });
		}

		/// <summary>Clicks the middle of the component.</summary>
		public static void Click(InputComponent component)
		{
			Click(component.InputPanel, Element(component));
		}

		/// <summary>
		/// Clicks the middle of an element of a view. With <paramref name="holdButton"/> the left
		/// button counts as down meanwhile, as repeat buttons (spin, track bar) read it through
		/// Control.MouseButtons, which under Mono is the X11 driver's state.
		/// </summary>
		public static void Click(Control view, object element, bool holdButton = false)
		{
			FieldInfo state = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", Any);
			if (holdButton)
				state.SetValue(null, MouseButtons.Left);
			try { Click(view, Middle(Bounds(view, element))); }
			finally { if (holdButton) state.SetValue(null, MouseButtons.None); }
		}

		/// <summary>The control as it paints itself through its own OnPaint.</summary>
		public static Bitmap Paint(Control control)
		{
			var bitmap = new Bitmap(control.Width, control.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				try { typeof(Control).GetMethod("OnPaint", Any).Invoke(control, new object[] { new PaintEventArgs(g, new Rectangle(System.Drawing.Point.Empty, control.Size)) }); }
				catch (TargetInvocationException e) { throw e.InnerException; }
			}
			return bitmap;
		}
	}
}
