/*
 * Reads one project out of a SQLite copy of a schedule database and turns it into two parallel
 * task lists: Infragistics ProjectTask objects and ExtendedProjectTask models, returned under two
 * TaskTypes keys. The work runs in a fixed order on one open connection: resource lookups, WBS
 * group rows, activity rows, then predecessors, successors, resource or role assignments and
 * activity codes. Each later pass finds its task through taskDictionary by TASK_ID. All of those
 * passes add their results to one per-task DataItem dictionary keyed by PredSucTypes, which is
 * then also set on the task's ExtendedProjectTask twin. An exception after the lookups stops the
 * remaining passes, but what was already built is still returned.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Infragistics.Controls.Schedules;
using System.Data.SQLite;

using RenneBex.Business.Projects;
using RenneBex.Infrastructure;

namespace RenneBex.Services
{
    /// <summary>
    /// Class implementing methods to get the data of a Project.
    /// </summary>
    public partial class ProjectReaderService : IProjectReaderService
    {
        #region SQLite Project
        /// <summary>
        /// Gets the details of SQLite file and Project passed as paramater.
        /// </summary>
        /// <param name="projectItem">Project item from which details have to be extracted.</param>
        /// <returns>A dictionary containing the data.</returns>
        public Dictionary<TaskTypes, object> GetSqliteFileActivityDataOptimized(ProjectsItem projectItem)
        {
            //dataItems contains the data from the SQLite file. Will be of both Infragistics and Portfolio's Model types.
            Dictionary<TaskTypes, object> dataItems = new Dictionary<TaskTypes, object>();

            // Resources are keyed by RSRC_ID and filled by GetResourceDetails. They are read by
            // the activity loop for the primary resource and by the resource pass for assignments.
            Dictionary<int, ResourcesModel> modelDictionary = new Dictionary<int, ResourcesModel>();
            List<ProjectTask> tasks = new List<ProjectTask>();
            // Group rows are collected apart from activity rows and joined only at the end, which
            // fixes the order of the output.
            List<ProjectTask> wbsTasks = new List<ProjectTask>();
            List<ExtendedProjectTask> activityData = new List<ExtendedProjectTask>();
            List<ExtendedProjectTask> wbsData = new List<ExtendedProjectTask>();

            //Gets the Sqlite file from the project item.
            DataTable reader = null;
            string sqliteFile = projectItem.SQLitePath;

            if (!String.IsNullOrEmpty(sqliteFile))
            {
                if (File.Exists(sqliteFile))
                {
                    FileInfo fileInfo = new FileInfo(sqliteFile);
                    // A zero-length file holds no tables, so it is skipped before any query runs.
                    if (fileInfo.Length > 0)
                    {
                        tasks.Clear();

                        #region Query
                        string connectString = "Data Source=" + sqliteFile;
                        using (SQLiteConnection connection = new SQLiteConnection(connectString))
                        {

                            // Activity rows come from an inner join of TASK, PROJWBS, PROJECT and
                            // CALENDAR, so an activity whose WBS or calendar row is missing never
                            // appears, and rows with a DELETE_DATE are left out.
                            string query = "SELECT WBS.WBS_ID AS PROJWBS_WBS_ID,P.sum_base_proj_id,P.proj_short_name,WBS.WBS_SHORT_NAME,WBS.WBS_NAME,WBS.PARENT_WBS_ID,WBS.PROJ_NODE_FLAG,T.RSRC_ID,T.TASK_ID,T.WBS_ID AS TASK_WBS_ID,T.PROJ_ID,T.TASK_CODE,T.TASK_NAME,T.TASK_TYPE,T.STATUS_CODE,T.restart_date,T.reend_date,T.TARGET_START_DATE,T.TARGET_END_DATE,T.TARGET_DRTN_HR_CNT " +
                                            ",T.DURATION_TYPE,T.REMAIN_DRTN_HR_CNT,T.CSTR_TYPE,T.CSTR_DATE,T.PHYS_COMPLETE_PCT,T.COMPLETE_PCT_TYPE,T.ACT_START_DATE,T.ACT_END_DATE,T.EARLY_START_DATE,T.EARLY_END_DATE,T.LATE_START_DATE,T.LATE_END_DATE,T.FREE_FLOAT_HR_CNT,T.TOTAL_FLOAT_HR_CNT,T.FLOAT_PATH,T.CREATE_USER,T.CREATE_DATE,C.CLNDR_NAME,T.DRIVING_PATH_FLAG,T.TARGET_WORK_QTY,T.TARGET_EQUIP_QTY,T.ACT_WORK_QTY,T.ACT_EQUIP_QTY,T.REMAIN_WORK_QTY,T.REMAIN_EQUIP_QTY " +
                                            "FROM TASK T, PROJWBS WBS, PROJECT P, CALENDAR C WHERE P.PROJ_ID = " + projectItem.Proj_Id + " AND T.PROJ_ID = P.PROJ_ID AND T.WBS_ID = WBS.WBS_ID " +
                                            " AND C.CLNDR_ID = T.CLNDR_ID AND T.DELETE_DATE is NULL";
                            // Returns one row per task that has predecessors. GROUP_CONCAT folds
                            // that task's predecessor IDs, link types and lags into three comma
                            // lists.
                            string predecessorsQuery = @"SELECT TASK_ID as TASK_ID, GROUP_CONCAT(PRED_TASK_ID) AS PredecessorIDS ,GROUP_CONCAT(Pred_type) AS  PredTypes,  GROUP_CONCAT(lag_hr_cnt) AS Lags FROM TASKPRED WHERE PROJ_ID = " + projectItem.Proj_Id + @" GROUP BY  TASK_ID";
                            // The mirror of the previous query: it is grouped on PRED_TASK_ID, so
                            // each row is a predecessor together with the comma list of tasks that
                            // follow it.
                            string successorsQuery = @"SELECT PRED_TASK_ID  as TASK_ID, GROUP_CONCAT((TASK_ID) ) AS SuccesorsIDS ,GROUP_CONCAT(Pred_type) AS  PredTypes,  GROUP_CONCAT(lag_hr_cnt) AS Lags FROM TASKPRED WHERE PROJ_ID = " + projectItem.Proj_Id + @" GROUP BY  PRED_TASK_ID";
                            // Returns one row per task with its resource IDs and names as comma
                            // lists. TASKRSRC rows whose rsrc_id has no RSRC row drop out of the
                            // join.
                            string resourcesQuery = "SELECT  TR.Task_Id as TaskId, GROUP_CONCAT( R.rsrc_id) as resourceId, GROUP_CONCAT( R.rsrc_name)  AS Resources FROM TASKRSRC TR, RSRC R  Where TR.Proj_ID = " + projectItem.Proj_Id + " AND  R.rsrc_id = TR.rsrc_id GROUP BY  TR.Task_Id ";

                            // These four lookup queries read their tables whole, for every project
                            // in the file. GetResourceDetails then combines them into
                            // ResourcesModel entries.
                            string queryRsrc = "Select  RSRC_ID,RSRC_SHORT_NAME,RSRC_NAME ,EMPLOYEE_CODE,RSRC_TITLE_NAME,EMAIL_ADDR,OFFICE_PHONE,PARENT_RSRC_ID,RSRC_TYPE,UNIT_ID,COST_QTY_TYPE,OT_FACTOR,DEF_QTY_PER_HR,CLNDR_ID,ROLE_ID from RSRC";
                            string queryRsrcRate = "Select RSRC_ID, COST_PER_QTY,MAX_QTY_PER_HR,START_DATE from RSRCRATE";
                            string queryCalendar = "Select  CLNDR_ID,CLNDR_NAME From Calendar";
                            string queryRoles = "Select ROLE_ID,ROLE_NAME from ROLES";

                            // Returns one row per activity code assignment, with no grouping, so a
                            // task with three codes gives three rows. The activity code pass
                            // collects them into one list per task.
                            string activityCodesQuery = "Select T.task_id, AT.actv_code_type_scope, AT.actv_code_type,AC.actv_code_name from TASKACTV T, ACTVTYPE AT,ACTVCODE AC where T.proj_id =" + projectItem.Proj_Id + " AND T.actv_code_id = AC.actv_code_id AND T.actv_code_type_id = AT.actv_code_type_id";

                            #endregion

                            #region Sqlite Transactions
                            // One command, and the helper built on it, serve every query below on
                            // this single connection. The connection stays open until the using
                            // block ends.
                            SQLiteCommand command = new SQLiteCommand();
                            command.Connection = connection;
                            connection.Open();

                            SQLiteHelper helper = new SQLiteHelper(command);

                            // reader is reused for each later query. The activity table it holds
                            // now is walked only after the group rows are built, since projectName
                            // comes from the group pass.
                            reader = helper.Select(query);
                            // Maps TASK_ID to its ProjectTask. Every later pass looks tasks up
                            // here, so an ID not among this project's activity rows is either
                            // skipped or treated as a task of another project.
                            Dictionary<int, ProjectTask> taskDictionary = new Dictionary<int, ProjectTask>();

                            // Holds the ExtendedProjectTask twin under the same key, so later
                            // passes can copy their results to it.
                            Dictionary<int, ExtendedProjectTask> extendedTaskDictionary = new Dictionary<int, ExtendedProjectTask>();

                            DataTable rsrcRate = helper.Select(queryRsrcRate);
                            DataTable calendarData = helper.Select(queryCalendar);
                            DataTable rolesData = helper.Select(queryRoles);
                            DataTable resourceReader = helper.Select(queryRsrc);
                            #endregion

                            #region Update Model
                            // Failures from here on are caught once, below, so a failing pass also
                            // stops every pass after it.
                            try
                            {
                                // Fills modelDictionary from the four lookup tables before any
                                // activity needs a resource.
                                GetResourceDetails(modelDictionary, rsrcRate, calendarData, rolesData, resourceReader);

                                // Gives one row per group: the earliest actual and remaining start
                                // and the latest actual and remaining finish over that group's
                                // activities.
                                string wbsActualDatesQuery = "SELECT T.WBS_ID, MIN(T.ACT_START_DATE) AS ACT_START_DATE, MIN(T.restart_date) AS TARGET_START_DATE,  MAX(T.ACT_END_DATE) AS ACT_END_DATE,  MAX(T.reend_date) AS TARGET_END_DATE " +
                                                "FROM TASK T WHERE T.PROJ_ID =" + projectItem.Proj_Id + " GROUP BY T.WBS_ID";
                                // Returns every WBS node of the project, the project node
                                // included. Rows are added in the order the query returns them.
                                string wbsQuery = "SELECT P.proj_short_name,WBS.SEQ_NUM,WBS.WBS_ID AS PROJWBS_WBS_ID,WBS.WBS_SHORT_NAME,WBS.WBS_NAME,WBS.PARENT_WBS_ID,WBS.PROJ_NODE_FLAG From PROJWBS WBS, Project P WHERE WBS.PROJ_ID = " + projectItem.Proj_Id + " and WBS.PROJ_ID = P.PROJ_ID";

                                DataTable projectWBSActualDate = helper.Select(wbsActualDatesQuery);
                                DataTable wbsdetails = helper.Select(wbsQuery);
                                string projectName = string.Empty;

                                ProjectTask projectWbsTask;
                                ExtendedProjectTask projectWBSExtendedTask;

                                foreach (DataRow row in wbsdetails.Rows)
                                {
                                    projectWbsTask = new ProjectTask();
                                    projectWBSExtendedTask = new ExtendedProjectTask();

                                    // projectName keeps the last project-node name seen and is
                                    // carried into later rows, so rows read before the first
                                    // project node get an empty name. It is also reused for every
                                    // activity below.
                                    if (row["PROJ_NODE_FLAG"].ToString() == "Y")
                                    {
                                        projectName = row["WBS_NAME"].ToString();
                                    }

                                    if (projectName != null)
                                    {
                                        projectWBSExtendedTask.ProjectName = projectWbsTask.ProjectName = projectName;
                                    }
                                    // Location is the project short name, which is the same on
                                    // every row of one project.
                                    projectWBSExtendedTask.Location = projectWbsTask.Location = row["PROJ_SHORT_NAME"].ToString();

                                    // A null ID becomes 0, which the view reads the same as having
                                    // no parent or no group.
                                    int projectWbswbsId = row["PROJWBS_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["PROJWBS_WBS_ID"]);
                                    projectWBSExtendedTask.WbsID = projectWbsTask.WbsID = projectWbswbsId;
                                    projectWBSExtendedTask.TaskName = projectWbsTask.TaskName = row["WBS_NAME"].ToString();

                                    int parentWbswbsId = row["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["PARENT_WBS_ID"]);
                                    projectWBSExtendedTask.ParentWBS = projectWbsTask.ParentWBS = parentWbswbsId;

                                    // The group flag is turned into "P" for the project node and
                                    // "F" for the rest; activity rows below keep the raw column
                                    // value instead.
                                    projectWBSExtendedTask.ProjectFlagNode = projectWbsTask.ProjectFlagNode = row["PROJ_NODE_FLAG"].ToString() == "Y" ? "P" : "F";

                                    // GetDate takes the group's dates from the per-group MIN and
                                    // MAX aggregates in projectWBSActualDate.
                                    GetDate(projectWBSActualDate, projectWbsTask);
                                    // The dates GetDate set on the ProjectTask are copied to the
                                    // twin by hand, because the helper only receives the
                                    // ProjectTask.
                                    projectWBSExtendedTask.Start = projectWbsTask.Start;
                                    projectWBSExtendedTask.Finish = projectWbsTask.Finish;
                                    projectWBSExtendedTask.ActivityStartDate = projectWbsTask.ActivityStartDate;
                                    projectWBSExtendedTask.ActivityFinishDate = projectWbsTask.ActivityFinishDate;
                                    projectWBSExtendedTask.ActualStartModified = projectWbsTask.ActualStartModified;
                                    projectWBSExtendedTask.ActualFinishModified = projectWbsTask.ActualFinishModified;

                                    // Group rows are tagged with the same file type, project node
                                    // id and reference id as the activity rows.
                                    projectWBSExtendedTask.ProjectFileType = projectWbsTask.ProjectFileType = ProjectTypes.P6_SQLite.ToString();
                                    projectWBSExtendedTask.ProjGUID = projectWbsTask.ProjGUID = projectItem.UniqueNodeId;
                                    projectWBSExtendedTask.UniqueRefID = projectWbsTask.UniqueRefID = projectItem.UniqueReferenceId;
                                    int projectSeq = row["SEQ_NUM"] == DBNull.Value ? 0 : Convert.ToInt32(row["SEQ_NUM"]);
                                    // ProjID on a group row holds its SEQ_NUM, which is not the
                                    // project's key.
                                    projectWBSExtendedTask.ProjID = projectWbsTask.ProjID = projectSeq;
                                    // Group rows are held back here and appended after all
                                    // activities at the end.
                                    wbsTasks.Add(projectWbsTask);
                                    wbsData.Add(projectWBSExtendedTask);
                                }

                                // These locals are declared once outside the loop and overwritten
                                // for each activity row through chained assignments.
                                string projectCode;
                                string activityStatus;
                                string activityType;
                                string activityDurationType;
                                string activityPrimaryType;
                                string activityPercentCompleteType;
                                double actualDuration;
                                double remainingDuration;
                                double actualLabor;
                                double actualNonLabor;
                                double? remainingLabor, remainingNonLabor;
                                DateTime? primConType;
                                DateTime? earlyStartDate;
                                DateTime? earlyEndDate;
                                DateTime? lateStartDate;
                                DateTime? lateEndDate;
                                double originalDuration;
                                double? freeFloat;
                                double totalFloat;
                                string floatPath;
                                string createUser;
                                DateTime? createDate;
                                double? targetWCost;
                                double? targetECost;
                                double? actWCost;
                                double? actECost;
                                double? remWCost;
                                double? remECost;
                                DateTime? actualStartDate;
                                DateTime? actualEndDate;
                                decimal originalDurationDec;
                                decimal percentComplete;
                                double budgetLaborUnit;
                                double budgetNonlaborUnit;
                                double baselineDuration;
                                double baselingLaborUnit;
                                double baselingNonlaborUnit;
                                ProjectTask task;
                                ExtendedProjectTask extendedTask;
                                // One pass per activity row. Each row makes a ProjectTask and an
                                // ExtendedProjectTask that hold the same values.
                                foreach (DataRow row in reader.Rows)
                                {
                                    // Null IDs become 0. A sum_base_proj_id of 0 later means the
                                    // project has no base project.
                                    int rsrcId = row["RSRC_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["RSRC_ID"]);
                                    int taskId = row["TASK_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["TASK_ID"]);
                                    int baseProjectId = row["sum_base_proj_id"] == DBNull.Value ? 0 : Convert.ToInt32(row["sum_base_proj_id"]);

                                    // RSRC_ID of 0, or one that is not loaded, leaves model null,
                                    // so the resource code and name become empty strings.
                                    ResourcesModel model = modelDictionary.ContainsKey(rsrcId) ? modelDictionary[rsrcId] : null;

                                    DateTime? targetactualStartDate = row["restart_date"] != DBNull.Value ? (DateTime?)row["restart_date"] : null;
                                    DateTime? targetactualEndDate = row["reend_date"] != DBNull.Value ? (DateTime?)row["reend_date"] : null;
                                    DateTime? actStartDate = row["ACT_START_DATE"] != DBNull.Value ? (DateTime?)row["ACT_START_DATE"] : null;
                                    DateTime? actEndDate = row["ACT_END_DATE"] != DBNull.Value ? (DateTime?)row["ACT_END_DATE"] : null;

                                    task = new ProjectTask();
                                    extendedTask = new ExtendedProjectTask();

                                    if (projectName != null)
                                    {
                                        extendedTask.ProjectName = task.ProjectName = projectName;
                                    }

                                    // WbsID and TaskWbsId always hold the same value, because the
                                    // join requires T.WBS_ID = WBS.WBS_ID. The WBS columns give
                                    // each activity the name, code and parent of the group it sits
                                    // in.
                                    extendedTask.WbsID = task.WbsID = row["PROJWBS_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["PROJWBS_WBS_ID"]);
                                    // GetWbsCode builds the code from the WBS short name together
                                    // with the project short name.
                                    extendedTask.WBSCode = task.WBSCode = GetWbsCode(row["WBS_SHORT_NAME"].ToString(), row["proj_short_name"].ToString());
                                    extendedTask.Location = task.Location = row["proj_short_name"].ToString();
                                    extendedTask.WBSName = task.WBSName = row["WBS_NAME"].ToString();
                                    extendedTask.ParentWBS = task.ParentWBS = row["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["PARENT_WBS_ID"]);
                                    extendedTask.ProjectFlagNode = task.ProjectFlagNode = row["PROJ_NODE_FLAG"].ToString();
                                    extendedTask.TaskWbsId = task.TaskWbsId = row["TASK_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["TASK_WBS_ID"]);

                                    extendedTask.TaskId = task.TaskId = taskId;

                                    // TASK_CODE is stored as ProjectID. It is the text that other
                                    // tasks' predecessor and successor lists show for this task.
                                    projectCode = row["TASK_CODE"].ToString();
                                    extendedTask.ProjectID = task.ProjectID = projectCode;
                                    extendedTask.TaskName = task.TaskName = row["TASK_NAME"].ToString();
                                    // Status, type, duration type, constraint type and percent
                                    // complete type are passed through their Get helpers rather
                                    // than stored as the raw column codes.
                                    extendedTask.ActivityStatus = task.ActivityStatus = activityStatus = GetActivityStatus(row["STATUS_CODE"].ToString());

                                    extendedTask.ProjectType = task.ProjectType = activityType = GetActivityType(row["TASK_TYPE"].ToString());
                                    // Actual dates come first; if there are none the remaining
                                    // dates are used. Start and Finish are then moved to UTC,
                                    // while ActivityStartDate and ActivityFinishDate keep the
                                    // stored value.
                                    if (actStartDate.HasValue)
                                    {
                                        // For example, an actual start read as 08:00 local time in
                                        // a UTC+2 zone becomes 06:00 in Start, while
                                        // ActivityStartDate keeps 08:00.
                                        extendedTask.Start = task.Start = actStartDate.Value.ToUniversalTime();
                                        extendedTask.ActivityStartDate = task.ActivityStartDate = actStartDate;
                                    }
                                    else
                                    {
                                        // Convert.ToDateTime unwraps the nullable value. A null
                                        // remaining start leaves Start null.
                                        extendedTask.Start = task.Start = targetactualStartDate != null ? (DateTime?)(Convert.ToDateTime(targetactualStartDate).ToUniversalTime()) : null;
                                        extendedTask.ActivityStartDate = task.ActivityStartDate = targetactualStartDate;
                                    }

                                    if (actEndDate.HasValue)
                                    {
                                        // Finish follows the same rule as Start: the actual finish
                                        // when present, moved to UTC.
                                        extendedTask.Finish = task.Finish = actEndDate.Value.ToUniversalTime();
                                        extendedTask.ActivityFinishDate = task.ActivityFinishDate = actEndDate;
                                    }
                                    else
                                    {
                                        extendedTask.Finish = task.Finish = targetactualEndDate != null ? (DateTime?)(Convert.ToDateTime(targetactualEndDate).ToUniversalTime()) : null;
                                        extendedTask.ActivityFinishDate = task.ActivityFinishDate = targetactualEndDate;
                                    }

                                    // A null planned duration becomes 0 hours.
                                    originalDuration = row["TARGET_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(row["TARGET_DRTN_HR_CNT"]);
                                    extendedTask.OriginalDuration = task.OriginalDuration = originalDuration;
                                    extendedTask.DurationType = task.DurationType = activityDurationType = GetActivityDurationType(row["DURATION_TYPE"].ToString());
                                    // Durations are stored in hours; a null remaining duration is
                                    // read as 0, so the actual duration below equals the original
                                    // duration.
                                    extendedTask.ProjRemainingDuration = task.ProjRemainingDuration = originalDurationDec = row["REMAIN_DRTN_HR_CNT"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(row["REMAIN_DRTN_HR_CNT"]);

                                    // Reads the same column again as a double for the subtraction
                                    // below.
                                    remainingDuration = row["REMAIN_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(row["REMAIN_DRTN_HR_CNT"]);

                                    extendedTask.PrimaryConstraint_Type = task.PrimaryConstraint_Type = activityPrimaryType = GetActivityPrimaryType(row["CSTR_TYPE"].ToString());
                                    // The constraint date is kept as stored, without a move to
                                    // UTC.
                                    extendedTask.PrimaryConstraint_Date = task.PrimaryConstraint_Date = primConType = row["CSTR_DATE"] != DBNull.Value ? (DateTime?)row["CSTR_DATE"] : null;
                                    // Physical percent complete; null becomes 0.
                                    extendedTask.PercentComplete = task.PercentComplete = percentComplete = row["PHYS_COMPLETE_PCT"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(row["PHYS_COMPLETE_PCT"]);
                                    extendedTask.ActivityPercentCompleteType = task.ActivityPercentCompleteType = activityPercentCompleteType = GetActivityPercentCompleteType(row["COMPLETE_PCT_TYPE"].ToString());
                                    // ActualStartModified and ActualFinishModified hold only the
                                    // actual dates and stay null when there are none. Start and
                                    // Finish differ here because they fall back to remaining
                                    // dates.
                                    extendedTask.ActualStartModified = task.ActualStartModified = actStartDate;
                                    extendedTask.ActualFinishModified = task.ActualFinishModified = actEndDate;

                                    // Early and late dates are copied as stored, and null stays
                                    // null.
                                    extendedTask.EarlyStartDate = task.EarlyStartDate = earlyStartDate = row["EARLY_START_DATE"] != DBNull.Value ? (DateTime?)row["EARLY_START_DATE"] : null;
                                    extendedTask.EarlyFinishDate = task.EarlyFinishDate = earlyEndDate = row["EARLY_END_DATE"] != DBNull.Value ? (DateTime?)row["EARLY_END_DATE"] : null;
                                    extendedTask.LateStartDate = task.LateStartDate = lateStartDate = row["LATE_START_DATE"] != DBNull.Value ? (DateTime?)row["LATE_START_DATE"] : null;
                                    extendedTask.LateFinishDate = task.LateFinishDate = lateEndDate = row["LATE_END_DATE"] != DBNull.Value ? (DateTime?)row["LATE_END_DATE"] : null;

                                    // Free and total float are hour counts; null becomes 0.
                                    extendedTask.FreeFloat = task.FreeFloat = freeFloat = row["FREE_FLOAT_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(row["FREE_FLOAT_HR_CNT"]);
                                    extendedTask.TotalFloat = task.TotalFloat = totalFloat = row["TOTAL_FLOAT_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(row["TOTAL_FLOAT_HR_CNT"]);
                                    // FLOAT_PATH, CREATE_USER and the calendar name are copied as
                                    // text. A null column gives an empty string.
                                    extendedTask.FloatPath = task.FloatPath = floatPath = row["FLOAT_PATH"].ToString();

                                    extendedTask.AddedBy = task.AddedBy = createUser = row["CREATE_USER"].ToString();
                                    extendedTask.DateAdded = task.DateAdded = createDate = row["CREATE_DATE"] != DBNull.Value ? (DateTime?)row["CREATE_DATE"] : null;
                                    extendedTask.ActivityCalendar = task.ActivityCalendar = row["CLNDR_NAME"].ToString();
                                    // Critical holds the raw driving path flag text.
                                    extendedTask.Critical = task.Critical = row["DRIVING_PATH_FLAG"].ToString();

                                    // Budget units are the target work and equipment quantities,
                                    // and null quantities become 0.
                                    extendedTask.BudgetLaborUnit = task.BudgetLaborUnit = budgetLaborUnit = row["TARGET_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["TARGET_WORK_QTY"]);
                                    extendedTask.BudgetNonlaborUnit = task.BudgetNonlaborUnit = budgetNonlaborUnit = row["TARGET_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["TARGET_EQUIP_QTY"]);
                                    // Actual and remaining units come from the work and equipment
                                    // quantity columns, with null read as 0.
                                    extendedTask.ActualLaborUnit = task.ActualLaborUnit = actualLabor = row["ACT_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["ACT_WORK_QTY"]);
                                    extendedTask.ActualNonLabourUnit = task.ActualNonLabourUnit = actualNonLabor = row["ACT_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["ACT_EQUIP_QTY"]);
                                    extendedTask.RemainingLaborUnit = task.RemainingLaborUnit = remainingLabor = row["REMAIN_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["REMAIN_WORK_QTY"]);
                                    extendedTask.RemainingNonlaborUnit = task.RemainingNonlaborUnit = remainingNonLabor = row["REMAIN_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["REMAIN_EQUIP_QTY"]);
                                    // The primary resource comes from the task's own RSRC_ID,
                                    // apart from the assignment list the resource pass builds.
                                    extendedTask.ResourceID = task.ResourceID = model != null && model.Resource_Code != null ? model.Resource_Code.ToString() : "";
                                    extendedTask.PrimaryResourceName = task.PrimaryResourceName = model != null && model.Resource_Name != null ? model.Resource_Name.ToString() : "";
                                    // Adding a double to a double? whose value is set here never
                                    // gives null, so the null branch is never taken and the sum
                                    // always has a value; for example 40 actual plus 24 remaining
                                    // gives 64.
                                    extendedTask.AtCompletionLaborUnit = task.AtCompletionLaborUnit = actualLabor + remainingLabor != null ? (double?)(actualLabor + remainingLabor) : null;
                                    extendedTask.AtCompletionNonlaborUnit = task.AtCompletionNonlaborUnit = actualNonLabor + remainingNonLabor != null ? (double?)(actualNonLabor + remainingNonLabor) : null;

                                    // A project with a base project reads its baseline dates
                                    // through a lookup; if not, the target dates on the activity
                                    // row become the baseline.
                                    if (baseProjectId > 0)
                                    {
                                        // The lookup is handed the helper, the activity code, the
                                        // base project id and both models.
                                        GetBaseLineLookUpSqlLite(helper, projectCode, baseProjectId, task, extendedTask);
                                    }
                                    else
                                    {
                                        // TARGET_START_DATE and TARGET_END_DATE become the
                                        // baseline dates on both models.
                                        actualStartDate = row["TARGET_START_DATE"] != DBNull.Value ? (DateTime?)row["TARGET_START_DATE"] : null;
                                        actualEndDate = row["TARGET_END_DATE"] != DBNull.Value ? (DateTime?)row["TARGET_END_DATE"] : null;
                                        extendedTask.BaselineStartDate = task.BaselineStartDate = actualStartDate;
                                        extendedTask.BaselineFinishDate = task.BaselineFinishDate = actualEndDate;
                                    }
                                    // Actual duration is original minus remaining; for example 80
                                    // hours planned with 30 left gives 50, and it can go negative
                                    // when the remaining value is larger.
                                    actualDuration = originalDuration - remainingDuration;
                                    // ProjActualDuration gets the decimal form of the difference.
                                    extendedTask.ProjActualDuration = task.ProjActualDuration = originalDurationDec = Convert.ToDecimal(actualDuration);

                                    // Baseline duration and units copy the planned values, so they
                                    // equal OriginalDuration, BudgetLaborUnit and
                                    // BudgetNonlaborUnit on every row. This holds even when the
                                    // baseline dates came from the lookup.
                                    extendedTask.BaselineDuration = task.BaselineDuration = baselineDuration = originalDuration;
                                    extendedTask.BaselingLaborUnit = task.BaselingLaborUnit = baselingLaborUnit = row["TARGET_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["TARGET_WORK_QTY"]);
                                    extendedTask.BaselingNonlaborUnit = task.BaselingNonlaborUnit = baselingNonlaborUnit = row["TARGET_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(row["TARGET_EQUIP_QTY"]);

                                    // Every activity carries the project node id and reference id
                                    // of the item being read.
                                    extendedTask.ProjGUID = task.ProjGUID = projectItem.UniqueNodeId;
                                    extendedTask.UniqueRefID = task.UniqueRefID = projectItem.UniqueReferenceId;
                                    // Notes holds the connection string so that later code can
                                    // find the file again.
                                    extendedTask.Notes = task.Notes = connectString;
                                    extendedTask.ProjectFileType = task.ProjectFileType = ProjectTypes.P6_SQLite.ToString();

                                    tasks.Add(task);
                                    activityData.Add(extendedTask);
                                    // Dictionary.Add throws on a repeated TASK_ID, which ends
                                    // every later step through the catch below; the lists above
                                    // already hold the tasks added so far, and those are still
                                    // returned.
                                    taskDictionary.Add(task.TaskId, task);
                                    extendedTaskDictionary.Add(extendedTask.TaskId, extendedTask);
                                }

                                #region Load predecessors.
                                /* Fetch predessor IDS from "TASKPRED" table using Task_ID of SQLite. 
                                 * Predecessor Ids are then seperated from comma, using which Infragistic's Predecessor collection is populated. 
                                 * Also a comma seperated list of Projectcodes and Activity IDS are saved to the PredecessorList property*/
                                reader = helper.Select(predecessorsQuery);

                                // Runs after every activity is in taskDictionary, so a predecessor
                                // that comes later in the activity rows can still be linked.
                                foreach (DataRow row in reader.Rows)
                                {
                                    var projectData = new Dictionary<PredSucTypes, object>();
                                    // Collects models for IDs outside this project. They are
                                    // stored in the PredSuccessorModel below.
                                    List<PredecessorSuccessorModel> otherPredecessors = new List<PredecessorSuccessorModel>();

                                    // Each row holds one task and comma lists built by
                                    // GROUP_CONCAT; tasks missing from this project's activity
                                    // rows are skipped.
                                    int taskId = Convert.ToInt32(row["TASK_ID"]);
                                    if (taskDictionary.ContainsKey(taskId))
                                    {

                                        ProjectTask activity = taskDictionary[taskId];

                                        // The three comma lists are kept as raw text as well as
                                        // parsed, and go unchanged into the PredSuccessorModel.
                                        string predecessorIds = row["PredecessorIDS"].ToString();
                                        string lags = row["Lags"].ToString();
                                        string predType = row["PredTypes"].ToString();
                                        int count = 0;
                                        foreach (string predecessor in predecessorIds.Split(','))
                                        {
                                            // Trim allows spaces around the IDs.
                                            int predId = Convert.ToInt32(predecessor.Trim());
                                            if (taskDictionary.ContainsKey(predId))
                                            {
                                                var predTask = taskDictionary[predId];

                                                // A predecessor already linked is not added again,
                                                // but its code is still appended to PredecessorList
                                                // below, so a repeated link shows up twice in the
                                                // text.
                                                var existingRel = activity.Predecessors.Where<ProjectTaskDependency>(t => t.From == predTask).FirstOrDefault();

                                                if (existingRel == null)
                                                {
                                                    // The link type is picked by position, so the
                                                    // count-th entry of PredTypes is assumed to belong
                                                    // to the count-th entry of PredecessorIDS. Both come
                                                    // from GROUP_CONCAT over the same grouped rows; for
                                                    // example IDs "12,15" with types "PR_FS,PR_SS" give
                                                    // FS for 12 and SS for 15. The counter grows for
                                                    // every ID, including ones from other projects, so
                                                    // that the two lists stay aligned.
                                                    string predTypeEntry = predType.Split(',')[count];
                                                    // The text after the last underscore is the code
                                                    // handed to GetTaskLinkType. An entry with no
                                                    // underscore is passed whole.
                                                    string type = predTypeEntry.Split('_').LastOrDefault();
                                                    activity.Predecessors.Add(predTask, GetTaskLinkType(type));
                                                }

                                                if (!String.IsNullOrEmpty(predTask.ProjectID))
                                                {
                                                    // Appending to a PredecessorList that is still null
                                                    // gives ",A100", which is why the leading comma is
                                                    // removed below.
                                                    activity.PredecessorList += "," + predTask.ProjectID;
                                                }
                                            }
                                            else
                                            {
                                                // An ID that is not among this project's tasks is
                                                // looked up in another project, and only its
                                                // activity code goes into the list; no Gantt link is
                                                // made for it.
                                                AddPredSuccessorFromOtherProject(helper, otherPredecessors, predId);
                                                // The model is found by task ID, because
                                                // otherPredecessors may already hold models for
                                                // earlier IDs of this task.
                                                var pred = otherPredecessors.Where<PredecessorSuccessorModel>(t => t.Task_id == predId).FirstOrDefault();
                                                if (pred != null)
                                                {
                                                    activity.PredecessorList += "," + pred.Activity_ID;
                                                }
                                            }
                                            count++;
                                        }
                                        if (!String.IsNullOrEmpty(activity.PredecessorList))
                                        {
                                            // Every code was appended with a leading comma, so the
                                            // first character is dropped; for example ",A100,A110"
                                            // becomes "A100,A110".
                                            activity.PredecessorList = activity.PredecessorList.Remove(0, 1);
                                        }

                                        // The model keeps the raw ID, lag and type lists together
                                        // with the other-project models. Lags are kept only here
                                        // and are not put on the links.
                                        PredSuccessorModel predModel = new PredSuccessorModel { TaskId = taskId, PredIds = predecessorIds, Lag = lags, PredType = predType, DataItem = otherPredecessors };

                                        // DataItem is shared across the sections below, with each
                                        // one adding its own key to the same dictionary.
                                        if (activity.DataItem != null)
                                        {
                                            // An existing dictionary is reused, so keys set by
                                            // earlier passes survive.
                                            projectData = activity.DataItem as Dictionary<PredSucTypes, object>;
                                        }
                                        else
                                        {
                                            projectData = new Dictionary<PredSucTypes, object>();
                                        }

                                        // GROUP BY TASK_ID gives each task one row. The check only
                                        // guards against a dictionary that already holds the key.
                                        if (!projectData.ContainsKey(PredSucTypes.Predecessor))
                                        {
                                            projectData.Add(PredSucTypes.Predecessor, predModel);
                                        }

                                        activity.DataItem = projectData;

                                        // The ExtendedProjectTask copy is kept in step, since the
                                        // two models are built side by side and sent out
                                        // separately.
                                        if (extendedTaskDictionary.ContainsKey(activity.TaskId))
                                        {
                                            extendedTaskDictionary[activity.TaskId].PredecessorList = activity.PredecessorList;
                                            extendedTaskDictionary[activity.TaskId].DataItem = projectData;
                                        }
                                    }
                                }
                                #endregion

                                #region Load Successors

                                // reader now holds the successor rows. The activity table it held
                                // before is no longer needed.
                                reader = helper.Select(successorsQuery);

                                foreach (DataRow row in reader.Rows)
                                {
                                    Dictionary<PredSucTypes, object> projectData = null;
                                    List<PredecessorSuccessorModel> otherSuccessors = new List<PredecessorSuccessorModel>();

                                    int taskId = Convert.ToInt32(row["TASK_ID"]);

                                    if (taskDictionary.ContainsKey(taskId))
                                    {
                                        ProjectTask activity = taskDictionary[taskId];

                                        // Successors only fill the text list and the stored model;
                                        // no links are added, because the predecessor links above
                                        // already join both tasks.
                                        string successorIds = row["SuccesorsIDS"].ToString();
                                        string lags = row["Lags"].ToString();
                                        string predType = row["PredTypes"].ToString();

                                        // Walks the follower IDs in the order GROUP_CONCAT gave
                                        // them.
                                        foreach (string successor in successorIds.Split(','))
                                        {
                                            int successorId = Convert.ToInt32(successor.Trim());
                                            // A follower in this project contributes its activity
                                            // code when it has one.
                                            if (taskDictionary.ContainsKey(successorId))
                                            {
                                                var succTask = taskDictionary[successorId];

                                                if (!String.IsNullOrEmpty(succTask.ProjectID))
                                                {
                                                    activity.SuccessorList += "," + succTask.ProjectID;
                                                }
                                            }
                                            else
                                            {
                                                // Each call adds to otherSuccessors, which is new
                                                // for every row.
                                                AddPredSuccessorFromOtherProject(helper, otherSuccessors, successorId);
                                                var succ = otherSuccessors.Where<PredecessorSuccessorModel>(t => t.Task_id == successorId).FirstOrDefault();
                                                if (succ != null)
                                                {
                                                    activity.SuccessorList += "," + succ.Activity_ID;
                                                }
                                            }
                                        }
                                        if (!String.IsNullOrEmpty(activity.SuccessorList))
                                        {
                                            // Drops the leading comma left by the appends.
                                            activity.SuccessorList = activity.SuccessorList.Remove(0, 1);
                                        }

                                        // The follower list is stored in SuccIds rather than
                                        // PredIds. Lag and PredType are the lists of the same
                                        // TASKPRED rows.
                                        PredSuccessorModel succModel = new PredSuccessorModel { TaskId = taskId, SuccIds = successorIds, Lag = lags, PredType = predType, DataItem = otherSuccessors };
                                        if (activity.DataItem != null)
                                        {
                                            projectData = activity.DataItem as Dictionary<PredSucTypes, object>;
                                        }
                                        else
                                        {
                                            projectData = new Dictionary<PredSucTypes, object>();
                                        }
                                        // The Successor key is added beside any Predecessor key
                                        // set earlier.
                                        if (!projectData.ContainsKey(PredSucTypes.Successor))
                                        {
                                            projectData.Add(PredSucTypes.Successor, succModel);
                                        }
                                        activity.DataItem = projectData;
                                        if (extendedTaskDictionary.ContainsKey(activity.TaskId))
                                        {
                                            // The twin gets the finished SuccessorList and the
                                            // same dictionary.
                                            extendedTaskDictionary[activity.TaskId].SuccessorList = activity.SuccessorList;
                                            extendedTaskDictionary[activity.TaskId].DataItem = projectData;
                                        }
                                    }
                                }
                                #endregion

                                #region Resource Info
                                // Resource rows are grouped per task, with matching lists of IDs
                                // and names.
                                reader = helper.Select(resourcesQuery);

                                // Named resources are read only when at least one task in the
                                // project has a resource row joined to RSRC; only when there are
                                // none are role assignments read instead, so a project mixing both
                                // gets no role entries.
                                if (reader.Rows.Count > 0)
                                {
                                    foreach (DataRow row in reader.Rows)
                                    {
                                        Dictionary<PredSucTypes, object> projectData = null;
                                        int taskId = Convert.ToInt32(row["TaskId"]);

                                        if (taskDictionary.ContainsKey(taskId))
                                        {
                                            var resActivity = taskDictionary[taskId];
                                            // The query names this column resourceId. DataRow
                                            // lookup falls back to a case-insensitive match, so
                                            // "ResourceId" still finds it.
                                            string resourceIds = row["ResourceId"].ToString();
                                            List<ResourcesModel> resources = new List<ResourcesModel>();

                                            foreach (string rec in resourceIds.Split(','))
                                            {
                                                // Skips empty entries so that a trailing or doubled
                                                // comma does not break Convert.ToInt32.
                                                if (!String.IsNullOrEmpty(rec))
                                                {
                                                    int recID = Convert.ToInt32(rec);

                                                    // Resource IDs not found in the dictionary go in as
                                                    // null entries.
                                                    ResourcesModel resModel = modelDictionary.ContainsKey(recID) ? modelDictionary[recID] : null;
                                                    // The list can therefore hold null entries, which
                                                    // readers of the Resource entry must handle.
                                                    resources.Add(resModel);
                                                }
                                            }
                                            if (resActivity.DataItem != null)
                                            {
                                                projectData = resActivity.DataItem as Dictionary<PredSucTypes, object>;
                                            }
                                            else
                                            {
                                                projectData = new Dictionary<PredSucTypes, object>();
                                            }
                                            // ActivityResources becomes a comma list of the
                                            // resource names, for example "Crane,Welder". Empty
                                            // entries are skipped the same way as for IDs.
                                            string resourceNames = row["Resources"].ToString();

                                            foreach (string rec in resourceNames.Split(','))
                                            {
                                                if (!String.IsNullOrEmpty(rec))
                                                {
                                                    resActivity.ActivityResources += "," + rec;
                                                }
                                            }
                                            if (!String.IsNullOrEmpty(resActivity.ActivityResources))
                                            {

                                                resActivity.ActivityResources = resActivity.ActivityResources.Remove(0, 1);
                                            }

                                            // The resource list is kept only if none is stored
                                            // yet, and the ExtendedProjectTask copy is updated
                                            // only in that case.
                                            if (!projectData.ContainsKey(PredSucTypes.Resource))
                                            {
                                                projectData.Add(PredSucTypes.Resource, resources);

                                                if (extendedTaskDictionary.ContainsKey(resActivity.TaskId))
                                                {
                                                    extendedTaskDictionary[resActivity.TaskId].ActivityResources = resActivity.ActivityResources;
                                                    extendedTaskDictionary[resActivity.TaskId].DataItem = projectData;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Role assignments are grouped per task. RSRC_TYPE is not
                                    // grouped, so SQLite takes its value from one of the task's
                                    // rows.
                                    string queryRoleResources = "SELECT  TR.Task_Id as TaskId,  RSRC_TYPE, GROUP_CONCAT(R.ROLE_NAME) as RoleNames " +
                                                                "FROM TASKRSRC TR , ROLES R Where TR.Proj_ID =" + projectItem.Proj_Id + " AND R.ROLE_ID = TR.ROLE_ID  GROUP BY  TR.Task_Id ";
                                    var rsrcRoleReader = helper.Select(queryRoleResources);
                                    // Each row gives one task the roles assigned to it.
                                    foreach (DataRow row in rsrcRoleReader.Rows)
                                    {
                                        Dictionary<PredSucTypes, object> projectData = null;
                                        int taskId = Convert.ToInt32(row["TaskId"]);

                                        if (taskDictionary.ContainsKey(taskId))
                                        {
                                            var resActivity = taskDictionary[taskId];
                                            var rolenames = row["RoleNames"].ToString();
                                            List<ResourcesModel> resources = new List<ResourcesModel>();

                                            // An empty name in the list adds no model.
                                            foreach (string rec in rolenames.Split(','))
                                            {
                                                // A role assignment becomes a resource model holding
                                                // only the role name and the resource type.
                                                ResourcesModel model = new ResourcesModel();
                                                if (!String.IsNullOrEmpty(rec))
                                                {
                                                    model.Primary_Role = rec;
                                                    // Only the text after the last underscore is kept as
                                                    // the resource type.
                                                    model.Resource_Type = row["RSRC_TYPE"].ToString().Split('_').Last();
                                                    resources.Add(model);
                                                }
                                            }
                                            if (resActivity.DataItem != null)
                                            {
                                                projectData = resActivity.DataItem as Dictionary<PredSucTypes, object>;
                                            }
                                            else
                                            {
                                                projectData = new Dictionary<PredSucTypes, object>();
                                            }

                                            if (!projectData.ContainsKey(PredSucTypes.Resource))
                                            {
                                                projectData.Add(PredSucTypes.Resource, resources);
                                                // Unlike the resource branch, ActivityResources is
                                                // left unset here, so only DataItem is copied to the
                                                // twin.
                                                if (extendedTaskDictionary.ContainsKey(resActivity.TaskId))
                                                {
                                                    extendedTaskDictionary[resActivity.TaskId].DataItem = projectData;
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion

                                #region Udf Activity Codes
                                // Activity code rows are not grouped, so a task can come up
                                // several times. Each row adds one model to the same list.
                                reader = helper.Select(activityCodesQuery);
                                foreach (DataRow row in reader.Rows)
                                {
                                    Dictionary<PredSucTypes, object> projectData = null;
                                    int taskId = Convert.ToInt32(row["TASK_ID"]);

                                    if (taskDictionary.ContainsKey(taskId))
                                    {
                                        ProjectTask udfActivity = taskDictionary[taskId];
                                        string activityScopeType = row["actv_code_type_scope"].ToString();
                                        string activityCode = row["actv_code_type"].ToString();
                                        string activityCodeName = row["actv_code_name"].ToString();
                                        // ActivityType holds the code value's name, while
                                        // ActivityCode holds the code type.
                                        UDFActivityCodeModel udfModel = new UDFActivityCodeModel { TaskId = taskId, ActivityScopeType = activityScopeType, ActivityCode = activityCode, ActivityType = activityCodeName };
                                        if (udfActivity.DataItem != null)
                                        {
                                            projectData = udfActivity.DataItem as Dictionary<PredSucTypes, object>;
                                        }
                                        else
                                        {
                                            projectData = new Dictionary<PredSucTypes, object>();
                                        }
                                        List<UDFActivityCodeModel> udfActivityCodes;
                                        // The Udf list is created on a task's first row and
                                        // extended on its later rows.
                                        if (!projectData.ContainsKey(PredSucTypes.Udf))
                                        {
                                            udfActivityCodes = new List<UDFActivityCodeModel>();
                                            projectData.Add(PredSucTypes.Udf, udfActivityCodes);
                                        }
                                        else
                                        {
                                            udfActivityCodes = projectData[PredSucTypes.Udf] as List<UDFActivityCodeModel>;
                                        }

                                        udfActivityCodes.Add(udfModel);
                                        udfActivity.DataItem = projectData;
                                        // The twin is given the same dictionary, so it sees every
                                        // code added to the list.
                                        if (extendedTaskDictionary.ContainsKey(udfActivity.TaskId))
                                        {
                                            extendedTaskDictionary[udfActivity.TaskId].DataItem = projectData;
                                        }
                                    }
                                }
                                #endregion
                            }

                            #endregion

                            catch (Exception ex)
                            {
                                // The full exception is logged. The method still returns whatever
                                // lists were built, and the using block closes the connection.
                                logger.Log(ex.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
                            }
                        }
                    }
                }
            }

            // The group rows are appended after the activity rows, so both lists hold activities
            // first and groups last; on a missing, empty or absent file both lists stay empty but
            // the two keys are still added.
            tasks.AddRange(wbsTasks);
            // The ExtendedProjectTask list gets its group rows in the same order, so both lists
            // stay index-aligned.
            activityData.AddRange(wbsData);

            // The caller reads the two lists back by these keys.
            dataItems.Add(TaskTypes.ProjectTask, tasks);
            dataItems.Add(TaskTypes.ExtendedProjectTask, activityData);

            return dataItems;
        }
        #endregion
    }
}
