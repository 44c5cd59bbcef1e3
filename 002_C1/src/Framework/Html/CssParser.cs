/*
 * Turns CSS text into a table of rules keyed by lower-cased selector. Each rule is a Hashtable
 * from CssPropertyKey to a value that is already converted, such as a float, bool, Brush,
 * Thickness, Cursor or int. The constructor loads the built-in default sheet first, and each later
 * ParseStyleSheet call merges on top of it per property. LoadImport re-enters ParseStyleSheet, and
 * the importing list stops a sheet from reading itself again. GetRule hands out a rule, and
 * DeriveStyle or ApplyDeclarations copy its values onto a TextStyle. The keyword tables are static
 * and shared by every instance, while the rules and the import list belong to one parser.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Brushes.Framework;

namespace Framework.Html
{
	// Parser for a subset of CSS2
	internal class CssParser 
	{
		/// <summary>
		/// Every constructor parses this sheet before any caller sheet, so its rules are the base
		/// that later sheets extend or override property by property. Group and single rules merge:
		/// "H1,...,H6" gives h1 Bold=true, and the later "H1" rule adds FontSize=24, so rules["h1"]
		/// holds both.
		/// </summary>
		static string default_css = @"H1,H2,H3,H4,H5,H6 { font-weight:bold; }
              H1 		        { font-size:24pt; }
              H2                { font-size:18pt; }
              H3,BIG 		    { font-size:14pt; }
              H4 		        { font-size:12pt; }
              H5		        { font-size:10pt; }
              H6,SMALL		    { font-size:8pt; }
              PRE,XMP,LISTING   { white-space:pre;font-family:Courier New; }
              LISTING           { font-size:8pt; }
              CENTER            { text-align:center; }
              BLOCKQUOTE        { margin-left:30pt;margin-right:20pt; }
              OL,UL,DIR,MENU    { margin-left:30pt; }
              A                 { color:blue;text-decoration:underline;cursor:hand; }
              DT                { margin-left:0pt; }
              DD                { margin-left:30pt; }

              B,STRONG                      { font-weight:bold; }
              I,EM,ADDRESS,CITE,DFN,VAR     { font-style:italic; }
              U,INS                         { text-decoration:underline; }
              S,STRIKE,DEL                  { text-decoration:line-through; }
              CODE,TT,KBD,SAMP              { font-family:Courier New; }";

		/// <summary>
		/// The static constructor fills these keyword tables once. Most of them compare keys
		/// ignoring case; htmlFontSizes is keyed by boxed ints.
		/// </summary>
		static Hashtable textAlignments;
		static Hashtable verticalAlignments;
		static Hashtable fontSizeNames;
		static Hashtable fontStyles;
		static Hashtable fontWeights;
		static Hashtable htmlFontSizes;
		static Hashtable borderStyles;
		static Hashtable borderWidths;
		static Hashtable cursors;

		static Regex r1;
		static Regex r2;

		/// <summary>
		/// Maps a lower-cased selector to its declarations table. It grows across the default
		/// sheet, caller sheets and imports.
		/// </summary>
		Hashtable rules;
		// The imports being read, so that a sheet importing itself, directly or through another
		// sheet, is not read again.
		ArrayList importing = new ArrayList();
		/// <summary>
		/// Passed unchanged to ResourceFetcher.LoadTextRelative when an import is resolved.
		/// </summary>
		string baseUrl;
		bool resourceFlag;

		/// <summary>
		/// Shared by every ParseColor call.
		/// </summary>
		static ColorConverter colorConverter = new ColorConverter();

		static CssParser()
		{
			// The body class [^*]* stops at the first '*', so this matches only comments whose
			// text contains no star.
			r1 = new Regex(@"/\*[^*]*\*/", RegexOptions.Compiled);
			// Group 1 captures the quoted target: @import "theme.css"; yields theme.css.
			r2 = new Regex(@"@import\s*""?([^""]+)""?", RegexOptions.Compiled);
			//
			textAlignments = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// Callers look values up through GetTextAlignment. "middle" is an alias for "center"
			// and gets the same value.
			textAlignments["left"] = BorderStyle2.Solid;
			textAlignments["center"] = BorderStyle2.Dashed;
			textAlignments["middle"] = BorderStyle2.Dashed;
			textAlignments["right"] = BorderStyle2.Dotted;
			textAlignments["justify"] = BorderStyle2.Double;
			//
			verticalAlignments = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// Read through GetVerticalAlignment. The "text-" variants share the values of top and
			// bottom.
			verticalAlignments["middle"] = BorderStyle2.Dashed;
			verticalAlignments["top"] = BorderStyle2.Solid;
			verticalAlignments["bottom"] = BorderStyle2.Dotted;
			verticalAlignments["text-top"] = BorderStyle2.Solid;
			verticalAlignments["text-bottom"] = BorderStyle2.Dotted;
			//
			fontSizeNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// Keywords map to fixed point sizes. "larger" and "smaller" are also fixed (24 and 10)
			// and do not depend on the parent font.
			fontSizeNames["xx-small"] = 8f;
			fontSizeNames["x-small"] = 10f;
			fontSizeNames["small"] = 12f;
			fontSizeNames["medium"] = 14f;
			fontSizeNames["large"] = 18f;
			fontSizeNames["x-large"] = 24f;
			fontSizeNames["xx-large"] = 36f;
			fontSizeNames["larger"] = 24f;
			fontSizeNames["smaller"] = 10f;
			//
			fontStyles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// The value is the Italic flag: oblique and italic both count as italic.
			fontStyles["normal"] = false;
			fontStyles["oblique"] = true;
			fontStyles["italic"] = true;
			//
			fontWeights = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// The value is the Bold flag, so "bolder" and "lighter" are treated as plain bold and
			// plain normal.
			fontWeights["normal"] = false;
			fontWeights["bold"] = true;
			fontWeights["bolder"] = true;
			fontWeights["lighter"] = false;
			//
			htmlFontSizes = new Hashtable();
			// Maps HTML font levels 1 to 7 to points. ParseFontSize clamps into this range before
			// the lookup, so every lookup finds a key.
			htmlFontSizes[1] = 8f;
			htmlFontSizes[2] = 10f;
			htmlFontSizes[3] = 12f;
			htmlFontSizes[4] = 14f;
			htmlFontSizes[5] = 18f;
			htmlFontSizes[6] = 24f;
			htmlFontSizes[7] = 36f;
			//
			borderStyles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// ParseBorderColor only tests membership here, to skip style words inside a border
			// value. It treats "none" on its own.
			borderStyles["dashed"] = 0;
			borderStyles["dotted"] = 1;
			borderStyles["double"] = 2;
			borderStyles["groove"] = 3;
			borderStyles["hidden"] = 4;
			borderStyles["inset"] = 5;
			borderStyles["none"] = 6;
			borderStyles["outset"] = 7;
			borderStyles["ridge"] = 8;
			borderStyles["solid"] = 9;
			borderStyles["inherit"] = 10;
			//
			borderWidths = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// Width keywords are stored as digit strings so MergeBoxSpacing can handle them like a
			// typed width. For example, "thin" becomes "2", and then a uniform Thickness(2)
			// through int.Parse.
			borderWidths["thin"] = "2";
			borderWidths["medium"] = "4";
			borderWidths["thick"] = "6";
			borderWidths["inherit"] = "1";
			//
			cursors = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// Maps CSS cursor names to WinForms cursors, and several names share one cursor. For
			// example, "pointer" and "hand" both give Cursors.Hand, and "no-drop" and
			// "not-allowed" both give Cursors.No.
			cursors["all-scroll"] = Cursors.NoMove2D;
			cursors["col-resize"] = Cursors.VSplit;
			cursors["crosshair"] = Cursors.Cross;
			cursors["default"] = Cursors.Default;
			cursors["e-resize"] = Cursors.SizeWE;
			cursors["hand"] = Cursors.Hand;
			cursors["help"] = Cursors.Help;
			cursors["move"] = Cursors.SizeAll;
			cursors["n-resize"] = Cursors.SizeNS;
			cursors["ne-resize"] = Cursors.SizeNESW;
			cursors["no-drop"] = Cursors.No;
			cursors["not-allowed"] = Cursors.No;
			cursors["nw-resize"] = Cursors.SizeNWSE;
			cursors["pointer"] = Cursors.Hand;
			cursors["progress"] = Cursors.WaitCursor;
			cursors["row-resize"] = Cursors.HSplit;
			cursors["s-resize"] = Cursors.SizeNS;
			cursors["se-resize"] = Cursors.SizeNWSE;
			cursors["sw-resize"] = Cursors.SizeNESW;
			cursors["text"] = Cursors.IBeam;
			cursors["vertical-text"] = Cursors.IBeam;
			cursors["w-resize"] = Cursors.SizeWE;
			cursors["wait"] = Cursors.WaitCursor;
		}

		/// <summary>
		/// Created the first time ParseColor sees "lighter" or "darker". The same instance is then
		/// returned to every caller.
		/// </summary>
		static Brush lighterBrush;
		static Brush darkerBrush;

		public CssParser(string baseUrl, bool resourceFlag)
		{
			// The comparer ignores case, so GetRule("H1") finds the rule stored as "h1".
			rules = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			this.baseUrl = baseUrl;
			this.resourceFlag = resourceFlag;
			// The defaults go in before any caller sheet, so a caller rule for the same selector
			// and property overwrites them.
			ParseStyleSheet(default_css);
		}

		public Hashtable GetRule(string selector)
		{
			// Returns the stored table itself, so a caller who changes it changes the rule for
			// later lookups. An unknown selector gives null.
			return rules[selector] as Hashtable;
		}

		public static TextStyle CreateStyle()
		{
			// New styles start with Clip off. DeriveStyle uses this when it has no base style.
			TextStyle style = new TextStyle();
			style.Clip = false;
			return style;
		}

		public static TextStyle DeriveStyle(TextStyle baseStyle, Element2 element, Hashtable declarations)
		{
			// Cloning leaves the base style, which may be shared by a parent, unchanged.
			TextStyle style = baseStyle != null ? baseStyle.Clone() : CreateStyle();
			ApplyDeclarations(style, element, declarations);
			return style;
		}

		public static void ApplyDeclarations(TextStyle style, Element2 element, Hashtable declarations)
		{
			if (declarations != null)
			{
				// The font is built in a local and written to the style once at the end, and only
				// if some font key was present; otherwise the style keeps its own Font object.
				bool fontChanged = false;
				Font font = style.Font;
				if (font == null)
				{
					// With no font on the style, the element's default font from TextStyle.GetFont
					// is the starting point.
					font = TextStyle.GetFont(element);
				}
				// Hashtable order is not fixed. Each font case changes one aspect and keeps the
				// others from the current font, so the final font is the same in any order.
				foreach (CssPropertyKey key in declarations.Keys)
				{
					object value = declarations[key];
					// A null value is skipped, so that property stays as inherited from the base
					// style.
					if (value != null)
					{
						switch (key)
						{
							case CssPropertyKey.FontFamily:
								fontChanged = true;
								font = new Font((string)value, font.Size, font.Style);
								break;
							case CssPropertyKey.FontSize:
								fontChanged = true;
								font = new Font(font.Name, (float)value, font.Style);
								break;
							case CssPropertyKey.Bold:
								fontChanged = true;
								font = ApplyFontStyle(font, FontStyle.Bold, (bool)value);
								break;
							case CssPropertyKey.Italic:
								fontChanged = true;
								font = ApplyFontStyle(font, FontStyle.Italic, (bool)value);
								break;
							case CssPropertyKey.Underline:
								fontChanged = true;
								font = ApplyFontStyle(font, FontStyle.Underline, (bool)value);
								break;
							case CssPropertyKey.Strikeout:
								fontChanged = true;
								font = ApplyFontStyle(font, FontStyle.Strikeout, (bool)value);
								break;
							case CssPropertyKey.BackColor:
								style.FillBrush = (Brush)value;
								break;
							case CssPropertyKey.Color:
								style.ForeBrush = (Brush)value;
								break;
							case CssPropertyKey.TextAlign:
								style.HorizontalAlign = (BorderStyle2)value;
								break;
							case CssPropertyKey.VerticalAlign:
								style.VerticalAlign = (BorderStyle2)value;
								break;
							case CssPropertyKey.WordWrap:
								style.WordWrap = (bool)value;
								break;
							case CssPropertyKey.TextIndent:
								style.WidthLimit = (int)value;
								break;
							case CssPropertyKey.Width:
								style.SelectionStart = (int)value;
								break;
							case CssPropertyKey.Height:
								style.SelectionLength = (int)value;
								break;
							case CssPropertyKey.BorderColor:
								style.BackBrush = (Brush)value;
								break;
							case CssPropertyKey.Border:
								style.Border = (Thickness)value;
								break;
							case CssPropertyKey.Margin:
								style.OuterMargin = (Thickness)value;
								break;
							case CssPropertyKey.Padding:
								style.InnerMargin = (Thickness)value;
								break;
							case CssPropertyKey.Cursor:
								style.Cursor = (Cursor)value;
								break;
							case CssPropertyKey.LineHeight:
								// The line height becomes a minimum height with zero width.
								style.MinimumSize = new Size(0, (int)value);
								break;
							case CssPropertyKey.PageBreakBefore:
								// Page-break flags are only ever ORed into Host. A false value
								// leaves the bits already set.
								if ((bool)value)
								{
									style.Host = style.Host | TextEffects.Underline;
								}
								break;
							case CssPropertyKey.PageBreakAfter:
								if ((bool)value)
								{
									style.Host = style.Host | TextEffects.Strikeout;
								}
								break;
							case CssPropertyKey.Direction:
								// Holds Yes, No or Inherit, as set by ApplyProperty for
								// "direction".
								style.RightToLeft = (RightToLeft)value;
								break;
						}
					}
				}
				if (fontChanged)
				{
					style.Font = font;
				}
			}
		}

		public void ParseStyleSheet(string css)
		{
			// Null or empty text leaves the existing rules untouched.
			if (css == null || css.Length == 0)
			{
				return;
			}
			// Comments go first so that braces or colons inside them are not read as rules.
			css = r1.Replace(css, string.Empty);
			// Imports are loaded before this sheet's own rules, so on a conflict the local rules
			// overwrite the imported ones. The rules start after the last import's ';'.
			int pos = 0;
			if (css.IndexOf("@import") > -1)
			{
				foreach (Match match in r2.Matches(css))
				{
					string url = match.Groups[1].Value;
					LoadImport(url);
					// After each match, pos moves past the next ';'. The last import therefore
					// decides where the rules begin.
					pos = css.IndexOf(';', match.Index + match.Length) + 1;
				}
			}
			while (pos < css.Length)
			{
				// Text up to '{' is a selector list and text up to '}' is its body. A missing
				// brace ends parsing, and the rules stored so far stay.
				int end = css.IndexOf('{', pos);
				if (end < 0)
				{
					return;
				}
				string[] selectors = css.Substring(pos, end - pos).Split(',');
				for (int i = 0; i < selectors.Length; i++)
				{
					// Lower-casing keeps keys in one form, although the rules table also ignores
					// case.
					selectors[i] = selectors[i].Trim().ToLower();
				}
				pos = end + 1;
				end = css.IndexOf('}', pos);
				if (end < 0)
				{
					return;
				}
				string body = css.Substring(pos, end - pos);
				// One declarations table is built per body and shared by all of that body's
				// selectors.
				Hashtable declarations = ParseDeclarations(body);
				foreach (string selector in selectors)
				{
					Hashtable rule = rules[selector] as Hashtable;
					if (rule == null)
					{
						// A selector seen for the first time gets a clone. A later merge into this
						// selector's rule then cannot reach other selectors that shared the same
						// body.
						rules[selector] = declarations.Clone();
						continue;
					}
					// For an existing rule, each property in the new body overwrites that
					// property, and the other properties are kept.
					foreach (object key in declarations.Keys)
					{
						rule[key] = declarations[key];
					}
				}
				pos = end + 1;
			}
		}

		/// <summary>
		/// Any failure to load or parse the import is swallowed, so a missing file does not stop
		/// the sheet that imports it. An import of a sheet that is being read is skipped.
		/// </summary>
		public void LoadImport(string url)
		{
			// The url string itself is the key, so the same file reached through differently
			// written urls is not recognized as a repeat.
			if (importing.Contains(url))
			{
				return;
			}
			importing.Add(url);
			try
			{
				string css = ResourceFetcher.LoadTextRelative(this.baseUrl, url, this.resourceFlag);
				ParseStyleSheet(css);
			}
			catch (Exception)
			{
			}
			// The url is removed even after a failed load. A later @import of the same url outside
			// this nesting is then read again.
			importing.Remove(url);
		}

		public static Hashtable ParseDeclarations(string text)
		{
			Hashtable declarations = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			int pos = 0;
			int end;
			while (pos < text.Length)
			{
				// Scans name:value pairs. If no ';' follows the colon, the value runs to the end
				// of the text. Parsing stops when no further ':' is found.
				int colon = text.IndexOf(':', pos);
				if (colon < 0)
				{
					break;
				}
				end = text.IndexOf(';', colon);
				if (end < 0)
				{
					end = text.Length;
				}
				string name = text.Substring(pos, colon - pos).Trim().ToLower();
				string value = text.Substring(colon + 1, end - colon - 1).Trim();
				if (value.Length > 1)
				{
					// A value is unquoted only when its first and last characters are the same
					// quote. "Arial" becomes Arial, and "Arial' stays as written.
					if (value[0] == '"' || value[0] == '\'')
					{
						if (value[0] == value[value.Length - 1])
						{
							value = value.Substring(1, value.Length - 2).Trim();
						}
					}
				}
				// The name is lower-cased and the value keeps its case. The keyword tables ignore
				// case, but the direct comparisons below such as "auto" and "always" do not.
				ApplyProperty(declarations, name, value);
				end = end + 1;
				pos = end;
			}
			return declarations;
		}

		static void ApplyProperty(Hashtable declarations, string name, string value)
		{
			// Unknown property names fall through the switch and are dropped.
			switch (name)
			{
				case "font":
					ParseFontShorthand(declarations, value);
					break;
				case "font-family":
					declarations[CssPropertyKey.FontFamily] = ParseFontFamily(value);
					break;
				case "font-size":
					float size = ParseFontSizeValue(value);
					// Percentages and unparsable sizes come back as -1, so they are not stored and
					// any size already set in this body stays.
					if (size > 0f)
					{
						declarations[CssPropertyKey.FontSize] = size;
					}
					break;
				case "font-style":
					declarations[CssPropertyKey.Italic] = IsItalic(value);
					break;
				case "font-weight":
					declarations[CssPropertyKey.Bold] = IsBold(value);
					break;
				case "text-decoration":
					// Both flags are written every time, and each needs the whole value to equal
					// its keyword. "underline line-through" therefore sets both to false.
					declarations[CssPropertyKey.Underline] = IsUnderline(value);
					declarations[CssPropertyKey.Strikeout] = IsStrikeout(value);
					break;
				case "color":
					{
						object parsed = ParseColor(value);
						if (parsed != null)
						{
							declarations[CssPropertyKey.Color] = parsed;
						}
						break;
					}
				// Only a value that is a whole color is accepted, so a shorthand such as "red
				// url(x)" gives no brush.
				case "background":
				case "background-color":
					{
						object parsed = ParseColor(value);
						if (parsed != null)
						{
							declarations[CssPropertyKey.BackColor] = parsed;
						}
						break;
					}
				case "text-align":
					{
						object parsed = GetTextAlignment(value);
						if (parsed != null)
						{
							declarations[CssPropertyKey.TextAlign] = parsed;
						}
						break;
					}
				case "vertical-align":
					{
						object parsed = GetVerticalAlignment(value);
						if (parsed != null)
						{
							declarations[CssPropertyKey.VerticalAlign] = parsed;
						}
						break;
					}
				case "white-space":
					declarations[CssPropertyKey.WordWrap] = AllowsWrap(value);
					break;
				case "margin":
				case "margin-left":
				case "margin-right":
				case "margin-top":
				case "margin-bottom":
					{
						// Merges with any margin this body already set, so sides add up. For
						// example, "margin:4px; margin-left:10px" gives 4px on top, right and
						// bottom and 10 on the left.
						object current = declarations[CssPropertyKey.Margin];
						if (current == null)
						{
							current = Thickness.Empty;
						}
						declarations[CssPropertyKey.Margin] = MergeBoxSpacing(name, value, (Thickness)current);
					}
					break;
				case "padding":
				case "padding-left":
				case "padding-right":
				case "padding-top":
				case "padding-bottom":
					{
						object current = declarations[CssPropertyKey.Padding];
						if (current == null)
						{
							current = new Thickness(0);
						}
						declarations[CssPropertyKey.Padding] = MergeBoxSpacing(name, value, (Thickness)current);
						break;
					}
				case "border":
				case "border-left":
				case "border-right":
				case "border-top":
				case "border-bottom":
					{
						object current = declarations[CssPropertyKey.Border];
						if (current == null)
						{
							current = new Thickness(0);
						}
						// A single border value feeds both the width and the color. "1px solid
						// red" gives Thickness(1) and a red brush.
						declarations[CssPropertyKey.Border] = MergeBoxSpacing(name, value, (Thickness)current);
						current = ParseBorderColor(value);
						if (current != null)
						{
							declarations[CssPropertyKey.BorderColor] = current;
						}
					}
					break;
				case "border-width":
				case "border-left-width":
				case "border-right-width":
				case "border-top-width":
				case "border-bottom-width":
					{
						object current = declarations[CssPropertyKey.Border];
						// No default is made here. If the body has no border yet, MergeBoxSpacing
						// gets null and starts from an empty Thickness.
						declarations[CssPropertyKey.Border] = MergeBoxSpacing(name, value, current);
					}
					break;
				case "border-color":
				case "border-left-color":
				case "border-right-color":
				case "border-top-color":
				case "border-bottom-color":
					{
						object parsed = ParseBorderColor(value);
						if (parsed != null)
						{
							declarations[CssPropertyKey.BorderColor] = parsed;
						}
						break;
					}
				case "text-indent":
					declarations[CssPropertyKey.TextIndent] = ParseLength(value);
					break;
				case "width":
					{
						// "auto" is compared with case, and anything else goes through
						// ParseLength. A percentage or a bad value is stored as -1.
						if (value != "auto")
						{
							declarations[CssPropertyKey.Width] = ParseLength(value);
						}
						break;
					}
				case "height":
					{
						if (value != "auto")
						{
							declarations[CssPropertyKey.Height] = ParseLength(value);
						}
						break;
					}
				case "cursor":
					{
						object parsed = GetCursor(value);
						if (parsed != null)
						{
							declarations[CssPropertyKey.Cursor] = parsed;
						}
						break;
					}
				case "line-height":
					{
						if (value != "auto")
						{
							declarations[CssPropertyKey.LineHeight] = ParseLength(value);
						}
						break;
					}
				case "page-break-before":
					{
						if (value == "always")
						{
							declarations[CssPropertyKey.PageBreakBefore] = true;
						}
						break;
					}
				case "page-break-after":
					{
						if (value == "always")
						{
							declarations[CssPropertyKey.PageBreakAfter] = true;
						}
						break;
					}
				case "direction":
					// "rtl" and "ltr" match in any case, and every other value becomes
					// RightToLeft.Inherit.
					declarations[CssPropertyKey.Direction] = value.ToLower() == "rtl" ? RightToLeft.Yes : (value.ToLower() == "ltr" ? RightToLeft.No : RightToLeft.Inherit);
					break;
			}
		}

		static void ParseFontShorthand(Hashtable declarations, string value)
		{
			// Only the first style word and the first weight token are used. For "italic bold
			// 12pt/14pt Arial, serif" the result is Italic=true, Bold=true and FontSize=12 from
			// "12pt", with "/14pt" dropped, and FontFamily=Arial.
			bool styleSet = false;
			bool weightSet = false;
			string[] parts = value.Split(new char[] { ' ', '\t', '\n', '\r' });
			foreach (string part in parts)
			{
				if (part.Length >= 1 && string.Compare(part, "small-caps", true) != 0)
				{
					// A word is tried as a style first, so the first "normal" sets Italic=false
					// and a second "normal" then sets the weight.
					object flag = fontStyles[part];
					if (flag != null && !styleSet)
					{
						declarations[CssPropertyKey.Italic] = (bool)flag;
						styleSet = true;
					}
					else
					{
						flag = fontWeights[part];
						if (flag != null && !weightSet)
						{
							declarations[CssPropertyKey.Bold] = (bool)flag;
							weightSet = true;
						}
						else
						{
							// Unknown words that do not start with a digit are skipped.
							if (!char.IsDigit(part[0]))
							{
								continue;
							}
							double weight;
							// A bare integer is always read as a weight. "700" gives bold and
							// "400" does not, so a size needs a unit to be taken as a size.
							if (double.TryParse(part, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out weight))
							{
								declarations[CssPropertyKey.Bold] = weight >= 700;
								weightSet = true;
							}
							else
							{
								float size = ParseFontSizeValue(part);
								if (size > 0)
								{
									declarations[CssPropertyKey.FontSize] = size;
								}
								// The family is everything after the first occurrence of the size
								// token in the original value, and it is cut down to its first
								// name by ParseFontFamily.
								int index = value.IndexOf(part);
								value = value.Substring(index + part.Length);
								declarations[CssPropertyKey.FontFamily] = ParseFontFamily(value.Trim());
								break;
							}
						}
					}
				}
			}
		}

		static Brush ParseBorderColor(string value)
		{
			// With several tokens, style words, width keywords and tokens that start with a digit
			// are skipped, and the first other token is parsed as the color. The style "none"
			// returns a transparent brush straight away. If every token is skipped, the result is
			// null.
			if (value.IndexOf(' ') > -1)
			{
				foreach (string part in value.Split(' '))
				{
					if (borderStyles.Contains(part))
					{
						if (part != "none")
						{
							continue;
						}
						return System.Drawing.Brushes.Transparent;
					}
					if (borderWidths.Contains(part))
					{
						continue;
					}
					if (part.Length > 0 && char.IsDigit(part, 0))
					{
						continue;
					}
					return ParseColor(part);
				}
				return null;
			}
			return ParseColor(value);
		}

		internal static Thickness MergeBoxSpacing(string name, string value, object current)
		{
			// A null current value starts from a new Thickness, so the border-width cases need no
			// default.
			Thickness spacing = current != null ? (Thickness)current : new Thickness();
			if (name.IndexOf("border") > -1)
			{
				// For border names, the width is the first token that starts with a digit, or the
				// first width keyword mapped to its digits. "solid thick red" becomes "6".
				if (value.IndexOf(' ') > -1)
				{
					foreach (string part in value.Split(' '))
					{
						if (part.Length > 0 && char.IsDigit(part, 0))
						{
							value = part;
							break;
						}
						if (borderWidths.Contains(part))
						{
							value = (string)borderWidths[part];
							break;
						}
					}
				}
				// If no width token was found, a width keyword gives a uniform Thickness and
				// replaces the sides already set. Any other value, such as "solid red", returns
				// the current spacing unchanged.
				if (value.Length == 0 || !char.IsDigit(value, 0))
				{
					if (borderWidths.Contains(value))
					{
						int width = int.Parse((string)borderWidths[value]);
						return new Thickness(width);
					}
					return spacing;
				}
			}
			if (value.IndexOf(' ') > -1)
			{
				string[] parts = value.Split(' ');
				// Reads the token count as CSS does. Two tokens set top and bottom, then left and
				// right. Three tokens set top and bottom, then right, then left. Four tokens set
				// top, right, bottom and left. A token that fails to parse falls back to a side
				// already read: "4px 8px" gives top and bottom 4 and left and right 8. More than
				// four tokens leave the spacing unchanged.
				switch (parts.Length)
				{
					case 1:
						spacing = new Thickness(ParseLengthPixels(parts[0], 0));
						break;
					case 2:
						int vertical;
						spacing.Bottom = vertical = ParseLengthPixels(parts[0], 0);
						spacing.Top = vertical;
						int horizontal;
						spacing.Left = horizontal = ParseLengthPixels(parts[1], spacing.Top);
						spacing.Right = horizontal;
						break;
					case 3:
						int topBottom;
						spacing.Bottom = topBottom = ParseLengthPixels(parts[0], 0);
						spacing.Top = topBottom;
						spacing.Right = ParseLengthPixels(parts[1], spacing.Top);
						spacing.Left = ParseLengthPixels(parts[2], spacing.Right);
						break;
					case 4:
						spacing.Top = ParseLengthPixels(parts[0], 0);
						spacing.Right = ParseLengthPixels(parts[1], spacing.Top);
						spacing.Bottom = ParseLengthPixels(parts[2], spacing.Top);
						spacing.Left = ParseLengthPixels(parts[3], spacing.Right);
						break;
				}
				return spacing;
			}
			// A single length sets the side named in the property and leaves the other sides. The
			// checks run left, top, right, bottom, and a name with no side, such as "margin", sets
			// all four. "3pt" converts to 4 pixels.
			int length = ParseLength(value);
			if (name.IndexOf("left") > -1)
			{
				spacing.Left = length;
			}
			else if (name.IndexOf("top") > -1)
			{
				spacing.Top = length;
			}
			else if (name.IndexOf("right") > -1)
			{
				spacing.Right = length;
			}
			else if (name.IndexOf("bottom") > -1)
			{
				spacing.Bottom = length;
			}
			else
			{
				spacing = new Thickness(length);
			}
			return spacing;
		}

		internal static object GetTextAlignment(string value)
		{
			return textAlignments[value];
		}

		internal static object GetVerticalAlignment(string value)
		{
			return verticalAlignments[value];
		}

		internal static string ParseFontFamily(string value)
		{
			// Keeps only the first family name and removes quote marks. "'Times New Roman', serif"
			// becomes Times New Roman.
			int index = value.IndexOf(',');
			if (index > -1)
			{
				value = value.Substring(0, index);
			}
			index = value.IndexOfAny(new char[] { '"', '\'' });
			if (index > -1)
			{
				value = value.Replace("\"", string.Empty).Replace("'", string.Empty);
			}
			return value.Trim();
		}

		internal static float ParseFontSize(string value, TextStyle style, Element2 element)
		{
			// Reads the size attribute of an HTML font tag. Keywords use fontSizeNames, and empty
			// text gives -1.
			object named = fontSizeNames[value];
			if (named != null)
			{
				return (float)named;
			}
			if (value == null || value.Length == 0)
			{
				return -1f;
			}
			int number = 0;
			// Digits are read until the first character that is not a digit. A sign is allowed
			// only at the start, so "3px" reads as 3.
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (char.IsDigit(c))
				{
					number = 10 * number + (c - '0');
				}
				else
				{
					if (i != 0 || (c != '+' && c != '-'))
					{
						break;
					}
				}
			}
			if (value[0] == '-')
			{
				number = -number;
			}
			// A signed value is relative: the current size plus 2 points per step, clamped to 4 to
			// 48. "+2" on a 12pt font gives 16.
			if (value[0] == '+' || value[0] == '-')
			{
				Font font = null;
				if (style != null)
				{
					font = style.Font;
				}
				if (font == null)
				{
					font = TextStyle.GetFont(element);
				}
				float size = font.Size + number * 2;
				size = Math.Max(4, Math.Min(48, size));
				return size;
			}
			else
			{
				// An unsigned value is an HTML level clamped to 1 to 7. "5" gives 18, while "0"
				// and "abc" give level 1 and so 8.
				if (number < 1)
				{
					number = 1;
				}
				if (number > 7)
				{
					number = 7;
				}
				return (float)htmlFontSizes[number];
			}
		}

		static float ParseFontSizeValue(string value)
		{
			// Takes a keyword first. Otherwise a "/line-height" suffix, as in "12pt/14pt", is cut
			// off before the value is converted to points.
			object named = fontSizeNames[value];
			if (named != null)
			{
				return (float)named;
			}
			int index = value.IndexOf('/');
			if (index > -1)
			{
				value = value.Substring(0, index);
			}
			return ParsePointSize(value);
		}

		static bool IsBold(string value)
		{
			if (EqualsIgnoreCase(value, "bold") || EqualsIgnoreCase(value, "bolder"))
			{
				return true;
			}
			// Numeric weights are judged only by their first digit. "700" and "900" are bold,
			// "600" is not, and "1000" is not because its first digit is 1.
			return value.Length > 0 && char.IsDigit(value, 0) && value[0] >= '7';
		}

		static bool IsItalic(string value)
		{
			return EqualsIgnoreCase(value, "italic") || EqualsIgnoreCase(value, "oblique");
		}

		static bool IsUnderline(string value)
		{
			return EqualsIgnoreCase(value, "underline");
		}

		static bool IsStrikeout(string value)
		{
			return EqualsIgnoreCase(value, "line-through");
		}

		static bool AllowsWrap(string value)
		{
			// Only exact "pre" or "nowrap" turn wrapping off. Any other value, including
			// "pre-wrap", allows it.
			return !EqualsIgnoreCase(value, "pre") && !EqualsIgnoreCase(value, "nowrap");
		}

		internal static Thickness ApplyMarginAttributes(Hashtable attributes, Thickness margin)
		{
			// Reads the HTML body margin attributes by name. A missing attribute leaves that side
			// as passed in, and a percentage or a bad value sets the side to -1.
			string value = (string)attributes["leftmargin"];
			if (value != null)
			{
				margin.Left = ParseLength(value);
			}
			value = (string)attributes["topmargin"];
			if (value != null)
			{
				margin.Top = ParseLength(value);
			}
			value = (string)attributes["rightmargin"];
			if (value != null)
			{
				margin.Right = ParseLength(value);
			}
			value = (string)attributes["bottommargin"];
			if (value != null)
			{
				margin.Bottom = ParseLength(value);
			}
			return margin;
		}

		internal static Brush ParseColor(string value)
		{
			// Empty text and a lowercase "none" give null. The callers treat null as "leave
			// unset".
			if (value != null && value.Length > 0 && value != "none")
			{
				if (EqualsIgnoreCase(value, "grey"))
				{
					return System.Drawing.Brushes.Gray;
				}
				if (EqualsIgnoreCase(value, "darker"))
				{
					// Semi-transparent black with alpha 80, created once and shared by all
					// callers.
					if (darkerBrush == null)
					{
						darkerBrush = new SolidBrush(Color.FromArgb(80, Color.Black));
					}
					return darkerBrush;
				}
				if (EqualsIgnoreCase(value, "lighter"))
				{
					if (lighterBrush == null)
					{
						lighterBrush = new SolidBrush(Color.FromArgb(80, Color.White));
					}
					return lighterBrush;
				}
				Color color;
				if (value.StartsWith("rgb(", StringComparison.InvariantCultureIgnoreCase) && value.EndsWith(")"))
				{
					// Strips "rgb(" and ")" and lets the converter read the comma-separated
					// components. If that fails, the stripped text is tried again by the general
					// conversion below.
					value = value.Substring(4, value.Length - 5);
					try
					{
						color = (Color)colorConverter.ConvertFromInvariantString(value);
						return new SolidBrush(color);
					}
					catch
					{
					}
				}
				if (value.Length == 4 && value[0] == '#')
				{
					// The three-digit hex form is expanded by doubling each digit, so "#abc"
					// becomes "#aabbcc".
					value = string.Format("#{0}{0}{1}{1}{2}{2}", value[1], value[2], value[3]);
				}
				try
				{
					// Named colors and hex forms go to ColorConverter. Any conversion exception
					// gives null, and every success returns a new SolidBrush.
					Color converted = (Color)colorConverter.ConvertFromInvariantString(value);
					return new SolidBrush(converted);
				}
				catch
				{
				}
			}
			return null;
		}

		public static Cursor GetCursor(string value)
		{
			// An unknown cursor name gives null, so the cursor is not set.
			return cursors[value] as Cursor;
		}

		public static int ParseLength(string value)
		{
			return ParseLengthPixels(value, -1);
		}

		public static int ParseLengthPixels(string value, int defaultValue)
		{
			// Only the first space-separated token is read. Null, empty text, "auto" or any
			// exception from CssUnit.Parse return defaultValue, which is -1 when called through
			// ParseLength.
			if (value != null && value.Length > 0 && value != "auto")
			{
				int index = value.IndexOf(' ');
				if (index > 0)
				{
					value = value.Substring(0, index);
				}
				try
				{
					CssUnit unit = CssUnit.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
					return ToPixels(unit);
				}
				catch
				{
				}
			}
			return defaultValue;
		}

		public static float ParsePointSize(string value)
		{
			if (value != null && value.Length > 0)
			{
				try
				{
					// Only the first token is converted, and any parse exception gives -1.
					int index = value.IndexOf(' ');
					if (index > 0)
					{
						value = value.Substring(0, index);
					}
					CssUnit unit = CssUnit.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
					return ToPoints(unit);
				}
				catch
				{
				}
			}
			return -1f;
		}

		static float ToPoints(CssUnit unit)
		{
			// Converts to points. An inch is 72 points and a pixel is 72/96 of a point, so 16px
			// gives 12. Em and ex count as 10 points each. A percentage gives -1, and other units
			// keep their raw number.
			switch (unit.Unit)
			{
				case UnitType.Point:
					return (float)unit.Value;
				case UnitType.Inch:
					return (float)(unit.Value * 72);
				case UnitType.Centimeter:
					return (float)(unit.Value * 72 / 2.54f);
				case UnitType.Millimeter:
					return (float)(unit.Value * 72 / 25.4f);
				case UnitType.Pica:
					return (float)(unit.Value * 72 / 12f);
				case UnitType.Em:
					return (float)(unit.Value * 10f);
				case UnitType.Ex:
					return (float)(unit.Value * 10f);
				case UnitType.Pixel:
					return (float)(unit.Value * 72 / 96f);
				case UnitType.Percent:
					return -1;
			}
			return (float)unit.Value;
		}

		static int ToPixels(CssUnit unit)
		{
			switch (unit.Unit)
			{
				// Pixels are truncated, and a percentage gives -1. Every other unit goes through
				// points, then 96/72, rounded by adding 0.5: 10pt gives 13.33 + 0.5, which
				// truncates to 13.
				case UnitType.Pixel:
					return (int)unit.Value;
				case UnitType.Percent:
					return -1;
			}
			float points = ToPoints(unit);
			return (int)(points * 96f / 72f + 0.5f);
		}

		static Font ApplyFontStyle(Font font, FontStyle flag, bool set)
		{
			// Sets or clears one style flag. If the flag is already in the wanted state, the same
			// Font is returned and no new font is made.
			FontStyle newStyle = set ? font.Style | flag : font.Style & ~flag;
			if (newStyle == font.Style)
			{
				return font;
			}
			return new Font(font, newStyle);
		}

		static bool EqualsIgnoreCase(string value, string text)
		{
			// A length mismatch returns false before the comparison that ignores case.
			if (value.Length != text.Length)
			{
				return false;
			}
			return string.Compare(value, text, true) == 0;
		}

		/// <summary>
		/// The keys of every declarations table that ApplyProperty builds. ApplyDeclarations
		/// switches on them to choose the TextStyle member to set.
		/// </summary>
		internal enum CssPropertyKey
		{
			FontFamily,
			FontSize,
			Italic,
			Bold,
			Underline,
			Strikeout,
			LineHeight,
			Color,
			BackColor,
			Reserved9,
			BorderColor,
			Border,
			Margin,
			Padding,
			Reserved14,
			Reserved15,
			Cursor,
			TextAlign,
			VerticalAlign,
			WordWrap,
			TextIndent,
			Width,
			Height,
			PageBreakBefore,
			PageBreakAfter,
			Direction
		}
	}
}
