using System;
using System.ComponentModel;
using Util.Localization;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Xml;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a label in a <see cref="C1InputPanel"/>.
	/// </summary>
	[DefaultEvent("DoubleClick")]
	public class InputLabel : InputComponent, IAcceleratorTarget
	{
        #region Construction

        internal override void CreateElement()
        {
            this.XInputElement = new LabelItem( this );

            // The label is created without width expansion, so it takes only the width it needs on
            // the panel.
            this.XInputElement.SetExpandWidth( false );
        }

		internal override void InitializeNewItem( InputComponentCollection collection )
		{
			// Each new label starts with the localized "Label" string as its text.
			Text = Localizer.GetString( "Label" );
		}
		
		#endregion
		
		#region Serialization

		internal override void Load( XmlNode node )
		{
			// Flag16 must match the flag passed to SaveAttributes in Save, so that the same set of
			// common attributes is read back.
			this.LoadAttributes( node, DisplayFlags.Flag16 );
			
			AutoEllipsis = InputUtil.Read( node, "autoEllipsis", true );
			
			string s = InputUtil.Read( node, "hotkeyPrefix", string.Empty );
			// An absent or empty attribute means Show, matching Save, which writes the attribute
			// only when the value differs from Show; a value that is not a HotkeyPrefix name makes
			// Enum.Parse throw.
			if ( s.Length > 0 )
				HotkeyPrefix = (HotkeyPrefix)Enum.Parse( typeof( HotkeyPrefix ), s );
			else
				HotkeyPrefix = HotkeyPrefix.Show;
			
			WordWrap = InputUtil.Read( node, "wordWrap", true );
		}

		internal override void Save( XmlWriter writer )
		{
			writer.WriteStartElement( "label" );
			
			// Uses the same flag as Load so the attributes written here are the ones read back.
			this.SaveAttributes( writer, DisplayFlags.Flag16 );
			
			// The default value true is passed along with the value, so the attribute can be
			// skipped when it holds the default, as Load reads true when it is absent.
			InputUtil.Write( writer, "autoEllipsis", AutoEllipsis, true );
			
			// Show is the default, so it is left out of the XML; Load restores it when the
			// attribute is missing.
			if ( this.HotkeyPrefix != HotkeyPrefix.Show )
				writer.WriteAttributeString( "hotkeyPrefix", HotkeyPrefix.ToString() );
				
			InputUtil.Write( writer, "wordWrap", WordWrap, true );
			
			writer.WriteEndElement();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof( UITypeEditor ) )]
		public override string Text
		{
			get
			{
				return XInputLabel.Text;
			}
			set
			{
				// Null is stored as an empty string, so the getter returns an empty string after a
				// null is assigned.
				if ( value == null )
					value = string.Empty;
					
				// TextChanged is raised only when the text actually changes; assigning the same
				// text again raises nothing.
				if ( Text != value )
				{
					this.XInputLabel.Text = value;
					this.RaiseTextChanged();
				}
			}
		}
		
	    /// <summary>
	    /// Enables the automatic handling of text that extends beyond the width of the label.
	    /// </summary>
	    /// <remarks>
		/// This property has no effect if <see cref="WordWrap"/> is <c>true</c>.
		/// </remarks>
		[DefaultValue( true )]
		[LocalizedDescription( "InputLabel.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the label." )]
		[LocalizedCategory( "Behavior" )]
	    public bool AutoEllipsis
		{
			get
			{
				return XInputLabel.AutoEllipsis;
			}
			set
			{
                // Returning early on an unchanged value avoids repainting the panel for nothing.
                if ( AutoEllipsis == value )
                    return;
					
				XInputLabel.AutoEllipsis = value;
				
				// The panel is repainted only when the label belongs to one; a detached label just
				// keeps the new value.
				C1InputPanel panel = InputPanel;
				if ( panel != null )
					panel.Invalidate();
			}
	    }

		/// <summary>
		/// Indicates whether and how hot-key prefixes are displayed.
		/// </summary>
		[DefaultValue( HotkeyPrefix.Show)]
		[LocalizedDescription( "InputLabel.HotkeyPrefix", "Specifies the type of display for hot-key prefixes in the label text." )]
		[LocalizedCategory( "Behavior" )]
		public HotkeyPrefix HotkeyPrefix
		{
			get
			{
				return XInputLabel.HotkeyPrefix;
			}
			set
			{
				XInputLabel.HotkeyPrefix = value;
			}
		}
		
		[DefaultValue( BreakType.None )]
		/// <summary>
		/// Gets or sets whether the new line or page should be started before a component.
		/// </summary>
		public override BreakType Break
		{
			get
			{
				return base.Break;
			}
			set
			{
				base.Break = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to this component.
		/// </summary>
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			// Assignments are ignored, so a label's TabStop always reports the base value and
			// cannot be changed through this property.
			set
			{
			}
		}
		
		/// <summary>
		/// Indicates whether the label is allowed use multiple lines.
		/// </summary>
		[DefaultValue( true )]
		[Localizable( true )]
		[LocalizedDescription( "InputLabel.WordWrap", "Indicates whether text should be allowed to wrap within the InputLabel." )]
		[LocalizedCategory("Behavior")]
		public bool WordWrap
		{
			get
			{
				return XInputLabel.WordWrap;
			}
			set
			{
				XInputLabel.WordWrap = value;
			}
		}

	    #endregion
	    
	    #region Events

		/// <summary>
		/// Occurs when the component is validating.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event CancelEventHandler Validating;
		
		/// <summary>
		/// Occurs when the component has completed validating.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event EventHandler Validated;

		/// <summary>
		/// Occurs when a key is pressed while the component has focus.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event KeyEventHandler KeyDown;
		
		/// <summary>
		/// Occurs when a character, space, or backspace key is pressed.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event KeyPressEventHandler KeyPress;
		
		/// <summary>
		/// Occurs when a key is released while the component has focus.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event KeyEventHandler KeyUp;
		
		/// <summary>
		/// Occurs when the component receives the input focus.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event EventHandler GotFocus;
		
		/// <summary>
		/// Occurs when the component loses the input focus.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event EventHandler LostFocus;

		/// <summary>
		/// Occurs when the component has been changed and the changes are committed.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event EventHandler ChangeCommitted;
		
		/// <summary>
		/// Occurs when the component has been changed but the changes should be canceled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public event EventHandler ChangeCanceled;
		
		#endregion
		
		#region Utility

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputLabel;
		}
		
		#endregion
		
		#region Implementation

        /// <summary>
        /// This cast assumes XInputElement is always the Element_InputLabel set in CreateElement.
        /// </summary>
        private LabelItem XInputLabel
		{
			get
			{
                return (LabelItem)this.XInputElement;
			}
		}
        #endregion
	}
}
