/*
 * A menu item's panel whose click, after the base click, selects the first entry of the item's
 * submenu.
 */
namespace C1.Win.C1InputPanel
{
  internal class MenuItemArranger : InputPanelButtonState
  {
    internal MenuItemArranger(InputMenuElement owner)
      : base(owner)
    {
    }

    internal InputMenuElement GetOwner()
    {
      return (InputMenuElement) this.Owner;
    }

    internal override void PerformClick()
    {
      base.PerformClick();
      this.GetOwner().GetSubmenu().SelectFirst();
    }
  }
}
