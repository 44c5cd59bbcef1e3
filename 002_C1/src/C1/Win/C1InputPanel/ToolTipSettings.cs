/*
 * Exposes tooltip options to the designer and to XML settings while storing no value of its own
 * except a default font. Every property reads and writes a member of the HoverHintProvider given
 * to the constructor, and several map onto provider members with other names, such as Shadow onto
 * RoundedCorners and Border onto ShowShadow. LoadSettings reads attributes with fallback defaults,
 * and SaveSettings writes them under a toolTipSettings element. Three delay defaults are derived
 * from AutomaticDelay, so AutomaticDelay is loaded first, and their ShouldSerialize checks compare
 * against its current value.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Globalization;
using Brushes.Framework;

using Util.Localization;
using C1.Win.C1InputPanel.Design;

#endregion

#pragma warning disable 1591

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Represents the tooltips' settings and appearance.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ToolTipSettings
	{
		//------------------------------------------------------------------------
		#region ** fields

		private HoverHintProvider hintProvider;

		/// <summary>
		/// The font that ResetFont restores and ShouldSerializeFont compares against; DefaultFont
		/// replaces it.
		/// </summary>
		private Font defaultFont;

		#endregion

		//------------------------------------------------------------------------
		#region ** constructor

		internal ToolTipSettings(HoverHintProvider provider, Font font)
		{
			hintProvider = provider;
			defaultFont = font;

			// Sets the provider to the same border color and font that the Reset methods use, so
			// both start at the values their ShouldSerialize checks treat as default.
			hintProvider.ColorScheme = ItemState.Normal;
			hintProvider.BorderColor = Color.Gray;
			hintProvider.Font = font;
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** methods

		internal
		void LoadSettings(XmlNode root)
		{
			// Every setting is assigned, either from its attribute or from a default, so loading
			// replaces the previous state instead of merging with it.
			Active = InputUtil.Read(root, "active", true);
			// Read before the three delays derived from it, so their Reset calls below use the
			// loaded value. With automaticDelay="300" and no other delays, AutoPopDelay becomes
			// 3000, InitialDelay 300 and ReshowDelay 60.
			AutomaticDelay = InputUtil.Read(root, "automaticDelay", 500);
			string value = InputUtil.Read(root, "autoPopDelay", String.Empty);
			// An empty string marks a missing attribute. A present one goes through Int32.Parse,
			// which throws FormatException on non-integer text, and a negative result reaches the
			// setter, which falls back to the derived default.
			if (value.Length > 0)
				AutoPopDelay = Int32.Parse(value);
			else
				ResetAutoPopDelay();
			ShowAlways = InputUtil.Read(root, "showAlways", false);
			value = InputUtil.Read(root, "initialDelay", String.Empty);
			if (value.Length > 0)
				InitialDelay = Int32.Parse(value);
			else
				ResetInitialDelay();
			value = InputUtil.Read(root, "reshowDelay", String.Empty);
			if (value.Length > 0)
				ReshowDelay = Int32.Parse(value);
			else
				ResetReshowDelay();
			// The hex form written by SaveSettings is tried first, then a decimal ARGB attribute,
			// then the system default. Hex parsing keeps the bits as written, so "FFFF0000"
			// becomes -65536, the ARGB of opaque red; AllowHexSpecifier accepts no 0x prefix.
			value = InputUtil.Read(root, "backColor0x", String.Empty);
			if (value.Length > 0)
				BackColor = Color.FromArgb(Int32.Parse(value, NumberStyles.AllowHexSpecifier));
			else
			{
				value = InputUtil.Read(root, "backColor", String.Empty);
				if (value.Length > 0)
					BackColor = Color.FromArgb(Int32.Parse(value));
				else
					ResetBackColor();
			}
			value = InputUtil.Read(root, "foreColor0x", String.Empty);
			if (value.Length > 0)
				ForeColor = Color.FromArgb(Int32.Parse(value, NumberStyles.AllowHexSpecifier));
			else
			{
				value = InputUtil.Read(root, "foreColor", String.Empty);
				if (value.Length > 0)
					ForeColor = Color.FromArgb(Int32.Parse(value));
				else
					ResetForeColor();
			}
			value = InputUtil.Read(root, "font", String.Empty);
			if (value.Length > 0)
			{
				// The font text is parsed with the invariant culture, matching how SaveSettings
				// formats it, so a file written under one culture loads under another.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
			}
			else
				ResetFont();
			Shadow = InputUtil.Read(root, "shadow", true);
			Border = InputUtil.Read(root, "border", true);
			value = InputUtil.Read(root, "borderColor0x", String.Empty);
			if (value.Length > 0)
				BorderColor = Color.FromArgb(Int32.Parse(value, NumberStyles.AllowHexSpecifier));
			else
			{
				value = InputUtil.Read(root, "borderColor", String.Empty);
				if (value.Length > 0)
					BorderColor = Color.FromArgb(Int32.Parse(value));
				else
					ResetBorderColor();
			}
			// Always assigned from ReadImage; unlike the other settings, it has no separate
			// fallback branch.
			BackgroundImage = InputUtil.ReadImage(root, "backgroundImage");
			value = InputUtil.Read(root, "backgroundImageLayout", String.Empty);
			if (value.Length > 0)
				BackgroundImageLayout = (InputImageLayout)Enum.Parse(typeof(InputImageLayout), value);
			else
				BackgroundImageLayout = InputImageLayout.TileStretch;
			IsBalloon = InputUtil.Read(root, "isBalloon", false);
			RoundedCorners = InputUtil.Read(root, "roundedCorners", true);
			StripAmpersands = InputUtil.Read(root, "stripAmpersands", false);
			UseFading = InputUtil.Read(root, "useFading", true);
			Opacity = InputUtil.Read(root, "opacity", 1.0);
			HitTestVisible = InputUtil.Read(root, "hitTestVisible", false);
			MaximumWidth = InputUtil.Read(root, "maximumWidth", 0);
			// Cleared before reading, so a document without an images element leaves the
			// collection empty.
			Images.Clear();
			// root is reused to point at the images element; no settings attribute is read after
			// this point.
			root = root.SelectSingleNode("images");
			if (root != null)
			{
				foreach (XmlNode node in root.ChildNodes)
				{
					if (node.NodeType == XmlNodeType.Element)
					{
						ImageEntry entry = new ImageEntry();
						entry.Key = InputUtil.Read(node, "key", String.Empty);
						entry.Image = InputUtil.ReadImage(node, "image");
						// Entries lacking a key or an image are dropped instead of being added as
						// blanks.
						if (entry.Key.Length > 0 && entry.Image != null)
							Images.Add(entry);
					}
				}
			}
		}

		internal
		void SaveSettings(XmlWriter writer)
		{
			// Each default passed to InputUtil.Write here matches the default LoadSettings uses
			// for that attribute, so keep both sides in step when changing a default.
			writer.WriteStartElement("toolTipSettings");
			InputUtil.Write(writer, "active", Active, true);
			InputUtil.Write(writer, "automaticDelay", AutomaticDelay, 500);
			// The derived delays are written only when they differ from their formula, so a value
			// equal to the formula is recomputed from AutomaticDelay on the next load.
			if (ShouldSerializeAutoPopDelay())
				writer.WriteAttributeString("autoPopDelay", AutoPopDelay.ToString());
			InputUtil.Write(writer, "showAlways", ShowAlways, false);
			if (ShouldSerializeInitialDelay())
				writer.WriteAttributeString("initialDelay", InitialDelay.ToString());
			if (ShouldSerializeReshowDelay())
				writer.WriteAttributeString("reshowDelay", ReshowDelay.ToString());
			if (ShouldSerializeBackColor())
				writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
			if (ShouldSerializeForeColor())
				writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
			if (ShouldSerializeFont())
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				string value = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", value);
			}
			InputUtil.Write(writer, "shadow", Shadow, true);
			InputUtil.Write(writer, "border", Border, true);
			if (ShouldSerializeBorderColor())
				writer.WriteAttributeString("borderColor0x", BorderColor.ToArgb().ToString("X8"));
			if (BackgroundImage != null)
				InputUtil.WriteImage(writer, "backgroundImage", BackgroundImage);
			if (BackgroundImageLayout != InputImageLayout.TileStretch)
				writer.WriteAttributeString("backgroundImageLayout", BackgroundImageLayout.ToString());
			InputUtil.Write(writer, "isBalloon", IsBalloon, false);
			InputUtil.Write(writer, "roundedCorners", RoundedCorners, true);
			InputUtil.Write(writer, "stripAmpersands", StripAmpersands, false);
			InputUtil.Write(writer, "useFading", UseFading, true);
			InputUtil.Write(writer, "opacity", Opacity, 1.0);
			InputUtil.Write(writer, "hitTestVisible", HitTestVisible, false);
			InputUtil.Write(writer, "maximumWidth", MaximumWidth, 0);
			// The element is written whenever the collection is non-empty, even if every entry is
			// skipped below, leaving an empty element that LoadSettings reads as no images.
			if (Images.Count > 0)
			{
				writer.WriteStartElement("images");
				foreach (ImageEntry entry in Images)
				{
					if (!String.IsNullOrEmpty(entry.Key) && entry.Image != null)
					{
						writer.WriteStartElement("imageEntry");
						writer.WriteAttributeString("key", entry.Key);
						InputUtil.WriteImage(writer, "image", entry.Image);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal
		Font DefaultFont
		{
			get { return defaultFont; }
			set
			{
				// Compares the current font with the old default before replacing it: a font still
				// at the default follows the new one, while a customized font is kept.
				if (ShouldSerializeFont() == false)
					Font = value;
				defaultFont = value;
			}
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** properties
		//----------  Behavior  ------------

		/// <summary>
		/// Gets or sets a value indicating whether the tooltip is currently active.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.Active", "Gets or sets a value indicating whether the tooltip is currently active.")]
		public bool Active
		{
			get { return hintProvider.Enabled; }
			set { hintProvider.Enabled(value); }
		}

		/// <summary>
		/// The automatic delay for the rich tooltip.
		/// </summary>
		[DefaultValue(500)]
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.AutomaticDelay", "The automatic delay for the rich tooltip.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int AutomaticDelay
		{
			get { return hintProvider.ShowDelay; }
			set
			{
				// A negative delay becomes 500, the default LoadSettings and SaveSettings use.
				// This setter changes only ShowDelay, and the three derived checks then compare
				// against the new base, so after changing 500 to 1000 an AutoPopDelay of 5000
				// counts as customized.
				if (value < 0)
					value = 500;
				hintProvider.ShowDelay = value;
			}
		}

		/// <summary>
		/// The period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.AutoPopDelay", "The period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.")]
		public int AutoPopDelay
		{
			get { return hintProvider.AutoHideDelay; }
			set
			{
				// A negative value is replaced by AutomaticDelay * 10, for example 5000 when
				// AutomaticDelay is 500.
				if (value >= 0)
					hintProvider.AutoHideDelay = value;
				else
					ResetAutoPopDelay();
			}
		}

		protected
		bool ShouldSerializeAutoPopDelay()
		{
			// A fixed DefaultValue cannot express a default that depends on AutomaticDelay, so the
			// designer relies on this ShouldSerialize/Reset pair, found by naming convention.
			return (AutoPopDelay != AutomaticDelay * 10);
		}

		protected
		void ResetAutoPopDelay()
		{
			AutoPopDelay = AutomaticDelay * 10;
		}

		/// <summary>
		/// Indicates whether a tooltip window is displayed even when its parent control is not active.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.ShowAlways", "Indicates whether a tooltip window is displayed even when its parent control is not active.")]
		public bool ShowAlways
		{
			get { return hintProvider.ShowWithoutFocus; }
			set { hintProvider.ShowWithoutFocus(value); }
		}

		/// <summary>
		/// The time that passes before the tooltip appears.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.InitialDelay", "The time that passes before the tooltip appears.")]
		public int InitialDelay
		{
			// InitialDelay is stored in the provider's ReshowDelay member.
			get { return hintProvider.ReshowDelay; }
			set
			{
				if (value >= 0)
					hintProvider.ReshowDelay = value;
				else
					ResetInitialDelay();
			}
		}

		protected
		bool ShouldSerializeInitialDelay()
		{
			return (InitialDelay != AutomaticDelay);
		}

		protected
		void ResetInitialDelay()
		{
			InitialDelay = AutomaticDelay;
		}

		/// <summary>
		/// The length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one control to another.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.ReshowDelay", "The length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one control to another.")]
		public int ReshowDelay
		{
			get { return hintProvider.TrackingDelay; }
			set
			{
				if (value >= 0)
					hintProvider.TrackingDelay = value;
				else
					ResetReshowDelay();
			}
		}

		protected
		bool ShouldSerializeReshowDelay()
		{
			// Integer division truncates, so an AutomaticDelay of 333 gives a default ReshowDelay
			// of 66.
			return (ReshowDelay != AutomaticDelay / 5);
		}

		protected
		void ResetReshowDelay()
		{
			ReshowDelay = AutomaticDelay / 5;
		}

		//----------  Appearance  ------------

		/// <summary>
		/// The background color of the tooltip window.
		/// </summary>
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.BackColor", "The background color of the tooltip window.")]
		public Color BackColor
		{
			get { return hintProvider.BackColor; }
			set { hintProvider.BackColor(value); }
		}

		protected
		bool ShouldSerializeBackColor()
		{
			// Color equality also compares known-color identity and name, so a color built from
			// the same ARGB value as SystemColors.Info is not equal to it.
			return (BackColor != SystemColors.Info);
		}

		protected
		void ResetBackColor()
		{
			BackColor = SystemColors.Info;
		}

		/// <summary>
		/// The foreground color of the tooltip window.
		/// </summary>
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.ForeColor", "The foreground color of the tooltip window.")]
		public Color ForeColor
		{
			get { return hintProvider.ForeColor; }
			set { hintProvider.ForeColor(value); }
		}

		protected
		bool ShouldSerializeForeColor()
		{
			return (ForeColor != SystemColors.InfoText);
		}

		protected
		void ResetForeColor()
		{
			ForeColor = SystemColors.InfoText;
		}

		/// <summary>
		/// The default font used to display the tooltip.
		/// </summary>
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.Font", "The default font used to display the tooltip.")]
		public Font Font
		{
			get { return hintProvider.Font; }
			set { hintProvider.Font(value); }
		}

		protected
		bool ShouldSerializeFont()
		{
			// Font.Equals compares font properties rather than references, so an equal font
			// rebuilt from the saved string still counts as the default.
			return (!defaultFont.Equals(Font));
		}

		protected
		void ResetFont()
		{
			Font = defaultFont;
		}

		/// <summary>
		/// Indicates whether the tooltip window should display a shadow.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.Shadow", "Indicates whether the tooltip window should display a shadow.")]
		public bool Shadow
		{
			// Shadow is stored in the provider's RoundedCorners member and Border in its
			// ShowShadow member. LoadSettings and SaveSettings both go through these properties,
			// so the same mapping applies on both sides.
			get { return hintProvider.RoundedCorners; }
			set { hintProvider.RoundedCorners(value); }
		}

		/// <summary>
		/// Indicates whether the tooltip window should display a solid border.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.Border", "Indicates whether the tooltip window should display a solid border.")]
		public bool Border
		{
			get { return hintProvider.ShowShadow; }
			set { hintProvider.ShowShadow(value); }
		}

		/// <summary>
		/// The color of the border drawn around the tooltip when the Border property is set to true.
		/// </summary>
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.BorderColor", "The color of the border drawn around the tooltip when the Border property is set to true.")]
		public Color BorderColor
		{
			get { return hintProvider.BorderColor; }
			set { hintProvider.BorderColor(value); }
		}

		protected
		bool ShouldSerializeBorderColor()
		{
			// Color.Gray matches the value the constructor gives the provider.
			return (BorderColor != Color.Gray);
		}

		protected
		void ResetBorderColor()
		{
			BorderColor = Color.Gray;
		}

		/// <summary>
		/// The background image displayed in tooltip window.
		/// </summary>
		[DefaultValue(null)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.BackgroundImage", "The background image displayed in tooltip window.")]
		public Image BackgroundImage
		{
			get { return hintProvider.PopupImage; }
			set { hintProvider.PopupImage(value); }
		}

		/// <summary>
		/// The background image layout as defined in the InputImageLayout enumeration.
		/// </summary>
		[DefaultValue(InputImageLayout.TileStretch)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.BackgroundImageLayout", "The background image layout as defined in the InputImageLayout enumeration.")]
		public InputImageLayout BackgroundImageLayout
		{
			get { return (InputImageLayout)hintProvider.AnimationStyle; }
			// The layout crosses to the provider's AnimationStyle as a number; casting to ViewMode
			// and back keeps the numeric value.
			set { hintProvider.AnimationStyle((ViewMode)value); }
		}

		/// <summary>
		/// Indicates whether the tooltip is shown in a balloon shape.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.IsBalloon", "Indicates whether the tooltip is shown in a balloon shape.")]
		public bool IsBalloon
		{
			get { return hintProvider.IsShowing; }
			set { hintProvider.IsShowing(value); }
		}

		/// <summary>
		/// Indicates whether the tooltip window has rounded corners.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.RoundedCorners", "Indicates whether the tooltip window has rounded corners.")]
		public bool RoundedCorners
		{
			get { return hintProvider.Transparent; }
			set { hintProvider.Transparent(value); }
		}

		/// <summary>
		/// Indicates whether ampersands in the text should be hidden.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.StripAmpersands", "Indicates whether ampersands in the text should be hidden.")]
		public bool StripAmpersands
		{
			get { return hintProvider.ShowArrow; }
			set { hintProvider.ShowArrow(value); }
		}

		/// <summary>
		/// Indicates whether a fade effect should be used when displaying the tooltip.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.UseFading", "Indicates whether a fade effect should be used when displaying the tooltip.")]
		public bool UseFading
		{
			get { return hintProvider.Modal; }
			set { hintProvider.Modal(value); }
		}

		/// <summary>
		/// Gets or sets the opacity of the tooltips.
		/// </summary>
		[DefaultValue(1.0)]
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.Opacity", "Gets or sets the opacity of the tooltips.")]
		[TypeConverter(typeof(OpacityConverter))]
		public double Opacity
		{
			get { return hintProvider.Opacity; }
			set { hintProvider.Opacity(value); }
		}

		/// <summary>
		/// Specifies whether the tooltip is visible to the mouse.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.HitTestVisible", "Specifies whether the tooltip is visible to the mouse.")]
		public bool HitTestVisible
		{
			get { return hintProvider.AutoSize; }
			set { hintProvider.AutoSize(value); }
		}

		/// <summary>
		/// The maximum width of the tooltips.
		/// </summary>
		[DefaultValue(0)]
		[LocalizedCategory("Behavior"), LocalizedDescription("ToolTipSettings.MaximumWidth", "The maximum width of the tooltips.")]
		public int MaximumWidth
		{
			get { return hintProvider.BorderWidth; }
			set { hintProvider.BorderWidth(value); }
		}

		/// <summary>
		/// Collection of images that may be shown in the tooltips.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("Appearance"), LocalizedDescription("ToolTipSettings.Images", "Collection of images that may be shown in the tooltips.")]
		public ImageCollection Images
		{
			// Returns the provider's own collection, so changes made here act on the provider
			// directly. With DesignerSerializationVisibility.Content and ShouldSerializeImages,
			// the designer writes the items only when there are any.
			get { return hintProvider.Images; }
		}

		protected
		bool ShouldSerializeImages()
		{
			return (Images.Count > 0);
		}

		#endregion
	}
}
