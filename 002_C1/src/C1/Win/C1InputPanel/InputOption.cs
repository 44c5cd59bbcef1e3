/*
 * Models one selectable entry of an InputComboBox as a thin wrapper whose caption is stored on an
 * InputOptionElement rather than in a field of its own. CreateElement builds that element, and
 * every caption read or write goes through the XInputOption cast, so the element must exist before
 * the caption is touched. Save and Load use one shared flag mask, so the attributes written are
 * the ones read back. Inherited layout, sizing, alignment and data-binding members return the base
 * value and drop any assignment.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a selectable option inside a <see cref="InputComboBox"/>.
	/// </summary>
	/// <remarks>
	/// <para><strong>InputOption</strong> class represents a <b>selectable</b> option of the InputComboBox. The list of all options is defined by <see cref="InputComboBox.Options"/> collection.</para>
	/// <para>Each option has its <see cref="InputComboBox.Value"/>, which is set when user selects the option.</para>
	/// </remarks>
	[DefaultEvent("Click")]
	public class InputOption : InputComponent
	{

		#region ** ctor

		/// <summary>
		/// Creates an instance of the <see cref="InputOption"/> object.
		/// </summary>
		public InputOption()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="InputOption"/> object.
		/// </summary>
		/// <param name="text">Element caption.</param>
		public InputOption(string text)
			: this()
		{
			// Writes straight to the element instead of through the Text setter, so no TextChanged
			// is raised and a null caption is not turned into an empty string.
			XInputOption.Text(text);
		}

		#endregion

		#region ** overrides

		#region ** implementation

		internal override void CreateElement()
		{
			// Every XInputOption access casts this element back to InputOptionElement, so creating
			// any other element type here would make those casts throw.
			this.XInputElement = new InputOptionElement(this);
		}

		internal override void InitializeNewItem(InputComponentCollection collection)
		{
			// Goes through the Text setter, so TextChanged fires when the localized default
			// differs from the current caption.
			this.Text = Localizer.GetString("Option");
		}

		internal override void Load(XmlNode node)
		{
			// Keep this mask identical to the one in Save so the same set of attributes is read as
			// was written.
			this.LoadAttributes(node, DisplayFlags.Flag1 | DisplayFlags.Flag2 | DisplayFlags.Flag4 | DisplayFlags.Flag8 | DisplayFlags.Flag128);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("option");
			this.SaveAttributes(writer, DisplayFlags.Flag1 | DisplayFlags.Flag2 | DisplayFlags.Flag4 | DisplayFlags.Flag8 | DisplayFlags.Flag128);
			writer.WriteEndElement();
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the caption of the option.
		/// </summary>
		public override string Text
		{
			get
			{
				return XInputOption.Text();
			}
			set
			{
				// Null is normalized to an empty string, so assigning null to an already empty
				// caption raises no event.
				if (value == null)
					value = string.Empty;

				// Assigning the same caption, for example "Red" over "Red", neither touches the
				// element nor raises TextChanged.
				if (this.Text != value)
				{
					XInputOption.Text(value);
					this.RaiseTextChanged();
				}
			}
		}

		/// <summary>
		/// Gets the associated <see cref="InputComboBox"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InputComboBox InputComboBox
		{
			get
			{
				// The as cast yields null when there is no owner or the owner is not an
				// InputComboBox, so callers must check the result.
				return this.Owner as InputComboBox;
			}
		}

		#region ** hidden

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object BoundValue
		{
			get { return base.BoundValue; }
			// The assignment is discarded, so an option cannot be bound to data, while the getter
			// still reports the base value.
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override object DataSource
		{
			get { return base.DataSource; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override string DataField
		{
			get { return base.DataField; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool DisableOnNoData
		{
			get { return base.DisableOnNoData; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override BreakType Break
		{
			get
			{
				return base.Break;
			}
			set
			{
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override int ElementHeight
		{
			// Like the other hidden overrides here, the setter ignores its value, so assignments
			// leave the base size unchanged.
			get { return base.ElementHeight; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override int ElementWidth
		{
			get { return base.ElementWidth; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override int Height
		{
			get { return base.Height; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override int Width
		{
			get { return base.Width; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override InputContentAlignment HorizontalAlign
		{
			get { return base.HorizontalAlign; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override InputContentAlignment VerticalAlign
		{
			get { return base.VerticalAlign; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public override Padding Padding
		{
			get { return base.Padding; }
			set { }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler DoubleClick;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler BoundValueChanged;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler ChangeCommitted;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event EventHandler ChangeCanceled;

		#endregion

		#endregion

		#endregion

		#region ** implementation

		/// <exclude/>
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputOption;
		}

		internal override bool ShouldAttachBindingEvents {
			// Options opt out of binding event wiring, matching the binding properties above that
			// ignore assignments.
			get { return false; }
		}

		internal InputOptionElement XInputOption
		{
			// The direct cast throws InvalidCastException if XInputElement is another element
			// type, and returns null if no element exists yet.
			get { return (InputOptionElement)this.XInputElement; }
		}

		#endregion
	}
}
