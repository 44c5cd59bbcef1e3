/*
 * Edits a date in a text box by splitting a format pattern into segments that each render and edit
 * one part of the date. BuildSegments turns the pattern into literal, separator, day-name, day,
 * month and year segments, all sharing one DateState that holds the year, month and day in the
 * culture's calendar. UpdateText asks every segment to append its text, recording positions so the
 * active segment can be selected. Key presses go to the active segment's ProcessKey, whose result
 * decides whether the key is consumed and whether input moves on to the next segment. ApplyValue
 * copies DateState into selectedDate and ValueIsNull; LoadValue reloads DateState from them.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Brushes.Framework;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Hosts the segmented date text box next to a drop-down panel whose popup shows a calendar,
	/// and keeps the working DateState apart from the applied selectedDate so that edits can be
	/// committed or reverted.
	/// </summary>
	internal class DatePickerCore : DropDownHost
	{
		/// <summary>
		/// One piece of the rendered date. startIndex and length are rewritten by every AppendTo
		/// call, so they describe the most recent render only. Subclasses reuse the generic flags
		/// with their own meanings: Changed marks a zero-padded number, Locked an abbreviated name,
		/// Typed a numeric month, Dirty a four-digit year, and Empty a month-name prefix that is
		/// still being typed.
		/// </summary>
		abstract class DateSegment
		{
			/// <summary>
			/// Assigned by BuildSegments right after construction, so it is still null inside every
			/// segment constructor.
			/// </summary>
			internal DateState dateState;

			internal int startIndex, length;
			/// <summary>
			/// Nine boolean states packed into one BitVector32. The int indexer treats its argument
			/// as a bit mask, so each accessor below reads or writes exactly one bit.
			/// </summary>
			BitVector32 flags;
			internal abstract void AppendTo(StringBuilder builder);
			/// <summary>
			/// Selected marks a segment that the caret can land on. Only the day-number, month and
			/// year segments set it, so literals, separators and day names are skipped by every
			/// Activate* method.
			/// </summary>
			internal bool IsSelected()
			{
				return flags[1];
			}
			internal void SetSelected(bool value)
			{
				flags[1] = value;
			}
			/// <summary>
			/// Entering is true between Activate and Deactivate. While it is set, AppendTo shows
			/// the segment's working value instead of re-reading DateState.
			/// </summary>
			internal bool IsEntering()
			{
				return flags[2];
			}
			internal void SetEntering(bool value)
			{
				flags[2] = value;
			}
			/// <summary>
			/// Pending means digits or letters have been typed or stepped and are not yet folded
			/// into DateState.
			/// </summary>
			internal bool IsPending()
			{
				return flags[4];
			}
			internal void SetPending(bool value)
			{
				flags[4] = value;
			}
			/// <summary>
			/// Overwrite is set after a leading zero is typed. The next accepted digit then
			/// completes the segment and moves on.
			/// </summary>
			internal bool IsOverwrite()
			{
				return flags[8];
			}
			internal void SetOverwrite(bool value)
			{
				flags[8] = value;
			}
			internal bool IsLocked()
			{
				return flags[16];
			}
			internal void SetLocked(bool value)
			{
				flags[16] = value;
			}
			internal bool IsChanged()
			{
				return flags[32];
			}
			internal void SetChanged(bool value)
			{
				flags[32] = value;
			}
			internal bool IsTyped()
			{
				return flags[64];
			}
			internal void SetTyped(bool value)
			{
				flags[64] = value;
			}
			internal bool IsEmpty()
			{
				return flags[128];
			}
			internal void SetEmpty(bool value)
			{
				flags[128] = value;
			}
			internal bool IsDirty()
			{
				return flags[256];
			}
			internal void SetDirty(bool value)
			{
				flags[256] = value;
			}
			/// <summary>
			/// Starts an edit. Pending and Overwrite are cleared so that the first key typed
			/// replaces the current value rather than extending it.
			/// </summary>
			internal virtual void Activate()
			{
				this.SetEntering(true);
				this.SetPending(false);
				this.SetOverwrite(false);
			}
			/// <summary>
			/// Ends an edit. With commit false, any pending typed value is dropped and the next
			/// render shows DateState again.
			/// </summary>
			internal virtual void Deactivate(bool commit)
			{
				if (commit)
				{
					this.Commit(true);
				}
				this.SetEntering(false);
				this.SetPending(false);
				this.SetOverwrite(false);
			}
			internal void ResetFlags()
			{
				this.SetEntering(false);
				this.SetPending(false);
				this.SetOverwrite(false);
			}
			/// <summary>
			/// Rebuilds the date from DateState's year, month and day. If the calendar rejects that
			/// combination, the previous currentDate is kept, and SetDate reloads year, month and
			/// day from it, which throws the edit away. When DateState is empty, ToDateTime2 yields
			/// DateTime.MinValue and that is stored instead.
			/// </summary>
			internal virtual void Commit(bool resetPending)
			{
				if (resetPending)
				{
					this.SetPending(false);
				}
				DateTime date;
				try
				{
					date = dateState.ToDateTime2();
				}
				catch (ArgumentOutOfRangeException)
				{
					date = dateState.currentDate;
				}
				// SetDate also refreshes dayOfWeek, so a day-name segment follows the committed
				// date on the next render.
				dateState.SetDate(date);
				this.SetOverwrite(false);
			}
			internal virtual void Increment()
			{
			}
			internal virtual void Decrement()
			{
			}
			/// <summary>
			/// OnTextBoxKeyPress reads the result this way: Primary means the key was not used,
			/// Secondary means it was consumed, and Tertiary means it was consumed and the segment
			/// is complete, so input moves to the next segment. The base returns Primary, so
			/// segments that cannot be selected never consume keys.
			/// </summary>
			internal virtual ButtonKind ProcessKey(KeyPressEventArgs e)
			{
				return ButtonKind.Primary;
			}
			/// <summary>
			/// Lets the key-press handler recognise a typed character as the start of a
			/// neighbouring segment and skip over it.
			/// </summary>
			internal virtual bool MatchesChar(char c)
			{
				return false;
			}
			/// <summary>
			/// Bit masks that match the literal values used by the accessors above.
			/// </summary>
			const int SelectedFlag = 1;
			const int EnteringFlag = 2;
			const int PendingFlag = 4;
			const int OverwriteFlag = 8;
			const int LockedFlag = 16;
			const int ChangedFlag = 32;
			const int TypedFlag = 64;
			const int EmptyFlag = 128;
			const int DirtyFlag = 256;
		}
		/// <summary>
		/// The single working model shared by all segments. Segments may write year, month and day
		/// directly while typing, which leaves currentDate stale until a Commit rebuilds it.
		/// isEmpty means no date is shown; isModified means the working value differs from what was
		/// last loaded or applied.
		/// </summary>
		class DateState
		{
			TextInfo textInfo;
			DateTimeFormatInfo formatInfo;
			internal DateTime currentDate;
			internal int year;
			internal int month, day;
			internal DayOfWeek dayOfWeek;
			/// <summary>
			/// iterateMonths is set when a month segment follows a day number in the pattern, and
			/// singleYearRange when it follows a year. Day entry uses them to search other months
			/// or years for a value that fits.
			/// </summary>
			internal bool iterateMonths, singleYearRange, isEmpty, isModified;
			internal DateState()
			{
				this.SetCulture(CultureInfo.CurrentCulture);
				// A new state is empty and holds DateTime.MinValue until LoadValue supplies a real
				// date.
				this.SetDateAndEmptyFlag(DateTime.MinValue, true);
			}
			internal TextInfo GetTextInfo()
			{
				return textInfo;
			}
			internal DateTimeFormatInfo GetFormatInfo()
			{
				return formatInfo;
			}
			internal Calendar GetCalendar()
			{
				return formatInfo.Calendar;
			}
			/// <summary>
			/// Cloning gives this picker its own DateTimeFormatInfo, so changes made through
			/// GetDateFormatInfo stay local to it.
			/// </summary>
			internal void SetCulture(CultureInfo culture)
			{
				textInfo = culture.TextInfo;
				formatInfo = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
			}
			internal void SetDateAndEmptyFlag(DateTime date, bool empty)
			{
				this.SetDate(date);
				this.isEmpty = empty;
				this.isModified = false;
			}
			/// <summary>
			/// The parts are taken from the culture's calendar, so for a non-Gregorian calendar
			/// year and month are values in that calendar, not DateTime.Year and DateTime.Month.
			/// </summary>
			internal void SetDate(DateTime date)
			{
				currentDate = date;
				Calendar calendar = this.GetCalendar();
				year = calendar.GetYear(date);
				this.month = calendar.GetMonth(date);
				this.day = calendar.GetDayOfMonth(date);
				this.dayOfWeek = calendar.GetDayOfWeek(date);
			}
			/// <summary>
			/// Calendar.ToDateTime throws ArgumentOutOfRangeException for an impossible
			/// combination, such as day 31 in a 30-day month. DateSegment.Commit catches it; the
			/// other callers here do not.
			/// </summary>
			internal DateTime ToDateTime2()
			{
				if (!this.isEmpty)
				{
					return this.GetCalendar().ToDateTime(year, this.month, this.day,
					                            0, 0, 0, 0, 0);
				}
				return DateTime.MinValue;
			}
			/// <summary>
			/// Uses the culture's case mapping so that typed letters match names and separators
			/// regardless of case.
			/// </summary>
			internal bool CharsEqualIgnoreCase(char first, char second)
			{
				return first == second ||
					textInfo.ToUpper(first) == textInfo.ToUpper(second);
			}
		}
		/// <summary>
		/// Fixed text taken from the pattern, with quotes and escapes already removed.
		/// </summary>
		class LiteralSegment : DateSegment
		{
			string text;
			internal LiteralSegment(string text)
			{
				this.text = text;
			}
			internal override void AppendTo(StringBuilder builder)
			{
				startIndex = builder.Length;
				builder.Append(text);
				length = builder.Length - startIndex;
			}
			/// <summary>
			/// Compares the character with the first character of the text. When the text starts
			/// with white space, it compares with the first non-space character instead. For
			/// example, a literal " de " matches 'd' or 'D'.
			/// </summary>
			internal override bool MatchesChar(char c)
			{
				if (string.IsNullOrEmpty(text))
					return false;
				if (dateState.CharsEqualIgnoreCase(c, text[0]))
					return true;
				if (char.IsWhiteSpace(text, 0))
				{
					int index = 1, count = text.Length;
					for ( ; index < count && char.IsWhiteSpace(text, index); index++)
					{
					}
					if (index < count && dateState.CharsEqualIgnoreCase(c, text[index]))
						return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Created for every '/' in the pattern and rendered as the culture's current DateSeparator
		/// at each render.
		/// </summary>
		class SeparatorSegment : DateSegment
		{
			internal override void AppendTo(StringBuilder builder)
			{
				startIndex = builder.Length;
				builder.Append(dateState.GetFormatInfo().DateSeparator);
				length = builder.Length - startIndex;
			}
			internal override bool MatchesChar(char c)
			{
				string separator = dateState.GetFormatInfo().DateSeparator;
				return !string.IsNullOrEmpty(separator) &&
					dateState.CharsEqualIgnoreCase(c, separator[0]);
			}
		}
		/// <summary>
		/// Shows the weekday of the committed date. It is never Selected, so it is display-only and
		/// changes only when another segment commits.
		/// </summary>
		class DayNameSegment : DateSegment
		{
			internal DayNameSegment(bool abbreviated)
			{
				this.SetLocked(abbreviated);
			}
			internal override void AppendTo(StringBuilder builder)
			{
				startIndex = builder.Length;
				builder.Append(this.GetDayName());
				length = builder.Length - startIndex;
			}
			internal override bool MatchesChar(char c)
			{
				string dayName = this.GetDayName();
				return !string.IsNullOrEmpty(dayName) &&
					dateState.CharsEqualIgnoreCase(c, dayName[0]);
			}
			string GetDayName()
			{
				if (!this.IsLocked())
					return dateState.GetFormatInfo().GetDayName(dateState.dayOfWeek);
				else
					return dateState.GetFormatInfo().GetAbbreviatedDayName(dateState.dayOfWeek);
			}
		}
		/// <summary>
		/// dayValue is the day being edited. maxDay is the largest month length that entry could
		/// reach, and it decides when a single digit already completes the day.
		/// </summary>
		class DayNumberSegment : DateSegment
		{
			int dayValue, maxDay;
			internal DayNumberSegment(bool padded)
			{
				this.SetChanged(padded);
				this.SetSelected(true);
			}
			/// <summary>
			/// Padding is left off while Pending, so a first typed '3' shows as "3" instead of
			/// "03".
			/// </summary>
			internal override void AppendTo(StringBuilder builder)
			{
				startIndex = builder.Length;
				if (!this.IsEntering())
					dayValue = dateState.day;
				if (!this.IsPending() && this.IsChanged() && dayValue < 10)
					builder.Append('0');
				builder.Append(dayValue);
				length = builder.Length - startIndex;
			}
			/// <summary>
			/// Computes maxDay over the current year and up to three following years. It looks at
			/// the current month only, or at every month when iterateMonths is set, and at one year
			/// only under singleYearRange. Example: a fixed February starting in 2023 gives 28,
			/// then 29 for 2024, so maxDay is 29.
			/// </summary>
			internal override void Activate()
			{
				base.Activate();
				dayValue = dateState.day;
				Calendar calendar = dateState.GetCalendar();
				maxDay = 1;
				for (int year = dateState.year; year - dateState.year < 4; year++)
				{
					int days;
					if (!dateState.iterateMonths)
					{
						days = calendar.GetDaysInMonth(year, dateState.month, 0);
						if (maxDay < days)
							maxDay = days;
					}
					else
					{
						for (int months = calendar.GetMonthsInYear(year, 0), month = 1;
							 month <= months; month++)
						{
							days = calendar.GetDaysInMonth(year, month, 0);
							if (maxDay < days)
								maxDay = days;
						}
					}
					if (dateState.singleYearRange)
						break;
				}
			}
			/// <summary>
			/// Only a pending value is written back. If base.Commit rejects the date, it restores
			/// the previous one, and dayValue picks up the restored day.
			/// </summary>
			internal override void Commit(bool resetPending)
			{
				if (this.IsPending())
				{
					dateState.day = dayValue;
					base.Commit(resetPending);
					dayValue = dateState.day;
				}
			}
			/// <summary>
			/// Steps inside the current month's length and wraps, so 31 becomes 1 in a 31-day
			/// month. The result is committed at once, which lets the day-name segment update.
			/// </summary>
			internal override void Increment()
			{
				dayValue++;
				if (dayValue > dateState.GetCalendar().GetDaysInMonth(dateState.year, dateState.month, 0))
					dayValue = 1;
				this.SetPending(true);
				dateState.isModified = true;
				this.Commit(true);
			}
			/// <summary>
			/// Wraps 1 to the last day of the month, and also pulls a dayValue beyond the month's
			/// length back to that last day.
			/// </summary>
			internal override void Decrement()
			{
				dayValue--;
				int daysInMonth = dateState.GetCalendar().GetDaysInMonth(
					dateState.year, dateState.month, 0);
				if (dayValue == 0 || dayValue > daysInMonth)
					dayValue = daysInMonth;
				this.SetPending(true);
				dateState.isModified = true;
				this.Commit(true);
			}
			/// <summary>
			/// A typed digit first tries to extend a pending value, e.g. "1" then "5" gives 15. If
			/// the two-digit number is too large for the current month, other months of the year
			/// are tried when iterateMonths is set, then up to three later years unless
			/// singleYearRange is set. The first fit moves dateState.month or year. Example:
			/// pending 3 in February 2023 with iterateMonths, type '1', and 31 lands on January.
			/// </summary>
			internal override ButtonKind ProcessKey(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int digit = e.KeyChar - '0';
					int combined = dayValue * 10 + digit;
					Calendar calendar = dateState.GetCalendar();
					int daysInMonth = calendar.GetDaysInMonth(
						dateState.year, dateState.month, 0);
					bool found = false;
					if (this.IsPending())
					{
						if (combined <= daysInMonth)
						{
							dayValue = combined;
							found = true;
						}
						else
						{
							int year = dateState.year;
							if (dateState.iterateMonths)
							{
								int monthsInYear = calendar.GetMonthsInYear(year, 0);
								for (int month = 1; month <= monthsInYear; month++)
								{
									if (combined <= calendar.GetDaysInMonth(year, month, 0))
									{
										dateState.month = month;
										dayValue = combined;
										found = true;
										break;
									}
								}
							}
							if (!dateState.singleYearRange)
							{
								while (!found && year - dateState.year < 3)
								{
									year++;
									if (!dateState.iterateMonths)
									{
										if (combined <= calendar.GetDaysInMonth(year,
										                            dateState.month, 0))
										{
											dateState.year = year;
											dayValue = combined;
											found = true;
										}
									}
									else
									{
										int monthsInYear = calendar.GetMonthsInYear(year, 0);
										for (int month = 1; month <= monthsInYear; month++)
										{
											if (combined <= calendar.GetDaysInMonth(year, month, 0))
											{
												dateState.month = month;
												dateState.year = year;
												dayValue = combined;
												found = true;
												break;
											}
										}
									}
								}
							}
						}
					}
					// No extension fitted, so the digit starts a new value. A leading zero is
					// consumed without changing the value and sets Overwrite, so "0" then "5"
					// gives day 5 and moves on.
					if (!found)
					{
						if (digit > 0 && digit <= daysInMonth)
						{
							dayValue = digit;
						}
						else
						{
							if (digit == 0)
							{
								this.SetOverwrite(true);
								return ButtonKind.Secondary;
							}
							return ButtonKind.Primary;
						}
					}
					this.SetPending(true);
					// The value is complete when it follows a leading zero or when adding another
					// digit would exceed maxDay. Example: with maxDay 29, typing '3' gives 30 > 29
					// and advances, while '2' gives 20 ≤ 29 and waits for a second digit.
					if (this.IsOverwrite() || dayValue * 10 > maxDay)
					{
						this.SetOverwrite(false);
						return ButtonKind.Tertiary;
					}
				}
				else if (e.KeyChar == '\b' && this.IsPending())
				{
					if (this.IsOverwrite())
					{
						this.SetOverwrite(false);
						this.SetPending(false);
						return ButtonKind.Secondary;
					}
					else if (dayValue > 10)
						dayValue /= 10;
					else
					{
						dayValue = dateState.day;
						this.SetPending(false);
					}
				}
				else
					return ButtonKind.Primary;
				return ButtonKind.Secondary;
			}
		}
		/// <summary>
		/// savedDay and savedYear are taken at activation and reapplied on every commit, so
		/// stepping through a short month does not permanently shorten the day. typedPrefix
		/// collects letters for name matching, and monthNames holds the upper-cased names it is
		/// compared against.
		/// </summary>
		class MonthSegment : DateSegment
		{
			string typedPrefix;
			string[] monthNames;
			int monthValue, savedDay, savedYear;
			internal MonthSegment(bool numeric, bool padded, bool abbreviated)
			{
				this.SetTyped(numeric);
				this.SetChanged(padded);
				this.SetLocked(abbreviated);
				this.SetSelected(true);
			}
			/// <summary>
			/// A numeric month is padded only for "MM" and only while not pending. Named months
			/// come from the culture, full or abbreviated as the Locked flag selects.
			/// </summary>
			internal override void AppendTo(StringBuilder builder)
			{
				startIndex = builder.Length;
				if (!this.IsEntering())
					monthValue = dateState.month;
				if (!this.IsPending() && this.IsTyped() && this.IsChanged() && monthValue < 10)
					builder.Append('0');
				if (this.IsTyped())
					builder.Append(monthValue);
				else
					builder.Append(this.IsLocked() ?
						dateState.GetFormatInfo().GetAbbreviatedMonthName(monthValue) :
						dateState.GetFormatInfo().GetMonthName(monthValue));
				length = builder.Length - startIndex;
			}
			/// <summary>
			/// For named months, the names are upper-cased once here, so that ProcessKey can match
			/// them with a prefix it also upper-cases.
			/// </summary>
			internal override void Activate()
			{
				base.Activate();
				monthValue = dateState.month;
				this.savedDay = dateState.day;
				this.savedYear = dateState.year;
				this.SetEmpty(false);
				if (!this.IsTyped())
				{
					monthNames = this.IsLocked() ?
						dateState.GetFormatInfo().AbbreviatedMonthNames :
						dateState.GetFormatInfo().MonthNames;
					TextInfo textInfo = dateState.GetTextInfo();
					for (int index = 0; index < monthNames.Length; index++)
						monthNames[index] = textInfo.ToUpper(monthNames[index]);
				}
			}
			/// <summary>
			/// Writes the month back and restores savedYear. If the current day does not fit, then
			/// with iterateMonths and no single-year range the next three years are searched for a
			/// year where it fits; otherwise the day is clamped to the month's end. If the day fits
			/// and savedDay also fits, savedDay is restored. Example: Jan 31, then February clamps
			/// to 28, then March restores 31.
			/// </summary>
			internal override void Commit(bool resetPending)
			{
				if (this.IsPending())
				{
					dateState.month = monthValue;
					dateState.year = this.savedYear;
					int daysInMonth = dateState.GetCalendar().GetDaysInMonth(
						dateState.year, monthValue, 0);
					if (dateState.day > daysInMonth)
					{
						bool found = false;
						if (dateState.iterateMonths && !dateState.singleYearRange)
						{
							for (int year = dateState.year + 1;
								 (year - dateState.year) < 4; year++)
							{
								daysInMonth = dateState.GetCalendar().GetDaysInMonth(year, monthValue, 0);
								if (dateState.day <= daysInMonth)
								{
									dateState.year = year;
									found = true;
								}
							}
						}
						if (!found)
							dateState.day = daysInMonth;
					}
					else if (this.savedDay <= daysInMonth)
						dateState.day = this.savedDay;
					base.Commit(resetPending);
					monthValue = dateState.month;
					this.SetEmpty(false);
				}
			}
			/// <summary>
			/// The month count comes from the calendar, so a 13-month year wraps after 13 rather
			/// than 12.
			/// </summary>
			internal override void Increment()
			{
				monthValue++;
				if (monthValue > dateState.GetCalendar().GetMonthsInYear(dateState.year, 0))
					monthValue = 1;
				this.SetPending(true);
				dateState.isModified = true;
				this.Commit(true);
			}
			internal override void Decrement()
			{
				monthValue--;
				if (monthValue == 0)
					monthValue = dateState.GetCalendar().GetMonthsInYear(dateState.year, 0);
				this.SetPending(true);
				dateState.isModified = true;
				this.Commit(true);
			}
			/// <summary>
			/// Digits behave like day entry: a pending value is extended if it stays within the
			/// months of the year, otherwise a new value starts, a zero sets Overwrite, and a value
			/// whose tenfold exceeds the month count completes at once. For example, "1" waits for
			/// a second digit, while "2" completes.
			/// </summary>
			internal override ButtonKind ProcessKey(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					this.SetEmpty(false);
					int digit = e.KeyChar - '0';
					int combined = monthValue * 10 + digit;
					int monthsInYear = dateState.GetCalendar().GetMonthsInYear(dateState.year, 0);
					if (this.IsPending() && combined <= monthsInYear)
						monthValue = combined;
					else if (digit >= 1 && digit <= monthsInYear)
						monthValue = digit;
					else
					{
						if (digit == 0)
						{
							this.SetOverwrite(true);
							return ButtonKind.Secondary;
						}
						return ButtonKind.Primary;
					}
					this.SetPending(true);
					if (this.IsOverwrite() || monthValue * 10 > monthsInYear)
					{
						this.SetOverwrite(false);
						return ButtonKind.Tertiary;
					}
				}
				else if (!this.IsTyped() && char.IsLetter(e.KeyChar))
				{
					if (!this.IsEmpty())
					{
						this.SetEmpty(true);
						typedPrefix = "";
					}
					typedPrefix += dateState.GetTextInfo().ToUpper(e.KeyChar);
					int monthsInYear = dateState.GetCalendar().GetMonthsInYear(dateState.year, 0);
					int match = 0;
					for (int index = 0; index < monthsInYear; index++)
					{
						if (monthNames[index].StartsWith(typedPrefix))
						{
							if (match == 0)
								match = index + 1;
							else
							{
								match = -1;
								break;
							}
						}
					}
					if (match > 0)
					{
						monthValue = match;
						this.SetEmpty(false);
						this.SetPending(true);
						return ButtonKind.Tertiary;
					}
					else if (match == 0)
						this.SetEmpty(false);
					return ButtonKind.Secondary;
				}
				else if (e.KeyChar == '\b')
				{
					if (this.IsEmpty())
					{
						this.SetEmpty(false);
					}
					else if (this.IsPending())
					{
						if (this.IsOverwrite())
						{
							this.SetOverwrite(false);
							this.SetPending(false);
							return ButtonKind.Secondary;
						}
						else if (monthValue > 10)
							monthValue /= 10;
						else
						{
							monthValue = dateState.month;
							this.SetPending(false);
						}
					}
					else
						return ButtonKind.Primary;
				}
				else
					return ButtonKind.Primary;
				return ButtonKind.Secondary;
			}
		}
		/// <summary>
		/// text holds the digits as shown or typed. It is rebuilt from DateState only when not
		/// entering, so partial input such as "20" survives renders.
		/// </summary>
		class YearSegment : DateSegment
		{
			int savedDay, savedMonth;
			string text;
			internal YearSegment(bool fourDigits, bool padded)
			{
				this.SetDirty(fourDigits);
				this.SetChanged(padded);
				this.SetSelected(true);
			}
			/// <summary>
			/// "yyyy" formats four digits, "yy" formats the last two padded, and "y" formats the
			/// last two unpadded. Example: 2005 gives "2005", "05" and "5".
			/// </summary>
			void UpdateText()
			{
				if (this.IsDirty())
				{
					text = dateState.year.ToString("d4",
						CultureInfo.InvariantCulture);
				}
				else if (this.IsChanged())
				{
					text = (dateState.year % 100).ToString("d2",
						CultureInfo.InvariantCulture);
				}
				else
				{
					text = (dateState.year % 100).ToString(
						CultureInfo.InvariantCulture);
				}
			}
			/// <summary>
			/// Folds pending digits into DateState.year. Entries with fewer than four digits go
			/// through the calendar's ToFourDigitYear, falling back to 2000 if it throws. A value
			/// over 99 with fewer than four digits is ignored. Under "yyyy", a four-digit value of
			/// 300 or more is taken as it stands.
			/// </summary>
			void ParseYear()
			{
				if (this.IsPending())
				{
					int year = int.Parse(text,
						CultureInfo.InvariantCulture);
					int digits = text.Length;
					if (!this.IsDirty() || year < 300)
					{
						if (year < 0 || (year > 99 && digits < 4))
							return;
						if (digits < 4)
						{
							try
							{
								year = dateState.GetCalendar().ToFourDigitYear(year);
							}
							catch
							{
								year = 2000;
							}
						}
					}
					if (year > 0)
						dateState.year = year;
				}
			}
			/// <summary>
			/// After a year change, clamps the month and day to what that year allows, and brings
			/// back the month and day saved at activation once they fit again. Example: Feb 29 2024
			/// stepped to 2025 becomes Feb 28, and stepping on to 2028 restores the 29th. Calendar
			/// range errors leave the values unchanged.
			/// </summary>
			void ClampMonthDay()
			{
				try
				{
					int monthsInYear = dateState.GetCalendar().GetMonthsInYear(dateState.year, 0);
					if (dateState.month > monthsInYear)
						dateState.month = monthsInYear;
					else if (savedMonth <= monthsInYear)
						dateState.month = savedMonth;
					int daysInMonth = dateState.GetCalendar().GetDaysInMonth(
						dateState.year, dateState.month, 0);
					if (dateState.day > daysInMonth)
						dateState.day = daysInMonth;
					else if (savedDay <= daysInMonth)
						dateState.day = savedDay;
				}
				catch (ArgumentException)
				{
				}
			}
			internal override void AppendTo(StringBuilder builder)
			{
				startIndex = builder.Length;
				if (!this.IsEntering())
					this.UpdateText();
				builder.Append(text);
				length = builder.Length - startIndex;
			}
			internal override void Activate()
			{
				base.Activate();
				savedDay = dateState.day;
				savedMonth = dateState.month;
				this.UpdateText();
			}
			/// <summary>
			/// With resetPending false, as GetFullValue uses it, the typed text stays visible and
			/// Pending stays set, so typing can continue after the value has been read.
			/// </summary>
			internal override void Commit(bool resetPending)
			{
				if (this.IsPending())
				{
					this.ParseYear();
					this.ClampMonthDay();
					base.Commit(resetPending);
					if (resetPending)
						this.UpdateText();
				}
			}
			/// <summary>
			/// ParseYear runs first, so typed digits are absorbed before stepping. Stepping stops
			/// at 9998 going up and at 2 going down, and the day is clamped for the new year.
			/// </summary>
			internal override void Increment()
			{
				this.ParseYear();
				if (dateState.year < 9998)
				{
					dateState.year++;
					dateState.isModified = true;
				}
				this.ClampMonthDay();
				base.Commit(true);
				this.UpdateText();
			}
			internal override void Decrement()
			{
				this.ParseYear();
				if (dateState.year > 2)
				{
					dateState.year--;
					dateState.isModified = true;
				}
				this.ClampMonthDay();
				base.Commit(true);
				this.UpdateText();
			}
			/// <summary>
			/// Digits append while pending until the pattern's width is reached; otherwise a digit
			/// starts fresh text. Reaching four digits for "yyyy", or two otherwise, completes the
			/// segment. Backspace trims one digit, and on the last digit restores the committed
			/// year.
			/// </summary>
			internal override ButtonKind ProcessKey(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					if (this.IsPending() && ((this.IsDirty() && text.Length < 4) ||
						(!this.IsDirty() && text.Length < 2)))
						text += e.KeyChar;
					else
						text = e.KeyChar.ToString(
							CultureInfo.InvariantCulture);
					this.SetPending(true);
					if ((this.IsDirty() && text.Length == 4) ||
						(!this.IsDirty() && text.Length == 2))
					{
						return ButtonKind.Tertiary;
					}
				}
				else if (e.KeyChar == '\b' && this.IsPending())
				{
					if (text.Length > 1)
						text = text.Substring(0, text.Length - 1);
					else
					{
						this.SetPending(false);
						this.UpdateText();
					}
				}
				else
					return ButtonKind.Primary;
				return ButtonKind.Secondary;
			}
		}
		private HorizontalStack arrow;
		private HorizontalAlignment alignment;
		/// <summary>
		/// An empty format means the culture's short date pattern; see BuildSegments.
		/// </summary>
		string format = string.Empty;
		/// <summary>
		/// The last applied date, time stripped. Together with ValueIsNull it is what LoadValue and
		/// RevertValue restore.
		/// </summary>
		DateTime selectedDate = DateTime.Now.Date;
		DatePickerCore.DateState dateState;
		List<DatePickerCore.DateSegment> segments = new List<DatePickerCore.DateSegment>();
		/// <summary>
		/// activeIndex indexes segments and is -1 exactly when activeSegment is null after one of
		/// the Activate* methods.
		/// </summary>
		int activeIndex = -1;
		DateSegment activeSegment;
		/// <summary>
		/// Set only for the duration of textBox.SetText, so that OnTextBoxTextChanged can tell
		/// renders made here from edits made in the text box; it is reset to Standard afterwards.
		/// </summary>
		ScaleMode updateMode;
		DockPanel dockPanel;
		PositionTextBox textBox;
		bool acceptsInput = true;
		
		/// <summary>
		/// Segments are built later by BuildSegments, so text is only rendered once the input panel
		/// or format is set.
		/// </summary>
		internal DatePickerCore(InputDatePicker owner) : base(owner)
		{
			dateState = new DateState();
		}
		/// <summary>
		/// The dock panel places the drop-down panel, which holds the arrow, on the right, and the
		/// text box fills the rest. All text box events are routed to the handlers below, which
		/// manage editing rather than the text box itself.
		/// </summary>
		protected override void CreateChildElements()
		{
			base.CreateChildElements();
			dockPanel = new ElementKeyHandler(this);
			textBox = new PositionTextBox(this);
			arrow = new HorizontalStack();
			this.Children().Add(dockPanel);
			dockPanel.AddDocked(this.GetPanel(), System.Windows.Forms.DockStyle.Right);
			dockPanel.AddDocked(textBox, System.Windows.Forms.DockStyle.Fill);
			this.GetPanel().Children().Add(arrow);
			TextBox editor = textBox.GetTextBox();
			editor.MaxLength = 250;
			editor.Multiline = false;
			editor.AcceptsReturn = false;
			editor.AcceptsTab = false;
			editor.TabStop = false;
			editor.Click += new System.EventHandler(this.OnTextBoxClick);
			editor.DoubleClick += new System.EventHandler(this.OnTextBoxDoubleClick);
			editor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyDown);
			editor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
			editor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp);
			editor.GotFocus += new System.EventHandler(this.OnTextBoxGotFocus);
			editor.LostFocus += new System.EventHandler(this.OnTextBoxLostFocus);
			editor.TextChanged += new System.EventHandler(this.OnTextBoxTextChanged);
			editor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTextBoxMouseDown);
			editor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnTextBoxMouseMove);
			editor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTextBoxMouseUp);
		}
		/// <summary>
		/// Commits the active segment without clearing its pending state, so an in-progress edit is
		/// included. The time of day from a time picker bound to the same data is added.
		/// </summary>
		internal DateTime GetFullValue()
		{
			if (activeSegment != null)
				activeSegment.Commit(false);
			return (dateState.ToDateTime2() + this.GetBoundTimeOfDay());
		}
		/// <summary>
		/// Drops any active edit, then loads the date part as the new applied value and renders it.
		/// </summary>
		internal void SetDate(DateTime date)
		{
			this.DeactivateSegment(false);
			this.ValueIsNull = false;
			selectedDate = date.Date;
			this.LoadValue();
		}
		/// <summary>
		/// Commits the active segment first. An empty state reports today's date rather than a
		/// sentinel.
		/// </summary>
		internal DateTime GetDate()
		{
			this.DeactivateSegment(true);
			if (!dateState.isEmpty)
				return dateState.ToDateTime2();
			else
				return DateTime.Now.Date;
		}
		/// <summary>
		/// Ignored when read-only or when the date is unchanged. The date becomes the working value
		/// only: it is marked modified but not applied, and the Stretched render raises
		/// ValueChanged.
		/// </summary>
		internal void SetDateFromUser(DateTime date)
		{
			if (this.IsReadOnly())
				return;
			if (!dateState.isEmpty && date == dateState.ToDateTime2())
				return;
			dateState.SetDate(date);
			dateState.isEmpty = false;
			dateState.isModified = true;
			this.UpdateText(ScaleMode.Stretched);
		}
		internal DateTime GetSelectedDate()
		{
			return selectedDate;
		}
		/// <summary>
		/// While the user is interacting (validating, focused, or with the popup open), the working
		/// state is reported; otherwise the applied null flag is.
		/// </summary>
		internal bool HasNoDate()
		{
			if (this.IsValidating() || this.IsFocused() || this.IsPopupVisible())
				return dateState.isEmpty;
			else
				return this.ValueIsNull;
		}
		/// <summary>
		/// Switching from null to a value starts from today's date.
		/// </summary>
		internal void CommitDate(bool empty)
		{
			this.DeactivateSegment(false);
			if (this.ValueIsNull && !empty)
				selectedDate = System.DateTime.Now.Date;
			this.ValueIsNull = empty;
			this.LoadValue();
		}
		internal string GetFormat()
		{
			return format;
		}
		/// <summary>
		/// Null is treated as empty. Segments are rebuilt immediately unless the component is
		/// initializing, but the format-changed event is raised either way.
		/// </summary>
		internal void SetFormat(string newFormat)
		{
			if (newFormat == null)
				newFormat = string.Empty;
			if (newFormat != format)
			{
				format = newFormat;
				if (!this.GetComponent().Initializing)
					this.BuildSegments();
				this.GetDatePicker().RaiseFormatChanged();
			}
		}
		internal HorizontalAlignment GetAlignment()
		{
			return alignment;
		}
		internal void SetAlignment(HorizontalAlignment newAlignment)
		{
			if (alignment != newAlignment)
			{
				alignment = newAlignment;
				this.ResetStyleCache();
			}
		}
		internal bool GetAcceptsInput()
		{
			return acceptsInput;
		}
		internal void SetAcceptsInput(bool value)
		{
			acceptsInput = value;
		}
		internal DateTimeFormatInfo GetDateFormatInfo()
		{
			return dateState.GetFormatInfo();
		}
		internal TextBox GetTextBox()
		{
			return textBox.GetTextBox();
		}		
		internal bool IsReadOnly()
		{
			return this.GetTextBox().ReadOnly;
		}
		internal override int GetElementHeight()
		{
			if (!dockPanel.IsHeightAuto())
				return dockPanel.Height();
			return -1;
		}
		internal override void SetElementHeight(int height)
		{
			dockPanel.SetHeight(height);
		}
		internal override int GetElementWidth()
		{
			if (!dockPanel.IsWidthAuto())
				return dockPanel.Width();
			return -1;
		}
		internal override void SetElementWidth(int width)
		{
			dockPanel.SetWidth(width);
		}
		internal override Element2 GetElement()
		{
			return dockPanel;
		}
		/// <summary>
		/// Looks for this picker's binding on "BoundValue" or "Value". It then scans the input
		/// panel for a time picker whose "BoundValue" binding uses the same data source object and
		/// the same member, and returns that picker's time when it is not null. This lets a date
		/// picker and a time picker bound to one field combine into one DateTime; otherwise the
		/// result is zero.
		/// </summary>
		TimeSpan GetBoundTimeOfDay()
		{
			InputDatePicker picker = this.GetDatePicker();
			if (picker.DataBindings != null)
			{
				object dataSource = null;
				string dataMember = null;
				foreach (Binding binding in picker.DataBindings)
				{
					if (binding.IsBinding)
					{
						if (binding.PropertyName == "BoundValue" ||
							binding.PropertyName == "Value")
						{
							dataSource = binding.DataSource;
							BindingMemberInfo memberInfo = binding.BindingMemberInfo;
							dataMember = memberInfo.BindingMember;
							if (dataSource != null && dataMember != null)
								break;
						}
					}
				}
				if (dataSource != null && dataMember != null)
				{
					C1InputPanel inputPanel = picker.InputPanel;
					if (inputPanel != null)
					{
						for (int index = 0; index < inputPanel.Items.Count;
							 index++)
						{
							InputTimePicker timePicker =
								inputPanel.Items[index] as InputTimePicker;
							if (timePicker != null)
							{
								bool sameBinding = false;
								foreach (Binding timeBinding in timePicker.DataBindings)
								{
									if (timeBinding.PropertyName == "BoundValue" &&
										timeBinding.IsBinding)
									{
										object timeSource = timeBinding.DataSource;
										string timeMember = timeBinding.BindingMemberInfo.BindingMember;
										if (Object.ReferenceEquals(timeSource, dataSource) &&
											timeMember == dataMember)
										{
											sameBinding = true;
											break;
										}
									}
								}
								if (sameBinding && !timePicker.ValueIsNull)
									return timePicker.XInputTimePicker.TimeOfDayValue;
							}
						}
					}
				}
			}
			return TimeSpan.Zero;
		}
		/// <summary>
		/// Confirms the working value the same way the Return key does.
		/// </summary>
		internal void EnterEditMode()
		{
			this.SetPopupVisible(false);
			this.DeactivateSegment(true);
			if (dateState.isModified)
				this.ValidateAndCommit(true);
		}
		/// <summary>
		/// Discards the working value the same way the Escape key does.
		/// </summary>
		internal void ExitEditMode()
		{
			this.SetPopupVisible(false);
			this.DeactivateSegment(false);
			if (dateState.isModified)
			{
				this.RevertValue();
				if (this.IsCommitPending())
					this.ValidateAndCommit(false);
			}
		}
		internal override bool IsEmpty()
		{
			return false;
		}
		#region Methods

		/// <summary>
		/// Replaces an empty state with the current date as a modified working value. The true
		/// result tells callers that this call only filled the date in, so the first arrow step or
		/// wheel notch shows today instead of stepping.
		/// </summary>
		bool InitializeEmptyDate()
		{
			bool initialized = false;
			if (dateState.isEmpty && !this.IsReadOnly())
			{
				dateState.SetDate(System.DateTime.Now);
				dateState.isEmpty = false;
				dateState.isModified = true;
				initialized = true;
			}
			return initialized;
		}
		void LoadValue()
		{
			dateState.SetDateAndEmptyFlag(selectedDate, this.ValueIsNull);
			this.UpdateText(ScaleMode.Stretched);
		}
		/// <summary>
		/// Rendering while empty clears the text. Otherwise the text is rebuilt from all segments
		/// and the active segment's range is selected, or the caret is put at the start when none
		/// is active.
		/// </summary>
		void UpdateText(ScaleMode mode)
		{
			if (dateState.isEmpty)
			{
				updateMode = mode;
				textBox.SetText(string.Empty);
				updateMode = ScaleMode.Standard;
			}
			else
			{
				StringBuilder builder = new StringBuilder();
				for (int index = 0; index < segments.Count; index++)
					segments[index].AppendTo(builder);
				updateMode = mode;
				textBox.SetText(builder.ToString());
				updateMode = ScaleMode.Standard;
				if (activeSegment != null)
					this.GetTextBox().Select(activeSegment.startIndex, activeSegment.length);
				else
					this.GetTextBox().Select(0, 0);
			}
		}
		/// <summary>
		/// Returns whether a value was actually stepped; ProcessMouseWheel passes this result back.
		/// </summary>
		bool IncrementSegment()
		{
			bool changed = false;
			if (!this.IsReadOnly())
			{
				bool initialized = this.InitializeEmptyDate();
				if (activeSegment == null)
					this.ActivateFirstSegment();
				if (!initialized && activeSegment != null)
				{
					activeSegment.Increment();
					changed = true;
				}
				this.UpdateText(ScaleMode.Stretched);
			}
			return changed;
		}
		bool DecrementSegment()
		{
			bool changed = false;
			if (!this.IsReadOnly())
			{
				bool initialized = this.InitializeEmptyDate();
				if (activeSegment == null)
					this.ActivateFirstSegment();
				if (!initialized && activeSegment != null)
				{
					activeSegment.Decrement();
					changed = true;
				}
				this.UpdateText(ScaleMode.Stretched);
			}
			return changed;
		}
		void DeactivateSegment(bool commit)
		{
			if (activeSegment != null)
			{
				activeSegment.Deactivate(commit);
				activeSegment = null;
			}
		}
		/// <summary>
		/// Picks the first selectable segment. If there is none, both activeSegment and activeIndex
		/// are cleared.
		/// </summary>
		void ActivateFirstSegment()
		{
			for (int index = 0; index < segments.Count; index++)
			{
				activeSegment = segments[index];
				if (activeSegment.IsSelected())
				{
					activeIndex = index;
					activeSegment.Activate();
					return;
				}
			}
			activeIndex = -1;
			activeSegment = null;
		}
		void ActivateLastSegment()
		{
			for (int index = segments.Count - 1; index >= 0; index--)
			{
				activeSegment = segments[index];
				if (activeSegment.IsSelected())
				{
					activeIndex = index;
					activeSegment.Activate();
					return;
				}
			}
			activeIndex = -1;
			activeSegment = null;
		}
		/// <summary>
		/// Moves to the next selectable segment, committing the current one. Without wrap, an edit
		/// on the last segment stays active. With wrap, it goes round to the first segment; with
		/// nothing active, wrap activates the last.
		/// </summary>
		void ActivateNextSegment(bool wrap)
		{
			if (activeSegment != null)
			{
				for (int index = activeIndex + 1; index < segments.Count; index++)
				{
					if (segments[index].IsSelected())
					{
						this.DeactivateSegment(true);
						activeSegment = segments[index];
						activeIndex = index;
						activeSegment.Activate();
						return;
					}
				}
			}
			if (wrap)
			{
				if (activeSegment != null)
				{
					this.DeactivateSegment(true);
					this.ActivateFirstSegment();
				}
				else
					this.ActivateLastSegment();
			}
		}
		void ActivatePreviousSegment(bool wrap)
		{
			if (activeSegment != null)
			{
				for (int index = activeIndex - 1; index >= 0; index--)
				{
					if (segments[index].IsSelected())
					{
						this.DeactivateSegment(true);
						activeSegment = segments[index];
						activeIndex = index;
						activeSegment.Activate();
						return;
					}
				}
			}
			if (wrap)
			{
				if (activeSegment != null)
				{
					this.DeactivateSegment(true);
					this.ActivateLastSegment();
				}
				else
					this.ActivateFirstSegment();
			}
		}
		/// <summary>
		/// Walks cumulative segment lengths and takes the first selectable segment whose end is at
		/// or after the position. Example: in "12/05/2024", position 3 lies past the first
		/// segment's end of 2 and within the second number, which ends at 5. A position past every
		/// end changes nothing.
		/// </summary>
		void ActivateSegmentAt(int position)
		{
			int end = 0;
			for (int index = 0; index < segments.Count; index++)
			{
				DateSegment segment = segments[index];
				end += segment.length;
				if (position <= end && segment.IsSelected())
				{
					if (Object.ReferenceEquals(segment, activeSegment))
						break;
					this.DeactivateSegment(true);
					activeSegment = segment;
					activeIndex = index;
					activeSegment.Activate();
					break;
				}
			}
			this.UpdateText(ScaleMode.Fitted);
		}
		void SyncCalendar()
		{
			if (this.IsPopupVisible())
			{
				this.GetCalendarContent().GetCalendar().RebuildDays(true);
				this.GetPopup().ApplyPanelStyle();
			}
		}
		/// <summary>
		/// Validating runs with the element deactivated; a cancel reactivates it and stops. With
		/// apply false, nothing is copied, but Validated is still raised.
		/// </summary>
		void ValidateAndCommit(bool apply)
		{
			this.SetActive(false);
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs(false);
			this.GetComponent().RaiseValidating(args);
			if (args.Cancel)
			{
				this.SetActive(true);
				return;
			}
			if (apply)
			{
				this.ApplyValue();
				this.GetTextBox().SelectAll();
			}
			this.GetComponent().RaiseValidated(EventArgs.Empty);
		}
		/// <summary>
		/// Clears isModified, so later validation and the Return and Escape keys find nothing to
		/// apply or revert.
		/// </summary>
		void ApplyValue()
		{
			this.ValueIsNull = dateState.isEmpty;
			selectedDate = dateState.ToDateTime2();
			dateState.isModified = false;
			this.UpdateText(ScaleMode.Fitted);
			this.GetComponent().RaiseChangeCommitted();
		}
		/// <summary>
		/// Reloads the applied value, dropping all typed changes, and leaves the whole text
		/// selected.
		/// </summary>
		void RevertValue()
		{
			this.LoadValue();
			this.GetComponent().RaiseChangeCanceled();
			this.GetTextBox().SelectAll();
		}
		/// <summary>
		/// Standard one-letter formats are replaced by the culture's patterns. A '%' before a d, M
		/// or y letter is removed. Runs of 'd' give a day number (two for padding) or a day name
		/// (three for abbreviated). Runs of 'M' give numeric, abbreviated or full months. Runs of
		/// 'y' give two- or four-digit years. '/' gives a separator, and everything else is
		/// gathered into literals.
		/// </summary>
		void BuildSegments()
		{
			dateState.SetCulture(CultureInfo.CurrentCulture);
			this.GetDatePicker().RaisePrepareDateFormat();
			string pattern = format;
			dateState.iterateMonths = false;
			dateState.singleYearRange = false;
			if (pattern.Length == 0 || pattern == "d")
				pattern = dateState.GetFormatInfo().ShortDatePattern;
			else if (pattern == "D")
				pattern = dateState.GetFormatInfo().LongDatePattern;
			else if (pattern == "m" || pattern == "M")
				pattern = dateState.GetFormatInfo().MonthDayPattern;
			else if (pattern == "y" || pattern == "Y")
				pattern = dateState.GetFormatInfo().YearMonthPattern;
			StringBuilder remaining = new StringBuilder(pattern);
			StringBuilder literal = new StringBuilder(30);
			segments.Clear();
			DateSegment segment;
			int count = remaining.Length;
			while (count > 0)
			{
				if (remaining[0] == '%' && count > 1)
				{
					if (remaining[1] == 'd' || remaining[1] == 'D' ||
						remaining[1] == 'm' || remaining[1] == 'M' ||
						remaining[1] == 'y' || remaining[1] == 'Y')
					{
						remaining.Remove(0, 1);
						count--;
					}
				}
				int length = 1;
				switch (remaining[0])
				{
					case 'd':
						while (length < count && remaining[length] == 'd')
							length++;
						if (length >= 3)
							segment = new DayNameSegment(length == 3);
						else
							segment = new DayNumberSegment(length == 2);
						break;
					case 'M':
						while (length < count && (length < 4 && remaining[length] == 'M'))
							length++;
						if (length >= 3)
							segment = new MonthSegment(false, false, length == 3);
						else
						{
							segment = new MonthSegment(true, length > 1, false);
						}
						// Only segments that come before this month are checked, so the pattern's
						// order sets iterateMonths and singleYearRange.
						for (int index = 0; index < segments.Count; index++)
						{
							if (segments[index] is DayNumberSegment)
								dateState.iterateMonths = true;
							if (segments[index] is YearSegment)
								dateState.singleYearRange = true;
						}
						break;
					case 'y':
						while (length < count && (length < 4 && remaining[length] == 'y'))
							length++;
						if (length == 3)
							length = 2;
						if (length >= 4)
							segment = new YearSegment(true, false);
						else
						{
							segment = new YearSegment(false, length > 1);
						}
						break;
					case '/':
						segment = new SeparatorSegment();
						break;
					// Collects literal text until the next d, M, y, '/' or '%'. A backslash
					// escapes one character, and quoted runs are copied without their quotes.
					// Example: "d 'de' MMMM" yields a day, the literal " de ", and a full month
					// name.
					default:
						literal.Length = 0;
						length = 0;
						while (length < count)
						{
							char current = remaining[length];
							if (length > 0 && (current == 'd' || current == 'M' || current == 'y' ||
								current == '/' || current == '%'))
							{
								break;
							}
							length++;
							if (current == '\\' && length < count)
							{
								literal.Append(remaining[length]);
								length++;
							}
							else if (current == '"')
							{
								for ( ; length < count && remaining[length] != '"'; length++)
									literal.Append(remaining[length]);
								if (length < count)
									length++;
							}
							else if (current == '\'')
							{
								for ( ; length < count && remaining[length] != '\''; length++)
									literal.Append(remaining[length]);
								if (length < count)
									length++;
							}
							else
								literal.Append(current);
						}
						segment = new LiteralSegment(literal.ToString());
						break;
				}
				segment.dateState = dateState;
				segments.Add(segment);
				remaining.Remove(0, length);
				count -= length;
			}
			// The old active segment belongs to the discarded list, so the selection is cleared
			// before rendering.
			activeIndex = -1;
			activeSegment = null;
			this.UpdateText(ScaleMode.Fitted);
		}
		internal override ItemsPanelBase CreateDropDownContent()
		{
			return new CalendarDropDownContent(this);
		}
		internal override PopupState CreatePopup()
		{
			return new DropDownPopup(this);
		}
		/// <summary>
		/// Maps the picker's alignment onto the text box style and gives the drop-down panel a
		/// fixed width of 30.
		/// </summary>
		internal override void ApplyStyle(VisualStyleTheme theme)
		{
			InputStyle style = this.GetComponent().Style;
			this.SetStyle(style.ReadStyleFrom(theme.GetCoreStyle(CoreStyles.TopAlignedElement)));
			this.ApplyDefaultMargin();
			dockPanel.SetStyle(theme.GetCoreStyle(CoreStyles.OuterElement));
			InputStyle textInputStyle = style.Clone();
			textInputStyle.VerticalAlignment(InputContentAlignment.Near);
			switch (this.GetAlignment())
			{
				case HorizontalAlignment.Left:
					textInputStyle.HorizontalAlignment(InputContentAlignment.Near);
					break;
				case HorizontalAlignment.Center:
					textInputStyle.HorizontalAlignment(InputContentAlignment.Center);
					break;
				case HorizontalAlignment.Right:
					textInputStyle.HorizontalAlignment(InputContentAlignment.Far);
					break;
			}
			TextStyle elementStyle = textInputStyle.ReadStyleFrom(theme.GetComboBoxStyle(ComboBoxStyles.TextArea));
			elementStyle.Image(theme.GetComboBoxTextArea());
			elementStyle.BottomStyle().Image(theme.GetComboBoxTextAreaDisabled());
			elementStyle.TopStyle().Image(theme.GetComboBoxTextAreaHot());
			textBox.SetStyle(elementStyle);
			elementStyle = theme.GetCoreStyle(CoreStyles.DropDownDateElement).Clone();
			elementStyle.Image(theme.GetComboBoxDropDown());
			elementStyle.TopStyle().Image(theme.GetComboBoxDropDownHot());
			elementStyle.LeftStyle().Image(theme.GetComboBoxDropDownPressed());
			elementStyle.BottomStyle().Image(theme.GetComboBoxDropDownDisabled());
			this.GetPanel().SetStyle(elementStyle);
			this.GetPanel().SetWidth(30);
			arrow.SetStyle(theme.GetCoreStyle(CoreStyles.DropDownDateArrow));
			arrow.SetSize(arrow.Style().Image().Size);
		}
		/// <summary>
		/// The hot images are shown while the element is hovered, focused or has its popup open,
		/// and the normal images otherwise.
		/// </summary>
		internal override void UpdateLayout()
		{
			base.UpdateLayout();
			TextStyle panelStyle = GetPanel().Style();
			TextStyle textStyle = textBox.Style();
			C1InputPanel inputPanel = GetComponent().InputPanel;
			if (inputPanel != null && panelStyle != null && textStyle != null)
			{
				VisualStyleTheme theme = inputPanel.XInputPanel.Style();
				TextStyle textArea = theme.GetComboBoxStyle(ComboBoxStyles.TextArea);
				if (dockPanel.IsHovered() ||
					(IsFocused() || this.IsPopupVisible()))
				{
					panelStyle.Image(theme.GetComboBoxDropDownEditorHot());
					textStyle.Image(theme.GetComboBoxTextAreaHot());
					textStyle.FillBrush(textArea.TopStyle().FillBrush());
				}
				else
				{
					panelStyle.Image(theme.GetComboBoxDropDown());
					textStyle.Image(theme.GetComboBoxTextArea());
					textStyle.FillBrush(textArea.FillBrush());
				}
				this.RequestRedraw();
			}
		}
		/// <summary>
		/// Only when the Enabled bit of state differs from IsEnabled() is the enabled state pushed
		/// to the text box control.
		/// </summary>
		protected override void OnStateChanged(Element2.ElementState state)
		{
			if (textBox != null && (this.IsEnabled() ^
				((state & Element2.ElementState.Enabled) == Element2.ElementState.Enabled)))
			{
				this.SetControlEnabled(textBox.GetTextBox(), this.IsEnabled());
			}
		}
		/// <summary>
		/// Does nothing unless there is an unapplied change or a commit is pending. A cancel
		/// reactivates the element and keeps the working value.
		/// </summary>
		public override void OnValidating(CancelEventArgs e)
		{
			this.DeactivateSegment(true);
			if (dateState.isModified || this.IsCommitPending())
			{
				this.SetActive(false);
				base.OnValidating(e);
				if (e.Cancel)
				{
					this.SetActive(true);
					return;
				}
				if (dateState.isModified)
					this.ApplyValue();
			}
		}
		/// <summary>
		/// Alt+Down reaches the text box's key handler, which opens the calendar, also as a dialog
		/// key: under Mono the form takes an arrow key with Alt before the text box sees it.
		/// </summary>
		public override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == (Keys.Alt | Keys.Down))
			{
				KeyEventArgs e = new KeyEventArgs(keyData);
				this.OnTextBoxKeyDown(this.GetTextBox(), e);
				return e.Handled;
			}
			return base.ProcessDialogKey(keyData);
		}
		/// <summary>
		/// Arrow, Home, End and Delete belong to the segment editor whenever the control is
		/// writable. Return and Escape are claimed only while focused with an unapplied change;
		/// otherwise they are left to base handling.
		/// </summary>
		public override bool IsInputKey(Keys keyData)
		{
			if (!this.IsReadOnly())
			{
				switch (keyData)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
					case Keys.Delete:
					case Keys.Home:
					case Keys.End:
						return true;
				}
			}
			if (this.IsFocused() && dateState.isModified)
			{
				if (keyData == Keys.Return || keyData == Keys.Escape)
					return true;
			}
			return base.IsInputKey(keyData);
		}
		/// <summary>
		/// Commits the active edit before the calendar rebuilds its days from the state.
		/// </summary>
		internal override void OnShowing()
		{
			this.DeactivateSegment(true);
			this.GetCalendarContent().GetCalendar().RebuildDays(true);
			base.OnShowing();
		}
		internal override void HideToolTipsBeforeShow()
		{
			base.HideToolTipsBeforeShow();
			this.GetCalendarContent().GetCalendar().RequestRedraw();
			this.UpdateLayout();
		}
		internal override void OnAfterHide()
		{
			base.OnAfterHide();
			this.textBox.SelectAllText();
			this.UpdateLayout();
		}
		/// <summary>
		/// Focus events are not raised while the popup is suspended, and focus is always passed on
		/// to the inner text box.
		/// </summary>
		public override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.GetPopup() == null ||
				!this.GetPopup().GetSuspended())
				this.GetComponent().RaiseGotFocus();
			this.textBox.GetTextBox().Focus();
		}
		public override void OnLeave(System.EventArgs e)
		{
			if (this.GetPopup() == null ||
				!this.GetPopup().GetSuspended())
				this.GetComponent().RaiseLostFocus();
		}
		/// <summary>
		/// Each wheel notch away from the user steps the active segment up, and each notch toward
		/// the user steps it down.
		/// </summary>
		internal override bool ProcessMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Delta < 0)
				return this.DecrementSegment();
			if (e.Delta > 0)
				return this.IncrementSegment();
			return false;
		}
		internal override void OnInputPanelChanged()
		{
			base.OnInputPanelChanged();
			this.BuildSegments();
		}
		CalendarDropDownContent GetCalendarContent()
		{
			return (CalendarDropDownContent)this.GetContent();
		}
		InputDatePicker GetDatePicker()
		{
			return (InputDatePicker)this.GetComponent();
		}
		#endregion
		#region Event handling

		void OnTextBoxClick(object sender, System.EventArgs e)
		{
			this.GetComponent().RaiseClick(true);
		}
		void OnTextBoxDoubleClick(object sender, System.EventArgs e)
		{
			this.GetComponent().RaiseDoubleClick(true);
		}
		/// <summary>
		/// In Standard mode, the text changed in the text box itself, so the whole text is re-read.
		/// Empty text means no date. A parsable date is applied at once when the control is not
		/// focused, or kept as a modified working value when it is. Unparsable text is re-rendered
		/// from the state. NoCurrentDateDefault makes a time-only string give 1 January 0001 rather
		/// than today. Stretched renders also sync the calendar and raise ValueChanged; Fitted
		/// renders raise nothing more.
		/// </summary>
		void OnTextBoxTextChanged(object sender, System.EventArgs e)
		{
			this.GetComponent().RaiseTextChanged();
			if (updateMode == ScaleMode.Standard)
			{
				string text = this.GetTextBox().Text;
				if (text.Length == 0)
				{
					if (!this.IsFocused())
						this.CommitDate(true);
					else
					{
						this.DeactivateSegment(false);
						dateState.isEmpty = true;
						dateState.isModified = true;
						this.GetDatePicker().RaiseValueChanged();
					}
				}
				else
				{
					DateTime parsed;
					if (DateTime.TryParse(text, GetDateFormatInfo(),
						DateTimeStyles.NoCurrentDateDefault, out parsed))
					{
						if (!this.IsFocused())
							this.SetDate(parsed);
						else
						{
							this.DeactivateSegment(false);
							dateState.SetDateAndEmptyFlag(parsed, false);
							dateState.isModified = true;
							this.GetDatePicker().RaiseValueChanged();
							this.GetTextBox().SelectAll();
						}
					}
					else
					{
						this.UpdateText(ScaleMode.Fitted);
					}
				}
			}
			else if (updateMode == ScaleMode.Stretched)
			{
				this.SyncCalendar();
				this.GetDatePicker().RaiseValueChanged();
			}
		}
		void OnTextBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.GetComponent().RaiseKeyDown(e);
			// A KeyDown handler on the component can set Handled to stop all of the built-in
			// handling below.
			if (!e.Handled)
			{
				Keys keyData = e.KeyData;
				switch (keyData)
				{
					case Keys.Return:
						this.DeactivateSegment(true);
						if (dateState.isModified)
							this.ValidateAndCommit(true);
						e.Handled = true;
						break;
					case Keys.Escape:
						this.DeactivateSegment(false);
						if (dateState.isModified)
						{
							this.RevertValue();
							if (this.IsCommitPending())
								this.ValidateAndCommit(false);
						}
						e.Handled = true;
						break;
					case Keys.Up:
						this.IncrementSegment();
						e.Handled = true;
						break;
					case Keys.Down:
						this.DecrementSegment();
						e.Handled = true;
						break;
					case Keys.Left:
						if (!this.IsReadOnly())
						{
							this.ActivatePreviousSegment(true);
							this.UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!this.IsReadOnly())
						{
							this.ActivateNextSegment(true);
							this.UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;
					case Keys.Home:
						if (!this.IsReadOnly())
						{
							this.DeactivateSegment(true);
							this.InitializeEmptyDate();
							this.ActivateFirstSegment();
							this.UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;
					case Keys.End:
						if (!this.IsReadOnly())
						{
							this.DeactivateSegment(true);
							this.InitializeEmptyDate();
							this.ActivateLastSegment();
							this.UpdateText(ScaleMode.Stretched);
							e.Handled = true;
						}
						break;
					// Delete clears the date only when the whole text is selected. Any other
					// Delete is swallowed, so the text box never deletes part of the text.
					case Keys.Delete:
						if (!this.IsReadOnly())
						{
							if ((this.GetTextBox().SelectionStart) == 0)
							{
								int textLength = this.GetTextBox().Text.Length;
								if (textLength > 0 && this.GetTextBox().SelectionLength == textLength)
								{
									this.DeactivateSegment(false);
									dateState.isEmpty = true;
									dateState.isModified = true;
									this.UpdateText(ScaleMode.Stretched);
								}
							}
						}
						e.Handled = true;
						break;
					case Keys.A | Keys.Control:
						this.DeactivateSegment(true);
						this.GetTextBox().SelectAll();
						e.Handled = true;
						break;
					// F4 and Alt+Down open the calendar by clicking the drop-down panel.
					case Keys.F4:
					case Keys.Down | Keys.Alt:
						this.GetPanel().PerformClick();
						e.Handled = true;
						break;
				}
			}
		}
		void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			this.GetComponent().RaiseKeyPress(e);
			if (!e.Handled)
			{
				int keyChar = e.KeyChar;
				// Ctrl+A (1), Enter and Escape were handled in KeyDown, so their characters are
				// swallowed here. Ctrl+C (3) reaches the text box so that copying still works.
				if (keyChar == 1 || keyChar == '\r' || keyChar == 27)
				{
					e.Handled = true;
					return;
				}
				else if (keyChar == 3)
				// Control + C
				{
					return;
				}
				if (!this.IsReadOnly())
				{
					// While empty, control characters such as backspace are ignored and do not
					// fill in today's date; any other character first fills it in.
					if (!dateState.isEmpty || !Char.IsControl(e.KeyChar))
					{
						this.InitializeEmptyDate();
						if (activeSegment == null)
							this.ActivateFirstSegment();
						if (activeSegment != null)
						{
							ButtonKind result = activeSegment.ProcessKey(e);
							if (result == ButtonKind.Secondary)
							{
								dateState.isModified = true;
								e.Handled = true;
							}
							else if (result == ButtonKind.Tertiary)
							{
								dateState.isModified = true;
								this.ActivateNextSegment(false);
								e.Handled = true;
							}
							else
							{
								// An unconsumed control character reaches the text box, except
								// backspace, which is swallowed.
								if (Char.IsControl(e.KeyChar))
								{
									if (keyChar == 8)
										e.Handled = true;
									return;
								}
								// An unconsumed character that matches the start of the next
								// segment moves past it. So typing the separator after one digit,
								// as in "5/", ends the day early. The one in front of a segment
								// the typing has just moved to, with no digit yet, was passed
								// already and is dropped, so "3/5" gives March 5.
								if (!activeSegment.IsPending() && activeIndex > 0 &&
									segments[activeIndex - 1].MatchesChar(e.KeyChar))
									e.Handled = true;
								else if (activeIndex + 1 < segments.Count &&
									segments[activeIndex + 1].MatchesChar(e.KeyChar))
								{
									this.ActivateNextSegment(false);
									e.Handled = true;
								}
							}
						}
						// Rendering happens before the text box applies an unhandled character.
						// That character then replaces the selected segment text and raises
						// TextChanged in Standard mode, which re-parses or re-renders the whole
						// text.
						this.UpdateText(ScaleMode.Stretched);
					}
				}
			}
		}
		void OnTextBoxKeyUp(object sender, KeyEventArgs e)
		{
			this.GetComponent().RaiseKeyUp(e);
		}
		/// <summary>
		/// Selects all text unless focus came from a mouse press inside the box; then the selection
		/// waits for mouse up, so the click's own caret placement does not undo it.
		/// </summary>
		void OnTextBoxGotFocus(object sender, System.EventArgs e)
		{
			if (this.IsDisposing() || (this.GetPopup() != null &&
				this.GetPopup().GetSuspended()))
				return;
			if (!this.IsSuppressed() && this.IsDesignMode())
				return;
			if (!this.IsFocused())
			{
				this.SetFocused(true);
				this.UpdateLayout();
			}
			if (this.IsSelectAllSuppressed() || this.IsPopupVisible())
			{
				this.SetSelectAllOnMouseUp(false);
				return;
			}
			if (!InputUtil.IsMouseDownInControl(this.GetTextBox()))
			{
				this.GetTextBox().SelectAll();
				return;
			}
			this.SetSelectAllOnMouseUp(true);
		}
		/// <summary>
		/// While the popup is showing, the active edit is kept open; otherwise it is committed when
		/// the text box loses focus.
		/// </summary>
		void OnTextBoxLostFocus(object sender, System.EventArgs e)
		{
			if (this.IsSuppressed() || (this.GetPopup() != null &&
				this.GetPopup().GetSuspended()))
				return;
			if (!this.IsShowing())
				this.DeactivateSegment(true);
			this.GetTextBox().Select(0, 0);
			if (this.IsFocused())
			{
				this.SetFocused(false);
				this.UpdateLayout();
			}
		}
		/// <summary>
		/// A double-click commits the active edit, fills in an empty date, and selects all. A
		/// single click activates the segment under the caret, unless a select-all on mouse up is
		/// waiting.
		/// </summary>
		void OnTextBoxMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ForwardMouseDown(e, this.GetTextBox());
			this.SetDoubleClickSelection(false);
			if (e.Button == MouseButtons.Left)
			{
				this.SetMouseDown(true);
				if (!this.IsSelectAllOnMouseUp())
				{
					if (e.Clicks > 1)
					{
						this.DeactivateSegment(true);
						if (this.InitializeEmptyDate())
							this.UpdateText(ScaleMode.Stretched);
						this.GetTextBox().SelectAll();
						this.SetDoubleClickSelection(true);
						return;
					}
					if (!dateState.isEmpty)
						this.ActivateSegmentAt(this.GetTextBox().SelectionStart);
				}
			}
		}
		void OnTextBoxMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ForwardMouseMove(e, this.GetTextBox());
		}
		/// <summary>
		/// On release, either the deferred select-all is applied, or the text is re-rendered so the
		/// selection snaps back to the active segment's range after a drag.
		/// </summary>
		void OnTextBoxMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ForwardMouseUp(e, this.GetTextBox());
			if (this.IsMouseDown() && e.Button == MouseButtons.Left)
			{
				this.SetMouseDown(false);
				if (this.IsSelectAllOnMouseUp() || this.IsDoubleClickSelection())
				{
					this.GetTextBox().SelectAll();
					this.SetDoubleClickSelection(false);
				}
				else
				{
					if (!dateState.isEmpty)
						this.UpdateText(ScaleMode.Fitted);
				}
			}
			this.SetSelectAllOnMouseUp(false);
		}
		#endregion
	}
}
