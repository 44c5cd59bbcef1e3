// ListPopup: the combo box's drop-down list: as wide as the combo box and as high as its
// MaxDropDownItems options, with a scroll bar for the rest. The combo box keeps the keyboard.
namespace C1.Win.C1InputPanel
{
	using System.Drawing;

	internal class ListPopup : PopupState
	{
		private readonly InputComboBoxElement comboBox;

		internal ListPopup(InputComboBoxElement owner)
			: base(owner)
		{
			this.comboBox = owner;
			// A click elsewhere closes the list and keeps the option chosen.
			this.SetCommitOnHide(true);
		}

		protected override Image GetBackgroundImage()
		{
			C1InputPanel panel = this.comboBox.GetInputPanel();
			return panel == null ? null : panel.XInputPanel.Style().GetComboBoxPopupBackground();
		}

		protected override Size MeasurePopup(Rectangle anchor)
		{
			int width = anchor.Width - this.Padding.Horizontal;
			DropDownContent content = this.comboBox.GetDropDownContent();
			content.SetListHeight(-1);
			content.SetListWidth(-1);
			this.MeasureContent(width, -1);
			int height = this.comboBox.GetDropDownHeight();
			if (height > 0)
				content.SetListHeight(height);
			content.SetListWidth(width);
			Size size = this.MeasureContent(width, -1);
			return new Size(anchor.Width, size.Height + this.Padding.Vertical);
		}
	}
}
