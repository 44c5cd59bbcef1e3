// InputElement members shared by the text-entry elements: the time picker and numeric box, and
// the date picker and combo box, whose code reads them under obfuscated names.
namespace C1.Win.C1InputPanel
{
	internal partial class InputElement
	{
		private bool valueIsNull = true;
		private bool selectAllSuppressed;
		private bool mouseDown;
		private bool doubleClickSelection;

		/// <summary>True while the committed value of a picker is null (empty).</summary>
		internal bool ValueIsNull
		{
			get { return this.valueIsNull; }
			set { this.valueIsNull = value; }
		}

		/// <summary>
		/// True while the editor is to take the focus without selecting its text (and without
		/// selecting it on the next mouse-up).
		/// </summary>
		internal bool IsSelectAllSuppressed()
		{
			return this.selectAllSuppressed;
		}

		/// <summary>True between a left press in the editor and its release.</summary>
		internal bool IsMouseDown()
		{
			return this.mouseDown;
		}

		internal void SetMouseDown(bool value)
		{
			this.mouseDown = value;
		}

		/// <summary>True when a double click selected the whole text, which the mouse-up keeps selected.</summary>
		internal bool IsDoubleClickSelection()
		{
			return this.doubleClickSelection;
		}

		internal void SetDoubleClickSelection(bool value)
		{
			this.doubleClickSelection = value;
		}
	}
}
