using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using Brushes.Framework;
using Util.Localization;
using Size = System.Drawing.Size;
using System.Drawing;
using UC = System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
	#region InputUtil class

	/// <summary>
	/// System utilities.
	/// </summary>
	static internal class InputUtil
	{
		#region Test availability

		/// <summary>Test if on Windows XP or newer ... 5.1.2600 is the version of Windows XP</summary>
		static internal bool IsWinXPOrBetter
		{
			get
			{
				Version v = Environment.OSVersion.Version;
				return
					v.Major > 5 ||
					v.Major == 5 && v.Minor >= 1 && v.MajorRevision >= 1;
			}
		}

		/// <summary>Test if Windows version is Vista or later</summary>
		static internal bool IsVistaOrBetter
		{
			get { return Environment.OSVersion.Version.Major >= 6; }
		}

		private const int _popupMaskWidth = 2;
		private const int _popupMaskHeight = 2;
		/// <summary>
		/// Index passed to GetDeviceCaps to ask for vertical pixels per logical inch.
		/// </summary>
		private const int LogPixelsY = 90;
		private static bool _isLargeDPI;

		/// <summary>
		/// Marks a size that has not been set, since -1 is never a real size.
		/// </summary>
		internal static Size NotSetSize = new Size(-1, -1);

		static private Region _rgPopupTopLeft;
		static private Region _rgPopupTopRight;
		static private Region _rgPopupBottomLeft;
		static private Region _rgPopupBottomRight;

		/// <summary>Test if using a large setting on DPI screen resolution</summary>
		static internal bool IsLargeDPI
		{
			get { return _isLargeDPI; }
		}

		/// <summary>
		/// Time of "now" as "DateTime", with year, month, day all set to one to
		/// represent pure clock time.
		/// Used when updating clock elements.
		/// </summary>
		internal static DateTime TimeAsDateTime
		{
			get
			{
				TimeSpan ts = DateTime.Now.TimeOfDay;
				// Year, month and day are fixed at 1 so two values compare by clock time alone;
				// milliseconds are dropped, so values within the same second are equal.
				return new DateTime(1, 1, 1, ts.Hours, ts.Minutes, ts.Seconds, 0);
			}
		}

		static InputUtil()
		{
			// Reads the vertical pixels per inch of the display once; anything above 96 counts as
			// a large DPI setting for the life of the process.
			// gdi32 does not exist under Mono, so there the display counts as normal DPI.
			if (Type.GetType("Mono.Runtime") == null)
			{
				IntPtr dc = NativeMethods.CreateICW("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				_isLargeDPI = (NativeMethods.GetDeviceCaps(dc, LogPixelsY) > 96);
				NativeMethods.DeleteDC(dc);
			}

			// The mask image holds four corner masks side by side, in the order top-left,
			// top-right, bottom-left, bottom-right; index and count 4 must match that layout.
			Image imgMask = GetImageFromResource("PopupCornerMask.png");
			Bitmap bmpMask = (Bitmap)ExtractImageH(imgMask, 0, 4);
			_rgPopupTopLeft = CreateRegionFromMask(bmpMask);
			bmpMask.Dispose();

			bmpMask = (Bitmap)ExtractImageH(imgMask, 1, 4);
			_rgPopupTopRight = CreateRegionFromMask(bmpMask);
			bmpMask.Dispose();

			bmpMask = (Bitmap)ExtractImageH(imgMask, 2, 4);
			_rgPopupBottomLeft = CreateRegionFromMask(bmpMask);
			bmpMask.Dispose();

			bmpMask = (Bitmap)ExtractImageH(imgMask, 3, 4);
			_rgPopupBottomRight = CreateRegionFromMask(bmpMask);
			bmpMask.Dispose();

			imgMask.Dispose();
		}

		private static Region CreateRegionFromMask(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, width, height),
				System.Drawing.Imaging.ImageLockMode.ReadOnly,
				System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			IntPtr bmpBits = bmpData.Scan0;
			// Stride is in bytes; shifting by 2 turns it into a count of 32-bit pixels to match
			// the int array.
			int stride = bmpData.Stride >> 2;
			int colors = width * height;
			int[] rgbaColors = new int[colors];
			System.Runtime.InteropServices.Marshal.Copy(bmpBits, rgbaColors, 0, colors);
			bitmap.UnlockBits(bmpData);
			Region region = new Region();
			region.MakeEmpty();
			int ofs = 0;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Pixels that read as zero (transparent black in 32bpp ARGB) belong to the
					// mask; each horizontal run of them is added as one 1-pixel-high rectangle
					// instead of one per pixel.
					if (rgbaColors[ofs + x] == 0)  // black color
					{
						int x0 = x;
						do x++; while (x < width && rgbaColors[ofs + x] == 0);
						region.Union(new Rectangle(x0, y, x - x0, 1));
					}
				}
				// Rows advance by the stride in ints, since Stride counts bytes and each pixel is
				// four bytes.
				ofs += stride;
			}
			return region;
		}

		/// <summary>
		/// Builds a popup outline by cutting the four corner masks out of a full rectangle. The
		/// caller owns the returned Region.
		/// </summary>
		static internal Region CreatePopupRegion(int width, int height)
		{
			Region region = new Region(new Rectangle(0, 0, width, height));
			region.Exclude(_rgPopupTopLeft);

			// For a 100x50 popup the right-hand corners sit at x = 98 and the bottom ones at y =
			// 48, given the 2x2 mask size.
			int right = width - _popupMaskWidth;
			int bottom = height - _popupMaskHeight;
			// The corner regions are shared statics, so each is moved into place, excluded, then
			// moved back by the same amount; skipping the move back would shift the corner on
			// every later call.
			_rgPopupTopRight.Translate(right, 0);
			region.Exclude(_rgPopupTopRight);
			_rgPopupTopRight.Translate(-right, 0);

			_rgPopupBottomLeft.Translate(0, bottom);
			region.Exclude(_rgPopupBottomLeft);
			_rgPopupBottomLeft.Translate(0, -bottom);

			_rgPopupBottomRight.Translate(right, bottom);
			region.Exclude(_rgPopupBottomRight);
			_rgPopupBottomRight.Translate(-right, -bottom);

			return region;
		}

		#endregion

		#region Check ShouldSerialize property

		/// <summary>
		/// Check if any property of an object should be serialized.
		/// </summary>
		/// <param name="obj">Object to be checked.</param>
		/// <returns>True if any property needs persisted.</returns>
		internal static bool ShouldSerializeObject(object obj)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
			foreach (PropertyDescriptor prop in properties)
			{
				// Hidden properties are ignored even if their value differs from the default.
				if (prop.SerializationVisibility != DesignerSerializationVisibility.Hidden &&
					prop.ShouldSerializeValue(obj))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Check if an element is "hot", meaning the mouse pointer in client area,
		/// the element itself visible, and its hosting controls visible as well.
		/// </summary>
		/// <param name="e">The element to be checked.</param>
		/// <returns>True if the "hot" condition met.</returns>
		internal static bool IsElementHot(Element2 e)
		{
			bool res = false;
			XView xview = e.GetHostControl() as XView;
			if (xview != null && !xview.IsDisposed && e.IsVisibleInTree() && e.IsEnabledInTree())
			{
				UC.Form form = xview.FindForm();
				// A host with no form is still checked; a hidden form never counts as hot.
				if (form == null || form.Visible)
				{
					Point pt = UC.Cursor.Position;
					pt = xview.PointToClient(pt);
					Rectangle rc = xview.GetElementBounds(e);
					// The outer margin is taken off the bounds so the test matches what is drawn on
					// screen.
					rc = e.EffectiveStyle().OuterMargin().Deflate(rc);
					res = rc.Contains(pt);
				}
			}
			return res;
		}

		/// <summary>Convert a Padding to a Thickness.</summary>
		/// <param name="padding">Padding object.</param>
		/// <returns>Thickness out object.</returns>
		internal static Thickness PaddingToThickness(UC.Padding padding)
		{
			return new Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
		}

		/// <summary>
		/// Check if a component can be "clicked", meaning the component and
		/// its hosting controls are "Enabled" and "Visible".
		/// </summary>
		/// <param name="ic">The input component.</param>
		/// <returns>True if the "can click" condition met.</returns>
		static internal bool CanClick(InputComponent ic)
		{
			bool didClick = false;
			InputElement xElement = ic.XInputElement;
			// Both the element tree and every parent control up to the top must be enabled and
			// visible. Without an owning panel the result is false.
			if (xElement.IsEnabledInTree() && xElement.IsVisibleInTree())
			{
				C1InputPanel owner = ic.InputPanel;
				if (owner != null)
				{
					didClick = true;
					for (UC.Control ctl = owner; ctl != null; ctl = ctl.Parent)
					{
						if (!ctl.Enabled || !ctl.Visible)
						{
							didClick = false;
							break;
						}
					}
				}
			}
			return didClick;
		}

		/// <summary>
		/// The actual size of the image in rectangle bounds may be smaller than
		/// specified or image type is not bitmap.
		/// This routine scale image to 16x16 to fit rectangle bounds.
		/// </summary>
		/// <param name="image">Image to be resized.</param>
		/// <returns>Resized image.</returns>
		static internal Image ScaleImageTo16x16(Image image)
		{
			if (image != null)
			{
				if (image.Width != 16 || image.Height != 16)
				{
					// A new bitmap is made only when the size differs; otherwise the same instance
					// is returned, so callers cannot always dispose the result.
					image = new Bitmap(image, new Size(16, 16));
				}
			}
			return image;
		}

		/// <summary>
		/// Get a disabled version of image.
		/// </summary>
		/// <param name="image">Image to be disabled.</param>
		/// <returns>Disabled version image.</returns>
		static internal Image GetDisabledImage(Image image)
		{
			// Create fixed image
			Bitmap img = new Bitmap(image);

			// Make to an disabled image
			using (Graphics g = Graphics.FromImage(img))
			{
				UC.ControlPaint.DrawImageDisabled(g, image, 0, 0, Color.Transparent);
			}
			return img;
		}

		/// <summary>
		/// Tile and stretch image horizontally and draw it to graphics.
		/// </summary>
		/// <param name="g">Output graphics.</param>
		/// <param name="image">Input image.</param>
		/// <param name="left">Left bound.</param>
		/// <param name="top">Top bound.</param>
		/// <param name="width">Width bound.</param>
		/// <param name="height">Height bound.</param>
		static internal void TileStretchImageH(Graphics g, Image image, int left, int top, int width, int height)
		{
			int imgWidth = image.Width;
			int imgHeight = image.Height;
			// The ends keep a third of the image width, capped at a third of the target, and only
			// the middle is stretched. A 30-wide image drawn 100 wide keeps 10 pixels at each end
			// and stretches the middle 10 to 80.
			int wid = Math.Min(imgWidth / 3, width / 3);
			Rectangle dstRect = new Rectangle(left + wid, top, width - wid - wid, height);
			g.DrawImage(image, dstRect, wid, 0, imgWidth - wid - wid, imgHeight, GraphicsUnit.Pixel);
			if (wid > 0)
			{
				dstRect.X = left;
				dstRect.Width = wid;
				g.DrawImage(image, dstRect, 0, 0, wid, imgHeight, GraphicsUnit.Pixel);
				dstRect.X = left + width - wid;
				g.DrawImage(image, dstRect, imgWidth - wid, 0, wid, imgHeight, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Tile and stretch image vertically and draw it to graphics.
		/// </summary>
		/// <param name="g">Output graphics.</param>
		/// <param name="image">Input image.</param>
		/// <param name="left">Left bound.</param>
		/// <param name="top">Top bound.</param>
		/// <param name="width">Width bound.</param>
		/// <param name="height">Height bound.</param>
		static internal void TileStretchImageV(Graphics g, Image image, int left, int top, int width, int height)
		{
			int imgWidth = image.Width;
			int imgHeight = image.Height;
			// Same rule as TileStretchImageH along the height.
			int hgt = Math.Min(imgHeight / 3, height / 3);
			Rectangle dstRect = new Rectangle(left, top + hgt, width, height - hgt - hgt);
			g.DrawImage(image, dstRect, 0, hgt, imgWidth, imgHeight - hgt - hgt, GraphicsUnit.Pixel);
			if (hgt > 0)
			{
				dstRect.Y = top;
				dstRect.Height = hgt;
				g.DrawImage(image, dstRect, 0, 0, imgWidth, hgt, GraphicsUnit.Pixel);
				dstRect.Y = top + height - hgt;
				g.DrawImage(image, dstRect, 0, imgHeight - hgt, imgWidth, hgt, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Tile and stretch image and draw it to graphics.
		/// </summary>
		/// <param name="g">Output graphics.</param>
		/// <param name="image">Input image.</param>
		/// <param name="left">Left bound.</param>
		/// <param name="top">Top bound.</param>
		/// <param name="width">Width bound.</param>
		/// <param name="height">Height bound.</param>
		static internal void TileStretchImage(Graphics g, Image image, int left, int top, int width, int height)
		{
			int imgWidth = image.Width;
			int imgHeight = image.Height;
			// With one side already matching, only the other axis is stretched.
			if (imgHeight == height)
			{
				if (imgWidth != width)
				{
					TileStretchImageH(g, image, left, top, width, height);
				}
				else
				{
					g.DrawImage(image, left, top);
				}
				return;
			}
			else if (imgWidth == width)
			{
				TileStretchImageV(g, image, left, top, width, height);
				return;
			}

			// Nine-slice drawing: corners keep their size, edges stretch along one axis and the
			// centre along both.
			int wid = Math.Min(imgWidth / 3, width / 3);
			int hgt = Math.Min(imgHeight / 3, height / 3);
			int wid2 = wid + wid;
			int hgt2 = hgt + hgt;
			Rectangle dstRect = new Rectangle(left + wid, top + hgt, width - wid2, height - hgt2);
			g.DrawImage(image, dstRect, wid, hgt, imgWidth - wid2, imgHeight - hgt2, GraphicsUnit.Pixel);
			if (wid > 0 && hgt > 0)
			{
				dstRect.X = left;
				dstRect.Width = wid;
				g.DrawImage(image, dstRect, 0, hgt, wid, imgHeight - hgt2, GraphicsUnit.Pixel);
				dstRect.X = left + width - wid;
				g.DrawImage(image, dstRect, imgWidth - wid, hgt, wid, imgHeight - hgt2, GraphicsUnit.Pixel);

				dstRect.X = left + wid;
				dstRect.Width = width - wid2;
				dstRect.Y = top;
				dstRect.Height = hgt;
				g.DrawImage(image, dstRect, wid, 0, imgWidth - wid2, hgt, GraphicsUnit.Pixel);
				dstRect.Y = top + height - hgt;
				g.DrawImage(image, dstRect, wid, imgHeight - hgt, imgWidth - wid2, hgt, GraphicsUnit.Pixel);

				dstRect.X = left;
				dstRect.Width = wid;
				g.DrawImage(image, dstRect, 0, imgHeight - hgt, wid, hgt, GraphicsUnit.Pixel); // bl
				dstRect.X = left + width - wid;
				g.DrawImage(image, dstRect, imgWidth - wid, imgHeight - hgt, wid, hgt, GraphicsUnit.Pixel); // br
				dstRect.Y = top;
				g.DrawImage(image, dstRect, imgWidth - wid, 0, wid, hgt, GraphicsUnit.Pixel); // tr
				dstRect.X = left;
				g.DrawImage(image, dstRect, 0, 0, wid, hgt, GraphicsUnit.Pixel); // tl
			}
			else
			{
				// When one slice size is zero, only the two edges along the other axis are drawn,
				// over the full image length.
				if (wid > 0)
				{
					dstRect.X = left;
					dstRect.Width = wid;
					g.DrawImage(image, dstRect, 0, 0, wid, imgHeight, GraphicsUnit.Pixel);
					dstRect.X = left + width - wid;
					g.DrawImage(image, dstRect, imgWidth - wid, 0, wid, imgHeight, GraphicsUnit.Pixel);
				}
				else if (hgt > 0)
				{
					dstRect.Y = top;
					dstRect.Height = hgt;
					g.DrawImage(image, dstRect, 0, 0, imgWidth, hgt, GraphicsUnit.Pixel);
					dstRect.Y = top + height - hgt;
					g.DrawImage(image, dstRect, 0, imgHeight - hgt, imgWidth, hgt, GraphicsUnit.Pixel);
				}
			}
		}

		#region Internal utility routines

		internal static string StringToToolTip(string s)
		{
			int amp = -1;
			// Removes every '&'. A doubled "&&" leaves one literal '&', which is then skipped as
			// the next search starts past it. The last single '&' marks the letter to underline.
			for (int i = -1; ; )
			{
				i = s.IndexOf('&', i + 1);
				if (i < 0) break;
				s = s.Remove(i, 1);
				// A trailing '&' has no letter after it, so no underline is set for it.
				if (i == s.Length) break;
				if (s[i] != '&') amp = i;
			}
			if (amp >= 0)
			{
				// For "&Open" this yields "<u>O</u>pen".
				s = s.Substring(0, amp) + "<u>" + s.Substring(amp, 1) + "</u>" + s.Substring(amp + 1);
			}
			return s;
		}

		/// <summary>
		/// Create a default name by proposed name.
		/// </summary>
		/// <param name="container">Parent component.</param>
		/// <param name="proposedName">Baiscal proposed name.</param>
		/// <returns>Unique name.</returns>
		internal static string CreateUniqueName(IContainer container, string proposedName)
		{
			// Only letters, digits and '_' are kept, leading with a letter or '_'; whitespace is
			// skipped and any other character ends the name. For " 1 My Item!" the leading '1'
			// stops the scan at once and null is returned; for "My Item!" the result is "MyItem".
			if (String.IsNullOrEmpty(proposedName))
			{
				return null;
			}

			StringBuilder bdrName = new StringBuilder(proposedName.Length);
			for (int i = 0; i < proposedName.Length; i++)
			{
				char ch = proposedName[i];
				if (bdrName.Length > 0)
				{
					if (Char.IsLetterOrDigit(ch) || ch == '_')
					{
						bdrName.Append(ch);
						continue;
					}
					else if (Char.IsWhiteSpace(ch))
					{
						continue;
					}
					break;
				}
				else
				{
					if (Char.IsLetter(ch) || ch == '_')
					{
						bdrName.Append(ch);
						continue;
					}
					else if (!Char.IsWhiteSpace(ch))
					{
						break;
					}
				}
			}
			if (bdrName.Length == 0)
			{
				return null;
			}

			proposedName = bdrName.ToString();
			String trialName = proposedName;
			Int32 count = 0;
			Boolean match;
			// Site names are compared without regard to case; on each clash the counter rises and
			// the scan restarts, giving "MyItem1", "MyItem2" and so on until no component matches.
			do
			{
				match = false;
				foreach (IComponent comp in container.Components)
				{
					// Every component in the container must have a Site, or reading its name
					// throws.
					if (String.Compare(comp.Site.Name, trialName,
						StringComparison.OrdinalIgnoreCase
						) == 0)
					{
						++count;
						trialName = proposedName + count.ToString();
						match = true;
						break;
					}
				}
			} while (match);
			return trialName;
		}

		/// <summary>
		/// Check if the specified control is in the MouseDown mouse state.
		/// </summary>
		/// <param name="control">Control to be checked.</param>
		/// <returns>True if in MouseDown state, false otherwise.</returns>
		internal static bool IsMouseDownInControl(UC.Control control)
		{
			bool mouseDown = false;
			if (UC.Control.MouseButtons == UC.MouseButtons.Left && control.Visible)
			{
				Point pt =
					control.PointToClient(UC.Control.MousePosition);
				// The edges count as inside, so a point at exactly Width or Height still matches.
				if (pt.X >= 0 && pt.Y >= 0 && pt.X <= control.Width && pt.Y <= control.Height)
				{
					mouseDown = true;
				}
			}
			return mouseDown;
		}
		#endregion

		internal static int GetAcceleratorIndex(string text)
		{ 
			if (String.IsNullOrEmpty(text)) { return -1; }
			int index = -1;
			while (true)
			{
				index = text.IndexOf('&', index + 1);
				// A '&' in the last position has no letter to mark, so it yields -1.
				if (index < 0 || index >= text.Length - 1) { return -1; }
				// "&&" is a literal ampersand; the index skips past both and the search goes on.
				if (text[index + 1] != '&') { break; }
				index++;
			}
			// Returns the index of the marked letter, not of the '&': for "Save &As" it is 6.
			return index + 1;
		}

		internal static char GetAccelerator(string text)
		{
			int index = GetAcceleratorIndex(text);
			// Returns '\0' when the text has no accelerator; callers test for that value.
			if (index <= -1) { return default(char); }
			return Char.ToUpper(text[index]);
		}

		internal static string RemoveAccelerator(string text)
		{
			int index = GetAcceleratorIndex(text);
			if (index > -1)
			{
				// Drops the '&' just before the accelerator letter, so "Save &As" becomes "Save
				// As".
				text = text.Substring(0, index - 1) + text.Substring(index);
			}
			return text;
		}

		// get "Explore" for case "Explore C1InputPanel"
		internal static string AddAccelerator(string text, bool html, InputUtil.AcceleratorTable used)
		{
			// Assume the first character may be a queer one, and check it out first!
			char ch = Char.ToUpper(text[0]);
			// The first character is preferred when it is free, so "Explore" becomes "&Explore".
			if (Char.IsLetterOrDigit(ch) && !used.ContainsKey(ch))
			{
				return "&" + text;
			}

			// First try "big" characters
			for (int i = 0; i < text.Length; i++)
			{
				ch = text[i];
				// In HTML mode, tag text between '<' and '>' is skipped so no letter inside a tag
				// is chosen.
				if (html && ch == '<')
				{
					i = text.IndexOf('>', i);
					if (i < 0) break;
				}
				else if (Char.IsLetterOrDigit(ch) && Char.IsUpper(ch) && !used.ContainsKey(ch))
				{
					return String.Format("{0}&{1}", text.Substring(0, i), text.Substring(i));
				}
			}

			// Then try characters after a space
			for (int i = 0; i < text.Length; i++)
			{
				ch = Char.ToUpper(text[i]);
				if (html && ch == '<')
				{
					i = text.IndexOf('>', i);
					if (i < 0) break;
				}
				else if (Char.IsLetterOrDigit(ch) && (i == 0 || !Char.IsLetter(text[i - 1])) && !used.ContainsKey(ch))
				{
					return String.Format("{0}&{1}", text.Substring(0, i), text.Substring(i));
				}
			}

			// If that fails, use the first letter
			for (int i = 0; i < text.Length; i++)
			{
				ch = Char.ToUpper(text[i]);
				if (html && ch == '<')
				{
					i = text.IndexOf('>', i);
					if (i < 0) break;
				}
				else if (Char.IsLetter(ch) && !used.ContainsKey(ch))
				{
					return String.Format("{0}&{1}", text.Substring(0, i), text.Substring(i));
				}
			}
			return text;
		}

		internal class AcceleratorTable : Dictionary<char, Component> { }

		#region Accelerator management

		internal static void GetAccelerators(
			UC.Control ctl,
			UC.Control exclude,
			bool inheritMode,
			AcceleratorTable accelerators)
		{
			// The excluded control is not scanned, so its own letters do not count as taken. In
			// inherit mode only its items with no Site are still recorded.
			if (ctl == null || ctl == exclude)
			{
				if (ctl == exclude)
				{
					C1InputPanel ip = ctl as C1InputPanel;
					if (inheritMode && ip != null)
					{
						foreach (InputComponent ic in ip.Items)
						{
							if (ic is IAcceleratorTarget && ic.Site == null)
							{
								char accel = InputUtil.GetAccelerator(ic.Text);
								if (accel != '\0')
								{
									// Later finds overwrite earlier ones, so for a letter shared
									// by several items the last one visited is kept.
									accelerators[accel] = ic;
								}
							}
						}
					}
				}
				return;
			}

			// Text boxes and list boxes hold user data, not captions, so their text is not read
			// for accelerators.
			if (ctl is System.Windows.Forms.TextBoxBase == false
				&& !(ctl is UC.ListBox))
			{
				string text = ctl.Text;
				char accel = InputUtil.GetAccelerator(text);
				if (accel != '\0')
				{
					accelerators[accel] = ctl;
				}
			}

			// Special treat on an input panel -- members are evaluated
			C1InputPanel panel = ctl as C1InputPanel;
			if (panel != null)
			{
				foreach (InputComponent ic in panel.Items)
				{
					if (ic is IAcceleratorTarget)
					{
						char accel = InputUtil.GetAccelerator(ic.Text);
						if (accel != '\0')
						{
							accelerators[accel] = ic;
						}
					}
				}
			}

			// Evaluate members on a tool strip/menu strip -- members are evaluated
			UC.ToolStrip ts = ctl as UC.ToolStrip;
			if (ts != null)
			{
				foreach (UC.ToolStripItem it in ts.Items)
				{
					char accel = InputUtil.GetAccelerator(it.Text);
					if (accel != '\0')
					{
						accelerators[accel] = it;
					}
				}
			}

			UC.MenuStrip ms = ctl as UC.MenuStrip;
			if (ms != null)
			{
				foreach (UC.ToolStripItem it in ms.Items)
				{
					char accel = InputUtil.GetAccelerator(it.Text);
					if (accel != '\0')
					{
						accelerators[accel] = it;
					}
				}
			}

			foreach (UC.Control c in ctl.Controls)
			{
				GetAccelerators(c, exclude, inheritMode, accelerators);
			}
		}

		/// <summary>
		/// Starts from the topmost parent so every accelerator on the form is collected, except
		/// those of the control itself.
		/// </summary>
		internal static AcceleratorTable GetFormAccelerators(
			UC.Control ctl,
			bool inheritMode)
		{
			UC.Control top = ctl;
			while (top != null && top.Parent != null)
			{
				top = top.Parent;
			}
			AcceleratorTable accelTable = new AcceleratorTable();
			GetAccelerators(top, ctl, inheritMode, accelTable);
			return accelTable;
		}
		#endregion

		#region Read/Write routines

		internal static bool Read(System.Xml.XmlNode node, string attName, bool defVal)
		{
			System.Xml.XmlAttribute att = node.Attributes[attName];
			if (att != null)
			{
				// Parse throws FormatException on a malformed value; only a missing attribute
				// falls back to the default.
				return Boolean.Parse(att.Value);
			}
			return defVal;
		}

		internal static decimal Read(System.Xml.XmlNode node, string attName, decimal defVal)
		{
			System.Xml.XmlAttribute att = node.Attributes[attName];
			if (att != null)
			{
				// Parsing uses the invariant culture, the same one the Write overloads use when
				// formatting, so a layout reads the same under any culture.
				return Decimal.Parse(att.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			return defVal;
		}

		internal static double Read(System.Xml.XmlNode node, string attName, double defVal)
		{
			System.Xml.XmlAttribute att = node.Attributes[attName];
			if (att != null)
			{
				return Double.Parse(att.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			return defVal;
		}

		internal static int Read(System.Xml.XmlNode node, string attName, int defVal)
		{
			System.Xml.XmlAttribute att = node.Attributes[attName];
			if (att != null)
			{
				return Int32.Parse(att.Value);
			}
			return defVal;
		}

		internal static string Read(System.Xml.XmlNode node, string attName, string defVal)
		{
			System.Xml.XmlAttribute att = node.Attributes[attName];
			if (att != null)
			{
				return att.Value;
			}
			return defVal;
		}

		internal static Image ReadImage(System.Xml.XmlNode node, string prefix)
		{
			System.Xml.XmlAttribute att = node.Attributes[prefix + "File"];
			if (att != null)
			{
				string fileName = att.Value;
				// Relative file names are resolved against the folder of the XML document.
				if (!Path.IsPathRooted(fileName) && node.BaseURI.Length > 0)
				{
					string dir = System.IO.Path.GetDirectoryName(node.BaseURI);
					// On a ClickOnce application, BaseURI points to the origin network location.
					// So we need to convert the location to a local path. Hack here.
					if (dir.StartsWith("file:\\"))
					{
						// Removes the 6 characters of "file:\" so the folder becomes a local path.
						dir = dir.Substring(6);
					}
					fileName = Path.Combine(dir, fileName);
				}
				// A missing file is not an error; the Base64 attribute is tried next.
				if (File.Exists(fileName))
				{
					return Image.FromFile(fileName);
				}
			}

			att = node.Attributes[prefix + "Base64"];
			if (att != null)
			{
				byte[] data = Convert.FromBase64String(att.Value);
				MemoryStream ms = new MemoryStream(data);
				try
				{
					// The stream is left open because GDI+ reads from it for the life of the
					// image.
					return Image.FromStream(ms);
				}
				catch (ArgumentException)
				{
					return null;
				}
			}

			return null;
		}

		internal static void Write(System.Xml.XmlWriter writer, string attName, bool value, bool defVal)
		{
			// Values equal to the default are not written, and Read returns that default when the
			// attribute is absent, so the pair round-trips.
			if (value != defVal)
			{
				writer.WriteAttributeString(attName, value.ToString());
			}
		}

		internal static void Write(System.Xml.XmlWriter writer, string attName, decimal value, decimal defVal)
		{
			if (value != defVal)
			{
				writer.WriteAttributeString(attName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		internal static void Write(System.Xml.XmlWriter writer, string attName, double value, double defVal)
		{
			// Equals is used so that NaN matches a NaN default, which != would not.
			if (!value.Equals(defVal))
			{
				writer.WriteAttributeString(attName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		internal static void Write(System.Xml.XmlWriter writer, string attName, int value, int defVal)
		{
			if (value != defVal)
			{
				writer.WriteAttributeString(attName, value.ToString());
			}
		}

		internal static void Write(System.Xml.XmlWriter writer, string attName, string value, string defVal)
		{
			// A null value is never written, so on read it comes back as the default.
			if (value != null && value != defVal)
			{
				writer.WriteAttributeString(attName, value);
			}
		}

		internal static void WriteImage(System.Xml.XmlWriter writer, string prefix, Image image)
		{
			if (image != null)
			{
				MemoryStream ms = new MemoryStream();
				image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				// GetBuffer may be longer than the data, so only Length bytes are encoded.
				string b64 = Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
				writer.WriteAttributeString(prefix + "Base64", b64);
			}
		}
		#endregion

		#region Load image resources

		private static string _resourcePrefix;

		private static Stream GetStreamFirstTime(Assembly asm, string resourceName)
		{
			// A leading '.' makes sure the match is on a whole name part, so "Image.png" does not
			// match "DefaultImage.png".
			resourceName = "." + resourceName;
			string[] names = asm.GetManifestResourceNames();
			Stream imgStream = null;
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i];
				if (name.EndsWith(resourceName,
					StringComparison.OrdinalIgnoreCase
				))
				{
					// The namespace part found here, ending with its '.', is cached and used for
					// every later lookup in any assembly.
					_resourcePrefix = name.Substring(0, name.Length - resourceName.Length + 1);
					imgStream = asm.GetManifestResourceStream(name);
					break;
				}
			}
			return imgStream;
		}

		/// <summary>
		/// Retrieve an embedded resource stream from current executing assemlby.
		/// </summary>
		/// <param name="resourceName">The name of resource.</param>
		/// <returns>The found embedded resource.</returns>
		private static Stream GetStream(string resourceName)
		{
			return GetStream(resourceName, Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Retrieve an embedded resource stream from an assemlby specified.
		/// </summary>
		/// <param name="resourceName">The name of resource.</param>
		/// <param name="asm">The assemlby to look up for the resource.</param>
		/// <returns>The found embedded resource.</returns>
		private static Stream GetStream(string resourceName, Assembly asm)
		{
			Stream imgStream;
			if (_resourcePrefix == null)
			{
				imgStream = GetStreamFirstTime(asm, resourceName);
			}
			else
			{
				// Returns null when no resource has that name, and Image.FromStream then throws.
				imgStream = asm.GetManifestResourceStream(_resourcePrefix + resourceName);
			}
			return imgStream;
		}

		/// <summary>
		/// Retrieve an embedded image resource stream from current executing assemlby.
		/// </summary>
		/// <param name="resourceName">The name of resource.</param>
		/// <returns>The found embedded resource.</returns>
		static internal Image GetImageFromResource(string resourceName)
		{
			return Image.FromStream(GetStream(resourceName));
		}

		/// <summary>
		/// Retrieve an embedded image resource stream from an assemlby specified.
		/// </summary>
		/// <param name="resourceName">The name of resource.</param>
		/// <param name="asm">The assemlby to look up for the resource.</param>
		/// <returns>The found embedded resource.</returns>
		static internal Image GetImageFromResource(string resourceName, Assembly asm)
		{
			return Image.FromStream(GetStream(resourceName, asm));
		}
		#endregion

		#region Load image pool
		static Image _defaultImage;

		/// <summary>
		/// Retrieve default bitmap.
		/// </summary>
		/// <returns>Default PNG bitmap.</returns>
		static internal Image GetDefaultImage()
		{
			// Loaded once and shared; callers must not dispose it.
			if (_defaultImage == null)
			{
				_defaultImage = GetImageFromResource("DefaultImage.png");
			}
			return _defaultImage;
		}

		/// <summary>
		/// Extract a sub bitmap from a batched bitmap.
		/// </summary>
		/// <param name="batchImage">The batched bitmap</param>
		/// <param name="index">The zero based index to indicate a specific image inside</param>
		/// <param name="count">The total number of images inside batched bitmap</param>
		/// <returns>The required bitmap</returns>
		static internal Image ExtractImageV(Image batchImage, int index, int count)
		{
			Bitmap bitmapExtracted = null;
			// The strip is split into count equal parts; with a height of 64 and count 4 each
			// image is 16 high, and index 2 starts at y = 32. A negative index is not checked.
			if (batchImage != null && index < count)
			{
				int imageHeight = batchImage.Height / count;
				int imageWidth = batchImage.Width;
				bitmapExtracted = new Bitmap(imageWidth, imageHeight,
					System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				Graphics g = Graphics.FromImage(bitmapExtracted);
				g.DrawImage(batchImage, new Rectangle(0, 0, imageWidth, imageHeight),
					0, index * imageHeight, imageWidth, imageHeight, GraphicsUnit.Pixel);
				g.Dispose();
			}
			return bitmapExtracted;
		}

		/// <summary>
		/// Extract a sub bitmap from a batched bitmap.
		/// </summary>
		/// <param name="batchImage">The batched bitmap</param>
		/// <param name="index">The zero based index to indicate a specific image inside</param>
		/// <param name="count">The total number of images inside batched bitmap</param>
		/// <returns>The required bitmap</returns>
		static internal Image ExtractImageH(Image batchImage, int index, int count)
		{
			Bitmap bitmapExtracted = null;
			// Same as ExtractImageV, split across the width: a 16-wide strip with count 4 gives
			// 4-pixel images.
			if (batchImage != null && index < count)
			{
				int imageHeight = batchImage.Height;
				int imageWidth = batchImage.Width / count;
				bitmapExtracted = new Bitmap(imageWidth, imageHeight,
					System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				Graphics g = Graphics.FromImage(bitmapExtracted);
				g.DrawImage(batchImage, new Rectangle(0, 0, imageWidth, imageHeight),
					index * imageWidth, 0, imageWidth, imageHeight, GraphicsUnit.Pixel);
				g.Dispose();
			}
			return bitmapExtracted;
		}
		#endregion

		#region Global dictionary

		/// <summary>
		/// One shared empty list; callers must not add to it.
		/// </summary>
		internal static ElementCollection EmptyElementList = new ElementCollection(null);

		#endregion

		#region Argument range

		/// <summary>
		/// Always throws; callers test the range themselves and call this only to report a value
		/// below the minimum.
		/// </summary>
		internal static void ConstraintGE(int value, int minValue, string propertyName)
		{
			throw new ArgumentException(string.Format(Localizer.Translate("'{0}' is not valid for '{1}'. It must be greater than or equal to {2}."), value, propertyName, minValue), propertyName);
		}

		internal static void ConstraintGE(decimal value, decimal minValue, string propertyName)
		{
			throw new ArgumentException(string.Format(Localizer.Translate("'{0}' is not valid for '{1}'. It must be greater than or equal to {2}."), value, propertyName, minValue), propertyName);
		}

		/// <summary>
		/// Always throws; used to report a value above the maximum.
		/// </summary>
		internal static void ConstraintLE(int value, int maxValue, string propertyName)
		{
			throw new ArgumentException(string.Format(Localizer.Translate("'{0}' is not valid for '{1}'. It must be less than or equal to {2}."), value, propertyName, maxValue), propertyName);
		}

		internal static void ConstraintLE(decimal value, decimal maxValue, string propertyName)
		{
			throw new ArgumentException(string.Format(Localizer.Translate("'{0}' is not valid for '{1}'. It must be less than or equal to {2}."), value, propertyName, maxValue), propertyName);
		}

		/// <summary>
		/// Always throws, with a message that the property must be positive.
		/// </summary>
		internal static void ConstraintPositive(string propertyName)
		{
			throw new ArgumentException(string.Format(Localizer.Translate("The value assigned to the {0} property must be positive."), propertyName), propertyName);
		}
	#endregion
	}
	#endregion
}
