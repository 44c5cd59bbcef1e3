using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace BusinessLayer
{
    /// <summary>
    /// Sorts ListView items by the text of one column, numerically where both values are
    /// numbers, in the given order; SortOrder.None leaves the order as it is.
    /// </summary>
    public class ListViewSorter : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; }

        public ListViewSorter()
        {
            SortColumn = 0;
            Order = SortOrder.None;
        }

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None) return 0;
            string textX = ColumnText((ListViewItem)x);
            string textY = ColumnText((ListViewItem)y);
            double numberX, numberY;
            int result;
            if (double.TryParse(textX, NumberStyles.Any, CultureInfo.CurrentCulture, out numberX) &&
                double.TryParse(textY, NumberStyles.Any, CultureInfo.CurrentCulture, out numberY))
                result = numberX.CompareTo(numberY);
            else
                result = string.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);
            return Order == SortOrder.Ascending ? result : -result;
        }

        private string ColumnText(ListViewItem item)
        {
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : string.Empty;
        }
    }
}
