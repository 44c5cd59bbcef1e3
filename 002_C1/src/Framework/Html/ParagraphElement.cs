namespace Framework.Html
{
	/// <summary>
	/// Represents a P element, or a run of text and inline tags that stands outside any block.
	/// </summary>
	internal class ParagraphElement : BlockElement
	{
		/// <summary>
		/// A paragraph holds no blocks: any block tag ends it and is left for the enclosing element.
		/// </summary>
		public override bool CanContain(string tag)
		{
			return false;
		}
	}
}
