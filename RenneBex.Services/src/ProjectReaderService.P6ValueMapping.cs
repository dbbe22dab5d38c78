/*
 * Turns rows read from an SQLite schedule database into task, resource, predecessor and
 * activity-code models, and turns stored code strings into display labels. The static helpers fill
 * baseline dates on a task and build a resource dictionary. They do this by joining role, calendar
 * and rate tables to resource rows on their ids. The instance helpers find the row whose WBS_ID
 * matches a task's WbsID and copy its dates or summary figures onto the task. Other helpers map
 * enum-named codes such as status, type, constraint and relation to text, and pass unknown codes
 * through. Callers must supply DataTables with the named columns, since a missing column makes the
 * DataRow indexer throw.
 */
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.IO;
using RenneBex.Infrastructure;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        #region private Static
        /// <summary>
        /// Looks up the task with the given code in the baseline project and copies its planned
        /// start and end onto both task objects. If no row comes back, both objects keep their
        /// existing baseline dates. If several rows match, the last one read wins.
        /// </summary>
        private static void GetBaseLineLookUpSqlLite(SQLiteHelper sh, string TaskCode, int SUM_BASE_PROJ_ID, ProjectTask ProjectTask, ExtendedProjectTask ExtendedProjectTask)
        {
            string baselineQuery = "SELECT TASK_CODE, TARGET_START_DATE,TARGET_END_DATE FROM TASK where PROJ_ID =  " + SUM_BASE_PROJ_ID + " AND TASK_CODE = @taskCode";
            // The task code is bound as a parameter, while the project id is an int joined into
            // the SQL text.
            DataTable DT = sh.Select(baselineQuery, new Dictionary<string, object> { { "@taskCode", TaskCode } });

            foreach (DataRow row in DT.Rows)
            {
                string taskCode = row["TASK_CODE"].ToString();

                if (taskCode == TaskCode)
                {
                    // The chained assignment gives both objects the same value. The direct
                    // (DateTime?) cast unboxes, so it only works when the provider returns the
                    // column as a DateTime.
                    ExtendedProjectTask.BaselineStartDate = ProjectTask.BaselineStartDate = row["TARGET_START_DATE"] != DBNull.Value ? (DateTime?)row["TARGET_START_DATE"] : null;
                    ExtendedProjectTask.BaselineFinishDate = ProjectTask.BaselineFinishDate = row["TARGET_END_DATE"] != DBNull.Value ? (DateTime?)row["TARGET_END_DATE"] : null;
                }
            }
        }

        /// <summary>
        /// Fills resourceDic with one model per row of dtRsrc. Role name, calendar name, rate, max
        /// units and start date come from three lookup dictionaries built first and keyed by
        /// ROLE_ID, CLNDR_ID and RSRC_ID.
        /// </summary>
        private static void GetResourceDetails(Dictionary<int, ResourcesModel> resourceDic, DataTable dtRate, DataTable dtCalendar, DataTable dtRole, DataTable dtRsrc)
        {
            var resourceRateDic = new Dictionary<int, ResourcesModel>();
            var roleDic = new Dictionary<int, ResourcesModel>();
            var calendarDic = new Dictionary<int, ResourcesModel>();

            foreach (DataRow r in dtRole.Rows)
            {
                var key = Convert.ToInt32(r["ROLE_ID"]);
                // Only the first row for each role id is kept, and later duplicates are ignored.
                // The calendar and rate loops below follow the same rule.
                if (!roleDic.ContainsKey(key))
                {
                    roleDic.Add(key, new ResourcesModel()
                    {
                        Role_Id = Convert.ToInt32(r["ROLE_ID"]),
                        Primary_Role = r["ROLE_NAME"].ToString()
                    });
                }
            }

            foreach (DataRow row in dtCalendar.Rows)
            {
                var key = Convert.ToInt32(row["CLNDR_ID"]);

                if (!calendarDic.ContainsKey(key))
                {
                    calendarDic.Add(key, new ResourcesModel()
                    {
                        Calendar_Id = Convert.ToInt32(row["CLNDR_ID"]),
                        Calendar = row["CLNDR_NAME"].ToString()
                    });

                }
            }

            // When the rate table holds several rows for one resource, the row that appears first
            // in dtRate supplies the rate, max units and start date.
            foreach (DataRow row in dtRate.Rows)
            {
                var key = Convert.ToInt32(row["RSRC_ID"]);
                if (!resourceRateDic.ContainsKey(key))
                {
                    resourceRateDic.Add(key, new ResourcesModel()
                    {
                        Resources_ID = row["RSRC_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["RSRC_ID"]),
                        Standard_Rate = row["COST_PER_QTY"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["COST_PER_QTY"]),
                        Max_Units = row["MAX_QTY_PER_HR"] == DBNull.Value ? 0 : Convert.ToDouble(row["MAX_QTY_PER_HR"]),
                        Resource_Start = row["START_DATE"] != DBNull.Value ? (DateTime?)row["START_DATE"] : null,
                    });
                }
            }

            foreach (DataRow row in dtRsrc.Rows)
            {
                var resources = new ResourcesModel();
                // A null role or calendar id becomes 0, so the lookups below search for key 0.
                // When no entry is found, the role and calendar names become empty strings.
                resources.Role_Id = row["ROLE_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["ROLE_ID"]);
                resources.Calendar_Id = row["CLNDR_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["CLNDR_ID"]);
                resources.Resources_ID = Convert.ToInt32(row["RSRC_ID"]);

                var role = roleDic.ContainsKey(resources.Role_Id) ? roleDic[resources.Role_Id] : null;
                var rate = resourceRateDic.ContainsKey(resources.Resources_ID) ? resourceRateDic[resources.Resources_ID] : null;
                var Calendar = calendarDic.ContainsKey(resources.Calendar_Id) ? calendarDic[resources.Calendar_Id] : null;

                resources.Resource_Code = row["RSRC_SHORT_NAME"].ToString();
                resources.Resource_Name = row["rsrc_name"].ToString();
                resources.Employee_Code = row["EMPLOYEE_CODE"].ToString();
                resources.Title = row["RSRC_TITLE_NAME"].ToString();
                resources.Email_Address = row["EMAIL_ADDR"].ToString();
                resources.Office_Phone = row["OFFICE_PHONE"].ToString();
                resources.Parent_Resource_Id = row["PARENT_RSRC_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["PARENT_RSRC_ID"]);
                resources.Resource_Type = row["RSRC_TYPE"].ToString().Split('_').Last();
                resources.Unit_Of_Measure = row["UNIT_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["UNIT_ID"]);
                resources.OverTime_Factor = row["OT_FACTOR"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["OT_FACTOR"]);
                resources.Default_Units = row["DEF_QTY_PER_HR"] == DBNull.Value ? 0 : Convert.ToDouble(row["DEF_QTY_PER_HR"]);
                resources.Cost_Unit_Of_Resource = row["COST_QTY_TYPE"].ToString().Split('_').Last();
                resources.Standard_Rate = rate != null && rate.Standard_Rate > 0 ? rate.Standard_Rate : 0.0M;
                resources.Calendar = Calendar != null && Calendar.Calendar != null ? Calendar.Calendar.ToString() : "";
                resources.Max_Units = rate != null && rate.Max_Units > 0 ? rate.Max_Units : 0;
                // The nested conditional yields the rate row's start date, or null when there is
                // no rate row.
                resources.Resource_Start = rate != null ? rate.Resource_Start != null ? rate.Resource_Start : null : null;
                resources.Primary_Role = role != null && role.Primary_Role != null ? role.Primary_Role.ToString() : "";

                // Add throws ArgumentException if two dtRsrc rows share an RSRC_ID or if
                // resourceDic already holds that id.
                resourceDic.Add(resources.Resources_ID, resources);
            }
        }
        #endregion

        #region private Non-static Method
        /// <summary>
        /// Copies summary figures from the first dtDate row whose WBS_ID equals the task's WbsID.
        /// If no row matches, the task is left unchanged.
        /// </summary>
        private void GetFolderSumTask(ConnectionType Type, DataTable dtDate, ProjectTask ProjectTask)
        {
            foreach (DataRow row in dtDate.Rows)
            {
                if (ProjectTask.WbsID == Convert.ToInt32(row["WBS_ID"]))
                {
                    // Type == 0 compares against the enum's zero value; that case reads actual
                    // hours, and every other connection type reads the percent complete instead.
                    // ACT_DRTN_HR_CNT is passed as the hours argument of TimeSpan, so 8 becomes
                    // eight hours.
                    if (Type == 0)
                    {
                        // A null value gives a zero duration. When the column holds a floating
                        // value, Convert.ToInt32 rounds to the nearest even whole hour, so 7.5
                        // becomes 8 and 8.5 becomes 8.
                        ProjectTask.ActualDuration = row["ACT_DRTN_HR_CNT"] == DBNull.Value ? new ProjectDuration(new TimeSpan(0, 0, 0, 0), ProjectDurationFormat.Hours, false) : new ProjectDuration(new TimeSpan(0, Convert.ToInt32(row["ACT_DRTN_HR_CNT"]), 0, 0), ProjectDurationFormat.Hours, false);

                    }
                    else
                    {
                        ProjectTask.PercentComplete = row["complete_cnt"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["complete_cnt"]);
                    }
                    // Unlike ActualDuration, the baseline duration is kept as a raw hour count in
                    // a double, with 0 for null.
                    ProjectTask.BaselineDuration = row["BASE_DRTN_HR_CNT"] == DBNull.Value ? 0.0 : Convert.ToDouble(row["BASE_DRTN_HR_CNT"]);
                    ProjectTask.BaselineStartDate = row["BASE_START_DATE"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["BASE_START_DATE"]) : null;
                    ProjectTask.BaselineFinishDate = row["BASE_END_DATE"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["BASE_END_DATE"]) : null;
                    ProjectTask.BaselingLaborUnit = row["BASE_WORK_QTY"] == DBNull.Value ? 0.0 : Convert.ToDouble(row["BASE_WORK_QTY"]);
                    ProjectTask.BaselingNonlaborUnit = row["BASE_EQUIP_QTY"] == DBNull.Value ? 0.0 : Convert.ToDouble(row["BASE_EQUIP_QTY"]);
                    // Stops at the first matching row, so later rows with the same WBS_ID are
                    // ignored.
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the task's dates from the first row whose WBS_ID matches. Start prefers the actual
        /// date and falls back to the target date, and finish does the same. If no row matches,
        /// nothing changes.
        /// </summary>
        private void GetDate(DataTable dtDate, ProjectTask ProjectTask)
        {
            foreach (DataRow row in dtDate.Rows)
            {
                if (ProjectTask.WbsID == Convert.ToInt32(row["WBS_ID"]))
                {
                    DateTime? actualStart = row["ACT_START_DATE"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["ACT_START_DATE"]) : null;
                    DateTime? targetStart = row["TARGET_START_DATE"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["TARGET_START_DATE"]) : null;
                    DateTime? actualFinish = row["ACT_END_DATE"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["ACT_END_DATE"]) : null;
                    DateTime? targetFinish = row["TARGET_END_DATE"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["TARGET_END_DATE"]) : null;

                    DateTime? startDate = GetActivityStartDate(actualStart, targetStart);
                    DateTime? finishDate = GetActivityFinishDate(actualFinish, targetFinish);

                    // ToUniversalTime treats a DateTime of Unspecified kind as local time. At
                    // UTC+2, for example, 10:00 becomes 08:00. The ActivityStartDate and
                    // ActivityFinishDate set below keep the unconverted values.
                    ProjectTask.Start = startDate.HasValue ? (DateTime?)startDate.Value.ToUniversalTime() : startDate;
                    ProjectTask.Finish = finishDate.HasValue ? (DateTime?)finishDate.Value.ToUniversalTime() : finishDate;

                    // These keep the raw actual dates, which may be null, apart from the chosen
                    // start and finish.
                    ProjectTask.ActualStartModified = actualStart;
                    ProjectTask.ActualFinishModified = actualFinish;

                    ProjectTask.ActivityStartDate = startDate;
                    ProjectTask.ActivityFinishDate = finishDate;

                    break;
                }


            }
        }

        /// <summary>
        /// Reads one task by id, together with its project short name and WBS name, and appends one
        /// model per returned row to predecessorOtherProjectList. The resource query joins on the
        /// task's RSRC_ID, so it yields at most that task's assigned resource.
        /// </summary>
        private void AddPredSuccessorFromOtherProject(SQLiteHelper sh, List<PredecessorSuccessorModel> predecessorOtherProjectList, int predId)
        {
            string query = "SELECT P.proj_short_name, Pwbs.wbs_name,T.Task_Id, T.task_code,T.task_name,T.status_code,T.driving_path_flag,T.free_float_hr_cnt,T.total_float_hr_cnt,T.remain_drtn_hr_cnt,T.target_start_date,T.target_end_date,T.early_start_date,T.early_end_date,T.late_start_date,T.late_end_date from TASK T, PROJWBS Pwbs, PROJECT P Where T.task_id = " + predId + " AND T.wbs_id = Pwbs.wbs_id AND T.proj_id = P.proj_id ";
            string queryResourceOther = "Select RSRC_SHORT_NAME, RSRC_NAME from RSRC R, TASK T   Where T.task_id = " + predId + " AND T. RSRC_ID = R.RSRC_ID";

            DataTable dtOtherProject = sh.Select(query);
            DataTable dtResourceOther = sh.Select(queryResourceOther);

            PredecessorSuccessorModel data = null;

            foreach (DataRow row in dtOtherProject.Rows)
            {
                data = new PredecessorSuccessorModel();

                data.Project_ID = row["proj_short_name"].ToString();
                data.WBS_Name = row["wbs_name"].ToString();
                data.Task_id = Convert.ToInt32(row["Task_Id"]);
                data.Activity_ID = row["task_code"].ToString();
                data.Activity_Name = row["task_name"].ToString();
                data.Activity_Status = GetActivityStatus(row["status_code"].ToString());
                // Every row reads the same resource table, so all models added here share one
                // resource name.
                data.Resource_Name = GetOtherResourceName(dtResourceOther);
                data.Critical = row["driving_path_flag"].ToString();

                // Like the baseline lookup, these direct casts need the provider to return
                // DateTime values for the date columns.
                data.Start = row["target_start_date"] != DBNull.Value ? (DateTime?)row["target_start_date"] : null;
                data.Finish = row["target_end_date"] != DBNull.Value ? (DateTime?)row["target_end_date"] : null;
                data.Early_Start = row["early_start_date"] != DBNull.Value ? (DateTime?)row["early_start_date"] : null;
                data.Early_Finish = row["early_end_date"] != DBNull.Value ? (DateTime?)row["early_end_date"] : null;
                data.Late_Start = row["late_start_date"] != DBNull.Value ? (DateTime?)row["late_start_date"] : null;
                data.Late_Finish = row["late_end_date"] != DBNull.Value ? (DateTime?)row["late_end_date"] : null;
                // Null float hour counts become 0, and so does a null remaining duration below.
                data.Total_Float = row["total_float_hr_cnt"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["total_float_hr_cnt"]);
                data.Free_Float = row["free_float_hr_cnt"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["free_float_hr_cnt"]);

                data.Remaining_Duration = row["remain_drtn_hr_cnt"] == DBNull.Value ? 0 : Convert.ToDouble(row["remain_drtn_hr_cnt"]);

                predecessorOtherProjectList.Add(data);
            }
        }

        /// <summary>
        /// Returns "code.name" from the last row where both parts are non-empty. It returns an
        /// empty string when the table is empty or no row has both parts.
        /// </summary>
        private string GetOtherResourceName(DataTable dtResourceOther)
        {
            string rsrcName = string.Empty;

            if (dtResourceOther.Rows.Count > 0)
            {
                foreach (DataRow row in dtResourceOther.Rows)
                {
                    string RSRC_CODE = row["rsrc_short_name"].ToString();
                    string RSRC_NAME = row["rsrc_name"].ToString();

                    if (!string.IsNullOrEmpty(RSRC_CODE) && !string.IsNullOrEmpty(RSRC_NAME))
                    {
                        rsrcName = RSRC_CODE + "." + RSRC_NAME;
                    }
                }
            }

            return rsrcName;
        }

        /// <summary>
        /// Joins the two names as "project.wbs", so "P1" and "A" give "P1.A". It returns an empty
        /// string if either part is null or empty.
        /// </summary>
        private string GetWbsCode(string wbsShortName, string projShortName)
        {
            string wbsCode = string.Empty;

            if (!string.IsNullOrEmpty(wbsShortName) && !string.IsNullOrEmpty(projShortName))
            {
                wbsCode = projShortName + "." + wbsShortName;
            }
            return wbsCode;
        }

        /// <summary>
        /// Compares the code with enum member names, since ToString gives the name such as
        /// "TK_Active". Known codes become labels and unknown codes are returned unchanged. Null or
        /// empty input returns an empty string.
        /// </summary>
        private string GetActivityStatus(string StatusCode)
        {
            string status = string.Empty;

            if (!string.IsNullOrEmpty(StatusCode))
            {
                if (StatusCode == ActivityStatus.TK_Active.ToString())
                    StatusCode = "In Progress"; //Active
                else if (StatusCode == ActivityStatus.TK_Complete.ToString())
                    StatusCode = "Completed";
                else if (StatusCode == ActivityStatus.TK_NotStart.ToString())
                    StatusCode = "Not Started";

                status = StatusCode;

            }

            return status;
        }

        /// <summary>
        /// Maps the five enum-named task types to labels in the same way as GetActivityStatus.
        /// Other values pass through, and null or empty gives an empty string.
        /// </summary>
        private string GetActivityType(string TaskType)
        {
            string type = string.Empty;

            if (!string.IsNullOrEmpty(TaskType))
            {
                if (TaskType == ActivityType.TT_FinMile.ToString())
                    TaskType = "Finish Milestone";
                else if (TaskType == ActivityType.TT_Mile.ToString())
                    TaskType = "Start Milestone";
                else if (TaskType == ActivityType.TT_Rsrc.ToString())
                    TaskType = "Resource Dependent";
                else if (TaskType == ActivityType.TT_Task.ToString())
                    TaskType = "Task Dependent";
                else if (TaskType == ActivityType.TT_WBS.ToString())
                    TaskType = "WBS Summary";

                type = TaskType;

            }

            return type;
        }

        /// <summary>
        /// The two normalizing assignments leave their values as they were. The result is
        /// ActualStart when it has a value, otherwise the planned start, and null when both are
        /// null.
        /// </summary>
        private DateTime? GetActivityStartDate(DateTime? ActualStart, DateTime? startDate)
        {
            startDate = startDate != null && startDate.HasValue ? startDate : (DateTime?)null;
            ActualStart = ActualStart != null && ActualStart.HasValue ? ActualStart : (DateTime?)null;

            var startval = startDate;

            if (ActualStart != null)
            {
                startval = ActualStart;
            }
            else
            {
                startval = startDate;
            }

            return startval;
        }

        /// <summary>
        /// Mirrors GetActivityStartDate: the actual finish wins when present, otherwise the planned
        /// finish is used.
        /// </summary>
        private DateTime? GetActivityFinishDate(DateTime? ActualFinish, DateTime? finishDate)
        {
            finishDate = finishDate != null && finishDate.HasValue ? finishDate : (DateTime?)null;
            ActualFinish = ActualFinish != null && ActualFinish.HasValue ? ActualFinish : (DateTime?)null;

            var finishVal = finishDate;

            if (ActualFinish != null)
            {
                finishVal = ActualFinish;
            }
            else
            {
                finishVal = finishDate;
            }

            return finishVal;
        }

        /// <summary>
        /// Only two duration codes are mapped. Any other non-empty code is returned as it is, and
        /// null or empty gives an empty string.
        /// </summary>
        private string GetActivityDurationType(string Durationtype)
        {
            string type = string.Empty;

            if (!string.IsNullOrEmpty(Durationtype))
            {
                if (Durationtype == DurationType.DT_FixedDrtn.ToString())
                    Durationtype = "Fixed Duration and Units/Time";
                else if (Durationtype == DurationType.DT_FixedRate.ToString())
                    Durationtype = "Fixed Units/Time";

                type = Durationtype;

            }

            return type;
        }

        /// <summary>
        /// Maps three constraint codes. Other codes pass through unchanged, and null or empty gives
        /// an empty string.
        /// </summary>
        private string GetActivityPrimaryType(string PrimaryType)
        {
            string type = string.Empty;

            if (!string.IsNullOrEmpty(PrimaryType))
            {
                if (PrimaryType == PrimaryConstraintType.CS_ALAP.ToString())
                    PrimaryType = "As Late As Possible";
                else if (PrimaryType == PrimaryConstraintType.CS_MSOA.ToString())
                    PrimaryType = "Start On or After";
                else if (PrimaryType == PrimaryConstraintType.CS_MSOB.ToString())
                    PrimaryType = "Start On or Before";

                type = PrimaryType;
            }

            return type;
        }

        /// <summary>
        /// Splits at the first underscore only and keeps the rest. "PR_FS" gives "FS", "A_B_C"
        /// gives "B_C", and text with no underscore is returned whole. Null or empty defaults to
        /// "FS", which matches the fallback in GetTaskLinkType.
        /// </summary>
        private string GetActivityRelation(string PredType)
        {
            string val = string.Empty;
            if (!string.IsNullOrEmpty(PredType))
            {
                val = PredType.Split(new char[] { '_' }, 2).Last();
            }
            else
            {
                val = "FS";
            }

            return val;
        }

        /// <summary>
        /// Unlike the other mappers, this returns its input as it is when the input is null or
        /// empty, so null stays null.
        /// </summary>
        private string GetActivityPercentCompleteType(string percentType)
        {
            if (!string.IsNullOrEmpty(percentType))
            {
                if (percentType == ActivityPercentType.CP_Drtn.ToString())
                    percentType = "Duration";
                else if (percentType == ActivityPercentType.CP_Phys.ToString())
                    percentType = "Physical";
                else if (percentType == ActivityPercentType.CP_Units.ToString())
                    percentType = "Units";

            }
            return percentType;
        }

        /// <summary>
        /// Builds "short.name" only when both parts are present, otherwise an empty string.
        /// </summary>
        private string GetResourceName(string primary_resource_short_name, string primary_resource_name)
        {
            string resourceVal = string.Empty;

            if (!string.IsNullOrEmpty(primary_resource_short_name) && !string.IsNullOrEmpty(primary_resource_name))
            {
                resourceVal = primary_resource_short_name + "." + primary_resource_name;
            }

            return resourceVal;
        }
        #endregion

        #region  Activity Code

        /// <summary>
        /// Reads every ACTVTYPE row into a model, with a null proj_id stored as 0.
        /// </summary>
        public List<UDFActivityCodeModel> GetSqliteActivityCode(string connectionString)
        {
            try
            {
                List<UDFActivityCodeModel> activityCode = new List<UDFActivityCodeModel>();
                // The path is taken as the text after the last '=' in the connection string, so
                // "Data Source=x.db" gives "x.db". The data source must therefore be the last
                // value in the string.
                var filePath = connectionString.Split('=').LastOrDefault();

                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    var fileInfo = new FileInfo(filePath);
                    // A zero-byte file is skipped, and the method returns an empty list.
                    if (fileInfo.Length > 0)
                    {
                        using (var activityCodeConnection = new SQLiteConnection(connectionString))
                        {
                            string queryActivityCode = "Select actv_code_type, actv_code_type_scope, proj_id from ACTVTYPE";
                            // The command is bound to the connection, and the connection is opened
                            // before the helper runs the query. The using block closes the
                            // connection when the loop ends.
                            SQLiteCommand activityCodeCommand = new SQLiteCommand();
                            activityCodeCommand.Connection = activityCodeConnection;
                            activityCodeConnection.Open();
                            SQLiteHelper activityCodeHelper = new SQLiteHelper(activityCodeCommand);
                            DataTable DT = activityCodeHelper.Select(queryActivityCode);

                            foreach (DataRow row in DT.Rows)
                            {
                                string actv_code_type = row["actv_code_type"].ToString();
                                string actv_code_type_scope = row["actv_code_type_scope"].ToString();
                                var actv_code_projId = row["proj_id"] == DBNull.Value ? 0 : Convert.ToInt32(row["proj_id"]);

                                UDFActivityCodeModel data = new UDFActivityCodeModel()
                                {
                                    ActivityScopeType = actv_code_type_scope,
                                    ActivityCode = actv_code_type,
                                    ProjId = actv_code_projId
                                };

                                activityCode.Add(data);
                            }
                        }
                    }
                }

                return activityCode;
            }
            catch (Exception)
            {

                // Any exception, such as a missing ACTVTYPE table or an unreadable file, returns
                // an empty list. Callers therefore see a failure the same way as a database with
                // no activity codes.
                return new List<UDFActivityCodeModel>();
            }
        }
        #endregion

        #region Getting Task Link Type
        /// <summary>
        /// get link type
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        private ProjectTaskLinkType GetTaskLinkType(string link)
        {
            // Maps the two-letter relation codes produced by GetActivityRelation. A null or
            // unrecognized code falls to the default and is treated as finish-to-start.
            switch (link)
            {
                case "FF":
                    return ProjectTaskLinkType.FinishToFinish;
                case "FS":
                    return ProjectTaskLinkType.FinishToStart;
                case "SF":
                    return ProjectTaskLinkType.StartToFinish;
                case "SS":
                    return ProjectTaskLinkType.StartToStart;

                default:
                    return ProjectTaskLinkType.FinishToStart;
            }

        }
        #endregion
    }
}
