/*
 * Shows a month calendar for a date picker's popup in a 9-row by 7-column table. Row 0 holds the
 * year and month buttons around the month caption, row 1 the weekday names, rows 2 to 7 six weeks
 * of day cells, and row 8 the Today button. RebuildDays fills the cells from _theDate, and
 * ApplyCalendarStyle then styles each cell by reading back the dates that RebuildDays stored, so
 * it must run after RebuildDays. Keyboard moves and day clicks change the editor's date through
 * SetDateFromUser. The mouse wheel and the navigation buttons only scroll the shown month in
 * _theDate and leave the selected date alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brushes.Framework;
using Util.Localization;

namespace C1.Win.C1InputPanel
{
    internal class CalendarPanel : TableLayout
    {
        /// <summary>
        /// Editor whose date is shown and changed; the panel also reads its format info, its
        /// accepts-input flag and its popup from it.
        /// </summary>
        private DatePickerCore _theEditor;
        /// <summary>
        /// Header row container: the year buttons are docked before the month buttons on each side,
        /// and the caption fills what is left.
        /// </summary>
        private DockPanel _imageRightPanel;
        private MonthCaption _monthHeader;
        private MonthNavButton _btnPrevMonth;
        private MonthNavButton _btnNextMonth;
        private YearNavButton _btnPrevYear;
        private YearNavButton _btnNextYear;
        /// <summary>
        /// Row-8 container that holds only the Today button; it is shown or hidden as a whole by
        /// ApplyCalendarStyle.
        /// </summary>
        private HorizontalStack _calAnchor;
        private TodayButton _btnToday;
        /// <summary>
        /// Month on display, which can differ from the editor's date after scrolling; only its Year
        /// and Month affect the grid, the caption and the trailing-day test.
        /// </summary>
        private System.DateTime _theDate;

        internal CalendarPanel(DatePickerCore editor)
            : base(9, 7)
        {
            this._theEditor = editor;
            base.ShareWidth = true;
            this.SetHighlighted(false);
            this.SetHitTestable(true);
            this.SetFocusable(true);

            this._imageRightPanel = new DockPanel();
            this._btnPrevMonth = new MonthNavButton(this, -1);
            this._btnNextMonth = new MonthNavButton(this, 1);
            this._btnPrevYear = new YearNavButton(this, -1);
            this._btnNextYear = new YearNavButton(this, 1);
            this._monthHeader = new MonthCaption(this);
            this._calAnchor = new HorizontalStack();
            this._btnToday = new TodayButton(this);

            _imageRightPanel.AddDocked(_btnPrevYear, DockStyle.Left);
            _imageRightPanel.AddDocked(_btnNextYear, DockStyle.Right);
            _imageRightPanel.AddDocked(_btnPrevMonth, DockStyle.Left);
            _imageRightPanel.AddDocked(_btnNextMonth, DockStyle.Right);
            _imageRightPanel.AddDocked(_monthHeader, DockStyle.Fill);

            this._calAnchor.Children().Add(this._btnToday);

            this._btnPrevMonth.Tag = Localizer.GetString("Previous Month");
            this._btnNextMonth.Tag = Localizer.GetString("Next Month");
            this._btnPrevYear.Tag = Localizer.GetString("Previous Year"); 
            this._btnNextYear.Tag = Localizer.GetString("Next Year"); 

            this[0, 0].SetCell(this._imageRightPanel);
            this[0, 0].SetHeight(7);

            // Row 1 gets one text run per column; RebuildDays fills in the weekday names.
            for (int i = 0; i < 7; i++)
            {
                this[1, i].SetCell(new TextRun());
            }
            // Rows 2 to 7 hold 42 DayCells, each wrapped in its own HorizontalStack. The wrapper
            // takes the focused or plain cell style and the DayCell the day style; RebuildDays and
            // ApplyCalendarStyle cast back to exactly these types.
            for (int i = 2; i < 8; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    HorizontalStack cell = new HorizontalStack();
                    cell.Children().Add(new DayCell(this));
                    this[i, j].SetCell(cell);
                }
            }
            this[8, 0].SetCell(this._calAnchor);
            this[8, 0].SetHeight(7);
        }

        /// <summary>
        /// When the editor has no date or a date other than today, today is handed to the editor
        /// and the method returns. When the editor already holds today, only the view is rebuilt
        /// from the editor's date and restyled, which brings a scrolled month back to today's
        /// month.
        /// </summary>
        internal void RefreshToday()
        {
            System.DateTime day = System.DateTime.Now.Date;
            if (_theEditor.HasNoDate() || _theEditor.GetDate() != day)
            {
                _theEditor.SetDateFromUser(day);
                return;
            }
            this.RebuildDays(true);
            _theEditor.GetPopup().ApplyPanelStyle();
        }

        internal void RebuildDays(bool hot)
        {
            // With hot set, the shown month is reloaded from the editor; with hot cleared, as in
            // ScrollMonths, the scrolled _theDate is kept.
            if (hot)
            {
                _theDate = _theEditor.GetDate();
                // Years below 2 or above 9998 are replaced by today, so stepping back to the first
                // week and filling 42 days never leaves the range of DateTime, whose AddDays
                // throws past it.
                if (_theDate.Year < 2 || _theDate.Year > 9998)
                    _theDate = System.DateTime.Now.Date;
            }
            this._monthHeader.RefreshCaption();

            System.DateTime date = this._theDate;
            System.Globalization.DateTimeFormatInfo dfi = _theEditor.GetDateFormatInfo();

            // Moves from the first of the month back to the culture's first weekday, zero to six
            // steps. Example: March 2024 begins on a Friday, so with Sunday first the grid starts
            // on 25 February and its 42 days end on 6 April.
            date = new System.DateTime(date.Year, date.Month, 1);
            for (System.DayOfWeek weekday = dfi.FirstDayOfWeek; date.DayOfWeek != weekday; date = date.AddDays(-1))
            {
            }
            int i;
            // headerText is the running day: first for the seven weekday names, then reset to the
            // grid start for the day cells.
            System.DateTime headerText = date;
            for (i = 0; i < 7; i++)
            {
                ((TextRun)this[1, i].GetCell()).Text = dfi.GetShortestDayName(headerText.DayOfWeek);
                headerText = headerText.AddDays(1);
            }
            headerText = date;

            // Fills the day cells row by row, each one day after the last, so trailing days of the
            // previous and next months appear at both ends.
            for (i = 2; i < 8; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    HorizontalStack tempCell = (HorizontalStack)this[i, j].GetCell();
                    DayCell tempDay = (DayCell)tempCell.Children().GetAt(0);
                    tempDay.SetDate(headerText);
                    headerText = headerText.AddDays(1);
                }
            }
        }

        internal void ApplyCalendarStyle(VisualStyleTheme theme)
        {
            // A clone is set so that the font assigned next changes this panel's copy and not the
            // style object the theme returned.
            this.SetStyle(theme.GetCalendarStyle(CalendarStyles.PaneGrid).Clone());
            XView view = GetHostControl() as XView;
            if (view != null)
            {
                Style.Font = view.Font;
            }
            _imageRightPanel.SetStyle(theme.GetCalendarStyle(CalendarStyles.Header));
            _monthHeader.SetStyle(theme.GetCalendarStyle(CalendarStyles.MonthCaption));
            _btnPrevMonth.ApplyNavStyle(theme);
            _btnNextMonth.ApplyNavStyle(theme);
            _btnPrevYear.ApplyNavStyle(theme);
            _btnNextYear.ApplyNavStyle(theme);

            for (int i = 0; i < 7; i++)
            {
                this[1, i].GetCell().SetStyle(theme.GetCalendarStyle(CalendarStyles.DayHeader));
            }

            // Day styles and cell styles are picked apart: a day outside the shown month gets the
            // trail style, today gets its own style only when the editor accepts input, and the
            // day equal to the editor's date gets the focused cell style on its wrapper even if it
            // is a trailing day.
            System.DateTime selected = _theEditor.GetDate();
            System.DateTime today = System.DateTime.Now.Date;
            for (int i = 2; i < 8; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    HorizontalStack tempCell = (HorizontalStack)this[i, j].GetCell();
                    DayCell tempDay = (DayCell)tempCell.Children().GetAt(0);
                    System.DateTime day = tempDay.GetDate();
                    if (day.Month != this._theDate.Month)
                    {
                        tempDay.SetStyle(theme.GetCalendarStyle(CalendarStyles.DayTrail));
                    }
                    else if (day == today && _theEditor.GetAcceptsInput())
                    {
                        tempDay.SetStyle(theme.GetCalendarStyle(CalendarStyles.DayToday));
                    }
                    else
                    {
                        tempDay.SetStyle(theme.GetCalendarStyle(CalendarStyles.Day));
                    }

                    if (day == selected)
                    {
                        tempCell.SetStyle(theme.GetCalendarStyle(CalendarStyles.DayCellFocused));
                    }
                    else
                    {
                        tempCell.SetStyle(theme.GetCalendarStyle(CalendarStyles.DayCell));
                    }
                }
            }

            // The Today row is shown and styled only when the editor accepts input; otherwise it
            // is hidden and not styled.
            if (_theEditor.GetAcceptsInput())
            {
                this._calAnchor.SetVisible(true);
                this._calAnchor.SetStyle(theme.GetCalendarStyle(CalendarStyles.BottomCell));
                this._btnToday.ApplyTodayStyle(theme);
                return;
            }
            this._calAnchor.SetVisible(false);
        }

        public override void OnKeyDown2(System.Windows.Forms.KeyEventArgs e)
        {
            // Arrows move the selected date by one day or one week, PageUp and PageDown by a
            // month, and the same keys with Ctrl by a year; Home goes to today. Any other key
            // returns without marking the event handled.
            switch (e.KeyData)
            {
                case System.Windows.Forms.Keys.Return:
                    _theEditor.EnterEditMode();
                    break;
                case System.Windows.Forms.Keys.Escape:
                    _theEditor.ExitEditMode();
                    break;
                case System.Windows.Forms.Keys.Left:
                    this.MoveDays(-1);
                    break;
                case System.Windows.Forms.Keys.Right:
                    this.MoveDays(1);
                    break;
                case System.Windows.Forms.Keys.Up:
                    this.MoveDays(-7);
                    break;
                case System.Windows.Forms.Keys.Down:
                    this.MoveDays(7);
                    break;
                case System.Windows.Forms.Keys.Prior:
                    this.MoveMonths(-1);
                    break;
                case System.Windows.Forms.Keys.Next:
                    this.MoveMonths(1);
                    break;
                case System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Prior:
                    this.MoveYears(-1);
                    break;
                case System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Next:
                    this.MoveYears(1);
                    break;
                case System.Windows.Forms.Keys.Home:
                    this.RefreshToday();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        public override bool OnPreviewMouse(System.Windows.Forms.MouseEventArgs e)
        {
            // A negative Delta, the wheel turned toward the user, shows the next month; with Ctrl
            // alone it scrolls by a year. Other modifier combinations scroll nothing, yet the
            // event is still reported as taken.
            var keyData = System.Windows.Forms.Control.ModifierKeys;
            if (keyData == System.Windows.Forms.Keys.None)
            {
                this.ScrollMonths(e.Delta < 0 ? 1 : -1, false);
            }
            else if (keyData == System.Windows.Forms.Keys.Control)
            {
                this.ScrollMonths(e.Delta < 0 ? 1 : -1, true);
            }
            return true;
        }

        private System.DateTime Date
        {
            get { return this._theDate; }
            set { this._theDate = value; }
        }

        private DatePickerCore Editor
        {
            get { return this._theEditor; }
        }

        /// <summary>
        /// Changes only the shown month, not the editor's date, then rebuilds without reloading
        /// _theDate and reapplies the popup style.
        /// </summary>
        private void ScrollMonths(int offset, bool years)
        {
            if (CheckDateBounds(_theDate, offset))
            {
                this._theDate = years ? this._theDate.AddYears(offset) : this._theDate.AddMonths(offset);
                this.RebuildDays(false);
                _theEditor.GetPopup().ApplyPanelStyle();
            }
        }

        /// <summary>
        /// MoveYears, MoveMonths and MoveDays change the editor's date itself, each only after
        /// CheckDateBounds allows the direction.
        /// </summary>
        private void MoveYears(int offset)
        {
            System.DateTime date = _theEditor.GetDate();
            if (CheckDateBounds(date, offset))
                _theEditor.SetDateFromUser(date.AddYears(offset));
        }

        private void MoveMonths(int offset)
        {
            System.DateTime date = _theEditor.GetDate();
            if (CheckDateBounds(date, offset))
                _theEditor.SetDateFromUser(date.AddMonths(offset));
        }

        private void MoveDays(int offset)
        {
            System.DateTime date = _theEditor.GetDate();
            if (CheckDateBounds(date, offset))
                _theEditor.SetDateFromUser(date.AddDays(offset));
        }

        /// <summary>
        /// Only the sign of offset matters: going back needs a year above 2, going forward a year
        /// below 9998, and zero is always allowed. Example: a date in year 2 with offset -7 is
        /// refused, and in year 3 it is allowed, landing at worst in year 2, which RebuildDays
        /// still accepts.
        /// </summary>
        private static bool CheckDateBounds(System.DateTime date, int offset)
        {
            int i = date.Year;
            bool bounds = true;
            if (offset < 0)
            {
                bounds = i > 2;
            }
            else if (offset > 0)
            {
                bounds = i < 9998;
            }
            return bounds;
        }

        /// <summary>
        /// Repeating header button; each activation scrolls the shown month by _offset, and the
        /// sign of _offset picks the previous or next arrow style.
        /// </summary>
        private class MonthNavButton : RepeatButtonItem
        {
            private CalendarPanel _owner;
            private HorizontalStack _image;
            private int _offset;

            internal MonthNavButton(CalendarPanel owner, int offset)
            {
                _owner = owner;
                _offset = offset;
                _image = new HorizontalStack();
                this.Children().Add(_image);
            }

            internal void ApplyNavStyle(VisualStyleTheme theme)
            {
                this.SetStyle(theme.GetCoreStyle(CoreStyles.ImageCell));
                ((Element2)this).SetSize(new Size(16, 13));
                if (_offset < 0)
                {
                    _image.SetStyle(theme.GetCalendarStyle(CalendarStyles.PrevMonth));
                }
                else
                {
                    _image.SetStyle(theme.GetCalendarStyle(CalendarStyles.NextMonth));
                }
                // The image stack takes the size of its style's image so the arrow is shown at
                // that image's size.
                _image.SetSize(_image.Style.Image.Size);
            }

            protected override void OnActivated()
            {
                _owner.ScrollMonths(_offset, false);
            }

            protected override void OnStateChanged(Element2.ElementState state)
            {
                // The hover flag is passed to the image only when IsHovered() differs from the
                // Hovered bit in state.
                if (IsHovered() ^ ((state & Element2.ElementState.Hovered) == Element2.ElementState.Hovered))
                {
                    _image.SetHovered(IsHovered());
                }
            }
        }

        /// <summary>
        /// Same as MonthNavButton but scrolls by whole years and uses the year arrow styles.
        /// </summary>
        private class YearNavButton : RepeatButtonItem
        {
            private CalendarPanel _owner;
            private HorizontalStack _image;
            private int _offset;

            internal YearNavButton(CalendarPanel owner, int offset)
            {
                _owner = owner;
                _offset = offset;
                _image = new HorizontalStack();
                this.Children().Add(_image);
            }

            internal void ApplyNavStyle(VisualStyleTheme theme)
            {
                this.SetStyle(theme.GetCoreStyle(CoreStyles.ImageCell));
                ((Element2)this).SetSize(new Size(19, 13));
                if (_offset < 0)
                {
                    _image.SetStyle(theme.GetCalendarStyle(CalendarStyles.PrevYear));
                }
                else
                {
                    _image.SetStyle(theme.GetCalendarStyle(CalendarStyles.NextYear));
                }
                _image.SetSize(_image.Style.Image.Size);
            }

            protected override void OnActivated()
            {
                _owner.ScrollMonths(_offset, true);
            }

            protected override void OnStateChanged(Element2.ElementState state)
            {
                if (IsHovered() ^ ((state & Element2.ElementState.Hovered) == Element2.ElementState.Hovered))
                {
                    _image.SetHovered(IsHovered());
                }
            }
        }

        private class MonthCaption : TextRun
        {
            private CalendarPanel _owner;

            internal MonthCaption(CalendarPanel owner)
            {
                _owner = owner;
            }

            internal void RefreshCaption()
            {
                // The "Y" format gives the year-month pattern of the editor's DateTimeFormatInfo,
                // built from the shown month rather than the editor's date.
                this.Text = _owner.Date.ToString("Y", _owner.Editor.GetDateFormatInfo());
            }
        }

        /// <summary>
        /// One day of the grid: it shows the day number as its value and keeps the full date for
        /// styling and clicks.
        /// </summary>
        internal class DayCell : ValueItem
        {
            private CalendarPanel _owner;
            private System.DateTime _theTime;

            public DayCell(CalendarPanel owner)
            {
                _owner = owner;
                this.SetHitTestable(true);
                this.SetFocusable(false);
            }

            public System.DateTime GetDate()
            {
                return _theTime;
            }

            public void SetDate(System.DateTime value)
            {
                this.SetValue(value.Day);
                _theTime = value;
            }

            public override void OnMouseUp2(System.Windows.Forms.MouseEventArgs e)
            {
                // A left-button release takes the pressed look away, then gives the editor this
                // day and enters edit mode if the year lies strictly between 2 and 9998 or the day
                // is in the shown month.
                if (e.Button == MouseButtons.Left)
                {
                    this.SetPressed(false);
                    System.DateTime date = this.GetDate();
                    if ((date.Year > 2 && date.Year < 9998) || date.Month == _owner._theDate.Month)
                    {
                        DatePickerCore editor = _owner.Editor;
                        editor.SetDateFromUser(date);
                        editor.EnterEditMode();
                    }
                }
            }
        }

        /// <summary>
        /// Today row button: a sample swatch in today's day style followed by a text with today's
        /// date.
        /// </summary>
        private class TodayButton : ButtonItem
        {
            private CalendarPanel _owner;
            private HorizontalStack _sample;
            private TextRun _text;

            internal TodayButton(CalendarPanel owner)
            {
                _owner = owner;
                _sample = new HorizontalStack();
                _text = new TextRun();
                this.Children().Add(_sample);
                this.Children().Add(_text);
            }

            internal void ApplyTodayStyle(VisualStyleTheme theme)
            {
                this.SetStyle(theme.GetCalendarStyle(CalendarStyles.TodayDemo));
                _sample.SetStyle(theme.GetCalendarStyle(CalendarStyles.DayToday));
                _sample.SetSize(new Size(24, 15));
                if (theme.IsCustomStyle())
                {
                    _text.SetStyle(theme.GetCoreStyle(CoreStyles.InnerText));
                }
                else
                {
                    _text.SetStyle(theme.GetCoreStyle(CoreStyles.OuterText));
                }
                // An empty editor format falls back to the short date pattern; any other format
                // string is passed to DateTime.ToString.
                string format = _owner.Editor.GetFormat();
                System.DateTime today = System.DateTime.Now.Date;
                format = format.Length == 0 ? today.ToShortDateString() : today.ToString(format);
                _text.Text = string.Format(Localizer.GetString("Today: {0}"), format);
            }

            /// <summary>
            /// Activation does the same as the Home key.
            /// </summary>
            protected override void OnActivated()
            {
                _owner.RefreshToday();
            }
        }
    }
}
