/*
 * Builds and refreshes the project navigation tree for enterprise data: it turns an SQLite project
 * file into a root node whose child nodes come from the file's table rows, updates existing nodes
 * in place from freshly reloaded items, removes nodes whose project no longer reloads, and walks
 * the trees to collect outdated nodes. The methods share ReloadedNavItems and ReloadedProjItems,
 * two dictionaries keyed by the Proj_Id text. CreateSQLiteNavItemEnterprise writes to them and
 * UpdateNodeAfterRefreshEnterprise reads them to choose between updating and removing a node. The
 * removal path reads ParentNavigationItem and CurrentNavigationItem, so
 * GetParentNodeForCurrentNode must run first.
 */
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Application = System.Windows.Application;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region Enterprise Methods

        /// <summary>
        /// Returns a new root node for the SQLite source item, with one child per top-level table
        /// row, or null when the file yields no rows. The source item and its nav node are left
        /// untouched; a separate copy is built and registered.
        /// </summary>
        private NavigationItem CreateSQLiteNavItemEnterprise(NavigationItem eachNavItem, List<ProjectModel> existingProjectList)
        {
            var eachProjItem = eachNavItem.DataItem as ProjectsItem;
            List<ProjectsItem> tableData = new List<ProjectsItem>();
            NavigationItem sqlLiteNavItem = null;
            // The root's LastUpdated takes whatever the reader returns for the source item, so it
            // may be null.
            DateTime? lastModifiedTime = _projectReader.GetLastModifiedTimeSQLite(eachProjItem);
            FileInfo eachFile = new FileInfo(eachProjItem.Path);
            // The copy gets a fresh NodeId, Current status and Proj_Id 0. The outdated-node walks
            // below treat a P6_SQLite item with Proj_Id 0 as a root entry.
            ProjectsItem newProjItem = new ProjectsItem
            {
                NodeId = Guid.NewGuid().ToString(),
                UniqueNodeId = eachProjItem.UniqueNodeId,
                UniqueReferenceId = eachProjItem.UniqueReferenceId,
                Caption = eachProjItem.Caption,
                NodeType = eachProjItem.NodeType,
                ProjectType = eachProjItem.ProjectType,
                Path = eachProjItem.Path,
                StatusType = StatusTypes.Current,
                Proj_Id = 0,
                LastUpdated = lastModifiedTime,
                SQLitePath = eachProjItem.SQLitePath
            };

            // Only the root node shows the file path as its tooltip; child nodes built in the loop
            // get a null tooltip.
            sqlLiteNavItem = new NavigationItem
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = newProjItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(newProjItem),
                CollapsedImagePath = GetCollapsedIconImagePath(newProjItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = newProjItem,
                ToolTip = newProjItem.Path,
                IsDraggable = GetDragDropPropertyValues(newProjItem.NodeType, DragDropType.Draggable, newProjItem.StatusType),
                IsDropTarget = GetDragDropPropertyValues(newProjItem.NodeType, DragDropType.DropTarget, newProjItem.StatusType),
            };

            // The key is the source item's Proj_Id, not the copy's (which is 0). The first
            // registration for a key wins, so a later build with the same key leaves the earlier
            // node in place. Both dictionaries are written under the same key so lookups in either
            // line up.
            if (!ReloadedNavItems.ContainsKey(eachProjItem.Proj_Id.ToString()))
            {
                ReloadedNavItems.Add(eachProjItem.Proj_Id.ToString(), sqlLiteNavItem);
                ReloadedProjItems.Add(eachProjItem.Proj_Id.ToString(), newProjItem);
            }
            var newNodeType = NodeTypes.Files_SQLite_Folder;


            // The file is found by its full path; eachFile is used only to get that path.
            tableData = _projectReader.GetSqlLiteTableData(eachFile.FullName);

            // The root entries registered above stay in the reload dictionaries even when no rows
            // come back and null is returned.
            if (tableData.Count == 0)
            {
                return null;
            }

            // This runs before the loop, which copies each row's UniqueNodeId into the nodes it
            // builds.
            SetProjectUniqueId(tableData, existingProjectList);

            // Parents of all nodes will have Parent_WBS = 0
            List<ProjectsItem> parentWbsCollection = tableData.Where(t => t.Parent_WBS == 0).ToList();

            // With no row at Parent_WBS 0, every row becomes a top-level child. For example, rows
            // with Parent_WBS 5, 5 and 7 all become direct children of the root.
            if (parentWbsCollection.Count == 0) // if a WBS structure does not exist for project
            {
                parentWbsCollection = tableData;
            }

            foreach (var eachParent in parentWbsCollection)
            {
                NavigationItem projectsItem = null;
                ProjectsItem parentProjItem;
                // A row is a leaf when no other row names its Wbs_Project_Id as Parent_WBS;
                // otherwise it is a folder. For example, a row with Wbs_Project_Id 10 becomes a
                // folder if any row has Parent_WBS 10. The Files_ or Files_SQLite_ family follows
                // the source item's node type.
                if (tableData.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                {

                    if (eachProjItem.NodeType == NodeTypes.Files_Folder)
                    {
                        newNodeType = NodeTypes.Files_File;
                    }
                    else
                    {
                        newNodeType = NodeTypes.Files_SQLite_File;
                    }
                }
                else
                {
                    if (eachProjItem.NodeType == NodeTypes.Files_Folder)
                    {
                        newNodeType = NodeTypes.Files_Folder;

                    }
                    else
                    {
                        newNodeType = NodeTypes.Files_SQLite_Folder;

                    }

                }
                // The caption is chosen inside this call from the row's own project type, before
                // the type is overwritten below.
                parentProjItem = GetProjectItemsEnterprise(newNodeType, eachParent);
                if (PortfolioUser.UserRole == Role.Organizer)
                {
                    // Only Organizers get a generated GUID, and only when the row has no
                    // UniqueNodeId; other roles keep the value as copied, empty or not.
                    parentProjItem.UniqueNodeId = string.IsNullOrEmpty(parentProjItem.UniqueNodeId) ? Guid.NewGuid().ToString() : parentProjItem.UniqueNodeId;
                }
                // Every child built here is marked P6_SQLite, whatever project type the row
                // carried.
                parentProjItem.ProjectType = ProjectTypes.P6_SQLite;
                // The data tree (Children) and the navigation tree (Items) are grown in step, so
                // each child ProjectsItem has a matching NavigationItem.
                newProjItem.Children.Add(parentProjItem);
                projectsItem = new NavigationItem
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = parentProjItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(parentProjItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(parentProjItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = parentProjItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(parentProjItem.NodeType, DragDropType.Draggable, parentProjItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(parentProjItem.NodeType, DragDropType.DropTarget, parentProjItem.StatusType),
                };
                sqlLiteNavItem.Items.Add(projectsItem);

                // Children register under their row's Proj_Id. If several rows share a Proj_Id,
                // only the first row's node is stored.
                if (!ReloadedNavItems.ContainsKey(parentProjItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(parentProjItem.Proj_Id.ToString(), projectsItem);
                    ReloadedProjItems.Add(parentProjItem.Proj_Id.ToString(), parentProjItem);
                }
                // The whole table is passed on, not just this parent's rows, so the traversal can
                // find descendants at any depth under this child node.
                TraverseProjectItemCollectionEnterprise(tableData, projectsItem);
            }
            // This runs after all children are attached, so the path is set across the complete
            // subtree.
            SetSQLiteFilePath(newProjItem.Children, newProjItem);

            // The copy's Proj_Id is 0, so the id passed here is always "0".
            SetParentProjIdForUDF(newProjItem, newProjItem.Proj_Id.ToString());
            return sqlLiteNavItem;
        }

        /// <summary>
        /// Makes a new ProjectsItem from a table row with a fresh NodeId and the given node type.
        /// The caption is the row's Caption for DB_Project rows and its Project_Name for all
        /// others. StatusType, SQLitePath, LastUpdated and Children are not copied, so they keep
        /// the defaults of a new ProjectsItem.
        /// </summary>
        private static ProjectsItem GetProjectItemsEnterprise(NodeTypes parentNodeType, ProjectsItem eachParent)
        {
            return new ProjectsItem
            {
                UniqueNodeId = eachParent.UniqueNodeId,
                NodeId = Guid.NewGuid().ToString(),
                Caption = eachParent.ProjectType == ProjectTypes.DB_Project ? eachParent.Caption : eachParent.Project_Name,
                NodeType = parentNodeType,
                ProjectType = eachParent.ProjectType,
                Path = eachParent.Path,
                Wbs_Project_Id = eachParent.Wbs_Project_Id,
                Proj_Id = eachParent.Proj_Id,
                Project_ID = eachParent.Project_ID,
                Project_Name = eachParent.Project_Name,
                Planned_Start_Date = eachParent.Planned_Start_Date,
                Scheduled_Finish_Date = eachParent.Scheduled_Finish_Date,
                Actual_Start = eachParent.Actual_Start,
                Actual_Finish = eachParent.Actual_Finish,
                Must_Finish_By = eachParent.Must_Finish_By,
                At_Completion_Duration = eachParent.At_Completion_Duration,
                Remaining_Duration = eachParent.Remaining_Duration,
                Actual_Duration = eachParent.Actual_Duration,
                Added_By = eachParent.Added_By,
                Date_Added = eachParent.Date_Added,
                Data_Date = eachParent.Data_Date,
                Original_Budget = eachParent.Original_Budget,
                Parent_WBS = eachParent.Parent_WBS,
                Baseline_Start_Date = eachParent.Baseline_Start_Date,
                Baseline_Finish_Date = eachParent.Baseline_Finish_Date,
                Baseline_Duration = eachParent.Baseline_Duration,
                Total_Float = eachParent.Total_Float,
                Actual_Labor_Cost = eachParent.Actual_Labor_Cost,
                Actual_Labor_Unit = eachParent.Actual_Labor_Unit,
                Actual_material_Cost = eachParent.Actual_material_Cost,
                Actual_Non_Labour_Cost = eachParent.Actual_Non_Labour_Cost,
                Actual_Non_Labour_Unit = eachParent.Actual_Non_Labour_Unit,
                Actual_Expense_Cost = eachParent.Actual_Expense_Cost,
                Budget_Expense_Cost = eachParent.Budget_Expense_Cost,
                Budget_Labor_Cost = eachParent.Budget_Labor_Cost,
                Budget_Labor_Unit = eachParent.Budget_Labor_Unit,
                Budget_Material_Cost = eachParent.Budget_Material_Cost,
                Budget_Non_Labor_Unit = eachParent.Budget_Non_Labor_Unit,
                Budget_Non_Labor_cost = eachParent.Budget_Non_Labor_cost,
                Calendar_ID = eachParent.Calendar_ID,
                Calendar_Name = eachParent.Calendar_Name,
                ProjectFlag = eachParent.ProjectFlag,
                Project_Category_Type = eachParent.Project_Category_Type,
                Project_Location = eachParent.Project_Location,
                MSSQlServer = eachParent.MSSQlServer,
                UniqueReferenceId = eachParent.UniqueReferenceId,
            };
        }

        /// <summary>
        /// Function overloading for GetProjectItemsEnterprise(), this function avoids redundant assignment of certain properties.
        /// </summary>
        private static ProjectsItem GetProjectItemsEnterprise(ProjectsItem newProjItem, ProjectsItem eachParent)
        {
            // This changes the passed item and returns that same instance. The caption rule looks
            // at eachParent's project type, but the name it uses comes from newProjItem itself.
            if (eachParent.ProjectType != ProjectTypes.DB_Project)
            {
                newProjItem.Caption = newProjItem.Project_Name;
            }
            newProjItem.NodeType = eachParent.NodeType;
            newProjItem.ProjectType = eachParent.ProjectType;
            newProjItem.Path = eachParent.Path;
            newProjItem.SQLitePath = eachParent.SQLitePath;
            newProjItem.MSSQlServer = eachParent.MSSQlServer;
            return newProjItem;
        }

        /// <summary>
        /// Overwrites a nav node's display fields from its data item. An empty path gives a null
        /// tooltip rather than an empty one.
        /// </summary>
        private void UpdateNavigationItemEnterprise(NavigationItem navItem, ProjectsItem projItem)
        {
            navItem.Caption = projItem.Caption;
            navItem.ExpandedImagePath = GetExpandedIconImagePath(projItem);
            navItem.CollapsedImagePath = GetCollapsedIconImagePath(projItem);
            navItem.CanNavigate = true;
            navItem.NavigationPath = "ProjectsView";
            navItem.DataItem = projItem;
            navItem.ToolTip = String.IsNullOrEmpty(projItem.Path) ? null : projItem.Path;
            navItem.IsDraggable = GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType);
            navItem.IsDropTarget = GetDragDropPropertyValues(projItem.NodeType, DragDropType.DropTarget, projItem.StatusType);
        }

        /// <summary>
        /// Copies reloaded data into the existing item in place, so its NodeId, NodeType,
        /// ProjectType and Children stay as they were. RefId is set to the reloaded item's NodeId,
        /// which links the two.
        /// </summary>
        private void UpdateProjectsItemEnterprise(ProjectsItem reloadedProjItem, ProjectsItem projectItem, bool IsReload, bool IsUnderFiles)
        {
            if (PortfolioUser.UserRole == Role.Organizer)
            {
                // Outside an Organizer reload, the existing UniqueNodeId is kept even if the
                // reloaded item has another value.
                if (IsReload)
                {
                    projectItem.UniqueNodeId = String.IsNullOrEmpty(reloadedProjItem.UniqueNodeId) ? Guid.NewGuid().ToString() : reloadedProjItem.UniqueNodeId;
                }
            }
            projectItem.Caption = reloadedProjItem.Caption;
            projectItem.Path = GetProjectPath(reloadedProjItem);
            projectItem.RefId = reloadedProjItem.NodeId;
            // Status is reset to Current unconditionally, which takes the item out of the outdated
            // searches below.
            projectItem.StatusType = StatusTypes.Current;
            projectItem.LastUpdated = GetLastModifiedTime(reloadedProjItem);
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
        /// Refreshes one node after a reload. If its Proj_Id was reloaded, the node is updated in
        /// place; otherwise it is removed from its parent. For the User role it also records the
        /// change in updatedProjectList or deletedProjectList, at most once per Proj_Id.
        /// </summary>
        private void UpdateNodeAfterRefreshEnterprise(NavigationItem item, List<ProjectModel> existingProjectList, List<ProjectModel> updatedProjectList, List<ProjectModel> deletedProjectList)
        {
            var outdatedProjItem = item.DataItem as ProjectsItem;
            ProjectsItem CurrentProjItem = null;
            if (ReloadedProjItems.ContainsKey(outdatedProjItem.Proj_Id.ToString()))
            {
                ProjectsItem reloadedProjItem = ReloadedProjItems[outdatedProjItem.Proj_Id.ToString()];
                // Dispatcher.Invoke runs the update on the UI thread and waits for it to finish,
                // so the bound objects are changed there before the role checks below run.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateProjectsItemEnterprise(reloadedProjItem, outdatedProjItem, false, false);
                    UpdateNavigationItemEnterprise(item, outdatedProjItem);
                });
                if (PortfolioUser.UserRole == Role.User)
                {
                    // A project already in updatedProjectList is skipped. A new model is added
                    // only when existingProjectList already holds that Proj_Id, after its values
                    // are copied onto it.
                    if (!updatedProjectList.Any(t => t.Proj_Id == outdatedProjItem.Proj_Id))
                    {
                        ProjectModel updatedProject = GetProjectModel(outdatedProjItem, null);
                        var existingProject = existingProjectList.Where(t => t.Proj_Id == updatedProject.Proj_Id).FirstOrDefault();
                        if (existingProject != null)
                        {
                            UpdateProjectModel(updatedProject, existingProject);
                            updatedProjectList.Add(updatedProject);
                        }
                    }
                }
            }
            else
            {
                // The parent is read from ParentNavigationItem afterwards, so this lookup has to
                // come first. Nothing is removed when no parent is found.
                GetParentNodeForCurrentNode(Items, item);
                if (ParentNavigationItem != null)
                {
                    CurrentProjItem = ParentNavigationItem.DataItem as ProjectsItem;
                    // The node is removed from both the navigation tree and the parent's data
                    // children, keeping the two trees matched.
                    ParentNavigationItem.Items.Remove(item);
                    CurrentProjItem.Children.Remove(item.DataItem as ProjectsItem);
                    if (PortfolioUser.UserRole == Role.Organizer)
                    {
                        // If the removed project is the one in CurrentNavigationItem, that item is
                        // flagged as deleted.
                        var navItem = CurrentNavigationItem.DataItem as ProjectsItem;
                        if (navItem.Proj_Id == (item.DataItem as ProjectsItem).Proj_Id)
                        {
                            navItem.IsDeleted = true;
                        }
                    }
                    if (PortfolioUser.UserRole == Role.User)
                    {
                        if (!deletedProjectList.Any(t => t.Proj_Id == outdatedProjItem.Proj_Id))
                        {

                            // Only projects listed in existingProjectList are reported as deleted.
                            // The current-item flag and IsDeletedNavItemAddedToOpen are set only
                            // in that case.
                            ProjectModel deletedProject = existingProjectList.Where(t => t.Proj_Id == outdatedProjItem.Proj_Id).FirstOrDefault();
                            if (deletedProject != null)
                            {
                                deletedProjectList.Add(deletedProject);
                                var navItem = CurrentNavigationItem.DataItem as ProjectsItem;
                                if (navItem.Proj_Id == deletedProject.Proj_Id)
                                {
                                    navItem.IsDeleted = true;
                                    IsDeletedNavItemAddedToOpen = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This version updates or removes a node without recording anything in project lists, and
        /// passes IsReload on so an Organizer reload can take the reloaded UniqueNodeId.
        /// </summary>
        private void UpdateNodeAfterRefreshEnterprise(NavigationItem item, bool IsReload)
        {
            var outdatedProjItem = item.DataItem as ProjectsItem;
            ProjectsItem CurrentProjItem = null;
            if (ReloadedProjItems.ContainsKey(outdatedProjItem.Proj_Id.ToString()))
            {
                ProjectsItem reloadedProjItem = ReloadedProjItems[outdatedProjItem.Proj_Id.ToString()];
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateProjectsItemEnterprise(reloadedProjItem, outdatedProjItem, IsReload, false);
                    UpdateNavigationItemEnterprise(item, outdatedProjItem);
                });
            }
            else
            {
                GetParentNodeForCurrentNode(Items, item);
                if (ParentNavigationItem != null)
                {
                    CurrentProjItem = ParentNavigationItem.DataItem as ProjectsItem;
                    ParentNavigationItem.Items.Remove(item);
                    CurrentProjItem.Children.Remove(item.DataItem as ProjectsItem);
                }
                // This check runs whether or not a parent node was found above.
                if (PortfolioUser.UserRole == Role.Organizer)
                {
                    var navItem = CurrentNavigationItem.DataItem as ProjectsItem;
                    if (navItem.Proj_Id == (item.DataItem as ProjectsItem).Proj_Id)
                    {
                        navItem.IsDeleted = true;
                    }
                }
            }
        }
               
        /// <summary>
        /// Walks the portfolio subtree depth first and sorts outdated nodes of the same project
        /// type as projItem into two result lists. A reload-all matches on UniqueReferenceId alone.
        /// Otherwise, Proj_Id 0 items of type P6_MSSQL or P6_SQLite go to the root list, and other
        /// items must also share projItem's UniqueNodeId or Proj_Id.
        /// </summary>
        private void GetOutdatedNavItemsUnderPortfolioFolderEnterprise(ObservableCollection<NavigationItem> navItemsForPortfolioFolder, ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderPortfolioFolder, bool IsReloadAll, List<NavigationItem> outdatedPortfolioRootNavItems)
        {
            foreach (NavigationItem eachNavItem in navItemsForPortfolioFolder)
            {
                var eachProjItem = eachNavItem.DataItem as ProjectsItem;

                if (eachProjItem.ProjectType == projItem.ProjectType)
                {
                    if (eachProjItem.ProjectType == ProjectTypes.P6_SQLite || eachProjItem.ProjectType == ProjectTypes.MPP || eachProjItem.ProjectType == ProjectTypes.DB_Project)
                    {
                        FileInfo eachFile = new FileInfo(eachProjItem.Path);
                        // The continue also skips the recursive call at the end of the loop, so
                        // nothing below a node with a locked file is visited.
                        if (IsFileLocked(eachFile))
                        {
                            continue;
                        }
                    }
                    if (IsReloadAll)
                    {
                        if (eachProjItem.UniqueReferenceId == projItem.UniqueReferenceId && eachProjItem.StatusType == StatusTypes.OutDated)
                        {
                            outdatedNavItemsUnderPortfolioFolder.Add(eachNavItem);
                        }
                    }
                    else
                    {
                        // For example, an outdated P6_SQLite root copy with Proj_Id 0 and the same
                        // UniqueReferenceId goes to outdatedPortfolioRootNavItems, even if its
                        // UniqueNodeId differs from projItem's.
                        if (eachProjItem.Proj_Id == 0 && (eachProjItem.ProjectType == ProjectTypes.P6_MSSQL || eachProjItem.ProjectType == ProjectTypes.P6_SQLite))
                        {
                            if (eachProjItem.UniqueReferenceId == projItem.UniqueReferenceId && eachProjItem.StatusType == StatusTypes.OutDated)
                            {
                                outdatedPortfolioRootNavItems.Add(eachNavItem);
                            }
                        }
                        else if (eachProjItem.UniqueNodeId == projItem.UniqueNodeId || eachProjItem.Proj_Id == projItem.Proj_Id)
                        {
                            if (eachProjItem.UniqueReferenceId == projItem.UniqueReferenceId && eachProjItem.StatusType == StatusTypes.OutDated)
                            {
                                outdatedNavItemsUnderPortfolioFolder.Add(eachNavItem);
                            }
                        }
                    }
                }
                // The walk descends into every node not skipped above, including nodes whose
                // project type did not match.
                GetOutdatedNavItemsUnderPortfolioFolderEnterprise(eachNavItem.Items, projItem, outdatedNavItemsUnderPortfolioFolder, IsReloadAll, outdatedPortfolioRootNavItems);
            }
        }

        /// <summary>
        /// Does the same search over the open-items tree, filling its own pair of result lists.
        /// Skipping a locked node here also skips that node's descendants.
        /// </summary>
        private void GetOutdatedNavItemsUnderOpenEnterprise(ObservableCollection<NavigationItem> items, ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderOpen, bool IsRelaodAll, List<NavigationItem> outdatedOpenRootNavItems)
        {
            foreach (NavigationItem eachNavItem in items)
            {
                var eachProjItem = eachNavItem.DataItem as ProjectsItem;
                if (eachProjItem.ProjectType == projItem.ProjectType)
                {
                    if (eachProjItem.ProjectType == ProjectTypes.P6_SQLite || eachProjItem.ProjectType == ProjectTypes.MPP || eachProjItem.ProjectType == ProjectTypes.DB_Project)
                    {
                        FileInfo eachFile = new FileInfo(eachProjItem.Path);
                        if (IsFileLocked(eachFile))
                        {
                            continue;
                        }
                    }

                    if (IsRelaodAll)
                    {
                        if (eachProjItem.UniqueReferenceId == projItem.UniqueReferenceId && eachProjItem.StatusType == StatusTypes.OutDated)
                        {
                            outdatedNavItemsUnderOpen.Add(eachNavItem);
                        }
                    }
                    else
                    {
                        if (eachProjItem.Proj_Id == 0 && (eachProjItem.ProjectType == ProjectTypes.P6_MSSQL || eachProjItem.ProjectType == ProjectTypes.P6_SQLite))
                        {
                            if (eachProjItem.UniqueReferenceId == projItem.UniqueReferenceId && eachProjItem.StatusType == StatusTypes.OutDated)
                            {
                                outdatedOpenRootNavItems.Add(eachNavItem);
                            }
                        }
                        else if (eachProjItem.UniqueNodeId == projItem.UniqueNodeId || eachProjItem.Proj_Id == projItem.Proj_Id)
                        {
                            if (eachProjItem.UniqueReferenceId == projItem.UniqueReferenceId && eachProjItem.StatusType == StatusTypes.OutDated)
                            {
                                outdatedNavItemsUnderOpen.Add(eachNavItem);
                            }
                        }
                    }
                }
                GetOutdatedNavItemsUnderOpenEnterprise(eachNavItem.Items, projItem, outdatedNavItemsUnderOpen, IsRelaodAll, outdatedOpenRootNavItems);
            }
        }

        /// <summary>
        /// Checks the single given node and does not recurse. It adds the node when it is outdated
        /// and points to the same source as projItem. For SQLite that means an equal SQLitePath
        /// ignoring case; for MSSQL it means equal connection strings from the reader, also
        /// ignoring case. Other project types add nothing.
        /// </summary>
        private void GetOutdatedChildrenForProject(ProjectsItem projItem, NavigationItem NavItem, List<NavigationItem> outdatedNavItems)
        {
            ProjectsItem selectedProjItem = NavItem.DataItem as ProjectsItem;

            if (projItem.ProjectType == ProjectTypes.P6_SQLite && projItem.SQLitePath.Equals(selectedProjItem.SQLitePath, StringComparison.OrdinalIgnoreCase)
                && selectedProjItem.StatusType == StatusTypes.OutDated)
            {
                outdatedNavItems.Add(NavItem);
                return;
            }

            else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                // The connection strings serve as reference ids here, so two MSSQL items count as
                // the same source exactly when these strings match.
                string newReferenceId = _projectReader.GetConnectionStringSQL(projItem);
                string existingReferenceId = _projectReader.GetConnectionStringSQL(selectedProjItem);
                if (newReferenceId.Equals(existingReferenceId, StringComparison.OrdinalIgnoreCase)
                    && selectedProjItem.StatusType == StatusTypes.OutDated)
                {
                    outdatedNavItems.Add(NavItem);
                }
            }
        }
        #endregion Enterprise Methods
    }
}
