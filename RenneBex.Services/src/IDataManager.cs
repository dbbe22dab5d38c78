/*
 * Declares how schedule data is stored and read back. Tasks are added, updated or deleted, and
 * projects are added. Tasks are returned as a dictionary keyed by TaskTypes for a ProjectsItem or
 * ProjectTable, or as a list of OlapTaskModel.
 */
using System.Collections.Generic;
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Business.DBModels;
using ProjectTable = RenneBex.Business.DBModels.ProjectTable;
using RenneBex.Business.WebApiModels;
using RenneBex.Business.DashboardModels;

namespace RenneBex.Services
{
    /// <summary>
    /// Manager class that stores presentation model data to the database.
    /// </summary>
    public interface IDataManager
    {
        void AddTasks(IEnumerable<ProjectTask> activityList);
        void UpdateTasks(IEnumerable<ProjectTask> activityList);
        void DeleteTasks(string uniqueNodeId);
        Dictionary<TaskTypes, object> GetTasks(ProjectsItem projItem);
        void AddProjects(IEnumerable<ProjectTable> projectList);

        void AddTasks(EnterpriseDBModel model);
        Dictionary<TaskTypes, object> GetTasks(ProjectTable project);

        #region MySql
        /// <summary>
        /// Unlike AddTasksMySQL, this takes the target connection string from the caller.
        /// </summary>
        void AddProjectsToMySQL(IEnumerable<ProjectModel> projectList, string connectionString);
        void AddTasksMySQL(EnterpriseDBModel model);
        #endregion
        List<OlapTaskModel> GetTasks();
    }
}
