using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Modules.Projects.Views;

namespace RenneBex.Modules.Projects.Menus
{
    /// <summary>
    /// The tree commands, the handlers of the tree events, and the tree helpers.
    /// </summary>
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region Tree commands

        /// <summary>
        /// Creates a portfolio under the item (ProjectAddNewFolderView in create mode).
        /// </summary>
        protected virtual void ExecuteNewFolderCommand(NavigationItem item)
        {
            ViewParameters.parametersLookup.Clear();
            ViewParameters.parametersLookup.Add("NewFolderNavigationItems", item);
            _dialogService.ShowModalDialog("ProjectAddNewFolderView", ResourceStrings.NewFolder_DialogTitleBar_Text);
        }

        protected virtual bool CanExecuteNewFolderCommand(NavigationItem item)
        {
            return item != null;
        }

        /// <summary>
        /// Renames the item (ProjectAddNewFolderView in rename mode: its first key), then tells the
        /// tree.
        /// </summary>
        protected virtual void ExecuteRenameFolderCommand(NavigationItem item)
        {
            ViewParameters.parametersLookup.Clear();
            ViewParameters.parametersLookup.Add("RenameFolderNavigationItems", item);
            ViewParameters.parametersLookup.Add("ParentNavigationItem", GetParentNodeForCurrentNode(Items, item));
            _dialogService.ShowModalDialog("ProjectAddNewFolderView", ResourceStrings.RenameFolder_DialogTitleBar_Text);
            EventAggregator.GetEvent<NodeRenamedEvent>().Publish(item);
        }

        protected virtual bool CanExecuteRenameFolderCommand(NavigationItem item)
        {
            return item != null && !IsRootNode(item);
        }

        /// <summary>
        /// Asks for confirmation (DeleteProjectConfirmationView); Yes publishes DeleteOpenFolderEvent.
        /// </summary>
        protected virtual void ExecuteDeleteFolderCommand(NavigationItem item)
        {
            ViewParameters.parametersLookup.Clear();
            ViewParameters.parametersLookup.Add("NewFolderNavigationItems", item);
            _dialogService.ShowModalDialog("DeleteProjectConfirmationView", ResourceStrings.DeleteProject_Dialog_Title_Text);
        }

        protected virtual bool CanExecuteDeleteFolderCommand(NavigationItem item)
        {
            return item != null && !IsRootNode(item);
        }

        /// <summary>
        /// Opens the item: a copy goes under Open.
        /// </summary>
        protected virtual void ExecuteOpenAllFolderCommand(NavigationItem item)
        {
            MoveInsideNavigationOpenItem(item, null);
        }

        protected virtual bool CanExecuteOpenAllFolderCommand(NavigationItem item)
        {
            return item != null && !IsRootNode(item);
        }

        /// <summary>
        /// Closes everything under Open after confirmation (ClosePortfolioConfirmationView).
        /// </summary>
        protected virtual void ExecuteCloseAllFolderCommand(NavigationItem item)
        {
            ViewParameters.parametersLookup.Clear();
            ViewParameters.parametersLookup.Add("NewFolderNavigationItems", item);
            _dialogService.ShowModalDialog("ClosePortfolioConfirmationView", ResourceStrings.ClosePortfolioDialog_Title_Text);
        }

        protected virtual bool CanExecuteCloseAllFolderCommand(NavigationItem item)
        {
            return item != null && item.Items.Count > 0;
        }

        /// <summary>
        /// Prints the projects Gantt through the print preview dialog.
        /// </summary>
        protected virtual void ExecutePrintCommand(NavigationItem item)
        {
            ExecuteProjectsCommand("PrintPreview");
        }

        protected virtual bool CanExecutePrintCommand(NavigationItem item)
        {
            return true;
        }

        protected virtual bool CanExecuteAddToPortfolioFolderCommand(NavigationItem item)
        {
            return item != null && !IsRootNode(item);
        }

        private static bool IsRootNode(NavigationItem item)
        {
            var projItem = item.DataItem as ProjectsItem;
            return projItem == null || projItem.NodeType == NodeTypes.Projects || projItem.NodeType == NodeTypes.Files || projItem.NodeType == NodeTypes.Open;
        }

        #endregion

        #region Tree event handlers

        /// <summary>
        /// Removes every node under Open (close all; also at start-up).
        /// </summary>
        private void DeleteNodesUnderOpenNavItem(string obj)
        {
            if (OpenNavigationItem == null)
                return;
            OpenNavigationItem.Items.Clear();
            (OpenNavigationItem.DataItem as ProjectsItem).Children.Clear();
            ProjectService.Save();
        }

        /// <summary>
        /// Removes the node from the tree and saves; a node under Open also leaves the Gantt. The
        /// parent gets the focus.
        /// </summary>
        private void DeleteOpenFolder(NavigationItem navItem)
        {
            var parent = GetParentNodeForCurrentNode(Items, navItem);
            if (parent == null)
                return;
            var projItem = navItem.DataItem as ProjectsItem;
            DeletedNode = projItem;
            (parent.DataItem as ProjectsItem).Children.Remove(projItem);
            parent.Items.Remove(navItem);
            ProjectService.Save();
            if (parent == OpenNavigationItem)
            {
                CreateGanttItemForOpen(OpenNavigationItem);
                EventAggregator.GetEvent<LoadActivitiesEvent>().Publish(OpenNavigationItem);
            }
            EventAggregator.GetEvent<GetParentForFocusEvent>().Publish(parent);
        }

        /// <summary>
        /// The portfolio chosen in LoadPortfolioView for "Add to portfolio"; read by
        /// LoadActivitiesAndPortfolio once the dialog has closed.
        /// </summary>
        private void AddToPortfolio(string nodeId)
        {
            _selectedPortfolioNodeID = nodeId;
            IsNavItemAddedToPortfolio = true;
        }

        private void CancelAddToPortfolio(string obj)
        {
            _selectedPortfolioNodeID = null;
            IsNavItemAddedToPortfolio = false;
        }

        /// <summary>
        /// The project Gantt's column filter (GanttFilterView OK): the values kept for the task
        /// property are saved with the layout and the Gantt is rebuilt from the opened items.
        /// </summary>
        private void SetProjectFilter(KeyValuePair<string, List<string>> filter)
        {
            ProjectService.GetGanttChartColumns(Types.ProjectFilter);
            if (ProjectService.ColumnsFilter == null)
                ProjectService.ColumnsFilter = new Dictionary<string, Dictionary<string, List<string>>>();
            ProjectService.ColumnsFilter[filter.Key] = new Dictionary<string, List<string>> { { "InOperand", filter.Value } };
            ProjectService.SaveGanttChartColumn(Types.ProjectFilter);
            if (OpenNavigationItem != null)
                CreateGanttItemForOpen(OpenNavigationItem);
        }

        /// <summary>
        /// Clear Filter in GanttFilterView: the field's filter is dropped and the Gantt rebuilt.
        /// </summary>
        private void ClearProjectFilter(string fieldName)
        {
            ProjectService.GetGanttChartColumns(Types.ProjectFilter);
            if (ProjectService.ColumnsFilter != null && fieldName != null)
                ProjectService.ColumnsFilter.Remove(fieldName);
            ProjectService.SaveGanttChartColumn(Types.ProjectFilter);
            if (OpenNavigationItem != null)
                CreateGanttItemForOpen(OpenNavigationItem);
        }

        #endregion

        #region Tree helpers

        /// <summary>
        /// True when, for every filtered task property, the task's value (as GetFilterMenuCollection
        /// lists it, "(Empty)" for none) is among the values kept.
        /// </summary>
        private static bool IsTaskInProjectFilter(ProjectTask task, Dictionary<string, Dictionary<string, List<string>>> projectFilter)
        {
            if (projectFilter == null)
                return true;
            foreach (var filter in projectFilter)
            {
                var property = task.GetType().GetProperty(filter.Key);
                var values = filter.Value == null ? null : filter.Value.Values.FirstOrDefault();
                if (property == null || values == null)
                    continue;
                var value = property.GetValue(task);
                string text = value == null || string.IsNullOrWhiteSpace(value.ToString()) ? "(Empty)" : value.ToString();
                if (!values.Contains(text))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The parent of node in the tree (null for a top-level or unknown node); also kept in
        /// ParentNavigationItem.
        /// </summary>
        public NavigationItem GetParentNodeForCurrentNode(ObservableCollection<NavigationItem> items, NavigationItem node)
        {
            ParentNavigationItem = FindParent(items, null, node);
            return ParentNavigationItem;
        }

        private static NavigationItem FindParent(ObservableCollection<NavigationItem> items, NavigationItem parent, NavigationItem node)
        {
            foreach (var item in items)
            {
                if (item == node)
                    return parent;
                var found = FindParent(item.Items, item, node);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The node under root (root included) whose ProjectsItem has the NodeId.
        /// </summary>
        private NavigationItem FindNodeByProjectId(NavigationItem root, string nodeId)
        {
            if (root == null)
                return null;
            if ((root.DataItem as ProjectsItem)?.NodeId == nodeId)
                return root;
            NavigationItem item;
            int index;
            return FindNodeByNodeId(root.Items, nodeId, out item, out index);
        }

        /// <summary>
        /// The node in items (searched to any depth) whose ProjectsItem has the NodeId; item is that
        /// node and index its place among its siblings.
        /// </summary>
        private NavigationItem FindNodeByNodeId(ObservableCollection<NavigationItem> items, string nodeId, out NavigationItem item, out int index)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if ((items[i].DataItem as ProjectsItem)?.NodeId == nodeId)
                {
                    item = items[i];
                    index = i;
                    return item;
                }
                var found = FindNodeByNodeId(items[i].Items, nodeId, out item, out index);
                if (found != null)
                    return found;
            }
            item = null;
            index = -1;
            return null;
        }

        /// <summary>
        /// Where loaded files go: the portfolio chosen for the load, else the Files node.
        /// </summary>
        private string HomeNavigationItemId
        {
            get
            {
                if (_selectedPortfolioNodeID != null)
                    return _selectedPortfolioNodeID;
                return (FilesNavigationItem?.DataItem as ProjectsItem)?.NodeId;
            }
        }

        private NavigationItem FindSelectedViewFolder()
        {
            NavigationItem item;
            int index;
            return FindNodeByNodeId(Items, HomeNavigationItemId, out item, out index);
        }

        /// <summary>
        /// A new Files root, for a tree that has none.
        /// </summary>
        private Task<NavigationItem> AddFilesFolder()
        {
            var projItem = new ProjectsItem { Caption = "Files", NodeType = NodeTypes.Files, ProjectType = ProjectTypes.None, NodeId = Guid.NewGuid().ToString() };
            ProjectService.ProjectRoot.Add(projItem);
            FilesNavigationItem = new NavigationItem
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = projItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(projItem),
                CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = projItem
            };
            return Task.FromResult(FilesNavigationItem);
        }

        /// <summary>
        /// The node type of a copy: in a portfolio (isFolderNode) or under Open.
        /// </summary>
        private NodeTypes GetNodeType(NodeTypes nodeType, bool isFolderNode)
        {
            switch (nodeType)
            {
                case NodeTypes.Files_Folder:
                case NodeTypes.Folder:
                case NodeTypes.Open_Folder:
                    return isFolderNode ? NodeTypes.Folder : NodeTypes.Open_Folder;
                case NodeTypes.Files_File:
                case NodeTypes.File:
                case NodeTypes.Open_File:
                    return isFolderNode ? NodeTypes.File : NodeTypes.Open_File;
                case NodeTypes.Files_SQLite_Folder:
                case NodeTypes.Folder_SQLite:
                case NodeTypes.Open_SQLite_Folder:
                    return isFolderNode ? NodeTypes.Folder_SQLite : NodeTypes.Open_SQLite_Folder;
                case NodeTypes.Files_SQLite_File:
                case NodeTypes.File_SQLite:
                case NodeTypes.Open_SQLite_File:
                    return isFolderNode ? NodeTypes.File_SQLite : NodeTypes.Open_SQLite_File;
                case NodeTypes.Files_MSSQL_Folder:
                case NodeTypes.Folder_MSSQL:
                case NodeTypes.Open_MSSQL_Folder:
                    return isFolderNode ? NodeTypes.Folder_MSSQL : NodeTypes.Open_MSSQL_Folder;
                case NodeTypes.Files_MSSQL_File:
                case NodeTypes.File_MSSQL:
                case NodeTypes.Open_MSSQL_File:
                    return isFolderNode ? NodeTypes.File_MSSQL : NodeTypes.Open_MSSQL_File;
                default:
                    return nodeType;
            }
        }

        private string GetProjectPath(ProjectsItem projItem)
        {
            return projItem.Path;
        }

        /// <summary>
        /// A copy of projItem with a new NodeId; its children are not copied.
        /// </summary>
        private ProjectsItem GetProjItem(ProjectsItem projItem)
        {
            var copy = GetProjectItems(projItem.NodeType, projItem);
            copy.UniqueNodeId = projItem.UniqueNodeId;
            copy.UniqueReferenceId = projItem.UniqueReferenceId;
            copy.ProjectType = projItem.ProjectType;
            copy.Path = projItem.Path;
            copy.SQLitePath = projItem.SQLitePath;
            copy.StatusType = projItem.StatusType;
            copy.RefId = projItem.RefId;
            copy.ParentProjIds = projItem.ParentProjIds;
            copy.Caption = projItem.Caption;
            return copy;
        }

        /// <summary>
        /// Copies the source nodes, depth first, under navItem (tree and data), typed for their new
        /// place.
        /// </summary>
        private void CreateChildNavigationItems(ObservableCollection<NavigationItem> items, NavigationItem navItem, bool isFolderNode)
        {
            var parentItem = navItem.DataItem as ProjectsItem;
            foreach (var item in items)
            {
                var oldProjItem = item.DataItem as ProjectsItem;
                var projItem = GetProjItem(oldProjItem);
                projItem.NodeType = GetNodeType(oldProjItem.NodeType, isFolderNode);
                projItem.RefId = oldProjItem.NodeId;
                var childNavItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = projItem.Caption,
                    UniqueNodeID = string.IsNullOrEmpty(projItem.UniqueNodeId) ? Guid.NewGuid().ToString() : projItem.UniqueNodeId,
                    ExpandedImagePath = GetExpandedIconImagePath(projItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = projItem,
                    ToolTip = string.IsNullOrEmpty(projItem.Path) ? null : projItem.Path,
                    RefId = item.NodeId,
                    IsDraggable = GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(projItem.NodeType, DragDropType.DropTarget, projItem.StatusType),
                    IsVisible = true
                };
                parentItem.Children.Add(projItem);
                navItem.Items.Add(childNavItem);
                CreateChildNavigationItems(item.Items, childNavItem, isFolderNode);
            }
        }

        private void PersistNode(ProjectsItem projItem)
        {
            ProjectService.Save();
        }

        /// <summary>
        /// The Gantt task of a tree node, with its child nodes as subtasks.
        /// </summary>
        private ProjectTask AddProjItemsToGantt(ProjectsItem projItem)
        {
            if (projItem == null)
                return null;
            var task = new ProjectTask
            {
                TaskName = projItem.Caption,
                ProjectID = projItem.Project_ID,
                RefId = projItem.UniqueNodeId,
                Location = projItem.Project_Location,
                OriginalBudget = (double)projItem.Original_Budget,
                TotalFloat = (double)projItem.Total_Float
            };
            task.Start = task.ActivityStartDate = projItem.Planned_Start_Date;
            task.Finish = task.ActivityFinishDate = projItem.Scheduled_Finish_Date;
            foreach (var child in projItem.Children)
            {
                var childTask = AddProjItemsToGantt(child);
                if (childTask != null)
                    task.Tasks.Add(childTask);
            }
            return task;
        }

        #endregion

        #region Web projects

        /// <summary>
        /// Tells the user which addresses could not be downloaded.
        /// </summary>
        private void CheckForErrors(List<string> errorList)
        {
            if (errorList == null || errorList.Count == 0)
                return;
            MsgBox.Show(ResourceStrings.MessageBox_Error_Load_Web_Project_Title, "Failed to download file :  " + string.Join(Environment.NewLine, errorList));
        }

        /// <summary>
        /// When the download of url has finished: the address is kept in WebURLs.txt and the file
        /// (in the Temp folder, under the address's file name) is loaded to the tree by its kind.
        /// </summary>
        private AsyncCompletedEventHandler DownloadFileCompleted(string url)
        {
            return (sender, e) =>
            {
                if (e.Cancelled || e.Error != null)
                    return;
                string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PortfolioProjectSolo", "Temp");
                string webUrlFilePath = Path.Combine(tempPath, "WebURLs.txt");
                var urls = File.Exists(webUrlFilePath) ? File.ReadAllLines(webUrlFilePath).ToList() : new List<string>();
                if (!urls.Any(t => t.Trim().Equals(url.Trim(), StringComparison.OrdinalIgnoreCase)))
                    File.AppendAllLines(webUrlFilePath, new[] { url });
                string filepath = Path.Combine(tempPath, Path.GetFileName(new Uri(url).LocalPath));
                var fsItems = new List<ProjectConfigurationViewModel.FileSystemItem>
                {
                    new ProjectConfigurationViewModel.FileSystemItem { Path = filepath, Name = Path.GetFileName(filepath), Type = ProjectConfigurationViewModel.FileSystemItemType.File }
                };
                string extension = Path.GetExtension(filepath).ToLower();
                if (extension == ".mpp" || extension == ".xml")
                    AddMPPFilesToFiles(fsItems);
                else if (extension == ".db" || extension == ".sqlite")
                    AddSQLiteFilesToFiles(fsItems);
                else if (extension == ".xer")
                    AddXERFilesToFiles(fsItems);
            };
        }

        /// <summary>
        /// Collects, to any depth, the nodes whose file is filePath.
        /// </summary>
        private void DeleteWebLoadedNavItem(ObservableCollection<NavigationItem> items, string filePath, List<NavigationItem> childNavItems)
        {
            foreach (var item in items)
            {
                var projItem = item.DataItem as ProjectsItem;
                if (projItem != null && (string.Equals(projItem.Path, filePath, StringComparison.OrdinalIgnoreCase) || string.Equals(projItem.SQLitePath, filePath, StringComparison.OrdinalIgnoreCase)))
                    childNavItems.Add(item);
                else
                    DeleteWebLoadedNavItem(item.Items, filePath, childNavItems);
            }
        }

        #endregion

        #region Enterprise

        /// <summary>
        /// Keeps the enterprise projects of the Gantt service in GanttService.xml (in the
        /// application's data folder): updated projects replace their entry by ID, deleted ones
        /// leave.
        /// </summary>
        private void UpdateGanttServiceXML(List<ProjectModel> projects, OperationType operationType)
        {
            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PortfolioProjectSolo", "GanttService.xml");
            var saved = File.Exists(filePath) ? XMLSerializer.Deserialize<List<ProjectModel>>(File.ReadAllText(filePath)) : new List<ProjectModel>();
            var ids = projects.Select(t => t.ID).ToList();
            saved.RemoveAll(t => ids.Contains(t.ID));
            if (operationType == OperationType.Update)
                saved.AddRange(projects);
            File.WriteAllText(filePath, XMLSerializer.Serialize(saved));
        }

        #endregion
    }

    /// <summary>
    /// What UpdateGanttServiceXML does with the projects it is given.
    /// </summary>
    public enum OperationType
    {
        Update,
        Delete
    }
}
