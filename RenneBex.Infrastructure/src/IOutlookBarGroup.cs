/*
 * Read-only contract exposing just the path a group navigates to by default.
 */
namespace RenneBex.Infrastructure
{
    public interface IOutlookBarGroup
    {
        string DefaultNavigationPath { get; }
    }
}
