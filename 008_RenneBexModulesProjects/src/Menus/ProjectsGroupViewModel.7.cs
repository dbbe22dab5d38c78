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
            if (item.NodeType == NodeTypes.Root)
            {
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            if (item.NodeType == NodeTypes.Premium)
            {
                return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
            }
            if (item.NodeType == NodeTypes.Free)
            {
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            if (item.NodeType == NodeTypes.PremiumFolder || item.NodeType == NodeTypes.PremiumFolderRoot)
            {
                // Missing is checked before Outdated, so an item can only show one of the two
                // states, and Missing takes priority.
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.FreeFolder || item.NodeType == NodeTypes.FreeFolderRoot)
            {
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.File)
            {
                if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP || item.ProjectType == ProjectTypes.PrimaveraXML)
                {

                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";

                }
                if (item.ProjectType == ProjectTypes.RenneBexSQLite)
                {

                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                // A File node whose project type matches none of the checks above gets the plain
                // folder icon, whatever its status.
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.PremiumSubFolder)
            {
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.FreeSubFolder)
            {
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.SubFile)
            {
                if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP || item.ProjectType == ProjectTypes.PrimaveraXML)
                {
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
                }
                if (item.ProjectType == ProjectTypes.RenneBexSQLite)
                {
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
            }
            else if (item.NodeType == NodeTypes.Other)
            {
                if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    // A SQL Server project under an Other node gets the Primavera icon. It is
                    // never shown as missing or outdated, because StatusType is not checked here.
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.PrimaveraXML)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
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
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
            }
            else if (item.NodeType == NodeTypes.NewLocalProject)
            {
                if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP || item.ProjectType == ProjectTypes.PrimaveraXML)
                {
                    // For these types Path is checked as a directory, not as a file. When the
                    // directory is absent, the status is set to Missing here, so building the icon
                    // also changes the item.
                    if (!string.IsNullOrEmpty(item.Path) && Directory.Exists(item.Path))
                    {
                        return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
                    }
                    // This write is the only change of state in this method. It runs every time
                    // the icon is built for a NewLocalProject of this kind whose directory is
                    // absent.
                    item.StatusType = StatusTypes.Missing;
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.RenneBexSQLite)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                // Project types not handled above fall back to checking Path as a directory. When
                // that fails, the item is marked Missing in the same way as the plan-file case.
                if (!string.IsNullOrEmpty(item.Path) && Directory.Exists(item.Path))
                {
                    return "/RenneBex.Modules.Projects;component/Images/folder_closed.png";
                }
                item.StatusType = StatusTypes.Missing;
                return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
            }
            else if (item.NodeType == NodeTypes.NewLocalFile)
            {
                if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    // Same as the Other branch: a SQL Server project shows the Primavera icon and
                    // ignores StatusType.
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.PrimaveraXML)
                {
                    if (item.StatusType == StatusTypes.Missing)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                    if (item.StatusType == StatusTypes.Outdated)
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
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
                else
                {
                    return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
                }
            }
            else if (item.NodeType == NodeTypes.PrimaveraXML)
            {
                if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP)
                {
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.PrimaveraXML)
                {
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                if (item.ProjectType == ProjectTypes.Excel)
                {
                    if (item.StatusType == StatusTypes.Outdated)
                    {
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    }
                    return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
            }
            else if (item.NodeType == NodeTypes.PrimaveraP6Enterprise || item.NodeType == NodeTypes.LocalPrimaveraP6Enterprise)
            {
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            else if (item.NodeType == NodeTypes.PrimaveraP6EnterpriseRoot || item.NodeType == NodeTypes.LocalPrimaveraP6EnterpriseRoot)
            {
                if (item.StatusType == StatusTypes.Missing)
                {
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                }
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            else if (item.NodeType == NodeTypes.LocalPrimaveraP6EnterpriseProject)
            {
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";

            }
            else if (item.NodeType == NodeTypes.PrimaveraP6EnterpriseProejct)
            {
                if (item.StatusType == StatusTypes.Outdated)
                {
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                }
                return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";

            }
            // Node types without a branch above get an empty path. An Other node whose project
            // type matches none of its four checks also reaches this line.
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
            bool boolIsDraggable = false;
            bool boolIsDropTarget = false;
            // Node types without a case keep both flags false, so a new NodeTypes value can't be
            // dragged or dropped on until a case is added.
            switch (nodeType)
            {
                case NodeTypes.Root:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Free:
                    boolIsDraggable = false;
                    boolIsDropTarget = true;
                    break;

                case NodeTypes.Premium:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.PremiumFolder:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.PremiumFolderRoot:
                    boolIsDraggable = true;
                    boolIsDropTarget = true;
                    break;


                case NodeTypes.FreeFolderRoot:
                    boolIsDraggable = true;
                    boolIsDropTarget = true;
                    break;

                case NodeTypes.FreeFolder:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.File:
                    boolIsDraggable = true;
                    boolIsDropTarget = true;
                    break;

                case NodeTypes.PremiumSubFolder:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.SubFile:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.FreeSubFolder:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.Other:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.NewLocalProject:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.NewLocalFile:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.PrimaveraXML:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.PrimaveraP6Enterprise:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.PrimaveraP6EnterpriseRoot:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.PrimaveraP6EnterpriseProejct:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.LocalPrimaveraP6Enterprise:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.LocalPrimaveraP6EnterpriseRoot:
                    boolIsDraggable = true;
                    boolIsDropTarget = false;
                    break;

                case NodeTypes.LocalPrimaveraP6EnterpriseProject:
                    boolIsDraggable = false;
                    boolIsDropTarget = false;
                    break;
            }

            // Missing overrides the per-type table, so a missing node can never be dragged or
            // dropped on, whatever its type.
            if (missingStatus == StatusTypes.Missing)
            {
                boolIsDraggable = false;
                boolIsDropTarget = false;
            }

            // Only the flag that was asked for is returned. Any other DragDropType value returns
            // false.
            if (dragDropPropetyType == DragDropType.IsDraggable)
            {
                return boolIsDraggable;
            }
            if (dragDropPropetyType == DragDropType.IsDropTarget)
            {
                return boolIsDropTarget;
            }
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
                if (item != null)
                {
                    // To check if icon should be draggable or not
                    var boolIsDraggable = false;
                    var boolIsDropTarget = false;
                    // Both flags are read from the status as it stands before the outdated check
                    // on line 514. An item that only becomes Missing in that check still keeps the
                    // flags it had before.
                    boolIsDraggable = GetDragDropPropertyValues(item.NodeType, DragDropType.IsDraggable, item.StatusType);
                    boolIsDropTarget = GetDragDropPropertyValues(item.NodeType, DragDropType.IsDropTarget, item.StatusType);

                    // Populates unique node id for all projects
                    item.UniqueNodeId = String.IsNullOrEmpty(item.UniqueNodeId) ? Guid.NewGuid().ToString() : item.UniqueNodeId;

                    // The status must be refreshed before the icon paths are built in the
                    // initialiser below, because the collapsed icon depends on StatusType. Moving
                    // this call after line 516 would show the previous status.
                    GetLastModifiedDateAndCheckForOutdated(item);
                    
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

                    // The node is attached to the parent before its children are built. A later
                    // failure therefore leaves a partial node visible instead of removing it.
                    parent.Items.Add(newItem);

                    if (item.Children != null)
                    {
                        foreach (var child in item.Children)
                            PopulateTree(child, newItem);
                    }

                    // This must run after the children are added and after the image paths are
                    // set. It overwrites the status and both image paths for SQLite and SQL Server
                    // nodes, so the icon built at line 516 is not final for them.
                    SetRootNodeOutdatedIcon(item, newItem);
                }
            }
            catch (Exception ex)
            {
                // Any exception stops this node's subtree partway through and is logged, not
                // thrown. A node that was already added to the parent stays in the tree.
                _logger.Log("Inside PopulateTree : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : " + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Only File nodes with no project type, and the Other, NewLocalFile, Free, Premium and
        /// Root kinds, start expanded. Every other node type starts collapsed.
        /// </summary>
        private bool IsExpandable(ProjectsItem item)
        {
            switch (item.NodeType)
            {
                case NodeTypes.File:
                    if (item.ProjectType == ProjectTypes.NULL)
                        return true;
                    return false;
                case NodeTypes.Other:
                    return true;
                case NodeTypes.NewLocalFile:
                    return true;
                case NodeTypes.Free:
                    return true;
                case NodeTypes.Premium:
                    return true;
                case NodeTypes.Root:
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
            if (item.NodeType == NodeTypes.NewLocalProject)
            {

                if (item.ProjectType == ProjectTypes.RenneBexSQLite || item.ProjectType == ProjectTypes.MicrosoftSQLServer)
                {
                    // A newly added SQLite or SQL Server project is always shown as outdated. The
                    // icons are rebuilt here because they were set before the status changed.
                    if (item.IsNewProjectAdded)
                    {
                        item.StatusType = StatusTypes.Outdated;

                        navItem.ExpandedImagePath = GetExpandedIconImagePath(item);
                        navItem.CollapsedImagePath = GetCollapsedIconImagePath(item);
                    }
                    // The cached status from FileOutdatedDict is applied after the new-project
                    // flag above, so when both apply the cached status wins.
                    if (FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                    {

                        item.StatusType = FileOutdatedDict[item.UniqueReferenceId];

                        navItem.ExpandedImagePath = GetExpandedIconImagePath(item);
                        navItem.CollapsedImagePath = GetCollapsedIconImagePath(item);
                    }
                }
            }

            if (item.NodeType == NodeTypes.File)
            {
                if (item.ProjectType == ProjectTypes.RenneBexSQLite || item.ProjectType == ProjectTypes.MicrosoftSQLServer)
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
            if (item.ProjectType == ProjectTypes.RenneBexSQLite)
            {
                // ContainsKey throws on a null key, so a null SQLitePath fails here before the
                // null check on the next line.
                if (FileModifiedDict.ContainsKey(item.SQLitePath) == false)
                {
                    if (!string.IsNullOrEmpty(item.SQLitePath) && File.Exists(item.SQLitePath))
                    {
                        var lastWriteTime = File.GetLastWriteTime(item.SQLitePath);
                        // An exact match is required. For example, a file written at 10:00:00.5
                        // against a stored 10:00:00 counts as outdated.
                        if (lastWriteTime != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.Outdated;
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Normal;
                        }
                    }
                    else
                        item.StatusType = StatusTypes.Missing;

                    // Add is used instead of the indexer. This is safe only because the
                    // ContainsKey check above makes sure the key is new.
                    FileModifiedDict.Add(item.SQLitePath, item.StatusType);
                }
                else
                {
                    item.StatusType = FileModifiedDict[item.SQLitePath];
                }
            }
            else if (item.ProjectType == ProjectTypes.MicrosoftProjectMPP || item.ProjectType == ProjectTypes.PrimaveraXML)
            {
                if (FileModifiedDict.ContainsKey(item.Path) == false)
                {
                    // Whether the path is checked as a directory or as a file depends on the node
                    // type. Node types not listed in CheckMPPExists always count as missing.
                    var isExists = CheckMPPExists(item);

                    if (!string.IsNullOrEmpty(item.Path) && isExists != false)
                    {
                        // For directory-type nodes this reads the directory's last write time, not
                        // the time of a file inside it.
                        var lastWriteTime = File.GetLastWriteTime(item.Path);
                        if (lastWriteTime != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.Outdated;
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Normal;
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
            else if (item.ProjectType == ProjectTypes.MicrosoftSQLServer)
            {
                var connString = _projectReader.GetConnectionStringSQL(item);
                // When the connection string is empty, the status is left as it was and nothing is
                // cached.
                if (!string.IsNullOrEmpty(connString))
                {
                    if (FileModifiedDict.ContainsKey(connString) == false)
                    {
                        // When the connection string fails validation, no connection is tried and
                        // the status is not set to Missing. The code then goes on to compare the
                        // last modified time.
                        if (_projectReader.CheckForValidConnectionStringSQL(item))
                        {
                            CheckForMissingSQL(item);
                        }
                        // This relies on CheckForMissingSQL setting Missing when the connection
                        // fails. Otherwise the status carried in from before decides whether the
                        // time query runs.
                        if (item.StatusType != StatusTypes.Missing)
                        {
                            if (_projectReader.GetLastModifiedTimeSQL(item) != item.LastUpdated)
                            {
                                item.StatusType = StatusTypes.Outdated;
                            }
                            else
                            {
                                item.StatusType = StatusTypes.Normal;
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
                string ConnectString = string.Empty;
                var sqlServer = item.MSSQlServer;
                // Each part of the connection is taken with ToString().Trim(), so a null Server,
                // Database, Username or Password throws. The catch below then marks the item
                // Missing.
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = sqlServer.Server.ToString().Trim(),
                    ConnectTimeout = 60,
                    InitialCatalog = sqlServer.Database.ToString().Trim(),
                    UserID = sqlServer.Username.ToString().Trim(),
                    Password = sqlServer.Password.ToString().Trim()
                };
                ConnectString = builder.ConnectionString;

                // Opening the connection is the whole test: success means the database is
                // reachable, and any failure, including a timeout, marks the item Missing.
                using (var conn = new SqlConnection(ConnectString))
                {
                    conn.Open();
                    // An Outdated status is kept on success, so this check only clears Missing or
                    // Normal states.
                    if (item.StatusType != StatusTypes.Outdated)
                    {
                        item.StatusType = StatusTypes.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is treated as missing, including bad credentials and the
                // 60-second connect timeout.
                item.StatusType = StatusTypes.Missing;
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// This makes the same connection test as CheckForMissingSQL, but it leaves StatusType
        /// alone and only reports whether the connection opened.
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
        /// Project nodes and file nodes store folder paths, so they are checked as directories.
        /// Single-file nodes are checked as files. Any other node type returns false.
        /// </summary>
        bool CheckMPPExists(ProjectsItem item)
        {
            if (item.NodeType == NodeTypes.NewLocalProject || item.NodeType == NodeTypes.File || item.NodeType == NodeTypes.SubFile)
            {
                return System.IO.Directory.Exists(item.Path);
            }

            if (item.NodeType == NodeTypes.NewLocalFile || item.NodeType == NodeTypes.Other || item.NodeType == NodeTypes.PrimaveraXML)
            {
                return System.IO.File.Exists(item.Path);
            }
            return false;
        }
        #endregion
    }
}
