using System.Runtime.Caching;
using RenneBex.Business;
using Infragistics.Controls.Schedules;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneBex.Business.DBModels;
using ProjectTable = RenneBex.Business.DBModels.ProjectTable;
using Prism.Logging;
using System.Data.SQLite;
using RenneBex.Business.Projects;
using System.Data;
using System.Data.Common;

namespace RenneBex.Services
{
    public partial class DataManager : RenneBex.Services.IDataManager
    {
        /// <summary>
        /// Maps one stored resource row to the schedule resource model. Unit, factor and rate
        /// columns go through Convert, so a null column becomes 0 rather than throwing.
        /// </summary>
        private static ResourcesModel GetResourceModelItem(ResourceTable eachResource)
        {

            return new ResourcesModel
            {
                Role_Id = eachResource.Role_Id,
                Calendar = eachResource.Calendar,
                Calendar_Id = eachResource.Calendar_Id,
                Cost_Unit_Of_Resource = eachResource.Cost_Unit_Of_Resource,
                Currency = eachResource.Currency,
                Default_Units = Convert.ToDouble(eachResource.Default_Units),
                Email_Address = eachResource.Email_Address,
                Employee_Code = eachResource.Employee_Code,
                Max_Units = Convert.ToDouble(eachResource.Max_Units),
                Office_Phone = eachResource.Office_Phone,
                OverTime_Factor = Convert.ToDecimal(eachResource.OverTime_Factor),
                Parent_Resource_Id = eachResource.Parent_Resource_Id,
                Primary_Role = eachResource.Primary_Role,
                Resource_Code = eachResource.Resource_Code,
                Resources_ID = eachResource.Resource_ID,
                Resource_Name = eachResource.Resource_Name,
                Resource_Start = eachResource.Resource_Start,
                Resource_Type = eachResource.Resource_Type,
                Standard_Rate = Convert.ToDecimal(eachResource.Standard_Rate),
                Title = eachResource.Title,
                Unit_Of_Measure = eachResource.Unit_Of_Measure
            };
        }
        /// <summary>
        /// Maps one stored task row to a ProjectTask. Numeric columns go through Convert, so a null
        /// duration, float or unit value becomes 0 on the model.
        /// </summary>
        private static ProjectTask GetProjectTaskItem(TaskTable activity)
        {
            ProjectTask projTask = new ProjectTask();

            projTask.ProjGUID = activity.ProjGUID;
            projTask.TaskId = activity.TaskId;
            projTask.TaskWbsId = activity.TaskWbsId;
            projTask.ProjectID = activity.ProjectID;
            projTask.TaskName = activity.TaskName;
            projTask.ProjectType = activity.ProjectType;
            projTask.ActivityStatus = activity.ActivityStatus;
            projTask.ActualStart = activity.ActualStart;
            projTask.ActualFinish = activity.ActualFinish;
            projTask.WbsID = activity.WbsID;
            projTask.WBSCode = activity.WBSCode;
            projTask.WBSName = activity.WBSName;
            projTask.OriginalDuration = Convert.ToDouble(activity.OriginalDuration);
            projTask.DurationType = activity.DurationType;
            projTask.PrimaryConstraint_Type = activity.PrimaryConstraint_Type;
            projTask.PrimaryConstraint_Date = activity.PrimaryConstraint_Date;
            // ActualDuration on the row is stored as ProjActualDuration on the model, with a
            // different name and as a decimal.
            projTask.ProjActualDuration = Convert.ToDecimal(activity.ActualDuration);
            projTask.FreeFloat = Convert.ToDouble(activity.FreeFloat);
            projTask.TotalFloat = Convert.ToDouble(activity.TotalFloat);
            projTask.FloatPath = activity.FloatPath;
            projTask.AddedBy = activity.AddedBy;
            projTask.EarlyStartDate = activity.EarlyStart;
            projTask.EarlyFinishDate = activity.EarlyFinish;
            projTask.LateStartDate = activity.LateStart;
            projTask.LateFinishDate = activity.LateFinish;
            projTask.DateAdded = activity.DateAdded;
            projTask.ActivityCalendar = activity.ActivityCalendar;
            projTask.Critical = activity.Critical;
            projTask.ActivityResources = activity.ActivityResources;
            projTask.BudgetLaborUnit = Convert.ToDouble(activity.BudgetLaborUnit);
            projTask.BudgetNonlaborUnit = Convert.ToDouble(activity.BudgetNonlaborUnit);
            projTask.ActualLaborUnit = Convert.ToDouble(activity.ActualLaborUnit);
            projTask.ActualNonLabourUnit = Convert.ToDouble(activity.ActualNonLabourUnit);
            projTask.AtCompletionLaborUnit = Convert.ToDouble(activity.AtCompletionLaborUnit);
            projTask.AtCompletionNonlaborUnit = Convert.ToDouble(activity.AtCompletionNonlaborUnit);
            projTask.RemainingLaborUnit = Convert.ToDouble(activity.RemainingLaborUnit);
            projTask.RemainingNonlaborUnit = Convert.ToDouble(activity.RemainingNonlaborUnit);
            projTask.BaselingLaborUnit = Convert.ToDouble(activity.BaselingLaborUnit);
            projTask.BaselingNonlaborUnit = Convert.ToDouble(activity.BaselingNonlaborUnit);
            projTask.PercentComplete = Convert.ToDecimal(activity.PercentComplete);
            projTask.ResourceID = activity.ResourceID;
            projTask.PrimaryResourceName = activity.PrimaryResourceName;
            // RemainingDuration on the row becomes ProjRemainingDuration, which is also a decimal.
            projTask.ProjRemainingDuration = Convert.ToDecimal(activity.RemainingDuration);
            projTask.Completion = Convert.ToDouble(activity.Completion);
            projTask.ActivityPercentCompleteType = activity.ActivityPercentCompleteType;
            projTask.PredecessorList = activity.PredecessorList;
            projTask.SuccessorList = activity.SuccessorList;
            projTask.BaselineStartDate = activity.BaselineStartDate;
            projTask.BaselineFinishDate = activity.BaselineFinishDate;
            projTask.BaselineDuration = Convert.ToDouble(activity.BaselineDuration);
            projTask.ProjectFlagNode = activity.ProjectFlagNode;
            projTask.ProjectType = activity.ProjectType;
            projTask.UniqueRefID = activity.UniqueRefID;
            // Location on the model is filled from the row's ProjectShortName column, which
            // AddTasks writes from task.ProjectShortName.
            projTask.Location = activity.ProjectShortName;
            projTask.ProjectName = activity.ProjectName;
            projTask.ProjectFileType = activity.ProjectFileType;
            return projTask;
        }



        /// <summary>
        /// Method to get the Project from the in-memory cache.
        /// </summary>
        /// <param name="uniqueNodeId">unique node Id</param>
        /// <returns></returns>
        public Project GetProjectFromCache(string uniqueNodeId)
        {
            // Returns null both on a cache miss and when the cached value is not a Project.
            Project resultProject = null;

            CacheItem foundProject = cacheMgr.GetCachedItem("ProjectCache", uniqueNodeId);

            if (foundProject != null)
                resultProject = foundProject.Value as Project;

            return resultProject;
        }

        /// <summary>
        /// Method to save the Project object in an in-memory cache.
        /// </summary>
        /// <param name="uniqueNodeId">unique node flag</param>
        /// <param name="project">project object</param>
        public void SetProjectToCache(string uniqueNodeId, Project project)
        {
            // Both cache methods use the "ProjectCache" region keyed by the node id, so a set with
            // an existing id replaces the earlier project.
            cacheMgr.SetCacheItem("ProjectCache", uniqueNodeId, project);
        }

        /// <summary>
        /// Returns null when the database does not exist or holds no users. Otherwise it returns
        /// whatever GetUserInfo builds for the "Admin" role.
        /// </summary>
        public User GetCurrentOrganizer()
        {
            User organizer = null;

            using (var centralDB = new ImportDBContext())
            {
                // This probe runs first so that a failing schema is reinitialized before Exists
                // and the Users query touch it.
                CheckDatabaseError(centralDB);
                if (centralDB.Database.Exists() == true)
                {
                    if (centralDB.Users != null && centralDB.Users.Count() > 0)
                    {
                        // The role is a fixed literal, so the query text never carries caller
                        // input.
                        string sqlSelectUser = string.Format("SELECT * FROM Users WHERE Role = '{0}'", "Admin");
                        organizer = GetUserInfo(centralDB, sqlSelectUser);
                    }
                }
            }

            return organizer;
        }


        /// <summary>
        /// The User is created before any row is read. If the query finds no rows, or fails after
        /// the connection is built, the caller gets an empty User rather than null. When several
        /// rows match, each overwrites the same object, so the last row wins.
        /// </summary>
        private User GetUserInfo(ImportDBContext context, string sqlSelectUser)
        {
            User user = null;

            try
            {
                // This opens a separate ADO.NET connection on the context's connection string, so
                // the query runs outside Entity Framework change tracking.
                using (var conn = new SQLiteConnection(context.Database.Connection.ConnectionString))
                {
                    user = new User();
                    SQLiteCommand cmd = new SQLiteCommand();
                    cmd.Connection = conn;
                    conn.Open();
                    // The helper gets a command whose connection is already open. Opening must
                    // come before Select.
                    SQLiteHelper sqlDB = new SQLiteHelper(cmd);
                    DataTable dtUserInfo = sqlDB.Select(sqlSelectUser);
                    foreach (DataRow dr in dtUserInfo.Rows)
                    {
                        // A DBNull ID maps to 0. The string columns use ToString, so DBNull there
                        // becomes an empty string instead of null.
                        user.ID = dr["ID"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ID"]);
                        user.UserId = dr["UserId"].ToString();
                        user.UserName = dr["UserName"].ToString();
                        user.Password = dr["Password"].ToString();
                        user.Role = dr["Role"].ToString();
                        user.DBConnection = dr["DBConnection"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed. The caller still receives the partially
                // filled or empty user.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            return user;
        }

        /// <summary>
        /// Inserts one user row through a raw parameterized command. Any failure is logged and not
        /// rethrown.
        /// </summary>
        public void SaveUser(User user)
        {
            try
            {
                using (var context = new ImportDBContext())
                {
                    // The schema probe must run before the raw insert so a broken database is
                    // reinitialized first.
                    CheckDatabaseError(context);

                    using (var conn = new SQLiteConnection(context.Database.Connection.ConnectionString))
                    {
                        conn.Open();
                        string sql = "INSERT INTO [Users] ([UserId] " +
             ",[UserName]" +
             ",[Password]" +
             ",[Role]" +
             ",[DBConnection])"
            + " VALUES" +
             "(@UserId " +
             ",@UserName " +
             ",@Password " +
             ",@Role " +
             ",@DBConnection) ";

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;
                            // Init must run before set, because the set method looks parameters up
                            // by name and expects them to exist.
                            initUserCommandParams(cmd);
                            setUserCommandParams(cmd, user);
                            cmd.ExecuteNonQuery();
                            context.SaveChanges();
                        }
                        conn.Close();
                    }
                }
                // The portfolio connection string is switched only after the insert succeeds. An
                // exception skips this line because it sits inside the try.
                PortfolioUser.SetConnectionString(user.DBConnection);

            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Counting Projects forces a real query against the database. If that query throws,
        /// Initialize(true) forces the context initializer to run again even if it already ran. Any
        /// context deriving from EnterpriseDBContext can be passed, which is how ImportDBContext is
        /// accepted here.
        /// </summary>
        private void CheckDatabaseError(EnterpriseDBContext centralDB)
        {
            try
            {
                // Count is called only for its side effect of hitting the database; the result is
                // discarded.
                if (centralDB.Projects != null)
                    centralDB.Projects.Count();
            }
            catch (Exception ex)
            {
                centralDB.Database.Initialize(true);
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

#if OTHER_VERSION // Left out of the build (README): the full copy in DataManager.EnterpriseSave is built.
        private async void CreateOrganizerAndUsers()
        {
        }
#endif

        /// <summary>
        /// Inserts each project as its own command on one shared open connection. The method is
        /// async void, so callers cannot await completion or observe exceptions through a task. An
        /// empty list opens and closes the connection without inserting anything.
        /// </summary>
        public async void AddProjects(IEnumerable<ProjectTable> projectList)
        {
            try
            {
            using (var enterpriseDB = new EnterpriseDBContext())
            {
                CheckDatabaseError(enterpriseDB);

                using (var conn = new SQLiteConnection(enterpriseDB.Database.Connection.ConnectionString))
                {
                    // The connection is opened once and reused for every row in the loop.
                    await conn.OpenAsync();

                    foreach (var project in projectList)
                    {
                        string sql = "INSERT INTO [Project] ([Project_Name] " +
            ",[NodeId] ,[Proj_Id] ,[Wbs_Project_Id],[Project_ID],[Planned_Start_Date] ,[Scheduled_Finish_Date],[Must_Finish_By] ,[At_Completion_Duration],[Remaining_Duration] " +
            ",[Added_By],[Date_Added],[Data_Date],[Original_Budget],[Parent_WBS],[Actual_Start],[Actual_Finish],[Baseline_Start_Date],[Baseline_Finish_Date] ,[Baseline_Duration],[Total_Float],[Actual_Labor_Cost] " +
            ",[Actual_Labor_Unit],[Actual_material_Cost],[Actual_Non_Labour_Cost],[Actual_Non_Labour_Unit] ,[Actual_Expense_Cost],[LastUpdated],[Calendar_ID],[UniqueReferenceId],[Calendar_Name],[Budget_Expense_Cost] " +
            ",[Budget_Labor_Cost],[Budget_Material_Cost],[Budget_Non_Labor_cost],[Budget_Labor_Unit] ,[Budget_Non_Labor_Unit],[Project_Location],[ParentProjId],[ProjectFlag],[ProjectType],[CreatedBy],[CreatedOn] " +
            ",[UpdatedBy] ,[UpdatedOn],[IsDeleted] ,[ConnectionString],[FilePath])"
                            + " VALUES" +
            "(@Project_Name ,@NodeId ,@Proj_Id ,@Wbs_Project_Id,@Project_ID ,@Planned_Start_Date ,@Scheduled_Finish_Date ,@Must_Finish_By ,@At_Completion_Duration,@Remaining_Duration " +
            ",@Added_By ,@Date_Added ,@Data_Date,@Original_Budget ,@Parent_WBS ,@Actual_Start ,@Actual_Finish ,@Baseline_Start_Date,@Baseline_Finish_Date  ,@Baseline_Duration,@Total_Float,@Actual_Labor_Cost " +
            ",@Actual_Labor_Unit ,@Actual_material_Cost,@Actual_Non_Labour_Cost ,@Actual_Non_Labour_Unit  ,@Actual_Expense_Cost ,@LastUpdated ,@Calendar_ID ,@UniqueReferenceId,@Calendar_Name,@Budget_Expense_Cost" +
            ",@Budget_Labor_Cost ,@Budget_Material_Cost,@Budget_Non_Labor_cost ,@Budget_Labor_Unit  ,@Budget_Non_Labor_Unit ,@Project_Location,@ParentProjId,@ProjectFlag,@ProjectType,@CreatedBy,@CreatedOn" +
            ",@UpdatedBy  ,@UpdatedOn ,@IsDeleted  ,@ConnectionString ,@FilePath)";

                        // Each row gets a fresh command, so the parameter names are added again
                        // per project instead of accumulating on a shared command.
                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;
                            // Init seeds every name with a placeholder and set then overwrites all
                            // of them. The two lists and the SQL column list must stay in step, or
                            // lookup or binding fails.
                            initProjectCommandParams(cmd);
                            setProjectCommandParams(cmd, project);
                            cmd.ExecuteNonQuery();
                            // SaveChangesAsync runs on the context after every raw insert. The
                            // rows themselves are written by ExecuteNonQuery, not by the context.
                            await enterpriseDB.SaveChangesAsync();
                        }
                    }
                    conn.Close();
                }
            }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Placeholder values only register the names. Dates start as null and the rest as empty
        /// strings until the matching set method replaces them.
        /// </summary>
        private static void initOrganizerCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@OrganizerName", "");
            cmd.Parameters.AddWithValue("@Email", "");
            cmd.Parameters.AddWithValue("@Address", "");
            cmd.Parameters.AddWithValue("@City", "");
            cmd.Parameters.AddWithValue("@PhoneNumber", "");
            cmd.Parameters.AddWithValue("@CreatedBy", "");
            cmd.Parameters.AddWithValue("@CreatedOn", null);
            cmd.Parameters.AddWithValue("@UpdatedBy", "");
            cmd.Parameters.AddWithValue("@UpdatedOn", null);
            cmd.Parameters.AddWithValue("@IsDeleted", "");

        }

        /// <summary>
        /// Looks up each parameter by name, so initOrganizerCommandParams must have run on the same
        /// command first.
        /// </summary>
        private static void setOrganizerCommandParams(SQLiteCommand cmd, Organizer organizer)
        {
            cmd.Parameters["@OrganizerName"].Value = organizer.OrganizerName;
            cmd.Parameters["@Email"].Value = organizer.Email;
            cmd.Parameters["@Address"].Value = organizer.Address;
            cmd.Parameters["@City"].Value = organizer.City;
            cmd.Parameters["@PhoneNumber"].Value = organizer.PhoneNumber;
            cmd.Parameters["@CreatedBy"].Value = organizer.CreatedBy;
            cmd.Parameters["@CreatedOn"].Value = organizer.CreatedOn;
            cmd.Parameters["@UpdatedBy"].Value = organizer.UpdatedBy;
            cmd.Parameters["@UpdatedOn"].Value = organizer.UpdatedOn;
            cmd.Parameters["@IsDeleted"].Value = organizer.IsDeleted;
        }

        /// <summary>
        /// Same pattern as the organizer parameters. Names here must match those read by
        /// setOrganizerUserCommandParams.
        /// </summary>
        private static void initOrganizerUserCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@OrganizerId", "");
            cmd.Parameters.AddWithValue("@UserName", "");
            cmd.Parameters.AddWithValue("@UserMail", "");
            cmd.Parameters.AddWithValue("@PhoneNumber", "");
            cmd.Parameters.AddWithValue("@CreatedBy", "");
            cmd.Parameters.AddWithValue("@CreatedOn", null);
            cmd.Parameters.AddWithValue("@UpdatedBy", "");
            cmd.Parameters.AddWithValue("@UpdatedOn", null);
            cmd.Parameters.AddWithValue("@IsDeleted", "");

        }

        /// <summary>
        /// Requires initOrganizerUserCommandParams on the same command beforehand.
        /// </summary>
        private static void setOrganizerUserCommandParams(SQLiteCommand cmd, OrganizerUser organizerUser)
        {
            cmd.Parameters["@OrganizerId"].Value = organizerUser.OrganizerId;
            cmd.Parameters["@UserName"].Value = organizerUser.UserName;
            cmd.Parameters["@UserMail"].Value = organizerUser.UserMail;
            cmd.Parameters["@PhoneNumber"].Value = organizerUser.PhoneNumber;
            cmd.Parameters["@CreatedBy"].Value = organizerUser.CreatedBy;
            cmd.Parameters["@CreatedOn"].Value = organizerUser.CreatedOn;
            cmd.Parameters["@UpdatedBy"].Value = organizerUser.UpdatedBy;
            cmd.Parameters["@UpdatedOn"].Value = organizerUser.UpdatedOn;
            cmd.Parameters["@IsDeleted"].Value = organizerUser.IsDeleted;
        }

        /// <summary>
        /// Registers every project parameter with a placeholder. Date fields start null, everything
        /// else starts as an empty string, and setProjectCommandParams overwrites all of them.
        /// </summary>
        private static void initProjectCommandParams(SQLiteCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Project_Name", "");
            cmd.Parameters.AddWithValue("@NodeId", "");
            cmd.Parameters.AddWithValue("@Proj_Id", "");
            cmd.Parameters.AddWithValue("@Wbs_Project_Id", "");
            cmd.Parameters.AddWithValue("@Project_ID", "");
            cmd.Parameters.AddWithValue("@Planned_Start_Date", null);
            cmd.Parameters.AddWithValue("@Scheduled_Finish_Date", null);
            cmd.Parameters.AddWithValue("@Must_Finish_By", null);
            cmd.Parameters.AddWithValue("@At_Completion_Duration", "");
            cmd.Parameters.AddWithValue("@Remaining_Duration", "");
            cmd.Parameters.AddWithValue("@Added_By", "");
            cmd.Parameters.AddWithValue("@Date_Added", null);
            cmd.Parameters.AddWithValue("@Data_Date", null);
            cmd.Parameters.AddWithValue("@Original_Budget", "");
            cmd.Parameters.AddWithValue("@Parent_WBS", "");
            cmd.Parameters.AddWithValue("@Actual_Start", null);
            cmd.Parameters.AddWithValue("@Actual_Finish", null);
            cmd.Parameters.AddWithValue("@Baseline_Start_Date", null);
            cmd.Parameters.AddWithValue("@Baseline_Finish_Date", null);
            cmd.Parameters.AddWithValue("@Baseline_Duration", "");
            cmd.Parameters.AddWithValue("@Total_Float", "");
            cmd.Parameters.AddWithValue("@Actual_Labor_Cost", "");
            cmd.Parameters.AddWithValue("@Actual_Labor_Unit", "");
            cmd.Parameters.AddWithValue("@Actual_material_Cost", "");
            cmd.Parameters.AddWithValue("@Actual_Non_Labour_Cost", "");
            cmd.Parameters.AddWithValue("@Actual_Non_Labour_Unit", "");
            cmd.Parameters.AddWithValue("@Actual_Expense_Cost", "");
            cmd.Parameters.AddWithValue("@LastUpdated", null);
            cmd.Parameters.AddWithValue("@Calendar_ID", "");
            cmd.Parameters.AddWithValue("@UniqueReferenceId", "");
            cmd.Parameters.AddWithValue("@Calendar_Name", "");
            cmd.Parameters.AddWithValue("@Budget_Expense_Cost", "");
            cmd.Parameters.AddWithValue("@Budget_Labor_Cost", "");
            cmd.Parameters.AddWithValue("@Budget_Material_Cost", "");
            cmd.Parameters.AddWithValue("@Budget_Non_Labor_cost", "");
            cmd.Parameters.AddWithValue("@Budget_Labor_Unit", "");
            cmd.Parameters.AddWithValue("@Budget_Non_Labor_Unit", "");
            cmd.Parameters.AddWithValue("@Project_Location", "");
            cmd.Parameters.AddWithValue("@ParentProjId", "");
            cmd.Parameters.AddWithValue("@ProjectFlag", "");
            cmd.Parameters.AddWithValue("@ProjectType", "");
            cmd.Parameters.AddWithValue("@CreatedBy", "");
            cmd.Parameters.AddWithValue("@CreatedOn", null);
            cmd.Parameters.AddWithValue("@UpdatedBy", "");
            cmd.Parameters.AddWithValue("@UpdatedOn", null);
            cmd.Parameters.AddWithValue("@IsDeleted", "");
            cmd.Parameters.AddWithValue("@ConnectionString", "");
            cmd.Parameters.AddWithValue("@FilePath", "");

        }

        /// <summary>
        /// Every name read here must have been added by initProjectCommandParams. Add a new column
        /// in the SQL, the init list and this list together.
        /// </summary>
        private static void setProjectCommandParams(SQLiteCommand cmd, ProjectTable project)
        {
            cmd.Parameters["@Project_Name"].Value = project.Project_Name;
            cmd.Parameters["@NodeId"].Value = project.NodeId;
            cmd.Parameters["@Proj_Id"].Value = project.Proj_Id;
            cmd.Parameters["@Wbs_Project_Id"].Value = project.Wbs_Project_Id;
            cmd.Parameters["@Project_ID"].Value = project.Project_ID;
            cmd.Parameters["@Planned_Start_Date"].Value = project.Planned_Start_Date;
            cmd.Parameters["@Scheduled_Finish_Date"].Value = project.Scheduled_Finish_Date;
            cmd.Parameters["@Must_Finish_By"].Value = project.Must_Finish_By;
            cmd.Parameters["@At_Completion_Duration"].Value = project.At_Completion_Duration;
            cmd.Parameters["@Remaining_Duration"].Value = project.Remaining_Duration;
            cmd.Parameters["@Added_By"].Value = project.Added_By;
            cmd.Parameters["@Date_Added"].Value = project.Date_Added;
            cmd.Parameters["@Data_Date"].Value = project.Data_Date;
            cmd.Parameters["@Original_Budget"].Value = project.Original_Budget;
            cmd.Parameters["@Parent_WBS"].Value = project.Parent_WBS;
            cmd.Parameters["@Actual_Start"].Value = project.Actual_Start;
            cmd.Parameters["@Actual_Finish"].Value = project.Actual_Finish;
            cmd.Parameters["@Baseline_Start_Date"].Value = project.Baseline_Start_Date;
            cmd.Parameters["@Baseline_Finish_Date"].Value = project.Baseline_Finish_Date;
            cmd.Parameters["@Baseline_Duration"].Value = project.Baseline_Duration;
            cmd.Parameters["@Total_Float"].Value = project.Total_Float;
            cmd.Parameters["@Actual_Labor_Cost"].Value = project.Actual_Labor_Cost;
            cmd.Parameters["@Actual_Labor_Unit"].Value = project.Actual_Labor_Unit;
            cmd.Parameters["@Actual_material_Cost"].Value = project.Actual_material_Cost;
            cmd.Parameters["@Actual_Non_Labour_Cost"].Value = project.Actual_Non_Labour_Cost;
            cmd.Parameters["@Actual_Non_Labour_Unit"].Value = project.Actual_Non_Labour_Unit;
            cmd.Parameters["@Actual_Expense_Cost"].Value = project.Actual_Expense_Cost;
            cmd.Parameters["@LastUpdated"].Value = project.LastUpdated;
            cmd.Parameters["@Calendar_ID"].Value = project.Calendar_ID;
            cmd.Parameters["@UniqueReferenceId"].Value = project.UniqueReferenceId;
            cmd.Parameters["@Calendar_Name"].Value = project.Calendar_Name;
            cmd.Parameters["@Budget_Expense_Cost"].Value = project.Budget_Expense_Cost;
            cmd.Parameters["@Budget_Labor_Cost"].Value = project.Budget_Labor_Cost;
            cmd.Parameters["@Budget_Material_Cost"].Value = project.Budget_Material_Cost;
            cmd.Parameters["@Budget_Non_Labor_cost"].Value = project.Budget_Non_Labor_cost;
            cmd.Parameters["@Budget_Labor_Unit"].Value = project.Budget_Labor_Unit;
            cmd.Parameters["@Budget_Non_Labor_Unit"].Value = project.Budget_Non_Labor_Unit;
            cmd.Parameters["@Project_Location"].Value = project.Project_Location;
            cmd.Parameters["@ParentProjId"].Value = project.ParentProjId;
            cmd.Parameters["@ProjectFlag"].Value = project.ProjectFlag;
            cmd.Parameters["@ProjectType"].Value = project.ProjectType;
            cmd.Parameters["@CreatedBy"].Value = project.CreatedBy;
            cmd.Parameters["@CreatedOn"].Value = project.CreatedOn;
            cmd.Parameters["@UpdatedBy"].Value = project.UpdatedBy;
            cmd.Parameters["@UpdatedOn"].Value = project.UpdatedOn;
            cmd.Parameters["@IsDeleted"].Value = project.IsDeleted;
            cmd.Parameters["@ConnectionString"].Value = project.ConnectionString;
            cmd.Parameters["@FilePath"].Value = project.FilePath;
        }

        /// <summary>
        /// Inserts every task in model.Tasks on one shared connection, one command per task. The
        /// method is async void, so the caller cannot await it. An empty task list performs no
        /// inserts.
        /// </summary>
        public async void AddTasks(EnterpriseDBModel model)
        {
            try
            {
            using (var enterpriseDB = new EnterpriseDBContext())
            {
                CheckDatabaseError(enterpriseDB);

                using (var conn = new SQLiteConnection(enterpriseDB.Database.Connection.ConnectionString))
                {
                    await conn.OpenAsync();

                    foreach (var task in model.Tasks)
                    {
                        string sql = "INSERT INTO [TaskMaster] ([ProjGUID]" 
                            + ",[TaskId] ,[TaskWbsId],[ProjectID] ,[TaskName],[ProjectType] ,[ActivityStatus],[ActualStart] ,[ActualFinish],[WbsID] " 
                            + ",[WBSCode],[WBSName],[OriginalDuration],[DurationType],[PrimaryConstraint_Type] ,[PrimaryConstraint_Date],[ActualDuration],[FreeFloat],[TotalFloat],[FloatPath],[AddedBy] " 
                            + ",[EarlyStart],[EarlyFinish],[LateStart],[LateFinish],[DateAdded],[ActivityCalendar],[Critical],[ActivityResources],[BudgetLaborUnit],[BudgetNonlaborUnit] "
                            + ",[ActualLaborUnit],[ActualNonLabourUnit],[AtCompletionLaborUnit],[AtCompletionNonlaborUnit],[RemainingLaborUnit],[RemainingNonlaborUnit] ,[BaselingLaborUnit],[BaselingNonlaborUnit],[PercentComplete] "
                            + ",[ResourceID],[PrimaryResourceName],[RemainingDuration] ,[Completion],[ActivityPercentCompleteType] ,[PredecessorList],[SuccessorList],[BaselineStartDate] ,[BaselineFinishDate],[BaselineDuration] " 
                            + ",[ProjectFlagNode],[UniqueRefID],[ProjectName],[ProjectFileType]"
                            + ",[ProjectShortName])" 
                            + " VALUES" +
            "(@ProjGUID " +
            ",@TaskId " +
            ",@TaskWbsId " +
            ",@ProjectID " +
            ",@TaskName " +
            ",@ProjectType " +
            ",@ActivityStatus " +
            ",@ActualStart " +
            ",@ActualFinish " +
            ",@WbsID " +
            ",@WBSCode " +
            ",@WBSName " +
            ",@OriginalDuration " +
            ",@DurationType " +
            ",@PrimaryConstraint_Type " +
            ",@PrimaryConstraint_Date " +
            ",@ActualDuration " +
            ",@FreeFloat " +
            ",@TotalFloat " +
            ",@FloatPath " +
            ",@AddedBy " +
            ",@EarlyStart " +
            ",@EarlyFinish " +
            ",@LateStart " +
            ",@LateFinish " +
            ",@DateAdded " +
            ",@ActivityCalendar " +
            ",@Critical " +
            ",@ActivityResources " +
            ",@BudgetLaborUnit " +
            ",@BudgetNonlaborUnit " +
            ",@ActualLaborUnit " +
            ",@ActualNonLabourUnit " +
            ",@AtCompletionLaborUnit " +
            ",@AtCompletionNonlaborUnit " +
            ",@RemainingLaborUnit " +
            ",@RemainingNonlaborUnit " +
            ",@BaselingLaborUnit " +
            ",@BaselingNonlaborUnit " +
            ",@PercentComplete " +
            ",@ResourceID " +
            ",@PrimaryResourceName " +
            ",@RemainingDuration " +
            ",@Completion " +
            ",@ActivityPercentCompleteType " +
            ",@PredecessorList " +
            ",@SuccessorList " +
            ",@BaselineStartDate " +
            ",@BaselineFinishDate " +
            ",@BaselineDuration " +
            ",@ProjectFlagNode " +
            ",@UniqueRefID " +
            ",@ProjectName " +
            ",@ProjectFileType " +
            ",@ProjectShortName) ";                

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;
                            // Unlike projects, task parameters are added directly with their
                            // values, so each parameter name appears once per fresh command.
                            cmd.Parameters.AddWithValue("@ProjGUID", task.ProjGUID);
                            cmd.Parameters.AddWithValue("@TaskId", task.TaskId);
                            cmd.Parameters.AddWithValue("@TaskWbsId", task.TaskWbsId);
                            cmd.Parameters.AddWithValue("@ProjectID", task.ProjectID);
                            cmd.Parameters.AddWithValue("@TaskName", task.TaskName);
                            cmd.Parameters.AddWithValue("@ProjectType", task.ProjectType);
                            cmd.Parameters.AddWithValue("@ActivityStatus", task.ActivityStatus);
                            cmd.Parameters.AddWithValue("@ActualStart", task.ActualStart);
                            cmd.Parameters.AddWithValue("@ActualFinish", task.ActualFinish);
                            cmd.Parameters.AddWithValue("@WbsID", task.WbsID);
                            cmd.Parameters.AddWithValue("@WBSCode", task.WBSCode);
                            cmd.Parameters.AddWithValue("@WBSName", task.WBSName);
                            cmd.Parameters.AddWithValue("@OriginalDuration", task.OriginalDuration);
                            cmd.Parameters.AddWithValue("@DurationType", task.DurationType);
                            cmd.Parameters.AddWithValue("@PrimaryConstraint_Type", task.PrimaryConstraint_Type);
                            cmd.Parameters.AddWithValue("@PrimaryConstraint_Date", task.PrimaryConstraint_Date);
                            cmd.Parameters.AddWithValue("@ActualDuration", task.ActualDuration);
                            cmd.Parameters.AddWithValue("@FreeFloat", task.FreeFloat);
                            cmd.Parameters.AddWithValue("@TotalFloat", task.TotalFloat);
                            cmd.Parameters.AddWithValue("@FloatPath", task.FloatPath);
                            cmd.Parameters.AddWithValue("@AddedBy", task.AddedBy);
                            cmd.Parameters.AddWithValue("@EarlyStart", task.EarlyStart);
                            cmd.Parameters.AddWithValue("@EarlyFinish", task.EarlyFinish);
                            cmd.Parameters.AddWithValue("@LateStart", task.LateStart);
                            cmd.Parameters.AddWithValue("@LateFinish", task.LateFinish);
                            cmd.Parameters.AddWithValue("@DateAdded", task.DateAdded);
                            cmd.Parameters.AddWithValue("@ActivityCalendar", task.ActivityCalendar);
                            cmd.Parameters.AddWithValue("@Critical", task.Critical);
                            cmd.Parameters.AddWithValue("@ActivityResources", task.ActivityResources);
                            cmd.Parameters.AddWithValue("@BudgetLaborUnit", task.BudgetLaborUnit);
                            cmd.Parameters.AddWithValue("@BudgetNonlaborUnit", task.BudgetNonlaborUnit);
                            cmd.Parameters.AddWithValue("@ActualLaborUnit", task.ActualLaborUnit);
                            cmd.Parameters.AddWithValue("@ActualNonLabourUnit", task.ActualNonLabourUnit);
                            cmd.Parameters.AddWithValue("@AtCompletionLaborUnit", task.AtCompletionLaborUnit);
                            cmd.Parameters.AddWithValue("@AtCompletionNonlaborUnit", task.AtCompletionNonlaborUnit);
                            cmd.Parameters.AddWithValue("@RemainingLaborUnit", task.RemainingLaborUnit);
                            cmd.Parameters.AddWithValue("@RemainingNonlaborUnit", task.RemainingNonlaborUnit);
                            cmd.Parameters.AddWithValue("@BaselingLaborUnit", task.BaselingLaborUnit);
                            cmd.Parameters.AddWithValue("@BaselingNonlaborUnit", task.BaselingNonlaborUnit);
                            cmd.Parameters.AddWithValue("@PercentComplete", task.PercentComplete);
                            cmd.Parameters.AddWithValue("@ResourceID", task.ResourceID);
                            cmd.Parameters.AddWithValue("@PrimaryResourceName", task.PrimaryResourceName);
                            cmd.Parameters.AddWithValue("@RemainingDuration", task.RemainingDuration);
                            cmd.Parameters.AddWithValue("@Completion", task.Completion);
                            cmd.Parameters.AddWithValue("@ActivityPercentCompleteType", task.ActivityPercentCompleteType);
                            cmd.Parameters.AddWithValue("@PredecessorList", task.PredecessorList);
                            cmd.Parameters.AddWithValue("@SuccessorList", task.SuccessorList);
                            cmd.Parameters.AddWithValue("@BaselineStartDate", task.BaselineStartDate);
                            cmd.Parameters.AddWithValue("@BaselineFinishDate", task.BaselineFinishDate);
                            cmd.Parameters.AddWithValue("@BaselineDuration", task.BaselineDuration);
                            cmd.Parameters.AddWithValue("@ProjectFlagNode", task.ProjectFlagNode);
                            cmd.Parameters.AddWithValue("@UniqueRefID", task.UniqueRefID);
                            cmd.Parameters.AddWithValue("@ProjectName", task.ProjectName);
                            cmd.Parameters.AddWithValue("@ProjectFileType", task.ProjectFileType);
                            // ProjectShortName is the last column; GetProjectTaskItem reads it
                            // back into Location.
                            cmd.Parameters.AddWithValue("@ProjectShortName", task.ProjectShortName);
                            
                            cmd.ExecuteNonQuery();
                            // The context save follows each raw insert. The task row is already
                            // written by ExecuteNonQuery at this point.
                            await enterpriseDB.SaveChangesAsync();
                        }
                    }
                    conn.Close();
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
