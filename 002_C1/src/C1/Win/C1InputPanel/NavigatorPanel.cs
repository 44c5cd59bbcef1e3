using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using Brushes.Framework;
using System.Globalization;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// The IImageLayoutProvider members expose the button size, image alignment and image scaling
	/// stored on this panel, and each button's StyleApplier image child is constructed with this
	/// panel.
	/// </summary>
	internal class NavigatorPanel : InputElement, IImageLayoutProvider
	{
		/// <summary>
		/// Implemented by the spacers and buttons. ApplyStyle calls Apply on each entry of items
		/// that implements it, walking the list in order.
		/// </summary>
		private interface IStyleApplier
		{
			void Apply(VisualStyleTheme theme);
		}
		/// <summary>
		/// Gap element placed between groups of items. Its width depends on which items around it
		/// are visible when styles are applied.
		/// </summary>
		internal class NavigatorSpacer : Brushes.Framework.HorizontalStack, IStyleApplier
		{
			private NavigatorPanel owner;
			internal NavigatorSpacer(NavigatorPanel owner)
			{
				this.owner = owner;
			}
			void IStyleApplier.Apply(VisualStyleTheme theme)
			{
				// Finds this spacer's place in the owner's flat list and walks outward past hidden
				// items to the nearest visible item on each side. Spacers never hide themselves,
				// so they always count as visible neighbours.
				ArrayList items = owner.GetItems();
				int index = items.IndexOf(this);
				int previous = index - 1;
				while (previous >= 0 && !((Element2)items[previous]).IsVisible())
				{
					previous = previous - 1;
				}
				int next = index + 1;
				while (next < items.Count && !((Element2)items[next]).IsVisible())
				{
					next = next + 1;
				}
				// The width is 4 only when visible items exist on both sides and the left one is
				// not another spacer, so a gap never opens at either end or doubles up. Example:
				// with add, delete and edit hidden, editSpacer's nearest visible left item is
				// navigationSpacer, so editSpacer gets width 0 while navigationSpacer keeps 4.
				int width = 0;
				if ((previous >= 0) && (next < items.Count) && (!(items[previous] is NavigatorSpacer)))
				{
					width = 4;
				}
				// The height stays 4 whatever the width is.
				this.SetSize(new Size(width, 4));
				base.SetStyle((TextStyle)null);
			}
		}
		/// <summary>
		/// Ordinary navigator button. Its Name comes from the owner's buttonTexts entry for its
		/// InputNavigatorButton value, and its style depends on where it sits within a run of
		/// adjacent visible buttons.
		/// </summary>
		internal class NavigatorButton : ButtonItem, INamedElement, IStyleApplier
		{
			private NavigatorPanel owner;
			private InputNavigatorButton button;
			internal NavigatorButton(NavigatorPanel owner, InputNavigatorButton button)
			{
				this.owner = owner;
				this.button = button;
			}
			string INamedElement.Name()
			{
				// Returns an empty string until SetButtonText stores text for this button.
				return this.owner.GetButtonText(this.button);
			}
			void IStyleApplier.Apply(VisualStyleTheme theme)
			{
				bool hasLeft;
				bool hasRight;
				// hasLeft and hasRight tell whether the nearest visible neighbour on each side is
				// a non-spacer item. The four combinations map to Center (both), Right (ends a
				// run), Left (starts a run) and Button (stands alone). Example: moveFirstButton
				// sits at index 0 and has movePreviousButton visible beside it, so it gets
				// ButtonLeft.
				this.owner.GetButtonEdges(this.owner.GetItems().IndexOf(this), out hasLeft, out hasRight);
				if (hasLeft)
				{
					if (hasRight)
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.ButtonCenter));
					}
					else
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.ButtonRight));
					}
				}
				else
				{
					if (hasRight)
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.ButtonLeft));
					}
					else
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.Button));
					}
				}
			}
			/// <summary>
			/// Activation only sets the hovered flag; the base OnActivated is not called.
			/// </summary>
			public override void OnActivated(EventArgs e)
			{
				this.SetHovered(true);
			}
		}
		/// <summary>
		/// Used for previous and next. It derives from RepeatButtonItem, whose InitialDelay and
		/// Interval are set through SetNextStep and SetPreviousStep. Naming and edge styling work
		/// exactly as in NavigatorButton.
		/// </summary>
		internal class NavigatorMoveButton : RepeatButtonItem, INamedElement, IStyleApplier
		{
			private NavigatorPanel owner;
			private InputNavigatorButton button;
			internal NavigatorMoveButton(NavigatorPanel owner, InputNavigatorButton button)
			{
				this.owner = owner;
				this.button = button;
			}
			string INamedElement.Name()
			{
				return this.owner.GetButtonText(this.button);
			}
			void IStyleApplier.Apply(VisualStyleTheme theme)
			{
				bool hasLeft;
				bool hasRight;
				// Same neighbour lookup as NavigatorButton. For movePreviousButton the right
				// neighbour is positionLeftSpacer, so it gets ButtonRight when moveFirstButton is
				// visible and Button when it is not.
				this.owner.GetButtonEdges(this.owner.GetItems().IndexOf(this), out hasLeft, out hasRight);
				if (hasLeft)
				{
					if (hasRight)
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.ButtonCenter));
					}
					else
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.ButtonRight));
					}
				}
				else
				{
					if (hasRight)
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.ButtonLeft));
					}
					else
					{
						this.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.Button));
					}
				}
			}
		}
		/// <summary>
		/// The navigator is handed to the base as the component, and GetNavigator casts
		/// GetComponent() back to InputDataNavigator. Child elements exist only after
		/// CreateChildElements runs.
		/// </summary>
		internal NavigatorPanel(InputDataNavigator navigator)
			: base(navigator)
		{
		}
		/// <summary>
		/// The single direct child. buttonPanel is docked left and fillPanel takes the rest; the
		/// element width and height accessors read and write this panel.
		/// </summary>
		private DockPanel dockPanel;
		private Brushes.Framework.HorizontalStack buttonPanel;
		/// <summary>
		/// Holds the position box, the count label and the three spacers around them, and is styled
		/// with the navigator's CenterPanel style.
		/// </summary>
		private Brushes.Framework.HorizontalStack centerPanel;
		private Brushes.Framework.HorizontalStack fillPanel;
		private NavigatorButton moveFirstButton;
		private NavigatorMoveButton movePreviousButton;
		private NavigatorSpacer positionLeftSpacer;
		private PositionTextBox positionBox;
		private NavigatorSpacer positionSpacer;
		private Brushes.Framework.TextRun countLabel;
		private NavigatorSpacer positionRightSpacer;
		private NavigatorMoveButton moveNextButton;
		private NavigatorButton moveLastButton;
		private NavigatorSpacer navigationSpacer;
		private NavigatorButton addNewButton;
		private NavigatorButton deleteButton;
		private NavigatorButton editButton;
		private NavigatorSpacer editSpacer;
		private NavigatorButton applyButton;
		private NavigatorButton cancelButton;
		private NavigatorSpacer saveSpacer;
		private NavigatorButton saveButton;
		private NavigatorButton reloadButton;
		/// <summary>
		/// One image holder per button, each added as its button's only child and restyled in
		/// ApplyStyle.
		/// </summary>
		private StyleApplier firstImage;
		private StyleApplier previousImage;
		private StyleApplier nextImage;
		private StyleApplier lastImage;
		private StyleApplier addImage;
		private StyleApplier deleteImage;
		private StyleApplier editImage;
		private StyleApplier applyImage;
		private StyleApplier cancelImage;
		private StyleApplier saveImage;
		private StyleApplier reloadImage;
		/// <summary>
		/// Indexed by the integer value of InputNavigatorButton and sized to the number of enum
		/// members, so every value passed to GetButtonText or SetButtonText must be below that
		/// count.
		/// </summary>
		private string[] buttonTexts;
		/// <summary>
		/// All items in visual order, including those nested inside centerPanel. Neighbour lookups
		/// depend on this order matching the layout.
		/// </summary>
		private ArrayList items = new ArrayList();
		/// <summary>
		/// Flags tested by IsItemVisible. They govern the ten items listed in SetVisibleItems, but
		/// not the spacers or the edit, save and reload buttons.
		/// </summary>
		private InputNavigatorItems visibleItems = InputNavigatorItems.All;
		private Size buttonSize = InputUtil.NotSetSize;
		private InputImageAlignment imageAlignment = InputImageAlignment.MiddleCenter;
		private InputImageScaling imageScaling = InputImageScaling.Scale;
		private HorizontalAlignment textAlignment;
		/// <summary>
		/// Composite format whose {0} receives the rejected text of the position box.
		/// </summary>
		private string errorMessageFormat;
		/// <summary>
		/// editEnabled, saveEnabled and reloadEnabled decide whether those three buttons are shown.
		/// Each starts false, matching the buttons being hidden in CreateChildElements.
		/// </summary>
		private bool editEnabled;
		private bool saveEnabled;
		private bool reloadEnabled;
		/// <summary>
		/// The navigator's own Enabled setting, read through GetEnabled by UpdateButtonStates.
		/// </summary>
		private bool enabled = true;
		private bool errorShown;
		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			((Brushes.Framework.OrientedStack)this).Orientation = Orientation.Horizontal;
			// The panel starts out not focusable. UpdateButtonStates later makes it focusable only
			// when there is a current record and the position box is visible.
			this.SetFocusable(false);
			this.dockPanel = new DockPanel();
			this.buttonPanel = new Brushes.Framework.HorizontalStack();
			this.centerPanel = new Brushes.Framework.HorizontalStack();
			this.fillPanel = new Brushes.Framework.HorizontalStack();
			this.moveFirstButton = new NavigatorButton(this, InputNavigatorButton.MoveFirst);
			this.movePreviousButton = new NavigatorMoveButton(this, InputNavigatorButton.MovePrevious);
			this.positionLeftSpacer = new NavigatorSpacer(this);
			this.positionBox = new PositionTextBox(this);
			this.positionSpacer = new NavigatorSpacer(this);
			this.countLabel = new Brushes.Framework.TextRun();
			this.positionRightSpacer = new NavigatorSpacer(this);
			this.moveNextButton = new NavigatorMoveButton(this, InputNavigatorButton.MoveNext);
			this.moveLastButton = new NavigatorButton(this, InputNavigatorButton.MoveLast);
			this.navigationSpacer = new NavigatorSpacer(this);
			this.addNewButton = new NavigatorButton(this, InputNavigatorButton.AddNew);
			this.deleteButton = new NavigatorButton(this, InputNavigatorButton.Delete);
			this.editButton = new NavigatorButton(this, InputNavigatorButton.Edit);
			this.editSpacer = new NavigatorSpacer(this);
			this.applyButton = new NavigatorButton(this, InputNavigatorButton.Apply);
			this.cancelButton = new NavigatorButton(this, InputNavigatorButton.Cancel);
			this.saveSpacer = new NavigatorSpacer(this);
			this.saveButton = new NavigatorButton(this, InputNavigatorButton.Save);
			this.reloadButton = new NavigatorButton(this, InputNavigatorButton.Reload);
			// Hidden at creation so their visibility matches the false defaults of editEnabled,
			// saveEnabled and reloadEnabled.
			this.editButton.SetVisible(false);
			this.saveButton.SetVisible(false);
			this.reloadButton.SetVisible(false);
			this.firstImage = new StyleApplier(this);
			this.previousImage = new StyleApplier(this);
			this.nextImage = new StyleApplier(this);
			this.lastImage = new StyleApplier(this);
			this.addImage = new StyleApplier(this);
			this.deleteImage = new StyleApplier(this);
			this.editImage = new StyleApplier(this);
			this.applyImage = new StyleApplier(this);
			this.cancelImage = new StyleApplier(this);
			this.saveImage = new StyleApplier(this);
			this.reloadImage = new StyleApplier(this);
			this.moveFirstButton.Children().Add(this.firstImage);
			this.movePreviousButton.Children().Add(this.previousImage);
			this.moveNextButton.Children().Add(this.nextImage);
			this.moveLastButton.Children().Add(this.lastImage);
			this.addNewButton.Children().Add(this.addImage);
			this.deleteButton.Children().Add(this.deleteImage);
			this.editButton.Children().Add(this.editImage);
			this.applyButton.Children().Add(this.applyImage);
			this.cancelButton.Children().Add(this.cancelImage);
			this.saveButton.Children().Add(this.saveImage);
			this.reloadButton.Children().Add(this.reloadImage);
			// The previous and next buttons sit either side of centerPanel inside buttonPanel, and
			// the action groups follow, separated by spacers.
			this.buttonPanel.Children().Add(this.moveFirstButton);
			this.buttonPanel.Children().Add(this.movePreviousButton);
			this.centerPanel.Children().Add(this.positionLeftSpacer);
			this.centerPanel.Children().Add(this.positionBox);
			this.centerPanel.Children().Add(this.positionSpacer);
			this.centerPanel.Children().Add(this.countLabel);
			this.centerPanel.Children().Add(this.positionRightSpacer);
			this.buttonPanel.Children().Add(this.centerPanel);
			this.buttonPanel.Children().Add(this.moveNextButton);
			this.buttonPanel.Children().Add(this.moveLastButton);
			this.buttonPanel.Children().Add(this.navigationSpacer);
			this.buttonPanel.Children().Add(this.addNewButton);
			this.buttonPanel.Children().Add(this.deleteButton);
			this.buttonPanel.Children().Add(this.editButton);
			this.buttonPanel.Children().Add(this.editSpacer);
			this.buttonPanel.Children().Add(this.applyButton);
			this.buttonPanel.Children().Add(this.cancelButton);
			this.buttonPanel.Children().Add(this.saveSpacer);
			this.buttonPanel.Children().Add(this.saveButton);
			this.buttonPanel.Children().Add(this.reloadButton);
			this.dockPanel.AddDocked(this.buttonPanel, DockStyle.Left);
			this.dockPanel.AddDocked(this.fillPanel, DockStyle.Fill);
			this.Children().Add(this.dockPanel);
			// The same elements as the visual tree, flattened in the same left-to-right order.
			// Inserting an item in one place without the other would make the spacer widths and
			// edge styles wrong.
			this.items.Add(this.moveFirstButton);
			this.items.Add(this.movePreviousButton);
			this.items.Add(this.positionLeftSpacer);
			this.items.Add(this.positionBox);
			this.items.Add(this.positionSpacer);
			this.items.Add(this.countLabel);
			this.items.Add(this.positionRightSpacer);
			this.items.Add(this.moveNextButton);
			this.items.Add(this.moveLastButton);
			this.items.Add(this.navigationSpacer);
			this.items.Add(this.addNewButton);
			this.items.Add(this.deleteButton);
			this.items.Add(this.editButton);
			this.items.Add(this.editSpacer);
			this.items.Add(this.applyButton);
			this.items.Add(this.cancelButton);
			this.items.Add(this.saveSpacer);
			this.items.Add(this.saveButton);
			this.items.Add(this.reloadButton);
			// Every click handler forwards to the navigator's PerformButtonClick instead of acting
			// on the data directly.
			this.moveFirstButton.AddActivated(new EventHandler(this.OnMoveFirstClick));
			this.movePreviousButton.AddActivated(new EventHandler(this.OnMovePreviousClick));
			this.moveNextButton.AddActivated(new EventHandler(this.OnMoveNextClick));
			this.moveLastButton.AddActivated(new EventHandler(this.OnMoveLastClick));
			this.addNewButton.AddActivated(new EventHandler(this.OnAddNewClick));
			this.deleteButton.AddActivated(new EventHandler(this.OnDeleteClick));
			this.editButton.AddActivated(new EventHandler(this.OnEditClick));
			this.applyButton.AddActivated(new EventHandler(this.OnApplyClick));
			this.cancelButton.AddActivated(new EventHandler(this.OnCancelClick));
			this.saveButton.AddActivated(new EventHandler(this.OnSaveClick));
			this.reloadButton.AddActivated(new EventHandler(this.OnReloadClick));
			// Every text starts as an empty string, so GetButtonText never returns null.
			this.buttonTexts = new string[Enum.GetValues(typeof(InputNavigatorButton)).Length];
			for (int i = 0; i < this.buttonTexts.Length; i++)
			{
				this.buttonTexts[i] = string.Empty;
			}
			this.errorMessageFormat = InputPanelDefaults.InvalidPositionMessage;
			// The hosted TextBox is single-line and takes no Tab or Return keystrokes. Its
			// keyboard, focus, text and mouse events are routed to the handlers at the end of this
			// class.
			TextBox textBox = this.positionBox.GetTextBox();
			textBox.AcceptsTab = false;
			textBox.TabStop = false;
			textBox.AcceptsReturn = false;
			textBox.Multiline = false;
			textBox.TextChanged += new EventHandler(this.OnTextBoxTextChanged);
			textBox.GotFocus += new EventHandler(this.OnTextBoxGotFocus);
			textBox.LostFocus += new EventHandler(this.OnTextBoxLostFocus);
			textBox.KeyDown += new KeyEventHandler(this.OnTextBoxKeyDown);
			textBox.KeyUp += new KeyEventHandler(this.OnTextBoxKeyUp);
			textBox.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
			textBox.MouseDown += new MouseEventHandler(this.OnTextBoxMouseDown);
			textBox.MouseMove += new MouseEventHandler(this.OnTextBoxMouseMove);
			textBox.MouseUp += new MouseEventHandler(this.OnTextBoxMouseUp);
			// Tab navigation stops on the panel itself, while the inner TextBox has TabStop off.
			// OnGotFocus then moves focus on into the TextBox.
			this.SetTabStop(true);
		}
		Size IImageLayoutProvider.ImageSize()
		{
			return this.GetButtonSizeValue();
		}
		InputImageAlignment IImageLayoutProvider.ImageAlignment()
		{
			return this.GetImageAlignmentValue();
		}
		InputImageScaling IImageLayoutProvider.ImageScaling()
		{
			return this.GetImageScalingValue();
		}
		internal ArrayList GetItems()
		{
			return this.items;
		}
		internal InputNavigatorItems GetVisibleItems()
		{
			return this.visibleItems;
		}
		/// <summary>
		/// Does nothing when the flags are unchanged. Otherwise it re-applies visibility to the ten
		/// flagged items and calls ResetStyleCache, so spacer widths and edge styles are recomputed
		/// against the new neighbours.
		/// </summary>
		internal void SetVisibleItems(InputNavigatorItems value)
		{
			if (this.visibleItems != value)
			{
				this.visibleItems = value;
				// IsItemVisible needs every bit of the given flag to be set in visibleItems.
				this.moveFirstButton.SetVisible(this.IsItemVisible(InputNavigatorItems.MoveFirstButton));
				this.movePreviousButton.SetVisible(this.IsItemVisible(InputNavigatorItems.MovePreviousButton));
				this.positionBox.SetVisible(this.IsItemVisible(InputNavigatorItems.PositionInputBox));
				this.countLabel.SetVisible(this.IsItemVisible(InputNavigatorItems.CountLabel));
				this.moveNextButton.SetVisible(this.IsItemVisible(InputNavigatorItems.MoveNextButton));
				this.moveLastButton.SetVisible(this.IsItemVisible(InputNavigatorItems.MoveLastButton));
				this.addNewButton.SetVisible(this.IsItemVisible(InputNavigatorItems.AddNewButton));
				this.deleteButton.SetVisible(this.IsItemVisible(InputNavigatorItems.DeleteButton));
				this.applyButton.SetVisible(this.IsItemVisible(InputNavigatorItems.ApplyButton));
				this.cancelButton.SetVisible(this.IsItemVisible(InputNavigatorItems.CancelButton));
				this.ResetStyleCache();
			}
		}
		/// <summary>
		/// The navigator's own Enabled setting; UpdateButtonStates applies it to the panel, the
		/// position box and the buttons.
		/// </summary>
		internal bool GetEnabled()
		{
			return this.enabled;
		}
		/// <summary>
		/// Only stores the flag. It takes effect the next time UpdateButtonStates runs.
		/// </summary>
		internal void SetEnabledValue(bool value)
		{
			this.enabled = value;
		}
		internal bool GetEditEnabled()
		{
			return this.editEnabled;
		}
		/// <summary>
		/// Shows or hides the Edit button; whether it is enabled is decided separately in
		/// UpdateButtonStates. The style cache is reset because the neighbours of nearby items
		/// change.
		/// </summary>
		internal void SetEditEnabled(bool value)
		{
			if (this.editEnabled != value)
			{
				this.editEnabled = value;
				this.editButton.SetVisible(value);
				this.ResetStyleCache();
			}
		}
		internal bool GetSaveEnabled()
		{
			return this.saveEnabled;
		}
		internal void SetSaveEnabled(bool value)
		{
			if (this.saveEnabled != value)
			{
				this.saveEnabled = value;
				this.saveButton.SetVisible(value);
				this.ResetStyleCache();
			}
		}
		internal bool GetReloadEnabled()
		{
			return this.reloadEnabled;
		}
		internal void SetReloadEnabled(bool value)
		{
			if (this.reloadEnabled != value)
			{
				this.reloadEnabled = value;
				this.reloadButton.SetVisible(value);
				this.ResetStyleCache();
			}
		}
		internal Size GetButtonSizeValue()
		{
			return this.buttonSize;
		}
		/// <summary>
		/// Compares width and height separately, so an identical size does not reset the style
		/// cache.
		/// </summary>
		internal void SetButtonSizeValue(Size value)
		{
			if ((this.buttonSize.Width != value.Width) || (this.buttonSize.Height != value.Height))
			{
				this.buttonSize = value;
				this.ResetStyleCache();
			}
		}
		internal InputImageAlignment GetImageAlignmentValue()
		{
			return this.imageAlignment;
		}
		internal void SetImageAlignmentValue(InputImageAlignment value)
		{
			if (this.imageAlignment != value)
			{
				this.imageAlignment = value;
				this.ResetStyleCache();
			}
		}
		internal InputImageScaling GetImageScalingValue()
		{
			return this.imageScaling;
		}
		internal void SetImageScalingValue(InputImageScaling value)
		{
			if (this.imageScaling != value)
			{
				this.imageScaling = value;
				this.ResetStyleCache();
			}
		}
		/// <summary>
		/// -1 is returned when the width is automatic; otherwise the box's current width is returned.
		/// </summary>
		internal int GetPositionValue()
		{
			if (!this.positionBox.IsWidthAuto())
			{
				return this.positionBox.Width();
			}
			return -1;
		}
		/// <summary>
		/// Sets the position box's width; GetPositionValue reports -1 while that width is
		/// automatic.
		/// </summary>
		internal void SetPositionValue(int value)
		{
			this.positionBox.SetWidth(value);
		}
		internal Image GetFirstImage()
		{
			return this.firstImage.GetImage();
		}
		internal void SetFirstImage(Image value)
		{
			this.firstImage.SetImage(value);
		}
		internal Image GetPreviousImage()
		{
			return this.previousImage.GetImage();
		}
		internal void SetPreviousImage(Image value)
		{
			this.previousImage.SetImage(value);
		}
		internal Image GetNextImage()
		{
			return this.nextImage.GetImage();
		}
		internal void SetNextImage(Image value)
		{
			this.nextImage.SetImage(value);
		}
		internal Image GetLastImage()
		{
			return this.lastImage.GetImage();
		}
		internal void SetLastImage(Image value)
		{
			this.lastImage.SetImage(value);
		}
		internal Image GetAddImage()
		{
			return this.addImage.GetImage();
		}
		internal void SetAddImage(Image value)
		{
			this.addImage.SetImage(value);
		}
		internal Image GetDeleteImage()
		{
			return this.deleteImage.GetImage();
		}
		internal void SetDeleteImage(Image value)
		{
			this.deleteImage.SetImage(value);
		}
		internal Image GetEditImage()
		{
			return this.editImage.GetImage();
		}
		internal void SetEditImage(Image value)
		{
			this.editImage.SetImage(value);
		}
		internal Image GetApplyImage()
		{
			return this.applyImage.GetImage();
		}
		internal void SetApplyImage(Image value)
		{
			this.applyImage.SetImage(value);
		}
		internal Image GetCancelImage()
		{
			return this.cancelImage.GetImage();
		}
		internal void SetCancelImage(Image value)
		{
			this.cancelImage.SetImage(value);
		}
		internal Image GetSaveImage()
		{
			return this.saveImage.GetImage();
		}
		internal void SetSaveImage(Image value)
		{
			this.saveImage.SetImage(value);
		}
		internal Image GetReloadImage()
		{
			return this.reloadImage.GetImage();
		}
		internal void SetReloadImage(Image value)
		{
			this.reloadImage.SetImage(value);
		}
		/// <summary>
		/// Reads InitialDelay from the next button only; SetNextStep writes the same InitialDelay
		/// to both the previous and next buttons.
		/// </summary>
		internal int GetNextStep()
		{
			return this.moveNextButton.InitialDelay();
		}
		internal void SetNextStep(int value)
		{
			this.movePreviousButton.InitialDelay(value);
			this.moveNextButton.InitialDelay(value);
		}
		/// <summary>
		/// Reads Interval from the next button only; SetPreviousStep writes the same Interval to
		/// both repeat buttons.
		/// </summary>
		internal int GetPreviousStep()
		{
			return this.moveNextButton.Interval();
		}
		internal void SetPreviousStep(int value)
		{
			this.movePreviousButton.Interval(value);
			this.moveNextButton.Interval(value);
		}
		internal HorizontalAlignment GetTextAlignment()
		{
			return this.textAlignment;
		}
		internal void SetTextAlignment(HorizontalAlignment value)
		{
			if (this.textAlignment != value)
			{
				this.textAlignment = value;
				this.ResetStyleCache();
			}
		}
		internal string GetErrorMessageFormat()
		{
			return this.errorMessageFormat;
		}
		internal void SetErrorMessageFormat(string value)
		{
			this.errorMessageFormat = value;
		}
		internal TextBox GetTextBox()
		{
			return this.positionBox.GetTextBox();
		}
		/// <summary>
		/// Returns -1 while the dock panel's width is automatic. The height getter follows the same
		/// rule.
		/// </summary>
		internal override int GetElementWidth()
		{
			if (!this.dockPanel.IsWidthAuto())
			{
				return this.dockPanel.Width();
			}
			return -1;
		}
		internal override void SetElementWidth(int value)
		{
			this.dockPanel.SetWidth(value);
		}
		internal override int GetElementHeight()
		{
			if (!this.dockPanel.IsHeightAuto())
			{
				return this.dockPanel.Height();
			}
			return -1;
		}
		internal override void SetElementHeight(int value)
		{
			this.dockPanel.SetHeight(value);
		}
		internal override Element2 GetElement()
		{
			return this.positionBox;
		}
		/// <summary>
		/// Order of work: the navigator's own style (the component Style read over the theme's
		/// Navigator style), then the panels, then each item's edge-dependent style, then the
		/// images, then the text styles. It ends by refreshing enablement and the count label, so
		/// every style pass also resyncs those with the current data.
		/// </summary>
		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = this.GetComponent().Style;
			this.SetStyle(style.ReadStyleFrom(theme.GetNavigatorStyle(NavigatorStyles.Navigator)));
			this.ApplyDefaultMargin();
			this.dockPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			this.buttonPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			this.centerPanel.SetStyle(theme.GetNavigatorStyle(NavigatorStyles.CenterPanel));
			for (int i = 0; i < this.items.Count; i++)
			{
				IStyleApplier applier = this.items[i] as IStyleApplier;
				if (applier != null)
				{
					applier.Apply(theme);
				}
			}
			this.firstImage.Apply(theme);
			this.previousImage.Apply(theme);
			this.nextImage.Apply(theme);
			this.lastImage.Apply(theme);
			this.addImage.Apply(theme);
			this.deleteImage.Apply(theme);
			this.editImage.Apply(theme);
			this.applyImage.Apply(theme);
			this.cancelImage.Apply(theme);
			this.saveImage.Apply(theme);
			this.reloadImage.Apply(theme);
			// A clone is aligned for the position box because the original style is still needed
			// afterwards to build the count label's style.
			InputStyle textStyle = style.Clone();
			textStyle.VerticalAlignment(InputContentAlignment.Near);
			// Left maps to Near, Center to Center and Right to Far. Any other value leaves the
			// clone's horizontal alignment as it was.
			switch (this.textAlignment)
			{
				case HorizontalAlignment.Left:
					textStyle.HorizontalAlignment(InputContentAlignment.Near);
					break;
				case HorizontalAlignment.Center:
					textStyle.HorizontalAlignment(InputContentAlignment.Center);
					break;
				case HorizontalAlignment.Right:
					textStyle.HorizontalAlignment(InputContentAlignment.Far);
					break;
			}
			this.positionBox.SetStyle(textStyle.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TextBoxElement)));
			this.countLabel.SetStyle(style.CreateElement(theme, this, true));
			this.UpdateButtonStates();
			this.UpdateCountLabel();
		}
		/// <summary>
		/// Runs UpdateLayout only when the Hovered bit of the incoming state differs from
		/// IsHovered(). The null check skips calls made before CreateChildElements has created the
		/// position box.
		/// </summary>
		protected override void OnStateChanged(Element2.ElementState state)
		{
			if ((this.positionBox != null) && (this.IsHovered() ^ ((state & Element2.ElementState.Hovered) == Element2.ElementState.Hovered)))
			{
				this.UpdateLayout();
			}
		}
		/// <summary>
		/// Swaps the position box's background image and fill between the theme's TextBoxElement
		/// style and that style's TopStyle while the panel is hovered or focused. It changes the
		/// box's existing style object in place and then requests a redraw. Nothing happens when
		/// there is no input panel yet or the box has no style.
		/// </summary>
		internal override void UpdateLayout()
		{
			TextStyle style = this.positionBox.Style();
			C1InputPanel c1InputPanel = this.GetComponent().InputPanel;
			if ((c1InputPanel != null) && (style != null))
			{
				VisualStyleTheme theme = c1InputPanel.XInputPanel.Style();
				TextStyle textBoxStyle = theme.GetCoreStyle(CoreStyles.TextBoxElement);
				if (this.IsHovered() || this.IsFocused())
				{
					style.Image(textBoxStyle.TopStyle().Image());
					style.FillBrush(textBoxStyle.TopStyle().FillBrush());
				}
				else
				{
					style.Image(textBoxStyle.Image());
					style.FillBrush(textBoxStyle.FillBrush());
				}
				this.RequestRedraw();
			}
		}
		/// <summary>
		/// Validation only applies while editing, and fails only for out-of-range or unparsable
		/// text. In that case Cancel is set and ValidatePosition has already shown the error text.
		/// </summary>
		public override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if (this.IsEditing())
			{
				if (!this.ValidatePosition())
				{
					e.Cancel = true;
				}
			}
		}
		/// <summary>
		/// Commits without validating first; CommitPosition itself ignores text that does not parse
		/// or falls outside the record range.
		/// </summary>
		public override void OnLeave(EventArgs e)
		{
			if (this.IsEditing())
			{
				this.CommitPosition();
			}
		}
		/// <summary>
		/// Makes Return and Escape count as input keys while editing, so they reach
		/// OnTextBoxKeyDown for commit and reset.
		/// </summary>
		public override bool IsInputKey(Keys keyData)
		{
			if (this.IsEditing() && ((keyData == Keys.Return) || (keyData == Keys.Escape)))
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}
		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus given to the panel is passed on to the hosted TextBox.
			this.positionBox.GetTextBox().Focus();
		}
		public override void OnActivated(EventArgs e)
		{
			this.SetHovered(true);
		}
		/// <summary>
		/// A negative delta moves forward and a positive delta moves back, but only when the
		/// matching button is enabled. Holding exactly Ctrl, with no other modifier, makes the step
		/// 10 instead of 1. Returns true only when a move was attempted.
		/// </summary>
		internal override bool ProcessMouseWheel(MouseEventArgs e)
		{
			if ((e.Delta < 0) && this.moveNextButton.IsEnabled())
			{
				this.MoveToNext((Control.ModifierKeys == Keys.Control));
				return true;
			}
			if ((e.Delta > 0) && this.movePreviousButton.IsEnabled())
			{
				this.MoveToPrevious((Control.ModifierKeys == Keys.Control));
				return true;
			}
			return false;
		}
		private InputDataNavigator GetNavigator()
		{
			return (InputDataNavigator)this.GetComponent();
		}
		private bool IsItemVisible(InputNavigatorItems item)
		{
			return ((this.visibleItems & item) == item);
		}
		/// <summary>
		/// Walks outward from index past hidden items. A side counts as an edge when it has a
		/// visible neighbour that is not a spacer. The position box and count label count as
		/// neighbours, so buttons placed next to them would join their run.
		/// </summary>
		internal void GetButtonEdges(int index, out bool hasLeft, out bool hasRight)
		{
			int previous = index - 1;
			int next = index + 1;
			while (previous >= 0 && !((Element2)this.items[previous]).IsVisible())
			{
				previous--;
			}
			while (next < this.items.Count && !((Element2)this.items[next]).IsVisible())
			{
				next++;
			}
			hasLeft = previous >= 0 && !(this.items[previous] is NavigatorSpacer);
			hasRight = next < this.items.Count && !(this.items[next] is NavigatorSpacer);
		}
		internal string GetButtonText(InputNavigatorButton button)
		{
			return this.buttonTexts[(int)button];
		}
		internal void SetButtonText(InputNavigatorButton button, string text)
		{
			// A null text is stored as an empty string, keeping the array free of nulls.
			this.buttonTexts[(int)button] = ((text != null) ? text : string.Empty);
		}
		/// <summary>
		/// Save, Reload and any value not listed report true whatever the state of their buttons.
		/// </summary>
		internal bool IsButtonEnabled(InputNavigatorButton button)
		{
			switch (button)
			{
				case InputNavigatorButton.MovePrevious:
					return this.movePreviousButton.IsEnabled();
				case InputNavigatorButton.MoveNext:
					return this.moveNextButton.IsEnabled();
				case InputNavigatorButton.MoveFirst:
					return this.moveFirstButton.IsEnabled();
				case InputNavigatorButton.MoveLast:
					return this.moveLastButton.IsEnabled();
				case InputNavigatorButton.AddNew:
					return this.addNewButton.IsEnabled();
				case InputNavigatorButton.Delete:
					return this.deleteButton.IsEnabled();
				case InputNavigatorButton.Edit:
					return this.editButton.IsEnabled();
				case InputNavigatorButton.Apply:
					return this.applyButton.IsEnabled();
				case InputNavigatorButton.Cancel:
					return this.cancelButton.IsEnabled();
				default:
					break;
			}
			return true;
		}
		internal void UpdateButtonStates()
		{
			// At design time only the Enabled setting is applied; the data-driven states are left
			// alone.
			if (this.IsDesignMode())
			{
				this.SetEnabled(this.GetEnabled());
				return;
			}
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if (currencyManager == null)
			{
				// Without a currency manager the panel and the TextBox are disabled, and the
				// individual buttons keep their previous states.
				this.SetEnabled(false);
				this.SetControlEnabled((Control)this.positionBox.GetTextBox(), false);
				return;
			}
			// Example: Count 5 at Position 0 disables first and previous and enables next and
			// last. Count 1 disables all four, and Count 0 (hasRecord false) does too.
			bool hasRecord = ((currencyManager.Count > 0) && (currencyManager.Position >= 0));
			bool atFirst = hasRecord && (currencyManager.Position == 0);
			bool atLast = hasRecord && (currencyManager.Position == (currencyManager.Count - 1));
			bool readOnly = this.GetComponent().IsReadOnly;
			this.SetEnabled(this.GetEnabled());
			// The panel can take focus only when there is a record to show and the position box is
			// visible.
			this.SetFocusable(hasRecord && this.positionBox.IsVisible());
			this.positionBox.SetEnabled(hasRecord);
			this.SetControlEnabled((Control)this.positionBox.GetTextBox(), (this.GetEnabled() && hasRecord));
			this.moveFirstButton.SetEnabled((atFirst) ? false : hasRecord);
			this.movePreviousButton.SetEnabled((atFirst) ? false : hasRecord);
			this.moveNextButton.SetEnabled((atLast) ? false : hasRecord);
			this.moveLastButton.SetEnabled((atLast) ? false : hasRecord);
			IBindingList bindingList = currencyManager.List as IBindingList;
			if (bindingList != null)
			{
				// Add needs only AllowNew and a writable component, so it stays enabled on an
				// empty list. Delete, edit, apply and cancel also need a current record.
				this.addNewButton.SetEnabled((bindingList.AllowNew && !readOnly));
				this.deleteButton.SetEnabled((hasRecord && bindingList.AllowRemove && !readOnly));
				bool canEdit = hasRecord && bindingList.AllowEdit && !readOnly;
				this.editButton.SetEnabled(canEdit);
				this.applyButton.SetEnabled(canEdit);
				this.cancelButton.SetEnabled(canEdit);
			}
			else
			{
				this.addNewButton.SetEnabled(false);
				this.deleteButton.SetEnabled(false);
				this.editButton.SetEnabled(false);
				this.applyButton.SetEnabled(false);
				this.cancelButton.SetEnabled(false);
			}
			// Save and Reload follow only the navigator's Enabled setting, never the data.
			this.saveButton.SetEnabled(this.GetEnabled());
			this.reloadButton.SetEnabled(this.GetEnabled());
		}
		/// <summary>
		/// Shows the 1-based position. A Position of -1 and a missing manager both display "0".
		/// SetModified(false) comes after SetText so the TextChanged this causes does not leave the
		/// box marked as modified.
		/// </summary>
		internal void UpdatePosition()
		{
			this.ClearError();
			if (this.IsDesignMode())
			{
				this.positionBox.SetText(string.Empty);
			}
			else
			{
				CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
				if (currencyManager != null)
				{
					int position = (currencyManager.Position + 1);
					this.positionBox.SetText(position.ToString());
				}
				else
				{
					this.positionBox.SetText("0");
				}
			}
			this.SetModified(false);
		}
		/// <summary>
		/// At design time the raw format string is shown. Otherwise the count fills {0}: a format
		/// of "of {0}" with 12 records gives "of 12", and with no manager the count is 0.
		/// </summary>
		internal void UpdateCountLabel()
		{
			if (this.IsDesignMode())
			{
				this.countLabel.Text = this.GetNavigator().CountLabelFormat;
				return;
			}
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			this.countLabel.Text = string.Format(this.GetNavigator().CountLabelFormat, (currencyManager != null) ? currencyManager.Count : 0);
		}
		/// <summary>
		/// Raises the navigator's Error event with the button and the exception, and throws the
		/// exception again unless a handler set Handled.
		/// </summary>
		private void HandleError(InputNavigatorButton button, Exception exception)
		{
			InputNavigatorErrorEventArgs e = new InputNavigatorErrorEventArgs(button, exception);
			this.GetNavigator().RaiseError(e);
			if (!e.Handled)
			{
				throw exception;
			}
		}
		/// <summary>
		/// Does nothing without a manager or when the list is empty. Every move method in this
		/// group shares that rule.
		/// </summary>
		internal void MoveToFirst()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if ((currencyManager != null) && (currencyManager.Count > 0))
			{
				try
				{
					currencyManager.Position = 0;
				}
				catch (Exception ex)
				{
					this.HandleError(InputNavigatorButton.MoveFirst, ex);
				}
			}
		}
		internal void MoveToPrevious(bool largeStep)
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if ((currencyManager != null) && (currencyManager.Count > 0))
			{
				// Steps back 1 or 10 and clamps at 0. Example: Position 4 with a large step gives
				// -6, which becomes 0.
				int num = currencyManager.Position - (largeStep ? 10 : 1);
				if (num < 0)
				{
					num = 0;
				}
				try
				{
					currencyManager.Position = num;
				}
				catch (Exception ex)
				{
					this.HandleError(InputNavigatorButton.MovePrevious, ex);
				}
			}
		}
		internal void MoveToNext(bool largeStep)
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if ((currencyManager != null) && (currencyManager.Count > 0))
			{
				// Steps forward and clamps at the last index. Example: Count 20 at Position 15
				// with a large step gives 25, which becomes 19.
				int num = currencyManager.Position + (largeStep ? 10 : 1);
				if (num >= currencyManager.Count)
				{
					num = currencyManager.Count - 1;
				}
				try
				{
					currencyManager.Position = num;
				}
				catch (Exception ex)
				{
					this.HandleError(InputNavigatorButton.MoveNext, ex);
				}
			}
		}
		internal void MoveToLast()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if ((currencyManager != null) && (currencyManager.Count > 0))
			{
				try
				{
					currencyManager.Position = currencyManager.Count - 1;
				}
				catch (Exception ex)
				{
					this.HandleError(InputNavigatorButton.MoveLast, ex);
				}
			}
		}
		/// <summary>
		/// Needs an IBindingList that allows new items. Unlike the move methods it runs even when
		/// the list is empty.
		/// </summary>
		internal void AddNewRecord()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if (currencyManager != null)
			{
				IBindingList list = currencyManager.List as IBindingList;
				if ((list != null) && list.AllowNew)
				{
					try
					{
						currencyManager.AddNew();
					}
					catch (Exception ex)
					{
						this.HandleError(InputNavigatorButton.AddNew, ex);
					}
				}
			}
		}
		/// <summary>
		/// Removes the current record only if it is in range and no ConfirmDelete handler sets
		/// Cancel.
		/// </summary>
		internal void DeleteRecord()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if ((currencyManager != null) && (currencyManager.Count > 0))
			{
				IBindingList list = currencyManager.List as IBindingList;
				if ((list != null) && list.AllowRemove)
				{
					int position = currencyManager.Position;
					if ((position >= 0) && (position < currencyManager.Count))
					{
						CancelEventArgs e = new CancelEventArgs();
						this.GetNavigator().RaiseConfirmDelete(e);
						if (!e.Cancel)
						{
							try
							{
								currencyManager.RemoveAt(position);
							}
							catch (Exception ex)
							{
								this.HandleError(InputNavigatorButton.Delete, ex);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Changes no data; it raises the navigator's Editing event with the current position so
		/// handlers can act on that record.
		/// </summary>
		internal void EditRecord()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if ((currencyManager != null) && (currencyManager.Count > 0))
			{
				IBindingList list = currencyManager.List as IBindingList;
				if ((list != null) && list.AllowEdit)
				{
					int position = currencyManager.Position;
					if ((position >= 0) && (position < currencyManager.Count))
					{
						try
						{
							this.GetNavigator().RaiseEditing(position);
						}
						catch (Exception ex)
						{
							this.HandleError(InputNavigatorButton.Edit, ex);
						}
					}
				}
			}
		}
		/// <summary>
		/// Ends the current edit through the manager. CancelRecord is its mirror and calls
		/// CancelCurrentEdit. Both need an IBindingList that allows editing.
		/// </summary>
		internal void ApplyRecord()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if (currencyManager != null)
			{
				IBindingList list = currencyManager.List as IBindingList;
				if ((list != null) && list.AllowEdit)
				{
					try
					{
						currencyManager.EndCurrentEdit();
					}
					catch (Exception ex)
					{
						this.HandleError(InputNavigatorButton.Apply, ex);
					}
				}
			}
		}
		internal void CancelRecord()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			if (currencyManager != null)
			{
				IBindingList list = currencyManager.List as IBindingList;
				if ((list != null) && list.AllowEdit)
				{
					try
					{
						currencyManager.CancelCurrentEdit();
					}
					catch (Exception ex)
					{
						this.HandleError(InputNavigatorButton.Cancel, ex);
					}
				}
			}
		}
		internal void SaveRecords()
		{
			// The pending edit is ended first so the SaveData handlers see it, and a failure there
			// goes through HandleError before the save is raised.
			this.ApplyRecord();
			try
			{
				this.GetNavigator().RaiseSaveData();
			}
			catch (Exception ex)
			{
				this.HandleError(InputNavigatorButton.Save, ex);
			}
			if (this.positionBox.IsEnabledInTree())
			{
				this.SetFocus(false);
			}
		}
		internal void ReloadRecords()
		{
			// The pending edit is cancelled first so it is discarded before the ReloadData
			// handlers run.
			this.CancelRecord();
			try
			{
				this.GetNavigator().RaiseReloadData();
			}
			catch (Exception ex)
			{
				this.HandleError(InputNavigatorButton.Reload, ex);
			}
			if (this.positionBox.IsEnabledInTree())
			{
				this.SetFocus(false);
			}
		}
		/// <summary>
		/// Resets the error text only when one is showing, so repeated calls do nothing.
		/// </summary>
		private void ClearError()
		{
			if (this.IsErrorShown())
			{
				this.SetErrorText(string.Empty);
				this.SetErrorShown(false);
			}
		}
		/// <summary>True while the position box's text is out of range and the error text says so.</summary>
		private bool IsErrorShown()
		{
			return this.errorShown;
		}
		private void SetErrorShown(bool value)
		{
			this.errorShown = value;
		}
		/// <summary>
		/// Passes when there is no manager, when the list is empty, or when the text parses to an
		/// integer from 1 to Count. Example with Count 5: "3" passes, while "0", "6" and "abc" fail
		/// and show the message with the raw text as {0} in the current culture.
		/// </summary>
		private bool ValidatePosition()
		{
			this.ClearError();
			bool flag = true;
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			int num;
			if ((currencyManager != null) && (currencyManager.Count > 0) && ((!int.TryParse(this.positionBox.GetText(), out num) || (num <= 0)) || (num > currencyManager.Count)))
			{
				this.SetErrorText(string.Format(CultureInfo.CurrentCulture, this.errorMessageFormat, new object[]
                {
                    this.positionBox.GetText()
                }));
				this.SetErrorShown(true);
				flag = false;
			}
			return flag;
		}
		private void CommitPosition()
		{
			CurrencyManager currencyManager = this.GetNavigator().CurrencyManager;
			int num;
			if ((currencyManager != null) && int.TryParse(this.positionBox.GetText(), out num))
			{
				// Converts the typed 1-based number to a 0-based index. Unparsable or out-of-range
				// text is ignored without any message.
				num--;
				if ((num >= 0) && (num < currencyManager.Count))
				{
					// Decides which button an error is charged to: MovePrevious when the target is
					// before the current record, otherwise MoveNext. Example: typing "3" at
					// Position 4 gives index 2, which is less than 4, so MovePrevious.
					bool flag = num < currencyManager.Position;
					try
					{
						// The position is set through the navigator rather than the manager, and
						// ChangeCommitted is raised only when that assignment does not throw.
						this.GetNavigator().Position = num;
						this.GetComponent().RaiseChangeCommitted();
					}
					catch (Exception ex)
					{
						this.HandleError(flag ? InputNavigatorButton.MovePrevious : InputNavigatorButton.MoveNext, ex);
					}
					// The text is selected again even after an error handled by HandleError.
					this.GetTextBox().SelectAll();
				}
			}
		}
		private void ResetPosition()
		{
			// UpdatePosition puts back the current record's number and clears the error and
			// modified state before ChangeCanceled is raised.
			this.UpdatePosition();
			this.GetComponent().RaiseChangeCanceled();
			this.GetTextBox().SelectAll();
		}
		/// <summary>
		/// Each click handler here only forwards its button to the navigator's PerformButtonClick.
		/// </summary>
		private void OnMoveFirstClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.MoveFirst);
		}
		private void OnMovePreviousClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.MovePrevious);
		}
		private void OnMoveNextClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.MoveNext);
		}
		private void OnMoveLastClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.MoveLast);
		}
		private void OnAddNewClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.AddNew);
		}
		private void OnDeleteClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.Delete);
		}
		private void OnEditClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.Edit);
		}
		private void OnApplyClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.Apply);
		}
		private void OnCancelClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.Cancel);
		}
		private void OnSaveClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.Save);
		}
		private void OnReloadClick(object sender, EventArgs e)
		{
			this.GetNavigator().PerformButtonClick(InputNavigatorButton.Reload);
		}
		private void OnTextBoxTextChanged(object sender, EventArgs e)
		{
			// Every text change marks the element modified, including changes made by SetText, and
			// is reported to the component.
			this.SetModified(true);
			this.GetComponent().RaiseTextChanged();
		}
		private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// Handlers of the component's KeyDown run first. If one of them sets Handled, none of
			// the handling below happens.
			this.GetComponent().RaiseKeyDown(e);
			if (!e.Handled)
			{
				// Enter commits only if the text validates, and Escape restores the current
				// position; both are always marked handled, even when IsEditing() is false.
				if (e.KeyData == Keys.Return)
				{
					if (this.IsEditing())
					{
						if (this.ValidatePosition())
						{
							this.CommitPosition();
						}
					}
					e.Handled = true;
					return;
				}
				if (e.KeyData == Keys.Escape)
				{
					if (this.IsEditing())
					{
						this.ResetPosition();
					}
					e.Handled = true;
					return;
				}
				// KeyData is compared exactly, so a navigation key held with a modifier such as
				// Ctrl+Home falls through to the final return. Up and PageUp move back 1 and 10,
				// Down and PageDown move forward 1 and 10, and Home and End go to the ends, each
				// only while the matching button is enabled.
				if (e.KeyData == Keys.Up)
				{
					if (this.movePreviousButton.IsEnabled())
					{
						this.MoveToPrevious(false);
					}
				}
				else if (e.KeyData == Keys.Prior)
				{
					if (this.movePreviousButton.IsEnabled())
					{
						this.MoveToPrevious(true);
					}
				}
				else if (e.KeyData == Keys.Down)
				{
					if (this.moveNextButton.IsEnabled())
					{
						this.MoveToNext(false);
					}
				}
				else if (e.KeyData == Keys.Next)
				{
					if (this.moveNextButton.IsEnabled())
					{
						this.MoveToNext(true);
					}
				}
				else if (e.KeyData == Keys.Home)
				{
					if (this.moveFirstButton.IsEnabled())
					{
						this.MoveToFirst();
					}
				}
				else
				{
					// Keys other than the navigation keys return here, so they are neither handled
					// nor followed by the positionBox.FocusAndSelectAll() call.
					if (!(e.KeyData == Keys.End))
					{
						return;
					}
					if (this.moveLastButton.IsEnabled())
					{
						this.MoveToLast();
					}
				}
				// Reached for every navigation key, even when the button was disabled and nothing
				// moved, so the key is still consumed and the text reselected.
				this.positionBox.FocusAndSelectAll();
				e.Handled = true;
			}
		}
		private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			this.GetComponent().RaiseKeyPress(e);
		}
		private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
		{
			this.GetComponent().RaiseKeyUp(e);
		}
		private void OnTextBoxGotFocus(object sender, EventArgs e)
		{
			// Only the first GotFocus while unfocused updates the focused look and raises the
			// component's GotFocus event.
			if (!this.IsDisposing() && !this.IsDesignMode())
			{
				if (!this.IsFocused())
				{
					this.SetFocused(true);
					this.UpdateLayout();
					this.GetComponent().RaiseGotFocus();
				}
				// Keyboard focus selects the whole text at once. When a mouse press caused the
				// focus, SelectAll is left to the mouse-up handler so the click's own caret
				// placement happens first.
				if (!InputUtil.IsMouseDownInControl(this.positionBox.GetTextBox()))
				{
					this.positionBox.GetTextBox().SelectAll();
					return;
				}
				this.SetSelectAllOnMouseUp(true);
			}
		}
		private void OnTextBoxLostFocus(object sender, EventArgs e)
		{
			// The selection collapses to the start before the focused state and look are cleared
			// and LostFocus is raised.
			this.GetTextBox().Select(0, 0);
			if (this.IsFocused())
			{
				this.SetFocused(false);
				this.UpdateLayout();
				this.GetComponent().RaiseLostFocus();
			}
		}
		private void OnTextBoxMouseDown(object sender, MouseEventArgs e)
		{
			// Mouse events are forwarded to the element with the TextBox as their source.
			this.ForwardMouseDown(e, this.GetTextBox());
		}
		private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
		{
			this.ForwardMouseMove(e, this.GetTextBox());
		}
		private void OnTextBoxMouseUp(object sender, MouseEventArgs e)
		{
			this.ForwardMouseUp(e, this.GetTextBox());
			// Selects all only for a left-button release that follows a focusing click; the flag
			// is cleared after any release.
			if ((e.Button == MouseButtons.Left) && this.IsSelectAllOnMouseUp())
			{
				this.positionBox.GetTextBox().SelectAll();
			}
			this.SetSelectAllOnMouseUp(false);
		}
	}
}
