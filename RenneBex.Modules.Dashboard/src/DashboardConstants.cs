/*
 * Shared string keys and values for the dashboard module. The action strings in
 * DashboardParameters are the values DashboardCommand dispatches on and that travel through the
 * dashboard events. The element names set the layout a report XML file must have to be loaded.
 */
using Prism.Logging;

namespace RenneBex.Modules.Dashboard
{
    public class FolderParameters
    {
        /// <summary>
        /// The same key is written as a literal "Folder" in
        /// DashboardGroupViewModel.CreateNavigationPath.
        /// </summary>
        public const string FolderKey = "Folder";

        public const string Inbox = "Inbox";
        public const string Drafts = "Drafts";
        public const string Sent = "Sent";
        public const string Deleted = "Deleted";
    }

    public class MessageParameters
    {
        public const string MessageModeKey = "MessageMode";

        public const string New = "New";
        public const string Reply = "Reply";
        public const string ReplyAll = "ReplyAll";
        public const string Forward = "Forward";
        public const string View = "View";
        public const string MessageId = "MessageId";
    }

    public class DashboardParameters
    {
        /// <summary>
        /// These action values match the literals that
        /// DashboardViewModelBase.ExecuteDashboardCommand compares against, so changing one here
        /// does not change that dispatch.
        /// </summary>
        public const string OPEN_REPORT = "Load";
        public const string SAVE_REPORT = "Save";
        public const string PRINT_REPORT = "Print";
        public const string CLEAR_REPORT = "Clear";
        public const string UPDATE_DATASOURCE = "UpdateDataSource";
        public const string PRINT_OPTIONS = "PrintOptions";

        /// <summary>
        /// These are display strings, not identifiers; BOX_AND_WHISKER_CHART contains spaces and an
        /// ampersand.
        /// </summary>
        public const string BAR_CHART = "Bar";
        public const string COLUMN_CHART = "Column";
        public const string AREA_CHART = "Area";
        public const string LINE_CHART = "Line";
        public const string FUNNEL_CHART = "Funnel";
        public const string PIE_CHART = "Pie";
        public const string SCATTER_CHART = "Scatter";
        public const string STOCK_CHART = "Stock";
        public const string RADAR_CHART = "Radar";
        public const string MAP_CHART = "Map";
        public const string SURFACE_CHART = "Surface";
        public const string TREEMAP_CHART = "Treemap";
        public const string SUNBURST_CHART = "Sunburst";
        public const string HISTOGRAM_CHART = "Histogram";
        public const string WATERFALL_CHART = "Waterfall";
        public const string BOX_AND_WHISKER_CHART = "Box & Whisker";

        public const string OLAP_CHART_ELEMENT = "C1OlapChart";
        public const string DOCK_MANAGER_ELEMENT = "xamDockManager";
        public const string OLAP_VIEW_DEFINITION_ELEMENT = "C1OlapPage";
        /// <summary>
        /// A loadable report file must have this as its root element, with the C1OlapPage and
        /// xamDockManager elements as its direct children.
        /// </summary>
        public const string LAYOUT_ROOT_ELEMENT = "DashboardLayout";
        public const string DOCK_CONTENT_PANES_ELEMENT = "contentPanes";
        public const string DOCK_PANE_ELEMENT = "contentPane";

        public const int DEFAULT_COLUMN_SIZE = 3;
        public const string DASHBOARD_PRINT_TITLE = "Portfolio Dashboard";
    }
}
