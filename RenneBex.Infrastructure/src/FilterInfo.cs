/*
 * Pairs a field name with whether a filter is applied to it.
 */
namespace RenneBex.Infrastructure
{
    public class FilterInfo
    {
        public string FieldName { get; set; }
        public bool IsFilterApplied { get; set; }
    }
}
