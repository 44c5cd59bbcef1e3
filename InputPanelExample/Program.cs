// The input-panel library's example: a form with one C1InputPanel holding one of each input
// component, some of them and the data navigator bound to one small DataTable, and a second panel
// that is given the same table as its DataSource and makes its own items for it. Each value the
// user changes and each event handled is printed to the console.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1InputPanel;

namespace InputPanelExample
{
	internal static class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for OLE features such
		/// as the clipboard and drag and drop, so Main carries this attribute.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new ExampleForm());
		}
	}

	public class ExampleForm : Form
	{
		public readonly C1InputPanel Panel = new C1InputPanel();
		public readonly C1InputPanel BoundPanel = new C1InputPanel();
		public readonly DataTable Table = new DataTable("People");

		public ExampleForm()
		{
			Text = "Input panel example";
			ClientSize = new Size(900, 640);

			Table.Columns.Add("Name", typeof(string));
			Table.Columns.Add("Age", typeof(int));
			Table.Columns.Add("Member", typeof(bool));
			Table.Columns.Add("Joined", typeof(DateTime));
			Table.Rows.Add("Ada", 36, true, new DateTime(2020, 3, 1));
			Table.Rows.Add("Grace", 45, false, new DateTime(2018, 7, 15));
			Table.Rows.Add("Linus", 28, true, new DateTime(2023, 1, 9));

			Panel.Dock = DockStyle.Fill;
			BoundPanel.Dock = DockStyle.Right;
			BoundPanel.Width = 330;
			AddComponents();
			// Panel goes in before BoundPanel because docking lays out the controls from the last
			// added to the first. BoundPanel claims its 330-pixel strip on the right, and Panel
			// then fills what is left. In the other order, the filled panel would be laid out
			// first and take the whole client area.
			Controls.Add(Panel);
			Controls.Add(BoundPanel);
			// The panel takes its binding context from the form, so it is given its data source once it is on the form.
			BoundPanel.DataSource = Table;
		}

		private static void Print(string what)
		{
			Console.WriteLine(what);
		}

		/// <summary>
		/// Appends the component to Panel's items, so the panel shows them in the order
		/// AddComponents adds them. It returns the component typed as passed, so the caller can
		/// hook its events in the same statement.
		/// </summary>
		private T Add<T>(T component) where T : InputComponent
		{
			Panel.Items.Add(component);
			return component;
		}

		private void AddComponents()
		{
			Add(new InputGroupHeader { Text = "Group header", Collapsible = true }).CollapsedChanged += (s, e) => Print("Group header collapsed changed");
			// Break = BreakType.None keeps the next item on the same row as this one, which is how
			// each label here sits beside the field it names.
			Add(new InputLabel { Text = "Label:", Break = BreakType.None });
			Add(new InputHtmlLabel { Text = "<b>HTML</b> label with a <a href='link1'>link</a>", ToolTipText = "An <i>HTML</i> tool tip with a <a href='tip'>link</a>" }).LinkClicked += (s, e) => Print("HTML label link clicked: " + e.HRef);
			// A link inside a tool tip is handled here on the panel; the LinkClicked handler above
			// covers the link in the label's own text.
			Panel.ToolTipLinkClicked += (s, e) => Print("Tool tip link clicked: " + e.HRef);
			Add(new InputSeparator());
			Add(new InputImage { Image = SystemIcons.Information.ToBitmap(), Break = BreakType.None });
			InputButton button = Add(new InputButton { Text = "&Button", Break = BreakType.None, ToolTipText = "Prints a line" });
			button.Click += (s, e) => Print("Button clicked");
			InputCheckBox check = Add(new InputCheckBox { Text = "Check box" });
			check.CheckedChanged += (s, e) => Print("Check box checked: " + check.Checked);
			// The shared GroupName makes the two radio buttons one group, so checking one unchecks
			// the other and both CheckedChanged handlers print.
			InputRadioButton radio1 = Add(new InputRadioButton { Text = "Radio 1", GroupName = "g", Break = BreakType.None });
			InputRadioButton radio2 = Add(new InputRadioButton { Text = "Radio 2", GroupName = "g" });
			radio1.CheckedChanged += (s, e) => Print("Radio 1 checked: " + radio1.Checked);
			radio2.CheckedChanged += (s, e) => Print("Radio 2 checked: " + radio2.Checked);

			Add(new InputLabel { Text = "Name:", Break = BreakType.None });
			// Bound to the Name column of Table, like the numeric box, the date picker, the people
			// combo and the navigator below, so these items all show data from the same three
			// rows.
			InputTextBox text = Add(new InputTextBox { DataSource = Table, DataField = "Name" });
			text.TextChanged += (s, e) => Print("Text box text: " + text.Text);
			Add(new InputLabel { Text = "Phone:", Break = BreakType.None });
			// In the usual mask syntax 9 is an optional digit and 0 a required one, so the area
			// code may be left blank while the seven digits after it must be filled.
			InputMaskedTextBox masked = Add(new InputMaskedTextBox { Mask = "(999) 000-0000" });
			masked.TextChanged += (s, e) => Print("Masked text box text: " + masked.Text);
			Add(new InputLabel { Text = "Age:", Break = BreakType.None });
			InputNumericBox numeric = Add(new InputNumericBox { DataSource = Table, DataField = "Age" });
			numeric.ValueChanged += (s, e) => Print("Numeric box value: " + numeric.Value);
			InputTrackBar track = Add(new InputTrackBar { Minimum = 0, Maximum = 10, Break = BreakType.None });
			InputProgressBar progress = Add(new InputProgressBar());
			// The progress bar follows the track bar at ten times its value. A track value of 7
			// sets the progress to 70, and the track's full 0 to 10 range gives 0 to 100.
			track.ValueChanged += (s, e) => { Print("Track bar value: " + track.Value); progress.Value = track.Value * 10; };

			InputComboBox combo = Add(new InputComboBox { Break = BreakType.None });
			foreach (string item in new[] { "Red", "Green", "Blue" })
				combo.Items.Add(new InputOption { Text = item });
			combo.SelectedIndexChanged += (s, e) => Print("Combo box selected index: " + combo.SelectedIndex);
			combo.DropDown += (s, e) => Print("Drop-down opened");
			combo.DropDownClosed += (s, e) => Print("Drop-down closed");
			// DisplayMember shows each person's Name, while ValueMember makes SelectedValue that
			// row's Age, so picking "Grace" prints value 45 and text Grace. DropDownList allows
			// only picks from the list, not typed text.
			InputComboBox people = Add(new InputComboBox { DataSource = Table, DisplayMember = "Name", ValueMember = "Age", DropDownStyle = InputComboBoxStyle.DropDownList, Break = BreakType.None });
			people.SelectedValueChanged += (s, e) => Print("Bound combo box value: " + people.SelectedValue + ", text: " + people.Text);
			InputMenu menu = Add(new InputMenu { Text = "Menu", Break = BreakType.None });
			// Menu entries are built with new and put in menu.Items rather than passed to Add, so
			// they appear only inside the drop-down and not as items of the panel.
			InputButton open = new InputButton { Text = "Open" };
			open.Click += (s, e) => Print("Menu item Open clicked");
			menu.Items.Add(open);
			menu.Items.Add(new InputSeparator());
			// CheckOnClick makes each click toggle Pressed, and the handler prints Pressed as it
			// stands when Click is raised.
			InputButton checkItem = new InputButton { Text = "Check on click", CheckOnClick = true };
			checkItem.Click += (s, e) => Print("Menu item Check on click pressed: " + checkItem.Pressed);
			menu.Items.Add(checkItem);
			InputMenu nested = new InputMenu { Text = "More" };
			InputButton nestedItem = new InputButton { Text = "Nested" };
			nestedItem.Click += (s, e) => Print("Nested menu item clicked");
			nested.Items.Add(nestedItem);
			menu.Items.Add(nested);
			// The split button's own Click is its main part; entries in its Items, like Other, sit
			// in its drop-down and raise their own Click.
			InputSplitButton split = Add(new InputSplitButton { Text = "Split button" });
			split.Click += (s, e) => Print("Split button clicked");
			InputButton splitItem = new InputButton { Text = "Other" };
			splitItem.Click += (s, e) => Print("Split button item Other clicked");
			split.Items.Add(splitItem);

			Add(new InputLabel { Text = "Joined:", Break = BreakType.None });
			InputDatePicker date = Add(new InputDatePicker { DataSource = Table, DataField = "Joined", Break = BreakType.None });
			date.ValueChanged += (s, e) => Print("Date picker value: " + date.Value);
			InputTimePicker time = Add(new InputTimePicker());
			time.ValueChanged += (s, e) => Print("Time picker value: " + time.Value);
			// InputControlHost places an ordinary Windows Forms Button among the panel's items; no
			// handler is hooked on it.
			Add(new InputControlHost(new Button { Text = "Hosted control" }));
			InputDataNavigator navigator = Add(new InputDataNavigator { DataSource = Table });
			navigator.PositionChanged += (s, e) => Print("Navigator position: " + navigator.Position);
		}
	}
}
