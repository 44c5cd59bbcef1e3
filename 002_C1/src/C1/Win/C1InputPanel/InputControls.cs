/*
 * Builds the element trees behind several input panel items: an option row inside a combo box
 * drop-down, the scrollable host of the whole panel, a progress bar, a radio button with its state
 * image, and a separator. Each item element builds its children in CreateChildElements and later
 * takes theme styles in ApplyStyle. PanelElement.ApplyLayout resolves the current theme, styles
 * the panel and both scroll bars, then calls ApplyStyle on the element of each item in the panel.
 * Radio buttons select themselves on focus and click the next usable button of their group on Up
 * and Down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Common = Brushes.Framework;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
    #region InputOption

    /// <summary>
    /// Option row of a combo box drop-down. Its tree is ButtonBehavior &gt; HorizontalStack &gt;
    /// TextRun; the row itself is not focusable, and its hover state comes from the ButtonBehavior.
    /// </summary>
    internal class InputOptionElement : InputElement
    {
        /// <summary>
        /// Hover and pressed states of the row live here; its style also supplies the normal and
        /// TopStyle brushes used for the text color.
        /// </summary>
        private ButtonBehavior _innerPanel;
        private Common.HorizontalStack _space;
        private Common.TextRun _text;

        /// <summary>
        /// Children are built later, in the CreateChildElements override, not in this constructor.
        /// </summary>
        internal InputOptionElement(InputOption option)
            : base(option)
        {
        }

        /// <summary>
        /// Nesting order matters: _innerPanel holds _space, which holds _text, and ApplyStyle gives
        /// each level its own combo box style.
        /// </summary>
        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            // The row is kept out of focus handling.
            this.SetFocusable(false);

            _innerPanel = new ButtonBehavior(this);
            _space = new Common.HorizontalStack();

            _text = new Common.TextRun();
            _text.Text(string.Empty);

            _innerPanel.Children().Add(_space);
            _space.Children().Add(_text);
            Children().Add(_innerPanel);
        }

        internal string Text()
        {
            return _text.Text();
        }

        internal void Text(string value)
        {
            _text.Text(value);
        }

        /// <summary>
        /// Returns null when the owning component is not an InputComboBox, so callers that can be
        /// used outside a combo box must check for null.
        /// </summary>
        internal InputComboBoxElement ComboBox()
        {
            InputComboBox inputComboBox = GetComponent().Owner as InputComboBox;
            if (inputComboBox == null)
                return null;
            return inputComboBox.XInputComboBox;
        }

        /// <summary>
        /// The outer and text styles pass through the component's InputStyle.ReadStyleFrom, so
        /// item-level settings apply to them; the inner panel and the text cell take the theme
        /// styles unchanged.
        /// </summary>
        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            InputStyle style = GetComponent().Style;
            SetStyle(style.ReadStyleFrom(theme.GetComboBoxStyle(ComboBoxStyles.OptionOuter)));
            _innerPanel.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.OptionElement));
            _space.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.OptionTextCell));
            _text.SetStyle(style.ReadStyleFrom(theme.GetComboBoxStyle(ComboBoxStyles.OptionText)));
            // The text brush depends on the just-assigned inner panel style, so it is recomputed
            // after the styles are set.
            UpdateTextColor();
        }

        internal override void UpdateLayout()
        {
            base.UpdateLayout();

            // Rerun after layout so the text brush follows the current hover state.
            UpdateTextColor();
        }

        /// <summary>
        /// In a read-only combo box the base Close is skipped, but the option still raises its
        /// click.
        /// </summary>
        internal override void Close()
        {
            if (!ComboBox().IsReadOnly())
            {
                base.Close();
            }

            Option().RaiseClick(true);
        }

        private InputOption Option()
        {
            return (InputOption)GetComponent();
        }

        // The combo box's drop-down list popup, or null.
        private PopupState Overlay()
        {
            InputComboBoxElement comboBox = ComboBox();
            return comboBox == null ? null : comboBox.GetPopup();
        }

        /// <summary>
        /// Sets the hover look of the row while the popup is frozen; the popup's earlier frozen
        /// flag is saved first and put back afterwards, so an outer freeze is not lifted by this
        /// call. With fire true only hover is turned on; with false both pressed and hover are
        /// cleared.
        /// </summary>
        internal void SetExpanded(bool fire)
        {
            bool oldReadOnly = false;
            if (Overlay() != null)
            {
                oldReadOnly = Overlay().GetFrozen();
                Overlay().SetFrozen(true);
            }

            if (fire)
            {
                _innerPanel.SetHovered(true);
            }
            else
            {
                _innerPanel.SetPressed(false);
                _innerPanel.SetHovered(false);
            }

            if (Overlay() != null)
                Overlay().SetFrozen(oldReadOnly);
        }

        /// <summary>
        /// Swaps the text brush only when the inner panel style has a TopStyle whose ForeBrush
        /// differs from its own: a hovered row uses the TopStyle brush, any other row the normal
        /// brush. If the two brushes are the same, the text brush is left alone.
        /// </summary>
        private void UpdateTextColor()
        {
            Common.TextStyle r = _innerPanel.Style();
            if (r != null)
            {
                if (r.TopStyle() != null)
                {
                    if (r.ForeBrush() != r.TopStyle().ForeBrush())
                        _text.Style().ForeBrush(IsHovered() ? r.TopStyle().ForeBrush() : r.ForeBrush());
                }
            }
        }
    }
    #endregion

    #region InputPanel

    /// <summary>
    /// Scrollable host of the whole input panel. It keeps the panel-level appearance settings,
    /// turns them into styles in ApplyLayout, and shows item elements through its
    /// PanelLayoutRenderer content.
    /// </summary>
    internal class PanelElement : Common.ScrollView, Common.INamedElement
    {
        private C1InputPanel _inputPanel;
        /// <summary>
        /// Theme used to load _style; changing it through Theme(VisualStyle) drops the cached
        /// _style.
        /// </summary>
        private VisualStyle _visualStyle = VisualStyle.System;
        /// <summary>
        /// Lazily loaded theme; null means Style() must load it again from _visualStyle.
        /// </summary>
        private VisualStyleTheme _style;
        private PanelLayoutRenderer _innerPanel;
        /// <summary>
        /// The four image items sit inside the scroll bar buttons to draw the arrows; OnRender
        /// resizes them to the buttons and ApplyLayout gives them the arrow styles.
        /// </summary>
        private Common.ImageItem _verticalButtonPreviousButton;
        private Common.ImageItem _verticalButtonNextButton;
        private Common.ImageItem _horizontalButtonPreviousButton;
        private Common.ImageItem _horizontalButtonNextButton;
        private Color _borderColor = Color.Empty;
        private Color _backColor = Color.Empty;
        private Image _backgroundImage;
        private ImageLayout _backgroundImageLayout = ImageLayout.Tile;
        /// <summary>
        /// When above zero, ApplyLayout turns this into a uniform border thickness and sets the
        /// style's BackColor to _borderShadowColor; at zero no border is set.
        /// </summary>
        private int _cornerRadius = 0;
        private Color _borderShadowColor = VisualStyleTheme.GrayBorderColor;
        private string _name = string.Empty;
        internal PanelElement(C1InputPanel inputPanel)
        {
            _inputPanel = inputPanel;
            _visualStyle = VisualStyle.System;
            _backgroundImageLayout = ImageLayout.Tile;
            _borderColor = Color.Empty;
            _backColor = Color.Empty;
            _borderShadowColor = VisualStyleTheme.GrayBorderColor;
            this.SetHitTestable(true);
            SetScrollBars(ScrollBars.Both);

            // Arrow images for the vertical bar go into its previous and next buttons as children.
            _verticalButtonPreviousButton = new Common.ImageItem();
            _verticalButtonNextButton = new Common.ImageItem();

            Common.ScrollBarItem scrollBar = GetVerticalBar();
            scrollBar.PreviousButton().Children().Add(_verticalButtonPreviousButton);
            scrollBar.NextButton().Children().Add(_verticalButtonNextButton);

            // Hover changes on the bar swap between hot and normal images through this handler.
            scrollBar.AddDisplayStateChanged(new EventHandler(_verticalScrollBar_DisplayStateChanged));

            _horizontalButtonPreviousButton = new Common.ImageItem();
            _horizontalButtonNextButton = new Common.ImageItem();

            scrollBar = GetHorizontalBar();
            scrollBar.PreviousButton().Children().Add(_horizontalButtonPreviousButton);
            scrollBar.NextButton().Children().Add(_horizontalButtonNextButton);

            scrollBar.AddDisplayStateChanged(new EventHandler(_horizontalScrollBar_DisplayStateChanged));

            // The renderer becomes the scrolled content, so items are laid out inside the scroll
            // view.
            _innerPanel = new PanelLayoutRenderer(this);
            SetContentItem(_innerPanel);
            // The wheel scrolls the panel anywhere in its view, also beside or below the items.
            GetContent().SetHitTestable(true);
        }

        string Common.INamedElement.Name()
        {
            return this._name;
        }

        internal string Name()
        {
            return this._name;
        }

        /// <summary>
        /// Sets the name returned by both Name methods; null is stored as an empty string.
        /// </summary>
        internal void Text(string value)
        {
            if (value == null)
                value = string.Empty;
            this._name = value;
        }

        /// <summary>
        /// Loads the theme for _visualStyle on first use and keeps it until Theme(VisualStyle)
        /// clears it.
        /// </summary>
        internal new VisualStyleTheme Style()
        {
            if (_style == null)
            {
                _style = VisualStyleTheme.GetTheme(_visualStyle);
            }
            return _style;
        }

        internal VisualStyle Theme()
        {
            return _visualStyle;
        }

        /// <summary>
        /// Only a real change clears the cached theme and asks the owning panel to refresh its
        /// layout; setting the same value does nothing.
        /// </summary>
        internal void Theme(VisualStyle value)
        {
            if (_visualStyle != value)
            {
                _visualStyle = value;
                _style = null;
                _inputPanel.RefreshLayout();
            }
        }

        internal Image BackImage()
        {
            return _backgroundImage;
        }

        /// <summary>
        /// These setters store the new value, refresh the owning panel's layout and, for some of
        /// them, raise a panel change event, all only when the value differs from the stored one.
        /// </summary>
        internal void BackImage(Image value)
        {
            if (_backgroundImage != value)
            {
                _backgroundImage = value;
                _inputPanel.RefreshLayout();
                _inputPanel.RaiseBackgroundImageChanged();
            }
        }

        internal ImageLayout BackImageLayout()
        {
            return _backgroundImageLayout;
        }

        internal void BackImageLayout(ImageLayout value)
        {
            if (_backgroundImageLayout != value)
            {
                _backgroundImageLayout = value;
                _inputPanel.RefreshLayout();
                _inputPanel.RaiseBackgroundImageLayoutChanged();
            }
        }

        internal Color BorderColor()
        {
            return _borderColor;
        }

        internal void BorderColor(Color value)
        {
            if (_borderColor != value)
            {
                _borderColor = value;
                _inputPanel.RefreshLayout();
                _inputPanel.RaiseBackColorChanged();
            }
        }

        internal Color BackColor()
        {
            return _backColor;
        }

        internal void BackColor(Color value)
        {
            if (_backColor != value)
            {
                _backColor = value;
                _inputPanel.RefreshLayout();
                _inputPanel.RaiseForeColorChanged();
            }
        }

        internal int BorderWidth()
        {
            return _cornerRadius;
        }

        internal void BorderWidth(int value)
        {
            if (_cornerRadius != value)
            {
                _cornerRadius = value;
                _inputPanel.RefreshLayout();
            }
        }

        internal Color ForeColor()
        {
            return _borderShadowColor;
        }

        internal void ForeColor(Color value)
        {
            if (_borderShadowColor != value)
            {
                _borderShadowColor = value;
                _inputPanel.RefreshLayout();
            }
        }

        internal C1InputPanel Panel()
        {
            return _inputPanel;
        }

        internal PanelLayoutRenderer ContentElement()
        {
            return _innerPanel;
        }

        internal void ResetStyles()
        {
        }

        internal void ClearLayoutCache()
        {
        }

        /// <summary>
        /// Order matters: the theme is read once, the panel and scroll bar styles are built from
        /// it, and only then does each item's element restyle itself with the same theme.
        /// </summary>
        internal void ApplyLayout()
        {
            VisualStyleTheme style = Style();
            // The theme's inner panel style is cloned before MinimumSize changes it, so the shared
            // theme style is not altered; ChildSpacing becomes the renderer's minimum size.
            _innerPanel.SetStyle(style.GetCoreStyle(CoreStyles.InnerPanel).Clone());
            _innerPanel.Style().MinimumSize(_inputPanel.ChildSpacing);
            // Cloned for the same reason: padding, image, colors, border and font are written into
            // this copy.
            Common.TextStyle inputPanelElement = style.GetCoreStyle(CoreStyles.InputPanel).Clone();
            inputPanelElement.InnerMargin(InputUtil.PaddingToThickness(_inputPanel.Padding));
            if (_backgroundImage != null)
            {
                inputPanelElement.Image(_backgroundImage);
                // WinForms layouts map onto the framework's: None draws at the top left without
                // scaling, Center draws unscaled in the middle, and Tile, Stretch and Zoom map
                // directly.
                switch (_backgroundImageLayout)
                {
                    case ImageLayout.None:
                        inputPanelElement.ImageLayout(Common.ImageLayout2.None);
                        inputPanelElement.ImageAlign(Common.ImageAlignment.TopLeft);
                        break;
                    case ImageLayout.Tile:
                        inputPanelElement.ImageLayout(Common.ImageLayout2.Tile);
                        break;
                    case ImageLayout.Center:
                        inputPanelElement.ImageLayout(Common.ImageLayout2.None);
                        inputPanelElement.ImageAlign(Common.ImageAlignment.MiddleCenter);
                        break;
                    case ImageLayout.Stretch:
                        inputPanelElement.ImageLayout(Common.ImageLayout2.Stretch);
                        break;
                    case ImageLayout.Zoom:
                        inputPanelElement.ImageLayout(Common.ImageLayout2.Zoom);
                        break;
                }
            }
            // An empty color leaves the theme's fill in place.
            if (!_borderColor.IsEmpty)
            {
                inputPanelElement.FillColor(_borderColor);
            }
            // Example: a value of 2 gives a 2-pixel border on every side; 0 or less leaves the
            // theme border.
            if (_cornerRadius > 0)
            {
                inputPanelElement.Border(new Common.Thickness(_cornerRadius));
                inputPanelElement.BackColor(_borderShadowColor);
            }
            inputPanelElement.Font(_inputPanel.Font);

            SetStyle(inputPanelElement);

            Common.ScrollBarItem scrollBar;
            scrollBar = GetVerticalBar();
            scrollBar.SetThemed(true);
            // The scroll buttons and thumbs get their own clones, while previous and next page
            // share one style object; the display-state handlers later change images only on the
            // button and thumb styles.
            _verticalButtonPreviousButton.SetStyle(style.GetScrollBarStyle(ScrollBarStyles.ArrowUp));
            _verticalButtonNextButton.SetStyle(style.GetScrollBarStyle(ScrollBarStyles.ArrowDown));
            inputPanelElement = style.GetScrollBarStyle(ScrollBarStyles.VScrollButton);
            scrollBar.PreviousButton().SetStyle(inputPanelElement.Clone());
            scrollBar.NextButton().SetStyle(inputPanelElement.Clone());
            inputPanelElement = style.GetScrollBarStyle(ScrollBarStyles.VScrollPage);
            scrollBar.PreviousPage().SetStyle(inputPanelElement);
            scrollBar.NextPage().SetStyle(inputPanelElement);
            scrollBar.Thumb().SetStyle(style.GetScrollBarStyle(ScrollBarStyles.VScrollThumb).Clone());

            scrollBar = GetHorizontalBar();
            scrollBar.SetThemed(true);
            _horizontalButtonPreviousButton.SetStyle(style.GetScrollBarStyle(ScrollBarStyles.ArrowLeft));
            _horizontalButtonNextButton.SetStyle(style.GetScrollBarStyle(ScrollBarStyles.ArrowRight));
            inputPanelElement = style.GetScrollBarStyle(ScrollBarStyles.HScrollButton);
            scrollBar.PreviousButton().SetStyle(inputPanelElement.Clone());
            scrollBar.NextButton().SetStyle(inputPanelElement.Clone());
            inputPanelElement = style.GetScrollBarStyle(ScrollBarStyles.HScrollPage);
            scrollBar.PreviousPage().SetStyle(inputPanelElement);
            scrollBar.NextPage().SetStyle(inputPanelElement);
            scrollBar.Thumb().SetStyle(style.GetScrollBarStyle(ScrollBarStyles.HScrollThumb).Clone());

            // Each item's element restyles with the theme just resolved, after the panel styles
            // are set.
            foreach (InputComponent inputControl in _inputPanel.Items)
            {
                inputControl.XInputElement.ApplyStyle(style);
            }
        }

        /// <summary>
        /// Shows hot images on the vertical buttons and thumb while the bar is hovered and normal
        /// ones otherwise, then redraws it. Nothing happens until all three parts have styles.
        /// </summary>
        private void _verticalScrollBar_DisplayStateChanged(object sender, EventArgs e)
        {
            Common.ScrollBarItem scrollBar = GetVerticalBar();
            Common.TextStyle dimension1 = scrollBar.PreviousButton().Style();
            Common.TextStyle dimension2 = scrollBar.NextButton().Style();
            Common.TextStyle dimension3 = scrollBar.Thumb().Style();
            VisualStyleTheme style = Style();
            if ((dimension1 != null) && (dimension2 != null) && (dimension3 != null))
            {
                if (scrollBar.IsHovered())
                {
                    dimension1.Image(style.GetVScrollButtonHot());
                    dimension2.Image(style.GetVScrollButtonHot());
                    dimension3.Image(style.GetVScrollThumbHot());
                }
                else
                {
                    dimension1.Image(style.GetVScrollButtonNormal());
                    dimension2.Image(style.GetVScrollButtonNormal());
                    dimension3.Image(style.GetVScrollThumbNormal());
                }
                scrollBar.RequestRedraw();
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical handler: hot images while hovered, normal ones
        /// otherwise, and no change until the buttons and thumb all have styles.
        /// </summary>
        private void _horizontalScrollBar_DisplayStateChanged(object sender, EventArgs e)
        {
            Common.ScrollBarItem scrollbar = GetHorizontalBar();
            Common.TextStyle rectangle1 = scrollbar.PreviousButton().Style();
            Common.TextStyle rectangle2 = scrollbar.NextButton().Style();
            Common.TextStyle rectangle3 = scrollbar.Thumb().Style();
            VisualStyleTheme style = Style();
            if ((rectangle1 != null) && (rectangle2 != null) && (rectangle3 != null))
            {
                if (scrollbar.IsHovered())
                {
                    rectangle1.Image(style.GetHScrollButtonHot());
                    rectangle2.Image(style.GetHScrollButtonHot());
                    rectangle3.Image(style.GetHScrollThumbHot());
                }
                else
                {
                    rectangle1.Image(style.GetHScrollButtonNormal());
                    rectangle2.Image(style.GetHScrollButtonNormal());
                    rectangle3.Image(style.GetHScrollThumbNormal());
                }
                scrollbar.RequestRedraw();
            }
        }

        /// <summary>
        /// After the base render, the arrow images are resized to their current buttons, and a
        /// gripper image is drawn on a thumb only while its bar is enabled and the thumb is at
        /// least 14 pixels long.
        /// </summary>
        public override void OnRender(Graphics graphics)
        {
            base.OnRender(graphics);

            Common.ScrollBarItem vsb = GetVerticalBar();
            _verticalButtonPreviousButton.SetSize(vsb.PreviousButton().Size());
            _verticalButtonNextButton.SetSize(vsb.NextButton().Size());
            Common.ScrollBarItem.ThumbElement page = vsb.Thumb();
            // Example: a vertical thumb 10 pixels high gets no gripper; at 14 or more it gets the
            // normal vertical gripper.
            if (vsb.IsEnabledInTree() && page.Height() >= 14)
            {
                page.SetGripperImage(Style().GetVThumbGripperNormal());
            }
            else
            {
                page.SetGripperImage(null);
            }

            Common.ScrollBarItem hsb = GetHorizontalBar();
            _horizontalButtonPreviousButton.SetSize(hsb.PreviousButton().Size());
            _horizontalButtonNextButton.SetSize(hsb.NextButton().Size());
            page = hsb.Thumb();
            if (hsb.IsEnabledInTree() && page.Width() >= 14)
            {
                page.SetGripperImage(Style().GetHThumbGripperNormal());
            }
            else
            {
                page.SetGripperImage(null);
            }
        }
    }
    #endregion

    #region InputProgress

    /// <summary>
    /// Progress bar item wrapping a ProgressRange; Value, Minimum and Maximum read and write that
    /// range and keep minimum ≤ value ≤ maximum when a bound moves.
    /// </summary>
    internal class ProgressBarElement : InputElement
    {
        private Common.ProgressBarItem _progress;
        /// <summary>
        /// Step size kept for the component; nothing in this class reads it besides StepSize().
        /// </summary>
        private int _valueChange = 10;

        internal ProgressBarElement(InputProgressBar option)
            : base(option)
        { }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.SetFocusable(false);

            // Range 0–100 with value 0 until the component sets other values.
            _progress = new ProgressBarElement.ProgressRange(this);

            _progress.SetMaximum(100);
            _progress.SetMinimum(0);
            _progress.SetValue(0);

            Children().Add(_progress);
        }

        internal int Value()
        {
            return _progress.GetValue();
        }

        /// <summary>
        /// Setting the same value does nothing and raises no event. A value outside the range is
        /// first passed to the InputUtil constraint check for that bound; then the value is stored
        /// and ValueChanged is raised.
        /// </summary>
        internal void Value(int value)
        {
            if (_progress.GetValue() != value)
            {
                if (value < _progress.GetMinimum())
                    InputUtil.ConstraintGE(value, _progress.GetMinimum(), "InputProgressBar.Value");
                if (value > _progress.GetMaximum())
                    InputUtil.ConstraintLE(value, _progress.GetMaximum(), "InputProgressBar.Value");
                _progress.SetValue(value);
                ProgressBar().RaiseValueChanged();
            }
        }

        internal int Minimum()
        {
            return _progress.GetMinimum();
        }

        /// <summary>
        /// Moving the minimum above the maximum raises the maximum first, and a value below the new
        /// minimum is pulled up. Example: range 0–100 and value 0, Minimum(150) calls Maximum(150),
        /// which only widens the range, then stores 150 as the minimum and calls Value(150),
        /// raising ValueChanged.
        /// </summary>
        internal void Minimum(int value)
        {
            if (_progress.GetMinimum() != value)
            {
                if (_progress.GetMaximum() < value)
                    Maximum(value);
                _progress.SetMinimum(value);
                if (_progress.GetValue() < value)
                    Value(value);
            }
        }

        internal int Maximum()
        {
            return _progress.GetMaximum();
        }

        /// <summary>
        /// Mirror of Minimum: a maximum below the minimum lowers the minimum first, and a value
        /// above the new maximum is pulled down. Example: range 0–100 and value 80, Maximum(50)
        /// gives range 0–50 and value 50.
        /// </summary>
        internal void Maximum(int value)
        {
            if (_progress.GetMaximum() != value)
            {
                if (_progress.GetMinimum() > value)
                    Minimum(value);
                _progress.SetMaximum(value);
                if (_progress.GetValue() > value)
                    Value(value);
            }
        }

        internal int StepSize()
        {
            return _valueChange;
        }

        internal void StepSize(int value)
        {
            _valueChange = value;
        }

        /// <summary>
        /// Returns -1 while the range's height is automatic, otherwise its fixed height; the width
        /// getter works the same way.
        /// </summary>
        internal override int GetElementHeight()
        {
            if (!_progress.IsHeightAuto())
            {
                return _progress.Height();
            }
            return -1;
        }

        internal override void SetElementHeight(int value)
        {
            _progress.SetHeight(value);
        }

        internal override int GetElementWidth()
        {
            if (!_progress.IsWidthAuto())
            {
                return _progress.Width();
            }
            return -1;
        }

        internal override void SetElementWidth(int value)
        {
            _progress.SetWidth(value);
        }

        internal override Common.Element2 GetElement()
        {
            return _progress;
        }

        /// <summary>
        /// When the element is disabled in the tree, both the element style and the progress style
        /// sheet are replaced by their BottomStyle() variants.
        /// </summary>
        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            InputStyle style = GetComponent().Style;
            SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.ProgressBar)));

            ApplyDefaultMargin();
            _progress.SetStyle(theme.GetCoreStyle(CoreStyles.ProgressBarElement));
            _progress.SetStyleSheet(theme.GetCoreStyle(CoreStyles.ProgressBarProgress));
            if (!IsEnabledInTree)
            {
                _progress.SetStyle(_progress.Style().BottomStyle());
                _progress.SetStyleSheet(_progress.GetStyleSheet().BottomStyle());
            }
        }

        /// <summary>
        /// XOR of the current enabled state and the Enabled flag in the new state is true only when
        /// enablement changes, so the style cache is reset only then. _progress is null until
        /// CreateChildElements runs.
        /// </summary>
        protected override void OnStateChanged(Common.Element2.ElementState value)
        {
            if (_progress != null)
            {
                if (IsEnabled() ^ ((value & Common.Element2.ElementState.Enabled) == Common.Element2.ElementState.Enabled))
                {
                    ResetStyleCache();
                }
            }
        }

        private InputProgressBar ProgressBar()
        {
            return (InputProgressBar)GetComponent();
        }

        /// <summary>
        /// Progress range that is hit-testable so clicks reach OnClick2, which raises the owning
        /// component's click.
        /// </summary>
        private class ProgressRange : Common.ProgressBarItem
        {
            private ProgressBarElement _owner;

            internal ProgressRange(ProgressBarElement owner)
            {
                this._owner = owner;
                this.SetHitTestable(true);
            }

            public override void OnClick2(EventArgs e)
            {
                this._owner.GetComponent().RaiseClick(true);
            }
        }
    }
    #endregion

    #region InputRadioButton

    /// <summary>
    /// Radio button item: a RadioButtonBehavior holding a DockPanel with the state image docked to
    /// one side and the label filling the rest. Focus selects the button, and Up or Down click the
    /// previous or next usable button of the group.
    /// </summary>
    internal class RadioButtonElement : InputElement
    {
        private RadioButtonBehavior _innerPanel;
        private Common.DockPanel _outerPanel;
        private Common.HorizontalStack _imagePanel;
        private Common.HorizontalStack _optionPanel;

        /// <summary>
        /// Draws the round check mark; its image is chosen from the behavior's state in
        /// RadioButtonImage.GetContent.
        /// </summary>
        private RadioButtonImage _imageStateManager;
        private Common.TextRun _text;

        /// <summary>
        /// Side of the check mark; the default Left docks the image left of the label.
        /// </summary>
        private HorizontalAlignment _horizontalAlignment;

        /// <summary>
        /// Stored separately from the label text shown by _text.
        /// </summary>
        private string _caption = string.Empty;

        /// <summary>
        /// Value reported by GetTabStop; SetTabStop updates it together with the TabStop state
        /// flag.
        /// </summary>
        private bool _focusable = true;

        internal RadioButtonElement(InputRadioButton option)
            : base(option)
        { }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.SetTabStop(true);
            // This state flag is kept in step with the SetTabStop(bool) setter.
            this.SetState(Common.Element2.ElementState.TabStop, false);
            _innerPanel = new RadioButtonBehavior(this);
            _outerPanel = new Common.DockPanel();
            _imagePanel = new Common.HorizontalStack();
            _optionPanel = new Common.HorizontalStack();

            _imageStateManager = new RadioButtonImage();

            // Label text, drawn by an EllipsizedTextRenderer.
            _text = new EllipsizedTextRenderer(this);
            _text.Text(string.Empty);
            _imagePanel.Children().Add(_imageStateManager);
            _optionPanel.Children().Add(_text);

            _outerPanel.AddDocked(_imagePanel, DockStyle.Left);
            _outerPanel.AddDocked(_optionPanel, DockStyle.Fill);
            _innerPanel.Children().Add(_outerPanel);
            Children().Add(_innerPanel);
        }

        /// <summary>
        /// With no owning panel the button counts as editable.
        /// </summary>
        internal bool ReadOnly()
        {
            C1InputPanel inputPanel = GetComponent().InputPanel;
            if (inputPanel == null)
                return false;
            else
                return inputPanel.ReadOnly;
        }

        internal bool Checked()
        {
            return _innerPanel.IsChecked();
        }

        internal void Checked(bool value)
        {
            _innerPanel.SetChecked(value);
        }

        internal string Caption()
        {
            return _caption;
        }

        internal void Caption(string value)
        {
            if (value == null)
                value = string.Empty;
            _caption = value;
        }

        internal string Label()
        {
            return _text.Text();
        }

        internal void Label(string value)
        {
            _text.Text(value);
        }

        internal RadioButtonImage ImageElement()
        {
            return _imageStateManager;
        }

        internal override bool GetTabStop()
        {
            return _focusable;
        }

        internal override void SetTabStop(bool value)
        {
            this.SetState(Common.Element2.ElementState.TabStop, value);
            _focusable = value;
        }

        /// <summary>
        /// A change resets the style cache; the new docking side is applied in ApplyStyle.
        /// </summary>
        internal HorizontalAlignment CheckAlignment()
        {
            return _horizontalAlignment;
        }

        internal void CheckAlignment(HorizontalAlignment value)
        {
            if (value != _horizontalAlignment)
            {
                _horizontalAlignment = value;
                ResetStyleCache();
            }
        }

        /// <summary>
        /// Returns -1 while the behavior panel's height is automatic, otherwise its fixed height;
        /// the width getter works the same way.
        /// </summary>
        internal override int GetElementHeight()
        {
            if (!_innerPanel.IsHeightAuto())
            {
                return _innerPanel.Height();
            }
            return -1;
        }

        internal override void SetElementHeight(int value)
        {
            _innerPanel.SetHeight(value);
        }

        internal override int GetElementWidth()
        {
            if (!_innerPanel.IsWidthAuto())
            {
                return _innerPanel.Width();
            }
            return -1;
        }

        internal override void SetElementWidth(int value)
        {
            _innerPanel.SetWidth(value);
        }

        internal Common.Element2 GetHostElement()
        {
            return _imageStateManager;
        }

        internal override Common.Element2 GetElement()
        {
            return _innerPanel;
        }

        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            InputStyle style = GetComponent().Style;
            SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.CheckRadio)));

            ApplyDefaultMargin();
            _innerPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
            _outerPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
            _imagePanel.SetStyle(theme.GetCoreStyle(CoreStyles.ImageCell));
            C1InputPanel inputPanel = GetComponent().InputPanel;
            // Gap between check mark and label; without an owning panel, 4 pixels across and 2
            // down are used.
            Size space = inputPanel != null ? inputPanel.ChildSpacing : new Size(4, 2);
            // Left and Right dock the image on that side and put space.Width between it and the
            // label; Center docks it on top with space.Height above the label. Example:
            // ChildSpacing 4×2 with Right alignment gives the label a 4-pixel right margin.
            // Cloning keeps these margins off the theme's shared styles.
            switch (_horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    _optionPanel.SetStyle(theme.GetCoreStyle(CoreStyles.CheckRadioLeft).Clone());
                    _optionPanel.Style().InnerMargin(new Common.Thickness(space.Width, 0, 0, 0));
                    if (_outerPanel.GetDockStyle(_imagePanel) != DockStyle.Left)
                    {
                        _outerPanel.SetDockStyle(_imagePanel, DockStyle.Left);
                    }
                    break;

                case HorizontalAlignment.Right:
                    _optionPanel.SetStyle(theme.GetCoreStyle(CoreStyles.CheckRadioRight).Clone());
                    _optionPanel.Style().InnerMargin(new Common.Thickness(0, 0, space.Width, 0));
                    if (_outerPanel.GetDockStyle(_imagePanel) != DockStyle.Right)
                    {
                        _outerPanel.SetDockStyle(_imagePanel, DockStyle.Right);
                    }
                    break;

                case HorizontalAlignment.Center:
                    _optionPanel.SetStyle(theme.GetCoreStyle(CoreStyles.CheckRadioTop).Clone());
                    _optionPanel.Style().InnerMargin(new Common.Thickness(0, space.Height, 0, 0));
                    if (_outerPanel.GetDockStyle(_imagePanel) != DockStyle.Top)
                    {
                        _outerPanel.SetDockStyle(_imagePanel, DockStyle.Top);
                    }
                    break;
            }
            _text.SetStyle(style.CreateElement(theme, this, true));
        }

        /// <summary>
        /// Draws the focus frame around the label only, 2 pixels wider on each side and 1 pixel
        /// taller, in the theme's outer text color over the panel fill color.
        /// </summary>
        internal override void DrawFocusRectangle(Graphics graphics, C1InputPanel inputPanel)
        {
            Color textColor = inputPanel.XInputPanel.Style().GetCoreStyle(CoreStyles.OuterText).ForeColor;
            Color backColor = inputPanel.XInputPanel.Style().GetCoreStyle(CoreStyles.InputPanel).FillColor();
            Rectangle textRectangle = inputPanel.GetElementBounds(_text);
            textRectangle.Inflate(2, 0);
            textRectangle.Height += 1;
            ControlPaint.DrawFocusRectangle(graphics, textRectangle, textColor, backColor);
        }

        /// <summary>
        /// Gaining focus checks an unchecked, editable button and raises its click, so tabbing into
        /// a button selects it. Hover is then set and GotFocus is raised after the base handler.
        /// </summary>
        public override void OnEnter(EventArgs e)
        {
            if (!Checked() && (!ReadOnly()))
            {
                Checked(true);
                RadioButton().RaiseClick(true);
            }
            _innerPanel.SetHovered(true);
            base.OnEnter(e);
            GetComponent().RaiseGotFocus();
        }

        /// <summary>
        /// Invalidates the label bounds grown by 2 pixels across and 1 pixel up and down, plus one
        /// more pixel, which covers the focus frame drawn by DrawFocusRectangle, then raises
        /// LostFocus.
        /// </summary>
        public override void OnLeave(EventArgs e)
        {
            _innerPanel.SetHovered(false);
            C1InputPanel inputPanel = GetComponent().InputPanel;
            if (inputPanel != null)
            {
                Rectangle rect = inputPanel.GetElementBounds(_text);
                rect.Inflate(2, 1);
                rect.Height += 1;
                inputPanel.Invalidate(rect);
            }
            GetComponent().RaiseLostFocus();
        }

        /// <summary>
        /// Up and Down are claimed here so they reach OnKeyDown2, which moves the selection within
        /// the group.
        /// </summary>
        public override bool OnPreviewKey(Keys keyData)
        {
            if ((keyData == Keys.Up) || (keyData == Keys.Down))
            {
                return true;
            }
            return base.OnPreviewKey(keyData);
        }

        /// <summary>
        /// Component KeyDown handlers run first; if one marks the event handled, the arrow keys do
        /// not move the selection.
        /// </summary>
        public override void OnKeyDown2(KeyEventArgs e)
        {
            GetComponent().RaiseKeyDown(e);
            if (!e.Handled)
            {
                if (e.KeyData == Keys.Up)
                {
                    SelectPreviousButton();
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Down)
                {
                    SelectNextButton();
                    e.Handled = true;
                }
            }
        }

        public override void OnKeyPress2(KeyPressEventArgs e)
        {
            GetComponent().RaiseKeyPress(e);
            base.OnKeyPress2(e);
        }

        /// <summary>
        /// Matches only while visible and enabled in the tree, using the mnemonic marked in the
        /// label text.
        /// </summary>
        internal override bool MatchMnemonic(char charCode)
        {
            return IsVisibleInTree && IsEnabledInTree && Control.IsMnemonic(charCode, Label());
        }

        /// <summary>
        /// Clicks the button through its behavior and always reports the mnemonic as processed.
        /// </summary>
        internal override bool ProcessMnemonic(char charCode)
        {
            _innerPanel.PerformClick();
            return true;
        }

        internal InputRadioButton RadioButton()
        {
            return (InputRadioButton)GetComponent();
        }

        #region private method

        /// <summary>
        /// Rebuilds the group, then walks backward from the button before this one and clicks the
        /// first that is visible and enabled. Example: buttons A, B, C with C current and B
        /// disabled: index 1 is skipped and A is clicked. If none qualifies, the index ends at -1
        /// and nothing is clicked.
        /// </summary>
        private void SelectPreviousButton()
        {
            if (!ReadOnly())
            {
                InputRadioButton radioButton = RadioButton();
                radioButton.RebuildButtonGroup();

                int startIndex = radioButton.ButtonIndex - 1;
                List<InputRadioButton> list = radioButton.Buttons;
                InputElement preButton = null;
                for (; startIndex >= 0; startIndex--)
                {
                    preButton = list[startIndex].XInputElement;
                    if (preButton.IsVisibleInTree() && preButton.IsEnabledInTree())
                        break;
                }
                if (startIndex >= 0)
                    ((RadioButtonElement)preButton)._innerPanel.PerformClick();
            }
        }

        /// <summary>
        /// Forward counterpart: walks from the button after this one to the end of the group and
        /// clicks the first visible and enabled one; reaching list.Count means nothing is clicked.
        /// </summary>
        private void SelectNextButton()
        {
            if (!ReadOnly())
            {
                InputRadioButton radioButton = RadioButton();
                radioButton.RebuildButtonGroup();

                int startIndex = radioButton.ButtonIndex + 1;
                List<InputRadioButton> list = radioButton.Buttons;
                InputElement nextButton = null;
                for (; startIndex < list.Count; startIndex++)
                {
                    nextButton = list[startIndex].XInputElement;
                    if (nextButton.IsVisibleInTree() && nextButton.IsEnabledInTree())
                        break;
                }
                if (startIndex < list.Count)
                    ((RadioButtonElement)nextButton)._innerPanel.PerformClick();
            }
        }
        #endregion
    }

    /// <summary>
    /// Content for the check mark image: it finds the enclosing RadioButtonBehavior and returns
    /// that behavior's image for the state it is in.
    /// </summary>
    internal class RadioButtonImage : Common.ContentElement
    {
        public override object GetContent()
        {
            RadioButtonBehavior behavior = (RadioButtonBehavior)FindAncestor(typeof(RadioButtonBehavior));
            RadioButtonState state = RadioButtonState.UncheckedNormal;
            // Priority is disabled, then pressed, then hovered, then normal.
            if (!behavior.IsEnabledInTree())
            {
                state = RadioButtonState.UncheckedDisabled;
            }
            else if (behavior.IsPressed())
            {
                state = RadioButtonState.UncheckedPressed;
            }
            else if (behavior.IsHovered())
            {
                state = RadioButtonState.UncheckedHot;
            }
            if (behavior.IsChecked())
            {
                // Relies on the RadioButtonState order, where each checked state sits a fixed
                // distance after its unchecked one. Example: UncheckedHot (2) plus CheckedNormal
                // (5) minus UncheckedNormal (1) gives CheckedHot (6).
                state += RadioButtonState.CheckedNormal - RadioButtonState.UncheckedNormal;
            }
            return behavior.GetButtonImage(state);
        }
    }
    #endregion

    #region InputSeparator

    /// <summary>
    /// Separator item built from one HorizontalStack; it uses the menu separator style inside a
    /// menu and the panel separator style elsewhere.
    /// </summary>
    internal class SeparatorElement : InputElement
    {
        private Common.HorizontalStack _panel;

        internal SeparatorElement(InputSeparator option)
            : base(option)
        { }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.SetFocusable(false);
            _panel = new Common.HorizontalStack();
            Children().Add(_panel);
        }

        /// <summary>
        /// Returns -1 while the stack's height is automatic, otherwise its fixed height; the width
        /// getter works the same way.
        /// </summary>
        internal override int GetElementHeight()
        {
            if (!_panel.IsHeightAuto())
            {
                return _panel.Height();
            }
            return -1;
        }

        internal override void SetElementHeight(int value)
        {
            _panel.SetHeight(value);
        }

        internal override int GetElementWidth()
        {
            if (!_panel.IsWidthAuto())
            {
                return _panel.Width();
            }
            return -1;
        }

        internal override void SetElementWidth(int value)
        {
            _panel.SetWidth(value);
        }

        internal override Common.Element2 GetElement()
        {
            return _panel;
        }

        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            // Inside a menu the element takes the height of the separator style's image and
            // SetWidth(-1), and the item's own InputStyle is not read.
            if (IsInMenu())
            {
                this.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
                _panel.SetStyle(theme.GetMenuStyle(MenuStyles.ItemSeparator));
                SetHeight(_panel.Style().Image().Height);
                SetWidth(-1);
            }
            else
            {
                // Outside a menu the item's InputStyle is applied over the centered element style,
                // followed by the default margin.
                InputStyle style = GetComponent().Style;
                this.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.CenterAlignedElement)));
                _panel.SetStyle(theme.GetCoreStyle(CoreStyles.InputSeparator));
                ApplyDefaultMargin();
            }
        }

        /// <summary>
        /// A click on the separator is passed on as the component's click.
        /// </summary>
        public override void OnClick2(EventArgs e)
        {
            GetComponent().RaiseClick(true);
        }
    }
    #endregion
}
