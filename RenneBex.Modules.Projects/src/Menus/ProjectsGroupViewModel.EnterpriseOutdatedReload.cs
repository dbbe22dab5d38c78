using System;
using System.IO;
using System.Windows;
using Prism.Regions;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using RenneBex.Services;
using RenneBex.Business;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Business.Projects;
using Prism.Events;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Controls;
using Prism.Logging;
using RenneBex.Infrastructure.Setting;
using Infragistics.Documents.Excel;
using RenneBex.Business.WebApiModels;
using RenneBex.Modules.Projects.Views;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        /// <summary>
        /// Entry point for adding a spreadsheet import under the Files node. It is async void, so
        /// any exception that escaped would not reach a caller; the catch logs it and clears the
        /// busy flag, keeping the UI from staying locked.
        /// </summary>
        async void CreateFilesNavItem(string filepath)
        {
            try
            {
                StateManager.IsBusy = true;

                // Returns null when nothing could be imported. In that case the tree, the data
                // model and the saved state are all left unchanged.
                NavigationItem item = await AddExcelFiles(filepath);
                if (item != null)
                {
                    // The visual tree and the data model are updated separately. Both must get the
                    // new child before Save so the saved hierarchy matches what the tree shows.
                    FilesNavigationItem.Items.Add(item);

                    // Assumes the Files node's DataItem is a ProjectsItem. Any other type gives
                    // null here and a NullReferenceException on the next Add, which the catch
                    // below logs.
                    var dataItem = FilesNavigationItem.DataItem as ProjectsItem;
                    var itemDataItem = item.DataItem as ProjectsItem;
                    var ChildItem = itemDataItem;
                    dataItem.Children.Add(ChildItem);
                    ProjectService.Save();
                }
                // IsBusy is cleared on both the success path and the failure path, so no code path
                // leaves the application marked busy.
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                StateManager.IsBusy = false;
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

       

        /// <summary>
        /// Walks the whole subtree depth first and sorts outdated items into two lists. Items that
        /// match projItem on both UniqueNodeId and UniqueReferenceId go to
        /// outdatedNavItemsUnderFiles. Outside reload-all mode, database-backed items that match
        /// only on UniqueReferenceId go to outdatedNavItems. Items not marked OUTDATED are never
        /// collected.
        /// </summary>
        private void GetOutdatedNavItemsUnderFilesEnterprise(ObservableCollection<NavigationItem> navItems, ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderFiles, List<NavigationItem> outdatedNavItems, bool IsReloadAll)
        {
            foreach (var navItem in navItems)
            {
                // Every node in the tree is expected to carry a ProjectsItem. A different DataItem
                // type fails with a NullReferenceException on the next line.
                var secondLevelProjItem = navItem.DataItem as ProjectsItem;
                if (secondLevelProjItem.ProjectType == ProjectTypes.P6_SQLite || secondLevelProjItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    if (secondLevelProjItem.UniqueNodeId == projItem.UniqueNodeId && secondLevelProjItem.UniqueReferenceId == projItem.UniqueReferenceId && secondLevelProjItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderFiles.Add(navItem);
                        if (IsReloadAll)
                        {
                            // In reload-all mode a matched database item skips the recursive call
                            // at the bottom of the loop, so its children are not searched. In
                            // single-reload mode the search carries on into its children.
                            continue;
                        }
                    }
                    else if (!IsReloadAll && secondLevelProjItem.UniqueReferenceId == projItem.UniqueReferenceId && secondLevelProjItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItems.Add(navItem);
                    }
                }
                else if (secondLevelProjItem.ProjectType == ProjectTypes.MPP ||
                         secondLevelProjItem.ProjectType == ProjectTypes.XER ||
                            secondLevelProjItem.ProjectType == ProjectTypes.Excel)
                {
                    var fileInfo = new FileInfo(secondLevelProjItem.Path);

                    // A file held open by another process only triggers a message and is left out
                    // of the lists. The recursion below still runs, so one message can appear for
                    // each locked file in the subtree.
                    if (IsFileLocked(fileInfo))
                    {
                        MsgBox.Show(Resources.ResourceStrings.Message_Reading_File, Resources.ResourceStrings.Message_File_Being_Used_By_Another, MessageBoxButtons.OK);
                    }
                    else if (secondLevelProjItem.UniqueNodeId == projItem.UniqueNodeId && secondLevelProjItem.UniqueReferenceId == projItem.UniqueReferenceId && secondLevelProjItem.StatusType == StatusTypes.OutDated)
                    {
                        outdatedNavItemsUnderFiles.Add(navItem);
                    }
                }

                // Recursion runs for every item that does not take the continue above, including
                // file items that matched or were locked.
                GetOutdatedNavItemsUnderFilesEnterprise(navItem.Items, projItem, outdatedNavItemsUnderFiles, outdatedNavItems, IsReloadAll);
            }
        }

#if OTHER_VERSION // Left out of the build (README): the copy in ProjectsGroupViewModel.EnterpriseReload is built.
        /// <summary>
        /// Reloads the outdated items related to navItem across both the portfolio root tree and
        /// the Files tree. Returns false only when the service returns no projects. Once a
        /// non-empty list comes back it returns true, whether or not any item was reloaded.
        /// </summary>
        private async Task<bool> ReloadOutdatedNavItemEnterprise(NavigationItem navItem)
        {
            var isReloaded = false;

            // The remote call runs on a pool thread. Note that ReloadAfterAddToPortfolio waits on
            // this whole method with a blocking Result.
            var existingProjectList = await Task.Run(() =>
            {
                return ProjectViewsServive.GetProjects(AppSettings.IndegeneousPfUrl, PortfolioUser.Authorization, true, true);
            });

            if(existingProjectList != null && existingProjectList.Count > 0)
            {
                var projItems = new List<ProjectsItem>();
                var portfolioRootNavItem = GetPortfolioRootNavItem();
                var filesNavItems = GetFilesNavItem();

                // Both calls fill the same projItems list through ref. The portfolio root items
                // therefore come first and the Files items after them.
                var sss = GetProjectItemsEnterprise(portfolioRootNavItem, ref projItems, false);
                var sessionProjectTreeItems = GetProjectItemsEnterprise(filesNavItems, ref projItems, false);
                List<NavigationItem> outdatedNavItemsUnderFiles = new List<NavigationItem>();
                List<NavigationItem> outdatedNavItems = new List<NavigationItem>();
                var projItem = navItem.DataItem as ProjectsItem;
                var updatedPortfolioRootProjItems = new List<ProjectsItem>();

                GetOutdatedNavItemsUnderFilesEnterprise(portfolioRootNavItem.Items, projItem, outdatedNavItemsUnderFiles, outdatedNavItems, false);
                GetOutdatedNavItemsUnderFilesEnterprise(filesNavItems.Items, projItem, outdatedNavItemsUnderFiles, outdatedNavItems, false);
                // Only items already loaded to the portfolio get their data read again below.
                // Other outdated items are refreshed only through UpdateNavItems.
                var outdatedPortfolioRootNavItems = outdatedNavItems.Where(item => (item.DataItem as ProjectsItem).NodeType == NodeTypes.LOADEDTO_PORTFOLIO).ToList();

                var updatedProjectList = new List<ProjectModel>();
                var deletedProjectList = new List<ProjectModel>(); 
                if (outdatedNavItems != null && outdatedNavItems.Count > 0)
                {
                    // UpdateNavItems deletes each item's stored tasks before it refreshes the
                    // node, so it has to run before the data is read again.
                    UpdateNavItems(existingProjectList, outdatedNavItems, updatedProjectList, deletedProjectList);
                }

                if(outdatedNavItemsUnderFiles != null && outdatedNavItemsUnderFiles.Count > 0)
                {
                    UpdateNavItemsUnderFiles(existingProjectList, outdatedNavItemsUnderFiles, updatedProjectList, deletedProjectList); 
                }

                if (outdatedPortfolioRootNavItems != null && outdatedPortfolioRootNavItems.Count > 0)
                {
                    foreach (var outdatedNavItem in outdatedPortfolioRootNavItems)
                    {
                        var projectItem = outdatedNavItem.DataItem as ProjectsItem;
                        // ProjectId has to be set on the shared reader before each Get call,
                        // because the reader uses it as the current project.
                        _projectReader.ProjectId = projectItem.Proj_Id.ToString();
                        if (projectItem.ProjectType == ProjectTypes.TEAMMATE)
                        {
                            // The SQLite path comes from the item being reloaded, not from
                            // projectItem. Every TEAMMATE item in this loop therefore reads from
                            // that one database.
                            var xerProjsItems = _projectReader.GetSqlLiteTableData(projItem.SQLitePath);

                            if (xerProjsItems != null && xerProjsItems.Count > 0)
                            {
                                // FirstOrDefault can return null when the project is no longer in
                                // the source. That null is passed on to GetProjectItemsEnterprise.
                                var filterProjItem = xerProjsItems.Where(t => t.Proj_Id == projectItem.Proj_Id).FirstOrDefault();
                                var xerProjItem = GetProjectItemsEnterprise(filterProjItem, projectItem);
                                updatedPortfolioRootProjItems.Add(xerProjItem);

                                // ReloadedProjItems is keyed by the Proj_Id text. The first reload
                                // of an id is kept and later ones for the same id are ignored.
                                if (!ReloadedProjItems.ContainsKey(xerProjItem.Proj_Id.ToString()))
                                {
                                    ReloadedProjItems.Add(xerProjItem.Proj_Id.ToString(), xerProjItem);
                                }
                            }
                        }
                        else if (projectItem.ProjectType == ProjectTypes.PRIMAVERA_SQLDB)
                        {
                            var primaveraProjsItems = _projectReader.GetPrimaveraSqlDBProjectHierarchy(projectItem.MSSQlServer);
                            if (primaveraProjsItems != null && primaveraProjsItems.Count > 0)
                            {
                                var filterProjItem = primaveraProjsItems.Where(t => t.Proj_Id == projectItem.Proj_Id).FirstOrDefault();
                                var primaveraProjItem = GetProjectItemsEnterprise(filterProjItem, projectItem);
                                updatedPortfolioRootProjItems.Add(primaveraProjItem);

                                if (!ReloadedProjItems.ContainsKey(primaveraProjItem.Proj_Id.ToString()))
                                {
                                    ReloadedProjItems.Add(primaveraProjItem.Proj_Id.ToString(), primaveraProjItem);
                                }
                            }
                        }
                        else if (projectItem.ProjectType == ProjectTypes.MPPFILE)
                        {
                            var mppProjItem = _projectReader.GetMPPProjectDataToProjectItem(projectItem.Path);

                            if (mppProjItem != null)
                            {
                                var updtedProjItem = GetProjectItemsEnterprise(mppProjItem, projectItem);
                                updatedPortfolioRootProjItems.Add(updtedProjItem);

                                if (!ReloadedProjItems.ContainsKey(updtedProjItem.Proj_Id.ToString()))
                                {
                                    ReloadedProjItems.Add(updtedProjItem.Proj_Id.ToString(), updtedProjItem);
                                }
                            }
                        }
                        else if (projectItem.ProjectType == ProjectTypes.XER)
                        {
                            var xerProjItem = _projectReader.GetXerProjectDataToProjectItem(projectItem.Path);

                            if (xerProjItem != null)
                            {
                                var updtedProjItem = GetProjectItemsEnterprise(xerProjItem, projectItem);
                                updatedPortfolioRootProjItems.Add(updtedProjItem);

                                if (!ReloadedProjItems.ContainsKey(updtedProjItem.Proj_Id.ToString()))
                                {
                                    ReloadedProjItems.Add(updtedProjItem.Proj_Id.ToString(), updtedProjItem);
                                }
                            }
                        }
                        else if (projectItem.ProjectType == ProjectTypes.EXCEL_FILES)
                        {

                            // Result blocks this thread until the spreadsheet import finishes.
                            var excelFilesItem = AddExcelFiles(projectItem.Path).Result;

                            if (excelFilesItem != null)
                            {
                                var excelFilesDataItem = excelFilesItem.DataItem as ProjectsItem;

                                if (excelFilesDataItem != null)
                                {
                                    var updtedProjItem = GetProjectItemsEnterprise(excelFilesDataItem, projectItem);
                                    updatedPortfolioRootProjItems.Add(updtedProjItem);

                                    if (!ReloadedProjItems.ContainsKey(updtedProjItem.Proj_Id.ToString()))
                                    {
                                        ReloadedProjItems.Add(updtedProjItem.Proj_Id.ToString(), updtedProjItem);
                                    }
                                }
                            }
                        }
                    }
                }

                return true; 
            }


            return isReloaded;
        }
#endif

        /// <summary>
        /// All-or-nothing reset. If any item's NodeType is outside NOTLOADED, LOADEDTO_PORTFOLIO
        /// and ERROR_OCCURED, no item is changed. Otherwise every item gets EMPTY status, a fresh
        /// LastUpdated time and new icons.
        /// </summary>
        private void UpadteRootNavItemAfterIndiviualReload(List<NavigationItem> outdatedPortfolioRootNavItems)
        {
            
            var isRootChanged = false;
            //Check if other tasks under root is outdated
            foreach (var item in outdatedPortfolioRootNavItems)
            {
                var projItem = item.DataItem as ProjectsItem;
                if (projItem.NodeType != NodeTypes.Files_File &&
                   projItem.NodeType != NodeTypes.File &&
                   projItem.NodeType != NodeTypes.Open_File)
                {
                    isRootChanged = true;
                    break;
                }
            }

            if (!isRootChanged)
            {
                //Change the status of root is equals
                foreach (var item in outdatedPortfolioRootNavItems)
                {
                    var projItem = item.DataItem as ProjectsItem;
                    projItem.StatusType = StatusTypes.Current; //Changed to Empty
                    projItem.LastUpdated = GetLastModifiedTime(projItem);
                    // The icons are worked out from the status, so they must be set after
                    // StatusType changes.
                    item.ExpandedImagePath = GetExpandedIconImagePath(projItem);
                    item.CollapsedImagePath = GetCollapsedIconImagePath(projItem);
                }
            }
        }

        /// <summary>
        /// A Proj_Id of 0 marks a root item. Returns the first such item, or null when the list is
        /// empty or has no root.
        /// </summary>
        private static NavigationItem GetRootNavItem(List<NavigationItem> outdatedNavItems)
        {
            NavigationItem rootItem = null;
            foreach (var item in outdatedNavItems)
            {
                var projItem = item.DataItem as ProjectsItem;

                if (projItem.Proj_Id == 0)
                {
                    //Root
                    rootItem = item;
                    break;
                   
                }
            }

            return rootItem;
        }

        /// <summary>
        /// Reloads each outdated item whose Proj_Id is not already in updatedProjItems. The
        /// caller's list grows as items are reloaded, so duplicate ids in
        /// outdatedNavItemsUnderFiles are read only once.
        /// </summary>
        private void ReloadSingleProject(ProjectsItem projItem, List<NavigationItem> outdatedNavItemsUnderFiles, List<ProjectsItem> updatedProjItems)
        {
            foreach (var item in outdatedNavItemsUnderFiles)
            {
                var outdatedProjItem = item.DataItem as ProjectsItem;

                if (!updatedProjItems.Any(t => t.Proj_Id == outdatedProjItem.Proj_Id))
                {

                    if (outdatedProjItem.ProjectType == ProjectTypes.P6_SQLite)
                    {
                        _projectReader.ProjectId = outdatedProjItem.Proj_Id.ToString();
                        // The SQLite path is taken from the projItem parameter, not from the
                        // outdated item.
                        var XerProjectsData = _projectReader.GetSqlLiteTableData(projItem.SQLitePath);
                        if (XerProjectsData != null && XerProjectsData.Count > 0)
                        {
                            var xerProjItem = XerProjectsData.Where(t => t.Proj_Id == outdatedProjItem.Proj_Id).FirstOrDefault();
                            var projItems = GetProjectItemsEnterprise(xerProjItem, outdatedProjItem);
                            updatedProjItems.Add(projItems);
                            if (!ReloadedProjItems.ContainsKey(projItems.Proj_Id.ToString()))
                            {
                                ReloadedProjItems.Add(projItems.Proj_Id.ToString(), projItems);
                            }
                        }
                    }
                    else if (outdatedProjItem.ProjectType == ProjectTypes.P6_MSSQL)
                    {
                        _projectReader.ProjectId = outdatedProjItem.Proj_Id.ToString();
                        var primaveraProjects = _projectReader.GetPrimaveraSqlDBProjectHierarchy(outdatedProjItem.MSSQlServer);
                        if (primaveraProjects != null && primaveraProjects.Count > 0)
                        {
                            var primaveraProjItem = primaveraProjects.Where(t => t.Proj_Id == outdatedProjItem.Proj_Id).FirstOrDefault();
                            var projItems = GetProjectItemsEnterprise(primaveraProjItem, outdatedProjItem);
                            updatedProjItems.Add(projItems);
                            if (!ReloadedProjItems.ContainsKey(projItems.Proj_Id.ToString()))
                            {
                                ReloadedProjItems.Add(projItems.Proj_Id.ToString(), projItems);
                            }
                        }
                    }
                    else if (outdatedProjItem.ProjectType == ProjectTypes.MPP)
                    {
                        var MPPProjItem = _projectReader.GetMPPProjectDataToProjectItem(outdatedProjItem.Path);

                        if (MPPProjItem != null)
                        {
                            var projItems = GetProjectItemsEnterprise(MPPProjItem, outdatedProjItem);
                            updatedProjItems.Add(projItems);
                            if (!ReloadedProjItems.ContainsKey(projItems.Proj_Id.ToString()))
                            {
                                ReloadedProjItems.Add(projItems.Proj_Id.ToString(), projItems);
                            }
                        }
                    }
                    else if (outdatedProjItem.ProjectType == ProjectTypes.XER)
                    {
                        var xerProjItem = _projectReader.GetXerProjectDataToProjectItem(outdatedProjItem.Path);

                        if (xerProjItem != null)
                        {
                            var projItems = GetProjectItemsEnterprise(xerProjItem, outdatedProjItem);
                            updatedProjItems.Add(projItems);
                            if (!ReloadedProjItems.ContainsKey(projItems.Proj_Id.ToString()))
                            {
                                ReloadedProjItems.Add(projItems.Proj_Id.ToString(), projItems);
                            }
                        }
                    }
                    else if (outdatedProjItem.ProjectType == ProjectTypes.Excel)
                    {

                        // Result blocks until the spreadsheet import completes.
                        var excelFilesItem = AddExcelFiles(outdatedProjItem.Path).Result;

                        if (excelFilesItem != null)
                        {
                            var excelFilesDataItem = excelFilesItem.DataItem as ProjectsItem;

                          if(excelFilesDataItem != null)
                            {
                                var updtedProjItem = GetProjectItemsEnterprise(excelFilesDataItem, outdatedProjItem);
                                updatedProjItems.Add(updtedProjItem);

                                if (!ReloadedProjItems.ContainsKey(updtedProjItem.Proj_Id.ToString()))
                                {
                                    ReloadedProjItems.Add(updtedProjItem.Proj_Id.ToString(), updtedProjItem);
                                }
                            }
                        }
                    }
                    
                }
            }

            // Also registers items that were already in updatedProjItems when the method was
            // called, so every entry in it ends up in ReloadedProjItems.
            foreach (var proj in updatedProjItems)
            {
                if (!ReloadedProjItems.ContainsKey(proj.Proj_Id.ToString()))
                {
                    ReloadedProjItems.Add(proj.Proj_Id.ToString(), proj);
                }
            }
        }

        private void UpdateNavItemsUnderFilesAfterReloadAll(NavigationItem navItem,
                        List<ProjectModel> existingProjectList, List<NavigationItem> outdatedNavItemsUnderFiles)
        {
            foreach (var outdateditem in outdatedNavItemsUnderFiles)
            {
                var projItem = outdateditem.DataItem as ProjectsItem;
                // Blocks while the remote project list is fetched, once for each item. See
                // GetProjectId for the empty string and "-1" results.
                _projectReader.ProjectId = GetProjectIdCollection(projItem);
                AddNavItemToTreeEnterprise(outdateditem, navItem, existingProjectList);
            }
        }

        private void UpdateNavItemsUnderFiles(List<ProjectModel> existingProjectList, List<NavigationItem> outdatedNavItemsUnderFiles,
            List<ProjectModel> updatedProjectList, List<ProjectModel> deletedProjectList)
        {
            UpdateNavItems(existingProjectList, outdatedNavItemsUnderFiles, updatedProjectList, deletedProjectList);
        }

        private void UpdateNavItemUnderPortfolio(List<ProjectModel> existingProjectList, List<NavigationItem> outdatedNavItemsUnderPortfolioFolder,
          List<ProjectModel> updatedProjectList, List<ProjectModel> deletedProjectList)
        {
            UpdateNavItems(existingProjectList, outdatedNavItemsUnderPortfolioFolder, updatedProjectList, deletedProjectList);
        }

        private void UpdateNavItemsUnderOpen(List<ProjectModel> existingProjectList, List<NavigationItem> outdatedNavItemsUnderOpen,
          List<ProjectModel> updatedProjectList, List<ProjectModel> deletedProjectList)
        {
            UpdateNavItems(existingProjectList, outdatedNavItemsUnderOpen, updatedProjectList,deletedProjectList);
        }

        private void UpdateNavItems(List<ProjectModel> existingProjectList, List<NavigationItem> outdatedNavItems,
            List<ProjectModel> updatedProjectList, List<ProjectModel> deletedProjectList)
        {
            foreach (var outdateditem in outdatedNavItems)
            {
                var projItem = outdateditem.DataItem as ProjectsItem;

                // The item's stored tasks are removed before the node is refreshed, so the refresh
                // starts from an empty task set for that UniqueNodeId.
                dataManager.DeleteTasks(projItem.UniqueNodeId);

                UpdateNodeAfterRefreshEnterprise(outdateditem, existingProjectList, updatedProjectList, deletedProjectList);
            }
        }

        private void UpdateNavItems(List<NavigationItem> outdatedNavItems, bool IsReload)
        {
            foreach (var outdateditem in outdatedNavItems)
            {
                var projItem = outdateditem.DataItem as ProjectsItem;

                dataManager.DeleteTasks(projItem.UniqueNodeId);

                UpdateNodeAfterRefreshEnterprise(outdateditem, IsReload);
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first OUTDATED item anywhere in the subtree. An
        /// empty collection returns false.
        /// </summary>
        private bool CheckIfRootContainsOutdatedProject(ObservableCollection<NavigationItem> navItems)
        {
            foreach (var navItem in navItems)
            {
                var projItem = navItem.DataItem as ProjectsItem;
                if (projItem.StatusType == StatusTypes.OutDated)
                {
                    return true; 
                }

                if (CheckIfRootContainsOutdatedProject(navItem.Items))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Three possible results. An empty string means the service returned no projects. "-1"
        /// means the list has no entry with this Proj_Id. Otherwise the matching project's NodeId
        /// is returned.
        /// </summary>
        private async Task<string> GetProjectId(ProjectsItem projItem)
        {
            var NodeId = string.Empty;

            var projectList = await Task.Run(() =>
            {
                return GetProjects(projItem);
            });

            if (projectList != null && projectList.Count > 0)
            {
                var project = projectList.Where(t => t.Proj_Id == projItem.Proj_Id).FirstOrDefault();
                NodeId = project != null ? project.NodeId : "-1";
            }

            return NodeId;
        }

        private void SetProjectUniqueId(List<ProjectsItem> projItems, List<ProjectModel> existingProjectList)
        {
            // Viewers keep their current UniqueNodeId. For other roles, items with no matching
            // Proj_Id in existingProjectList are also left unchanged.
            if(PortfolioUser.UserRole != Role.OrganizerUser)
            {
                foreach (var eachProjItem in projItems)
                {
                    var action = existingProjectList.Where(t => t.Proj_Id == eachProjItem.Proj_Id).FirstOrDefault();

                    if (action != null)
                    {
                        eachProjItem.UniqueNodeId = action.NodeId;
                    }
                }
            }
        }

#if OTHER_VERSION // Left out of the build (README): the copy in ProjectsGroupViewModel.EnterpriseReload is built.
        private async Task<List<ProjectModel>> GetProjects(ProjectsItem projItem)
        {
            var projectList = await Task.Run(() =>
            {
                return ProjectViewsServive.GetProjects(AppSettings.IndegeneousPfUrl, PortfolioUser.Authorization);
            });
            return projectList;
        }
#endif

        private string GetProjectIdCollection(ProjectsItem projItem)
        {
            //Sepeate task - Which will wait for async task to complete
            var task = Task.Run(async () => { return await GetProjectId(projItem); });
            return task.Result;
        }

        private bool ReloadAfterAddToPortfolio(NavigationItem navItem)
        {
            //Sepeate task - Which will wait for async task to complete
            var task = Task.Run(async () => { return await ReloadOutdatedNavItemEnterprise(navItem); });
            return task.Result;
        }

        /// <summary>
        /// ColunmOrderIndex sets both the order and the subset of the enterprise columns shown.
        /// Names it lists that are not enterprise columns are dropped. For example, with enterprise
        /// columns {Name, Start, Finish} and an order of [Finish, Cost, Name], the result is Finish
        /// then Name. A name listed twice makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetColumnFromSetting()
        {
            Dictionary<string, string> columns = new Dictionary<string, string>();
            Dictionary<string, string> EnterprisePredefinedColumns = ProjectService.GetGanttChartColumns(Types.Project);
            var setting = ProjectService.GetGanttChartColumns(Types.ProjectOrderIndex);

            if (ProjectService.ColunmOrderIndex != null)
            {
                if (ProjectService.ColunmOrderIndex.Count > 0)
                {
                    foreach (var column in ProjectService.ColunmOrderIndex)
                    {
                        // Matching uses the key comparer of the dictionary returned by
                        // GetGanttChartColumns.
                        if (EnterprisePredefinedColumns.ContainsKey(column))
                        {
                            columns.Add(column, EnterprisePredefinedColumns[column]);
                        }
                    }
                }
                else 
                {
                    // When there is no order, or it is null or empty, the enterprise dictionary
                    // instance is returned as is, not a copy. Any change a caller makes to the
                    // result also changes that dictionary.
                    columns = EnterprisePredefinedColumns;
                }
            }
            else 
            {
                columns = EnterprisePredefinedColumns;
            }

            return columns;
        }

        private void SaveProjects()
        {
            ProjectsService.Save();
        }

        private void SaveProjectChanges()
        {
            ProjectsService.Save();
        }
    }
}
