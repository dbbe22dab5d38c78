using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Infragistics.Controls.Schedules;
using RenneBex.Business.DBModels;
using ProjectTable = RenneBex.Business.DBModels.ProjectTable;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;

namespace RenneBex.Services
{
    /// <summary>
    /// Reads schedules from project files, XER exports and SQL or SQLite databases and converts
    /// them to ProjectsItem and task lists.
    /// </summary>
    public interface IProjectReaderService
    {
        /// <summary>
        /// Get or Sets the project id.
        /// </summary>
        string ProjectId { get; set; }

        /// <summary>
        /// Get or Sets the project name.
        /// </summary>
        string ProjectName { get; set; }

        /// <summary>
        ///  To Get The ProjectsItem from SqliteFile
        /// </summary>
        /// <param name="connectionString">Gets the connection string.</param>
        /// <returns></returns>
        List<ProjectsItem> GetSqlLiteTableData(string connectionString);

        /// <summary>
        /// Gets the MS projects data to project item.
        /// </summary>
        /// <returns></returns>
        ProjectsItem GetMPPProjectDataToProjectItem(string filepath);
        
        /// <summary>
        /// Gets the XER data to project item.
        /// </summary>
        /// <param name="filepath">Gets the file path.</param>
        /// <returns>Returns project item.</returns>
        ProjectsItem GetXerProjectDataToProjectItem(string filepath);

        /// <summary>
        /// Sql Project Hierarchy
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        List<ProjectsItem> GetPrimaveraSqlDBProjectHierarchy(SqlServer item);

        /// <summary>
        /// Gets the Task Details from the Server
        /// </summary>
        /// <param name="projectItem">Project Item</param>
        /// <returns></returns>
        Dictionary<TaskTypes, object> GetPrimaveraSqlDBActivityOptimized(ProjectsItem projectItem);


        /// <summary>
        /// Get Task Details From The MPP File By Passing Project Item 
        /// </summary>
        /// <param name="projItem">gets the projectitem</param>
        /// <param name="activityList">Returns the tasks from the MPP file.</param>
        void GetMPPActivityData(ProjectsItem projItem,
            List<ProjectTask> activityList,
            List<ExtendedProjectTask> extendedProjectTaskList);

        /// <summary>
        /// Gets the Task Details from the Sqlite File
        /// </summary>
        /// <param name="projectItem">Project Item</param>
        /// <returns></returns>
        Dictionary<TaskTypes, object> GetSqliteFileActivityDataOptimized(ProjectsItem projectItem);

        /// <summary>
        /// Get Last Modified Time From the Sql File
        /// </summary>
        /// <param name="projItem">Project Item</param>
        /// <returns></returns>
        DateTime? GetLastModifiedTimeSQL(ProjectsItem projItem);

        /// <summary>
        /// Gets the SQL File activity code.
        /// </summary>
        /// <param name="connectionString">Gets the connection string.</param>
        /// <returns>Returns List.</returns>
        List<UDFActivityCodeModel> GetSqlActivityCode(string connectionString);

        /// <summary>
        /// Gets the sqlite file activity code.
        /// </summary>
        /// <param name="connectionString">Gets the connection string.</param>
        /// <returns>Returns List.</returns>
        List<UDFActivityCodeModel> GetSqliteActivityCode(string connectionString);

        /// <summary>
        /// Gets the xer file activity code.
        /// </summary>
        /// <param name="connectionString">Gets the connection string.</param>
        /// <returns>Returns List.</returns>
        List<UDFActivityCodeModel> GetXerActivityCode(string connectionString);

        ///<summary>
        ///Method to check for Missing SQL.
        ///</summary>
        bool CheckForMissingSQL(string connectionString);

        /// <summary>
        /// Gets the SQL Server connection string for the given project item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        string GetConnectionStringSQL(ProjectsItem item);

        /// <summary>
        /// To check for valid connectionstring for the given projectitem
        /// </summary>
        /// <param name="item">project item</param>
        /// <returns>bool depending upon the connection that is made passing the project item</returns>
        bool CheckForValidConnectionStringSQL(ProjectsItem item);

        /// <summary>
        /// Get Xer File Activity Details
        /// </summary>
        /// <param name="projItem">Project Item</param>
        /// <param name="activityList">Returns Task Details</param>
        /// <param name="extendedProjectTaskList"></param>
        void GetXerFileActivityData(ProjectsItem projItem,
            List<ProjectTask> activityList,
            List<ExtendedProjectTask> extendedProjectTaskList);

        /// <summary>
        /// Get all the task from ProjectSQL for a particular project
        /// </summary>
        /// <param name="projectList">Project Table List</param>
        /// <returns>Returns enterprace DB Model having project and list task</returns>
        EnterpriseDBModel GetTasksFromProjectSQL(List<ProjectTable> projectList);

        /// <summary>
        /// Get Last Modified Time From the Sqlite File
        /// </summary>
        /// <param name="projItem">Project Item</param>
        /// <returns></returns>
        DateTime? GetLastModifiedTimeSQLite(ProjectsItem projItem);

        /// <summary>
        /// Gets the id of the newly added project.
        /// </summary>
        /// <param name="projItem">Gets the project item.</param>
        /// <returns>Returns project id.</returns>
        int GetNewlyAddedProjectId(ProjectsItem projItem);

#if UNUSED_MISSING_APISERVICE // implemented on ApiService, which exists nowhere; called by nothing
        /// <summary>
        /// Validates the file path and check for the database project.
        /// </summary>
        /// <param name="IsSQLite">Return bool if the selected file is sqlite else false.</param>
        /// <param name="path">Gets the file path.</param>
        /// <returns>Returns either success or failure messag.</returns>
        Task<string> GetProjects(bool IsSQLite, string path);
#endif

        /// <summary>
        /// Gets the last modified date for ptr folder project.
        /// </summary>
        /// <param name="projItem">Projects data service.</param>
        /// <returns>Returns last modified date.</returns>
        DateTime? GetRootProjectSqlModifiedDate(ProjectsItem projItem);

        /// <summary>
        /// Method to get the last modified date offline or online  projects.
        /// </summary>
        /// <param name="projItem">Gets the project item.</param>
        /// <returns>Returns Project name and .</returns>
        KeyValuePair<string, Dictionary<string, DateTime>> GetLastModifiedDateForProjects(ProjectsItem projItem);
    }
}
