using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
  /// <summary>
  /// The InputButton represents a standard Windows button.
  /// </summary>
  [DefaultEvent("Click")]
  public class InputButton
    : InputComponent, IAcceleratorTarget
  {
    /// <summary>
    /// Backing store for DialogResult; unlike the other settings it lives on this component rather
    /// than on the XInputButton element.
    /// </summary>
    private DialogResult _dialogResult;

    /// <summary>
    /// Initializes a new instance of the <see cref="InputButton"/> class.
    /// </summary>
    public InputButton()
    {
    }

    internal override void CreateElement()
    {
      // Most property getters and setters forward to this element, so it must exist before any of
      // them is touched.
      XInputElement = new InputButtonElement(this);
    }

    internal override void InitializeNewItem(InputComponentCollection collection)
    {
      // Only new items added to a collection get the default image and localized caption; loading
      // from XML replaces both.
      this.Image = InputUtil.GetDefaultImage();
      this.Text = Localizer.GetString("Button");
    }

    internal override void Load(XmlNode node)
    {
      // Shared attributes are read first; the button-specific attributes follow and override
      // nothing from the shared set.
      LoadAttributes(node, DisplayFlags.Flag128);
      // CheckOnClick must be read before Pressed, because ResetPressed only clears Pressed when
      // CheckOnClick is already true.
      this.CheckOnClick = InputUtil.Read(node, "checkOnClick", false);
      string s = InputUtil.Read(node, "pressed", string.Empty);
      if (s.Length > 0)
      {
        // bool.Parse throws on anything other than "True" or "False" in any casing, so a malformed
        // attribute aborts the load.
        this.Pressed = bool.Parse(s);
      }
      else
      {
        // With no "pressed" attribute and CheckOnClick false, Pressed keeps whatever value it had
        // before Load.
        this.ResetPressed();
      }
      s = InputUtil.Read(node, "dialogResult", string.Empty);
      if (s.Length > 0)
      {
        // Enum.Parse is case-sensitive here and throws on an unknown name; an absent attribute
        // falls back to None below.
        this.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), s);
      }
      else
      {
        this.DialogResult = DialogResult.None;
      }
      this.AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);
      TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));
      // Parsed with the invariant culture so the "-1, -1" default and saved values read the same
      // on every machine locale.
      s = InputUtil.Read(node, "imageSize", "-1, -1");
      this.ImageSize = (Size)sizeConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
      s = InputUtil.Read(node, "imageAlign", string.Empty);
      if (s.Length > 0)
      {
        this.ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), s);
      }
      else
      {
        this.ImageAlign = InputImageAlignment.MiddleCenter;
      }
      s = InputUtil.Read(node, "imageScaling", string.Empty);
      if (s.Length > 0)
      {
        this.ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), s);
      }
      else
      {
        this.ImageScaling = InputImageScaling.Scale;
      }
      // ImageIndex, ImageKey and Image are applied last, so a stored Image is assigned after the
      // list-based selectors.
      this.ImageIndex = InputUtil.Read(node, "imageIndex", -1);
      this.ImageKey = InputUtil.Read(node, "imageKey", string.Empty);
      // Image is always assigned, even when the attribute is absent, so a missing attribute
      // replaces any earlier image.
      this.Image = InputUtil.ReadImage(node, "image");
    }

    internal override void Save(XmlWriter writer)
    {
      writer.WriteStartElement("button");
      SaveAttributes(writer, DisplayFlags.Flag128);
      // Each attribute equal to its default is omitted, mirroring the defaults Load applies when
      // an attribute is missing.
      InputUtil.Write(writer, "checkOnClick", this.CheckOnClick, false);
      // Pressed is written only while CheckOnClick is true and the button is pressed; any other
      // state round-trips through ResetPressed.
      if (ShouldSerializePressed())
      {
        writer.WriteAttributeString("pressed", this.Pressed.ToString());
      }
      if (this.DialogResult != DialogResult.None)
      {
        writer.WriteAttributeString("dialogResult", this.DialogResult.ToString());
      }
      InputUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
      TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));
      // Invariant culture matches the parse in Load; the default Size(-1,-1) converts to "-1, -1"
      // and is then skipped.
      string s = sizeConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.ImageSize);
      InputUtil.Write(writer, "imageSize", s, "-1, -1");
      if (this.ImageAlign != InputImageAlignment.MiddleCenter)
      {
        writer.WriteAttributeString("imageAlign", this.ImageAlign.ToString());
      }
      if (this.ImageScaling != InputImageScaling.Scale)
      {
        writer.WriteAttributeString("imageScaling", this.ImageScaling.ToString());
      }
      InputUtil.Write(writer, "imageIndex", this.ImageIndex, -1);
      InputUtil.Write(writer, "imageKey", this.ImageKey, string.Empty);
      InputUtil.WriteImage(writer, "image", this.Image);
      writer.WriteEndElement();
    }


    /// <summary>
    /// Gets or sets a value indicating whether the button should toggle its pressed state 
    /// when it is clicked.
    /// </summary>
    /// <value>Defaults to false.</value>
    /// <remarks>
    /// <para>If the CheckOnClick property is set to true and the button is clicked, 
    /// the button is toggled to either the checked or unchecked state.</para>
    /// <para>If the CheckOnClick property is set to false and the button is clicked, 
    /// the button is neither checked nor unchecked; it is simply clicked.</para>
    /// <para> If the CheckOnClick property is set to true and the DialogResult property is set, 
    /// the button will toggle between pressed and not pressed, and then the form will close.</para>
    /// </remarks>
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(false)]
    [LocalizedDescription("InputButton.CheckOnClick", "Indicates whether the button should toggle its pressed state when it is clicked.")]
    [LocalizedCategory("Behavior")]
    public bool CheckOnClick
    {
      get { return XInputButton.IsChecked(); }
      set { XInputButton.SetChecked(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the button is in the pressed state.
    /// </summary>
    /// <value>Defaults to false.</value>
    /// <remarks>
    /// <para>If the pressed state of the button is false, the button control appears raised. 
    /// If the pressed state is true, the button control is in a sunken state.</para>
    /// <para>The Pressed property is persisted only when the CheckOnClick property is true.</para>
    /// </remarks>
    [LocalizedDescription("InputButton.Pressed", "Indicates whether the button is pressed.")]
    [LocalizedCategory("Appearance")]
    public bool Pressed
    {
      get { return XInputButton.IsEnabledState(); }
      set { XInputButton.SetEnabledState(value); }
    }

    /// <summary>
    /// Determines whether the Pressed property is persisted.
    /// </summary>
    /// <returns>true if the Pressed property is persisted; otherwise, false.</returns>
    protected bool ShouldSerializePressed()
    {
      // Pressed is persisted only for a toggle button that is currently down; false is the default
      // and needs no entry.
      return this.CheckOnClick && this.Pressed;
    }

    /// <summary>
    /// Resets the Pressed property to its default value.
    /// </summary>
    protected void ResetPressed()
    {
      // Without CheckOnClick the pressed state is left untouched, so a non-toggle button is never
      // reset here.
      if (this.CheckOnClick)
      {
        this.Pressed = false;
      }
    }

    /// <summary>
    /// Gets or sets the dialog-box result produced in a modal form by clicking the button.
    /// </summary>
    /// <value>Defaults to DialogResult.None.</value>
    /// <remarks>
    /// <para>After not selecting DialogResult.None, by clicking the button, you close the form 
    /// containing the button and return the value of this property.</para>
    /// <para>You typically set the DialogResult property to a member of the DialogResult enumeration.</para>
    /// <para>If DialogResult is set to none other than DialogResult.None and the CheckOnClick property is true, 
    /// the button will toggle between pressed and not pressed, and then the form will close.</para>
    /// </remarks>
    [DefaultValue(DialogResult.None)]
    [LocalizedDescription("InputButton.DialogResult", "The dialog-box result produced in a modal form by clicking the button.")]
    [LocalizedCategory("Behavior")]
    public DialogResult DialogResult
    {
      get { return _dialogResult; }
      set { _dialogResult = value; }
    }

    /// <summary>
    /// Gets or sets the text that is associated with this element.
    /// </summary>
    /// <value>Defaults to empty string ("").</value>
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
    public override string Text
    {
      get { return XInputButton.GetText(); }
      set
      {
        // Null is stored as the empty string, so Text never returns null and null versus "" raises
        // no change event.
        if (value == null) value = string.Empty;
        // TextChanged is raised only when the value actually differs.
        if (this.Text != value)
        {
          XInputButton.SetText(value);
          RaiseTextChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the button will auto ellipsis.
    /// </summary>
    /// <value>Defaults to true.</value>
    [LocalizedDescription("InputButton.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the button.")]
    [LocalizedCategory("Behavior")]
    [DefaultValue(true)]
    public bool AutoEllipsis
    {
      get { return XInputButton.AutoEllipsis; }
      set
      {
        if (this.AutoEllipsis != value)
        {
          XInputButton.AutoEllipsis = value;
          // The panel repaints because ellipsis changes how the text is laid out; a button not yet
          // on a panel skips this.
          C1InputPanel panel = InputPanel;
          if (panel != null)
          {
            panel.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets an image that is displayed on a button element.
    /// </summary>
    /// <value>Defaults to null.</value>
    [Bindable(true)]
    [DefaultValue(null)]
    [Localizable(true)]
    [LocalizedDescription("InputButton.Image", "The image associated with the button.")]
    [LocalizedCategory("Appearance")]
    public Image Image
    {
      get { return XInputButton.GetDisplayImage(); }
      set { XInputButton.SetDisplayImage(value); }
    }

    /// <summary>
    /// Gets the <see cref="ImageList"/> that is associated with the <see cref="C1InputPanel"/>.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageList ImageList
    {
      get
      {
        // A button that is not on a panel has no image list, so ImageIndex and ImageKey resolve
        // against null.
        if (InputPanel == null) return null;
        return InputPanel.ImageList;
      }
    }

    /// <summary>
    /// Gets or sets the index value of the image that is displayed in the button element.
    /// </summary>
    /// <value>Defaults to -1.</value>
    /// <remarks>
    /// The image index refers to the image list that is assigned to the ImageList property of the InputButton.
    /// </remarks>
    [Localizable(true)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(-1)]
    [TypeConverter(typeof(ImageIndexConverter))]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
    [RelatedImageList("ImageList")]
    [LocalizedDescription("InputButton.ImageIndex", "The index of the image in the ImageList.")]
    [LocalizedCategory("Appearance")]
    public int ImageIndex
    {
      get { return XInputButton.GetIndex(); }
      set { XInputButton.SetIndex(value); }
    }

    /// <summary>
    /// Gets or sets the key of the image that is displayed in the button.
    /// </summary>
    /// <value>Defaults to empty string ("").</value>
    [RelatedImageList("ImageList")]
    [Localizable(true)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue("")]
    [TypeConverter(typeof(ImageKeyConverter))]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
    [LocalizedDescription("InputButton.ImageKey", "The image key in the ImageList.")]
    [LocalizedCategory("Appearance")]
    public string ImageKey
    {
      get { return XInputButton.GetTextField(); }
      // Null is stored as the empty string, matching the DefaultValue and the Save comparison
      // against string.Empty.
      set { XInputButton.SetTextField(value ?? string.Empty); }
    }

    /// <summary>
    /// Gets or sets the size of the image that will be displayed on the button.
    /// </summary>
    /// <value>Defaults to (-1,-1).</value>
    [Localizable(true)]
    [DefaultValue(typeof(Size), "-1, -1")]
    [LocalizedDescription("InputButton.ImageSize", "The size of the image that will be displayed on the button.")]
    [LocalizedCategory("Appearance")]
    public Size ImageSize
    {
      get { return XInputButton.GetSize(); }
      set { XInputButton.SetSize(value); }
    }

    /// <summary>
    /// Gets or sets the image alignment.
    /// </summary>
    /// <value>Defaults to <see cref="InputImageAlignment.MiddleCenter"/>.</value>
    [Localizable(true)]
    [DefaultValue(InputImageAlignment.MiddleCenter)]
    [LocalizedDescription("InputButton.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
    [LocalizedCategory("Appearance")]
    public InputImageAlignment ImageAlign
    {
      get { return XInputButton.GetAlignment(); }
      set { XInputButton.SetAlignment(value); }
    }

    /// <summary>
    /// Indicates how the image will be scaled to fit within <see cref="ImageSize"/>.
    /// </summary>
    /// <value>Defaults to <see cref="InputImageScaling.Scale"/>.</value> 
    /// <remarks>
    /// If the imageScaling is set to <b>Scale</b>, the image will be scaled to fit within 
    /// the specified 'imageSize' while maintaining it's aspect ratio.  If it is set to 
    /// <b>Size</b>, the image will be sized to fit 'imageSize' and its aspect ratio will not be maintained.
    /// </remarks>
    [Localizable(true)]
    [DefaultValue(InputImageScaling.Scale)]
    [LocalizedDescription("InputButton.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
    [LocalizedCategory("Appearance")]
    public InputImageScaling ImageScaling
    {
      get { return XInputButton.GetScaling(); }
      set { XInputButton.SetScaling(value); }
    }

    #region InputButton not support these properties.

    /// <summary>
    /// Not supported property.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Bindable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object BoundValue
    {
      get { return base.BoundValue; }
      // Setters here do nothing, so a button ignores binding assignments while still reporting the
      // base values.
      set { }
    }

    /// <summary>
    /// Not supported property.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override object DataSource
    {
      get { return base.DataSource; }
      set { }
    }

    /// <summary>
    /// Not supported property.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string DataField
    {
      get { return base.DataField; }
      set { }
    }

    /// <summary>
    /// Not supported property.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool DisableOnNoData
    {
      get { return base.DisableOnNoData; }
      set { }
    }

    #endregion

    #region Events

    /// <summary>
    /// Fires when the <see cref="Pressed"/> property is changed.
    /// </summary>
    [LocalizedDescription("InputButton.PressedChanged", "Fires when the Pressed property is changed.")]
    [LocalizedCategory("Action")]
    public event EventHandler PressedChanged;

    /// <summary>
    /// Fires the PressedChanged event. 
    /// This method is called by the InputButton when it is updated.
    /// </summary>
    /// <param name="e">Standard <see cref="EventArgs"/> object that is always empty.</param>
    protected virtual void OnPressedChanged(EventArgs e)
    {
      if (PressedChanged != null) PressedChanged(this, e);
    }

    internal void RaisePressedChanged()
    {
      // Events are suppressed after disposal so handlers never see a disposed component.
      if (!IsDisposed)
      {
        OnPressedChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// These hiding declarations remove the inherited events from designers and IntelliSense;
    /// handlers attached here are never raised by this class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler DoubleClick;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler BoundValueChanged;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler ChangeCommitted;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event EventHandler ChangeCanceled;

    #endregion

    /// <summary>
    /// Generates a <see cref="PerformClick"/> event. 
    /// </summary>
    public void PerformClick()
    {
      // The click is fired only when InputUtil.CanClick allows it, so a call on a button that
      // cannot be clicked does nothing.
      if (InputUtil.CanClick(this))
      {
        XInputButton.FireClick();
      }
    }

    internal override NewItemType GetItemType()
    {
      return NewItemType.InputButton;
    }

    internal override bool ShouldAttachBindingEvents
    {
      get { return false; }
    }

    internal override bool SupportDoubleClick
    {
      get { return false; }
    }

    internal InputButtonElement XInputButton
    {
      get { return (InputButtonElement)XInputElement; }
    }
  }
}
