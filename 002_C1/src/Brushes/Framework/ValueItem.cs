/*
 * Content element holding an arbitrary value, which GetContent returns. Changing the value
 * triggers a relayout when the element is auto-sized and only a repaint otherwise.
 */
namespace Brushes.Framework
{
	internal class ValueItem : ContentElement
	{
		public ValueItem(TextStyle style, object value)
		{
			this.SetStyle(style);
			this.SetValue(value);
		}

		public ValueItem(object value) : this(null, value)
		{
		}

		public ValueItem() : this(null, null)
		{
		}

		public object GetValue()
		{
			return this.itemValue;
		}

		public void SetValue(object value)
		{
			// This is a reference comparison on object. Two separately boxed equal values, such as
			// 5 and 5, differ here, so setting them still triggers a layout or a redraw.
			if (this.itemValue != value)
			{
				this.itemValue = value;
				if (this.IsAutoSize)
				{
					this.RequestLayout();
				}
				else
				{
					this.RequestRedraw();
				}
			}
		}

		public override object GetContent()
		{
			return this.GetValue();
		}

		protected object itemValue;
	}
}
