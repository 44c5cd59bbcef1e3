namespace Framework.Html
{
	using System.IO;
	using Brushes.Framework;

	/// <summary>
	/// Loads the text of a style sheet that another sheet imports (CssParser.LoadImport).
	/// </summary>
	internal static class ResourceFetcher
	{
		/// <summary>
		/// Reads url, taken relative to baseUrl (a folder or a file; null or empty for the current
		/// folder). With fromResources the name is looked up among the embedded resources of the
		/// application instead, by the end of the resource name. Returns null when the resource is
		/// missing; a missing file throws.
		/// </summary>
		public static string LoadTextRelative(string baseUrl, string url, bool fromResources)
		{
			if (fromResources)
			{
				Stream stream = ResourceLoader.GetStream(url.Replace('/', '.').Replace('\\', '.'));
				if (stream == null)
				{
					return null;
				}
				using (StreamReader reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
			string path = url;
			if (!string.IsNullOrEmpty(baseUrl) && !Path.IsPathRooted(url))
			{
				string folder = Directory.Exists(baseUrl) ? baseUrl : Path.GetDirectoryName(baseUrl);
				path = Path.Combine(folder, url);
			}
			return File.ReadAllText(path);
		}
	}
}
