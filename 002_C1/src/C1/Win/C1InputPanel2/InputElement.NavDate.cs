// InputElement members that the data navigator and the date picker share (the combo box reads
// them too): the error that an element's own validation of its typed text shows.
namespace C1.Win.C1InputPanel
{
	internal partial class InputElement
	{
		private bool validationError;

		/// <summary>
		/// True while the error text is one that the element's own validation set, so clearing it
		/// leaves an error text set through the component alone.
		/// </summary>
		internal bool HasValidationError()
		{
			return this.validationError;
		}

		internal void SetValidationError(bool value)
		{
			this.validationError = value;
		}
	}
}
