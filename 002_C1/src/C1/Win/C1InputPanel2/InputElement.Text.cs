// InputElement members shared by the text-entry elements (numeric box, time picker, and the
// combo box and date picker, which read the flag as bw()).
namespace C1.Win.C1InputPanel
{
	internal partial class InputElement
	{
		private bool selectAllSuppressed;

		/// <summary>
		/// True while the editor is to take the focus without selecting its text (and without
		/// selecting it on the next mouse-up).
		/// </summary>
		internal bool IsSelectAllSuppressed()
		{
			return this.selectAllSuppressed;
		}

		internal void SetSelectAllSuppressed(bool value)
		{
			this.selectAllSuppressed = value;
		}
	}
}
