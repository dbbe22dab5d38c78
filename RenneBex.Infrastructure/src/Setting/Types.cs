namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    ///     Contains the various types, for a particular record
    /// </summary>
    public enum Types
    {
        /// <summary>
        ///     Project
        /// </summary>
        Project,

        /// <summary>
        ///     Activity
        /// </summary>
        Activity,

        /// <summary>
        ///     Project Unit Type
        /// </summary>
        ProjectUnitType,

        /// <summary>
        ///     Activity Unit Type
        /// </summary>
        ActivityUnitType,

        /// <summary>
        ///     Project Unit Display Format
        /// </summary>
        ProjectUnitDisplayFormat,

        /// <summary>
        ///     Activity Unit Display Format
        /// </summary>
        ActivityUnitDisplayFormat,

        /// <summary>
        ///     Project Date Format
        /// </summary>
        ProjectDateFormat,

        /// <summary>
        ///     Activity Date Format
        /// </summary>
        ActivityDateFormat,

        /// <summary>
        ///     Activity group by
        /// </summary>
        ActivityGroupBy,

        /// <summary>
        ///     Predecessor
        /// </summary>
        Predecessor,

        /// <summary>
        ///     Successor
        /// </summary>
        Successor,

        /// <summary>
        ///     Resources
        /// </summary>
        Resources,

        /// <summary>
        ///     Project Order Index
        /// </summary>
        ProjectOrderIndex,

        /// <summary>
        ///     Activity Order Index
        /// </summary>
        ActivityOrderIndex,

        /// <summary>
        ///     Successor Order Index
        /// </summary>
        SuccessorOrderIndex,

        /// <summary>
        ///     Predecessor Order Index
        /// </summary>
        PredecessorOrderIndex,

        /// <summary>
        ///     Resource Order Index
        /// </summary>
        ResourcesOrderIndex,

        /// <summary>
        ///     Activity Page Setup Index
        /// </summary>
        ActivitiesPageSetUpIndex,

        /// <summary>
        ///     Project Page Setup Index
        /// </summary>
        ProjectPageSetUpIndex,

        /// <summary>
        /// Filter settings records for projects and activities. Values are positional, so new
        /// members must be appended after these to keep stored numbers meaning the same type.
        /// </summary>
        ProjectFilter,

        ActivityFilter
    }
}
