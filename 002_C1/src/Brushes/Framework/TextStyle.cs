/*
 * Describes how a box of text or an image is laid out and painted in a rectangle: outer margin,
 * optional drop shadow, border ring with rounded corners, gradient fill, background image, inner
 * margin and finally the content. Almost every setter stores its value and then calls Refresh,
 * which rejects changes to a locked style, rebuilds the cached TextFormatFlags from stringFormat
 * and raises Changed. Draw and Measure share stringFormat and the cached flags. Font and colour
 * lookups climb the Element2 parent chain and fall back to one lazily created, locked default
 * style. Under Mono, Measure and DrawContent take extra steps to match GDI text output.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Globalization;

namespace Brushes.Framework
{
  /// <summary>
  /// Lets a property grid expand the style into its own properties. The class is a mutable settings
  /// object: the four side styles, the fill and the StringFormat are owned per instance, and Clone
  /// copies them deeply.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal class TextStyle
  {
    private string text;
    private bool locked;
    private Brush foreBrush;
    private Brush backBrush;
    private Color foreColor;
    private Thickness outerMargin;
    private Thickness border;
    private Thickness innerMargin;
    private Font font;
    /// <summary>
    /// Font descent in pixels, kept in step with font by the Font setter and read back by
    /// GetFontHeight.
    /// </summary>
    private int fontDescent;
    private bool includePadding;
    private BorderStyle2 horizontalAlign;
    private BorderStyle2 verticalAlign;
    private ImageAlignment backgroundAlign;
    private ImageLayout2 backgroundLayout;
    private string formatString;
    private Image image;
    private ImageAlignment imageAlign;
    private ImageLayout2 imageLayout;
    private int fadeDuration;
    private Size minimumSize;
    private int widthLimit;
    private bool hasShadow;
    /// <summary>
    /// Both selection fields start at -1 in the constructor.
    /// </summary>
    private int selectionStart;
    private int selectionLength;
    private Cursor cursor;
    /// <summary>
    /// Holds the Clip, WordWrap, Trimming, HotkeyPrefix, alignment and orientation settings as
    /// flags. Those properties have no fields of their own, so Clone must give the copy its own
    /// StringFormat.
    /// </summary>
    private StringFormat stringFormat;
    /// <summary>
    /// Derived from stringFormat and includePadding, and rebuilt on every Refresh so TextRenderer
    /// calls never see stale flags.
    /// </summary>
    private TextFormatFlags textFormatFlags;
    /// <summary>
    /// Corner radii of the rounded outline, used by AddRoundedRectangle for the outer, inner and
    /// border paths.
    /// </summary>
    private Corners textPadding;
    private BorderFill effect;
    private ResizeMode orientation;
    private RightToLeft rightToLeft;
    private GradientFill fill;
    private int indent;
    private TextEffects host;
    /// <summary>
    /// Side styles: Locked propagates into them, Clone copies them deeply, and HasShadowInHierarchy
    /// looks one level into them.
    /// </summary>
    private TextStyle topStyle;
    private TextStyle leftStyle;
    private TextStyle rightStyle;
    private TextStyle bottomStyle;
    /// <summary>
    /// Shared fallback for font and colour lookups. It is created on the first GetDefault call and
    /// locked at once.
    /// </summary>
    private static TextStyle defaultStyle;
    /// <summary>
    /// Draw's shadow loop uses the same count of four one-pixel offsets.
    /// </summary>
    internal const int ShadowDepth = 4;
    // Mono's TextRenderer measures and draws text unlike GDI: see Measure and DrawContent.
    private static readonly bool MonoText = Type.GetType("Mono.Runtime") != null;

    public event EventHandler Changed;

    /// <summary>
    /// The order matters. stringFormat must exist before any setter runs, because setters call
    /// Refresh, which reads it. Setters whose new value equals the current one return early without
    /// Refresh, which is why textFormatFlags is computed explicitly at the end.
    /// </summary>
    public TextStyle(string text)
    {
      this.selectionStart = -1;
      this.selectionLength = -1;
      this.rightToLeft = RightToLeft.Inherit;
      this.fill = new GradientFill();
      this.text = text;
      // Works on a private copy, so the flag changes below affect only this style.
      this.stringFormat = new StringFormat(StringFormat.GenericTypographic);
      // Clearing NoClip turns clipping on, so the Clip assignment further down finds it already
      // true and does nothing.
      this.stringFormat.FormatFlags &= ~StringFormatFlags.NoClip;
      this.stringFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
      this.stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
      this.BackBrush = System.Drawing.Brushes.Black;
      this.ImageLayout = ImageLayout2.Slice;
      int index;
      // Both selection fields are already -1, so these setters return early.
      this.SelectionLength = index = -1;
      this.SelectionStart = index;
      this.Clip = true;
      Thickness margins;
      this.InnerMargin = margins = Thickness.Empty;
      Thickness borders;
      this.Border = borders = margins;
      this.OuterMargin = borders;
      this.TextPadding = Corners.Empty;
      // Created after Border and TextPadding are set. Draw and Clone skip a null effect.
      this.effect = new BorderFill(this);
      // Needed because some setters above may have returned early and skipped Refresh, so the
      // flags would otherwise keep their default value.
      this.textFormatFlags = TextStyle.ToTextFormatFlags(this.stringFormat, this.includePadding);
    }

    public TextStyle() : this(string.Empty)
    {
    }

    /// <summary>
    /// The setter skips Refresh: changing Text neither checks the lock nor raises Changed.
    /// </summary>
    public string Text
    {
      get { return this.text; }
      set { this.text = value; }
    }

    /// <summary>
    /// Sets the flag on this style and recursively on each non-null side style. The setter itself
    /// never calls Refresh, so it can also unlock a locked style.
    /// </summary>
    public bool Locked
    {
      get { return this.locked; }
      set
      {
        this.locked = value;
        if (this.TopStyle != null)
          this.TopStyle.Locked = value;
        if (this.LeftStyle != null)
          this.LeftStyle.Locked = value;
        if (this.BottomStyle != null)
          this.BottomStyle.Locked = value;
        if (this.RightStyle == null)
          return;
        this.RightStyle.Locked = value;
      }
    }

    /// <summary>
    /// Recomputes fontDescent by scaling the family's cell descent to the font's pixel height. For
    /// example, a descent of 434 in a 2048 em at a height of 13 px gives 13 × 0.212 + 0.5 ≈ 3.26,
    /// stored as 3. A null font leaves a descent of 0.
    /// </summary>
    public Font Font
    {
      get { return this.font; }
      set
      {
        if (this.font == value)
          return;
        this.font = value;
        this.fontDescent = 0;
        if (value != null)
        {
          FontStyle style = value.Style;
          FontFamily fontFamily = value.FontFamily;
          float num = (float) fontFamily.GetCellDescent(style) / (float) fontFamily.GetEmHeight(style);
          this.fontDescent = (int) ((float) value.Height * num + 0.5f);
        }
        this.Refresh();
      }
    }

    public Brush FillBrush
    {
      get { return this.fill.Brush; }
      set
      {
        if (this.fill.Brush == value)
          return;
        this.fill.Brush = value;
        this.Refresh();
      }
    }

    public Image Image
    {
      get { return this.image; }
      set
      {
        if (this.image == value)
          return;
        this.image = value;
        this.Refresh();
      }
    }

    public ImageAlignment ImageAlign
    {
      get { return this.imageAlign; }
      set
      {
        if (this.imageAlign == value)
          return;
        this.imageAlign = value;
        this.Refresh();
      }
    }

    public ImageLayout2 ImageLayout
    {
      get { return this.imageLayout; }
      set
      {
        if (this.imageLayout == value)
          return;
        this.imageLayout = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Caches foreColor for GetForeColor: a SolidBrush gives its colour, and any other brush, or
    /// null, gives Black.
    /// </summary>
    public Brush ForeBrush
    {
      get { return this.foreBrush; }
      set
      {
        if (this.foreBrush == value)
          return;
        this.foreColor = !(value is SolidBrush) ? Color.Black : ((SolidBrush) value).Color;
        this.foreBrush = value;
        this.Refresh();
      }
    }

    public Brush BackBrush
    {
      get { return this.backBrush; }
      set
      {
        if (this.backBrush == value)
          return;
        this.backBrush = value;
        this.Refresh();
      }
    }

    public Thickness InnerMargin
    {
      get { return this.innerMargin; }
      set
      {
        if (this.innerMargin == value)
          return;
        this.innerMargin = value;
        this.Refresh();
      }
    }

    public Thickness Border
    {
      get { return this.border; }
      set
      {
        if (this.border == value)
          return;
        this.border = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Goes through ToColor and ToBrush: a non-solid BackBrush reads as Transparent, and assigning
    /// Transparent sets BackBrush to null, so Draw then paints no border background.
    /// </summary>
    public Color BackColor
    {
      get { return TextStyle.ToColor(this.BackBrush); }
      set { this.BackBrush = TextStyle.ToBrush(value); }
    }

    /// <summary>
    /// No equality check. A non-null value is re-owned by this style and raises Changed. Assigning
    /// null stores it and returns before Refresh.
    /// </summary>
    public BorderFill Effect
    {
      get { return this.effect; }
      set
      {
        this.effect = value;
        if (this.effect == null)
          return;
        this.effect.Owner = this;
        this.Refresh();
      }
    }

    public Corners TextPadding
    {
      get { return this.textPadding; }
      set
      {
        if (this.textPadding == value)
          return;
        this.textPadding = value;
        this.Refresh();
      }
    }

    public Thickness OuterMargin
    {
      get { return this.outerMargin; }
      set
      {
        if (this.outerMargin == value)
          return;
        this.outerMargin = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Stored as the absence of NoClip in stringFormat. ToTextFormatFlags turns NoClip into
    /// TextFormatFlags.NoClipping.
    /// </summary>
    public bool Clip
    {
      get { return (this.stringFormat.FormatFlags & StringFormatFlags.NoClip) == 0; }
      set
      {
        if (this.Clip == value)
          return;
        this.stringFormat.FormatFlags = value ? this.stringFormat.FormatFlags & ~StringFormatFlags.NoClip : this.stringFormat.FormatFlags | StringFormatFlags.NoClip;
        this.Refresh();
      }
    }

    public bool IncludePadding
    {
      get { return this.includePadding; }
      set
      {
        if (this.includePadding == value)
          return;
        this.includePadding = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Mapped onto stringFormat.Alignment: Dotted gives Far, Dashed and Double give Center, and any
    /// other value gives Near. ToTextFormatFlags then turns Far into Right and Center into
    /// HorizontalCenter.
    /// </summary>
    public BorderStyle2 HorizontalAlign
    {
      get { return this.horizontalAlign; }
      set
      {
        if (this.horizontalAlign == value)
          return;
        this.horizontalAlign = value;
        switch (value)
        {
          case BorderStyle2.Dotted:
            this.stringFormat.Alignment = StringAlignment.Far;
            break;
          case BorderStyle2.Dashed:
          case BorderStyle2.Double:
            this.stringFormat.Alignment = StringAlignment.Center;
            break;
          default:
            this.stringFormat.Alignment = StringAlignment.Near;
            break;
        }
        this.Refresh();
      }
    }

    /// <summary>
    /// Same mapping as HorizontalAlign, applied to LineAlignment, which becomes Bottom or
    /// VerticalCenter in the TextRenderer flags.
    /// </summary>
    public BorderStyle2 VerticalAlign
    {
      get { return this.verticalAlign; }
      set
      {
        if (this.verticalAlign == value)
          return;
        this.verticalAlign = value;
        switch (value)
        {
          case BorderStyle2.Dotted:
            this.stringFormat.LineAlignment = StringAlignment.Far;
            break;
          case BorderStyle2.Dashed:
          case BorderStyle2.Double:
            this.stringFormat.LineAlignment = StringAlignment.Center;
            break;
          default:
            this.stringFormat.LineAlignment = StringAlignment.Near;
            break;
        }
        this.Refresh();
      }
    }

    public ImageAlignment BackgroundAlign
    {
      get { return this.backgroundAlign; }
      set
      {
        if (this.backgroundAlign == value)
          return;
        this.backgroundAlign = value;
        this.Refresh();
      }
    }

    public ImageLayout2 BackgroundLayout
    {
      get { return this.backgroundLayout; }
      set
      {
        if (this.backgroundLayout == value)
          return;
        this.backgroundLayout = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Stored as the absence of NoWrap. When the flag is clear, ToTextFormatFlags adds WordBreak.
    /// </summary>
    public bool WordWrap
    {
      get { return (this.stringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0; }
      set
      {
        if (this.WordWrap == value)
          return;
        this.stringFormat.FormatFlags = value ? this.stringFormat.FormatFlags & ~StringFormatFlags.NoWrap : this.stringFormat.FormatFlags | StringFormatFlags.NoWrap;
        this.Refresh();
      }
    }

    public StringTrimming Trimming
    {
      get { return this.stringFormat.Trimming; }
      set
      {
        if (this.stringFormat.Trimming == value)
          return;
        this.stringFormat.Trimming = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Reads a null field as empty. FormatValue applies the format only when the string is
    /// non-empty.
    /// </summary>
    public string FormatString
    {
      get
      {
        if (this.formatString == null)
          return string.Empty;
        return this.formatString;
      }
      set
      {
        if (this.formatString == value)
          return;
        this.formatString = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Stored and refreshed only.
    /// </summary>
    public int WidthLimit
    {
      get { return this.widthLimit; }
      set
      {
        if (this.widthLimit == value)
          return;
        this.widthLimit = value;
        this.Refresh();
      }
    }

    public Size MinimumSize
    {
      get { return this.minimumSize; }
      set
      {
        if (this.minimumSize == value)
          return;
        this.minimumSize = value;
        this.Refresh();
      }
    }

    public int SelectionStart
    {
      get { return this.selectionStart; }
      set
      {
        if (this.selectionStart == value)
          return;
        this.selectionStart = value;
        this.Refresh();
      }
    }

    public int SelectionLength
    {
      get { return this.selectionLength; }
      set
      {
        if (this.selectionLength == value)
          return;
        this.selectionLength = value;
        this.Refresh();
      }
    }

    public Cursor Cursor
    {
      get { return this.cursor; }
      set
      {
        if (this.cursor == value)
          return;
        this.cursor = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Has no equality check, so assigning the same value still refreshes and raises Changed.
    /// </summary>
    public System.Drawing.Text.HotkeyPrefix HotkeyPrefix
    {
      get { return this.stringFormat.HotkeyPrefix; }
      set
      {
        this.stringFormat.HotkeyPrefix = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Any value other than None sets both DirectionRightToLeft and DirectionVertical. Measure then
    /// switches from TextRenderer to MeasureString, and DrawContent picks its drawing path from the
    /// exact value.
    /// </summary>
    public ResizeMode Orientation
    {
      get { return this.orientation; }
      set
      {
        if (value == this.orientation)
          return;
        this.orientation = value;
        StringFormatFlags stringFormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;
        this.stringFormat.FormatFlags = value != ResizeMode.None ? this.stringFormat.FormatFlags | stringFormatFlags : this.stringFormat.FormatFlags & ~stringFormatFlags;
        this.Refresh();
      }
    }

    public RightToLeft RightToLeft
    {
      get { return this.rightToLeft; }
      set
      {
        if (value == this.rightToLeft)
          return;
        this.rightToLeft = value;
        this.Refresh();
      }
    }

    public TextStyle TopStyle
    {
      get { return this.topStyle; }
      set
      {
        if (this.topStyle == value)
          return;
        this.topStyle = value;
        this.Refresh();
      }
    }

    public TextStyle LeftStyle
    {
      get { return this.leftStyle; }
      set
      {
        if (this.leftStyle == value)
          return;
        this.leftStyle = value;
        this.Refresh();
      }
    }

    public TextStyle RightStyle
    {
      get { return this.rightStyle; }
      set
      {
        if (this.rightStyle == value)
          return;
        this.rightStyle = value;
        this.Refresh();
      }
    }

    public TextStyle BottomStyle
    {
      get { return this.bottomStyle; }
      set
      {
        if (this.bottomStyle == value)
          return;
        this.bottomStyle = value;
        this.Refresh();
      }
    }

    public bool HasShadow
    {
      get { return this.hasShadow; }
      set
      {
        if (this.hasShadow == value)
          return;
        this.hasShadow = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Stored and refreshed only.
    /// </summary>
    public int Indent
    {
      get { return this.indent; }
      set
      {
        if (value == this.indent)
          return;
        this.indent = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Time in milliseconds over which the hover overlay of an element fades out; 0 ends it at once.
    /// </summary>
    public int FadeDuration
    {
      get { return this.fadeDuration; }
      set { this.fadeDuration = value; }
    }

    /// <summary>
    /// Created on the first call with an 8 pt Tahoma font and the WindowText brush, then locked.
    /// After that, any setter that reaches Refresh on it throws. Callers wanting an editable copy
    /// take Clone, which unlocks the copy.
    /// </summary>
    public static TextStyle GetDefault()
    {
      if (TextStyle.defaultStyle == null)
      {
        TextStyle.defaultStyle = new TextStyle();
        TextStyle.defaultStyle.Font = new Font("Tahoma", 8f);
        TextStyle.defaultStyle.ForeBrush = SystemBrushes.WindowText;
        TextStyle.defaultStyle.Locked = true;
      }
      return TextStyle.defaultStyle;
    }

    /// <summary>
    /// Same conversion as BackColor, applied to ForeBrush.
    /// </summary>
    public Color ForeColor
    {
      get { return TextStyle.ToColor(this.ForeBrush); }
      set { this.ForeBrush = TextStyle.ToBrush(value); }
    }

    /// <summary>
    /// Start colour of the fill gradient. GetBackColor treats an alpha of 0 here as unset and keeps
    /// searching up the tree.
    /// </summary>
    public Color FillColor
    {
      get { return this.fill.StartColor; }
      set
      {
        if (this.fill.StartColor == value)
          return;
        this.fill.StartColor = value;
        this.Refresh();
      }
    }

    public Placement FillPattern
    {
      get { return this.fill.Style; }
      set
      {
        if (this.fill.Style == value)
          return;
        this.fill.Style = value;
        this.Refresh();
      }
    }

    public Blend FillBlend
    {
      get { return this.fill.Blend; }
      set
      {
        if (this.fill.Blend == value)
          return;
        this.fill.Blend = value;
        this.Refresh();
      }
    }

    public Point FillOffset
    {
      get { return this.fill.CenterPoint; }
      set
      {
        if (this.fill.CenterPoint == value)
          return;
        this.fill.CenterPoint = value;
        this.Refresh();
      }
    }

    public Color GradientColor
    {
      get { return this.fill.EndColor; }
      set
      {
        if (this.fill.EndColor == value)
          return;
        this.fill.EndColor = value;
        this.Refresh();
      }
    }

    public bool FillEnabled
    {
      get { return this.fill.GammaCorrection; }
      set
      {
        if (this.fill.GammaCorrection == value)
          return;
        this.fill.GammaCorrection = value;
        this.Refresh();
      }
    }

    public TextEffects Host
    {
      get { return this.host; }
      set { this.host = value; }
    }

    /// <summary>
    /// Grows a content rectangle by the inner margin, border and outer margin, giving the full box
    /// whose content area matches what Draw reaches after deflating.
    /// </summary>
    public Rectangle InflateBounds(Rectangle bounds)
    {
      bounds = this.innerMargin.Inflate(bounds);
      bounds = this.border.Inflate(bounds);
      bounds = this.outerMargin.Inflate(bounds);
      return bounds;
    }

    /// <summary>
    /// Shrinks a full box by all three thicknesses, giving the same content rectangle Draw computes
    /// before DrawContent.
    /// </summary>
    public Rectangle DeflateBounds(Rectangle bounds)
    {
      bounds = this.innerMargin.Deflate(bounds);
      bounds = this.border.Deflate(bounds);
      bounds = this.outerMargin.Deflate(bounds);
      return bounds;
    }

    /// <summary>
    /// MemberwiseClone shares the font, brushes, image and cursor, and also copies the Changed
    /// subscribers. The fill, stringFormat, effect and side styles are then replaced with copies.
    /// The copy is unlocked first, because assigning the cloned side styles goes through setters
    /// that call Refresh and raise Changed on the clone.
    /// </summary>
    public TextStyle Clone()
    {
      TextStyle style = (TextStyle) this.MemberwiseClone();
      style.fill = this.fill.Clone();
      style.stringFormat = new StringFormat(this.stringFormat);
      style.effect = this.effect == null ? null : this.effect.Clone();
      style.locked = false;
      if (style.TopStyle != null)
        style.TopStyle = style.TopStyle.Clone();
      if (style.LeftStyle != null)
        style.LeftStyle = style.LeftStyle.Clone();
      if (style.RightStyle != null)
        style.RightStyle = style.RightStyle.Clone();
      if (style.BottomStyle != null)
        style.BottomStyle = style.BottomStyle.Clone();
      return style;
    }

    /// <summary>
    /// Assigns every copyable property of source through its setter.
    /// </summary>
    public void CopyFrom(TextStyle source)
    {
      this.CopyProperties(source, false);
    }

    /// <summary>
    /// As CopyFrom, but skips any property whose value equals its DefaultValueAttribute. A property
    /// with no such attribute is compared with null, so its null values are skipped.
    /// </summary>
    public void CopyNonDefaultFrom(TextStyle source)
    {
      this.CopyProperties(source, true);
    }

    protected virtual void OnChanged(EventArgs e)
    {
      if (this.Changed == null)
        return;
      this.Changed(this, e);
    }

    /// <summary>
    /// Paints the layers outside-in, shrinking bounds after each: outer margin, then shadow, then
    /// border ring and edges, then fill and image inside the border, then the inner margin, and
    /// finally content. Content is drawn only when value is non-null and space remains.
    /// </summary>
    internal void Draw(Graphics g, Element2 element, object value, Rectangle bounds)
    {
      bounds = this.outerMargin.Deflate(bounds);
      // Each of four copies of the outline, shifted 1 to 4 px down and right, is filled outside
      // the unshifted outline with black at alpha 110, 80, 50 and 20. The overlaps make the band
      // darker near the box.
      if (this.hasShadow)
      {
        using (GraphicsPath graphicsPath = this.CreateOuterPath(bounds))
        {
          for (int index = 1; index <= 4; ++index)
          {
            Rectangle r = bounds;
            r.Offset(index, index);
            using (GraphicsPath path = this.CreateOuterPath(r))
            {
              using (Region region = new Region(path))
              {
                using (Brush brush = new SolidBrush(Color.FromArgb(140 - index * 30, Color.Black)))
                {
                  region.Exclude(graphicsPath);
                  g.FillRegion(brush, region);
                }
              }
            }
          }
        }
      }
      // With an empty border, neither the back brush nor the edge effect is drawn at all.
      if (!this.border.IsEmpty)
      {
        if (this.backBrush != null)
        {
          // The border path holds the outer and inner outlines as two figures, so the default
          // alternate fill mode paints only the ring between them.
          using (GraphicsPath graphicsPath = this.CreateBorderPath(bounds))
            g.FillPath(this.backBrush, graphicsPath);
        }
        if (this.effect != null && !this.effect.IsEmpty)
          this.effect.DrawEdges(g, bounds, this.textPadding, this.border);
        bounds = this.border.Deflate(bounds);
      }
      if (bounds.Width > 0 && bounds.Height > 0)
      {
        Brush brush = this.fill.GetBrush(bounds);
        if (brush != null)
        {
          using (GraphicsPath graphicsPath = this.CreateInnerPath(bounds))
            g.FillPath(brush, graphicsPath);
        }
        if (this.image != null)
        {
          if (this.textPadding.IsEmpty)
          {
            TextStyle.DrawImage(g, this.image, bounds, this.imageLayout, this.imageAlign);
          }
          else
          {
            // Rounded corners need the image clipped to the inner outline. The previous clip is
            // saved and put back afterwards.
            Region clip = g.Clip;
            using (GraphicsPath graphicsPath = this.CreateInnerPath(bounds))
            {
              using (Region region = new Region(graphicsPath))
              {
                g.IntersectClip(region);
                TextStyle.DrawImage(g, this.image, bounds, this.imageLayout, this.imageAlign);
                g.Clip = clip;
              }
            }
          }
        }
        bounds = this.innerMargin.Deflate(bounds);
        if (bounds.Width > 0 && bounds.Height > 0 && value != null)
          this.DrawContent(g, element, value, bounds);
      }
    }

    /// <summary>
    /// Scale and Clip fall through to the shared code below: the image is sized by the scale
    /// factors, aligned inside bounds, and clipped to bounds only if it spills over. Stretch, the
    /// tile modes and the slice modes draw and return directly. Any other layout draws nothing.
    /// </summary>
    internal static void DrawImage(Graphics g, Image image, Rectangle bounds, ImageLayout2 layout, ImageAlignment align)
    {
      float num1 = 1f;
      float num2 = 1f;
      switch (layout)
      {
        case ImageLayout2.Clip:
          break;
        case ImageLayout2.Stretch:
          g.DrawImage(image, bounds);
          return;
        case ImageLayout2.Tile:
        case ImageLayout2.TileHorizontal:
        case ImageLayout2.TileVertical:
          // TileHorizontal repeats the image along the top only, TileVertical down the left only.
          if (layout == ImageLayout2.TileHorizontal)
            bounds.Height = Math.Min(bounds.Height, image.Height);
          else if (layout == ImageLayout2.TileVertical)
            bounds.Width = Math.Min(bounds.Width, image.Width);
          using (TextureBrush textureBrush = new TextureBrush(image, WrapMode.Tile))
          {
            // Shifts the texture origin to the corner of bounds, so tiles start there rather than
            // at the surface origin.
            textureBrush.TranslateTransform(bounds.X, bounds.Y);
            g.FillRectangle(textureBrush, bounds);
          }
          return;
        case ImageLayout2.Slice:
        case ImageLayout2.SliceHorizontal:
        case ImageLayout2.SliceVertical:
          TextStyle.DrawSliced(g, image, bounds, layout);
          return;
        case ImageLayout2.Scale:
          Size size = image.Size;
          if (size.Width > 0 && size.Height > 0)
          {
            // Uniform scale that fits the whole image. For example, a 100×50 image in 40×40 bounds
            // takes min(0.4, 0.8) = 0.4 and becomes 40×20, then is aligned.
            float num3 = Math.Min((float) bounds.Width / (float) size.Width, (float) bounds.Height / (float) size.Height);
            num1 = num2 = num3;
          }
          break;
        default:
          return;
      }
      Rectangle rectangle = bounds;
      rectangle.Width = (int) ((float) image.Width * num1 + 0.5f);
      rectangle.Height = (int) ((float) image.Height * num2 + 0.5f);
      Rectangle dest = TextStyle.AlignRectangle(bounds, rectangle, align);
      if (bounds.Contains(dest))
      {
        g.DrawImage(image, dest);
        return;
      }
      // A metafile is converted to a bitmap before being drawn under the narrowed clip.
      if (image is Metafile)
        image = new Bitmap(image);
      Region clip = g.Clip;
      g.IntersectClip(bounds);
      g.DrawImage(image, dest);
      g.Clip = clip;
    }

    /// <summary>
    /// A width of -1 means unbounded.
    /// </summary>
    internal Size Measure(Element2 element, Graphics g, object value)
    {
      return this.Measure(element, g, value, -1);
    }

    /// <summary>
    /// Returns the natural size of an image, or of bytes that decode to one. Anything else is
    /// formatted to text and measured. Empty text is measured as "0" with no width limit, and the
    /// width is then reported as 0, so an empty item keeps a line's height. A negative width
    /// becomes int.MaxValue, meaning no wrapping limit.
    /// </summary>
    internal Size Measure(Element2 element, Graphics g, object value, int width)
    {
      Image image = value as Image;
      if (image != null)
        return image.Size;
      byte[] numArray = value as byte[];
      if (numArray != null)
      {
        image = TextStyle.ImageFromBytes(numArray);
        if (image != null)
          return image.Size;
      }
      Font font = TextStyle.GetFont(element);
      string text = this.FormatValue(value);
      // Mono measures a line break on its own as two lines; it ends one empty line.
      if (TextStyle.MonoText && (text == "\r\n" || text == "\n"))
        text = string.Empty;
      bool flag = false;
      if (text == null || text.Length == 0)
      {
        text = "0";
        flag = true;
        width = -1;
      }
      if (width < 0)
        width = int.MaxValue;
      Size size;
      if (this.Orientation != ResizeMode.None)
      {
        // The flag is set for this call and cleared afterwards, so stringFormat stays without it
        // for later DrawString calls.
        this.stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        SizeF sizeF = g.MeasureString(text, font, width, this.stringFormat);
        this.stringFormat.FormatFlags &= ~StringFormatFlags.MeasureTrailingSpaces;
        size = Size.Ceiling(sizeF);
      }
      else
      {
        size = TextRenderer.MeasureText((IDeviceContext) g, text, font, new Size(width, 0), this.textFormatFlags);
        // Mono leaves out the trailing spaces that GDI measures, so words of separate runs would
        // touch: each adds the width of a space.
        int spaces = text.Length - text.TrimEnd(' ').Length;
        // The check spaces < text.Length leaves all-space text alone. For "ab␣␣" two space widths
        // are added.
        if (TextStyle.MonoText && spaces > 0 && spaces < text.Length)
          size.Width += spaces * TextRenderer.MeasureText((IDeviceContext) g, " ", font, new Size(width, 0), this.textFormatFlags).Width;
      }
      if (flag)
        size.Width = 0;
      return size;
    }

    /// <summary>
    /// Looks only at this style and its four direct side styles, not any deeper.
    /// </summary>
    internal bool HasShadowInHierarchy()
    {
      if (!this.HasShadow && (this.TopStyle == null || !this.TopStyle.HasShadow) && (this.LeftStyle == null || !this.LeftStyle.HasShadow) && ((this.RightStyle == null || !this.RightStyle.HasShadow) && (this.BottomStyle == null || !this.BottomStyle.HasShadow)))
        return false;
      return true;
    }

    /// <summary>
    /// Walks from the element to its ancestors and takes the first resolved style that has its own
    /// font. If none has one, it uses the default style's font.
    /// </summary>
    internal static Font GetFont(Element2 element)
    {
      while (element != null)
      {
        TextStyle style = element.ResolveStyle();
        if (style != null && style.font != null)
          return style.font;
        element = element.Parent;
      }
      return TextStyle.GetDefault().font;
    }

    /// <summary>
    /// Returns the descent, not the height, of the font GetFont would choose, because it stops at
    /// the same style. DrawLines subtracts it from the font height to find the baseline.
    /// </summary>
    internal static int GetFontHeight(Element2 element)
    {
      while (element != null)
      {
        TextStyle style = element.ResolveStyle();
        if (style != null && style.font != null)
          return style.fontDescent;
        element = element.Parent;
      }
      return TextStyle.GetDefault().fontDescent;
    }

    /// <summary>
    /// enabled is taken once from the starting element. Inside the loop, element moves to
    /// ancestors. Gray is returned only when the style found is that same element's Style property.
    /// Otherwise the found brush is used even for a disabled element. If nothing is found, a
    /// disabled element gets gray.
    /// </summary>
    internal static Brush GetForeBrush(Element2 element)
    {
      bool enabled = element.IsEnabledInTree;
      while (element != null)
      {
        TextStyle style = element.ResolveStyle();
        if (style != null && style.foreBrush != null)
        {
          if (!enabled && style == element.Style)
            return SystemBrushes.GrayText;
          return style.foreBrush;
        }
        element = element.Parent;
      }
      if (!enabled)
        return SystemBrushes.GrayText;
      return TextStyle.GetDefault().foreBrush;
    }

    /// <summary>
    /// Mirrors GetForeBrush but returns the colour cached by the ForeBrush setter, for TextRenderer
    /// calls and pens.
    /// </summary>
    internal static Color GetForeColor(Element2 element)
    {
      bool enabled = element.IsEnabledInTree;
      while (element != null)
      {
        TextStyle style = element.ResolveStyle();
        if (style != null && style.foreBrush != null)
        {
          if (!enabled && style == element.Style)
            return SystemColors.GrayText;
          return style.foreColor;
        }
        element = element.Parent;
      }
      if (!enabled)
        return SystemColors.GrayText;
      return TextStyle.GetDefault().ForeColor;
    }

    /// <summary>
    /// Takes the first fill start colour with non-zero alpha up the parent chain, falling back to
    /// the default style's fill colour.
    /// </summary>
    internal static Color GetBackColor(Element2 element)
    {
      while (element != null)
      {
        TextStyle style = element.ResolveStyle();
        if (style != null && style.FillColor.A > (byte) 0)
          return style.FillColor;
        element = element.Parent;
      }
      return TextStyle.GetDefault().FillColor;
    }

    /// <summary>
    /// Every setter that reaches this line has already stored its value. The lock check throws
    /// before the flags are rebuilt and before Changed is raised.
    /// </summary>
    internal void Refresh()
    {
      if (this.locked)
        throw new Exception("Cannot change locked style.");
      this.textFormatFlags = TextStyle.ToTextFormatFlags(this.stringFormat, this.includePadding);
      this.OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Strings are drawn by orientation: None uses TextRenderer with the cached flags, Auto uses
    /// DrawString rotated 180 degrees about the centre of bounds, and Fixed uses DrawString
    /// unrotated. Images, or bytes that decode to one, are drawn with the background layout and
    /// alignment. Any other value is formatted to text and drawn with TextRenderer.
    /// </summary>
    private void DrawContent(Graphics g, Element2 element, object value, Rectangle bounds)
    {
      string str = value as string;
      if (str != null)
      {
        switch (this.orientation)
        {
          case ResizeMode.None:
            // Mono needs the ellipsis added and the underline or strikeout drawn by hand.
            // DrawLines must run after DrawText, on the same shortened string.
            if (TextStyle.MonoText)
              str = this.FitEllipsis(g, element, str, bounds);
            TextRenderer.DrawText((IDeviceContext) g, str, TextStyle.GetFont(element), bounds, TextStyle.GetForeColor(element), this.textFormatFlags);
            if (TextStyle.MonoText)
              this.DrawLines(g, element, str, bounds);
            break;
          case ResizeMode.Auto:
            using (Matrix matrix = new Matrix())
            {
              // The previous transform is restored after drawing. The rotation is added to the
              // existing transform.
              Matrix transform = g.Transform;
              matrix.RotateAt(180f, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
              g.MultiplyTransform(matrix);
              g.DrawString(str, TextStyle.GetFont(element), TextStyle.GetForeBrush(element), bounds, this.stringFormat);
              g.Transform = transform;
            }
            break;
          case ResizeMode.Fixed:
            g.DrawString(str, TextStyle.GetFont(element), TextStyle.GetForeBrush(element), bounds, this.stringFormat);
            break;
        }
      }
      else
      {
        Image image = value as Image;
        Image created = null;
        if (image == null)
        {
          byte[] data = value as byte[];
          if (data != null)
            image = created = TextStyle.ImageFromBytes(data);
        }
        if (image != null)
        {
          // A disabled element gets a gray copy. Any bitmap created here, whether decoded or
          // grayed, is disposed after drawing. An Image passed in by the caller is never disposed.
          if (!element.IsEnabledInTree)
          {
            image = TextStyle.CreateDisabledImage(image);
            if (created != null)
              created.Dispose();
            created = image;
          }
          TextStyle.DrawImage(g, image, bounds, this.BackgroundLayout, this.BackgroundAlign);
          if (created != null)
            created.Dispose();
        }
        else
        {
          str = this.FormatValue(value);
          TextRenderer.DrawText((IDeviceContext) g, str, TextStyle.GetFont(element), bounds, TextStyle.GetForeColor(element), this.textFormatFlags);
        }
      }
    }

    /// <summary>
    /// Mono's TextRenderer draws no underline or strikeout, so they are drawn here under or through
    /// the first line of the text, placed in bounds as the text is.
    /// </summary>
    private void DrawLines(Graphics g, Element2 element, string str, Rectangle bounds)
    {
      Font font = TextStyle.GetFont(element);
      // TextFormatFlags.Left and Top are both zero, so each flag test below compares against zero.
      // Only the first line's measured width, capped to bounds, is underlined or struck through.
      if ((font.Style & (FontStyle.Underline | FontStyle.Strikeout)) == FontStyle.Regular || str.Trim().Length == 0)
        return;
      Size size = this.Measure(element, g, str, bounds.Width);
      size.Width = Math.Min(size.Width, bounds.Width);
      int x = bounds.X;
      int y = bounds.Y;
      if ((this.textFormatFlags & TextFormatFlags.HorizontalCenter) != TextFormatFlags.Left)
        x += (bounds.Width - size.Width) / 2;
      else if ((this.textFormatFlags & TextFormatFlags.Right) != TextFormatFlags.Left)
        x += bounds.Width - size.Width;
      if ((this.textFormatFlags & TextFormatFlags.VerticalCenter) != TextFormatFlags.Top)
        y += (bounds.Height - size.Height) / 2;
      else if ((this.textFormatFlags & TextFormatFlags.Bottom) != TextFormatFlags.Top)
        y += bounds.Height - size.Height;
      // Example: y = 10, font height 13 and descent 3 give a baseline of 20. The underline is then
      // drawn at 21 and the strikeout at 20 − 3 = 17.
      int baseline = y + font.Height - TextStyle.GetFontHeight(element);
      using (Pen pen = new Pen(TextStyle.GetForeColor(element)))
      {
        if (font.Underline)
          g.DrawLine(pen, x, baseline + 1, x + size.Width - 1, baseline + 1);
        if (font.Strikeout)
          g.DrawLine(pen, x, baseline - font.Height / 4, x + size.Width - 1, baseline - font.Height / 4);
      }
    }

    /// <summary>
    /// Mono's TextRenderer cuts text that is too wide without an ellipsis: with an ellipsis flag the
    /// text is shortened here until it fits with one.
    /// </summary>
    private string FitEllipsis(Graphics g, Element2 element, string str, Rectangle bounds)
    {
      // Returns str unchanged when no ellipsis flag is set or the text already fits. Otherwise it
      // drops one character at a time, trimming trailing whitespace, and re-measures with the
      // ellipsis each time. The result can be the ellipsis alone. Each step costs one measurement.
      if ((this.textFormatFlags & (TextFormatFlags.EndEllipsis | TextFormatFlags.WordEllipsis | TextFormatFlags.PathEllipsis)) == TextFormatFlags.Left || this.Measure(element, g, str).Width <= bounds.Width)
        return str;
      string text = str.TrimEnd();
      while (text.Length > 0 && this.Measure(element, g, text + "\u2026").Width > bounds.Width)
        text = text.Substring(0, text.Length - 1).TrimEnd();
      return text + "\u2026";
    }

    /// <summary>
    /// Returns strings as they are. IFormattable values use FormatString with the current culture
    /// when a format is set, null becomes empty, and anything else uses ToString.
    /// </summary>
    private string FormatValue(object value)
    {
      string str = value as string;
      if (str != null)
        return str;
      IFormattable formattable = value as IFormattable;
      if (formattable != null && this.FormatString.Length > 0)
        return formattable.ToString(this.FormatString, (IFormatProvider) CultureInfo.CurrentCulture);
      if (value == null)
        return string.Empty;
      return value.ToString();
    }

    /// <summary>
    /// Full-size rounded outline with the unreduced corner radii, also used for the shadow copies.
    /// </summary>
    internal GraphicsPath CreateOuterPath(Rectangle bounds)
    {
      GraphicsPath path = new GraphicsPath();
      this.AddRoundedRectangle(path, bounds, Thickness.Empty);
      return path;
    }

    /// <summary>
    /// Each corner radius is reduced by the border thickness on that side, so the inner curve
    /// follows the outer one.
    /// </summary>
    private GraphicsPath CreateInnerPath(Rectangle bounds)
    {
      GraphicsPath path = new GraphicsPath();
      this.AddRoundedRectangle(path, bounds, this.border);
      return path;
    }

    /// <summary>
    /// Outer outline plus inner outline as a second figure, forming a ring. When the border leaves
    /// no interior, only the outer figure remains.
    /// </summary>
    private GraphicsPath CreateBorderPath(Rectangle bounds)
    {
      GraphicsPath graphicsPath = this.CreateOuterPath(bounds);
      bounds = this.border.Deflate(bounds);
      if (bounds.Width > 0 && bounds.Height > 0)
      {
        graphicsPath.CloseFigure();
        this.AddRoundedRectangle(graphicsPath, bounds, this.border);
      }
      return graphicsPath;
    }

    /// <summary>
    /// Traces clockwise from the top edge: top line, then top-right arc from 270°, right line,
    /// bottom-right arc from 0°, bottom line, bottom-left arc from 90°, left line, and top-left arc
    /// from 180°. Each radius is the corner value minus margin on that axis. For example, a LeftTop
    /// of 6 with a left border of 2 gives a radius of 4. Arcs are skipped when their rectangle is
    /// too small.
    /// </summary>
    private void AddRoundedRectangle(GraphicsPath path, Rectangle bounds, Thickness margin)
    {
      Corners corners = this.textPadding;
      Rectangle rect1 = this.GetCornerRect(bounds, corners.LeftTop - margin.Left, corners.LeftTop - margin.Top);
      Rectangle rect2 = this.GetCornerRect(bounds, corners.RightTop - margin.Right, corners.RightTop - margin.Top);
      Rectangle rect3 = this.GetCornerRect(bounds, corners.LeftBottom - margin.Left, corners.LeftBottom - margin.Bottom);
      Rectangle rect4 = this.GetCornerRect(bounds, corners.RightBottom - margin.Right, corners.RightBottom - margin.Bottom);
      // GetCornerRect places every rectangle at the top-left of bounds, so the right and bottom
      // corners are moved into place here.
      rect2.X = bounds.Right - rect2.Width;
      rect4.X = bounds.Right - rect4.Width;
      rect3.Y = bounds.Bottom - rect3.Height;
      rect4.Y = bounds.Bottom - rect4.Height;
      path.AddLine(rect1.X + rect1.Width / 2, rect1.Y, rect2.X + rect2.Width / 2, rect2.Y);
      if (rect2.Width > 1 && rect2.Height > 0)
        path.AddArc(rect2.X, rect2.Y, rect2.Width - 1, rect2.Height, 270f, 90f);
      path.AddLine(rect2.Right, rect2.Y + rect2.Height / 2, rect4.Right, rect4.Bottom - rect4.Height / 2);
      if (rect4.Width > 1 && rect4.Height > 1)
        path.AddArc(rect4.X, rect4.Y, rect4.Width - 1, rect4.Height - 1, 0.0f, 90f);
      path.AddLine(rect4.Right - rect4.Width / 2, rect4.Bottom, rect3.X + rect3.Width / 2, rect3.Bottom);
      if (rect3.Width > 0 && rect3.Height > 1)
        path.AddArc(rect3.X, rect3.Y, rect3.Width, rect3.Height - 1, 90f, 90f);
      path.AddLine(rect3.X, rect3.Bottom - rect3.Height / 2, rect1.X, rect1.Y + rect1.Height / 2);
      if (rect1.Width <= 0 || rect1.Height <= 0)
        return;
      path.AddArc(rect1.X, rect1.Y, rect1.Width, rect1.Height, 180f, 90f);
    }

    /// <summary>
    /// The diameter is twice the radius, clamped between 0 and half the bounds. For example, in
    /// 30×10 bounds a radius of 4 gives min(15, 8) = 8 wide and min(5, 8) = 5 high.
    /// </summary>
    private Rectangle GetCornerRect(Rectangle bounds, int radiusX, int radiusY)
    {
      bounds.Width = Math.Max(0, Math.Min(bounds.Width / 2, 2 * radiusX));
      bounds.Height = Math.Max(0, Math.Min(bounds.Height / 2, 2 * radiusY));
      return bounds;
    }

    /// <summary>
    /// Translates the GDI+ StringFormat into TextRenderer flags: NoClip becomes NoClipping, no
    /// padding becomes NoPadding, and wrapping becomes WordBreak. Each trimming mode except None
    /// adds SingleLine, plus WordBreak, PathEllipsis or WordEllipsis. Far and Center alignments
    /// become Right/Bottom or the centring flags. Hotkey None and Hide become NoPrefix and
    /// HidePrefix. The base flags keep the caller's clip and translation.
    /// </summary>
    private static TextFormatFlags ToTextFormatFlags(StringFormat format, bool includePadding)
    {
      TextFormatFlags textFormatFlags = TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
      if ((format.FormatFlags & StringFormatFlags.NoClip) != 0)
        textFormatFlags |= TextFormatFlags.NoClipping;
      if (!includePadding)
        textFormatFlags |= TextFormatFlags.NoPadding;
      if ((format.FormatFlags & StringFormatFlags.NoWrap) == 0)
        textFormatFlags |= TextFormatFlags.WordBreak;
      switch (format.Trimming)
      {
        case StringTrimming.Character:
        case StringTrimming.Word:
          textFormatFlags |= TextFormatFlags.SingleLine;
          textFormatFlags |= TextFormatFlags.WordBreak;
          break;
        case StringTrimming.EllipsisPath:
          textFormatFlags |= TextFormatFlags.SingleLine;
          textFormatFlags |= TextFormatFlags.PathEllipsis;
          break;
        case StringTrimming.EllipsisCharacter:
        case StringTrimming.EllipsisWord:
          textFormatFlags |= TextFormatFlags.SingleLine;
          textFormatFlags |= TextFormatFlags.WordEllipsis;
          break;
      }
      switch (format.Alignment)
      {
        case StringAlignment.Center:
          textFormatFlags |= TextFormatFlags.HorizontalCenter;
          break;
        case StringAlignment.Far:
          textFormatFlags |= TextFormatFlags.Right;
          break;
      }
      switch (format.LineAlignment)
      {
        case StringAlignment.Center:
          textFormatFlags |= TextFormatFlags.VerticalCenter;
          break;
        case StringAlignment.Far:
          textFormatFlags |= TextFormatFlags.Bottom;
          break;
      }
      switch (format.HotkeyPrefix)
      {
        case System.Drawing.Text.HotkeyPrefix.None:
          textFormatFlags |= TextFormatFlags.NoPrefix;
          break;
        case System.Drawing.Text.HotkeyPrefix.Hide:
          textFormatFlags |= TextFormatFlags.HidePrefix;
          break;
      }
      return textFormatFlags;
    }

    /// <summary>
    /// Copies every public read/write instance property by reflection, except "Name", "Locked" and those
    /// hidden from designer serialisation. Each assignment runs its setter, so a locked target
    /// throws and Changed fires once per changed property.
    /// </summary>
    private void CopyProperties(TextStyle source, bool skipDefaults)
    {
      // Empty index array for non-indexed property access.
      object[] objArray = new object[0];
      foreach (PropertyInfo propertyInfo in typeof (TextStyle).GetProperties(BindingFlags.Instance | BindingFlags.Public))
      {
        if (!(propertyInfo.Name == "Name") && propertyInfo.Name != "Locked" && TextStyle.IsCopyable(propertyInfo))
        {
          object obj1 = propertyInfo.GetValue(source, objArray);
          if (skipDefaults)
          {
            object obj2 = null;
            object[] customAttributes = propertyInfo.GetCustomAttributes(typeof (DefaultValueAttribute), true);
            if (customAttributes.Length > 0)
              obj2 = ((DefaultValueAttribute) customAttributes[0]).Value;
            if (object.Equals(obj2, obj1))
              continue;
          }
          // Cloneable class values are copied, so the target does not share them with source.
          // Other reference values, such as fonts and images, are assigned as they are.
          if (propertyInfo.PropertyType.IsClass && obj1 != null)
          {
            ICloneable iCloneable = obj1 as ICloneable;
            if (iCloneable != null)
              obj1 = iCloneable.Clone();
          }
          propertyInfo.SetValue(this, obj1, objArray);
        }
      }
    }

    /// <summary>
    /// A property qualifies only if it has both a getter and a setter and is not marked Hidden for
    /// designer serialisation.
    /// </summary>
    private static bool IsCopyable(PropertyInfo property)
    {
      if (!property.CanRead || !property.CanWrite)
        return false;
      object[] customAttributes = property.GetCustomAttributes(typeof (DesignerSerializationVisibilityAttribute), true);
      if (customAttributes.Length > 0 && ((DesignerSerializationVisibilityAttribute) customAttributes[0]).Visibility == DesignerSerializationVisibility.Hidden)
        return false;
      return true;
    }

    /// <summary>
    /// When the array is at least 80 bytes and starts with a fixed two-byte header, the image is
    /// taken to begin at a two-byte marker. The marker is tried first at offset 78, then searched
    /// for from an offset built from bytes 2 and 14. If no marker is found, the method returns
    /// null. Other arrays are read whole. Any decoding failure also gives null. The stream is left
    /// open because GDI+ reads from it for the image's lifetime.
    /// </summary>
    private static Image ImageFromBytes(byte[] data)
    {
      if (data == null)
        return null;
      int index = 0;
      if (data.Length >= 80 && data[0] == 21 && data[1] == 28)
      {
        index = 78;
        if (data[index] != 66 || data[index + 1] != 77)
        {
          index = data[2] + data[14];
          for (; index < data.Length - 1 && (data[index] != 66 || data[index + 1] != 77); ++index)
            ;
        }
        if (index >= data.Length - 1 || data[index] != 66 || data[index + 1] != 77)
          return null;
      }
      try
      {
        MemoryStream memoryStream = new MemoryStream(data, index, data.Length - index);
        return Image.FromStream(memoryStream);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Starts at the top-left of bounds and shifts by the leftover space: all of it for Right or
    /// Bottom, half for Center. Example: bounds 100 wide with an image 40 wide leave 60, so
    /// CenterTop shifts by 30. A larger image leaves negative space and moves up or left, which
    /// DrawImage then clips.
    /// </summary>
    private static Rectangle AlignRectangle(Rectangle bounds, Rectangle rect, ImageAlignment align)
    {
      int x = bounds.Width - rect.Width;
      int y = bounds.Height - rect.Height;
      switch (align)
      {
        case ImageAlignment.RightTop:
          rect.Offset(x, 0);
          break;
        case ImageAlignment.CenterTop:
          rect.Offset(x / 2, 0);
          break;
        case ImageAlignment.LeftCenter:
          rect.Offset(0, y / 2);
          break;
        case ImageAlignment.CenterCenter:
          rect.Offset(x / 2, y / 2);
          break;
        case ImageAlignment.RightCenter:
          rect.Offset(x, y / 2);
          break;
        case ImageAlignment.LeftBottom:
          rect.Offset(0, y);
          break;
        case ImageAlignment.CenterBottom:
          rect.Offset(x / 2, y);
          break;
        case ImageAlignment.RightBottom:
          rect.Offset(x, y);
          break;
      }
      return rect;
    }

    /// <summary>
    /// Nine-slice drawing: corners are copied unscaled, edges are stretched along one axis, and the
    /// centre is stretched along both. The corner size is a third of the smaller of the image and
    /// the bounds, at least 1. For example, a 30×30 image in 60×12 bounds gives 10×4.
    /// SliceHorizontal zeroes the height and leaves three columns. SliceVertical zeroes the width
    /// and leaves three rows.
    /// </summary>
    private static void DrawSliced(Graphics g, Image image, Rectangle bounds, ImageLayout2 layout)
    {
      Size size = new Size(Math.Max(1, Math.Min(image.Width / 3, bounds.Width / 3)), Math.Max(1, Math.Min(image.Height / 3, bounds.Height / 3)));
      switch (layout)
      {
        case ImageLayout2.SliceHorizontal:
          size.Height = 0;
          break;
        case ImageLayout2.SliceVertical:
          size.Width = 0;
          break;
      }
      if (size.Height > 0 && size.Width > 0)
      {
        Rectangle s = new Rectangle(bounds.Location, size);
        Rectangle srcRect = new Rectangle(Point.Empty, size);
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
        s.X = bounds.Right - size.Width;
        srcRect.X = image.Width - size.Width;
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
        s = new Rectangle(new Point(bounds.X, bounds.Bottom - size.Height), size);
        srcRect = new Rectangle(new Point(0, image.Height - size.Height), size);
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
        s.X = bounds.Right - size.Width;
        srcRect.X = image.Width - size.Width;
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
      }
      if (size.Height > 0)
      {
        Rectangle s = new Rectangle(bounds.X + size.Width, bounds.Y, bounds.Width - 2 * size.Width, size.Height);
        Rectangle srcRect = new Rectangle(size.Width, 0, image.Width - 2 * size.Width, size.Height);
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
        s.Y = bounds.Bottom - size.Height;
        srcRect.Y = image.Height - size.Height;
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
      }
      if (size.Width > 0)
      {
        Rectangle s = new Rectangle(bounds.X, bounds.Y + size.Height, size.Width, bounds.Height - 2 * size.Height);
        Rectangle srcRect = new Rectangle(0, size.Height, size.Width, image.Height - 2 * size.Height);
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
        s.X = bounds.Right - size.Width;
        srcRect.X = image.Width - size.Width;
        g.DrawImage(image, s, srcRect, GraphicsUnit.Pixel);
      }
      Rectangle s1 = new Rectangle(bounds.X + size.Width, bounds.Y + size.Height, bounds.Width - 2 * size.Width, bounds.Height - 2 * size.Height);
      Rectangle srcRect1 = new Rectangle(size.Width, size.Height, image.Width - 2 * size.Width, image.Height - 2 * size.Height);
      g.DrawImage(image, s1, srcRect1, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Only a SolidBrush has a single colour. Any other brush, or null, reads as Transparent.
    /// </summary>
    internal static Color ToColor(Brush brush)
    {
      SolidBrush solidBrush = brush as SolidBrush;
      if (solidBrush != null)
        return solidBrush.Color;
      return Color.Transparent;
    }

    /// <summary>
    /// Transparent maps to a null brush, which Draw treats as nothing to paint.
    /// </summary>
    internal static Brush ToBrush(Color color)
    {
      if (!object.Equals(color, Color.Transparent))
        return new SolidBrush(color);
      return null;
    }

    /// <summary>
    /// Copies the image into a new bitmap and draws the disabled rendering of the source over it at
    /// the origin. The caller owns and disposes the result.
    /// </summary>
    private static Image CreateDisabledImage(Image image)
    {
      Bitmap bitmap = new Bitmap(image);
      using (Graphics graphics = Graphics.FromImage(bitmap))
        ControlPaint.DrawImageDisabled(graphics, image, 0, 0, Color.Transparent);
      return bitmap;
    }
  }
}
