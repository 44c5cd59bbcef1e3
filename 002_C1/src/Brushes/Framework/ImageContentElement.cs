using System;
using System.Windows.Forms;

namespace Brushes.Framework
{
	/// <summary>
	/// Base of ButtonItem: a stack of an image part and a text part, laid out in a row or a column.
	/// Its subclasses handle the keyboard and the mouse through the hooks OnKeyDown, OnKeyUp,
	/// OnMouseDown, OnMouseUp, OnMouseEnter and OnMouseLeave, which the element's own hooks call.
	/// </summary>
	internal class ImageContentElement : OrientedStack
	{
		public ImageContentElement()
			: base(null, true)
		{
		}

		public void SetOrientation(Orientation value)
		{
			this.Orientation = value;
		}

		#region ** key and mouse hooks

		public virtual void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown2(e);
		}

		public virtual void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp2(e);
		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown2(e);
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp2(e);
		}

		public virtual void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter2(e);
		}

		public virtual void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave2(e);
		}

		public override void OnKeyDown2(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		public override void OnKeyUp2(KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		public override void OnMouseDown2(MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		public override void OnMouseUp2(MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		public override void OnMouseEnter2(EventArgs e)
		{
			OnMouseEnter(e);
		}

		public override void OnMouseLeave2(EventArgs e)
		{
			OnMouseLeave(e);
		}
		#endregion
	}
}
