using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using System.Text;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using RenneBex;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using Prism.Events;
using Prism.Logging;
using SQLite.CodeFirst;
using System.Data.Common;

namespace RenneBex.Services
{
    /// <summary>
    /// Manages databse connection and queries
    /// </summary>
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// Every failure is logged and then rethrown, so a caller that awaits the task sees it.
        /// </summary>
        public async Task InsertProjectListMySQL(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    await conn.OpenAsync();
                    using (MySqlTransaction myTrans = conn.BeginTransaction())
                    {
                        try
                        {
                            if (projectList != null)
                            {
                                // Values go in through parameters. The same command and parameter
                                // set are reused for every row, and only the values change each
                                // time.
                                var query = "INSERT INTO Projects (Project_Name , NodeId , Proj_Id , Wbs_Project_Id" +
                                            " ,Project_ID ,ProjectType ,CreatedBy ,CreatedOn ,UpdatedBy ,UpdatedOn ,IsDeleted ,ConnectionString," +
                                            "FilePath,Parent_Project_Ids,ProjectFlag ) " +
                                            "VALUES(@Project_Name ,@NodeId ,@Proj_Id ,@Wbs_Project_Id ,@Project_ID ,@ProjectType " +
                                            ",@CreatedBy ,@CreatedOn ,@UpdatedBy ,@UpdatedOn ,@IsDeleted," +
                                            "@ConnectionString,@FilePath,@Parent_Project_Ids,@ProjectFlag)";

                                using (var command = conn.CreateCommand())
                                {
                                    command.CommandText = query;

                                    // Parameters are created once, before the loop. The set call
                                    // then only assigns values and must use the same parameter
                                    // names.
                                    initProjectCommandParamsMySQL(command);

                                    foreach (var proj in projectList)
                                    {
                                        setProjectCommandParamsMySQL(command, proj);
                                        int t = await command.ExecuteNonQueryAsync();
                                        // A zero row count is logged and the loop continues. It
                                        // does not stop the transaction, so the other projects are
                                        // still committed.
                                        if (t == 0)
                                            _logger.Log(String.Format("Project : {0} with id : {1} not inserted ", proj.Project_Name, proj.Proj_Id), Category.Exception, Priority.High);
                                    }
                                }
                                // The commit happens only when the list is non-null. A null list
                                // leaves the transaction uncommitted, and disposing it discards
                                // it.
                                myTrans.Commit();
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.Log(e.ToString(), Category.Exception, Priority.High);
                            // Any exception during the inserts rolls back every row already
                            // inserted in this call, so the table gets all of the list or none of
                            // it.
                            myTrans.Rollback();
                            throw;
                        }
                    }
                    await conn.CloseAsync();
                }
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                throw;
            }
            return;
        }

        /// <summary>
        /// Tasks, predecessors, successors and resources are written in one transaction, so a
        /// failure in any section rolls back all four.
        /// </summary>
        public async void InsertProjectEnterpriseDBMySQL(EnterpriseDBModel model)
        {
            try
            {
                List<TaskTable> tasks = model.Tasks;
                List<PredecessorTable> predecessors = model.Predecessors;
                List<SuccessorTable> successors = model.Successors;
                List<ResourceTable> resources = model.Resources;

                using (MySqlConnection conn = new MySqlConnection(PortfolioUser.EnterpriseConnectionString))
                {
                    await conn.OpenAsync();
                    using (MySqlTransaction myTrans = conn.BeginTransaction())
                    {
                        try
                        {
                            // Only the task list is checked for null. If predecessors, successors
                            // or resources is null, the foreach throws and the whole save is
                            // rolled back.
                            if (tasks != null)
                            {
                                var query = "INSERT INTO  Activities (ActivityCalendar , ActivityPercentCompleteType" +
                                            " , ActivityResources , ActivityStatus , ActualDuration , ActualFinish , ActualLaborUnit" +
                                            " , ActualNonLabourUnit , ActualStart , AddedBy , Critical , AtCompletionLaborUnit" +
                                            " ,AtCompletionNonlaborUnit ,BaselineDuration , BaselineFinishDate , BaselineStartDate" +
                                            " , BaselingLaborUnit , BaselingNonlaborUnit , BudgetLaborUnit , BudgetNonlaborUnit " +
                                            ", Completion , DateAdded , DurationType , EarlyFinish , EarlyStart , Finish , FloatPath" +
                                            " , FreeFloat , LastUpdated , LateFinish , LateStart , OriginalDuration ,ParentWBS" +
                                            " , PercentComplete , PredecessorList, PrimaryConstraint_Date , PrimaryConstraint_Type" +
                                            " , PrimaryResourceName , ProjectFlagNode , ProjectID , ProjGUID , RemainingDuration" +
                                            " , RemainingLaborUnit , RemainingNonlaborUnit , ResourceID , Start , SuccessorList , TaskId" +
                                            " , TaskName , TaskWbsId , TotalFloat , WBSCode , WbsID , WBSName , ProjectType" +
                                            ",ScheduledStart,ScheduledFinish,UniqueRefID,ProjectShortName,ProjectName,FilePath" +
                                            ",ProjectFileType ) " +
                                            "VALUES(@ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources " +
                                            ",@ActivityStatus ,@ActualDuration ,@ActualFinish " +
                                            ",@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy " +
                                            ",@Critical ,@AtCompletionLaborUnit ,@AtCompletionNonlaborUnit " +
                                            ",@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate " +
                                            ",@BaselingLaborUnit ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit " +
                                            ",@Completion ,@DateAdded ,@DurationType,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath" +
                                            ",@FreeFloat ,@LastUpdated ,@LateFinish ,@LateStart ,@OriginalDuration" +
                                            ",@ParentWBS ,@PercentComplete ,@PredecessorList" +
                                            ",@PrimaryConstraint_Date ,@PrimaryConstraint_Type ,@PrimaryResourceName " +
                                            ",@ProjectFlagNode,@ProjectID ,@ProjGUID ,@RemainingDuration" +
                                            ",@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start" +
                                            ",@SuccessorList,@TaskId ,@TaskName ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID" +
                                            " ,@WBSName ,@ProjectType,@ScheduledStart,@ScheduledFinish,@UniqueRefID,@ProjectShortName" +
                                            ",@ProjectName,@FilePath,@ProjectFileType)";

                                using (var command = conn.CreateCommand())
                                {
                                    command.CommandText = query;

                                    // Parameter names registered here must match the @
                                    // placeholders in the activity insert above.
                                    initTaskCommandParamsMySQL(command);

                                    foreach (var t in tasks)
                                    {
                                        setTaskCommandParamsMySQL(command, t);
                                        int i = await command.ExecuteNonQueryAsync();
                                        // An insert that affects no rows is only logged. The
                                        // remaining activities and the later sections still run.
                                        if (i == 0)
                                            _logger.Log(String.Format("Activity : {0} with id : {1} not inserted ", t.TaskName, t.ProjGUID), Category.Exception, Priority.High);
                                    }
                                }

                                #region Predecessors

                                // A new command is built for each table because the reused
                                // parameter set differs between tables.
                                query = "INSERT INTO Taskpredecessors (Lags,Relations,Predecessor,Lag,Activity_ID,Activity_Name,Activity_Status,Resource_Name,Critical,Driving,Start,Finish,Early_Start,Early_Finish,Late_Start,Late_Finish,Free_Float,Total_Float,Remaining_Duration,WBS_Name,Task_ID,ProjectID)";
                                query += "VALUES(@Lags,@Relations,@Predecessor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Task_ID,@ProjectID)";

                                using (var command = conn.CreateCommand())
                                {
                                    command.CommandText = query;
                                    initPredCommandParamsMySQL(command);

                                    // Rows are logged by p.Tasks.TaskId, so a predecessor with
                                    // null Tasks throws a null reference exception here, which
                                    // rolls back the transaction.
                                    foreach (var p in predecessors)
                                    {
                                        setPredecessorCommandParamsMySQL(command, p);
                                        int i = await command.ExecuteNonQueryAsync();
                                        if (i == 0)
                                            _logger.Log(String.Format("Predecessor with Task id : {0} and project id : {1} not inserted ", p.Tasks.TaskId, p.ProjectID), Category.Exception, Priority.High);
                                    }
                                }

                                #endregion

                                #region Successors

                                query = "INSERT INTO Tasksuccessors (Lags,Relations,Successor,Lag,Activity_ID,Activity_Name,Activity_Status,Resource_Name,Critical,Driving,Start,Finish,Early_Start,Early_Finish,Late_Start,Late_Finish,Free_Float,Total_Float,Remaining_Duration,WBS_Name,Task_ID,ProjectID)";
                                query += "VALUES(@Lags,@Relations,@Successor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Task_ID,@ProjectID)";

                                using (var command = conn.CreateCommand())
                                {
                                    command.CommandText = query;

                                    initSuccCommandParamsMySQL(command);

                                    foreach (var s in successors)
                                    {
                                        setSuccessorCommandParamsMySQL(command, s);
                                        int i = await command.ExecuteNonQueryAsync();
                                        if (i == 0)
                                            _logger.Log(String.Format("Successor with Task id : {0} and project id : {1} not inserted ", s.Tasks.TaskId, s.ProjectID), Category.Exception, Priority.High);
                                    }
                                }

                                #endregion

                                #region Resouces


                                query = "INSERT INTO " +
                                        "Taskresources (Resource_Name,Resource_ID,Role_Id,Calendar_Id,Resource_Type,Resource_Start,Max_Units,Default_Units,OverTime_Factor,Standard_Rate,Cost_Unit_Of_Resource,Currency,Calendar,Primary_Role,Unit_Of_Measure,Resource_Code,Title,Employee_Code,Office_Phone,Email_Address,Parent_Resource_Id,Task_ID,ProjectID)";
                                query += "VALUES(@Resource_Name,@Resource_ID,@Role_Id,@Calendar_Id,@Resource_Type,@Resource_Start,@Max_Units,@Default_Units,@OverTime_Factor,@Standard_Rate,@Cost_Unit_Of_Resource,@Currency,@Calendar,@Primary_Role,@Unit_Of_Measure,@Resource_Code,@Title,@Employee_Code,@Office_Phone,@Email_Address,@Parent_Resource_Id,@Task_ID,@ProjectID)";

                                using (var command = conn.CreateCommand())
                                {
                                    command.CommandText = query;
                                    initResourceCommandParamsMySQL(command);

                                    foreach (var resource in resources)
                                    {
                                        setResourceCommandParamsMySQL(command, resource);
                                        int i = await command.ExecuteNonQueryAsync();
                                        if (i == 0)
                                            _logger.Log(String.Format("Resource : {0} with id : {1} not inserted ", resource.Resource_Name, resource.ProjectID), Category.Exception, Priority.High);
                                    }
                                }
                                #endregion

                                // A single commit covers every section, which means a partial
                                // write is never committed.
                                myTrans.Commit();
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.Log(e.ToString(), Category.Exception, Priority.High);
                            // After a rollback the method returns normally, so the caller cannot
                            // tell whether the save happened.
                            myTrans.Rollback();
                        }
                    }
                    await conn.CloseAsync();
                }
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
            return;

        }



#if UNUSED_OTHER_SCHEMA // uncalled; reads ProjectModel.Calendar and column ordinals of another version: left out of the build
        /// <summary>
        /// Loads all projects that are not deleted from the MySQL database referred by connection asynchronously
        /// </summary>
        public async Task<List<ProjectModel>> LoadProjectListMySQLAsync(ProjectsItem projItem, string connection)
        {
            // Soft-deleted rows, where IsDeleted is not 0, are left out. SELECT * ties the
            // ordinals below to the table's column order.
            string query = "SELECT * FROM Projects where IsDeleted = 0 ";

            try
            {
                // The connection, command and reader are disposed when their using blocks end,
                // on both the success and the failure path.
                using (MySqlConnection conn = new MySqlConnection(connection))
                {

                await conn.OpenAsync();



                using (var cmd = conn.CreateCommand())
                {
                cmd.CommandText = query;


                using (var reader = await cmd.ExecuteReaderAsync())
                {

                List<ProjectModel> projectsCollectionLocal = new List<ProjectModel>();
                ProjectModel projModel;

                // Columns are read by position, so adding or reordering columns in Projects moves
                // these fields onto the wrong data.
                while (reader.Read()) // Parse each row in table
                {
                    projModel = new ProjectModel();
                    // GetInt32 and GetString throw on a NULL value, which aborts the whole load
                    // and returns null. Only ordinals 21, 22 and 33 are guarded.
                    projModel.Calendar.DaysPerWeek = reader.GetInt32(1);
                    projModel.Calendar.DsplTime = reader.GetInt32(2);
                    projModel.Calendar.HoursPerDay = reader.GetInt32(3);
                    projModel.Calendar.ProjectId = reader.GetInt32(5);
                    projModel.Calendar.ProjectCalByDef = reader.GetString(6);
                    projModel.Calendar.ProjectCalId = reader.GetInt32(7);
                    projModel.Calendar.ProjectCalName = reader.GetString(8);
                    projModel.Calendar.StoreDate = reader.GetString(9);

                    projModel.Project_Name = reader.GetString(17);
                    projModel.NodeId = reader.GetInt32(18);
                    // A NULL Proj_Id or Wbs_Project_Id is read as -1, and a NULL parent list as an
                    // empty string.
                    projModel.Proj_Id = reader.IsDBNull(21) ? -1 : reader.GetInt32(21);
                    projModel.Wbs_Project_Id = reader.IsDBNull(22) ? -1 : reader.GetInt32(22);
                    projModel.Parent_Project_Ids = reader.IsDBNull(33) ? "" : Convert.ToString(reader.GetValue(33));
                    projModel.Project_ID = reader.GetString(30);
                    projModel.ProjectType = Convert.ToInt32(reader.GetValue(32));
                    // These columns are looked up by name.
                    projModel.ConnectionString = reader.GetString(reader.GetOrdinal("ConnectionString"));
                    projModel.FilePath = reader.GetString(reader.GetOrdinal("FilePath"));
                    projModel.ProjectFlag = Convert.ToInt32(reader.GetValue(reader.GetOrdinal("ProjectFlag")));

                    projectsCollectionLocal.Add(projModel);

                }
                conn.Close();
                return projectsCollectionLocal;
                }
                }
                }
            }


            catch (Exception e)
            {
                // Any failure is logged, and the method then returns null rather than a partial or
                // empty list, so callers must check for null.
                _logger.Log(e.ToString(), Category.Exception, Priority.Medium);
            }
            return null;
        }
#endif

    }
}
