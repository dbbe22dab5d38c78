using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneBex.Business.DashboardModels;
using RenneBex.Business.DBModels;
using Newtonsoft.Json;
using System.Data.Entity;
using Prism.Logging;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region Task Methods

        /// <summary>
        /// Gets the olap task from task table.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        private static OlapTaskModel GetOlapTaskFromTaskTable(DataRow reader)
        {
            // Builds one analysis record from a task row. Every column named below must exist in
            // the row's table, or the indexer throws. A DBNull value falls back to 0, string.Empty
            // or DateTime.MinValue, so a missing date reads as DateTime.MinValue and never as
            // null.
            OlapTaskModel task = new OlapTaskModel();
            // Convert.ToInt32 throws on text that is not an integer. A stored number beyond the
            // Int32 range overflows and throws too, so a bad value stops the mapping of the whole
            // row.
            task.ParentWBS = reader["ParentWBS"] == DBNull.Value ? 0 : Convert.ToInt32(reader["ParentWBS"]);
            task.ActivityID = reader["ProjectID"] == DBNull.Value ? string.Empty : reader["ProjectID"].ToString();
            task.ActivityName = reader["TaskName"] == DBNull.Value ? string.Empty : reader["TaskName"].ToString();
            task.ActivityType = reader["ProjectType"] == DBNull.Value ? string.Empty : reader["ProjectType"].ToString();
            task.ActivityStatus = reader["ActivityStatus"] == DBNull.Value ? string.Empty : reader["ActivityStatus"].ToString();
            // A date column must hold a DateTime when it is not DBNull. The cast unboxes, so a
            // date stored as text throws InvalidCastException here.
            task.ActualStart = reader["ActualStart"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["ActualStart"];
            task.ActualFinish = reader["ActualFinish"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["ActualFinish"];
            task.WBSID = reader["WbsID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["WbsID"]);
            task.WBSCode = reader["WBSCode"] == DBNull.Value ? string.Empty : reader["WBSCode"].ToString();
            task.WBSName = reader["WBSName"] == DBNull.Value ? string.Empty : reader["WBSName"].ToString();
            // Numbers are parsed as text in the current culture. The decimal separator is
            // therefore set by culture first. For en-US and en-GB, "2,5" becomes "2.5". For da-DK,
            // "2.5" becomes "2,5". Any other culture parses the text as it stands. The same rule
            // repeats for every numeric column below.
            string originalDur = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                originalDur = reader["OriginalDuration"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                originalDur = reader["OriginalDuration"].ToString().Replace('.', ',');
            }
            else
            {
                // A DBNull value gives an empty string here. That is harmless, because the DBNull
                // check below returns 0 before this text is parsed.
                originalDur = reader["OriginalDuration"].ToString();
            }
            // The string comparisons above check only the culture name. A process that runs under
            // another culture with a comma separator leaves the text unchanged, so "2.5" may parse
            // as 25 or throw, depending on that culture's group separator.
            task.OriginalDuration = reader["OriginalDuration"] == DBNull.Value ? 0 : Convert.ToDouble(originalDur);

            task.DurationType = reader["DurationType"] == DBNull.Value ? string.Empty : reader["DurationType"].ToString();
            task.PrimaryConstraintType = reader["PrimaryConstraint_Type"] == DBNull.Value ? string.Empty : reader["PrimaryConstraint_Type"].ToString();
            task.PrimaryConstraintDate = reader["PrimaryConstraint_Date"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["PrimaryConstraint_Date"];
            string actDuration = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                actDuration = reader["ActualDuration"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                actDuration = reader["ActualDuration"].ToString().Replace('.', ',');
            }
            else
            {
                actDuration = reader["ActualDuration"].ToString();
            }
            // ActualDuration and RemainingDuration are kept as decimal, while the other durations
            // and units are double. A target type changed on one side only will still compile but
            // will round differently.
            task.ActualDuration = reader["ActualDuration"] == DBNull.Value ? Convert.ToDecimal(0.00) : Convert.ToDecimal(actDuration);

            string freeFloat = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                freeFloat = reader["FreeFloat"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                freeFloat = reader["FreeFloat"].ToString().Replace('.', ',');
            }
            else
            {
                freeFloat = reader["FreeFloat"].ToString();
            }
            task.FreeFloat = reader["FreeFloat"] == DBNull.Value ? 0 : Convert.ToDouble(freeFloat);

            string totalFloat = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                totalFloat = reader["TotalFloat"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                totalFloat = reader["TotalFloat"].ToString().Replace('.', ',');
            }
            else
            {
                totalFloat = reader["TotalFloat"].ToString();
            }
            task.TotalFloat = reader["TotalFloat"] == DBNull.Value ? 0 : Convert.ToDouble(totalFloat);
            task.FloatPath = reader["FloatPath"] == DBNull.Value ? string.Empty : reader["FloatPath"].ToString();
            task.AddedBy = reader["AddedBy"] == DBNull.Value ? string.Empty : reader["AddedBy"].ToString();
            task.AddedDate = reader["DateAdded"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["DateAdded"];
            task.EarlyStart = reader["EarlyStart"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["EarlyStart"];
            task.EarlyFinish = reader["EarlyFinish"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["EarlyFinish"];
            task.LateStart = reader["LateStart"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["LateStart"];
            task.LateFinish = reader["LateFinish"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["LateFinish"];
            task.ActivityCalendar = reader["ActivityCalendar"] == DBNull.Value ? string.Empty : reader["ActivityCalendar"].ToString();
            task.Critical = reader["Critical"] == DBNull.Value ? string.Empty : reader["Critical"].ToString();
            task.Resources = reader["ActivityResources"] == DBNull.Value ? string.Empty : reader["ActivityResources"].ToString();
            string budLabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                budLabourUnit = reader["BudgetLaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                budLabourUnit = reader["BudgetLaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                budLabourUnit = reader["BudgetLaborUnit"].ToString();
            }
            task.BudgetLabourUnit = reader["BudgetLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(budLabourUnit);

            string budNonlabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                budNonlabourUnit = reader["BudgetNonlaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                budNonlabourUnit = reader["BudgetNonlaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                budNonlabourUnit = reader["BudgetNonlaborUnit"].ToString();
            }
            task.BudgetNonlabourUnit = reader["BudgetNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(budNonlabourUnit);

            string actLabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                actLabourUnit = reader["ActualLaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                actLabourUnit = reader["ActualLaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                actLabourUnit = reader["ActualLaborUnit"].ToString();
            }
            task.ActualLabourUnit = reader["ActualLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(actLabourUnit);

            string actNonLabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                actNonLabourUnit = reader["ActualNonLabourUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                actNonLabourUnit = reader["ActualNonLabourUnit"].ToString().Replace('.', ',');
            }
            else
            {
                actNonLabourUnit = reader["ActualNonLabourUnit"].ToString();
            }
            task.ActualNonLabourUnit = reader["ActualNonLabourUnit"] == DBNull.Value ? 0 : Convert.ToDouble(actNonLabourUnit);

            string atCompLabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                atCompLabourUnit = reader["AtCompletionLaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                atCompLabourUnit = reader["AtCompletionLaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                atCompLabourUnit = reader["AtCompletionLaborUnit"].ToString();
            }
            task.AtCompletionLabourUnit = reader["AtCompletionLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(atCompLabourUnit);

            string atCompNonLabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                atCompNonLabourUnit = reader["AtCompletionNonlaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                atCompNonLabourUnit = reader["AtCompletionNonlaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                atCompNonLabourUnit = reader["AtCompletionNonlaborUnit"].ToString();
            }
            task.AtCompletionNonlabourUnit = reader["AtCompletionNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(atCompNonLabourUnit);

            string remlabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                remlabourUnit = reader["RemainingLaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                remlabourUnit = reader["RemainingLaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                remlabourUnit = reader["RemainingLaborUnit"].ToString();
            }
            task.RemainingLabourUnit = reader["RemainingLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(remlabourUnit);

            string remNonlabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                remNonlabourUnit = reader["RemainingNonlaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                remNonlabourUnit = reader["RemainingNonlaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                remNonlabourUnit = reader["RemainingNonlaborUnit"].ToString();
            }
            task.RemainingNonlabourUnit = reader["RemainingNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(remNonlabourUnit);

            string baseLabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                baseLabourUnit = reader["BaselingLaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                baseLabourUnit = reader["BaselingLaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                baseLabourUnit = reader["BaselingLaborUnit"].ToString();
            }
            task.BaselineLabourUnit = reader["BaselingLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(baseLabourUnit);

            string baseNonlabourUnit = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                baseNonlabourUnit = reader["BaselingNonlaborUnit"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                baseNonlabourUnit = reader["BaselingNonlaborUnit"].ToString().Replace('.', ',');
            }
            else
            {
                baseNonlabourUnit = reader["BaselingNonlaborUnit"].ToString();
            }
            task.BaselineNonlabourUnit = reader["BaselingNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(baseNonlabourUnit);

            // PercentComplete skips the separator handling above. Convert.ToDecimal reads a
            // numeric cell directly, but a text cell is parsed in the current culture.
            task.PhysicalPercentComplete = reader["PercentComplete"] == DBNull.Value ? Convert.ToDecimal(0.00) : Convert.ToDecimal(reader["PercentComplete"]);
            task.ResourceID = reader["ResourceID"] == DBNull.Value ? string.Empty : reader["ResourceID"].ToString();
            task.ResourceName = reader["PrimaryResourceName"] == DBNull.Value ? string.Empty : reader["PrimaryResourceName"].ToString();
            string remDuration = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                remDuration = reader["RemainingDuration"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                remDuration = reader["RemainingDuration"].ToString().Replace('.', ',');
            }
            else
            {
                remDuration = reader["RemainingDuration"].ToString();
            }
            task.RemainingDuration = reader["RemainingDuration"] == DBNull.Value ? Convert.ToDecimal(0.00) : Convert.ToDecimal(remDuration);

            task.ActivityPercentCompleteType = reader["ActivityPercentCompleteType"] == DBNull.Value ? string.Empty : reader["ActivityPercentCompleteType"].ToString();
            task.PredecessorsList = reader["PredecessorList"] == DBNull.Value ? string.Empty : reader["PredecessorList"].ToString();
            task.SuccessorsList = reader["SuccessorList"] == DBNull.Value ? string.Empty : reader["SuccessorList"].ToString();
            task.BaselineStart = reader["BaselineStartDate"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["BaselineStartDate"];
            task.BaselineFinish = reader["BaselineFinishDate"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["BaselineFinishDate"];
            string baseDuration = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                baseDuration = reader["BaselineDuration"].ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                baseDuration = reader["BaselineDuration"].ToString().Replace('.', ',');
            }
            else
            {
                baseDuration = reader["BaselineDuration"].ToString();
            }
            task.BaselineDuration = reader["BaselineDuration"] == DBNull.Value ? 0 : Convert.ToDouble(baseDuration);

            task.Start = reader["Start"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["Start"];
            task.Finish = reader["Finish"] == DBNull.Value ? DateTime.MinValue : (DateTime?)reader["Finish"];

            // ProjectID is filled from ProjectShortName, and ActivityID is filled from the
            // ProjectID column above. Both columns must be present in the row.
            task.ProjectName = reader["ProjectName"] == DBNull.Value ? string.Empty : reader["ProjectName"].ToString();
            // for template 4 (startup resources): No ProjectID in DB Table, used is ProjectShortName
            task.ProjectID = reader["ProjectShortName"] == DBNull.Value ? string.Empty : reader["ProjectShortName"].ToString();

            // The ten activity code columns use the names Udf01 to Udf09 and then Udf010. A loop
            // that builds these names with a format string would produce "Udf10" and miss the last
            // column.
            task.UDF01ActivityType = reader["Udf01Type"] == DBNull.Value ? string.Empty : reader["Udf01Type"].ToString();
            task.UDF02ActivityType = reader["Udf02Type"] == DBNull.Value ? string.Empty : reader["Udf02Type"].ToString();
            task.UDF03ActivityType = reader["Udf03Type"] == DBNull.Value ? string.Empty : reader["Udf03Type"].ToString();
            task.UDF04ActivityType = reader["Udf04Type"] == DBNull.Value ? string.Empty : reader["Udf04Type"].ToString();
            task.UDF05ActivityType = reader["Udf05Type"] == DBNull.Value ? string.Empty : reader["Udf05Type"].ToString();
            task.UDF06ActivityType = reader["Udf06Type"] == DBNull.Value ? string.Empty : reader["Udf06Type"].ToString();
            task.UDF07ActivityType = reader["Udf07Type"] == DBNull.Value ? string.Empty : reader["Udf07Type"].ToString();
            task.UDF08ActivityType = reader["Udf08Type"] == DBNull.Value ? string.Empty : reader["Udf08Type"].ToString();
            task.UDF09ActivityType = reader["Udf09Type"] == DBNull.Value ? string.Empty : reader["Udf09Type"].ToString();
            task.UDF010ActivityType = reader["Udf010Type"] == DBNull.Value ? string.Empty : reader["Udf010Type"].ToString();

            task.UDF01ActivityCode = reader["Udf01Code"] == DBNull.Value ? string.Empty : reader["Udf01Code"].ToString();
            task.UDF02ActivityCode = reader["Udf02Code"] == DBNull.Value ? string.Empty : reader["Udf02Code"].ToString();
            task.UDF03ActivityCode = reader["Udf03Code"] == DBNull.Value ? string.Empty : reader["Udf03Code"].ToString();
            task.UDF04ActivityCode = reader["Udf04Code"] == DBNull.Value ? string.Empty : reader["Udf04Code"].ToString();
            task.UDF05ActivityCode = reader["Udf05Code"] == DBNull.Value ? string.Empty : reader["Udf05Code"].ToString();
            task.UDF06ActivityCode = reader["Udf06Code"] == DBNull.Value ? string.Empty : reader["Udf06Code"].ToString();
            task.UDF07ActivityCode = reader["Udf07Code"] == DBNull.Value ? string.Empty : reader["Udf07Code"].ToString();
            task.UDF08ActivityCode = reader["Udf08Code"] == DBNull.Value ? string.Empty : reader["Udf08Code"].ToString();
            task.UDF09ActivityCode = reader["Udf09Code"] == DBNull.Value ? string.Empty : reader["Udf09Code"].ToString();
            task.UDF010ActivityCode = reader["Udf010Code"] == DBNull.Value ? string.Empty : reader["Udf010Code"].ToString();

            return task;
        }
        #endregion

        #region Share DB Methods
        /// <summary>
        /// Inserts one row into Users inside its own transaction. The method is async void, so
        /// callers cannot await it or observe its failure. Every exception is only logged. A null
        /// user opens a connection and a transaction, then disposes the transaction without writing
        /// anything.
        /// </summary>
        public async void WriteUserToShareDB(User user)
        {
            try
            {
                using (ImportDBContext context = new ImportDBContext())
                {
                    // CheckDatabaseError runs against the EF context before a raw SQLite
                    // connection is opened on the same connection string.
                    CheckDatabaseError(context);

                    // The raw SQLite connection is separate from the context's own connection. The
                    // INSERT below therefore commits through this connection alone, and
                    // SaveChangesAsync is not part of that transaction.
                    using (SQLiteConnection conn = new SQLiteConnection(context.Database.Connection.ConnectionString))
                    {
                        conn.Open();

                        using (SQLiteTransaction myTransaction = conn.BeginTransaction())
                        {
                            try
                            {
                                if (user != null)
                                {
                                    // Only the four inserted columns are copied into the new
                                    // object, so the ID of the caller's user is never sent.
                                    User userSyn = new User();

                                    userSyn.UserName = user.UserName;
                                    userSyn.Password = user.Password;
                                    userSyn.DBConnection = user.DBConnection;
                                    userSyn.Role = user.Role;
                                    string sqlCmd = "INSERT INTO [Users] ([UserName],[Password],[DBConnection],[Role])";
                                    // No space separates ")" and "VALUES". SQLite accepts this,
                                    // because the closing parenthesis ends the column list.
                                    sqlCmd = sqlCmd + "VALUES(@UserName,@Password,@DBConnection,@Role)";
                                    using (SQLiteCommand cmd = conn.CreateCommand())
                                    {
                                        cmd.CommandText = sqlCmd;
                                        // The parameters are created first and then given values
                                        // from the user. setUserCommandParams is expected to find
                                        // them already on the command.
                                        initUserCommandParams(cmd);
                                        setUserCommandParams(cmd, userSyn);

                                        cmd.ExecuteNonQuery();
                                    }
                                    // The commit comes before the await. If SaveChangesAsync
                                    // throws, the catch below calls Rollback on a transaction that
                                    // has already committed.
                                    myTransaction.Commit();
                                    await context.SaveChangesAsync();
                                }
                            }
                            catch (Exception error)
                            {
                                _logger.Log(error.ToString(), Category.Exception, Priority.High);
                                myTransaction.Rollback();
                            }
                        }

                        conn.Close();
                    }
                }
            }
            catch (Exception error)
            {
                _logger.Log(error.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Updates a Users row matched by user.ID, inside its own transaction. The method is async
        /// void, and errors are only logged. If no row matches, nothing changes and no error is
        /// raised.
        /// </summary>
        public async void UpdateUserToShareDB(User user)
        {
            try
            {
                using (ImportDBContext context = new ImportDBContext())
                {
                    CheckDatabaseError(context);

                    using (SQLiteConnection conn = new SQLiteConnection(context.Database.Connection.ConnectionString))
                    {
                        conn.Open();

                        using (SQLiteTransaction myTransaction = conn.BeginTransaction())
                        {
                            try
                            {
                                // The SET list includes @UserId. It gets its value only through
                                // the helper calls below, so those helpers must add it.
                                string sqlCmd = "UPDATE [Users] SET UserId = @UserId, UserName = @UserName, Password = @Password, DBConnection = @DBConnection, Role = @Role Where ID = @ID";

                                using (SQLiteCommand cmd = conn.CreateCommand())
                                {
                                    cmd.CommandText = sqlCmd;
                                    initUserCommandParams(cmd);
                                    // user is not checked for null here. A null user fails inside
                                    // this try block; the error is logged and the transaction is
                                    // rolled back.
                                    setUserCommandParams(cmd, user);
                                    // @ID is added after the shared user parameters, because those
                                    // parameters do not include the key used in the WHERE clause.
                                    cmd.Parameters.AddWithValue("@ID", user.ID);

                                    cmd.ExecuteNonQuery();
                                }
                                myTransaction.Commit();
                                await context.SaveChangesAsync();
                            }
                            catch (Exception error)
                            {
                                _logger.Log(error.ToString(), Category.Exception, Priority.High);
                                myTransaction.Rollback();
                            }
                        }

                        conn.Close();
                    }
                }
            }
            catch (Exception error)
            {
                _logger.Log(error.ToString(), Category.Exception, Priority.High);
            }
        }

#if UNUSED_OTHER_SCHEMA // uncalled; singular tables and task members of another version: left out of the build
        /// <summary>
        /// Writes the project to share DB.
        /// </summary>
        /// <param name="activityList">The activity list.</param>
        /// <param name="subFoldername">The sub foldername.</param>
        public async void WriteProjectToShareDB(IEnumerable<Infragistics.Controls.Schedules.ProjectTask> activityList, string subFoldername)
        {
            // Writes a whole schedule into the shared database: one TaskTable row per task, plus
            // predecessor, successor, resource and UDF rows. All of this runs inside a single
            // SQLite transaction, so one bad row rolls back the whole import. The method is async
            // void and only logs errors. subFoldername is not read.
            using (ImportDBContext context = new ImportDBContext())
            {
                // A null connection string ends the method before any connection is opened.
                if (context.Database.Connection.ConnectionString == null)
                {
                    return;
                }

                // These lists collect the rows as they are inserted. They are not read again later
                // in the method.
                List<TaskTable> cmdTaskTable = new List<TaskTable>();
                List<PredecessorTable> cmdPredTable = new List<PredecessorTable>();
                List<SuccessorTable> cmdSuccTable = new List<SuccessorTable>();
                List<ResourceTable> cmdResourceTable = new List<ResourceTable>();
                List<UDFTable> cmdUDFTable = new List<UDFTable>();

                // This connection and the transaction below are not in using blocks. They are
                // released only by the explicit Close call, and that call is skipped when an
                // exception escapes from Open.
                SQLiteConnection conn = new SQLiteConnection(context.Database.Connection.ConnectionString);
                {
                    try
                    {
                        conn.Open();

                        SQLiteTransaction myTransaction = conn.BeginTransaction();

                        try
                        {

                            //INSERT WBS
                            string sqlCmdTask =
                                @"INSERT INTO [TaskTable] ([TaskId],[UserId],[ParentWbsID],[WbsID],[WBSCode],[WBSName],[ProjectName],[ProjectID],[TaskName],[ProjectType],[ActivityStatus],[ActualStart],[ActualFinish],[OriginalDuration],[DurationType],[ActualDuration],[RemainingDuration],[PhysicalPercentComplete],[ActivityPercentCompleteType],[PrimaryConstraint_Type],[PrimaryConstraint_Date],[Start],[Finish],[BaselineStartDate],[BaselineFinishDate],[BaselineDuration],[ResourceID],[PrimaryResourceName],[ActivityResources],[FreeFloat],[TotalFloat],[FloatPath],[AddedBy],[DateAdded],[EarlyStart],[EarlyFinish],[LateStart],[LateFinish],[ActivityCalendar],[Critical],[BudgetLaborUnit],[BudgetNonlaborUnit],[ActualLaborUnit],[ActualNonLabourUnit],[AtCompletionLaborUnit],[AtCompletionNonlaborUnit],[RemainingLaborUnit],[RemainingNonlaborUnit],[BaselingLaborUnit],[BaselingNonlaborUnit],[Udf01Type],[Udf02Type],[Udf03Type],[Udf04Type],[Udf05Type],[Udf06Type],[Udf07Type],[Udf08Type],[Udf09Type],[Udf010Type],[Udf01Code],[Udf02Code],[Udf03Code],[Udf04Code],[Udf05Code],[Udf06Code],[Udf07Code],[Udf08Code],[Udf09Code],[Udf010Code])";
                            sqlCmdTask += "VALUES(@TaskId,@UserId,@ParentWbsID,@WbsID,@WBSCode,@WBSName,@ProjectName,@ProjectID,@TaskName,@ProjectType,@ActivityStatus,@ActualStart,@ActualFinish,@OriginalDuration,@DurationType,@ActualDuration,@RemainingDuration,@PhysicalPercentComplete,@ActivityPercentCompleteType,@PrimaryConstraint_Type,@PrimaryConstraint_Date,@Start,@Finish,@BaselineStartDate,@BaselineFinishDate,@BaselineDuration,@ResourceID,@PrimaryResourceName,@ActivityResources,@FreeFloat,@TotalFloat,@FloatPath,@AddedBy,@DateAdded,@EarlyStart,@EarlyFinish,@LateStart,@LateFinish,@ActivityCalendar,@Critical,@BudgetLaborUnit,@BudgetNonlaborUnit,@ActualLaborUnit,@ActualNonLabourUnit,@AtCompletionLaborUnit,@AtCompletionNonlaborUnit,@RemainingLaborUnit,@RemainingNonlaborUnit,@BaselingLaborUnit,@BaselingNonlaborUnit,@Udf01Type,@Udf02Type,@Udf03Type,@Udf04Type,@Udf05Type,@Udf06Type,@Udf07Type,@Udf08Type,@Udf09Type,@Udf010Type,@Udf01Code,@Udf02Code,@Udf03Code,@Udf04Code,@Udf05Code,@Udf06Code,@Udf07Code,@Udf08Code,@Udf09Code,@Udf010Code)";

                            //INSERT Predecessor
                            string sqlCmdPred =
                                @"INSERT INTO [PredecessorTable] ([PredecessorId],[UserId],[TaskID],[PredOID],[PredecessorId2],[PredecessorProjectID],[PredecessorWBS],[PredecessorLinktype],[PredecessorUniqueId],[PredecessorLag])";
                            sqlCmdPred += "VALUES(@PredecessorId,@UserId,@TaskID,@PredOID,@PredecessorId2,@PredecessorProjectID,@PredecessorWBS,@PredecessorLinktype,@PredecessorUniqueId,@PredecessorLag)";

                            //INSERT Successor
                            string sqlCmdSucc =
                                @"INSERT INTO [SuccessorTable] ([SuccessorId],[UserId],[TaskID],[SuccOID],[SuccessorId2],[SuccessorProjectID],[SuccessorWBS],[SuccessorLinktype],[SuccessorUniqueId],[SuccessorLag])";
                            sqlCmdSucc += "VALUES(@SuccessorId,@UserId,@TaskID,@SuccOID,@SuccessorId2,@SuccessorProjectID,@SuccessorWBS,@SuccessorLinktype,@SuccessorUniqueId,@SuccessorLag)";

                            //INSERT Resource
                            string sqlCmdRes =
                                @"INSERT INTO [ResourceTable] ([ResourceId],[UserId],[TaskID],[OID],[ResourceCode])";
                            sqlCmdRes += "VALUES(@ResourceId,@UserId,@TaskID,@OID,@ResourceCode)";

                            //INSERT UDF
                            string sqlCmdUDF =
                                @"INSERT INTO [UDFTable] ([UDFId],[UserId],[TaskID],[OID],[UDFCode],[UDFType])";
                            sqlCmdUDF += "VALUES(@UDFId,@UserId,@TaskID,@OID,@UDFCode,@UDFType)";


                            // A null or empty list still reaches the Commit below, with no rows
                            // written.
                            if (activityList != null && activityList.Any())
                            {
                                foreach (Infragistics.Controls.Schedules.ProjectTask task in activityList)
                                {
                                    TaskTable taskPP = new TaskTable();

                                    // The UserId value depends on the name of the current role:
                                    // Administrator gives 1, Manager gives 2, Regular_1 gives 3
                                    // and Regular_2 gives 4. Any other role keeps the default of
                                    // 1. The same mapping is repeated for every kind of row below.
                                    taskPP.UserId = 1;

                                    var role = Enum.GetName(typeof(UserRole), CurrentUser.Role);
                                    if (role == "Administrator")
                                    {
                                        taskPP.UserId = 1;
                                    }
                                    else if (role == "Manager")
                                    {
                                        taskPP.UserId = 2;
                                    }
                                    else if (role == "Regular_1")
                                    {
                                        taskPP.UserId = 3;
                                    }
                                    else if (role == "Regular_2")
                                    {
                                        taskPP.UserId = 4;
                                    }

                                    // ParentTaskID and ID must convert to Int32. A null
                                    // ParentTaskID gives 0, and non-numeric text throws and rolls
                                    // back the whole import.
                                    taskPP.ParentWbsID = Convert.ToInt32(task.ParentTaskID);
                                    // WbsID is later used as the TaskID of every child row, so it
                                    // ties the child rows to this task.
                                    taskPP.WbsID = Convert.ToInt32(task.ID);

                                    taskPP.WBSCode = task.WBSCode; 
                                    taskPP.WBSName = task.Name;

                                    // DataItem is used as a DataRowView. Any other type becomes
                                    // null after the "as", and the indexer then throws.
                                    taskPP.ProjectName = task.DataItem == null ? string.Empty : CreateTestSafeString((task.DataItem as DataRowView)["ProjectName"].ToString());
                                    taskPP.ProjectID = task.DataItem == null ? string.Empty : CreateTestSafeString((task.DataItem as DataRowView)["ID"].ToString());
                                    taskPP.TaskName = task.DataItem == null ? string.Empty : CreateTestSafeString((task.DataItem as DataRowView)["TaskName"].ToString());
                                    taskPP.ProjectType = task.DataItem == null ? string.Empty : CreateTestSafeString((task.DataItem as DataRowView)["ProjectType"].ToString());
                                    taskPP.ActivityStatus = task.DataItem == null ? string.Empty : CreateTestSafeString((task.DataItem as DataRowView)["ActivityStatus"].ToString());
                                    taskPP.ActualStart = task.ActualStart;
                                    taskPP.ActualFinish = task.ActualFinish;
                                    // Only whole days are kept, so a duration of 2 days and 12
                                    // hours is stored as 2.
                                    taskPP.OriginalDuration = task.OriginalDuration == null ? 0 : task.OriginalDuration.Days;
                                    string typename = "";
                                    // TaskType is matched on its ToString text. Values other than
                                    // 1, 2 and 3, or enum names, leave typename empty.
                                    switch (task.TaskType.ToString())
                                    {
                                        case "1":
                                            typename = "Fixed Work";
                                            break;
                                        case "2":
                                            typename = "Fixed Duration";
                                            break;
                                        case "3":
                                            typename = "Fixed Units";
                                            break;
                                    }

                                    taskPP.DurationType = task.TaskType == null ? string.Empty : typename;

                                    // These direct casts need exact boxed types. A DBNull or a
                                    // double in a decimal column throws InvalidCastException.
                                    taskPP.ActualDuration = task.DataItem == null ? 0 : (decimal)(task.DataItem as DataRowView)["ActualDuration"];
                                    taskPP.RemainingDuration = task.DataItem == null ? 0 : (decimal)(task.DataItem as DataRowView)["RemainingDuration"];
                                    taskPP.PhysicalPercentComplete = task.DataItem == null ? 0 : (decimal)(task.DataItem as DataRowView)["PercentComplete"];
                                    taskPP.ActivityPercentCompleteType = task.DataItem == null ? string.Empty : ((task.DataItem as DataRowView)["ActivityPercentCompleteType"]).ToString();

                                    typename = "";
                                    // Constraint codes 0 to 7 are mapped to their labels. Any
                                    // other code gives an empty type.
                                    switch (task.ConstraintType.ToString())
                                    {
                                        case "0":
                                            typename = "Start ON";
                                            break;
                                        case "1":
                                            typename = "Start ON or LATER";
                                            break;
                                        case "2":
                                            typename = "Start ON or EARLIER";
                                            break;
                                        case "3":
                                            typename = "Finish ON";
                                            break;
                                        case "4":
                                            typename = "Finish ON or LATER";
                                            break;
                                        case "5":
                                            typename = "Finish ON or EARLIER";
                                            break;
                                        case "6":
                                            typename = "Mandatory Start";
                                            break;
                                        case "7":
                                            typename = "Mandatory Finish";
                                            break;
                                    }
                                    taskPP.PrimaryConstraintType = task.ConstraintType == null ? string.Empty : typename;
                                    // default(DateTime) stands for "no date" and is stored as
                                    // null.
                                    taskPP.PrimaryConstraintDate = task.ConstraintDate == new DateTime() ? (DateTime?)null : task.ConstraintDate;
                                    taskPP.Start = task.Start == new DateTime() ? (DateTime?)null : task.Start;
                                    taskPP.Finish = task.Finish == new DateTime() ? (DateTime?)null : task.Finish;
                                    // A DBNull baseline date is stored as null.
                                    taskPP.BaselineStartDate = task.DataItem == null || ((task.DataItem as DataRowView)["BaselineStartDate"] as DateTime?) == new DateTime() ? (DateTime?)null : (task.DataItem as DataRowView)["BaselineStartDate"] as DateTime?;
                                    taskPP.BaselineFinishDate = task.DataItem == null || ((task.DataItem as DataRowView)["BaselineFinishDate"] as DateTime?) == new DateTime() ? (DateTime?)null : (task.DataItem as DataRowView)["BaselineFinishDate"] as DateTime?;
                                    taskPP.BaselineDuration = task.DataItem == null ? 0 : (double)(task.DataItem as DataRowView)["BaselineDuration"];
                                    taskPP.ActivityResources = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["ActivityResources"].ToString();

                                    taskPP.FreeFloat = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["FreeFloat"] as double?;
                                    taskPP.TotalFloat = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["TotalFloat"] as double?;
                                    taskPP.FloatPath = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["FloatPath"].ToString();
                                    taskPP.AddedBy = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["AddedBy"].ToString();
                                    // DateAdded must be non-null when a DataItem exists, because
                                    // the cast here is to DateTime and not to DateTime?.
                                    taskPP.DateAdded = task.DataItem == null ? DateTime.Now : (DateTime)(task.DataItem as DataRowView)["DateAdded"];
                                    taskPP.EarlyStart = task.DataItem == null ? (DateTime?)null : (task.DataItem as DataRowView)["EarlyStart"] as DateTime?;
                                    taskPP.EarlyFinish = task.DataItem == null ? (DateTime?)null : (task.DataItem as DataRowView)["EarlyFinish"] as DateTime?;
                                    taskPP.LateStart = task.DataItem == null ? (DateTime?)null : (task.DataItem as DataRowView)["LateStart"] as DateTime?;
                                    taskPP.LateFinish = task.DataItem == null ? (DateTime?)null : (task.DataItem as DataRowView)["LateFinish"] as DateTime?;
                                    // The calendar is set to null here and then set again near the
                                    // end of the block, which gives string.Empty when there is no
                                    // DataItem.
                                    taskPP.ActivityCalendar = task.DataItem == null ? null : (task.DataItem as DataRowView)["ActivityCalendar"].ToString();
                                    taskPP.Critical = task.DataItem == null ? null : (task.DataItem as DataRowView)["Critical"].ToString();
                                    taskPP.BudgetLaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["BudgetLaborUnit"] as double?;

                                    taskPP.BudgetNonlaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["BudgetNonlaborUnit"] as double?;
                                    taskPP.ActualLaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["ActualLaborUnit"] as double?;
                                    taskPP.ActualNonLabourUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["ActualNonLabourUnit"] as double?;
                                    taskPP.AtCompletionLaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["AtCompletionLaborUnit"] as double?;
                                    taskPP.AtCompletionNonlaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["AtCompletionNonlaborUnit"] as double?;
                                    taskPP.RemainingLaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["RemainingLaborUnit"] as double?;
                                    taskPP.RemainingNonlaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["RemainingNonlaborUnit"] as double?;
                                    taskPP.BaselingLaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["BaselingLaborUnit"] as double?;
                                    taskPP.BaselingNonlaborUnit = task.DataItem == null ? 0 : (task.DataItem as DataRowView)["BaselingNonlaborUnit"] as double?;

                                    taskPP.PredecessorList = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["PredecessorList"].ToString();
                                    taskPP.SuccessorList = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["SuccessorList"].ToString();

                                    taskPP.Udf01Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf01Type"].ToString();
                                    taskPP.Udf02Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf02Type"].ToString();
                                    taskPP.Udf03Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf03Type"].ToString();
                                    taskPP.Udf04Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf04Type"].ToString();
                                    taskPP.Udf05Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf05Type"].ToString();
                                    taskPP.Udf06Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf06Type"].ToString();
                                    taskPP.Udf07Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf07Type"].ToString();
                                    taskPP.Udf08Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf08Type"].ToString();
                                    taskPP.Udf09Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf09Type"].ToString();
                                    taskPP.Udf010Type = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf010Type"].ToString();

                                    taskPP.Udf01Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf01Code"].ToString();
                                    taskPP.Udf02Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf02Code"].ToString();
                                    taskPP.Udf03Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf03Code"].ToString();
                                    taskPP.Udf04Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf04Code"].ToString();
                                    taskPP.Udf05Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf05Code"].ToString();
                                    taskPP.Udf06Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf06Code"].ToString();
                                    taskPP.Udf07Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf07Code"].ToString();
                                    taskPP.Udf08Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf08Code"].ToString();
                                    taskPP.Udf09Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf09Code"].ToString();
                                    taskPP.Udf010Code = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["Udf010Code"].ToString();
                                    // This second assignment overrides the null given to
                                    // ActivityCalendar above.
                                    taskPP.ActivityCalendar = task.DataItem == null ? string.Empty : (task.DataItem as DataRowView)["ActivityCalendar"].ToString();

                                    // The task row is inserted before its links and resources, so
                                    // their TaskID refers to a row that has already been written.
                                    using (SQLiteCommand cmd = conn.CreateCommand())
                                    {
                                        cmd.CommandText = sqlCmdTask;
                                        setTaskCommandParams(cmd, taskPP);
                                        cmd.ExecuteNonQuery();
                                    }


                                    if (task.DataItem != null)
                                    {
                                        if ((task.DataItem as System.Data.DataRowView)["PredecessorList"].ToString() != string.Empty)
                                        {
                                            string activityPred = (task.DataItem as System.Data.DataRowView)["PredecessorList"].ToString();

                                            // Links are separated by "-", and each link ends with
                                            // "-". For example,
                                            // "12/P1/W1/FS/40/0d-13/P1/W2/SS/41/2d-" splits into
                                            // three parts, and the last one, which is empty, is
                                            // skipped. If a list has no trailing "-", its final
                                            // link is lost.
                                            String[] activityPReds = activityPred.Split('-');
                                            for (int k = 0; k < activityPReds.Length - 1; k++)
                                            {
                                                // Each link must have at least six "/" fields in
                                                // this order: id, project, WBS, link type, unique id
                                                // and lag. Fewer fields cause an
                                                // IndexOutOfRangeException, and fields 0 and 4 must
                                                // be integers.
                                                String[] predList = activityPReds[k].Split('/');

                                                PredecessorTable predPP = new PredecessorTable();
                                                predPP.UserId = 1;

                                                var rolePred = Enum.GetName(typeof(UserRole), CurrentUser.Role);
                                                if (rolePred == "Administrator")
                                                {
                                                    predPP.UserId = 1;
                                                }
                                                else if (rolePred == "Manager")
                                                {
                                                    predPP.UserId = 2;
                                                }
                                                else if (rolePred == "Regular_1")
                                                {
                                                    predPP.UserId = 3;
                                                }
                                                else if (rolePred == "Regular_2")
                                                {
                                                    predPP.UserId = 4;
                                                }

                                                predPP.TaskID = Convert.ToInt32(taskPP.WbsID);
                                                predPP.PredecessorId2 = Convert.ToInt32(predList[0]);
                                                predPP.PredecessorProjectID = CreateTestSafeString(predList[1]);
                                                predPP.PredecessorWBS = CreateTestSafeString(predList[2]);
                                                predPP.PredecessorLinktype = CreateTestSafeString(predList[3]);
                                                predPP.PredecessorUniqueId = Convert.ToInt32(predList[4]);
                                                predPP.PredecessorLag = CreateTestSafeString(predList[5]);
                                                cmdPredTable.Add(predPP);

                                                using (SQLiteCommand cmd = conn.CreateCommand())
                                                {
                                                    cmd.CommandText = sqlCmdPred;
                                                    setPredecessorCommandParams(cmd, predPP);

                                                    cmd.ExecuteNonQuery();
                                                }
                                            }
                                        }

                                        if ((task.DataItem as System.Data.DataRowView)["SuccessorList"].ToString() != string.Empty)
                                        {
                                            string activitySucc = (task.DataItem as System.Data.DataRowView)["SuccessorList"].ToString();

                                            // Successor links use the same layout as predecessors:
                                            // they are separated by "-", end with "-" and have six
                                            // "/" fields.
                                            String[] activitySuccs = activitySucc.Split('-');
                                            for (int k = 0; k < activitySuccs.Length - 1; k++)
                                            {
                                                String[] succList = activitySuccs[k].Split('/');

                                                SuccessorTable succPP = new SuccessorTable();
                                                succPP.UserId = 1;

                                                var roleSucc = Enum.GetName(typeof(UserRole), CurrentUser.Role);
                                                if (roleSucc == "Administrator")
                                                {
                                                    succPP.UserId = 1;
                                                }
                                                else if (roleSucc == "Manager")
                                                {
                                                    succPP.UserId = 2;
                                                }
                                                else if (roleSucc == "Regular_1")
                                                {
                                                    succPP.UserId = 3;
                                                }
                                                else if (roleSucc == "Regular_2")
                                                {
                                                    succPP.UserId = 4;
                                                }

                                                succPP.TaskID = Convert.ToInt32(taskPP.WbsID);
                                                succPP.SuccessorId2 = Convert.ToInt32(succList[0]);
                                                succPP.SuccessorProjectID = CreateTestSafeString(succList[1]);
                                                succPP.SuccessorWBS = CreateTestSafeString(succList[2]);
                                                succPP.SuccessorLinktype = CreateTestSafeString(succList[3]);
                                                succPP.SuccessorUniqueId = Convert.ToInt32(succList[4]);
                                                succPP.SuccessorLag = CreateTestSafeString(succList[5]);
                                                cmdSuccTable.Add(succPP);
                                                using (SQLiteCommand cmd = conn.CreateCommand())
                                                {
                                                    cmd.CommandText = sqlCmdSucc;
                                                    setSuccessorCommandParams(cmd, succPP);

                                                    cmd.ExecuteNonQuery();
                                                }
                                            }
                                        }

                                        if ((task.DataItem as System.Data.DataRowView)["ActivityResources"].ToString() != string.Empty)
                                        {
                                            string activityResources = (task.DataItem as System.Data.DataRowView)["ActivityResources"].ToString();
                                            // The resource list is split on "/" only. Each pass
                                            // of the loop reads one pair of parts; a last part
                                            // without a code gets an empty code.
                                            String[] activityRess = activityResources.Split('/');

                                            for (int k = 0; k < activityRess.Length; k += 2)
                                            {
                                                ResourceTable resPP = new ResourceTable();
                                                resPP.UserId = 1;

                                                var rolePred = Enum.GetName(typeof(UserRole), CurrentUser.Role);
                                                if (rolePred == "Administrator")
                                                {
                                                    resPP.UserId = 1;
                                                }
                                                else if (rolePred == "Manager")
                                                {
                                                    resPP.UserId = 2;
                                                }
                                                else if (rolePred == "Regular_1")
                                                {
                                                    resPP.UserId = 3;
                                                }
                                                else if (rolePred == "Regular_2")
                                                {
                                                    resPP.UserId = 4;
                                                }

                                                resPP.TaskID = Convert.ToInt32(taskPP.WbsID);
                                                resPP.OID = CreateTestSafeString(activityRess[k]);
                                                resPP.ResourceCode = CreateTestSafeString(k + 1 < activityRess.Length ? activityRess[k + 1] : string.Empty);
                                                cmdResourceTable.Add(resPP);

                                                using (SQLiteCommand cmd = conn.CreateCommand())
                                                {
                                                    cmd.CommandText = sqlCmdRes;
                                                    setResourceCommandParams(cmd, resPP);

                                                    cmd.ExecuteNonQuery();
                                                }
                                            }
                                        }

                                        string activityUDF = "INS/Installation_Planned_Day-ELP/Electrician-SUP/Supported-SEA/Sealant-LAS/Laser-RAB/Rabbet-MEA/MEA-DEM/Demolition-TOM/Topping_Out-INA/Insulation-FAC/Facade-HDP/Hard_Disk_Platform-WNT/Winterization-LFT/Elevator-GYD/Gypsum_Drywall-DOC/Door_Carpenter-PLT/Platform-FIN/Floors/Final_Finish-EQP/Equipment_Installation-MOV/Material_On_Site-HVC/HVAC-VEN/Ventilation-PAN/Paneling-TIA/Piling_Installation-DUC/Ductwork-PTA/Point_Anchor-CAB/Cable_Trays-LIG/Lighting-MET/Metal_Fabrication-ROF/Roofing-ELE/Electrical_Equipment-WLP/Wall_Ledger_Plate-BLV/Blast_Valvers-GRA/Grating-CON/CON-EIS/Erect_Int_Supports-ESS/ESS-PLS/Pour_level_slab-EES/EES-LVL/Level_Final_Grade-PWK/Pour_walls_and_Int_Ramps-RWS/Rebar_Walls_and_Ramps-FWS/Forms_Walls_and_Ramps-MWS/Misc_Work_Structures-ERB/<!CDATA[Erect_Rebar_Backfill_sides]>-WPR/Waterproofing-APL/Apply_Finish-PSS/Grout-MUD/Mudjack";

                                        // Each code entry is "CODE/Label" and entries are joined
                                        // by "-". Entries that do not split into exactly two "/"
                                        // parts are skipped, such as "FIN/Floors/Final_Finish".
                                        // This list does not come from the task, so every task
                                        // gets the same set of UDF rows.
                                        String[] activityUDFs = activityUDF.Split('-');

                                        int j = 0;
                                        for (j = 0; j < activityUDFs.Length; j++)
                                        {
                                            String[] udfListList = activityUDFs[j].Split('/');
                                            if (udfListList.Length == 2)
                                            {
                                                UDFTable udfPP = new UDFTable();
                                                udfPP.UserId = 1;

                                                var rolePred = Enum.GetName(typeof(UserRole), CurrentUser.Role);
                                                if (rolePred == "Administrator")
                                                {
                                                    udfPP.UserId = 1;
                                                }
                                                else if (rolePred == "Manager")
                                                {
                                                    udfPP.UserId = 2;
                                                }
                                                else if (rolePred == "Regular_1")
                                                {
                                                    udfPP.UserId = 3;
                                                }
                                                else if (rolePred == "Regular_2")
                                                {
                                                    udfPP.UserId = 4;
                                                }

                                                udfPP.OID = CreateTestSafeString(udfListList[0]);
                                                udfPP.UDFCode = CreateTestSafeString(udfListList[1]);
                                                udfPP.TaskID = Convert.ToInt32(taskPP.WbsID);
                                                // Every UDF row gets the same fixed type, whatever
                                                // its code.
                                                udfPP.UDFType = "Demolition_Task";

                                                using (SQLiteCommand cmd = conn.CreateCommand())
                                                {
                                                    cmd.CommandText = sqlCmdUDF;
                                                    setUdfCommandParams(cmd, udfPP);

                                                    cmd.ExecuteNonQuery();
                                                }
                                                cmdUDFTable.Add(udfPP);
                                            }
                                        }
                                    }
                                    // Each task is followed by two saves on the EF context. These
                                    // go through the context's own connection and not through the
                                    // SQLite transaction.
                                    await context.SaveChangesAsync();

                                    context.TransStatus = "1";
                                    await context.SaveChangesAsync();
                                }
                                // The commit happens only after every task has been written. An
                                // exception anywhere before this point rolls back all rows of this
                                // import.
                                myTransaction.Commit();

                            }
                        }
                        catch (Exception error)
                        {
                            _logger.Log(error.ToString(), Category.Exception, Priority.None);
                            // Priority.None is used here, while the user methods log with
                            // Priority.High.
                            myTransaction.Rollback();
                        }

                        conn.Close();
                    }
                    catch (Exception error)
                    {
                        _logger.Log(error.ToString(), Category.Exception, Priority.None);
                    }
                }
            }
        }
#endif
        #endregion
    }
}
