/*
 * Reads a tab-delimited XER schedule file into one DataTable per %T section, or reuses the list
 * cached for that path in XerToDataTableMapper.XerTables, and turns the tables into items appended
 * to the two caller lists. Each TASK row becomes a ProjectTask and an ExtendedProjectTask with the
 * same values, with project, WBS, calendar and resource details looked up by primary key in the
 * related tables. Later passes reach those tasks through a dictionary keyed by task id. They add
 * activity codes to each task's DataItem dictionary and turn TASKPRED rows into predecessor links
 * and comma-separated predecessor and successor lists. WBS rows are appended as extra items after
 * all activities and are not in that dictionary, so neither later pass touches them. The task pass
 * has to run first, because both later passes only reach tasks it registered.
 */
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {

        /// <summary>
        /// Appends to activityList and extendedProjectTaskList without clearing them: first one
        /// item per TASK row, then one per PROJWBS row. Each row gets two separate objects, so the
        /// predecessor and successor strings set on a ProjectTask are copied to its
        /// ExtendedProjectTask explicitly at the end. projItem supplies the file path, the node id
        /// stamped on every item and the Proj_Id used to filter activity codes.
        /// </summary>
        public void GetXerFileActivityData(ProjectsItem projItem, List<ProjectTask> activityList, List<ExtendedProjectTask> extendedProjectTaskList)
        {
            #region Variables

            // Parsed sections of the file, either taken from the cache or built below. Columns are
            // created without a type, so each cell holds a string, or DBNull where a row is short.
            List<DataTable> xerTables = null;
            // Task id to ProjectTask. It is filled in the task pass and read by the activity-code
            // and predecessor passes. WBS items are never added here.
            Dictionary<int, ProjectTask> flatActivityList = new System.Collections.Generic.Dictionary<int, ProjectTask>();
            // Task id to the ExtendedProjectTask built from the same row. It is used only to copy
            // the final predecessor and successor strings.
            Dictionary<int, ExtendedProjectTask> parentExtendedActivityList = new System.Collections.Generic.Dictionary<int, ExtendedProjectTask>();

            // A file already parsed in this process is not read again. The cached tables also keep
            // the primary keys set on an earlier call.
            if (XerToDataTableMapper.XerTables.ContainsKey(projItem.Path))
            {
                xerTables = XerToDataTableMapper.XerTables[projItem.Path];
            }
            else
            {
                xerTables = new List<DataTable>();
                DataTable currentTable = null;

                // The first line of the file is skipped as a header. Every other line is split on
                // tabs and dispatched on its first field.
                foreach (string line in File.ReadAllLines(projItem.Path).Skip(1))
                {
                    string[] lineData = line.Split('\t');
                    string firstEle = lineData.FirstOrDefault();

                    // Lines whose first field is none of the three markers, including blank lines,
                    // are ignored. %F and %R lines go to the table opened by the latest %T line,
                    // so the file must open a table before it gives fields or rows.
                    switch (firstEle)
                    {
                        case "%T":
                            currentTable = new DataTable();
                            // The table name is the last tab-separated field of the %T line.
                            currentTable.TableName = lineData.LastOrDefault();
                            xerTables.Add(currentTable);
                            break;
                        case "%F":
                            // Column names follow the marker. Columns.Add with only a name creates
                            // a string column, which is why later code reads cells with
                            // Field<string> and calls Find with string keys.
                            foreach (var col in lineData.Skip(1))
                            {
                                currentTable.Columns.Add(col);
                            }
                            break;
                        case "%R":
                            // Values after the marker fill the columns left to right. A short row
                            // leaves the remaining cells as DBNull, whose ToString is empty, so
                            // the IsNullOrEmpty tests below treat it like an empty field. A row
                            // with more values than columns makes Rows.Add throw.
                            currentTable.Rows.Add(lineData.Skip(1).ToArray());
                            break;
                    }
                }

                // The list is cached under the file path only after the whole file has been
                // parsed, so a read or parse exception leaves no cache entry.
                XerToDataTableMapper.XerTables.Add(projItem.Path, xerTables);
            }

            #endregion
            // projectGUId is a scratch variable. The chained assignments below overwrite it
            // constantly, and only the value set just before each Rows.Find or rate lookup serves
            // as a key.
            string projectGUId;
            int projectItemId;
            {
                #region Linq Variables

                // Sections are picked by their exact name. A missing section yields null, and each
                // later use of these tables checks for null first.
                var ExportTable = xerTables.Where(t => t.TableName == "TASK").FirstOrDefault();
                var WbsTable = xerTables.Where(t => t.TableName == "PROJWBS").FirstOrDefault();
                var ProjectTable = xerTables.Where(t => t.TableName == "PROJECT").FirstOrDefault();
                var ResourcesTable = xerTables.Where(t => t.TableName == "RSRC").FirstOrDefault();
                var ActivityPredecessorTable = xerTables.Where(t => t.TableName == "TASKPRED").FirstOrDefault();
                var CalendarTable = xerTables.Where(t => t.TableName == "CALENDAR").FirstOrDefault();
                var ResourcesRoleTable = xerTables.Where(t => t.TableName == "RSRCROLE").FirstOrDefault();
                var ResourcesCostTable = xerTables.Where(t => t.TableName == "RSRCRATE").FirstOrDefault();
                var CurrencyTable = xerTables.Where(t => t.TableName == "CURRTYPE").FirstOrDefault();
                var Resources_ActivityTable = xerTables.Where(t => t.TableName == "TASKRSRC").FirstOrDefault();
                var UdfTable = xerTables.Where(t => t.TableName == "ACTVTYPE").FirstOrDefault();
                var UdfDescriptionTable = xerTables.Where(t => t.TableName == "ACTVCODE").FirstOrDefault();
                var UdfScopeTable = xerTables.Where(t => t.TableName == "TASKACTV").FirstOrDefault();

                #endregion

                #region DataTable's PrimaryKeys
                // Primary keys are what make Rows.Find work below. Setting one requires unique
                // values in that column, otherwise the DataTable throws. With a cached table the
                // same key is simply assigned again.
                if (ExportTable != null && ExportTable.Columns.Contains("task_id"))
                {
                    ExportTable.PrimaryKey = new DataColumn[1] { ExportTable.Columns["task_id"] };
                }
                if (WbsTable != null && WbsTable.Columns.Contains("wbs_id"))
                {
                    WbsTable.PrimaryKey = new DataColumn[1] { WbsTable.Columns["wbs_id"] };
                }
                if (ProjectTable != null && ProjectTable.Columns.Contains("proj_id"))
                {
                    ProjectTable.PrimaryKey = new DataColumn[1] { ProjectTable.Columns["proj_id"] };
                }
                if (ResourcesTable != null && ResourcesTable.Columns.Contains("rsrc_id"))
                {
                    ResourcesTable.PrimaryKey = new DataColumn[1] { ResourcesTable.Columns["rsrc_id"] };
                }
                if (CalendarTable != null && CalendarTable.Columns.Contains("clndr_id"))
                {
                    CalendarTable.PrimaryKey = new DataColumn[1] { CalendarTable.Columns["clndr_id"] };
                }
                // This table is keyed on rsrc_rate_id, so a resource may have several rate rows.
                // Rates are looked up by rsrc_id further down.
                if (ResourcesCostTable != null && ResourcesCostTable.Columns.Contains("rsrc_rate_id"))
                {
                    ResourcesCostTable.PrimaryKey = new DataColumn[1] { ResourcesCostTable.Columns["rsrc_rate_id"] };
                }
                if (CurrencyTable != null && CurrencyTable.Columns.Contains("curr_id"))
                {
                    CurrencyTable.PrimaryKey = new DataColumn[1] { CurrencyTable.Columns["curr_id"] };
                }
                if (Resources_ActivityTable != null && Resources_ActivityTable.Columns.Contains("curr_id"))
                {
                    Resources_ActivityTable.PrimaryKey = new DataColumn[1] { Resources_ActivityTable.Columns["taskrsrc_id"] };
                }
                #endregion

                // Stays empty when there is no PROJWBS section. Every task and WBS item copies
                // this value.
                string projectName = string.Empty;

                #region Importing Project Details from XER File to Software

                if (WbsTable != null)
                {
                    // The project name is the wbs_name of the first PROJWBS row, in table order,
                    // whose proj_node_flag is Y.
                    var projectWBSTable = WbsTable.AsEnumerable().Where(myRow => myRow.Field<string>("proj_node_flag") == "Y");
                    if (projectWBSTable != null)
                    {
                        var enumeratedValues = projectWBSTable.ToArray();
                        projectName = enumeratedValues.FirstOrDefault().Field<string>("wbs_name");
                    }
                }

                // creating project tasks
                if (ExportTable != null)
                {
                    foreach (DataRow row in ExportTable.Rows) // ExportTable => task table
                    {
                        // Each TASK row yields a pair of items, and nearly every assignment below
                        // writes the same value to both.
                        ProjectTask activityItem = new ProjectTask();
                        ExtendedProjectTask extendedActivityItem = new ExtendedProjectTask();
                        // Collects per-task extras under string keys. The same instance is
                        // assigned to both items at the end of the row, and the code and link
                        // passes later reach it through the ProjectTask.
                        Dictionary<string, object> resourceDicItem = new Dictionary<string, object>();

                        // Every item is stamped with the project node id, the project name found
                        // above and, in Notes, the path of the source file.
                        activityItem.ProjGUID = extendedActivityItem.ProjGUID = projectGUId = projItem.UniqueNodeId;
                        activityItem.ProjectName = extendedActivityItem.ProjectName = projectGUId = projectName;
                        activityItem.Notes = extendedActivityItem.Notes = projectGUId = projItem.Path;

                        // The task's proj_id selects the PROJECT row whose proj_short_name becomes
                        // Location. Location is then passed to GetWbsCode below, so this lookup
                        // has to come first.
                        projectGUId = row["proj_id"].ToString();
                        if (ProjectTable != null)
                        {
                            DataRow rowFound = ProjectTable.Rows.Find(projectGUId);
                            if (rowFound != null)
                            {
                                activityItem.Location = extendedActivityItem.Location = projectGUId = rowFound["proj_short_name"].ToString();
                            }
                        }

                        projectGUId = row["wbs_id"].ToString(); // project id will be WBS id only
                        if (WbsTable != null)
                        {
                            DataRow rowFound = WbsTable.Rows.Find(projectGUId);
                            if (rowFound != null)
                            {
                                // On a matching PROJWBS row, WbsID, ParentWBS and TaskWbsId all
                                // get the task's own wbs_id. A task with wbs_id 12 therefore
                                // points at the WBS item whose WbsID is 12, appended later.
                                // Without a match these fields stay unset.
                                activityItem.WbsID = extendedActivityItem.WbsID = projectItemId = Convert.ToInt32(rowFound["wbs_id"]);
                                activityItem.WBSCode = extendedActivityItem.WBSCode = projectGUId = GetWbsCode(rowFound["wbs_short_name"].ToString(), activityItem.Location);
                                activityItem.WBSName = extendedActivityItem.WBSName = projectGUId = rowFound["wbs_name"].ToString();
                                activityItem.ParentWBS = extendedActivityItem.ParentWBS = projectItemId = activityItem.WbsID;
                                activityItem.TaskWbsId = extendedActivityItem.TaskWbsId = projectItemId = activityItem.WbsID;
                                // ProjectFlagNode keeps the raw proj_node_flag text here, whereas
                                // the WBS items below store P or F.
                                activityItem.ProjectFlagNode = extendedActivityItem.ProjectFlagNode = projectGUId = rowFound["proj_node_flag"].ToString();
                            }
                        }

                        // task_id must be numeric, since Convert.ToInt32 throws on empty or
                        // non-numeric text. The task_code text becomes ProjectID, which is what
                        // the predecessor and successor lists show.
                        activityItem.TaskId = extendedActivityItem.TaskId = projectItemId = Convert.ToInt32(row["task_id"]);
                        activityItem.TaskName = extendedActivityItem.TaskName = projectGUId = row["task_name"].ToString();
                        activityItem.ProjectID = extendedActivityItem.ProjectID = projectGUId = row["task_code"].ToString();

                        // Date cells are converted with Convert.ToDateTime, which parses with the
                        // current culture, while numeric cells below use the invariant culture. An
                        // empty date cell gives null.
                        DateTime? originalStartDate = !string.IsNullOrEmpty(row["restart_date"].ToString()) ? Convert.ToDateTime(row["restart_date"]) : (DateTime?)null;
                        DateTime? originalEndDate = !string.IsNullOrEmpty(row["reend_date"].ToString()) ? Convert.ToDateTime(row["reend_date"]) : (DateTime?)null;
                        DateTime? actualStartDate = !string.IsNullOrEmpty(row["act_start_date"].ToString()) ? Convert.ToDateTime(row["act_start_date"]) : (DateTime?)null;
                        DateTime? actualEndDate = !string.IsNullOrEmpty(row["act_end_date"].ToString()) ? Convert.ToDateTime(row["act_end_date"]) : (DateTime?)null;

                        activityItem.ActualStartModified = extendedActivityItem.ActualStartModified = actualStartDate;
                        activityItem.ActualFinishModified = extendedActivityItem.ActualFinishModified = actualEndDate;
                        // Start prefers the actual start and falls back to restart_date only when
                        // act_start_date is empty. Finish likewise prefers act_end_date over
                        // reend_date. Start and ActivityStartDate, and the two finish fields, get
                        // the same value on both items.
                        if (!actualStartDate.HasValue)
                            extendedActivityItem.Start = activityItem.Start = extendedActivityItem.ActivityStartDate = activityItem.ActivityStartDate = originalStartDate;
                        else
                            extendedActivityItem.Start = activityItem.Start = extendedActivityItem.ActivityStartDate = activityItem.ActivityStartDate = actualStartDate;
                        if (!actualEndDate.HasValue)
                            extendedActivityItem.Finish = activityItem.Finish = extendedActivityItem.ActivityFinishDate = activityItem.ActivityFinishDate = originalEndDate;
                        else
                            extendedActivityItem.Finish = activityItem.Finish = extendedActivityItem.ActivityFinishDate = activityItem.ActivityFinishDate = actualEndDate;

                        activityItem.ActivityStatus = extendedActivityItem.ActivityStatus = projectGUId = GetActivityStatus(row["status_code"].ToString());
                        // Status, task type, duration type, constraint type and percent-complete
                        // type are passed as raw cell text to their Get helpers, and every task is
                        // tagged with the XER file type.
                        activityItem.ProjectFileType = extendedActivityItem.ProjectFileType = projectGUId = ProjectTypes.XER.ToString();
                        activityItem.ProjectType = extendedActivityItem.ProjectType = projectGUId = GetActivityType(row["task_type"].ToString());

                        // An empty hour count defaults to 0. This value serves both as
                        // OriginalDuration and as BaselineDuration.
                        double originalDuration = string.IsNullOrEmpty(row["target_drtn_hr_cnt"].ToString()) ? 0 : Convert.ToDouble(row["target_drtn_hr_cnt"], System.Globalization.CultureInfo.InvariantCulture);

                        extendedActivityItem.OriginalDuration = activityItem.OriginalDuration = originalDuration;
                        activityItem.DurationType = extendedActivityItem.DurationType = projectGUId = GetActivityDurationType(row["duration_type"].ToString());
                        // The same remain_drtn_hr_cnt cell is read twice: once as a decimal for
                        // ProjRemainingDuration and once as a double for the actual-duration
                        // arithmetic.
                        extendedActivityItem.ProjRemainingDuration = activityItem.ProjRemainingDuration = string.IsNullOrEmpty(row["remain_drtn_hr_cnt"].ToString()) ? Convert.ToDecimal(0) : Convert.ToDecimal(row["remain_drtn_hr_cnt"], System.Globalization.CultureInfo.InvariantCulture);

                        double remainingDuration = string.IsNullOrEmpty(row["remain_drtn_hr_cnt"].ToString()) ? 0 : Convert.ToDouble(row["remain_drtn_hr_cnt"], System.Globalization.CultureInfo.InvariantCulture);

                        activityItem.PrimaryConstraint_Type = extendedActivityItem.PrimaryConstraint_Type = projectGUId = GetActivityPrimaryType(row["cstr_type"].ToString());
                        activityItem.PrimaryConstraint_Date = extendedActivityItem.PrimaryConstraint_Date = !string.IsNullOrEmpty(row["cstr_date"].ToString()) ? Convert.ToDateTime(row["cstr_date"]) : (DateTime?)null;
                        extendedActivityItem.PercentComplete = activityItem.PercentComplete = string.IsNullOrEmpty(row["phys_complete_pct"].ToString()) ? Convert.ToDecimal(0) : Convert.ToDecimal(row["phys_complete_pct"], System.Globalization.CultureInfo.InvariantCulture);
                        activityItem.ActivityPercentCompleteType = extendedActivityItem.ActivityPercentCompleteType = projectGUId = GetActivityPercentCompleteType(row["complete_pct_type"].ToString());
                        activityItem.BaselineStartDate = extendedActivityItem.BaselineStartDate = !string.IsNullOrEmpty(row["target_start_date"].ToString()) ? Convert.ToDateTime(row["target_start_date"]) : (DateTime?)null;
                        activityItem.BaselineFinishDate = extendedActivityItem.BaselineFinishDate = !string.IsNullOrEmpty(row["target_end_date"].ToString()) ? Convert.ToDateTime(row["target_end_date"]) : (DateTime?)null;
                        activityItem.BaselineDuration = extendedActivityItem.BaselineDuration = originalDuration;
                        activityItem.EarlyStartDate = extendedActivityItem.EarlyStartDate = !string.IsNullOrEmpty(row["early_start_date"].ToString()) ? Convert.ToDateTime(row["early_start_date"]) : (DateTime?)null;
                        activityItem.EarlyFinishDate = extendedActivityItem.EarlyFinishDate = !string.IsNullOrEmpty(row["early_end_date"].ToString()) ? Convert.ToDateTime(row["early_end_date"]) : (DateTime?)null;
                        activityItem.LateStartDate = extendedActivityItem.LateStartDate = !string.IsNullOrEmpty(row["late_start_date"].ToString()) ? Convert.ToDateTime(row["late_start_date"]) : (DateTime?)null;
                        activityItem.LateFinishDate = extendedActivityItem.LateFinishDate = !string.IsNullOrEmpty(row["late_end_date"].ToString()) ? Convert.ToDateTime(row["late_end_date"]) : (DateTime?)null;
                        extendedActivityItem.FreeFloat = activityItem.FreeFloat = string.IsNullOrEmpty(row["free_float_hr_cnt"].ToString()) ? 0 : Convert.ToDouble(row["free_float_hr_cnt"], System.Globalization.CultureInfo.InvariantCulture);
                        extendedActivityItem.TotalFloat = activityItem.TotalFloat = string.IsNullOrEmpty(row["total_float_hr_cnt"].ToString()) ? 0 : Convert.ToDouble(row["total_float_hr_cnt"], System.Globalization.CultureInfo.InvariantCulture);
                        // FloatPath and AddedBy keep the raw cell text without conversion.
                        activityItem.FloatPath = extendedActivityItem.FloatPath = projectGUId = row["float_path"].ToString();
                        activityItem.AddedBy = extendedActivityItem.AddedBy = projectGUId = row["create_user"].ToString();
                        activityItem.DateAdded = extendedActivityItem.DateAdded = !string.IsNullOrEmpty(row["create_date"].ToString()) ? Convert.ToDateTime(row["create_date"]) : (DateTime?)null;
                        // Actual duration is derived rather than read: a target of 80 hours with
                        // 30 remaining gives 50. A remaining count larger than the target yields a
                        // negative value.
                        double actualDuration = originalDuration - remainingDuration;
                        activityItem.ProjActualDuration = extendedActivityItem.ProjActualDuration = Convert.ToDecimal(actualDuration);
                        // clndr_id selects the CALENDAR row whose clndr_name becomes
                        // ActivityCalendar. If there is no match, the calendar stays unset.
                        projectGUId = row["clndr_id"].ToString();

                        if (CalendarTable != null)
                        {
                            DataRow rowFound = CalendarTable.Rows.Find(projectGUId);
                            if (rowFound != null)
                            {
                                activityItem.ActivityCalendar = extendedActivityItem.ActivityCalendar = projectGUId = rowFound["clndr_name"].ToString();
                            }
                        }

                        // Critical holds the raw driving_path_flag text, not a boolean.
                        activityItem.Critical = extendedActivityItem.Critical = projectGUId = row["driving_path_flag"].ToString();
                        activityItem.BudgetLaborUnit = extendedActivityItem.BudgetLaborUnit = string.IsNullOrEmpty(row["target_work_qty"].ToString()) ? 0 : Convert.ToDouble(row["target_work_qty"], System.Globalization.CultureInfo.InvariantCulture);
                        activityItem.BudgetNonlaborUnit = extendedActivityItem.BudgetNonlaborUnit = string.IsNullOrEmpty(row["target_equip_qty"].ToString()) ? 0 : Convert.ToDouble(row["target_equip_qty"], System.Globalization.CultureInfo.InvariantCulture);
                        double actualLabourUnit = string.IsNullOrEmpty(row["act_work_qty"].ToString()) ? 0 : Convert.ToDouble(row["act_work_qty"], System.Globalization.CultureInfo.InvariantCulture);
                        double actualNonLabourUnit = string.IsNullOrEmpty(row["act_equip_qty"].ToString()) ? 0 : Convert.ToDouble(row["act_equip_qty"], System.Globalization.CultureInfo.InvariantCulture);
                        // Declared nullable but never null here, because an empty cell gives 0.
                        double? remainingLabourUnit = string.IsNullOrEmpty(row["remain_work_qty"].ToString()) ? 0 : Convert.ToDouble(row["remain_work_qty"], System.Globalization.CultureInfo.InvariantCulture);
                        double? remainingNonlabourUnit = string.IsNullOrEmpty(row["remain_equip_qty"].ToString()) ? 0 : Convert.ToDouble(row["remain_equip_qty"], System.Globalization.CultureInfo.InvariantCulture);

                        extendedActivityItem.ActualLaborUnit = activityItem.ActualLaborUnit = actualLabourUnit;
                        extendedActivityItem.ActualNonLabourUnit = activityItem.ActualNonLabourUnit = actualNonLabourUnit;
                        extendedActivityItem.RemainingLaborUnit = activityItem.RemainingLaborUnit = remainingLabourUnit;
                        extendedActivityItem.RemainingNonlaborUnit = activityItem.RemainingNonlaborUnit = remainingNonlabourUnit;
                        // At-completion units are actual plus remaining. For example, 40 actual
                        // labor units and 24 remaining give 64.
                        extendedActivityItem.AtCompletionLaborUnit = activityItem.AtCompletionLaborUnit = actualLabourUnit + remainingLabourUnit;
                        extendedActivityItem.AtCompletionNonlaborUnit = activityItem.AtCompletionNonlaborUnit = actualNonLabourUnit + remainingNonlabourUnit;

                        // assigning Resources to Activity.
                        projectGUId = row["rsrc_id"].ToString();
                        // The rsrc_id on the TASK row, when found in RSRC, supplies the primary
                        // resource's short name and name. This is separate from the TASKRSRC
                        // assignments gathered next.
                        if (ResourcesTable != null)
                        {
                            DataRow rowFound = ResourcesTable.Rows.Find(projectGUId);
                            if (rowFound != null)
                            {
                                activityItem.ResourceID = extendedActivityItem.ResourceID = projectGUId = rowFound["rsrc_short_name"].ToString();
                                activityItem.PrimaryResourceName = extendedActivityItem.PrimaryResourceName = projectGUId = rowFound["rsrc_name"].ToString();
                            }
                        }

                        if (Resources_ActivityTable != null)
                        {
                            // Assignments are matched by comparing the task_id text with the
                            // parsed TaskId turned back into text. The cell must therefore be
                            // written exactly as that integer prints.
                            var taskResourceRows = Resources_ActivityTable.AsEnumerable().Where(myRow => myRow.Field<string>("task_id") == activityItem.TaskId.ToString());
                            if (taskResourceRows != null)
                            {
                                List<ResourcesModel> resourcesList = new List<ResourcesModel>();
                                // Each assignment whose rsrc_id exists in RSRC adds one
                                // ResourcesModel. Assignments without a matching resource are
                                // passed over without notice.
                                foreach (DataRow rowValue in taskResourceRows.ToList())
                                {
                                    projectGUId = rowValue["rsrc_id"].ToString();
                                    if (ResourcesTable != null)
                                    {
                                        DataRow rowFound = ResourcesTable.Rows.Find(projectGUId);
                                        if (rowFound != null)
                                        {
                                            ResourcesModel resModel = new ResourcesModel();
                                            // Upper-case names such as ROLE_ID still resolve
                                            // because DataRow column lookup ignores case when only
                                            // one column matches. Empty id cells become 0.
                                            resModel.Role_Id = string.IsNullOrEmpty(rowFound["ROLE_ID"].ToString()) ? 0 : Convert.ToInt32(rowFound["ROLE_ID"]);
                                            resModel.Calendar_Id = string.IsNullOrEmpty(rowFound["CLNDR_ID"].ToString()) ? 0 : Convert.ToInt32(rowFound["CLNDR_ID"]);
                                            // The resource's curr_id and CLNDR_ID are resolved to
                                            // a currency short name and a calendar name. Either
                                            // stays unset when its table or row is missing.
                                            string currencyId = rowFound["curr_id"].ToString();
                                            if (CurrencyTable != null)
                                            {
                                                var currResult = CurrencyTable.Rows.Find(currencyId);
                                                if (currResult != null)
                                                {
                                                    resModel.Currency = currResult["curr_short_name"].ToString();
                                                }
                                            }
                                            if (CalendarTable != null)
                                            {
                                                DataRow rowValueFound = CalendarTable.Rows.Find(rowFound["CLNDR_ID"].ToString());
                                                if (rowValueFound != null)
                                                {
                                                    resModel.Calendar = rowValueFound["clndr_name"].ToString();
                                                }
                                            }
                                            // RSRC_ID must be numeric here, unlike the id cells
                                            // above it, which default to 0 when empty.
                                            resModel.Resources_ID = Convert.ToInt32(rowFound["RSRC_ID"]);
                                            resModel.Resource_Code = rowFound["RSRC_SHORT_NAME"].ToString();
                                            resModel.Resource_Name = rowFound["rsrc_name"].ToString();
                                            // Names are appended with a leading comma, as in
                                            // ",Crane,Welder", and the first character is stripped
                                            // once the loop ends.
                                            activityItem.ActivityResources = activityItem.ActivityResources + "," + resModel.Resource_Name;
                                            resModel.Employee_Code = rowFound["EMPLOYEE_CODE"].ToString();
                                            resModel.Title = rowFound["RSRC_TITLE_NAME"].ToString();
                                            resModel.Email_Address = rowFound["EMAIL_ADDR"].ToString();
                                            resModel.Office_Phone = rowFound["OFFICE_PHONE"].ToString();
                                            resModel.Parent_Resource_Id = string.IsNullOrEmpty(rowFound["PARENT_RSRC_ID"].ToString()) ? 0 : Convert.ToInt32(rowFound["PARENT_RSRC_ID"]);
                                            // Keeps only the text after the last underscore, or
                                            // the whole value when there is none. The cost unit
                                            // below is handled the same way.
                                            resModel.Resource_Type = rowFound["RSRC_TYPE"].ToString().Split('_').Last();
                                            resModel.Unit_Of_Measure = string.IsNullOrEmpty(rowFound["UNIT_ID"].ToString()) ? 0 : Convert.ToInt32(rowFound["UNIT_ID"]);
                                            // Overtime factor and default units per hour are
                                            // parsed with the invariant culture, so a decimal
                                            // point is expected whatever the machine settings are.
                                            resModel.OverTime_Factor = string.IsNullOrEmpty(rowFound["OT_FACTOR"].ToString()) ? (decimal)0 : Convert.ToDecimal(rowFound["OT_FACTOR"], System.Globalization.CultureInfo.InvariantCulture);
                                            resModel.Default_Units = string.IsNullOrEmpty(rowFound["DEF_QTY_PER_HR"].ToString()) ? 0 : Convert.ToDouble(rowFound["DEF_QTY_PER_HR"], System.Globalization.CultureInfo.InvariantCulture);
                                            resModel.Cost_Unit_Of_Resource = rowFound["COST_QTY_TYPE"].ToString().Split('_').Last();

                                            if (ResourcesCostTable != null)
                                            {
                                                // projectGUId still holds this assignment's rsrc_id
                                                // from the Find above. Only the first RSRCRATE row
                                                // for that resource, in table order, supplies the
                                                // rate, maximum units and start date.
                                                var costResult = ResourcesCostTable.AsEnumerable().Where(c => c.Field<string>("rsrc_id") == projectGUId).FirstOrDefault();
                                                if (costResult != null)
                                                {
                                                    resModel.Standard_Rate = string.IsNullOrEmpty(costResult["cost_per_qty"].ToString()) ? (decimal)0 : Convert.ToDecimal(costResult["cost_per_qty"], System.Globalization.CultureInfo.InvariantCulture);
                                                    resModel.Max_Units = string.IsNullOrEmpty(costResult["max_qty_per_hr"].ToString()) ? 0 : Convert.ToDouble(costResult["max_qty_per_hr"], System.Globalization.CultureInfo.InvariantCulture);
                                                    resModel.Resource_Start = !string.IsNullOrEmpty(costResult["start_date"].ToString()) ? Convert.ToDateTime(costResult["start_date"])
                                                                                : (DateTime?)null;
                                                }
                                            }

                                            resourcesList.Add(resModel);
                                        }
                                    }
                                }

                                // A non-empty string means at least one resource was found.
                                // Stripping the leading comma turns ",Crane,Welder" into
                                // "Crane,Welder", and only then is the resource list stored under
                                // "Resources".
                                if (!string.IsNullOrEmpty(activityItem.ActivityResources))
                                {
                                    extendedActivityItem.ActivityResources = activityItem.ActivityResources = activityItem.ActivityResources.Remove(0, 1);
                                    resourceDicItem.Add("Resources", resourcesList);
                                }
                            }
                        }

                        // Both items get the same dictionary, which is empty when no resource was
                        // found.
                        extendedActivityItem.DataItem = activityItem.DataItem = resourceDicItem;
                        activityList.Add(activityItem);
                        extendedProjectTaskList.Add(extendedActivityItem);
                        // A repeated task id makes Dictionary.Add throw. When TASK has a task_id
                        // column, setting its primary key already fails on such duplicates.
                        flatActivityList.Add(activityItem.TaskId, activityItem);

                        parentExtendedActivityList.Add(extendedActivityItem.TaskId, extendedActivityItem);
                    }
                }

                // Activity codes are attached only when all three code sections exist.
                if (UdfTable != null && UdfDescriptionTable != null && UdfScopeTable != null)
                {
                    // TASKACTV rows are inner-joined to ACTVTYPE by code type, so rows with an
                    // unknown type drop out. They are left-joined to ACTVCODE by code id, so a
                    // missing code leaves CODE_NAME null. Only rows whose proj_id text equals
                    // projItem.Proj_Id are kept.
                    var queryTableBCDE = from p in UdfScopeTable.AsEnumerable()
                                         join q in UdfTable.AsEnumerable() on p.Field<string>("actv_code_type_id") equals q.Field<string>("actv_code_type_id")
                                         join r in UdfDescriptionTable.AsEnumerable() on p.Field<string>("actv_code_id") equals r.Field<string>("actv_code_id")
                                         into UP
                                         from r in UP.DefaultIfEmpty()
                                         where p.Field<string>("proj_id") == projItem.Proj_Id.ToString()
                                         select new
                                         {
                                             TASK_ID = p.Field<string>("task_id"),
                                             CODE_TYPE_SCOPE = q.Field<string>("actv_code_type_scope"),
                                             CODE_TYPE = q.Field<string>("actv_code_type"),
                                             CODE_NAME = r != null ? r.Field<string>("actv_code_name") : null
                                         };

                    // The joined query is evaluated lazily, once, as this loop enumerates it.
                    foreach (var gData in queryTableBCDE.AsEnumerable())
                    {

                        Dictionary<string, object> resourceDicItem = null; // add udf codes
                        // An empty task_id becomes 0. Rows whose task is not in flatActivityList
                        // are skipped.
                        int taskId = string.IsNullOrEmpty(gData.TASK_ID) ? 0 : Convert.ToInt32(gData.TASK_ID);

                        if (flatActivityList.ContainsKey(taskId))
                        {

                            ProjectTask actItem = flatActivityList[taskId];
                            string codeTypeScopeValue = gData.CODE_TYPE_SCOPE;
                            string codeTypeValue = gData.CODE_TYPE;
                            string codeNameValue = gData.CODE_NAME;
                            // The code type goes into ActivityCode and the code name into
                            // ActivityType.
                            UDFActivityCodeModel udfCodes = new UDFActivityCodeModel()
                            {
                                TaskId = taskId,
                                ActivityScopeType = codeTypeScopeValue,
                                ActivityCode = codeTypeValue,
                                ActivityType = codeNameValue
                            };

                            // The task's existing dictionary is reused so that the "Resources"
                            // entry from the task pass stays alongside the codes.
                            if (actItem.DataItem != null)
                            {
                                resourceDicItem = actItem.DataItem as Dictionary<string, object>;
                            }
                            else
                            {
                                resourceDicItem = new Dictionary<string, object>();
                            }

                            List<UDFActivityCodeModel> udfCodesList;
                            // The first code for a task creates the "UdfLinks" list, and later
                            // codes for the same task append to it. A task with three joined
                            // TASKACTV rows ends with three entries.
                            if (!resourceDicItem.ContainsKey("UdfLinks"))
                            {
                                udfCodesList = new List<UDFActivityCodeModel>();
                                resourceDicItem.Add("UdfLinks", udfCodesList);
                            }
                            else
                            {
                                udfCodesList = resourceDicItem["UdfLinks"] as List<UDFActivityCodeModel>;
                            }

                            udfCodesList.Add(udfCodes);
                            actItem.DataItem = resourceDicItem;
                        }
                    }
                }

                // WBS nodes are appended after all activities as additional items. They are not
                // registered in flatActivityList, so they get no codes or links, and no dates are
                // set on them.
                if (WbsTable != null)
                {
                    foreach (DataRow row in WbsTable.Rows)
                    {
                        ProjectTask activityItem = new ProjectTask();
                        ExtendedProjectTask extendedActivityItem = new ExtendedProjectTask();
                        string projFlag = row["proj_node_flag"].ToString();
                        extendedActivityItem.ProjGUID = activityItem.ProjGUID = projectGUId = projItem.UniqueNodeId;
                        // The node flagged Y becomes P, and every other node becomes F.
                        extendedActivityItem.ProjectFlagNode = activityItem.ProjectFlagNode = projectGUId = projFlag == "Y" ? "P" : "F";
                        extendedActivityItem.TaskName = activityItem.TaskName = projectGUId = row["wbs_name"].ToString();
                        extendedActivityItem.ProjectName = activityItem.ProjectName = projectGUId = projectName;
                        // wbs_id, parent_wbs_id and seq_num must all be numeric, because
                        // Convert.ToInt32 throws on empty text. ParentWBS here is the parent
                        // node's id, whereas tasks carry their own wbs_id in that field. seq_num
                        // becomes ProjID.
                        extendedActivityItem.WbsID = activityItem.WbsID = projectItemId = Convert.ToInt32(row["wbs_id"]);
                        extendedActivityItem.ParentWBS = activityItem.ParentWBS = projectItemId = Convert.ToInt32(row["parent_wbs_id"]);
                        extendedActivityItem.ProjID = activityItem.ProjID = projectItemId = Convert.ToInt32(row["seq_num"]);
                        extendedActivityItem.ProjectFileType = activityItem.ProjectFileType = projectGUId = ProjectTypes.XER.ToString();

                        activityList.Add(activityItem);
                        extendedProjectTaskList.Add(extendedActivityItem);
                    }
                }

                // Links are built only when a TASKPRED section exists. Otherwise the predecessor
                // and successor strings stay null.
                if (ActivityPredecessorTable != null)
                {
                    foreach (DataRow row in ActivityPredecessorTable.Rows)
                    {
                        // Both ids must be numeric. A link is kept only when both tasks came from
                        // this file's TASK section.
                        int taskItemId = Convert.ToInt32(row["task_id"]);
                        int predTaskId = Convert.ToInt32(row["pred_task_id"]);

                        if (flatActivityList.ContainsKey(taskItemId) && flatActivityList.ContainsKey(predTaskId))
                        {
                            ProjectTask currTask = flatActivityList[taskItemId];
                            ProjectTask predecessorTask = flatActivityList[predTaskId];

                            // The current task's dictionary is passed to
                            // SetPredecessorSuccessorModel with the predecessor task and the key
                            // "Predecessors". The second call below passes the predecessor's
                            // dictionary with the current task and "Successors".
                            Dictionary<string, object> predtaskDicItem = null;
                            if (currTask.DataItem != null)
                            {
                                predtaskDicItem = currTask.DataItem as Dictionary<string, object>;
                            }
                            else
                            {
                                predtaskDicItem = new Dictionary<string, object>();
                            }

                            SetPredecessorSuccessorModel(row, predecessorTask, predtaskDicItem, "Predecessors");

                            Dictionary<string, object> successorDicItem = null;
                            if (predecessorTask.DataItem != null)
                            {
                                successorDicItem = predecessorTask.DataItem as Dictionary<string, object>;
                            }
                            else
                            {
                                successorDicItem = new Dictionary<string, object>();
                            }

                            SetPredecessorSuccessorModel(row, currTask, successorDicItem, "Successors");

                            // A second TASKPRED row for the same pair adds no second link or list
                            // entry, although the two helper calls above still run for it.
                            var precTask = currTask.Predecessors.Where(t => t.From.TaskId == predecessorTask.TaskId).FirstOrDefault();
                            if (precTask == null)
                            {
                                // Each link is added to the Gantt with the link type in the row,
                                // or as finish-to-start when the row has none.
                                currTask.Predecessors.Add(predecessorTask, GetTaskLinkType(row.Table.Columns.Contains("pred_type") ? row["pred_type"].ToString().Split('_').Last() : null));
                                // Task codes are appended with a leading comma at both ends of the
                                // link, as in ",A100,A200", and trimmed in the loop below.
                                currTask.PredecessorList = currTask.PredecessorList + ',' + predecessorTask.ProjectID;
                                predecessorTask.SuccessorList = predecessorTask.SuccessorList + ',' + currTask.ProjectID;
                            }
                        }
                    }

                    // Runs once all links exist. It strips the leading comma from each list, so
                    // ",A100,A200" becomes "A100,A200", then copies both strings to the matching
                    // ExtendedProjectTask, which was not updated while linking.
                    foreach (var task in flatActivityList)
                    {
                        ProjectTask currTask = task.Value;
                        if (!string.IsNullOrEmpty(currTask.PredecessorList))
                        {
                            currTask.PredecessorList = currTask.PredecessorList.Remove(0, 1);
                        }

                        if (!string.IsNullOrEmpty(currTask.SuccessorList))
                        {
                            currTask.SuccessorList = currTask.SuccessorList.Remove(0, 1);
                        }

                        // Both dictionaries are filled in the same task loop, so each task here
                        // normally has an extended counterpart to receive the strings.
                        if (parentExtendedActivityList.ContainsKey(task.Key))
                        {

                            parentExtendedActivityList[task.Key].PredecessorList = currTask.PredecessorList;
                            parentExtendedActivityList[task.Key].SuccessorList = currTask.SuccessorList;
                        }
                    }
                }
            }
            #endregion

        }
    }
}
