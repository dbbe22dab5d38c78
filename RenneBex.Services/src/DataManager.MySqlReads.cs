/*
 * Reads portfolio projects and project tasks from MySQL databases, and pushes one database's
 * projects to the client web API. The first method runs three queries in order on the enterprise
 * database: user to project ids, project ids to parent ids, then parent ids to full rows. It maps
 * those rows into ProjectsItem objects and links children to parents. The second method updates
 * one project row in a caller-given database, then reads every row there and posts each one in
 * turn. The third loads activities, predecessors, successors and resources for one NodeId and
 * returns task lists keyed by TaskTypes. Each method catches every exception, logs it through
 * _logger and returns instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RenneBex.Business.Projects;
using System.ServiceModel.Description;
using Prism.Logging;
using Microsoft.Practices.Unity;
using RenneBex.Infrastructure;
using System.Xml.Serialization;
using System.IO;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Schedules;
using RenneBex.Business.WebApiModels;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Aspose.Tasks;
using RenneBex.Business.DBModels;
using MySql.Data.MySqlClient;
using System.Runtime.Caching;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region MySQL datamanager methods
        /// <summary>
        /// Builds the user's portfolio from the central database. Project ids come from the user
        /// relation table, then the parent ids stored on those projects, then the full rows for
        /// those parents. Returns a flat list where sub-projects are also added to their parent's
        /// Children. On any exception it logs and returns whatever rows were read before the
        /// failure.
        /// </summary>
        public List<ProjectsItem> GetProjectsFromMySQL(int userId, int orgId)
        {
            // Created before the try so that the catch path can still return it with whatever rows
            // were added before the failure.
            List<ProjectsItem> Projects = new List<ProjectsItem>();
            try
            {
                // projIds receives one int per relation row. parentProjIds receives one raw
                // comma-separated text per project row, not single ids.
                List<int> projIds = new List<int>();
                List<string> parentProjIds = new List<string>();
                // All three queries share this connection and run in sequence. Each reader is
                // disposed by its using block before the next command starts, which the connector
                // needs because it allows one open reader per connection.
                using (MySqlConnection conn = new MySqlConnection(PortfolioUser.EnterpriseConnectionString))
                {
                    conn.Open();
                    // userId is an int and is formatted into the SQL text. If the user has no
                    // relation rows, projIds stays empty and the next query becomes "Id IN ()".
                    // MySQL rejects that syntax, so the catch logs the error and an empty list is
                    // returned.
                    string getProjIdsForUserId = string.Format("SELECT ProjId FROM organizeruserprojectrels WHERE UserId = {0}", userId);
                    MySqlCommand cmd = new MySqlCommand(getProjIdsForUserId, conn);
                    using (MySqlDataReader projIdsDataReader = cmd.ExecuteReader())
                    {
                        while (projIdsDataReader.Read())
                        {
                            // A DBNull ProjId makes Convert.ToInt32 throw, which ends the whole
                            // load in the catch.
                            projIds.Add(Convert.ToInt32(projIdsDataReader["ProjId"]));
                        }
                    }
                    // The ids are joined with commas, so ids 4 and 9 give "WHERE Id IN (4,9)".
                    // Duplicate ids in the relation table are harmless here because IN matches
                    // each row once.
                    string parentProjIdsForProjectTable = string.Format("SELECT parent_project_ids FROM projects WHERE Id IN ({0})", string.Join(",", projIds));
                    using (MySqlDataReader parentProjIdsDataReader = new MySqlCommand(parentProjIdsForProjectTable, conn).ExecuteReader())
                    {
                        while (parentProjIdsDataReader.Read())
                        {
                            // When the column is DBNull, ToString gives an empty string. That
                            // empty string is where the empty set entry described below comes
                            // from.
                            parentProjIds.Add(parentProjIdsDataReader["parent_project_ids"].ToString());
                        }
                    }
                    // parent_project_ids holds comma-separated ids per row, so all rows are
                    // joined, split again and de-duplicated. Rows "3,5" and "5,7" become "3,5,5,7"
                    // and then the set 3, 5, 7. A row whose value is empty adds an empty-string
                    // entry to this set.
                    IEnumerable<string> parentProjIdsCollection = string.Join(",", parentProjIds).Split(',').Distinct<string>();
                    // The list is built once so that index i in the loop below pairs parameter
                    // name i with id i.
                    List<string> parentProjIdsList = parentProjIdsCollection.ToList();
                    // Each parent id gets its own numbered parameter so the IN list is bound, not
                    // spliced in. Three ids give "@parentProjId0,@parentProjId1,@parentProjId2".
                    string[] parentProjIdParamNames = parentProjIdsList.Select((id, index) => "@parentProjId" + index).ToArray();
                    string selectAllProjects = string.Format("SELECT * FROM Projects WHERE Proj_Id IN ({0})", string.Join(",", parentProjIdParamNames));
                    MySqlCommand selectAllProjectsCmd = new MySqlCommand(selectAllProjects, conn);
                    for (int i = 0; i < parentProjIdParamNames.Length; i++)
                    {
                        // The ids are bound as strings such as "5", and MySQL compares them with
                        // Proj_Id. The empty-string entry, if present, is bound as well and
                        // becomes one more value in the IN list.
                        selectAllProjectsCmd.Parameters.AddWithValue(parentProjIdParamNames[i], parentProjIdsList[i]);
                    }
                    using (MySqlDataReader dataReader = selectAllProjectsCmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Nullable numbers fall back to 0 and nullable dates to null. Proj_Id
                            // and Wbs_Project_Id have no null check, so a DBNull in either makes
                            // Convert throw and ends the load. Money fields round to two places,
                            // away from zero: a decimal 10.125 becomes 10.13. Actual_Labor_Unit
                            // rounds to a whole number. Enum.Parse needs ProjectType to match a
                            // ProjectTypes member name exactly, with the same case, or it throws.
                            ProjectsItem projItem = new ProjectsItem
                            {
                                Calendar_ID = dataReader["Calendar_ID"] == DBNull.Value ? 0 : Convert.ToInt32(dataReader["Calendar_ID"]),
                                Calendar_Name = Convert.ToString(dataReader["Calendar_Name"]),
                                Project_Location = Convert.ToString(dataReader["Project_Location"]),
                                Wbs_Project_Id = Convert.ToInt32(dataReader["Wbs_Project_Id"]),
                                ProjectFlag = dataReader["ProjectFlag"].ToString(),
                                Proj_Id = Convert.ToInt32(dataReader["Proj_Id"]),
                                Project_ID = dataReader["Project_ID"].ToString(),
                                Project_Name = dataReader["Project_Name"].ToString(),
                                Caption = dataReader["Project_Name"].ToString(),
                                Must_Finish_By = dataReader["Must_Finish_By"] != DBNull.Value ? (DateTime?)dataReader["Must_Finish_By"] : null,
                                Added_By = dataReader["Added_By"].ToString(),
                                Date_Added = dataReader["Date_Added"] != DBNull.Value ? (DateTime?)dataReader["Date_Added"] : null,
                                Data_Date = dataReader["Data_Date"] != DBNull.Value ? (DateTime?)dataReader["Data_Date"] : null,
                                Original_Budget = dataReader["Original_Budget"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Original_Budget"]),
                                Parent_WBS = dataReader["Parent_WBS"] == DBNull.Value ? 0 : Convert.ToInt32(dataReader["Parent_WBS"]),
                                At_Completion_Duration = dataReader["At_Completion_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["At_Completion_Duration"]),
                                Remaining_Duration = dataReader["Remaining_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Remaining_Duration"]),
                                Baseline_Duration = dataReader["Baseline_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Baseline_Duration"]),
                                Total_Float = dataReader["Total_Float"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Total_Float"]),
                                Actual_Labor_Cost = Math.Round(dataReader["Actual_Labor_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Labor_Cost"]), 2, MidpointRounding.AwayFromZero),
                                Actual_Labor_Unit = Math.Round(dataReader["Actual_Labor_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Labor_Unit"]), 0, MidpointRounding.AwayFromZero),
                                Actual_material_Cost = dataReader["Actual_material_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_material_Cost"]),
                                Actual_Non_Labour_Cost = Math.Round(dataReader["Actual_Non_Labour_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Non_Labour_Cost"]), 2, MidpointRounding.AwayFromZero),
                                Actual_Non_Labour_Unit = dataReader["Actual_Non_Labour_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Non_Labour_Unit"]),
                                Actual_Expense_Cost = Math.Round(dataReader["Actual_Expense_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Expense_Cost"]), 2, MidpointRounding.AwayFromZero),
                                Actual_Start = dataReader["Actual_Start"] != DBNull.Value ? (DateTime?)dataReader["Actual_Start"] : null,
                                Actual_Finish = dataReader["Actual_Finish"] != DBNull.Value ? (DateTime?)dataReader["Actual_Finish"] : null,
                                Baseline_Start_Date = dataReader["Baseline_Start_Date"] != DBNull.Value ? (DateTime?)dataReader["Baseline_Start_Date"] : null,
                                Baseline_Finish_Date = dataReader["Baseline_Finish_Date"] != DBNull.Value ? (DateTime?)dataReader["Baseline_Finish_Date"] : null,
                                Planned_Start_Date = dataReader["Planned_Start_Date"] != DBNull.Value ? (DateTime?)dataReader["Planned_Start_Date"] : null,
                                Scheduled_Finish_Date = dataReader["Scheduled_Finish_Date"] != DBNull.Value ? (DateTime?)dataReader["Scheduled_Finish_Date"] : null,
                                LastUpdated = dataReader["LastUpdated"] != DBNull.Value ? (DateTime?)dataReader["LastUpdated"] : null,
                                Budget_Labor_Cost = Math.Round(dataReader["Budget_Labor_Cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Labor_Cost"]), 2, MidpointRounding.AwayFromZero),
                                Budget_Labor_Unit= Math.Round(dataReader["Budget_Labor_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Budget_Labor_Unit"]), 2, MidpointRounding.AwayFromZero),
                                Budget_Material_Cost = Math.Round(dataReader["Budget_Material_Cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Material_Cost"]), 2, MidpointRounding.AwayFromZero),
                                Budget_Non_Labor_cost = Math.Round(dataReader["Budget_Non_Labor_cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Non_Labor_cost"]), 2, MidpointRounding.AwayFromZero),
                                Budget_Non_Labor_Unit = Math.Round(dataReader["Budget_Non_Labor_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Budget_Non_Labor_Unit"]), 2, MidpointRounding.AwayFromZero),
                                Budget_Expense_Cost = Math.Round(dataReader["Budget_Expense_Cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Expense_Cost"]), 2, MidpointRounding.AwayFromZero),
                                UniqueReferenceId = dataReader["UniqueReferenceId"].ToString(),
                                NodeId = dataReader["NodeId"].ToString(),
                                UniqueNodeId = dataReader["NodeId"].ToString(),
                                ParentProjIds = dataReader["parent_project_ids"].ToString(),
                                ProjectType = (ProjectTypes)Enum.Parse(typeof(ProjectTypes), dataReader["ProjectType"].ToString())
                            };
                            // Only three project types read extra source details. A row of any
                            // other type leaves MSSQlServer, SQLitePath and Path unset.
                            if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
                            {
                                // The column is read by the name "connectionstring". A DBNull
                                // value becomes an empty string, which splits into one part, so
                                // indexing part 1 throws.
                                string connectionString = dataReader["connectionstring"].ToString();
                                // The parts are read by position: 0 is the server, 1 the database,
                                // 3 the user name and 4 the password; part 2 is not read. Each
                                // value is the text after the last '=', so "Server=abc" gives
                                // "abc". A string with fewer than five parts throws, and the catch
                                // below then ends the whole load.
                                string[] connectionObjects = connectionString.Split(';');
                                // With "Server=s;Database=d;X=y;User Id=u;Password=p" this gives
                                // s, d, u and p. Because the text after the last '=' is kept,
                                // "Password=a=b" yields "b".
                                projItem.MSSQlServer = new SqlServer
                                {
                                    Server = connectionObjects[0].Split('=').LastOrDefault(),
                                    Database = connectionObjects[1].Split('=').LastOrDefault(),
                                    Username = connectionObjects[3].Split('=').LastOrDefault(),
                                    Password = connectionObjects[4].Split('=').LastOrDefault()
                                };
                            }
                            else if (projItem.ProjectType == ProjectTypes.P6_SQLite)
                            {
                                // SQLite and MPP projects read the same FilePath column but store
                                // it in different properties, SQLitePath and Path.
                                projItem.SQLitePath = dataReader["FilePath"].ToString();
                            }
                            else if (projItem.ProjectType == ProjectTypes.MPP)
                            {
                                projItem.Path = dataReader["FilePath"].ToString();
                            }
                            // The parent link uses the single ParentProjId column. The
                            // comma-separated parent_project_ids column is only copied into
                            // ParentProjIds.
                            int? parentProjId = dataReader["ParentProjId"] != DBNull.Value ? Convert.ToInt32(dataReader["ParentProjId"]) : (int?)null;
                            // The item joins the flat list before its parent is looked up. A row
                            // whose ParentProjId equals its own Proj_Id therefore finds itself and
                            // is added to its own Children.
                            Projects.Add(projItem);
                            if (parentProjId.HasValue)
                            {
                                // A child is attached only if its parent's row came earlier in
                                // this reader. A parent read after its child is still added to the
                                // flat list, but that child is not linked under it.
                                var parentProj = Projects.Where(t => t.Proj_Id == parentProjId).FirstOrDefault();
                                if (parentProj != null)
                                {
                                    // The child also stays in the flat list. Code that walks both
                                    // the list and every Children collection will meet each linked
                                    // child twice.
                                    parentProj.Children.Add(projItem);
                                }
                            }
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged at high priority and not rethrown. A caller cannot tell
                // a failed load from a short portfolio except by reading the log.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            // On success this holds every parent row read, in reader order, with links only where
            // the parent came first.
            return Projects;
        }

        /// <summary>
        /// Marks the given project as MySQL in the database at connection, then reads every project
        /// row there and posts each one to the web service. The rows are posted one at a time, so a
        /// failed post stops the rest, and rows already posted stay sent.
        /// </summary>
        public async Task<List<ProjectModel>> GetProjectsFromMySQL(ProjectsItem projItem, string connection)
        {
            List<ProjectModel> Projects = new List<ProjectModel>();
            try
            {
                // This opens the caller-supplied connection, not
                // PortfolioUser.EnterpriseConnectionString. The same text is also written into the
                // updated row as its connectionstring.
                using (MySqlConnection conn = new MySqlConnection(connection))
                {
                    conn.Open();
                    // The update runs before the select, so the rows read afterwards already carry
                    // the new type and connection string.
                    string update = "update Projects set ProjectType='MySQL', connectionstring=@connectionstring where Proj_Id=@Id";
                    // Both values are bound as parameters. If no row has this Proj_Id,
                    // ExecuteNonQuery changes nothing and the method continues without noticing.
                    MySqlCommand cmd2 = new MySqlCommand(update, conn);
                    cmd2.Parameters.AddWithValue("@connectionstring", connection);
                    cmd2.Parameters.AddWithValue("@Id", projItem.Proj_Id);
                    cmd2.ExecuteNonQuery();
                    // Rows are read in descending ParentProjId order, which is also the order in
                    // which they are posted.
                    string query = "Select * from Projects order by ParentProjId Desc";
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    // The reader and connection stay open across every await below, so the
                    // connection is held for as long as all the posts take.
                    using (MySqlDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Only the fields below are set. ProjectType, Children, ParentProjIds
                            // and UniqueNodeId are left at whatever ProjectsItem starts with, and
                            // the type column is only compared as text further down.
                            ProjectsItem projitem = new ProjectsItem();
                            projitem.Calendar_ID = dataReader["Calendar_ID"] == DBNull.Value ? 0 : Convert.ToInt32(dataReader["Calendar_ID"]);
                            projitem.Calendar_Name = dataReader["Calendar_Name"].ToString();
                            projitem.Project_Location = dataReader["Project_Location"].ToString();
                            // As in the first method, Wbs_Project_Id and Proj_Id have no DBNull
                            // check, so a null there throws and stops the posting.
                            projitem.Wbs_Project_Id = Convert.ToInt32(dataReader["Wbs_Project_Id"]);
                            projitem.ProjectFlag = dataReader["ProjectFlag"].ToString();
                            projitem.Proj_Id = Convert.ToInt32(dataReader["Proj_Id"]);
                            projitem.Project_ID = dataReader["Project_ID"].ToString();
                            // The chained assignment stores one string in both Project_Name and
                            // Caption.
                            projitem.Caption = projitem.Project_Name = dataReader["Project_Name"].ToString();
                            projitem.Must_Finish_By = dataReader["Must_Finish_By"] != DBNull.Value ? (DateTime?)dataReader["Must_Finish_By"] : null;
                            projitem.Added_By = dataReader["Added_By"].ToString();
                            projitem.Date_Added = dataReader["Date_Added"] != DBNull.Value ? (DateTime?)dataReader["Date_Added"] : null;
                            projitem.Data_Date = dataReader["Data_Date"] != DBNull.Value ? (DateTime?)dataReader["Data_Date"] : null;
                            projitem.Original_Budget = dataReader["Original_Budget"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Original_Budget"]);
                            projitem.Parent_WBS = dataReader["Parent_WBS"] == DBNull.Value ? 0 : Convert.ToInt32(dataReader["Parent_WBS"]);
                            projitem.At_Completion_Duration = dataReader["At_Completion_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["At_Completion_Duration"]);
                            projitem.Remaining_Duration = dataReader["Remaining_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Remaining_Duration"]);
                            projitem.Baseline_Duration = dataReader["Baseline_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Baseline_Duration"]);
                            projitem.Total_Float = dataReader["Total_Float"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Total_Float"]);
                            // This value is rounded to a whole number: 12.5 becomes 13.
                            projitem.Actual_Labor_Cost = Math.Round(dataReader["Actual_Labor_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Labor_Cost"]), 0, MidpointRounding.AwayFromZero);
                            // Labor units also round to a whole number, away from zero, so 2.5
                            // becomes 3.
                            projitem.Actual_Labor_Unit = Math.Round(dataReader["Actual_Labor_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Labor_Unit"]), 0, MidpointRounding.AwayFromZero);
                            projitem.Actual_material_Cost = dataReader["Actual_material_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_material_Cost"]);
                            projitem.Actual_Non_Labour_Cost = Math.Round(dataReader["Actual_Non_Labour_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Non_Labour_Cost"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Actual_Non_Labour_Unit = dataReader["Actual_Non_Labour_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Non_Labour_Unit"]);
                            projitem.Actual_Expense_Cost = Math.Round(dataReader["Actual_Expense_Cost"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Actual_Expense_Cost"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Actual_Start = dataReader["Actual_Start"] != DBNull.Value ? (DateTime?)dataReader["Actual_Start"] : null;
                            projitem.Actual_Finish = dataReader["Actual_Finish"] != DBNull.Value ? (DateTime?)dataReader["Actual_Finish"] : null;
                            projitem.Baseline_Start_Date = dataReader["Baseline_Start_Date"] != DBNull.Value ? (DateTime?)dataReader["Baseline_Start_Date"] : null;
                            projitem.Baseline_Finish_Date = dataReader["Baseline_Finish_Date"] != DBNull.Value ? (DateTime?)dataReader["Baseline_Finish_Date"] : null;
                            projitem.Planned_Start_Date = dataReader["Planned_Start_Date"] != DBNull.Value ? (DateTime?)dataReader["Planned_Start_Date"] : null;
                            projitem.Scheduled_Finish_Date = dataReader["Scheduled_Finish_Date"] != DBNull.Value ? (DateTime?)dataReader["Scheduled_Finish_Date"] : null;
                            projitem.LastUpdated = dataReader["LastUpdated"] != DBNull.Value ? (DateTime?)dataReader["LastUpdated"] : null;
                            // Budget fields round to two places, away from zero, so a decimal
                            // 7.005 becomes 7.01.
                            projitem.Budget_Labor_Cost = Math.Round(dataReader["Budget_Labor_Cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Labor_Cost"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Budget_Labor_Unit = Math.Round(dataReader["Budget_Labor_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Budget_Labor_Unit"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Budget_Material_Cost = Math.Round(dataReader["Budget_Material_Cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Material_Cost"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Budget_Non_Labor_cost = Math.Round(dataReader["Budget_Non_Labor_cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Non_Labor_cost"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Budget_Non_Labor_Unit = Math.Round(dataReader["Budget_Non_Labor_Unit"] == DBNull.Value ? 0 : Convert.ToDouble(dataReader["Budget_Non_Labor_Unit"]), 2, MidpointRounding.AwayFromZero);
                            projitem.Budget_Expense_Cost = Math.Round(dataReader["Budget_Expense_Cost"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["Budget_Expense_Cost"]), 2, MidpointRounding.AwayFromZero);
                            projitem.UniqueReferenceId = dataReader["UniqueReferenceId"].ToString();
                            projitem.NodeId = dataReader["NodeId"].ToString();
                            // This branch follows the type of the row just read; the row updated
                            // above is 'MySQL' and takes none of them.
                            if (dataReader["ProjectType"].ToString() == ProjectTypes.P6_MSSQL.ToString())
                            {
                                // The split follows the same positions as the first method: parts
                                // 0, 1, 3 and 4, each cut after its last '='. Fewer than five
                                // parts throws and skips the remaining rows.
                                string connectionString = dataReader["connectionstring"].ToString();
                                string[] connectionObjects = connectionString.Split(';');
                                projitem.MSSQlServer = new SqlServer
                                {
                                    Server = connectionObjects[0].Split('=').LastOrDefault(),
                                    Database = connectionObjects[1].Split('=').LastOrDefault(),
                                    Username = connectionObjects[3].Split('=').LastOrDefault(),
                                    Password = connectionObjects[4].Split('=').LastOrDefault()
                                };
                            }
                            else if (dataReader["ProjectType"].ToString() == ProjectTypes.P6_SQLite.ToString())
                            {
                                projitem.SQLitePath = dataReader["FilePath"].ToString();
                            }
                            else if (dataReader["ProjectType"].ToString() == ProjectTypes.MPP.ToString())
                            {
                                projitem.Path = dataReader["FilePath"].ToString();
                            }
                            // A new client is made for each row.
                            HttpClient client = new HttpClient();
                            client.BaseAddress = new Uri(PortfolioUser.ClientWebApiUri);
                            // The Accept header is cleared and set to JSON only. The new client
                            // has no other headers configured here.
                            client.DefaultRequestHeaders.Accept.Clear();
                            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                            // The item is serialized as JSON in the request body. The await
                            // finishes each post before the next row is read, so rows are sent
                            // strictly one at a time.
                            var response = await client.PostAsJsonAsync("api/Projects", projitem);
                            // A non-success status throws here. The catch below logs it and skips
                            // every remaining row.
                            response.EnsureSuccessStatusCode();
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Logging here covers database, parsing and HTTP failures alike. Posts made before
                // the failure are not undone.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            return Projects;
        }

        /// <summary>
        /// The get mySQL tasks.
        /// </summary>
        /// <param name="NodeId">
        /// The NodeId to which Task Nodes belongs.
        /// </param>
        /// <returns>
        /// The collection of project tasks.
        /// </returns>
        public Dictionary<TaskTypes, object> GetTasksFromMySQL(string NodeId, int projectId)
        {
            // On success the dictionary holds exactly two entries, ProjectTask and
            // ExtendedProjectTask. The predecessor, successor and resource lists are not added as
            // entries.
            Dictionary<TaskTypes, object> returnCollection = new Dictionary<TaskTypes, object>();
            List<ProjectTask> projtasks = new List<ProjectTask>();
            List<ExtendedProjectTask> extTasks = new List<ExtendedProjectTask>();
            // These lists start as null and are created inside the try, so no step below sees them
            // null.
            List<PredSuccessorModel> PredModels = null;
            List<PredSuccessorModel> SuccModels = null;
            List<ResourcesModel> ResourceModels = null;
            List<UDFActivityCodeModel> udfModels = null;
            try
            {
                ResourceModels = new List<ResourcesModel>();
                PredModels = new List<PredSuccessorModel>();
                SuccModels = new List<PredSuccessorModel>();
                udfModels = new List<UDFActivityCodeModel>();
                // All four queries bind the same NodeId. Activities match it against ProjGUID,
                // while the other three tables match it against ProjectID.
                string taskDataQuery = "SELECT * FROM Activities WHERE ProjGUID = @NodeId";
                string PredQuery = "SELECT * FROM Taskpredecessors WHERE ProjectID = @NodeId";
                string SuccQuery = "SELECT * FROM Tasksuccessors WHERE ProjectID = @NodeId";
                string resourceData = "SELECT * FROM Taskresources WHERE ProjectID = @NodeId";
                // Task data always comes from the enterprise connection. projectId takes no part
                // in these queries.
                using (MySqlConnection conn = new MySqlConnection(PortfolioUser.EnterpriseConnectionString))
                {
                    conn.Open();
                    MySqlCommand cmd = new MySqlCommand(taskDataQuery, conn);
                    // A null NodeId is bound as an empty string, so the query still runs.
                    cmd.Parameters.AddWithValue("@NodeId", NodeId ?? string.Empty);
                    DataTable table = new DataTable();
                    // Each reader is drained into a DataTable before the next command runs.
                    // MySql.Data allows only one open reader per connection.
                    table.Load(cmd.ExecuteReader());
                    MySqlCommand predCmd = new MySqlCommand(PredQuery, conn);
                    predCmd.Parameters.AddWithValue("@NodeId", NodeId ?? string.Empty);
                    DataTable predTable = new DataTable();
                    predTable.Load(predCmd.ExecuteReader());
                    MySqlCommand succCmd = new MySqlCommand(SuccQuery, conn);
                    succCmd.Parameters.AddWithValue("@NodeId", NodeId ?? string.Empty);
                    DataTable succTable = new DataTable();
                    succTable.Load(succCmd.ExecuteReader());
                    MySqlCommand resourceCmd = new MySqlCommand(resourceData, conn);
                    resourceCmd.Parameters.AddWithValue("@NodeId", NodeId ?? string.Empty);
                    DataTable resourceTable = new DataTable();
                    resourceTable.Load(resourceCmd.ExecuteReader());
                    // No query has an ORDER BY, so tasks keep the order MySQL returns them in, and
                    // the output lists follow it.
                    foreach (DataRow dataRow in table.Rows)
                    {
                        // A new ExtendedProjectTask is made for each row, and both lists get one
                        // entry per row, so projtasks[i] and extTasks[i] always come from the same
                        // activity row.
                        ExtendedProjectTask extTask = new ExtendedProjectTask();
                        // GetProjectTaskFromTaskTable fills extTask, so the interval step below
                        // must come after it.
                        var projTask = GetProjectTaskFromTaskTable(dataRow, extTask);
                        projtasks.Add(projTask);
                        // This step runs only after GetProjectTaskFromTaskTable has filled
                        // extTask, since it reads what that call set.
                        GroupByDateHelper.SetIntervalsForDateColumn(extTask);
                        extTasks.Add(extTask);
                        // Every task whose flag is not "F" is cached, including "P" tasks, which
                        // the leaf list below excludes. The key is the TaskId text, so a repeated
                        // id replaces the earlier entry.
                        if (projTask.ProjectFlagNode != "F")
                        {
                            cacheMgr.SetCacheItem("LeafTasksCache", projTask.TaskId.ToString(), projTask);
                        }
                    }
                    // Lag, predecessor ids and relation types are kept as raw text, with an empty
                    // string for DBNull. No parsing happens here.
                    foreach (DataRow dataRow in predTable.Rows)
                    {
                        PredSuccessorModel predModel = new PredSuccessorModel();
                        predModel.Lag = dataRow["Lags"] == DBNull.Value ? string.Empty : dataRow["Lags"].ToString();
                        predModel.PredIds = dataRow["Predecessor"] == DBNull.Value ? string.Empty : dataRow["Predecessor"].ToString();
                        predModel.PredType = dataRow["Relations"] == DBNull.Value ? string.Empty : dataRow["Relations"].ToString();
                        // A missing Task_ID becomes 0. Several such rows then share task id 0.
                        predModel.TaskId = dataRow["Task_ID"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["Task_ID"]);
                        PredModels.Add(predModel);
                    }
                    // Successor rows are mapped the same way as predecessor rows, except that the
                    // ids go into SuccIds and PredIds is left unset.
                    foreach (DataRow dataRow in succTable.Rows)
                    {
                        PredSuccessorModel succModel = new PredSuccessorModel();
                        succModel.Lag = dataRow["Lags"] == DBNull.Value ? string.Empty : dataRow["Lags"].ToString();
                        succModel.SuccIds = dataRow["Successor"] == DBNull.Value ? string.Empty : dataRow["Successor"].ToString();
                        succModel.PredType = dataRow["Relations"] == DBNull.Value ? string.Empty : dataRow["Relations"].ToString();
                        succModel.TaskId = dataRow["Task_ID"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["Task_ID"]);
                        SuccModels.Add(succModel);
                    }
                    foreach (DataRow dataRow in resourceTable.Rows)
                    {
                        // Each resource row is mapped by GetResourceFromResourceTable. An
                        // exception there reaches the catch and discards all tasks read so far.
                        ResourcesModel resourceModel = GetResourceFromResourceTable(dataRow);
                        ResourceModels.Add(resourceModel);
                    }
                    // The data tables hold every row in memory, so the connection can close before
                    // the linking step below.
                    conn.Close();
                }
                // Leaf tasks here exclude both "F" and "P". Only these receive predecessors,
                // successors and resources.
                List<ProjectTask> leafTasks = projtasks.Where(t => t.ProjectFlagNode != "F" && t.ProjectFlagNode != "P").ToList();
                // udfModels is still empty at this point, since no query fills it.
                SetPredecessorSuccessorForSQLiteSQLEnterprise(PredModels, SuccModels, ResourceModels, udfModels, leafTasks, extTasks, NodeId);
                // The values are stored as object. Callers must cast them back to
                // List<ProjectTask> and List<ExtendedProjectTask>.
                returnCollection.Add(TaskTypes.ProjectTask, projtasks);
                // These entries are added only after the linking call returns. A failure in that
                // call therefore leaves neither list in the result.
                returnCollection.Add(TaskTypes.ExtendedProjectTask, extTasks);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                // On failure the caller gets an empty dictionary with no partial data, so a lookup
                // by TaskTypes key must check for presence first.
                return new Dictionary<TaskTypes, object>();
            }
            // The lists returned here are the same instances passed to
            // SetPredecessorSuccessorForSQLiteSQLEnterprise, so any changes it makes to those
            // tasks are visible to the caller.
            return returnCollection;
        }
        #endregion
    }
}
