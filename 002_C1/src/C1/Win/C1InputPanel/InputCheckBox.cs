using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
  /// <summary>
  /// The InputCheckbox represents a standard Windows checkbox.
  /// </summary>
  [DefaultEvent("CheckedChanged")]
  public class InputCheckBox
    : InputComponent, IAcceleratorTarget
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="InputCheckBox"/> class.
    /// </summary>
    public InputCheckBox()
    {
    }

    internal override void CreateElement()
    {
      XInputElement = new CheckBoxHost(this);
    }

    internal override void InitializeNewItem(InputComponentCollection collection)
    {
      this.Text = Localizer.GetString("Check Box");
    }

    internal override void Load(XmlNode node)
    {
      // Shared attributes first; ThreeState is read before CheckState so an Indeterminate value is
      // applied with the flag already set.
      LoadAttributes(node, DisplayFlags.None);
      this.ThreeState = InputUtil.Read(node, "threeState", false);
      string s = InputUtil.Read(node, "checkState", string.Empty);
      if (s.Length > 0)
      {
        // Enum.Parse throws on an unknown or wrongly cased state name.
        this.CheckState = (CheckState)Enum.Parse(typeof(CheckState), s);
      }
      else
      {
        this.CheckState = CheckState.Unchecked;
      }
      this.AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);
      s = InputUtil.Read(node, "checkAlign", string.Empty);
      if (s.Length > 0)
      {
        this.CheckAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
      }
      else
      {
        this.CheckAlign = System.Windows.Forms.HorizontalAlignment.Left;
      }
    }

    internal override void Save(XmlWriter writer)
    {
      writer.WriteStartElement("checkBox");
      SaveAttributes(writer, DisplayFlags.None);
      InputUtil.Write(writer, "threeState", this.ThreeState, false);
      // Unchecked is the default and is omitted, matching the fallback in Load.
      if (this.CheckState != CheckState.Unchecked)
      {
        writer.WriteAttributeString("checkState", this.CheckState.ToString());
      }
      InputUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
      if (this.CheckAlign != System.Windows.Forms.HorizontalAlignment.Left)
      {
        writer.WriteAttributeString("checkAlign", this.CheckAlign.ToString());
      }
      writer.WriteEndElement();
    }

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="InputCheckBox"/> allows 
    /// three check states rather than two.
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="InputCheckBox"/> is able to display three check states; otherwise, <c>false</c>. 
    /// The default value is <c>false</c>.
    /// </value>
    /// <remarks>
    /// By default, this property is set to false, meaning that the <see cref="InputCheckBox"/> 
    /// only toggles between the checked or unchecked state. 
    /// If the ThreeState property is set to true, you can have the explicit indeterminate state as well.
    /// </remarks>
    [LocalizedDescription("InputCheckBox.ThreeState", "Indicates whether the InputCheckBox allows three check states rather than two.")]
    [LocalizedCategory("Behavior")]
    [DefaultValue(false)]
    public bool ThreeState
    {
      get { return XInputCheckBox.GetThreeState(); }
      set { XInputCheckBox.SetThreeState(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="InputCheckBox"/> is in the checked state.
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="InputCheckBox"/> is checked or in the indeterminate state; 
    /// otherwise, <c>false</c>. The default value is <c>false</c>.
    /// </value>
    /// <remarks>
    /// The two states of InputCheckBox are checked (true) and unchecked (false), 
    /// default value is false. Except these two states, this element also supports 
    /// the indeterminate state. In the indeterminate state, the Checked value returns true, 
    /// the CheckState property value is <see cref="CheckState.Indeterminate"/>, 
    /// and the <see cref="BoundValue"/> property value is <see cref="DBNull.Value"/>.
    /// </remarks>
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(false)]
    [LocalizedDescription("InputCheckBox.Checked", "Indicates whether the component is in the checked state.")]
    [Bindable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [LocalizedCategory("Appearance")]
    public bool Checked
    {
      get { return XInputCheckBox.GetCheckState() != CheckState.Unchecked; }
      set { XInputCheckBox.SetChecked(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating the state of the <see cref="InputCheckBox"/>.
    /// </summary>
    /// <value>
    /// One of <see cref="CheckState.Checked"/>, <see cref="CheckState.Unchecked"/>, 
    /// <see cref="CheckState.Indeterminate"/>, the default value is <see cref="CheckState.Unchecked"/>.
    /// </value>
    /// <remarks>
    /// Unlike the <see cref="InputCheckBox.Checked"/> property, this property distinguishes 
    /// the checked state from the indeterminate state.
    /// </remarks>
    [DefaultValue(CheckState.Unchecked)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [LocalizedCategory("Appearance")]
    [LocalizedDescription("InputCheckBox.CheckState", "Specifies the state of the component.")]
    [Bindable(true)]
    public CheckState CheckState
    {
      get { return XInputCheckBox.GetCheckState(); }
      set { XInputCheckBox.SetCheckState(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating where the checkbox should be placed within the <see cref="InputCheckBox"/>.
    /// </summary>
    /// <value>Defaults to <see cref="HorizontalAlignment.Left"/>.</value>
    [DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
    [LocalizedCategory("Appearance")]
    [Localizable(true)]
    [LocalizedDescription("InputCheckBox.CheckAlign", "Specifies where the checkbox should be placed within the component.")]
    public HorizontalAlignment CheckAlign
    {
      get { return XInputCheckBox.GetAlignment(); }
      set { XInputCheckBox.SetAlignment(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating the text displayed by the <see cref="InputCheckBox"/>.
    /// </summary>
    /// <value>
    /// A <see cref="String"/> representing the text displayed by the <see cref="InputCheckBox"/>. 
    /// The default value is "".
    /// </value>
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
    public override string Text
    {
      get { return XInputCheckBox.GetText(); }
      set
      {
        // Null is stored as the empty string, so Text never returns null and TextChanged fires
        // only on a real change.
        if(value == null) value = string.Empty;
        if(this.Text != value)
        {
          XInputCheckBox.SetText(value);
          RaiseTextChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the text will auto ellipsis.
    /// </summary>
    /// <value>Defaults to true.</value>
    [DefaultValue(true)]
    [LocalizedDescription("InputCheckBox.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
    [LocalizedCategory("Behavior")]
    public bool AutoEllipsis
    {
      get { return XInputCheckBox.AutoEllipsis; }
      set
      {
        if (this.AutoEllipsis != value)
        {
          XInputCheckBox.AutoEllipsis = value;
          // The panel repaints because ellipsis changes text layout; a check box not yet on a
          // panel skips this.
          C1InputPanel panel = InputPanel;
          if (panel != null)
          {
            panel.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the associated value of the component when the component 
    /// is bound by a <see cref="C1.Win.C1InputPanel.InputBinding"/> object.
    /// </summary>
    public override object BoundValue
    {
      get
      {
        // Returns one of these values: True, False, DBNull.Value.
        switch (CheckState)
        {
          // Checked maps to true, Unchecked to false, and Indeterminate to DBNull.Value.
          case CheckState.Checked:
            return true;
          case CheckState.Unchecked:
            return false;
          default:
            return DBNull.Value;
        }
      }
      set
      {
        // Null is treated as DBNull, so both null and DBNull set the Indeterminate state.
        if (value == null) value = DBNull.Value;
        // Comparing with the current mapped value avoids re-setting the state and raising change
        // events for an equal value.
        if (!object.Equals(this.BoundValue, value))
        {
          if (value is bool)
          {
            this.Checked = (bool)value;
          }
          else if (value is DBNull)
          {
            this.CheckState = CheckState.Indeterminate;
          }
          else if (value is IConvertible)
          {
            // Convertible values use their own ToBoolean with the current culture. For example, 0
            // becomes false and 5 becomes true, while a string that is not a boolean literal
            // throws FormatException.
            this.Checked = ((IConvertible)value).ToBoolean(System.Globalization.CultureInfo.CurrentCulture);
          }
          else
          {
            // Any value that is not a bool, DBNull or IConvertible leaves the box Indeterminate.
            this.CheckState = CheckState.Indeterminate;
          }
        }
      }
    }

    #region Events

    /// <summary>
    /// Fires when the value of the <see cref="Checked"/> property changes.
    /// </summary>
    [LocalizedDescription("InputCheckBox.CheckedChanged", "Fires when the value of the Checked property changes.")]
    [LocalizedCategory("Action")]
    public event EventHandler CheckedChanged;

    /// <summary>
    /// Fires the CheckedChanged event.
    /// This method is called by the InputComponent when it is updated.
    /// </summary>
    /// <param name="e">Standard <see cref="EventArgs"/> object that is always empty.</param>
    protected virtual void OnCheckedChanged(EventArgs e)
    {
      if (CheckedChanged != null) CheckedChanged(this, e);
    }

    internal void RaiseCheckedChanged(EventArgs e)
    {
      if (!IsDisposed)
      {
        // Mouse capture is released before handlers run, so a handler that shows a dialog or moves
        // focus is not left fighting a captured mouse.
        NativeMethods.ReleaseCapture();
        OnCheckedChanged(e);
        // Every checked change also reports a bound-value change, so bindings follow the Checked
        // and CheckState setters.
        RaiseBoundValueChanged(e);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler DoubleClick;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler ChangeCommitted;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler ChangeCanceled;

    #endregion

    internal override NewItemType GetItemType()
    {
      return NewItemType.InputCheckBox;
    }

    protected override Padding DefaultPadding
    {
      // The default padding is 2 pixels on every side.
      get { return new Padding(2);}
    }

    internal override bool SupportDoubleClick
    {
      get { return false; }
    }

    internal CheckBoxHost XInputCheckBox
    {
      get { return (CheckBoxHost)XInputElement; }
    }
  }
}
