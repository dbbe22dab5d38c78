/*
 * Reads project headers and task trees from project files through Aspose.Tasks, and reads activity
 * code types and top-level project ids from a SQL Server schedule database. It also offers SQL
 * Server counterparts of lookups the SQLite reader uses. GetMPPActivityData walks the task tree
 * depth first through AddMPPChildTasks and hands every step the same dictionary. That dictionary
 * is turned into finish-to-start links only after the whole tree has been read. The
 * connection-opening SQL methods create their own SqlConnection, while the baseline and
 * other-project helpers work on a connection passed in by the caller. The public readers catch
 * failures and give back null, an empty list or partly filled lists instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Infragistics.Controls.Schedules;
using Prism.Logging;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using AsposeProject = Aspose.Tasks.Project;
using AsposeTask = Aspose.Tasks.Task;

namespace RenneBex.Services
{
    /// <summary>
    /// The IProjectReaderService members for MS Project files (read with Aspose.Tasks) and for the
    /// activity code types of a P6 database on SQL Server, and the SQL Server twins of helpers the
    /// SQLite reader has.
    /// </summary>
    public partial class ProjectReaderService : IProjectReaderService
    {
        /// <summary>
        /// Reads the project header from the file's summary task; null when the file cannot be read.
        /// </summary>
        public ProjectsItem GetMPPProjectDataToProjectItem(string filepath)
        {
            try
            {
                // The root task is taken as the project summary, and the header fields below are
                // read from its converted ActivitiesItem.
                AsposeProject asposeProject = new AsposeProject(filepath);
                ActivitiesItem summary = CreateActivityItemFromTask(asposeProject.RootTask, asposeProject);
                // Project_ID is the file name without extension and Project_Name is the name with
                // it, so a path ending in Tower.mpp gives "Tower" and "Tower.mpp". A null
                // Original_Duration becomes 0.
                return new ProjectsItem
                {
                    Project_ID = Path.GetFileNameWithoutExtension(filepath),
                    Project_Name = new FileInfo(filepath).Name,
                    Proj_Id = summary.Task_id,
                    Wbs_Project_Id = summary.Wbs_Project_Id,
                    Planned_Start_Date = summary.Start_Date,
                    Scheduled_Finish_Date = summary.Finish_date,
                    Actual_Start = summary.Actual_Start,
                    Actual_Finish = summary.Actual_Finish,
                    At_Completion_Duration = summary.Original_Duration ?? 0,
                    Actual_Duration = summary.Actual_Duration,
                    Date_Added = summary.Added_Date,
                    Calendar_Name = summary.Activity_Calendar,
                    Original_Budget = summary.Budget_Cost,
                    Baseline_Start_Date = summary.Baseline_Start_Date,
                    Baseline_Finish_Date = summary.Baseline_Finish_Date,
                    Baseline_Duration = summary.Baseline_Duration
                };
            }
            catch (Exception ex)
            {
                // The full exception text is logged before null is returned, so callers get no
                // header for an unreadable file.
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return null;
            }
        }

        /// <summary>
        /// Fills the lists with the file's tasks (summary tasks flagged "F", the others "N"), each
        /// task linked finish-to-start to its predecessors.
        /// </summary>
        public void GetMPPActivityData(ProjectsItem projItem, List<ProjectTask> activityList, List<ExtendedProjectTask> extendedProjectTaskList)
        {
            try
            {
                // The file is opened from projItem.Path rather than from a separate argument, so
                // the item must already carry the path.
                AsposeProject asposeProject = new AsposeProject(projItem.Path);
                // The dictionary is handed to every step of the tree walk and read only after the
                // walk ends. Because of this, a link can point to a task that appears later in the
                // outline.
                Dictionary<string, PredSuccModelMPP> dict = new Dictionary<string, PredSuccModelMPP>();
                AddMPPChildTasks(projItem, asposeProject.RootTask, asposeProject, activityList, extendedProjectTaskList, dict);

                foreach (PredSuccModelMPP model in dict.Values)
                {
                    // Tasks with no predecessor text add no links.
                    if (string.IsNullOrEmpty(model.PredSuccList))
                        continue;
                    // Each entry must match a dictionary key exactly, since nothing is trimmed.
                    // Entries with no matching key add no link.
                    foreach (string predId in model.PredSuccList.Split(','))
                    {
                        PredSuccModelMPP predModel;
                        if (dict.TryGetValue(predId, out predModel))
                            model.Task.Predecessors.Add(predModel.Task, ProjectTaskLinkType.FinishToStart);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. Tasks added before the failure stay in the caller's
                // lists, and links after that point are not made.
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Walks the task tree depth first and adds each task before its children, so both lists
        /// come out in outline order with every parent ahead of its subtree. The task passed in as
        /// parent is never added itself, so the root summary task is left out. Each task gets the
        /// project's UniqueNodeId and is flagged "F" when it has children and "N" otherwise. The
        /// recursion goes as deep as the outline.
        /// </summary>
        private void AddMPPChildTasks(ProjectsItem projItem, AsposeTask parent, AsposeProject asposeProject, List<ProjectTask> activityList, List<ExtendedProjectTask> extendedProjectTaskList, Dictionary<string, PredSuccModelMPP> dict)
        {
            foreach (AsposeTask asposeTask in parent.Children)
            {
                ExtendedProjectTask extendedTask = new ExtendedProjectTask();
                ProjectTask task = CreateActivityItemFromTaskMPP(projItem, asposeTask, asposeProject, extendedTask, dict);
                // Both models get the same project id so that every row can be traced back to the
                // owning project node.
                extendedTask.ProjGUID = task.ProjGUID = projItem.UniqueNodeId;
                extendedTask.ProjectFlagNode = task.ProjectFlagNode = asposeTask.Children.Count > 0 ? "F" : "N";
                activityList.Add(task);
                extendedProjectTaskList.Add(extendedTask);
                // Recursing right after the add keeps a task's descendants directly behind it in
                // both lists.
                AddMPPChildTasks(projItem, asposeTask, asposeProject, activityList, extendedProjectTaskList, dict);
            }
        }

        /// <summary>
        /// Gets the activity code types (ACTVTYPE) of a P6 database on SQL Server.
        /// </summary>
        public List<UDFActivityCodeModel> GetSqlActivityCode(string connectionString)
        {
            try
            {
                // The query reads code types of every scope and every project, not only one
                // project. A null proj_id becomes 0.
                List<UDFActivityCodeModel> activityCode = new List<UDFActivityCodeModel>();
                using (SqlConnection conn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("Select actv_code_type, actv_code_type_scope, proj_id from ACTVTYPE", conn))
                {
                    // The connection is opened only for this read and is closed when the using
                    // blocks end.
                    conn.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            activityCode.Add(new UDFActivityCodeModel()
                            {
                                ActivityScopeType = reader["actv_code_type_scope"].ToString(),
                                ActivityCode = reader["actv_code_type"].ToString(),
                                ProjId = reader["proj_id"] == DBNull.Value ? 0 : Convert.ToInt32(reader["proj_id"])
                            });
                        }
                    }
                }
                // The list holds one entry per ACTVTYPE row, in the order the server returns them.
                return activityCode;
            }
            catch (Exception)
            {
                // Any failure, including a bad connection string, gives an empty list without
                // logging. An error and a database with no code types therefore look the same to
                // the caller.
                return new List<UDFActivityCodeModel>();
            }
        }

        /// <summary>
        /// For an organizer user, the ids of the top-level projects ("1,2,3"); otherwise ProjectId.
        /// </summary>
        private string GetPrimaveraProjectIdsForOrg(string connectionString)
        {
            // Exceptions from this query are not caught here and reach the caller.
            if (PortfolioUser.UserRole == Role.OrganizerUser)
            {
                // Top-level projects are those whose parent_proj_id is NULL.
                List<string> ids = new List<string>();
                using (SqlConnection conn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("Select Proj_ID from project where parent_proj_id IS NULL", conn))
                {
                    conn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            ids.Add(dr["Proj_Id"].ToString());
                    }
                }
                if (ids.Count > 0)
                    return string.Join(",", ids);
            }
            return ProjectId;
        }

        /// <summary>
        /// Baseline dates of a task from the task with the same code in the summary baseline project.
        /// </summary>
        private static void GetBaseLineSQL(SqlConnection primaverasqlconn, int SUM_BASE_PROJ_ID, ProjectTask projectTask, ExtendedProjectTask extendedTask, string TaskCode)
        {
            // The task's current baseline dates are seeded into a TaskTable, the type the
            // four-argument overload works on.
            TaskTable baseline = new TaskTable { BaselineStartDate = projectTask.BaselineStartDate, BaselineFinishDate = projectTask.BaselineFinishDate };
            GetBaseLineSQL(primaverasqlconn, SUM_BASE_PROJ_ID, baseline, TaskCode);
            // Whatever the overload leaves in the TaskTable is written back to both models, so the
            // ProjectTask and its ExtendedProjectTask end up with the same dates.
            extendedTask.BaselineStartDate = projectTask.BaselineStartDate = baseline.BaselineStartDate;
            extendedTask.BaselineFinishDate = projectTask.BaselineFinishDate = baseline.BaselineFinishDate;
        }

        /// <summary>
        /// Adds the predecessor or successor predId of another project, as AddPredSuccessorFromOtherProject
        /// does for SQLite.
        /// </summary>
        private void AddPredSuccessorFromOtherProjectSQLServer(SqlConnection conn, List<PredecessorSuccessorModel> predecessorOtherProjectList, int predId)
        {
            // Two result sets are read with the same connection: the task joined to its WBS node
            // and project, and the resources assigned to that task.
            DataTable dtOtherProject = new DataTable();
            DataTable dtResourceOther = new DataTable();
            SqlCommand cmd = new SqlCommand("SELECT P.proj_short_name, Pwbs.wbs_name,T.Task_Id, T.task_code,T.task_name,T.status_code,T.driving_path_flag,T.free_float_hr_cnt,T.total_float_hr_cnt,T.remain_drtn_hr_cnt,T.target_start_date,T.target_end_date,T.early_start_date,T.early_end_date,T.late_start_date,T.late_end_date from TASK T, PROJWBS Pwbs, PROJECT P Where T.task_id = @taskId AND T.wbs_id = Pwbs.wbs_id AND T.proj_id = P.proj_id", conn);
            cmd.Parameters.AddWithValue("@taskId", predId);
            // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
            // again afterwards.
            new SqlDataAdapter(cmd).Fill(dtOtherProject);
            // A new command replaces the first one, so the @taskId parameter has to be added
            // again.
            cmd = new SqlCommand("Select RSRC_SHORT_NAME, RSRC_NAME from RSRC R, TASK T Where T.task_id = @taskId AND T.RSRC_ID = R.RSRC_ID", conn);
            cmd.Parameters.AddWithValue("@taskId", predId);
            new SqlDataAdapter(cmd).Fill(dtResourceOther);

            // Each row the join returns adds one model. A task id with no TASK, PROJWBS or PROJECT
            // row adds nothing.
            foreach (DataRow row in dtOtherProject.Rows)
            {
                // Every model built here gets the same Resource_Name, taken from the whole
                // resource table through GetOtherResourceName. Float and remaining-duration
                // columns are hour counts, and nulls among them become 0.
                predecessorOtherProjectList.Add(new PredecessorSuccessorModel()
                {
                    Project_ID = row["proj_short_name"].ToString(),
                    WBS_Name = row["wbs_name"].ToString(),
                    Task_id = Convert.ToInt32(row["Task_Id"]),
                    Activity_ID = row["task_code"].ToString(),
                    Activity_Name = row["task_name"].ToString(),
                    Activity_Status = GetActivityStatus(row["status_code"].ToString()),
                    Resource_Name = GetOtherResourceName(dtResourceOther),
                    Critical = row["driving_path_flag"].ToString(),
                    Start = row["target_start_date"] != DBNull.Value ? (DateTime?)row["target_start_date"] : null,
                    Finish = row["target_end_date"] != DBNull.Value ? (DateTime?)row["target_end_date"] : null,
                    Early_Start = row["early_start_date"] != DBNull.Value ? (DateTime?)row["early_start_date"] : null,
                    Early_Finish = row["early_end_date"] != DBNull.Value ? (DateTime?)row["early_end_date"] : null,
                    Late_Start = row["late_start_date"] != DBNull.Value ? (DateTime?)row["late_start_date"] : null,
                    Late_Finish = row["late_end_date"] != DBNull.Value ? (DateTime?)row["late_end_date"] : null,
                    Total_Float = row["total_float_hr_cnt"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["total_float_hr_cnt"]),
                    Free_Float = row["free_float_hr_cnt"] == DBNull.Value ? 0.0M : Convert.ToDecimal(row["free_float_hr_cnt"]),
                    Remaining_Duration = row["remain_drtn_hr_cnt"] == DBNull.Value ? 0 : Convert.ToDouble(row["remain_drtn_hr_cnt"])
                });
            }
        }
    }
}
