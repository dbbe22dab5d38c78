/*
 * Links leaf schedule tasks to their predecessor and successor tasks and attaches each task's
 * related rows to its DataItem. There are two variants: one where each row names a single linked
 * task id, and one where a row holds comma-separated id lists and only same-project tasks are
 * linked. Both look up linked tasks by id string in the "LeafTasksCache" via cacheMgr, so that
 * cache must already hold the leaf tasks before either runs. Two static mappers turn DataRow
 * records into PredecessorSuccessorModel and ResourcesModel objects, replacing database nulls with
 * defaults and adjusting decimal separators for a few cultures before numeric conversion.
 */
namespace RenneBex.Services
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using RenneBex.Business.Projects;
  using RenneBex.Infrastructure;

    
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// Facilitates the population of dependencies between tasks
        /// </summary>
        /// <param name="predecessorListMPP">List of predecessors</param>
        /// <param name="successorListMPP">List of successors</param>
        /// <param name="resourceList">List of Resources</param>
        /// <param name="udfList">List of UDF Activity Code</param>
        /// <param name="leafCollection">Collection of leaf tasks</param>
        /// <param name="extendedTaskList">Collection of extended tasks</param>
        private void SetPredecessorSuccessorForMPP(List<PredecessorSuccessorModel> predecessorListMPP, List<PredecessorSuccessorModel> successorListMPP, List<ResourcesModel> resourceList, List<UDFActivityCodeModel> udfList, List<Infragistics.Controls.Schedules.ProjectTask> leafCollection,List<ExtendedProjectTask> extendedTaskList)
        {
            // Declared once outside the loop but given a fresh instance for every activity, so
            // tasks never share a dictionary with each other.
            Dictionary<string, object> dictionary;
            List<PredecessorSuccessorModel> preList;
            List<PredecessorSuccessorModel> sucList;
            Infragistics.Controls.Schedules.ProjectTaskDependency foundItem;
            foreach (Infragistics.Controls.Schedules.ProjectTask activity in leafCollection)
            {
                dictionary = new Dictionary<string, object>();
                // Collects every successor row whose Task_id matches this task; a task can have
                // many such rows, one per linked task.
                sucList = successorListMPP.Where(x => x.Task_id == activity.TaskId).ToList();
                if (sucList != null && sucList.Count > 0)
                {
                    dictionary.Add("Successors", sucList);
                    foreach (var value in sucList)
                    {
                        // The linked task id is turned into a string to form the cache key; ids
                        // not found in the cache are skipped, so no link is made to tasks outside
                        // the cached leaf set.
                        var cachedItem = cacheMgr.GetCachedItem("LeafTasksCache", value.Taskpred_taskId.ToString());
                        if (cachedItem != null)
                        {
                            var succTask = cachedItem.Value as Infragistics.Controls.Schedules.ProjectTask;
                            // Checks existing successor links for the same target task so that
                            // calling this again, or having duplicate rows, does not add a second
                            // dependency.
                            foundItem = activity.Successors.Where(t => t.To == succTask).FirstOrDefault();
                            if (foundItem == null && succTask != null)
                            {
                                // Every link is created as FinishToStart; the Lag and relation
                                // data on the row are not applied to the dependency.
                                activity.Successors.Add(succTask, Infragistics.Controls.Schedules.ProjectTaskLinkType.FinishToStart);
                            }
                        }
                    }
                }
                // Predecessor rows also store the other task's id in Taskpred_taskId; only the
                // direction of the link differs from the successor loop above.
                preList = predecessorListMPP.Where(x => x.Task_id == activity.TaskId).ToList();

                if (preList != null && preList.Count > 0)
                {
                    dictionary.Add("Predecessors", preList);
                    foreach (var value in preList)
                    {
                        var cachedItem = cacheMgr.GetCachedItem("LeafTasksCache", value.Taskpred_taskId.ToString());
                        if (cachedItem != null)
                        {
                            var predTask = cachedItem.Value as Infragistics.Controls.Schedules.ProjectTask;
                            // Duplicate detection here compares the From side, because in a
                            // predecessor link this task is the To end.
                            foundItem = activity.Predecessors.Where(t => t.From == predTask).FirstOrDefault();
                            if (foundItem == null && predTask != null)
                            {
                                activity.Predecessors.Add(predTask, Infragistics.Controls.Schedules.ProjectTaskLinkType.FinishToStart);
                            }
                        }
                    }
                }
                // Resources are matched on Task_ID, which the resource mapper fills from the
                // Tasks_ID column.
                var resourceForActivity = resourceList.Where(t => t.Task_ID == activity.TaskId).ToList();
                if (resourceForActivity != null && resourceForActivity.Count > 0)
                {
                    dictionary.Add("Resources", resourceForActivity);
                }
                var activityCodes = udfList.Where(x => x.TaskId == activity.TaskId).ToList();
                if (activityCodes != null && activityCodes.Count > 0)
                {
                    dictionary.Add("UdfLinks", activityCodes);
                }
                // DataItem is replaced as a whole; keys are added only for non-empty lists, so
                // readers must expect missing keys. For example, a task with successors but no
                // resources or codes gets a dictionary holding only "Successors".
                activity.DataItem = dictionary;

                // The matching extended task receives the very same dictionary instance, so a
                // change made through one is seen through the other. The lookup scans the whole
                // list for each activity.
                var extendedTask = extendedTaskList.Where(t => t.TaskId == activity.TaskId).FirstOrDefault();
                if (extendedTask != null)
                {
                    extendedTask.DataItem = dictionary;
                }
            }
        }


        /// <summary>
        /// Facilitates the population of dependencies between tasks
        /// </summary>
        /// <param name="predecessorList">List of predecessors</param>
        /// <param name="successorList">List of successors</param>
        /// <param name="resourceList">List of Resources</param>
        /// <param name="udfList">List of UDF Activity Code</param>
        /// <param name="leafCollection">Collection of leaf tasks</param>
        /// <param name="extendedTaskList">Collection of extended tasks</param>
        /// <param name="uniqueNodeId">Parameter to identify project</param>
        private void SetPredecessorSuccessorForSQLiteSQL(List<PredSuccessorModel> predecessorList, List<PredSuccessorModel> successorList, List<ResourcesModel> resourceList, List<UDFActivityCodeModel> udfList, List<Infragistics.Controls.Schedules.ProjectTask> leafCollection, List<ExtendedProjectTask> extendedTaskList, string uniqueNodeId)
        {
            // Keyed by the PredSucTypes enum rather than strings, so code reading DataItem must
            // know which of the two methods filled it.
            Dictionary<PredSucTypes, object> dictionary;
            PredSuccessorModel preModel;
            Infragistics.Controls.Schedules.ProjectTaskDependency foundItem;
            PredSuccessorModel succModel;
            foreach (Infragistics.Controls.Schedules.ProjectTask activity in leafCollection)
            {
                dictionary = new Dictionary<PredSucTypes, object>();

                // Only the first successor model for the task is used; its SuccIds field is
                // expected to carry all linked ids for that task.
                succModel = successorList.Where(x => x.TaskId == activity.TaskId).FirstOrDefault();
                if (succModel != null)
                {
                    dictionary.Add(PredSucTypes.Successor, succModel);
                    var successors = succModel.SuccIds;
                    var lag = succModel.Lag;
                    var type = succModel.PredType;

                    // SuccIds must not be null here, since Split is called on it directly. For
                    // example, "12, 15" splits into "12" and " 15", and the trim below turns the
                    // second into the cache key "15".
                    foreach (var id in successors.Split(','))
                    {
                        var item = id.Trim();
                        var cachedItem = cacheMgr.GetCachedItem("LeafTasksCache", item);
                        if (cachedItem != null)
                        {
                            var succTask = cachedItem.Value as Infragistics.Controls.Schedules.ProjectTask;
                            // Tasks found in the cache whose ProjGUID differs from uniqueNodeId
                            // are ignored, so links are only made within the project identified by
                            // that parameter.
                            if (succTask != null && succTask.ProjGUID == uniqueNodeId)
                            {
                                // Same duplicate check as the other method, so repeated ids in the
                                // list, such as "12,12", produce a single link.
                                foundItem = activity.Successors.Where(t => t.To == succTask).FirstOrDefault();
                                if (foundItem == null)
                                {
                                    activity.Successors.Add(succTask, Infragistics.Controls.Schedules.ProjectTaskLinkType.FinishToStart);
                                }
                            }
                        }
                    }
                }

                // Predecessors follow the same pattern as successors, reading the PredIds list
                // instead of SuccIds.
                preModel = predecessorList.Where(x => x.TaskId == activity.TaskId).FirstOrDefault();
                if (preModel != null)
                {
                    dictionary.Add(PredSucTypes.Predecessor, preModel);
                    var predecessors = preModel.PredIds;
                    var lag = preModel.Lag;
                    var type = preModel.PredType;

                    // PredIds must not be null either; each trimmed entry is used as a cache key
                    // exactly as in the successor loop.
                    foreach (var id in predecessors.Split(','))
                    {
                        var item = id.Trim();
                        var cachedItem = cacheMgr.GetCachedItem("LeafTasksCache", item);
                        if (cachedItem != null)
                        {
                            var predTask = cachedItem.Value as Infragistics.Controls.Schedules.ProjectTask;
                            if (predTask != null && predTask.ProjGUID == uniqueNodeId)
                            {
                                foundItem = activity.Predecessors.Where(t => t.From == predTask).FirstOrDefault();
                                if (foundItem == null)
                                {
                                    activity.Predecessors.Add(predTask, Infragistics.Controls.Schedules.ProjectTaskLinkType.FinishToStart);
                                }
                            }
                        }
                    }
                }

                // Resource and activity-code matching is identical to the other method, only
                // stored under enum keys.
                var resourceForActivity = resourceList.Where(t => t.Task_ID == activity.TaskId).ToList();
                if (resourceForActivity != null && resourceForActivity.Count > 0)
                {
                    dictionary.Add(PredSucTypes.Resource, resourceForActivity);
                }

                var activityCodes = udfList.Where(x => x.TaskId == activity.TaskId).ToList();
                if (activityCodes != null && activityCodes.Count > 0)
                {
                    dictionary.Add(PredSucTypes.Udf, activityCodes);
                }

                // As above, keys exist only for data that was found, and the dictionary instance
                // is shared with the matching extended task below.
                activity.DataItem = dictionary;

                var extendedTask = extendedTaskList.Where(t => t.TaskId == activity.TaskId).FirstOrDefault();
                if (extendedTask != null)
                {
                    extendedTask.DataItem = dictionary;
                }
            }
        }

        /// <summary>
        /// Maps the database data reader model to predecessor successor model
        /// </summary>
        /// <param name="reader">Database reader for predecessor successor model</param>
        /// <param name="IsPredecessor">Flag to identify whether predecessor or successor.true means predecessor</param>
        /// <returns>PredecessorSuccessorModel</returns>
        private static PredecessorSuccessorModel MapPredSuccessorForMPP(System.Data.DataRow reader, bool IsPredecessor)
        {
            // IsPredecessor selects which column supplies the linked task id; every other field is
            // read the same way for both directions.
            PredecessorSuccessorModel predObj = new PredecessorSuccessorModel();

            // A null Predecessor or Successor becomes 0; non-null text that is not an integer
            // makes Convert.ToInt32 throw.
            if (IsPredecessor)
                predObj.Taskpred_taskId = reader["Predecessor"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Predecessor"].ToString());
            else
                predObj.Taskpred_taskId = reader["Successor"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Successor"].ToString());

            // Lag is converted directly without the separator handling used for the duration and
            // float columns below.
            predObj.Lag = reader["Lag"] == DBNull.Value ? 0 : Convert.ToDouble(reader["Lag"]);
            predObj.Activity_ID = reader["Activity_ID"] == DBNull.Value ? string.Empty : reader["Activity_ID"].ToString();
            predObj.Activity_Name = reader["Activity_Name"] == DBNull.Value ? string.Empty : reader["Activity_Name"].ToString();
            predObj.Activity_Status = reader["Activity_Status"] == DBNull.Value ? string.Empty : reader["Activity_Status"].ToString();
            predObj.Resource_Name = reader["Resource_Name"] == DBNull.Value ? string.Empty : reader["Resource_Name"].ToString();
            predObj.Critical = reader["Critical"] == DBNull.Value ? string.Empty : reader["Critical"].ToString();
            predObj.Driving = reader["Driving"] == DBNull.Value ? string.Empty : reader["Driving"].ToString();
            predObj.WBS_Name = reader["WBS_Name"] == DBNull.Value ? string.Empty : reader["WBS_Name"].ToString();

            // CultureInfo.ToString returns the culture name, so only the exact names listed get
            // separator rewriting. Under en-US or en-GB, "2,5" becomes "2.5" and parses as 2.5;
            // under da-DK, "2.5" becomes "2,5" and also parses as 2.5; other cultures parse the
            // text unchanged.
            string remDur = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                remDur = reader["Remaining_Duration"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                remDur = reader["Remaining_Duration"].ToString().Replace('.', ',');
            }
            else
            {
                remDur = reader["Remaining_Duration"].ToString();
            }
            // The DBNull check runs after the text was built, but conversion only happens for
            // non-null values, so a null column yields 0 rather than a parse of empty text.
            predObj.Remaining_Duration = reader["Remaining_Duration"] == DBNull.Value ? 0 : Convert.ToDouble(remDur);


            // Same separator handling as Remaining_Duration, applied to a decimal instead of a
            // double.
            string totalFloat = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                totalFloat = reader["Total_Float"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                totalFloat = reader["Total_Float"].ToString().Replace('.', ',');
            }
            else
            {
                totalFloat = reader["Total_Float"].ToString();
            }
            // Convert.ToDecimal uses the current culture, which is why the separator rewrite above
            // must match it.
            predObj.Total_Float = reader["Total_Float"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(totalFloat);


            // Free_Float follows the same culture rules; a null column yields a decimal zero.
            string freeFloat = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                freeFloat = reader["Free_Float"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                freeFloat = reader["Free_Float"].ToString().Replace('.', ',');
            }
            else
            {
                freeFloat = reader["Free_Float"].ToString();
            }
            predObj.Free_Float = reader["Free_Float"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(freeFloat);


            // Date columns are cast directly, so each must already hold a DateTime value; any
            // other stored type makes the cast throw InvalidCastException.
            predObj.Late_Finish = reader["Late_Finish"] != DBNull.Value ? (DateTime?)reader["Late_Finish"] : null;
            predObj.Late_Start = reader["Late_Start"] != DBNull.Value ? (DateTime?)reader["Late_Start"] : null;
            predObj.Early_Finish = reader["Early_Finish"] != DBNull.Value ? (DateTime?)reader["Early_Finish"] : null;
            predObj.Early_Start = reader["Early_Start"] != DBNull.Value ? (DateTime?)reader["Early_Start"] : null;
            predObj.Finish = reader["Finish"] != DBNull.Value ? (DateTime?)reader["Finish"] : null;
            predObj.Start = reader["Start"] != DBNull.Value ? (DateTime?)reader["Start"] : null;
            // Tasks_ID is the owning task; SetPredecessorSuccessorForMPP matches rows to tasks on
            // this value.
            predObj.Task_id = reader["Tasks_ID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Tasks_ID"]);
            // Relations has no null check; a DBNull value turns into an empty string through
            // ToString.
            predObj.Relations = reader["Relations"].ToString();
            return predObj;
        }
        
        /// <summary>
        /// Maps the database data reader model to Resources model
        /// </summary>
        /// <param name="reader">Database record instance of Resources model</param>
        /// <returns>Resources model</returns>
        private static ResourcesModel GetResourceFromResourceTable(System.Data.DataRow reader)
        {
            // Every column listed below must exist in the row's table, or the indexer throws; only
            // null values are defaulted.
            ResourcesModel resoruceObj = new ResourcesModel();
            resoruceObj.Role_Id = reader["Role_Id"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Role_Id"]);
            resoruceObj.Calendar = reader["Calendar"] == DBNull.Value ? string.Empty : reader["Calendar"].ToString();
            resoruceObj.Calendar_Id = reader["Calendar_Id"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Calendar_Id"]);
            resoruceObj.Cost_Unit_Of_Resource = reader["Cost_Unit_Of_Resource"] == DBNull.Value ? string.Empty : reader["Cost_Unit_Of_Resource"].ToString();
            resoruceObj.Currency = reader["Currency"] == DBNull.Value ? string.Empty : reader["Currency"].ToString();

            // Units and rates use the same culture-based separator rewriting as the predecessor
            // mapper, e.g. "0,75" becomes "0.75" under en-GB.
            string def = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                def = reader["Default_Units"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                def = reader["Default_Units"].ToString().Replace('.', ',');
            }
            else
            {
                def = reader["Default_Units"].ToString();
            }
            // A null Default_Units becomes 0; otherwise the rewritten text is parsed with the
            // current culture.
            resoruceObj.Default_Units = reader["Default_Units"] == DBNull.Value ? 0 : Convert.ToDouble(def);

            resoruceObj.Email_Address = reader["Email_Address"] == DBNull.Value ? string.Empty : reader["Email_Address"].ToString();
            resoruceObj.Employee_Code = reader["Employee_Code"] == DBNull.Value ? string.Empty : reader["Employee_Code"].ToString();

            // Max_Units follows the same pattern as Default_Units and is stored as a double.
            string max = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                max = reader["Max_Units"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                max = reader["Max_Units"].ToString().Replace('.', ',');
            }
            else
            {
                max = reader["Max_Units"].ToString();
            }
            resoruceObj.Max_Units = reader["Max_Units"] == DBNull.Value ? 0 : Convert.ToDouble(max);

            resoruceObj.Office_Phone = reader["Office_Phone"] == DBNull.Value ? string.Empty : reader["Office_Phone"].ToString();

            // OverTime_Factor goes through the same rewrite but is stored as a decimal, so a null
            // column gives a decimal zero.
            string overtime = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                overtime = reader["OverTime_Factor"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                overtime = reader["OverTime_Factor"].ToString().Replace('.', ',');
            }
            else
            {
                overtime = reader["OverTime_Factor"].ToString();
            }
            resoruceObj.OverTime_Factor = reader["OverTime_Factor"] == DBNull.Value ? System.Convert.ToDecimal(0) : System.Convert.ToDecimal(overtime);

            resoruceObj.Parent_Resource_Id = reader["Parent_Resource_Id"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Parent_Resource_Id"]);
            resoruceObj.Primary_Role = reader["Primary_Role"] == DBNull.Value ? string.Empty : reader["Primary_Role"].ToString();
            resoruceObj.Resource_Code = reader["Resource_Code"] == DBNull.Value ? string.Empty : reader["Resource_Code"].ToString();
            // The column is named Resource_ID while the property is Resources_ID; the names must
            // stay aligned with the query that builds the table.
            resoruceObj.Resources_ID = reader["Resource_ID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Resource_ID"]);
            resoruceObj.Resource_Name = reader["Resource_Name"] == DBNull.Value ? string.Empty : reader["Resource_Name"].ToString();
            // Resource_Start must hold a DateTime when not null, since it is cast rather than
            // converted.
            resoruceObj.Resource_Start = reader["Resource_Start"] != DBNull.Value ? (DateTime?)reader["Resource_Start"] : null;
            resoruceObj.Resource_Type = reader["Resource_Type"] == DBNull.Value ? string.Empty : reader["Resource_Type"].ToString();


            // Standard_Rate uses the same separator rules and becomes a decimal, with null mapped
            // to zero.
            string rate = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" || System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                rate = reader["Standard_Rate"].ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                rate = reader["Standard_Rate"].ToString().Replace('.', ',');
            }
            else
            {
                rate = reader["Standard_Rate"].ToString();
            }
            resoruceObj.Standard_Rate = reader["Standard_Rate"] == DBNull.Value ? System.Convert.ToDecimal(0) : System.Convert.ToDecimal(rate);

            resoruceObj.Title = reader["Title"] == DBNull.Value ? string.Empty : reader["Title"].ToString();
            resoruceObj.Unit_Of_Measure = reader["Unit_Of_Measure"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Unit_Of_Measure"]);
            // Tasks_ID ties the resource to a task; both linking methods group resources by
            // matching this value against each task's TaskId.
            resoruceObj.Task_ID = reader["Tasks_ID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["Tasks_ID"]);

            return resoruceObj;
        }
    }
}
