/*
 * Extends the Infragistics ProjectTask with plain string properties that each hold one part of a
 * date: day, month, quarter, week and year. There is one set of five for each of nine dates:
 * start, actual start, late start, early start, finish, actual finish, late finish, early finish
 * and date added. The class does no conversion itself. Whatever fills a task must set each part,
 * and nothing keeps these parts in step with the base task's own dates.
 */
using Infragistics.Controls.Schedules;

namespace RenneBex.Infrastructure
{
    /// <summary>
    /// Because it derives from ProjectTask, an instance can be used wherever the base task is
    /// expected, and it carries the extra string parts alongside.
    /// </summary>
    public class ExtendedProjectTask : ProjectTask
    {
        /// <summary>
        /// All 45 added properties are auto-properties with no validation, so any string, including
        /// null, is accepted.
        /// </summary>
        public string StartDay { set; get; }
        public string StartMonth { set; get; }
        public string StartQuarter { set; get; }
        public string StartWeek { set; get; }
        public string StartYear { set; get; }

        public string ActualStartDay { set; get; }
        public string ActualStartMonth { set; get; }
        public string ActualStartQuarter { set; get; }
        public string ActualStartWeek { set; get; }
        public string ActualStartYear { set; get; }

        public string LateStartDay { set; get; }
        public string LateStartMonth { set; get; }
        public string LateStartQuarter { set; get; }
        public string LateStartWeek { set; get; }
        public string LateStartYear { set; get; }

        public string EarlyStartDay { set; get; }
        public string EarlyStartMonth { set; get; }
        public string EarlyStartQuarter { set; get; }
        public string EarlyStartWeek { set; get; }
        public string EarlyStartYear { set; get; }

        public string FinishDay { set; get; }
        public string FinishMonth { set; get; }
        public string FinishQuarter { set; get; }
        public string FinishWeek { set; get; }
        public string FinishYear { set; get; }

        public string ActualFinishDay { set; get; }
        public string ActualFinishMonth { set; get; }
        public string ActualFinishQuarter { set; get; }
        public string ActualFinishWeek { set; get; }
        public string ActualFinishYear { set; get; }

        public string LateFinishDay { set; get; }
        public string LateFinishMonth { set; get; }
        public string LateFinishQuarter { set; get; }
        public string LateFinishWeek { set; get; }
        public string LateFinishYear { set; get; }

        public string EarlyFinishDay { set; get; }
        public string EarlyFinishMonth { set; get; }
        public string EarlyFinishQuarter { set; get; }
        public string EarlyFinishWeek { set; get; }
        public string EarlyFinishYear { set; get; }

        public string DateAddedDay { set; get; }
        public string DateAddedMonth { set; get; }
        public string DateAddedQuarter { set; get; }
        public string DateAddedWeek { set; get; }
        public string DateAddedYear { set; get; }
    }
}
