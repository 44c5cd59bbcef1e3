/*
 * Description and category attributes whose text comes from Localizer, falling back to the given
 * text when the lookup returns null. The description is looked up on its first read and cached
 * from then on.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
	    private string resourceKey;

		/// <summary>
		/// The key doubles as the fallback description.
		/// </summary>
		public LocalizedDescriptionAttribute(string key)
		{
			this.resourceKey = key;
			this.DescriptionValue = key;
		}

		public LocalizedDescriptionAttribute(string key, string description)
		{
			this.resourceKey = key;
			this.DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				if (this.resourceKey != null)
				{
                    string str = Localizer.GetString(this.resourceKey);

                    if (str != null)
                    {
                        this.DescriptionValue = str;
                    }

					// Clearing the key means Localizer is queried at most once; later reads return
					// the stored value.
					this.resourceKey = null;
				}

				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category)
			: base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
            string str = Localizer.GetCategoryString(value);

            if (str != null)
            {
                return str;
            }

			return value;
		}
	}
}
