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
        private HorizontalStack textCell = null;
        private TextRun textRun = null;
        private System.Windows.Forms.HorizontalAlignment textAlignment;
        private string savedText;
        private string typedPrefix;
        private int dropDownItemCount;
        private InputAutoCompleteMode autoCompleteMode;
        private InputOptionElement selectedItem;
        private InputOptionElement highlightedItem;
        private List<InputOptionElement> items;
        private AutoCompleteStringCollection autoCompleteSource;
        private Element2 firstVisibleElement;
        private Element2 lastVisibleElement;
        private string dataMappingFormat = null;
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

        internal InputComboBoxElement(InputComboBox A_0) : base(A_0)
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
            this.dataMappingFormat = InputPanelDefaults.InvalidValueMessage;
            System.Windows.Forms.TextBox textBox = this.editor.GetTextBox();
            // The TextBox is single line with at most 250 characters. Return and Tab are not
            // accepted, so they reach the key handlers. It is not a tab stop itself.
            textBox.MaxLength = 250;
            textBox.Multiline = false;
            textBox.AcceptsReturn = false;
            textBox.AcceptsTab = false;
            textBox.TabStop = false;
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
        /// Tears down and rebuilds the element tree in one of two arrangements; nothing happens
        /// when the state already matches. The popup is disposed first because the hosted content
        /// changes.
        /// </summary>
        internal void ApplyEditableLayout(bool A_0)
        {
            if (this.IsEditable() != A_0)
            {
                this.SetEditable(A_0);
                this.DisposePopup();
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
                    this.ResetTypedPrefix();
                    this.textRun.RequestLayout();
                }
                this.ResetStyleCache();
            }
        }

        internal override int GetElementHeight()
        {
            // Returns -1 when dockPanel's height is fixed, otherwise its current height.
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

        internal void OnTextBoxMouseWheel(object A_0, MouseEventArgs A_1)
        {
            ListPopup g = this.GetListPopup();
            if ((g != null) && g.Visible && (this.items.Count > 0))
            {
                // Each wheel notch scrolls the open list by 20 pixels, with the sign of Delta.
                // Ctrl multiplies by dropDownItemCount, so with the default 8 a notch scrolls 160.
                int y = (A_1.Delta < 0) ? -20 : 20;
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

        internal override void SetElementHeight(int A_0)
        {
            this.dockPanel.SetHeight(A_0);
        }

        internal override void SetElementWidth(int A_0)
        {
            this.dockPanel.SetWidth(A_0);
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

        internal override void ApplyStyle(VisualStyleTheme A_0)
        {
            BorderStyle2 alignment;
            InputStyle style = this.GetComponent().Style;
            this.SetStyle(style.ReadStyleFrom(A_0.GetCoreStyle(CoreStyles.TopAlignedElement)));
            this.ApplyDefaultMargin();
            if (this.IsEditable())
            {
                this.dockPanel.SetStyle(A_0.GetCoreStyle(CoreStyles.OuterElement));
                InputStyle r2 = style.Clone();
                r2.VerticalAlignment(InputContentAlignment.Near);
                // Left, Center and Right map to Near, Center and Far.
                switch (this.textAlignment)
                {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        r2.HorizontalAlignment(InputContentAlignment.Near);
                        break;

                    case System.Windows.Forms.HorizontalAlignment.Center:
                        r2.HorizontalAlignment(InputContentAlignment.Center);
                        break;

                    case System.Windows.Forms.HorizontalAlignment.Right:
                        r2.HorizontalAlignment(InputContentAlignment.Far);
                        break;
                }
                TextStyle frameworkElement = r2.ReadStyleFrom(A_0.GetComboBoxStyle(ComboBoxStyles.TextArea));
                frameworkElement.Image(A_0.GetComboBoxTextArea());
                frameworkElement.BottomStyle().Image(A_0.GetComboBoxTextAreaDisabled());
                frameworkElement.TopStyle().Image(A_0.GetComboBoxTextAreaHot());
                this.editor.SetStyle(frameworkElement);
                frameworkElement = A_0.GetComboBoxStyle(ComboBoxStyles.DropDownEditable).Clone();
                frameworkElement.Image(A_0.GetComboBoxDropDown());
                frameworkElement.TopStyle().Image(A_0.GetComboBoxDropDownHot());
                frameworkElement.LeftStyle().Image(A_0.GetComboBoxDropDownPressed());
                frameworkElement.BottomStyle().Image(A_0.GetComboBoxDropDownDisabled());
                this.GetPanel().SetStyle(frameworkElement);
            }
            else
            {
                TextStyle frameworkElement3 = A_0.GetComboBoxStyle(ComboBoxStyles.DropDownNotEditable);
                this.GetPanel().SetStyle(frameworkElement3);
                this.dockPanel.SetStyle(A_0.GetComboBoxStyle(ComboBoxStyles.DockPanel));
                this.textCell.SetStyle(A_0.GetComboBoxStyle(ComboBoxStyles.TextCell));
                TextStyle DockStyle = style.CreateElement(A_0, this, false);
                // textAlignment maps Left to Solid and Right to Dotted; Center and any other value
                // map to Dashed. These are passed as the HorizontalAlign value.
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
                // HotkeyPrefix.None draws '&' in item text literally instead of as an underlined
                // mnemonic.
                this.textRun.Style().HotkeyPrefix(System.Drawing.Text.HotkeyPrefix.None);
                this.textRun.Style().HorizontalAlign(alignment);
                if (this.textRun.Style().BottomStyle() != null)
                {
                    this.textRun.Style().BottomStyle().HotkeyPrefix(System.Drawing.Text.HotkeyPrefix.None);
                    this.textRun.Style().BottomStyle().HorizontalAlign(alignment);
                }
            }
            this.dropDownCell.SetStyle(A_0.GetComboBoxStyle(ComboBoxStyles.DropDownCell));
            // The arrow cell is 16 pixels wide, and the arrow takes the size of its style image.
            this.dropDownCell.SetWidth(0x10);
            this.dropDownArrow.SetStyle(A_0.GetComboBoxStyle(ComboBoxStyles.DropDownArrow));
            this.dropDownArrow.SetSize(this.dropDownArrow.Style().Image().Size);
        }

        internal override void DrawFocusRectangle(Graphics A_0, C1InputPanel A_1)
        {
            if (!this.IsEditable())
            {
                Rectangle bounds = A_1.GetElementBounds(this.dockPanel);
                Rectangle rectangle2 = A_1.GetElementBounds(this.textCell);
                // The focus rectangle runs from the left of dockPanel to 3 pixels past the right
                // of textCell, then shrinks 2 pixels per side. With dockPanel at X 10 and textCell
                // at X 12, width 100, the width is 105 before and 101 after, starting at X 12.
                bounds.Width = ((rectangle2.X - bounds.X) + rectangle2.Width) + 3;
                bounds.Inflate(-2, -2);
                System.Windows.Forms.ControlPaint.DrawFocusRectangle(A_0, bounds, Color.Black, Color.White);
            }
        }

        protected override void OnStateChanged(Element2.ElementState A_0)
        {
            // Runs only when the enabled flag in A_0 differs from the current enabled state.
            if ((this.editor != null) && (this.IsEnabled() != ((A_0 & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)))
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
            this.OpenDropDown(false);
        }

        internal override void OnElementChanged(Element2 A_0)
        {
            InputOptionElement item = A_0 as InputOptionElement;
            // Only elements in items, the visible enabled options, trigger a commit.
            if ((item != null) && (this.items.IndexOf(item) >= 0))
            {
                this.CommitSelection(item, false, true);
            }
            // The list closes also when the chosen option was selected already.
            base.OnElementChanged(A_0);
        }

        public override bool IsInputKey(Keys A_0)
        {
            // Return and Escape are claimed while the popup is visible or IsEditing() is true, so
            // HandleKeyDown receives them.
            if ((this.IsPopupVisible() || this.IsEditing()) && ((A_0 == Keys.Return) || (A_0 == Keys.Escape)))
            {
                return true;
            }
            if (!this.IsReadOnly() && !this.IsEditable())
            {
                // When IsEditable() is false and the TextBox is writable, Up and Down are claimed so they
                // move the selection.
                if ((A_0 == Keys.Up) || (A_0 == Keys.Down))
                {
                    return true;
                }
            }
            return base.IsInputKey(A_0);
        }

        /// <summary>
        /// Alt+Down and Alt+Up open and close the list also as dialog keys: under Mono the form
        /// takes an arrow key with Alt to move the focus before the text box sees it.
        /// </summary>
        public override bool ProcessDialogKey(Keys keyData)
        {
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

        public override void OnEnter(EventArgs A_0)
        {
            if (!this.IsEditable())
            {
                this.GetPanel().SetHovered(true);
            }
            base.OnEnter(A_0);
            // The snapshot is retaken only when not suppressed and the popup is not suspended, so
            // focus returning during a suspended popup keeps the earlier snapshot.
            if (!this.IsSuppressed() && ((this.GetPopup() == null) || !this.GetPopup().GetSuspended()))
            {
                this.ResetTypedPrefix();
                if (this.GetComboBox().UseDataMapping)
                {
                    this.GetComboBox().SaveSelectedValue();
                }
                this.savedText = this.GetTextBox().Text;
                this.OpenDropDown(true);
                this.GetComponent().RaiseGotFocus();
            }
            if (this.editor.IsVisible())
            {
                this.editor.GetTextBox().Focus();
            }
        }

        private void OnTextBoxMouseUp(object A_0, MouseEventArgs A_1)
        {
            this.ForwardMouseUp(A_1, this.GetTextBox());
            if ((A_1.Button == System.Windows.Forms.MouseButtons.Left) && this.IsSelectAllOnMouseUp())
            {
                this.editor.GetTextBox().SelectAll();
            }
            this.SetSelectAllOnMouseUp(false);
        }

        public override void OnValidating(CancelEventArgs A_0)
        {
            if (this.IsEditing() || this.IsCommitPending())
            {
                // A failed ValidateText cancels without calling the base handler. When the base
                // handler cancels, SetActive(true) is restored.
                if (!this.ValidateText())
                {
                    A_0.Cancel = true;
                }
                else
                {
                    this.SetActive(false);
                    base.OnValidating(A_0);
                    if (A_0.Cancel)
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

        public override void OnKeyDown(KeyEventArgs A_0)
        {
            if (!this.IsEditable())
            {
                this.GetComponent().RaiseKeyDown(A_0);
                if (!A_0.Handled)
                {
                    this.HandleKeyDown(A_0);
                }
            }
        }

        private void OnTextBoxKeyPress(object A_0, KeyPressEventArgs A_1)
        {
            this.GetComponent().RaiseKeyPress(A_1);
            if (!A_1.Handled)
            {
                this.HandleKeyPress(A_1);
            }
        }

        private void OnTextBoxKeyUp(object A_0, KeyEventArgs A_1)
        {
            this.GetComponent().RaiseKeyUp(A_1);
        }

        private void OnTextBoxMouseDown(object A_0, MouseEventArgs A_1)
        {
            this.ForwardMouseDown(A_1, this.GetTextBox());
        }

        private void OnTextBoxDoubleClick(object A_0, EventArgs A_1)
        {
            this.GetComponent().RaiseDoubleClick(true);
        }

        private void OnTextBoxClick(object A_0, EventArgs A_1)
        {
            this.GetComponent().RaiseClick(true);
        }

        private void OnTextBoxMouseMove(object A_0, MouseEventArgs A_1)
        {
            this.ForwardMouseMove(A_1, this.GetTextBox());
        }

        private void OnTextBoxTextChanged(object A_0, EventArgs A_1)
        {
            if (!this.IsSettingText())
            {
                bool completed = false;
                if (this.IsAutoCompletePending())
                {
                    this.SetAutoCompletePending(false);
                    completed = this.TryAutoComplete();
                }
                // A successful completion already went through SelectItem, which updates the
                // selection and the text. The plain text-changed path runs only when nothing was
                // completed.
                if (!completed)
                {
                    this.GetComponent().RaiseTextChanged();
                    this.SyncSelectionWithText();
                    this.SetTextFromSelection(false);
                }
                // The drawn textRun always mirrors the TextBox text, whichever path ran.
                this.textRun.Text(this.GetTextBox().Text);
                this.SetModified(true);
            }
        }

        private void OnTextBoxKeyDown(object A_0, KeyEventArgs A_1)
        {
            this.GetComponent().RaiseKeyDown(A_1);
            if (!A_1.Handled)
            {
                if (this.IsEditable() && (A_1.KeyData == Keys.Delete))
                {
                    TextBox box = this.GetTextBox();
                    // Delete with no selection selects the one character after the caret, so the
                    // key removes a selection rather than acting on an empty one. Delete at the
                    // end of the text is left alone.
                    if ((box.SelectionLength == 0) && (box.SelectionStart < box.Text.Length))
                    {
                        box.Select(box.SelectionStart, 1);
                    }
                }
                this.HandleKeyDown(A_1);
            }
        }

        private void OnTextBoxGotFocus(object A_0, EventArgs A_1)
        {
            if (!this.IsDisposing() && !this.IsSuppressed())
            {
                if ((this.GetPopup() == null) || !this.GetPopup().GetSuspended())
                {
                    if (!this.IsDesignMode())
                    {
                        this.SetFocused(true);
                        this.UpdateLayout();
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

        private void OnTextBoxLostFocus(object A_0, EventArgs A_1)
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
                // Clears the selection highlight so no selected text shows while the TextBox is
                // unfocused.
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

        public override void OnKeyUp(KeyEventArgs A_0)
        {
            if (!this.IsEditable())
            {
                this.GetComponent().RaiseKeyUp(A_0);
            }
        }

        public override void OnKeyPress(KeyPressEventArgs A_0)
        {
            if (!this.IsEditable())
            {
                this.GetComponent().RaiseKeyPress(A_0);
                if (!A_0.Handled)
                {
                    this.HandleKeyPress(A_0);
                }
            }
        }

        internal override System.Windows.Forms.Control GetDropDownControl()
        {
            if (this.IsEditable())
            {
                return this.GetTextBox();
            }
            return null;
        }

        internal override bool ProcessMouseWheel(MouseEventArgs A_0)
        {
            if (A_0.Delta < 0)
            {
                return this.SelectNextItem();
            }
            return ((A_0.Delta > 0) && this.SelectPreviousItem());
        }

        internal override void HideToolTipsBeforeShow()
        {
            base.HideToolTipsBeforeShow();
            this.lastInputTicks = DateTime.UtcNow.Ticks;
            this.SyncSelectionWithText();
            if (!this.IsOpenedByKeyboard() && !this.IsReadOnly())
            {
                this.editor.SelectAllText();
            }
        }

        private void CommitValue(bool A_0)
        {
            // ao is cleared before the cancelable event and set again if it is cancelled. The
            // event after it fires only on success.
            this.SetActive(false);
            CancelEventArgs e = new CancelEventArgs(false);
            this.GetComponent().RaiseValidating(e);
            if (!e.Cancel)
            {
                if (A_0)
                {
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
                    // dataMappingFormat is a composite format string, and the rejected text is
                    // argument {0}.
                    this.SetErrorText(string.Format(CultureInfo.CurrentCulture, this.dataMappingFormat, new object[] { text }));
                    this.SetErrorShown(true);
                }
            }
            return flag;
        }

        internal void CloseDropDown(bool A_0)
        {
            this.SetPopupVisible(false);
            if (this.IsEditing())
            {
                this.SetModified(false);
                if (this.GetComboBox().UseDataMapping)
                {
                    this.GetComboBox().SaveSelectedValue();
                }
                // Each close takes a new snapshot, so a later Escape reverts only to the value at
                // this close, not to the value on entry.
                this.savedText = this.GetTextBox().Text;
                if (A_0)
                {
                    this.GetComponent().RaiseChangeCommitted();
                }
            }
            this.ResetTypedPrefix();
        }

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
                    // Escape reverts to the snapshot taken in OnEnter or the last CloseDropDown.
                    // The snapshot is the mapped value when data mapping is used, otherwise
                    // savedText, with the selection matched again.
                    if (this.GetTextBox().Text != this.savedText)
                    {
                        this.SetDisplayText(this.savedText);
                        this.GetComponent().RaiseTextChanged();
                    }
                    this.SyncSelectionWithText();
                }
                this.SetModified(false);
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

        internal int GetSelectedIndex()
        {
            this.OpenDropDown(true);
            if (this.selectedItem != null)
            {
                // Returns the index in the combo's Items, not in the filtered items list, so
                // hidden or disabled entries still count.
                return this.GetComboBox().Items.IndexOf(this.selectedItem.GetComponent());
            }
            return -1;
        }

        internal InputOptionElement GetSelectedItem()
        {
            this.OpenDropDown(true);
            return this.selectedItem;
        }

        internal void SetSelectedItem(InputOptionElement A_0)
        {
            this.selectedItem = A_0;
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

        internal void SetHighlightedItem(InputOptionElement A_0)
        {
            // Highlighting the same item again raises no event.
            if (!object.ReferenceEquals(this.highlightedItem, A_0))
            {
                this.HighlightItem(A_0, true);
                this.GetComboBox().RaiseHighlightedIndexChanged();
            }
        }

        internal string GetDataMappingFormat()
        {
            return this.dataMappingFormat;
        }

        internal void SetDataMappingFormat(string A_0)
        {
            this.dataMappingFormat = A_0;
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

        internal void SetText(string A_0)
        {
            C1InputPanel inputPanel = this.GetComponent().InputPanel;
            // Without a panel, or while it initializes, only the displayed text is set. No events
            // fire and no item lookup happens.
            if ((inputPanel == null) || inputPanel.Initializing)
            {
                this.SetDisplayText(A_0);
                return;
            }
            this.OpenDropDown(false);
            if (this.GetText() != A_0)
            {
                this.SetDisplayText(A_0);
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

        internal void SetLastInputTicks(long A_0)
        {
            this.lastInputTicks = A_0;
        }

        internal void SetDisplayText(string A_0)
        {
            this.ClearError();
            this.SetSettingText(true);
            this.GetTextBox().Text = A_0;
            this.textRun.Text(A_0);
            this.SetSettingText(false);
        }

        internal void OpenDropDown(bool A_0)
        {
            // Rebuilds items from the data manager and, when A_0 is true, matches the selection to
            // the text again. Most getters and selection methods call it first so the list
            // reflects current data. Skipped while the panel initializes or is in design mode, and
            // ResetTypedPrefix runs whenever the guard passes.
            if (!this.IsRebuildingItems() && !this.IsItemListValid())
            {
                this.SetRebuildingItems(true);
                C1InputPanel inputPanel = this.GetComponent().InputPanel;
                if (((inputPanel != null) && !inputPanel.Initializing) && !inputPanel.InDesignMode)
                {
                    this.GetComboBox().RebuildItemsFromDataManager();
                    if (!this.IsItemListValid())
                    {
                        this.RebuildItemList();
                    }
                    if (A_0)
                    {
                        this.SyncSelectionWithText();
                    }
                }
                this.SetRebuildingItems(false);
                this.ResetTypedPrefix();
            }
        }

        internal void RebuildItemList()
        {
            // firstVisibleElement and lastVisibleElement count every visible element, including
            // disabled and non-option ones. They exist only for popup sizing.
            this.firstVisibleElement = null;
            this.lastVisibleElement = null;
            this.items.Clear();
            // In Suggest mode the TextBox's custom source is detached while the collection is
            // cleared and refilled, then attached again after.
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
                // items and autoCompleteSource stay one-to-one in content order. items holds only
                // visible, enabled InputOptionElements.
                this.items.Add(option);
                this.autoCompleteSource.Add(option.Text());
            }
            if (this.autoCompleteMode == InputAutoCompleteMode.Suggest)
            {
                this.editor.GetTextBox().AutoCompleteCustomSource = this.autoCompleteSource;
            }
            this.SetItemListValid(true);
        }

        internal void SelectItem(InputOptionElement A_0, bool A_1)
        {
            this.CommitSelection(A_0, A_1, false);
        }

        internal void CommitSelection(InputOptionElement A_0, bool A_1, bool A_2)
        {
            this.OpenDropDown(false);
            if (!this.IsAutoCompletePending())
            {
                this.ResetTypedPrefix();
            }
            if (!object.ReferenceEquals(this.selectedItem, A_0))
            {
                InputComboBox inputComboBox = this.GetComboBox();
                if (!object.ReferenceEquals(this.highlightedItem, A_0))
                {
                    if (this.highlightedItem != null)
                    {
                        this.highlightedItem.SetExpanded(false);
                    }
                    this.HighlightItem(A_0, true);
                    inputComboBox.RaiseHighlightedIndexChanged();
                }
                this.selectedItem = A_0;
                this.SetTextFromSelection(false);
                // Closing is requested only for a selection that is not a commit. A commit closes
                // the list through CommitValue(true) instead.
                this.UpdateTextFromSelection(A_1 && (!A_2), true);
                inputComboBox.RaiseSelectedIndexChanged();
                inputComboBox.CheckSelectedValueChanged();
                inputComboBox.SyncDataPosition();
                if (A_2)
                {
                    this.CommitValue(true);
                }
            }
            else
            {
                // Re-selecting the current item still restores its text if the user edited it. A
                // null item restores empty text.
                string text = (A_0 != null) ? A_0.Text() : string.Empty;
                if (this.GetTextBox().Text != text)
                {
                    this.SetTextFromSelection(false);
                    this.UpdateTextFromSelection(A_1 && (!A_2), true);
                }
                // When the item is the same, the commit happens only if IsEditing() is true.
                if (A_2 && this.IsEditing())
                {
                    this.CommitValue(true);
                }
            }
        }

        internal void SyncSelectionWithText()
        {
            InputOptionElement abq = this.selectedItem;
            InputOptionElement abr = this.highlightedItem;
            if (abr != null)
            {
                abr.SetExpanded(false);
                this.highlightedItem = null;
            }
            string text = this.GetTextBox().Text;
            InputComboBox inputComboBox = this.GetComboBox();
            if (inputComboBox.UseDataMapping)
            {
                if (string.IsNullOrEmpty(text))
                {
                    this.selectedItem = null;
                }
                else
                {
                    bool flag = false;
                    foreach (InputOptionElement Item in this.items)
                    {
                        // With data mapping the match is exact and case-sensitive. When nothing
                        // matches, the previous selectedItem is kept and highlighted again, so
                        // unmatched text does not clear the mapped value.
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
                // Without data mapping the selection is cleared first, so empty or unmatched text
                // always leaves nothing selected.
                this.selectedItem = null;
                if (!string.IsNullOrEmpty(text))
                {
                    foreach (InputOptionElement Item in this.items)
                    {
                        // Case-insensitive prefix match, and the first match in list order wins.
                        // Typing "ap" against "Apple", "Apricot" selects "Apple". Item text
                        // shorter than the typed text never matches.
                        if (string.Compare(Item.Text(), 0, text, 0, text.Length, true) == 0)
                        {
                            this.HighlightItem(Item, true);
                            this.selectedItem = Item;
                            break;
                        }
                    }
                }
            }
            // Events fire only when the reference changed, and only after both fields hold their
            // final values. The highlighted change is raised before the selected change.
            if (!object.ReferenceEquals(abr, this.highlightedItem))
            {
                inputComboBox.RaiseHighlightedIndexChanged();
            }
            if (!object.ReferenceEquals(abq, this.selectedItem))
            {
                inputComboBox.RaiseSelectedIndexChanged();
                inputComboBox.CheckSelectedValueChanged();
                inputComboBox.SyncDataPosition();
            }
        }

        internal void HighlightItem(InputOptionElement A_0, bool A_1)
        {
            if (this.highlightedItem != null)
            {
                this.highlightedItem.SetExpanded(false);
            }
            this.highlightedItem = A_0;
            if (A_0 != null)
            {
                if (this.IsPopupVisible())
                {
                    if (A_1)
                    {
                        ScrollContent frameworkServices = this.GetDropDownContent().GetScrollContent();
                        Rectangle r = A_0.GetBoundsIn(frameworkServices);
                        ElementCollection arrangedItems = this.GetDropDownContent().GetItems();
                        int index = arrangedItems.IndexOf(A_0);
                        // Walks back to the nearest visible element before the item. If it is a
                        // GroupHeaderElement, its bounds join the scroll target, so the header
                        // scrolls into view with the first item of its group. Hidden elements are
                        // skipped, and the walk stops at the first visible one either way.
                        while (index > 0)
                        {
                            index--;
                            Element2 dt2 = arrangedItems.GetAt(index);
                            if (dt2.IsVisible())
                            {
                                if (!(dt2 is GroupHeaderElement))
                                {
                                    break;
                                }
                                r = Rectangle.Union(r, dt2.GetBoundsIn(frameworkServices));
                                break;
                            }
                        }
                        // Scrolls only while the popup is visible and A_1 is true. The item is
                        // still marked expanded below in every case.
                        frameworkServices.EnsureVisible(r);
                    }
                }
                A_0.SetExpanded(true);
            }
        }

        private void UpdateTextFromSelection(bool A_0, bool A_1)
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
                else if (A_1 && (this.GetTextBox().Text != string.Empty))
                {
                    this.SetDisplayText(string.Empty);
                    this.SetModified(true);
                    this.GetComponent().RaiseTextChanged();
                }
            }
            // The close request runs even when IsTextFromSelection() skips the text update.
            if (A_0)
            {
                this.CloseDropDown(true);
            }
        }

        internal void ResetTypedPrefix()
        {
            this.typedPrefix = string.Empty;
        }

        private InputOptionElement FindItem(string A_0, bool A_1)
        {
            if (!string.IsNullOrEmpty(A_0))
            {
                this.OpenDropDown(true);
                int index = 0;
                if (A_1 && (this.selectedItem != null))
                {
                    index = this.items.IndexOf(this.selectedItem);
                }
                for (int i = index; i < this.items.Count; i++)
                {
                    InputOptionElement a = this.items[i];
                    if (string.Compare(a.Text(), 0, A_0, 0, A_0.Length, true) == 0)
                    {
                        return a;
                    }
                }
            }
            return null;
        }

        private bool TryAutoComplete()
        {
            string A_ = this.GetTextBox().Text;
            // Searches from the current selection first, so repeated completion stays on the
            // current entry. It falls back to a search from the start of the list.
            InputOptionElement item = this.FindItem(A_, true);
            if (item == null)
            {
                item = this.FindItem(A_, false);
            }
            if (item != null)
            {
                // Selects the completed tail so the next keystroke replaces it. Typed "ap"
                // completing to "Apple" selects from 2 for 3 characters, "ple".
                int start = A_.Length;
                this.SelectItem(item, false);
                this.GetTextBox().Select(start, this.GetTextBox().Text.Length - start);
                return true;
            }
            return false;
        }

        private void SelectByPrefix(string A_0)
        {
            InputOptionElement item = this.FindItem(A_0, false);
            if (item != null)
            {
                // The prefix is stored only when an item matches, so a keystroke that matches
                // nothing is dropped from the search.
                this.typedPrefix = A_0;
                this.SetAutoCompletePending(true);
                this.SelectItem(item, false);
                this.SetAutoCompletePending(false);
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Popup height in pixels from the top of the first visible element to the bottom of the
        /// dropDownItemCount-th selectable option. With 20 options, a count of 8, the first top at
        /// 0 and items[7] ending at 160, the height is 160. Hidden, disabled or non-option elements
        /// lying between them still fall inside that span. A count of zero or less, or one not
        /// below items.Count, measures down to the last visible element instead. Returns 0 until
        /// RebuildItemList has found a visible element.
        /// </summary>
        internal int GetDropDownHeight()
        {
            XView view = this.GetPopup().GetView();
            if ((this.firstVisibleElement != null) && (this.lastVisibleElement != null))
            {
                int top = view.GetElementBounds(this.firstVisibleElement).Top;
                int bottom = 0;
                // items holds only visible, enabled options, so items[dropDownItemCount - 1] is
                // the Nth selectable option, not the Nth arranged element.
                if ((this.dropDownItemCount > 0) && (this.dropDownItemCount < this.items.Count))
                {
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

        internal InputOptionElement MoveItemBy(InputOptionElement A_0, int A_1)
        {
            bool flag = false;
            if (this.items.Count > 0)
            {
                // A step outside the list leaves the highlight unchanged and only marks A_0
                // expanded again.
                int index = this.items.IndexOf(A_0) + A_1;
                if ((index >= 0) && (index < this.items.Count))
                {
                    A_0 = this.items[index];
                    this.SetHighlightedItem(A_0);
                    flag = true;
                }
            }
            if (!flag)
            {
                A_0.SetExpanded(true);
            }
            return A_0;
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

        internal bool SelectNextItem()
        {
            bool flag = false;
            this.OpenDropDown(true);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                int index = 0;
                // The step starts from the highlighted item while the popup is open, otherwise
                // from the selected item. With no current item, the first item is chosen.
                InputOptionElement a = this.IsPopupVisible() ? this.highlightedItem : this.selectedItem;
                if (a != null)
                {
                    int num2 = this.items.IndexOf(a) + 1;
                    // Returns true only when the step moved to a neighbour. At the last item it
                    // stays on the last item and returns false; OnMouseWheel passes that result
                    // on.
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
                    // At the first item, or with no current item, this selects items[0] and
                    // returns false.
                    if (num2 >= 0)
                    {
                        index = num2;
                        flag = true;
                    }
                }
                this.SelectItem(this.items[index], false);
                this.editor.SelectAllText();
                this.lastInputTicks = DateTime.UtcNow.Ticks;
            }
            return flag;
        }

        internal void PageDown()
        {
            this.OpenDropDown(true);
            if (!this.IsReadOnly() && (this.items.Count > 0))
            {
                int index = 0;
                InputOptionElement a = this.IsPopupVisible() ? this.highlightedItem : this.selectedItem;
                if (a != null)
                {
                    // Steps by dropDownItemCount and clamps to the last item. From index 15 with a
                    // count of 8 in 20 items, 23 becomes 19. A count of 0 keeps the same item.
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
                    // A page step past the top lands on item 0.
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

        internal void HandleKeyDown(KeyEventArgs A_0)
        {
            if (A_0.Modifiers == Keys.None)
            {
                switch (A_0.KeyCode)
                {
                    case Keys.Return:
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
                        A_0.Handled = true;
                        break;

                    case Keys.Escape:
                        this.SetPopupVisible(false);
                        this.OnInitialize();
                        A_0.Handled = true;
                        break;

                    case Keys.F4:
                        this.SetPopupVisible(!this.IsPopupVisible());
                        A_0.Handled = true;
                        break;

                    case Keys.Up:
                        this.SelectPreviousItem();
                        A_0.Handled = true;
                        break;

                    case Keys.Down:
                        this.SelectNextItem();
                        A_0.Handled = true;
                        break;

                    case Keys.PageUp:
                        this.PageUp();
                        A_0.Handled = true;
                        break;

                    case Keys.PageDown:
                        this.PageDown();
                        A_0.Handled = true;
                        break;

                    case Keys.Home:
                        if (!this.IsEditable())
                        {
                            this.SelectFirstItem();
                            A_0.Handled = true;
                        }
                        break;

                    case Keys.End:
                        if (!this.IsEditable())
                        {
                            this.SelectLastItem();
                            A_0.Handled = true;
                        }
                        break;
                }
            }
            else if (A_0.Modifiers == Keys.Alt)
            {
                if (this.IsPopupVisible())
                {
                    if (A_0.KeyCode == Keys.Up)
                    {
                        this.SetPopupVisible(false);
                        A_0.Handled = true;
                    }
                }
                else if (A_0.KeyCode == Keys.Down)
                {
                    this.SetOpenedByKeyboard(true);
                    this.SetPopupVisible(true);
                    this.SetOpenedByKeyboard(false);
                    A_0.Handled = true;
                }
            }
        }

        internal void HandleKeyPress(KeyPressEventArgs A_0)
        {
            int keyChar = A_0.KeyChar;
            // KeyChar 8 is Backspace. When it applies, it trims the typed prefix by one character
            // and re-searches. Trimming to empty goes back to the first item.
            if (keyChar != 8)
            {
                if (keyChar == 0x263b)
                {
                    A_0.Handled = true;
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
                A_0.Handled = true;
                return;
            }
            // Space opens the list only when no prefix has been typed. After a prefix exists,
            // space is a search character, as in "new york".
            if (((A_0.KeyChar == ' ') && !this.IsEditable()) && (this.typedPrefix.Length == 0))
            {
                if (!this.IsPopupVisible())
                {
                    this.SetPopupVisible(true);
                }
                A_0.Handled = true;
            }
            else if (!this.IsReadOnly() && (A_0.KeyChar >= ' '))
            {
                // When IsEditable() is true, the selected text is removed and the key is left unhandled,
                // so the TextBox inserts the character itself.
                if (this.IsEditable())
                {
                    this.SetSettingText(true);
                    this.GetTextBox().SelectedText = string.Empty;
                    this.SetSettingText(false);
                    this.SetAutoCompletePending(this.autoCompleteMode == InputAutoCompleteMode.Append);
                }
                else
                {
                    // When IsEditable() is false, a key never edits text directly; it extends the prefix
                    // and jumps to the first matching item.
                    this.SelectByPrefix(this.typedPrefix + A_0.KeyChar.ToString());
                    A_0.Handled = true;
                }
            }
        }

        public override void OnLeave(EventArgs A_0)
        {
            if (!this.IsEditable())
            {
                this.GetPanel().SetHovered(false);
            }
            if ((this.GetPopup() == null) || !this.GetPopup().GetSuspended())
            {
                this.GetComponent().RaiseLostFocus();
            }
        }

        internal InputAutoCompleteMode GetAutoCompleteMode()
        {
            return this.autoCompleteMode;
        }

        internal void SetAutoCompleteMode(InputAutoCompleteMode A_0)
        {
            if (this.autoCompleteMode != A_0)
            {
                System.Windows.Forms.TextBox textBox = this.editor.GetTextBox();
                // Suggest uses the TextBox's built-in autocomplete over autoCompleteSource; every
                // other mode turns it off. Append is driven from HandleKeyPress instead. On
                // switching off, the mode is set to None before the source is removed. On
                // switching on, the source is set before the mode.
                if (this.autoCompleteMode == InputAutoCompleteMode.Suggest)
                {
                    textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                    textBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
                    textBox.AutoCompleteCustomSource = null;
                }
                this.autoCompleteMode = A_0;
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
        /// No range check. PageUp, PageDown, Ctrl+wheel and GetDropDownHeight all use this value
        /// directly.
        /// </summary>
        internal void SetDropDownItemCount(int A_0)
        {
            this.dropDownItemCount = A_0;
        }

        internal System.Windows.Forms.HorizontalAlignment GetTextAlignment()
        {
            return this.textAlignment;
        }

        internal void SetTextAlignment(System.Windows.Forms.HorizontalAlignment A_0)
        {
            if (this.textAlignment != A_0)
            {
                this.textAlignment = A_0;
                this.ResetStyleCache();
            }
        }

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
            set { this.SetSelectedItem(value); }
        }

        internal InputOptionElement HighlightedListItem
        {
            get { return this.GetHighlightedItem(); }
            set { this.SetHighlightedItem(value); }
        }

        internal void SelectListItem(InputOptionElement item, bool close)
        {
            this.SelectItem(item, close);
        }
    }
}
