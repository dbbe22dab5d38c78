/*
 * Declares enumerations for the activities module: grouping dialog buttons, selection value kinds,
 * date grouping intervals and filter list kinds, each numbered from zero by default.
 */
namespace RenneBex.Modules.Activities
{
    public enum GroupbyButtons
    {
        Apply,
        Ok,
        Cancel,
        Delete,
        Default
    };
    public enum MsSelectType
    {
        Text,
        Number,
        Date
    }
    public enum GroupInterval
    {
        /// <summary>
        /// None is zero, so it is the value a GroupInterval field holds before anything is
        /// assigned.
        /// </summary>
        None,
        Day,
        Month,
        Quarter,
        Week,
        Year
    };
    /// <summary>
    /// Which list ActivityUpdateNoteModel.FilterByType builds.
    /// </summary>
    public enum FilterBy
    {
        ActivityCodeTypeName,
        MsActivityCodeTypeName,
        Type,
        ColumnSetting,
        DBActivityArrayType,
        ActivityCodeArrayType
    }
}
