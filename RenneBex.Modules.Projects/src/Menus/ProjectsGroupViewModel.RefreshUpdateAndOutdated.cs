/*
 * Brings the project navigation tree in line with a freshly reloaded tree and finds nodes marked
 * as outdated. AddReloadedNavItemsToDictionary indexes the reloaded nodes by Proj_Id in
 * ReloadedNavItems. The per-type update methods then look each existing node up there. On a match
 * they copy the reloaded data into the existing ProjectsItem and NavigationItem; otherwise they
 * detach the node from its parent. Three recursive searches gather nodes whose status is OutDated
 * and whose UniqueReferenceId matches a given project, and the files search also tests whether the
 * backing file can be opened exclusively. ReloadedNavItems must be filled before the update
 * methods run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Prism.Commands;
using RenneBex.Infrastructure;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;

namespace RenneBex.Modules.Projects.Menus
{
    /// <summary>
    /// This class will be used as the view model for ProjectsGroupView in Project module.
    /// </summary>
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        /// <summary>
        /// Handles one existing node after a refresh. A node whose Proj_Id is in ReloadedNavItems
        /// is updated in place. Any other node is removed from its parent, and
        /// IsDeletedNavItemAddedToOpen is set if it is the node passed as navItem.
        /// </summary>
        private void UpdateSQLiteNavItemAfterRefresh(NavigationItem item, bool IsFolderNode, NavigationItem navItem)
        {
            ProjectsItem projItem = item.DataItem as ProjectsItem;
            ProjectsItem parentItem = null;
            // item.DataItem must be a ProjectsItem, or projItem is null and this lookup throws
            // NullReferenceException. The key is the same Proj_Id string form that
            // AddReloadedNavItemsToDictionary uses.
            if (ReloadedNavItems.ContainsKey(projItem.Proj_Id.ToString()))
            {
                NavigationItem reloadedNavItem = ReloadedNavItems[projItem.Proj_Id.ToString()];
                // UpdateProjectsItem runs first because UpdateNavigationItem reads Caption,
                // UniqueNodeId, Path, NodeType and StatusType from projItem; in the reverse order
                // the navigation item would get the stale values.
                UpdateProjectsItem(reloadedNavItem.DataItem as ProjectsItem, projItem, IsFolderNode);

                UpdateNavigationItem(reloadedNavItem, projItem, item);
            }
            else
            {
                // With no reloaded counterpart, the node is dropped. ParentNavigationItem is read
                // right after GetParentNodeForCurrentNode, so the two work as a pair.
                GetParentNodeForCurrentNode(Items, item);
                if (ParentNavigationItem != null)
                {
                    parentItem = ParentNavigationItem.DataItem as ProjectsItem;
                    // The node is removed from both the view collection and the parent's Children
                    // so the navigation tree and the data tree stay matched. When
                    // ParentNavigationItem is null, the node stays where it is.
                    ParentNavigationItem.Items.Remove(item);
                    parentItem.Children.Remove(item.DataItem as ProjectsItem);
                }

                // Compares against the UniqueNodeId of navItem's data item, so navItem.DataItem
                // must also be a ProjectsItem.
                if (projItem.UniqueNodeId == (navItem.DataItem as ProjectsItem).UniqueNodeId)
                {
                    IsDeletedNavItemAddedToOpen = true;
                }
            }
        }

        /// <summary>
        /// Same reconciliation as the SQLite variant, but without the check against a separately
        /// passed node, so no flag is raised when a node is removed.
        /// </summary>
        private void UpdateMPPNavItemAfterRefresh(NavigationItem item, bool IsFolderNode)
        {
            ProjectsItem projItem = item.DataItem as ProjectsItem;
            ProjectsItem parentItem = null;
            if (ReloadedNavItems.ContainsKey(projItem.Proj_Id.ToString()))
            {
                NavigationItem reloadedNavItem = ReloadedNavItems[projItem.Proj_Id.ToString()];
                UpdateProjectsItem(reloadedNavItem.DataItem as ProjectsItem, projItem, IsFolderNode);

                UpdateNavigationItem(reloadedNavItem, projItem, item);
            }
            else
            {
                GetParentNodeForCurrentNode(Items, item);
                if (ParentNavigationItem != null)
                {
                    parentItem = ParentNavigationItem.DataItem as ProjectsItem;
                    ParentNavigationItem.Items.Remove(item);
                    parentItem.Children.Remove(item.DataItem as ProjectsItem);
                }
            }
        }

        /// <summary>
        /// Rewrites the existing navigation node from the already-updated projItem and links it to
        /// its reloaded counterpart through RefId.
        /// </summary>
        private void UpdateNavigationItem(NavigationItem reloadedNavItem, ProjectsItem projItem, NavigationItem navItem)
        {
            // Every refresh gives the node a new NodeId, while RefId keeps pointing at the
            // reloaded node's NodeId.
            navItem.NodeId = Guid.NewGuid().ToString();
            navItem.Caption = projItem.Caption;
            // The callers have already given projItem a non-empty UniqueNodeId, so the new-Guid
            // fallback only applies for other callers.
            navItem.UniqueNodeID = string.IsNullOrEmpty(projItem.UniqueNodeId) ? Guid.NewGuid().ToString() : projItem.UniqueNodeId;
            navItem.ExpandedImagePath = GetExpandedIconImagePath(projItem);
            navItem.CollapsedImagePath = GetCollapsedIconImagePath(projItem);
            navItem.CanNavigate = true;
            navItem.NavigationPath = "ProjectsView";
            navItem.DataItem = projItem;
            // An empty or missing path gives a null tooltip rather than an empty string.
            navItem.ToolTip = string.IsNullOrEmpty(projItem.Path) ? null : projItem.Path;
            navItem.RefId = reloadedNavItem.NodeId;
            // The drag and drop flags are recomputed from the new NodeType and StatusType, so a
            // status change can change whether the node may be dragged or dropped on.
            navItem.IsDraggable = GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType);
            navItem.IsDropTarget = GetDragDropPropertyValues(projItem.NodeType, DragDropType.DropTarget, projItem.StatusType);
        }

        /// <summary>
        /// Copies the reloaded project's fields onto the existing item so that bindings on that
        /// instance keep working. A few fields are derived rather than copied.
        /// </summary>
        private void UpdateProjectsItem(ProjectsItem reloadedProjItem, ProjectsItem projectItem, bool IsFolderNode)
        {
            projectItem.NodeId = reloadedProjItem.NodeId.ToString();
            projectItem.Caption = reloadedProjItem.Caption;
            projectItem.UniqueNodeId = string.IsNullOrEmpty(reloadedProjItem.UniqueNodeId) ? Guid.NewGuid().ToString() : reloadedProjItem.UniqueNodeId;
            projectItem.UniqueReferenceId = reloadedProjItem.UniqueReferenceId;
            // NodeType goes through GetNodeType together with IsFolderNode rather than being
            // copied as is.
            projectItem.NodeType = GetNodeType(reloadedProjItem.NodeType, IsFolderNode);
            projectItem.ProjectType = reloadedProjItem.ProjectType;
            projectItem.Path = GetProjectPath(reloadedProjItem);
            // RefId ties the existing item to the reloaded item's NodeId, the same link
            // UpdateNavigationItem sets on the navigation node.
            projectItem.RefId = reloadedProjItem.NodeId;
            // The status is always set to Current, whatever the reloaded item holds. This is how a
            // refreshed item leaves the OutDated state that the searches below look for.
            projectItem.StatusType = StatusTypes.Current;
            projectItem.LastUpdated = reloadedProjItem.LastUpdated;

            // The remaining schedule, cost and identity fields are assigned one to one. Proj_Id is
            // unchanged in effect, because the lookup matched on it.
            projectItem.Wbs_Project_Id = reloadedProjItem.Wbs_Project_Id;
            projectItem.Proj_Id = reloadedProjItem.Proj_Id;
            projectItem.Project_ID = reloadedProjItem.Project_ID;
            projectItem.Project_Name = reloadedProjItem.Project_Name;
            projectItem.Planned_Start_Date = reloadedProjItem.Planned_Start_Date;
            projectItem.Scheduled_Finish_Date = reloadedProjItem.Scheduled_Finish_Date;
            projectItem.Actual_Start = reloadedProjItem.Actual_Start;
            projectItem.Actual_Finish = reloadedProjItem.Actual_Finish;
            projectItem.Must_Finish_By = reloadedProjItem.Must_Finish_By;
            projectItem.At_Completion_Duration = reloadedProjItem.At_Completion_Duration;
            projectItem.Remaining_Duration = reloadedProjItem.Remaining_Duration;
            projectItem.Actual_Duration = reloadedProjItem.Actual_Duration;
            projectItem.Added_By = reloadedProjItem.Added_By;
            projectItem.Date_Added = reloadedProjItem.Date_Added;
            projectItem.Data_Date = reloadedProjItem.Data_Date;
            projectItem.Original_Budget = reloadedProjItem.Original_Budget;
            projectItem.Parent_WBS = reloadedProjItem.Parent_WBS;
            projectItem.Baseline_Start_Date = reloadedProjItem.Baseline_Start_Date;
            projectItem.Baseline_Finish_Date = reloadedProjItem.Baseline_Finish_Date;
            projectItem.Baseline_Duration = reloadedProjItem.Baseline_Duration;
            projectItem.Total_Float = reloadedProjItem.Total_Float;
            projectItem.Actual_Labor_Cost = reloadedProjItem.Actual_Labor_Cost;
            projectItem.Actual_Labor_Unit = reloadedProjItem.Actual_Labor_Unit;
            projectItem.Actual_material_Cost = reloadedProjItem.Actual_material_Cost;
            projectItem.Actual_Non_Labour_Cost = reloadedProjItem.Actual_Non_Labour_Cost;
            projectItem.Actual_Non_Labour_Unit = reloadedProjItem.Actual_Non_Labour_Unit;
            projectItem.Actual_Expense_Cost = reloadedProjItem.Actual_Expense_Cost;
            projectItem.Calendar_ID = reloadedProjItem.Calendar_ID;
            projectItem.Budget_Expense_Cost = reloadedProjItem.Budget_Expense_Cost;
            projectItem.Budget_Labor_Cost = reloadedProjItem.Budget_Labor_Cost;
            projectItem.Budget_Labor_Unit = reloadedProjItem.Budget_Labor_Unit;
            projectItem.Budget_Material_Cost = reloadedProjItem.Budget_Material_Cost;
            projectItem.Budget_Non_Labor_Unit = reloadedProjItem.Budget_Non_Labor_Unit;
            projectItem.Budget_Non_Labor_cost = reloadedProjItem.Budget_Non_Labor_cost;
            projectItem.Calendar_Name = reloadedProjItem.Calendar_Name;
            projectItem.Project_Category_Type = reloadedProjItem.Project_Category_Type;
            projectItem.Project_Location = reloadedProjItem.Project_Location;
            projectItem.ProjectFlag = reloadedProjItem.ProjectFlag;
            projectItem.ParentProjIds = reloadedProjItem.ParentProjIds;
        }

        /// <summary>
        /// Walks the reloaded tree depth first, parents before children. When a Proj_Id repeats,
        /// the first node met wins. For example, a parent and a child both with Proj_Id 7 leave
        /// only the parent in the dictionary. The dictionary is not cleared here.
        /// </summary>
        private void AddReloadedNavItemsToDictionary(ObservableCollection<NavigationItem> items)
        {
            foreach (var item in items)
            {
                var projItem = item.DataItem as ProjectsItem;
                if (!ReloadedNavItems.ContainsKey(projItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(projItem.Proj_Id.ToString(), item);
                }
                AddReloadedNavItemsToDictionary(item.Items);
            }
        }

        /// <summary>
        /// Collects, in pre-order, every node below the portfolio folder that is OutDated and
        /// shares projItem's UniqueReferenceId, for the four listed project types. Nodes of other
        /// types are skipped, but their children are still searched.
        /// </summary>
        private void GetOutdatedNavItemsUnderPortfolioFolder(ObservableCollection<NavigationItem> navItemsForPortfolioFolder, ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderPortfolioFolder)
        {
            foreach (var item in navItemsForPortfolioFolder)
            {
                ProjectsItem dataItem = item.DataItem as ProjectsItem;

                if (dataItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderPortfolioFolder.Add(item);
                    }
                }
                else if (dataItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderPortfolioFolder.Add(item);
                    }
                }
                else if (dataItem.ProjectType == ProjectTypes.XER)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderPortfolioFolder.Add(item);
                    }
                }
                else if (dataItem.ProjectType == ProjectTypes.MPP)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderPortfolioFolder.Add(item);
                    }
                }

                // Recursion happens after the node's own check, so a matching parent is added
                // before its matching children.
                GetOutdatedNavItemsUnderPortfolioFolder(item.Items, projItem, outdatedNavItemsUnderPortfolioFolder);
            }
        }

        /// <summary>
        /// Applies the same test as the portfolio search to the given subtree. The later checks are
        /// separate ifs, but a node has only one ProjectType, so at most one branch adds it.
        /// </summary>
        private void GetOutdatedNavItemsUnderOpen(ObservableCollection<NavigationItem> items, ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderOpen)
        {
            foreach (var item in items)
            {
                ProjectsItem dataItem = item.DataItem as ProjectsItem;

                if (dataItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderOpen.Add(item);
                    }
                }
                else if (dataItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderOpen.Add(item);
                    }
                }

                if (dataItem.ProjectType == ProjectTypes.XER)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderOpen.Add(item);
                    }
                }

                if (dataItem.ProjectType == ProjectTypes.MPP)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderOpen.Add(item);
                    }
                }

                GetOutdatedNavItemsUnderOpen(item.Items, projItem, outdatedNavItemsUnderOpen);
            }
        }

        /// <summary>
        /// Collects outdated file nodes that match projItem's UniqueReferenceId. SQLite nodes must
        /// be Files_SQLite_Folder nodes. MSSQL, MPP and XER nodes must be Files_File nodes, and for
        /// MSSQL and MPP the file must also be free to open.
        /// </summary>
        private void GetOutdatedNavItemsUnderFiles(ObservableCollection<NavigationItem> navItems, ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderFiles)
        {
            foreach (var item in navItems)
            {
                ProjectsItem dataItem = item.DataItem as ProjectsItem;

                if (dataItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.NodeType == NodeTypes.Files_SQLite_Folder && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderFiles.Add(item);
                    }
                }

                if (dataItem.ProjectType == ProjectTypes.P6_MSSQL || dataItem.ProjectType == ProjectTypes.MPP)
                {
                    if (dataItem.NodeType == NodeTypes.Files_File)
                    {
                        // The lock test runs before the reference and status comparison, so a
                        // locked file of any other project also shows the message. A locked file
                        // is never collected, even when it is outdated. A null or empty Path makes
                        // the FileInfo constructor throw.
                        FileInfo fileInfo = new FileInfo(dataItem.Path);
                        if (IsFileLocked(fileInfo))
                        {
                            MsgBox.Show(ResourceStrings.Message_Reading_File, ResourceStrings.Message_File_Being_Used_By_Another, Infrastructure.Dialogs.MessageBoxButtons.OK);
                        }
                        else if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.StatusType == StatusTypes.OutDated)
                        {
                            outdatedNavItemsUnderFiles.Add(item);
                        }
                    }
                }

                if (dataItem.ProjectType == ProjectTypes.XER)
                {
                    if (dataItem.UniqueReferenceId == projItem.UniqueReferenceId && dataItem.NodeType == NodeTypes.Files_File && dataItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderFiles.Add(item);
                    }
                }

                GetOutdatedNavItemsUnderFiles(item.Items, projItem, outdatedNavItemsUnderFiles);
            }
        }

        /// <summary>
        /// Tries to open the file for reading with no sharing, and treats any IOException as
        /// locked. FileNotFoundException is an IOException, so a missing file also returns true.
        /// Other exceptions, such as UnauthorizedAccessException, are not caught.
        /// </summary>
        protected virtual bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // Closing the stream in finally keeps the check itself from holding the file after
                // it returns.
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// The base notifications run first. NewFolderCommand is added so that its enabled state is
        /// re-evaluated along with them.
        /// </summary>
        protected override void RaiseCanExecuteEvents()
        {
            base.RaiseCanExecuteEvents();
            NewFolderCommand.RaiseCanExecuteChanged();
        }
    }
}
