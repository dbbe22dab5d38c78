/*
 * Builds navigation-tree nodes for projects held in P6 SQLite files or P6 SQL Server databases,
 * and works out the last-modified times shown on them. AddNavItemToTreeEnterprise takes a
 * placeholder node off the Files root, builds its replacement through a create method chosen by
 * project type, attaches the result to that root, saves, and records it in ReloadedNavItems. For
 * SQL Server, CreateSQLNavItemEnterprise reads the project hierarchy, makes a server node, and
 * passes each top-level project to TraverseMSSQLProjectItemCollectionEnterprise, which recurses
 * down Parent_WBS links; the SQLite traversal at the end works the same way. Per-project dates are
 * cached in LastModifiedDictionary, keyed by SQLite path or connection string, so each source is
 * read once. GetServerProjects and CheckIfNewProjectAdded compare a source's newest local project
 * with the server's stored list.
 */
using RenneBex.Business;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region Methods

        /// <summary>
        /// Gets the last modified date for sqlite and sqlserver.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private DateTime? GetLastModifiedDateForLoadProjectData(ProjectsItem item)
        {
            // Stays null when the type is neither P6 database kind, the source is missing or
            // invalid, Proj_Id is 0, or the id has no cached entry.
            DateTime? lastModifiedDate = null;
            #region ItemTypeSqlite
            if (item.ProjectType == ProjectTypes.P6_SQLite)
            {
                // Needs a non-empty path to a file that exists and a nonzero Proj_Id; anything
                // else skips the lookup and returns null.
                if (!string.IsNullOrEmpty(item.SQLitePath) && System.IO.File.Exists(item.SQLitePath) && item.Proj_Id != 0)
                {
                    // The first project seen from a given file triggers one read of the dates of
                    // all its projects; later projects from the same file reuse that entry, so
                    // three projects from one file cost one reader call.
                    if (!LastModifiedDictionary.ContainsKey(item.SQLitePath))
                    {
                        // The reader returns a key/value pair whose value is a dictionary of dates
                        // keyed by project id as a string.
                        var projProj = _projectReader.GetLastModifiedDateForProjects(item);
                        var projProjValue = projProj.Value;
                        LastModifiedDictionary.Add(projProj.Key, projProjValue);
                    }
                    // The entry is read back by item.SQLitePath, so the Key returned by the reader
                    // must equal that path for this lookup to find it.
                    var dictLastModified = LastModifiedDictionary[item.SQLitePath];
                    // The inner dictionary is keyed by string, hence ToString; an id the reader
                    // did not return leaves the result null.
                    if (dictLastModified.ContainsKey(item.Proj_Id.ToString()))
                    {
                        lastModifiedDate = dictLastModified[item.Proj_Id.ToString()];
                    }
                }
            }
            #endregion
            #region ItemTypeSqlServer
            else if (item.ProjectType == ProjectTypes.P6_MSSQL)
            {
                // The item is marked Current before its connection is checked, so it leaves with
                // that status even when no date is found.
                item.StatusType = StatusTypes.Current;
                string connectionString = _projectReader.GetConnectionStringSQL(item);
                // Same preconditions as the SQLite branch, with a non-empty and valid connection
                // string taking the place of an existing file.
                if (!string.IsNullOrEmpty(connectionString) && _projectReader.CheckForValidConnectionStringSQL(item) && item.Proj_Id != 0)
                {
                    // Cached per connection string, so all projects of one database share a single
                    // read; the reader's Key must equal this string.
                    if (!LastModifiedDictionary.ContainsKey(connectionString))
                    {
                        var projProj = _projectReader.GetLastModifiedDateForProjects(item);
                        var projProjValue = projProj.Value;
                        LastModifiedDictionary.Add(projProj.Key, projProjValue);
                    }
                    var dictLastModified = LastModifiedDictionary[connectionString];
                    if (dictLastModified.ContainsKey(item.Proj_Id.ToString()))
                    {
                        lastModifiedDate = dictLastModified[item.Proj_Id.ToString()];
                    }
                }
            }
            #endregion
            return lastModifiedDate;
        }

        /// <summary>
        /// Checks the new project added or not.
        /// </summary>
        /// <param name="item">The item.</param>
        private void CheckIfNewProjectAdded(ProjectsItem item)
        {
            // The value returned by the connection check is passed on as the connection string for
            // the server query.
            var connection = CheckInternetAndDatabaseConnection(PortfolioUser.ClientWebApiUri);
            var projs = GetServerProjects(item, connection);
            // The id of the most recently added project in the item's local source.
            int projId = _projectReader.GetNewlyAddedProjectId(item);
            var projIds = projs.Select(t => t.Proj_Id).ToList();
            var isNewProjExists = false;
            // If the server list lacks that id, the local project is treated as new. With server
            // ids 10 and 11 and a newest local id of 12, IsNewProjectAdded becomes true; an empty
            // server list makes any id count as new.
            if (!projIds.Contains(projId))
            {
                isNewProjExists = true;
                item.StatusType = StatusTypes.Current;
            }
            // Written on every call, so a previous true is cleared when the id is already on the
            // server.
            item.IsNewProjectAdded = isNewProjExists;
        }

        /// <summary>
        /// Gets the server's stored projects for the item, waiting for the query.
        /// </summary>
        /// <param name="projItem">The proj item.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        public List<ProjectModel> GetServerProjects(ProjectsItem projItem, string connectionString)
        {
            Task<List<RenneBex.Business.WebApiModels.ProjectModel>> repository;
            // Users with Role.User always get an empty list and no query is made.
            if (!(PortfolioUser.UserRole == Role.User))
            {

                // Only P6 SQLite and SQL Server items are queried; other types fall through to the
                // empty list at the end.
                if (projItem.ProjectType == ProjectTypes.P6_SQLite || projItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (PortfolioUser.UserRole == Role.Organizer)
                    {
                        repository = Task.Run(() => dataManager.GetProjectForPullRequestByNodeAsync(projItem, connectionString));
                    }
                    else
                    {
                        repository = Task.Run(() => dataManager.GetProjectForPullRequestByNodeAsync(projItem, connectionString));
                    }
                    // Result makes the caller wait for the query; an exception thrown by the query
                    // surfaces here wrapped in an AggregateException.
                    return repository.Result;
                }
            }
            else
            {
                return new List<ProjectModel>();
            }
            // Reached by non-User roles whose item is neither database type.
            return new List<ProjectModel>();
        }
        /// <summary>
        /// Gets the last modified time.
        /// </summary>
        /// <param name="projItem">The proj item.</param>
        /// <returns>datetime</returns>
        private DateTime? GetLastModifiedTime(ProjectsItem projItem)
        {
            // A zero Proj_Id takes the source-level time straight from the reader, because
            // GetLastModifiedDateForLoadProjectData returns null for zero ids; nonzero ids go
            // through the per-project cache.
            if (projItem.ProjectType == ProjectTypes.P6_SQLite)
            {
                if (projItem.Proj_Id == 0)
                {
                    return _projectReader.GetLastModifiedTimeSQLite(projItem);
                }
                return GetLastModifiedDateForLoadProjectData(projItem);
            }
            else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                if (projItem.Proj_Id == 0)
                {
                    return _projectReader.GetLastModifiedTimeSQL(projItem);
                }
                return GetLastModifiedDateForLoadProjectData(projItem);
            }
            else if (projItem.ProjectType == ProjectTypes.MPP || projItem.ProjectType == ProjectTypes.Excel || projItem.ProjectType == ProjectTypes.XER)
            {
                // File-based types use the file system's last write time, in local time.
                return System.IO.File.GetLastWriteTime(projItem.Path);
            }
            else
                return (projItem.LastUpdated);
        }

        /// <summary>
        /// Creates Nav Item for the SQL Server and attaches to root node.
        /// </summary>
        /// <param name="projectItemcollection"></param>
        /// <param name="navItem">The nav item.</param>

        private void TraverseMSSQLProjectItemCollectionEnterprise(List<ProjectsItem> projectItemcollection,
            NavigationItem navItem)
        {
            // The node's DataItem is the parent project; its Wbs_Project_Id selects the items
            // whose Parent_WBS points at it.
            var projItem = navItem.DataItem as ProjectsItem;
            var items = projectItemcollection.Where(t => t.Parent_WBS == projItem.Wbs_Project_Id).ToList();
            NodeTypes nodeType = NodeTypes.Files_MSSQL_Folder;
            foreach (var item in items)
            {
                NavigationItem eachNavItem = null;
                ProjectsItem eachProjItem = null;
                // A project with no children in the collection and a ProjectFlag other than "N"
                // becomes a File node; a childless project flagged "N" becomes a Folder, and so
                // does any project with children.
                if (projectItemcollection.Where(t => t.Parent_WBS == item.Wbs_Project_Id).Count() == 0 &&
                    item.ProjectFlag != "N")
                {
                    if (_selectedPortfolioNodeID != null)
                    {
                        nodeType = NodeTypes.Files_MSSQL_File;
                    }
                    else
                    {
                        nodeType = NodeTypes.Files_MSSQL_File;
                    }
                }
                else
                {
                    if (_selectedPortfolioNodeID != null)
                    {
                        nodeType = NodeTypes.Files_MSSQL_Folder;
                    }
                    else
                    {
                        nodeType = NodeTypes.Files_MSSQL_Folder;
                    }
                }
                // Builds the tree's ProjectsItem from the hierarchy row with the chosen node type.
                eachProjItem = GetProjectItemsEnterprise(nodeType, item);
                eachProjItem.ProjectType = ProjectTypes.P6_MSSQL;
                // Keeps a UniqueNodeId that is already set and generates a GUID only when it is
                // empty.
                eachProjItem.UniqueNodeId = string.IsNullOrEmpty(eachProjItem.UniqueNodeId) ? Guid.NewGuid().ToString() : eachProjItem.UniqueNodeId;
                // Each child takes its parent's UniqueReferenceId, so the whole subtree carries
                // the server node's reference id.
                eachProjItem.UniqueReferenceId = projItem.UniqueReferenceId;
                // Per-project date from the cache keyed by connection string; the first child from
                // a server triggers the read.
                eachProjItem.LastUpdated = GetLastModifiedDateForLoadProjectData(eachProjItem);
                projItem.Children.Add(eachProjItem);
                // Every navigation node gets a fresh NodeId, and its drag and drop flags come from
                // its node type and status.
                eachNavItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = eachProjItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(eachProjItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(eachProjItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = eachProjItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(eachProjItem.NodeType, DragDropType.Draggable, eachProjItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(eachProjItem.NodeType, DragDropType.DropTarget, eachProjItem.StatusType),
                };
                navItem.Items.Add(eachNavItem);
                // The first node registered for a Proj_Id wins; a later node with the same id is
                // still added to the tree but not to either dictionary, which are updated together
                // under the same key.
                if (!ReloadedNavItems.ContainsKey(eachProjItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(eachProjItem.Proj_Id.ToString(), eachNavItem);
                    ReloadedProjItems.Add(eachProjItem.Proj_Id.ToString(), eachProjItem);
                }
                // Depth-first recursion that stops at projects with no children; the Parent_WBS
                // links must form a tree for it to end.
                TraverseMSSQLProjectItemCollectionEnterprise(projectItemcollection, eachNavItem);
            }
        }



        /// <summary>
        /// Retrieves the root node for given navigation item.
        /// </summary>
        /// <param name="navItem">The nav item.</param>
        /// <returns></returns>
        private NavigationItem GetRootNodeForSQLite(NavigationItem navItem)
        {
            ProjectsItem projectItem = navItem.DataItem as ProjectsItem;
            NavigationItem parentItem = GetParentNodeForCurrentNode(Items, navItem);

            // Uses the ParentNavigationItem property rather than the node found above; with no
            // parent, or a parent of another project type, the node itself is the root.
            if (ParentNavigationItem != null)
            {
                ProjectsItem parentProjectItem = ParentNavigationItem.DataItem as ProjectsItem;
                if (parentProjectItem.ProjectType == projectItem.ProjectType)
                {
                    // A SQLite or SQL Server folder parent of the same type is returned as the
                    // root; any other parent node of that type is climbed further.
                    if (parentProjectItem.NodeType == NodeTypes.Files_SQLite_Folder || parentProjectItem.NodeType == NodeTypes.Files_MSSQL_Folder)
                    {
                        return ParentNavigationItem;
                    }
                    else

                        return GetRootNodeForSQLite(ParentNavigationItem);
                }

                return navItem;
            }

            return navItem;
        }

        /// <summary>
        /// Creates the SQL nav item.
        /// </summary>
        /// <param name="eachNavItem">The each nav item.</param>
        /// <returns></returns>
        private NavigationItem CreateSQLNavItemEnterprise(NavigationItem eachNavItem, List<ProjectModel> existingProjectList)
        {
            // Default node type, overwritten for every top-level project in the loop below.
            NodeTypes nodeType = NodeTypes.Files_MSSQL_Folder;
            ProjectsItem eachProjectItem = eachNavItem.DataItem as ProjectsItem;

            List<ProjectsItem> projectItemcollection = new List<ProjectsItem>();
            NavigationItem sqlNavItem = null;


            // The server node's date is the source-level time, not a per-project entry.
            var lastModifiedTime = _projectReader.GetLastModifiedTimeSQL(eachProjectItem);
            SqlServer sqlServer = eachProjectItem.MSSQlServer;
            // The server node copies the placeholder's ids and types. For server "S1" and database
            // "PM" its caption is "MSSQL-S1-PM".
            ProjectsItem sqlProjItem = new ProjectsItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                UniqueNodeId = eachProjectItem.UniqueNodeId,
                UniqueReferenceId = eachProjectItem.UniqueReferenceId,
                Caption = "MSSQL-" + sqlServer.Server + "-" + sqlServer.Database,
                NodeType = eachProjectItem.NodeType,
                ProjectType = eachProjectItem.ProjectType,
                StatusType = StatusTypes.Current,
                LastUpdated = lastModifiedTime,
                MSSQlServer = sqlServer,
            };

            sqlNavItem = new NavigationItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = sqlProjItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(sqlProjItem),
                CollapsedImagePath = GetCollapsedIconImagePath(sqlProjItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = sqlProjItem,
                ToolTip = null,
                IsDraggable = GetDragDropPropertyValues(sqlProjItem.NodeType, DragDropType.Draggable, sqlProjItem.StatusType),
                IsDropTarget = GetDragDropPropertyValues(sqlProjItem.NodeType, DragDropType.DropTarget, sqlProjItem.StatusType),
            };
            // The server node is registered under the placeholder's Proj_Id, unless that id
            // already has an entry.
            if (!ReloadedNavItems.ContainsKey(eachProjectItem.Proj_Id.ToString()))
            {
                ReloadedNavItems.Add(eachProjectItem.Proj_Id.ToString(), sqlNavItem);
                ReloadedProjItems.Add(eachProjectItem.Proj_Id.ToString(), sqlProjItem);
            }
            projectItemcollection = _projectReader.GetPrimaveraSqlDBProjectHierarchy(eachProjectItem.MSSQlServer);
            // Keeps only the first row for each Wbs_Project_Id, so two rows with id 5 become one
            // node.
            projectItemcollection = projectItemcollection.GroupBy(x => x.Wbs_Project_Id).Select(y => y.First()).ToList();

            // An empty hierarchy returns null, which AddNavItemToTreeEnterprise takes as the
            // signal to put the placeholder back.
            if (projectItemcollection.Count == 0)
                return null;
            // Runs before any node is built, so whatever it sets on the items is there when they
            // are copied below.
            SetProjectUniqueId(projectItemcollection, existingProjectList);
            // Top-level projects have Parent_WBS 0; if none do, every item is treated as a
            // top-level project.
            var parents = projectItemcollection.Where(t => t.Parent_WBS == 0).ToList();
            if (parents.Count == 0)
                parents = projectItemcollection;
            foreach (var eachParent in parents)
            {
                NavigationItem entNavItem = null;
                ProjectsItem eachProjItem = null;
                // Unlike the traversal, this leaf test has no ProjectFlag check: any top-level
                // project without children becomes a File node, and the rest become Folders.
                if (projectItemcollection.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                {
                    if (eachProjectItem.NodeType == NodeTypes.Files_MSSQL_Folder)
                    {
                        nodeType = NodeTypes.Files_MSSQL_File;
                    }
                    else
                    {
                        nodeType = NodeTypes.Files_MSSQL_File;
                    }
                }
                else
                {
                    if (eachProjectItem.NodeType == NodeTypes.Files_MSSQL_Folder)
                    {
                        nodeType = NodeTypes.Files_MSSQL_Folder;
                    }
                    else
                    {
                        nodeType = NodeTypes.Files_MSSQL_Folder;
                    }
                }
                eachProjItem = GetProjectItemsEnterprise(nodeType, eachParent);


                // Only for Role.User is a missing UniqueNodeId filled with a fresh GUID; other
                // roles keep the value as it is.
                if (PortfolioUser.UserRole == Role.User)
                    eachProjItem.UniqueNodeId = string.IsNullOrEmpty(eachProjItem.UniqueNodeId) ? Guid.NewGuid().ToString() : eachProjItem.UniqueNodeId;

                eachProjItem.UniqueReferenceId = sqlProjItem.UniqueReferenceId;
                eachProjItem.ProjectType = ProjectTypes.P6_MSSQL;
                // Per-project date through the cache; the first call for this server fills the
                // cache for all its projects.
                eachProjItem.LastUpdated = GetLastModifiedDateForLoadProjectData(eachProjItem);
                sqlProjItem.Children.Add(eachProjItem);
                entNavItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = eachProjItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(eachProjItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(eachProjItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = eachProjItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(eachProjItem.NodeType, DragDropType.Draggable, eachProjItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(eachProjItem.NodeType, DragDropType.DropTarget, eachProjItem.StatusType),
                };
                sqlNavItem.Items.Add(entNavItem);
                if (!ReloadedNavItems.ContainsKey(eachProjItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(eachProjItem.Proj_Id.ToString(), entNavItem);
                    ReloadedProjItems.Add(eachProjItem.Proj_Id.ToString(), eachProjItem);
                }
                // Builds the rest of this project's subtree under its node.
                TraverseMSSQLProjectItemCollectionEnterprise(projectItemcollection, entNavItem);

                // Called once for each top-level project, each time over the whole server node.
                SetParentProjIdForUDF(sqlProjItem, sqlProjItem.Proj_Id.ToString());
            }
            return sqlNavItem;

        }

        /// <summary>
        /// Adds the nav item to tree.
        /// </summary>
        /// <param name="eachNavItem"></param>
        /// <param name="oldNavItem"></param>
        private void AddNavItemToTreeEnterprise(NavigationItem eachNavItem, NavigationItem oldNavItem, List<ProjectModel> projectList)
        {
            ProjectsItem parentProjectItem = null;
            NavigationItem newNavItem = null;
            ProjectsItem currentProjectItem = eachNavItem.DataItem as ProjectsItem;
            // The replacement always goes under the Files root, whatever node the placeholder sat
            // under before.
            ParentNavigationItem = FilesNavigationItem;
            if (ParentNavigationItem != null)
            {
                parentProjectItem = ParentNavigationItem.DataItem as ProjectsItem;
                // The placeholder node is removed before its replacement is built. If a database
                // project's Create method returns null, the placeholder is put back.
                ParentNavigationItem.Items.Remove(eachNavItem);
                parentProjectItem.Children.Remove(currentProjectItem);
            }
            if (currentProjectItem.ProjectType == ProjectTypes.P6_SQLite)
            {
                // A null result from the SQLite builder restores the placeholder and its item in
                // the same positions lists as before and stops, with nothing saved.
                newNavItem = CreateSQLiteNavItemEnterprise(eachNavItem, projectList);
                if (newNavItem == null)
                {
                    ParentNavigationItem.Items.Add(eachNavItem);
                    parentProjectItem.Children.Add(currentProjectItem);
                    return;
                }
            }
            else if (currentProjectItem.ProjectType == ProjectTypes.MPP)
            {
                newNavItem = CreateMPPNavItem(eachNavItem);
            }

            else if (currentProjectItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                // SQL Server follows the same restore-on-null path; CreateSQLNavItemEnterprise
                // returns null when the database yields no projects.
                newNavItem = CreateSQLNavItemEnterprise(eachNavItem, projectList);
                if (newNavItem == null)
                {
                    ParentNavigationItem.Items.Add(eachNavItem);
                    parentProjectItem.Children.Add(currentProjectItem);
                    return;
                }
            }
            else if (currentProjectItem.ProjectType == ProjectTypes.XER)
            {
                // For XER and Excel, a null result ends the method with nothing added or saved.
                newNavItem = CreateXerNavItem(eachNavItem);
                if (newNavItem == null)
                    return;
            }
            else if (currentProjectItem.ProjectType == ProjectTypes.Excel)
            {
                // Result makes the caller wait until the Excel file has been loaded.
                newNavItem = this.AddExcelFiles(currentProjectItem.Path).Result;
                if (newNavItem == null)
                    return;
            }
            // The new node is appended to the Files root in both the navigation items and the
            // project children, and the change is saved only after that.
            ParentNavigationItem.Items.Add(newNavItem);
            parentProjectItem.Children.Add(newNavItem.DataItem as ProjectsItem);
            ProjectService.Save();
            IsCurrentNavItemSetAfterRefresh = false;
            //used to set  Current Nav Item After Drag & Drop. Basically used to open the Item after Drag & Drop, is done by callign the RefreshItemsCommand.
            SetCurrentNavItemAfterRefresh(newNavItem, oldNavItem);
            var projectItem = newNavItem.DataItem as ProjectsItem;
            // Registers the new node under its Proj_Id when that id has no entry yet; only
            // ReloadedNavItems is updated here, not ReloadedProjItems.
            if (currentProjectItem.ProjectType == ProjectTypes.P6_SQLite ||
                currentProjectItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                if (!ReloadedNavItems.ContainsKey(projectItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(projectItem.Proj_Id.ToString(), newNavItem);
                }
            }
            else if (currentProjectItem.ProjectType == ProjectTypes.MPP)
            {
                if (!ReloadedNavItems.ContainsKey(projectItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(projectItem.Proj_Id.ToString(), newNavItem);
                }
            }

            else if (currentProjectItem.ProjectType == ProjectTypes.XER)
            {
                if (!ReloadedNavItems.ContainsKey(projectItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(projectItem.Proj_Id.ToString(), newNavItem);
                }
            }
            else if (currentProjectItem.ProjectType == ProjectTypes.Excel)
            {
                if (!ReloadedNavItems.ContainsKey(projectItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(projectItem.Proj_Id.ToString(), newNavItem);
                }
            }
        }

        /// <summary>
        /// Creates Nav Item for the SQLite  and attaches to root node.
        /// </summary>
        /// <param name="projectItemcollection">The projectItemcollection.</param>
        /// <param name="navItem">The nav item.</param>
        private void TraverseProjectItemCollectionEnterprise(List<ProjectsItem> projectItemcollection,
            NavigationItem navItem)
        {
            var projItem = navItem.DataItem as ProjectsItem;
            var items = projectItemcollection.Where(t => t.Parent_WBS == projItem.Wbs_Project_Id).ToList();
            // Drops children that share the parent's Proj_Id, so a project that lists itself as
            // its own child is not nested under itself.
            items = items.Where(t => !(t.Proj_Id == projItem.Proj_Id)).ToList();
            NodeTypes nodeType = NodeTypes.Files_SQLite_Folder;
            // When nothing is left and the parent is not flagged "N", the parent itself is turned
            // into a File node and its icons are refreshed; the SQL Server traversal only sets
            // types on children.
            if (items.Count == 0 && projItem.ProjectFlag != "N")
            {
                if (_selectedPortfolioNodeID != null)
                {
                    nodeType = NodeTypes.Files_SQLite_File;
                }
                else
                {
                    nodeType = NodeTypes.Files_SQLite_File;
                }
                projItem.NodeType = nodeType;
                navItem.ExpandedImagePath = GetExpandedIconImagePath(projItem);
                navItem.CollapsedImagePath = GetCollapsedIconImagePath(projItem);
            }
            foreach (var item in items)
            {
                NavigationItem eachNavItem = null;
                ProjectsItem eachProjItem = null;
                // This leaf test looks at the full collection without the Proj_Id filter above, so
                // a child whose only child is itself starts as a Folder and is turned into a File
                // by the check above on the recursive call.
                if (projectItemcollection.Where(t => t.Parent_WBS == item.Wbs_Project_Id).Count() == 0 &&
                    item.ProjectFlag != "N")
                {
                    if (_selectedPortfolioNodeID != null)
                    {
                        nodeType = NodeTypes.Files_SQLite_File;
                    }
                    else
                    {
                        nodeType = NodeTypes.Files_SQLite_File;
                    }
                }
                else
                {
                    if (_selectedPortfolioNodeID != null)
                    {
                        nodeType = NodeTypes.Files_SQLite_Folder;
                    }
                    else
                    {
                        nodeType = NodeTypes.Files_SQLite_Folder;
                    }
                }
                eachProjItem = GetProjectItemsEnterprise(nodeType, item);
                // Unlike the SQL Server traversal, no UniqueReferenceId or LastUpdated is set on
                // the child here.
                eachProjItem.ProjectType = ProjectTypes.P6_SQLite;
                eachProjItem.UniqueNodeId = string.IsNullOrEmpty(eachProjItem.UniqueNodeId) ? Guid.NewGuid().ToString() : eachProjItem.UniqueNodeId;
                projItem.Children.Add(eachProjItem);
                eachNavItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = eachProjItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(eachProjItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(eachProjItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = eachProjItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(eachProjItem.NodeType, DragDropType.Draggable, eachProjItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(eachProjItem.NodeType, DragDropType.DropTarget, eachProjItem.StatusType),
                };
                navItem.Items.Add(eachNavItem);
                // The first node for a Proj_Id wins, and both dictionaries are updated together
                // under the same key.
                if (!ReloadedNavItems.ContainsKey(eachProjItem.Proj_Id.ToString()))
                {
                    ReloadedNavItems.Add(eachProjItem.Proj_Id.ToString(), eachNavItem);
                    ReloadedProjItems.Add(eachProjItem.Proj_Id.ToString(), eachProjItem);
                }
                // Recurses depth-first; the check above runs first on every call, so each leaf's
                // node type is settled when it is visited.
                TraverseProjectItemCollectionEnterprise(projectItemcollection, eachNavItem);
            }
        }

        #endregion
    }
}
