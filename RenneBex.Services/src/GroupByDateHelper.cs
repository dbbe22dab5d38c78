/*
 * Turns task dates into grouping labels for day, week, month, quarter and year, so tasks can be
 * bucketed by any of those intervals. SetIntervals reads the calling thread's first day of the
 * week once and passes it to the two-argument SetIntervalsForDateColumn for each task. The
 * one-argument overload reads the culture itself for a single task. Each label comes from the
 * small format helpers: GetDayFormat, GetMonthFormat through GetMonth, GetQuarterFormat through
 * GetQuarter, and the two-argument GetFirstDayOfWeek. The class holds no state, so its methods can
 * be called in any order.
 */
using Infragistics.Controls.Schedules;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using RenneBex.Infrastructure;
using Prism.Logging;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;

namespace RenneBex.Services
{
    /// <summary>
    /// Specifies a helper class for grouping tasks based on dates.
    /// </summary>
    public static class GroupByDateHelper
    {
        /// <summary>
        /// Gets the first day of the week for a given date.
        /// </summary>
        /// <param name="dayInWeek">One of the days in the week.</param>
        /// <returns>The date that reflects the first day of the week.</returns>
        public static string GetFirstDayOfWeek(DateTime dayInWeek)
        {
            // The culture is hard-coded to en-US so the week format is the same for all users.
            CultureInfo currentCulture = new CultureInfo("en-US");
            // The en-US culture defines Sunday as the first day, so this always resolves to Sunday
            // regardless of the user's own culture.
            DayOfWeek firstDay = currentCulture.DateTimeFormat.FirstDayOfWeek;
            // Starting from .Date drops the time of day, and the loop below steps back at most six
            // days: a Wednesday moves back three days to the Sunday before it, while a Sunday
            // returns unchanged.
            DateTime firstDayInWeek = dayInWeek.Date;
            while (firstDayInWeek.DayOfWeek != firstDay)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            // Only the choice of first day is fixed here; the "MMM" month abbreviation in this
            // string still follows the current thread culture, because no format provider is
            // passed.
            return firstDayInWeek.Date.ToString("dd-MMM-yy");
        }

        /// <summary>
        /// Gets the first day of the week for a given date.
        /// </summary>
        /// <param name="dayInWeek">One of the days in the week.</param>
        /// <param name="firstDay">The first day of the week.</param>
        /// <returns>The date that reflects the first day of the week.</returns>
        public static string GetFirstDayOfWeek(DateTime dayInWeek, DayOfWeek firstDay)
        {

            // DayOfWeek numbers Sunday as 0 through Saturday as 6, so this difference counts how
            // many days the date lies after the chosen first day and may be negative; for example,
            // Tuesday (2) with Monday (1) gives 1.
            int diff = dayInWeek.DayOfWeek - firstDay;

            // A negative difference means the first day has a higher number than the date, so
            // adding 7 wraps into the previous week: Sunday (0) with Monday (1) gives -1, then 6,
            // landing on the Monday six days earlier.
            if (diff < 0)
            {
                diff += 7;
            }
            // The result always lies 0 to 6 days before the input, and .Date strips the time so
            // the label does not depend on the hour.
            DateTime firstDayInWeek = dayInWeek.AddDays(-1 * diff).Date;
            // Produces the same "dd-MMM-yy" shape as the en-US overload, with the month
            // abbreviation taken from the current thread culture.
            return firstDayInWeek.Date.ToString("dd-MMM-yy");

        }

        /// <summary>
        /// Gets the quarter (1 to 4) for a given month (1 to 12).
        /// </summary>
        /// <param name="month">The month.</param>
        /// <returns>The quarter based on the month.</returns>
        public static string GetQuarter(int month)
        {
            // The following calculation works based on the following assumptions: 
            // 1) There are exactly 4 quarters
            // 2) Each quarter has the same number of months
            int quarter = (month + 2) / 3;
            // Integer division maps months 1–3 to 1, 4–6 to 2, 7–9 to 3 and 10–12 to 4; for
            // example, month 5 gives 7 / 3 = 2, producing "Qtr 2". The month is not range-checked,
            // so 0 yields "Qtr 0" and 13 yields "Qtr 5".
            return string.Format("Qtr {0}", quarter);
        }

        /// <summary>
        /// Gets the month name for the given month (1 to 12). Adjust this function as best suits your localization needs.
        /// </summary>
        /// <param name="month">The month.</param>
        /// <returns>The month name.</returns>
        public static string GetMonth(int month)
        {
            // These abbreviations are fixed English text, independent of the thread culture,
            // unlike the "MMM" part of the week labels.
            switch (month)
            {
                case 1:
                    return "Jan";
                case 2:
                    return "Feb";
                case 3:
                    return "Mar";
                case 4:
                    return "Apr";
                case 5:
                    return "May";
                case 6:
                    return "Jun";
                case 7:
                    return "Jul";
                case 8:
                    return "Aug";
                case 9:
                    return "Sep";
                case 10:
                    return "Oct";
                case 11:
                    return "Nov";
                case 12:
                    return "Dec";

                // A value outside 1–12 yields an empty string rather than an exception, so
                // GetMonthFormat would then produce a leading space followed by the year.
                default:
                    return string.Empty;
            }
        }

        public static string GetDayFormat(DateTime date)
        {
            // Uses the DayOfWeek enum name, which is always English, followed by the unpadded
            // month and day; for example, a Tuesday on the 5th of March gives "Tuesday 3-5".
            return string.Format("{0} {1}-{2}", date.DayOfWeek, date.Month, date.Day);
        }

        public static string GetMonthFormat(DateTime date)
        {
            // A March date gives "Mar", a space, then the year, so labels group by month within
            // each year rather than across years.
            return string.Format("{0} {1}", GroupByDateHelper.GetMonth(date.Month), date.Year);
        }

        public static string GetQuarterFormat(DateTime date)
        {
            // The literal " , " separator keeps a space before the comma: a May date yields "Qtr 2
            // , " followed by the year.
            return string.Format("{0} , {1}", GroupByDateHelper.GetQuarter(date.Month), date.Year);
        }

        public static void SetIntervalsForDateColumn(ExtendedProjectTask extendedTask)
        {
            // This single-task variant reads the first day of the week from the current thread's
            // culture on every call, so its week labels follow the user's culture rather than the
            // fixed en-US Sunday.
            CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            DayOfWeek firstDay = currentCulture.DateTimeFormat.FirstDayOfWeek;


            // Each of the nine nullable dates below is handled on its own; a null date skips its
            // block and leaves that date's five label properties holding whatever they held
            // before, because they are not cleared.
            if (extendedTask.ActualStartModified != null)
            {
                // The value keeps its time of day, but every format helper reads only the date
                // parts, so the time never changes which group a task falls into.
                DateTime date = extendedTask.ActualStartModified.Value;
                extendedTask.ActualStartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.ActualStartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.ActualStartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                // All nine week labels for this task use the one first day read at the top, so
                // they agree on where a week starts.
                extendedTask.ActualStartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.ActualStartYear = date.Year.ToString();
            }

            // ActivityStartDate fills the plain Start* properties, and ActivityFinishDate further
            // down fills Finish*, so these two property sets do not carry their source's name.
            if (extendedTask.ActivityStartDate != null)
            {
                DateTime date = extendedTask.ActivityStartDate.Value;
                extendedTask.StartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.StartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.StartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.StartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.StartYear = date.Year.ToString();
            }
           
            if (extendedTask.LateStartDate != null)
            {
                DateTime date = extendedTask.LateStartDate.Value;
                extendedTask.LateStartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.LateStartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.LateStartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.LateStartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.LateStartYear = date.Year.ToString();
            }

            if (extendedTask.EarlyStartDate != null)
            {
                DateTime date = extendedTask.EarlyStartDate.Value;
                extendedTask.EarlyStartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.EarlyStartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.EarlyStartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.EarlyStartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.EarlyStartYear = date.Year.ToString();
            }

            if (extendedTask.ActualFinishModified != null)
            {
                DateTime date = extendedTask.ActualFinishModified.Value;
                extendedTask.ActualFinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.ActualFinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.ActualFinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.ActualFinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.ActualFinishYear = date.Year.ToString();
            }

            // Same mapping as ActivityStartDate: the source name differs from the Finish* targets.
            if (extendedTask.ActivityFinishDate != null)
            {
                DateTime date = extendedTask.ActivityFinishDate.Value;
                extendedTask.FinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.FinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.FinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.FinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.FinishYear = date.Year.ToString();
            }


            if (extendedTask.LateFinishDate != null)
            {
                DateTime date = extendedTask.LateFinishDate.Value;
                extendedTask.LateFinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.LateFinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.LateFinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.LateFinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.LateFinishYear = date.Year.ToString();
            }

            if (extendedTask.EarlyFinishDate != null)
            {
                DateTime date = extendedTask.EarlyFinishDate.Value;
                extendedTask.EarlyFinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.EarlyFinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.EarlyFinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.EarlyFinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.EarlyFinishYear = date.Year.ToString();
            }

            if (extendedTask.DateAdded != null)
            {
                DateTime date = extendedTask.DateAdded.Value;
                extendedTask.DateAddedDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.DateAddedMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.DateAddedQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.DateAddedWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDay);
                extendedTask.DateAddedYear = date.Year.ToString();
            }


        }
        /// <summary>
        /// Same nine-date mapping as the overload above, but with the first day passed in, so a
        /// caller processing many tasks reads the culture only once. Both overloads write the same
        /// properties and must be changed together when a date column is added.
        /// </summary>
        public static void SetIntervalsForDateColumn(ExtendedProjectTask extendedTask, DayOfWeek firstDayOfWeek)
        {

            if (extendedTask.ActualStartModified != null)
            {
                DateTime date = extendedTask.ActualStartModified.Value;
                extendedTask.ActualStartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.ActualStartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.ActualStartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                // With firstDayOfWeek set to Monday, a Sunday date here lands on the Monday six
                // days earlier, through the wrap in GetFirstDayOfWeek.
                extendedTask.ActualStartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.ActualStartYear = date.Year.ToString();
            }

            if (extendedTask.ActivityStartDate != null)
            {
                DateTime date = extendedTask.ActivityStartDate.Value;
                extendedTask.StartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.StartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.StartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.StartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.StartYear = date.Year.ToString();
            }

            if (extendedTask.LateStartDate != null)
            {
                DateTime date = extendedTask.LateStartDate.Value;
                extendedTask.LateStartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.LateStartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.LateStartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.LateStartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.LateStartYear = date.Year.ToString();
            }

            if (extendedTask.EarlyStartDate != null)
            {
                DateTime date = extendedTask.EarlyStartDate.Value;
                extendedTask.EarlyStartDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.EarlyStartMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.EarlyStartQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.EarlyStartWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.EarlyStartYear = date.Year.ToString();
            }

            if (extendedTask.ActualFinishModified != null)
            {
                DateTime date = extendedTask.ActualFinishModified.Value;
                extendedTask.ActualFinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.ActualFinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.ActualFinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.ActualFinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.ActualFinishYear = date.Year.ToString();
            }

            if (extendedTask.ActivityFinishDate != null)
            {
                DateTime date = extendedTask.ActivityFinishDate.Value;
                extendedTask.FinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.FinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.FinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.FinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.FinishYear = date.Year.ToString();
            }

            if (extendedTask.LateFinishDate != null)
            {
                DateTime date = extendedTask.LateFinishDate.Value;
                extendedTask.LateFinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.LateFinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.LateFinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.LateFinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.LateFinishYear = date.Year.ToString();
            }

            if (extendedTask.EarlyFinishDate != null)
            {
                DateTime date = extendedTask.EarlyFinishDate.Value;
                extendedTask.EarlyFinishDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.EarlyFinishMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.EarlyFinishQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.EarlyFinishWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.EarlyFinishYear = date.Year.ToString();
            }

            // The blocks share no state, so their order does not matter; DateAdded is grouped
            // exactly like the schedule dates.
            if (extendedTask.DateAdded != null)
            {
                DateTime date = extendedTask.DateAdded.Value;
                extendedTask.DateAddedDay = GroupByDateHelper.GetDayFormat(date);
                extendedTask.DateAddedMonth = GroupByDateHelper.GetMonthFormat(date);
                extendedTask.DateAddedQuarter = GroupByDateHelper.GetQuarterFormat(date);
                extendedTask.DateAddedWeek = GroupByDateHelper.GetFirstDayOfWeek(date, firstDayOfWeek);
                extendedTask.DateAddedYear = date.Year.ToString();
            }

        }

        public static void SetIntervals(ObservableCollection<ExtendedProjectTask> tasks)
        {
            // The culture comes from the calling thread, so running this on a thread with a
            // different culture changes where each week starts for every task in the batch.
            CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            DayOfWeek firstDayOfWeek = currentCulture.DateTimeFormat.FirstDayOfWeek;

            // ForEach here is the Enterprise Library enumerable extension; it visits the tasks in
            // order and updates each one in place, so the collection is neither replaced nor
            // reordered.
            tasks.ForEach(extendedTask =>
            {
                SetIntervalsForDateColumn(extendedTask, firstDayOfWeek);
            });
        }


    }
}
