/*
 * Implements a touch-oriented combo box component whose list items are either entered by hand or
 * loaded from XML, or generated from a bound list through a CurrencyManager. Setting DataSource,
 * DisplayMember or ValueMember goes through SetDataConnection, which resolves the manager and the
 * display and value property descriptors and subscribes to the manager's ListChanged and
 * PositionChanged events. Those events call UpdateDataFields, which marks the items outdated when
 * the row texts differ; RebuildItemsFromDataManager then regenerates one InputOption per row.
 * Selection lives in the InputComboBoxElement, and SelectedIndex, SelectedItem and SelectedValue
 * translate between it and the list rows. Load and Save round-trip the settings and child items as
 * XML, leaving out attributes that hold their default values.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Drawing.Design;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using Util.Localization;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a Win Form ComboBox control optimized for entering information via touch devices.
	/// </summary>
	[DefaultEvent("ChangeCommitted")]
	public class InputComboBox : InputDropDown
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public InputComboBox()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates the element that backs this component. Both widths are set to 100, the same
		/// value that DefaultElementWidth and DefaultWidth return.
		/// </summary>
		internal override void CreateElement()
		{
			base.XInputElement = new InputComboBoxElement(this);
			XInputElement.SetElementWidth(100);
			((Element2)XInputElement).SetWidth(100);
		}

		internal override void CreateCollection()
		{
			// The collection is created with this component as its owner. Every selection and
			// highlight index in this class refers to a position in it.
			itemCollection = new InputComponentCollection(this);
		}

		internal override void ClearCollection()
		{
			itemCollection.Clear(true);
		}

		/// <summary>
		/// Each child component first clears its own collections. The Items change is then wrapped
		/// in OnComponentChanging and OnComponentChanged so the designer records it as a single
		/// change to the "Items" property.
		/// </summary>
		internal override void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
		{
			foreach (InputComponent component in itemCollection)
			{
				component.ClearCollectionOnDesignSurface(changeService);
			}
			// The descriptor is looked up by name, so it must match the name of the Items property
			// below.
			PropertyDescriptor itemsProperty = TypeDescriptor.GetProperties(this)["Items"];
			changeService.OnComponentChanging(this, itemsProperty);
			itemCollection.Clear(true);
			changeService.OnComponentChanged(this, itemsProperty, null, null);
		}

		internal override InputComponentCollection GetComponents()
		{
			return itemCollection;
		}

		internal override ElementCollection GetElements()
		{
			// Returns the element-side items held by the drop-down content, not the components in
			// itemCollection.
			return XInputComboBox.GetDropDownContent().GetItems();
		}


		/// <summary>
		/// Gets an array of objects representing types of new items.
		/// </summary>
		/// <returns>An array of <see cref="NewItemType"/> objects.</returns>
		internal override NewItemType[] GetEditorNewTypes()
		{
			// These are the two kinds of item the collection editor can add. Group headers are not
			// InputOption objects, so SelectedIndex and HighlightedIndex do nothing when pointed
			// at one.
			return new NewItemType[] { NewItemType.InputGroupHeader, NewItemType.InputOption };
		}

		internal override int GetDefaultNewTypeIndex()
		{
			// This is an index into GetEditorNewTypes: 1 selects InputOption, so the editor adds
			// options by default.
			return 1;
		}

		internal override string GetEditorCaption()
		{
			return Localizer.GetString("InputComboBox Item Collection Editor");
		}

		internal override void Load(XmlNode node)
		{
			// Existing items are cleared first, so loading replaces the collection instead of
			// appending to it.
			itemCollection.Clear(true);
			LoadAttributes(node, DisplayFlags.None);

			// A missing or empty attribute resets the property to its default instead of keeping
			// the current value, which matches Save leaving defaults out. For example, no
			// "dropDownStyle" attribute gives DropDown, and "DropDownList" is parsed by name.
			// Enum.Parse throws on a name the enum does not define.
			string str = InputUtil.Read(node, "dropDownStyle", string.Empty);
			if (str.Length > 0)
				this.DropDownStyle = (InputComboBoxStyle)Enum.Parse(typeof(InputComboBoxStyle), str);
			else
				this.DropDownStyle = InputComboBoxStyle.DropDown;

			str = InputUtil.Read(node, "autoCompleteMode", string.Empty);
			if (str.Length > 0)
				this.AutoCompleteMode = (InputAutoCompleteMode)Enum.Parse(typeof(InputAutoCompleteMode), str);
			else
				this.AutoCompleteMode = InputAutoCompleteMode.Append;

			// These defaults (true, 250, 8, false, false, true, false) must stay equal to the
			// defaults passed to InputUtil.Write in Save and to the DefaultValue attributes on the
			// properties.
			this.AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);
			this.MaxLength = InputUtil.Read(node, "maxLength", 250);
			this.MaxDropDownItems = InputUtil.Read(node, "maxDropDownItems", 8);
			this.GripHandleVisible = InputUtil.Read(node, "gripHandleVisible", false);
			this.FormattingEnabled = InputUtil.Read(node, "formattingEnabled", false);
			this.UpdateListPosition = InputUtil.Read(node, "updateListPosition", true);
			this.ReadOnly = InputUtil.Read(node, "readOnly", false);
			
			str = InputUtil.Read(node, "textAlign", string.Empty);
			if (str.Length > 0)
				this.TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), str);
			else
				this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;

			// An empty value restores InputPanelDefaults.InvalidValueMessage. A stored text
			// without "{0}" is dropped by the property setter, and the previous message stays.
			str = InputUtil.Read(node, "mismatchValueErrorText", string.Empty);
			if (str.Length > 0)
				this.MismatchValueErrorText = str;
			else
				this.ResetMismatchValueErrorText();

			InputComponent component;
			// Only element nodes become components; text and comment nodes are skipped. Each
			// component is added to the collection before its own Load runs.
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					component = InputComponent.CreateFromXml(child);
					itemCollection.Add(component);
					component.Load(child);
				}
			}
		}

		internal override void Save(XmlWriter writer)
		{
			// Writes one "comboBox" element. All attributes are written before the child items,
			// because an XmlWriter accepts attributes only before an element's content.
			writer.WriteStartElement("comboBox");
			SaveAttributes(writer, DisplayFlags.None);

			// The two enum settings are written only when they differ from the defaults that Load
			// falls back to.
			if (this.DropDownStyle != InputComboBoxStyle.DropDown)
				writer.WriteAttributeString("dropDownStyle", DropDownStyle.ToString());
			if (this.AutoCompleteMode != InputAutoCompleteMode.Append)
				writer.WriteAttributeString("autoCompleteMode", AutoCompleteMode.ToString());
			// The last argument is the same default that Load uses for each attribute.
			InputUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
			InputUtil.Write(writer, "maxLength", this.MaxLength, 250);
			InputUtil.Write(writer, "maxDropDownItems", this.MaxDropDownItems, 8);
			InputUtil.Write(writer, "gripHandleVisible", this.GripHandleVisible, false);
			InputUtil.Write(writer, "formattingEnabled", this.FormattingEnabled, false);
			InputUtil.Write(writer, "updateListPosition", this.UpdateListPosition, true);
			InputUtil.Write(writer, "readOnly", this.ReadOnly, false);

			if (this.TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", TextAlign.ToString());
			// The error text is written only when it differs from
			// InputPanelDefaults.InvalidValueMessage.
			if (ShouldSerializeMismatchValueErrorText())
				writer.WriteAttributeString("mismatchValueErrorText", MismatchValueErrorText);


			// Each item writes its own child element, and Load reads it back through
			// InputComponent.CreateFromXml.
			foreach (InputComponent component in itemCollection)
			{
				component.Save(writer);
			}

			writer.WriteEndElement();
		}

		#endregion

		#region Data-Bound Data Display Properties

		/// <summary>
		/// Gets or sets the data source that this <see cref="InputComboBox"/> is displaying data for.
		/// </summary>
		[
		LocalizedDescription("InputComboBox.DataSource", "The data source object for the InputComboBox."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public override object DataSource
		{
			get
			{
				return base.boundDataSource;
			}
			// Only null, IList and IListSource sources are accepted; any other type throws
			// ApplicationException. An equal source does nothing. Otherwise the connection is
			// rebuilt with the current DisplayMember, not forced.
			set
			{
				if (value != null && !(value is IList) && !(value is IListSource))
					throw new ApplicationException(Localizer.GetString("This DataSource is not supported."));
				if (!object.Equals(base.boundDataSource, value))
					SetDataConnection(value, displayMember, false);
			}
		}

		/// <summary>
		/// Gets or sets the property to display for this <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Data"),
		DefaultValue(""),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor)),
		LocalizedDescription("InputComboBox.DisplayMember", "The property to display for this InputComboBox.")
		]
		public string DisplayMember
		{
			get
			{
				return displayMember.BindingMember;
			}
			// Null is treated as an empty string. SetDataConnection can reset DisplayMember to ""
			// when the field cannot be found in the bound list.
			set
			{
				if (value == null)
					value = string.Empty;

				if (displayMember.BindingMember != value)
					SetDataConnection(base.boundDataSource, new BindingMemberInfo(value), false);
			}
		}

		/// <summary>
		/// Gets or sets the property to use as the actual value for the items in the <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Data"),
		DefaultValue(""),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor)),
		LocalizedDescription("InputComboBox.ValueMember", "The property to use as the actual value for the items in the InputComboBox.")
		]
		public string ValueMember
		{
			get
			{
				return valueMember.BindingMember;
			}
			// Null becomes "". If there is no DisplayMember, the value member is passed to
			// SetDataConnection as the display member, so the same field supplies both text and
			// value. Otherwise the value field is resolved only when its path equals the display
			// member's path. For example, ValueMember "Id" (path "") with DisplayMember
			// "Customers.Name" (path "Customers") does not resolve, and ValueMember resets to "".
			set
			{
				if (value == null)
					value = string.Empty;

				if (valueMember.BindingMember != value)
				{
					valueMember = new BindingMemberInfo(value);
					PropertyDescriptor oldValueProperty = this.valueProperty;
					this.valueProperty = null;
					if (displayMember.BindingMember.Length == 0	)
					{
						SetDataConnection(base.boundDataSource, valueMember, false);
					}
					else if (dataManager != null	&& value.Length > 0)
					{
						if (valueMember.BindingPath == displayMember.BindingPath)
						{
							foreach (PropertyDescriptor pd in dataManager.GetItemProperties())
							{
								// Properties of list type are skipped, so a child-list property
								// can never become the value field.
								if (!typeof(IList).IsAssignableFrom(pd.PropertyType) && pd.Name == valueMember.BindingField)
								{
									this.valueProperty = pd;
									break;
								}
							}
						}
						if (this.valueProperty == null)
							valueMember = new BindingMemberInfo("");
					}
					// Descriptors are compared by reference. oldSelectedValue is read after
					// RaiseValueMemberChanged, which resets it to DBNull, so it holds the value
					// under the new mapping.
					if (this.valueProperty != oldValueProperty)
					{
						RaiseValueMemberChanged();
						oldSelectedValue = SelectedValue;
						RaiseSelectedValueChanged();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the member property specified by the <see cref="ValueMember"/> property.
		/// </summary>
		[
		Bindable(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object SelectedValue
		{
			// setSelectedValue is non-null only while CheckSelectedValueChanged writes to the
			// SelectedValue binding, so the binding reads back exactly the value being pushed.
			// Without a data manager the result is null. With a manager and no selection it is
			// DBNull.Value. Otherwise it is the selected row, or that row's value field when
			// ValueMember resolved.
			get
			{
				if (setSelectedValue != null)
					return setSelectedValue;

				object rawValue = null;
				if (HasDataManager)
				{
					int index = this.SelectedIndex;
					if (index >= 0)
					{
						rawValue = dataManager.List[index];
						if (valueProperty != null)
							rawValue = valueProperty.GetValue(rawValue);
					}
					else
						rawValue = DBNull.Value;
				}
				return rawValue;
			}
			set
			{
				// The flag stops CheckSelectedValueChanged from writing the value straight back to
				// the SelectedValue binding while the value is being assigned from outside.
				isSettingSelectedValue = true;
				InternalSetSelectedValue(value);
				isSettingSelectedValue = false;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="InputOption"/> object that is the currently selected <see cref="InputComponent"/> object.
		/// </summary>
		[
		Bindable(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object SelectedItem
		{
			// When unbound this returns the selected InputOption. When bound it returns the
			// underlying list row, not the generated InputOption.
			get
			{
				if (!HasDataManager)
					return SelectedOption;
				else
				{
					int index = this.SelectedIndex;
					if (index >= 0)
						return dataManager.List[index];

					return null;
				}
			}
			// Null clears the selection. Unbound, only InputOption values are used and other types
			// are ignored. Bound, the object is located with IList.IndexOf, and an object not in
			// the list is ignored.
			set
			{
				if (value == null)
				{
					this.SelectedIndex = -1;
					return;
				}

				if (!HasDataManager)
				{
					InputOption option = value as InputOption;
					if (option != null)
						this.SelectedOption = option;
				}
				else
				{
					int index = dataManager.List.IndexOf(value);
					if (index >= 0)
						this.SelectedIndex = index;
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Indicates whether formatting is applied to the <see cref="DisplayMember"/> property of the <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Data"),
		DefaultValue(false),
		LocalizedDescription("InputComboBox.FormattingEnabled", "Indicates whether formatting is applied to the DisplayMember property of the InputComboBox.")
		]
		public bool FormattingEnabled
		{
			get
			{
				return XInputElement.FormattingEnabled;
			}
			// Toggling formatting changes what GetItemText returns, so UpdateDataFields compares
			// the texts again and can mark the items for a rebuild before the change event fires.
			set
			{
				if (XInputElement.FormattingEnabled != value)
				{
					XInputElement.FormattingEnabled = value;
					UpdateDataFields();
					RaiseFormattingEnabledChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the position of the underlying <see cref="System.Windows.Forms.CurrencyManager"/> should be updated when the <see cref="SelectedIndex"/> changes.
		/// </summary>
		[LocalizedCategory("Data"),
		DefaultValue(true),
		LocalizedDescription("InputComboBox.UpdateListPosition", "Indicates whether the Position property of the underlying CurrencyManager should be updated when the SelectedIndex changes.")
		]
		public bool UpdateListPosition
		{
			get
			{
				return XInputElement.UpdateListPosition;
			}
			// Turning the option on pushes the current SelectedIndex into the manager's Position
			// at once through SyncDataPosition.
			set
			{
				if (XInputElement.UpdateListPosition != value)
				{
					XInputElement.UpdateListPosition = value;
					SyncDataPosition();
				}
			}
		}

		#endregion

		#region DataMapper Implementation

		#region Fields

		/// <summary>
		/// Each member is split into a path and a field. For example, "Orders.Total" has path
		/// "Orders" and field "Total". An empty member means none is set.
		/// </summary>
		private BindingMemberInfo displayMember = new BindingMemberInfo(string.Empty);
		private BindingMemberInfo valueMember = new BindingMemberInfo(string.Empty);
		/// <summary>
		/// Holds the last SelectedValue reported to listeners, with DBNull.Value meaning none. It
		/// also keeps a value that InternalSetSelectedValue could not find, which
		/// RebuildItemsFromDataManager tries again once the items exist.
		/// </summary>
		private object oldSelectedValue = DBNull.Value;
		/// <summary>
		/// A snapshot taken by SaveSelectedValue and reselected by RestoreSelectedValue.
		/// </summary>
		private object oldDataSelectedValue = DBNull.Value;
		/// <summary>
		/// Null while unbound. SetDataConnection is the only place that swaps it and moves the
		/// event handlers from the old manager to the new one.
		/// </summary>
		private CurrencyManager dataManager;
		/// <summary>
		/// The descriptor for the DisplayMember field. When it is null, GetItemText uses the row
		/// object itself as the text.
		/// </summary>
		private PropertyDescriptor textFieldProperty;
		private PropertyDescriptor valueProperty;
		/// <summary>
		/// A re-entrancy guard: calls to SetDataConnection made while one is running, for example
		/// from change-event handlers, return immediately.
		/// </summary>
		private bool setDataConnectionRunning;
		/// <summary>
		/// False while the source implements ISupportInitializeNotification and is not yet
		/// initialized. SetDataConnection then skips resolving the manager until
		/// DataSource_Initialized forces a reconnect.
		/// </summary>
		private bool hasInitializedDataSource;
		/// <summary>
		/// Records whether the Initialized handler is attached, so DataSourceCleanup removes it
		/// only once.
		/// </summary>
		private bool hasSetInitializedEvent;
		private bool isSettingSelectedValue;
		private object setSelectedValue;
		/// <summary>
		/// int.MaxValue is the sentinel for "no assignment in progress". During a SelectedIndex
		/// assignment the field holds the target index, which the getter returns and which blocks
		/// nested assignments.
		/// </summary>
		private int setSelectedIndex = int.MaxValue;

		#endregion

		#region public properties

		/// <summary>
		/// Gets a value indicating whether a Currency Manager is used.
		/// </summary>
		internal bool HasDataManager
		{
			get
			{
				return dataManager != null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the data mapping is used.
		/// </summary>
		internal bool UseDataMapping
		{
			get
			{
				// Text reads from the list only when the manager and both the display and value
				// descriptors are resolved. Otherwise it uses the element's text.
				return HasDataManager && this.textFieldProperty != null && this.valueProperty != null;
			}
		}

		#endregion

		#region public methods

		internal override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// The manager comes from the panel's BindingContext, so a new context requires a
			// forced reconnect even though the source and member are unchanged.
			this.SetDataConnection(base.boundDataSource, displayMember, true);
		}

		internal override void UpdateDataSource(object dataSource, object prevDataSource)
		{
			// DataSource is replaced only if it was the source being swapped out. A source set
			// independently is kept.
			if (base.boundDataSource == prevDataSource)
				DataSource = dataSource;

			base.UpdateDataSource(dataSource, prevDataSource);
		}

		internal override Binding GetDataBinding(ControlBindingsCollection dataBindings)
		{
			// The bindings are checked in this order: Text, then SelectedValue, then
			// SelectedIndex. The first one found is returned.
			Binding binding = dataBindings["Text"];
			if (binding == null)
				binding = dataBindings["SelectedValue"];
			if (binding == null)
				binding = dataBindings["SelectedIndex"];

			return binding;
		}

		#endregion

		#region Private methods

		private void SetDataConnection(object newDataSource, BindingMemberInfo newDisplayMember, bool force)
		{
			// Nested calls return at once, so handlers of the events raised below cannot recurse
			// into a half-built connection.
			if (setDataConnectionRunning)
				return;

			bool dataSourceChanged = !object.Equals(newDataSource, base.boundDataSource);
			bool displayMemberChanged = newDisplayMember.BindingMember != this.displayMember.BindingMember;
			// force is passed by the BindingContext, Initialized and Disposed paths, which must
			// rebind even when the source and member are unchanged.
			if (!force && !dataSourceChanged && !displayMemberChanged)
				return;

			try
			{
				setDataConnectionRunning = true;
				// Handlers are removed from the old source before the field is replaced, and then
				// attached to the new one.
				DataSourceCleanup();
				base.boundDataSource = newDataSource;
				this.displayMember = newDisplayMember;
				DataSourceInitialize();

				// If the source has not finished initializing, resolution is deferred, but the
				// change events at the end still fire.
				if (hasInitializedDataSource)
				{
					CurrencyManager cm = null;
					BindingContext bindingContext = null;
					C1InputPanel panel = this.InputPanel;
					if (panel != null)
						bindingContext = panel.BindingContext;

					PropertyDescriptor oldTextFieldProperty = this.textFieldProperty;
					PropertyDescriptor oldValueProperty = this.valueProperty;
					this.textFieldProperty = null;
					this.valueProperty = null;
					// allowItemsInGroup is false for an empty array or one whose first element is
					// a string or value type. Such lists are bound even without a DisplayMember,
					// and their rows serve as the text. For example, new[] {"a","b"} with
					// DisplayMember "" still gets a manager, textFieldProperty stays null, and the
					// items read "a" and "b".
					bool allowItemsInGroup = true;
					Array arr = newDataSource as Array;
					if (arr != null)
					{
						if (arr.Length == 0)
							allowItemsInGroup = false;
						else
						{
							object obj = arr.GetValue(0);
							if (obj is string || obj.GetType().IsValueType)
								allowItemsInGroup = false;
						}
					}
					if (newDataSource != null && bindingContext != null)
					{
						if (!allowItemsInGroup || newDisplayMember.BindingMember.Length > 0)
						{
							try
							{
								// The indexer returns the manager for the list at the member's
								// path. For example, DisplayMember "Orders.Total" gives the
								// manager of the Orders list. Any exception is swallowed, leaving
								// cm or textFieldProperty null, which the next block treats as an
								// unresolved member.
								cm = (CurrencyManager)bindingContext[newDataSource, newDisplayMember.BindingPath];
								foreach (PropertyDescriptor property in cm.GetItemProperties())
								{
									if (!typeof(IList).IsAssignableFrom(property.PropertyType) && property.Name == newDisplayMember.BindingField)
									{
										this.textFieldProperty = property;
										break;
									}
								}
							}
							catch
							{
							}

							// If either the manager or the display field is missing, both
							// DisplayMember and ValueMember fall back to "".
							if (cm == null || this.textFieldProperty == null)
							{
								this.displayMember = new BindingMemberInfo("");
								this.valueMember = new BindingMemberInfo("");
								if (allowItemsInGroup)
									dataManager = null;
							}
							else
							{
								// The value field is resolved only within the display member's
								// list, by the same rules as the ValueMember setter. If it is not
								// found, ValueMember resets to "".
								if (this.valueMember.BindingMember.Length > 0)
								{
									if (this.valueMember.BindingPath == displayMember.BindingPath)
									{
										foreach (PropertyDescriptor property in cm.GetItemProperties())
										{
											if (!typeof(IList).IsAssignableFrom(property.PropertyType) && property.Name == valueMember.BindingField)
											{
												this.valueProperty = property;
												break;
											}
										}
									}
									if (this.valueProperty == null)
										this.valueMember = new BindingMemberInfo("");
								}
							}
						}
					}

					bool dataSourceUpdated = false;
					// When the manager changes, the handlers move from the old manager to the new
					// one, so a discarded manager no longer drives this control.
					if (!object.Equals(this.dataManager, cm))
					{
						if (this.dataManager != null)
						{
							this.dataManager.ListChanged -= new ListChangedEventHandler(DataManager_ListChanged);
							this.dataManager.PositionChanged -= new EventHandler(DataManager_PositionChanged);
						}
						this.dataManager = cm;
						if (this.dataManager != null)
						{
							this.dataManager.ListChanged += new ListChangedEventHandler(DataManager_ListChanged);
							this.dataManager.PositionChanged += new EventHandler(DataManager_PositionChanged);
						}
						dataSourceUpdated = true;
					}

					// As in the ValueMember setter, oldSelectedValue is refreshed after
					// RaiseValueMemberChanged resets it.
					if (this.valueProperty != oldValueProperty)
					{
						RaiseValueMemberChanged();
						oldSelectedValue = SelectedValue;
						RaiseSelectedValueChanged();
					}

					// The item texts are compared again only when the manager or the display field
					// actually changed.
					if (dataSourceUpdated || this.textFieldProperty != oldTextFieldProperty)
						UpdateDataFields();
				}

				// The events are raised after all fields are updated, so handlers see the new
				// connection.
				if (dataSourceChanged)
					RaiseDataSourceChanged();
				if (displayMemberChanged)
					RaiseDisplayMemberChanged();
			}
			finally
			{
				setDataConnectionRunning = false;
			}
		}

		private void DataSourceInitialize()
		{
			// When the source component is disposed, DataSource_Disposed disconnects this control.
			if (base.boundDataSource is IComponent)
				((IComponent)base.boundDataSource).Disposed += new EventHandler(DataSource_Disposed);

			ISupportInitializeNotification obj = base.boundDataSource as ISupportInitializeNotification;
			// A source that reports itself as not initialized is bound later, when its Initialized
			// event fires.
			if (obj != null && !obj.IsInitialized)
			{
				obj.Initialized += new EventHandler(DataSource_Initialized);
				hasSetInitializedEvent = true;
				hasInitializedDataSource = false;
			}
			else
				hasInitializedDataSource = true;
		}

		private void DataSourceCleanup()
		{
			// Undoes DataSourceInitialize for the current source and must run before
			// boundDataSource is replaced.
			if (base.boundDataSource is IComponent)
				((IComponent)base.boundDataSource).Disposed -= new EventHandler(DataSource_Disposed);

			ISupportInitializeNotification obj = base.boundDataSource as ISupportInitializeNotification;
			if (obj != null && hasSetInitializedEvent)
			{
				obj.Initialized -= new EventHandler(DataSource_Initialized);
				hasSetInitializedEvent = false;
			}
		}

		/// <summary>
		/// Matches by value, not by text. Without a value field, each row is compared with Equals.
		/// With one, IBindingList.Find is used when the list supports searching; otherwise the
		/// value field of each row is compared. For example, rows with Id 1, 2, 3 and a value of 2
		/// give 1. No match gives -1.
		/// </summary>
		private int FindStringExact(object value)
		{
			IList items = dataManager.List;
			if (valueProperty == null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (value.Equals(items[i]))
						return i;
				}
			}
			else
			{
				IBindingList list = items as IBindingList;
				if (list != null && list.SupportsSearching)
					return list.Find(valueProperty, value);

				for (int i = 0; i < items.Count; i++)
				{
					if (value.Equals(valueProperty.GetValue(items[i])))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Does nothing while unbound. Null or DBNull clears the selection. A value not in the list
		/// leaves the selection unchanged and is stored in oldSelectedValue, so
		/// RebuildItemsFromDataManager can select it after the items are regenerated.
		/// </summary>
		private void InternalSetSelectedValue(object value)
		{
			if (HasDataManager)
			{
				if (value == null || value is DBNull)
				{
					this.SelectedIndex = -1;
					return;
				}
				int num = FindStringExact(value);
				if (num < 0)
				{
					this.oldSelectedValue = value;
					return;
				}
				this.SelectedIndex = num;
			}
		}

		/// <summary>
		/// Returns true when the list and the items differ in count or in any row's text from
		/// GetItemText. For example, 3 rows against 2 items, or "Ann" against "Anne", both give
		/// true. Only the element is marked outdated here; RebuildItemsFromDataManager builds the
		/// new items.
		/// </summary>
		private bool UpdateDataFields()
		{
			bool dataSourceUpdated = false;
			if (HasDataManager)
			{
				IList items = dataManager.List;
				dataSourceUpdated = items.Count != itemCollection.Count;
				if (!dataSourceUpdated)
				{
					for (int i = 0; i < items.Count; i++)
					{
						if (GetItemText(items[i]) != itemCollection[i].Text)
						{
							dataSourceUpdated = true;
							break;
						}
					}
				}

				if (dataSourceUpdated)
				{
					// The old index is read only when following the list position. The selection
					// is then cleared, or reset to the manager's Position when there was a
					// selection or no active binding.
					int oldPosition = -1;
					if (UpdateListPosition)
						oldPosition = SelectedIndex;

					InputComboBoxElement element = this.XInputComboBox;
					element.ItemsOutdated = true;
					element.SetModified(false);
					element.HighlightItem(null, false);
					if (!UpdateListPosition)
						element.SelectedListItem = null;
					else if (oldPosition >= 0 || !HasActiveBinding)
						SelectedIndex = dataManager.Position;
				}
			}
			return dataSourceUpdated;
		}

		internal void RebuildItemsFromDataManager()
		{
			// Runs only after UpdateDataFields has marked the items outdated, and only while
			// bound.
			if (XInputElement.ItemsOutdated && HasDataManager)
			{
				itemCollection.Clear();
				IList items = dataManager.List;
				for (int i = 0; i < items.Count; i++)
				{
					// Each row becomes a plain InputOption whose text comes from GetItemText, so
					// the Format event applies here too.
					itemCollection.Add(new InputOption(GetItemText(items[i])));
				}
				// The flag is cleared before the element rebuilds its list, so a repeated call
				// does not rebuild again.
				XInputElement.ItemsOutdated = false;
				XInputComboBox.RebuildItemList();
				// With a value field, the selection is restored by value. DBNull clears it. A
				// value that is no longer present makes FindStringExact return -1, which
				// SelectedIndex accepts as clearing the selection.
				if (valueProperty != null)
				{
					if (oldSelectedValue is DBNull)
					{
						this.SelectedIndex = -1;
						return;
					}
					this.SelectedIndex = FindStringExact(oldSelectedValue);
				}
			}
		}

		internal void SaveSelectedValue()
		{
			// Pairs with RestoreSelectedValue. If Restore runs with no earlier Save, the snapshot
			// is DBNull.Value and the selection is cleared while bound.
			oldDataSelectedValue = SelectedValue;
		}

		internal void RestoreSelectedValue()
		{
			InternalSetSelectedValue(oldDataSelectedValue);
		}

		private void DataSource_Initialized(object sender, EventArgs e)
		{
			// Completes the binding deferred because the source was not yet initialized.
			SetDataConnection(base.boundDataSource, displayMember, true);
		}

		private void DataSource_Disposed(object sender, EventArgs e)
		{
			// Forces a disconnect, clearing the source and DisplayMember and detaching from the
			// manager.
			SetDataConnection(null, new BindingMemberInfo(""), true);
		}

		private void DataManager_ListChanged(object sender, ListChangedEventArgs e)
		{
			UpdateDataFields();
		}

		private void DataManager_PositionChanged(object sender, EventArgs e)
		{
			// Follows the manager's position only when no rebuild was triggered, because
			// UpdateDataFields already repositions after a rebuild.
			if (!UpdateDataFields())
			{
				if (HasDataManager && UpdateListPosition && (SelectedIndex >= 0 || !HasActiveBinding))
				{
					SelectedIndex = dataManager.Position;
				}
			}
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Specifies the style of the <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Appearance"),
		DefaultValue(InputComboBoxStyle.DropDown),
		LocalizedDescription("InputComboBox.DropDownStyle", "Specifies the style of the InputComboBox.")
		]
		public InputComboBoxStyle DropDownStyle
		{
			get
			{
				// The style is stored only as whether the list is visible. Any style other than
				// DropDownList is stored as visible and reads back as DropDown.
				return this.XInputComboBox.ListVisible ? InputComboBoxStyle.DropDown : InputComboBoxStyle.DropDownList;
			}
			set
			{
				this.XInputComboBox.ListVisible = value != InputComboBoxStyle.DropDownList;
			}
		}

		/// <summary>
		/// An option that controls how automatic completion works for the <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		DefaultValue(InputAutoCompleteMode.Append),
		LocalizedDescription("InputComboBox.AutoCompleteMode", "An option that controls how automatic completion works for the InputComboBox.")
		]
		public InputAutoCompleteMode AutoCompleteMode
		{
			get
			{
				return XInputComboBox.AutoCompleteMode;
			}
			set
			{
				XInputComboBox.AutoCompleteMode = value;
			}
		}

		private InputComponentCollection itemCollection;


		/// <summary>
		/// Collection of items in this <see cref="InputComboBox"/>.
		/// </summary>
		[LocalizedCategory("Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("InputComboBox.Items", "Collection of items in this InputComboBox.")
		]
		public InputComponentCollection Items
		{
			get
			{
				// While bound, Items holds the InputOption objects generated from the list rows by
				// RebuildItemsFromDataManager.
				if (HasDataManager)
					XInputComboBox.UpdateItems = false;

				return itemCollection;
			}
		}

		/// <summary>
		/// Returns true if the Items property should be serialized.
		/// </summary>
		/// <returns>True if the Items property should be serialized.</returns>
		protected bool ShouldSerializeItems()
		{
			// Bound items are not serialized, because they are regenerated from the data source.
			return !HasDataManager && (itemCollection.Count > 0);
		}



		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		public override string Text
		{
			get
			{
				string text = string.Empty;
				// With full data mapping, the text comes from the selected row through
				// GetItemText, so the Format event applies. Otherwise the element's text is
				// returned, which can be typed text that matches no item.
				if (UseDataMapping)
				{
					int position = SelectedIndex;
					if (position >= 0)
						text = GetItemText(dataManager.List[position]);
				}
				else
					text = XInputComboBox.Text;

				return text;
			}
			set
			{
				if (value == null)
					value = string.Empty;

				XInputComboBox.Text = value;
			}
		}

		/// <summary>
		/// Enables the automatic handling of text that extends beyond the width of the component.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		DefaultValue(true),
		LocalizedDescription("InputComboBox.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")
		]
		public bool AutoEllipsis
		{
			get
			{
				return XInputComboBox.AutoEllipsis;
			}
			set
			{
				// The panel is repainted only when the value actually changes.
				if (AutoEllipsis != value)
				{
					XInputComboBox.AutoEllipsis = value;
					C1InputPanel panel = InputPanel;
					if (panel != null)
						panel.Invalidate();
				}
			}
		}

		/// <summary>
		/// The maximum length of the string in the <see cref="Text"/> property in this <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		DefaultValue(250),
		Localizable(true),
		LocalizedDescription("InputComboBox.MaxLength", "The maximum length of the string in the Text property in this InputComboBox.")
		]
		public int MaxLength
		{
			get
			{
				return XInputComboBox.Element.MaxLength;
			}
			set
			{
				XInputComboBox.Element.MaxLength = value;
			}
		}

		/// <summary>
		/// Specifies how text is aligned in the <see cref="InputComboBox"/>.
		/// </summary>
		[
		LocalizedCategory("Appearance"),
		DefaultValue(System.Windows.Forms.HorizontalAlignment.Left),
		Localizable(true),
		LocalizedDescription("InputComboBox.TextAlign", "Specifies how text is aligned in the InputComboBox.")
		]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return XInputComboBox.TextAlign;
			}
			set
			{
				XInputComboBox.TextAlign = value;
			}
		}

		/// <summary>
		/// The maximum number of entries to display in the drop-down list.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		DefaultValue(8),
		LocalizedDescription("InputComboBox.MaxDropDownItems", "The maximum number of entries to display in the drop-down list.")
		]
		public int MaxDropDownItems
		{
			get
			{
				return XInputComboBox.MaxDropDownItems;
			}
			set
			{
				// Values outside 1 to 100 are passed to the InputUtil constraint helpers before
				// the value is stored.
				if (value < 1)
					InputUtil.ConstraintGE(value, 1, "MaxDropDownItems");
				if (value > 100)
					InputUtil.ConstraintLE(value, 100, "MaxDropDownItems");

				XInputComboBox.MaxDropDownItems = value;
			}
		}

		/// <summary>
		/// Indicates whether the drop-down list can be resized.
		/// </summary>
		[
		LocalizedCategory("Appearance"),
		DefaultValue(false),
		LocalizedDescription("InputComboBox.GripHandleVisible", "Indicates whether the drop-down list can be resized.")
		]
		public bool GripHandleVisible
		{
			get
			{
				return XInputComboBox.GripHandleVisible;
			}
			set
			{
				XInputComboBox.GripHandleVisible = value;
			}
		}

		/// <summary>
		/// Error message that appears if the typed text doesn't match any row in the lookup table.
		/// </summary>
		[
		LocalizedCategory("Localization"),
		LocalizedDescription("InputComboBox.MismatchValueErrorText", "Error message that appears if the typed text doesn't match any row in the lookup table."),
		Localizable(true)
		]
		public string MismatchValueErrorText
		{
			get
			{
				return XInputComboBox.MismatchValueErrorText;
			}
			set
			{
				// Null, or text without the "{0}" placeholder, is ignored and the previous message
				// is kept. For example, "Value {0} not found" is accepted and "Not found" is not.
				if (value != null && value.IndexOf("{0}") >= 0)
					XInputComboBox.MismatchValueErrorText = value;
			}
		}

		/// <summary>
		/// Returns true if the MismatchValueErrorText property should be serialized.
		/// </summary>
		/// <returns>True if the MismatchValueErrorText property should be serialized.</returns>
		protected bool ShouldSerializeMismatchValueErrorText()
		{
			// Load and Save use the same comparison with InputPanelDefaults.InvalidValueMessage.
			return this.MismatchValueErrorText != InputPanelDefaults.InvalidValueMessage;
		}

		/// <summary>
		/// Reset the MismatchValueErrorText property to its default value.
		/// </summary>
		protected void ResetMismatchValueErrorText()
		{
			this.MismatchValueErrorText = InputPanelDefaults.InvalidValueMessage;
		}

	    /// <summary>
	    /// Indicates whether the contents of the component can be changed.
	    /// </summary>
	    [LocalizedCategory("Behavior"),
	    DefaultValue(false),
	    LocalizedDescription("InputComboBox.ReadOnly", "Indicates whether the contents of the component can be changed.")
	    ]
        public bool ReadOnly
	    {
	        get { return XInputElement.IsReadOnly(); }
            set
            {
                // Acts only on a change. UpdateReadOnly then copies IsReadOnly to the inner text
                // box.
                if (XInputElement.IsReadOnly() != value)
                {
                    XInputElement.SetReadOnly(value);
                    UpdateReadOnly();
                }
            }
	    }

	    /// <summary>
		/// Gets or sets the index specifying the currently selected <see cref="InputOption"/> object.
		/// </summary>
		[
		Browsable(false),
		Bindable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SelectedIndex
		{
			get
			{
				// During an assignment this returns the target index, so code reached from
				// SelectListItem already sees the new index.
				if (setSelectedIndex != int.MaxValue)
					return setSelectedIndex;

				return XInputComboBox.GetSelectedIndex();
			}
			set
			{
				// An assignment made while another one is running is ignored. -1 clears the
				// selection, and any other index outside the items throws
				// IndexOutOfRangeException. For example, with 3 items, 3 throws and 2 selects the
				// last. An index that points to a non-option item, such as a group header, changes
				// nothing. The finally block restores the sentinel even after a throw.
				if (setSelectedIndex == int.MaxValue)
				{
					try
					{
						setSelectedIndex = value;
						this.XInputComboBox.UpdateItems = false;
						if (value < 0 || value >= itemCollection.Count)
						{
							if (value != -1)
								throw new IndexOutOfRangeException("The value of the SelectedIndex property is out of range.");

							XInputComboBox.SelectListItem(null, true);
						}
						else
						{
							InputOption option = itemCollection[value] as InputOption;
							if (option != null)
								XInputComboBox.SelectListItem(option.XInputOption, true);
						}
					}
					finally
					{
						setSelectedIndex = int.MaxValue;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="InputOption"/> that is currently selected in the <see cref="InputComboBox"/>.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public InputOption SelectedOption
		{
			get
			{
				InputOptionElement item = this.XInputComboBox.SelectedListItem;
				if (item != null)
					return (InputOption)item.GetComponent();

				return null;
			}
			set
			{
				XInputComboBox.UpdateItems = false;
				if (value == null)
					XInputComboBox.SelectListItem(null, true);
				else
				{
					// An option that belongs to another collection is ignored.
					int position = itemCollection.IndexOf(value);
					if (position >= 0)
						XInputComboBox.SelectListItem(value.XInputOption, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index specifying the currently highlighted <see cref="InputOption"/> object.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int HighlightedIndex
		{
			get
			{
				return XInputComboBox.GetHighlightedIndex();
			}
			set
			{
				XInputComboBox.UpdateItems = false;
				// Same range rules as SelectedIndex, but without its guard against nested
				// assignment: -1 removes the highlight and other out-of-range values throw.
				if (value < 0 || value >= itemCollection.Count)
				{
					if (value == -1)
					{
						XInputComboBox.HighlightedListItem = null;
						return;
					}
					throw new IndexOutOfRangeException("The value of the HighlightedIndex property is out of range.");
				}
				InputOption option = itemCollection[value] as InputOption;
				if (option != null)
					XInputComboBox.HighlightedListItem = option.XInputOption;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="InputOption"/> that is currently highlighted in the <see cref="InputComboBox"/>.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InputOption HighlightedOption
		{
			get
			{
				InputOptionElement item = this.XInputComboBox.HighlightedListItem;
				if (item != null)
					return (InputOption)item.GetComponent();

				return null;
			}
			set
			{
				XInputComboBox.UpdateItems = false;
				if (value == null)
					XInputComboBox.HighlightedListItem = null;
				else
				{
					// An option that is not in this collection is ignored.
					int position = itemCollection.IndexOf(value);
					if (position >= 0)
						XInputComboBox.HighlightedListItem = value.XInputOption;
				}
			}
		}

		/// <summary>
		/// Gets the context menu that is associated with the text box of the <see cref="InputComboBox"/>.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)		
		]
		public ContextMenu ContextMenu
		{
			get
			{
				// The menu belongs to the inner text box, which the TextBox property also exposes.
				return XInputComboBox.Element.ContextMenu;
			}
			set
			{
				XInputComboBox.Element.ContextMenu = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="TextBox"/> object representing the text box of <see cref="InputComboBox"/>.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public TextBox TextBox
		{
			get
			{
				return XInputComboBox.Element;
			}
		}

		/// <summary>
		/// Getting or setting value bound to the component.
		/// </summary>
		[
		Bindable(false),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override object BoundValue
		{
			get
			{
				return base.BoundValue;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the field of the current design from which the textboxes are retrieving or setting data.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override string DataField
		{
			get
			{
				return base.DataField;
			}
			set
			{
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Fires when the <see cref="DataSource"/> property changes.
		/// </summary>
		[LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComboBox.DataSourceChanged", "Fires when the DataSource property changes.")]
		public event EventHandler DataSourceChanged;

		/// <summary>
		/// Raises the <see cref="DataSourceChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}

		internal void RaiseDataSourceChanged()
		{
			// Clearing the last reported value makes the next CheckSelectedValueChanged report the
			// value under the new source.
			oldSelectedValue = DBNull.Value;

			if (!IsDisposed)
				OnDataSourceChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the <see cref="DisplayMember"/> property changes.
		/// </summary>
		[LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComboBox.DisplayMemberChanged", "Fires when the DisplayMember property changes.")]
		public event EventHandler DisplayMemberChanged;

		/// <summary>
		/// Raises the <see cref="DisplayMemberChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			if (DisplayMemberChanged != null)
				DisplayMemberChanged(this, e);
		}

		internal void RaiseDisplayMemberChanged()
		{
			if (!IsDisposed)
				OnDisplayMemberChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the <see cref="ValueMember"/> property changes.
		/// </summary>
		[LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComboBox.ValueMemberChanged", "Fires when the ValueMember property changes.")]
		public event EventHandler ValueMemberChanged;

		/// <summary>
		/// Raises the the <see cref="ValueMemberChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			if (ValueMemberChanged != null)
				ValueMemberChanged(this, e);
		}

		internal void RaiseValueMemberChanged()
		{
			oldSelectedValue = DBNull.Value;
			if (!IsDisposed)
				OnValueMemberChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the <see cref="SelectedValue"/> property changes.
		/// </summary>
		[LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComboBox.SelectedValueChanged", "Fires when the SelectedValue property changes.")]
		public event EventHandler SelectedValueChanged;

		/// <summary>
		/// Raises the <see cref="SelectedValueChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if (SelectedValueChanged != null)
				SelectedValueChanged(this, e);
		}

		internal void RaiseSelectedValueChanged()
		{
			if (!IsDisposed)
				OnSelectedValueChanged(EventArgs.Empty);
		}

		internal void CheckSelectedValueChanged()
		{
			// Runs only while bound. Reports a change only when the value differs from
			// oldSelectedValue by object.Equals.
			if (!IsDisposed && HasDataManager)
			{
				object value = SelectedValue;
				if (!object.Equals(oldSelectedValue, value))
				{
					oldSelectedValue = value;

					// The new value is written to a SelectedValue binding only when it came from
					// the list, not from the SelectedValue setter. setSelectedValue holds the
					// value during WriteValue so the binding reads that exact value, and is
					// cleared after.
					if (!isSettingSelectedValue && DataBindingsInner != null)
					{
						Binding b = DataBindings["SelectedValue"];
						if (b != null && b.IsBinding)
						{
							setSelectedValue = value;
							b.WriteValue();
							setSelectedValue = null;
						}
					}


					RaiseSelectedValueChanged();
				}
			}
		}

		/// <summary>
		/// Fires when the <see cref="FormattingEnabled"/> property changes.
		/// </summary>
		[LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComboBox.FormattingEnabledChanged", "Fires when the FormattingEnabled property changes.")]
		public event EventHandler FormattingEnabledChanged;

		/// <summary>
		/// Raises the <see cref="FormattingEnabledChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnFormattingEnabledChanged(EventArgs e)
		{
			if (FormattingEnabledChanged != null)
				FormattingEnabledChanged(this, e);
		}

		internal void RaiseFormattingEnabledChanged()
		{
			if (!base.IsDisposed)
				OnFormattingEnabledChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Formats a display value in the <see cref="InputComboBox"/> that is bound to a data source.
		/// </summary>
		[LocalizedCategory("Data"),
		LocalizedDescription("InputComboBox.Format", "Formats a display value in the InputComboBox that is bound to a data source.")]
		public event ListControlConvertEventHandler Format;

		/// <summary>
		/// Raises the <see cref="Format"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ListControlConvertEventArgs"/> that contains the event data.</param>
		protected virtual void OnFormat(ListControlConvertEventArgs e)
		{
			if (Format != null)
				Format(this, e);
		}

		internal void RaiseFormat(ListControlConvertEventArgs e)
		{
			if (!IsDisposed)
				OnFormat(e);
		}

		/// <summary>
		/// Fires when the value of the <see cref="SelectedIndex"/> property changes.
		/// </summary>
		[LocalizedCategory("Behavior"),
		LocalizedDescription("InputComboBox.SelectedIndexChanged", "Fires when the value of the SelectedIndex property changes.")]
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		internal void RaiseSelectedIndexChanged()
		{
			if (!IsDisposed)
			{
                NativeMethods.ReleaseCapture();
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the value of the <see cref="HighlightedIndex"/> property changes.
		/// </summary>
		[LocalizedCategory("Behavior"),
		LocalizedDescription("InputComboBox.HighlightedIndexChanged", "Fires when the value of the HighlightedIndex property changes.")]
		public event EventHandler HighlightedIndexChanged;

		/// <summary>
		/// Raises the <see cref="HighlightedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnHighlightedIndexChanged(EventArgs e)
		{
			if (HighlightedIndexChanged != null)
				HighlightedIndexChanged(this, e);
		}

		internal void RaiseHighlightedIndexChanged()
		{
			if (!IsDisposed)
				OnHighlightedIndexChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the <see cref="BoundValue"/> property changes.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public event EventHandler BoundValueChanged;

		#endregion

		#region Methods
		
		/// <summary>
		/// Gets the text that is associated in the <see cref="TextBox"/>.
		/// </summary>
		/// <param name="item">The data item to retrieve the text from.</param>
		/// <returns>The text of the item associated with the TextBox of the <see cref="InputComboBox"/>.</returns>
		public string GetItemText(object item)
		{
			// Takes the DisplayMember field when it is resolved, and the row itself otherwise.
			// With formatting on, Format handlers can replace the value. Null becomes "", and
			// strings pass through unchanged. Other values use the current culture, so 1.5 becomes
			// "1,5" under a culture that uses a comma as its decimal separator.
			object value;
			if (textFieldProperty != null)
				value = textFieldProperty.GetValue(item);
			else
				value = item;

			if (FormattingEnabled)
			{
				ListControlConvertEventArgs e = new ListControlConvertEventArgs(value, typeof(string), item);
				RaiseFormat(e);
				value = e.Value;
			}

			if (value == null)
				return string.Empty;

			if (value is string)
				return (string)value;

			return Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
		}

		#endregion

		#region Overridden

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputComboBox;
		}

		/// <summary>
		/// Gets a default width of the component.
		/// </summary>
		protected override int DefaultElementWidth
		{
			get
			{
				return 100;
			}
		}

		/// <summary>
		/// Gets a default width of the component.
		/// </summary>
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
				return InputContentAlignment.Near;
			}
		}

		internal override Control ContainedControl 
		{
			get
			{ 
				// The inner text box of the element is exposed as the contained control.
				return TextBox; 
			}
		}

		internal override bool ShouldUpdateDataSource
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region XInputComboBox Implementation

		internal override void UpdateReadOnly()
		{
		    // Copies the component's read-only state to the inner text box.
		    XInputComboBox.Element.ReadOnly = IsReadOnly;
		}

		internal InputComboBoxElement XInputComboBox
		{
			get
			{
				// The cast holds because CreateElement stores an InputComboBoxElement in
				// XInputElement.
				return (InputComboBoxElement)XInputElement;
			}
		}

		internal void SyncDataPosition()
		{
			// Pushes the selection into the manager's Position only when list-position updates are
			// on, the control is bound, and the two differ. With no selection, -1 is what gets
			// written.
			if (UpdateListPosition)
			{
				if (HasDataManager)
				{
					int selectedIndex = SelectedIndex;
					if (dataManager.Position != selectedIndex)
						dataManager.Position = selectedIndex;
				}
			}
		}
		#endregion

	}
}
