namespace System.Drawing
{
	/// <summary>
	/// Marks the assembly as holding its suffixed toolbox bitmaps itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	internal class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
		/// <summary>
		/// A marker with no data; only its presence on the assembly counts.
		/// </summary>
		public BitmapSuffixInSameAssemblyAttribute()
		{
		}
	}
}
