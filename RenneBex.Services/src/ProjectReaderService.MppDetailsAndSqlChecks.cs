namespace RenneBex.Services
{
    #region Reference

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Data.SqlClient;
    using System.Linq;
    using Aspose.Tasks;
    using Business.Projects;
    using Infragistics.Controls.Schedules;
    using Prism.Logging;
    using Resources;
    using SQLite.CodeFirst;
    using DataTable = System.Data.DataTable;
    using Project = Aspose.Tasks.Project;

    #endregion

    /// <summary>
    /// File reader service
    /// </summary>
    public partial class ProjectReaderService : IProjectReaderService
    {
        #region Methods
        #region Methods

        /// <summary>
        /// Method that returns a List of predecessor or successor data from given task collection.
        /// </summary>
        /// <param name="successorCollection">Aspose TasKCollection to conver into List.</param>
        /// <param name="asposeProject">It is a project instance.</param>
        /// <param name="isSucessor">IT is a boolean property.</param>
        /// <param name="examinedTask">The task whose successors or predecessors the collection holds.</param>
        /// <returns>Returns a list of PredecessorSuccessrModel based on asosePredessor/Successor Collection.</returns>
        private List<PredecessorSuccessorModel> CreateSuccessorPredecessorData(TaskCollection successorCollection, Project asposeProject, bool isSucessor, Task examinedTask)
        {
            List<PredecessorSuccessorModel> relationships = new List<PredecessorSuccessorModel>();

            foreach (Task asposeTask in successorCollection)
            {
                PredecessorSuccessorModel model = new PredecessorSuccessorModel();
                model.Activity_ID = asposeTask.Get<int>(Tsk.Id).ToString();
                model.Activity_Name = asposeTask.Get(Tsk.Name);
                model.Task_id = asposeTask.Get<int>(Tsk.Id);

                if (asposeTask.Get<int>(Tsk.PercentComplete) < 100)
                {
                    model.Activity_Status = ResourceStrings.Activity_Reader_Status_Late;
                }
                else
                {
                    model.Activity_Status = ResourceStrings.Activity_Reader_Status_Complete;
                }

                foreach (ResourceAssignment assignment in asposeTask.Assignments)
                {
                    string resources = string.Empty;
                    try
                    {
                        string assingnmentString = assignment.ToString();
                        // The resource text is the part after the first ':' in the seventh
                        // ';'-separated segment of the assignment's string form. For example,
                        // "a;b;c;d;e;f;Res: Ann" gives " Ann". If that segment is missing, the
                        // index throws and the catch leaves the text empty, so no resource
                        // matches.
                        string assign_string = assingnmentString.Split(';')[GeneralConstants.AssignmentResourceSegmentIndex];
                        resources = assign_string.Split(':')[GeneralConstants.ResourceNamePartIndex];
                    }
                    catch
                    {
                        resources = string.Empty;
                    }

                    foreach (Resource rsc in asposeProject.Resources)
                    {
                        // The trimmed text is compared with the trimmed resource name, so only the
                        // resource named in the text is added. For example, the text "Ann Lee"
                        // matches "Ann Lee" but not "Ann". The empty-name guard keeps an empty name
                        // from matching an assignment with empty text.
                        if (!string.IsNullOrEmpty(rsc.Get<string>(Rsc.Name)) && resources.Trim() == rsc.Get<string>(Rsc.Name).ToString().Trim())
                        {
                            if (string.IsNullOrEmpty(model.Resource_Name))
                            {
                                model.Resource_Name = rsc.Get<string>(Rsc.Name);
                            }
                            else
                            {
                                // Names are joined with commas and no spaces, in the order of
                                // asposeProject.Resources, not the order of assignments.
                                model.Resource_Name = model.Resource_Name + "," + rsc.Get<string>(Rsc.Name);
                            }
                        }
                    }
                }

                // The NullableBool is cast straight to bool, so the task's critical flag is
                // written as "Y" or "N".
                model.Critical = Convert.ToBoolean((bool)asposeTask.Get<NullableBool>(Tsk.IsCritical)) ? "Y" : "N";
                // Every link in the project is scanned for the one between this task and the
                // examined task. When none matches, Lag stays 0 and Relations is left unset.
                foreach (TaskLink link in asposeProject.TaskLinks)
                {
                    if (isSucessor)
                    {
                        Task succTask = link.SuccTask;
                        // Tasks are matched by Id, not Uid. When isSucessor is true the link's
                        // successor side is compared, otherwise its predecessor side.
                        if (succTask.Get<int>(Tsk.Id).ToString() == asposeTask.Get<int>(Tsk.Id).ToString() && link.PredTask.Get<int>(Tsk.Id) == examinedTask.Get<int>(Tsk.Id))
                        {
                            model.Lag = Convert.ToDouble(link.LinkLag);
                            model.Relations = GetLinkType(link);
                        }
                    }
                    else
                    {
                        Task predTask = link.PredTask;
                        if (predTask.Get<int>(Tsk.Id).ToString() == asposeTask.Get<int>(Tsk.Id).ToString() && link.SuccTask.Get<int>(Tsk.Id) == examinedTask.Get<int>(Tsk.Id))
                        {
                            model.Lag = Convert.ToDouble(link.LinkLag);
                            model.Relations = GetLinkType(link);
                        }
                    }
                }

                // Only a positive lag is scaled. Zero and negative lags keep the raw link value.
                if (model.Lag > 0)
                {
                    // Example: a raw lag of 28800 becomes 2 and 7200 becomes 0.5.
                    model.Lag = model.Lag / 14400d;
                }

                // DateTime.MinValue marks an unset date. It becomes null so that no year-1 date
                // appears in the model.
                model.Start = DateTime.MinValue == asposeTask.Get<DateTime>(Tsk.Start)
                                  ? (DateTime?)null
                                  : asposeTask.Get<DateTime>(Tsk.Start);
                model.Finish = DateTime.MinValue == asposeTask.Get<DateTime>(Tsk.Finish)
                                   ? (DateTime?)null
                                   : asposeTask.Get<DateTime>(Tsk.Finish);
                model.Early_Start = DateTime.MinValue == asposeTask.Get<DateTime>(Tsk.EarlyStart)
                                        ? (DateTime?)null
                                        : asposeTask.Get<DateTime>(Tsk.EarlyStart);
                model.Early_Finish = DateTime.MinValue == asposeTask.Get<DateTime>(Tsk.EarlyFinish)
                                         ? (DateTime?)null
                                         : asposeTask.Get<DateTime>(Tsk.EarlyFinish);
                model.Late_Start = DateTime.MinValue == asposeTask.Get<DateTime>(Tsk.LateStart)
                                       ? (DateTime?)null
                                       : asposeTask.Get<DateTime>(Tsk.LateStart);
                model.Late_Finish = DateTime.MinValue == asposeTask.Get<DateTime>(Tsk.LateFinish)
                                        ? (DateTime?)null
                                        : asposeTask.Get<DateTime>(Tsk.LateFinish);
                model.Free_Float = asposeTask.Get<int>(Tsk.FinishSlack);
                model.Total_Float = asposeTask.Get<int>(Tsk.TotalSlack);
                model.Remaining_Duration = asposeTask.Get<Aspose.Tasks.Duration>(Tsk.RemainingDuration).ToDouble();
                model.WBS_Name = asposeTask.Get(Tsk.Name);
                // This overwrites the Id-based Activity_ID set at the top of the loop, so the
                // stored value is always the task's Uid. Task_id still holds the Id.
                model.Activity_ID = Convert.ToString(asposeTask.Get<int>(Tsk.Uid));
                relationships.Add(model);
            }

            return relationships;
        }

        /// <summary>
        /// Method that returns the of the correspoding link type in single value.
        /// </summary>
        /// <param name="item">Instance of the task link.</param>
        /// <returns>Returns the link type of from the given item.</returns>
        private static string GetLinkType(TaskLink item)
        {
            // Each link type maps to its two-letter code. Any other value falls back to "FS", the
            // same code as FinishStart.
            switch (item.LinkType)
            {
                case TaskLinkType.FinishFinish:
                    return "FF";

                case TaskLinkType.FinishStart:
                    return "FS";

                case TaskLinkType.StartFinish:
                    return "SF";

                case TaskLinkType.StartStart:
                    return "SS";

                default:
                    return "FS";
            }
        }

        /// <summary>
        /// Method that returns a List of Resources Details from given project and taks.
        /// </summary>
        /// <param name="asposeTask">Aspose task instance.</param>
        /// <param name="asposeProject">Aspose project instance.</param>
        /// <param name="activityItem">Infragistics.Controls.Schedules Project task</param>
        /// <returns>Returns the list of ResourceModels from give project and task instace.</returns>
        private List<ResourcesModel> GetResourcesDetailsForMpp(Task asposeTask, Project asposeProject, ProjectTask activityItem)
        {
            List<ResourcesModel> resources = new List<ResourcesModel>();
            // The same split and name-matching rules as in CreateSuccessorPredecessorData decide which
            // resources belong to each assignment. One assignment can add several ResourcesModel
            // entries.
            foreach (ResourceAssignment assignment in asposeTask.Assignments)
            {
                string resourceName = string.Empty;
                try
                {
                    string assignmentString = assignment.ToString();
                    string assign = assignmentString.Split(';')[GeneralConstants.AssignmentResourceSegmentIndex];
                    resourceName = assign.Split(':')[GeneralConstants.ResourceNamePartIndex];
                }
                catch
                {
                    resourceName = string.Empty;
                }

                foreach (Resource rsc in asposeProject.Resources)
                {
                    if (!string.IsNullOrEmpty(rsc.Get<string>(Rsc.Name)) && resourceName.Trim() == rsc.Get<string>(Rsc.Name).Trim())
                    {
                        // PrimaryResourceName and ResourceID are appended to, never reset, so they
                        // also keep whatever activityItem already held before this call.
                        if (string.IsNullOrEmpty(activityItem.PrimaryResourceName))
                        {
                            activityItem.PrimaryResourceName = rsc.Get<string>(Rsc.Name);
                        }
                        else
                        {
                            activityItem.PrimaryResourceName = activityItem.PrimaryResourceName + "," + rsc.Get<string>(Rsc.Name);
                        }

                        if (string.IsNullOrEmpty(activityItem.ResourceID))
                        {
                            activityItem.ResourceID = rsc.Get<int>(Rsc.Id).ToString();
                        }
                        else
                        {
                            activityItem.ResourceID = activityItem.ResourceID + "," + rsc.Get<int>(Rsc.Id).ToString();
                        }

                        // A resource that matches several assignments is added once for each
                        // match.
                        resources.Add(new ResourcesModel
                        {
                            Resource_Name = rsc.Get<string>(Rsc.Name),
                            Resources_ID = rsc.Get<int>(Rsc.Id),
                            Employee_Code = rsc.Get<string>(Rsc.Code),
                            Standard_Rate = rsc.Get<decimal>(Rsc.StandardRate),
                            Max_Units = rsc.Get<double>(Rsc.MaxUnits),
                            Calendar = rsc.Get<Calendar>(Rsc.Calendar)?.BaseCalendar?.Name,
                            Resource_Start = rsc.Get<DateTime>(Rsc.Start),
                            Resource_Type = rsc.Get<ResourceType>(Rsc.Type).ToString(),
                            OverTime_Factor = rsc.Get<decimal>(Rsc.OvertimeRate),
                            Email_Address = rsc.Get<string>(Rsc.EMailAddress),
                            Default_Units = rsc.Get<double>(Rsc.PeakUnits),
                            Office_Phone = rsc.Get<string>(Rsc.Phonetics),
                            Cost_Unit_Of_Resource = rsc.Get<CostAccrualType>(Rsc.AccrueAt).ToString(),
                            Currency = rsc.Get<string>(Rsc.WindowsUserAccount),

                            // Currency this meta data not available, so bind windows user account meta data.
                            Primary_Role = rsc.Get<string>(Rsc.AssignmentOwner),

                            // Primary_Role This meta data not available, so bind assignment owner meta data.
                            Title = rsc.Get<string>(Rsc.MaterialLabel),

                            // Title This meta data not available, so bind MaterialLabel meta data.
                            Unit_Of_Measure = rsc.Get<int>(Rsc.Uid),

                            // Unit_Of_Measure This meta data not available, so bind Uid(User ID) meta data.
                            Resource_Code = rsc.Get<string>(Rsc.Initials)

                            // Resource_Code This meta data not available, so bind Initials meta data.
                        });
                    }
                }
            }

            // Each name is prefixed with a comma, so the list is built as ",A,B".
            foreach (ResourcesModel item in resources)
            {
                if (!string.IsNullOrEmpty(item.Resource_Name))
                {
                    activityItem.ActivityResources = activityItem.ActivityResources + "," + item.Resource_Name;
                }
            }

            if (!string.IsNullOrEmpty(activityItem.ActivityResources))
            {
                // This drops the first character, which is the leading comma added above. ",A,B"
                // becomes "A,B".
                activityItem.ActivityResources = activityItem.ActivityResources.Remove(0, 1);
            }

            return resources;
        }

        /// <summary>
        /// Method that returns a List of UDF activity code details from given task.
        /// </summary>
        /// <param name="asposeTask">Aspose task instance.</param>
        /// <param name="asposeProject">Aspose project instance.</param>
        /// <param name="activityItem">Infragistics.Controls.Schedules Project task</param>
        /// <returns>Returns the list of UDFActivityCodeModels from the extended attributes of the task.</returns>
        private List<UDFActivityCodeModel> GetUDFDetailsForMpp(Task asposeTask, Project asposeProject, ProjectTask activityItem)
        {
            List<UDFActivityCodeModel> udfModel = new List<UDFActivityCodeModel>();
            ExtendedAttributeCollection attributes = asposeTask.ExtendedAttributes;
            if (attributes != null)
            {
                foreach (ExtendedAttribute extendedAttribute in attributes)
                {
                    string activityValue = string.Empty;
                    int taskId = activityItem.TaskId;
                    // The custom field type is compared by its enum name as text. Only "Start",
                    // "Finish" and "Date" are treated as dates.
                    string activityScopeType = extendedAttribute.AttributeDefinition.CfType.ToString();
                    if (activityScopeType == "Start" || activityScopeType == "Finish" || activityScopeType == "Date")
                    {
                        // A date field with a null value keeps activityValue empty rather than
                        // being converted.
                        if (extendedAttribute.Value != null)
                        {
                            // The date is written as text using the current culture's default
                            // format.
                            activityValue = Convert.ToDateTime(extendedAttribute.Value).ToString();
                        }
                    }
                    else
                    {
                        activityValue = extendedAttribute.Value;
                    }

                    // The model stores the definition's FieldName, with the TaskId taken from
                    // activityItem rather than from asposeTask.
                    string activityType = extendedAttribute.AttributeDefinition.FieldName;
                    UDFActivityCodeModel model = new UDFActivityCodeModel
                    {
                        TaskId = taskId,
                        ActivityScopeType = activityScopeType,
                        ActivityCode = activityValue,
                        ActivityType = activityType
                    };

                    udfModel.Add(model);
                }
            }

            return udfModel;
        }

        /// <summary>
        /// Method that returns SQL last modified time for the project item. 
        /// </summary>
        /// <param name="projItem">It is an ProjectsItem instance.</param>
        /// <returns>Return the nullable Datetime.</returns>
        public DateTime? GetLastModifiedTimeSQL(ProjectsItem projItem)
        {
            DateTime? lastModified = null;
            try
            {
                string connectionString = string.Empty;
                SqlServer sqlConnection = projItem.MSSQlServer;

                // This connection string sets no Connection Timeout, so the SqlClient default
                // applies, unlike GetConnectionStringSQL. A null Server, Database, Username or
                // Password throws here and is logged by the catch below.
                connectionString = "Data Source=" + sqlConnection.Server.ToString().Trim() + ";Initial Catalog=" + sqlConnection.Database.ToString().Trim() + ";User id=" + sqlConnection.Username.ToString().Trim() + ";Password=" + sqlConnection.Password.ToString().Trim() + ";";

                // Query
                string query = string.Format("SELECT MAX(update_date) as last_user_update  FROM  PROJECT");

                // lastModified is still null here. That null is returned when the query yields no
                // usable row or fails.
                return this.GetSqlModifiedDate(lastModified, connectionString, query);
            }
            catch (Exception exception)
            {
                // Any failure is logged and the method returns null, so callers cannot tell "never
                // modified" from "could not read".
                this.logger.Log("Inside GetLastModifiedTimeSQL : " + Environment.NewLine + exception.ToString() + Environment.NewLine + "StackTrace : " + exception.StackTrace + Environment.NewLine + "InnerException : " + exception.InnerException, Category.Exception, Priority.High);
            }

            return lastModified;
        }

        /// <summary>
        /// Method that return SQL last modified time for the project item.
        /// </summary>
        /// <param name="projItem">it is an ProjectItem instance.</param>
        /// <returns>Return the nullable Datetime.</returns>
        public DateTime? GetRootProjectSqlModifiedDate(ProjectsItem projItem)
        {
            DateTime? lastModified = null;

            try
            {
                string connectionString = string.Empty;

                SqlServer sqlConnection = projItem.MSSQlServer;
                connectionString = "Data Source=" + sqlConnection.Server.ToString().Trim() + ";Initial Catalog=" + sqlConnection.Database.ToString().Trim() + ";User id=" + sqlConnection.Username.ToString().Trim() + ";Password=" + sqlConnection.Password.ToString().Trim() + ";";

                // SQL query to get the the last modified date.
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    // Open Connection
                    if (conn.State == ConnectionState.Open)
                    {
                        // MAX over the index usage statistics gives one row, and that row holds
                        // NULL when no usage rows exist for this database.
                        string query = "SELECT MAX(last_user_update) as last_user_update  FROM  sys.dm_db_index_usage_stats WHERE [database_id] = DB_ID(@databaseName)";

                        using (SqlCommand cmd = new SqlCommand(query, conn))
                        {
                            // A CommandTimeout of 0 lets the command wait without limit.
                            cmd.CommandTimeout = GeneralConstants.NoCommandTimeout;
                            // The database name is passed as a parameter, and DB_ID resolves it on
                            // the server. An unknown name gives a NULL id, so the result is NULL.
                            cmd.Parameters.AddWithValue("@databaseName", sqlConnection.Database.ToString().Trim());

                            // Execute the query
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // DBNull becomes null. A non-null value is cast directly, so
                                    // the column must be a datetime.
                                    lastModified = dr["last_user_update"] != DBNull.Value ? (DateTime?)dr["last_user_update"] : null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.logger.Log("Inside GetRootProjectSqlModifiedDate : " + Environment.NewLine + exception.ToString() + Environment.NewLine + "StackTrace : " + exception.StackTrace + Environment.NewLine + "InnerException : " + exception.InnerException, Category.Exception, Priority.High);
            }

            return lastModified;
        }

        /// <summary>
        /// Method that returns last update datetime.
        /// </summary>
        /// <param name="query">Database query which calculates last_user_update.</param>
        /// <param name="querytask">Database query which calculates last_user_update_for_task.</param>
        /// <param name="connectionString">Database connection.</param>
        /// <param name="lastModifiedProject">DateTime lastModified data.</param>
        /// <param name="lastModifiedTask">DateTime lastModifiedTask data.</param>
        /// <returns>Nullable DateTime Value.</returns>
        private DateTime? GetMaxSQLDate(
            string connectionString,
            string query,
            string querytask,
            string queryprojWBS,
            string queryprojCodes,
            DateTime? lastModified,
            DateTime? lastModifiedProject,
            DateTime? lastModifiedTask,
            DateTime? lastModifiedProjWBS,
            DateTime? lastModifiedProjCodes)
        {
            // The four queries run in the order project, task, WBS, codes on one open connection.
            // Each must return its value in a column named last_user_update.
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // Open Connection
                if (conn.State == ConnectionState.Open)
                {
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.CommandTimeout = GeneralConstants.NoCommandTimeout;

                        // Execute the query
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // With several rows, only the last row read is kept for each
                                // query.
                                lastModifiedProject = dr["last_user_update"] != DBNull.Value ? (DateTime?)dr["last_user_update"] : null;
                            }
                        }
                    }

                    using (SqlCommand cmd = new SqlCommand(querytask, conn))
                    {
                        cmd.CommandTimeout = GeneralConstants.NoCommandTimeout;

                        // Execute the query
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                lastModifiedTask = dr["last_user_update"] != DBNull.Value ? (DateTime?)dr["last_user_update"] : null;
                            }
                        }
                    }

                    using (SqlCommand cmd = new SqlCommand(queryprojWBS, conn))
                    {
                        cmd.CommandTimeout = GeneralConstants.NoCommandTimeout;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                lastModifiedProjWBS = dr["last_user_update"] != DBNull.Value ? (DateTime?)dr["last_user_update"] : null;
                            }
                        }
                    }

                    using (SqlCommand cmd = new SqlCommand(queryprojCodes, conn))
                    {
                        cmd.CommandTimeout = GeneralConstants.NoCommandTimeout;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                lastModifiedProjCodes = dr["last_user_update"] != DBNull.Value ? (DateTime?)dr["last_user_update"] : null;
                            }
                        }
                    }
                }

                // Close is also implied by the using block, so the connection is released even if
                // a query throws. Exceptions propagate to the caller because there is no catch
                // here.
                conn.Close();
            }

            // The lastModifiedProject, Task, ProjWBS and ProjCodes arguments are overwritten
            // whenever their query returns a row. They only survive as values when a query returns
            // no rows.
            List<DateTime> dates = new List<DateTime>();
            if (lastModifiedProject.HasValue)
            {
                dates.Add(lastModifiedProject.Value);
            }

            if (lastModifiedTask.HasValue)
            {
                dates.Add(lastModifiedTask.Value);
            }

            if (lastModifiedProjWBS.HasValue)
            {
                dates.Add(lastModifiedProjWBS.Value);
            }

            if (lastModifiedProjCodes.HasValue)
            {
                dates.Add(lastModifiedProjCodes.Value);
            }

            // When all four dates are null, the lastModified argument is returned unchanged as the
            // fallback.
            if (dates.Count == 0)
            {
                return lastModified;
            }

            // Example: project 2:00, task 3:00 and WBS null give 3:00, the latest change in any
            // table.
            return dates.Max();
        }

        /// <summary>
        /// Method that get SQL modified last updated date time.
        /// </summary>
        /// <param name="query">Database. query which calculates last_user_update.</param>
        /// <param name="connectionString">Databse connection.</param>
        /// <param name="lastModified">DateTime lastModified data.</param>
        /// <returns>Nullable DateTime Value.</returns>
        private DateTime? GetSqlModifiedDate(DateTime? lastModified, string connectionString, string query)
        {
            try
            {
                // SQL query to get Last_user_date
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    // Open Connection
                    if (conn.State == ConnectionState.Open)
                    {
                        // The command is not disposed by a using block. The reader and the
                        // connection are.
                        SqlCommand cmd = new SqlCommand(query, conn);

                        cmd.CommandTimeout = GeneralConstants.NoCommandTimeout;

                        // Execute the query
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The query must alias its result as last_user_update. A missing
                                // column throws IndexOutOfRangeException, which the catch below
                                // logs.
                                lastModified = dr["last_user_update"] != DBNull.Value ? (DateTime?)dr["last_user_update"] : null;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.logger.Log("Inside GetSqlModifiedDate : " + Environment.NewLine + exception.ToString() + Environment.NewLine + "StackTrace : " + exception.StackTrace + Environment.NewLine + "InnerException : " + exception.InnerException, Category.Exception, Priority.High);
            }

            // The incoming lastModified is returned when the connection fails or no row is read.
            return lastModified;
        }

        /// <summary>
        /// Method that checks the SQL connection is open or not.
        /// </summary>
        /// <param name="connectionString">Contains the connection string which is created based on sql server files.</param>
        /// <returns>Returns boolean value.</returns>
        public bool CheckForMissingSQL(string connectionString)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    // Opening is the only test. The connection is disposed at once and no query is
                    // run.
                    conn.Open();
                }

                return false;
            }
            catch (Exception)
            {
                // Any exception, including a malformed connection string, counts as missing.
                return true;
            }
        }

        /// <summary>
        /// Method that returns the SQL connection string.
        /// </summary>
        /// <param name="item">Instance of ProjectsItem.</param>
        /// <returns>Returns the string connection for connecting to SQL database.</returns>
        public string GetConnectionStringSQL(ProjectsItem item)
        {
            string connectionString = string.Empty;

            try
            {
                SqlServer sqlConnection = item.MSSQlServer;
                // This is the same format as the other builders, with a 60-second Connection
                // Timeout added. On failure the error is logged and an empty string is returned.
                connectionString = "Data Source=" + sqlConnection.Server.ToString().Trim() + ";Initial Catalog=" + sqlConnection.Database.ToString().Trim() + ";Connection Timeout=60;User id=" + sqlConnection.Username.ToString().Trim() + ";Password=" + sqlConnection.Password.ToString().Trim() + ";";
            }
            catch (Exception e)
            {
                this.logger.Log(e.ToString(), Category.Exception, Priority.High);
            }

            return connectionString;
        }

        /// <summary>
        /// Method that checks whether the connection string is valid or not.
        /// </summary>
        /// <param name="item">Instance of ProjectsItem which contains sql connection uri.</param>
        /// <returns>Return boolean value based on connection string is correct or wrong.</returns>
        public bool CheckForValidConnectionStringSQL(ProjectsItem item)
        {
            try
            {
                string connectionString = string.Empty;

                SqlServer sqlConnection = item.MSSQlServer;
                // This must match the format in GetConnectionStringSQL so that both methods judge
                // the same string.
                connectionString = "Data Source=" + sqlConnection.Server.ToString().Trim() + ";Initial Catalog=" + sqlConnection.Database.ToString().Trim() + ";Connection Timeout=60;User id=" + sqlConnection.Username.ToString().Trim() + ";Password=" + sqlConnection.Password.ToString().Trim() + ";";

                // SqlConnectionStringBuilder only parses the keywords and values. It never
                // contacts the server, so true means the string is well formed, not that the
                // database is reachable.
                var builder = new SqlConnectionStringBuilder(connectionString);
                return true;
            }
            catch (Exception exc)
            {
                this.logger.Log(exc.ToString(), Category.Exception, Priority.High);
                // A null member of MSSQlServer throws before parsing and also ends up here as
                // false.
                return false;
            }
        }

        #endregion
        #endregion
    }
}
