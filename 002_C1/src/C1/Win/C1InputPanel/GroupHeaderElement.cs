/*
 * Builds and drives the header row of an input group: a border stack holds a header-area stack,
 * and that stack holds a collapse-glyph cell, an image cell and the caption text. Property setters
 * store header settings and mostly call PerformLayout. ApplyStyle reads the stored values back
 * when a theme is applied: it resolves the shown image, picks menu or group styling, applies back
 * color, alignment and a bold default font, and selects the collapse glyph. A release inside the
 * collapse button, or a double click, toggles Collapsed, which refreshes the owning panel's layout
 * and raises CollapsedChanged. A mnemonic hit moves selection to the first later sibling that
 * accepts it.
 */
using System;
using System.Drawing.Design;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class GroupHeaderElement : InputElement, IImageLayoutProvider
	{
		private HorizontalStack _borderDecorator;
		private HorizontalStack _headerAreaDecorator;
		private HorizontalStack _collapseDecorator;
		private Brushes.Framework.ImageItem _collapseImage;
		private HorizontalStack _imageDecorator;
		private StyleApplier _headerImage;
		private HorizontalStack _textDecorator;
		private TextRun _captionText;
		private System.Drawing.Color _backColor = System.Drawing.Color.Empty;
		/// <summary>
		/// Set on mouse press and reset to Point.Empty after each release, so OnMouseUp2 can check
		/// that the press also began on the collapse button.
		/// </summary>
		private System.Drawing.Point _mouseDownLocation;
		private System.Windows.Forms.HorizontalAlignment _textAlign = System.Windows.Forms.HorizontalAlignment.Left;
		private System.Drawing.Image _image;
		private bool _collapsible;
		private bool _collapsed;
		private System.Drawing.Text.HotkeyPrefix _hotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
		/// <summary>
		/// InputUtil.NotSetSize until ImageSize is assigned; the value reaches layout through
		/// IImageLayoutProvider.ImageSize.
		/// </summary>
		private System.Drawing.Size _imageSize = InputUtil.NotSetSize;
		private InputImageAlignment _imageAlignment = InputImageAlignment.MiddleCenter;
		private InputImageScaling _imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// ImageIndex and ImageKey exclude each other: a non-negative index clears the key, and a
		/// non-empty key resets the index to -1.
		/// </summary>
		private int _imageIndex = -1;
		private string _imageKey = string.Empty;

		internal GroupHeaderElement(InputGroupHeader owner) : base (owner)
		{
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			SetFocusable(false);
			_borderDecorator = new HorizontalStack();
			_headerAreaDecorator = new HorizontalStack();
			_collapseDecorator = new HorizontalStack();
			_collapseImage = new Brushes.Framework.ImageItem();
			_imageDecorator = new HorizontalStack();
			_headerImage = new StyleApplier(this);
			_textDecorator = new HorizontalStack();
			_captionText = new TextRun();
			_captionText.Text = string.Empty;
			// Default child order is collapse glyph, image, text; HorizontalAlign rebuilds the
			// header area in this order for every alignment except Right.
			_collapseDecorator.Children().Add(_collapseImage);
			_imageDecorator.Children().Add(_headerImage);
			_textDecorator.Children().Add(_captionText);
			_headerAreaDecorator.Children().Add(_collapseDecorator);
			_headerAreaDecorator.Children().Add(_imageDecorator);
			_headerAreaDecorator.Children().Add(_textDecorator);
			_borderDecorator.Children().Add(_headerAreaDecorator);
			Children().Add(_borderDecorator);
			_backColor = System.Drawing.Color.Empty;
			// The collapse and image cells stay hidden until Collapsible is turned on or a
			// non-null CellImage is set.
			_collapseDecorator.SetVisible(false);
			_imageDecorator.SetVisible(false);
		}

		#region IImageLayoutProvider members
		/// <summary>
		/// The explicit interface members return the *2 getters, because ImageSize, ImageAlignment
		/// and ImageScaling only have setters.
		/// </summary>
		System.Drawing.Size IImageLayoutProvider.ImageSize()
		{
			return ImageSize2;
		}

		InputImageAlignment IImageLayoutProvider.ImageAlignment()
		{
			return ImageAlignment2;
		}

		InputImageScaling IImageLayoutProvider.ImageScaling()
		{
			return ImageScaling2;
		}
		#endregion

		internal string Caption
		{
			get { return _captionText.Text;}
			set { _captionText.Text = value;}
		}

		internal System.Drawing.Text.HotkeyPrefix HotkeyPrefixMode
		{
			get { return _hotkeyPrefix; }
			set
			{
				if (_hotkeyPrefix == value)
				{
					return;
				}
				_hotkeyPrefix = value;
				PerformLayout();
			}
		}

		internal System.Windows.Forms.HorizontalAlignment HorizontalAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign == value)
				{
					return;
				}
				_textAlign = value;
				// The children are removed and re-added because only their order changes. With
				// Right, the collapse glyph moves to the end of the row.
				_headerAreaDecorator.Children().Clear();
				if (value == System.Windows.Forms.HorizontalAlignment.Right)
				{
					_headerAreaDecorator.Children().Add(_imageDecorator);
					_headerAreaDecorator.Children().Add(_textDecorator);
					_headerAreaDecorator.Children().Add(_collapseDecorator);
				}
				else
				{
					_headerAreaDecorator.Children().Add(_collapseDecorator);
					_headerAreaDecorator.Children().Add(_imageDecorator);
					_headerAreaDecorator.Children().Add(_textDecorator);
				}
				PerformLayout();
			}
		}

		internal System.Drawing.Image CellImage
		{
			// CellImage is the image actually shown; ApplyStyle assigns it from Image, ImageIndex
			// and ImageKey, and its null state drives the image cell's visibility.
			get { return _headerImage.GetImage(); }
			set
			{
				_headerImage.SetImage(value);
				_imageDecorator.SetVisible(value != null);
			}
		}

		internal System.Drawing.Image Image
		{
			get { return _image; }
			set
			{
				// Compared by reference, so assigning the same Image instance again does not
				// trigger a layout.
				if (!System.Object.ReferenceEquals(_image, value))
				{
					_image = value;
					PerformLayout();
				}
			}
		}

		internal int ImageIndex
		{
			get { return _imageIndex; }
			set 
			{ 
				if (value != _imageIndex)
				{
					if (value >= 0)
					{
						_imageKey = string.Empty;
					}
					_imageIndex = value;
					PerformLayout();
				}
			}
		}

		internal string ImageKey
		{
			get { return _imageKey; }
			set 
			{
				if (value != _imageKey)
				{
					// A null value would throw on Length here, because the comparison above only
					// skips values equal to the current key.
					if (value.Length > 0)
					{
						_imageIndex = -1;
					}
					_imageKey = value;
					PerformLayout();
				}
			}
		}

		internal System.Drawing.Size ImageSize2
		{
			get { return _imageSize;}
		}

		internal System.Drawing.Size ImageSize
		{
			set 
			{
				// Width and height are compared separately; a change in either one triggers a
				// layout.
				if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
				{
					_imageSize = value;
					PerformLayout();
				}
			}
		}

		internal InputImageAlignment ImageAlignment2
		{
			get { return _imageAlignment; }
		}

		internal InputImageAlignment ImageAlignment
		{
			set
			{
				if (_imageAlignment != value)
				{
					_imageAlignment = value;
					PerformLayout();
				}
			}
		}

		internal InputImageScaling ImageScaling2
		{
			get { return _imageScaling; }
		}

		internal InputImageScaling ImageScaling
		{
			set
			{
				if (_imageScaling != value)
				{
					_imageScaling = value;
					PerformLayout();
				}
			}
		}

		internal System.Drawing.Color BackColor
		{
			get { return _backColor; }
			set
			{
				// Color.Empty means the fill color comes from the theme; any other color overrides
				// it in ApplyStyle. The change event is raised after the layout request.
				if (_backColor != value)
				{
					_backColor = value;
					PerformLayout();
					GroupHeader.RaiseBackColorChanged();
				}
			}
		}

		internal bool Collapsible
		{
			get { return _collapsible; }
			set
			{
				if (_collapsible != value)
				{
					_collapsible = value;
					// Only the glyph cell's visibility follows Collapsible here; ApplyStyle then
					// picks the collapsible or plain image-cell style.
					_collapseDecorator.SetVisible(value);
					PerformLayout();
				}
			}
		}

		internal bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				if (_collapsed != value)
				{
					_collapsed = value;
					// Turning Collapsed on clears the panel focus before the layout is refreshed.
					// The event is raised even when no panel is attached.
					C1InputPanel pnl = InputOwner.InputPanel;
					if (pnl != null)
					{
						if (value)
						{
							pnl.FocusElement(null);
						}
						pnl.RefreshLayout();
					}
					GroupHeader.RaiseCollapsedChanged();
				}
			}
		}

		internal override int GetElementHeight()
		{
			// -1 tells the caller the border stack sizes its height automatically.
			if (!_borderDecorator.IsHeightAuto)
			{
				return _borderDecorator.Height;
			}
			return -1;
		}

		internal override void SetElementHeight(int value)
		{
			_borderDecorator.SetHeight(value);
		}

		internal override Element2 GetElement()
		{
			return _borderDecorator;
		}

		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			// The image is resolved first so that _headerImage.Apply, at the end of this method,
			// works with the current image.
			CellImage = ResolveImage(Image, ImageIndex, ImageKey);
			InputStyle style = InputOwner.Style;
			SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TopAlignedElement)));
			// A header counts as being in a menu when an ancestor component is an InputMenu or
			// when it is hosted in a control other than a C1InputPanel.
			bool isMenu = IsMenuRecursive() || IsMenuPopup();
			TextStyle headerAttrs;
			if (isMenu)
			{
				headerAttrs = theme.GetGroupStyle(GroupStyles.MenuGroupHeader).Clone();
			}
			else
			{
				headerAttrs = theme.GetGroupStyle(GroupStyles.GroupHeader).Clone();
			}
			_borderDecorator.SetStyle(headerAttrs);
			// The custom back color is written into headerAttrs after that object has been handed
			// to _borderDecorator.SetStyle.
			if (!_backColor.IsEmpty)
			{
				headerAttrs.FillColor = _backColor;
			}
			// Each text alignment is written to headerAttrs.HorizontalAlign as a BorderStyle2
			// value: Left as Solid, Center as Dashed, Right as Dotted.
			switch (_textAlign)
			{
				case System.Windows.Forms.HorizontalAlignment.Left:
					headerAttrs.HorizontalAlign = BorderStyle2.Solid;
					break;
				case System.Windows.Forms.HorizontalAlignment.Center:
					headerAttrs.HorizontalAlign = BorderStyle2.Dashed;
					break;
				case System.Windows.Forms.HorizontalAlignment.Right:
					headerAttrs.HorizontalAlign = BorderStyle2.Dotted;
					break;
			}
			if (isMenu)
			{
				// Inside a menu the header is never collapsible, whatever Collapsible was set to,
				// and gets a 1-pixel bottom inner margin.
				_collapsible = false;
				_collapseDecorator.SetVisible(false);
				Style.InnerMargin = new Thickness(0, 0, 0, 1);
			}
			else
			{
				ApplyDefaultMargin();
			}
			_headerAreaDecorator.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			_textDecorator.SetStyle(theme.GetGroupStyle(GroupStyles.TextCell));
			// headerAttrs is reassigned here; from this line on it is the caption's text style
			// from InputStyle.CreateElement, not the border style.
			headerAttrs = style.CreateElement(theme, this, false);
			_captionText.SetStyle(headerAttrs);
			headerAttrs.HotkeyPrefix = _hotkeyPrefix;
			// The hotkey prefix and default font are copied to BottomStyle as well, when one
			// exists, so both styles match.
			if (headerAttrs.BottomStyle != null)
			{
				headerAttrs.BottomStyle.HotkeyPrefix = _hotkeyPrefix;
			}
			// When the component style sets no font, the caption uses the element's current font
			// with Bold added. For example, a Regular font becomes Bold, and an Italic font
			// becomes Bold Italic.
			if (style.Font() == null)
			{
				System.Drawing.Font font = TextStyle.GetFont(this);
				font = new System.Drawing.Font(font, font.Style | System.Drawing.FontStyle.Bold);
				headerAttrs.Font = font;
				if (headerAttrs.BottomStyle != null)
				{
					headerAttrs.BottomStyle.Font = font;
				}
			}
			// The image cell uses a different theme style depending on whether the collapse glyph
			// sits beside it.
			if (!_collapsible)
			{
				_imageDecorator.SetStyle(theme.GetGroupStyle(GroupStyles.ImageCell));
			}
			else
			{
				_collapseDecorator.SetStyle(theme.GetGroupStyle(GroupStyles.CollapseCell));
				// The collapse glyph follows Collapsed: the collapsed image while collapsed, the
				// expanded image otherwise.
				_collapseImage.SetImage(_collapsed ? theme.GetGroupCollapsedImage() : theme.GetGroupExpandedImage());
				_imageDecorator.SetStyle(theme.GetGroupStyle(GroupStyles.ImageCellCollapsible));
			}
			_headerImage.Apply(theme);
		}

		public override void OnMouseDown2(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown2(e);
			_mouseDownLocation = e.Location;
		}

		public override void OnMouseUp2(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp2(e);
			if (Collapsible)
			{
				// Without an attached panel no button bounds can be found, so the release does not
				// toggle the header.
				C1InputPanel pnl = InputOwner.InputPanel;
				if (pnl != null)
				{
					System.Drawing.Rectangle buttonRect = pnl.GetElementBounds(_collapseDecorator);
					// Collapsed toggles only when both press and release fall inside the collapse
					// button, so a drag into or out of it does nothing.
					if (buttonRect.Contains(_mouseDownLocation) && buttonRect.Contains(e.Location))
					{
						Collapsed = !Collapsed;
					}
				}
			}
			_mouseDownLocation = System.Drawing.Point.Empty;
		}

		public override void OnClick2(System.EventArgs e)
		{
			// A click anywhere on the header is forwarded as the owning component's Click.
			InputOwner.RaiseClick(true);
		}

		public override void OnDoubleClick2(System.EventArgs e)
		{
			// A double click anywhere on the header toggles Collapsed, but only while the collapse
			// button is enabled through Collapsible.
			if (Collapsible)
			{
				Collapsed = !Collapsed;
			}
		}

		internal override bool MatchMnemonic(char ch)
		{
			// No match while Collapsed is true. Control.IsMnemonic matches ch against the character
			// after an '&' in Caption.
			return IsEnabledInTree && IsVisibleInTree && !Collapsed && System.Windows.Forms.Control.IsMnemonic(ch, Caption);
		}

		internal override bool ProcessMnemonic(char ch)
		{
			// Scans the siblings after the header in order and stops at the first InputElement
			// whose TrySelectTabItem(false) succeeds. It returns false if the header is not found
			// in its parent or no later sibling accepts.
			ElementCollection componentsParent = Parent.Children();
			int index = componentsParent.IndexOf(this);
			if (index >= 0)
			{
				index++;
				while (index < componentsParent.Count)
				{
					InputElement component = componentsParent[index] as InputElement;
					if (component != null
						&& component.TrySelectTabItem(false))
					{
						return true;
					}
					index++;
				}
			}

			return false;
		}

		private InputGroupHeader GroupHeader
		{
			// The cast assumes the owner is the InputGroupHeader that was passed to the
			// constructor.
			get { return (InputGroupHeader)InputOwner; }
		}

		/// <summary>
		/// True when the header's component is an item of a menu, directly or in a submenu.
		/// </summary>
		private bool IsMenuRecursive()
		{
			for (InputComponent owner = InputOwner.Owner as InputComponent; owner != null; owner = owner.Owner as InputComponent)
			{
				if (owner is InputMenu)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when the header is shown in a popup view (a menu's drop-down) instead of on a panel.
		/// </summary>
		private bool IsMenuPopup()
		{
			System.Windows.Forms.Control host = GetHostControl();
			return host != null && !(host is C1InputPanel);
		}
	}
}
