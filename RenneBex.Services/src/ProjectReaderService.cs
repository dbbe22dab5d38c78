/*
 * Reads project summary rows out of a SQLite database file and turns each one into a ProjectsItem.
 * GetSqlLiteTableData checks the file, and for organizer users it first collects the file's
 * top-level project ids into ProjectId. LoadSqlite then filters the WBS rows by ProjectId if it is
 * set, otherwise by ProjectName, otherwise not at all. ProjectId and ProjectName therefore act as
 * shared filter state that callers set before a load. LoadSqlite clears both once the rows are
 * read.
 */
using Aspose.Tasks;
using Aspose.Tasks.Saving;
using Infragistics.Controls.Schedules;
using Newtonsoft.Json;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using System.Threading.Tasks;
using FileMode = System.IO.FileMode;
using Task = System.Threading.Tasks.Task;
using Project = Aspose.Tasks.Project;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        #region Fields
        /// <summary>
        /// Receives the exception text when GetSqlLiteTableData fails, logged as a high-priority
        /// exception.
        /// </summary>
        private ILoggerFacade logger;
        #endregion

        #region Properties

        /// <summary>
        /// Backing store for ProjectName, which LoadSqlite uses as a substring filter on WBS_NAME
        /// when ProjectId is empty.
        /// </summary>
        private string _projectName { get; set; }
        /// <summary>
        /// Gets or sets the project name.
        /// </summary>
        /// <value>
        /// The project name.
        /// </value>
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }

        /// <summary>
        /// Backing store for ProjectId, which holds a comma-separated id list such as "1,2,3" and
        /// takes precedence over ProjectName as a filter.
        /// </summary>
        private string _projectId { get; set; }
        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>
        /// The project identifier.
        /// </value>
        public string ProjectId
        {
            get { return _projectId; }
            set { _projectId = value; }
        }

        /// <summary>
        /// The MPP loaded projects
        /// </summary>
        private Dictionary<string, KeyValuePair<string, Project>> mppLoadedProjects =
            new Dictionary<string, KeyValuePair<string, Project>>();

        /// <summary>
        /// The SQL loaded projects
        /// </summary>
        private Dictionary<string, KeyValuePair<string, List<ProjectsItem>>> sqlLoadedProjects =
            new Dictionary<string, KeyValuePair<string, List<ProjectsItem>>>();

        /// <summary>
        /// The activities dictioanry
        /// </summary>
        private Dictionary<string, IEnumerable<ActivitiesItem>> activitiesDictioanry =
            new Dictionary<string, IEnumerable<ActivitiesItem>>();

        /// <summary>
        /// The resource assignment dictionary
        /// </summary>
        private Dictionary<string, IEnumerable<ProjectTask>> projectTaskDictioanry =
            new Dictionary<string, IEnumerable<ProjectTask>>();

        #endregion

        #region public Methods

        /// <summary>
        /// The logger is the only dependency, and it is used only in the catch block of
        /// GetSqlLiteTableData.
        /// </summary>
        public ProjectReaderService(ILoggerFacade _logger)
        {
            logger = _logger;
        }

        /// <summary>
        /// Gets the SQL lite table data.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        /// <returns></returns>
        public List<ProjectsItem> GetSqlLiteTableData(string filepath)
        {
            // Returns null when the path is empty, the file is missing or the file is zero bytes
            // long, and returns an empty list when anything throws, so callers can tell the two
            // cases apart.
            try
            {
                if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
                {
                    var fileInfo = new FileInfo(filepath);
                    if (fileInfo.Length > 0)
                    {
                        // The work runs on the thread pool, but task.Result below blocks until it
                        // finishes. A failure inside it surfaces as an AggregateException, which
                        // the catch below logs.
                        var task = Task.Run(() =>
                        {
                            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + filepath))
                            {
                                // For any other role the task returns ProjectId unchanged, so a
                                // caller-supplied id list or an empty value passes through to
                                // LoadSqlite.
                                if (PortfolioUser.UserRole == Role.OrganizerUser)
                                {
                                    // A NULL parent_proj_id selects only top-level projects, so
                                    // child projects never enter the id filter for organizer
                                    // users.
                                    string query = "Select Proj_ID from project where parent_proj_id IS NULL";
                                    conn.Open();
                                    SQLiteCommand cmd = new SQLiteCommand(query, conn);
                                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                                    {
                                        ProjectId = string.Empty;
                                        while (dr.Read())
                                        {
                                            // ProjectId is reset before reading, so only ids from
                                            // this database are kept. Three top-level projects
                                            // give "1,2,3," here.
                                            ProjectId += dr["Proj_Id"] + ",";
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(ProjectId))
                                    {
                                        // Drops the single trailing comma left by the loop, so
                                        // "1,2,3," becomes "1,2,3" and Split in LoadSqlite yields
                                        // no empty id.
                                        if (ProjectId.Contains(","))
                                        {
                                            ProjectId = ProjectId.Remove(ProjectId.LastIndexOf(","), 1);
                                        }
                                        return ProjectId;
                                    }
                                    return ProjectId;
                                }
                                return ProjectId;
                            }
                        });
                        // Stores the collected ids before LoadSqlite runs, because LoadSqlite
                        // reads ProjectId to choose its filter.
                        ProjectId = task.Result;
                        return LoadSqlite(filepath);
                    }
                }

            }
            catch (Exception e)
            {
                // Swallows the failure after logging it and hands back an empty list so the caller
                // can keep going.
                logger.Log(e.ToString(), Category.Exception, Priority.High);
                return new List<ProjectsItem>();
            }
            return null;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds one query over the WBS table, picks a filter from the shared properties, maps
        /// each row to a ProjectsItem and clears the filters afterwards.
        /// </summary>
        private List<ProjectsItem> LoadSqlite(string filepath)
        {
            List<ProjectsItem> rtnData = new List<ProjectsItem>();

            // An organizer user whose file has no top-level projects gets an empty list without
            // any query being run.
            if (PortfolioUser.UserRole == Role.OrganizerUser && string.IsNullOrEmpty(ProjectId))
            {
                return rtnData;
            }

            string connectionInfo = "Data Source=" + filepath;
            using (SQLiteConnection conn = new SQLiteConnection(connectionInfo))
            {
                // The LEFT JOINs keep every WBS row even when it has no project, summary, calendar
                // or category match, so many columns below can be DBNull and are checked one by
                // one.
                string query = "SELECT a.WBS_ID, a.PROJ_ID, b.PROJ_SHORT_NAME,b.Project_Flag, a.WBS_NAME, b.PLAN_START_DATE, b.SCD_END_DATE, s.Act_Start_Date, s.Act_End_Date, b.PLAN_END_DATE, s.TOTAL_DRTN_HR_CNT, s.REMAIN_DRTN_HR_CNT,";

                query += " s.ACT_DRTN_HR_CNT, b.ADD_BY_NAME, b.ADD_DATE,b.UPDATE_DATE, b.LAST_RECALC_DATE, a.ORIG_COST, a.PARENT_WBS_ID, s.BASE_START_DATE, s.BASE_END_DATE, s.BASE_DRTN_HR_CNT, s.TOTAL_FLOAT_HR_CNT,";

                query += " s.ACT_WORK_COST, s.ACT_WORK_QTY, s.ACT_MAT_COST, s.ACT_EQUIP_COST, s.ACT_EQUIP_QTY, s.ACT_EXPENSE_COST, s.BASE_WORK_COST, s.BASE_WORK_QTY,";

                query += " s.BASE_MAT_COST, s.BASE_EQUIP_COST, s.BASE_EQUIP_QTY, s.BASE_EXPENSE_COST, b.CLNDR_ID, c.CLNDR_NAME, pt.PROJ_CATG_TYPE, pv.PROJ_CATG_NAME";

                query += " FROM PROJWBS a Left JOIN PROJECT b ON a.PROJ_ID = b.PROJ_ID Left JOIN sumtask s ON s.PROJ_ID = a.PROJ_ID Left JOIN Calendar c ON c.CLNDR_ID = b.CLNDR_ID";

                query += " Left JOIN ProjPCat pc ON pc.PROJ_ID = b.PROJ_ID Left JOIN PCATTYPE pt ON pt.PROJ_CATG_TYPE_ID = pc.PROJ_CATG_TYPE_ID Left JOIN PCatVal pv ON pv.PROJ_CATG_ID = pc.PROJ_CATG_ID";

                var parameters = new List<SQLiteParameter>();
                if (!string.IsNullOrEmpty(ProjectId))
                {
                    // Each id becomes its own parameter, for example "1, 2" gives @projId0 = "1"
                    // and @projId1 = "2", so ids are never pasted into the SQL text.
                    var ids = ProjectId.Split(',');
                    var parameterNames = new List<string>();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        string parameterName = "@projId" + i;
                        parameterNames.Add(parameterName);
                        parameters.Add(new SQLiteParameter(parameterName, ids[i].Trim()));
                    }
                    // GROUP BY WBS_ID keeps one row per WBS node, so two projects sharing a name
                    // stay separate records; joined columns with several matches still come from
                    // whichever row SQLite picks.
                    query += " where b.ORIG_PROJ_ID is NULL AND a.PROJ_NODE_FLAG = 'Y' AND a.PROJ_ID IN (" + string.Join(",", parameterNames) + ") GROUP BY  a.WBS_ID ORDER BY a.SEQ_NUM";
                }
                else if (!string.IsNullOrEmpty(ProjectName))
                {
                    // The value is wrapped in % wildcards, so "Bridge" matches any WBS_NAME that
                    // contains that text.
                    parameters.Add(new SQLiteParameter("@projectName", "%" + ProjectName + "%"));
                    query += " where b.ORIG_PROJ_ID is NULL AND a.PROJ_NODE_FLAG = 'Y' AND a.WBS_NAME like @projectName GROUP BY  a.WBS_ID ORDER BY a.SEQ_NUM";
                }
                else
                {
                    // With neither filter set, the query returns every WBS row flagged 'Y' whose
                    // project has a NULL ORIG_PROJ_ID.
                    query += " where b.ORIG_PROJ_ID is NULL AND a.PROJ_NODE_FLAG = 'Y' GROUP BY  a.WBS_ID ORDER BY a.SEQ_NUM";
                }

                SQLiteCommand command = new SQLiteCommand(query, conn);
                // The parameter list is empty in the unfiltered branch, and adding an empty range
                // leaves the command unchanged.
                command.Parameters.AddRange(parameters.ToArray());

                conn.Open();
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ProjectsItem projectData = new ProjectsItem();
                        // WBS_ID and PROJ_ID are converted without a DBNull check, unlike the
                        // nullable columns below.
                        projectData.Wbs_Project_Id = Convert.ToInt32(reader["WBS_ID"]);
                        // A missing calendar maps to 0 rather than null.
                        projectData.Calendar_ID = reader["CLNDR_ID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["CLNDR_ID"]);
                        projectData.Calendar_Name = reader["CLNDR_NAME"].ToString();
                        projectData.Project_Category_Type = reader["PROJ_CATG_TYPE"].ToString();
                        projectData.Project_Location = reader["PROJ_CATG_NAME"].ToString();
                        projectData.Proj_Id = Convert.ToInt32(reader["PROJ_ID"]);
                        projectData.ProjectFlag = reader["Project_Flag"].ToString();
                        projectData.Project_ID = reader["PROJ_SHORT_NAME"].ToString();
                        projectData.Project_Name = reader["WBS_NAME"].ToString();

                        var plannedStart = reader["PLAN_START_DATE"] != DBNull.Value
                            ? (DateTime?)reader["PLAN_START_DATE"]
                            : null;

                        // Despite its name, this variable holds SCD_END_DATE, the scheduled
                        // finish.
                        var scheduleStart = reader["SCD_END_DATE"] != DBNull.Value
                            ? (DateTime?)reader["SCD_END_DATE"]
                            : null;

                        var actualStart = reader["Act_Start_Date"] != DBNull.Value
                            ? (DateTime?)reader["Act_Start_Date"]
                            : null;

                        var actualFinish = reader["Act_End_Date"] != DBNull.Value
                           ? (DateTime?)reader["Act_End_Date"]
                           : null;

                        var baseStart = reader["BASE_START_DATE"] != DBNull.Value
                         ? (DateTime?)reader["BASE_START_DATE"]
                         : null;

                        var baseFinish = reader["BASE_END_DATE"] != DBNull.Value
                           ? (DateTime?)reader["BASE_END_DATE"]
                           : null;

                        // The start date is chosen in order actual, then baseline, then planned;
                        // for example a NULL actual start with a baseline of 1 March gives 1
                        // March.
                        if (actualStart.HasValue)
                        {
                            projectData.Planned_Start_Date = actualStart;
                        }
                        else
                        {
                            if (baseStart.HasValue)
                            {
                                projectData.Planned_Start_Date = baseStart;
                            }
                            else
                            {
                                projectData.Planned_Start_Date = plannedStart;
                            }
                        }

                        // Without an actual finish, both branches give the SCD_END_DATE value,
                        // because the baseline is used only when it equals that value.
                        if (actualFinish.HasValue)
                        {
                            projectData.Scheduled_Finish_Date = actualFinish;
                        }
                        else
                        {
                            if (baseFinish.HasValue && baseFinish == scheduleStart)
                            {
                                projectData.Scheduled_Finish_Date = baseFinish;
                            }
                            else
                            {
                                projectData.Scheduled_Finish_Date = scheduleStart;
                            }
                        }

                        // Both branches give the same value as actualStart, which is null when the
                        // column is DBNull.
                        projectData.Actual_Start = reader["Act_Start_Date"] != DBNull.Value ? (DateTime)reader["Act_Start_Date"] : actualStart;

                        projectData.Actual_Finish = reader["Act_End_Date"] != DBNull.Value ? (DateTime)reader["Act_End_Date"] : actualFinish;
                        projectData.Must_Finish_By = reader["PLAN_END_DATE"] != DBNull.Value ? (DateTime?)reader["PLAN_END_DATE"] : null;
                        // Missing hour counts become 0, so durations are never null.
                        projectData.At_Completion_Duration = reader["TOTAL_DRTN_HR_CNT"] == DBNull.Value
                            ? 0
                            : Convert.ToDouble(reader["TOTAL_DRTN_HR_CNT"]);
                        projectData.Remaining_Duration = reader["REMAIN_DRTN_HR_CNT"] == DBNull.Value
                            ? 0
                            : Convert.ToDouble(reader["REMAIN_DRTN_HR_CNT"]);
                        projectData.Actual_Duration = reader["ACT_DRTN_HR_CNT"] == DBNull.Value
                            ? 0 : Convert.ToDouble(reader["ACT_DRTN_HR_CNT"]);
                        projectData.Added_By = reader["ADD_BY_NAME"].ToString();
                        projectData.Date_Added = reader["ADD_DATE"] != DBNull.Value ? (DateTime?)reader["ADD_DATE"] : null;
                        projectData.Data_Date = reader["LAST_RECALC_DATE"] != DBNull.Value ? (DateTime?)reader["LAST_RECALC_DATE"] : null;
                        projectData.Original_Budget = reader["ORIG_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(reader["ORIG_COST"]);
                        projectData.Parent_WBS = reader["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["PARENT_WBS_ID"]);
                        projectData.Baseline_Start_Date = baseStart;
                        projectData.Baseline_Finish_Date = baseFinish;
                        projectData.Baseline_Duration = reader["BASE_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(reader["BASE_DRTN_HR_CNT"]);
                        projectData.Total_Float = reader["TOTAL_FLOAT_HR_CNT"] == DBNull.Value
                            ? 0
                            : Convert.ToDecimal(reader["TOTAL_FLOAT_HR_CNT"]);
                        // Costs are rounded to two places with midpoint away from zero; the labor
                        // quantity on the next line is rounded to a whole number, so 7.5 becomes
                        // 8.
                        projectData.Actual_Labor_Cost = Math.Round((reader["ACT_WORK_COST"] == DBNull.Value ? 0 : Convert.ToDouble(reader["ACT_WORK_COST"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Actual_Labor_Unit = Math.Round((reader["ACT_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(reader["ACT_WORK_QTY"])), 0, MidpointRounding.AwayFromZero);
                        projectData.Actual_material_Cost = reader["ACT_MAT_COST"] == DBNull.Value ? 0 : Convert.ToDouble(reader["ACT_MAT_COST"]);
                        projectData.Actual_Non_Labour_Cost = Math.Round((reader["ACT_EQUIP_COST"] == DBNull.Value ? 0 : Convert.ToDouble(reader["ACT_EQUIP_COST"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Actual_Non_Labour_Unit = reader["ACT_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(reader["ACT_EQUIP_QTY"]);
                        projectData.Actual_Expense_Cost = Math.Round((reader["ACT_EXPENSE_COST"] == DBNull.Value ? 0 : Convert.ToDouble(reader["ACT_EXPENSE_COST"])), 2, MidpointRounding.AwayFromZero);
                        projectData.LastUpdated = reader["UPDATE_DATE"] != DBNull.Value ? (DateTime?)reader["UPDATE_DATE"] : null;
                        // This column goes through decimal, so 10.125 rounds to exactly 10.13.
                        projectData.Budget_Labor_Cost = Math.Round((reader["BASE_WORK_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(reader["BASE_WORK_COST"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Budget_Labor_Unit = Math.Round((reader["BASE_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(reader["BASE_WORK_QTY"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Budget_Material_Cost = Math.Round((reader["BASE_MAT_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(reader["BASE_MAT_COST"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Budget_Non_Labor_cost = Math.Round((reader["BASE_EQUIP_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(reader["BASE_EQUIP_COST"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Budget_Non_Labor_Unit = Math.Round((reader["BASE_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(reader["BASE_EQUIP_QTY"])), 2, MidpointRounding.AwayFromZero);
                        projectData.Budget_Expense_Cost = Math.Round((reader["BASE_EXPENSE_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(reader["BASE_EXPENSE_COST"])), 2, MidpointRounding.AwayFromZero);

                        rtnData.Add(projectData);
                    }
                }
            }
            // Clears both filters so the next call starts unfiltered unless the caller or the
            // organizer lookup sets them again.
            ProjectId = ProjectName = string.Empty;
            return rtnData;
        }
        #endregion


    }
}
