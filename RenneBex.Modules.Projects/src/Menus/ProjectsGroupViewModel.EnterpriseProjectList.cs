using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;
using System.Windows.Input;
using System.Windows;
using System.Threading;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        private bool CheckForMissingProjectUnderOpen(ProjectsItem selectedProjectItem)
        {
            // Only Asta (file on disk) and SQL Server projects are checked. Every other type
            // reports false.
            if (selectedProjectItem.ProjectType == ProjectTypes.P6_SQLite)
            {
                if (File.Exists(selectedProjectItem.SQLitePath))
                    return true;
                else
                    return false;
            }

            if (selectedProjectItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                if (CheckForMissingSQLUnderOpen(selectedProjectItem))
                    return true;
                else
                    return false;
            }
            return false;
        }

        private void NewPortfolioShortKey(string action)
        {
            CreatePortfolio(action);
        }

        public void PropertyChangedOnUI()
        {
            try
            {
                // Runs an empty delegate on the dispatcher at Background priority. It returns only
                // after the dispatcher has processed all pending work above that priority, which
                // lets queued UI updates render. Any exception is discarded.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate
                {
                }));
            }
            catch { }
        }

        public bool IsLayoutExist()
        {
            return ProjectService.IsLayoutFilesExists();
        }

#if OTHER_VERSION // Left out of the build (README): called by nothing, needs types and members that exist nowhere.
        private async Task SaveProjects(ProjectsItem filesItemProjectsItem)
        {
            var readOnlyProject = false;
            var projectList = new List<ProjectModel>();

            IList<ProjectsItem> childrenProjectsList = Config.SourceProjectsAll_Child_Children;
            var responseMessage = new ResponseMessage();

            CreateProjectList(filesItemProjectsItem, projectList, null);
            
            ProjectsItem parentProject = null;
            var existingProject = string.Empty;
            if (projectList != null)
            {
                foreach (var eachProject in projectList)
                {
                    // The save runs after this loop, so a non-null result here marks a project
                    // that the store already held. Its name is added to the "already exists"
                    // message but it is still merged into the tree.
                    var project = await ProjectService.GetProject(eachProject.NodeId);
                    if (project != null)
                    {
                        existingProject += eachProject.Project_Name + "<br/>";
                    }
                    var con = filesItemProjectsItem.ProjectConnectionParameters.FirstOrDefault(c => c.ConnectionIdentifier == filesItemProjectsItem.Proj_Id.ToString());
                    // readOnlyProject is never set back to false, so once it becomes true every
                    // later project in this loop is also created read-only. The condition does not
                    // depend on eachProject, so it has the same result on every pass.
                    if (filesItemProjectsItem.IsReadOnly && con != null && !string.IsNullOrEmpty(con.Password))
                        readOnlyProject = true;                    
                    var nodeItem = ProjectTemplateCreator.CreateTreeViewItem(ProjectTypes.P6_SQLite, eachProject.Project_ID, eachProject.Project_Name, eachProject.FilePath.Trim(), eachProject.ConnectionString, parentProject, eachProject.UniqueReferenceId, eachProject.Proj_Id, eachProject.ModifiedStartDate, folderName: null, wbs_project_id: eachProject.Wbs_Project_Id, readonlyOnFlag: eachProject.ProjectFlag,nodeId: eachProject.NodeId,isReadOnly: readOnlyProject);
                    // The string "-1" stands for "no parent". Any other value is taken as a
                    // comma-separated list of ancestor ids.
                    if (eachProject.ParentProjIds != "-1")
                    {
                        var parentList = eachProject.ParentProjIds.Split(new[] { ',' }).ToList();
                        var subparentProjId = parentList.LastOrDefault();
                        var subparentProject = true;
                        // Walks the comma-separated parent ids from the last one backwards until
                        // one is found among the loaded child items. For "10,20,30", 30 is tried
                        // first, then 20, then 10. Only the first match wraps the node, so at most
                        // one parent level is added above it.
                        while (subparentProject && subparentProjId != null)
                        {
                            var wBS = childrenProjectsList.Where(c => c.Wbs_Project_Id == subparentProjId).FirstOrDefault(); 
                            if (wBS == null)
                            {
                                // Logs the parent id, project id and node id of a parent that
                                // could not be found. The await holds the loop until that log call
                                // has finished.
                                await Task.Factory.StartNew(() => LogTrace(subparentProjId+"=="+ eachProject.Project_ID+"==="+ eachProject.NodeId));
                            }
                            // Use WBS_PROJECT_ID(Key of PARENT_WBS_PROJECT_ID)  instead of PROJECT_ID to find the subparent.
                            if (wBS == null)
                            {
                                // Drops the id that had no match so that LastOrDefault moves to
                                // the next id toward the front. When the list is empty it returns
                                // null, which ends the loop and leaves the node unwrapped.
                                parentList.Remove(subparentProjId.ToString());
                                subparentProjId = parentList.LastOrDefault();
                            }
                            else
                            {
                                var nodeItemWBS = ProjectTemplateCreator.CreateTreeViewItem(wBS.ProjectType, wBS.Project_ID, wBS.Project_Name, wBS.Path, wBS.MSSQlServer.ConnectionString, parentProject, wBS.UniqueReferenceId, wBS.Proj_Id, wBS.ModifiedStartDate, folderName: null, wbs_project_id: wBS.Wbs_Project_Id, readonlyOnFlag: wBS.ProjectFlag, nodeId: null, isReadOnly: false);
                                nodeItemWBS.Children.Add(nodeItem);
                                nodeItem = nodeItemWBS;
                                subparentProject = false;
                                break;
                            }
                        }
                    }
                    // The node merged here is either the project itself or, when a parent was
                    // found, the new parent node that wraps it.
                    await MergeProjectsList(filesItemProjectsItem, nodeItem);
                }
            }
            responseMessage = ProjectService.SaveProjects(projectList);
            // Any error text returned in data is shown first. After that, either the duplicate
            // list or the service's own message is shown, never both.
            if(responseMessage != null && !string.IsNullOrEmpty(responseMessage.data as string))
                MsgBox.Show(Config.MessageBox_Exception_Error_Title, responseMessage.data as string, MessageBoxButtons.OK);

            if (!string.IsNullOrEmpty(existingProject))
                MsgBox.Show(Config.MessageBox_Information_Title, existingProject + " already exists.", MessageBoxButtons.OK);
            else
            {
                if (!string.IsNullOrEmpty(responseMessage.message))
                    MsgBox.Show(Config.MessageBox_Information_Title, responseMessage.message, MessageBoxButtons.OK);
            }
        }

        private async Task GetUpdatedProjectsList(List<ProjectModel> projectList, List<ProjectModel> existingProjectList, List<ProjectModel> updatedProjectsList, ProjectTypes projType)
        {
            var mppProjectList = Config.SourceProjectsAll_File;
            ProjectsItem parentProject = null;
            if (projectList != null)
            {
                foreach (var eachProject in projectList)
                {
                    // Records are matched on Proj_Id alone. A match takes over the stored ID and
                    // NodeId, and WBS is set to the same NodeId.
                    var project = existingProjectList.Where(t => t.Proj_Id == eachProject.Proj_Id).FirstOrDefault();
                    if (project != null)
                    {
                        eachProject.ID = project.ID;
                        eachProject.NodeId = project.NodeId;
                        eachProject.WBS = eachProject.NodeId;
                        eachProject.UpdatedBy = PortfolioUser.UserName;
                        eachProject.UpdatedOn = DateTime.Now;
                        updatedProjectsList.Add(eachProject);
                        var MPPEachProject = mppProjectList.Where(p => p.UniqueReferenceId == project.ID.ToString()).FirstOrDefault();
                        if(MPPEachProject != null)
                            MPPEachProject.NodeId = project.NodeId;
                        // First() is not guarded. If no Projs entry has this NodeId, this line
                        // throws NullReferenceException. The assignment writes back the value it
                        // was matched on.
                        SourceLocationsViewModel.Projs.Where(n => n.NodeId == eachProject.NodeId).FirstOrDefault().NodeId = eachProject.NodeId;
                        // Removing the match means each stored record can be paired only once, and
                        // whatever stays in the list was not in the incoming set.
                        existingProjectList.Remove(project);
                    }
                    else
                    {
                        var item = await ProjectService.GetProject(eachProject.NodeId);
                        if(item == null)
                        {
                            // Only new projects whose ProjectFlag is 0 or 32 are added. Any other
                            // flag value is skipped silently.
                            if (eachProject.ProjectFlag == 0 || eachProject.ProjectFlag == 32)
                            {
                                eachProject.ID = ProjectService.GetNodeId(eachProject.NodeId);
                                eachProject.WBS = eachProject.NodeId;
                                eachProject.FilePath = eachProject.FilePath?.Trim();
                                eachProject.CreatedBy = PortfolioUser.UserName;
                                eachProject.CreatedOn = DateTime.Now;

                                var nodeItem = ProjectTemplateCreator.CreateTreeViewItem(projType, eachProject.Project_ID, eachProject.Project_Name, eachProject.FilePath?.Trim(), eachProject.ConnectionString, parentProject, eachProject.UniqueReferenceId, eachProject.Proj_Id, eachProject.ModifiedStartDate, folderName: null, wbs_project_id: eachProject.Wbs_Project_Id, readonlyOnFlag: eachProject.ProjectFlag, nodeId: eachProject.NodeId);                                
                                mppProjectList.Add(nodeItem);
                                SourceLocationsViewModel.Projs.Add(ProjectTemplateCreator.ToProjsObject(nodeItem));
                                updatedProjectsList.Add(eachProject);
                            }
                        }
                       
                    }
                }
            }
        }
#endif

        private void GetSQLUpdatedProjectList(List<ProjectModel> projectList, List<ProjectModel> existingProjectList, List<ProjectModel> updatedProjectsList)
        {
            foreach (var eachProject in projectList)
            {
                // For SQL Server, a record must match on both Proj_Id and connection string,
                // compared ignoring case, because the same Proj_Id can occur in different
                // databases.
                var project = existingProjectList.Where(t => t.Proj_Id == eachProject.Proj_Id && t.ConnectionString.Equals(eachProject.ConnectionString,StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (project != null)
                {
                    UpdateProjectModel(eachProject, project);
                    updatedProjectsList.Add(eachProject);
                    existingProjectList.Remove(project);
                }
            }
        }

        private void GetSQLiteUpdatedProjectList(List<ProjectModel> projectList, List<ProjectModel> existingProjectList, List<ProjectModel> updatedProjectsList)
        {
            foreach (var eachProject in projectList)
            {
                // For SQLite, a record must match on both Proj_Id and file path, compared ignoring
                // case.
                var project = existingProjectList.Where(t => t.Proj_Id == eachProject.Proj_Id && t.FilePath.Equals(eachProject.FilePath, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (project != null)
                {
                    UpdateProjectModel(eachProject, project);
                    updatedProjectsList.Add(eachProject);
                    existingProjectList.Remove(project);
                }
            }
        }

        /// <summary>
        /// Keeps the stored identity, ID and NodeId, so the save updates the existing record
        /// instead of adding a new one. Only the updated-by and updated-on fields are refreshed.
        /// </summary>
        private void UpdateProjectModel(ProjectModel newProject, ProjectModel existingProject)
        {
            newProject.ID = existingProject.ID;
            newProject.NodeId = existingProject.NodeId;
            newProject.UpdatedBy = PortfolioUser.UserName;
            newProject.UpdatedOn = DateTime.Now;
        }

        /// <summary>
        /// This runs synchronously and only wraps the finished list in a completed Task.
        /// </summary>
        private Task<List<ProjectModel>> GetExistingProjects(ObservableCollection<ProjectsItem> children, string connectionString)
        {
            var existingProjectList = new List<ProjectModel>();
            foreach (var item in children)
            {
                var projList = GetServerProjects(item, connectionString);
                existingProjectList.AddRange(projList);
            }

            return Task.FromResult(existingProjectList);
        }

#if OTHER_VERSION // Left out of the build (README): called by nothing, needs types and members that exist nowhere.
        private async Task SaveServerP6(ProjectsItem filesItemProjectsItem)
        {
            var readOnlyProject = false;
            var projectList = new List<ProjectModel>();

            IList<ProjectsItem> childrenProjectsList = Config.SourceProjectsAll_Child_Children;
            var responseMessage = new ResponseMessage();
            CreateProjectList(filesItemProjectsItem, projectList, null);

            ProjectsItem parentProject = null;
            var existingProject = string.Empty;
            if (projectList != null)
            {
                foreach (var eachProject in projectList)
                {
                    var project = await ProjectService.GetProject(eachProject.NodeId);
                    if (project != null)
                    {
                        existingProject += eachProject.Project_Name + "<br/>";
                    }
                    var con = filesItemProjectsItem.ProjectConnectionParameters.FirstOrDefault(c => c.ConnectionIdentifier == filesItemProjectsItem.Proj_Id.ToString());
                    if (filesItemProjectsItem.IsReadOnly && con != null && !string.IsNullOrEmpty(con.Password))
                        readOnlyProject = true;
                    var nodeItem = ProjectTemplateCreator.CreateTreeViewItem(ProjectTypes.P6_SQLite, eachProject.Project_ID, eachProject.Project_Name, eachProject.FilePath?.Trim(), eachProject.ConnectionString, parentProject, eachProject.UniqueReferenceId, eachProject.Proj_Id, eachProject.ModifiedStartDate, folderName: null, wbs_project_id: eachProject.Wbs_Project_Id, readonlyOnFlag: eachProject.ProjectFlag, nodeId: eachProject.NodeId, isReadOnly: readOnlyProject);
                    if (eachProject.ParentProjIds != "-1")
                    {
                        var parentList = eachProject.ParentProjIds.Split(new[] { ',' }).ToList();
                        var subparentProjId = parentList.LastOrDefault();
                        var subparentProject = true;
                        while (subparentProject && subparentProjId != null)
                        {
                            // Unlike SaveProjects, the parent here is matched on Proj_Id, with the
                            // id converted by Convert.ToInt32. An id that is not numeric throws
                            // instead of being skipped.
                            var subparent = childrenProjectsList.Where(c => c.Proj_Id == Convert.ToInt32(subparentProjId)).FirstOrDefault();
                            if (subparent == null)
                            {
                                parentList.Remove(subparentProjId.ToString());
                                subparentProjId = parentList.LastOrDefault();
                            }
                            else
                            {
                                var nodeItemWBS = ProjectTemplateCreator.CreateTreeViewItem(subparent.ProjectType, subparent.Project_ID, subparent.Project_Name, subparent.Path, subparent.MSSQlServer.ConnectionString, parentProject, subparent.UniqueReferenceId, subparent.Proj_Id, subparent.ModifiedStartDate, folderName: null, wbs_project_id: subparent.Wbs_Project_Id, readonlyOnFlag: subparent.ProjectFlag, nodeId: null, isReadOnly: false);
                                nodeItemWBS.Children.Add(nodeItem);
                                nodeItem = nodeItemWBS;
                                subparentProject = false;
                                break;
                            }
                        }
                    }
                    await MergeProjectsList(filesItemProjectsItem, nodeItem);
                }
            }
            responseMessage = ProjectService.SaveProjects(projectList);
            if (responseMessage != null && !string.IsNullOrEmpty(responseMessage.data as string))
                MsgBox.Show(Config.MessageBox_Exception_Error_Title, responseMessage.data as string, MessageBoxButtons.OK);

            if (!string.IsNullOrEmpty(existingProject))
                MsgBox.Show(Config.MessageBox_Information_Title, existingProject + " already exists.", MessageBoxButtons.OK);
            else
            {
                if (!string.IsNullOrEmpty(responseMessage.message))
                    MsgBox.Show(Config.MessageBox_Information_Title, responseMessage.message, MessageBoxButtons.OK);
            }
        }
#endif

        /// <summary>
        /// Adds the item first and then its children, depth first. Each child receives its direct
        /// parent's Proj_Id, and the root receives null.
        /// </summary>
        private void CreateProjectList(ProjectsItem projItem, List<ProjectModel> projectList, int? parentProjId = null)
        {
            var projModel = GetProjectModel(projItem, parentProjId);
            projectList.Add(projModel);
            foreach (var mppproj in projItem.Children)
            {
                CreateProjectList(mppproj, projectList, projItem.Proj_Id);
            }
        }

        private ProjectModel GetProjectModel(ProjectsItem projItem, int? parentProjId = null)
        {
            var proj = new ProjectModel();
            // Default is stored the same way as Mpp. Other file types, such as MPX, get no
            // FilePath.
            if (projItem.ProjectType == ProjectTypes.MPP || projItem.ProjectType == ProjectTypes.XER)
                proj.FilePath = projItem.Path;
            else if (projItem.ProjectType == ProjectTypes.P6_SQLite)
                proj.FilePath = projItem.SQLitePath;
            if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
                proj.ConnectionString = _projectReader.GetConnectionStringSQL(projItem);
            proj.ProjectType = projItem.ProjectType.ToString();
            proj.CreatedBy = PortfolioUser.UserName;
            proj.CreatedOn = DateTime.Now;
            proj.IsDeleted = false;
            // The root is stored under its tree caption, and descendants are stored under their
            // project name.
            proj.Project_Name = (parentProjId == null) ? projItem.Caption : projItem.Project_Name;
            proj.NodeId = projItem.UniqueNodeId;
            proj.Proj_Id = projItem.Proj_Id;
            proj.Wbs_Project_Id = projItem.Wbs_Project_Id;
            proj.Project_ID = projItem.Project_ID;
            proj.Parent_Project_Ids = projItem.ParentProjIds;
            proj.ProjectFlag = projItem.ProjectFlag;
            return proj;
        }

        private string CheckInternetAndDatabaseConnection(string domainUri)
        {            
            // Returns the enterprise connection string only when the internet is reachable, the
            // string is set and the connection test passes. In every other case it shows a message
            // and returns an empty string.
            if (Config.CheckForInternetConnection())
            {
                var mySqlcon = PortfolioUser.EnterpriseConnectionString;
                if (!string.IsNullOrEmpty(mySqlcon))
                {
                    if (dataManager.CheckEnterpriseMySqlConnection(mySqlcon))
                    {
                        return mySqlcon;
                    }
                    else
                    {
                        MsgBox.Show(ResourceStrings.MySQL_ConnectionTitle_Text, ResourceStrings.MySQL_Connection_UnabletoconnectMessage_Text, MessageBoxButtons.OK);
                    }
                }
                else
                {
                    MsgBox.Show(ResourceStrings.MySQL_ConnectionTitle_Text, ResourceStrings.MySQL_Connection_UnabletoconnectMessage_Text, MessageBoxButtons.OK);
                }
            }
            else
            {
                MsgBox.Show(ResourceStrings.MessageBox_Internet_Error_Title, ResourceStrings.MessageBox_Internet_Error_MessageText, MessageBoxButtons.OK);
            }

            return string.Empty;
        }

        private ProjectsItem MapProjectModelToProjectItem(ProjectModel eachProject)
        {
            var proj = new ProjectsItem();
            proj.Calendar_ID = eachProject.Calendar_ID;
            proj.Calendar_Name = eachProject.Calendar_Name;
            proj.Project_Location = eachProject.Project_Location;
            proj.Wbs_Project_Id = eachProject.Wbs_Project_Id;
            proj.ProjectFlag = eachProject.ProjectFlag;
            proj.Proj_Id = eachProject.Proj_Id;
            proj.Project_ID = eachProject.Project_ID;
            proj.Caption = proj.Project_Name = eachProject.Project_Name;
            proj.Must_Finish_By = eachProject.Must_Finish_By;
            proj.Added_By = eachProject.Added_By;
            proj.Date_Added = eachProject.Date_Added;
            proj.Data_Date = eachProject.Data_Date;
            proj.Original_Budget = eachProject.Original_Budget;
            proj.Parent_WBS = eachProject.Parent_WBS;
            proj.At_Completion_Duration = eachProject.At_Completion_Duration;
            proj.Remaining_Duration = eachProject.Remaining_Duration;
            proj.Baseline_Duration = eachProject.Baseline_Duration;
            proj.Total_Float = eachProject.Total_Float;
            proj.Actual_Labor_Cost = eachProject.Actual_Labor_Cost;
            proj.Actual_Labor_Unit = eachProject.Actual_Labor_Unit;
            proj.Actual_material_Cost = eachProject.Actual_material_Cost;
            proj.Actual_Non_Labour_Cost = eachProject.Actual_Non_Labour_Cost;
            proj.Actual_Non_Labour_Unit = eachProject.Actual_Non_Labour_Unit;
            proj.Actual_Expense_Cost = eachProject.Actual_Expense_Cost;                
            proj.Actual_Start = eachProject.Actual_Start;                
            proj.Actual_Finish = eachProject.Actual_Finish;
            proj.Baseline_Start_Date = eachProject.Baseline_Start_Date;
            proj.Baseline_Finish_Date = eachProject.Baseline_Finish_Date;
            proj.Planned_Start_Date = eachProject.Planned_Start_Date;
            proj.Scheduled_Finish_Date = eachProject.Scheduled_Finish_Date;
            proj.LastUpdated = eachProject.LastUpdated;
            proj.Budget_Labor_Cost = eachProject.Budget_Labor_Cost;
            proj.Budget_Labor_Unit = eachProject.Budget_Labor_Unit;
            proj.Budget_Material_Cost = eachProject.Budget_Material_Cost;
            proj.Budget_Non_Labor_cost = eachProject.Budget_Non_Labor_cost;
            proj.Budget_Non_Labor_Unit = eachProject.Budget_Non_Labor_Unit;
            proj.Budget_Expense_Cost = eachProject.Budget_Expense_Cost;
            proj.UniqueReferenceId = eachProject.UniqueReferenceId;
            proj.NodeId = eachProject.NodeId;
            proj.UniqueNodeId = eachProject.NodeId;
            proj.ParentProjIds = eachProject.Parent_Project_Ids;

            // Enum.Parse throws if the stored type name is not a ProjectTypes member.
            proj.ProjectType = (ProjectTypes)Enum.Parse(typeof(ProjectTypes), eachProject.ProjectType);
            if (proj.ProjectType == ProjectTypes.P6_MSSQL)
            {
                var connStr = eachProject.ConnectionString;
                var connSplit = connStr.Split(';');
                var sqlserver = new SqlServer();
                // The stored connection string is split positionally: segment 0 is read as the
                // server, 1 as the database, 3 as the user name and 4 as the password, each taking
                // the text after the last '='. Segment 2 is skipped. Fewer than five segments
                // throws IndexOutOfRangeException, and a password containing ';' or '=' is cut
                // short.
                sqlserver.Server = connSplit[0].Split('=').LastOrDefault();
                sqlserver.Database = connSplit[1].Split('=').LastOrDefault();
                sqlserver.Username = connSplit[3].Split('=').LastOrDefault();
                sqlserver.Password = connSplit[4].Split('=').LastOrDefault();
                proj.MSSQlServer = sqlserver;
            }
            else if (proj.ProjectType == ProjectTypes.P6_SQLite)
            {
                proj.SQLitePath = eachProject.FilePath;
            }
            else if (proj.ProjectType == ProjectTypes.MPP || proj.ProjectType == ProjectTypes.XER)
            {
                proj.Path = eachProject.FilePath;
            }

            return proj;
        }

        private void CheckIfEnterpriseProjectOutdatedMissing(ProjectsItem item)
        {
            if (item.ProjectType == ProjectTypes.P6_SQLite)
            {

                if (!string.IsNullOrEmpty(item.SQLitePath) && File.Exists(item.SQLitePath))
                {
                    if (item.Proj_Id != 0)
                    {
                        // For a single project inside a database (Proj_Id not 0), it is compared
                        // with the reader's modified time. Any difference marks it Outdated and
                        // caches that status.
                        var sqliteLastWriteDate = _projectReader.GetLastModifiedTimeSQLite(item);
                        if (sqliteLastWriteDate != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.OutDated;
                            if (!FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                            {
                                FileOutdatedDict.Add(item.UniqueReferenceId, item.StatusType);
                            }
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Current;
                            return;
                        }
                    }
                    else
                    {
                        // Proj_Id 0 means the whole database. For read-only users the file's write
                        // time is compared. Admins skip that check and instead look for newly
                        // added projects.
                        if (PortfolioUser.UserRole == Role.OrganizerUser)
                        {
                            var latestmodifieddate = File.GetLastWriteTime(item.SQLitePath);
                            if (latestmodifieddate != item.LastUpdated)
                            {
                                item.StatusType = StatusTypes.OutDated;
                            }
                        }

                        if (PortfolioUser.UserRole == Role.Organizer)
                        {
                            CheckIfNewProjectAdded(item);                            
                            return;
                        }
                    }
                }
                else
                {
                    item.StatusType = StatusTypes.Missing;
                    return;
                }
            }
            // File-based types are checked once per UniqueReferenceId. Later calls reuse the
            // cached status, so a file that changes after the first check is not seen again.
            if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
            {
                if (!FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                {

                    var mppExists = CheckMPPExists(item);
                    // A CheckMPPExists result of false, or an empty path, marks the file Missing.
                    // Only an exact match of the write time with LastUpdated clears the status.
                    if (!string.IsNullOrEmpty(item.Path) && mppExists != false)
                    {
                        var latestmodifieddate = File.GetLastWriteTime(item.Path);
                        if (latestmodifieddate != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.OutDated;
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Current;
                        }
                    }
                    else
                    {
                        item.StatusType = StatusTypes.Missing;
                    }

                    FileOutdatedDict.Add(item.UniqueReferenceId, item.StatusType);
                    return;
                }
                else
                {
                    item.StatusType = FileOutdatedDict[item.UniqueReferenceId];
                    return;
                }
            }

            // The status is reset to None first, so an empty or invalid connection string leaves
            // the project marked as having no problem.
            if (item.ProjectType == ProjectTypes.P6_MSSQL)
            {
                item.StatusType = StatusTypes.Current;
                var connectionStrSQL = _projectReader.GetConnectionStringSQL(item);
                if (!string.IsNullOrEmpty(connectionStrSQL))
                {
                    var isValid = _projectReader.CheckForValidConnectionStringSQL(item);
                    if (isValid)
                    {
                        CheckForMissingSQL(item);
                    }

                    // Only CheckForMissingSQL can set Missing here. When it does, the date
                    // comparison is skipped.
                    if (item.StatusType != StatusTypes.Missing)
                    {
                        if (item.Proj_Id != 0)
                        {
                            var sqlServerLastUpdatedDate = _projectReader.GetLastModifiedTimeSQL(item);
                            if (sqlServerLastUpdatedDate != item.LastUpdated)
                            {
                                item.StatusType = StatusTypes.OutDated;
                                if (!FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                                {
                                    FileOutdatedDict.Add(item.UniqueReferenceId, item.StatusType);
                                }
                            }
                        }
                        else
                        {
                            if (PortfolioUser.UserRole == Role.OrganizerUser)
                            {
                                var latestmodifieddate = _projectReader.GetLastModifiedTimeSQL(item);
                                if (latestmodifieddate != item.LastUpdated)
                                {
                                    item.StatusType = StatusTypes.OutDated;
                                }
                            }

                            if (PortfolioUser.UserRole == Role.Organizer)
                            {
                                CheckIfNewProjectAdded(item);
                            }
                        }
                    }
                }
            }
        }

        private void GetLastModifiedDateAndCheckForOutdated(ProjectsItem item)
        {
            if (item.ProjectType == ProjectTypes.P6_SQLite)
            {
                if (!string.IsNullOrEmpty(item.SQLitePath) && File.Exists(item.SQLitePath))
                {
                    if (item.Proj_Id != 0)
                    {
                        // Modified dates for all projects in one SQLite file are loaded once and
                        // keyed by path. The lookup below relies on the returned key being equal
                        // to SQLitePath, otherwise the indexer throws KeyNotFoundException.
                        if (!LastModifiedDictionary.ContainsKey(item.SQLitePath))
                        {
                            var dict = _projectReader.GetLastModifiedDateForProjects(item);
                            var dictvalue = dict.Value;
                            LastModifiedDictionary.Add(dict.Key, dictvalue);
                        }

                        var currentDict = LastModifiedDictionary[item.SQLitePath];
                        if (currentDict.ContainsKey(item.Proj_Id.ToString()))
                        {
                            var lastupdated = currentDict[item.Proj_Id.ToString()];
                            if (lastupdated != item.LastUpdated)
                            {
                                SetNavItemOutdated(item);
                                return;
                            }
                            else
                            {
                                item.StatusType = StatusTypes.Current;
                            }
                        }
                        else
                        {
                            // A project id that is missing from the file's date map is treated as
                            // Outdated.
                            SetNavItemOutdated(item);
                            return;
                        }
                    }
                    else
                    {
                        // For roles other than Admin and ReadOnly, the date check is skipped and
                        // the project counts as current.
                        if (PortfolioUser.UserRole == Role.Organizer || PortfolioUser.UserRole == Role.OrganizerUser)
                        {
                            var sqliteLastWriteDate = _projectReader.GetLastModifiedTimeSQLite(item);
                            if (sqliteLastWriteDate != item.LastUpdated)
                            {
                                SetNavItemOutdated(item);
                                return;
                            }
                            else
                            {
                                item.StatusType = StatusTypes.Current;
                            }
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Current;
                        }
                    }
                }
                else
                {
                    item.StatusType = StatusTypes.Missing;
                    return;
                }
            }

            if (item.ProjectType == ProjectTypes.MPP || item.ProjectType == ProjectTypes.XER)
            {
                if (!FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
                {
                    var mppExists = CheckMPPExists(item);
                    if (!string.IsNullOrEmpty(item.Path) && mppExists != false)
                    {
                        var latestmodifieddate = File.GetLastWriteTime(item.Path);
                        if (latestmodifieddate != item.LastUpdated)
                        {
                            item.StatusType = StatusTypes.OutDated;
                        }
                        else
                        {
                            item.StatusType = StatusTypes.Current;
                        }
                    }
                    else
                    {
                        item.StatusType = StatusTypes.Missing; //File doesn't exist
                    }

                    FileOutdatedDict.Add(item.UniqueReferenceId, item.StatusType);
                    return;
                }
                else
                {
                    item.StatusType = FileOutdatedDict[item.UniqueReferenceId];
                    return;
                }
            }

            if (item.ProjectType == ProjectTypes.P6_MSSQL)
            {
                item.StatusType = StatusTypes.Current;
                var connectionStrSQL = _projectReader.GetConnectionStringSQL(item);
                if (!string.IsNullOrEmpty(connectionStrSQL))
                {
                    var isValid = _projectReader.CheckForValidConnectionStringSQL(item);
                    if (isValid)
                    {
                        CheckForMissingSQL(item);
                    }

                    if (item.StatusType != StatusTypes.Missing)
                    {
                        if (item.Proj_Id != 0)
                        {
                            // The cache for SQL Server is keyed by connection string. The key
                            // returned by the reader must equal connectionStrSQL for the lookup
                            // below to succeed.
                            if (!LastModifiedDictionary.ContainsKey(connectionStrSQL))
                            {
                                var dict = _projectReader.GetLastModifiedDateForProjects(item);
                                var dictvalue = dict.Value;
                                LastModifiedDictionary.Add(dict.Key, dictvalue);
                            }

                            var currentDict = LastModifiedDictionary[connectionStrSQL];
                            if (currentDict.ContainsKey(item.Proj_Id.ToString()))
                            {
                                var lastupdated = currentDict[item.Proj_Id.ToString()];
                                if (lastupdated != item.LastUpdated)
                                {
                                    SetNavItemOutdated(item);
                                    return;
                                }
                                else
                                {
                                    item.StatusType = StatusTypes.Current;
                                }
                            }
                            else
                            {
                                SetNavItemOutdated(item);
                                return;
                            }
                        }
                        else
                        {
                            if (PortfolioUser.UserRole == Role.Organizer || PortfolioUser.UserRole == Role.OrganizerUser)
                            {
                                var latestmodifieddate = _projectReader.GetLastModifiedTimeSQL(item);
                                if (latestmodifieddate != item.LastUpdated)
                                {
                                    SetNavItemOutdated(item);
                                    return;
                                }
                                else
                                {
                                    item.StatusType = StatusTypes.Current;
                                }
                            }
                            else
                            {
                                item.StatusType = StatusTypes.Current;
                            }
                        }
                       
                    }
                }
            }

        }

        /// <summary>
        /// Sets Outdated and caches it only the first time. An existing cache entry for this
        /// reference is left unchanged.
        /// </summary>
        private void SetNavItemOutdated(ProjectsItem item)
        {
            item.StatusType = StatusTypes.OutDated;
            if (!FileOutdatedDict.ContainsKey(item.UniqueReferenceId))
            {
                FileOutdatedDict.Add(item.UniqueReferenceId, item.StatusType);
            }
        }
    }
}
