/*
 * Keeps the data source and data member of a C1InputPanel and reacts when they change. If the
 * panel already has items, the binder can point their bindings at the new source. Otherwise it
 * rebuilds the items from the bound list's item properties: a group header, a data navigator and a
 * separator, then one editor per property chosen by the property type, most with a label in front.
 * After a rebuild it gives the items accelerator keys and makes all labels equally wide. In design
 * mode the rebuild runs inside one designer transaction, which is committed on success and
 * cancelled if an exception escapes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1InputPanel.Design;
using System.Collections.Generic;

using Util.Localization;

namespace C1.Win.C1InputPanel
{
	internal class DataSourceBinder
	{
		internal DataSourceBinder( C1InputPanel p )
		{
			this.panel = p;
		}

		internal object GetDataSource()
		{
			return this._dataSource;
		}

		internal void SetDataSource(object value)
		{
			// The binder reacts only to a different reference. When switching away from a non-null
			// source, the member path is cleared because it may not exist on the new source. When
			// the old source was null, a member set earlier is kept.
			if( this._dataSource != value)
			{
				// reset string data member:
				if( this._dataSource != null )
				{
					this._dataMember = String.Empty;
				}

				UpdateBinding(value, this._dataMember);
			}
		}

		internal string GetDataMember()
		{
			return this._dataMember;
		}

		internal void SetDataMember(string value)
		{
			if( value == null ) value = String.Empty;

			// With no source yet, the member is only stored and takes effect when a source is set.
			if( this._dataMember != value )
			{
				if( this._dataSource != null )
				{
					UpdateBinding(_dataSource, value);
				}
				else
				{
					// just update the string member:
					this._dataMember = value;
				}
			}
		}

		/// <summary>
		/// Stores the pair without regenerating items. Existing items are re-pointed only when
		/// OnDataSourceChanged finds two distinct non-null sources.
		/// </summary>
		internal void BindData(object dataSource, string dataMember)
		{
			if( this._dataSource != dataSource || this._dataMember != dataMember )
			{
				object previousDataSource = this._dataSource;

				this._dataSource = dataSource;
				this._dataMember = dataMember;
			
				if( this.panel.Items.Count > 0 )
				{
					// change sub-items' member only if they are currently bound already
					OnDataSourceChanged(previousDataSource);
				}
			}
		}

		/// <summary>
		/// Unlike UpdateBinding, this always clears every item, even when the pair is unchanged,
		/// and rebuilds whenever a source is present.
		/// </summary>
		internal void ReplaceBinding(object dataSource, string dataMember)
		{
			this._dataSource = dataSource;
			this._dataMember = dataMember;
			
			// clear:
			this.panel.Items.Clear(true);

			if( this._dataSource != null )
			{
				UpdateItems();
			}
		}

		internal void UpdateBinding(object dataSource, string dataMember)
		{
			object previousDataSource = this._dataSource;

			this._dataSource = dataSource;
			this._dataMember = dataMember;

			// While the panel is initializing, the new pair is only stored and the items are left
			// untouched.
			if( !this.panel.Initializing )
			{
				bool hasItems = this.panel.Items.Count > 0;
				bool inDesignMode = this.panel.InDesignMode;

				// At run time the existing items keep their layout and only their bindings are
				// re-pointed; no items are generated.
				if (hasItems && !inDesignMode)
				{
					OnDataSourceChanged(previousDataSource);
					return;
				}

				// find designer transaction:
				System.ComponentModel.Design.DesignerTransaction designerTransaction = null;
				if (inDesignMode)
				{
					// A transaction is opened only when there is something to clear or to build,
					// so that the designer sees all changes as one unit.
					if (hasItems || this._dataSource != null)
					{
						System.ComponentModel.ISite site = this.panel.Site;
						if (site != null)
						{
							IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
							if (host != null)
							{
								designerTransaction =
									host.CreateTransaction(
									String.Format(Localizer.Translate("Populate {0} with bound components"), site.Name));
							}
						}
					}
				}

				try
				{
					bool success = false;
					if (hasItems)
					{
						success = this.panel.ClearDesignItems(true);
					}
					// When ClearDesignItems reports success, this call does not rebuild the items.
					if (!success && this._dataSource != null)
					{
						UpdateItems();
					}

					if (designerTransaction != null)
					{
						// Setting the field to null after Commit stops the finally block from
						// cancelling. If an exception happens before this point, the field is
						// still set and the transaction is cancelled.
						designerTransaction.Commit();
						designerTransaction = null;
					}
				}
				finally
				{
					if (designerTransaction != null)
					{
						designerTransaction.Cancel();
					}
				}
			}
		}

		void OnDataSourceChanged(object previousDataSource)
		{
			// Moving to or from a null source leaves the item bindings as they are.
			if (previousDataSource != this._dataSource && previousDataSource != null && this._dataSource != null)
			{
				// update data bindings on sub-items:
				foreach (InputComponent item in this.panel.Items)
				{
					item.UpdateDataSource(this._dataSource, previousDataSource);
				}
			}
		}

		#region Updating items
		
		/// <summary>
		/// Populates the control with the sub-items based on the new dataSource (and dataMember).
		/// </summary>
		void UpdateItems()
		{
			// The `as` cast gives null when the binding context returns a manager that isn't a
			// CurrencyManager, and then nothing is built.
			CurrencyManager currencyManager = this.panel.BindingContext[this._dataSource, this._dataMember] as CurrencyManager;

			if (currencyManager != null)
			{
				// get item name and item properties
				string itemName = null;
				PropertyDescriptorCollection ipdc;
				// ITypedList sources supply both the list name and the item properties; other
				// sources give only properties through the currency manager.
				ITypedList tl = currencyManager.List as ITypedList;
				if (tl != null)
				{
					itemName = tl.GetListName(null);
					ipdc = tl.GetItemProperties(null);
				}
				else
				{
					ipdc = currencyManager.GetItemProperties();
				}

				// Falls back to the source's type name, so a source whose list name is empty gets
				// a header like "DataTable".
				if (string.IsNullOrEmpty(itemName))
				{
					itemName = this._dataSource.GetType().Name;
				}
				
				// Map items to data members:
				this.panel.BeginUpdate();
				// The try/finally makes sure EndUpdate runs even if building the items throws.
				try
				{
					CreateSubItems(itemName, ipdc);

				}
				finally
				{
					this.panel.EndUpdate();
				}

				// Accelerators and label widths are worked out only after every item exists, so
				// both steps see the complete list.
				UpdateAccelerators();

				UpdateLabelWidths();
			}
		}
		
		/// <summary>
		/// Adds a group header with the given name, and creates sub-items for the given property descriptor collection.
		/// Items are attached to data members of the given class name.
		/// </summary>
		void CreateSubItems(string className, PropertyDescriptorCollection desc)
		{
			// add a group header:
			InputGroupHeader header = new InputGroupHeader();
			header.Text = className;
			this.panel.Items.Add(header);
			// give it a name:
			ApplyNewName(header, "hdr", className);

			// add a data navigator:
			InputDataNavigator nav = new InputDataNavigator();
			nav.InitializeNewItem(this.panel.Items);
			nav.Padding = new Padding(0, 5, 0, 0);
			this.panel.Items.Add(nav);
			// give it a name:
			ApplyNewName(nav, "nav", className);
			// attach to datasource:
			nav.SetDataBinding(this._dataSource, this._dataMember);

			// add a separator:
			InputSeparator sep = new InputSeparator();
			// adjust the height so it aligns to labels:
			sep.Width = defaultWidth2;
			sep.Height = 11;
			this.panel.Items.Add(sep);
			// give it a name:
			ApplyNewName(sep, "sep", "Line");

			// add items for properties:
			foreach (PropertyDescriptor pd in desc)
			{
				string memberName = pd.Name;
				string memberLabel = MapCapsToSpace(memberName);
				Type type = pd.PropertyType;
				// Nullable<T> is unwrapped, so an int? property gets the same editor as an int
				// one.
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					type = Nullable.GetUnderlyingType(type);
				}

				// Enums are checked before the TypeCode switch because an enum reports the
				// TypeCode of its underlying integer type and would otherwise get a numeric box.
				if (type.IsEnum)
				{
					// add a label:
					InputLabel label = new InputLabel();
					label.Text = string.Format("{0}:", memberLabel);
					this.panel.Items.Add(label);

					// add a combo box:
					InputComboBox cb = new InputComboBox();

					cb.DropDownStyle = InputComboBoxStyle.DropDownList;
					// There is one option per enum value, named by ToString, and the combo is
					// bound through Text, so the value travels as its name.
					foreach(object value in Enum.GetValues(type))
					{
						InputOption item= new InputOption();
						item.Text = value.ToString();
						cb.Items.Add(item);
					}
					
					this.panel.Items.Add(cb);
					if(pd.IsReadOnly)
					{
						cb.ReadOnly = true;
					}

					// attach:
					Bind(cb, "Text", memberName);
					// give names:
					ApplyNewName(label, "lbl", memberName);
					ApplyNewName(cb, "cmb", memberName);
				}
				else
				{
					switch (Type.GetTypeCode(type))
					{
						case TypeCode.String:
						{
							// add a label:
							InputLabel label = new InputLabel();
							label.Text = string.Format("{0}:", memberLabel);
							this.panel.Items.Add(label);
							
							// add a text box:
							InputTextBox tb = new InputTextBox();
							tb.Width = defaultWidth;
							if(pd.IsReadOnly)
							{
								tb.ReadOnly = true;
							}
							this.panel.Items.Add(tb);
							
							// attach:
							Bind(tb, "BoundValue", memberName);
							// give names:
							ApplyNewName(label, "lbl", memberName);
							ApplyNewName(tb, "txt", memberName);
							break;
						}

						case TypeCode.Boolean:
						{
							// add a checkbox with the label attached:
							InputCheckBox cb = new InputCheckBox();
							// Read-only booleans, and dates further down, are disabled, while text
							// and numeric editors use ReadOnly instead.
							if(pd.IsReadOnly)
							{
								cb.Enabled = false;
							}
							cb.Text = memberLabel;
							this.panel.Items.Add(cb);
							
							// attach:
							Bind(cb, "BoundValue", memberName);
							// give it a name:
							ApplyNewName(cb, "chk", memberName);

							break;
						}

						case TypeCode.Single: // float
						case TypeCode.Double:
						case TypeCode.Decimal:
						{
							// add a label:
							InputLabel label = new InputLabel();
							label.Text = string.Format("{0}:", memberLabel);
							this.panel.Items.Add(label);
	
							// add a numeric box:
							InputNumericBox num = new InputNumericBox();
							// Decimal gets "N2"; float and double keep the numeric box's default
							// format.
							if (Type.GetTypeCode(type) == TypeCode.Decimal)
							{
								num.Format = "N2";
							}
							num.Width = numericWidth;
							if(pd.IsReadOnly)
							{
								num.ReadOnly = true;
							}
							this.panel.Items.Add(num);
							
							// attach:
							Bind(num, "BoundValue", memberName);
							// give names:
							ApplyNewName(label, "lbl", memberName);
							ApplyNewName(num, "num", memberName);
							break;
						}

						case TypeCode.Int16:
						case TypeCode.UInt16:
						case TypeCode.Int32:
						case TypeCode.UInt32:
						case TypeCode.Int64:
						case TypeCode.UInt64:
						{
							// add a label:
							InputLabel label = new InputLabel();
							label.Text = string.Format("{0}:", memberLabel);
							this.panel.Items.Add(label);

							// add a numeric box:
							InputNumericBox num = new InputNumericBox();
							// Integers are shown with format "0" and limited to their type's
							// range, e.g. UInt16 to 0..65535. TypeCodes with no case in the outer
							// switch, such as Byte, Char or Boolean's neighbours Byte and SByte,
							// get no items at all.
							num.Format = "0";
							num.Width = numericWidth;
							if(pd.IsReadOnly)
							{
								num.ReadOnly = true;
							}

							switch ( Type.GetTypeCode(type) )
							{
								case TypeCode.Int16:
									num.Minimum = Convert.ToDecimal(short.MinValue);
									num.Maximum = Convert.ToDecimal(short.MaxValue);
									break;

								case TypeCode.Int32:
									num.Minimum = Convert.ToDecimal(int.MinValue);
									num.Maximum = Convert.ToDecimal(int.MaxValue);
									break;
							
								case TypeCode.Int64:
									num.Minimum = Convert.ToDecimal(long.MinValue);
									num.Maximum = Convert.ToDecimal(long.MaxValue);
									break;
							
								case TypeCode.UInt16:
									num.Minimum = Convert.ToDecimal(ushort.MinValue);
									num.Maximum = Convert.ToDecimal(ushort.MaxValue);
									break;
							
								case TypeCode.UInt32:
									num.Minimum = Convert.ToDecimal(uint.MinValue);
									num.Maximum = Convert.ToDecimal(uint.MaxValue);
									break;

								case TypeCode.UInt64:
									num.Minimum = Convert.ToDecimal(ulong.MinValue);
									num.Maximum = Convert.ToDecimal(ulong.MaxValue);
									break;
							}
							this.panel.Items.Add(num);
							
							// attach:
							Bind(num, "BoundValue", memberName);
							// give names:
							ApplyNewName(label, "lbl", memberName);
							ApplyNewName(num, "num", memberName);
							break;
						}

						case TypeCode.DateTime:
						{
							// add a label:
							InputLabel label = new InputLabel();
							label.Text = string.Format("{0}:", memberLabel);
							this.panel.Items.Add(label);

							// add a date picker:
							InputDatePicker dp = new InputDatePicker();
							dp.Width = dateWidth;
							if(pd.IsReadOnly)
							{
								dp.Enabled = false;
							}
							this.panel.Items.Add(dp);

							// attach:
							Bind(dp, "BoundValue", memberName);
							// give names:
							ApplyNewName(label, "lbl", memberName);
							ApplyNewName(dp, "dtp", memberName);
							break;
						}
						case TypeCode.Object:
						{
							// byte[] and object properties get an image box. Any other object type
							// reaches continue, so it gets neither a label nor an editor.
							if (type == typeof(byte[]) || type == typeof(object))
							{
								// add a label:
								InputLabel label = new InputLabel();
								label.Text = string.Format("{0}:", memberLabel);
								this.panel.Items.Add(label);

								// add an image:
								InputImage img = new InputImage();
								img.Width = imageHW;
								img.Height = imageHW;
								this.panel.Items.Add(img);

								// attach:
								Bind(img, "BoundValue", memberName);
								// give names:
								ApplyNewName(label, "lbl", memberName);
								ApplyNewName(img, "img", memberName);
								break;
							}
							continue;
						}
					}
				}
			}
		}

		#endregion

		private void Bind(InputComponent item, string propertyName, string memberName)
		{
			// Uses the panel's DataMember and DataSource and puts the member path in front. For
			// example, member "Orders" and property "Date" bind to "Orders.Date". Formatting is
			// enabled on the binding.
			string fullMemberName = this.panel.DataMember;
			if (!string.IsNullOrEmpty(fullMemberName))
			{
				memberName = fullMemberName + "." + memberName;
			}
			item.DataBindings.Add(new Binding(propertyName, this.panel.DataSource, memberName, true));
		}

		/// <summary>
		/// Builds a label from a member name by putting a space between a lowercase letter and the
		/// uppercase letter after it, and by turning each underscore into a space. For example,
		/// "orderID" becomes "order ID" and "ID_Code" becomes "ID Code". The loop bound is re-read
		/// after each edit of the string.
		/// </summary>
		static string MapCapsToSpace(string camelWord)
		{
			// add space between "cap" next to "small":
			for( int i=0; i < camelWord.Length - 1; i++)
			{
				if (Char.IsLower(camelWord[i]) && Char.IsUpper(camelWord[i+1]))
				{
					camelWord = String.Format("{0} {1}", camelWord.Substring(0, i + 1), camelWord.Substring(i + 1));
				}
				else if (camelWord[i] == '_')
				{
					// remove underscore, add space:
					camelWord = String.Format("{0} {1}", camelWord.Substring(0, i), camelWord.Substring(i + 1));
				}
			}

			return camelWord;
		}

		private void ApplyNewName( InputComponent item, string prefix, string name)
		{
			// Only items that have a site, which in practice means design time, get names.
			System.ComponentModel.ISite site = item.Site;
			if( site != null )
			{
				name = name.Replace(' ' , '_'); // in case a name has spaces
				string requestedName = prefix + name;

				// Tries prefix plus name first, then adds 1, 2, and so on until the name is free
				// in the container. If "lblName" is taken, the next try is "lblName1".
				if (site.Container.Components[requestedName] == null)
				{
					// first try without number:
					site.Name = requestedName;
				}
				else
				{
					// then try with incremented numbers:
					int j = 1;
					for (; ; j++)
					{
						requestedName = String.Format("{0}{1}{2}", prefix, name, j);

						if (site.Container.Components[requestedName] == null)
						{
							site.Name = requestedName;
							break;
						}
					}
				}
			}
		}

		private void UpdateAccelerators()
		{
			// Starts from the accelerators already used on the form. Each new key is recorded, so
			// later items pick different keys.
			InputUtil.AcceleratorTable usedAccels = InputUtil.GetFormAccelerators(this.panel, false);
			foreach(InputComponent ic in this.panel.Items )
			{
				// apply accelerators only to accelerator targets:
				if( ic is IAcceleratorTarget )
				{
					bool isHtml = ic is InputHtmlLabel;
					ic.Text = InputUtil.AddAccelerator(ic.Text, isHtml, usedAccels);
					char accel = InputUtil.GetAccelerator(ic.Text);
					// char.MinValue means no accelerator could be assigned, so nothing is
					// recorded.
					if( accel != char.MinValue )
					{
						usedAccels[accel] = ic;
					}
				}
			}
		}

		private void UpdateLabelWidths()
		{
			// adjust widths of labels:
			int maxWidth = -1;
			foreach(InputComponent ic in this.panel.Items)
			{
				InputLabel label = ic as InputLabel;
				if( label != null )
				{
					label.XInputElement.Redraw();
					// to work similar to labels: add padding of 5 px:
					maxWidth = Math.Max(maxWidth, label.XInputElement.Width + 5);
				}
			}

			if(maxWidth > -1)
			{
				foreach(InputComponent ic in this.panel.Items)
				{
					InputLabel label = ic as InputLabel;
					if( label != null )
					{
						label.Width = maxWidth;
						// Each resized label is marked for layout so the new width is used.
						label.XInputElement.MarkLayout(true, false);
					}
				}
			}
		}

		C1InputPanel panel;
		/// <summary>
		/// A null value means the panel is unbound.
		/// </summary>
		object _dataSource;
		/// <summary>
		/// This starts empty and SetDataMember turns null into empty, so the string comparisons
		/// above never see null.
		/// </summary>
		string _dataMember = String.Empty;

		/// <summary>
		/// Widths of the generated editors: text boxes, the separator, numeric boxes and date
		/// pickers.
		/// </summary>
		const int defaultWidth = 200;
		const int defaultWidth2 = 333;
		const int numericWidth = 100;
		const int dateWidth = 100;

		// image height and width:
		const int imageHW = 90;
	}
}
