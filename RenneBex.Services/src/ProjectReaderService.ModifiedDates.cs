using Aspose.Tasks;
using Newtonsoft.Json;
using Prism.Logging;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        #region private methods

        // Private Methods Implementation

        private void GetDate(DataTable dtDate, TaskTable ProjectTask)
        {
            // Only the first row whose WBS_ID matches is used, and the loop stops there, so any
            // later rows with the same WBS_ID are ignored.
            foreach (DataRow dr in dtDate.Rows)
            {
                if (ProjectTask.WbsID == Convert.ToInt32(dr["WBS_ID"]))
                {
                    DateTime? actstart = dr["ACT_START_DATE"] != System.DBNull.Value ? Convert.ToDateTime(dr["ACT_START_DATE"]) : (DateTime?)null;
                    DateTime? tarstart = dr["TARGET_START_DATE"] != System.DBNull.Value ? Convert.ToDateTime(dr["TARGET_START_DATE"]) : (DateTime?)null;
                    DateTime? actend = dr["ACT_END_DATE"] != System.DBNull.Value ? Convert.ToDateTime(dr["ACT_END_DATE"]) : (DateTime?)null;
                    DateTime? taregt = dr["TARGET_END_DATE"] != System.DBNull.Value ? Convert.ToDateTime(dr["TARGET_END_DATE"]) : (DateTime?)null;
                    // The actual date, when present, is passed together with the target date so
                    // the helper can choose between them.
                    var startDate = GetActivityStartDate(actstart, tarstart);
                    var finishDate = GetActivityFinishDate(actend, taregt);

                    // Start and Finish are stored in UTC while ScheduledStart and ScheduledFinish
                    // keep the unconverted values; a null date stays null in both.
                    ProjectTask.Start = startDate == null ? startDate : startDate.Value.ToUniversalTime();
                    ProjectTask.Finish = finishDate == null ? finishDate : finishDate.Value.ToUniversalTime();
                    ProjectTask.ActualStart = actstart;
                    ProjectTask.ActualFinish = actend;
                    ProjectTask.ScheduledStart = startDate;
                    ProjectTask.ScheduledFinish = finishDate;
                    break;
                }
            }

        }

        private static void GetBaseLineSQL(SqlConnection primaverasqlconn, int SUM_BASE_PROJ_ID, TaskTable ProjectTask, string TaskCode)
        {
            // Baseline dates are the target dates of the task with the same code in the summary
            // baseline project.
            string activitydate = "SELECT TASK_CODE, TARGET_START_DATE,TARGET_END_DATE FROM TASK where PROJ_ID = @ProjId AND TASK_CODE = @TaskCode";

            // CommandTimeout of 0 lets the query run without a time limit.
            SqlCommand activitydatecmd = new SqlCommand(activitydate, primaverasqlconn) { CommandTimeout = 0 };
            activitydatecmd.Parameters.AddWithValue("@ProjId", SUM_BASE_PROJ_ID);
            // A null task code is sent as DBNull, so "TASK_CODE = NULL" matches no rows and the
            // baseline dates are left as they were.
            activitydatecmd.Parameters.AddWithValue("@TaskCode", (object)TaskCode ?? DBNull.Value);

            SqlDataAdapter sqldtactivitydate = new SqlDataAdapter(activitydatecmd);
            SqlCommandBuilder cmdbuilder = new SqlCommandBuilder(sqldtactivitydate);

            DataTable activitydatedt = new DataTable();
            sqldtactivitydate.Fill(activitydatedt);

            foreach (DataRow drtask in activitydatedt.Rows) //Start of task loop
            {
                string ActivityCode = drtask["TASK_CODE"].ToString();
                // If several rows match, the last one read sets the baseline dates.
                if (ActivityCode == TaskCode)
                {
                    // A DBNull target date becomes a null baseline date rather than throwing.
                    ProjectTask.BaselineStartDate = drtask["TARGET_START_DATE"] != DBNull.Value ? (DateTime?)drtask["TARGET_START_DATE"] : default(DateTime?);
                    ProjectTask.BaselineFinishDate = drtask["TARGET_END_DATE"] != DBNull.Value ? (DateTime?)drtask["TARGET_END_DATE"] : default(DateTime?);
                }
            }
        }

        /// <summary>
        /// Builds one resource row for an activity; the numeric unit, rate and factor fields are
        /// stored as strings, and ProjectID is taken from the activity, not the resource.
        /// </summary>
        private static ResourceTable MapResourceDetails(TaskTable tblActivity, ResourcesModel resourceItem)
        {
            return new ResourceTable()
            {
                Tasks = tblActivity,
                Role_Id = resourceItem.Role_Id,
                Calendar = resourceItem.Calendar,
                Calendar_Id = resourceItem.Calendar_Id,
                Cost_Unit_Of_Resource = resourceItem.Cost_Unit_Of_Resource,
                Currency = resourceItem.Currency,
                Default_Units = resourceItem.Default_Units.ToString(),
                Email_Address = resourceItem.Email_Address,
                Employee_Code = resourceItem.Employee_Code,
                Max_Units = resourceItem.Max_Units.ToString(),
                Office_Phone = resourceItem.Office_Phone,
                OverTime_Factor = resourceItem.OverTime_Factor.ToString(),
                Parent_Resource_Id = resourceItem.Parent_Resource_Id,
                Primary_Role = resourceItem.Primary_Role,
                Resource_Code = resourceItem.Resource_Code,
                Resource_ID = resourceItem.Resources_ID,
                Resource_Name = resourceItem.Resource_Name,
                Resource_Start = resourceItem.Resource_Start,
                Resource_Type = resourceItem.Resource_Type,
                Standard_Rate = resourceItem.Standard_Rate.ToString(),
                Title = resourceItem.Title,
                Unit_Of_Measure = resourceItem.Unit_Of_Measure,
                ProjectID = tblActivity.ProjGUID
            };
        }

        /// <summary>
        /// Method to Get the Latest Modified Project Id
        /// </summary>
        /// <param name="projItem"></param>
        /// <returns></returns>
        public int GetNewlyAddedProjectId(ProjectsItem projItem)
        {
            int proj_id = 0;

            try
            { 
                var connectionString = "Data Source=" + projItem.SQLitePath + ";";

                // MAX without GROUP BY returns a single row; SQLite fills proj_id from the row
                // holding the maximum update_date, so this gives the most recently updated
                // project.
                string query = "SELECT Max(update_date) as last_user_update , proj_id FROM  PROJECT";
                using (var con = new System.Data.SQLite.SQLiteConnection(connectionString))
                {
                    con.Open();

                    if (con.State == ConnectionState.Open)
                    {
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(query, con))
                        {
                            System.Data.SQLite.SQLiteDataReader dataReader = cmd.ExecuteReader();

                            while (dataReader.Read())
                            {
                                // The date is read but not returned.
                                DateTime? lastModified = dataReader["last_user_update"] != System.DBNull.Value ? Convert.ToDateTime(dataReader["last_user_update"]) : (DateTime?)null;
                                // Returns 0 when the table is empty or the query fails, so callers
                                // cannot tell "no project" apart from an error.
                                proj_id = Convert.ToInt32(dataReader["proj_id"]);
                            }
                        }
                    }

                    con.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Log("Inside GetNewlyAddedProjectId : " + Environment.NewLine + ex.ToString()
                    + Environment.NewLine + "StackTrace : " + ex.StackTrace
                    + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }

            return proj_id;
        }

        public DateTime? GetLastModifiedTimeSQLite(ProjectsItem projItem)
        {
            DateTime? lastModified = null;
            try
            {
                var connectionString = "Data Source=" + projItem.SQLitePath + ";";
                string query = string.Format("SELECT MAX(update_date) as last_user_update  FROM  PROJECT");

                // The helper logs its own exceptions and returns the null passed in, so an empty
                // PROJECT table or a failed read both give null.
                return GetSQLiteModifiedDate(lastModified, connectionString, query);
            }
            catch (Exception ex)
            {
                logger.Log("Inside GetLastModifiedTimeSQLite : " + Environment.NewLine + ex.ToString()
                    + Environment.NewLine + "StackTrace : " + ex.StackTrace
                    + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }

            return lastModified;
        }

        private DateTime? GetSqliteMaxDate(string connectionString, string query, string querytask, string queryprojWBS, string queryprojCodes,
            DateTime? lastModified, DateTime? lastModifiedProject, DateTime? lastModifiedTask, DateTime? lastModifiedProjWBS, DateTime? lastModifiedProjCodes)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(connectionString))
            {
                con.Open();

                if (con.State == ConnectionState.Open)
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(query, con))
                    {
                        // Each of the four queries must return a single scalar; DBNull from MAX on
                        // an empty table becomes null and is left out of the comparison.
                        var lastmodFromProject = cmd.ExecuteScalar();
                        lastModifiedProject = lastmodFromProject != System.DBNull.Value ? Convert.ToDateTime(lastmodFromProject) : (DateTime?)null;
                    }
                    using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(querytask, con))
                    {
                        var lastmodFromTask = cmd.ExecuteScalar();
                        lastModifiedTask = lastmodFromTask != System.DBNull.Value ? Convert.ToDateTime(lastmodFromTask) : (DateTime?)null;
                    }
                    using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(queryprojWBS, con))
                    {
                        var lastmodFromProjWBS = cmd.ExecuteScalar();
                        lastModifiedProjWBS = lastmodFromProjWBS != System.DBNull.Value ? Convert.ToDateTime(lastmodFromProjWBS) : (DateTime?)null;
                    }
                    using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(queryprojCodes, con))
                    {
                        var lastmodFromProjCodes = cmd.ExecuteScalar();
                        lastModifiedProjCodes = lastmodFromProjCodes != System.DBNull.Value ? Convert.ToDateTime(lastmodFromProjCodes) : (DateTime?)null;
                    }
                }
                // The latest of the non-null project, task, WBS and code dates wins, for example 2
                // March from TASK beats 1 March from PROJECT; if all are null, the lastModified
                // passed in is returned.
                con.Close();

                List<DateTime> maxMinDate = new List<DateTime>();

                if (lastModifiedProject != null)
                    maxMinDate.Add(lastModifiedProject.Value);
                if (lastModifiedTask != null)
                    maxMinDate.Add(lastModifiedTask.Value);
                if (lastModifiedProjWBS != null)
                    maxMinDate.Add(lastModifiedProjWBS.Value);
                if (lastModifiedProjCodes != null)
                    maxMinDate.Add(lastModifiedProjCodes.Value);

                if (maxMinDate.Count == 0)
                    return lastModified;

                return maxMinDate.Max();
            }
        }
        private static DateTime? GetMaxDate(DateTime? lastModified, DateTime? lastModifiedProject, DateTime? lastModifiedTask, DateTime? lastModifiedProjWBS, DateTime? lastModifiedProjCodes)
        {
            // Same rule as the SQLite variant: the maximum of the dates that are present,
            // otherwise the fallback value.
            List<DateTime> maxMinDate = new List<DateTime>();

            if (lastModifiedProject != null)
                maxMinDate.Add(lastModifiedProject.Value);
            if (lastModifiedTask != null)
                maxMinDate.Add(lastModifiedTask.Value);
            if (lastModifiedProjWBS != null)
                maxMinDate.Add(lastModifiedProjWBS.Value);
            if (lastModifiedProjCodes != null)
                maxMinDate.Add(lastModifiedProjCodes.Value);

            if (maxMinDate.Count == 0)
                return lastModified;

            return maxMinDate.Max();
        }


        private DateTime? GetSQLiteModifiedDate(DateTime? lastModified, string connectionString, string query)
        {
            try
            {
                using (var con = new System.Data.SQLite.SQLiteConnection(connectionString))
                {
                    con.Open();

                    if (con.State == ConnectionState.Open)
                    {
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(query, con))
                        {
                            var lastmod = cmd.ExecuteScalar();
                            lastModified = lastmod != System.DBNull.Value ? Convert.ToDateTime(lastmod) : (DateTime?)null;
                        }
                    }
                    con.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Log("Inside GetSQLiteModifiedDate : " + Environment.NewLine + ex.ToString()
                    + Environment.NewLine + "StackTrace : " + ex.StackTrace
                    + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
            return lastModified;
        }

        public DateTime? GetLastModifiedTimeXer(ProjectsItem projItem)
        {
            DateTime? lastModified = null;
            try
            {
                var dataTableCollection = GetXerTableCollection(projItem);

                var table = dataTableCollection.Where(t => t.TableName == "PROJECT").FirstOrDefault();
                var taskTable = dataTableCollection.Where(t => t.TableName == "TASK").FirstOrDefault();
                var taskProjWBS = dataTableCollection.Where(t => t.TableName == "PROJWBS").FirstOrDefault();
                var taskProjCodes = dataTableCollection.Where(t => t.TableName == "ACTVTYPE").FirstOrDefault();

                // Primary keys are set on the cached tables, so they apply to every later reader
                // of the same file; tables without the key column are left unkeyed.
                if (taskTable != null)
                    if (taskTable.Columns.Contains("task_id"))
                        taskTable.PrimaryKey = new DataColumn[] { taskTable.Columns["task_id"] };
                if (taskProjWBS != null)
                    if (taskProjWBS.Columns.Contains("wbs_id"))
                        taskProjWBS.PrimaryKey = new DataColumn[] { taskProjWBS.Columns["wbs_id"] };
                if (table != null)
                    if (table.Columns.Contains("proj_id"))
                        table.PrimaryKey = new DataColumn[] { table.Columns["proj_id"] };
            }
            catch (Exception ex)
            {
                logger.Log("Inside GetLastModifiedTimeXer : " + Environment.NewLine + ex.ToString()
                    + Environment.NewLine + "StackTrace : " + ex.StackTrace
                    + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
            // No date is worked out from the tables, so this returns null unless an exception path
            // changes it.
            return lastModified;
        }

        public List<DataTable> GetXerTableCollection(ProjectsItem projItem)
        {
            List<DataTable> dataTableCollection = null;
            // Parsed tables are cached per file path for the lifetime of the mapper, so a file is
            // read from disk only once; later changes to the same path are not seen until the
            // cache entry is removed.
            if (XerToDataTableMapper.XerTables.ContainsKey(projItem.Path))
                dataTableCollection = XerToDataTableMapper.XerTables[projItem.Path];
            else
            {
                dataTableCollection = new List<DataTable>();

                // The first line of the file is skipped as a header; only lines tagged %T, %F and
                // %R after it are read, and any other tag is ignored.
                string[] content = System.IO.File.ReadAllLines(projItem.Path);
                DataTable currentDT = null;

                foreach (var line in content.Skip(1))
                {
                    var columns = line.Split('\t');
                    var firstColumn = columns.FirstOrDefault();
                    if (firstColumn == "%T")
                    {
                        // A %T line starts a new table named by its last tab-separated field, and
                        // the following %F and %R lines fill that table until the next %T.
                        currentDT = new DataTable();
                        currentDT.TableName = columns.LastOrDefault();
                        dataTableCollection.Add(currentDT);
                    }
                    else
                        if (firstColumn == "%F")
                        {
                            foreach (var col in columns.Skip(1))
                            {
                                // Column order comes from the %F line, and each %R row is added by
                                // position, so every value in a row must line up with those
                                // columns.
                                currentDT.Columns.Add(col);
                            }
                        }
                        else
                            if (firstColumn == "%R")
                            {
                                // A %R or %F line that comes before any %T leaves currentDT null
                                // and throws here.
                                currentDT.Rows.Add(columns.Skip(1).ToArray());
                            }
                }
                // Add throws if the same path is added twice, which can only happen if two callers
                // parse one file at the same time.
                XerToDataTableMapper.XerTables.Add(projItem.Path, dataTableCollection);
            }
            return dataTableCollection;
        }

#if UNUSED_MISSING_APISERVICE // uncalled; ApiService and AppConstants exist nowhere: left out of the build
        public async Task<string> LoadModelProjectAsync(string filepath)
        {
            return await GetProjects(true, filepath);
        }

        public async Task<string> LoadModelProjectAsync(string connectionString, bool isSqlite)
        {
            // The isSqlite argument is not used; both overloads send the path or connection string
            // to the same request, with the flag set differently.
            return await GetProjects(false, connectionString);
        }

        public async Task<string> GetProjects(bool IsSQLite, string path)
        {
            var response = await ApiService.GetResponse(AppConstants.TODELETE_LoadProjects, path);
            return response;
        }
#endif


        public KeyValuePair<string, Dictionary<string, DateTime>> GetLastModifiedDateForProjects(ProjectsItem projItem)
        {
            Dictionary<string, DateTime> lastModifiedProjects = new Dictionary<string, DateTime>();
            string proj_id = string.Empty;

            // SQLite results are keyed by the file path, MSP results by the connection string; any
            // other project type returns an empty dictionary under an empty key.
            if (projItem.ProjectType == ProjectTypes.P6_SQLite)
            {
                // The bare path is wrapped into a connection string here, and the caller gets the
                // plain path back as the key.
                proj_id = "Data Source=" + projItem.SQLitePath;
                lastModifiedProjects = GetLastModifiedDateForSqliteProjects(proj_id);

                return new KeyValuePair<string, Dictionary<string, DateTime>>(projItem.SQLitePath, lastModifiedProjects);
            }
            else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
            {
                proj_id = GetConnectionStringSQL(projItem);
                lastModifiedProjects = GetLastModifiedDateForSqlProjects(proj_id);

                return new KeyValuePair<string, Dictionary<string, DateTime>>(proj_id, lastModifiedProjects);
            }

            return new KeyValuePair<string, Dictionary<string, DateTime>>(proj_id, lastModifiedProjects);
        }

        private Dictionary<string, DateTime> GetLastModifiedDateForSqliteProjects(string connectionString)
        {
            Dictionary<string, DateTime> lastModifiedProjects = new Dictionary<string, DateTime>();
            try
            {
                string query = "SELECT proj_id as ProjectId, update_date as UpdatedDate FROM PROJECT";
                using (var con = new System.Data.SQLite.SQLiteConnection(connectionString))
                {

                    var scmd = new System.Data.SQLite.SQLiteCommand(query, con);
                    con.Open();

                    using (System.Data.SQLite.SQLiteDataReader dataReader = scmd.ExecuteReader())
                    {

                        while (dataReader.Read())
                        {
                            string ProjectId = dataReader["ProjectId"].ToString();
                            // A null update_date throws on conversion, which is caught below and
                            // ends the read, so only the rows read before it are returned.
                            DateTime UpdatedDate = Convert.ToDateTime(dataReader["UpdatedDate"]);
                            // Project ids are compared as strings, and only the first row seen for
                            // a duplicate id is kept.
                            if (!lastModifiedProjects.ContainsKey(ProjectId))
                            {
                                lastModifiedProjects.Add(ProjectId, UpdatedDate);
                            }
                        }
                    }
                    con.Close();

                }
            }
            catch(Exception ex)
            {
                logger.Log("Inside GetLastModifiedDateForSqliteProjects : " + Environment.NewLine + ex.ToString()
                    + Environment.NewLine + "StackTrace : " + ex.StackTrace
                    + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
            return lastModifiedProjects;
        }

        private Dictionary<string, DateTime> GetLastModifiedDateForSqlProjects(string connectionString)
        {
            Dictionary<string, DateTime> lastModifiedProjects = new Dictionary<string, DateTime>();

            try
            {
                string query = "SELECT proj_id as ProjectId, update_date as UpdatedDate FROM PROJECT";
                using (SqlConnection con = new SqlConnection(connectionString))
                {

                    SqlCommand scmd = new SqlCommand(query, con);
                    con.Open();

                    using (SqlDataReader dataReader = scmd.ExecuteReader())
                    {

                        while (dataReader.Read())
                        {
                            // Same rules as the SQLite reader: the first row per id is kept, and a
                            // conversion failure leaves the rows read so far.
                            string ProjectId = dataReader["ProjectId"].ToString();
                            DateTime UpdatedDate = Convert.ToDateTime(dataReader["UpdatedDate"]);
                            if (!lastModifiedProjects.ContainsKey(ProjectId))
                            {
                                lastModifiedProjects.Add(ProjectId, UpdatedDate);
                            }
                        }
                    }
                    con.Close();

                }
            }
            catch (Exception ex)
            {
                logger.Log("Inside GetLastModifiedDateForSqlProjects : " + Environment.NewLine + ex.ToString()
                    + Environment.NewLine + "StackTrace : " + ex.StackTrace
                    + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }

            return lastModifiedProjects;
        }

        #endregion
    }
}
