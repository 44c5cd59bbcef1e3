using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brushes.Framework;
using Framework.Html;
using Util.Localization;
using This = C1.Win.C1InputPanel.InputHtmlLabel;
namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a read-only label in a <see cref="InputPanel"/>.
	/// </summary>
	/// <remarks>
	///		<para>Use the HTML-enabled labels to display rich text in the <see cref="InputPanel"/>. You can display
	///		formatted text (with hyperlinks etc.) and also images in this way.</para>
	///		<para>To display an image on the <see cref="InputPanel"/>, you should simply use HTML &lt;img&gt; tag in
	///		the <see cref="Text"/> property and specify just the relative URL to the image (just the file name if
	///		the image is located in the same folder (by default, in the same folder where the assembly with this
	///		class is located)).</para>
	///	</remarks>
	[System.ComponentModel.DefaultEvent("LinkClicked")]
	public class InputHtmlLabel : InputComponent, IAcceleratorTarget
	{
		/// <summary>
		/// Initializes new instance of the <see cref="InputHtmlLabel"/> class.
		/// </summary>
		public InputHtmlLabel()
		{
		}

		#region Internal
		
		internal override void CreateElement()
		{
			// The label's state lives in this element; XInputHtmlLabel casts it back, so it must
			// stay an Input_HtmlLabel.
			XInputElement = new HtmlLabelItem(this);
			XInputElement.SetHostForChild(false);
		}
		
		internal override void InitializeNewItem(InputComponentCollection collection)
		{
			// A new item from the collection editor gets a localized default caption instead of
			// empty text.
			this.Text = Localizer.GetString("Html Label");
		}
		
		internal override void Load(System.Xml.XmlNode node)
		{
			// Load and Save must use the same flag set so that saved attributes round-trip.
			LoadAttributes(node, DisplayFlags.Flag16);
		}
		
		internal override void Save(System.Xml.XmlWriter writer)
		{
			// The element name written here has to match the name the loader maps to this item
			// type.
			writer.WriteStartElement("htmlLabel");
			SaveAttributes(writer, DisplayFlags.Flag16);
			writer.WriteEndElement();
		}

		#endregion
		
		#region Public
		
		/// <summary>
		/// Gets or sets text/HTML that should be displayed on the <see cref="InputHtmlLabel"/>.
		/// </summary>
		[System.ComponentModel.Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design",
			 typeof(System.Drawing.Design.UITypeEditor))]
		public override string Text
		{
			get{return XInputHtmlLabel.Text;}
			set
			{
				// Null is stored as an empty string, so the getter never returns null and null and
				// empty count as the same value.
				if(value == null)
				{
					value = string.Empty;
				}
				// TextChanged is raised only on a real change; assigning the same text, or null
				// when the text is already empty, raises nothing.
				if(this.Text != value)
				{
					XInputHtmlLabel.Text = value;
					this.RaiseTextChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets if and which type of line break should be added after the item.
		/// </summary>
		[System.ComponentModel.DefaultValue(BreakType.None)]
		public override BreakType Break
		{
			get{return base.Break;}
			set{base.Break = value;}
		}
		
		/// <summary>
		/// Overrides value of the base <see cref="InputComponent.FontPadding"/> property.
		/// </summary>
		public override bool FontPadding
		{
			get{return base.FontPadding;}
			set
			{
				// The font is refreshed only when the value changes, because padding affects how
				// the HTML text is laid out.
				if(base.FontPadding != value)
				{
					base.FontPadding = value;
					XInputHtmlLabel.ResetStyleCache();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether tab stop is enabled on this <see cref="InputHtmlLabel"/>.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), System.ComponentModel.Browsable(false),
		System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool TabStop
		{
			get{return base.TabStop;}
			// The setter ignores every value, so TabStop always reports the base value and cannot
			// be changed from here.
			set{}
		}

		#endregion

		#region Events
		
		/// <summary>
		/// Occurs when an user clicks on the link withing the <see cref="InputHtmlLabel"/> text.
		/// </summary>
		[LocalizedDescription("InputHtmlLabel.LinkClicked", "Fires when the user clicks a hyperlink within an InputHtmlLabel component.")]
		[LocalizedCategory("Action")]
		public event LinkClickedEventHandler LinkClicked;

		/// <summary>
		/// Allows to fire the <see cref="LinkClicked"/> event from within the class.
		/// </summary>
		/// <param name="e">The <see cref="LinkClickedEventArgs"/> with information about the event.</param>
		protected virtual void OnLinkClicked(LinkClickedEventArgs e)
		{
			if(this.LinkClicked != null)
			{
				this.LinkClicked(this, e);
			}
		}
		
		/// <summary>
		/// Internal entry point for the element; it does nothing once the label is disposed, so
		/// handlers never see a disposed sender.
		/// </summary>
		internal void RaiseLinkClicked(LinkClickedEventArgs e)
		{
			if(!this.IsDisposed)
			{
				this.OnLinkClicked(e);
			}
		}

		#region Hide base events

		/// <summary>
		/// Occurs when the <see cref="InputPanel"/> component is validating. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.ComponentModel.CancelEventHandler Validating;

		/// <summary>
		/// Occurs when the input is finished validating. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new event System.EventHandler Validated;

		/// <summary>
		/// Occurs when a key is pressed while the <see cref="InputPanel"/> component has focus. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.Windows.Forms.KeyEventHandler KeyDown;

		/// <summary>
		/// Occurs when a key is pressed while the <see cref="InputPanel"/> component has focus. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.Windows.Forms.KeyPressEventHandler KeyPress;

		/// <summary>
		/// Occurs when a key is released while the <see cref="InputPanel"/> component has focus. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.Windows.Forms.KeyEventHandler KeyUp;

		/// <summary>
		/// Occurs when the input gets the focus. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler GotFocus;

		/// <summary>
		/// Occurs when the input loses the input focus. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler LostFocus;

		/// <summary>
		/// Occurs when the change of input has been committed. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler ChangeCommitted;

		/// <summary>
		/// Occurs when the change of input has been canceled. Hidden form base class.
		/// </summary>
		[System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler ChangeCanceled;

		#endregion

		#endregion
		
		#region Overrides
		
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputHtmlLabel;
		}

		/// <summary>
		/// Mouse-down is raised to subscribers first, and disposal is checked again afterwards
		/// because a MouseDown handler may dispose this label; no link event is raised from a
		/// disposed label.
		/// </summary>
		internal override void RaiseMouseDown(MouseEventArgs e)
		{
			if(!this.IsDisposed)
			{
				this.OnMouseDown(e);
			}
			if(!this.IsDisposed)
			{
				Element2 fragment = null;
				// The hot element is only consulted while the element is enabled in the tree, so a
				// disabled label never reports link clicks.
				if(XInputElement.IsEnabledInTree())
				{
					fragment = InputPanel.GetHotElement();
				}
				// A hot element without a parent has no siblings to search, so no link is
				// reported.
				if(fragment != null && fragment.Parent != null)
				{
					ElementCollection parentsList = fragment.Parent.Children();
					// Walks backwards from the hot element through its earlier siblings, so a
					// click on text inside an anchor finds the nearest preceding LinkElement.
					// Index -1 (fragment not found among its parent's children) skips the loop.
					for(int index = parentsList.IndexOf(fragment); index >= 0; index--)
					{
						LinkElement anchor = 
							parentsList.GetAt(index) as LinkElement;
						if(anchor != null)
						{
							// The nearest preceding LinkElement decides the outcome: if it is not
							// a link, the search stops without raising LinkClicked instead of
							// looking further back.
							if(!anchor.IsLink())
							{
								break;
							}
							this.RaiseLinkClicked(new LinkClickedEventArgs(e.Button, e.Location, anchor.GetLinkTarget(),
								anchor.GetLinkText()));
							break;
						}
					}
				}
			}
		}
		
		#endregion
		
		#region Properties [Private]
		
		/// <summary>
		/// Valid only after CreateElement has run; before that, or with a different element type,
		/// the cast fails.
		/// </summary>
		private HtmlLabelItem XInputHtmlLabel
		{
			get{return (HtmlLabelItem)XInputElement;}
		}

		#endregion
	}
}
