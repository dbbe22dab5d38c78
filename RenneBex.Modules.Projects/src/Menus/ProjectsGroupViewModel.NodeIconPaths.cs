/*
 * Picks the image shown for a project tree node when it is expanded. It reads the item's NodeType,
 * ProjectType and StatusType and returns a component path into this module's Images folder. The
 * checks run top to bottom, and the first matching branch returns. In most branches a Missing or
 * OutDated status replaces the type icon, but the Open_ node types test only OutDated. One branch
 * also checks the disk and writes Missing back onto the item, so calling the method can change the
 * item's state.
 */
using System;
using RenneBex.Business.Projects;
using Prism.Logging;
using Prism.Regions;
using Microsoft.Practices.Unity;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        #region methods

        /// <summary>
        /// Returns a path of the form "/Assembly;component/Images/..." that WPF resolves against
        /// this assembly's resources. The item must not be null, because its NodeType is read on
        /// the first check. Any combination that no branch matches yields String.Empty.
        /// </summary>
        public string GetExpandedIconImagePath(ProjectsItem item)
        {
            // Projects and Open root nodes always get the open-folder image, whatever their status
            // or project type.
            if (item.NodeType == NodeTypes.Projects)
                return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            // The Files root node gets its own tree icon, and its status is not looked at.
            if (item.NodeType == NodeTypes.Files)
                return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
            if (item.NodeType == NodeTypes.Open)
                return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            // For folder nodes, status is checked first and Missing before OutDated. A folder with
            // StatusType Missing shows the missing icon. Any other status that is not OutDated
            // falls to the open-folder image.
            if (item.NodeType == NodeTypes.Folder || item.NodeType == NodeTypes.Files_Folder)
            {
                if (item.StatusType == StatusTypes.Missing)
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                else if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            }
            // The SQLite folder node types follow the same status order and produce the same three
            // images as the plain folder branch.
            if (item.NodeType == NodeTypes.Folder_SQLite || item.NodeType == NodeTypes.Files_SQLite_Folder)
            {
                if (item.StatusType == StatusTypes.Missing)
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                else if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            }
            // For file nodes, the project type chooses the normal image and the status can
            // override it. For example, P6_SQLite with a status other than Missing or OutDated
            // gives the SQLite icon, and the same item marked OutDated gives the outdated icon.
            if (item.NodeType == NodeTypes.File)
            {
                //MPP
                if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
                {
                    // MPP and XER file nodes fall back to the open-folder image rather than a
                    // type-specific one.
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
                }
                // SQL Lite
                else if (item.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                // SQL Server
                else if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                // Reached by a File node whose project type is none of the four listed, such as
                // Excel. Status is ignored here and the open-folder image is returned.
                return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            }
            //SubprojectFile
            if (item.NodeType == NodeTypes.Open_Folder)
            {
                // Open_Folder does not check for Missing, so a Missing item still shows the
                // open-folder image. Only OutDated changes it.
                if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            }
            // Works like Open_Folder: only OutDated overrides the open-folder image.
            if (item.NodeType == NodeTypes.Open_SQLite_Folder)
            {
                if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            }
            //ExternalSubproject
            if (item.NodeType == NodeTypes.Open_File)
            {
                //MPP
                if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
                {
                    // Open_File maps project types to the same images as File, but without the
                    // Missing check.
                    if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
                }
                // SQL Lite
                else if (item.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                // SQL Server
                else if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                // Open_File items with an unlisted project type get the open-folder image,
                // whatever their status.
                return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
            }
            //MasterSubprojectFiles
            if (item.NodeType == NodeTypes.File_SQLite || item.NodeType == NodeTypes.Files_MSSQL_Folder)
            {
                // File_SQLite and Files_MSSQL_Folder share the Primavera P6 image once the Missing
                // and OutDated checks have passed.
                if (item.StatusType == StatusTypes.Missing)
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                else if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            // File_MSSQL and Folder_MSSQL give the same results as the branch above.
            if (item.NodeType == NodeTypes.File_MSSQL || item.NodeType == NodeTypes.Folder_MSSQL)
            {
                if (item.StatusType == StatusTypes.Missing)
                    return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                else if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            // Open_MSSQL_Folder checks only OutDated before returning the Primavera P6 image.
            if (item.NodeType == NodeTypes.Open_MSSQL_Folder)
            {
                if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            // Open_MSSQL_File mirrors Open_MSSQL_Folder.
            if (item.NodeType == NodeTypes.Open_MSSQL_File)
            {
                if (item.StatusType == StatusTypes.OutDated)
                    return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                else
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
            }
            // For Files_SQLite_File, the three known project types follow the File branch. Any
            // other project type is decided by checking the file system, not by the status.
            if (item.NodeType == NodeTypes.Files_SQLite_File)
            {
                if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
                {
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
                }
                else if (item.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/SQLLite_tree_icon.png";
                }
                else if (item.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/sql-server_16x16.png";
                }
                else
                {
                    // Directory.Exists is true only for an existing directory, so a path to a
                    // plain file, an empty path or a null path all take the missing branch. This
                    // check touches the disk every time the icon is requested.
                    if (!String.IsNullOrEmpty(item.Path) && System.IO.Directory.Exists(item.Path))
                        return "/RenneBex.Modules.Projects;component/Images/folder_open.png";
                    else
                    {
                        // The Missing status is written back onto the item, so other code reading
                        // StatusType afterwards sees it. Nothing in this method clears it again,
                        // even when a later call finds the directory.
                        item.StatusType = StatusTypes.Missing;
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    }
                }
            }
            // P6_MSSQL returns the Primavera image at once, without the status checks the other
            // types get. A project type not listed here, such as P6_SQLite, matches no inner
            // branch and drops out of this block. The later Open_SQLite_File check cannot match,
            // so the method ends with String.Empty.
            if (item.NodeType == NodeTypes.Files_File || item.NodeType == NodeTypes.Files_MSSQL_File)
            {
                // For MPP, status is checked Missing first, then OutDated, before the MPP tree
                // icon is returned.
                if (item.ProjectType == ProjectTypes.MPP)
                {
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                else if (item.ProjectType == ProjectTypes.P6_MSSQL)
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                else if (item.ProjectType == ProjectTypes.XER)
                {
                    // XER files use the Primavera P6 image once their status is neither Missing
                    // nor OutDated.
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                else if (item.ProjectType == ProjectTypes.Excel)
                {
                    // Excel files get the Excel image unless their status is Missing or OutDated.
                    if (item.StatusType == StatusTypes.Missing)
                        return "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                    else if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
            }
            // Open_SQLite_File has no Missing check. Unlike the Files_File branch, it ends with a
            // catch-all, so any project type here returns an image.
            if (item.NodeType == NodeTypes.Open_SQLite_File)
            {
                //MSProject
                if (item.ProjectType == ProjectTypes.MPP)
                {
                    // An OutDated MPP item shows the outdated icon, and otherwise the MPP tree
                    // icon.
                    if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/MPP_tree_icon.png";
                }
                //Primavera
                else if (item.ProjectType == ProjectTypes.P6_MSSQL)
                    return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                else if (item.ProjectType == ProjectTypes.XER)
                {
                    // XER follows the same OutDated-only rule and otherwise uses the Primavera P6
                    // image.
                    if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png";
                }
                //Excel
                else if (item.ProjectType == ProjectTypes.Excel)
                {
                    // Excel uses the same rule with the Excel image.
                    if (item.StatusType == StatusTypes.OutDated)
                        return "/RenneBex.Modules.Projects;component/Images/outdated_file_icon_16x16.png";
                    else
                        return "/RenneBex.Modules.Projects;component/Images/Excel_icon_16x16.png";
                }
                //Unknown
                else
                {
                    // Project types not listed above fall back to the Files tree icon, whatever
                    // their status.
                    return "/RenneBex.Modules.Projects;component/Images/Files_tree_icon.png";
                }

            }
            // Returned for node types not tested above, and for Files_File or Files_MSSQL_File
            // items whose project type matched none of the inner branches.
            return String.Empty;
        }
        #endregion
    }
}
