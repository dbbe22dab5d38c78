/*
 * Builds and maintains Gantt chart data for the activities view, and stores and loads its column,
 * format and filter settings. Summary tasks get their date ranges rolled up from their children,
 * and successor links are written both to a schedule task and to the matching grid row. Column
 * settings come from the projects service as a dictionary of column key to text, plus an ordered
 * key list that is read from ColunmOrderIndex after an order-index lookup. Saves work the other
 * way: a service property is set first, then SaveGanttChartColumn is called with a type. Column
 * choices reach the grids as published events.
 */
using Prism.Modularity;
using RenneBex.Modules.Activities.Resources;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.OutlookBar;
using RenneBex.Business.Projects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

using Prism.Commands;
using Prism.Logging;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        /// <summary>
        /// Grid rows that mirror the schedule tasks. SetSuccessorGridForExcel looks rows up here by
        /// TaskId, and SetGroupIntervals passes the whole collection to the group-by-date helper.
        /// </summary>
        public ObservableCollection<RenneBex.Infrastructure.ExtendedProjectTask> extendedGridTasks = new ObservableCollection<RenneBex.Infrastructure.ExtendedProjectTask>();
        /// <summary>
        /// Backing field for GanttChartColumnList. It is public, so assigning it directly skips the
        /// OnPropertyChanged notification that the property setter raises.
        /// </summary>
        public ObservableCollection<RenneBex.Infrastructure.Setting.GanttChartColumn> _ganttChartColumnList = new ObservableCollection<RenneBex.Infrastructure.Setting.GanttChartColumn>();

        /// <summary>
        /// Records eachActivity as a successor of predTask. A PredecessorSuccessorModel built from
        /// eachActivity is appended to the "Successors" list held in predTask.DataItem, and
        /// eachActivity's name is added to predTask's SuccessorList text. When predTask.DataItem is
        /// set, it must be a Dictionary&lt;string, object&gt;, and any "Successors" entry must be a
        /// List&lt;PredecessorSuccessorModel&gt;.
        /// </summary>
        private static void SetSuccessorGridForExcel(Infragistics.Controls.Schedules.ProjectTask eachActivity, Infragistics.Controls.Schedules.ProjectTask predTask,
            List<RenneBex.Infrastructure.ExtendedProjectTask> extendedProjectTaskList)
        {
            Dictionary<string, object> dicObj;
            List<RenneBex.Business.Projects.PredecessorSuccessorModel> model;

            // The model is filled from the successor activity, not from predTask. Task_id and
            // Activity_ID carry the same id, the second one as text.
            var insertSuccessor = new RenneBex.Business.Projects.PredecessorSuccessorModel();
            insertSuccessor.Activity_ID = eachActivity.TaskId.ToString();
            insertSuccessor.Activity_Name = eachActivity.TaskName;
            insertSuccessor.Start = eachActivity.Start;
            insertSuccessor.Finish = eachActivity.Finish;
            insertSuccessor.Task_id = eachActivity.TaskId;

            if (predTask.DataItem != null)
            {
                dicObj = predTask.DataItem as Dictionary<string, object>;
                if (dicObj.ContainsKey("Successors"))
                {
                    // An existing list is extended in place. The text appends ",<name>", so a
                    // SuccessorList of "A" becomes "A,B" when B is added.
                    model = dicObj["Successors"] as List<RenneBex.Business.Projects.PredecessorSuccessorModel>;
                    model.Add(insertSuccessor);
                    predTask.SuccessorList = string.Format("{0},{1}", predTask.SuccessorList, eachActivity.TaskName);
                }
                else
                {
                    // The dictionary exists but has no successors yet, so the list and the text
                    // both start with this one activity.
                    model = new List<RenneBex.Business.Projects.PredecessorSuccessorModel>();
                    model.Add(insertSuccessor);
                    dicObj.Add("Successors", model);
                    predTask.SuccessorList = eachActivity.TaskName;
                }
            }
            else
            {
                // No DataItem yet, so a new dictionary is created and attached to predTask. Later
                // calls for the same predecessor then take the branches above.
                model = new List<RenneBex.Business.Projects.PredecessorSuccessorModel>();
                model.Add(insertSuccessor);
                dicObj = new Dictionary<string, object>();
                dicObj.Add("Successors", model);
                predTask.DataItem = dicObj;
                predTask.SuccessorList = eachActivity.TaskName;
            }

            // Copies the result onto the grid row with the same TaskId. The row is given the same
            // dictionary object as the task, so later appends show on both. If no row matches,
            // only the schedule task changes.
            var gridTask = extendedProjectTaskList.Where(t => t.TaskId == predTask.TaskId).FirstOrDefault();
            if (gridTask != null)
            {
                gridTask.DataItem = dicObj;
                gridTask.SuccessorList = predTask.SuccessorList;
            }
        }

        /// <summary>
        /// Adds one ProjectTaskResource to the task for each entry in the activity's
        /// ResourcesDetailList that has a non-empty Resource_Name. Entries with a null or empty
        /// name are skipped. If an exception is thrown, the loop stops and the exception is
        /// discarded, so any resources already added stay on the task.
        /// </summary>
        private void SetResources(Infragistics.Controls.Schedules.ProjectTask task, RenneBex.Business.Projects.ActivitiesItem activity)
        {
            try
            {
                if (activity.ResourcesDetailList != null)
                {
                    foreach (var item in activity.ResourcesDetailList)
                    {
                        if (!string.IsNullOrEmpty(item.Resource_Name))
                        {
                            task.Resources.Add(new ProjectTaskResource(item.Resource_Name, 1));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rolls dates up the task tree. Each child task that has children of its own gets the
        /// earliest ActivityStartDate and the latest ActivityFinishDate among those children. Then
        /// rootTask gets the same roll-up over its direct children. Leaf tasks are left as they
        /// are.
        /// </summary>
        public void SetStartFinishDates(Infragistics.Controls.Schedules.ProjectTask rootTask)
        {
            foreach (var task in rootTask.Tasks)
            {
                if (task.Tasks.Count > 0)
                {
                   // Recursion happens before this task is summarised, so nested summaries already
                   // hold rolled-up dates when they are compared here. Example: child summaries
                   // spanning days 3–10 and 5–8 give this task 3–10.
                   SetStartFinishDates(task);
                    // Null dates are filtered out. If every child has a null date, Min and Max on
                    // nullable values return null, and Start and Finish then become null too.
                    task.ActivityStartDate = task.Tasks.Where(t => t.ActivityStartDate != null).Min(t => t.ActivityStartDate);
                    task.ActivityFinishDate = task.Tasks.Where(t => t.ActivityFinishDate != null).Max(t => t.ActivityFinishDate);
                    // Start and Finish hold the UTC form of the activity dates. ToUniversalTime
                    // leaves a UTC value unchanged and treats a Local or Unspecified value as
                    // local time.
                    task.Start = task.ActivityStartDate == null ? task.ActivityStartDate : task.ActivityStartDate.Value.ToUniversalTime();
                    task.Finish = task.ActivityFinishDate == null ? task.ActivityFinishDate : task.ActivityFinishDate.Value.ToUniversalTime();
                    // The relabel runs after the new finish date is set, so the label shows the
                    // rolled-up finish. rootTask itself is never relabelled.
                    if (this.IsGroupByFinishWeek)
                    {
                        SetTaskNameAfterFinishWeekGroupBy(task);
                    }
                }
            }

            if (rootTask.Tasks.Count > 0)
            {
                rootTask.ActivityStartDate = rootTask.Tasks.Where(t => t.ActivityStartDate != null).Min(t => t.ActivityStartDate);
                rootTask.ActivityFinishDate = rootTask.Tasks.Where(t => t.ActivityFinishDate != null).Max(t => t.ActivityFinishDate);
                rootTask.Start = rootTask.ActivityStartDate == null ? rootTask.ActivityStartDate : rootTask.ActivityStartDate.Value.ToUniversalTime();
                rootTask.Finish = rootTask.ActivityFinishDate == null ? rootTask.ActivityFinishDate : rootTask.ActivityFinishDate.Value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Rewrites a group-header name whose text before the first ':' matches the finish resource
        /// text exactly (after trimming, ordinal compare). The new name is that text, " : ", and
        /// the finish date in the current culture's dd-MMM-yy form. Names that don't match, and
        /// tasks with no finish date, keep their name. Split always returns at least one segment,
        /// so segments[0] exists. A null TaskName throws, and the exception is logged at high
        /// priority.
        /// </summary>
        private void SetTaskNameAfterFinishWeekGroupBy(ProjectTask eachTask)
        {
            try
            {
                string[] segments = eachTask.TaskName.Split(':');
                if (segments != null)
                {
                    if (eachTask.ActivityFinishDate.HasValue && segments[0].Trim().Equals(ResourceStrings.ActivityGantt_Finish_Text, StringComparison.Ordinal))
                    {
                        eachTask.TaskName = ResourceStrings.ActivityGantt_Finish_Text + " : " + eachTask.ActivityFinishDate.Value.ToString("dd-MMM-yy");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }


        /// <summary>
        /// Empties the project's root task by removing its child tasks, predecessors and
        /// successors, then calls ClearUDFContainer. If Project is null, nothing happens.
        /// </summary>
        private void ClearActivityGanttData(bool isClear)
        {
            if (this.Project != null)
            {
                this.Project.RootTask.Tasks.Clear();
                this.Project.RootTask.Predecessors.Clear();
                this.Project.RootTask.Successors.Clear();
                ClearUDFContainer();
            }
        }

        /// <summary>
        /// Returns the activity grid's columns as key to text. When the service's order list has
        /// entries, it picks columns from the Activity settings in that order. Example: order
        /// [START, ACTIVITY_ID, X] with settings {ACTIVITY_ID, START} adds START then ACTIVITY_ID,
        /// and X is skipped.
        /// </summary>
        public Dictionary<string, string> GetColumnFromSetting()
        {
            Dictionary<string, string> columnList = new Dictionary<string, string>();

            Dictionary<string, string> ganttChartColumns = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.Activity);
            Dictionary<string, string> colunmOrderIndex = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityOrderIndex);


            // The order is taken from the service's ColunmOrderIndex property, which is read after
            // the ActivityOrderIndex lookup, not from the dictionary that lookup returns.
            List<string> columnOrderIndex = _projectsService.ColunmOrderIndex;

            if (columnOrderIndex != null)
            {
                if (columnOrderIndex.Count > 0)
                {
                    foreach (var item in columnOrderIndex)
                    {
                        if (ganttChartColumns.ContainsKey(item))
                        {
                            // A key repeated in the order list makes Dictionary.Add throw
                            // ArgumentException.
                            columnList.Add(item, ganttChartColumns[item]);
                        }
                    }
                }
                else
                {
                    // If the order list is empty or null, the settings dictionary itself is
                    // returned, not a copy.
                    columnList = ganttChartColumns;
                }
            }
            else
            {
                columnList = ganttChartColumns;
            }

            return columnList;
        }

        /// <summary>
        /// Column shortcut keys go through the same ExecuteActivityCommand path as the matching
        /// command parameter.
        /// </summary>
        private void RemoveAddColumnsShortKey(string commandParameter)
        {
            ExecuteActivityCommand(commandParameter);
        }
        /// <summary>
        /// Same ordering rule as GetColumnFromSetting, for the predecessor or successor grid. The
        /// caller passes both the column type and its order-index type.
        /// </summary>
        public Dictionary<String, String> GetPredecessorSuccessorColumnFromSetting(RenneBex.Infrastructure.Setting.Types PredecessorSuccessorTypes, RenneBex.Infrastructure.Setting.Types orderIndex)
        {
            Dictionary<string, string> columnList = new Dictionary<string, string>();

            Dictionary<string, string> dicGanttChartColumns = _projectsService.GetGanttChartColumns(PredecessorSuccessorTypes);
            /*set Gantt chart Order Index*/
            Dictionary<string, string> colunmOrderIndex = _projectsService.GetGanttChartColumns(orderIndex);

            List<string> columnOrderIndex = _projectsService.ColunmOrderIndex;

            if (columnOrderIndex != null)
            {
                if (columnOrderIndex.Count > 0)
                {
                    foreach (var item in columnOrderIndex)
                    {
                        if (dicGanttChartColumns.ContainsKey(item))
                        {
                            columnList.Add(item, dicGanttChartColumns[item]);
                        }
                    }
                }
                else
                {
                    columnList = dicGanttChartColumns;
                }
            }
            else
            {
                // With no order list, each saved key is mapped to its display Name from
                // PredecessorSuccessorColumnParameters.columnSettingLookup. Keys missing from the
                // lookup give a default pair with a null Value and are dropped. This differs from
                // an empty order list, which returns the saved dictionary unchanged.
                foreach (var item in dicGanttChartColumns)
                {
                    var columnSetting = PredecessorSuccessorColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(item.Key)).FirstOrDefault();
                    if (columnSetting.Value != null)
                    {
                        columnList.Add(item.Key, columnSetting.Value.Name);
                    }
                }
            }

            return columnList;
        }
        /// <summary>
        /// Same ordering rule as GetColumnFromSetting, for the resources grid. The order list is
        /// read after the ResourcesOrderIndex lookup.
        /// </summary>
        public Dictionary<String, String> GetResourcesColumnFromSetting(RenneBex.Infrastructure.Setting.Types ResourceTypes)
        {
            Dictionary<string, string> columnList = new Dictionary<string, string>();

            Dictionary<string, string> ganttChartColumns = _projectsService.GetGanttChartColumns(ResourceTypes);
            /*set Gantt chart Order Index*/
            Dictionary<string, string> colunmOrderIndex = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ResourcesOrderIndex);
            
            List<string> columnOrderIndex = _projectsService.ColunmOrderIndex;

            if (columnOrderIndex != null)
            {
                if (columnOrderIndex.Count > 0)
                {
                    foreach (var item in columnOrderIndex)
                    {
                        if (ganttChartColumns.ContainsKey(item))
                        {
                            columnList.Add(item, ganttChartColumns[item]);
                        }
                    }
                }
                else
                {
                    columnList = ganttChartColumns;
                }
            }
            else
            {
                columnList = ganttChartColumns; 
            }

            return columnList;
        }

        /// <summary>
        /// The go-to command can always run.
        /// </summary>
        protected virtual bool CanExecuteGoToCancelCommand()
        {
            return true;
        }
        /// <summary>
        /// Publishes GoToTimeScaleEvent with an empty string payload, leaving subscribers to act on
        /// the timescale.
        /// </summary>
        protected virtual void ExecuteGoToCommand()
        {
            _eventAggregator.GetEvent<GoToTimeScaleEvent>().Publish(string.Empty);
        }
        /// <summary>
        /// SaveGanttChartColumn receives only a type, so the data has to be placed on
        /// GanttChartColumns first. Swapping these two lines would save whatever the property held
        /// before.
        /// </summary>
        public void SaveActivityUnitType(Dictionary<string, string> unitTypeData)
        {
            _projectsService.GanttChartColumns = unitTypeData;
            _projectsService.SaveGanttChartColumn(RenneBex.Infrastructure.Setting.Types.ActivityUnitType);
        }


        /// <summary>
        /// Same set-then-save order as SaveActivityUnitType, under ActivityUnitDisplayFormat.
        /// </summary>
        public void SaveActivityUnitDisplayFormat(Dictionary<string, string> displayFormat)
        {
            _projectsService.GanttChartColumns = displayFormat;

            _projectsService.SaveGanttChartColumn(RenneBex.Infrastructure.Setting.Types.ActivityUnitDisplayFormat);
        }
        /// <summary>
        /// Saves only the "ActivityDateFromatKey" entry of the dictionary under ActivityDateFormat,
        /// and ignores all other entries. If the key is absent, FirstOrDefault gives a pair with a
        /// null Key and nothing is saved. The key must match this spelling exactly.
        /// </summary>
        public void SaveDateFormat(Dictionary<string, string> displayDateFormat)
        {
            Dictionary<string, string> unitdisplayFormat = new Dictionary<string, string>();
            KeyValuePair<string, string> displayDateFormatSingle = displayDateFormat.Where(ee => ee.Key == "ActivityDateFromatKey").FirstOrDefault();
            if (displayDateFormatSingle.Key != null)
            {
                unitdisplayFormat.Add(displayDateFormatSingle.Key, displayDateFormatSingle.Value);
                _projectsService.GanttChartColumns = unitdisplayFormat;
                _projectsService.SaveGanttChartColumn(RenneBex.Infrastructure.Setting.Types.ActivityDateFormat);
            }
        }
        /// <summary>
        /// Loads one of three display-format settings. Any other type returns a new empty
        /// dictionary.
        /// </summary>
        public Dictionary<string, string> GetGanttDisplayFormatSetting(RenneBex.Infrastructure.Setting.Types type)
        {
            Dictionary<string, string> ganttDisplayType = new Dictionary<string, string>();
            ganttDisplayType.Clear();
            switch (type)
            {
                case RenneBex.Infrastructure.Setting.Types.ActivityUnitType:
                    ganttDisplayType = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityUnitType);
                    break;

                case RenneBex.Infrastructure.Setting.Types.ActivityUnitDisplayFormat:
                    ganttDisplayType = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityUnitDisplayFormat);
                    break;

                case RenneBex.Infrastructure.Setting.Types.ActivityDateFormat:
                    ganttDisplayType = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityDateFormat);
                    break;
            }
            return ganttDisplayType;
        }

        /// <summary>
        /// Publishes saved column choices for the activity, predecessor, successor and resources
        /// grids. The four lookups at the top do not feed the events. The method has no await, so
        /// it runs to completion synchronously on the caller's thread.
        /// </summary>
        public async void SetLayoutActivityColumnVisibility(string viewName)
        {
            Dictionary<string, string> ganttChartColumns = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.Activity);
            Dictionary<string, string> ganttPredessors = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.Predecessor);
            Dictionary<string, string> ganttSuccessors = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.Successor);
            Dictionary<string, string> ganttResources = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.Resources);

            Dictionary<string, string> layoutColumns = new Dictionary<string, string>();

            // The layout just applied holds these settings: each grid gets its saved columns in
            // their saved order.
            SetColumnOrderType(RenneBex.Infrastructure.Setting.Types.Activity, GetColumnFromSetting());
            // Each getter runs its own order-index lookup just before it reads the shared
            // ColunmOrderIndex. The four calls run one after another, so each reads the list right
            // after its own lookup.
            SetColumnOrderType(RenneBex.Infrastructure.Setting.Types.Predecessor, GetPredecessorSuccessorColumnFromSetting(RenneBex.Infrastructure.Setting.Types.Predecessor, RenneBex.Infrastructure.Setting.Types.PredecessorOrderIndex));
            SetColumnOrderType(RenneBex.Infrastructure.Setting.Types.Successor, GetPredecessorSuccessorColumnFromSetting(RenneBex.Infrastructure.Setting.Types.Successor, RenneBex.Infrastructure.Setting.Types.SuccessorOrderIndex));
            SetColumnOrderType(RenneBex.Infrastructure.Setting.Types.Resources, GetResourcesColumnFromSetting(RenneBex.Infrastructure.Setting.Types.Resources));
        }

        /// <summary>
        /// Publishes the columns for one grid based on its order list. A non-empty list publishes
        /// selectedColumns, and a null list publishes all of ganttChartColumns. An empty list
        /// publishes nothing.
        /// </summary>
        private void SetLayoutGridColumnOrder(RenneBex.Infrastructure.Setting.Types columnTypes, List<string> columnsOderIndex, Dictionary<string, string> ganttChartColumns, Dictionary<string, string> selectedColumns)
        {
            if (columnsOderIndex != null)
            {
                if (columnsOderIndex.Count > 0)
                {
                    SetColumnOrderType(columnTypes, selectedColumns);
                }
            }
            else
            {
                SetColumnOrderType(columnTypes, ganttChartColumns);
            }
        }

        /// <summary>
        /// Keeps the entries of ganttChartColumns whose keys appear in columnsOderIndex, added in
        /// the list's order. A null list throws, and so does a key repeated in the list that exists
        /// in the dictionary.
        /// </summary>
        private Dictionary<string, string> GetSelectedColumns(List<string> columnsOderIndex, Dictionary<string, string> ganttChartColumns)
        {
            Dictionary<string, string> selectedColumns = new Dictionary<string, string>();
            foreach (var item in columnsOderIndex)
            {
                if (ganttChartColumns.ContainsKey(item))
                {
                    selectedColumns.Add(item, ganttChartColumns[item]);
                }
            }
            return selectedColumns;
        }

        /// <summary>
        /// Sends the column dictionary to the visibility event of the matching grid, one event type
        /// per grid. Other setting types publish nothing. Subscribers get the same dictionary
        /// object that was passed in.
        /// </summary>
        private void SetColumnOrderType(RenneBex.Infrastructure.Setting.Types columnTypes, Dictionary<string, string> selectedColumns)
        {
            switch (columnTypes)
            {
                case RenneBex.Infrastructure.Setting.Types.Activity:
                    this._eventAggregator.GetEvent<GanttChartColumnVisibilityEvent>().Publish(selectedColumns);
                    break;

                case RenneBex.Infrastructure.Setting.Types.Predecessor:
                    this._eventAggregator.GetEvent<PredecessorColumnVisibilityEvent>().Publish(selectedColumns);
                    break;

                case RenneBex.Infrastructure.Setting.Types.Successor:
                    this._eventAggregator.GetEvent<SuccessorColumnVisibilityEvent>().Publish(selectedColumns);
                    break;

                case RenneBex.Infrastructure.Setting.Types.Resources:
                    this._eventAggregator.GetEvent<ResourcesColumnVisibilityEvent>().Publish(selectedColumns);
                    break;
            }
        }

        /// <summary>
        /// Bound list of activity columns for the column picker. Change notification fires only
        /// when a different collection is assigned. Adding or removing items raises the
        /// collection's own change events instead.
        /// </summary>
        public ObservableCollection<RenneBex.Infrastructure.Setting.GanttChartColumn> GanttChartColumnList
        {
            get
            {
                return _ganttChartColumnList;
            }
            set
            {
                if (_ganttChartColumnList != value)
                {
                    _ganttChartColumnList = value;
                    OnPropertyChanged("GanttChartColumnList");
                }
            }
        }
        /// <summary>
        /// Rebuilds the column picker list. Activity id, name, start and finish are always checked
        /// and cannot be unchecked. Every other column starts unchecked and enabled. Assigning a
        /// new collection first raises a property change before the items are added.
        /// </summary>
        public void GetAllActivityColumn()
        {
            GanttChartColumnList = new ObservableCollection<RenneBex.Infrastructure.Setting.GanttChartColumn>();
            try
            {
                //Get order index from setting
                Dictionary<string, string> colunmOrderIndex = _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityOrderIndex);

                //column order index saved in setting using this
                List<string> columnOrderIndex = _projectsService.ColunmOrderIndex;

                // With a saved order, columns follow it. A saved key missing from
                // ActivityGanttColumnParameters.columnSettingLookup gives a pair with a null
                // Value, and reading its Name throws. The catch then replaces the list with an
                // empty one.
                if (columnOrderIndex != null && columnOrderIndex.Count > 0)
                {
                    foreach (var item in columnOrderIndex)
                    {
                        var columnSetting = ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key == item.ToString()).FirstOrDefault();
                        if (columnSetting.Key == "ACTIVITY_ID" || columnSetting.Key == "ACTIVITY_NAME" || columnSetting.Key == "FINISH" || columnSetting.Key == "START")
                            GanttChartColumnList.Add(new RenneBex.Infrastructure.Setting.GanttChartColumn { ColumnText = columnSetting.Value.Name, ColumnValue = columnSetting.Key, IsChecked = true, IsEnabled = false });
                        else
                            GanttChartColumnList.Add(new RenneBex.Infrastructure.Setting.GanttChartColumn { ColumnText = columnSetting.Value.Name, ColumnValue = columnSetting.Key, IsChecked = false,IsEnabled=true });
                    }
                }
                else
                {
                    // With no saved order, every lookup column is listed, sorted by display name.
                    var colunmOrderIndexNew = ActivityGanttColumnParameters.columnSettingLookup.OrderBy(ee => ee.Value.Name.ToString());

                    foreach (var item in colunmOrderIndexNew)
                    {
                        if (item.Key == "ACTIVITY_ID" || item.Key == "ACTIVITY_NAME" || item.Key == "FINISH" || item.Key == "START")
                            GanttChartColumnList.Add(new RenneBex.Infrastructure.Setting.GanttChartColumn { ColumnText = item.Value.Name, ColumnValue = item.Key, IsChecked = true, IsEnabled = false });
                        else
                            GanttChartColumnList.Add(new RenneBex.Infrastructure.Setting.GanttChartColumn { ColumnText = item.Value.Name, ColumnValue = item.Key, IsChecked = false ,IsEnabled=true});
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves the picker with an empty list rather than a partly built one.
                GanttChartColumnList = new ObservableCollection<RenneBex.Infrastructure.Setting.GanttChartColumn>();
            }
        }
        /// <summary>
        /// Stores the order in ColunmOrderIndex, the same service property the column getters read
        /// back, then saves it under ActivityOrderIndex.
        /// </summary>
        public void SaveActivityColumnOrder(List<string> orderIndex)
        {
            _projectsService.ColunmOrderIndex = orderIndex;
            _projectsService.SaveGanttChartColumn(RenneBex.Infrastructure.Setting.Types.ActivityOrderIndex);
        }
        /// <summary>
        /// Filters are keyed by column, each holding a dictionary of string lists. They are stored
        /// in ColumnsFilter before the save, following the same set-then-save order as the other
        /// setters.
        /// </summary>
        public void SaveActivityFilter(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
        {
            _projectsService.ColumnsFilter = filterSetting;
            _projectsService.SaveGanttChartColumn(RenneBex.Infrastructure.Setting.Types.ActivityFilter);
        }
        /// <summary>
        /// Runs the ActivityFilter lookup, then returns the service's ColumnsFilter. The lookup's
        /// return value is not what the caller receives.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> GetActivityFilter()
        {
            Dictionary<string, Dictionary<string, List<string>>> savedFilter = new Dictionary<string, Dictionary<string, List<string>>>();
            _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityFilter);
            savedFilter = this._projectsService.ColumnsFilter;
            return savedFilter;
        }
        private static void ClearUDFContainer()
        {
        }
        
        /// <summary>
        /// Same result as GetActivityFilter: it runs the filter lookup and returns ColumnsFilter.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> GetFilterSetting()
        {
            _projectsService.GetGanttChartColumns(RenneBex.Infrastructure.Setting.Types.ActivityFilter);
            return _projectsService.ColumnsFilter;
        }

        /// <summary>
        /// Returns the task's nullable Start as is, with no conversion.
        /// </summary>
        private static DateTime? StartOf(Infragistics.Controls.Schedules.ProjectTask t)
        {
            return t.Start;
        }

        /// <summary>
        /// Returns the task's nullable Finish as is, with no conversion.
        /// </summary>
        private static DateTime? FinishOf(Infragistics.Controls.Schedules.ProjectTask t)
        {
            return t.Finish;
        }

        private static DateTime? TaskStart(Infragistics.Controls.Schedules.ProjectTask t)
        {
            return t.Start;
        }

        private static DateTime? TaskFinish(Infragistics.Controls.Schedules.ProjectTask t)
        {
            return t.Finish;
        }

        /// <summary>
        /// Sends the pending tasks in tasksToInsertInDB to dataManager.AddTasks. An empty list
        /// makes no call.
        /// </summary>
        private void InsertNewTasks()
        {
            if (tasksToInsertInDB.Count > 0)
            {
                dataManager.AddTasks(tasksToInsertInDB);
            }
        }

        /// <summary>
        /// Recomputes group-by-date intervals over the grid rows in extendedGridTasks.
        /// </summary>
        private void SetGroupIntervals()
        {
            RenneBex.Services.GroupByDateHelper.SetIntervals(extendedGridTasks);
        }

        /// <summary>
        /// Returns Start unchanged, the same result as StartOf and TaskStart.
        /// </summary>
        private static DateTime? StartDateOf(Infragistics.Controls.Schedules.ProjectTask t)
        {
            return t.Start;
        }

        /// <summary>
        /// Returns Finish unchanged, the same result as FinishOf and TaskFinish.
        /// </summary>
        private static DateTime? FinishDateOf(Infragistics.Controls.Schedules.ProjectTask t)
        {
            return t.Finish;
        }
    }
}
