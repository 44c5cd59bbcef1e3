/*
 * Draws a menu item in an input panel as a drop-down host whose panel holds a dock panel with an
 * image cell docked left, an arrow cell docked right and a text cell filling the middle. Two modes
 * hinge on IsMenuLayout(): for an item inside a menu, ApplyStyle turns it on through
 * OnPopupHidden, which shows both cells, after which image settings report defaults, hover is
 * mirrored to the image cell and the item can close. Otherwise the cells follow their content and
 * a focus rectangle is drawn. Image settings are only stored here and become a picture when
 * ApplyStyle resolves the custom image, index and key. Keys, focus and clicks go to the owning
 * component first, and Return, Space, F4 or Alt+Down click the panel.
 */
using Brushes.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
  internal class InputMenuElement : DropDownHost, IImageLayoutProvider
  {
    /// <summary>
    /// Stored image settings; each setter skips an unchanged value and otherwise calls
    /// ResetStyleCache, so the change is picked up on the next styling pass.
    /// </summary>
    private Size imageSize = InputUtil.NotSetSize;
    private InputImageAlignment imageAlignment = InputImageAlignment.MiddleCenter;
    private InputImageScaling imageScaling = InputImageScaling.Scale;
    /// <summary>
    /// customImage, imageIndex and imageKey are the three sources passed to ResolveImage in
    /// ApplyStyle; through the setters an index of 0 or more and a non-empty key never hold at the
    /// same time.
    /// </summary>
    private Image customImage;
    private int imageIndex = -1;
    private string imageKey = string.Empty;
    /// <summary>
    /// Built in BuildElements and restyled in ApplyStyle; the three cells are children of the dock
    /// panel, and each element sits in its own cell.
    /// </summary>
    protected DockPanel dockPanel;
    protected HorizontalStack imageCell;
    protected StyleApplier imageElement;
    protected HorizontalStack textCell;
    protected TextRun textElement;
    protected HorizontalStack arrowCell;
    protected HorizontalStack arrowElement;

    internal InputMenuElement(InputMenu owner)
      : base(owner)
    {
    }

    protected override void CreateChildElements()
    {
      base.CreateChildElements();
      this.AutoEllipsis = true;
      // The layout is built after base creation, because it adds GetPanel() to this element's
      // children.
      this.BuildElements();
    }

    protected virtual void BuildElements()
    {
      this.dockPanel = new DockPanel();
      this.imageCell = new HorizontalStack();
      this.imageElement = new StyleApplier(this);
      this.textCell = new HorizontalStack();
      this.textElement = new EllipsizedTextRenderer(this);
      this.textElement.Text(string.Empty);
      this.arrowCell = new HorizontalStack();
      this.arrowElement = new HorizontalStack();
      this.Children().Add(this.GetPanel());
      this.GetPanel().Children().Add(this.dockPanel);
      // The image and arrow cells are docked before the text cell, which takes the space left
      // between them.
      this.dockPanel.AddDocked(this.imageCell, DockStyle.Left);
      this.dockPanel.AddDocked(this.arrowCell, DockStyle.Right);
      this.dockPanel.AddDocked(this.textCell, DockStyle.Fill);
      this.imageCell.Children().Add(this.imageElement);
      this.textCell.Children().Add(this.textElement);
      this.arrowCell.Children().Add(this.arrowElement);
      // Both cells start hidden. When IsMenuLayout() is false, SetText, SetImage and OnPopupHidden show
      // them.
      this.imageCell.SetVisible(false);
      this.textCell.SetVisible(false);
    }

    protected override void OnPopupHidden()
    {
      // When IsMenuLayout() is false, both cells are shown whatever their content.
      if (this.IsMenuLayout())
        return;
      // Cells are shown before SetMenuLayout(true), because once menu layout holds, SetText and
      // SetImage no longer change their visibility.
      this.textCell.SetVisible(true);
      this.imageCell.SetVisible(true);
      this.SetMenuLayout(true);
    }

    /// <summary>
    /// When IsMenuLayout() holds, these report the defaults instead of the stored settings.
    /// </summary>
    Size IImageLayoutProvider.ImageSize()
    {
      if (!this.IsMenuLayout())
        return this.GetImageSize();
      return InputUtil.NotSetSize;
    }

    InputImageAlignment IImageLayoutProvider.ImageAlignment()
    {
      if (!this.IsMenuLayout())
        return this.GetImageAlignment();
      return InputImageAlignment.MiddleCenter;
    }

    InputImageScaling IImageLayoutProvider.ImageScaling()
    {
      if (!this.IsMenuLayout())
        return this.GetImageScaling();
      return InputImageScaling.Scale;
    }

    internal string GetText()
    {
      return this.textElement.Text();
    }

    internal void SetText(string value)
    {
      this.textElement.Text(value);
      // value must not be null. The text cell is shown only for non-empty text.
      if (!this.IsMenuLayout())
        this.textCell.SetVisible(value.Length > 0);
      // No equality check here, so every call requests layout, even for the same text.
      this.RequestLayout();
    }

    internal Image GetImage()
    {
      return this.imageElement.GetImage();
    }

    internal void SetImage(Image value)
    {
      // Reference comparison: setting the same image again skips the visibility update and the
      // layout request, which matters because ApplyStyle calls SetImage on every pass.
      if (this.imageElement.GetImage() == value)
        return;
      this.imageElement.SetImage(value);
      // Outside menu layout, a null image hides the image cell.
      if (!this.IsMenuLayout())
        this.imageCell.SetVisible(value != null);
      this.RequestLayout();
    }

    internal Image GetCustomImage()
    {
      return this.customImage;
    }

    internal void SetCustomImage(Image value)
    {
      // Reference equality, so setting the same Image object again does not reset the style cache.
      if (object.ReferenceEquals((object) this.customImage, (object) value))
        return;
      this.customImage = value;
      // The image element is not updated here; ApplyStyle resolves the image and sets it.
      this.ResetStyleCache();
    }

    internal int GetImageIndex()
    {
      return this.imageIndex;
    }

    internal void SetImageIndex(int value)
    {
      if (value == this.imageIndex)
        return;
      // An index of 0 or more clears the key, so an index and a key never select an image
      // together; a negative index leaves the key as it is. Example: key "save", then index 3,
      // leaves the key empty.
      if (value >= 0)
        this.imageKey = string.Empty;
      this.imageIndex = value;
      this.ResetStyleCache();
    }

    internal string GetImageKey()
    {
      return this.imageKey;
    }

    internal void SetImageKey(string value)
    {
      if (!(value != this.imageKey))
        return;
      // value must not be null. A non-empty key resets the index to -1, and an empty key leaves it
      // unchanged.
      if (value.Length > 0)
        this.imageIndex = -1;
      this.imageKey = value;
      this.ResetStyleCache();
    }

    internal Size GetImageSize()
    {
      return this.imageSize;
    }

    internal void SetImageSize(Size value)
    {
      // Compared field by field; an equal size leaves the style cache alone.
      if (this.imageSize.Width == value.Width && this.imageSize.Height == value.Height)
        return;
      this.imageSize = value;
      this.ResetStyleCache();
    }

    internal InputImageAlignment GetImageAlignment()
    {
      return this.imageAlignment;
    }

    internal void SetImageAlignment(InputImageAlignment value)
    {
      if (this.imageAlignment == value)
        return;
      this.imageAlignment = value;
      this.ResetStyleCache();
    }

    internal InputImageScaling GetImageScaling()
    {
      return this.imageScaling;
    }

    internal void SetImageScaling(InputImageScaling value)
    {
      if (this.imageScaling == value)
        return;
      this.imageScaling = value;
      this.ResetStyleCache();
    }

    // The settings as the component reads and sets them.
    internal string Text
    {
      get { return this.GetText(); }
      set { this.SetText(value); }
    }

    /// <summary>
    /// Image maps to the custom image, not to GetImage(), which returns the resolved and, in a
    /// menu, scaled image shown by the image element.
    /// </summary>
    internal Image Image
    {
      get { return this.GetCustomImage(); }
      set { this.SetCustomImage(value); }
    }

    internal int ImageIndex
    {
      get { return this.GetImageIndex(); }
      set { this.SetImageIndex(value); }
    }

    internal string ImageKey
    {
      get { return this.GetImageKey(); }
      set { this.SetImageKey(value); }
    }

    internal Size ImageSize
    {
      get { return this.GetImageSize(); }
      set { this.SetImageSize(value); }
    }

    internal InputImageAlignment ImageAlign
    {
      get { return this.GetImageAlignment(); }
      set { this.SetImageAlignment(value); }
    }

    internal InputImageScaling ImageScaling
    {
      get { return this.GetImageScaling(); }
      set { this.SetImageScaling(value); }
    }

    internal InputMenu GetMenu()
    {
      // The cast means the component must be an InputMenu, the type the constructor takes.
      return (InputMenu) this.GetComponent();
    }

    internal override bool CanClose()
    {
      // Only an item in menu layout reports that it can close.
      return this.IsMenuLayout();
    }

    internal override InputPanelButtonState CreatePanel()
    {
      // GetDropDownElement and GetSubmenu cast to the types created by these overrides, and
      // MenuItemArranger calls GetSubmenu().
      return new MenuItemArranger(this);
    }

    internal override ItemsPanelBase CreateDropDownContent()
    {
      return new MenuItemsPanel(this);
    }

    internal override PopupState CreatePopup()
    {
      return new InputPanelNavigator(this);
    }

    internal override void ApplyStyle(VisualStyleTheme theme)
    {
      // The shown image is resolved from the custom image, index and key on every pass, before any
      // part is styled.
      this.SetImage(this.ResolveImage(this.GetCustomImage(), this.GetImageIndex(), this.GetImageKey()));
      InputStyle style = this.GetComponent().Style;
      this.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.OuterElement)));
      if (this.IsInMenu())
      {
        // Inside a menu, OnPopupHidden switches to menu layout and shows both cells, so they keep
        // their space even when empty.
        this.OnPopupHidden();
        this.GetPanel().SetStyle(theme.GetMenuStyle(MenuStyles.ItemInner));
        this.dockPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
        this.imageCell.SetStyle(theme.GetMenuStyle(MenuStyles.ItemImageCell));
        // Menu items get a fixed 25x24 image cell.
        this.imageCell.SetSize(new Size(25, 24));
        this.textCell.SetStyle(theme.GetMenuStyle(MenuStyles.ItemTextCell));
        this.textElement.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.InnerText)));
        this.arrowCell.SetStyle(theme.GetMenuStyle(MenuStyles.ItemArrowCell));
        TextStyle textStyle = theme.GetMenuStyle(MenuStyles.ArrowElement);
        this.arrowElement.SetStyle(textStyle);
        this.arrowElement.SetSize(textStyle.Image().Size);
        // The image resolved above is replaced by its 16x16 scaled form for menu items.
        this.SetImage(InputUtil.ScaleImageTo16x16(this.GetImage()));
      }
      else
      {
        // A top-level item gets the default margin, drop-down styles and an arrow cell 16 pixels
        // wide styled like a combo box drop-down cell.
        this.ApplyDefaultMargin();
        TextStyle textStyle = theme.GetMenuStyle(MenuStyles.DropDownElement);
        this.GetPanel().SetStyle(textStyle);
        this.dockPanel.SetStyle(theme.GetMenuStyle(MenuStyles.DockPanel));
        this.imageCell.SetStyle(theme.GetMenuStyle(MenuStyles.ImageCell));
        this.textCell.SetStyle(theme.GetMenuStyle(MenuStyles.TextCell));
        this.textElement.SetStyle(style.CreateElement(theme, (InputElement) this, false));
        this.arrowCell.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.DropDownCell));
        this.arrowCell.SetWidth(16);
        textStyle = theme.GetMenuStyle(MenuStyles.DropDownArrow);
        this.arrowElement.SetStyle(textStyle);
        this.arrowElement.SetSize(textStyle.Image().Size);
      }
      // The image element is themed last, after its image has been set.
      this.imageElement.Apply(theme);
    }

    internal override void UpdateLayout()
    {
      // Hover is synced only in menu layout, where the item mirrors whether its panel is hovered.
      if (!this.IsMenuLayout())
        return;
      this.SetHovered(this.GetPanel().IsHovered());
    }

    protected override void OnStateChanged(Element2.ElementState previousState)
    {
      // Acts only when hover changed: IsHovered() XOR whether Hovered was in previousState (==
      // binds tighter than ^). Example: not hovered before and hovered now gives true ^ false, so
      // the image cell becomes hovered. Nothing is passed on while the component is Initializing.
      if (this.IsMenuLayout() && !this.GetComponent().Initializing && this.IsHovered() ^ (previousState & Element2.ElementState.Hovered) == Element2.ElementState.Hovered)
        this.imageCell.SetStateFlag(Element2.ElementState.Hovered, this.IsHovered(), false);
    }

    internal override void DrawFocusRectangle(Graphics g, C1InputPanel panel)
    {
      // No focus rectangle is drawn in menu layout.
      if (this.IsMenuLayout())
        return;
      Rectangle focusBounds = panel.GetElementBounds(this.dockPanel);
      Rectangle rectangle = panel.GetElementBounds(this.textCell);
      // The rectangle runs from the dock panel's left edge to 3 pixels past the text cell's right
      // edge, then shrinks by 2 on each side. Example: dock X=10 and text X=40 width 60 give width
      // 40-10+60+3 = 93, and 89 after Inflate(-2,-2).
      focusBounds.Width = rectangle.X - focusBounds.X + rectangle.Width + 3;
      focusBounds.Inflate(-2, -2);
      ControlPaint.DrawFocusRectangle(g, focusBounds, Color.Black, Color.White);
    }

    public override void OnGotFocus2(EventArgs e)
    {
      // Focus marks the drop-down open by hovering the panel; the component's GotFocus is not
      // raised while a popup exists and is suspended.
      this.SetDropDownOpen(true);
      base.OnGotFocus2(e);
      if (this.GetPopup() != null && this.GetPopup().GetSuspended())
        return;
      this.GetComponent().RaiseGotFocus();
    }

    public override void OnLostFocus(EventArgs e)
    {
      // Leaving focus clears the hover; LostFocus is held back under the same suspended-popup
      // condition as GotFocus.
      this.SetDropDownOpen(false);
      if (this.GetPopup() != null && this.GetPopup().GetSuspended())
        return;
      this.GetComponent().RaiseLostFocus();
    }

    public override bool OnPreviewKey(Keys keyData)
    {
      // Return is claimed so that it reaches OnKeyDown2 and HandleOpenKey can click the panel.
      if (keyData == Keys.Return)
        return true;
      return base.OnPreviewKey(keyData);
    }

    /// <summary>
    /// Alt+Down reaches the KeyDown handler that opens the item; under Mono the form would take
    /// an arrow key with Alt to move the focus.
    /// </summary>
    public override bool IsInputKey(Keys keyData)
    {
      return keyData == (Keys.Alt | Keys.Down) || base.IsInputKey(keyData);
    }

    public override void OnKeyDown2(KeyEventArgs e)
    {
      // Component handlers see the key first; setting Handled stops the item from opening.
      this.GetComponent().RaiseKeyDown(e);
      if (e.Handled)
        return;
      this.HandleOpenKey(e);
    }

    public override void OnKeyUp2(KeyEventArgs e)
    {
      // Handled stops navigation handling, which does nothing in this class.
      this.GetComponent().RaiseKeyUp(e);
      if (e.Handled)
        return;
      this.HandleNavigationKey(e);
    }

    public override void OnKeyPress2(KeyPressEventArgs e)
    {
      this.GetComponent().RaiseKeyPress(e);
    }

    internal MenuItemsPanel GetDropDownElement()
    {
      return (MenuItemsPanel) this.GetContent();
    }

    internal InputPanelNavigator GetSubmenu()
    {
      return (InputPanelNavigator) this.GetPopup();
    }

    internal virtual void SetDropDownOpen(bool open)
    {
      // The open state is shown only as panel hover; subclasses can override it.
      this.GetPanel().SetHovered(open);
    }

    protected virtual void HandleOpenKey(KeyEventArgs e)
    {
      // Opening keys are Return, Space and F4 with no modifiers, or Down with exactly Alt.
      // Alt+Down passes because KeyCode is Down and Modifiers is Alt; Shift+Space fails because
      // KeyData includes Shift.
      if (e.KeyData != Keys.Return && e.KeyData != Keys.Space && (e.KeyData != Keys.F4 && (e.KeyCode != Keys.Down || e.Modifiers != Keys.Alt)))
        return;
      // When the panel is the MenuItemArranger from CreatePanel, this click also selects the first
      // submenu entry.
      this.GetPanel().PerformClick();
      e.Handled = true;
    }

    protected virtual void HandleNavigationKey(KeyEventArgs e)
    {
    }

    internal override bool MatchMnemonic(char charCode)
    {
      // Items hidden or disabled anywhere up the tree never match; otherwise the standard
      // IsMnemonic test runs on the text, so 'f' matches "&File".
      if (this.IsVisibleInTree() && this.IsEnabledInTree())
        return System.Windows.Forms.Control.IsMnemonic(charCode, this.GetText());
      return false;
    }

    internal override bool ProcessMnemonic(char charCode)
    {
      // The mnemonic is always reported as processed after clicking the panel.
      this.GetPanel().PerformClick();
      return true;
    }
  }
}
