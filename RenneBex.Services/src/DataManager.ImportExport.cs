/*
 * Copies project tasks into the local SQLite database that ImportDBContext points at, and writes
 * user defined type and code values back to rows already stored there. ImportTask first turns each
 * ProjectTask into a TaskTable row. From the task's DataItem it also builds predecessor,
 * successor, resource and UDF rows, all held in memory. Only then does it open its own
 * SQLiteConnection on the context's connection string and, in one transaction, delete the
 * project's old rows and insert the new ones with one reused parameterized command per table.
 * ExportTask uses the same connection pattern to run an UPDATE of the twenty UDF columns for each
 * task, matched on TaskId and ProjGUID. Both methods are async void and log every exception
 * through _logger without rethrowing, so callers cannot await them or learn whether the write
 * succeeded.
 */
using Infragistics.Controls.Schedules;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneBex.Business;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Aspose.Tasks;
using Microsoft.Practices.EnterpriseLibrary.Common;
using SQLite.CodeFirst;
using System.Data.SqlTypes;
using Aspose.Tasks.Saving;
using System.Linq.Expressions;
using RenneBex.Infrastructure;
using Prism.Logging;
using System.Runtime.Caching;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// Importing tasks to local application database
        /// </summary>
        public async void ImportTask(IEnumerable<ProjectTask> activityList)
        {
            // This is the outermost guard. Any exception not caught further in, including one from
            // reading the first task below, is logged here and the method simply returns, since an
            // async void method gives the caller no task to observe.
            try
            {
                // The project id is taken from the first task only and later scopes the delete of
                // old rows, so all tasks in one call are expected to share a ProjGUID. If the list
                // is null or empty, this line throws before any database work and the outer catch
                // logs it.
                string _projectId = activityList.FirstOrDefault().ProjGUID;
                // The context supplies the connection string and is passed to the check below; the
                // rows themselves are written through raw SQLite commands, not through the
                // context.
                using (var context = new ImportDBContext())
                {
                    try
                    {
                        // This runs before any row is built or any table is touched, so anything
                        // it throws ends in the catch below and leaves the database as it was.
                        CheckDatabaseError(context);
                        // The project's earlier tasks are deleted before anything is inserted, so
                        // an import replaces the project's data instead of adding to it. The
                        // delete runs inside the insert transaction below. If the inserts fail
                        // and roll back, the old rows are kept.
                        if (activityList != null)
                        {
                            // Every row is gathered in memory and the whole activityList is parsed
                            // before the connection opens. An exception while mapping a task, such
                            // as a DataItem value of an unexpected type making an as-cast null,
                            // therefore aborts the import before the delete runs.
                            List<TaskTable> _tasks = new List<TaskTable>();
                            List<PredecessorTable> _predessors = new List<PredecessorTable>();
                            List<SuccessorTable> _successors = new List<SuccessorTable>();
                            List<ResourceTable> _resources = new List<ResourceTable>();
                            List<UDFTable> _udfTables = new List<UDFTable>();

                            foreach (var t in activityList)
                            {
                                // The TaskTable row is built first because the predecessor and
                                // successor rows below keep a reference to this same object in
                                // Tasks, and it is also handed to the resource mapping helper.
                                TaskTable _task = GetTaskTableItem(t);
                                if (t.DataItem != null)
                                {
                                    // The raw DataItem is stored through cacheMgr, keyed by the
                                    // task id string, before it is parsed, so it is cached even if
                                    // parsing below then throws.
                                    cacheMgr.SetCacheItem("TaskDataItemCache", t.TaskId.ToString(), t.DataItem);
                                    // DataItem comes in one of two shapes: a dictionary keyed by
                                    // PredSucTypes or one keyed by strings. Each as-cast yields
                                    // null for the other shape, so at most one of the two blocks
                                    // runs for a task, and a DataItem of any other type adds no
                                    // child rows.
                                    Dictionary<PredSucTypes, object> _myDictObj = t.DataItem as Dictionary<PredSucTypes, object>;
                                    if (_myDictObj != null)
                                    {
                                        foreach (var _item in _myDictObj)
                                        {
                                            // In this shape a Predecessor or Successor entry holds
                                            // a single PredSuccessorModel, using PredIds or
                                            // SuccIds as the linked ids. Because dictionary keys
                                            // are unique, a task gets at most one predecessor row
                                            // and one successor row from this shape.
                                            if (_item.Key.Equals(PredSucTypes.Predecessor))
                                            {
                                                var _myModel = _item.Value as PredSuccessorModel;
                                                var _newPred = new PredecessorTable
                                                {
                                                    Tasks = _task,
                                                    Lags = _myModel.Lag,
                                                    Relations = _myModel.PredType,
                                                    Predecessor = _myModel.PredIds,
                                                    ProjectID = t.ProjGUID
                                                };
                                                _predessors.Add(_newPred);
                                            }
                                            else if (_item.Key.Equals(PredSucTypes.Successor))
                                            {
                                                var _myModel = _item.Value as PredSuccessorModel;
                                                var _newSucc = new SuccessorTable
                                                {
                                                    Tasks = _task,
                                                    Lags = _myModel.Lag,
                                                    Relations = _myModel.PredType,
                                                    Successor = _myModel.SuccIds,
                                                    ProjectID = t.ProjGUID
                                                };
                                                _successors.Add(_newSucc);
                                            }
                                            else if (_item.Key.Equals(PredSucTypes.Resource))
                                            {
                                                // Resource and Udf entries hold lists and add one
                                                // row per element, so an empty list adds none. A
                                                // value that is not a list of that type makes the
                                                // cast null and the foreach throw.
                                                var _myModel = _item.Value as List<ResourcesModel>;
                                                foreach (var h in _myModel)
                                                {
                                                    var _myTable = MapResourceDetails(_task, h);
                                                    _resources.Add(_myTable);
                                                }
                                            }
                                            else if (_item.Key.Equals(PredSucTypes.Udf))
                                            {
                                                var _myModel = _item.Value as List<UDFActivityCodeModel>;
                                                foreach (var h in _myModel)
                                                {
                                                    // The UDF row takes Task_Id from the code model
                                                    // itself, not from the surrounding task; only
                                                    // ProjectID comes from the task.
                                                    var _myTable = new UDFTable
                                                    {
                                                        Task_Id = h.TaskId,
                                                        Actv_code_type = h.ActivityType,
                                                        Actv_code_name = h.ActivityCode,
                                                        Actv_code_type_scope = h.ActivityScopeType,
                                                        ProjectID = t.ProjGUID
                                                    };
                                                    _udfTables.Add(_myTable);
                                                }
                                            }
                                        }
                                    }
                                    // In the string-keyed shape every key holds a list, so
                                    // Predecessors and Successors can add several rows per task
                                    // here. Key matching is case-sensitive string equality, and
                                    // keys other than the four named are ignored.
                                    Dictionary<string, object> _myObj = t.DataItem as Dictionary<string, object>;
                                    if (_myObj != null)
                                    {
                                        foreach (var _item in _myObj)
                                        {
                                            if (_item.Key.Equals("Predecessors"))
                                            {
                                                var _myModel = _item.Value as List<PredecessorSuccessorModel>;
                                                foreach (var h in _myModel)
                                                {
                                                    // Here the row mapping is left to
                                                    // MapPredecessorDetails and MapSuccessorDetails,
                                                    // while the enum-keyed shape above builds its rows
                                                    // inline.
                                                    var _newPred = MapPredecessorDetails(_task, h);
                                                    _predessors.Add(_newPred);
                                                }
                                            }
                                            else if (_item.Key.Equals("Successors"))
                                            {
                                                var _myModel = _item.Value as List<PredecessorSuccessorModel>;
                                                foreach (var h in _myModel)
                                                {
                                                    var _newSucc = MapSuccessorDetails(_task, h);
                                                    _successors.Add(_newSucc);
                                                }
                                            }
                                            else if (_item.Key.Equals("Resources"))
                                            {
                                                // The same ResourcesModel list and
                                                // MapResourceDetails helper serve both DataItem
                                                // shapes, so resource rows are built the same way
                                                // whichever shape a task came in.
                                                var _myModel = _item.Value as List<ResourcesModel>;
                                                foreach (var h in _myModel)
                                                {
                                                    var _myTable = MapResourceDetails(_task, h);
                                                    _resources.Add(_myTable);
                                                }
                                            }
                                            else if (_item.Key.Equals("UdfLinks"))
                                            {
                                                var _myModel = _item.Value as List<UDFActivityCodeModel>;
                                                foreach (var h in _myModel)
                                                {
                                                    var _myTable = new UDFTable
                                                    {
                                                        Task_Id = h.TaskId,
                                                        Actv_code_type = h.ActivityType,
                                                        Actv_code_name = h.ActivityCode,
                                                        Actv_code_type_scope = h.ActivityScopeType,
                                                        ProjectID = t.ProjGUID
                                                    };
                                                    _udfTables.Add(_myTable);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Every task gets a TaskTable row, whether or not it had a
                                // DataItem.
                                _tasks.Add(_task);
                            }
                            #region Sqllite Insertion

                            // SQLite pairs the column list and the VALUES list by position, so
                            // both must stay in the same order. The @ names are bound through the
                            // command parameters prepared by initTaskCommandParams and
                            // setTaskCommandParams, so a column added here needs a matching
                            // parameter there.
                            string _actvQuery = @"INSERT INTO [TaskTables] ([ActivityCalendar] , [ActivityPercentCompleteType] , [ActivityResources] , [ActivityStatus] , [ActualDuration] , [ActualFinish] , [ActualLaborUnit] , [ActualNonLabourUnit] , [ActualStart] , [AddedBy] , [Critical] , [AtCompletionLaborUnit] ,[AtCompletionNonlaborUnit] ,[BaselineDuration] , [BaselineFinishDate] , [BaselineStartDate] , [BaselingLaborUnit] , [BaselingNonlaborUnit] , [BudgetLaborUnit] , [BudgetNonlaborUnit] , [Completion] , [DateAdded] , [DurationType] , [EarlyFinish] , [EarlyStart] , [Finish] , [FloatPath] , [FreeFloat] , [LastUpdated] , [LateFinish] , [LateStart] , [OriginalDuration] , [ParentWBS] , [PercentComplete] , [PredecessorList] , [PrimaryConstraint_Date] , [PrimaryConstraint_Type] , [PrimaryResourceName] , [ProjectFlagNode] , [ProjectID] , [ProjGUID] , [RemainingDuration] , [RemainingLaborUnit] , [RemainingNonlaborUnit] , [ResourceID] , [Start] , [SuccessorList] , [TaskId] , [TaskName] , [TaskWbsId] , [TotalFloat] , [WBSCode] , [WbsID] , [WBSName] , [ProjectType],[ScheduledStart],[ScheduledFinish],[UniqueRefID],[ProjectShortName],[ProjectName],[FilePath] ,[ProjectFileType] , ";
                            // User defined values occupy ten type and ten code columns, numbered
                            // Udf01 to Udf09 and then Udf010. These are the same columns the
                            // ExportTask UPDATE writes.
                            _actvQuery = _actvQuery + "[Udf01Type], [Udf02Type], [Udf03Type], [Udf04Type], [Udf05Type], [Udf06Type], [Udf07Type], [Udf08Type], [Udf09Type], [Udf010Type], [Udf01Code], [Udf02Code], [Udf03Code], [Udf04Code], [Udf05Code], [Udf06Code], [Udf07Code], [Udf08Code], [Udf09Code], [Udf010Code] )";
                            _actvQuery = _actvQuery + "VALUES(@ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources ,@ActivityStatus ,@ActualDuration ,@ActualFinish ,@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy ,@Critical ,@AtCompletionLaborUnit ,@AtCompletionNonlaborUnit ,@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate ,@BaselingLaborUnit ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit ,@Completion ,@DateAdded ,@DurationType ,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath ,@FreeFloat ,@LastUpdated ,@LateFinish ,@LateStart ,@OriginalDuration ,@ParentWBS ,@PercentComplete ,@PredecessorList ,@PrimaryConstraint_Date ,@PrimaryConstraint_Type ,@PrimaryResourceName ,@ProjectFlagNode ,@ProjectID ,@ProjGUID ,@RemainingDuration ,@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start ,@SuccessorList ,@TaskId ,@TaskName ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID ,@WBSName ,@ProjectType,@ScheduledStart,@ScheduledFinish,@UniqueRefID,@ProjectShortName,@ProjectName,@FilePath,@ProjectFileType,";
                            _actvQuery = _actvQuery + "@Udf01Type, @Udf02Type, @Udf03Type, @Udf04Type, @Udf05Type, @Udf06Type, @Udf07Type, @Udf08Type, @Udf09Type, @Udf010Type, @Udf01Code, @Udf02Code, @Udf03Code, @Udf04Code, @Udf05Code, @Udf06Code, @Udf07Code, @Udf08Code, @Udf09Code, @Udf010Code )";

                            // Predecessor and successor inserts use identical column lists except
                            // for the Predecessor or Successor column. Both carry ProjectID so the
                            // delete can find the rows again.
                            string _predQuery = "INSERT INTO [PredecessorTables] ([Lags],[Relations],[Predecessor],[Lag],[Activity_ID],[Activity_Name],[Activity_Status],[Resource_Name],[Critical],[Driving],[Start],[Finish],[Early_Start],[Early_Finish],[Late_Start],[Late_Finish],[Free_Float],[Total_Float],[Remaining_Duration],[WBS_Name],[Tasks_ID],[ProjectID])";
                            _predQuery = _predQuery + "VALUES(@Lags,@Relations,@Predecessor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Tasks_ID,@ProjectID)";

                            string _succQuery = "INSERT INTO [SuccessorTables] ([Lags],[Relations],[Successor],[Lag],[Activity_ID],[Activity_Name],[Activity_Status],[Resource_Name],[Critical],[Driving],[Start],[Finish],[Early_Start],[Early_Finish],[Late_Start],[Late_Finish],[Free_Float],[Total_Float],[Remaining_Duration],[WBS_Name],[Tasks_ID],[ProjectID])";
                            _succQuery = _succQuery + "VALUES(@Lags,@Relations,@Successor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Tasks_ID,@ProjectID)";

                            string _rescQuery = "INSERT INTO [ResourceTables] ([Resource_Name],[Resource_ID],[Role_Id],[Calendar_Id],[Resource_Type],[Resource_Start],[Max_Units],[Default_Units],[OverTime_Factor],[Standard_Rate],[Cost_Unit_Of_Resource],[Currency],[Calendar],[Primary_Role],[Unit_Of_Measure],[Resource_Code],[Title],[Employee_Code],[Office_Phone],[Email_Address],[Parent_Resource_Id],[Tasks_ID],[ProjectID])";
                            _rescQuery = _rescQuery + "VALUES(@Resource_Name,@Resource_ID,@Role_Id,@Calendar_Id,@Resource_Type,@Resource_Start,@Max_Units,@Default_Units,@OverTime_Factor,@Standard_Rate,@Cost_Unit_Of_Resource,@Currency,@Calendar,@Primary_Role,@Unit_Of_Measure,@Resource_Code,@Title,@Employee_Code,@Office_Phone,@Email_Address,@Parent_Resource_Id,@Tasks_ID,@ProjectID)";

                            // UDF rows also carry ProjectID, which is the only column the delete
                            // uses to find them.
                            string _udfQuery = "INSERT INTO [UDFTables] ([task_id],[actv_code_type_scope],[actv_code_type],[actv_code_name],[ProjectID])";
                            _udfQuery = _udfQuery + "VALUES(@task_id,@actv_code_type_scope,@actv_code_type,@actv_code_name,@ProjectID)";

                            // This separate connection, owned and closed by this method, lets the
                            // delete and all inserts share one explicit transaction.
                            using (SQLiteConnection sqllitecon = new SQLiteConnection(context.Database.Connection.ConnectionString))
                            {
                                sqllitecon.Open();
                                // SQLite transactions belong to the connection, so the commands
                                // created below run inside this transaction without being assigned
                                // to it.
                                using (var trans = sqllitecon.BeginTransaction())
                                {
                                    try
                                    {
                                        using (SQLiteCommand delCommand = sqllitecon.CreateCommand())
                                        {
                                            // Child tables are matched on their ProjectID column
                                            // and TaskTables on ProjGUID. All five statements
                                            // share the single @ProjectID value, which is the
                                            // first task's ProjGUID. For example, importing tasks
                                            // of project A removes only rows tagged with A and
                                            // leaves rows of other projects untouched.
                                            delCommand.CommandText = "DELETE FROM [PredecessorTables] WHERE [ProjectID] = @ProjectID; DELETE FROM [SuccessorTables] WHERE [ProjectID] = @ProjectID; DELETE FROM [ResourceTables] WHERE [ProjectID] = @ProjectID; DELETE FROM [UDFTables] WHERE [ProjectID] = @ProjectID; DELETE FROM [TaskTables] WHERE [ProjGUID] = @ProjectID;";
                                            delCommand.Parameters.AddWithValue("@ProjectID", _projectId);
                                            delCommand.ExecuteNonQuery();
                                        }
                                        // One command per table is reused for every row.
                                        // initTaskCommandParams is called once before the loop and
                                        // setTaskCommandParams before each ExecuteNonQuery, so the
                                        // SQL text is set once and only parameter values change
                                        // between rows.
                                        using (SQLiteCommand actvCommand = sqllitecon.CreateCommand())
                                        {
                                            actvCommand.CommandText = _actvQuery;
                                            initTaskCommandParams(actvCommand);

                                            foreach (var item in _tasks)
                                            {
                                                setTaskCommandParams(actvCommand, item);
                                                actvCommand.ExecuteNonQuery();
                                            }
                                        }
                                        // The remaining tables follow the same init-once,
                                        // set-per-row pattern, written in the order tasks,
                                        // predecessors, successors, resources, UDF codes. An empty
                                        // list just skips its loop.
                                        using (SQLiteCommand predCommand = sqllitecon.CreateCommand())
                                        {
                                            predCommand.CommandText = _predQuery;
                                            initPredCommandParams(predCommand);

                                            foreach (var item in _predessors)
                                            {
                                                setPredecessorCommandParams(predCommand, item);
                                                predCommand.ExecuteNonQuery();
                                            }
                                        }
                                        using (SQLiteCommand succCommand = sqllitecon.CreateCommand())
                                        {
                                            succCommand.CommandText = _succQuery;
                                            initSuccCommandParams(succCommand);

                                            foreach (var item in _successors)
                                            {
                                                setSuccessorCommandParams(succCommand, item);
                                                succCommand.ExecuteNonQuery();
                                            }
                                        }
                                        using (SQLiteCommand rescCommand = sqllitecon.CreateCommand())
                                        {
                                            rescCommand.CommandText = _rescQuery;
                                            initResourceCommandParams(rescCommand);

                                            foreach (var item in _resources)
                                            {
                                                setResourceCommandParams(rescCommand, item);
                                                rescCommand.ExecuteNonQuery();
                                            }
                                        }
                                        using (SQLiteCommand udfCommand = sqllitecon.CreateCommand())
                                        {
                                            udfCommand.CommandText = _udfQuery;
                                            initUdfCommandParams(udfCommand);

                                            foreach (var item in _udfTables)
                                            {
                                                setUdfCommandParams(udfCommand, item);
                                                udfCommand.ExecuteNonQuery();
                                            }
                                        }
                                        // Commit makes the delete and every insert visible
                                        // together. If any statement above throws, control jumps
                                        // to the catch and none of them is kept.
                                        trans.Commit();
                                        // SaveChangesAsync on the EF context is awaited only after
                                        // the raw transaction has committed, and it runs on the
                                        // context's own connection, outside that transaction.
                                        await context.SaveChangesAsync();
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed import is logged and rolled back, then the
                                        // method carries on normally; no exception reaches the
                                        // caller.
                                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                                        trans.Rollback();
                                    }
                                    sqllitecon.Close();
                                }
                            }
                            #endregion
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catches errors raised outside the transaction's own catch, among
                        // them any from the database check, row building or opening the
                        // connection, all of which occur before the delete.
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Updates the user defined types and codes of the tasks in local application database
        /// </summary>
        public async void ExportTask(IEnumerable<ProjectTask> activityList)
        {
            // As in ImportTask, failures are logged at three nesting levels and none is rethrown,
            // so the caller of this async void method gets no result.
            try
            {
                using (var _context = new ImportDBContext())
                {
                    try
                    {
                        CheckDatabaseError(_context);

                        // All UPDATEs run on one raw SQLite connection inside one transaction.
                        // Either every task's UDF values are written or, on an exception, none
                        // are.
                        using (SQLiteConnection sqllitecon = new SQLiteConnection(_context.Database.Connection.ConnectionString))
                        {
                            sqllitecon.Open();
                            using (var trans = sqllitecon.BeginTransaction())
                            {
                                try
                                {
                                    // With a null list nothing runs and Commit is never called;
                                    // the uncommitted transaction is disposed at the end of its
                                    // using block. An empty list commits a transaction with no
                                    // statements.
                                    if (activityList != null)
                                    {
                                        List<TaskTable> _tasks = new List<TaskTable>();
                                        foreach (var t in activityList)
                                        {
                                            // UpdateTaskTableItem builds the TaskTable row whose
                                            // UDF fields supply the values for the SET clause.
                                            var _myTable = UpdateTaskTableItem(t);
                                            _tasks.Add(_myTable);

                                            // Only the ten UDF type and ten UDF code columns
                                            // change. The WHERE clause needs both the task id and
                                            // the project GUID to match, so a task with no row
                                            // from an earlier import updates nothing, and no row
                                            // is inserted for it.
                                            string _actvQuery = @"UPDATE [TaskTables] SET Udf01type = @Udf01type, Udf02type = @Udf02type, Udf03type = @Udf03type,"
                                                                    + "Udf04type = @Udf04type, Udf05type = @Udf05type, Udf06type = @Udf06type, Udf07type = @Udf07type, Udf08type = @Udf08type,"
                                                                    + "Udf09type = @Udf09type, Udf010type = @Udf010type, Udf01Code = @Udf01Code, Udf02Code = @Udf02Code, Udf03Code = @Udf03Code,"
                                                                    + "Udf04Code = @Udf04Code, Udf05Code = @Udf05Code, Udf06Code = @Udf06Code, Udf07Code = @Udf07Code, Udf08Code = @Udf08Code," +
                                                                      "Udf09Code = @Udf09Code, Udf010Code = @Udf010Code Where TaskId = @WhereTaskId AND ProjGUID = @WhereProjGUID";

                                            using (SQLiteCommand actvCommand = sqllitecon.CreateCommand())
                                            {
                                                actvCommand.CommandText = _actvQuery;
                                                updateTaskCommandParams(actvCommand);
                                                // The WHERE values come from the current task t,
                                                // with TaskId bound as a string. They use their own
                                                // @Where names, separate from the SET parameters
                                                // handled by updateTaskCommandParams and
                                                // setUpdateTaskCommandParams.
                                                actvCommand.Parameters.AddWithValue("@WhereTaskId", Convert.ToString(t.TaskId));
                                                actvCommand.Parameters.AddWithValue("@WhereProjGUID", t.ProjGUID);

                                                foreach (var item in _tasks)
                                                {
                                                    setUpdateTaskCommandParams(actvCommand, item);
                                                    actvCommand.ExecuteNonQuery();
                                                }
                                            }
                                        }
                                        // Commit runs once, after every task has been processed,
                                        // so the whole batch of updates becomes visible together.
                                        trans.Commit();
                                        // As in ImportTask, this is awaited only after the commit
                                        // and runs outside the raw transaction.
                                        await _context.SaveChangesAsync();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // On any failure the whole batch of UPDATEs is rolled back,
                                    // and only the log records it.
                                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                                    trans.Rollback();
                                }
                            }
                            // The close runs after the transaction's using block has ended,
                            // whether it committed or rolled back.
                            sqllitecon.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catches failures outside the transaction's own catch, among them
                        // any from the database check, opening the connection or starting the
                        // transaction, before any UPDATE has run.
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
    }
}
