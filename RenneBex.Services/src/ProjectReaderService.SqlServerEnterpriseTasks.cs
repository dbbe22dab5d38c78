/*
 * Reads schedule data for each project in the list from its own SQL Server database and merges it
 * into one EnterpriseDBModel of tasks, predecessor rows, successor rows and resource assignments.
 * For each project, one connection is opened and the rate, calendar, role and resource tables are
 * loaded into a dictionary through GetResourceDetails. WBS rows and activity rows are then turned
 * into TaskTable objects, and the relationship and assignment queries are matched back to those
 * objects by task id. Failures after the lookups load are logged, and the tasks built so far are
 * still kept; a failure while opening or reading the first tables leaves the method with the
 * exception. The connection is disposed in a finally block before the next project starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using Prism.Logging;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        /// <summary>
        /// Gets the tasks from project sql.
        /// </summary>
        /// <param name="projectList">The project list.</param>
        /// <returns>EnterpriseDBModel.</returns>
        public EnterpriseDBModel GetTasksFromProjectSQL(List<ProjectTable> projectList)
        {
            // Accumulators shared across all projects; each project's rows are appended to these,
            // and they are placed in the returned model only after the loop ends.
            var returnObj = new EnterpriseDBModel();
            var tasks = new List<TaskTable>();
            var predecessors = new List<PredecessorTable>();
            var successors = new List<SuccessorTable>();
            var resources = new List<ResourceTable>();
            foreach (var project in projectList)
            {
                // Per-project state: projectTasks is the list that relationship and assignment
                // rows are matched against, and resourcesList maps a resource id to its details,
                // so ids never resolve against another project's database.
                var projectTasks = new List<TaskTable>();
                var resourcesList = new Dictionary<int, ResourcesModel>();
                // Each project carries its own connection string, so one call can read several
                // databases in turn.
                var sqlConnection = new SqlConnection(project.ConnectionString);
                try
                {
                    //fetch task details
                    var taskSql =
                        "SELECT WBS.WBS_ID AS PROJWBS_WBS_ID,P.sum_base_proj_id,P.proj_short_name,WBS.WBS_SHORT_NAME,WBS.WBS_NAME,WBS.PARENT_WBS_ID";
                    // The task query joins TASK, PROJWBS, PROJECT and CALENDAR through WHERE
                    // conditions, which act as inner joins: an activity whose WBS or calendar row
                    // is missing is not returned at all.
                    taskSql += ",WBS.PROJ_NODE_FLAG,T.RSRC_ID,T.TASK_ID,T.WBS_ID AS TASK_WBS_ID,T.PROJ_ID,T.TASK_CODE,T.TASK_NAME,T.TASK_TYPE,T.STATUS_CODE,T.restart_date,T.reend_date,T.TARGET_START_DATE,T.TARGET_END_DATE,T.TARGET_DRTN_HR_CNT";
                    taskSql +=
                        " ,T.DURATION_TYPE,T.REMAIN_DRTN_HR_CNT,T.CSTR_TYPE,T.CSTR_DATE,T.PHYS_COMPLETE_PCT,T.COMPLETE_PCT_TYPE,T.ACT_START_DATE,T.ACT_END_DATE,T.EARLY_START_DATE";
                    taskSql +=
                        ",T.EARLY_END_DATE,T.LATE_START_DATE,T.LATE_END_DATE,T.FREE_FLOAT_HR_CNT,T.TOTAL_FLOAT_HR_CNT,T.FLOAT_PATH,T.CREATE_USER,T.CREATE_DATE,C.CLNDR_NAME,T.DRIVING_PATH_FLAG";
                    taskSql +=
                        ",T.TARGET_WORK_QTY,T.TARGET_EQUIP_QTY,T.ACT_WORK_QTY,T.ACT_EQUIP_QTY,T.REMAIN_WORK_QTY,T.REMAIN_EQUIP_QTY";
                    // The project filter is sent as the @projId parameter rather than joined into
                    // the text; each per-project query below binds the same parameter name again
                    // on its own command.
                    taskSql +=
                        " FROM TASK T, PROJWBS WBS, PROJECT P, CALENDAR C WHERE P.PROJ_ID = @projId" +
                        " AND T.PROJ_ID = P.PROJ_ID AND T.WBS_ID = WBS.WBS_ID  AND C.CLNDR_ID = T.CLNDR_ID";

                    //task baseline dates
                    var taskBaseLineDatesSql = "SELECT T.WBS_ID, MIN(T.ACT_START_DATE) AS ACT_START_DATE, MIN(T.restart_date) AS TARGET_START_DATE,  MAX(T.ACT_END_DATE) AS ACT_END_DATE,  MAX(T.reend_date) AS TARGET_END_DATE FROM TASK T WHERE T.PROJ_ID = @projId GROUP BY T.WBS_ID";

                    //fetch summary details
                    var wbs = "SELECT P.PROJ_SHORT_NAME,WBS.SEQ_NUM,WBS.WBS_ID AS PROJWBS_WBS_ID,WBS.WBS_SHORT_NAME,WBS.WBS_NAME,WBS.PARENT_WBS_ID,WBS.PROJ_NODE_FLAG ";
                    // Summary query: every WBS node of the project with its parent id and
                    // project-node flag, used to build the summary rows ahead of the activities.
                    // It has no ORDER BY, so rows arrive in whatever order the server returns.
                    wbs += "From PROJWBS WBS, Project P WHERE WBS.PROJ_ID = @projId" +
                           " and WBS.PROJ_ID = P.PROJ_ID";

                     //fetch pred details
                    var predSql = "SELECT TP.TASK_ID as TASK_ID,";
                    // Each STUFF(... FOR XML PATH('')) pair builds a comma list: the subquery
                    // yields ",101,102" and STUFF drops the first character, giving "101,102". The
                    // inner subqueries match on task id alone, without the project filter.
                    predSql +=
                        " STUFF ((SELECT ',' + cast ( PRED_TASK_ID AS varchar (max) ) FROM TASKPRED T Where T.task_id = TP.TASK_ID FOR XML PATH('')) ,1,1,'') AS PredecessorIDS,";
                    predSql +=
                        " STUFF((SELECT ',' + Pred_type FROM TASKPRED T Where T.task_id = TP.TASK_ID FOR XML PATH('')) ,1,1,'') AS PredTypes,";
                    predSql +=
                        " STUFF ((SELECT ',' + cast(lag_hr_cnt AS varchar(max)) FROM TASKPRED T Where T.task_id = TP.TASK_ID FOR XML PATH('')) ,1,1,'') AS Lags";
                    predSql +=
                        " FROM TASKPRED TP Where TP.proj_id = @projId Group by TP.task_id";
                    //fetch successor details
                    var succSql = "SELECT TP.PRED_TASK_ID as TASK_ID,";
                    // The successor query mirrors the predecessor one: grouped by PRED_TASK_ID, it
                    // lists, for each task that precedes others, the tasks that follow it, with
                    // their relation types and lag hours as separate comma lists.
                    succSql +=
                        " STUFF((SELECT ',' + CAST(T.TASK_ID AS varchar(max)) FROM TASKPRED T Where TP.PRED_TASK_ID = T.PRED_TASK_ID FOR XML PATH('')) ,1,1,'') AS SuccesorsIDS,";
                    succSql +=
                        " STUFF ((SELECT ',' + T.Pred_type FROM TASKPRED T Where TP.PRED_TASK_ID = T.PRED_TASK_ID FOR XML PATH('')) ,1,1,'') AS PredTypes,";
                    succSql +=
                        " STUFF ((SELECT ',' + CAST(T.lag_hr_cnt AS varchar(max)) FROM TASKPRED T Where TP.PRED_TASK_ID = T.PRED_TASK_ID FOR XML PATH('')) ,1,1,'') AS Lags";
                    succSql +=
                        " FROM TASKPRED TP Where TP.proj_id = @projId Group by TP.PRED_TASK_ID";

                    //fetch resources
                    var taskResourceSql = "SELECT  TR.Task_Id as TaskId, TR.RSRC_TYPE,";
                    // Assignment query grouped by task and RSRC_TYPE; its three subqueries filter
                    // only on task id, so each group row lists all resource ids, resource names
                    // and role names assigned to that task. The RoleNames subquery joins ROLES on
                    // ROLE_ID, so assignments without a role add nothing to it.
                    taskResourceSql +=
                        " STUFF((SELECT ',' + CAST(RS.rsrc_id AS varchar(max)) FROM RSRC RS, TASKRSRC TS WHERE RS.rsrc_id = TS.rsrc_id AND TS.task_id = TR.task_id FOR XML PATH('')) ,1,1,'') AS resourceId,";
                    taskResourceSql +=
                        " STUFF((SELECT ',' + RS.rsrc_name FROM RSRC RS, TASKRSRC TS WHERE RS.rsrc_id = TS.rsrc_id AND TS.task_id = TR.task_id FOR XML PATH('')) ,1,1,'') AS Resources,";
                    taskResourceSql +=
                        " STUFF((SELECT ',' + RS.ROLE_NAME FROM ROLES RS, TASKRSRC TS WHERE RS.ROLE_ID = TS.ROLE_ID AND TS.task_id = TR.task_id FOR XML PATH('')) ,1,1,'') AS RoleNames";
                    taskResourceSql +=
                        " FROM TASKRSRC TR Where TR.Proj_ID = @projId GROUP BY TR.task_id,TR.RSRC_TYPE";
                    // The four lookup queries below take no parameter and read every row of their
                    // tables, not just the rows for this project.
                    var resourceDatabase = "Select  RSRC_ID,RSRC_SHORT_NAME,RSRC_NAME ,EMPLOYEE_CODE,RSRC_TITLE_NAME,EMAIL_ADDR,OFFICE_PHONE,PARENT_RSRC_ID,RSRC_TYPE,UNIT_ID,COST_QTY_TYPE,OT_FACTOR,DEF_QTY_PER_HR,CLNDR_ID,ROLE_ID from RSRC";
                    var ratesSql = "Select RSRC_ID, COST_PER_QTY,MAX_QTY_PER_HR,START_DATE from RSRCRATE";
                    var calendarSql = "Select  CLNDR_ID,CLNDR_NAME From Calendar";
                    var roleSql = "Select ROLE_ID,ROLE_NAME from ROLES";

                    // A CommandTimeout of 0 lets the command wait without limit; the lookup
                    // adapters built from plain strings keep the default timeout.
                    var command = new SqlCommand(taskSql, sqlConnection) {CommandTimeout = 0};
                    command.Parameters.AddWithValue("@projId", project.Proj_Id);
                    // The connection is opened once here and stays open for every later Fill,
                    // because a DataAdapter leaves an already open connection open; GetBaseLineSQL
                    // also receives this open connection.
                    sqlConnection.Open();
                    var adapter = new SqlDataAdapter(command);
                    var taskBuilder = new SqlCommandBuilder(adapter);
                    var dataTable = new DataTable();
                    // An exception from opening or from these first five Fill calls is outside the
                    // inner try, so it passes through the finally block and leaves the method, and
                    // the results gathered for earlier projects are not returned.
                    adapter.Fill(dataTable);

                    var ratesAdapter = new SqlDataAdapter(new SqlCommand(ratesSql, sqlConnection) { CommandTimeout = 0 });
                    var ratesBuilder = new SqlCommandBuilder(ratesAdapter);
                    var rateDataTable = new DataTable();
                    ratesAdapter.Fill(rateDataTable);

                    var calendarAdapter = new SqlDataAdapter(calendarSql, sqlConnection);
                    var calendarBuilder = new SqlCommandBuilder(calendarAdapter);
                    var calendarDataTable = new DataTable();
                    calendarAdapter.Fill(calendarDataTable);

                    var roleAdapter = new SqlDataAdapter(roleSql, sqlConnection);
                    var roleBuilder = new SqlCommandBuilder(roleAdapter);
                    var roleDataTable = new DataTable();
                    roleAdapter.Fill(roleDataTable);

                    var resourceDatabaseAdapter = new SqlDataAdapter(resourceDatabase, sqlConnection);
                    var resourceDatabaseBuilder = new SqlCommandBuilder(resourceDatabaseAdapter);
                    var resourceDataTable = new DataTable();
                    resourceDatabaseAdapter.Fill(resourceDataTable);

                    try
                    {
                        // GetResourceDetails receives the per-project dictionary and the four
                        // lookup tables; the activity loop and the assignment loop both read
                        // resource details back from resourcesList by id. From here on, any
                        // exception is caught below and logged, and the project's tasks built so
                        // far are still added.
                        GetResourceDetails(resourcesList, rateDataTable, calendarDataTable, roleDataTable,resourceDataTable);
                        var wbsAdapter = new SqlDataAdapter(new SqlCommand(wbs, sqlConnection) {CommandTimeout = 0});
                        wbsAdapter.SelectCommand.Parameters.AddWithValue("@projId", project.Proj_Id);
                        var wbsBuilder = new SqlCommandBuilder(wbsAdapter);
                        var wbsDataTable = new DataTable();
                        wbsAdapter.Fill(wbsDataTable);

                        // The baseline query groups the project's activities by WBS_ID and takes,
                        // for each group, the earliest actual and remaining start and the latest
                        // actual and remaining finish; GetDate reads this table for each summary
                        // row.
                        var baselineAdapter = new SqlDataAdapter(new SqlCommand(taskBaseLineDatesSql, sqlConnection) { CommandTimeout = 0 });
                        baselineAdapter.SelectCommand.Parameters.AddWithValue("@projId", project.Proj_Id);
                        var baselineBuilder = new SqlCommandBuilder(baselineAdapter);
                        var baselineDataTable = new DataTable();
                        baselineAdapter.Fill(baselineDataTable);


                        // Holds the name of the most recent WBS row flagged as the project node;
                        // WBS rows read before the first flagged row keep the empty string, and
                        // every activity row later gets the last name found.
                        var projName = string.Empty;
                        foreach (DataRow taskRow in wbsDataTable.Rows)
                        {
                            // Each WBS node becomes a TaskTable summary row in the same list as
                            // the activities; only WbsID, the names, the parent, the flag and the
                            // dates are set on it, with no TaskId.
                            var task = new TaskTable()
                            {
                                WbsID =
                                    taskRow["PROJWBS_WBS_ID"] == DBNull.Value
                                        ? 0
                                        : Convert.ToInt32(taskRow["PROJWBS_WBS_ID"])
                            };
                            // The project node's own WBS_NAME becomes the project name for this
                            // row and for the rows after it.
                            if (taskRow["PROJ_NODE_FLAG"].ToString() == "Y")
                            {
                                projName = taskRow["WBS_NAME"].ToString();
                            }
                            if (projName != null) task.ProjectName = projName;

                            task.ProjectShortName = taskRow["PROJ_SHORT_NAME"].ToString();
                            task.TaskName = taskRow["WBS_NAME"].ToString();
                            task.ParentWBS =
                                taskRow["PARENT_WBS_ID"] == DBNull.Value
                                    ? 0
                                    : Convert.ToInt32(taskRow["PARENT_WBS_ID"]);
                            // Summary rows map the raw flag to "P" for the project node and "F"
                            // for any other value, including the empty string from DBNull;
                            // activity rows below keep the raw flag instead.
                            task.ProjectFlagNode = taskRow["PROJ_NODE_FLAG"].ToString() == "Y" ? "P" : "F";
                            // GetDate is given the grouped baseline table together with the
                            // summary row being built.
                            GetDate(baselineDataTable, task);
                            task.ProjectFileType = ProjectTypes.DB_Project.ToString();
                            task.ProjGUID = project.NodeId;
                            projectTasks.Add(task);
                           
                        }

                        // Activity rows are added after all summary rows, so projectTasks holds
                        // the WBS tree first and the activities after it.
                        foreach (DataRow taskRow in dataTable.Rows)
                        {
                            // A null RSRC_ID becomes 0, and an id that is not present in
                            // resourcesList gives a null taskResource; ResourceID and
                            // PrimaryResourceName then fall back to empty strings.
                            var taskResourceId = taskRow["RSRC_ID"] == DBNull.Value
                                                    ? 0
                                                    : Convert.ToInt32(taskRow["RSRC_ID"]);
                            // A positive sum_base_proj_id selects the baseline lookup through
                            // GetBaseLineSQL further down; 0, which also comes from null, means
                            // the task's own target dates are used.
                            var baseLineProjId = taskRow["sum_base_proj_id"] == DBNull.Value
                                                    ? 0
                                                    : Convert.ToInt32(taskRow["sum_base_proj_id"]);
                            var taskResource = resourcesList.ContainsKey(taskResourceId)
                                                    ? resourcesList[taskResourceId]
                                                    : null;
                            // The casts unbox the column values, so these columns must hold
                            // DateTime values in the database; DBNull becomes null.
                            DateTime? restartDate = taskRow["restart_date"] != DBNull.Value ? (DateTime?)taskRow["restart_date"] : null;
                            DateTime? reendDate = taskRow["reend_date"] != DBNull.Value ? (DateTime?)taskRow["reend_date"] : null;
                            DateTime? actualStartDate = taskRow["ACT_START_DATE"] != DBNull.Value ? (DateTime?)taskRow["ACT_START_DATE"] : null;
                            DateTime? actualFinishDate = taskRow["ACT_END_DATE"] != DBNull.Value ? (DateTime?)taskRow["ACT_END_DATE"] : null;

                            var taskdata = new TaskTable();
                            if (projName != null) taskdata.ProjectName = projName;
                            taskdata.WbsID =
                                taskRow["PROJWBS_WBS_ID"] == DBNull.Value
                                    ? 0
                                    : Convert.ToInt32(taskRow["PROJWBS_WBS_ID"]);
                            // GetWbsCode is given the WBS short name and the project short name; a
                            // DBNull in either arrives as an empty string, because
                            // DBNull.ToString() returns "".
                            taskdata.WBSCode = GetWbsCode(taskRow["WBS_SHORT_NAME"].ToString(), taskRow["proj_short_name"].ToString());
                            taskdata.ProjectShortName = taskRow["proj_short_name"].ToString();
                            taskdata.WBSName = taskRow["WBS_NAME"].ToString();
                            taskdata.ParentWBS = taskRow["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(taskRow["PARENT_WBS_ID"]);
                            taskdata.ProjectFlagNode = taskRow["PROJ_NODE_FLAG"].ToString();
                            taskdata.TaskWbsId = taskRow["TASK_WBS_ID"] == DBNull.Value
                                ? 0
                                : Convert.ToInt32(taskRow["TASK_WBS_ID"]);
                            // The activity code is stored in ProjectID and is also handed to
                            // GetBaseLineSQL to find the same activity in the baseline project.
                            var activityCodeVale = taskRow["TASK_CODE"].ToString();
                       
                            taskdata.TaskId = taskRow["TASK_ID"] == DBNull.Value ? 0 : Convert.ToInt32(taskRow["TASK_ID"]);
                            taskdata.ProjectID = activityCodeVale;
                            taskdata.TaskName = taskRow["TASK_NAME"].ToString();
                            // Status, type, duration type, constraint type and percent-complete
                            // type are passed to mapping helpers as raw database strings.
                            taskdata.ActivityStatus = GetActivityStatus(taskRow["STATUS_CODE"].ToString());
                            taskdata.ProjectType = GetActivityType(taskRow["TASK_TYPE"].ToString());
                            // Actual dates take priority over the remaining dates. Start and
                            // Finish are converted with ToUniversalTime either way.
                            // ScheduledStart and ScheduledFinish keep the database value either
                            // way.
                            if (actualStartDate != null)
                            {
                                taskdata.Start = actualStartDate?.ToUniversalTime();
                                taskdata.ScheduledStart = actualStartDate;
                            }
                            else
                            {
                                taskdata.Start = restartDate?.ToUniversalTime();
                                taskdata.ScheduledStart = restartDate;
                            }
                            if (actualFinishDate != null)
                            {
                                taskdata.Finish = actualFinishDate?.ToUniversalTime();
                                taskdata.ScheduledFinish = actualFinishDate;
                            }
                            else
                            {
                                taskdata.Finish = reendDate?.ToUniversalTime();
                                taskdata.ScheduledFinish = reendDate;
                            }
                            var originalDuration =
                                taskRow["TARGET_DRTN_HR_CNT"] == DBNull.Value
                                    ? 0.0
                                    : Convert.ToDouble(taskRow["TARGET_DRTN_HR_CNT"]);
                            // Hour counts are kept as strings formatted with the current culture,
                            // so a value such as 12.5 may be written with a comma under some
                            // cultures.
                            taskdata.OriginalDuration = originalDuration.ToString();
                            taskdata.DurationType = GetActivityDurationType(taskRow["DURATION_TYPE"].ToString());
                            // RemainingDuration keeps the text form, while remainingDuration below
                            // keeps the number used for ActualDuration; both read 0 when the
                            // column is null.
                            taskdata.RemainingDuration = taskRow["REMAIN_DRTN_HR_CNT"] != DBNull.Value ? Convert.ToDecimal(taskRow["REMAIN_DRTN_HR_CNT"]).ToString() : Convert.ToDecimal(0).ToString();
                            var remainingDuration = taskRow["REMAIN_DRTN_HR_CNT"] == DBNull.Value
                                ? 0.0
                                : Convert.ToDouble(taskRow["REMAIN_DRTN_HR_CNT"]);
                            taskdata.PrimaryConstraint_Type =
                                GetActivityPrimaryType(taskRow["CSTR_TYPE"].ToString());
                            taskdata.PrimaryConstraint_Date =
                                taskRow["CSTR_DATE"] != DBNull.Value ? (DateTime?)taskRow["CSTR_DATE"] : null;
                            // Physical percent complete is stored as text, with "0" when the
                            // column is null.
                            taskdata.PercentComplete = taskRow["PHYS_COMPLETE_PCT"] != DBNull.Value ? Convert.ToDecimal(taskRow["PHYS_COMPLETE_PCT"]).ToString() : Convert.ToDecimal(0).ToString();
                            taskdata.ActivityPercentCompleteType =
                                GetActivityPercentCompleteType(taskRow["COMPLETE_PCT_TYPE"].ToString());
                            taskdata.ActualStart = actualStartDate;
                            taskdata.ActualFinish = actualFinishDate;
                            // Early and late dates are stored as read, without the ToUniversalTime
                            // conversion applied to Start and Finish.
                            taskdata.EarlyStart =
                                taskRow["EARLY_START_DATE"] != DBNull.Value
                                    ? (DateTime?)taskRow["EARLY_START_DATE"]
                                    : null;
                            taskdata.EarlyFinish =
                                taskRow["EARLY_END_DATE"] != DBNull.Value ? (DateTime?)taskRow["EARLY_END_DATE"] : null;
                            taskdata.LateStart =
                                taskRow["LATE_START_DATE"] != DBNull.Value ? (DateTime?)taskRow["LATE_START_DATE"] : null;
                            taskdata.LateFinish =
                                taskRow["LATE_END_DATE"] != DBNull.Value ? (DateTime?)taskRow["LATE_END_DATE"] : null;
                            // Null float columns default to "0.00" for free float and "0" for
                            // total float.
                            taskdata.FreeFloat = taskRow["FREE_FLOAT_HR_CNT"] != DBNull.Value
                                    ? Convert.ToDouble(taskRow["FREE_FLOAT_HR_CNT"]).ToString()
                                    : "0.00";
                            taskdata.TotalFloat = taskRow["TOTAL_FLOAT_HR_CNT"] != DBNull.Value
                                    ? Convert.ToDouble(taskRow["TOTAL_FLOAT_HR_CNT"]).ToString()
                                    : "0";
                            taskdata.FloatPath = taskRow["FLOAT_PATH"].ToString();
                            taskdata.AddedBy = taskRow["CREATE_USER"].ToString();
                            taskdata.DateAdded =
                                taskRow["CREATE_DATE"] != DBNull.Value ? (DateTime?)taskRow["CREATE_DATE"] : null;
                            taskdata.ActivityCalendar = taskRow["CLNDR_NAME"].ToString();
                            taskdata.Critical = taskRow["DRIVING_PATH_FLAG"].ToString();
                            // Budget units come from the same target quantities that are later
                            // copied into BaselingLaborUnit and BaselingNonlaborUnit.
                            taskdata.BudgetLaborUnit =
                                 taskRow["TARGET_WORK_QTY"] != DBNull.Value
                                    ? Convert.ToDouble(taskRow["TARGET_WORK_QTY"]).ToString()
                                    : "0";
                            taskdata.BudgetNonlaborUnit =
                                taskRow["TARGET_EQUIP_QTY"] != DBNull.Value
                                    ? Convert.ToDouble(taskRow["TARGET_EQUIP_QTY"]).ToString()
                                    : "0";
                            var actualWorkQty= taskRow["ACT_WORK_QTY"] == DBNull.Value
                                ? 0
                                : Convert.ToDouble(taskRow["ACT_WORK_QTY"]);
                            var actualEquipQty = taskRow["ACT_EQUIP_QTY"] == DBNull.Value
                                ? 0
                                : Convert.ToDouble(taskRow["ACT_EQUIP_QTY"]);
                            // The remaining quantities are cast to double?, so the sums below are
                            // nullable doubles; with actual work 10 and remaining work 5,
                            // AtCompletionLaborUnit is "15".
                            var remainingWorkQty = (double?)(taskRow["REMAIN_WORK_QTY"] == DBNull.Value
                                ? 0
                                : Convert.ToDouble(taskRow["REMAIN_WORK_QTY"]));
                            var remainingEquipQty = (double?)(taskRow["REMAIN_EQUIP_QTY"] == DBNull.Value
                                ? 0
                                : Convert.ToDouble(taskRow["REMAIN_EQUIP_QTY"]));

                            // Both values come from the primary resource found through RSRC_ID,
                            // and both are empty when no resource matched.
                            taskdata.ResourceID = taskResource != null && taskResource.Resource_Code != null ? taskResource.Resource_Code.ToString() : "";
                            taskdata.PrimaryResourceName = taskResource != null && taskResource.Resource_Name != null ? taskResource.Resource_Name.ToString() : "";

                            taskdata.AtCompletionLaborUnit = (actualWorkQty + remainingWorkQty).ToString();
                            taskdata.AtCompletionNonlaborUnit = (actualEquipQty + remainingEquipQty).ToString();

                            // With a baseline project, GetBaseLineSQL receives the open
                            // connection, the baseline project id, the task being built and its
                            // activity code; otherwise the task's own target dates become its
                            // baseline dates.
                            if (baseLineProjId > 0)
                            {
                                GetBaseLineSQL(sqlConnection, baseLineProjId, taskdata, activityCodeVale);
                            }
                            else
                            {
                                var startDate = taskRow["TARGET_START_DATE"] != DBNull.Value
                                    ? (DateTime?) taskRow["TARGET_START_DATE"]
                                    : null;
                                var finishDate = taskRow["TARGET_END_DATE"] != DBNull.Value
                                    ? (DateTime?) taskRow["TARGET_END_DATE"]
                                    : null;
                                taskdata.BaselineStartDate = startDate;
                                taskdata.BaselineFinishDate = finishDate;
                            }

                            // Actual duration is original minus remaining hours, for example 80 -
                            // 24 = 56, giving "56"; a remaining count larger than the original
                            // gives a negative value.
                            var actualDuration = originalDuration - remainingDuration;
                            taskdata.ActualDuration = Convert.ToDecimal(actualDuration).ToString();
                            // BaselineDuration is the task's own target duration in both branches
                            // above.
                            taskdata.BaselineDuration = originalDuration.ToString();
                            taskdata.BaselingLaborUnit =
                                taskRow["TARGET_WORK_QTY"] != DBNull.Value
                                    ? Convert.ToDouble(taskRow["TARGET_WORK_QTY"]).ToString()
                                    : "0";
                            taskdata.BaselingNonlaborUnit =
                                taskRow["TARGET_EQUIP_QTY"] != DBNull.Value
                                    ? Convert.ToDouble(taskRow["TARGET_EQUIP_QTY"]).ToString()
                                    : "0";
                            taskdata.ProjGUID = project.NodeId;
                            // FilePath holds the connection string for tasks read from a database.
                            taskdata.FilePath = project.ConnectionString;
                            taskdata.ProjectFileType = ProjectTypes.DB_Project.ToString();
                            projectTasks.Add(taskdata);
                        }

                        // The relationship queries run only after projectTasks is complete,
                        // because each result row is matched by its TASK_ID to a task already
                        // built.
                        var predAdapter =
                            new SqlDataAdapter(new SqlCommand(predSql, sqlConnection) {CommandTimeout = 0});
                        predAdapter.SelectCommand.Parameters.AddWithValue("@projId", project.Proj_Id);
                        var predBuilder = new SqlCommandBuilder(predAdapter);
                        var dsPred = new DataTable();
                        predAdapter.Fill(dsPred);
                        // Each predecessor row has its own try block, so a row that fails to
                        // convert is logged and skipped while the remaining rows are still read.
                        foreach (DataRow preds in dsPred.Rows)
                        {
                            try
                            {
                                var taskId = Convert.ToInt32(preds["TASK_ID"]);
                                // The first task with a matching TaskId is used; rows with no
                                // matching task are dropped without a log entry.
                                var task = projectTasks.Where(t => t.TaskId == taskId).FirstOrDefault();
                                if (task != null)
                                {
                                    var predTask = new PredecessorTable();
                                    // The predecessor ids, lag hours and relation types stay as
                                    // the comma strings built in SQL; they are not split here.
                                    predTask.Predecessor = preds["PredecessorIDS"].ToString();
                                    predTask.Lags = preds["Lags"].ToString();
                                    predTask.Relations = preds["PredTypes"].ToString();
                                    predTask.Tasks = task;
                                    predTask.ProjectID = task.ProjGUID;
                                    predecessors.Add(predTask);
                                }
                            }
                            catch (Exception err)
                            {
                                logger.Log(err.ToString(), Category.Exception, Priority.High);
                            }
                        }

                        var succAdapter =
                            new SqlDataAdapter(new SqlCommand(succSql, sqlConnection) {CommandTimeout = 0});
                        succAdapter.SelectCommand.Parameters.AddWithValue("@projId", project.Proj_Id);
                        var succBuilder = new SqlCommandBuilder(succAdapter);
                        var dsSucc = new DataTable();
                        succAdapter.Fill(dsSucc);

                        // This loop has no per-row catch, so a failure here reaches the outer
                        // handler and ends this project's processing before the resource
                        // assignments are read.
                        foreach (DataRow sucs in dsSucc.Rows)
                        {
                            var taskId = Convert.ToInt32(sucs["TASK_ID"]);
                            var task = projectTasks.Where(t => t.TaskId == taskId).FirstOrDefault();
                            if (task != null)
                            {
                                var succTask = new SuccessorTable();
                                // The successor ids, lags and relation types are stored as the
                                // comma strings produced by the SQL.
                                succTask.Successor = sucs["SuccesorsIDS"].ToString();
                                succTask.Lags = sucs["Lags"].ToString();
                                succTask.Relations = sucs["PredTypes"].ToString();
                                succTask.Tasks = task;
                                succTask.ProjectID = task.ProjGUID;
                                successors.Add(succTask);
                            }
                        }
                        var taskResourceAdapter = new SqlDataAdapter(new SqlCommand(taskResourceSql, sqlConnection) { CommandTimeout = 0 });
                        taskResourceAdapter.SelectCommand.Parameters.AddWithValue("@projId", project.Proj_Id);
                        var taskResourceBuilder = new SqlCommandBuilder(taskResourceAdapter);
                        var taskResourceDataTable = new DataTable();
                        taskResourceAdapter.Fill(taskResourceDataTable);

                        // Each assignment row yields ResourcesModel entries, either from resource
                        // ids or, when none are listed, from role names; each entry becomes one
                        // resource row through MapResourceDetails.
                        foreach (DataRow resourcesAssignData in taskResourceDataTable.Rows)
                        {

                            var taskId = Convert.ToInt32(resourcesAssignData["TaskId"]);
                            var task = projectTasks.Where(t => t.TaskId == taskId).FirstOrDefault();
                            if (task != null)
                            {
                                // Looking up "ResourceId" finds the "resourceId" alias because
                                // DataRow column lookup falls back to a case-insensitive match; a
                                // DBNull value yields "", which leads to the role branch.
                                var resourceIdValues = resourcesAssignData["ResourceId"].ToString();
                                var taskResources = new List<ResourcesModel>();

                                if (!string.IsNullOrEmpty(resourceIdValues))
                                {
                                    foreach (var rId in resourceIdValues.Split(','))
                                    {
                                        if (!string.IsNullOrEmpty(rId))
                                        {
                                            // Convert.ToInt32 throws on a non-numeric entry, and
                                            // that exception reaches the outer handler. An id that
                                            // is not in resourcesList adds null to the list, and
                                            // that null is then passed to MapResourceDetails.
                                            var resourceId = Convert.ToInt32(rId);
                                            var taskResource = resourcesList.ContainsKey(resourceId)
                                                ? resourcesList[resourceId]
                                                : null;
                                            taskResources.Add(taskResource);
                                        }
                                    }
                                }
                                else
                                {
                                    // When there are no resource ids, each non-empty role name
                                    // becomes a role-only ResourcesModel with no resource details.
                                    var roleNames = resourcesAssignData["RoleNames"].ToString();
                                    foreach (var rId in roleNames.Split(','))
                                    {
                                        var resource = new ResourcesModel();
                                        if (!string.IsNullOrEmpty(rId))
                                        {
                                            resource.Primary_Role = rId;
                                            // The resource type keeps the text after the last
                                            // underscore, so "A_B" becomes "B"; a value without an
                                            // underscore is kept whole.
                                            resource.Resource_Type =
                                                resourcesAssignData["RSRC_TYPE"].ToString().Split('_').Last();
                                            taskResources.Add(resource);
                                        }
                                    }
                                }
                                var resourceName = resourcesAssignData["Resources"].ToString();
                                foreach (var rName in resourceName.Split(','))
                                {
                                    if (!string.IsNullOrEmpty(rName))
                                    {
                              
                                        // Each resource name is appended after a comma, so a
                                        // property that was null or empty before ends up starting
                                        // with a comma, for example ",Name1,Name2". The names come
                                        // from the Resources list whichever branch filled
                                        // taskResources.
                                        task.ActivityResources = task.ActivityResources + "," + rName;
                                     
                                    }
                                }

                                foreach (var taskResource in taskResources)
                                {
                                    // MapResourceDetails pairs the task with one resource entry to
                                    // produce one resource row.
                                    var resourceTable = MapResourceDetails(task, taskResource);
                                    resources.Add(resourceTable);
                                }
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // The exception is logged at high priority; processing moves to the
                        // finally block, and the tasks built so far for this project are still
                        // appended below.
                        logger.Log(err.ToString(), Category.Exception, Priority.High);
                    }
                }
                finally
                {
                    // The connection is disposed whether the project succeeded, failed inside the
                    // inner try, or threw during the initial loading.
                    sqlConnection?.Dispose();
                }
                // Reached only when no exception escaped the outer try; projects that failed after
                // the lookups loaded keep their partial task list.
                tasks.AddRange(projectTasks);
            }
            // All projects share one set of lists in the result; entries from different projects
            // are told apart by the ProjectID or ProjGUID each one carries.
            returnObj.Tasks = tasks;
            returnObj.Predecessors = predecessors;
            returnObj.Successors = successors;
            returnObj.Resources = resources;
            return returnObj;
        }
}
}
