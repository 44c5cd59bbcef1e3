using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using InputPanelExample;
using Xunit;

namespace CoreSuite.Tests
{
	public class InputPanelTests
	{
		/// <summary>Paints the panel into a bitmap through its own OnPaint.</summary>
		private static void Paint(Control panel)
		{
			using (var bitmap = new Bitmap(panel.Width, panel.Height))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				MethodInfo onPaint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
				try { onPaint.Invoke(panel, new object[] { new PaintEventArgs(graphics, new Rectangle(Point.Empty, panel.Size)) }); }
				catch (TargetInvocationException e) { throw e.InnerException; }
			}
		}

		[Fact]
		public void TheExamplePanelLaysOutAndPaintsEveryComponent()
		{
			using (var form = new ExampleForm())
			{
				form.Show();
				Ui.Pump();
				Paint(form.Panel);
				Paint(form.BoundPanel);
				InputComponent[] items = form.Panel.Items.Cast<InputComponent>().ToArray();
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
