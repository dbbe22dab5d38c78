using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Infragistics;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using StateManager = RenneBex.Infrastructure.StateManager;
using Task = System.Threading.Tasks.Task;
using XamGrid = Infragistics.Controls.Grids.XamGrid;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        private PropertyInfo SetSqlSqliteUdfData(List<UserDefinedField> udfCollection, PropertyInfo propertyInfo, ProjectTask eachTask)
        {
            // The default stays empty when DataItem is not the expected dictionary. A failed "as"
            // cast yields null instead, which the check below guards.
            var udfLinks = new List<UDFActivityCodeModel>();

            // .xer tasks keep links under a string key. P6 SQLite and SQL Server tasks key them
            // by PredSucTypes.Udf.
            if (eachTask.ProjectFileType == ProjectTypes.XER.ToString())
            {
                Dictionary<string, object> dict = eachTask.DataItem as Dictionary<string, object>;

                if (dict != null && dict.ContainsKey("UdfLinks"))
                {
                    udfLinks = dict["UdfLinks"] as List<UDFActivityCodeModel>;
                }
            }
            else
            {
                Dictionary<PredSucTypes, object> dictionary = eachTask.DataItem as Dictionary<PredSucTypes, object>;

                if (dictionary != null && dictionary.ContainsKey(PredSucTypes.Udf))
                {
                    udfLinks = dictionary[PredSucTypes.Udf] as List<UDFActivityCodeModel>;
                }
            }

            if (udfLinks != null)
                foreach (var eachUdf in udfCollection)
                {
                    // Scope types are compared case-insensitively, so source data differing only
                    // in case still matches.
                    var udfData = udfLinks.Where(t => t.ActivityScopeType.Equals(eachUdf.PrimaveraSelectedType, StringComparison.OrdinalIgnoreCase));
                    foreach (UDFActivityCodeModel udf in udfData)
                    {
                        // Only the link whose code equals the selected code writes into the task's
                        // columns.
                        if (udf.ActivityCode.Equals(eachUdf.SelectedPrimavera, StringComparison.OrdinalIgnoreCase))
                        {
                            propertyInfo = eachTask.GetType().GetProperty(eachUdf.SelectedRenneBex + "_TYPE");
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(eachTask, udf.ActivityCode);
                            }
                            propertyInfo = eachTask.GetType().GetProperty(eachUdf.SelectedRenneBex + "_CODE");
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(eachTask, udf.ActivityType);
                            }
                        }
                    }
                }
            // The return value is the last property looked up, or the passed value if nothing was
            // looked up.
            return propertyInfo;
        }


        private PropertyInfo SetMppUdfData(List<UserDefinedField> udfCollection, PropertyInfo propertyInfo, ProjectTask eachTask)
        {
            var dictionary = eachTask.DataItem as Dictionary<string, object>;

            List<UDFActivityCodeModel> udfLinks;

            foreach (var eachUdf in udfCollection)
            {
                // The _TYPE column is filled from the mapping even when the task has no links.
                // Only _CODE depends on a matching link.
                propertyInfo = eachTask.GetType().GetProperty(eachUdf.SelectedRenneBex + "_TYPE");
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(eachTask, eachUdf.SelectedMsProjectArea);
                }

                if (dictionary != null && dictionary.ContainsKey("UdfLinks"))
                {
                    udfLinks = dictionary["UdfLinks"] as List<UDFActivityCodeModel>;

                    IEnumerable<UDFActivityCodeModel> udfData = null;

                    // The selected type is normalised to exactly "Start" or "Finish" on the shared
                    // mapping object. The change persists for later tasks and later loads.
                    if (eachUdf.SelectedMsProjectType.Contains("Start"))
                    {
                        eachUdf.SelectedMsProjectType = "Start".ToString();
                        udfData = udfLinks.Where(t => t.ActivityScopeType.Equals(eachUdf.SelectedMsProjectType, StringComparison.OrdinalIgnoreCase));
                    }
                    else if (eachUdf.SelectedMsProjectType.Contains("Finish"))
                    {
                        eachUdf.SelectedMsProjectType = "Finish".ToString();
                        udfData = udfLinks.Where(t => t.ActivityScopeType.Equals(eachUdf.SelectedMsProjectType, StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                        udfData = udfLinks.Where(t => t.ActivityScopeType.Equals(eachUdf.SelectedMsProjectType, StringComparison.OrdinalIgnoreCase));
                    }
                    foreach (UDFActivityCodeModel udf in udfData)
                    {
                        // Matching here is on ActivityType against the selected area,
                        // case-insensitively.
                        if (udf.ActivityType.Equals(eachUdf.SelectedMsProjectArea, StringComparison.OrdinalIgnoreCase))
                        {
                            propertyInfo = eachTask.GetType().GetProperty(eachUdf.SelectedRenneBex + "_CODE");

                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(eachTask, udf.ActivityCode);
                            }
                        }
                    }
                }
            }
            return propertyInfo;
        }

        private void ExtendedGridTasksUdfMapping(List<UserDefinedField> udfCollection, List<ExtendedProjectTask> taskList, string projectType)
        {
            PropertyInfo propertyInfo = null;
            if (projectType == ProjectTypes.MPP.ToString())
            {
                // Rows still showing a placeholder choice are dropped, so only fully configured
                // mappings are applied.
                udfCollection = udfCollection.Where(ee => ee.SelectedRenneBex != "Select Column".ToString() && ee.SelectedMsProjectType != "None" && ee.SelectedMsProjectArea != "Select Type").ToList();
            }
            else
            {
                // For non-MS Project sources both the Primavera type and code must be chosen,
                // otherwise the row is dropped.
                udfCollection = udfCollection.Where(ee => ee.SelectedRenneBex != "Select Column".ToString() && ee.PrimaveraSelectedType != "None" && ee.SelectedPrimavera != "Select Type").ToList();
            }
            foreach (var eachTask in taskList)
            {
                // Every UDF column on the task is cleared before mapping. A task with no matching
                // link therefore shows empty cells instead of values from an earlier load.
                var columns = ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key.Contains("UDF"));

                foreach (var column in columns)
                {
                    propertyInfo = eachTask.GetType().GetProperty(column.Key);
                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(eachTask, null);
                    }
                }

                if (udfCollection.Count > 0 && eachTask.DataItem != null)
                {
                    if (projectType == ProjectTypes.MPP.ToString())
                    {
                        propertyInfo = SetMppUdfData(udfCollection, propertyInfo, eachTask);
                    }
                    else
                    {
                        propertyInfo = SetSqlSqliteUdfData(udfCollection, propertyInfo, eachTask);
                    }
                }
            }
        }
        public void GetActivitiesPageSetUpData(string pageSetUpModel)
        {
            _projectsService.GetGanttChartColumns(Types.ActivitiesPageSetUpIndex);
            // The lookup is cleared first so it holds a single page-setup entry, taken from the
            // service after the column load.
            PageSetUpViewParameter.lookup.Clear();
            PageSetUpViewParameter.lookup.Add("PageSetUpSetting", _projectsService.PageSetUpModel);
        }

        private void ActivitiesPageSetUpData(PageSetUpModel pageSetUpModel)
        {
            // The model is set on the service before saving, because the save reads it from there.
            _projectsService.PageSetUpModel = pageSetUpModel;
            _projectsService.SaveGanttChartColumn(Types.ActivitiesPageSetUpIndex);
        }
        #region Common methods
        /// <summary>
        /// Executes the layout dialog from its keyboard shortcut
        /// </summary>
        private void ActivityLayoutShortcut(string action)
        {
            // The shortcut does nothing until a project with at least one top-level task is
            // loaded.
            if (Project != null && Project.RootTask.Tasks.Count > 0)
            {
                ExecuteLayoutDialogCommand(action);
            }
        }
        #endregion

        #region Show Gantt data
#if OTHER_VERSION // other version of SetActivitiesDataToXamGrid (GridFieldSetting, CheckboxType, SessionParameter, ColumnDescriptor exist nowhere; DataManager(IEventAggregator, IProjectsService) and IProjectsService.GetGridFieldSettingAsync/AdminUDFMapping/RootItem are missing)
        /// <summary>
        /// This method will show the Activities in gantt chart
        /// </summary>
        private async void GetReadActivityGanttDataSource(NavigationItem navigationItem)
        {
            List<int> SqlServerEPSProjIds = new List<int>();
            List<int> SqliteEPSProjIds = new List<int>();
            List<UserDefinedField> udfCollection = new List<UserDefinedField>();

            var gridFieldSetting = await _projectsService.GetGridFieldSettingAsync() as List<GridFieldSetting>;
            if (gridFieldSetting != null && gridFieldSetting.Any())
            {
                // A UDF-link setting switches to loading the admin UDF mappings. Otherwise the
                // stored checkbox types are copied onto the matching columns.
                if (true == gridFieldSetting.Any(x => x.CheckboxType == ((decimal)CheckboxType.UDFLink).ToString()))
                {
                    GetUDFProjIdsOfActivityItem(SqliteEPSProjIds, SqlServerEPSProjIds, _projectsService.RootItem);

                    // Duplicates are removed because sibling leaves can list the same parent ids.
                    await _projectsService.SelectAllUDFCodeMappingsAsync(SqlServerEPSProjIds.Distinct().ToList<int>(), SqliteEPSProjIds.Distinct().ToList<int>() );

                    udfCollection = _projectsService.AdminUDFMapping;
                    ((Dictionary<string, object>)SessionParameter.lookup)[SessionSetting.AdminUDFMappingsKey] = _projectsService.AdminUDFMapping;
                }
                else
                {
                    foreach (GridFieldSetting gridSetting in gridFieldSetting)
                    {
                        ColumnSetting columnSetting;
                        if (ActivityGanttColumnParameters.columnSettingLookup.TryGetValue(gridSetting.ColumnId, out columnSetting))
                        {
                            // CheckboxType is stored as text and must parse as an integer, or this
                            // throws.
                            columnSetting.SelectedCheckboxType = int.Parse(gridSetting.CheckboxType);
                        }
                    }
                }
            }
            dataManager = new DataManager(_eventAggregator, _projectsService);
            Project = await this.dataManager.GetReadActivityGanttDataSourceAsync(navigationItem);
            // The unfiltered reference points to the same object as Project, not a copy.
            ProjectBeforeFilter = Project;
            if (null != Project)
            {
                if (udfCollection.Count > 0)
                {
                    ExtendedGridTasksUdfMapping(udfCollection, Project.RootTask.ExtendedTasks, navigationItem.ProjectManagerType);
                    // An empty column descriptor is inserted at the index equal to the number of
                    // UDF-headed columns, placing it directly after them.
                    Project.RootTask.ColumnPropertyCollection.Insert(ActivityGanttColumnParameters.columnSettingLookup.Count(t => t.Value.Header.Contains("UDF")), new ColumnDescriptor() { HeaderText = string.Empty });

                }
                RenneBex.Infrastructure.Setting.TaskSettingHelper.SetTaskSetting(Project);
                SetDateIntervalsForGroupBy();
            }
            SetGridFieldSettingIdToWidth();
        }
#endif
#if OTHER_VERSION // other version (IProjectsService.UpdateGridFieldSettingAsync is missing): InsertNewTasks in ActivitiesViewModel.ColumnAndFormatSettings does this job
        private async Task InsertToDatabase()
        {
            await _projectsService.UpdateGridFieldSettingAsync();
        }
#endif
        #endregion
        
        #region common methods
#if OTHER_VERSION // other version (ColumnSetting.DropDownDateList, ProjectTask.StatusDate exist nowhere): SetGroupIntervals in ActivitiesViewModel.ColumnAndFormatSettings does this job
        /// <summary>
        /// To calculate minimum and maximum dates among our activities to be displayed in organizer dialog
        /// </summary>
        private async Task SetDateIntervalsForGroupBy()
        {
            const int monthBeforeData = -1;
            const int monthAfterData = 3;

            // This stays at MinValue when no task has a Start value. The check further down relies
            // on that.
            DateTime earliestDateInData = DateTime.MinValue;
            DateTime greatestDateInData = DateTime.Now;

            if (Project != null)
            {
                try
                {
                    DateTime[] startInData = Project.RootTask.Tasks.Select(t => t.Start).Where(tt => tt.HasValue).Select(ttt => ttt.Value).ToArray();
                    if (startInData.Length > 0)
                    {
                        earliestDateInData = startInData.Length == 1 ? startInData[0] : startInData.Min();
                    }

                    DateTime[] finishInData = Project.RootTask.Tasks.Select(t => t.Finish).Where(tt => tt.HasValue).Select(ttt => ttt.Value).ToArray();
                    if (finishInData.Length > 0)
                    {
                        greatestDateInData = finishInData.Length == 1 ? finishInData[0] : finishInData.Max();
                    }

                    // A finish can only equal MinValue here if a task carries MinValue itself.
                    // That case is replaced by the current time so the month range is not
                    // inverted.
                    if (greatestDateInData == DateTime.MinValue)
                    {
                        greatestDateInData = DateTime.Now;
                    }

                    DateTime startingMonthText = new DateTime(earliestDateInData.Year, earliestDateInData.Month, 1);
                    // An earliest date still at DateTime.MinValue means no task has a start.
                    // Stepping back a month from there would throw, so the list then begins at
                    // MinValue's own month.
                    if (startingMonthText > DateTime.MinValue)
                    {
                        startingMonthText = startingMonthText.AddMonths(monthBeforeData);
                    }
                    // The end is the last day of the latest finish month, so month comparisons
                    // below ignore the day.
                    DateTime endingMonthText = new DateTime(greatestDateInData.Year, greatestDateInData.Month, DateTime.DaysInMonth(greatestDateInData.Year, greatestDateInData.Month));
                    if (endingMonthText.Month == startingMonthText.Month && endingMonthText.Year == startingMonthText.Year)
                    {
                        // When start and end fall in the same month, the end is pushed
                        // monthAfterData months later so the filter list offers more than one
                        // month.
                        endingMonthText = new DateTime(greatestDateInData.Year, greatestDateInData.Month, DateTime.DaysInMonth(greatestDateInData.Year, greatestDateInData.Month + monthAfterData));
                    }
                    // The month count spans years. For example, a start in month 11 and an end in
                    // month 2 of the next year gives (2 - 11) + 1 + 12 = 4 entries: months 11, 12,
                    // 1 and 2.
                    ActivityGanttColumnParameters.columnSettingLookup["Start"].DropDownDateList = Enumerable.Range(1, (endingMonthText.Month - startingMonthText.Month) + 1 + ((endingMonthText.Year - startingMonthText.Year) * 12)).Select(monthNumber =>
                    {
                        DateTime date = new DateTime(startingMonthText.AddMonths(monthNumber - 1).Year, startingMonthText.AddMonths(monthNumber - 1).Month, 1);

                        // The first string is the display text and the second is the value form
                        // used for the filter. Both are built from the same first-of-month date.
                        return new Tuple<string, string>(date.ToString("MMM dd,yy"), date.ToString("yyyy-MM-dd 00:00:00.0000000"));
                    }).ToList();

                    ActivityGanttColumnParameters.columnSettingLookup["Finish"].DropDownDateList = Enumerable.Range(1, (endingMonthText.Month - startingMonthText.Month) + 1 + ((endingMonthText.Year - startingMonthText.Year) * 12)).Select(monthNumber =>
                    {
                        // Finish entries use each month's last day, while Start entries use the
                        // first day. This gives the finish filter inclusive month ends.
                        DateTime date = new DateTime(startingMonthText.AddMonths(monthNumber - 1).Year, startingMonthText.AddMonths(monthNumber - 1).Month, DateTime.DaysInMonth(startingMonthText.AddMonths(monthNumber - 1).Year, startingMonthText.AddMonths(monthNumber - 1).Month));

                        return new Tuple<string, string>(date.ToString("MMM dd,yy"), date.ToString("yyyy-MM-dd 00:00:00.0000000"));
                    }).ToList();

                    // With no status dates both bounds stay at the current time, so the status
                    // list holds exactly one month.
                    DateTime earliestStatusDateInData = DateTime.Now;
                    DateTime greatestStatusDateInData = DateTime.Now;


                    DateTime[] startStatusDate = Project.RootTask.Tasks.Select(t => t.StatusDate).Where(tt => tt.HasValue).Select(ttt => ttt.Value).ToArray();
                    if (startStatusDate.Length > 0)
                    {
                        earliestStatusDateInData = startStatusDate.Length == 1 ? startStatusDate[0] : startStatusDate.Min();
                    }

                    DateTime[] endStatusDate = Project.RootTask.Tasks.Select(t => t.StatusDate).Where(tt => tt.HasValue).Select(ttt => ttt.Value).ToArray();
                    if (endStatusDate.Length > 0)
                    {
                        greatestStatusDateInData = endStatusDate.Length == 1 ? endStatusDate[0] : endStatusDate.Max();
                    }

                    DateTime startingStatusMonthText = new DateTime(earliestStatusDateInData.Year, earliestStatusDateInData.Month, 1);
                    DateTime endingStatusMonthText = new DateTime(greatestStatusDateInData.Year, greatestStatusDateInData.Month, 1);

                    if (endingStatusMonthText.Month == startingStatusMonthText.Month && endingStatusMonthText.Year == startingStatusMonthText.Year)
                    {
                        endingStatusMonthText = new DateTime(greatestStatusDateInData.Year, greatestStatusDateInData.Month, 1);
                    }
                    

                    // This uses the same month-count formula as the Start list, applied to the
                    // status-date bounds.
                    ActivityGanttColumnParameters.columnSettingLookup["StatusDate"].DropDownDateList = Enumerable.Range(1, (endingStatusMonthText.Month - startingStatusMonthText.Month) + 1 + ((endingStatusMonthText.Year - startingStatusMonthText.Year) * 12)).Select(monthNumber =>
                    {
                        DateTime date = new DateTime(startingStatusMonthText.AddMonths(monthNumber - 1).Year, startingStatusMonthText.AddMonths(monthNumber - 1).Month, 1);

                        return new Tuple<string, string>(date.ToString("MMM dd,yy"), date.ToString("yyyy-MM-dd 00:00:00.0000000"));
                    }).ToList();
                }
                catch (Exception ex)
                {

                }
            }
        }
#endif
        /// <summary>
        /// Method to get UDF ProjIds from ActivityItem.
        /// </summary>
        private void GetUDFProjIdsOfActivityItem(List<int> SqliteEPSProjIds, List<int> SqlServerEPSProjIds, ProjectsItem projectsItem)
        {
            // Only leaf items contribute ids, and only when they list parent project ids.
            if (projectsItem.Children.Count == 0 && !string.IsNullOrEmpty(projectsItem.ParentProjIds))
            {
                if (projectsItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    // ParentProjIds is a comma-separated list of integers. int.Parse throws on any
                    // other content.
                    SqliteEPSProjIds.AddRange(projectsItem.ParentProjIds.Split(',').Select(i => int.Parse(i)));
                }
                else if (projectsItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    SqlServerEPSProjIds.AddRange(projectsItem.ParentProjIds.Split(',').Select(i => int.Parse(i)));
                }
            }
            foreach (ProjectsItem child in projectsItem.Children)
            {
                GetUDFProjIdsOfActivityItem(SqliteEPSProjIds, SqlServerEPSProjIds, child);
            }
        }
        #endregion

        #region Gantt: WBS, RBS, OBS and UDF Code Mappings
        /// <summary>
        /// Flattens the task hierarchy into the task collection and the leaf collection.
        /// </summary>
        private void CreateTaskCollection(IList<ProjectTask> tasks)
        {
            foreach (ProjectTask task in tasks)
            {
                taskCollection.Add(task);
                // Tasks without children count as leaves. Parents are recursed into, and both
                // kinds are kept in taskCollection.
                if (task.Tasks == null || task.Tasks.Count == 0)
                {
                    exportExcelLeafCollection.Add(task);
                }
                else
                {
                    this.CreateTaskCollection(task.Tasks);
                }
            }
        }
        #endregion

        #region [Data For Print]
        /// <summary>
        /// [PP-415] To prepare data for Print
        /// </summary>
        private void GetDataForPrint(string obj)
        {
            var dataTable = new ObservableCollection<XamDataGridTask>();
            if (Project != null)
            {
                var taskMapper = new XamDataGridTaskMapper();
                // Only top-level tasks are added here. Their subtasks are attached through the
                // mapper's task collection.
                foreach (ProjectTask task in Project.RootTask.Tasks)
                {
                    var xTask = taskMapper.GetXamDataGridTaskFromProjectTask(task);
                    xTask.TaskCollection = taskMapper.GetTasksForXamDataGrid(task);
                    dataTable.Add(xTask);
                }
            }
            this.XamDataGridTasks = dataTable;
        }
        #endregion
        #region DefaultWBS
        /// <summary>
        /// This method will default WBS in the gantt chart
        /// </summary>
        private void DefaultWBSGantt(string columnName)
        {
            // The busy flag is raised only if not already set, and lowered at the end, around the
            // rebuild.
            if (StateManager.IsBusy == false)
            {
                StateManager.IsBusy = true;
            }
            GetValueAsync();
            // The collections are cleared before flattening, or tasks from the previous layout
            // would be added twice.
            taskCollection.Clear();
            exportExcelLeafCollection.Clear();
            FieldIdDictionary.Clear();
            CreateTaskCollection(this.Project.RootTask.Tasks);
            Dictionary<string, Dictionary<string, List<string>>> filter = GetActivityFilter();
            if (filter != null && filter.Count > 0)
            {
                if (filter.ContainsKey("Id"))
                {   //Fixed Issue ID 282: Gantt filter by ID remains same when changing the default template
                    // The Id filter is removed from the set published for clearing, so it is left
                    // out of that request.
                    filter.Remove("Id");
                }
                _eventAggregator.GetEvent<ClearColumnFilter>().Publish(filter);
            }
            SetGanttDateFormat();
            if (StateManager.IsBusy == true)
            {
                StateManager.IsBusy = false;
            }
        }
        #endregion
        #region GetValueAsync
        public Task GetValueAsync()
        {
            Project toCache;
            // A cached WBS project is used directly. Otherwise a background task repeats the same
            // cache read.
            if (TryGetCachedValue(out toCache))
            {
                return Task.FromResult(toCache);
            }
            else
            {
                return GetValueAsyncInternal();
            }
        }

        bool TryGetCachedValue(out Project cachedValue)
        {
            cachedValue = null;

            Project releaseFromCache = this.dataManager.GetProjectFromCache("WBS");
            if (releaseFromCache != null)
            {
                // Min and Max over nullable dates skip nulls. When no value exists the result is
                // null, which Convert.ToDateTime turns into DateTime.MinValue.
                releaseFromCache.Start = Convert.ToDateTime(releaseFromCache.RootTask.Tasks.Min(t => t.Start));
                releaseFromCache.Finish = Convert.ToDateTime(releaseFromCache.RootTask.Tasks.Max(t => t.Finish));

                cachedValue = releaseFromCache;
                this.Project = cachedValue;
                this.ProjectBeforeFilter = cachedValue;
                // Settings are applied to both references. After this assignment they point to one
                // object.
                TaskSettingHelper.SetTaskSetting(Project);
                TaskSettingHelper.SetTaskSetting(ProjectBeforeFilter);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  Gets value asynchronously
        /// </summary>
        Task GetValueAsyncInternal()
        {
            return Task.Run(() =>
            {
                Project releaseFromCache = this.dataManager.GetProjectFromCache("WBS");
                if (releaseFromCache != null)
                {
                    releaseFromCache.Start = Convert.ToDateTime(releaseFromCache.RootTask.Tasks.Min(t => t.Start));
                    releaseFromCache.Finish = Convert.ToDateTime(releaseFromCache.RootTask.Tasks.Max(t => t.Finish));

                    this.Project = releaseFromCache;
                    this.ProjectBeforeFilter = releaseFromCache;
                    TaskSettingHelper.SetTaskSetting(Project);
                    TaskSettingHelper.SetTaskSetting(ProjectBeforeFilter);
                }
            });
        }
        #endregion GetValueAsync
        #region common methods
        private void GetRowsList(Infragistics.Controls.Grids.Row row, Dictionary<Infragistics.Controls.Grids.Row, GroupByRowModel> rowDict, List<ExtendedProjectTask> extendedLeafTaskCollection)
        {
            // Group rows are walked recursively and recorded with their grouped column key. Data
            // rows end up in the flat leaf list in grid order.
            if (row.RowType == Infragistics.Controls.Grids.RowType.GroupByRow)
            {
                GroupByRowModel groupByModel = new GroupByRowModel();
                List<Infragistics.Controls.Grids.Row> rowList = new List<Infragistics.Controls.Grids.Row>();
                rowList.AddRange(((Infragistics.Controls.Grids.Primitives.GroupByRow)row).Rows.ToList());
                groupByModel.Rows = rowList;
                groupByModel.ColumnKey = ((Infragistics.Controls.Grids.RowsManager)row.Manager).GroupedColumn.Key;
                // Each group row is a key, so visiting the same row twice would throw on Add.
                rowDict.Add(row, groupByModel);

                foreach (Infragistics.Controls.Grids.Row rw in groupByModel.Rows)
                {
                    GetRowsList(rw, rowDict, extendedLeafTaskCollection);
                }
            }
            else if (row.RowType == Infragistics.Controls.Grids.RowType.DataRow)
            {
                extendedLeafTaskCollection.Add(row.Data as ExtendedProjectTask);
            }
        }
        #endregion common methods

#if OTHER_VERSION // other version (GetHierarchy, GetHierarchicalTasks, GetPredecessorBeforeGroupBy exist nowhere): SetGroupByActivityAsync in ActivitiesViewModel.GroupByAsync does this job
        private async void SetGroupByDataToGantt(XamGrid dataGrid)
        {
            Dictionary<Infragistics.Controls.Grids.Row, GroupByRowModel> rowDict = new Dictionary<Infragistics.Controls.Grids.Row, GroupByRowModel>();
            List<ExtendedProjectTask> extendedLeafTaskCollection = new List<ExtendedProjectTask>();
            foreach (Infragistics.Controls.Grids.Row row in dataGrid.Rows)
            {
                GetRowsList(row, rowDict, extendedLeafTaskCollection);
            }
            // The busy flag is raised only after the grid rows are read, and cleared once the
            // hierarchy is assigned.
            StateManager.IsBusy = true;
            this.Project = await Task.Run(() =>
            {
                IList<ProjectTask> plannedProject;
                // With no grouping the leaves go through the predecessor path. With grouping,
                // fresh task copies are built instead.
                if (rowDict.Count == 0)
                {
                    plannedProject = GetPredecessorBeforeGroupBy(extendedLeafTaskCollection);
                }
                else
                {
                    plannedProject = CreateLeafCollection(extendedLeafTaskCollection);
                }

                var taskHierarchy = GetHierarchy(plannedProject, rowDict);
                return (Project)GetHierarchicalTasks(taskHierarchy);
            });
            TaskSettingHelper.SetTaskSetting(this.Project);
            StateManager.IsBusy = false;
        }
#endif

        /// <summary>
        /// Creates a ProjectTask list from the extended tasks
        /// </summary>  	
        private async Task<List<ProjectTask>> GenerateLeafCollection(List<ExtendedProjectTask> taskCollection)
        {
            return await Task.Run(() =>
            {
                List<ProjectTask> tasks = new List<ProjectTask>();
                ProjectTask projectTask = null;
                foreach (ExtendedProjectTask extendedProjectTask in taskCollection)
                {
                    projectTask = new ProjectTask();
                    MapProjectTaskProperties(projectTask, extendedProjectTask);
                    tasks.Add(projectTask);
                }
                return tasks;
            });
        }

        private List<ProjectTask> CreateLeafCollection(List<ExtendedProjectTask> taskCollection)
        {
            List<ProjectTask> tasks = new List<ProjectTask>();

            ProjectTask projectTask;
            foreach (ExtendedProjectTask extendedProjectTask in taskCollection)
            {
                projectTask = new ProjectTask();
                MapProjectTaskProperties(projectTask, extendedProjectTask);
                tasks.Add(projectTask);
            }
            return tasks;
        }

        public async Task<List<ProjectTask>> SetPredecessorAfterGroupBy(List<ProjectTask> taskCollection)
        {
            return await Task.Run(() =>
            {
                var plannedProject = taskCollection;
                foreach (ProjectTask projectTask in taskCollection)
                {
                    // DataItem is passed as a string-keyed dictionary. Any other type arrives as
                    // null.
                    Set_Predecessor_Successor(taskCollection, projectTask);
                }
                return plannedProject;
            });
        }
    }
}
