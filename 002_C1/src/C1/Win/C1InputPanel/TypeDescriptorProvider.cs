/*
 * Gives sited components from the same assembly as C1InputPanel a wrapped type descriptor whose
 * attribute list swaps any designer type the site's type resolution service can't resolve for the
 * standard ControlDesigner; other objects get the base descriptor unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Provides sited components of this assembly with type descriptors that replace unresolved designers.
	/// </summary>
	internal sealed class ComponentTypeDescriptionProvider : TypeDescriptionProvider
	{
		internal ComponentTypeDescriptionProvider(TypeDescriptionProvider provider) : base(provider) { }

		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object o)
		{
			if (objectType.Assembly == typeof(C1InputPanel).Assembly)
			{
				IComponent component = o as IComponent;
				// Unsited components have no site to ask for a type resolution service, so they
				// are not wrapped.
				if (component != null && component.Site != null)
				{
					return new SiteCustomTypeDescriptor(base.GetTypeDescriptor(objectType, o), component);
				}
			}

			return base.GetTypeDescriptor(objectType, o);
		}
	}

	internal sealed class SiteCustomTypeDescriptor : CustomTypeDescriptor
	{
		private IServiceProvider _provider;

		internal SiteCustomTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
			: base(parent) 
		{
			// With a null component, _provider stays null and GetAttributes keeps every attribute
			// as is.
			if (null != component)
				_provider = component.Site;
		}

		public override AttributeCollection GetAttributes()
		{
			AttributeCollection attributes = base.GetAttributes();

			List<Attribute> newList = new List<Attribute>();

			// exclude unresolved custom designers
			foreach (Attribute attr in attributes)
			{
				DesignerAttribute designerAttr = attr as DesignerAttribute;
				if (designerAttr != null && designerAttr.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
				{
					System.ComponentModel.Design.ITypeResolutionService typeResolve = null;
					if (_provider != null)
					{
						// try to use type resolution service for designer type resolution
						typeResolve = (System.ComponentModel.Design.ITypeResolutionService)_provider.GetService(typeof(System.ComponentModel.Design.ITypeResolutionService));
					}

					// A designer attribute is replaced only when a resolution service exists and
					// returns null for its type name; without a service it is kept.
					if (typeResolve != null && typeResolve.GetType(designerAttr.DesignerTypeName) == null)
					{
						DesignerAttribute newAttr = new System.ComponentModel.DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
						newList.Add(newAttr);
						continue;
					}
				}
				newList.Add(attr);
			}
			// Attribute order is preserved, with replacements taking the original's position.
			return new AttributeCollection(newList.ToArray());
		}
	}
}
