/*
 * Loads and deletes the schedule data stored for one project in a local SQLite database reached
 * through ImportDBContext. Both public methods first call CheckDatabaseError, which probes the
 * Tasks table and re-runs database initialization if the probe throws. DeleteTasks loads the
 * project's task, predecessor, successor, resource and UDF rows through the context, removes them
 * and then saves. GetTasks reads the same five tables with parameterized SQL, maps rows to task,
 * link, resource and activity-code models, and caches tasks whose ProjectFlagNode is not "F". It
 * then hands those models to the MPP/XER or the SQLite/SQL linking routine and returns the tasks
 * and their extensions keyed by TaskTypes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Infragistics.Controls.Schedules;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using Prism.Logging;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region Public Methods

        /// <summary>
        /// Removes every stored row tied to uniqueNodeId, the value matched against ProjGUID in
        /// TaskTables and ProjectID in the four child tables.
        /// </summary>
        public void DeleteTasks(string uniqueNodeId)
        {
            // The context is disposed when the method ends, so the entities loaded and removed
            // below belong only to this call.
            using (var centralDB = new ImportDBContext())
            {
                // The probe runs before Exists, so a table that fails to query triggers
                // re-initialization before any rows are read.
                CheckDatabaseError(centralDB);

                // When the database file does not exist, the method returns without doing anything
                // and without logging.
                if (centralDB.Database.Exists())
                {
                    // A second SQLiteConnection is opened from the context's own connection string
                    // to host the transaction tran.
                    using (var con = new SQLiteConnection(centralDB.Database.Connection.ConnectionString))
                    {
                        con.Open();
                        using (var tran = con.BeginTransaction())
                        {
                            List<TaskTable> allTasks = null;
                            List<PredecessorTable> allPredecessors = null;
                            List<SuccessorTable> allSuccessors = null;
                            List<ResourceTable> allResources = null;
                            List<UDFTable> allCustoms = null;

                            try
                            {
                                // Each ToList runs its query at once, so all five result sets are
                                // fully loaded before any removal starts.
                                allTasks = centralDB.Tasks.Where(x => x.ProjGUID == uniqueNodeId).ToList();
                                allPredecessors = centralDB.TaskPredecessors.Where(t => t.ProjectID == uniqueNodeId).ToList();
                                allSuccessors = centralDB.TaskSuccessors.Where(t => t.ProjectID == uniqueNodeId).ToList();
                                allResources = centralDB.TaskResources.Where(t => t.ProjectID == uniqueNodeId).ToList();
                                allCustoms = centralDB.TaskUdfs.Where(t => t.ProjectID == uniqueNodeId).ToList();
                            }
                            catch (Exception ex)
                            {
                                // Each of the three stages logs under its own prefix ("Retrive",
                                // "Remove", "SaveTransaction") so the failing stage can be told
                                // apart in the debug log.
                                tran.Rollback();
                                _logger.Log("Retrive: " + ex.ToString() + Environment.NewLine + "StackTrace =" + ex.StackTrace, Category.Debug, Priority.High);
                            }

                            try
                            {
                                // RemoveRange only marks the loaded entities as deleted in the
                                // context; nothing is written to the database until SaveChanges.
                                // The child tables are listed before Tasks.
                                centralDB.TaskPredecessors.RemoveRange(allPredecessors);
                                centralDB.TaskSuccessors.RemoveRange(allSuccessors);
                                centralDB.TaskResources.RemoveRange(allResources);
                                centralDB.TaskUdfs.RemoveRange(allCustoms);
                                centralDB.Tasks.RemoveRange(allTasks);
                            }
                            catch (Exception ex)
                            {
                                tran.Rollback();
                                _logger.Log("Remove: " + ex.ToString() + Environment.NewLine + "StackTrace =" + ex.StackTrace, Category.Debug, Priority.High);
                            }

                            try
                            {
                                // The transaction on con is committed before the context save is
                                // started. The save completes before the method returns.
                                tran.Commit();
                                centralDB.SaveChanges();
                            }
                            catch (Exception ex)
                            {
                                tran.Rollback();
                                _logger.Log("SaveTransaction: " + ex.ToString() + Environment.NewLine + "StackTrace =" + ex.StackTrace, Category.Debug, Priority.High);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Forces a real query against the Tasks table so that a schema or file problem surfaces as
        /// an exception here rather than later in the caller.
        /// </summary>
        private void CheckDatabaseError(ImportDBContext centralDB)
        {
            try
            {
                // Count executes a SQL COUNT, which is what makes the probe touch the database.
                if (centralDB.Tasks != null)
                {
                    var tasks = centralDB.Tasks.Count();
                }
            }
            catch (Exception ex)
            {
                // Initialize(true) makes Entity Framework run the database initializer again even
                // if it already ran in this application domain; the exception is logged only after
                // that, and nothing is rethrown.
                centralDB.Database.Initialize(true);
                _logger.Log(ex.ToString(), Category.Debug, Priority.High);
            }
        }

        /// <summary>
        /// Gets the tasks having structure node and leaf task.
        /// </summary>
        /// <returns></returns>
        public Dictionary<TaskTypes, object> GetTasks(ProjectsItem projectItem)
        {
            // Filled only at the end of the try block; on any exception it is replaced by an empty
            // dictionary, so callers may receive neither key.
            Dictionary<TaskTypes, object> dicTasks = new Dictionary<TaskTypes, object>();

            // leafTasks and leafTasksExtensions are appended in the same loop step, so index i of
            // one always pairs with index i of the other.
            List<ProjectTask> leafTasks = new List<ProjectTask>();
            List<ExtendedProjectTask> leafTasksExtensions = new List<ExtendedProjectTask>();

            // These stay null unless the database holds task rows; the switch below creates only
            // the pair that fits the project type.
            List<PredecessorSuccessorModel> lstPredForMpp = null;
            List<PredecessorSuccessorModel> lstSuccForMpp = null;
            List<PredSuccessorModel> lstPred = null;
            List<PredSuccessorModel> lstSucc = null;
            List<ResourcesModel> lstResources = null;
            List<UDFActivityCodeModel> lstUDFActivityCodes = null;

            try
            {
                string allProjectsQuery, allPredecessorsQuery, allSuccessorsQuery, allResourcesQuery, allUDFsQuery;
                SQLiteCommand cmd;
                SQLiteHelper sqlHelper;

                DataTable tasksTable, predecessorTable, successorTable, resourceTable, udfTable;

                using (var centralDB = new ImportDBContext())
                {
                    CheckDatabaseError(centralDB);
                    // Tasks load only when the table holds at least one row in total across all
                    // projects. With no rows the lists stay empty, and the result still
                    // carries both keys with empty task lists.
                    if (centralDB.Database.Exists() && centralDB.Tasks != null && centralDB.Tasks.Count() > 0)
                    {
                        // Resources use one model for every project type, so this list is created
                        // before the type switch.
                        lstResources = new List<ResourcesModel>();
                        // MPP and XER share PredecessorSuccessorModel links; any other type, P6
                        // included, uses PredSuccessorModel.
                        switch (projectItem.ProjectType)
                        {
                            case ProjectTypes.MPP:
                            case ProjectTypes.XER:
                                lstPredForMpp = new List<PredecessorSuccessorModel>();
                                lstSuccForMpp = new List<PredecessorSuccessorModel>();
                                lstUDFActivityCodes = new List<UDFActivityCodeModel>();
                                break;
                            default:
                                lstPred = new List<PredSuccessorModel>();
                                lstSucc = new List<PredSuccessorModel>();
                                lstUDFActivityCodes = new List<UDFActivityCodeModel>();
                                break;
                        }

                        // Every query filters on the same @projectId parameter, so the five tables
                        // are read for one project only.
                        allProjectsQuery = "SELECT * FROM TaskTables WHERE ProjGUID = @projectId";
                        allPredecessorsQuery = "SELECT * FROM PredecessorTables WHERE ProjectID = @projectId";
                        allSuccessorsQuery = "SELECT * FROM SuccessorTables WHERE ProjectID = @projectId";
                        allResourcesQuery = "SELECT * FROM ResourceTables WHERE ProjectID = @projectId";
                        allUDFsQuery = "SELECT * FROM UDFTables WHERE ProjectID = @projectId";
                        using (var con = new SQLiteConnection(centralDB.Database.Connection.ConnectionString))
                        {
                            cmd = new SQLiteCommand();
                            cmd.Connection = con;
                            // A null UniqueNodeId is sent as an empty string rather than as a NULL
                            // parameter, which would match no row under "=".
                            cmd.Parameters.AddWithValue("@projectId", projectItem.UniqueNodeId ?? string.Empty);
                            con.Open();
                            // The single command, with its one parameter, is shared by all five
                            // Select calls that follow.
                            sqlHelper = new SQLiteHelper(cmd);
                            tasksTable = sqlHelper.Select(allProjectsQuery);
                            predecessorTable = sqlHelper.Select(allPredecessorsQuery);
                            successorTable = sqlHelper.Select(allSuccessorsQuery);
                            resourceTable = sqlHelper.Select(allResourcesQuery);
                            udfTable = sqlHelper.Select(allUDFsQuery);

                            foreach (DataRow row in tasksTable.Rows)
                            {
                                ExtendedProjectTask extendedLeafTask = new ExtendedProjectTask();
                                // The same ExtendedProjectTask instance is passed in and then
                                // stored in the parallel list, keeping the pair together.
                                ProjectTask leafTask = GetProjectTaskFromTaskTable(row, extendedLeafTask);

                                leafTasks.Add(leafTask);
                                leafTasksExtensions.Add(extendedLeafTask);

                                //if not a parent
                                if (leafTask.ProjectFlagNode != "F")
                                {
                                    // Keyed by the task id as text, so two tasks with the same id
                                    // reach SetCacheItem under the same key; tasks flagged "P" are
                                    // still cached here.
                                    cacheMgr.SetCacheItem("LeafTasksCache", leafTask.TaskId.ToString(), leafTask);
                                }

                                // Set after caching because only leafTask, not the extension, goes
                                // into the cache.
                                extendedLeafTask.ProjectFileType = projectItem.ProjectType.ToString();
                            }

                            switch (projectItem.ProjectType)
                            {
                                case ProjectTypes.MPP:
                                case ProjectTypes.XER:
                                    foreach (DataRow row in predecessorTable.Rows)
                                    {
                                        // The second argument is true for predecessor rows and
                                        // false for successor rows; the same mapper handles both
                                        // tables.
                                        PredecessorSuccessorModel predForMpp = MapPredSuccessorForMPP(row, true);
                                        // Only XER rows take Project_ID from the project item; MPP
                                        // rows keep whatever the mapper set.
                                        if (projectItem.ProjectType == ProjectTypes.XER)
                                            predForMpp.Project_ID = projectItem.Project_ID;
                                        lstPredForMpp.Add(predForMpp);
                                    }

                                    foreach (DataRow row in successorTable.Rows)
                                    {
                                        PredecessorSuccessorModel succForMpp = MapPredSuccessorForMPP(row, false);
                                        if (projectItem.ProjectType == ProjectTypes.XER)
                                            succForMpp.Project_ID = projectItem.Project_ID;
                                        lstSuccForMpp.Add(succForMpp);
                                    }

                                    foreach (DataRow row in udfTable.Rows)
                                    {
                                        UDFActivityCodeModel udf = new UDFActivityCodeModel();
                                        udf.ActivityCode = row["actv_code_name"] == DBNull.Value ? string.Empty : row["actv_code_name"].ToString();
                                        udf.ActivityScopeType = row["actv_code_type_scope"] == DBNull.Value ? string.Empty : row["actv_code_type_scope"].ToString();
                                        udf.ActivityType = row["actv_code_type"] == DBNull.Value ? string.Empty : row["actv_code_type"].ToString();
                                        // A NULL task_id becomes 0, but a non-numeric or
                                        // out-of-range value makes Convert.ToInt32 throw, which
                                        // reaches the outer catch and empties the whole result.
                                        udf.TaskId = row["task_id"] == DBNull.Value ? 0 : System.Convert.ToInt32(row["task_id"]);
                                        lstUDFActivityCodes.Add(udf);
                                    }
                                    break;
                                // Only the two P6 types read link rows here; a type outside MPP,
                                // XER and the P6 types gets empty link and UDF lists from the
                                // default branch above.
                                case ProjectTypes.P6_SQLite:
                                case ProjectTypes.P6_MSSQL:
                                    foreach (DataRow row in predecessorTable.Rows)
                                    {
                                        PredSuccessorModel predForSQLite = new PredSuccessorModel();
                                        // Lags, Predecessor and Relations are copied as raw
                                        // strings; a NULL column becomes an empty string rather
                                        // than null.
                                        predForSQLite.Lag = row["Lags"] == DBNull.Value ? string.Empty : row["Lags"].ToString();
                                        predForSQLite.PredIds = row["Predecessor"] == DBNull.Value ? string.Empty : row["Predecessor"].ToString();
                                        predForSQLite.PredType = row["Relations"] == DBNull.Value ? string.Empty : row["Relations"].ToString();
                                        predForSQLite.TaskId = row["Tasks_ID"] == DBNull.Value ? 0 : System.Convert.ToInt32(row["Tasks_ID"]);
                                        lstPred.Add(predForSQLite);
                                    }

                                    foreach (DataRow row in successorTable.Rows)
                                    {
                                        PredSuccessorModel succForSQLite = new PredSuccessorModel();
                                        succForSQLite.Lag = row["Lags"] == DBNull.Value ? string.Empty : row["Lags"].ToString();
                                        // Successor rows fill SuccIds, while predecessor rows fill
                                        // PredIds; both store the relation text in PredType.
                                        succForSQLite.SuccIds = row["Successor"] == DBNull.Value ? string.Empty : row["Successor"].ToString();
                                        succForSQLite.PredType = row["Relations"] == DBNull.Value ? string.Empty : row["Relations"].ToString();
                                        succForSQLite.TaskId = row["Tasks_ID"] == DBNull.Value ? 0 : System.Convert.ToInt32(row["Tasks_ID"]);
                                        lstSucc.Add(succForSQLite);
                                    }

                                    foreach (DataRow row in udfTable.Rows)
                                    {
                                        UDFActivityCodeModel udf = new UDFActivityCodeModel();
                                        udf.ActivityCode = row["actv_code_name"] == DBNull.Value ? string.Empty : row["actv_code_name"].ToString();
                                        udf.ActivityScopeType = row["actv_code_type_scope"] == DBNull.Value ? string.Empty : row["actv_code_type_scope"].ToString();
                                        udf.ActivityType = row["actv_code_type"] == DBNull.Value ? string.Empty : row["actv_code_type"].ToString();
                                        udf.TaskId = row["task_id"] == DBNull.Value ? 0 : System.Convert.ToInt32(row["task_id"]);
                                        lstUDFActivityCodes.Add(udf);
                                    }
                                    break;
                            }

                            // Resources are mapped the same way for every project type.
                            foreach (DataRow row in resourceTable.Rows)
                            {
                                ResourcesModel resource = GetResourceFromResourceTable(row);
                                lstResources.Add(resource);
                            }

                            // Closed explicitly before the using block disposes the connection.
                            con.Close();
                        }
                    }
                }

                // Only tasks whose flag is neither "F" nor "P" are linked. For flags F, P and L,
                // only the L task is passed on, while all three remain in leafTasks.
                List<ProjectTask> tasks = leafTasks.Where(t => t.ProjectFlagNode != "F" && t.ProjectFlagNode != "P").ToList();
                switch (projectItem.ProjectType)
                {
                    case ProjectTypes.MPP:
                    case ProjectTypes.XER:
                        // The MPP/XER routine receives the filtered tasks together with the full,
                        // unfiltered extension list.
                        SetPredecessorSuccessorForMPP(lstPredForMpp, lstSuccForMpp, lstResources, lstUDFActivityCodes, tasks, leafTasksExtensions);
                        break;
                    default:
                        // Every other project type goes through the SQLite/SQL routine, which also
                        // receives the project's unique node id.
                        SetPredecessorSuccessorForSQLiteSQL(lstPred, lstSucc, lstResources, lstUDFActivityCodes, tasks, leafTasksExtensions, projectItem.UniqueNodeId);
                        break;
                }

                // Both keys are added to a fresh dictionary, so Add cannot meet a duplicate key
                // here.
                dicTasks.Add(TaskTypes.ProjectTask, leafTasks);
                dicTasks.Add(TaskTypes.ExtendedProjectTask, leafTasksExtensions);
            }
            catch (Exception ex)
            {
                // Logs the failure and discards any partial results, so the caller sees an empty
                // dictionary instead of an exception.
                _logger.Log(ex.ToString(), Category.Debug, Priority.High);
                dicTasks = new Dictionary<TaskTypes, object>();
            }

            return dicTasks;
        }

        #endregion Public Methods
    }
}
