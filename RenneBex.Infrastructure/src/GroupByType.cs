/*
 * String keys for the two grouping choices: by WBS or a general group-by.
 */
using Prism.Events;

namespace RenneBex.Infrastructure
{
    public class GroupByType
    {

        #region GroupBy keys

        public const string WBS = "WBS";
        public const string GroupBy = "Group By";

        #endregion

    }
}
