using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents an InputSplitButton component with the ability to display a different 
	/// alternative command that can be invoked.
	/// </summary>
	[DefaultEvent("Click")]
	public class InputSplitButton : InputMenu
	{
		/// <summary>
		/// Stores handlers added through the hidden DoubleClick event; nothing in this class ever
		/// invokes them, so subscribing has no visible effect.
		/// </summary>
		private EventHandler _doubleClick;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputSplitButton"/> class.
		/// </summary>
		public InputSplitButton()
		{
		}

		#region override

		internal override void CreateElement()
		{
			XInputElement = new SplitButtonElement( this );
		}

		internal override void InitializeNewItem( InputComponentCollection collection  )
		{
			Image = InputUtil.GetDefaultImage();
			Text = Localizer.GetString( "Split Button" );
		}

		internal override string GetEditorCaption()
		{
			return Localizer.GetString( "InputSplitButton Item Collection Editor" );
		}

		/// <summary>
		/// Only the menu attributes are written under a "splitButton" element; this class adds no
		/// settings of its own to the XML.
		/// </summary>
		internal override void Save( XmlWriter writer )
		{
			writer.WriteStartElement( "splitButton" );
			WriteMenuAttributes( writer);
			writer.WriteEndElement();
		}

		#endregion

		#region Event

		/// <summary>
		/// Fires when the InputSplitButton component is double-clicked.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		[Browsable( false)]
		public new event EventHandler DoubleClick
		{
			add
			{
				_doubleClick += value;
			}
			remove
			{
				_doubleClick -= value;
			}
		}

		#endregion

		#region PerformClick
		/// <summary>
		/// Generates a click event for a InputSplitButton component.
		/// </summary>
		public void PerformClick()
		{
			// The click is forwarded to the button element only when InputUtil.CanClick allows it;
			// otherwise the call does nothing.
			if( InputUtil.CanClick( this ))
				XInputSplitButton.GetMenuPanel().PerformClick();
		}

		#endregion

		#region Properties

		internal override bool SupportDoubleClick
		{
			get
			{
				// Always false, so this item does not take part in double-click handling.
				return false;
			}
		}

		internal SplitButtonElement XInputSplitButton
		{
			get
			{
				return (SplitButtonElement)XInputElement;
			}
		}

		#endregion

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputSplitButton;
		}

	}
}
