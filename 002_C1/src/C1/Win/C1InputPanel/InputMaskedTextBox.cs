using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using Brushes.Framework;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// A C1InputPanel text box that filters characters as they are typed according to a 
	/// format described by a mask.
	/// </summary>
	[DefaultEvent("TextChanged")]
	public class InputMaskedTextBox : InputComponent
	{
		/// <summary>
		/// The element has to be assigned before it is sized, because the next two lines act on
		/// base.XInputElement.
		/// </summary>
		internal override void CreateElement()
		{
			base.XInputElement = new MaskedTextBoxItem(this);
			// The content height and width are both 100, which matches DefaultElementWidth and
			// DefaultWidth below.
			base.XInputElement.SetElementWidth(100);
			((Element2)this.XInputElement).SetWidth(100);
		}

		/// <summary>
		/// Every attribute that is absent or empty falls back to the same default that Save leaves
		/// out. Save and Load must keep the same defaults, or a saved panel will come back with
		/// different settings.
		/// </summary>
		internal override void Load(XmlNode node)
		{
			base.LoadAttributes(node, DisplayFlags.None);

			// The mask is applied before the prompt and format options that follow it.
			this.Mask = InputUtil.Read(node, "mask", string.Empty);
			// Only the first character of promptChar is used. For example, "#*" loads as '#', and
			// an empty or missing value loads as '_'.
			string s = InputUtil.Read(node, "promptChar", string.Empty);

			if (s.Length > 0)
				this.PromptChar = s[0];
			else
				this.PromptChar = '_';

			this.ResetOnPrompt = InputUtil.Read(node, "resetOnPrompt", true);
			this.AllowPromptAsInput = InputUtil.Read(node, "allowPromptAsInput", true);
			this.HidePromptOnLeave = InputUtil.Read(node, "hidePromptOnLeave", false);
			this.AsciiOnly = InputUtil.Read(node, "asciiOnly", false);
			this.BeepOnError = InputUtil.Read(node, "beepOnError", false);

			// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
			// not a member. A mistyped insertKeyMode therefore stops the load instead of falling
			// back to Default.
			s = InputUtil.Read(node, "insertKeyMode", string.Empty);
			if (s.Length > 0)
				this.InsertKeyMode = (InsertKeyMode) Enum.Parse(typeof(InsertKeyMode), s);
			else
				this.InsertKeyMode = InsertKeyMode.Default;

			this.SkipLiterals = InputUtil.Read(node, "skipLiterals", true);

			// The mask formats and textAlign follow the same rule. Only an empty or missing value
			// gets the default, and anything else must be a valid enum name.
			s = InputUtil.Read(node, "cutCopyMaskFormat", string.Empty);
			if (s.Length > 0)
				this.CutCopyMaskFormat = (MaskFormat) Enum.Parse(typeof(MaskFormat), s);
			else
				this.CutCopyMaskFormat = MaskFormat.IncludeLiterals;

			s = InputUtil.Read(node, "textMaskFormat", string.Empty);
			if (s.Length > 0)
				this.TextMaskFormat = (MaskFormat) Enum.Parse(typeof(MaskFormat), s);
			else
				this.TextMaskFormat = MaskFormat.IncludeLiterals;

			this.ReadOnly = InputUtil.Read(node, "readOnly", false);

			s = InputUtil.Read(node, "textAlign", string.Empty);
			if (s.Length > 0)
				this.TextAlign = (HorizontalAlignment) Enum.Parse(typeof(HorizontalAlignment), s);
			else
				this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		}

		/// <summary>
		/// Writes only the attributes that differ from their defaults, so a box left at its
		/// defaults saves as a bare maskedTextBox element. Each skipped value here has to match the
		/// fallback used in Load.
		/// </summary>
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("maskedTextBox");

			base.SaveAttributes(writer, DisplayFlags.None);

			InputUtil.Write(writer, "mask", this.Mask, string.Empty);

			// Compared with the literal '_' rather than through InputUtil.Write, so this check and
			// the '_' fallback in Load must stay in step.
			if (this.PromptChar != '_')
				writer.WriteAttributeString("promptChar", this.PromptChar.ToString());

			InputUtil.Write(writer, "resetOnPrompt", this.ResetOnPrompt, true);
			InputUtil.Write(writer, "allowPromptAsInput", this.AllowPromptAsInput, true);
			InputUtil.Write(writer, "hidePromptOnLeave", this.HidePromptOnLeave, false);
			InputUtil.Write(writer, "asciiOnly", this.AsciiOnly, false);
			InputUtil.Write(writer, "beepOnError", this.BeepOnError, false);

			if (this.InsertKeyMode != InsertKeyMode.Default)
				writer.WriteAttributeString("insertKeyMode", this.InsertKeyMode.ToString());

			InputUtil.Write(writer, "skipLiterals", this.SkipLiterals, true);

			if (this.CutCopyMaskFormat != MaskFormat.IncludeLiterals)
				writer.WriteAttributeString("cutCopyMaskFormat", this.CutCopyMaskFormat.ToString());

			if (this.TextMaskFormat != MaskFormat.IncludeLiterals)
				writer.WriteAttributeString("textMaskFormat", this.TextMaskFormat.ToString());

			InputUtil.Write(writer, "readOnly", this.ReadOnly, false);

			if (this.TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", this.TextAlign.ToString());

			writer.WriteEndElement();
		}

		#region ** Properties

		/// <summary>
		/// Gets or sets a value indicating whether the prompt character is valid as 
		/// input.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("InputMaskedTextBox.AllowPromptAsInput", "Indicates whether the prompt character is valid as input.")]
		[LocalizedCategory("Behavior")]
		public bool AllowPromptAsInput
		{
			get { return MaskedTextBox.AllowPromptAsInput; }
			set { MaskedTextBox.AllowPromptAsInput = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether only ASCII characters are accepted 
		/// as valid input. 
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("InputMaskedTextBox.AsciiOnly", "Indicates whether only ASCII characters are accepted as valid input.")]
		[LocalizedCategory("Behavior")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AsciiOnly
		{
			get { return MaskedTextBox.AsciiOnly; }
			set { MaskedTextBox.AsciiOnly = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the masked text box will beep when 
		/// an invalid character is typed.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("InputMaskedTextBox.BeepOnError", "Indicates whether the masked text box will beep when an invalid character is typed.")]
		[LocalizedCategory("Behavior")]
		public bool BeepOnError
		{
			get { return MaskedTextBox.BeepOnError; }
			set { MaskedTextBox.BeepOnError = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the text to be copied to
		/// the clipboard includes literals and/or prompt characters.
		/// </summary>		
		[DefaultValue(MaskFormat.IncludeLiterals)]
		[LocalizedDescription("InputMaskedTextBox.CutCopyMaskFormat", "Indicates whether the text to be copied to the clipboard includes literals and/or prompt characters.")]
		[LocalizedCategory("Behavior")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public MaskFormat CutCopyMaskFormat
		{
			get { return MaskedTextBox.CutCopyMaskFormat; }
			set { MaskedTextBox.CutCopyMaskFormat = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether prompt characters in the input mask 
		/// are hidden when the masked text box loses focus.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("InputMaskedTextBox.HidePromptOnLeave", "Indicates whether the prompt characters in the input mask are hidden when the masked text box loses focus.")]
		[LocalizedCategory("Behavior")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool HidePromptOnLeave
		{
			get { return MaskedTextBox.HidePromptOnLeave; }
			set { MaskedTextBox.HidePromptOnLeave = value; }
		}

		/// <summary>
		/// Gets or sets the text insertion mode of the masked text box.
		/// </summary>
		[DefaultValue(InsertKeyMode.Default)]
		[LocalizedDescription("InputMaskedTextBox.InsertKeyMode", "The text insertion mode of the masked text box.")]
		[LocalizedCategory("Behavior")]
		public InsertKeyMode InsertKeyMode
		{
			get { return MaskedTextBox.InsertKeyMode; }
			set { MaskedTextBox.InsertKeyMode = value; }
		}

		/// <summary>
		/// Gets or sets the input mask to use at run time.
		/// </summary>
		[Localizable(true)]
		[Editor("C1.Win.C1InputPanel.Design.InputMaskPropertyEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(UITypeEditor))]
		[DefaultValue("")]
		[LocalizedDescription("InputMaskedTextBox.Mask", "The input mask to use at run time.")]
		[LocalizedCategory("Behavior")]
		public string Mask
		{
			get { return MaskedTextBox.Mask; }
			set { MaskedTextBox.Mask = value; }
		}

		/// <summary>
		/// Gets or sets the character used to represent the absence of user input in 
		/// InputMaskedTextBox.
		/// </summary>
		[Localizable(true)]
		[DefaultValue('_')]
		[LocalizedDescription("InputMaskedTextBox.PromptChar", "The character used to represent the absence of user input in InputMaskedTextBox.")]
		[LocalizedCategory("Behavior")]
		public char PromptChar
		{
			get { return MaskedTextBox.PromptChar; }
			set { MaskedTextBox.PromptChar = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the contents of the component can be changed.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("InputMaskedTextBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		[LocalizedCategory("Behavior")]
		public bool ReadOnly
		{
			// ReadOnly is stored on the element and not on MaskedTextBox. UpdateReadOnly copies it
			// across.
			get { return this.XInputElement.IsReadOnly(); }
			set
			{
				// UpdateReadOnly runs only when the value actually changes, so setting the same
				// value twice does not touch the inner control.
				if (this.XInputElement.IsReadOnly() != value)
				{
					this.XInputElement.SetReadOnly(value);
					UpdateReadOnly();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the prompt character should be erased
		/// when the user types a valid character at the corresponding position.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("InputMaskedTextBox.ResetOnPrompt", "Indicates whether the contents of the component can be changed.")]
		[LocalizedCategory("Behavior")]
		public bool ResetOnPrompt
		{
			// Affects typing only, and is saved under resetOnPrompt.
			get { return MaskedTextBox.ResetOnPrompt;}
			set { MaskedTextBox.ResetOnPrompt = value;}
		}

		/// <summary>
		/// Indicates how space key should be handled.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("InputMaskedTextBox.ResetOnSpace", "Gets or sets a value that determines how a space input character should be handled.")]
		[LocalizedCategory("Behavior")]
		public bool ResetOnSpace
		{
			// Passed through to MaskedTextBox. Save and Load do not write or read it.
			get { return MaskedTextBox.ResetOnSpace; }
			set { MaskedTextBox.ResetOnSpace = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user is allowed to reenter literal values.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("InputMaskedTextBox.SkipLiterals", "Indicates whether the user is allowed to reenter literal values.")]
		[LocalizedCategory("Behavior")]
		public bool SkipLiterals
		{
			get { return MaskedTextBox.SkipLiterals; }
			set { MaskedTextBox.SkipLiterals = value; }
		}

		/// <summary>
		/// Gets or sets the current text in the control.
		/// </summary>
		[Editor("C1.Win.C1InputPanel.Design.InputMaskedTextEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(UITypeEditor))]
		public override string Text
		{
			// Mono's MaskedTextBox gives its shown text (with prompts) while it raises TextChanged;
			// its provider gives the text by TextMaskFormat.
			get { return MaskedTextBox.MaskedTextProvider != null ? MaskedTextBox.MaskedTextProvider.ToString() : MaskedTextBox.Text; }
			set
			{
				// Null is turned into an empty string, so the element never receives null.
				if (value == null)
					value = string.Empty;

				// The text goes through the element's SetText instead of straight to
				// MaskedTextBox.Text, while the getter reads MaskedTextBox.Text. This means the
				// value read back is shaped by the mask and TextMaskFormat, so it can differ from
				// what was assigned.
				XInputMaskedTextBox.SetText(value);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether the string returned from the Text 
		/// property includes literals and/or prompt characters.
		/// </summary>
		[DefaultValue(MaskFormat.IncludeLiterals)]
		[LocalizedDescription("InputMaskedTextBox.TextMaskFormat", "Indicates whether the string returned from the Text property includes literals and/or prompt characters.")]
		[LocalizedCategory("Behavior")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public MaskFormat TextMaskFormat
		{
			get { return MaskedTextBox.TextMaskFormat; }
			set { MaskedTextBox.TextMaskFormat = value; }
		}

		/// <summary>
		/// Gets or sets how text is aligned in a InputMaskedTextBox.
		/// </summary>
		[DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
		[LocalizedDescription("InputMaskedTextBox.TextAlign", "Gets or sets how text is aligned in the InputMaskedTextBox.")]
		[LocalizedCategory("Appearance")]
		[Localizable(true)]
		public HorizontalAlignment TextAlign
		{
			// Alignment lives on the element, not on MaskedTextBox, unlike the other pass-through
			// properties.
			get { return XInputMaskedTextBox.GetTextAlignment(); }
			set { XInputMaskedTextBox.SetTextAlignment(value); }
		}

		/// <summary>
		/// Gets the output of toString on the underlying MaskedTextProvider 
		/// object with the PromptChar and including literals in the output.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Content
		{
			// Both arguments are true, so with MaskedTextProvider.ToString(includePrompt,
			// includeLiterals) the result includes prompt characters and literals.
			get { return MaskedTextProvider.ToString(true, true); }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenu ContextMenu
		{	
			get { return MaskedTextBox.ContextMenu; }
			set { MaskedTextBox.ContextMenu = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the masked text box is in overwrite mode.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsOverwriteMode
		{
			get { return MaskedTextBox.IsOverwriteMode; }
		}

		/// <summary>
		/// Gets a value indicating whether all required inputs have been entered into the 
		/// masked text box.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool MaskCompleted
		{
			get { return MaskedTextBox.MaskCompleted; }
		}

		/// <summary>
		/// Gets a value indicating whether all required and optional inputs have been 
		/// entered into the masked text box.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool MaskFull
		{
			get { return MaskedTextBox.MaskFull; }
		}

		/// <summary>
		/// Gets a reference to the MaskedTextBox contained 
		/// by the InputMaskedTextBox.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MaskedTextBox MaskedTextBox
		{
			// Most properties in this class are thin pass-throughs to this control. Their values
			// therefore live on the inner MaskedTextBox, and this wrapper keeps no copy of them.
			get { return this.XInputMaskedTextBox.GetMaskedTextBox(); }
		}

		/// <summary>
		/// Gets the provider used by the masked text box to filter input, 
		/// characters and format text display.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MaskedTextProvider MaskedTextProvider
		{
			get { return MaskedTextBox.MaskedTextProvider; }
		}

		/// <summary>
		/// Gets or sets the Type used for validating input into the masked text box.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public Type ValidatingType
		{
			// ValidatingType decides what ValidateText and TypeValidationCompleted produce.
			get { return MaskedTextBox.ValidatingType; }
			set { MaskedTextBox.ValidatingType = value; }
		}

		#endregion

		#region ** events

		/// <summary>
		/// Occurs when the value of the Mask property changes.
		/// </summary>
		[LocalizedDescription("InputMaskedTextBox.MaskChanged", "Fires when the value of the Mask property changes.")]
		[LocalizedCategory("Property Changed")]
		public event EventHandler MaskChanged;

		/// <summary>
		/// Raises the MaskChanged event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnMaskChanged(EventArgs e)
		{
			// The handler is invoked only when at least one subscriber exists.
			if (this.MaskChanged != null)
				this.MaskChanged(this, e);
		}

		/// <summary>
		/// Events are dropped once the component is disposed, so handlers never see a disposed
		/// sender.
		/// </summary>
		internal void RaiseMaskChanged(EventArgs e)
		{
			if (!IsDisposed)
				OnMaskChanged(e);
		}

		/// <summary>
		/// Occurs after the insert mode has changed.
		/// </summary>
		[LocalizedDescription("InputMaskedTextBox.IsOverwriteModeChanged", "Fires after the insert mode has changed.")]
		[LocalizedCategory("Property Changed")]
		public event EventHandler IsOverwriteModeChanged;
		

		/// <summary>
		/// Raises the IsOverwriteModeChanged event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnIsOverwriteModeChanged(EventArgs e)
		{
			// The handler is invoked only when at least one subscriber exists.
			if (this.IsOverwriteModeChanged != null)
				this.IsOverwriteModeChanged(this, e);
		}

		/// <summary>
		/// Like the other Raise methods, this does nothing after disposal.
		/// </summary>
		internal void RaiseOverwriteModeChanged(EventArgs e)
		{
			if (!IsDisposed)
				OnIsOverwriteModeChanged(e);
		}

		/// <summary>
		/// Occurs when the input character or text does not comply with the mask 
		/// specification.
		/// </summary>
		[LocalizedDescription("InputMaskedTextBox.MaskInputRejected", "Occurs when the input character or text does not comply with the mask specification.")]
		[LocalizedCategory("Behavior")]
		public event MaskInputRejectedEventHandler MaskInputRejected;
	
		/// <summary>
		/// Fires the MaskInputRejected event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnMaskInputRejected(MaskInputRejectedEventArgs e)
		{
			// The handler is invoked only when at least one subscriber exists.
			if (this.MaskInputRejected != null)
				this.MaskInputRejected(this, e);
		}

		/// <summary>
		/// Rejected-input notifications from the element are dropped after disposal.
		/// </summary>
		internal void RaiseMaskInputRejected(MaskInputRejectedEventArgs e)
		{
			if (!IsDisposed)
				OnMaskInputRejected(e);
		}

		/// <summary>
		/// Occurs when InputMaskedTextBox has finished parsing the current value of the 
		/// Text property using the ValidatingType property.
		/// </summary>
		[LocalizedDescription("InputMaskedTextBox.TypeValidationCompleted", "Fires when InputMaskedTextBox has finished parsing the current value using the ValidatingType property.")]
		[LocalizedCategory("Focus")]
		public event TypeValidationEventHandler TypeValidationCompleted;
		
		/// <summary>
		/// Fires the TypeValidationCompleted event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnTypeValidationCompleted(TypeValidationEventArgs e)
		{
			// The handler is invoked only when at least one subscriber exists.
			if (this.TypeValidationCompleted != null)
				this.TypeValidationCompleted(this, e);
		}

		/// <summary>
		/// Type-validation results are dropped after disposal.
		/// </summary>
		internal void RaiseTypeValidationCompleted(TypeValidationEventArgs e)
		{
			if (!IsDisposed)
				OnTypeValidationCompleted(e);
		}

		#endregion

		/// <summary>
		/// Returns the value of type validating strongly-typed value.
		/// </summary>
		public object ValidateText()
		{
			// Parses the current text with ValidatingType. When ValidatingType is null,
			// MaskedTextBox returns null.
			return MaskedTextBox.ValidateText();
		}

		#region ** override property

		/// <summary>
		/// Identifies this component type when the panel creates new items.
		/// </summary>
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputMaskedTextBox;
		}

		/// <summary>
		/// Matches the width set in CreateElement.
		/// </summary>
		protected override int DefaultElementWidth
		{
			get { return 100; }
		}

		protected override int DefaultWidth
		{
			get { return 100; }
		}

		/// <summary>
		/// Vertical alignment falls back to Near when none is set.
		/// </summary>
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Near; }
		}
		
		#endregion

		/// <summary>
		/// Exposes the inner MaskedTextBox as the hosted control for the panel's input handling.
		/// </summary>
		internal override Control ContainedControl
		{
			get { return MaskedTextBox; }
		}

		/// <summary>
		/// Pushes IsReadOnly rather than ReadOnly to the inner MaskedTextBox. Whatever IsReadOnly
		/// combines with the component's own flag is what decides editability.
		/// </summary>
		internal override void UpdateReadOnly()
		{
			this.MaskedTextBox.ReadOnly = this.IsReadOnly;
		}


		/// <summary>
		/// This cast throws InvalidCastException if XInputElement is ever set to anything other
		/// than a MaskedTextBoxElement. CreateElement is what guarantees the type.
		/// </summary>
		private MaskedTextBoxItem XInputMaskedTextBox
		{
			get { return (MaskedTextBoxItem)base.XInputElement; }
		}
	}
}
