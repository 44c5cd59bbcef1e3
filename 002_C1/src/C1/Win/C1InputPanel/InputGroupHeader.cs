namespace C1.Win.C1InputPanel {
  using System;
  using System.ComponentModel;
  using System.Text;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Globalization;
  using System.Xml;
  using System.Windows.Forms;
  using System.ComponentModel.Design;
  using System.Drawing.Text;

  using global::Util.Localization;

  [DefaultEvent("CollapsedChanged")]
  public class InputGroupHeader : InputComponent, IAcceleratorTarget {
    public InputGroupHeader() {
    }

    /// <summary>
    /// The minimum height of 22 matches DefaultElementHeight, and the header is never horizontally
    /// sizable, matching the HorizontallySizable override below.
    /// </summary>
    internal override void CreateElement() {
      XInputElement = new GroupHeaderElement(this);
      XInputElement.SetElementHeight(22);
      XInputElement.HorizontallySizable = false;
    }

    internal override void InitializeNewItem(InputComponentCollection collection) {
      // New headers get a localized default caption, not an empty one, so they are visible when
      // first added.
      Text = Localizer.GetString("Group");
    }

    #region [Persistence] --------------------------------------------------

    internal override void Load(XmlNode node) {
      // The flag set passed here must match the one in Save, or attributes written by one side are
      // ignored or misread by the other.
      this.LoadAttributes(node,
        DisplayFlags.Flag2 | DisplayFlags.Flag8 | DisplayFlags.Flag16 | DisplayFlags.Flag128
      );
      // BackColor
      string value = InputUtil.Read(node, "backColor0x", string.Empty);
      // The hex form "backColor0x" is the one Save writes; it takes precedence, and the decimal
      // "backColor" attribute is read only when it is absent. A colour saved as FFFF0000 parses
      // back to ARGB 0xFFFF0000, opaque red, because AllowHexSpecifier takes the bits as written,
      // so a set alpha bit yields a negative int without overflow.
      if (value.Length > 0) {
        BackColor = Color.FromArgb(int.Parse(value, NumberStyles.AllowHexSpecifier));
      } else {
        value = InputUtil.Read(node, "backColor", string.Empty);
        if (value.Length > 0)
          BackColor = Color.FromArgb(int.Parse(value));
        else
          ResetBackColor();
      }
      Collapsible = InputUtil.Read(node, "collapsible", false);
      Collapsed = InputUtil.Read(node, "collapsed", false);
      // HotkeyPrefix
      value = InputUtil.Read(node, "hotkeyPrefix", string.Empty);
      if (value.Length > 0) {
        // Enum.Parse is case-sensitive here and throws on a name that is not a HotkeyPrefix
        // member, so a malformed attribute aborts the load rather than falling back to Show.
        HotkeyPrefix = (HotkeyPrefix)Enum.Parse(typeof(HotkeyPrefix), value);
      } else {
        HotkeyPrefix = HotkeyPrefix.Show;
      }
      // TextAlign
      value = InputUtil.Read(node, "textAlign", string.Empty);
      if (value.Length > 0) {
        TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), value);
      } else {
        TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      }
      TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
      // "-1, -1" is the same default Save passes to InputUtil.Write and the same as the
      // DefaultValue on ImageSize, so an omitted attribute and an unset size read back alike. Both
      // sides use the invariant culture, so the comma separator does not change with the user's
      // locale.
      value = InputUtil.Read(node, "imageSize", "-1, -1");
      ImageSize = (Size)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
      value = InputUtil.Read(node, "imageAlign", string.Empty);
      if (value.Length > 0) {
        ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), value);
      } else {
        ImageAlign = InputImageAlignment.MiddleCenter;
      }
      value = InputUtil.Read(node, "imageScaling", string.Empty);
      if (value.Length > 0) {
        ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), value);
      } else {
        ImageScaling = InputImageScaling.Scale;
      }
      // ImageIndex, ImageKey and Image are restored after the size, alignment and scaling, so the
      // image settings are all in place once the image source is assigned.
      ImageIndex = InputUtil.Read(node, "imageIndex", -1);
      ImageKey = InputUtil.Read(node, "imageKey", string.Empty);
      Image = InputUtil.ReadImage(node, "image");
    }

    internal override void Save(XmlWriter writer) {
      writer.WriteStartElement("groupHeader");
      this.SaveAttributes(writer,
        DisplayFlags.Flag2 | DisplayFlags.Flag8 | DisplayFlags.Flag16 | DisplayFlags.Flag128
      );
      if (ShouldSerializeBackColor()) {
        // "X8" always writes all eight hex digits including alpha, so a translucent colour such as
        // 0x80FF0000 keeps its alpha on reload. An empty colour is never written, and Load then
        // resets it to Color.Empty.
        writer.WriteAttributeString("backColor0x", this.BackColor.ToArgb().ToString("X8"));
      }
      InputUtil.Write(writer, "collapsible", Collapsible, false);
      InputUtil.Write(writer, "collapsed", Collapsed, false);
      // Each attribute is written only when it differs from the default that Load assumes when it
      // is missing. Changing a default on one side without the other would silently alter reloaded
      // layouts.
      if (this.HotkeyPrefix != HotkeyPrefix.Show) {
        writer.WriteAttributeString("hotkeyPrefix", HotkeyPrefix.ToString());
      }
      if (this.TextAlign != System.Windows.Forms.HorizontalAlignment.Left) {
        writer.WriteAttributeString("textAlign", TextAlign.ToString());
      }
      TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
      // The invariant culture keeps the text in the "w, h" form that Load parses; a
      // culture-specific list separator would write a string that fails to match the default or to
      // parse back.
      string value = converter.ConvertToString(null, CultureInfo.InvariantCulture, ImageSize);
      InputUtil.Write(writer, "imageSize", value, "-1, -1");
      if (ImageAlign != InputImageAlignment.MiddleCenter) {
        writer.WriteAttributeString("imageAlign", ImageAlign.ToString());
      }
      if (ImageScaling != InputImageScaling.Scale) {
        writer.WriteAttributeString("imageScaling", ImageScaling.ToString());
      }
      InputUtil.Write(writer, "imageIndex", ImageIndex, -1);
      InputUtil.Write(writer, "imageKey", ImageKey, string.Empty);
      InputUtil.WriteImage(writer, "image", Image);
      writer.WriteEndElement();
    }

    #endregion // [Persistence]

    #region [Properties] ---------------------------------------------------

    private GroupHeaderElement XInputGroupHeader { get { return (GroupHeaderElement)XInputElement; } }

    /// <summary>
    /// The text displayed on the InputGroupHeader.
    /// </summary>
    public override string Text {
      get { return XInputGroupHeader.Caption; }
      // A null value is stored as an empty string, so the getter never returns null. TextChanged
      // is raised only on an actual change, so setting the same text twice fires once.
      set {
        if (value == null) value = string.Empty;
        if (Text != value) {
          XInputGroupHeader.Caption = value;
          RaiseTextChanged();
        }
      }
    }

    /// <summary>
    /// Specifies the type of display for hot-key prefixes in the group header text.
    /// </summary>
    [DefaultValue(HotkeyPrefix.Show)]
    [LocalizedDescription("InputGroupHeader.HotkeyPrefix", "Specifies the type of display for hot-key prefixes in the group header text.")]
    [LocalizedCategory("Behavior")]
    public HotkeyPrefix HotkeyPrefix {
      get { return XInputGroupHeader.HotkeyPrefixMode; }
      set { XInputGroupHeader.HotkeyPrefixMode = value; }
    }

    /// <summary>
    /// Gets or sets how text is aligned in the InputGroupHeader.
    /// </summary>
    [DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.TextAlign", "Gets or sets how text is aligned in the InputGroupHeader.")]
    [LocalizedCategory("Appearance")]
    public HorizontalAlignment TextAlign {
      get { return XInputGroupHeader.HorizontalAlign; }
      set { XInputGroupHeader.HorizontalAlign = value; }
    }

    /// <summary>
    /// The image associated with the InputGroupHeader.
    /// </summary>
    [Bindable(true)]
    [DefaultValue(null)]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.Image", "The image associated with the InputGroupHeader.")]
    [LocalizedCategory("Appearance")]
    public Image Image { 
      get { return XInputGroupHeader.Image; } 
      set { XInputGroupHeader.Image = value; } 
    }

    /// <summary>
    /// Gets the image list associated with this control.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageList ImageList {
      get {
        // The image list belongs to the owning panel; the header has none until it is added to a
        // panel, and ImageIndex and ImageKey cannot resolve to an image before that.
        if (InputPanel == null) return null;
        return InputPanel.ImageList;
      }
    }

    /// <summary>
    /// The index of the image in the ImageList.
    /// </summary>
    [DefaultValue(-1)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.ImageIndex", "The index of the image in the ImageList.")]
    [LocalizedCategory("Appearance")]
    [RelatedImageList("ImageList")]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
    [TypeConverter(typeof(ImageIndexConverter))]
    public int ImageIndex {
      get { return XInputGroupHeader.ImageIndex; }
      set { XInputGroupHeader.ImageIndex = value; }
    }

    /// <summary>
    /// The image key in the ImageList.
    /// </summary>
    [DefaultValue("")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.ImageKey", "The image key in the ImageList.")]
    [LocalizedCategory("Appearance")]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
    [TypeConverter(typeof(ImageKeyConverter))]
    [RelatedImageList("ImageList")]
    public string ImageKey {
      get { return XInputGroupHeader.ImageKey; }
      // A null key is stored as an empty string, matching the "" default that Save skips and Load
      // assumes.
      set { XInputGroupHeader.ImageKey = value ?? string.Empty; }
    }

    /// <summary>
    /// The size of the image that will be displayed on the InputGroupHeader.
    /// </summary>
    [DefaultValue(typeof(Size), "-1, -1")]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.ImageSize", "The size of the image that will be displayed on the InputGroupHeader.")]
    [LocalizedCategory("Appearance")]
    public Size ImageSize {
      get { return XInputGroupHeader.ImageSize2; }
      set { XInputGroupHeader.ImageSize = value; }
    }

    /// <summary>
    /// The alignment of the image within the bounds specified by the <see cref="ImageSize"/> property.
    /// </summary>
    [DefaultValue(InputImageAlignment.MiddleCenter)]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
    [LocalizedCategory("Appearance")]
    public InputImageAlignment ImageAlign {
      get { return XInputGroupHeader.ImageAlignment2; }
      set { XInputGroupHeader.ImageAlignment = value; }
    }

    /// <summary>
    /// Specifies how the image will be scaled to fit within 'ImageSize'.
    /// </summary>
    [DefaultValue(InputImageScaling.Scale)]
    [Localizable(true)]
    [LocalizedDescription("InputGroupHeader.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
    [LocalizedCategory("Appearance")]
    public InputImageScaling ImageScaling {
      get { return XInputGroupHeader.ImageScaling2; }
      set { XInputGroupHeader.ImageScaling = value; }
    }

    /// <summary>
    /// The background color for the InputGroupHeader.
    /// </summary>
    [LocalizedDescription("InputGroupHeader.BackColor", "The background color for the InputGroupHeader.")]
    [LocalizedCategory("Appearance")]
    public Color BackColor {
      get { return XInputGroupHeader.BackColor; }
      set { XInputGroupHeader.BackColor = value; }
    }
    /// <summary>
    /// Determines whether the <see cref="BackColor"/> property should be persisted.
    /// </summary>
    protected bool ShouldSerializeBackColor() {
      // Color.Empty means "not set"; only a colour set explicitly is persisted by the designer and
      // by Save.
      return !this.BackColor.IsEmpty;
    }
    /// <summary>
    /// Resets the BackColor property to its default value.
    /// </summary>
    protected void ResetBackColor() {
      this.BackColor = Color.Empty;
    }

    /// <summary>
    /// Indicates whether the group can be expanded/collapsed.
    /// </summary>
    [DefaultValue(false)]
    [LocalizedDescription("InputGroupHeader.Collapsible", "Indicates whether the group can be expanded/collapsed.")]
    [LocalizedCategory("Behavior")]
    public bool Collapsible {
      get { return XInputGroupHeader.Collapsible; }
      set { XInputGroupHeader.Collapsible = value; }
    }

    /// <summary>
    /// Indicates whether the group is in collapsed state.
    /// </summary>
    [DefaultValue(false)]
    [LocalizedDescription("InputGroupHeader.Collapsed", "Indicates whether the group is in collapsed state.")]
    [LocalizedCategory("Behavior")]
    public bool Collapsed {
      get { return XInputGroupHeader.Collapsed; }
      set { XInputGroupHeader.Collapsed = value; }
    }

    #endregion // [Properties]

    #region [Events] -------------------------------------------------------

    /// <summary>
    /// Fires when the <see cref="BackColor"/> property changes.
    /// </summary>
    [LocalizedDescription("InputGroupHeader.BackColorChanged", "Fires when the BackColor property changes.")]
    [LocalizedCategory("Property Changed")]
    public event EventHandler BackColorChanged;
    /// <summary>
    /// Raises the <see cref="BackColorChanged"/> event.
    /// </summary>
    /// <param name="e">Event argument.</param>
    protected virtual void OnBackColorChanged(EventArgs e) {
      if (BackColorChanged != null)
        BackColorChanged(this, e);
    }
    internal void RaiseBackColorChanged() {
      // No event is raised after disposal, so late changes from the element do not reach handlers
      // of a disposed component.
      if (IsDisposed) return;
      OnBackColorChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Fires when the <see cref="Collapsed"/> property changes.
    /// </summary>
    [LocalizedDescription("InputGroupHeader.CollapsedChanged", "Fires when the Collapsed property changes.")]
    [LocalizedCategory("Behavior")]
    public event EventHandler CollapsedChanged;
    /// <summary>
    /// Raises the <see cref="CollapsedChanged"/> event.
    /// </summary>
    /// <param name="e">Event argument.</param>
    protected virtual void OnCollapsedChanged(EventArgs e) {
      if (CollapsedChanged != null)
        CollapsedChanged(this, e);
    }
    internal void RaiseCollapsedChanged() {
      // Same disposal guard as RaiseBackColorChanged.
      if (IsDisposed) return;
      OnCollapsedChanged(EventArgs.Empty);
    }

    #endregion // [Events]

    #region [XInputComponent Forwards] -------------------------------------

    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event CancelEventHandler Validating;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler Validated;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event KeyEventHandler KeyDown;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event KeyPressEventHandler KeyPress;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event KeyEventHandler KeyUp;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler GotFocus;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler LostFocus;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler BoundValueChanged;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler ChangeCommitted;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler ChangeCanceled;
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Bindable(false)]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override object BoundValue { get { return base.BoundValue; } set {} }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override object DataSource { get { return base.DataSource; } set {} }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string DataField { get { return base.DataField; } set {} }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool DisableOnNoData { get { return base.DisableOnNoData; } set { } }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Localizable(false)]
    public override int ElementWidth { get { return base.ElementWidth; } set { } }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Localizable(false)]
    public override int Width { get { return -1; } set { } }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Localizable(false)]
    public override InputContentAlignment HorizontalAlign { get { return base.HorizontalAlign; } set { } }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool TabStop { get { return base.TabStop; } set { } }
    /// <summary>
    /// Not used with this component.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Localizable(false)]
    public override BreakType Break { get { return base.Break; } set { } }

    #endregion // [XInputComponent Forwards]

    #region [Internal] ------------------------------------------------------

    internal override NewItemType GetItemType() {
      return NewItemType.InputGroupHeader;
    }

    protected override int DefaultElementHeight {
      get { return 22; }
    }

    protected override InputContentAlignment NotSetVerticalAlign {
      get { return InputContentAlignment.Near; }
    }

    /// <summary>
    /// Returns false so no binding events are attached, because a header has no bound value.
    /// </summary>
    internal override bool ShouldAttachBindingEvents {
      get { return false; }
    }

    internal override bool HorizontallySizable {
      get { return false; }
    }

    #endregion // [Internal]
  }
} 
