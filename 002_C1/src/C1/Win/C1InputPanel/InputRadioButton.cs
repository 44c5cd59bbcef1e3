using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// Represents a Windows radio button within an <see cref="C1InputPanel" />.
    /// </summary>
    /// <remarks>
    /// The InputRadioButton component is similar to the Windows RadioButton control.
    /// You should use this component when you want to give the user a choice between
    /// two or more options.
    /// <para>
    /// The InputRadioButton uses several properties to define its behavior. For example,
    /// the Text property defines the label you want displayed alongside the radio button.
    /// The GroupName property defines which radio button components are mutually exclusive.
    /// That is, only one radio button from any InputRadioButton components that share the same
    /// group name can be selected at any one time. By default, the GroupName property
    /// is empty. This means that all of the InputRadioButton components under the same
    /// group header are mutually exclusive. That is, only one of them can be selected at any one time.
    /// </para>
    /// <para>
    /// The InputRadioButton component raises a <see cref="CheckedChanged" /> event
    /// when the value of its <see cref="Checked" /> property changes, and a
    /// <see cref="SelectedIndexChanged" /> event when the selected radio button
    /// of the group changes.
    /// </para>
    /// </remarks>
    [DefaultEvent("SelectedIndexChanged")]
    public class InputRadioButton : InputComponent, IAcceleratorTarget
    {
        /// <summary>
        /// The list is refilled on every RebuildButtonGroup call, so its contents are only current
        /// right after a rebuild; callers that read it should rebuild first.
        /// </summary>
        internal System.Collections.Generic.List<InputRadioButton> Buttons
        {
            get { return _buttons; }
        }

        // This structure is used to identify which group are we.
        System.Collections.Generic.List<InputRadioButton> _buttons = new System.Collections.Generic.List<InputRadioButton>();
        /// <summary>
        /// Position of this button inside Buttons after the last rebuild, or -1 before any rebuild
        /// or when the button was not found in its own group.
        /// </summary>
        int _buttonIndex = -1;

        /// <summary>
        /// Initializes a new instance of the InputRadioButton class.
        /// </summary>
        public InputRadioButton()
        {
        }

        /// <summary>
        /// The element created here backs every property wrapper below, so XInputRadioButton is
        /// only usable after this runs.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new RadioButtonElement(this);
        }

        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // Only newly added items get a default caption; loaded items take their text from the
            // XML instead.
            Text = Localizer.GetString("Radio Button");
        }

        /// <summary>
        /// Attributes left out of the XML fall back to the same defaults that Save omits, so a
        /// round trip keeps the values.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            LoadAttributes(node, DisplayFlags.None);

            // Checked is assigned before GroupName, so the element sees the check while the button
            // may still be in the default group.
            Checked = InputUtil.Read(node, "checked", false);
            GroupName = InputUtil.Read(node, "groupName", String.Empty);
            AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);
            string align = InputUtil.Read(node, "checkAlign", String.Empty);

            // An empty or absent attribute means Left; any other text must match a
            // HorizontalAlignment name, or Enum.Parse throws and the load fails.
            if (align.Length > 0)
            {
                CheckAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), align);
            }
            else
            {
                CheckAlign = System.Windows.Forms.HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Each value is written only when it differs from its default, matching the defaults Load
        /// reads back.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("radioButton");

            SaveAttributes(writer, DisplayFlags.None);

            InputUtil.Write(writer, "checked", Checked, false);
            InputUtil.Write(writer, "groupName", GroupName, string.Empty);
            InputUtil.Write(writer, "autoEllipsis", AutoEllipsis, true);

            // Left is the default and is not written; Load restores it when the attribute is
            // missing.
            if (CheckAlign != System.Windows.Forms.HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("checkAlign", CheckAlign.ToString());
            }

            writer.WriteEndElement();
        }

        #region Public wrappers for properties
        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="InputRadioButton" /> is in the checked state.
        /// </summary>
        /// <value>True if the <see cref="InputRadioButton" /> is in the checked state; otherwise, false. If the value
        /// is true, all other radio button items in the same group are set to false.
        /// </value>
        /// <remarks>
        /// This property indicates whether or not the radio button is in the checked state.
        /// The default value is false.
        /// <para>
        /// An InputRadioButton component is always associated with a set of similar components.
        /// Checking an InputRadioButton automatically unchecks the other InputRadioButton components
        /// in its group. To unselect a radio button, you set the value of the <see cref="Checked" /> property directly.
        /// You can also use the <see cref="SelectedIndex" /> property to quickly determine which
        /// radio button in a group is checked.
        /// </para>
        /// <para>
        /// To create a set of mutually exclusive radio buttons, you set their <see cref="GroupName" />
        /// properties to the same value. Only one radio button item from the group can be checked at
        /// any one time. Setting the value of the <see cref="Checked" /> property to true
        /// for a particular radio button unchecks all other radio button items in the group.
        /// By default, the GroupName property is empty. This means that all of the InputRadioButton
        /// components under the same group header are mutually exclusive.
        /// </para>
        /// <para>
        /// Whenever a radio button is checked or unchecked, the <see cref="CheckedChanged" />
        /// event is raised. You can use the <see cref="CheckedChanged" /> event to perform
        /// a specific action when a radio button is checked or unchecked.
        /// </para>
        /// </remarks>
        [DefaultValue(false)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("InputRadioButton.Checked", "Indicates whether the component is in the checked state.")]
        [Bindable(true)]
        public bool Checked
        {
            get { return XInputRadioButton.Checked(); }

            set
            {
                XInputRadioButton.Checked(value);
            }
        }

        /// <summary>
        /// Gets or sets the name that specifies which <see cref="InputRadioButton"/> components are mutually exclusive.
        /// </summary>
        /// <remarks>
        /// Radio buttons that have the same value set for their <see cref="GroupName"/>
        /// properties are mutually exclusive.
        /// You can use the <see cref="GroupName"/> property to specify multiple
        /// mutually exclusive sets of radio buttons within the same panel.
        /// <para>
        /// Initially the <see cref="GroupName"/> property is empty. If you don't specify
        /// a value for this property, all of the InputRadioButton components under
        /// the same group header are said to be mutually exclusive.
        /// </para>
        /// <para>
        /// An InputRadioButton component is logically associated with other similar components
        /// under the same group header whose <see cref="GroupName"/> property is set to the same value.
        /// Checking an InputRadioButton component automatically unchecks the other InputRadioButton
        /// components in its group.
        /// </para>
        /// </remarks>
        [DefaultValue("")]
        [Localizable(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("InputRadioButton.GroupName", "The name that specifies which InputRadioButton components are mutually exclusive.")]
        public string GroupName
        {
            get { return XInputRadioButton.Caption(); }

            set
            {
                XInputRadioButton.Caption(value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the radio checkbox on the <see cref="InputRadioButton"/> component.
        /// </summary>
        /// <value>One of the <see cref="HorizontalAlignment"/> values. The default is Left.</value>
        /// <remarks>
        /// You can use the <see cref="CheckAlign"/> property to determine where the
        /// check box of the radio button will appear on the component. For example, if you
        /// wish to have your radio buttons with the check boxes on the right, set this property
        /// to <strong>Right</strong>.
        /// </remarks>
        [DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
        [Localizable(true)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("InputRadioButton.CheckAlign", "Specifies where the radio checkbox should be placed within the component.")]
        public HorizontalAlignment CheckAlign
        {
            get { return XInputRadioButton.CheckAlignment(); }

            set
            {
                XInputRadioButton.CheckAlignment(value);
            }
        }

        /// <summary>
        /// Gets or sets the text associated with the <see cref="InputRadioButton"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="Text"/> property returns the text most recently assigned
        /// to the radio button through the <see cref="Text"/> property. The
        /// returned value may not match what is actually displayed on the radio button
        /// if the <see cref="AutoEllipsis"/> property is set to true.
        /// </remarks>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof (UITypeEditor))]
        public override String Text
        {
            get { return XInputRadioButton.Label(); }

            set
            {
                // Null is stored as an empty string, so Text never returns null.
                if (value == null)
                {
                    value = String.Empty;
                }
                // The event is raised only when the text actually changes, so assigning the same
                // value is silent.
                if (Text != value)
                {
                    XInputRadioButton.Label(value);
                    RaiseTextChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text that extends beyond the width of the <see cref="InputRadioButton" /> component is handled automatically.
        /// </summary>
        /// <value>True if text that does not fit is handled automatically; otherwise, false. The default value is true.</value>
        /// <remarks>
        /// When the value of the <see cref="AutoEllipsis"/> is true, text that extends beyond the
        /// <see cref="InputComponent.Width"/> of the radio button item is handled automatically.
        /// Changing the value repaints the parent panel.
        /// </remarks>
        [DefaultValue(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("InputRadioButton.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
        public bool AutoEllipsis
        {
            get { return XInputRadioButton.AutoEllipsis; }

            set
            {
                // The parent panel is repainted only on a real change, and only if the button is
                // currently hosted in a panel.
                if (AutoEllipsis != value)
                {
                    XInputRadioButton.AutoEllipsis = value;

                    C1InputPanel pan = InputPanel;

                    if (pan != null)
                    {
                        pan.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets index of the child <see cref="InputRadioButton"/> component that is currently selected.
        /// </summary>
        /// <remarks>
        /// This property allows you to quickly determine which
        /// <see cref="InputRadioButton"/> component in the group is selected.
        /// The `SelectedIndex` property value is the index of the child <see cref="InputRadioButton"/>
        /// component that is currently selected. If no components are selected,
        /// `SelectedIndex` is -1. Set `SelectedIndex` to change the value of the <see cref="Checked"/>
        /// property of the child <see cref="InputRadioButton"/> component.
        /// </remarks>
        [Bindable(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                int selectedIdx = -1;

                // While the component is initializing the group is not rebuilt and -1 is reported,
                // because sibling buttons may not all be loaded yet.
                if (!Initializing)
                {
                    // The group is recomputed on each read, so it follows items or group names
                    // that changed since the last call.
                    RebuildButtonGroup();

                    // The result is the first checked button in group order. Example: buttons A, B
                    // and C with only C checked give 2.
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        if (Buttons[i].Checked)
                        {
                            selectedIdx = i;
                            break;
                        }
                    }
                }

                return selectedIdx;
            }

            set
            {
                // Unlike the getter, the setter rebuilds and applies the value even during
                // initialization.
                RebuildButtonGroup();

                // A valid index only checks that button; unchecking the others and raising events
                // is left to the element's Checked setter.
                if (value >= 0 && value < Buttons.Count)
                {
                    Buttons[value].Checked = true;
                }
                else
                {
                    // -1 is the only accepted value outside 0..Count-1 and clears the selection;
                    // any other value, such as 3 in a group of three, throws.
                    if (value != -1)
                    {
                        throw new IndexOutOfRangeException("The value of the SelectedIndex property is out of range.");
                    }
                    bool changed = false;

                    foreach (InputRadioButton button in Buttons)
                    {
                        if (button.Checked)
                        {
                            button.Checked = false;
                            changed = true;
                        }
                    }

                    // SelectedIndexChanged is raised once, and only if at least one button was
                    // actually unchecked.
                    if (changed)
                    {
                        NotifySelectedIndexChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the bound value of the component.
        /// </summary>
        /// <remarks>
        /// Returns and sets the <see cref="SelectedIndex"/> property as an integer value;
        /// DBNull stands for no selection.
        /// </remarks>
        public override object BoundValue
        {
            get
            {
                // -1, meaning no selection, is mapped to DBNull so that data sources see an empty
                // value instead of an index.
                int bound = SelectedIndex;

                if (bound == -1)
                {
                    return DBNull.Value;
                }
                else
                {
                    return bound;
                }
            }

            set
            {
                // Null is treated like DBNull and clears the selection.
                if (value == null)
                {
                    value = DBNull.Value;
                }
                if (value is int)
                {
                    SelectedIndex = (int) value;
                }
                else if (value is DBNull)
                {
                    SelectedIndex = -1;

                }
                else if (value is IConvertible)
                {
                    // Other convertible values such as strings or doubles are converted with the
                    // current culture; text that does not convert throws, and an out-of-range
                    // result makes SelectedIndex throw.
                    SelectedIndex = ((IConvertible) value).ToInt32(CultureInfo.CurrentCulture);
                }
                else
                {
                    // Values that cannot be converted clear the selection rather than throwing.
                    SelectedIndex = -1;
                }
            }
        }

        internal override void RaiseTextChanged()
        {
            // No event is raised after disposal, so handlers never see a disposed component.
            if (!IsDisposed)
            {
                OnTextChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region CheckedChanged
        /// <summary>
        /// Fires when the value of the <see cref="Checked" /> property changes.
        /// </summary>
        [LocalizedCategory("Action")]
        [LocalizedDescription("InputRadioButton.CheckedChanged", "Fires when the value of the Checked property changes.")]
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Raise <see cref="CheckedChanged" /> event.
        /// </summary>
        /// <param name="e">A standard System.EventArgs object.</param>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }

        internal void NotifyCheckedChanged()
        {
            if (!IsDisposed)
            {
                // Mouse capture is released before handlers run, so a handler that opens a dialog
                // or moves focus does not leave the panel holding the mouse.
                NativeMethods.ReleaseCapture();
                OnCheckedChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region SelectedIndexChanged
        /// <summary>
        /// Fires when the value of the <see cref="SelectedIndex" /> property changes.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("InputRadioButton.SelectedIndexChanged", "Fires when the value of the SelectedIndex property changes.")]
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Raise <see cref="SelectedIndexChanged" /> event.
        /// </summary>
        /// <param name="e">A standard System.EventArgs object.</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Bound-value listeners are notified after the SelectedIndexChanged handlers, and only
        /// while the component is not disposed.
        /// </summary>
        internal void NotifySelectedIndexChanged()
        {
            if (!IsDisposed)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
                RaiseBoundValueChanged(EventArgs.Empty);
            }
        }

        #endregion

#pragma warning disable 67

        #region ChangeCommitted

        /// <summary>
        /// Occurs when a change is committed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler ChangeCommitted;
        #endregion

        #region ChangeCanceled

        /// <summary>
        /// Occurs when a change is canceled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler ChangeCanceled;
        #endregion

#pragma warning restore 67

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputRadioButton;
        }

        /// <summary>
        /// Gets the default padding values for the InputRadioButton.
        /// </summary>
        protected override Padding DefaultPadding
        {
            get
            {
                return new Padding(2);
            }
        }

        internal int ButtonIndex
        {
            get { return _buttonIndex; }
        }

        /// <summary>
        /// A group is this button plus every radio button with an equal GroupName between the
        /// nearest group header above it and the next header below it. An empty name groups all
        /// unnamed buttons in the section.
        /// </summary>
        internal void RebuildButtonGroup()
        {
            Buttons.Clear();
            _buttonIndex = -1;
            int index = -1;
            InputComponentCollection coll = null;
            C1InputPanel pan = Owner as C1InputPanel;

            if (pan != null)
            {
                coll = pan.Items;
                index = coll.IndexOf(this);
            }

            // When the button is not hosted in a panel, or is not in its items, it forms a group
            // of one with index 0.
            if (index < 0)
            {
                Buttons.Add(this);
                _buttonIndex = 0;
            }
            else
            {
                // Find first group header
                int n = index - 1;

                // n stops on the preceding header, or at -1 when there is none, so the scan starts
                // at the section's first item.
                while (n >= 0 && !(coll[n] is InputGroupHeader))
                {
                    n--;
                }

                // Find all radio buttons
                string group = GroupName;

                // The scan covers the whole section, including buttons after this one, and stops
                // at the next header or at the end of the items.
                for (int i = n + 1; i < coll.Count; i++)
                {
                    if (coll[i] is InputGroupHeader)
                    {
                        break; // Reached end
                    }
                    else
                    {
                        InputRadioButton c = coll[i] as InputRadioButton;

                        // The names are compared with ordinal string equality, so names that
                        // differ only in case form separate groups.
                        if (c != null && group == c.GroupName)
                        {
                            if (i == index)
                            {
                                // Set before the Add call, so it equals the index this button
                                // receives in Buttons.
                                _buttonIndex = Buttons.Count;
                            }

                            Buttons.Add(c);
                        }
                    }
                }
            }
        }

        internal RadioButtonElement XInputRadioButton
        {
            // The cast assumes that CreateElement has already stored a RadioButtonElement.
            get { return (RadioButtonElement)XInputElement; }
        }
    }
}
