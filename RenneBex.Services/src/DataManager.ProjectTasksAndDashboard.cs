/*
 * Turns an activity model's task rows, predecessor and successor links and resources into
 * scheduling objects, and reads task rows from the SQLite import database into dashboard models.
 * GetProjectTasks builds a ProjectTask and a matching ExtendedProjectTask for every task row
 * through GetProjectTaskFromTaskTable, which gives both the same values. It caches each task not
 * flagged "F" under "LeafTasksCache" and maps the link and resource rows into PredSuccessorModel
 * and ResourcesModel lists. It then passes these lists, with only the tasks flagged neither "F"
 * nor "P", to SetPredecessorSuccessorForSQLiteSQLEnterprise. GetTasks opens its own SQLite
 * connection from the Entity Framework context's connection string, selects every TaskTables row
 * and maps each one through GetOlapTaskFromTaskTable, logging any exception and returning whatever
 * it had collected.
 */
using Aspose.Tasks;
using Infragistics.Controls.Schedules;
using Newtonsoft.Json;
using RenneBex.Business;
using RenneBex.Business.DBModels;
using RenneBex.Business.DashboardModels;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using Prism.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Runtime.Caching;


namespace RenneBex.Services
{
    /// <summary>
    /// Provides APIs to manage various modules in Work Area
    /// </summary>
    public partial class DataManager : IDataManager
    {

        #region Projects

        /// <summary>
        /// Builds project tasks from the activity model
        /// </summary>
        /// <param name="projItem">Project Table data</param>
        /// <param name="model">Contains tasks, predecessors, successors and resources.</param>
        /// <returns>List of tasks</returns>
        public Dictionary<TaskTypes, object> GetProjectTasks(ProjectsItem projItem, ActivityModel model)
        {
            // The dictionary gets exactly two entries, keyed ProjectTask and ExtendedProjectTask.
            // Its values are typed object, so callers must cast them back to List<ProjectTask> and
            // List<ExtendedProjectTask>.
            Dictionary<TaskTypes, object> tasksResult = new Dictionary<TaskTypes, object>();

            // This list keeps every task, including "F" and "P" rows, and is what the caller
            // receives. Only the filtered subset built further down is used for link setup.
            var ProjectTasks = new List<ProjectTask>();
            var extendedProjectTasks = new List<ExtendedProjectTask>();
            var allPredecessors = new List<PredSuccessorModel>();
            var allSuccessors = new List<PredSuccessorModel>();
            
            var allResources = new List<ResourcesModel>();
            ExtendedProjectTask ExtendedProjectTask;
            ProjectTask ProjectTask;
            foreach (var task in model.Tasks)
            {
                // A fresh instance is needed on every pass. Reusing one object would make every
                // entry of extendedProjectTasks refer to the same task holding the last row's
                // values.
                ExtendedProjectTask = new ExtendedProjectTask();
                // The helper fills ExtendedProjectTask as a side effect and returns the
                // ProjectTask, so both objects of a pair come from the same row.
                ProjectTask = GetProjectTaskFromTaskTable(task, ExtendedProjectTask);
                ProjectTasks.Add(ProjectTask);
                // This runs only after the helper has populated the extended task, so the interval
                // setup sees the copied row values rather than defaults.
                GroupByDateHelper.SetIntervalsForDateColumn(ExtendedProjectTask);

                extendedProjectTasks.Add(ExtendedProjectTask);
                // The test is an ordinal, case-sensitive comparison. Rows flagged "P", and rows
                // whose flag is null, are cached too, unlike the filter below, which excludes both
                // "F" and "P". The cache key is the TaskId as a string.
                if (ProjectTask.ProjectFlagNode != "F")
                {
                    cacheMgr.SetCacheItem("LeafTasksCache", ProjectTask.TaskId.ToString(), ProjectTask);
                }

            }

            PredSuccessorModel predecessor;
            // Each predecessor row becomes a PredSuccessorModel with PredIds set and SuccIds left
            // unset. A Task_ID that is not numeric text makes Convert.ToInt32 throw, and nothing
            // here catches that exception.
            foreach (var pred in model.Predecessors)
            {
                predecessor = new PredSuccessorModel();
                predecessor.Lag = pred.Lags;
                predecessor.PredIds = pred.Predecessor;
                predecessor.PredType = pred.Relations;
                predecessor.TaskId = Convert.ToInt32(pred.Task_ID);
                allPredecessors.Add(predecessor);
            }
            PredSuccessorModel successor;
            // Successor rows use the same model type, filling SuccIds instead of PredIds. The
            // relation type still goes into PredType.
            foreach (var succ in model.Successors)
            {
                successor = new PredSuccessorModel();
                successor.Lag = succ.Lags;
                successor.SuccIds = succ.Successor;
                successor.PredType = succ.Relations;
                successor.TaskId = Convert.ToInt32(succ.Task_ID);
                allSuccessors.Add(successor);
            }
            ResourcesModel resource;

            // Each resource row maps to exactly one ResourcesModel, in the order the model
            // supplies them.
            foreach (var res in model.Resources)
            {

                resource = GetResourceFromResourceTable(res);
                allResources.Add(resource);
            }
            // This keeps only tasks whose flag is neither "F" nor "P". A row flagged "f" or null
            // passes, because the comparison is case-sensitive. Where/ToList builds a new list
            // holding the same ProjectTask references, so any changes the callee makes to these
            // tasks also show in ProjectTasks.
            var filteredProjectTasks = ProjectTasks.Where(t => t.ProjectFlagNode != "F"
              && t.ProjectFlagNode != "P").ToList();

            // The callee gets the filtered ProjectTask subset but the full extendedProjectTasks
            // list, together with the project's UniqueNodeId.
            SetPredecessorSuccessorForSQLiteSQLEnterprise(allPredecessors,
            allSuccessors, allResources, null, filteredProjectTasks, extendedProjectTasks, projItem.UniqueNodeId);
            // Dictionary.Add throws on a duplicate key. Each key is added once per call, so this
            // cannot collide.
            tasksResult.Add(TaskTypes.ProjectTask, ProjectTasks);
            tasksResult.Add(TaskTypes.ExtendedProjectTask, extendedProjectTasks);

            return tasksResult;
        }

        /// <summary>
        /// Converts Task table to ProjectTask
        /// </summary>
        /// <param name="taskItem">SQL task item</param>
        /// <param name="extendedTask">ExtendedProjectTask</param>
        /// <returns>Returns ProjectTask object</returns>
        private static ProjectTask GetProjectTaskFromTaskTable(TaskTable taskItem,ExtendedProjectTask extendedTask)
        {
            // Every assignment below chains the same value into both objects, so the pair stays
            // identical field for field. A field added to one side should be added to the other.
            var projectTask = new Infragistics.Controls.Schedules.ProjectTask();
            extendedTask.ProjectFileType = projectTask.ProjectFileType = taskItem.ProjectFileType;

            extendedTask.ParentWBS = projectTask.ParentWBS = taskItem.ParentWBS;
            extendedTask.ProjGUID = projectTask.ProjGUID = taskItem.ProjGUID;
            extendedTask.TaskId = projectTask.TaskId = taskItem.TaskId;
            extendedTask.TaskWbsId = projectTask.TaskWbsId = taskItem.TaskWbsId;
            extendedTask.ProjectID = projectTask.ProjectID = taskItem.ProjectID;
            extendedTask.TaskName = projectTask.TaskName = taskItem.TaskName;
            extendedTask.ProjectType = projectTask.ProjectType = taskItem.ProjectType;
            extendedTask.ActivityStatus = projectTask.ActivityStatus = taskItem.ActivityStatus;
            extendedTask.ActualStartModified = projectTask.ActualStartModified = taskItem.ActualStart;
            extendedTask.ActualFinishModified = projectTask.ActualFinishModified = taskItem.ActualFinish;
            extendedTask.WbsID = projectTask.WbsID = taskItem.WbsID;
            extendedTask.WBSCode = projectTask.WBSCode = taskItem.WBSCode;
            extendedTask.WBSName = projectTask.WBSName = taskItem.WBSName;
            string originalDuration = "0";
            originalDuration = taskItem.OriginalDuration;
            
            extendedTask.OriginalDuration = projectTask.OriginalDuration = string.IsNullOrEmpty(taskItem.OriginalDuration) ? 0 : Convert.ToDouble(originalDuration); 
            extendedTask.DurationType = projectTask.DurationType = taskItem.DurationType;
            extendedTask.PrimaryConstraint_Type = projectTask.PrimaryConstraint_Type = taskItem.PrimaryConstraint_Type;
            extendedTask.PrimaryConstraint_Date = projectTask.PrimaryConstraint_Date = taskItem.PrimaryConstraint_Date;
            string actualDuration = "0";
            actualDuration = taskItem.ActualDuration;

            // Actual duration is parsed as decimal, not double, following the same
            // empty-means-zero rule.
            extendedTask.ProjActualDuration = projectTask.ProjActualDuration = string.IsNullOrEmpty(taskItem.ActualDuration) ? 0 : Convert.ToDecimal(actualDuration);
            string freeFloat = "0";
            freeFloat = taskItem.FreeFloat;
            // Free float and total float are parsed the same way as OriginalDuration: null or
            // empty gives 0, and anything else is parsed under the current culture.
            extendedTask.FreeFloat = projectTask.FreeFloat = string.IsNullOrEmpty(taskItem.FreeFloat) ? 0 : Convert.ToDouble(freeFloat);
            string totalFloat = "0";
            totalFloat = taskItem.TotalFloat;
            
            extendedTask.TotalFloat = projectTask.TotalFloat = string.IsNullOrEmpty(taskItem.TotalFloat) ? 0 : Convert.ToDouble(totalFloat);
            extendedTask.FloatPath = projectTask.FloatPath = taskItem.FloatPath;
            extendedTask.AddedBy = projectTask.AddedBy = taskItem.AddedBy;
            extendedTask.DateAdded = projectTask.DateAdded = taskItem.DateAdded;
            extendedTask.EarlyStartDate = projectTask.EarlyStartDate = taskItem.EarlyStart;
            extendedTask.EarlyFinishDate = projectTask.EarlyFinishDate = taskItem.EarlyFinish;
            extendedTask.LateStartDate = projectTask.LateStartDate = taskItem.LateStart;
            extendedTask.LateFinishDate = projectTask.LateFinishDate = taskItem.LateFinish;
            
            extendedTask.ActivityCalendar = projectTask.ActivityCalendar = taskItem.ActivityCalendar;
            extendedTask.Critical = projectTask.Critical = taskItem.Critical;
            extendedTask.ActivityResources = projectTask.ActivityResources = taskItem.ActivityResources;
            string budgetLaborUnit = "0";
            budgetLaborUnit = taskItem.BudgetLaborUnit;

            // The eleven labor and nonlabor unit fields that follow (budget, actual, at
            // completion, remaining and baseline) all use the same rule: a null or empty string
            // becomes 0, and any other string is parsed as double.
            extendedTask.BudgetLaborUnit = projectTask.BudgetLaborUnit= string.IsNullOrEmpty(taskItem.BudgetLaborUnit) ? 0 : Convert.ToDouble(budgetLaborUnit);
           
            string budgetNonlaborUnit = "0";
            budgetNonlaborUnit = taskItem.BudgetNonlaborUnit;

            extendedTask.BudgetNonlaborUnit = projectTask.BudgetNonlaborUnit = string.IsNullOrEmpty(taskItem.BudgetNonlaborUnit) ? 0 : Convert.ToDouble(budgetNonlaborUnit);
            string actualLaborUnit = "0";
            actualLaborUnit = taskItem.ActualLaborUnit;

            extendedTask.ActualLaborUnit = projectTask.ActualLaborUnit = string.IsNullOrEmpty(taskItem.ActualLaborUnit) ? 0 : Convert.ToDouble(actualLaborUnit);
            string actualNonLabourUnit = "0";
            actualNonLabourUnit = taskItem.ActualNonLabourUnit;

            extendedTask.ActualNonLabourUnit = projectTask.ActualNonLabourUnit = string.IsNullOrEmpty(taskItem.ActualNonLabourUnit) ? 0 : Convert.ToDouble(actualNonLabourUnit);
            string atCompletionLaborUnit = "0";
            atCompletionLaborUnit = taskItem.AtCompletionLaborUnit;

            extendedTask.AtCompletionLaborUnit = projectTask.AtCompletionLaborUnit = string.IsNullOrEmpty(taskItem.AtCompletionLaborUnit) ? 0 : Convert.ToDouble(atCompletionLaborUnit);
            string atCompletionNonlaborUnit = "0";
            atCompletionNonlaborUnit = taskItem.AtCompletionNonlaborUnit;

            extendedTask.AtCompletionNonlaborUnit = projectTask.AtCompletionNonlaborUnit = string.IsNullOrEmpty(taskItem.AtCompletionNonlaborUnit) ? 0 : Convert.ToDouble(atCompletionNonlaborUnit);
            string remainingLaborUnit = "0";
            remainingLaborUnit = taskItem.RemainingLaborUnit;

            extendedTask.RemainingLaborUnit = projectTask.RemainingLaborUnit = string.IsNullOrEmpty(taskItem.RemainingLaborUnit) ? 0 : Convert.ToDouble(remainingLaborUnit);
            string remainingNonlaborUnit = "0";
            remainingNonlaborUnit = taskItem.RemainingNonlaborUnit;

            extendedTask.RemainingNonlaborUnit = projectTask.RemainingNonlaborUnit = string.IsNullOrEmpty(taskItem.RemainingNonlaborUnit) ? 0 : Convert.ToDouble(remainingNonlaborUnit);
            string baselingLaborUnit = "0";
            baselingLaborUnit = taskItem.BaselingLaborUnit;

            extendedTask.BaselingLaborUnit = projectTask.BaselingLaborUnit = string.IsNullOrEmpty(taskItem.BaselingLaborUnit) ? 0 : Convert.ToDouble(baselingLaborUnit);
            string baselingNonlaborUnit = "0";
            baselingNonlaborUnit = taskItem.BaselingNonlaborUnit;

            extendedTask.BaselingNonlaborUnit = projectTask.BaselingNonlaborUnit = string.IsNullOrEmpty(taskItem.BaselingNonlaborUnit) ? 0 : Convert.ToDouble(baselingNonlaborUnit);
           
            // Percent complete becomes a decimal, so "45" yields 45m. Convert.ToDecimal(0) here is
            // just a typed zero.
            extendedTask.PercentComplete = projectTask.PercentComplete = string.IsNullOrEmpty(taskItem.PercentComplete) ? Convert.ToDecimal(0) : Convert.ToDecimal(taskItem.PercentComplete);
            extendedTask.ResourceID = projectTask.ResourceID = taskItem.ResourceID;
            extendedTask.PrimaryResourceName = projectTask.PrimaryResourceName = taskItem.PrimaryResourceName;
            string planRemainingDuration = "0";
            planRemainingDuration = taskItem.RemainingDuration;

            // Remaining duration is read from taskItem.RemainingDuration and stored as decimal in
            // ProjRemainingDuration.
            extendedTask.ProjRemainingDuration = projectTask.ProjRemainingDuration = string.IsNullOrEmpty(taskItem.RemainingDuration) ? Convert.ToDecimal(0) : Convert.ToDecimal(planRemainingDuration);
            string completion = "0";
            completion = taskItem.Completion;

            extendedTask.Completion = projectTask.Completion = string.IsNullOrEmpty(taskItem.Completion) ? 0 : Convert.ToDouble(completion);

            extendedTask.ActivityPercentCompleteType = projectTask.ActivityPercentCompleteType = taskItem.ActivityPercentCompleteType;
            extendedTask.PredecessorList = projectTask.PredecessorList = taskItem.PredecessorList;
            extendedTask.SuccessorList = projectTask.SuccessorList = taskItem.SuccessorList;
            extendedTask.BaselineStartDate = projectTask.BaselineStartDate = taskItem.BaselineStartDate;
            extendedTask.BaselineFinishDate = projectTask.BaselineFinishDate = taskItem.BaselineFinishDate;
            string baselineDuration = "0";
            baselineDuration = taskItem.BaselineDuration;

            extendedTask.BaselineDuration = projectTask.BaselineDuration = string.IsNullOrEmpty(taskItem.BaselineDuration) ? 0 : Convert.ToDouble(baselineDuration);

            // GetProjectTasks tests this flag against "F" for caching and against "F" and "P" for
            // filtering.
            extendedTask.ProjectFlagNode =projectTask.ProjectFlagNode = taskItem.ProjectFlagNode;
          // Start and Finish come from the row's Start and Finish columns. ActivityStartDate and
          // ActivityFinishDate come from the separate ScheduledStart and ScheduledFinish columns,
          // so the two pairs can differ.
          extendedTask.Start =  projectTask.Start = taskItem.Start;
          extendedTask.Finish = projectTask.Finish = taskItem.Finish;

            extendedTask.ActivityFinishDate = projectTask.ActivityFinishDate = taskItem.ScheduledFinish;
            extendedTask.ActivityStartDate = projectTask.ActivityStartDate = taskItem.ScheduledStart;
            extendedTask.UniqueRefID = projectTask.UniqueRefID = taskItem.UniqueRefID;
            // Location is filled from ProjectShortName and Notes from FilePath, so these targets
            // carry values whose source names differ from their own.
            extendedTask.Location = projectTask.Location = taskItem.ProjectShortName;
            extendedTask.Notes = projectTask.Notes = taskItem.FilePath;

            extendedTask.ProjectName = projectTask.ProjectName = taskItem.ProjectName;
            // There are ten user-defined type and code pairs. The tenth uses the names UDF010_TYPE
            // and UDF010_CODE on the targets and Udf010Type and Udf010Code on the row.
            extendedTask.UDF01_TYPE = projectTask.UDF01_TYPE = taskItem.Udf01Type;
            extendedTask.UDF02_TYPE = projectTask.UDF02_TYPE = taskItem.Udf02Type;
            extendedTask.UDF03_TYPE = projectTask.UDF03_TYPE = taskItem.Udf03Type;
            extendedTask.UDF04_TYPE = projectTask.UDF04_TYPE = taskItem.Udf04Type;
            extendedTask.UDF05_TYPE = projectTask.UDF05_TYPE = taskItem.Udf05Type;
            extendedTask.UDF06_TYPE = projectTask.UDF06_TYPE = taskItem.Udf06Type;
            extendedTask.UDF07_TYPE = projectTask.UDF07_TYPE = taskItem.Udf07Type;
            extendedTask.UDF08_TYPE = projectTask.UDF08_TYPE = taskItem.Udf08Type;
            extendedTask.UDF09_TYPE = projectTask.UDF09_TYPE = taskItem.Udf09Type;
            extendedTask.UDF010_TYPE = projectTask.UDF010_TYPE = taskItem.Udf010Type;
            extendedTask.UDF01_CODE = projectTask.UDF01_CODE = taskItem.Udf01Code;
            extendedTask.UDF02_CODE = projectTask.UDF02_CODE = taskItem.Udf02Code;
            extendedTask.UDF03_CODE = projectTask.UDF03_CODE = taskItem.Udf03Code;
            extendedTask.UDF04_CODE = projectTask.UDF04_CODE = taskItem.Udf04Code;
            extendedTask.UDF05_CODE = projectTask.UDF05_CODE = taskItem.Udf05Code;
            extendedTask.UDF06_CODE = projectTask.UDF06_CODE = taskItem.Udf06Code;
            extendedTask.UDF07_CODE = projectTask.UDF07_CODE = taskItem.Udf07Code;
            extendedTask.UDF08_CODE = projectTask.UDF08_CODE = taskItem.Udf08Code;
            extendedTask.UDF09_CODE = projectTask.UDF09_CODE = taskItem.Udf09Code;
            extendedTask.UDF010_CODE = projectTask.UDF010_CODE = taskItem.Udf010Code;
            return projectTask;
        }
        /// <summary>
        /// Copies a resource row into a ResourcesModel. Default_Units and Max_Units become double,
        /// and OverTime_Factor and Standard_Rate become decimal. Each is 0 when its string is null
        /// or empty, and it throws on text that cannot be parsed.
        /// </summary>
        private static ResourcesModel GetResourceFromResourceTable(ResourceTable resource)
        {
            var resourcesModel =new ResourcesModel();
            resourcesModel.Role_Id = resource.Role_Id;
            resourcesModel.Calendar = resource.Calendar;
            resourcesModel.Calendar_Id = resource.Calendar_Id;
            resourcesModel.Cost_Unit_Of_Resource = resource.Cost_Unit_Of_Resource;
            resourcesModel.Currency = resource.Currency;
            string default_Units = "0";
            default_Units = resource.Default_Units;
            resourcesModel.Default_Units = string.IsNullOrEmpty(resource.Default_Units) ? 0 : Convert.ToDouble(default_Units);
            resourcesModel.Email_Address = resource.Email_Address;
            resourcesModel.Employee_Code = resource.Employee_Code;
            string max_Units = "0";
            max_Units = resource.Max_Units;
            resourcesModel.Max_Units = string.IsNullOrEmpty(resource.Max_Units) ? 0 : Convert.ToDouble(max_Units);
            resourcesModel.Office_Phone = resource.Office_Phone;
            string overTime_Factor = "0";
            overTime_Factor = resource.OverTime_Factor;

            resourcesModel.OverTime_Factor = string.IsNullOrEmpty(resource.OverTime_Factor) ? 0 : Convert.ToDecimal(overTime_Factor);
            resourcesModel.Parent_Resource_Id = resource.Parent_Resource_Id;
            resourcesModel.Primary_Role = resource.Primary_Role;
            resourcesModel.Resource_Code = resource.Resource_Code;
            // The target property is Resources_ID, fed from the row's Resource_ID.
            resourcesModel.Resources_ID = resource.Resource_ID;
            resourcesModel.Resource_Name = resource.Resource_Name;
            resourcesModel.Resource_Start = resource.Resource_Start;
            resourcesModel.Resource_Type = resource.Resource_Type;
            string standard_Rate = "0";
            standard_Rate = resource.Standard_Rate;

            resourcesModel.Standard_Rate = string.IsNullOrEmpty(resource.Standard_Rate) ? 0 : Convert.ToDecimal(standard_Rate);
            resourcesModel.Title = resource.Title;
            resourcesModel.Unit_Of_Measure = resource.Unit_Of_Measure;

            return resourcesModel;
        }
        #endregion

        #region Dashboard
        
        /// <summary>
        /// Get all tasks
        /// </summary>
        /// <returns>Returns list of tasks</returns>
        public List<RenneBex.Business.DashboardModels.OlapTaskModel> GetTasks()
        {
           
            // This list is returned in every case. It is empty when the database is missing, the
            // table has no rows, or a failure happens before any row is mapped.
            List<RenneBex.Business.DashboardModels.OlapTaskModel> taskModel = new List<RenneBex.Business.DashboardModels.OlapTaskModel>();

            try
            {
                // The context is disposed when this using block ends, after the inner connection
                // has already been disposed.
                using (var dbContext = new ImportDBContext())
                {
                    CheckDatabaseError(dbContext);
                    // Rows are read only when the database exists and the table holds at least
                    // one row.
                    if (dbContext.Database.Exists() && dbContext.Tasks != null && dbContext.Tasks.Count() > 0)
                    {
                        // The rows are read through a raw SELECT into a DataTable rather than
                        // through the Entity Framework set, and each row is mapped by column.
                        var selectQuery = "SELECT * FROM TaskTables";
                        // A separate SQLiteConnection is built from the context's connection
                        // string. The using block disposes it even if Select throws.
                        using (System.Data.SQLite.SQLiteConnection con = new System.Data.SQLite.SQLiteConnection(dbContext.Database.Connection.ConnectionString))
                        {
                            // The command is created without text. SQLiteHelper.Select supplies
                            // the query through this command on the connection opened next.
                            System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand();
                            cmd.Connection = con;
                            con.Open();
                            System.Data.SQLite.SQLiteHelper sqlLiteHelper = new System.Data.SQLite.SQLiteHelper(cmd);
                            DataTable table = sqlLiteHelper.Select(selectQuery);
                            RenneBex.Business.DashboardModels.OlapTaskModel ot;
                            // One OlapTaskModel is added per DataRow. The SELECT has no ORDER BY,
                            // so the order of the results is whatever SQLite returns.
                            foreach (DataRow row in table.Rows)
                            {
                                ot = GetOlapTaskFromTaskTable(row);
                                taskModel.Add(ot);
                            }
                            // This explicit Close is reached only on success. Disposal at the end
                            // of the using block also closes the connection.
                            con.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged at high priority and then swallowed. To the caller, a
                // failure looks like an empty or partially filled list.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            return taskModel;
        }

        #endregion
    }
}
