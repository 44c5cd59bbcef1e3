namespace Util.Localization
{
	using System;
	using System.Collections;
	using System.Globalization;

	/// <summary>
	/// Looks up the localized text of the panel's strings, descriptions and categories in the tables
	/// that LocalizedStringTables fills for the current UI culture. The tables are filled once per
	/// culture name.
	/// </summary>
	internal static class Localizer
	{
		private static string cultureName;
		private static Hashtable descriptions;
		private static Hashtable categories;
		private static Hashtable strings;
		private static Hashtable formStrings;

		private static void EnsureTables()
		{
			string name = CultureInfo.CurrentUICulture.Name;
			if (descriptions == null || cultureName != name)
			{
				Hashtable d = new Hashtable();
				Hashtable c = new Hashtable();
				Hashtable s = new Hashtable();
				Hashtable f = new Hashtable();
				LocalizedStringTables.AddLocalizedStrings(d, c, s, f, name);
				categories = c;
				strings = s;
				formStrings = f;
				descriptions = d;
				cultureName = name;
			}
		}

		/// <summary>
		/// Gets the localized text of a string or of a description key ("Type.Member"). Without a
		/// translation a plain string is returned as it is, and a description key gives null so that
		/// the description written in the attribute stays.
		/// </summary>
		internal static string GetString(string s)
		{
			if (s == null)
				return null;
			EnsureTables();
			string res = descriptions[s] as string;
			if (res == null)
				res = strings[s] as string;
			if (res == null)
				res = formStrings[s] as string;
			if (res == null && !IsDescriptionKey(s))
				res = s;
			return res;
		}

		/// <summary>
		/// Gets the localized text of a string, or the string itself.
		/// </summary>
		internal static string Translate(string s)
		{
			if (s == null)
				return null;
			EnsureTables();
			string res = strings[s] as string;
			return res != null ? res : s;
		}

		/// <summary>
		/// Gets the localized name of a property category, or null.
		/// </summary>
		internal static string GetCategoryString(string s)
		{
			if (s == null)
				return null;
			EnsureTables();
			return categories[s] as string;
		}

		private static bool IsDescriptionKey(string s)
		{
			return s.IndexOf('.') > 0 && s.IndexOf(' ') < 0;
		}
	}
}
