using Brushes.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
  /// <summary>
  /// Menu item made of a dock panel with an image cell on the left, an arrow cell on the right and
  /// text in the middle. The image comes from a custom image, an index or a key.
  /// </summary>
  internal class InputMenuElement : DropDownHost, IImageLayoutProvider
  {
    private Size imageSize = InputUtil.NotSetSize;
    private InputImageAlignment imageAlignment = InputImageAlignment.MiddleCenter;
    private InputImageScaling imageScaling = InputImageScaling.Scale;
    private Image customImage;
    private int imageIndex = -1;
    private string imageKey = string.Empty;
    protected DockPanel dockPanel;
    protected HorizontalStack imageCell;
    protected StyleApplier imageElement;
    protected HorizontalStack textCell;
    protected TextRun textElement;
    protected HorizontalStack arrowCell;
    protected HorizontalStack arrowElement;

    internal InputMenuElement(InputMenu A_0)
      : base(A_0)
    {
    }

    protected override void CreateChildElements()
    {
      base.CreateChildElements();
      this.AutoEllipsis = true;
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

    internal void SetText(string A_0)
    {
      this.textElement.Text(A_0);
      // A_0 must not be null. The text cell is shown only for non-empty text.
      if (!this.IsMenuLayout())
        this.textCell.SetVisible(A_0.Length > 0);
      this.RequestLayout();
    }

    internal Image GetImage()
    {
      return this.imageElement.GetImage();
    }

    internal void SetImage(Image A_0)
    {
      // A null image hides the image cell.
      if (this.imageElement.GetImage() == A_0)
        return;
      this.imageElement.SetImage(A_0);
      if (!this.IsMenuLayout())
        this.imageCell.SetVisible(A_0 != null);
      this.RequestLayout();
    }

    internal Image GetCustomImage()
    {
      return this.customImage;
    }

    internal void SetCustomImage(Image A_0)
    {
      if (object.ReferenceEquals((object) this.customImage, (object) A_0))
        return;
      this.customImage = A_0;
      this.ResetStyleCache();
    }

    internal int GetImageIndex()
    {
      return this.imageIndex;
    }

    internal void SetImageIndex(int A_0)
    {
      if (A_0 == this.imageIndex)
        return;
      // Index and key exclude each other. A non-negative index clears the key, while a negative
      // index leaves it as it is.
      if (A_0 >= 0)
        this.imageKey = string.Empty;
      this.imageIndex = A_0;
      this.ResetStyleCache();
    }

    internal string GetImageKey()
    {
      return this.imageKey;
    }

    internal void SetImageKey(string A_0)
    {
      if (!(A_0 != this.imageKey))
        return;
      // A_0 must not be null. A non-empty key resets the index to -1, and an empty key leaves it
      // unchanged.
      if (A_0.Length > 0)
        this.imageIndex = -1;
      this.imageKey = A_0;
      this.ResetStyleCache();
    }

    internal Size GetImageSize()
    {
      return this.imageSize;
    }

    internal void SetImageSize(Size A_0)
    {
      if (this.imageSize.Width == A_0.Width && this.imageSize.Height == A_0.Height)
        return;
      this.imageSize = A_0;
      this.ResetStyleCache();
    }

    internal InputImageAlignment GetImageAlignment()
    {
      return this.imageAlignment;
    }

    internal void SetImageAlignment(InputImageAlignment A_0)
    {
      if (this.imageAlignment == A_0)
        return;
      this.imageAlignment = A_0;
      this.ResetStyleCache();
    }

    internal InputImageScaling GetImageScaling()
    {
      return this.imageScaling;
    }

    internal void SetImageScaling(InputImageScaling A_0)
    {
      if (this.imageScaling == A_0)
        return;
      this.imageScaling = A_0;
      this.ResetStyleCache();
    }

    // The settings as the component reads and sets them.
    internal string Text
    {
      get { return this.GetText(); }
      set { this.SetText(value); }
    }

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
      return (InputMenu) this.GetComponent();
    }

    internal override bool CanClose()
    {
      return this.IsMenuLayout();
    }

    internal override InputPanelButtonState CreatePanel()
    {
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

    internal override void ApplyStyle(VisualStyleTheme A_0)
    {
      // The image is resolved before styling so that the branch below can rescale it.
      this.SetImage(this.ResolveImage(this.GetCustomImage(), this.GetImageIndex(), this.GetImageKey()));
      InputStyle style = this.GetComponent().Style;
      this.SetStyle(style.ReadStyleFrom(A_0.GetCoreStyle(CoreStyles.OuterElement)));
      if (this.IsInMenu())
      {
        this.OnPopupHidden();
        this.GetPanel().SetStyle(A_0.GetMenuStyle(MenuStyles.ItemInner));
        this.dockPanel.SetStyle(A_0.GetCoreStyle(CoreStyles.OuterElement));
        this.imageCell.SetStyle(A_0.GetMenuStyle(MenuStyles.ItemImageCell));
        // Fixed 25x24 cell. The image is scaled to 16x16 once the styles are set.
        this.imageCell.SetSize(new Size(25, 24));
        this.textCell.SetStyle(A_0.GetMenuStyle(MenuStyles.ItemTextCell));
        this.textElement.SetStyle(style.ReadStyleFrom(A_0.GetCoreStyle(CoreStyles.InnerText)));
        this.arrowCell.SetStyle(A_0.GetMenuStyle(MenuStyles.ItemArrowCell));
        TextStyle textStyle = A_0.GetMenuStyle(MenuStyles.ArrowElement);
        this.arrowElement.SetStyle(textStyle);
        // The arrow element takes the size of the arrow image.
        this.arrowElement.SetSize(textStyle.Image().Size);
        this.SetImage(InputUtil.ScaleImageTo16x16(this.GetImage()));
      }
      else
      {
        this.ApplyDefaultMargin();
        TextStyle textStyle = A_0.GetMenuStyle(MenuStyles.DropDownElement);
        this.GetPanel().SetStyle(textStyle);
        this.dockPanel.SetStyle(A_0.GetMenuStyle(MenuStyles.DockPanel));
        this.imageCell.SetStyle(A_0.GetMenuStyle(MenuStyles.ImageCell));
        this.textCell.SetStyle(A_0.GetMenuStyle(MenuStyles.TextCell));
        this.textElement.SetStyle(style.CreateElement(A_0, (InputElement) this, false));
        this.arrowCell.SetStyle(A_0.GetComboBoxStyle(ComboBoxStyles.DropDownCell));
        // The drop-down arrow cell is a fixed 16 px wide.
        this.arrowCell.SetWidth(16);
        textStyle = A_0.GetMenuStyle(MenuStyles.DropDownArrow);
        this.arrowElement.SetStyle(textStyle);
        this.arrowElement.SetSize(textStyle.Image().Size);
      }
      this.imageElement.Apply(A_0);
    }

    internal override void UpdateLayout()
    {
      if (!this.IsMenuLayout())
        return;
      this.SetHovered(this.GetPanel().IsHovered());
    }

    protected override void OnStateChanged(Element2.ElementState A_0)
    {
      if (this.IsMenuLayout() && !this.GetComponent().Initializing && this.IsHovered() ^ (A_0 & Element2.ElementState.Hovered) == Element2.ElementState.Hovered)
        this.imageCell.SetStateFlag(Element2.ElementState.Hovered, this.IsHovered(), false);
    }

    internal override void DrawFocusRectangle(Graphics A_0, C1InputPanel A_1)
    {
      if (this.IsMenuLayout())
        return;
      Rectangle focusBounds = A_1.GetElementBounds(this.dockPanel);
      Rectangle rectangle = A_1.GetElementBounds(this.textCell);
      // Spans from the dock panel's left to 3 px past the text cell, then shrinks by 2 px per
      // side. For example, dock X 0 and text X 25, W 60 give width 88, which becomes 84 at X 2.
      focusBounds.Width = rectangle.X - focusBounds.X + rectangle.Width + 3;
      focusBounds.Inflate(-2, -2);
      ControlPaint.DrawFocusRectangle(A_0, focusBounds, Color.Black, Color.White);
    }

    public override void OnGotFocus2(EventArgs A_0)
    {
      this.SetDropDownOpen(true);
      base.OnGotFocus2(A_0);
      // While the popup is suspended, no focus events are raised to the component.
      if (this.GetPopup() != null && this.GetPopup().GetSuspended())
        return;
      this.GetComponent().RaiseGotFocus();
    }

    public override void OnLostFocus(EventArgs A_0)
    {
      this.SetDropDownOpen(false);
      if (this.GetPopup() != null && this.GetPopup().GetSuspended())
        return;
      this.GetComponent().RaiseLostFocus();
    }

    public override bool OnPreviewKey(Keys A_0)
    {
      // Return is claimed so that the KeyDown handler can open the item.
      if (A_0 == Keys.Return)
        return true;
      return base.OnPreviewKey(A_0);
    }

    /// <summary>
    /// Alt+Down reaches the KeyDown handler that opens the item; under Mono the form would take
    /// an arrow key with Alt to move the focus.
    /// </summary>
    public override bool IsInputKey(Keys keyData)
    {
      return keyData == (Keys.Alt | Keys.Down) || base.IsInputKey(keyData);
    }

    public override void OnKeyDown2(KeyEventArgs A_0)
    {
      this.GetComponent().RaiseKeyDown(A_0);
      if (A_0.Handled)
        return;
      this.HandleOpenKey(A_0);
    }

    public override void OnKeyUp2(KeyEventArgs A_0)
    {
      this.GetComponent().RaiseKeyUp(A_0);
      if (A_0.Handled)
        return;
      this.HandleNavigationKey(A_0);
    }

    public override void OnKeyPress2(KeyPressEventArgs A_0)
    {
      this.GetComponent().RaiseKeyPress(A_0);
    }

    internal MenuItemsPanel GetDropDownElement()
    {
      return (MenuItemsPanel) this.GetContent();
    }

    internal InputPanelNavigator GetSubmenu()
    {
      return (InputPanelNavigator) this.GetPopup();
    }

    internal virtual void SetDropDownOpen(bool A_0)
    {
      this.GetPanel().SetHovered(A_0);
    }

    protected virtual void HandleOpenKey(KeyEventArgs A_0)
    {
      // Only exact Return, Space, F4 or Alt+Down open the item, so Shift+Return does nothing here.
      if (A_0.KeyData != Keys.Return && A_0.KeyData != Keys.Space && (A_0.KeyData != Keys.F4 && (A_0.KeyCode != Keys.Down || A_0.Modifiers != Keys.Alt)))
        return;
      this.GetPanel().PerformClick();
      A_0.Handled = true;
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    protected virtual void HandleNavigationKey(KeyEventArgs A_0)
    {
    }

    internal override bool MatchMnemonic(char A_0)
    {
      // Matches only when visible and enabled in the tree, using the &-prefixed character in the
      // text.
      if (this.IsVisibleInTree() && this.IsEnabledInTree())
        return System.Windows.Forms.Control.IsMnemonic(A_0, this.GetText());
      return false;
    }

    internal override bool ProcessMnemonic(char A_0)
    {
      // Always reports the mnemonic as handled.
      this.GetPanel().PerformClick();
      return true;
    }
  }
}
