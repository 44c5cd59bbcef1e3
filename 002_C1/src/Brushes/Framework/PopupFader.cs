/*
 * Overlays a styled element of an XView with a borderless form that draws the element with its
 * highlight state flipped, then fades that form out. SyncElement creates a FadeForm for a
 * qualifying element, or on a repeat call closes a nearly opaque one or raises the opacity of a
 * fading one. One lazily created timer calls AdvanceFade on every form in the shared table each
 * tick and stops once the table is empty.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;


namespace Brushes.Framework
{
	internal class PopupFader
	{
		private const int TimerInterval = 20;

		private XView view;
		/// <summary>
		/// Maps each Element2 to its FadeForm; created on the first qualifying SyncElement call.
		/// </summary>
		private Hashtable forms;
		private Timer timer;

		internal PopupFader(XView view)
		{
			this.view = view;
		}

		internal void SyncElement(Element2 element)
		{
			// Only elements with a TopStyle hosted by this very view are handled; other calls
			// change nothing.
			if (element != null && element.Style != null && element.Style.TopStyle != null && element.GetHostControl() == this.view)
			{
				if (this.forms == null)
				{
					this.forms = new Hashtable();
				}

				PopupFader.FadeForm form = (PopupFader.FadeForm)this.forms[element];

				if (form != null)
				{
					if (!form.IsApplyingOpacity)
					{
						// A form still above 0.9 opacity has barely started fading, so a repeat
						// call closes it and redraws the element.
						if (form.Opacity > 0.9)
						{
							this.forms.Remove(element);
							form.Close();
							element.RequestRedraw();
						}
						else
						{
							// For example, at Opacity 0.3 FadeIn applies 1 - 0.3 + 0.05 = 0.75.
							form.FadeIn();
						}
					}
				}
				else
				{
					this.forms[element] = new PopupFader.FadeForm(element);
				}

				// The timer is built once and reused; Enabled follows whether any form remains.
				if (timer == null && this.forms.Count > 0)
				{
					this.timer = new Timer();
					this.timer.Interval = 20;
					this.timer.Tick += new EventHandler(this.OnTimerTick);
				}

				this.timer.Enabled = this.forms.Count > 0;
			}
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Keys are copied first because removing Hashtable entries while enumerating its Keys
			// would throw.
			Element2[] elements = new Element2[this.forms.Count];

			this.forms.Keys.CopyTo(elements, 0);

			PopupFader.FadeForm form;

			foreach (Element2 ctrl in elements)
			{
				form = (PopupFader.FadeForm)this.forms[ctrl];

				if (form != null)
				{
					if (form.IsDisposed || !form.AdvanceFade())
					{
						this.forms.Remove(ctrl);

						if (!form.IsDisposed)
						{
							form.Close();
						}
					}
				}
			}

			if (this.forms.Count == 0)
			{
				this.timer.Enabled = false;
			}
		}

		private class FadeForm : Form
		{
			private Element2 element;
			private double fadeStep;
			private bool applyingOpacity;

			public FadeForm(Element2 element)
			{
				this.element = element;

				// Opacity drop per 20 ms tick: a FadeDuration of 400 gives 20/400 = 0.05, so from
				// 1 the form reaches 0.01 or less after 20 ticks; a missing style or non-positive
				// duration gives 100, ending the fade on the first tick.
				this.fadeStep = (element.Style != null && element.Style.FadeDuration > 0) ? (((double)20) / ((double)element.Style.FadeDuration)) : 100;

				SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				Owner = element.GetHostControl().TopLevelControl as Form;
				StartPosition = FormStartPosition.Manual;
				FormBorderStyle = FormBorderStyle.None;
				BackColor = Color.Transparent;
				ShowInTaskbar = MaximizeBox = MinimizeBox = ControlBox = false;

				// The region is the element's outer shape inside its outer margin, plus the
				// rectangles of visible child controls tagged with an Element2, relative to this
				// element.
				Rectangle absRc = new Rectangle(Point.Empty, element.Size);

				absRc = element.EffectiveStyle.OuterMargin.Deflate(absRc);

				using (System.Drawing.Drawing2D.GraphicsPath gp = element.EffectiveStyle.CreateOuterPath(absRc))
				{
					foreach (Control c in element.GetHostControl().Controls)
					{
						Element2 ctrl = c.Tag as Element2;

						if (ctrl != null && ctrl.IsVisibleInTree)
						{

							absRc = ctrl.GetRelativeBounds(element, true, false);

							if (absRc.Width > 0 && absRc.Height > 0)
							{
								gp.AddRectangle(absRc);
							}
						}
					}

					Region = new Region(gp);
				}

				// ApplyOpacity positions the form and closes it if the host is missing, hidden or
				// disposed, so the form is shown only if it is not disposed.
				ApplyOpacity(1);

				if (!IsDisposed)
				{
					Visible = true;
				}
			}

			public void FadeIn()
			{
				ApplyOpacity(1 - Opacity + 0.05);

				if (!IsDisposed)
				{
					Invalidate();
				}

				element.RequestRedraw();
			}

			public bool AdvanceFade()
			{
				if (!element.IsVisibleInTree)
				{
					ApplyOpacity(0);
				}

				// A pressed element whose style has a LeftStyle goes straight to zero; otherwise
				// opacity drops by one fadeStep.
				if (element.IsPressed() && element.Style != null && element.Style.LeftStyle != null)
				{
					ApplyOpacity(0);
				}
				else
				{
					ApplyOpacity(Opacity - fadeStep);
				}

				element.RequestRedraw();

				// Returning false makes OnTimerTick drop this form from the table.
				if (Opacity <= 0.01 || element.GetHostControl() == null)
				{
					Close();

					return false;
				}

				return true;
			}

			internal bool IsApplyingOpacity
			{
				get
				{
					return this.applyingOpacity;
				}
			}

			public void ApplyOpacity(double opacity)
			{
				Control host = element.GetHostControl();

				if (host == null || !host.Visible || host.IsDisposed)
				{
					Close();
					return;
				}

				XView parent = host as XView;

				// Bounds are recomputed on every call so the form follows the element's current
				// screen position.
				Rectangle r = (parent != null) ?
					parent.GetElementBoundsInView(element, false, true) :
					element.GetRelativeBounds(null, false, true);

				r = host.RectangleToScreen(r);

				// The rectangle is converted to client coordinates before Bounds moves the form.
				this.Region.Intersect(RectangleToClient(r));
				Bounds = r;

				try
				{
					this.applyingOpacity = true;
					Opacity = opacity;
					this.applyingOpacity = false;
				}
				catch (Exception)
				{
					return;
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				Control host = element.GetHostControl();

				if (host == null)
				{
					return;
				}

				Graphics g = e.Graphics;

				XView parent = host as XView;

				if (parent != null)
				{
					g.SmoothingMode = parent.SmoothingMode;
					g.TextRenderingHint = parent.TextRenderingHint;
				}

				Rectangle r = (parent != null) ?
					parent.GetElementBoundsInView(element, false, false) :
					element.GetRelativeBounds(null, false, false);

				r = host.RectangleToScreen(r);
				r = RectangleToClient(r);

				g.TranslateTransform(r.X, r.Y);

				// The highlight state is inverted only while painting and then restored, so the
				// live element keeps its own state.
				bool highlighted = element.HasState(Element2.ElementState.Highlighted);

				element.SetState(Element2.ElementState.Highlighted, !highlighted);

				element.Paint(g, new Rectangle(Point.Empty, element.Size));

				element.SetState(Element2.ElementState.Highlighted, highlighted);
			}

			protected override bool ShowWithoutActivation
			{
				get
				{
					return true;
				}
			}

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == 0x84)
				{
					m.Result = new System.IntPtr(-1);
				}
				else
				{
					base.WndProc(ref m);
				}
			}
		}
	}
}
