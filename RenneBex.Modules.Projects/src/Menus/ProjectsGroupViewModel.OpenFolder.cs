/*
 * Moves a project or folder node under the Open navigation node or under a chosen portfolio node,
 * and rebuilds the Gantt project for the Open node. LoadActivitiesAndPortfolio runs a modal
 * portfolio picker, finds the chosen portfolio node and passes it as the target to
 * MoveInsideNavigationOpenItem. That method copies the source ProjectsItem into a new ProjectsItem
 * and NavigationItem on a pool thread. It refuses a copy whose caption already exists under the
 * destination. Otherwise it attaches the copy back on the calling context, persists it and, for
 * the Open node, calls CreateGanttItemForOpen. The methods share StateManager.IsBusy,
 * OpenNavigationItem, the portfolio selection fields and the Project and taskCollection fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using RenneBex.Modules.Projects.Resources;
using System.IO;
using Infragistics.Controls.Schedules;


namespace RenneBex.Modules.Projects.Menus
{
    /// <summary>
    /// ViewModel for ProjectsGroup
    /// </summary>
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region Private Methods

        /// <summary>
        /// Copies item under targetItem, or under OpenNavigationItem when targetItem is null. Being
        /// async void, its callers cannot await it and continue as soon as it reaches its first
        /// await.
        /// </summary>
        private async void MoveInsideNavigationOpenItem(NavigationItem item, NavigationItem targetItem)
        {
            // A set flag is consumed by exactly one call, which then does nothing else and
            // publishes no LoadActivitiesEvent.
            if (IsDeletedNavItemAddedToOpen)
            {
                IsDeletedNavItemAddedToOpen = false;
            }
            else
            {
                NavigationItem navItem = null;
                var oldProjItem = item.DataItem as ProjectsItem;
                // The folder flag is true only when a target node is given. It is passed to both
                // GetNodeType and CreateChildNavigationItems.
                bool IsFolderNode = true;
                // These two flags become true only when the copy was built and no sibling had the
                // same caption. The code after the await reads them to decide whether to attach
                // the copy.
                bool IsNullOpenItem = false;
                bool IsNullTargetItem = false;
                ProjectsItem projItem = null;

                try
                {
                    // Busy is cleared on each exit path: in the duplicate branches, at the end of
                    // the try block, or in the catch.
                    StateManager.IsBusy = true;   

                    if (targetItem == null)
                    {
                        IsFolderNode = false;

                        // Only these six source types clear the Open node's children first.
                        // Folder_MSSQL, Open_SQLite_Folder and Open_MSSQL_Folder sources do not.
                        if (oldProjItem.NodeType == NodeTypes.Folder || oldProjItem.NodeType == NodeTypes.Folder_SQLite
                            || oldProjItem.NodeType == NodeTypes.Files_SQLite_Folder || oldProjItem.NodeType == NodeTypes.Files_MSSQL_Folder
                            || oldProjItem.NodeType == NodeTypes.Files_Folder || oldProjItem.NodeType == NodeTypes.Open_Folder)
                        {
                            DeleteNodesUnderOpenNavItem(string.Empty);
                        }
                    }

                    //Code to run on threa pool thread.
                    await Task.Run(() =>
                    {
                        // The copy gets a fresh NodeId, while RefId keeps the source's NodeId. It
                        // keeps the source's UniqueNodeId unless that is null or empty, in which
                        // case a new GUID is used. The other fields are copied as they are, except
                        // NodeType and Path, which are derived. The copy is stored in outer locals
                        // so the code after the await can read it.
                        projItem = new ProjectsItem()
                        {
                            NodeId = Guid.NewGuid().ToString(),
                            UniqueNodeId = string.IsNullOrEmpty(oldProjItem.UniqueNodeId) == true ? Guid.NewGuid().ToString() : oldProjItem.UniqueNodeId,
                            UniqueReferenceId = oldProjItem.UniqueReferenceId,
                            Caption = oldProjItem.Caption,
                            NodeType = GetNodeType(oldProjItem.NodeType, IsFolderNode),
                            ProjectType = oldProjItem.ProjectType,
                            Path = GetProjectPath(oldProjItem),
                            RefId = oldProjItem.NodeId,
                            StatusType = oldProjItem.StatusType,
                            LastUpdated = oldProjItem.LastUpdated,
                            Wbs_Project_Id = oldProjItem.Wbs_Project_Id,
                            Proj_Id = oldProjItem.Proj_Id,
                            Project_ID = oldProjItem.Project_ID,
                            Project_Name = oldProjItem.Project_Name,
                            Planned_Start_Date = oldProjItem.Planned_Start_Date,
                            Scheduled_Finish_Date = oldProjItem.Scheduled_Finish_Date,
                            Actual_Start = oldProjItem.Actual_Start,
                            Actual_Finish = oldProjItem.Actual_Finish,
                            Must_Finish_By = oldProjItem.Must_Finish_By,
                            At_Completion_Duration = oldProjItem.At_Completion_Duration,
                            Remaining_Duration = oldProjItem.Remaining_Duration,
                            Actual_Duration = oldProjItem.Actual_Duration,
                            Added_By = oldProjItem.Added_By,
                            Date_Added = oldProjItem.Date_Added,
                            Data_Date = oldProjItem.Data_Date,
                            Original_Budget = oldProjItem.Original_Budget,
                            Parent_WBS = oldProjItem.Parent_WBS,
                            Baseline_Start_Date = oldProjItem.Baseline_Start_Date,
                            Baseline_Finish_Date = oldProjItem.Baseline_Finish_Date,
                            Baseline_Duration = oldProjItem.Baseline_Duration,
                            Total_Float = oldProjItem.Total_Float,
                            Actual_Labor_Cost = oldProjItem.Actual_Labor_Cost,
                            Actual_Labor_Unit = oldProjItem.Actual_Labor_Unit,
                            Actual_material_Cost = oldProjItem.Actual_material_Cost,
                            Actual_Non_Labour_Cost = oldProjItem.Actual_Non_Labour_Cost,
                            Actual_Non_Labour_Unit = oldProjItem.Actual_Non_Labour_Unit,
                            Actual_Expense_Cost = oldProjItem.Actual_Expense_Cost,
                            Budget_Expense_Cost = oldProjItem.Budget_Expense_Cost,
                            Budget_Labor_Cost = oldProjItem.Budget_Labor_Cost,
                            Budget_Labor_Unit = oldProjItem.Budget_Labor_Unit,
                            Budget_Material_Cost = oldProjItem.Budget_Material_Cost,
                            Budget_Non_Labor_Unit = oldProjItem.Budget_Non_Labor_Unit,
                            Budget_Non_Labor_cost = oldProjItem.Budget_Non_Labor_cost,
                            Calendar_ID = oldProjItem.Calendar_ID,
                            Calendar_Name = oldProjItem.Calendar_Name,
                            ProjectFlag = oldProjItem.ProjectFlag,
                            Project_Category_Type = oldProjItem.Project_Category_Type,
                            Project_Location = oldProjItem.Project_Location,
                            MSSQlServer = oldProjItem.MSSQlServer,
                            SQLitePath = oldProjItem.SQLitePath,
                            ParentProjIds = oldProjItem.ParentProjIds
                        };

                        // The RefId points to the source navigation node. The ToolTip is null when
                        // the derived path is null or empty. Drag and drop flags are computed from
                        // the copy's node type and status.
                        navItem = new NavigationItem()
                        {
                            NodeId = Guid.NewGuid().ToString(),
                            Caption = projItem.Caption,
                            UniqueNodeID = string.IsNullOrEmpty(projItem.UniqueNodeId) == true ? Guid.NewGuid().ToString() : projItem.UniqueNodeId,
                            ExpandedImagePath = GetExpandedIconImagePath(projItem),
                            CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                            CanNavigate = true,
                            NavigationPath = "ProjectsView",
                            DataItem = projItem,
                            ToolTip = string.IsNullOrEmpty(projItem.Path) == true ? null : projItem.Path,
                            RefId = item.NodeId,
                            IsDraggable = GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType),
                            IsDropTarget = GetDragDropPropertyValues(projItem.NodeType, DragDropType.DropTarget, projItem.StatusType),
                            IsVisible = true
                        };

                        if (targetItem != null)
                        {
                            // Only the target's direct children are compared, ignoring case and
                            // surrounding spaces, so " Alpha " matches "alpha".
                            if (targetItem.Items.Any(ee => ee.Caption.ToLower().Trim() == navItem.Caption.ToLower().Trim()))
                            {
                                IsNullTargetItem = false;
                            }
                            else
                            {
                                // Children are built from the source node's Items into the new
                                // node, still on the pool thread and before it is attached to any
                                // tree.
                                CreateChildNavigationItems(item.Items, navItem, IsFolderNode);
                                IsNullTargetItem = true;
                            }
                        }
                        else if (OpenNavigationItem != null)
                        {
                            // Uses the same caption rule as for a target, applied to the Open
                            // node's direct children.
                            if (OpenNavigationItem.Items.Any(ee => ee.Caption.ToLower().Trim() == navItem.Caption.ToLower().Trim()))
                            {
                                IsNullOpenItem = false;
                            }
                            else
                            {
                                CreateChildNavigationItems(item.Items, navItem, IsFolderNode);
                                IsNullOpenItem = true;
                            }
                        }
                    });

                    // Attaching happens after the await, so both the ProjectsItem Children list
                    // and the navigation Items collection change on the calling context.
                    // Persisting then runs on the pool thread, and the focus event is published
                    // only after it finishes.
                    if (IsNullTargetItem == true)
                    {
                        ProjectsItem parentItem = targetItem.DataItem as ProjectsItem;
                        parentItem.Children.Add(projItem);
                        targetItem.Items.Add(navItem);

                        await Task.Run(() =>
                        {
                            PersistNode(projItem);
                        });

                        EventAggregator.GetEvent<GetParentForFocusEvent>().Publish(navItem);
                    }
                    else if (targetItem != null)
                    {
                        // This is reached when the caption check found a clash. The message shown
                        // depends on the copy's node type, and a type listed in neither group
                        // shows nothing.
                        if (targetItem.Items.Any(ee => ee.Caption.ToLower().Trim() == navItem.Caption.ToLower().Trim()))
                        {
                            switch (projItem.NodeType)
                            {
                                case NodeTypes.File:
                                case NodeTypes.Open_File:
                                case NodeTypes.File_SQLite:
                                case NodeTypes.Open_SQLite_File:
                                case NodeTypes.File_MSSQL:
                                case NodeTypes.Open_MSSQL_File:
                                case NodeTypes.Files_File:
                                case NodeTypes.Files_SQLite_File:
                                case NodeTypes.Files_MSSQL_File:
                                    {
                                        // Busy is cleared before the modal message box so the busy
                                        // state does not stay up while the box is open.
                                        StateManager.IsBusy = false;
                                        MsgBox.Show(ResourceStrings.MessageFileExist_Title_Text, ResourceStrings.MessageFileExist_Message_Text, MessageBoxButtons.OK);
                                        break;
                                    }

                                case NodeTypes.Folder:
                                case NodeTypes.Open_Folder:
                                case NodeTypes.Folder_SQLite:
                                case NodeTypes.Open_SQLite_Folder:
                                case NodeTypes.Folder_MSSQL:
                                case NodeTypes.Open_MSSQL_Folder:
                                case NodeTypes.Files_Folder:
                                case NodeTypes.Files_SQLite_Folder:
                                case NodeTypes.Files_MSSQL_Folder:
                                    {
                                        StateManager.IsBusy = false;
                                        MsgBox.Show(ResourceStrings.MessageFolderExist_Title_Text, ResourceStrings.MessageFolderExist_Message_Text, MessageBoxButtons.OK);
                                        break;
                                    }
                            }
                        }
                    }

                    // For the Open destination the order is: add the copy, persist it, publish
                    // NodeOpenedEvent, rebuild the Gantt project, then request focus.
                    // CreateGanttItemForOpen is not awaited, so the focus event may be published
                    // before the Gantt rebuild finishes.
                    if (IsNullOpenItem == true)
                    {
                        ProjectsItem parentItem = OpenNavigationItem.DataItem as ProjectsItem;
                        parentItem.Children.Add(projItem);
                        OpenNavigationItem.Items.Add(navItem);

                        await Task.Run(() => 
                        { 
                            PersistNode(projItem); 
                        });

                        EventAggregator.GetEvent<NodeOpenedEvent>().Publish(OpenNavigationItem);
                        CreateGanttItemForOpen(OpenNavigationItem);
                        EventAggregator.GetEvent<GetParentForFocusEvent>().Publish(navItem);
                    }
                    else if (targetItem == null && OpenNavigationItem != null)
                    {
                        if (OpenNavigationItem.Items.Any(ee => ee.Caption.ToLower().Trim() == navItem.Caption.ToLower().Trim()))
                        {
                            switch (projItem.NodeType)
                            {
                                case NodeTypes.File:
                                case NodeTypes.File_SQLite:
                                case NodeTypes.Open_File:
                                case NodeTypes.Files_SQLite_File:
                                case NodeTypes.Files_MSSQL_File:
                                case NodeTypes.Open_MSSQL_File:
                                case NodeTypes.Files_File:
                                case NodeTypes.Open_SQLite_File:
                                case NodeTypes.File_MSSQL:
                                    {
                                        StateManager.IsBusy = false;
                                        MsgBox.Show(ResourceStrings.MessageFileExist_Title_Text, ResourceStrings.MessageFileExist_Message_Text, MessageBoxButtons.OK);
                                        break;
                                    }

                                case NodeTypes.Folder:
                                case NodeTypes.Open_Folder:
                                case NodeTypes.Open_SQLite_Folder:
                                case NodeTypes.Folder_SQLite:
                                case NodeTypes.Folder_MSSQL:
                                case NodeTypes.Open_MSSQL_Folder:
                                case NodeTypes.Files_Folder:
                                case NodeTypes.Files_SQLite_Folder:
                                case NodeTypes.Files_MSSQL_Folder:
                                    {
                                        StateManager.IsBusy = false;
                                        MsgBox.Show(ResourceStrings.MessageFolderExist_Title_Text, ResourceStrings.MessageFolderExist_Message_Text, MessageBoxButtons.OK);
                                        break;
                                    }
                            }
                        }
                    }

                    // This reset also covers the case where nothing was added.
                    StateManager.IsBusy = false;
                }
                catch (Exception ex)
                {
                    // The exception is swallowed: busy is reset and execution continues to the
                    // LoadActivitiesEvent publish below.
                    StateManager.IsBusy = false;
                }

                // This is published after every call that was not consumed by the flag, including
                // duplicates and failures. It always carries OpenNavigationItem, even when the
                // copy went to a portfolio target.
                EventAggregator.GetEvent<LoadActivitiesEvent>().Publish(OpenNavigationItem);
            }
        }

        /// <summary>
        /// Adds the given project to a portfolio chosen by the user.
        /// </summary>
        private async void LoadActivitiesAndPortfolio(NavigationItem item)
        {
            // The parameters are used only to build the dialog's navigation string.
            var navigationParameters = new NavigationParameters();

            // When no portfolio exists, the user only sees a message and nothing is moved.
            if (IsPortfolioExist())
            {
                navigationParameters.Add("AddToPortfolio", "Yes");
                // The navigation string is "LoadPortfolioView" followed by the parameters' string
                // form. The selection flags are read only after the modal dialog returns.
                DialogService.ShowModalDialog(string.Format("{0}{1}", "LoadPortfolioView", navigationParameters), ResourceStrings.LoadPortfolioDialogTitle_Text);

                // A move happens only when the dialog left both the added flag and a non-empty
                // portfolio node id.
                if (IsNavItemAddedToPortfolio && !string.IsNullOrEmpty(this._selectedPortfolioNodeID))
                {
                    //Get the portfolio item to which project is added.
                    var navItem = FindNodeByProjectId(Items[0], _selectedPortfolioNodeID);
                    // The id is cleared right after lookup so a later call cannot reuse a stale
                    // selection.
                    _selectedPortfolioNodeID = null;

                    ProjectsItem projItem = item.DataItem as ProjectsItem;

                    // A project the portfolio already holds (a child with its UniqueNodeId) is
                    // left alone. The early return also skips expanding the portfolio node.
                    if (navItem.Items.Any(ee => (ee.DataItem as ProjectsItem).UniqueNodeId == projItem.UniqueNodeId))
                    {
                        //If project already exist, nothing is added.
                        return;
                    }
                    else if (projItem.StatusType == StatusTypes.OutDated)//Check if the project is modified.
                    {
                        //If project is modified, then give user option to save or discard the modification.
                        var result = MsgBox.Show(ResourceStrings.MessageBoxFileModified_Title, ResourceStrings.MessageBoxFileModified_Message_Text, MessageBoxButtons.YesNo);

                        // Both answers move the project. Yes also marks the file as modified,
                        // starts the move, and then awaits the outdated reload. Because the move
                        // is not awaited, the reload starts once the move reaches its first await.
                        if (InteractionResult.Yes == result)
                        {
                            ProjectService.IsFileModified = true;
                            MoveInsideNavigationOpenItem(item, navItem);

                            await ReloadOutdatedNavItemEnterprise(item);

                            // The search text is cleared only after a Yes reload, not after a No
                            // answer or a plain move.
                            SearchText = string.Empty;
                        }
                        else
                        {
                            MoveInsideNavigationOpenItem(item, navItem);
                        }
                    }
                    else
                    {
                        //For new project, call a method to create the Nav Item.
                        MoveInsideNavigationOpenItem(item, navItem);
                    }

                    // Expansion happens right after the move call returns at its first await,
                    // which is usually before the copy is attached to the portfolio node.
                    navItem.IsExpanded = true;
                }
            }
            else
            {
                // This message is also the only result when no portfolio exists.
                MsgBox.Show(ResourceStrings.MessageBox_Portfolio_NotExistTitle_Text, ResourceStrings.MessageBox_Portfolio_NotExist_MessageText, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Create ganttchart item for open.
        /// </summary>
        /// <param name="openNavItem"></param>
        private async void CreateGanttItemForOpen(NavigationItem openNavItem)
        {
            // Builds a root task for the Open node and one task per data child on a pool thread.
            // Nesting and filtering happen afterwards on the calling context. Errors are logged,
            // not rethrown.
            try
            {
                // Project and taskCollection are replaced on every call, so each rebuild starts
                // from an empty Gantt project.
                Project = new Project();
                taskCollection = new List<ProjectTask>();
                var oldProjItem = openNavItem.DataItem as ProjectsItem;
                ProjectTask rootTask = new ProjectTask();
                ProjectTask task = null;
                List<ProjectTask> taskList = new List<ProjectTask>();

                await Task.Run(() =>
                {
                    // With no navigation children, the root task stays empty and taskList stays
                    // empty. No task is nested, but both events are still published.
                    if (openNavItem.Items.Count > 0)
                    {
                        // The dates are set before the root task reads Planned_Start_Date and
                        // Scheduled_Finish_Date from the same item.
                        SetStartFinishDates(oldProjItem);

                        rootTask.TaskName = oldProjItem.Caption;
                        rootTask.Start = rootTask.ActivityStartDate = oldProjItem.Planned_Start_Date;
                        rootTask.Finish = rootTask.ActivityFinishDate = oldProjItem.Scheduled_Finish_Date;
                        taskCollection.Add(rootTask);

                        // Iterates the ProjectsItem Children list, not the navigation Items, so
                        // the tasks follow the data children that the move added.
                        foreach (ProjectsItem projItem in oldProjItem.Children)
                        {
                            // taskCollection receives every result unfiltered, while only taskList
                            // is filtered below.
                            task = AddProjItemsToGantt(projItem);
                            taskCollection.Add(task);
                            taskList.Add(task);
                        }
                    }
                });

                // Nesting is done after the await, back on the calling context, rather than on the
                // pool thread. Only the tasks the saved project column filter keeps are nested; the
                // filter dialog reads them back.
                ProjectService.GetGanttChartColumns(Types.ProjectFilter);
                var projectFilter = ProjectService.ColumnsFilter;
                var filteredTasks = new Dictionary<int, ProjectTask>();
                // A task is kept only when it is non-null and passes the saved project column
                // filter.
                foreach (ProjectTask t in taskList)
                {
                    if (t != null && IsTaskInProjectFilter(t, projectFilter))
                    {
                        rootTask.Tasks.Add(t);
                        // Keys are consecutive from zero in insertion order. For example, if the
                        // second of three tasks is filtered out, the first and third get keys 0
                        // and 1.
                        filteredTasks.Add(filteredTasks.Count, t);
                    }
                }
                // The filtered set is stored on the service, replacing any earlier set, even when
                // it is empty.
                ProjectService.ProjectTaskCollectionForFilter = filteredTasks;
                
                // The root task is attached only when at least one child task passed the filter.
                // Otherwise the project's root has no tasks.
                if (rootTask.Tasks.Count > 0)
                {
                    Project.RootTask.Tasks.Add(rootTask);
                }

                if (Project != null)
                {
                    // The Gantt view receives the project first and then the Open navigation node.
                    EventAggregator.GetEvent<CallGanntChartViewEvent>().Publish(Project);
                    EventAggregator.GetEvent<LoadOpenNavigationItemToGanttViewEvent>().Publish(openNavItem);
                }
            }
            catch (Exception ex)
            {
                // The log entry includes the exception text, its stack trace and its inner
                // exception, with the Exception category and High priority.
                _logger.Log("Inside CreateGanttItemForOpen : " + Environment.NewLine + ex.ToString() +
                                    Environment.NewLine + "StackTrace : " + ex.StackTrace +
                                        Environment.NewLine + "InnerException : " + ex.InnerException,
                                        Category.Exception, Priority.High);
            }
        }
        #endregion
    }
}
