/*
 * Groups one saved set of settings: key-value pairs, column order, grouping, page setup, and
 * filters keyed twice down to string lists.
 */
using System.Collections.Generic;

namespace RenneBex.Infrastructure.Setting
{
    public class SettingModel
    {
        public Dictionary<string, string> SettingData { get; set; }
        public List<string> ColunmOrderSetting { get; set; }
        public GroupByModel GroupByModel { get; set; }
        public PageSetUpModel PageSetUpModel { get; set; }
        public Dictionary<string, Dictionary<string, List<string>>> FilterSetting { get; set; }
    }
}
