/*
 * Reads the project hierarchy from a SQL Server database described by a SqlServer item and turns
 * each project-node WBS row into a ProjectsItem. It first calls GetPrimaveraProjectIdsForOrg and
 * stores the result in the shared ProjectId field. One query then joins WBS rows to project,
 * summary, calendar and category data. It is filtered by that id list, or else by the shared
 * ProjectName field, or else not filtered. After the rows are mapped, both fields are cleared so
 * that they do not carry over into the next call.
 */
using RenneBex.Business.Projects;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        public List<ProjectsItem> GetPrimaveraSqlDBProjectHierarchy(SqlServer item)
        {
            // Each field of item is trimmed and joined into one connection string with a 60-second
            // connect timeout, which both the id lookup and the main query use. A null field
            // throws here, before the try block, so the exception reaches the caller.
            string connectionString = "Data Source=" + item.Server.ToString().Trim() + ";Initial Catalog=" + item.Database.ToString().Trim() + ";Connection Timeout=60;User id=" + item.Username.ToString().Trim() + ";Password=" + item.Password.ToString().Trim() + ";";
            // Reading Result blocks until the lookup finishes, and a failure there also surfaces
            // outside the try block. The value it stores in ProjectId decides the query filter
            // below.
            var task = Task.Run(() => GetPrimaveraProjectIdsForOrg(connectionString));
            ProjectId = task.Result;

            List<ProjectsItem> projectHierarchy = new List<ProjectsItem>();
            // An organizer user with no project ids gets an empty list without any query being
            // run.
            if (PortfolioUser.UserRole == Role.OrganizerUser && string.IsNullOrEmpty(ProjectId))
                return projectHierarchy;
            // Any failure while querying or mapping rows is caught below, and the method then
            // returns an empty list.
            try
            {
                using (SqlConnection cnn = new SqlConnection(connectionString))
                {
                    string sql = string.Empty;
                    // The distinct select is wrapped in a derived table named test so that the
                    // outer ORDER BY can sort on SEQ_NUM.
                    sql += "Select * From (SELECT distinct WBS.WBS_ID, WBS.SEQ_NUM,P.update_date,P.Project_Flag, WBS.PROJ_ID, P.PROJ_SHORT_NAME, WBS.WBS_NAME, P.PLAN_START_DATE, P.SCD_END_DATE, P.PLAN_END_DATE,  P.add_by_name, P.add_date, P.sum_data_date, WBS.ORIG_COST, WBS.PARENT_WBS_ID,P.last_recalc_date ";
                    sql += ",ST.Act_Start_Date, ST.Act_End_Date, ST.TOTAL_DRTN_HR_CNT, ST.REMAIN_DRTN_HR_CNT, ST.ACT_DRTN_HR_CNT, ST.BASE_START_DATE, ST.BASE_END_DATE, ST.BASE_DRTN_HR_CNT, ST.TOTAL_FLOAT_HR_CNT, St.ACT_WORK_COST, ST.ACT_WORK_QTY, ST.ACT_MAT_COST, ST.ACT_EQUIP_COST, ST.ACT_EQUIP_QTY, ST.ACT_EXPENSE_COST,";
                    sql += " ST.BASE_WORK_COST, ST.BASE_WORK_QTY, ST.BASE_MAT_COST, ST.BASE_EQUIP_COST,ST.BASE_EQUIP_QTY, ST.BASE_EXPENSE_COST,";
                    sql += " pt.PROJ_CATG_TYPE, pv.PROJ_CATG_NAME, P.CLNDR_ID,c.CLNDR_NAME FROM PROJWBS WBS ";
                    sql += "Left JOIN PROJECT P ON WBS.PROJ_ID = P.PROJ_ID ";
                    sql += "Left JOIN TASKSUM ST ON ST.wbs_id = WBS.WBS_ID ";
                    sql += "Left JOIN Calendar c ON c.CLNDR_ID = P.CLNDR_ID ";
                    // The category joins can give several rows for one WBS_ID, one for each
                    // category row of its project, which is why duplicates are skipped while
                    // reading.
                    sql += "Left JOIN ProjPCat pc ON pc.PROJ_ID = P.PROJ_ID ";
                    sql += "Left JOIN PCATTYPE pt ON pt.PROJ_CATG_TYPE_ID = pc.PROJ_CATG_TYPE_ID ";
                    sql += "Left JOIN PCatVal pv ON pv.PROJ_CATG_ID = pc.PROJ_CATG_ID ";
                    // ProjectId is placed directly inside IN, so it must already be list text such
                    // as "12,15". It takes precedence over ProjectName. Every branch keeps only
                    // rows where ORIG_PROJ_ID is NULL and proj_node_flag is 'Y'.
                    if (!string.IsNullOrEmpty(this.ProjectId))
                        sql += "Where P.ORIG_PROJ_ID is NULL AND WBS.proj_node_flag='Y'  AND P.PROJ_ID IN (" + ProjectId + ")) AS test ORDER BY test.SEQ_NUM ";
                    else if (!string.IsNullOrEmpty(this.ProjectName))
                        sql += "Where P.ORIG_PROJ_ID is NULL AND WBS.proj_node_flag='Y' AND WBS.WBS_NAME like @projectName) AS test ORDER BY test.SEQ_NUM ";
                    else
                        sql += "Where P.ORIG_PROJ_ID is NULL AND WBS.proj_node_flag='Y') AS test ORDER BY test.SEQ_NUM ";
                    SqlCommand cmd = new SqlCommand(sql, cnn);
                    // This condition matches the else-if above, so @projectName is added only when
                    // the SQL refers to it. For example, ProjectName "Tower" becomes "%Tower%", a
                    // contains-match.
                    if (string.IsNullOrEmpty(this.ProjectId) && !string.IsNullOrEmpty(this.ProjectName))
                        cmd.Parameters.AddWithValue("@projectName", "%" + ProjectName + "%");
                    cnn.Open();
                    // Only the first row read for each WBS_ID is kept. When a WBS has several
                    // category rows, the query's ordering does not fix which row's category type
                    // and location are kept.
                    var seenWbsIds = new HashSet<int>();
                    using (var result = cmd.ExecuteReader())
                    {
                        while (result.Read())
                        {
                            if (!seenWbsIds.Add(Convert.ToInt32(result["WBS_ID"])))
                                continue;
                            ProjectsItem projectItem = new ProjectsItem();
                            // A NULL calendar id becomes 0. Calling ToString on DBNull gives an
                            // empty string, so NULL text columns map to "".
                            projectItem.Calendar_ID = result["CLNDR_ID"] == DBNull.Value ? 0 : Convert.ToInt32(result["CLNDR_ID"]);
                            projectItem.Calendar_Name = result["CLNDR_NAME"].ToString();
                            projectItem.Project_Category_Type = result["PROJ_CATG_TYPE"].ToString();
                            projectItem.Project_Location = result["PROJ_CATG_NAME"].ToString();
                            projectItem.Wbs_Project_Id = Convert.ToInt32(result["WBS_ID"]);
                            projectItem.ProjectFlag = result["Project_Flag"].ToString();
                            projectItem.Proj_Id = Convert.ToInt32(result["PROJ_ID"]);
                            projectItem.Project_ID = result["PROJ_SHORT_NAME"].ToString();
                            projectItem.Project_Name = result["WBS_NAME"].ToString();
                            // NULL date columns become null instead of DBNull, and non-null ones
                            // are cast directly to DateTime.
                            projectItem.Must_Finish_By = result["PLAN_END_DATE"] != DBNull.Value ? (DateTime?)result["PLAN_END_DATE"] : null;
                            projectItem.Added_By = result["add_by_name"].ToString();
                            projectItem.Date_Added = result["add_date"] != DBNull.Value ? (DateTime?)result["add_date"] : null;
                            projectItem.Data_Date = result["sum_data_date"] != DBNull.Value ? (DateTime?)result["sum_data_date"] : null;
                            projectItem.Original_Budget = result["ORIG_COST"] == DBNull.Value ? 0.0M : Convert.ToDecimal(result["ORIG_COST"]);
                            projectItem.Parent_WBS = result["PARENT_WBS_ID"] == DBNull.Value ? 0 : Convert.ToInt32(result["PARENT_WBS_ID"]);
                            // The duration and float columns default to 0 when NULL and are copied
                            // without rounding.
                            projectItem.At_Completion_Duration = result["TOTAL_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(result["TOTAL_DRTN_HR_CNT"]);
                            projectItem.Remaining_Duration = result["REMAIN_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(result["REMAIN_DRTN_HR_CNT"]);
                            projectItem.Actual_Duration = result["ACT_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_DRTN_HR_CNT"]);
                            projectItem.Baseline_Duration = result["BASE_DRTN_HR_CNT"] == DBNull.Value ? 0 : Convert.ToDouble(result["BASE_DRTN_HR_CNT"]);
                            projectItem.Total_Float = result["TOTAL_FLOAT_HR_CNT"] == DBNull.Value ? 0.0M : Convert.ToDecimal(result["TOTAL_FLOAT_HR_CNT"]);

                            // Actual labor, equipment and expense costs are rounded to 2 places
                            // with ties away from zero. Actual labor units are rounded to a whole
                            // number, so 2.5 becomes 3, not the banker's result of 2. Material
                            // cost and equipment units are copied unrounded.
                            double costValue = result["ACT_WORK_COST"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_WORK_COST"]);
                            projectItem.Actual_Labor_Cost = Math.Round(costValue, 2, MidpointRounding.AwayFromZero);
                            double untValue = result["ACT_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_WORK_QTY"]);
                            projectItem.Actual_Labor_Unit = Math.Round(untValue, 0, MidpointRounding.AwayFromZero);
                            projectItem.Actual_material_Cost = result["ACT_MAT_COST"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_MAT_COST"]);
                            double nonLbrCostValue = result["ACT_EQUIP_COST"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_EQUIP_COST"]);
                            projectItem.Actual_Non_Labour_Cost = Math.Round(nonLbrCostValue, 2, MidpointRounding.AwayFromZero);
                            projectItem.Actual_Non_Labour_Unit = result["ACT_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_EQUIP_QTY"]);
                            double expCostValue = result["ACT_EXPENSE_COST"] == DBNull.Value ? 0 : Convert.ToDouble(result["ACT_EXPENSE_COST"]);
                            projectItem.Actual_Expense_Cost = Math.Round(expCostValue, 2, MidpointRounding.AwayFromZero);

                            DateTime? actStart = result["Act_Start_Date"] != DBNull.Value ? (DateTime?)result["Act_Start_Date"] : null;
                            DateTime? actEnd = result["Act_End_Date"] != DBNull.Value ? (DateTime?)result["Act_End_Date"] : null;
                            DateTime? baseStart = result["BASE_START_DATE"] != DBNull.Value ? (DateTime?)result["BASE_START_DATE"] : null;
                            DateTime? baseEnd = result["BASE_END_DATE"] != DBNull.Value ? (DateTime?)result["BASE_END_DATE"] : null;
                            DateTime? plannedStart = result["PLAN_START_DATE"] != DBNull.Value ? (DateTime?)result["PLAN_START_DATE"] : null;
                            DateTime? schedEnd = result["SCD_END_DATE"] != DBNull.Value ? (DateTime?)result["SCD_END_DATE"] : null;
                            projectItem.LastUpdated = result["update_date"] != DBNull.Value ? (DateTime?)result["update_date"] : null;
                            // Budget costs are read as decimal, so a value such as 10.125 rounds
                            // exactly to 10.13. Budget units stay double but are rounded to 2
                            // places, unlike actual labor units.
                            decimal budgetLaborCost = result["BASE_WORK_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(result["BASE_WORK_COST"]);
                            projectItem.Budget_Labor_Cost = Math.Round(budgetLaborCost, 2, MidpointRounding.AwayFromZero);
                            double budgetLaborUnits = result["BASE_WORK_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(result["BASE_WORK_QTY"]);
                            projectItem.Budget_Labor_Unit = Math.Round(budgetLaborUnits, 2, MidpointRounding.AwayFromZero);
                            decimal budgetMaterialCost = result["BASE_MAT_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(result["BASE_MAT_COST"]);
                            projectItem.Budget_Material_Cost = Math.Round(budgetMaterialCost, 2, MidpointRounding.AwayFromZero);
                            decimal budgetNonLaborCost = result["BASE_EQUIP_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(result["BASE_EQUIP_COST"]);
                            projectItem.Budget_Non_Labor_cost = Math.Round(budgetNonLaborCost, 2, MidpointRounding.AwayFromZero);
                            double budgetNonLaborUnit = result["BASE_EQUIP_QTY"] == DBNull.Value ? 0 : Convert.ToDouble(result["BASE_EQUIP_QTY"]);
                            projectItem.Budget_Non_Labor_Unit = Math.Round(budgetNonLaborUnit, 2, MidpointRounding.AwayFromZero);
                            decimal budgetExpenseCost = result["BASE_EXPENSE_COST"] == DBNull.Value ? 0 : Convert.ToDecimal(result["BASE_EXPENSE_COST"]);
                            projectItem.Budget_Expense_Cost = Math.Round(budgetExpenseCost, 2, MidpointRounding.AwayFromZero);
                            // The planned start takes the actual start if present, else the
                            // baseline start, else the project's planned start. If all three are
                            // NULL, it stays null.
                            if (actStart != null && actStart.HasValue)
                                projectItem.Planned_Start_Date = actStart;
                            else if (baseStart != null && baseStart.HasValue)
                                projectItem.Planned_Start_Date = baseStart;
                            else
                                projectItem.Planned_Start_Date = plannedStart;
                            // When there is no actual end, the result equals schedEnd in every
                            // case. If baseEnd is null or differs from schedEnd, schedEnd is used;
                            // if they are equal, baseEnd holds the same value.
                            if (actEnd != null && actEnd.HasValue)
                                projectItem.Scheduled_Finish_Date = actEnd;
                            else
                                projectItem.Scheduled_Finish_Date = baseEnd != null && baseEnd == schedEnd ? baseEnd : schedEnd;
                            // The raw baseline and actual dates are kept alongside the derived
                            // planned start and scheduled finish, so callers can see which source
                            // was chosen.
                            projectItem.Baseline_Start_Date = baseStart;
                            projectItem.Baseline_Finish_Date = baseEnd;
                            projectItem.Actual_Start = actStart;
                            projectItem.Actual_Finish = actEnd;
                            // Each item keeps a reference to the SqlServer item it was read from.
                            projectItem.MSSQlServer = item;
                            projectHierarchy.Add(projectItem);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rows mapped before a failure are dropped, so a caller cannot tell a failed read
                // from a query that returned no rows.
                projectHierarchy = new List<ProjectsItem>();
            }
            // This reset runs after both success and a caught failure. It does not run after the
            // early return for organizer users or after exceptions thrown before the try block.
            ProjectId = ProjectName = string.Empty;
            return projectHierarchy;
        }
    }
}
