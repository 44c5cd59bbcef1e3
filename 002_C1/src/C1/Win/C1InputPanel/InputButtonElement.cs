/*
 * Builds and drives the visual tree of an input-panel button: a DropDownElement container holding
 * an image cell, with a StyleApplier inside, and a text cell. ApplyStyle picks a layout on each
 * call: inside a menu, DockImage re-parents the cells into a DockPanel once and the menu flag is
 * set, while outside a menu RestoreDefaultLayout puts them back. The checked and pressed states
 * are kept by the container, and UpdateAppearance raises the owner's PressedChanged whenever the
 * pressed state moves away from the last value reported. Keyboard, mnemonic and code clicks all
 * end in the container's PerformClick or in Close, which can pass a DialogResult to the form and
 * then raises the owner's Click. The image setters only store values and reset the style cache;
 * the image is resolved during ApplyStyle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
    internal class InputButtonElement : InputElement, IImageLayoutProvider
    {
        internal InputButtonElement(InputButton owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Creates the fields that most members dereference, so it must run before ApplyStyle,
        /// layout or input handling. The image cell holds the StyleApplier and the text cell the
        /// text renderer, both inside the container.
        /// </summary>
        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.SetTabStop(true);

            this._btnView = new DropDownElement(this);
            this._leftPanel = new HorizontalStack();
            this._imagePanel = new StyleApplier(this);
            this._textPanel = new HorizontalStack();
            this._textBox = new EllipsizedTextRenderer(this);
            this._textBox.Text = string.Empty;

            _btnView.Children().Add(_leftPanel);
            _btnView.Children().Add(_textPanel);
            _leftPanel.Children().Add(_imagePanel);
            _textPanel.Children().Add(_textBox);

            this.Children().Add(_btnView);
        }

        /// <summary>
        /// Swaps the container's children for a new DockPanel: image cell on the left, a new empty
        /// spacer on the right, text filling the middle. It does not set the menu flag itself;
        /// ApplyStyle does that right after, so it runs only once per entry into menu layout.
        /// </summary>
        private void DockImage()
        {
            this._dockPnl = new DockPanel();
            this._imageRightPanel = new HorizontalStack();
            this._btnView.Children().Clear();
            this._btnView.Children().Add(_dockPnl);
            this._dockPnl.AddDocked(this._leftPanel, DockStyle.Left);
            this._dockPnl.AddDocked(this._imageRightPanel, DockStyle.Right);
            this._dockPnl.AddDocked(this._textPanel, DockStyle.Fill);
            _btnView.SetPressed(false);
            SetFocusable(false);
        }

        /// <summary>
        /// Undoes DockImage when the button is no longer in a menu: the image and text cells go
        /// back into the container, and the element can take the focus again.
        /// </summary>
        private void RestoreDefaultLayout()
        {
            if (IsMenuLayout())
            {
                // The guard keeps this a no-op outside menu layout, where _dockPnl may still be
                // null; the dock panel is emptied first so the cells are detached before they go
                // back into the container.
                this._dockPnl.Children().Clear();
                this._btnView.Children().Clear();
                this._btnView.Children().Add(_leftPanel);
                this._btnView.Children().Add(_textPanel);
                this._leftPanel.SetSize(new Size(-1, -1));
                SetFocusable(true);
                SetMenuLayout(false);
            }
        }

        /// <summary>
        /// True once DockImage has given the button the layout of a menu item.
        /// </summary>
        internal bool IsMenuLayout()
        {
            return _menuLayout;
        }

        internal void SetMenuLayout(bool value)
        {
            _menuLayout = value;
        }

        /// <summary>
        /// True in menu layout, where the image cell rather than the container shows the pressed
        /// look.
        /// </summary>
        internal bool IsPreview
        {
            get { return IsMenuLayout(); }
        }

        Size IImageLayoutProvider.ImageSize()
        {
            // In menu layout the image is always laid out unsized, centered and scaled, whatever
            // the user settings; otherwise those settings apply.
            return !IsMenuLayout() ? GetSize() : InputUtil.NotSetSize;
        }

        InputImageAlignment IImageLayoutProvider.ImageAlignment()
        {
            return !IsMenuLayout() ? GetAlignment() : InputImageAlignment.MiddleCenter;
        }

        InputImageScaling IImageLayoutProvider.ImageScaling()
        {
            return !IsMenuLayout() ? GetScaling() : InputImageScaling.Scale;
        }

        /// <summary>
        /// Returns the element's owner, which must be InputButton.
        /// </summary>
        internal InputButton Owner
        {
            // The cast throws if InputOwner is not an InputButton.
            get { return (InputButton)this.InputOwner; }
        }

        /// <summary>
        /// Container part of the button.
        /// </summary>
        internal DropDownElement GetContainer()
        {
            return _btnView;
        }

        /// <summary>
        /// Image part of the button.
        /// </summary>
        internal HorizontalStack GetImageCell()
        {
            return _leftPanel;
        }

        internal string GetText()
        {
            return _textBox.Text;
        }

        internal void SetText(string value)
        {
            _textBox.Text = value;
        }

        internal Image GetImage()
        {
            return _imagePanel.GetImage();
        }

        internal void SetImage(Image value)
        {
            this._imagePanel.SetImage(value);
        }

        internal Image GetDisplayImage()
        {
            return _image;
        }

        internal void SetDisplayImage(Image value)
        {
            // Assigning the same instance again does nothing; a different instance resets the
            // style cache so the next ApplyStyle resolves it.
            if (!object.ReferenceEquals(_image, value))
            {
                _image = value;
                ResetStyleCache();
            }
        }

        internal int GetIndex()
        {
            return _imageIndex;
        }

        internal void SetIndex(int value)
        {
            // Index and key exclude each other: a non-negative index clears the key, while a
            // negative index leaves the key alone. Example: SetIndex(3) then SetTextField("k")
            // leaves index -1 and key "k".
            if (value != _imageIndex)
            {
                if (value >= 0)
                    _imageKey = string.Empty;

                _imageIndex = value;
                ResetStyleCache();
            }
        }

        internal string GetTextField()
        {
            return _imageKey;
        }

        internal void SetTextField(string value)
        {
            if (value != _imageKey)
            {
                // value must not be null, since its Length is read; an empty key leaves the index
                // as it is.
                if (value.Length > 0)
                    _imageIndex = -1;

                _imageKey = value;
                ResetStyleCache();
            }
        }

        internal Size GetSize()
        {
            return _imageSize;
        }

        internal void SetSize(Size value)
        {
            // Compares width and height so an equal size does not reset the style cache.
            if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
            {
                _imageSize = value;
                ResetStyleCache();
            }
        }

        internal InputImageAlignment GetAlignment()
        {
            return _imageAlign;
        }

        internal void SetAlignment(InputImageAlignment value)
        {
            if (_imageAlign != value)
            {
                _imageAlign = value;
                ResetStyleCache();
            }
        }

        internal InputImageScaling GetScaling()
        {
            return _imageScale;
        }

        internal void SetScaling(InputImageScaling value)
        {
            if (_imageScale != value)
            {
                _imageScale = value;
                ResetStyleCache();
            }
        }

        /// <summary>
        /// The checked and enabled-state flags are stored on the container as IsOpen and
        /// IsPendingOpen.
        /// </summary>
        internal bool IsChecked()
        {
            return _btnView.IsOpen;
        }

        internal void SetChecked(bool value)
        {
            _btnView.IsOpen = value;
        }

        internal bool IsEnabledState()
        {
            return _btnView.IsPendingOpen;
        }

        internal void SetEnabledState(bool value)
        {
            _btnView.IsPendingOpen = value;
        }

        /// <summary>
        /// Returns the container height, or -1 when that height is automatic.
        /// </summary>
        internal override int GetElementHeight()
        {
            return !_btnView.IsHeightAuto
                ? _btnView.Height
                : -1;
        }

        internal override void SetElementHeight(int value)
        {
            _btnView.SetHeight(value);
        }

        /// <summary>
        /// Returns the container width, or -1 when that width is automatic.
        /// </summary>
        internal override int GetElementWidth()
        {
            return !_btnView.IsWidthAuto
                ? _btnView.Width
                : -1;
        }

        internal override void SetElementWidth(int value)
        {
            _btnView.SetWidth(value);
        }

        internal override Element2 GetElement()
        {
            return _btnView;
        }

        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            // The image is resolved from the display image, index and key before styling, so the
            // menu branch below scales the resolved image.
            this.SetImage(this.ResolveImage(GetDisplayImage(), GetIndex(), GetTextField()));

            InputStyle parentStyle = InputOwner.Style;
            this.SetStyle(parentStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.OuterElement)));

            if (this.IsInMenu())
            {
                if (!this.IsMenuLayout())
                {
                    this.DockImage();
                    this.SetMenuLayout(true);
                }
                _btnView.SetStyle(theme.GetMenuStyle(MenuStyles.ItemInner));
                _dockPnl.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));

                TextStyle imageCellStyle = theme.GetMenuStyle(MenuStyles.ItemImageCell);
                if (this.IsChecked())
                {
                    // A checked button in a menu uses the toggle image-cell style, with or without
                    // an image.
                    imageCellStyle = (GetImage() != null) ?
                        theme.GetMenuStyle(MenuStyles.ToggleButtonImageCell) :
                        theme.GetMenuStyle(MenuStyles.ToggleButtonNoImageCell);
                }

                // The image cell takes the size of its style's image; the right spacer's width
                // comes from the arrow cell's left inner margin.
                _leftPanel.SetSize(imageCellStyle.Image.Size);
                _leftPanel.SetStyle(imageCellStyle);
                _textPanel.SetStyle(theme.GetMenuStyle(MenuStyles.ItemTextCell));
                _textBox.SetStyle(parentStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.InnerText)));
                _imageRightPanel.SetSize(new Size(theme.GetMenuStyle(MenuStyles.ItemArrowCell).InnerMargin.Left, 24));

                this.SetImage(InputUtil.ScaleImageTo16x16(GetImage()));
            }
            else
            {
                RestoreDefaultLayout();
                _btnView.SetStyle(theme.GetCoreStyle(CoreStyles.ButtonInner));
                _leftPanel.SetStyle(theme.GetCoreStyle(CoreStyles.ButtonImageCell));
                _textPanel.SetStyle(theme.GetCoreStyle(CoreStyles.ButtonTextCell));
                _textBox.SetStyle(
                    parentStyle.CreateElement(theme, this, false));
            }
            // Applied last, once the image and every style have been set.
            _imagePanel.Apply(theme);
        }

        internal override void DrawFocusRectangle(Graphics g, C1InputPanel panel)
        {
            if (!IsMenuLayout())
            {
                // The focus rectangle is drawn 2 pixels inside the container's paint rectangle,
                // and not at all in menu layout.
                Rectangle r = panel.GetAbsPaintRectangle(_btnView);
                r.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, r, Color.Black, Color.White);
            }
        }

        internal override void UpdateLayout()
        {
            // In menu layout the element's hover follows the container's.
            if (IsMenuLayout())
                this.SetHovered(_btnView.IsHovered());
        }

        protected override void OnStateChanged(Element2.ElementState state)
        {
            // A hover change is copied to the image cell only in menu layout and not while the
            // owner is initializing.
            if (IsMenuLayout() && !InputOwner.Initializing &&
                (IsHovered() ^ ((state & Element2.ElementState.Hovered) == Element2.ElementState.Hovered)))
                this._leftPanel.SetStateFlag(Element2.ElementState.Hovered, IsHovered(), false);
        }

        /// <summary>
        /// Raises the component's PressedChanged when Pressed differs from the value last reported.
        /// </summary>
        internal override void UpdateAppearance()
        {
            base.UpdateAppearance();
            // _pressed holds the last reported value. Example: IsEnabledState() true and _pressed
            // false sets _pressed and raises the event once; later calls raise nothing until the
            // state changes again.
            if (IsEnabledState() != _pressed)
            {
                _pressed = IsEnabledState();
                Owner.RaisePressedChanged();
            }
        }

        internal override void Close()
        {
            InputButton owner = Owner;
            // The owner's DialogResult goes to the form only outside menu layout, when it is not
            // None and the button sits in a panel on a form; Click is raised in every case, after
            // base.Close.
            if (!IsMenuLayout() && owner.DialogResult != DialogResult.None && owner.InputPanel != null)
            {
                Form form = owner.InputPanel.FindForm();
                if (form != null)
                    form.DialogResult = owner.DialogResult;
            }

            base.Close();

            owner.RaiseClick(true);
        }

        /// <summary>
        /// Clicks the button from code as a user does: a CheckOnClick button toggles Pressed, then
        /// the click is raised.
        /// </summary>
        internal void FireClick()
        {
            // The toggle happens only while IsChecked() is true.
            if (IsChecked())
                SetEnabledState(!IsEnabledState());
            Close();
        }

        public override void OnEnter(EventArgs e)
        {
            // Outside menu layout, focus shows as hover on the container, and losing focus clears
            // both hover and, unless checked, the pressed look.
            if (!IsMenuLayout())
            {
                _btnView.SetHovered(true);
            }

            base.OnEnter(e);
            InputOwner.RaiseGotFocus();
        }

        public override void OnLeave(EventArgs e)
        {
            if (!IsMenuLayout())
            {
                _btnView.SetHovered(false);
                if (!IsChecked())
                    _btnView.SetPressed(false);
            }

            InputOwner.RaiseLostFocus();
        }

        public override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Return:
                    return true;

                // Escape is claimed only while the container is pressed outside menu layout, so
                // OnKeyUp can cancel the press.
                case Keys.Escape:
                case Keys.Escape | Keys.Shift:
                    if (!IsMenuLayout() && _btnView.IsPressed())
                        return true;
                    break;
            }
            return base.IsInputKey(keyData);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // The owner's KeyDown handlers run first, and a handled event stops all further
            // processing.
            InputOwner.RaiseKeyDown(e);
            if (e.Handled)
                return;

            if (e.KeyData == Keys.Return)
            {
                _btnView.PerformClick();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Space &&
                (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift))
            {
                if (IsMenuLayout())
                {
                    _btnView.PerformClick();
                } 
                else
                {
                    _btnView.SetPressed(true);
                }
                e.Handled = true;
            }
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            InputOwner.RaiseKeyUp(e);
            if (e.Handled)
                return;

            // While pressed outside menu layout, releasing Space clicks and releasing Escape drops
            // the press without a click.
            if (!IsMenuLayout() && _btnView.IsPressed() &&
                (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift))
            {
                if (e.KeyCode == Keys.Space)
                {
                    _btnView.PerformClick();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    _btnView.SetPressed(false);
                    e.Handled = true;
                }
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            InputOwner.RaiseKeyPress(e);
        }

        internal override bool MatchMnemonic(char ch)
        {
            // Mnemonics match only when the element is visible and enabled in the tree;
            // ProcessMnemonic then focuses and clicks, and always reports the key as used.
            return IsVisibleInTree && IsEnabledInTree && Control.IsMnemonic(
                ch, GetText());
        }
        
        internal override bool ProcessMnemonic(char charCode)
        {
            SetFocus(true);
            _btnView.PerformClick();
            return true;
        }

        private DropDownElement _btnView;
        /// <summary>
        /// _dockPnl and _imageRightPanel are created by DockImage and stay null until the first
        /// menu layout.
        /// </summary>
        private DockPanel _dockPnl;
        private HorizontalStack _leftPanel;
        private StyleApplier _imagePanel;
        private HorizontalStack _imageRightPanel;
        private HorizontalStack _textPanel;
        private TextRun _textBox;

        private Image _image;
        /// <summary>
        /// Default image settings: no size, centered, scaled, no index and no key.
        /// </summary>
        private Size _imageSize = InputUtil.NotSetSize;
        private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
        private InputImageScaling _imageScale = InputImageScaling.Scale;
        private int _imageIndex = -1;
        private string _imageKey = string.Empty;
        /// <summary>
        /// Set by ApplyStyle after DockImage and cleared by RestoreDefaultLayout.
        /// </summary>
        private bool _menuLayout;
        /// <summary>
        /// Last pressed state reported through PressedChanged.
        /// </summary>
        private bool _pressed;
    }
}
