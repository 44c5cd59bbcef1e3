// DropDownContent: the combo box's list panel: its options in a pane that scrolls vertically, and
// below it a grip, shown when GripHandleVisible is set, that resizes the list by dragging.
namespace C1.Win.C1InputPanel
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Brushes.Framework;

	internal class DropDownContent : ItemsPanelBase
	{
		private readonly InputComboBoxElement comboBox;
		private readonly ScrollView scrollView;
		private readonly FrameworkBase pane;
		private readonly ImageItem arrowUp;
		private readonly ImageItem arrowDown;
		private readonly GripPanel grip;

		internal DropDownContent(InputComboBoxElement owner)
			: base(owner)
		{
			this.comboBox = owner;
			this.pane = new FrameworkBase();
			// The list is built again when the options change.
			this.pane.SetChildren(new OptionCollection(this.pane, owner));
			this.scrollView = new ScrollView();
			this.scrollView.SetScrollBars(ScrollBars.Vertical);
			this.scrollView.SetContentItem(this.pane);
			this.arrowUp = new ImageItem();
			this.arrowDown = new ImageItem();
			this.scrollView.GetVerticalBar().PreviousButton().Children().Add(this.arrowUp);
			this.scrollView.GetVerticalBar().NextButton().Children().Add(this.arrowDown);
			this.grip = new GripPanel(this);
			this.grip.SetVisible(false);
			this.Children().Add(this.scrollView);
			this.Children().Add(this.grip);
		}

		internal override ElementCollection GetItems()
		{
			return this.pane.Children();
		}

		/// <summary>The scrolling part of the list.</summary>
		internal ScrollContent GetScrollContent()
		{
			return this.scrollView.GetContent();
		}

		/// <summary>Sets the height of the list part, or -1 for the height of all options.</summary>
		internal void SetListHeight(int height)
		{
			this.scrollView.SetHeight(height);
		}

		/// <summary>
		/// Makes the options as wide as the list, less the scroll bar when they do not all fit, or
		/// with -1 as wide as their text.
		/// </summary>
		internal void SetListWidth(int width)
		{
			if (width >= 0 && !this.scrollView.IsHeightAuto && this.scrollView.Height < this.pane.Height)
				width -= SystemInformation.VerticalScrollBarWidth;
			this.pane.SetWidth(width);
		}

		internal bool IsGripVisible()
		{
			return this.grip.IsVisible;
		}

		internal void SetGripVisible(bool value)
		{
			this.grip.SetVisible(value);
		}

		internal override void ApplyToItems(VisualStyleTheme theme)
		{
			this.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.Pane));
			this.pane.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.Pane));
			ScrollBarItem bar = this.scrollView.GetVerticalBar();
			bar.SetThemed(true);
			this.arrowUp.SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.ArrowUp));
			this.arrowDown.SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.ArrowDown));
			bar.PreviousButton().SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.VScrollButton).Clone());
			bar.NextButton().SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.VScrollButton).Clone());
			bar.PreviousPage().SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.VScrollPage));
			bar.NextPage().SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.VScrollPage));
			bar.Thumb().SetStyle(theme.GetScrollBarStyle(ScrollBarStyles.VScrollThumb).Clone());
			this.grip.SetStyle(theme.GetComboBoxStyle(ComboBoxStyles.GripPanel));
			base.ApplyToItems(theme);
		}

		// Dragging the grip makes the list taller or shorter, at least one option high.
		private void ResizeList(int height)
		{
			PopupState popup = this.comboBox.GetPopup();
			if (popup == null || !popup.Visible)
				return;
			int min = Math.Min(this.scrollView.Height, 20);
			this.SetListHeight(Math.Max(min, height));
			this.SetHeight(-1);
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				this.OnRender(graphics);
			}
			popup.Height = this.Height + popup.Padding.Vertical;
		}

		/// <summary>The options' element list; a change makes the combo box build its option list again.</summary>
		private class OptionCollection : ElementCollection
		{
			private readonly InputComboBoxElement comboBox;

			internal OptionCollection(Element2 owner, InputComboBoxElement comboBox)
				: base(owner)
			{
				this.comboBox = comboBox;
			}

			protected override void OnChanged()
			{
				base.OnChanged();
				this.comboBox.SetItemListValid(false);
			}
		}

		/// <summary>The grip below the list.</summary>
		private class GripPanel : HorizontalStack
		{
			private readonly DropDownContent content;
			private bool dragging;
			private int startY;
			private int startHeight;

			internal GripPanel(DropDownContent content)
			{
				this.content = content;
				this.SetHitTestable(true);
				this.SetHeight(8);
			}

			public override void OnMouseDown2(MouseEventArgs e)
			{
				base.OnMouseDown2(e);
				this.dragging = e.Button == MouseButtons.Left;
				this.startY = Control.MousePosition.Y;
				this.startHeight = this.content.scrollView.Height;
			}

			public override void OnMouseMove2(MouseEventArgs e)
			{
				if (this.dragging)
					this.content.ResizeList(this.startHeight + Control.MousePosition.Y - this.startY);
			}

			public override void OnMouseUp2(MouseEventArgs e)
			{
				base.OnMouseUp2(e);
				this.dragging = false;
			}
		}
	}
}
