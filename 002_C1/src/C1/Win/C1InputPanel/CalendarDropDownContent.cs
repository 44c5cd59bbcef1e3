// CalendarDropDownContent: the date picker's drop-down content: the calendar of a month. The
// calendar is no input element, so the content has no items to show the popup to.
namespace C1.Win.C1InputPanel
{
	using System.Windows.Forms;
	using Brushes.Framework;

	internal class CalendarDropDownContent : ItemsPanelBase
	{
		private readonly CalendarPanel calendar;
		private readonly ElementCollection noItems;

		internal CalendarDropDownContent(DatePickerCore owner)
			: base(owner)
		{
			this.calendar = new CalendarPanel(owner);
			this.Children().Add(this.calendar);
			this.noItems = new ElementCollection(this);
		}

		internal override ElementCollection GetItems()
		{
			return this.noItems;
		}

		internal CalendarPanel GetCalendar()
		{
			return this.calendar;
		}

		internal override void ApplyToItems(VisualStyleTheme theme)
		{
			this.calendar.ApplyCalendarStyle(theme);
		}

		/// <summary>The keys typed while the calendar is open go to the calendar.</summary>
		public override void OnKeyDown2(KeyEventArgs e)
		{
			this.calendar.OnKeyDown2(e);
		}
	}
}
