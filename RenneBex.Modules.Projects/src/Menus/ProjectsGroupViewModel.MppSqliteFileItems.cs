/*
 * Builds navigation-tree nodes for project files on disk, pairing each ProjectsItem data node with
 * a NavigationItem that shows it. CreateMPPFolderItem scans one folder's top-level files and turns
 * .mpp, .xml and .xer files into child items through _projectReader. CreateSQLiteFileItem reads
 * rows from one SQLite file, makes rows with Parent_WBS 0 the top level, copies them through
 * GetProjectItems, and then lets SetSQLiteFilePath push the file path and reference id down the
 * finished tree. Both creators share the UniqueNodeId and UniqueRefId fields: these are cleared
 * first, then filled by the identifier helpers, and read last. SetStartFinishDates rolls dates and
 * costs up from children to parents.
 */
#region Using Directives
using Prism.Commands ;
using Prism.Modularity ;
using System ;
using RenneBex.Infrastructure ;
using RenneBex.Modules.Projects.Views ;
using System.Collections.ObjectModel;
using RenneBex.Modules.Projects ;
using System.Collections.Generic ;
using RenneBex.Business.Projects ;
using System.IO ;
using System.Linq ;
using Infragistics.Controls.Menus ;
using RenneBex.Services;
using System.Windows;
#endregion

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {

        #region "MPP/XER File Management - Project configuration CODE BEGINS"

        /// <summary>
        /// Returns the folder node with one child per readable project file. An exception is logged
        /// and swallowed, so the caller gets null if the failure comes before folderItem is built,
        /// and otherwise a folder holding only the files added before the failure.
        /// </summary>
        private NavigationItem CreateMPPFolderItem(ProjectConfigurationViewModel.FileSystemItem item)
        {
            NavigationItem folderItem = null;
            try
            {

                // The node types depend on whether a portfolio node is selected. With no selection
                // the Files_* variants are used; with one, the plain Folder and File types are
                // used.
                var parentNodeType = NodeTypes.Files_Folder;
                var childNodeType = NodeTypes.Files_File;
                if (_selectedPortfolioNodeID != null)
                {
                    parentNodeType = NodeTypes.Folder;
                    childNodeType = NodeTypes.File;
                }

                ProjectsItem folderRoot = new ProjectsItem()
                {
                    Caption = item.Name,
                    NodeType = parentNodeType,
                    ProjectType = ProjectTypes.MPP,
                    Path = item.Path,
                    StatusType = StatusTypes.Current
                };
                // Keeps any id the new item already has and otherwise gives it a fresh GUID.
                folderRoot.UniqueNodeId = string.IsNullOrEmpty(folderRoot.UniqueNodeId) ? System.Guid.NewGuid().ToString() : folderRoot.UniqueNodeId;

                // NodeId is a new GUID on every build, so it is not stable across rebuilds. Stable
                // identity lives in the DataItem's UniqueNodeId.
                folderItem = new NavigationItem()
                {
                    NodeId = System.Guid.NewGuid().ToString(),
                    Caption = folderRoot.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(folderRoot),
                    CollapsedImagePath = GetCollapsedIconImagePath(folderRoot),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = folderRoot,
                    ToolTip = folderRoot.Path
                };

                // Only files directly in the folder are read, and subfolders are ignored. A
                // missing or unreadable path throws here, which the catch below turns into a
                // folder with no children.
                DirectoryInfo folder = new DirectoryInfo(item.Path);
                foreach (FileInfo file in folder.EnumerateFiles("*.*", SearchOption.TopDirectoryOnly))
                {
                    // Cleared for every file so that identifiers from the previous file cannot
                    // leak into this one, because the fallbacks below test these fields for empty.
                    UniqueNodeId = UniqueRefId = string.Empty;
                    // The extension is lowercased before comparing, so "Plan.MPP" also matches.
                    // Files ending in .xml go through the same MPP reader as .mpp files.
                    if (file.Extension.ToLower().Equals(".mpp") || file.Extension.ToLower().Equals(".xml"))
                    {
                        // SetUniqueIdentifiers runs only for paths not yet in UniqueIdCollection.
                        // For a path already present the stored identifiers are read back.
                        if (!UniqueIdCollection.ContainsKey(file.FullName))
                        {
                            SetUniqueIdentifiers(file.FullName);
                        }
                        else
                        {
                            GetUniqueIdentifiers(file.FullName);
                        }
                        // A null result skips the file without adding any node for it.
                        ProjectsItem projItem = _projectReader.GetMPPProjectDataToProjectItem(file.FullName);
                        if (projItem != null)
                        {
                            projItem.NodeType = childNodeType;
                            projItem.ProjectType = ProjectTypes.MPP;
                            projItem.Path = file.FullName;
                            projItem.StatusType = StatusTypes.Current;
                            projItem.Caption = file.Name;
                            // The item is added before its ids are set. This is harmless because
                            // the collection holds the same object, which the next lines then
                            // update.
                            folderRoot.Children.Add(projItem);

                            // If the identifier helpers left the fields empty, a new GUID is made,
                            // so the file gets different ids on each rebuild.
                            projItem.UniqueNodeId = string.IsNullOrEmpty(UniqueNodeId) ? System.Guid.NewGuid().ToString() : UniqueNodeId;
                            projItem.UniqueReferenceId = string.IsNullOrEmpty(UniqueRefId) ? System.Guid.NewGuid().ToString() : UniqueRefId;

                            NavigationItem itemFile = new NavigationItem()
                            {
                                NodeId = System.Guid.NewGuid().ToString(),
                                Caption = projItem.Caption,
                                ExpandedImagePath = GetExpandedIconImagePath(projItem),
                                CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                                CanNavigate = true,
                                NavigationPath = "ProjectsView",
                                DataItem = projItem,
                                ToolTip = folderRoot.Path
                            };
                            folderItem.Items.Add(itemFile);
                        }
                    }

                    // This is a separate if rather than else-if. Because the extensions are
                    // mutually exclusive, at most one branch runs per file.
                    if (file.Extension.ToLower().Equals(".xer"))
                    {
                        if (!UniqueIdCollection.ContainsKey(file.FullName))
                        {
                            SetUniqueIdentifiers(file.FullName);
                        }
                        else
                        {
                            GetUniqueIdentifiers(file.FullName);
                        }
                        // XER files use their own reader, and as above a null result skips the
                        // file.
                        ProjectsItem projItem = _projectReader.GetXerProjectDataToProjectItem(file.FullName);
                        if (projItem != null)
                        {
                            projItem.NodeType = childNodeType;
                            projItem.ProjectType = ProjectTypes.XER;
                            projItem.Path = file.FullName;
                            projItem.StatusType = StatusTypes.Current;
                            projItem.Caption = file.Name;
                            folderRoot.Children.Add(projItem);

                            projItem.UniqueNodeId = string.IsNullOrEmpty(UniqueNodeId) ? System.Guid.NewGuid().ToString() : UniqueNodeId;
                            projItem.UniqueReferenceId = string.IsNullOrEmpty(UniqueRefId) ? System.Guid.NewGuid().ToString() : UniqueRefId;

                            // XER nodes use a fixed icon path instead of the icon helpers used for
                            // MPP and folder nodes.
                            NavigationItem itemFile = new NavigationItem()
                            {
                                NodeId = System.Guid.NewGuid().ToString(),
                                Caption = projItem.Caption,
                                ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png",
                                CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png",
                                CanNavigate = true,
                                NavigationPath = "ProjectsView",
                                DataItem = projItem,
                                ToolTip = folderRoot.Path
                            };
                            folderItem.Items.Add(itemFile);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // The exception is logged in the Info category and not rethrown.
                _logger.Log(ex.ToString(), Prism.Logging.Category.Info, Prism.Logging.Priority.Medium);
            }

            return folderItem;
        }

        /// <summary>
        /// Builds a node for one SQLite file, with its WBS rows as children. It returns null when
        /// the file yields no rows. It has no try/catch, so reader exceptions reach the caller.
        /// </summary>
        private NavigationItem CreateSQLiteFileItem(ProjectConfigurationViewModel.FileSystemItem item)
        {
            // The fields are cleared and then only looked up, never created, so an unknown path
            // falls through to the new-GUID fallbacks below.
            UniqueNodeId = UniqueRefId = string.Empty;
            GetUniqueIdentifiers(item.Path);
            List<ProjectsItem> projItems = new List<ProjectsItem>();
            NavigationItem folderItem = null;
            ProjectTypes projectType = ProjectTypes.P6_SQLite;

            FileInfo file = new FileInfo(item.Path);

            var childNodeType = NodeTypes.Files_SQLite_Folder;
            if (_selectedPortfolioNodeID != null)
            {
                childNodeType = NodeTypes.Folder_SQLite;
            }

            // Whatever the extension, projectType ends as P6_SQLite, its initial value.
            if (file.Extension.ToLower().Equals(".db") || file.Extension.ToLower().Equals(".sqlite"))
            {
                projectType = ProjectTypes.P6_SQLite;
            }

            ProjectsItem projRoot = new ProjectsItem()
            {
                NodeId = System.Guid.NewGuid().ToString(),
                Caption = item.Name,
                NodeType = childNodeType,
                ProjectType = projectType,
                Path = item.Path,
                StatusType = StatusTypes.Current,
                SQLitePath = item.Path
            };
            // The root's timestamp comes from the reader for this SQLite file.
            projRoot.LastUpdated = _projectReader.GetLastModifiedTimeSQLite(projRoot);
            projRoot.UniqueNodeId = string.IsNullOrEmpty(UniqueNodeId) ? System.Guid.NewGuid().ToString() : UniqueNodeId;
            projRoot.UniqueReferenceId = string.IsNullOrEmpty(UniqueRefId) ? System.Guid.NewGuid().ToString() : UniqueRefId;

            // The drag and drop flags are derived from the node type and status, so a change to
            // childNodeType above also changes what the tree lets the user drag or drop.
            folderItem = new NavigationItem()
            {
                NodeId = System.Guid.NewGuid().ToString(),
                Caption = projRoot.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(projRoot),
                CollapsedImagePath = GetCollapsedIconImagePath(projRoot),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = projRoot,
                ToolTip = projRoot.Path,
                IsDraggable = GetDragDropPropertyValues(projRoot.NodeType, DragDropType.Draggable, projRoot.StatusType),
                IsDropTarget = GetDragDropPropertyValues(projRoot.NodeType, DragDropType.DropTarget, projRoot.StatusType)
            };

            var rootNodeType = NodeTypes.Files_SQLite_Folder;            

            // If no rows come back, the projRoot and folderItem built above are discarded and null
            // is returned.
            projItems = _projectReader.GetSqlLiteTableData(file.FullName);
            if (projItems.Count == 0)
            {
                return null;
            }

            // Rows whose Parent_WBS is 0 are treated as top-level WBS nodes.
            var rootLevelItemsList = projItems.Where(t => t.Parent_WBS == 0).ToList();

            // If no row has Parent_WBS 0, every row becomes top level. For example, rows with
            // Parent_WBS 5 and 7 and none with 0 both appear directly under the file node.
            if (rootLevelItemsList.Count == 0)
            {
                rootLevelItemsList = projItems;
            }
            foreach (ProjectsItem eachParent in rootLevelItemsList)
            {
                ProjectsItem childRootItem = null;
                NavigationItem parentNav = null;

                // A root becomes a leaf file node when no row names it as its parent, and a folder
                // node otherwise. For example, a root with Wbs_Project_Id 10 and a row with
                // Parent_WBS 10 becomes Folder_SQLite when a portfolio is selected, or
                // Files_SQLite_Folder when none is.
                if (projItems.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                {
                    if (_selectedPortfolioNodeID != null)
                    {
                        rootNodeType = NodeTypes.File_SQLite;
                    }
                    else
                    {
                        rootNodeType = NodeTypes.Files_SQLite_File;
                    }
                }
                else if (_selectedPortfolioNodeID != null)
                {
                    rootNodeType = NodeTypes.Folder_SQLite;
                }
                else
                {
                    rootNodeType = NodeTypes.Files_SQLite_Folder;
                }

                // GetProjectItems always assigns a new UniqueNodeId, so the fallback on the next
                // line keeps that value.
                childRootItem = GetProjectItems(rootNodeType, eachParent);
                childRootItem.UniqueNodeId = string.IsNullOrEmpty(childRootItem.UniqueNodeId) ? System.Guid.NewGuid().ToString() : childRootItem.UniqueNodeId;
                projRoot.Children.Add(childRootItem);

                parentNav = new NavigationItem()
                {
                    NodeId = System.Guid.NewGuid().ToString(),
                    Caption = childRootItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(childRootItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(childRootItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = childRootItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(childRootItem.NodeType, DragDropType.Draggable, childRootItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(childRootItem.NodeType, DragDropType.DropTarget, childRootItem.StatusType)
                };
                folderItem.Items.Add(parentNav);

                // TraverseProjectItemCollection receives the whole row list, not only this root's
                // rows, together with the navigation node just added.
                TraverseProjectItemCollection(projItems, parentNav);
            }

            // Runs only after every root has been traversed, so that all ProjectsItem descendants
            // present in projRoot.Children receive the file path and the root's reference id.
            SetSQLiteFilePath(projRoot.Children, projRoot);

            // Passes the root and the text of its Proj_Id to SetParentProjIdForUDF.
            SetParentProjIdForUDF(projRoot, projRoot.Proj_Id.ToString());

            return folderItem;
        }

        /// <summary>
        /// Walks the tree depth-first and recurses once per level. Every node gets the file's Path
        /// as SQLitePath and the same UniqueReferenceId as the root, so all nodes from one file
        /// share one reference id. LastUpdated is computed again for each node.
        /// </summary>
        private void SetSQLiteFilePath(ObservableCollection<ProjectsItem> projItems, ProjectsItem projItem)
        {
            foreach (ProjectsItem project in projItems)
            {
                project.SQLitePath = projItem.Path;
                project.UniqueReferenceId = projItem.UniqueReferenceId;
                project.LastUpdated = GetLastModifiedDateForLoadProjectData(project);
                if (project.Children.Count > 0)
                {
                    SetSQLiteFilePath(project.Children, projItem);
                }
            }
        }
        #endregion "MPP/XER File Management - Project configuration CODE ENDS"

        #region "Navigation Tree Methods - CODE BEGINS"

        /// <summary>
        /// Rolls values up bottom-up. Each child is recursed into before its own values are read,
        /// so a grandchild's totals reach the child before the child's totals reach the parent.
        /// Only items with children are overwritten, and leaves keep their loaded values.
        /// </summary>
        private void SetStartFinishDates(ProjectsItem projItem)
        {
            try
            {
                foreach (ProjectsItem item in projItem.Children)
                {
                    if (item.Children.Count > 0)
                    {
                        SetStartFinishDates(item);

                        // Earliest start and latest finish among the children, with null dates
                        // filtered out first.
                        item.Planned_Start_Date = item.Children.Where(t => t.Planned_Start_Date != null).Min(t => t.Planned_Start_Date);
                        item.Scheduled_Finish_Date = item.Children.Where(t => t.Scheduled_Finish_Date != null).Max(t => t.Scheduled_Finish_Date);

                        item.Actual_Start = item.Children.Where(t => t.Actual_Start != null).Min(t => t.Actual_Start);
                        item.Baseline_Start_Date = item.Children.Where(t => t.Baseline_Start_Date != null).Min(t => t.Baseline_Start_Date);
                        item.Baseline_Finish_Date = item.Children.Where(t => t.Baseline_Finish_Date != null).Max(t => t.Baseline_Finish_Date);
                        // Only non-negative child values are summed, and the total is rounded to
                        // two places away from zero. For example, children of 2.125, 1 and -4 give
                        // a sum of 3.125, which rounds to 3.13.
                        item.Actual_Labor_Cost = Math.Round(item.Children.Where(t => t.Actual_Labor_Cost >= 0).Sum(t => t.Actual_Labor_Cost), 2, MidpointRounding.AwayFromZero);
                        item.Actual_Labor_Unit = Math.Round(item.Children.Where(t => t.Actual_Labor_Unit >= 0).Sum(t => t.Actual_Labor_Unit), 2, MidpointRounding.AwayFromZero);
                        item.Actual_Non_Labour_Cost = Math.Round(item.Children.Where(t => t.Actual_Non_Labour_Cost >= 0).Sum(t => t.Actual_Non_Labour_Cost), 2, MidpointRounding.AwayFromZero);
                        // Unlike the neighbouring totals, this sum is not rounded.
                        item.Actual_Non_Labour_Unit = item.Children.Where(t => t.Actual_Non_Labour_Unit >= 0).Sum(t => t.Actual_Non_Labour_Unit);
                        item.Actual_Expense_Cost = Math.Round(item.Children.Where(t => t.Actual_Expense_Cost >= 0).Sum(t => t.Actual_Expense_Cost), 2, MidpointRounding.AwayFromZero);
                        item.Budget_Expense_Cost = Math.Round(item.Children.Where(t => t.Budget_Expense_Cost >= 0).Sum(t => t.Budget_Expense_Cost), 2, MidpointRounding.AwayFromZero);
                        item.Budget_Labor_Cost = Math.Round(item.Children.Where(t => t.Budget_Labor_Cost >= 0).Sum(t => t.Budget_Labor_Cost), 2, MidpointRounding.AwayFromZero);
                        item.Budget_Labor_Unit = Math.Round(item.Children.Where(t => t.Budget_Labor_Unit >= 0).Sum(t => t.Budget_Labor_Unit), 2, MidpointRounding.AwayFromZero);
                        item.Budget_Non_Labor_Unit = Math.Round(item.Children.Where(t => t.Budget_Non_Labor_Unit >= 0).Sum(t => t.Budget_Non_Labor_Unit), 2, MidpointRounding.AwayFromZero);
                        item.Budget_Material_Cost = Math.Round(item.Children.Where(t => t.Budget_Material_Cost >= 0).Sum(t => t.Budget_Material_Cost), 2, MidpointRounding.AwayFromZero);
                        item.Budget_Non_Labor_cost = Math.Round(item.Children.Where(t => t.Budget_Non_Labor_cost >= 0).Sum(t => t.Budget_Non_Labor_cost), 2, MidpointRounding.AwayFromZero);
                    }

                }
                // The item passed in receives only the planned start and scheduled finish rollup,
                // not the cost or baseline totals its children receive.
                if (projItem.Children.Count > 0)
                {
                    projItem.Planned_Start_Date = projItem.Children.Where(t => t.Planned_Start_Date != null).Min(t => t.Planned_Start_Date);
                    projItem.Scheduled_Finish_Date = projItem.Children.Where(t => t.Scheduled_Finish_Date != null).Max(t => t.Scheduled_Finish_Date);
                }
            }
            catch (Exception ex)
            {
                // Values assigned before the exception stay in place, so a failure can leave the
                // tree only partly rolled up.
                _logger.Log("Inside SetStartFinishDates : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : " + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
            }
        }




        #endregion

        /// <summary>
        /// Copies one row into a new tree item with fresh NodeId and UniqueNodeId GUIDs, an empty
        /// Path, ProjectType fixed to P6_SQLite, and Caption taken from Project_Name. Fields not
        /// listed, such as SQLitePath, UniqueReferenceId and Children, are not copied. For SQLite
        /// trees, SetSQLiteFilePath fills the first two later.
        /// </summary>
        private static ProjectsItem GetProjectItems(NodeTypes parentNodeType, ProjectsItem eachParent)
        {
            return new ProjectsItem()
            {
                UniqueNodeId = System.Guid.NewGuid().ToString(),
                NodeId = System.Guid.NewGuid().ToString(),
                Caption = eachParent.Project_Name,
                NodeType = parentNodeType,
                ProjectType = ProjectTypes.P6_SQLite,
                Path = string.Empty,
                //WP
                Wbs_Project_Id = eachParent.Wbs_Project_Id,
                //PROJECT
                Proj_Id = eachParent.Proj_Id,
                Project_ID = eachParent.Project_ID,
                Project_Name = eachParent.Project_Name,
                //WPDATES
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
                Original_Budget = eachParent.Original_Budget
                , Parent_WBS = eachParent.Parent_WBS
                , Baseline_Start_Date = eachParent.Baseline_Start_Date
                , Baseline_Finish_Date = eachParent.Baseline_Finish_Date
                , Baseline_Duration = eachParent.Baseline_Duration
                , Total_Float = eachParent.Total_Float
                , Actual_Labor_Cost = eachParent.Actual_Labor_Cost
                , Actual_Labor_Unit = eachParent.Actual_Labor_Unit
                , Actual_material_Cost = eachParent.Actual_material_Cost
                , Actual_Non_Labour_Cost = eachParent.Actual_Non_Labour_Cost
                , Actual_Non_Labour_Unit = eachParent.Actual_Non_Labour_Unit
                , Actual_Expense_Cost = eachParent.Actual_Expense_Cost
                , Budget_Expense_Cost = eachParent.Budget_Expense_Cost
                , Budget_Labor_Cost = eachParent.Budget_Labor_Cost
                , Budget_Labor_Unit = eachParent.Budget_Labor_Unit
                , Budget_Material_Cost = eachParent.Budget_Material_Cost
                , Budget_Non_Labor_Unit = eachParent.Budget_Non_Labor_Unit
                , Budget_Non_Labor_cost = eachParent.Budget_Non_Labor_cost
                , Calendar_ID = eachParent.Calendar_ID
                , Calendar_Name = eachParent.Calendar_Name
                , ProjectFlag = eachParent.ProjectFlag
                , Project_Category_Type = eachParent.Project_Category_Type
                , Project_Location = eachParent.Project_Location

                , MSSQlServer = eachParent.MSSQlServer

                , LastUpdated = eachParent.LastUpdated
            };
        }


    }
}
