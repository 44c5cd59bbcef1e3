/*
 * InputMenu is a drop-down panel item that owns a collection of child input components and keeps
 * its own look in an InputMenuElement, which CreateElement makes and XInputMenu exposes to the
 * forwarding properties. Load and Save turn the menu's attributes and its children into XML and
 * back. Load empties the collection, reads the attributes and then rebuilds one child per element
 * node. Designer hooks give the item types the collection editor can add and clear nested
 * collections with change notifications. The data-binding members inherited from the base class
 * are inert here.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Brushes.Framework;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	[DefaultEvent("DropDown")]
	public class InputMenu : InputDropDown, IAcceleratorTarget
	{
		/// <summary>
		/// Made by CreateCollection and returned by both GetComponents and Items, so the designer
		/// and the runtime share one list.
		/// </summary>
		InputComponentCollection _items;

		/// <summary>
		/// Hold the handlers added through the compatibility events BoundValueChanged,
		/// ChangeCommitted and ChangeCanceled below.
		/// </summary>
		event EventHandler _ivc;
		event EventHandler _cc;
		event EventHandler _cca;

		/// <summary>
		/// Initializes the InputMenu object with the default settings.
		/// </summary>
		public InputMenu() : base()
		{
		}

		internal override void CreateElement()
		{
			XInputElement = new InputMenuElement(this);
		}

		internal override void CreateCollection()
		{
			_items = new InputComponentCollection(this);
		}

		internal override void ClearCollection()
		{
			_items.Clear(true);
		}

		/// <summary>
		/// Nested items are cleared first, so their own collections are emptied with their own
		/// notifications. Then this menu's Items change is wrapped in
		/// OnComponentChanging/OnComponentChanged so the designer records it.
		/// </summary>
		internal override void ClearCollectionOnDesignSurface(System.ComponentModel.Design.IComponentChangeService changeService)
		{

			foreach (InputComponent item in Items)
			{
				item.ClearCollectionOnDesignSurface(changeService);
			}

			PropertyDescriptor propertyDescriptor = 
				TypeDescriptor.GetProperties(this)["Items"];

			changeService.OnComponentChanging(this, propertyDescriptor);
			_items.Clear(true);
			changeService.OnComponentChanged(this, propertyDescriptor, null, null);
		}
		/// <summary>
		/// The collection argument is not read; a menu newly added from an editor just gets the
		/// default image and the localized "Menu" text.
		/// </summary>
		internal override void InitializeNewItem(InputComponentCollection collection)
		{
			this.Image = InputUtil.GetDefaultImage();
			this.Text = Localizer.GetString("Menu");
		}

		internal override InputComponentCollection GetComponents()
		{
			return _items;
		}

		internal override ElementCollection GetElements()
		{
			// The child elements live under the drop-down element, not directly under the menu
			// element.
			return XInputMenu.GetDropDownElement().GetChildElements();
		}

		internal override NewItemType[] GetEditorNewTypes()
		{
			// The order here matters: GetDefaultNewTypeIndex picks an entry by position.
			NewItemType[] types = new NewItemType[5];

			types[0] = NewItemType.InputGroupHeader;
			types[1] = NewItemType.InputButton;
			types[2] = NewItemType.InputMenu;
			types[3] = NewItemType.InputSeparator;
			types[4] = NewItemType.InputSplitButton;

			return types;
		}

		internal override int GetDefaultNewTypeIndex()
		{
			// Index 1 of GetEditorNewTypes, so InputButton is the type chosen by default.
			return 1;
		}

		internal override string GetEditorCaption()
		{
			return Localizer.GetString("InputMenu Item Collection Editor");
		}

		internal override void Load(XmlNode node)
		{
			// Clearing first means loading the same menu again replaces its children instead of
			// adding duplicates.
			_items.Clear(true);

			// Uses the same flag as SaveAttributes in WriteMenuAttributes, so the shared
			// attributes round-trip.
			LoadAttributes(node, DisplayFlags.Flag128);

			AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);

			TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));

			// A missing attribute falls back to "-1, -1", which matches ImageSize's DefaultValue.
			// Parsing with the invariant culture keeps the comma separator the same on every
			// locale.
			string str = InputUtil.Read(node, "imageSize", "-1, -1");
			ImageSize = (Size)sizeConverter.ConvertFromString(null, 
				System.Globalization.CultureInfo.InvariantCulture, str);

			str = InputUtil.Read(node, "imageAlign", string.Empty);
			// An absent or empty attribute means MiddleCenter, the value Save leaves out. An
			// unknown name makes Enum.Parse throw.
			if (str.Length > 0)
				ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), str);
			else
				ImageAlign = InputImageAlignment.MiddleCenter;

			str = InputUtil.Read(node, "imageScaling", string.Empty);
			if (str.Length > 0)
				ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), str);
			else
				ImageScaling = InputImageScaling.Scale;

			ImageIndex = InputUtil.Read(node, "imageIndex", -1);
			ImageKey = InputUtil.Read(node, "imageKey", string.Empty);
			Image = InputUtil.ReadImage(node, "image");

			// Only element nodes become children; text, whitespace and comment nodes are skipped.
			// Each component is added to _items before its own Load runs.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element)
				{
					InputComponent component = InputComponent.CreateFromXml(childNode);
					_items.Add(component);
					component.Load(childNode);
				}
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("menu");
		
			WriteMenuAttributes(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes into whatever element the caller has opened, and Save wraps it in "menu". All
		/// attributes are written before the children because XmlWriter cannot add attributes once
		/// child content has started.
		/// </summary>
		internal void WriteMenuAttributes(XmlWriter writer)
		{
			SaveAttributes(writer, DisplayFlags.Flag128);
			InputUtil.Write(writer, "autoEllipsis", AutoEllipsis, true);

			TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));

			string str = sizeConverter.ConvertToString(null, 
				System.Globalization.CultureInfo.InvariantCulture, ImageSize);
			InputUtil.Write(writer, "imageSize", str, "-1, -1");

			// Left out at its default; Load restores MiddleCenter when the attribute is absent.
			// ImageScaling below follows the same pattern with Scale.
			if (ImageAlign != InputImageAlignment.MiddleCenter)
				writer.WriteAttributeString("imageAlign", ImageAlign.ToString());

			if (ImageScaling != InputImageScaling.Scale)
				writer.WriteAttributeString("imageScaling", ImageScaling.ToString());

			InputUtil.Write(writer, "imageIndex", ImageIndex, -1);
			InputUtil.Write(writer, "imageKey", ImageKey, string.Empty);
			InputUtil.WriteImage(writer, "image", Image);
			
			foreach (InputComponent component in Items)
			{
				component.Save(writer);
			}
		}

		/// <summary>
		/// Collection of menu entries in this InputMenu.
		/// </summary>
		[LocalizedDescription("InputMenu.Items", "Collection of items in this InputMenu.")]
		[LocalizedCategory("Behavior")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public InputComponentCollection Items
		{
			get { return _items; }
		}
		/// <summary>
		/// The designer calls this by naming convention, so an empty Items collection is not
		/// serialized.
		/// </summary>
		protected bool ShouldSerializeItems()
		{
			return _items.Count > 0;
		}
		/// <summary>
		/// Menu text.
		/// </summary>
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
		public override string Text
		{
			get { return XInputMenu.Text; }
			set
			{
				// Null is stored as an empty string. That way setting null over "" counts as no
				// change and raises no TextChanged.
				if (value == null)
					value = string.Empty;

				if (Text != value)
				{
					XInputMenu.Text = value;
					RaiseTextChanged();
				}
			}
		}

		/// <summary>
		/// Enable auto ellipsis for text.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("InputMenu.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
		[LocalizedCategory("Behavior")]
		public bool AutoEllipsis
		{
			get { return XInputMenu.AutoEllipsis; }
			set
			{
				// The panel is repainted because ellipsis changes how the text is laid out.
				// Nothing is redrawn while the menu is not on a panel.
				if (AutoEllipsis != value)
				{
					this.XInputMenu.AutoEllipsis = value;
					C1InputPanel panel = InputPanel;
					if (panel != null)
						panel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Image associated with the menu.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(null)]
		[Bindable(true)]
		[LocalizedDescription("InputMenu.Image", "The image associated with the menu.")]
		[LocalizedCategory("Appearance")]
		public Image Image
		{
			get { return XInputMenu.Image; }
			set { XInputMenu.Image = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ImageList ImageList
		{
			// The list is borrowed from the owning panel, and is null when there is none.
			// ImageIndex and ImageKey name it through RelatedImageList, which their editors use.
			get 
			{
				if (InputPanel == null)
					return null;

				return InputPanel.ImageList;
			}
		}

		[RelatedImageList("ImageList")]
		[LocalizedCategory("Appearance")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[LocalizedDescription("InputMenu.ImageIndex", "The index of the image in the ImageList.")]
		[TypeConverter(typeof(ImageIndexConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return XInputMenu.ImageIndex; }
			set { XInputMenu.ImageIndex = value; }
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[RelatedImageList("ImageList")]
		[TypeConverter(typeof(ImageKeyConverter))]
		[LocalizedCategory("Appearance")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		[LocalizedDescription("InputMenu.ImageKey", "The image key in the ImageList.")]
		public string ImageKey
		{
			get { return XInputMenu.ImageKey; }
			// Null is stored as an empty string, which matches the DefaultValue of "".
			set { XInputMenu.ImageKey = (value != null ? value : string.Empty); }
		}


		[Localizable(true)]
		[DefaultValue(typeof(Size), "-1, -1")]
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("InputMenu.ImageSize", "The size of the image that will be displayed on the menu button.")]
		public Size ImageSize
		{
			get { return XInputMenu.ImageSize; }
			set { XInputMenu.ImageSize = value; }
		}
		[LocalizedCategory("Appearance")]
		[Localizable(true)]
		[LocalizedDescription("InputMenu.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
		[DefaultValue(InputImageAlignment.MiddleCenter)]
		public InputImageAlignment ImageAlign
		{
			get { return XInputMenu.ImageAlign; }
			set { XInputMenu.ImageAlign = value; }
		}
		[LocalizedDescription("InputMenu.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
		[LocalizedCategory("Appearance")]
		[Localizable(true)]
		[DefaultValue(InputImageScaling.Scale)]
		public InputImageScaling ImageScaling
		{
			get { return XInputMenu.ImageScaling; }
			set { XInputMenu.ImageScaling = value; }
		}

		#region Compatibility

		/// <summary>
		/// The setters in this region throw values away and the getters return the base values, so
		/// the binding API still compiles but does nothing on a menu.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable(false)]
		public override object BoundValue
		{
			get { return base.BoundValue; }
			set { }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override object DataSource
		{
			get { return base.DataSource; }
			set { }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
		{
			get { return base.DataField; }
			set { }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool DisableOnNoData
		{
			get { return base.DisableOnNoData; }
			set { }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public event EventHandler BoundValueChanged
		{
			add { _ivc += value; }
			remove { _ivc -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler ChangeCommitted
		{
			add { _cc += value; }
			remove { _cc -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public event EventHandler ChangeCanceled
		{
			add { _cca += value; }
			remove { _cca -= value; }
		}
	
		#endregion // Compatibility


		internal override NewItemType GetItemType()
		{
			return NewItemType.InputMenu;
		}

		/// <summary>
		/// The menu does not attach binding events, which fits the inert binding properties above.
		/// </summary>
		internal override bool ShouldAttachBindingEvents
		{
			get { return false; }
		}

		internal InputMenuElement XInputMenu
		{
			// The cast expects the element that CreateElement stored; any other element type would
			// throw InvalidCastException.
			get { return (InputMenuElement)XInputElement; }
		}
	}
}
