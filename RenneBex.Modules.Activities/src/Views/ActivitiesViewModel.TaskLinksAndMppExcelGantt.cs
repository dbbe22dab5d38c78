/*
 * Builds Gantt task trees from flat task lists for MPP and Excel sources, and attaches dependency
 * links to each ProjectTask. The tree builders start from tasks whose ParentWBS is 0 and recurse
 * down. MPP children are matched on the parent's WbsID and Excel children on its TaskId. Tasks
 * with no children are collected in exportExcelLeafCollection. Links come from a DataItem
 * dictionary holding "Predecessors" and "Successors" lists; for Excel, SetPredecessorsForExcel
 * first builds that dictionary from the delimited PredecessorList text. Circular-link failures set
 * the shared IsCircularDependency flag and append the task's ProjectID to ExceptionMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneBex.Business.Projects;
using Infragistics.Controls.Schedules;
using RenneBex.Infrastructure;
#pragma warning disable CA1303,CA1416
namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Defines the logic for the Activity Lite View.
    /// </summary>
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        #region Get Project Tasks

        /// <summary>
        /// Takes the task collection as input parameter and sets Predecessor and Successor for each task
        /// </summary>
        /// <param name="activitiesItemList">task collection as input parameter</param>
        private void Set_Predecessor_Successor(List<ProjectTask> activitiesItemList, ProjectTask task)
        {
            // The whole pass runs in one try block, so the first exception stops the remaining
            // keys and entries for this task, while links added before it stay in place.
            try
            {
                // A task without a DataItem carries no link metadata and is left unchanged.
                if (task.DataItem != null)
                {
                    Dictionary<string, List<PredecessorSuccessorModel>> dictionaryMetaData = task.DataItem as Dictionary<string, List<PredecessorSuccessorModel>>;

                    foreach (var eachKey in dictionaryMetaData.Keys)
                    {
                        // Keys are compared with case-sensitive ordinal string equality, so only
                        // the exact keys "Predecessors" and "Successors" are acted on and any
                        // other key is ignored.
                        if (eachKey.Equals("Predecessors"))
                        {
                            List<PredecessorSuccessorModel> predecessorsList = dictionaryMetaData[eachKey];
                            foreach (PredecessorSuccessorModel eachPredecessor in predecessorsList)
                            {
                                // Linear search by TaskId over the flat list. An entry whose
                                // Task_id matches no task is skipped silently, and if several
                                // tasks share an id the first one wins.
                                ProjectTask projTask = activitiesItemList.Where(t => t.TaskId == eachPredecessor.Task_id).FirstOrDefault();

                                if (projTask != null)
                                {
                                    // A link from the same source TaskId is added only once, so
                                    // visiting a task again, for example through successor
                                    // recursion, does not duplicate its links.
                                    ProjectTaskDependency isalreadyPresent = task.Predecessors.Where(t => t.From.TaskId == projTask.TaskId).FirstOrDefault();
                                    if (isalreadyPresent == null)
                                    {
                                        // The relation code is mapped by GetTaskLinkType, and the
                                        // lag text is converted by
                                        // ProjectDuration.FromFormatUnits. Adding to
                                        // task.Predecessors links projTask as the source and this
                                        // task as the target.
                                        task.Predecessors.Add(projTask, GetTaskLinkType(eachPredecessor.Relations), ProjectDuration.FromFormatUnits(eachPredecessor.Lag));
                                    }
                                }
                            }
                        }
                        else if (eachKey.Equals("Successors"))
                        {
                            // Successor entries add no link themselves. Instead the successor task
                            // is processed so it adds its own predecessor link back from its own
                            // metadata.
                            List<PredecessorSuccessorModel> successorsList = dictionaryMetaData[eachKey];
                            foreach (PredecessorSuccessorModel eachSuccessor in successorsList)
                            {
                                ProjectTask projTask = activitiesItemList.Where(t => t.TaskId == eachSuccessor.Task_id).FirstOrDefault();
                                if (projTask != null)
                                {
                                    // Recursion happens only when this task has no successor link
                                    // to that target yet. Example: A lists B as a successor and B
                                    // lists A as a predecessor. Processing A recurses into B,
                                    // which adds the link A to B. When B is reached again, its
                                    // duplicate check skips the link.
                                    ProjectTaskDependency isalreadyPresent = task.Successors.Where(t => t.To.TaskId == projTask.TaskId).FirstOrDefault();
                                    if (isalreadyPresent == null)
                                    {
                                        Set_Predecessor_Successor(activitiesItemList, projTask);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The circular case is recognised only by this exact message text from the Gantt
                // library. The ProjectID is appended with a trailing comma, so repeated hits build
                // a list such as " P1, P2,".
                if (ex.Message.Contains("You cannot do this because it would create a circular task relationship with other tasks."))
                {
                    IsCircularDependency = true;
                    ExceptionMessage = ExceptionMessage + " " + task.ProjectID + ",";
                }
                // Every exception is logged here, including the circular case.
                _logger.Log(ex.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
            }
        }

        /// <summary>
        /// Gets the collection of activity tasks
        /// </summary>
        /// <param name="projectsItem">Project Id and Project type</param>
        /// <returns>List of activity tasks</returns>
        private Dictionary<TaskTypes, object> GetProjectTasks(ProjectsItem projectsItem, bool isFileModified)
        {
            Dictionary<TaskTypes, object> result = new Dictionary<TaskTypes, object>();
            // The result is whatever dataManager.GetTasks returns for the project, keyed by
            // TaskTypes.
            result = dataManager.GetTasks(projectsItem);

            return result;
        }

        #endregion Get Project Tasks

        /// <summary>
        /// Walks the task tree depth-first. Links are set only on tasks with a non-empty ProjectID,
        /// but children are visited either way.
        /// </summary>
        private void SetPredecessorAndSuccessorXamgantt(IList<ProjectTask> tasks)
        {
            foreach (ProjectTask item in tasks)
            {
                if (!string.IsNullOrEmpty(item.ProjectID))
                {
                    SetPredeecessorAndSuccessor(item);
                }
                if (item.Tasks.Count > 0)
                {
                    SetPredecessorAndSuccessorXamgantt(item.Tasks);
                }
            }
        }

        private void SetPredeecessorAndSuccessor(ProjectTask task)
        {
            // Lookups are scoped to the task's node through RefId, so a task id only has to be
            // unique within one node's inner collection.
            var nodeTasks = tasksByNodeAndId.Where(t => t.Key.Equals(task.RefId)).FirstOrDefault();

            try
            {
                if (task.DataItem != null)
                {
                    Dictionary<string, List<PredecessorSuccessorModel>> dictionaryMetaData = task.DataItem as Dictionary<string, List<PredecessorSuccessorModel>>;

                    foreach (var eachKey in dictionaryMetaData.Keys)
                    {
                        if (eachKey.Equals("Predecessors"))
                        {
                            List<PredecessorSuccessorModel> predecessorsList = dictionaryMetaData[eachKey];
                            foreach (PredecessorSuccessorModel eachPredecessor in predecessorsList)
                            {
                                // FirstOrDefault over key/value pairs yields a default pair when
                                // no key matches. Its Value is then null, so unknown ids are
                                // skipped by the null check below.
                                var linkedTaskEntry = nodeTasks.Value.Where(t => t.Key.Equals(eachPredecessor.Task_id)).FirstOrDefault();
                                var projTask = linkedTaskEntry.Value;

                                if (projTask != null)
                                {
                                    // Tasks are compared by reference rather than by TaskId,
                                    // because ids can repeat across nodes.
                                    ProjectTaskDependency isalreadyPresent = task.Predecessors.Where(t => t.From == projTask).FirstOrDefault();
                                    if (isalreadyPresent == null)
                                    {
                                        task.Predecessors.Add(projTask, GetTaskLinkType(eachPredecessor.Relations), ProjectDuration.FromFormatUnits(eachPredecessor.Lag));
                                    }
                                }
                            }
                        }
                        else if (eachKey.Equals("Successors"))
                        {
                            List<PredecessorSuccessorModel> successorsList = dictionaryMetaData[eachKey];
                            foreach (PredecessorSuccessorModel eachSuccessor in successorsList)
                            {
                                var linkedTaskEntry = nodeTasks.Value.Where(t => t.Key.Equals(eachSuccessor.Task_id)).FirstOrDefault();
                                var projTask = linkedTaskEntry.Value;
                                if (projTask != null)
                                {
                                    ProjectTaskDependency isalreadyPresent = task.Successors.Where(t => t.To == projTask).FirstOrDefault();
                                    if (isalreadyPresent == null)
                                    {
                                        // Same successor handling as in Set_Predecessor_Successor:
                                        // the successor task adds its own predecessor link to this
                                        // task.
                                        SetPredeecessorAndSuccessor(projTask);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not logged here. Only the circular case changes state, and any
                // other exception just ends the pass for this task.
                if (ex.Message.Contains("You cannot do this because it would create a circular task relationship with other tasks."))
                {
                    IsCircularDependency = true;
                    ExceptionMessage = ExceptionMessage + " " + task.ProjectID + ",";
                }
            }
        }

        /// <summary>
        /// Converts Link type from string to ProjectTaskLinkType
        /// </summary>
        /// <param name="type">Link type</param>
        /// <returns>ProjectTaskLinkType</returns>
        private ProjectTaskLinkType GetTaskLinkType(string type)
        {
            // Null or unrecognised codes fall through the switch and keep the FinishToStart
            // default.
            ProjectTaskLinkType linkType = ProjectTaskLinkType.FinishToStart;

            switch (type)
            {
                case "FS":
                    linkType = ProjectTaskLinkType.FinishToStart;
                    break;

                case "SF":
                    linkType = ProjectTaskLinkType.StartToFinish;
                    break;

                case "FF":
                    linkType = ProjectTaskLinkType.FinishToFinish;
                    break;

                case "SS":
                    linkType = ProjectTaskLinkType.StartToStart;
                    break;
            }
            return linkType;
        }

        #region Create Gantt ItemsSource For Activity Lite

        private void CreateActivityGanttForMPP(List<ProjectTask> activitiesItemList, ProjectTask rootTask, string nodeId)
        {
            // Top-level activities are those with ParentWBS 0. Each one gets the node id in RefId
            // and the flag "P" before its subtree is built.
            var activities = activitiesItemList.Where(t => t.ParentWBS == 0);

            foreach (ProjectTask eachActivity in activities)
            {
                eachActivity.RefId = nodeId;
                eachActivity.ProjectFlagNode = "P";
                rootTask.Tasks.Add(eachActivity);
                CreateChildGanttItemsForMPP(activitiesItemList, eachActivity, nodeId);
            }
        }

        private void CreateChildGanttItemsForMPP(List<ProjectTask> activitiesItemList, ProjectTask rootTask, string nodeId)
        {
            // Where(...).ToList() never returns null, so the test is in effect the empty case. A
            // task with no children, including a top-level one, is recorded as a leaf. Example: a
            // task with WbsID 12 and no task having ParentWBS 12 goes into
            // exportExcelLeafCollection.
            List<ProjectTask> childActivities = activitiesItemList.Where(t => t.ParentWBS == rootTask.WbsID).ToList();
            if (childActivities == null || childActivities.Count == 0)
            {
                exportExcelLeafCollection.Add(rootTask);
            }

            foreach (ProjectTask eachActivity in childActivities)
            {
                eachActivity.RefId = nodeId;
                // Children take the node id but not the "P" flag, which is set only on top-level
                // activities.
                rootTask.Tasks.Add(eachActivity);

                CreateChildGanttItemsForMPP(activitiesItemList, eachActivity, nodeId);
            }
        }

        /// <summary>
        /// Creates the hierarchial tasks for xamGantt itemssource
        /// </summary>
        /// <param name="activitiesItemList">flat collection of tasks</param>
        /// <param name="rootTask">xamGantt binding model</param>
        /// <returns>xamGantt binding model with hierarchial tasks</returns>
        private void CreateActivityGanttForExcel(List<ProjectTask> activitiesItemList, ProjectTask rootTask, string nodeId, List<ExtendedProjectTask> extendedProjectTaskList)
        {
            // Same root selection as the MPP builder, but the child builder links rows by TaskId
            // and also updates the extended copies.
            var activities = activitiesItemList.Where(t => t.ParentWBS == 0);

            foreach (ProjectTask eachActivity in activities)
            {
                eachActivity.RefId = nodeId;
                eachActivity.ProjectFlagNode = "P";
                rootTask.Tasks.Add(eachActivity);
                CreateChildGanttItemsForExcel(activitiesItemList, eachActivity, nodeId, extendedProjectTaskList);
            }
        }

        /// <summary>
        /// Creates the child hierarchial tasks for xamgantt itemssource
        /// </summary>
        /// <param name="activitiesItemList">flat collection of tasks</param>
        /// <param name="rootTask">xamGantt binding model</param>
        /// <returns>xamGantt binding model with hierarchial tasks</returns>
        private void CreateChildGanttItemsForExcel(List<ProjectTask> activitiesItemList, ProjectTask rootTask, string nodeId, List<ExtendedProjectTask> extendedProjectTaskList)
        {
            // Excel rows point at their parent's TaskId, unlike MPP data, which is matched on
            // WbsID.
            List<ProjectTask> childActivities = activitiesItemList.Where(t => t.ParentWBS == rootTask.TaskId).ToList();
            if (childActivities == null || childActivities.Count == 0)
            {
                exportExcelLeafCollection.Add(rootTask);
                // Every leaf must have an entry with the same TaskId in extendedProjectTaskList.
                // The chained assignment flags both the task and its copy as "N".
                var extendedProjectTask = extendedProjectTaskList.Where(t => t.TaskId == rootTask.TaskId).FirstOrDefault();
                extendedProjectTask.ProjectFlagNode = rootTask.ProjectFlagNode = "N";
            }
            foreach (ProjectTask eachActivity in childActivities)
            {
                eachActivity.RefId = nodeId;
                rootTask.Tasks.Add(eachActivity);

                CreateChildGanttItemsForExcel(activitiesItemList, eachActivity, nodeId, extendedProjectTaskList);
            }
        }

        #endregion Create Gantt ItemsSource For Activity Lite

        private ExtendedProjectTask CreateExcelExtendedTask(ProjectTask eachActivity)
        {
            // Flat copy of the export columns. PercentComplete is rounded to a whole number with
            // midpoints away from zero, so 42.5 becomes 43 and 42.4 becomes 42. DataItem is not
            // copied here; SetPredecessorsForExcel sets it later.
            return new ExtendedProjectTask
            {
                TaskId = eachActivity.TaskId,
                TaskName = eachActivity.TaskName,
                ParentWBS = eachActivity.ParentWBS,
                PredecessorList = eachActivity.PredecessorList,
                Start = eachActivity.Start,
                Finish = eachActivity.Finish,
                ActivityStartDate = eachActivity.ActivityStartDate,
                ActivityFinishDate = eachActivity.ActivityFinishDate,
                WbsID = eachActivity.WbsID,
                ProjectID = eachActivity.ProjectID,
                ProjectFileType = eachActivity.ProjectFileType,
                ProjectType = eachActivity.ProjectType,
                ProjectName = eachActivity.ProjectName,
                PercentComplete = Math.Round(eachActivity.PercentComplete, MidpointRounding.AwayFromZero),
                OriginalDuration = eachActivity.OriginalDuration,
                BudgetLaborUnit = eachActivity.BudgetLaborUnit,
                BudgetNonlaborUnit = eachActivity.BudgetNonlaborUnit,
                ActualLaborUnit = eachActivity.ActualLaborUnit,
                ActualNonLabourUnit = eachActivity.ActualNonLabourUnit,
                RemainingLaborUnit = eachActivity.RemainingLaborUnit,
                RemainingNonlaborUnit = eachActivity.RemainingNonlaborUnit,
                ActualStart = eachActivity.ActualStart,
                ActualFinish = eachActivity.ActualFinish,
                BaselineStartDate = eachActivity.BaselineStartDate,
                BaselineFinishDate = eachActivity.BaselineFinishDate,
                LateStartDate = eachActivity.LateStartDate,
                LateFinishDate = eachActivity.LateFinishDate,

                UDF01_CODE = eachActivity.UDF01_CODE,
                UDF02_CODE = eachActivity.UDF02_CODE,
                UDF03_CODE = eachActivity.UDF03_CODE,
                UDF04_CODE = eachActivity.UDF04_CODE,
                UDF05_CODE = eachActivity.UDF05_CODE,
                UDF06_CODE = eachActivity.UDF06_CODE,
                UDF07_CODE = eachActivity.UDF07_CODE,
                UDF08_CODE = eachActivity.UDF08_CODE,
                UDF09_CODE = eachActivity.UDF09_CODE,
                UDF010_CODE = eachActivity.UDF010_CODE,

                UDF01_TYPE = eachActivity.UDF01_TYPE,
                UDF02_TYPE = eachActivity.UDF02_TYPE,
                UDF03_TYPE = eachActivity.UDF03_TYPE,
                UDF04_TYPE = eachActivity.UDF04_TYPE,
                UDF05_TYPE = eachActivity.UDF05_TYPE,
                UDF06_TYPE = eachActivity.UDF06_TYPE,
                UDF07_TYPE = eachActivity.UDF07_TYPE,
                UDF08_TYPE = eachActivity.UDF08_TYPE,
                UDF09_TYPE = eachActivity.UDF09_TYPE,
                UDF010_TYPE = eachActivity.UDF010_TYPE,
            };
        }

        /// <summary>
        /// Turns each task's PredecessorList text into FinishToStart links and a "Predecessors"
        /// metadata list. It then rewrites the text to hold predecessor names and mirrors the
        /// result onto the matching extended task.
        /// </summary>
        private void SetPredecessorsForExcel(List<ProjectTask> activitiesItemList, List<ExtendedProjectTask> extendedProjectTaskList)
        {
            foreach (ProjectTask eachActivity in activitiesItemList)
            {
                if (!string.IsNullOrEmpty(eachActivity.PredecessorList))
                {
                    Dictionary<string, object> dictionaryMetaData;
                    // An existing DataItem is reused only through an `as` cast to
                    // Dictionary<string, object>; a missing DataItem gets a fresh dictionary.
                    if (eachActivity.DataItem != null)
                    {
                        dictionaryMetaData = eachActivity.DataItem as Dictionary<string, object>;
                    }
                    else
                    {
                        dictionaryMetaData = new Dictionary<string, object>();
                    }

                    List<PredecessorSuccessorModel> predecessors = new List<PredecessorSuccessorModel>();
                    List<string> predecessorIds = new List<string>();
                    char split = ',';
                    // The separator is ';' if the text contains any semicolon, otherwise ','.
                    // Example: "3;5,7" splits into "3" and "5,7". The second part fails the
                    // integer parse and is skipped.
                    if (eachActivity.PredecessorList.Contains(';'))
                    {
                        split = ';';
                    }

                    string[] predecessorsList = eachActivity.PredecessorList.Split(split);
                    foreach (string predecessorId in predecessorsList)
                    {
                        // Each entry must be an integer task id. Entries with any
                        // other text are skipped.
                        int predId;
                        if (!int.TryParse(predecessorId.Trim(), out predId))
                        {
                            continue;
                        }
                        // A predecessor id counts only if a task with that TaskId exists in the
                        // same flat list.
                        ProjectTask task = activitiesItemList.Where(t => t.TaskId == predId).FirstOrDefault();
                        if (task != null)
                        {
                            // Names are collected rather than ids, so "3,5" later becomes text
                            // such as "Design,Build".
                            predecessorIds.Add(task.TaskName);
                            // Links built from Excel text are always FinishToStart with no lag.
                            eachActivity.Predecessors.Add(task, ProjectTaskLinkType.FinishToStart);

                            // The model mirrors the linked task's id, name and dates, in the same
                            // shape that Set_Predecessor_Successor reads from DataItem.
                            PredecessorSuccessorModel preds = new PredecessorSuccessorModel();
                            preds.Activity_ID = task.TaskId.ToString();
                            preds.Activity_Name = task.TaskName;
                            preds.Start = task.Start;
                            preds.Finish = task.Finish;
                            preds.Task_id = task.TaskId;
                            predecessors.Add(preds);

                            SetSuccessorGridForExcel(eachActivity, task, extendedProjectTaskList);
                        }
                    }
                    string predecessorResult = string.Join(",", predecessorIds);
                    // Dictionary.Add throws if the key "Predecessors" is already present. Because
                    // a reused DataItem may already hold it, this method must run only once per
                    // task list.
                    dictionaryMetaData.Add("Predecessors", predecessors);
                    eachActivity.DataItem = dictionaryMetaData;
                    // After this rewrite PredecessorList holds names, not ids, so a second parse
                    // would find no valid integers.
                    eachActivity.PredecessorList = predecessorResult;
                    ExtendedProjectTask extendedProjectTask = extendedProjectTaskList.Where(t => t.TaskId == eachActivity.TaskId).FirstOrDefault();
                    if (extendedProjectTask != null)
                    {
                        // The extended copy gets the same dictionary instance, not a copy, so
                        // later changes through either object show in both.
                        extendedProjectTask.DataItem = dictionaryMetaData;
                        extendedProjectTask.PredecessorList = predecessorResult;
                    }
                }

            }
        }

    }
}
