using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Globalization;
using Util.Localization;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a base class for all the input components.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), Designer("C1.Win.C1InputPanel.Design.InputComponentDesigner, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156")]
	public abstract class InputComponent : Component, IInputComponent, IBindableComponent
	{
		#region Fields

		private InputElement _xElem;
		private C1InputPanel _panel;
		private IInputComponent _parent;
		private Visibility _visibility = Visibility.Visible;
		private InputStyle _style;
		private Padding _padding;

		private ControlBindingsCollection _dataBindings = null;
		private BindingContext _bindingContext = null;

		internal object boundDataSource = null;
		internal string dataFieldName = string.Empty;
		private string _name = string.Empty;
		private bool isDisposed = false;

		#endregion Fields

		#region Events

		/// <summary>
		/// See <see cref="Validating"/>.
		/// </summary>
		private CancelEventHandler _validating;

		/// <summary>
		/// See <see cref="Validated"/>.
		/// </summary>
		private EventHandler _validated;

		/// <summary>
		/// See <see cref="KeyDown"/>.
		/// </summary>
		private KeyEventHandler _keyDown;

		/// <summary>
		/// See <see cref="KeyPress"/>.
		/// </summary>
		private KeyPressEventHandler _keyPress;

		/// <summary>
		/// See <see cref="KeyUp"/>.
		/// </summary>
		private KeyEventHandler _keyUp;

		/// <summary>
		/// See <see cref="GotFocus"/>.
		/// </summary>
		private EventHandler _gotFocus;

		/// <summary>
		/// See <see cref="LostFocus"/>.
		/// </summary>
		private EventHandler _lostFocus;

		/// <summary>
		/// See <see cref="Click"/>.
		/// </summary>
		private EventHandler _click;

		/// <summary>
		/// See <see cref="DoubleClick"/>.
		/// </summary>
		private EventHandler _doubleClick;

		/// <summary>
		/// See <see cref="ContextMenuShowing"/>.
		/// </summary>
		private ContextMenuShowingEventHandler _contextMenuShowing;

		/// <summary>
		/// See <see cref="TextChanged"/>.
		/// </summary>
		private EventHandler _textChanged;

		/// <summary>
		/// See <see cref="BoundValueChanged"/>.
		/// </summary>
		private EventHandler _boundValueChanged;

		/// <summary>
		/// See <see cref="ChangeCommitted"/>.
		/// </summary>
		private EventHandler _changeCommitted;

		/// <summary>
		/// See <see cref="ChangeCanceled"/>.
		/// </summary>
		private EventHandler _changeCanceled;

		/// <summary>
		/// See <see cref="MouseDown"/>.
		/// </summary>
		private MouseEventHandler _mouseDown;

		/// <summary>
		/// See <see cref="MouseMove"/>.
		/// </summary>
		private MouseEventHandler _mouseMove;

		/// <summary>
		/// See <see cref="MouseUp"/>.
		/// </summary>
		private MouseEventHandler _mouseUp;

		/// <summary>
		/// See <see cref="MouseEnter"/>.
		/// </summary>
		private EventHandler _mouseEnter;

		/// <summary>
		/// See <see cref="MouseLeave"/>.
		/// </summary>
		private EventHandler _mouseLeave;

		#endregion Events

		#region Constructors

		internal InputComponent()
		{
			_style = new InputStyle(this);
			_padding = DefaultPadding;
			CreateElement();
			CreateCollection();
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Releases all resources used by the component.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Children are cleared before leaving the parent, and leaving the parent happens
			// before base.Dispose, while the component is still sited and its parent still holds
			// it.
			if (disposing && !isDisposed)
			{
				// release child components first
				ClearCollection();

				// then disassociate component from it's parent 
				// (can't do this at the end as UnregisterComponent might not work)
				if (_parent != null)
				{
					InputComponentCollection comps = _parent.GetComponents();
					// Remove is skipped on an empty or missing collection, so a parent that
					// already dropped this component is not touched again.
					if (comps != null && comps.Count > 0)
					{
						comps.Remove(this);
					}
					_parent = null;
				}
			}
			// The base dispose runs between the two guarded blocks, so _xElem resources are
			// released only after the component has left its parent and its site; isDisposed is
			// set last so both blocks see the same value.
			base.Dispose(disposing);
			if (disposing && !isDisposed)
			{
				_xElem.ReleaseResources();
				isDisposed = true;
			}
		}

		internal abstract void CreateElement();

		internal virtual void CreateCollection()
		{
		}

		internal virtual void ClearCollection()
		{
		}

		internal virtual void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
		{
		}

		internal virtual void InitializeNewItem(InputComponentCollection collection)
		{
		}

		/// <summary>
		/// True if the input panel is initializing.
		/// </summary>
		bool IInputComponent.Initializing
		{
			get { return this.Initializing; }
		}

		InputComponentCollection IInputComponent.GetComponents()
		{
			return this.GetComponents();
		}

		ElementCollection IInputComponent.GetElements()
		{
			return this.GetElements();
		}

		NewItemType[] IInputComponent.GetEditorNewItemTypes()
		{
			return this.GetEditorNewTypes();
		}

		int IInputComponent.GetDefaultNewTypeIndex()
		{
			return this.GetDefaultNewTypeIndex();
		}

		string IInputComponent.GetEditorCaption()
		{
			return this.GetEditorCaption();
		}

		internal virtual InputComponentCollection GetComponents()
		{
			return null;
		}

		internal virtual ElementCollection GetElements()
		{
			return null;
		}

		internal virtual NewItemType[] GetEditorNewTypes()
		{
			return new NewItemType[] { };
		}

		internal virtual int GetDefaultNewTypeIndex()
		{
			return 0;
		}

		internal virtual string GetEditorCaption()
		{
			return null;
		}

		internal virtual bool SetInputPanel(C1InputPanel inputPanel)
		{
			// Returns false when the panel is unchanged so callers skip repeated work.
			if (object.ReferenceEquals(_panel, inputPanel)) return false;

			_panel = inputPanel;
			// Element and read-only updates are deferred while the panel initializes; child
			// components are still reassigned in every case.
			if (!inputPanel.Initializing) 
			{
				_xElem.OnInputPanelChanged();
				this.UpdateReadOnly();
			}
			InputComponentCollection comps = this.GetComponents();
			if (comps != null)
				comps.SetInputPanel(inputPanel);

			UpdateToolTip();

			return true;
		}

		internal IInputComponent Owner
		{
			get { return _parent; }
			set
			{
				_parent = value;
				if (value != null)
				{
					C1InputPanel panel = value as C1InputPanel;
					// A parent that is neither a panel nor a component, or a component not yet on
					// a panel, leaves the panel unset.
					if (panel == null && value is InputComponent)
						panel = ((InputComponent)value).InputPanel;
					if (panel != null)
					{
						this.SetInputPanel(panel);
					}
				}
			}
		}

		internal static InputComponent CreateFromXml(XmlNode node)
		{
			InputComponent comp = null;
			switch (node.Name)
			{
				case "button": comp = new InputButton(); break;
				case "checkBox": comp = new InputCheckBox(); break;
				case "comboBox": comp = new InputComboBox(); break;
				case "dataNavigator": comp = new InputDataNavigator(); break;
				case "datePicker": comp = new InputDatePicker(); break;
				case "groupHeader": comp = new InputGroupHeader(); break;
				case "htmlLabel": comp = new InputHtmlLabel(); break;
				case "image": comp = new InputImage(); break;
				case "label": comp = new InputLabel(); break;
				case "maskedTextBox": comp = new InputMaskedTextBox(); break;
				case "menu": comp = new InputMenu(); break;
				case "numericBox": comp = new InputNumericBox(); break;
				case "option": comp = new InputOption(); break;
				case "progressBar": comp = new InputProgressBar(); break;
				case "radioButton": comp = new InputRadioButton(); break;
				case "separator": comp = new InputSeparator(); break;
				case "splitButton": comp = new InputSplitButton(); break;
				case "textBox": comp = new InputTextBox(); break;
				case "timePicker": comp = new InputTimePicker(); break;
				case "trackBar": comp = new InputTrackBar(); break;
				// Element names are case-sensitive; an unknown name throws instead of skipping the
				// node.
				default: throw new ArgumentException(string.Format(Localizer.GetString("Unknown input component type: '{0}' (case-sensitive...)"), node.Name));
			}
			comp.Name = InputUtil.Read(node, "name", string.Empty);
			return comp;
		}

		/// <summary>
		/// Read the property bag from the specified Xml node and initialize self.
		/// </summary>
		/// <param name="node">the xml node from where the property bag is read.</param>
		/// <param name="excludeProps"></param>
		internal void LoadAttributes(XmlNode node, DisplayFlags excludeProps)
		{
			// Each DisplayFlags bit excludes one group from loading, matching the same bits in
			// SaveAttributes so a subclass can handle those attributes itself.
			if ((excludeProps & DisplayFlags.Flag32) == 0) Text = InputUtil.Read(node, "text", string.Empty);

			if ((excludeProps & DisplayFlags.Flag128) == 0) DisableOnNoData = InputUtil.Read(node, "disableOnNoData", true);

			if ((excludeProps & DisplayFlags.Flag64) == 0)
			{
				string temp = InputUtil.Read(node, "font", string.Empty);
				if (temp.Length > 0)
				{
					TypeConverter pc = TypeDescriptor.GetConverter(typeof(Font));
					// The invariant culture matches SaveAttributes, so font strings round-trip
					// across locales.
					this.Font = (Font)pc.ConvertFromString(null, CultureInfo.InvariantCulture, temp);
				}
				else this.Font = null;
				this.FontPadding = InputUtil.Read(node, "fontPadding", false);
				temp = InputUtil.Read(node, "foreColor0x", string.Empty);
				// The hex attribute takes priority over the older decimal one; without either,
				// ForeColor returns to empty (default).
				if (temp.Length > 0) this.ForeColor = System.Drawing.Color.FromArgb(int.Parse(temp, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					temp = InputUtil.Read(node, "foreColor", string.Empty);
					if (temp.Length > 0) this.ForeColor = System.Drawing.Color.FromArgb(int.Parse(temp));
					else this.ResetForeColor();
				}
			}

			this.Enabled = InputUtil.Read(node, "enabled", true);
			string visStr = InputUtil.Read(node, "visibility", string.Empty);
			if (visStr.Length > 0)
			{
				// Enum.Parse here is case-sensitive and throws on unknown names.
				this.Visibility = (Visibility)Enum.Parse(typeof(Visibility), visStr);
			}
			else this.Visibility = Visibility.Visible;
			this.ToolTipText = InputUtil.Read(node, "toolTipText", string.Empty);
			this.ErrorText = InputUtil.Read(node, "errorText", string.Empty);

			if ((excludeProps & DisplayFlags.Flag16) == 0) this.TabStop = InputUtil.Read(node, "tabStop", false);

			if ((excludeProps & DisplayFlags.Flag8) == 0)
			{
				string brkType = InputUtil.Read(node, "break", string.Empty);
				if (brkType.Length > 0) this.Break = (BreakType)Enum.Parse(typeof(BreakType), brkType);
				else this.Break = BreakType.None;
			}

			if ((excludeProps & DisplayFlags.Flag1) == 0)
			{
				string size = InputUtil.Read(node, "elementHeight", string.Empty);
				if (size.Length > 0) this.ElementHeight = int.Parse(size);
				else this.ResetElementHeight();
				size = InputUtil.Read(node, "height", string.Empty);
				if (size.Length > 0) this.Height = int.Parse(size);
				else this.ResetHeight();
				string align = InputUtil.Read(node, "verticalAlign", string.Empty);
				if (align.Length > 0) this.VerticalAlign = (InputContentAlignment)Enum.Parse(typeof(InputContentAlignment), align);
				else this.VerticalAlign = InputContentAlignment.NotSet;
			}

			if ((excludeProps & DisplayFlags.Flag2) == 0)
			{
				string size = InputUtil.Read(node, "elementWidth", string.Empty);
				if (size.Length > 0) this.ElementWidth = int.Parse(size);
				else this.ResetElementWidth();
				size = InputUtil.Read(node, "width", string.Empty);
				if (size.Length > 0) this.Width = int.Parse(size);
				else this.ResetWidth();
				string align = InputUtil.Read(node, "horizontalAlign", string.Empty);
				if (align.Length > 0) this.HorizontalAlign = (InputContentAlignment)Enum.Parse(typeof(InputContentAlignment), align);
				else this.HorizontalAlign = InputContentAlignment.NotSet;
			}

			if ((excludeProps & DisplayFlags.Flag4) == 0)
			{
				string pad = InputUtil.Read(node, "padding", string.Empty);
				if (pad.Length > 0)
				{
					TypeConverter pdConv = TypeDescriptor.GetConverter(typeof(Padding));
					this.Padding = (Padding)pdConv.ConvertFromString(null, CultureInfo.InvariantCulture, pad);
				}
				else this.ResetPadding();
			}
		}

		/// <summary>
		/// Saves the component using the specified XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter to use to save the component.</param>
		/// <param name="excludeProps"></param>
		internal void SaveAttributes(XmlWriter writer, DisplayFlags excludeProps)
		{
			InputUtil.Write(writer, "name", this.Name, string.Empty);
			if ((excludeProps & DisplayFlags.Flag32) == 0) InputUtil.Write(writer, "text", Text, string.Empty);

			if ((excludeProps & DisplayFlags.Flag128) == 0) InputUtil.Write(writer, "disableOnNoData", DisableOnNoData, true);

			if ((excludeProps & DisplayFlags.Flag64) == 0)
			{
				if (this.Font != null)
				{
					TypeConverter pc = TypeDescriptor.GetConverter(typeof(Font));
					string temp = pc.ConvertToString(null, CultureInfo.InvariantCulture, Font);
					writer.WriteAttributeString("font", temp);
				}
				InputUtil.Write(writer, "fontPadding", this.FontPadding, false);
				if (this.ShouldSerializeForeColor())
				{
					// Written as eight hex digits of ARGB, matching the hex parse in
					// LoadAttributes.
					writer.WriteAttributeString("foreColor0x", this.ForeColor.ToArgb().ToString("X8"));
				}
			}
			InputUtil.Write(writer, "enabled", Enabled, true);
			if (this.Visibility != C1.Win.C1InputPanel.Visibility.Visible) writer.WriteAttributeString("visibility", this.Visibility.ToString());
			InputUtil.Write(writer, "toolTipText", this.ToolTipText, string.Empty);
			InputUtil.Write(writer, "errorText", this.ErrorText, string.Empty);

			if ((excludeProps & DisplayFlags.Flag16) == 0) InputUtil.Write(writer, "tabStop", TabStop, false);

			if ((excludeProps & DisplayFlags.Flag8) == 0 && this.Break != BreakType.None) writer.WriteAttributeString("break", Break.ToString());

			if ((excludeProps & DisplayFlags.Flag1) == 0)
			{
				if (this.ShouldSerializeElementHeight()) writer.WriteAttributeString("elementHeight", this.ElementHeight.ToString());
				if (this.ShouldSerializeHeight()) writer.WriteAttributeString("height", this.Height.ToString());
				if (this.VerticalAlign != InputContentAlignment.NotSet) writer.WriteAttributeString("verticalAlign", this.VerticalAlign.ToString());
			}

			if ((excludeProps & DisplayFlags.Flag2) == 0)
			{
				if (this.ShouldSerializeElementWidth()) writer.WriteAttributeString("elementWidth", this.ElementWidth.ToString());
				if (this.ShouldSerializeWidth()) writer.WriteAttributeString("width", this.Width.ToString());
				if (this.HorizontalAlign != InputContentAlignment.NotSet) writer.WriteAttributeString("horizontalAlign", this.HorizontalAlign.ToString());
			}

			if ((excludeProps & DisplayFlags.Flag4) == 0 && this.ShouldSerializePadding())
			{
				TypeConverter pdConv = TypeDescriptor.GetConverter(typeof(Padding));
				string pad = pdConv.ConvertToString(null, CultureInfo.InvariantCulture, Padding);
				writer.WriteAttributeString("padding", pad);
			}
		}

		internal virtual void Load(XmlNode node)
		{
		}

		internal virtual void Save(XmlWriter writer)
		{
		}

		#endregion Methods

		#region Data Binding

		BindingContext IBindableComponent.BindingContext
		{
			get { return this.BindingContext; }
			set
			{
				if (_bindingContext != value)
				{
					_bindingContext = value;
					this.OnBindingContextChanged();
				}
			}
		}

		ControlBindingsCollection IBindableComponent.DataBindings
		{
			get { return this.DataBindings; }
		}

		/// <summary>
		/// Gets a reference to the collection of data bindings for the component.
		/// </summary>
		[
		LocalizedCategory("Data"),
		ParenthesizePropertyName(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("InputComponent.DataBindings", "Gets a reference to the collection of data bindings for the component.")
		]
		public ControlBindingsCollection DataBindings
		{
			get
			{
				if (_dataBindings == null)
				{
					_dataBindings = new ControlBindingsCollection(this);
					if (this.ShouldAttachBindingEvents) _dataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);
				}
				return _dataBindings;
			}
		}

		/// <summary>
		/// Gets or sets the bound data value associated with this component.
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("InputComponent.BoundValue", "Gets or sets the bound data value associated with this component.")
		]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(true)]
		public virtual Object BoundValue
		{
			get { return this.Text; }
			set
			{
				// A null value becomes DBNull so it compares equal to a null value from the data
				// source and avoids needless Text writes. Non-string convertibles are formatted
				// with the current culture; other objects clear the text.
				if (value == null) value = DBNull.Value;
				if (!Object.Equals(this.BoundValue, value))
				{
					if (value is string) 
						this.Text = (string)value; 
					else if (value is IConvertible)
						this.Text = ((IConvertible)value).ToString(CultureInfo.CurrentCulture);
					else 
						this.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// The data source object for this input component.
		/// </summary>
		[
		MergableProperty(false),
		LocalizedCategory("Data"),
		LocalizedDescription("InputComponent.DataSource", "The data source object for this input component."),
		DefaultValue((string)null),
		AttributeProvider(typeof(IListSource)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public virtual Object DataSource
		{
			get { return boundDataSource; }
			set
			{
				if (boundDataSource != value)
				{
					// If the stored field does not exist in the new source, Binding throws; the
					// catch keeps the source with an empty field, which stores the source without
					// binding.
					try { SetDataBinding(value, dataFieldName); }
					catch { SetDataBinding(value, string.Empty); }
				}
			}
		}

		/// <summary>
		/// The field of the data source to which this component is bound.
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("InputComponent.DataField", "The field of the data source to which this component is bound."),
		DefaultValue(""),
		MergableProperty(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
		]
		public virtual string DataField
		{
			get { return dataFieldName; }
			set
			{
				if (value == null) value = string.Empty;
				if (dataFieldName != value)
				{
					if (boundDataSource == null) dataFieldName = value;
					else
					{
						try { SetDataBinding(boundDataSource, value); }
						catch { SetDataBinding(boundDataSource, string.Empty); }
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the component should be disabled when it is bound to an empty 
		/// data source, i.e. when <see cref="CurrencyManager.Count"/> = 0.
		/// </summary>
		[
		DefaultValue(true),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.DisableOnNoData", "Indicates whether the component should be disabled when it is bound to an empty data source, i.e. when CurrencyManager.Count = 0.")
		]
		public virtual bool DisableOnNoData
		{
			get { return _xElem.GetDisableOnNoData(); }
			set
			{
				if (_xElem.GetDisableOnNoData() != value)
				{
					_xElem.SetDisableOnNoData(value);
					RefreshBindingState();
				}
			}
		}


		internal ControlBindingsCollection DataBindingsInner
		{
			get { return _dataBindings; }
		}

		internal bool HasActiveBinding
		{
			get
			{
				if (_dataBindings != null)
				{
					Binding dataBinding = this.GetDataBinding(_dataBindings);
					if (dataBinding != null && dataBinding.IsBinding)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal BindingContext BindingContextInner
		{
			get { return _bindingContext; }
		}

		internal BindingContext BindingContext
		{
			get
			{
				if (_bindingContext != null) return _bindingContext;
				else if (_panel != null)
				{
					return _panel.BindingContext;
				}
				else return null;
			}
		}

		internal virtual void OnBindingContextChanged()
		{
			if (_dataBindings != null)
			{
				for (int i = _dataBindings.Count - 1; i >= 0; i--)
				{
					Binding binding = _dataBindings[i];
					BindingSource bSource = binding.DataSource as BindingSource;
					// A BindingSource with no DataSource yet is skipped, since binding it now has
					// nothing to resolve.
					if (bSource == null || bSource.DataSource != null)
					{
						BindingContext.UpdateBinding(this.BindingContext, binding);
						// Mono's UpdateBinding does nothing; adding the binding again binds it in the new context.
						if (!binding.IsBinding && this.BindingContext != null) { _dataBindings.Remove(binding); _dataBindings.Add(binding); }
					}
				}
			}

			InputComponentCollection comps = this.GetComponents();

			if (comps != null)
			{
				foreach (InputComponent comp in comps)
				{
					// Children with their own BindingContext keep it; only those inheriting from
					// this component are refreshed.
					if (comp.BindingContextInner == null) comp.OnBindingContextChanged();
				}
			}
		}

		internal virtual Binding GetDataBinding(ControlBindingsCollection dataBindings)
		{
			return dataBindings["BoundValue"];
		}

		internal virtual void UpdateDataSource(object dataSource, object prevDataSource)
		{
			if (_dataBindings != null)
			{
				// Iterates backwards because matching bindings are removed and re-added at the
				// end; a forward loop would revisit them.
				for (int i = _dataBindings.Count - 1; i >= 0; i--)
				{
					Binding bind = _dataBindings[i];
					if (bind.DataSource == prevDataSource)
					{
						_dataBindings.RemoveAt(i);
						_dataBindings.Add(new Binding(bind.PropertyName, dataSource, bind.BindingMemberInfo.BindingMember));
					}
				}
			}
		}

		internal void AttachBindings()
		{
			if (!this.IsDisposed && _dataBindings != null)
			{
				Binding dataBinding = GetDataBinding(_dataBindings);
				if (dataBinding != null)
				{
					BindingManagerBase bmb = dataBinding.BindingManagerBase;
					if (bmb != null && !this.DesignMode)
					{
						this.ForceDisabled(bmb);
						if (this.ShouldAttachBindingEvents) this.AttachCurrencyManagerOrBindingManagerBase(bmb);
					}
				}
			}

			InputComponentCollection comps = this.GetComponents();
			if (comps != null)
			{
				foreach (InputComponent comp in comps)
				{
					comp.AttachBindings();
				}
			}
		}

		internal void RefreshBindingState()
		{
			if (!this.IsDisposed && _dataBindings != null)
			{
				Binding dataBinding = GetDataBinding(_dataBindings);
				if (dataBinding != null)
				{
					BindingManagerBase bmb = dataBinding.BindingManagerBase;
					if (bmb != null && !this.DesignMode)
					{
						this.ForceDisabled(bmb);
					}
				}
			}
		}

		private void ForceDisabled(BindingManagerBase bmb)
		{
			// Disables when DisableOnNoData is on and the manager has no rows or no current row
			// (Position -1). The first time, it saves the current enabled state so it can be
			// restored; repeat calls while already forced do nothing, so the saved value is never
			// replaced by the forced false.
			if (_xElem.GetDisableOnNoData() && bmb != null && (bmb.Count == 0 || bmb.Position == -1))
			{
				if (!_xElem.IsForcedDisabled())
				{
					_xElem.SetForcedDisabled(true);
					_xElem.SetSavedEnabled(_xElem.IsEnabled());
					_xElem.SetEnabled(false);
				}
			}
			else if (_xElem.IsForcedDisabled())
			{
				_xElem.SetForcedDisabled(false);
				_xElem.SetEnabled(_xElem.GetSavedEnabled());
			}
		}

		private void SetDataBinding(object dataSource, string dataField)
		{
			if (_dataBindings != null)
			{
				Binding binding = _dataBindings["BoundValue"];
				if (binding != null)
				{
					_dataBindings.Remove(binding);
				}
			}
			// A binding is created only with both a source and a field; otherwise the values are
			// just remembered, so DataSource and DataField can be set in either order.
			if (dataSource != null && dataField.Length > 0)
			{
				// Adding raises CollectionChanged, whose handler (when attached) copies the source
				// and field into boundDataSource and dataFieldName.
				this.DataBindings.Add(new Binding("BoundValue", dataSource, dataField));
			}
			else
			{
				this.boundDataSource = dataSource;
				this.dataFieldName = dataField;
			}
		}

		private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			// unhook events first
			Binding removedBinding = e.Element as Binding;
			if (e.Action == CollectionChangeAction.Remove && removedBinding != null)
			{
				BindingManagerBase bmb = removedBinding.BindingManagerBase;
				if (bmb != null && !this.DesignMode)
				{
					CurrencyManager cm = bmb as CurrencyManager;
					if (cm != null)
					{
						cm.ItemChanged -= new ItemChangedEventHandler(Cm_ItemChanged);
					}
					else
					{
						bmb.PositionChanged -= new EventHandler(Bmb_PositionChanged);
					}
				}
			}

			Binding dataBinding = GetDataBinding(this.DataBindings);
			if (dataBinding != null)
			{
				// Reacts only to additions or to removal of the BoundValue binding itself;
				// removing an unrelated binding leaves the stored source unchanged.
				if (removedBinding == null || object.ReferenceEquals(dataBinding, removedBinding))
				{
					if (ShouldUpdateDataSource)
					{
						this.boundDataSource = dataBinding.DataSource;
						this.dataFieldName = dataBinding.BindingMemberInfo.BindingMember;
					}

					BindingManagerBase bmb = dataBinding.BindingManagerBase;
					if (bmb != null)
					{
						if (!this.DesignMode)
						{
							this.AttachCurrencyManagerOrBindingManagerBase(bmb);
							this.ForceDisabled(bmb);
						}
					}
				}
			}
			else
			{
				// Clear all stored properties.
				if (ShouldUpdateDataSource)
				{
					this.boundDataSource = null;
					this.dataFieldName = "";
				}
				// With no BoundValue binding left, null lifts any forced disable.
				this.ForceDisabled(null);
			}
		}

		private void AttachCurrencyManagerOrBindingManagerBase(BindingManagerBase bmb)
		{
			CurrencyManager cm = bmb as CurrencyManager;
			if (cm != null)
			{
				// Unsubscribing first keeps one handler per manager even if attach is called
				// repeatedly.
				cm.ItemChanged -= new ItemChangedEventHandler(Cm_ItemChanged);
				cm.ItemChanged += new ItemChangedEventHandler(Cm_ItemChanged);
			}
			else
			{
				bmb.PositionChanged -= new EventHandler(Bmb_PositionChanged);
				bmb.PositionChanged += new EventHandler(Bmb_PositionChanged);
			}
		}

		private void Bmb_PositionChanged(object sender, EventArgs e)
		{
			this.RefreshBindingState();
		}

		private void Cm_ItemChanged(object sender, ItemChangedEventArgs e)
		{
			this.RefreshBindingState();
		}

		#endregion Data Binding

		internal abstract NewItemType GetItemType();

		/// <summary>
		/// Indicates whether the input component is disposed.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsDisposed
		{
			get { return isDisposed; }
		}

		/// <summary>
		/// The input panel that owns this input component.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public C1InputPanel InputPanel
		{
			get { return _panel; }
			internal set
			{
				if (value != null) this.SetInputPanel(value);
			}
		}

		/// <summary>
		/// Gets the input panel or input group that contains the input component.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// True if this element currently has focus.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool Focused
		{
			get { return _xElem.IsFocused(); }
		}

		/// <summary>
		/// Gets or sets the name of the component.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			// When sited, the designer's site name wins over the stored name; ID always returns
			// the stored one.
			get { return this.Site != null ? this.Site.Name : _name; }
			set { _name = value != null ? value : string.Empty; }
		}

		internal string ID
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets or sets the height of the inner element.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.ElementHeight", "The height of the inner element."),
		Localizable(true)
		]
		public virtual int ElementHeight
		{
			get { return _xElem.GetElementHeight(); }
			set
			{
				// With a fixed Height and Spread alignment the element fills the component, so
				// explicit element heights are dropped silently outside initialization. The value
				// -1 (default) is always accepted, which lets reset work.
				if (!Initializing && value != -1 && Height != -1 && EffectiveVerticalAlign == InputContentAlignment.Spread)
					return;
				_xElem.SetElementHeight(value);
			}
		}

		protected virtual bool ShouldSerializeElementHeight()
		{
			// Skips saving an element height that the setter would ignore on load (fixed Height
			// plus Spread), keeping saved XML consistent with what reloads.
			return ElementHeight != DefaultElementHeight && (Height == -1 || EffectiveVerticalAlign != InputContentAlignment.Spread);
		}

		protected virtual void ResetElementHeight()
		{
            this.ElementHeight = this.DefaultElementHeight;
		}

		protected virtual int DefaultElementHeight
		{
			get { return -1; }
		}

		/// <summary>
		/// Gets or sets the width of the inner element.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.ElementWidth", "The width of the inner element."),
		Localizable(true)
		]
		public virtual int ElementWidth
		{
			get { return _xElem.GetElementWidth(); }
			set
			{
				// Same rule as ElementHeight: with a fixed Width and Spread alignment, explicit
				// element widths are ignored unless the panel is initializing or the value is -1.
				if (!Initializing && value != -1 && Width != -1 && EffectiveHorizontalAlign == InputContentAlignment.Spread)
					return;
				_xElem.SetElementWidth(value);
			}
		}

		protected virtual bool ShouldSerializeElementWidth()
		{
			return ElementWidth != DefaultElementWidth && (Width == -1 || EffectiveHorizontalAlign != InputContentAlignment.Spread);
		}

		protected virtual void ResetElementWidth()
		{
			ElementWidth = DefaultElementWidth;
		}

		protected virtual int DefaultElementWidth
		{
			get { return -1; }
		}

		/// <summary>
		/// Gets or sets the height of the component. 
		/// Set to -1 to let the component calculate it automatically.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.Height", "The height of the component. Set to -1 to let the component calculate it automatically."),
		Localizable(true), RefreshProperties(RefreshProperties.Repaint)
		]
		public virtual int Height
		{
			get { return _xElem.IsHeightAuto() ? -1 : _xElem.Height(); }
			set
			{
				bool needsResetEW = false;
				// XOR is true only when switching between automatic (-1) and fixed height. In that
				// case, under Spread alignment, the element height must be reset because
				// ElementHeight ignores explicit values while the height is fixed and spread.
				if (!Initializing && (Height == -1 ^ value == -1))
				{
					needsResetEW = EffectiveVerticalAlign == InputContentAlignment.Spread;
				}
				_xElem.SetHeight(value);
				// The reset runs after SetHeight so ElementHeight's setter sees the new Height;
				// for example, moving Height from 40 to -1 lets the default element height apply
				// again.
				if (needsResetEW) ResetElementHeight();
			}
		}

		protected virtual bool ShouldSerializeHeight()
		{
			return Height != DefaultHeight;
		}

		protected virtual void ResetHeight()
		{
            Height = DefaultHeight;
		}

		protected virtual int DefaultHeight
		{
			get { return -1; }
		}

		/// <summary>
		/// Gets or sets the width of the component. 
		/// Set to -1 to have the component calculate it automatically.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.Width", "The width of the component. Set to -1 to have the component calculate it automatically."),
		Localizable(true), RefreshProperties(RefreshProperties.Repaint)
		]
		public virtual int Width
		{
			get { return _xElem.IsWidthAuto() ? -1 : _xElem.Width(); }
			set
			{
				bool needsResetEW = false;
				if (!Initializing && (Width == -1 ^ value == -1))
				{
					needsResetEW = EffectiveHorizontalAlign == InputContentAlignment.Spread;
				}
				_xElem.SetWidth(value);
				if (needsResetEW) ResetElementWidth();
			}
		}

		protected virtual bool ShouldSerializeWidth()
		{
			return Width != DefaultWidth;
		}

		protected virtual void ResetWidth()
		{
			Width = DefaultWidth;
		}

		protected virtual int DefaultWidth
		{
			get { return -1; }
		}

		/// <summary>
		/// Gets or sets how content is horizontally aligned within the InputComponent.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.HorizontalAlign", "Gets or sets how content is horizontally aligned within the InputComponent."),
		DefaultValue(InputContentAlignment.NotSet), Localizable(true), RefreshProperties(RefreshProperties.Repaint)
		]
		public virtual InputContentAlignment HorizontalAlign
		{
			get { return _style.HorizontalAlignment(); }
			set
			{
				// During initialization the alignment is stored raw, so loading order of width,
				// element width and alignment does not trigger resets.
				if (Initializing)
				{
					_style.HorizontalAlignment(value);
				}
				else
				{
					// The effective alignment is compared before and after, so only a change into
					// or out of Spread resets the element width; a NotSet value counts as Spread
					// unless NotSetHorizontalAlign is overridden.
					bool wasSpread = EffectiveHorizontalAlign == InputContentAlignment.Spread;
					_style.HorizontalAlignment(value);
					if (wasSpread ^ EffectiveHorizontalAlign == InputContentAlignment.Spread)
					{
						ResetElementWidth();
					}
				}
			}
		}

		protected virtual InputContentAlignment NotSetHorizontalAlign
		{
			get { return InputContentAlignment.Spread; }
		}

		internal InputContentAlignment EffectiveHorizontalAlign
		{
			get
			{
				InputContentAlignment align = this.HorizontalAlign;
				if (align == InputContentAlignment.NotSet)
				{
					align = this.NotSetHorizontalAlign;
				}
				return align;
			}
		}

		/// <summary>
		/// Use the InputComponent.HorizontalAlign property instead.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use the InputComponent.HorizontalAlign property instead.")]
		public ContentAlignment HorizontalAlignment
		{
			get { return (ContentAlignment)HorizontalAlign; }
			set { HorizontalAlign = (InputContentAlignment)value; }
		}

		/// <summary>
		/// Gets or sets how content is vertically aligned within the InputComponent.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.VerticalAlign", "Gets or sets how content is vertically aligned within the InputComponent."),
		DefaultValue(InputContentAlignment.NotSet), Localizable(true), RefreshProperties(RefreshProperties.Repaint)
		]
		public virtual InputContentAlignment VerticalAlign
		{
			get { return _style.VerticalAlignment(); }
			set
			{
				if (Initializing)
				{
					_style.VerticalAlignment(value);
				}
				else
				{
					bool wasSpread = EffectiveVerticalAlign == InputContentAlignment.Spread;
					_style.VerticalAlignment(value);
					if (wasSpread ^ EffectiveVerticalAlign == InputContentAlignment.Spread)
					{
						ResetElementHeight();
					}
				}
			}
		}

		protected virtual InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Spread; }
		}

		internal InputContentAlignment EffectiveVerticalAlign
		{
			get
			{
				InputContentAlignment align = this.VerticalAlign;
				if (align == InputContentAlignment.NotSet)
				{
					align = this.NotSetVerticalAlign;
				}
				return align;
			}
		}

		/// <summary>
		/// Use the InputComponent.VerticalAlign property instead.
		/// </summary>
		[
		Browsable(false), EditorBrowsable(EditorBrowsableState.Never)
		]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use the InputComponent.VerticalAlign property instead.")]
		public ContentAlignment VerticalAlignment
		{
			get { return (ContentAlignment)VerticalAlign; }
			set { VerticalAlign = (InputContentAlignment)value; }
		}

		/// <summary>
		/// Specifies padding within the input component.
		/// </summary>
		[
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.Padding", "Specifies padding within the input component."),
		Localizable(true)
		]
		public virtual Padding Padding
		{
			get { return _padding; }
			set 
			{
				if (_padding != value)
				{
					_padding = value;
					_xElem.ResetStyleCache();
					_xElem.RequestLayout();
				}
			}
		}

		protected bool ShouldSerializePadding()
		{
			return Padding != DefaultPadding;
		}

		protected void ResetPadding()
		{
			this.Padding = DefaultPadding;
		}

		protected virtual Padding DefaultPadding
		{
			get { return new Padding(0); }
		}

		/// <summary>
		/// Indicates whether the component can respond to user interaction.
		/// </summary>
		[
		DefaultValue(true),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.Enabled", "Indicates whether the component can respond to user interaction.")
		]
		public virtual bool Enabled
		{
			get
			{
				// While forced disabled by an empty data source, the element's real enabled flag
				// is false, so the getter reports the value saved before forcing; the user's
				// setting and the data-driven disable never overwrite each other.
				return _xElem.IsForcedDisabled() ? _xElem.GetSavedEnabled() : _xElem.IsEnabled();
			}
			set
			{
				// Writes made while forced disabled go to the saved value only, so they take
				// effect when data reappears and ForceDisabled restores it.
				if (_xElem.IsForcedDisabled()) _xElem.SetSavedEnabled(value);
				else _xElem.SetEnabled(value);
			}
		}

		/// <summary>
		/// The display state of the component.
		/// </summary>
		[
		DefaultValue(Visibility.Visible),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.Visibility", "The display state of the component.")
		]
		public virtual Visibility Visibility
		{
			get { return _visibility; }
			set
			{
				if (_visibility != value)
				{
					_visibility = value;
					// In design mode, or without a panel, the element stays visible so hidden
					// components remain editable; the Visibility value itself is still stored.
					_xElem.SetVisible(_panel == null || _panel.InDesignMode ? true : (value == Visibility.Visible));
					_xElem.RequestLayout();
				}
			}
		}

		/// <summary>
		/// Indicates whether the user can give the focus to this component using the TAB key.
		/// </summary>
		[
		DefaultValue(true),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.TabStop", "Indicates whether the user can give the focus to this component using the TAB key.")
		]
		public virtual bool TabStop
		{
			get { return _xElem.GetTabStop(); }
			set { _xElem.SetTabStop(value); }
		}

		/// <summary>
		/// Specifies how the layout should break the flow after the component.
		/// </summary>
		[
		Localizable(true), DefaultValue(BreakType.Row),
		LocalizedCategory("Layout"),
		LocalizedDescription("InputComponent.Break", "Specifies how the layout should break the flow after the component.")
		]
		public virtual BreakType Break
		{
			get { return _xElem.GetBreak(); }
			set { _xElem.SetBreak(value); }
		}

		/// <summary>
		/// The text that appears as a ToolTip for this component (may include HTML tags).
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.ToolTip", "The text that appears as a ToolTip for this component (may include HTML tags)."),
		Editor("C1.Win.C1InputPanel.Design.ToolTipEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(System.Drawing.Design.UITypeEditor))
		]
		public virtual string ToolTipText
		{
			get { return _xElem.GetToolTipText(); }
			set 
			{
				if (value == null) value = string.Empty;
				if (value != this.ToolTipText)
				{
					_xElem.SetToolTipText(value);
					this.UpdateToolTip();
				}
			}
		}

		/// <summary>
		/// Error description string with optional HTML tags.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.ErrorText", "Error description string with optional HTML tags."),
		Editor("C1.Win.C1InputPanel.Design.ToolTipEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(System.Drawing.Design.UITypeEditor))
		]
		public virtual string ErrorText
		{
			get { return _xElem.GetErrorText(); }
			set 
			{
				if (value == null) value = string.Empty;
				if (value != this.ErrorText)
				{
					_xElem.SetErrorText(value);
					this.UpdateToolTip();
				}
			}
		}

		/// <summary>
		/// An arbitrary object associated with this component.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public object Tag
		{
			get { return _xElem.GetTag(); }
			set { _xElem.SetTag(value); }
		}
		
		/// <summary>
		/// The text associated with this component.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(""),
		Bindable(true),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputComponent.Text", "The text associated with this component.")
		]
		public virtual string Text
		{
			get { return string.Empty; }
			set { throw new NotSupportedException(Localizer.GetString("Setting the Text property is not supported.")); }
		}

		/// <summary>
		/// Gets the position of the component within its parent.
		/// </summary>
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedDescription("InputComponent.Bounds", "Gets the position of the component within its parent.")
		]
		public Rectangle Bounds
		{
			get { return _xElem.BoundsRect(); }
		}

		/// <summary>
		/// The Font used by the InputComponent.
		/// </summary>
		[
		Localizable(true), DefaultValue((string)null),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputComponent.Font", "The Font used by the InputComponent.")
		]
		public Font Font
		{
			get { return _style.Font(); }
			set { _style.Font(value); }
		}

		/// <summary>
		/// Indicates whether the InputComponent should use padding to avoid text clipping.
		/// </summary>
		[
		Localizable(true), DefaultValue(false),
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputComponent.FontPadding", "Indicates whether the InputComponent should use padding to avoid text clipping.")
		]
		public virtual bool FontPadding
		{
			// FontPadding is kept in the style's bold slot.
			get { return _style.Bold(); }
			set { _style.Bold(value); }
		}

		/// <summary>
		/// The Color used to display text in the InputComponent.
		/// </summary>
		[
		LocalizedCategory("Appearance"),
		LocalizedDescription("InputComponent.ForeColor", "The Color used to display text in the InputComponent.")
		]
		public Color ForeColor
		{
			get { return _style.ForeColor(); }
			set { _style.ForeColor(value); }
		}

		protected bool ShouldSerializeForeColor()
		{
			return !ForeColor.IsEmpty;
		}

		protected void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}

		/// <summary>
		/// Fires to validate the contents of a component before it loses focus.
		/// </summary>
		[
		LocalizedCategory("Focus"),
		LocalizedDescription("InputComponent.Validating", "Fires to validate the contents of a component before it loses focus.")
		]
		public event CancelEventHandler Validating
		{
			add { _validating += value; }
			remove { _validating -= value; }
		}

		/// <summary>
		/// Raises the <see cref="Validating"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnValidating(CancelEventArgs e)
		{
			if (_validating != null)
				_validating(this, e);
		}

		internal void RaiseValidating(CancelEventArgs e)
		{
			if (isDisposed || _xElem == null)
				return;
			// The validating flag is on only during handlers; an exception in a handler leaves it
			// set.
			_xElem.SetValidating(true);
			this.OnValidating(e);
			_xElem.SetValidating(false);
			// A component is not a Control, so its bindings are not written back on a control's
			// Validating; a validation that passes writes them.
			if (!e.Cancel && _dataBindings != null)
			{
				foreach (Binding binding in _dataBindings)
				{
					if (binding.IsBinding && binding.DataSourceUpdateMode == DataSourceUpdateMode.OnValidation)
						binding.WriteValue();
				}
			}
		}

		/// <summary>
		/// Fires after the contents of a component have been validated.
		/// </summary>
		[
		LocalizedCategory("Focus"),
		LocalizedDescription("InputComponent.Validated", "Fires after the contents of a component have been validated.")
		]
		public event EventHandler Validated
		{
			add { _validated += value; }
			remove { _validated -= value; }
		}

		/// <summary>
		/// Raises the <see cref="Validated" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnValidated(EventArgs e)
		{
			if (_validated != null)
				_validated(this, e);
		}

		internal void RaiseValidated(EventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnValidated(e);
		}

		/// <summary>
		/// Fires when a key is pressed while the component has focus.
		/// </summary>
		[
		LocalizedCategory("Key"),
		LocalizedDescription("InputComponent.KeyDown", "Fires when a key is pressed while the component has focus.")
		]
		public event KeyEventHandler KeyDown
		{
			add { _keyDown += value; }
			remove { _keyDown -= value; }
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if (_keyDown != null)
				_keyDown(this, e);
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnKeyDown(e);
		}

		/// <summary>
		/// Fires when a key is pressed while the component has focus.
		/// </summary>
		[
		LocalizedCategory("Key"),
		LocalizedDescription("InputComponent.KeyPress", "Fires when a key is pressed while the component has focus.")
		]
		public event KeyPressEventHandler KeyPress
		{
			add { _keyPress += value; }
			remove { _keyPress -= value; }
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyPressEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if (_keyPress != null)
				_keyPress(this, e);
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnKeyPress(e);
		}

		/// <summary>
		/// Fires when a key is released while the component has focus.
		/// </summary>
		[
		LocalizedCategory("Key"),
		LocalizedDescription("InputComponent.KeyUp", "Fires when a key is released while the component has focus.")
		]
		public event KeyEventHandler KeyUp
		{
			add { _keyUp += value; }
			remove { _keyUp -= value; }
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			if (_keyUp != null)
				_keyUp(this, e);
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnKeyUp(e);
		}

		/// <summary>
		/// Fires when the component receives the focus.
		/// </summary>
		[
		LocalizedCategory("Focus"),
		LocalizedDescription("InputComponent.GotFocus", "Fires when the component receives the focus.")
		]
		public event EventHandler GotFocus
		{
			add { _gotFocus += value; }
			remove { _gotFocus -= value; }
		}

		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnGotFocus(EventArgs e)
		{
			if (_gotFocus != null)
				_gotFocus(this, e);
		}

		internal void RaiseGotFocus()
		{
			if (isDisposed)
			{
				return;
			}
			this.OnGotFocus(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the component loses the focus.
		/// </summary>
		[
		LocalizedCategory("Focus"),
		LocalizedDescription("InputComponent.LostFocus", "Fires when the component loses the focus.")
		]
		public event EventHandler LostFocus
		{
			add { _lostFocus += value; }
			remove { _lostFocus -= value; }
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnLostFocus(EventArgs e)
		{
			if (_lostFocus != null)
				_lostFocus(this, e);
		}

		internal void RaiseLostFocus()
		{
			if (isDisposed)
			{
				return;
			}
			this.OnLostFocus(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the component is clicked.
		/// </summary>
		[
		LocalizedCategory("Action"),
		LocalizedDescription("InputComponent.Click", "Fires when the component is clicked.")
		]
		public event EventHandler Click
		{
			add { _click += value; }
			remove { _click -= value; }
		}

		/// <summary>
		/// Raises the <see cref="Click" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
			if (_click != null)
				_click(this, e);
		}

		internal void RaiseClick(bool releaseCapture)
		{
			if (isDisposed)
			{
				return;
			}
			if (releaseCapture)
			{
				NativeMethods.ReleaseCapture();
			}

			this.OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the component is double-clicked.
		/// </summary>
		[
		LocalizedCategory("Action"),
		LocalizedDescription("InputComponent.DoubleClick", "Fires when the component is double-clicked.")
		]
		public event EventHandler DoubleClick
		{
			add { _doubleClick += value; }
			remove { _doubleClick -= value; }
		}

		/// <summary>
		/// Raises the <see cref="DoubleClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDoubleClick(EventArgs e)
		{
			if (_doubleClick != null)
				_doubleClick(this, e);
		}

		internal void RaiseDoubleClick(bool releaseCapture)
		{
			if (isDisposed)
			{
				return;
			}
			if (releaseCapture)
			{
				NativeMethods.ReleaseCapture();
			}

			this.OnDoubleClick(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the context menu should appear.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.ContextMenuShowing", "Fires when the context menu should appear.")
		]
		public event ContextMenuShowingEventHandler ContextMenuShowing
		{
			add { _contextMenuShowing += value; }
			remove { _contextMenuShowing -= value; }
		}

		/// <summary>
		/// Raises the <see cref="ContextMenuShowing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ContextMenuShowingEventArgs"/> that contains the event data.</param>
		protected virtual void OnContextMenuShowing(ContextMenuShowingEventArgs e)
		{
			if (_contextMenuShowing != null)
				_contextMenuShowing(this, e);
		}

		internal void RaiseContextMenuShowing(ContextMenuShowingEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnContextMenuShowing(e);
		}
		
		/// <summary>
		/// Fires when the value of the <see cref="Text"/> property changes.
		/// </summary>
		[
		LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComponent.TextChanged", "Fires when the value of the Text property changes.")
		]
		public event EventHandler TextChanged
		{
			add { _textChanged += value; }
			remove { _textChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (_textChanged != null)
				_textChanged(this, e);
		}
		internal virtual void RaiseTextChanged()
		{
			if (isDisposed)
				return;

			this.OnTextChanged(EventArgs.Empty);
			// Every text change also raises BoundValueChanged, since BoundValue is Text by
			// default.
			this.RaiseBoundValueChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the value of the <see cref="BoundValue"/> property changes.
		/// </summary>
		[
		LocalizedCategory("Property Changed"),
		LocalizedDescription("InputComponent.BoundValueChanged", "Fires when the value of the BoundValue property changes.")
		]
		public event EventHandler BoundValueChanged
		{
			add { _boundValueChanged += value; }
			remove { _boundValueChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="BoundValueChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnBoundValueChanged(EventArgs e)
		{
			if (_boundValueChanged != null)
				_boundValueChanged(this, e);
		}

		internal void RaiseBoundValueChanged(EventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnBoundValueChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Fires when the user commits changes to the component contents.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.ChangeCommitted", "Fires when the user commits changes to the component contents.")
		]
		public event EventHandler ChangeCommitted
		{
			add { _changeCommitted += value; }
			remove { _changeCommitted -= value; }
		}

		/// <summary>
		/// Raises the <see cref="ChangeCommitted" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnChangeCommitted(EventArgs e)
		{
			if (_changeCommitted != null)
				_changeCommitted(this, e);
		}

		internal void RaiseChangeCommitted()
		{
			if (isDisposed)
			{
				return;
			}
			this.OnChangeCommitted(EventArgs.Empty);
		}
		
		/// <summary>
		/// Fires when the user cancels changes to the component contents.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		LocalizedDescription("InputComponent.ChangeCanceled", "Fires when the user cancels changes to the component contents.")
		]
		public event EventHandler ChangeCanceled
		{
			add { _changeCanceled += value; }
			remove { _changeCanceled -= value; }
		}

		/// <summary>
		/// Raises the <see cref="ChangeCanceled" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnChangeCanceled(EventArgs e)
		{
			if (_changeCanceled != null)
				_changeCanceled(this, e);
		}

		internal void RaiseChangeCanceled()
		{
			if (isDisposed)
			{
				return;
			}
			this.OnChangeCanceled(EventArgs.Empty);
		}
		
		/// <summary>
		/// Fires when the user presses a mouse button on the component.
		/// </summary>
		[
		LocalizedCategory("Mouse"),
		LocalizedDescription("InputComponent.MouseDown", "Fires when the user presses a mouse button on the component.")
		]
		public event System.Windows.Forms.MouseEventHandler MouseDown
		{
			add { _mouseDown += value; }
			remove { _mouseDown -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (_mouseDown != null)
				_mouseDown(this, e);
		}

		internal virtual void RaiseMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (!isDisposed)
			{
				this.OnMouseDown(e);
			}
		}

		/// <summary>
		/// Fires when the user moves the mouse over the component.
		/// </summary>
		[
		LocalizedCategory("Mouse"),
		LocalizedDescription("InputComponent.MouseMove", "Fires when the user moves the mouse over the component.")
		]
		public event System.Windows.Forms.MouseEventHandler MouseMove
		{
			add { _mouseMove += value; }
			remove { _mouseMove -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (_mouseMove != null)
				_mouseMove(this, e);
		}

		internal void RaiseMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnMouseMove(e);
		}

		/// <summary>
		/// Fires when the user releases a mouse button over the component.
		/// </summary>
		[
		LocalizedCategory("Mouse"),
		LocalizedDescription("InputComponent.MouseUp", "Fires when the user releases a mouse button over the component.")
		]
		public event System.Windows.Forms.MouseEventHandler MouseUp
		{
			add { _mouseUp += value; }
			remove { _mouseUp -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MouseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (_mouseUp != null)
				_mouseUp(this, e);
		}

		internal void RaiseMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnMouseUp(e);
		}

		/// <summary>
		/// Fires when the mouse enters the bounds of a component.
		/// </summary>
		[
		LocalizedCategory("Mouse"),
		LocalizedDescription("InputComponent.MouseEnter", "Fires when the mouse enters the bounds of a component.")
		]
		public event EventHandler MouseEnter
		{
			add { _mouseEnter += value; }
			remove { _mouseEnter -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MouseEnter"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseEnter(EventArgs e)
		{
			if (_mouseEnter != null)
				_mouseEnter(this, e);
		}

		internal void RaiseMouseEnter(EventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnMouseEnter(e);
		}

		
		/// <summary>
		/// Fires when the mouse leaves the bounds of a component.
		/// </summary>
		[
		LocalizedCategory("Mouse"),
		LocalizedDescription("InputComponent.MouseLeave", "Fires when the mouse leaves the bounds of a component.")
		]
		public event EventHandler MouseLeave
		{
			add { _mouseLeave += value; }
			remove { _mouseLeave -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseLeave(EventArgs e)
		{
			if (_mouseLeave != null)
				_mouseLeave(this, e);
		}

		internal void RaiseMouseLeave(EventArgs e)
		{
			if (isDisposed)
			{
				return;
			}
			this.OnMouseLeave(e);
		}

		/// <summary>
		/// Sets input focus to the input component.
		/// </summary>
		/// <returns>True if the focus was set, false otherwise.</returns>
		public virtual bool Focus()
		{
			return _xElem.SetFocus(false);
		}

		/// <summary>
		/// Width and height are reset before alignments so each setter sees the final size; element
		/// sizes are reset last, after alignment stops blocking them.
		/// </summary>
		internal void ResetLayout()
		{
			this.ResetWidth();
			this.ResetHeight();
			this.HorizontalAlign = InputContentAlignment.NotSet;
			this.VerticalAlign = InputContentAlignment.NotSet;
			this.ResetElementWidth();
			this.ResetElementHeight();
			this._xElem.ResetStyleCache();
		}

		internal virtual System.Windows.Forms.Control ContainedControl
		{
			get { return null; }
		}
		internal virtual bool ShouldAttachBindingEvents
		{
			get { return true; }
		}
		internal virtual bool ShouldUpdateDataSource
		{
			get { return true; }
		}
		internal virtual bool SupportDoubleClick
		{
			get { return true; }
		}
		internal virtual bool SupportMouseEvents
		{
			get { return true; }
		}
		internal virtual bool HorizontallySizable
		{
			get { return true; }
		}
		internal virtual bool VerticallySizable
		{
			get { return true; }
		}

		internal virtual void UpdateReadOnly()
		{
		}

		/// <summary>
		/// Determines whether this component is read-only.
		/// </summary>
		/// <remarks>
		/// True if this component should be rendered in read-only mode.
		/// </remarks>
		internal bool IsReadOnly
		{
			get
			{
				bool ro = _panel == null ? false : _panel.ReadOnly;
				if (!ro)
				{
					ro = _xElem.IsReadOnly();
				}
				return ro;
			}
		}

		internal void UpdateToolTip()
		{
			if (this.ContainedControl != null && this._panel != null && this._panel.ShowToolTips)
			{
				// A non-empty error text replaces the normal tooltip.
				string text = this.ErrorText.Length > 0 ? this.ErrorText : this.ToolTipText;
				this._panel.ToolTip.SetHint(this.ContainedControl, text);
			}
		}

		/// <summary>
		/// Gets the style of the input element.
		/// </summary>
		internal InputStyle Style
		{
			get { return _style; }
		}

		/// <summary>
		/// True if the input panel is initializing.
		/// </summary>
		internal bool Initializing
		{
			// No panel counts as initializing, so layout guards stay relaxed until the component
			// is attached.
			get { return _panel == null || _panel.Initializing; }
		}

		internal InputElement XInputElement
		{
			get { return _xElem; }
			set { _xElem = value; }
		}

		#region IInputComponent members

		IContainer IInputComponent.Container
		{
			get { return this.Container; }
		}
		#endregion // IInputComponent members

	}
}
