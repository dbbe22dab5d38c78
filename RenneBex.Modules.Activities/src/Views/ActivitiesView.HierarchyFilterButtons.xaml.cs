/*
 * Builds an Infragistics WinForms gantt copy of the project task tree for printing, and rebuilds
 * the WPF gantt project after column filters are applied. CreateUltraGanntView walks a ProjectTask
 * tree depth-first, copying names, dates, durations and custom column values into schedule tasks
 * and indexing them by Id in a dictionary the caller passes in. ProceedButtonClick gives
 * GenerateWinGantt a new dictionary and prints whatever gantt comes back. RebindGrid applies
 * string filters to the ProjectTableGrid, collects the rows that remain, builds leaves and a tree
 * on worker threads, then swaps the view model's project. The remaining button handlers only
 * delegate to XamganttFilterSetting or the show/hide helpers.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Win.UltraWinGanttView;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Resources;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Task = System.Threading.Tasks.Task;
using UltraWinSchedule = Infragistics.Win.UltraWinSchedule;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Represents the Activities View displayed on the Center.
    /// </summary>
    public partial class ActivitiesView : ViewBase
    {
        /// <summary>
        /// Used in CreateUltraGanntView as the maximum number of characters kept for predecessor
        /// and successor list values.
        /// </summary>
        public static int columnWidth = 150;
        public static int PredecessorColumnFlag = 0;
        public static int SuccessorColumnFlag = 0;
        public static int ResourcesColumnFlag = 0;
        static bool isLicenseChecked = false;

        #region Private Method

        /// <summary>
        /// Recursively mirrors the children of eachTask under root, sharing calenderInfo and
        /// taskDict across every level of the recursion.
        /// </summary>
        private void CreateUltraGanntView(ProjectTask eachTask, UltraWinSchedule.Task root, UltraWinSchedule.UltraCalendarInfo calenderInfo, Dictionary<int, UltraWinSchedule.Task> taskDict)  
        {
            // An exception at this level is logged and ends the loop, so later siblings are
            // skipped; tasks already added stay in root and taskDict.
            try
            {
                foreach (var tskSub in eachTask.Tasks)
                {
                    var task = new UltraWinSchedule.Task();
                    task.Name = tskSub.TaskName;

                    if (tskSub.ActivityStartDate.HasValue)
                    {
                        if (tskSub.ActivityStartDate.HasValue)
                        {
                            // Every task with a start date gets a constraint date in local time,
                            // summary tasks included.
                            task.ConstraintDateTime = Convert.ToDateTime(tskSub.ActivityStartDate).ToLocalTime();
                        }
                    }
                  
                    task.Expanded = tskSub.IsExpanded;

                    // Only non-summary tasks get the StartNoEarlierThan constraint, the milestone
                    // flag and an explicit duration.
                    if (!tskSub.IsSummary)
                    {
                        task.Constraint = UltraWinSchedule.TaskConstraint.StartNoEarlierThan;
                        task.Milestone = tskSub.IsMilestone;
                        if (tskSub.ActivityStartDate.HasValue)
                        {
                            if (tskSub.ActivityFinishDate.HasValue)
                            {
                                var sDate = tskSub.ActivityStartDate.Value.ToLocalTime();
                                var fDate = tskSub.ActivityFinishDate.Value.ToLocalTime();
                                if (fDate >= sDate)
                                {
                                    // Only whole days count: a start on the 1st at 09:00 and a
                                    // finish on the 3rd at 08:00 differ by 1 day 23 hours, giving
                                    // a 1-day duration. If the finish is before the start,
                                    // Duration keeps its default.
                                    task.Duration = TimeSpan.FromDays(fDate.Subtract(sDate).Days);
                                }
                            }
                        }
                    }

                    // The first task seen with a given Id keeps the dictionary entry; duplicates
                    // are still added to the tree.
                    if (!taskDict.ContainsKey(tskSub.Id))
                    {
                        taskDict.Add(tskSub.Id, task);
                    }
                    root.Tasks.Add(task);

                    if (tskSub.ActivityStartDate.HasValue)
                    {
                        if (tskSub.ActivityStartDate.HasValue)
                        {
                            // The parent is constrained as soon as any child has a start date;
                            // later children just set the same value again.
                            root.Constraint = UltraWinSchedule.TaskConstraint.StartNoLaterThan;
                        }
                    }
                   
                    foreach (object tskColumn in calenderInfo.CustomTaskColumns)
                    {
                        UltraWinSchedule.TaskColumn taskcolumn = tskColumn as UltraWinSchedule.TaskColumn;
                        // Resolves the custom column key back to its setting name by matching the
                        // setting's Name, then maps that name to a ProjectTask property name.
                        string columnName = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Value.Name.Equals(taskcolumn.Key)).FirstOrDefault().Key;
                        if (ActivityGanttHeaderMapping.columnHeaderLookup.ContainsKey(columnName))
                        {
                            var value = ActivityGanttHeaderMapping.columnHeaderLookup[columnName];
                            // The property is read by reflection, so a mapped name with no
                            // matching property leaves that column unset for the task.
                            PropertyInfo prop = tskSub.GetType().GetProperty(value);
                            if (prop != null)
                            {
                                if (columnName.Equals("PREDECESSOR_LIST") || columnName.Equals("SUCCESSOR_LIST"))
                                {

                                    var propValue = prop.GetValue(tskSub);
                                    if (propValue != null)
                                    {
                                        var sValue = propValue.ToString();
                                        // For example, a 200-character predecessor list is cut to
                                        // its first 150 characters; shorter values are stored
                                        // whole.
                                        if (sValue.Length >= columnWidth)
                                        {
                                            sValue = sValue.Substring(0, columnWidth);
                                        }
                                        task.SetCustomProperty(taskcolumn.Key, sValue);
                                    }

                                }
                                else if (columnName.Equals("COMPLETION"))
                                {
                                    // Completion is rounded to a whole number with midpoints away
                                    // from zero, so 62.5 becomes 63.
                                    task.SetCustomProperty(taskcolumn.Key, Math.Round(tskSub.PercentComplete, MidpointRounding.AwayFromZero));
                                }
                                else
                                {
                                    task.SetCustomProperty(taskcolumn.Key, prop.GetValue(tskSub));
                                }
                            }
                        }
                    }

                    if (tskSub.Tasks.Count > 0)
                    {
                        // Recurses with the new schedule task as parent, so the schedule tree
                        // keeps the source hierarchy.
                        CreateUltraGanntView(tskSub, task, calenderInfo, taskDict);
                    }
                }

            }
            catch (Exception exp)
            {
                _logger.Log(exp.ToString(), Category.Exception, Priority.Medium);
            }
        }

        private void FirstFilterHierarchicalButtonClick()
        {
            XamganttFilterSetting();
        }

        /// <summary>
        /// Builds a fresh Id-to-task dictionary for each print, so tasks from an earlier print
        /// never leak in.
        /// </summary>
        private void ProceedButtonClick(Task t)
        {
            Dictionary<int, UltraWinSchedule.Task> taskDict = new Dictionary<int, UltraWinSchedule.Task>();

            UltraGanttView calenderView = GenerateWinGantt(taskDict);

            if (calenderView == null)
            {
                // Display a MsgBox informing the user that no data has been printed.
                MsgBox.Show(ResourceStrings.HomeTabActivity_RibbonGroupRespond_ButtonToolCaption_Print, ResourceStrings.MessageBox_NoData_Print_MessageText);
                return;
            }

            // Bug 58066 - ADJUST THE ULTRAGANTT START DATE TO START WITH THE FIRST
            // TASK IN THE PROJECT ON PRINTING THE UltraGanttVIew
            calenderView.Project.StartDate = calenderView.Project.Tasks.FirstOrDefault().StartDateTime;
            // Create an UltraGanttViewPrintDocument for the print job and select the UltraGanttView object.
            UltraGanttViewPrintDocument pd = new UltraGanttViewPrintDocument();
            // Turns off automatic sizing of the timeline columns for the printed output.
            pd.AutoSizeTimelineColumns = AutoSizeTimelineColumns.None;

            // The handler is attached before GanttView is assigned and Print is called, so it is
            // in place when the print job initializes the gantt.
            pd.InitializeGanttView += new Infragistics.Win.UltraWinGanttView.Printing.InitializeGanttViewEventHandler(PrintDocument_InitializeGanttView);

            pd.GanttView = calenderView;

            // Print!!
            pd.Print();
        }

        private void SecondAndPersonalizedFilterHierarchicalButtonClick()
        {
            XamganttFilterSetting();
        }

        private void ThirdAndPersonalizedFilterHierarchicalButtonClick()
        {
            XamganttFilterSetting();
        }

        private void DisplayColumnsButtonClick()
        {
            // Passes true to show sub-tasks; HideColumnsButtonClick passes false.
            ShowHideSubTasks(true);
        }

        private void HideColumnsButtonClick()
        {
            ShowHideSubTasks(false);
        }

        private void ShowOthersToolDropDownItemSelected()
        {
            // Expands from the root of the main gantt's project.
            ShowAllSubtasks(ActivityGanttChartDataGrid.Project.RootTask);
        }

        private static bool IsIdFilter(Infragistics.IRecordFilter filter)
        {
            // The comparison is ordinal and case-sensitive, so only a field named exactly "Id"
            // matches.
            return filter.FieldName.Equals("Id");
        }

        private static bool IsIdColumn(ColumnBase column)
        {
            return column.Key == "Id";
        }

        #endregion

        #region private functions

        /// <summary>
        /// A null filterSetting only clears TaskCollectionForFilter; otherwise each outer key names
        /// a grid column and only the first inner entry's list supplies the filter values. Being
        /// async void, failures surface only through the catch block below.
        /// </summary>
        private async void RebindGrid(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
        {
            ActivitiesView grid = this;
            var viewModel = grid.DataContext as ActivitiesViewModel;
            if (filterSetting != null)
            {
                
                // The busy flag is set before any work and cleared in finally, so it resets even
                // when an exception is logged.
                StateManager.IsBusy = true;
                try
                {

                // The grid is found inside the pre-filter gantt; if it is absent nothing is
                // filtered or swapped, but the busy flag is still cleared.
                ProjectTableGrid projectTableGrid = (Infragistics.Windows.Utilities.GetDescendantFromType(this.GanttBeforeFilter, typeof(ProjectTableGrid), false)) as ProjectTableGrid;

                //To Bind Gantt(Task hierarchy will be there )
                await this.Dispatcher.BeginInvoke(new Action(ShowAllHierarchials));

                if (projectTableGrid != null)
                {
                    // Existing row filters are cleared so each call replaces, rather than adds to,
                    // the previous filtering.
                    projectTableGrid.FilteringSettings.RowFiltersCollection.Clear();
                    foreach (var eachFilter in filterSetting)
                    {
                        // If no column has this key, currentColumn is null and the filter is still
                        // added with a null column.
                        var currentColumn = (Column)projectTableGrid.Columns.Where(ee => ee.Key == eachFilter.Key).FirstOrDefault();

                        RowsFilter filter = new RowsFilter();
                        Infragistics.ComparisonCondition cond = new Infragistics.ComparisonCondition()
                        {
                            Operator = Infragistics.ComparisonOperator.InOperand,
                        };
                        object val = null;

                        ColumnSetting columnSetting = null;
                        // The filter key is a property name, so the header mapping is searched in
                        // reverse, ignoring case, to reach the column setting and its data type.
                        if (ActivityGanttHeaderMapping.columnHeaderLookup.ContainsValue(eachFilter.Key))
                        {
                            var columnName = ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Value.Equals(eachFilter.Key, StringComparison.OrdinalIgnoreCase)).FirstOrDefault().Key;
                            columnSetting = ActivityGanttColumnParameters.columnSettingLookup[columnName];
                        }

                        // For example, an entry mapping a column to one inner list ["A","B"]
                        // yields the pair ("InOperand", ["A","B"]). An empty inner dictionary
                        // gives a pair whose list is null.
                        var c = new KeyValuePair<string, List<string>>(Infragistics.ComparisonOperator.InOperand.ToString(), eachFilter.Value.FirstOrDefault().Value);

                        // Check for datatype
                        if (columnSetting != null)
                        {
                            // Fills val by reference from the string list according to the
                            // column's data type; without a setting val stays null and the
                            // condition gets a null filter value.
                            ActivitiesView.GetFilterValuesByDataType(ref val, columnSetting.DataType, c);
                        }
                        cond.FilterValue = val;

                        filter.Conditions.Add(cond);
                        filter.Column = currentColumn;
                        projectTableGrid.FilteringSettings.RowFiltersCollection.Add(filter);
                    }

                    var newProject = new Project();
                    List<ProjectTask> collection = new List<ProjectTask>();
                    List<ProjectTask> taskCollection = new List<ProjectTask>();

                    viewModel.filteredExportExcelLeafCollection.Clear();
                    // Rows are read after the filters are added, and the task behind each listed
                    // row is collected.
                    foreach (var eachGridRow in projectTableGrid.Rows)
                    {
                        var raw = eachGridRow.Data;
                        var currentTask = eachGridRow.Data as ProjectTask;
                        collection.Add(currentTask);
                    }

                    Project currentProject;

                    currentProject = GetCurrentProject(viewModel);

                    // Data loading stays open until EndLoadData, after the tree has been built on
                    // the worker thread.
                    newProject.BeginLoadData();

                    // Leaf extraction runs on the thread pool so the UI thread stays free while
                    // large projects are processed.
                    Dictionary<int, ProjectTask> leafCollection = await Task.Run(() => GenerateLeafCollection(collection));

                    // Predecessor links are reset on the leaf tasks before the tree is built from
                    // them.
                    await Task.Run(() => viewModel.SetPredecessorAfterGroupBy(leafCollection.Values.ToList()));

                    //Create Tasks before for select task

                    void GenerateStructure()
                    {
                        // GenerateTree returns a task whose Result is read here, blocking only
                        // this worker thread; the resulting dictionary is kept on the project
                        // service for later filter use.
                        var taskcollection = GenerateTree(collection, newProject, currentProject, leafCollection);
                        viewModel._projectService.TaskCollectionForFilter = taskcollection.Result;
                        taskCollection = taskcollection.Result.Values.ToList();
                    }

                    await Task.Run(new Action(GenerateStructure));

                    newProject.EndLoadData();
                    // Works from the new project's top-level tasks now that loading has ended.
                    CreateTaskCollectionAfterFilter(newProject.RootTask.Tasks, viewModel);

                    //To Save Project Settings for further retrieval
                    newProject.Settings = viewModel.Project.Settings;
                    // Settings are copied first because the old project is no longer reachable
                    // through the view model after this assignment.
                    viewModel.Project = newProject;
                    TaskSettingHelper.SetTaskSetting(viewModel.Project);
                    // Task settings are also reapplied to the pre-filter project, so both gantts
                    // are brought in line.
                    TaskSettingHelper.SetTaskSetting(viewModel.ProjectBeforeFilter);

                    // Setting DockManagerActivity_Filter_button Icon : This method will clear the Highlight filter
                    this.SetActivityFilterIcon(String.Empty);

                    // Called with true once the new project is in place.
                    this.ClearActivityGanttData(true);
              
                    StateManager.IsBusy = false;
                }
                }
                catch (Exception exp)
                {
                    _logger.Log(exp.ToString(), Category.Exception, Priority.Medium);
                }
                finally
                {
                    StateManager.IsBusy = false;
                }
            }
            else
            {
                // A null filter setting clears the filtered task collection kept on the project
                // service.
                viewModel._projectService.TaskCollectionForFilter = null;
            }
        }

        private void ShowAllHierarchials()
        {
            // Expands every level of the pre-filter gantt's project, starting at its root task.
            ShowAllSubtasks(this.GanttBeforeFilter.Project.RootTask);
        }

        private void AfterFilterShowAllHierarchials()
        {
            // Does the same expansion as ShowAllHierarchials, also on the pre-filter gantt.
            ShowAllSubtasks(this.GanttBeforeFilter.Project.RootTask);
        }

        private void HomeTabActivity_RibbonGroupRespond_FilterHierarchical_FirstAndEmbeddedButtonTool_ToolClick()
        {
            // Both ribbon hierarchical filter buttons open the same filter setting flow.
            XamganttFilterSetting();
        }

        private void HomeTabActivity_RibbonGroupRespond_FilterHierarchical_SecondAndEmbeddedButtonTool_ToolClick()
        {
            XamganttFilterSetting();
        }

        #endregion
    }
}
