/*
 * Opens the example form, paints both of its input panels and checks three things. The first panel
 * must hold one component of each listed kind, each with a non-empty size. The bound panel must
 * have built a data navigator plus one label or check box per column of the form's table.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using InputPanelExample;
using Xunit;

namespace CoreSuite.Tests
{
	public class InputPanelTests
	{
		[Fact]
		public void TheExamplePanelLaysOutAndPaintsEveryComponent()
		{
			using (var form = new ExampleForm())
			{
				form.Show();
				Ui.Pump();
				PanelInput.Paint(form.Panel).Dispose();
				PanelInput.Paint(form.BoundPanel).Dispose();
				InputComponent[] items = form.Panel.Items.Cast<InputComponent>().ToArray();
				// Distinct and OrderBy make the check independent of how many components of each
				// kind exist and in what order they sit. That is why the expected type names are
				// listed alphabetically.
				Assert.Equal(new[] { "InputButton", "InputCheckBox", "InputComboBox", "InputControlHost", "InputDataNavigator", "InputDatePicker", "InputGroupHeader",
					"InputHtmlLabel", "InputImage", "InputLabel", "InputMaskedTextBox", "InputMenu", "InputNumericBox", "InputProgressBar", "InputRadioButton",
					"InputSeparator", "InputSplitButton", "InputTextBox", "InputTimePicker", "InputTrackBar" }, items.Select(c => c.GetType().Name).Distinct().OrderBy(n => n));
				Assert.All(items, c => Assert.True(c.Bounds.Width > 0 && c.Bounds.Height > 0, c.GetType().Name + " has no size"));
				// The second panel made a header, a navigator and an editor per column of the table.
				Assert.Contains(form.BoundPanel.Items.Cast<InputComponent>(), c => c is InputDataNavigator);
				Assert.Equal(form.Table.Columns.Count, form.BoundPanel.Items.Cast<InputComponent>().Count(c => c is InputLabel || c is InputCheckBox));
			}
		}
	}
}
