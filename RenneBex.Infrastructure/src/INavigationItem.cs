/*
 * Settable contract for a navigation entry: caption, tooltip, target path, navigability flag,
 * attached data and NodeId.
 */
namespace RenneBex.Infrastructure
{
    public interface INavigationItem
    {
        string Caption { get; set; }
        string NavigationPath { get; set; }
        bool CanNavigate { get; set; }
        object DataItem { get; set; }
        string ToolTip { get; set; }
        string NodeId { get; set; }
    }
}
