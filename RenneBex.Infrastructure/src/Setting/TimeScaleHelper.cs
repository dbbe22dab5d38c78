/*
 * Turns a two-band timescale definition into the Gantt view's timeline intervals, then supplies
 * header text for each column by matching the interval's HeaderTextFormat against fixed format
 * strings. SetTimeScaleForWinGantt maps each band through SetDateInterval. The Set*HeaderText
 * methods are called per column while headers initialize; each reads the column's date range and,
 * for relative numbering, the project's start date and the end of its first task. Relative labels
 * count from 1 on or after the reference point and go negative before it, so none reads 0. Week
 * numbering keeps a mode in a static field that the first header of a pass decides.
 */
using System;
using System.Linq;
using Infragistics.Controls.Schedules;
using Infragistics.Win.UltraWinGanttView;
using Infragistics.Win.UltraWinSchedule;
using Project = Infragistics.Win.UltraWinSchedule.Project;
using DateInterval = Infragistics.Win.UltraWinSchedule.DateInterval;

namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    /// Static, but not stateless: weekNumberingMode keeps its value between calls, so every view
    /// and project in the process shares it.
    /// </summary>
    public static class TimeScaleHelper
    {
        /// <summary>
        /// Numbering mode shared by every week header. 0 and 1 measure from opposite edges of the
        /// column, as SetWeekHeaderText and GetFinishWeekCount show. It changes only on a call made
        /// with Isweek true, so later columns, and later passes that do not reset Isweek, reuse the
        /// last value.
        /// </summary>
        private static int weekNumberingMode = 0;

        /// <summary>
        /// Expects at least two bands. Index 1 becomes the primary interval and index 0 an
        /// additional one, the reverse of their order in the collection.
        /// </summary>
        public static void SetTimeScaleForWinGantt(UltraGanttView view, Timescale ts)
        {

            TimescaleUnit primaryTimeScaleUnit = ts.Bands[1].Unit;
            TimescaleUnit seconadryTimeScaleUnit = ts.Bands[0].Unit;

            string PrimaryDisplayFormat = ts.Bands[1].DisplayFormat;
            string SecondaryDisplayFormat = ts.Bands[0].DisplayFormat;

            {
                // The band's DisplayFormat becomes the HeaderTextFormat that the header methods
                // compare against, so only the exact strings they test produce custom text.
                var primaryTimeScale= SetDateInterval(primaryTimeScaleUnit);
                primaryTimeScale.HeaderTextFormat = PrimaryDisplayFormat;
                view.TimelineSettings.PrimaryInterval = primaryTimeScale;
                // Only the primary unit decides the column width: 38 for years, 26 for every other
                // unit, whatever the secondary band holds.
                if (primaryTimeScaleUnit == TimescaleUnit.Years)
                {
                    view.TimelineSettings.ColumnWidth = 38;
                }
                else
                {
                    view.TimelineSettings.ColumnWidth = 26;
                }
            }

            {
                var secondaryTimeScale = SetDateInterval(seconadryTimeScaleUnit);
                secondaryTimeScale.HeaderTextFormat = SecondaryDisplayFormat;
                // Add appends and nothing here clears the collection first, so the secondary
                // interval sits beside whatever AdditionalIntervals already held.
                view.TimelineSettings.AdditionalIntervals.Add(secondaryTimeScale);
            }

        }

        /// <summary>
        /// Returns a new DateInterval on each call, so callers can set HeaderTextFormat on it
        /// without touching other intervals. A unit outside the switch returns an interval whose
        /// IntervalUnits was never assigned here.
        /// </summary>
        public static DateInterval SetDateInterval(TimescaleUnit timescaleUnitPrimary)
        {
            DateInterval PrimaryTimeScaleValue = new DateInterval();
            // A count of 1 applies to every unit except HalfYears and Quarters, which overwrite it
            // below.
            PrimaryTimeScaleValue.Interval = 1;
            switch (timescaleUnitPrimary)
            {
                case TimescaleUnit.Years:
                    PrimaryTimeScaleValue.IntervalUnits = DateIntervalUnits.Year;
                    break;
                // A HalfYears unit maps to a 6-month interval and a Quarters unit to a 3-month
                // interval.
                case TimescaleUnit.HalfYears:
                    PrimaryTimeScaleValue.Interval = 6;
                    PrimaryTimeScaleValue.IntervalUnits = DateIntervalUnits.Month;
                    break;
                case TimescaleUnit.Quarters:
                    PrimaryTimeScaleValue.Interval = 3;
                    PrimaryTimeScaleValue.IntervalUnits = DateIntervalUnits.Month;
                    break;
                case TimescaleUnit.Months:
                    PrimaryTimeScaleValue.IntervalUnits = DateIntervalUnits.Month;
                    break;
                case TimescaleUnit.Weeks:
                    PrimaryTimeScaleValue.IntervalUnits = DateIntervalUnits.Week;
                    break;
                case TimescaleUnit.Days:
                    PrimaryTimeScaleValue.IntervalUnits = DateIntervalUnits.Day;
                    break;
            }

            return PrimaryTimeScaleValue;
        }

        /// <summary>
        /// Formats containing {start:y} count years forward from the project start to the column's
        /// end year. Formats containing {finish:y} count from the column's start year up to the
        /// first task's end year, so their numbers fall as columns move right. Any format other
        /// than the four exact strings leaves e.Text unchanged.
        /// </summary>
        public static void SetYearHeaderText(ColumnHeaderInitializingEventArgs e, DateInterval interval, Project project)
        {
            //Set Year Text Format
            DateTime startDateValue = project.StartDate;
            // With no task yet, the project start stands in for the first task's end.
            DateTime endDateOfFirstTask = project.Tasks.FirstOrDefault()?.EndDateTime ?? startDateValue;
            DateTime finishDate = e.DateTimeRange.EndDateTime;
            DateTime StartDate = e.DateTimeRange.StartDateTime;
            if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Year", "{start:y}")))
            {
                // A column ending in the project's start year gives 0 + 1, "Year 1"; two years
                // later gives "Year 3". One year earlier, the difference -1 is used as is, "Year
                // -1", so zero is skipped.
                if (finishDate.Year >= startDateValue.Year)
                {
                    //Set year
                    e.Text = string.Format("Year {0}", (finishDate.Year - startDateValue.Year) + 1);
                }
                else
                {
                    e.Text = string.Format("Year {0}", finishDate.Year - startDateValue.Year);
                }
            }
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Y", "{start:y1}")))
            {
                if (finishDate.Year >= startDateValue.Year)
                {
                    //Set year
                    e.Text = string.Format("Y {0}", (finishDate.Year - startDateValue.Year) + 1);
                }
                else
                {
                    e.Text = string.Format("Y {0}", finishDate.Year - startDateValue.Year);
                }
            }
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Year", "{finish:y}")))
            {
                // If the first task ends three years after the column's start year, the label is
                // "Year 4". A column starting in the year after the task ends gives -1, shown as
                // "Year -1".
                if (endDateOfFirstTask.Year >= StartDate.Year)
                {
                    //Set year
                    e.Text = string.Format("Year {0}", (endDateOfFirstTask.Year - StartDate.Year) + 1);
                }
                else
                {
                    e.Text = string.Format("Year {0}", endDateOfFirstTask.Year - StartDate.Year);
                }
            }
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Y", "{finish:y1}")))
            {
                if (endDateOfFirstTask.Year >= StartDate.Year)
                {
                    //Set year
                    e.Text = string.Format("Y {0}", (endDateOfFirstTask.Year - StartDate.Year) + 1);
                }
                else
                {
                    e.Text = string.Format("Y {0}", endDateOfFirstTask.Year - StartDate.Year);
                }
            }
        }

        /// <summary>
        /// The label depends only on the column's end date, not on the project. The yy forms append
        /// an apostrophe and the end year's last two digits directly after the half text.
        /// Unrecognized formats leave e.Text unchanged.
        /// </summary>
        public static void SetHalfYearHeaderText(ColumnHeaderInitializingEventArgs e, DateInterval interval)
        {
            //Set Half Text Format
            string half = string.Empty;
            DateTime Enddate = e.DateTimeRange.EndDateTime;
            // Integer division by 6 turns end months 6 to 11 into 1, month 12 into 2, and months 1
            // to 5 into 0. The word forms map only 1 and 2, so a 0 leaves half empty and the text
            // reads " Half". The numeric forms below print the quotient directly.
            switch (Enddate.Month / 6)
            {
                case 1:
                    half = "1st";
                    break;
                case 2:
                    half = "2nd";
                    break;
            }
            //if primary and timescale format=1st Half
            if (interval.HeaderTextFormat.Equals("{HY} 'Half'"))
            {
                //Set Half
                e.Text = String.Format("{0} Half", half);
            }
            else if (interval.HeaderTextFormat.Equals("{HY} 'Half' \\'yy"))
            {
                //Set Half
                e.Text = String.Format("{0} Half'{1}", half, Enddate.ToString("yy"));
            }

            //If Primary interval format =Half 1
            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}' {1}", "Half", "{hy}")))
            {
                //Set Half
                e.Text = String.Format("Half {0}", (Enddate.Month / 6));
            }

            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}' {1}", "Half", "{hy}\\'yy")))
            {
                //Set Half
                e.Text = String.Format(@"Half {0}'{1}", (Enddate.Month) / 6, Enddate.ToString("yy"));
            }

            //If Primary interval format =H1
            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}'{1}", "H", "{hy}")))
            {
                //Set Half
                e.Text = String.Format("H{0}", (Enddate.Month / 6));
            }

            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}'{1}", "H", "{hy}\\'yy")))
            {
                //Set Half
                e.Text = String.Format(@"H{0}'{1}", (Enddate.Month) / 6, Enddate.ToString("yy"));
            }
        }

        /// <summary>
        /// Uses only the column's end month divided by 3: months 3 to 5 give 1, 6 to 8 give 2, 9 to
        /// 11 give 3, 12 gives 4, and 1 to 2 give 0. A 0 becomes an empty string in the word form
        /// and prints as "Q0" in the numeric forms. The Qtr output has no space after Qtr, although
        /// its format string has one.
        /// </summary>
        public static void SetQuarterHeaderText(ColumnHeaderInitializingEventArgs e, DateInterval interval)
        {
            //Set Quarter Text Format
            DateTime Enddate = e.DateTimeRange.EndDateTime;
            if (interval.HeaderTextFormat.Equals(String.Format("{0} '{1}'", "{Q}", "Quarter")))
            {
                //Set Quarter
                string quarter = string.Empty;
                switch (Enddate.Month / 3)
                {
                    case 1:
                        quarter = "1st";
                        break;
                    case 2:
                        quarter = "2nd";
                        break;
                    case 3:
                        quarter = "3rd";
                        break;
                    case 4:
                        quarter = "4th";
                        break;
                }
                e.Text = String.Format("{0} Quarter", quarter);
            }
            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}' {1}", "Qtr", "{q}\\'yy")))
            {
                //Set Quarter
                e.Text = String.Format(@"Qtr{0}'{1}", (Enddate.Month) / 3, Enddate.ToString("yy"));
            }
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Q", "{q}")))
            {
                //Set Quarter
                e.Text = String.Format("Q{0}", (Enddate.Month / 3));
            }
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Q", "{q}\\'yy")))
            {
                //Set Quarter
                e.Text = String.Format(@"Q{0}'{1}", (Enddate.Month) / 3, Enddate.ToString("yy"));
            }
        }

        //Function to get difference between to dates in months
        public static int MonthDifference(DateTime date1, DateTime date2)
        {
            // Counts whole calendar months from date2 to date1 and ignores the days. March of the
            // next year against November gives 3 - 11 + 12 = 4. The result is negative when date1
            // falls in an earlier month.
            return date1.Month - date2.Month + 12 * (date1.Year - date2.Year);
        }

        /// <summary>
        /// Start formats count months from the project start to the column's end month. Finish
        /// formats count from the column's start month to the first task's end month. The compared
        /// strings end in a space, so a stored format must carry that trailing space to match. The
        /// second if chain is separate from the first, but their strings differ, so at most one
        /// branch sets the text. Example: a column ending two months after the project start gives
        /// 2, shown as "Month 3".
        /// </summary>
        public static void SetMonthHeaderText(ColumnHeaderInitializingEventArgs e, DateInterval interval, Project project)
        {
            DateTime startDateValue = project.StartDate;
            DateTime endDateOfFirstTask = project.Tasks.FirstOrDefault()?.EndDateTime ?? startDateValue;
            DateTime finishDate = e.DateTimeRange.EndDateTime;
            DateTime StartDate = e.DateTimeRange.StartDateTime;
            System.Globalization.DateTimeFormatInfo dfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            System.Globalization.Calendar cal = dfi.Calendar;
            //Set Month Text Format
            //if Timescale text format= M
            if (interval.HeaderTextFormat.Equals(@"{m:1}"))
            {
                //Set Month
                e.Text = String.Format("{0}", getMonthInitial(finishDate.Month));
            }
                //if Timescale text format=Month 1 
            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}' {1} ", "Month", "{start:M}")))
            {
                //Set Month
                int month = MonthDifference(finishDate, startDateValue);

                //Set month
                e.Text = String.Format("Month {0}", (month >= 0) ? month + 1 : month);
            }
            //if Timescale text format=M 1
            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}'{1} ", "M", "{start:M1}")))
            {
                //Set Month
                int month = MonthDifference(finishDate, startDateValue);

                //Set month
                e.Text = String.Format("M {0}", (month >= 0) ? month + 1 : month);
            }

            //Set Month Text Format
            //if end date format=Month 1 
            if (interval.HeaderTextFormat.Equals(String.Format("'{0}' {1} ", "Month", "{finish:M}")))
            {


                //Set Month
                int month = MonthDifference(endDateOfFirstTask, StartDate);



                //Set month
                e.Text = String.Format("Month {0}", (month >= 0) ? month + 1 : month);
            }
            //if end date format= M 1
            else if (interval.HeaderTextFormat.Equals(String.Format("'{0}'{1} ", "M", "{finish:M1}")))
            {


                //Set Month
                int month = MonthDifference(endDateOfFirstTask, StartDate);



                //Set month
                e.Text = String.Format("M {0}", (month >= 0) ? month + 1 : month);
            }
        }

        /// <summary>
        /// Maps 1 to 12 to the English month initial, with repeats such as J for months 1, 6 and 7.
        /// Any other number returns an empty string rather than throwing.
        /// </summary>
        public static string getMonthInitial(int month)
        {
            String monthInitial = String.Empty;
            switch (month)
            {
                case 1:
                case 6:
                case 7:
                    monthInitial = "J";
                    break;

                case 2:
                    monthInitial = "F";
                    break;

                case 3:
                case 5:
                    monthInitial = "M";
                    break;

                case 4:
                case 8:
                    monthInitial = "A";
                    break;

                case 9:
                    monthInitial = "S";
                    break;

                case 10:
                    monthInitial = "O";
                    break;

                case 11:
                    monthInitial = "N";
                    break;

                case 12:
                    monthInitial = "D";
                    break;
            }
            return monthInitial;
        }


        /// <summary>
        /// Isweek must be true on the first header of a rendering pass. The start-based formats use
        /// it to choose the numbering mode from that first column and then clear it through ref, so
        /// later columns keep the same mode through weekNumberingMode.
        /// </summary>
        public static void SetWeekHeaderText(ColumnHeaderInitializingEventArgs e, DateInterval interval, Project project, ref bool Isweek)
        {
            DateTime startDateValue = project.StartDate;
            DateTime endDateOfFirstTask = project.Tasks.FirstOrDefault()?.EndDateTime ?? startDateValue;
            DateTime finishDate = e.DateTimeRange.EndDateTime;
            DateTime StartDate = e.DateTimeRange.StartDateTime;
            System.Globalization.DateTimeFormatInfo dfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            // The {w} and ddd {w} forms use the current culture's week rule and first day of week.
            // The ddd form takes the first three letters of the DayOfWeek enum name, so it stays
            // English and puts no space before the number.
            System.Globalization.Calendar cal = dfi.Calendar;
            //Set Week Text Format
            //if Timescale text format= W
            if (interval.HeaderTextFormat.Equals(@"{w}"))
            {
                //Set week
                e.Text = String.Format("{0}", cal.GetWeekOfYear(finishDate, dfi.CalendarWeekRule, dfi.FirstDayOfWeek));
            }
            //if Timescale text format=Mon 1 
            else if (interval.HeaderTextFormat.Equals("ddd {w}"))
            {
                //Set week
                e.Text = String.Format("{0}{1}", dfi.FirstDayOfWeek.ToString().Substring(0, 3), cal.GetWeekOfYear(finishDate, dfi.CalendarWeekRule, dfi.FirstDayOfWeek));
            }

            //if Timescale text format=Week 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1} ", "Week", "{start:w}")))
            {
                if (Isweek)
                {
                    // Convert.ToInt32 rounds days divided by 7 to the nearest whole number, and
                    // halves go to the even number. So 10 days gives 1.43, rounded to 1, and 3.5
                    // weeks rounds to 4. Only a first column that starts level with the project
                    // start, or that rounds to two weeks before it, selects mode 0; any other
                    // offset selects mode 1.
                    int weekOfStartTaskDate = Convert.ToInt32((StartDate.Date - startDateValue.Date).TotalDays / 7);
                    if (weekOfStartTaskDate == 0 || weekOfStartTaskDate == -2)
                    {
                        weekNumberingMode = 0;
                        Isweek = false;
                    }
                    else
                    {
                        weekNumberingMode = 1;
                        Isweek = false;
                    }
                }

                // Mode 0 numbers each column by its end date and mode 1 by its start date. A date
                // 10 days after the project start rounds to 1 and reads "Week 2". A date 8 days
                // before it gives -1.14, rounded to -1, and reads "Week -1".
                if (weekNumberingMode == 0)
                {
                    int weekOfEndDate = Convert.ToInt32((finishDate.Date - startDateValue.Date).TotalDays / 7);
                    e.Text = String.Format("Week {0}", (weekOfEndDate >= 0) ? weekOfEndDate + 1 : weekOfEndDate);
                }
                else
                {
                    int weekOfEndDate = Convert.ToInt32((StartDate.Date - startDateValue.Date).TotalDays / 7);
                    e.Text = String.Format("Week {0}", (weekOfEndDate >= 0) ? weekOfEndDate + 1 : weekOfEndDate);
                }
            }
            //if Timescale text format= W 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "W", "{start:w1}")))
            {

                // Repeats the Week-format decision for the W form. Both write the same shared
                // field, so changing format in the middle of a pass keeps the earlier mode.
                if (Isweek)
                {
                    int weekOfStartTaskDate = Convert.ToInt32((StartDate.Date - startDateValue.Date).TotalDays / 7);
                    if (weekOfStartTaskDate == 0 || weekOfStartTaskDate == -2)
                    {
                        weekNumberingMode = 0;
                        Isweek = false;
                    }
                    else
                    {
                        weekNumberingMode = 1;
                        Isweek = false;
                    }
                }
                if (weekNumberingMode == 0)
                {
                    int weekOfEndDate = Convert.ToInt32((finishDate.Date - startDateValue.Date).TotalDays / 7);
                    e.Text = String.Format("W {0}", (weekOfEndDate >= 0) ? weekOfEndDate + 1 : weekOfEndDate);
                }
                else
                {
                    int weekOfEndDate = Convert.ToInt32((StartDate.Date - startDateValue.Date).TotalDays / 7);
                    e.Text = String.Format("W {0}", (weekOfEndDate >= 0) ? weekOfEndDate + 1 : weekOfEndDate);
                }
            }

            //Set Week Text Format
            //if Timescale text format= Week 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Week", "{finish:w}")))
            {
                // Passes project start, first task end, column end and column start, in the order
                // GetFinishWeekCount expects. The result counts down toward the first task's end
                // and gets the same +1 rule as the other formats.
                int weekOfEndDate = GetFinishWeekCount(ref Isweek, startDateValue, endDateOfFirstTask, finishDate, StartDate);
                //week
                e.Text = String.Format("Week {0}", (weekOfEndDate >= 0) ? weekOfEndDate + 1 : weekOfEndDate);
            }
            //Set Week Text Format
            //if Timescale text format= W 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "W", "{finish:w1}")))
            {
                // Same count as the Week finish form, written with the shorter W prefix.
                int weekOfEndDate = GetFinishWeekCount(ref Isweek, startDateValue, endDateOfFirstTask, finishDate, StartDate);
                //week
                e.Text = String.Format("W {0}", (weekOfEndDate >= 0) ? weekOfEndDate + 1 : weekOfEndDate);
            }
        }

        /// <summary>
        /// Runs the mode decision only when Isweek is set. Here start is the project start, finish
        /// is the first task's end, and endDate and startDate are the column's end and start. It
        /// compares a day-based week difference with a calendar week difference and uses weekNumberingMode 0
        /// only when the two are equal.
        /// </summary>
        private static int GetFinishWeekCount(ref bool Isweek, DateTime start, DateTime finish, DateTime endDate, DateTime startDate)
        {
            int weekOfStartDate;
            int weekOfEndDate;
            int dayDiff;
            int weeksDiff;
            int yearDiff;
            int weeksIn;
            int i;
            if (Isweek)
            {
                // Uses the invariant calendar with Monday and FirstFullWeek, not the current
                // culture used by the {w} formats. Subtracting 1 makes the later difference
                // include the start week itself.
                weekOfStartDate = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(start, System.Globalization.CalendarWeekRule.FirstFullWeek, System.DayOfWeek.Monday) - 1;
                weekOfEndDate = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(finish, System.Globalization.CalendarWeekRule.FirstFullWeek, System.DayOfWeek.Monday);
                weeksDiff = 0;
                dayDiff = 0;

                // Counts weeks, rounded as in SetWeekHeaderText, from the first column's start to
                // the first task's end.
                dayDiff = Convert.ToInt32((finish.Date - startDate.Date).TotalDays / 7);
                yearDiff = finish.Year - start.Year;
                if (yearDiff > 0)
                {
                    weeksIn = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(new DateTime(start.Year, 12, 31), System.Globalization.CalendarWeekRule.FirstFullWeek, System.DayOfWeek.Monday);
                    // Across years, the count is the weeks left in the start year plus the end's
                    // week number. Example: a start in week 50 (stored as 49), a year-end week of
                    // 52 and an end in week 3 give 52 - 49 + 3 = 6. The loop then adds the
                    // year-end week number of each year in between.
                    weeksDiff = weeksIn - weekOfStartDate + weekOfEndDate;
                    for (i = 1; i < yearDiff; i++)
                    {
                        weeksDiff += System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(new DateTime(start.Year + i, 12, 31), System.Globalization.CalendarWeekRule.FirstFullWeek, System.DayOfWeek.Monday);
                    }
                }
                else
                    weeksDiff = weekOfEndDate - weekOfStartDate;
                // Mode 0 is chosen only when the first column's rounded week distance to the task
                // end equals the calendar week count, for example both 3.
                if (dayDiff == weeksDiff)
                {
                    weekNumberingMode = 0;
                    Isweek = false;
                }
                else
                {
                    weekNumberingMode = 1;
                    Isweek = false;
                }
            }
            // Mode 0 measures from the column's start and mode 1 from its end, each to the first
            // task's end. A column edge 14 days before the task end gives 2, which the caller
            // shows as "Week 3".
            if (weekNumberingMode == 0)
            {
                weekOfEndDate = Convert.ToInt32((finish.Date - startDate.Date).TotalDays / 7);
                return weekOfEndDate;
            }
            else
            {
                weekOfEndDate = Convert.ToInt32((finish.Date - endDate.Date).TotalDays / 7);
                return weekOfEndDate;
            }
        }

        /// <summary>
        /// The name forms use DayOfWeek enum names and their leading letters, so they stay English
        /// whatever the culture. For example, "{day:2} dd" gives the first two letters and the day
        /// of month, as in "Mo 5". Unrecognized formats leave e.Text unchanged.
        /// </summary>
        public static void SetDayHeaderText(ColumnHeaderInitializingEventArgs e, DateInterval interval, Project project)
        {
            DateTime startDateValue = project.StartDate;
            DateTime endDateOfFirstTask = project.Tasks.FirstOrDefault()?.EndDateTime ?? startDateValue;
            DateTime finishDate = e.DateTimeRange.EndDateTime;
            DateTime StartDate = e.DateTimeRange.StartDateTime;
            //Set D Text Format
            //if Timescale text format= dddd or dddd d or start:d
            if (interval.HeaderTextFormat.Equals(@"{day:6}"))
            {

                //Set day
                e.Text = String.Format("{0}", (finishDate.DayOfWeek));
            }
            //if Timescale text format= ddd or ddd d or finish:d
            else if (interval.HeaderTextFormat.Equals(@"{day:3}"))
            {
                //Set day
                e.Text = String.Format("{0}", finishDate.DayOfWeek.ToString().Substring(0, 3));
            }

            //Set Day Text Format
            //if Timescale text format= ddd
            else if (interval.HeaderTextFormat.Equals(@"{day:2}"))
            {
                //Set day
                e.Text = String.Format("{0}", (finishDate.DayOfWeek.ToString().Substring(0, 2)));
            }

            //if Timescale text format=D
            else if (interval.HeaderTextFormat.Equals(@"{day:1}"))
            {
                //Set day
                e.Text = String.Format("{0}", finishDate.DayOfWeek.ToString().Substring(0, 1));
            }

            //if Timescale text format=DD MM
            else if (interval.HeaderTextFormat.Equals(@"{day:2} dd"))
            {
                //Set day
                e.Text = String.Format("{0} {1}", finishDate.DayOfWeek.ToString().Substring(0, 2), finishDate.Day);
            }

            //if Timescale text format=D 1
            else if (interval.HeaderTextFormat.Equals(@"{day:1} dd"))
            {
                //Set day
                e.Text = String.Format("{0} {1}", finishDate.DayOfWeek.ToString().Substring(0, 1), finishDate.Day);
            }

            //if Timescale text format=D1
            else if (interval.HeaderTextFormat.Equals(@"{day:1}dd"))
            {
                //Set day
                e.Text = String.Format("{0}{1}", finishDate.DayOfWeek.ToString().Substring(0, 1), finishDate.Day);
            }

            //Set D Text Format
            //if Timescale text format= Day 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Day", "{start:d}")))
            {
                //Set day

                int day = Convert.ToInt32((StartDate.Date - startDateValue.Date).TotalDays);
                // Writes "Da", then the last two digits of the column end's year, a space, and the
                // day count from the project start to the column's start. A column starting 4 days
                // after the project start shows 5.
                e.Text = String.Format("Da{0} {1}", finishDate.Year.ToString().Substring(2, 2), (day >= 0) ? day + 1 : day);
            }
            //if Timescale text format= D 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "D", "{start:d}")))
            {
                //Set day

                int day = Convert.ToInt32((StartDate.Date - startDateValue.Date).TotalDays);
                // Same count without the year digits. A column starting on the project start day
                // reads "D 1".
                e.Text = String.Format("D {0}", (day >= 0) ? day + 1 : day);
            }

            //Set Day Text Format
            //if Timescale text format= Day 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "Day", "{finish:d}")))
            {
                //Set day

                int day = Convert.ToInt32((endDateOfFirstTask.Date - finishDate.Date).TotalDays);
                // Finish forms count days from the column's end to the first task's end. A column
                // ending 2 days before it shows 3, one ending on that day shows 1, and one ending
                // a day after shows -1.
                e.Text = String.Format("Da{0} {1}", finishDate.Year.ToString().Substring(2, 2), (day >= 0) ? day + 1 : day);
            }
            //if Timescale text format= D 1
            else if (interval.HeaderTextFormat.Equals(String.Format("{0} {1}", "D", "{finish:d}")))
            {
                //Set day
                int day = Convert.ToInt32((endDateOfFirstTask.Date - finishDate.Date).TotalDays);
                // Same count as the Day finish form above, with no year digits.
                e.Text = String.Format("D {0}", (day >= 0) ? day + 1 : day);
            }
        }
    }
}
