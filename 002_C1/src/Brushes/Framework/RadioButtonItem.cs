/*
 * Radio button built on the check box item: when one becomes checked, it unchecks every sibling
 * radio button under the same parent.
 */
namespace Brushes.Framework
{
    internal class RadioButtonItem : CheckBoxItem
    {
        // ** ctor
        public RadioButtonItem(TextStyle dom, params object[] args) : base(dom, args) { }

        public RadioButtonItem(TextStyle dom)
            : this(dom, null)
        { }
        public RadioButtonItem(params object[] args)
            : this(null, args)
        { }
        public RadioButtonItem()
            : this(null, null)
        { }

        // ** overrides
        protected override void RaiseChanged()
        {
            base.RaiseChanged();
            // SetChecked(true) on itself is a no-op, and the unchecked siblings fail the IsChecked
            // test in their own RaiseChanged, so the sweep does not recurse.
            if (this.IsChecked() && this.Parent != null && this.Parent.HasChildren)
            {
                foreach (Element2 child in this.Parent.Children())
                {
                    RadioButtonItem rb = child as RadioButtonItem;
                    if (rb != null)
                        rb.SetChecked(rb == this);
                }
            }
        }
    }
}
