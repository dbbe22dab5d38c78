/*
 * Holds WPF pack-style resource paths to 16x16 status icons inside the RenneBex.Modules.Projects
 * assembly.
 */
namespace RenneBex.Infrastructure
{
    public static class IconPath
    {
        /// <summary>
        /// These are const, so callers compile the strings in and must be rebuilt after a change.
        /// </summary>
        public const string BROKEN_CONNECTION_ICON = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
        public const string MISSING_FILE_ICON = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
        public const string OUTDATED_FILE_ICON = "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
    }
}
