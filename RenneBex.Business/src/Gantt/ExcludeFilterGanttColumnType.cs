/*
 * Groups three string constants, each equal to its own name, so comparisons can use them instead
 * of repeated literals.
 */
namespace RenneBex.Business.Gantt
{
    public class ExcludeFilterGanttColumnType
    {
        public const string ManualDateTimeColumn = "ManualDateTimeColumn";
        public const string PercentColumn = "PercentColumn";
        public const string ManualProjectDurationColumn = "ManualProjectDurationColumn";
    }
}
