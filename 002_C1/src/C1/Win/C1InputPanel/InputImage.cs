/*
 * Shows a single image inside an input panel and exposes its image, alignment and scaling as
 * properties that pass straight through to the InputImageElement created in CreateElement. Those
 * three values are read from and written to an XML "image" element, with defaults left out on save
 * and restored on load. A legacy PictureBoxSizeMode property maps onto scaling, alignment and
 * explicit size. The bound value converts between images and DBNull. Text, font, tab-stop and
 * focus/keyboard members are hidden, and their setters discard assignments. CreateElement must run
 * before any property is used, because every accessor casts the stored element.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Util.Localization;
using System.Security;

namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// An image.
    /// </summary>
    [DefaultEvent("DoubleClick")]
    public partial class InputImage : InputComponent
    {
        /// <summary>The InputImage component constructor.</summary>
        public InputImage() : base()
        {
        }

        /// <summary>
        /// Every property below reaches its value through XInputImage, which casts XInputElement to
        /// InputImageElement, so the element created here must stay of that type.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new InputImageElement(this);
            // An image is no tab stop.
            XInputElement.SetTabStop(false);
        }

        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // A newly added item starts with a placeholder image from InputUtil rather than none.
            Image = InputUtil.GetDefaultImage();
        }

        #region Load/Save
        internal override void Load(XmlNode node)
        {
            // Passes the same flag set that Save uses, so the base attributes that are read match
            // the ones that are written.
            LoadAttributes(node, DisplayFlags.Flag16 | DisplayFlags.Flag32 | DisplayFlags.Flag64);
            // A missing or empty attribute falls back to TopLeft, the value Save omits. A name
            // that isn't a member of the enum makes Enum.Parse throw an ArgumentException, which
            // aborts the rest of the load.
            string s = InputUtil.Read(node, "imageAlign", string.Empty);
            if(s.Length > 0)
                ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), s);
            else
                ImageAlign = InputImageAlignment.TopLeft;
            // Same pattern as alignment: an absent attribute means Scale, the default that Save
            // never writes.
            s = InputUtil.Read(node, "imageScaling", string.Empty);
            if(s.Length > 0)
                ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), s);
            else
                ImageScaling = InputImageScaling.Scale;
            // The image is read last, after alignment and scaling are already set on the element.
            Image = InputUtil.ReadImage(node, "image");
        }

        internal override void Save(XmlWriter writer)
        {
            // Opens the element that Load later receives as its node. It is closed by
            // WriteEndElement below.
            writer.WriteStartElement("image");
            SaveAttributes(writer, DisplayFlags.Flag16 | DisplayFlags.Flag32 | DisplayFlags.Flag64);
            // Only non-default values are written, so a saved TopLeft/Scale item has neither
            // attribute and reloads to the same values through Load's fallbacks.
            if(ImageAlign != InputImageAlignment.TopLeft)
                writer.WriteAttributeString("imageAlign", ImageAlign.ToString());
            if(ImageScaling != InputImageScaling.Scale)
                writer.WriteAttributeString("imageScaling", ImageScaling.ToString());
            InputUtil.WriteImage(writer, "image", Image);
            writer.WriteEndElement();
        }
        #endregion

        #region Properties

        /// <summary>Specifies image to be shown on the InputImage component.</summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("InputImage.Image", "The image associated with the InputImage component.")]
        [DefaultValue(null)]
        [Localizable(true)]
        [Bindable(true)]
        public Image Image
        {
            // No value is kept on the component. The element holds the image.
            get { return XInputImage.Image; }
            set { XInputImage.Image = value; }
        }

        /// <summary>Gets or sets how the image is aligned within the InputImage component.</summary>
        [LocalizedDescription("InputImage.ImageAlign", "Gets or sets how the image is aligned within the InputImage component.")]
        [LocalizedCategory("Appearance")]
        [Localizable(true)]
        [DefaultValue(InputImageAlignment.TopLeft)]
        public InputImageAlignment ImageAlign
        {
            // Stored on the element, like Image.
            get { return XInputImage.ImageAlignment; }
            set { XInputImage.ImageAlignment = value; }
        }

        /// <summary>Specifies how the image is sized to fit within the InputImage component.</summary>
        [DefaultValue(InputImageScaling.Scale)]
        [LocalizedCategory("Appearance")]
        [Localizable(true)]
        [LocalizedDescription("InputImage.ImageScaling", "Specifies how the image is sized to fit within the InputImage component.")]
        public InputImageScaling ImageScaling
        {
            get { return XInputImage.ImageScaling; }
            // Stored on the element, like Image.
            set { XInputImage.ImageScaling = value; }
        }

        /// <summary>
        /// Controls how the image is positioned within the image panel.
        /// Deprecated in InputPanel, use the <see cref="ImageScaling"/> and <see cref="ImageAlign"/> properties of the InputImage instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Obsolete("Use the InputImage.ImageScaling property instead.")] 
        public PictureBoxSizeMode SizeMode
        {
            get
            {
                // The order of checks decides the result. Scale and Stretch win regardless of
                // size. For any other scaling, having neither Height nor Width serialized reports
                // AutoSize before alignment is looked at. Example: Clip with MiddleCenter and no
                // explicit size gives AutoSize, while the same with an explicit Width gives
                // CenterImage.
                if (ImageScaling == InputImageScaling.Scale) return PictureBoxSizeMode.Zoom;
                if (ImageScaling == InputImageScaling.Stretch) return PictureBoxSizeMode.StretchImage;
                if (!ShouldSerializeHeight() && !ShouldSerializeWidth()) return PictureBoxSizeMode.AutoSize;
                if (ImageAlign == InputImageAlignment.MiddleCenter) return PictureBoxSizeMode.CenterImage;
                return PictureBoxSizeMode.Normal;
            }
            set
            {
                // Normal and AutoSize both map to Clip. AutoSize also resets Height and Width, so
                // the getter's size check then reports AutoSize. Values not listed leave every
                // property unchanged.
                switch (value)
                {
                    case PictureBoxSizeMode.Normal:
                        ImageScaling = InputImageScaling.Clip;
                        break;
                    case PictureBoxSizeMode.StretchImage:
                        ImageScaling = InputImageScaling.Stretch;
                        break;
                    case PictureBoxSizeMode.Zoom:
                        ImageScaling = InputImageScaling.Scale;
                        break;
                    case PictureBoxSizeMode.AutoSize:
                        ImageScaling = InputImageScaling.Clip;
                        // Clearing both explicit dimensions is what makes ShouldSerializeHeight
                        // and ShouldSerializeWidth false in the getter.
                        ResetHeight();
                        ResetWidth();
                        break;
                    case PictureBoxSizeMode.CenterImage:
                        // Alignment is set together with Clip so the getter, which needs a
                        // non-Scale, non-Stretch scaling and MiddleCenter, can read CenterImage
                        // back when a size is set.
                        ImageAlign = InputImageAlignment.MiddleCenter;
                        ImageScaling = InputImageScaling.Clip;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets value stored in the bound field/property.
        /// </summary>
        public override object BoundValue
        {
            get
            {
                Image value = this.Image;
                // Data binding receives DBNull.Value rather than null when no image is shown.
                if (value == null) return DBNull.Value;
                return value;
            }
            set
            {
                // Null and DBNull are treated alike: both clear the image.
                if (value == null)
                    value = DBNull.Value;
                if (value is System.DBNull)
                    Image = null;
                else
                {
                    // Values that aren't already images, such as a byte array with encoded image
                    // data, are passed through ImageConverter. Any exception from the conversion
                    // is swallowed.
                    if (!(value is System.Drawing.Image))
                    {
                        try
                        {
                            ImageConverter converter = new ImageConverter();
                            System.Drawing.Image image = converter.ConvertFrom(value) as System.Drawing.Image;
                            if (image != null)
                                value = image;
                        }
                        catch { }
                    }
                    // If conversion threw or gave no image, value is still the original non-image
                    // object, so the as-cast yields null and the image is cleared rather than an
                    // error raised.
                    Image = value as System.Drawing.Image;
                }
            }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool TabStop
        {
            get
            {
                // Reports whatever the base holds. CreateElement set the element's tab stop to
                // false.
                return base.TabStop;
            }
            // Assignments are discarded, so tab stop can't be turned on through this property.
            set
            { }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        [Bindable(false)]
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Text assignments are ignored. The getter still returns the base value.
            set
            { }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public new Font Font
        {
            // Declared with new rather than override, so code that assigns Font through a
            // base-class reference reaches the base setter, not this empty one.
            get
            {
                return base.Font;
            }
            set
            { }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(false)]
        public override bool FontPadding
        {
            get
            {
                return base.FontPadding;
            }
            // FontPadding assignments are ignored.
            set
            { }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Color ForeColor
        {
            // Hidden with new like Font, so the empty setter only applies when the variable is
            // typed as InputImage.
            get
            {
                return base.ForeColor;
            }
            set
            { }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Fires when the current Image changes.
        /// </summary>
        [LocalizedDescription("InputImage.ImageChanged", "Fires when the current Image changes.")]
        [LocalizedCategory("Action")]
        public event EventHandler ImageChanged;

        /// <summary>Raises the <see cref="ImageChanged"/> event.</summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnImageChanged(EventArgs e)
        {
            // Handlers are invoked only when at least one is attached.
            if (ImageChanged != null)
                ImageChanged(this, e);
        }

        internal void RaiseImageChanged()
        {
            // Nothing is raised once the component is disposed.
            if (!IsDisposed)
            {
                OnImageChanged(EventArgs.Empty);
                // An image change also changes BoundValue, so bound data is notified as well.
                // Alignment and scaling changes below don't touch the bound value and raise only
                // their own event.
                RaiseBoundValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires when the ImageAlign property changes.
        /// </summary>
        [LocalizedDescription("InputImage.ImageAlignChanged", "Fires when the ImageAlign property changes.")]
        [LocalizedCategory("Property Changed")]
        public event EventHandler ImageAlignChanged;

        /// <summary>Raises the <see cref="ImageAlignChanged"/> event.</summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnImageAlignChanged(EventArgs e)
        {
            if (ImageAlignChanged != null)
                ImageAlignChanged(this, e);
        }

        internal void RaiseImageAlignChanged()
        {
            // Skipped after disposal, like RaiseImageChanged.
            if (!IsDisposed)
            {
                OnImageAlignChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires when the ImageScaling property changes.
        /// </summary>
        [LocalizedCategory("Property Changed")]
        [LocalizedDescription("InputImage.ImageScalingChanged", "Fires when the ImageScaling property changes.")]
        public event EventHandler ImageScalingChanged;

        /// <summary>Raises the <see cref="ImageScalingChanged"/> event.</summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnImageScalingChanged(EventArgs e)
        {
            if (ImageScalingChanged != null)
                ImageScalingChanged(this, e);
        }

        internal void RaiseImageScalingChanged()
        {
            // Skipped after disposal. Unlike the image change, no bound-value notification
            // follows.
            if (!IsDisposed)
            {
                OnImageScalingChanged(EventArgs.Empty);
            }
        }

        #endregion Events

        #region InputComponent methods

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event CancelEventHandler Validating;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event EventHandler Validated;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event KeyEventHandler KeyDown;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event KeyEventHandler KeyUp;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event EventHandler GotFocus;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event EventHandler LostFocus;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event EventHandler TextChanged;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event EventHandler ChangeCommitted;

        /// <summary>
        /// Not supported
        /// </summary>
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public new event EventHandler ChangeCanceled;
        #endregion InputComponent methods

        /// <summary>
        /// Throws InvalidCastException if XInputElement holds anything other than an
        /// InputImageElement.
        /// </summary>
        private InputImageElement XInputImage { get { return (InputImageElement)XInputElement; } }

        /// <summary>
        /// Reports the new-item kind for this component.
        /// </summary>
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputImage;
        }

        protected override Padding DefaultPadding
        {
            // Padding(2) puts 2 on all four edges.
            get { return new Padding(2); }
        }
    }
}
