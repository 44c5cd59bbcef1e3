/*
 * Wraps a single-line Windows Forms TextBox, hosted in a PositionTextBox child, as an input-panel
 * element and passes the TextBox's events on to the owning component. Text the user types marks
 * the element modified. Enter validates and commits it, Escape restores the last saved text, and
 * outside validation goes through OnValidating. savedText is the shared revert point: SetText sets
 * it, AcceptText sets it after a commit, and focus gain sets it when no edit is pending.
 * CreateChildElements must run before the focus, layout and style members, since they all use
 * editorBox.
 */
namespace C1.Win.C1InputPanel
{
    using Brushes.Framework;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class InputTextBoxElement : InputElement
    {
        /// <summary>
        /// Child element that hosts the real TextBox. It stays null until CreateChildElements runs,
        /// which OnStateChanged checks for.
        /// </summary>
        private PositionTextBox editorBox;
        /// <summary>
        /// Alignment that ApplyStyle maps to Near, Center or Far for the editor box. It starts as
        /// Left, the enum's zero value, and SetAlignment resets the style cache only when the value
        /// actually changes.
        /// </summary>
        private System.Windows.Forms.HorizontalAlignment alignment;
        /// <summary>
        /// Text that RevertText restores on Escape. It stays null until SetText, a focus gain with
        /// no pending edit, or AcceptText first sets it.
        /// </summary>
        private string savedText;

        internal InputTextBoxElement(InputTextBox owner) : base(owner)
        {
        }

        /// <summary>
        /// Runs only while editing or a commit is pending. SetActive(false) comes before validation,
        /// and SetActive(true) after a cancelled one, when the edit is not accepted. The edit is
        /// accepted only when IsEditing() is true.
        /// </summary>
        public override void OnValidating(CancelEventArgs e)
        {
            // When neither flag is set, no validation events are raised and the text is left
            // alone.
            if ((IsEditing() || IsCommitPending()))
            {
                SetActive(false);
                base.OnValidating(e);
                if (e.Cancel)
                {
                    SetActive(true);
                    return;
                }

                // With a commit pending but no edit in progress, validation passes without
                // AcceptText, so savedText and the modified flag keep their values.
                if (IsEditing())
                {
                    AcceptText();
                }
            }
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.editorBox = new PositionTextBox(this);
            this.Children().Add(this.editorBox);
            // The inner box is made single-line, does not take Tab or Enter itself, and is kept
            // out of the tab order. Each of its click, focus, text, key and mouse events is routed
            // to a handler below.
            TextBox containedControl = this.editorBox.GetTextBox();
            // Caps typed input at 250 characters. Text assigned in code through Text is not
            // limited by MaxLength.
            containedControl.MaxLength = 250;
            containedControl.AcceptsTab = false;
            // With TabStop false, focus reaches the inner box only through OnGotFocus, which
            // forwards element focus to it.
            containedControl.TabStop = false;
            containedControl.AcceptsReturn = false;
            containedControl.Multiline = false;
            containedControl.Click += new EventHandler(this.OnEditorClick);
            containedControl.DoubleClick += new EventHandler(this.OnEditorDoubleClick);
            containedControl.TextChanged += new EventHandler(this.OnEditorTextChanged);
            containedControl.GotFocus += new EventHandler(this.OnEditorGotFocus);
            containedControl.LostFocus += new EventHandler(this.OnEditorLostFocus);
            containedControl.KeyDown += new KeyEventHandler(this.OnEditorKeyDown);
            containedControl.KeyUp += new KeyEventHandler(this.OnEditorKeyUp);
            containedControl.KeyPress += new KeyPressEventHandler(this.OnEditorKeyPress);
            containedControl.MouseDown += new MouseEventHandler(this.OnEditorMouseDown);
            containedControl.MouseMove += new MouseEventHandler(this.OnEditorMouseMove);
            containedControl.MouseUp += new MouseEventHandler(this.OnEditorMouseUp);
        }

        /// <summary>
        /// Commits the current text in three steps: it clears the modified flag, makes the text the
        /// new revert point, and raises ChangeCommitted on the owner.
        /// </summary>
        private void AcceptText()
        {
            this.SetModified(false);
            this.savedText = this.GetTextBox().Text;
            base.GetComponent().RaiseChangeCommitted();
        }

        private void RevertText()
        {
            // The component's Text is reassigned only when the box differs from savedText. The
            // modified flag is cleared and ChangeCanceled is raised either way, and all text is
            // then selected.
            if (this.GetTextBox().Text != this.savedText)
            {
                base.GetComponent().Text = this.savedText;
            }
            this.SetModified(false);
            base.GetComponent().RaiseChangeCanceled();
            this.editorBox.SelectAllText();
        }

        /// <summary>
        /// On cancel, SetActive(true) is set and neither accepting nor the owner's Validated happens. With
        /// accept false, a passed validation only raises e().
        /// </summary>
        private void ValidateText(bool accept)
        {
            this.SetActive(false);
            // A fresh argument with Cancel false is made for each call. The owner's Validating
            // handlers set Cancel to reject the text.
            CancelEventArgs E = new CancelEventArgs(false);
            base.GetComponent().RaiseValidating(E);
            if (E.Cancel)
            {
                this.SetActive(true);
            }
            else
            {
                if (accept)
                {
                    this.AcceptText();
                    // Selecting all after a commit matches RevertText, so the committed value is
                    // left highlighted and ready to be typed over.
                    this.editorBox.SelectAllText();
                }
                base.GetComponent().RaiseValidated(EventArgs.Empty);
            }
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the element is passed to the inner TextBox so keystrokes reach the
            // editor handlers.
            this.editorBox.GetTextBox().Focus();
        }

        private void OnEditorMouseDown(object sender, MouseEventArgs e)
        {
            // Mouse events of the inner TextBox are forwarded with that TextBox as the source, so
            // the element reacts to them like any other element.
            this.ForwardMouseDown(e, this.GetTextBox());
        }

        private void OnEditorMouseMove(object sender, MouseEventArgs e)
        {
            this.ForwardMouseMove(e, this.GetTextBox());
        }

        private void OnEditorMouseUp(object sender, MouseEventArgs e)
        {
            this.ForwardMouseUp(e, this.GetTextBox());
            // Works with OnEditorGotFocus. When focus arrived through a mouse press, SelectAll
            // waits for the left-button release, so it comes after the click has placed the caret.
            // The flag is cleared on every mouse up, whichever button was used.
            if ((e.Button == MouseButtons.Left) && this.IsSelectAllOnMouseUp())
            {
                this.editorBox.GetTextBox().SelectAll();
            }
            this.SetSelectAllOnMouseUp(false);
        }

        internal void SetText(string text)
        {
            // savedText and SetModified(false) are set before the assignment raises TextChanged, so a
            // programmatic value becomes the revert target.
            this.savedText = text;
            this.SetModified(false);
            // The SettingText flag wraps the assignment, so OnEditorTextChanged skips
            // SetModified(true) but still raises TextChanged on the owner.
            this.SetSettingText(true);
            this.GetTextBox().Text = text;
            this.SetSettingText(false);
        }

        private void OnEditorClick(object sender, EventArgs e)
        {
            base.GetComponent().RaiseClick(true);
        }

        private void OnEditorDoubleClick(object sender, EventArgs e)
        {
            base.GetComponent().RaiseDoubleClick(true);
        }

        private void OnEditorTextChanged(object sender, EventArgs e)
        {
            // Only user edits mark the box modified. Text set through SetText leaves the flag
            // cleared.
            if (!this.IsSettingText())
            {
                this.SetModified(true);
            }
            base.GetComponent().RaiseTextChanged();
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            // The owner's KeyDown handlers run first. If one of them sets Handled, all the Delete,
            // Enter and Escape handling below is skipped.
            base.GetComponent().RaiseKeyDown(e);
            if (!e.Handled)
            {
                if (e.KeyData == Keys.Delete)
                {
                    TextBox g = this.GetTextBox();
                    // Delete with no selection and the caret before the end selects the next
                    // character, so the key acts on that one-character selection. For example,
                    // with "abc" and the caret at 1, "b" is selected.
                    if ((!g.Multiline && (g.SelectionLength == 0)) && (g.SelectionStart < g.Text.Length))
                    {
                        g.Select(g.SelectionStart, 1);
                    }
                }
                else if ((e.KeyData == Keys.Return) && !this.GetTextBox().AcceptsReturn)
                {
                    // Enter is always consumed here. It validates only while IsEditing() is true.
                    e.Handled = true;
                    if (this.IsEditing())
                    {
                        this.ValidateText(true);
                    }
                }
                else if (e.KeyData == Keys.Escape)
                {
                    e.Handled = true;
                    // Escape reverts first, then validates without accepting, but only if a commit is pending
                    // (IsCommitPending).
                    if (this.IsEditing())
                    {
                        this.RevertText();
                        if (this.IsCommitPending())
                        {
                            this.ValidateText(false);
                        }
                    }
                }
            }
        }

        private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            base.GetComponent().RaiseKeyPress(e);
            // The carriage return that Enter produces is marked handled, so it is not passed on as
            // typed input. This matches the Enter handling in OnEditorKeyDown.
            if ((!e.Handled && (e.KeyChar == '\r')) && !this.GetTextBox().AcceptsReturn)
            {
                e.Handled = true;
            }
        }

        private void OnEditorKeyUp(object sender, KeyEventArgs e)
        {
            base.GetComponent().RaiseKeyUp(e);
        }

        private void OnEditorGotFocus(object sender, EventArgs e)
        {
            // Nothing happens while the element is being disposed or in design mode.
            if (!this.IsDisposing() && !base.IsDesignMode())
            {
                // The IsFocused flag makes GotFocus reach the owner once per focus gain, even if
                // the TextBox reports focus again before losing it.
                if (!this.IsFocused())
                {
                    this.SetFocused(true);
                    // savedText is captured only when IsEditing() is false, so an edit that is still
                    // pending keeps its revert point across focus changes.
                    if (!this.IsEditing())
                    {
                        this.savedText = this.GetTextBox().Text;
                    }
                    this.UpdateLayout();
                    base.GetComponent().RaiseGotFocus();
                }
                // Focus gained by keyboard selects all text at once. Focus gained by a mouse press
                // leaves the selection to OnEditorMouseUp.
                if (!InputUtil.IsMouseDownInControl(this.editorBox.GetTextBox()))
                {
                    this.editorBox.GetTextBox().SelectAll();
                }
                else
                {
                    this.SetSelectAllOnMouseUp(true);
                }
            }
        }

        private void OnEditorLostFocus(object sender, EventArgs e)
        {
            TextBox g = this.editorBox.GetTextBox();
            // On focus loss the selection collapses to position 0 and the caret is scrolled into
            // view, so a long value shows its start.
            g.Select(0, 0);
            g.ScrollToCaret();
            if (this.IsFocused())
            {
                this.SetFocused(false);
                this.UpdateLayout();
                base.GetComponent().RaiseLostFocus();
            }
        }

        internal HorizontalAlignment GetAlignment()
        {
            return this.alignment;
        }

        internal void SetAlignment(HorizontalAlignment value)
        {
            if (this.alignment != value)
            {
                this.alignment = value;
                this.ResetStyleCache();
            }
        }

        internal TextBox GetTextBox()
        {
            return this.editorBox.GetTextBox();
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Return and Escape count as input keys only while IsEditing() is true, so they reach
            // OnEditorKeyDown instead of the form.
            if (this.IsEditing() && ((keyData == Keys.Return) || (keyData == Keys.Escape)))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        internal override int GetElementHeight()
        {
            // Returns -1 when the editor box sizes its height automatically, otherwise its fixed
            // height. GetElementWidth follows the same rule for width.
            if (!this.editorBox.IsHeightAuto())
            {
                return this.editorBox.Height();
            }
            return -1;
        }

        internal override void SetElementHeight(int value)
        {
            this.editorBox.SetHeight(value);
        }

        internal override int GetElementWidth()
        {
            if (!this.editorBox.IsWidthAuto())
            {
                return this.editorBox.Width();
            }
            return -1;
        }

        internal override void SetElementWidth(int value)
        {
            this.editorBox.SetWidth(value);
        }

        internal override Element2 GetElement()
        {
            return this.editorBox;
        }

        internal override void ApplyStyle(VisualStyleTheme theme)
        {
            InputStyle style = base.GetComponent().Style;
            // The element itself takes the owner's style read over the theme's TopAlignedElement
            // style. The editor box gets a clone with vertical Near and a horizontal setting taken
            // from alignment: Left becomes Near, Center stays Center, Right becomes Far.
            this.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TopAlignedElement)));
            base.ApplyDefaultMargin();
            InputStyle element = style.Clone();
            element.VerticalAlignment(InputContentAlignment.Near);
            switch (this.alignment)
            {
                case HorizontalAlignment.Left:
                    element.HorizontalAlignment(InputContentAlignment.Near);
                    break;

                case HorizontalAlignment.Center:
                    element.HorizontalAlignment(InputContentAlignment.Center);
                    break;

                case HorizontalAlignment.Right:
                    element.HorizontalAlignment(InputContentAlignment.Far);
                    break;
            }
            this.editorBox.SetStyle(element.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TextBoxElement)));
        }

        internal override void UpdateLayout()
        {
            TextStyle autoCompleteElement = this.editorBox.Style();
            C1InputPanel inputPanel = base.GetComponent().InputPanel;
            // Nothing changes until the component sits on a panel and the editor box has a style.
            if ((inputPanel != null) && (autoCompleteElement != null))
            {
                VisualStyleTheme xInputPanel = inputPanel.XInputPanel.Style();
                TextStyle element2 = xInputPanel.GetCoreStyle(CoreStyles.TextBoxElement);
                // While hovered or IsFocused() is true, the theme's TopStyle image and fill are used.
                // Otherwise the plain TextBoxElement look is used.
                if (this.editorBox.IsHovered() || this.IsFocused())
                {
                    autoCompleteElement.Image(element2.TopStyle().Image());
                    autoCompleteElement.FillBrush(element2.TopStyle().FillBrush());
                }
                else
                {
                    autoCompleteElement.Image(element2.Image());
                    autoCompleteElement.FillBrush(element2.FillBrush());
                }
                this.RequestRedraw();
            }
        }

        protected override void OnStateChanged(Element2.ElementState state)
        {
            // editorBox is null until CreateChildElements runs. The XOR passes only when the Enabled
            // flag in state differs from IsEnabled().
            if ((this.editorBox != null) && (this.IsEnabled() ^ ((state & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)))
            {
                // For example, if state still has Enabled set but IsEnabled() is now false, the
                // XOR is true and the TextBox is disabled. When the two agree, the TextBox is left
                // as it is.
                this.SetControlEnabled(this.editorBox.GetTextBox(), this.IsEnabled());
            }
        }
    }
}
