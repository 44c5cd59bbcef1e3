/*
 * Tests the C1InputPanel drop-downs (combo box, menu and split button) hosted on a form through
 * PanelInput. Helpers reach each drop-down's popup by reflection: GetPopup on its element gives a
 * window whose first child is the XView holding the items, and GetPanel and GetMenuPanel give the
 * parts to click. PanelInput.Key feeds keys to a control, while Post puts real window messages in
 * the queue and pumps them, so the open popup's message filter sees them. A drop-down that just
 * closed must wait before opening again, which AfterClose covers. Colours builds a five-option
 * combo box that logs its events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brushes.Framework;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
	/// <summary>
	/// The input panel's drop-downs: the combo box, the menu and the split button, driven on a form
	/// by mouse and keys; their popups are windows of their own, driven through their views.
	/// </summary>
	public class InputPanelDropDownTests
	{
		/// <summary>
		/// Wide enough to reach the non-public methods called below.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// The standard Windows message ids for key down and left button down and up.
		/// </summary>
		private const int WmKeyDown = 0x100, WmLButtonDown = 0x201, WmLButtonUp = 0x202;

		private static object Call(object target, string method)
		{
			// Only parameterless methods are looked up; the first with the name is invoked.
			return target.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == 0).Invoke(target, null);
		}

		/// <summary>The view of the drop-down's popup window.</summary>
		private static XView View(InputDropDown dropDown)
		{
			// The popup window's first child control is taken as its view; this only works while
			// the drop-down is open.
			return (XView)((Control)Call(PanelInput.Element(dropDown), "GetPopup")).Controls[0];
		}

		/// <summary>Clicks the item in the popup of the drop-down.</summary>
		private static void ClickItem(InputDropDown dropDown, InputComponent item)
		{
			// The item is clicked inside the popup's view, not on the panel.
			PanelInput.Click(View(dropDown), PanelInput.Element(item));
		}

		/// <summary>Clicks the drop-down button of a combo box or the arrow of a split button.</summary>
		private static void ClickButton(InputDropDown dropDown)
		{
			// The element's panel part is the combo's drop-down button or the split button's
			// arrow.
			PanelInput.Click(dropDown.InputPanel, Call(PanelInput.Element(dropDown), "GetPanel"));
		}

		/// <summary>
		/// Posts a message to the control's window and pumps it, so it passes the application's
		/// message filters as a real one does (the open popups watch keys and clicks there).
		/// </summary>
		private static void Post(Control control, int msg, int wParam, Point p = default(Point))
		{
			// Found by name through reflection because these types are internal to the Windows
			// Forms assembly.
			Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			Type msgType = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			// The four-parameter PostMessage whose second parameter is the Msg enum.
			MethodInfo post = xplat.GetMethods(Any).First(m => m.Name == "PostMessage" && m.GetParameters().Length == 4 && m.GetParameters()[1].ParameterType == msgType);
			// lParam packs Y in the high 16 bits and X in the low; Point(300, 300) gives (300 <<
			// 16) | 300 = 19661100.
			post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msgType, msg), (IntPtr)wParam, (IntPtr)((p.Y << 16) | p.X) });
			// Pumping dispatches the posted message before the caller asserts.
			Ui.Pump();
		}

		/// <summary>Waits until a drop-down that just closed opens again (not within 100 ms of closing).</summary>
		private static void AfterClose()
		{
			// 150 ms clears the 100 ms in which a closed drop-down will not open.
			System.Threading.Thread.Sleep(150);
		}

		/// <summary>
		/// Waits first, so the click opens the drop-down instead of being ignored.
		/// </summary>
		private static void Reopen(InputComponent dropDown)
		{
			AfterClose();
			PanelInput.Click(dropDown);
		}

		private static void PostKey(Control control, Keys key)
		{
			// The Keys value of an unmodified key is its virtual key code, so it serves as wParam.
			Post(control, WmKeyDown, (int)key);
		}

		private static InputComboBox Colours(List<string> log)
		{
			// Options Red, Green, Blue, Black and White, at indexes 0 to 4.
			var combo = new InputComboBox();
			foreach (string text in new[] { "Red", "Green", "Blue", "Black", "White" })
				combo.Items.Add(new InputOption { Text = text });
			// Log entries are "open", "index N" and "closed", so tests can check the order of
			// events.
			combo.SelectedIndexChanged += (s, e) => log.Add("index " + combo.SelectedIndex);
			combo.DropDown += (s, e) => log.Add("open");
			combo.DropDownClosed += (s, e) => log.Add("closed");
			return combo;
		}

		[Fact]
		public void ComboBoxPicksAnOptionClickedInItsList()
		{
			var log = new List<string>();
			var panel = new C1InputPanel();
			InputComboBox combo = Colours(log);
			panel.Items.Add(combo);
			using (PanelInput.Host(panel))
			{
				// The drop-down button opens the list; clicking the combo's text part is not used
				// here.
				ClickButton(combo);
				Assert.True(combo.DroppedDown);
				ClickItem(combo, combo.Items[1]);
				Assert.False(combo.DroppedDown);
				// The index changes before the list reports closing.
				Assert.Equal(new[] { "open", "index 1", "closed" }, log);
				Assert.Equal(1, combo.SelectedIndex);
				Assert.Same(combo.Items[1], combo.SelectedItem);
				Assert.Equal("Green", combo.Text);
			}
		}

		[Fact]
		public void ComboBoxPicksByKeysAndEscapeLeavesTheValue()
		{
			var panel = new C1InputPanel();
			InputComboBox combo = Colours(new List<string>());
			panel.Items.Add(combo);
			using (PanelInput.Host(panel))
			{
				// The click focuses the combo so its TextBox takes the keys.
				PanelInput.Click(combo);
				TextBox box = combo.TextBox;
				PanelInput.Key(box, Keys.F4);
				Assert.True(combo.DroppedDown);
				// From no selection the two Downs reach index 1, Green, and Return accepts it.
				PanelInput.Key(box, Keys.Down);
				PanelInput.Key(box, Keys.Down);
				PanelInput.Key(box, Keys.Return);
				Assert.False(combo.DroppedDown);
				Assert.Equal("Green", combo.Text);
				Assert.Equal(1, combo.SelectedIndex);
				PanelInput.Key(box, Keys.F4);
				// Moving in the open list changes the text at once; Escape then restores Green,
				// the value from before it opened.
				PanelInput.Key(box, Keys.Up);
				Assert.Equal("Red", combo.Text);
				PanelInput.Key(box, Keys.Escape);
				Assert.False(combo.DroppedDown);
				Assert.Equal("Green", combo.Text);
				Assert.Equal(1, combo.SelectedIndex);
			}
		}

		[Fact]
		public void BoundComboBoxShowsTheDisplayMemberAndGivesTheValueMember()
		{
			var table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Age", typeof(int));
			table.Rows.Add("Ada", 36);
			table.Rows.Add("Grace", 45);
			table.Rows.Add("Linus", 28);
			var panel = new C1InputPanel();
			var combo = new InputComboBox { DropDownStyle = InputComboBoxStyle.DropDownList };
			var values = new List<object>();
			combo.SelectedValueChanged += (s, e) => values.Add(combo.SelectedValue);
			panel.Items.Add(combo);
			using (PanelInput.Host(panel))
			{
				// Items are built from the table rows, showing DisplayMember while SelectedValue
				// gives ValueMember.
				combo.DataSource = table;
				combo.DisplayMember = "Name";
				combo.ValueMember = "Age";
				PanelInput.Click(combo);
				Assert.True(combo.DroppedDown);
				Assert.Equal(new[] { "Ada", "Grace", "Linus" }, combo.Items.Cast<InputOption>().Select(o => o.Text));
				ClickItem(combo, combo.Items[1]);
				// Grace's row holds Age 45; values.Last is taken because the event may fire more
				// than once.
				Assert.Equal(45, combo.SelectedValue);
				Assert.Equal("Grace", ((DataRowView)combo.SelectedItem)["Name"]);
				Assert.Equal("Grace", combo.Text);
				Assert.Equal(45, values.Last());
				// Typing completes from the list also when the kept selection is no longer offered in it.
				combo.DropDownStyle = InputComboBoxStyle.DropDown;
				combo.Items[1].Enabled = false;
				// Reading Items of a bound combo builds its option list again, now without the disabled selection.
				Assert.False(combo.Items[1].Enabled);
				PanelInput.Click(combo);
				combo.TextBox.SelectAll();
				// With all text selected, "L" replaces it and completes to the only option
				// starting with L.
				PanelInput.Type(combo.TextBox, "L");
				Assert.Equal("Linus", combo.Text);
			}
		}

		[Fact]
		public void DropDownStyleAndAutoCompleteDecideWhatTypingDoes()
		{
			var log = new List<string>();
			var panel = new C1InputPanel();
			InputComboBox editable = Colours(log), list = Colours(log), plain = Colours(log);
			list.DropDownStyle = InputComboBoxStyle.DropDownList;
			plain.AutoCompleteMode = InputAutoCompleteMode.None;
			panel.Items.Add(editable);
			panel.Items.Add(list);
			panel.Items.Add(plain);
			using (PanelInput.Host(panel))
			{
				// Typing "gr" completes to Green and selects the completed part "een", so further
				// typing replaces it.
				PanelInput.Click(editable);
				PanelInput.Type(editable.TextBox, "gr");
				Assert.Equal("Green", editable.Text);
				Assert.Equal("een", editable.TextBox.SelectedText);
				Assert.Equal(1, editable.SelectedIndex);
				PanelInput.Click(plain);
				// AutoCompleteMode None keeps exactly what was typed.
				PanelInput.Type(plain.TextBox, "gr");
				Assert.Equal("gr", plain.Text);
				// A drop-down list takes no text: the characters typed find the first option starting with them, Backspace takes one back.
				PanelInput.Click(list);
				Assert.False(list.TextBox.Visible);
				PanelInput.Type(panel, "bla");
				Assert.Equal("Black", list.Text);
				// After Backspace "bl" remains, and Blue, index 2, comes before Black, index 3.
				PanelInput.Type(panel, "\b");
				Assert.Equal("Blue", list.Text);
			}
		}

		[Fact]
		public void DropDownClosesOnAClickOutsideAndOnEscape()
		{
			var log = new List<string>();
			var panel = new C1InputPanel();
			var menu = new InputMenu { Text = "Menu" };
			menu.Items.Add(new InputButton { Text = "Open" });
			menu.DropDown += (s, e) => log.Add("open");
			menu.DropDownClosed += (s, e) => log.Add("closed");
			panel.Items.Add(menu);
			using (PanelInput.Host(panel))
			{
				PanelInput.Click(menu);
				Assert.True(menu.DroppedDown);
				// (300, 300) lies outside the menu and its popup; the click posted there closes
				// the menu through the popup's message filter.
				PanelInput.MoveTo(panel, new Point(300, 300));
				Post(panel, WmLButtonDown, 1, new Point(300, 300));
				Post(panel, WmLButtonUp, 0, new Point(300, 300));
				Assert.False(menu.DroppedDown);
				Reopen(menu);
				Assert.True(menu.DroppedDown);
				PostKey(panel, Keys.Escape);
				Assert.False(menu.DroppedDown);
				// One open and one closed entry per opening, in that order.
				Assert.Equal(new[] { "open", "closed", "open", "closed" }, log);
			}
		}

		[Fact]
		public void MenuShowsItsItemsAsAMenuAndAClickedItemClicksAndCloses()
		{
			var log = new List<string>();
			var panel = new C1InputPanel();
			var menu = new InputMenu { Text = "Menu" };
			var open = new InputButton { Text = "Open" };
			var bold = new InputButton { Text = "Bold", CheckOnClick = true };
			var more = new InputMenu { Text = "More" };
			var deep = new InputButton { Text = "Deep" };
			menu.Items.Add(open);
			menu.Items.Add(new InputSeparator());
			menu.Items.Add(bold);
			menu.Items.Add(more);
			more.Items.Add(deep);
			foreach (InputButton button in new[] { open, bold, deep })
				button.Click += (s, e) => log.Add(((InputButton)s).Text);
			panel.Items.Add(menu);
			using (PanelInput.Host(panel))
			{
				PanelInput.Click(menu);
				XView view = View(menu);
				// Each row is the item's bounds in the popup view, the separator included as row
				// 1.
				Rectangle[] rows = menu.Items.Cast<InputComponent>().Select(c => PanelInput.Bounds(view, PanelInput.Element(c))).ToArray();
				// A shared X and rows that do not overlap mean the items are stacked vertically as
				// a menu.
				Assert.All(rows.Skip(1), r => Assert.Equal(rows[0].X, r.X));
				Assert.True(rows[0].Bottom <= rows[1].Top && rows[1].Bottom <= rows[2].Top && rows[2].Bottom <= rows[3].Top);
				ClickItem(menu, bold);
				// CheckOnClick toggles Pressed, and clicking an item closes the menu.
				Assert.True(bold.Pressed);
				Assert.False(menu.DroppedDown);
				Reopen(menu);
				ClickItem(menu, more);
				Assert.True(more.DroppedDown);
				// The nested menu opens beside its parent popup, allowing one pixel of overlap.
				Assert.True(View(more).Parent.Left >= view.Parent.Right - 1);
				// Clicking an item of the nested menu closes every menu up to the top one; only
				// button clicks are logged.
				ClickItem(more, deep);
				Assert.False(more.DroppedDown);
				Assert.False(menu.DroppedDown);
				Assert.Equal(new[] { "Bold", "Deep" }, log);
			}
		}

		[Fact]
		public void SplitButtonClicksByItsMainPartAndOpensItsMenuByItsArrow()
		{
			var log = new List<string>();
			var panel = new C1InputPanel();
			var split = new InputSplitButton { Text = "Split" };
			var other = new InputButton { Text = "Other" };
			split.Items.Add(other);
			split.Click += (s, e) => log.Add("split");
			other.Click += (s, e) => log.Add("other");
			panel.Items.Add(split);
			using (PanelInput.Host(panel))
			{
				// The main part clicks the split button without opening its menu.
				PanelInput.Click(panel, Call(PanelInput.Element(split), "GetMenuPanel"));
				Assert.False(split.DroppedDown);
				ClickButton(split);
				Assert.True(split.DroppedDown);
				ClickItem(split, other);
				Assert.False(split.DroppedDown);
				// By keys: Enter is the main part's, F4 the arrow's.
				PanelInput.Key(panel, Keys.Return);
				Assert.False(split.DroppedDown);
				AfterClose();
				PanelInput.Key(panel, Keys.F4);
				Assert.True(split.DroppedDown);
				// Down highlights Other and Return clicks it, closing the menu.
				PostKey(panel, Keys.Down);
				PostKey(panel, Keys.Return);
				Assert.False(split.DroppedDown);
				Assert.Equal(new[] { "split", "other", "split", "other" }, log);
			}
		}

		// The rules the jobs rest on: moving through the lists by keys and wheel.

		[Fact]
		public void ComboBoxListKeysAndWheelStepThroughTheOptions()
		{
			var panel = new C1InputPanel();
			InputComboBox combo = Colours(new List<string>());
			combo.DropDownStyle = InputComboBoxStyle.DropDownList;
			// Two visible options make PageUp and PageDown move two options at a time.
			combo.MaxDropDownItems = 2;
			panel.Items.Add(combo);
			using (PanelInput.Host(panel))
			{
				PanelInput.Click(combo);
				Action<Keys, string> step = (key, text) => { PanelInput.Key(panel, key); Assert.Equal(text, combo.Text); };
				// End goes to White (4); PageUp to Blue (2) then Red (0); Up stays at Red;
				// PageDown to Blue; Down to Black then White and stays there; Home back to Red.
				step(Keys.End, "White");
				step(Keys.PageUp, "Blue");
				step(Keys.PageUp, "Red");
				step(Keys.Up, "Red");
				step(Keys.PageDown, "Blue");
				step(Keys.Down, "Black");
				step(Keys.Down, "White");
				step(Keys.Down, "White");
				step(Keys.Home, "Red");
				Point middle = PanelInput.Middle(PanelInput.Bounds(combo));
				// A wheel step of -1 moves down one option and +1 moves back up.
				PanelInput.Wheel(panel, middle, -1);
				Assert.Equal("Green", combo.Text);
				PanelInput.Wheel(panel, middle, 1);
				Assert.Equal("Red", combo.Text);
			}
		}

		[Fact]
		public void MenuKeysMoveOverTheItemsOpenNestedMenusAndClick()
		{
			var log = new List<string>();
			var panel = new C1InputPanel();
			var menu = new InputMenu { Text = "Menu" };
			var more = new InputMenu { Text = "More" };
			foreach (string text in new[] { "Open", "-", "Bold", "More", "Deep" })
			{
				// The item for "More" is the nested menu itself, and Deep goes into it; each item
				// logs its own clicks.
				InputComponent item = text == "-" ? new InputSeparator() : text == "More" ? (InputComponent)more : new InputButton { Text = text };
				(text == "Deep" ? more : menu).Items.Add(item);
				item.Click += (s, e) => log.Add(text);
			}
			panel.Items.Add(menu);
			using (PanelInput.Host(panel))
			{
				PanelInput.Click(menu);
				// The two Downs land on Bold, skipping the separator, and Return clicks it.
				PostKey(panel, Keys.Down);
				PostKey(panel, Keys.Down);
				PostKey(panel, Keys.Return);
				Assert.False(menu.DroppedDown);
				AfterClose();
				// With the menu closed, Return on the panel opens it again.
				PanelInput.Key(panel, Keys.Return);
				Assert.True(menu.DroppedDown);
				// Up lands on More, the last item, where Right opens the nested menu without
				// logging a click.
				PostKey(panel, Keys.Up);
				PostKey(panel, Keys.Right);
				Assert.True(more.DroppedDown);
				// Left closes only the nested menu, leaving the top menu open.
				PostKey(panel, Keys.Left);
				Assert.False(more.DroppedDown);
				AfterClose();
				PostKey(panel, Keys.Right);
				// Right opens More again and Return clicks Deep, closing both menus.
				PostKey(panel, Keys.Return);
				Assert.False(menu.DroppedDown);
				Assert.Equal(new[] { "Bold", "Deep" }, log);
			}
		}
	}
}
