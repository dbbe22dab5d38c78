/*
 * Builds a separate Infragistics WinForms UltraGanttView from the tasks in
 * ActivityGanttChartDataGrid and formats its timeline headers. GenerateWinGantt creates a fresh
 * UltraCalendarInfo and project, adds custom columns in the order of the saved column settings,
 * and copies tasks into it. When a filter setting exists it copies rows from the grid's
 * ProjectTableGrid; otherwise it walks the top-level tasks. The caller's taskDict maps each
 * ProjectTask Id to the Task created for it, and both GenerateWinGantt and GetWinParentTask fill
 * it. SetDependenciesForWinGantt only links tasks found in that dictionary, so it must run after
 * the tasks have been created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Win;
using Infragistics.Win.UltraWinGanttView;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Windows;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using Prism.Logging;
using Task = Infragistics.Win.UltraWinSchedule.Task;
using Project = Infragistics.Win.UltraWinSchedule.Project;


namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    public partial class ActivitiesView
    {
        /// <summary>
        /// Chooses header text by the interval of each timeline column: 3 months gives quarter
        /// text, 6 months half-year, and 1 month, week, day or year their own text. Any other
        /// interval keeps the control's default text. Only the month, week, day and year branches
        /// use the sender's Project. The Isweek field is passed by ref, so its value carries over
        /// from one header to the next.
        /// </summary>
        private void Control_TimelineColumnHeaderInitializing(object sender, ColumnHeaderInitializingEventArgs e)
        {
            var ultraGanttView = (sender as UltraGanttView);
            // If the interval is not a DateInterval, this is null, no branch matches and the
            // header is left unchanged.
            var dateInterval = e.DateTimeInterval as DateInterval;
            if (dateInterval != null && dateInterval.Interval == 3 && dateInterval.IntervalUnits == DateIntervalUnits.Months)
            {
                TimeScaleHelper.SetQuarterHeaderText(e, dateInterval);
               
            }

            else if (dateInterval != null && dateInterval.Interval == 6 && dateInterval.IntervalUnits == DateIntervalUnits.Months)       // halfyearly
            {
                TimeScaleHelper.SetHalfYearHeaderText(e, dateInterval);

            }
            else if (dateInterval != null && dateInterval.Interval == 1 && dateInterval.IntervalUnits == DateIntervalUnits.Months)   // month
            {
                TimeScaleHelper.SetMonthHeaderText(e, dateInterval, ultraGanttView.Project);
            }
            else if (dateInterval != null && dateInterval.Interval == 1 && dateInterval.IntervalUnits == DateIntervalUnits.Weeks)  // week
            {
                TimeScaleHelper.SetWeekHeaderText(e, dateInterval, ultraGanttView.Project,ref Isweek);
            }
            else if (dateInterval != null && dateInterval.Interval == 1 && dateInterval.IntervalUnits == DateIntervalUnits.Days)   // day
            {
                TimeScaleHelper.SetDayHeaderText(e, dateInterval, ultraGanttView.Project);
            }
            else if (dateInterval != null && dateInterval.Interval == 1 && dateInterval.IntervalUnits == DateIntervalUnits.Years) // year
            {
                TimeScaleHelper.SetYearHeaderText(e, dateInterval, ultraGanttView.Project);
            }
        }

        /// <summary>
        /// Returns null when the first top-level task has no start date, even if later tasks have
        /// one. Otherwise it returns a configured UltraGanttView whose tasks are also registered in
        /// taskDict.
        /// </summary>
        private UltraGanttView GenerateWinGantt(Dictionary<int, Task> taskDict)
        {
            string _winGanttName = "ActivityPrint";
            var _quarterlyGantt = new UltraGanttView(); 
            Timescale timescale = ActivityGanttChartDataGrid.TimescaleResolved as Timescale;
            TimeScaleHelper.SetTimeScaleForWinGantt(_quarterlyGantt, timescale);
            // Keeps the timeline to the copied timescale's range instead of letting the control
            // append an extra interval.
            _quarterlyGantt.TimelineSettings.AutoAddAdditionalInterval = false;
            UltraCalendarInfo calenderInfo = new UltraCalendarInfo();
            // Constraint violations raised while tasks are built and constrained are handled
            // without a prompt; see CalenderInfo_TaskConstraintViolation.
            calenderInfo.TaskConstraintViolation += CalenderInfo_TaskConstraintViolation;
            _quarterlyGantt.CalendarInfo = calenderInfo;
            var minProjectStartDate = ActivityGanttChartDataGrid.Project.RootTask.Tasks.FirstOrDefault()?.ActivityStartDate;
            if (!minProjectStartDate.HasValue)
            {
                return null;
            }
            // The project starts at the earliest known start date among the top-level tasks. For
            // example, tasks starting on 5 May and 2 March give a project start of 2 March.
            var startDate = ActivityGanttChartDataGrid.Project.RootTask.Tasks.Where(t => t.ActivityStartDate.HasValue).Min(t => t.ActivityStartDate.Value);
            var _quarterlyProject = calenderInfo.Projects.Add("ActivityPrintPreview", startDate);
            _quarterlyProject.Key = _winGanttName;
            var activityViewModel = DataContext as ActivitiesViewModel;
            var columns = activityViewModel.GetColumnFromSetting();
            var dateTimeFormat = new List<string>();
            int columnPostion = 0;
            // columnPostion advances for every setting entry, including unknown keys and
            // RESOURCES, so visible positions follow the settings order and may leave gaps. For
            // example, keys ACTIVITY_NAME, X, RESOURCES, Y place Name at 0, X at 1 and Y at 3.
            foreach (var dictionary in columns)
            {
                if (ActivityGanttColumnParameters.columnSettingLookup.ContainsKey(dictionary.Key))
                {
                    // RESOURCES gets no column. ACTIVITY_NAME uses the built-in Name field instead
                    // of a custom column.
                    if (dictionary.Key != "RESOURCES" && dictionary.Key != "ACTIVITY_NAME")
                    {
                        var columnName = ActivityGanttColumnParameters.columnSettingLookup[dictionary.Key].Name;
                        var taskcolumns = new TaskColumn(columnName);
                        taskcolumns.DataType = ActivityGanttColumnParameters.columnSettingLookup[dictionary.Key].DataType;
                        if (taskcolumns.DataType == typeof(DateTime))
                        {
                            // Date columns are remembered so that the project's date format can be
                            // applied to them after all tasks are built.
                            dateTimeFormat.Add(columnName);
                        }
                        calenderInfo.CustomTaskColumns.Add(
                            taskcolumns);
                        // The column's key is used here, while the later format loop uses the
                        // stored name for the same column. The reverse lookups in the mapping code
                        // also match a setting's Name against taskcolumn.Key, so the code relies
                        // on the key and the name being equal.
                        _quarterlyGantt.GridSettings.ColumnSettings[
                            taskcolumns.Key].VisiblePosition = columnPostion;
                    }
                    if (dictionary.Key == "ACTIVITY_NAME")
                    {
                        _quarterlyGantt.GridSettings.ColumnSettings[TaskField.Name].VisiblePosition = columnPostion;
                    }
                }

                columnPostion++;
            }
            var filtervalue = activityViewModel.GetFilterSetting();
            if (filtervalue != null && filtervalue.Count > 0)
            {
                // With a filter active, only the rows in the grid's row collection are copied, not
                // the whole project tree. If no ProjectTableGrid is found, no tasks are added.
                var projecttableGrid = Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;
                if (projecttableGrid != null)
                {

                    foreach (Row row in projecttableGrid.Rows)
                    {
                        if (row is Row)
                        {
                            Row widgetrow = (Row)row;
                            var item = widgetrow.Data as ProjectTask;
                            // Despite its name, the call returns the Task for item itself. It
                            // creates that Task and any missing ancestors and registers them in
                            // taskDict.
                            Task parent = GetWinParentTask(item, calenderInfo, taskDict, _quarterlyProject);
                            if (parent == null)
                            {
                                Task child = new Task();
                                if (item.ActivityStartDate != null)
                                {
                                    if (item.ActivityStartDate != null)
                                        child.ConstraintDateTime = Convert.ToDateTime(item.ActivityStartDate).ToLocalTime();
                                }
                                if (item.ActivityStartDate != null)
                                {
                                    if (item.ActivityFinishDate != null)
                                    {
                                        // .Days drops the partial day. For example, a start of 1
                                        // March 08:00 and a finish of 3 March 06:00 give 1 day 22
                                        // hours, which becomes a duration of 1 day.
                                        child.Duration = TimeSpan.FromDays(((DateTime)item.ActivityFinishDate).Subtract(item.ActivityStartDate.Value).Days);
                                    }
                                }
                                child.Project = _quarterlyProject;
                                if (taskDict.ContainsKey(item.Parent.Id))
                                {
                                    taskDict[item.Parent.Id].Tasks.Add(child);
                                }
                                else
                                {
                                    calenderInfo.Tasks.Add(child);
                                }
                                if (!taskDict.ContainsKey(item.Id))
                                {
                                    taskDict.Add(item.Id, child);
                                }
                                MapProjectTaskToWinTask(calenderInfo, item, child);
                            }
                        }
                    }
                }
            }
            else
            {
                // Only top-level tasks are copied here. Each Task is passed to
                // CreateUltraGanntView together with calenderInfo and taskDict.
                foreach (ProjectTask eachTask in ActivityGanttChartDataGrid.Project.RootTask.Tasks)
                {
                    Task root = new Task();
                    root.Name = eachTask.TaskName;
                    root.Expanded = eachTask.IsExpanded;
                    if (eachTask.ActivityStartDate != null)
                    {
                        if (eachTask.ActivityStartDate != null)
                            root.ConstraintDateTime = Convert.ToDateTime(eachTask.ActivityStartDate).ToLocalTime();
                    }
                    if (eachTask.ActivityStartDate != null)
                    {
                        if (eachTask.ActivityFinishDate != null)
                        {
                            if (eachTask.ActivityFinishDate.Value >= eachTask.ActivityStartDate.Value)
                                root.Duration = eachTask.ActivityFinishDate.Value.Subtract(eachTask.ActivityStartDate.Value);
                        }
                    }
                    root.Project = _quarterlyProject;
                    // If an Id repeats, the dictionary keeps the first Task. The later Task is
                    // still added to the calendar.
                    if (!taskDict.ContainsKey(eachTask.Id))
                    {
                        taskDict.Add(eachTask.Id, root);
                    }

                    calenderInfo.Tasks.Add(root);
                    // Repeats the value mapping done in MapProjectTaskToWinTask; a change to
                    // either copy should be made to both.
                    foreach (var c1 in calenderInfo.CustomTaskColumns)
                    {
                        var taskcolumn = c1 as TaskColumn;
                        // Every custom column was created from an entry in columnSettingLookup, so
                        // this reverse lookup by name finds that entry's key.
                        var key = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Value.Name.Equals(taskcolumn.Key)).FirstOrDefault().Key;
                        if (ActivityGanttHeaderMapping.columnHeaderLookup.ContainsKey(key))
                        {
                            var header = ActivityGanttHeaderMapping.columnHeaderLookup[key];
                            var immport = eachTask.GetType().GetProperty(header);
                            if (immport != null)
                            {
                                if (key.Equals("PREDECESSOR_LIST") || key.Equals("SUCCESSOR_LIST"))
                                {

                                    var fetchvalue = immport.GetValue(eachTask);
                                    if (fetchvalue != null)
                                    {
                                        string temp = fetchvalue.ToString();
                                        // Predecessor and successor lists are cut to columnWidth
                                        // characters. For example, with a width of 20, a
                                        // 35-character list keeps its first 20 characters.
                                        if (temp.Length >= columnWidth)
                                        {
                                            temp = temp.Substring(0, columnWidth);
                                        }
                                        root.SetCustomProperty(taskcolumn.Key, temp);
                                    }
                                }
                                else if (key.Equals("COMPLETION"))
                                {
                                    // Completion is rounded to a whole number with halves going
                                    // up, so 42.5 becomes 43.
                                    root.SetCustomProperty(taskcolumn.Key, Math.Round(eachTask.PercentComplete, MidpointRounding.AwayFromZero));
                                }
                                else
                                {
                                    root.SetCustomProperty(taskcolumn.Key, immport.GetValue(eachTask));
                                }
                            }
                        }
                    }
                    CreateUltraGanntView(eachTask, root, calenderInfo, taskDict);
                    // The constraint type is set after CreateUltraGanntView returns and only when
                    // a start date exists. Only a milestone that is not a summary is pinned with
                    // MustStartOn; all other tasks may start no earlier than their date.
                    if (eachTask.ActivityStartDate != null)
                    {
                        if (eachTask.ActivityStartDate != null)
                        {
                            if (eachTask.IsMilestone && eachTask.IsSummary)
                            {
                                root.Constraint = TaskConstraint.StartNoEarlierThan;
                            }
                            else if (eachTask.IsMilestone)
                            {
                                root.Constraint = TaskConstraint.MustStartOn;
                            }
                            else
                            {
                                root.Constraint = TaskConstraint.StartNoEarlierThan;
                            }
                        }
                    }
                }
            }
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.Name].Visible = DefaultableBoolean.True;
            // The Name column is labelled with the ACTIVITY_NAME setting's name, so that entry
            // must exist in columnSettingLookup.
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.Name].Text = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Key.Equals("ACTIVITY_NAME")).FirstOrDefault().Value.Name;
            // The built-in duration, start, end, milestone and percent columns are hidden, so only
            // the columns from the settings appear in the grid.
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.Duration].Visible = DefaultableBoolean.False;
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.StartDateTime].Visible = DefaultableBoolean.False;
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.EndDateTime].Visible = DefaultableBoolean.False;
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.Milestone].Visible = DefaultableBoolean.False;
            _quarterlyGantt.GridSettings.ColumnSettings[TaskField.PercentComplete].Visible = DefaultableBoolean.False;
            if (ActivityGanttChartDataGrid.Project.Settings != null)
            {
                var dateString = ActivityGanttChartDataGrid.Project.Settings.DateStringFormat;
                // The project's date format is applied to the date columns and milestone bar text
                // only when a non-empty format is set.
                if (!string.IsNullOrEmpty(dateString))
                {
                    foreach (var item in dateTimeFormat)
                    {
                        _quarterlyGantt.GridSettings.ColumnSettings[item].Format = dateString;

                    }
                    _quarterlyGantt.TimelineSettings.BarSettingsMilestone.BarTextDateTimeFormat = dateString;
                }
            }
            // The project is chosen by its position in calenderInfo.Projects, not by the key set
            // earlier.
            _quarterlyGantt.Project = calenderInfo.Projects[1];

            return _quarterlyGantt;
        }



        private void CalenderInfo_TaskConstraintViolation(object sender, TaskConstraintViolationEventArgs e)
        {
            // Turning the prompt off stops constraint conflicts on the generated tasks from asking
            // the user anything.
            e.PromptUser = false;
        }

        /// <summary>
        /// Recursively finds or creates the Task for eachTask, walking up the parents until it
        /// reaches a top-level task. For example, with A &gt; B &gt; C and none registered, a call
        /// for C recurses to B and then to A. A is attached to the calendar, B is nested under A,
        /// and C under B, and C's Task is returned. Convert.ToDateTime of a null start gives
        /// DateTime.MinValue as the constraint date.
        /// </summary>
        private Task GetWinParentTask(ProjectTask eachTask, UltraCalendarInfo calenderInfo, Dictionary<int, Task> taskDict, Project _quarterlyProject)
        {
            if (taskDict.ContainsKey(eachTask.Id))
            {
                return taskDict[eachTask.Id];
            }
            else
            {
                if (eachTask.Parent != ActivityGanttChartDataGrid.Project.RootTask)
                {
                    ProjectTask parentItem = eachTask.Parent as ProjectTask;
                    Task parent = GetWinParentTask(parentItem, calenderInfo, taskDict, _quarterlyProject);
                    // The recursion adds only ancestors, so the Id is normally still absent here.
                    // If it is present, the parent's Task is returned instead of one for eachTask.
                    if (!taskDict.ContainsKey(eachTask.Id))
                    {
                        Task child = new Task();
                        child.ConstraintDateTime = Convert.ToDateTime(eachTask.ActivityStartDate).ToLocalTime();
                        // Only non-summary tasks get a fixed start and a duration, rounded down to
                        // whole days. Summary tasks are left unconstrained here.
                        if (!eachTask.IsSummary)
                        {
                            child.Constraint = TaskConstraint.MustStartOn;
                            if (eachTask.ActivityStartDate != null)
                            {
                                if (eachTask.ActivityFinishDate != null)
                                {
                                    child.Duration = TimeSpan.FromDays(((DateTime)eachTask.ActivityFinishDate).Subtract(eachTask.ActivityStartDate.Value).Days);
                                }
                            }
                        }
                        taskDict.Add(eachTask.Id, child);
                        parent.Tasks.Add(child);
                        // Every parent that gains a child is switched to StartNoEarlierThan,
                        // overriding any MustStartOn it was given when it was created.
                        parent.Constraint = TaskConstraint.StartNoEarlierThan;
                        MapProjectTaskToWinTask(calenderInfo, eachTask, child);
                        return child;
                    }
                    else
                    {
                        return parent;
                    }
                }
                else
                {
                    Task root = new Task();
                    root.ConstraintDateTime = Convert.ToDateTime(eachTask.ActivityStartDate).ToLocalTime();
                    if (!eachTask.IsSummary)
                    {
                        root.Constraint = TaskConstraint.MustStartOn;
                        if (eachTask.ActivityStartDate != null)
                        {
                            if (eachTask.ActivityFinishDate != null)
                            {
                                root.Duration = TimeSpan.FromDays(((DateTime)eachTask.ActivityFinishDate).Subtract(eachTask.ActivityStartDate.Value).Days);
                            }
                        }
                    }
                    // A top-level task is nested under the Task registered for the root's Id if
                    // one exists. Otherwise it is attached to the print project and to the
                    // calendar directly.
                    if (taskDict.ContainsKey(eachTask.Parent.Id))
                    {
                        taskDict[eachTask.Parent.Id].Tasks.Add(root);
                    }
                    else
                    {
                        root.Project = _quarterlyProject;
                        calenderInfo.Tasks.Add(root);
                    }

                    // The outer ContainsKey check keeps this Add from meeting a duplicate key.
                    taskDict.Add(eachTask.Id, root);
                    MapProjectTaskToWinTask(calenderInfo, eachTask, root);
                    return root;
                }
            }
        }

        /// <summary>
        /// Copies the name and expanded state, then fills each custom column by following a chain
        /// of lookups. The column name gives the setting key, the setting key gives a property name
        /// through columnHeaderLookup, and reflection reads that property from the task's runtime
        /// type. Keys without a mapping, or properties not found on the type, leave the column
        /// empty.
        /// </summary>
        private static void MapProjectTaskToWinTask(UltraCalendarInfo calenderInfo, ProjectTask eachTask, Task root)
        {
            root.Name = eachTask.TaskName;
            root.Expanded = eachTask.IsExpanded;
            foreach (var c in calenderInfo.CustomTaskColumns)
            {
                var taskcolumn = c as TaskColumn;
                var key = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Value.Name.Equals(taskcolumn.Key)).FirstOrDefault().Key;
                if (ActivityGanttHeaderMapping.columnHeaderLookup.ContainsKey(key))
                {
                    var header = ActivityGanttHeaderMapping.columnHeaderLookup[key];
                    var immport = eachTask.GetType().GetProperty(header);
                    if (immport != null)
                    {
                        if (key.Equals("PREDECESSOR_LIST") || key.Equals("SUCCESSOR_LIST"))
                        {
                            var fetchvalue = immport.GetValue(eachTask);
                            if (fetchvalue != null)
                            {
                                string temp = fetchvalue.ToString();
                                if (temp.Length >= columnWidth)
                                {
                                    temp = temp.Substring(0, columnWidth);
                                }
                                root.SetCustomProperty(taskcolumn.Key, temp);
                            }
                        }
                        else if (key.Equals("COMPLETION"))
                        {
                            root.SetCustomProperty(taskcolumn.Key, Math.Round(eachTask.PercentComplete, MidpointRounding.AwayFromZero));
                        }
                        else
                        {
                            root.SetCustomProperty(taskcolumn.Key, immport.GetValue(eachTask));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the task tree depth-first and adds links whose both ends have a Task in taskDict.
        /// Each nested call catches and logs its own exceptions, so a failure stops only the
        /// remaining tasks at that level, and the outer levels continue.
        /// </summary>
        private void SetDependenciesForWinGantt(IList<ProjectTask> tasks, Dictionary<int, Task> taskDict)
        {
            try
            {
                foreach (ProjectTask projecttask in tasks)
                {
                    if (projecttask.Predecessors.Count > 0 && taskDict.ContainsKey(projecttask.Id))
                    {
                        var task = taskDict[projecttask.Id];
                        foreach (ProjectTaskDependency eachdependency in projecttask.Predecessors)
                        {
                            if (taskDict.ContainsKey(eachdependency.From.Id))
                            {
                                var predecessorTask = taskDict[eachdependency.From.Id];
                                // If the dependency is not already added
                                var dependency = task.Dependencies.Where(t => t.Predecessor == predecessorTask).FirstOrDefault();
                                if (dependency == null)
                                {
                                    task.Dependencies.Add(predecessorTask, GetTaskLinkType(eachdependency.Link));
                                }
                            }
                        }
                    }

                    SetDependenciesForWinGantt(projecttask.Tasks, taskDict);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

        /// <summary>
        /// Maps each link type to its UltraWinSchedule equivalent. Any unmatched value falls back
        /// to FinishToStart.
        /// </summary>
        private TaskDependencyType GetTaskLinkType(ProjectTaskLinkType link)
        {
            switch (link)
            {
                case ProjectTaskLinkType.FinishToStart:
                    return TaskDependencyType.FinishToStart;
                case ProjectTaskLinkType.FinishToFinish:
                    return TaskDependencyType.FinishToFinish;
                case ProjectTaskLinkType.StartToFinish:
                    return TaskDependencyType.StartToFinish;
                case ProjectTaskLinkType.StartToStart:
                    return TaskDependencyType.StartToStart;
            }
            return TaskDependencyType.FinishToStart;
        }
    }
}
