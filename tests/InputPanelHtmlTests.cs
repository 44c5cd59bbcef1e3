// Tests of the library's own HTML renderer (Framework.Html): InputHtmlLabel and the panel's tool
// tips show their text through it. Its types are internal and are reached by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
	/// <summary>
	/// Tests the library's internal HTML renderer, which InputHtmlLabel and the panel's tool tips
	/// show their text through. Every internal type and member is reached by name through the
	/// reflection helpers at the top. Each test either builds a document from markup or hosts a
	/// panel and then inspects its element tree, bounds, fonts and colours.
	/// </summary>
	public class InputPanelHtmlTests
	{
		/// <summary>
		/// Instance, static, public and non-public together, so that internal members and private
		/// fields are found as well as public ones.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Assembly Library = typeof(C1InputPanel).Assembly;
		/// <summary>
		/// A Type used as a call target: Call invokes its static GetFont and GetForeColor with a
		/// null instance.
		/// </summary>
		private static readonly Type TextStyle = Library.GetType("Brushes.Framework.TextStyle");

		/// <summary>
		/// Walks from the target's type, or from the target itself when it is a Type, up through
		/// its base types. It picks the first method whose name and parameter count match, so
		/// overloads that have the same count are not told apart by their argument types.
		/// </summary>
		private static object Call(object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType();
			for (; type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				if (method != null)
				{
					// Unwrapping TargetInvocationException lets a test see the library's own
					// exception rather than the reflection wrapper.
					try { return method.Invoke(target is Type ? null : target, args); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			}
			throw new MissingMethodException(target.GetType().Name, name);
		}

		/// <summary>
		/// Searches each level of the hierarchy with DeclaredOnly, property before field. Private
		/// fields of a base class are found only this way, because GetField on a derived type does
		/// not return them.
		/// </summary>
		private static object Get(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(name, Any | BindingFlags.DeclaredOnly);
				if (property != null)
					return property.GetValue(target);
				FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (field != null)
					return field.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		/// <summary>
		/// Children is called as a method with no arguments. A null collection becomes an empty
		/// sequence, and null entries are dropped, so callers never see null.
		/// </summary>
		private static IEnumerable<object> Children(object element)
		{
			var children = (IEnumerable)Call(element, "Children");
			return children == null ? Enumerable.Empty<object>() : children.Cast<object>().Where(c => c != null);
		}

		private static IEnumerable<object> All(object element)
		{
			// Pre-order depth-first: the element, then each child's whole subtree in order, which
			// is document order for text runs.
			return new[] { element }.Concat(Children(element).SelectMany(All));
		}

		private static Rectangle Bounds(object element)
		{
			return (Rectangle)Get(element, "BoundsRect");
		}

		/// <summary>The element tree as text: "Type(children)", a run as its quoted text.</summary>
		private static string Outline(object element)
		{
			// Uses the runtime type's short name. A childless element shows only that name, so
			// 'ImageItem' stays bare while a paragraph lists its runs in parentheses.
			string name = element.GetType().Name;
			if (name.EndsWith("TextRun"))
				return "'" + Get(element, "Text") + "'";
			object[] children = Children(element).ToArray();
			return children.Length == 0 ? name : name + "(" + string.Join(" ", children.Select(Outline)) + ")";
		}

		/// <summary>An HTML document of the text, laid out at its own size.</summary>
		private static object Document(string html)
		{
			object style = Activator.CreateInstance(Library.GetType("Brushes.Framework.TextStyle"));
			object document = Activator.CreateInstance(Library.GetType("Framework.Html.HtmlDocument"), style, html);
			// The bitmap only supplies a Graphics; OnRender runs before any test reads BoundsRect
			// from the tree.
			using (var bitmap = new Bitmap(5, 5))
			using (Graphics g = Graphics.FromImage(bitmap))
				Call(document, "OnRender", g);
			return document;
		}

		/// <summary>The reader's tokens: a tag as its name and sorted attributes, text quoted as read.</summary>
		private static string Tokens(string html)
		{
			object reader = Activator.CreateInstance(Library.GetType("Framework.Html.HtmlReader"), html);
			var tokens = new List<string>();
			// ReadNextTag is called before the first AtEnd check and after each token. A tag with
			// an empty name is a text token, read with ReadText(false).
			for (Call(reader, "ReadNextTag"); !(bool)Call(reader, "AtEnd"); Call(reader, "ReadNextTag"))
			{
				string tag = (string)Call(reader, "TagName");
				Hashtable attributes = (Hashtable)Call(reader, "Attributes");
				tokens.Add(tag.Length == 0 ? "'" + Call(reader, "ReadText", false) + "'"
					: tag + string.Concat(attributes.Keys.Cast<string>().OrderBy(k => k).Select(k => " " + k + "=" + attributes[k])));
			}
			return string.Join(" | ", tokens);
		}

		private static IEnumerable<object> Runs(object element)
		{
			return All(element).Where(e => e.GetType().Name.EndsWith("TextRun"));
		}

		private static object Run(object element, string text)
		{
			// Compares trimmed text because runs carry their trailing space or line break, such as
			// 'A ' or 'paragraph\r\n'. First throws when no run matches.
			return Runs(element).First(r => ((string)Get(r, "Text")).Trim() == text);
		}

		/// <summary>The HTML document an InputHtmlLabel shows its text in.</summary>
		private static object LabelDocument(InputHtmlLabel label)
		{
			// The label's document sits in the _label member of its XInputElement.
			return Get(Get(label, "XInputElement"), "_label");
		}

		/// <summary>
		/// Pumps messages in 10 ms steps so that timers on this thread, such as the tool tip's
		/// hover delay, can fire. A single Sleep would block them.
		/// </summary>
		private static void Wait(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		private static Font FontOf(object run)
		{
			return (Font)Call(TextStyle, "GetFont", run);
		}

		/// <summary>The colour of a run as "#RRGGBB".</summary>
		private static string ColorOf(object run)
		{
			// The mask drops alpha: Color.Red has ARGB 0xFFFF0000, which becomes FF0000 and then
			// "#FF0000".
			return "#" + (((Color)Call(TextStyle, "GetForeColor", run)).ToArgb() & 0xFFFFFF).ToString("X6");
		}

		[Fact]
		public void HtmlLabelLaysOutItsMarkupAndTakesItsSize()
		{
			// An image is named by its file, relative to the library's folder.
			string png = Guid.NewGuid() + ".png", file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Library.Location), png);
			using (var image = new Bitmap(24, 16))
				image.Save(file, System.Drawing.Imaging.ImageFormat.Png);
			var label = new InputHtmlLabel { Text = "<style>.g { color: green }</style><b>Bold</b> <i>italic</i> <u>under</u> <font face='Courier New' size=4 color=red>font</font> <span class=g style='font-size:12pt'>span</span>"
				+ "<p>A paragraph<br>broken</p><ul><li>one<li>two</ul><table border=1><tr><td>a<td>b</table><hr><img src='" + png + "'>" };
			var panel = new C1InputPanel();
			panel.Items.Add(label);
			try
			{
				using (PanelInput.Host(panel))
				{
					object document = LabelDocument(label);
					// The style element leaves no element, and the inline tags share one
					// paragraph. The hr and img fall into a trailing paragraph.
					Assert.Equal("HtmlDocument(ParagraphElement('Bold' ' ' 'italic' ' ' 'under' ' ' 'font' ' ' 'span') ParagraphElement('A ' 'paragraph\r\n' 'broken') "
						+ "ListElement(ListItem('one') ListItem('two')) TableElement(TableView(Row(TableCellElement('a') TableCellElement('b')))) ParagraphElement(HorizontalRule(Element2) ImageItem))", Outline(document));
					// The family name comes from a real Font, so the assertion holds whatever
					// family the system resolves "Courier New" to.
					string courier = new Font("Courier New", 10).FontFamily.Name;
					Assert.Equal(new[] { FontStyle.Bold, FontStyle.Italic, FontStyle.Underline }, new[] { "Bold", "italic", "under" }.Select(t => FontOf(Run(document, t)).Style).ToArray());
					object font = Run(document, "font"), span = Run(document, "span");
					// The assertion expects size=4 to become 14 points, and red to become #FF0000.
					Assert.Equal("Regular 14 " + courier + " #FF0000", FontOf(font).Style + " " + FontOf(font).SizeInPoints + " " + FontOf(font).FontFamily.Name + " " + ColorOf(font));
					// The class rule gives Color.Green, that is 0,128,0 or #008000, and the style
					// attribute gives 12pt.
					Assert.Equal("12 #008000", FontOf(span).SizeInPoints + " " + ColorOf(span));
					// Words follow each other with a space between them; the line break starts one more line.
					Rectangle a = Bounds(Run(document, "A")), paragraph = Bounds(Run(document, "paragraph")), broken = Bounds(Run(document, "broken"));
					// The 'A ' run includes its trailing space, so its right edge is exactly where
					// 'paragraph' starts.
					Assert.Equal(a.Right, paragraph.X);
					// Shows that the space is inside A's run: 'paragraph' starts beyond the width
					// of "A" measured alone.
					Assert.True(paragraph.X > TextRenderer.MeasureText("A", FontOf(Run(document, "A")), Size.Empty, TextFormatFlags.NoPadding).Width, "no space after A");
					Assert.Equal(new Point(0, paragraph.Bottom), broken.Location);
					Assert.Equal(new Size(24, 16), Bounds(All(document).First(e => e.GetType().Name == "ImageItem")).Size);
					// The label takes the size of its laid-out content, and follows it when the text changes.
					Assert.Equal(Bounds(document).Size, PanelInput.Bounds(label).Size);
					label.Text = "<b>Short</b>";
					// Lets the panel lay the label out again before its new bounds are read.
					Ui.Pump();
					Assert.Equal(Bounds(LabelDocument(label)).Size, PanelInput.Bounds(label).Size);
					Assert.True(PanelInput.Bounds(label).Width < 60);
				}
			}
			finally
			{
				// Runs even when an assertion fails, so the image never stays next to the library.
				System.IO.File.Delete(file);
			}
		}

		[Fact]
		public void ClickingALinkRaisesLinkClickedWithItsHrefAndTheHandShowsOverIt()
		{
			var label = new InputHtmlLabel { Text = "Go <a href='target1'>there</a> now" };
			var clicked = new List<string>();
			label.LinkClicked += (s, e) => clicked.Add(e.HRef);
			var panel = new C1InputPanel();
			panel.Items.Add(label);
			using (PanelInput.Host(panel))
			{
				object document = LabelDocument(label);
				// Middles of the link run and of a plain run, turned into panel coordinates.
				Point link = PanelInput.Middle(PanelInput.Bounds(panel, Run(document, "there"))), text = PanelInput.Middle(PanelInput.Bounds(panel, Run(document, "now")));
				PanelInput.MoveTo(panel, link);
				Assert.Equal(Cursors.Hand, panel.Cursor);
				PanelInput.Click(panel, link);
				PanelInput.MoveTo(panel, text);
				Assert.Equal(Cursors.Default, panel.Cursor);
				PanelInput.Click(panel, text);
				// Two clicks were made but only one href is expected: clicking plain text raises
				// nothing.
				Assert.Equal(new[] { "target1" }, clicked);
			}
		}

		[Fact]
		public void HoveringShowsTheToolTipWithThePanelsSettingsAndItsLinkRaisesToolTipLinkClicked()
		{
			var button = new InputButton { Text = "Button", ToolTipText = "Plain tip" };
			var label = new InputHtmlLabel { Text = "Label", ToolTipText = "<b>Html</b> tip, <a href='more'>more</a>", Break = BreakType.Row };
			var panel = new C1InputPanel();
			panel.Items.Add(button);
			panel.Items.Add(label);
			panel.ToolTipSettings.ShowAlways = true;
			panel.ToolTipSettings.BackColor = Color.LightGreen;
			var clicked = new List<string>();
			panel.ToolTipLinkClicked += (s, e) => clicked.Add(e.HRef);
			using (PanelInput.Host(panel))
			{
				// The tip window is the private popup control of the panel's ToolTip, and one
				// window serves both items.
				var tip = (Control)Get(Get(panel, "ToolTip"), "popup");
				PanelInput.MoveTo(panel, PanelInput.Middle(PanelInput.Bounds(button)));
				// 800 ms lets the hover delay elapse while messages are still pumped.
				Wait(800);
				Assert.True(tip.Visible, "no tip over the button");
				Assert.Equal("Plain tip", tip.Text);
				Assert.Equal(Color.LightGreen, tip.BackColor);
				PanelInput.MoveTo(panel, PanelInput.Middle(PanelInput.Bounds(label)));
				Wait(800);
				// Reads null when the tip is hidden, so a failure shows that case rather than
				// stale text.
				Assert.Equal("<b>Html</b> tip, <a href='more'>more</a>", tip.Visible ? tip.Text : null);
				// The args array is written out because passing null alone would make Call's
				// params array itself null instead of one null argument. The bounds are used as a
				// point in the tip's own coordinates.
				Rectangle more = (Rectangle)Call(Run(Get(tip, "_repaint"), "more"), "GetBoundsIn", new object[] { null });
				Point link = new Point(more.X + more.Width / 2, more.Y + more.Height / 2);
				// The mouse moves onto the tip window: the tip stays for its link to be clicked.
				PanelInput.MoveTo(tip, link);
				Wait(400);
				Assert.True(tip.Visible, "the tip closed when the mouse moved onto it");
				PanelInput.Click(tip, link);
				Assert.Equal(new[] { "more" }, clicked);
				// The settings saved under one culture read back the same under another.
				panel.ToolTipSettings.Opacity = 0.5;
				var xml = new StringBuilder();
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				try
				{
					Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
					using (XmlWriter writer = XmlWriter.Create(xml))
						Call(panel.ToolTipSettings, "SaveSettings", writer);
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
					var saved = new XmlDocument();
					saved.LoadXml(xml.ToString());
					// Resetting to 1 first proves that the asserted 0.5 comes from the XML.
					panel.ToolTipSettings.Opacity = 1;
					Call(panel.ToolTipSettings, "LoadSettings", saved.DocumentElement);
				}
				finally
				{
					// Restores the thread culture even when saving or loading throws, so later
					// tests are unaffected.
					Thread.CurrentThread.CurrentCulture = culture;
				}
				Assert.Equal(0.5, panel.ToolTipSettings.Opacity);
			}
		}

		[Fact]
		public void AThemeLoadsTheLockOfEachStyleAsWritten()
		{
			object theme = Activator.CreateInstance(Library.GetType("Brushes.Framework.Theme"), "t");
			Call(theme, "LoadFromString", "<Theme><Styles><Style name='s'><TopStyle><Locked>True</Locked></TopStyle></Style></Styles></Theme>");
			// The theme enumerates its styles; Single also checks that exactly one was loaded.
			object style = ((IEnumerable)theme).Cast<object>().Single();
			// Locked is written only under TopStyle, so the style's own Locked must stay false.
			Assert.False((bool)Get(style, "Locked"));
			Assert.True((bool)Get(Get(style, "TopStyle"), "Locked"));
		}

		[Fact]
		public void ReaderReadsTagsAttributesAndTextAndNeverThrowsOnMalformedMarkup()
		{
			// Names are lowercased and entities decoded, with &nbsp; becoming U+00A0. A comment
			// and the style and script contents give no token, and a bare < stays text. Whitespace
			// runs collapse, a whitespace-only gap gives '', a valueless attribute reads as empty,
			// and an unterminated attribute ends the stream.
			Assert.Equal("b class=x | 'a < b &\u00a0c' | /b | ' 1 < 2 ' | a checked= href=x y id=z title=q'd | 'link' | /a | '' | br | img src=a.png | p align=center | 'para text' | /p | '' | foo bar= | 'unknown' | /foo | i | 'open' | b title=unterminated",
				Tokens("<B Class=x>a &lt; b &amp;&nbsp;c</b><!-- <i>no</i> --> 1 < 2 <A HREF='x y' id=z checked title=\"q'd\">link</A>\n\n  <br/><img src=a.png /><style>p { color: red }</style>"
					+ "<script>if (a<b) x();</script><p align=center>para \n text</p>   <foo bar>unknown</foo><i>open<b title=\"unterminated"));
		}

		[Fact]
		public void UnclosedAndUnknownTagsEndWhereTheStructureAllows()
		{
			object document = Document("<p>one<p>two<foo>three</foo> <b>bold<ul><li>a<li>b</ul>end<table><tr><td>c<td>d<tr><td>e</table><dl><dt>t<dd>u</dl>");
			// Each p closes the one before it, and unknown foo keeps its text inline. The unclosed
			// b ends at the list, text after a list starts a paragraph, li, td and tr close at
			// their next sibling, and dt and dd become blocks.
			Assert.Equal("HtmlDocument(ParagraphElement('one') ParagraphElement('two' 'three' 'bold') ListElement(ListItem('a') ListItem('b')) ParagraphElement('end') "
				+ "TableElement(TableView(Row(TableCellElement('c') TableCellElement('d')) Row(TableCellElement('e')))) BlockElement(BlockElement('t') BlockElement('u')))", Outline(document));
			// Bold does not carry past the list that closed the b.
			Assert.Equal(new[] { FontStyle.Bold, FontStyle.Regular, FontStyle.Regular }, new[] { "bold", "a", "end" }.Select(t => FontOf(Run(document, t)).Style).ToArray());
		}

		[Fact]
		public void StyleSheetRulesApplyByTagClassAndIdThenTheStyleAttribute()
		{
			object document = Document("<style>p { color: red } .g { color: green } p.b { font-weight: bold } #i { color: blue } span { font-style: italic }</style>"
				+ "<p>red</p><p class=g>green</p><p class='g b'>both</p><p id=i class=g>blue</p><p class=g id=i style='color:#808000'>olive</p><p><span>it</span> <a href=x>ln</a></p>"
				+ "<p style='font: italic bold 12pt Courier New'>f</p>");
			string courier = new Font("Courier New", 10).FontFamily.Name;
			// A class rule beats a tag rule, and p.b adds bold to class g. An id beats a class,
			// and the style attribute beats the id. The span stays red from p and adds italic,
			// while the link is blue and underlined despite p. The font shorthand sets style, size
			// and family.
			Assert.Equal(new[] { "#FF0000 Regular", "#008000 Regular", "#008000 Bold", "#0000FF Regular", "#808000 Regular", "#FF0000 Italic", "#0000FF Underline", "#FF0000 Bold, Italic 12 " + courier },
				new[] { "red", "green", "both", "blue", "olive", "it", "ln", "f" }.Select(t => ColorOf(Run(document, t)) + " " + FontOf(Run(document, t)).Style
					+ (t == "f" ? " " + FontOf(Run(document, t)).SizeInPoints + " " + FontOf(Run(document, t)).FontFamily.Name : "")));
			// An imported sheet is read first and the rules after the import still apply; a sheet that imports itself is read once.
			string sheet = Path.Combine(Path.GetTempPath(), "imports-itself.css");
			// The sheet imports itself; the test finishing proves it is read only once.
			File.WriteAllText(sheet, "@import \"" + sheet + "\"; b { color: green }");
			try
			{
				object imported = Document("<style>@import \"" + sheet + "\"; p { color: red }</style><p>r</p><b>g</b>");
				Assert.Equal(new[] { "#FF0000", "#008000" }, new[] { "r", "g" }.Select(t => ColorOf(Run(imported, t))));
			}
			finally
			{
				File.Delete(sheet);
			}
		}

		[Fact]
		public void TableCellsLineUpInColumnsAndRowsWithTheirSpansSpacingAndPadding()
		{
			object document = Document("<table border=1 cellpadding=2 cellspacing=3><tr><td>a</td><td>longer text</td></tr><tr><td colspan=2>both</td></tr><tr><td>a wide cell<td>d</table>");
			object[] rows = Children(All(document).First(e => e.GetType().Name == "TableView")).ToArray();
			// Only visible cells are kept, so the cell a colspan covers is dropped and the middle
			// row has one.
			Rectangle[][] cells = rows.Select(r => Children(r).Where(c => (bool)Get(c, "IsVisible")).Select(Bounds).ToArray()).ToArray();
			Rectangle[] rowBounds = rows.Select(Bounds).ToArray();
			Assert.Equal(new[] { 2, 1, 2 }, cells.Select(r => r.Length).ToArray());
			// A column is as wide as its widest cell, and the columns lie 3 pixels apart.
			Assert.Equal(cells[0][0].X, cells[2][0].X);
			Assert.Equal(cells[2][0].Width, cells[0][0].Width);
			// The second column's cells share X and width, while each keeps its own Y and height.
			Assert.Equal(cells[0][1], new Rectangle(cells[2][1].X, cells[0][1].Y, cells[2][1].Width, cells[0][1].Height));
			Assert.Equal(cells[0][0].Right + 3, cells[0][1].X);
			Assert.True(cells[0][1].Width >= Bounds(Run(document, "longer")).Width + Bounds(Run(document, "text")).Width);
			// The spanning cell covers both columns; rows are 3 pixels apart and as tall as their cells.
			Assert.Equal(cells[0][0].X, cells[1][0].X);
			Assert.Equal(cells[0][1].Right, cells[1][0].Right);
			Assert.Equal(rowBounds[0].Bottom + 3, rowBounds[1].Y);
			Assert.All(cells.Zip(rowBounds, (r, row) => r.All(c => c.Height == row.Height)), Assert.True);
			// The border of each cell is 1 pixel and the padding 2: the text starts 3 pixels in.
			Assert.Equal(new Point(3, 3), Bounds(Run(document, "d")).Location);
		}

		/// <summary>
		/// Compares every pixel of r and stops at the first difference; an empty rectangle compares
		/// equal.
		/// </summary>
		private static bool SamePixels(Bitmap a, Bitmap b, Rectangle r)
		{
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (a.GetPixel(x, y) != b.GetPixel(x, y))
						return false;
			return true;
		}

		[Fact]
		public void NarrowLabelCutsTheTextThatDoesNotFitWithAnEllipsis()
		{
			var label = new InputHtmlLabel { Text = "<p style='white-space:nowrap'>one two three fourteen fifteen</p>", Width = 100 };
			var panel = new C1InputPanel();
			panel.Items.Add(label);
			using (PanelInput.Host(panel))
			{
				object document = LabelDocument(label);
				Rectangle bounds = PanelInput.Bounds(panel, document);
				// The document is clipped to the label's 100-pixel width, give or take padding.
				Assert.InRange(bounds.Width, 90, 100);
				// Runs after the cut one are laid out with zero width, so the last run with width
				// is the one cut.
				object cut = Runs(document).Last(r => PanelInput.Bounds(panel, r).Width > 0);
				Rectangle r = PanelInput.Bounds(panel, cut);
				Assert.InRange(r.Right, bounds.Right - 2, bounds.Right);
				Assert.Equal(StringTrimming.EllipsisCharacter, Get(Get(cut, "Style"), "Trimming"));
				// What is painted there is the start of the run's text and an ellipsis, whole.
				using (Bitmap painted = PanelInput.Paint(panel))
				{
					string text = (string)Get(cut, "Text");
					Font font = FontOf(cut);
					// The run's own format flags, so that measuring and drawing the candidates
					// match the library's drawing.
					var flags = (TextFormatFlags)Get(Get(cut, "Style"), "textFormatFlags");
					// Candidates are each prefix of the run's text, trailing spaces trimmed, plus
					// U+2026, kept only when they fit the run's width. For "fourteen", these are
					// "…", "f…", "fo…" and so on.
					var fitting = Enumerable.Range(0, text.Length).Select(n => text.Substring(0, n).TrimEnd() + "\u2026").Where(c => TextRenderer.MeasureText(c, font, Size.Empty, flags).Width <= r.Width);
					Assert.Contains(fitting, candidate =>
					{
						// Copies the painting, blanks the run's area row by row with the colour 5
						// pixels to its right, and draws one candidate there. The test passes if
						// any candidate gives exactly the painted pixels.
						using (var drawn = new Bitmap(panel.Width, panel.Height))
						using (Graphics g = Graphics.FromImage(drawn))
						{
							g.DrawImage(painted, Point.Empty);
							for (int y = r.Top; y < r.Bottom; y++)
								using (var pen = new Pen(painted.GetPixel(r.Right + 5, y)))
									g.DrawLine(pen, r.Left, y, r.Right - 1, y);
							TextRenderer.DrawText(g, candidate, font, r, (Color)Call(TextStyle, "GetForeColor", cut), flags);
							return SamePixels(painted, drawn, r);
						}
					});
				}
			}
		}

		[Fact]
		public void AnEmptyLineIsOneLineTallAndUnderlinedTextIsDrawnUnderlined()
		{
			object document = Document("<u>under</u> line<br><br>end");
			// The second br gives a run of just "\r\n": an empty line.
			Assert.Equal("HtmlDocument(ParagraphElement('under' ' ' 'line\r\n' '\r\n' 'end'))", Outline(document));
			Rectangle under = Bounds(Run(document, "under")), empty = Bounds(Runs(document).First(r => (string)Get(r, "Text") == "\r\n")), end = Bounds(Run(document, "end"));
			// The empty line starts at x 0 under the first line, has no width, and is as tall as a
			// line of text.
			Assert.Equal(new Rectangle(0, under.Bottom, 0, end.Height), empty);
			Assert.Equal(empty.Bottom, end.Y);
			using (var bitmap = new Bitmap(200, 100))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				Call(document, "Paint", g, new Rectangle(0, 0, 200, 100));
				// Searches the lower half of 'under' for a row that is dark across the whole word,
				// which glyphs alone would not give. White was cleared first, so dark means drawn.
				Assert.Contains(Enumerable.Range(under.Top + under.Height / 2, under.Height / 2),
					y => Enumerable.Range(under.Left, under.Width - 1).All(x => bitmap.GetPixel(x, y).GetBrightness() < 0.5f));
			}
		}
	}
}
