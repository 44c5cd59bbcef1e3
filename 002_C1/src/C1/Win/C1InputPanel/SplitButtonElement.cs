/*
 * Builds a split button from a dock panel: a main part, docked to fill, holds the image and text
 * cells, and an arrow part is docked on the right. Styles, sizes, focus drawing and key handling
 * depend on whether the button is shown in menu layout. Outside menu layout, key handling works in
 * two steps: HandleOpenKey presses the main part on Shift+Space, then HandleNavigationKey
 * completes the press with another Shift+Space or drops it with Shift+Escape, which IsInputKey
 * claims. RefreshMenu reapplies the button styles from the panel's theme whenever UpdateLayout
 * runs or the popup is shown or hidden.
 */
namespace C1.Win.C1InputPanel
{
    using Brushes.Framework;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Split button element: the main part (buttonPanel) fills the dock panel and the arrow part
    /// (GetPanel()) is docked to its right. Each part keeps its own hover and press state and its
    /// own style. Styles and key handling branch on base.IsMenuLayout().
    /// </summary>
    internal class SplitButtonElement : InputMenuElement
    {
        /// <summary>
        /// The main part, docked to fill the dock panel. The arrow part is the base class's
        /// GetPanel().
        /// </summary>
        private PanelButton buttonPanel;

        internal SplitButtonElement(InputSplitButton owner) : base(owner)
        {
        }

        protected override void BuildElements()
        {
            this.dockPanel = new DockPanel();
            this.buttonPanel = new PanelButton(this);
            this.imageCell = new HorizontalStack();
            this.imageElement = new StyleApplier(this);
            this.textCell = new HorizontalStack();
            this.textElement = new EllipsizedTextRenderer(this);
            this.textElement.Text(string.Empty);
            this.arrowElement = new HorizontalStack();
            this.Children().Add(this.dockPanel);
            // The arrow part is added, docked right, before the main part is docked to fill. The
            // image and text cells go into the main part and the arrow element into the arrow
            // part.
            this.dockPanel.AddDocked(this.GetPanel(), DockStyle.Right);
            this.dockPanel.AddDocked(this.buttonPanel, DockStyle.Fill);
            this.buttonPanel.Children().Add(this.imageCell);
            this.buttonPanel.Children().Add(this.textCell);
            this.imageCell.Children().Add(this.imageElement);
            this.textCell.Children().Add(this.textElement);
            this.GetPanel().Children().Add(this.arrowElement);
            // The image and text cells start out hidden.
            this.imageCell.SetVisible(false);
            this.textCell.SetVisible(false);
        }

        internal PanelButton GetMenuPanel()
        {
            return this.buttonPanel;
        }

        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            // The image is resolved from the custom image, the image index or the image key before
            // any style is applied.
            this.SetImage(this.ResolveImage(base.GetCustomImage(), base.GetImageIndex(), base.GetImageKey()));
            this.ApplyButtonStyles(theme);
            InputStyle style = base.GetComponent().Style;
            if (base.IsMenuLayout())
            {
                this.SetStyle(style.ReadStyleFrom(theme.GetMenuStyle(MenuStyles.ItemSplitOuter)));
                this.dockPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
                this.imageCell.SetStyle(theme.GetMenuStyle(MenuStyles.ItemImageCell));
                // Menu layout fixes the image cell at 25 by 24 pixels and scales the image to 16
                // by 16.
                this.imageCell.SetSize(new Size(0x19, 0x18));
                this.textCell.SetStyle(theme.GetMenuStyle(MenuStyles.ItemTextCell));
                this.textElement.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.InnerText)));
                TextStyle element = theme.GetMenuStyle(MenuStyles.ArrowElement);
                this.arrowElement.SetStyle(element);
                // The arrow element takes the size of its theme style's image, in both layouts.
                this.arrowElement.SetSize(element.Image().Size);
                this.SetImage(InputUtil.ScaleImageTo16x16(base.GetImage()));
            }
            else
            {
                this.SetStyle(style.ReadStyleFrom(theme.GetMenuStyle(MenuStyles.SplitOuter)));
                // The default margin is applied only outside menu layout.
                base.ApplyDefaultMargin();
                this.dockPanel.SetStyle(theme.GetMenuStyle(MenuStyles.SplitDockPanel));
                this.imageCell.SetStyle(theme.GetMenuStyle(MenuStyles.ImageCell));
                this.textCell.SetStyle(theme.GetMenuStyle(MenuStyles.TextCell));
                this.textElement.SetStyle(style.CreateElement(theme, this, false));
                TextStyle element2 = theme.GetMenuStyle(MenuStyles.DropDownArrow);
                this.arrowElement.SetStyle(element2);
                this.arrowElement.SetSize(element2.Image().Size);
            }
            this.imageElement.Apply(theme);
        }

        internal override void DrawFocusRectangle(Graphics g, C1InputPanel panel)
        {
            if (!base.IsMenuLayout())
            {
                // The focus rectangle covers the main part only, inset by 2 pixels on each side.
                // For example, a part 80 by 24 at (10,10) gets a rectangle 76 by 20 at (12,12).
                Rectangle focusBounds = panel.GetElementBounds(this.buttonPanel);
                focusBounds.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, focusBounds, Color.Black, Color.White);
            }
        }

        internal override void SetDropDownOpen(bool open)
        {
            // The part under the pointer is hovered and the other is cleared. When neither part is
            // hot, the arrow part is cleared and the main part's hover follows open.
            if (InputUtil.IsElementHot(this.buttonPanel))
            {
                base.GetPanel().SetHovered(false);
                this.buttonPanel.SetHovered(true);
            }
            else if (InputUtil.IsElementHot(base.GetPanel()))
            {
                this.buttonPanel.SetHovered(false);
                base.GetPanel().SetHovered(true);
            }
            else
            {
                base.GetPanel().SetHovered(false);
                this.buttonPanel.SetHovered(open);
            }
        }

        internal override bool ProcessMnemonic(char charCode)
        {
            // Each call clicks the arrow part and reports the mnemonic as handled. MatchMnemonic
            // decides whether the character matches, and it requires the element to be visible and
            // enabled in the tree.
            base.GetPanel().PerformClick();
            return true;
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Shift+Escape while the main part is pressed (not in menu layout) is claimed here so the base
            // does not act on it. HandleNavigationKey releases the press.
            if ((keyData == (Keys.Shift | Keys.Escape)) && (!base.IsMenuLayout() && this.GetMenuPanel().IsPressed()))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        internal override bool MatchMnemonic(char charCode)
        {
            return ((this.IsVisibleInTree() && this.IsEnabledInTree()) && Control.IsMnemonic(charCode, base.GetText()));
        }

        internal void SetHighlight(bool highlight)
        {
            if (base.IsMenuLayout())
            {
                // Only applies in menu layout. The element stays hovered while either part is
                // hovered, even when highlight is false.
                base.SetHovered((highlight || this.GetMenuPanel().IsHovered()) || base.GetPanel().IsHovered());
            }
        }

        protected override void HandleOpenKey(KeyEventArgs e)
        {
            // Space, F4 and Alt+Down act on the arrow part. Shift+Space presses the main part, or
            // clicks it in menu layout. Enter acts on the main part. The KeyData
            // comparisons are exact, so Shift+Space skips the first branch and Ctrl+Space matches
            // nothing.
            if (((e.KeyData == Keys.Space) || (e.KeyData == Keys.F4)) || ((e.KeyCode == Keys.Down) && (e.Modifiers == Keys.Alt)))
            {
                base.GetPanel().PerformClick();
                e.Handled = true;
            }
            else if ((e.KeyCode == Keys.Space) && (e.Modifiers == Keys.Shift))
            {
                if (base.IsMenuLayout())
                {
                    this.GetMenuPanel().PerformClick();
                }
                else
                {
                    // Outside menu layout, Shift+Space only presses the main part. The click
                    // follows in HandleNavigationKey on the next Shift+Space.
                    this.GetMenuPanel().SetPressed(true);
                }
                e.Handled = true;
            }
            else if (e.KeyData == Keys.Return)
            {
                this.GetMenuPanel().PerformClick();
                e.Handled = true;
            }
        }

        internal override void UpdateLayout()
        {
            base.UpdateLayout();
            this.RefreshMenu();
            // After each layout, the highlight follows whether the popup is visible.
            this.SetHighlight(base.IsPopupVisible());
        }

        protected override void HandleNavigationKey(KeyEventArgs e)
        {
            // Shift+Space while pressed clicks the main part, completing the press begun in
            // HandleOpenKey. Shift+Escape drops the press instead.
            if (((!base.IsMenuLayout() && this.GetMenuPanel().IsPressed()) && ((e.Modifiers == Keys.Shift) && (e.KeyCode == Keys.Space))) && this.GetMenuPanel().IsPressed())
            {
                this.GetMenuPanel().PerformClick();
                e.Handled = true;
            }
            else if (((!base.IsMenuLayout() && this.GetMenuPanel().IsPressed()) && ((e.Modifiers == Keys.Shift) && (e.KeyCode == Keys.Escape))) && this.GetMenuPanel().IsPressed())
            {
                this.GetMenuPanel().SetPressed(false);
                e.Handled = true;
            }
        }

        internal void RefreshMenu()
        {
            C1InputPanel inputPanel = base.GetComponent().InputPanel;
            if (inputPanel != null)
            {
                VisualStyleTheme xInputPanel = inputPanel.XInputPanel.Style();
                if (xInputPanel != null)
                {
                    this.ApplyButtonStyles(xInputPanel);
                }
            }
        }

        private void ApplyButtonStyles(VisualStyleTheme theme)
        {
            // While the element is in a menu, OnPopupHidden is called before the styles are
            // chosen.
            if (base.IsInMenu())
            {
                base.OnPopupHidden();
            }
            TextStyle element = null;
            TextStyle element2 = null;
            if (!base.IsMenuLayout())
            {
                element = theme.GetMenuStyle(MenuStyles.SplitButton);
                element2 = theme.GetMenuStyle(MenuStyles.SplitDropDown);
            }
            else
            {
                element = theme.GetMenuStyle(MenuStyles.ItemSplitButton);
                element2 = theme.GetMenuStyle(MenuStyles.ItemSplitDropDown);
            }
            this.GetMenuPanel().IsHovered();
            // While the arrow part is hovered or pressed, the main part gets a clone of its style
            // with the theme's light hot split image. The theme's own style object is left
            // unchanged.
            if (this.GetPanel().IsHovered() || this.GetPanel().IsPressed())
            {
                element = element.Clone();
                element.Image(theme.GetSplitButtonLightHot());
            }
            this.GetMenuPanel().SetStyle(element);
            this.GetPanel().SetStyle(element2);
        }

        internal InputSplitButton GetOwner()
        {
            // The cast holds because the constructor takes an InputSplitButton as its owner.
            return (InputSplitButton) base.GetComponent();
        }

        internal override int GetElementHeight()
        {
            // Returns -1 when the dock panel sizes its height automatically, otherwise its fixed
            // height. GetElementWidth does the same for width.
            if (!this.dockPanel.IsHeightAuto())
            {
                return this.dockPanel.Height();
            }
            return -1;
        }

        internal override void SetElementHeight(int value)
        {
            this.dockPanel.SetHeight(value);
        }

        internal override int GetElementWidth()
        {
            if (!this.dockPanel.IsWidthAuto())
            {
                return this.dockPanel.Width();
            }
            return -1;
        }

        internal override void SetElementWidth(int value)
        {
            this.dockPanel.SetWidth(value);
        }

        internal override Element2 GetElement()
        {
            return this.dockPanel;
        }

        internal override void Close()
        {
            base.Close();
            // After the base close, Click is raised on the owning InputSplitButton.
            this.GetOwner().RaiseClick(true);
        }

        internal override void HideToolTipsBeforeShow()
        {
            // Before the popup shows, the main part's hover is reset to whether the pointer is
            // over it. The styles are then refreshed and the highlight is forced on.
            this.GetMenuPanel().SetHovered(InputUtil.IsElementHot(this.GetMenuPanel()));
            base.HideToolTipsBeforeShow();
            this.RefreshMenu();
            this.SetHighlight(true);
        }

        internal override void OnAfterHide()
        {
            base.OnAfterHide();
            // With keep-open set, the arrow part's hover is cleared, the main part is marked
            // hovered, and the last active element is cleared. The highlight is turned off in
            // every case.
            if (base.IsKeepOpen())
            {
                this.GetPanel().SetHovered(false);
                this.GetMenuPanel().SetHovered(true);
                InputElement.SetLastActive(null);
            }
            this.RefreshMenu();
            this.SetHighlight(false);
        }
    }
}
