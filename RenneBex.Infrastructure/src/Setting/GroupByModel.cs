/*
 * Pairs a group-by type string with the list of columns to group by.
 */
using System.Collections.Generic;

namespace RenneBex.Infrastructure.Setting
{
    public class GroupByModel
    {
        public string GroupByType { get; set; }
        public List<GroupByColumnModel> GroupByColumns { get; set; }
    }
}
