/*
 * Tests the date and time pickers, the data navigator and the editors a panel builds for a
 * DataSource, each on a panel shown through PanelInput.Host. Every test runs under the invariant
 * culture: the constructor sets it on the thread and Dispose puts back the culture captured when
 * the instance was made, which xUnit does around each test. Get and Part reach a component's inner
 * parts by reflection through its XInputElement, and Click hands such a part, found by name, to
 * PanelInput.Click. People supplies a three-row table for the navigator and panel tests.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using Xunit;

namespace CoreSuite.Tests
{
	/// <summary>The date and time pickers, the data navigator and the panel's own items for a DataSource, driven through a panel on a form.</summary>
	public class InputPanelPickerTests : IDisposable
	{
		/// <summary>
		/// Unlike the layout tests, static members are looked up too.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// Field initialisers run before the constructor body, so this holds the thread's culture
		/// from before the switch.
		/// </summary>
		private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

		public InputPanelPickerTests()
		{
			// The pickers build their fields from the culture's patterns (here MM/dd/yyyy and HH:mm).
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		}

		public void Dispose()
		{
			// xUnit calls Dispose after each test, so the next test starts with the culture the
			// thread had.
			Thread.CurrentThread.CurrentCulture = culture;
		}

		private static Form Host(params InputComponent[] items)
		{
			var panel = new C1InputPanel();
			foreach (InputComponent item in items)
				panel.Items.Add(item);
			return PanelInput.Host(panel);
		}

		/// <summary>
		/// Looks first for a field, then a parameterless method, then a property, level by level up
		/// the base types; a field therefore wins over a same-named method, the reverse of Call in
		/// the layout tests. Throws MissingMemberException when nothing matches.
		/// </summary>
		private static object Get(object target, string member)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(member, Any);
				if (field != null) return field.GetValue(target);
				MethodInfo method = type.GetMethod(member, Any, null, Type.EmptyTypes, null);
				if (method != null) return method.Invoke(target, null);
				PropertyInfo property = type.GetProperty(member, Any);
				if (property != null) return property.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		private static object Part(InputComponent component, string member)
		{
			// Two lookups: the component's XInputElement, then the named member of that element.
			return Get(Get(component, "XInputElement"), member);
		}

		private static void Click(InputComponent component, string part, bool hold = false)
		{
			// The part is looked up in the component's own panel, and hold is passed on unchanged.
			PanelInput.Click(component.InputPanel, Part(component, part), hold);
		}

		private static DataTable People()
		{
			var table = new DataTable("People");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Age", typeof(int));
			// Age is the name's length: Ada 3, Grace 5, Linus 5.
			foreach (string name in new[] { "Ada", "Grace", "Linus" })
				table.Rows.Add(name, name.Length);
			// The rows start as unchanged, with no pending additions.
			table.AcceptChanges();
			return table;
		}

		// ---- date picker

		[Fact]
		public void DatePickerTakesATypedDateAndDeleteEmptiesIt()
		{
			var date = new InputDatePicker();
			int changes = 0;
			date.ValueChanged += (s, e) => changes++;
			using (Host(date))
			{
				// A picker never given a value is null.
				Assert.True(date.ValueIsNull);
				PanelInput.Click(date);
				PanelInput.Type(date.TextBox, "3/5/2021");
				PanelInput.Key(date.TextBox, Keys.Return);
				Assert.Equal(new DateTime(2021, 3, 5), date.Value);
				// The invariant pattern MM/dd/yyyy reads 3/5 as March 5 and shows it padded.
				Assert.Equal("03/05/2021", date.TextBox.Text);
				Assert.False(date.ValueIsNull);
				// Typing may raise more than one event, so only some change is required.
				Assert.True(changes > 0);
				// Delete clears the text and Return commits the empty value.
				PanelInput.Key(date.TextBox, Keys.Delete);
				PanelInput.Key(date.TextBox, Keys.Return);
				Assert.True(date.ValueIsNull);
				Assert.Equal("", date.Text);
			}
		}

		[Fact]
		public void DatePickerCalendarMovesByMonthAndYearAndSetsTheClickedDayOrToday()
		{
			var date = new InputDatePicker { Value = new DateTime(2020, 3, 1) };
			DateTime changed = DateTime.MinValue;
			date.ValueChanged += (s, e) => changed = date.Value;
			using (Host(date))
			{
				// Clicking the GetPanel part opens the drop-down.
				Click(date, "GetPanel");
				var view = (Control)Get(Part(date, "GetPopup"), "GetView");
				Assert.True(view.Visible);
				object calendar = Get(Part(date, "GetContent"), "GetCalendar");
				PanelInput.Click(view, Get(calendar, "_btnNextMonth"));
				PanelInput.Click(view, Get(calendar, "_btnNextYear"));
				Assert.Equal("2021 April", Get(Get(calendar, "_monthHeader"), "Text"));
				// Moving the calendar by one month and one year changes only the header, not
				// Value.
				Assert.Equal(new DateTime(2020, 3, 1), date.Value);
				// Rows 2 to 7 of the calendar's table hold the days, each in a cell of its own.
				Func<int, object> day = i => Get(Get(calendar.GetType().GetProperty("Item").GetValue(calendar, new object[] { i / 7, i % 7 }), "GetCell"), "Children");
				// Cells 14 to 55 are the 42 day cells of rows 2 to 7, seven per row; Single fails
				// unless exactly one of them holds April 15.
				PanelInput.Click(view, Enumerable.Range(14, 42).Select(i => day(i).GetType().GetMethod("GetAt").Invoke(day(i), new object[] { 0 }))
					.Single(cell => (DateTime)Get(cell, "GetDate") == new DateTime(2021, 4, 15)));
				Assert.Equal(new DateTime(2021, 4, 15), date.Value);
				// ValueChanged saw the clicked date.
				Assert.Equal(date.Value, changed);
				// Picking a day closes the popup.
				Assert.False(view.Visible);
				// Alt+Down opens it from the keyboard (a key with Alt goes to the panel as a dialog key), once
				// the 100 ms in which a drop-down just closed does not reopen are over.
				Thread.Sleep(150);
				// ProcessDialogKey is protected, so it is invoked by reflection on the panel.
				typeof(Control).GetMethod("ProcessDialogKey", Any).Invoke(date.InputPanel, new object[] { Keys.Alt | Keys.Down });
				Assert.True(view.Visible);
				PanelInput.Click(view, Get(calendar, "_btnToday"));
				// The Today button sets today's date, with no time part.
				Assert.Equal(DateTime.Today, date.Value);
			}
		}

		[Theory]
		[InlineData("yyyy-MM-dd", "2021-3-5", "2021-03-05", "2021-03-05")]
		[InlineData("d.M.yy", "5.3.21", "5.3.21", "2021-03-05")]
		[InlineData("D", "05mar2021", "Friday, 05 March 2021", "2021-03-05")]
		public void DatePickerFieldsFollowTheFormatAndASeparatorEndsOnlyAFieldWithDigits(string format, string typed, string shown, string value)
		{
			var date = new InputDatePicker { Format = format };
			using (Host(date))
			{
				PanelInput.Click(date);
				PanelInput.Type(date.TextBox, typed);
				PanelInput.Key(date.TextBox, Keys.Return);
				Assert.Equal(shown, date.Text);
				// The expected value is parsed under the invariant culture too.
				Assert.Equal(DateTime.Parse(value, CultureInfo.InvariantCulture), date.Value);
			}
		}

		[Fact]
		public void PickersParseTextWrittenInCodeWithTheirFormatAndEmptyOnWhatDoesNotParse()
		{
			var date = new InputDatePicker();
			var time = new InputTimePicker();
			using (Host(date, time))
			{
				// Setting Text parses it with the picker's format at once.
				date.Text = "12/31/1999";
				time.Text = "18:30";
				Assert.Equal(new DateTime(1999, 12, 31), date.Value);
				Assert.Equal(new TimeSpan(18, 30, 0), time.Value);
				date.Text = "no date";
				// 25 is no hour, so like "no date" it leaves the value null.
				time.Text = "25:00";
				Assert.True(date.ValueIsNull);
				Assert.True(time.ValueIsNull);
			}
		}

		// ---- time picker

		[Fact]
		public void TimePickerKeysAndSpinButtonsChangeTheSelectedField()
		{
			var time = new InputTimePicker { Value = new TimeSpan(8, 0, 0) };
			int changes = 0;
			time.ValueChanged += (s, e) => changes++;
			using (Form form = Host(time))
			{
				PanelInput.Click(time);
				// The control that has focus after the click receives the typed keys.
				Control box = PanelInput.Focused(form);
				PanelInput.Type(box, "10:45");
				// Typing fills hours then minutes, leaving the minutes field selected.
				Assert.Equal(new TimeSpan(10, 45, 0), time.Value);
				PanelInput.Key(box, Keys.Up);
				// Up raises the selected minutes by one.
				Assert.Equal(new TimeSpan(10, 46, 0), time.Value);
				PanelInput.Key(box, Keys.Left);
				PanelInput.Key(box, Keys.Down);
				// Left selects hours; Down takes 10 to 9.
				Assert.Equal(new TimeSpan(9, 46, 0), time.Value);
				PanelInput.Key(box, Keys.Right);
				// Right selects minutes again, and the spin buttons change them: 46 to 47, then
				// down to 45.
				Click(time, "spinUpButton", true);
				Assert.Equal(new TimeSpan(9, 47, 0), time.Value);
				Click(time, "spinDownButton", true);
				Click(time, "spinDownButton", true);
				Assert.Equal(new TimeSpan(9, 45, 0), time.Value);
				// At least one change from typing and five from the keys and spin buttons.
				Assert.True(changes >= 6);
			}
		}

		[Theory]
		[InlineData("T", "7:5:9", "07:05:09")]
		[InlineData("h:mm tt", "9:05p", "21:05:00")]
		public void TimePickerFieldsFollowTheFormat(string format, string typed, string value)
		{
			// Starting from zero, any field not typed stays zero.
			var time = new InputTimePicker { Format = format, Value = TimeSpan.Zero };
			using (Form form = Host(time))
			{
				PanelInput.Click(time);
				Control box = PanelInput.Focused(form);
				PanelInput.Type(box, typed);
				PanelInput.Key(box, Keys.Return);
				// "T" is HH:mm:ss in the invariant culture, so 7:5:9 fills all three fields; with
				// "h:mm tt" the p of 9:05p selects PM, giving 21:05.
				Assert.Equal(TimeSpan.Parse(value), time.Value);
			}
		}

		// ---- data navigator

		[Fact]
		public void NavigatorMovesThroughTheTableAndABoundEditorShowsTheRow()
		{
			DataTable table = People();
			var navigator = new InputDataNavigator();
			var name = new InputTextBox();
			int moves = 0;
			navigator.PositionChanged += (s, e) => moves++;
			using (Form form = Host(navigator, name))
			{
				// Both are bound after the form is shown, the editor to the same table as the
				// navigator.
				navigator.DataSource = table;
				name.DataSource = table;
				name.DataField = "Name";
				Click(navigator, "moveLastButton");
				// Position is zero-based: the last of three rows is 2.
				Assert.Equal(2, navigator.Position);
				Assert.Equal("Linus", name.Text);
				Click(navigator, "movePreviousButton");
				Assert.Equal("Grace", name.Text);
				Click(navigator, "moveFirstButton");
				Click(navigator, "moveNextButton");
				Assert.Equal(1, navigator.Position);
				// The position box counts from 1, so position 1 shows "2".
				Assert.Equal("2", navigator.TextBox.Text);
				navigator.TextBox.SelectAll();
				PanelInput.Type(navigator.TextBox, "3");
				PanelInput.Key(navigator.TextBox, Keys.Return);
				// Typing 3 and Return goes to position 2.
				Assert.Equal(2, navigator.Position);
				Assert.Equal("Linus", name.Text);
				// Last, previous, first, next and the typed move each changed the position: 5.
				Assert.Equal(5, moves);
				Assert.Equal(string.Format(navigator.CountLabelFormat, 3), Get(Part(navigator, "countLabel"), "Text"));
			}
		}

		[Fact]
		public void NavigatorStopsAtTheEndsAndRefusesAWrongTypedPosition()
		{
			var navigator = new InputDataNavigator();
			using (Host(navigator))
			{
				navigator.DataSource = People();
				Func<string, bool> enabled = button => (bool)Get(Part(navigator, button), "IsEnabled");
				// At the first row, the first and previous buttons are off.
				Assert.Equal(new[] { false, false, true, true }, new[] { "moveFirstButton", "movePreviousButton", "moveNextButton", "moveLastButton" }.Select(enabled));
				PanelInput.Click(navigator.InputPanel, Part(navigator, "positionBox"));
				// Up at position 0 stays at 0.
				PanelInput.Key(navigator.TextBox, Keys.Up);
				Assert.Equal(0, navigator.Position);
				// Keys.Next, the Page Down key, goes to the last row.
				PanelInput.Key(navigator.TextBox, Keys.Next);
				Assert.Equal(2, navigator.Position);
				Assert.Equal(new[] { true, true, false, false }, new[] { "moveFirstButton", "movePreviousButton", "moveNextButton", "moveLastButton" }.Select(enabled));
				// 4 is past the three rows, 0 is under 1, and x is no number; each keeps the
				// position and puts the typed value into the error text.
				foreach (string wrong in new[] { "4", "0", "x" })
				{
					navigator.TextBox.SelectAll();
					PanelInput.Type(navigator.TextBox, wrong);
					PanelInput.Key(navigator.TextBox, Keys.Return);
					Assert.Equal(2, navigator.Position);
					Assert.Equal(string.Format(navigator.WrongPositionErrorText, wrong), navigator.ErrorText);
				}
				PanelInput.Key(navigator.TextBox, Keys.Escape);
				// Escape puts back the current position's text and clears the error.
				Assert.Equal("3", navigator.TextBox.Text);
				Assert.Equal("", navigator.ErrorText);
			}
		}

		[Fact]
		public void NavigatorAddsAppliesCancelsDeletesAndEditsRows()
		{
			DataTable table = People();
			var navigator = new InputDataNavigator { ShowEditButton = true };
			var name = new InputTextBox();
			int editing = -1;
			bool refuse = true;
			// Keeps the row index of the last Editing event.
			navigator.Editing += (s, e) => editing = e.RowIndex;
			// Deletion is cancelled while refuse is true.
			navigator.ConfirmDelete += (s, e) => e.Cancel = refuse;
			using (Form form = Host(navigator, name))
			{
				navigator.DataSource = table;
				name.DataSource = table;
				name.DataField = "Name";
				Click(navigator, "addNewButton");
				// The new row is at position 3 and the count grows to 4.
				Assert.Equal(3, navigator.Position);
				Assert.Equal(string.Format(navigator.CountLabelFormat, 4), Get(Part(navigator, "countLabel"), "Text"));
				PanelInput.Click(name);
				PanelInput.Type(PanelInput.Focused(form), "Hedy");
				Click(navigator, "applyButton");
				// Apply keeps the typed name in the new row.
				Assert.Equal(new object[] { "Ada", "Grace", "Linus", "Hedy" }, table.Rows.Cast<DataRow>().Select(r => r["Name"]));
				// A change made on a row the navigator moved to is taken back by Cancel.
				Click(navigator, "moveFirstButton");
				PanelInput.Click(name);
				PanelInput.Type(PanelInput.Focused(form), "Zed");
				Click(navigator, "cancelButton");
				// Cancel restores both the table row and the editor.
				Assert.Equal("Ada", table.Rows[0]["Name"]);
				Assert.Equal("Ada", name.Text);
				Click(navigator, "deleteButton");
				// Select() leaves out deleted rows, which Rows would still hold until changes are
				// accepted; the refused delete leaves all four.
				Assert.Equal(4, table.Select().Length);
				refuse = false;
				Click(navigator, "deleteButton");
				Assert.Equal(new object[] { "Grace", "Linus", "Hedy" }, table.Select().Select(r => r["Name"]));
				// Once Ada is deleted, the editor shows the row now at position 0.
				Assert.Equal("Grace", name.Text);
				Click(navigator, "editButton");
				// The Edit button raises Editing for the current row.
				Assert.Equal(0, editing);
			}
		}

		// ---- the panel's DataSource

		[Fact]
		public void PanelGivenATableBuildsEditorsThatEditIt()
		{
			DataTable table = People();
			var panel = new C1InputPanel();
			using (Form form = PanelInput.Host(panel))
			{
				panel.DataSource = table;
				Ui.Pump();
				// The panel builds a single navigator and a single text box, for the Name column.
				var navigator = panel.Items.OfType<InputDataNavigator>().Single();
				var name = panel.Items.OfType<InputTextBox>().Single();
				Assert.Equal("Ada", name.Text);
				PanelInput.Click(name);
				((TextBox)PanelInput.Focused(form)).SelectAll();
				PanelInput.Type(PanelInput.Focused(form), "Zed");
				// A whole-number column takes as many digits as are typed.
				var age = panel.Items.OfType<InputNumericBox>().First();
				PanelInput.Click(age);
				((TextBox)PanelInput.Focused(form)).SelectAll();
				PanelInput.Type(PanelInput.Focused(form), "50");
				// Both edits are on row 0 and reach the table when the navigator moves on.
				Click(navigator, "moveNextButton");
				Assert.Equal("Zed", table.Rows[0]["Name"]);
				// Age is an int column, so the stored value compares as 50.
				Assert.Equal(50, table.Rows[0]["Age"]);
				Assert.Equal("Grace", name.Text);
			}
		}

		[Fact]
		public void PanelPicksALabelledEditorForEachColumnType()
		{
			var table = new DataTable("Things");
			foreach (Type type in new[] { typeof(string), typeof(bool), typeof(int), typeof(decimal), typeof(double), typeof(DateTime), typeof(DayOfWeek), typeof(byte[]), typeof(Guid) })
				table.Columns.Add("the" + type.Name.Replace("[]", "s"), type);
			var panel = new C1InputPanel();
			using (PanelInput.Host(panel))
			{
				panel.DataSource = table;
				InputComponent[] items = panel.Items.Cast<InputComponent>().ToArray();
				// Substring(5) drops the "Input" prefix. Nine columns give eight editors: the
				// Boolean column's check box has no label and the Guid column gets none; the three
				// number types share NumericBox, DayOfWeek gets a ComboBox and byte[] an Image.
				Assert.Equal(new[] { "GroupHeader", "DataNavigator", "Separator", "Label", "TextBox", "CheckBox", "Label", "NumericBox", "Label", "NumericBox",
					"Label", "NumericBox", "Label", "DatePicker", "Label", "ComboBox", "Label", "Image" }, items.Select(c => c.GetType().Name.Substring(5)));
				// Labels split the column name into words and end with a colon; ampersands are
				// removed before comparing.
				Assert.Equal(new[] { "the String:", "the Int32:", "the Decimal:", "the Double:", "the Date Time:", "the Day Of Week:", "the Bytes:" },
					items.OfType<InputLabel>().Select(l => l.Text.Replace("&", "")));
				InputNumericBox[] numbers = items.OfType<InputNumericBox>().ToArray();
				// Int32 shows whole numbers, Decimal two decimals, Double no set format.
				Assert.Equal(new[] { "0", "N2", "" }, numbers.Select(n => n.Format));
				Assert.Equal(int.MaxValue, numbers[0].Maximum);
				var days = items.OfType<InputComboBox>().Single();
				Assert.Equal(InputComboBoxStyle.DropDownList, days.DropDownStyle);
				// The enum's names become the options, in a DropDownList style box.
				Assert.Equal(Enum.GetNames(typeof(DayOfWeek)), days.Items.Cast<InputOption>().Select(o => o.Text));
			}
		}
	}
}
