/*
 * Holds a value of type T for a Windows Forms control which, until it is set explicitly, is read
 * by reflection from the nearest ancestor that exposes a public property of the same name. Setting
 * the value walks the anchor's child controls recursively. Each one that has the property but
 * whose ShouldSerialize method returns false gets its OnAmbientChanged method invoked so it can
 * react. A change of the anchor's parent sends the same notification, starting at the anchor
 * itself.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
	internal class AmbientProperty<T>
	{
		private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private string _propertyName;
		private T _newValue;

		private T _defaultValue;
		private Control _anchor;

		private bool _hasValue;

		public AmbientProperty(Control anchor, string propertyName, T defaultValue)
		{
			_propertyName = propertyName;
			this._defaultValue = this._newValue = defaultValue;
			this._anchor = anchor;

			// Re-parenting can change the inherited value, so the anchor and its descendants are
			// notified again when it happens.
			_anchor.ParentChanged += new EventHandler(_anchor_ParentChanged);
		}

		public void SetValue(T newValue)
		{
			_hasValue = true;
			_newValue = newValue;

			NotifyChildren(this._anchor, _propertyName);
		}

		public T GetValue()
		{
			// Without an explicit value the ancestor chain is searched on every call, so the
			// result follows later parent changes.
			return _hasValue ? _newValue : RetrieveValue(_anchor, _propertyName, _defaultValue);
		}

		public bool HasValue()
		{
			return _hasValue;
		}

		public void Reset()
		{
			_hasValue = false;
			_newValue = RetrieveValue(_anchor, _propertyName, _defaultValue);
		}

		void _anchor_ParentChanged(object sender, EventArgs e)
		{
			NotifyControl(_anchor, _propertyName);
		}

		static void NotifyChildren(Control anchor, string propertyName)
		{
			foreach (Control control in anchor.Controls)
			{
				AmbientProperty<T>.NotifyControl(control, propertyName);
			}
		}

		static void NotifyControl(Control element, string propertyName)
		{
			Type t = element.GetType();

			PropertyInfo property = t.GetProperty(propertyName);
			if (property == null)
			{
				// Controls without the property are still passed through, so deeper descendants
				// get notified.
				NotifyChildren(element, propertyName);
				return;
			}

			MethodInfo shadow = t.GetMethod("ShouldSerialize" + propertyName, InstanceMembers);
			// A control whose ShouldSerialize returns false holds no value of its own and inherits
			// the ambient one, so it is told of the change through its parameterless
			// OnAmbientChanged method.
			if (shadow != null && shadow.ReturnType == typeof(bool))
			{
				bool serialize = (bool)shadow.Invoke(element, null);
				if (!serialize)
				{
					shadow = t.GetMethod("OnAmbientChanged" + propertyName, InstanceMembers);
					if (shadow != null)
					{
						shadow.Invoke(element, null);
					}
				}
			}

			NotifyChildren(element, propertyName);
		}

		static T RetrieveValue(Control anchor, string propertyName, T defaultValue)
		{
			// The search starts at the parent, so the anchor's own property is never read; the
			// first ancestor whose value converts to T wins, and otherwise defaultValue is
			// returned.
			for (anchor = anchor.Parent; anchor != null; anchor = anchor.Parent)
			{
				PropertyInfo property = anchor.GetType().GetProperty(propertyName);
				if (property != null)
				{
					object propertyValue = property.GetValue(anchor, null);
					T result;
					if (TryCast(propertyValue, defaultValue, out result))
					{
						return result;
					}
				}
			}

			return defaultValue;
		}

		static bool TryCast(object value, T defaultValue, out T result)
		{
			result = defaultValue;

			// Values of two different enum types are matched by member name, so a value printing
			// as Left maps to T's member named Left; other values use a direct cast, where a
			// failure such as a boxed int cast to long returns false instead of throwing.
			if (value != null
				&& value.GetType().IsEnum
				&& typeof(T).IsEnum)
			{
				string name = value.ToString();
				foreach (string fieldName in Enum.GetNames(typeof(T)))
				{
					if (name == fieldName)
					{
						result = (T)Enum.Parse(typeof(T), name);

						return true;
					}
				}

				return false;
			}
			else
			{
				try
				{
					result = (T)value;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

	}
}
