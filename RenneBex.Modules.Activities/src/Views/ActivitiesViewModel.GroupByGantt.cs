using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.DataPresenter;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        /// <summary>
        /// Links every task to its predecessors found in the same collection, always as
        /// FinishToStart. Tasks with no DataItem get no links, and predecessor ids that match no
        /// task are ignored.
        /// </summary>
        private List<ProjectTask> SetPredecessors(List<ProjectTask> taskCollection)
        {
            if (taskCollection != null)
            {
                foreach (var task in taskCollection)
                {
                    try {

                        if (task.DataItem != null)
                        {
                            // Job, CMJ and PDX projects store predecessors under a string key as a
                            // list of models. All other project types use a PredSucTypes key and
                            // hold the ids as one comma-separated string.
                            if (task.ProjectFileType == ProjectTypes.MPP.ToString() || task.ProjectFileType == ProjectTypes.XER.ToString() || task.ProjectFileType == ProjectTypes.Excel.ToString())
                            {
                                var dataItem = task.DataItem as Dictionary<string, object>;

                                if (dataItem.ContainsKey("Predecessors"))
                                {
                                    var predecessors = dataItem["Predecessors"] as List<PredecessorSuccessorModel>;

                                    foreach (var eachPredecessor in predecessors)
                                    {
                                        var projTask = taskCollection.Where(t => t.TaskId == eachPredecessor.Taskpred_taskId).FirstOrDefault();
                                        if (projTask != null)
                                        {
                                            // A link to the same predecessor task is added at most
                                            // once, even if the source data lists it twice.
                                            var preTask = task.Predecessors.Where(t => t.From.TaskId == projTask.TaskId).FirstOrDefault();

                                            if (preTask == null)
                                            {
                                                task.Predecessors.Add(projTask, ProjectTaskLinkType.FinishToStart);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var dataItem = task.DataItem as Dictionary<PredSucTypes, object>;

                                if (dataItem.ContainsKey(PredSucTypes.Predecessor))
                                {
                                    var predecessors = dataItem[PredSucTypes.Predecessor] as PredSuccessorModel;

                                    if (!string.IsNullOrEmpty(predecessors.PredIds))
                                    {
                                        var arrPredIds = predecessors.PredIds.Split(',');
                                        foreach (var eachPredecessorId in arrPredIds)
                                        {
                                            // Each id must parse as an integer. A non-numeric
                                            // entry throws, and the catch below then ends linking
                                            // for this task.
                                            var projTask = taskCollection.Where(t => t.TaskId == Convert.ToInt32(eachPredecessorId)).FirstOrDefault();

                                            if (projTask != null)
                                            {
                                                var preTask = task.Predecessors.Where(t => t.From.TaskId == projTask.TaskId).FirstOrDefault();

                                                if (preTask == null)
                                                {
                                                    task.Predecessors.Add(projTask, ProjectTaskLinkType.FinishToStart);
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex) {
                        // The Gantt rejects a link that would close a cycle. Matching on this
                        // message flags the circular dependency and appends the task's ProjectID
                        // plus a comma to ExceptionMessage, so two such failures give " P1, P2,".
                        // Links already added to the task remain, and later tasks are still
                        // processed.
                        if (ex.Message.Contains("You cannot do this because it would create a circular task relationship with other tasks."))
                        {
                            IsCircularDependency = true;
                            ExceptionMessage = ExceptionMessage +" " + task.ProjectID + ",";
                        }
                        // Every exception is logged, whether or not it was the circular case.
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                    }
                }
            }

            return taskCollection;
        }

#if OTHER_VERSION // other version (CustomGanttView exists nowhere): CreateGroupByGanttAsync in ActivitiesViewModel.GroupByAsync does this job
        private async Task<List<ProjectTask>> CreateGanttAfterGroupBy(List<Row> rowCollection, Dictionary<Row, GroupByRowModel> rowDict, Project project, List<ProjectTask> taskCollection)
        {
            return await new CustomGanttView(_logger).CreateGroupByGantt(rowCollection, rowDict, project, taskCollection);
        }
#endif

        /// <summary>
        /// Rebuilds the Gantt tree under the project's root task in the grid's current group order,
        /// one top-level grid row at a time.
        /// </summary>
        private List<ProjectTask> CreateGroupByGantt(List<Row> rowCollection, Dictionary<Row, GroupByRowModel> rowDict, Project project, List<ProjectTask> taskCollection)
        {
            foreach (var row in rowCollection)
            {
                GetGroupByRows(row, project.RootTask, rowDict, taskCollection);
            }

            return taskCollection;
        }

#if OTHER_VERSION // other version (ProjectsItem.childData exists nowhere): CreateGridGanttActivities walks ProjectsItem.Children
        /// <summary>
        /// Flattens a project item's child data into rootTask. Nested project items are removed
        /// from the collection and handed to TraverseActivityData, and every other child is added
        /// directly under rootTask.
        /// </summary>
        public async void TraverseActivityDataOptimized(ProjectsItem projectsItem, ProjectTask rootTask)
        {
            try
            {
                childCollection = projectsItem.childData;

                for (int i = 0; i < childCollection.Count; i++)
                {
                    var child = childCollection.ElementAt(i);

                    // A null child matches this branch but fails the cast, so it is neither
                    // removed nor added to the tree.
                    if (child is ProjectsItem || child == null)
                    {
                        var projItem = child as ProjectsItem;

                        if (projItem != null)
                        {
                            // Removing the current entry shifts the later ones down by one, so i
                            // is stepped back to avoid skipping the child that moves into this
                            // slot.
                            childCollection.RemoveAt(i);
                            i--;
                            TraverseActivityData(projItem, rootTask);
                        }
                    }
                    else
                    {
                        var childTask = child as ProjectTask;

                        // Activity fields are copied onto the task before it is attached, so the
                        // Gantt shows filled-in values from the moment it is added.
                        MapProjectTaskProperties(childTask, child as ExtendedProjectTask);

                        rootTask.Tasks.Add(childTask);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the busy flag so the view does not stay stuck in its loading
                // state, and the exception is logged.
                IsBusy = false;
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
#endif

        /// <summary>
        /// Adds to the filter menus every distinct property value found in the task tree, including
        /// subtasks at any depth. The filterSetting dictionaries are changed in place.
        /// </summary>
        private void SetFilterMenuOptions(IList<ProjectTask> tasks, Dictionary<string, Dictionary<string, List<string>>> filterSetting)
        {
            foreach (var task in tasks)
            {
                foreach (var setting in filterSetting)
                {
                    var propName = setting.Key;
                    var settings = filterSetting[propName];
                    // Only the first entry of each property's inner dictionary gets the new
                    // values.
                    var firstSetting = settings.FirstOrDefault();
                    var existFilterOptions = firstSetting.Value;
                    // The filter key must match a public property name on the task's runtime type.
                    // Keys that match no property are skipped.
                    var prop = task.GetType().GetProperty(propName);
                    if (prop != null)
                    {
                        var value = prop.GetValue(task);
                        // Values are compared as text, so each option appears once. Null values
                        // are never added.
                        if (value != null && !existFilterOptions.Contains(value.ToString()))
                        {
                            existFilterOptions.Add(value.ToString());
                        }
                    }
                }

                if (task.Tasks != null)
                {
                    SetFilterMenuOptions(task.Tasks, filterSetting);
                }
            }
        }

#if OTHER_VERSION // other version: the kept copy is in ActivitiesViewModel.GroupByAsync (SetGanttDateFormat)
        /// <summary>
        /// Assign default TimeFormat to Gantt
        /// </summary>
        private async void SetGanttDateFormat()
        {
            // Hourly time precision shows hour and date on the timescale. Any other setting,
            // including a missing one, falls back to day-of-week labels.
            tableFormat = GanttTableHelper.TryGet<string>(tenantDatabase, UserSettingConstants.MMTimePrecision);

            if (tableFormat == TimePrecisionType.Hourly.ToString())
                this.gantt.TimescaleIntervalFormat = TimelineFormatRegistry.Instance.GetFormat(TimescaleIntervalFormatType.HourDayDate_M_d);
            else
                this.gantt.TimescaleIntervalFormat = TimelineFormatRegistry.Instance.GetFormat(TimescaleIntervalFormatType.Day_DayOfWeek_Abbrev);
        }
#endif
        /// <summary>
        /// Mirrors one grid row into the Gantt tree. A group row becomes a new summary task that is
        /// filled recursively. A data row reuses the existing task that has the same TaskId and
        /// ProjGUID.
        /// </summary>
        private void GetGroupByRows(Row row, ProjectTask rootTask, Dictionary<Row, GroupByRowModel> rowDict, List<ProjectTask> taskCollection)
        {
            try
            {
                var parentTask = new ProjectTask();

                if (row.RowType == RowType.GroupByRow)
                {
                    var groupRow = rowDict.Where(t => t.Key == row).FirstOrDefault().Value;
                    var columnValue = groupRow.ColumnKey;

                    var columnKey = string.Empty;
                    var columnName = string.Empty;
                    // The grid column is first looked up among the Gantt header mappings. If that
                    // gives no key, the interval lookup is searched next.
                    columnKey = ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Value.Equals(columnValue)).FirstOrDefault().Key;
                    
                    //set finish week flag
                    if (columnValue == "FinishWeek")
                    {
                        // Records that the grid is grouped by finish week. This flag is only ever
                        // set here and is never cleared.
                        IsGroupByFinishWeek = true;
                    }

                    if (string.IsNullOrEmpty(columnKey))
                    {
                        foreach(var item in Interval.intervalLookUp)
                        {
                            // Stops the outer loop once an inner match has been found, because the
                            // inner break only leaves the inner loop.
                            if (!string.IsNullOrEmpty(columnKey))
                            {
                                break;
                            }
                            foreach (var intervalItem in item.Value)
                            {
                                if (intervalItem.Value.Equals(columnValue))
                                {
                                    columnKey = item.Key;
                                    break;
                                }
                            }
                        }
                    }

                    // The display name is taken from the column settings for whichever key was
                    // resolved above.
                    columnName = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(columnKey)).FirstOrDefault().Value.Name;

                    if (row.Data != null)
                    {
                        if (typeof(DateTime) == row.Data.GetType())
                        {
                            // Date group values are shown as "Column : dd-MMM-yy", for example
                            // "Finish : 05-Mar-24". Other values use their ToString text.
                            parentTask.TaskName = columnName + " : " + Convert.ToDateTime(row.Data).ToString("dd-MMM-yy");
                        }
                        else
                        {
                            parentTask.TaskName = columnName + " : " + row.Data.ToString();
                        }
                    }

                    // A group with null data, or with data whose text is empty, is labelled "No
                    // <column>".
                    if (string.IsNullOrEmpty(parentTask.TaskName))
                    {
                        parentTask.TaskName = "No " + columnName;
                    }

                    // The summary task is attached before its children are added, so the tree
                    // order follows the grid order.
                    rootTask.Tasks.Add(parentTask);

                    if (row.HasChildren)
                    {
                        ProjectTask childTask = null;

                        var child = rowDict.Where(t => t.Key == row).FirstOrDefault().Value;

                        if (child != null)
                        {
                            foreach (var chRow in child.Rows)
                            {
                                if (chRow.RowType == RowType.GroupByRow)
                                {
                                    // Nested group rows recurse with this summary task as their
                                    // parent, which gives the Gantt the same nesting depth as the
                                    // grid.
                                    GetGroupByRows(chRow, parentTask, rowDict, taskCollection);
                                }
                                else if (chRow.RowType == RowType.DataRow)
                                {
                                    var taskData = chRow.Data as ExtendedProjectTask;
                                    childTask = new ProjectTask();
                                    // Tasks are matched on both TaskId and ProjGUID because task
                                    // ids can repeat across projects. A row with no match is
                                    // skipped.
                                    childTask = taskCollection.Where(t => t.TaskId == taskData.TaskId && t.ProjGUID == taskData.ProjGUID).FirstOrDefault();

                                    if (childTask != null)
                                        parentTask.Tasks.Add(childTask);
                                }
                            }
                        }
                    }
                }
                else if (row.RowType == RowType.DataRow)
                {
                        var taskData = row.Data as ExtendedProjectTask;
                        parentTask = taskCollection.Where(t => t.TaskId == taskData.TaskId && t.ProjGUID == taskData.ProjGUID).FirstOrDefault();

                        if(parentTask!=null)
                        rootTask.Tasks.Add(parentTask);
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the shared busy state and is logged, and the rest of the grid
                // rows are still processed by the caller's loop.
                StateManager.IsBusy = false;
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

       

        /// <summary>
        /// Copies the activity fields from taskData onto childTask one by one. Any property added
        /// to either type must be added here as well, or it will not appear on the Gantt task.
        /// </summary>
        private static void MapProjectTaskProperties(ProjectTask childTask, ExtendedProjectTask taskData)
        {
            childTask.TaskName = taskData.TaskName;
            childTask.ActualStartModified = taskData.ActualStartModified;
            childTask.ActualFinishModified = taskData.ActualFinishModified;
            childTask.Start = taskData.Start;
            childTask.Finish = taskData.Finish;
            childTask.ActivityStartDate = taskData.ActivityStartDate;
            childTask.ActivityFinishDate = taskData.ActivityFinishDate;
            childTask.ProjectID = taskData.ProjectID;
            childTask.TaskId = taskData.TaskId;
            childTask.WbsID = taskData.WbsID;
            childTask.WBSCode = taskData.WBSCode;
            childTask.WBSName = taskData.WBSName;
            childTask.ProjectType = taskData.ProjectType;
            childTask.ActivityStatus = taskData.ActivityStatus;
            childTask.ProjActualDuration = taskData.ProjActualDuration;
            childTask.OriginalDuration = taskData.OriginalDuration;
            childTask.ProjRemainingDuration = taskData.ProjRemainingDuration;
            childTask.AddedBy = taskData.AddedBy;
            childTask.DateAdded = taskData.DateAdded;
            childTask.DurationType = taskData.DurationType;
            childTask.PrimaryConstraint_Type = taskData.PrimaryConstraint_Type;
            childTask.PrimaryConstraint_Date = taskData.PrimaryConstraint_Date;
            childTask.EarlyStartDate = taskData.EarlyStartDate;
            childTask.EarlyFinishDate = taskData.EarlyFinishDate;
            childTask.LateStartDate = taskData.LateStartDate;
            childTask.LateFinishDate = taskData.LateFinishDate;
            childTask.PrimaryResourceName = taskData.PrimaryResourceName;
            childTask.PredecessorList = taskData.PredecessorList;
            childTask.SuccessorList = taskData.SuccessorList;
            childTask.TotalFloat = taskData.TotalFloat;
            childTask.FreeFloat = taskData.FreeFloat;
            childTask.FloatPath = taskData.FloatPath;
            childTask.ActivityCalendar = taskData.ActivityCalendar;
            childTask.Critical = taskData.Critical;
            childTask.ActivityResources = taskData.ActivityResources;
            childTask.ActualLaborUnit = taskData.ActualLaborUnit;
            childTask.ActualNonLabourUnit = taskData.ActualNonLabourUnit;
            childTask.BaselineDuration = taskData.BaselineDuration;
            childTask.BudgetLaborUnit = taskData.BudgetLaborUnit;
            childTask.BudgetNonlaborUnit = taskData.BudgetNonlaborUnit;
            childTask.AtCompletionLaborUnit = taskData.AtCompletionLaborUnit;
            childTask.AtCompletionNonlaborUnit = taskData.AtCompletionNonlaborUnit;
            childTask.RemainingLaborUnit = taskData.RemainingLaborUnit;
            childTask.RemainingNonlaborUnit = taskData.RemainingNonlaborUnit;
            childTask.BaselingLaborUnit = taskData.BaselingLaborUnit;
            childTask.BaselingNonlaborUnit = taskData.BaselingNonlaborUnit;
            childTask.ResourceID = taskData.ResourceID;
            childTask.ActivityPercentCompleteType = taskData.ActivityPercentCompleteType;
            childTask.PercentComplete = taskData.PercentComplete;
            childTask.Completion = taskData.Completion;
            childTask.BaselineStartDate = taskData.BaselineStartDate;
            childTask.BaselineFinishDate = taskData.BaselineFinishDate;
            childTask.TaskId = taskData.TaskId;
            childTask.TaskWbsId = taskData.TaskWbsId;
            childTask.UnitPercentComplete = taskData.UnitPercentComplete;
            childTask.PhysicalPercentComplete = taskData.PhysicalPercentComplete;
            childTask.SchedulePercentComplete = taskData.SchedulePercentComplete;
            childTask.ProjectFlagNode = taskData.ProjectFlagNode;
            // ProjGUID together with TaskId identifies a task when the grouped tree is rebuilt.
            childTask.ProjGUID = taskData.ProjGUID;
            // DataItem carries the predecessor source data that SetPredecessors reads, so it must
            // be copied for links to be built.
            childTask.DataItem = taskData.DataItem;
            childTask.Location = taskData.Location;
            childTask.ProjectName = taskData.ProjectName;
            childTask.UDF01_CODE = taskData.UDF01_CODE;
            childTask.UDF01_TYPE = taskData.UDF01_TYPE;
            childTask.UDF02_CODE = taskData.UDF02_CODE;
            childTask.UDF02_TYPE = taskData.UDF02_TYPE;
            childTask.UDF03_CODE = taskData.UDF03_CODE;
            childTask.UDF03_TYPE = taskData.UDF03_TYPE;
            childTask.UDF04_CODE = taskData.UDF04_CODE;
            childTask.UDF04_TYPE = taskData.UDF04_TYPE;
            childTask.UDF05_CODE = taskData.UDF05_CODE;
            childTask.UDF05_TYPE = taskData.UDF05_TYPE;
            childTask.UDF06_CODE = taskData.UDF06_CODE;
            childTask.UDF06_TYPE = taskData.UDF06_TYPE;
            childTask.UDF07_CODE = taskData.UDF07_CODE;
            childTask.UDF07_TYPE = taskData.UDF07_TYPE;
            childTask.UDF08_CODE = taskData.UDF08_CODE;
            childTask.UDF08_TYPE = taskData.UDF08_TYPE;
            childTask.UDF09_CODE = taskData.UDF09_CODE;
            childTask.UDF09_TYPE = taskData.UDF09_TYPE;
            childTask.UDF010_CODE = taskData.UDF010_CODE;
            childTask.UDF010_TYPE = taskData.UDF010_TYPE;
            // ProjectFileType decides which DataItem layout SetPredecessors expects.
            childTask.ProjectFileType = taskData.ProjectFileType;
            childTask.Notes = taskData.Notes;
        }
    }
}
