/*
 * These methods load schedule data into the projects navigation tree from XER files, SQLite files
 * or MS SQL project items. Each one builds new NavigationItem/ProjectsItem subtrees on a worker
 * thread with Task.Run. After the await, it merges them into the existing tree with
 * UpdateProjectNavigationItem: into the node matching the portfolio node that was selected when
 * the load began, if there was one, and into the top-level Files node. They share instance state:
 * they read and clear _selectedPortfolioNodeID, clear UniqueIdCollection or LastModifiedDictionary
 * beforehand, and reset UniqueNodeId and UniqueRefId at the end. ProjectService.Save follows the
 * merge, and for P6Admin users the files subtree goes on to SaveProjects.
 */
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Modules.Projects.Models;
using RenneBex.Modules.Projects.Properties;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Modules.Projects.Utilities;
using RenneBex.Modules.Projects.ViewModels;
using RenneBex.Modules.Projects.Views;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using RenneBex.Business.Administration;
using RenneBex.Services;
using RenneBex.Infrastructure.Authentication;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Business;
using RenneBex.Modules.Projects.Views.XERHierarchies;
using Prism.Events;
using Prism.Logging;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids;
using RenneBex.Business.Distribution;
using RenneBex.Modules.Projects.P6Integration;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {

        /// <summary>
        /// Being async void, callers cannot await this method or observe its exceptions, so every
        /// failure is caught and logged inside it.
        /// </summary>
        private async void LoadXERFromFileSystemAsync(List<Views.ProjectConfigurationViewModel.FileSystemItem> fsItems)
        {
            // These locals are assigned inside the background delegate and read after the await,
            // which is how the worker hands its results back.
            bool IsLoadedToPortfolioFolder = false;
            NavigationItem portfolioItem = null;
            ProjectsItem porfolioProjectsItem = null;

            NavigationItem filesItem = null;
            ProjectsItem filesItemProjectsItem = null;

            // cache currently selected node information
            var nodeId = _selectedPortfolioNodeID;
            // Cleared before the worker starts, so this load begins with an empty collection.
            UniqueIdCollection.Clear();
            // Runs on a thread-pool thread through Task.Run below and reads and clears the shared
            // _selectedPortfolioNodeID field, which is why its value was copied into nodeId first.
            Action action = new Action(delegate ()
            {
                // A portfolio subtree is built only when a portfolio node was selected; otherwise
                // only the Files subtree is built.
                if (_selectedPortfolioNodeID != null)
                {

                    portfolioItem = new NavigationItem();
                    if (portfolioItem != null)
                    {
                        porfolioProjectsItem = new ProjectsItem();
                        AddXERFiles(fsItems, portfolioItem, porfolioProjectsItem);
                    }
                    IsLoadedToPortfolioFolder = true;
                    // Cleared so that a later load does not target the same portfolio node unless
                    // it is selected again.
                    _selectedPortfolioNodeID = null;
                }

                // The same fsItems are added a second time into a separate subtree, so the loaded
                // files appear under the portfolio node and under Files.
                filesItem = new NavigationItem();
                filesItem.DataItem = filesItemProjectsItem;
                filesItemProjectsItem = new ProjectsItem();
                AddXERFiles(fsItems, filesItem, filesItemProjectsItem);
            });

            try
            {
                // Set before the worker starts and reset on both the success path and the
                // exception path.
                StateManager.IsBusy = true;
                await Task.Run(action);

                // Both conditions must hold: the worker must have built the portfolio subtree, and
                // the id cached before the worker cleared the field must be present.
                if (IsLoadedToPortfolioFolder && nodeId != null)
                {
                    // The search starts at the first root item; if no node carries nodeId, the
                    // built portfolio subtree is not merged.
                    var portfolioNode = FindNodeByProjectId(_items[0], nodeId);
                    if (portfolioNode != null)
                    {
                        var portfolioProjectItem = (portfolioNode.DataItem as ProjectsItem);
                        UpdateProjectNavigationItem(portfolioItem, porfolioProjectsItem, portfolioNode, portfolioProjectItem);
                    }
                }
                NavigationItem filesNode = null;
                // Only the top-level Items are scanned, and the first one whose ProjectsItem has
                // NodeType Files is taken.
                foreach (NavigationItem item in Items)
                {
                    ProjectsItem projectItem = item.DataItem as ProjectsItem;

                    if (projectItem.NodeType == NodeTypes.Files)
                    {
                        filesNode = item;
                        break;
                    }
                }
                var filesProjectItem = (filesNode.DataItem as ProjectsItem);
                UpdateProjectNavigationItem(filesItem, filesItemProjectsItem, filesNode, filesProjectItem);

                // Runs after both merges, so the saved state includes the newly added items.
                ProjectService.Save();

                // Only the P6Admin role also passes the files subtree to SaveProjects; it is
                // awaited, so IsBusy stays true until it finishes.
                if (PortfolioUser.UserRole == Role.P6Admin)
                {
                    await SaveProjects(filesItemProjectsItem);
                }
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                StateManager.IsBusy = false;
                // Every exception is logged under the Info category, but only an IOException
                // produces a message box; any other exception ends the load without telling the
                // user.
                _logger.Log(ex.ToString(), Category.Info, Priority.Medium);
                if (ex is IOException)
                {
                    MsgBox.Show(ResourceStrings.Message_Reading_File,
                               ResourceStrings.Message_File_Being_Used_By_Another,
                               MessageBoxButtons.OK);

                }
            }
            // Placed after the try/catch, so these are reset whether the load succeeded or failed.
            UniqueNodeId = string.Empty;
            UniqueRefId = string.Empty;
        }

        /// <summary>
        /// Follows the same flow as the XER loader, but builds the subtrees with AddSQliteFiles and
        /// also clears LastModifiedDictionary before starting.
        /// </summary>
        private async void LoadSqLiteFromFileSystemAsync(List<Views.ProjectConfigurationViewModel.FileSystemItem> fsItems)
        {
            bool IsLoadedToPortfolioFolder = false;
            NavigationItem portfolioItem = null;
            ProjectsItem porfolioProjectsItem = null;

            NavigationItem filesItem = null;
            ProjectsItem filesItemProjectsItem = null;

            // Both collections are emptied before the worker runs, so nothing from a previous load
            // remains in them.
            LastModifiedDictionary.Clear();
            UniqueIdCollection.Clear();
            var nodeId = _selectedPortfolioNodeID;
            Action action = new Action(delegate ()
            {
                if (_selectedPortfolioNodeID != null)
                {

                    portfolioItem = new NavigationItem();
                    if (portfolioItem != null)
                    {
                        porfolioProjectsItem = new ProjectsItem();
                        AddSQliteFiles(fsItems, portfolioItem, porfolioProjectsItem);
                    }
                    IsLoadedToPortfolioFolder = true;
                }
                // Cleared outside the if, unlike the XER loader; when the branch is skipped the
                // field is already null, so the effect is the same.
                _selectedPortfolioNodeID = null;

                filesItem = new NavigationItem();
                filesItem.DataItem = filesItemProjectsItem;
                filesItemProjectsItem = new ProjectsItem();
                AddSQliteFiles(fsItems, filesItem, filesItemProjectsItem);
            });

            try
            {
                StateManager.IsBusy = true;
                // Everything after this await, including the tree merge, runs once both subtrees
                // have been built.
                await Task.Run(action);

                if (IsLoadedToPortfolioFolder && nodeId != null)
                {
                    var portfolioNode = FindNodeByProjectId(_items[0], nodeId);
                    if (portfolioNode != null)
                    {
                        var portfolioProjectItem = (portfolioNode.DataItem as ProjectsItem);
                        UpdateProjectNavigationItem(portfolioItem, porfolioProjectsItem, portfolioNode, portfolioProjectItem);
                    }
                }
                NavigationItem filesNode = null;
                foreach (NavigationItem item in Items)
                {
                    ProjectsItem projectItem = item.DataItem as ProjectsItem;

                    if (projectItem.NodeType == NodeTypes.Files)
                    {
                        filesNode = item;
                        break;
                    }
                }
                var filesProjectItem = (filesNode.DataItem as ProjectsItem);
                UpdateProjectNavigationItem(filesItem, filesItemProjectsItem, filesNode, filesProjectItem);

                ProjectService.Save();

                if (PortfolioUser.UserRole == Role.P6Admin)
                {
                    await SaveProjects(filesItemProjectsItem);
                }
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                StateManager.IsBusy = false;
                _logger.Log(ex.ToString(), Category.Info, Priority.Medium);
                if (ex is IOException)
                {
                    MsgBox.Show(ResourceStrings.Message_Reading_File,
                               ResourceStrings.Message_File_Being_Used_By_Another,
                               MessageBoxButtons.OK);

                }
            }
            UniqueNodeId = string.Empty;
            UniqueRefId = string.Empty;
        }

        /// <summary>
        /// Builds the tree from project items that have already been read rather than from files,
        /// calling CreateMSSQLFolderItem once for each subtree.
        /// </summary>
        private async void LoadMsSqlFromDBAsync(List<ProjectsItem> projectItemsCollection)
        {
            bool IsLoadedToPortfolioFolder = false;
            NavigationItem portfolioItem = null;
            ProjectsItem porfolioProjectsItem = null;

            NavigationItem filesItem = null;
            ProjectsItem filesItemProjectsItem = null;

            LastModifiedDictionary.Clear();
            var nodeId = _selectedPortfolioNodeID;
            Action action = new Action(delegate ()
            {
                if (_selectedPortfolioNodeID != null)
                {

                    portfolioItem = new NavigationItem();
                    if (portfolioItem != null)
                    {
                        porfolioProjectsItem = new ProjectsItem();

                        //generate server:portfolio tree items
                        var msSqlProjectsFolderItem = CreateMSSQLFolderItem(projectItemsCollection);
                        // Returning here ends the whole delegate: IsLoadedToPortfolioFolder stays
                        // false, the field is not cleared at this point, and the Files subtree is
                        // never built.
                        if (msSqlProjectsFolderItem == null) return;
                        // The folder's ProjectsItem joins the data children and the folder node
                        // joins the visual children, keeping the two trees in step.
                        porfolioProjectsItem.Children.Add((msSqlProjectsFolderItem).DataItem as ProjectsItem);
                        portfolioItem.Items.Add(msSqlProjectsFolderItem);

                        // A save also happens inside the worker once the portfolio folder has been
                        // attached, in addition to the save after the merge.
                        ProjectService.Save();
                    }
                    IsLoadedToPortfolioFolder = true;
                    _selectedPortfolioNodeID = null;
                }

                filesItem = new NavigationItem();
                filesItem.DataItem = filesItemProjectsItem;
                filesItemProjectsItem = new ProjectsItem();
                if (filesItem != null)
                {
                    //generate files tree items
                    var msSqlProjectsFolderItem = CreateMSSQLFolderItem(projectItemsCollection);
                    // As above, a null folder item ends the delegate before anything is added to
                    // the Files subtree.
                    if (msSqlProjectsFolderItem == null) return;
                    filesItemProjectsItem.Children.Add((msSqlProjectsFolderItem).DataItem as ProjectsItem);
                    filesItem.Items.Add(msSqlProjectsFolderItem);
                }
            });

            try
            {
                StateManager.IsBusy = true;
                await Task.Run(action);

                if (IsLoadedToPortfolioFolder && nodeId != null)
                {
                    var portfolioNode = FindNodeByProjectId(_items[0], nodeId);
                    if (portfolioNode != null)
                    {
                        var portfolioProjectItem = (portfolioNode.DataItem as ProjectsItem);
                        UpdateProjectNavigationItem(portfolioItem, porfolioProjectsItem, portfolioNode, portfolioProjectItem);
                    }
                }
                // Cleared again after the await, so the field is reset even when the delegate
                // returned early before its own clearing step.
                _selectedPortfolioNodeID = null;

                NavigationItem filesNode = null;
                foreach (NavigationItem item in Items)
                {
                    ProjectsItem projectItem = item.DataItem as ProjectsItem;

                    if (projectItem.NodeType == NodeTypes.Files)
                    {
                        filesNode = item;
                        break;
                    }
                }
                var filesProjectItem = (filesNode.DataItem as ProjectsItem);
                UpdateProjectNavigationItem(filesItem, filesItemProjectsItem, filesNode, filesProjectItem);

                ProjectService.Save();

                if (PortfolioUser.UserRole == Role.P6Admin)
                {
                    // For P6Admin users SaveProjects completes before SaveServerP6 starts, and
                    // both receive the same files subtree.
                    await SaveProjects(filesItemProjectsItem);
                    await SaveServerP6(filesItemProjectsItem);
                }
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                StateManager.IsBusy = false;
                _logger.Log(ex.ToString(), Category.Info, Priority.Medium);
                if (ex is IOException)
                {
                    // For an IOException, the box shows the MS SQL connection title with the
                    // exception's own message rather than fixed file-in-use text.
                    MsgBox.Show(ResourceStrings.MSSQL_ConnectionTitle_Text,
                               ex.Message,
                               MessageBoxButtons.OK);

                }
            }
            // Reset after the try/catch whatever the outcome, matching the two file loaders.
            UniqueNodeId = string.Empty;
            UniqueRefId = string.Empty;
        }
    }
}
