using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Resources;

namespace Brushes.Framework
{
	/// <summary>
	/// This class is used to dynamically load C1 .NET component resources.
	/// </summary>
	public class ResourceLoader
	{
		/// <summary>
		/// Cache of image dictionaries keyed by assembly full name, filled once per assembly and
		/// never cleared, so later changes to an assembly's resources are not seen.
		/// </summary>
		static private IDictionary _resources = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

		/// <summary> Gets a dictionary of image resources from the assembly.
		/// </summary>
		/// <returns>IDictionary of Image resource (Key/Value => name/Image).</returns>
		static public IDictionary GetImages()
		{
			// The entry assembly can be null when called from unmanaged hosts or the designer; the
			// overload below then returns null.
			return GetImages(Assembly.GetEntryAssembly());
		}

		/// <summary> Gets a dictionary of image resources from the assembly.
		/// </summary>
		/// <param name="a">The assembly to load images from.</param>
		/// <returns>IDictionary of Image resource (Key/Value => name/Image).</returns>
		static public IDictionary GetImages(Assembly a)
		{
			if (a == null)
			{
				return null;
			}

			string key = a.FullName;
			// A cached dictionary is returned as is, even when it is empty, so the manifest is
			// scanned only once per assembly.
			IDictionary d = (IDictionary)_resources[key];

			if (d == null)
			{
				d = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
				string[] names = a.GetManifestResourceNames();

				foreach (string name in names)
				{
					// check for compiled resources.
					if (name.EndsWith("resources"))
					{
						// A resource stream that cannot be read as a .resources file is skipped
						// and does not stop the scan of the other names.
						try
						{
							ResourceReader rr = new ResourceReader(a.GetManifestResourceStream(name));

							foreach (DictionaryEntry dr in rr)
							{
								if (dr.Value is Image)
								{
									// Only Image values are kept; on a duplicate key across
									// several .resources files the last one read wins.
									d[dr.Key] = dr.Value;
								}
							}
						}
						catch
						{
						}
					}
						// check for image file
					else
					{
						string lower = name.ToLower();

						if (lower.EndsWith(".bmp")
							|| lower.EndsWith(".png")
							|| lower.EndsWith(".gif")
							|| lower.EndsWith(".jpg")
							|| lower.EndsWith(".jpeg")
							|| lower.EndsWith(".emf")
							|| lower.EndsWith(".wmf"))
						{
							// Loose image files are keyed by their full manifest name, and a bad
							// image file here throws out of the method because there is no try
							// block.
							d[name] = Image.FromStream(a.GetManifestResourceStream(name));
						}
					}
				}

				_resources[key] = d;
			}

			return d;
		}

		/// <summary> Gets an Image resaource.
		/// </summary>
		/// <param name="name">resource name</param>
		/// <returns>Image resource.</returns>
		static public Image GetImage(string name)
		{
			Image img = GetImage(Assembly.GetEntryAssembly(), name);
            if (img == null)
            {
                // Falls back to this library's own assembly when the entry assembly has no match.
                img = GetImage(Assembly.GetExecutingAssembly(), name);
            }

            return img;
		}

		/// <summary> Gets an Image resaource.
		/// </summary>
		/// <param name="a">The assembly to load images from.</param>
		/// <param name="name">resource name</param>
		/// <returns>Image resource.</returns>
		static public Image GetImage(Assembly a, string name)
		{
			IDictionary d = GetImages(a);

			if (d == null)
			{
				return null;
			}

			Image img = d[name] as Image;

			if (img == null)
			{
				//partial match
				name = name.ToLower();

				// Suffix match ignoring case; with several candidates the first one in hashtable
				// order wins, so the result is not predictable, e.g. "a.png" matches both
				// "x.a.png" and "y.a.png".
				foreach (string s in d.Keys)
				{
					if (s.ToLower().EndsWith(name))
					{
						img = d[s] as Image;
						break;
					}
				}
			}

			return img;
		}

		/// <summary>
		/// Gets a Stream for the given embedded resource.
		/// </summary>
		/// <param name="name">resource name</param>
		/// <returns>A Stream object for the given resource.</returns>
		static public Stream GetStream(string name)
		{
			Stream s = GetStream(Assembly.GetEntryAssembly(), name);
            if (s == null)
            {
                s = GetStream(Assembly.GetExecutingAssembly(), name);
            }
            return s;
		}

		/// <summary>
		/// Gets a Stream for the given embedded resource.
		/// </summary>
		/// <param name="a">The assembly to load stream from.</param>
		/// <param name="name">resource name</param>
		/// <returns>A Stream object for the given resource.</returns>
		static public Stream GetStream(Assembly a, string name)
		{
			// A null assembly gives null instead of throwing.
			if (a != null)
			{
				//partial match
				name = name.ToLower();

				string[] names = a.GetManifestResourceNames();

				foreach (string str in names)
				{
					// First manifest name ending with the name, ignoring case; the caller owns and
					// must dispose the returned stream.
					if (str.ToLower().EndsWith(name))
					{
						return a.GetManifestResourceStream(str);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Decodes an Image from a Base64 encoded string.
		/// </summary>
		/// <param name="data">The Base64 encoded Image.</param>
		/// <returns>An Image.</returns>
		static public Image DecodeImage(string data)
		{
			byte[] bytes = Convert.FromBase64String(data);
			// GDI+ needs the source stream to stay open for the image's lifetime, so this one is
			// left open.
			MemoryStream ms = new MemoryStream(bytes);
			return Image.FromStream(ms);
		}
	}
}
