using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using RenneBex.Business.DBModels;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Prism.Logging;
using MySql.Data.MySqlClient;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region Get Data
        /// <summary>
        /// Getting the Organizer Details and the list of user as separate list to create in detault db
        /// </summary>
        private async void CreateOrganizerAndUsers()
        {
            // Seeds one organizer with two users. Both tables are written in one SQLite
            // transaction, so the organizer is never saved without its users or the users without
            // it.
            try
            {
                //using transaction for organizer table - save in both tables

                List<Organizer> organizerList = new List<Organizer>();
                List<OrganizerUser> usersList = new List<OrganizerUser>();

                //Organizer1
                Organizer org = new Organizer();
                org.OrganizerName = "Sample Organizer Pvt Ltd";


                org.Email = "service@organizer.example";

                // The organizer and user objects are collected into lists. The inserts below read
                // from organizer and usersList.
                Organizer organizer = org;
                OrganizerUser user1 = new OrganizerUser();
                user1.UserName = "Alex";
                user1.UserMail = "alex@organizer.example";
                OrganizerUser user = user1;

                OrganizerUser user2 = new OrganizerUser();
                user2.UserName = "Sam";
                user2.UserMail = "sam@organizer.example";
                OrganizerUser singleUser = user2;


                // organizerList is filled but not read again in this method. Only the organizer
                // variable is inserted.
                organizerList.Add(organizer);
                
                // Users are inserted in the order they were added here.
                usersList.Add(user);
                usersList.Add(singleUser);

                using (EnterpriseDBContext context = new EnterpriseDBContext())
                {
                    CheckDatabaseError(context);

                    // A separate SQLite connection is opened on the same database as the EF
                    // context. The raw inserts then run in a transaction this method controls,
                    // instead of going through the context's change tracker.
                    using (SQLiteConnection myConnection = new SQLiteConnection(context.Database.Connection.ConnectionString))
                    {
                        myConnection.Open();
                        using (SQLiteTransaction trans = myConnection.BeginTransaction())
                        {
                            try
                            {
                                // Address, City, PhoneNumber and the audit columns get whatever
                                // setOrganizerCommandParams assigns. Only the name and the email
                                // are set above.
                                String insertString = "INSERT INTO [Organizers] " +
                                                        "(" +
                                                        "[OrganizerName] , " +
                                                        "[Email] , " +
                                                        "[Address] , " +
                                                        "[City] , " +
                                                        "[PhoneNumber] , " +
                                                        "[CreatedBy] , " +
                                                        "[CreatedOn] , " +
                                                        "[UpdatedBy] , " +
                                                        "[UpdatedOn] , " +
                                                        "[IsDeleted] " +
                                                        ") ";

                                insertString = insertString + "VALUES(@OrganizerName ,@Email ,@Address ,@City ,@PhoneNumber ,@CreatedBy ,@CreatedOn ,@UpdatedBy ,@UpdatedOn ,@IsDeleted)";
                                using (SQLiteCommand cmd = myConnection.CreateCommand())
                                {
                                    cmd.CommandText = insertString;
                                    // Parameters are declared once per command. The set call then
                                    // overwrites their values for each row, so one prepared
                                    // command serves every row of the table. The names declared
                                    // must match the @ placeholders in insertString.
                                    initOrganizerCommandParams(cmd);
                                    setOrganizerCommandParams(cmd, organizer);                                   
                                    cmd.ExecuteNonQuery();
                                    organizer.ID = (int)myConnection.LastInsertRowId;
                                }

                                // OrganizerId is the first column, so each user row points at the
                                // organizer inserted just before it in the same transaction.
                                String insertOrganizerUser = "INSERT INTO [OrganizerUsers] " +
                                                        "(" +
                                                        "[OrganizerId]," +
                                                        "[UserName] , " +
                                                        "[UserMail] , " +
                                                        "[PhoneNumber] , " +
                                                        "[CreatedBy] , " +
                                                        "[CreatedOn] , " +
                                                        "[UpdatedBy] , " +
                                                        "[UpdatedOn] , " +
                                                        "[IsDeleted] " +
                                                        ") ";
                                insertOrganizerUser = insertOrganizerUser + "VALUES(@OrganizerId,@UserName ,@UserMail ,@PhoneNumber ,@CreatedBy ,@CreatedOn ,@UpdatedBy ,@UpdatedOn ,@IsDeleted)";
                                using (SQLiteCommand cmd = myConnection.CreateCommand())
                                {
                                    cmd.CommandText = insertOrganizerUser;
                                    // Declared once and reused for both users. Each pass of the
                                    // loop below overwrites every value, so nothing from the
                                    // previous user is carried over.
                                    initOrganizerUserCommandParams(cmd);                                   

                                    // Exactly two rows are inserted, one per entry in usersList.
                                    foreach (var usr in usersList)
                                    {
                                        // Every user gets the same OrganizerId, taken from the
                                        // organizer object at this point. The generated key was
                                        // copied into that object right after the raw INSERT above.
                                        usr.OrganizerId = organizer.ID;
                                        setOrganizerUserCommandParams(cmd, usr);
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                trans.Commit();
                                // Runs only after the raw inserts have committed. Those inserts
                                // went through myConnection, not through the context, so the
                                // context holds none of them.
                                await context.SaveChangesAsync();
                            }
                            catch (Exception e1)
                            {
                                _logger.Log(e1.ToString(), Category.Exception, Priority.High);
                                // One failing row discards every row in this transaction. The
                                // error is only logged and not rethrown, so the caller gets no
                                // sign that nothing was saved.
                                trans.Rollback();
                            }
                        } //trans

                        myConnection.Close();
                    }
                }

            }
            catch (Exception e)
            {
                // Catches failures outside the transaction, such as creating the context,
                // CheckDatabaseError or opening the connection. Those are logged and swallowed as
                // well.
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }        

        /// <summary>
        /// Save list of projects in DBModel.ProjectTable
        /// </summary>
        /// <param name="projectList">List of projects</param>
        public async void SaveProjects(IEnumerable<ProjectTable> projectList)
        {
            try
            {
                using (EnterpriseDBContext context = new EnterpriseDBContext())
                {
                    CheckDatabaseError(context);

                    // Seeding happens only when the Organizers table is empty.
                    // CreateOrganizerAndUsers is async void, so this call returns at its first
                    // await. That await comes after its own commit, so the organizer and user rows
                    // are already committed before the project transaction below opens, unless
                    // seeding failed and rolled back. Count() runs before the null test, so the
                    // null test never protects the Count() call.
                    if (context.Organizers.Count() == 0 || context.Organizers == null)                 
                        CreateOrganizerAndUsers();

                    //DBModels.ProjectTable
                    using (SQLiteConnection myConnection = new SQLiteConnection(context.Database.Connection.ConnectionString))
                    {
                        // The connection string comes from the EF context, so project rows land in
                        // the same file the context reads.
                        myConnection.Open();
                        using (SQLiteTransaction trans = myConnection.BeginTransaction())
                        {
                            try
                            {
                                // A null list leaves the transaction uncommitted. It is disposed
                                // at the end of the using block, so nothing is written and nothing
                                // is logged.
                                if (projectList != null)
                                {
                                    String insertString = "INSERT INTO [ProjectTables] " +
                                                            "(" +
                                                            "[Project_Name] , " +
                                                            "[NodeId] , " +
                                                            "[Proj_Id] , " +
                                                            "[Wbs_Project_Id] ," +
                                                            "[Project_ID] ," +
                                                            "[Planned_Start_Date] ," +
                                                            "[Scheduled_Finish_Date] ," +
                                                            "[Must_Finish_By] ," +
                                                            "[At_Completion_Duration] ," +
                                                            "[Remaining_Duration] ," +
                                                            "[Added_By] ," +
                                                            "[Date_Added] ," +
                                                            "[Data_Date] ," +
                                                            "[Original_Budget] ," +
                                                            "[Parent_WBS] ," +
                                                            "[Actual_Start] ," +
                                                            "[Actual_Finish] ," +
                                                            "[Baseline_Start_Date] ," +
                                                            "[Baseline_Finish_Date] ," +
                                                            "[Baseline_Duration] ," +
                                                            "[Total_Float] ," +
                                                            "[Actual_Labor_Cost] ," +
                                                            "[Actual_Labor_Unit] ," +
                                                            "[Actual_material_Cost] ," +
                                                            "[Actual_Non_Labour_Cost] ," +
                                                            "[Actual_Non_Labour_Unit] ," +
                                                            "[Actual_Expense_Cost] ," +
                                                            "[LastUpdated] ," +
                                                            "[Calendar_ID] ," +
                                                            "[UniqueReferenceId] ," +
                                                            "[Calendar_Name] ," +
                                                            "[Budget_Expense_Cost] ," +
                                                            "[Budget_Labor_Cost] ," +
                                                            "[Budget_Material_Cost] ," +
                                                            "[Budget_Non_Labor_cost] ," +
                                                            "[Budget_Labor_Unit] ," +
                                                            "[Budget_Non_Labor_Unit] ," +
                                                            "[Project_Location] ," +
                                                            "[ParentProjId] ," +
                                                            "[ProjectFlag] ," +
                                                            "[ProjectType]  ," +
                                                            "[CreatedBy] ," +
                                                            "[CreatedOn] ," +
                                                            "[UpdatedBy] ," +
                                                            "[UpdatedOn] ," +
                                                            "[IsDeleted] ," +
                                                            "[ConnectionString]," +
                                                            "[FilePath] " +
                                                            ") ";

                                    insertString = insertString + "VALUES(@Project_Name ,@NodeId ,@Proj_Id ,@Wbs_Project_Id ,@Project_ID ,@Planned_Start_Date ,@Scheduled_Finish_Date ,@Must_Finish_By ,@At_Completion_Duration ,@Remaining_Duration ,@Added_By ,@Date_Added ,@Data_Date ,@Original_Budget ,@Parent_WBS ,@Actual_Start ,@Actual_Finish ,@Baseline_Start_Date ,@Baseline_Finish_Date ,@Baseline_Duration ,@Total_Float ,@Actual_Labor_Cost ,@Actual_Labor_Unit ,@Actual_material_Cost ,@Actual_Non_Labour_Cost ,@Actual_Non_Labour_Unit ,@Actual_Expense_Cost ,@LastUpdated ,@Calendar_ID ,@UniqueReferenceId ,@Calendar_Name ,@Budget_Expense_Cost ,@Budget_Labor_Cost ,@Budget_Material_Cost ,@Budget_Non_Labor_cost ,@Budget_Labor_Unit ,@Budget_Non_Labor_Unit ,@Project_Location ,@ParentProjId ,@ProjectFlag ,@ProjectType  ,@CreatedBy ,@CreatedOn ,@UpdatedBy ,@UpdatedOn ,@IsDeleted,@ConnectionString,@FilePath)";
                                    using (SQLiteCommand cmd = myConnection.CreateCommand())
                                    {
                                        cmd.CommandText = insertString;
                                        // One command and one parameter set serve every project.
                                        // setProjectCommandParams has to assign every parameter on
                                        // each pass, or a value from the previous project would be
                                        // written again.
                                        initProjectCommandParams(cmd);
                                        // Rows are inserted in the enumeration order of
                                        // projectList. A lazy sequence is enumerated once here.
                                        foreach (var project in projectList)
                                        {
                                            setProjectCommandParams(cmd, project);
                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                    trans.Commit();
                                    // Reached only when the list was non-null and the commit above
                                    // succeeded.
                                    await context.SaveChangesAsync();
                                }
                            }
                            catch (Exception e1)
                            {
                                _logger.Log(e1.ToString(), Category.Exception, Priority.High);
                                // Any failing project row discards the whole list. The error is
                                // logged and swallowed, so the caller cannot tell a partial import
                                // from a full one.
                                trans.Rollback();
                            }
                        }
                        myConnection.Close();
                    }

                }

            }
            catch (Exception e)
            {
                // Catches failures before the transaction starts, such as CheckDatabaseError or
                // opening the connection. The method is async void, so logging is the only trace
                // of them.
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }


        /// <summary>
        /// Save List of tasks, predecessors, successsor, resource
        /// </summary>
        /// <param name="model">predecessor model container</param>
        public async void SaveTasks(EnterpriseDBModel model)
        {
            // A null model throws on the first line inside the try block. It ends up here, where
            // it is logged and nothing is written.
            try
            {
                List<TaskTable> taskList = model.Tasks;
                List<PredecessorTable> preList = model.Predecessors;
                List<SuccessorTable> succList = model.Successors;
                List<ResourceTable> resList = model.Resources;

                using (EnterpriseDBContext context = new EnterpriseDBContext())
                {

                    CheckDatabaseError(context);

                    using (SQLiteConnection myConnection = new SQLiteConnection(context.Database.Connection.ConnectionString))
                    {
                        // Opened after CheckDatabaseError, so the raw inserts only reach a
                        // database the context has already checked.
                        myConnection.Open();
                        using (SQLiteTransaction trans = myConnection.BeginTransaction())
                        {
                            try
                            {
                                // Only the task list is checked for null. The predecessor,
                                // successor and resource lists must be non-null whenever tasks are
                                // present. A foreach over null throws, and the catch below then
                                // rolls back the whole batch, tasks included.
                                if (taskList != null)
                                {
                                    String insertString = "INSERT INTO [TaskTables] " +
                                                   "(" +
                                                   "[ActivityCalendar] , " +
                                                   "[ActivityPercentCompleteType] , " +
                                                   "[ActivityResources] , " +
                                                   "[ActivityStatus] , " +
                                                   "[ActualDuration] , " +
                                                   "[ActualFinish] , " +
                                                   "[ActualLaborUnit] , " +
                                                   "[ActualNonLabourUnit] , " +
                                                   "[ActualStart] , " +
                                                   "[AddedBy] , " +
                                                   "[Critical] , " +
                                                   "[AtCompletionLaborUnit] ," +
                                                   "[AtCompletionNonlaborUnit] ," +
                                                   "[BaselineDuration] , " +
                                                   "[BaselineFinishDate] , " +
                                                   "[BaselineStartDate] , " +
                                                   "[BaselingLaborUnit] , " +
                                                   "[BaselingNonlaborUnit] , " +
                                                   "[BudgetLaborUnit] , " +
                                                   "[BudgetNonlaborUnit] , " +
                                                   "[Completion] , " +
                                                   "[DateAdded] , " +
                                                   "[DurationType] , " +
                                                   "[EarlyFinish] , " +
                                                   "[EarlyStart] , " +
                                                   "[Finish] , " +
                                                   "[FloatPath] , " +
                                                   "[FreeFloat] , " +
                                                   "[LastUpdated] , " +
                                                   "[LateFinish] , " +
                                                   "[LateStart] , " +
                                                   "[OriginalDuration] , " +
                                                   "[ParentWBS] , " +
                                                   "[PercentComplete] , " +
                                                   "[PredecessorList] , " +
                                                   "[PrimaryConstraint_Date] , " +
                                                   "[PrimaryConstraint_Type] , " +
                                                   "[PrimaryResourceName] , " +
                                                   "[ProjectFlagNode] , " +
                                                   "[ProjectID] , " +
                                                   "[ProjGUID] , " +
                                                   "[RemainingDuration] , " +
                                                   "[RemainingLaborUnit] , " +
                                                   "[RemainingNonlaborUnit] , " +
                                                   "[ResourceID] , " +
                                                   "[Start] , " +
                                                   "[SuccessorList] , " +
                                                   "[TaskId] , " +
                                                   "[TaskName] , " +
                                                   "[TaskWbsId] , " +
                                                   "[TotalFloat] , " +
                                                   "[WBSCode] , " +
                                                   "[WbsID] , " +
                                                   "[WBSName] , " +
                                                   "[ProjectType]," +
                                                   "[ScheduledStart]," +
                                                   "[ScheduledFinish]," +
                                                   "[UniqueRefID]," +
                                                   "[ProjectShortName]," +
                                                   "[ProjectName]," +
                                                   "[FilePath] , " +
                                                   "[ProjectFileType] " +
                                                   ") ";

                                    insertString = insertString + "VALUES(@ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources ,@ActivityStatus ,@ActualDuration ,@ActualFinish ,@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy ,@Critical ,@AtCompletionLaborUnit ,@AtCompletionNonlaborUnit ,@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate ,@BaselingLaborUnit ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit ,@Completion ,@DateAdded ,@DurationType ,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath ,@FreeFloat ,@LastUpdated ,@LateFinish ,@LateStart ,@OriginalDuration ,@ParentWBS ,@PercentComplete ,@PredecessorList ,@PrimaryConstraint_Date ,@PrimaryConstraint_Type ,@PrimaryResourceName ,@ProjectFlagNode ,@ProjectID ,@ProjGUID ,@RemainingDuration ,@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start ,@SuccessorList ,@TaskId ,@TaskName ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID ,@WBSName,@ProjectType,@ScheduledStart,@ScheduledFinish,@UniqueRefID,@ProjectShortName,@ProjectName,@FilePath,@ProjectFileType)";

                                    String insertPredString = "INSERT INTO [PredecessorTables] " +
                                                                "([Lags]," +
                                                                "[Relations]," +
                                                                "[Predecessor]," +
                                                                "[Lag]," +
                                                                "[Activity_ID]," +
                                                                "[Activity_Name]," +
                                                                "[Activity_Status]," +
                                                                "[Resource_Name]," +
                                                                "[Critical]," +
                                                                "[Driving]," +
                                                                "[Start]," +
                                                                "[Finish]," +
                                                                "[Early_Start]," +
                                                                "[Early_Finish]," +
                                                                "[Late_Start]," +
                                                                "[Late_Finish]," +
                                                                "[Free_Float]," +
                                                                "[Total_Float]," +
                                                                "[Remaining_Duration]," +
                                                                "[WBS_Name]," +
                                                                "[Tasks_ID]," +
                                                                "[ProjectID])";

                                    insertPredString = insertPredString + "VALUES(@Lags,@Relations,@Predecessor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Tasks_ID,@ProjectID)";

                                    String insertSuccString = "INSERT INTO [SuccessorTables] " +
                                                                 "([Lags]," +
                                                                 "[Relations]," +
                                                                 "[Successor]," +
                                                                 "[Lag]," +
                                                                 "[Activity_ID]," +
                                                                 "[Activity_Name]," +
                                                                 "[Activity_Status]," +
                                                                 "[Resource_Name]," +
                                                                 "[Critical]," +
                                                                 "[Driving]," +
                                                                 "[Start]," +
                                                                 "[Finish]," +
                                                                 "[Early_Start]," +
                                                                 "[Early_Finish]," +
                                                                 "[Late_Start]," +
                                                                 "[Late_Finish]," +
                                                                 "[Free_Float]," +
                                                                 "[Total_Float]," +
                                                                 "[Remaining_Duration]," +
                                                                 "[WBS_Name]," +
                                                                 "[Tasks_ID]," +
                                                                 "[ProjectID])";

                                    insertSuccString = insertSuccString + "VALUES(@Lags,@Relations,@Successor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Tasks_ID,@ProjectID)";


                                    String insertResString = "INSERT INTO [ResourceTables] " +
                                                              "([Resource_Name]," +
                                                              "[Resource_ID]," +
                                                              "[Role_Id]," +
                                                              "[Calendar_Id]," +
                                                              "[Resource_Type]," +
                                                              "[Resource_Start]," +
                                                              "[Max_Units]," +
                                                              "[Default_Units]," +
                                                              "[OverTime_Factor]," +
                                                              "[Standard_Rate]," +
                                                              "[Cost_Unit_Of_Resource]," +
                                                              "[Currency]," +
                                                              "[Calendar]," +
                                                              "[Primary_Role]," +
                                                              "[Unit_Of_Measure]," +
                                                              "[Resource_Code]," +
                                                              "[Title]," +
                                                              "[Employee_Code]," +
                                                              "[Office_Phone]," +
                                                              "[Email_Address]," +
                                                              "[Parent_Resource_Id]," +
                                                              "[Tasks_ID]," +
                                                              "[ProjectID])";

                                    insertResString = insertResString + "VALUES(@Resource_Name,@Resource_ID,@Role_Id,@Calendar_Id,@Resource_Type,@Resource_Start,@Max_Units,@Default_Units,@OverTime_Factor,@Standard_Rate,@Cost_Unit_Of_Resource,@Currency,@Calendar,@Primary_Role,@Unit_Of_Measure,@Resource_Code,@Title,@Employee_Code,@Office_Phone,@Email_Address,@Parent_Resource_Id,@Tasks_ID,@ProjectID)";


                                    using (SQLiteCommand cmd = myConnection.CreateCommand())
                                    {
                                        cmd.CommandText = insertString;
                                        // Same pattern as the project insert: the parameters are
                                        // declared once and overwritten for each task before the
                                        // insert runs.
                                        initTaskCommandParams(cmd);
                                        foreach (var task in taskList)
                                        {
                                            setTaskCommandParams(cmd, task);
                                            // Each ExecuteNonQuery runs inside trans, opened on
                                            // this same connection, so the rows stay invisible to
                                            // other connections until the commit.
                                            cmd.ExecuteNonQuery();
                                        }
                                    }

                                    using (SQLiteCommand cmd = myConnection.CreateCommand())
                                    {
                                        cmd.CommandText = insertPredString;
                                        // Predecessor and successor inserts use separate commands
                                        // because their column lists differ in the Predecessor and
                                        // Successor columns.
                                        initPredCommandParams(cmd);
                                        foreach (var pred in preList)
                                        {
                                            setPredecessorCommandParams(cmd, pred);
                                            cmd.ExecuteNonQuery();
                                        }
                                    }


                                    using (SQLiteCommand cmd = myConnection.CreateCommand())
                                    {
                                        cmd.CommandText = insertSuccString;
                                        initSuccCommandParams(cmd);
                                        foreach (var succ in succList)
                                        {
                                            setSuccessorCommandParams(cmd, succ);
                                            cmd.ExecuteNonQuery();
                                        }
                                    }

                                    using (SQLiteCommand cmd = myConnection.CreateCommand())
                                    {
                                        cmd.CommandText = insertResString;
                                        initResourceCommandParams(cmd);
                                        // Resources are written last. They carry Tasks_ID and
                                        // ProjectID values copied from the models, not keys
                                        // generated by the task inserts.
                                        foreach (var res in resList)
                                        {
                                            setResourceCommandParams(cmd, res);
                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                    trans.Commit();
                                    // Reached only after all four tables have committed.
                                    await context.SaveChangesAsync();
                                }
                            }
                            catch (Exception e1)
                            {
                                _logger.Log(e1.ToString(), Category.Exception, Priority.High);
                                // Tasks, predecessors, successors and resources share one
                                // transaction. A failure in any table discards all four, so links
                                // are never kept without their tasks.
                                trans.Rollback();
                            }
                        }
                        myConnection.Close();
                    }

                }

            }
            catch (Exception e)
            {
                // Catches failures outside the transaction, including a null model, context
                // creation and connection errors.
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }


#if UNUSED_OTHER_SCHEMA // uncalled; rennebex_* MySQL tables and ProjectModel members of another version: left out of the build
        /// <summary>
        /// Save List of projects with their tasks, predecessors, successsor, resource
        /// </summary>
        /// <param name="projectList">List of projects</param>
        /// <param name="connectionString">connection string of the target database</param>
        public async void SaveTasks(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            try
            {
                // A null list writes nothing, and nothing is logged. The recursive call for child
                // projects passes through the same check.
                if (projectList == null)
                    return;

                // The connection string is supplied by the caller, and each call, recursive ones
                // included, opens its own connection.
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                  // Awaited, so with async void the caller regains control here, before any
                  // project is written.
                  await conn.OpenAsync();
                    using (MySqlTransaction trans = conn.BeginTransaction())
                    {

                        // Projects are written in list order. Each one has its own try block, so
                        // one failing project does not stop the others from being attempted.
                        foreach (var project in projectList)
                        {
                            try
                            {
                                // A failing project is rolled back to here, so the others stay in
                                // the one commit below.
                                await new MySqlCommand("SAVEPOINT project", conn, trans).ExecuteNonQueryAsync();
                                // A project with no tasks but a child list counts as a container.
                                // Its own row is not inserted here. Its children are saved by a
                                // recursive call, and the loop moves on to the next sibling. That
                                // call opens its own connection and transaction and is not
                                // awaited, so the children commit or roll back on their own, apart
                                // from this batch.
                                if (project.TaskList.Count == 0 && project.ProjectModelList != null)
                                {
                                    SaveTasks(project.ProjectModelList, connectionString);
                                    continue;
                                }

                                // The server tables carry the rennebex_ prefix, unlike the
                                // local SQLite table names used by the other SaveTasks.
                                using (MySqlCommand cmd = new MySqlCommand(@"
                INSERT INTO rennebex_projecttable(
                    ProjectID,
                    Proj_Id,
                    Project_Name,
                    FilePath,
                    Planned_Start_Date,
                    Scheduled_Finish_Date,
                    Must_Finish_By,
                    At_Completion_Duration,
                    Remaining_Duration,
                    Added_By,
                    Date_Added,
                    Data_Date,
                    Original_Budget,
                    Actual_Start,
                    Actual_Finish,
                    Baseline_Start_Date,
                    Baseline_Finish_Date,
                    Baseline_Duration,
                    Total_Float,
                    Actual_Labor_Cost,
                    Actual_Labor_Unit,
                    Actual_material_Cost,
                    Actual_Non_Labour_Cost,
                    Actual_Non_Labour_Unit,
                    Actual_Expense_Cost,
                    LastUpdated,
                    Calendar_ID,
                    Calendar_Name,
                    Budget_Expense_Cost,
                    Budget_Labor_Cost,
                    Budget_Material_Cost,
                    Budget_Non_Labor_cost,
                    Budget_Labor_Unit,
                    Budget_Non_Labor_Unit,
                    ParentProjId,
                    Project_Location,
                    ProjectFlag,
                    ProjectType,
                    CreatedOn,
                    CreatedBy,
                    UpdatedOn,
                    UpdatedBy,
                    IsDeleted,
                    NodeId,
                    Wbs_Project_Id,
                    Parent_WBS,
                    UniqueReferenceId
                  
                    ) 
                VALUES(
                        @ProjectID ,@Proj_Id ,@Project_Name ,@FilePath ,@Planned_Start_Date ,@Scheduled_Finish_Date ,
                        @Must_Finish_By ,@At_Completion_Duration ,@Remaining_Duration ,@Added_By ,
                        @Date_Added ,@Data_Date ,@Original_Budget ,@Actual_Start ,@Actual_Finish ,@Baseline_Start_Date ,
                        @Baseline_Finish_Date ,@Baseline_Duration ,@Total_Float ,@Actual_Labor_Cost ,@Actual_Labor_Unit ,
                        @Actual_material_Cost ,@Actual_Non_Labour_Cost ,@Actual_Non_Labour_Unit ,@Actual_Expense_Cost ,
                        @LastUpdated ,@Calendar_ID ,@Calendar_Name ,@Budget_Expense_Cost ,@Budget_Labor_Cost ,@Budget_Material_Cost ,
                        @Budget_Non_Labor_cost ,@Budget_Labor_Unit ,@Budget_Non_Labor_Unit ,@ParentProjId ,@Project_Location ,@ProjectFlag ,@ProjectType ,@CreatedOn ,
                        @CreatedBy , @UpdatedOn , @UpdatedBy , @IsDeleted , @NodeId , @Wbs_Project_Id , @Parent_WBS , @UniqueReferenceId);", conn))
                                {
                                    // The string SetValues returns is appended to the INSERT text.
                                    // SetValues also receives the command, so it can bind this
                                    // project's values on it.
                                    cmd.CommandText += SetValues(project, cmd);
                                    // A command created on the connection is not part of the open
                                    // MySQL transaction until it is assigned here. Without this,
                                    // the row would not be part of the commit or rollback below.
                                    cmd.Transaction = trans;
                                    await cmd.ExecuteNonQueryAsync();
                                }

                                // Empty task, predecessor, successor and resource lists skip their
                                // inserts entirely. A null list throws at the first check above
                                // and is handled by the per-project catch.
                                if (project.TaskList.Count() > 0)
                                    using (MySqlCommand cmd1 = new MySqlCommand())
                                    {
                                        String insertString1 = "INSERT INTO rennebex_tasktable" +
"(" +
"   [ActivityCalendar] , " +
"   [ActivityPercentCompleteType] , " +
"   [ActivityResources] , " +
"   [ActivityStatus] , " +
"   [ActualDuration] , " +
"   [ActualFinish] , " +
"   [ActualLaborUnit] , " +
"   [ActualNonLabourUnit] , " +
"   [ActualStart] , " +
"   [AddedBy] , " +
"   [Critical] , " +
"   [AtCompletionLaborUnit] ," +
"   [AtCompletionNonlaborUnit] ," +
"   [BaselineDuration] , " +
"   [BaselineFinishDate] , " +
"   [BaselineStartDate] , " +
"   [BaselingLaborUnit] , " +
"   [BaselingNonlaborUnit] , " +
"   [BudgetLaborUnit] , " +
"   [BudgetNonlaborUnit] , " +
"   [Completion] , " +
"   [DateAdded] , " +
"   [DurationType] , " +
"   [EarlyFinish] , " +
"   [EarlyStart] , " +
"   [Finish] , " +
"   [FloatPath] , " +
"   [FreeFloat] , " +
"   [LastUpdated] , " +
"   [LateFinish] , " +
"   [LateStart] , " +
"   [OriginalDuration] , " +
"   [ParentWBS] , " +
"   [PercentComplete] , " +
"   [PredecessorList] , " +
"   [PrimaryConstraint_Date] , " +
"   [PrimaryConstraint_Type] , " +
"   [PrimaryResourceName] , " +
"   [ProjectFlagNode] , " +
"   [ProjectID] , " +
"   [ProjGUID] , " +
"   [RemainingDuration] , " +
"   [RemainingLaborUnit] , " +
"   [RemainingNonlaborUnit] , " +
"   [ResourceID] , " +
"   [Start] , " +
"   [SuccessorList] , " +
"   [TaskId] , " +
"   [TaskName] , " +
"   [TaskWbsId] , " +
"   [TotalFloat] , " +
"   [WBSCode] , " +
"   [WbsID] , " +
"   [WBSName] , " +
"   [ProjectType]," +
"   [ScheduledStart]," +
"   [ScheduledFinish]," +
"   [UniqueRefID]," +
"   [ProjectShortName]," +
"   [ProjectName]," +
"   [FilePath] , " +
"   [ProjectFileType] " +
") ";

                                        insertString1 = insertString1 + @"VALUES(
                             @ActivityCalendar ,@ActivityPercentCompleteType ,@ActivityResources ,@ActivityStatus ,@ActualDuration ,@ActualFinish 
                        

                            ,@ActualLaborUnit ,@ActualNonLabourUnit ,@ActualStart ,@AddedBy ,@Critical ,@AtCompletionLaborUnit 
                        
                            ,@AtCompletionNonlaborUnit ,@BaselineDuration ,@BaselineFinishDate ,@BaselineStartDate ,@BaselingLaborUnit
                          
                            ,@BaselingNonlaborUnit ,@BudgetLaborUnit ,@BudgetNonlaborUnit ,@Completion 

                            ,@DateAdded ,@DurationType ,@EarlyFinish ,@EarlyStart ,@Finish ,@FloatPath ,@FreeFloat ,@LastUpdated 

                            ,@LateFinish ,@LateStart ,@OriginalDuration ,@ParentWBS ,@PercentComplete ,@PredecessorList ,@PrimaryConstraint_Date 

                            ,@PrimaryConstraint_Type ,@PrimaryResourceName ,@ProjectFlagNode ,@ProjectID ,@ProjGUID ,@RemainingDuration 
                            
                            ,@RemainingLaborUnit ,@RemainingNonlaborUnit ,@ResourceID ,@Start ,@SuccessorList ,@TaskId ,@TaskName 
                           
                            ,@TaskWbsId ,@TotalFloat ,@WBSCode ,@WbsID ,@WBSName, @ProjectType,@ScheduledStart,@ScheduledFinish,
                            @UniqueRefID,@ProjectShortName,@ProjectName,@FilePath,@ProjectFileType
                                        )";


                                        cmd1.CommandText = insertString1.Replace("[", "`").Replace("]", "`");
                                        cmd1.Connection = conn;
                                        cmd1.Transaction = trans;
                                        // The task parameter helpers are shared with the SQLite
                                        // path. The placeholder names in insertString1 must match
                                        // the names those helpers declare.
                                        initTaskCommandParams(cmd1);
                                        // Every task of this project goes through the one command,
                                        // with its values overwritten before each await.
                                        foreach (var task in project.TaskList)
                                        {
                                            setTaskCommandParams(cmd1, task);
                                            await cmd1.ExecuteNonQueryAsync();
                                        }
                                    }

                                // Links are inserted after the tasks within the same transaction.
                                // Their order only matters for constraints the server checks per
                                // statement.
                                if (project.PredecessorList.Count() > 0)
                                    using (MySqlCommand cmd2 = new MySqlCommand())
                                    {
                                        String insertRelString2 = "INSERT INTO rennebex_predecessortable" +
                                                                    "(" +
                                                                    "[Lags]," +
                                                                    "[Relations]," +
                                                                    "[Predecessor]," +
                                                                    "[Lag]," +
                                                                    "[Activity_ID]," +
                                                                    "[Activity_Name]," +
                                                                    "[Activity_Status]," +
                                                                    "[Resource_Name]," +
                                                                    "[Critical]," +
                                                                    "[Driving]," +
                                                                    "[Start]," +
                                                                    "[Finish]," +
                                                                    "[Early_Start]," +
                                                                    "[Early_Finish]," +
                                                                    "[Late_Start]," +
                                                                    "[Late_Finish]," +
                                                                    "[Free_Float]," +
                                                                    "[Total_Float]," +
                                                                    "[Remaining_Duration]," +
                                                                    "[WBS_Name]," +
                                                                    "[Tasks_ID]," +
                                                                    "[ProjectID])";

                                        insertRelString2 = insertRelString2 + "VALUES(@Lags,@Relations,@Predecessor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Tasks_ID,@ProjectID)";

                                        // Each child command joins the same transaction as the
                                        // project row, so one commit publishes a project together
                                        // with its tasks, links and resources.
                                        cmd2.Connection = conn;
                                        cmd2.Transaction = trans;
                                        cmd2.CommandText = insertRelString2.Replace("[", "`").Replace("]", "`");
                                        initPredCommandParams(cmd2);
                                        foreach (var pred in project.PredecessorList)
                                        {
                                            setPredecessorCommandParams(cmd2, pred);
                                            await cmd2.ExecuteNonQueryAsync();
                                        }
                                    }

                                if (project.SuccessorList.Count() > 0)
                                    using (MySqlCommand cmd3 = new MySqlCommand())
                                    {
                                        String insertSuccString3 = "INSERT INTO rennebex_successortable " +
                                                                     "([Lags]," +
                                                                     "[Relations]," +
                                                                     "[Successor]," +
                                                                     "[Lag]," +
                                                                     "[Activity_ID]," +
                                                                     "[Activity_Name]," +
                                                                     "[Activity_Status]," +
                                                                     "[Resource_Name]," +
                                                                     "[Critical]," +
                                                                     "[Driving]," +
                                                                     "[Start]," +
                                                                     "[Finish]," +
                                                                     "[Early_Start]," +
                                                                     "[Early_Finish]," +
                                                                     "[Late_Start]," +
                                                                     "[Late_Finish]," +
                                                                     "[Free_Float]," +
                                                                     "[Total_Float]," +
                                                                     "[Remaining_Duration]," +
                                                                     "[WBS_Name]," +
                                                                     "[Tasks_ID]," +
                                                                     "[ProjectID])";


                                        insertSuccString3 = insertSuccString3 + "VALUES(@Lags,@Relations,@Successor,@Lag,@Activity_ID,@Activity_Name,@Activity_Status,@Resource_Name,@Critical,@Driving,@Start,@Finish,@Early_Start,@Early_Finish,@Late_Start,@Late_Finish,@Free_Float,@Total_Float,@Remaining_Duration,@WBS_Name,@Tasks_ID,@ProjectID)";

                                        cmd3.Connection = conn;
                                        cmd3.Transaction = trans;
                                        cmd3.CommandText = insertSuccString3.Replace("[", "`").Replace("]", "`");
                                        initSuccCommandParams(cmd3);
                                        foreach (var succ in project.SuccessorList)
                                        {
                                            setSuccessorCommandParams(cmd3, succ);
                                            await cmd3.ExecuteNonQueryAsync();
                                        }
                                    }


                                if (project.ResourceList.Count() > 0)
                                    using (MySqlCommand cmd4 = new MySqlCommand())
                                    {

                                        String insertResString4 = "INSERT INTO rennebex_resourcetable " +
                                                                  "([Resource_Name]," +
                                                                  "[Resource_ID]," +
                                                                  "[Role_Id]," +
                                                                  "[Calendar_Id]," +
                                                                  "[Resource_Type]," +
                                                                  "[Resource_Start]," +
                                                                  "[Max_Units]," +
                                                                  "[Default_Units]," +
                                                                  "[OverTime_Factor]," +
                                                                  "[Standard_Rate]," +
                                                                  "[Cost_Unit_Of_Resource]," +
                                                                  "[Currency]," +
                                                                  "[Calendar]," +
                                                                  "[Primary_Role]," +
                                                                  "[Unit_Of_Measure]," +
                                                                  "[Resource_Code]," +
                                                                  "[Title]," +
                                                                  "[Employee_Code]," +
                                                                  "[Office_Phone]," +
                                                                  "[Email_Address]," +
                                                                  "[Parent_Resource_Id]," +
                                                                  "[Tasks_ID]," +
                                                                  "[ProjectID])";

                                        insertResString4 = insertResString4 + "VALUES(@Resource_Name,@Resource_ID,@Role_Id,@Calendar_Id,@Resource_Type,@Resource_Start,@Max_Units,@Default_Units,@OverTime_Factor,@Standard_Rate,@Cost_Unit_Of_Resource,@Currency,@Calendar,@Primary_Role,@Unit_Of_Measure,@Resource_Code,@Title,@Employee_Code,@Office_Phone,@Email_Address,@Parent_Resource_Id,@Tasks_ID,@ProjectID)";

                                        cmd4.Connection = conn;
                                        cmd4.Transaction = trans;
                                        cmd4.CommandText = insertResString4.Replace("[", "`").Replace("]", "`");
                                        initResourceCommandParams(cmd4);
                                        // Resources are written last for each project, after its
                                        // tasks and links, all inside the same transaction.
                                        foreach (var res in project.ResourceList)
                                        {
                                            setResourceCommandParams(cmd4, res);
                                            await cmd4.ExecuteNonQueryAsync();
                                        }
                                    }
                            }
                            catch (Exception e1)
                            {
                                _logger.Log(e1.ToString(), Category.Exception, Priority.High);
                                // If the rollback itself throws, that error is dropped so the loop
                                // can go on with the remaining projects. The first error has
                                // already been logged above.
                                try
                                {
                                    new MySqlCommand("ROLLBACK TO SAVEPOINT project", conn, trans).ExecuteNonQuery();
                                }
                                catch (Exception) { }
                            }
                        }

                        // One commit covers every project in this list. A failure inside one
                        // project is caught below, so the loop still goes on to the next project
                        // before this line runs.
                        trans.Commit();
                    }

                    conn.Close();
                }


            }
            catch (Exception e)
            {
                // Catches a failed open, a failed begin or a failed final commit for the whole
                // list. All of these are logged only.
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }
#endif

        #endregion

    }
}
