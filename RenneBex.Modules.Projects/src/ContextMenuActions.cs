/*
 * Names the two actions a context menu can take: expand or collapse.
 */
namespace RenneBex.Modules.Projects
{
    public enum ContextMenuActions
    {
        Expand,
        Collapse
    }
}
