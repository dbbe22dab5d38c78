using Infragistics;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using Prism.Commands;
using RenneBex.Infrastructure.Dialogs;
using Infragistics.Controls.Schedules;
using Prism.Logging;
using System.Windows.Controls;
using RenneBex.Infrastructure.Setting;
using System.Windows;
using Infragistics.Controls.Grids;
using System.Linq;
using System;
using RenneBex.Business;
using System.Data;
using System.Reflection;
using Infragistics.Documents.Excel;
using Microsoft.Win32;
using Infragistics.Controls.Schedules.Primitives;
using System.Threading.Tasks;
using System.Diagnostics;
using Infragistics.Controls.Grids.Primitives;
using RenneBex.Modules.Activities.Resources;
using RenneBex.Services;
using System.Windows.Threading;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        /// <summary>
        /// Fills the UDF properties of each task in two passes: first from the caller's
        /// udfCollection on the calling thread, then again on a worker thread from the settings
        /// returned by GetUdfCollectionSetting. The second pass runs last, so its values are the
        /// ones left on the tasks.
        /// </summary>
        public async void SaveChangesPostTask(List<UserDefinedField> udfCollection, List<ProjectTask> taskList, string projectType)
        {
            PropertyInfo propertyInfo = null;
            // Keeps only mappings that have a RenneBex column, an MS Project area and a
            // type other than "None". Any placeholder selection drops the row, so a partly filled
            // mapping never writes a value.
            if (projectType == ProjectTypes.MPP.ToString())
            { udfCollection = udfCollection.Where(ee => ee.SelectedRenneBex != "Select Column".ToString() && ee.SelectedMsProjectArea != "Select Type" && ee.SelectedMsProjectType != "None").ToList(); }
            else
            {
                // Every project type other than MPP is filtered on the Primavera fields. A mapping
                // with a valid MS Project selection but unset Primavera fields is dropped here.
                udfCollection = udfCollection.Where(ee => ee.SelectedRenneBex != "Select Column".ToString() && ee.PrimaveraSelectedType != "None" && ee.SelectedPrimavera != "Select Type").ToList();
            }

            foreach (var ganttTask in taskList)
            {
                // Each task's property named after every UDF column key is reset to null first. A
                // task that matches no mapping then shows empty cells rather than values from an
                // earlier load.
                foreach (var kvp in ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key.Contains("UDF")))
                {
                    propertyInfo = ganttTask.GetType()
                                                .GetProperty(kvp.Key);
                    // Keys with no matching property on the task type are skipped, so extra column
                    // keys are harmless.
                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(ganttTask, null);
                    }
                }

                // Tasks without a DataItem keep only the nulls set above, since the setters read
                // their source values from it.
                if (udfCollection.Count > 0 && ganttTask.DataItem != null)
                {
                    if (projectType == ProjectTypes.MPP.ToString())
                    {
                        propertyInfo = SetMppUdfData(udfCollection, propertyInfo, ganttTask);
                    }
                    else
                    {
                        propertyInfo = SetSqlSqliteUdfData(udfCollection, propertyInfo, ganttTask);
                    }
                }
            }

            // The second pass writes task properties from a worker thread. Nothing here waits for
            // it, because the method is async void, so callers cannot tell when the values have
            // settled.
            await Task.Run(() =>
            {
                // Settings are reread from the service rather than reusing udfCollection. If the
                // two differ, the stored settings win because this pass finishes last.
                List<UserDefinedField> udfSettings = udfCollection;

                if (projectType == ProjectTypes.MPP.ToString())
                { udfSettings = udfSettings.Where(ee => ee.SelectedRenneBex != "Select Column".ToString() && ee.SelectedMsProjectArea != "Select Type" && ee.SelectedMsProjectType!="None").ToList(); }
                else
                {
                    udfSettings = udfSettings.Where(ee => ee.SelectedRenneBex != "Select Column".ToString() && ee.PrimaveraSelectedType != "None" && ee.SelectedPrimavera != "Select Type").ToList();
                }
                

                PropertyInfo udfPropertyInfo = null;
                foreach (var ganttTask in taskList)
                {
                    foreach (var kvp in ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key.Contains("UDF")))
                    {
                        udfPropertyInfo = ganttTask.GetType()
                                                    .GetProperty(kvp.Key);
                        if (udfPropertyInfo != null)
                        {
                            udfPropertyInfo.SetValue(ganttTask, null);
                        }
                    }

                    if (udfSettings.Count > 0 && ganttTask.DataItem != null)
                    {
                        if (projectType == ProjectTypes.MPP.ToString())
                        {
                            udfPropertyInfo = SetMppUdfData(udfSettings, udfPropertyInfo, ganttTask);
                        }
                        else
                        {
                            udfPropertyInfo = SetSqlSqliteUdfData(udfSettings, udfPropertyInfo, ganttTask);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Rebuilds everything shown for the selected navigation item: Gantt, grid rows, caches,
        /// UDF project id lookups and date ranges. Because it is async void, exceptions from the
        /// awaits after the catch block are not caught here, and callers cannot await completion.
        /// </summary>
        public async void SetActivitiesDataToXamGrid(NavigationItem navigationItem)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                // The Gantt stays hidden until the projects are loaded and the dates set further
                // down, so partial data is never drawn.
                _eventAggregator.GetEvent<SetGanttVisibility>().Publish(false);
                IsIOException = false;
                IsExcelException = false;
#if OTHER_VERSION // Global exists nowhere (another version's static flags)
                Global.FilterApplyClicked = false;
#endif

                // All per-load state is cleared up front so tasks, field ids and pending inserts
                // from a previous item cannot mix with this one.
                UDFViewParameters.parametersLookup.Clear();
                taskCollection.Clear();
                FieldIdDictionary.Clear();
                exportExcelLeafCollection.Clear();
                LastModifiedDateDict.Clear();
                tasksToInsertInDB.Clear();

                if (SqliteProjIds != null)
                {
                    SqliteProjIds.Clear();
                }
                if (SqlServerProjIds != null)
                {
                    SqlServerProjIds.Clear();
                }
                if (dataGridTasks != null)
                {
                    dataGridTasks.Clear();
                }
                if (extendedGridTasks != null)
                {
                    extendedGridTasks.Clear();
                }
                StateManager.IsBusy = true;

                var projectsItem = navigationItem.DataItem as ProjectsItem;
                // Tasks are built into a hidden scratch project on a worker thread. The load is
                // bracketed by BeginLoadData and EndLoadData, and task settings are applied before
                // the end call.
                var dummyProject = new Project { Visibility = Visibility.Hidden };
                tasksByNodeAndId.Clear();
                taskDictionary.Clear();
                await Task.Run(() =>
                {
                    dummyProject.BeginLoadData();
                    CreateGridGanttActivities(projectsItem, dummyProject.RootTask);
                    dummyProject.ApplyTaskSettings();
                    dummyProject.EndLoadData();
                });
                // The flag is reset after the traversal has run. The message text is reset to the
                // base circular-dependency message, which is shown further down if the flag is
                // set.
                IsCircularDependency = false;
                ExceptionMessage = ResourceStrings.Circular_Dependency_Message;
                // The same project object is cached under the node id and under "WBS", so both
                // keys refer to one instance.
                dataManager.SetProjectToCache(projectsItem.UniqueNodeId, dummyProject);
                dataManager.SetProjectToCache("WBS", dummyProject);

                var leafCollectionStopwatch = new Stopwatch();
                leafCollectionStopwatch.Start();
                // The readers' builders have put leaves in the export list already; it is
                // refilled from the finished tree, as after a group-by, so each leaf is in it once.
                exportExcelLeafCollection.Clear();
                CreateTaskCollection(dummyProject.RootTask.Tasks);
                leafCollectionStopwatch.Stop();
                _logger.Log(string.Format("Time required to create leaf collection {0} sec.", leafCollectionStopwatch.Elapsed.TotalSeconds), Category.Info, Priority.High);
                _eventAggregator.GetEvent<EnableGroupByRibbonItemEvent>().Publish(true);

                XamGridExtendedTasks = extendedGridTasks;
                _eventAggregator.GetEvent<ActivityDateFormatEvent>().Publish(GetGanttDisplayFormatSetting(Types.ActivityDateFormat));

                var ganttChartSetting = _projectsService.GetGanttChartColumns(Types.Activity);
                // When a saved grouping exists, Project is left to whatever the GroupBy event
                // handlers set. Only without a grouping does the scratch project become Project
                // directly.
                if (_projectsService.GroupBySetting != null)
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();
                    if (_projectsService.GroupBySetting.GroupByType == "WBS")
                    {
                        _eventAggregator.GetEvent<GroupByWBSEvent>().Publish(_projectsService.GroupBySetting
                                                                                        .GroupByType);
                    }
                    else
                    {
                        _eventAggregator.GetEvent<GroupByEvent>().Publish(_projectsService.GroupBySetting
                                                                                          .GroupByColumns);
                    }
                    stopwatch.Stop();

                    _logger.Log(string.Format("Time required to apply group by" + " " + "{0} sec.",
                        stopwatch.Elapsed.TotalSeconds), Category.Info, Priority.High);
                }
                else
                {
                    Project = dummyProject;
                }
                // The project span is the earliest task start and the latest task finish. Min and
                // Max throw on an empty task list, and the catch block below takes that case.
                Project.Start =
                    Convert.ToDateTime(Project.RootTask.Tasks.Min(t => t.Start));
                Project.Finish =
                    Convert.ToDateTime(Project.RootTask.Tasks.Max(t => t.Finish));

                // ProjectBeforeFilter keeps the ungrouped scratch project, so it can differ from
                // Project when grouping is applied.
                ProjectBeforeFilter = dummyProject;
                ProjectBeforeFilter.Start =
                  Convert.ToDateTime(dummyProject.RootTask.Tasks.Min(t => t.Start));
                ProjectBeforeFilter.Finish =
                    Convert.ToDateTime(dummyProject.RootTask.Tasks.Max(t => t.Finish));
                
                _eventAggregator.GetEvent<SetGanttVisibility>().Publish(true);
                // The table filter menu is turned on and the saved column filters are applied to
                // the new tasks, less the Id list kept for the tasks shown before (as after a
                // group-by).
                var savedFilter = GetActivityFilter();
                if (savedFilter != null)
                {
                    savedFilter.Remove("Id");
                }
                _eventAggregator.GetEvent<ActivityFilterIconSetEvent>().Publish(string.Empty);
                _eventAggregator.GetEvent<ActivityFilterSettingEvent>().Publish(savedFilter);

                var udfStopwatch = new Stopwatch();
                udfStopwatch.Start();
                var activityIdList = new List<int>();
                var activityIdForSql = new List<int>();
                // Ids are collected once per source and duplicates are removed. Sqlite ids go in
                // activityIdList and SQL Server ids in activityIdForSql.
                GetUDFProjIdsOfActivityItem(activityIdList, activityIdForSql, projectsItem);
                activityIdList = activityIdList.Distinct().ToList();
                activityIdForSql = activityIdForSql.Distinct().ToList();

                if (activityIdList.Count > 0)
                {
                    // The lookup entry is replaced rather than merged. An empty list leaves the
                    // previous load's entry in place.
                    if (UDFProjectIdsParameters.epsParametersLookup.ContainsKey(ProjectTypes.P6_SQLite.ToString()))
                    {
                        UDFProjectIdsParameters.epsParametersLookup.Remove(ProjectTypes.P6_SQLite.ToString());
                    }
                    UDFProjectIdsParameters.epsParametersLookup.Add(ProjectTypes.P6_SQLite.ToString(), activityIdList);
                }

                if (activityIdForSql.Count > 0)
                {
                    if (UDFProjectIdsParameters.epsParametersLookup.ContainsKey(ProjectTypes.P6_MSSQL.ToString()))
                    {
                        UDFProjectIdsParameters.epsParametersLookup.Remove(ProjectTypes.P6_MSSQL.ToString());
                    }
                    UDFProjectIdsParameters.epsParametersLookup.Add(ProjectTypes.P6_MSSQL.ToString(), activityIdForSql);
                }

                // SqliteProjIds is used without a null check here, unlike when it was cleared
                // above. A null list throws into the catch block.
                if (SqliteProjIds.Count > 0)
                {
                    if (UDFProjectIdsParameters.parametersLookup.ContainsKey(ProjectTypes.P6_SQLite.ToString()))
                    {
                        UDFProjectIdsParameters.parametersLookup.Remove(ProjectTypes.P6_SQLite.ToString());
                    }
                    UDFProjectIdsParameters.parametersLookup.Add(ProjectTypes.P6_SQLite.ToString(), SqliteProjIds);
                }

                if (SqlServerProjIds.Count > 0)
                {
                    if (UDFProjectIdsParameters.parametersLookup.ContainsKey(ProjectTypes.P6_MSSQL.ToString()))
                    {
                        UDFProjectIdsParameters.parametersLookup.Remove(ProjectTypes.P6_MSSQL.ToString());
                    }
                    UDFProjectIdsParameters.parametersLookup.Add(ProjectTypes.P6_MSSQL.ToString(), SqlServerProjIds);
                }

                ClearUDFContainer();

                udfStopwatch.Stop();
                _logger.Log(string.Format("Time required to set udf {0} sec.", udfStopwatch.Elapsed.TotalSeconds), Category.Info, Priority.High);

                // Task settings are applied to both projects because they can be different
                // instances once grouping is on.
                TaskSettingHelper.SetTaskSetting(Project);
                TaskSettingHelper.SetTaskSetting(ProjectBeforeFilter);
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any load failure is logged and the busy state is released. The dialogs and the
                // steps below still run.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                StateManager.IsBusy = false;
            }
            
            if (IsCircularDependency)
            {
                // The last character of the accumulated message is removed before display. With a
                // message of "abc," the dialog shows "abc".
                MsgBox.Show(Resources.ResourceStrings.Circular_Dependency_Header_Text,
                    ExceptionMessage.Remove(ExceptionMessage.Length - 1, 1));
            }

            if (IsIOException)
            {
                MsgBox.Show(Resources.ResourceStrings.Message_Reading_File,
                   Resources.ResourceStrings.Message_File_Being_Used_By_Another);
            }

            // Pending inserts and the date intervals run after the dialogs and outside the try
            // block.
            InsertNewTasks();

            SetGroupIntervals();

            stopWatch.Stop();
            _logger.Log(string.Format("Total time in " + " {0} sec , {1} mins",
                stopWatch.Elapsed.TotalSeconds, stopWatch.Elapsed.TotalMinutes), Category.Info, Priority.High);
        }

#if OTHER_VERSION // other version (ProjectTask.Strips, IntervalType exist nowhere); called nowhere
        /// <summary>
        /// Sets the date intervals.
        /// </summary>
        public async Task SetDateIntervals()
        {
            await Task.Factory.StartNew(() =>
                {
                    // The Days strip is made to hold every task, descendants included, before each
                    // task's start and finish is recomputed.
                    var allTasks = Project.RootTask.Strips[IntervalType.Days].Tasks;
                    allTasks.AddRecursively<ProjectTask, ProjectTask>(t => t.ParentTask, 0);
                    // Only above 500,000 tasks is the update spread over parallel workers. Below
                    // that it runs sequentially.
                    if (allTasks.Count > 500000)
                    {
                        ParallelLoopResult result = Parallel.ForEach(Project.RootTask.Strips[IntervalType.Days].Tasks, (task) => { task.StartInvariant(); task.FinishInvariant(); });
                    }
                    else
                    {
                        foreach (var task in allTasks)
                        { task.StartInvariant(); task.FinishInvariant(); }
                    }
            });
        }
#endif
#if OTHER_VERSION // other version (Strips, IntervalType exist nowhere): SetGroupIntervals in ActivitiesViewModel.ColumnAndFormatSettings does this job
        public async Task SetDateIntervalsForGroupBy()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            await Task.Factory.StartNew(() =>
            {
                // This is the same recalculation as SetDateIntervals, but always sequential and
                // timed for the log.
                var allTasks = Project.RootTask.Strips[IntervalType.Days].Tasks;
                allTasks.AddRecursively<ProjectTask, ProjectTask>(t => t.ParentTask, 0);
                foreach (var task in allTasks)
                { task.StartInvariant(); task.FinishInvariant(); }
            });
            stopWatch.Stop();
            _logger.Log(string.Format("Time required to set date intervals" + " " + "{0} Sec.", stopWatch.Elapsed.TotalSeconds), Category.Info, Priority.High);
        }
#endif

#if OTHER_VERSION // other version (visibleRows, TaskTableParameters, GenerateUDFGanttTask exist nowhere); called nowhere, SetGroupByActivityAsync does this job
        /// <summary>
        /// Rebuilds the Gantt from the grid's visible grouped rows, then hands the grid an
        /// ungrouped outlook area. The grid's grouping is replaced by the generated Gantt
        /// hierarchy.
        /// </summary>
        public async void GenerateXamGridGroupBySingleLevelData(Infragistics.Controls.Grids.XamGrid dataGrid)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var rowCollection = visibleRows(dataGrid).ToList();
            var rowDict = new Dictionary<Infragistics.Controls.Grids.Row, GroupByRowModel>();
            GenerateRowDictionary(rowCollection, rowDict);
            // The shared counters are reset before the leaf collection is regenerated, so the
            // index and the colour counts start from zero.
            TaskTableParameters.taskIndex = 0;
            TaskTableParameters.maxPercentCompleteInRedCount = 0;
            TaskTableParameters.maxPercentCompleteInAmberCount = 0;
            TaskTableParameters.minPercentCompleteInRedCount = 0;
            TaskTableParameters.minPercentCompleteInAmberCount = 0;
            extendedGridTasks.Clear();
            var leafCollection = new List<ProjectTask>();
            var extendedLeafTaskCollection = new List<ExtendedProjectTask>();
            var taskList = await Task.Run(() => GenerateLeafCollection(extendedLeafTaskCollection));

            // Project is captured in a local so the worker uses the instance that was current when
            // the rebuild started.
            var project = Project;
            await Task.Run(() => CreateGanttAfterGroupBy(rowCollection, rowDict, project, leafCollection));

            Project.Start =
                Convert.ToDateTime(Project.RootTask.Tasks.Min(t => t.Start));
            Project.Finish =
                Convert.ToDateTime(Project.RootTask.Tasks.Max(t => t.Finish));
            // Predecessors are set on the new leaf tasks. Each grid row is then pointed at the new
            // task with the same UniqueID, and rows with no match keep their old task.
            leafCollection = await Task.Run(() => SetPredecessorAfterGroupBy(leafCollection));
            foreach (var extendedTask in extendedGridTasks)
            {
                var correspondingTask = leafCollection.FirstOrDefault(task => task.UniqueID == extendedTask.GanttViewTask.UniqueID);
                if (correspondingTask != null)
                {
                    extendedTask.GanttViewTask = correspondingTask;
                }
            }
            XamGridExtendedTasks = extendedGridTasks;
            // After grouping, the filter baseline is the grouped project itself.
            ProjectBeforeFilter = Project;

            GenerateUDFGanttTask(Project.RootTask.Tasks);
            taskList.GetUDFGanttData(Project.RootTask.Tasks);

            _eventAggregator.GetEvent<GroupByColumnHeaderEvent>().Publish(dataGrid);
            _eventAggregator.GetEvent<GroupBySetIntervalEvent>().Publish(null);

            dataGrid.OutlookGroupByAreaVisibility = Visibility.Visible;
            dataGrid.ClearGroupByOutlookArea();

            stopwatch.Stop();
            _logger.Log(string.Format("Total time in " + " " + " {0} sec , {1} mins",
                stopwatch.Elapsed.TotalSeconds, stopwatch.Elapsed.TotalMinutes), Category.Info, Priority.High);
        }
#endif
    }
}
