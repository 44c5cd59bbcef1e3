// TabPanel and TabItem, which TabArea (ScrollStripAndTabArea.cs) is built from: the panels of its header
// and content, and the header items that choose which content it shows.
namespace Brushes.Framework
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Row of elements. A TabArea has two: its header holds the TabItems and its content area holds
    /// the elements they link.
    /// </summary>
    internal class TabPanel : HorizontalStack
    {
    }

    /// <summary>
    /// Header button of one TabArea page. Selecting it (a click, or TabArea.SelectedPage) unselects
    /// the TabItems beside it, and the TabArea then shows only its linked element.
    /// </summary>
    internal class TabItem : ButtonItem
    {
        private Element2 _linkedTabItem;
        private bool _inTab;

        /// <param name="linkedTabItem">The page content shown while this item is selected.</param>
        /// <param name="items">Elements, images or objects shown as text in the header.</param>
        public TabItem(Element2 linkedTabItem, params object[] items)
            : base(items)
        {
            _linkedTabItem = linkedTabItem;
        }

        /// <summary>
        /// Gets the page content this item shows.
        /// </summary>
        public Element2 LinkedTabItem
        {
            get { return _linkedTabItem; }
        }

        /// <summary>
        /// Gets whether this item is the selected page.
        /// </summary>
        public bool IsInTab()
        {
            return _inTab;
        }

        /// <summary>
        /// Selects or unselects this item; a selected item looks pressed. Selecting it unselects its
        /// TabItem siblings, and the TabArea holding it then shows only the selected page's content.
        /// </summary>
        public void SetIncludedInTab(bool value)
        {
            if (value != _inTab)
            {
                _inTab = value;
                SetPressed(value);
                if (value && Parent != null)
                {
                    foreach (Element2 child in Parent.Children())
                    {
                        TabItem ti = child as TabItem;
                        if (ti != null && ti != this)
                            ti.SetIncludedInTab(false);
                    }
                }
                TabArea area = FindAncestor(typeof(TabArea)) as TabArea;
                if (area != null)
                    area.SyncSelection();
            }
        }

        protected override void OnActivated()
        {
            SetIncludedInTab(true);
            base.OnActivated();
        }

        // The base hooks below clear the pressed state, which shows the selection; it is put back.
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            SetPressed(_inTab);
        }

        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetPressed(_inTab);
        }

        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            SetPressed(_inTab);
        }
    }
}
