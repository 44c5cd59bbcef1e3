// Tests of the input panel's layout and of its plain components (labels, images, group headers,
// buttons, check boxes, radio buttons, progress bar, control host), driven on a shown form.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
	/// <summary>The input panel's layout and its plain components, driven on a shown form.</summary>
	public class InputPanelLayoutTests
	{
		/// <summary>
		/// Instance members of any visibility, so Call can reach the panel's non-public members;
		/// static members are not looked up.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Walks from the object's runtime type up through its base types; at each level it tries a
		/// method with the name and as many parameters as arguments, then a property declared on
		/// that level, then a field, and returns the first hit's result. Parameter types are not
		/// compared, so with two same-length overloads whichever GetMethods lists first is called.
		/// When no level has the name it throws MissingMemberException.
		/// </summary>
		private static object Call(object target, string name, params object[] args)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				if (method != null)
					return method.Invoke(target, args);
				// DeclaredOnly keeps the property lookup to this one level; the loop itself moves
				// on to the base types.
				PropertyInfo property = type.GetProperty(name, Any | BindingFlags.DeclaredOnly);
				if (property != null)
					return property.GetValue(target);
				FieldInfo field = type.GetField(name, Any);
				if (field != null)
					return field.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		/// <summary>
		/// Items are added in argument order, which is the order the layout and Tab tests below
		/// count on.
		/// </summary>
		private static C1InputPanel Panel(params InputComponent[] items)
		{
			var panel = new C1InputPanel();
			foreach (InputComponent item in items)
				panel.Items.Add(item);
			return panel;
		}

		/// <summary>
		/// The width defaults to 50 and the break to Row, so each button ends its row unless told
		/// otherwise; the layout numbers below are built on that width.
		/// </summary>
		private static InputButton Button(string text, BreakType breakType = BreakType.Row, int width = 50)
		{
			return new InputButton { Text = text, Break = breakType, Width = width };
		}

		/// <summary>
		/// Asks the element behind the component, found through PanelInput.Element, for its
		/// IsVisible value.
		/// </summary>
		private static bool Shown(InputComponent component)
		{
			return (bool)Call(PanelInput.Element(component), "IsVisible");
		}

		/// <summary>A key as Mono's message loop hands it over: PreProcessControlMessage, then the control's own handling.</summary>
		private static void LoopKey(Control control, Keys key)
		{
			// Reading Handle creates the window handle if the control has none yet; the key goes
			// in WParam and LParam stays zero.
			Message m = Message.Create(control.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
			// WndProc is protected, so it is invoked by reflection, and only when pre-processing
			// has not already consumed the key.
			if (control.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed)
				typeof(Control).GetMethod("WndProc", Any).Invoke(control, new object[] { m });
			Ui.Pump();
		}

		/// <summary>A typed character as the message loop hands it over, so mnemonics are looked for.</summary>
		private static void LoopChar(Control control, char c)
		{
			// The character travels in WParam; unlike LoopKey, nothing is passed to WndProc
			// afterwards and PreProcessMessage's result is ignored.
			Message m = Message.Create(control.Handle, 0x102, (IntPtr)c, IntPtr.Zero);
			control.PreProcessMessage(ref m);
			Ui.Pump();
		}

		private static Bitmap Snapshot(Control panel)
		{
			// The bitmap covers the whole control at its current size; callers dispose it.
			var bitmap = new Bitmap(panel.Width, panel.Height);
			panel.DrawToBitmap(bitmap, new Rectangle(Point.Empty, panel.Size));
			return bitmap;
		}

		/// <summary>The darkest pixel the panel paints inside the rectangle, as the sum of its red, green and blue.</summary>
		private static int Darkest(Control panel, Rectangle r)
		{
			// Every pixel of r is read, so r must lie inside the panel or GetPixel throws, and an
			// empty r makes Min throw; black counts 0 and white 765.
			using (Bitmap bitmap = Snapshot(panel))
				return Enumerable.Range(r.Left, r.Width).SelectMany(x => Enumerable.Range(r.Top, r.Height).Select(y => bitmap.GetPixel(x, y))).Min(p => p.R + p.G + p.B);
		}

		private static bool Paints(Control panel, Rectangle r, Color color)
		{
			// A pixel counts only on an exact ARGB match, alpha included, so a blended shade of
			// the colour does not.
			using (Bitmap bitmap = Snapshot(panel))
				return Enumerable.Range(r.Left, r.Width).Any(x => Enumerable.Range(r.Top, r.Height).Any(y => bitmap.GetPixel(x, y).ToArgb() == color.ToArgb()));
		}

		private static Bitmap Filled(Color color)
		{
			// A 24 by 24 square of one colour; the image test expects the component holding it to
			// be 28 by 28.
			var bitmap = new Bitmap(24, 24);
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(color);
			return bitmap;
		}

		[Fact]
		public void BreaksStartRowsColumnsAndGroupsWithTheChildSpacingAndGroupIndent()
		{
			// a's None keeps b on its row, b's Column starts a new column after it, c's Group puts
			// d below everything, and d and e end their rows.
			InputButton a = Button("A", BreakType.None), b = Button("B", BreakType.Column), c = Button("C", BreakType.Group), d = Button("D"), e = Button("E");
			InputGroupHeader header = new InputGroupHeader { Text = "Group" };
			C1InputPanel panel = Panel(a, b, c, d, header, e);
			// 10 pixels between items across, 8 between rows.
			panel.ChildSpacing = new Size(10, 8);
			panel.GroupIndent = 20;
			using (PanelInput.Host(panel))
			{
				// Every button has the same height, so h taken from a serves for all rows.
				int h = a.Bounds.Height;
				// a is indented by the group indent of 20.
				Assert.Equal(new Point(20, 0), a.Bounds.Location);
				// b follows a on its row: 20 + 50 width + 10 spacing = 80; c then sits at 80 + 50
				// + 10 + 20 = 160.
				Assert.Equal(new Point(80, 0), b.Bounds.Location);
				// A column starts right of everything in the columns before, at their top.
				Assert.Equal(new Point(80 + 50 + 10 + 20, 0), c.Bounds.Location);
				// A group starts below everything, back at the left.
				Assert.Equal(new Point(20, h), d.Bounds.Location);
				// A header opens a section below the row the item before it ends, half the indent further down, at the panel's left edge.
				Assert.Equal(new Point(0, h + h + 8 + 10), header.Bounds.Location);
				// The header's y above traces as d's top h plus its height h, plus row spacing 8,
				// plus half of GroupIndent 20, that is 10; e is one row spacing under the header
				// and indented by 20 again.
				Assert.Equal(new Point(20, header.Bounds.Bottom + 8), e.Bounds.Location);
			}
		}

		[Fact]
		public void WidthHeightAndAlignmentsPlaceTheComponentsInnerPart()
		{
			// All are 150 wide, far wider than their text; far's None puts spread on far's row.
			InputButton near = Button("Near", BreakType.Row, 150), center = Button("Center", BreakType.Row, 150), far = Button("Far", BreakType.None, 150);
			near.HorizontalAlign = InputContentAlignment.Near;
			center.HorizontalAlign = InputContentAlignment.Center;
			far.HorizontalAlign = InputContentAlignment.Far;
			// 60 high with vertical Far alignment, so its inner part must sit on the bottom edge.
			far.Height = 60;
			far.VerticalAlign = InputContentAlignment.Far;
			InputButton spread = Button("Spread", BreakType.Row, 150);
			C1InputPanel panel = Panel(near, center, far, spread);
			using (PanelInput.Host(panel))
			{
				// The inner part is the element GetElement returns from the component's element,
				// in panel coordinates through PanelInput.Bounds.
				Func<InputComponent, Rectangle> inner = c => PanelInput.Bounds(panel, Call(PanelInput.Element(c), "GetElement"));
				// A width set in code wins over the width the text would need.
				Assert.All(new[] { near, center, far, spread }, c => Assert.Equal(150, c.Bounds.Width));
				Assert.Equal(60, far.Bounds.Height);
				Assert.Equal(near.Bounds.Left, inner(near).Left);
				// "Near" needs well under 100 of the 150 pixels, so a near-aligned inner part
				// shows it is not stretched.
				Assert.True(inner(near).Width < 100);
				// Centring makes both edge sums equal: bounds 0 to 150 and inner 40 to 110 both
				// give 150; the tolerance of 1 allows a pixel of rounding.
				Assert.Equal(center.Bounds.Left + center.Bounds.Right, inner(center).Left + inner(center).Right, 1.0);
				Assert.Equal(far.Bounds.Right, inner(far).Right);
				Assert.Equal(far.Bounds.Bottom, inner(far).Bottom);
				// spread's alignment is left as the component's default, and its inner part fills
				// the whole width.
				Assert.Equal(spread.Bounds.Width, inner(spread).Width);
			}
		}

		[Fact]
		public void HiddenKeepsItsPlaceCollapsedGivesItUpAndDisabledIsGreyAndIgnoresTheMouse()
		{
			// Each pair shares a row through None, so the second button's left edge shows how much
			// room the first took.
			InputButton hidden = Button("Hidden", BreakType.None), afterHidden = Button("After");
			InputButton collapsed = Button("Collapsed", BreakType.None), afterCollapsed = Button("After");
			InputButton enabled = Button("On", BreakType.None), disabled = Button("Off");
			hidden.Visibility = Visibility.Hidden;
			collapsed.Visibility = Visibility.Collapsed;
			disabled.Enabled = false;
			int clicks = 0;
			// Counts Click events that reach the disabled button; it must stay zero.
			disabled.Click += (s, e) => clicks++;
			C1InputPanel panel = Panel(hidden, afterHidden, collapsed, afterCollapsed, enabled, disabled);
			using (PanelInput.Host(panel))
			{
				Assert.False(Shown(hidden));
				// afterHidden sits one spacing past hidden's right edge, so the hidden button
				// still takes its width.
				Assert.Equal(hidden.Bounds.Right + panel.ChildSpacing.Width, afterHidden.Bounds.Left);
				Assert.False(Shown(collapsed));
				// afterCollapsed starts at x 0, where collapsed would have been, so collapsed
				// takes no room.
				Assert.Equal(0, afterCollapsed.Bounds.Left);
				// The area from x 400 to 450 at the top holds no component and gives the
				// background's darkest value to compare with.
				int background = Darkest(panel, new Rectangle(400, 0, 50, 50));
				// Nothing is drawn where the hidden button is, nor the collapsed one at the top-left corner.
				Assert.Equal(background, Darkest(panel, hidden.Bounds));
				// Greyed text: the disabled button's darkest pixel is over 150 brighter, in the
				// R+G+B sum out of 765, than the enabled one's.
				Assert.True(Darkest(panel, disabled.Bounds) > Darkest(panel, enabled.Bounds) + 150);
				PanelInput.Click(disabled);
				Assert.Equal(0, clicks);
			}
		}

		[Fact]
		public void PanelLargerThanItsViewScrollsByWheelScrollBarAndTab()
		{
			// Thirty buttons that each end their row make the panel far taller than the 300 by 200
			// view.
			C1InputPanel panel = Panel(Enumerable.Range(0, 30).Select(i => (InputComponent)Button("B" + i)).ToArray());
			InputComponent first = panel.Items[0];
			using (PanelInput.Host(panel, 300, 200))
			{
				// The vertical scroll bar is reached through the panel's XInputPanel element.
				object bar = Call(Call(panel, "XInputPanel"), "GetVerticalBar");
				Assert.True((bool)Call(bar, "IsVisible"));
				// The wheel over the empty part of the view, right of the buttons.
				PanelInput.Wheel(panel, new Point(200, 100), -1);
				// One notch down scrolls the first button above the view's top; that top is kept
				// to compare with.
				int top = PanelInput.Bounds(first).Top;
				Assert.True(top < 0);
				// A click on the bar's down arrow scrolls on.
				Rectangle barBounds = PanelInput.Bounds(panel, bar);
				// Horizontally centred on the bar and 3 pixels above its bottom, where its down
				// arrow is.
				PanelInput.Click(panel, new Point(barBounds.X + barBounds.Width / 2, barBounds.Bottom - 3));
				Assert.True(PanelInput.Bounds(first).Top < top);
				// Tab onto a button below the view scrolls it in.
				PanelInput.Wheel(panel, new Point(200, 100), 50);
				panel.Items[27].Focus();
				// Tab from item 27 to item 28, which lies below the view at the top scroll
				// position.
				LoopKey(panel, Keys.Tab);
				Rectangle focused = PanelInput.Bounds(panel.Items[28]);
				// The newly focused button must lie wholly within the client area.
				Assert.True(panel.Items[28].Focused && focused.Top >= 0 && focused.Bottom <= panel.ClientSize.Height);
			}
		}

		[Fact]
		public void TabMovesTheFocusOneComponentAtATimeInTheirOrder()
		{
			InputButton first = Button("First", BreakType.None), second = Button("Second");
			InputCheckBox check = new InputCheckBox { Text = "Check" };
			InputLabel label = new InputLabel { Text = "Not a stop" };
			InputButton last = Button("Last");
			// The label between second and check is not a tab stop, so Tab passes over it.
			C1InputPanel panel = Panel(first, second, label, check, last);
			using (PanelInput.Host(panel))
			{
				first.Focus();
				// After last, Tab wraps round to first.
				foreach (InputComponent next in new InputComponent[] { second, check, last, first })
				{
					LoopKey(panel, Keys.Tab);
					Assert.True(next.Focused, "Tab did not go to " + next.Text);
				}
			}
		}

		[Fact]
		public void ReadOnlyPanelKeepsValuesFromClicks()
		{
			InputCheckBox check = new InputCheckBox { Text = "Check" };
			InputRadioButton radio = new InputRadioButton { Text = "Radio" };
			C1InputPanel panel = Panel(check, radio);
			using (PanelInput.Host(panel))
			{
				// ReadOnly is set while shown; the same clicks after clearing it prove they do
				// reach the items.
				panel.ReadOnly = true;
				PanelInput.Click(check);
				PanelInput.Click(radio);
				Assert.False(check.Checked || radio.Checked);
				panel.ReadOnly = false;
				PanelInput.Click(check);
				PanelInput.Click(radio);
				Assert.True(check.Checked && radio.Checked);
			}
		}

		[Fact]
		public void ClickOnACollapsibleHeadersButtonCollapsesAndExpandsOnlyItsGroup()
		{
			InputGroupHeader first = new InputGroupHeader { Text = "First", Collapsible = true }, plain = new InputGroupHeader { Text = "Plain" };
			InputButton inFirst = Button("In first", BreakType.None), alsoInFirst = Button("Also"), inPlain = Button("In plain");
			int changes = 0;
			first.CollapsedChanged += (s, e) => changes++;
			plain.CollapsedChanged += (s, e) => changes++;
			C1InputPanel panel = Panel(first, inFirst, alsoInFirst, plain, inPlain);
			using (PanelInput.Host(panel))
			{
				// The collapse button is the header element's _collapseDecorator; its centre is
				// what gets clicked.
				Rectangle button = PanelInput.Bounds(panel, Call(PanelInput.Element(first), "_collapseDecorator"));
				Point collapse = new Point(button.X + button.Width / 2, button.Y + button.Height / 2);
				// plain's top is kept to show the later section moving up and back.
				int plainTop = plain.Bounds.Top;
				PanelInput.Click(panel, collapse);
				Assert.True(first.Collapsed);
				// changes counts both headers' events, so only first's fired.
				Assert.Equal(1, changes);
				Assert.False(Shown(inFirst) || Shown(alsoInFirst));
				Assert.True(Shown(inPlain));
				// Collapsing first's group hides its two buttons and lets the later section move
				// up.
				Assert.True(plain.Bounds.Top < plainTop);
				PanelInput.Click(panel, collapse);
				Assert.False(first.Collapsed);
				Assert.True(Shown(inFirst) && Shown(alsoInFirst));
				// Expanding restores the exact earlier position.
				Assert.Equal(plainTop, plain.Bounds.Top);
				// A header that is not collapsible keeps its group however it is clicked.
				PanelInput.Click(panel, new Point(collapse.X, plain.Bounds.Top + button.Height / 2), true);
				Assert.False(plain.Collapsed);
				// Still 2: both events came from first's collapse and expand, none from plain.
				Assert.Equal(2, changes);
			}
		}

		[Fact]
		public void ImagesShowFromTheComponentOrFromThePanelsImageList()
		{
			// This image comes from the component itself.
			InputImage image = new InputImage { Image = Filled(Color.Red), Break = BreakType.None };
			// ImageKey picks "blue" from the panel's list; ImageIndex 0 on the header picks the
			// first entry, "green", painted Lime.
			InputButton listed = new InputButton { Text = "Listed", ImageKey = "blue", Break = BreakType.None };
			InputGroupHeader header = new InputGroupHeader { Text = "Header", ImageIndex = 0 };
			var images = new ImageList();
			images.Images.Add("green", Filled(Color.Lime));
			images.Images.Add("blue", Filled(Color.Blue));
			C1InputPanel panel = Panel(header, image, listed);
			// The list is given after the items are added, and they still draw from it.
			panel.ImageList = images;
			using (PanelInput.Host(panel))
			{
				// The 24-pixel image makes a component 4 pixels larger each way.
				Assert.Equal(new Size(28, 28), image.Bounds.Size);
				Assert.True(Paints(panel, image.Bounds, Color.Red));
				Assert.True(Paints(panel, listed.Bounds, Color.Blue));
				Assert.True(Paints(panel, header.Bounds, Color.Lime));
			}
		}

		[Fact]
		public void LabelMnemonicFocusesTheComponentAfterIt()
		{
			InputButton before = Button("Before");
			// The ampersand makes N the label's mnemonic, typed in lower case below.
			InputLabel label = new InputLabel { Text = "&Name:" };
			InputCheckBox check = new InputCheckBox { Text = "Check" };
			C1InputPanel panel = Panel(before, label, check);
			using (PanelInput.Host(panel))
			{
				before.Focus();
				LoopChar(panel, 'n');
				// The label cannot take focus, so its mnemonic focuses the next component, check,
				// without toggling it.
				Assert.True(check.Focused);
				Assert.False(check.Checked);
			}
		}

		[Fact]
		public void ButtonClicksByMouseEnterSpaceAndItsMnemonic()
		{
			InputButton button = Button("&Save"), other = Button("Other");
			int clicks = 0;
			button.Click += (s, e) => clicks++;
			// other comes first so that focusing it takes focus away from button before the
			// mnemonic is typed.
			C1InputPanel panel = Panel(other, button);
			using (PanelInput.Host(panel))
			{
				PanelInput.Click(button);
				Assert.Equal(1, clicks);
				// After the click the button holds focus, so Enter and Space each click it: 1 + 2
				// = 3.
				PanelInput.Key(panel, Keys.Enter);
				PanelInput.Key(panel, Keys.Space);
				Assert.Equal(3, clicks);
				other.Focus();
				// The mnemonic from "&Save" clicks the button once more, to 4, and focuses it.
				LoopChar(panel, 's');
				Assert.Equal(4, clicks);
				Assert.True(button.Focused);
			}
		}

		[Fact]
		public void CheckOnClickButtonStaysPressedUntilClickedAgain()
		{
			InputButton toggle = new InputButton { Text = "Bold", CheckOnClick = true };
			int changes = 0;
			toggle.PressedChanged += (s, e) => changes++;
			using (PanelInput.Host(Panel(toggle)))
			{
				PanelInput.Click(toggle);
				Assert.True(toggle.Pressed);
				PanelInput.Click(toggle);
				Assert.False(toggle.Pressed);
				// PressedChanged fires on each of the two clicks.
				Assert.Equal(2, changes);
			}
		}

		[Fact]
		public void CheckBoxClicksToggleItAndAThreeStateOneGoesThroughIndeterminate()
		{
			InputCheckBox two = new InputCheckBox { Text = "Two" }, three = new InputCheckBox { Text = "Three", ThreeState = true };
			int changes = 0;
			three.CheckedChanged += (s, e) => changes++;
			using (PanelInput.Host(Panel(two, three)))
			{
				PanelInput.Click(two);
				Assert.True(two.Checked);
				PanelInput.Click(two);
				Assert.False(two.Checked);
				PanelInput.Click(three);
				Assert.Equal(CheckState.Checked, three.CheckState);
				PanelInput.Click(three);
				// A three-state box goes Unchecked, Checked, Indeterminate, back to Unchecked, and
				// Checked is still true while Indeterminate.
				Assert.Equal(CheckState.Indeterminate, three.CheckState);
				Assert.True(three.Checked);
				PanelInput.Click(three);
				Assert.Equal(CheckState.Unchecked, three.CheckState);
				Assert.False(three.Checked);
				// CheckedChanged counts all three clicks, including Checked to Indeterminate,
				// where Checked itself stays true.
				Assert.Equal(3, changes);
			}
		}

		[Fact]
		public void RadioButtonsKeepOneCheckedPerGroupNameWithinAHeadersSection()
		{
			// a1 and a2 share a row; the header below starts a new section, so nextA is in another
			// "a" group.
			InputRadioButton a1 = new InputRadioButton { Text = "a1", GroupName = "a", Break = BreakType.None }, a2 = new InputRadioButton { Text = "a2", GroupName = "a", Break = BreakType.None };
			InputRadioButton b1 = new InputRadioButton { Text = "b1", GroupName = "b" };
			InputRadioButton nextA = new InputRadioButton { Text = "next a1", GroupName = "a" };
			C1InputPanel panel = Panel(a1, a2, b1, new InputGroupHeader { Text = "Next" }, nextA);
			using (PanelInput.Host(panel))
			{
				// a2 clicked last unchecks a1; b1 has another name and nextA lies in another
				// section, so both stay checked.
				foreach (InputRadioButton radio in new[] { a1, b1, nextA, a2 })
					PanelInput.Click(radio);
				Assert.Equal(new[] { false, true, true, true }, new[] { a1, a2, b1, nextA }.Select(r => r.Checked));
				// SelectedIndex, read from a1, is a2's place in their group.
				Assert.Equal(1, a1.SelectedIndex);
				// The arrows move the check within the group.
				PanelInput.Key(panel, Keys.Up);
				Assert.True(a1.Checked && !a2.Checked && b1.Checked);
			}
		}

		[Fact]
		public void ProgressBarStepsAndIncrementsWithinItsRange()
		{
			InputProgressBar progress = new InputProgressBar { Minimum = 10, Maximum = 50, Step = 15 };
			int changes = 0;
			progress.ValueChanged += (s, e) => changes++;
			using (PanelInput.Host(Panel(progress)))
			{
				// Value starts at Minimum.
				Assert.Equal(10, progress.Value);
				progress.PerformStep();
				progress.PerformStep();
				// Two steps of 15: 10 to 25 to 40.
				Assert.Equal(40, progress.Value);
				progress.PerformStep();
				// A third step would reach 55 and stops at Maximum 50.
				Assert.Equal(50, progress.Value);
				progress.Increment(-100);
				// 50 - 100 = -50 stops at Minimum 10.
				Assert.Equal(10, progress.Value);
				// Each of the four moves raised ValueChanged once.
				Assert.Equal(4, changes);
				// Setting a value past Maximum throws instead of being clamped.
				Assert.ThrowsAny<ArgumentException>(() => progress.Value = 60);
				progress.Maximum = 5;
				// Lowering Maximum below the current Value pulls Value down to it.
				Assert.Equal(5, progress.Value);
			}
		}

		[Fact]
		public void ControlHostShowsItsControlAtTheComponentsPlaceAndSize()
		{
			var hosted = new Button { Text = "Hosted" };
			InputControlHost host = new InputControlHost(hosted) { Width = 120, Height = 40 };
			C1InputPanel panel = Panel(Button("Before"), host);
			using (PanelInput.Host(panel))
			{
				// The hosted control becomes a child of the panel itself.
				Assert.Same(panel, hosted.Parent);
				Assert.True(hosted.Visible);
				Assert.True(PanelInput.Bounds(host).Contains(hosted.Bounds));
				// The hosted control takes nearly the host's 120 by 40, inside the host's bounds.
				Assert.True(hosted.Width > 110 && hosted.Height > 30);
			}
		}
	}
}
