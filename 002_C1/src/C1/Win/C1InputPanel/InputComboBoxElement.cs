/*
 * Implements the combo box element of an input panel in two layouts: an editable one, where a
 * TextBox fills a dock panel beside the arrow cell, and a list-only one, where drawn text fills
 * the dock panel and typed keys search the options. The visible, enabled option elements are
 * gathered into a list that OpenDropDown rebuilds when it is marked invalid, and most getters and
 * navigation methods call OpenDropDown first so they index current data. A selected item and a
 * separately highlighted item are kept in step with the text by SyncSelectionWithText, and the
 * text is kept in step with the selection by CommitSelection and UpdateTextFromSelection.
 * Keyboard, mouse and TextBox events funnel into HandleKeyDown and HandleKeyPress, which navigate,
 * complete typed text and open or close the list. Committing runs the Validating/Validated pair
 * and stores the text and selected value as the snapshot that Escape restores through
 * OnInitialize.
 */
namespace C1.Win.C1InputPanel
{
    using Brushes.Framework;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Globalization;
    using System.Windows.Forms;

    internal class InputComboBoxElement : DropDownHost
    {
        /// <summary>
        /// Holds the drawn text run; it is placed in the tree only when IsEditable() is false.
        /// </summary>
        private HorizontalStack textCell = null;
        private TextRun textRun = null;
        private System.Windows.Forms.HorizontalAlignment textAlignment;
        /// <summary>
        /// Text snapshot taken on entry and on each commit; OnInitialize puts it back when the edit
        /// is cancelled without data mapping.
        /// </summary>
        private string savedText;
        /// <summary>
        /// Characters typed while IsEditable() is false, searched as a prefix of option text;
        /// ResetTypedPrefix empties it on entry, close, cancel and most selection changes.
        /// </summary>
        private string typedPrefix;
        /// <summary>
        /// Page size for PageUp/PageDown and the number of rows GetDropDownHeight measures; Ctrl
        /// with the wheel also multiplies the scroll step by it.
        /// </summary>
        private int dropDownItemCount;
        private InputAutoCompleteMode autoCompleteMode;
        private InputOptionElement selectedItem;
        private InputOptionElement highlightedItem;
        /// <summary>
        /// The visible, enabled option elements in display order, rebuilt in place by
        /// RebuildItemList; all index arithmetic in the navigation methods is relative to this
        /// list, not to the component's Items.
        /// </summary>
        private List<InputOptionElement> items;
        /// <summary>
        /// Filled with the option texts alongside items; it is attached to the TextBox only while
        /// autoCompleteMode is Suggest.
        /// </summary>
        private AutoCompleteStringCollection autoCompleteSource;
        /// <summary>
        /// First and last visible elements of any kind, group headers included, used to measure the
        /// popup; both stay null when nothing is visible.
        /// </summary>
        private Element2 firstVisibleElement;
        private Element2 lastVisibleElement;
        /// <summary>
        /// Composite format for the mismatch error; its {0} receives the rejected text in
        /// ValidateText.
        /// </summary>
        private string dataMappingFormat = null;
        /// <summary>
        /// UTC ticks of the last keyboard-driven or list-opening selection change, exposed through
        /// GetLastInputTicks.
        /// </summary>
        private long lastInputTicks;
        private PositionTextBox editor = null;
        private DockPanel dockPanel = null;
        private HorizontalStack dropDownCell;
        private HorizontalStack dropDownArrow;
        private bool textFromSelection;
        private bool autoCompletePending;
        private bool rebuildingItems;
        private bool itemListValid;
        private bool openedByKeyboard;
        private bool errorShown;

        internal InputComboBoxElement(InputComboBox owner) : base(owner)
        {
            // The fields that CreateChildElements sets start null in their declarations, since
            // the base constructor calls it before this body runs.
            this.textAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.savedText = null;
            this.typedPrefix = string.Empty;
            this.dropDownItemCount = 8;
            this.autoCompleteMode = InputAutoCompleteMode.Append;
            this.selectedItem = null;
            this.highlightedItem = null;
            this.items = new List<InputOptionElement>();
            this.autoCompleteSource = new AutoCompleteStringCollection();
            this.firstVisibleElement = null;
            this.lastVisibleElement = null;
            this.lastInputTicks = 0L;
        }

        protected override void CreateChildElements()
        {
            // The base call runs first so GetPanel() exists before it is docked below.
            base.CreateChildElements();
            this.AutoEllipsis = true;
            this.UpdateListPosition = true;
            this.SetEditable(true);
            // The initial tree is the one ApplyEditableLayout builds when IsEditable() is true, matching
            // SetEditable(true) above.
            this.dockPanel = new ElementKeyHandler(this);
            this.editor = new PositionTextBox(this);
            this.textCell = new HorizontalStack();
            this.textRun = new EllipsizedTextRenderer(this);
            this.textRun.Text(string.Empty);
            this.dropDownCell = new HorizontalStack();
            this.dropDownArrow = new HorizontalStack();
            this.Children().Add(this.dockPanel);
            this.dockPanel.AddDocked(this.GetPanel(), System.Windows.Forms.DockStyle.Right);
            this.dockPanel.AddDocked(this.editor, System.Windows.Forms.DockStyle.Fill);
            this.GetPanel().Children().Add(this.dropDownCell);
            this.textCell.Children().Add(this.textRun);
            this.dropDownCell.Children().Add(this.dropDownArrow);
            // Starts from the panel-wide default message; MismatchValueErrorText can replace it.
            this.dataMappingFormat = InputPanelDefaults.InvalidValueMessage;
            System.Windows.Forms.TextBox textBox = this.editor.GetTextBox();
            // The TextBox limits typed input to 250 characters and stays single-line; Return and
            // Tab are left to the element, which handles Return in HandleKeyDown.
            textBox.MaxLength = 250;
            textBox.Multiline = false;
            textBox.AcceptsReturn = false;
            textBox.AcceptsTab = false;
            textBox.TabStop = false;
            // TextBox events are routed to the component's Raise methods first and then to the
            // shared HandleKeyDown and HandleKeyPress, the same handlers the element's own key
            // events use when IsEditable() is false.
            textBox.Click += new EventHandler(this.OnTextBoxClick);
            textBox.DoubleClick += new EventHandler(this.OnTextBoxDoubleClick);
            textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyDown);
            textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
            textBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp);
            textBox.GotFocus += new EventHandler(this.OnTextBoxGotFocus);
            textBox.LostFocus += new EventHandler(this.OnTextBoxLostFocus);
            textBox.TextChanged += new EventHandler(this.OnTextBoxTextChanged);
            textBox.MouseWheel += new MouseEventHandler(this.OnTextBoxMouseWheel);
            textBox.MouseDown += new MouseEventHandler(this.OnTextBoxMouseDown);
            textBox.MouseMove += new MouseEventHandler(this.OnTextBoxMouseMove);
            textBox.MouseUp += new MouseEventHandler(this.OnTextBoxMouseUp);
        }

        /// <summary>
        /// Rebuilds the child tree only when the mode really changes; setting the same value does
        /// nothing.
        /// </summary>
        internal void ApplyEditableLayout(bool editable)
        {
            if (this.IsEditable() != editable)
            {
                this.SetEditable(editable);
                // The popup is disposed so the next one is created for the new layout, since
                // GetDropDownControl returns the TextBox only in the editable mode.
                this.DisposePopup();
                // All three child collections are emptied before re-adding, so no element is left
                // under its old parent when the tree is rearranged.
                this.dockPanel.Children().Clear();
                this.GetPanel().Children().Clear();
                this.Children().Clear();
                if (this.IsEditable())
                {
                    // When IsEditable() is true, dockPanel is the top element: the TextBox fills it and
                    // GetPanel(), holding the arrow cell, docks right. This must match the tree
                    // built in ImageAlignment.
                    this.Children().Add(this.dockPanel);
                    this.dockPanel.AddDocked(this.GetPanel(), System.Windows.Forms.DockStyle.Right);
                    this.dockPanel.AddDocked(this.editor, System.Windows.Forms.DockStyle.Fill);
                    this.GetPanel().Children().Add(this.dropDownCell);
                    this.dockPanel.SetHitTestable(true);
                }
                else
                {
                    // When IsEditable() is false, GetPanel() is the top element and contains dockPanel,
                    // with the arrow cell right and the drawn text filling the rest. dockPanel is
                    // not hit-testable.
                    this.Children().Add(this.GetPanel());
                    this.GetPanel().Children().Add(this.dockPanel);
                    this.dockPanel.AddDocked(this.dropDownCell, System.Windows.Forms.DockStyle.Right);
                    this.dockPanel.AddDocked(this.textCell, System.Windows.Forms.DockStyle.Fill);
                    this.dockPanel.SetHitTestable(false);
                    // A prefix typed earlier has no meaning in the freshly built list-only layout,
                    // and the text run is laid out again because it was out of the tree.
                    this.ResetTypedPrefix();
                    this.textRun.RequestLayout();
                }
                // ApplyStyle chooses different styles per mode, so the cached style is dropped to
                // have it applied again.
                this.ResetStyleCache();
            }
        }

        internal override int GetElementHeight()
        {
            // -1 reports an automatic height; both layouts size through dockPanel, which is why
            // all four size members delegate to it.
            if (this.dockPanel.IsHeightAuto())
            {
                return -1;
            }
            return this.dockPanel.Height();
        }

        internal override Element2 GetElement()
        {
            return this.dockPanel;
        }

        /// <summary>
        /// Scrolls the open list by 20 units per wheel event regardless of the delta's size; with
        /// Ctrl held the step is multiplied by dropDownItemCount.
        /// </summary>
        internal void OnTextBoxMouseWheel(object sender, MouseEventArgs e)
        {
            ListPopup g = this.GetListPopup();
            if ((g != null) && g.Visible && (this.items.Count > 0))
            {
                // Example: offset Y 100 and a negative delta give Y 80; with Ctrl and the default
                // count of 8 the step is -160, giving Y -60 before SetScrollOffset applies it.
                int y = (e.Delta < 0) ? -20 : 20;
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    y *= this.dropDownItemCount;
                }
                ScrollContent frameworkServices = this.GetDropDownContent().GetScrollContent();
                frameworkServices.SetScrollOffset(new System.Drawing.Point(0, frameworkServices.GetScrollOffset().Y + y));
            }
        }

        internal override int GetElementWidth()
        {
            if (this.dockPanel.IsWidthAuto())
            {
                return -1;
            }
            return this.dockPanel.Width();
        }

        internal override void SetElementHeight(int value)
        {
            this.dockPanel.SetHeight(value);
        }

        internal override void SetElementWidth(int value)
        {
            this.dockPanel.SetWidth(value);
        }

        internal override ItemsPanelBase CreateDropDownContent()
        {
            return new DropDownContent(this);
        }

        internal override PopupState CreatePopup()
        {
            return new ListPopup(this);
        }

        internal DropDownContent GetDropDownContent()
        {
            return (DropDownContent) this.GetContent();
        }

        private ListPopup GetListPopup()
        {
            return (ListPopup) this.GetPopup();
        }

        private InputComboBox GetComboBox()
        {
            return (InputComboBox) this.GetComponent();
        }

        /// <summary>
        /// Styles the element for the current mode; the sub-styles of a TextStyle carry the state
        /// images here: TopStyle the hot image, BottomStyle the disabled one, and LeftStyle the
        /// pressed arrow.
        /// </summary>
        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            BorderStyle2 alignment;
            InputStyle style = this.GetComponent().Style;
            this.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TopAlignedElement)));
            this.ApplyDefaultMargin();
            if (this.IsEditable())
            {
                this.dockPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
                // The text area works on a clone so changing its alignment does not alter the
                // component's own Style.
                InputStyle textAreaStyle = style.Clone();
                textAreaStyle.VerticalAlignment(InputContentAlignment.Near);
                // Left, Center and Right map to Near, Center and Far; the vertical alignment is
                // fixed at Near.
                switch (this.textAlignment)
                {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        textAreaStyle.HorizontalAlignment(InputContentAlignment.Near);
                        break;

                    case System.Windows.Forms.HorizontalAlignment.Center:
                        textAreaStyle.HorizontalAlignment(InputContentAlignment.Center);
                        break;

                    case System.Windows.Forms.HorizontalAlignment.Right:
                        textAreaStyle.HorizontalAlignment(InputContentAlignment.Far);
                        break;
                }
                TextStyle frameworkElement = textAreaStyle.ReadStyleFrom(theme.GetComboBoxStyle(ComboBoxStyles.TextArea));
                frameworkElement.Image(theme.GetComboBoxTextArea());
                frameworkElement.BottomStyle().Image(theme.GetComboBoxTextAreaDisabled());
                frameworkElement.TopStyle().Image(theme.GetComboBoxTextAreaHot());
                this.editor.SetStyle(frameworkElement);
                frameworkElement = theme.GetComboBoxStyle(ComboBoxStyles.DropDownEditable).Clone();
                frameworkElement.Image(theme.GetComboBoxDropDown());
                frameworkElement.TopStyle().Image(theme.GetComboBoxDropDownHot());
                frameworkElement.LeftStyle().Image(theme.GetComboBoxDropDownPressed());
                frameworkElement.BottomStyle().Image(theme.GetComboBoxDropDownDisabled());
                this.GetPanel().SetStyle(frameworkElement);
            }
            else
            {
                // In the list-only mode the text is drawn by textRun, so it takes the component's
                // style through CreateElement.
                TextStyle frameworkElement3 = theme.GetComboBoxStyle(ComboBoxStyles.DropDownNotEditable);
                this.GetPanel().SetStyle(frameworkElement3);
                this.dockPanel.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.DockPanel));
                this.textCell.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.TextCell));
                TextStyle DockStyle = style.CreateElement(theme, this, false);
                // The three text alignments are mapped onto the BorderStyle2 values that
                // HorizontalAlign takes on the drawn text, and on its BottomStyle when one exists.
                switch (this.textAlignment)
                {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        alignment = BorderStyle2.Solid;
                        break;

                    case System.Windows.Forms.HorizontalAlignment.Right:
                        alignment = BorderStyle2.Dotted;
                        break;

                    default:
                        alignment = BorderStyle2.Dashed;
                        break;
                }
                this.textRun.SetStyle(DockStyle);
                // Hotkey prefixes are turned off so an ampersand in an option's text is drawn as
                // is.
                this.textRun.Style().HotkeyPrefix(System.Drawing.Text.HotkeyPrefix.None);
                this.textRun.Style().HorizontalAlign(alignment);
                if (this.textRun.Style().BottomStyle() != null)
                {
                    this.textRun.Style().BottomStyle().HotkeyPrefix(System.Drawing.Text.HotkeyPrefix.None);
                    this.textRun.Style().BottomStyle().HorizontalAlign(alignment);
                }
            }
            this.dropDownCell.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.DropDownCell));
            // The arrow cell is fixed at 16 wide and the arrow is sized to its image, so the
            // theme's arrow style needs an image.
            this.dropDownCell.SetWidth(0x10);
            this.dropDownArrow.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.DropDownArrow));
            this.dropDownArrow.SetSize(this.dropDownArrow.Style().Image().Size);
        }

        /// <summary>
        /// Draws a focus cue only in the list-only mode; the editable mode shows the TextBox caret
        /// instead.
        /// </summary>
        internal override void DrawFocusRectangle(Graphics graphics, C1InputPanel panel)
        {
            if (!this.IsEditable())
            {
                Rectangle bounds = panel.GetElementBounds(this.dockPanel);
                Rectangle rectangle2 = panel.GetElementBounds(this.textCell);
                // Example: dockPanel at X 10 and textCell at X 12 with width 100 give width 105;
                // Inflate(-2, -2) then yields X 12, width 101, and a height 4 smaller.
                bounds.Width = ((rectangle2.X - bounds.X) + rectangle2.Width) + 3;
                bounds.Inflate(-2, -2);
                System.Windows.Forms.ControlPaint.DrawFocusRectangle(graphics, bounds, Color.Black, Color.White);
            }
        }

        protected override void OnStateChanged(Element2.ElementState state)
        {
            // Runs only when the enabled flag in state differs from the current enabled state.
            if ((this.editor != null) && (this.IsEnabled() != ((state & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)))
            {
                this.SetControlEnabled(this.editor.GetTextBox(), this.IsEnabled());
            }
        }

        internal override void UpdateLayout()
        {
            base.UpdateLayout();
            if (this.IsEditable())
            {
                TextStyle frameworkElement = this.GetPanel().Style();
                TextStyle element2 = this.editor.Style();
                C1InputPanel inputPanel = this.GetComponent().InputPanel;
                // Skipped until the element sits in a panel and ApplyStyle has given both the
                // arrow panel and the editor a style.
                if (((inputPanel != null) && (frameworkElement != null)) && (element2 != null))
                {
                    VisualStyleTheme renderer = inputPanel.XInputPanel.Style();
                    TextStyle element3 = renderer.GetComboBoxStyle(ComboBoxStyles.TextArea);
                    // Hot images are used while dockPanel is hovered or IsFocused() is true. The same
                    // style objects set in ApplyStyle are changed in place, then redrawn.
                    if (this.dockPanel.IsHovered() || this.IsFocused())
                    {
                        frameworkElement.Image(renderer.GetComboBoxDropDownEditorHot());
                        element2.Image(renderer.GetComboBoxTextAreaHot());
                        element2.FillBrush(element3.TopStyle().FillBrush());
                    }
                    else
                    {
                        frameworkElement.Image(renderer.GetComboBoxDropDown());
                        element2.Image(renderer.GetComboBoxTextArea());
                        element2.FillBrush(element3.FillBrush());
                    }
                    this.RequestRedraw();
                }
            }
        }

        internal override void OnShowing()
        {
            base.OnShowing();
            // Brings the option list up to date before the popup is shown, without matching the
            // selection to the text again.
            this.OpenDropDown(false);
        }

        internal override void OnElementChanged(Element2 element)
        {
            // A click on an option in the list selects and commits it; elements not in items, such
            // as hidden or disabled ones, are ignored.
            InputOptionElement item = element as InputOptionElement;
            if ((item != null) && (this.items.IndexOf(item) >= 0))
            {
                this.CommitSelection(item, false, true);
            }
            // The list closes also when the chosen option was selected already.
            base.OnElementChanged(element);
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Return and Escape are claimed while the popup is visible or IsEditing() is true, so
            // HandleKeyDown receives them.
            if ((this.IsPopupVisible() || this.IsEditing()) && ((keyData == Keys.Return) || (keyData == Keys.Escape)))
            {
                return true;
            }
            if (!this.IsReadOnly() && !this.IsEditable())
            {
                // When IsEditable() is false and the TextBox is writable, Up and Down are claimed so they
                // move the selection.
                if ((keyData == Keys.Up) || (keyData == Keys.Down))
                {
                    return true;
                }
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Alt+Down and Alt+Up open and close the list also as dialog keys: under Mono the form
        /// takes an arrow key with Alt to move the focus before the text box sees it.
        /// </summary>
        public override bool ProcessDialogKey(Keys keyData)
        {
            // The synthetic KeyEventArgs reports back whether HandleKeyDown acted, so the key is
            // consumed only when it opened or closed the list.
            if (keyData == (Keys.Alt | Keys.Down) || keyData == (Keys.Alt | Keys.Up))
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                this.HandleKeyDown(e);
                return e.Handled;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// The text box takes the focus back whenever the element gets it, also when the panel
        /// takes it from the text box, as Mono's panel does on a click on the drop-down button.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (this.IsEditable() && this.editor.IsVisible)
            {
                this.editor.GetTextBox().Focus();
            }
        }

        /// <summary>
        /// Marks the arrow panel hovered in the list-only mode, undone in OnLeave.
        /// </summary>
        public override void OnEnter(EventArgs e)
        {
            if (!this.IsEditable())
            {
                this.GetPanel().SetHovered(true);
            }
            base.OnEnter(e);
            // Entry work is skipped while the popup is suspended, so reopening or refocusing
            // around the popup does not take a new snapshot.
            if (!this.IsSuppressed() && ((this.GetPopup() == null) || !this.GetPopup().GetSuspended()))
            {
                this.ResetTypedPrefix();
                if (this.GetComboBox().UseDataMapping)
                {
                    // The selected value and the text saved here are what Escape restores through
                    // OnInitialize.
                    this.GetComboBox().SaveSelectedValue();
                }
                this.savedText = this.GetTextBox().Text;
                // Opens with syncSelection true so the selection matches the text the user starts
                // from.
                this.OpenDropDown(true);
                this.GetComponent().RaiseGotFocus();
            }
            if (this.editor.IsVisible())
            {
                this.editor.GetTextBox().Focus();
            }
        }

        /// <summary>
        /// Completes the select-all that OnTextBoxGotFocus deferred when focus arrived by a mouse
        /// press, so it takes effect after the click has placed the caret.
        /// </summary>
        private void OnTextBoxMouseUp(object sender, MouseEventArgs e)
        {
            this.ForwardMouseUp(e, this.GetTextBox());
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && this.IsSelectAllOnMouseUp())
            {
                this.editor.GetTextBox().SelectAll();
            }
            // The flag is cleared after every mouse up, so only the first left-button release
            // after gaining focus selects all.
            this.SetSelectAllOnMouseUp(false);
        }

        public override void OnValidating(CancelEventArgs e)
        {
            // When neither IsEditing() nor IsCommitPending() is true, nothing is validated and the
            // base handler is not called.
            if (this.IsEditing() || this.IsCommitPending())
            {
                // A failed ValidateText cancels without calling the base handler. When the base
                // handler cancels, SetActive(true) is restored.
                if (!this.ValidateText())
                {
                    e.Cancel = true;
                }
                else
                {
                    this.SetActive(false);
                    base.OnValidating(e);
                    if (e.Cancel)
                    {
                        this.SetActive(true);
                    }
                    else if (this.IsEditing())
                    {
                        this.CloseDropDown(true);
                    }
                }
            }
        }

        /// <summary>
        /// Only the list-only mode handles keys here; in the editable mode keys arrive through the
        /// TextBox handlers, so each key is handled once.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            if (!this.IsEditable())
            {
                this.GetComponent().RaiseKeyDown(e);
                if (!e.Handled)
                {
                    this.HandleKeyDown(e);
                }
            }
        }

        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            this.GetComponent().RaiseKeyPress(e);
            if (!e.Handled)
            {
                this.HandleKeyPress(e);
            }
        }

        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            this.GetComponent().RaiseKeyUp(e);
        }

        private void OnTextBoxMouseDown(object sender, MouseEventArgs e)
        {
            this.ForwardMouseDown(e, this.GetTextBox());
        }

        private void OnTextBoxDoubleClick(object sender, EventArgs e)
        {
            this.GetComponent().RaiseDoubleClick(true);
        }

        private void OnTextBoxClick(object sender, EventArgs e)
        {
            this.GetComponent().RaiseClick(true);
        }

        private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
        {
            this.ForwardMouseMove(e, this.GetTextBox());
        }

        /// <summary>
        /// SetDisplayText raises the settingText flag, so only user edits pass this guard.
        /// </summary>
        private void OnTextBoxTextChanged(object sender, EventArgs e)
        {
            if (!this.IsSettingText())
            {
                bool completed = false;
                // Set by HandleKeyPress for a typed character in Append mode; TryAutoComplete then
                // selects the completed option, and that selection path updates text and raises
                // the events, so the plain text-change path is skipped.
                if (this.IsAutoCompletePending())
                {
                    this.SetAutoCompletePending(false);
                    completed = this.TryAutoComplete();
                }
                if (!completed)
                {
                    this.GetComponent().RaiseTextChanged();
                    this.SyncSelectionWithText();
                    this.SetTextFromSelection(false);
                }
                // The drawn text run mirrors the TextBox, so switching to the list-only mode shows
                // the current text.
                this.textRun.Text(this.GetTextBox().Text);
                this.SetModified(true);
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            this.GetComponent().RaiseKeyDown(e);
            if (!e.Handled)
            {
                // Delete with no selection first selects the character after the caret: text "abc"
                // with the caret at 1 selects "b". The key itself is then left to the TextBox, as
                // HandleKeyDown does not handle Delete.
                if (this.IsEditable() && (e.KeyData == Keys.Delete))
                {
                    TextBox box = this.GetTextBox();
                    if ((box.SelectionLength == 0) && (box.SelectionStart < box.Text.Length))
                    {
                        box.Select(box.SelectionStart, 1);
                    }
                }
                this.HandleKeyDown(e);
            }
        }

        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            if (!this.IsDisposing() && !this.IsSuppressed())
            {
                // Focus changes while the popup is suspended are ignored so opening the list does
                // not reset selection or focus state.
                if ((this.GetPopup() == null) || !this.GetPopup().GetSuspended())
                {
                    if (!this.IsDesignMode())
                    {
                        this.SetFocused(true);
                        this.UpdateLayout();
                        // Select-all is skipped when suppressed or when the list is open; when the
                        // focus came from a mouse press inside the TextBox it is deferred to
                        // OnTextBoxMouseUp.
                        if (this.IsSelectAllSuppressed() || this.IsPopupVisible())
                        {
                            this.SetSelectAllOnMouseUp(false);
                        }
                        else if (!InputUtil.IsMouseDownInControl(this.editor.GetTextBox()))
                        {
                            this.editor.GetTextBox().SelectAll();
                        }
                        else
                        {
                            this.SetSelectAllOnMouseUp(true);
                        }
                    }
                }
            }
        }

        private void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            if (!this.IsSuppressed() && ((this.GetPopup() == null) || !this.GetPopup().GetSuspended()))
            {
                bool flag = false;
                // Form.ActiveForm is null when no form of this application is active. In that case
                // an open popup is committed and RaiseLostFocus() runs after the layout update.
                if (Form.ActiveForm == null)
                {
                    if (this.IsPopupVisible())
                    {
                        this.GetPopup().CommitPopup();
                    }
                    flag = true;
                }
                // Collapses the text selection so the unfocused box shows no highlighted text.
                this.editor.GetTextBox().Select(0, 0);
                if (this.IsFocused())
                {
                    this.SetFocused(false);
                    this.UpdateLayout();
                    if (flag)
                    {
                        this.GetComponent().RaiseLostFocus();
                    }
                }
            }
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            if (!this.IsEditable())
            {
                this.GetComponent().RaiseKeyUp(e);
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!this.IsEditable())
            {
                this.GetComponent().RaiseKeyPress(e);
                if (!e.Handled)
                {
                    this.HandleKeyPress(e);
                }
            }
        }

        /// <summary>
        /// The editable mode anchors the popup to the TextBox; the list-only mode returns null.
        /// </summary>
        internal override System.Windows.Forms.Control GetDropDownControl()
        {
            if (this.IsEditable())
            {
                return this.GetTextBox();
            }
            return null;
        }

        /// <summary>
        /// A negative delta moves to the next option, a positive one to the previous, and zero does
        /// nothing; the result tells whether the selection moved to a different option.
        /// </summary>
        internal override bool ProcessMouseWheel(MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                return this.SelectNextItem();
            }
            return ((e.Delta > 0) && this.SelectPreviousItem());
        }

        internal override void HideToolTipsBeforeShow()
        {
            base.HideToolTipsBeforeShow();
            // Called before the popup shows; stamping the time and syncing the selection lets the
            // opened list highlight the option matching the text.
            this.lastInputTicks = DateTime.UtcNow.Ticks;
            this.SyncSelectionWithText();
            // Alt+Down sets IsOpenedByKeyboard() around SetPopupVisible, so opening from the
            // keyboard keeps the current text selection.
            if (!this.IsOpenedByKeyboard() && !this.IsReadOnly())
            {
                this.editor.SelectAllText();
            }
        }

        /// <summary>
        /// Runs the component's Validating and Validated events; a cancelled Validating leaves the
        /// element active and skips Validated and the close.
        /// </summary>
        private void CommitValue(bool close)
        {
            this.SetActive(false);
            CancelEventArgs e = new CancelEventArgs(false);
            this.GetComponent().RaiseValidating(e);
            if (!e.Cancel)
            {
                if (close)
                {
                    // Closing with true stores the committed snapshot and raises ChangeCommitted
                    // before the text is selected.
                    this.CloseDropDown(true);
                    this.editor.SelectAllText();
                }
                this.GetComponent().RaiseValidated(EventArgs.Empty);
            }
            else
            {
                this.SetActive(true);
            }
        }

        private void ClearError()
        {
            if (this.IsErrorShown())
            {
                this.SetErrorText(string.Empty);
                this.SetErrorShown(false);
            }
        }

        /// <summary>
        /// Returns whether the text may be committed, clearing any earlier error first.
        /// </summary>
        private bool ValidateText()
        {
            this.ClearError();
            bool flag = true;
            // Only when IsEditable() is true and data mapping is on must the text equal some item's text,
            // ignoring case. Empty text always passes.
            if (this.IsEditable() && this.GetComboBox().UseDataMapping)
            {
                string text = this.GetTextBox().Text;
                if (!string.IsNullOrEmpty(text))
                {
                    flag = false;
                    // Example: options "Red" and "Green"; "red" passes because the comparison
                    // ignores case, while "Blu" fails and its text is put into the error message.
                    // SyncSelectionWithText compares exactly, so "red" passes here without being
                    // selected there.
                    for (int i = 0; i < this.items.Count; i++)
                    {
                        string other = this.items[i].Text();
                        if (string.Compare(other, text, true) == 0)
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                if (!flag)
                {
                    this.SetErrorText(string.Format(CultureInfo.CurrentCulture, this.dataMappingFormat, new object[] { text }));
                    this.SetErrorShown(true);
                }
            }
            return flag;
        }

        internal void CloseDropDown(bool raiseChangeCommitted)
        {
            // The popup is hidden in every case; the snapshot and the ChangeCommitted event apply
            // only while IsEditing() is true.
            this.SetPopupVisible(false);
            if (this.IsEditing())
            {
                this.SetModified(false);
                if (this.GetComboBox().UseDataMapping)
                {
                    this.GetComboBox().SaveSelectedValue();
                }
                // The current text becomes the new snapshot, so a later Escape returns to this
                // value rather than to the one on entry.
                this.savedText = this.GetTextBox().Text;
                if (raiseChangeCommitted)
                {
                    this.GetComponent().RaiseChangeCommitted();
                }
            }
            this.ResetTypedPrefix();
        }

        /// <summary>
        /// Cancels an edit: restores the saved value or text, raises ChangeCanceled, and then
        /// commits if a commit was pending, so listeners still get Validating for the restored
        /// value.
        /// </summary>
        internal override void OnInitialize()
        {
            this.ClearError();
            if (this.IsEditing())
            {
                if (this.GetComboBox().UseDataMapping)
                {
                    this.GetComboBox().RestoreSelectedValue();
                }
                else
                {
                    if (this.GetTextBox().Text != this.savedText)
                    {
                        // Restored with SetDisplayText so OnTextBoxTextChanged ignores it; the
                        // TextChanged event is raised here only when the text differed.
                        this.SetDisplayText(this.savedText);
                        this.GetComponent().RaiseTextChanged();
                    }
                    this.SyncSelectionWithText();
                }
                this.SetModified(false);
                // Marks the text as set from the selection so a following UpdateTextFromSelection
                // does not overwrite the restored text.
                this.SetTextFromSelection(true);
                this.GetComponent().RaiseChangeCanceled();
                this.editor.SelectAllText();
                if (this.IsCommitPending())
                {
                    this.CommitValue(false);
                }
            }
            this.ResetTypedPrefix();
        }

        /// <summary>
        /// The index is looked up in the component's Items, which also holds hidden and disabled
        /// options, so it can differ from the item's position in items.
        /// </summary>
        internal int GetSelectedIndex()
        {
            this.OpenDropDown(true);
            if (this.selectedItem != null)
            {
                return this.GetComboBox().Items.IndexOf(this.selectedItem.GetComponent());
            }
            return -1;
        }

        internal InputOptionElement GetSelectedItem()
        {
            this.OpenDropDown(true);
            return this.selectedItem;
        }

        internal void SetSelectedItem(InputOptionElement value)
        {
            this.selectedItem = value;
        }

        internal int GetHighlightedIndex()
        {
            this.OpenDropDown(false);
            if (this.highlightedItem != null)
            {
                return this.GetComboBox().Items.IndexOf(this.highlightedItem.GetComponent());
            }
            return -1;
        }

        internal InputOptionElement GetHighlightedItem()
        {
            this.OpenDropDown(false);
            return this.highlightedItem;
        }

        /// <summary>
        /// Does nothing when the same element is passed again, so HighlightedIndexChanged is raised
        /// only on a real change.
        /// </summary>
        internal void SetHighlightedItem(InputOptionElement value)
        {
            if (!object.ReferenceEquals(this.highlightedItem, value))
            {
                this.HighlightItem(value, true);
                this.GetComboBox().RaiseHighlightedIndexChanged();
            }
        }

        internal string GetDataMappingFormat()
        {
            return this.dataMappingFormat;
        }

        internal void SetDataMappingFormat(string value)
        {
            this.dataMappingFormat = value;
        }

        internal System.Windows.Forms.TextBox GetTextBox()
        {
            return this.editor.GetTextBox();
        }

        internal bool IsReadOnly()
        {
            return this.GetTextBox().ReadOnly;
        }

        internal string GetText()
        {
            return this.GetTextBox().Text;
        }

        /// <summary>
        /// While the panel initializes, or before it is attached, only the displayed text is set
        /// and no events are raised.
        /// </summary>
        internal void SetText(string text)
        {
            C1InputPanel inputPanel = this.GetComponent().InputPanel;
            if ((inputPanel == null) || inputPanel.Initializing)
            {
                this.SetDisplayText(text);
                return;
            }
            this.OpenDropDown(false);
            // Events fire only when the text actually differs; the selection is synced again in
            // every case.
            if (this.GetText() != text)
            {
                this.SetDisplayText(text);
                this.SetModified(true);
                this.SetTextFromSelection(false);
                this.GetComponent().RaiseTextChanged();
            }
            this.SyncSelectionWithText();
            if (!this.IsEditable())
            {
                // When IsEditable() is false, the text is forced to the matched item's text, or to empty
                // when nothing matches.
                this.UpdateTextFromSelection(false, true);
            }
            // CloseDropDown(false) stores the new value as the Escape snapshot without raising
            // RaiseChangeCommitted().
            this.CloseDropDown(false);
        }

        internal long GetLastInputTicks()
        {
            return this.lastInputTicks;
        }

        internal void SetLastInputTicks(long value)
        {
            this.lastInputTicks = value;
        }

        /// <summary>
        /// Sets both the TextBox and the drawn text under the settingText flag, so the TextBox's
        /// TextChanged handler ignores it; any shown error is cleared first.
        /// </summary>
        internal void SetDisplayText(string text)
        {
            this.ClearError();
            this.SetSettingText(true);
            this.GetTextBox().Text = text;
            this.textRun.Text(text);
            this.SetSettingText(false);
        }

        internal void OpenDropDown(bool syncSelection)
        {
            // Rebuilds items from the data manager and, when syncSelection is true, matches the selection to
            // the text again. Most getters and selection methods call it first so the list
            // reflects current data. Skipped while the panel initializes or is in design mode, and
            // ResetTypedPrefix runs whenever the guard passes.
            if (!this.IsRebuildingItems() && !this.IsItemListValid())
            {
                // The rebuildingItems flag stops a nested call from starting a second rebuild
                // while this one runs.
                this.SetRebuildingItems(true);
                C1InputPanel inputPanel = this.GetComponent().InputPanel;
                if (((inputPanel != null) && !inputPanel.Initializing) && !inputPanel.InDesignMode)
                {
                    // When this guard is not passed the list stays marked invalid, so a later call
                    // rebuilds it once initialization or design mode is over.
                    this.GetComboBox().RebuildItemsFromDataManager();
                    if (!this.IsItemListValid())
                    {
                        this.RebuildItemList();
                    }
                    if (syncSelection)
                    {
                        this.SyncSelectionWithText();
                    }
                }
                this.SetRebuildingItems(false);
                this.ResetTypedPrefix();
            }
        }

        /// <summary>
        /// Collects the visible, enabled options into items and their texts into the completion
        /// source, then marks the list valid. Example: a visible group header, a disabled option A
        /// and an enabled option B give first = header, last = B and items = [B].
        /// </summary>
        internal void RebuildItemList()
        {
            this.firstVisibleElement = null;
            this.lastVisibleElement = null;
            this.items.Clear();
            // In Suggest mode the custom source is detached from the TextBox while it is refilled
            // and attached again at the end.
            if (this.autoCompleteMode == InputAutoCompleteMode.Suggest)
            {
                this.editor.GetTextBox().AutoCompleteCustomSource = null;
            }
            this.autoCompleteSource.Clear();
            foreach (InputElement element in this.GetDropDownContent().GetItems())
            {
                InputOptionElement option;
                if (!element.IsVisible())
                {
                    continue;
                }
                if (this.firstVisibleElement == null)
                {
                    this.firstVisibleElement = element;
                }
                this.lastVisibleElement = element;
                if (!element.IsEnabled())
                {
                    continue;
                }
                option = element as InputOptionElement;
                if (option == null)
                {
                    continue;
                }
                this.items.Add(option);
                this.autoCompleteSource.Add(option.Text());
            }
            if (this.autoCompleteMode == InputAutoCompleteMode.Suggest)
            {
                this.editor.GetTextBox().AutoCompleteCustomSource = this.autoCompleteSource;
            }
            this.SetItemListValid(true);
        }

        internal void SelectItem(InputOptionElement item, bool close)
        {
            this.CommitSelection(item, close, false);
        }

        /// <summary>
        /// Makes item the selection in this order: highlight, selection, text, selection events,
        /// data position, and last the optional commit.
        /// </summary>
        internal void CommitSelection(InputOptionElement item, bool close, bool commit)
        {
            this.OpenDropDown(false);
            // An autocomplete in progress keeps typedPrefix, which SelectByPrefix has just set.
            if (!this.IsAutoCompletePending())
            {
                this.ResetTypedPrefix();
            }
            if (!object.ReferenceEquals(this.selectedItem, item))
            {
                InputComboBox inputComboBox = this.GetComboBox();
                if (!object.ReferenceEquals(this.highlightedItem, item))
                {
                    if (this.highlightedItem != null)
                    {
                        this.highlightedItem.SetExpanded(false);
                    }
                    this.HighlightItem(item, true);
                    inputComboBox.RaiseHighlightedIndexChanged();
                }
                this.selectedItem = item;
                this.SetTextFromSelection(false);
                // When commit is true the list is not closed here, because CommitValue(true)
                // closes it after Validating passes.
                this.UpdateTextFromSelection(close && (!commit), true);
                inputComboBox.RaiseSelectedIndexChanged();
                inputComboBox.CheckSelectedValueChanged();
                inputComboBox.SyncDataPosition();
                if (commit)
                {
                    this.CommitValue(true);
                }
            }
            else
            {
                // The same item is selected again: only the text is refreshed when it drifted, and
                // no selection events are raised.
                string text = (item != null) ? item.Text() : string.Empty;
                if (this.GetTextBox().Text != text)
                {
                    this.SetTextFromSelection(false);
                    this.UpdateTextFromSelection(close && (!commit), true);
                }
                // When the item is the same, the commit happens only if IsEditing() is true.
                if (commit && this.IsEditing())
                {
                    this.CommitValue(true);
                }
            }
        }

        /// <summary>
        /// Matches the selection to the TextBox text, raising the highlight and selection events
        /// only when either element actually changed.
        /// </summary>
        internal void SyncSelectionWithText()
        {
            InputOptionElement previousSelectedItem = this.selectedItem;
            InputOptionElement previousHighlightedItem = this.highlightedItem;
            if (previousHighlightedItem != null)
            {
                previousHighlightedItem.SetExpanded(false);
                this.highlightedItem = null;
            }
            string text = this.GetTextBox().Text;
            InputComboBox inputComboBox = this.GetComboBox();
            if (inputComboBox.UseDataMapping)
            {
                // With data mapping, empty text clears the selection and a non-empty text needs an
                // exact, case-sensitive match; with no match the previous selection is kept and
                // highlighted again.
                if (string.IsNullOrEmpty(text))
                {
                    this.selectedItem = null;
                }
                else
                {
                    bool flag = false;
                    foreach (InputOptionElement Item in this.items)
                    {
                        if (Item.Text() == text)
                        {
                            flag = true;
                            this.HighlightItem(Item, true);
                            this.selectedItem = Item;
                            break;
                        }
                    }
                    if (!flag && (this.selectedItem != null))
                    {
                        this.HighlightItem(this.selectedItem, true);
                    }
                }
            }
            else
            {
                // Without data mapping the first option whose text starts with the typed text,
                // ignoring case, is selected: with "gr" and options "Blue" and "Green", "Green" is
                // chosen. No match leaves nothing selected.
                this.selectedItem = null;
                if (!string.IsNullOrEmpty(text))
                {
                    foreach (InputOptionElement Item in this.items)
                    {
                        if (string.Compare(Item.Text(), 0, text, 0, text.Length, true) == 0)
                        {
                            this.HighlightItem(Item, true);
                            this.selectedItem = Item;
                            break;
                        }
                    }
                }
            }
            if (!object.ReferenceEquals(previousHighlightedItem, this.highlightedItem))
            {
                inputComboBox.RaiseHighlightedIndexChanged();
            }
            if (!object.ReferenceEquals(previousSelectedItem, this.selectedItem))
            {
                inputComboBox.RaiseSelectedIndexChanged();
                inputComboBox.CheckSelectedValueChanged();
                inputComboBox.SyncDataPosition();
            }
        }

        /// <summary>
        /// Moves the highlight to item, or clears it for null, and expands the new one.
        /// </summary>
        internal void HighlightItem(InputOptionElement item, bool scrollIntoView)
        {
            if (this.highlightedItem != null)
            {
                this.highlightedItem.SetExpanded(false);
            }
            this.highlightedItem = item;
            if (item != null)
            {
                if (this.IsPopupVisible())
                {
                    if (scrollIntoView)
                    {
                        ScrollContent frameworkServices = this.GetDropDownContent().GetScrollContent();
                        Rectangle r = item.GetBoundsIn(frameworkServices);
                        ElementCollection arrangedItems = this.GetDropDownContent().GetItems();
                        int index = arrangedItems.IndexOf(item);
                        // Walks back to the nearest visible element before the item; when it is a
                        // group header its bounds join the scroll target so the header scrolls
                        // into view with its first option.
                        while (index > 0)
                        {
                            index--;
                            Element2 previousElement = arrangedItems.GetAt(index);
                            if (previousElement.IsVisible())
                            {
                                if (!(previousElement is GroupHeaderElement))
                                {
                                    break;
                                }
                                r = Rectangle.Union(r, previousElement.GetBoundsIn(frameworkServices));
                                break;
                            }
                        }
                        // Scrolls only while the popup is visible and scrollIntoView is true. The item is
                        // still marked expanded below in every case.
                        frameworkServices.EnsureVisible(r);
                    }
                }
                item.SetExpanded(true);
            }
        }

        /// <summary>
        /// Copies the selected option's text into the TextBox once; callers reset the
        /// text-from-selection flag first to force the update. With no selection the text is
        /// cleared only when clearWhenNoSelection is true.
        /// </summary>
        private void UpdateTextFromSelection(bool close, bool clearWhenNoSelection)
        {
            if (!this.IsTextFromSelection())
            {
                this.SetTextFromSelection(true);
                if (this.selectedItem != null)
                {
                    string str = this.selectedItem.Text();
                    if (this.GetTextBox().Text != str)
                    {
                        this.SetDisplayText(str);
                        this.SetModified(true);
                        this.GetComponent().RaiseTextChanged();
                    }
                }
                else if (clearWhenNoSelection && (this.GetTextBox().Text != string.Empty))
                {
                    this.SetDisplayText(string.Empty);
                    this.SetModified(true);
                    this.GetComponent().RaiseTextChanged();
                }
            }
            // The close request runs even when IsTextFromSelection() skips the text update.
            if (close)
            {
                this.CloseDropDown(true);
            }
        }

        internal void ResetTypedPrefix()
        {
            this.typedPrefix = string.Empty;
        }

        /// <summary>
        /// Returns the first option whose text starts with prefix, ignoring case, or null for an
        /// empty prefix or no match. Example: options Apple, Apricot and Banana with Apricot
        /// selected; "ap" searched from the selection returns Apricot, searched from the start
        /// returns Apple.
        /// </summary>
        private InputOptionElement FindItem(string prefix, bool fromSelection)
        {
            if (!string.IsNullOrEmpty(prefix))
            {
                this.OpenDropDown(true);
                int index = 0;
                if (fromSelection && (this.selectedItem != null))
                {
                    // A selection the list no longer holds (hidden or disabled) searches from the start.
                    index = Math.Max(0, this.items.IndexOf(this.selectedItem));
                }
                for (int i = index; i < this.items.Count; i++)
                {
                    InputOptionElement a = this.items[i];
                    if (string.Compare(a.Text(), 0, prefix, 0, prefix.Length, true) == 0)
                    {
                        return a;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Completes typed text to an option: the search from the current selection comes first so
        /// repeated typing stays on the same option, then the search from the start.
        /// </summary>
        private bool TryAutoComplete()
        {
            string typedText = this.GetTextBox().Text;
            InputOptionElement item = this.FindItem(typedText, true);
            if (item == null)
            {
                item = this.FindItem(typedText, false);
            }
            if (item != null)
            {
                // Example: typed "ban" completes to "Banana" and the box selects the 3 added
                // characters "ana", so the next keystroke replaces them.
                int start = typedText.Length;
                this.SelectItem(item, false);
                this.GetTextBox().Select(start, this.GetTextBox().Text.Length - start);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A prefix with no match leaves typedPrefix unchanged, so the next character is appended
        /// to the last prefix that did match.
        /// </summary>
        private void SelectByPrefix(string prefix)
        {
            InputOptionElement item = this.FindItem(prefix, false);
            if (item != null)
            {
                this.typedPrefix = prefix;
                // The pending flag is raised only around SelectItem so CommitSelection keeps the
                // prefix just stored.
                this.SetAutoCompletePending(true);
                this.SelectItem(item, false);
                this.SetAutoCompletePending(false);
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Measures from the top of the first visible element to the bottom of the
        /// dropDownItemCount-th option, or to the last visible element when the count is not
        /// positive or does not limit the list; 0 when nothing is visible.
        /// </summary>
        internal int GetDropDownHeight()
        {
            XView view = this.GetPopup().GetView();
            if ((this.firstVisibleElement != null) && (this.lastVisibleElement != null))
            {
                int top = view.GetElementBounds(this.firstVisibleElement).Top;
                int bottom = 0;
                if ((this.dropDownItemCount > 0) && (this.dropDownItemCount < this.items.Count))
                {
                    // Example: a count of 8 and 20 options measure to the bottom of items[7]; a
                    // header above the first option is included because the top comes from
                    // firstVisibleElement.
                    bottom = view.GetElementBounds(this.items[this.dropDownItemCount - 1]).Bottom;
                }
                else
                {
                    bottom = view.GetElementBounds(this.lastVisibleElement).Bottom;
                }
                return (bottom - top);
            }
            return 0;
        }

        internal int GetDropDownWidth()
        {
            XView view = this.GetPopup().GetView();
            if ((this.firstVisibleElement != null) && (this.lastVisibleElement != null))
            {
                int top = view.GetElementBounds(this.firstVisibleElement).Top;
                int bottom = view.GetElementBounds(this.lastVisibleElement).Bottom;
                return (bottom - top);
            }
            return 0;
        }

        /// <summary>
        /// Highlights the option offset places from item in items and returns it. Example: 5
        /// options, item at index 4 and offset 1 give index 5, outside the list, so item is
        /// returned unchanged.
        /// </summary>
        internal InputOptionElement MoveItemBy(InputOptionElement item, int offset)
        {
            bool flag = false;
            if (this.items.Count > 0)
            {
                // A step outside the list leaves the highlight unchanged and only marks item
                // expanded again.
                int index = this.items.IndexOf(item) + offset;
                if ((index >= 0) && (index < this.items.Count))
                {
                    item = this.items[index];
                    this.SetHighlightedItem(item);
                    flag = true;
                }
            }
            if (!flag)
            {
                item.SetExpanded(true);
            }
            return item;
        }

        internal void SelectFirstItem()
        {
            this.OpenDropDown(false);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                this.SelectItem(this.items[0], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
        }

        internal void SelectLastItem()
        {
            this.OpenDropDown(false);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                this.SelectItem(this.items[this.items.Count - 1], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Selects the option after the current one, using the highlight while the list is open and
        /// the selection otherwise. With no current option the first is chosen; at the last one it
        /// stays there. Returns true only when it moved forward.
        /// </summary>
        internal bool SelectNextItem()
        {
            bool flag = false;
            this.OpenDropDown(true);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                int index = 0;
                InputOptionElement a = this.IsPopupVisible() ? this.highlightedItem : this.selectedItem;
                if (a != null)
                {
                    int num2 = this.items.IndexOf(a) + 1;
                    if (num2 < this.items.Count)
                    {
                        index = num2;
                        flag = true;
                    }
                    else if (num2 == this.items.Count)
                    {
                        index = this.items.Count - 1;
                    }
                }
                this.SelectItem(this.items[index], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
            return flag;
        }

        internal bool SelectPreviousItem()
        {
            bool flag = false;
            this.OpenDropDown(true);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                int index = 0;
                InputOptionElement a = this.IsPopupVisible() ? this.highlightedItem : this.selectedItem;
                if (a != null)
                {
                    int num2 = this.items.IndexOf(a) - 1;
                    if (num2 >= 0)
                    {
                        index = num2;
                        flag = true;
                    }
                }
                // With no current option, or at the first one, index 0 is selected and false is
                // returned.
                this.SelectItem(this.items[index], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
            return flag;
        }

        /// <summary>
        /// Jumps dropDownItemCount options forward, clamped to the last. Example: 20 options,
        /// current at 15 and a count of 8 give 23, clamped to 19; with no current option index 0 is
        /// selected.
        /// </summary>
        internal void PageDown()
        {
            this.OpenDropDown(true);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                int index = 0;
                InputOptionElement a = this.IsPopupVisible() ? this.highlightedItem : this.selectedItem;
                if (a != null)
                {
                    // A current option missing from items counts as -1, so a count of 8 lands on
                    // index 7.
                    int num2 = this.items.IndexOf(a) + this.dropDownItemCount;
                    if (num2 < this.items.Count)
                    {
                        index = num2;
                    }
                    else if (num2 >= this.items.Count)
                    {
                        index = this.items.Count - 1;
                    }
                }
                this.SelectItem(this.items[index], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Jumps dropDownItemCount options back; a result below 0, such as 5 - 8 = -3, selects
        /// index 0.
        /// </summary>
        internal void PageUp()
        {
            this.OpenDropDown(true);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                int index = 0;
                InputOptionElement a = this.IsPopupVisible() ? this.highlightedItem : this.selectedItem;
                if (a != null)
                {
                    int num2 = this.items.IndexOf(a) - this.dropDownItemCount;
                    if (num2 >= 0)
                    {
                        index = num2;
                    }
                }
                this.SelectItem(this.items[index], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Handles only unmodified keys and Alt combinations; other modifiers fall through
        /// unhandled.
        /// </summary>
        internal void HandleKeyDown(KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        // Fills in the text from the selection without clearing typed text when
                        // nothing is selected, then commits only when ValidateText passes; outside
                        // an edit it just closes the list.
                        this.UpdateTextFromSelection(false, false);
                        if (!this.IsEditing())
                        {
                            this.SetPopupVisible(false);
                            this.ResetTypedPrefix();
                        }
                        else if (this.ValidateText())
                        {
                            this.CommitValue(true);
                        }
                        e.Handled = true;
                        break;

                    case Keys.Escape:
                        // The list is hidden before OnInitialize restores the snapshot, so
                        // restoring the text does not act on an open list.
                        this.SetPopupVisible(false);
                        this.OnInitialize();
                        e.Handled = true;
                        break;

                    case Keys.F4:
                        this.SetPopupVisible(!this.IsPopupVisible());
                        e.Handled = true;
                        break;

                    case Keys.Up:
                        this.SelectPreviousItem();
                        e.Handled = true;
                        break;

                    case Keys.Down:
                        this.SelectNextItem();
                        e.Handled = true;
                        break;

                    case Keys.PageUp:
                        this.PageUp();
                        e.Handled = true;
                        break;

                    case Keys.PageDown:
                        this.PageDown();
                        e.Handled = true;
                        break;

                    case Keys.Home:
                        // Home and End move the selection only in the list-only mode; in the
                        // editable mode they stay with the TextBox for caret movement.
                        if (!this.IsEditable())
                        {
                            this.SelectFirstItem();
                            e.Handled = true;
                        }
                        break;

                    case Keys.End:
                        if (!this.IsEditable())
                        {
                            this.SelectLastItem();
                            e.Handled = true;
                        }
                        break;
                }
            }
            else if (e.Modifiers == Keys.Alt)
            {
                if (this.IsPopupVisible())
                {
                    if (e.KeyCode == Keys.Up)
                    {
                        this.SetPopupVisible(false);
                        e.Handled = true;
                    }
                }
                else if (e.KeyCode == Keys.Down)
                {
                    // The flag lasts only for the SetPopupVisible call, during which
                    // HideToolTipsBeforeShow reads it.
                    this.SetOpenedByKeyboard(true);
                    this.SetPopupVisible(true);
                    this.SetOpenedByKeyboard(false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles printable characters and Backspace for both modes; an unhandled character is
        /// left to the TextBox.
        /// </summary>
        internal void HandleKeyPress(KeyPressEventArgs e)
        {
            int keyChar = e.KeyChar;
            if (keyChar != 8)
            {
                if (keyChar == 0x263b)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (!this.IsReadOnly() && (!this.IsEditable() && (this.typedPrefix.Length > 0)))
            {
                this.typedPrefix = this.typedPrefix.Substring(0, this.typedPrefix.Length - 1);
                if (this.typedPrefix.Length == 0)
                {
                    this.SelectFirstItem();
                }
                else
                {
                    this.SelectByPrefix(this.typedPrefix);
                }
                e.Handled = true;
                return;
            }
            // Space opens the list in the list-only mode only while no prefix is typed, so a space
            // inside a prefix such as "new y" is still searched.
            if (((e.KeyChar == ' ') && !this.IsEditable()) && (this.typedPrefix.Length == 0))
            {
                if (!this.IsPopupVisible())
                {
                    this.SetPopupVisible(true);
                }
                e.Handled = true;
            }
            else if (!this.IsReadOnly() && (e.KeyChar >= ' '))
            {
                // When IsEditable() is true, the selected text is removed and the key is left unhandled,
                // so the TextBox inserts the character itself.
                if (this.IsEditable())
                {
                    // The selected text is removed under the settingText flag, so
                    // OnTextBoxTextChanged ignores this step and reacts only to the inserted
                    // character.
                    this.SetSettingText(true);
                    this.GetTextBox().SelectedText = string.Empty;
                    this.SetSettingText(false);
                    // Only Append mode completes in OnTextBoxTextChanged; Suggest relies on the
                    // TextBox's own suggestion list.
                    this.SetAutoCompletePending(this.autoCompleteMode == InputAutoCompleteMode.Append);
                }
                else
                {
                    // When IsEditable() is false, a key never edits text directly; it extends the prefix
                    // and jumps to the first matching item.
                    this.SelectByPrefix(this.typedPrefix + e.KeyChar.ToString());
                    e.Handled = true;
                }
            }
        }

        public override void OnLeave(EventArgs e)
        {
            if (!this.IsEditable())
            {
                this.GetPanel().SetHovered(false);
            }
            // LostFocus is raised only when the popup is not suspended, so moving focus into the
            // popup does not count as leaving.
            if ((this.GetPopup() == null) || !this.GetPopup().GetSuspended())
            {
                this.GetComponent().RaiseLostFocus();
            }
        }

        internal InputAutoCompleteMode GetAutoCompleteMode()
        {
            return this.autoCompleteMode;
        }

        /// <summary>
        /// Tears down the TextBox's own completion settings when leaving Suggest and sets them up
        /// when entering it; the custom source is the shared autoCompleteSource that
        /// RebuildItemList refills.
        /// </summary>
        internal void SetAutoCompleteMode(InputAutoCompleteMode value)
        {
            if (this.autoCompleteMode != value)
            {
                System.Windows.Forms.TextBox textBox = this.editor.GetTextBox();
                if (this.autoCompleteMode == InputAutoCompleteMode.Suggest)
                {
                    textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                    textBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
                    textBox.AutoCompleteCustomSource = null;
                }
                this.autoCompleteMode = value;
                if (this.autoCompleteMode == InputAutoCompleteMode.Suggest)
                {
                    textBox.AutoCompleteCustomSource = this.autoCompleteSource;
                    textBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
                    textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
                }
            }
        }

        internal int GetDropDownItemCount()
        {
            return this.dropDownItemCount;
        }

        /// <summary>
        /// Accepts any value; zero, a negative count or one at least the option count makes
        /// GetDropDownHeight measure up to the last visible element.
        /// </summary>
        internal void SetDropDownItemCount(int value)
        {
            this.dropDownItemCount = value;
        }

        internal System.Windows.Forms.HorizontalAlignment GetTextAlignment()
        {
            return this.textAlignment;
        }

        /// <summary>
        /// The style cache is dropped only on a real change so ApplyStyle maps the new alignment.
        /// </summary>
        internal void SetTextAlignment(System.Windows.Forms.HorizontalAlignment value)
        {
            if (this.textAlignment != value)
            {
                this.textAlignment = value;
                this.ResetStyleCache();
            }
        }

        /// <summary>
        /// Returns the live list, which RebuildItemList clears and refills in place.
        /// </summary>
        internal List<InputOptionElement> GetItems()
        {
            return this.items;
        }

        /// <summary>True while the text is the selected option's text, set from the selection.</summary>
        private bool IsTextFromSelection()
        {
            return this.textFromSelection;
        }

        private void SetTextFromSelection(bool value)
        {
            this.textFromSelection = value;
        }

        /// <summary>True while a typed character is to be completed to an option's text.</summary>
        private bool IsAutoCompletePending()
        {
            return this.autoCompletePending;
        }

        private void SetAutoCompletePending(bool value)
        {
            this.autoCompletePending = value;
        }

        /// <summary>True while the options are built again, so the building does not start itself.</summary>
        private bool IsRebuildingItems()
        {
            return this.rebuildingItems;
        }

        private void SetRebuildingItems(bool value)
        {
            this.rebuildingItems = value;
        }

        /// <summary>True while the list of options is up to date with the items.</summary>
        private bool IsItemListValid()
        {
            return this.itemListValid;
        }

        internal void SetItemListValid(bool value)
        {
            this.itemListValid = value;
        }

        /// <summary>True while the list opens by Alt+Down, which leaves the text unselected.</summary>
        private bool IsOpenedByKeyboard()
        {
            return this.openedByKeyboard;
        }

        private void SetOpenedByKeyboard(bool value)
        {
            this.openedByKeyboard = value;
        }

        /// <summary>True while the text matches no option of a data-mapped list and the error text says so.</summary>
        private bool IsErrorShown()
        {
            return this.errorShown;
        }

        private void SetErrorShown(bool value)
        {
            this.errorShown = value;
        }

        // The settings as the component reads and sets them.

        internal TextBox Element
        {
            // Exposes the TextBox of the editor.
            get { return this.GetTextBox(); }
        }

        internal string Text
        {
            get { return this.GetText(); }
            set { this.SetText(value); }
        }

        /// <summary>True for a combo box whose text can be typed, false for a drop-down list.</summary>
        internal bool ListVisible
        {
            get { return this.IsEditable(); }
            // Setting the value switches the layout through ApplyEditableLayout, which rebuilds
            // the tree only on a change.
            set { this.ApplyEditableLayout(value); }
        }

        internal InputAutoCompleteMode AutoCompleteMode
        {
            get { return this.GetAutoCompleteMode(); }
            set { this.SetAutoCompleteMode(value); }
        }

        internal System.Windows.Forms.HorizontalAlignment TextAlign
        {
            get { return this.GetTextAlignment(); }
            set { this.SetTextAlignment(value); }
        }

        internal int MaxDropDownItems
        {
            get { return this.GetDropDownItemCount(); }
            set { this.SetDropDownItemCount(value); }
        }

        internal bool GripHandleVisible
        {
            get { return this.GetDropDownContent().IsGripVisible(); }
            // The grip lives on the drop-down content, so this reads and writes its setting.
            set { this.GetDropDownContent().SetGripVisible(value); }
        }

        internal string MismatchValueErrorText
        {
            get { return this.GetDataMappingFormat(); }
            set { this.SetDataMappingFormat(value); }
        }

        /// <summary>Whether the list of options is up to date; false has it built again at once from the items (of a bound list too), so the caller can index them.</summary>
        internal bool UpdateItems
        {
            set
            {
                this.SetItemListValid(value);
                if (!value)
                    this.OpenDropDown(false);
            }
        }

        internal InputOptionElement SelectedListItem
        {
            get { return this.GetSelectedItem(); }
            // Sets the selection field directly, without updating the text, the highlight or
            // raising events; the getter still refreshes the list first.
            set { this.SetSelectedItem(value); }
        }

        internal InputOptionElement HighlightedListItem
        {
            get { return this.GetHighlightedItem(); }
            // Unlike SelectedListItem, setting this raises HighlightedIndexChanged when the
            // highlight changes.
            set { this.SetHighlightedItem(value); }
        }

        internal void SelectListItem(InputOptionElement item, bool close)
        {
            // Selects without committing; close also closes the list and stores the snapshot.
            this.SelectItem(item, close);
        }
    }
}
