/*
 * Shows an InputImage's picture in an AnimationCell, a hit-testable ImageItem that forwards clicks
 * to the owning component, and maps alignment and scaling onto the cell's background style. For
 * animated images, the Image setter stops any running animation and records whether the new image
 * can animate. The first non-design-mode Paint starts ImageAnimator, and later paints advance
 * frames. The frame-changed handler invalidates the panel, or stops the animation once the
 * component is detached, disposed or hidden. In design mode the image is painted without
 * animation, and a dashed outline is drawn around it.
 */
using System;
using Brushes.Framework;
using System.Drawing;

namespace C1.Win.C1InputPanel
{
	internal class InputImageElement : InputElement
	{
		private Brushes.Framework.ImageItem _hitArea;
		private InputImageAlignment _imgAlignment;
		/// <summary>
		/// _canAnimate records whether the current image can animate; _startAnimation records
		/// whether ImageAnimator.Animate is currently registered with FrameChangedEventFunc.
		/// </summary>
		private bool _canAnimate;
		private bool _startAnimation;
		private InputImageScaling _scaling = InputImageScaling.Scale;


		internal InputImageElement(InputImage owner) : base(owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			SetFocusable(false);
			_hitArea = new AnimationCell(this);
			Children().Add(_hitArea);
		}

		internal override void ReleaseResources()
		{
			if (_canAnimate)
			{
				StopImageAnimation();
			}
		}

		internal System.Drawing.Image Image
		{
			get { return _hitArea.GetImage(); }
			set
			{
				if (!System.Object.ReferenceEquals(Image, value))
				{
					// This must run before SetImage, because StopImageAnimation unregisters
					// through the Image getter, which still returns the old image here.
					StopImageAnimation();
					_canAnimate = value != null ? System.Drawing.ImageAnimator.CanAnimate(value) : false;
					_hitArea.SetImage(value);
					ImageOwner.RaiseImageChanged();
				}
			}
		}

		internal InputImageAlignment ImageAlignment
		{
			get { return _imgAlignment; }
			set
			{
				if (_imgAlignment != value)
				{
					_imgAlignment = value;
					PerformLayout();
					ImageOwner.RaiseImageAlignChanged();
				}
			}
		}

		internal InputImageScaling ImageScaling
		{
			get { return _scaling; }
			set
			{
				if (_scaling != value)
				{
					_scaling = value;
					PerformLayout();
					ImageOwner.RaiseImageScalingChanged();
				}
			}
		}

		internal override int GetElementHeight()
		{
			if (!_hitArea.IsHeightAuto)
			{
				return _hitArea.Height;
			}
			return -1;
		}

		internal override void SetElementHeight(int value)
		{
			_hitArea.SetHeight(value);
		}

		internal override int GetElementWidth()
		{
			if (!_hitArea.IsWidthAuto)
			{
				return _hitArea.Width;
			}
			return -1;
		}

		internal override void SetElementWidth(int value)
		{
			_hitArea.SetWidth(value);
		}

		internal override Element2 GetElement()
		{
			return _hitArea;
		}

		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = InputOwner.Style;
			SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.InputImage)));
			ApplyDefaultMargin();
			TextStyle attrs = theme.GetCoreStyle(CoreStyles.ImageElement).Clone();
			// Enum casts carry the numeric value across, so each InputImageAlignment and
			// InputImageScaling value maps to the framework value with the same number.
			attrs.BackgroundAlign = (Brushes.Framework.ImageAlignment)_imgAlignment;
			attrs.BackgroundLayout = (ImageLayout2)_scaling;
			_hitArea.SetStyle(attrs);
		}

		public override void OnRender(System.Drawing.Graphics graphics)
		{
			// Automatic dimensions are reset to -1 before each render so they are measured again,
			// and the layout flag is then cleared.
			if (_hitArea.IsWidthAuto)
			{
				_hitArea.SetWidth(-1);
			}
			if (_hitArea.IsHeightAuto)
			{
				_hitArea.SetHeight(-1);
			}
			base.OnRender(graphics);
			MarkLayoutRequired(false);
		}

		public override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle rectangle)
		{

			bool paintToGraphics = IsDesignMode();

			// Animation is skipped in design mode. A disabled element stops a running animation,
			// but the current frame is still painted.
			if (_canAnimate && !paintToGraphics)
			{
				if (!IsEnabledInTree)
				{
					StopImageAnimation();
				}
				else if (_startAnimation)
				{
					ImageAnimator.UpdateFrames();
				}
				else
				{
					ImageAnimator.Animate(Image, FrameChangedEventFunc);
					_startAnimation = true;
				}
			}
			base.Paint(graphics, rectangle);
			if (paintToGraphics)
			{
				RenderDesignMode(graphics);
			}
		}

		private InputImage ImageOwner
		{
			get { return (InputImage)InputOwner; }
		}

		#region DesignMode
		private void RenderDesignMode(Graphics graphics)
		{
			System.Drawing.Rectangle rect = _hitArea.GetBoundsIn(null);
			System.Windows.Forms.ControlPaint.DrawBorder(graphics, rect, System.Drawing.Color.DarkCyan, System.Windows.Forms.ButtonBorderStyle.Dashed);
		}
		#endregion DesignMode

		private void StopImageAnimation()
		{
			if (_startAnimation)
			{
				ImageAnimator.StopAnimate(Image, FrameChangedEventFunc);
				_startAnimation = false;
			}
		}

		private void FrameChangedEventFunc(System.Object sender, System.EventArgs e)
		{
			InputComponent comp = InputOwner;
			// Any one of these conditions unregisters the animation, so frames stop repainting a
			// panel the image is no longer visible on.
			if (comp.InputPanel == null || comp.IsDisposed || comp.Owner == null || !IsVisibleInTree)
			{
				StopImageAnimation();
				return;
			}
			comp.InputPanel.Invalidate();
		}

		
		private class AnimationCell : Brushes.Framework.ImageItem
		{
			private InputImageElement _owner;
			internal AnimationCell(InputImageElement owner)
			{
				_owner = owner;
				SetHitTestable(true);
			}

			public override void OnClick2(System.EventArgs e)
			{
				_owner.InputOwner.RaiseClick(true);
			}
		}
	}
}
