/*
 * Maps each date field name, together with an Infragistics GroupInterval level, to the string key
 * of a grouping column, so code can go from a date field and a day, week, month, quarter or year
 * level to one column key. IntervalColumn holds the key strings, and Interval.intervalLookUp files
 * them under a field name and then an interval name. GroupByRowModel pairs a list of grid rows
 * with one column key. The lookup is static and built once, so every caller shares the same
 * dictionaries.
 */
using Infragistics.Controls.Grids;
using Infragistics.Windows.Editors;
using RenneBex.Modules.Activities.Resources;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities
{
    /// <summary>
    /// Five key constants per date field: each value is the field name followed by Day, Month,
    /// Quarter, Week or Year, the same names GroupInterval.ToString() gives for the inner keys of
    /// intervalLookUp. Values are matched as exact strings wherever they are used, so changing one
    /// changes which column a lookup yields.
    /// </summary>
    public class IntervalColumn
    {
        //start
        public const string START_DAY = "StartDay";
        /// <summary>
        /// Filed under the outer key "START", so intervalLookUp["START"]["Week"] yields
        /// "StartWeek".
        /// </summary>
        public const string START_MONTH = "StartMonth";
        public const string START_QUARTER = "StartQuarter";
        public const string START_WEEK = "StartWeek";
        public const string START_YEAR = "StartYear";
        
        //ACTUAL_START
        public const string ACTUAL_START_DAY = "ActualStartDay";
        /// <summary>
        /// Filed under "ACTUAL_START"; for example its "Quarter" entry yields "ActualStartQuarter".
        /// </summary>
        public const string ACTUAL_START_MONTH = "ActualStartMonth";
        public const string ACTUAL_START_QUARTER = "ActualStartQuarter";
        public const string ACTUAL_START_WEEK = "ActualStartWeek";
        public const string ACTUAL_START_YEAR = "ActualStartYear";
        
        //EARLY_START
        public const string EARLY_START_DAY = "EarlyStartDay";
        /// <summary>
        /// Filed under "EARLY_START", so ["EARLY_START"]["Day"] yields "EarlyStartDay".
        /// </summary>
        public const string EARLY_START_MONTH = "EarlyStartMonth";
        public const string EARLY_START_QUARTER = "EarlyStartQuarter";
        public const string EARLY_START_WEEK = "EarlyStartWeek";
        public const string EARLY_START_YEAR = "EarlyStartYear";
        
        //LATE_START
        public const string LATE_START_DAY = "LateStartDay";
        /// <summary>
        /// Filed under "LATE_START", so ["LATE_START"]["Month"] yields "LateStartMonth".
        /// </summary>
        public const string LATE_START_MONTH = "LateStartMonth";
        public const string LATE_START_QUARTER = "LateStartQuarter";
        public const string LATE_START_WEEK = "LateStartWeek";
        public const string LATE_START_YEAR = "LateStartYear";

        //FINISH
        public const string FINISH_DAY = "FinishDay";
        /// <summary>
        /// Filed under "FINISH", with the same five inner keys as every other field.
        /// </summary>
        public const string FINISH_MONTH = "FinishMonth";
        public const string FINISH_QUARTER = "FinishQuarter";
        public const string FINISH_WEEK = "FinishWeek";
        public const string FINISH_YEAR = "FinishYear";

        //ACTUAL_FINISH
        public const string ACTUAL_FINISH_DAY = "ActualFinishDay";
        /// <summary>
        /// Filed under "ACTUAL_FINISH", so ["ACTUAL_FINISH"]["Year"] yields "ActualFinishYear".
        /// </summary>
        public const string ACTUAL_FINISH_MONTH = "ActualFinishMonth";
        public const string ACTUAL_FINISH_QUARTER = "ActualFinishQuarter";
        public const string ACTUAL_FINISH_WEEK = "ActualFinishWeek";
        public const string ACTUAL_FINISH_YEAR = "ActualFinishYear";

        //EARLY_FINSIH
        public const string EARLY_FINISH_DAY = "EarlyFinishDay";
        /// <summary>
        /// These constants are spelled FINISH, but intervalLookUp files them under the outer key
        /// "EARLY_FINSIH". A caller must pass that exact spelling, because "EARLY_FINISH" is not a
        /// key and the indexer would throw KeyNotFoundException.
        /// </summary>
        public const string EARLY_FINISH_MONTH = "EarlyFinishMonth";
        public const string EARLY_FINISH_QUARTER = "EarlyFinishQuarter";
        public const string EARLY_FINISH_WEEK = "EarlyFinishWeek";
        public const string EARLY_FINISH_YEAR = "EarlyFinishYear";

        //LATE_FINSIH
        public const string LATE_FINISH_DAY = "LateFinishDay";
        /// <summary>
        /// Reached only through the outer key "LATE_FINSIH", so ["LATE_FINSIH"]["Year"] gives
        /// "LateFinishYear".
        /// </summary>
        public const string LATE_FINISH_MONTH = "LateFinishMonth";
        public const string LATE_FINISH_QUARTER = "LateFinishQuarter";
        public const string LATE_FINISH_WEEK = "LateFinishWeek";
        public const string LATE_FINISH_YEAR = "LateFinishYear";

        //DATE_ADDED
        public const string DATE_ADDED_DAY = "DateAddedDay";
        /// <summary>
        /// The outer key for this group is "ADDED_DATE", not the DATE_ADDED order of the constant
        /// names, so ["ADDED_DATE"]["Day"] gives "DateAddedDay".
        /// </summary>
        public const string DATE_ADDED_MONTH = "DateAddedMonth";
        public const string DATE_ADDED_QUARTER = "DateAddedQuarter";
        public const string DATE_ADDED_WEEK = "DateAddedWeek";
        public const string DATE_ADDED_YEAR = "DateAddedYear";
    }

    /// <summary>
    /// Holds only the static two-level lookup. The constructor does nothing and instances carry no
    /// state, so callers reach the lookup through the type name.
    /// </summary>
    public class Interval
    {
        public Interval() { }
        /// <summary>
        /// The outer key is a date field name, and the inner key is GroupInterval member
        /// ToString(), which is the member name such as "Month". The value is the matching
        /// IntervalColumn constant. Both levels use the default case-sensitive comparer, so "month"
        /// misses. The indexer throws KeyNotFoundException for any absent pair, while TryGetValue
        /// returns false. Nine fields with five intervals each give 45 keys. The field is public,
        /// static and not readonly, so a change by one caller is seen by all.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> intervalLookUp =
            new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>() { 
                {
                    "START", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.START_DAY },
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.START_MONTH },
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.START_QUARTER },
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.START_WEEK },
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.START_YEAR }
                    }
                },
                {
                    "ACTUAL_START", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.ACTUAL_START_DAY },
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.ACTUAL_START_MONTH },
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.ACTUAL_START_QUARTER },
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.ACTUAL_START_WEEK },
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.ACTUAL_START_YEAR }
                    }
                },
                {
                    "EARLY_START", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.EARLY_START_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.EARLY_START_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.EARLY_START_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.EARLY_START_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.EARLY_START_YEAR }
                    }
                },
                {
                    "LATE_START", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.LATE_START_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.LATE_START_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.LATE_START_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.LATE_START_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.LATE_START_YEAR }
                    }
                },
                {
                    "FINISH", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.FINISH_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.FINISH_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.FINISH_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.FINISH_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.FINISH_YEAR }
                    }
                },
                {
                    "ACTUAL_FINISH", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.ACTUAL_FINISH_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.ACTUAL_FINISH_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.ACTUAL_FINISH_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.ACTUAL_FINISH_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.ACTUAL_FINISH_YEAR }
                    }
                },
                {
                    "EARLY_FINSIH", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.EARLY_FINISH_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.EARLY_FINISH_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.EARLY_FINISH_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.EARLY_FINISH_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.EARLY_FINISH_YEAR }
                    }
                },
                {
                    "LATE_FINSIH", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.LATE_FINISH_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.LATE_FINISH_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.LATE_FINISH_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.LATE_FINISH_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.LATE_FINISH_YEAR }
                    }
                },
                {
                    "ADDED_DATE", new System.Collections.Generic.Dictionary<string, string>() { 
                        { GroupInterval.Day.ToString(), Activities.IntervalColumn.DATE_ADDED_DAY }, 
                        { GroupInterval.Month.ToString(), Activities.IntervalColumn.DATE_ADDED_MONTH }, 
                        { GroupInterval.Quarter.ToString(), Activities.IntervalColumn.DATE_ADDED_QUARTER }, 
                        { GroupInterval.Week.ToString(), Activities.IntervalColumn.DATE_ADDED_WEEK }, 
                        { GroupInterval.Year.ToString(), Activities.IntervalColumn.DATE_ADDED_YEAR }
                    }
                }
        };
    }

    /// <summary>
    /// Holds a list of grid rows and the key of a column, with no logic. Both auto-properties start
    /// out null.
    /// </summary>
    public class GroupByRowModel
    {
        /// <summary>
        /// The model never creates this list, so a caller must assign one before adding rows.
        /// </summary>
        public List<Row> Rows { get; set; }
        /// <summary>
        /// A plain string, and nothing in the model checks that it names an existing column.
        /// </summary>
        public string ColumnKey { get; set; }
    }
}
