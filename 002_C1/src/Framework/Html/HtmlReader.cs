namespace Framework.Html
{
	using System;
	using System.Collections;
	using System.Net;
	using System.Text.RegularExpressions;
	using Brushes.Framework;

	/// <summary>
	/// Reads HTML one token at a time for the block and inline elements, and applies the style
	/// sheets and attributes of the current tag to their styles. The current token is a tag, whose
	/// lower-case name TagName gives ("/name" for a closing tag), or a run of text, for which TagName
	/// is empty. Malformed markup never throws: a '&lt;' that starts no tag is text, a tag left open
	/// ends at the end of the input, and unknown tags are tokens that the elements skip.
	/// </summary>
	internal class HtmlReader
	{
		private static Regex styleBlocks = new Regex(@"<style[^>]*>(.*?)</style\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
		private static Regex spaces = new Regex(@"[ \t\r\n\f]+", RegexOptions.Compiled);

		/// <summary>
		/// Tags whose content is not markup; it is skipped with the tag (style sheets are read
		/// beforehand by the constructor).
		/// </summary>
		private static string[] rawTextTags = new string[] { "style", "script", "title" };

		/// <summary>
		/// The CSS property each presentation attribute stands for; "size" is the HTML font size and
		/// is read by CssParser.ParseFontSize.
		/// </summary>
		private static Hashtable presentationProperties;

		private string html;
		private int position;
		private string tagName = string.Empty;
		private Hashtable attributes = new Hashtable();
		private string text;
		private string readText;
		private bool readTextPreformatted;
		private bool atEnd;
		private bool lineStart = true;
		private CssParser css;

		static HtmlReader()
		{
			presentationProperties = new Hashtable();
			presentationProperties["align"] = "text-align";
			presentationProperties["dir"] = "direction";
			presentationProperties["bgcolor"] = "background-color";
			presentationProperties["border"] = "border-width";
			presentationProperties["bordercolor"] = "border-color";
			presentationProperties["width"] = "width";
			presentationProperties["height"] = "height";
			presentationProperties["face"] = "font-family";
			presentationProperties["color"] = "color";
		}

		/// <summary>
		/// Every &lt;style&gt; block of the text is read first, so its rules apply to the whole
		/// document wherever the block stands.
		/// </summary>
		public HtmlReader(string html)
		{
			this.html = html != null ? html : string.Empty;
			this.css = new CssParser(null, false);
			foreach (Match match in styleBlocks.Matches(this.html))
			{
				// Old pages hide their style sheets from old browsers inside a comment.
				this.css.ParseStyleSheet(match.Groups[1].Value.Replace("<!--", string.Empty).Replace("-->", string.Empty));
			}
		}

		public string TagName()
		{
			return this.tagName;
		}

		/// <summary>
		/// Attributes of the current tag, by lower-case name; an attribute written without a value
		/// has an empty string.
		/// </summary>
		public Hashtable Attributes()
		{
			return this.attributes;
		}

		/// <summary>
		/// True when the last ReadNextTag found nothing more to read.
		/// </summary>
		public bool AtEnd()
		{
			return this.atEnd;
		}

		/// <summary>
		/// Moves to the next token, skipping the text of the current one if it was text. Comments,
		/// declarations and the content of style, script and title are skipped.
		/// </summary>
		public void ReadNextTag()
		{
			this.text = null;
			this.readText = null;
			while (true)
			{
				this.tagName = string.Empty;
				this.attributes = new Hashtable();
				if (this.position >= this.html.Length)
				{
					this.atEnd = true;
					return;
				}
				if (!this.IsTagStart(this.position))
				{
					int end = this.position;
					while (end < this.html.Length && !this.IsTagStart(end))
					{
						end++;
					}
					this.text = this.html.Substring(this.position, end - this.position);
					this.position = end;
					return;
				}
				char next = this.html[this.position + 1];
				if (next == '!' || next == '?')
				{
					this.SkipDeclaration();
					continue;
				}
				this.ReadTag();
				if (Array.IndexOf(rawTextTags, this.tagName) >= 0)
				{
					int end = this.html.IndexOf("</" + this.tagName, this.position, StringComparison.OrdinalIgnoreCase);
					end = end < 0 ? -1 : this.html.IndexOf('>', end);
					this.position = end < 0 ? this.html.Length : end + 1;
					continue;
				}
				// Any tag other than an inline one starts a new line, where leading spaces are
				// dropped.
				if (!this.IsInlineName(this.tagName))
				{
					this.lineStart = true;
				}
				return;
			}
		}

		/// <summary>
		/// Skips the white space that follows the current token in the input, so the next token does
		/// not start with it.
		/// </summary>
		public void SkipWhitespace()
		{
			while (this.position < this.html.Length && char.IsWhiteSpace(this.html[this.position]) && this.html[this.position] != '\u00a0')
			{
				this.position++;
			}
		}

		/// <summary>
		/// Returns the text of the current token with its character references decoded. Unless
		/// preformatted, each run of white space becomes one space, and spaces at the start or end
		/// of a line (next to a tag that is not inline) are dropped, so white space between blocks
		/// gives an empty string. Reading the same token again gives the same text.
		/// </summary>
		public string ReadText(bool preformatted)
		{
			if (this.text == null)
			{
				return string.Empty;
			}
			if (this.readText == null || this.readTextPreformatted != preformatted)
			{
				string value = preformatted ? this.text : spaces.Replace(this.text, " ");
				value = WebUtility.HtmlDecode(value);
				if (!preformatted)
				{
					if (this.lineStart)
					{
						value = value.TrimStart(' ');
					}
					if (this.IsLineEndAhead())
					{
						value = value.TrimEnd(' ');
					}
				}
				this.readText = value;
				this.readTextPreformatted = preformatted;
				if (value.Length > 0)
				{
					this.lineStart = value.EndsWith("\n");
				}
			}
			return this.readText;
		}

		public bool IsBlockTag()
		{
			return !this.atEnd && Array.IndexOf(BlockElement.BlockTags, this.tagName) >= 0;
		}

		public bool IsInlineTag()
		{
			return !this.atEnd && Array.IndexOf(InlineElement.InlineTags, this.tagName) >= 0;
		}

		public bool IsClosingBlockTag()
		{
			return this.tagName.StartsWith("/") && Array.IndexOf(BlockElement.BlockTags, this.tagName.Substring(1)) >= 0;
		}

		public bool IsClosingInlineTag()
		{
			return this.tagName.StartsWith("/") && Array.IndexOf(InlineElement.InlineTags, this.tagName.Substring(1)) >= 0;
		}

		/// <summary>
		/// True for a token that needs no closing tag and that the inline parse takes as it is: text,
		/// a line break (br) or a rule (hr).
		/// </summary>
		public bool IsEmptyElement()
		{
			return !this.atEnd && (this.tagName.Length == 0 || this.tagName == "br" || this.tagName == "hr");
		}

		/// <summary>
		/// Called when an element of the given kind ("div", "span" or "table") starts to parse.
		/// A block or table that starts at its tag starts a new line; one that starts at text (a
		/// paragraph around text outside any block) leaves the line as the text found it.
		/// </summary>
		public void OnTagParsed(string kind)
		{
			if (kind != "span" && this.text == null)
			{
				this.lineStart = true;
			}
		}

		/// <summary>
		/// Called when the parse of an element of the given kind ends; after a block or table a new
		/// line starts.
		/// </summary>
		public void OnText(string kind)
		{
			if (kind != "span")
			{
				this.lineStart = true;
			}
		}

		/// <summary>
		/// Applies the listed presentation attributes of the current tag (align, bgcolor, border,
		/// width, face, size, color ...) as the CSS properties they stand for. Returns the style
		/// unchanged when none is present, otherwise a changed copy, so a shared style is never
		/// changed.
		/// </summary>
		public TextStyle ApplyPresentationAttributes(TextStyle style, Element2 element, string[] names)
		{
			Hashtable declarations = null;
			foreach (string name in names)
			{
				string value = this.attributes[name] as string;
				if (value == null)
				{
					continue;
				}
				if (name == "size")
				{
					float size = CssParser.ParseFontSize(value, style, element);
					if (size > 0f)
					{
						Hashtable fontSize = new Hashtable();
						fontSize[CssParser.CssPropertyKey.FontSize] = size;
						declarations = Merge(declarations, fontSize);
					}
				}
				else if (presentationProperties.Contains(name))
				{
					declarations = Merge(declarations, CssParser.ParseDeclarations((string)presentationProperties[name] + ":" + value));
				}
			}
			return Derive(style, element, declarations);
		}

		/// <summary>
		/// Applies the style sheet rules for the tag; when the current token is that tag, also the
		/// rules for its class and id and its style attribute, in that order. Returns the style
		/// unchanged when nothing applies, otherwise a changed copy.
		/// </summary>
		public TextStyle ApplyCascadedStyles(TextStyle style, Element2 element, string tag)
		{
			Hashtable declarations = Merge(null, this.css.GetRule(tag));
			if (tag == this.tagName)
			{
				string classes = this.attributes["class"] as string;
				if (classes != null)
				{
					foreach (string name in classes.Split(' ', '\t', '\r', '\n'))
					{
						if (name.Length > 0)
						{
							declarations = Merge(declarations, this.css.GetRule("." + name));
							declarations = Merge(declarations, this.css.GetRule(tag + "." + name));
						}
					}
				}
				string id = this.attributes["id"] as string;
				if (id != null && id.Length > 0)
				{
					declarations = Merge(declarations, this.css.GetRule("#" + id));
					declarations = Merge(declarations, this.css.GetRule(tag + "#" + id));
				}
				string inline = this.attributes["style"] as string;
				if (inline != null)
				{
					declarations = Merge(declarations, CssParser.ParseDeclarations(inline));
				}
			}
			return Derive(style, element, declarations);
		}

		/// <summary>
		/// Applies the style sheet rules, class, id and style attribute of the current tag.
		/// </summary>
		public TextStyle ApplyTagStyle(TextStyle style, Element2 element)
		{
			return this.ApplyCascadedStyles(style, element, this.tagName);
		}

		private static Hashtable Merge(Hashtable declarations, Hashtable more)
		{
			if (more == null || more.Count == 0)
			{
				return declarations;
			}
			if (declarations == null)
			{
				declarations = new Hashtable();
			}
			foreach (DictionaryEntry entry in more)
			{
				declarations[entry.Key] = entry.Value;
			}
			return declarations;
		}

		private static TextStyle Derive(TextStyle style, Element2 element, Hashtable declarations)
		{
			if (declarations == null)
			{
				return style;
			}
			return CssParser.DeriveStyle(style, element, declarations);
		}

		private bool IsInlineName(string name)
		{
			if (name.StartsWith("/"))
			{
				name = name.Substring(1);
			}
			return Array.IndexOf(InlineElement.InlineTags, name) >= 0;
		}

		/// <summary>
		/// A tag starts at '&lt;' followed by a letter, "/" and a letter, '!' or '?'; any other
		/// '&lt;' is text.
		/// </summary>
		private bool IsTagStart(int index)
		{
			if (this.html[index] != '<' || index + 1 >= this.html.Length)
			{
				return false;
			}
			char next = this.html[index + 1];
			if (next == '/')
			{
				return index + 2 < this.html.Length && char.IsLetter(this.html[index + 2]);
			}
			return char.IsLetter(next) || next == '!' || next == '?';
		}

		/// <summary>
		/// True when the text of the current token ends a line: at the end of the input or before a
		/// tag that is not inline.
		/// </summary>
		private bool IsLineEndAhead()
		{
			if (this.position >= this.html.Length)
			{
				return true;
			}
			if (!this.IsTagStart(this.position))
			{
				return false;
			}
			int index = this.position + 1;
			if (this.html[index] == '!' || this.html[index] == '?')
			{
				return false;
			}
			if (this.html[index] == '/')
			{
				index++;
			}
			return !this.IsInlineName(this.ReadName(ref index));
		}

		private string ReadName(ref int index)
		{
			int start = index;
			while (index < this.html.Length && (char.IsLetterOrDigit(this.html[index]) || this.html[index] == '-' || this.html[index] == ':'))
			{
				index++;
			}
			return this.html.Substring(start, index - start).ToLowerInvariant();
		}

		/// <summary>
		/// Skips a comment ("&lt;!-- ... --&gt;"), a declaration or a processing instruction; one left
		/// open runs to the end of the input.
		/// </summary>
		private void SkipDeclaration()
		{
			int end;
			if (string.CompareOrdinal(this.html, this.position, "<!--", 0, 4) == 0)
			{
				end = this.html.IndexOf("-->", this.position + 4);
				this.position = end < 0 ? this.html.Length : end + 3;
				return;
			}
			end = this.html.IndexOf('>', this.position);
			this.position = end < 0 ? this.html.Length : end + 1;
		}

		/// <summary>
		/// Reads the tag at the current position: its name and its attributes, whose values may be
		/// quoted with " or ', or unquoted. A tag with no closing '&gt;' ends at the end of the input.
		/// </summary>
		private void ReadTag()
		{
			int index = this.position + 1;
			bool closing = this.html[index] == '/';
			if (closing)
			{
				index++;
			}
			string name = this.ReadName(ref index);
			this.tagName = closing ? "/" + name : name;
			while (index < this.html.Length)
			{
				char c = this.html[index];
				if (c == '>')
				{
					index++;
					break;
				}
				if (char.IsWhiteSpace(c) || c == '/')
				{
					index++;
					continue;
				}
				int start = index;
				while (index < this.html.Length && !char.IsWhiteSpace(this.html[index]) && this.html[index] != '=' && this.html[index] != '>' && this.html[index] != '/')
				{
					index++;
				}
				string attribute = this.html.Substring(start, index - start).ToLowerInvariant();
				while (index < this.html.Length && char.IsWhiteSpace(this.html[index]))
				{
					index++;
				}
				string value = string.Empty;
				if (index < this.html.Length && this.html[index] == '=')
				{
					index++;
					while (index < this.html.Length && char.IsWhiteSpace(this.html[index]))
					{
						index++;
					}
					if (index < this.html.Length && (this.html[index] == '"' || this.html[index] == '\''))
					{
						int end = this.html.IndexOf(this.html[index], index + 1);
						if (end < 0)
						{
							end = this.html.Length;
						}
						value = this.html.Substring(index + 1, end - index - 1);
						index = Math.Min(end + 1, this.html.Length);
					}
					else
					{
						start = index;
						while (index < this.html.Length && !char.IsWhiteSpace(this.html[index]) && this.html[index] != '>')
						{
							index++;
						}
						value = this.html.Substring(start, index - start);
					}
				}
				if (attribute.Length > 0)
				{
					this.attributes[attribute] = WebUtility.HtmlDecode(value);
				}
			}
			this.position = index;
		}
	}
}
