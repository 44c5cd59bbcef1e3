using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
    /// <summary>
    /// Represents a Windows vertical or horizontal separator.
    /// </summary>
    /// <remarks>
    /// Use the InputSeparator component to create either a horizontal or vertical
    /// separator line between the components inside an <see cref="C1InputPanel" />.
    /// A separator is essentially a line with both sides raised and bevelled.
    /// For example, an InputSeparator prompt might be used by an installation program
    /// to separate the Back, Next, Cancel, and Help buttons from the rest of the
    /// components inside its panel. For a horizontal separator, you can set the width
    /// of the component to control the length of the separator line. Likewise, for a vertical
    /// separator you can set the height of the component to control the length of
    /// the vertical separator line. Use the <see cref="InputComponent.Height" />
    /// property for a vertical separator, or the <see cref="InputComponent.Width" />
    /// property for a horizontal separator to create lines in different sizes.
    /// </remarks>
    public class InputSeparator : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the InputSeparator class.
        /// </summary>
        public InputSeparator()
        {
        }

        /// <summary>
        /// A new separator is 300 by 7 pixels with a 1-pixel element height; these match
        /// DefaultWidth, DefaultHeight and DefaultElementHeight below, so a new separator counts as
        /// having its default size.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new SeparatorElement(this);
            XInputElement.SetElementHeight(1);
            XInputElement.SetHeight(7);
            XInputElement.SetWidth(300);
            // Separators are never tab stops; the TabStop setter below ignores assignments, so
            // this value stays.
            XInputElement.SetTabStop(false);
        }

        internal override void Load(XmlNode node)
        {
            // The same flag set is used in Save, so the attributes that are written and read back
            // match.
            LoadAttributes(node, DisplayFlags.Flag16 | DisplayFlags.Flag32 | DisplayFlags.Flag64 | DisplayFlags.Flag128);
        }

        internal override void Save(XmlWriter writer)
        {
            // Only the element name and the common attributes are written; separators have no
            // state of their own to save.
            writer.WriteStartElement("separator");

            SaveAttributes(writer, DisplayFlags.Flag16 | DisplayFlags.Flag32 | DisplayFlags.Flag64 | DisplayFlags.Flag128);

            writer.WriteEndElement();
        }

        #region Public wrappers for properties
        /// <summary>
        /// Gets or sets the height of the <see cref="InputSeparator" />.
        /// </summary>
        /// <value>
        /// The height in pixels.
        /// </value>
        /// <remarks>
        /// Use this property to control the height of an <see cref="InputSeparator" />.
        /// If the width and height of an <see cref="InputSeparator" /> are not the same,
        /// a vertical or horizontal separator is drawn.
        /// </remarks>
        [LocalizedDescription("InputSeparator.Height", "The height of the component.")]
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to persist the <see cref="Height" /> property value.
        /// </summary>
        /// <returns>
        /// True if the property needs to be persisted; otherwise, false.
        /// </returns>
        protected override bool ShouldSerializeHeight()
        {
            return base.ShouldSerializeHeight();
        }

        /// <summary>
        /// Resets the <see cref="Height" /> property value back to its default.
        /// </summary>
        protected override void ResetHeight()
        {
            base.ResetHeight();
        }

        /// <summary>
        /// Gets or sets the width of the <see cref="InputSeparator" />.
        /// </summary>
        /// <value>
        /// The width in pixels.
        /// </value>
        /// <remarks>
        /// Use this property to control the width of a <see cref="InputSeparator" />.
        /// If the width and height of an <see cref="InputSeparator" /> are not the same,
        /// a vertical or horizontal separator is drawn.
        /// </remarks>
        [LocalizedDescription("InputSeparator.Width", "The width of the component.")]
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to persist the <see cref="Width" /> property value.
        /// </summary>
        /// <returns>
        /// True if the property needs to be persisted; otherwise, false.
        /// </returns>
        protected override bool ShouldSerializeWidth()
        {
            return base.ShouldSerializeWidth();
        }

        /// <summary>
        /// Resets the <see cref="Width" /> property value back to its default.
        /// </summary>
        protected override void ResetWidth()
        {
            base.ResetWidth();
        }

        #endregion

        #region Hidden and Some Reset Properties

        /// <summary>
        /// Separators hold no data. The setters of these hidden properties drop assigned values, so
        /// the getters keep returning the base values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(false)]
        [Browsable(false)]
        public override object BoundValue
        {
            get
            {
                return base.BoundValue;
            }

            // Assignments are ignored, so binding code cannot give a separator a value.
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object DataSource
        {
            get
            {
                return base.DataSource;
            }

            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override String DataField
        {
            get
            {
                return base.DataField;
            }

            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool DisableOnNoData
        {
            get
            {
                return base.DisableOnNoData;
            }

            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool TabStop
        {
            get
            {
                return base.TabStop;
            }

            // Ignored, so the tab stop set off in CreateElement cannot be turned back on.
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(false)]
        [Localizable(false)]
        [Browsable(false)]
        public override String Text
        {
            get
            {
                return base.Text;
            }

            // Ignored, so a separator never displays text.
            set
            {
            }
        }

        /// <summary>
        /// Hidden with new rather than overridden; code that goes through an InputComponent
        /// reference still reaches the base Font.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        [Browsable(false)]
        public new Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        [Browsable(false)]
        public override bool FontPadding
        {
            get
            {
                return base.FontPadding;
            }

            set
            {
            }
        }

        /// <summary>
        /// Hidden with new like Font, so base-typed callers can still set ForeColor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }

            set
            {
            }
        }

        #endregion

#pragma warning disable 67

        #region Hidden Events
        /// <summary>
        /// Occurs when the component is validating.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event CancelEventHandler Validating;

        /// <summary>
        /// Occurs when the component is done validating.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler Validated;

        /// <summary>
        /// Occurs when the key was down.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// Occurs when the key was pressed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Occurs when a key was released.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Occurs when a component got focus.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler GotFocus;
        /// <summary>
        /// Occurs when a component lost focus.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler LostFocus;

        /// <summary>
        /// Occurs when a the text was changed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TextChanged;

        /// <summary>
        /// Occurs when the bound value has changed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BoundValueChanged;

        /// <summary>
        /// Occurs when a change is committed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCommitted;

        /// <summary>
        /// Occurs when a change is canceled.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCanceled;

        #endregion

#pragma warning restore 67

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputSeparator;
        }

        /// <summary>
        /// Gets the default element height of the component.
        /// </summary>
        protected override int DefaultElementHeight
        {
            // These defaults must stay equal to the sizes set in CreateElement so that the
            // serialization and reset logic treat a new separator as unchanged.
            get { return 1; }
        }

        /// <summary>
        /// Gets the default height of the component.
        /// </summary>
        protected override int DefaultHeight
        {
            get { return 7; }
        }

        /// <summary>
        /// Gets the default width of the component.
        /// </summary>
        protected override int DefaultWidth
        {
            get { return 300; }
        }

        /// <summary>
        /// Get the not set vertical aligment.
        /// </summary>
        protected override InputContentAlignment NotSetVerticalAlign
        {
            // Centered vertically when no alignment is set, so the line sits in the middle of its
            // 7-pixel-high row.
            get
            {
                return InputContentAlignment.Center;
            }
        }

        /// <summary>
        /// Returns false, so no binding events are wired for separators, which have no bound value.
        /// </summary>
        internal override bool ShouldAttachBindingEvents
        {
            get
            {
                return false;
            }
        }

        private SeparatorElement XInputSeparator
        {
            get
            {
                return ((SeparatorElement)XInputElement);
            }
        }
    }
}
