/*
 * Rebuilds project nodes in the navigation tree when their source files or databases have changed.
 * A refresh runs ReloadOutdatedNavItem on a worker task, which collects outdated nodes under the
 * Files tree, the Open node and the portfolio, and deletes their stored tasks. It then rebuilds
 * the Files nodes through AddNavItemToTree and the per-format builders (XER, MPP, SQLite, MSSQL),
 * recording each rebuilt node in the shared ReloadedNavItems dictionary under its Proj_Id. That
 * dictionary is cleared at the start of each refresh and must be filled before the Open and
 * portfolio passes, which update their nodes in place; CreateSQLiteNavItemAfterRefresh copies
 * nodes from it by id. The shared IsCurrentNavItemSetAfterRefresh flag lets the selection follow
 * the rebuilt node, and changes are persisted through ProjectService.Save.
 */
namespace RenneBex.Modules.Projects.Menus
{
    using Prism.Commands;
    using Prism.Events;
    using Prism.Logging;
    using Prism.Regions;
    using RenneBex.Business.Projects;
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Resources;
    using RenneBex.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region Refresh

        /// <summary>
        /// Replaces one outdated node under its parent with a freshly built node of the same
        /// project type, keeping the navigation items and the parent's ProjectsItem.Children in
        /// step. ParentNavigationItem is read right after GetParentNodeForCurrentNode, so that call
        /// has to come first. When the SQLite, MSSQL or XER builder returns null, the old node is
        /// put back into the parent's lists and the method returns without saving or recording
        /// anything. oldNavItem is the node the refresh was started on and is used only to restore
        /// the selection.
        /// </summary>
        private void AddNavItemToTree(NavigationItem eachNavItem, NavigationItem oldNavItem)
        {
            ProjectsItem parentProjItem = null;
            NavigationItem tempNavItem = null;
            ProjectsItem projItem = eachNavItem.DataItem as ProjectsItem;

            GetParentNodeForCurrentNode(Items, eachNavItem);

            if (ParentNavigationItem != null)
            {
                parentProjItem = ParentNavigationItem.DataItem as ProjectsItem;
                // The old node is detached from both the navigation list and the data list before
                // building, so the replacement can be appended in its place; the two lists must
                // stay paired.
                ParentNavigationItem.Items.Remove(eachNavItem);
                parentProjItem.Children.Remove(projItem);
            }

            if (projItem.ProjectType == ProjectTypes.P6_SQLite)
            {
                tempNavItem = CreateSQLiteNavItem(eachNavItem);

                if (tempNavItem == null)
                {
                    // Putting the old node back appends it, so after a failed rebuild it sits at
                    // the end of the parent's children rather than at its former position.
                    if (ParentNavigationItem != null)
                    {
                        ParentNavigationItem.Items.Add(eachNavItem);
                        parentProjItem.Children.Add(projItem);
                    }
                    return;
                }
            }
            else if (projItem.ProjectType == ProjectTypes.MPP)
            {
                tempNavItem = CreateMPPNavItem(eachNavItem);
            }
            else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                tempNavItem = CreateSQLNavItem(eachNavItem);

                if (tempNavItem == null)
                {
                    if (ParentNavigationItem != null)
                    {
                        ParentNavigationItem.Items.Add(eachNavItem);
                        parentProjItem.Children.Add(projItem);
                    }
                    return;
                }
            }

            // This check is separate from the chain above; an XER node arrives here with
            // tempNavItem still null and gets its builder now.
            if (projItem.ProjectType == ProjectTypes.XER)
            {
                tempNavItem = CreateXerNavItem(eachNavItem);

                if (tempNavItem == null)
                {
                    if (ParentNavigationItem != null)
                    {
                        ParentNavigationItem.Items.Add(eachNavItem);
                        parentProjItem.Children.Add(projItem);
                    }
                    return;
                }
            }

            // The replacement is appended, so it also lands at the end of the parent's children,
            // and its data item is added to the parent's Children to match.
            ParentNavigationItem.Items.Add(tempNavItem);
            parentProjItem.Children.Add(tempNavItem.DataItem as ProjectsItem);

            ProjectService.Save();

            // The flag is cleared before the search because SetCurrentNavItemAfterRefresh stops
            // descending once it is true; a value left over from an earlier node would skip the
            // search entirely.
            IsCurrentNavItemSetAfterRefresh = false;
            SetCurrentNavItemAfterRefresh(tempNavItem, oldNavItem);

            ProjectsItem tempItem = tempNavItem.DataItem as ProjectsItem;

            // The rebuilt node is recorded under its Proj_Id as a string; the ContainsKey check
            // keeps the first node stored for a key, and a later node with the same id is not
            // recorded. Only the four handled project types reach the dictionary.
            if (projItem.ProjectType == ProjectTypes.P6_SQLite || projItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                if (!ReloadedNavItems.ContainsKey(tempItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(tempItem.Proj_Id.ToString(), tempNavItem);
                }
            }
            else if (projItem.ProjectType == ProjectTypes.MPP)
            {
                if (!ReloadedNavItems.ContainsKey(tempItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(tempItem.Proj_Id.ToString(), tempNavItem);
                }
            }
            else if (projItem.ProjectType == ProjectTypes.XER)
            {
                if (!ReloadedNavItems.ContainsKey(tempItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(tempItem.Proj_Id.ToString(), tempNavItem);
                }
            }
        }

        /// <summary>
        /// Builds a replacement node for an XER file by reading the file at projItem.Path afresh
        /// through _projectReader and copying placement fields from the old item. The caption
        /// becomes the file name with its extension, UniqueNodeId is carried over from the old item
        /// (or created if it had none), and NodeId and UniqueReferenceId are new on every refresh.
        /// </summary>
        private NavigationItem CreateXerNavItem(NavigationItem eachNavItem)
        {
            NavigationItem tempNavItem = null;
            ProjectsItem projItem = eachNavItem.DataItem as ProjectsItem;

            FileInfo reader = new FileInfo(projItem.Path);

            ProjectsItem tempProjectsItem = _projectReader.GetXerProjectDataToProjectItem(reader.FullName);

            // LastUpdated is null when the file's write time equals DateTime.MinValue; otherwise
            // it is the file's local last-write time.
            tempProjectsItem.LastUpdated = (DateTime.MinValue == reader.LastWriteTime) ? null : (DateTime?)reader.LastWriteTime;
            tempProjectsItem.NodeType = projItem.NodeType;
            tempProjectsItem.ProjectType = projItem.ProjectType;
            tempProjectsItem.Path = projItem.Path;
            tempProjectsItem.StatusType = StatusTypes.Current;
            tempProjectsItem.Caption = reader.Name;
            tempProjectsItem.NodeId = Guid.NewGuid().ToString();
            tempProjectsItem.UniqueNodeId = string.IsNullOrEmpty(projItem.UniqueNodeId) ? Guid.NewGuid().ToString() : projItem.UniqueNodeId;
            tempProjectsItem.UniqueReferenceId = Guid.NewGuid().ToString();

            tempNavItem = new NavigationItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = tempProjectsItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(tempProjectsItem),
                CollapsedImagePath = GetCollapsedIconImagePath(tempProjectsItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = tempProjectsItem,
                ToolTip = tempProjectsItem.Path
            };

            return tempNavItem;
        }

        /// <summary>
        /// Rebuilds an MSSQL-backed node from the server and database stored on the old item: a new
        /// root captioned from both (server srv1 and database p6 give MSSQL-srv1-p6), then one
        /// child per top-level WBS row, with deeper levels filled by
        /// TraverseMSSQLProjectItemCollection. Returns null when the database yields no rows, which
        /// AddNavItemToTree treats as keeping the old node.
        /// </summary>
        private NavigationItem CreateSQLNavItem(NavigationItem eachNavItem)
        {
            ProjectsItem projItem = eachNavItem.DataItem as ProjectsItem;
            List<ProjectsItem> projList = new List<ProjectsItem>();

            NavigationItem tempNavItem = null;
            SqlServer mssqlServer = projItem.MSSQlServer;

            //Step 1: Create temporary root folder
            ProjectsItem tempProject = new ProjectsItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                UniqueNodeId = Guid.NewGuid().ToString(),
                UniqueReferenceId = Guid.NewGuid().ToString(),
                Caption = "MSSQL-" + mssqlServer.Server + "-" + mssqlServer.Database,
                NodeType = projItem.NodeType,
                ProjectType = projItem.ProjectType,
                StatusType = StatusTypes.Current,
                MSSQlServer = mssqlServer
            };

            tempProject.LastUpdated = _projectReader.GetLastModifiedTimeSQL(tempProject);

            //Step 2: We create navitem for our temporay root node 
            tempNavItem = new NavigationItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = tempProject.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(tempProject),
                CollapsedImagePath = GetCollapsedIconImagePath(tempProject),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = tempProject,
                ToolTip = null,
                IsDraggable = GetDragDropPropertyValues(tempProject.NodeType, DragDropType.Draggable, tempProject.StatusType),
                IsDropTarget = GetDragDropPropertyValues(tempProject.NodeType, DragDropType.DropTarget, tempProject.StatusType)
            };

            //Step 3: If NodeType is Project then we handle the creation of root nodes

            NodeTypes nodeType = NodeTypes.Files_File;

                            projList = _projectReader.GetPrimaveraSqlDBProjectHierarchy(projItem.MSSQlServer);

                            // Rows are de-duplicated by Wbs_Project_Id, keeping the first row for
                            // each id; for example ids 5, 7, 5 leave 5 and 7. The empty check
                            // comes after this step.
                            projList = projList.GroupBy(x => x.Wbs_Project_Id).Select(y => y.First()).ToList();

                            if (projList.Count == 0)
                            {
                                return null;
                            }

                            // Top-level rows have Parent_WBS 0; if no row does, every row is
                            // treated as top-level so the root still gets children.
                            List<ProjectsItem> parentList = projList.Where(t => t.Parent_WBS == 0).ToList();

            if (parentList.Count == 0)
            {
                parentList = projList;
            }

            foreach (ProjectsItem eachParent in parentList)
            {
                ProjectsItem child;
                NavigationItem childNavItem;

                //Step 3a: If eachParent has No other childs then its a folder. Else its the parent node
                if (projList.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                {
                    // A row counts as a leaf when no other row names it as its Parent_WBS. The
                    // node type also follows the old item's placement: under a Files_MSSQL_Folder
                    // a leaf becomes Files_MSSQL_File and a branch stays Files_MSSQL_Folder;
                    // anywhere else they become File_MSSQL and Folder_MSSQL.
                    nodeType = (projItem.NodeType == NodeTypes.Files_MSSQL_Folder) ? NodeTypes.Files_MSSQL_File : NodeTypes.File_MSSQL;
                }
                else
                {
                    nodeType = (projItem.NodeType == NodeTypes.Files_MSSQL_Folder) ? NodeTypes.Files_MSSQL_Folder : NodeTypes.Folder_MSSQL;
                }

                child = GetProjectItems(nodeType, eachParent);

                //Step 3b: Set the properties for child
                child.UniqueNodeId = string.IsNullOrEmpty(child.UniqueNodeId) ? Guid.NewGuid().ToString() : child.UniqueNodeId;
                // Every child shares the root's UniqueReferenceId, tying the whole rebuilt tree to
                // one reference, and LastUpdated is taken from the old item rather than from the
                // new root.
                child.UniqueReferenceId = tempProject.UniqueReferenceId;
                child.ProjectType = ProjectTypes.P6_MSSQL;
                child.LastUpdated = GetLastModifiedDateForLoadProjectData(projItem);

                child.MSSQlServer = mssqlServer;

                //We will need this later to load module after open modules
                tempProject.Children.Add(child);

                //Step 3c:Create a navitem for child
                childNavItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = child.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(child),
                    CollapsedImagePath = GetCollapsedIconImagePath(child),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = child,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(child.NodeType, DragDropType.Draggable, child.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(child.NodeType, DragDropType.DropTarget, child.StatusType)
                };

                //Step 3d: Add it to the root node
                tempNavItem.Items.Add(childNavItem);

                //Step 3e:We continue recursion via the navItem this time
                TraverseMSSQLProjectItemCollection(projList, childNavItem);

                // This runs once per top-level row and rewrites the id chain for every child added
                // so far, so after the last pass each node holds its full comma-separated chain
                // starting from the root's Proj_Id.
                SetParentProjIdForUDF(tempProject, tempProject.Proj_Id.ToString());
            }

            return tempNavItem;

        }

        /// <summary>
        /// Same steps as the XER builder, but reads the file as an MPP project and keeps the old
        /// node's caption instead of using the file name. UniqueNodeId is carried over, and NodeId
        /// and UniqueReferenceId are regenerated.
        /// </summary>
        private NavigationItem CreateMPPNavItem(NavigationItem eachNavItem)
        {
            NavigationItem tempNavItem = null;
            ProjectsItem projItem = eachNavItem.DataItem as ProjectsItem;

            FileInfo reader = new FileInfo(projItem.Path);

            ProjectsItem tempProjectsItem = _projectReader.GetMPPProjectDataToProjectItem(reader.FullName);

            tempProjectsItem.LastUpdated = (DateTime.MinValue == reader.LastWriteTime) ? null : (DateTime?)reader.LastWriteTime;
            tempProjectsItem.NodeType = projItem.NodeType;
            tempProjectsItem.ProjectType = projItem.ProjectType;
            tempProjectsItem.Path = projItem.Path;
            tempProjectsItem.StatusType = StatusTypes.Current;
            tempProjectsItem.Caption = projItem.Caption;
            tempProjectsItem.NodeId = Guid.NewGuid().ToString();

            tempProjectsItem.UniqueNodeId = string.IsNullOrEmpty(projItem.UniqueNodeId) ? Guid.NewGuid().ToString() : projItem.UniqueNodeId;
            tempProjectsItem.UniqueReferenceId = Guid.NewGuid().ToString();

            tempNavItem = new NavigationItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = tempProjectsItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(tempProjectsItem),
                CollapsedImagePath = GetCollapsedIconImagePath(tempProjectsItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = tempProjectsItem,
                ToolTip = tempProjectsItem.Path
            };

            return tempNavItem;
        }

        /// <summary>
        /// Rebuilds a SQLite-backed node from the database file at projItem.Path. The root keeps
        /// the old caption, Path and SQLitePath, each top-level WBS row becomes a child, and
        /// TraverseProjectItemCollection fills the levels below. Unlike the MSSQL builder, rows are
        /// not de-duplicated and only UniqueNodeId is set on each child here. Returns null when the
        /// file yields no rows.
        /// </summary>
        private NavigationItem CreateSQLiteNavItem(NavigationItem eachNavItem)
        {
            ProjectsItem projItem = eachNavItem.DataItem as ProjectsItem;
            List<ProjectsItem> projList = new List<ProjectsItem>();

            NavigationItem tempNavItem = null;

            FileInfo dbFileInfo = new FileInfo(projItem.Path);

            //Step 1: Create temporary root folder
            ProjectsItem tempProject = new ProjectsItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                UniqueNodeId = Guid.NewGuid().ToString(),
                UniqueReferenceId = Guid.NewGuid().ToString(),
                Caption = projItem.Caption,
                NodeType = projItem.NodeType,
                ProjectType = projItem.ProjectType,
                Path = projItem.Path,
                StatusType = StatusTypes.Current,
                SQLitePath = projItem.SQLitePath
            };

            //Step 2: We create navitem for our temporay root node 
            tempNavItem = new NavigationItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = tempProject.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(tempProject),
                CollapsedImagePath = GetCollapsedIconImagePath(tempProject),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = tempProject,
                ToolTip = tempProject.Path,
                IsDraggable = GetDragDropPropertyValues(tempProject.NodeType, DragDropType.Draggable, tempProject.StatusType),
                IsDropTarget = GetDragDropPropertyValues(tempProject.NodeType, DragDropType.DropTarget, tempProject.StatusType)
            };

            //Step 3: If NodeType is Project then we handle the creation of root nodes
            NodeTypes nodeType = NodeTypes.Files_File;

            projList = _projectReader.GetSqlLiteTableData(dbFileInfo.FullName);

            if (projList.Count == 0)
            {
                return null;
            }

            // Top-level rows have Parent_WBS 0; if no row does, every row is treated as top-level.
            List<ProjectsItem> parentList = projList.Where(t => t.Parent_WBS == 0).ToList();

            if (parentList.Count == 0)
            {
                parentList = projList;
            }

            foreach (ProjectsItem eachParent in parentList)
            {
                ProjectsItem child;
                NavigationItem childNavItem;

                //Step 3a: If eachParent has No other childs then its a folder. Else its the parent node
                if (projList.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                {
                    // Leaf or branch is decided as in the MSSQL builder: under a
                    // Files_SQLite_Folder a leaf becomes Files_SQLite_File and a branch stays
                    // Files_SQLite_Folder; elsewhere they become File_SQLite and Folder_SQLite.
                    nodeType = (projItem.NodeType == NodeTypes.Files_SQLite_Folder) ? NodeTypes.Files_SQLite_File : NodeTypes.File_SQLite;
                }
                else
                {
                    nodeType = (projItem.NodeType == NodeTypes.Files_SQLite_Folder) ? NodeTypes.Files_SQLite_Folder : NodeTypes.Folder_SQLite;
                }

                child = GetProjectItems(nodeType, eachParent);

                child.UniqueNodeId = string.IsNullOrEmpty(child.UniqueNodeId) ? Guid.NewGuid().ToString() : child.UniqueNodeId;

                //We will need this later to load module after open modules
                tempProject.Children.Add(child);

                //Step 3c: Create a navitem for child
                childNavItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = child.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(child),
                    CollapsedImagePath = GetCollapsedIconImagePath(child),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = child,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(child.NodeType, DragDropType.Draggable, child.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(child.NodeType, DragDropType.DropTarget, child.StatusType)
                };

                //Step 3d: Add it to the root node
                tempNavItem.Items.Add(childNavItem);

                //Step 3e:We continue recursion via the navItem this time
                TraverseProjectItemCollection(projList, childNavItem);

            }

            #region UDF

            // Both calls run after the loop, once every child and its descendants are attached, so
            // the file path and the id chains reach the whole tree in one pass each.
            SetSQLiteFilePath(tempProject.Children, tempProject);

            SetParentProjIdForUDF(tempProject, tempProject.Proj_Id.ToString());

            #endregion UDF

            return tempNavItem;

        }

        /// <summary>
        /// Appends the Proj_Id of every node under children to projectIDCollection, depth-first
        /// with each parent before its own children; the list is not cleared and duplicates are
        /// kept. For example, A (with child A1) followed by B gives A, A1, B.
        /// </summary>
        private void CreateProjectIdCollection(ObservableCollection<ProjectsItem> children, List<string> projectIDCollection)
        {
            foreach (ProjectsItem node in children)
            {
                projectIDCollection.Add(node.Proj_Id.ToString());

                if(node.Children.Count > 0)
                {
                    CreateProjectIdCollection(node.Children, projectIDCollection);
                }

            }
        }

        /// <summary>
        /// Stores on each node the comma-separated chain of Proj_Ids from the top down to that
        /// node. With a root chain of 10, a child with id 20 gets 10,20, and its child with id 30
        /// gets 10,20,30; the recursion re-assigns the child's own chain before extending it. Nodes
        /// without children are set only by their parent's loop.
        /// </summary>
        private void SetParentProjIdForUDF(ProjectsItem projItem, string parentProjId)
        {

            projItem.ParentProjIds = parentProjId;

            foreach (ProjectsItem childNode in projItem.Children)
            {
                childNode.ParentProjIds = parentProjId + "," + childNode.Proj_Id.ToString();

                if(childNode.Children.Count > 0)
                {
                    SetParentProjIdForUDF(childNode, childNode.ParentProjIds);
                }
            }
        }

        /// <summary>
        /// Searches the rebuilt subtree for the node whose caption matches the node the refresh
        /// started on, ignoring case, and makes it the current item. The search is depth-first and
        /// stops descending once IsCurrentNavItemSetAfterRefresh is true, so the first match wins.
        /// Below the starting node, only nodes that have children of their own are visited, so a
        /// matching leaf is not selected.
        /// </summary>
        private void SetCurrentNavItemAfterRefresh(NavigationItem dummyItem, NavigationItem oldNavItem)
        {
            if (dummyItem.Caption.Equals(oldNavItem.Caption, StringComparison.OrdinalIgnoreCase))
            {
                CurrentNavigationItem = dummyItem;
                IsCurrentNavItemSetAfterRefresh = true;
            }
            else
            {
                foreach (var item in dummyItem.Items)
                {
                    if (item.Items.Count > 0 && !IsCurrentNavItemSetAfterRefresh)
                    {
                        SetCurrentNavItemAfterRefresh(item, oldNavItem);
                    }
                }
            }
        }

        /// <summary>
        /// Refresh is always allowed here; derived view models may override this to restrict it.
        /// </summary>
        protected virtual bool CanExecuteRefreshFolderCommand(NavigationItem item)
        {
            return true;
        }

        /// <summary>
        /// The reload runs on a thread-pool thread. Because the method is async void, the command
        /// returns at the first await and its caller cannot observe completion; failures inside the
        /// reload's try block are logged there.
        /// </summary>
        protected virtual async void ExecuteRefreshFolderCommand(NavigationItem navItem)
        {
            await Task.Run(() => ReloadOutdatedNavItem(navItem));
        }

        /// <summary>
        /// Order matters: Files nodes are rebuilt first because AddNavItemToTree fills
        /// ReloadedNavItems, and that dictionary must be complete before the Open and portfolio
        /// passes run. The busy flag stays set for the whole reload.
        /// </summary>
        private void ReloadOutdatedNavItem(NavigationItem navItem)
        {
            // IsBusy is cleared at the end of the try block, and in the catch block.
            StateManager.IsBusy = true;

            ProjectsItem projItem = navItem.DataItem as ProjectsItem;
            List<NavigationItem> outDatedItemsUnderFiles = new List<NavigationItem>();
            List<NavigationItem> outDatedItemsUnderOpen = new List<NavigationItem>();
            List<NavigationItem> outDatedItemsUnderPF = new List<NavigationItem>();

            // Cleared so ids recorded during an earlier refresh cannot match nodes in this one.
            ReloadedNavItems.Clear();

            ProjectService.IsFileModified = true;

            try
            {
                GetOutdatedNavItemsUnderFiles(Items, projItem, outDatedItemsUnderFiles);

                GetOutdatedNavItemsUnderOpen(OpenNavigationItem.Items, projItem, outDatedItemsUnderOpen);

                // The first root node is taken as the portfolio. Its Open child is left out
                // because nodes under Open were already collected separately above.
                NavigationItem portfolioNavItem = Items.FirstOrDefault();

                ObservableCollection<NavigationItem> portFolioItems = new ObservableCollection<NavigationItem>();

                foreach (NavigationItem eachNavItem in portfolioNavItem.Items)
                {
                    ProjectsItem tempItem = eachNavItem.DataItem as ProjectsItem;

                    if (tempItem.NodeType != NodeTypes.Open)
                    {
                        portFolioItems.Add(eachNavItem);
                    }
                }

                GetOutdatedNavItemsUnderPortfolioFolder(portFolioItems, projItem, outDatedItemsUnderPF);

                ProjectsItem deleteProjItem;
                foreach (NavigationItem eachNavItem in outDatedItemsUnderFiles)
                {
                    deleteProjItem = eachNavItem.DataItem as ProjectsItem;
                    // Stored tasks for the old node are deleted by its UniqueNodeId before the
                    // node is replaced.
                    dataManager.DeleteTasks(deleteProjItem.UniqueNodeId);

                    AddNavItemToTree(eachNavItem, navItem);
                }

                #region Under Open

                if (projItem.ProjectType == ProjectTypes.P6_SQLite || projItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    // For database-backed projects, the descendants of the first recorded tree are
                    // also passed to AddReloadedNavItemsToDictionary. When nothing was reloaded,
                    // FirstOrDefault yields a default pair whose Value is null, and this step is
                    // skipped.
                    KeyValuePair<string, NavigationItem> reloadedItem = ReloadedNavItems.FirstOrDefault();
                    if(reloadedItem.Value != null)
                    {
                        NavigationItem item = reloadedItem.Value;
                        AddReloadedNavItemsToDictionary(item.Items);
                    }
                }

                foreach (NavigationItem eachNavItem in outDatedItemsUnderOpen)
                {
                    ProjectsItem tempProjItem = eachNavItem.DataItem as ProjectsItem;
                    dataManager.DeleteTasks(tempProjItem.UniqueNodeId);

                    if (tempProjItem.ProjectType == ProjectTypes.P6_SQLite || tempProjItem.ProjectType == ProjectTypes.P6_MSSQL)
                    {
                        // Nodes under Open are updated in place rather than through
                        // AddNavItemToTree; false is passed here, and the portfolio pass below
                        // passes true.
                        UpdateSQLiteNavItemAfterRefresh(eachNavItem, false, navItem);
                    }
                    else if (tempProjItem.ProjectType == ProjectTypes.MPP || tempProjItem.ProjectType == ProjectTypes.XER)
                    {
                        UpdateMPPNavItemAfterRefresh(eachNavItem, false);
                    }
                }
                #endregion

                #region Portfolio

                foreach (NavigationItem eachNavItem in outDatedItemsUnderPF)
                {
                    ProjectsItem tempProjItem = eachNavItem.DataItem as ProjectsItem;
                    dataManager.DeleteTasks(tempProjItem.UniqueNodeId);

                    if (tempProjItem.ProjectType == ProjectTypes.P6_SQLite || tempProjItem.ProjectType == ProjectTypes.P6_MSSQL)
                    {
                        // Same in-place update as for Open, with true marking the portfolio pass;
                        // the refreshed navItem is passed along as it is for Open.
                        UpdateSQLiteNavItemAfterRefresh(eachNavItem, true, navItem);
                    }
                    else if (tempProjItem.ProjectType == ProjectTypes.MPP || tempProjItem.ProjectType == ProjectTypes.XER)
                    {
                        UpdateMPPNavItemAfterRefresh(eachNavItem, true);
                    }
                }
                #endregion

                // A single save after all three passes; AddNavItemToTree has also saved after each
                // Files node.
                ProjectService.Save();

                // The opened event, the Gantt rebuild and the activity load are issued, in that
                // order, only when at least one node under Open was outdated.
                if (outDatedItemsUnderOpen.Count > 0)
                {
                    EventAggregator.GetEvent<NodeOpenedEvent>().Publish(OpenNavigationItem);

                    CreateGanttItemForOpen(OpenNavigationItem);

                    EventAggregator.GetEvent<Infrastructure.LoadActivitiesEvent>().Publish(OpenNavigationItem);
                }

                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any failure is logged at high priority and the busy flag is cleared; nodes
                // already rebuilt and saved before the failure stay as they are.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                StateManager.IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a copy of an existing node from the rebuilt node recorded under the same Proj_Id
        /// in ReloadedNavItems, recursing through the old node's children. Returns null when no
        /// rebuilt node is recorded for that id, so a caller can skip it.
        /// </summary>
        private NavigationItem CreateSQLiteNavItemAfterRefresh(NavigationItem item)
        {
            NavigationItem parentItem = null;

            ProjectsItem projItem = item.DataItem as ProjectsItem;

            if (ReloadedNavItems.ContainsKey(projItem.Proj_Id.ToString()))
            {
                NavigationItem newParentItem = ReloadedNavItems[projItem.Proj_Id.ToString()];
                ProjectsItem oldCreatedItem = newParentItem.DataItem as ProjectsItem;

                ProjectsItem newCreatedItem = GetProjItem(oldCreatedItem);

                // The old node's NodeType is kept, so the copy matches the place where the old
                // node sits rather than the place of the rebuilt node it was made from.
                newCreatedItem.NodeType = projItem.NodeType;

                // RefId is set to the rebuilt node's NodeId, linking the copy to its source; a
                // missing UniqueNodeId gets a new Guid, and an empty Path leaves no tooltip.
                parentItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = newCreatedItem.Caption,
                    UniqueNodeID = string.IsNullOrEmpty(newCreatedItem.UniqueNodeId) ? Guid.NewGuid().ToString() : newCreatedItem.UniqueNodeId,
                    ExpandedImagePath = GetExpandedIconImagePath(newCreatedItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(newCreatedItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = newCreatedItem,
                    ToolTip = string.IsNullOrEmpty(newCreatedItem.Path) ? null : newCreatedItem.Path,
                    RefId = newParentItem.NodeId,
                    IsDraggable = GetDragDropPropertyValues(newCreatedItem.NodeType, DragDropType.Draggable, newCreatedItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(newCreatedItem.NodeType, DragDropType.DropTarget, newCreatedItem.StatusType)

                };

                // Children are rebuilt recursively from the old node's children. A child with no
                // recorded counterpart comes back null and is dropped together with its subtree;
                // kept children are added to both the navigation list and the data list.
                foreach (NavigationItem child in item.Items)
                {
                    NavigationItem newChild = CreateSQLiteNavItemAfterRefresh(child);
                    if (newChild == null)
                    {
                        continue;
                    }
                    ProjectsItem projectsItem = newChild.DataItem as ProjectsItem;

                    parentItem.Items.Add(newChild);
                    newCreatedItem.Children.Add(projectsItem);
                }
            }

            return parentItem;
        }
        #endregion Refresh
    }
}
