using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        public async Task<bool> OnFilesClickEnterprise(NavigationItem navItem)
        {
            // The busy state is turned on before the prompt and turned off only after any reload
            // has finished.
            StateManager.IsBusy = true;

            var projItem = navItem.DataItem as ProjectsItem;
            var isClickedOnSource = false;
            // The Projects, Files and Open roots never show the modified-file prompt and never
            // reload. For them this method returns false.
            if (projItem.NodeType != NodeTypes.Projects
                && projItem.NodeType != NodeTypes.Files
                && projItem.NodeType != NodeTypes.Open)
            {
                if (projItem.StatusType == StatusTypes.OutDated)
                {
                    // A reload happens only when the node is marked modified and the user answers
                    // Yes. Any other answer leaves the node as it is.
                    var result = MsgBox.Show(ResourceStrings.MessageBoxFileModified_Title,
                                             ResourceStrings.MessageBoxFileModified_Message_Text,
                                             MessageBoxButtons.YesNo);

                    if (result == InteractionResult.Yes)
                    {
                        isClickedOnSource = true;
                        // The service-wide flag is set before the reload starts, so the reload
                        // path can see that it was triggered by a modified file.
                        ProjectService.IsFileModified = isClickedOnSource;
                    }
                }
                if (isClickedOnSource)
                {
                    await ReloadOutdatedNavItemEnterprise(navItem);
                    // The search filter is cleared after a reload so the refreshed nodes are not
                    // hidden by an old query.
                    SearchText = string.Empty;
                }
            }
            StateManager.IsBusy = false;
            return isClickedOnSource;
        }

        /// <summary>
        /// An async void event handler: its caller cannot await it or catch its exceptions.
        /// </summary>
        private async void OnFilesExpandedEnterprise(NavigationItem navItem)
        {
            await ReloadOutdatedNavItemEnterprise(navItem);
            SearchText = string.Empty;
        }

#if OTHER_VERSION // Left out of the build (README): called by nothing, needs types and members that exist nowhere.
        private async Task Sync(string filePath, string extension, ProjectsItem filesItemProjectsItem, ProjectTypes projType)
        {
            // The returned string is used as the enterprise connection string. An empty result
            // means there is no usable connection, and the sync stops before any list is built.
            var err = CheckInternetAndDatabaseConnection(PortfolioUser.ClientWebApiUri);
            if (string.IsNullOrEmpty(err))
            {
                return;
            }
            var projectList = new List<ProjectModel>();
            var existingProjectList = new List<ProjectModel>();
            foreach (ProjectsItem child in filesItemProjectsItem.Children)
            {
                CreateProjectList(child, existingProjectList);
            }
            // The children are passed to the helper along with the connection string returned by
            // the check.
            var updatedProjectsList = await GetExistingProjects(filesItemProjectsItem.Children, err);

            // The database kind is taken from the first child's project type, not from the
            // projType argument. The children must therefore be non-empty and share one type.
            var output = GetUpdatedProjectsList(existingProjectList, updatedProjectsList, projectList,
                filesItemProjectsItem.Children.FirstOrDefault().ProjectType);
            await output;
        }
#endif

        public async Task GetUpdatedProjectsList(List<ProjectModel> existingProjectList,
            List<ProjectModel> updatedProjectsList, List<ProjectModel> projectList, ProjectTypes projType)
        {
            // Each step is awaited before the next one starts, so the server sees the adds, then
            // the deletes, then the updates, in that order.
            Action add = null, delete = null, update = null;

            // Only SQL Server projects use the SQL variant. Every other project type goes through the SQLite
            // variant.
            if (projType == ProjectTypes.P6_MSSQL)
            {
                GetSQLUpdatedProjectList(projectList, existingProjectList, updatedProjectsList);
            }
            else
            {
                // This fills the three lists in place. Their contents after this call decide which
                // of the server steps below run.
                GetSQLiteUpdatedProjectList(projectList, existingProjectList, updatedProjectsList);
            }
            var projectIds = updatedProjectsList.Select(t => t.ID).ToList();
            // Projects whose ID is already in the update list are dropped from the add list, so
            // one project is never both inserted and updated in the same pass.
            projectList.RemoveAll(t => projectIds.Contains(t.ID));
            var connectionString = PortfolioUser.EnterpriseConnectionString;
            // A step with an empty list is skipped, so no server call is made for it.
            if (projectList.Count > 0)
            {
                //add the new projects to server
                add = () => { dataManager.AddProjectsToMySQL(projectList, connectionString); };
                await Task.Run(add);
            }

            if (existingProjectList.Count > 0)
            {
                //delete all the projects
                delete = () => { dataManager.DeleteProjectsAndRelation(existingProjectList, connectionString); };
                await Task.Run(delete);
            }

            if (updatedProjectsList.Count > 0)
            {
                //update all the projects
                update = () => { dataManager.UpdateProjects(updatedProjectsList, connectionString); };
                await Task.Run(update);
            }
        }

#if OTHER_VERSION // Left out of the build (README): called by nothing, needs types and members that exist nowhere.
        private async Task Sync(string filePath, string extension, ProjectsItem filesItemProjectsItem)
        {
            try
            {
                Action add = null;
                // The credentials come from the first child's server profile, so at least one
                // child is required.
                var sqlServerProfiles = filesItemProjectsItem.Children.FirstOrDefault().MSSQlServer;
                var model = new ServerP6Model
                {
                    ServerName = sqlServerProfiles.Server,
                    DatabaseName = sqlServerProfiles.Database,
                    UserName = EncrypterDecrypterStringHelper.Encrypt(sqlServerProfiles.Username,
                        "ENCRYPTION-KEY-PLACEHOLDER"),
                    Password = EncrypterDecrypterStringHelper.Encrypt(sqlServerProfiles.Password, "ENCRYPTION-KEY-PLACEHOLDER"),
                    CreatedBy = PortfolioUser.UserName,
                    CreatedOn = DateTime.Now,
                };
                var connectionString = CheckInternetAndDatabaseConnection(PortfolioUser.ClientWebApiUri);
                // The credentials are saved only when a connection string was obtained. Otherwise
                // nothing is written and no error is raised.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    add = () => { dataManager.AddEncryptedSqlCredentials(model, connectionString); };
                    await Task.Run(add);
                }

            }
            catch (Exception e)
            {
                // Any failure while building or saving the credentials is logged and not rethrown,
                // so callers never see it.
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }
#endif

        private async Task<List<ProjectModel>> GetProjectsFromMySQL(ProjectsItem projItem)
        {
            var connectionString = CheckInternetAndDatabaseConnection(PortfolioUser.ClientWebApiUri);
            var existingProjectList = await dataManager.GetProjectsFromMySQL(projItem, connectionString);
            return existingProjectList;
        }
    }
}
