/*
 * Writes user records and scheduling task rows into a SQLite database, taking the connection
 * string from ImportDBContext and running hand-built, parameterized ADO.NET commands inside
 * explicit transactions. Task writes follow one of three paths: AddTasks replaces every row of the
 * incoming projects, UpdateTasks rewrites only the user-defined-field columns of matching rows and
 * inserts the rest, and DeleteTasksAfterUDF does the replace with a project type chosen by the
 * caller. Each command is prepared once: an init helper registers every named parameter with a
 * placeholder, then a set helper overwrites the values before each execute, so init must run first
 * on that same command. On failure the open transaction is rolled back and the exception is
 * logged, and only AddUser passes the exception on to its caller.
 */
using Aspose.Tasks;
using Aspose.Tasks.Consts;
using Aspose.Tasks.Saving;
using Infragistics.Controls.Schedules;
using Newtonsoft.Json;
using Prism.Logging;
using RenneBex.Business;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using SQLite.CodeFirst;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region Globals

        /// <summary>
        /// Receives every exception that the write methods catch, always at Category.Exception and
        /// Priority.High.
        /// </summary>
        private ILoggerFacade _logger;
        /// <summary>
        /// Obtained once in the constructor from CacheManager.GetCacheManager.
        /// </summary>
        private CacheManager cacheMgr;

        #endregion Globals

        #region Constructor

        /// <summary>
        /// Keeps the injected logger and fetches the cache manager, so every DataManager starts
        /// with both fields set.
        /// </summary>
        public DataManager(ILoggerFacade logger)
        {
            this._logger = logger;
            cacheMgr = CacheManager.GetCacheManager();
        }

        #endregion Constructor

        #region IDataManager implementation        

        /// <summary>
        /// Inserts one user row in its own transaction. An exception inside the transaction is
        /// rolled back, logged, rethrown, then logged again by the outer catch, so one failure
        /// gives two log entries and still reaches the awaiting caller.
        /// </summary>
        public async System.Threading.Tasks.Task AddUser(User user)
        {
            try
            {
                using (var context = new ImportDBContext())
                {
                    // The EF context only supplies the connection string. The actual writes go
                    // through a separate SQLiteConnection opened on that string.
                    string cnnString = context.Database.Connection.ConnectionString;
                    using (SQLiteConnection conn = new SQLiteConnection(cnnString))
                    {
                        await conn.OpenAsync();
                        // The transaction wraps a single insert, so a failed execute leaves the
                        // Users table unchanged after the rollback.
                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                SQLiteCommand cmd = conn.CreateCommand();

                                // set up the prepared statement using defaults
                                cmd.CommandText = "INSERT INTO Users ([UserName],[Password],[Role],[DBConnection]) VALUES(@UserName,@Password,@Role,@DBConnection)";
                                // All user parameters are registered first, because
                                // setUserCommandParams looks each one up by name and needs it to
                                // exist.
                                initUserCommandParams(cmd);

                                // Copies all five user fields into the parameters. The INSERT text
                                // names only four, so the UserId value has no effect here, and the
                                // key is left to the database.
                                setUserCommandParams(cmd, user);
                                cmd.ExecuteNonQuery();

                                // The commit happens only after ExecuteNonQuery returns without
                                // throwing.
                                transaction.Commit();
                            }
                            catch (System.Exception e1)
                            {
                                transaction.Rollback();
                                _logger.Log(e1.ToString(), Category.Exception, Priority.High);
                                // Rethrowing passes the same exception to the outer catch, which
                                // logs it a second time before it reaches the caller.
                                throw;
                            }
                        }
                        // The explicit Close runs only on the success path. When an exception is
                        // thrown, the enclosing using block still disposes the connection.
                        conn.Close();
                    }
                }
            }
            catch (System.Exception e2)
            {
                _logger.Log(e2.ToString(), Category.Exception, Priority.High);
                throw;
            }
        }

        /// <summary>
        /// Rewrites the four user columns of the row whose UserId matches the user's. The method
        /// returns void and both catch blocks only log, so the caller gets no signal of failure,
        /// and a UserId that matches no row updates nothing without any error.
        /// </summary>
        public async void UpdateUser(User user)
        {
            try
            {
                using (var context = new ImportDBContext())
                {
                    string cnnString = context.Database.Connection.ConnectionString;
                    using (SQLiteConnection conn = new SQLiteConnection(cnnString))
                    {
                        await conn.OpenAsync();
                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                SQLiteCommand cmd = conn.CreateCommand();

                                // set up the prepared statement using defaults
                                cmd.CommandText = "UPDATE Users SET UserName= @UserName, Password = @Password, Role = @Role, DBConnection = @DBConnection WHERE UserId = @UserId";
                                // The same init/set pair as AddUser. Here @UserId is used, because
                                // it selects the row in the WHERE clause.
                                initUserCommandParams(cmd);
                                setUserCommandParams(cmd, user);

                                cmd.ExecuteNonQuery();
                                transaction.Commit();                                
                            }
                            catch (System.Exception e1)
                            {
                                // Rolls back and logs without rethrowing, so the outer catch is
                                // reached only by failures outside the transaction, such as
                                // opening the connection.
                                transaction.Rollback();
                                _logger.Log(e1.ToString(), Category.Exception, Priority.High);
                            }
                        }
                        conn.Close();
                    }
                }
            }
            catch (System.Exception e2)
            {
                _logger.Log(e2.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Replaces the stored tasks of every project found in activityList. In one transaction it
        /// deletes the existing rows of those projects (which rows depends on the file type) and
        /// then inserts one row per activity.
        /// </summary>
        public async void AddTasks(IEnumerable<ProjectTask> activityList)
        {
            try
            {
                // Yields each distinct ProjGUID once. For example, tasks with GUIDs A, A, B give
                // A, B. A null GUID forms its own group and is kept as null here. The sequence is
                // deferred, so it is evaluated again by Count and by addProjGuidParams.
                IEnumerable<string> activityProjGUIDs = activityList.GroupBy(t => t.ProjGUID).Select(x => x.FirstOrDefault().ProjGUID);
                List<TaskTable> taskRecordsList = new List<TaskTable>();

                using (var context = new ImportDBContext())
                {
                    // Runs against the same context before any connection is opened, so any check
                    // it makes happens before the delete.
                    CheckDatabaseError(context);
                    string cnnString = context.Database.Connection.ConnectionString;
                    using (SQLiteConnection conn = new SQLiteConnection(cnnString))
                    {
                        await conn.OpenAsync();
                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                // Skips the delete when activityList is empty. Because at least
                                // one group exists inside this block, the First call below cannot
                                // fail on an empty list.
                                if (activityProjGUIDs.Count() > 0)
                                { 
                                    SQLiteCommand cmdD = conn.CreateCommand();
                                    // Adds one parameter per GUID to the delete command and
                                    // returns their names joined by commas. The GUID values
                                    // themselves are never spliced into the SQL text, only the
                                    // parameter names.
                                    string projGUIDs = addProjGuidParams(cmdD, activityProjGUIDs);

                                    // The first activity's ProjectFileType decides the delete rule
                                    // for every project in the batch, even when the list mixes
                                    // file types.
                                    if (activityList.First().ProjectFileType != ProjectTypes.MPP.ToString())
                                    {
                                        // For non-MPP files, only rows flagged 'N' are removed.
                                        // Rows with any other flag, or a NULL flag, survive and
                                        // sit beside the new inserts.
                                        cmdD.CommandText = "Delete from [TaskTables] where ProjGUID IN (" + projGUIDs + ") AND ProjectFlagNode == 'N'";
                                    }
                                    else //MSP
                                    {
                                        // For MPP files, every row except those flagged 'F' or 'P'
                                        // is removed. A NULL flag makes NOT IN evaluate to NULL in
                                        // SQL, so such rows are also kept.
                                        cmdD.CommandText = "Delete from [TaskTables] where ProjGUID IN (" + projGUIDs + ") AND ProjectFlagNode NOT IN ('F','P') ";
                                    }

                                    cmdD.ExecuteNonQuery();
                                }

                                // The inserts run in the delete's transaction, so a failed insert
                                // keeps the old rows.
                                foreach (ProjectTask activity in activityList)
                                {
                                    // Each activity becomes a full TaskTable record through
                                    // GetTaskTableItem before any insert runs, so a conversion
                                    // failure rolls back the delete as well.
                                    TaskTable taskRecord = GetTaskTableItem(activity);
                                    taskRecordsList.Add(taskRecord);
                                }

                                // The column list and the VALUES list must stay in the same order
                                // and count. Any column added here also needs a matching parameter
                                // in initTaskCommandParams and a value in setTaskCommandParams.
                                string sqlcmd = "INSERT INTO [TaskTables] ([ActivityCalendar] , [ActivityPercentCompleteType] , [ActivityResources] , [ActivityStatus] , [ActualDuration] , [ActualFinish] , [ActualLaborUnit] , [ActualNonLabourUnit] , [ActualStart] , [AddedBy] , [Critical] , [AtCompletionLaborUnit] ,[AtCompletionNonlaborUnit] ,[BaselineDuration] , [BaselineFinishDate] , [BaselineStartDate] , [BaselingLaborUnit] , [BaselingNonlaborUnit] , [BudgetLaborUnit] , [BudgetNonlaborUnit] , [Completion] , [DateAdded] , [DurationType] , [EarlyFinish] , [EarlyStart] , [Finish] , [FloatPath] , [FreeFloat] , [LastUpdated] , [LateFinish] , [LateStart] , [OriginalDuration] , [ParentWBS] , [PercentComplete] , [PredecessorList] , [PrimaryConstraint_Date] , [PrimaryConstraint_Type] , [PrimaryResourceName] , [ProjectFlagNode] , [ProjectID] , [ProjGUID] , [RemainingDuration] , [RemainingLaborUnit] , [RemainingNonlaborUnit] , [ResourceID] , [Start] , [SuccessorList] , [TaskId] , [TaskName] , [TaskWbsId] , [TotalFloat] , [WBSCode] , [WbsID] , [WBSName] , [ProjectType],[ScheduledStart],[ScheduledFinish],[UniqueRefID],[ProjectShortName],[ProjectName],[FilePath],[ProjectFileType],";
                                sqlcmd += "[Udf01type], [Udf02type], [Udf03type],[Udf04type], [Udf05type], [Udf06type], [Udf07type], [Udf08type],[Udf09type], [Udf010type], [Udf01Code], [Udf02Code], [Udf03Code],[Udf04Code], [Udf05Code], [Udf06Code], [Udf07Code], [Udf08Code],[Udf09Code], [Udf010Code] ) ";
                                sqlcmd += "VALUES(@ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources ,@ActivityStatus ,@ActualDuration ,@ActualFinish ,@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy ,@Critical ,@AtCompletionLaborUnit ,@AtCompletionNonlaborUnit ,@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate ,@BaselingLaborUnit ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit ,@Completion ,@DateAdded ,@DurationType ,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath ,@FreeFloat ,@LastUpdated ,@LateFinish ,@LateStart ,@OriginalDuration ,@ParentWBS ,@PercentComplete ,@PredecessorList ,@PrimaryConstraint_Date ,@PrimaryConstraint_Type ,@PrimaryResourceName ,@ProjectFlagNode ,@ProjectID ,@ProjGUID ,@RemainingDuration ,@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start ,@SuccessorList ,@TaskId ,@TaskName ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID ,@WBSName ,@ProjectType,@ScheduledStart,@ScheduledFinish,@UniqueRefID,@ProjectShortName,@ProjectName,@FilePath,@ProjectFileType,@Udf01type, @Udf02type, @Udf03type,@Udf04type, @Udf05type, @Udf06type, @Udf07type, @Udf08type,@Udf09type, @Udf010type, @Udf01Code, @Udf02Code, @Udf03Code,@Udf04Code, @Udf05Code, @Udf06Code, @Udf07Code, @Udf08Code,@Udf09Code, @Udf010Code)";

                                // One command is reused for all rows. Its text and parameter set
                                // are built once, and only the values change per record.
                                using (SQLiteCommand cmd = conn.CreateCommand())
                                {
                                    cmd.CommandText = sqlcmd;
                                    initTaskCommandParams(cmd);

                                    // Rows are inserted one at a time in list order. Any failed
                                    // insert throws out of the loop into the rollback, which also
                                    // undoes the delete.
                                    foreach (TaskTable taskRecord in taskRecordsList)
                                    {                                        
                                        setTaskCommandParams(cmd, taskRecord);
                                        cmd.ExecuteNonQuery();
                                    }
                                }

                                // The commit covers both the delete and all inserts, so readers
                                // see either the old project rows or the complete new set.
                                transaction.Commit();

                                context.SaveChangesAsync();
                            }
                            catch (System.Exception e)
                            {
                                // Rolls back and logs without rethrowing. Since the method returns
                                // void, the caller cannot tell that the old rows were kept.
                                transaction.Rollback();
                                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                            }
                        }
                        conn.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Catches failures outside the transaction, such as building the GUID list, the
                // context check or opening the connection, and only logs them.
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Upserts tasks in two transactions on one connection. The first rewrites the
        /// user-defined-field columns of rows that match on TaskId and WbsId. The second inserts
        /// full rows for the activities that had no match.
        /// </summary>
        public async void UpdateTasks(IEnumerable<ProjectTask> activityList)
        {
            try
            {
                // Holds the UDF-only records for the update pass, then is cleared and refilled
                // with the full records for the insert pass.
                List<TaskTable> taskRecordsList = new List<TaskTable>();
                // Collects each record whose update touched at least one row. The insert pass uses
                // this list to decide what is new.
                List<TaskTable> updatedRecords = new List<TaskTable>();

                // upsert
                using (var context = new ImportDBContext())
                {
                    // Runs before the connection is opened, as in AddTasks.
                    CheckDatabaseError(context);
                    string cnnString = context.Database.Connection.ConnectionString;
                    using (SQLiteConnection conn = new SQLiteConnection(cnnString))
                    {
                        await conn.OpenAsync();

                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                foreach (ProjectTask activity in activityList)
                                {
                                    // UpdateTaskTableItem copies only the two keys and the twenty
                                    // UDF fields, which is all the UPDATE statement reads.
                                    TaskTable taskRecord = UpdateTaskTableItem(activity);
                                    taskRecordsList.Add(taskRecord); // no attempt to prevent duplicates
                                }

                                // Only the ten type columns and the ten code columns change. Every
                                // other column of the matched row keeps its stored value.
                                string updateUdfSql = "UPDATE [TaskTables] SET [Udf01type] = @Udf01type, [Udf02type] = @Udf02type, [Udf03type] = @Udf03type,[Udf04type] = @Udf04type, [Udf05type] = @Udf05type, [Udf06type] = @Udf06type, [Udf07type] = @Udf07type, [Udf08type] = @Udf08type,[Udf09type] = @Udf09type, [Udf010type] = @Udf010type, [Udf01Code] = @Udf01Code, [Udf02Code] = @Udf02Code, [Udf03Code] = @Udf03Code,[Udf04Code] = @Udf04Code, [Udf05Code] = @Udf05Code, [Udf06Code] = @Udf06Code, [Udf07Code] = @Udf07Code, [Udf08Code] = @Udf08Code,[Udf09Code] = @Udf09Code, [Udf010Code] = @Udf010Code  WHERE [TaskId] = @TaskId AND [WbsId] = @WbsId";

                                using (var cmd = conn.CreateCommand())
                                {
                                    cmd.CommandText = updateUdfSql;
                                    // Registers the twenty UDF parameters. The key parameters are
                                    // added separately on the next lines because
                                    // updateTaskCommandParams does not include them.
                                    updateTaskCommandParams(cmd);
                                    // Placeholders only. The real TaskId and WbsId are written per
                                    // record inside the loop.
                                    cmd.Parameters.AddWithValue("@TaskId", "");
                                    cmd.Parameters.AddWithValue("@WbsId", "");

                                    foreach (TaskTable taskRecord in taskRecordsList)
                                    {
                                        setUpdateTaskCommandParams(cmd, taskRecord);
                                        // The keys are set after the UDF values, and every
                                        // parameter is overwritten for every record, so no value
                                        // carries over from the previous row.
                                        cmd.Parameters["@TaskId"].Value = taskRecord.TaskId;
                                        cmd.Parameters["@WbsId"].Value = taskRecord.WbsID;
                                        // A positive affected-row count means at least one stored
                                        // row had this TaskId and WbsId. For example, of tasks X,
                                        // Y and Z, if only X and Y exist, then X and Y are
                                        // recorded here and Z is left for the insert pass.
                                        if (cmd.ExecuteNonQuery() > 0)
                                            updatedRecords.Add(taskRecord);
                                    }

                                }

                                // Commits the UDF updates before the insert transaction begins, so
                                // updates are kept even if the insert pass later fails.
                                transaction.Commit();
                            }
                            catch (System.Exception e)
                            {
                                // A failure here rolls back the updates and is logged, and
                                // execution then continues into the insert transaction.
                                transaction.Rollback();
                                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                            }
                        }

                        // A second transaction on the same open connection, which becomes possible
                        // once the first has been committed or rolled back.
                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                // Only the tasks that the update found no row for are inserted.
                                taskRecordsList.Clear();
                                // activityList is enumerated a second time, so it must yield the
                                // same tasks again. Each task is converted with GetTaskTableItem
                                // into a full record.
                                foreach (ProjectTask activity in activityList)
                                {
                                    TaskTable taskRecord = GetTaskTableItem(activity);
                                    // Matches on both TaskId and WbsID, so the same TaskId under a
                                    // different WbsID still counts as new. With X and Y updated,
                                    // only Z passes this test and is inserted.
                                    if (!updatedRecords.Any(u => u.TaskId == taskRecord.TaskId && u.WbsID == taskRecord.WbsID))
                                        taskRecordsList.Add(taskRecord);
                                }

                                // Same column and parameter lists as the insert in AddTasks.
                                // Changes to one need the same change in the other and in
                                // DeleteTasksAfterUDF.
                                string sqlcmd = "INSERT INTO [TaskTables] ([ActivityCalendar] , [ActivityPercentCompleteType] , [ActivityResources] , [ActivityStatus] , [ActualDuration] , [ActualFinish] , [ActualLaborUnit] , [ActualNonLabourUnit] , [ActualStart] , [AddedBy] , [Critical] , [AtCompletionLaborUnit] ,[AtCompletionNonlaborUnit] ,[BaselineDuration] , [BaselineFinishDate] , [BaselineStartDate] , [BaselingLaborUnit] , [BaselingNonlaborUnit] , [BudgetLaborUnit] , [BudgetNonlaborUnit] , [Completion] , [DateAdded] , [DurationType] , [EarlyFinish] , [EarlyStart] , [Finish] , [FloatPath] , [FreeFloat] , [LastUpdated] , [LateFinish] , [LateStart] , [OriginalDuration] , [ParentWBS] , [PercentComplete] , [PredecessorList] , [PrimaryConstraint_Date] , [PrimaryConstraint_Type] , [PrimaryResourceName] , [ProjectFlagNode] , [ProjectID] , [ProjGUID] , [RemainingDuration] , [RemainingLaborUnit] , [RemainingNonlaborUnit] , [ResourceID] , [Start] , [SuccessorList] , [TaskId] , [TaskName] , [TaskWbsId] , [TotalFloat] , [WBSCode] , [WbsID] , [WBSName] , [ProjectType],[ScheduledStart],[ScheduledFinish],[UniqueRefID],[ProjectShortName],[ProjectName],[FilePath],[ProjectFileType],";
                                sqlcmd += "[Udf01type], [Udf02type], [Udf03type],[Udf04type], [Udf05type], [Udf06type], [Udf07type], [Udf08type],[Udf09type], [Udf010type], [Udf01Code], [Udf02Code], [Udf03Code],[Udf04Code], [Udf05Code], [Udf06Code], [Udf07Code], [Udf08Code],[Udf09Code], [Udf010Code] ) ";
                                sqlcmd += "VALUES(@ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources ,@ActivityStatus ,@ActualDuration ,@ActualFinish ,@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy ,@Critical ,@AtCompletionLaborUnit ,@AtCompletionNonlaborUnit ,@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate ,@BaselingLaborUnit ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit ,@Completion ,@DateAdded ,@DurationType ,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath ,@FreeFloat ,@LastUpdated ,@LateFinish ,@LateStart ,@OriginalDuration ,@ParentWBS ,@PercentComplete ,@PredecessorList ,@PrimaryConstraint_Date ,@PrimaryConstraint_Type ,@PrimaryResourceName ,@ProjectFlagNode ,@ProjectID ,@ProjGUID ,@RemainingDuration ,@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start ,@SuccessorList ,@TaskId ,@TaskName ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID ,@WBSName ,@ProjectType,@ScheduledStart,@ScheduledFinish,@UniqueRefID,@ProjectShortName,@ProjectName,@FilePath,@ProjectFileType,@Udf01type, @Udf02type, @Udf03type,@Udf04type, @Udf05type, @Udf06type, @Udf07type, @Udf08type,@Udf09type, @Udf010type, @Udf01Code, @Udf02Code, @Udf03Code,@Udf04Code, @Udf05Code, @Udf06Code, @Udf07Code, @Udf08Code,@Udf09Code, @Udf010Code)";

                                using (var cmd = conn.CreateCommand())
                                {
                                    cmd.CommandText = sqlcmd;
                                    initTaskCommandParams(cmd);

                                    foreach (TaskTable taskRecord in taskRecordsList)
                                    {
                                        setTaskCommandParams(cmd, taskRecord);
                                        cmd.ExecuteNonQuery();
                                    }

                                }

                                // Commits only the inserts. There is no delete in this method, so
                                // rows of these projects that are absent from activityList remain.
                                transaction.Commit();

                                context.SaveChangesAsync();
                            }
                            catch (System.Exception e)
                            {
                                transaction.Rollback();
                                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                            }
                        }

                        conn.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Does the same delete-then-insert replacement as AddTasks, but runs synchronously and
        /// takes the project type as an argument instead of reading it from the first task.
        /// </summary>
        public void DeleteTasksAfterUDF(IEnumerable<ProjectTask> activityList, string projectType)
        {
            try
            {
                // Distinct project GUIDs of the incoming tasks, as in AddTasks. A null GUID is
                // later bound as an empty string.
                IEnumerable<string> activityProjGUIDs = activityList.GroupBy(t => t.ProjGUID).Select(x => x.FirstOrDefault().ProjGUID);
                List<TaskTable> taskRecordsList = new List<TaskTable>();

                using (var context = new ImportDBContext())
                {
                    CheckDatabaseError(context);

                    string cnnString = context.Database.Connection.ConnectionString;
                    using (SQLiteConnection conn = new SQLiteConnection(cnnString))
                    {
                        // Opens synchronously, so the caller blocks until all database work is
                        // finished.
                        conn.Open();

                        #region Delete if any

                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                // When activityList is empty, nothing is deleted and the insert
                                // loop below runs zero times, so the commit has no effect.
                                if (activityProjGUIDs.Count() > 0)
                                {
                                    using (SQLiteCommand cmd = conn.CreateCommand())
                                    {
                                        string projGUIDs = addProjGuidParams(cmd, activityProjGUIDs);

                                        // The comparison uses the projectType argument. A value
                                        // other than the MPP name, including null, takes the
                                        // 'N'-only delete.
                                        if (projectType != ProjectTypes.MPP.ToString())
                                        {
                                            cmd.CommandText = "Delete from [TaskTables] where ProjGUID IN (" + projGUIDs + ") AND ProjectFlagNode == 'N'";
                                        }
                                        else //MSP
                                        {
                                            cmd.CommandText = "Delete from [TaskTables] where ProjGUID IN (" + projGUIDs + ") AND ProjectFlagNode NOT IN ('F','P') ";
                                        }

                                        cmd.ExecuteNonQuery();

                                    }
                                }
                                #endregion Delete if any

                                // Insert again after UDF, in the delete's transaction, so a failed
                                // insert keeps the old rows.
                                foreach (ProjectTask activity in activityList)
                                {
                                    TaskTable taskRecord = GetTaskTableItem(activity);
                                    taskRecordsList.Add(taskRecord);
                                }

                                // The insert text must match the one in AddTasks and UpdateTasks
                                // column for column.
                                string sqlcmd = "INSERT INTO [TaskTables] ([ActivityCalendar] , [ActivityPercentCompleteType] , [ActivityResources] , [ActivityStatus] , [ActualDuration] , [ActualFinish] , [ActualLaborUnit] , [ActualNonLabourUnit] , [ActualStart] , [AddedBy] , [Critical] , [AtCompletionLaborUnit] ,[AtCompletionNonlaborUnit] ,[BaselineDuration] , [BaselineFinishDate] , [BaselineStartDate] , [BaselingLaborUnit] , [BaselingNonlaborUnit] , [BudgetLaborUnit] , [BudgetNonlaborUnit] , [Completion] , [DateAdded] , [DurationType] , [EarlyFinish] , [EarlyStart] , [Finish] , [FloatPath] , [FreeFloat] , [LastUpdated] , [LateFinish] , [LateStart] , [OriginalDuration] , [ParentWBS] , [PercentComplete] , [PredecessorList] , [PrimaryConstraint_Date] , [PrimaryConstraint_Type] , [PrimaryResourceName] , [ProjectFlagNode] , [ProjectID] , [ProjGUID] , [RemainingDuration] , [RemainingLaborUnit] , [RemainingNonlaborUnit] , [ResourceID] , [Start] , [SuccessorList] , [TaskId] , [TaskName] , [TaskWbsId] , [TotalFloat] , [WBSCode] , [WbsID] , [WBSName] , [ProjectType],[ScheduledStart],[ScheduledFinish],[UniqueRefID],[ProjectShortName],[ProjectName],[FilePath],[ProjectFileType],";
                                sqlcmd += "[Udf01type], [Udf02type], [Udf03type],[Udf04type], [Udf05type], [Udf06type], [Udf07type], [Udf08type],[Udf09type], [Udf010type], [Udf01Code], [Udf02Code], [Udf03Code],[Udf04Code], [Udf05Code], [Udf06Code], [Udf07Code], [Udf08Code],[Udf09Code], [Udf010Code] ) ";
                                sqlcmd += "VALUES(@ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources ,@ActivityStatus ,@ActualDuration ,@ActualFinish ,@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy ,@Critical ,@AtCompletionLaborUnit ,@AtCompletionNonlaborUnit ,@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate ,@BaselingLaborUnit ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit ,@Completion ,@DateAdded ,@DurationType ,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath ,@FreeFloat ,@LastUpdated ,@LateFinish ,@LateStart ,@OriginalDuration ,@ParentWBS ,@PercentComplete ,@PredecessorList ,@PrimaryConstraint_Date ,@PrimaryConstraint_Type ,@PrimaryResourceName ,@ProjectFlagNode ,@ProjectID ,@ProjGUID ,@RemainingDuration ,@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start ,@SuccessorList ,@TaskId ,@TaskName ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID ,@WBSName ,@ProjectType,@ScheduledStart,@ScheduledFinish,@UniqueRefID,@ProjectShortName,@ProjectName,@FilePath,@ProjectFileType,@Udf01type, @Udf02type, @Udf03type,@Udf04type, @Udf05type, @Udf06type, @Udf07type, @Udf08type,@Udf09type, @Udf010type, @Udf01Code, @Udf02Code, @Udf03Code,@Udf04Code, @Udf05Code, @Udf06Code, @Udf07Code, @Udf08Code,@Udf09Code, @Udf010Code)";

                                using (SQLiteCommand cmd = conn.CreateCommand())
                                {
                                    cmd.CommandText = sqlcmd;
                                    initTaskCommandParams(cmd);

                                    // Each record reuses the one prepared command. Any failed row
                                    // rolls back the delete as well, as the comment above says.
                                    foreach (TaskTable taskRecord in taskRecordsList)
                                    {
                                        setTaskCommandParams(cmd, taskRecord);
                                        cmd.ExecuteNonQuery();
                                    }
                                }

                                transaction.Commit();

                                context.SaveChangesAsync();
                            }
                            catch (System.Exception e)
                            {
                                transaction.Rollback();
                                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                            }
                        }

                        // Reached only when no exception leaves the transaction block. On an
                        // exception, the using block disposes the connection instead.
                        conn.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion IDataManager implementation

        #region Utilities

        /// <summary>
        /// Builds a partial TaskTable with only TaskId, WbsID and the ten type and ten code UDF
        /// values copied across. All other fields keep their default values, which is enough for
        /// the UDF UPDATE but not for an insert.
        /// </summary>
        private TaskTable UpdateTaskTableItem(ProjectTask activity)
        {
            TaskTable taskTable = new TaskTable();
            taskTable.TaskId = activity.TaskId;
            taskTable.WbsID = activity.WbsID;
            taskTable.Udf01Type = activity.UDF01_TYPE;
            taskTable.Udf02Type = activity.UDF02_TYPE;
            taskTable.Udf03Type = activity.UDF03_TYPE;
            taskTable.Udf04Type = activity.UDF04_TYPE;
            taskTable.Udf05Type = activity.UDF05_TYPE;
            taskTable.Udf06Type = activity.UDF06_TYPE;
            taskTable.Udf07Type = activity.UDF07_TYPE;
            taskTable.Udf08Type = activity.UDF08_TYPE;
            taskTable.Udf09Type = activity.UDF09_TYPE;
            taskTable.Udf010Type = activity.UDF010_TYPE;
            taskTable.Udf01Code = activity.UDF01_CODE;
            taskTable.Udf02Code = activity.UDF02_CODE;
            taskTable.Udf03Code = activity.UDF03_CODE;
            taskTable.Udf04Code = activity.UDF04_CODE;
            taskTable.Udf05Code = activity.UDF05_CODE;
            taskTable.Udf06Code = activity.UDF06_CODE;
            taskTable.Udf07Code = activity.UDF07_CODE;
            taskTable.Udf08Code = activity.UDF08_CODE;
            taskTable.Udf09Code = activity.UDF09_CODE;
            taskTable.Udf010Code = activity.UDF010_CODE;

            return taskTable;
        }

        private static string addProjGuidParams(SQLiteCommand cmd, IEnumerable<string> projGuids)
        {
            List<string> paramNames = new List<string>();
            foreach (string projGuid in projGuids)
            {
                // The suffix is the number of names added so far, so the parameters are numbered
                // 0, 1, 2 and so on and never clash on one command.
                string paramName = "@ProjGUID" + paramNames.Count;
                // A null GUID is bound as an empty string, so it matches stored empty-string GUIDs
                // but not stored NULLs.
                cmd.Parameters.AddWithValue(paramName, projGuid ?? "");
                paramNames.Add(paramName);
            }
            // With no GUIDs this returns an empty string, which would make the IN clause invalid.
            // Every caller checks the count before calling.
            return String.Join(",", paramNames);
        }

        #region Initializers

        /// <summary>
        /// Registers the resource parameters with empty placeholders, and a null for the start
        /// date, so that setResourceCommandParams can assign them by name.
        /// </summary>
        private static void initResourceCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Resource_Name", "");
            cmd.Parameters.AddWithValue("@Resource_ID", "");
            cmd.Parameters.AddWithValue("@Role_Id", "");
            cmd.Parameters.AddWithValue("@Calendar_Id", "");
            cmd.Parameters.AddWithValue("@Resource_Type", "");
            cmd.Parameters.AddWithValue("@Resource_Start", null);
            cmd.Parameters.AddWithValue("@Max_Units", "");
            cmd.Parameters.AddWithValue("@Default_Units", "");
            cmd.Parameters.AddWithValue("@OverTime_Factor", "");
            cmd.Parameters.AddWithValue("@Standard_Rate", "");
            cmd.Parameters.AddWithValue("@Currency", "");
            cmd.Parameters.AddWithValue("@Calendar", "");
            cmd.Parameters.AddWithValue("@Primary_Role", "");
            cmd.Parameters.AddWithValue("@Unit_Of_Measure", "");
            cmd.Parameters.AddWithValue("@Resource_Code", "");
            cmd.Parameters.AddWithValue("@Title", "");
            cmd.Parameters.AddWithValue("@Employee_Code", "");
            cmd.Parameters.AddWithValue("@Office_Phone", "");
            cmd.Parameters.AddWithValue("@Email_Address", "");
            cmd.Parameters.AddWithValue("@Parent_Resource_Id", "");
            cmd.Parameters.AddWithValue("@Tasks_ID", "");
            cmd.Parameters.AddWithValue("@Cost_Unit_Of_Resource", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }

        /// <summary>
        /// Registers the parameters for a successor-relationship row. The date fields get null
        /// placeholders and the rest get empty strings.
        /// </summary>
        private static void initSuccCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Lags", "");
            cmd.Parameters.AddWithValue("@Relations", "");
            cmd.Parameters.AddWithValue("@Successor", "");
            cmd.Parameters.AddWithValue("@Lag", "");
            cmd.Parameters.AddWithValue("@Activity_ID", "");
            cmd.Parameters.AddWithValue("@Activity_Name", "");
            cmd.Parameters.AddWithValue("@Activity_Status", "");
            cmd.Parameters.AddWithValue("@Resource_Name", "");
            cmd.Parameters.AddWithValue("@Critical", "");
            cmd.Parameters.AddWithValue("@Driving", "");
            cmd.Parameters.AddWithValue("@Start", null);
            cmd.Parameters.AddWithValue("@Finish", null);
            cmd.Parameters.AddWithValue("@Early_Start", null);
            cmd.Parameters.AddWithValue("@Early_Finish", null);
            cmd.Parameters.AddWithValue("@Late_Start", null);
            cmd.Parameters.AddWithValue("@Late_Finish", null);
            cmd.Parameters.AddWithValue("@Free_Float", "");
            cmd.Parameters.AddWithValue("@Total_Float", "");
            cmd.Parameters.AddWithValue("@WBS_Name", "");
            cmd.Parameters.AddWithValue("@Tasks_ID", "");
            cmd.Parameters.AddWithValue("@Remaining_Duration", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }

        private static void initPredCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Lags", "");
            cmd.Parameters.AddWithValue("@Relations", "");
            cmd.Parameters.AddWithValue("@Predecessor", "");
            cmd.Parameters.AddWithValue("@Lag", "");
            cmd.Parameters.AddWithValue("@Activity_ID", "");
            cmd.Parameters.AddWithValue("@Activity_Name", "");
            cmd.Parameters.AddWithValue("@Activity_Status", "");
            cmd.Parameters.AddWithValue("@Resource_Name", "");
            cmd.Parameters.AddWithValue("@Critical", "");
            cmd.Parameters.AddWithValue("@Driving", "");
            cmd.Parameters.AddWithValue("@Start", null);
            cmd.Parameters.AddWithValue("@Finish", null);
            cmd.Parameters.AddWithValue("@Early_Start", null);
            cmd.Parameters.AddWithValue("@Early_Finish", null);
            cmd.Parameters.AddWithValue("@Late_Start", null);
            cmd.Parameters.AddWithValue("@Late_Finish", null);
            cmd.Parameters.AddWithValue("@Free_Float", "");
            cmd.Parameters.AddWithValue("@Total_Float", "");
            cmd.Parameters.AddWithValue("@WBS_Name", "");
            cmd.Parameters.AddWithValue("@Tasks_ID", "");
            cmd.Parameters.AddWithValue("@Remaining_Duration", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }

        /// <summary>
        /// Registers the five parameters for an activity-code (UDF) row, each starting as an empty
        /// string.
        /// </summary>
        private static void initUdfCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@task_id", "");
            cmd.Parameters.AddWithValue("@actv_code_type_scope", "");
            cmd.Parameters.AddWithValue("@actv_code_type", "");
            cmd.Parameters.AddWithValue("@actv_code_name", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }

        private static void initUserCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@UserId", "");
            cmd.Parameters.AddWithValue("@UserName", "");
            cmd.Parameters.AddWithValue("@Password", "");
            cmd.Parameters.AddWithValue("@Role", "");
            cmd.Parameters.AddWithValue("@DBConnection", "");
        }

        /// <summary>
        /// Overwrites each user parameter by name, so initUserCommandParams must already have run
        /// on this command.
        /// </summary>
        private static void setUserCommandParams(SQLiteCommand cmd, User user)
        {
            cmd.Parameters["@UserId"].Value = user.UserId;
            cmd.Parameters["@UserName"].Value = user.UserName;
            cmd.Parameters["@Password"].Value = user.Password;
            cmd.Parameters["@Role"].Value = user.Role;
            cmd.Parameters["@DBConnection"].Value = user.DBConnection;
        }
        /// <summary>
        /// Registers every parameter of the task INSERT. Date columns start as null and the others
        /// as empty strings, and setTaskCommandParams later overwrites them by name for each
        /// record.
        /// </summary>
        private static void initTaskCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@ActivityCalendar", "");
            cmd.Parameters.AddWithValue("@ActivityResources", "");
            cmd.Parameters.AddWithValue("@ActivityStatus", "");
            cmd.Parameters.AddWithValue("@ActualDuration", "");
            // Date-valued parameters are seeded with null rather than an empty string.
            cmd.Parameters.AddWithValue("@ActualFinish", null);
            cmd.Parameters.AddWithValue("@ActualLaborUnit", "");
            cmd.Parameters.AddWithValue("@ActualNonLabourUnit", "");
            cmd.Parameters.AddWithValue("@ActualStart", null);
            cmd.Parameters.AddWithValue("@AddedBy", "");
            cmd.Parameters.AddWithValue("@Critical", "");
            cmd.Parameters.AddWithValue("@AtCompletionLaborUnit", "");
            cmd.Parameters.AddWithValue("@AtCompletionNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@BaselineDuration", "");
            cmd.Parameters.AddWithValue("@BaselineFinishDate", null);
            cmd.Parameters.AddWithValue("@BaselineStartDate", null);
            cmd.Parameters.AddWithValue("@BaselingLaborUnit", "");
            cmd.Parameters.AddWithValue("@BaselingNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@BudgetLaborUnit", "");
            cmd.Parameters.AddWithValue("@BudgetNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@Completion", "");
            cmd.Parameters.AddWithValue("@DateAdded", null);
            cmd.Parameters.AddWithValue("@DurationType", "");
            cmd.Parameters.AddWithValue("@EarlyFinish", null);
            cmd.Parameters.AddWithValue("@EarlyStart", null);
            cmd.Parameters.AddWithValue("@Finish", null);
            cmd.Parameters.AddWithValue("@FloatPath", "");
            cmd.Parameters.AddWithValue("@FreeFloat", "");
            cmd.Parameters.AddWithValue("@LastUpdated", null);
            cmd.Parameters.AddWithValue("@LateFinish", null);
            cmd.Parameters.AddWithValue("@LateStart", null);
            cmd.Parameters.AddWithValue("@OriginalDuration", "");
            cmd.Parameters.AddWithValue("@ParentWBS", "");
            cmd.Parameters.AddWithValue("@PercentComplete", "");
            cmd.Parameters.AddWithValue("@PredecessorList", "");
            cmd.Parameters.AddWithValue("@PrimaryConstraint_Date", null);
            cmd.Parameters.AddWithValue("@PrimaryConstraint_Type", "");
            cmd.Parameters.AddWithValue("@PrimaryResourceName", "");
            cmd.Parameters.AddWithValue("@ProjectFlagNode", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
            cmd.Parameters.AddWithValue("@ProjGUID", "");
            cmd.Parameters.AddWithValue("@RemainingDuration", "");
            cmd.Parameters.AddWithValue("@RemainingLaborUnit", "");
            cmd.Parameters.AddWithValue("@RemainingNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@ResourceID", "");
            cmd.Parameters.AddWithValue("@Start", null);
            cmd.Parameters.AddWithValue("@SuccessorList", "");
            cmd.Parameters.AddWithValue("@TaskId", "");
            cmd.Parameters.AddWithValue("@TaskName", "");
            cmd.Parameters.AddWithValue("@TaskWbsId", "");
            cmd.Parameters.AddWithValue("@TotalFloat", "");
            cmd.Parameters.AddWithValue("@WBSCode", "");
            cmd.Parameters.AddWithValue("@WbsID", "");
            cmd.Parameters.AddWithValue("@WBSName", "");
            cmd.Parameters.AddWithValue("@ProjectType", "");
            cmd.Parameters.AddWithValue("@ActivityPercentCompleteType", "");
            cmd.Parameters.AddWithValue("@ScheduledStart", null);
            cmd.Parameters.AddWithValue("@ScheduledFinish", null);
            cmd.Parameters.AddWithValue("@UniqueRefID", "");
            cmd.Parameters.AddWithValue("@ProjectShortName", "");
            cmd.Parameters.AddWithValue("@ProjectName", "");
            cmd.Parameters.AddWithValue("@FilePath", "");
            cmd.Parameters.AddWithValue("@ProjectFileType", "");
            cmd.Parameters.AddWithValue("@Udf01Type", "");
            cmd.Parameters.AddWithValue("@Udf02Type", "");
            cmd.Parameters.AddWithValue("@Udf03Type", "");
            cmd.Parameters.AddWithValue("@Udf04Type", "");
            cmd.Parameters.AddWithValue("@Udf05Type", "");
            cmd.Parameters.AddWithValue("@Udf06Type", "");
            cmd.Parameters.AddWithValue("@Udf07Type", "");
            cmd.Parameters.AddWithValue("@Udf08Type", "");
            cmd.Parameters.AddWithValue("@Udf09Type", "");
            cmd.Parameters.AddWithValue("@Udf010Type", "");
            cmd.Parameters.AddWithValue("@Udf01Code", "");
            cmd.Parameters.AddWithValue("@Udf02Code", "");
            cmd.Parameters.AddWithValue("@Udf03Code", "");
            cmd.Parameters.AddWithValue("@Udf04Code", "");
            cmd.Parameters.AddWithValue("@Udf05Code", "");
            cmd.Parameters.AddWithValue("@Udf06Code", "");
            cmd.Parameters.AddWithValue("@Udf07Code", "");
            cmd.Parameters.AddWithValue("@Udf08Code", "");
            cmd.Parameters.AddWithValue("@Udf09Code", "");
            cmd.Parameters.AddWithValue("@Udf010Code", "");
        }

        /// <summary>
        /// Registers only the twenty UDF parameters used by the UDF UPDATE. UpdateTasks adds the
        /// key parameters itself.
        /// </summary>
        private static void updateTaskCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Udf01Type", "");
            cmd.Parameters.AddWithValue("@Udf02Type", "");
            cmd.Parameters.AddWithValue("@Udf03Type", "");
            cmd.Parameters.AddWithValue("@Udf04Type", "");
            cmd.Parameters.AddWithValue("@Udf05Type", "");
            cmd.Parameters.AddWithValue("@Udf06Type", "");
            cmd.Parameters.AddWithValue("@Udf07Type", "");
            cmd.Parameters.AddWithValue("@Udf08Type", "");
            cmd.Parameters.AddWithValue("@Udf09Type", "");
            cmd.Parameters.AddWithValue("@Udf010Type", "");
            cmd.Parameters.AddWithValue("@Udf01Code", "");
            cmd.Parameters.AddWithValue("@Udf02Code", "");
            cmd.Parameters.AddWithValue("@Udf03Code", "");
            cmd.Parameters.AddWithValue("@Udf04Code", "");
            cmd.Parameters.AddWithValue("@Udf05Code", "");
            cmd.Parameters.AddWithValue("@Udf06Code", "");
            cmd.Parameters.AddWithValue("@Udf07Code", "");
            cmd.Parameters.AddWithValue("@Udf08Code", "");
            cmd.Parameters.AddWithValue("@Udf09Code", "");
            cmd.Parameters.AddWithValue("@Udf010Code", "");
        }
        #endregion Initializers

        #region Setters

        /// <summary>
        /// Copies a ResourceTable into the parameters registered by initResourceCommandParams, one
        /// by one by name.
        /// </summary>
        private static void setResourceCommandParams(SQLiteCommand cmd, ResourceTable resource)
        {
            cmd.Parameters["@Resource_Name"].Value = resource.Resource_Name;
            cmd.Parameters["@Resource_ID"].Value = resource.Resource_ID;
            cmd.Parameters["@Role_Id"].Value = resource.Role_Id;
            cmd.Parameters["@Calendar_Id"].Value = resource.Calendar_Id;
            cmd.Parameters["@Resource_Type"].Value = resource.Resource_Type;
            cmd.Parameters["@Resource_Start"].Value = resource.Resource_Start;
            cmd.Parameters["@Max_Units"].Value = resource.Max_Units;
            cmd.Parameters["@Default_Units"].Value = resource.Default_Units;
            cmd.Parameters["@OverTime_Factor"].Value = resource.OverTime_Factor;
            cmd.Parameters["@Standard_Rate"].Value = resource.Standard_Rate;
            cmd.Parameters["@Currency"].Value = resource.Currency;
            cmd.Parameters["@Calendar"].Value = resource.Calendar;
            cmd.Parameters["@Primary_Role"].Value = resource.Primary_Role;
            cmd.Parameters["@Unit_Of_Measure"].Value = resource.Unit_Of_Measure;
            cmd.Parameters["@Resource_Code"].Value = resource.Resource_Code;
            cmd.Parameters["@Title"].Value = resource.Title;
            cmd.Parameters["@Employee_Code"].Value = resource.Employee_Code;
            cmd.Parameters["@Office_Phone"].Value = resource.Office_Phone;
            cmd.Parameters["@Email_Address"].Value = resource.Email_Address;
            cmd.Parameters["@Parent_Resource_Id"].Value = resource.Parent_Resource_Id;
            // Reads TaskId through the Tasks reference, so every resource passed in needs Tasks to
            // be non-null.
            cmd.Parameters["@Tasks_ID"].Value = resource.Tasks.TaskId;
            cmd.Parameters["@Cost_Unit_Of_Resource"].Value = resource.Cost_Unit_Of_Resource;
            cmd.Parameters["@ProjectID"].Value = resource.ProjectID;
        }

        #endregion Setters
        #endregion Utilities
    }
}
