using System;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Prism.Events;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;

namespace RenneBex.Infrastructure
{
    // Events published or subscribed by the Projects and Activities modules; each payload is the
    // type their publishers pass and their subscribers take.
    // ReSharper disable UnusedMember.Global

    /// <summary>
    /// Portfolio tree: the NavigationItem events carry the node itself.
    /// </summary>
    public class NodeOpenedEvent : PubSubEvent<NavigationItem>
    {
    }

    public class NodeRenamedEvent : PubSubEvent<NavigationItem>
    {
    }

    public class GetParentForFocusEvent : PubSubEvent<NavigationItem>
    {
    }

    public class DeleteOpenFolderEvent : PubSubEvent<NavigationItem>
    {
    }

    public class DeleteNodesUnderOpenNavItemEvent : PubSubEvent<string>
    {
    }

    public class ClearSelectedPortfolioEvent : PubSubEvent<string>
    {
    }

    public class ClearProjectGanttEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Portfolio choice: the payload is the portfolio's node id.
    /// </summary>
    public class PortfolioSelectedEvent : PubSubEvent<string>
    {
    }

    public class AddToPortfolioEvent : PubSubEvent<string>
    {
    }

    public class AddToPortfolioCancelEvent : PubSubEvent<string>
    {
    }

    public class NewPortfolioShortKeyEvent : PubSubEvent<string>
    {
    }

    public class AddMSSQLFilesToFilesEvent : PubSubEvent<List<ProjectsItem>>
    {
    }

    public class CallGanntChartViewEvent : PubSubEvent<Project>
    {
    }

    public class SaveUserEvent : PubSubEvent<User>
    {
    }

    /// <summary>
    /// Ribbon items of the projects group: enabled or not.
    /// </summary>
    public class EnableProjectRibbonItemEvent : PubSubEvent<Boolean>
    {
    }

    /// <summary>
    /// Project configuration view and web projects: the string payloads are a folder, a URL or a
    /// downloaded file's URL.
    /// </summary>
    public class SetConfigurationRootDirectory : PubSubEvent<string>
    {
    }

    public class SetFocusToOkBtnAfterSQLConnection : PubSubEvent<string>
    {
    }

    public class SetWebBrowserUrlEvent : PubSubEvent<string>
    {
    }

    public class OnFileDownloadEvent : PubSubEvent<string>
    {
    }

    public class LoadWebProjectEvent : PubSubEvent<string>
    {
    }

    public class ReloadWebProjectsEvent : PubSubEvent<string>
    {
    }

    public class DeleteWebProjectsEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Project filter: the field name and the values chosen for it.
    /// </summary>
    public class SetProjectFilterParametres : PubSubEvent<KeyValuePair<string, List<string>>>
    {
    }

    /// <summary>
    /// Activities group-by: the grid whose column headers are grouped, and the interval.
    /// </summary>
    public class GroupByColumnHeaderEvent : PubSubEvent<XamGrid>
    {
    }

    public class GroupBySetIntervalEvent : PubSubEvent<string>
    {
    }
    // ReSharper restore UnusedMember.Global
}
