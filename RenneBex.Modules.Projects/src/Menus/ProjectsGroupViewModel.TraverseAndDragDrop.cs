using Prism.Logging;
using Microsoft.Practices.Unity;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Modules.Projects.Views;
using RenneBex.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RenneBex.Modules.Projects.Menus
{
    /// <summary>
    /// ViewModel that handles all the Menu items
    /// </summary>
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region Private Methods

        /// <summary>
        /// Walks depth-first from navItem, finding in the flat list every row whose Parent_WBS
        /// equals the parent's Wbs_Project_Id. For each row it builds a child ProjectsItem and
        /// NavigationItem, attaches them, and recurses. Example: rows A(Wbs 10), B(Parent 10, Wbs
        /// 11) and C(Parent 11, Wbs 12) give A &gt; B &gt; C.
        /// </summary>
        private void TraverseProjectItemCollection(List<ProjectsItem> projectItemcollection, NavigationItem navItem)
        {
            // navItem's DataItem must be a ProjectsItem; otherwise projItem is null and the next
            // line throws.
            var projItem = (navItem.DataItem) as ProjectsItem;

            var childColl = projectItemcollection.Where(t => t.Parent_WBS == projItem.Wbs_Project_Id).ToList<ProjectsItem>();
            // Rows sharing the parent's Proj_Id are dropped, so only rows of other projects become
            // children here.
            childColl = childColl.Where(t => t.Proj_Id != projItem.Proj_Id).ToList();
            NodeTypes nodeType = NodeTypes.Files_SQLite_Folder;

            // A parent left with no children after that filter, and not flagged "N", is relabelled
            // as a file node with fresh icons. The caller's leaf test counts children without the
            // Proj_Id filter. So a row whose only children share its Proj_Id arrives as a folder
            // and ends up here as a file.
            if (childColl.Count == 0 && projItem.ProjectFlag != "N")
            {
                nodeType = _selectedPortfolioNodeID != null ? NodeTypes.File_SQLite : NodeTypes.Files_SQLite_File;
                projItem.NodeType = nodeType;
                navItem.ExpandedImagePath = GetExpandedIconImagePath(projItem);
                navItem.CollapsedImagePath = GetCollapsedIconImagePath(projItem);
            }

            foreach (var item in childColl)
            {
                // The leaf test uses the whole list, without the Proj_Id filter. A row flagged "N"
                // always becomes a folder, even with no children.
                if (projectItemcollection.Where(t => t.Parent_WBS == item.Wbs_Project_Id).Count() == 0 && item.ProjectFlag != "N")
                {
                    nodeType = _selectedPortfolioNodeID != null ? NodeTypes.File_SQLite : NodeTypes.Files_SQLite_File;
                }
                else
                {
                    nodeType = _selectedPortfolioNodeID != null ? NodeTypes.Folder_SQLite : NodeTypes.Files_SQLite_Folder;
                }
                // nodeType is recomputed for every child, so one child's type never carries into
                // the next.
                var childItem = GetProjectItems(nodeType, item);
                projItem.Children.Add(childItem);
                // An identifier already on the item is kept; a GUID is made only when it is empty.
                childItem.UniqueNodeId = string.IsNullOrEmpty(childItem.UniqueNodeId) ? Guid.NewGuid().ToString() : childItem.UniqueNodeId;

                // The navigation node always gets a new NodeId. Its drag and drop flags depend on
                // the child's node type and status.
                var itemIndex = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = childItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(childItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(childItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = childItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(childItem.NodeType, DragDropType.Draggable, childItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(childItem.NodeType, DragDropType.DropTarget, childItem.StatusType)
                };

                // The child is attached before recursing, so it is already in the tree when its
                // own children are added beneath it.
                navItem.Items.Add(itemIndex);
                TraverseProjectItemCollection(projectItemcollection, itemIndex);

            }
        }

        /// <summary>
        /// Performs the same recursive walk for MSSQL rows, with no Proj_Id filter and no
        /// relabelling of a childless parent. Every child is stamped as P6_MSSQL and takes the
        /// parent's UniqueReferenceId. The whole subtree therefore shares the reference id set on
        /// the folder in CreateMSSQLFolderItem.
        /// </summary>
        private void TraverseMSSQLProjectItemCollection(List<ProjectsItem> projectItemcollection, NavigationItem navItem)
        {
            var projItem = (navItem.DataItem) as ProjectsItem;

            var childColl = projectItemcollection.Where(t => t.Parent_WBS == projItem.Wbs_Project_Id).ToList<ProjectsItem>();

            // This start value is always overwritten in the loop; it is never used for a child.
            NodeTypes nodeType = NodeTypes.Files_MSSQL_Folder;
            foreach (var item in childColl)
            {
                // As in the SQLite walk, a childless row becomes a file unless it is flagged "N".
                if (projectItemcollection.Where(t => t.Parent_WBS == item.Wbs_Project_Id).Count() == 0 && item.ProjectFlag != "N")
                {
                    nodeType = _selectedPortfolioNodeID != null ? NodeTypes.File_MSSQL : NodeTypes.Files_MSSQL_File;
                }
                else
                {
                    nodeType = _selectedPortfolioNodeID != null ? NodeTypes.Folder_MSSQL : NodeTypes.Files_MSSQL_Folder;
                }
                var childItem = GetProjectItems(nodeType, item);
                childItem.ProjectType = ProjectTypes.P6_MSSQL;
                childItem.UniqueNodeId = string.IsNullOrEmpty(childItem.UniqueNodeId) ? Guid.NewGuid().ToString() : childItem.UniqueNodeId;
                // LastUpdated is set only after ProjectType is P6_MSSQL, so the lookup sees the
                // final type.
                childItem.LastUpdated = this.GetLastModifiedDateForLoadProjectData(childItem);
                // The reference id is inherited from the parent rather than generated.
                childItem.UniqueReferenceId = projItem.UniqueReferenceId;

                projItem.Children.Add(childItem);

                var itemIndex = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = childItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(childItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(childItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = childItem,
                    ToolTip = null,
                    IsDraggable = GetDragDropPropertyValues(childItem.NodeType, DragDropType.Draggable, childItem.StatusType),
                    IsDropTarget = GetDragDropPropertyValues(childItem.NodeType, DragDropType.DropTarget, childItem.StatusType)
                };

                navItem.Items.Add(itemIndex);

                TraverseMSSQLProjectItemCollection(projectItemcollection, itemIndex);

            }
        }

        /// <summary>
        /// Builds one root folder node for a file-system folder and one file node per .db or
        /// .sqlite file found directly in it, with the projects read from each file beneath.
        /// A matching file with no rows is left out.
        /// </summary>
        private NavigationItem CreateSQLiteFolderItem(ProjectConfigurationViewModel.FileSystemItem item)
        {
            // Holds the folder node that is returned, even when no file in the folder matches.
            NavigationItem parentFolderItem = null;

            // The folder type is also reused for every file item below, so file items carry a
            // folder node type.
            NodeTypes nodeType = NodeTypes.Files_SQLite_Folder;
            if (this._selectedPortfolioNodeID != null)
            {
                nodeType = NodeTypes.Folder_SQLite;
            }

            var newItem = new ProjectsItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = item.Name,
                NodeType = nodeType,
                ProjectType = ProjectTypes.None,
                Path = item.Path
            };

            // The initializer sets no UniqueNodeId, so the folder always gets a new GUID here.
            newItem.UniqueNodeId = string.IsNullOrEmpty(newItem.UniqueNodeId) ? Guid.NewGuid().ToString() : newItem.UniqueNodeId;

            parentFolderItem = new NavigationItem()
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = newItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(newItem),
                CollapsedImagePath = GetCollapsedIconImagePath(newItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = newItem,
                ToolTip = newItem.Path,
                IsDraggable = GetDragDropPropertyValues(newItem.NodeType, DragDropType.Draggable, newItem.StatusType),
                IsDropTarget = GetDragDropPropertyValues(newItem.NodeType, DragDropType.DropTarget, newItem.StatusType)
            };

            // EnumerateFiles throws if the path does not exist. No catch is used here, so the
            // exception reaches the caller.
            DirectoryInfo directoryInfo = new DirectoryInfo(item.Path);

            NavigationItem files = null;
            ProjectsItem fileitem = null;

            // Only files directly in the folder are listed; subfolders are not scanned.
            foreach (var file in directoryInfo.EnumerateFiles("*.*", SearchOption.TopDirectoryOnly))
            {
                // The fields are cleared on each file and reloaded below for a path already in
                // UniqueIdCollection, so a file seen before keeps its stored identifiers.
                UniqueNodeId = UniqueRefId = String.Empty;

                // The extension is lowercased first, so ".DB" and ".SQLite" also match.
                if (file.Extension.ToLower().Equals(".db") || file.Extension.ToLower().Equals(".sqlite"))
                {
                    // SetUniqueIdentifiers fills both fields and records them under the full path.
                    // A later scan of the same file therefore takes the else branch and gets the
                    // same pair.
                    if (!this.UniqueIdCollection.ContainsKey(file.FullName))
                    {
                        this.SetUniqueIdentifiers(file.FullName);
                    }
                    else
                    {
                        this.GetUniqueIdentifiers(file.FullName);
                    }

                    // Every file item starts as Current and keeps its own full path in both Path
                    // and SQLitePath.
                    fileitem = new ProjectsItem()
                    {
                        NodeId = Guid.NewGuid().ToString(),
                        Caption = file.Name,
                        NodeType = nodeType,
                        ProjectType = ProjectTypes.P6_SQLite,
                        Path = file.FullName,
                        StatusType = StatusTypes.Current,
                        SQLitePath = file.FullName
                    };

                    // The GUID fallback only applies when the fields stay empty, for example when
                    // a stored entry lacks a key.
                    fileitem.UniqueNodeId = string.IsNullOrEmpty(this.UniqueNodeId) ? Guid.NewGuid().ToString() : this.UniqueNodeId;
                    fileitem.UniqueReferenceId = string.IsNullOrEmpty(this.UniqueRefId) ? Guid.NewGuid().ToString() : this.UniqueRefId;

                    newItem.Children.Add(fileitem);
                    files = new NavigationItem()
                    {
                        Caption = fileitem.Caption,
                        UniqueNodeID = Guid.NewGuid().ToString(),
                        ExpandedImagePath = GetExpandedIconImagePath(fileitem),
                        CollapsedImagePath = GetCollapsedIconImagePath(fileitem),
                        CanNavigate = true,
                        NavigationPath = "ProjectsView",
                        DataItem = fileitem,
                        ToolTip = fileitem.Path,
                        IsDraggable = GetDragDropPropertyValues(fileitem.NodeType, DragDropType.Draggable, fileitem.StatusType),
                        IsDropTarget = GetDragDropPropertyValues(fileitem.NodeType, DragDropType.DropTarget, fileitem.StatusType)
                    };
                    // The file node is added before its rows are read; the empty-file branch below
                    // relies on this to take it out again.
                    parentFolderItem.Items.Add(files);

                    // This start value is replaced for each top-level row in the loop below.
                    NodeTypes childNodeType = NodeTypes.Files_SQLite_Folder;
                    // Rows are read only after the file node is already attached, so a file with
                    // no rows takes its node out again.
                    var result = this._projectReader.GetSqlLiteTableData(file.FullName);

                    #region Logic
                    // A SQLite file with no rows gets no node, as a single loaded file does; the
                    // other files of the folder are still read.
                    if (result.Count == 0)
                    {
                        newItem.Children.Remove(fileitem);
                        parentFolderItem.Items.Remove(files);
                        continue;
                    }

                    // Top-level rows are those with Parent_WBS 0. If none exist, every row is
                    // treated as top-level. Example: rows with Parent_WBS 5 and 6 and none at 0
                    // all become roots, and the traversal can also place a row under its parent.
                    var childColl = result.Where(t => t.Parent_WBS == 0).ToList<ProjectsItem>();

                    if (childColl.Count == 0)
                    {
                        childColl = result;
                    }
                    #endregion

                    #region Logic
                    // Each top-level row gets a node under the file, and the traversal then hangs
                    // its descendants from the same flat result.
                    foreach (var eachParent in childColl)
                    {
                        // Unlike the recursive walk, this leaf test ignores ProjectFlag.
                        if (result.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                        {
                            childNodeType = _selectedPortfolioNodeID != null ? NodeTypes.File_SQLite : NodeTypes.Files_SQLite_File;
                        }
                        else
                        {
                            childNodeType = _selectedPortfolioNodeID != null ? NodeTypes.Folder_SQLite : NodeTypes.Files_SQLite_Folder;
                        }
                        var nodeitem = GetProjectItems(childNodeType, eachParent);
                        // A GUID is made only if GetProjectItems left the identifier empty. The
                        // navigation node below then copies it, so both carry the same id.
                        nodeitem.UniqueNodeId = string.IsNullOrEmpty(nodeitem.UniqueNodeId) ? Guid.NewGuid().ToString() : nodeitem.UniqueNodeId;
                        fileitem.Children.Add(nodeitem);

                        var nodeItem = new NavigationItem()
                        {
                            NodeId = Guid.NewGuid().ToString(),
                            Caption = nodeitem.Caption,
                            UniqueNodeID = string.IsNullOrEmpty(nodeitem.UniqueNodeId) ? Guid.NewGuid().ToString() : nodeitem.UniqueNodeId,
                            ExpandedImagePath = GetExpandedIconImagePath(nodeitem),
                            CollapsedImagePath = GetCollapsedIconImagePath(nodeitem),
                            CanNavigate = true,
                            NavigationPath = "ProjectsView",
                            DataItem = nodeitem,
                            ToolTip = null,
                            IsDraggable = GetDragDropPropertyValues(nodeitem.NodeType, DragDropType.Draggable, nodeitem.StatusType),
                            IsDropTarget = GetDragDropPropertyValues(nodeitem.NodeType, DragDropType.DropTarget, nodeitem.StatusType)
                        };

                        files.Items.Add(nodeItem);
                        // The whole result list is passed, so descendants are found at any depth.
                        this.TraverseProjectItemCollection(result, nodeItem);
                    }
                    #endregion

                    // Runs only once the file's complete subtree has been built.
                    this.SetSQLiteFilePath(fileitem.Children, fileitem);

                    SetParentProjIdForUDF(fileitem, fileitem.Proj_Id.ToString());
                }

            }

            // A folder with no matching or non-empty files comes back with no children.
            return parentFolderItem;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Add Project Files To the List
        /// </summary>
        /// <param name="projectItemsCollection"></param>
        public async void AddMSSQLFilesToFiles(List<ProjectsItem> projectItemsCollection)
        {
            // The tree is built on a thread-pool thread; any exception inside is lost because the
            // method is async void. The folder goes where loaded files go (the chosen portfolio,
            // else Files), in the tree and in the saved data.
            NavigationItem item = null;
            // The build runs on a thread-pool thread. Code after the await resumes on the caller's
            // synchronization context, so the tree is only changed after the build has finished.
            await Task.Run(() =>
            {
                item = this.CreateMSSQLFolderItem(projectItemsCollection);
            });
            // The target folder is looked up after the build. If it is null, nothing is added or
            // saved.
            var files = FindSelectedViewFolder();
            // item is null when the list was empty or the build failed before the folder node was
            // made.
            if (item != null && files != null)
            {
                files.Items.Add(item);
                (files.DataItem as ProjectsItem).Children.Add(item.DataItem as ProjectsItem);
                // Saving happens only after both the navigation node and the data child are
                // attached.
                ProjectService.Save();
            }
        }

        /// <summary>
        /// Creates the MSSQL folder item.
        /// </summary>
        /// <param name="projectItemsCollection">The project items collection.</param>
        /// <returns></returns>
        private NavigationItem CreateMSSQLFolderItem(List<ProjectsItem> projectItemsCollection)
        {
            NavigationItem parentFolderItem = null;

            try
            {
                // Holds the first row's server, which names the folder and is stamped on every
                // top-level child.
                SqlServer mSQlServer = default(SqlServer);

                if (projectItemsCollection != null && projectItemsCollection.Count > 0)
                {
                    mSQlServer = projectItemsCollection[0].MSSQlServer;
                }

                // Clearing the shared fields means the folder always gets new GUIDs at the
                // fallback lines below, replacing the UniqueNodeId set in its initializer.
                this.UniqueNodeId = UniqueRefId = String.Empty;

                NodeTypes nodeType = NodeTypes.Files_MSSQL_Folder;
                if (this._selectedPortfolioNodeID != null)
                {
                    nodeType = NodeTypes.Folder_MSSQL;
                }

                // The caption joins the server and database names, so server "srv1" and database
                // "p6" give "MSSQL-srv1-p6".
                var newItem = new ProjectsItem()
                {
                    Caption = "MSSQL-" + mSQlServer.Server + "-" + mSQlServer.Database,
                    NodeType = nodeType,
                    ProjectType = ProjectTypes.P6_MSSQL,
                    MSSQlServer = mSQlServer,
                    UniqueNodeId = Guid.NewGuid().ToString(),
                    StatusType = StatusTypes.Current,
                    NodeId = Guid.NewGuid().ToString()
                };

                // The folder's LastUpdated comes from the project reader, not from the rows.
                newItem.LastUpdated = this._projectReader.GetLastModifiedTimeSQL(newItem);
                newItem.UniqueNodeId = string.IsNullOrEmpty(this.UniqueNodeId) ? Guid.NewGuid().ToString() : this.UniqueNodeId;
                newItem.UniqueReferenceId = string.IsNullOrEmpty(this.UniqueRefId) ? Guid.NewGuid().ToString() : this.UniqueRefId;

                parentFolderItem = new NavigationItem()
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = newItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(newItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(newItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = newItem,
                    UniqueNodeID = Guid.NewGuid().ToString(),
                };

                NodeTypes nodeType2 = NodeTypes.Files_MSSQL_Folder;

                #region Logic
                // An empty list returns null, so AddMSSQLFilesToFiles adds nothing.
                if (projectItemsCollection.Count == 0)
                {
                    return null;
                }

                // Uses the same root rule as the SQLite path: Parent_WBS 0 rows, or every row if
                // there are none.
                var childColl = projectItemsCollection.Where(t => t.Parent_WBS == 0).ToList<ProjectsItem>();

                if (childColl.Count == 0)
                {
                    childColl = projectItemsCollection;
                }
                #endregion

                #region Logic
                foreach (var eachParent in childColl)
                {
                    // A row with no children becomes a file node; otherwise it becomes a folder.
                    if (projectItemsCollection.Where(t => t.Parent_WBS == eachParent.Wbs_Project_Id).Count() == 0)
                    {
                        nodeType2 = _selectedPortfolioNodeID != null ? NodeTypes.File_MSSQL : NodeTypes.Files_MSSQL_File;
                    }
                    else
                    {
                        nodeType2 = _selectedPortfolioNodeID != null ? NodeTypes.Folder_MSSQL : NodeTypes.Files_MSSQL_Folder;
                    }
                    var item = GetProjectItems(nodeType2, eachParent);
                    item.ProjectType = ProjectTypes.P6_MSSQL;
                    item.MSSQlServer = mSQlServer;
                    item.UniqueNodeId = string.IsNullOrEmpty(item.UniqueNodeId) ? Guid.NewGuid().ToString() : item.UniqueNodeId;
                    // Top-level rows share the folder's reference id, and
                    // TraverseMSSQLProjectItemCollection passes it further down.
                    item.UniqueReferenceId = newItem.UniqueReferenceId;
                    item.LastUpdated = this.GetLastModifiedDateForLoadProjectData(item);

                    newItem.Children.Add(item);

                    var itemIndex = new NavigationItem()
                    {
                        NodeId = Guid.NewGuid().ToString(),
                        Caption = item.Caption,
                        ExpandedImagePath = GetExpandedIconImagePath(item),
                        CollapsedImagePath = GetCollapsedIconImagePath(item),
                        CanNavigate = true,
                        NavigationPath = "ProjectsView",
                        DataItem = item,
                        ToolTip = null,
                        IsDraggable = GetDragDropPropertyValues(item.NodeType, DragDropType.Draggable, item.StatusType),
                        IsDropTarget = GetDragDropPropertyValues(item.NodeType, DragDropType.DropTarget, item.StatusType)
                    };

                    parentFolderItem.Items.Add(itemIndex);
                    // Descendants are searched in the full list, so deeper levels come from the
                    // same rows.
                    TraverseMSSQLProjectItemCollection(projectItemsCollection, itemIndex);
                }
                #endregion

                SetParentProjIdForUDF(newItem, newItem.Proj_Id.ToString());
            }
            catch (Exception ex)
            {
                // After logging, whatever folder node was built so far is returned. A failure
                // after the folder node exists can therefore yield a partly filled tree.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            return parentFolderItem;
        }

        /// <summary>
        /// Loads both identifiers stored for the path into the shared fields. If a key is missing,
        /// FirstOrDefault returns a default pair whose Value is null. The field is then null, and
        /// callers fall back to a new GUID through IsNullOrEmpty.
        /// </summary>
        private void GetUniqueIdentifiers(string path)
        {
            if (this.UniqueIdCollection.ContainsKey(path))
            {
                this.UniqueNodeId = this.UniqueIdCollection[path].Where(t => t.Key == "NodeId").FirstOrDefault().Value;
                this.UniqueRefId = this.UniqueIdCollection[path].Where(t => t.Key == "ReferenceId").FirstOrDefault().Value;
            }
        }

        /// <summary>
        /// Makes a new node id and reference id, places them in the shared fields, and records them
        /// under the path. The caller checks ContainsKey first, so the path is not yet present.
        /// </summary>
        private void SetUniqueIdentifiers(string path)
        {
            this.UniqueNodeId = Guid.NewGuid().ToString();
            this.UniqueRefId = Guid.NewGuid().ToString();

            List<KeyValuePair<string, string>> projectKeys = new List<KeyValuePair<string, string>>();

            projectKeys.Add(new KeyValuePair<string, string>("NodeId", this.UniqueNodeId));
            projectKeys.Add(new KeyValuePair<string, string>("ReferenceId", this.UniqueRefId));

            this.UniqueIdCollection.Add(path, projectKeys);
        }

        /// <summary>
        /// Moves a dragged node into the Open area. A drop on Open or on any portfolio file node
        /// passes null as the target; a drop on any other valid target passes the drop node.
        /// Nothing moves if the node is already under Open, matched by NodeId.
        /// </summary>
        public void DragDropNode(Infragistics.Controls.Menus.XamDataTreeNode sourceNode, Infragistics.Controls.Menus.XamDataTreeNode targetNode)
        {
            try
            {
                NavigationItem dragItem = null;

                // A null source means the current navigation item is dragged, so this also works
                // without a source tree node.
                if (sourceNode != null)
                {
                    dragItem = sourceNode.Data as NavigationItem;
                }
                else
                {
                    dragItem = CurrentNavigationItem;
                }

                // Nodes of type Open cannot be dragged out again.
                if ((dragItem.DataItem as ProjectsItem).NodeType == NodeTypes.Open)
                {
                    return;
                }

                NavigationItem dropItem = targetNode.Data as NavigationItem;

                var dropProjectItem = dropItem.DataItem as ProjectsItem;
                var dragProjectItem = dragItem.DataItem as ProjectsItem;

                // The same rule that set IsDropTarget when the node was built decides here whether
                // the drop is accepted.
                bool isDropTarget = GetDragDropPropertyValues(dropProjectItem.NodeType, DragDropType.DropTarget, dropProjectItem.StatusType);

                if (isDropTarget)
                {
                    if (dropProjectItem.NodeType == NodeTypes.Open ||
                         dropProjectItem.NodeType == NodeTypes.File_MSSQL ||
                         dropProjectItem.NodeType == NodeTypes.File_SQLite ||
                         dropProjectItem.NodeType == NodeTypes.File)
                    {
                        // The lookup by NodeId keeps one project from appearing twice under Open.
                        if (FindNodeByProjectId(OpenNavigationItem, dragProjectItem.NodeId) == null)
                        {
                            this.MoveInsideNavigationOpenItem(dragItem, null);
                        }
                    }
                    else
                    {
                        if (FindNodeByProjectId(OpenNavigationItem, dragProjectItem.NodeId) == null)
                        {
                            this.MoveInsideNavigationOpenItem(dragItem, dropItem);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors, including a null target node, are logged at Medium priority and the drop
                // is ignored.
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

        /// <summary>
        /// Moves a double-clicked node into Open, unless its type is in the excluded list or it is
        /// already under Open. Example: Files_SQLite_File, Files_MSSQL_File, Folder_MSSQL and
        /// Files_SQLite_Folder all pass the filter.
        /// </summary>
        public void DoublClickNode(INavigationItem sourceNode)
        {
            try
            {
                if (sourceNode != null)
                {
                    ProjectsItem item = sourceNode.DataItem as ProjectsItem;

                    if (item.NodeType != NodeTypes.Folder &&
                      item.NodeType != NodeTypes.Open &&
                      item.NodeType != NodeTypes.File &&
                      item.NodeType != NodeTypes.Folder_SQLite &&
                      item.NodeType != NodeTypes.Projects &&
                      item.NodeType != NodeTypes.File_SQLite &&
                      item.NodeType != NodeTypes.Files &&
                      item.NodeType != NodeTypes.File_MSSQL &&
                      item.NodeType != NodeTypes.File_SQLite &&
                      FindNodeByProjectId(OpenNavigationItem, item.NodeId) == null)
                    {
                        // The cast requires the source to be a NavigationItem; any other
                        // INavigationItem throws and is logged.
                        this.MoveInsideNavigationOpenItem((NavigationItem)sourceNode, null);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion
    }
}
