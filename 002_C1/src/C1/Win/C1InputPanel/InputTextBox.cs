using System.Windows.Forms;
using System.Xml;
using System.ComponentModel.Design;
using System.ComponentModel;
using Brushes.Framework;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents an InputTextBox control that allows the user to input data as a text value of an input box.
	/// </summary>
	[DefaultEvent("TextChanged")]
	public class InputTextBox : InputComponent
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InputTextBox"/> class.
		/// </summary>
		public InputTextBox()
		{
		}

		#region override

		/// <summary>
		/// The width is set twice, as a preferred width and as the actual width, so a new text box
		/// starts at 100 pixels, matching DefaultWidth and DefaultElementWidth.
		/// </summary>
		internal override void CreateElement()
		{
            XInputElement = new InputTextBoxElement( this );
            XInputElement.SetElementWidth( 100 );
            ((Element2)XInputElement).SetWidth( 100 );
		}

		internal override void Load( XmlNode node)
		{
			// Each Read call passes the same default that Save uses to skip the attribute, so an
			// omitted attribute restores the default value.
			LoadAttributes( node, DisplayFlags.None);
			MaxLength = InputUtil.Read( node, "maxLength", 250);
			Multiline = InputUtil.Read( node, "multiline", false);
			WordWrap = InputUtil.Read( node, "wordWrap", true);
			AcceptsReturn = InputUtil.Read( node, "acceptsReturn", false);
			AcceptsTab = InputUtil.Read( node, "acceptsTab", false);
			// An empty or absent attribute clears the mask to the null character; only the first
			// character of a longer string is used.
			string t = InputUtil.Read( node, "passwordChar", string.Empty);
			if( t.Length > 0)
				PasswordChar = t[0];
			else
				PasswordChar = (char)0;
            
			// This is read after PasswordChar, and when true it overrides the mask character for
			// display.
			UseSystemPasswordChar = InputUtil.Read( node, "useSystemPasswordChar", false);
			ReadOnly = InputUtil.Read( node, "readOnly", false);
			// Enum.Parse throws on a name that is not a HorizontalAlignment member, so a malformed
			// "textAlign" attribute aborts the load.
			t = InputUtil.Read( node, "textAlign", string.Empty);
			if( t.Length > 0)
				TextAlign = (System.Windows.Forms.HorizontalAlignment)System.Enum.Parse(typeof(System.Windows.Forms.HorizontalAlignment), t);
			else
				TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		}

		internal override void Save( System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement( "textBox");
			SaveAttributes( writer, DisplayFlags.None);
			InputUtil.Write( writer, "maxLength", MaxLength, 250);
			InputUtil.Write( writer, "multiline", Multiline, false);
			InputUtil.Write( writer, "wordWrap", WordWrap, true);
			InputUtil.Write( writer, "acceptsReturn", AcceptsReturn, false); 
			InputUtil.Write( writer, "acceptsTab", AcceptsTab, false);
			// The null character means no mask and is never written, so Load's empty-string branch
			// restores it.
			if( PasswordChar != (char)0)
				writer.WriteAttributeString( "passwordChar", PasswordChar.ToString());
			InputUtil.Write( writer, "useSystemPasswordChar", UseSystemPasswordChar, false);
			InputUtil.Write( writer, "readOnly", ReadOnly, false);
			// Left is the default and is omitted; any other value is written by its enum name,
			// which Load parses back.
			if( TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString( "textAlign", TextAlign.ToString());
			writer.WriteEndElement();
		}

		#endregion

		#region Properties


		/// <summary>
		/// Gets or sets the text that is shown in the UI.
		/// </summary>
		/// <value>The text that is shown in the UI.</value>
		public override string Text
		{
			get
			{
				return TextBox.Text;
			}
			set
			{
				// A null text is stored as an empty string, so the getter never returns null.
				XInputTextBox.SetText(value ?? string.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the character used to mask characters of a password in the InputTextBox.
		/// </summary>
		/// <value>
		/// The character used to mask characters of a password in a single-line InputTextBox control.
		/// The default is the null character (0). 
		/// If the <see cref="UseSystemPasswordChar"/> property is true, this value is ignored, and the 
		/// system password character is used.
		/// </value>
		/// <remarks>
		/// If no character is set, the actual characters of a password in an InputTextBox control are 
		/// displayed instead of the password character.
		/// </remarks>
		[
		DefaultValue( (char)0),
		LocalizedDescription("InputTextBox.PasswordChar", "The character used to mask characters of a password in the InputTextBox."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable( true),
		LocalizedCategory("Behavior")
		]
		public char PasswordChar
		{
			get
			{
				return TextBox.PasswordChar;
			}
			set
			{
				TextBox.PasswordChar = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the characters that are typed into the 
		/// <see cref="InputTextBox"/> should appear as the default password character.
		/// </summary>
		/// <value>
		/// True if the characters typed into the <see cref="InputTextBox"/> appear as the 
		/// default password character; otherwise, false. The default is False.
		/// </value>
		/// <remarks>
		/// If this property is true, the value of the <see cref="PasswordChar"/> property is ignored, 
		/// and the system password character is used.
		/// </remarks>
		[
		DefaultValue( false),
		LocalizedDescription("InputTextBox.UseSystemPasswordChar", "Indicates whether the text in the InputTextBox should appear as the default password character."),
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedCategory("Behavior")
		]
		public bool UseSystemPasswordChar
		{
			get
			{
				return TextBox.UseSystemPasswordChar;
			}
			set
			{
				TextBox.UseSystemPasswordChar = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the component.
		/// </summary>
		/// <value>
		/// The maximum number of characters that can be entered into the component.
		/// The default value is 250.
		/// </value>
		[
		DefaultValue(250),
		LocalizedDescription("InputTextBox.MaxLength", "The maximum number of characters allowed in the component."),
		Localizable(true),
		LocalizedCategory("Behavior")
		]
		public int MaxLength
		{
			get
			{
				return TextBox.MaxLength;
			}
			set
			{
				TextBox.MaxLength = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the contents of the component can be changed.
		/// </summary>
		/// <value>
		/// True if the component is read-only; otherwise, false. The default is False.
		/// </value>
		[
		DefaultValue( false),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputTextBox.ReadOnly", "Indicates whether the contents of the component can be changed.")
		]
		public bool ReadOnly
		{
			get
			{
				return XInputElement.IsReadOnly();
			}
			set
			{
				// UpdateReadOnly runs only on an actual change, which avoids needless updates of
				// the inner text box.
				if( XInputElement.IsReadOnly() != value)
				{
					XInputElement.SetReadOnly( value);
					UpdateReadOnly();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how text is aligned in the InputTextBox.
		/// </summary>
		/// <value>
		/// One of the <see cref="HorizontalAlignment"/> values. The default is Left.
		/// </value>
		[
		DefaultValue(System.Windows.Forms.HorizontalAlignment.Left),
		Localizable(true),
		LocalizedDescription("InputTextBox.TextAlign", "Gets or sets how text is aligned in the InputTextBox."),
		LocalizedCategory("Appearance")
		]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return XInputTextBox.GetAlignment();
			}
			set
			{
				XInputTextBox.SetAlignment( value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text within the InputTextBox wraps to the next line
		/// when it reaches the end of the <see cref="InputTextBox"/> control.
		/// </summary>
		/// <value>
		/// True if text should wrap in the InputTextBox component; otherwise, false. The default is True.
		/// </value>
		[
		DefaultValue(true),
		Localizable(true),
		LocalizedDescription("InputTextBox.WordWrap", "Indicates whether text should be allowed to wrap within the InputTextBox."),
		LocalizedCategory("Behavior")
		]
		public bool WordWrap
		{
			get
			{
				return TextBox.WordWrap;
			}
			set
			{
				TextBox.WordWrap = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this is a multiline InputTextBox.
		/// </summary>
		/// <value>
		/// True if this is a multiline InputTextBox control; otherwise, false.
		/// The default value is false.
		/// </value>
		[
		DefaultValue( false),
		Localizable( true),
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("InputTextBox.Multiline", "Determines whether the user can type more than one line of text into the InputTextBox."),
		LocalizedCategory("Behavior")
		]
		public bool Multiline
		{
			get
			{
				return TextBox.Multiline;
			}
			set
			{
				TextBox cnt = TextBox;
                if( cnt.Multiline != value)
                {
                    cnt.Multiline = value;
					// The vertical alignment is adjusted only outside initialization, so a
					// Multiline value restored while loading does not override an explicitly
					// loaded VerticalAlign.
					if( !Initializing)
					{
						if( value)
						{
							// Switching to multiline stretches an unset alignment to Spread, and
							// switching back undoes only that Spread; any other explicit alignment
							// is kept.
							if( VerticalAlign == InputContentAlignment.NotSet)
								VerticalAlign = InputContentAlignment.Spread;
						}
						else if( VerticalAlign == InputContentAlignment.Spread)
							VerticalAlign = InputContentAlignment.NotSet;
					}
                }
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether pressing ENTER in a multiline InputTextBox control 
		/// creates a new line of text in the control or activates the default button for the form.
		/// </summary>
		/// <value>
		/// True if pressing the ENTER key in a multiline InputTextBox control creates a new line of text
		/// in the control; false if the ENTER key activates the default button for the form. The default
		/// is False.
		/// </value>
		[
		DefaultValue(false),
		LocalizedDescription("InputTextBox.AcceptsReturn", "Determines whether the InputTextBox should handle the Enter key in a multiline mode."),
		LocalizedCategory("Behavior")
		]
		public bool AcceptsReturn
		{
			get
			{
				return TextBox.AcceptsReturn;
			}
			set
			{
				TextBox.AcceptsReturn = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether pressing the TAB key in a multiline InputTextBox 
		/// control types a TAB character in the control instead of moving the focus to the next control 
		/// in the tab order.
		/// </summary>
		/// <value>
		/// True if the TAB key is handled by the InputTextBox control rather than changing the focus;
		/// otherwise, false. The default is False.
		/// </value>
		[
		DefaultValue(false),
		LocalizedDescription("InputTextBox.AcceptsTab", "Determines whether the InputTextBox should handle the Tab key in a multiline mode."),
		LocalizedCategory("Behavior")
		]
		public bool AcceptsTab
		{
			get
			{
				return TextBox.AcceptsTab;
			}
			set
			{
				TextBox.AcceptsTab = value;
			}
		}

        /// <summary>
        /// Gets or sets the shortcut menu for the component.
        /// </summary>
        /// <value>
        /// The <see cref="ContextMenu"/> associated with the component. The default is null.
        /// </value>
		[
		EditorBrowsable( EditorBrowsableState.Advanced),
		Browsable( false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public System.Windows.Forms.ContextMenu ContextMenu
        {
			get
			{
				return TextBox.ContextMenu;
			}
			set
			{
				TextBox.ContextMenu = value;
			}
        }

		/// <summary>
		/// Gets the inner TextBox instance.
		/// </summary>
		/// <value>
		/// The TextBox control embedded into the <see cref="InputTextBox"/>.
		/// </value>
		[
		EditorBrowsable( EditorBrowsableState.Advanced),
		Browsable( false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public System.Windows.Forms.TextBox TextBox
		{
			get
			{
				return XInputTextBox.GetTextBox();
			}
		}
		#endregion
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputTextBox;
		}
		protected override int DefaultElementWidth
		{
			get
			{
				return 100;
			}
		}
		protected override int DefaultWidth
		{
			get
			{
				return 100;
			}
		}
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get
			{
				// An unset vertical alignment resolves to Near, that is, the top of the cell.
				return InputContentAlignment.Near;
			}
		}
		internal override Control ContainedControl
		{
			get
			{
				return TextBox;
			}
		}
		internal override void UpdateReadOnly()
		{
			// IsReadOnly is used rather than the ReadOnly property, so the effective state can
			// differ from the flag set on this component.
			XInputTextBox.GetTextBox().ReadOnly = IsReadOnly;
		}

		private InputTextBoxElement XInputTextBox
		{
			get
			{
				return (InputTextBoxElement)XInputElement;
			}
		}
	}
}
