/*
 * Each test hosts a C1InputPanel on a form through PanelInput, gives the focused editor key and
 * mouse input, and checks the items' text, values and events; later tests set properties directly.
 * The constructor pins the thread culture to en-US so that separators and currency are
 * predictable, and Dispose puts the saved culture back. Part reads a private field of an item's
 * element so tests can click inner spin and track bar buttons. Drag sends raw mouse messages to
 * the panel's WndProc.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using InputPanelExample;
using Xunit;

namespace CoreSuite.Tests
{
	/// <summary>
	/// The input panel's editors (text, masked, numeric boxes, track bar) and data binding, driven
	/// as a user works them on a shown panel; then the rules they rest on.
	/// </summary>
	public class InputPanelEditorTests : IDisposable
	{
		/// <summary>
		/// Wide enough for Part to find private instance fields and for Drag to find the protected
		/// WndProc on Control.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// A field initializer runs before the constructor body, so this holds the culture from
		/// before the test changed it.
		/// </summary>
		private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

		public InputPanelEditorTests()
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}

		/// <summary>A part (internal element) of the component's element, by its field name.</summary>
		private static object Part(InputComponent component, string field)
		{
			object element = PanelInput.Element(component);
			// GetField does not return private fields declared on base classes, so each type in
			// the chain is asked in turn. A name found on no type ends in MissingFieldException.
			for (Type type = element.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo info = type.GetField(field, Any);
				if (info != null)
					return info.GetValue(element);
			}
			throw new MissingFieldException(element.GetType().Name, field);
		}

		/// <summary>Presses the left button at one point of the panel, moves to another and releases it there.</summary>
		private static void Drag(C1InputPanel panel, Point from, Point to)
		{
			// 0x201, 0x200 and 0x202 are the Windows left-button-down, mouse-move and
			// left-button-up messages. The second tuple item is wParam, where 1 means the left
			// button is held.
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", Any);
			PanelInput.MoveTo(panel, from);
			foreach (var step in new[] { Tuple.Create(0x201, 1, from), Tuple.Create(0x200, 1, to), Tuple.Create(0x202, 0, to) })
			{
				// lParam packs y into the high word and x into the low word. For x 30 and y 5 that
				// is 5 << 16 | 30 = 327710.
				IntPtr point = (IntPtr)((step.Item3.Y << 16) | (step.Item3.X & 0xFFFF));
				// WndProc is invoked through reflection so the panel handles each message as if it
				// came from the mouse, in down, move, up order.
				wndProc.Invoke(panel, new object[] { Message.Create(panel.Handle, step.Item1, (IntPtr)step.Item2, point) });
				Ui.Pump();
			}
		}

		private static DataTable People()
		{
			var table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Age", typeof(int));
			table.Rows.Add("Ada", 36);
			table.Rows.Add("Grace", 45);
			// AcceptChanges marks both rows unchanged, so any later edit by a binding is the row's
			// only change.
			table.AcceptChanges();
			return table;
		}

		[Fact]
		public void TextBoxTakesTypedTextUpToMaxLengthAndNoneWhenReadOnly()
		{
			var panel = new C1InputPanel();
			// MaxLength 3 caps typed input: of abcde only a, b and c get in, each raising
			// TextChanged once.
			var box = new InputTextBox { MaxLength = 3 };
			var fixedBox = new InputTextBox { Text = "fixed", ReadOnly = true };
			var texts = new List<string>();
			box.TextChanged += (s, e) => texts.Add(box.Text);
			panel.Items.Add(box);
			panel.Items.Add(fixedBox);
			using (Form form = PanelInput.Host(panel))
			{
				PanelInput.Click(box);
				PanelInput.Type(PanelInput.Focused(form), "abcde");
				Assert.Equal(new[] { "a", "ab", "abc" }, texts);
				PanelInput.Click(fixedBox);
				Control editor = PanelInput.Focused(form);
				// Typing, a backspace and Delete on the read-only box must all leave its text as
				// fixed.
				PanelInput.Type(editor, "xy\b");
				PanelInput.Key(editor, Keys.Delete);
				Assert.Equal("fixed", fixedBox.Text);
			}
		}

		[Fact]
		public void MaskedTextBoxTakesOnlyWhatTheMaskAllowsUntilItIsFull()
		{
			var panel = new C1InputPanel();
			// In this mask, 9 is an optional digit and 0 a required one. Unfilled positions show
			// as #.
			var box = new InputMaskedTextBox { Mask = "(999) 000-0000", PromptChar = '#' };
			int rejected = 0;
			box.MaskInputRejected += (s, e) => rejected++;
			panel.Items.Add(box);
			using (Form form = PanelInput.Host(panel))
			{
				PanelInput.Click(box);
				Control editor = PanelInput.Focused(form);
				PanelInput.Key(editor, Keys.Home);
				// Ten characters reach ten digit slots. The letter a is rejected once, so nine
				// digits leave the last required slot empty, and MaskCompleted and MaskFull stay
				// false.
				PanelInput.Type(editor, "12a4567890");
				Assert.Equal(new object[] { "(124) 567-890", 1, false, false }, new object[] { box.Text, rejected, box.MaskCompleted, box.MaskFull });
				// Including prompt and literals makes the empty last slot visible as #.
				box.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
				Assert.Equal("(124) 567-890#", box.Text);
				// The 1 fills the last slot. The 2 finds no room and is rejected, bringing the
				// count to 2, and the mask is now complete and full.
				PanelInput.Type(editor, "12");
				Assert.Equal(new object[] { "(124) 567-8901", 2, true, true }, new object[] { box.Text, rejected, box.MaskCompleted, box.MaskFull });
			}
		}

		[Fact]
		public void NumericBoxShowsATypedValueInItsFormatWhenTheEditEnds()
		{
			var panel = new C1InputPanel();
			var box = new InputNumericBox { Format = "n2", Maximum = 10000 };
			var values = new List<decimal>();
			box.ValueChanged += (s, e) => values.Add(box.Value);
			panel.Items.Add(box);
			panel.Items.Add(new InputTextBox());
			using (Form form = PanelInput.Host(panel))
			{
				PanelInput.Click(box);
				Control editor = PanelInput.Focused(form);
				// While editing, the text gets group separators but not the two n2 decimals. Tab
				// then commits 1234.5 and shows it as 1,234.50.
				PanelInput.Type(editor, "1234.5");
				Assert.Equal("1,234.5", editor.Text);
				PanelInput.Key(editor, Keys.Tab);
				Assert.Equal(new object[] { "1,234.50", 1234.5m, 1234.5m }, new object[] { box.Text, box.Value, values.Last() });
				Assert.NotSame(editor, PanelInput.Focused(form));
			}
		}

		[Fact]
		public void NumericBoxKeepsTheFocusOnAValueOutOfRangeAndShowsItsErrorText()
		{
			var panel = new C1InputPanel();
			// {0}, {1} and {2} take the value, Minimum and Maximum, so 99 gives 99 not in -10..50.
			var box = new InputNumericBox { Minimum = -10, Maximum = 50, OutOfRangeErrorText = "{0} not in {1}..{2}" };
			panel.Items.Add(box);
			panel.Items.Add(new InputTextBox());
			using (Form form = PanelInput.Host(panel))
			{
				PanelInput.Click(box);
				Control editor = PanelInput.Focused(form);
				PanelInput.Type(editor, "99");
				// Neither Tab nor Enter may leave the editor while 99 is out of range.
				PanelInput.Key(editor, Keys.Tab);
				PanelInput.Key(editor, Keys.Enter);
				Assert.Same(editor, PanelInput.Focused(form));
				Assert.Equal("99 not in -10..50", box.ErrorText);
				// Escape abandons the edit, leaving the value null and the error text empty.
				PanelInput.Key(editor, Keys.Escape);
				Assert.Equal(new object[] { true, "" }, new object[] { box.ValueIsNull, box.ErrorText });
			}
		}

		[Fact]
		public void NumericBoxSpinButtonsKeysAndWheelStepByIncrementWithinRange()
		{
			var panel = new C1InputPanel();
			// From 1 with Increment 2.5 in 0..8: Up gives 3.5, the up button 6, then 8 clamped at
			// Maximum. The down button gives 5.5, three Downs give 3, 0.5 and 0 clamped at
			// Minimum, and one wheel notch gives 2.5.
			var box = new InputNumericBox { Minimum = 0, Maximum = 8, Increment = 2.5m, Value = 1 };
			var values = new List<decimal>();
			box.ValueChanged += (s, e) => values.Add(box.Value);
			panel.Items.Add(box);
			using (Form form = PanelInput.Host(panel))
			{
				PanelInput.Click(box);
				Control editor = PanelInput.Focused(form);
				PanelInput.Key(editor, Keys.Up);
				PanelInput.Click(panel, Part(box, "m_spinUpButton"), true);
				PanelInput.Click(panel, Part(box, "m_spinUpButton"), true);
				PanelInput.Click(panel, Part(box, "m_spinDownButton"), true);
				for (int i = 0; i < 3; i++)
					PanelInput.Key(editor, Keys.Down);
				PanelInput.Wheel(panel, new Point(10, 10), 1);
				Assert.Equal(new[] { 3.5m, 6m, 8m, 5.5m, 3m, 0.5m, 0m, 2.5m }, values);
			}
		}

		[Fact]
		public void TrackBarThumbButtonsAndKeysMoveTheValueByStepWithinRange()
		{
			var panel = new C1InputPanel();
			// Trace of the expected values: drag to the right end gives 20, minus 19, Home 1, plus
			// 4, Right 7, PageUp 20, Left 19, PageDown 4, End 20. Every value below Maximum is 1
			// plus a multiple of 3.
			var track = new InputTrackBar { Minimum = 1, Maximum = 20, StepFrequency = 3, Value = 5 };
			var scrolled = new List<int>();
			int changes = 0;
			track.Scroll += (s, e) => scrolled.Add(track.Value);
			track.ValueChanged += (s, e) => changes++;
			panel.Items.Add(track);
			using (Form form = PanelInput.Host(panel))
			{
				Rectangle thumb = PanelInput.Bounds(panel, Part(track, "thumb")), slider = PanelInput.Bounds(panel, Part(track, "slider"));
				// The drag ends one pixel inside the slider's right edge at the thumb's height, so
				// it moves the thumb along the slider.
				Drag(panel, PanelInput.Middle(thumb), new Point(slider.Right - 1, PanelInput.Middle(thumb).Y));
				PanelInput.Click(panel, Part(track, "minusButton"), true);
				PanelInput.Key(panel, Keys.Home);
				PanelInput.Click(panel, Part(track, "plusButton"), true);
				foreach (Keys key in new[] { Keys.Right, Keys.PageUp, Keys.Left, Keys.PageDown, Keys.End })
					PanelInput.Key(panel, key);
				Assert.Equal(new[] { 20, 19, 1, 4, 7, 20, 19, 4, 20 }, scrolled);
				// Setting Value in code raises ValueChanged but not Scroll. The nine scrolled
				// values plus this one change make 10 changes.
				track.Value = 7;
				Assert.Equal(new[] { 10, 9 }, new[] { changes, scrolled.Count });
			}
		}

		[Fact]
		public void ComponentsBoundBeforeTheirPanelIsOnTheFormShowTheCurrentRowAndFollowTheNavigator()
		{
			using (var form = new ExampleForm())
			{
				form.Show();
				Ui.Pump();
				InputComponent[] items = form.Panel.Items.Cast<InputComponent>().ToArray();
				var name = items.OfType<InputTextBox>().Single();
				var age = items.OfType<InputNumericBox>().Single();
				var joined = items.OfType<InputDatePicker>().Single();
				// Age reads back as 36m because the numeric box's Value is decimal, while the row
				// holds an int, as the ItemArray check in the next test shows.
				Assert.Equal(new object[] { "Ada", 36m, new DateTime(2020, 3, 1) }, new object[] { name.Text, age.Value, joined.Value });
				items.OfType<InputDataNavigator>().Single().Position = 1;
				Ui.Pump();
				Assert.Equal(new object[] { "Grace", 45m, new DateTime(2018, 7, 15) }, new object[] { name.Text, age.Value, joined.Value });
			}
		}

		[Fact]
		public void AnEditReachesTheRowAndTheOtherPanelShowsItOnTheRow()
		{
			using (var form = new ExampleForm())
			{
				form.Show();
				Ui.Pump();
				var navigator = form.Panel.Items.OfType<InputDataNavigator>().Single();
				PanelInput.Click(form.Panel.Items.OfType<InputTextBox>().Single());
				Control editor = PanelInput.Focused(form);
				// End puts the caret after Ada so the ! is appended. Tab commits the text before
				// the age box is edited.
				PanelInput.Key(editor, Keys.End);
				PanelInput.Type(editor, "!");
				PanelInput.Key(editor, Keys.Tab);
				PanelInput.Click(form.Panel.Items.OfType<InputNumericBox>().Single());
				editor = PanelInput.Focused(form);
				PanelInput.Type(editor, "50");
				// Enter commits 50 to row 0 without Tab; the row keeps the int 50.
				PanelInput.Key(editor, Keys.Enter);
				Assert.Equal(new object[] { "Ada!", 50 }, form.Table.Rows[0].ItemArray.Take(2));
				// Moving to row 1 and back makes BoundPanel show row 0 again, which must now carry
				// the edit.
				navigator.Position = 1;
				navigator.Position = 0;
				Ui.Pump();
				Assert.Equal(new object[] { "Ada!", 50m }, new object[] { form.BoundPanel.Items.OfType<InputTextBox>().First().Text, form.BoundPanel.Items.OfType<InputNumericBox>().First().Value });
			}
		}

		[Fact]
		public void NumericTextIsParsedAndShownByFormatAndDecimalPlaces()
		{
			// Format, DecimalPlaces, text taken as typed: the value and text then; the text of 1234.5678.
			var cases = new[]
			{
				Tuple.Create("", -1, "-12.5", -12.5m, "-12.5", "1234.5678"),
				Tuple.Create("n", 1, "1,234.56", 1234.5m, "1,234.5", "1,234.6"),
				Tuple.Create("f", 0, "7.9", 79m, "79", "1235"),
				Tuple.Create("c", -1, "-42", -42m, "($42)", "$1,234.57"),
				Tuple.Create("p", -1, "50", 0.5m, "50 %", "123,456.78 %"),
				Tuple.Create("e", 2, "1.5e3", 1500m, "1.5e+3", "1.23e+03"),
				Tuple.Create("X", -1, "ff", 255m, "ff", "4D2"),
				Tuple.Create("#,##0.0;(#,##0.0)", -1, "-1234.56", -1234.5m, "(1,234.5)", "1,234.6"),
			};
			// With f and 0 places, 7.9 reads as 79: the point is dropped, not rounded. With p, the
			// typed 50 is stored as 0.5 and shown as 50 %. With X, ff is read as hexadecimal 255.
			foreach (var c in cases)
			{
				// Bounds of plus and minus 1,000,000 hold every case. Text is read back before
				// Value is set, so the parsed result is captured first; 1234.5678 then shows how
				// each format rounds.
				var box = new InputNumericBox { Format = c.Item1, DecimalPlaces = c.Item2, Minimum = -1000000, Maximum = 1000000 };
				box.Text = c.Item3;
				object[] typed = { box.Value, box.Text };
				box.Value = 1234.5678m;
				Assert.Equal(new object[] { c.Item1, c.Item4, c.Item5, c.Item6 }, new object[] { c.Item1, typed[0], typed[1], box.Text });
			}
			// Unparseable text leaves the value null. Format n2 reads back as StandardFormat
			// Number, and setting Currency rewrites Format to c.
			var number = new InputNumericBox { Format = "n2", Text = "abc" };
			Assert.Equal(new object[] { true, InputNumberFormat.Number }, new object[] { number.ValueIsNull, number.StandardFormat });
			number.StandardFormat = InputNumberFormat.Currency;
			Assert.Equal("c", number.Format);
		}

		[Fact]
		public void NumericBoundsFollowEachOtherAndABoundValueOutsideThemIsNull()
		{
			var box = new InputNumericBox { Maximum = 300, Value = 250 };
			// Raising Minimum above Maximum pulls Maximum and Value up to 400. Lowering Maximum
			// below Minimum then brings both down to 100.
			box.Minimum = 400;
			Assert.Equal(new[] { 400m, 400m }, new[] { box.Maximum, box.Value });
			box.Maximum = 100;
			Assert.Equal(new[] { 100m, 100m }, new[] { box.Minimum, box.Value });
			// Setting Value outside the bounds throws, while an out-of-range BoundValue becomes
			// null and reads back as DBNull.
			Assert.Throws<ArgumentException>(() => box.Value = 101);
			var bound = new InputNumericBox { Maximum = 300 };
			bound.BoundValue = 500;
			Assert.Equal(new object[] { true, DBNull.Value }, new object[] { bound.ValueIsNull, bound.BoundValue });
			// BoundValue also takes a string and a double and converts each to decimal.
			bound.BoundValue = "210";
			Assert.Equal(210m, bound.BoundValue);
			bound.BoundValue = 205.0;
			Assert.Equal(205m, bound.Value);
		}

		[Fact]
		public void MaskedTextIsReadByTextMaskFormatAlsoWhileTextChangedIsRaised()
		{
			var box = new InputMaskedTextBox { Mask = "(999) 000-0000" };
			var seen = new List<string>();
			box.TextChanged += (s, e) => seen.Add(box.Text);
			var read = new List<string>();
			// Each round changes the format and then sets a longer prefix of 5551234: 4, 5, then 6
			// digits.
			foreach (MaskFormat format in new[] { MaskFormat.IncludeLiterals, MaskFormat.ExcludePromptAndLiterals, MaskFormat.IncludePromptAndLiterals })
			{
				box.TextMaskFormat = format;
				box.Text = "5551234".Substring(0, read.Count + 4);
				read.Add(box.Text);
			}
			Assert.Equal(new[] { "(555) 1  -", "55512", "(555) 123-____" }, read);
			// TextChanged sees the same strings, so Text already follows the new format when the
			// event fires.
			Assert.Equal(read, seen);
		}

		[Fact]
		public void ABindingWritesBackOnlyAPassedValidationAndAnEmptyNumberAsNull()
		{
			DataTable table = People();
			var panel = new C1InputPanel();
			var age = new InputNumericBox { DataSource = table, DataField = "Age" };
			// While refuse is true, Validating cancels, so the typed 7 stays out of the row and
			// the focus stays in the editor.
			bool refuse = true;
			age.Validating += (s, e) => e.Cancel = refuse;
			panel.Items.Add(age);
			panel.Items.Add(new InputTextBox());
			using (Form form = PanelInput.Host(panel))
			{
				PanelInput.Click(age);
				Control editor = PanelInput.Focused(form);
				PanelInput.Type(editor, "7");
				PanelInput.Key(editor, Keys.Tab);
				Assert.Equal(new object[] { 36, editor }, new object[] { table.Rows[0]["Age"], PanelInput.Focused(form) });
				refuse = false;
				// Backspace empties the box. Once validation passes, the empty number is written
				// to the row as DBNull.
				PanelInput.Type(editor, "\b");
				PanelInput.Key(editor, Keys.Tab);
				Assert.Equal(DBNull.Value, table.Rows[0]["Age"]);
			}
		}
	}
}
