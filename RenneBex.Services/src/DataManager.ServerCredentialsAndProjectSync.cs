/*
 * Keeps a local MySQL database in step with server credentials and project records. It upserts
 * credentials for a database and server pair, updates a batch of project rows, and deletes
 * projects together with their rows in organizeruserprojectrels. Each method opens its own
 * connections and wraps writes in a transaction, which is committed on success or logged and
 * rolled back on failure. Errors go only to _logger and are never rethrown to the caller. The
 * credential upsert runs a lookup on one connection to choose UPDATE or INSERT, then runs that
 * statement on a second connection.
 */
using RenneBex.Business;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region AddUpdateServerCredentials

        /// <summary>
        /// Function to add/update Server Credentials in the local DB for future use.
        /// </summary>
        /// <param name="serverInfo">Server Info data model.</param>
        /// <param name="connectionString">Connection string of the local DB.</param>
        public async void AddUpdateServerCredentialsAsync(ServerP6Model serverInfo, string connectionString)
        {
            // needUpdation selects the statement below, and it stays false unless the lookup finds
            // a matching row.
            bool needUpdation = false;
            string sqlCommand = string.Empty;

            #region Check If the Record Exists

            // If the lookup throws, the error is logged and the method returns before any write,
            // so neither update nor insert runs.
            try
            {
            using (var connection = new MySqlConnection(connectionString))
            {
                await connection.OpenAsync();
                // The row is matched on both DatabaseName and ServerName, so that pair acts as the
                // key for a stored credential.
                string sqlString = "SELECT * FROM serverp6 WHERE DatabaseName = @CheckDatabaseName AND ServerName = @CheckServerName";
                using (MySqlCommand data = connection.CreateCommand())
                {
                    data.CommandText = sqlString;
                    data.Parameters.AddWithValue("@CheckDatabaseName", serverInfo.DatabaseName);
                    data.Parameters.AddWithValue("@CheckServerName", serverInfo.ServerName);
                    var execResult = data.ExecuteReaderAsync().Result;
                    // Only the presence of rows is checked, and the row contents are never read.
                    if (execResult.HasRows)
                    {
                        needUpdation = true;
                    }
                    else
                    {
                        needUpdation = false;
                    }
                }
                // The lookup connection is closed here, and the write opens a fresh connection of
                // its own.
                await connection.CloseAsync();
            }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return;
            }

            #endregion

            #region Update Or Insert

            // For example, if a row for database X on server Y exists, only its UserName and
            // Password change; otherwise a new row is inserted with CreatedBy and CreatedOn.
            if (needUpdation)
            {
                sqlCommand = string.Empty;
                sqlCommand = "UPDATE serverp6 SET " +
                "UserName = @CredUserName , " +
                "Password = @CredPassword " +
                "WHERE DatabaseName = @CredDatabaseName AND ServerName = @CredServerName";
            }
            else
            {
                sqlCommand = string.Empty;
                sqlCommand = "INSERT INTO serverp6 (DatabaseName , ServerName , UserName , Password ,CreatedBy ,CreatedOn) ";
                sqlCommand = sqlCommand + "VALUES(@DatabaseName ,@ServerName ,@UserName ,@Password ,@CreatedBy ,@CreatedOn)";
            }

            using (var newConnection = new MySqlConnection(connectionString))
            {
                await newConnection.OpenAsync();
                // The single write runs inside a transaction, so an exception before Commit leaves
                // the table as it was.
                using (MySqlTransaction transaction = newConnection.BeginTransaction())
                {
                    try
                    {
                        using (MySqlCommand fccommand = newConnection.CreateCommand())
                        {
                            fccommand.CommandText = sqlCommand;
                            // Both helpers get needUpdation, the same flag that chose the
                            // statement text, so their parameter handling follows the chosen path.
                            initServerP6CommandParamsMySQL(fccommand, needUpdation);
                            //add the parameter values here
                            setServerP6CommandParamsMySQL(fccommand, serverInfo, needUpdation);
                            // The UPDATE's @Cred placeholders are bound here from serverInfo,
                            // after the helpers have run.
                            if (needUpdation)
                            {
                                fccommand.Parameters.AddWithValue("@CredUserName", serverInfo.UserName);
                                fccommand.Parameters.AddWithValue("@CredPassword", serverInfo.Password);
                                fccommand.Parameters.AddWithValue("@CredDatabaseName", serverInfo.DatabaseName);
                                fccommand.Parameters.AddWithValue("@CredServerName", serverInfo.ServerName);
                            }
                            int count = await fccommand.ExecuteNonQueryAsync();
                            // Zero affected rows is logged as an exception-category entry, but the
                            // transaction is still committed.
                            if (count == 0)
                            {
                                _logger.Log(String.Format("Credentials for Server : {0} with Database  : {1} not {2} ", serverInfo.ServerName, serverInfo.DatabaseName, (needUpdation) ? "updated" : "inserted"), Category.Exception, Priority.High);
                            }
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged before rollback and is not rethrown, so the
                        // caller gets no signal of failure.
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                        transaction.Rollback();
                    }
                }
                await newConnection.CloseAsync();
            }

            #endregion
        }

        #endregion

        #region UpdateMultipleProjects

        /// <summary>
        /// Function to update multiple projects in the local DB.
        /// </summary>
        /// <param name="projectList">list of Project Model to updated in the local DB.</param>
        /// <param name="connectionString">Connection string of the local DB.</param>
        public async void UpdateMultipleProjectsAsync(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            // The outer catch covers failures in opening the connection or beginning the
            // transaction, and the inner catch covers failures in the updates.
            try
            {
                using (var connection = new MySqlConnection(connectionString))
                {
                    await connection.OpenAsync();

                    using (MySqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            // With a null list no statement runs and Commit is never called, so
                            // the transaction is disposed uncommitted.
                            if (projectList != null)
                            {
                                // The text ends at "WHERE Id = " and each project's ID is appended
                                // per row, so ID 42 gives "... WHERE Id = 42".
                                string sqlCommand = "UPDATE Projects SET " +
                                    "Project_Name = @Project_Name, " +
                                     "Proj_Id = @Proj_Id, " +
                                    "Wbs_Project_Id = @Wbs_Project_Id, " +
                                    "Project_ID = @Project_ID, " +
                                    "UpdatedBy = @UpdatedBy, " +
                                    "UpdatedOn = @UpdatedOn, " +
                                    "ProjectFlag = @ProjectFlag  " +
                                    "WHERE Id = ";

                                // All updates share one transaction, so an exception on any row
                                // rolls back the rows already updated in this batch.
                                foreach (var obj in projectList)
                                {
                                    using (MySqlCommand updateCommand = connection.CreateCommand())
                                    {
                                        updateCommand.CommandText = sqlCommand + obj.ID;

                                        // Parameters are declared first and then filled from the
                                        // current project, with a fresh command for each row.
                                        updateProjectCommandParamsMySQL(updateCommand);
                                        setUpdateProjectCommandParamsMySQL(updateCommand, obj);
                                        int count = await updateCommand.ExecuteNonQueryAsync();
                                        // An ID that matches no row affects zero rows; this is
                                        // logged and the loop moves on to the next project.
                                        if (count == 0)
                                        {
                                            _logger.Log(String.Format("Project : {0} with id : {1} not updated ", obj.Project_Name, obj.Proj_Id), Category.Exception, Priority.High);
                                        }
                                    }
                                }
                                transaction.Commit();
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.Log(ex.ToString(), Category.Exception, Priority.High);

                            transaction.Rollback();
                        }
                    }

                    // The connection is closed whether the batch committed or rolled back.
                    await connection.CloseAsync();
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion

        #region RemoveProjects
        /// <summary>
        /// Function to remove the projects given the project model data.
        /// </summary>
        /// <param name="projectList">Project Model Data.</param>
        /// <param name="connectionString">Connection string of the local DB.</param>
        public async void RemoveProjectsAsync(IEnumerable<ProjectModel> projectList, string connectionString)
        {
            try
            {
                // The IDs are joined into a comma-separated list for the IN clauses, so IDs 3, 7
                // and 9 give "3,7,9". A null projectList makes Select throw, and the outer catch
                // logs it.
                string projectIDs = String.Join(",", projectList.Select(t => t.ID.ToString()).ToList());

                using (var connection = new MySqlConnection(connectionString))
                {
                    await connection.OpenAsync();

                    // Relation rows are deleted in their own transaction, which is committed
                    // before the project rows are touched.
                    using (MySqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (var command = connection.CreateCommand())
                            {
                                // This removes every relation row whose ProjId is in the list.
                                string sqlCommand = string.Format("DELETE FROM organizeruserprojectrels WHERE ProjId in({0})", projectIDs);
                                command.CommandText = sqlCommand;
                                int count = await command.ExecuteNonQueryAsync();
                            }
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                            transaction.Rollback();
                        }
                    }
                    await connection.CloseAsync();
                }

                // The project rows are deleted on a second connection using the same ID list. This
                // step runs even if the relation delete rolled back, because that catch does not
                // rethrow.
                using (var connection = new MySqlConnection(connectionString))
                {
                    await connection.OpenAsync();

                    using (MySqlTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (var command = connection.CreateCommand())
                            {
                                string sqlCommand = string.Format("DELETE FROM projects where Id in ({0})", projectIDs);
                                command.CommandText = sqlCommand;
                                int count = await command.ExecuteNonQueryAsync();
                            }
                            // If this step fails after the first committed, the relation rows stay
                            // deleted while the projects remain.
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                            transaction.Rollback();
                        }
                    }
                    await connection.CloseAsync();
                }
            }
            catch (Exception ex)
            {
                // Failures outside the inner transactions, such as opening a connection or
                // building the ID list, end up here and are only logged.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion
    }
}
