/*
 * Loads stored project records from a MySQL Projects table for one portfolio item, matching on a
 * file path or on a rebuilt SQL Server connection string depending on the item's type. The method
 * opens its own connection from the passed string and picks one query per project type. It binds
 * both parameters and maps every returned row into a ProjectModel. Errors never propagate to the
 * caller; they go to the shared logger instead.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Prism.Logging;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using MySql.Data.MySqlClient;
using RenneBex.Infrastructure;
using Infragistics.Controls.Schedules;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using System.IO;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// Returns stored project rows matching the item: local portfolio items by their SQLite
        /// path, P6 and MSProject items by their file path, P6 SQL Server items by a rebuilt SQL
        /// Server connection string. On any failure the exception is logged and the rows read so
        /// far are returned, so an empty list can mean either no match or an error.
        /// </summary>
        public async Task<List<ProjectModel>> GetProjectForPullRequestByNodeAsync(ProjectsItem projItem, string connection)
        {
            // Created outside the try so that the return at the end still hands back whatever rows
            // were mapped before an exception.
            List<ProjectModel> model = new List<ProjectModel>();
            try
            {
                using (MySqlConnection con = new MySqlConnection(connection))
                {
                    await con.OpenAsync();
                    // These start empty; when the item's type matches none of the branches below,
                    // the query text stays empty and both parameters stay empty strings.
                    string query = string.Empty;
                    string filePath = string.Empty;
                    string conStr = string.Empty;
                    if (projItem.ProjectType == ProjectTypes.P6_SQLite)
                    {
                        filePath = projItem.SQLitePath;
                        query = "SELECT * FROM Projects WHERE FilePath = @FilePath";
                    }
                    else if (projItem.ProjectType == ProjectTypes.XER || projItem.ProjectType == ProjectTypes.MPP)
                    {
                        filePath = projItem.Path;
                        query = "SELECT * FROM Projects WHERE FilePath = @FilePath";
                    }
                    else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
                    {
                        SqlServer connectionModel = projItem.MSSQlServer;
                        // The lookup matches exact text, so this string must be built in the same
                        // order and with the same trimming as the value stored in
                        // ConnectionString; for example, server "srv " and database "db" give
                        // "Data Source=srv;Initial Catalog=db;Connection Timeout=60;" followed by
                        // the user fields.
                        conStr = "Data Source=" + connectionModel.Server.ToString().Trim() + ";Initial Catalog=" + connectionModel.Database.ToString().Trim() + ";Connection Timeout=60;User id=" + connectionModel.Username.ToString().Trim() + ";Password=" + connectionModel.Password.ToString().Trim() + ";";
                        query = "SELECT * FROM Projects WHERE ConnectionString = @ConnectionString";
                    }
                    var cmd = new MySqlCommand(query, con);
                    // Both parameters are bound on every path, but each query refers to only one
                    // of them, so the other value goes unused.
                    cmd.Parameters.AddWithValue("@FilePath", filePath);
                    cmd.Parameters.AddWithValue("@ConnectionString", conStr);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ProjectModel pModel = new ProjectModel();
                            // Convert.ToInt32 throws on DBNull, so a row with a null ID,
                            // Wbs_Project_Id or Proj_Id ends the read at that row: rows added
                            // before it are returned and the rest are skipped.
                            pModel.ID = Convert.ToInt32(reader["ID"]);
                            // ToString on a DBNull column yields an empty string, so nullable text
                            // columns come back as "" rather than null.
                            pModel.FilePath = reader["FilePath"].ToString();
                            pModel.ConnectionString = reader["ConnectionString"].ToString();
                            pModel.Project_Name = reader["Project_Name"].ToString();
                            pModel.Wbs_Project_Id = Convert.ToInt32(reader["Wbs_Project_Id"]);
                            pModel.Proj_Id =(Convert.ToInt32(reader["Proj_Id"]));
                            pModel.Parent_Project_Ids = reader["parent_project_ids"].ToString();
                            pModel.Project_ID = reader["Project_ID"].ToString();
                            pModel.NodeId = reader["NodeId"].ToString();
                            pModel.ProjectType = reader["ProjectType"].ToString();
                            pModel.CreatedBy = reader["CreatedBy"].ToString();
                            // Date columns stay null when the database value is DBNull; otherwise
                            // the value is cast directly to DateTime.
                            pModel.CreatedOn = (reader["CreatedOn"] != DBNull.Value) ? (DateTime?)(reader["CreatedOn"]) : null;
                            pModel.UpdatedBy = reader["UpdatedBy"].ToString();
                            pModel.UpdatedOn = (reader["UpdatedOn"] != DBNull.Value) ? (DateTime?)(reader["UpdatedOn"]) : null;
                            // Convert.ToBoolean accepts numeric values, so a 0 or 1 column maps to
                            // false or true; a DBNull here throws, like the integer columns above.
                            pModel.IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
                            pModel.ProjectFlag = reader["ProjectFlag"].ToString();

                            model.Add(pModel);
                        }
                    }
                    await con.CloseAsync();
                }
            }
            catch (Exception ex)
            {

                // Only the full exception text is recorded, under the Exception category at High
                // priority.
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            return model;

        }
    }
}
