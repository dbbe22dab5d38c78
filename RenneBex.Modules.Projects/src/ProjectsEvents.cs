using System.Collections.Generic;
using Prism.Events;
using RenneBex.Modules.Projects.Views;

namespace RenneBex.Modules.Projects
{
    /// <summary>
    /// The load dialog's picked files, by kind; ProjectsGroupViewModel adds them to the tree.
    /// </summary>
    public class AddMPPFilesToFilesEvent : PubSubEvent<List<ProjectConfigurationViewModel.FileSystemItem>>
    {
    }

    public class AddSQLiteFilesToFilesEvent : PubSubEvent<List<ProjectConfigurationViewModel.FileSystemItem>>
    {
    }

    public class AddXERFilesToFilesEvent : PubSubEvent<List<ProjectConfigurationViewModel.FileSystemItem>>
    {
    }

    /// <summary>
    /// Projects ribbon actions handed on to the tree (Open, Close, CreatePortforlio, Rename,
    /// Delete, PrintPortforlio, ExportToExcelPortfolio, DownloadExcelTemplate). The Activities module
    /// has its own event of this name, so the two ribbons do not act on each other.
    /// </summary>
    public class RibbonButtonToolEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// The project Gantt's visible columns (key and header), in display order.
    /// </summary>
    public class GanttChartColumnVisibilityEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    /// <summary>
    /// The signed-in user's role, published after login; the ribbon and tree adapt to it.
    /// </summary>
    public class HideProjectRibbonItemByRoleEvent : PubSubEvent<RenneBex.Services.Role>
    {
    }
}
