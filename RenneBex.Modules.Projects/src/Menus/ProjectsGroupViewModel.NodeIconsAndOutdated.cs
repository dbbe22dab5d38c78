/*
 * Builds the navigation tree entries for project items and decides, for each node, which icon it
 * shows, whether it can be dragged or dropped on, and whether it starts expanded. PopulateTree
 * walks a ProjectsItem hierarchy recursively. It turns each item into a NavigationItem under its
 * parent and feeds the item's node type, project type and status into the icon and drag-drop
 * lookups. CheckIfOutdatedMissing derives a status (Current, OutDated, Missing) from file write
 * times or SQL Server checks and caches it per path or connection string in FileModifiedDict.
 * FileOutdatedDict can later override a node's status and force its icons to be recomputed.
 * Several methods write StatusType back onto the item, so the order in which they run changes the
 * icons shown.
 */
namespace RenneBex.Modules.Projects.Menus
{
    using Business.Projects;
    using Infrastructure;
    using Prism.Logging;
    using System;
    using System.Data.SqlClient;
    using System.IO;

    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region " Methods "

       /// <summary>
       /// Gets the path for the specified project icon.
       /// </summary>
       /// <param name="item">The item.</param>
       /// <returns></returns>
        public string GetCollapsedIconImagePath(ProjectsItem item)
        {
            // Maps a node to a pack URI for its collapsed icon. The choice is made first by
            // NodeType, then by ProjectType and StatusType inside the file-like node types. Where
            // a warning status is tested, it is tested before the normal image is returned, so a
            // warning replaces the type-specific icon. The Projects, Files and Open root nodes
            // ignore status entirely.
            if (item.NodeType == NodeTypes.Projects)
            {
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            if (item.NodeType == NodeTypes.Files)
            {
                return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
            }
            if (item.NodeType == NodeTypes.Open)
            {
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            // Plain folder kinds check Missing first, then OutDated, then fall back to the closed
            // folder image.
            if (item.NodeType == NodeTypes.Files_Folder || item.NodeType == NodeTypes.Folder)
            {
                // Missing is tested before OutDated, so an item shows at most one warning icon and
                // Missing takes precedence over OutDated.
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.Files_SQLite_Folder || item.NodeType == NodeTypes.Folder_SQLite)
            {
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.File)
            {
                // MPP and XER entries under a plain File node use the closed folder image as their
                // normal icon rather than a format-specific one.
                if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
                {

                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";

                }
                // For example, a File node with ProjectType P6_SQLite and StatusType OutDated
                // returns the outdated icon, while the same node with Current status reaches the
                // SQLite tree icon.
                if (item.ProjectType == ProjectTypes.P6_SQLite)
                {

                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                // Any other project type under a File node, including None, falls back to the
                // closed folder image without looking at status.
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.Open_Folder)
            {
                // Every Open_* branch tests only for OutDated; a Missing status gets no icon of
                // its own here and shows the normal image instead.
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.Open_SQLite_Folder)
            {
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.Open_File)
            {
                // Open_File repeats the File rules per project type, minus the Missing check.
                if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
                }
                if (item.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.Files_File)
            {
                // Files_File nodes pick a per-format icon (MPP, Primavera, Excel). A project type
                // other than the four tested here leaves this branch without returning and reaches
                // the empty string at the end of the method.
                if (item.ProjectType == ProjectTypes.MPP)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                // P6_MSSQL under Files_File returns the Primavera icon without looking at status,
                // so neither Missing nor OutDated is ever shown for it.
                if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.XER)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.Excel)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
            }
            else if (item.NodeType == NodeTypes.Files_SQLite_File)
            {
                // This is the only branch that reads the file system and changes the item. For MPP
                // and XER the stored status is not consulted; item.Path is tested with
                // Directory.Exists, and when it is empty or no such directory exists, the item is
                // marked Missing as a side effect of computing its icon.
                if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
                {
                    if (!string.IsNullOrEmpty(item.Path) && Directory.Exists(item.Path))
                    {
                        return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
                    }
                    // Writing Missing here means any later reader of StatusType on this item sees
                    // Missing, not just this icon.
                    item.StatusType = StatusTypes.Missing;
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                // Project types not tested above fall back to the same directory-existence rule as
                // MPP and XER, again marking the item Missing when the path is empty or absent.
                if (!string.IsNullOrEmpty(item.Path) && Directory.Exists(item.Path))
                {
                    return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
                }
                item.StatusType = StatusTypes.Missing;
                return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
            }
            else if (item.NodeType == NodeTypes.Files_MSSQL_File)
            {
                // Files_MSSQL_File mirrors the Files_File rules. Unlike Files_File, it has an
                // explicit else that returns the generic files icon for unlisted project types
                // instead of falling through to the empty string.
                if (item.ProjectType == ProjectTypes.MPP)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.XER)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.Excel)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
                else
                {
                    // Covers every project type not matched above, including None and P6_SQLite.
                    return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
                }
            }
            else if (item.NodeType == NodeTypes.Open_SQLite_File)
            {
                // Same per-format choice as Files_MSSQL_File, but under Open only OutDated is
                // shown. An unlisted type returns the generic files icon.
                if (item.ProjectType == ProjectTypes.MPP)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.XER)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.Excel)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
            }
            else if (item.NodeType == NodeTypes.File_SQLite || item.NodeType == NodeTypes.File_MSSQL)
            {
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            else if (item.NodeType == NodeTypes.Files_MSSQL_Folder || item.NodeType == NodeTypes.Folder_MSSQL)
            {
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            else if (item.NodeType == NodeTypes.Open_MSSQL_File)
            {
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";

            }
            else if (item.NodeType == NodeTypes.Open_MSSQL_Folder)
            {
                if (item.StatusType == StatusTypes.OutDated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";

            }
            // Reached by any NodeType not listed above and by Files_File nodes whose ProjectType
            // is not MPP, P6_MSSQL, XER or Excel. Callers receive an empty path rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Gets the values for node type and DragDrop property.
        /// </summary>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="dragDropPropetyType">Type of the drag drop propety.</param>
        /// <param name="missingStatus">The missing status.</param>
        /// <returns></returns>
        public bool GetDragDropPropertyValues(NodeTypes nodeType, DragDropType dragDropPropetyType, StatusTypes missingStatus)
        {
            // Both flags start false, so a NodeType with no case in the switch is neither
            // draggable nor a drop target.
            bool boolIsDraggable = false;
            bool boolIsDropTarget = false;
            // The switch sets each node type's base capabilities. Folder, Folder_SQLite and File
            // are draggable and drop targets. Open is a drop target only. The Files_* nodes,
            // File_SQLite, File_MSSQL and Folder_MSSQL are draggable only. Projects, Files and
            // every Open_* node are neither.
            switch (nodeType)
            {
                case NodeTypes.Projects:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Open:
                    boolIsDraggable = false;
                    boolIsDropTarget = true;
                    break;

                case NodeTypes.Files:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Files_Folder:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Folder:
                    boolIsDraggable = true;
                    boolIsDropTarget = true;
                    break;


                case NodeTypes.Folder_SQLite:
                    boolIsDraggable = true;
                    boolIsDropTarget = true;
                    break;

                case NodeTypes.Files_SQLite_Folder:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.File:
                    boolIsDraggable = true;
                    boolIsDropTarget = true;
                    break;

                case NodeTypes.Open_Folder:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Open_File:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Open_SQLite_Folder:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Files_File:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Files_SQLite_File:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Files_MSSQL_File:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Open_SQLite_File:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.File_SQLite:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Files_MSSQL_Folder:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Open_MSSQL_Folder:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.File_MSSQL:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Folder_MSSQL:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Open_MSSQL_File:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;
            }

            // A Missing status overrides the table. For example, a Folder node is normally
            // draggable and a drop target, but with StatusType Missing both requests return false.
            if (missingStatus == StatusTypes.Missing)
            {
                boolIsDraggable = false;
                boolIsDropTarget = false;
            }

            // Only one flag is returned per call, so PopulateTree asks twice, once with Draggable
            // and once with DropTarget.
            if (dragDropPropetyType == DragDropType.Draggable)
            {
                return boolIsDraggable;
            }
            if (dragDropPropetyType == DragDropType.DropTarget)
            {
                return boolIsDropTarget;
            }
            // Any DragDropType value other than Draggable or DropTarget yields false.
            return false;
        }

        /// <summary>
        /// Populates the tree.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="parent">The parent.</param>
        private void PopulateTree(ProjectsItem item, NavigationItem parent)
        {
            try
            {
                // A null item is skipped silently, so a null entry in a Children collection
                // produces no node and does not stop its siblings.
                if (item != null)
                {
                    // To check if icon should be draggable or not
                    var boolIsDraggable = false;
                    var boolIsDropTarget = false;
                    // Both flags are computed from the status as it stands before
                    // GetLastModifiedDateAndCheckForOutdated runs below. Any status change made by
                    // that call reaches the icons but not these flags.
                    boolIsDraggable = GetDragDropPropertyValues(item.NodeType, DragDropType.Draggable, item.StatusType);
                    boolIsDropTarget = GetDragDropPropertyValues(item.NodeType, DragDropType.DropTarget, item.StatusType);

                    // Populates unique node id for all projects
                    item.UniqueNodeId = String.IsNullOrEmpty(item.UniqueNodeId) ? Guid.NewGuid().ToString() : item.UniqueNodeId;

                    // Runs before the NavigationItem is built, so the icon paths computed in its
                    // initializer use whatever StatusType this call leaves on the item.
                    GetLastModifiedDateAndCheckForOutdated(item);
                    
                    // Each NavigationItem gets a fresh NodeId on every build, while UniqueNodeID
                    // carries the item's persistent id assigned above. DataItem keeps a reference
                    // to the source ProjectsItem, and ToolTip is null when the item has no path.
                    var newItem = new NavigationItem()
                    {
                        NodeId = Guid.NewGuid().ToString(),
                        Caption = item.Caption,
                        UniqueNodeID = String.IsNullOrEmpty(item.UniqueNodeId) ? Guid.NewGuid().ToString() : item.UniqueNodeId,
                        ExpandedImagePath = GetExpandedIconImagePath(item),
                        CollapsedImagePath = GetCollapsedIconImagePath(item),
                        CanNavigate = true,
                        NavigationPath = "ProjectsView",
                        DataItem = item,
                        ToolTip = String.IsNullOrEmpty(item.Path) ? null : item.Path,
                        // Drag and drop properties according to the node type
                        IsDraggable =  boolIsDraggable,
                        IsDropTarget =  boolIsDropTarget,
                        IsExpanded = IsExpandable(item)
                    };

                    // The node is attached to its parent before its children are built, so this
                    // node and any children added before a failure stay in the tree.
                    parent.Items.Add(newItem);

                    if (item.Children != null)
                    {
                        // Each recursive call has its own try/catch, so an exception inside one
                        // child's subtree is logged there and the loop continues with the next
                        // child.
                        foreach (var child in item.Children)
                            PopulateTree(child, newItem);
                    }

                    // Called after the children are built, so an override from IsNewProjectAdded
                    // or FileOutdatedDict is applied last and replaces the icon paths set in the
                    // initializer.
                    SetRootNodeOutdatedIcon(item, newItem);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. The caller never sees a failure, and the
                // node may be missing from the tree or only partly built.
                _logger.Log("Inside PopulateTree : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : " + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Sets the initial IsExpanded value. The Projects, Files and Open nodes and the Files_File
        /// and Files_MSSQL_File nodes start expanded, a File node only when it has no project type,
        /// and every other node type starts collapsed.
        /// </summary>
        private bool IsExpandable(ProjectsItem item)
        {
            switch (item.NodeType)
            {
                // A File node opens only when its ProjectType is None; for example, a File node of
                // type MPP returns false.
                case NodeTypes.File:
                    if (item.ProjectType == ProjectTypes.None)
                        return true;
                    return false;
                case NodeTypes.Files_File:
                    return true;
                case NodeTypes.Files_MSSQL_File:
                    return true;
                case NodeTypes.Open:
                    return true;
                case NodeTypes.Files:
                    return true;
                case NodeTypes.Projects:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the root node outdated icon.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="navItem">The nav item.</param>
        private void SetRootNodeOutdatedIcon(ProjectsItem item, NavigationItem navItem)
        {
            // Only P6 projects (SQLite or MSSQL) on Files_SQLite_File or File nodes can have their
            // status overridden here. Every other item leaves the method unchanged.
            if (item.NodeType == NodeTypes.Files_SQLite_File)
            {

                if (item.ProjectType == ProjectTypes.P6_SQLite || item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    // A newly added project is first forced to OutDated. The FileOutdatedDict
                    // check runs afterwards, so an entry there wins for the same item.
                    if (item.IsNewProjectAdded)
                    {
                        item.StatusType = StatusTypes.OutDated;

                        // The NavigationItem holds plain path strings captured when it was
                        // created, so both paths are recomputed after each status change.
                        navItem.ExpandedImagePath = GetExpandedIconImagePath(item);
                        navItem.CollapsedImagePath = GetCollapsedIconImagePath(item);
                    }
                    // FileOutdatedDict is keyed by UniqueReferenceId. Its StatusTypes value
                    // replaces the item's status outright, whether that value is OutDated, Missing
                    // or Current.
                    if (FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                    {

                        item.StatusType = FileOutdatedDict[item.UniqueReferenceId];

                        navItem.ExpandedImagePath = GetExpandedIconImagePath(item);
                        navItem.CollapsedImagePath = GetCollapsedIconImagePath(item);
                    }
                }
            }

            // File nodes get only the dictionary override; IsNewProjectAdded is not consulted for
            // them.
            if (item.NodeType == NodeTypes.File)
            {
                if (item.ProjectType == ProjectTypes.P6_SQLite || item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                    {

                        item.StatusType = FileOutdatedDict[item.UniqueReferenceId];

                        navItem.ExpandedImagePath = GetExpandedIconImagePath(item);
                        navItem.CollapsedImagePath = GetCollapsedIconImagePath(item);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if outdated missing.
        /// </summary>
        /// <param name="item">The item.</param>
        private void CheckIfOutdatedMissing(ProjectsItem item)
        {
            // Derives StatusType by comparing the source's last write time with the stored
            // LastUpdated. The result is memoized in FileModifiedDict, so items sharing a path or
            // connection string are checked only once while the entry remains.
            if (item.ProjectType == ProjectTypes.P6_SQLite)
            {
                // The SQLite database path is the cache key. A later item with the same SQLitePath
                // takes the stored status in the else branch without touching the disk.
                if (FileModifiedDict.ContainsKey(item.SQLitePath) == false)
                {
                    if (!string.IsNullOrEmpty(item.SQLitePath) && File.Exists(item.SQLitePath))
                    {
                        var lastWriteTime = File.GetLastWriteTime(item.SQLitePath);
                        // This is an exact DateTime comparison, so any difference, newer or older,
                        // marks OutDated. Example: a write time one second after LastUpdated gives
                        // OutDated, and identical values give Current.
                        if (lastWriteTime != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.OutDated;
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Current;
                        }
                    }
                    else
                        item.StatusType = StatusTypes.Missing;

                    // The status is cached whatever the outcome, Missing included, so a file that
                    // appears later is not re-checked while its entry remains.
                    FileModifiedDict.Add(item.SQLitePath, item.StatusType);
                }
                else
                {
                    item.StatusType = FileModifiedDict[item.SQLitePath];
                }
            }
            else if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
            {
                // MPP and XER use item.Path as the cache key and CheckMPPExists for existence,
                // which tests either a directory or a file depending on NodeType.
                if (FileModifiedDict.ContainsKey(item.Path) == false)
                {
                    var isExists = CheckMPPExists(item);

                    // An empty Path or a failed existence check gives Missing. Otherwise the write
                    // time of item.Path decides between OutDated and Current, as in the SQLite
                    // branch.
                    if (!string.IsNullOrEmpty(item.Path) && isExists != false)
                    {
                        var lastWriteTime = File.GetLastWriteTime(item.Path);
                        if (lastWriteTime != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.OutDated;
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Current;
                        }
                    }
                    else
                        item.StatusType = StatusTypes.Missing;

                    FileModifiedDict.Add(item.Path, item.StatusType);
                }
                else
                {
                    item.StatusType = FileModifiedDict[item.Path];
                }
            }
            else if (item.ProjectType == ProjectTypes.P6_MSSQL)
            {
                // For SQL Server projects the connection string from _projectReader is the cache
                // key. If it is null or empty, the item's status is left as it was and nothing is
                // cached.
                var connString = _projectReader.GetConnectionStringSQL(item);
                if (!string.IsNullOrEmpty(connString))
                {
                    if (FileModifiedDict.ContainsKey(connString) == false)
                    {
                        // A real connection is attempted only when the reader reports a valid
                        // connection string. Otherwise the status keeps its prior value going into
                        // the Missing test below.
                        if (_projectReader.CheckForValidConnectionStringSQL(item))
                        {
                            CheckForMissingSQL(item);
                        }
                        // Only a database not marked Missing is compared by last modified time, so
                        // a failed connection stays Missing and is cached as such.
                        if (item.StatusType != StatusTypes.Missing)
                        {
                            if (_projectReader.GetLastModifiedTimeSQL(item) != item.LastUpdated)
                            {
                                item.StatusType = StatusTypes.OutDated;
                            }
                            else
                            {
                                item.StatusType = StatusTypes.Current;
                            }
                        }

                        FileModifiedDict.Add(connString, item.StatusType);
                    }
                    else
                    {
                        item.StatusType = FileModifiedDict[connString];
                    }
                }
            }
        }

        /// <summary>
        /// Checks for missing SQL.
        /// </summary>
        /// <param name="item">The item.</param>
        public void CheckForMissingSQL(ProjectsItem item)
        {
            try
            {
                // Builds a connection string from the item's MSSQlServer fields, each trimmed,
                // with a 60-second connect timeout. A successful Open is taken as proof that the
                // database is reachable.
                string ConnectString = string.Empty;
                var sqlServer = item.MSSQlServer;
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = sqlServer.Server.ToString().Trim(),
                    ConnectTimeout = 60,
                    InitialCatalog = sqlServer.Database.ToString().Trim(),
                    UserID = sqlServer.Username.ToString().Trim(),
                    Password = sqlServer.Password.ToString().Trim()
                };
                ConnectString = builder.ConnectionString;

                using (var conn = new SqlConnection(ConnectString))
                {
                    conn.Open();
                    // A successful connection never clears OutDated; any other status, including
                    // Missing from an earlier check, becomes Current.
                    if (item.StatusType != StatusTypes.OutDated)
                    {
                        item.StatusType = StatusTypes.Current;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the item Missing, whether it comes from a null server record
                // or field, a bad connection string or a failed Open. The error is logged and not
                // rethrown.
                item.StatusType = StatusTypes.Missing;
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Runs the same connection test as CheckForMissingSQL but reports the result as true or
        /// false and leaves the item's StatusType untouched.
        /// </summary>
        public bool CheckForMissingSQLUnderOpen(ProjectsItem item)
        {
            try
            {
                string ConnectString = string.Empty;
                var sqlServer = item.MSSQlServer;
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = sqlServer.Server.ToString().Trim(),
                    ConnectTimeout = 60,
                    InitialCatalog = sqlServer.Database.ToString().Trim(),
                    UserID = sqlServer.Username.ToString().Trim(),
                    Password = sqlServer.Password.ToString().Trim()
                };
                ConnectString = builder.ConnectionString;

                using (var conn = new SqlConnection(ConnectString))
                {
                    // The connection is only opened and then disposed by the using block; no query
                    // is run.
                    conn.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return false;
            }
        }

        /// <summary>
        /// Existence check for MPP and XER items. File, Files_SQLite_File and Open_File nodes are
        /// tested with Directory.Exists. Files_MSSQL_File, Files_File and Open_SQLite_File nodes
        /// are tested with File.Exists.
        /// </summary>
        bool CheckMPPExists(ProjectsItem item)
        {
            if (item.NodeType == NodeTypes.Files_SQLite_File || item.NodeType == NodeTypes.File || item.NodeType == NodeTypes.Open_File)
            {
                return System.IO.Directory.Exists(item.Path);
            }

            if (item.NodeType == NodeTypes.Files_MSSQL_File || item.NodeType == NodeTypes.Files_File || item.NodeType == NodeTypes.Open_SQLite_File)
            {
                return System.IO.File.Exists(item.Path);
            }
            // Any other node type is reported as not existing, which CheckIfOutdatedMissing turns
            // into Missing.
            return false;
        }
        #endregion
    }
}
