/*
 * Reads one project's schedule from a SQL Server database laid out with TASK, PROJWBS, TASKPRED,
 * TASKRSRC and related tables, and turns it into two parallel lists: ProjectTask objects for the
 * scheduler and ExtendedProjectTask objects that carry extra unit fields. One open connection
 * serves every query in a fixed order: tasks, resource lookups, WBS nodes, per-WBS date
 * aggregates, then predecessors, successors, task resources and activity codes. Task rows are
 * indexed by TASK_ID in two dictionaries, so the later stages can attach links, resource lists and
 * code lists to tasks that already exist. A per-task DataItem dictionary collects those
 * attachments under PredSucTypes keys. WBS nodes are appended after the tasks before the result is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Schedules;
using System.Data;
using System.Data.SqlClient;
using RenneBex.Business.Projects;
using Aspose.Tasks;
using RenneBex.Infrastructure;
using System.Data.SQLite;
using MySql.Data.MySqlClient;



namespace RenneBex.Services
{
    public partial class ProjectReaderService: IProjectReaderService
    {

        /// <summary>
        /// Returns a dictionary with two entries. TaskTypes.ProjectTask maps to a
        /// List&lt;ProjectTask&gt; and TaskTypes.ExtendedProjectTask maps to a
        /// List&lt;ExtendedProjectTask&gt;, each holding task rows followed by WBS nodes. Failures
        /// while opening the connection or loading the first tables propagate to the caller.
        /// Failures after the inner try begins are logged, and the lists built up to that point are
        /// still returned.
        /// </summary>
        public Dictionary<TaskTypes, object> GetPrimaveraSqlDBActivityOptimized(ProjectsItem projectItem)
        {
            Dictionary<TaskTypes, object> dict = new Dictionary<TaskTypes, object>();
            // Keyed by resource id. It is handed to GetResourceDetails before any task row is
            // read, then looked up by RSRC_ID for each task's primary resource and for every id
            // listed by the task-resource query.
            var rsrc_dict = new Dictionary<int, ResourcesModel>();
            // taskList receives task rows while projectNodes receives WBS nodes. They stay apart
            // until the end so that the nodes are appended after all tasks.
            List<ProjectTask> taskList = new List<ProjectTask>();
            List<ProjectTask> projectNodes = new List<ProjectTask>();

            // These extended lists mirror taskList and projectNodes one to one, filled in the same
            // order with the same values plus the extra unit fields.
            List<ExtendedProjectTask> infoTaskList = new List<ExtendedProjectTask>();
            List<ExtendedProjectTask> infoProjectNodes = new List<ExtendedProjectTask>();

            // SQL Server authentication string built from the server, database, user name and
            // password, each converted with ToString and trimmed of surrounding spaces.
            string connString = "Data Source=" + projectItem.MSSQlServer.Server.ToString().Trim() + ";Initial Catalog=" + projectItem.MSSQlServer.Database.ToString().Trim() + ";User id="
                    + projectItem.MSSQlServer.Username.ToString().Trim() + ";Password=" + projectItem.MSSQlServer.Password.ToString().Trim() + ";";


            // Disposing the connection at the end of this block closes it, even when an exception
            // leaves the method early.
            using (SqlConnection conn = new SqlConnection(connString))
            {
                    // One row per task of the project, joined to its WBS, project and calendar,
                    // and skipping rows with a DELETE_DATE. Because these are inner joins, a task
                    // whose WBS_ID or CLNDR_ID has no match is not returned.
                    string taskQry = "SELECT WBS.WBS_ID AS PROJWBS_WBS_ID,P.sum_base_proj_id,P.proj_short_name,WBS.WBS_SHORT_NAME,WBS.WBS_NAME,WBS.PARENT_WBS_ID,WBS.PROJ_NODE_FLAG,T.RSRC_ID,T.TASK_ID,T.WBS_ID AS TASK_WBS_ID,T.PROJ_ID,T.TASK_CODE,T.TASK_NAME,T.TASK_TYPE,T.STATUS_CODE,T.restart_date,T.reend_date,T.TARGET_START_DATE,T.TARGET_END_DATE,T.TARGET_DRTN_HR_CNT ,T.DURATION_TYPE,T.REMAIN_DRTN_HR_CNT,T.CSTR_TYPE,T.CSTR_DATE,T.PHYS_COMPLETE_PCT,T.COMPLETE_PCT_TYPE,T.ACT_START_DATE,T.ACT_END_DATE,T.EARLY_START_DATE,T.EARLY_END_DATE,T.LATE_START_DATE,T.LATE_END_DATE,T.FREE_FLOAT_HR_CNT,T.TOTAL_FLOAT_HR_CNT,T.FLOAT_PATH,T.CREATE_USER,T.CREATE_DATE,C.CLNDR_NAME,T.DRIVING_PATH_FLAG,T.TARGET_WORK_QTY,T.TARGET_EQUIP_QTY,T.ACT_WORK_QTY,T.ACT_EQUIP_QTY,T.REMAIN_WORK_QTY,T.REMAIN_EQUIP_QTY " +
                        "FROM TASK T, PROJWBS WBS, PROJECT P, CALENDAR C WHERE P.PROJ_ID = " + projectItem.Proj_Id + " AND T.PROJ_ID = P.PROJ_ID AND T.WBS_ID = WBS.WBS_ID " +
                       " AND C.CLNDR_ID = T.CLNDR_ID AND T.DELETE_DATE IS NULL";

                    // Aggregates per WBS_ID: the earliest actual and remaining start and the
                    // latest actual and remaining finish among that WBS's tasks. The remaining
                    // dates are aliased as TARGET_START_DATE and TARGET_END_DATE. GetDate reads
                    // this table when it dates each WBS node.
                    string taskDates = "SELECT T.WBS_ID, MIN(T.ACT_START_DATE) AS ACT_START_DATE, MIN(T.restart_date) AS TARGET_START_DATE," +
                        "  MAX(T.ACT_END_DATE) AS ACT_END_DATE,  MAX(T.reend_date) AS TARGET_END_DATE FROM TASK T WHERE T.PROJ_ID =" + projectItem.Proj_Id + " GROUP BY T.WBS_ID";

                    //Project Nodes
                    string projectNodeQuery = "SELECT P.PROJ_SHORT_NAME,WBS.SEQ_NUM,WBS.WBS_ID AS PROJWBS_WBS_ID,WBS.WBS_SHORT_NAME,WBS.WBS_NAME,WBS.PARENT_WBS_ID,WBS.PROJ_NODE_FLAG From PROJWBS WBS, "
                                               + "Project P WHERE WBS.PROJ_ID = " + projectItem.Proj_Id + " and WBS.PROJ_ID = P.PROJ_ID";

                    //Predecessors
                    String PredessorQuery = "SELECT TP.TASK_ID as TASK_ID,"
                                + " STUFF ((SELECT ',' + cast ( PRED_TASK_ID AS varchar (max) ) FROM TASKPRED T Where T.task_id = TP.TASK_ID"
                                + " FOR XML PATH('')) ,1,1,'') AS PredecessorIDS,"
                                + " STUFF((SELECT ',' + Pred_type FROM TASKPRED T Where T.task_id = TP.TASK_ID FOR XML PATH('')) ,1,1,'') AS PredTypes,"
                                + " STUFF ((SELECT ',' + cast(lag_hr_cnt AS varchar(max)) FROM TASKPRED T Where T.task_id = TP.TASK_ID"
                                + " FOR XML PATH('')) ,1,1,'') AS Lags"
                                + " FROM TASKPRED TP Where TP.proj_id = " + projectItem.Proj_Id + " Group by TP.task_id";

                    //Successor
                    String successorQuery = "SELECT TP.PRED_TASK_ID as TASK_ID,"
                               + " STUFF((SELECT ',' + CAST(T.TASK_ID AS varchar(max)) FROM TASKPRED T Where TP.PRED_TASK_ID = T.PRED_TASK_ID FOR XML PATH('')) ,1,1,'') AS SuccesorsIDS,"
                               + " STUFF ((SELECT ',' + T.Pred_type FROM TASKPRED T Where TP.PRED_TASK_ID = T.PRED_TASK_ID FOR XML PATH('')) ,1,1,'') AS PredTypes,"
                               + " STUFF ((SELECT ',' + CAST(T.lag_hr_cnt AS varchar(max)) FROM TASKPRED T Where TP.PRED_TASK_ID = T.PRED_TASK_ID"
                               + " FOR XML PATH('')) ,1,1,'') AS Lags"
                               + " FROM TASKPRED TP Where TP.proj_id = " + projectItem.Proj_Id + " Group by TP.PRED_TASK_ID";

                    //Resources
                    String resQuery = "SELECT  TR.Task_Id as TaskId, TR.RSRC_TYPE,"
                                + " STUFF((SELECT ',' + CAST(RS.rsrc_id AS varchar(max)) FROM RSRC RS, TASKRSRC TS WHERE RS.rsrc_id = TS.rsrc_id AND TS.task_id = TR.task_id"
                                + " FOR XML PATH('')) ,1,1,'') AS resourceId,"
                                + " STUFF((SELECT ',' + RS.rsrc_name FROM RSRC RS, TASKRSRC TS WHERE RS.rsrc_id = TS.rsrc_id AND TS.task_id = TR.task_id"
                                + " FOR XML PATH('')) ,1,1,'') AS Resources,"
                                + " STUFF((SELECT ',' + RS.ROLE_NAME FROM ROLES RS, TASKRSRC TS WHERE RS.ROLE_ID = TS.ROLE_ID AND TS.task_id = TR.task_id"
                                + " FOR XML PATH('')) ,1,1,'') AS RoleNames"

                                + " FROM TASKRSRC TR Where TR.Proj_ID = " + projectItem.Proj_Id + " GROUP BY TR.task_id,TR.RSRC_TYPE";

                    //Resource
                    String resourceQuery = "Select  RSRC_ID,RSRC_SHORT_NAME,RSRC_NAME ,EMPLOYEE_CODE,RSRC_TITLE_NAME,EMAIL_ADDR,OFFICE_PHONE,PARENT_RSRC_ID,RSRC_TYPE,UNIT_ID,COST_QTY_TYPE,OT_FACTOR,DEF_QTY_PER_HR,CLNDR_ID,ROLE_ID from RSRC";

                    //Resource Rates
                    String resourceRateQuery = "Select RSRC_ID, COST_PER_QTY,MAX_QTY_PER_HR,START_DATE from RSRCRATE";

                    //Calendar
                    String calendarQuery = "Select  CLNDR_ID,CLNDR_NAME From Calendar";

                    //Role
                    String roleQuery = "Select ROLE_ID,ROLE_NAME from ROLES";

                    //Activity Codes
                    String udfQry = "Select T.task_id, AT.actv_code_type_scope, AT.actv_code_type,AC.actv_code_name from TASKACTV T, ACTVTYPE AT,ACTVCODE AC "
                                   + "where T.proj_id =" + projectItem.Proj_Id + " AND T.actv_code_id = AC.actv_code_id AND T.actv_code_type_id = AT.actv_code_type_id";


                    // The task query runs first, but its table is only walked once the resource
                    // lookups are ready, because each task row resolves its RSRC_ID through
                    // rsrc_dict.
                    SqlCommand cmdTasks = new SqlCommand(taskQry, conn);
                    // A CommandTimeout of 0 removes the time limit, so a large project waits on
                    // the server instead of failing after the default 30 seconds. Every SqlCommand
                    // below sets the same value, but the adapters built directly from query text
                    // keep the default.
                    cmdTasks.CommandTimeout = 0;
                    // The connection is opened once here and stays open. Fill does not close a
                    // connection it did not open, so every later query reuses this session until
                    // the using block ends.
                    conn.Open();

                    SqlDataAdapter daTasks = new SqlDataAdapter(cmdTasks);
                    SqlCommandBuilder sbTasks = new SqlCommandBuilder(daTasks);

                    DataTable dtTasks = new DataTable();
                    // Fill loads every result row into memory before any processing begins.
                    daTasks.Fill(dtTasks);

                    // SchedulerTasks and ExtendedTasks index the same task rows by TASK_ID. Add
                    // throws on a repeated TASK_ID, which ends the task loop inside the try. The
                    // link, resource and code stages are then skipped, and only the tasks added so
                    // far are returned.
                    Dictionary<int, ProjectTask> SchedulerTasks = new Dictionary<int, ProjectTask>();
                    Dictionary<int, ExtendedProjectTask> ExtendedTasks = new Dictionary<int, ExtendedProjectTask>();

                    // Rate rows come from the whole RSRCRATE table, not just this project's
                    // resources.
                    SqlCommand cmdResource = new SqlCommand(resourceRateQuery, conn);
                    cmdResource.CommandTimeout = 0;

                    SqlDataAdapter daResource = new SqlDataAdapter(cmdResource);
                    SqlCommandBuilder sbResource = new SqlCommandBuilder(daResource);

                    // Each lookup table sits in its own using block, so it is disposed only after
                    // GetResourceDetails and all later stages inside the block have finished.
                    using (DataTable dtResource = new DataTable())
                    {
                        daResource.Fill(dtResource);

                        // Calendar rows pair each CLNDR_ID with its name across the whole
                        // database.
                        SqlDataAdapter daCalendar = new SqlDataAdapter(calendarQuery, conn);
                        SqlCommandBuilder sbCalendar = new SqlCommandBuilder(daCalendar);

                        using (DataTable dtCalendar = new DataTable())
                        {
                            daCalendar.Fill(dtCalendar);

                            // Role rows pair ROLE_ID with ROLE_NAME for every role in the
                            // database.
                            SqlDataAdapter daRole = new SqlDataAdapter(roleQuery, conn);
                            SqlCommandBuilder sbRole = new SqlCommandBuilder(daRole);

                            using (DataTable dtRole = new DataTable())
                            {
                                daRole.Fill(dtRole);

                                // The resource master table is read in full, with no project
                                // filter. It supplies codes, names, types, calendars and roles to
                                // GetResourceDetails.
                                SqlDataAdapter daResources = new SqlDataAdapter(resourceQuery, conn);
                                SqlCommandBuilder sbResources = new SqlCommandBuilder(daResources);
                                using (DataTable dtResources = new DataTable())
                                {
                                    daResources.Fill(dtResources);
                                    {
                                        // Everything from here through the activity codes runs
                                        // inside one try. An exception is logged and the remaining
                                        // stages are skipped, but the return at the end of the
                                        // method still runs with whatever lists were built.
                                        try
                                        {
                                            // Receives the still-empty rsrc_dict together with the
                                            // rate, calendar, role and resource tables. Later task
                                            // and task-resource lookups read only from that
                                            // dictionary.
                                            GetResourceDetails(rsrc_dict, dtResource, dtCalendar, dtRole, dtResources);

                                            // Loads every PROJWBS row of the project together with
                                            // the project short name and SEQ_NUM. Each row becomes
                                            // a node entry rather than a task.
                                            SqlCommand cmdWbs = new SqlCommand(projectNodeQuery, conn);
                                            cmdWbs.CommandTimeout = 0;

                                            SqlDataAdapter daWbs = new SqlDataAdapter(cmdWbs);
                                            SqlCommandBuilder sbWbs = new SqlCommandBuilder(daWbs);

                                            DataTable dtWbs = new DataTable();
                                            daWbs.Fill(dtWbs);

                                            // Loads the per-WBS date aggregates that GetDate uses
                                            // to give each node its dates.
                                            SqlCommand cmdTaskDates = new SqlCommand(taskDates, conn);
                                            cmdTaskDates.CommandTimeout = 0;

                                            SqlDataAdapter daTaskDates = new SqlDataAdapter(cmdTaskDates);
                                            SqlCommandBuilder sbTaskDates = new SqlCommandBuilder(daTaskDates);

                                            DataTable dtTaskDates = new DataTable();
                                            daTaskDates.Fill(dtTaskDates);

                                            // projectName takes the WBS_NAME of the row flagged
                                            // PROJ_NODE_FLAG = 'Y' and is carried onto every later
                                            // node and onto all tasks. Rows read before that flag
                                            // appears keep the empty string, so the result follows
                                            // the order in which the node query returns rows.
                                            string projectName = string.Empty;
                                            foreach (DataRow rw in dtWbs.Rows)
                                            {
                                                var pTask = new ProjectTask();
                                                var pExtTask = new ExtendedProjectTask();
                                                // A null WBS id becomes 0 here and in every other id
                                                // conversion in this method.
                                                pTask.WbsID = rw["PROJWBS_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["PROJWBS_WBS_ID"]);
                                                if (rw["PROJ_NODE_FLAG"].ToString() == "Y")
                                                {
                                                    projectName = rw["WBS_NAME"].ToString();
                                                }
                                                if (projectName != null)
                                                {
                                                    pTask.ProjectName = pExtTask.ProjectName = projectName;
                                                }
                                                // Location holds the project short name for nodes
                                                // and for tasks alike.
                                                pTask.Location = pExtTask.Location = rw["PROJ_SHORT_NAME"].ToString();
                                                pTask.TaskName = pExtTask.TaskName = rw["WBS_NAME"].ToString();
                                                pExtTask.ParentWBS = pTask.ParentWBS = rw["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["PARENT_WBS_ID"]);
                                                // Node rows store 'P' when the flag is 'Y' and 'F'
                                                // for any other value, including null. Task rows
                                                // instead keep the raw PROJ_NODE_FLAG text.
                                                pExtTask.ProjectFlagNode = pTask.ProjectFlagNode = rw["PROJ_NODE_FLAG"].ToString() == "Y" ? "P" : "F";

                                                // GetDate sets the node's dates on pTask from the
                                                // aggregate table. The next lines copy those values
                                                // onto the extended node so that both lists agree.
                                                GetDate(dtTaskDates, pTask);
                                                pExtTask.Start = pTask.Start;
                                                pExtTask.Finish = pTask.Finish;
                                                pExtTask.ActivityStartDate = pTask.ActivityStartDate;
                                                pExtTask.ActivityFinishDate = pTask.ActivityFinishDate;
                                                pExtTask.ActualStartModified = pTask.ActualStartModified;
                                                pExtTask.ActualFinishModified = pTask.ActualFinishModified;
                                                // File type and ProjGUID match the values given to
                                                // task rows, so nodes and tasks from one load can be
                                                // recognised together.
                                                pExtTask.ProjectFileType = pTask.ProjectFileType = ProjectTypes.P6_MSSQL.ToString();
                                                pExtTask.ProjGUID = pTask.ProjGUID = projectItem.UniqueNodeId;
                                                // On a node, ProjID holds the WBS SEQ_NUM (0 when
                                                // null), not the project id.
                                                pExtTask.ProjID = pTask.ProjID = rw["SEQ_NUM"] == DBNull.Value ? 0 : Convert.ToInt32(rw["SEQ_NUM"]);

                                                projectNodes.Add(pTask);
                                                infoProjectNodes.Add(pExtTask);
                                            }
                                            // Each task row yields one ProjectTask and one
                                            // ExtendedProjectTask with equal values. The chained
                                            // assignments write both objects from a single read.
                                            foreach (DataRow rw in dtTasks.Rows)
                                            {
                                                // A null RSRC_ID becomes 0, and 0 is looked up like
                                                // any other key, so pResource stays null unless
                                                // rsrc_dict has an entry for it.
                                                int rsrciD = rw["RSRC_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["RSRC_ID"]);
                                                int taskIdFromDb = rw["TASK_ID"] != DBNull.Value ? Convert.ToInt32(rw["TASK_ID"]) : 0;
                                                // sum_base_proj_id decides where the baseline dates
                                                // come from further down. A positive value means a
                                                // separate baseline project is read; 0 or null means
                                                // the task's own target dates are used.
                                                int baseProjId = rw["sum_base_proj_id"] == DBNull.Value ? 0 : Convert.ToInt32(rw["sum_base_proj_id"]);

                                                var pResource = rsrc_dict.ContainsKey(rsrciD) ? rsrc_dict[rsrciD] : null;
                                                // restart_date and reend_date are the remaining
                                                // start and finish. They serve as fallbacks when the
                                                // actual dates are null.
                                                DateTime? restart_date = rw["restart_date"] != DBNull.Value ? (DateTime?)rw["restart_date"]
                                                    : null;
                                                DateTime? reend_date = rw["reend_date"] != DBNull.Value ? (DateTime?)rw["reend_date"] : null;
                                                DateTime? act_start_date = rw["ACT_START_DATE"] != DBNull.Value ? (DateTime?)rw["ACT_START_DATE"] : null;
                                                DateTime? act_end_date = rw["ACT_END_DATE"] != DBNull.Value ? (DateTime?)rw["ACT_END_DATE"] : null;

                                                var pTask = new ProjectTask();
                                                var pExtTask = new ExtendedProjectTask();

                                                if (projectName != null)
                                                {
                                                    pExtTask.ProjectName = pTask.ProjectName = projectName;
                                                }

                                                // WbsID and TaskWbsId both come through the join
                                                // T.WBS_ID = WBS.WBS_ID, so they carry the same
                                                // value on any returned row.
                                                pExtTask.WbsID = pTask.WbsID = rw["PROJWBS_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["PROJWBS_WBS_ID"]);
                                                // GetWbsCode builds the WBS code from the WBS short
                                                // name and the project short name.
                                                pExtTask.WBSCode = pTask.WBSCode = GetWbsCode(rw["WBS_SHORT_NAME"].ToString(), rw["proj_short_name"].ToString());
                                                pExtTask.Location = pTask.Location = rw["proj_short_name"].ToString();
                                                pExtTask.WBSName = pTask.WBSName = rw["WBS_NAME"].ToString();
                                                pExtTask.ParentWBS = pTask.ParentWBS = rw["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["PARENT_WBS_ID"]);
                                                pExtTask.ProjectFlagNode = pTask.ProjectFlagNode = rw["PROJ_NODE_FLAG"].ToString();
                                                pExtTask.TaskWbsId = pTask.TaskWbsId = rw["TASK_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["TASK_WBS_ID"]);
                                                var taskCode = rw["TASK_CODE"].ToString();
                                                pExtTask.TaskId = pTask.TaskId = rw["TASK_ID"] == DBNull.Value ? 0 : Convert.ToInt32(rw["TASK_ID"]);
                                                // ProjectID holds the TASK_CODE text, while TaskId
                                                // holds the numeric TASK_ID used as the dictionary
                                                // key. PredecessorList and SuccessorList are later
                                                // built from ProjectID values, not from ids.
                                                pExtTask.ProjectID = pTask.ProjectID = taskCode;
                                                pExtTask.TaskName = pTask.TaskName = rw["TASK_NAME"].ToString();
                                                // STATUS_CODE and TASK_TYPE are mapped by
                                                // GetActivityStatus and GetActivityType. A null
                                                // column reaches them as an empty string.
                                                pExtTask.ActivityStatus = pTask.ActivityStatus = GetActivityStatus(rw["STATUS_CODE"].ToString());
                                                pExtTask.ProjectType = pTask.ProjectType = GetActivityType(rw["TASK_TYPE"].ToString());
                                                // Actual dates take precedence over the remaining
                                                // (restart/reend) dates. Start is converted to UTC
                                                // either way. ActivityStartDate keeps the value as
                                                // read.
                                                if (act_start_date != null)
                                                {
                                                    pExtTask.Start = pTask.Start = act_start_date.Value.ToUniversalTime();
                                                    pExtTask.ActivityStartDate = pTask.ActivityStartDate = act_start_date;
                                                }
                                                else
                                                {
                                                    // With no actual start and a null restart_date, both
                                                    // Start and ActivityStartDate stay null. The
                                                    // conditional avoids calling ToUniversalTime on a
                                                    // missing value.
                                                    pExtTask.Start = pTask.Start = (restart_date != null ? restart_date.Value.ToUniversalTime() : restart_date);
                                                    pExtTask.ActivityStartDate = pTask.ActivityStartDate = restart_date;
                                                }

                                                // Same rule for the finish: the actual end wins.
                                                // Finish is the UTC date, and ActivityFinishDate
                                                // keeps the raw date.
                                                if (act_end_date != null)
                                                {
                                                    pExtTask.Finish = pTask.Finish = act_end_date.Value.ToUniversalTime();
                                                    pExtTask.ActivityFinishDate = pTask.ActivityFinishDate = act_end_date;
                                                }
                                                else
                                                {
                                                    pExtTask.Finish = pTask.Finish = (reend_date != null ? reend_date.Value.ToUniversalTime() : reend_date);
                                                    pExtTask.ActivityFinishDate = pTask.ActivityFinishDate = reend_date;
                                                }
                                                // Durations are hour counts, and null becomes 0.
                                                // target_drtn_hr_cnt is reused below for
                                                // OriginalDuration, BaselineDuration and the
                                                // actual-duration difference.
                                                var target_drtn_hr_cnt = rw["TARGET_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(rw["TARGET_DRTN_HR_CNT"]);
                                                pExtTask.OriginalDuration = pTask.OriginalDuration = target_drtn_hr_cnt;
                                                pExtTask.DurationType = pTask.DurationType = GetActivityDurationType(rw["DURATION_TYPE"].ToString());
                                                // The remaining duration is kept twice: as a decimal
                                                // on the task, and as a double in remain_drtn_hr_cnt
                                                // for the subtraction from the target duration.
                                                pExtTask.ProjRemainingDuration = pTask.ProjRemainingDuration = rw["REMAIN_DRTN_HR_CNT"] == DBNull.Value ?
                                                      Convert.ToDecimal(0) : Convert.ToDecimal(rw["REMAIN_DRTN_HR_CNT"]);
                                                var remain_drtn_hr_cnt = rw["REMAIN_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(rw["REMAIN_DRTN_HR_CNT"]);
                                                pExtTask.PrimaryConstraint_Type = pTask.PrimaryConstraint_Type = GetActivityPrimaryType(rw["CSTR_TYPE"].ToString());
                                                // The constraint type goes through
                                                // GetActivityPrimaryType. The constraint date stays
                                                // null when the column is null instead of defaulting
                                                // to a date.
                                                pExtTask.PrimaryConstraint_Date = pTask.PrimaryConstraint_Date = rw["CSTR_DATE"] != DBNull.Value
                                                                        ? (DateTime?)rw["CSTR_DATE"] : null;
                                                // PercentComplete is the physical percent as stored,
                                                // with null becoming 0.
                                                // GetActivityPercentCompleteType records which kind
                                                // of percent the row uses.
                                                pExtTask.PercentComplete = pTask.PercentComplete = rw["PHYS_COMPLETE_PCT"] == DBNull.Value ? Convert.ToDecimal(0) :
                                                    Convert.ToDecimal(rw["PHYS_COMPLETE_PCT"]);
                                                pExtTask.ActivityPercentCompleteType = pTask.ActivityPercentCompleteType = GetActivityPercentCompleteType(rw["COMPLETE_PCT_TYPE"].ToString());
                                                // ActualStartModified and ActualFinishModified hold
                                                // only the actual dates. They stay null for an
                                                // unstarted or unfinished task even when Start or
                                                // Finish came from the remaining dates.
                                                pExtTask.ActualStartModified = pTask.ActualStartModified = act_start_date;
                                                pExtTask.ActualFinishModified = pTask.ActualFinishModified = act_end_date;
                                                // Early and late dates are kept as read, without UTC
                                                // conversion, and null stays null.
                                                pExtTask.EarlyStartDate = pTask.EarlyStartDate = rw["EARLY_START_DATE"] != DBNull.Value
                                                                            ? (DateTime?) rw["EARLY_START_DATE"] : null;
                                                pExtTask.EarlyFinishDate = pTask.EarlyFinishDate = rw["EARLY_END_DATE"] != DBNull.Value
                                                                            ? (DateTime?) rw["EARLY_END_DATE"] : null;
                                                pExtTask.LateStartDate = pTask.LateStartDate = rw["LATE_START_DATE"] != DBNull.Value
                                                                            ? (DateTime?) rw["LATE_START_DATE"] : null;
                                                pExtTask.LateFinishDate = pTask.LateFinishDate = rw["LATE_END_DATE"] != DBNull.Value
                                                                            ? (DateTime?) rw["LATE_END_DATE"] : null;
                                                // Free and total float are hour counts, with null
                                                // becoming 0.
                                                pExtTask.FreeFloat = pTask.FreeFloat = rw["FREE_FLOAT_HR_CNT"] == DBNull.Value
                                                                            ? 0 : Convert.ToDouble(rw["FREE_FLOAT_HR_CNT"]);
                                                pExtTask.TotalFloat = pTask.TotalFloat = rw["TOTAL_FLOAT_HR_CNT"] == DBNull.Value
                                                                            ? 0 : Convert.ToDouble(rw["TOTAL_FLOAT_HR_CNT"]);
                                                pExtTask.FloatPath = pTask.FloatPath = rw["FLOAT_PATH"].ToString();
                                                pExtTask.AddedBy = pTask.AddedBy = rw["CREATE_USER"].ToString();
                                                pExtTask.DateAdded = pTask.DateAdded = rw["CREATE_DATE"] != DBNull.Value
                                                                            ? (DateTime?) rw["CREATE_DATE"] : null;
                                                // Calendar name comes through the CALENDAR join.
                                                // Critical holds the DRIVING_PATH_FLAG text
                                                // unchanged.
                                                pExtTask.ActivityCalendar = pTask.ActivityCalendar = rw["CLNDR_NAME"].ToString();
                                                pExtTask.Critical = pTask.Critical = rw["DRIVING_PATH_FLAG"].ToString();
                                                pExtTask.BudgetLaborUnit = pTask.BudgetLaborUnit = rw["TARGET_WORK_QTY"] == DBNull.Value
                                                                            ? 0 : Convert.ToDouble(rw["TARGET_WORK_QTY"]);
                                                pExtTask.BudgetNonlaborUnit = pTask.BudgetNonlaborUnit = rw["TARGET_EQUIP_QTY"] == DBNull.Value
                                                                            ? 0 : Convert.ToDouble(rw["TARGET_EQUIP_QTY"]);

                                                // Actual and remaining labor and nonlabor quantities
                                                // default to 0 when null and feed the at-completion
                                                // sums. Only the extended task stores the four raw
                                                // values.
                                                var act_work_qty = rw["ACT_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(rw["ACT_WORK_QTY"]);
                                                var act_equip_qty = rw["ACT_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(rw["ACT_EQUIP_QTY"]);
                                                var remain_work_qty = rw["REMAIN_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(rw["REMAIN_WORK_QTY"]);
                                                var remain_equip_qty = rw["REMAIN_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(rw["REMAIN_EQUIP_QTY"]);

                                                pExtTask.ActualLaborUnit = act_work_qty;
                                                pExtTask.ActualNonLabourUnit = act_equip_qty;
                                                pExtTask.RemainingLaborUnit = remain_work_qty;
                                                pExtTask.RemainingNonlaborUnit = remain_equip_qty;
                                                // ResourceID and PrimaryResourceName come from the
                                                // primary resource found by RSRC_ID. Each falls back
                                                // to an empty string when no resource matched or
                                                // when its field is null.
                                                pExtTask.ResourceID = pTask.ResourceID = pResource != null && pResource.Resource_Code != null ? pResource.Resource_Code.ToString() : "";
                                                pExtTask.PrimaryResourceName = pTask.PrimaryResourceName = pResource != null && pResource.Resource_Name != null ? pResource.Resource_Name.ToString() : "";
                                                // At-completion units are actual plus remaining: 30
                                                // actual and 10 remaining labor units give 40.
                                                pExtTask.AtCompletionLaborUnit = pTask.AtCompletionLaborUnit = act_work_qty + remain_work_qty;
                                                pExtTask.AtCompletionNonlaborUnit = pTask.AtCompletionNonlaborUnit = act_equip_qty + remain_equip_qty;

                                                if (baseProjId > 0)
                                                {
                                                    // GetBaseLineSQL receives the open connection, the
                                                    // baseline project id, both task objects and the
                                                    // task code, and sets the baseline values from that
                                                    // project.
                                                    GetBaseLineSQL(conn, baseProjId, pTask, pExtTask, taskCode);
                                                }
                                                else
                                                {
                                                    // Without a baseline project, the task's
                                                    // TARGET_START_DATE and TARGET_END_DATE serve as its
                                                    // baseline dates, and nulls stay null.
                                                    DateTime? target_start_date = rw["TARGET_START_DATE"] != DBNull.Value ? (DateTime?)rw["TARGET_START_DATE"] : null;
                                                    DateTime? target_end_date = rw["TARGET_END_DATE"] != DBNull.Value ? (DateTime?)rw["TARGET_END_DATE"] : null;
                                                    pExtTask.BaselineStartDate = pTask.BaselineStartDate = target_start_date;
                                                    pExtTask.BaselineFinishDate = pTask.BaselineFinishDate = target_end_date;
                                                }

                                                // Actual duration is target hours minus remaining
                                                // hours: a target of 80 with 24 remaining gives 56.
                                                // Nothing bounds the result, so remaining hours
                                                // above the target give a negative value.
                                                var actualDuration = target_drtn_hr_cnt - remain_drtn_hr_cnt;
                                                pExtTask.ProjActualDuration = pTask.ProjActualDuration = Convert.ToDecimal(actualDuration);
                                                // Baseline duration and baseline units repeat the
                                                // target values even when GetBaseLineSQL supplied
                                                // the baseline dates.
                                                pExtTask.BaselineDuration = pTask.BaselineDuration = target_drtn_hr_cnt;
                                                pExtTask.BaselingLaborUnit = pTask.BaselingLaborUnit = rw["TARGET_WORK_QTY"] == DBNull.Value
                                                                            ? 0 : Convert.ToDouble(rw["TARGET_WORK_QTY"]);
                                                pExtTask.BaselingNonlaborUnit = pTask.BaselingNonlaborUnit = rw["TARGET_EQUIP_QTY"] == DBNull.Value
                                                                            ? 0 : Convert.ToDouble(rw["TARGET_EQUIP_QTY"]);

                                                pExtTask.ProjGUID = pTask.ProjGUID = projectItem.UniqueNodeId;
                                                pExtTask.Notes = pTask.Notes = connString;
                                                pExtTask.ProjectFileType = pTask.ProjectFileType = ProjectTypes.P6_MSSQL.ToString();
                                                // Both lists and both dictionaries receive the task.
                                                // The later predecessor, successor, resource and
                                                // code stages find it through the dictionaries.
                                                taskList.Add(pTask);

                                                infoTaskList.Add(pExtTask);

                                                SchedulerTasks.Add(pTask.TaskId, pTask);
                                                ExtendedTasks.Add(pExtTask.TaskId, pExtTask);
                                            }

                                            //Set General Predecessors
                                            SqlCommand cmdPredecessors = new SqlCommand(PredessorQuery, conn);
                                            // The predecessor query returns one row per task in
                                            // this project that has TASKPRED entries. Each row
                                            // carries comma lists of predecessor ids, link types
                                            // and lag hours built with STUFF and FOR XML PATH. For
                                            // ids 10 and 11 the inner select yields ',10,11', and
                                            // STUFF drops the first character to give '10,11'.
                                            cmdPredecessors.CommandTimeout = 0;

                                            SqlDataAdapter daPredecessors = new SqlDataAdapter(cmdPredecessors);
                                            SqlCommandBuilder sbPredecessors = new SqlCommandBuilder(daPredecessors);

                                            DataTable dtPredecessors = new DataTable();
                                            daPredecessors.Fill(dtPredecessors);
                                            // Each predecessor row is handled in its own try, so a
                                            // failing row is logged and the loop continues with
                                            // the next task.
                                            foreach(DataRow rw in dtPredecessors.Rows)
                                            {
                                                try
                                                {
                                                    Dictionary<PredSucTypes, Object> details = new Dictionary<PredSucTypes, object>();
                                                    
                                                    // totalList collects tasks found outside the loaded
                                                    // set for this row only. It ends up in the row's
                                                    // PredSuccessorModel.
                                                    var totalList = new List<PredecessorSuccessorModel>();
                                                    // Rows whose task was not loaded by the task query
                                                    // are skipped by the ContainsKey check.
                                                    int taskId = Convert.ToInt32(rw["TASK_ID"]);
                                                    if (SchedulerTasks.ContainsKey(taskId))
                                                    {
                                                        var taskReference = SchedulerTasks[taskId];
                                                        var pred_task_id = rw["PredecessorIDS"].ToString();
                                                        var lag = rw["Lags"].ToString();
                                                        var predType = rw["PredTypes"].ToString();

                                                        // counter tracks the position within the id list so
                                                        // that the entry at the same position in the
                                                        // PredTypes list can be read.
                                                        int counter = 0;
                                                        foreach (var item in pred_task_id.Split(','))
                                                        {
                                                            // Converting a blank or non-numeric entry throws.
                                                            // The catch below logs it, and the rest of this
                                                            // task's predecessors are not processed.
                                                            int predId = Convert.ToInt32(item.Trim());

                                                            if (SchedulerTasks.ContainsKey(predId))
                                                            {
                                                                var predTask = SchedulerTasks[predId];
                                                                // Only one link per predecessor task is added. If
                                                                // the pair already exists, no second link is
                                                                // created, though the activity code is still
                                                                // appended to PredecessorList.
                                                                var have = taskReference.Predecessors.Where(t => t.From == predTask).FirstOrDefault();
                                                                if (have == null)
                                                                {
                                                                    // The type at the same index as the id is split on
                                                                    // '_', and the last part goes to GetTaskLinkType, so
                                                                    // 'PR_SS' gives 'SS'. If PredTypes has fewer entries
                                                                    // than the id list, the index throws and the row is
                                                                    // logged.
                                                                    var predTypeLong = predType.Split(',')[counter].Split('_').LastOrDefault();
                                                                    taskReference.Predecessors.Add(predTask, GetTaskLinkType(predTypeLong));
                                                                }
                                                                if (!String.IsNullOrEmpty(predTask.ProjectID))
                                                                {
                                                                    taskReference.PredecessorList += "," + predTask.ProjectID;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A predecessor outside the loaded tasks is looked
                                                                // up through
                                                                // AddPredSuccessorFromOtherProjectSQLServer on the
                                                                // same connection. If that adds an entry with this
                                                                // Task_id, its Activity_ID joins PredecessorList,
                                                                // but no scheduler link is created.
                                                                AddPredSuccessorFromOtherProjectSQLServer(conn, totalList, predId);
                                                                var pred = totalList.Where(t => t.Task_id == predId).FirstOrDefault();
                                                                if (pred != null)
                                                                {
                                                                    taskReference.PredecessorList += "," + pred.Activity_ID;
                                                                }
                                                            }
                                                            counter++;
                                                        }
                                                        // Every append above starts with a comma, so one
                                                        // leading comma is removed: ',A100,A110' becomes
                                                        // 'A100,A110'.
                                                        if (!String.IsNullOrEmpty(taskReference.PredecessorList))
                                                        {
                                                            taskReference.PredecessorList = taskReference.PredecessorList.Remove(0, 1);
                                                        }

                                                        // The model keeps the raw id, type and lag strings
                                                        // as returned, along with the outside tasks gathered
                                                        // in totalList.
                                                        var predSucModel = new PredSuccessorModel()
                                                        {
                                                            TaskId = taskId,
                                                            PredIds = pred_task_id,
                                                            Lag = lag,
                                                            PredType = predType,
                                                            DataItem = totalList
                                                        };

                                                        // DataItem is the per-task dictionary shared by all
                                                        // four stages. An existing one is reused so that
                                                        // entries from earlier stages survive, and a new one
                                                        // is created on first use.
                                                        if (taskReference.DataItem != null)
                                                        {
                                                            details = taskReference.DataItem as Dictionary<PredSucTypes, object>;
                                                        }
                                                        else
                                                        {
                                                            details = new Dictionary<PredSucTypes, object>();
                                                        }

                                                        // Only the first predecessor model per task is
                                                        // stored. Another row for the same task would not
                                                        // replace it.
                                                        if (!details.ContainsKey(PredSucTypes.Predecessor))
                                                        {
                                                            details.Add(PredSucTypes.Predecessor, predSucModel);
                                                        }

                                                        taskReference.DataItem = details;
                                                        // The extended task receives the same dictionary
                                                        // object, so keys added to it later are seen through
                                                        // both tasks.
                                                        if (ExtendedTasks.ContainsKey(taskReference.TaskId))
                                                        {
                                                            ExtendedTasks[taskReference.TaskId].PredecessorList = taskReference.PredecessorList;
                                                            ExtendedTasks[taskReference.TaskId].DataItem = details;
                                                        }
                                                    }
                                                }
                                                catch(Exception EX)
                                                {
                                                    // Logged at high priority. The loop then moves on to
                                                    // the next predecessor row.
                                                    logger.Log(EX.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
                                                }
                                            }

                                            //Set General Successors
                                            SqlCommand cmdSuccessors = new SqlCommand(successorQuery, conn);
                                            // The successor query groups TASKPRED by PRED_TASK_ID.
                                            // Each row names one task and lists, as comma strings,
                                            // the tasks that follow it, their link types and their
                                            // lags. This loop has no per-row try, so an exception
                                            // falls to the outer catch and ends the remaining
                                            // stages.
                                            cmdSuccessors.CommandTimeout = 0;

                                            SqlDataAdapter daSuccessors = new SqlDataAdapter(cmdSuccessors);
                                            SqlCommandBuilder sbSuccessors = new SqlCommandBuilder(daSuccessors);

                                            DataTable dtSuccessors = new DataTable();
                                            daSuccessors.Fill(dtSuccessors);
                                            foreach (DataRow rw in dtSuccessors.Rows)
                                            {
                                                Dictionary<PredSucTypes, Object> details = null;                                               

                                                var totalList = new List<PredecessorSuccessorModel>();
                                                int taskId = Convert.ToInt32(rw["TASK_ID"]);
                                                // Successors fill only SuccessorList and the
                                                // Successor entry of DataItem. Scheduler links
                                                // between loaded tasks were already added from the
                                                // predecessor side.
                                                if (SchedulerTasks.ContainsKey(taskId))
                                                {
                                                    var taskReference = SchedulerTasks[taskId];
                                                    var succ_task_id = rw["SuccesorsIDS"].ToString();
                                                    var lag = rw["Lags"].ToString();
                                                    var predType = rw["PredTypes"].ToString();
                                                    foreach (var item in succ_task_id.Split(','))
                                                    {
                                                        // The same conversion rule applies as for
                                                        // predecessors. Here a bad entry stops the successor
                                                        // stage and every stage after it.
                                                        int successorId = Convert.ToInt32(item.Trim());
                                                        if (SchedulerTasks.ContainsKey(successorId))
                                                        {
                                                            var succTask = SchedulerTasks[successorId];
                                                            if (!String.IsNullOrEmpty(succTask.ProjectID))
                                                            {
                                                                taskReference.SuccessorList += "," + succTask.ProjectID;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Successors outside the loaded tasks are resolved
                                                            // the same way as predecessors, adding only their
                                                            // Activity_ID to SuccessorList.
                                                            AddPredSuccessorFromOtherProjectSQLServer(conn, totalList, successorId);
                                                            var pred = totalList.Where(t => t.Task_id == successorId).FirstOrDefault();
                                                            if (pred != null)
                                                            {
                                                                taskReference.SuccessorList += "," + pred.Activity_ID;
                                                            }
                                                        }
                                                    }
                                                    // Removes the single leading comma left by the
                                                    // appends, as with PredecessorList.
                                                    if (!String.IsNullOrEmpty(taskReference.SuccessorList))
                                                    {
                                                        taskReference.SuccessorList = taskReference.SuccessorList.Remove(0, 1);
                                                    }
                                                    var predSucModel = new PredSuccessorModel()
                                                    {
                                                        TaskId = taskId,
                                                        SuccIds = succ_task_id,
                                                        Lag = lag,
                                                        PredType = predType,
                                                        DataItem = totalList
                                                    };
                                                    if (taskReference.DataItem != null)
                                                    {
                                                        details = taskReference.DataItem as Dictionary<PredSucTypes, Object>;
                                                    }
                                                    else
                                                    {
                                                        details = new Dictionary<PredSucTypes, object>();
                                                    }
                                                    // Only the first successor model per task is stored.
                                                    // Any entries the predecessor stage put in this
                                                    // dictionary stay in place.
                                                    if (!details.ContainsKey(PredSucTypes.Successor))
                                                    {
                                                        details.Add(PredSucTypes.Successor, predSucModel);
                                                    }
                                                    taskReference.DataItem = details;

                                                    // The extended task receives the finished
                                                    // SuccessorList and the same dictionary object.
                                                    if (ExtendedTasks.ContainsKey(taskReference.TaskId))
                                                    {
                                                        ExtendedTasks[taskReference.TaskId].SuccessorList = taskReference.SuccessorList;
                                                        ExtendedTasks[taskReference.TaskId].DataItem = details;
                                                    }
                                                }
                                            }

                                            //Set Resources
                                            SqlCommand cmdResources = new SqlCommand(resQuery, conn);
                                            // Task resources are grouped by task and RSRC_TYPE.
                                            // Each row carries comma lists of the resource ids,
                                            // resource names and role names assigned to that task.
                                            cmdResources.CommandTimeout = 0;

                                            SqlDataAdapter daTaskResources = new SqlDataAdapter(cmdResources);
                                            SqlCommandBuilder sbTaskResources = new SqlCommandBuilder(daTaskResources);

                                            DataTable dtTaskResources = new DataTable();
                                            daTaskResources.Fill(dtTaskResources);
                                            foreach (DataRow rw in dtTaskResources.Rows)
                                            {
                                                Dictionary<PredSucTypes, Object> details = null;
                                                // The TaskId alias is read here. A task that was not
                                                // loaded is skipped by the ContainsKey check.
                                                int task_id = Convert.ToInt32(rw["TaskId"]);
                                                if (SchedulerTasks.ContainsKey(task_id))
                                                {
                                                    var taskReference = SchedulerTasks[task_id];
                                                    // DataRow column lookup falls back to a
                                                    // case-insensitive match, so 'ResourceId' finds the
                                                    // resourceId column.
                                                    var resourceId = rw["ResourceId"].ToString();
                                                    List<ResourcesModel> list = new List<ResourcesModel>();
                                                    // When the row lists resource ids, each is resolved
                                                    // through rsrc_dict, and an id with no entry adds
                                                    // null to the list. When no ids are present, role
                                                    // names are used instead.
                                                    if (!String.IsNullOrEmpty(resourceId))
                                                    {
                                                        foreach (var item in resourceId.Split(','))
                                                        {
                                                            if (!String.IsNullOrEmpty(item))
                                                            {
                                                                int resourceIdFromDb = Convert.ToInt32(item);
                                                                var res = rsrc_dict.ContainsKey(resourceIdFromDb) ? rsrc_dict[resourceIdFromDb] : null;
                                                                list.Add(res);
                                                            }
                                                        }


                                                    }
                                                    else
                                                    {
                                                        // Each non-empty role name becomes a ResourcesModel
                                                        // that holds only the role and the last '_' part of
                                                        // RSRC_TYPE, so 'RT_Labor' gives 'Labor'.
                                                        var roleName = rw["RoleNames"].ToString();
                                                        foreach (var item in roleName.Split(','))
                                                        {
                                                            var res = new ResourcesModel();
                                                            if (!String.IsNullOrEmpty(item))
                                                            {
                                                                res.Primary_Role = item;
                                                                res.Resource_Type = rw["RSRC_TYPE"].ToString().Split('_').Last();
                                                                list.Add(res);
                                                            }
                                                        }
                                                    }


                                                    if (taskReference.DataItem != null)
                                                    {
                                                        details = taskReference.DataItem as Dictionary<PredSucTypes, Object>;
                                                    }
                                                    else
                                                    {
                                                        details = new Dictionary<PredSucTypes, object>();
                                                    }

                                                    // The query groups by task and RSRC_TYPE, so a task
                                                    // can have several rows. Each row's names are built
                                                    // into a local list and, when not empty, replace
                                                    // ActivityResources.
                                                    var resources = rw["Resources"].ToString();
                                                    // Empty names are dropped: 'Crew A,,Crew B' builds
                                                    // ',Crew A,Crew B', and Remove strips the first
                                                    // comma.
                                                    var rowResources = string.Empty;
                                                    foreach (var item in resources.Split(','))
                                                    {
                                                        if (!String.IsNullOrEmpty(item))
                                                            rowResources += "," + item;
                                                    }
                                                    if (!String.IsNullOrEmpty(rowResources))
                                                    {
                                                        taskReference.ActivityResources = rowResources.Remove(0, 1);
                                                    }
                                                    // The resource list is stored only for a task's
                                                    // first row. The extended task's ActivityResources
                                                    // and DataItem are updated only in this branch.
                                                    if (!details.ContainsKey(PredSucTypes.Resource))
                                                    {
                                                        details.Add(PredSucTypes.Resource, list);
                                                        if (ExtendedTasks.ContainsKey(taskReference.TaskId))
                                                        {
                                                            ExtendedTasks[taskReference.TaskId].ActivityResources = taskReference.ActivityResources;
                                                            ExtendedTasks[taskReference.TaskId].DataItem = details;
                                                        }
                                                    }
                                                }
                                            }

                                            //Set UDF
                                            SqlCommand cmdUDF = new SqlCommand(udfQry, conn);
                                            // Activity codes arrive one row per assignment, giving
                                            // each task's code type, its scope and the code name.
                                            cmdUDF.CommandTimeout = 0;

                                            SqlDataAdapter daUDF = new SqlDataAdapter(cmdUDF);
                                            SqlCommandBuilder sbUDF = new SqlCommandBuilder(daUDF);

                                            DataTable dtUDF = new DataTable();
                                            daUDF.Fill(dtUDF);
                                            foreach (DataRow rw in dtUDF.Rows)
                                            {
                                                Dictionary<PredSucTypes, Object> details = null;
                                                int task_id = Convert.ToInt32(rw["TASK_ID"]);
                                                if (SchedulerTasks.ContainsKey(task_id))
                                                {
                                                    var taskReference = SchedulerTasks[task_id];
                                                    var taskId = rw["task_id"].ToString();
                                                    var actv_code_type_scope = rw["actv_code_type_scope"].ToString();
                                                    var actv_code_type = rw["actv_code_type"].ToString();
                                                    var actv_code_name = rw["actv_code_name"].ToString();
                                                    // The initializer puts actv_code_type into
                                                    // ActivityCode and actv_code_name into ActivityType.
                                                    var udf = new UDFActivityCodeModel()
                                                    {
                                                        TaskId = task_id,
                                                        ActivityScopeType = actv_code_type_scope,
                                                        ActivityCode = actv_code_type,
                                                        ActivityType = actv_code_name,

                                                    };
                                                    if (taskReference.DataItem != null)
                                                    {
                                                        details = taskReference.DataItem as Dictionary<PredSucTypes, Object>;
                                                    }
                                                    else
                                                    {
                                                        details = new Dictionary<PredSucTypes, object>();
                                                    }
                                                    // Unlike the other stages, every row is kept. The
                                                    // Udf entry is a list created with a task's first
                                                    // code and extended by each further code.
                                                    if (!details.ContainsKey(PredSucTypes.Udf))
                                                    {
                                                        List<UDFActivityCodeModel> list = new List<UDFActivityCodeModel>();
                                                        details.Add(PredSucTypes.Udf, list);

                                                    }
                                                    var listUdf = details[PredSucTypes.Udf] as List<UDFActivityCodeModel>;
                                                    listUdf.Add(udf);
                                                    // ExtendedTasks is not touched here. The extended
                                                    // task sees these codes only if an earlier stage
                                                    // already gave it this same dictionary.
                                                    taskReference.DataItem = details;
                                                }
                                            }
                                        }
                                        catch (Exception EX)
                                        {
                                            // Catches failures from every stage after the lookup
                                            // tables load. The message is logged, and execution
                                            // continues to the return below.
                                            logger.Log(EX.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
                                        }
                                    }
                                }
                            }
                        }
                    }
            }
            // Nodes are appended after the tasks, so each list holds task rows first and WBS nodes
            // last.
            taskList.AddRange(projectNodes.ToList());
            infoTaskList.AddRange(infoProjectNodes.ToList());
            // Both keys are always added, so the caller gets two lists even when a stage failed or
            // the project has no tasks.
            dict.Add(TaskTypes.ProjectTask, taskList);
            dict.Add(TaskTypes.ExtendedProjectTask, infoTaskList);
            return dict;
        }
    }
}
