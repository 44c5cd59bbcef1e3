using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents a collection of <see cref="InputComponent"/> objects.
	/// </summary>
	[Editor("C1.Win.C1InputPanel.Design.InputCollectionEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(System.Drawing.Design.UITypeEditor)), ListBindable(false)]
	public class InputComponentCollection : CollectionBase
	{
		private IInputComponent _owner;
		
		internal InputComponentCollection(IInputComponent owner)
		{
			_owner = owner;
		}

		internal virtual void SetInputPanel(C1InputPanel inputPanel)
		{
			// A null panel is ignored, so components keep their current panel.
			if (inputPanel == null) return;

			ArrayList inputComponents = InnerList;
			for (int i = 0; i < inputComponents.Count; i++)
			{
				((InputComponent)inputComponents[i]).InputPanel = inputPanel;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="InputComponent"/> at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public InputComponent this[int index] 
		{
			get	{return (InputComponent)InnerList[index];}
			// Setting goes through List so validation and OnSetComplete run; the getter reads
			// InnerList directly and raises no hooks.
			set {List[index] = value;}
		}

		/// <summary>
		/// Gets the <see cref="InputComponent"/> with the specified name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public InputComponent this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index >= 0)
					return (InputComponent)InnerList[index];
				else
					return null;
			}
		}

		/// <summary>
		/// Determines whether the collection contains a specific <see cref="InputComponent"/>.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public bool Contains(InputComponent component)
		{
			return InnerList.Contains(component);
		}

		/// <summary>
		/// Determines whether the collection contains the specific <see cref="InputComponent"/> by name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				ArrayList inputComponents = InnerList;
				for (int i = 0; i < inputComponents.Count; i++)
				{
					if (name.Equals(((InputComponent)inputComponents[i]).Name))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the index of a <see cref="InputComponent"/> in the collection. Returns -1 if not found.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public int IndexOf(InputComponent component)
		{
			return InnerList.IndexOf(component);
		}

		/// <summary>
		/// Returns the index of a <see cref="InputComponent"/> with the specified name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				ArrayList inputComponents = InnerList;
				for (int i = 0; i < inputComponents.Count; i++)
				{
					// Names are compared ordinally and case-sensitively; the first match wins when
					// names repeat.
					if (name.Equals(((InputComponent)inputComponents[i]).Name))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Adds a <see cref = "InputComponent"/> to the end of the collection.
		/// </summary>
		/// <param name="component"></param>
		public int Add(InputComponent component)
		{
			return List.Add(component);
		}

		/// <summary>
		/// Inserts a <see cref="InputComponent"/> into the collection at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="component"></param>
		public void Insert(int index, InputComponent component)
		{
			List.Insert(index, component);
		}

		/// <summary>
		/// Removes the specified <see cref = "InputComponent"/>.
		/// </summary>
		/// <param name="component"></param>
		public void Remove(InputComponent component)
		{
			List.Remove(component);
		}

		/// <summary>
		/// Removes the element with the specified name from the collection.
		/// </summary>
		/// <param name="name"></param>
		public void Remove(string name)
		{
			int index = IndexOf(name);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>
		/// Removes all the elements that are stored in the collection.
		/// </summary>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				if (Count > 0)
				{
					// Dispose runs on a copy made before Clear(), so the components are detached
					// from the owner and the layout is refreshed before any of them is disposed,
					// and disposal does not walk the live list.
					ArrayList inputComponents = (ArrayList)InnerList.Clone();
					Clear();
					for (int i = 0; i < inputComponents.Count; i++)
						((InputComponent)inputComponents[i]).Dispose();
					// With dispose set and an empty collection nothing happens at all: Clear() is
					// not called, so no clear hooks or layout refresh run.
					return;
				}
			}
			else
				Clear();
		}
		
		#region Protected methods

		protected override void OnInsertComplete(int index, object value)
		{
			InputComponent inputComponent = (InputComponent)value;
			inputComponent.Owner = _owner;

			// The owner's element list mirrors this collection index for index; inserting at the
			// same index keeps the visual order equal to the collection order. A null element list
			// means there is no visual to sync.
			Brushes.Framework.ElementCollection itemCollection = _owner.GetElements();
			if (itemCollection != null)
				itemCollection.Insert(index, inputComponent.XInputElement);

			AddToContainer(inputComponent);
			RefreshLayout();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			InputComponent inputComponent = (InputComponent)value;
			inputComponent.Owner = null;

			Brushes.Framework.ElementCollection itemCollection = _owner.GetElements();
			if (itemCollection != null)
				itemCollection.RemoveAt(index);

			RefreshLayout();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			InputComponent oldInputComponent = (InputComponent)oldValue;
			// The replaced component is detached before the new one is attached, so the old one no
			// longer points at this owner.
			oldInputComponent.Owner = null;

			InputComponent inputComponent = (InputComponent)newValue;
			inputComponent.Owner = _owner;

			Brushes.Framework.ElementCollection itemCollection = _owner.GetElements();
			if (itemCollection != null)
				itemCollection[index] = (Brushes.Framework.Element2)inputComponent.XInputElement;

			AddToContainer(inputComponent);
			RefreshLayout();
		}

		protected override void OnClear()
		{
			ArrayList inputComponents = InnerList;
			// Owners are cleared here, before the list is emptied, because after the clear the
			// items are no longer reachable from this collection.
			for (int i = inputComponents.Count - 1; i >= 0; i--)
				((InputComponent)inputComponents[i]).Owner = null;
		}

		protected override void OnClearComplete()
		{
			Brushes.Framework.ElementCollection itemCollection = _owner.GetElements();
			if (itemCollection != null)
				itemCollection.Clear();

			RefreshLayout();
		}

		protected override void OnValidate(object value)
		{
			// Every write path passes here, so casts in the hooks and indexers can assume
			// InputComponent.
			if (!(value is InputComponent)) 
				throw new ArgumentException(Localizer.GetString("Item does not derive from 'InputComponent'."), "item");
		}
		#endregion Protected methods

		#region Internal methods

		internal void AddToContainer(InputComponent inputComponent)
		{
			// Only components that are not yet sited are added, and never while the owner is
			// initializing, so components restored during load are not registered a second time.
			if (inputComponent.Site == null && !_owner.Initializing)
			{
				IContainer container = _owner.Container;
				if (container != null)
					container.Add(inputComponent, InputUtil.CreateUniqueName(container, inputComponent.ID));
			}
		}

		internal void UpdateElements()
		{
			ArrayList inputComponents = InnerList;
			for (int i = 0; i < inputComponents.Count; i++)
			{
				InputComponent inputComponent = (InputComponent)inputComponents[i];
				// Themes are reapplied recursively, so components nested in child collections are
				// updated too.
				inputComponent.XInputElement.ApplyTheme();
				InputComponentCollection childCollection = inputComponent.GetComponents();
				if (childCollection != null && childCollection.Count > 0)
					childCollection.UpdateElements();
			}
		}
		
		internal void UpdateReadOnlyState()
		{
			ArrayList inputComponents = InnerList;
			for (int i = 0; i < inputComponents.Count; i++)
			{
				InputComponent inputComponent = (InputComponent)inputComponents[i];
				// Read-only state is pushed down through child collections in the same depth-first
				// order.
				inputComponent.UpdateReadOnly();
				InputComponentCollection childCollection = inputComponent.GetComponents();
				if (childCollection != null && childCollection.Count > 0)
					childCollection.UpdateReadOnlyState();
			}
		}

		internal void RefreshLayout()
		{
			// A drop-down owner redraws only its own element; any other owner goes through the
			// input panel, which may be null when the collection is not attached yet.
			InputDropDown inputDropDown = _owner as InputDropDown;
			if (inputDropDown != null)
				inputDropDown.XInputElement.InvalidateOwner(false);
			else
			{
				C1InputPanel inputPanel = InputPanel;
				if (inputPanel != null)
					inputPanel.RefreshLayout();
			}
		}
		#endregion Internal methods

		#region Internal properties

		internal IInputComponent Owner
		{
			get { return _owner; }
		}

		internal C1InputPanel InputPanel
		{
			get 
			{
				C1InputPanel inputPanel = _owner as C1InputPanel;
				if (inputPanel == null)
				{
					// For a nested owner the panel is taken from the owning component, which may
					// itself have none.
					InputComponent inpuComponent = _owner as InputComponent;
					if (inpuComponent != null)
						inputPanel = inpuComponent.InputPanel;
				}
				return inputPanel;
			}
		}
		#endregion Internal properties
	}
}
