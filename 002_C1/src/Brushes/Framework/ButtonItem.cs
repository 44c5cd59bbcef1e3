using System;
using System.Windows.Forms;

namespace Brushes.Framework
{
	using ContentNode = TextRun;

	/// <summary>
	/// Represents a clickable button item.
	/// </summary>
	internal class ButtonItem : ImageContentElement, INamedElement
	{
		EventHandler _activated;
		/// <summary>
		/// Occurs when the item is activated.
		/// </summary>
		public event EventHandler Activated
		{
			add { _activated += value; }
			remove { _activated -= value; }
		}

		/// <summary>
		/// The tag text associated with this item.
		/// </summary>
		public string TagText;

		/// <summary>
		/// Initializes a new instance of <see cref="ButtonItem"/> object.
		/// </summary>
		/// <param name="style"><see cref="TextStyle"/> instance.</param>
		/// <param name="items">Collection of elements, images or objects shown as text.</param>
		public ButtonItem(TextStyle style, params object[] items)
		{
			// The item must be hit-testable to receive the mouse and key handlers below.
			SetHitTestable(true);
			SetStyle(style);
			SetOrientation(System.Windows.Forms.Orientation.Horizontal);

			// create and add dependent elements:
			if (items != null)
				foreach (var item in items)
				{
					// Elements are added as they are, images are wrapped in an ImageItem, and
					// anything else non-null becomes text through ToString. Null entries are
					// skipped.
					var element = (item as Element2);
					if (element == null && item is System.Drawing.Image)
						element = new ImageItem((System.Drawing.Image)item);
					if (element == null && item != null)
						element = new ContentNode(item.ToString());

					if (element != null)
						Children().Add(element);
				}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ButtonItem"/> object.
		/// </summary>
		/// <param name="style"><see cref="TextStyle"/> instance.</param>
		public ButtonItem(TextStyle style)
			: this(style, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ButtonItem"/> object.
		/// </summary>
		/// <param name="items">Collection of elements, images or objects shown as text.</param>
		public ButtonItem(params object[] items)
			: this((TextStyle)null, items)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ButtonItem"/> object.
		/// </summary>
		public ButtonItem()
			: this((TextStyle)null, null)
		{
		}

		//------------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets or sets the text associated with this item.
		/// </summary>
		public string Text
		{
			get
			{
				ContentNode elm = this.GetTextPart();
				return (elm == null) ? null : elm.Text;
			}
			set
			{
				// Setting Text creates a text part when there is none, so even setting it to null
				// adds a child.
				ContentNode elm = FindTextPart(true);
				elm.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the image associated with this item.
		/// </summary>
		public System.Drawing.Image Image
		{
			get
			{
				ImageItem elm = this.GetImagePart();
				return (elm == null) ? null : elm.GetImage();
			}
			set
			{
				// Setting Image creates an image part when there is none, so even setting it to
				// null adds a child.
				ImageItem elm = FindImagePart(true);
				elm.SetImage(value);
			}
		}

		/// <summary>
		/// Gets the <see cref="ContentNode"/> associated with this item.
		/// </summary>
		/// <returns>A <see cref="ContentNode"/> object.</returns>
		public ContentNode GetTextPart()
		{
			return FindTextPart(false);
		}

		/// <summary>
		/// Gets the <see cref="ContentNode"/> associated with this item.
		/// </summary>
		/// <param name="create">Creates a new <see cref="ContentNode"/> if necessary.</param>
		/// <returns>A <see cref="ContentNode"/> object.</returns>
		public ContentNode FindTextPart(bool create)
		{
			// Only the first ContentNode child counts as the text part; any later ones are not
			// reached.
			foreach (Element2 child in Children())
			{
				ContentNode elm = child as ContentNode;
				if (elm != null)
					return elm;
			}

			if (create)
			{
				ContentNode res = new ContentNode();
				Children().Add(res);
				return res;
			}
			return null;

		}

		/// <summary>
		/// Gets the <see cref="ImageItem"/> associated with this item.
		/// </summary>
		/// <returns>A <see cref="ImageItem"/> object.</returns>
		public ImageItem GetImagePart()
		{
			return FindImagePart(false);
		}

		/// <summary>
		/// Gets the <see cref="ImageItem"/> associated with this item.
		/// </summary>
		/// <param name="create">Creates a new <see cref="ImageItem"/> if necessary.</param>
		/// <returns>A <see cref="ImageItem"/> object.</returns>
		public ImageItem FindImagePart(bool create)
		{
			foreach (Element2 child in Children())
			{
				ImageItem elm = child as ImageItem;
				if (elm != null)
					return elm;
			}

			if (create)
			{
				ImageItem res = new ImageItem();
				// A new image part is inserted first, so the image comes before the text in the
				// horizontal layout.
				Children().Insert(0, res);
				return res;
			}
			return null;
		}

		/// <summary>
		/// Gets or sets the tag text associated with this item.
		/// </summary>
		public string Tag
		{
			get { return TagText; }
			set { TagText = value; }
		}

		/// <summary>
		/// The element name is the Tag text, which may be null.
		/// </summary>
		string INamedElement.Name()
		{
			return Tag;
		}

		/// <summary>
		/// Activates the item.
		/// </summary>
		public void Activate()
		{
			OnActivated();
		}
		#endregion

		#region ** key and mouse handling
		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
		public override void OnKeyDown(KeyEventArgs e)
		{
			// Enter activates at once on key down. Space only presses here, and activation waits
			// for key up.
			if (e.KeyCode == Keys.Return && !e.Handled)
			{
				OnActivated();
				e.Handled = true;
			}

			if (e.KeyCode == Keys.Space && !e.Handled)
			{
				SetPressed(true);
				e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Control.KeyUp"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
		public override void OnKeyUp(KeyEventArgs e)
		{
			// Space activates only if it pressed this item, so a key up without a matching key
			// down does nothing.
			if (e.KeyCode == Keys.Space && !e.Handled && IsPressed())
			{
				OnActivated();
				SetPressed(false);
				e.Handled = true;
			}

			// Escape cancels a Space press without activating.
			if (e.KeyCode == Keys.Escape && !e.Handled)
			{
				SetPressed(false);
				e.Handled = true;
			}

			base.OnKeyUp(e);
		}

		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		public override void OnMouseUp(MouseEventArgs e)
		{
			// Activation requires a press that was begun and still held. The base handler is not
			// called here, so pressed-state tracking depends on other handlers.
			if (IsPressed() && e.Button == MouseButtons.Left)
			{
				OnActivated();
				SetPressed(false);
			}
		}
		#endregion

		#region ** protected

		/// <summary>
		/// Called when the item is activated.
		/// </summary>
		protected virtual void OnActivated()
		{
			// The handler is invoked directly; because _activated is only changed through the add
			// and remove accessors on the UI thread, the null check and the call stay consistent.
			if (_activated != null)
				_activated(this, EventArgs.Empty);
		}
		#endregion
	}
}
