/*
 * Reads a project's tasks from the local SQLite store and writes project, task and server-login
 * rows to a MySQL server. GetTasks loads task, predecessor, successor and resource rows for one
 * NodeId. It turns each task row into a ProjectTask and an ExtendedProjectTask and puts tasks not
 * flagged "F" into the shared "LeafTasksCache". Only then does it call
 * SetPredecessorSuccessorForSQLiteSQLEnterprise, which finds predecessor tasks in that cache. The
 * MySQL methods open one connection per call and run their statements one after another through
 * awaited Task.Run calls. Exceptions in these methods are logged through _logger and not rethrown,
 * and the async void ones cannot be awaited by callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using RenneBex.Business.Projects;
using Prism.Logging;
using Infragistics.Controls.Schedules;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using System.Data.Entity;
using System.Runtime.Caching;
using RenneBex.Infrastructure;
using System.Net.Http;
using Newtonsoft.Json;
using System.Xml.Serialization;
using RenneBex.Business.DBModels;
using ProjectTable = RenneBex.Business.DBModels.ProjectTable;
using System.Windows.Controls;
using System.Web.UI;
using Button = System.Windows.Controls.Button;
using System.Data.SQLite;
using MySql.Data.MySqlClient;
using RenneBex.Business.WebApiModels;
using System.Timers;
using System.IO.MemoryMappedFiles;


namespace RenneBex.Services
{
    /// <summary>
    /// Class DataManager.
    /// </summary>
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// Loads one project's tasks from the local store and returns them under
        /// TaskTypes.ProjectTask (all ProjectTask rows) and TaskTypes.ExtendedProjectTask (matching
        /// ExtendedProjectTask rows). Any exception is logged and an empty dictionary is returned,
        /// so callers must handle a missing key.
        /// </summary>
        public Dictionary<TaskTypes, object> GetTasks(ProjectTable projectItem)
        {
            // Starts empty. It only gets its two keys after loading and linking have both
            // succeeded.
            Dictionary<TaskTypes, object> retVal = new Dictionary<TaskTypes, object>();
            // Holds every task row of the project, including those flagged "F" and "P". The flags
            // only filter the linking step and the cache, not what is returned.
            List<ProjectTask> leafCollection = new List<ProjectTask>();
            List<ExtendedProjectTask> extendedTaskList = new List<ExtendedProjectTask>();
            // These four stay null unless the store holds at least one task. They are only read
            // inside the per-task loop of the linking method, so with no task loaded they are
            // never touched.
            List<PredSuccessorModel> predecessorList = null;
            List<PredSuccessorModel> successorList = null;
            List<ResourcesModel> resourceList = null;
            List<UDFActivityCodeModel> udfList = null;
            try
            {
                {
                    using (EnterpriseDBContext dbContex = new EnterpriseDBContext())
                    {
                        this.CheckDatabaseError(dbContex);
                        // When the database does not exist, nothing is loaded and the method still
                        // returns both keys holding empty lists.
                        if (dbContex.Database.Exists())
                        {
                            // A store with no task skips all loading. The method then returns
                            // both keys holding empty lists, and the four lists below stay null.
                            if (dbContex.Tasks != null && dbContex.Tasks.Count() > 0)
                            {
                                // Created empty here even when none of the store's tasks belong to
                                // this project. In that case the linking step runs over an empty
                                // task list.
                                resourceList = new List<ResourcesModel>();
                                predecessorList = new List<PredSuccessorModel>();
                                successorList = new List<PredSuccessorModel>();
                                udfList = new List<UDFActivityCodeModel>();

                                // Task rows are matched on ProjGUID and the other three tables on
                                // ProjectID. All four compare against the same @NodeId value.
                                string taskQuery = "SELECT * FROM TaskTables WHERE ProjGUID = @NodeId";
                                string pred = "SELECT * FROM PredecessorTables WHERE ProjectID = @NodeId";
                                string succ = "SELECT * FROM SuccessorTables WHERE ProjectID = @NodeId";
                                string resourceQuery = "SELECT * FROM ResourceTables WHERE ProjectID = @NodeId";

                                // Reads through a plain SQLite connection opened on the connection
                                // string of the Entity Framework context, instead of through the
                                // context's sets.
                                using (SQLiteConnection conn = new SQLiteConnection(dbContex.Database.Connection.ConnectionString))
                                {
                                    SQLiteCommand command = new SQLiteCommand();
                                    command.Connection = conn;
                                    // A null NodeId is bound as an empty string, so the queries
                                    // run and only match rows whose key is empty.
                                    command.Parameters.AddWithValue("@NodeId", projectItem.NodeId ?? string.Empty);
                                    conn.Open();
                                    // The helper is built on the command that carries @NodeId,
                                    // which is the only parameter the four queries use.
                                    SQLiteHelper sqLiteHelper = new SQLiteHelper(command);
                                    DataTable taskDatatable = sqLiteHelper.Select(taskQuery);
                                    DataTable predDatatable = sqLiteHelper.Select(pred);
                                    DataTable succDatatable = sqLiteHelper.Select(succ);
                                    DataTable resDatatable = sqLiteHelper.Select(resourceQuery);

                                    // Each row yields a ProjectTask and its ExtendedProjectTask,
                                    // both filled by GetProjectTaskFromTaskTable. The two lists
                                    // therefore grow in step, one entry per row.
                                    foreach (DataRow currentRow in taskDatatable.Rows)
                                    {
                                        ExtendedProjectTask ext = new ExtendedProjectTask();
                                        var task = GetProjectTaskFromTaskTable(currentRow, ext);
                                        leafCollection.Add(task);
                                        GroupByDateHelper.SetIntervalsForDateColumn(ext);
                                        extendedTaskList.Add(ext);

                                        // The cache key is the TaskId as text, so the later lookup
                                        // by the predecessor id text "42" finds task 42. Tasks
                                        // flagged "F" are left out of the cache and so can never
                                        // be found as predecessors. Tasks flagged "P" are cached.
                                        if (task.ProjectFlagNode != "F")
                                        {
                                            cacheMgr.SetCacheItem("LeafTasksCache", task.TaskId.ToString(), task);
                                        }
                                    }

                                    // Each DBNull column becomes an empty string, or 0 for
                                    // Tasks_ID. A row with a null Tasks_ID therefore attaches to a
                                    // task whose TaskId is 0, if one exists.
                                    foreach (DataRow preitem in predDatatable.Rows)
                                    {
                                        PredSuccessorModel predModel = new PredSuccessorModel();
                                        predModel.Lag = preitem["Lags"] == DBNull.Value ? string.Empty : preitem["Lags"].ToString();
                                        // Predecessor holds a comma-separated list of task ids.
                                        // The linking step splits it.
                                        predModel.PredIds = (preitem["Predecessor"] == DBNull.Value) ? string.Empty : preitem["Predecessor"].ToString();
                                        predModel.PredType = (preitem["Relations"] == DBNull.Value) ? string.Empty : preitem["Relations"].ToString();
                                        predModel.TaskId = (preitem["Tasks_ID"] == DBNull.Value) ? 0 : Convert.ToInt32(preitem["Tasks_ID"]);
                                        predecessorList.Add(predModel);
                                    }

                                    // Successor rows are read the same way, but with the ids in
                                    // SuccIds. Later they are only attached as data and never
                                    // turned into links.
                                    foreach (DataRow succItem in succDatatable.Rows)
                                    {
                                        PredSuccessorModel succModel = new PredSuccessorModel();
                                        succModel.Lag = succItem["Lags"] == DBNull.Value ? string.Empty : succItem["Lags"].ToString();
                                        succModel.SuccIds = (succItem["Successor"] == DBNull.Value) ? string.Empty : succItem["Successor"].ToString();
                                        succModel.PredType = (succItem["Relations"] == DBNull.Value) ? string.Empty : succItem["Relations"].ToString();
                                        succModel.TaskId = (succItem["Tasks_ID"] == DBNull.Value) ? 0 : Convert.ToInt32(succItem["Tasks_ID"]);
                                        successorList.Add(succModel);
                                    }

                                    foreach (DataRow resItem in resDatatable.Rows)
                                    {
                                        var model = GetResourceFromResourceTable(resItem);
                                        resourceList.Add(model);
                                    }

                                    conn.Close();
                                }
                            }
                        }
                    }
                }


                // Only tasks flagged neither "F" nor "P" get predecessors, resources and a
                // DataItem. With flags "F", "P" and "X", only the "X" task is linked, yet all
                // three are returned.
                List<ProjectTask> filteredLeafCollection = leafCollection.Where(t => t.ProjectFlagNode != "F" && t.ProjectFlagNode != "P").ToList();
                // Must run after the row loop, because predecessor lookups read the LeafTasksCache
                // entries written there.
                this.SetPredecessorSuccessorForSQLiteSQLEnterprise(predecessorList, successorList, resourceList, udfList, filteredLeafCollection, extendedTaskList, projectItem.NodeId);

                retVal.Add(TaskTypes.ProjectTask, leafCollection);
                retVal.Add(TaskTypes.ExtendedProjectTask, extendedTaskList);

            }

            catch (Exception exception)
            {
                // Anything loaded before the failure is discarded, so the caller sees no keys at
                // all rather than a partial result.
                this._logger.Log(exception.ToString(), Category.Exception, Priority.High);
                retVal = new Dictionary<TaskTypes, object>();
            }
            return retVal;
        }

        /// <summary>
        /// Method to set predecessor, successor, resource and udf for each leaf activity
        /// </summary>
        /// <param name="predecessorList"></param>
        /// <param name="successorList"></param>
        /// <param name="resourceList"></param>
        /// <param name="udfList"></param>
        /// <param name="leafCollection"></param>
        public void SetPredecessorSuccessorForSQLiteSQLEnterprise(List<PredSuccessorModel> predecessorList,
                                                                        List<PredSuccessorModel> successorList,
                                                                        List<ResourcesModel> resourceList,
                                                                        List<UDFActivityCodeModel> udfList,
                                                                        List<ProjectTask> leafCollection,
                                                                        List<ExtendedProjectTask> extendedTaskList,
                                                                        string uniqueNodeId)
        {
            // Builds a new dictionary for each activity. Its Successor, Predecessor and Resource
            // keys are present only when matching rows exist. When several predecessor or
            // successor rows share a TaskId, only the first one is used.
            foreach (var activity in leafCollection)
            {
                Dictionary<PredSucTypes, object> predSucTypes = new Dictionary<PredSucTypes, object>();

                var successorRow = successorList.Where(x => x.TaskId == activity.TaskId).FirstOrDefault();
                if (successorRow != null)
                {
                    predSucTypes.Add(PredSucTypes.Successor, successorRow);
                }

                var pred = predecessorList.Where(x => x.TaskId == activity.TaskId).FirstOrDefault();

                if (pred != null)
                {
                    predSucTypes.Add(PredSucTypes.Predecessor, pred);
                    // For the text "12, 15" the split gives "12" and " 15", which are trimmed to
                    // "12" and "15" below. An empty PredIds yields a single empty id, which is
                    // looked up like any other.
                    string[] predTasks = pred.PredIds.Split(',');

                    foreach (var predId in predTasks)
                    {
                        string pred_Id = predId.Trim();
                        //- Get  From Leaf Coll.                        
                        var cachedVal = cacheMgr.GetCachedItem("LeafTasksCache", pred_Id);

                        // An id that is absent from the cache is skipped without notice. This
                        // covers tasks flagged "F" and tasks that were never loaded.
                        if (cachedVal != null)
                        {
                            var predTask = cachedVal.Value as ProjectTask;
                            // The cache is keyed only by TaskId and is shared across loads. This
                            // ProjGUID check keeps a link from reaching a task of another project
                            // that has the same TaskId.
                            if (predTask != null && predTask.ProjGUID == uniqueNodeId)
                            {
                                //Check for duplicates
                                var existingTask = activity.Predecessors.Where(t => t.From == predTask).FirstOrDefault();
                                if (existingTask == null)
                                {

                                    // Every link is added as FinishToStart. The PredType read from
                                    // the Relations column is not consulted here.
                                    activity.Predecessors.Add(predTask, ProjectTaskLinkType.FinishToStart);
                                }

                            }
                        }
                    }
                }


                //Getting resources for this particular task;
                var reslist = resourceList.Where(t => t.Task_ID == activity.TaskId).ToList();
                // ToList never returns null, so only the Count test decides whether the Resource
                // key is added.
                if (reslist != null && reslist.Count > 0)
                {
                    predSucTypes.Add(PredSucTypes.Resource, reslist);
                }

                // The same dictionary instance goes to both the ProjectTask and its
                // ExtendedProjectTask, so a change made through one is visible through the other.
                activity.DataItem = predSucTypes;


                // Matches by TaskId and takes the first hit. If no extended task matches, only the
                // ProjectTask receives the data.
                var extendedTask = extendedTaskList.Where(t => t.TaskId == activity.TaskId).FirstOrDefault();
                if (extendedTask != null)
                {
                    extendedTask.DataItem = predSucTypes;
                }
            }
        }

        #region Mysql Methods

        /// <summary>
        /// Returns true only when Open succeeds. The connection is then disposed at once, and any
        /// failure is logged and reported as false.
        /// </summary>
        public bool CheckEnterpriseMySqlConnection(string connectionString)
        {
            bool retVal = false;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    retVal = true;

                }
            }
            catch (Exception exception)
            {
                _logger.Log(exception.ToString(), Category.Exception, Priority.High);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Looks up the Projects rows whose NodeId is in a comma-separated list and passes their
        /// IDs on for deletion. Only the ID column is read.
        /// </summary>
        public void GetProjectsByNodeIdAndDelete(string nodeIds, string connectionString)
        {
            try
            {
                List<ProjectModel> projectList = new List<ProjectModel>();
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    string[] ids = (nodeIds ?? string.Empty).Split(',');
                    // Each id gets its own parameter. For "'a1', b2" the query is
                    // IN(@NodeId0,@NodeId1), bound to a1 and b2 once the spaces and quotes are
                    // trimmed. A null list gives a single empty id.
                    string[] paramNames = ids.Select((id, i) => "@NodeId" + i).ToArray();
                    string query = string.Format("SELECT * FROM Projects WHERE NodeId in({0})", string.Join(",", paramNames));
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        cmd.Parameters.AddWithValue(paramNames[i], ids[i].Trim().Trim('\'', '"'));
                    }

                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ProjectModel row = new ProjectModel();
                            row.ID = Convert.ToInt32(reader["ID"]);
                            projectList.Add(row);
                        }
                    }

                    conn.Close();
                }

                if (projectList.Count > 0)
                {
                    // DeleteProjectsAndRelation is async void, so this method returns before the
                    // deletes finish. Errors from those deletes are logged there, not caught here.
                    // It is reached only with at least one ID.
                    this.DeleteProjectsAndRelation(projectList, connectionString);
                }
            }
            catch (Exception exception)
            {
                this._logger.Log(exception.ToString(), Category.Exception, Priority.High);
            }
        }


        /// <summary>
        /// Updates each project's name, ids, flag and update stamp, matching the row by NodeId.
        /// Statements run one at a time on one connection. Callers cannot await completion, and a
        /// failure stops the remaining updates.
        /// </summary>
        public async void UpdateProjects(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            string query = string.Empty;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    foreach (var project in projectList)
                    {
                        query = "UPDATE Projects SET Project_Name =@Project_Name, Proj_Id =@Proj_Id, Wbs_Project_Id=@Wbs_Project_Id, Project_ID=@Project_ID," +
                                 "UpdatedBy=@UpdatedBy, UpdatedOn=@UpdatedOn, ProjectFlag=@ProjectFlag WHERE NodeId=@NodeId";

                        MySqlCommand cmd = new MySqlCommand(query, conn);
                        // The second helper looks parameters up by name, so it depends on the
                        // first one having added all seven. @NodeId is added separately after
                        // them.
                        updateProjectCommandParamsMySQL(cmd);
                        setUpdateProjectCommandParamsMySQL(cmd, project);
                        cmd.Parameters.AddWithValue("@NodeId", project.NodeId);

                        // Each statement is awaited before the next command is built, so the
                        // shared connection never has two commands running at once.
                        await Task.Run(() =>
                            {
                                int retVal = cmd.ExecuteNonQuery();
                            });

                    }



                    conn.Close();
                }


            }
            catch (Exception exception)
            {
                this._logger.Log(exception.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Registers the seven update parameters with placeholder values. Every one of them is
        /// overwritten by setUpdateProjectCommandParamsMySQL before execution.
        /// </summary>
        private static void updateProjectCommandParamsMySQL(MySqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Project_Name", "");
            cmd.Parameters.AddWithValue("@Proj_Id", "");
            cmd.Parameters.AddWithValue("@Wbs_Project_Id", "");
            cmd.Parameters.AddWithValue("@Project_ID", "");
            cmd.Parameters.AddWithValue("@UpdatedBy", "");
            cmd.Parameters.AddWithValue("@UpdatedOn", null);
            cmd.Parameters.AddWithValue("@ProjectFlag", "");
        }
        private static void setUpdateProjectCommandParamsMySQL(MySqlCommand cmd, ProjectModel project)
        {
            cmd.Parameters["@Project_Name"].Value = project.Project_Name;
            cmd.Parameters["@Proj_Id"].Value = project.Proj_Id;
            cmd.Parameters["@Wbs_Project_Id"].Value = project.Wbs_Project_Id;
            cmd.Parameters["@Project_ID"].Value = project.Project_ID;
            cmd.Parameters["@UpdatedBy"].Value = project.UpdatedBy;
            cmd.Parameters["@UpdatedOn"].Value = project.UpdatedOn;
            cmd.Parameters["@ProjectFlag"].Value = project.ProjectFlag;
        }

        /// <summary>
        /// For each project it deletes the rows keyed by its ID from seven dependent tables, in the
        /// order written. It then deletes all the Projects rows in one statement. No transaction
        /// wraps these, so an exception stops the sequence and leaves earlier deletes in place.
        /// </summary>
        public async void DeleteProjectsAndRelation(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            string query = string.Empty;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();

                    foreach (var project in projectList)
                    {
                        // Holds a single integer ID, so each IN list has one value, for example
                        // in(17).
                        var commaSepIds = project.ID;
                        query = string.Format("DELETE FROM FileReferences WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteFileRef = new MySqlCommand(query, conn);

                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteFileRef.ExecuteNonQuery();
                            });


                        query = string.Format("DELETE FROM ServerP6Info WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteServerP6 = new MySqlCommand(query, conn);

                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteServerP6.ExecuteNonQuery();
                            });

                        query = string.Format("DELETE FROM UDFActivityCodeTables WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteUDFActCodeTables = new MySqlCommand(query, conn);

                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteUDFActCodeTables.ExecuteNonQuery();
                            });


                        query = string.Format("DELETE FROM UDFEPSTables WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteUDFESPTable = new MySqlCommand(query, conn);
                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteUDFESPTable.ExecuteNonQuery();
                            });


                        query = string.Format("DELETE FROM TaskTables WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteTasks = new MySqlCommand(query, conn);
                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteTasks.ExecuteNonQuery();
                            });

                        query = string.Format("DELETE FROM ResourceTables WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteResTables = new MySqlCommand(query, conn);

                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteResTables.ExecuteNonQuery();
                            });


                        query = string.Format("DELETE FROM SuccessorTables WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeleteSucTables = new MySqlCommand(query, conn);

                        await Task.Run(() =>
                            {
                                int retVal = cmdDeleteSucTables.ExecuteNonQuery();
                            });


                        query = string.Format("DELETE FROM PredecessorTables WHERE Project_ID in({0})", commaSepIds);
                        MySqlCommand cmdDeletePredTables = new MySqlCommand(query, conn);

                        await Task.Run(() =>
                            {
                                int retVal = cmdDeletePredTables.ExecuteNonQuery();
                            });
                    }



                    // The IDs are joined into a single list, so projects 17 and 23 give
                    // "in(17,23)". This runs only after every per-project delete has finished.
                    query = string.Format("DELETE FROM Projects WHERE ID in({0}) ", string.Join(",", projectList.Select(t => t.ID)));
                    MySqlCommand cmdDeleteProjects = new MySqlCommand(query, conn);

                    await Task.Run(() =>
                        {
                            int retVal = cmdDeleteProjects.ExecuteNonQuery();
                        });

                    conn.Close();
                }
            }
            catch (Exception exception)
            {
                this._logger.Log(exception.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Looks for a ServerP6Info row with the given UserName and Password. If none exists it
        /// inserts a new row; otherwise it updates that row's DatabaseName and ServerName.
        /// </summary>
        public async void AddEncryptedSqlCredentials(ServerP6Model serverInfo, string connectionString)
        {
            try
            {
                bool IsServerP6Present = false;
                string query = "select * from ServerP6Info where UserName=@UserName AND Password=@Password";
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    // Passing false registers all six parameters, although the select only uses
                    // @UserName and @Password.
                    initServerP6CommandParamsMySQL(cmd, IsServerP6Present);

                    cmd.Parameters["@UserName"].Value = serverInfo.UserName;
                    cmd.Parameters["@Password"].Value = serverInfo.Password;


                    // IsServerP6Present is set inside the task and read only after the await, so
                    // the choice below sees the result of the select.
                    await Task.Run(() =>
                        {
                            // ExecuteScalar gives null when no row matches. A matching row counts
                            // as present even if its first column is DBNull.
                            object retVal = cmd.ExecuteScalar();
                            if (retVal != null)
                            {
                                IsServerP6Present = true;
                            }
                        });

                    string insertQuery = string.Empty;

                    // This choice decides the statement. The update matches on @UserName and
                    // @Password and stores the new server details.
                    if (!IsServerP6Present)
                    {
                        insertQuery = "INSERT INTO ServerP6Info(DatabaseName, ServerName, UserName, Password, CreatedBy, CreatedOn) VALUES(@DatabaseName, @ServerName, @UserName, @Password, @CreatedBy, @CreatedOn)";
                    }
                    else
                    {
                        insertQuery = "UPDATE ServerP6Info SET DatabaseName=@DatabaseName, ServerName=@ServerName WHERE UserName=@UserName AND Password=@Password ";
                    }

                    using (MySqlCommand insertCommand = new MySqlCommand(insertQuery, conn))
                    {
                        // Both helpers get false, so all six parameters are bound for either
                        // statement. The UPDATE uses four of them and leaves @CreatedBy and
                        // @CreatedOn unused.
                        initServerP6CommandParamsMySQL(insertCommand, false);
                        setServerP6CommandParamsMySQL(insertCommand, serverInfo, false);

                        await Task.Run(() =>
                            {
                                int retVal = insertCommand.ExecuteNonQuery();
                            });
                    }

                    conn.Close();
                }
            }
            catch (Exception exception)
            {
                this._logger.Log(exception.ToString(), Category.Exception, Priority.High);
            }
        }


        private static void initServerP6CommandParamsMySQL(MySqlCommand cmd, bool IsServerP6Present)
        {

            if (!IsServerP6Present)
            {
                cmd.Parameters.AddWithValue("@DatabaseName", "");
                cmd.Parameters.AddWithValue("@ServerName", "");
                cmd.Parameters.AddWithValue("@CreatedBy", "");
                cmd.Parameters.AddWithValue("@CreatedOn", null);
            }
            cmd.Parameters.AddWithValue("@UserName", "");
            cmd.Parameters.AddWithValue("@Password", "");
        }
        private static void setServerP6CommandParamsMySQL(MySqlCommand cmd, ServerP6Model server, bool IsServerP6Present)
        {
            if (!IsServerP6Present)
            {
                cmd.Parameters["@DatabaseName"].Value = server.DatabaseName;
                cmd.Parameters["@ServerName"].Value = server.ServerName;
                cmd.Parameters["@CreatedBy"].Value = server.CreatedBy;
                cmd.Parameters["@CreatedOn"].Value = server.CreatedOn;
            }
            cmd.Parameters["@UserName"].Value = server.UserName;
            cmd.Parameters["@Password"].Value = server.Password;
        }

        /// <summary>
        /// Inserts each project on one open connection, awaiting one insert at a time. Errors are
        /// only logged, so callers cannot tell whether some or none were inserted.
        /// </summary>
        public async void AddProjectsToMySQL(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            // Written inside each insert task and copied into project.ID. It holds the key of the
            // most recent successful insert.
            long retVal;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();

                    foreach (var project in projectList)
                    {
                        string query = "INSERT INTO Projects(Project_Name, NodeId, Proj_Id, Wbs_Project_Id, Project_ID, ProjectType, CreatedBy, CreatedOn, UpdatedBy, UpdatedOn, IsDeleted, " +
                                             "ConnectionString, FilePath, Parent_Project_Ids, ProjectFlag)" +
                                             " VALUES(@Project_Name, @NodeId, @Proj_Id, @Wbs_Project_Id, @Project_ID,@ProjectType, @CreatedBy, @CreatedOn, @UpdatedBy, @UpdatedOn, @IsDeleted, " +
                                             "@ConnectionString, @FilePath, @Parent_Project_Ids, @ProjectFlag)";

                        MySqlCommand cmd = new MySqlCommand(query, conn);
                        initProjectCommandParamsMySQL(cmd);
                        setProjectCommandParamsMySQL(cmd, project);

                        await Task.Run(() =>
                            {
                                // A positive affected-row count means the insert succeeded. The
                                // command's LastInsertedId is then cast to int and written back
                                // onto the caller's ProjectModel. A project whose insert is never
                                // reached keeps its old ID.
                                int insertResult = cmd.ExecuteNonQuery();

                                if (insertResult > 0)
                                {
                                    retVal = cmd.LastInsertedId;
                                    project.ID = (int)retVal;
                                }

                            });

                    }

                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Registers all fifteen insert parameters with placeholder values.
        /// setProjectCommandParamsMySQL then overwrites each one by name.
        /// </summary>
        private static void initProjectCommandParamsMySQL(MySqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Project_Name", "");
            cmd.Parameters.AddWithValue("@NodeId", "");
            cmd.Parameters.AddWithValue("@Proj_Id", "");
            cmd.Parameters.AddWithValue("@Wbs_Project_Id", "");
            cmd.Parameters.AddWithValue("@Project_ID", "");
            cmd.Parameters.AddWithValue("@ProjectType", "");
            cmd.Parameters.AddWithValue("@CreatedBy", "");
            cmd.Parameters.AddWithValue("@CreatedOn", null);
            cmd.Parameters.AddWithValue("@UpdatedBy", "");
            cmd.Parameters.AddWithValue("@UpdatedOn", null);
            cmd.Parameters.AddWithValue("@IsDeleted", "");
            cmd.Parameters.AddWithValue("@ConnectionString", "");
            cmd.Parameters.AddWithValue("@FilePath", "");
            cmd.Parameters.AddWithValue("@Parent_Project_Ids", "");
            cmd.Parameters.AddWithValue("@ProjectFlag", "");
        }
        private static void setProjectCommandParamsMySQL(MySqlCommand cmd, ProjectModel project)
        {
            cmd.Parameters["@Project_Name"].Value = project.Project_Name;
            cmd.Parameters["@NodeId"].Value = project.NodeId;
            cmd.Parameters["@Proj_Id"].Value = project.Proj_Id;
            cmd.Parameters["@Wbs_Project_Id"].Value = project.Wbs_Project_Id;
            cmd.Parameters["@Project_ID"].Value = project.Project_ID;
            cmd.Parameters["@ProjectType"].Value = project.ProjectType;
            cmd.Parameters["@CreatedBy"].Value = project.CreatedBy;
            cmd.Parameters["@CreatedOn"].Value = project.CreatedOn;
            cmd.Parameters["@UpdatedBy"].Value = project.UpdatedBy;
            cmd.Parameters["@UpdatedOn"].Value = project.UpdatedOn;
            // The boolean is stored as 1 or 0.
            cmd.Parameters["@IsDeleted"].Value = project.IsDeleted ? 1 : 0;
            cmd.Parameters["@ConnectionString"].Value = project.ConnectionString;
            cmd.Parameters["@FilePath"].Value = project.FilePath;
            cmd.Parameters["@Parent_Project_Ids"].Value = project.Parent_Project_Ids;
            cmd.Parameters["@ProjectFlag"].Value = project.ProjectFlag;
        }

        /// <summary>
        /// Inserts every task from the model into TaskTables, one statement at a time on the
        /// model's own connection string. Errors are only logged.
        /// </summary>
        public async void AddTasksMySQL(RenneBex.Business.DBModels.EnterpriseDBModel model)
        {
            try
            {
                // Opens PortfolioUser.EnterpriseConnectionString. Nothing from the model except
                // its Tasks is used.
                using (MySqlConnection conn = new MySqlConnection(PortfolioUser.EnterpriseConnectionString))
                {
                    conn.Open();


                    foreach (var task in model.Tasks)
                    {
                        string query = "INSERT INTO TaskTables(Project_ID,  ObjectID, Activity_ID, Activity_Name, is_summary, " +
                                    "Predecessor, Successor, GUID, Description, EstimatedCSTMH, ActualCSTMH, EstimatedRemMh, " +
                                    "ProjGUID, Start, Finish, PlannedStartDate, PlannedFinishDate, ActualStartDate, ActualEndDate, " +
                                    " Window_Start, Window_Finish, RemainingEarlyStart, RemainingEarlyFinish, PercentComplete, WBS_PATH, Status,  " +
                                    "OutlineLevel, PhysicalPercentComplete, ProjectFlagNode, TaskType)  " +
                                    "VALUES (@Project_ID, @ObjectID, @Activity_ID, @Activity_Name, @is_summary, @Predecessor, @Successor, @GUID, " +
                                    "@Description, @EstimatedCSTMH, @ActualCSTMH, @EstimatedRemMh, @ProjGUID, @Start, @Finish, @PlannedStartDate, @PlannedFinishDate, " +
                                    "@ActualStartDate, @ActualEndDate, @Window_Start, @Window_Finish, @RemainingEarlyStart, @RemainingEarlyFinish, @PercentComplete, " +
                                    "@WBS_PATH, @Status, @OutlineLevel, @PhysicalPercentComplete, @ProjectFlagNode, @TaskType)";

                        MySqlCommand cmd = new MySqlCommand(query, conn);
                        // The two helpers fill the parameters before the statement runs. The query
                        // names thirty of them, from @Project_ID to @TaskType.
                        initTaskCommandParamsMySQL(cmd);
                        setTaskCommandParamsMySQL(cmd, task);

                        // Each insert is awaited before the next task's command is built. An
                        // exception ends the loop, and the tasks inserted before it stay in the
                        // table.
                        await Task.Run(() =>
                            {
                                int retVal = cmd.ExecuteNonQuery();
                            });
                    }

                    conn.Close();
                }
            }
            catch (Exception exception)
            {
                this._logger.Log(exception.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion

    }
}
