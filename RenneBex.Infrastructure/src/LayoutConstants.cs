/*
 * Names for layout storage: the application directory, the layout subfolder, the default and
 * temporary layout files, the shared .pm extension and a selected-layout key.
 */
namespace RenneBex.Infrastructure
{
    public class LayoutConstants
    {
        public const string RENNEBEX_DIRECTORY_NAME = "PortfolioProjectSolo";
        public const string DEFAULT_LAYOUT = "Default_Layout.pm";
        public const string LAYOUT_DIRECTORY = "Layout";
        public const string TEMP_LAYOUT = "TempLayout.pm";
        public const string FILE_EXTENSION = ".pm";
        public const string SelectedLayout = "SelectedLayout";
    }
}
