using CefSharp;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Services;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {

        /// <summary>
        /// Reloads the modified project live on any other system from enterpirse when user enters into the Live platform.
        /// </summary>
        /// <param name="navItem"></param>
        /// <returns></returns>
        public async Task<bool> ReloadOutdatedNavItemEnterprise(NavigationItem navItem)
        {
            StateManager.IsBusy = true;

            //modified project navigation item

            bool isReloadAll = false;

            var projItem = navItem.DataItem as ProjectsItem;

            string connectionString = PortfolioUser.EnterpriseConnectionString;


            List<NavigationItem> modifiedProjnavigationItemList = new List<NavigationItem>();

            List<NavigationItem> deletedChildNavigationItemList = new List<NavigationItem>();

            List<NavigationItem> modifiedPortfolioNavigationItemList = new List<NavigationItem>();

            //below three list would hold single root navigationitem

            //only to hold for updating into indivudual existing level -Portfolio
            List<NavigationItem> modifiedRootNavigationItemPortfolioList = new List<NavigationItem>();
            //only to hold for updating into indivudual existing level -Open
            List<NavigationItem> modifiedRootNavigationItemOpenList = new List<NavigationItem>();


            //only to hold for updating into indivudual existing level -Files
            List<NavigationItem> modifiedRootNavigationItemFilesList = new List<NavigationItem>();

            //clear ReloadedItems
            ReloadedProjItems.Clear();
            ReloadedNavItems.Clear();

            ProjectService.IsFileModified = true;

            try
            {
                //get projects from enterprise
                List<ProjectModel> projects = GetServerProjects(projItem, connectionString);

                #region FilesLevel

                NavigationItem modifiedRootNavigationItemFile = navItem;

                // A record with Proj_Id 0 that is a folder or project has no single enterprise row
                // to match, so the whole subtree is reloaded instead of one project.
                if (projItem.Proj_Id == 0)
                {
                    if (projItem.ProjectType == ProjectTypes.P6_SQLite ||
                     projItem.ProjectType == ProjectTypes.P6_MSSQL)
                    {

                        isReloadAll = true;
                    }
                }

                GetOutdatedNavItemsUnderFilesEnterprise(FilesNavigationItem.Items, projItem, modifiedProjnavigationItemList, modifiedRootNavigationItemFilesList, isReloadAll);



                // Nothing matched under Files. For a folder or project, fall back to reloading
                // everything from the root node. This covers a database that first held only the
                // root folder and later gained more nodes.
                if (modifiedProjnavigationItemList.Count == 0)
                {
                    if (projItem.ProjectType == ProjectTypes.P6_SQLite ||
                                 projItem.ProjectType == ProjectTypes.P6_MSSQL)
                    {
                        isReloadAll = true;

                        //get the first node from enterprise to reload all - Scneario where only root node(folder) is there in database and later others are added in database
                        modifiedRootNavigationItemFile = GetRootNavItem(modifiedRootNavigationItemFilesList);
                        if (modifiedRootNavigationItemFile != null)
                        {
                            // projItem is replaced by the root's item here, before the Open and
                            // Portfolio passes run. Both passes and the later Gantt update then
                            // work from the root, not the item the user chose. Moving this after
                            // those calls would leave the trees out of step.
                            projItem = modifiedRootNavigationItemFile.DataItem as ProjectsItem;
                            // The root is added so the reload-all update below has at least one
                            // Files node to rebuild.
                            modifiedProjnavigationItemList.Add(modifiedRootNavigationItemFile);

                        }
                    }
                }

                #endregion

                #region OpenLevel
                GetOutdatedNavItemsUnderOpenEnterprise(OpenNavigationItem.Items, projItem, deletedChildNavigationItemList, isReloadAll, modifiedRootNavigationItemOpenList);
                #endregion

                #region PortfolioLevel

                //Portfolio folder cannot be deleted so filter it,if he from Files has deleted unless the Portoflio folder item to be reloaded is deleted at enterprise

                //filtering PortfolioFolder
                var portfolioFolderNavItem = Items.FirstOrDefault();
                // Gantt packages are left out so only projects and portfolio folders are compared
                // with the enterprise data. The portfolio folder itself (the first of Items) is
                // never passed in, so it is never treated as deleted.
                ObservableCollection<NavigationItem> portFolioItemsToProcess = new ObservableCollection<NavigationItem>();
                foreach (var item in portfolioFolderNavItem.Items)
                {
                    var portFolioItem = item.DataItem as ProjectsItem;
                    //filter gantt packages
                    if (portFolioItem.NodeType != NodeTypes.Open)
                    {
                        portFolioItemsToProcess.Add(item); //process only project and portfolio folder
                    }
                }


                GetOutdatedNavItemsUnderPortfolioFolderEnterprise(portFolioItemsToProcess, projItem, modifiedPortfolioNavigationItemList, isReloadAll, modifiedRootNavigationItemPortfolioList);

                #endregion

                //holds reloaded project items
                List<ProjectsItem> reloadedProjectsItemList = new List<ProjectsItem>();

                //holds all live reloaded projects model
                List<ProjectModel> allProjectModelList = new List<ProjectModel>();

                var updatedProjectList = new List<ProjectModel>();
                var deletedProjectList = new List<ProjectModel>();


                //if it is reload all then update entire tree after reload all
                if (isReloadAll)
                {
                    // Reload all rebuilds the Files tree from the root. The individual path below
                    // fills updatedProjectList and deletedProjectList instead, so those lists stay
                    // empty on this path.
                    UpdateNavItemsUnderFilesAfterReloadAll(modifiedRootNavigationItemFile, projects, modifiedProjnavigationItemList);
                }
                else
                {
                    //1.update only root -node data since child data is updated by ConvertProjectModelToProjectsItem method
                    ReloadSingleProject(projItem, modifiedProjnavigationItemList, reloadedProjectsItemList);

                    //2.update Files tree  and res front-end config file in cislive
                    UpdateNavItemsUnderFiles(projects, modifiedProjnavigationItemList, updatedProjectList, deletedProjectList);

                    //update network folder name if from Files
                    if (modifiedRootNavigationItemFilesList.Count == 1)
                    {
                        var root = modifiedRootNavigationItemFilesList.FirstOrDefault();
                        var rootProjItem = root.DataItem as ProjectsItem;
                        // A newly added project is shown with no status. An existing one gets a
                        // fresh LastUpdated and the Modified icon. The image paths are read after
                        // StatusType is set, because they depend on it.
                        if (rootProjItem.IsNewProjectAdded)
                        {
                            rootProjItem.StatusType = StatusTypes.Current;
                            root.ExpandedImagePath = GetExpandedIconImagePath(rootProjItem);
                            root.CollapsedImagePath = GetCollapsedIconImagePath(rootProjItem);
                        }
                        else
                        {
                            rootProjItem.LastUpdated = GetLastModifiedTime(rootProjItem);
                            rootProjItem.StatusType = StatusTypes.OutDated;
                            root.ExpandedImagePath = GetExpandedIconImagePath(rootProjItem);
                            root.CollapsedImagePath = GetCollapsedIconImagePath(rootProjItem);
                        }
                    }


                }

                //indvidual reload and live

                if (PortfolioUser.UserRole == Role.User)
                {
                    //2.update  any open tree 

                    UpdateNavItems(deletedChildNavigationItemList, isReloadAll);

                    //3.update  portfolio tree 

                    UpdateNavItems(modifiedPortfolioNavigationItemList, isReloadAll);
                }

                //for Live Finally update full or part of the tree

                else
                {

                    //3 update open tree
                    UpdateNavItemsUnderOpen(projects, deletedChildNavigationItemList, updatedProjectList, deletedProjectList);

                    //4 update portfolio tree
                    UpdateNavItemUnderPortfolio(projects, modifiedPortfolioNavigationItemList,  updatedProjectList, deletedProjectList);
                }

                //Conditions to update subsequent tree are given since, while updating the Main tree (all) above , this bool will be false
                //this condition will check for further update into leftover subtrees.

                //Only reload tree getting justified

                //For Portfolio 
                if (!isReloadAll)
                {
                    if (modifiedRootNavigationItemPortfolioList.Count > 0)
                    {

                        //update portfolio folder
                        //which will do what?
                        //Update root of Portfolio tree(folder)- LastUpdated
                        //Reload Camera - necessary since live camera manifest json would be updated in individual reload
                        //Prepare Json file -> recentFivePath -> CameraManifest
                        //Update Gantt Item
                        UpadteRootNavItemAfterIndiviualReload(modifiedRootNavigationItemPortfolioList);
                    }
                }

                //For Open
                if (!isReloadAll)
                {
                    if (modifiedRootNavigationItemOpenList.Count > 0)
                    {
                        //for live to update gantt item,indivudual package
                        UpadteRootNavItemAfterIndiviualReload(modifiedRootNavigationItemOpenList);
                    }
                }


                //update Gantt items for updated projects

                //Note:Not required to update file paths in coviewer since they will not be affected.

                if (PortfolioUser.UserRole == Role.Organizer)
                {

                    //get all projects from ReloadedProjItems from Files section-nodes that are on root /visible level (from 0)
                    if (isReloadAll)
                    {
                        // ReloadedProjItems was cleared at the start, so it holds only items
                        // reloaded in this call.
                        foreach (var projsItem in ReloadedProjItems.Values)
                        {
                            var proj = GetProjectModel(projsItem);
                            allProjectModelList.Add(proj);
                        }

                        //update gantt items by filtering for performance gain

                        await GetUpdatedProjectsList(projects, updatedProjectList, allProjectModelList, projItem.ProjectType);




                    }
                    else
                    {
                        //remove deleted projects from gantt service file

                        if (deletedProjectList.Count > 0)
                        {
                            // Deletions are written to the Gantt service file before updates. Both
                            // run off the UI thread and are awaited in turn, so the two writes
                            // never overlap.
                            await Task.Run(() => UpdateGanttServiceXML(deletedProjectList, OperationType.Delete));
                        }

                        //update gantt service file
                        if (updatedProjectList.Count > 0)
                        {
                            await Task.Run(() => UpdateGanttServiceXML(updatedProjectList, OperationType.Update));
                        }
                    }
                }

                //save
                ProjectService.Save();

                //While it individual reload,reload only for Open section
                if (deletedChildNavigationItemList.Count > 0)
                {
                    // Order matters: the node is opened first, then its Gantt item is created,
                    // then activities are loaded for it.
                    EventAggregator.GetEvent<NodeOpenedEvent>().Publish(OpenNavigationItem);
                    CreateGanttItemForOpen(OpenNavigationItem);
                    EventAggregator.GetEvent<LoadActivitiesEvent>().Publish(OpenNavigationItem);
                }

                StateManager.IsBusy = false;

                return true;

            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false rather than thrown to the caller.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                StateManager.IsBusy = false;
                return false;
            }
        }

        #region Private Calculation methods
        
        //In Individual reload this method is used to pass just one item 

        private async Task<string> GetParentProjectIds(ProjectsItem projItem)
        {
            // Only CISAdministrator queries the web service. Every other role gets an empty
            // string.
            if (PortfolioUser.UserRole == Role.Organizer)
            {
                if (projItem.ProjectType == ProjectTypes.P6_SQLite ||
                projItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    List<ProjectModel> allProjectList = await GetProjects(projItem);
                    // A null or empty list from the service also falls through to the empty
                    // string.
                    if (allProjectList != null && allProjectList.Count > 0)
                    {

                        // Each entry is taken as a string as it stands. Distinct then removes only
                        // exact duplicates.
                        var parentIds = allProjectList.Select(t => t.Parent_Project_Ids).ToList();
                        var parentProIdsStr = string.Join(",", parentIds.Distinct());
                        return parentProIdsStr;
                    }
                }

            }

            //if508 user

            return string.Empty;
        }

        private async Task<List<ProjectModel>> GetProjects(ProjectsItem projItem)
        {
            WebApiHelper webApiHelper = null;

            // A new helper is built per call, pointing at the user's client Web API address.
            webApiHelper = new WebApiHelper(PortfolioUser.ClientWebApiUri);

            var projList = await webApiHelper.GetProjects();

            if (projList != null && projList.Count > 0)
            {
                // The ProjectType field is matched to the enum name with a case-sensitive Equals,
                // so the service must send exactly that name. Anything that is not a Project is
                // filtered as a Folder.
                if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    projList = projList.Where(t => t.ProjectType.Equals(ProjectTypes.P6_MSSQL.ToString())).ToList();
                }
                else
                {
                    projList = projList.Where(t => t.ProjectType.Equals(ProjectTypes.P6_SQLite.ToString())).ToList();
                }
            }

            // This may return null when the service gives null. A list that was empty stays
            // unfiltered.
            return projList;
        }

        #endregion

    }
}
